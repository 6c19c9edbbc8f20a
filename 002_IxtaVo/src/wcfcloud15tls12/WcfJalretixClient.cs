namespace IxtaVo.wcfcloud15tls12 {
    
    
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
        
        public string ApplicaEffettoWEB(string PathSorce, string NomeEffetto) {
            return base.Channel.ApplicaEffettoWEB(PathSorce, NomeEffetto);
        }
        
        public string[] ListaEffettiWEB() {
            return base.Channel.ListaEffettiWEB();
        }
        
        public void InviaSegnalazione(IxtaVo.WCF118.DatiUtente datiUtente, string cosafacevo, string testo, string stacktrace, string VersioneZentazo) {
            base.Channel.InviaSegnalazione(datiUtente, cosafacevo, testo, stacktrace, VersioneZentazo);
        }
        
        public int H_GetOrCreateIDCarrello(int IdUtente) {
            return base.Channel.H_GetOrCreateIDCarrello(IdUtente);
        }
        
        public int H_GetOrCreateIDCarrelloV2(int IdUtente, IxtaVo.WCF118.DatiUtente datiUtente) {
            return base.Channel.H_GetOrCreateIDCarrelloV2(IdUtente, datiUtente);
        }
        
        public int H_GetOrCreateIDCarrelloV3(int IdUtente, IxtaVo.WCF118.DatiUtente datiUtente, IxtaVo.WCF118.DettOrdineGadget[] dettGadget) {
            return base.Channel.H_GetOrCreateIDCarrelloV3(IdUtente, datiUtente, dettGadget);
        }
        
        public IxtaVo.WCF118.PreventivoEsito Preventivo(IxtaVo.WCF118.DatiUtente datiUtente, IxtaVo.WCF118.DatiPagamento datiPagamento, IxtaVo.WCF118.PreventivoDettOrdine[] listaOrdini) {
            return base.Channel.Preventivo(datiUtente, datiPagamento, listaOrdini);
        }
        
        public IxtaVo.WCF118.PreventivoEsito PreventivoV2(IxtaVo.WCF118.DatiUtente datiUtente, IxtaVo.WCF118.DatiPagamento datiPagamento, IxtaVo.WCF118.PreventivoDettOrdine[] listaOrdini, string CodiceVoucher) {
            return base.Channel.PreventivoV2(datiUtente, datiPagamento, listaOrdini, CodiceVoucher);
        }
        
        public void TestaEccezione() {
            base.Channel.TestaEccezione();
        }
        
        public void H_AddToCarrello(int IdCarrello, CommonData.Carrello2Dett[] dettCarrello) {
            base.Channel.H_AddToCarrello(IdCarrello, dettCarrello);
        }
        
        public void H_AddToCarrelloV2(int IdCarrello, CommonData.Carrello2Dett[] dettCarrello, IxtaVo.WCF118.DatiUtente datiUtente) {
            base.Channel.H_AddToCarrelloV2(IdCarrello, dettCarrello, datiUtente);
        }
        
        public CommonData.AuthInfo H_Authenticate(string user, string password) {
            return base.Channel.H_Authenticate(user, password);
        }
        
        public CommonData.EsitoOrdine H_OrdineWeb(IxtaVo.WCF118.DatiUtente datiUtente, IxtaVo.WCF118.DatiPagamento datiPagamento, int iClientVersion) {
            return base.Channel.H_OrdineWeb(datiUtente, datiPagamento, iClientVersion);
        }
        
        public CommonData.EsitoOrdine H_OrdineWebV2(IxtaVo.WCF118.DatiUtente datiUtente, IxtaVo.WCF118.DatiPagamento datiPagamento, int iClientVersion, int iCorreggiOrdine) {
            return base.Channel.H_OrdineWebV2(datiUtente, datiPagamento, iClientVersion, iCorreggiOrdine);
        }
        
        public CommonData.EsitoOrdine H_OrdineWebV3(IxtaVo.WCF118.DatiUtente datiUtente, IxtaVo.WCF118.DatiPagamento datiPagamento, int iClientVersion, int iCorreggiOrdine, string CodiceVoucher) {
            return base.Channel.H_OrdineWebV3(datiUtente, datiPagamento, iClientVersion, iCorreggiOrdine, CodiceVoucher);
        }
        
        public void Vendi(CommonData.VendiInfo infoVendita) {
            base.Channel.Vendi(infoVendita);
        }
        
        public CommonData.VetrinaInfo[] GetVetrina() {
            return base.Channel.GetVetrina();
        }
        
        public CommonData.YPromozioni[] GetPromozioniDiUtente(int IDUtente) {
            return base.Channel.GetPromozioniDiUtente(IDUtente);
        }
        
        public CommonData.YPromozioni[] GetPromozioniDiUtenteV2(int IDUtente, IxtaVo.WCF118.DatiUtente datiUtente) {
            return base.Channel.GetPromozioniDiUtenteV2(IDUtente, datiUtente);
        }
        
        public CommonData.EsitoPromozione AttivaPromozione(string Seriale, string Codice, int iIDUtente) {
            return base.Channel.AttivaPromozione(Seriale, Codice, iIDUtente);
        }
        
        public CommonData.EsitoPromozione AttivaPromozioneV2(string Seriale, string Codice, int iIDUtente, IxtaVo.WCF118.DatiUtente datiUtente) {
            return base.Channel.AttivaPromozioneV2(Seriale, Codice, iIDUtente, datiUtente);
        }
        
        public CommonData.EsitoPromozione AttivaPromozioneV3(string Seriale, string Codice, int iIDUtente, IxtaVo.WCF118.DatiUtente datiUtente) {
            return base.Channel.AttivaPromozioneV3(Seriale, Codice, iIDUtente, datiUtente);
        }
        
        public CommonData.EsitoContr InfoContrassegno(int iIDUtente, IxtaVo.WCF118.DatiUtente datiUtente) {
            return base.Channel.InfoContrassegno(iIDUtente, datiUtente);
        }
        
        public CommonData.EsitoConnectFTP RequestConnectFTP(int iIDUtente, IxtaVo.WCF118.DatiUtente datiUtente) {
            return base.Channel.RequestConnectFTP(iIDUtente, datiUtente);
        }
        
        public CommonData.EsitoSendIDPhoto GetIDPhotoPy(int iIDUtente, IxtaVo.WCF118.DatiUtente datiUtente, CommonData.SendIDPhoto datiPhoto) {
            return base.Channel.GetIDPhotoPy(iIDUtente, datiUtente, datiPhoto);
        }
        
        public int FotoExistDB(int iIDUtente, IxtaVo.WCF118.DatiUtente datiUtente, CommonData.SendIDPhoto datiPhoto) {
            return base.Channel.FotoExistDB(iIDUtente, datiUtente, datiPhoto);
        }
        
        public int ChiudiInvioFileFTP(int iIDUtente, IxtaVo.WCF118.DatiUtente datiUtente, CommonData.SendIDPhoto datiPhoto) {
            return base.Channel.ChiudiInvioFileFTP(iIDUtente, datiUtente, datiPhoto);
        }
        
        public CommonData.ElencoCheckFormato[] CheckFormatiAttivi(int iIDUtente, IxtaVo.WCF118.DatiUtente datiUtente, CommonData.ElencoCheckFormato[] myCheckList) {
            return base.Channel.CheckFormatiAttivi(iIDUtente, datiUtente, myCheckList);
        }
        
        public CommonData.DatiEvento[] GetListaEventi(int iIDUtente, IxtaVo.WCF118.DatiUtente datiUtente, bool bPartyPix) {
            return base.Channel.GetListaEventi(iIDUtente, datiUtente, bPartyPix);
        }
        
        public CommonData.IDFotoAlbum[] GetListaIDFoto(int iIDUtente, IxtaVo.WCF118.DatiUtente datiUtente, int iIDAlbum) {
            return base.Channel.GetListaIDFoto(iIDUtente, datiUtente, iIDAlbum);
        }
        
        public string VersioneWCF() {
            return base.Channel.VersioneWCF();
        }
        
        public CommonData.EsitoInfo UpdateFotoDettOrdine(int iIDUtente, IxtaVo.WCF118.DatiUtente datiUtente, int iIDOrdine, int iIDettOrdine, bool bPulisciSubDett, CommonData.ElencoSubDettOrdine[] myListFofo, CommonData.EsitoInfoDettOrdine MyEsitoDettInfo) {
            return base.Channel.UpdateFotoDettOrdine(iIDUtente, datiUtente, iIDOrdine, iIDettOrdine, bPulisciSubDett, myListFofo, MyEsitoDettInfo);
        }
        
        public CommonData.ElencoSubDettOrdine[] GetListSubDettOrdine(int iIDUtente, IxtaVo.WCF118.DatiUtente datiUtente, int iIDOrdine, int iIDettOrdine) {
            return base.Channel.GetListSubDettOrdine(iIDUtente, datiUtente, iIDOrdine, iIDettOrdine);
        }
        
        public int CancellaSubDettOrdine(int iIDUtente, IxtaVo.WCF118.DatiUtente datiUtente, int iIDOrdine, int iIDettOrdine) {
            return base.Channel.CancellaSubDettOrdine(iIDUtente, datiUtente, iIDOrdine, iIDettOrdine);
        }
        
        public CommonData.EsitoInfoDettOrdine GetInfoDettOrdine(int iIDUtente, IxtaVo.WCF118.DatiUtente datiUtente, int iIDOrdine, int iIDettOrdine) {
            return base.Channel.GetInfoDettOrdine(iIDUtente, datiUtente, iIDOrdine, iIDettOrdine);
        }
        
        public CommonData.EsitoInfo UpdateDatiUtente(int iIDUtente, IxtaVo.WCF118.DatiUtente datiUtente, CommonData.AuthInfo datiUtenteUpdate) {
            return base.Channel.UpdateDatiUtente(iIDUtente, datiUtente, datiUtenteUpdate);
        }
        
        public CommonData.Notifica[] GetNotificheUtente(int iIDUtente, IxtaVo.WCF118.DatiUtente datiUtente) {
            return base.Channel.GetNotificheUtente(iIDUtente, datiUtente);
        }
        
        public CommonData.YPromozioni2[] GetPromoComplete(int iIDUtente, IxtaVo.WCF118.DatiUtente datiUtente) {
            return base.Channel.GetPromoComplete(iIDUtente, datiUtente);
        }
        
        public bool IsEmailNonCertificata(string email) {
            return base.Channel.IsEmailNonCertificata(email);
        }
        
        public CommonData.Tessile[] GetInfoTessile(int IDFormato) {
            return base.Channel.GetInfoTessile(IDFormato);
        }
        
        public CommonData.PudoResponse GetListaPudo(string zipCode, string city, string adress) {
            return base.Channel.GetListaPudo(zipCode, city, adress);
        }
        
        public CommonData.PudoResponse GetListaPudoAll(string zipCode, string city, string adress, int code) {
            return base.Channel.GetListaPudoAll(zipCode, city, adress, code);
        }
    }
}
