namespace IxtaVo.wcfcloudtls12 {

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(ConfigurationName="wcfcloudtls12.IWcfJalretix")]
    public interface IWcfJalretix {

        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJalretix/Ping", ReplyAction="http://tempuri.org/IWcfJalretix/PingResponse")]
        void Ping();

        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJalretix/PingV2", ReplyAction="http://tempuri.org/IWcfJalretix/PingV2Response")]
        int PingV2();

        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJalretix/InviaSegnalazione", ReplyAction="http://tempuri.org/IWcfJalretix/InviaSegnalazioneResponse")]
        void InviaSegnalazione(IxtaVo.wcfcloudtls12.DatiUtente datiUtente, string cosafacevo, string testo, string stacktrace, string VersioneHalto);

        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJalretix/H_GetOrCreateIDCarrello", ReplyAction="http://tempuri.org/IWcfJalretix/H_GetOrCreateIDCarrelloResponse")]
        int H_GetOrCreateIDCarrello(int IdUtente);

        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJalretix/H_GetOrCreateIDCarrelloV2", ReplyAction="http://tempuri.org/IWcfJalretix/H_GetOrCreateIDCarrelloV2Response")]
        int H_GetOrCreateIDCarrelloV2(int IdUtente, IxtaVo.wcfcloudtls12.DatiUtente datiUtente);

        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJalretix/H_GetOrCreateIDCarrelloV3", ReplyAction="http://tempuri.org/IWcfJalretix/H_GetOrCreateIDCarrelloV3Response")]
        int H_GetOrCreateIDCarrelloV3(int IdUtente, IxtaVo.wcfcloudtls12.DatiUtente datiUtente, IxtaVo.wcfcloudtls12.DettOrdineGadget[] dettGadget);

        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJalretix/Preventivo", ReplyAction="http://tempuri.org/IWcfJalretix/PreventivoResponse")]
        IxtaVo.wcfcloudtls12.PreventivoEsito Preventivo(IxtaVo.wcfcloudtls12.DatiUtente datiUtente, IxtaVo.wcfcloudtls12.DatiPagamento datiPagamento, IxtaVo.wcfcloudtls12.PreventivoDettOrdine[] listaOrdini);

        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJalretix/TestaEccezione", ReplyAction="http://tempuri.org/IWcfJalretix/TestaEccezioneResponse")]
        void TestaEccezione();

        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJalretix/H_AddToCarrello", ReplyAction="http://tempuri.org/IWcfJalretix/H_AddToCarrelloResponse")]
        void H_AddToCarrello(int IdCarrello, IxtaVo.wcfcloudtls12.Carrello2Dett[] dettCarrello);

        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJalretix/H_AddToCarrelloV2", ReplyAction="http://tempuri.org/IWcfJalretix/H_AddToCarrelloV2Response")]
        void H_AddToCarrelloV2(int IdCarrello, IxtaVo.wcfcloudtls12.Carrello2Dett[] dettCarrello, IxtaVo.wcfcloudtls12.DatiUtente datiUtente);

        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJalretix/H_Authenticate", ReplyAction="http://tempuri.org/IWcfJalretix/H_AuthenticateResponse")]
        IxtaVo.wcfcloudtls12.AuthInfo H_Authenticate(string user, string password);

        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJalretix/H_OrdineWeb", ReplyAction="http://tempuri.org/IWcfJalretix/H_OrdineWebResponse")]
        IxtaVo.wcfcloudtls12.EsitoOrdine H_OrdineWeb(IxtaVo.wcfcloudtls12.DatiUtente datiUtente, IxtaVo.wcfcloudtls12.DatiPagamento datiPagamento, int iClientVersion);

        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJalretix/H_OrdineWebV2", ReplyAction="http://tempuri.org/IWcfJalretix/H_OrdineWebV2Response")]
        IxtaVo.wcfcloudtls12.EsitoOrdine H_OrdineWebV2(IxtaVo.wcfcloudtls12.DatiUtente datiUtente, IxtaVo.wcfcloudtls12.DatiPagamento datiPagamento, int iClientVersion, int iCorreggiOrdine);

        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJalretix/Vendi", ReplyAction="http://tempuri.org/IWcfJalretix/VendiResponse")]
        void Vendi(IxtaVo.wcfcloudtls12.VendiInfo infoVendita);

        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJalretix/GetVetrina", ReplyAction="http://tempuri.org/IWcfJalretix/GetVetrinaResponse")]
        IxtaVo.wcfcloudtls12.VetrinaInfo[] GetVetrina();

        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJalretix/GetPromozioniDiUtente", ReplyAction="http://tempuri.org/IWcfJalretix/GetPromozioniDiUtenteResponse")]
        IxtaVo.wcfcloudtls12.YPromozioni[] GetPromozioniDiUtente(int IDUtente);

        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJalretix/GetPromozioniDiUtenteV2", ReplyAction="http://tempuri.org/IWcfJalretix/GetPromozioniDiUtenteV2Response")]
        IxtaVo.wcfcloudtls12.YPromozioni[] GetPromozioniDiUtenteV2(int IDUtente, IxtaVo.wcfcloudtls12.DatiUtente datiUtente);

        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJalretix/AttivaPromozione", ReplyAction="http://tempuri.org/IWcfJalretix/AttivaPromozioneResponse")]
        IxtaVo.wcfcloudtls12.EsitoPromozione AttivaPromozione(string Seriale, string Codice, int iIDUtente);

        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJalretix/AttivaPromozioneV2", ReplyAction="http://tempuri.org/IWcfJalretix/AttivaPromozioneV2Response")]
        IxtaVo.wcfcloudtls12.EsitoPromozione AttivaPromozioneV2(string Seriale, string Codice, int iIDUtente, IxtaVo.wcfcloudtls12.DatiUtente datiUtente);

        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJalretix/InfoContrassegno", ReplyAction="http://tempuri.org/IWcfJalretix/InfoContrassegnoResponse")]
        IxtaVo.wcfcloudtls12.EsitoContr InfoContrassegno(int iIDUtente, IxtaVo.wcfcloudtls12.DatiUtente datiUtente);

        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJalretix/RequestConnectFTP", ReplyAction="http://tempuri.org/IWcfJalretix/RequestConnectFTPResponse")]
        IxtaVo.wcfcloudtls12.EsitoConnectFTP RequestConnectFTP(int iIDUtente, IxtaVo.wcfcloudtls12.DatiUtente datiUtente);

        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJalretix/GetIDPhotoPy", ReplyAction="http://tempuri.org/IWcfJalretix/GetIDPhotoPyResponse")]
        IxtaVo.wcfcloudtls12.EsitoSendIDPhoto GetIDPhotoPy(int iIDUtente, IxtaVo.wcfcloudtls12.DatiUtente datiUtente, IxtaVo.wcfcloudtls12.SendIDPhoto datiPhoto);

        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJalretix/FotoExistDB", ReplyAction="http://tempuri.org/IWcfJalretix/FotoExistDBResponse")]
        int FotoExistDB(int iIDUtente, IxtaVo.wcfcloudtls12.DatiUtente datiUtente, IxtaVo.wcfcloudtls12.SendIDPhoto datiPhoto);

        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJalretix/ChiudiInvioFileFTP", ReplyAction="http://tempuri.org/IWcfJalretix/ChiudiInvioFileFTPResponse")]
        int ChiudiInvioFileFTP(int iIDUtente, IxtaVo.wcfcloudtls12.DatiUtente datiUtente, IxtaVo.wcfcloudtls12.SendIDPhoto datiPhoto);

        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJalretix/CheckFormatiAttivi", ReplyAction="http://tempuri.org/IWcfJalretix/CheckFormatiAttiviResponse")]
        IxtaVo.wcfcloudtls12.ElencoCheckFormato[] CheckFormatiAttivi(int iIDUtente, IxtaVo.wcfcloudtls12.DatiUtente datiUtente, IxtaVo.wcfcloudtls12.ElencoCheckFormato[] myCheckList);

        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJalretix/GetListaEventi", ReplyAction="http://tempuri.org/IWcfJalretix/GetListaEventiResponse")]
        IxtaVo.wcfcloudtls12.DatiEvento[] GetListaEventi(int iIDUtente, IxtaVo.wcfcloudtls12.DatiUtente datiUtente, bool bPartyPix);

        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJalretix/GetListaIDFoto", ReplyAction="http://tempuri.org/IWcfJalretix/GetListaIDFotoResponse")]
        IxtaVo.wcfcloudtls12.IDFotoAlbum[] GetListaIDFoto(int iIDUtente, IxtaVo.wcfcloudtls12.DatiUtente datiUtente, int iIDAlbum);

        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJalretix/VersioneWCF", ReplyAction="http://tempuri.org/IWcfJalretix/VersioneWCFResponse")]
        string VersioneWCF();

        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJalretix/UpdateFotoDettOrdine", ReplyAction="http://tempuri.org/IWcfJalretix/UpdateFotoDettOrdineResponse")]
        IxtaVo.wcfcloudtls12.EsitoInfo UpdateFotoDettOrdine(int iIDUtente, IxtaVo.wcfcloudtls12.DatiUtente datiUtente, int iIDOrdine, int iIDettOrdine, bool bPulisciSubDett, IxtaVo.wcfcloudtls12.ElencoSubDettOrdine[] myListFofo, IxtaVo.wcfcloudtls12.EsitoInfoDettOrdine MyEsitoDettInfo);

        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJalretix/GetListSubDettOrdine", ReplyAction="http://tempuri.org/IWcfJalretix/GetListSubDettOrdineResponse")]
        IxtaVo.wcfcloudtls12.ElencoSubDettOrdine[] GetListSubDettOrdine(int iIDUtente, IxtaVo.wcfcloudtls12.DatiUtente datiUtente, int iIDOrdine, int iIDettOrdine);

        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJalretix/CancellaSubDettOrdine", ReplyAction="http://tempuri.org/IWcfJalretix/CancellaSubDettOrdineResponse")]
        int CancellaSubDettOrdine(int iIDUtente, IxtaVo.wcfcloudtls12.DatiUtente datiUtente, int iIDOrdine, int iIDettOrdine);

        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJalretix/GetInfoDettOrdine", ReplyAction="http://tempuri.org/IWcfJalretix/GetInfoDettOrdineResponse")]
        IxtaVo.wcfcloudtls12.EsitoInfoDettOrdine GetInfoDettOrdine(int iIDUtente, IxtaVo.wcfcloudtls12.DatiUtente datiUtente, int iIDOrdine, int iIDettOrdine);

        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJalretix/UpdateDatiUtente", ReplyAction="http://tempuri.org/IWcfJalretix/UpdateDatiUtenteResponse")]
        IxtaVo.wcfcloudtls12.EsitoInfo UpdateDatiUtente(int iIDUtente, IxtaVo.wcfcloudtls12.DatiUtente datiUtente, IxtaVo.wcfcloudtls12.AuthInfo datiUtenteUpdate);

        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJalretix/GetNotificheUtente", ReplyAction="http://tempuri.org/IWcfJalretix/GetNotificheUtenteResponse")]
        IxtaVo.wcfcloudtls12.Notifica[] GetNotificheUtente(int iIDUtente, IxtaVo.wcfcloudtls12.DatiUtente datiUtente);

        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJalretix/GetPromoComplete", ReplyAction="http://tempuri.org/IWcfJalretix/GetPromoCompleteResponse")]
        IxtaVo.wcfcloudtls12.YPromozioni2[] GetPromoComplete(int iIDUtente, IxtaVo.wcfcloudtls12.DatiUtente datiUtente);

        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJalretix/IsEmailNonCertificata", ReplyAction="http://tempuri.org/IWcfJalretix/IsEmailNonCertificataResponse")]
        bool IsEmailNonCertificata(string email);
    }
}
