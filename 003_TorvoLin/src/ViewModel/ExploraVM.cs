/*
 * Keeps an observable list of the ZentazoElement items placed on a WPF canvas, refilled on demand
 * from the canvas children so a bound view can show them.
 */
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
        /// <summary>
        /// Created once and never replaced, since Explora has no setter; reloads change its
        /// contents, so bindings follow through collection change events rather than
        /// PropertyChanged.
        /// </summary>
        ObservableCollection<ZentazoElement> _Explora = new ObservableCollection<ZentazoElement>();
        public ExploraVM() { }

        /// <summary>
        /// Replaces the list with the ZentazoElement children of the canvas, in child order, and
        /// skips every other kind of child.
        /// </summary>
        public void LoadFromCVS(Canvas cvs)
        {
            // Clearing first means a second load from the same canvas does not duplicate entries.
            Explora.Clear();

            foreach (var item in cvs.Children)
            {
                if (item is ZentazoElement)
                {
                    Explora.Add((ZentazoElement)item);
                }
            }
        }

        public ObservableCollection<ZentazoElement> Explora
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
