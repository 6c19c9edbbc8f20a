/*
 * Carries one PUSPudoPoint record: 32 strings, two ints, two doubles, three bools and two
 * PUSPointHour arrays, all mapped to elements by the data contract below. Each public property
 * guards its own private field; when the new value differs from the stored one, the setter stores
 * it and calls RaisePropertyChanged, which raises PropertyChanged. PudoResponse holds these
 * records in its pudoField array, and each record holds its own rows in hoursField and
 * hoursDistinctField. No member cross-checks related fields, so values such as
 * distanceFromPointField and distanzaField are stored independently.
 */
namespace IxtaVo.wcfcloud70 {
    
    
    /// <summary>
    /// Classe di tipo 'PUSPudoPoint' del contratto dati.
    /// </summary>
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [global::System.Runtime.Serialization.DataContractAttribute(Name="PUSPudoPoint", Namespace="http://schemas.datacontract.org/2004/07/WSCourier")]
    [global::System.SerializableAttribute()]
    public class PUSPudoPoint : object, global::System.Runtime.Serialization.IExtensibleDataObject, global::System.ComponentModel.INotifyPropertyChanged {
        /// <summary>
        /// Holds elements from incoming data that match none of the members below, so they survive
        /// a later re-serialization through DataContractSerializer. NonSerialized keeps it out of
        /// binary serialization only.
        /// </summary>
        [global::System.NonSerializedAttribute()]
        private global::System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        /// <summary>
        /// Backing store for the delegate exposed as the PropertyChanged data member. Nothing in
        /// this class calls it; change notifications go through the event declared further down
        /// instead.
        /// </summary>
        private global::System.ComponentModel.PropertyChangedEventHandler PropertyChanged1Field;
        
        /// <summary>
        /// Like the other 31 string fields, this keeps text exactly as supplied. No trimming,
        /// parsing or length check happens in this class.
        /// </summary>
        private string buildingFieldField;
        
        private string carrierDepotFieldField;
        
        private string carrierInfoFieldField;
        
        private string carrierPudoIdFieldField;
        
        private string complementaryInfoFieldField;
        
        private string complementaryServiceInfo1FieldField;
        
        private string complementaryServiceInfoFieldField;
        
        private string contactNameFieldField;
        
        private string countryFieldField;
        
        private string courierFieldField;
        
        private string departmentFieldField;
        
        /// <summary>
        /// Defaults to false, so a missing value and an explicit false look the same once the
        /// object exists.
        /// </summary>
        private bool disableAccessFieldField;
        
        /// <summary>
        /// A double that this class never derives from other fields, even though distanzaField and
        /// latitudeField also appear here. Whatever the sender puts in is what the getter returns.
        /// </summary>
        private double distanceFromPointFieldField;
        
        /// <summary>
        /// Kept as a string, separate from distanceFromPointField. Setting one never updates the
        /// other.
        /// </summary>
        private string distanzaFieldField;
        
        private bool enabledFieldField;
        
        private string floorFieldField;
        
        /// <summary>
        /// Holds its own array reference, separate from hoursFieldField. The class never derives
        /// one array from the other, so they can differ in length and content.
        /// </summary>
        private IxtaVo.wcfcloud70.PUSPointHour[] hoursDistinctFieldField;
        
        /// <summary>
        /// Holds the caller's array itself; no copy is made on get or set. Code that keeps the
        /// returned array and edits it changes this object's data without any notification.
        /// </summary>
        private IxtaVo.wcfcloud70.PUSPointHour[] hoursFieldField;
        
        /// <summary>
        /// Defaults to 0 when never assigned.
        /// </summary>
        private int idCourierFieldField;
        
        private string languageFieldField;
        
        /// <summary>
        /// Latitude and longitude are strings here, so numeric use needs a parse by the caller,
        /// with its own handling of empty or malformed text.
        /// </summary>
        private string latitudeFieldField;
        
        private string localizationHintFieldField;
        
        private string locationNumberFieldField;
        
        private string longitudeFieldField;
        
        /// <summary>
        /// An int with default 0. This class applies no lower or upper bound, so negative counts
        /// pass through unchanged.
        /// </summary>
        private int maxParcelFieldField;
        
        /// <summary>
        /// A double with default 0.0. No unit or range check is applied.
        /// </summary>
        private double maxWeightFieldField;
        
        private bool parkingFieldField;
        
        private string pointName2FieldField;
        
        private string pointNameFieldField;
        
        private string pudoIdFieldField;
        
        private string serviceFieldField;
        
        private string stateFieldField;
        
        private string street2FieldField;
        
        private string street3FieldField;
        
        private string streetFieldField;
        
        private string streetNumberFieldField;
        
        private string subAreaFieldField;
        
        private string telephoneFieldField;
        
        private string townFieldField;
        
        private string typeFieldField;
        
        private string zipCodeFieldField;
        
        /// <summary>
        /// Called by every setter after the field is updated, so listeners read the new value. The
        /// string it receives must match the property name for bindings to react.
        /// </summary>
        protected void RaisePropertyChanged(string propertyName) {
            // Reading the event into a local first keeps a concurrent unsubscribe between the null
            // check and the call from producing a NullReferenceException.
            global::System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new global::System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Field-like event: subscribers are held by this instance for as long as they stay
        /// attached.
        /// </summary>
        public event global::System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        /// <summary>
        /// The getter and setter only pass the object through. Because no PropertyChanged fires
        /// here, replacing extension data goes unnoticed by listeners.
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
        /// The wire name is PropertyChanged while the C# name is PropertyChanged1, because the
        /// event already takes that identifier. With IsRequired=true, incoming data lacking this
        /// element fails to deserialize.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute(Name="PropertyChanged", IsRequired=true)]
        public global::System.ComponentModel.PropertyChangedEventHandler PropertyChanged1 {
            get {
                return this.PropertyChanged1Field;
            }
            set {
                // Reference comparison: assigning a fresh delegate for the same target and method
                // still counts as a change.
                if ((object.ReferenceEquals(this.PropertyChanged1Field, value) != true)) {
                    this.PropertyChanged1Field = value;
                    this.RaisePropertyChanged("PropertyChanged1");
                }
            }
        }
        
        /// <summary>
        /// Each data member of this class has IsRequired=true, so DataContractSerializer rejects
        /// incoming data that omits any element. Because no Order is given, members are written in
        /// ordinal order of their names.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute(IsRequired=true)]
        public string buildingField {
            get {
                return this.buildingFieldField;
            }
            set {
                // ReferenceEquals decides change, not string content. For example, a string "12"
                // built by concatenation at runtime replacing another "12" instance raises
                // buildingField. Assigning back the very same instance raises nothing.
                if ((object.ReferenceEquals(this.buildingFieldField, value) != true)) {
                    this.buildingFieldField = value;
                    this.RaisePropertyChanged("buildingField");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute(IsRequired=true)]
        public string carrierDepotField {
            get {
                return this.carrierDepotFieldField;
            }
            set {
                if ((object.ReferenceEquals(this.carrierDepotFieldField, value) != true)) {
                    this.carrierDepotFieldField = value;
                    this.RaisePropertyChanged("carrierDepotField");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute(IsRequired=true)]
        public string carrierInfoField {
            get {
                return this.carrierInfoFieldField;
            }
            set {
                if ((object.ReferenceEquals(this.carrierInfoFieldField, value) != true)) {
                    this.carrierInfoFieldField = value;
                    this.RaisePropertyChanged("carrierInfoField");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute(IsRequired=true)]
        public string carrierPudoIdField {
            get {
                return this.carrierPudoIdFieldField;
            }
            set {
                if ((object.ReferenceEquals(this.carrierPudoIdFieldField, value) != true)) {
                    this.carrierPudoIdFieldField = value;
                    this.RaisePropertyChanged("carrierPudoIdField");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute(IsRequired=true)]
        public string complementaryInfoField {
            get {
                return this.complementaryInfoFieldField;
            }
            set {
                if ((object.ReferenceEquals(this.complementaryInfoFieldField, value) != true)) {
                    this.complementaryInfoFieldField = value;
                    this.RaisePropertyChanged("complementaryInfoField");
                }
            }
        }
        
        /// <summary>
        /// Under ordinal ordering, complementaryServiceInfo1Field comes before
        /// complementaryServiceInfoField, because '1' sorts before 'F'. The declaration order here
        /// matches what goes on the wire.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute(IsRequired=true)]
        public string complementaryServiceInfo1Field {
            get {
                return this.complementaryServiceInfo1FieldField;
            }
            set {
                if ((object.ReferenceEquals(this.complementaryServiceInfo1FieldField, value) != true)) {
                    this.complementaryServiceInfo1FieldField = value;
                    this.RaisePropertyChanged("complementaryServiceInfo1Field");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute(IsRequired=true)]
        public string complementaryServiceInfoField {
            get {
                return this.complementaryServiceInfoFieldField;
            }
            set {
                if ((object.ReferenceEquals(this.complementaryServiceInfoFieldField, value) != true)) {
                    this.complementaryServiceInfoFieldField = value;
                    this.RaisePropertyChanged("complementaryServiceInfoField");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute(IsRequired=true)]
        public string contactNameField {
            get {
                return this.contactNameFieldField;
            }
            set {
                if ((object.ReferenceEquals(this.contactNameFieldField, value) != true)) {
                    this.contactNameFieldField = value;
                    this.RaisePropertyChanged("contactNameField");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute(IsRequired=true)]
        public string countryField {
            get {
                return this.countryFieldField;
            }
            set {
                if ((object.ReferenceEquals(this.countryFieldField, value) != true)) {
                    this.countryFieldField = value;
                    this.RaisePropertyChanged("countryField");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute(IsRequired=true)]
        public string courierField {
            get {
                return this.courierFieldField;
            }
            set {
                if ((object.ReferenceEquals(this.courierFieldField, value) != true)) {
                    this.courierFieldField = value;
                    this.RaisePropertyChanged("courierField");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute(IsRequired=true)]
        public string departmentField {
            get {
                return this.departmentFieldField;
            }
            set {
                if ((object.ReferenceEquals(this.departmentFieldField, value) != true)) {
                    this.departmentFieldField = value;
                    this.RaisePropertyChanged("departmentField");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute(IsRequired=true)]
        public bool disableAccessField {
            get {
                return this.disableAccessFieldField;
            }
            set {
                // bool.Equals compares values, so setting true over true is a no-op with no
                // notification.
                if ((this.disableAccessFieldField.Equals(value) != true)) {
                    this.disableAccessFieldField = value;
                    this.RaisePropertyChanged("disableAccessField");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute(IsRequired=true)]
        public double distanceFromPointField {
            get {
                return this.distanceFromPointFieldField;
            }
            set {
                // double.Equals treats NaN as equal to NaN, so storing NaN twice raises only once.
                // It also treats 0.0 and -0.0 as equal, so switching between them stores nothing
                // and raises nothing.
                if ((this.distanceFromPointFieldField.Equals(value) != true)) {
                    this.distanceFromPointFieldField = value;
                    this.RaisePropertyChanged("distanceFromPointField");
                }
            }
        }
        
        /// <summary>
        /// This setter compares by reference, while distanceFromPointField compares by value.
        /// Equal-looking updates can therefore notify here but not there.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute(IsRequired=true)]
        public string distanzaField {
            get {
                return this.distanzaFieldField;
            }
            set {
                if ((object.ReferenceEquals(this.distanzaFieldField, value) != true)) {
                    this.distanzaFieldField = value;
                    this.RaisePropertyChanged("distanzaField");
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
        public string floorField {
            get {
                return this.floorFieldField;
            }
            set {
                if ((object.ReferenceEquals(this.floorFieldField, value) != true)) {
                    this.floorFieldField = value;
                    this.RaisePropertyChanged("floorField");
                }
            }
        }
        
        /// <summary>
        /// Setting null is accepted and raises hoursDistinctField if an array was stored before.
        /// Callers reading it must handle null as well as an empty array.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute(IsRequired=true)]
        public IxtaVo.wcfcloud70.PUSPointHour[] hoursDistinctField {
            get {
                return this.hoursDistinctFieldField;
            }
            set {
                // Only the array reference is compared. Replacing one element inside the stored
                // array raises nothing here. The PUSPointHour element raises its own
                // PropertyChanged only if one of its properties is set.
                if ((object.ReferenceEquals(this.hoursDistinctFieldField, value) != true)) {
                    this.hoursDistinctFieldField = value;
                    this.RaisePropertyChanged("hoursDistinctField");
                }
            }
        }
        
        /// <summary>
        /// Holds PUSPointHour rows. The class neither sorts them nor removes duplicates, so order
        /// and repeats are whatever the sender or caller supplied.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute(IsRequired=true)]
        public IxtaVo.wcfcloud70.PUSPointHour[] hoursField {
            get {
                return this.hoursFieldField;
            }
            set {
                if ((object.ReferenceEquals(this.hoursFieldField, value) != true)) {
                    this.hoursFieldField = value;
                    this.RaisePropertyChanged("hoursField");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute(IsRequired=true)]
        public int idCourierField {
            get {
                return this.idCourierFieldField;
            }
            set {
                // int.Equals compares by value, so writing the same number again is silently
                // ignored.
                if ((this.idCourierFieldField.Equals(value) != true)) {
                    this.idCourierFieldField = value;
                    this.RaisePropertyChanged("idCourierField");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute(IsRequired=true)]
        public string languageField {
            get {
                return this.languageFieldField;
            }
            set {
                if ((object.ReferenceEquals(this.languageFieldField, value) != true)) {
                    this.languageFieldField = value;
                    this.RaisePropertyChanged("languageField");
                }
            }
        }
        
        /// <summary>
        /// Stored as received. For example, "45.1" and "45.10" are different strings and both pass
        /// through unchanged, with no conversion to a number.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute(IsRequired=true)]
        public string latitudeField {
            get {
                return this.latitudeFieldField;
            }
            set {
                if ((object.ReferenceEquals(this.latitudeFieldField, value) != true)) {
                    this.latitudeFieldField = value;
                    this.RaisePropertyChanged("latitudeField");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute(IsRequired=true)]
        public string localizationHintField {
            get {
                return this.localizationHintFieldField;
            }
            set {
                if ((object.ReferenceEquals(this.localizationHintFieldField, value) != true)) {
                    this.localizationHintFieldField = value;
                    this.RaisePropertyChanged("localizationHintField");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute(IsRequired=true)]
        public string locationNumberField {
            get {
                return this.locationNumberFieldField;
            }
            set {
                if ((object.ReferenceEquals(this.locationNumberFieldField, value) != true)) {
                    this.locationNumberFieldField = value;
                    this.RaisePropertyChanged("locationNumberField");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute(IsRequired=true)]
        public string longitudeField {
            get {
                return this.longitudeFieldField;
            }
            set {
                if ((object.ReferenceEquals(this.longitudeFieldField, value) != true)) {
                    this.longitudeFieldField = value;
                    this.RaisePropertyChanged("longitudeField");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute(IsRequired=true)]
        public int maxParcelField {
            get {
                return this.maxParcelFieldField;
            }
            set {
                if ((this.maxParcelFieldField.Equals(value) != true)) {
                    this.maxParcelFieldField = value;
                    this.RaisePropertyChanged("maxParcelField");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute(IsRequired=true)]
        public double maxWeightField {
            get {
                return this.maxWeightFieldField;
            }
            set {
                if ((this.maxWeightFieldField.Equals(value) != true)) {
                    // Uses double.Equals, so the NaN and signed-zero rules described for
                    // distanceFromPointField apply here too.
                    this.maxWeightFieldField = value;
                    this.RaisePropertyChanged("maxWeightField");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute(IsRequired=true)]
        public bool parkingField {
            get {
                return this.parkingFieldField;
            }
            set {
                if ((this.parkingFieldField.Equals(value) != true)) {
                    this.parkingFieldField = value;
                    this.RaisePropertyChanged("parkingField");
                }
            }
        }
        
        /// <summary>
        /// Sorted ordinally, pointName2Field precedes pointNameField because '2' sorts before 'F'.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute(IsRequired=true)]
        public string pointName2Field {
            get {
                return this.pointName2FieldField;
            }
            set {
                if ((object.ReferenceEquals(this.pointName2FieldField, value) != true)) {
                    this.pointName2FieldField = value;
                    this.RaisePropertyChanged("pointName2Field");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute(IsRequired=true)]
        public string pointNameField {
            get {
                return this.pointNameFieldField;
            }
            set {
                if ((object.ReferenceEquals(this.pointNameFieldField, value) != true)) {
                    this.pointNameFieldField = value;
                    this.RaisePropertyChanged("pointNameField");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute(IsRequired=true)]
        public string pudoIdField {
            get {
                return this.pudoIdFieldField;
            }
            set {
                if ((object.ReferenceEquals(this.pudoIdFieldField, value) != true)) {
                    this.pudoIdFieldField = value;
                    this.RaisePropertyChanged("pudoIdField");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute(IsRequired=true)]
        public string serviceField {
            get {
                return this.serviceFieldField;
            }
            set {
                if ((object.ReferenceEquals(this.serviceFieldField, value) != true)) {
                    this.serviceFieldField = value;
                    this.RaisePropertyChanged("serviceField");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute(IsRequired=true)]
        public string stateField {
            get {
                return this.stateFieldField;
            }
            set {
                if ((object.ReferenceEquals(this.stateFieldField, value) != true)) {
                    this.stateFieldField = value;
                    this.RaisePropertyChanged("stateField");
                }
            }
        }
        
        /// <summary>
        /// Ordinal order gives street2Field, street3Field, streetField, streetNumberField, matching
        /// the declaration order below.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute(IsRequired=true)]
        public string street2Field {
            get {
                return this.street2FieldField;
            }
            set {
                if ((object.ReferenceEquals(this.street2FieldField, value) != true)) {
                    this.street2FieldField = value;
                    this.RaisePropertyChanged("street2Field");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute(IsRequired=true)]
        public string street3Field {
            get {
                return this.street3FieldField;
            }
            set {
                if ((object.ReferenceEquals(this.street3FieldField, value) != true)) {
                    this.street3FieldField = value;
                    this.RaisePropertyChanged("street3Field");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute(IsRequired=true)]
        public string streetField {
            get {
                return this.streetFieldField;
            }
            set {
                if ((object.ReferenceEquals(this.streetFieldField, value) != true)) {
                    this.streetFieldField = value;
                    this.RaisePropertyChanged("streetField");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute(IsRequired=true)]
        public string streetNumberField {
            get {
                return this.streetNumberFieldField;
            }
            set {
                if ((object.ReferenceEquals(this.streetNumberFieldField, value) != true)) {
                    this.streetNumberFieldField = value;
                    this.RaisePropertyChanged("streetNumberField");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute(IsRequired=true)]
        public string subAreaField {
            get {
                return this.subAreaFieldField;
            }
            set {
                if ((object.ReferenceEquals(this.subAreaFieldField, value) != true)) {
                    this.subAreaFieldField = value;
                    this.RaisePropertyChanged("subAreaField");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute(IsRequired=true)]
        public string telephoneField {
            get {
                return this.telephoneFieldField;
            }
            set {
                if ((object.ReferenceEquals(this.telephoneFieldField, value) != true)) {
                    this.telephoneFieldField = value;
                    this.RaisePropertyChanged("telephoneField");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute(IsRequired=true)]
        public string townField {
            get {
                return this.townFieldField;
            }
            set {
                if ((object.ReferenceEquals(this.townFieldField, value) != true)) {
                    this.townFieldField = value;
                    this.RaisePropertyChanged("townField");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute(IsRequired=true)]
        public string typeField {
            get {
                return this.typeFieldField;
            }
            set {
                if ((object.ReferenceEquals(this.typeFieldField, value) != true)) {
                    this.typeFieldField = value;
                    this.RaisePropertyChanged("typeField");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute(IsRequired=true)]
        public string zipCodeField {
            get {
                return this.zipCodeFieldField;
            }
            set {
                // The literal passed to RaisePropertyChanged is not tied to the property by the
                // compiler. Renaming a property without editing its literal leaves bound listeners
                // waiting for a name that never arrives.
                if ((object.ReferenceEquals(this.zipCodeFieldField, value) != true)) {
                    this.zipCodeFieldField = value;
                    this.RaisePropertyChanged("zipCodeField");
                }
            }
        }
    }
}
