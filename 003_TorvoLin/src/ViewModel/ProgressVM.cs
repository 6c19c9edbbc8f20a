/*
 * Holds a progress value for binding, stored as a percentage.
 */
using System;
using System.ComponentModel;

using ShaderEffectLibrary;
using System.Windows;
using CalroBex;
using System.Windows.Media.Effects;
using System.Windows.Controls;

namespace TorvoLin.ViewModel
{
    public class ProgressVM : INotifyPropertyChanged
    {
        public ProgressVM() { }

        double _PercentValue;
        public double PercentValue
        {
            get
            {
                return _PercentValue;
            }
            set
            {
                // The setter takes a fraction and stores it times 100: setting 0.25 reads back as
                // 25, so assigning the read value back would give 2500.
                _PercentValue = value * 100;
                RaisePropertyChangedEvent("PercentValue");
            }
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
