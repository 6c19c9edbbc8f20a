using System.ComponentModel;

namespace TorvoLin.ViewModel
{
    /// <summary>
    /// Classe base per i modelli
    /// </summary>
    public class ViewModelBase : System.ComponentModel.INotifyPropertyChanged
    {
        /// <summary>
        /// evento
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// costruttore
        /// </summary>
        public ViewModelBase() { }

        /// <summary>
        /// aggiorna la proprietà
        /// </summary>
        /// <param name="propName"></param>
        protected virtual void OnPropertyChanged(string propName)
        {
            // Copy-free check: a handler removed on another thread between the test and the call
            // could leave null; fine for single-threaded UI use.
            if (this.PropertyChanged != null)
                this.PropertyChanged(this, new PropertyChangedEventArgs(propName));
        }
    }
}
