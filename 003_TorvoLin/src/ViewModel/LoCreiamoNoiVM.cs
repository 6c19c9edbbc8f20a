/*
 * Holds the photo list, the price and the drag-and-drop photos for a view where each photo can be
 * flagged and at most one can be the cover. NotificaFotoBassaQualita and NotificaSceltaCopertina
 * update flags on the PhotoLCN items, which announce their own changes. This model's own
 * properties announce changes through PropertyChanged.
 */
using CommonData;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows;


namespace TorvoLin.ViewModel
{
    public class LoCreiamoNoiVM : INotifyPropertyChanged
    {
        private ObservableCollection<PhotoLCN> foto = new ObservableCollection<PhotoLCN>();
        private PhotoPrint _PhotoDrop;
        private PhotoPrint _PhotoDropDest;

        public LoCreiamoNoiVM(double prezzo, double sconto)
        {
            Prezzo = prezzo;
            Sconto = sconto;
            Notifica("PrezzoScontato");
        }
        public double Prezzo { get; set; }
        public double Sconto { get; set; }
        /// <summary>
        /// Computed on every read, e.g. Prezzo 20 and Sconto 5 give 15.
        /// </summary>
        public double PrezzoScontato { get { return Prezzo - Sconto; } }
        /// <summary>
        /// Evidenza con warning se la foto è sotto una qualità
        /// </summary>
        /// <param name="MinMP">Minimo numero di megapixels</param>
        public void NotificaFotoBassaQualita(double MinMP)
        {
            foreach (PhotoLCN f in foto)
            {
                // Only image files are measured; every other file type gets its warning hidden
                // regardless of size.
                if (f.TipologiaFile == TipoFileFoto.Immagine)
                {
                    // Megapixels, not pixel count: 4000 by 3000 gives 12, the same scale as
                    // MinMP.
                    double p = (double)f.WidthPXReali * f.HeightPXReali / 1000000.0;
                    if (MinMP > p)
                        f.Warning = Visibility.Visible;
                    else
                        f.Warning = Visibility.Collapsed;
                }
                else
                    f.Warning = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Quando la foto viene indicata come copertina, sbianca le altre copertine permettendo di selezionarne solo una
        /// </summary>
        /// <param name="p">Oggetto foto attualmente selezionato</param>
        public void NotificaSceltaCopertina(PhotoLCN p)
        {
            // If p is checked, every other photo gets IsCopertina false. If p is unchecked, every
            // photo, p included, gets null, the third state, so no photo is marked either way.
            foreach (PhotoLCN f in foto)
            {
                if (f != p)
                {
                    if (p.IsCopertinaCheck)
                        f.IsCopertina = false;
                    else
                        f.IsCopertina = null;
                }
            }
            if (!p.IsCopertinaCheck)
                p.IsCopertina = null;
        }

        public ObservableCollection<PhotoLCN> Foto { get { return foto; } set { foto = value; OnPropertyChanged("Foto"); } }
        public PhotoPrint PhotoDrop { get { return _PhotoDrop; } set { _PhotoDrop = value; Notifica("PhotoDrop"); } }
        public PhotoPrint PhotoDropDest { get { return _PhotoDropDest; } set { _PhotoDropDest = value; Notifica("PhotoDropDest"); } }

        /// <summary>
        /// Lets callers outside the class raise PropertyChanged for any property name, as the
        /// constructor does for PrezzoScontato.
        /// </summary>
        public void Notifica(string text)
        {
            RaisePropertyChangedEvent(text);
        }

        private void RaisePropertyChangedEvent(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }


        protected void OnPropertyChanged(string name)
        {
            // Copying the handler to a local first means a subscriber removed between the null
            // check and the call cannot cause a null invocation.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(name));
            }
        }
        public event PropertyChangedEventHandler PropertyChanged;


    }
}
