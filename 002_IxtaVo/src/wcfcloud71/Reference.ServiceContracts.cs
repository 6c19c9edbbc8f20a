namespace IxtaVo.wcfcloud71
{
    using System.Xml.Serialization;
    using System;
    using System.ServiceModel;
    using System.Collections.Generic;
    using IxtaVo;
    using CommonData;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(ConfigurationName="wcfcloud71.IWcfJalretix")]
    public interface IWcfJalretix {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJalretix/Ping", ReplyAction="http://tempuri.org/IWcfJalretix/PingResponse")]
        void Ping();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJalretix/PingV2", ReplyAction="http://tempuri.org/IWcfJalretix/PingV2Response")]
        int PingV2();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJalretix/PingV3", ReplyAction="http://tempuri.org/IWcfJalretix/PingV3Response")]
        System.Collections.Generic.Dictionary<string, string> PingV3();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJalretix/ApplicaEffettoWEB", ReplyAction="http://tempuri.org/IWcfJalretix/ApplicaEffettoWEBResponse")]
        string ApplicaEffettoWEB(string PathSorce, string NomeEffetto);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJalretix/ListaEffettiWEB", ReplyAction="http://tempuri.org/IWcfJalretix/ListaEffettiWEBResponse")]
        string[] ListaEffettiWEB();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJalretix/InviaSegnalazione", ReplyAction="http://tempuri.org/IWcfJalretix/InviaSegnalazioneResponse")]
        void InviaSegnalazione(DatiUtente datiUtente, string cosafacevo, string testo, string stacktrace, string VersioneHalto);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJalretix/H_GetOrCreateIDCarrello", ReplyAction="http://tempuri.org/IWcfJalretix/H_GetOrCreateIDCarrelloResponse")]
        int H_GetOrCreateIDCarrello(int IdUtente);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJalretix/H_GetOrCreateIDCarrelloV2", ReplyAction="http://tempuri.org/IWcfJalretix/H_GetOrCreateIDCarrelloV2Response")]
        int H_GetOrCreateIDCarrelloV2(int IdUtente, DatiUtente datiUtente);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJalretix/H_GetOrCreateIDCarrelloV3", ReplyAction="http://tempuri.org/IWcfJalretix/H_GetOrCreateIDCarrelloV3Response")]
        int H_GetOrCreateIDCarrelloV3(int IdUtente, DatiUtente datiUtente, DettOrdineGadget[] dettGadget);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJalretix/Preventivo", ReplyAction="http://tempuri.org/IWcfJalretix/PreventivoResponse")]
        PreventivoEsito Preventivo(DatiUtente datiUtente, DatiPagamento datiPagamento, PreventivoDettOrdine[] listaOrdini);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJalretix/PreventivoV2", ReplyAction="http://tempuri.org/IWcfJalretix/PreventivoV2Response")]
        PreventivoEsito PreventivoV2(DatiUtente datiUtente, DatiPagamento datiPagamento, PreventivoDettOrdine[] listaOrdini, string CodiceVoucher);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJalretix/TestaEccezione", ReplyAction="http://tempuri.org/IWcfJalretix/TestaEccezioneResponse")]
        void TestaEccezione();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJalretix/H_AddToCarrello", ReplyAction="http://tempuri.org/IWcfJalretix/H_AddToCarrelloResponse")]
        void H_AddToCarrello(int IdCarrello, Carrello2Dett[] dettCarrello);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJalretix/H_AddToCarrelloV2", ReplyAction="http://tempuri.org/IWcfJalretix/H_AddToCarrelloV2Response")]
        void H_AddToCarrelloV2(int IdCarrello, Carrello2Dett[] dettCarrello, DatiUtente datiUtente);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJalretix/H_Authenticate", ReplyAction="http://tempuri.org/IWcfJalretix/H_AuthenticateResponse")]
        AuthInfo H_Authenticate(string user, string password);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJalretix/H_AuthenticateGoogle", ReplyAction="http://tempuri.org/IWcfJalretix/H_AuthenticateGoogleResponse")]
        AuthInfo H_AuthenticateGoogle(string AccountGoogle, string Nominativo);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJalretix/H_OrdineWeb", ReplyAction="http://tempuri.org/IWcfJalretix/H_OrdineWebResponse")]
        EsitoOrdine H_OrdineWeb(DatiUtente datiUtente, DatiPagamento datiPagamento, int iClientVersion);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJalretix/H_OrdineWebV2", ReplyAction="http://tempuri.org/IWcfJalretix/H_OrdineWebV2Response")]
        EsitoOrdine H_OrdineWebV2(DatiUtente datiUtente, DatiPagamento datiPagamento, int iClientVersion, int iCorreggiOrdine);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJalretix/H_OrdineWebV3", ReplyAction="http://tempuri.org/IWcfJalretix/H_OrdineWebV3Response")]
        EsitoOrdine H_OrdineWebV3(DatiUtente datiUtente, DatiPagamento datiPagamento, int iClientVersion, int iCorreggiOrdine, string CodiceVoucher);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJalretix/Vendi", ReplyAction="http://tempuri.org/IWcfJalretix/VendiResponse")]
        void Vendi(VendiInfo infoVendita);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJalretix/GetVetrina", ReplyAction="http://tempuri.org/IWcfJalretix/GetVetrinaResponse")]
        VetrinaInfo[] GetVetrina();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJalretix/GetPromozioniDiUtente", ReplyAction="http://tempuri.org/IWcfJalretix/GetPromozioniDiUtenteResponse")]
        YPromozioni[] GetPromozioniDiUtente(int IDUtente);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJalretix/GetPromozioniDiUtenteV2", ReplyAction="http://tempuri.org/IWcfJalretix/GetPromozioniDiUtenteV2Response")]
        YPromozioni[] GetPromozioniDiUtenteV2(int IDUtente, DatiUtente datiUtente);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJalretix/AttivaPromozione", ReplyAction="http://tempuri.org/IWcfJalretix/AttivaPromozioneResponse")]
        EsitoPromozione AttivaPromozione(string Seriale, string Codice, int iIDUtente);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJalretix/AttivaPromozioneV2", ReplyAction="http://tempuri.org/IWcfJalretix/AttivaPromozioneV2Response")]
        EsitoPromozione AttivaPromozioneV2(string Seriale, string Codice, int iIDUtente, DatiUtente datiUtente);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJalretix/AttivaPromozioneV3", ReplyAction="http://tempuri.org/IWcfJalretix/AttivaPromozioneV3Response")]
        EsitoPromozione AttivaPromozioneV3(string Seriale, string Codice, int iIDUtente, DatiUtente datiUtente);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJalretix/InfoContrassegno", ReplyAction="http://tempuri.org/IWcfJalretix/InfoContrassegnoResponse")]
        EsitoContr InfoContrassegno(int iIDUtente, DatiUtente datiUtente);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJalretix/RequestConnectFTP", ReplyAction="http://tempuri.org/IWcfJalretix/RequestConnectFTPResponse")]
        EsitoConnectFTP RequestConnectFTP(int iIDUtente, DatiUtente datiUtente);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJalretix/GetIDPhotoPy", ReplyAction="http://tempuri.org/IWcfJalretix/GetIDPhotoPyResponse")]
        EsitoSendIDPhoto GetIDPhotoPy(int iIDUtente, DatiUtente datiUtente, SendIDPhoto datiPhoto);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJalretix/FotoExistDB", ReplyAction="http://tempuri.org/IWcfJalretix/FotoExistDBResponse")]
        int FotoExistDB(int iIDUtente, DatiUtente datiUtente, SendIDPhoto datiPhoto);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJalretix/ChiudiInvioFileFTP", ReplyAction="http://tempuri.org/IWcfJalretix/ChiudiInvioFileFTPResponse")]
        int ChiudiInvioFileFTP(int iIDUtente, DatiUtente datiUtente, SendIDPhoto datiPhoto);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJalretix/CheckFormatiAttivi", ReplyAction="http://tempuri.org/IWcfJalretix/CheckFormatiAttiviResponse")]
        ElencoCheckFormato[] CheckFormatiAttivi(int iIDUtente, DatiUtente datiUtente, ElencoCheckFormato[] myCheckList);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJalretix/GetListaEventi", ReplyAction="http://tempuri.org/IWcfJalretix/GetListaEventiResponse")]
        DatiEvento[] GetListaEventi(int iIDUtente, DatiUtente datiUtente, bool bPartyPix);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJalretix/GetListaIDFoto", ReplyAction="http://tempuri.org/IWcfJalretix/GetListaIDFotoResponse")]
        IDFotoAlbum[] GetListaIDFoto(int iIDUtente, DatiUtente datiUtente, int iIDAlbum);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJalretix/VersioneWCF", ReplyAction="http://tempuri.org/IWcfJalretix/VersioneWCFResponse")]
        string VersioneWCF();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJalretix/UpdateFotoDettOrdine", ReplyAction="http://tempuri.org/IWcfJalretix/UpdateFotoDettOrdineResponse")]
        EsitoInfo UpdateFotoDettOrdine(int iIDUtente, DatiUtente datiUtente, int iIDOrdine, int iIDettOrdine, bool bPulisciSubDett, ElencoSubDettOrdine[] myListFofo, EsitoInfoDettOrdine MyEsitoDettInfo);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJalretix/GetListSubDettOrdine", ReplyAction="http://tempuri.org/IWcfJalretix/GetListSubDettOrdineResponse")]
        ElencoSubDettOrdine[] GetListSubDettOrdine(int iIDUtente, DatiUtente datiUtente, int iIDOrdine, int iIDettOrdine);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJalretix/CancellaSubDettOrdine", ReplyAction="http://tempuri.org/IWcfJalretix/CancellaSubDettOrdineResponse")]
        int CancellaSubDettOrdine(int iIDUtente, DatiUtente datiUtente, int iIDOrdine, int iIDettOrdine);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJalretix/GetInfoDettOrdine", ReplyAction="http://tempuri.org/IWcfJalretix/GetInfoDettOrdineResponse")]
        EsitoInfoDettOrdine GetInfoDettOrdine(int iIDUtente, DatiUtente datiUtente, int iIDOrdine, int iIDettOrdine);

        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJalretix/UpdateDatiUtente", ReplyAction="http://tempuri.org/IWcfJalretix/UpdateDatiUtenteResponse")]
        EsitoInfo UpdateDatiUtente(int iIDUtente, DatiUtente datiUtente, AuthInfo datiUtenteUpdate);

        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJalretix/GetNotificheUtente", ReplyAction="http://tempuri.org/IWcfJalretix/GetNotificheUtenteResponse")]
        Notifica[] GetNotificheUtente(int iIDUtente, DatiUtente datiUtente);

        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJalretix/GetPromoComplete", ReplyAction="http://tempuri.org/IWcfJalretix/GetPromoCompleteResponse")]
        YPromozioni2[] GetPromoComplete(int iIDUtente, DatiUtente datiUtente);

        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJalretix/IsEmailNonCertificata", ReplyAction="http://tempuri.org/IWcfJalretix/IsEmailNonCertificataResponse")]
        bool IsEmailNonCertificata(string email);

        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJalretix/GetInfoTessile", ReplyAction="http://tempuri.org/IWcfJalretix/GetInfoTessileResponse")]
        Tessile[] GetInfoTessile(int IDFormato);

        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJalretix/GetListaPudo", ReplyAction="http://tempuri.org/IWcfJalretix/GetListaPudoResponse")]
        PudoResponse GetListaPudo(string zipCode, string city, string adress);

        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJalretix/GetListaPudoAll", ReplyAction="http://tempuri.org/IWcfJalretix/GetListaPudoAllResponse")]
        PudoResponse GetListaPudoAll(string zipCode, string city, string adress, int code);
    }
}

namespace IxtaVo.wcfcloud71tls12
{
    using System.Xml.Serialization;
    using System;
    using System.ServiceModel;
    using System.Collections.Generic;
    using IxtaVo;
    using CommonData;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(ConfigurationName="wcfcloud71tls12.IWcfJalretix")]
    public interface IWcfJalretix {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJalretix/Ping", ReplyAction="http://tempuri.org/IWcfJalretix/PingResponse")]
        void Ping();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJalretix/PingV2", ReplyAction="http://tempuri.org/IWcfJalretix/PingV2Response")]
        int PingV2();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJalretix/PingV3", ReplyAction="http://tempuri.org/IWcfJalretix/PingV3Response")]
        System.Collections.Generic.Dictionary<string, string> PingV3();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJalretix/ApplicaEffettoWEB", ReplyAction="http://tempuri.org/IWcfJalretix/ApplicaEffettoWEBResponse")]
        string ApplicaEffettoWEB(string PathSorce, string NomeEffetto);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJalretix/ListaEffettiWEB", ReplyAction="http://tempuri.org/IWcfJalretix/ListaEffettiWEBResponse")]
        string[] ListaEffettiWEB();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJalretix/InviaSegnalazione", ReplyAction="http://tempuri.org/IWcfJalretix/InviaSegnalazioneResponse")]
        void InviaSegnalazione(DatiUtente datiUtente, string cosafacevo, string testo, string stacktrace, string VersioneHalto);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJalretix/H_GetOrCreateIDCarrello", ReplyAction="http://tempuri.org/IWcfJalretix/H_GetOrCreateIDCarrelloResponse")]
        int H_GetOrCreateIDCarrello(int IdUtente);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJalretix/H_GetOrCreateIDCarrelloV2", ReplyAction="http://tempuri.org/IWcfJalretix/H_GetOrCreateIDCarrelloV2Response")]
        int H_GetOrCreateIDCarrelloV2(int IdUtente, DatiUtente datiUtente);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJalretix/H_GetOrCreateIDCarrelloV3", ReplyAction="http://tempuri.org/IWcfJalretix/H_GetOrCreateIDCarrelloV3Response")]
        int H_GetOrCreateIDCarrelloV3(int IdUtente, DatiUtente datiUtente, DettOrdineGadget[] dettGadget);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJalretix/Preventivo", ReplyAction="http://tempuri.org/IWcfJalretix/PreventivoResponse")]
        PreventivoEsito Preventivo(DatiUtente datiUtente, DatiPagamento datiPagamento, PreventivoDettOrdine[] listaOrdini);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJalretix/PreventivoV2", ReplyAction="http://tempuri.org/IWcfJalretix/PreventivoV2Response")]
        PreventivoEsito PreventivoV2(DatiUtente datiUtente, DatiPagamento datiPagamento, PreventivoDettOrdine[] listaOrdini, string CodiceVoucher);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJalretix/TestaEccezione", ReplyAction="http://tempuri.org/IWcfJalretix/TestaEccezioneResponse")]
        void TestaEccezione();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJalretix/H_AddToCarrello", ReplyAction="http://tempuri.org/IWcfJalretix/H_AddToCarrelloResponse")]
        void H_AddToCarrello(int IdCarrello, Carrello2Dett[] dettCarrello);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJalretix/H_AddToCarrelloV2", ReplyAction="http://tempuri.org/IWcfJalretix/H_AddToCarrelloV2Response")]
        void H_AddToCarrelloV2(int IdCarrello, Carrello2Dett[] dettCarrello, DatiUtente datiUtente);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJalretix/H_Authenticate", ReplyAction="http://tempuri.org/IWcfJalretix/H_AuthenticateResponse")]
        AuthInfo H_Authenticate(string user, string password);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJalretix/H_AuthenticateGoogle", ReplyAction="http://tempuri.org/IWcfJalretix/H_AuthenticateGoogleResponse")]
        AuthInfo H_AuthenticateGoogle(string AccountGoogle, string Nominativo);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJalretix/H_OrdineWeb", ReplyAction="http://tempuri.org/IWcfJalretix/H_OrdineWebResponse")]
        EsitoOrdine H_OrdineWeb(DatiUtente datiUtente, DatiPagamento datiPagamento, int iClientVersion);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJalretix/H_OrdineWebV2", ReplyAction="http://tempuri.org/IWcfJalretix/H_OrdineWebV2Response")]
        EsitoOrdine H_OrdineWebV2(DatiUtente datiUtente, DatiPagamento datiPagamento, int iClientVersion, int iCorreggiOrdine);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJalretix/H_OrdineWebV3", ReplyAction="http://tempuri.org/IWcfJalretix/H_OrdineWebV3Response")]
        EsitoOrdine H_OrdineWebV3(DatiUtente datiUtente, DatiPagamento datiPagamento, int iClientVersion, int iCorreggiOrdine, string CodiceVoucher);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJalretix/Vendi", ReplyAction="http://tempuri.org/IWcfJalretix/VendiResponse")]
        void Vendi(VendiInfo infoVendita);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJalretix/GetVetrina", ReplyAction="http://tempuri.org/IWcfJalretix/GetVetrinaResponse")]
        VetrinaInfo[] GetVetrina();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJalretix/GetPromozioniDiUtente", ReplyAction="http://tempuri.org/IWcfJalretix/GetPromozioniDiUtenteResponse")]
        YPromozioni[] GetPromozioniDiUtente(int IDUtente);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJalretix/GetPromozioniDiUtenteV2", ReplyAction="http://tempuri.org/IWcfJalretix/GetPromozioniDiUtenteV2Response")]
        YPromozioni[] GetPromozioniDiUtenteV2(int IDUtente, DatiUtente datiUtente);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJalretix/AttivaPromozione", ReplyAction="http://tempuri.org/IWcfJalretix/AttivaPromozioneResponse")]
        EsitoPromozione AttivaPromozione(string Seriale, string Codice, int iIDUtente);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJalretix/AttivaPromozioneV2", ReplyAction="http://tempuri.org/IWcfJalretix/AttivaPromozioneV2Response")]
        EsitoPromozione AttivaPromozioneV2(string Seriale, string Codice, int iIDUtente, DatiUtente datiUtente);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJalretix/AttivaPromozioneV3", ReplyAction="http://tempuri.org/IWcfJalretix/AttivaPromozioneV3Response")]
        EsitoPromozione AttivaPromozioneV3(string Seriale, string Codice, int iIDUtente, DatiUtente datiUtente);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJalretix/InfoContrassegno", ReplyAction="http://tempuri.org/IWcfJalretix/InfoContrassegnoResponse")]
        EsitoContr InfoContrassegno(int iIDUtente, DatiUtente datiUtente);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJalretix/RequestConnectFTP", ReplyAction="http://tempuri.org/IWcfJalretix/RequestConnectFTPResponse")]
        EsitoConnectFTP RequestConnectFTP(int iIDUtente, DatiUtente datiUtente);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJalretix/GetIDPhotoPy", ReplyAction="http://tempuri.org/IWcfJalretix/GetIDPhotoPyResponse")]
        EsitoSendIDPhoto GetIDPhotoPy(int iIDUtente, DatiUtente datiUtente, SendIDPhoto datiPhoto);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJalretix/FotoExistDB", ReplyAction="http://tempuri.org/IWcfJalretix/FotoExistDBResponse")]
        int FotoExistDB(int iIDUtente, DatiUtente datiUtente, SendIDPhoto datiPhoto);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJalretix/ChiudiInvioFileFTP", ReplyAction="http://tempuri.org/IWcfJalretix/ChiudiInvioFileFTPResponse")]
        int ChiudiInvioFileFTP(int iIDUtente, DatiUtente datiUtente, SendIDPhoto datiPhoto);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJalretix/CheckFormatiAttivi", ReplyAction="http://tempuri.org/IWcfJalretix/CheckFormatiAttiviResponse")]
        ElencoCheckFormato[] CheckFormatiAttivi(int iIDUtente, DatiUtente datiUtente, ElencoCheckFormato[] myCheckList);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJalretix/GetListaEventi", ReplyAction="http://tempuri.org/IWcfJalretix/GetListaEventiResponse")]
        DatiEvento[] GetListaEventi(int iIDUtente, DatiUtente datiUtente, bool bPartyPix);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJalretix/GetListaIDFoto", ReplyAction="http://tempuri.org/IWcfJalretix/GetListaIDFotoResponse")]
        IDFotoAlbum[] GetListaIDFoto(int iIDUtente, DatiUtente datiUtente, int iIDAlbum);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJalretix/VersioneWCF", ReplyAction="http://tempuri.org/IWcfJalretix/VersioneWCFResponse")]
        string VersioneWCF();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJalretix/UpdateFotoDettOrdine", ReplyAction="http://tempuri.org/IWcfJalretix/UpdateFotoDettOrdineResponse")]
        EsitoInfo UpdateFotoDettOrdine(int iIDUtente, DatiUtente datiUtente, int iIDOrdine, int iIDettOrdine, bool bPulisciSubDett, ElencoSubDettOrdine[] myListFofo, EsitoInfoDettOrdine MyEsitoDettInfo);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJalretix/GetListSubDettOrdine", ReplyAction="http://tempuri.org/IWcfJalretix/GetListSubDettOrdineResponse")]
        ElencoSubDettOrdine[] GetListSubDettOrdine(int iIDUtente, DatiUtente datiUtente, int iIDOrdine, int iIDettOrdine);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJalretix/CancellaSubDettOrdine", ReplyAction="http://tempuri.org/IWcfJalretix/CancellaSubDettOrdineResponse")]
        int CancellaSubDettOrdine(int iIDUtente, DatiUtente datiUtente, int iIDOrdine, int iIDettOrdine);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJalretix/GetInfoDettOrdine", ReplyAction="http://tempuri.org/IWcfJalretix/GetInfoDettOrdineResponse")]
        EsitoInfoDettOrdine GetInfoDettOrdine(int iIDUtente, DatiUtente datiUtente, int iIDOrdine, int iIDettOrdine);

        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJalretix/UpdateDatiUtente", ReplyAction="http://tempuri.org/IWcfJalretix/UpdateDatiUtenteResponse")]
        EsitoInfo UpdateDatiUtente(int iIDUtente, DatiUtente datiUtente, AuthInfo datiUtenteUpdate);

        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJalretix/GetNotificheUtente", ReplyAction="http://tempuri.org/IWcfJalretix/GetNotificheUtenteResponse")]
        Notifica[] GetNotificheUtente(int iIDUtente, DatiUtente datiUtente);

        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJalretix/GetPromoComplete", ReplyAction="http://tempuri.org/IWcfJalretix/GetPromoCompleteResponse")]
        YPromozioni2[] GetPromoComplete(int iIDUtente, DatiUtente datiUtente);

        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJalretix/IsEmailNonCertificata", ReplyAction="http://tempuri.org/IWcfJalretix/IsEmailNonCertificataResponse")]
        bool IsEmailNonCertificata(string email);

        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJalretix/GetInfoTessile", ReplyAction="http://tempuri.org/IWcfJalretix/GetInfoTessileResponse")]
        Tessile[] GetInfoTessile(int IDFormato);

        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJalretix/GetListaPudo", ReplyAction="http://tempuri.org/IWcfJalretix/GetListaPudoResponse")]
        PudoResponse GetListaPudo(string zipCode, string city, string adress);

        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJalretix/GetListaPudoAll", ReplyAction="http://tempuri.org/IWcfJalretix/GetListaPudoAllResponse")]
        PudoResponse GetListaPudoAll(string zipCode, string city, string adress, int code);
    }
}
