using System.Runtime.Serialization;
namespace IxtaVo.wcfcloud71tls12
    {
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="PudoResponse", Namespace="http://schemas.datacontract.org/2004/07/WSCourier")]
    [System.SerializableAttribute()]
    public class PudoResponse : object, System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged {
        
        [System.NonSerializedAttribute()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        private System.ComponentModel.PropertyChangedEventHandler PropertyChanged1Field;
        
        private int codeFieldField;
        
        private string messageFieldField;
        
        private PUSPudoPoint[] pudoFieldField;
        
        private string statusFieldField;
        
        private string timestampFieldField;
        
        [global::System.ComponentModel.BrowsableAttribute(false)]
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(Name="PropertyChanged", IsRequired=true)]
        public System.ComponentModel.PropertyChangedEventHandler PropertyChanged1 {
            get {
                return this.PropertyChanged1Field;
            }
            set {
                if ((object.ReferenceEquals(this.PropertyChanged1Field, value) != true)) {
                    this.PropertyChanged1Field = value;
                    this.RaisePropertyChanged("PropertyChanged1");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true)]
        public int codeField {
            get {
                return this.codeFieldField;
            }
            set {
                if ((this.codeFieldField.Equals(value) != true)) {
                    this.codeFieldField = value;
                    this.RaisePropertyChanged("codeField");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true)]
        public string messageField {
            get {
                return this.messageFieldField;
            }
            set {
                if ((object.ReferenceEquals(this.messageFieldField, value) != true)) {
                    this.messageFieldField = value;
                    this.RaisePropertyChanged("messageField");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true)]
        public PUSPudoPoint[] pudoField {
            get {
                return this.pudoFieldField;
            }
            set {
                if ((object.ReferenceEquals(this.pudoFieldField, value) != true)) {
                    this.pudoFieldField = value;
                    this.RaisePropertyChanged("pudoField");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true)]
        public string statusField {
            get {
                return this.statusFieldField;
            }
            set {
                if ((object.ReferenceEquals(this.statusFieldField, value) != true)) {
                    this.statusFieldField = value;
                    this.RaisePropertyChanged("statusField");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true)]
        public string timestampField {
            get {
                return this.timestampFieldField;
            }
            set {
                if ((object.ReferenceEquals(this.timestampFieldField, value) != true)) {
                    this.timestampFieldField = value;
                    this.RaisePropertyChanged("timestampField");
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
