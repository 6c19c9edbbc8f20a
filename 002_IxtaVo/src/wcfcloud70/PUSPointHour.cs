/*
 * Holds one PUSPointHour row: one int, seven strings and two bools, read and written through the
 * data contract declared below. Each public property guards its own private field. When the new
 * value differs from the stored one, the setter stores it and then calls RaisePropertyChanged,
 * which raises PropertyChanged for any subscribers. Rows reach callers through the hoursField and
 * hoursDistinctField arrays of PUSPudoPoint. Nothing here parses, validates or cross-checks the
 * values it stores.
 */
namespace IxtaVo.wcfcloud70 {
    
    
    /// <summary>
    /// Classe di tipo 'PUSPointHour' del contratto dati.
    /// </summary>
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [global::System.Runtime.Serialization.DataContractAttribute(Name="PUSPointHour", Namespace="http://schemas.datacontract.org/2004/07/WSCourier")]
    [global::System.SerializableAttribute()]
    public class PUSPointHour : object, global::System.Runtime.Serialization.IExtensibleDataObject, global::System.ComponentModel.INotifyPropertyChanged {
        /// <summary>
        /// Receives incoming elements that match no member of this contract, so
        /// DataContractSerializer can write them back out when the object is serialized again.
        /// NonSerialized affects only [Serializable]-style binary serialization, not the data
        /// contract path.
        /// </summary>
        [global::System.NonSerializedAttribute()]
        private global::System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        /// <summary>
        /// Backing store for PropertyChanged1, a delegate that travels as a data member named
        /// PropertyChanged. It is separate from the PropertyChanged event declared below, and this
        /// class never invokes it.
        /// </summary>
        private global::System.ComponentModel.PropertyChangedEventHandler PropertyChanged1Field;
        
        /// <summary>
        /// The seven string fields keep text exactly as received or assigned. closeTimeField,
        /// openTimeField, time1Field and time2Field are never turned into times here, so any format
        /// rules belong to the caller.
        /// </summary>
        private string closeTimeFieldField;
        
        /// <summary>
        /// Defaults to 0 until a setter or the deserializer fills it, so a new instance reports 0
        /// even though no value was received.
        /// </summary>
        private int dayOfWeekFieldField;
        
        private string dayTimeFieldField;
        
        private string desAperturaFieldField;
        
        private string desGiornoFieldField;
        
        private bool enabledFieldField;
        
        private bool openFieldField;
        
        private string openTimeFieldField;
        
        private string time1FieldField;
        
        private string time2FieldField;
        
        /// <summary>
        /// Every setter calls this after storing the new value, so a handler that reads the
        /// property back sees the updated value, not the old one.
        /// </summary>
        protected void RaisePropertyChanged(string propertyName) {
            // Copying the delegate to a local before the null test means a handler removed on
            // another thread between the test and the call cannot cause a NullReferenceException.
            global::System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            // With no subscribers, the change is stored and nothing else happens.
            if ((propertyChanged != null)) {
                propertyChanged(this, new global::System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }

        public event global::System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        /// <summary>
        /// Hidden from property grids and designers. Unlike the data properties, this setter stores
        /// the value without raising PropertyChanged.
        /// </summary>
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
        /// IsRequired=true makes DataContractSerializer throw a SerializationException when
        /// incoming data lacks the PropertyChanged element. The C# name ends in 1 because the class
        /// cannot have a second member called PropertyChanged next to the event.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute(Name="PropertyChanged", IsRequired=true)]
        public global::System.ComponentModel.PropertyChangedEventHandler PropertyChanged1 {
            get {
                return this.PropertyChanged1Field;
            }
            set {
                // Delegates are compared by reference. A new delegate instance wrapping the same
                // method still counts as a change and raises the notification.
                if ((object.ReferenceEquals(this.PropertyChanged1Field, value) != true)) {
                    this.PropertyChanged1Field = value;
                    this.RaisePropertyChanged("PropertyChanged1");
                }
            }
        }
        
        /// <summary>
        /// Like every data member in this class, this one is IsRequired, so deserialization fails
        /// if its element is absent. A present element with a null value is still accepted.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute(IsRequired=true)]
        public string closeTimeField {
            get {
                return this.closeTimeFieldField;
            }
            set {
                // Strings are compared by reference, not by content. Assigning a runtime-built
                // string equal to the current text still raises closeTimeField. Reassigning the
                // same instance raises nothing. The other string setters follow this rule.
                if ((object.ReferenceEquals(this.closeTimeFieldField, value) != true)) {
                    this.closeTimeFieldField = value;
                    this.RaisePropertyChanged("closeTimeField");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute(IsRequired=true)]
        public int dayOfWeekField {
            get {
                return this.dayOfWeekFieldField;
            }
            set {
                // int.Equals compares values, so storing 3 over 3 raises nothing. The bool setters
                // below apply the same value test.
                if ((this.dayOfWeekFieldField.Equals(value) != true)) {
                    this.dayOfWeekFieldField = value;
                    this.RaisePropertyChanged("dayOfWeekField");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute(IsRequired=true)]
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
        
        [global::System.Runtime.Serialization.DataMemberAttribute(IsRequired=true)]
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
        
        [global::System.Runtime.Serialization.DataMemberAttribute(IsRequired=true)]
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
        
        [global::System.Runtime.Serialization.DataMemberAttribute(IsRequired=true)]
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
        
        [global::System.Runtime.Serialization.DataMemberAttribute(IsRequired=true)]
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
        
        [global::System.Runtime.Serialization.DataMemberAttribute(IsRequired=true)]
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
        
        [global::System.Runtime.Serialization.DataMemberAttribute(IsRequired=true)]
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
        
        [global::System.Runtime.Serialization.DataMemberAttribute(IsRequired=true)]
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
    }
}
