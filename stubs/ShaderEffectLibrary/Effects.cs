// Stand-in for the effects of the absent ShaderEffectLibrary assembly: one class per effect the
// program names, with the settings its callers set, and a pass-through pixel shader (see EffectBase).
using System.Windows;
using System.Windows.Media;

namespace ShaderEffectLibrary
{
    public class MonochromeEffect : EffectBase { }

    public class Bande : EffectBase { }

    public class BandeVorticose : EffectBase { }

    public class Carboncino : EffectBase { }

    public class CartaPiegata : EffectBase { }

    public class Congelato : EffectBase { }

    public class Contorno : EffectBase { }

    public class DirezioneSfocata : EffectBase { }

    public class Elica : EffectBase { }

    public class FascioLuminoso : EffectBase { }

    public class Fumetto : EffectBase { }

    public class Incarnato : EffectBase { }

    public class Increspato : EffectBase { }

    public class Ingrandisci : EffectBase { }

    public class IngrandisciLevigato : EffectBase { }

    public class MappaTonalita : EffectBase { }

    public class Matita : EffectBase { }

    public class MixerColorChannels : EffectBase { }

    public class Negativo : EffectBase { }

    public class Onda : EffectBase { }

    public class PellicolaVecchia : EffectBase { }

    public class Penombra : EffectBase { }

    public class Perno : EffectBase { }

    public class Piastrelle : EffectBase { }

    public class Pioggia : EffectBase { }

    public class Pixel : EffectBase { }

    public class RGBChannel : EffectBase { }

    public class Rilievo : EffectBase { }

    public class Scurisci : EffectBase { }

    public class Sfera : EffectBase { }

    public class Sfocato : EffectBase { }

    public class TrasparenzaColore : EffectBase { }

    public class Vetro : EffectBase { }

    public class ZoomSfocato : EffectBase { }

    public class Regolazione : EffectBase
    {
        public static readonly DependencyProperty BrightnessProperty =
            DependencyProperty.Register("Brightness", typeof(double), typeof(Regolazione), new PropertyMetadata(0.0));

        public double Brightness
        {
            get { return (double)GetValue(BrightnessProperty); }
            set { SetValue(BrightnessProperty, value); }
        }
    }

    public class RegolazioneColore : EffectBase
    {
        public static readonly DependencyProperty BrightnessProperty =
            DependencyProperty.Register("Brightness", typeof(double), typeof(RegolazioneColore), new PropertyMetadata(0.0));
        public static readonly DependencyProperty ContrastProperty =
            DependencyProperty.Register("Contrast", typeof(double), typeof(RegolazioneColore), new PropertyMetadata(1.0));
        public static readonly DependencyProperty TemperatureProperty =
            DependencyProperty.Register("Temperature", typeof(double), typeof(RegolazioneColore), new PropertyMetadata(0.0));
        public static readonly DependencyProperty SaturationProperty =
            DependencyProperty.Register("Saturation", typeof(double), typeof(RegolazioneColore), new PropertyMetadata(1.0));

        public double Brightness
        {
            get { return (double)GetValue(BrightnessProperty); }
            set { SetValue(BrightnessProperty, value); }
        }

        public double Contrast
        {
            get { return (double)GetValue(ContrastProperty); }
            set { SetValue(ContrastProperty, value); }
        }

        public double Temperature
        {
            get { return (double)GetValue(TemperatureProperty); }
            set { SetValue(TemperatureProperty, value); }
        }

        public double Saturation
        {
            get { return (double)GetValue(SaturationProperty); }
            set { SetValue(SaturationProperty, value); }
        }
    }

    public class Monocromatico : EffectBase
    {
        public static readonly DependencyProperty FilterColorProperty =
            DependencyProperty.Register("FilterColor", typeof(Color), typeof(Monocromatico), new PropertyMetadata(Colors.White));

        public Color FilterColor
        {
            get { return (Color)GetValue(FilterColorProperty); }
            set { SetValue(FilterColorProperty, value); }
        }
    }

    public class MatitaPlus : EffectBase
    {
        public static readonly DependencyProperty SensitivityProperty =
            DependencyProperty.Register("Sensitivity", typeof(double), typeof(MatitaPlus), new PropertyMetadata(0.5));
        public static readonly DependencyProperty ColorDetailProperty =
            DependencyProperty.Register("ColorDetail", typeof(double), typeof(MatitaPlus), new PropertyMetadata(1.0));

        public double Sensitivity
        {
            get { return (double)GetValue(SensitivityProperty); }
            set { SetValue(SensitivityProperty, value); }
        }

        public double ColorDetail
        {
            get { return (double)GetValue(ColorDetailProperty); }
            set { SetValue(ColorDetailProperty, value); }
        }
    }

    public class SepiaEffect : EffectBase
    {
        public static readonly DependencyProperty DarkColorProperty =
            DependencyProperty.Register("DarkColor", typeof(Color), typeof(SepiaEffect), new PropertyMetadata(Color.FromArgb(255, 73, 33, 1)));
        public static readonly DependencyProperty LightColorProperty =
            DependencyProperty.Register("LightColor", typeof(Color), typeof(SepiaEffect), new PropertyMetadata(Color.FromArgb(255, 251, 213, 181)));
        public static readonly DependencyProperty DesaturationFactorProperty =
            DependencyProperty.Register("DesaturationFactor", typeof(double), typeof(SepiaEffect), new PropertyMetadata(0.5));
        public static readonly DependencyProperty TonedProperty =
            DependencyProperty.Register("Toned", typeof(double), typeof(SepiaEffect), new PropertyMetadata(1.0));

        public Color DarkColor
        {
            get { return (Color)GetValue(DarkColorProperty); }
            set { SetValue(DarkColorProperty, value); }
        }

        public Color LightColor
        {
            get { return (Color)GetValue(LightColorProperty); }
            set { SetValue(LightColorProperty, value); }
        }

        public double DesaturationFactor
        {
            get { return (double)GetValue(DesaturationFactorProperty); }
            set { SetValue(DesaturationFactorProperty, value); }
        }

        public double Toned
        {
            get { return (double)GetValue(TonedProperty); }
            set { SetValue(TonedProperty, value); }
        }
    }

    public class Tonalita : EffectBase
    {
        public static readonly DependencyProperty LightColorProperty =
            DependencyProperty.Register("LightColor", typeof(Color), typeof(Tonalita), new PropertyMetadata(Colors.White));
        public static readonly DependencyProperty DesaturationProperty =
            DependencyProperty.Register("Desaturation", typeof(double), typeof(Tonalita), new PropertyMetadata(0.0));
        public static readonly DependencyProperty TonedProperty =
            DependencyProperty.Register("Toned", typeof(double), typeof(Tonalita), new PropertyMetadata(0.0));

        public Color LightColor
        {
            get { return (Color)GetValue(LightColorProperty); }
            set { SetValue(LightColorProperty, value); }
        }

        public double Desaturation
        {
            get { return (double)GetValue(DesaturationProperty); }
            set { SetValue(DesaturationProperty, value); }
        }

        public double Toned
        {
            get { return (double)GetValue(TonedProperty); }
            set { SetValue(TonedProperty, value); }
        }
    }
}
