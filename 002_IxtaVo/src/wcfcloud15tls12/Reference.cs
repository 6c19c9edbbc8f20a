namespace IxtaVo.wcfcloud15tls12 {
    /// <remarks/>
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="PreventivoEsito", Namespace="http://schemas.datacontract.org/2004/07/WcfJalretix")]
    [System.SerializableAttribute()]
    public class PreventivoEsito : object, System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged {
        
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
        
        /// <remarks/>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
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
        
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    /// <remarks/>
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [global::System.Runtime.Serialization.DataContractAttribute(Name="Carrello2Dett", Namespace="http://schemas.datacontract.org/2004/07/WcfJalretix")]
    [global::System.SerializableAttribute()]
    public class Carrello2Dett : object, global::System.Runtime.Serialization.IExtensibleDataObject, global::System.ComponentModel.INotifyPropertyChanged {
        
        [global::System.NonSerializedAttribute()]
        private global::System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private int IDCarrello2DettField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private int IDCarrello2Field;

        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private int IdFotoField;

        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private int NumCopieField;

        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private int iCroppingField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private string ScriptFormatoField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private int NumeroFogliProdottoField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private int IndexPaginaField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private int StatoField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private int SizeFileField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private int iPixelField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private int IdFormatoField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private int TipologiaBoxField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private int tagIdentificativoOrdineField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private string pathFotoField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Nullable<decimal> PrezzoField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Nullable<decimal> PrezzoScontatoField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Nullable<double> ScontoField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private string NomeFileField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Nullable<int> IdAlbumField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Nullable<int> IdPackField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Nullable<int> IdDettPackField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Nullable<short> QualitaField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Nullable<int> IDDettFormatoGadgetsField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Nullable<short> BordiBianchiField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Nullable<int> PixelWidthField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Nullable<int> PixelHeightField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Nullable<int> IDFdglField;
        
        [global::System.ComponentModel.BrowsableAttribute(false)]
        public global::System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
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
        
        [global::System.Runtime.Serialization.DataMemberAttribute(Order=1)]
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
        
        [global::System.Runtime.Serialization.DataMemberAttribute(Order=2)]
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
        
        [global::System.Runtime.Serialization.DataMemberAttribute(Order=3)]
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
        
        [global::System.Runtime.Serialization.DataMemberAttribute(Order=4)]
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
        
        [global::System.Runtime.Serialization.DataMemberAttribute(Order=5)]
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
        
        [global::System.Runtime.Serialization.DataMemberAttribute(Order=6)]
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
        
        [global::System.Runtime.Serialization.DataMemberAttribute(Order=7)]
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
        
        [global::System.Runtime.Serialization.DataMemberAttribute(Order=8)]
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
        
        [global::System.Runtime.Serialization.DataMemberAttribute(Order=9)]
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
        
        [global::System.Runtime.Serialization.DataMemberAttribute(Order=10)]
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
        
        [global::System.Runtime.Serialization.DataMemberAttribute(Order=11)]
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
        
        [global::System.Runtime.Serialization.DataMemberAttribute(Order=12)]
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
        
        [global::System.Runtime.Serialization.DataMemberAttribute(Order=13)]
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
        
        [global::System.Runtime.Serialization.DataMemberAttribute(Order=14)]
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
        
        [global::System.Runtime.Serialization.DataMemberAttribute(Order=15)]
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
        
        [global::System.Runtime.Serialization.DataMemberAttribute(Order=16)]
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
        
        [global::System.Runtime.Serialization.DataMemberAttribute(Order=17)]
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
        
        [global::System.Runtime.Serialization.DataMemberAttribute(Order=18)]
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
        
        [global::System.Runtime.Serialization.DataMemberAttribute(Order=19)]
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
        
        [global::System.Runtime.Serialization.DataMemberAttribute(Order=20)]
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
        
        [global::System.Runtime.Serialization.DataMemberAttribute(Order=21)]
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
        
        [global::System.Runtime.Serialization.DataMemberAttribute(Order=22)]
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
        
        [global::System.Runtime.Serialization.DataMemberAttribute(Order=23)]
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
        
        [global::System.Runtime.Serialization.DataMemberAttribute(Order=24)]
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
        
        [global::System.Runtime.Serialization.DataMemberAttribute(Order=25)]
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
        
        [global::System.Runtime.Serialization.DataMemberAttribute(Order=26)]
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
        
        [global::System.Runtime.Serialization.DataMemberAttribute(Order=27)]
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
        
        /// <remarks/>
        public event global::System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        protected void RaisePropertyChanged(string propertyName) {
            global::System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new global::System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    /// <remarks/>
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [global::System.Runtime.Serialization.DataContractAttribute(Name="AuthInfo", Namespace="http://schemas.datacontract.org/2004/07/WcfJalretix")]
    [global::System.SerializableAttribute()]
    public class AuthInfo : object, global::System.Runtime.Serialization.IExtensibleDataObject, global::System.ComponentModel.INotifyPropertyChanged {
        
        [global::System.NonSerializedAttribute()]
        private global::System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private string CapField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private string CittaField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private string CivicoField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private string CodiceFiscaleField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private string CodiceUnivocoFEField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private string EmailPecField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private string FaxField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private string GsmField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private int IDNazioneField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private int IDUtenteField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private string IndirizzoField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool IsPAField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private string NazioneField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private string NomeUtenteField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private string PartitaIVAField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private string PressoField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private string ProvField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private string TelField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private string emailField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private int iIDUtenteCheckField;
        
        [global::System.ComponentModel.BrowsableAttribute(false)]
        public global::System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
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
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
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
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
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
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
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
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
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
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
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
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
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
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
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
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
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
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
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
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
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
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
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
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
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
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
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
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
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
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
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
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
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
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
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
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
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
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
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
        
        /// <remarks/>
        public event global::System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        protected void RaisePropertyChanged(string propertyName) {
            global::System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new global::System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }

    /// <remarks/>
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [global::System.Runtime.Serialization.DataContractAttribute(Name="EsitoOrdine", Namespace="http://schemas.datacontract.org/2004/07/WcfJalretix")]
    [global::System.SerializableAttribute()]
    public class EsitoOrdine : object, global::System.Runtime.Serialization.IExtensibleDataObject, global::System.ComponentModel.INotifyPropertyChanged {
        
        [global::System.NonSerializedAttribute()]
        private global::System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private int EsitoField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private int IDOrdineField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private string MessaggioErroreField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private string MessaggioErroreWebField;
        
        [global::System.ComponentModel.BrowsableAttribute(false)]
        public global::System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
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
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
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
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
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
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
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
        
        /// <remarks/>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
