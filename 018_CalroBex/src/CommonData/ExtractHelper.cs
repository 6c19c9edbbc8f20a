/*
 * Gathers items from a WPF element tree and makes its images local. ExtractAllElement walks the
 * tree through FindHelper.FindChildren and returns every match of a type. ExtractAllFonts uses it
 * to collect distinct text fonts. SaveLocalImage uses it to find Image controls, writes their
 * non-file bitmaps as numbered PNGs into a TextImages subfolder, and points each control at its
 * saved file.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using System.Windows.Documents;
using System.IO;

namespace CommonData
{
    public static class ExtractHelper
    {
        #region Font
        /// <summary>
        /// Appends each FontFamily of a TextElement under Elemento that the list does not yet hold;
        /// a null list is replaced by a new one, which reaches the caller through ref.
        /// </summary>
        public static void ExtractAllFonts(UIElement Elemento, ref  List<FontFamily> lsFont)
        {
            if (lsFont == null)
                lsFont = new List<FontFamily>();

            foreach (TextElement prop in ExtractAllElement<TextElement>(Elemento))
            {
                if (!lsFont.Contains(prop.FontFamily))
                    lsFont.Add(prop.FontFamily);
            }
        }
        #endregion

        #region FindAllElement

  /// <summary>
        /// Questo serve per trovare tutti gli elementi di un particolare tipo all'interno di una finestra o di un componente grafico
        /// </summary>
        /// <typeparam name="T">Il tipo 'T' da trovare</typeparam>
        /// <param name="Elemento">un riferimento al componente visuale</param>
        /// <returns></returns>
        public static List<T> ExtractAllElement<T>(UIElement Elemento) where T : DependencyObject
        {
            return FindHelper.FindChildren<T>(Elemento).ToList();
        }
        #endregion

        #region Image
        public static void SaveLocalImage(UIElement Elemento, string PathTarget)
        {
            List<Image> lsImage = ExtractAllElement<Image>(Elemento);

            PathTarget = Path.Combine(PathTarget, "TextImages");

            if (!Directory.Exists(PathTarget))
                Directory.CreateDirectory(PathTarget);

            Dictionary<string, string> DictCopiate = new Dictionary<string, string>();

            foreach (Image img in lsImage)
            {
                BitmapImage bmp = null;
                // Only BitmapImages with a UriSource are taken, and only when that URI is
                // relative, or absolute but not a file path; file-based sources and other
                // ImageSource kinds keep their current source.
                if (img.Source is BitmapImage && ((BitmapImage)img.Source).UriSource != null)
                {
                    if (!((BitmapImage)img.Source).UriSource.IsAbsoluteUri)
                        bmp = (BitmapImage)img.Source; 
                    else
                        if  (!((BitmapImage)img.Source).UriSource.IsFile)
                        bmp = (BitmapImage)img.Source;
                }

                if (bmp != null)
                {
                    // DictCopiate is keyed on the URI text, so several Images sharing one source
                    // write a single PNG and are all repointed to it.
                    if (!DictCopiate.ContainsKey(bmp.UriSource.ToString()))
                    {
                        // Numbering starts after the count of PNGs present: with three there, the
                        // first try is 00004.png, and if that name is already taken the number
                        // rises until a free one is found.
                        int Numeratore = Directory.GetFiles(PathTarget, "*.png").Length + 1;
                        string Filename = Path.Combine(PathTarget, Numeratore.ToString().PadLeft(5, '0') + ".png");
                        while (File.Exists(Filename))
                        {
                            Numeratore++;
                            Filename = Path.Combine(PathTarget, Numeratore.ToString().PadLeft(5, '0') + ".png");
                        }

                        using (var fileStream = new FileStream(Filename, FileMode.Create, FileAccess.Write))
                        {
                            var encoder = new PngBitmapEncoder();
                            encoder.Frames.Add(BitmapFrame.Create(bmp));
                            encoder.Save(fileStream);
                            fileStream.Close();
                        }
                        DictCopiate.Add(bmp.UriSource.ToString(), Filename);
                    }

                    img.Source = new BitmapImage(new Uri(DictCopiate[bmp.UriSource.ToString()]));
                }
            }
        }
        #endregion
    }
}
