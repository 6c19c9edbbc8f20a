// Stand-in for the common part of the effects of the absent ShaderEffectLibrary assembly.
// The real effects run compiled pixel shaders; their bytecode is not available, so these
// effects carry their settings as dependency properties and each runs a pass-through pixel
// shader that draws the element unchanged (WPF refuses to draw a ShaderEffect with no shader).
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Effects;
using EffectStandIns;
using ShaderEffectLibrary.EffectFiles;

namespace ShaderEffectLibrary
{
    public abstract class EffectBase : ShaderEffect, IEffectBase
    {
        public static readonly DependencyProperty InputProperty = ShaderEffect.RegisterPixelShaderSamplerProperty("Input", typeof(EffectBase), 0);

        /// <summary>
        /// The element's own image (sampler s0), as WPF hands it to the effect.
        /// </summary>
        public Brush Input
        {
            get { return (Brush)GetValue(InputProperty); }
            set { SetValue(InputProperty, value); }
        }

        protected EffectBase()
        {
            PixelShader = PassThroughShader.Create();
            UpdateShaderValue(InputProperty);
        }

        /// <summary>
        /// Puts every setting changed on this effect back to its default value (the shader stays).
        /// </summary>
        public void ResetValue()
        {
            var set = new List<DependencyProperty>();
            LocalValueEnumerator values = GetLocalValueEnumerator();
            while (values.MoveNext())
            {
                if (!values.Current.Property.ReadOnly && values.Current.Property != PixelShaderProperty)
                {
                    set.Add(values.Current.Property);
                }
            }
            foreach (DependencyProperty dp in set)
            {
                ClearValue(dp);
            }
        }

        /// <summary>
        /// Takes the settings of source, an effect of the same kind; any other source is ignored.
        /// </summary>
        public void UpdateValues(IEffectBase source)
        {
            EffectBase other = source as EffectBase;
            if (other == null || other == this || other.GetType() != GetType())
            {
                return;
            }
            ResetValue();
            LocalValueEnumerator values = other.GetLocalValueEnumerator();
            while (values.MoveNext())
            {
                if (!values.Current.Property.ReadOnly)
                {
                    SetValue(values.Current.Property, other.GetValue(values.Current.Property));
                }
            }
        }

        protected override Freezable CreateInstanceCore()
        {
            return (Freezable)System.Activator.CreateInstance(GetType());
        }
    }
}
