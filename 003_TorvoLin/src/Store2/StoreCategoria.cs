/*
 * Describes one store category for data binding: title, group tag, image path, display order, a
 * TagStoreCat value and two flags. Only PathImg and Ordine raise PropertyChanged, so a view bound
 * to Titolo, TagGruppo or TagStoreCateg keeps showing the old value if one of these is changed
 * after binding. The two flags are gated on App.IsBrivobex inside their getters.
 */
using CommonData.StoreElement;
using System.ComponentModel;

namespace TorvoLin.Store2
{
    public class StoreCategoria : INotifyPropertyChanged
    {
        #region Descrittori
        private bool loCreamoNoi;
        private bool visionatore;
        private string pathImg;
        private string tagGruppo;
        private string titolo;
        private TagStoreCat tagStoreCateg;
        private int ordine;
        public TagStoreCat TagStoreCateg
        {
            get { return tagStoreCateg; }
            set { tagStoreCateg = value; }
        }

        public string TagGruppo
        {
            get { return tagGruppo; }
            set { tagGruppo = value; }
        }


        public string Titolo
        {
            get { return titolo; }
            set { titolo = value; }
        }

        /// <summary>
        /// Notifies with the literal name "PathImg", so renaming the property without changing the
        /// string stops bound images from refreshing.
        /// </summary>
        public string PathImg
        {
            get { return pathImg; }
            set
            {
                pathImg = value;
                this.NotifyPropertyChanged("PathImg");
            }
        }

        /// <summary>
        /// Raises PropertyChanged on every set, even when the new order equals the old one.
        /// </summary>
        public int Ordine
        {
            get { return ordine; }
            set
            {
                ordine = value;
                this.NotifyPropertyChanged("Ordine");
            }
        }

        /// <summary>
        /// When App.IsBrivobex is set, the getter returns false and also overwrites the stored value, so
        /// a value set earlier is lost.
        /// </summary>
        public bool LoCreamoNoi
        {
            get
            {
                if (App.IsBrivobex) loCreamoNoi = false;
                return loCreamoNoi;
            }
            set { loCreamoNoi = value; }
        }

        /// <summary>
        /// Behaves like LoCreamoNoi: App.IsBrivobex forces false and clears the stored value.
        /// </summary>
        public bool Visionatore
        {
            get
            {
                if (App.IsBrivobex) visionatore = false;
                return visionatore;
            }
            set { visionatore = value; }
        }


        #endregion
        #region Inotify

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises PropertyChanged with the given name only when at least one handler is attached,
        /// so with no subscriber the setters just store the value. Being protected virtual, a
        /// subclass can override it to add or suppress notifications.
        /// </summary>
        protected virtual void NotifyPropertyChanged(string strInfo)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(strInfo));
            }
        }

        #endregion
    }
}
