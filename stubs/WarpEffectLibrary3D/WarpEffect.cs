// Stand-in for WarpShaderLibrary.WarpEffect of the absent WarpEffectLibrary3D assembly.
// The real effect bends an element by a pixel shader whose bytecode is not available; this one
// keeps the sixteen edge settings as dependency properties and runs a pass-through pixel shader
// that draws the element unbent (WPF refuses to draw a ShaderEffect with no shader).
// U1-U4, D1-D4, L1-L4 and R1-R4 are the positions of four points on the upper, lower, left and
// right edge, as fractions of the element; the defaults leave the element unbent.
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Effects;
using EffectStandIns;

namespace WarpShaderLibrary
{
    public class WarpEffect : ShaderEffect
    {
        public static readonly DependencyProperty InputProperty = ShaderEffect.RegisterPixelShaderSamplerProperty("Input", typeof(WarpEffect), 0);

        /// <summary>
        /// The element's own image (sampler s0), as WPF hands it to the effect.
        /// </summary>
        public Brush Input
        {
            get { return (Brush)GetValue(InputProperty); }
            set { SetValue(InputProperty, value); }
        }

        public WarpEffect()
        {
            PixelShader = PassThroughShader.Create();
            UpdateShaderValue(InputProperty);
        }

        /// <summary>
        /// In this stub, the edge settings are plain dependency properties and are never tied to a
        /// shader register, so setting any of U1 through R4 changes nothing on screen. In the real
        /// effect, each setting feeds the bending shader through PixelShaderConstantCallback.
        /// </summary>
        public static readonly DependencyProperty U1Property =
            DependencyProperty.Register("U1", typeof(double), typeof(WarpEffect), new PropertyMetadata(0.0));

        public double U1
        {
            get { return (double)GetValue(U1Property); }
            set { SetValue(U1Property, value); }
        }

        public static readonly DependencyProperty U2Property =
            DependencyProperty.Register("U2", typeof(double), typeof(WarpEffect), new PropertyMetadata(0.0));

        public double U2
        {
            get { return (double)GetValue(U2Property); }
            set { SetValue(U2Property, value); }
        }

        public static readonly DependencyProperty U3Property =
            DependencyProperty.Register("U3", typeof(double), typeof(WarpEffect), new PropertyMetadata(0.0));

        public double U3
        {
            get { return (double)GetValue(U3Property); }
            set { SetValue(U3Property, value); }
        }

        public static readonly DependencyProperty U4Property =
            DependencyProperty.Register("U4", typeof(double), typeof(WarpEffect), new PropertyMetadata(0.0));

        public double U4
        {
            get { return (double)GetValue(U4Property); }
            set { SetValue(U4Property, value); }
        }

        public static readonly DependencyProperty D1Property =
            DependencyProperty.Register("D1", typeof(double), typeof(WarpEffect), new PropertyMetadata(1.0));

        public double D1
        {
            get { return (double)GetValue(D1Property); }
            set { SetValue(D1Property, value); }
        }

        public static readonly DependencyProperty D2Property =
            DependencyProperty.Register("D2", typeof(double), typeof(WarpEffect), new PropertyMetadata(1.0));

        public double D2
        {
            get { return (double)GetValue(D2Property); }
            set { SetValue(D2Property, value); }
        }

        public static readonly DependencyProperty D3Property =
            DependencyProperty.Register("D3", typeof(double), typeof(WarpEffect), new PropertyMetadata(1.0));

        public double D3
        {
            get { return (double)GetValue(D3Property); }
            set { SetValue(D3Property, value); }
        }

        public static readonly DependencyProperty D4Property =
            DependencyProperty.Register("D4", typeof(double), typeof(WarpEffect), new PropertyMetadata(1.0));

        public double D4
        {
            get { return (double)GetValue(D4Property); }
            set { SetValue(D4Property, value); }
        }

        public static readonly DependencyProperty L1Property =
            DependencyProperty.Register("L1", typeof(double), typeof(WarpEffect), new PropertyMetadata(0.0));

        public double L1
        {
            get { return (double)GetValue(L1Property); }
            set { SetValue(L1Property, value); }
        }

        public static readonly DependencyProperty L2Property =
            DependencyProperty.Register("L2", typeof(double), typeof(WarpEffect), new PropertyMetadata(0.0));

        public double L2
        {
            get { return (double)GetValue(L2Property); }
            set { SetValue(L2Property, value); }
        }

        public static readonly DependencyProperty L3Property =
            DependencyProperty.Register("L3", typeof(double), typeof(WarpEffect), new PropertyMetadata(0.0));

        public double L3
        {
            get { return (double)GetValue(L3Property); }
            set { SetValue(L3Property, value); }
        }

        public static readonly DependencyProperty L4Property =
            DependencyProperty.Register("L4", typeof(double), typeof(WarpEffect), new PropertyMetadata(0.0));

        public double L4
        {
            get { return (double)GetValue(L4Property); }
            set { SetValue(L4Property, value); }
        }

        public static readonly DependencyProperty R1Property =
            DependencyProperty.Register("R1", typeof(double), typeof(WarpEffect), new PropertyMetadata(1.0));

        public double R1
        {
            get { return (double)GetValue(R1Property); }
            set { SetValue(R1Property, value); }
        }

        public static readonly DependencyProperty R2Property =
            DependencyProperty.Register("R2", typeof(double), typeof(WarpEffect), new PropertyMetadata(1.0));

        public double R2
        {
            get { return (double)GetValue(R2Property); }
            set { SetValue(R2Property, value); }
        }

        public static readonly DependencyProperty R3Property =
            DependencyProperty.Register("R3", typeof(double), typeof(WarpEffect), new PropertyMetadata(1.0));

        public double R3
        {
            get { return (double)GetValue(R3Property); }
            set { SetValue(R3Property, value); }
        }

        public static readonly DependencyProperty R4Property =
            DependencyProperty.Register("R4", typeof(double), typeof(WarpEffect), new PropertyMetadata(1.0));

        public double R4
        {
            get { return (double)GetValue(R4Property); }
            set { SetValue(R4Property, value); }
        }

        protected override Freezable CreateInstanceCore()
        {
            return new WarpEffect();
        }
    }
}
