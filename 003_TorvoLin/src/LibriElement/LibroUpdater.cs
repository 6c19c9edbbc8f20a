using CalroBex;
using CalroBex.LibriElement;
using System;
using System.IO.Compression;

namespace TorvoLin.LibriElement
{
    /// <summary>
    /// Rewrites the assembly name in the saved XAML of every page and of the cover so older books
    /// load against TorvoLin types.
    /// </summary>
    public class LibroUpdater
    {
        public static void UpdateVersion1(CalroBex.LibriElement.Libro libro)
        {


            foreach (PageBase page in libro.Pagine)
            {
                // A plain text replace, so every occurrence in the markup is changed, not only
                // namespace declarations.
                string newxaml = page.XAML.Replace("assembly=CalroBex", "assembly=TorvoLin");
                page.XAML = newxaml;
            }
            string newxaml2 = libro.Copertina.XAML.Replace("assembly=CalroBex", "assembly=TorvoLin");
            libro.Copertina.XAML = newxaml2;
            

        }

      


    }
}
