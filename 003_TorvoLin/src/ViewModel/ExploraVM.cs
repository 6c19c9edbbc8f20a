using System;
using System.ComponentModel;
using System.Collections.ObjectModel;

using ShaderEffectLibrary;
using System.Windows;
using CalroBex;
using System.Windows.Media.Effects;
using System.Windows.Controls;
using CommonData;
using GarbeRel;

namespace TorvoLin.ViewModel
{
    public class ExploraVM : INotifyPropertyChanged
    {
        ObservableCollection<HaltoElement> _Explora = new ObservableCollection<HaltoElement>();
        public ExploraVM() { }

        /// <summary>
        /// Replaces the list with the HaltoElement children of the canvas, in child order, and
        /// skips every other kind of child.
        /// </summary>
        public void LoadFromCVS(Canvas cvs)
        {
            Explora.Clear();

            foreach (var item in cvs.Children)
            {
                if (item is HaltoElement)
                {
                    Explora.Add((HaltoElement)item);
                }
            }
        }

        public ObservableCollection<HaltoElement> Explora
        {
            get { return _Explora; }
        }

        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;

        private void RaisePropertyChangedEvent(String propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        #endregion
    }
}
