using System;
using System.Windows;

namespace TorvoLin
{
    /// <summary>
    /// Classe che identifica gli ArgomentsChanged con associata la funzione scelta dall'utente
    /// </summary>
    public class RoutedFunctionEventArgs : RoutedEventArgs
    {
        /// <summary>
        /// La risorsa associata all'ordine progetto sul quale è stata scelta la funzione da parte dell'utente 
        /// </summary>
        public FunctionsOnProject FunctionOnProject { get; set; }

        /// <summary>
        /// Construtor
        /// </summary>
        /// <param name="e"> Risorsa del controllo che invia il messaggio </param>
        /// <param name="FunctionOnProject"> La risorsa associata all'ordine progetto sul quale è stata scelta la funzione da parte dell'utente</param>
        public RoutedFunctionEventArgs(RoutedEvent e, FunctionsOnProject FunctionOnProject)
            : base()
        {
            // The RoutedEvent is set here so RaiseEvent can route the args without further setup.
            this.RoutedEvent = e;
            this.FunctionOnProject = FunctionOnProject;
        }

        /// <summary>
        /// Construtor
        /// </summary>
        /// <param name="e">Risorsa del controllo che invia il messaggio</param>
        /// <param name="FunctionOnProject">Il nome della funzione scelta dall'utente</param>
        public RoutedFunctionEventArgs(RoutedEvent e, string FunctionOnProject)
            : base()
        {
            // Names are matched without regard to case; a name not in the list leaves
            // FunctionOnProject at the enum default. A null name throws in ToLower.
            this.RoutedEvent = e;
            if (FunctionOnProject.ToLower() == "modifica") {this.FunctionOnProject = FunctionsOnProject.Modifica;}
            if (FunctionOnProject.ToLower() == "ordina") { this.FunctionOnProject = FunctionsOnProject.Carrello; }
            if (FunctionOnProject.ToLower() == "carta") { this.FunctionOnProject = FunctionsOnProject.Carta; }
            if (FunctionOnProject.ToLower() == "elimina") { this.FunctionOnProject = FunctionsOnProject.Elimina; }
            if (FunctionOnProject.ToLower() == "clona") { this.FunctionOnProject = FunctionsOnProject.Clona; }
            if (FunctionOnProject.ToLower() == "esporta") {this.FunctionOnProject = FunctionsOnProject.Esporta;}
            if (FunctionOnProject.ToLower() == "genitori") { this.FunctionOnProject = FunctionsOnProject.Genitori; }
            // The match is on the whole string with its inner space, so "cambia formato" maps to
            // Converti.
            if (FunctionOnProject.ToLower() == "cambia formato") {this.FunctionOnProject = FunctionsOnProject.Converti; }
            if (FunctionOnProject.ToLower() == "fiaba") { this.FunctionOnProject = FunctionsOnProject.Fiaba; }
            // Each check runs even after a match; the names are distinct, so at most one of them
            // assigns.
            if (FunctionOnProject.ToLower() == "sync") { this.FunctionOnProject = FunctionsOnProject.Sync; }
        
        }
    }
}
