/*
 * Describes a web layout with an icon graphic, an XML text, a type number and counts of photo and
 * text boxes. Its auto-properties raise nothing, so callers use Notifica to announce a change by
 * name.
 */
using System;
using System.ComponentModel;
using System.Windows;
using CommonData;

namespace CalroBex
{
    public class LayoutWebInfo : INotifyPropertyChanged
    {
        public LayoutWebInfo()
        {

        }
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

        [CategoryAttribute("JalreTix.it"), DescriptionAttribute("")]
        public GraficaWithImage Icona { get; set; }

        public String XML { get; set; }

        public int Tipo { get; set; }

        public int NumBoxPhoto { get; set; }

        public int NumBoxText { get; set; }


        /// <summary>
        /// Public entry to the protected notifier; pass the exact property name that bindings use.
        /// </summary>
        public void Notifica(string property)
        {
            NotifyPropertyChanged(property);
        }
    }
}
