namespace IxtaVo.DalmeMex {
    using System.ServiceModel;
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [ServiceContractAttribute(ConfigurationName="DalmeMex.IWcfJalretix")]
    public interface IWcfJalretix {
        [OperationContractAttribute(Action="http://tempuri.org/IWcfJalretix/Ping", ReplyAction="http://tempuri.org/IWcfJalretix/PingResponse")]
        void Ping();
        [OperationContractAttribute(Action="http://tempuri.org/IWcfJalretix/InviaSegnalazione", ReplyAction="http://tempuri.org/IWcfJalretix/InviaSegnalazioneResponse")]
        void InviaSegnalazione(DatiUtente datiUtente, string cosafacevo, string testo, string stacktrace, string VersioneHalto);
        [OperationContractAttribute(Action="http://tempuri.org/IWcfJalretix/H_GetOrCreateIDCarrello", ReplyAction="http://tempuri.org/IWcfJalretix/H_GetOrCreateIDCarrelloResponse")]
        int H_GetOrCreateIDCarrello(int IdUtente);
        [OperationContractAttribute(Action="http://tempuri.org/IWcfJalretix/Preventivo", ReplyAction="http://tempuri.org/IWcfJalretix/PreventivoResponse")]
        PreventivoEsito Preventivo(DatiUtente datiUtente, DatiPagamento datiPagamento, PreventivoDettOrdine[] listaOrdini);
        [OperationContractAttribute(Action="http://tempuri.org/IWcfJalretix/TestaEccezione", ReplyAction="http://tempuri.org/IWcfJalretix/TestaEccezioneResponse")]
        void TestaEccezione();
        [OperationContractAttribute(Action="http://tempuri.org/IWcfJalretix/H_AddToCarrello", ReplyAction="http://tempuri.org/IWcfJalretix/H_AddToCarrelloResponse")]
        void H_AddToCarrello(int IdCarrello, Carrello2Dett[] dettCarrello);
        [OperationContractAttribute(Action="http://tempuri.org/IWcfJalretix/H_Authenticate", ReplyAction="http://tempuri.org/IWcfJalretix/H_AuthenticateResponse")]
        AuthInfo H_Authenticate(string user, string password);
        [OperationContractAttribute(Action="http://tempuri.org/IWcfJalretix/H_OrdineWeb", ReplyAction="http://tempuri.org/IWcfJalretix/H_OrdineWebResponse")]
        EsitoOrdine H_OrdineWeb(DatiUtente datiUtente, DatiPagamento datiPagamento);
        [OperationContractAttribute(Action="http://tempuri.org/IWcfJalretix/Vendi", ReplyAction="http://tempuri.org/IWcfJalretix/VendiResponse")]
        void Vendi(VendiInfo infoVendita);
        [OperationContractAttribute(Action="http://tempuri.org/IWcfJalretix/GetVetrina", ReplyAction="http://tempuri.org/IWcfJalretix/GetVetrinaResponse")]
        VetrinaInfo[] GetVetrina();
    }
}

namespace IxtaVo.SolviMexMate {
    using System.ServiceModel;
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [ServiceContractAttribute(ConfigurationName="SolviMexMate.IWcfJalretix")]
    public interface IWcfJalretix {
        [OperationContractAttribute(Action="http://tempuri.org/IWcfJalretix/Ping", ReplyAction="http://tempuri.org/IWcfJalretix/PingResponse")]
        void Ping();
        [OperationContractAttribute(Action="http://tempuri.org/IWcfJalretix/H_GetOrCreateIDCarrello", ReplyAction="http://tempuri.org/IWcfJalretix/H_GetOrCreateIDCarrelloResponse")]
        int H_GetOrCreateIDCarrello(int IdUtente);
        [OperationContractAttribute(Action="http://tempuri.org/IWcfJalretix/TestaEccezione", ReplyAction="http://tempuri.org/IWcfJalretix/TestaEccezioneResponse")]
        void TestaEccezione();
        [OperationContractAttribute(Action="http://tempuri.org/IWcfJalretix/H_AddToCarrello", ReplyAction="http://tempuri.org/IWcfJalretix/H_AddToCarrelloResponse")]
        void H_AddToCarrello(int IdCarrello, Carrello2Dett[] dettCarrello);
        [OperationContractAttribute(Action="http://tempuri.org/IWcfJalretix/H_Authenticate", ReplyAction="http://tempuri.org/IWcfJalretix/H_AuthenticateResponse")]
        int H_Authenticate(string user, string password);
        [OperationContractAttribute(Action="http://tempuri.org/IWcfJalretix/H_OrdineWeb", ReplyAction="http://tempuri.org/IWcfJalretix/H_OrdineWebResponse")]
        EsitoOrdine H_OrdineWeb(DatiUtente datiUtente, DatiPagamento datiPagamento);
        [OperationContractAttribute(Action="http://tempuri.org/IWcfJalretix/Vendi", ReplyAction="http://tempuri.org/IWcfJalretix/VendiResponse")]
        void Vendi(VendiInfo infoVendita);
        [OperationContractAttribute(Action="http://tempuri.org/IWcfJalretix/GetVetrina", ReplyAction="http://tempuri.org/IWcfJalretix/GetVetrinaResponse")]
        VetrinaInfo[] GetVetrina();
    }
}

namespace IxtaVo.SolviMex_Selvavik {
    using System.ServiceModel;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [ServiceContractAttribute(ConfigurationName = "SolviMex_Selvavik.IWcfJalretix")]
    public interface IWcfJalretix {

        [OperationContractAttribute(Action = "http://tempuri.org/IWcfJalretix/Ping", ReplyAction = "http://tempuri.org/IWcfJalretix/PingResponse")]
        void Ping();

        [OperationContractAttribute(Action = "http://tempuri.org/IWcfJalretix/PingV2", ReplyAction = "http://tempuri.org/IWcfJalretix/PingV2Response")]
        int PingV2();

        [OperationContractAttribute(Action = "http://tempuri.org/IWcfJalretix/InviaSegnalazione", ReplyAction = "http://tempuri.org/IWcfJalretix/InviaSegnalazioneResponse")]
        void InviaSegnalazione(DatiUtente datiUtente, string cosafacevo, string testo, string stacktrace, string VersioneHalto);

        [OperationContractAttribute(Action = "http://tempuri.org/IWcfJalretix/H_GetOrCreateIDCarrello", ReplyAction = "http://tempuri.org/IWcfJalretix/H_GetOrCreateIDCarrelloResponse")]
        int H_GetOrCreateIDCarrello(int IdUtente);

        [OperationContractAttribute(Action = "http://tempuri.org/IWcfJalretix/H_GetOrCreateIDCarrelloV2", ReplyAction = "http://tempuri.org/IWcfJalretix/H_GetOrCreateIDCarrelloV2Response")]
        int H_GetOrCreateIDCarrelloV2(int IdUtente, DatiUtente datiUtente);

        [OperationContractAttribute(Action = "http://tempuri.org/IWcfJalretix/H_GetOrCreateIDCarrelloV3", ReplyAction = "http://tempuri.org/IWcfJalretix/H_GetOrCreateIDCarrelloV3Response")]
        int H_GetOrCreateIDCarrelloV3(int IdUtente, DatiUtente datiUtente, DettOrdineGadget[] dettGadget);

        [OperationContractAttribute(Action = "http://tempuri.org/IWcfJalretix/Preventivo", ReplyAction = "http://tempuri.org/IWcfJalretix/PreventivoResponse")]
        PreventivoEsito Preventivo(DatiUtente datiUtente, DatiPagamento datiPagamento, PreventivoDettOrdine[] listaOrdini);

        [OperationContractAttribute(Action = "http://tempuri.org/IWcfJalretix/TestaEccezione", ReplyAction = "http://tempuri.org/IWcfJalretix/TestaEccezioneResponse")]
        void TestaEccezione();

        [OperationContractAttribute(Action = "http://tempuri.org/IWcfJalretix/H_AddToCarrello", ReplyAction = "http://tempuri.org/IWcfJalretix/H_AddToCarrelloResponse")]
        void H_AddToCarrello(int IdCarrello, Carrello2Dett[] dettCarrello);

        [OperationContractAttribute(Action = "http://tempuri.org/IWcfJalretix/H_AddToCarrelloV2", ReplyAction = "http://tempuri.org/IWcfJalretix/H_AddToCarrelloV2Response")]
        void H_AddToCarrelloV2(int IdCarrello, Carrello2Dett[] dettCarrello, DatiUtente datiUtente);

        [OperationContractAttribute(Action = "http://tempuri.org/IWcfJalretix/H_Authenticate", ReplyAction = "http://tempuri.org/IWcfJalretix/H_AuthenticateResponse")]
        AuthInfo H_Authenticate(string user, string password);

        [OperationContractAttribute(Action = "http://tempuri.org/IWcfJalretix/H_OrdineWeb", ReplyAction = "http://tempuri.org/IWcfJalretix/H_OrdineWebResponse")]
        EsitoOrdine H_OrdineWeb(DatiUtente datiUtente, DatiPagamento datiPagamento, int iClientVersion);

        [OperationContractAttribute(Action = "http://tempuri.org/IWcfJalretix/H_OrdineWebV2", ReplyAction = "http://tempuri.org/IWcfJalretix/H_OrdineWebV2Response")]
        EsitoOrdine H_OrdineWebV2(DatiUtente datiUtente, DatiPagamento datiPagamento, int iClientVersion, int iCorreggiOrdine);

        [OperationContractAttribute(Action = "http://tempuri.org/IWcfJalretix/Vendi", ReplyAction = "http://tempuri.org/IWcfJalretix/VendiResponse")]
        void Vendi(VendiInfo infoVendita);

        [OperationContractAttribute(Action = "http://tempuri.org/IWcfJalretix/GetVetrina", ReplyAction = "http://tempuri.org/IWcfJalretix/GetVetrinaResponse")]
        VetrinaInfo[] GetVetrina();

        [OperationContractAttribute(Action = "http://tempuri.org/IWcfJalretix/GetPromozioniDiUtente", ReplyAction = "http://tempuri.org/IWcfJalretix/GetPromozioniDiUtenteResponse")]
        YPromozioni[] GetPromozioniDiUtente(int IDUtente);

        [OperationContractAttribute(Action = "http://tempuri.org/IWcfJalretix/GetPromozioniDiUtenteV2", ReplyAction = "http://tempuri.org/IWcfJalretix/GetPromozioniDiUtenteV2Response")]
        YPromozioni[] GetPromozioniDiUtenteV2(int IDUtente, DatiUtente datiUtente);

        [OperationContractAttribute(Action = "http://tempuri.org/IWcfJalretix/AttivaPromozione", ReplyAction = "http://tempuri.org/IWcfJalretix/AttivaPromozioneResponse")]
        EsitoPromozione AttivaPromozione(string Seriale, string Codice, int iIDUtente);

        [OperationContractAttribute(Action = "http://tempuri.org/IWcfJalretix/AttivaPromozioneV2", ReplyAction = "http://tempuri.org/IWcfJalretix/AttivaPromozioneV2Response")]
        EsitoPromozione AttivaPromozioneV2(string Seriale, string Codice, int iIDUtente, DatiUtente datiUtente);

        [OperationContractAttribute(Action = "http://tempuri.org/IWcfJalretix/InfoContrassegno", ReplyAction = "http://tempuri.org/IWcfJalretix/InfoContrassegnoResponse")]
        EsitoContr InfoContrassegno(int iIDUtente, DatiUtente datiUtente);

        [OperationContractAttribute(Action = "http://tempuri.org/IWcfJalretix/RequestConnectFTP", ReplyAction = "http://tempuri.org/IWcfJalretix/RequestConnectFTPResponse")]
        EsitoConnectFTP RequestConnectFTP(int iIDUtente, DatiUtente datiUtente);

        [OperationContractAttribute(Action = "http://tempuri.org/IWcfJalretix/GetIDPhotoPy", ReplyAction = "http://tempuri.org/IWcfJalretix/GetIDPhotoPyResponse")]
        EsitoSendIDPhoto GetIDPhotoPy(int iIDUtente, DatiUtente datiUtente, SendIDPhoto datiPhoto);

        [OperationContractAttribute(Action = "http://tempuri.org/IWcfJalretix/FotoExistDB", ReplyAction = "http://tempuri.org/IWcfJalretix/FotoExistDBResponse")]
        int FotoExistDB(int iIDUtente, DatiUtente datiUtente, SendIDPhoto datiPhoto);

        [OperationContractAttribute(Action = "http://tempuri.org/IWcfJalretix/ChiudiInvioFileFTP", ReplyAction = "http://tempuri.org/IWcfJalretix/ChiudiInvioFileFTPResponse")]
        int ChiudiInvioFileFTP(int iIDUtente, DatiUtente datiUtente, SendIDPhoto datiPhoto);

        [OperationContractAttribute(Action = "http://tempuri.org/IWcfJalretix/CheckFormatiAttivi", ReplyAction = "http://tempuri.org/IWcfJalretix/CheckFormatiAttiviResponse")]
        ElencoCheckFormato[] CheckFormatiAttivi(int iIDUtente, DatiUtente datiUtente, ElencoCheckFormato[] myCheckList);

        [OperationContractAttribute(Action = "http://tempuri.org/IWcfJalretix/GetListaEventi", ReplyAction = "http://tempuri.org/IWcfJalretix/GetListaEventiResponse")]
        DatiEvento[] GetListaEventi(int iIDUtente, DatiUtente datiUtente, bool bPartyPix);

        [OperationContractAttribute(Action = "http://tempuri.org/IWcfJalretix/GetListaIDFoto", ReplyAction = "http://tempuri.org/IWcfJalretix/GetListaIDFotoResponse")]
        IDFotoAlbum[] GetListaIDFoto(int iIDUtente, DatiUtente datiUtente, int iIDAlbum);

        [OperationContractAttribute(Action = "http://tempuri.org/IWcfJalretix/VersioneWCF", ReplyAction = "http://tempuri.org/IWcfJalretix/VersioneWCFResponse")]
        string VersioneWCF();
    }
}
