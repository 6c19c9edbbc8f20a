namespace IxtaVo.WCF118 {
    
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="DettOrdineGadget", Namespace="http://schemas.datacontract.org/2004/07/WcfJalretix")]
    [System.SerializableAttribute()]
    public class DettOrdineGadget : object, System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged {
        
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
}
