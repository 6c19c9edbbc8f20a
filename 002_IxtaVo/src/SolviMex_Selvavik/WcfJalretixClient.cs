namespace IxtaVo.SolviMex_Selvavik {
    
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
        
        public int PingV2() {
            return base.Channel.PingV2();
        }
        
        public void InviaSegnalazione(IxtaVo.SolviMex_Selvavik.DatiUtente datiUtente, string cosafacevo, string testo, string stacktrace, string VersioneHalto) {
            base.Channel.InviaSegnalazione(datiUtente, cosafacevo, testo, stacktrace, VersioneHalto);
        }
        
        public int H_GetOrCreateIDCarrello(int IdUtente) {
            return base.Channel.H_GetOrCreateIDCarrello(IdUtente);
        }
        
        public int H_GetOrCreateIDCarrelloV2(int IdUtente, IxtaVo.SolviMex_Selvavik.DatiUtente datiUtente) {
            return base.Channel.H_GetOrCreateIDCarrelloV2(IdUtente, datiUtente);
        }
        
        public int H_GetOrCreateIDCarrelloV3(int IdUtente, IxtaVo.SolviMex_Selvavik.DatiUtente datiUtente, IxtaVo.SolviMex_Selvavik.DettOrdineGadget[] dettGadget) {
            return base.Channel.H_GetOrCreateIDCarrelloV3(IdUtente, datiUtente, dettGadget);
        }
        
        public IxtaVo.SolviMex_Selvavik.PreventivoEsito Preventivo(IxtaVo.SolviMex_Selvavik.DatiUtente datiUtente, IxtaVo.SolviMex_Selvavik.DatiPagamento datiPagamento, IxtaVo.SolviMex_Selvavik.PreventivoDettOrdine[] listaOrdini) {
            return base.Channel.Preventivo(datiUtente, datiPagamento, listaOrdini);
        }
        
        public void TestaEccezione() {
            base.Channel.TestaEccezione();
        }
        
        public void H_AddToCarrello(int IdCarrello, IxtaVo.SolviMex_Selvavik.Carrello2Dett[] dettCarrello) {
            base.Channel.H_AddToCarrello(IdCarrello, dettCarrello);
        }
        
        public void H_AddToCarrelloV2(int IdCarrello, IxtaVo.SolviMex_Selvavik.Carrello2Dett[] dettCarrello, IxtaVo.SolviMex_Selvavik.DatiUtente datiUtente) {
            base.Channel.H_AddToCarrelloV2(IdCarrello, dettCarrello, datiUtente);
        }
        
        public IxtaVo.SolviMex_Selvavik.AuthInfo H_Authenticate(string user, string password) {
            return base.Channel.H_Authenticate(user, password);
        }
        
        public IxtaVo.SolviMex_Selvavik.EsitoOrdine H_OrdineWeb(IxtaVo.SolviMex_Selvavik.DatiUtente datiUtente, IxtaVo.SolviMex_Selvavik.DatiPagamento datiPagamento, int iClientVersion) {
            return base.Channel.H_OrdineWeb(datiUtente, datiPagamento, iClientVersion);
        }
        
        public IxtaVo.SolviMex_Selvavik.EsitoOrdine H_OrdineWebV2(IxtaVo.SolviMex_Selvavik.DatiUtente datiUtente, IxtaVo.SolviMex_Selvavik.DatiPagamento datiPagamento, int iClientVersion, int iCorreggiOrdine) {
            return base.Channel.H_OrdineWebV2(datiUtente, datiPagamento, iClientVersion, iCorreggiOrdine);
        }
        
        public void Vendi(IxtaVo.SolviMex_Selvavik.VendiInfo infoVendita) {
            base.Channel.Vendi(infoVendita);
        }
        
        public IxtaVo.SolviMex_Selvavik.VetrinaInfo[] GetVetrina() {
            return base.Channel.GetVetrina();
        }
        
        public IxtaVo.SolviMex_Selvavik.YPromozioni[] GetPromozioniDiUtente(int IDUtente) {
            return base.Channel.GetPromozioniDiUtente(IDUtente);
        }
        
        public IxtaVo.SolviMex_Selvavik.YPromozioni[] GetPromozioniDiUtenteV2(int IDUtente, IxtaVo.SolviMex_Selvavik.DatiUtente datiUtente) {
            return base.Channel.GetPromozioniDiUtenteV2(IDUtente, datiUtente);
        }
        
        public IxtaVo.SolviMex_Selvavik.EsitoPromozione AttivaPromozione(string Seriale, string Codice, int iIDUtente) {
            return base.Channel.AttivaPromozione(Seriale, Codice, iIDUtente);
        }
        
        public IxtaVo.SolviMex_Selvavik.EsitoPromozione AttivaPromozioneV2(string Seriale, string Codice, int iIDUtente, IxtaVo.SolviMex_Selvavik.DatiUtente datiUtente) {
            return base.Channel.AttivaPromozioneV2(Seriale, Codice, iIDUtente, datiUtente);
        }
        
        public IxtaVo.SolviMex_Selvavik.EsitoContr InfoContrassegno(int iIDUtente, IxtaVo.SolviMex_Selvavik.DatiUtente datiUtente) {
            return base.Channel.InfoContrassegno(iIDUtente, datiUtente);
        }
        
        public IxtaVo.SolviMex_Selvavik.EsitoConnectFTP RequestConnectFTP(int iIDUtente, IxtaVo.SolviMex_Selvavik.DatiUtente datiUtente) {
            return base.Channel.RequestConnectFTP(iIDUtente, datiUtente);
        }
        
        public IxtaVo.SolviMex_Selvavik.EsitoSendIDPhoto GetIDPhotoPy(int iIDUtente, IxtaVo.SolviMex_Selvavik.DatiUtente datiUtente, IxtaVo.SolviMex_Selvavik.SendIDPhoto datiPhoto) {
            return base.Channel.GetIDPhotoPy(iIDUtente, datiUtente, datiPhoto);
        }
        
        public int FotoExistDB(int iIDUtente, IxtaVo.SolviMex_Selvavik.DatiUtente datiUtente, IxtaVo.SolviMex_Selvavik.SendIDPhoto datiPhoto) {
            return base.Channel.FotoExistDB(iIDUtente, datiUtente, datiPhoto);
        }
        
        public int ChiudiInvioFileFTP(int iIDUtente, IxtaVo.SolviMex_Selvavik.DatiUtente datiUtente, IxtaVo.SolviMex_Selvavik.SendIDPhoto datiPhoto) {
            return base.Channel.ChiudiInvioFileFTP(iIDUtente, datiUtente, datiPhoto);
        }
        
        public IxtaVo.SolviMex_Selvavik.ElencoCheckFormato[] CheckFormatiAttivi(int iIDUtente, IxtaVo.SolviMex_Selvavik.DatiUtente datiUtente, IxtaVo.SolviMex_Selvavik.ElencoCheckFormato[] myCheckList) {
            return base.Channel.CheckFormatiAttivi(iIDUtente, datiUtente, myCheckList);
        }
        
        public IxtaVo.SolviMex_Selvavik.DatiEvento[] GetListaEventi(int iIDUtente, IxtaVo.SolviMex_Selvavik.DatiUtente datiUtente, bool bPartyPix) {
            return base.Channel.GetListaEventi(iIDUtente, datiUtente, bPartyPix);
        }
        
        public IxtaVo.SolviMex_Selvavik.IDFotoAlbum[] GetListaIDFoto(int iIDUtente, IxtaVo.SolviMex_Selvavik.DatiUtente datiUtente, int iIDAlbum) {
            return base.Channel.GetListaIDFoto(iIDUtente, datiUtente, iIDAlbum);
        }
        
        public string VersioneWCF() {
            return base.Channel.VersioneWCF();
        }
    }
}
