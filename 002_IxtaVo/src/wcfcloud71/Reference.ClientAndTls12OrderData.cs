namespace IxtaVo.wcfcloud71 {
    using System.Runtime.Serialization;
    using System;
    

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public class WcfJalretixClient : System.ServiceModel.ClientBase<IxtaVo.wcfcloud71.IWcfJalretix>, IxtaVo.wcfcloud71.IWcfJalretix {
        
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
        
        public System.Collections.Generic.Dictionary<string, string> PingV3() {
            return base.Channel.PingV3();
        }
        
        public string ApplicaEffettoWEB(string PathSorce, string NomeEffetto) {
            return base.Channel.ApplicaEffettoWEB(PathSorce, NomeEffetto);
        }
        
        public string[] ListaEffettiWEB() {
            return base.Channel.ListaEffettiWEB();
        }
        
        public void InviaSegnalazione(IxtaVo.wcfcloud71.DatiUtente datiUtente, string cosafacevo, string testo, string stacktrace, string VersioneHalto) {
            base.Channel.InviaSegnalazione(datiUtente, cosafacevo, testo, stacktrace, VersioneHalto);
        }
        
        public int H_GetOrCreateIDCarrello(int IdUtente) {
            return base.Channel.H_GetOrCreateIDCarrello(IdUtente);
        }
        
        public int H_GetOrCreateIDCarrelloV2(int IdUtente, IxtaVo.wcfcloud71.DatiUtente datiUtente) {
            return base.Channel.H_GetOrCreateIDCarrelloV2(IdUtente, datiUtente);
        }
        
        public int H_GetOrCreateIDCarrelloV3(int IdUtente, IxtaVo.wcfcloud71.DatiUtente datiUtente, IxtaVo.wcfcloud71.DettOrdineGadget[] dettGadget) {
            return base.Channel.H_GetOrCreateIDCarrelloV3(IdUtente, datiUtente, dettGadget);
        }
        
        public IxtaVo.wcfcloud71.PreventivoEsito Preventivo(IxtaVo.wcfcloud71.DatiUtente datiUtente, IxtaVo.wcfcloud71.DatiPagamento datiPagamento, IxtaVo.wcfcloud71.PreventivoDettOrdine[] listaOrdini) {
            return base.Channel.Preventivo(datiUtente, datiPagamento, listaOrdini);
        }
        
        public IxtaVo.wcfcloud71.PreventivoEsito PreventivoV2(IxtaVo.wcfcloud71.DatiUtente datiUtente, IxtaVo.wcfcloud71.DatiPagamento datiPagamento, IxtaVo.wcfcloud71.PreventivoDettOrdine[] listaOrdini, string CodiceVoucher) {
            return base.Channel.PreventivoV2(datiUtente, datiPagamento, listaOrdini, CodiceVoucher);
        }
        
        public void TestaEccezione() {
            base.Channel.TestaEccezione();
        }
        
        public void H_AddToCarrello(int IdCarrello, IxtaVo.wcfcloud71.Carrello2Dett[] dettCarrello) {
            base.Channel.H_AddToCarrello(IdCarrello, dettCarrello);
        }
        
        public void H_AddToCarrelloV2(int IdCarrello, IxtaVo.wcfcloud71.Carrello2Dett[] dettCarrello, IxtaVo.wcfcloud71.DatiUtente datiUtente) {
            base.Channel.H_AddToCarrelloV2(IdCarrello, dettCarrello, datiUtente);
        }
        
        public IxtaVo.wcfcloud71.AuthInfo H_Authenticate(string user, string password) {
            return base.Channel.H_Authenticate(user, password);
        }
        
        public IxtaVo.wcfcloud71.AuthInfo H_AuthenticateGoogle(string AccountGoogle, string Nominativo) {
            return base.Channel.H_AuthenticateGoogle(AccountGoogle, Nominativo);
        }
        
        public IxtaVo.wcfcloud71.EsitoOrdine H_OrdineWeb(IxtaVo.wcfcloud71.DatiUtente datiUtente, IxtaVo.wcfcloud71.DatiPagamento datiPagamento, int iClientVersion) {
            return base.Channel.H_OrdineWeb(datiUtente, datiPagamento, iClientVersion);
        }
        
        public IxtaVo.wcfcloud71.EsitoOrdine H_OrdineWebV2(IxtaVo.wcfcloud71.DatiUtente datiUtente, IxtaVo.wcfcloud71.DatiPagamento datiPagamento, int iClientVersion, int iCorreggiOrdine) {
            return base.Channel.H_OrdineWebV2(datiUtente, datiPagamento, iClientVersion, iCorreggiOrdine);
        }
        
        public IxtaVo.wcfcloud71.EsitoOrdine H_OrdineWebV3(IxtaVo.wcfcloud71.DatiUtente datiUtente, IxtaVo.wcfcloud71.DatiPagamento datiPagamento, int iClientVersion, int iCorreggiOrdine, string CodiceVoucher) {
            return base.Channel.H_OrdineWebV3(datiUtente, datiPagamento, iClientVersion, iCorreggiOrdine, CodiceVoucher);
        }
        
        public void Vendi(IxtaVo.wcfcloud71.VendiInfo infoVendita) {
            base.Channel.Vendi(infoVendita);
        }
        
        public IxtaVo.wcfcloud71.VetrinaInfo[] GetVetrina() {
            return base.Channel.GetVetrina();
        }
        
        public IxtaVo.wcfcloud71.YPromozioni[] GetPromozioniDiUtente(int IDUtente) {
            return base.Channel.GetPromozioniDiUtente(IDUtente);
        }
        
        public IxtaVo.wcfcloud71.YPromozioni[] GetPromozioniDiUtenteV2(int IDUtente, IxtaVo.wcfcloud71.DatiUtente datiUtente) {
            return base.Channel.GetPromozioniDiUtenteV2(IDUtente, datiUtente);
        }
        
        public IxtaVo.wcfcloud71.EsitoPromozione AttivaPromozione(string Seriale, string Codice, int iIDUtente) {
            return base.Channel.AttivaPromozione(Seriale, Codice, iIDUtente);
        }
        
        public IxtaVo.wcfcloud71.EsitoPromozione AttivaPromozioneV2(string Seriale, string Codice, int iIDUtente, IxtaVo.wcfcloud71.DatiUtente datiUtente) {
            return base.Channel.AttivaPromozioneV2(Seriale, Codice, iIDUtente, datiUtente);
        }
        
        public IxtaVo.wcfcloud71.EsitoPromozione AttivaPromozioneV3(string Seriale, string Codice, int iIDUtente, IxtaVo.wcfcloud71.DatiUtente datiUtente) {
            return base.Channel.AttivaPromozioneV3(Seriale, Codice, iIDUtente, datiUtente);
        }
        
        public IxtaVo.wcfcloud71.EsitoContr InfoContrassegno(int iIDUtente, IxtaVo.wcfcloud71.DatiUtente datiUtente) {
            return base.Channel.InfoContrassegno(iIDUtente, datiUtente);
        }
        
        public IxtaVo.wcfcloud71.EsitoConnectFTP RequestConnectFTP(int iIDUtente, IxtaVo.wcfcloud71.DatiUtente datiUtente) {
            return base.Channel.RequestConnectFTP(iIDUtente, datiUtente);
        }
        
        public IxtaVo.wcfcloud71.EsitoSendIDPhoto GetIDPhotoPy(int iIDUtente, IxtaVo.wcfcloud71.DatiUtente datiUtente, IxtaVo.wcfcloud71.SendIDPhoto datiPhoto) {
            return base.Channel.GetIDPhotoPy(iIDUtente, datiUtente, datiPhoto);
        }
        
        public int FotoExistDB(int iIDUtente, IxtaVo.wcfcloud71.DatiUtente datiUtente, IxtaVo.wcfcloud71.SendIDPhoto datiPhoto) {
            return base.Channel.FotoExistDB(iIDUtente, datiUtente, datiPhoto);
        }
        
        public int ChiudiInvioFileFTP(int iIDUtente, IxtaVo.wcfcloud71.DatiUtente datiUtente, IxtaVo.wcfcloud71.SendIDPhoto datiPhoto) {
            return base.Channel.ChiudiInvioFileFTP(iIDUtente, datiUtente, datiPhoto);
        }
        
        public IxtaVo.wcfcloud71.ElencoCheckFormato[] CheckFormatiAttivi(int iIDUtente, IxtaVo.wcfcloud71.DatiUtente datiUtente, IxtaVo.wcfcloud71.ElencoCheckFormato[] myCheckList) {
            return base.Channel.CheckFormatiAttivi(iIDUtente, datiUtente, myCheckList);
        }
        
        public IxtaVo.wcfcloud71.DatiEvento[] GetListaEventi(int iIDUtente, IxtaVo.wcfcloud71.DatiUtente datiUtente, bool bPartyPix) {
            return base.Channel.GetListaEventi(iIDUtente, datiUtente, bPartyPix);
        }
        
        public IxtaVo.wcfcloud71.IDFotoAlbum[] GetListaIDFoto(int iIDUtente, IxtaVo.wcfcloud71.DatiUtente datiUtente, int iIDAlbum) {
            return base.Channel.GetListaIDFoto(iIDUtente, datiUtente, iIDAlbum);
        }
        
        public string VersioneWCF() {
            return base.Channel.VersioneWCF();
        }
        
        public IxtaVo.wcfcloud71.EsitoInfo UpdateFotoDettOrdine(int iIDUtente, IxtaVo.wcfcloud71.DatiUtente datiUtente, int iIDOrdine, int iIDettOrdine, bool bPulisciSubDett, IxtaVo.wcfcloud71.ElencoSubDettOrdine[] myListFofo, IxtaVo.wcfcloud71.EsitoInfoDettOrdine MyEsitoDettInfo) {
            return base.Channel.UpdateFotoDettOrdine(iIDUtente, datiUtente, iIDOrdine, iIDettOrdine, bPulisciSubDett, myListFofo, MyEsitoDettInfo);
        }
        
        public IxtaVo.wcfcloud71.ElencoSubDettOrdine[] GetListSubDettOrdine(int iIDUtente, IxtaVo.wcfcloud71.DatiUtente datiUtente, int iIDOrdine, int iIDettOrdine) {
            return base.Channel.GetListSubDettOrdine(iIDUtente, datiUtente, iIDOrdine, iIDettOrdine);
        }
        
        public int CancellaSubDettOrdine(int iIDUtente, IxtaVo.wcfcloud71.DatiUtente datiUtente, int iIDOrdine, int iIDettOrdine) {
            return base.Channel.CancellaSubDettOrdine(iIDUtente, datiUtente, iIDOrdine, iIDettOrdine);
        }
        
        public IxtaVo.wcfcloud71.EsitoInfoDettOrdine GetInfoDettOrdine(int iIDUtente, IxtaVo.wcfcloud71.DatiUtente datiUtente, int iIDOrdine, int iIDettOrdine) {
            return base.Channel.GetInfoDettOrdine(iIDUtente, datiUtente, iIDOrdine, iIDettOrdine);
        }
        
        public IxtaVo.wcfcloud71.EsitoInfo UpdateDatiUtente(int iIDUtente, IxtaVo.wcfcloud71.DatiUtente datiUtente, IxtaVo.wcfcloud71.AuthInfo datiUtenteUpdate) {
            return base.Channel.UpdateDatiUtente(iIDUtente, datiUtente, datiUtenteUpdate);
        }
        
        public IxtaVo.wcfcloud71.Notifica[] GetNotificheUtente(int iIDUtente, IxtaVo.wcfcloud71.DatiUtente datiUtente) {
            return base.Channel.GetNotificheUtente(iIDUtente, datiUtente);
        }
        
        public IxtaVo.wcfcloud71.YPromozioni2[] GetPromoComplete(int iIDUtente, IxtaVo.wcfcloud71.DatiUtente datiUtente) {
            return base.Channel.GetPromoComplete(iIDUtente, datiUtente);
        }
        
        public bool IsEmailNonCertificata(string email) {
            return base.Channel.IsEmailNonCertificata(email);
        }
        
        public IxtaVo.wcfcloud71.Tessile[] GetInfoTessile(int IDFormato) {
            return base.Channel.GetInfoTessile(IDFormato);
        }
        
        public IxtaVo.wcfcloud71.PudoResponse GetListaPudo(string zipCode, string city, string adress) {
            return base.Channel.GetListaPudo(zipCode, city, adress);
        }
        
        public IxtaVo.wcfcloud71.PudoResponse GetListaPudoAll(string zipCode, string city, string adress, int code) {
            return base.Channel.GetListaPudoAll(zipCode, city, adress, code);
        }
    }
}

namespace IxtaVo.wcfcloud71tls12 {
    using System.Runtime.Serialization;
    using System;
    
    
    [System.Runtime.Serialization.DataContractAttribute(Name="DatiUtente", Namespace="http://schemas.datacontract.org/2004/07/WcfJalretix")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    public class DatiUtente : object, System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged {
        
        [System.NonSerializedAttribute()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string EmailGoogleField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int IDUtenteField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string NominativoGoogleField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string PasswordField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string UserField;
        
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
        public string NominativoGoogle {
            get {
                return this.NominativoGoogleField;
            }
            set {
                if ((object.ReferenceEquals(this.NominativoGoogleField, value) != true)) {
                    this.NominativoGoogleField = value;
                    this.RaisePropertyChanged("NominativoGoogle");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Password {
            get {
                return this.PasswordField;
            }
            set {
                if ((object.ReferenceEquals(this.PasswordField, value) != true)) {
                    this.PasswordField = value;
                    this.RaisePropertyChanged("Password");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string User {
            get {
                return this.UserField;
            }
            set {
                if ((object.ReferenceEquals(this.UserField, value) != true)) {
                    this.UserField = value;
                    this.RaisePropertyChanged("User");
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
    
    [System.Runtime.Serialization.DataContractAttribute(Name="DettOrdineGadget", Namespace="http://schemas.datacontract.org/2004/07/WcfJalretix")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    public class DettOrdineGadget : object, System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged {
        
        [System.NonSerializedAttribute()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int IDDettCarrelloField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int NumCopieField;
        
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
        public int IDDettCarrello {
            get {
                return this.IDDettCarrelloField;
            }
            set {
                if ((this.IDDettCarrelloField.Equals(value) != true)) {
                    this.IDDettCarrelloField = value;
                    this.RaisePropertyChanged("IDDettCarrello");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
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
        
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    [System.Runtime.Serialization.DataContractAttribute(Name="DatiPagamento", Namespace="http://schemas.datacontract.org/2004/07/WcfJalretix")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    public class DatiPagamento : object, System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged {
        
        [System.NonSerializedAttribute()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string CapFatturaField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string CapSpedizioneField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string CittaFatturaField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string CittaSpedizioneField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string CivicoFatturaField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string CivicoSpedizioneField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string CodiceFiscaleField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string CodiceUnivocoFEField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool HasIndirizzoAlternativoField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string IDCourierField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int IDNazioneField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int IDNazioneFatturaField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int IDTipoSpedizioneField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string IndirizzoFatturaField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string IndirizzoSpedizioneField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool IsPAField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string NazioneFatturaField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string NazioneSpedizioneField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string NomeSpedizioneField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string PartitaIVAField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string PressoSpedizioneField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string ProvinciaFatturaField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string ProvinciaSpedizioneField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string PudoIDField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string RagioneSocialeField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool RichiediFatturaField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string TelefonoField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string TipoPagamentoField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string emailPECField;
        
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
        public string CapFattura {
            get {
                return this.CapFatturaField;
            }
            set {
                if ((object.ReferenceEquals(this.CapFatturaField, value) != true)) {
                    this.CapFatturaField = value;
                    this.RaisePropertyChanged("CapFattura");
                }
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
        public string CittaFattura {
            get {
                return this.CittaFatturaField;
            }
            set {
                if ((object.ReferenceEquals(this.CittaFatturaField, value) != true)) {
                    this.CittaFatturaField = value;
                    this.RaisePropertyChanged("CittaFattura");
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
        public string CivicoFattura {
            get {
                return this.CivicoFatturaField;
            }
            set {
                if ((object.ReferenceEquals(this.CivicoFatturaField, value) != true)) {
                    this.CivicoFatturaField = value;
                    this.RaisePropertyChanged("CivicoFattura");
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
        public string IDCourier {
            get {
                return this.IDCourierField;
            }
            set {
                if ((object.ReferenceEquals(this.IDCourierField, value) != true)) {
                    this.IDCourierField = value;
                    this.RaisePropertyChanged("IDCourier");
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
        public int IDNazioneFattura {
            get {
                return this.IDNazioneFatturaField;
            }
            set {
                if ((this.IDNazioneFatturaField.Equals(value) != true)) {
                    this.IDNazioneFatturaField = value;
                    this.RaisePropertyChanged("IDNazioneFattura");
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
        public string IndirizzoFattura {
            get {
                return this.IndirizzoFatturaField;
            }
            set {
                if ((object.ReferenceEquals(this.IndirizzoFatturaField, value) != true)) {
                    this.IndirizzoFatturaField = value;
                    this.RaisePropertyChanged("IndirizzoFattura");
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
        public string NazioneFattura {
            get {
                return this.NazioneFatturaField;
            }
            set {
                if ((object.ReferenceEquals(this.NazioneFatturaField, value) != true)) {
                    this.NazioneFatturaField = value;
                    this.RaisePropertyChanged("NazioneFattura");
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
        public string ProvinciaFattura {
            get {
                return this.ProvinciaFatturaField;
            }
            set {
                if ((object.ReferenceEquals(this.ProvinciaFatturaField, value) != true)) {
                    this.ProvinciaFatturaField = value;
                    this.RaisePropertyChanged("ProvinciaFattura");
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
        public string PudoID {
            get {
                return this.PudoIDField;
            }
            set {
                if ((object.ReferenceEquals(this.PudoIDField, value) != true)) {
                    this.PudoIDField = value;
                    this.RaisePropertyChanged("PudoID");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string RagioneSociale {
            get {
                return this.RagioneSocialeField;
            }
            set {
                if ((object.ReferenceEquals(this.RagioneSocialeField, value) != true)) {
                    this.RagioneSocialeField = value;
                    this.RaisePropertyChanged("RagioneSociale");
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
        public string Telefono {
            get {
                return this.TelefonoField;
            }
            set {
                if ((object.ReferenceEquals(this.TelefonoField, value) != true)) {
                    this.TelefonoField = value;
                    this.RaisePropertyChanged("Telefono");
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
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string emailPEC {
            get {
                return this.emailPECField;
            }
            set {
                if ((object.ReferenceEquals(this.emailPECField, value) != true)) {
                    this.emailPECField = value;
                    this.RaisePropertyChanged("emailPEC");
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
    
    [System.Runtime.Serialization.DataContractAttribute(Name="PreventivoDettOrdine", Namespace="http://schemas.datacontract.org/2004/07/WcfJalretix")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    public class PreventivoDettOrdine : object, System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged {
        
        [System.NonSerializedAttribute()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int IDClientField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int IDFormatoField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int NumCopieField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int NumFilesField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int NumStampeField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int NumeroField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string ScriptFormatoField;
        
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
        public int IDClient {
            get {
                return this.IDClientField;
            }
            set {
                if ((this.IDClientField.Equals(value) != true)) {
                    this.IDClientField = value;
                    this.RaisePropertyChanged("IDClient");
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
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int NumFiles {
            get {
                return this.NumFilesField;
            }
            set {
                if ((this.NumFilesField.Equals(value) != true)) {
                    this.NumFilesField = value;
                    this.RaisePropertyChanged("NumFiles");
                }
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
        public int Numero {
            get {
                return this.NumeroField;
            }
            set {
                if ((this.NumeroField.Equals(value) != true)) {
                    this.NumeroField = value;
                    this.RaisePropertyChanged("Numero");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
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
        
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
