/*
 * Deep-copies a WPF object by writing it as XAML into a memory stream, rewinding and reading it
 * back; null gives null, and a result that is not a T also gives null.
 */
using System.IO;
using System.Windows;
using System.Windows.Markup;


namespace MultiFotoFXLibrary.EffettiMF
{

    public static class ExtensionMethods
    {
        public static T XamlClone<T>(this T original) where T : class
        {
            if (original == null) return null;
            object clone;
            using (var memoryStream = new MemoryStream())
            {
                XamlWriter.Save(original, memoryStream);
                memoryStream.Seek(0, SeekOrigin.Begin);
                clone = XamlReader.Load(memoryStream);
            }
            return clone as T;
        }
    }

}
