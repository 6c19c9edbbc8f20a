namespace IxtaVo.WCF118 {
    using System.Runtime.Serialization;
    using System;
    
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="AuthInfo", Namespace="http://schemas.datacontract.org/2004/07/WcfJalretix")]
    [System.SerializableAttribute()]
    public class AuthInfo : object, System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged {
        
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
        private int IDNazioneField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int IDUtenteField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string IndirizzoField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string NomeUtenteField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string PartitaIVAField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string PressoField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string ProvField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string emailField;
        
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
        
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
