namespace IxtaVo.wcfcloud71 {
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="VendiInfo", Namespace="http://schemas.datacontract.org/2004/07/WcfJalretix")]
    public partial class VendiInfo : object, System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged {
        
        [System.NonSerializedAttribute()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string DescrizioneField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int IDCategoriaField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int IDFormatoRiferimentoField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int IDUtenteField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int[] ListaIDFotoField;
        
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
        public int IDCategoria {
            get {
                return this.IDCategoriaField;
            }
            set {
                if ((this.IDCategoriaField.Equals(value) != true)) {
                    this.IDCategoriaField = value;
                    this.RaisePropertyChanged("IDCategoria");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int IDFormatoRiferimento {
            get {
                return this.IDFormatoRiferimentoField;
            }
            set {
                if ((this.IDFormatoRiferimentoField.Equals(value) != true)) {
                    this.IDFormatoRiferimentoField = value;
                    this.RaisePropertyChanged("IDFormatoRiferimento");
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
        public int[] ListaIDFoto {
            get {
                return this.ListaIDFotoField;
            }
            set {
                if ((object.ReferenceEquals(this.ListaIDFotoField, value) != true)) {
                    this.ListaIDFotoField = value;
                    this.RaisePropertyChanged("ListaIDFoto");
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
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="VetrinaInfo", Namespace="http://schemas.datacontract.org/2004/07/WcfJalretix")]
    public partial class VetrinaInfo : object, System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged {
        
        [System.NonSerializedAttribute()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string DescrizioneField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int IDDettFormatoEditoriaField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int IDFormatoField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int IDFormatoRiferimentoField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int IDFotoCopertinaField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string IDImgCopertinaField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int IDMiniatureField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string LinkImmagineField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string LinkImmagineSocialNWField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string NomeAutoreField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private float PrezzoField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int RatingField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private float ScontoField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string TipoProdottoField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string TitoloLibroField;
        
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
        public int IDDettFormatoEditoria {
            get {
                return this.IDDettFormatoEditoriaField;
            }
            set {
                if ((this.IDDettFormatoEditoriaField.Equals(value) != true)) {
                    this.IDDettFormatoEditoriaField = value;
                    this.RaisePropertyChanged("IDDettFormatoEditoria");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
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
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int IDFormatoRiferimento {
            get {
                return this.IDFormatoRiferimentoField;
            }
            set {
                if ((this.IDFormatoRiferimentoField.Equals(value) != true)) {
                    this.IDFormatoRiferimentoField = value;
                    this.RaisePropertyChanged("IDFormatoRiferimento");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int IDFotoCopertina {
            get {
                return this.IDFotoCopertinaField;
            }
            set {
                if ((this.IDFotoCopertinaField.Equals(value) != true)) {
                    this.IDFotoCopertinaField = value;
                    this.RaisePropertyChanged("IDFotoCopertina");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string IDImgCopertina {
            get {
                return this.IDImgCopertinaField;
            }
            set {
                if ((object.ReferenceEquals(this.IDImgCopertinaField, value) != true)) {
                    this.IDImgCopertinaField = value;
                    this.RaisePropertyChanged("IDImgCopertina");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int IDMiniature {
            get {
                return this.IDMiniatureField;
            }
            set {
                if ((this.IDMiniatureField.Equals(value) != true)) {
                    this.IDMiniatureField = value;
                    this.RaisePropertyChanged("IDMiniature");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string LinkImmagine {
            get {
                return this.LinkImmagineField;
            }
            set {
                if ((object.ReferenceEquals(this.LinkImmagineField, value) != true)) {
                    this.LinkImmagineField = value;
                    this.RaisePropertyChanged("LinkImmagine");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string LinkImmagineSocialNW {
            get {
                return this.LinkImmagineSocialNWField;
            }
            set {
                if ((object.ReferenceEquals(this.LinkImmagineSocialNWField, value) != true)) {
                    this.LinkImmagineSocialNWField = value;
                    this.RaisePropertyChanged("LinkImmagineSocialNW");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string NomeAutore {
            get {
                return this.NomeAutoreField;
            }
            set {
                if ((object.ReferenceEquals(this.NomeAutoreField, value) != true)) {
                    this.NomeAutoreField = value;
                    this.RaisePropertyChanged("NomeAutore");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public float Prezzo {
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
        public int Rating {
            get {
                return this.RatingField;
            }
            set {
                if ((this.RatingField.Equals(value) != true)) {
                    this.RatingField = value;
                    this.RaisePropertyChanged("Rating");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public float Sconto {
            get {
                return this.ScontoField;
            }
            set {
                if ((this.ScontoField.Equals(value) != true)) {
                    this.ScontoField = value;
                    this.RaisePropertyChanged("Sconto");
                }
            }
        }
    
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string TipoProdotto {
            get {
                return this.TipoProdottoField;
            }
            set {
                if ((object.ReferenceEquals(this.TipoProdottoField, value) != true)) {
                    this.TipoProdottoField = value;
                    this.RaisePropertyChanged("TipoProdotto");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string TitoloLibro {
            get {
                return this.TitoloLibroField;
            }
            set {
                if ((object.ReferenceEquals(this.TitoloLibroField, value) != true)) {
                    this.TitoloLibroField = value;
                    this.RaisePropertyChanged("TitoloLibro");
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
    
    /// <remarks/>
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
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="YPromozioni2", Namespace="http://schemas.datacontract.org/2004/07/WcfJalretix")]
    public partial class YPromozioni2 : IxtaVo.wcfcloud71.YPromozioni {
        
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
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="EsitoPromozione", Namespace="http://schemas.datacontract.org/2004/07/WcfJalretix")]
    public partial class EsitoPromozione : object, System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged {
        
        [System.NonSerializedAttribute()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int CodeEsitoPromoField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string DescEsitoPromoField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string DescPromozioneField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int IDFormatoField;
        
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
        public int CodeEsitoPromo {
            get {
                return this.CodeEsitoPromoField;
            }
            set {
                if ((this.CodeEsitoPromoField.Equals(value) != true)) {
                    this.CodeEsitoPromoField = value;
                    this.RaisePropertyChanged("CodeEsitoPromo");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string DescEsitoPromo {
            get {
                return this.DescEsitoPromoField;
            }
            set {
                if ((object.ReferenceEquals(this.DescEsitoPromoField, value) != true)) {
                    this.DescEsitoPromoField = value;
                    this.RaisePropertyChanged("DescEsitoPromo");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string DescPromozione {
            get {
                return this.DescPromozioneField;
            }
            set {
                if ((object.ReferenceEquals(this.DescPromozioneField, value) != true)) {
                    this.DescPromozioneField = value;
                    this.RaisePropertyChanged("DescPromozione");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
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
        
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="EsitoContr", Namespace="http://schemas.datacontract.org/2004/07/WcfJalretix")]
    public partial class EsitoContr : object, System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged {
        
        [System.NonSerializedAttribute()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string DescEsitoField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private double SogliaImportoContrField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private double SommaImportoContrField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int iEsitoField;
        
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
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public double SogliaImportoContr {
            get {
                return this.SogliaImportoContrField;
            }
            set {
                if ((this.SogliaImportoContrField.Equals(value) != true)) {
                    this.SogliaImportoContrField = value;
                    this.RaisePropertyChanged("SogliaImportoContr");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public double SommaImportoContr {
            get {
                return this.SommaImportoContrField;
            }
            set {
                if ((this.SommaImportoContrField.Equals(value) != true)) {
                    this.SommaImportoContrField = value;
                    this.RaisePropertyChanged("SommaImportoContr");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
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
        
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="EsitoConnectFTP", Namespace="http://schemas.datacontract.org/2004/07/WcfJalretix")]
    public partial class EsitoConnectFTP : object, System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged {
        
        [System.NonSerializedAttribute()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string DescEsitoField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string ParamconnectField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string PathSave_FolderField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string PathSave_RootField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int iEsitoField;
        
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
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Paramconnect {
            get {
                return this.ParamconnectField;
            }
            set {
                if ((object.ReferenceEquals(this.ParamconnectField, value) != true)) {
                    this.ParamconnectField = value;
                    this.RaisePropertyChanged("Paramconnect");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string PathSave_Folder {
            get {
                return this.PathSave_FolderField;
            }
            set {
                if ((object.ReferenceEquals(this.PathSave_FolderField, value) != true)) {
                    this.PathSave_FolderField = value;
                    this.RaisePropertyChanged("PathSave_Folder");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string PathSave_Root {
            get {
                return this.PathSave_RootField;
            }
            set {
                if ((object.ReferenceEquals(this.PathSave_RootField, value) != true)) {
                    this.PathSave_RootField = value;
                    this.RaisePropertyChanged("PathSave_Root");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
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
        
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
