namespace IxtaVo.SolviMex {
    using System.Runtime.Serialization;
    
    
    /// <summary>
    /// Classe corrispondente al tipo complesso "EsitoInfoDataSpedizioneFormato" presente nello schema.
    /// </summary>
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="EsitoInfoDataSpedizioneFormato", Namespace="http://schemas.datacontract.org/2004/07/WcfJalretix")]
    [System.SerializableAttribute()]
    public partial class EsitoInfoDataSpedizioneFormato : object, System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged {
        
        [System.NonSerializedAttribute()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.DateTime DataFuturaCasaField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string DesGiornoCasaField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string EsitoField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int iGGCasaField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int iIDGruppoField;
        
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
        public System.DateTime DataFuturaCasa {
            get {
                return this.DataFuturaCasaField;
            }
            set {
                if ((this.DataFuturaCasaField.Equals(value) != true)) {
                    this.DataFuturaCasaField = value;
                    this.RaisePropertyChanged("DataFuturaCasa");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string DesGiornoCasa {
            get {
                return this.DesGiornoCasaField;
            }
            set {
                if ((object.ReferenceEquals(this.DesGiornoCasaField, value) != true)) {
                    this.DesGiornoCasaField = value;
                    this.RaisePropertyChanged("DesGiornoCasa");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Esito {
            get {
                return this.EsitoField;
            }
            set {
                if ((object.ReferenceEquals(this.EsitoField, value) != true)) {
                    this.EsitoField = value;
                    this.RaisePropertyChanged("Esito");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int iGGCasa {
            get {
                return this.iGGCasaField;
            }
            set {
                if ((this.iGGCasaField.Equals(value) != true)) {
                    this.iGGCasaField = value;
                    this.RaisePropertyChanged("iGGCasa");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int iIDGruppo {
            get {
                return this.iIDGruppoField;
            }
            set {
                if ((this.iIDGruppoField.Equals(value) != true)) {
                    this.iIDGruppoField = value;
                    this.RaisePropertyChanged("iIDGruppo");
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
    
    /// <summary>
    /// Classe corrispondente al tipo complesso "Notifica" presente nello schema.
    /// </summary>
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="Notifica", Namespace="http://schemas.datacontract.org/2004/07/WcfJalretix")]
    [System.SerializableAttribute()]
    public partial class Notifica : object, System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged {
        
        [System.NonSerializedAttribute()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string DescrizioneField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int OccorrenzaField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string UrlField;
        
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
        public string Descrizione {
            get {
                return this.DescrizioneField;
            }
            set {
                if ((object.ReferenceEquals(this.DescrizioneField, value) != true)) {
                    this.DescrizioneField = value;
                    this.RaisePropertyChanged("Descrizione");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int Occorrenza {
            get {
                return this.OccorrenzaField;
            }
            set {
                if ((this.OccorrenzaField.Equals(value) != true)) {
                    this.OccorrenzaField = value;
                    this.RaisePropertyChanged("Occorrenza");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Url {
            get {
                return this.UrlField;
            }
            set {
                if ((object.ReferenceEquals(this.UrlField, value) != true)) {
                    this.UrlField = value;
                    this.RaisePropertyChanged("Url");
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
    
    /// <summary>
    /// Classe corrispondente al tipo complesso "Tessile" presente nello schema.
    /// </summary>
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="Tessile", Namespace="http://schemas.datacontract.org/2004/07/WcfJalretix")]
    [System.SerializableAttribute()]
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

namespace IxtaVo.SolviMex {
    using System.Runtime.Serialization;
    
    
    /// <summary>
    /// Classe corrispondente al tipo complesso "PudoResponse" presente nello schema.
    /// </summary>
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [global::System.Runtime.Serialization.DataContractAttribute(Name="PudoResponse", Namespace="http://schemas.datacontract.org/2004/07/WcfJalretix.WSCourier")]
    [global::System.SerializableAttribute()]
    public partial class PudoResponse : object, global::System.Runtime.Serialization.IExtensibleDataObject, global::System.ComponentModel.INotifyPropertyChanged {
        
        [global::System.NonSerializedAttribute()]
        private global::System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        private global::System.ComponentModel.PropertyChangedEventHandler PropertyChanged1Field;
        
        private int codeFieldField;
        
        private string messageFieldField;
        
        private IxtaVo.SolviMex.PUSPudoPoint[] pudoFieldField;
        
        private string statusFieldField;
        
        private string timestampFieldField;
        
        [global::System.ComponentModel.BrowsableAttribute(false)]
        public global::System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }
        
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
        
        [global::System.Runtime.Serialization.DataMemberAttribute(IsRequired=true)]
        public IxtaVo.SolviMex.PUSPudoPoint[] pudoField {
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
                if ((object.ReferenceEquals(this.timestampFieldField, value) != true)) {
                    this.timestampFieldField = value;
                    this.RaisePropertyChanged("timestampField");
                }
            }
        }
        
        public event global::System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        protected void RaisePropertyChanged(string propertyName) {
            global::System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new global::System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    /// <summary>
    /// Classe corrispondente al tipo complesso "PUSPudoPoint" presente nello schema.
    /// </summary>
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [global::System.Runtime.Serialization.DataContractAttribute(Name="PUSPudoPoint", Namespace="http://schemas.datacontract.org/2004/07/WcfJalretix.WSCourier")]
    [global::System.SerializableAttribute()]
    public partial class PUSPudoPoint : object, global::System.Runtime.Serialization.IExtensibleDataObject, global::System.ComponentModel.INotifyPropertyChanged {
        
        [global::System.NonSerializedAttribute()]
        private global::System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        private global::System.ComponentModel.PropertyChangedEventHandler PropertyChanged1Field;
        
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
        
        private IxtaVo.SolviMex.PUSPointHour[] hoursDistinctFieldField;
        
        private IxtaVo.SolviMex.PUSPointHour[] hoursFieldField;
        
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
        
        private string uRL_PhotoFieldField;
        
        private string uRL_PlanFieldField;
        
        private string zipCodeFieldField;
        
        [global::System.ComponentModel.BrowsableAttribute(false)]
        public global::System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }
        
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
                if ((this.distanceFromPointFieldField.Equals(value) != true)) {
                    this.distanceFromPointFieldField = value;
                    this.RaisePropertyChanged("distanceFromPointField");
                }
            }
        }
        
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
        
        [global::System.Runtime.Serialization.DataMemberAttribute(IsRequired=true)]
        public IxtaVo.SolviMex.PUSPointHour[] hoursDistinctField {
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
        
        [global::System.Runtime.Serialization.DataMemberAttribute(IsRequired=true)]
        public IxtaVo.SolviMex.PUSPointHour[] hoursField {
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
        public string uRL_PhotoField {
            get {
                return this.uRL_PhotoFieldField;
            }
            set {
                if ((object.ReferenceEquals(this.uRL_PhotoFieldField, value) != true)) {
                    this.uRL_PhotoFieldField = value;
                    this.RaisePropertyChanged("uRL_PhotoField");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute(IsRequired=true)]
        public string uRL_PlanField {
            get {
                return this.uRL_PlanFieldField;
            }
            set {
                if ((object.ReferenceEquals(this.uRL_PlanFieldField, value) != true)) {
                    this.uRL_PlanFieldField = value;
                    this.RaisePropertyChanged("uRL_PlanField");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute(IsRequired=true)]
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
        
        public event global::System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        protected void RaisePropertyChanged(string propertyName) {
            global::System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new global::System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
