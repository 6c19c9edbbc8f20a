namespace IxtaVo.SolviMex_Real {
    using System.Runtime.Serialization;
    using System;
    
    
    /// <summary>
    /// Classe da utilizzare per passare dati utente
    /// </summary>
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="DatiUtente", Namespace="http://schemas.datacontract.org/2004/07/WcfJalretix")]
    [System.SerializableAttribute()]
    public partial class DatiUtente : object, System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged {
        
        [System.NonSerializedAttribute()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int IDUtenteField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string PasswordField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string UserField;
        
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
        public string Password {
            get {
                return this.PasswordField;
            }
            set {
                if ((object.ReferenceEquals(this.PasswordField, value) != true)) {
                    this.PasswordField = value;
                    this.RaisePropertyChanged("Password");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string User {
            get {
                return this.UserField;
            }
            set {
                if ((object.ReferenceEquals(this.UserField, value) != true)) {
                    this.UserField = value;
                    this.RaisePropertyChanged("User");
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
    [System.Runtime.Serialization.DataContractAttribute(Name="DatiPagamento", Namespace="http://schemas.datacontract.org/2004/07/WcfJalretix")]
    [System.SerializableAttribute()]
    public partial class DatiPagamento : object, System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged {
        
        [System.NonSerializedAttribute()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string CapSpedizioneField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string CittaSpedizioneField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool HasIndirizzoAlternativoField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int IDNazioneField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int IDTipoSpedizioneField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string IndirizzoSpedizioneField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string NazioneSpedizioneField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string NomeSpedizioneField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string ProvinciaSpedizioneField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string TipoPagamentoField;
        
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
        public string CapSpedizione {
            get {
                return this.CapSpedizioneField;
            }
            set {
                if ((object.ReferenceEquals(this.CapSpedizioneField, value) != true)) {
                    this.CapSpedizioneField = value;
                    this.RaisePropertyChanged("CapSpedizione");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string CittaSpedizione {
            get {
                return this.CittaSpedizioneField;
            }
            set {
                if ((object.ReferenceEquals(this.CittaSpedizioneField, value) != true)) {
                    this.CittaSpedizioneField = value;
                    this.RaisePropertyChanged("CittaSpedizione");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool HasIndirizzoAlternativo {
            get {
                return this.HasIndirizzoAlternativoField;
            }
            set {
                if ((this.HasIndirizzoAlternativoField.Equals(value) != true)) {
                    this.HasIndirizzoAlternativoField = value;
                    this.RaisePropertyChanged("HasIndirizzoAlternativo");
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
        public int IDTipoSpedizione {
            get {
                return this.IDTipoSpedizioneField;
            }
            set {
                if ((this.IDTipoSpedizioneField.Equals(value) != true)) {
                    this.IDTipoSpedizioneField = value;
                    this.RaisePropertyChanged("IDTipoSpedizione");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string IndirizzoSpedizione {
            get {
                return this.IndirizzoSpedizioneField;
            }
            set {
                if ((object.ReferenceEquals(this.IndirizzoSpedizioneField, value) != true)) {
                    this.IndirizzoSpedizioneField = value;
                    this.RaisePropertyChanged("IndirizzoSpedizione");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string NazioneSpedizione {
            get {
                return this.NazioneSpedizioneField;
            }
            set {
                if ((object.ReferenceEquals(this.NazioneSpedizioneField, value) != true)) {
                    this.NazioneSpedizioneField = value;
                    this.RaisePropertyChanged("NazioneSpedizione");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string NomeSpedizione {
            get {
                return this.NomeSpedizioneField;
            }
            set {
                if ((object.ReferenceEquals(this.NomeSpedizioneField, value) != true)) {
                    this.NomeSpedizioneField = value;
                    this.RaisePropertyChanged("NomeSpedizione");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string ProvinciaSpedizione {
            get {
                return this.ProvinciaSpedizioneField;
            }
            set {
                if ((object.ReferenceEquals(this.ProvinciaSpedizioneField, value) != true)) {
                    this.ProvinciaSpedizioneField = value;
                    this.RaisePropertyChanged("ProvinciaSpedizione");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string TipoPagamento {
            get {
                return this.TipoPagamentoField;
            }
            set {
                if ((object.ReferenceEquals(this.TipoPagamentoField, value) != true)) {
                    this.TipoPagamentoField = value;
                    this.RaisePropertyChanged("TipoPagamento");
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
    
    /// <summary>
    /// alcuni dati del dett ordine visibili/compilabili su web
    /// </summary>
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="PreventivoDettOrdine", Namespace="http://schemas.datacontract.org/2004/07/WcfJalretix")]
    [System.SerializableAttribute()]
    public partial class PreventivoDettOrdine : object, System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged {
        
        [System.NonSerializedAttribute()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int IDFormatoField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int NumCopieField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int NumFilesField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int NumStampeField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int NumeroField;
        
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
        public int IDFormato {
            get {
                return this.IDFormatoField;
            }
            set {
                if ((this.IDFormatoField.Equals(value) != true)) {
                    this.IDFormatoField = value;
                    this.RaisePropertyChanged("IDFormato");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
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
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int NumFiles {
            get {
                return this.NumFilesField;
            }
            set {
                if ((this.NumFilesField.Equals(value) != true)) {
                    this.NumFilesField = value;
                    this.RaisePropertyChanged("NumFiles");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int NumStampe {
            get {
                return this.NumStampeField;
            }
            set {
                if ((this.NumStampeField.Equals(value) != true)) {
                    this.NumStampeField = value;
                    this.RaisePropertyChanged("NumStampe");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int Numero {
            get {
                return this.NumeroField;
            }
            set {
                if ((this.NumeroField.Equals(value) != true)) {
                    this.NumeroField = value;
                    this.RaisePropertyChanged("Numero");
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
    
    /// <summary>
    /// classe che contiene i dati di ritorno di un ordine
    /// </summary>
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="PreventivoEsito", Namespace="http://schemas.datacontract.org/2004/07/WcfJalretix")]
    [System.SerializableAttribute()]
    public partial class PreventivoEsito : object, System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged {
        
        [System.NonSerializedAttribute()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private double CreditoPrepagatoField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.DateTime DataScadenzaPrepagatoField;
        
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
    
    /// <summary>
    /// carrello dettaglio Lab
    /// </summary>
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
        
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    /// <summary>
    /// classe che contiene esito creazione ordine
    /// </summary>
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
