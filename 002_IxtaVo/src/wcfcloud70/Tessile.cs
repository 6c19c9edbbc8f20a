/*
 * Holds one Tessile record of strings, three ints and a double under its own data contract
 * namespace, distinct from the one used by PUSPointHour, PUSPudoPoint and PudoResponse. The setter
 * pattern is the same: store and raise PropertyChanged only on a real change. Here, though, no
 * member is required, and there is no PropertyChanged1 data member. A missing element leaves its
 * field at the default value instead of failing deserialization.
 */
namespace IxtaVo.wcfcloud70 {
    
    
    /// <summary>
    /// Classe di tipo 'Tessile' del contratto dati.
    /// </summary>
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [global::System.Runtime.Serialization.DataContractAttribute(Name="Tessile", Namespace="http://schemas.datacontract.org/2004/07/WcfJalretix")]
    [global::System.SerializableAttribute()]
    public class Tessile : object, global::System.Runtime.Serialization.IExtensibleDataObject, global::System.ComponentModel.INotifyPropertyChanged {
        /// <summary>
        /// Carries elements the contract does not name, so they round-trip through
        /// DataContractSerializer. It is excluded from binary serialization.
        /// </summary>
        [global::System.NonSerializedAttribute()]
        private global::System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        /// <summary>
        /// OptionalField lets binary deserialization proceed when this field is absent from the
        /// stream, leaving it null. The other fields carry the same attribute.
        /// </summary>
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private string ChiaveField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private string EtichettaField;
        
        /// <summary>
        /// IDFormatoDettTessile, IDParent and IDParentFormato default to 0 when missing. After
        /// deserialization, 0 can mean either absent or sent as 0.
        /// </summary>
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private int IDFormatoDettTessileField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private int IDParentField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private int IDParentFormatoField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private string MisuraPaginaField;
        
        /// <summary>
        /// A double with default 0.0 when the element is missing. No range or rounding is applied
        /// here.
        /// </summary>
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private double PrezzoField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private string ValoreField;
        
        /// <summary>
        /// Fires PropertyChanged for the property name passed in. The delegate is copied to a local
        /// before the null test, so a concurrent unsubscribe cannot cause a NullReferenceException.
        /// </summary>
        protected void RaisePropertyChanged(string propertyName) {
            global::System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new global::System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }

        public event global::System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        /// <summary>
        /// Hidden from designers. Its setter raises no change notification.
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
        /// With no IsRequired and no Name, the element is optional and is named Chiave. Members
        /// serialize in ordinal name order: Chiave, Etichetta, IDFormatoDettTessile, IDParent,
        /// IDParentFormato, MisuraPagina, Prezzo, Valore.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string Chiave {
            get {
                return this.ChiaveField;
            }
            set {
                // Compared by reference, so an equal string held in a new instance still raises
                // Chiave.
                if ((object.ReferenceEquals(this.ChiaveField, value) != true)) {
                    this.ChiaveField = value;
                    this.RaisePropertyChanged("Chiave");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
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
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public int IDFormatoDettTessile {
            get {
                return this.IDFormatoDettTessileField;
            }
            set {
                // Value comparison: rewriting the stored number raises nothing.
                if ((this.IDFormatoDettTessileField.Equals(value) != true)) {
                    this.IDFormatoDettTessileField = value;
                    this.RaisePropertyChanged("IDFormatoDettTessile");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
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
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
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
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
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
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public double Prezzo {
            get {
                return this.PrezzoField;
            }
            set {
                // double.Equals counts NaN as equal to NaN and 0.0 as equal to -0.0. In either
                // case the setter stores nothing and stays silent.
                if ((this.PrezzoField.Equals(value) != true)) {
                    this.PrezzoField = value;
                    this.RaisePropertyChanged("Prezzo");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string Valore {
            get {
                return this.ValoreField;
            }
            set {
                if ((object.ReferenceEquals(this.ValoreField, value) != true)) {
                    this.ValoreField = value;
                    // The literal must stay in step with the property name. The compiler does not
                    // check it.
                    this.RaisePropertyChanged("Valore");
                }
            }
        }
    }
}
