/*
 * Describes a catalog theme: category, name, links, description, icon, example images and a
 * collection of model entries, with a priority for ordering. The constructor creates ImgEsempi and
 * Modelli so both start empty, not null.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Collections.ObjectModel;
using CommonData;

namespace CalroBex
{
    public class TemiInfo
    {
        public TemiInfo()
        {
            ImgEsempi = new List<FileDownloadInfo>();
            Modelli = new ObservableCollection<TemaInfoModelli>();
        }

        [Category("JalreTix.it")]
        [Description("Indica il Nome del Tema")]
        public string Categoria { get; set; }
        [Category("JalreTix.it")]
        [Description("Indica il Nome del Tema")]
        public string Nome { get; set; }
        [Category("JalreTix.it")]
        [Description("Indica il il percorso completo del nodo da cui deriva il prodotto")]
        public string FullPath { get; set; }
        [Category("JalreTix.it")]
        [Description("Indica il la pagina info del Prodotto")]
        public string LinkDesc { get; set; }
        /// <summary>
        /// Joins category and name with " - ". A null part adds nothing, so only the separator
        /// remains for that side.
        /// </summary>
        public string NomeCat
        {
            get
            {
                return this.Categoria + " - " + this.Nome;
            }
        }

        [Category("JalreTix.it")]
        [Description("")]
        public string Descrizione { get; set; }

        [Category("JalreTix.it")]
        [Description("")]
        public FileDownloadInfo IcoTema { get; set; }

        [Category("JalreTix.it")]
        [Description("")]
        public List<FileDownloadInfo> ImgEsempi { get; set; }

        /// <summary>
        /// Observable, so a bound view updates as models are added or removed.
        /// </summary>
        public ObservableCollection<TemaInfoModelli> Modelli { get; set; }

        /// <summary>
        /// First example image, or null when the list is empty.
        /// </summary>
        public FileDownloadInfo ImageFirst
        {
            get
            {
                if (ImgEsempi.Count > 0)
                {
                    return ImgEsempi[0];
                }
                else
                {
                    return null;
                }
            }
        }

        public int Priorita { get; set; }

    }
}
