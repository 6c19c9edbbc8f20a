/*
 * Resolves a font family name to font file paths. It reads the value names under the Windows Fonts
 * registry key, whose values hold file names that are combined with the system Fonts folder. All
 * data is static and loaded once by LoadData, which the public methods call first. GetFontFile
 * returns nothing for names on the common list. For other names it tries four passes, each looser
 * than the one before, and runs a pass only while no file has been found. The last pass loads
 * every file in the Fonts folder to read its family names. extraxtFont and RenderFontSize read the
 * attribute values of a XAML string by splitting it on double quotes.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Microsoft.Win32;
using System.Diagnostics;
using System.Drawing.Text;
using System.Globalization;

namespace CommonData
{
    public class FontManager
    {

        /// <summary>
        /// Set in the finally block, so the load runs at most once even when it throws. A failed
        /// load is not retried and leaves the lists only partly filled.
        /// </summary>
        private static bool Inizializzato = false;

        /// <summary>
        /// Compared with a case-sensitive exact match, so "arial" is not treated as "Arial".
        /// </summary>
        public static List<string> commonFont = new List<string>();


        /// <summary>
        /// These arrays run in parallel. fontnamesori holds the sorted registry value names, and
        /// fontnames holds the same entry at the same index in lowercase, cut before the first "("
        /// and trimmed. Example: "Arial Bold (TrueType)" becomes "arial bold".
        /// </summary>
        public static string[]  fontnames;
        public static string[]  fontnamesori;

        public static void LoadData()
        {
            if (Inizializzato) return;
            try
            {
                commonFont.Add("Arial");
                commonFont.Add("Arial Black");
                commonFont.Add("Comic Sans MS");
                commonFont.Add("Courier New");
                commonFont.Add("Georgia");
                commonFont.Add("Impact");
                commonFont.Add("Lucida Console");
                commonFont.Add("Lucida Sans Unicode");
                commonFont.Add("Palatino Linotype");
                commonFont.Add("Book Antiqua");
                commonFont.Add("Tahoma");
                commonFont.Add("Times New Roman");
                commonFont.Add("Trebuchet MS");
                commonFont.Add("Verdana");
                commonFont.Add("Symbol");
                commonFont.Add("Webdings");
                commonFont.Add("Wingdings");
                commonFont.Add("MS Sans Serif");
                commonFont.Add("MS Serif");
                commonFont.Add("Segoe UI");

                // Optional extra common names, read from "listafont.txt" next to the executing
                // assembly. Each line is added as it is, including blank or repeated lines.
                string FileName = Path.Combine(Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location), "listafont.txt");

                if (File.Exists(FileName))
                {
                    string[] listafontCustom = File.ReadAllLines(FileName);
                    foreach (string fo in listafontCustom) commonFont.Add(fo);
                }

                fontnamesori = fontsKey.GetValueNames();
                // The sort comes before fontnames is built, so index i stays aligned between the
                // two arrays.
                Array.Sort(fontnamesori);
                fontnames = new string[fontnamesori.Length];
                for (int i = 0; i < fontnames.Length; i++)
                {
                    fontnames[i] = fontnamesori[i].Split(new char[] { '(' })[0].Trim().ToLower();
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex);
            }
            finally
            {
                Inizializzato = true;
            }
        }
        /// <summary>
        /// Restituisce i file di riferimento per il font
        /// </summary>
        /// <param name="fontFamilyName"></param>
        /// <returns></returns>
        public static List<string> GetFontFile(string fontFamilyName)
        {
            List<string> fileParte = new List<string>();

            LoadData();

            // This exact test runs before lowercasing, so only the exact spelling from the common
            // list gets an empty result.
            if (commonFont.Contains(fontFamilyName)) return fileParte;

            fontFamilyName = fontFamilyName.ToLower().Trim();

            // Example: "Arial Narrow" becomes "arial narrow", fontNome becomes "arialnarrow", and
            // with no hyphens fontNomeSenzaTrattini is the same as fontNome.
            string fontNome = fontFamilyName.Replace(" ","");
            string fontNomeSenzaTrattini = fontNome.Replace("-", "");
            
            
            for (int i = 0; i < fontnames.Length; i++)
            {
                // First test: the registry name contains the query. Second test below: the query
                // contains the registry name, the last form ignoring spaces and hyphens on both
                // sides. One entry can pass both tests and be added twice. An empty query matches
                // every entry.
                if (fontnames[i].Contains(fontFamilyName) || fontnames[i].Contains(fontNome))
                {
                    // GetValue gives the stored file name, or an empty string if the value is
                    // missing. When the stored value is a rooted path, Path.Combine returns it
                    // unchanged.
                    fileParte.Add(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Fonts), fontsKey.GetValue(fontnamesori[i], string.Empty) as string));
                }

                if (fontFamilyName.Contains(fontnames[i]) || fontNome.Contains(fontnames[i]) || fontNomeSenzaTrattini.Contains(fontnames[i].Replace(" ", "").Replace("-","")))
                {
                    fileParte.Add(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Fonts), fontsKey.GetValue(fontnamesori[i], string.Empty) as string));
                }
            }
            if (fileParte.Count == 0)
            {
                // Fallback: keep only the first word, then match on its first 30 percent of
                // characters. For "garamond" that is 2 characters ("ga"); a word shorter than 4
                // characters gives an empty prefix, which is skipped and left to the next step.
                fontNome = fontFamilyName.Split(new char[] { ' ' })[0];
                //se non ho match provo a prendere la prima parte fino allo spazio

                for (int i = 0; i < fontnames.Length; i++)
                {
                    if ((int)(fontNome.Length * .3) > 0 && fontnames[i].Contains(fontNome.Substring(0, (int)(fontNome.Length * .3))))
                    {
                        try
                        {
                            fileParte.Add(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Fonts), fontsKey.GetValue(fontnamesori[i], string.Empty) as string));
                        }
                        catch
                        {
                            // A failure while building one path shows a message and skips only
                            // that font. The loop goes on.
                            H5Message.Show("Ho problemi con il font " + fontnamesori[i] + " non lo invierò");
                        }
                    }
                }
            }

            // Reached only when the previous pass also found nothing, so fontNome is the first
            // word here. The prefix is up to 3 characters. Example: "futura light" gives "fut". An
            // empty word gives an empty prefix, which every name contains.
            if (fileParte.Count == 0)
            {
                //se non ho match provo a prendere la prima parte fino allo spazio
                int ultimachr = 3;
                if (fontNome.Length < 3) ultimachr = fontNome.Length;
                for (int i = 0; i < fontnames.Length; i++)
                {
                    if (fontnames[i].Contains(fontNome.Substring(0, ultimachr)))
                    {
                        fileParte.Add(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Fonts), fontsKey.GetValue(fontnamesori[i], string.Empty) as string));
                    }
                }
            }


            // Last resort: each file in the Fonts folder is loaded into its own
            // PrivateFontCollection, and its family names are compared with the three query forms.
            // Each file is added at most once. Files that fail to load are skipped silently.
            if (fileParte.Count == 0)
            {
                foreach (string fonts in Directory.GetFiles(Path.Combine(new string[] {Environment.GetFolderPath(Environment.SpecialFolder.Fonts)})))
                {


                    try
                    {
                        
                        PrivateFontCollection pfc = new PrivateFontCollection();

                        pfc.AddFontFile(fonts);

                        for (int jj = 0; jj < pfc.Families.Length; jj++)
                        {
                            if (pfc.Families[jj].Name.ToLower().Contains(fontFamilyName.ToLower()))
                            {
                                if (!fileParte.Contains(fonts))
                                {
                                    fileParte.Add(fonts);
                                }
                            }

                            if (pfc.Families[jj].Name.ToLower().Contains(fontNome.ToLower()))
                            {
                                if (!fileParte.Contains(fonts))
                                {
                                    fileParte.Add(fonts);
                                }
                            }

                            if (pfc.Families[jj].Name.ToLower().Contains(fontNomeSenzaTrattini.ToLower()))
                            {
                                if (!fileParte.Contains(fonts))
                                {
                                    fileParte.Add(fonts);
                                }
                            }
                        }
                    }
                    catch
                    {
                    }
                }
            }
            return fileParte;
        }

        /// <summary>
        /// Uses the same case-sensitive exact test that GetFontFile applies before its search.
        /// </summary>
        public static bool ChekIfCommon(string fontFamilyName)
        {
            LoadData();
            return commonFont.Contains(fontFamilyName);
        }

        /// <summary>
        /// Opened once when the type is initialized and kept for the life of the process. It is
        /// read-only, since OpenSubKey is called without the writable flag.
        /// </summary>
        public static RegistryKey fontsKey = Registry.LocalMachine.OpenSubKey("Software\\Microsoft\\Windows NT\\CurrentVersion\\Fonts");

        /// <summary>
        /// Restituisce la lista dei file dei font usati nella xaml
        /// </summary>
        /// <param name="xaml"></param>
        /// <param name="fonts"></param>
        public static void extraxtFont(string xaml, ref List<string> fonts)
        {
            // Splitting on double quotes puts each attribute value in the piece right after the
            // one ending with its name. Example: '<Run FontFamily="Arial"/>' gives "<Run
            // FontFamily=", "Arial", "/>", so "Arial" is taken.
            string[] ww = xaml.Split(new char[] { '"' });
            List<string> Fnt = new List<string>();
            for (int i = 0; i < ww.Length; i++)
            {
                if (ww[i].Contains("FontFamily=") && !Fnt.Contains(ww[i + 1]))
                {
                    Fnt.Add(ww[i + 1]);
                }
            }
            // Adds to the caller's list without duplicates and keeps whatever it already held.
            for (int i = 0; i < Fnt.Count; i++)
            {
                foreach (string fnt in GetFontFile(Fnt[i]))
                {
                    if (!fonts.Contains(fnt))
                    {
                        fonts.Add(fnt);
                    }
                }
            }

            // Drops empty entries. The index moves on only when nothing was removed, so empty
            // entries next to each other are all removed.
            for (int i = 0; i < fonts.Count; )
            {
                if (fonts[i] == "")
                {
                    fonts.RemoveAt(i);
                }
                else
                {
                    i++;
                }
            }
        }

        /// <summary>
        /// aggiusta gli arrotondamenti
        /// </summary>
        /// <param name="xaml"></param>
        /// <returns></returns>
        public static string RenderFontSize(string xaml)
        {
            string[] ww = xaml.Split(new char[] { '"' });
            List<string> Fnt = new List<string>();
            for (int i = 0; i < ww.Length; i++)
            {
                if (ww[i].Contains("FontSize=") && !Fnt.Contains(ww[i + 1]))
                {
                    Fnt.Add(ww[i + 1]);
                }
            }
            for (int i = 0; i < Fnt.Count; i++)
            {
                {
                    xaml = xaml.Replace("FontSize=\"" + Fnt[i] + "\"", "FontSize=\"" + Math.Round(Convert.ToDouble(Fnt[i], CultureInfo.InvariantCulture)).ToString(CultureInfo.InvariantCulture) + "\"");
                }
            }
            return xaml;
        }
    }
}
