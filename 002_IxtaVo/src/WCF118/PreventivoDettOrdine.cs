namespace IxtaVo.WCF118 {
    
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="PreventivoDettOrdine", Namespace="http://schemas.datacontract.org/2004/07/WcfJalretix")]
    [System.SerializableAttribute()]
    public class PreventivoDettOrdine : object, System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged {
        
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
        
        /// <summary>
        /// ID del formato da preventivare
        /// </summary>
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
}
