// Stand-in for the common part of the effects of the absent ShaderEffectLibrary assembly.
// The real effects run compiled pixel shaders; their bytecode is not available, so these
// effects carry their settings as dependency properties and set no PixelShader.
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media.Effects;
using ShaderEffectLibrary.EffectFiles;

namespace ShaderEffectLibrary
{
    public abstract class EffectBase : ShaderEffect, IEffectBase
    {
        /// <summary>
        /// Puts every setting changed on this effect back to its default value.
        /// </summary>
        public void ResetValue()
        {
            var set = new List<DependencyProperty>();
            LocalValueEnumerator values = GetLocalValueEnumerator();
            while (values.MoveNext())
            {
                if (!values.Current.Property.ReadOnly)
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
