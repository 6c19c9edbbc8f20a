/*
 * Declares nine serializable data contracts in one shared contract namespace, read and written by
 * DataContractSerializer as WCF uses it. Each class keeps private backing fields and exposes them
 * through [DataMember] properties. Each setter stores a new value and raises PropertyChanged only
 * when it differs from the stored one. Each class also holds an ExtensionDataObject, so elements
 * it does not declare survive a read-then-write round trip. No class calls another or shares
 * state: values arrive from the serializer or calling code, are read back through getters, and are
 * observed through each instance's own PropertyChanged event. Warning 1591, about missing XML doc
 * comments, is switched off until the closing restore.
 */
#pragma warning disable 1591

namespace IxtaVo.wcfcloud15tls12 {
    
    
    /// <summary>
    /// SendIDPhoto has eight members: one bool, four ints and three strings. The Name and Namespace
    /// in its DataContractAttribute, not the CLR class name, set the XML type name, so changing
    /// either stops it matching the peer's contract. DebuggerStepThrough makes the debugger step
    /// over these accessors instead of entering them.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [global::System.SerializableAttribute()]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.Runtime.Serialization.DataContractAttribute(Name="SendIDPhoto", Namespace="http://schemas.datacontract.org/2004/07/WcfJalretix")]

    public class SendIDPhoto : object, global::System.Runtime.Serialization.IExtensibleDataObject, global::System.ComponentModel.INotifyPropertyChanged {
        
        /// <summary>
        /// NonSerialized keeps this buffer out of [Serializable] runtime serialization. It is null
        /// on a new instance and is filled only through ExtensionData, with incoming elements that
        /// match no DataMember here.
        /// </summary>
        [global::System.NonSerializedAttribute()]
        private global::System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        /// <summary>
        /// No DataMember in this class sets IsRequired, so an incoming message without this element
        /// leaves the field at false rather than failing. The same holds for every other optional
        /// field below, each keeping its type's default.
        /// </summary>
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool CorrezioneField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private int DimensioneField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private string NomeFileField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private string PathSave_FolderField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private string PathSave_RootField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private int PixelHeightField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private int PixelWidthField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private int TipoInvioField;
        
        /// <summary>
        /// Browsable(false) hides this member from property grids. The serializer stores unknown
        /// elements here on read and writes them back on write, so a received object can be sent
        /// back without losing them.
        /// </summary>
        [global::System.ComponentModel.BrowsableAttribute(false)]
        public global::System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            // Unlike the data properties, this setter neither compares values nor raises
            // PropertyChanged, so replacing the extension data is never reported to listeners.
            set {
                this.extensionDataField = value;
            }
        }
        
        /// <summary>
        /// With no Name given, the XML element name is the property name itself, so renaming the
        /// property renames the element on the wire. The serializer writes members in ordinal name
        /// order, so moving declarations in the source does not change the XML.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public bool Correzione {
            get {
                return this.CorrezioneField;
            }
            set {
                // The value-type Equals compares by value. Setting true on a fresh instance raises
                // PropertyChanged once; setting true again finds the values equal and does
                // nothing.
                if ((this.CorrezioneField.Equals(value) != true)) {
                    this.CorrezioneField = value;
                    this.RaisePropertyChanged("Correzione");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public int Dimensione {
            get {
                return this.DimensioneField;
            }
            set {
                // Any int is accepted, including zero and negatives; no range is checked before
                // storing. Because DataMemberAttribute leaves EmitDefaultValue on, a 0 here is
                // still written as an element.
                if ((this.DimensioneField.Equals(value) != true)) {
                    this.DimensioneField = value;
                    this.RaisePropertyChanged("Dimensione");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string NomeFile {
            get {
                return this.NomeFileField;
            }
            set {
                // ReferenceEquals compares string instances, not their text. Two separately built
                // strings with the same characters count as a change, so the field is replaced and
                // the event fires. Assigning the very same instance, or null over null, raises
                // nothing.
                if ((object.ReferenceEquals(this.NomeFileField, value) != true)) {
                    this.NomeFileField = value;
                    this.RaisePropertyChanged("NomeFile");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string PathSave_Folder {
            get {
                return this.PathSave_FolderField;
            }
            set {
                // Null is a legal value and is stored like any other string. Assigning null after
                // a value raises PropertyChanged, because a string reference and null are never
                // the same reference.
                if ((object.ReferenceEquals(this.PathSave_FolderField, value) != true)) {
                    this.PathSave_FolderField = value;
                    this.RaisePropertyChanged("PathSave_Folder");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string PathSave_Root {
            get {
                return this.PathSave_RootField;
            }
            set {
                // No path joining or validation happens here. This value and PathSave_Folder are
                // stored independently, and setting one never touches or notifies the other.
                if ((object.ReferenceEquals(this.PathSave_RootField, value) != true)) {
                    this.PathSave_RootField = value;
                    this.RaisePropertyChanged("PathSave_Root");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public int PixelHeight {
            get {
                return this.PixelHeightField;
            }
            set {
                // PixelHeight and PixelWidth are separate members with separate notifications.
                // Changing both raises two PropertyChanged events, one per setter call, in the
                // order the caller assigns them.
                if ((this.PixelHeightField.Equals(value) != true)) {
                    this.PixelHeightField = value;
                    this.RaisePropertyChanged("PixelHeight");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public int PixelWidth {
            get {
                return this.PixelWidthField;
            }
            set {
                if ((this.PixelWidthField.Equals(value) != true)) {
                    this.PixelWidthField = value;
                    this.RaisePropertyChanged("PixelWidth");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public int TipoInvio {
            get {
                return this.TipoInvioField;
            }
            set {
                // A received message without this element leaves 0, which a reader cannot tell
                // apart from an explicit 0 sent by the peer.
                if ((this.TipoInvioField.Equals(value) != true)) {
                    this.TipoInvioField = value;
                    this.RaisePropertyChanged("TipoInvio");
                }
            }
        }
        
        /// <summary>
        /// The event is field-like, so += and -= add and remove delegates on this instance only.
        /// Handlers run synchronously inside the setter that triggered them, on the caller's
        /// thread.
        /// </summary>
        public event global::System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        /// <summary>
        /// Protected, so a subclass can raise notifications for its own members. The name passed
        /// must equal the property name exactly, because listeners match on that string.
        /// </summary>
        protected void RaisePropertyChanged(string propertyName) {
            // Copying the delegate to a local first means a handler removed on another thread
            // between the null check and the call cannot cause a NullReferenceException. The
            // snapshot may still call a handler that was just removed.
            global::System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                // The field is already assigned before this call runs. If a handler throws, the
                // exception leaves the setter, but the new value stays stored.
                propertyChanged(this, new global::System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }

    /// <summary>
    /// EsitoSendIDPhoto carries one string and two ints. It follows the same pattern as the class
    /// above, with its own extension buffer and event, and shares no state with SendIDPhoto.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [global::System.SerializableAttribute()]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.Runtime.Serialization.DataContractAttribute(Name="EsitoSendIDPhoto", Namespace="http://schemas.datacontract.org/2004/07/WcfJalretix")]

    public class EsitoSendIDPhoto : object, global::System.Runtime.Serialization.IExtensibleDataObject, global::System.ComponentModel.INotifyPropertyChanged {

        /// <summary>
        /// Kept out of [Serializable] runtime serialization; it holds only elements the
        /// DataContractSerializer found but could not map to a member of this class.
        /// </summary>
        [global::System.NonSerializedAttribute()]

        private global::System.Runtime.Serialization.ExtensionDataObject extensionDataField;

        /// <summary>
        /// A missing element leaves this string null, not empty, so readers that call methods on
        /// DescEsito must handle null.
        /// </summary>
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]

        private string DescEsitoField;

        [global::System.Runtime.Serialization.OptionalFieldAttribute()]

        private int iEsitoField;

        [global::System.Runtime.Serialization.OptionalFieldAttribute()]

        private int iIDFotoField;
        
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
        /// ReferenceEquals decides whether to notify, so reassigning equal text from a different
        /// string instance still raises PropertyChanged.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]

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

        /// <summary>
        /// Ordinal ordering puts uppercase before lowercase, so on the wire DescEsito is written
        /// before iEsito and iIDFoto, whatever their declaration order.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]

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
        
        /// <summary>
        /// IDFotoAlbum and ElencoSubDettOrdine also declare an iIDFoto member, but nothing here
        /// copies or compares values between these classes.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public int iIDFoto {
            get {
                return this.iIDFotoField;
            }
            set {
                if ((this.iIDFotoField.Equals(value) != true)) {
                    this.iIDFotoField = value;
                    this.RaisePropertyChanged("iIDFoto");
                }
            }
        }
        
        public event global::System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        /// <summary>
        /// Each class has its own copy of this helper and its own event, so subscribing to one
        /// instance never delivers notifications from another.
        /// </summary>
        protected void RaisePropertyChanged(string propertyName) {
            global::System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new global::System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    /// <summary>
    /// ElencoCheckFormato carries just two ints. Its name and namespace in the attribute decide how
    /// it maps to the peer's contract.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [global::System.SerializableAttribute()]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.Runtime.Serialization.DataContractAttribute(Name="ElencoCheckFormato", Namespace="http://schemas.datacontract.org/2004/07/WcfJalretix")]

    public class ElencoCheckFormato : object, global::System.Runtime.Serialization.IExtensibleDataObject, global::System.ComponentModel.INotifyPropertyChanged {
        
        [global::System.NonSerializedAttribute()]
        private global::System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        /// <summary>
        /// Any int is stored as given; the setter only compares with the current value. The XML
        /// carries the number unchanged, and a missing element reads as 0.
        /// </summary>
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private int iAttivoField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private int iIDFormatoField;
        
        [global::System.ComponentModel.BrowsableAttribute(false)]
        public global::System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public int iAttivo {
            get {
                return this.iAttivoField;
            }
            set {
                // Equal values are ignored, so setting 1 twice raises PropertyChanged only for the
                // first assignment from the default 0.
                if ((this.iAttivoField.Equals(value) != true)) {
                    this.iAttivoField = value;
                    this.RaisePropertyChanged("iAttivo");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public int iIDFormato {
            get {
                return this.iIDFormatoField;
            }
            set {
                // iIDFormato also appears in EsitoInfoDettOrdine, but the two are separate fields
                // on separate types with no link in this code.
                if ((this.iIDFormatoField.Equals(value) != true)) {
                    this.iIDFormatoField = value;
                    this.RaisePropertyChanged("iIDFormato");
                }
            }
        }
        
        public event global::System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        /// <summary>
        /// The local copy of the delegate guards the null check against a concurrent unsubscribe;
        /// handlers then run in subscription order.
        /// </summary>
        protected void RaisePropertyChanged(string propertyName) {
            global::System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new global::System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }

    /// <summary>
    /// DatiEvento holds nine members: two strings, two DateTimes and five ints. Ordinal ordering
    /// writes them as CodiceEvento, DataFine, DataInizio, DescrizioneEvento, IDAlbum, IDEvento,
    /// NumFoto, Stato, then iEsito last because lowercase sorts after uppercase.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [global::System.SerializableAttribute()]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.Runtime.Serialization.DataContractAttribute(Name="DatiEvento", Namespace="http://schemas.datacontract.org/2004/07/WcfJalretix")]

    public class DatiEvento : object, global::System.Runtime.Serialization.IExtensibleDataObject, global::System.ComponentModel.INotifyPropertyChanged {
        
        [global::System.NonSerializedAttribute()]
        private global::System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private string CodiceEventoField;
        
        /// <summary>
        /// If the element is absent, this DateTime stays at DateTime.MinValue, its default, rather
        /// than null, since the type is not nullable.
        /// </summary>
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.DateTime DataFineField;
        
        /// <summary>
        /// No check ties DataInizio to DataFine; either may be set later than the other, and each
        /// setter notifies on its own.
        /// </summary>
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.DateTime DataInizioField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private string DescrizioneEventoField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private int IDAlbumField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private int IDEventoField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private int NumFotoField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private int StatoField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private int iEsitoField;
        
        [global::System.ComponentModel.BrowsableAttribute(false)]
        public global::System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string CodiceEvento {
            get {
                return this.CodiceEventoField;
            }
            set {
                if ((object.ReferenceEquals(this.CodiceEventoField, value) != true)) {
                    this.CodiceEventoField = value;
                    this.RaisePropertyChanged("CodiceEvento");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public System.DateTime DataFine {
            get {
                return this.DataFineField;
            }
            set {
                // DateTime.Equals compares ticks only and ignores Kind. For example, if a Local
                // value with some tick count is stored and a Utc value with the same ticks is
                // assigned, nothing is stored, no event fires, and the old Kind remains.
                if ((this.DataFineField.Equals(value) != true)) {
                    this.DataFineField = value;
                    this.RaisePropertyChanged("DataFine");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public System.DateTime DataInizio {
            get {
                return this.DataInizioField;
            }
            set {
                // The same tick-only comparison applies here, so changing only the Kind of
                // DataInizio is not recorded.
                if ((this.DataInizioField.Equals(value) != true)) {
                    this.DataInizioField = value;
                    this.RaisePropertyChanged("DataInizio");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string DescrizioneEvento {
            get {
                return this.DescrizioneEventoField;
            }
            set {
                // A new string instance with identical text still counts as a change under
                // ReferenceEquals, so the field is replaced and listeners are told.
                if ((object.ReferenceEquals(this.DescrizioneEventoField, value) != true)) {
                    this.DescrizioneEventoField = value;
                    this.RaisePropertyChanged("DescrizioneEvento");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public int IDAlbum {
            get {
                return this.IDAlbumField;
            }
            set {
                // IDAlbum and IDEvento are separate ints with no relation enforced here, and
                // either may be zero or negative.
                if ((this.IDAlbumField.Equals(value) != true)) {
                    this.IDAlbumField = value;
                    this.RaisePropertyChanged("IDAlbum");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public int IDEvento {
            get {
                return this.IDEventoField;
            }
            set {
                if ((this.IDEventoField.Equals(value) != true)) {
                    this.IDEventoField = value;
                    this.RaisePropertyChanged("IDEvento");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public int NumFoto {
            get {
                return this.NumFotoField;
            }
            set {
                // No check ties NumFoto to any collection; it is stored exactly as assigned or as
                // received.
                if ((this.NumFotoField.Equals(value) != true)) {
                    this.NumFotoField = value;
                    this.RaisePropertyChanged("NumFoto");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public int Stato {
            get {
                return this.StatoField;
            }
            set {
                // Stato accepts any int. Its allowed values are not defined anywhere in this
                // class, so the setter stores whatever arrives.
                if ((this.StatoField.Equals(value) != true)) {
                    this.StatoField = value;
                    this.RaisePropertyChanged("Stato");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public int iEsito {
            get {
                return this.iEsitoField;
            }
            set {
                // A missing element reads as 0, the same as an explicit 0 from the peer.
                if ((this.iEsitoField.Equals(value) != true)) {
                    this.iEsitoField = value;
                    this.RaisePropertyChanged("iEsito");
                }
            }
        }
        
        public event global::System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        /// <summary>
        /// Raised synchronously, so work done in a handler delays the return of the setter that
        /// changed the value.
        /// </summary>
        protected void RaisePropertyChanged(string propertyName) {
            global::System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new global::System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    /// <summary>
    /// IDFotoAlbum pairs one string with one int. It has the same change-check and extension-data
    /// behaviour as the other contracts.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [global::System.SerializableAttribute()]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.Runtime.Serialization.DataContractAttribute(Name="IDFotoAlbum", Namespace="http://schemas.datacontract.org/2004/07/WcfJalretix")]

    public class IDFotoAlbum : object, global::System.Runtime.Serialization.IExtensibleDataObject, global::System.ComponentModel.INotifyPropertyChanged {
        
        [global::System.NonSerializedAttribute()]
        private global::System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        /// <summary>
        /// The string defaults to null when the element is missing from a received message.
        /// </summary>
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private string NomeFotoField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private int iIDFotoField;
        
        [global::System.ComponentModel.BrowsableAttribute(false)]
        public global::System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string NomeFoto {
            get {
                return this.NomeFotoField;
            }
            set {
                if ((object.ReferenceEquals(this.NomeFotoField, value) != true)) {
                    this.NomeFotoField = value;
                    this.RaisePropertyChanged("NomeFoto");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public int iIDFoto {
            get {
                return this.iIDFotoField;
            }
            set {
                // Setting the value it already holds does nothing; only a different int replaces
                // the field and raises PropertyChanged with the name "iIDFoto".
                if ((this.iIDFotoField.Equals(value) != true)) {
                    this.iIDFotoField = value;
                    this.RaisePropertyChanged("iIDFoto");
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
    /// ElencoSubDettOrdine carries ten members: NomeFoto as a string and nine ints. Under ordinal
    /// ordering NomeFoto, NumStampe and TipoOpz are written before every lowercase-initial member.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [global::System.SerializableAttribute()]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.Runtime.Serialization.DataContractAttribute(Name="ElencoSubDettOrdine", Namespace="http://schemas.datacontract.org/2004/07/WcfJalretix")]
    
    public class ElencoSubDettOrdine : object, global::System.Runtime.Serialization.IExtensibleDataObject, global::System.ComponentModel.INotifyPropertyChanged {
        
        [global::System.NonSerializedAttribute()]
        private global::System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private string NomeFotoField;
        
        /// <summary>
        /// Any int is accepted, including negatives; nothing limits the count.
        /// </summary>
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private int NumStampeField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private int TipoOpzField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private int iDimensioneField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private int iIDFotoField;

        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private int iIDSubDettOrdineField;

        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private int iModificabileField;

        /// <summary>
        /// iPixelH and iPixelW are independent: changing one neither checks nor notifies for the
        /// other.
        /// </summary>
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private int iPixelHField;

        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private int iPixelWField;

        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private int iStatoOrdineField;
        
        [global::System.ComponentModel.BrowsableAttribute(false)]
        public global::System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }

        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string NomeFoto {
            get {
                return this.NomeFotoField;
            }
            set {
                // ReferenceEquals is used, so null over null is ignored, while any distinct string
                // instance, even one with the same text, counts as a change.
                if ((object.ReferenceEquals(this.NomeFotoField, value) != true)) {
                    this.NomeFotoField = value;
                    this.RaisePropertyChanged("NomeFoto");
                }
            }
        }

        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public int NumStampe {
            get {
                return this.NumStampeField;
            }
            set {
                if ((this.NumStampeField.Equals(value) != true)) {
                    this.NumStampeField = value;
                    this.RaisePropertyChanged("NumStampe");
                }
            }
        }

        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public int TipoOpz {
            get {
                return this.TipoOpzField;
            }
            set {
                if ((this.TipoOpzField.Equals(value) != true)) {
                    this.TipoOpzField = value;
                    this.RaisePropertyChanged("TipoOpz");
                }
            }
        }

        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public int iDimensione {
            get {
                return this.iDimensioneField;
            }
            set {
                if ((this.iDimensioneField.Equals(value) != true)) {
                    this.iDimensioneField = value;
                    this.RaisePropertyChanged("iDimensione");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public int iIDFoto {
            get {
                return this.iIDFotoField;
            }
            set {
                if ((this.iIDFotoField.Equals(value) != true)) {
                    this.iIDFotoField = value;
                    this.RaisePropertyChanged("iIDFoto");
                }
            }
        }

        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public int iIDSubDettOrdine {
            get {
                return this.iIDSubDettOrdineField;
            }
            set {
                // Each int member's setter follows the same rule: value Equals against the stored
                // field, and notification only on a real change.
                if ((this.iIDSubDettOrdineField.Equals(value) != true)) {
                    this.iIDSubDettOrdineField = value;
                    this.RaisePropertyChanged("iIDSubDettOrdine");
                }
            }
        }

        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public int iModificabile {
            get {
                return this.iModificabileField;
            }
            set {
                if ((this.iModificabileField.Equals(value) != true)) {
                    this.iModificabileField = value;
                    this.RaisePropertyChanged("iModificabile");
                }
            }
        }

        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public int iPixelH {
            get {
                return this.iPixelHField;
            }
            set {
                if ((this.iPixelHField.Equals(value) != true)) {
                    this.iPixelHField = value;
                    this.RaisePropertyChanged("iPixelH");
                }
            }
        }

        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public int iPixelW {
            get {
                return this.iPixelWField;
            }
            set {
                if ((this.iPixelWField.Equals(value) != true)) {
                    this.iPixelWField = value;
                    this.RaisePropertyChanged("iPixelW");
                }
            }
        }

        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public int iStatoOrdine {
            get {
                return this.iStatoOrdineField;
            }
            set {
                // No link exists here between this iStatoOrdine and the member of the same name in
                // EsitoInfoDettOrdine; they are fields of different types.
                if ((this.iStatoOrdineField.Equals(value) != true)) {
                    this.iStatoOrdineField = value;
                    this.RaisePropertyChanged("iStatoOrdine");
                }
            }
        }
        
        public event global::System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        /// <summary>
        /// The name string passed by each setter must match its property exactly, or bound
        /// listeners will not refresh that member.
        /// </summary>
        protected void RaisePropertyChanged(string propertyName) {
            global::System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new global::System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    /// <summary>
    /// EsitoInfoDettOrdine has eleven members: two strings, two bools, one double and six ints. Its
    /// members are written in ordinal order, starting with DescModificabile, then bEseguiCheck,
    /// bModificabile, dImportoDettOrdine, the iXxx ints and finally sEsito.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [global::System.SerializableAttribute()]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.Runtime.Serialization.DataContractAttribute(Name="EsitoInfoDettOrdine", Namespace="http://schemas.datacontract.org/2004/07/WcfJalretix")]

    public class EsitoInfoDettOrdine : object, global::System.Runtime.Serialization.IExtensibleDataObject, global::System.ComponentModel.INotifyPropertyChanged {
        
        [global::System.NonSerializedAttribute()]
        private global::System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private string DescModificabileField;
        
        /// <summary>
        /// Both bools default to false when their elements are missing, so a reader cannot tell an
        /// absent flag from an explicit false.
        /// </summary>
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool bEseguiCheckField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool bModificabileField;
        
        /// <summary>
        /// The double default is 0.0 when absent. No rounding or scale is applied; the value
        /// travels as a double.
        /// </summary>
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private double dImportoDettOrdineField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private int iEsitoField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private int iIDFormatoField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private int iNumeroCopieField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private int iNumeroPagineField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private int iStatoDettOrdineField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private int iStatoOrdineField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private string sEsitoField;
        
        [global::System.ComponentModel.BrowsableAttribute(false)]
        public global::System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string DescModificabile {
            get {
                return this.DescModificabileField;
            }
            set {
                if ((object.ReferenceEquals(this.DescModificabileField, value) != true)) {
                    this.DescModificabileField = value;
                    this.RaisePropertyChanged("DescModificabile");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public bool bEseguiCheck {
            get {
                return this.bEseguiCheckField;
            }
            set {
                if ((this.bEseguiCheckField.Equals(value) != true)) {
                    this.bEseguiCheckField = value;
                    this.RaisePropertyChanged("bEseguiCheck");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public bool bModificabile {
            get {
                return this.bModificabileField;
            }
            set {
                if ((this.bModificabileField.Equals(value) != true)) {
                    this.bModificabileField = value;
                    this.RaisePropertyChanged("bModificabile");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public double dImportoDettOrdine {
            get {
                return this.dImportoDettOrdineField;
            }
            set {
                // double.Equals treats NaN as equal to NaN and 0.0 as equal to -0.0. Writing NaN
                // over NaN, or -0.0 over a stored 0.0, stores nothing and raises no event, so the
                // field keeps 0.0.
                if ((this.dImportoDettOrdineField.Equals(value) != true)) {
                    this.dImportoDettOrdineField = value;
                    this.RaisePropertyChanged("dImportoDettOrdine");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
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
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public int iIDFormato {
            get {
                return this.iIDFormatoField;
            }
            set {
                if ((this.iIDFormatoField.Equals(value) != true)) {
                    this.iIDFormatoField = value;
                    this.RaisePropertyChanged("iIDFormato");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public int iNumeroCopie {
            get {
                return this.iNumeroCopieField;
            }
            set {
                // Any int is stored, including zero and negatives; nothing relates iNumeroCopie to
                // iNumeroPagine.
                if ((this.iNumeroCopieField.Equals(value) != true)) {
                    this.iNumeroCopieField = value;
                    this.RaisePropertyChanged("iNumeroCopie");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public int iNumeroPagine {
            get {
                return this.iNumeroPagineField;
            }
            set {
                if ((this.iNumeroPagineField.Equals(value) != true)) {
                    this.iNumeroPagineField = value;
                    this.RaisePropertyChanged("iNumeroPagine");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public int iStatoDettOrdine {
            get {
                return this.iStatoDettOrdineField;
            }
            set {
                // iStatoDettOrdine and iStatoOrdine are separate ints, each with its own
                // notification.
                if ((this.iStatoDettOrdineField.Equals(value) != true)) {
                    this.iStatoDettOrdineField = value;
                    this.RaisePropertyChanged("iStatoDettOrdine");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public int iStatoOrdine {
            get {
                return this.iStatoOrdineField;
            }
            set {
                if ((this.iStatoOrdineField.Equals(value) != true)) {
                    this.iStatoOrdineField = value;
                    this.RaisePropertyChanged("iStatoOrdine");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string sEsito {
            get {
                return this.sEsitoField;
            }
            set {
                // A missing element leaves sEsito null, and assigning a different but textually
                // equal string instance still counts as a change.
                if ((object.ReferenceEquals(this.sEsitoField, value) != true)) {
                    this.sEsitoField = value;
                    this.RaisePropertyChanged("sEsito");
                }
            }
        }
        
        public event global::System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        protected void RaisePropertyChanged(string propertyName) {
            // The delegate snapshot keeps the null check and the call consistent if another thread
            // unsubscribes in between.
            global::System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new global::System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    /// <summary>
    /// EsitoInfo carries one int and one string, written as iEsito then sEsito under ordinal
    /// ordering.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [global::System.SerializableAttribute()]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.Runtime.Serialization.DataContractAttribute(Name="EsitoInfo", Namespace="http://schemas.datacontract.org/2004/07/WcfJalretix")]

    public class EsitoInfo : object, global::System.Runtime.Serialization.IExtensibleDataObject, global::System.ComponentModel.INotifyPropertyChanged {
        
        [global::System.NonSerializedAttribute()]
        private global::System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private int iEsitoField;

        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private string sEsitoField;
        
        [global::System.ComponentModel.BrowsableAttribute(false)]
        public global::System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public int iEsito {
            get {
                return this.iEsitoField;
            }
            set {
                // The value-type comparison means repeated assignments of the same int raise
                // PropertyChanged only once.
                if ((this.iEsitoField.Equals(value) != true)) {
                    this.iEsitoField = value;
                    this.RaisePropertyChanged("iEsito");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string sEsito {
            get {
                return this.sEsitoField;
            }
            set {
                // ReferenceEquals decides change here, so the same text in a new string instance
                // is stored again and reported.
                if ((object.ReferenceEquals(this.sEsitoField, value) != true)) {
                    this.sEsitoField = value;
                    this.RaisePropertyChanged("sEsito");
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
    /// Notifica holds two strings and one int, written as Descrizione, Occorrenza, then Url.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [global::System.SerializableAttribute()]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.Runtime.Serialization.DataContractAttribute(Name="Notifica", Namespace="http://schemas.datacontract.org/2004/07/WcfJalretix")]

    public class Notifica : object, global::System.Runtime.Serialization.IExtensibleDataObject, global::System.ComponentModel.INotifyPropertyChanged {
        
        [global::System.NonSerializedAttribute()]
        private global::System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private string DescrizioneField;
        
        /// <summary>
        /// Any int is accepted; a missing element gives 0.
        /// </summary>
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private int OccorrenzaField;

        /// <summary>
        /// Url is kept as a plain string; nothing here parses or checks it, so malformed text is
        /// stored and sent as given.
        /// </summary>
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private string UrlField;
        
        [global::System.ComponentModel.BrowsableAttribute(false)]
        public global::System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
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
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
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
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string Url {
            get {
                return this.UrlField;
            }
            set {
                // Assigning null over a stored string raises PropertyChanged; assigning null over
                // null raises nothing.
                if ((object.ReferenceEquals(this.UrlField, value) != true)) {
                    this.UrlField = value;
                    this.RaisePropertyChanged("Url");
                }
            }
        }
        
        public event global::System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        /// <summary>
        /// Handlers run synchronously in the setter's thread, and an exception from one of them
        /// leaves the setter after the new value is already stored.
        /// </summary>
        protected void RaisePropertyChanged(string propertyName) {
            global::System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new global::System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
}

#pragma warning restore 1591
