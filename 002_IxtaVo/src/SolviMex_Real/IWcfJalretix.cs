namespace IxtaVo.SolviMex_Real {
    using System;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(ConfigurationName="SolviMex_Real.IWcfJalretix")]
    public interface IWcfJalretix {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJalretix/Ping", ReplyAction="http://tempuri.org/IWcfJalretix/PingResponse")]
        void Ping();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJalretix/InviaSegnalazione", ReplyAction="http://tempuri.org/IWcfJalretix/InviaSegnalazioneResponse")]
        void InviaSegnalazione(DatiUtente datiUtente, string testo, string stacktrace, string VersioneHalto);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJalretix/H_GetOrCreateIDCarrello", ReplyAction="http://tempuri.org/IWcfJalretix/H_GetOrCreateIDCarrelloResponse")]
        int H_GetOrCreateIDCarrello(int IdUtente);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJalretix/Preventivo", ReplyAction="http://tempuri.org/IWcfJalretix/PreventivoResponse")]
        PreventivoEsito Preventivo(DatiUtente datiUtente, DatiPagamento datiPagamento, PreventivoDettOrdine[] listaOrdini);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJalretix/TestaEccezione", ReplyAction="http://tempuri.org/IWcfJalretix/TestaEccezioneResponse")]
        void TestaEccezione();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJalretix/H_AddToCarrello", ReplyAction="http://tempuri.org/IWcfJalretix/H_AddToCarrelloResponse")]
        void H_AddToCarrello(int IdCarrello, Carrello2Dett[] dettCarrello);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJalretix/H_Authenticate", ReplyAction="http://tempuri.org/IWcfJalretix/H_AuthenticateResponse")]
        int H_Authenticate(string user, string password);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJalretix/H_OrdineWeb", ReplyAction="http://tempuri.org/IWcfJalretix/H_OrdineWebResponse")]
        EsitoOrdine H_OrdineWeb(DatiUtente datiUtente, DatiPagamento datiPagamento);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJalretix/Vendi", ReplyAction="http://tempuri.org/IWcfJalretix/VendiResponse")]
        void Vendi(VendiInfo infoVendita);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJalretix/GetVetrina", ReplyAction="http://tempuri.org/IWcfJalretix/GetVetrinaResponse")]
        VetrinaInfo[] GetVetrina();
    }
}
