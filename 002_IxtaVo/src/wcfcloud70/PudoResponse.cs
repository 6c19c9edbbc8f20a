/*
 * Top-level object of the PudoResponse, PUSPudoPoint and PUSPointHour chain: an int code, string
 * message, status and timestamp, plus an array of PUSPudoPoint records. Every setter stores a new
 * value and raises PropertyChanged only when the value differs from the current one.
 * DataContractSerializer requires each element listed below in incoming data.
 */
namespace IxtaVo.wcfcloud70 {
    
    
    /// <summary>
    /// Classe di tipo 'PudoResponse' del contratto dati.
    /// </summary>
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [global::System.Runtime.Serialization.DataContractAttribute(Name="PudoResponse", Namespace="http://schemas.datacontract.org/2004/07/WSCourier")]
    [global::System.SerializableAttribute()]
    public class PudoResponse : object, global::System.Runtime.Serialization.IExtensibleDataObject, global::System.ComponentModel.INotifyPropertyChanged {
        /// <summary>
        /// Collects incoming elements unknown to this contract so they are written back on
        /// re-serialization. Binary serialization skips it.
        /// </summary>
        [global::System.NonSerializedAttribute()]
        private global::System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        private global::System.ComponentModel.PropertyChangedEventHandler PropertyChanged1Field;
        
        /// <summary>
        /// Defaults to 0, so an unset code and a received 0 cannot be told apart.
        /// </summary>
        private int codeFieldField;
        
        private string messageFieldField;
        
        private IxtaVo.wcfcloud70.PUSPudoPoint[] pudoFieldField;
        
        private string statusFieldField;
        
        /// <summary>
        /// Kept as text. This class never converts it to a date.
        /// </summary>
        private string timestampFieldField;
        
        /// <summary>
        /// Each setter calls this only after a real change. A handler removed concurrently cannot
        /// cause a null call, because the delegate is read into a local first.
        /// </summary>
        protected void RaisePropertyChanged(string propertyName) {
            global::System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new global::System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }

        public event global::System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        [global::System.ComponentModel.BrowsableAttribute(false)]
        public global::System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }
        
        /// <summary>
        /// The element is named PropertyChanged on the wire. IsRequired=true means data lacking it
        /// fails to deserialize.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute(Name="PropertyChanged", IsRequired=true)]
        public global::System.ComponentModel.PropertyChangedEventHandler PropertyChanged1 {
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
        
        [global::System.Runtime.Serialization.DataMemberAttribute(IsRequired=true)]
        public int codeField {
            get {
                return this.codeFieldField;
            }
            set {
                // Value comparison: assigning the stored number again raises nothing.
                if ((this.codeFieldField.Equals(value) != true)) {
                    this.codeFieldField = value;
                    this.RaisePropertyChanged("codeField");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute(IsRequired=true)]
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
        
        /// <summary>
        /// The array may be null or empty. Code iterating it must check both cases.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute(IsRequired=true)]
        public IxtaVo.wcfcloud70.PUSPudoPoint[] pudoField {
            get {
                return this.pudoFieldField;
            }
            set {
                // Compares the array reference only, so editing elements in place leaves pudoField
                // listeners uninformed.
                if ((object.ReferenceEquals(this.pudoFieldField, value) != true)) {
                    this.pudoFieldField = value;
                    this.RaisePropertyChanged("pudoField");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute(IsRequired=true)]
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
        
        [global::System.Runtime.Serialization.DataMemberAttribute(IsRequired=true)]
        public string timestampField {
            get {
                return this.timestampFieldField;
            }
            set {
                // Reference comparison: a separately built string with the same text still counts
                // as a change.
                if ((object.ReferenceEquals(this.timestampFieldField, value) != true)) {
                    this.timestampFieldField = value;
                    this.RaisePropertyChanged("timestampField");
                }
            }
        }
    }
}
