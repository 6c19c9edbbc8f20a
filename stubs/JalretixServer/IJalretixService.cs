// Stand-in for the order/account service IWcfJalretix: the service side of the operations that IxtaVo's client calls.
// Names, namespace and parameter names are those of the client's contract (IxtaVo.SolviMex.IWcfJalretix), so the SOAP messages match.
using System.ServiceModel;
using IxtaVo.SolviMex;

namespace JalretixServer
{
    [ServiceContract(Name = "IWcfJalretix", Namespace = "http://tempuri.org/")]
    public interface IJalretixService
    {
        [OperationContract]
        int PingV2();

        [OperationContract]
        string VersioneWCF();

        [OperationContract]
        AuthInfo H_Authenticate(string user, string password);

        [OperationContract]
        AuthInfo H_AuthenticateGoogle(string AccountGoogle, string Nominativo);

        [OperationContract]
        EsitoInfo UpdateDatiUtente(int iIDUtente, DatiUtente datiUtente, AuthInfo datiUtenteUpdate);

        [OperationContract]
        PreventivoEsito PreventivoV2(DatiUtente datiUtente, DatiPagamento datiPagamento, PreventivoDettOrdine[] listaOrdini, string CodiceVoucher);

        [OperationContract]
        ElencoCheckFormato[] CheckFormatiAttivi(int iIDUtente, DatiUtente datiUtente, ElencoCheckFormato[] myCheckList);

        [OperationContract]
        EsitoContr InfoContrassegno(int iIDUtente, DatiUtente datiUtente);

        [OperationContract]
        EsitoInfoDataSpedizioneFormato GetInfoDataSpedizioneFormato(int IDFormato);

        [OperationContract]
        int H_GetOrCreateIDCarrelloV3(int IdUtente, DatiUtente datiUtente, DettOrdineGadget[] dettGadget);

        [OperationContract]
        void H_AddToCarrelloV2(int IdCarrello, Carrello2Dett[] dettCarrello, DatiUtente datiUtente);

        [OperationContract]
        EsitoOrdine H_OrdineWebV3(DatiUtente datiUtente, DatiPagamento datiPagamento, int iClientVersion, int iCorreggiOrdine, string CodiceVoucher);

        [OperationContract]
        EsitoInfoDettOrdine GetInfoDettOrdine(int iIDUtente, DatiUtente datiUtente, int iIDOrdine, int iIDettOrdine);

        [OperationContract]
        EsitoInfo UpdateFotoDettOrdine(int iIDUtente, DatiUtente datiUtente, int iIDOrdine, int iIDettOrdine, bool bPulisciSubDett, ElencoSubDettOrdine[] myListFofo, EsitoInfoDettOrdine MyEsitoDettInfo);

        [OperationContract]
        ElencoSubDettOrdine[] GetListSubDettOrdine(int iIDUtente, DatiUtente datiUtente, int iIDOrdine, int iIDettOrdine);

        [OperationContract]
        EsitoConnectFTP RequestConnectFTP(int iIDUtente, DatiUtente datiUtente);

        [OperationContract]
        EsitoSendIDPhoto GetIDPhotoPy(int iIDUtente, DatiUtente datiUtente, SendIDPhoto datiPhoto);

        [OperationContract]
        int FotoExistDB(int iIDUtente, DatiUtente datiUtente, SendIDPhoto datiPhoto);

        [OperationContract]
        int ChiudiInvioFileFTP(int iIDUtente, DatiUtente datiUtente, SendIDPhoto datiPhoto);

        [OperationContract]
        EsitoPromozione AttivaPromozioneV3(string Seriale, string Codice, int iIDUtente, DatiUtente datiUtente);

        [OperationContract]
        YPromozioni2[] GetPromoComplete(int iIDUtente, DatiUtente datiUtente);

        [OperationContract]
        Notifica[] GetNotificheUtente(int iIDUtente, DatiUtente datiUtente);

        [OperationContract]
        Tessile[] GetInfoTessile(int IDFormato);

        [OperationContract]
        PudoResponse GetListaPudoAll_V3(string zipCode, string city, string adress, int code, string paese, int numpudo, int km);

        [OperationContract]
        bool IsEmailNonCertificata(string email);

        [OperationContract]
        void InviaSegnalazione(DatiUtente datiUtente, string cosafacevo, string testo, string stacktrace, string VersioneHalto);

        [OperationContract]
        DatiEvento[] GetListaEventi(int iIDUtente, DatiUtente datiUtente, bool bPartyPix);

        [OperationContract]
        IDFotoAlbum[] GetListaIDFoto(int iIDUtente, DatiUtente datiUtente, int iIDAlbum);

        [OperationContract]
        void Vendi(VendiInfo infoVendita);
    }
}
