// Part of the effect stand-ins (ShaderEffectLibrary, and WarpEffectLibrary3D, which links this file):
// the pass-through pixel shader each stand-in effect runs, since no real shader bytecode is available.
using System;
using System.IO;
using System.Windows.Media.Effects;

namespace EffectStandIns
{
    internal static class PassThroughShader
    {
        /// <summary>
        /// A ps_2_0 shader in Direct3D 9 bytecode (no shader compiler is at hand here), one DWORD a token:
        /// "float4 main(float2 uv : TEXCOORD) : COLOR { return tex2D(Input, uv); }".
        /// </summary>
        private static readonly uint[] Tokens =
        {
            0xFFFF0200,                                     // ps_2_0
            0x0200001F, 0x80000000, 0xB0030000,             // dcl t0.xy
            0x0200001F, 0x90000000, 0xA00F0800,             // dcl_2d s0
            0x03000042, 0x800F0000, 0xB0E40000, 0xA0E40800, // texld r0, t0, s0
            0x02000001, 0x800F0800, 0x80E40000,             // mov oC0, r0
            0x0000FFFF                                      // end
        };

        /// <summary>
        /// A new shader that draws its input (sampler s0) unchanged.
        /// </summary>
        public static PixelShader Create()
        {
            byte[] bytecode = new byte[Tokens.Length * sizeof(uint)];
            Buffer.BlockCopy(Tokens, 0, bytecode, 0, bytecode.Length);
            PixelShader shader = new PixelShader();
            shader.SetStreamSource(new MemoryStream(bytecode));
            return shader;
        }
    }
}
