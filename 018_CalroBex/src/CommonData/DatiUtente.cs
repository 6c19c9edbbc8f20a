using System;

namespace CommonData
{
    /// <summary>
    /// Login and account state, including the credentials held in memory.
    /// </summary>
    public class DatiUtente
    {
        public string User { get; set; }

        public string Password { get; set; }
             
        // id dell'utente corrente
        public Int32 IDUtente { get; set; }

        // id dell'utente che ha fatto login
        public Int32 IDUtenteCheck { get; set; }

        // se = false non ricorda la password
        public bool SalvaPassword { get; set; }

        public string EmailGoogle { get; set; }
     
        public string NominativoGoogle { get; set; }

        /// <summary>
        /// Shallow copy: strings are shared, which is harmless since they are immutable, and the
        /// copy is detached from later changes to this object's properties.
        /// </summary>
        public DatiUtente Clone()
        {
            return this.MemberwiseClone() as DatiUtente;
        }
    }
}
