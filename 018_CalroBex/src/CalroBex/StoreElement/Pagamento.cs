/*
 * Holds payment and shipping details for an order. Two getters turn the payment code and the
 * shipping id into display labels.
 */
namespace CalroBex.StoreElement
{
    public class Pagamento
    {

        public string CapSpedizione { get; set; }
        public string CittaSpedizione { get; set; }
        public string CodiceFiscale { get; set; }
        public bool HasIndirizzoAlternativo { get; set; }
        public int IDNazione { get; set; }
        public int IDTipoSpedizione { get; set; }
        public string IndirizzoSpedizione { get; set; }
        public string NazioneSpedizione { get; set; }
        public string NomeSpedizione { get; set; }
        public string PartitaIVA { get; set; }
        public string ProvinciaSpedizione { get; set; }
        public bool RichiediFattura { get; set; }
        public string TipoPagamento { get; set; }

        public string DesPagamento
        {
            get
            {
                // Codes are compared with exact case; an unknown or null code gives an empty
                // label.
                if (TipoPagamento == "CC")
                    return "Carta di credito";
                if (TipoPagamento == "CONTR")
                    return "Contrassegno";
                if (TipoPagamento == "PREPAG")
                    return "Carta prepagata";                
                if (TipoPagamento == "PAYPAL")
                    return "Pay Pal";
                if (TipoPagamento == "AMZPAY")
                    return "Amazon Pay";
                if (TipoPagamento == "BOLL")
                    return "Bollettino";
                if (TipoPagamento == "BONIF")
                    return "Bonifico";
               return "";     
            }


        }

        public string DesSpedizione
        {
            get
            {
                // Ids 0, 1 and 2 have labels and any other id gives an empty string. A new
                // instance has IDTipoSpedizione 0, so it reads as "Banco".
                if (IDTipoSpedizione == 0)
                    return "Banco";
                else
                    if (IDTipoSpedizione == 1)
                        return "Posta prioritaria";
                else
                    if (IDTipoSpedizione == 2)
                        return "Corriere";
                return "";
            }
        }
      
    }
}
