// Stand-in for the common part of the effects of the absent ShaderEffectLibrary assembly.
// The real effects run compiled pixel shaders; their bytecode is not available, so these
// effects carry their settings as dependency properties and each runs a pass-through pixel
// shader that draws the element unchanged (WPF refuses to draw a ShaderEffect with no shader).
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Effects;
using ShaderEffectLibrary.EffectFiles;

namespace ShaderEffectLibrary
{
    public abstract class EffectBase : ShaderEffect, IEffectBase
    {
        /// <summary>
        /// A ps_2_0 shader in Direct3D 9 bytecode (no shader compiler is at hand here), one DWORD a token:
        /// "float4 main(float2 uv : TEXCOORD) : COLOR { return tex2D(Input, uv); }".
        /// </summary>
        private static readonly uint[] PassThrough =
        {
            0xFFFF0200,                                     // ps_2_0
            0x0200001F, 0x80000000, 0xB0030000,             // dcl t0.xy
            0x0200001F, 0x90000000, 0xA00F0800,             // dcl_2d s0
            0x03000042, 0x800F0000, 0xB0E40000, 0xA0E40800, // texld r0, t0, s0
            0x02000001, 0x800F0800, 0x80E40000,             // mov oC0, r0
            0x0000FFFF                                      // end
        };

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
            byte[] bytecode = new byte[PassThrough.Length * sizeof(uint)];
            Buffer.BlockCopy(PassThrough, 0, bytecode, 0, bytecode.Length);
            PixelShader shader = new PixelShader();
            shader.SetStreamSource(new MemoryStream(bytecode));
            PixelShader = shader;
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
