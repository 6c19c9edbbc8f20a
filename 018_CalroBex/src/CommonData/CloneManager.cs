/*
 * Deep-copies an object as an extension method on any reference type, by writing it to XAML in
 * memory and reading it back.
 */
using System.IO;
using System.Windows.Markup;

namespace CommonData
{
    public static class CloneManager
    {
        public static T XamlClone<T>(this T original) where T : class
        {
            // Null input returns null without calling XamlWriter.
            if (null == original) return default(T);

            object result;

            using (MemoryStream mStream = new MemoryStream())
            {
                XamlWriter.Save(original, mStream);
                // Rewinds so XamlReader reads from the start of what was just written.
                mStream.Seek(0, SeekOrigin.Begin);
                result = XamlReader.Load(mStream);
            }

            // A reloaded object that is not a T yields null rather than an invalid cast.
            return result is T ? (T)result : default(T);
        }
    }
}
