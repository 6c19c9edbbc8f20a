/*
 * Describes a pack of formats: display texts, an image, prices held as strings, priority, expiry
 * date and the list of format entries. Pack completion is computed from the status colours of the
 * formats. The auto-properties raise nothing themselves, so callers use Notifica to raise
 * PropertyChanged by name.
 */
using System;
using System.Windows;
using System.ComponentModel;
using System.Collections.ObjectModel;
using System.Windows.Media;
using CommonData;

namespace CalroBex
{
    public class PackInfo : INotifyPropertyChanged
    {
        public PackInfo()
        {

        }

        [CategoryAttribute("JalreTix.it"), DescriptionAttribute("Indica il la descrizione breve")]
        public string DescrizioneBreve { get; set; }


        [CategoryAttribute("JalreTix.it"), DescriptionAttribute("Indica il Nome del Pack")]
        public string Nome { get; set; }

        [CategoryAttribute("JalreTix.it"), DescriptionAttribute("Indica il Pack")]
        public string Pack { get; set; }

        [CategoryAttribute("JalreTix.it"), DescriptionAttribute("Indica il il percorso completo del nodo da cui deriva il prodotto")]
        public string FullPath { get; set; }

        [CategoryAttribute("JalreTix.it"), DescriptionAttribute("Indica il la pagina info del Prodotto")]
        public string LinkDesc { get; set; }

        [CategoryAttribute("JalreTix.it"), DescriptionAttribute("")]
        public string Descrizione { get; set; }

        [CategoryAttribute("JalreTix.it"), DescriptionAttribute("")]
        public FileDownloadInfo ImgPack { get; set; }

        public string Prezzo { get; set; }

        public string PrezzoPack { get; set; }

        public int Priorita { get; set; }

        public DateTime DataScadenza { get; set; }

        /// <summary>
        /// The constructor does not create this list, so it must be assigned before IsCompleto or
        /// OpacityIsCompleto is read.
        /// </summary>
        public ObservableCollection<PackFormatiInfo> Formati { get; set; }

        #region [ -------    INotifyPropertyChanged Members     ------- ]

        public event PropertyChangedEventHandler PropertyChanged;
        protected virtual void NotifyPropertyChanged(String strInfo)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(strInfo));
            }
        }
        #endregion

        /// <summary>
        /// Needed to refresh IsCompleto and OpacityIsCompleto, which have no setter and are not
        /// raised by any property here.
        /// </summary>
        public void Notifica(string property)
        {
            NotifyPropertyChanged(property);
        }

        public bool IsCompleto
        {
            get
            {
                foreach (var p in Formati)
                {
                    // Red is the colour PackFormatiInfo returns for an incomplete format, so the
                    // pack is complete only when every format has reached its copy count; an empty
                    // list counts as complete.
                    if (p.StatoColor == Brushes.Red)
                        return false;
                }
                return true;
            }
        }

        public double OpacityIsCompleto
        {
            get
            {
                // Incomplete packs are dimmed to 0.5 and complete ones are shown at 1, the reverse
                // of the per-format StatoOpacity.
                if (IsCompleto == false)
                    return 0.5;
                else
                    return 1;
            }
        }
    }

}
