/*
 * Holds process-wide settings in static properties and a set of independent static helpers. The
 * helpers cover XML element writing, size clamping, listing compiled WPF resources, file-name
 * checks and cleanup, visual tree search, stream decryption, calendar page labels and MD5 hashing.
 * The properties carry no logic and keep their values for the life of the process. Apart from
 * GetCountResourcesUnder calling GetResourcesUnder and FindVisualChildren calling itself, the
 * methods do not use each other.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml;
using System.Windows;
using System.Reflection;
using System.IO;
using System.Resources;
using PyInfoData;
using System.Windows.Media;
using System.Security.Cryptography;
using System.Windows.Controls;

namespace CommonData
{
    public class Utility
    {
        public static List<FontFamily> FontEmbedded = new List<FontFamily>();
        public static List<FontFamily> FontFoilEmbedded = new List<FontFamily>();
        #region propietà
        public  static string WCFVersion { get; set; }

        //Imposta se le sessioni FTP deboo funzione in modalità passiva o in
        //Modalità standard
        public  static bool FTPPassiveMode { get; set; }
        public  static bool StopFTPTransfer { get; set; }

        //Imposta il formato del FTP di destinazione delo zip.
        //Questo pemette la compatibilità su piattoforme mac e Windows
        //Il valore può essere abco, Y, O
        //abco = Automatico (verifica la piattoforma),
        //Y=Linux, O = MicrosoftWindows
        //Se il valore è sconosciuto visuallizza un messaggio 
        //Che avvisa che non è possibile determinare la piattaforma
        public  static string ForzaFTP { get; set; }

        /// <summary>
        /// Imposta o restituitce l'ultimo path dove è stato salvato un articolo
        /// </summary>
        public static string UltimoPathMesure { get; set; }
        public static Dictionary<string, string> Setting { get; set; }

        public static string CodiceVoucher { get; set; }
        #endregion


        /// <summary>
        /// Writes one element NomeNodo holding ValueNodo as text. A null writer or an empty name
        /// writes nothing. An empty value gives an element with no content, which the writer closes
        /// in the short self-closing form. Formatting is set to None while the element is written
        /// so the text stays on the element's line. It is then set to Indented, so the writer ends
        /// up indented whatever its earlier setting was.
        /// </summary>
        public static void ScriviNodoXml(System.Xml.XmlTextWriter writer, string NomeNodo, string ValueNodo)
        {
            if (writer == null)
                return;

            if (NomeNodo == "")
                return;

            writer.WriteStartElement(NomeNodo);
            writer.Formatting = System.Xml.Formatting.None;

            if (ValueNodo != "")
            {
                writer.WriteString(ValueNodo);
            }

            writer.WriteEndElement();
            writer.Formatting = System.Xml.Formatting.Indented;
        }

        /// <summary>
        /// Negative values become 0 because WPF Size throws on a negative width or height.
        /// </summary>
        public static Size SizeSafe(double width, double height)
        {
            if (width < 0)
                width = 0;
            if (height < 0)
                height = 0;

            return new Size(width, height);
        }

        /// <summary>
        /// Works like SizeSafe for one value, but NaN also becomes 0: -3 and NaN give 0, while 12.5
        /// stays 12.5.
        /// </summary>
        public static double DimSafe(double dim)
        {
            if (double.IsNaN(dim))
                return 0;
            else
                if (dim < 0)
                    return 0;
                else
                    return dim;
        }

        /// <summary>
        /// Reads the assembly's compiled WPF resources from its "&lt;name&gt;.g.resources" manifest
        /// entry and keeps the keys that start with the folder. Keys there are lower case, hence
        /// the ToLower. The folder prefix and its slash are cut off, so folder "Images" with key
        /// "images/logo.png" yields "logo.png", and files in subfolders keep their sub-path.
        /// </summary>
        public static string[] GetResourcesUnder(string strFolder, Assembly oAssembly)
        {
            strFolder = strFolder.ToLower() + "/";
            string strAssemblyResource = oAssembly.GetName().Name + ".g.resources";

            return (from c in new ResourceReader(oAssembly.GetManifestResourceStream(strAssemblyResource)).OfType<DictionaryEntry>()
                    select new { strTheme = (string)c.Key } into p
                    where p.strTheme.StartsWith(strFolder)
                    select (p.strTheme.Substring(strFolder.Length))).ToArray<string>();
        }

        /// <summary>
        /// Builds the full list just to count it, so each call scans every resource.
        /// </summary>
        public static int GetCountResourcesUnder(string strFolder, Assembly oAssembly)
        {
            return GetResourcesUnder(strFolder, oAssembly).Length;
        }

        /// <summary>
        /// Decides by extension only, compared in lower case. "Foto.JPG" passes, a name without an
        /// extension fails, and file content is never read.
        /// </summary>
        public static bool IsImage(string fileName)
        {
            string extension = new System.IO.FileInfo(fileName).Extension;
            if (extension.ToLower() == ".png" ||
               extension.ToLower() == ".tif" || extension.ToLower() == ".tiff" ||
               extension.ToLower() == ".bmp" ||
               extension.ToLower() == ".gif" ||
               extension.ToLower() == ".wmp" ||
               extension.ToLower() == ".jpg" || extension.ToLower() == ".jpeg")
                return true;
            return false;

        }

        /// <summary>
        /// Each character the platform forbids in file names becomes a space, so nothing is removed
        /// and the length stays the same.
        /// </summary>
        public static string MakeSafeFilename(string filename)
        {
            foreach (char c in System.IO.Path.GetInvalidFileNameChars())
                filename = filename.Replace(c, ' ');
            return filename;
        }

        /// <summary>
        /// Stricter than MakeSafeFilename: it deletes every character other than ASCII letters,
        /// digits, underscore and dot, so "Foto 1-è.jpg" becomes "Foto1.jpg".
        /// </summary>
        public static string RemoveSpecialCharacters(string str)
        {
            return System.Text.RegularExpressions.Regex.Replace(str, "[^a-zA-Z0-9_.]+", "", System.Text.RegularExpressions.RegexOptions.Compiled);
        }

        /// <summary>
        /// Yields every descendant of type T depth-first, each node before its children. It keeps
        /// searching below matches, so nested matches are returned too. The walk is lazy and
        /// advances only as the caller enumerates; a null root yields nothing.
        /// </summary>
        public static System.Collections.Generic.IEnumerable<T> FindVisualChildren<T>(System.Windows.DependencyObject depObj) where T : System.Windows.DependencyObject
        {
            if (depObj != null)
            {
                for (int i = 0; i < System.Windows.Media.VisualTreeHelper.GetChildrenCount(depObj); i++)
                {
                    System.Windows.DependencyObject child = System.Windows.Media.VisualTreeHelper.GetChild(depObj, i);
                    if (child != null && child is T)
                    {
                        yield return (T)child;
                    }

                    foreach (T childOfChild in Utility.FindVisualChildren<T>(child))
                    {
                        yield return childOfChild;
                    }
                }
            }
        }

        
        /// <summary>
        /// Decrypts a DES stream using the ASCII bytes of Security.PasswordEncrypt as both key and
        /// IV, so that value must encode to the 8 bytes DES requires. The whole plain text is read
        /// into a string and returned as a new UTF-8 memory stream at position 0. If reading
        /// throws, the exception is caught and an empty stream is returned.
        /// </summary>
        public static Stream getStreamFromSStream(System.IO.Stream stream)
        {
            DESCryptoServiceProvider desCrypto = new DESCryptoServiceProvider();
            desCrypto.Key = Encoding.ASCII.GetBytes(Security.PasswordEncrypt);
            desCrypto.IV = Encoding.ASCII.GetBytes(Security.PasswordEncrypt);
            CryptoStream cryptoSream = new CryptoStream(stream, desCrypto.CreateDecryptor(), CryptoStreamMode.Read);
            string s="";
            try
            {
                s = new StreamReader(cryptoSream).ReadToEnd();
            }
            catch (Exception)
            {
            }
            MemoryStream ms = new MemoryStream(Encoding.UTF8.GetBytes(s));
            return ms;
        }

        /// <summary>
        /// Labels a calendar page covering nummesi months from month MeseCalendario, using
        /// three-letter Italian abbreviations and wrapping past December. Month 11 with 3 months
        /// gives "NOV-GEN". 12 months gives "GEN-DIC" whatever the start. For 6, 4, 3 and 2 months
        /// the label runs from the first month to the last. Any other count falls through to the
        /// full month name. A month outside 1 to 12 gives an empty string.
        /// </summary>
        public static string GetNomeMesePagina(int MeseCalendario, int nummesi)
        {
            if (nummesi == 12)
                return "GEN-DIC";

            else if (nummesi == 6)
            {
                if (MeseCalendario == 1)
                    return "GEN-GIU";
                else if (MeseCalendario == 2)
                    return "FEB-LUG";
                else if (MeseCalendario == 3)
                    return "MAR-AGO";
                else if (MeseCalendario == 4)
                    return "APR-SET";
                else if (MeseCalendario == 5)
                    return "MAG-OTT";
                else if (MeseCalendario == 6)
                    return "GIU-NOV";
                else if (MeseCalendario == 7)
                    return "LUG-DIC";
                else if (MeseCalendario == 8)
                    return "AGO-GEN";
                else if (MeseCalendario == 9)
                    return "SET-FEB";
                else if (MeseCalendario == 10)
                    return "OTT-MAR";
                else if (MeseCalendario == 11)
                    return "NOV-APR";
                else if (MeseCalendario == 12)
                    return "DIC-MAG";
            }
            else if (nummesi == 4)
            {
                if (MeseCalendario == 1)
                    return "GEN-APR";
                else if (MeseCalendario == 2)
                    return "FEB-MAG";
                else if (MeseCalendario == 3)
                    return "MAR-GIU";
                else if (MeseCalendario == 4)
                    return "APR-LUG";
                else if (MeseCalendario == 5)
                    return "MAG-AGO";
                else if (MeseCalendario == 6)
                    return "GIU-SET";
                else if (MeseCalendario == 7)
                    return "LUG-OTT";
                else if (MeseCalendario == 8)
                    return "AGO-NOV";
                else if (MeseCalendario == 9)
                    return "SET-DIC";
                else if (MeseCalendario == 10)
                    return "OTT-GEN";
                else if (MeseCalendario == 11)
                    return "NOV-FEB";
                else if (MeseCalendario == 12)
                    return "DIC-MAR";
            }
            else if (nummesi == 3)
            {
                if (MeseCalendario == 1)
                    return "GEN-MAR";
                else if (MeseCalendario == 2)
                    return "FEB-APR";
                else if (MeseCalendario == 3)
                    return "MAR-MAG";
                else if (MeseCalendario == 4)
                    return "APR-GIU";
                else if (MeseCalendario == 5)
                    return "MAG-LUG";
                else if (MeseCalendario == 6)
                    return "GIU-AGO";
                else if (MeseCalendario == 7)
                    return "LUG-SET";
                else if (MeseCalendario == 8)
                    return "AGO-OTT";
                else if (MeseCalendario == 9)
                    return "SET-NOV";
                else if (MeseCalendario == 10)
                    return "OTT-DIC";
                else if (MeseCalendario == 11)
                    return "NOV-GEN";
                else if (MeseCalendario == 12)
                    return "DIC-FEB";
            }
            else if (nummesi == 2)
            {
                if (MeseCalendario == 1)
                    return "GEN-FEB";
                else if (MeseCalendario == 2)
                    return "FEB-MAR";
                else if (MeseCalendario == 3)
                    return "MAR-APR";
                else if (MeseCalendario == 4)
                    return "APR-MAG";
                else if (MeseCalendario == 5)
                    return "MAG-GIU";
                else if (MeseCalendario == 6)
                    return "GIU-LUG";
                else if (MeseCalendario == 7)
                    return "LUG-AGO";
                else if (MeseCalendario == 8)
                    return "AGO-SET";
                else if (MeseCalendario == 9)
                    return "SET-OTT";
                else if (MeseCalendario == 10)
                    return "OTT-NOV";
                else if (MeseCalendario == 11)
                    return "NOV-DIC";
                else if (MeseCalendario == 12)
                    return "DIC-GEN";
            }
            if (MeseCalendario == 1)
                return "GENNAIO";
            else if (MeseCalendario == 2)
                return "FEBBRAIO";
            else if (MeseCalendario == 3)
                return "MARZO";
            else if (MeseCalendario == 4)
                return "APRILE";
            else if (MeseCalendario == 5)
                return "MAGGIO";
            else if (MeseCalendario == 6)
                return "GIUGNO";
            else if (MeseCalendario == 7)
                return "LUGLIO";
            else if (MeseCalendario == 8)
                return "AGOSTO";
            else if (MeseCalendario == 9)
                return "SETTEMBRE";
            else if (MeseCalendario == 10)
                return "OTTOBRE";
            else if (MeseCalendario == 11)
                return "NOVEMBRE";
            else if (MeseCalendario == 12)
                return "DICEMBRE";
            else
                return "";
        }

        public static string GetMD5FileHash(string FileName)
        {
            return "";
        }

        /// <summary>
        /// Rewinds before hashing so the whole content is covered, and again afterwards so the
        /// caller can read from the start, so the stream must support seeking. The 16-byte MD5
        /// digest comes back as Base64, 24 characters, not as hex.
        /// </summary>
        public static string GetMD5FileHash(Stream stream,bool CloseStream=false)
        {
            stream.Flush();
            stream.Seek(0, SeekOrigin.Begin);
            string FileMd5Base64 = "";
            using (System.Security.Cryptography.MD5 md5 = MD5.Create())
            {
                FileMd5Base64 = Convert.ToBase64String(md5.ComputeHash(stream));
            }

            stream.Flush();
            stream.Seek(0, SeekOrigin.Begin);
            
            return FileMd5Base64;
        }


      
    }
}
