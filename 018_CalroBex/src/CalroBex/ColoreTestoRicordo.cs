/*
 * Represents one text colour option with an ID, a colour string, a name, a preview file and a
 * selection flag. The colour string is the source of truth. The brush and the visibility are
 * computed on each read, and the setters announce those derived properties together with their
 * own.
 */
using System;
using System.Windows.Media;
using System.Windows;
using CommonData;
using System.ComponentModel;

namespace CalroBex
{
    public class ColoreTestoRicordo : INotifyPropertyChanged
    {
        #region PRIVATE DATA
        private int id;
        private string descolore = "";
        private bool isSelect;
        private string nome;
        #endregion

        #region PUBLIC Property
        /// <summary>
        /// Get/Set Property ID
        /// </summary>
        public int ID
        {
            get { return id; }
            set
            {
                id = value;
                NotifyPropertyChanged("ID");
            }
        }
        /// <summary>
        /// Get/Set Property DesColore
        /// </summary>
        public String DesColore
        {
            get { return descolore; }
            set
            {
                descolore = value;
                NotifyPropertyChanged("DesColore");
                // Colore has no backing field, so its change must be announced whenever DesColore
                // changes, or bindings would keep showing the old brush.
                NotifyPropertyChanged("Colore");
            }
        }

        /// <summary>
        /// Get Property Colore
        /// </summary>
        public Brush Colore
        {
            // A new SolidColorBrush is built on every read from the text via ColorConverter, which
            // accepts forms such as "#FF0000" or a named colour like "Red"; text the converter
            // cannot parse makes this getter throw.
            get { return new SolidColorBrush((Color)ColorConverter.ConvertFromString(descolore)); }
        }
        /// <summary>
        /// Get/Set Property IsSelect
        /// </summary>
        public bool IsSelect
        {
            get { return isSelect; }
            set
            {
                isSelect = value;
                NotifyPropertyChanged("IsSelect");
                // IsVisible is derived from IsSelect, so both names are raised: unselected gives
                // Collapsed, selected gives Visible.
                NotifyPropertyChanged("IsVisible");
            }
        }

        /// <summary>
        /// Get Property IsVisible
        /// </summary>
        public Visibility IsVisible
        {
            get
            {
                if (IsSelect == false)
                    return Visibility.Collapsed;
                else
                    return Visibility.Visible;
            }
        }

        /// <summary>
        /// Get/Set Property Nome
        /// </summary>
        public string Nome
        {
            get { return nome; }
            set
            {
                nome = value;
                NotifyPropertyChanged("Nome");
            }
        }

        public FileDownloadInfo Preview { get; set; }

        #endregion

        #region INotifyPropertyChanged Members


        public event PropertyChangedEventHandler PropertyChanged;

        /// <param name="strInfo"></param>
        protected virtual void NotifyPropertyChanged(String strInfo)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(strInfo));
        }

        #endregion

    }
}
