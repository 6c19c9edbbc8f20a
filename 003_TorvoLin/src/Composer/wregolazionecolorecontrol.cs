/*
 * A tool window whose four sliders drive the RegolazioneColore effect of the selected photos.
 * Brightness and temperature run from −1 to 1 with 0 neutral; contrast and saturation run from 0
 * to 2 with 1 neutral. Carica loads the sliders from the first selected photo while the loading
 * flag is set. Moving any slider writes all four values to every selected photo. Automatico and
 * Ripristina call the element's own adjustment, mark the manager modified and reload the sliders.
 * ShowRecolazioneColoreControl sets Manager before Carica, because Foto reads it.
 */
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using GarbeRel;
using ShaderEffectLibrary;

namespace TorvoLin
{
    /// <summary>
    /// Tool window of the book composer for the colour adjustment of the selected photos:
    /// brightness, contrast, saturation and temperature of their RegolazioneColore effect, plus
    /// automatic and reset; one per owner.
    /// </summary>
    public class wregolazionecolorecontrol : Window
    {
        private ElementManager Manager;
        /// <summary>
        /// Slider clamps Value into its range, so values outside it cannot be written.
        /// </summary>
        private readonly Slider slBrightness = new Slider() { Minimum = -1, Maximum = 1, Value = 0 };
        private readonly Slider slContrast = new Slider() { Minimum = 0, Maximum = 2, Value = 1 };
        private readonly Slider slSaturation = new Slider() { Minimum = 0, Maximum = 2, Value = 1 };
        private readonly Slider slTemperature = new Slider() { Minimum = -1, Maximum = 1, Value = 0 };
        /// <summary>
        /// While it is true, Applica does nothing. Without the flag, each slider set in Carica
        /// would write half-loaded values to every photo, for example the new brightness with the
        /// old contrast.
        /// </summary>
        private bool loading;

        public wregolazionecolorecontrol()
        {
            Title = "Regolazione colore";
            Width = 300;
            SizeToContent = SizeToContent.Height;
            WindowStyle = WindowStyle.ToolWindow;
            ShowInTaskbar = false;
            StackPanel sp = new StackPanel() { Margin = new Thickness(8) };
            Aggiungi(sp, "Luminosità", slBrightness);
            Aggiungi(sp, "Contrasto", slContrast);
            Aggiungi(sp, "Saturazione", slSaturation);
            Aggiungi(sp, "Temperatura", slTemperature);
            Button auto = new Button() { Content = "Automatico", Margin = new Thickness(0, 8, 0, 0) };
            // Carica runs afterwards so the sliders show the values the automatic adjustment
            // produced.
            auto.Click += (s, e) => { foreach (ZentazoElement el in Foto()) el.AutoRegolazioneColore(); Modificato(); Carica(); };
            Button reset = new Button() { Content = "Ripristina", Margin = new Thickness(0, 4, 0, 0) };
            reset.Click += (s, e) => { foreach (ZentazoElement el in Foto()) el.ResetRegolazioneColore(); Modificato(); Carica(); };
            sp.Children.Add(auto);
            sp.Children.Add(reset);
            Content = sp;
        }

        private void Aggiungi(StackPanel sp, string testo, Slider slider)
        {
            sp.Children.Add(new TextBlock() { Text = testo });
            // Any slider change runs Applica, which writes all four slider values, not only the
            // one that moved.
            slider.ValueChanged += (s, e) => Applica();
            sp.Children.Add(slider);
        }

        private System.Collections.Generic.List<ZentazoElement> Foto()
        {
            // Only elements of type Foto are affected. Other selected elements are left alone.
            return Manager.SelectedElement.Where(x => x.TypeElement == ZentazoElementType.Foto).ToList();
        }

        private void Modificato()
        {
            Manager.Modified = true;
        }

        /// <summary>Shows the adjustment of the first selected photo.</summary>
        private void Carica()
        {
            // OfType drops null results and effects of another type. With no match, the sliders
            // return to the neutral values 0, 1, 1 and 0.
            RegolazioneColore r = Foto().Select(x => x.GetRegolazioneColore()).OfType<RegolazioneColore>().FirstOrDefault();
            loading = true;
            slBrightness.Value = r == null ? 0 : r.Brightness;
            slContrast.Value = r == null ? 1 : r.Contrast;
            slSaturation.Value = r == null ? 1 : r.Saturation;
            slTemperature.Value = r == null ? 0 : r.Temperature;
            loading = false;
        }

        private void Applica()
        {
            if (loading || Manager == null)
                return;
            foreach (ZentazoElement el in Foto())
            {
                RegolazioneColore r = el.GetRegolazioneColore() as RegolazioneColore;
                // A photo without the effect is skipped and is not counted as a change.
                if (r == null)
                    continue;
                r.Brightness = slBrightness.Value;
                r.Contrast = slContrast.Value;
                r.Saturation = slSaturation.Value;
                r.Temperature = slTemperature.Value;
                // Modified is set only when at least one selected photo had the effect.
                Modificato();
            }
        }

        public static void ShowRecolazioneColoreControl(Window Owner, ElementManager Manager)
        {
            // An owner can have only one such window, and a repeat call leaves the existing one as
            // it is.
            if (Owner.OwnedWindows.OfType<wregolazionecolorecontrol>().Count() > 0)
                return;
            wregolazionecolorecontrol w = new wregolazionecolorecontrol();
            w.Manager = Manager;
            w.Owner = Owner;
            w.Left = Owner.Left + Owner.ActualWidth - (w.Width + 50);
            w.Top = Owner.Top + 100;
            // The sliders are loaded before the window appears, so it opens with the first photo's
            // values.
            w.Carica();
            w.Show();
        }
    }
}
