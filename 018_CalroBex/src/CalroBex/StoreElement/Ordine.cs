/*
 * Keeps the state of one order for binding and upload: the priced parts held as Importo objects,
 * the linked sub-orders (insert, friend, thank-you, box and cover orders) with their inclusion
 * flags, the cover thumbnail paths and the files to send. Amounts are filled from outside.
 * MostraImporti and ResetImporti set their visibility and format ids, and CalcolaImportoGenerale
 * sums them into TotaleDettordine and announces MultiImporto. Many getters read Info or
 * NodoFormato, so Info must be set (the constructor does it). NodoFormato is not serialised, so it
 * must be assigned again after loading before CambioFormato is read. Changes reach bound views
 * through the PropertyChanged notifications the setters raise.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Serialization;
using CommonData.NodoElements;
using CalroBex.LibriElement;

namespace CalroBex.StoreElement
{
    /// <summary>
    /// XmlSerializer writes and reads back the public read/write properties and public fields that
    /// are not marked XmlIgnore. Computed get-only properties such as StatoLibro or MultiImporto
    /// are rebuilt from stored values on every read.
    /// </summary>
    public class Ordine : INotifyPropertyChanged
    {
        #region ExtraOrderInfo
        /// <summary>
        /// Each linked order is paired with a nullable inclusion flag. Null means undecided and is
        /// still summed by CalcolaImportoGenerale, false leaves the order out, and assigning an
        /// order through its property sets the flag to true.
        /// </summary>
        private Ordine ordineInserto;
        private bool? ordineInsertoInserito = null;
        private Ordine ordineFriend;
        private bool? ordineFriendInserito = null;
        private Ordine ordineThankyou;
        private bool? ordineThankyouInserito = null;
        private Ordine ordineScatola;
        private bool? ordineScatolaInserito = null;

        #endregion

        #region Constructors
        /// <summary>
        /// Only whether this is null matters here. It gates ImportoCopertinaPersonalizzata in the
        /// visibility, reset and total methods, and it decides whether a null cover in
        /// AssignCopertina also clears DescrizioneCopertina.
        /// </summary>
        private CommonData.CopertinaProPersonalizzata ordineCopertinaPersonalizzata;
        private CommonData.ScatolaDesignPro ordineScatolaDesignPro;
        /// <summary>
        /// A separate Ordine for the cover. When set, its DirectoryBase and stored thumbnail path
        /// take precedence in the cover path getters, and its amount joins the total with no
        /// inclusion flag. Info.Titolo is rewritten whenever it is read or assigned.
        /// </summary>
        private Ordine ordineCopertina;
        private bool visibileInLista = false;
        private bool isselezionato = false;
        private bool isaddcarrello = false;
        private int numeroPagineCompilate;
        /// <summary>
        /// MinValue marks an order date not yet set; the DataOrdine getter replaces it with the
        /// current time on first read.
        /// </summary>
        private DateTime dataOrdine = DateTime.MinValue;
        private bool modificato = false;
        private bool showCarrello = false;
        private string nomeClienteBRIVOBEX;
        private bool inviato = false;
        private string scriptTessile = "";

        /// <summary>
        /// These are public fields, so XmlSerializer includes them as well; creating them here
        /// means they are never null on a new instance.
        /// </summary>
        public Foil AccessorioFoil = new Foil();
        public FaceOffGriffe FaceOffGriffe = new FaceOffGriffe();

        /// <summary>
        /// Every amount starts as its own Importo instance, so the summing and visibility code can
        /// dereference each one without null checks. totaleDettordine is overwritten by
        /// CalcolaImportoGenerale; the others are its inputs.
        /// </summary>
        private Importo totaleDettordine = new Importo();
        private Importo importoDettordine = new Importo();
        private Importo importoIniziali = new Importo();
        private Importo importoInizialiScatola = new Importo();
        private Importo importoInizialiFaceoff = new Importo();
        private Importo importoCopertinaPersonalizzata = new Importo();
        private Importo importoCopertina = new Importo();
        private Importo importoValigia = new Importo();
        private Importo importoFoil = new Importo();
        private Importo importoCornice = new Importo();
        private Importo importoSupportoTavolo = new Importo();
        private Importo importoVetroSintetico = new Importo();
        private Importo importoFriend = new Importo();
        private Importo importoFaceOff = new Importo();
       
        #endregion

        #region Public functions

        /// <summary>
        /// NodoFormato, FileLibroWrk, DirectoryBase and the linked orders stay null, so members
        /// that depend on them need later assignment. The property setters raise notifications
        /// here, but no handler can be attached yet.
        /// </summary>
        public Ordine()
        {
            // Files starts empty rather than null, since NumeroStampe, the file list builders and
            // the backup iterate it directly.
            Files = new List<H5FileInfo>();
            FileLibro = new H5FileInfo();
            FileLibro.TipologiaFile = CommonData.TipoFile.Libro;
           
            Info = new CommonData.ItemInformation();
            // Defaults to one copy. NumeroCopiePerCarrello uses this for every format except
            // photo, which counts copies per file instead.
            NumeroCopie = 1;
            VisibileInLista = true;
            DataCreazione = DateTime.Now;
            // Must stay after Info is assigned, because the Modificato setter switches on
            // Info.StoreType and would throw on a null Info.
            Modificato = false;
            NumeroPagineLibro = 0;
            IsFormatoWeb = false;
            FormatoWebIDCarrello2Dett = 0;
            // With the Silver composer, FormatoType, IDFormato, IsLibroCompleto and
            // GetNumeroPagineLibroEffettive read real values from Info; any other composer gets
            // fixed answers.
            TypeComposer = CommonData.TipoComposer.Silver;
            HasAccessori = CommonData.IHasAccessori.None;
            // Created here because MostraImporti, ResetImporti and CalcolaImportoGenerale loop
            // over it without a null check.
            LibriPocket = new LibriElement.Pockets();
        }

        /// <summary>
        /// value sets the visibility of every component amount, and all decides whether
        /// TotaleDettordine follows too, so MostraImporti(true, false) shows the parts and leaves
        /// the total as it is. The linked orders' detail amounts are toggled whatever their
        /// inclusion flags say.
        /// </summary>
        public void MostraImporti(bool value,bool all)
        {
            if (all)
            {
                TotaleDettordine.IsVisible = value;
            }
            importoCopertina.IsVisible = value;
            importoIniziali.IsVisible = value;
            ImportoDettordine.IsVisible = value;
            ImportoFoil.IsVisible = value;
            ImportoSupportoTavolo.IsVisible = value;
            ImportoVetroSintetico.IsVisible = value;
            importoCornice.IsVisible = value;
            ImportoValigia.IsVisible = value;
            importoInizialiScatola.IsVisible = value;
            // The face-off initials amount is shown only when it carries a positive net: net 0
            // with value true leaves it hidden, and a hide request always hides it.
            if (importoInizialiFaceoff.ImportoNetto > 0)
            { 
                importoInizialiFaceoff.IsVisible = value;
            }
            else
            {
                importoInizialiFaceoff.IsVisible = false;
            }
            // Promo visibility does not follow value; it is true exactly when the total carries a
            // PromoJS.
            TotaleDettordine.IsPromoVisible = TotaleDettordine.PromoJS != null;

            // Each pocket contributes two amounts, the pocket itself and its cover, and both
            // follow value.
            foreach (LibriElement.Pocket item in LibriPocket)
            {
                item.ImportoPocket.IsVisible = value;
                item.ImportoCopertina.IsVisible = value;
            }

            if (ordineInserto != null)
            {
                ordineInserto.ImportoDettordine.IsVisible = value;
            }

            if (ordineFriend != null)
            {
                ordineFriend.ImportoDettordine.IsVisible = value;
            }

            if (OrdineThankyou != null)
            {
                OrdineThankyou.ImportoDettordine.IsVisible = value;
            }

            if (OrdineScatola != null)
            {
                OrdineScatola.ImportoDettordine.IsVisible = value;
            }

            if (OrdineCopertina != null)
            {
                OrdineCopertina.ImportoDettordine.IsVisible = value;
            }

            // The custom-cover amount is only touched while a custom cover is attached; otherwise
            // it keeps its current visibility.
            if (OrdineCopertinaPersonalizzata != null)
            {
                ImportoCopertinaPersonalizzata.IsVisible = value;
            }
        }

        /// <summary>
        /// Hides everything, total included, and zeroes every format id. Net and discount values
        /// stay in place and are rebuilt only by the next CalcolaImportoGenerale.
        /// </summary>
        public void ResetImporti()
        {
            MostraImporti(false, true);           

            TotaleDettordine.IDFormato = 0;
            importoCopertina.IDFormato = 0;
            ImportoIniziali.IDFormato = 0;
            importoInizialiFaceoff.IDFormato = 0;
            ImportoInizialiScatola.IDFormato = 0;
            ImportoDettordine.IDFormato = 0;
            ImportoFoil.IDFormato = 0;
            ImportoSupportoTavolo.IDFormato = 0;
            ImportoVetroSintetico.IDFormato = 0;
            importoCornice.IDFormato = 0;
            ImportoValigia.IDFormato = 0;
            // These two lines must follow the MostraImporti call above, which recomputed
            // IsPromoVisible from the PromoJS that was still set.
            TotaleDettordine.PromoJS = null;
            TotaleDettordine.IsPromoVisible = false;

            foreach (LibriElement.Pocket item in LibriPocket)
            {
                item.ImportoPocket.IDFormato = 0;
                item.ImportoCopertina.IDFormato = 0;
            }

            if (ordineInserto != null)
            {
                ordineInserto.ImportoDettordine.IDFormato = 0;
               
            }

            if (ordineFriend != null)
            {
                ordineFriend.ImportoDettordine.IDFormato = 0;

            }

            if (OrdineThankyou != null)
            {
                OrdineThankyou.ImportoDettordine.IDFormato = 0;

            }

            if (OrdineScatola != null)
            {
                OrdineScatola.ImportoDettordine.IDFormato = 0;

            }

            if (OrdineCopertina != null)
            {
                OrdineCopertina.ImportoDettordine.IDFormato = 0;

            }

            // As in MostraImporti, the custom-cover amount is reset only while a custom cover is
            // attached.
            if (OrdineCopertinaPersonalizzata != null)
            {
                importoCopertinaPersonalizzata.IDFormato = 0;
            
            }
        }

        /// <summary>
        /// Net and discount are zeroed first and rebuilt by addition, so repeated calls give the
        /// same figures rather than accumulating. Example: detail net 30 discount 5, cover net 10
        /// discount 0, one pocket net 8 with its cover net 2, everything else 0; the total ends
        /// with net 50 and discount 5. The returned value is the total's ImportoLordo, which
        /// Importo derives from these figures.
        /// </summary>
        public double CalcolaImportoGenerale()
        {
            TotaleDettordine.ImportoNetto = 0;
            TotaleDettordine.Sconto = 0;
            // The total takes its format id from the main detail line only.
            TotaleDettordine.IDFormato = this.ImportoDettordine.IDFormato;
            TotaleDettordine.ImportoNetto += ImportoDettordine.ImportoNetto;
            TotaleDettordine.ImportoNetto += ImportoCopertina.ImportoNetto;
            TotaleDettordine.ImportoNetto += ImportoIniziali.ImportoNetto;
            TotaleDettordine.ImportoNetto += ImportoInizialiScatola.ImportoNetto;
            TotaleDettordine.ImportoNetto += importoInizialiFaceoff.ImportoNetto;
            TotaleDettordine.ImportoNetto += ImportoFoil.ImportoNetto;
            TotaleDettordine.ImportoNetto += ImportoSupportoTavolo.ImportoNetto;
            TotaleDettordine.ImportoNetto += ImportoVetroSintetico.ImportoNetto;
            TotaleDettordine.ImportoNetto += importoCornice.ImportoNetto;
            TotaleDettordine.ImportoNetto += ImportoValigia.ImportoNetto;

            TotaleDettordine.Sconto += importoDettordine.Sconto;
            TotaleDettordine.Sconto += ImportoCopertina.Sconto;
            TotaleDettordine.Sconto += ImportoIniziali.Sconto;
            TotaleDettordine.Sconto += importoInizialiFaceoff.Sconto;
            TotaleDettordine.Sconto += ImportoInizialiScatola.Sconto;
            TotaleDettordine.Sconto += ImportoFoil.Sconto;
            TotaleDettordine.Sconto += ImportoSupportoTavolo.Sconto;
            TotaleDettordine.Sconto += ImportoVetroSintetico.Sconto;
            TotaleDettordine.Sconto += importoCornice.Sconto;
            TotaleDettordine.Sconto += ImportoValigia.Sconto;

            // Pocket amounts are always summed, whatever their visibility.
            foreach (LibriElement.Pocket item in LibriPocket)
            {
                TotaleDettordine.ImportoNetto += item.ImportoPocket.ImportoNetto;
                TotaleDettordine.ImportoNetto += item.ImportoCopertina.ImportoNetto;

                TotaleDettordine.Sconto += item.ImportoPocket.Sconto;
                TotaleDettordine.Sconto += item.ImportoCopertina.Sconto;
            }

            // Linked orders count only while their reference is set and their Inserito flag is
            // not an explicit false (null counts as inserted, as in the quote and the upload).
            if (ordineInserto != null && OrdineInsertoInserito != false)
            {
                TotaleDettordine.ImportoNetto += ordineInserto.ImportoDettordine.ImportoNetto;
                TotaleDettordine.Sconto += ordineInserto.ImportoDettordine.Sconto;
            }


            if (ordineFriend != null && OrdineFriendInserito != false)
            {
                TotaleDettordine.ImportoNetto += ordineFriend.ImportoDettordine.ImportoNetto;
                TotaleDettordine.Sconto += ordineFriend.ImportoDettordine.Sconto;
            }

            if (OrdineThankyou != null && OrdineThankyouInserito != false)
            {
                TotaleDettordine.ImportoNetto += OrdineThankyou.ImportoDettordine.ImportoNetto;
                TotaleDettordine.Sconto += OrdineThankyou.ImportoDettordine.Sconto;
            }

            if (OrdineScatola != null && OrdineScatolaInserito != false)
            {
                TotaleDettordine.ImportoNetto += OrdineScatola.ImportoDettordine.ImportoNetto;
                TotaleDettordine.Sconto += OrdineScatola.ImportoDettordine.Sconto;
            }

            // The cover order has no inclusion flag, so any attached cover order is summed.
            if (OrdineCopertina != null)
            {
                TotaleDettordine.ImportoNetto += OrdineCopertina.ImportoDettordine.ImportoNetto;
                TotaleDettordine.Sconto += OrdineCopertina.ImportoDettordine.Sconto;
            }

            // The custom cover adds this order's own ImportoCopertinaPersonalizzata, not an amount
            // held by the attached object.
            if (OrdineCopertinaPersonalizzata != null)
            {
                TotaleDettordine.ImportoNetto += ImportoCopertinaPersonalizzata.ImportoNetto;
                TotaleDettordine.Sconto += ImportoCopertinaPersonalizzata.Sconto;
            }
            
            // The total is forced visible even after ResetImporti hid it. Its promo is copied from
            // the main detail line, so a promo on any other component never reaches the total.
            TotaleDettordine.IsVisible = true;
            TotaleDettordine.PromoJS = ImportoDettordine.PromoJS;
            TotaleDettordine.IsPromoVisible = ImportoDettordine.PromoJS != null;

            // Changing TotaleDettordine's members raises nothing, so the computed MultiImporto is
            // announced here for bindings to read it again.
            NotifyPropertyChanged("MultiImporto");

            return TotaleDettordine.ImportoLordo;
        }
        #endregion

        #region Properties

        public string ScriptTessile
        {
            get
            {
                return this.scriptTessile;
            }
            set
            {
                this.scriptTessile = value;
            }
        }

        public string AnteprimaScriptTessile
        {
            get;
            set;
        }

        /// <summary>
        /// Not serialised, so after loading from XML this is null until it is assigned again.
        /// </summary>
        [XmlIgnore]
        public List<CommonData.Libro.OverridePage> OvveridePages
        {
            get;
            set;
        }

        /// <summary>
        /// Like MisureFormato below, not serialised, so a reloaded order starts with the default
        /// value.
        /// </summary>
        [XmlIgnore]
        public double Prezzo
        {
            get;
            set;
        }

        [XmlIgnore]
        public string MisureFormato
        {
            get;
            set;
        }

        public CommonData.IHasAccessori HasAccessori
        {
            get;
            set;
        }

        /// <summary>
        /// Chiave Padre
        /// </summary>
        public int Parent
        {
            get;
            set;
        }

        [XmlIgnore]
        public bool AddScatolaCarello
        {
            get;
            set;
        }

        /// <summary>
        /// Assigning any value, null included, sets the inclusion flag to true, though the flag's
        /// getter still answers false while no order is attached. Attaching an insert after its
        /// flag was set to false therefore switches it back on.
        /// </summary>
        public Ordine OrdineInserto
        {
            get
            {
                return ordineInserto;
            }
            set
            {
                ordineInserto = value;
                OrdineInsertoInserito = true;
                NotifyPropertyChanged("OrdineInserto");
                NotifyPropertyChanged("TestoTitoloInserto");
            }
        }

        /// <summary>
        /// Returns false while no insert is attached, otherwise the stored flag, which can be null;
        /// TestoTitoloInserto and CalcolaImportoGenerale treat that null as included.
        /// </summary>
        public bool? OrdineInsertoInserito
        {
            get
            {
                if (OrdineInserto == null)
                {
                    return false;
                }
                return ordineInsertoInserito;
            }
            set
            {
                ordineInsertoInserito = value;
                // The order and its title text are announced too, since both bindings depend on
                // the flag.
                NotifyPropertyChanged("OrdineInsertoInserito");
                NotifyPropertyChanged("OrdineInserto");
                NotifyPropertyChanged("TestoTitoloInserto");
            }
        }

        /// <summary>
        /// Follows the same pattern as OrdineInserto: assignment turns the inclusion flag on and
        /// notifies the title text.
        /// </summary>
        public Ordine OrdineFriend
        {
            get
            {
                return ordineFriend;
            }
            set
            {
                ordineFriend = value;
                OrdineFriendInserito = true;
                NotifyPropertyChanged("OrdineFriend");
                NotifyPropertyChanged("TestoTitoloFrinend");
            }
        }
        /// <summary>
        /// Follows the same rule as OrdineInsertoInserito: false with no friend order attached,
        /// otherwise the stored value, possibly null.
        /// </summary>
        public bool? OrdineFriendInserito
        {
            get
            {
                if (OrdineFriend == null)
                {
                    return false;
                }
                return ordineFriendInserito;
            }
            set
            {
                ordineFriendInserito = value;
                NotifyPropertyChanged("OrdineFriendInserito");
                NotifyPropertyChanged("OrdineFriend");
                NotifyPropertyChanged("TestoTitoloFriend");
            }
        }

        /// <summary>
        /// Assignment turns OrdineThankyouInserito on and refreshes the thank-you title text.
        /// </summary>
        public Ordine OrdineThankyou
        {
            get
            {
                return ordineThankyou;
            }
            set
            {
                ordineThankyou = value;
                OrdineThankyouInserito = true;
                NotifyPropertyChanged("OrdineThankyou");
                NotifyPropertyChanged("TestoTitoloThankyou");
            }
        }
        /// <summary>
        /// Returns false while no thank-you order is attached, otherwise the stored value, possibly
        /// null.
        /// </summary>
        public bool? OrdineThankyouInserito
        {
            get
            {
                if (OrdineThankyou == null)
                {
                    return false;
                }
                return ordineThankyouInserito;
            }
            set
            {
                ordineThankyouInserito = value;
                NotifyPropertyChanged("OrdineThankyouInserito");
                NotifyPropertyChanged("OrdineThankyou");
                NotifyPropertyChanged("TestoTitoloThankyou");
            }
        }

        /// <summary>
        /// Assignment turns OrdineScatolaInserito on and refreshes TestoTitoloScatola.
        /// </summary>
        public Ordine OrdineScatola
        {
            get
            {
                return ordineScatola;
            }
            set
            {
                ordineScatola = value;
                OrdineScatolaInserito = true;
                NotifyPropertyChanged("OrdineScatola");
                NotifyPropertyChanged("TestoTitoloScatola");
            }
        }

        /// <summary>
        /// Returns false while no box order is attached, otherwise the stored value, possibly null.
        /// </summary>
        public bool? OrdineScatolaInserito
        {
            get
            {
                if (OrdineScatola == null)
                {
                    return false;
                }
                return ordineScatolaInserito;
            }
            set
            {
                ordineScatolaInserito = value;
                NotifyPropertyChanged("OrdineScatolaInserito");
                NotifyPropertyChanged("OrdineScatola");
                NotifyPropertyChanged("TestoTitoloScatola");
            }
        }

        /// <summary>
        /// No notification is raised here; the change takes effect in the next MostraImporti,
        /// ResetImporti or CalcolaImportoGenerale call.
        /// </summary>
        public CommonData.CopertinaProPersonalizzata OrdineCopertinaPersonalizzata
        {
            get
            {
                return ordineCopertinaPersonalizzata;
            }
            set
            {
                ordineCopertinaPersonalizzata = value;
            }
        }

        public CommonData.ScatolaDesignPro OrdineScatolaDesignPro
        {
            get
            {
                return ordineScatolaDesignPro;
            }
            set
            {
                ordineScatolaDesignPro = value;
            }
        }

        /// <summary>
        /// Reading this property has a side effect: it rewrites Info.Titolo, swapping one fixed
        /// cover phrase for the other depending on whether a cover order is attached, so the title
        /// names the current cover choice. Both directions are handled, so attaching and then
        /// removing a cover restores the first wording. Every read repeats the rewrite, including
        /// those from MostraImporti, CalcolaImportoGenerale and the thumbnail path getters.
        /// </summary>
        public Ordine OrdineCopertina
        {
            get
            {
                if (ordineCopertina != null)
                {
                    // Replace leaves the title unchanged when the phrase is not in it, so repeated
                    // reads do nothing more; a null Info or title is skipped.
                    if (Info != null && Info.Titolo != null)
                    {
                        Info.Titolo = Info.Titolo.Replace("copertina a scelta", "copertina personalizzata MyStyle");
                    }
                }
                else
                {
                    if (Info != null && Info.Titolo != null)
                    {
                        Info.Titolo = Info.Titolo.Replace("copertina personalizzata MyStyle", "copertina a scelta");
                    }
                }

                return ordineCopertina;
            }
            set
            {
                ordineCopertina = value;
                // The notification fires before the title rewrite below, and the title change
                // itself is not announced.
                NotifyPropertyChanged("OrdineCopertina");

                if (ordineCopertina != null)
                {
                    if (Info != null && Info.Titolo != null)
                    {
                        Info.Titolo = Info.Titolo.Replace("copertina a scelta", "copertina personalizzata MyStyle");
                    }
                }
                else
                {
                    if (Info != null && Info.Titolo != null)
                    {
                        Info.Titolo = Info.Titolo.Replace("copertina personalizzata MyStyle", "copertina a scelta");
                    }
                }
            }
        }

        /// <summary>
        /// Falls back to the fixed offer text when no insert is attached or its flag is explicitly
        /// false. An attached insert with a true or null flag shows its own Info.Descrizione, so
        /// that insert must have an Info.
        /// </summary>
        public string TestoTitoloInserto
        {
            get
            {
                if (OrdineInserto == null)
                {
                    return "Per questo prodotto è disponibile il magazine a colori ";
                }

                if (OrdineInserto != null)
                {
                    if (OrdineInsertoInserito.HasValue)
                    {
                        if (!OrdineInsertoInserito.Value)
                        {
                            return "Per questo prodotto è disponibile il magazine a colori ";
                        }
                    }
                }

                return OrdineInserto.Info.Descrizione;
            }
        }

        /// <summary>
        /// Applies the same rule as TestoTitoloInserto to the friend order and its flag.
        /// </summary>
        public string TestoTitoloFriend
        {
            get
            {
                if (OrdineFriend == null)
                {
                    return "Disponibile coppia Friends' Books ";
                }

                if (OrdineFriend != null)
                {
                    if (OrdineFriendInserito.HasValue)
                    {
                        if (!OrdineFriendInserito.Value)
                        {
                            return "Disponibile coppia Friends' Books ";
                        }
                    }
                }

                return OrdineFriend.Info.Descrizione;

            }
        }

        public string TestoTitoloPocket { get; set; }
        public string TestoTitoloCarta { get; set; }
        
        public string TestoFaceoff { get; set; }

        public string TestoTitoloGenitori { get; set; }

        /// <summary>
        /// Applies the same rule as TestoTitoloInserto to the thank-you order and its flag.
        /// </summary>
        public string TestoTitoloThankyou
        {
            get
            {
                if (OrdineThankyou == null)
                {
                    return "Disponibile le Thankyou card 8x8 cm";
                }

                if (OrdineThankyou != null)
                {
                    if (OrdineThankyouInserito.HasValue)
                    {
                        if (!OrdineThankyouInserito.Value)
                        {
                            return "Disponibile le Thankyou card 8x8 cm ";
                        }
                    }
                }

                return OrdineThankyou.Info.Descrizione;
            }
        }

        /// <summary>
        /// Applies the same fallback rule but reads the backing flag directly. The reference is
        /// already known to be non-null at that point, so this matches what OrdineScatolaInserito
        /// would return.
        /// </summary>
        public string TestoTitoloScatola
        {
            get
            {
                if (OrdineScatola == null)
                {
                    return "Nessuna scatola selezionata";
                }

                if (OrdineScatola != null)
                {
                    if (ordineScatolaInserito.HasValue)
                    {
                        if (!ordineScatolaInserito.Value)
                        {
                            return "Nessuna scatola selezionata ";
                        }
                    }
                }

                // Both capitalisations of the word are removed and the surrounding spaces kept, so
                // "Scatola valigia blu" becomes "Scatola  blu".
                return OrdineScatola.Info.Descrizione.Replace("valigia", "").Replace("Valigia", "");
            }
        }

        public bool Hidden { get; set; }

        /// <summary>
        /// Composer in apple store
        /// </summary>
        public CommonData.TipoComposer TypeComposer
        {
            get;
            set;
        }
        
        /// <summary>
        /// Non è un prodotto del carrello
        /// </summary>
        public bool IsImported
        {
            get;
            set;
        }

        /// <summary>
        /// Contiene il menu varie copertine
        /// </summary>
        public bool HasVarieCopertine
        {
            // Without a format node there is no cover menu; otherwise the result is true when any
            // of the three named child nodes exists.
            get
            {
                if (NodoFormato == null)
                    return false;
                if (NodoFormato.Nodes.FindChildByName("VarieCopertine") == null &&
                    NodoFormato.Nodes.FindChildByName("VarieCopertineNew") == null &&
                    NodoFormato.Nodes.FindChildByName("VarieCopertineFoil") == null)
                {
                    return false;
                }
                else
                    return true;
            }
        }

        /// <summary>
        /// da inserire nella proprietà visibiliInLista degli items di navigazione per uno specifico ordine
        /// </summary>
        public bool VisibileInLista
        {
            get
            {
                return visibileInLista;
            }
            set
            {
                visibileInLista = value;
                NotifyPropertyChanged("VisibileInLista");
            }
        }

        /// <summary>
        /// visibieleInLista && selezionato la prima volta che la proprietà viene impostata a true su SelezionaOrdine di your store
        /// </summary>
        [XmlIgnore]
        public bool IsSelezionato
        {
            get
            {
                return isselezionato;
            }
            set
            {
                isselezionato = value;
                NotifyPropertyChanged("IsSelezionato");
            }
        }

        /// <summary>
        /// Not serialised, so a reloaded order starts with this false, as it does with
        /// IsSelezionato above.
        /// </summary>
        [XmlIgnore]
        public bool IsAddCarrello
        {
            get
            {
                return isaddcarrello;
            }
            set
            {
                isaddcarrello = value;
                NotifyPropertyChanged("IsAddCarrello");
            }
        }

        /// <summary>
        /// Also announces StatoLibro, because IsLibroCompleto compares this count with
        /// NumeroPagineLibro. TxtPagineCompilate is not announced.
        /// </summary>
        public int NumeroPagineCompilate
        {
            get
            {
                return this.numeroPagineCompilate;
            }
            set
            {
                this.numeroPagineCompilate = value;
                this.NotifyPropertyChanged("NumeroPagineCompilate");
                this.NotifyPropertyChanged("StatoLibro");
            }
        }

        /// <summary>
        /// The page total is NumeroPagineLibroBK when positive, otherwise NumeroPagineLibro.
        /// Example: 12 compiled, BK 0 and book 40 give "Pagine compilate: 12 di 40"; with BK 36 it
        /// reads "12 di 36".
        /// </summary>
        public string TxtPagineCompilate
        {
            get
            {
                return "Pagine compilate: " + this.numeroPagineCompilate.ToString() + " di " + (this.NumeroPagineLibroBK > 0 ? this.NumeroPagineLibroBK.ToString() : this.NumeroPagineLibro.ToString());
            }
        }

        /// <summary>
        /// somma del numero copie dei file nella propietà Files
        /// </summary>
        public int NumeroStampe
        {
            // Entries that getListaFilePerUpload appended to Files are summed here too, with
            // whatever NumCopie they carry.
            get
            {
                return Files.Sum(x => x.NumCopie);
            }
        }

        /// <summary>
        /// Lista dei valori per combo numero copie presenti nel tag ulCopie o CopieCombo in formato.config
        /// </summary>
        [XmlIgnore]
        public List<string> ListCopieCombo
        {
            // Builds a fresh list on each read from the '|'-separated Info.CopieCombo, so "1|2|5"
            // gives three entries. A null Info or CopieCombo gives an empty list, while an empty
            // string gives one empty entry.
            get
            {
                List<string> lst = new List<string>();
                if (Info != null)
                {
                    if (Info.CopieCombo != null)
                    {
                        lst.AddRange(Info.CopieCombo.Split('|') );
                    }
                }
                return lst;
            }
        }

        /// <summary>
        /// Any composer other than Silver reports Ibrido whatever Info holds, while the setter
        /// always writes Info, so with such a composer get does not return what was set. For Silver
        /// the getter needs a non-null Info.
        /// </summary>
        public CommonData.TipoFormato FormatoType
        {
            get
            {
                if (this.TypeComposer != CommonData.TipoComposer.Silver)
                {
                    return CommonData.TipoFormato.Ibrido;
                }
                else
                    return Info.FormatoType;
            }
            set
            {
                Info.FormatoType = value;
            }
        }
        
        /// <summary>
        /// Photo orders count copies per file through NumeroStampe, and all other formats use the
        /// single NumeroCopie. Example: two photos with 3 and 2 copies give 5, whatever NumeroCopie
        /// is.
        /// </summary>
        public int NumeroCopiePerCarrello
        {
            get
            {
                if (this.FormatoType == CommonData.TipoFormato.Foto)
                    return this.NumeroStampe;
                else
                    return this.NumeroCopie;
            }
        }


        public string Note { get; set; }

        string chiaveMultimateria = "";

        /// <summary>
        /// ConfirmAccessoriConfig.Key fatto in analessi da statisitca prodotto
        /// </summary>
        public string ChiaveMultimateria
        {
            get
            {
                return chiaveMultimateria;
            }
            set
            {
                chiaveMultimateria = value;
            }
        }

        /// <summary>
        /// Set to the current time by the constructor and serialised, so a reloaded order keeps its
        /// creation time; it also names the backup folder.
        /// </summary>
        public DateTime DataCreazione { get; set; }

        DateTime dataUltimaModifica = DateTime.MinValue;

        /// <summary>
        /// Returns the later of DataCreazione and the stored value. The creation time is reported
        /// until a later modification time is set, and also when an earlier one is set.
        /// </summary>
        public DateTime DataUltimaModifica
        {
            get
            {
                return new DateTime(Math.Max(DataCreazione.Ticks,dataUltimaModifica.Ticks));
            }
            set
            {
                dataUltimaModifica = value;
            }
        }

        /// <summary>
        /// The first read stamps the current time and keeps it. XmlSerializer reads the getter when
        /// saving, so an unset order date becomes the time of the first read or save.
        /// </summary>
        public DateTime DataOrdine
        {
            get
            {
                if (dataOrdine == DateTime.MinValue)
                    dataOrdine = DateTime.Now;
                return dataOrdine;
            }
            set
            {
                dataOrdine = value;
                this.NotifyPropertyChanged("DataOrdine");
                this.NotifyPropertyChanged("StatoLibro");
            }
        }

        /// <summary>
        /// Libro modificato dal 02-03-2013 . a 1/5/2013 usata per Ripreso
        /// </summary>
        public bool Modificato
        {
            // Setting true also turns ShowCarrello on, while setting false leaves ShowCarrello as
            // it was. The setter reads Info.StoreType, so Info must not be null.
            get
            {
                return modificato;
            }
            set
            {
                modificato = value;
                if (modificato)
                {
                    this.ShowCarrello = true;
                }

                switch (Info.StoreType)
                {
                    default:
                        break;
                }
                NotifyPropertyChanged("StatoLibro");
            }
        }

        /// <summary>
        /// Info can override the stored value: items with HasDebug but without HasWizardFiaba, and
        /// items flagged NonOrdinabileSolo, report false. Otherwise the stored value is returned,
        /// and those reads also raise StatoLibro. Any exception in the checks is swallowed and the
        /// stored value returned.
        /// </summary>
        public bool ShowCarrello
        {
            get
            {
                try
                {
                    if (Info != null)
                    {
                        if (Info.HasDebug && !Info.HasWizardFiaba)
                        {
                            return false;
                        }

                        if (Info.NonOrdinabileSolo)
                        {
                            return false;
                        }
                    }
                    NotifyPropertyChanged("StatoLibro");
                }
                catch { }
                return showCarrello;
            }

            set
            {
                showCarrello = value;
            }
        }

        /// <summary>
        /// Returns false for debug items; otherwise the Tags node of NodoFormato decides.
        /// NodoFormato must be set and that node must be a NodoValueString, or the lookup or cast
        /// throws. With no Tags node the format cannot change.
        /// </summary>
        public bool CambioFormato
        {
            get
            {

                if (Info.HasDebug)
                {
                    return false;
                }


                var tags = NodoFormato.Nodes.FindChildByName("Tags");

                if (tags == null)
                {
                    return false;
                }


                string valore = ((NodoValueString)tags).Valore;

                // Matching looks for substrings without regard to case, and the opt-out tag is
                // tested first so it wins. "Genitori;NoCambioFormato" gives false, "Fotografici"
                // gives true, and a tag list matching none of the words gives false.
                if (valore.ToLower().Contains("nocambioformato") )
                {
                    return false;
                }

                if (valore.ToLower().Contains("genitori"))
                {
                    return true;
                }
                if (valore.ToLower().Contains("professionali"))
                {
                    return true;
                }

                if (valore.ToLower().Contains("incartha"))
                {
                    return true;
                }

                if (valore.ToLower().Contains("fotografici"))
                {
                    return true;
                }
                if (valore.ToLower().Contains("clearpages"))
                {
                    return true;
                }

                return false;
            }
        }

        /// <summary>
        /// Default button text until a caller replaces it through TestoCarrello, which notifies.
        /// </summary>
        string testoCarello = "Aggiungi";
        public string TestoCarrello
        {
            get { return testoCarello; }
            set { testoCarello = value; NotifyPropertyChanged("TestoCarrello"); }
        }

        public int NumeroPagineLibro { get; set; }

        /// <summary>
        /// When positive, this replaces NumeroPagineLibro only in TxtPagineCompilate;
        /// IsLibroCompleto still compares against NumeroPagineLibro.
        /// </summary>
        public int NumeroPagineLibroBK { get; set; }

        public string NomeClienteBRIVOBEX
        {
            get
            {
                return nomeClienteBRIVOBEX;
            }
            set
            {
                nomeClienteBRIVOBEX = value;
                NotifyPropertyChanged("NomeClienteBRIVOBEX");
            }
        }

        public bool RichiediCorrezione { get; set; }

        /// <summary>
        /// Orders from another composer, and any format other than Libro, count as complete. A
        /// Silver book is complete only when compiled pages reach NumeroPagineLibro and
        /// IsCopertinaCompilata is true: 20 of 20 pages without the cover is incomplete, 21 of 20
        /// with the cover is complete.
        /// </summary>
        public bool IsLibroCompleto
        {
            get
            {
                if (this.TypeComposer != CommonData.TipoComposer.Silver)
                {
                    return true;
                }

                if (this.FormatoType != CommonData.TipoFormato.Libro)
                {
                    return true;
                }

                if (NumeroPagineCompilate >= NumeroPagineLibro && IsCopertinaCompilata)
                {
                    return true;
                }

                return false;
            }
        }

        /// <summary>
        /// Label suffix that follows IsLibroCompleto only; the sent state plays no part.
        /// </summary>
        public string LibroCompleto
        {
            get
            {
                if (!IsLibroCompleto)
                {
                    return " (incompleto)";

                }
                else
                {
                    return " (completo)";
                }
            }
        }

        /// <summary>
        /// Incomplete wins over sent, and sent over complete, so a sent order whose
        /// NumeroPagineLibro is later raised above the compiled pages reads as incomplete again.
        /// Each read raises ImgStatoLibro so the icon binding refreshes along with the text.
        /// </summary>
        public string StatoLibro
        {
            get
            {
                NotifyPropertyChanged("ImgStatoLibro");
                
                if (!IsLibroCompleto)
                {
                    return "Incompleto";
                }

                if (Inviato)
                {
                    return "Inviato";
                }

                return "Completo";
            }
        }

        /// <summary>
        /// Uses the same precedence as StatoLibro and returns an icon resource path for each state.
        /// </summary>
        public string ImgStatoLibro
        {
            get
            {
                if (!IsLibroCompleto)
                {
                    return "/TorvoLin;component/Images/MaterialDesign/ic_timelapse_black_24dp_2x.png";

                }

                if (Inviato)
                {
                    return "/TorvoLin;component/Images/MaterialDesign/ic_send_black_24dp_2x.png";

                }

                    return "/TorvoLin;component/Images/MaterialDesign/ic_thumb_up_black_24dp_2x.png";

            }
        }

        /// <summary>
        /// Takes the first five characters of a fresh Guid as a new file name under the miniature
        /// folder of DirectoryBase, and stores it through the PathMiniaturaCopertina setter, which
        /// raises that property's notifications. No file is created. DirectoryBase must not be
        /// null, since Path.Combine rejects null.
        /// </summary>
        public string GeneraPathMiniaturaCopertina()
        {
            this.PathMiniaturaCopertina = Path.Combine(DirectoryBase, "miniature\\Copertina_" + Guid.NewGuid().ToString().Remove(5) + ".jpg");
            return this.PathMiniaturaCopertina;
        }

        public H5FileInfo FileLibro
        {
            get;
            set;
        }

        /// <summary>
        /// Not set by the constructor; getListaFilePerOrdine puts whatever this holds, null
        /// included, first in its list.
        /// </summary>
        public H5FileInfo FileLibroWrk
        {
            get;
            set;
        }

        string _PathMiniaturaCopertina = "";
        /// <summary>
        /// The path is resolved in order. An attached cover order's own stored path comes first,
        /// read from its field so its own fallback is not run. Next comes this order's stored path.
        /// While that is empty, the getter looks for the frame image named in Info.ImgFrame inside
        /// the synced image directory and caches it only once the file exists, so an absent file is
        /// looked up again on the next read.
        /// </summary>
        public string PathMiniaturaCopertina
        {
            get
            {
                if (OrdineCopertina != null && !string.IsNullOrEmpty(OrdineCopertina._PathMiniaturaCopertina))
                {
                    return OrdineCopertina._PathMiniaturaCopertina;
                }
                if (_PathMiniaturaCopertina == "")
                {
                    var p = CommonData.FileTypeInfo.GetDirectory(CommonData.SyncFileType.ftImage, CommonData.TipoFileDownload.TabellaSync);
                    if (!string.IsNullOrEmpty(p) && this.Info != null && this.Info.ImgFrame != null && !string.IsNullOrEmpty(this.Info.ImgFrame.NomeFile))
                    {
                        p = Path.Combine(p, this.Info.ImgFrame.NomeFile);
                        if (File.Exists(p))
                        {
                            _PathMiniaturaCopertina = p;
                            if (PathMiniaturaCopertinaA == "")
                            {
                                PathMiniaturaCopertinaA = p;
                            }

                        }
                    }
                }
                return _PathMiniaturaCopertina;
            }
            set
            {
                // The derived thumbnail paths and IsDrawCopertina are announced as well, since
                // bindings on them show the same cover.
                _PathMiniaturaCopertina = value;
                NotifyPropertyChanged("PathMiniaturaCopertina");
                NotifyPropertyChanged("PathMiniaturaCopertinaA");
                NotifyPropertyChanged("PathMiniaturaCopertinaP");
                NotifyPropertyChanged("IsDrawCopertina"); 
            }
        }

        /// <summary>
        /// Checked on disk at every read; DirectoryBase must be set.
        /// </summary>
        public bool IsDrawCopertina
        {
            get
            {
                return File.Exists(Path.Combine(DirectoryBase, "miniature\\COPP.jpg"));
            }
        }

        bool mostraCopertina = true;
        public bool MostraCopertina
        {
            get
            {
                return mostraCopertina;
            }
            set
            {
                mostraCopertina = value;
                NotifyPropertyChanged("MostraCopertina");
            }
        }

        string _PathMiniaturaCopertinaA = "";
        /// <summary>
        /// With a cover order attached and this order's DirectoryBase non-empty, the path points
        /// into the cover order's folder. Otherwise it points into this order's folder, or is ""
        /// when there is none.
        /// </summary>
        public string PathMiniaturaCopertinaA
        {
            get
            {
                if (OrdineCopertina != null && !String.IsNullOrEmpty(DirectoryBase))
                {
                    return Path.Combine(OrdineCopertina.DirectoryBase, "miniature\\COPA.jpg");
                }
                
                if (!String.IsNullOrEmpty(DirectoryBase))
                {
                    return Path.Combine(DirectoryBase, "miniature\\COPA.jpg");
                }
                
                return "";
            }
            set
            {
                _PathMiniaturaCopertinaA = value;
                NotifyPropertyChanged("PathMiniaturaCopertinaA");
            }
        }

        string _PathMiniaturaCopertinaP = "";
        /// <summary>
        /// An attached cover order takes precedence here without a check on this order's directory,
        /// so that order's DirectoryBase must be set. Otherwise the path is in this order's folder,
        /// or "".
        /// </summary>
        public string PathMiniaturaCopertinaP
        {
            get
            {
                if (OrdineCopertina != null)
                {
                    return Path.Combine(OrdineCopertina.DirectoryBase, "miniature\\COPP.jpg");
                }
                
                if (!String.IsNullOrEmpty(DirectoryBase))
                {
                    return Path.Combine(DirectoryBase, "miniature\\COPP.jpg");
                }
                return "";
            }
            set
            {
                _PathMiniaturaCopertinaP = value;
                NotifyPropertyChanged("PathMiniaturaCopertinaP");
            }
        }

        /// <summary>
        /// Returns "" rather than a path when there is no base directory; getListaFilePerUpload
        /// adds this value as the cover entry either way.
        /// </summary>
        public string PathImmagineCopertina
        {
            get
            {
                if (!string.IsNullOrEmpty(DirectoryBase))
                {
                    return Path.Combine(DirectoryBase, "miniature\\copertina.jpg");
                }
                else
                    return "";
            }
        }

        /// <summary>
        /// ritorna il numero di pagine del libro rimuovendo la prima pagina si edizioni se necessario
        /// </summary>
        /// <returns></returns>
        public int GetNumeroPagineLibroEffettive()
        {
            // Other composers always report one page. For Silver, a first page of type
            // PrimaPaginaEdizioni is not counted, so 40 pages give 39; nothing keeps the result
            // above zero.
            if (this.TypeComposer != CommonData.TipoComposer.Silver)
            {
                return 1;
            }
            int pagine = NumeroPagineLibro;
            if (Info.PosPrimaPagina == PosPrimaPagina.PrimaPaginaEdizioni)
            {
                pagine--;
            }
            return pagine;
        }

        /// <summary>
        /// se true NumeroPagineLibro indica il numero di tema dell'item, risoluzione numero pagine/2 
        /// </summary>
        public bool IsFormatoWeb
        {
            get;
            set;
        }

        /// <summary>
        /// contiene il nidcarrello2 da inserire nel dettaglio ordine 
        /// qualora il carrello sia singolo e non abbia esistenza in ItemInformation.ListaFormatiCarrello() 
        /// Il valore deve essere nodo McartItemInfo.idcart dell'item scelto nel dialogo di conferma
        /// es: bambino biondo vestito verde - scegli la ginnastica modo copertina 2i.jpg
        /// modo copertina 2i.jpg se deve impostare qualora sia selezionata la verssione con nidcart2 591 con idcart 1924
        /// </summary>
        public int FormatoWebIDCarrello2Dett
        {
            get;
            set;
        }

        /// <summary>
        /// Ordini/2010-10-11_14.31.33/
        /// </summary>
        public string DirectoryBase { get; set; }



        /// <summary>
        /// Proprietà che avisa il renderer di utilizzare la chiave di formatoInformation.ItemInformation.McartItem.tema 
        /// di questo ordine per renderizzare il modello xaml
        /// </summary>
        public string TemaSelezionato  { get;set;  }


        /// <summary>
        /// ruota le misure di 90 gradi da widht ad height e viceversa
        /// </summary>
        public bool RuotaMisure
        {
            get;
            set;
        }

        public InfoLoCreamoNoi InfoGeneraliGraphics
        {
            get;
            set;
        }

        /// <summary>
        /// Requires Info and its FormatiCarta list to be non-null.
        /// </summary>
        public bool CambioCarta
        {
            get
            {
                return Info.FormatiCarta.Count > 0;
            }
        }

        string carta = "";
        /// <summary>
        /// Stores the bare paper name and renders it as label text. "Lucida" reads back as " Tipo
        /// Carta: Lucida", "Silk" has its own label, and any other value, empty included, reads as
        /// "". The setter strips the label prefix, so writing back what the getter returned keeps
        /// the stored name; a null value throws.
        /// </summary>
        public string Carta
        {
            get
            {
                if (this.carta == "Silk")
                {
                    return " Tipo Carta: Millepunti";
                }
                else if (this.carta == "Lucida")
                {
                    return " Tipo Carta: Lucida";
                }
                else if (this.carta == "")
                {
                    return "";
                }
                return "";
            }
            set
            {
                carta = value.Replace(" Tipo Carta: ", "");
                NotifyPropertyChanged("Carta");
            }
        }

        public bool IsExportAndClona { get { return true; } }
 
        public bool TrattaComeLibro
        {
            get;
            set;
        }

        public int ThankYouCardMultipli
        {
            get;
            set;
        }

        public int ThankYouCardQta
        {
            get;
            set;
        }

        /// <summary>
        /// se presente contiene il numero del formato da ordinare 9985 Silver 10x10 seta, al momento non supporta apple booke
        /// </summary>
        public int IDFormato
        {
            // Silver reads the id from Info, and every other composer gets the fixed value 11851.
            // The setter writes Info regardless, so for other composers get does not return what
            // was set.
            get
            {
                if (this.TypeComposer == CommonData.TipoComposer.Silver)
                {
                    return Info.IDFormato;
                }
                else
                {
                    return 11851;
                }
            }
            set
            {
                Info.IDFormato = value;
            }
        }

        /// <summary>
        /// piccolo hack per Apple nel caso di carta interna selezionata
        /// </summary>
        public int IDFormatoOrdinabile
        {
            // A paper choice takes precedence. The first FormatiCarta entry whose text starts with
            // the stored bare paper name gives the id: that name and all underscores are removed
            // and the rest is parsed. Example: paper "Lucida" with entry "Lucida_100" gives 100. A
            // remainder that is not a number throws FormatException, and no paper or no match
            // falls back to IDFormato.
            get
            {
                // A null paper is set to "" through the setter, which also raises the Carta
                // notification.
                if (carta == null)
                {
                    Carta = "";
                }

                if (carta != "")
                {
                    var q = Info.FormatiCarta.Where(x => x.ToString().StartsWith(this.carta)).FirstOrDefault();
                    if (q != null)
                    {
                        return Convert.ToInt32(q.ToString().Replace(this.carta, "").Replace("_", ""));
                    }
                }
                return IDFormato;
            }
        }

        public int AnnoCalendario
        {
            get;
            set;
        }

        public string StileCalendario
        {
            get;
            set;
        }

        public int NumeroCopie
        {
            get;
            set;
        }

        public bool HasFaceOffPers
        {
            get;
            set;
        }

        public int IDFaceOffPers
        {
            get;
            set;
        }

        public int IDFInizialiFaceoff
        {
            get;
            set;
        }

        public string ScriptInizialiFaceoff
        {
            get;
            set;
        }

        public bool Inviato
        {
            get
            {
                return this.inviato;
            }
            set
            {
                this.inviato = value;
                NotifyPropertyChanged("Inviato");
                NotifyPropertyChanged("StatoLibro");
            }
        }

        public List<H5FileInfo> Files
        {
            get;
            set;
        }

        public CommonData.ItemInformation Info
        {
            get;
            set;
        }

        /// <summary>
        /// Not serialised. After loading, NodoFormato stays null until it is assigned, so
        /// HasVarieCopertine reports false and CambioFormato throws for non-debug items.
        /// </summary>
        [XmlIgnore]
        public NodoValueFormatoInfo NodoFormato
        {
            get;
            set;
        }

        /// <summary>
        /// Set through AssignCopertina, which also derives IDCopertina and IDDettFormatoCopertina
        /// from it. The node is not serialised, but those ids are.
        /// </summary>
        [XmlIgnore]
        public NodoValueFormatoInfo Copertina
        {
            get;
            set;
        }

        /// <summary>
        /// Numero disegno Copertina
        /// </summary>
        public int IDCopertina
        {
            get;
            set;
        }

        /// <summary>
        /// chiave unica  
        /// </summary>
        public int IDDettFormatoCopertina
        {
            get;
            set;
        }

        public int IDColoreCopertina
        {
            get;
            set;
        }

        public string MaskCopertina
        {
            get;
            set;
        }

        public int IDFIniziali
        {
            get;
            set;
        }

        public string Nome1
        {
            get;
            set;
        }
        public string Nome2
        {
            get;
            set;
        }

        public int IDTipologiaIniziali
        {
            get;
            set;
        }

        public string DescrizioneCopertina
        {
            get;
            set;
        }

        /// <summary>
        /// Builds up to two initials from the first letters of Nome1 and Nome2, each uppercased and
        /// followed by a dot. "anna" and "luca" give "A.L.", Nome2 "luca" alone gives "L.", and no
        /// names give "".
        /// </summary>
        public string InizialiComplete
        {
            get
            {
                string iniziali = "";
                if (!String.IsNullOrEmpty(Nome1))
                {
                    iniziali = Nome1.Substring(0, 1).ToUpper() + ".";
                }

                if (!String.IsNullOrEmpty(Nome2))
                {
                    iniziali = iniziali + Nome2.Substring(0, 1).ToUpper() + ".";
                }

                return iniziali;
            }
        }

        public string ScriptDedica
        {
            get;
            set;
        }

        public int IDFInizialiScatola
        {
            get;
            set;
        }

        public string Nome1Scatola
        {
            get;
            set;
        }
        public string Nome2Scatola
        {
            get;
            set;
        }

        public int IDTipologiaInizialiScatola
        {
            get;
            set;
        }

        /// <summary>
        /// Applies the same rule as InizialiComplete to the box names.
        /// </summary>
        public string InizialiScatolaComplete
        {
            get
            {
                string iniziali = "";
                if (!String.IsNullOrEmpty(Nome1Scatola))
                {
                    iniziali = Nome1Scatola.Substring(0, 1).ToUpper() + ".";
                }

                if (!String.IsNullOrEmpty(Nome2Scatola))
                {
                    iniziali = iniziali + Nome2Scatola.Substring(0, 1).ToUpper() + ".";
                }

                return iniziali;
            }
        }
        
        /// <summary>
        /// chiave Accessori presenti nella copertina
        /// </summary>
        public int IDSubDettordine
        {
            get;
            set;
        }

        /// <summary>
        /// chiave Accossori presenti nella formula del prodotto
        /// </summary>
        public int IDDettordine
        {
            get;
            set;
        }
        public int IDOrdine
        {
            get;
            set;
        }
        
        public bool CancellaFiles
        {
            get;
            set;
        }

        string desTitoloInfo = "";
        public string DesTitoloInfo
        {
            get
            {
                return desTitoloInfo;
            }
            set
            {
                desTitoloInfo = value;
                NotifyPropertyChanged("DesTitoloInfo");
            }
        }

        /// <summary>
        /// Returns false when Info is absent instead of throwing.
        /// </summary>
        public bool IsGadgetWeb
        {
            get
            {
                if (this.Info == null)
                {
                    return false;
                }
                return this.Info.IsGadgetWeb;
            }
        }

        
        
        /// <summary>
        /// Accesso rapido alla configurazioneInformation.xml del formato
        /// </summary>
        NodoValueFormatoInfo valigia;

        /// <summary>
        /// Not serialised; IDValigia and IDColoreValigia carry the choice and are set together with
        /// it by AssignValigia.
        /// </summary>
        [XmlIgnore]
        public NodoValueFormatoInfo Valigia
        {
            get
            {
                return valigia;
            }
            set
            {
                valigia = value;
                NotifyPropertyChanged("Valigia");
            }
        }

        public int IDValigia
        {
            get;
            set;
        }

        public int IDColoreValigia
        {
            get;
            set;
        }

        /// <summary>
        /// Accesso rapido alla configurazioneInformation.xml del formato
        /// </summary>
        NodoValueFormatoInfo cornice;

        /// <summary>
        /// Not serialised; IDCornice and IDColoreCornice carry the choice and are set together with
        /// it by AssignCornice.
        /// </summary>
        [XmlIgnore]
        public NodoValueFormatoInfo Cornice
        {
            get
            {
                return cornice;
            }
            set
            {
                cornice = value;
                NotifyPropertyChanged("Cornice");
            }
        }
        public int IDCornice
        {
            get;
            set;
        }

        public int IDColoreCornice
        {
            get;
            set;
        }
        public int IDVetroSintetico
        {
            get;
            set;
        }
        public int IDSupportoTavolo
        {
            get;
            set;
        }
        /// <summary>
        /// A new two-element array is built on each read, so changing it does not change the order.
        /// </summary>
        public int[] IDCorniceColore
        {
            get
            {
                return new int[] { IDCornice, IDColoreCornice };
            }
        }


        /// <summary>
        /// Accesso rapido alla configurazioneInformation.xml del formato
        /// </summary>
        NodoValueFormatoInfo scatola;
        
        /// <summary>
        /// Not serialised; only IDScatola and IDColoreScatola below are saved.
        /// </summary>
        [XmlIgnore]
        public NodoValueFormatoInfo Scatola
        {
            get
            {
                return scatola;
            }
            set
            {
                scatola = value;
                NotifyPropertyChanged("Scatola");
            }
        }
        
        public int IDScatola
        {
            get;
            set;
        }

        public int IDColoreScatola
        {
            get;
            set;
        }
        #endregion

        #region AssignFunction
        /// <summary>
        /// A non-null node sets IDCopertina from its Formato, and IDDettFormatoCopertina from the
        /// child of that name or 0 when there is none; that child must be a NodoValueInt or the
        /// cast throws. A null node clears the cover ids, colour and node, and clears
        /// DescrizioneCopertina only while a custom cover is attached. The parameters hide the
        /// properties, hence the this. qualifiers.
        /// </summary>
        public void AssignCopertina(NodoValueFormatoInfo Copertina, int IDColoreCopertina)
        {
            if (Copertina != null)
            {
                IDCopertina = Copertina.Formato;
                var q = Copertina.Nodes.FindChildByName("IDDettFormatoCopertina");
                if (q != null)
                {
                    IDDettFormatoCopertina = ((NodoValueInt)q).Valore;
                }
                else
                {
                    IDDettFormatoCopertina = 0;
                }
                this.IDColoreCopertina = IDColoreCopertina;
                this.Copertina = Copertina;
            }
            else
            {
                IDDettFormatoCopertina = 0;
                IDCopertina = 0;
                this.IDColoreCopertina = 0;
                this.Copertina = null;
                if (OrdineCopertinaPersonalizzata != null)
                {
                    DescrizioneCopertina = "";
                }
            }
        }

        /// <summary>
        /// An id of zero or below clears the initials. The names are set to "" rather than null, so
        /// InizialiComplete then returns "".
        /// </summary>
        public void AssignIniziali(int IDFIniziali, string Nome1, string Nome2, int idtipologia)
        {
            if (IDFIniziali > 0)
            {
                this.IDFIniziali = IDFIniziali;
                this.Nome1 = Nome1;
                this.Nome2 = Nome2;
                this.IDTipologiaIniziali = idtipologia;
            }
            else
            {
                this.IDFIniziali = 0;
                this.Nome1 = "";
                this.Nome2 = "";
                this.IDTipologiaIniziali = 0;
            }
        }

        public void AssignDedica(string ScriptDedica)
        {
            this.ScriptDedica = ScriptDedica;

        }

        /// <summary>
        /// Applies the same rule as AssignIniziali to the box initials.
        /// </summary>
        public void AssignInizialiScatola(int IDFIniziali, string Nome1, string Nome2, int idtipologia)
        {
            if (IDFIniziali > 0)
            {
                this.IDFInizialiScatola = IDFIniziali;
                this.Nome1Scatola = Nome1;
                this.Nome2Scatola = Nome2;
                this.IDTipologiaInizialiScatola = idtipologia;
            }
            else
            {
                this.IDFInizialiScatola = 0;
                this.Nome1Scatola = "";
                this.Nome2Scatola = "";
                this.IDTipologiaInizialiScatola = 0;
            }
        }
        
        /// <summary>
        /// A null node clears IDValigia, its colour and the node; otherwise the id comes from the
        /// node's Formato.
        /// </summary>
        public void AssignValigia(NodoValueFormatoInfo Valigia, int IDColoreValigia)
        {
            if (Valigia != null)
            {
                IDValigia = Valigia.Formato;
                this.IDColoreValigia = IDColoreValigia;
                this.Valigia = Valigia;
            }
            else
            {
                IDValigia = 0;
                this.IDColoreValigia = 0;
                this.Valigia = null;
            }
        }

        /// <summary>
        /// Applies the same rule as AssignValigia; IDVetroSintetico and IDSupportoTavolo are left
        /// as they are.
        /// </summary>
        public void AssignCornice(NodoValueFormatoInfo Cornice, int IDColoreCornice)
        {
            if (Cornice != null)
            {
                IDCornice = Cornice.Formato;
                this.IDColoreCornice = IDColoreCornice;
                this.Cornice = Cornice;
            }
            else
            {
                IDCornice = 0;
                this.IDColoreCornice = 0;
                this.Cornice = null;
            }
        }
	        
        /// <summary>
        /// Returns a new list with the working book file first, then the order's files in their
        /// current order.
        /// </summary>
        public List<CommonData.FileTransferInfo> getListaFilePerOrdine()
        {
            List<CommonData.FileTransferInfo> LstFile = new List<CommonData.FileTransferInfo>();

            LstFile.Add(FileLibroWrk);

            foreach (var item in this.Files)
            {
                LstFile.Add(item);
            }
            return LstFile;
        }

        /// <summary>
        /// Keeps only entries typed Immagine; BackupFotoBRIVOBEX iterates this list and points each
        /// entry at its copy.
        /// </summary>
        public List<CommonData.FileTransferInfo> getListaFileImmagini()
        {
            List<CommonData.FileTransferInfo> LstFile = new List<CommonData.FileTransferInfo>();

            
            foreach (var item in this.Files)
            {
                if (item.TipologiaFile == CommonData.TipoFile.Immagine)
                {
                    LstFile.Add(item);    
                }
            }
            return LstFile;
        }

        /// <summary>
        /// Each call appends the thumbnail, cover and front-cover entries, plus the preflight file
        /// when it exists on disk, to Files itself before copying the list. These entries stay in
        /// Files after the call; a later call first drops those an earlier one added.
        /// </summary>
        public List<CommonData.FileTransferInfo> getListaFilePerUpload()
        {
            List<CommonData.FileTransferInfo> lstFile = new List<CommonData.FileTransferInfo>();

            // Dropping the four generated kinds first keeps repeated calls from adding duplicates;
            // entries of those kinds added by other code are dropped too.
            this.Files.RemoveAll(f => f.TipologiaFile == CommonData.TipoFile.Miniature || f.TipologiaFile == CommonData.TipoFile.Copertina || f.TipologiaFile == CommonData.TipoFile.CopertinaAnteriore || f.TipologiaFile == CommonData.TipoFile.PreFlight);

            // Paths are joined by string concatenation with backslashes, so a null DirectoryBase
            // yields paths starting at "\miniature".
            this.Files.Add(new H5FileInfo() { FileName = this.DirectoryBase + "\\miniature\\_min.xps", IDFoto = 0, TipologiaFile = CommonData.TipoFile.Miniature });
            this.Files.Add(new H5FileInfo() { FileName = this.PathImmagineCopertina, IDFoto = 0, TipologiaFile = CommonData.TipoFile.Copertina });
            this.Files.Add(new H5FileInfo() { FileName = this.DirectoryBase + "\\miniature\\COPA.jpg", IDFoto = 0, TipologiaFile = CommonData.TipoFile.CopertinaAnteriore });

            // The preflight entry is added only when the file exists now; the three entries above
            // are added whether or not their files exist.
            string preflight = this.DirectoryBase + "\\preflight.pyxml";
            if (System.IO.File.Exists(preflight))
            {
                this.Files.Add(new H5FileInfo() { FileName = preflight, IDFoto = 0, TipologiaFile = CommonData.TipoFile.PreFlight });
            }

            // The result is a separate list, so adding to or removing from it leaves Files
            // unchanged.
            foreach (var item in this.Files)
            {
                lstFile.Add(item);
            }

            return lstFile;
        }
        #endregion

        #region UnicaIstanzaPocket Instance e Get Pocket
        /// <summary>
        /// La  classe Permma tutti i pocket come se fosse di persone diverse questa soluzione vuole porre rimedio a questo
        /// gestendo un'unica istanza rappresentata dal pocket a cui aggiungere man mano persone differenti
        /// </summary>
        public LibriElement.Pockets LibriPocket
        {
            get;
            set;
        }
        

        #endregion
        

        #region ProprietàPropertyNotification
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Metodo automatico di aggiornamento delle proprietà
        /// </summary>
        /// <param name="strInfo"></param>
        public virtual void NotifyPropertyChanged(string strInfo)
        {
            // Raises nothing when no handler is attached; being virtual, it can be overridden by a
            // derived class.
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(strInfo));
            }
        }

        /// <summary>
        /// Lets callers announce any property by name, including computed ones such as StatoLibro
        /// or MultiImporto that have no setter.
        /// </summary>
        public void AggiornaCampo(string campo)
        {
            this.NotifyPropertyChanged(campo);
        }

        /// <summary>
        /// Read by IsLibroCompleto. Setting it raises no notification, so StatoLibro refreshes only
        /// on another change or through AggiornaCampo.
        /// </summary>
        public bool IsCopertinaCompilata { get; set; }

        public string CopertinaPresenteCompilata { get; set; }

        #endregion

        #region Backup
        /// <summary>
        /// Only photo orders are backed up. The folder name is the sanitised client name followed
        /// by the creation date. An entry already pointing at its copy is not copied again. Each image entry
        /// is pointed at the backup copy afterwards, so the order then refers to the copies.
        /// File.Copy throws if the source file is missing.
        /// </summary>
        public void BackupFotoBRIVOBEX(string nomeCliente)
        {
            if (this.FormatoType == CommonData.TipoFormato.Foto)
            { 
                // The folder name is the client name passed through MakeSafeFilename, a space,
                // then DataCreazione as day, abbreviated month in the current culture, year and
                // hour.minute. Orders for the same client created in the same minute share one
                // folder.
                var DirectoryBackup = Path.Combine(CommonData.ZentazoPath.BRIVOBEXOrdini, CommonData.Utility.MakeSafeFilename(nomeCliente) + " " + DataCreazione.ToString("dd MMM yyyy HH.mm"));
                if (!Directory.Exists(DirectoryBackup))
                {
                    Directory.CreateDirectory(DirectoryBackup);
                }

                foreach (var item in this.getListaFileImmagini())
                {
                    string filename = Path.Combine(DirectoryBackup, Path.GetFileName(item.FileName));
                    // A file of the same name from another source gets a numbered name, so each
                    // photo keeps its own copy; an entry already pointing at its copy keeps it.
                    for (int n = 1; File.Exists(filename) && filename != item.FileName; n++)
                    {
                        // Counts up until a free name turns up: if foto.jpg is taken the copy
                        // becomes foto_1.jpg, then foto_2.jpg.
                        filename = Path.Combine(DirectoryBackup, Path.GetFileNameWithoutExtension(item.FileName) + "_" + n + Path.GetExtension(item.FileName));
                    }
                    // Skips the copy when the target is already the entry's own file, as on a
                    // second backup run.
                    if (!File.Exists(filename))
                    { 
                        File.Copy(item.FileName, filename);
                    }
                    // Points the entry at the backup copy, so later uploads and later runs use the
                    // copy.
                    item.FileName = filename;
                }
            }
        }

        #endregion

        #region PropertySetter/Getter


        /// <summary>
        /// Replacing the whole total also announces MultiImporto, which compares the total with
        /// ImportoDettordine.
        /// </summary>
        public Importo TotaleDettordine
        {
            get { return totaleDettordine; }
            set { totaleDettordine = value; NotifyPropertyChanged("TotaleDettordine"); NotifyPropertyChanged("MultiImporto"); }
        }

        /// <summary>
        /// Replacing an amount object means later visibility, reset and total calls act on the new
        /// instance; values on the old one no longer count.
        /// </summary>
        public Importo ImportoDettordine
        {
            get { return importoDettordine; }
            set { importoDettordine = value; NotifyPropertyChanged("ImportoDettordine"); }
        }

        public Importo ImportoIniziali
        {
            get { return importoIniziali; }
            set { importoIniziali = value; NotifyPropertyChanged("ImportoIniziali"); }
        }

        public Importo ImportoInizialiScatola
        {
            get { return importoInizialiScatola; }
            set { importoInizialiScatola = value; NotifyPropertyChanged("ImportoInizialiScatola"); }
        }
        public Importo ImportoInizialiFaceoff
        {
            get { return importoInizialiFaceoff; }
            set { importoInizialiFaceoff = value; NotifyPropertyChanged("ImportoInizialiFaceoff"); }
        }

        public Importo ImportoCopertinaPersonalizzata
        {
            get { return importoCopertinaPersonalizzata; }
            set { importoCopertinaPersonalizzata = value; NotifyPropertyChanged("ImportoCopertinaPersonalizzata"); }
        }

        public Importo ImportoCopertina
        {
            get { return importoCopertina; }
            set { importoCopertina = value; NotifyPropertyChanged("ImportoCopertina"); }
        }

        public Importo ImportoValigia
        {
            get { return importoValigia; }
            set { importoValigia = value; NotifyPropertyChanged("ImportoValigia"); }
        }

        public Importo ImportoFoil
        {
            get { return importoFoil; }
            set { importoFoil = value; NotifyPropertyChanged("ImportoFoil"); }
        }
        public Importo ImportoCornice
        {
            get { return importoCornice; }
            set { importoCornice = value; NotifyPropertyChanged("ImportoCornice"); }
        }
        public Importo ImportoSupportoTavolo
        {
            get { return importoSupportoTavolo; }
            set { importoSupportoTavolo = value; NotifyPropertyChanged("ImportoSupportoTavolo"); }
        }
        public Importo ImportoVetroSintetico
        {
            get { return importoVetroSintetico; }
            set { importoVetroSintetico = value; NotifyPropertyChanged("ImportoVetroSintetico"); }
        }

        public Importo ImportoFriend
        {
            get { return importoFriend; }
            set { importoFriend = value; NotifyPropertyChanged("ImportoFriend"); }
        }

        public Importo ImportoFaceOff
        {
            get { return importoFaceOff; }
            set { importoFaceOff = value; NotifyPropertyChanged("ImportoFaceOff"); }
        }


        /// <summary>
        /// Returns true whenever the total's ImportoLordo differs from the main detail's. It reads
        /// the fields directly, so it reflects the state left by the last CalcolaImportoGenerale.
        /// </summary>
        public bool MultiImporto
        {
            get
            {
                if (importoDettordine.ImportoLordo != totaleDettordine.ImportoLordo)
                {
                    return true;
                }
                return false;
            }
        }
        #endregion
    }
}
