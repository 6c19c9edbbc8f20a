namespace IxtaVo.wcf_tmp {
    using System.Runtime.Serialization;
    using System;
    
    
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
    [System.Runtime.Serialization.DataContractAttribute(Name="DettOrdineGadget", Namespace="http://schemas.datacontract.org/2004/07/WcfJalretix")]
    [System.SerializableAttribute()]
    public partial class DettOrdineGadget : object, System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged {
        
        [System.NonSerializedAttribute()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int IDDettCarrelloField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int NumCopieField;
        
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
        public int IDDettCarrello {
            get {
                return this.IDDettCarrelloField;
            }
            set {
                if ((this.IDDettCarrelloField.Equals(value) != true)) {
                    this.IDDettCarrelloField = value;
                    this.RaisePropertyChanged("IDDettCarrello");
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
        private string CivicoSpedizioneField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string CodiceFiscaleField;
        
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
        private string PartitaIVAField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string PressoSpedizioneField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string ProvinciaSpedizioneField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool RichiediFatturaField;
        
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
        public string CivicoSpedizione {
            get {
                return this.CivicoSpedizioneField;
            }
            set {
                if ((object.ReferenceEquals(this.CivicoSpedizioneField, value) != true)) {
                    this.CivicoSpedizioneField = value;
                    this.RaisePropertyChanged("CivicoSpedizione");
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
        public string PressoSpedizione {
            get {
                return this.PressoSpedizioneField;
            }
            set {
                if ((object.ReferenceEquals(this.PressoSpedizioneField, value) != true)) {
                    this.PressoSpedizioneField = value;
                    this.RaisePropertyChanged("PressoSpedizione");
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
        public bool RichiediFattura {
            get {
                return this.RichiediFatturaField;
            }
            set {
                if ((this.RichiediFatturaField.Equals(value) != true)) {
                    this.RichiediFatturaField = value;
                    this.RaisePropertyChanged("RichiediFattura");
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
        private string FormatiPreventivoField;
        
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
}
