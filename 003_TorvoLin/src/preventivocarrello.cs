/*
 * Extends PreventivoEsito with cart-quote state for shipping, payment, prepaid credit and gift
 * discount. Each setter raises change notifications for its own property and for any property
 * derived from it. ResetPreventivo clears the quote so it has to be computed again, and it resets
 * every order in the active cart. When asked, it also drops the chosen shipping, payment and
 * prepaid choice. The display strings for shipping and payment are derived from IDSpedizione and
 * the payment code.
 */
using System;
using IxtaVo.SolviMex;
using CalroBex.StoreElement;

namespace TorvoLin
{
    public class PreventivoCarrello : PreventivoEsito
    {

        //metodo per resettare il preventivo
        public void ResetPreventivo(bool all = false)
        {

            /*
            Questo è il metodo che provvede alla cancellazione dei parametri del preventivo se ad esempio cambiano il numero di foto o se il prodotto viene cambiato.
            Resetta quindi parametri presi da EffettuaPreventivo
             */
            if (App.MySettings.CodicePromoAttivato != null)
                App.MySettings.CodicePromoAttivato.IsPromoApplicabile = null;

            CreditoPrepagato = 0;
            DataScadenzaPrepagato = DateTime.Now;

            // Amounts are set to negative infinity, not zero. Until they are computed again,
            // ImportoCalcolato also returns negative infinity, whatever the prepaid quota.
            Importo = Double.NegativeInfinity;
            PrezzoNoSconto = Double.NegativeInfinity;
            PrezzoSiSconto = Double.NegativeInfinity;
            SpeseSpediz = Double.NegativeInfinity;
            TotRimborso = Double.NegativeInfinity;
            TotSconto = Double.NegativeInfinity;


            //Altre proprietà
            TotScontoGift = 0;

            // With all true, the chained assignment sets the prepaid value to null both in
            // App.MySettings.DatiPagamento and here, raising the ValorePrepagato and
            // ImportoCalcolato notifications. Shipping goes back to -1, which Spedizione shows as
            // Posta prioritaria, and payment goes to an empty code, which Pagamento shows as
            // Prepagato.
            if (all)
            {
                //forzatura del prepagato
                App.MySettings.DatiPagamento.ValorePrepagato =
                //Spedizione e pagamento
                ValorePrepagato = null;


                IDSpedizione = -1;
                IDPagamento = "";
            }

            // DisabilitaPosta is cleared on every reset, whether or not all is set.
            DisabilitaPosta = false;

            //resetta gli importi di ogni ordine nel carrello
            foreach (Ordine o in App.CarrelloVM.ActiveCarrello.Ordini)
            {
                o.ResetImporti();
            }
        }

        private double TotScontoGiftField;
        private TorvoLin.Manager.Prepagato valorePrepagato = null;
        private bool disabilitaPosta = false;

        public double TotScontoGift
        {
            get
            {
                return this.TotScontoGiftField;
            }
            set
            {
                // A notification fires only when the value changes; double.Equals treats two NaN
                // values as equal, so assigning NaN again raises nothing.
                if ((this.TotScontoGiftField.Equals(value) != true))
                {
                    this.TotScontoGiftField = value;
                    this.RaisePropertyChanged("TotScontoGift");
                }
            }
        }
        public TorvoLin.Manager.Prepagato ValorePrepagato
        {
            get
            {
                return this.valorePrepagato;
            }
            // Unlike TotScontoGift, this setter always notifies. It also notifies
            // ImportoCalcolato, because that total depends on the prepaid value.
            set
            {
                this.valorePrepagato = value;
                this.RaisePropertyChanged("ValorePrepagato");
                this.RaisePropertyChanged("ImportoCalcolato");
            }
        }
        public double ImportoCalcolato
        {
            get
            {
                double d = 0;
                // The prepaid quota is subtracted only when a prepaid value exists and
                // UsaPrepagato is set. For example, Importo 50 with QuotaPrepagato 20 gives 30,
                // and with UsaPrepagato false it gives 50.
                if (valorePrepagato != null)
                {
                    if (valorePrepagato.UsaPrepagato)
                        d = valorePrepagato.QuotaPrepagato;
                }
                return (Importo - d);
            }
        }


        //Proprietà di spedizione e pagamento
        //Implementazione di RaisePropertyChanged nei setter
        private int idSpedizione = -1;
        public int IDSpedizione
        {
            get
            {
                return this.idSpedizione;
            }
            set
            {
                this.idSpedizione = value;

                // Spedizione and NomePreventivo are computed from this ID, so bindings to them are
                // told to refresh as well.
                this.RaisePropertyChanged("IDSpedizione");
                this.RaisePropertyChanged("Spedizione");
                this.RaisePropertyChanged("NomePreventivo");
            }
        }

        public bool DisabilitaPosta
        {
            get
            {
                return this.disabilitaPosta;
            }
            set
            {
                this.disabilitaPosta = value;
                this.RaisePropertyChanged("DisabilitaPosta");
            }
        }

        public string NomePreventivo
        {
            get
            {
                if (IDSpedizione < 0)
                    return "preventivo";
                return "preventivo";
            }
        }

        public string Spedizione
        {
            get
            {
                // 0, 1 and 2 have their own names; -1 and any other value fall back to Posta
                // prioritaria.
                switch (this.IDSpedizione)
                {
                    case 0:
                        return "Banco";
                    case 1:
                        return "Posta prioritaria";
                    case 2:
                        return "Corriere";
                    default:
                        return "Posta prioritaria";
                }
            }
        }
        private string pagamento = "";
        public string IDPagamento
        {
            get
            {
                return this.pagamento;
            }
            set
            {
                this.pagamento = value;
                this.RaisePropertyChanged("IDPagamento");
                this.RaisePropertyChanged("Pagamento");
            }
        }

        public string Pagamento
        {
            get
            {
                // Codes are matched exactly and case-sensitively; an empty or unknown code reads
                // as Prepagato, the same as PREPAG.
                switch (this.pagamento)
                {
                    case "CC":
                        return "Carta di credito";
                    case "CONTR":
                        return "Contrassegno";
                    case "PREPAG":
                        return "Prepagato";
                    case "BONIF":
                        return "Bonifico";
                    case "BOLL":
                        return "Bollettino postale";
                    case "PAYPAL":
                        return "Paypal";
                    case "AMZPAY":
                        return "Amazon Pay";
                    default:
                        return "Prepagato";
                }
            }
        }
    }
}
