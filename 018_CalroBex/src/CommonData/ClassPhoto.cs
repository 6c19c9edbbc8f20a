/*
 * Keeps the facts about one image file (folder, name, size in KB, last-write time, display flags)
 * and a list of segnapostoImage entries recording where the photo is placed. The filename
 * constructor reads those facts from disk. AddPosition and DeleteElementId grow and shrink the
 * placement list, and Numepos and Count read it to build captions. CopyTo duplicates the file
 * elsewhere and wraps the copy in a new Photo. Formato opens the image to find a small-integer
 * aspect ratio and caches the first match.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using System.Windows.Resources;
using System.Windows.Controls;
using System.Xml.Serialization;

namespace CommonData
{
    [Serializable()]
    public class Photo 
    {
        private string name;
        private DateTime dateTime;
        private string size;
        private string path;
        /// <summary>
        /// Starts as an empty list so that the placement methods and captions can use it without
        /// first creating it.
        /// </summary>
        private List<segnapostoImage> position = new List<segnapostoImage>();
     
        /// <summary>
        /// Only sets the origin to LocalDisk; name, path and size stay null until they are
        /// assigned.
        /// </summary>
        public Photo()
        {
            ProvenienzaFoto = Provenienza.LocalDisk;
        }
        /// <summary>
        /// Reads the file facts once from disk, so the file must exist. Size is whole kilobytes,
        /// rounded down by integer division: 1,536 bytes gives "1 KB". ProvenienzaFoto is not set
        /// here and keeps its type's default.
        /// </summary>
        public Photo(string filename)
        {
            FileInfo oFile = new FileInfo(filename);
            size = (oFile.Length / 1024).ToString("N0") + " KB";
            dateTime = oFile.LastWriteTime;
            name = oFile.Name;
            path = oFile.DirectoryName; 
        }

       public Provenienza ProvenienzaFoto {get;set;}

        public  List<segnapostoImage> Position
        {
            get { return position; }
            set { position = value; }
        }
        public  bool GrayScale { get; set; }
        public  bool Inverti { get; set; }

        public  string Name
        {
            get { return name; }
            set { name = value; }
        }

        public DateTime DateTime
        {
            get { return dateTime; }
            set { dateTime = value; }
        }

        public string Size
        {
            get { return size; }
            set { size = value; }
        }


        public string Path
        {
            get { return path; }
            set { path = value; }
        }

        /// <summary>
        /// Joins folder and name, so both Path and Name must be set before this is read.
        /// </summary>
        public  string FullPath
        {
            get { return System.IO.Path.Combine(Path, Name); }
        }

        public override string ToString()
        {
            return this.FullPath;
        }


        /// <summary>
        /// Copies the file into folder path under the name nome, creating the folder first if
        /// needed. If nome has no extension, the source's extension is added, so "sfondo" copied
        /// from "a.jpg" becomes "sfondo.jpg". If the target already exists, a message box asks
        /// whether to overwrite it, and answering No returns null. Otherwise the file is copied
        /// without overwriting and a Photo for the copy is returned. A failed copy returns null.
        /// </summary>
        public  Photo CopyTo(string path, string nome)
        {
            if (!System.IO.Directory.Exists(path))
                System.IO.Directory.CreateDirectory(path);
            string sDestination = System.IO.Path.Combine(path, nome);
            string Extension = new System.IO.FileInfo(sDestination).Extension;
            if (Extension == "")
                Extension = new System.IO.FileInfo(this.FullPath).Extension;
            if (!sDestination.Contains(Extension))
                sDestination = sDestination + Extension;

            if (System.IO.File.Exists(sDestination))
            {
                if (System.Windows.MessageBox.Show("Attenzione esiste già uno sfondo denominato " + System.Environment.NewLine + nome + System.Environment.NewLine + "Sovrascrivere?", "Attenzione", System.Windows.MessageBoxButton.YesNo, System.Windows.MessageBoxImage.Question) == System.Windows.MessageBoxResult.No)
                    return null;
                try
                {
                    System.IO.File.Copy(this.FullPath, sDestination, true);
                    return null;
                }
                catch
                {
                    return null;
                }
            }
            try
            {
                System.IO.File.Copy(this.FullPath, sDestination);
                return new Photo(sDestination);
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Lists how many placements fall on each page. It walks the list in stored order and
        /// counts runs of equal Position. It writes a line whenever the page changes, and once more
        /// after the loop for the last run. Positions 2, 2, 5 give "2 volte a pagina 2" and "1
        /// volta a pagina 5". Equal pages that are not next to each other give separate lines. Each
        /// entry counts once, whatever its Volte. An empty list gives an empty string.
        /// </summary>
        public string Numepos
        {
            get
            {
                string toret = "";
                if (this.position.Count > 0)
                {
                    toret = "Questa foto è contenuta: " + System.Environment.NewLine;
                    int pag = 0;
                    int count = 0;
                    foreach (segnapostoImage item in this.position)
                    {
                        // At the first item count is still 0, so this page change writes nothing
                        // and only starts the first run.
                        if (pag != item.Position)
                        {
                            if (count != 0)
                            {
                                string volta = " volta";
                                if (count > 1)
                                    volta = " volte";
                                toret = toret + count.ToString() + volta + " a pagina " + pag.ToString() + System.Environment.NewLine;
                            }
                            count = 0;
                        }
                        count++;
                        pag = item.Position;
                    }
                    if (count != 0)
                    {
                        string volta = " volta";
                        if (count > 1)
                            volta = " volte";
                        toret = toret + count.ToString() + volta + " a pagina " + pag.ToString() + System.Environment.NewLine;
                    }
                }
                return toret;
            }

        }

        /// <summary>
        /// Restituisce la caption per la foto causata dal numero di volte in cui è contenuta all'interno dell'album
        /// </summary>
        /// <returns></returns>
        public  string Count
        {
            // Unlike Numepos, this sums Volte, so an entry with Volte 3 counts three times. A
            // total of 0, or an empty list, gives an empty string rather than "0".
            get
            {
                string toret = "";
                if (this.position.Count > 0)
                {
                    int count = 0;
                    foreach (segnapostoImage item in this.position)
                    {
                        count = count + item.Volte;
                    }
                    if (count > 0)
                        toret = count.ToString();
                }
                return toret;
            }
        }
        private string formato;
        public string Formato
        {
            get
            {
                // An empty cache means no ratio has been found yet. In that case every read opens
                // the file again.
                if (formato == null)
                    formato = "";
                if (formato != "")
                    return formato;
                string pathDest = this.FullPath;
                pathDest = pathDest.Replace("/", "\\");
                pathDest = pathDest.Replace(@"file:\\\", "");
                if (!pathDest.Contains(@"pack:\\"))
                {
                    using (FileStream fileStream = new FileStream(pathDest, FileMode.Open, FileAccess.Read))
                    {
                        using (System.Drawing.Image image = System.Drawing.Image.FromStream(fileStream, false, false))
                        {
                            float realImageWidth = image.PhysicalDimension.Width;
                            float realImageHeight = image.PhysicalDimension.Height;

                            float ratioValue = realImageWidth / realImageHeight;

                            double H = 1.0;
                            double V = 1.0;
                            // Tries ratios H/V and stops at the first whose value, rounded to one
                            // decimal, equals the image ratio rounded the same way. H starts at 1
                            // with V running 1 to 20; after that, V restarts at 0 for each larger
                            // H. A 4:3 image (1.33, rounded to 1.3) first matches at H 4, V 3,
                            // giving "4 : 3". A 3:2 image gives "3 : 2". If nothing matches, the
                            // result is an empty string and nothing is cached.
                            for (int AmplizerH = 0; AmplizerH < 20; AmplizerH++)  //ampilzico H
                            {
                                for (int AmplizerV = 0; AmplizerV < 20; AmplizerV++)  //ampilzico V
                                {
                                    if (Math.Round(H / V, 1) == Math.Round((double)ratioValue, 1))
                                    {
                                        formato = H.ToString() + " : " + V.ToString();
                                        return formato;
                                    }
                                    V++;
                                }
                                V = 0.0;
                                H++;
                            }
                        }
                    }
                }
                return "";
            }
        }

        /// <summary>
        /// Aggiunge la posizione del singolo oggetto all'interno del array:
        /// esempio alla pagina tot, tot. volte., 
        /// </summary>
        /// <param name="NumPage">
        /// </param>
        public  void AddPosition(int NumPage,string id)
        {
            // Each call appends a new entry with Volte 1, even for a page or id already present,
            // so repeated calls add duplicates that both captions count.
            this.position.Add(new segnapostoImage() { Position = NumPage, Volte = 1,ID= id });
        }

/// <summary>
/// Elimina la posizione dell'oggetto dal'interno del array
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public bool  DeleteElementId(string id)
        {
            // Only the first entry with a matching id is removed; the result says whether one was
            // found.
            segnapostoImage ritorno = null;
            for (int x = 0; x < position.Count; x++)
                if (position[x].ID == id)
                {
                    ritorno = position[x];
                    break;
                }
            if (ritorno != null)
            {
                position.Remove(ritorno);
                return true;
            }
            return false;
        }
    }

    /// <summary>
    /// One placement of a photo. Numepos groups these by Position, and Count sums their Volte.
    /// </summary>
    [Serializable()]
    public  class segnapostoImage
    {
        public int Position { get; set; } //posizione all'interno dell'album: 
        public int Volte { get; set; }  //di solito è uno, perchè di solito in un article appare una sola volta, però per errore potrebbe esserci già da configurazione almeno sulle PObjeb Text 
        public string ID { get; set; } //id del object che si riferisce a quella prticolare foto. 
    }
}
