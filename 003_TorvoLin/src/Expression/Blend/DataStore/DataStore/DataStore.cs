/*
 * Keeps one shared value for all DataStore instances in a static storage object, and each
 * DataStore reads and writes that value through its own property. The DataStore constructor loads
 * its XAML component only when the resource exists, and sets Loading on the shared storage while
 * it does so. It then registers the store by weak reference. A change to the shared value raises
 * PropertyChanged on every registered store that is still alive, so all bound views update
 * together.
 */
using System;
using System.ComponentModel;
using System.Windows;

namespace Expression.Blend.DataStore.DataStore
{
    public class DataStoreGlobalStorage
    {
        /// <summary>
        /// Created once by the static constructor and shared by every DataStore.
        /// </summary>
        public static DataStoreGlobalStorage Singleton;
        public bool Loading { get; set; }

        /// <summary>
        /// Weak references let stores be garbage collected. Entries are never removed; dead ones
        /// are only skipped when notifying.
        /// </summary>
        private System.Collections.Generic.List<System.WeakReference> registrar;

        public DataStoreGlobalStorage()
        {
            registrar = new System.Collections.Generic.List<WeakReference>();
        }

        static DataStoreGlobalStorage()
        {
            Singleton = new DataStoreGlobalStorage();
        }

        // Methods
        public void Register(DataStore dataStore)
        {
            registrar.Add(new WeakReference(dataStore));
        }

        public void OnPropertyChanged(string property)
        {
            foreach (WeakReference wr in registrar)
            {
                if (wr.IsAlive)
                {
                    ((DataStore)wr.Target).FirePropertyChanged(property);
                }
            }
        }

        // se sto runnando il programma allora non posso assegnare i valori
        public bool AssignementAllowed
        {
            get
            {
                // The first store loads while the count is 0, so its XAML values apply. A later
                // store loads with at least one store registered, so its XAML values cannot
                // overwrite the shared state.
                if (Loading == true && registrar.Count > 0)
                {
                    return false;
                }
                return true;
            }
        }

        private string _PanCarrelloVisualizzato = String.Empty;
        public string PanCarrelloVisualizzato
        {
            get { return _PanCarrelloVisualizzato; }
            // Notifies only on a real change, and the notification reaches every live registered
            // store.
            set { if (AssignementAllowed == false) { return; } if (_PanCarrelloVisualizzato != value) { _PanCarrelloVisualizzato = value; OnPropertyChanged("PanCarrelloVisualizzato"); } }
        }

    }

    public class DataStore : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        public void FirePropertyChanged(string propertyName)
        {
            this.OnPropertyChanged(propertyName);
        }

        protected virtual void OnPropertyChanged(string propertyName)
        {
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        private string _PanCarrelloVisualizzato = String.Empty;

        public DataStore()
        {
            try
            {
                System.Uri resourceLocator = new System.Uri("/TorvoLin;component/DataStore/DataStore/DataStore.xaml", System.UriKind.Relative);
                // Only stores whose XAML resource exists set Loading and get registered.
                if (System.Windows.Application.GetResourceStream(resourceLocator) != null)
                {
                    DataStoreGlobalStorage.Singleton.Loading = true;
                    try
                    {
                        System.Windows.Application.LoadComponent(this, resourceLocator);
                    }
                    finally
                    {
                        // Runs in finally, so Loading is cleared even if LoadComponent throws.
                        DataStoreGlobalStorage.Singleton.Loading = false;
                    }
                    // Registers after loading, so this store is not counted during its own load.
                    DataStoreGlobalStorage.Singleton.Register(this);
                }
            }
            catch (Exception) { ;}
        }

        public string PanCarrelloVisualizzato
        {
            // Has no value of its own and always goes through the shared storage.
            get { return DataStoreGlobalStorage.Singleton.PanCarrelloVisualizzato; }
            set { DataStoreGlobalStorage.Singleton.PanCarrelloVisualizzato = value; }
        }
    }
}
