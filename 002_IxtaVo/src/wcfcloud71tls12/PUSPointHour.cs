using System.Runtime.Serialization;
namespace IxtaVo.wcfcloud71tls12
    {
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="PUSPointHour", Namespace="http://schemas.datacontract.org/2004/07/WSCourier")]
    [System.SerializableAttribute()]
    public class PUSPointHour : object, System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged {
        
        [System.NonSerializedAttribute()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        private System.ComponentModel.PropertyChangedEventHandler PropertyChanged1Field;
        
        private string closeTimeFieldField;
        
        private int dayOfWeekFieldField;
        
        private string dayTimeFieldField;
        
        private string desAperturaFieldField;
        
        private string desGiornoFieldField;
        
        private bool enabledFieldField;
        
        private bool openFieldField;
        
        private string openTimeFieldField;
        
        private string time1FieldField;
        
        private string time2FieldField;
        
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
        public string closeTimeField {
            get {
                return this.closeTimeFieldField;
            }
            set {
                if ((object.ReferenceEquals(this.closeTimeFieldField, value) != true)) {
                    this.closeTimeFieldField = value;
                    this.RaisePropertyChanged("closeTimeField");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true)]
        public int dayOfWeekField {
            get {
                return this.dayOfWeekFieldField;
            }
            set {
                if ((this.dayOfWeekFieldField.Equals(value) != true)) {
                    this.dayOfWeekFieldField = value;
                    this.RaisePropertyChanged("dayOfWeekField");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true)]
        public string dayTimeField {
            get {
                return this.dayTimeFieldField;
            }
            set {
                if ((object.ReferenceEquals(this.dayTimeFieldField, value) != true)) {
                    this.dayTimeFieldField = value;
                    this.RaisePropertyChanged("dayTimeField");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true)]
        public string desAperturaField {
            get {
                return this.desAperturaFieldField;
            }
            set {
                if ((object.ReferenceEquals(this.desAperturaFieldField, value) != true)) {
                    this.desAperturaFieldField = value;
                    this.RaisePropertyChanged("desAperturaField");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true)]
        public string desGiornoField {
            get {
                return this.desGiornoFieldField;
            }
            set {
                if ((object.ReferenceEquals(this.desGiornoFieldField, value) != true)) {
                    this.desGiornoFieldField = value;
                    this.RaisePropertyChanged("desGiornoField");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true)]
        public bool enabledField {
            get {
                return this.enabledFieldField;
            }
            set {
                if ((this.enabledFieldField.Equals(value) != true)) {
                    this.enabledFieldField = value;
                    this.RaisePropertyChanged("enabledField");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true)]
        public bool openField {
            get {
                return this.openFieldField;
            }
            set {
                if ((this.openFieldField.Equals(value) != true)) {
                    this.openFieldField = value;
                    this.RaisePropertyChanged("openField");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true)]
        public string openTimeField {
            get {
                return this.openTimeFieldField;
            }
            set {
                if ((object.ReferenceEquals(this.openTimeFieldField, value) != true)) {
                    this.openTimeFieldField = value;
                    this.RaisePropertyChanged("openTimeField");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true)]
        public string time1Field {
            get {
                return this.time1FieldField;
            }
            set {
                if ((object.ReferenceEquals(this.time1FieldField, value) != true)) {
                    this.time1FieldField = value;
                    this.RaisePropertyChanged("time1Field");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true)]
        public string time2Field {
            get {
                return this.time2FieldField;
            }
            set {
                if ((object.ReferenceEquals(this.time2FieldField, value) != true)) {
                    this.time2FieldField = value;
                    this.RaisePropertyChanged("time2Field");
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
