namespace IxtaVo.wcfcloud70tls12 {
    using System.Runtime.Serialization;
    using System;
    
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="PreventivoEsito", Namespace="http://schemas.datacontract.org/2004/07/WcfJalretix")]
    [System.SerializableAttribute()]
    public partial class PreventivoEsito : object, System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged {
        
        [System.NonSerializedAttribute()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int CodiceEsitoPromoField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private double CreditoPrepagatoField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.DateTime DataScadenzaPrepagatoField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string DescEsitoPromoField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string EsitoField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string FormatiPreventivoField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int IDTipoSpeseSpedizioneField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private double ImportoField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private double PrezzoNoScontoField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private double PrezzoSiScontoField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private double SpeseSpedizField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private double TotRimborsoField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private double TotScontoField;
        
        [global::System.ComponentModel.BrowsableAttribute(false)]
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int CodiceEsitoPromo {
            get {
                return this.CodiceEsitoPromoField;
            }
            set {
                if ((this.CodiceEsitoPromoField.Equals(value) != true)) {
                    this.CodiceEsitoPromoField = value;
                    this.RaisePropertyChanged("CodiceEsitoPromo");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public double CreditoPrepagato {
            get {
                return this.CreditoPrepagatoField;
            }
            set {
                if ((this.CreditoPrepagatoField.Equals(value) != true)) {
                    this.CreditoPrepagatoField = value;
                    this.RaisePropertyChanged("CreditoPrepagato");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.DateTime DataScadenzaPrepagato {
            get {
                return this.DataScadenzaPrepagatoField;
            }
            set {
                if ((this.DataScadenzaPrepagatoField.Equals(value) != true)) {
                    this.DataScadenzaPrepagatoField = value;
                    this.RaisePropertyChanged("DataScadenzaPrepagato");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string DescEsitoPromo {
            get {
                return this.DescEsitoPromoField;
            }
            set {
                if ((object.ReferenceEquals(this.DescEsitoPromoField, value) != true)) {
                    this.DescEsitoPromoField = value;
                    this.RaisePropertyChanged("DescEsitoPromo");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Esito {
            get {
                return this.EsitoField;
            }
            set {
                if ((object.ReferenceEquals(this.EsitoField, value) != true)) {
                    this.EsitoField = value;
                    this.RaisePropertyChanged("Esito");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string FormatiPreventivo {
            get {
                return this.FormatiPreventivoField;
            }
            set {
                if ((object.ReferenceEquals(this.FormatiPreventivoField, value) != true)) {
                    this.FormatiPreventivoField = value;
                    this.RaisePropertyChanged("FormatiPreventivo");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int IDTipoSpeseSpedizione {
            get {
                return this.IDTipoSpeseSpedizioneField;
            }
            set {
                if ((this.IDTipoSpeseSpedizioneField.Equals(value) != true)) {
                    this.IDTipoSpeseSpedizioneField = value;
                    this.RaisePropertyChanged("IDTipoSpeseSpedizione");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public double Importo {
            get {
                return this.ImportoField;
            }
            set {
                if ((this.ImportoField.Equals(value) != true)) {
                    this.ImportoField = value;
                    this.RaisePropertyChanged("Importo");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public double PrezzoNoSconto {
            get {
                return this.PrezzoNoScontoField;
            }
            set {
                if ((this.PrezzoNoScontoField.Equals(value) != true)) {
                    this.PrezzoNoScontoField = value;
                    this.RaisePropertyChanged("PrezzoNoSconto");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public double PrezzoSiSconto {
            get {
                return this.PrezzoSiScontoField;
            }
            set {
                if ((this.PrezzoSiScontoField.Equals(value) != true)) {
                    this.PrezzoSiScontoField = value;
                    this.RaisePropertyChanged("PrezzoSiSconto");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public double SpeseSpediz {
            get {
                return this.SpeseSpedizField;
            }
            set {
                if ((this.SpeseSpedizField.Equals(value) != true)) {
                    this.SpeseSpedizField = value;
                    this.RaisePropertyChanged("SpeseSpediz");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public double TotRimborso {
            get {
                return this.TotRimborsoField;
            }
            set {
                if ((this.TotRimborsoField.Equals(value) != true)) {
                    this.TotRimborsoField = value;
                    this.RaisePropertyChanged("TotRimborso");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public double TotSconto {
            get {
                return this.TotScontoField;
            }
            set {
                if ((this.TotScontoField.Equals(value) != true)) {
                    this.TotScontoField = value;
                    this.RaisePropertyChanged("TotSconto");
                }
            }
        }
        
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="Carrello2Dett", Namespace="http://schemas.datacontract.org/2004/07/WcfJalretix")]
    [System.SerializableAttribute()]
    public partial class Carrello2Dett : object, System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged {
        
        [System.NonSerializedAttribute()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int IDCarrello2DettField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int IDCarrello2Field;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int IdFotoField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int NumCopieField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int iCroppingField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string ScriptFormatoField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int NumeroFogliProdottoField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int IndexPaginaField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int StatoField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int SizeFileField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int iPixelField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int IdFormatoField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int TipologiaBoxField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int tagIdentificativoOrdineField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string pathFotoField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Nullable<decimal> PrezzoField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Nullable<decimal> PrezzoScontatoField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Nullable<double> ScontoField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string NomeFileField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Nullable<int> IdAlbumField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Nullable<int> IdPackField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Nullable<int> IdDettPackField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Nullable<short> QualitaField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Nullable<int> IDDettFormatoGadgetsField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Nullable<short> BordiBianchiField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Nullable<int> PixelWidthField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Nullable<int> PixelHeightField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Nullable<int> IDFdglField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Nullable<int> ParentField;
        
        [global::System.ComponentModel.BrowsableAttribute(false)]
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int IDCarrello2Dett {
            get {
                return this.IDCarrello2DettField;
            }
            set {
                if ((this.IDCarrello2DettField.Equals(value) != true)) {
                    this.IDCarrello2DettField = value;
                    this.RaisePropertyChanged("IDCarrello2Dett");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=1)]
        public int IDCarrello2 {
            get {
                return this.IDCarrello2Field;
            }
            set {
                if ((this.IDCarrello2Field.Equals(value) != true)) {
                    this.IDCarrello2Field = value;
                    this.RaisePropertyChanged("IDCarrello2");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=2)]
        public int IdFoto {
            get {
                return this.IdFotoField;
            }
            set {
                if ((this.IdFotoField.Equals(value) != true)) {
                    this.IdFotoField = value;
                    this.RaisePropertyChanged("IdFoto");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=3)]
        public int NumCopie {
            get {
                return this.NumCopieField;
            }
            set {
                if ((this.NumCopieField.Equals(value) != true)) {
                    this.NumCopieField = value;
                    this.RaisePropertyChanged("NumCopie");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=4)]
        public int iCropping {
            get {
                return this.iCroppingField;
            }
            set {
                if ((this.iCroppingField.Equals(value) != true)) {
                    this.iCroppingField = value;
                    this.RaisePropertyChanged("iCropping");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=5)]
        public string ScriptFormato {
            get {
                return this.ScriptFormatoField;
            }
            set {
                if ((object.ReferenceEquals(this.ScriptFormatoField, value) != true)) {
                    this.ScriptFormatoField = value;
                    this.RaisePropertyChanged("ScriptFormato");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=6)]
        public int NumeroFogliProdotto {
            get {
                return this.NumeroFogliProdottoField;
            }
            set {
                if ((this.NumeroFogliProdottoField.Equals(value) != true)) {
                    this.NumeroFogliProdottoField = value;
                    this.RaisePropertyChanged("NumeroFogliProdotto");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=7)]
        public int IndexPagina {
            get {
                return this.IndexPaginaField;
            }
            set {
                if ((this.IndexPaginaField.Equals(value) != true)) {
                    this.IndexPaginaField = value;
                    this.RaisePropertyChanged("IndexPagina");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=8)]
        public int Stato {
            get {
                return this.StatoField;
            }
            set {
                if ((this.StatoField.Equals(value) != true)) {
                    this.StatoField = value;
                    this.RaisePropertyChanged("Stato");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=9)]
        public int SizeFile {
            get {
                return this.SizeFileField;
            }
            set {
                if ((this.SizeFileField.Equals(value) != true)) {
                    this.SizeFileField = value;
                    this.RaisePropertyChanged("SizeFile");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=10)]
        public int iPixel {
            get {
                return this.iPixelField;
            }
            set {
                if ((this.iPixelField.Equals(value) != true)) {
                    this.iPixelField = value;
                    this.RaisePropertyChanged("iPixel");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=11)]
        public int IdFormato {
            get {
                return this.IdFormatoField;
            }
            set {
                if ((this.IdFormatoField.Equals(value) != true)) {
                    this.IdFormatoField = value;
                    this.RaisePropertyChanged("IdFormato");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=12)]
        public int TipologiaBox {
            get {
                return this.TipologiaBoxField;
            }
            set {
                if ((this.TipologiaBoxField.Equals(value) != true)) {
                    this.TipologiaBoxField = value;
                    this.RaisePropertyChanged("TipologiaBox");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=13)]
        public int tagIdentificativoOrdine {
            get {
                return this.tagIdentificativoOrdineField;
            }
            set {
                if ((this.tagIdentificativoOrdineField.Equals(value) != true)) {
                    this.tagIdentificativoOrdineField = value;
                    this.RaisePropertyChanged("tagIdentificativoOrdine");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=14)]
        public string pathFoto {
            get {
                return this.pathFotoField;
            }
            set {
                if ((object.ReferenceEquals(this.pathFotoField, value) != true)) {
                    this.pathFotoField = value;
                    this.RaisePropertyChanged("pathFoto");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=15)]
        public System.Nullable<decimal> Prezzo {
            get {
                return this.PrezzoField;
            }
            set {
                if ((this.PrezzoField.Equals(value) != true)) {
                    this.PrezzoField = value;
                    this.RaisePropertyChanged("Prezzo");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=16)]
        public System.Nullable<decimal> PrezzoScontato {
            get {
                return this.PrezzoScontatoField;
            }
            set {
                if ((this.PrezzoScontatoField.Equals(value) != true)) {
                    this.PrezzoScontatoField = value;
                    this.RaisePropertyChanged("PrezzoScontato");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=17)]
        public System.Nullable<double> Sconto {
            get {
                return this.ScontoField;
            }
            set {
                if ((this.ScontoField.Equals(value) != true)) {
                    this.ScontoField = value;
                    this.RaisePropertyChanged("Sconto");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=18)]
        public string NomeFile {
            get {
                return this.NomeFileField;
            }
            set {
                if ((object.ReferenceEquals(this.NomeFileField, value) != true)) {
                    this.NomeFileField = value;
                    this.RaisePropertyChanged("NomeFile");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=19)]
        public System.Nullable<int> IdAlbum {
            get {
                return this.IdAlbumField;
            }
            set {
                if ((this.IdAlbumField.Equals(value) != true)) {
                    this.IdAlbumField = value;
                    this.RaisePropertyChanged("IdAlbum");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=20)]
        public System.Nullable<int> IdPack {
            get {
                return this.IdPackField;
            }
            set {
                if ((this.IdPackField.Equals(value) != true)) {
                    this.IdPackField = value;
                    this.RaisePropertyChanged("IdPack");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=21)]
        public System.Nullable<int> IdDettPack {
            get {
                return this.IdDettPackField;
            }
            set {
                if ((this.IdDettPackField.Equals(value) != true)) {
                    this.IdDettPackField = value;
                    this.RaisePropertyChanged("IdDettPack");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=22)]
        public System.Nullable<short> Qualita {
            get {
                return this.QualitaField;
            }
            set {
                if ((this.QualitaField.Equals(value) != true)) {
                    this.QualitaField = value;
                    this.RaisePropertyChanged("Qualita");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=23)]
        public System.Nullable<int> IDDettFormatoGadgets {
            get {
                return this.IDDettFormatoGadgetsField;
            }
            set {
                if ((this.IDDettFormatoGadgetsField.Equals(value) != true)) {
                    this.IDDettFormatoGadgetsField = value;
                    this.RaisePropertyChanged("IDDettFormatoGadgets");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=24)]
        public System.Nullable<short> BordiBianchi {
            get {
                return this.BordiBianchiField;
            }
            set {
                if ((this.BordiBianchiField.Equals(value) != true)) {
                    this.BordiBianchiField = value;
                    this.RaisePropertyChanged("BordiBianchi");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=25)]
        public System.Nullable<int> PixelWidth {
            get {
                return this.PixelWidthField;
            }
            set {
                if ((this.PixelWidthField.Equals(value) != true)) {
                    this.PixelWidthField = value;
                    this.RaisePropertyChanged("PixelWidth");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=26)]
        public System.Nullable<int> PixelHeight {
            get {
                return this.PixelHeightField;
            }
            set {
                if ((this.PixelHeightField.Equals(value) != true)) {
                    this.PixelHeightField = value;
                    this.RaisePropertyChanged("PixelHeight");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=27)]
        public System.Nullable<int> IDFdgl {
            get {
                return this.IDFdglField;
            }
            set {
                if ((this.IDFdglField.Equals(value) != true)) {
                    this.IDFdglField = value;
                    this.RaisePropertyChanged("IDFdgl");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=28)]
        public System.Nullable<int> Parent {
            get {
                return this.ParentField;
            }
            set {
                if ((this.ParentField.Equals(value) != true)) {
                    this.ParentField = value;
                    this.RaisePropertyChanged("Parent");
                }
            }
        }
        
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="AuthInfo", Namespace="http://schemas.datacontract.org/2004/07/WcfJalretix")]
    [System.SerializableAttribute()]
    public partial class AuthInfo : object, System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged {
        
        [System.NonSerializedAttribute()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string CapField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string CittaField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string CivicoField;

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string CodiceFiscaleField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string CodiceUnivocoFEField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string EmailGoogleField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string EmailPecField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string FaxField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string GsmField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int IDNazioneField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int IDUtenteField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string IndirizzoField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool IsPAField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string NazioneField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string NomeUtenteField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string PartitaIVAField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string PressoField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string ProvField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string TelField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string emailField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int iIDUtenteCheckField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int iTipologiaUtenteField;
        
        [global::System.ComponentModel.BrowsableAttribute(false)]
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Cap {
            get {
                return this.CapField;
            }
            set {
                if ((object.ReferenceEquals(this.CapField, value) != true)) {
                    this.CapField = value;
                    this.RaisePropertyChanged("Cap");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Citta {
            get {
                return this.CittaField;
            }
            set {
                if ((object.ReferenceEquals(this.CittaField, value) != true)) {
                    this.CittaField = value;
                    this.RaisePropertyChanged("Citta");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Civico {
            get {
                return this.CivicoField;
            }
            set {
                if ((object.ReferenceEquals(this.CivicoField, value) != true)) {
                    this.CivicoField = value;
                    this.RaisePropertyChanged("Civico");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string CodiceFiscale {
            get {
                return this.CodiceFiscaleField;
            }
            set {
                if ((object.ReferenceEquals(this.CodiceFiscaleField, value) != true)) {
                    this.CodiceFiscaleField = value;
                    this.RaisePropertyChanged("CodiceFiscale");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string CodiceUnivocoFE {
            get {
                return this.CodiceUnivocoFEField;
            }
            set {
                if ((object.ReferenceEquals(this.CodiceUnivocoFEField, value) != true)) {
                    this.CodiceUnivocoFEField = value;
                    this.RaisePropertyChanged("CodiceUnivocoFE");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string EmailGoogle {
            get {
                return this.EmailGoogleField;
            }
            set {
                if ((object.ReferenceEquals(this.EmailGoogleField, value) != true)) {
                    this.EmailGoogleField = value;
                    this.RaisePropertyChanged("EmailGoogle");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string EmailPec {
            get {
                return this.EmailPecField;
            }
            set {
                if ((object.ReferenceEquals(this.EmailPecField, value) != true)) {
                    this.EmailPecField = value;
                    this.RaisePropertyChanged("EmailPec");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Fax {
            get {
                return this.FaxField;
            }
            set {
                if ((object.ReferenceEquals(this.FaxField, value) != true)) {
                    this.FaxField = value;
                    this.RaisePropertyChanged("Fax");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Gsm {
            get {
                return this.GsmField;
            }
            set {
                if ((object.ReferenceEquals(this.GsmField, value) != true)) {
                    this.GsmField = value;
                    this.RaisePropertyChanged("Gsm");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int IDNazione {
            get {
                return this.IDNazioneField;
            }
            set {
                if ((this.IDNazioneField.Equals(value) != true)) {
                    this.IDNazioneField = value;
                    this.RaisePropertyChanged("IDNazione");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int IDUtente {
            get {
                return this.IDUtenteField;
            }
            set {
                if ((this.IDUtenteField.Equals(value) != true)) {
                    this.IDUtenteField = value;
                    this.RaisePropertyChanged("IDUtente");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Indirizzo {
            get {
                return this.IndirizzoField;
            }
            set {
                if ((object.ReferenceEquals(this.IndirizzoField, value) != true)) {
                    this.IndirizzoField = value;
                    this.RaisePropertyChanged("Indirizzo");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool IsPA {
            get {
                return this.IsPAField;
            }
            set {
                if ((this.IsPAField.Equals(value) != true)) {
                    this.IsPAField = value;
                    this.RaisePropertyChanged("IsPA");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Nazione {
            get {
                return this.NazioneField;
            }
            set {
                if ((object.ReferenceEquals(this.NazioneField, value) != true)) {
                    this.NazioneField = value;
                    this.RaisePropertyChanged("Nazione");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string NomeUtente {
            get {
                return this.NomeUtenteField;
            }
            set {
                if ((object.ReferenceEquals(this.NomeUtenteField, value) != true)) {
                    this.NomeUtenteField = value;
                    this.RaisePropertyChanged("NomeUtente");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string PartitaIVA {
            get {
                return this.PartitaIVAField;
            }
            set {
                if ((object.ReferenceEquals(this.PartitaIVAField, value) != true)) {
                    this.PartitaIVAField = value;
                    this.RaisePropertyChanged("PartitaIVA");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Presso {
            get {
                return this.PressoField;
            }
            set {
                if ((object.ReferenceEquals(this.PressoField, value) != true)) {
                    this.PressoField = value;
                    this.RaisePropertyChanged("Presso");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Prov {
            get {
                return this.ProvField;
            }
            set {
                if ((object.ReferenceEquals(this.ProvField, value) != true)) {
                    this.ProvField = value;
                    this.RaisePropertyChanged("Prov");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Tel {
            get {
                return this.TelField;
            }
            set {
                if ((object.ReferenceEquals(this.TelField, value) != true)) {
                    this.TelField = value;
                    this.RaisePropertyChanged("Tel");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string email {
            get {
                return this.emailField;
            }
            set {
                if ((object.ReferenceEquals(this.emailField, value) != true)) {
                    this.emailField = value;
                    this.RaisePropertyChanged("email");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int iIDUtenteCheck {
            get {
                return this.iIDUtenteCheckField;
            }
            set {
                if ((this.iIDUtenteCheckField.Equals(value) != true)) {
                    this.iIDUtenteCheckField = value;
                    this.RaisePropertyChanged("iIDUtenteCheck");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int iTipologiaUtente {
            get {
                return this.iTipologiaUtenteField;
            }
            set {
                if ((this.iTipologiaUtenteField.Equals(value) != true)) {
                    this.iTipologiaUtenteField = value;
                    this.RaisePropertyChanged("iTipologiaUtente");
                }
            }
        }
        
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="EsitoOrdine", Namespace="http://schemas.datacontract.org/2004/07/WcfJalretix")]
    [System.SerializableAttribute()]
    public partial class EsitoOrdine : object, System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged {
        
        [System.NonSerializedAttribute()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int EsitoField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int IDOrdineField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string MessaggioErroreField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string MessaggioErroreWebField;
        
        [global::System.ComponentModel.BrowsableAttribute(false)]
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int Esito {
            get {
                return this.EsitoField;
            }
            set {
                if ((this.EsitoField.Equals(value) != true)) {
                    this.EsitoField = value;
                    this.RaisePropertyChanged("Esito");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int IDOrdine {
            get {
                return this.IDOrdineField;
            }
            set {
                if ((this.IDOrdineField.Equals(value) != true)) {
                    this.IDOrdineField = value;
                    this.RaisePropertyChanged("IDOrdine");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string MessaggioErrore {
            get {
                return this.MessaggioErroreField;
            }
            set {
                if ((object.ReferenceEquals(this.MessaggioErroreField, value) != true)) {
                    this.MessaggioErroreField = value;
                    this.RaisePropertyChanged("MessaggioErrore");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string MessaggioErroreWeb {
            get {
                return this.MessaggioErroreWebField;
            }
            set {
                if ((object.ReferenceEquals(this.MessaggioErroreWebField, value) != true)) {
                    this.MessaggioErroreWebField = value;
                    this.RaisePropertyChanged("MessaggioErroreWeb");
                }
            }
        }
        
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
