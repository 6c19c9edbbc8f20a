/*
 * Bindable group of selectable category entries. Each setter stores its value and then raises
 * PropertyChanged with the property's name, even when the value is unchanged. The Elements
 * collection is created once and exposed without a setter, so views track additions through
 * ObservableCollection's own notifications. AddElement and DeselectAllElement work on that
 * collection, and ListaGruppiIdentificativi calls DeselectAllElement on every group to keep a
 * single selection.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;

namespace CommonData.StoreElement
{
    public class GruppoCategoria: INotifyPropertyChanged
    {
        #region Dichiarazioni
        private string titolo = "", sezione = "", tagExtra = "";
        private bool isExpanded = false, isVisible = false;

        /// <summary>
        /// Built with the object, so Elements never returns null.
        /// </summary>
        private ObservableCollection<GruppoCategoriaElement> elements = new ObservableCollection<GruppoCategoriaElement>();

        private int priorita = 0;
        #endregion

        #region Property
        public string Titolo 
        {
            get { return titolo; } 
            set { titolo = value;
                // The string passed must match the property name exactly, or bound views will not
                // refresh.
                NotifyPropertyChanged("Titolo");
                } 
        }
        public string Sezione
        {
            get { return sezione; } 
            set { sezione = value;
                NotifyPropertyChanged("Sezione");
            } 
        }

        public string TagExtra { 
            get {return tagExtra;} 
            set { tagExtra = value; 
                NotifyPropertyChanged("TagExtra");
            } 
        }

        public bool IsExpanded 
        {
            get { return isExpanded; } 
            set { isExpanded = value;
            NotifyPropertyChanged("IsExpanded");
            } 
        }

        public bool IsVisible 
        {
            get { return isVisible; } 
            set { isVisible = value; 
            NotifyPropertyChanged("IsVisible");
            } 
        }

        public int Priorita
        {
            get
            {
                return priorita;
            }
            set
            {
                priorita = value;
                NotifyPropertyChanged("Priorita");
            }
        }
        #endregion

        #region Metodi
        public void AddElement(string Titolo,string TagIdentificativo,string TagExtra)
        {
            // An empty TagExtra is replaced by TagIdentificativo in the element constructor.
            Elements.Add(new GruppoCategoriaElement(Titolo, TagIdentificativo, TagExtra));
        }

        public void DeselectAllElement()
        {
            foreach (GruppoCategoriaElement Element in Elements)
            {
                // Each element raises its own IsSelected notification.
                Element.IsSelected = false;
            }
        }
        #endregion

        #region Eventi
        public ObservableCollection<GruppoCategoriaElement> Elements { get { return elements; } }

        public event PropertyChangedEventHandler PropertyChanged;
        public virtual void NotifyPropertyChanged(string strInfo) 
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(strInfo));
            }
        }
        #endregion
    }
}
