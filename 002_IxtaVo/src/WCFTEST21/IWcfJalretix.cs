#pragma warning disable 1591

namespace IxtaVo.WCFTEST21 {
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(ConfigurationName="WCFTEST21.IWcfJalretix")]
    public interface IWcfJalretix {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJalretix/Ping", ReplyAction="http://tempuri.org/IWcfJalretix/PingResponse")]
        void Ping();
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/IWcfJalretix/Ping", ReplyAction="http://tempuri.org/IWcfJalretix/PingResponse")]
        System.IAsyncResult BeginPing(System.AsyncCallback callback, object asyncState);
        
        void EndPing(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJalretix/PingV2", ReplyAction="http://tempuri.org/IWcfJalretix/PingV2Response")]
        int PingV2();
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/IWcfJalretix/PingV2", ReplyAction="http://tempuri.org/IWcfJalretix/PingV2Response")]
        System.IAsyncResult BeginPingV2(System.AsyncCallback callback, object asyncState);
        
        int EndPingV2(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJalretix/ApplicaEffettoWEB", ReplyAction="http://tempuri.org/IWcfJalretix/ApplicaEffettoWEBResponse")]
        string ApplicaEffettoWEB(string PathSorce, string NomeEffetto);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/IWcfJalretix/ApplicaEffettoWEB", ReplyAction="http://tempuri.org/IWcfJalretix/ApplicaEffettoWEBResponse")]
        System.IAsyncResult BeginApplicaEffettoWEB(string PathSorce, string NomeEffetto, System.AsyncCallback callback, object asyncState);
        
        string EndApplicaEffettoWEB(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJalretix/ListaEffettiWEB", ReplyAction="http://tempuri.org/IWcfJalretix/ListaEffettiWEBResponse")]
        string[] ListaEffettiWEB();
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/IWcfJalretix/ListaEffettiWEB", ReplyAction="http://tempuri.org/IWcfJalretix/ListaEffettiWEBResponse")]
        System.IAsyncResult BeginListaEffettiWEB(System.AsyncCallback callback, object asyncState);
        
        string[] EndListaEffettiWEB(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJalretix/InviaSegnalazione", ReplyAction="http://tempuri.org/IWcfJalretix/InviaSegnalazioneResponse")]
        void InviaSegnalazione(IxtaVo.WCFTEST21.DatiUtente datiUtente, string cosafacevo, string testo, string stacktrace, string VersioneHalto);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/IWcfJalretix/InviaSegnalazione", ReplyAction="http://tempuri.org/IWcfJalretix/InviaSegnalazioneResponse")]
        System.IAsyncResult BeginInviaSegnalazione(IxtaVo.WCFTEST21.DatiUtente datiUtente, string cosafacevo, string testo, string stacktrace, string VersioneHalto, System.AsyncCallback callback, object asyncState);
        
        void EndInviaSegnalazione(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJalretix/H_GetOrCreateIDCarrello", ReplyAction="http://tempuri.org/IWcfJalretix/H_GetOrCreateIDCarrelloResponse")]
        int H_GetOrCreateIDCarrello(int IdUtente);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/IWcfJalretix/H_GetOrCreateIDCarrello", ReplyAction="http://tempuri.org/IWcfJalretix/H_GetOrCreateIDCarrelloResponse")]
        System.IAsyncResult BeginH_GetOrCreateIDCarrello(int IdUtente, System.AsyncCallback callback, object asyncState);
        
        int EndH_GetOrCreateIDCarrello(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJalretix/H_GetOrCreateIDCarrelloV2", ReplyAction="http://tempuri.org/IWcfJalretix/H_GetOrCreateIDCarrelloV2Response")]
        int H_GetOrCreateIDCarrelloV2(int IdUtente, IxtaVo.WCFTEST21.DatiUtente datiUtente);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/IWcfJalretix/H_GetOrCreateIDCarrelloV2", ReplyAction="http://tempuri.org/IWcfJalretix/H_GetOrCreateIDCarrelloV2Response")]
        System.IAsyncResult BeginH_GetOrCreateIDCarrelloV2(int IdUtente, IxtaVo.WCFTEST21.DatiUtente datiUtente, System.AsyncCallback callback, object asyncState);
        
        int EndH_GetOrCreateIDCarrelloV2(System.IAsyncResult result);

        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJalretix/H_GetOrCreateIDCarrelloV3", ReplyAction="http://tempuri.org/IWcfJalretix/H_GetOrCreateIDCarrelloV3Response")]
        int H_GetOrCreateIDCarrelloV3(int IdUtente, IxtaVo.WCFTEST21.DatiUtente datiUtente, IxtaVo.WCFTEST21.DettOrdineGadget[] dettGadget);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/IWcfJalretix/H_GetOrCreateIDCarrelloV3", ReplyAction="http://tempuri.org/IWcfJalretix/H_GetOrCreateIDCarrelloV3Response")]
        System.IAsyncResult BeginH_GetOrCreateIDCarrelloV3(int IdUtente, IxtaVo.WCFTEST21.DatiUtente datiUtente, IxtaVo.WCFTEST21.DettOrdineGadget[] dettGadget, System.AsyncCallback callback, object asyncState);
        
        int EndH_GetOrCreateIDCarrelloV3(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJalretix/Preventivo", ReplyAction="http://tempuri.org/IWcfJalretix/PreventivoResponse")]
        IxtaVo.WCFTEST21.PreventivoEsito Preventivo(IxtaVo.WCFTEST21.DatiUtente datiUtente, IxtaVo.WCFTEST21.DatiPagamento datiPagamento, IxtaVo.WCFTEST21.PreventivoDettOrdine[] listaOrdini);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/IWcfJalretix/Preventivo", ReplyAction="http://tempuri.org/IWcfJalretix/PreventivoResponse")]
        System.IAsyncResult BeginPreventivo(IxtaVo.WCFTEST21.DatiUtente datiUtente, IxtaVo.WCFTEST21.DatiPagamento datiPagamento, IxtaVo.WCFTEST21.PreventivoDettOrdine[] listaOrdini, System.AsyncCallback callback, object asyncState);
        
        IxtaVo.WCFTEST21.PreventivoEsito EndPreventivo(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJalretix/PreventivoV2", ReplyAction="http://tempuri.org/IWcfJalretix/PreventivoV2Response")]
        IxtaVo.WCFTEST21.PreventivoEsito PreventivoV2(IxtaVo.WCFTEST21.DatiUtente datiUtente, IxtaVo.WCFTEST21.DatiPagamento datiPagamento, IxtaVo.WCFTEST21.PreventivoDettOrdine[] listaOrdini, string CodiceVoucher);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/IWcfJalretix/PreventivoV2", ReplyAction="http://tempuri.org/IWcfJalretix/PreventivoV2Response")]
        System.IAsyncResult BeginPreventivoV2(IxtaVo.WCFTEST21.DatiUtente datiUtente, IxtaVo.WCFTEST21.DatiPagamento datiPagamento, IxtaVo.WCFTEST21.PreventivoDettOrdine[] listaOrdini, string CodiceVoucher, System.AsyncCallback callback, object asyncState);
        
        IxtaVo.WCFTEST21.PreventivoEsito EndPreventivoV2(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJalretix/TestaEccezione", ReplyAction="http://tempuri.org/IWcfJalretix/TestaEccezioneResponse")]
        void TestaEccezione();
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/IWcfJalretix/TestaEccezione", ReplyAction="http://tempuri.org/IWcfJalretix/TestaEccezioneResponse")]
        System.IAsyncResult BeginTestaEccezione(System.AsyncCallback callback, object asyncState);
        
        void EndTestaEccezione(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJalretix/H_AddToCarrello", ReplyAction="http://tempuri.org/IWcfJalretix/H_AddToCarrelloResponse")]
        void H_AddToCarrello(int IdCarrello, IxtaVo.WCFTEST21.Carrello2Dett[] dettCarrello);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/IWcfJalretix/H_AddToCarrello", ReplyAction="http://tempuri.org/IWcfJalretix/H_AddToCarrelloResponse")]
        System.IAsyncResult BeginH_AddToCarrello(int IdCarrello, IxtaVo.WCFTEST21.Carrello2Dett[] dettCarrello, System.AsyncCallback callback, object asyncState);
        
        void EndH_AddToCarrello(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJalretix/H_AddToCarrelloV2", ReplyAction="http://tempuri.org/IWcfJalretix/H_AddToCarrelloV2Response")]
        void H_AddToCarrelloV2(int IdCarrello, IxtaVo.WCFTEST21.Carrello2Dett[] dettCarrello, IxtaVo.WCFTEST21.DatiUtente datiUtente);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/IWcfJalretix/H_AddToCarrelloV2", ReplyAction="http://tempuri.org/IWcfJalretix/H_AddToCarrelloV2Response")]
        System.IAsyncResult BeginH_AddToCarrelloV2(int IdCarrello, IxtaVo.WCFTEST21.Carrello2Dett[] dettCarrello, IxtaVo.WCFTEST21.DatiUtente datiUtente, System.AsyncCallback callback, object asyncState);
        
        void EndH_AddToCarrelloV2(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJalretix/H_Authenticate", ReplyAction="http://tempuri.org/IWcfJalretix/H_AuthenticateResponse")]
        IxtaVo.WCFTEST21.AuthInfo H_Authenticate(string user, string password);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/IWcfJalretix/H_Authenticate", ReplyAction="http://tempuri.org/IWcfJalretix/H_AuthenticateResponse")]
        System.IAsyncResult BeginH_Authenticate(string user, string password, System.AsyncCallback callback, object asyncState);
        
        IxtaVo.WCFTEST21.AuthInfo EndH_Authenticate(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJalretix/H_OrdineWeb", ReplyAction="http://tempuri.org/IWcfJalretix/H_OrdineWebResponse")]
        IxtaVo.WCFTEST21.EsitoOrdine H_OrdineWeb(IxtaVo.WCFTEST21.DatiUtente datiUtente, IxtaVo.WCFTEST21.DatiPagamento datiPagamento, int iClientVersion);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/IWcfJalretix/H_OrdineWeb", ReplyAction="http://tempuri.org/IWcfJalretix/H_OrdineWebResponse")]
        System.IAsyncResult BeginH_OrdineWeb(IxtaVo.WCFTEST21.DatiUtente datiUtente, IxtaVo.WCFTEST21.DatiPagamento datiPagamento, int iClientVersion, System.AsyncCallback callback, object asyncState);
        
        IxtaVo.WCFTEST21.EsitoOrdine EndH_OrdineWeb(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJalretix/H_OrdineWebV2", ReplyAction="http://tempuri.org/IWcfJalretix/H_OrdineWebV2Response")]
        IxtaVo.WCFTEST21.EsitoOrdine H_OrdineWebV2(IxtaVo.WCFTEST21.DatiUtente datiUtente, IxtaVo.WCFTEST21.DatiPagamento datiPagamento, int iClientVersion, int iCorreggiOrdine);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/IWcfJalretix/H_OrdineWebV2", ReplyAction="http://tempuri.org/IWcfJalretix/H_OrdineWebV2Response")]
        System.IAsyncResult BeginH_OrdineWebV2(IxtaVo.WCFTEST21.DatiUtente datiUtente, IxtaVo.WCFTEST21.DatiPagamento datiPagamento, int iClientVersion, int iCorreggiOrdine, System.AsyncCallback callback, object asyncState);
        
        IxtaVo.WCFTEST21.EsitoOrdine EndH_OrdineWebV2(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJalretix/H_OrdineWebV3", ReplyAction="http://tempuri.org/IWcfJalretix/H_OrdineWebV3Response")]
        IxtaVo.WCFTEST21.EsitoOrdine H_OrdineWebV3(IxtaVo.WCFTEST21.DatiUtente datiUtente, IxtaVo.WCFTEST21.DatiPagamento datiPagamento, int iClientVersion, int iCorreggiOrdine, string CodiceVoucher);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/IWcfJalretix/H_OrdineWebV3", ReplyAction="http://tempuri.org/IWcfJalretix/H_OrdineWebV3Response")]
        System.IAsyncResult BeginH_OrdineWebV3(IxtaVo.WCFTEST21.DatiUtente datiUtente, IxtaVo.WCFTEST21.DatiPagamento datiPagamento, int iClientVersion, int iCorreggiOrdine, string CodiceVoucher, System.AsyncCallback callback, object asyncState);
        
        IxtaVo.WCFTEST21.EsitoOrdine EndH_OrdineWebV3(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJalretix/Vendi", ReplyAction="http://tempuri.org/IWcfJalretix/VendiResponse")]
        void Vendi(IxtaVo.WCFTEST21.VendiInfo infoVendita);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/IWcfJalretix/Vendi", ReplyAction="http://tempuri.org/IWcfJalretix/VendiResponse")]
        System.IAsyncResult BeginVendi(IxtaVo.WCFTEST21.VendiInfo infoVendita, System.AsyncCallback callback, object asyncState);
        
        void EndVendi(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJalretix/GetVetrina", ReplyAction="http://tempuri.org/IWcfJalretix/GetVetrinaResponse")]
        IxtaVo.WCFTEST21.VetrinaInfo[] GetVetrina();
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/IWcfJalretix/GetVetrina", ReplyAction="http://tempuri.org/IWcfJalretix/GetVetrinaResponse")]
        System.IAsyncResult BeginGetVetrina(System.AsyncCallback callback, object asyncState);
        
        IxtaVo.WCFTEST21.VetrinaInfo[] EndGetVetrina(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJalretix/GetPromozioniDiUtente", ReplyAction="http://tempuri.org/IWcfJalretix/GetPromozioniDiUtenteResponse")]
        IxtaVo.WCFTEST21.YPromozioni[] GetPromozioniDiUtente(int IDUtente);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/IWcfJalretix/GetPromozioniDiUtente", ReplyAction="http://tempuri.org/IWcfJalretix/GetPromozioniDiUtenteResponse")]
        System.IAsyncResult BeginGetPromozioniDiUtente(int IDUtente, System.AsyncCallback callback, object asyncState);
        
        IxtaVo.WCFTEST21.YPromozioni[] EndGetPromozioniDiUtente(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJalretix/GetPromozioniDiUtenteV2", ReplyAction="http://tempuri.org/IWcfJalretix/GetPromozioniDiUtenteV2Response")]
        IxtaVo.WCFTEST21.YPromozioni[] GetPromozioniDiUtenteV2(int IDUtente, IxtaVo.WCFTEST21.DatiUtente datiUtente);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/IWcfJalretix/GetPromozioniDiUtenteV2", ReplyAction="http://tempuri.org/IWcfJalretix/GetPromozioniDiUtenteV2Response")]
        System.IAsyncResult BeginGetPromozioniDiUtenteV2(int IDUtente, IxtaVo.WCFTEST21.DatiUtente datiUtente, System.AsyncCallback callback, object asyncState);
        
        IxtaVo.WCFTEST21.YPromozioni[] EndGetPromozioniDiUtenteV2(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJalretix/AttivaPromozione", ReplyAction="http://tempuri.org/IWcfJalretix/AttivaPromozioneResponse")]
        IxtaVo.WCFTEST21.EsitoPromozione AttivaPromozione(string Seriale, string Codice, int iIDUtente);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/IWcfJalretix/AttivaPromozione", ReplyAction="http://tempuri.org/IWcfJalretix/AttivaPromozioneResponse")]
        System.IAsyncResult BeginAttivaPromozione(string Seriale, string Codice, int iIDUtente, System.AsyncCallback callback, object asyncState);
        
        IxtaVo.WCFTEST21.EsitoPromozione EndAttivaPromozione(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJalretix/AttivaPromozioneV2", ReplyAction="http://tempuri.org/IWcfJalretix/AttivaPromozioneV2Response")]
        IxtaVo.WCFTEST21.EsitoPromozione AttivaPromozioneV2(string Seriale, string Codice, int iIDUtente, IxtaVo.WCFTEST21.DatiUtente datiUtente);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/IWcfJalretix/AttivaPromozioneV2", ReplyAction="http://tempuri.org/IWcfJalretix/AttivaPromozioneV2Response")]
        System.IAsyncResult BeginAttivaPromozioneV2(string Seriale, string Codice, int iIDUtente, IxtaVo.WCFTEST21.DatiUtente datiUtente, System.AsyncCallback callback, object asyncState);
        
        IxtaVo.WCFTEST21.EsitoPromozione EndAttivaPromozioneV2(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJalretix/AttivaPromozioneV3", ReplyAction="http://tempuri.org/IWcfJalretix/AttivaPromozioneV3Response")]
        IxtaVo.WCFTEST21.EsitoPromozione AttivaPromozioneV3(string Seriale, string Codice, int iIDUtente, IxtaVo.WCFTEST21.DatiUtente datiUtente);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/IWcfJalretix/AttivaPromozioneV3", ReplyAction="http://tempuri.org/IWcfJalretix/AttivaPromozioneV3Response")]
        System.IAsyncResult BeginAttivaPromozioneV3(string Seriale, string Codice, int iIDUtente, IxtaVo.WCFTEST21.DatiUtente datiUtente, System.AsyncCallback callback, object asyncState);
        
        IxtaVo.WCFTEST21.EsitoPromozione EndAttivaPromozioneV3(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJalretix/InfoContrassegno", ReplyAction="http://tempuri.org/IWcfJalretix/InfoContrassegnoResponse")]
        IxtaVo.WCFTEST21.EsitoContr InfoContrassegno(int iIDUtente, IxtaVo.WCFTEST21.DatiUtente datiUtente);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/IWcfJalretix/InfoContrassegno", ReplyAction="http://tempuri.org/IWcfJalretix/InfoContrassegnoResponse")]
        System.IAsyncResult BeginInfoContrassegno(int iIDUtente, IxtaVo.WCFTEST21.DatiUtente datiUtente, System.AsyncCallback callback, object asyncState);
        
        IxtaVo.WCFTEST21.EsitoContr EndInfoContrassegno(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJalretix/RequestConnectFTP", ReplyAction="http://tempuri.org/IWcfJalretix/RequestConnectFTPResponse")]
        IxtaVo.WCFTEST21.EsitoConnectFTP RequestConnectFTP(int iIDUtente, IxtaVo.WCFTEST21.DatiUtente datiUtente);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/IWcfJalretix/RequestConnectFTP", ReplyAction="http://tempuri.org/IWcfJalretix/RequestConnectFTPResponse")]
        System.IAsyncResult BeginRequestConnectFTP(int iIDUtente, IxtaVo.WCFTEST21.DatiUtente datiUtente, System.AsyncCallback callback, object asyncState);
        
        IxtaVo.WCFTEST21.EsitoConnectFTP EndRequestConnectFTP(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJalretix/GetIDPhotoPy", ReplyAction="http://tempuri.org/IWcfJalretix/GetIDPhotoPyResponse")]
        IxtaVo.WCFTEST21.EsitoSendIDPhoto GetIDPhotoPy(int iIDUtente, IxtaVo.WCFTEST21.DatiUtente datiUtente, IxtaVo.WCFTEST21.SendIDPhoto datiPhoto);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/IWcfJalretix/GetIDPhotoPy", ReplyAction="http://tempuri.org/IWcfJalretix/GetIDPhotoPyResponse")]
        System.IAsyncResult BeginGetIDPhotoPy(int iIDUtente, IxtaVo.WCFTEST21.DatiUtente datiUtente, IxtaVo.WCFTEST21.SendIDPhoto datiPhoto, System.AsyncCallback callback, object asyncState);
        
        IxtaVo.WCFTEST21.EsitoSendIDPhoto EndGetIDPhotoPy(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJalretix/FotoExistDB", ReplyAction="http://tempuri.org/IWcfJalretix/FotoExistDBResponse")]
        int FotoExistDB(int iIDUtente, IxtaVo.WCFTEST21.DatiUtente datiUtente, IxtaVo.WCFTEST21.SendIDPhoto datiPhoto);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/IWcfJalretix/FotoExistDB", ReplyAction="http://tempuri.org/IWcfJalretix/FotoExistDBResponse")]
        System.IAsyncResult BeginFotoExistDB(int iIDUtente, IxtaVo.WCFTEST21.DatiUtente datiUtente, IxtaVo.WCFTEST21.SendIDPhoto datiPhoto, System.AsyncCallback callback, object asyncState);
        
        int EndFotoExistDB(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJalretix/ChiudiInvioFileFTP", ReplyAction="http://tempuri.org/IWcfJalretix/ChiudiInvioFileFTPResponse")]
        int ChiudiInvioFileFTP(int iIDUtente, IxtaVo.WCFTEST21.DatiUtente datiUtente, IxtaVo.WCFTEST21.SendIDPhoto datiPhoto);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/IWcfJalretix/ChiudiInvioFileFTP", ReplyAction="http://tempuri.org/IWcfJalretix/ChiudiInvioFileFTPResponse")]
        System.IAsyncResult BeginChiudiInvioFileFTP(int iIDUtente, IxtaVo.WCFTEST21.DatiUtente datiUtente, IxtaVo.WCFTEST21.SendIDPhoto datiPhoto, System.AsyncCallback callback, object asyncState);
        
        int EndChiudiInvioFileFTP(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJalretix/CheckFormatiAttivi", ReplyAction="http://tempuri.org/IWcfJalretix/CheckFormatiAttiviResponse")]
        IxtaVo.WCFTEST21.ElencoCheckFormato[] CheckFormatiAttivi(int iIDUtente, IxtaVo.WCFTEST21.DatiUtente datiUtente, IxtaVo.WCFTEST21.ElencoCheckFormato[] myCheckList);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/IWcfJalretix/CheckFormatiAttivi", ReplyAction="http://tempuri.org/IWcfJalretix/CheckFormatiAttiviResponse")]
        System.IAsyncResult BeginCheckFormatiAttivi(int iIDUtente, IxtaVo.WCFTEST21.DatiUtente datiUtente, IxtaVo.WCFTEST21.ElencoCheckFormato[] myCheckList, System.AsyncCallback callback, object asyncState);
        
        IxtaVo.WCFTEST21.ElencoCheckFormato[] EndCheckFormatiAttivi(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJalretix/GetListaEventi", ReplyAction="http://tempuri.org/IWcfJalretix/GetListaEventiResponse")]
        IxtaVo.WCFTEST21.DatiEvento[] GetListaEventi(int iIDUtente, IxtaVo.WCFTEST21.DatiUtente datiUtente, bool bPartyPix);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/IWcfJalretix/GetListaEventi", ReplyAction="http://tempuri.org/IWcfJalretix/GetListaEventiResponse")]
        System.IAsyncResult BeginGetListaEventi(int iIDUtente, IxtaVo.WCFTEST21.DatiUtente datiUtente, bool bPartyPix, System.AsyncCallback callback, object asyncState);
        
        IxtaVo.WCFTEST21.DatiEvento[] EndGetListaEventi(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJalretix/GetListaIDFoto", ReplyAction="http://tempuri.org/IWcfJalretix/GetListaIDFotoResponse")]
        IxtaVo.WCFTEST21.IDFotoAlbum[] GetListaIDFoto(int iIDUtente, IxtaVo.WCFTEST21.DatiUtente datiUtente, int iIDAlbum);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/IWcfJalretix/GetListaIDFoto", ReplyAction="http://tempuri.org/IWcfJalretix/GetListaIDFotoResponse")]
        System.IAsyncResult BeginGetListaIDFoto(int iIDUtente, IxtaVo.WCFTEST21.DatiUtente datiUtente, int iIDAlbum, System.AsyncCallback callback, object asyncState);
        
        IxtaVo.WCFTEST21.IDFotoAlbum[] EndGetListaIDFoto(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJalretix/VersioneWCF", ReplyAction="http://tempuri.org/IWcfJalretix/VersioneWCFResponse")]
        string VersioneWCF();
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/IWcfJalretix/VersioneWCF", ReplyAction="http://tempuri.org/IWcfJalretix/VersioneWCFResponse")]
        System.IAsyncResult BeginVersioneWCF(System.AsyncCallback callback, object asyncState);
        
        string EndVersioneWCF(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJalretix/UpdateFotoDettOrdine", ReplyAction="http://tempuri.org/IWcfJalretix/UpdateFotoDettOrdineResponse")]
        IxtaVo.WCFTEST21.EsitoInfo UpdateFotoDettOrdine(int iIDUtente, IxtaVo.WCFTEST21.DatiUtente datiUtente, int iIDOrdine, int iIDettOrdine, bool bPulisciSubDett, IxtaVo.WCFTEST21.ElencoSubDettOrdine[] myListFofo, IxtaVo.WCFTEST21.EsitoInfoDettOrdine MyEsitoDettInfo);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/IWcfJalretix/UpdateFotoDettOrdine", ReplyAction="http://tempuri.org/IWcfJalretix/UpdateFotoDettOrdineResponse")]
        System.IAsyncResult BeginUpdateFotoDettOrdine(int iIDUtente, IxtaVo.WCFTEST21.DatiUtente datiUtente, int iIDOrdine, int iIDettOrdine, bool bPulisciSubDett, IxtaVo.WCFTEST21.ElencoSubDettOrdine[] myListFofo, IxtaVo.WCFTEST21.EsitoInfoDettOrdine MyEsitoDettInfo, System.AsyncCallback callback, object asyncState);
        
        IxtaVo.WCFTEST21.EsitoInfo EndUpdateFotoDettOrdine(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJalretix/GetListSubDettOrdine", ReplyAction="http://tempuri.org/IWcfJalretix/GetListSubDettOrdineResponse")]
        IxtaVo.WCFTEST21.ElencoSubDettOrdine[] GetListSubDettOrdine(int iIDUtente, IxtaVo.WCFTEST21.DatiUtente datiUtente, int iIDOrdine, int iIDettOrdine);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/IWcfJalretix/GetListSubDettOrdine", ReplyAction="http://tempuri.org/IWcfJalretix/GetListSubDettOrdineResponse")]
        System.IAsyncResult BeginGetListSubDettOrdine(int iIDUtente, IxtaVo.WCFTEST21.DatiUtente datiUtente, int iIDOrdine, int iIDettOrdine, System.AsyncCallback callback, object asyncState);
        
        IxtaVo.WCFTEST21.ElencoSubDettOrdine[] EndGetListSubDettOrdine(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJalretix/CancellaSubDettOrdine", ReplyAction="http://tempuri.org/IWcfJalretix/CancellaSubDettOrdineResponse")]
        int CancellaSubDettOrdine(int iIDUtente, IxtaVo.WCFTEST21.DatiUtente datiUtente, int iIDOrdine, int iIDettOrdine);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/IWcfJalretix/CancellaSubDettOrdine", ReplyAction="http://tempuri.org/IWcfJalretix/CancellaSubDettOrdineResponse")]
        System.IAsyncResult BeginCancellaSubDettOrdine(int iIDUtente, IxtaVo.WCFTEST21.DatiUtente datiUtente, int iIDOrdine, int iIDettOrdine, System.AsyncCallback callback, object asyncState);
        
        int EndCancellaSubDettOrdine(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJalretix/GetInfoDettOrdine", ReplyAction="http://tempuri.org/IWcfJalretix/GetInfoDettOrdineResponse")]
        IxtaVo.WCFTEST21.EsitoInfoDettOrdine GetInfoDettOrdine(int iIDUtente, IxtaVo.WCFTEST21.DatiUtente datiUtente, int iIDOrdine, int iIDettOrdine);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/IWcfJalretix/GetInfoDettOrdine", ReplyAction="http://tempuri.org/IWcfJalretix/GetInfoDettOrdineResponse")]
        System.IAsyncResult BeginGetInfoDettOrdine(int iIDUtente, IxtaVo.WCFTEST21.DatiUtente datiUtente, int iIDOrdine, int iIDettOrdine, System.AsyncCallback callback, object asyncState);
        
        IxtaVo.WCFTEST21.EsitoInfoDettOrdine EndGetInfoDettOrdine(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJalretix/UpdateDatiUtente", ReplyAction="http://tempuri.org/IWcfJalretix/UpdateDatiUtenteResponse")]
        IxtaVo.WCFTEST21.EsitoInfo UpdateDatiUtente(int iIDUtente, IxtaVo.WCFTEST21.DatiUtente datiUtente, IxtaVo.WCFTEST21.AuthInfo datiUtenteUpdate);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/IWcfJalretix/UpdateDatiUtente", ReplyAction="http://tempuri.org/IWcfJalretix/UpdateDatiUtenteResponse")]
        System.IAsyncResult BeginUpdateDatiUtente(int iIDUtente, IxtaVo.WCFTEST21.DatiUtente datiUtente, IxtaVo.WCFTEST21.AuthInfo datiUtenteUpdate, System.AsyncCallback callback, object asyncState);
        
        IxtaVo.WCFTEST21.EsitoInfo EndUpdateDatiUtente(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJalretix/GetNotificheUtente", ReplyAction="http://tempuri.org/IWcfJalretix/GetNotificheUtenteResponse")]
        IxtaVo.WCFTEST21.Notifica[] GetNotificheUtente(int iIDUtente, IxtaVo.WCFTEST21.DatiUtente datiUtente);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/IWcfJalretix/GetNotificheUtente", ReplyAction="http://tempuri.org/IWcfJalretix/GetNotificheUtenteResponse")]
        System.IAsyncResult BeginGetNotificheUtente(int iIDUtente, IxtaVo.WCFTEST21.DatiUtente datiUtente, System.AsyncCallback callback, object asyncState);
        
        IxtaVo.WCFTEST21.Notifica[] EndGetNotificheUtente(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJalretix/GetPromoComplete", ReplyAction="http://tempuri.org/IWcfJalretix/GetPromoCompleteResponse")]
        IxtaVo.WCFTEST21.YPromozioni2[] GetPromoComplete(int iIDUtente, IxtaVo.WCFTEST21.DatiUtente datiUtente);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/IWcfJalretix/GetPromoComplete", ReplyAction="http://tempuri.org/IWcfJalretix/GetPromoCompleteResponse")]
        System.IAsyncResult BeginGetPromoComplete(int iIDUtente, IxtaVo.WCFTEST21.DatiUtente datiUtente, System.AsyncCallback callback, object asyncState);
        
        IxtaVo.WCFTEST21.YPromozioni2[] EndGetPromoComplete(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJalretix/IsEmailNonCertificata", ReplyAction="http://tempuri.org/IWcfJalretix/IsEmailNonCertificataResponse")]
        bool IsEmailNonCertificata(string email);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/IWcfJalretix/IsEmailNonCertificata", ReplyAction="http://tempuri.org/IWcfJalretix/IsEmailNonCertificataResponse")]
        System.IAsyncResult BeginIsEmailNonCertificata(string email, System.AsyncCallback callback, object asyncState);
        
        bool EndIsEmailNonCertificata(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJalretix/GetInfoTessile", ReplyAction="http://tempuri.org/IWcfJalretix/GetInfoTessileResponse")]
        IxtaVo.WCFTEST21.Tessile[] GetInfoTessile(int IDFormato);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/IWcfJalretix/GetInfoTessile", ReplyAction="http://tempuri.org/IWcfJalretix/GetInfoTessileResponse")]
        System.IAsyncResult BeginGetInfoTessile(int IDFormato, System.AsyncCallback callback, object asyncState);
        
        IxtaVo.WCFTEST21.Tessile[] EndGetInfoTessile(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJalretix/GetListaPudo", ReplyAction="http://tempuri.org/IWcfJalretix/GetListaPudoResponse")]
        IxtaVo.WCFTEST21.PudoResponse GetListaPudo(string zipCode, string city, string adress);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/IWcfJalretix/GetListaPudo", ReplyAction="http://tempuri.org/IWcfJalretix/GetListaPudoResponse")]
        System.IAsyncResult BeginGetListaPudo(string zipCode, string city, string adress, System.AsyncCallback callback, object asyncState);
        
        IxtaVo.WCFTEST21.PudoResponse EndGetListaPudo(System.IAsyncResult result);
    }
}

#pragma warning restore 1591
