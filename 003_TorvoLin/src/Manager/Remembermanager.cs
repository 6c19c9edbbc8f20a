using System;
using System.Collections.Generic;
using System.Linq;

namespace TorvoLin.Manager
{
    /// <summary>
    /// Keeps a single process-wide list of warning codes and whether the user chose not to see each
    /// warning again.
    /// </summary>
    public class Remembermanager
    {
        public static List<TorvoLin.Manager.Remember> Remembers = new List<TorvoLin.Manager.Remember>();
        /// <summary>
        /// Adds without checking for an existing entry, so calling it twice leaves duplicate codes;
        /// GetRemember then returns the first one.
        /// </summary>
        public static void AddRemember(string codice)
        {
            Remembers.Add(new TorvoLin.Manager.Remember(codice,false));
        }
        /// <summary>
        /// Never returns null: an unknown code is added with NoAvviso false, so a new warning is
        /// shown by default.
        /// </summary>
        public static Remember GetRemember(string codice)
        { 
            var v= Remembers.Where(x => x.Codice == codice).FirstOrDefault();
            if (v == null)
            {
                Remembers.Add(new Remember(codice, false));
                v=Remembers.Where(x => x.Codice == codice).FirstOrDefault();
            }
            return v; 
        }
    }
    /// <summary>
    /// rappresenta un oggetto che continene
    /// il codice e il valore di dare retta all'avviso
    /// </summary>
    [Serializable]
    public class Remember
    {
        /// <summary>
        /// Costruttore di base
        /// </summary>
        public Remember()
        {
 
        }
        /// <summary>
        /// Costruttore che inizializza i campi
        /// </summary>
        /// <param name="Codice">codice del remember</param>
        /// <param name="Avviso">dati che identificano conoscenza da parte dell'utente dell'avviso</param>
        public Remember(string Codice, bool Avviso)
        { 
            this.Codice=Codice;
            // The parameter named Avviso goes into NoAvviso, so passing true means the warning is
            // suppressed.
            NoAvviso=Avviso;
        }
        /// <summary>
        /// Imposta o ritorna il valore di l'utente è avvisato o meno
        /// </summary>
        public bool NoAvviso { get; set; }
        /// <summary>
        /// Codce idenitificativo del remeber
        /// </summary>
        public string Codice { get; set; }
    }
   
}
