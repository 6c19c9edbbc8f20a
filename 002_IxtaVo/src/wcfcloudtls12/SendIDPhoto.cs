namespace IxtaVo.wcfcloudtls12 {
    using System.Runtime.Serialization;
    using System;
    
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="SendIDPhoto", Namespace="http://schemas.datacontract.org/2004/07/WcfJalretix")]
    [System.SerializableAttribute()]
    public partial class SendIDPhoto : object, System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged {
        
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
}
