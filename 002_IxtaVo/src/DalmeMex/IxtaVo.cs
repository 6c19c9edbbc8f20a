namespace IxtaVo.DalmeMex {
    using System.Runtime.Serialization;
    using System;
    
    
    /// <remarks/>
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.SerializableAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="Carrello2Dett", Namespace="http://schemas.datacontract.org/2004/07/WcfJalretix")]
    public class Carrello2Dett : object, System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged {
        
        [System.NonSerializedAttribute()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int IDCarrello2DettField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int IDCarrello2Field;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int IdFotoField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int NumCopieField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int iCroppingField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string ScriptFormatoField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int NumeroFogliProdottoField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int IndexPaginaField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int StatoField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int SizeFileField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int iPixelField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int IdFormatoField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int TipologiaBoxField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int tagIdentificativoOrdineField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string pathFotoField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Nullable<decimal> PrezzoField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Nullable<decimal> PrezzoScontatoField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Nullable<double> ScontoField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string NomeFileField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Nullable<int> IdAlbumField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Nullable<int> IdPackField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Nullable<int> IdDettPackField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Nullable<short> QualitaField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Nullable<int> IDDettFormatoGadgetsField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Nullable<short> BordiBianchiField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Nullable<int> PixelWidthField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Nullable<int> PixelHeightField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Nullable<int> IDFdglField;
        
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
        public int IDCarrello2Dett {
            get {
                return this.IDCarrello2DettField;
            }
            set {
                if ((this.IDCarrello2DettField.Equals(value) != true)) {
                    this.IDCarrello2DettField = value;
                    this.RaisePropertyChanged("IDCarrello2Dett");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=1)]
        public int IDCarrello2 {
            get {
                return this.IDCarrello2Field;
            }
            set {
                if ((this.IDCarrello2Field.Equals(value) != true)) {
                    this.IDCarrello2Field = value;
                    this.RaisePropertyChanged("IDCarrello2");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=2)]
        public int IdFoto {
            get {
                return this.IdFotoField;
            }
            set {
                if ((this.IdFotoField.Equals(value) != true)) {
                    this.IdFotoField = value;
                    this.RaisePropertyChanged("IdFoto");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=3)]
        public int NumCopie {
            get {
                return this.NumCopieField;
            }
            set {
                if ((this.NumCopieField.Equals(value) != true)) {
                    this.NumCopieField = value;
                    this.RaisePropertyChanged("NumCopie");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=4)]
        public int iCropping {
            get {
                return this.iCroppingField;
            }
            set {
                if ((this.iCroppingField.Equals(value) != true)) {
                    this.iCroppingField = value;
                    this.RaisePropertyChanged("iCropping");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=5)]
        public string ScriptFormato {
            get {
                return this.ScriptFormatoField;
            }
            set {
                if ((object.ReferenceEquals(this.ScriptFormatoField, value) != true)) {
                    this.ScriptFormatoField = value;
                    this.RaisePropertyChanged("ScriptFormato");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=6)]
        public int NumeroFogliProdotto {
            get {
                return this.NumeroFogliProdottoField;
            }
            set {
                if ((this.NumeroFogliProdottoField.Equals(value) != true)) {
                    this.NumeroFogliProdottoField = value;
                    this.RaisePropertyChanged("NumeroFogliProdotto");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=7)]
        public int IndexPagina {
            get {
                return this.IndexPaginaField;
            }
            set {
                if ((this.IndexPaginaField.Equals(value) != true)) {
                    this.IndexPaginaField = value;
                    this.RaisePropertyChanged("IndexPagina");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=8)]
        public int Stato {
            get {
                return this.StatoField;
            }
            set {
                if ((this.StatoField.Equals(value) != true)) {
                    this.StatoField = value;
                    this.RaisePropertyChanged("Stato");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=9)]
        public int SizeFile {
            get {
                return this.SizeFileField;
            }
            set {
                if ((this.SizeFileField.Equals(value) != true)) {
                    this.SizeFileField = value;
                    this.RaisePropertyChanged("SizeFile");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=10)]
        public int iPixel {
            get {
                return this.iPixelField;
            }
            set {
                if ((this.iPixelField.Equals(value) != true)) {
                    this.iPixelField = value;
                    this.RaisePropertyChanged("iPixel");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=11)]
        public int IdFormato {
            get {
                return this.IdFormatoField;
            }
            set {
                if ((this.IdFormatoField.Equals(value) != true)) {
                    this.IdFormatoField = value;
                    this.RaisePropertyChanged("IdFormato");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=12)]
        public int TipologiaBox {
            get {
                return this.TipologiaBoxField;
            }
            set {
                if ((this.TipologiaBoxField.Equals(value) != true)) {
                    this.TipologiaBoxField = value;
                    this.RaisePropertyChanged("TipologiaBox");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=13)]
        public int tagIdentificativoOrdine {
            get {
                return this.tagIdentificativoOrdineField;
            }
            set {
                if ((this.tagIdentificativoOrdineField.Equals(value) != true)) {
                    this.tagIdentificativoOrdineField = value;
                    this.RaisePropertyChanged("tagIdentificativoOrdine");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=14)]
        public string pathFoto {
            get {
                return this.pathFotoField;
            }
            set {
                if ((object.ReferenceEquals(this.pathFotoField, value) != true)) {
                    this.pathFotoField = value;
                    this.RaisePropertyChanged("pathFoto");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=15)]
        public System.Nullable<decimal> Prezzo {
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
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=16)]
        public System.Nullable<decimal> PrezzoScontato {
            get {
                return this.PrezzoScontatoField;
            }
            set {
                if ((this.PrezzoScontatoField.Equals(value) != true)) {
                    this.PrezzoScontatoField = value;
                    this.RaisePropertyChanged("PrezzoScontato");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=17)]
        public System.Nullable<double> Sconto {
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
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=18)]
        public string NomeFile {
            get {
                return this.NomeFileField;
            }
            set {
                if ((object.ReferenceEquals(this.NomeFileField, value) != true)) {
                    this.NomeFileField = value;
                    this.RaisePropertyChanged("NomeFile");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=19)]
        public System.Nullable<int> IdAlbum {
            get {
                return this.IdAlbumField;
            }
            set {
                if ((this.IdAlbumField.Equals(value) != true)) {
                    this.IdAlbumField = value;
                    this.RaisePropertyChanged("IdAlbum");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=20)]
        public System.Nullable<int> IdPack {
            get {
                return this.IdPackField;
            }
            set {
                if ((this.IdPackField.Equals(value) != true)) {
                    this.IdPackField = value;
                    this.RaisePropertyChanged("IdPack");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=21)]
        public System.Nullable<int> IdDettPack {
            get {
                return this.IdDettPackField;
            }
            set {
                if ((this.IdDettPackField.Equals(value) != true)) {
                    this.IdDettPackField = value;
                    this.RaisePropertyChanged("IdDettPack");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=22)]
        public System.Nullable<short> Qualita {
            get {
                return this.QualitaField;
            }
            set {
                if ((this.QualitaField.Equals(value) != true)) {
                    this.QualitaField = value;
                    this.RaisePropertyChanged("Qualita");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=23)]
        public System.Nullable<int> IDDettFormatoGadgets {
            get {
                return this.IDDettFormatoGadgetsField;
            }
            set {
                if ((this.IDDettFormatoGadgetsField.Equals(value) != true)) {
                    this.IDDettFormatoGadgetsField = value;
                    this.RaisePropertyChanged("IDDettFormatoGadgets");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=24)]
        public System.Nullable<short> BordiBianchi {
            get {
                return this.BordiBianchiField;
            }
            set {
                if ((this.BordiBianchiField.Equals(value) != true)) {
                    this.BordiBianchiField = value;
                    this.RaisePropertyChanged("BordiBianchi");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=25)]
        public System.Nullable<int> PixelWidth {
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
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=26)]
        public System.Nullable<int> PixelHeight {
            get {
                return this.PixelHeightField;
            }
            set {
                if ((this.PixelHeightField.Equals(value) != true)) {
                    this.PixelHeightField = value;
                    this.RaisePropertyChanged("PixelHeight");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=27)]
        public System.Nullable<int> IDFdgl {
            get {
                return this.IDFdglField;
            }
            set {
                if ((this.IDFdglField.Equals(value) != true)) {
                    this.IDFdglField = value;
                    this.RaisePropertyChanged("IDFdgl");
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
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.SerializableAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="AuthInfo", Namespace="http://schemas.datacontract.org/2004/07/WcfJalretix")]
    public class AuthInfo : object, System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged {
        
        [System.NonSerializedAttribute()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string CodiceFiscaleField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int IDUtenteField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string PartitaIVAField;
        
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
        
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    /// <remarks/>
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.SerializableAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="EsitoOrdine", Namespace="http://schemas.datacontract.org/2004/07/WcfJalretix")]
    public class EsitoOrdine : object, System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged {
        
        [System.NonSerializedAttribute()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int EsitoField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int IDOrdineField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string MessaggioErroreField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string MessaggioErroreWebField;
        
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
        public int Esito {
            get {
                return this.EsitoField;
            }
            set {
                if ((this.EsitoField.Equals(value) != true)) {
                    this.EsitoField = value;
                    this.RaisePropertyChanged("Esito");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int IDOrdine {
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
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string MessaggioErrore {
            get {
                return this.MessaggioErroreField;
            }
            set {
                if ((object.ReferenceEquals(this.MessaggioErroreField, value) != true)) {
                    this.MessaggioErroreField = value;
                    this.RaisePropertyChanged("MessaggioErrore");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string MessaggioErroreWeb {
            get {
                return this.MessaggioErroreWebField;
            }
            set {
                if ((object.ReferenceEquals(this.MessaggioErroreWebField, value) != true)) {
                    this.MessaggioErroreWebField = value;
                    this.RaisePropertyChanged("MessaggioErroreWeb");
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
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.SerializableAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="VendiInfo", Namespace="http://schemas.datacontract.org/2004/07/WcfJalretix")]
    public class VendiInfo : object, System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged {
        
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
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.SerializableAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="VetrinaInfo", Namespace="http://schemas.datacontract.org/2004/07/WcfJalretix")]
    public class VetrinaInfo : object, System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged {
        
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
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public class WcfJalretixClient : System.ServiceModel.ClientBase<IWcfJalretix>, IWcfJalretix {
        
        public WcfJalretixClient() {
        }
        
        public WcfJalretixClient(string endpointConfigurationName) : 
                base(endpointConfigurationName) {
        }
        
        public WcfJalretixClient(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public WcfJalretixClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public WcfJalretixClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }
        
        public void Ping() {
            base.Channel.Ping();
        }
        
        public void InviaSegnalazione(DatiUtente datiUtente, string cosafacevo, string testo, string stacktrace, string VersioneHalto) {
            base.Channel.InviaSegnalazione(datiUtente, cosafacevo, testo, stacktrace, VersioneHalto);
        }
        
        public int H_GetOrCreateIDCarrello(int IdUtente) {
            return base.Channel.H_GetOrCreateIDCarrello(IdUtente);
        }
        
        public PreventivoEsito Preventivo(DatiUtente datiUtente, DatiPagamento datiPagamento, PreventivoDettOrdine[] listaOrdini) {
            return base.Channel.Preventivo(datiUtente, datiPagamento, listaOrdini);
        }
        
        public void TestaEccezione() {
            base.Channel.TestaEccezione();
        }
        
        public void H_AddToCarrello(int IdCarrello, Carrello2Dett[] dettCarrello) {
            base.Channel.H_AddToCarrello(IdCarrello, dettCarrello);
        }
        
        public AuthInfo H_Authenticate(string user, string password) {
            return base.Channel.H_Authenticate(user, password);
        }
        
        public EsitoOrdine H_OrdineWeb(DatiUtente datiUtente, DatiPagamento datiPagamento) {
            return base.Channel.H_OrdineWeb(datiUtente, datiPagamento);
        }
        
        public void Vendi(VendiInfo infoVendita) {
            base.Channel.Vendi(infoVendita);
        }
        
        public VetrinaInfo[] GetVetrina() {
            return base.Channel.GetVetrina();
        }
    }
}
