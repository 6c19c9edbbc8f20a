namespace IxtaVo.WCF118 {
    using System.Runtime.Serialization;
    using System;
    
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="EsitoOrdine", Namespace="http://schemas.datacontract.org/2004/07/WcfJalretix")]
    [System.SerializableAttribute()]
    public class EsitoOrdine : object, System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged {
        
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
