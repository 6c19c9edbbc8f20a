namespace IxtaVo.SolviMexMate {
    using System.Runtime.Serialization;
    using System;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Runtime.Serialization.DataContractAttribute(Name="VetrinaInfo", Namespace="http://schemas.datacontract.org/2004/07/WcfJalretix")]
    [System.SerializableAttribute()]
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
}

namespace IxtaVo.SolviMexMate {
    using System.Runtime.Serialization;
    using System;
    
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public partial class WcfJalretixClient : System.ServiceModel.ClientBase<IxtaVo.SolviMexMate.IWcfJalretix>, IxtaVo.SolviMexMate.IWcfJalretix {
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
        
        public int H_GetOrCreateIDCarrello(int IdUtente) {
            return base.Channel.H_GetOrCreateIDCarrello(IdUtente);
        }
        
        public void TestaEccezione() {
            base.Channel.TestaEccezione();
        }
        
        public void H_AddToCarrello(int IdCarrello, IxtaVo.SolviMexMate.Carrello2Dett[] dettCarrello) {
            base.Channel.H_AddToCarrello(IdCarrello, dettCarrello);
        }
        
        public int H_Authenticate(string user, string password) {
            return base.Channel.H_Authenticate(user, password);
        }
        
        public IxtaVo.SolviMexMate.EsitoOrdine H_OrdineWeb(IxtaVo.SolviMexMate.DatiUtente datiUtente, IxtaVo.SolviMexMate.DatiPagamento datiPagamento) {
            return base.Channel.H_OrdineWeb(datiUtente, datiPagamento);
        }
        
        public void Vendi(IxtaVo.SolviMexMate.VendiInfo infoVendita) {
            base.Channel.Vendi(infoVendita);
        }
        
        public IxtaVo.SolviMexMate.VetrinaInfo[] GetVetrina() {
            return base.Channel.GetVetrina();
        }
    }
}
