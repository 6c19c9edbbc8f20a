/*
 * Holds the price-list data for one product and gives each order its own copy of it. The
 * constructor creates the paper-format list, the frame image and the promotion as empty objects,
 * so a new item never has these three null, while the two top-graphic lists start null. Clona
 * copies every property in one step. It then replaces the lists, the frame image and the promotion
 * with copies, so changes to an order do not reach the product.
 */
using System;
using System.Collections.Generic;
using CalroBex;

namespace CommonData
{
    /// <summary>
    /// What the price list says about one product (ProductInfo.ItemInfo), copied into each order
    /// (Ordine.Info) and saved with it in the cart and saved-books files: the property names are
    /// the file format. NodoManager.GetRenderProduct fills it.
    /// </summary>
    public class ItemInformation
    {
        public ItemInformation()
        {
            FormatiCarta = new List<string>();
            ImgFrame = new FileDownloadInfo();
            PromozioneEvento = new PromozioneEvento();
        }

        public int Index { get; set; }
        public int IDFormato { get; set; }
        public string Titolo { get; set; }
        public string DesBreve { get; set; }
        public string Descrizione { get; set; }
        public TipoFormato FormatoType { get; set; }
        public string FormatoTypeInfo { get; set; }
        public StoreEnum StoreType { get; set; }
        public int IdStatoOrder { get; set; }

        public float Prezzo { get; set; }
        public float PrezzoPerPagina { get; set; }
        public float PrezzoTessile { get; set; }
        /// <summary>
        /// Created empty by the constructor, so a product with no promotion still has one, with
        /// zero prices and DateTime.MinValue for both dates.
        /// </summary>
        public PromozioneEvento PromozioneEvento { get; set; }
        public string CodePromo { get; set; }
        public string TestoPromoCarrello { get; set; }
        public string LinkPromoCarrello { get; set; }

        public PosPrimaPagina PosPrimaPagina { get; set; }
        /// <summary>
        /// This is an interface-typed reference that Clona does not replace, so an order and the
        /// product it came from share the same divider object.
        /// </summary>
        public IDivisorePagine DivisorePagine { get; set; }
        public List<string> FormatiCarta { get; set; }
        public FileDownloadInfo ImgFrame { get; set; }
        public float SpessoreCornice { get; set; }
        public float CornerRadius { get; set; }
        public bool BordoVintage { get; set; }
        public bool ForzaCropERuota { get; set; }
        public bool MultiMateriale { get; set; }
        public string TestoRitaglio { get; set; }

        public int CopieStep { get; set; }
        public int CopieMultiple { get; set; }
        /// <summary>Copy counts offered, separated by '|'.</summary>
        public string CopieCombo { get; set; }
        public bool CopieFronteRetro { get; set; }

        public TipoInserto HasInserto { get; set; }
        public TipoInserto HasFriend { get; set; }
        public TipoInserto HasMagazineHQ { get; set; }
        public TipoFriends TipoFriend { get; set; }
        public bool HasPocket { get; set; }
        public bool HasPocketPro { get; set; }
        public bool HasGenitori { get; set; }
        /// <summary>Thank-you cards per copy, and the multiple they are sold in.</summary>
        public int HasThankyou { get; set; }
        public int HasThankyouMultipli { get; set; }
        public bool IsThankYou { get; set; }
        public int IDFormatoSuggerito { get; set; }

        public string Wizard { get; set; }
        public bool WizardCalendario { get; set; }
        public bool WizardCalendarioBRIVOBEX { get; set; }
        public int WizardAgenda { get; set; }
        public bool WizardGriffe { get; set; }
        public bool HasWizardFiaba { get; set; }
        public bool CalendarioSenzaDatario { get; set; }
        public bool CalendarioSenzaDatarioInCopertina { get; set; }
        public bool CalendarioHV { get; set; }
        public bool CalendarioHVN { get; set; }
        public bool ShowFronteRetro { get; set; }
        public bool ShowInternoEsterno { get; set; }
        public string TagTemaBiglietto { get; set; }
        public string TagGraficaDesign { get; set; }
        public bool ObbligoGraficaDesign { get; set; }

        public int IDGraficaTop { get; set; }
        public string NomeGraficaTop { get; set; }
        /// <summary>
        /// Unlike FormatiCarta, this list and LNomeGraficaTop are not created by the constructor
        /// and stay null until set, so code reading them must allow for null.
        /// </summary>
        public List<string> LIDGraficaTop { get; set; }
        public List<string> LNomeGraficaTop { get; set; }

        public bool IsComposerGadget { get; set; }
        public bool IsComposerTessile { get; set; }
        public string TipoComposerGadget { get; set; }
        public bool IsFotoquadroComposer { get; set; }
        public bool IsGadgetWeb { get; set; }
        public bool IsStampeComeLibro { get; set; }
        public bool IsPubblicabile { get; set; }
        public bool NonOrdinabileSolo { get; set; }
        public bool HasDebug { get; set; }
        public bool AbilitaModificaOrdInviato { get; set; }

        /// <summary>
        /// A copy for a new order: the lists, the frame image and the promotion are copied too, so
        /// changing the order leaves the product untouched.
        /// </summary>
        public ItemInformation Clona()
        {
            // MemberwiseClone copies each property value as it stands. Numbers, enums and strings
            // need nothing more, but every object reference still points at this item's object
            // until it is replaced below.
            ItemInformation copia = (ItemInformation)this.MemberwiseClone();
            // Each list is copied only when present. A null list stays null in the copy rather
            // than becoming an empty one.
            if (FormatiCarta != null) copia.FormatiCarta = new List<string>(FormatiCarta);
            if (LIDGraficaTop != null) copia.LIDGraficaTop = new List<string>(LIDGraficaTop);
            if (LNomeGraficaTop != null) copia.LNomeGraficaTop = new List<string>(LNomeGraficaTop);
            // How separate the frame copy is depends on FileDownloadInfo.Clone.
            if (ImgFrame != null) copia.ImgFrame = ImgFrame.Clone();
            if (PromozioneEvento != null) copia.PromozioneEvento = PromozioneEvento.Clona();
            return copia;
        }
    }

    /// <summary>
    /// A promotional price of the price list, with the full price and the period it runs in.
    /// </summary>
    public class PromozioneEvento
    {
        public float PrezzoPromo { get; set; }
        public float PrezzoPieno { get; set; }
        public DateTime DataInizio { get; set; }
        public DateTime DataFine { get; set; }

        /// <summary>
        /// Every property here is a float or a DateTime, so MemberwiseClone gives a fully separate
        /// copy. Changing an order's promotional price or dates leaves the product's promotion
        /// untouched.
        /// </summary>
        public PromozioneEvento Clona()
        {
            return (PromozioneEvento)this.MemberwiseClone();
        }
    }
}
