using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Effects;

namespace GarbeRel
{
    /// <summary>
    /// Binding-friendly item that pairs an effect with the name, description and state shown for it
    /// in the effect lists. DisplayedEffect is the effect while the item is checked and null
    /// otherwise, so an element bound to it shows the effect only when it is switched on.
    /// </summary>
    public class EffectViewItem : INotifyPropertyChanged
    {
        #region PROPERTIES

        private string _DisplayName;
        private string _Description;
        private Effect _effect;
        private bool _isChecked;
        private Visibility _visibleAdvanced = Visibility.Visible;
        private Image _thumbnail;

        public EffectViewItem()
        {
        }

        /// <summary>
        /// The item is named after the effect's class, e.g. "Incarnato".
        /// </summary>
        public EffectViewItem(Effect effect)
        {
            _effect = effect;
            if (effect != null)
            {
                _DisplayName = effect.GetType().Name;
            }
        }

        public string DisplayName
        {
            get
            {
                return _DisplayName;
            }
            set
            {
                _DisplayName = value;
                OnPropertyChanged("DisplayName");
                OnPropertyChanged("Name");
            }
        }

        /// <summary>
        /// The same text as DisplayName.
        /// </summary>
        public string Name
        {
            get
            {
                return DisplayName;
            }
        }

        public string Description
        {
            get
            {
                return _Description;
            }
            set
            {
                _Description = value;
                OnPropertyChanged("Description");
            }
        }

        public Effect Effect
        {
            get
            {
                return _effect;
            }
            set
            {
                _effect = value;
                OnPropertyChanged("Effect");
                OnPropertyChanged("DisplayedEffect");
            }
        }

        public Effect DisplayedEffect
        {
            get
            {
                return _isChecked ? _effect : null;
            }
        }

        public bool IsChecked
        {
            get
            {
                return _isChecked;
            }
            set
            {
                _isChecked = value;
                OnPropertyChanged("IsChecked");
                OnPropertyChanged("DisplayedEffect");
            }
        }

        public Visibility VisibleAdvanced
        {
            get
            {
                return _visibleAdvanced;
            }
            set
            {
                _visibleAdvanced = value;
                OnPropertyChanged("VisibleAdvanced");
            }
        }

        /// <summary>
        /// The image the effect is previewed on.
        /// </summary>
        public Image Thumbnail
        {
            get
            {
                return _thumbnail;
            }
            set
            {
                _thumbnail = value;
                OnPropertyChanged("Thumbnail");
            }
        }

        public ITipoEffetto Family { get; set; }

        #endregion

        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string name)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(name));
            }
        }
        #endregion
    }
}
