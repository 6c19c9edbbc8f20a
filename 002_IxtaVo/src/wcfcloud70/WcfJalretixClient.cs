namespace IxtaVo.wcfcloud70 {
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public partial class WcfJalretixClient : System.ServiceModel.ClientBase<IxtaVo.wcfcloud70.IWcfJalretix>, IxtaVo.wcfcloud70.IWcfJalretix {
        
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
        
        public string ApplicaEffettoWEB(string PathSorce, string NomeEffetto) {
            return base.Channel.ApplicaEffettoWEB(PathSorce, NomeEffetto);
        }
        
        public string[] ListaEffettiWEB() {
            return base.Channel.ListaEffettiWEB();
        }
        
        public void InviaSegnalazione(IxtaVo.wcfcloud70.DatiUtente datiUtente, string cosafacevo, string testo, string stacktrace, string VersioneHalto) {
            base.Channel.InviaSegnalazione(datiUtente, cosafacevo, testo, stacktrace, VersioneHalto);
        }
        
        public int H_GetOrCreateIDCarrello(int IdUtente) {
            return base.Channel.H_GetOrCreateIDCarrello(IdUtente);
        }
        
        public int H_GetOrCreateIDCarrelloV2(int IdUtente, IxtaVo.wcfcloud70.DatiUtente datiUtente) {
            return base.Channel.H_GetOrCreateIDCarrelloV2(IdUtente, datiUtente);
        }
        
        public int H_GetOrCreateIDCarrelloV3(int IdUtente, IxtaVo.wcfcloud70.DatiUtente datiUtente, IxtaVo.wcfcloud70.DettOrdineGadget[] dettGadget) {
            return base.Channel.H_GetOrCreateIDCarrelloV3(IdUtente, datiUtente, dettGadget);
        }
        
        public IxtaVo.wcfcloud70.PreventivoEsito Preventivo(IxtaVo.wcfcloud70.DatiUtente datiUtente, IxtaVo.wcfcloud70.DatiPagamento datiPagamento, IxtaVo.wcfcloud70.PreventivoDettOrdine[] listaOrdini) {
            return base.Channel.Preventivo(datiUtente, datiPagamento, listaOrdini);
        }
        
        public IxtaVo.wcfcloud70.PreventivoEsito PreventivoV2(IxtaVo.wcfcloud70.DatiUtente datiUtente, IxtaVo.wcfcloud70.DatiPagamento datiPagamento, IxtaVo.wcfcloud70.PreventivoDettOrdine[] listaOrdini, string CodiceVoucher) {
            return base.Channel.PreventivoV2(datiUtente, datiPagamento, listaOrdini, CodiceVoucher);
        }
        
        public void TestaEccezione() {
            base.Channel.TestaEccezione();
        }
        
        public void H_AddToCarrello(int IdCarrello, IxtaVo.wcfcloud70.Carrello2Dett[] dettCarrello) {
            base.Channel.H_AddToCarrello(IdCarrello, dettCarrello);
        }
        
        public void H_AddToCarrelloV2(int IdCarrello, IxtaVo.wcfcloud70.Carrello2Dett[] dettCarrello, IxtaVo.wcfcloud70.DatiUtente datiUtente) {
            base.Channel.H_AddToCarrelloV2(IdCarrello, dettCarrello, datiUtente);
        }
        
        public IxtaVo.wcfcloud70.AuthInfo H_Authenticate(string user, string password) {
            return base.Channel.H_Authenticate(user, password);
        }
        
        public IxtaVo.wcfcloud70.EsitoOrdine H_OrdineWeb(IxtaVo.wcfcloud70.DatiUtente datiUtente, IxtaVo.wcfcloud70.DatiPagamento datiPagamento, int iClientVersion) {
            return base.Channel.H_OrdineWeb(datiUtente, datiPagamento, iClientVersion);
        }
        
        public IxtaVo.wcfcloud70.EsitoOrdine H_OrdineWebV2(IxtaVo.wcfcloud70.DatiUtente datiUtente, IxtaVo.wcfcloud70.DatiPagamento datiPagamento, int iClientVersion, int iCorreggiOrdine) {
            return base.Channel.H_OrdineWebV2(datiUtente, datiPagamento, iClientVersion, iCorreggiOrdine);
        }
        
        public IxtaVo.wcfcloud70.EsitoOrdine H_OrdineWebV3(IxtaVo.wcfcloud70.DatiUtente datiUtente, IxtaVo.wcfcloud70.DatiPagamento datiPagamento, int iClientVersion, int iCorreggiOrdine, string CodiceVoucher) {
            return base.Channel.H_OrdineWebV3(datiUtente, datiPagamento, iClientVersion, iCorreggiOrdine, CodiceVoucher);
        }
        
        public void Vendi(IxtaVo.wcfcloud70.VendiInfo infoVendita) {
            base.Channel.Vendi(infoVendita);
        }
        
        public IxtaVo.wcfcloud70.VetrinaInfo[] GetVetrina() {
            return base.Channel.GetVetrina();
        }
        
        public IxtaVo.wcfcloud70.YPromozioni[] GetPromozioniDiUtente(int IDUtente) {
            return base.Channel.GetPromozioniDiUtente(IDUtente);
        }
        
        public IxtaVo.wcfcloud70.YPromozioni[] GetPromozioniDiUtenteV2(int IDUtente, IxtaVo.wcfcloud70.DatiUtente datiUtente) {
            return base.Channel.GetPromozioniDiUtenteV2(IDUtente, datiUtente);
        }
        
        public IxtaVo.wcfcloud70.EsitoPromozione AttivaPromozione(string Seriale, string Codice, int iIDUtente) {
            return base.Channel.AttivaPromozione(Seriale, Codice, iIDUtente);
        }
        
        public IxtaVo.wcfcloud70.EsitoPromozione AttivaPromozioneV2(string Seriale, string Codice, int iIDUtente, IxtaVo.wcfcloud70.DatiUtente datiUtente) {
            return base.Channel.AttivaPromozioneV2(Seriale, Codice, iIDUtente, datiUtente);
        }
        
        public IxtaVo.wcfcloud70.EsitoPromozione AttivaPromozioneV3(string Seriale, string Codice, int iIDUtente, IxtaVo.wcfcloud70.DatiUtente datiUtente) {
            return base.Channel.AttivaPromozioneV3(Seriale, Codice, iIDUtente, datiUtente);
        }
        
        public IxtaVo.wcfcloud70.EsitoContr InfoContrassegno(int iIDUtente, IxtaVo.wcfcloud70.DatiUtente datiUtente) {
            return base.Channel.InfoContrassegno(iIDUtente, datiUtente);
        }
        
        public IxtaVo.wcfcloud70.EsitoConnectFTP RequestConnectFTP(int iIDUtente, IxtaVo.wcfcloud70.DatiUtente datiUtente) {
            return base.Channel.RequestConnectFTP(iIDUtente, datiUtente);
        }
        
        public IxtaVo.wcfcloud70.EsitoSendIDPhoto GetIDPhotoPy(int iIDUtente, IxtaVo.wcfcloud70.DatiUtente datiUtente, IxtaVo.wcfcloud70.SendIDPhoto datiPhoto) {
            return base.Channel.GetIDPhotoPy(iIDUtente, datiUtente, datiPhoto);
        }
        
        public int FotoExistDB(int iIDUtente, IxtaVo.wcfcloud70.DatiUtente datiUtente, IxtaVo.wcfcloud70.SendIDPhoto datiPhoto) {
            return base.Channel.FotoExistDB(iIDUtente, datiUtente, datiPhoto);
        }
        
        public int ChiudiInvioFileFTP(int iIDUtente, IxtaVo.wcfcloud70.DatiUtente datiUtente, IxtaVo.wcfcloud70.SendIDPhoto datiPhoto) {
            return base.Channel.ChiudiInvioFileFTP(iIDUtente, datiUtente, datiPhoto);
        }
        
        public IxtaVo.wcfcloud70.ElencoCheckFormato[] CheckFormatiAttivi(int iIDUtente, IxtaVo.wcfcloud70.DatiUtente datiUtente, IxtaVo.wcfcloud70.ElencoCheckFormato[] myCheckList) {
            return base.Channel.CheckFormatiAttivi(iIDUtente, datiUtente, myCheckList);
        }
        
        public IxtaVo.wcfcloud70.DatiEvento[] GetListaEventi(int iIDUtente, IxtaVo.wcfcloud70.DatiUtente datiUtente, bool bPartyPix) {
            return base.Channel.GetListaEventi(iIDUtente, datiUtente, bPartyPix);
        }
        
        public IxtaVo.wcfcloud70.IDFotoAlbum[] GetListaIDFoto(int iIDUtente, IxtaVo.wcfcloud70.DatiUtente datiUtente, int iIDAlbum) {
            return base.Channel.GetListaIDFoto(iIDUtente, datiUtente, iIDAlbum);
        }
        
        public string VersioneWCF() {
            return base.Channel.VersioneWCF();
        }
        
        public IxtaVo.wcfcloud70.EsitoInfo UpdateFotoDettOrdine(int iIDUtente, IxtaVo.wcfcloud70.DatiUtente datiUtente, int iIDOrdine, int iIDettOrdine, bool bPulisciSubDett, IxtaVo.wcfcloud70.ElencoSubDettOrdine[] myListFofo, IxtaVo.wcfcloud70.EsitoInfoDettOrdine MyEsitoDettInfo) {
            return base.Channel.UpdateFotoDettOrdine(iIDUtente, datiUtente, iIDOrdine, iIDettOrdine, bPulisciSubDett, myListFofo, MyEsitoDettInfo);
        }
        
        public IxtaVo.wcfcloud70.ElencoSubDettOrdine[] GetListSubDettOrdine(int iIDUtente, IxtaVo.wcfcloud70.DatiUtente datiUtente, int iIDOrdine, int iIDettOrdine) {
            return base.Channel.GetListSubDettOrdine(iIDUtente, datiUtente, iIDOrdine, iIDettOrdine);
        }
        
        public int CancellaSubDettOrdine(int iIDUtente, IxtaVo.wcfcloud70.DatiUtente datiUtente, int iIDOrdine, int iIDettOrdine) {
            return base.Channel.CancellaSubDettOrdine(iIDUtente, datiUtente, iIDOrdine, iIDettOrdine);
        }
        
        public IxtaVo.wcfcloud70.EsitoInfoDettOrdine GetInfoDettOrdine(int iIDUtente, IxtaVo.wcfcloud70.DatiUtente datiUtente, int iIDOrdine, int iIDettOrdine) {
            return base.Channel.GetInfoDettOrdine(iIDUtente, datiUtente, iIDOrdine, iIDettOrdine);
        }
        
        public IxtaVo.wcfcloud70.EsitoInfo UpdateDatiUtente(int iIDUtente, IxtaVo.wcfcloud70.DatiUtente datiUtente, IxtaVo.wcfcloud70.AuthInfo datiUtenteUpdate) {
            return base.Channel.UpdateDatiUtente(iIDUtente, datiUtente, datiUtenteUpdate);
        }
        
        public IxtaVo.wcfcloud70.Notifica[] GetNotificheUtente(int iIDUtente, IxtaVo.wcfcloud70.DatiUtente datiUtente) {
            return base.Channel.GetNotificheUtente(iIDUtente, datiUtente);
        }
        
        public IxtaVo.wcfcloud70.YPromozioni2[] GetPromoComplete(int iIDUtente, IxtaVo.wcfcloud70.DatiUtente datiUtente) {
            return base.Channel.GetPromoComplete(iIDUtente, datiUtente);
        }
        
        public bool IsEmailNonCertificata(string email) {
            return base.Channel.IsEmailNonCertificata(email);
        }
        
        public IxtaVo.wcfcloud70.Tessile[] GetInfoTessile(int IDFormato) {
            return base.Channel.GetInfoTessile(IDFormato);
        }
        
        public IxtaVo.wcfcloud70.PudoResponse GetListaPudo(string zipCode, string city, string adress) {
            return base.Channel.GetListaPudo(zipCode, city, adress);
        }
    }
}
