/*
 * Describes a grouped format for display: ID, name, detail lines with the first preset to
 * "Prezzo", prices, print type and cover article names.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace CommonData.StoreElement
{
    public class FormatoRaggruppato
    {
        private string rigaDettaglio1 = "Prezzo";

        public int IDFormato { get; set; }

        public string DisplayName { get; set; }

        public string RigaDettaglio1
        {
            get{ return rigaDettaglio1; }
            set{ rigaDettaglio1 = value; }
        }

        public string RigaDettaglio2 { get; set; }

        public string RigaDettaglio3 { get; set; }

        public string PrezzoDettaglio2 { get; set; }

        public string PrezzoFormato { get; set; }

        /// <summary>
        /// Restituisce il campo PrezzoFormato togliendone il "da" se presente
        /// </summary>
        /// 
        public string PrezzoFormatoSingle
        {
            get
            {
                // Removes every "da", not only a leading one: "da 12,50" becomes " 12,50" with its
                // space kept, and PrezzoFormato must not be null.
                return PrezzoFormato.Replace("da", "");
            }
        }

        public TipoFoto TipologiaStampa { get; set; }

        /// <summary>
        /// A case-sensitive test on DisplayName, which must be set.
        /// </summary>
        public bool IsVerticale { get { return DisplayName.Contains("Verticale"); } }

        /// <summary>
        /// il nome dell'articolo della copertina
        /// </summary>
        public List<string> FormatiCopertineMystyle { get; set; }
    }
}
