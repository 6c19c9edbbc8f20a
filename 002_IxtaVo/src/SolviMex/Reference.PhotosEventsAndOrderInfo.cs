namespace IxtaVo.SolviMex {
    using System.Runtime.Serialization;
    using System;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="EsitoConnectFTP", Namespace="http://schemas.datacontract.org/2004/07/WcfJalretix")]
    public class EsitoConnectFTP : object, System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged {
        
        [System.NonSerializedAttribute()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string DescEsitoField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string ParamconnectField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string PathSave_FolderField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string PathSave_RootField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int iEsitoField;
        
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
        
        [System.Runtime.Serialization.DataMemberAttribute()]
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
        
        [System.Runtime.Serialization.DataMemberAttribute()]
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
        
        [System.Runtime.Serialization.DataMemberAttribute()]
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
        
        [System.Runtime.Serialization.DataMemberAttribute()]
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
        
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="SendIDPhoto", Namespace="http://schemas.datacontract.org/2004/07/WcfJalretix")]
    public class SendIDPhoto : object, System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged {
        
        [System.NonSerializedAttribute()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool CorrezioneField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int DimensioneField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string NomeFileField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string PathSave_FolderField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string PathSave_RootField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int PixelHeightField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int PixelWidthField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int TipoInvioField;
        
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
        
        [System.Runtime.Serialization.DataMemberAttribute()]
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
        
        [System.Runtime.Serialization.DataMemberAttribute()]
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
        
        [System.Runtime.Serialization.DataMemberAttribute()]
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
        
        [System.Runtime.Serialization.DataMemberAttribute()]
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
        
        [System.Runtime.Serialization.DataMemberAttribute()]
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
        
        [System.Runtime.Serialization.DataMemberAttribute()]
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
        
        [System.Runtime.Serialization.DataMemberAttribute()]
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
        
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="EsitoSendIDPhoto", Namespace="http://schemas.datacontract.org/2004/07/WcfJalretix")]
    public class EsitoSendIDPhoto : object, System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged {
        
        [System.NonSerializedAttribute()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string DescEsitoField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int iEsitoField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int iIDFotoField;
        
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
        
        [System.Runtime.Serialization.DataMemberAttribute()]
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
        
        [System.Runtime.Serialization.DataMemberAttribute()]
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
        
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="ElencoCheckFormato", Namespace="http://schemas.datacontract.org/2004/07/WcfJalretix")]
    public class ElencoCheckFormato : object, System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged {
        
        [System.NonSerializedAttribute()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int iAttivoField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int iIDFormatoField;
        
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
        
        [System.Runtime.Serialization.DataMemberAttribute()]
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
        
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="DatiEvento", Namespace="http://schemas.datacontract.org/2004/07/WcfJalretix")]
    public class DatiEvento : object, System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged {
        
        [System.NonSerializedAttribute()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string CodiceEventoField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.DateTime DataFineField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.DateTime DataInizioField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string DescrizioneEventoField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int IDAlbumField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int IDEventoField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int NumFotoField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int StatoField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int iEsitoField;
        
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
        
        [System.Runtime.Serialization.DataMemberAttribute()]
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
        
        [System.Runtime.Serialization.DataMemberAttribute()]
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
        
        [System.Runtime.Serialization.DataMemberAttribute()]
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
        
        [System.Runtime.Serialization.DataMemberAttribute()]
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
        
        [System.Runtime.Serialization.DataMemberAttribute()]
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
        
        [System.Runtime.Serialization.DataMemberAttribute()]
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
        
        [System.Runtime.Serialization.DataMemberAttribute()]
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
        
        [System.Runtime.Serialization.DataMemberAttribute()]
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
        
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="IDFotoAlbum", Namespace="http://schemas.datacontract.org/2004/07/WcfJalretix")]
    public class IDFotoAlbum : object, System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged {
        
        [System.NonSerializedAttribute()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string NomeFotoField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int iIDFotoField;
        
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
        
        [System.Runtime.Serialization.DataMemberAttribute()]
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
        
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="ElencoSubDettOrdine", Namespace="http://schemas.datacontract.org/2004/07/WcfJalretix")]
    public class ElencoSubDettOrdine : object, System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged {
        
        [System.NonSerializedAttribute()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string NomeFotoField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int NumStampeField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int TipoOpzField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int iDimensioneField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int iIDFotoField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int iIDSubDettOrdineField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int iModificabileField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int iPixelHField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int iPixelWField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int iStatoOrdineField;
        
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
        public int TipoOpz {
            get {
                return this.TipoOpzField;
            }
            set {
                if ((this.TipoOpzField.Equals(value) != true)) {
                    this.TipoOpzField = value;
                    this.RaisePropertyChanged("TipoOpz");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int iDimensione {
            get {
                return this.iDimensioneField;
            }
            set {
                if ((this.iDimensioneField.Equals(value) != true)) {
                    this.iDimensioneField = value;
                    this.RaisePropertyChanged("iDimensione");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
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
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int iIDSubDettOrdine {
            get {
                return this.iIDSubDettOrdineField;
            }
            set {
                if ((this.iIDSubDettOrdineField.Equals(value) != true)) {
                    this.iIDSubDettOrdineField = value;
                    this.RaisePropertyChanged("iIDSubDettOrdine");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int iModificabile {
            get {
                return this.iModificabileField;
            }
            set {
                if ((this.iModificabileField.Equals(value) != true)) {
                    this.iModificabileField = value;
                    this.RaisePropertyChanged("iModificabile");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int iPixelH {
            get {
                return this.iPixelHField;
            }
            set {
                if ((this.iPixelHField.Equals(value) != true)) {
                    this.iPixelHField = value;
                    this.RaisePropertyChanged("iPixelH");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int iPixelW {
            get {
                return this.iPixelWField;
            }
            set {
                if ((this.iPixelWField.Equals(value) != true)) {
                    this.iPixelWField = value;
                    this.RaisePropertyChanged("iPixelW");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int iStatoOrdine {
            get {
                return this.iStatoOrdineField;
            }
            set {
                if ((this.iStatoOrdineField.Equals(value) != true)) {
                    this.iStatoOrdineField = value;
                    this.RaisePropertyChanged("iStatoOrdine");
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
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="EsitoInfoDettOrdine", Namespace="http://schemas.datacontract.org/2004/07/WcfJalretix")]
    public class EsitoInfoDettOrdine : object, System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged {
        
        [System.NonSerializedAttribute()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string DescModificabileField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool bEseguiCheckField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool bModificabileField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private double dImportoDettOrdineField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int iEsitoField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int iIDFormatoField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int iNumeroCopieField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int iNumeroPagineField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int iStatoDettOrdineField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int iStatoOrdineField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string sEsitoField;
        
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
        public string DescModificabile {
            get {
                return this.DescModificabileField;
            }
            set {
                if ((object.ReferenceEquals(this.DescModificabileField, value) != true)) {
                    this.DescModificabileField = value;
                    this.RaisePropertyChanged("DescModificabile");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool bEseguiCheck {
            get {
                return this.bEseguiCheckField;
            }
            set {
                if ((this.bEseguiCheckField.Equals(value) != true)) {
                    this.bEseguiCheckField = value;
                    this.RaisePropertyChanged("bEseguiCheck");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool bModificabile {
            get {
                return this.bModificabileField;
            }
            set {
                if ((this.bModificabileField.Equals(value) != true)) {
                    this.bModificabileField = value;
                    this.RaisePropertyChanged("bModificabile");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public double dImportoDettOrdine {
            get {
                return this.dImportoDettOrdineField;
            }
            set {
                if ((this.dImportoDettOrdineField.Equals(value) != true)) {
                    this.dImportoDettOrdineField = value;
                    this.RaisePropertyChanged("dImportoDettOrdine");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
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
        
        [System.Runtime.Serialization.DataMemberAttribute()]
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
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int iNumeroCopie {
            get {
                return this.iNumeroCopieField;
            }
            set {
                if ((this.iNumeroCopieField.Equals(value) != true)) {
                    this.iNumeroCopieField = value;
                    this.RaisePropertyChanged("iNumeroCopie");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int iNumeroPagine {
            get {
                return this.iNumeroPagineField;
            }
            set {
                if ((this.iNumeroPagineField.Equals(value) != true)) {
                    this.iNumeroPagineField = value;
                    this.RaisePropertyChanged("iNumeroPagine");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int iStatoDettOrdine {
            get {
                return this.iStatoDettOrdineField;
            }
            set {
                if ((this.iStatoDettOrdineField.Equals(value) != true)) {
                    this.iStatoDettOrdineField = value;
                    this.RaisePropertyChanged("iStatoDettOrdine");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int iStatoOrdine {
            get {
                return this.iStatoOrdineField;
            }
            set {
                if ((this.iStatoOrdineField.Equals(value) != true)) {
                    this.iStatoOrdineField = value;
                    this.RaisePropertyChanged("iStatoOrdine");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string sEsito {
            get {
                return this.sEsitoField;
            }
            set {
                if ((object.ReferenceEquals(this.sEsitoField, value) != true)) {
                    this.sEsitoField = value;
                    this.RaisePropertyChanged("sEsito");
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
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="EsitoInfo", Namespace="http://schemas.datacontract.org/2004/07/WcfJalretix")]
    public class EsitoInfo : object, System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged {
        
        [System.NonSerializedAttribute()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int iEsitoField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string sEsitoField;
        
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
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string sEsito {
            get {
                return this.sEsitoField;
            }
            set {
                if ((object.ReferenceEquals(this.sEsitoField, value) != true)) {
                    this.sEsitoField = value;
                    this.RaisePropertyChanged("sEsito");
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
