namespace IxtaVo.wcfcloud70tls12 {
    using System.Runtime.Serialization;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="YPromozioni", Namespace="http://schemas.datacontract.org/2004/07/WcfJalretix")]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(YPromozioni2))]
    public partial class YPromozioni : object, System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged {
        
        [System.NonSerializedAttribute()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int IDPLPromozioneField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string NumeroSerialeField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string CodiceAttivField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.DateTime DataScadenzaAttivazioneField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int IDUtenteField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int BruciatoField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Nullable<int> IDOrdineField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Nullable<int> IDFatturaField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int IDFormatoField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int QuantitaField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int QuantitaMinField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private decimal PrezzoField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int ValutaField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private decimal SpedizioneField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string NomePromozioneField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string NoteField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.DateTime DataScadenzaPromoField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string Descrizione1Field;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int IDCartePromozioniField;
        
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
        public int IDPLPromozione {
            get {
                return this.IDPLPromozioneField;
            }
            set {
                if ((this.IDPLPromozioneField.Equals(value) != true)) {
                    this.IDPLPromozioneField = value;
                    this.RaisePropertyChanged("IDPLPromozione");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string NumeroSeriale {
            get {
                return this.NumeroSerialeField;
            }
            set {
                if ((object.ReferenceEquals(this.NumeroSerialeField, value) != true)) {
                    this.NumeroSerialeField = value;
                    this.RaisePropertyChanged("NumeroSeriale");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=2)]
        public string CodiceAttiv {
            get {
                return this.CodiceAttivField;
            }
            set {
                if ((object.ReferenceEquals(this.CodiceAttivField, value) != true)) {
                    this.CodiceAttivField = value;
                    this.RaisePropertyChanged("CodiceAttiv");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=3)]
        public System.DateTime DataScadenzaAttivazione {
            get {
                return this.DataScadenzaAttivazioneField;
            }
            set {
                if ((this.DataScadenzaAttivazioneField.Equals(value) != true)) {
                    this.DataScadenzaAttivazioneField = value;
                    this.RaisePropertyChanged("DataScadenzaAttivazione");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=4)]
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
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=5)]
        public int Bruciato {
            get {
                return this.BruciatoField;
            }
            set {
                if ((this.BruciatoField.Equals(value) != true)) {
                    this.BruciatoField = value;
                    this.RaisePropertyChanged("Bruciato");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=6)]
        public System.Nullable<int> IDOrdine {
            get {
                return this.IDOrdineField;
            }
            set {
                if ((this.IDOrdineField.Equals(value) != true)) {
                    this.IDOrdineField = value;
                    this.RaisePropertyChanged("IDOrdine");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=7)]
        public System.Nullable<int> IDFattura {
            get {
                return this.IDFatturaField;
            }
            set {
                if ((this.IDFatturaField.Equals(value) != true)) {
                    this.IDFatturaField = value;
                    this.RaisePropertyChanged("IDFattura");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=8)]
        public int IDFormato {
            get {
                return this.IDFormatoField;
            }
            set {
                if ((this.IDFormatoField.Equals(value) != true)) {
                    this.IDFormatoField = value;
                    this.RaisePropertyChanged("IDFormato");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=9)]
        public int Quantita {
            get {
                return this.QuantitaField;
            }
            set {
                if ((this.QuantitaField.Equals(value) != true)) {
                    this.QuantitaField = value;
                    this.RaisePropertyChanged("Quantita");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=10)]
        public int QuantitaMin {
            get {
                return this.QuantitaMinField;
            }
            set {
                if ((this.QuantitaMinField.Equals(value) != true)) {
                    this.QuantitaMinField = value;
                    this.RaisePropertyChanged("QuantitaMin");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=11)]
        public decimal Prezzo {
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
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=12)]
        public int Valuta {
            get {
                return this.ValutaField;
            }
            set {
                if ((this.ValutaField.Equals(value) != true)) {
                    this.ValutaField = value;
                    this.RaisePropertyChanged("Valuta");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=13)]
        public decimal Spedizione {
            get {
                return this.SpedizioneField;
            }
            set {
                if ((this.SpedizioneField.Equals(value) != true)) {
                    this.SpedizioneField = value;
                    this.RaisePropertyChanged("Spedizione");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=14)]
        public string NomePromozione {
            get {
                return this.NomePromozioneField;
            }
            set {
                if ((object.ReferenceEquals(this.NomePromozioneField, value) != true)) {
                    this.NomePromozioneField = value;
                    this.RaisePropertyChanged("NomePromozione");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=15)]
        public string Note {
            get {
                return this.NoteField;
            }
            set {
                if ((object.ReferenceEquals(this.NoteField, value) != true)) {
                    this.NoteField = value;
                    this.RaisePropertyChanged("Note");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=16)]
        public System.DateTime DataScadenzaPromo {
            get {
                return this.DataScadenzaPromoField;
            }
            set {
                if ((this.DataScadenzaPromoField.Equals(value) != true)) {
                    this.DataScadenzaPromoField = value;
                    this.RaisePropertyChanged("DataScadenzaPromo");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=17)]
        public string Descrizione1 {
            get {
                return this.Descrizione1Field;
            }
            set {
                if ((object.ReferenceEquals(this.Descrizione1Field, value) != true)) {
                    this.Descrizione1Field = value;
                    this.RaisePropertyChanged("Descrizione1");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=18)]
        public int IDCartePromozioni {
            get {
                return this.IDCartePromozioniField;
            }
            set {
                if ((this.IDCartePromozioniField.Equals(value) != true)) {
                    this.IDCartePromozioniField = value;
                    this.RaisePropertyChanged("IDCartePromozioni");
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
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="YPromozioni2", Namespace="http://schemas.datacontract.org/2004/07/WcfJalretix")]
    public partial class YPromozioni2 : YPromozioni {
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string CategoriaField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string DesTipoClientField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string DescWebField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int IDPartnerField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string NomePartnerField;
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Categoria {
            get {
                return this.CategoriaField;
            }
            set {
                if ((object.ReferenceEquals(this.CategoriaField, value) != true)) {
                    this.CategoriaField = value;
                    this.RaisePropertyChanged("Categoria");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string DesTipoClient {
            get {
                return this.DesTipoClientField;
            }
            set {
                if ((object.ReferenceEquals(this.DesTipoClientField, value) != true)) {
                    this.DesTipoClientField = value;
                    this.RaisePropertyChanged("DesTipoClient");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string DescWeb {
            get {
                return this.DescWebField;
            }
            set {
                if ((object.ReferenceEquals(this.DescWebField, value) != true)) {
                    this.DescWebField = value;
                    this.RaisePropertyChanged("DescWeb");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int IDPartner {
            get {
                return this.IDPartnerField;
            }
            set {
                if ((this.IDPartnerField.Equals(value) != true)) {
                    this.IDPartnerField = value;
                    this.RaisePropertyChanged("IDPartner");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string NomePartner {
            get {
                return this.NomePartnerField;
            }
            set {
                if ((object.ReferenceEquals(this.NomePartnerField, value) != true)) {
                    this.NomePartnerField = value;
                    this.RaisePropertyChanged("NomePartner");
                }
            }
        }
    }
}
