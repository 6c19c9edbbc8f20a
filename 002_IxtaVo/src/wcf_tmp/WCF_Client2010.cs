namespace IxtaVo.wcf_tmp {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="ElencoSubDettOrdine", Namespace="http://schemas.datacontract.org/2004/07/WcfJalretix")]
    public class ElencoSubDettOrdine : object, System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged {
        
        [System.NonSerializedAttribute()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int NumStampeField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int TipoOpzField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int iIDFotoField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int iIDSubDettOrdineField;
        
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
        
        [System.Runtime.Serialization.DataMemberAttribute()]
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
        
        [System.Runtime.Serialization.DataMemberAttribute()]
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
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int iIDSubDettOrdine {
            get {
                return this.iIDSubDettOrdineField;
            }
            set {
                if ((this.iIDSubDettOrdineField.Equals(value) != true)) {
                    this.iIDSubDettOrdineField = value;
                    this.RaisePropertyChanged("iIDSubDettOrdine");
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

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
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
        
        public int PingV2() {
            return base.Channel.PingV2();
        }
        
        public void InviaSegnalazione(DatiUtente datiUtente, string cosafacevo, string testo, string stacktrace, string VersioneHalto) {
            base.Channel.InviaSegnalazione(datiUtente, cosafacevo, testo, stacktrace, VersioneHalto);
        }
        
        public int H_GetOrCreateIDCarrello(int IdUtente) {
            return base.Channel.H_GetOrCreateIDCarrello(IdUtente);
        }

        public int H_GetOrCreateIDCarrelloV2(int IdUtente, DatiUtente datiUtente) {
            return base.Channel.H_GetOrCreateIDCarrelloV2(IdUtente, datiUtente);
        }

        public int H_GetOrCreateIDCarrelloV3(int IdUtente, DatiUtente datiUtente, DettOrdineGadget[] dettGadget) {
            return base.Channel.H_GetOrCreateIDCarrelloV3(IdUtente, datiUtente, dettGadget);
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

        public void H_AddToCarrelloV2(int IdCarrello, Carrello2Dett[] dettCarrello, DatiUtente datiUtente) {
            base.Channel.H_AddToCarrelloV2(IdCarrello, dettCarrello, datiUtente);
        }

        public AuthInfo H_Authenticate(string user, string password) {
            return base.Channel.H_Authenticate(user, password);
        }
        
        public EsitoOrdine H_OrdineWeb(DatiUtente datiUtente, DatiPagamento datiPagamento, int iClientVersion) {
            return base.Channel.H_OrdineWeb(datiUtente, datiPagamento, iClientVersion);
        }

        public EsitoOrdine H_OrdineWebV2(DatiUtente datiUtente, DatiPagamento datiPagamento, int iClientVersion, int iCorreggiOrdine) {
            return base.Channel.H_OrdineWebV2(datiUtente, datiPagamento, iClientVersion, iCorreggiOrdine);
        }

        public void Vendi(VendiInfo infoVendita) {
            base.Channel.Vendi(infoVendita);
        }
        
        public VetrinaInfo[] GetVetrina() {
            return base.Channel.GetVetrina();
        }
        
        public YPromozioni[] GetPromozioniDiUtente(int IDUtente) {
            return base.Channel.GetPromozioniDiUtente(IDUtente);
        }
        
        public YPromozioni[] GetPromozioniDiUtenteV2(int IDUtente, DatiUtente datiUtente) {
            return base.Channel.GetPromozioniDiUtenteV2(IDUtente, datiUtente);
        }
        
        public EsitoPromozione AttivaPromozione(string Seriale, string Codice, int iIDUtente) {
            return base.Channel.AttivaPromozione(Seriale, Codice, iIDUtente);
        }
        
        public EsitoPromozione AttivaPromozioneV2(string Seriale, string Codice, int iIDUtente, DatiUtente datiUtente) {
            return base.Channel.AttivaPromozioneV2(Seriale, Codice, iIDUtente, datiUtente);
        }
        
        public EsitoContr InfoContrassegno(int iIDUtente, DatiUtente datiUtente) {
            return base.Channel.InfoContrassegno(iIDUtente, datiUtente);
        }
        
        public EsitoConnectFTP RequestConnectFTP(int iIDUtente, DatiUtente datiUtente) {
            return base.Channel.RequestConnectFTP(iIDUtente, datiUtente);
        }
        
        public EsitoSendIDPhoto GetIDPhotoPy(int iIDUtente, DatiUtente datiUtente, SendIDPhoto datiPhoto) {
            return base.Channel.GetIDPhotoPy(iIDUtente, datiUtente, datiPhoto);
        }
        
        public int FotoExistDB(int iIDUtente, DatiUtente datiUtente, SendIDPhoto datiPhoto) {
            return base.Channel.FotoExistDB(iIDUtente, datiUtente, datiPhoto);
        }
        
        public int ChiudiInvioFileFTP(int iIDUtente, DatiUtente datiUtente, SendIDPhoto datiPhoto) {
            return base.Channel.ChiudiInvioFileFTP(iIDUtente, datiUtente, datiPhoto);
        }
        
        public ElencoCheckFormato[] CheckFormatiAttivi(int iIDUtente, DatiUtente datiUtente, ElencoCheckFormato[] myCheckList) {
            return base.Channel.CheckFormatiAttivi(iIDUtente, datiUtente, myCheckList);
        }
        
        public DatiEvento[] GetListaEventi(int iIDUtente, DatiUtente datiUtente, bool bPartyPix) {
            return base.Channel.GetListaEventi(iIDUtente, datiUtente, bPartyPix);
        }
        
        public IDFotoAlbum[] GetListaIDFoto(int iIDUtente, DatiUtente datiUtente, int iIDAlbum) {
            return base.Channel.GetListaIDFoto(iIDUtente, datiUtente, iIDAlbum);
        }
        
        public string VersioneWCF() {
            return base.Channel.VersioneWCF();
        }
        
        public int UpdateFotoDettOrdine(int iIDUtente, DatiUtente datiUtente, int iIDOrdine, int iIDettOrdine, ElencoSubDettOrdine[] myListFofo) {
            return base.Channel.UpdateFotoDettOrdine(iIDUtente, datiUtente, iIDOrdine, iIDettOrdine, myListFofo);
        }
        
        public ElencoSubDettOrdine[] GetListSubDettOrdine(int iIDUtente, DatiUtente datiUtente, int iIDOrdine, int iIDettOrdine) {
            return base.Channel.GetListSubDettOrdine(iIDUtente, datiUtente, iIDOrdine, iIDettOrdine);
        }
    }
}
