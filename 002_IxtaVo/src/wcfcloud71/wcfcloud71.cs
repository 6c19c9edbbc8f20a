namespace IxtaVo.wcfcloud71 {
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="PreventivoEsito", Namespace="http://schemas.datacontract.org/2004/07/WcfJalretix")]
    [System.SerializableAttribute()]
    public partial class PreventivoEsito : System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged {
        
        [System.NonSerializedAttribute()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int codiceEsitoPromoField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private double creditoPrepagatoField;

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.DateTime dataScadenzaPrepagatoField;

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string descEsitoPromoField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string esitoField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string formatiPreventivoField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int iDTipoSpeseSpedizioneField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private double importoField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private double prezzoNoScontoField;

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private double prezzoSiScontoField;

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private double speseSpedizField;

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private double totRimborsoField;

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private double totScontoField;
        
        [System.ComponentModel.BrowsableAttribute(false)]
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
                return this.codiceEsitoPromoField;
            }
            set {
                if ((this.codiceEsitoPromoField.Equals(value) != true)) {
                    this.codiceEsitoPromoField = value;
                    this.RaisePropertyChanged("CodiceEsitoPromo");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public double CreditoPrepagato {
            get {
                return this.creditoPrepagatoField;
            }
            set {
                if ((this.creditoPrepagatoField.Equals(value) != true)) {
                    this.creditoPrepagatoField = value;
                    this.RaisePropertyChanged("CreditoPrepagato");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.DateTime DataScadenzaPrepagato {
            get {
                return this.dataScadenzaPrepagatoField;
            }
            set {
                if ((this.dataScadenzaPrepagatoField.Equals(value) != true)) {
                    this.dataScadenzaPrepagatoField = value;
                    this.RaisePropertyChanged("DataScadenzaPrepagato");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string DescEsitoPromo {
            get {
                return this.descEsitoPromoField;
            }
            set {
                if ((object.ReferenceEquals(this.descEsitoPromoField, value) != true)) {
                    this.descEsitoPromoField = value;
                    this.RaisePropertyChanged("DescEsitoPromo");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Esito {
            get {
                return this.esitoField;
            }
            set {
                if ((object.ReferenceEquals(this.esitoField, value) != true)) {
                    this.esitoField = value;
                    this.RaisePropertyChanged("Esito");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string FormatiPreventivo {
            get {
                return this.formatiPreventivoField;
            }
            set {
                if ((object.ReferenceEquals(this.formatiPreventivoField, value) != true)) {
                    this.formatiPreventivoField = value;
                    this.RaisePropertyChanged("FormatiPreventivo");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int IDTipoSpeseSpedizione {
            get {
                return this.iDTipoSpeseSpedizioneField;
            }
            set {
                if ((this.iDTipoSpeseSpedizioneField.Equals(value) != true)) {
                    this.iDTipoSpeseSpedizioneField = value;
                    this.RaisePropertyChanged("IDTipoSpeseSpedizione");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public double Importo {
            get {
                return this.importoField;
            }
            set {
                if ((this.importoField.Equals(value) != true)) {
                    this.importoField = value;
                    this.RaisePropertyChanged("Importo");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public double PrezzoNoSconto {
            get {
                return this.prezzoNoScontoField;
            }
            set {
                if ((this.prezzoNoScontoField.Equals(value) != true)) {
                    this.prezzoNoScontoField = value;
                    this.RaisePropertyChanged("PrezzoNoSconto");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public double PrezzoSiSconto {
            get {
                return this.prezzoSiScontoField;
            }
            set {
                if ((this.prezzoSiScontoField.Equals(value) != true)) {
                    this.prezzoSiScontoField = value;
                    this.RaisePropertyChanged("PrezzoSiSconto");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public double SpeseSpediz {
            get {
                return this.speseSpedizField;
            }
            set {
                if ((this.speseSpedizField.Equals(value) != true)) {
                    this.speseSpedizField = value;
                    this.RaisePropertyChanged("SpeseSpediz");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public double TotRimborso {
            get {
                return this.totRimborsoField;
            }
            set {
                if ((this.totRimborsoField.Equals(value) != true)) {
                    this.totRimborsoField = value;
                    this.RaisePropertyChanged("TotRimborso");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public double TotSconto {
            get {
                return this.totScontoField;
            }
            set {
                if ((this.totScontoField.Equals(value) != true)) {
                    this.totScontoField = value;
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
    public partial class Carrello2Dett : System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged {
        
        [System.NonSerializedAttribute()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int iDCarrello2DettField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int iDCarrello2Field;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int idFotoField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int numCopieField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int iCroppingField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string scriptFormatoField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int numeroFogliProdottoField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int indexPaginaField;

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int statoField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int sizeFileField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int iPixelField;

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int idFormatoField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int tipologiaBoxField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int tagIdentificativoOrdineField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string pathFotoField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Nullable<decimal> prezzoField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Nullable<decimal> prezzoScontatoField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Nullable<double> scontoField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string nomeFileField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Nullable<int> idAlbumField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Nullable<int> idPackField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Nullable<int> idDettPackField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Nullable<short> qualitaField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Nullable<int> iDDettFormatoGadgetsField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Nullable<short> bordiBianchiField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Nullable<int> pixelWidthField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Nullable<int> pixelHeightField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Nullable<int> iDFdglField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Nullable<int> parentField;
        
        [System.ComponentModel.BrowsableAttribute(false)]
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
                return this.iDCarrello2DettField;
            }
            set {
                if ((this.iDCarrello2DettField.Equals(value) != true)) {
                    this.iDCarrello2DettField = value;
                    this.RaisePropertyChanged("IDCarrello2Dett");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=1)]
        public int IDCarrello2 {
            get {
                return this.iDCarrello2Field;
            }
            set {
                if ((this.iDCarrello2Field.Equals(value) != true)) {
                    this.iDCarrello2Field = value;
                    this.RaisePropertyChanged("IDCarrello2");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=2)]
        public int IdFoto {
            get {
                return this.idFotoField;
            }
            set {
                if ((this.idFotoField.Equals(value) != true)) {
                    this.idFotoField = value;
                    this.RaisePropertyChanged("IdFoto");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=3)]
        public int NumCopie {
            get {
                return this.numCopieField;
            }
            set {
                if ((this.numCopieField.Equals(value) != true)) {
                    this.numCopieField = value;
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
                return this.scriptFormatoField;
            }
            set {
                if ((object.ReferenceEquals(this.scriptFormatoField, value) != true)) {
                    this.scriptFormatoField = value;
                    this.RaisePropertyChanged("ScriptFormato");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=6)]
        public int NumeroFogliProdotto {
            get {
                return this.numeroFogliProdottoField;
            }
            set {
                if ((this.numeroFogliProdottoField.Equals(value) != true)) {
                    this.numeroFogliProdottoField = value;
                    this.RaisePropertyChanged("NumeroFogliProdotto");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=7)]
        public int IndexPagina {
            get {
                return this.indexPaginaField;
            }
            set {
                if ((this.indexPaginaField.Equals(value) != true)) {
                    this.indexPaginaField = value;
                    this.RaisePropertyChanged("IndexPagina");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=8)]
        public int Stato {
            get {
                return this.statoField;
            }
            set {
                if ((this.statoField.Equals(value) != true)) {
                    this.statoField = value;
                    this.RaisePropertyChanged("Stato");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=9)]
        public int SizeFile {
            get {
                return this.sizeFileField;
            }
            set {
                if ((this.sizeFileField.Equals(value) != true)) {
                    this.sizeFileField = value;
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
                return this.idFormatoField;
            }
            set {
                if ((this.idFormatoField.Equals(value) != true)) {
                    this.idFormatoField = value;
                    this.RaisePropertyChanged("IdFormato");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=12)]
        public int TipologiaBox {
            get {
                return this.tipologiaBoxField;
            }
            set {
                if ((this.tipologiaBoxField.Equals(value) != true)) {
                    this.tipologiaBoxField = value;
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
                return this.prezzoField;
            }
            set {
                if ((this.prezzoField.Equals(value) != true)) {
                    this.prezzoField = value;
                    this.RaisePropertyChanged("Prezzo");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=16)]
        public System.Nullable<decimal> PrezzoScontato {
            get {
                return this.prezzoScontatoField;
            }
            set {
                if ((this.prezzoScontatoField.Equals(value) != true)) {
                    this.prezzoScontatoField = value;
                    this.RaisePropertyChanged("PrezzoScontato");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=17)]
        public System.Nullable<double> Sconto {
            get {
                return this.scontoField;
            }
            set {
                if ((this.scontoField.Equals(value) != true)) {
                    this.scontoField = value;
                    this.RaisePropertyChanged("Sconto");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=18)]
        public string NomeFile {
            get {
                return this.nomeFileField;
            }
            set {
                if ((object.ReferenceEquals(this.nomeFileField, value) != true)) {
                    this.nomeFileField = value;
                    this.RaisePropertyChanged("NomeFile");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=19)]
        public System.Nullable<int> IdAlbum {
            get {
                return this.idAlbumField;
            }
            set {
                if ((this.idAlbumField.Equals(value) != true)) {
                    this.idAlbumField = value;
                    this.RaisePropertyChanged("IdAlbum");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=20)]
        public System.Nullable<int> IdPack {
            get {
                return this.idPackField;
            }
            set {
                if ((this.idPackField.Equals(value) != true)) {
                    this.idPackField = value;
                    this.RaisePropertyChanged("IdPack");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=21)]
        public System.Nullable<int> IdDettPack {
            get {
                return this.idDettPackField;
            }
            set {
                if ((this.idDettPackField.Equals(value) != true)) {
                    this.idDettPackField = value;
                    this.RaisePropertyChanged("IdDettPack");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=22)]
        public System.Nullable<short> Qualita {
            get {
                return this.qualitaField;
            }
            set {
                if ((this.qualitaField.Equals(value) != true)) {
                    this.qualitaField = value;
                    this.RaisePropertyChanged("Qualita");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=23)]
        public System.Nullable<int> IDDettFormatoGadgets {
            get {
                return this.iDDettFormatoGadgetsField;
            }
            set {
                if ((this.iDDettFormatoGadgetsField.Equals(value) != true)) {
                    this.iDDettFormatoGadgetsField = value;
                    this.RaisePropertyChanged("IDDettFormatoGadgets");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=24)]
        public System.Nullable<short> BordiBianchi {
            get {
                return this.bordiBianchiField;
            }
            set {
                if ((this.bordiBianchiField.Equals(value) != true)) {
                    this.bordiBianchiField = value;
                    this.RaisePropertyChanged("BordiBianchi");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=25)]
        public System.Nullable<int> PixelWidth {
            get {
                return this.pixelWidthField;
            }
            set {
                if ((this.pixelWidthField.Equals(value) != true)) {
                    this.pixelWidthField = value;
                    this.RaisePropertyChanged("PixelWidth");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=26)]
        public System.Nullable<int> PixelHeight {
            get {
                return this.pixelHeightField;
            }
            set {
                if ((this.pixelHeightField.Equals(value) != true)) {
                    this.pixelHeightField = value;
                    this.RaisePropertyChanged("PixelHeight");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=27)]
        public System.Nullable<int> IDFdgl {
            get {
                return this.iDFdglField;
            }
            set {
                if ((this.iDFdglField.Equals(value) != true)) {
                    this.iDFdglField = value;
                    this.RaisePropertyChanged("IDFdgl");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=28)]
        public System.Nullable<int> Parent {
            get {
                return this.parentField;
            }
            set {
                if ((this.parentField.Equals(value) != true)) {
                    this.parentField = value;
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
    public partial class AuthInfo : System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged {
        
        [System.NonSerializedAttribute()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string capField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string cittaField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string civicoField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string codiceFiscaleField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string codiceUnivocoFEField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string emailGoogleField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string emailPecField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string faxField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string gsmField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int iDNazioneField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int iDUtenteField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string indirizzoField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool isPAField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string nazioneField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string nomeUtenteField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string partitaIVAField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string pressoField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string provField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string telField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string emailField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int iIDUtenteCheckField;

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int iTipologiaUtenteField;
        
        [System.ComponentModel.BrowsableAttribute(false)]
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
                return this.capField;
            }
            set {
                if ((object.ReferenceEquals(this.capField, value) != true)) {
                    this.capField = value;
                    this.RaisePropertyChanged("Cap");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Citta {
            get {
                return this.cittaField;
            }
            set {
                if ((object.ReferenceEquals(this.cittaField, value) != true)) {
                    this.cittaField = value;
                    this.RaisePropertyChanged("Citta");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Civico {
            get {
                return this.civicoField;
            }
            set {
                if ((object.ReferenceEquals(this.civicoField, value) != true)) {
                    this.civicoField = value;
                    this.RaisePropertyChanged("Civico");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string CodiceFiscale {
            get {
                return this.codiceFiscaleField;
            }
            set {
                if ((object.ReferenceEquals(this.codiceFiscaleField, value) != true)) {
                    this.codiceFiscaleField = value;
                    this.RaisePropertyChanged("CodiceFiscale");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string CodiceUnivocoFE {
            get {
                return this.codiceUnivocoFEField;
            }
            set {
                if ((object.ReferenceEquals(this.codiceUnivocoFEField, value) != true)) {
                    this.codiceUnivocoFEField = value;
                    this.RaisePropertyChanged("CodiceUnivocoFE");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string EmailGoogle {
            get {
                return this.emailGoogleField;
            }
            set {
                if ((object.ReferenceEquals(this.emailGoogleField, value) != true)) {
                    this.emailGoogleField = value;
                    this.RaisePropertyChanged("EmailGoogle");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string EmailPec {
            get {
                return this.emailPecField;
            }
            set {
                if ((object.ReferenceEquals(this.emailPecField, value) != true)) {
                    this.emailPecField = value;
                    this.RaisePropertyChanged("EmailPec");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Fax {
            get {
                return this.faxField;
            }
            set {
                if ((object.ReferenceEquals(this.faxField, value) != true)) {
                    this.faxField = value;
                    this.RaisePropertyChanged("Fax");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Gsm {
            get {
                return this.gsmField;
            }
            set {
                if ((object.ReferenceEquals(this.gsmField, value) != true)) {
                    this.gsmField = value;
                    this.RaisePropertyChanged("Gsm");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int IDNazione {
            get {
                return this.iDNazioneField;
            }
            set {
                if ((this.iDNazioneField.Equals(value) != true)) {
                    this.iDNazioneField = value;
                    this.RaisePropertyChanged("IDNazione");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int IDUtente {
            get {
                return this.iDUtenteField;
            }
            set {
                if ((this.iDUtenteField.Equals(value) != true)) {
                    this.iDUtenteField = value;
                    this.RaisePropertyChanged("IDUtente");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Indirizzo {
            get {
                return this.indirizzoField;
            }
            set {
                if ((object.ReferenceEquals(this.indirizzoField, value) != true)) {
                    this.indirizzoField = value;
                    this.RaisePropertyChanged("Indirizzo");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool IsPA {
            get {
                return this.isPAField;
            }
            set {
                if ((this.isPAField.Equals(value) != true)) {
                    this.isPAField = value;
                    this.RaisePropertyChanged("IsPA");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Nazione {
            get {
                return this.nazioneField;
            }
            set {
                if ((object.ReferenceEquals(this.nazioneField, value) != true)) {
                    this.nazioneField = value;
                    this.RaisePropertyChanged("Nazione");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string NomeUtente {
            get {
                return this.nomeUtenteField;
            }
            set {
                if ((object.ReferenceEquals(this.nomeUtenteField, value) != true)) {
                    this.nomeUtenteField = value;
                    this.RaisePropertyChanged("NomeUtente");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string PartitaIVA {
            get {
                return this.partitaIVAField;
            }
            set {
                if ((object.ReferenceEquals(this.partitaIVAField, value) != true)) {
                    this.partitaIVAField = value;
                    this.RaisePropertyChanged("PartitaIVA");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Presso {
            get {
                return this.pressoField;
            }
            set {
                if ((object.ReferenceEquals(this.pressoField, value) != true)) {
                    this.pressoField = value;
                    this.RaisePropertyChanged("Presso");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Prov {
            get {
                return this.provField;
            }
            set {
                if ((object.ReferenceEquals(this.provField, value) != true)) {
                    this.provField = value;
                    this.RaisePropertyChanged("Prov");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Tel {
            get {
                return this.telField;
            }
            set {
                if ((object.ReferenceEquals(this.telField, value) != true)) {
                    this.telField = value;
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
    public partial class EsitoOrdine : System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged {
        
        [System.NonSerializedAttribute()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int esitoField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int iDOrdineField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string messaggioErroreField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string messaggioErroreWebField;
        
        [System.ComponentModel.BrowsableAttribute(false)]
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
                return this.esitoField;
            }
            set {
                if ((this.esitoField.Equals(value) != true)) {
                    this.esitoField = value;
                    this.RaisePropertyChanged("Esito");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int IDOrdine {
            get {
                return this.iDOrdineField;
            }
            set {
                if ((this.iDOrdineField.Equals(value) != true)) {
                    this.iDOrdineField = value;
                    this.RaisePropertyChanged("IDOrdine");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string MessaggioErrore {
            get {
                return this.messaggioErroreField;
            }
            set {
                if ((object.ReferenceEquals(this.messaggioErroreField, value) != true)) {
                    this.messaggioErroreField = value;
                    this.RaisePropertyChanged("MessaggioErrore");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string MessaggioErroreWeb {
            get {
                return this.messaggioErroreWebField;
            }
            set {
                if ((object.ReferenceEquals(this.messaggioErroreWebField, value) != true)) {
                    this.messaggioErroreWebField = value;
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
