using System.Runtime.Serialization;
namespace IxtaVo.wcfcloud71tls12
    {
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="Tessile", Namespace="http://schemas.datacontract.org/2004/07/WcfJalretix")]
    [System.SerializableAttribute()]
    public class Tessile : object, System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged {
        
        [System.NonSerializedAttribute()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string ChiaveField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string EtichettaField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int IDFormatoDettTessileField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int IDParentField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int IDParentFormatoField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string MisuraPaginaField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private double PrezzoField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string ValoreField;
        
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
        public string Chiave {
            get {
                return this.ChiaveField;
            }
            set {
                if ((object.ReferenceEquals(this.ChiaveField, value) != true)) {
                    this.ChiaveField = value;
                    this.RaisePropertyChanged("Chiave");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Etichetta {
            get {
                return this.EtichettaField;
            }
            set {
                if ((object.ReferenceEquals(this.EtichettaField, value) != true)) {
                    this.EtichettaField = value;
                    this.RaisePropertyChanged("Etichetta");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int IDFormatoDettTessile {
            get {
                return this.IDFormatoDettTessileField;
            }
            set {
                if ((this.IDFormatoDettTessileField.Equals(value) != true)) {
                    this.IDFormatoDettTessileField = value;
                    this.RaisePropertyChanged("IDFormatoDettTessile");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int IDParent {
            get {
                return this.IDParentField;
            }
            set {
                if ((this.IDParentField.Equals(value) != true)) {
                    this.IDParentField = value;
                    this.RaisePropertyChanged("IDParent");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int IDParentFormato {
            get {
                return this.IDParentFormatoField;
            }
            set {
                if ((this.IDParentFormatoField.Equals(value) != true)) {
                    this.IDParentFormatoField = value;
                    this.RaisePropertyChanged("IDParentFormato");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string MisuraPagina {
            get {
                return this.MisuraPaginaField;
            }
            set {
                if ((object.ReferenceEquals(this.MisuraPaginaField, value) != true)) {
                    this.MisuraPaginaField = value;
                    this.RaisePropertyChanged("MisuraPagina");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public double Prezzo {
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
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Valore {
            get {
                return this.ValoreField;
            }
            set {
                if ((object.ReferenceEquals(this.ValoreField, value) != true)) {
                    this.ValoreField = value;
                    this.RaisePropertyChanged("Valore");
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
