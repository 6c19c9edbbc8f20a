/*
 * Holds one textile selection parsed from a pipe-separated string and exposes its parts as
 * read-only properties for binding. LoadTessile is the only way the fields are set: it splits the
 * string, assigns seven parts by position, then raises change notifications for every property.
 * This includes the two image paths derived from the format.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.ComponentModel;

namespace TorvoLin.ViewModel
{
    public class TessileViewModelSimple: INotifyPropertyChanged
    {
        private string formato = "";
        private string colore = "";
        private string taglia = "";
        private string fronte = "";
        private string retro = "";
        /// <summary>
        /// WPF resource path prefix of the image folder in the TorvoLin assembly; Formato is
        /// appended to it to build the image paths.
        /// </summary>
        private string dirbase = "/TorvoLin;component/Images/Tessile/";
        private string prezzo = "";
        private string prodotto = "";

        public string Formato
        {
            get
            {
                if (formato == null) return "";
                return formato;
            }
        }
        public string SelectedColore
        {
            get
            {
                if (colore == null) return "";
                return colore;
            }
        }
        public string SelectedTaglia
        {
            get
            {
                if (taglia == null) return "";
                return taglia;
            }
        }
        public string SelectedFronte
        {
            get
            {
                if (fronte == null) return "";
                return fronte;
            }
        }
        public string SelectedRetro
        {
            get
            {
                if (retro == null) return "";
                return retro;
            }
        }
        public string SelectedImageFronte
        {
            get
            {
                // The path depends only on Formato, not on SelectedFronte; for example, Formato
                // "polo" gives /TorvoLin;component/Images/Tessile/polo-fronte-nessuna.png.
                return dirbase + Formato + "-fronte-nessuna.png";
            }
        }
        public string SelectedImageRetro
        {
            get
            {
                return dirbase + Formato + "-retro-nessuna.png";
            }
        }
        public string SelectedPrezzo
        {
            get
            {
                if (prezzo == null) return "";
                return prezzo;
            }
        }
        public string SelectedProdotto
        {
            get
            {
                // Unlike the other getters, this one has no null check; it returns "" before the
                // first load.
                return prodotto;
            }
        }
        public void LoadTessile(string ScriptTessile)
        {
            // Parts are read by position as formato, prodotto, taglia, colore, fronte, retro,
            // prezzo; for example, "polo|Polo|M|rosso|logo|vuoto|12.50" sets taglia to "M" and
            // prezzo to "12.50". Extra parts are ignored, while fewer than seven throw
            // IndexOutOfRangeException after the earlier fields are assigned and before any
            // notification.
            var vTess = ScriptTessile.Split('|');

            formato = vTess[0];
            prodotto = vTess[1];
            taglia = vTess[2];
            colore = vTess[3];
            fronte = vTess[4];
            retro = vTess[5];
            prezzo = vTess[6];

            // Notifications start only after all fields are assigned, so any handler reading a
            // property sees the complete new selection.
            RaisePropertyChangedEvent("Formato");
            RaisePropertyChangedEvent("SelectedTaglia");
            RaisePropertyChangedEvent("SelectedColore");
            RaisePropertyChangedEvent("SelectedFronte");
            RaisePropertyChangedEvent("SelectedRetro");
            RaisePropertyChangedEvent("SelectedProdotto");
            RaisePropertyChangedEvent("SelectedPrezzo");


            // Raised separately because these paths are computed from Formato and would not
            // refresh in the UI otherwise.
            RaisePropertyChangedEvent("SelectedImageFronte");
            RaisePropertyChangedEvent("SelectedImageRetro");
        }


        public event PropertyChangedEventHandler PropertyChanged;
        private void RaisePropertyChangedEvent(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
