/*
 * One selectable entry of a category group. Its title and tags are fixed at construction, since
 * their setters are private, while IsSelected and IsVisible stay writable and notify bound views
 * on every set. A new entry is visible and unselected.
 */
using System.ComponentModel;

namespace CommonData.StoreElement
{
    public class GruppoCategoriaElement:INotifyPropertyChanged
    {
        #region Dichiarazioni
        string titolo = "", tagIdentificativo="", tagExtra="";
        private bool isSelected = false;
        bool isVisible = true;
        #endregion

        #region Property
        public string Titolo 
        {
            get { return titolo; }
            // Raises PropertyChanged as well, but when called from the constructor no handler can
            // yet be attached.
            private set { titolo = value;
                NotifyPropertyChanged("Titolo");
            }
        }
        public string TagIdentificativo 
        {
            get { return tagIdentificativo; }
            private set { tagIdentificativo = value;
            NotifyPropertyChanged("TagIdentificativo");
            }
        }

        public string TagExtra { 
            get { return tagExtra; }
            private set { tagExtra = value;
            NotifyPropertyChanged("TagExtra");
            }
        }

        public bool IsSelected 
        {
            get { return isSelected; }
            set { isSelected = value;
            NotifyPropertyChanged("IsSelected");
            } 
        }

        public bool IsVisible 
        {
            get { return isVisible; }
            set { isVisible = value;
            NotifyPropertyChanged("IsVisible");
            } 
        }
        #endregion

        #region Costruttore
        public GruppoCategoriaElement(string Titolo,string TagIdentificativo,string tagExtra)
        {
            this.Titolo = Titolo;
            this.TagIdentificativo = TagIdentificativo;
            // Only an empty string falls back: ("Foto", "A1", "") gives TagExtra "A1", while a
            // null tagExtra stays null.
            if (tagExtra == "")
                tagExtra = TagIdentificativo;
            TagExtra = tagExtra;
            
        }
        #endregion

        #region Metodi
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Protected, unlike the public one in GruppoCategoria, so only this class or a subclass
        /// can raise the notification.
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
