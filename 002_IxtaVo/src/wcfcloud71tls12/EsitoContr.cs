namespace IxtaVo.wcfcloud71tls12 {
    using System.Runtime.Serialization;
    using System;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="EsitoContr", Namespace="http://schemas.datacontract.org/2004/07/WcfJalretix")]
    [System.SerializableAttribute()]
    public class EsitoContr : object, System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged {
        
        [System.NonSerializedAttribute()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string DescEsitoField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private double SogliaImportoContrField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private double SommaImportoContrField;
        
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
        
        [System.Runtime.Serialization.DataMemberAttribute()]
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
}
