/*
 * Wraps a texture file path and derives a short display name from it.
 */
using System.IO;
using System.Windows;
using System.Windows.Markup;

namespace EffectLibrary
{
    public class Texture
    {
        public Texture(string FileName)
        {
            this.FileName = FileName;
        }
        public string FileName { get; set; }
        public string DisplayName
        {
            get
            {
                // FileInfo here only splits the path and does not require the file to exist, so
                // for a path such as maps/wood.png the name is wood.
                FileInfo impInfo = new FileInfo(this.FileName);
                return Path.GetFileNameWithoutExtension(impInfo.Name);
            }
        }
    }
}
