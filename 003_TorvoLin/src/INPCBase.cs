using System;
using System.ComponentModel;

namespace TorvoLin
{
    /// <summary>
    /// Base for bindable objects; raises PropertyChanged with a given name.
    /// </summary>
    public class INPCBase : INotifyPropertyChanged
    {
        /// <summary>
        /// Valida che il nome della proprietà inviata come parametro sia una proprietà dell'oggetto corrente.
        /// Attenzione: viene definitivamente omesso dalla compilazione se DEBUG non è definito.
        /// </summary>
        /// <param name="propertyName">Il nome della proprietà da controllare</param>
        [System.Diagnostics.Conditional("DEBUG")]
        [System.Diagnostics.DebuggerStepThrough]
        public void VerifyPropertyName(string propertyName)
        {
            // Verifica se la proprietà esiste
            if (TypeDescriptor.GetProperties(this)[propertyName] == null)
            {
                // With ThrowOnInvalidPropertyName false, an unknown name is silently ignored.
                string msg = "Invalid property name: " + propertyName;
                if (this.ThrowOnInvalidPropertyName == true)
                    throw new Exception(msg);
            }
        }

        /// <summary>
        /// Determina il comportamento del metodo VerifyPropertyName in caso di utilizzo di un nome proprietà non corretto
        /// </summary>
        protected virtual bool ThrowOnInvalidPropertyName { get; private set; }


        #region INotifyPropertyChanged Members

        /// <summary>
        /// Event risollevato all'aggiornamento di una proprietà di binding
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Metodo che deve essere chiamato per innescare l'aggiornamento effettivo della proprietà
        /// </summary>
        /// <param name="args">Argomento contenente il nome della proprietà da aggiornare</param>
        protected void NotifyPropertyChanged(PropertyChangedEventArgs args)
        {
            // Does nothing when no handler is attached.
            if (PropertyChanged != null)
                PropertyChanged(this, args);
        }

        /// <summary>
        /// Metodo di comodo che richiama l'aggiornamento della proprietà inviata come parametro
        /// </summary>
        /// <param name="propertyName">Il nome della proprietà da aggiornare</param>
        protected void NotifyPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
        #endregion
    }

}
