namespace IxtaVo.WCF118 {
    
    
    /// <summary>
    /// Classe che rappresenta i dati pagamento
    /// </summary>
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="DatiPagamento", Namespace="http://schemas.datacontract.org/2004/07/WcfJalretix")]
    [System.SerializableAttribute()]
    public class DatiPagamento : object, System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged {
        
        [System.NonSerializedAttribute()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string CapSpedizioneField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string CittaSpedizioneField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string CivicoSpedizioneField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string CodiceFiscaleField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool HasIndirizzoAlternativoField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int IDNazioneField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int IDTipoSpedizioneField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string IndirizzoSpedizioneField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string NazioneSpedizioneField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string NomeSpedizioneField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string PartitaIVAField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string PressoSpedizioneField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string ProvinciaSpedizioneField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool RichiediFatturaField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string TipoPagamentoField;
        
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
        public string CapSpedizione {
            get {
                return this.CapSpedizioneField;
            }
            set {
                if ((object.ReferenceEquals(this.CapSpedizioneField, value) != true)) {
                    this.CapSpedizioneField = value;
                    this.RaisePropertyChanged("CapSpedizione");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string CittaSpedizione {
            get {
                return this.CittaSpedizioneField;
            }
            set {
                if ((object.ReferenceEquals(this.CittaSpedizioneField, value) != true)) {
                    this.CittaSpedizioneField = value;
                    this.RaisePropertyChanged("CittaSpedizione");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string CivicoSpedizione {
            get {
                return this.CivicoSpedizioneField;
            }
            set {
                if ((object.ReferenceEquals(this.CivicoSpedizioneField, value) != true)) {
                    this.CivicoSpedizioneField = value;
                    this.RaisePropertyChanged("CivicoSpedizione");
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
        public bool HasIndirizzoAlternativo {
            get {
                return this.HasIndirizzoAlternativoField;
            }
            set {
                if ((this.HasIndirizzoAlternativoField.Equals(value) != true)) {
                    this.HasIndirizzoAlternativoField = value;
                    this.RaisePropertyChanged("HasIndirizzoAlternativo");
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
        public int IDTipoSpedizione {
            get {
                return this.IDTipoSpedizioneField;
            }
            set {
                if ((this.IDTipoSpedizioneField.Equals(value) != true)) {
                    this.IDTipoSpedizioneField = value;
                    this.RaisePropertyChanged("IDTipoSpedizione");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string IndirizzoSpedizione {
            get {
                return this.IndirizzoSpedizioneField;
            }
            set {
                if ((object.ReferenceEquals(this.IndirizzoSpedizioneField, value) != true)) {
                    this.IndirizzoSpedizioneField = value;
                    this.RaisePropertyChanged("IndirizzoSpedizione");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string NazioneSpedizione {
            get {
                return this.NazioneSpedizioneField;
            }
            set {
                if ((object.ReferenceEquals(this.NazioneSpedizioneField, value) != true)) {
                    this.NazioneSpedizioneField = value;
                    this.RaisePropertyChanged("NazioneSpedizione");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string NomeSpedizione {
            get {
                return this.NomeSpedizioneField;
            }
            set {
                if ((object.ReferenceEquals(this.NomeSpedizioneField, value) != true)) {
                    this.NomeSpedizioneField = value;
                    this.RaisePropertyChanged("NomeSpedizione");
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
        public string PressoSpedizione {
            get {
                return this.PressoSpedizioneField;
            }
            set {
                if ((object.ReferenceEquals(this.PressoSpedizioneField, value) != true)) {
                    this.PressoSpedizioneField = value;
                    this.RaisePropertyChanged("PressoSpedizione");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string ProvinciaSpedizione {
            get {
                return this.ProvinciaSpedizioneField;
            }
            set {
                if ((object.ReferenceEquals(this.ProvinciaSpedizioneField, value) != true)) {
                    this.ProvinciaSpedizioneField = value;
                    this.RaisePropertyChanged("ProvinciaSpedizione");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool RichiediFattura {
            get {
                return this.RichiediFatturaField;
            }
            set {
                if ((this.RichiediFatturaField.Equals(value) != true)) {
                    this.RichiediFatturaField = value;
                    this.RaisePropertyChanged("RichiediFattura");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string TipoPagamento {
            get {
                return this.TipoPagamentoField;
            }
            set {
                if ((object.ReferenceEquals(this.TipoPagamentoField, value) != true)) {
                    this.TipoPagamentoField = value;
                    this.RaisePropertyChanged("TipoPagamento");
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
