namespace IxtaVo.SolviMex_Selvavik {
    using System.Runtime.Serialization;
    using System;
    
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="YPromozioni", Namespace="http://schemas.datacontract.org/2004/07/WcfJalretix")]
    [System.SerializableAttribute()]
    public class YPromozioni : object, System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged {
        
        [System.NonSerializedAttribute()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int IDPLPromozioneField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string NumeroSerialeField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string CodiceAttivField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.DateTime DataScadenzaAttivazioneField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int IDUtenteField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int BruciatoField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Nullable<int> IDOrdineField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Nullable<int> IDFatturaField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int IDFormatoField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int QuantitaField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int QuantitaMinField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private decimal PrezzoField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int ValutaField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private decimal SpedizioneField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string NomePromozioneField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string NoteField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.DateTime DataScadenzaPromoField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string Descrizione1Field;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int IDCartePromozioniField;
        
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
        public int IDPLPromozione {
            get {
                return this.IDPLPromozioneField;
            }
            set {
                if ((this.IDPLPromozioneField.Equals(value) != true)) {
                    this.IDPLPromozioneField = value;
                    this.RaisePropertyChanged("IDPLPromozione");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string NumeroSeriale {
            get {
                return this.NumeroSerialeField;
            }
            set {
                if ((object.ReferenceEquals(this.NumeroSerialeField, value) != true)) {
                    this.NumeroSerialeField = value;
                    this.RaisePropertyChanged("NumeroSeriale");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=2)]
        public string CodiceAttiv {
            get {
                return this.CodiceAttivField;
            }
            set {
                if ((object.ReferenceEquals(this.CodiceAttivField, value) != true)) {
                    this.CodiceAttivField = value;
                    this.RaisePropertyChanged("CodiceAttiv");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=3)]
        public System.DateTime DataScadenzaAttivazione {
            get {
                return this.DataScadenzaAttivazioneField;
            }
            set {
                if ((this.DataScadenzaAttivazioneField.Equals(value) != true)) {
                    this.DataScadenzaAttivazioneField = value;
                    this.RaisePropertyChanged("DataScadenzaAttivazione");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=4)]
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
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=5)]
        public int Bruciato {
            get {
                return this.BruciatoField;
            }
            set {
                if ((this.BruciatoField.Equals(value) != true)) {
                    this.BruciatoField = value;
                    this.RaisePropertyChanged("Bruciato");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=6)]
        public System.Nullable<int> IDOrdine {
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
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=7)]
        public System.Nullable<int> IDFattura {
            get {
                return this.IDFatturaField;
            }
            set {
                if ((this.IDFatturaField.Equals(value) != true)) {
                    this.IDFatturaField = value;
                    this.RaisePropertyChanged("IDFattura");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=8)]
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
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=9)]
        public int Quantita {
            get {
                return this.QuantitaField;
            }
            set {
                if ((this.QuantitaField.Equals(value) != true)) {
                    this.QuantitaField = value;
                    this.RaisePropertyChanged("Quantita");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=10)]
        public int QuantitaMin {
            get {
                return this.QuantitaMinField;
            }
            set {
                if ((this.QuantitaMinField.Equals(value) != true)) {
                    this.QuantitaMinField = value;
                    this.RaisePropertyChanged("QuantitaMin");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=11)]
        public decimal Prezzo {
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
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=12)]
        public int Valuta {
            get {
                return this.ValutaField;
            }
            set {
                if ((this.ValutaField.Equals(value) != true)) {
                    this.ValutaField = value;
                    this.RaisePropertyChanged("Valuta");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=13)]
        public decimal Spedizione {
            get {
                return this.SpedizioneField;
            }
            set {
                if ((this.SpedizioneField.Equals(value) != true)) {
                    this.SpedizioneField = value;
                    this.RaisePropertyChanged("Spedizione");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=14)]
        public string NomePromozione {
            get {
                return this.NomePromozioneField;
            }
            set {
                if ((object.ReferenceEquals(this.NomePromozioneField, value) != true)) {
                    this.NomePromozioneField = value;
                    this.RaisePropertyChanged("NomePromozione");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=15)]
        public string Note {
            get {
                return this.NoteField;
            }
            set {
                if ((object.ReferenceEquals(this.NoteField, value) != true)) {
                    this.NoteField = value;
                    this.RaisePropertyChanged("Note");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=16)]
        public System.DateTime DataScadenzaPromo {
            get {
                return this.DataScadenzaPromoField;
            }
            set {
                if ((this.DataScadenzaPromoField.Equals(value) != true)) {
                    this.DataScadenzaPromoField = value;
                    this.RaisePropertyChanged("DataScadenzaPromo");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=17)]
        public string Descrizione1 {
            get {
                return this.Descrizione1Field;
            }
            set {
                if ((object.ReferenceEquals(this.Descrizione1Field, value) != true)) {
                    this.Descrizione1Field = value;
                    this.RaisePropertyChanged("Descrizione1");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=18)]
        public int IDCartePromozioni {
            get {
                return this.IDCartePromozioniField;
            }
            set {
                if ((this.IDCartePromozioniField.Equals(value) != true)) {
                    this.IDCartePromozioniField = value;
                    this.RaisePropertyChanged("IDCartePromozioni");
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
    

    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [global::System.Runtime.Serialization.DataContractAttribute(Name="EsitoPromozione", Namespace="http://schemas.datacontract.org/2004/07/WcfJalretix")]
    [global::System.SerializableAttribute()]
    public class EsitoPromozione : object, global::System.Runtime.Serialization.IExtensibleDataObject, global::System.ComponentModel.INotifyPropertyChanged {
        
        [global::System.NonSerializedAttribute()]
        private global::System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private string DescEsitoPromoField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private int IDFormatoField;
        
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
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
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
        
        public event global::System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        protected void RaisePropertyChanged(string propertyName) {
            global::System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new global::System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }

    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [global::System.Runtime.Serialization.DataContractAttribute(Name="EsitoContr", Namespace="http://schemas.datacontract.org/2004/07/WcfJalretix")]
    [global::System.SerializableAttribute()]
    public class EsitoContr : object, global::System.Runtime.Serialization.IExtensibleDataObject, global::System.ComponentModel.INotifyPropertyChanged {
        
        [global::System.NonSerializedAttribute()]
        private global::System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private string DescEsitoField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private double SogliaImportoContrField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private double SommaImportoContrField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private int iEsitoField;
        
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
        public string DescEsito {
            get {
                return this.DescEsitoField;
            }
            set {
                if ((object.ReferenceEquals(this.DescEsitoField, value) != true)) {
                    this.DescEsitoField = value;
                    this.RaisePropertyChanged("DescEsito");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public double SogliaImportoContr {
            get {
                return this.SogliaImportoContrField;
            }
            set {
                if ((this.SogliaImportoContrField.Equals(value) != true)) {
                    this.SogliaImportoContrField = value;
                    this.RaisePropertyChanged("SogliaImportoContr");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public double SommaImportoContr {
            get {
                return this.SommaImportoContrField;
            }
            set {
                if ((this.SommaImportoContrField.Equals(value) != true)) {
                    this.SommaImportoContrField = value;
                    this.RaisePropertyChanged("SommaImportoContr");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public int iEsito {
            get {
                return this.iEsitoField;
            }
            set {
                if ((this.iEsitoField.Equals(value) != true)) {
                    this.iEsitoField = value;
                    this.RaisePropertyChanged("iEsito");
                }
            }
        }

        public event global::System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        protected void RaisePropertyChanged(string propertyName) {
            global::System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new global::System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [global::System.Runtime.Serialization.DataContractAttribute(Name="EsitoConnectFTP", Namespace="http://schemas.datacontract.org/2004/07/WcfJalretix")]
    [global::System.SerializableAttribute()]
    public class EsitoConnectFTP : object, global::System.Runtime.Serialization.IExtensibleDataObject, global::System.ComponentModel.INotifyPropertyChanged {
        
        [global::System.NonSerializedAttribute()]
        private global::System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private string DescEsitoField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private string ParamconnectField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private string PathSave_FolderField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private string PathSave_RootField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private int iEsitoField;
        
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
        public string DescEsito {
            get {
                return this.DescEsitoField;
            }
            set {
                if ((object.ReferenceEquals(this.DescEsitoField, value) != true)) {
                    this.DescEsitoField = value;
                    this.RaisePropertyChanged("DescEsito");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string Paramconnect {
            get {
                return this.ParamconnectField;
            }
            set {
                if ((object.ReferenceEquals(this.ParamconnectField, value) != true)) {
                    this.ParamconnectField = value;
                    this.RaisePropertyChanged("Paramconnect");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string PathSave_Folder {
            get {
                return this.PathSave_FolderField;
            }
            set {
                if ((object.ReferenceEquals(this.PathSave_FolderField, value) != true)) {
                    this.PathSave_FolderField = value;
                    this.RaisePropertyChanged("PathSave_Folder");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string PathSave_Root {
            get {
                return this.PathSave_RootField;
            }
            set {
                if ((object.ReferenceEquals(this.PathSave_RootField, value) != true)) {
                    this.PathSave_RootField = value;
                    this.RaisePropertyChanged("PathSave_Root");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public int iEsito {
            get {
                return this.iEsitoField;
            }
            set {
                if ((this.iEsitoField.Equals(value) != true)) {
                    this.iEsitoField = value;
                    this.RaisePropertyChanged("iEsito");
                }
            }
        }
        
        public event global::System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        protected void RaisePropertyChanged(string propertyName) {
            global::System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new global::System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }

    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [global::System.Runtime.Serialization.DataContractAttribute(Name="SendIDPhoto", Namespace="http://schemas.datacontract.org/2004/07/WcfJalretix")]
    [global::System.SerializableAttribute()]
    public class SendIDPhoto : object, global::System.Runtime.Serialization.IExtensibleDataObject, global::System.ComponentModel.INotifyPropertyChanged {
        
        [global::System.NonSerializedAttribute()]
        private global::System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool CorrezioneField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private int DimensioneField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private string NomeFileField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private string PathSave_FolderField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private string PathSave_RootField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private int PixelHeightField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private int PixelWidthField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private int TipoInvioField;
        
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
        public bool Correzione {
            get {
                return this.CorrezioneField;
            }
            set {
                if ((this.CorrezioneField.Equals(value) != true)) {
                    this.CorrezioneField = value;
                    this.RaisePropertyChanged("Correzione");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public int Dimensione {
            get {
                return this.DimensioneField;
            }
            set {
                if ((this.DimensioneField.Equals(value) != true)) {
                    this.DimensioneField = value;
                    this.RaisePropertyChanged("Dimensione");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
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
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string PathSave_Folder {
            get {
                return this.PathSave_FolderField;
            }
            set {
                if ((object.ReferenceEquals(this.PathSave_FolderField, value) != true)) {
                    this.PathSave_FolderField = value;
                    this.RaisePropertyChanged("PathSave_Folder");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string PathSave_Root {
            get {
                return this.PathSave_RootField;
            }
            set {
                if ((object.ReferenceEquals(this.PathSave_RootField, value) != true)) {
                    this.PathSave_RootField = value;
                    this.RaisePropertyChanged("PathSave_Root");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public int PixelHeight {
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
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public int PixelWidth {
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
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public int TipoInvio {
            get {
                return this.TipoInvioField;
            }
            set {
                if ((this.TipoInvioField.Equals(value) != true)) {
                    this.TipoInvioField = value;
                    this.RaisePropertyChanged("TipoInvio");
                }
            }
        }
        
        public event global::System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        protected void RaisePropertyChanged(string propertyName) {
            global::System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new global::System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }

    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [global::System.Runtime.Serialization.DataContractAttribute(Name="EsitoSendIDPhoto", Namespace="http://schemas.datacontract.org/2004/07/WcfJalretix")]
    [global::System.SerializableAttribute()]
    public class EsitoSendIDPhoto : object, global::System.Runtime.Serialization.IExtensibleDataObject, global::System.ComponentModel.INotifyPropertyChanged {
        
        [global::System.NonSerializedAttribute()]
        private global::System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private string DescEsitoField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private int iEsitoField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private int iIDFotoField;
        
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
        public string DescEsito {
            get {
                return this.DescEsitoField;
            }
            set {
                if ((object.ReferenceEquals(this.DescEsitoField, value) != true)) {
                    this.DescEsitoField = value;
                    this.RaisePropertyChanged("DescEsito");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public int iEsito {
            get {
                return this.iEsitoField;
            }
            set {
                if ((this.iEsitoField.Equals(value) != true)) {
                    this.iEsitoField = value;
                    this.RaisePropertyChanged("iEsito");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public int iIDFoto {
            get {
                return this.iIDFotoField;
            }
            set {
                if ((this.iIDFotoField.Equals(value) != true)) {
                    this.iIDFotoField = value;
                    this.RaisePropertyChanged("iIDFoto");
                }
            }
        }
        
        public event global::System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        protected void RaisePropertyChanged(string propertyName) {
            global::System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new global::System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }

    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [global::System.Runtime.Serialization.DataContractAttribute(Name="ElencoCheckFormato", Namespace="http://schemas.datacontract.org/2004/07/WcfJalretix")]
    [global::System.SerializableAttribute()]
    public class ElencoCheckFormato : object, global::System.Runtime.Serialization.IExtensibleDataObject, global::System.ComponentModel.INotifyPropertyChanged {
        
        [global::System.NonSerializedAttribute()]
        private global::System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private int iAttivoField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private int iIDFormatoField;
        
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
        public int iAttivo {
            get {
                return this.iAttivoField;
            }
            set {
                if ((this.iAttivoField.Equals(value) != true)) {
                    this.iAttivoField = value;
                    this.RaisePropertyChanged("iAttivo");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public int iIDFormato {
            get {
                return this.iIDFormatoField;
            }
            set {
                if ((this.iIDFormatoField.Equals(value) != true)) {
                    this.iIDFormatoField = value;
                    this.RaisePropertyChanged("iIDFormato");
                }
            }
        }
        
        public event global::System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        protected void RaisePropertyChanged(string propertyName) {
            global::System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new global::System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }

    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [global::System.Runtime.Serialization.DataContractAttribute(Name="DatiEvento", Namespace="http://schemas.datacontract.org/2004/07/WcfJalretix")]
    [global::System.SerializableAttribute()]
    public class DatiEvento : object, global::System.Runtime.Serialization.IExtensibleDataObject, global::System.ComponentModel.INotifyPropertyChanged {
        
        [global::System.NonSerializedAttribute()]
        private global::System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private string CodiceEventoField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.DateTime DataFineField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.DateTime DataInizioField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private string DescrizioneEventoField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private int IDAlbumField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private int IDEventoField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private int NumFotoField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private int StatoField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private int iEsitoField;
        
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
        public string CodiceEvento {
            get {
                return this.CodiceEventoField;
            }
            set {
                if ((object.ReferenceEquals(this.CodiceEventoField, value) != true)) {
                    this.CodiceEventoField = value;
                    this.RaisePropertyChanged("CodiceEvento");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public System.DateTime DataFine {
            get {
                return this.DataFineField;
            }
            set {
                if ((this.DataFineField.Equals(value) != true)) {
                    this.DataFineField = value;
                    this.RaisePropertyChanged("DataFine");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public System.DateTime DataInizio {
            get {
                return this.DataInizioField;
            }
            set {
                if ((this.DataInizioField.Equals(value) != true)) {
                    this.DataInizioField = value;
                    this.RaisePropertyChanged("DataInizio");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string DescrizioneEvento {
            get {
                return this.DescrizioneEventoField;
            }
            set {
                if ((object.ReferenceEquals(this.DescrizioneEventoField, value) != true)) {
                    this.DescrizioneEventoField = value;
                    this.RaisePropertyChanged("DescrizioneEvento");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public int IDAlbum {
            get {
                return this.IDAlbumField;
            }
            set {
                if ((this.IDAlbumField.Equals(value) != true)) {
                    this.IDAlbumField = value;
                    this.RaisePropertyChanged("IDAlbum");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public int IDEvento {
            get {
                return this.IDEventoField;
            }
            set {
                if ((this.IDEventoField.Equals(value) != true)) {
                    this.IDEventoField = value;
                    this.RaisePropertyChanged("IDEvento");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public int NumFoto {
            get {
                return this.NumFotoField;
            }
            set {
                if ((this.NumFotoField.Equals(value) != true)) {
                    this.NumFotoField = value;
                    this.RaisePropertyChanged("NumFoto");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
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
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public int iEsito {
            get {
                return this.iEsitoField;
            }
            set {
                if ((this.iEsitoField.Equals(value) != true)) {
                    this.iEsitoField = value;
                    this.RaisePropertyChanged("iEsito");
                }
            }
        }
        
        public event global::System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        protected void RaisePropertyChanged(string propertyName) {
            global::System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new global::System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [global::System.Runtime.Serialization.DataContractAttribute(Name="IDFotoAlbum", Namespace="http://schemas.datacontract.org/2004/07/WcfJalretix")]
    [global::System.SerializableAttribute()]
    public class IDFotoAlbum : object, global::System.Runtime.Serialization.IExtensibleDataObject, global::System.ComponentModel.INotifyPropertyChanged {
        
        [global::System.NonSerializedAttribute()]
        private global::System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private string NomeFotoField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private int iIDFotoField;
        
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
        public string NomeFoto {
            get {
                return this.NomeFotoField;
            }
            set {
                if ((object.ReferenceEquals(this.NomeFotoField, value) != true)) {
                    this.NomeFotoField = value;
                    this.RaisePropertyChanged("NomeFoto");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public int iIDFoto {
            get {
                return this.iIDFotoField;
            }
            set {
                if ((this.iIDFotoField.Equals(value) != true)) {
                    this.iIDFotoField = value;
                    this.RaisePropertyChanged("iIDFoto");
                }
            }
        }
        
        public event global::System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        protected void RaisePropertyChanged(string propertyName) {
            global::System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new global::System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
