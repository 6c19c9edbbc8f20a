// Stand-in for ShaderEffectLibrary.EffectFiles.IEffectBase of the absent ShaderEffectLibrary assembly.
namespace ShaderEffectLibrary.EffectFiles
{
    /// <summary>
    /// An effect whose settings can be put back to their defaults or copied from another effect.
    /// </summary>
    public interface IEffectBase
    {
        void ResetValue();

        void UpdateValues(IEffectBase source);
    }
}
