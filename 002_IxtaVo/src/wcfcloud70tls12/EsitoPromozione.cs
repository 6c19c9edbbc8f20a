namespace IxtaVo.wcfcloud70tls12 {
    using System.Runtime.Serialization;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="EsitoPromozione", Namespace="http://schemas.datacontract.org/2004/07/WcfJalretix")]
    public partial class EsitoPromozione : object, System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged {
        
        [System.NonSerializedAttribute()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int CodeEsitoPromoField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string DescEsitoPromoField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string DescPromozioneField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int IDFormatoField;
        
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
        public int CodeEsitoPromo {
            get {
                return this.CodeEsitoPromoField;
            }
            set {
                if ((this.CodeEsitoPromoField.Equals(value) != true)) {
                    this.CodeEsitoPromoField = value;
                    this.RaisePropertyChanged("CodeEsitoPromo");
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
        public string DescPromozione {
            get {
                return this.DescPromozioneField;
            }
            set {
                if ((object.ReferenceEquals(this.DescPromozioneField, value) != true)) {
                    this.DescPromozioneField = value;
                    this.RaisePropertyChanged("DescPromozione");
                }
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
        
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
