namespace IxtaVo.wcfcloud15tls12 {
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Runtime.Serialization.DataContractAttribute(Name="Tessile", Namespace="http://schemas.datacontract.org/2004/07/WcfJalretix")]
    public partial class Tessile : object, System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged {
        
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
        
        /// <remarks/>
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
        
        /// <remarks/>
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
        
        /// <remarks/>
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
        
        /// <remarks/>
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
        
        /// <remarks/>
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
        
        /// <remarks/>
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
        
        /// <remarks/>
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
        
        /// <remarks/>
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
    
    [System.Runtime.Serialization.DataContractAttribute(Name="PudoResponse", Namespace="http://schemas.datacontract.org/2004/07/WSCourier")]
    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class PudoResponse : object, System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged {
        
        [System.NonSerializedAttribute()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        private System.ComponentModel.PropertyChangedEventHandler PropertyChanged1Field;
        
        private int codeFieldField;
        
        private string messageFieldField;
        
        private IxtaVo.wcfcloud15tls12.PUSPudoPoint[] pudoFieldField;
        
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
        
        /// <remarks/>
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
        
        /// <remarks/>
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
        
        /// <remarks/>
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
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true)]
        public IxtaVo.wcfcloud15tls12.PUSPudoPoint[] pudoField {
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
        
        /// <remarks/>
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
        
        /// <remarks/>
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
    
    [System.Serializable]
    [System.Diagnostics.DebuggerStepThrough]
    [System.CodeDom.Compiler.GeneratedCode("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="PUSPudoPoint", Namespace="http://schemas.datacontract.org/2004/07/WSCourier")]
    public partial class PUSPudoPoint : object, System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged {
        
        [System.NonSerializedAttribute()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        private System.ComponentModel.PropertyChangedEventHandler PropertyChanged1Field;
        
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
        
        private bool disableAccessFieldField;
        
        private double distanceFromPointFieldField;
        
        private string distanzaFieldField;
        
        private bool enabledFieldField;
        
        private string floorFieldField;
        
        private IxtaVo.wcfcloud15tls12.PUSPointHour[] hoursDistinctFieldField;
        
        private IxtaVo.wcfcloud15tls12.PUSPointHour[] hoursFieldField;
        
        private int idCourierFieldField;
        
        private string languageFieldField;
        
        private string latitudeFieldField;
        
        private string localizationHintFieldField;
        
        private string locationNumberFieldField;
        
        private string longitudeFieldField;
        
        private int maxParcelFieldField;
        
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
        
        [global::System.ComponentModel.BrowsableAttribute(false)]
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }
        
        /// <remarks/>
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
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true)]
        public string buildingField {
            get {
                return this.buildingFieldField;
            }
            set {
                if ((object.ReferenceEquals(this.buildingFieldField, value) != true)) {
                    this.buildingFieldField = value;
                    this.RaisePropertyChanged("buildingField");
                }
            }
        }
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true)]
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
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true)]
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
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true)]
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
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true)]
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
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true)]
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
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true)]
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
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true)]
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
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true)]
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
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true)]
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
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true)]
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
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true)]
        public bool disableAccessField {
            get {
                return this.disableAccessFieldField;
            }
            set {
                if ((this.disableAccessFieldField.Equals(value) != true)) {
                    this.disableAccessFieldField = value;
                    this.RaisePropertyChanged("disableAccessField");
                }
            }
        }
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true)]
        public double distanceFromPointField {
            get {
                return this.distanceFromPointFieldField;
            }
            set {
                if ((this.distanceFromPointFieldField.Equals(value) != true)) {
                    this.distanceFromPointFieldField = value;
                    this.RaisePropertyChanged("distanceFromPointField");
                }
            }
        }
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true)]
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
        
        /// <remarks/>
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
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true)]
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
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true)]
        public IxtaVo.wcfcloud15tls12.PUSPointHour[] hoursDistinctField {
            get {
                return this.hoursDistinctFieldField;
            }
            set {
                if ((object.ReferenceEquals(this.hoursDistinctFieldField, value) != true)) {
                    this.hoursDistinctFieldField = value;
                    this.RaisePropertyChanged("hoursDistinctField");
                }
            }
        }
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true)]
        public IxtaVo.wcfcloud15tls12.PUSPointHour[] hoursField {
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
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true)]
        public int idCourierField {
            get {
                return this.idCourierFieldField;
            }
            set {
                if ((this.idCourierFieldField.Equals(value) != true)) {
                    this.idCourierFieldField = value;
                    this.RaisePropertyChanged("idCourierField");
                }
            }
        }
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true)]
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
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true)]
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
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true)]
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
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true)]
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
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true)]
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
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true)]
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
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true)]
        public double maxWeightField {
            get {
                return this.maxWeightFieldField;
            }
            set {
                if ((this.maxWeightFieldField.Equals(value) != true)) {
                    this.maxWeightFieldField = value;
                    this.RaisePropertyChanged("maxWeightField");
                }
            }
        }
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true)]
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
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true)]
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
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true)]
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
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true)]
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
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true)]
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
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true)]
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
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true)]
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
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true)]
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
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true)]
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
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true)]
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
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true)]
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
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true)]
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
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true)]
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
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true)]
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
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true)]
        public string zipCodeField {
            get {
                return this.zipCodeFieldField;
            }
            set {
                if ((object.ReferenceEquals(this.zipCodeFieldField, value) != true)) {
                    this.zipCodeFieldField = value;
                    this.RaisePropertyChanged("zipCodeField");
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
    
    [System.Serializable]
    [System.Diagnostics.DebuggerStepThrough]
    [System.CodeDom.Compiler.GeneratedCode("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="PUSPointHour", Namespace="http://schemas.datacontract.org/2004/07/WSCourier")]
    public partial class PUSPointHour : object, System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged {
        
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
        
        /// <remarks/>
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
        
        /// <remarks/>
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
        
        /// <remarks/>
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
        
        /// <remarks/>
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
        
        /// <remarks/>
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
        
        /// <remarks/>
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
        
        /// <remarks/>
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
        
        /// <remarks/>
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
        
        /// <remarks/>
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
        
        /// <remarks/>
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
        
        /// <remarks/>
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
