/*
 * Extends the shared payment data with a "c/o" name, a selected BRT pickup point, a prepaid choice
 * and a delivery label text, and raises property change from the setters so bound views update.
 * GetDatiPagamento flattens all of this into a new plain DatiPagamento. Billing fields are copied
 * in every case, the alternate shipping address only when HasIndirizzoAlternativo is set, and a
 * selected pickup point then overrides the shipping address. Prepagato holds the prepaid balance
 * and the share to use, and reports a zero share while prepaid is switched off.
 */
namespace TorvoLin.Manager
{
    using System;
    using System.Xml.Serialization;
    using TorvoLin;
    using IxtaVo;
    using IxtaVo.SolviMex;


    public class ClientDatiPagamento : IxtaVo.SolviMex.DatiPagamento
    {
        private IxtaVo.SolviMex.PUSPudoPoint brtPudoField;
        /// <summary>
        /// The setter compares references, so an equal string held in another instance still counts
        /// as a change and raises the event.
        /// </summary>
        public string Presso
        {
            get
            {
                return this.PressoField;
            }
            set
            {
                if ((object.ReferenceEquals(this.PressoField, value) != true))
                {
                    this.PressoField = value;
                    this.RaisePropertyChanged("Presso");
                }
            }
        }
        private string PressoField = "";

        [XmlIgnore]
        private string descrizioneInPost = "BRT (solo presso punto di ritiro) ";
        public string DescrizioneInPost
        {
            get
            {


                // After a fixed cutoff date the getter resets the text to its default through the
                // setter, so a mere read can raise DescrizioneInPost changed. The stored text is
                // trimmed before the comparison. The default, with its trailing space, trims to
                // the literal and is left alone; any other text is rewritten on the next read.
                if (DateTime.Now > new DateTime(2026, 11, 15) && descrizioneInPost.Trim() != "BRT (solo presso punto di ritiro)")
                {
                    this.DescrizioneInPost = "BRT (solo presso punto di ritiro) ";
                }
                return this.descrizioneInPost;
            }
            set
            {
                if ((object.ReferenceEquals(this.descrizioneInPost, value) != true))
                {
                    this.descrizioneInPost = value;
                    this.RaisePropertyChanged("DescrizioneInPost");
                }
            }
        }

        [XmlIgnore]
        public bool DisablePudo { get; set; }
        /// <summary>
        /// XmlIgnore keeps the pickup point out of the XML, so a Settings object reloaded from disk
        /// comes back with no point selected.
        /// </summary>
        [XmlIgnore]
        public IxtaVo.SolviMex.PUSPudoPoint BRTPudo
        {
            get
            {
                return this.brtPudoField;
            }
            set
            {
                if ((this.brtPudoField != value))
                {
                    this.brtPudoField = value;
                    this.RaisePropertyChanged("BRTPudo");
                }
            }
        }

        private Prepagato valorePrepagato;
        [XmlIgnore]
        public Prepagato ValorePrepagato
        {
            get { return valorePrepagato; }
            // Unlike the other setters this one does not compare values, so assigning the same
            // object raises the event again.
            set
            {
                valorePrepagato = value;
                RaisePropertyChanged("ValorePrepagato");
            }
        }

        /// <summary>
        /// Fills and returns a new object and does not change this one. UsaPrepagato travels as the
        /// string "1" or "0" rather than a bool.
        /// </summary>
        public DatiPagamento GetDatiPagamento()
        {
            DatiPagamento dp = new DatiPagamento();
            dp.TipoPagamento = this.TipoPagamento;
            dp.CodiceFiscale = this.CodiceFiscale;
            dp.IDNazione = this.IDNazione;
            dp.IDTipoSpedizione = this.IDTipoSpedizione;
            dp.PartitaIVA = this.PartitaIVA;
            dp.emailPEC = this.emailPEC;
            dp.CodiceUnivocoFE = this.CodiceUnivocoFE;
            dp.IsPA = this.IsPA;
            dp.CodiceFiscale = this.CodiceFiscale;
            dp.RichiediFattura = this.RichiediFattura;
            dp.HasIndirizzoAlternativo = this.HasIndirizzoAlternativo;
            dp.RagioneSociale = this.RagioneSociale;
            dp.CittaFattura = this.CittaFattura;
            dp.IndirizzoFattura = this.IndirizzoFattura;
            dp.CivicoFattura = this.CivicoFattura;
            dp.CapFattura = this.CapFattura;
            dp.ProvinciaFattura = this.ProvinciaFattura;

            // ValorePrepagato is null after a full quote reset (ResetPreventivo(true)) until a
            // quote result or the payment window sets it: no prepaid is then in use.
            dp.UsaPrepagato = ValorePrepagato != null && ValorePrepagato.UsaPrepagato ? "1" : "0";

            // When this is false, dp's shipping fields keep whatever a new DatiPagamento holds,
            // unless a pickup point fills them below.
            if (this.HasIndirizzoAlternativo)
            {
                dp.CapSpedizione = this.CapSpedizione;
                dp.CittaSpedizione = this.CittaSpedizione;
                dp.IndirizzoSpedizione = this.IndirizzoSpedizione;
                dp.NazioneSpedizione = this.NazioneSpedizione;
                dp.NomeSpedizione = this.NomeSpedizione;
                dp.Telefono = this.Telefono;
                // If setting PressoSpedizione or CivicoSpedizione throws, the c/o name is kept by
                // appending it to NomeSpedizione. For example, "Shop" with Presso "Desk" becomes
                // "Shop c/o Desk".
                try
                {
                    dp.PressoSpedizione = this.Presso;
                    dp.CivicoSpedizione = this.CivicoSpedizione;
                }
                catch { if (!string.IsNullOrEmpty(this.Presso)) dp.NomeSpedizione += " c/o " + this.Presso; }


                dp.ProvinciaSpedizione = this.ProvinciaSpedizione;

            }
            // The ids are emptied first, so an order with no point sends empty ids. A selected
            // point replaces the street, number, postcode and town even when
            // HasIndirizzoAlternativo is false. NomeSpedizione and Telefono stay as copied above,
            // and the nation comes from this object, not from the point. Any exception is
            // swallowed, and dp is returned filled as far as it got.
            try
            {
                dp.PudoID = "";
                dp.IDCourier = "";

                if (this.BRTPudo != null)
                {
                    dp.PudoID = this.BRTPudo.pudoIdField;
                    dp.IDCourier = this.BRTPudo.idCourierField.ToString();
                    dp.CivicoSpedizione = this.BRTPudo.streetNumberField;
                    dp.CapSpedizione = this.BRTPudo.zipCodeField;
                    dp.CittaSpedizione = this.BRTPudo.townField;
                    dp.IndirizzoSpedizione = this.BRTPudo.streetField;
                    dp.NazioneSpedizione = this.NazioneSpedizione;
                    dp.PressoSpedizione = this.BRTPudo.pointNameField;
                }
            }
            catch { }
            return dp;
        }


    }

    /// <summary>
    /// UsaPrepagatoOK controls only the text from ToString; UsaPrepagato controls whether
    /// QuotaPrepagato reports an amount.
    /// </summary>
    public class Prepagato
    {
        public bool UsaPrepagatoOK { get; set; }
        public bool UsaPrepagato { get; set; }
        private double totalePrepagato;

        public double TotalePrepagato
        {
            get { return totalePrepagato; }
            set { totalePrepagato = value; }
        }

        private double quotaPrepagato;

        public double QuotaPrepagato
        {
            get
            {
                // The stored quota is kept while this returns 0. A quota of 12.5 reads as 0 with
                // UsaPrepagato false and as 12.5 again once it is set to true.
                if (UsaPrepagato == false) return 0;
                return quotaPrepagato;
            }
            set { quotaPrepagato = value; }
        }

        public override string ToString()
        {
            // C2 formats with the current culture's currency symbol and two decimals.
            if (!UsaPrepagatoOK) return "";
            return string.Format("Usa prepagato, importo disponibile {0:C2}", TotalePrepagato);
        }



    }
}
