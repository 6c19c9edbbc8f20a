namespace IxtaVo.SolviMex {
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(ConfigurationName="SolviMex.IWcfJalretix")]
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
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJalretix/PingV3", ReplyAction="http://tempuri.org/IWcfJalretix/PingV3Response")]
        System.Collections.Generic.Dictionary<string, string> PingV3();
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/IWcfJalretix/PingV3", ReplyAction="http://tempuri.org/IWcfJalretix/PingV3Response")]
        System.IAsyncResult BeginPingV3(System.AsyncCallback callback, object asyncState);
        
        System.Collections.Generic.Dictionary<string, string> EndPingV3(System.IAsyncResult result);
        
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
        void InviaSegnalazione(DatiUtente datiUtente, string cosafacevo, string testo, string stacktrace, string VersioneHalto);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/IWcfJalretix/InviaSegnalazione", ReplyAction="http://tempuri.org/IWcfJalretix/InviaSegnalazioneResponse")]
        System.IAsyncResult BeginInviaSegnalazione(DatiUtente datiUtente, string cosafacevo, string testo, string stacktrace, string VersioneHalto, System.AsyncCallback callback, object asyncState);
        
        void EndInviaSegnalazione(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJalretix/H_GetOrCreateIDCarrello", ReplyAction="http://tempuri.org/IWcfJalretix/H_GetOrCreateIDCarrelloResponse")]
        int H_GetOrCreateIDCarrello(int IdUtente);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/IWcfJalretix/H_GetOrCreateIDCarrello", ReplyAction="http://tempuri.org/IWcfJalretix/H_GetOrCreateIDCarrelloResponse")]
        System.IAsyncResult BeginH_GetOrCreateIDCarrello(int IdUtente, System.AsyncCallback callback, object asyncState);
        
        int EndH_GetOrCreateIDCarrello(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJalretix/H_GetOrCreateIDCarrelloV2", ReplyAction="http://tempuri.org/IWcfJalretix/H_GetOrCreateIDCarrelloV2Response")]
        int H_GetOrCreateIDCarrelloV2(int IdUtente, DatiUtente datiUtente);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/IWcfJalretix/H_GetOrCreateIDCarrelloV2", ReplyAction="http://tempuri.org/IWcfJalretix/H_GetOrCreateIDCarrelloV2Response")]
        System.IAsyncResult BeginH_GetOrCreateIDCarrelloV2(int IdUtente, DatiUtente datiUtente, System.AsyncCallback callback, object asyncState);
        
        int EndH_GetOrCreateIDCarrelloV2(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJalretix/H_GetOrCreateIDCarrelloV3", ReplyAction="http://tempuri.org/IWcfJalretix/H_GetOrCreateIDCarrelloV3Response")]
        int H_GetOrCreateIDCarrelloV3(int IdUtente, DatiUtente datiUtente, DettOrdineGadget[] dettGadget);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/IWcfJalretix/H_GetOrCreateIDCarrelloV3", ReplyAction="http://tempuri.org/IWcfJalretix/H_GetOrCreateIDCarrelloV3Response")]
        System.IAsyncResult BeginH_GetOrCreateIDCarrelloV3(int IdUtente, DatiUtente datiUtente, DettOrdineGadget[] dettGadget, System.AsyncCallback callback, object asyncState);
        
        int EndH_GetOrCreateIDCarrelloV3(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJalretix/Preventivo", ReplyAction="http://tempuri.org/IWcfJalretix/PreventivoResponse")]
        PreventivoEsito Preventivo(DatiUtente datiUtente, DatiPagamento datiPagamento, PreventivoDettOrdine[] listaOrdini);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/IWcfJalretix/Preventivo", ReplyAction="http://tempuri.org/IWcfJalretix/PreventivoResponse")]
        System.IAsyncResult BeginPreventivo(DatiUtente datiUtente, DatiPagamento datiPagamento, PreventivoDettOrdine[] listaOrdini, System.AsyncCallback callback, object asyncState);
        
        PreventivoEsito EndPreventivo(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJalretix/PreventivoV2", ReplyAction="http://tempuri.org/IWcfJalretix/PreventivoV2Response")]
        PreventivoEsito PreventivoV2(DatiUtente datiUtente, DatiPagamento datiPagamento, PreventivoDettOrdine[] listaOrdini, string CodiceVoucher);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/IWcfJalretix/PreventivoV2", ReplyAction="http://tempuri.org/IWcfJalretix/PreventivoV2Response")]
        System.IAsyncResult BeginPreventivoV2(DatiUtente datiUtente, DatiPagamento datiPagamento, PreventivoDettOrdine[] listaOrdini, string CodiceVoucher, System.AsyncCallback callback, object asyncState);
        
        PreventivoEsito EndPreventivoV2(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJalretix/TestaEccezione", ReplyAction="http://tempuri.org/IWcfJalretix/TestaEccezioneResponse")]
        void TestaEccezione();
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/IWcfJalretix/TestaEccezione", ReplyAction="http://tempuri.org/IWcfJalretix/TestaEccezioneResponse")]
        System.IAsyncResult BeginTestaEccezione(System.AsyncCallback callback, object asyncState);
        
        void EndTestaEccezione(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJalretix/H_AddToCarrello", ReplyAction="http://tempuri.org/IWcfJalretix/H_AddToCarrelloResponse")]
        void H_AddToCarrello(int IdCarrello, Carrello2Dett[] dettCarrello);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/IWcfJalretix/H_AddToCarrello", ReplyAction="http://tempuri.org/IWcfJalretix/H_AddToCarrelloResponse")]
        System.IAsyncResult BeginH_AddToCarrello(int IdCarrello, Carrello2Dett[] dettCarrello, System.AsyncCallback callback, object asyncState);
        
        void EndH_AddToCarrello(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJalretix/H_AddToCarrelloV2", ReplyAction="http://tempuri.org/IWcfJalretix/H_AddToCarrelloV2Response")]
        void H_AddToCarrelloV2(int IdCarrello, Carrello2Dett[] dettCarrello, DatiUtente datiUtente);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/IWcfJalretix/H_AddToCarrelloV2", ReplyAction="http://tempuri.org/IWcfJalretix/H_AddToCarrelloV2Response")]
        System.IAsyncResult BeginH_AddToCarrelloV2(int IdCarrello, Carrello2Dett[] dettCarrello, DatiUtente datiUtente, System.AsyncCallback callback, object asyncState);
        
        void EndH_AddToCarrelloV2(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJalretix/H_Authenticate", ReplyAction="http://tempuri.org/IWcfJalretix/H_AuthenticateResponse")]
        AuthInfo H_Authenticate(string user, string password);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/IWcfJalretix/H_Authenticate", ReplyAction="http://tempuri.org/IWcfJalretix/H_AuthenticateResponse")]
        System.IAsyncResult BeginH_Authenticate(string user, string password, System.AsyncCallback callback, object asyncState);
        
        AuthInfo EndH_Authenticate(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJalretix/H_AuthenticateGoogle", ReplyAction="http://tempuri.org/IWcfJalretix/H_AuthenticateGoogleResponse")]
        AuthInfo H_AuthenticateGoogle(string AccountGoogle, string Nominativo);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/IWcfJalretix/H_AuthenticateGoogle", ReplyAction="http://tempuri.org/IWcfJalretix/H_AuthenticateGoogleResponse")]
        System.IAsyncResult BeginH_AuthenticateGoogle(string AccountGoogle, string Nominativo, System.AsyncCallback callback, object asyncState);
        
        AuthInfo EndH_AuthenticateGoogle(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJalretix/H_OrdineWeb", ReplyAction="http://tempuri.org/IWcfJalretix/H_OrdineWebResponse")]
        EsitoOrdine H_OrdineWeb(DatiUtente datiUtente, DatiPagamento datiPagamento, int iClientVersion);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/IWcfJalretix/H_OrdineWeb", ReplyAction="http://tempuri.org/IWcfJalretix/H_OrdineWebResponse")]
        System.IAsyncResult BeginH_OrdineWeb(DatiUtente datiUtente, DatiPagamento datiPagamento, int iClientVersion, System.AsyncCallback callback, object asyncState);
        
        EsitoOrdine EndH_OrdineWeb(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJalretix/H_OrdineWebV2", ReplyAction="http://tempuri.org/IWcfJalretix/H_OrdineWebV2Response")]
        EsitoOrdine H_OrdineWebV2(DatiUtente datiUtente, DatiPagamento datiPagamento, int iClientVersion, int iCorreggiOrdine);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/IWcfJalretix/H_OrdineWebV2", ReplyAction="http://tempuri.org/IWcfJalretix/H_OrdineWebV2Response")]
        System.IAsyncResult BeginH_OrdineWebV2(DatiUtente datiUtente, DatiPagamento datiPagamento, int iClientVersion, int iCorreggiOrdine, System.AsyncCallback callback, object asyncState);
        
        EsitoOrdine EndH_OrdineWebV2(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJalretix/H_OrdineWebV3", ReplyAction="http://tempuri.org/IWcfJalretix/H_OrdineWebV3Response")]
        EsitoOrdine H_OrdineWebV3(DatiUtente datiUtente, DatiPagamento datiPagamento, int iClientVersion, int iCorreggiOrdine, string CodiceVoucher);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/IWcfJalretix/H_OrdineWebV3", ReplyAction="http://tempuri.org/IWcfJalretix/H_OrdineWebV3Response")]
        System.IAsyncResult BeginH_OrdineWebV3(DatiUtente datiUtente, DatiPagamento datiPagamento, int iClientVersion, int iCorreggiOrdine, string CodiceVoucher, System.AsyncCallback callback, object asyncState);
        
        EsitoOrdine EndH_OrdineWebV3(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJalretix/Vendi", ReplyAction="http://tempuri.org/IWcfJalretix/VendiResponse")]
        void Vendi(VendiInfo infoVendita);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/IWcfJalretix/Vendi", ReplyAction="http://tempuri.org/IWcfJalretix/VendiResponse")]
        System.IAsyncResult BeginVendi(VendiInfo infoVendita, System.AsyncCallback callback, object asyncState);
        
        void EndVendi(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJalretix/GetVetrina", ReplyAction="http://tempuri.org/IWcfJalretix/GetVetrinaResponse")]
        VetrinaInfo[] GetVetrina();
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/IWcfJalretix/GetVetrina", ReplyAction="http://tempuri.org/IWcfJalretix/GetVetrinaResponse")]
        System.IAsyncResult BeginGetVetrina(System.AsyncCallback callback, object asyncState);
        
        VetrinaInfo[] EndGetVetrina(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJalretix/GetPromozioniDiUtente", ReplyAction="http://tempuri.org/IWcfJalretix/GetPromozioniDiUtenteResponse")]
        YPromozioni[] GetPromozioniDiUtente(int IDUtente);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/IWcfJalretix/GetPromozioniDiUtente", ReplyAction="http://tempuri.org/IWcfJalretix/GetPromozioniDiUtenteResponse")]
        System.IAsyncResult BeginGetPromozioniDiUtente(int IDUtente, System.AsyncCallback callback, object asyncState);
        
        YPromozioni[] EndGetPromozioniDiUtente(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJalretix/GetPromozioniDiUtenteV2", ReplyAction="http://tempuri.org/IWcfJalretix/GetPromozioniDiUtenteV2Response")]
        YPromozioni[] GetPromozioniDiUtenteV2(int IDUtente, DatiUtente datiUtente);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/IWcfJalretix/GetPromozioniDiUtenteV2", ReplyAction="http://tempuri.org/IWcfJalretix/GetPromozioniDiUtenteV2Response")]
        System.IAsyncResult BeginGetPromozioniDiUtenteV2(int IDUtente, DatiUtente datiUtente, System.AsyncCallback callback, object asyncState);
        
        YPromozioni[] EndGetPromozioniDiUtenteV2(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJalretix/AttivaPromozione", ReplyAction="http://tempuri.org/IWcfJalretix/AttivaPromozioneResponse")]
        EsitoPromozione AttivaPromozione(string Seriale, string Codice, int iIDUtente);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/IWcfJalretix/AttivaPromozione", ReplyAction="http://tempuri.org/IWcfJalretix/AttivaPromozioneResponse")]
        System.IAsyncResult BeginAttivaPromozione(string Seriale, string Codice, int iIDUtente, System.AsyncCallback callback, object asyncState);
        
        EsitoPromozione EndAttivaPromozione(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJalretix/AttivaPromozioneV2", ReplyAction="http://tempuri.org/IWcfJalretix/AttivaPromozioneV2Response")]
        EsitoPromozione AttivaPromozioneV2(string Seriale, string Codice, int iIDUtente, DatiUtente datiUtente);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/IWcfJalretix/AttivaPromozioneV2", ReplyAction="http://tempuri.org/IWcfJalretix/AttivaPromozioneV2Response")]
        System.IAsyncResult BeginAttivaPromozioneV2(string Seriale, string Codice, int iIDUtente, DatiUtente datiUtente, System.AsyncCallback callback, object asyncState);
        
        EsitoPromozione EndAttivaPromozioneV2(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJalretix/AttivaPromozioneV3", ReplyAction="http://tempuri.org/IWcfJalretix/AttivaPromozioneV3Response")]
        EsitoPromozione AttivaPromozioneV3(string Seriale, string Codice, int iIDUtente, DatiUtente datiUtente);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/IWcfJalretix/AttivaPromozioneV3", ReplyAction="http://tempuri.org/IWcfJalretix/AttivaPromozioneV3Response")]
        System.IAsyncResult BeginAttivaPromozioneV3(string Seriale, string Codice, int iIDUtente, DatiUtente datiUtente, System.AsyncCallback callback, object asyncState);
        
        EsitoPromozione EndAttivaPromozioneV3(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJalretix/InfoContrassegno", ReplyAction="http://tempuri.org/IWcfJalretix/InfoContrassegnoResponse")]
        EsitoContr InfoContrassegno(int iIDUtente, DatiUtente datiUtente);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/IWcfJalretix/InfoContrassegno", ReplyAction="http://tempuri.org/IWcfJalretix/InfoContrassegnoResponse")]
        System.IAsyncResult BeginInfoContrassegno(int iIDUtente, DatiUtente datiUtente, System.AsyncCallback callback, object asyncState);
        
        EsitoContr EndInfoContrassegno(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJalretix/RequestConnectFTP", ReplyAction="http://tempuri.org/IWcfJalretix/RequestConnectFTPResponse")]
        EsitoConnectFTP RequestConnectFTP(int iIDUtente, DatiUtente datiUtente);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/IWcfJalretix/RequestConnectFTP", ReplyAction="http://tempuri.org/IWcfJalretix/RequestConnectFTPResponse")]
        System.IAsyncResult BeginRequestConnectFTP(int iIDUtente, DatiUtente datiUtente, System.AsyncCallback callback, object asyncState);
        
        EsitoConnectFTP EndRequestConnectFTP(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJalretix/GetIDPhotoPy", ReplyAction="http://tempuri.org/IWcfJalretix/GetIDPhotoPyResponse")]
        EsitoSendIDPhoto GetIDPhotoPy(int iIDUtente, DatiUtente datiUtente, SendIDPhoto datiPhoto);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/IWcfJalretix/GetIDPhotoPy", ReplyAction="http://tempuri.org/IWcfJalretix/GetIDPhotoPyResponse")]
        System.IAsyncResult BeginGetIDPhotoPy(int iIDUtente, DatiUtente datiUtente, SendIDPhoto datiPhoto, System.AsyncCallback callback, object asyncState);
        
        EsitoSendIDPhoto EndGetIDPhotoPy(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJalretix/FotoExistDB", ReplyAction="http://tempuri.org/IWcfJalretix/FotoExistDBResponse")]
        int FotoExistDB(int iIDUtente, DatiUtente datiUtente, SendIDPhoto datiPhoto);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/IWcfJalretix/FotoExistDB", ReplyAction="http://tempuri.org/IWcfJalretix/FotoExistDBResponse")]
        System.IAsyncResult BeginFotoExistDB(int iIDUtente, DatiUtente datiUtente, SendIDPhoto datiPhoto, System.AsyncCallback callback, object asyncState);
        
        int EndFotoExistDB(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJalretix/ChiudiInvioFileFTP", ReplyAction="http://tempuri.org/IWcfJalretix/ChiudiInvioFileFTPResponse")]
        int ChiudiInvioFileFTP(int iIDUtente, DatiUtente datiUtente, SendIDPhoto datiPhoto);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/IWcfJalretix/ChiudiInvioFileFTP", ReplyAction="http://tempuri.org/IWcfJalretix/ChiudiInvioFileFTPResponse")]
        System.IAsyncResult BeginChiudiInvioFileFTP(int iIDUtente, DatiUtente datiUtente, SendIDPhoto datiPhoto, System.AsyncCallback callback, object asyncState);
        
        int EndChiudiInvioFileFTP(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJalretix/CheckFormatiAttivi", ReplyAction="http://tempuri.org/IWcfJalretix/CheckFormatiAttiviResponse")]
        ElencoCheckFormato[] CheckFormatiAttivi(int iIDUtente, DatiUtente datiUtente, ElencoCheckFormato[] myCheckList);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/IWcfJalretix/CheckFormatiAttivi", ReplyAction="http://tempuri.org/IWcfJalretix/CheckFormatiAttiviResponse")]
        System.IAsyncResult BeginCheckFormatiAttivi(int iIDUtente, DatiUtente datiUtente, ElencoCheckFormato[] myCheckList, System.AsyncCallback callback, object asyncState);
        
        ElencoCheckFormato[] EndCheckFormatiAttivi(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJalretix/GetListaEventi", ReplyAction="http://tempuri.org/IWcfJalretix/GetListaEventiResponse")]
        DatiEvento[] GetListaEventi(int iIDUtente, DatiUtente datiUtente, bool bPartyPix);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/IWcfJalretix/GetListaEventi", ReplyAction="http://tempuri.org/IWcfJalretix/GetListaEventiResponse")]
        System.IAsyncResult BeginGetListaEventi(int iIDUtente, DatiUtente datiUtente, bool bPartyPix, System.AsyncCallback callback, object asyncState);
        
        DatiEvento[] EndGetListaEventi(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJalretix/GetListaIDFoto", ReplyAction="http://tempuri.org/IWcfJalretix/GetListaIDFotoResponse")]
        IDFotoAlbum[] GetListaIDFoto(int iIDUtente, DatiUtente datiUtente, int iIDAlbum);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/IWcfJalretix/GetListaIDFoto", ReplyAction="http://tempuri.org/IWcfJalretix/GetListaIDFotoResponse")]
        System.IAsyncResult BeginGetListaIDFoto(int iIDUtente, DatiUtente datiUtente, int iIDAlbum, System.AsyncCallback callback, object asyncState);
        
        IDFotoAlbum[] EndGetListaIDFoto(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJalretix/VersioneWCF", ReplyAction="http://tempuri.org/IWcfJalretix/VersioneWCFResponse")]
        string VersioneWCF();
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/IWcfJalretix/VersioneWCF", ReplyAction="http://tempuri.org/IWcfJalretix/VersioneWCFResponse")]
        System.IAsyncResult BeginVersioneWCF(System.AsyncCallback callback, object asyncState);
        
        string EndVersioneWCF(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJalretix/UpdateFotoDettOrdine", ReplyAction="http://tempuri.org/IWcfJalretix/UpdateFotoDettOrdineResponse")]
        EsitoInfo UpdateFotoDettOrdine(int iIDUtente, DatiUtente datiUtente, int iIDOrdine, int iIDettOrdine, bool bPulisciSubDett, ElencoSubDettOrdine[] myListFofo, EsitoInfoDettOrdine MyEsitoDettInfo);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/IWcfJalretix/UpdateFotoDettOrdine", ReplyAction="http://tempuri.org/IWcfJalretix/UpdateFotoDettOrdineResponse")]
        System.IAsyncResult BeginUpdateFotoDettOrdine(int iIDUtente, DatiUtente datiUtente, int iIDOrdine, int iIDettOrdine, bool bPulisciSubDett, ElencoSubDettOrdine[] myListFofo, EsitoInfoDettOrdine MyEsitoDettInfo, System.AsyncCallback callback, object asyncState);
        
        EsitoInfo EndUpdateFotoDettOrdine(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJalretix/GetListSubDettOrdine", ReplyAction="http://tempuri.org/IWcfJalretix/GetListSubDettOrdineResponse")]
        ElencoSubDettOrdine[] GetListSubDettOrdine(int iIDUtente, DatiUtente datiUtente, int iIDOrdine, int iIDettOrdine);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/IWcfJalretix/GetListSubDettOrdine", ReplyAction="http://tempuri.org/IWcfJalretix/GetListSubDettOrdineResponse")]
        System.IAsyncResult BeginGetListSubDettOrdine(int iIDUtente, DatiUtente datiUtente, int iIDOrdine, int iIDettOrdine, System.AsyncCallback callback, object asyncState);
        
        ElencoSubDettOrdine[] EndGetListSubDettOrdine(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJalretix/CancellaSubDettOrdine", ReplyAction="http://tempuri.org/IWcfJalretix/CancellaSubDettOrdineResponse")]
        int CancellaSubDettOrdine(int iIDUtente, DatiUtente datiUtente, int iIDOrdine, int iIDettOrdine);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/IWcfJalretix/CancellaSubDettOrdine", ReplyAction="http://tempuri.org/IWcfJalretix/CancellaSubDettOrdineResponse")]
        System.IAsyncResult BeginCancellaSubDettOrdine(int iIDUtente, DatiUtente datiUtente, int iIDOrdine, int iIDettOrdine, System.AsyncCallback callback, object asyncState);
        
        int EndCancellaSubDettOrdine(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJalretix/GetInfoDettOrdine", ReplyAction="http://tempuri.org/IWcfJalretix/GetInfoDettOrdineResponse")]
        EsitoInfoDettOrdine GetInfoDettOrdine(int iIDUtente, DatiUtente datiUtente, int iIDOrdine, int iIDettOrdine);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/IWcfJalretix/GetInfoDettOrdine", ReplyAction="http://tempuri.org/IWcfJalretix/GetInfoDettOrdineResponse")]
        System.IAsyncResult BeginGetInfoDettOrdine(int iIDUtente, DatiUtente datiUtente, int iIDOrdine, int iIDettOrdine, System.AsyncCallback callback, object asyncState);
        
        EsitoInfoDettOrdine EndGetInfoDettOrdine(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJalretix/GetInfoDataSpedizioneFormato", ReplyAction="http://tempuri.org/IWcfJalretix/GetInfoDataSpedizioneFormatoResponse")]
        EsitoInfoDataSpedizioneFormato GetInfoDataSpedizioneFormato(int IDFormato);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/IWcfJalretix/GetInfoDataSpedizioneFormato", ReplyAction="http://tempuri.org/IWcfJalretix/GetInfoDataSpedizioneFormatoResponse")]
        System.IAsyncResult BeginGetInfoDataSpedizioneFormato(int IDFormato, System.AsyncCallback callback, object asyncState);
        
        EsitoInfoDataSpedizioneFormato EndGetInfoDataSpedizioneFormato(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJalretix/UpdateDatiUtente", ReplyAction="http://tempuri.org/IWcfJalretix/UpdateDatiUtenteResponse")]
        EsitoInfo UpdateDatiUtente(int iIDUtente, DatiUtente datiUtente, AuthInfo datiUtenteUpdate);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/IWcfJalretix/UpdateDatiUtente", ReplyAction="http://tempuri.org/IWcfJalretix/UpdateDatiUtenteResponse")]
        System.IAsyncResult BeginUpdateDatiUtente(int iIDUtente, DatiUtente datiUtente, AuthInfo datiUtenteUpdate, System.AsyncCallback callback, object asyncState);
        
        EsitoInfo EndUpdateDatiUtente(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJalretix/GetNotificheUtente", ReplyAction="http://tempuri.org/IWcfJalretix/GetNotificheUtenteResponse")]
        Notifica[] GetNotificheUtente(int iIDUtente, DatiUtente datiUtente);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/IWcfJalretix/GetNotificheUtente", ReplyAction="http://tempuri.org/IWcfJalretix/GetNotificheUtenteResponse")]
        System.IAsyncResult BeginGetNotificheUtente(int iIDUtente, DatiUtente datiUtente, System.AsyncCallback callback, object asyncState);
        
        Notifica[] EndGetNotificheUtente(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJalretix/GetPromoComplete", ReplyAction="http://tempuri.org/IWcfJalretix/GetPromoCompleteResponse")]
        YPromozioni2[] GetPromoComplete(int iIDUtente, DatiUtente datiUtente);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/IWcfJalretix/GetPromoComplete", ReplyAction="http://tempuri.org/IWcfJalretix/GetPromoCompleteResponse")]
        System.IAsyncResult BeginGetPromoComplete(int iIDUtente, DatiUtente datiUtente, System.AsyncCallback callback, object asyncState);
        
        YPromozioni2[] EndGetPromoComplete(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJalretix/IsEmailNonCertificata", ReplyAction="http://tempuri.org/IWcfJalretix/IsEmailNonCertificataResponse")]
        bool IsEmailNonCertificata(string email);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/IWcfJalretix/IsEmailNonCertificata", ReplyAction="http://tempuri.org/IWcfJalretix/IsEmailNonCertificataResponse")]
        System.IAsyncResult BeginIsEmailNonCertificata(string email, System.AsyncCallback callback, object asyncState);
        
        bool EndIsEmailNonCertificata(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJalretix/GetInfoTessile", ReplyAction="http://tempuri.org/IWcfJalretix/GetInfoTessileResponse")]
        Tessile[] GetInfoTessile(int IDFormato);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/IWcfJalretix/GetInfoTessile", ReplyAction="http://tempuri.org/IWcfJalretix/GetInfoTessileResponse")]
        System.IAsyncResult BeginGetInfoTessile(int IDFormato, System.AsyncCallback callback, object asyncState);
        
        Tessile[] EndGetInfoTessile(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJalretix/GetListaPudo", ReplyAction="http://tempuri.org/IWcfJalretix/GetListaPudoResponse")]
        PudoResponse GetListaPudo(string zipCode, string city, string adress);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/IWcfJalretix/GetListaPudo", ReplyAction="http://tempuri.org/IWcfJalretix/GetListaPudoResponse")]
        System.IAsyncResult BeginGetListaPudo(string zipCode, string city, string adress, System.AsyncCallback callback, object asyncState);
        
        PudoResponse EndGetListaPudo(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJalretix/GetListaPudoAll", ReplyAction="http://tempuri.org/IWcfJalretix/GetListaPudoAllResponse")]
        PudoResponse GetListaPudoAll(string zipCode, string city, string adress, int code);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/IWcfJalretix/GetListaPudoAll", ReplyAction="http://tempuri.org/IWcfJalretix/GetListaPudoAllResponse")]
        System.IAsyncResult BeginGetListaPudoAll(string zipCode, string city, string adress, int code, System.AsyncCallback callback, object asyncState);
        
        PudoResponse EndGetListaPudoAll(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJalretix/GetListaPudoAll_V2", ReplyAction="http://tempuri.org/IWcfJalretix/GetListaPudoAll_V2Response")]
        PudoResponse GetListaPudoAll_V2(string zipCode, string city, string adress, int code, string paese, int numpudo, int km);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/IWcfJalretix/GetListaPudoAll_V2", ReplyAction="http://tempuri.org/IWcfJalretix/GetListaPudoAll_V2Response")]
        System.IAsyncResult BeginGetListaPudoAll_V2(string zipCode, string city, string adress, int code, string paese, int numpudo, int km, System.AsyncCallback callback, object asyncState);
        
        PudoResponse EndGetListaPudoAll_V2(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJalretix/GetListaPudoAll_V3", ReplyAction="http://tempuri.org/IWcfJalretix/GetListaPudoAll_V3Response")]
        PudoResponse GetListaPudoAll_V3(string zipCode, string city, string adress, int code, string paese, int numpudo, int km);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/IWcfJalretix/GetListaPudoAll_V3", ReplyAction="http://tempuri.org/IWcfJalretix/GetListaPudoAll_V3Response")]
        System.IAsyncResult BeginGetListaPudoAll_V3(string zipCode, string city, string adress, int code, string paese, int numpudo, int km, System.AsyncCallback callback, object asyncState);
        
        PudoResponse EndGetListaPudoAll_V3(System.IAsyncResult result);
    }
}
