namespace IxtaVo.SolviMex {
    using System.Runtime.Serialization;
    using System;
    
    
    /// <summary>
    /// Classe di dati relativa alle informazioni di autenticazione dell'utente.
    /// </summary>
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="AuthInfo", Namespace="http://schemas.datacontract.org/2004/07/WcfJalretix")]
    [System.SerializableAttribute()]
    public partial class AuthInfo : object, System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged {
        
        [System.NonSerializedAttribute()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string CapField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string CittaField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string CivicoField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string CodiceFiscaleField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string CodiceUnivocoFEField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string EmailGoogleField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string EmailPecField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string FaxField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string GsmField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int IDNazioneField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int IDUtenteField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string IndirizzoField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool IsPAField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string NazioneField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string NomeUtenteField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string PartitaIVAField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string PressoField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string ProvField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string TelField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string emailField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int iIDUtenteCheckField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int iTipologiaUtenteField;
        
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
        public string Cap {
            get {
                return this.CapField;
            }
            set {
                if ((object.ReferenceEquals(this.CapField, value) != true)) {
                    this.CapField = value;
                    this.RaisePropertyChanged("Cap");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Citta {
            get {
                return this.CittaField;
            }
            set {
                if ((object.ReferenceEquals(this.CittaField, value) != true)) {
                    this.CittaField = value;
                    this.RaisePropertyChanged("Citta");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Civico {
            get {
                return this.CivicoField;
            }
            set {
                if ((object.ReferenceEquals(this.CivicoField, value) != true)) {
                    this.CivicoField = value;
                    this.RaisePropertyChanged("Civico");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string CodiceFiscale {
            get {
                return this.CodiceFiscaleField;
            }
            set {
                if ((object.ReferenceEquals(this.CodiceFiscaleField, value) != true)) {
                    this.CodiceFiscaleField = value;
                    this.RaisePropertyChanged("CodiceFiscale");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string CodiceUnivocoFE {
            get {
                return this.CodiceUnivocoFEField;
            }
            set {
                if ((object.ReferenceEquals(this.CodiceUnivocoFEField, value) != true)) {
                    this.CodiceUnivocoFEField = value;
                    this.RaisePropertyChanged("CodiceUnivocoFE");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string EmailGoogle {
            get {
                return this.EmailGoogleField;
            }
            set {
                if ((object.ReferenceEquals(this.EmailGoogleField, value) != true)) {
                    this.EmailGoogleField = value;
                    this.RaisePropertyChanged("EmailGoogle");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string EmailPec {
            get {
                return this.EmailPecField;
            }
            set {
                if ((object.ReferenceEquals(this.EmailPecField, value) != true)) {
                    this.EmailPecField = value;
                    this.RaisePropertyChanged("EmailPec");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Fax {
            get {
                return this.FaxField;
            }
            set {
                if ((object.ReferenceEquals(this.FaxField, value) != true)) {
                    this.FaxField = value;
                    this.RaisePropertyChanged("Fax");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Gsm {
            get {
                return this.GsmField;
            }
            set {
                if ((object.ReferenceEquals(this.GsmField, value) != true)) {
                    this.GsmField = value;
                    this.RaisePropertyChanged("Gsm");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int IDNazione {
            get {
                return this.IDNazioneField;
            }
            set {
                if ((this.IDNazioneField.Equals(value) != true)) {
                    this.IDNazioneField = value;
                    this.RaisePropertyChanged("IDNazione");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int IDUtente {
            get {
                return this.IDUtenteField;
            }
            set {
                if ((this.IDUtenteField.Equals(value) != true)) {
                    this.IDUtenteField = value;
                    this.RaisePropertyChanged("IDUtente");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Indirizzo {
            get {
                return this.IndirizzoField;
            }
            set {
                if ((object.ReferenceEquals(this.IndirizzoField, value) != true)) {
                    this.IndirizzoField = value;
                    this.RaisePropertyChanged("Indirizzo");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool IsPA {
            get {
                return this.IsPAField;
            }
            set {
                if ((this.IsPAField.Equals(value) != true)) {
                    this.IsPAField = value;
                    this.RaisePropertyChanged("IsPA");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Nazione {
            get {
                return this.NazioneField;
            }
            set {
                if ((object.ReferenceEquals(this.NazioneField, value) != true)) {
                    this.NazioneField = value;
                    this.RaisePropertyChanged("Nazione");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string NomeUtente {
            get {
                return this.NomeUtenteField;
            }
            set {
                if ((object.ReferenceEquals(this.NomeUtenteField, value) != true)) {
                    this.NomeUtenteField = value;
                    this.RaisePropertyChanged("NomeUtente");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string PartitaIVA {
            get {
                return this.PartitaIVAField;
            }
            set {
                if ((object.ReferenceEquals(this.PartitaIVAField, value) != true)) {
                    this.PartitaIVAField = value;
                    this.RaisePropertyChanged("PartitaIVA");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Presso {
            get {
                return this.PressoField;
            }
            set {
                if ((object.ReferenceEquals(this.PressoField, value) != true)) {
                    this.PressoField = value;
                    this.RaisePropertyChanged("Presso");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Prov {
            get {
                return this.ProvField;
            }
            set {
                if ((object.ReferenceEquals(this.ProvField, value) != true)) {
                    this.ProvField = value;
                    this.RaisePropertyChanged("Prov");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Tel {
            get {
                return this.TelField;
            }
            set {
                if ((object.ReferenceEquals(this.TelField, value) != true)) {
                    this.TelField = value;
                    this.RaisePropertyChanged("Tel");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string email {
            get {
                return this.emailField;
            }
            set {
                if ((object.ReferenceEquals(this.emailField, value) != true)) {
                    this.emailField = value;
                    this.RaisePropertyChanged("email");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int iIDUtenteCheck {
            get {
                return this.iIDUtenteCheckField;
            }
            set {
                if ((this.iIDUtenteCheckField.Equals(value) != true)) {
                    this.iIDUtenteCheckField = value;
                    this.RaisePropertyChanged("iIDUtenteCheck");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int iTipologiaUtente {
            get {
                return this.iTipologiaUtenteField;
            }
            set {
                if ((this.iTipologiaUtenteField.Equals(value) != true)) {
                    this.iTipologiaUtenteField = value;
                    this.RaisePropertyChanged("iTipologiaUtente");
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
