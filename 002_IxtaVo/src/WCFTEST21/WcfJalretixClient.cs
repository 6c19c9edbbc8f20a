namespace IxtaVo.WCFTEST21 {
    using System;
    
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public class WcfJalretixClient : System.ServiceModel.ClientBase<IxtaVo.WCFTEST21.IWcfJalretix>, IxtaVo.WCFTEST21.IWcfJalretix {
        
        private BeginOperationDelegate onBeginPingDelegate;
        
        private EndOperationDelegate onEndPingDelegate;
        
        private System.Threading.SendOrPostCallback onPingCompletedDelegate;
        
        private BeginOperationDelegate onBeginPingV2Delegate;
        
        private EndOperationDelegate onEndPingV2Delegate;
        
        private System.Threading.SendOrPostCallback onPingV2CompletedDelegate;
        
        private BeginOperationDelegate onBeginApplicaEffettoWEBDelegate;
        
        private EndOperationDelegate onEndApplicaEffettoWEBDelegate;
        
        private System.Threading.SendOrPostCallback onApplicaEffettoWEBCompletedDelegate;
        
        private BeginOperationDelegate onBeginListaEffettiWEBDelegate;
        
        private EndOperationDelegate onEndListaEffettiWEBDelegate;
        
        private System.Threading.SendOrPostCallback onListaEffettiWEBCompletedDelegate;
        
        private BeginOperationDelegate onBeginInviaSegnalazioneDelegate;
        
        private EndOperationDelegate onEndInviaSegnalazioneDelegate;
        
        private System.Threading.SendOrPostCallback onInviaSegnalazioneCompletedDelegate;
        
        private BeginOperationDelegate onBeginH_GetOrCreateIDCarrelloDelegate;
        
        private EndOperationDelegate onEndH_GetOrCreateIDCarrelloDelegate;
        
        private System.Threading.SendOrPostCallback onH_GetOrCreateIDCarrelloCompletedDelegate;
        
        private BeginOperationDelegate onBeginH_GetOrCreateIDCarrelloV2Delegate;
        
        private EndOperationDelegate onEndH_GetOrCreateIDCarrelloV2Delegate;
        
        private System.Threading.SendOrPostCallback onH_GetOrCreateIDCarrelloV2CompletedDelegate;
        
        private BeginOperationDelegate onBeginH_GetOrCreateIDCarrelloV3Delegate;
        
        private EndOperationDelegate onEndH_GetOrCreateIDCarrelloV3Delegate;
        
        private System.Threading.SendOrPostCallback onH_GetOrCreateIDCarrelloV3CompletedDelegate;
        
        private BeginOperationDelegate onBeginPreventivoDelegate;
        
        private EndOperationDelegate onEndPreventivoDelegate;
        
        private System.Threading.SendOrPostCallback onPreventivoCompletedDelegate;
        
        private BeginOperationDelegate onBeginPreventivoV2Delegate;
        
        private EndOperationDelegate onEndPreventivoV2Delegate;
        
        private System.Threading.SendOrPostCallback onPreventivoV2CompletedDelegate;
        
        private BeginOperationDelegate onBeginTestaEccezioneDelegate;
        
        private EndOperationDelegate onEndTestaEccezioneDelegate;
        
        private System.Threading.SendOrPostCallback onTestaEccezioneCompletedDelegate;
        
        private BeginOperationDelegate onBeginH_AddToCarrelloDelegate;
        
        private EndOperationDelegate onEndH_AddToCarrelloDelegate;
        
        private System.Threading.SendOrPostCallback onH_AddToCarrelloCompletedDelegate;
        
        private BeginOperationDelegate onBeginH_AddToCarrelloV2Delegate;
        
        private EndOperationDelegate onEndH_AddToCarrelloV2Delegate;
        
        private System.Threading.SendOrPostCallback onH_AddToCarrelloV2CompletedDelegate;
        
        private BeginOperationDelegate onBeginH_AuthenticateDelegate;
        
        private EndOperationDelegate onEndH_AuthenticateDelegate;
        
        private System.Threading.SendOrPostCallback onH_AuthenticateCompletedDelegate;
        
        private BeginOperationDelegate onBeginH_OrdineWebDelegate;
        
        private EndOperationDelegate onEndH_OrdineWebDelegate;
        
        private System.Threading.SendOrPostCallback onH_OrdineWebCompletedDelegate;
        
        private BeginOperationDelegate onBeginH_OrdineWebV2Delegate;
        
        private EndOperationDelegate onEndH_OrdineWebV2Delegate;
        
        private System.Threading.SendOrPostCallback onH_OrdineWebV2CompletedDelegate;
        
        private BeginOperationDelegate onBeginH_OrdineWebV3Delegate;
        
        private EndOperationDelegate onEndH_OrdineWebV3Delegate;
        
        private System.Threading.SendOrPostCallback onH_OrdineWebV3CompletedDelegate;
        
        private BeginOperationDelegate onBeginVendiDelegate;
        
        private EndOperationDelegate onEndVendiDelegate;
        
        private System.Threading.SendOrPostCallback onVendiCompletedDelegate;
        
        private BeginOperationDelegate onBeginGetVetrinaDelegate;
        
        private EndOperationDelegate onEndGetVetrinaDelegate;
        
        private System.Threading.SendOrPostCallback onGetVetrinaCompletedDelegate;
        
        private BeginOperationDelegate onBeginGetPromozioniDiUtenteDelegate;
        
        private EndOperationDelegate onEndGetPromozioniDiUtenteDelegate;
        
        private System.Threading.SendOrPostCallback onGetPromozioniDiUtenteCompletedDelegate;
        
        private BeginOperationDelegate onBeginGetPromozioniDiUtenteV2Delegate;
        
        private EndOperationDelegate onEndGetPromozioniDiUtenteV2Delegate;
        
        private System.Threading.SendOrPostCallback onGetPromozioniDiUtenteV2CompletedDelegate;
        
        private BeginOperationDelegate onBeginAttivaPromozioneDelegate;
        
        private EndOperationDelegate onEndAttivaPromozioneDelegate;
        
        private System.Threading.SendOrPostCallback onAttivaPromozioneCompletedDelegate;
        
        private BeginOperationDelegate onBeginAttivaPromozioneV2Delegate;
        
        private EndOperationDelegate onEndAttivaPromozioneV2Delegate;
        
        private System.Threading.SendOrPostCallback onAttivaPromozioneV2CompletedDelegate;
        
        private BeginOperationDelegate onBeginAttivaPromozioneV3Delegate;
        
        private EndOperationDelegate onEndAttivaPromozioneV3Delegate;
        
        private System.Threading.SendOrPostCallback onAttivaPromozioneV3CompletedDelegate;
        
        private BeginOperationDelegate onBeginInfoContrassegnoDelegate;
        
        private EndOperationDelegate onEndInfoContrassegnoDelegate;
        
        private System.Threading.SendOrPostCallback onInfoContrassegnoCompletedDelegate;
        
        private BeginOperationDelegate onBeginRequestConnectFTPDelegate;
        
        private EndOperationDelegate onEndRequestConnectFTPDelegate;
        
        private System.Threading.SendOrPostCallback onRequestConnectFTPCompletedDelegate;
        
        private BeginOperationDelegate onBeginGetIDPhotoPyDelegate;
        
        private EndOperationDelegate onEndGetIDPhotoPyDelegate;
        
        private System.Threading.SendOrPostCallback onGetIDPhotoPyCompletedDelegate;
        
        private BeginOperationDelegate onBeginFotoExistDBDelegate;
        
        private EndOperationDelegate onEndFotoExistDBDelegate;
        
        private System.Threading.SendOrPostCallback onFotoExistDBCompletedDelegate;
        
        private BeginOperationDelegate onBeginChiudiInvioFileFTPDelegate;
        
        private EndOperationDelegate onEndChiudiInvioFileFTPDelegate;
        
        private System.Threading.SendOrPostCallback onChiudiInvioFileFTPCompletedDelegate;
        
        private BeginOperationDelegate onBeginCheckFormatiAttiviDelegate;
        
        private EndOperationDelegate onEndCheckFormatiAttiviDelegate;
        
        private System.Threading.SendOrPostCallback onCheckFormatiAttiviCompletedDelegate;
        
        private BeginOperationDelegate onBeginGetListaEventiDelegate;
        
        private EndOperationDelegate onEndGetListaEventiDelegate;
        
        private System.Threading.SendOrPostCallback onGetListaEventiCompletedDelegate;
        
        private BeginOperationDelegate onBeginGetListaIDFotoDelegate;
        
        private EndOperationDelegate onEndGetListaIDFotoDelegate;
        
        private System.Threading.SendOrPostCallback onGetListaIDFotoCompletedDelegate;
        
        private BeginOperationDelegate onBeginVersioneWCFDelegate;
        
        private EndOperationDelegate onEndVersioneWCFDelegate;
        
        private System.Threading.SendOrPostCallback onVersioneWCFCompletedDelegate;
        
        private BeginOperationDelegate onBeginUpdateFotoDettOrdineDelegate;
        
        private EndOperationDelegate onEndUpdateFotoDettOrdineDelegate;
        
        private System.Threading.SendOrPostCallback onUpdateFotoDettOrdineCompletedDelegate;
        
        private BeginOperationDelegate onBeginGetListSubDettOrdineDelegate;
        
        private EndOperationDelegate onEndGetListSubDettOrdineDelegate;
        
        private System.Threading.SendOrPostCallback onGetListSubDettOrdineCompletedDelegate;
        
        private BeginOperationDelegate onBeginCancellaSubDettOrdineDelegate;
        
        private EndOperationDelegate onEndCancellaSubDettOrdineDelegate;
        
        private System.Threading.SendOrPostCallback onCancellaSubDettOrdineCompletedDelegate;
        
        private BeginOperationDelegate onBeginGetInfoDettOrdineDelegate;
        
        private EndOperationDelegate onEndGetInfoDettOrdineDelegate;
        
        private System.Threading.SendOrPostCallback onGetInfoDettOrdineCompletedDelegate;
        
        private BeginOperationDelegate onBeginUpdateDatiUtenteDelegate;
        
        private EndOperationDelegate onEndUpdateDatiUtenteDelegate;
        
        private System.Threading.SendOrPostCallback onUpdateDatiUtenteCompletedDelegate;
        
        private BeginOperationDelegate onBeginGetNotificheUtenteDelegate;
        
        private EndOperationDelegate onEndGetNotificheUtenteDelegate;
        
        private System.Threading.SendOrPostCallback onGetNotificheUtenteCompletedDelegate;
        
        private BeginOperationDelegate onBeginGetPromoCompleteDelegate;
        
        private EndOperationDelegate onEndGetPromoCompleteDelegate;
        
        private System.Threading.SendOrPostCallback onGetPromoCompleteCompletedDelegate;
        
        private BeginOperationDelegate onBeginIsEmailNonCertificataDelegate;
        
        private EndOperationDelegate onEndIsEmailNonCertificataDelegate;
        
        private System.Threading.SendOrPostCallback onIsEmailNonCertificataCompletedDelegate;
        
        private BeginOperationDelegate onBeginGetInfoTessileDelegate;
        
        private EndOperationDelegate onEndGetInfoTessileDelegate;
        
        private System.Threading.SendOrPostCallback onGetInfoTessileCompletedDelegate;
        
        private BeginOperationDelegate onBeginGetListaPudoDelegate;
        
        private EndOperationDelegate onEndGetListaPudoDelegate;
        
        private System.Threading.SendOrPostCallback onGetListaPudoCompletedDelegate;
        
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
        
        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> PingCompleted;
        
        public event System.EventHandler<PingV2CompletedEventArgs> PingV2Completed;
        
        public event System.EventHandler<ApplicaEffettoWEBCompletedEventArgs> ApplicaEffettoWEBCompleted;
        
        public event System.EventHandler<ListaEffettiWEBCompletedEventArgs> ListaEffettiWEBCompleted;
        
        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> InviaSegnalazioneCompleted;
        
        public event System.EventHandler<H_GetOrCreateIDCarrelloCompletedEventArgs> H_GetOrCreateIDCarrelloCompleted;
        
        public event System.EventHandler<H_GetOrCreateIDCarrelloV2CompletedEventArgs> H_GetOrCreateIDCarrelloV2Completed;
        
        public event System.EventHandler<H_GetOrCreateIDCarrelloV3CompletedEventArgs> H_GetOrCreateIDCarrelloV3Completed;
        
        public event System.EventHandler<PreventivoCompletedEventArgs> PreventivoCompleted;
        
        public event System.EventHandler<PreventivoV2CompletedEventArgs> PreventivoV2Completed;
        
        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> TestaEccezioneCompleted;
        
        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> H_AddToCarrelloCompleted;
        
        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> H_AddToCarrelloV2Completed;
        
        public event System.EventHandler<H_AuthenticateCompletedEventArgs> H_AuthenticateCompleted;
        
        public event System.EventHandler<H_OrdineWebCompletedEventArgs> H_OrdineWebCompleted;
        
        public event System.EventHandler<H_OrdineWebV2CompletedEventArgs> H_OrdineWebV2Completed;
        
        public event System.EventHandler<H_OrdineWebV3CompletedEventArgs> H_OrdineWebV3Completed;
        
        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> VendiCompleted;
        
        public event System.EventHandler<GetVetrinaCompletedEventArgs> GetVetrinaCompleted;
        
        public event System.EventHandler<GetPromozioniDiUtenteCompletedEventArgs> GetPromozioniDiUtenteCompleted;
        
        public event System.EventHandler<GetPromozioniDiUtenteV2CompletedEventArgs> GetPromozioniDiUtenteV2Completed;
        
        public event System.EventHandler<AttivaPromozioneCompletedEventArgs> AttivaPromozioneCompleted;
        
        public event System.EventHandler<AttivaPromozioneV2CompletedEventArgs> AttivaPromozioneV2Completed;
        
        public event System.EventHandler<AttivaPromozioneV3CompletedEventArgs> AttivaPromozioneV3Completed;
        
        public event System.EventHandler<InfoContrassegnoCompletedEventArgs> InfoContrassegnoCompleted;
        
        public event System.EventHandler<RequestConnectFTPCompletedEventArgs> RequestConnectFTPCompleted;
        
        public event System.EventHandler<GetIDPhotoPyCompletedEventArgs> GetIDPhotoPyCompleted;
        
        public event System.EventHandler<FotoExistDBCompletedEventArgs> FotoExistDBCompleted;
        
        public event System.EventHandler<ChiudiInvioFileFTPCompletedEventArgs> ChiudiInvioFileFTPCompleted;
        
        public event System.EventHandler<CheckFormatiAttiviCompletedEventArgs> CheckFormatiAttiviCompleted;
        
        public event System.EventHandler<GetListaEventiCompletedEventArgs> GetListaEventiCompleted;
        
        public event System.EventHandler<GetListaIDFotoCompletedEventArgs> GetListaIDFotoCompleted;
        
        public event System.EventHandler<VersioneWCFCompletedEventArgs> VersioneWCFCompleted;
        
        public event System.EventHandler<UpdateFotoDettOrdineCompletedEventArgs> UpdateFotoDettOrdineCompleted;
        
        public event System.EventHandler<GetListSubDettOrdineCompletedEventArgs> GetListSubDettOrdineCompleted;
        
        public event System.EventHandler<CancellaSubDettOrdineCompletedEventArgs> CancellaSubDettOrdineCompleted;
        
        public event System.EventHandler<GetInfoDettOrdineCompletedEventArgs> GetInfoDettOrdineCompleted;
        
        public event System.EventHandler<UpdateDatiUtenteCompletedEventArgs> UpdateDatiUtenteCompleted;
        
        public event System.EventHandler<GetNotificheUtenteCompletedEventArgs> GetNotificheUtenteCompleted;
        
        public event System.EventHandler<GetPromoCompleteCompletedEventArgs> GetPromoCompleteCompleted;
        
        public event System.EventHandler<IsEmailNonCertificataCompletedEventArgs> IsEmailNonCertificataCompleted;
        
        public event System.EventHandler<GetInfoTessileCompletedEventArgs> GetInfoTessileCompleted;
        
        public event System.EventHandler<GetListaPudoCompletedEventArgs> GetListaPudoCompleted;
        
        public void Ping() {
            base.Channel.Ping();
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginPing(System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginPing(callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public void EndPing(System.IAsyncResult result) {
            base.Channel.EndPing(result);
        }
        
        private System.IAsyncResult OnBeginPing(object[] inValues, System.AsyncCallback callback, object asyncState) {
            return this.BeginPing(callback, asyncState);
        }
        
        private object[] OnEndPing(System.IAsyncResult result) {
            this.EndPing(result);
            return null;
        }
        
        private void OnPingCompleted(object state) {
            if ((this.PingCompleted != null)) {
                System.ServiceModel.ClientBase<IxtaVo.WCFTEST21.IWcfJalretix>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IxtaVo.WCFTEST21.IWcfJalretix>.InvokeAsyncCompletedEventArgs)(state));
                this.PingCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void PingAsync() {
            this.PingAsync(null);
        }
        
        public void PingAsync(object userState) {
            if ((this.onBeginPingDelegate == null)) {
                this.onBeginPingDelegate = new BeginOperationDelegate(this.OnBeginPing);
            }
            if ((this.onEndPingDelegate == null)) {
                this.onEndPingDelegate = new EndOperationDelegate(this.OnEndPing);
            }
            if ((this.onPingCompletedDelegate == null)) {
                this.onPingCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnPingCompleted);
            }
            base.InvokeAsync(this.onBeginPingDelegate, null, this.onEndPingDelegate, this.onPingCompletedDelegate, userState);
        }
        
        public int PingV2() {
            return base.Channel.PingV2();
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginPingV2(System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginPingV2(callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public int EndPingV2(System.IAsyncResult result) {
            return base.Channel.EndPingV2(result);
        }
        
        private System.IAsyncResult OnBeginPingV2(object[] inValues, System.AsyncCallback callback, object asyncState) {
            return this.BeginPingV2(callback, asyncState);
        }
        
        private object[] OnEndPingV2(System.IAsyncResult result) {
            int retVal = this.EndPingV2(result);
            return new object[] {
                    retVal};
        }
        
        private void OnPingV2Completed(object state) {
            if ((this.PingV2Completed != null)) {
                System.ServiceModel.ClientBase<IxtaVo.WCFTEST21.IWcfJalretix>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IxtaVo.WCFTEST21.IWcfJalretix>.InvokeAsyncCompletedEventArgs)(state));
                this.PingV2Completed(this, new PingV2CompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void PingV2Async() {
            this.PingV2Async(null);
        }
        
        public void PingV2Async(object userState) {
            if ((this.onBeginPingV2Delegate == null)) {
                this.onBeginPingV2Delegate = new BeginOperationDelegate(this.OnBeginPingV2);
            }
            if ((this.onEndPingV2Delegate == null)) {
                this.onEndPingV2Delegate = new EndOperationDelegate(this.OnEndPingV2);
            }
            if ((this.onPingV2CompletedDelegate == null)) {
                this.onPingV2CompletedDelegate = new System.Threading.SendOrPostCallback(this.OnPingV2Completed);
            }
            base.InvokeAsync(this.onBeginPingV2Delegate, null, this.onEndPingV2Delegate, this.onPingV2CompletedDelegate, userState);
        }
        
        public string ApplicaEffettoWEB(string PathSorce, string NomeEffetto) {
            return base.Channel.ApplicaEffettoWEB(PathSorce, NomeEffetto);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginApplicaEffettoWEB(string PathSorce, string NomeEffetto, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginApplicaEffettoWEB(PathSorce, NomeEffetto, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public string EndApplicaEffettoWEB(System.IAsyncResult result) {
            return base.Channel.EndApplicaEffettoWEB(result);
        }
        
        private System.IAsyncResult OnBeginApplicaEffettoWEB(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string PathSorce = ((string)(inValues[0]));
            string NomeEffetto = ((string)(inValues[1]));
            return this.BeginApplicaEffettoWEB(PathSorce, NomeEffetto, callback, asyncState);
        }
        
        private object[] OnEndApplicaEffettoWEB(System.IAsyncResult result) {
            string retVal = this.EndApplicaEffettoWEB(result);
            return new object[] {
                    retVal};
        }
        
        private void OnApplicaEffettoWEBCompleted(object state) {
            if ((this.ApplicaEffettoWEBCompleted != null)) {
                System.ServiceModel.ClientBase<IxtaVo.WCFTEST21.IWcfJalretix>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IxtaVo.WCFTEST21.IWcfJalretix>.InvokeAsyncCompletedEventArgs)(state));
                this.ApplicaEffettoWEBCompleted(this, new ApplicaEffettoWEBCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void ApplicaEffettoWEBAsync(string PathSorce, string NomeEffetto) {
            this.ApplicaEffettoWEBAsync(PathSorce, NomeEffetto, null);
        }
        
        public void ApplicaEffettoWEBAsync(string PathSorce, string NomeEffetto, object userState) {
            if ((this.onBeginApplicaEffettoWEBDelegate == null)) {
                this.onBeginApplicaEffettoWEBDelegate = new BeginOperationDelegate(this.OnBeginApplicaEffettoWEB);
            }
            if ((this.onEndApplicaEffettoWEBDelegate == null)) {
                this.onEndApplicaEffettoWEBDelegate = new EndOperationDelegate(this.OnEndApplicaEffettoWEB);
            }
            if ((this.onApplicaEffettoWEBCompletedDelegate == null)) {
                this.onApplicaEffettoWEBCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnApplicaEffettoWEBCompleted);
            }
            base.InvokeAsync(this.onBeginApplicaEffettoWEBDelegate, new object[] {
                        PathSorce,
                        NomeEffetto}, this.onEndApplicaEffettoWEBDelegate, this.onApplicaEffettoWEBCompletedDelegate, userState);
        }
        
        public string[] ListaEffettiWEB() {
            return base.Channel.ListaEffettiWEB();
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginListaEffettiWEB(System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginListaEffettiWEB(callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public string[] EndListaEffettiWEB(System.IAsyncResult result) {
            return base.Channel.EndListaEffettiWEB(result);
        }
        
        private System.IAsyncResult OnBeginListaEffettiWEB(object[] inValues, System.AsyncCallback callback, object asyncState) {
            return this.BeginListaEffettiWEB(callback, asyncState);
        }
        
        private object[] OnEndListaEffettiWEB(System.IAsyncResult result) {
            string[] retVal = this.EndListaEffettiWEB(result);
            return new object[] {
                    retVal};
        }
        
        private void OnListaEffettiWEBCompleted(object state) {
            if ((this.ListaEffettiWEBCompleted != null)) {
                System.ServiceModel.ClientBase<IxtaVo.WCFTEST21.IWcfJalretix>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IxtaVo.WCFTEST21.IWcfJalretix>.InvokeAsyncCompletedEventArgs)(state));
                this.ListaEffettiWEBCompleted(this, new ListaEffettiWEBCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void ListaEffettiWEBAsync() {
            this.ListaEffettiWEBAsync(null);
        }
        
        public void ListaEffettiWEBAsync(object userState) {
            if ((this.onBeginListaEffettiWEBDelegate == null)) {
                this.onBeginListaEffettiWEBDelegate = new BeginOperationDelegate(this.OnBeginListaEffettiWEB);
            }
            if ((this.onEndListaEffettiWEBDelegate == null)) {
                this.onEndListaEffettiWEBDelegate = new EndOperationDelegate(this.OnEndListaEffettiWEB);
            }
            if ((this.onListaEffettiWEBCompletedDelegate == null)) {
                this.onListaEffettiWEBCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnListaEffettiWEBCompleted);
            }
            base.InvokeAsync(this.onBeginListaEffettiWEBDelegate, null, this.onEndListaEffettiWEBDelegate, this.onListaEffettiWEBCompletedDelegate, userState);
        }
        
        public void InviaSegnalazione(DatiUtente datiUtente, string cosafacevo, string testo, string stacktrace, string VersioneHalto) {
            base.Channel.InviaSegnalazione(datiUtente, cosafacevo, testo, stacktrace, VersioneHalto);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginInviaSegnalazione(DatiUtente datiUtente, string cosafacevo, string testo, string stacktrace, string VersioneHalto, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginInviaSegnalazione(datiUtente, cosafacevo, testo, stacktrace, VersioneHalto, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public void EndInviaSegnalazione(System.IAsyncResult result) {
            base.Channel.EndInviaSegnalazione(result);
        }
        
        private System.IAsyncResult OnBeginInviaSegnalazione(object[] inValues, System.AsyncCallback callback, object asyncState) {
            DatiUtente datiUtente = ((DatiUtente)(inValues[0]));
            string cosafacevo = ((string)(inValues[1]));
            string testo = ((string)(inValues[2]));
            string stacktrace = ((string)(inValues[3]));
            string VersioneHalto = ((string)(inValues[4]));
            return this.BeginInviaSegnalazione(datiUtente, cosafacevo, testo, stacktrace, VersioneHalto, callback, asyncState);
        }
        
        private object[] OnEndInviaSegnalazione(System.IAsyncResult result) {
            this.EndInviaSegnalazione(result);
            return null;
        }
        
        private void OnInviaSegnalazioneCompleted(object state) {
            if ((this.InviaSegnalazioneCompleted != null)) {
                System.ServiceModel.ClientBase<IxtaVo.WCFTEST21.IWcfJalretix>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IxtaVo.WCFTEST21.IWcfJalretix>.InvokeAsyncCompletedEventArgs)(state));
                this.InviaSegnalazioneCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void InviaSegnalazioneAsync(DatiUtente datiUtente, string cosafacevo, string testo, string stacktrace, string VersioneHalto) {
            this.InviaSegnalazioneAsync(datiUtente, cosafacevo, testo, stacktrace, VersioneHalto, null);
        }
        
        public void InviaSegnalazioneAsync(DatiUtente datiUtente, string cosafacevo, string testo, string stacktrace, string VersioneHalto, object userState) {
            if ((this.onBeginInviaSegnalazioneDelegate == null)) {
                this.onBeginInviaSegnalazioneDelegate = new BeginOperationDelegate(this.OnBeginInviaSegnalazione);
            }
            if ((this.onEndInviaSegnalazioneDelegate == null)) {
                this.onEndInviaSegnalazioneDelegate = new EndOperationDelegate(this.OnEndInviaSegnalazione);
            }
            if ((this.onInviaSegnalazioneCompletedDelegate == null)) {
                this.onInviaSegnalazioneCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnInviaSegnalazioneCompleted);
            }
            base.InvokeAsync(this.onBeginInviaSegnalazioneDelegate, new object[] {
                        datiUtente,
                        cosafacevo,
                        testo,
                        stacktrace,
                        VersioneHalto}, this.onEndInviaSegnalazioneDelegate, this.onInviaSegnalazioneCompletedDelegate, userState);
        }
        
        public int H_GetOrCreateIDCarrello(int IdUtente) {
            return base.Channel.H_GetOrCreateIDCarrello(IdUtente);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginH_GetOrCreateIDCarrello(int IdUtente, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginH_GetOrCreateIDCarrello(IdUtente, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public int EndH_GetOrCreateIDCarrello(System.IAsyncResult result) {
            return base.Channel.EndH_GetOrCreateIDCarrello(result);
        }
        
        private System.IAsyncResult OnBeginH_GetOrCreateIDCarrello(object[] inValues, System.AsyncCallback callback, object asyncState) {
            int IdUtente = ((int)(inValues[0]));
            return this.BeginH_GetOrCreateIDCarrello(IdUtente, callback, asyncState);
        }
        
        private object[] OnEndH_GetOrCreateIDCarrello(System.IAsyncResult result) {
            int retVal = this.EndH_GetOrCreateIDCarrello(result);
            return new object[] {
                    retVal};
        }
        
        private void OnH_GetOrCreateIDCarrelloCompleted(object state) {
            if ((this.H_GetOrCreateIDCarrelloCompleted != null)) {
                System.ServiceModel.ClientBase<IxtaVo.WCFTEST21.IWcfJalretix>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IxtaVo.WCFTEST21.IWcfJalretix>.InvokeAsyncCompletedEventArgs)(state));
                this.H_GetOrCreateIDCarrelloCompleted(this, new H_GetOrCreateIDCarrelloCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void H_GetOrCreateIDCarrelloAsync(int IdUtente) {
            this.H_GetOrCreateIDCarrelloAsync(IdUtente, null);
        }
        
        public void H_GetOrCreateIDCarrelloAsync(int IdUtente, object userState) {
            if ((this.onBeginH_GetOrCreateIDCarrelloDelegate == null)) {
                this.onBeginH_GetOrCreateIDCarrelloDelegate = new BeginOperationDelegate(this.OnBeginH_GetOrCreateIDCarrello);
            }
            if ((this.onEndH_GetOrCreateIDCarrelloDelegate == null)) {
                this.onEndH_GetOrCreateIDCarrelloDelegate = new EndOperationDelegate(this.OnEndH_GetOrCreateIDCarrello);
            }
            if ((this.onH_GetOrCreateIDCarrelloCompletedDelegate == null)) {
                this.onH_GetOrCreateIDCarrelloCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnH_GetOrCreateIDCarrelloCompleted);
            }
            base.InvokeAsync(this.onBeginH_GetOrCreateIDCarrelloDelegate, new object[] {
                        IdUtente}, this.onEndH_GetOrCreateIDCarrelloDelegate, this.onH_GetOrCreateIDCarrelloCompletedDelegate, userState);
        }
        
        public int H_GetOrCreateIDCarrelloV2(int IdUtente, DatiUtente datiUtente) {
            return base.Channel.H_GetOrCreateIDCarrelloV2(IdUtente, datiUtente);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginH_GetOrCreateIDCarrelloV2(int IdUtente, DatiUtente datiUtente, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginH_GetOrCreateIDCarrelloV2(IdUtente, datiUtente, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public int EndH_GetOrCreateIDCarrelloV2(System.IAsyncResult result) {
            return base.Channel.EndH_GetOrCreateIDCarrelloV2(result);
        }
        
        private System.IAsyncResult OnBeginH_GetOrCreateIDCarrelloV2(object[] inValues, System.AsyncCallback callback, object asyncState) {
            int IdUtente = ((int)(inValues[0]));
            DatiUtente datiUtente = ((DatiUtente)(inValues[1]));
            return this.BeginH_GetOrCreateIDCarrelloV2(IdUtente, datiUtente, callback, asyncState);
        }
        
        private object[] OnEndH_GetOrCreateIDCarrelloV2(System.IAsyncResult result) {
            int retVal = this.EndH_GetOrCreateIDCarrelloV2(result);
            return new object[] {
                    retVal};
        }
        
        private void OnH_GetOrCreateIDCarrelloV2Completed(object state) {
            if ((this.H_GetOrCreateIDCarrelloV2Completed != null)) {
                System.ServiceModel.ClientBase<IxtaVo.WCFTEST21.IWcfJalretix>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IxtaVo.WCFTEST21.IWcfJalretix>.InvokeAsyncCompletedEventArgs)(state));
                this.H_GetOrCreateIDCarrelloV2Completed(this, new H_GetOrCreateIDCarrelloV2CompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void H_GetOrCreateIDCarrelloV2Async(int IdUtente, DatiUtente datiUtente) {
            this.H_GetOrCreateIDCarrelloV2Async(IdUtente, datiUtente, null);
        }
        
        public void H_GetOrCreateIDCarrelloV2Async(int IdUtente, DatiUtente datiUtente, object userState) {
            if ((this.onBeginH_GetOrCreateIDCarrelloV2Delegate == null)) {
                this.onBeginH_GetOrCreateIDCarrelloV2Delegate = new BeginOperationDelegate(this.OnBeginH_GetOrCreateIDCarrelloV2);
            }
            if ((this.onEndH_GetOrCreateIDCarrelloV2Delegate == null)) {
                this.onEndH_GetOrCreateIDCarrelloV2Delegate = new EndOperationDelegate(this.OnEndH_GetOrCreateIDCarrelloV2);
            }
            if ((this.onH_GetOrCreateIDCarrelloV2CompletedDelegate == null)) {
                this.onH_GetOrCreateIDCarrelloV2CompletedDelegate = new System.Threading.SendOrPostCallback(this.OnH_GetOrCreateIDCarrelloV2Completed);
            }
            base.InvokeAsync(this.onBeginH_GetOrCreateIDCarrelloV2Delegate, new object[] {
                        IdUtente,
                        datiUtente}, this.onEndH_GetOrCreateIDCarrelloV2Delegate, this.onH_GetOrCreateIDCarrelloV2CompletedDelegate, userState);
        }
        
        public int H_GetOrCreateIDCarrelloV3(int IdUtente, DatiUtente datiUtente, DettOrdineGadget[] dettGadget) {
            return base.Channel.H_GetOrCreateIDCarrelloV3(IdUtente, datiUtente, dettGadget);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginH_GetOrCreateIDCarrelloV3(int IdUtente, DatiUtente datiUtente, DettOrdineGadget[] dettGadget, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginH_GetOrCreateIDCarrelloV3(IdUtente, datiUtente, dettGadget, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public int EndH_GetOrCreateIDCarrelloV3(System.IAsyncResult result) {
            return base.Channel.EndH_GetOrCreateIDCarrelloV3(result);
        }
        
        private System.IAsyncResult OnBeginH_GetOrCreateIDCarrelloV3(object[] inValues, System.AsyncCallback callback, object asyncState) {
            int IdUtente = ((int)(inValues[0]));
            DatiUtente datiUtente = ((DatiUtente)(inValues[1]));
            DettOrdineGadget[] dettGadget = ((DettOrdineGadget[])(inValues[2]));
            return this.BeginH_GetOrCreateIDCarrelloV3(IdUtente, datiUtente, dettGadget, callback, asyncState);
        }
        
        private object[] OnEndH_GetOrCreateIDCarrelloV3(System.IAsyncResult result) {
            int retVal = this.EndH_GetOrCreateIDCarrelloV3(result);
            return new object[] {
                    retVal};
        }
        
        private void OnH_GetOrCreateIDCarrelloV3Completed(object state) {
            if ((this.H_GetOrCreateIDCarrelloV3Completed != null)) {
                System.ServiceModel.ClientBase<IxtaVo.WCFTEST21.IWcfJalretix>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IxtaVo.WCFTEST21.IWcfJalretix>.InvokeAsyncCompletedEventArgs)(state));
                this.H_GetOrCreateIDCarrelloV3Completed(this, new H_GetOrCreateIDCarrelloV3CompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void H_GetOrCreateIDCarrelloV3Async(int IdUtente, DatiUtente datiUtente, DettOrdineGadget[] dettGadget) {
            this.H_GetOrCreateIDCarrelloV3Async(IdUtente, datiUtente, dettGadget, null);
        }
        
        public void H_GetOrCreateIDCarrelloV3Async(int IdUtente, DatiUtente datiUtente, DettOrdineGadget[] dettGadget, object userState) {
            if ((this.onBeginH_GetOrCreateIDCarrelloV3Delegate == null)) {
                this.onBeginH_GetOrCreateIDCarrelloV3Delegate = new BeginOperationDelegate(this.OnBeginH_GetOrCreateIDCarrelloV3);
            }
            if ((this.onEndH_GetOrCreateIDCarrelloV3Delegate == null)) {
                this.onEndH_GetOrCreateIDCarrelloV3Delegate = new EndOperationDelegate(this.OnEndH_GetOrCreateIDCarrelloV3);
            }
            if ((this.onH_GetOrCreateIDCarrelloV3CompletedDelegate == null)) {
                this.onH_GetOrCreateIDCarrelloV3CompletedDelegate = new System.Threading.SendOrPostCallback(this.OnH_GetOrCreateIDCarrelloV3Completed);
            }
            base.InvokeAsync(this.onBeginH_GetOrCreateIDCarrelloV3Delegate, new object[] {
                        IdUtente,
                        datiUtente,
                        dettGadget}, this.onEndH_GetOrCreateIDCarrelloV3Delegate, this.onH_GetOrCreateIDCarrelloV3CompletedDelegate, userState);
        }
        
        public PreventivoEsito Preventivo(DatiUtente datiUtente, DatiPagamento datiPagamento, PreventivoDettOrdine[] listaOrdini) {
            return base.Channel.Preventivo(datiUtente, datiPagamento, listaOrdini);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginPreventivo(DatiUtente datiUtente, DatiPagamento datiPagamento, PreventivoDettOrdine[] listaOrdini, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginPreventivo(datiUtente, datiPagamento, listaOrdini, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public PreventivoEsito EndPreventivo(System.IAsyncResult result) {
            return base.Channel.EndPreventivo(result);
        }
        
        private System.IAsyncResult OnBeginPreventivo(object[] inValues, System.AsyncCallback callback, object asyncState) {
            DatiUtente datiUtente = ((DatiUtente)(inValues[0]));
            DatiPagamento datiPagamento = ((DatiPagamento)(inValues[1]));
            PreventivoDettOrdine[] listaOrdini = ((PreventivoDettOrdine[])(inValues[2]));
            return this.BeginPreventivo(datiUtente, datiPagamento, listaOrdini, callback, asyncState);
        }
        
        private object[] OnEndPreventivo(System.IAsyncResult result) {
            PreventivoEsito retVal = this.EndPreventivo(result);
            return new object[] {
                    retVal};
        }
        
        private void OnPreventivoCompleted(object state) {
            if ((this.PreventivoCompleted != null)) {
                System.ServiceModel.ClientBase<IxtaVo.WCFTEST21.IWcfJalretix>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IxtaVo.WCFTEST21.IWcfJalretix>.InvokeAsyncCompletedEventArgs)(state));
                this.PreventivoCompleted(this, new PreventivoCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void PreventivoAsync(DatiUtente datiUtente, DatiPagamento datiPagamento, PreventivoDettOrdine[] listaOrdini) {
            this.PreventivoAsync(datiUtente, datiPagamento, listaOrdini, null);
        }
        
        public void PreventivoAsync(DatiUtente datiUtente, DatiPagamento datiPagamento, PreventivoDettOrdine[] listaOrdini, object userState) {
            if ((this.onBeginPreventivoDelegate == null)) {
                this.onBeginPreventivoDelegate = new BeginOperationDelegate(this.OnBeginPreventivo);
            }
            if ((this.onEndPreventivoDelegate == null)) {
                this.onEndPreventivoDelegate = new EndOperationDelegate(this.OnEndPreventivo);
            }
            if ((this.onPreventivoCompletedDelegate == null)) {
                this.onPreventivoCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnPreventivoCompleted);
            }
            base.InvokeAsync(this.onBeginPreventivoDelegate, new object[] {
                        datiUtente,
                        datiPagamento,
                        listaOrdini}, this.onEndPreventivoDelegate, this.onPreventivoCompletedDelegate, userState);
        }
        
        public PreventivoEsito PreventivoV2(DatiUtente datiUtente, DatiPagamento datiPagamento, PreventivoDettOrdine[] listaOrdini, string CodiceVoucher) {
            return base.Channel.PreventivoV2(datiUtente, datiPagamento, listaOrdini, CodiceVoucher);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginPreventivoV2(DatiUtente datiUtente, DatiPagamento datiPagamento, PreventivoDettOrdine[] listaOrdini, string CodiceVoucher, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginPreventivoV2(datiUtente, datiPagamento, listaOrdini, CodiceVoucher, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public PreventivoEsito EndPreventivoV2(System.IAsyncResult result) {
            return base.Channel.EndPreventivoV2(result);
        }
        
        private System.IAsyncResult OnBeginPreventivoV2(object[] inValues, System.AsyncCallback callback, object asyncState) {
            DatiUtente datiUtente = ((DatiUtente)(inValues[0]));
            DatiPagamento datiPagamento = ((DatiPagamento)(inValues[1]));
            PreventivoDettOrdine[] listaOrdini = ((PreventivoDettOrdine[])(inValues[2]));
            string CodiceVoucher = ((string)(inValues[3]));
            return this.BeginPreventivoV2(datiUtente, datiPagamento, listaOrdini, CodiceVoucher, callback, asyncState);
        }
        
        private object[] OnEndPreventivoV2(System.IAsyncResult result) {
            PreventivoEsito retVal = this.EndPreventivoV2(result);
            return new object[] {
                    retVal};
        }
        
        private void OnPreventivoV2Completed(object state) {
            if ((this.PreventivoV2Completed != null)) {
                System.ServiceModel.ClientBase<IxtaVo.WCFTEST21.IWcfJalretix>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IxtaVo.WCFTEST21.IWcfJalretix>.InvokeAsyncCompletedEventArgs)(state));
                this.PreventivoV2Completed(this, new PreventivoV2CompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void PreventivoV2Async(DatiUtente datiUtente, DatiPagamento datiPagamento, PreventivoDettOrdine[] listaOrdini, string CodiceVoucher) {
            this.PreventivoV2Async(datiUtente, datiPagamento, listaOrdini, CodiceVoucher, null);
        }
        
        public void PreventivoV2Async(DatiUtente datiUtente, DatiPagamento datiPagamento, PreventivoDettOrdine[] listaOrdini, string CodiceVoucher, object userState) {
            if ((this.onBeginPreventivoV2Delegate == null)) {
                this.onBeginPreventivoV2Delegate = new BeginOperationDelegate(this.OnBeginPreventivoV2);
            }
            if ((this.onEndPreventivoV2Delegate == null)) {
                this.onEndPreventivoV2Delegate = new EndOperationDelegate(this.OnEndPreventivoV2);
            }
            if ((this.onPreventivoV2CompletedDelegate == null)) {
                this.onPreventivoV2CompletedDelegate = new System.Threading.SendOrPostCallback(this.OnPreventivoV2Completed);
            }
            base.InvokeAsync(this.onBeginPreventivoV2Delegate, new object[] {
                        datiUtente,
                        datiPagamento,
                        listaOrdini,
                        CodiceVoucher}, this.onEndPreventivoV2Delegate, this.onPreventivoV2CompletedDelegate, userState);
        }
        
        public void TestaEccezione() {
            base.Channel.TestaEccezione();
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginTestaEccezione(System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginTestaEccezione(callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public void EndTestaEccezione(System.IAsyncResult result) {
            base.Channel.EndTestaEccezione(result);
        }
        
        private System.IAsyncResult OnBeginTestaEccezione(object[] inValues, System.AsyncCallback callback, object asyncState) {
            return this.BeginTestaEccezione(callback, asyncState);
        }
        
        private object[] OnEndTestaEccezione(System.IAsyncResult result) {
            this.EndTestaEccezione(result);
            return null;
        }
        
        private void OnTestaEccezioneCompleted(object state) {
            if ((this.TestaEccezioneCompleted != null)) {
                System.ServiceModel.ClientBase<IxtaVo.WCFTEST21.IWcfJalretix>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IxtaVo.WCFTEST21.IWcfJalretix>.InvokeAsyncCompletedEventArgs)(state));
                this.TestaEccezioneCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void TestaEccezioneAsync() {
            this.TestaEccezioneAsync(null);
        }
        
        public void TestaEccezioneAsync(object userState) {
            if ((this.onBeginTestaEccezioneDelegate == null)) {
                this.onBeginTestaEccezioneDelegate = new BeginOperationDelegate(this.OnBeginTestaEccezione);
            }
            if ((this.onEndTestaEccezioneDelegate == null)) {
                this.onEndTestaEccezioneDelegate = new EndOperationDelegate(this.OnEndTestaEccezione);
            }
            if ((this.onTestaEccezioneCompletedDelegate == null)) {
                this.onTestaEccezioneCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnTestaEccezioneCompleted);
            }
            base.InvokeAsync(this.onBeginTestaEccezioneDelegate, null, this.onEndTestaEccezioneDelegate, this.onTestaEccezioneCompletedDelegate, userState);
        }
        
        public void H_AddToCarrello(int IdCarrello, Carrello2Dett[] dettCarrello) {
            base.Channel.H_AddToCarrello(IdCarrello, dettCarrello);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginH_AddToCarrello(int IdCarrello, Carrello2Dett[] dettCarrello, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginH_AddToCarrello(IdCarrello, dettCarrello, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public void EndH_AddToCarrello(System.IAsyncResult result) {
            base.Channel.EndH_AddToCarrello(result);
        }
        
        private System.IAsyncResult OnBeginH_AddToCarrello(object[] inValues, System.AsyncCallback callback, object asyncState) {
            int IdCarrello = ((int)(inValues[0]));
            Carrello2Dett[] dettCarrello = ((Carrello2Dett[])(inValues[1]));
            return this.BeginH_AddToCarrello(IdCarrello, dettCarrello, callback, asyncState);
        }
        
        private object[] OnEndH_AddToCarrello(System.IAsyncResult result) {
            this.EndH_AddToCarrello(result);
            return null;
        }
        
        private void OnH_AddToCarrelloCompleted(object state) {
            if ((this.H_AddToCarrelloCompleted != null)) {
                System.ServiceModel.ClientBase<IxtaVo.WCFTEST21.IWcfJalretix>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IxtaVo.WCFTEST21.IWcfJalretix>.InvokeAsyncCompletedEventArgs)(state));
                this.H_AddToCarrelloCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void H_AddToCarrelloAsync(int IdCarrello, Carrello2Dett[] dettCarrello) {
            this.H_AddToCarrelloAsync(IdCarrello, dettCarrello, null);
        }
        
        public void H_AddToCarrelloAsync(int IdCarrello, Carrello2Dett[] dettCarrello, object userState) {
            if ((this.onBeginH_AddToCarrelloDelegate == null)) {
                this.onBeginH_AddToCarrelloDelegate = new BeginOperationDelegate(this.OnBeginH_AddToCarrello);
            }
            if ((this.onEndH_AddToCarrelloDelegate == null)) {
                this.onEndH_AddToCarrelloDelegate = new EndOperationDelegate(this.OnEndH_AddToCarrello);
            }
            if ((this.onH_AddToCarrelloCompletedDelegate == null)) {
                this.onH_AddToCarrelloCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnH_AddToCarrelloCompleted);
            }
            base.InvokeAsync(this.onBeginH_AddToCarrelloDelegate, new object[] {
                        IdCarrello,
                        dettCarrello}, this.onEndH_AddToCarrelloDelegate, this.onH_AddToCarrelloCompletedDelegate, userState);
        }
        
        public void H_AddToCarrelloV2(int IdCarrello, Carrello2Dett[] dettCarrello, DatiUtente datiUtente) {
            base.Channel.H_AddToCarrelloV2(IdCarrello, dettCarrello, datiUtente);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginH_AddToCarrelloV2(int IdCarrello, Carrello2Dett[] dettCarrello, DatiUtente datiUtente, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginH_AddToCarrelloV2(IdCarrello, dettCarrello, datiUtente, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public void EndH_AddToCarrelloV2(System.IAsyncResult result) {
            base.Channel.EndH_AddToCarrelloV2(result);
        }
        
        private System.IAsyncResult OnBeginH_AddToCarrelloV2(object[] inValues, System.AsyncCallback callback, object asyncState) {
            int IdCarrello = ((int)(inValues[0]));
            Carrello2Dett[] dettCarrello = ((Carrello2Dett[])(inValues[1]));
            DatiUtente datiUtente = ((DatiUtente)(inValues[2]));
            return this.BeginH_AddToCarrelloV2(IdCarrello, dettCarrello, datiUtente, callback, asyncState);
        }
        
        private object[] OnEndH_AddToCarrelloV2(System.IAsyncResult result) {
            this.EndH_AddToCarrelloV2(result);
            return null;
        }
        
        private void OnH_AddToCarrelloV2Completed(object state) {
            if ((this.H_AddToCarrelloV2Completed != null)) {
                System.ServiceModel.ClientBase<IxtaVo.WCFTEST21.IWcfJalretix>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IxtaVo.WCFTEST21.IWcfJalretix>.InvokeAsyncCompletedEventArgs)(state));
                this.H_AddToCarrelloV2Completed(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void H_AddToCarrelloV2Async(int IdCarrello, Carrello2Dett[] dettCarrello, DatiUtente datiUtente) {
            this.H_AddToCarrelloV2Async(IdCarrello, dettCarrello, datiUtente, null);
        }
        
        public void H_AddToCarrelloV2Async(int IdCarrello, Carrello2Dett[] dettCarrello, DatiUtente datiUtente, object userState) {
            if ((this.onBeginH_AddToCarrelloV2Delegate == null)) {
                this.onBeginH_AddToCarrelloV2Delegate = new BeginOperationDelegate(this.OnBeginH_AddToCarrelloV2);
            }
            if ((this.onEndH_AddToCarrelloV2Delegate == null)) {
                this.onEndH_AddToCarrelloV2Delegate = new EndOperationDelegate(this.OnEndH_AddToCarrelloV2);
            }
            if ((this.onH_AddToCarrelloV2CompletedDelegate == null)) {
                this.onH_AddToCarrelloV2CompletedDelegate = new System.Threading.SendOrPostCallback(this.OnH_AddToCarrelloV2Completed);
            }
            base.InvokeAsync(this.onBeginH_AddToCarrelloV2Delegate, new object[] {
                        IdCarrello,
                        dettCarrello,
                        datiUtente}, this.onEndH_AddToCarrelloV2Delegate, this.onH_AddToCarrelloV2CompletedDelegate, userState);
        }
        
        public AuthInfo H_Authenticate(string user, string password) {
            return base.Channel.H_Authenticate(user, password);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginH_Authenticate(string user, string password, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginH_Authenticate(user, password, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public AuthInfo EndH_Authenticate(System.IAsyncResult result) {
            return base.Channel.EndH_Authenticate(result);
        }
        
        private System.IAsyncResult OnBeginH_Authenticate(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string user = ((string)(inValues[0]));
            string password = ((string)(inValues[1]));
            return this.BeginH_Authenticate(user, password, callback, asyncState);
        }
        
        private object[] OnEndH_Authenticate(System.IAsyncResult result) {
            AuthInfo retVal = this.EndH_Authenticate(result);
            return new object[] {
                    retVal};
        }
        
        private void OnH_AuthenticateCompleted(object state) {
            if ((this.H_AuthenticateCompleted != null)) {
                System.ServiceModel.ClientBase<IxtaVo.WCFTEST21.IWcfJalretix>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IxtaVo.WCFTEST21.IWcfJalretix>.InvokeAsyncCompletedEventArgs)(state));
                this.H_AuthenticateCompleted(this, new H_AuthenticateCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void H_AuthenticateAsync(string user, string password) {
            this.H_AuthenticateAsync(user, password, null);
        }
        
        public void H_AuthenticateAsync(string user, string password, object userState) {
            if ((this.onBeginH_AuthenticateDelegate == null)) {
                this.onBeginH_AuthenticateDelegate = new BeginOperationDelegate(this.OnBeginH_Authenticate);
            }
            if ((this.onEndH_AuthenticateDelegate == null)) {
                this.onEndH_AuthenticateDelegate = new EndOperationDelegate(this.OnEndH_Authenticate);
            }
            if ((this.onH_AuthenticateCompletedDelegate == null)) {
                this.onH_AuthenticateCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnH_AuthenticateCompleted);
            }
            base.InvokeAsync(this.onBeginH_AuthenticateDelegate, new object[] {
                        user,
                        password}, this.onEndH_AuthenticateDelegate, this.onH_AuthenticateCompletedDelegate, userState);
        }
        
        public EsitoOrdine H_OrdineWeb(DatiUtente datiUtente, DatiPagamento datiPagamento, int iClientVersion) {
            return base.Channel.H_OrdineWeb(datiUtente, datiPagamento, iClientVersion);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginH_OrdineWeb(DatiUtente datiUtente, DatiPagamento datiPagamento, int iClientVersion, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginH_OrdineWeb(datiUtente, datiPagamento, iClientVersion, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public EsitoOrdine EndH_OrdineWeb(System.IAsyncResult result) {
            return base.Channel.EndH_OrdineWeb(result);
        }
        
        private System.IAsyncResult OnBeginH_OrdineWeb(object[] inValues, System.AsyncCallback callback, object asyncState) {
            DatiUtente datiUtente = ((DatiUtente)(inValues[0]));
            DatiPagamento datiPagamento = ((DatiPagamento)(inValues[1]));
            int iClientVersion = ((int)(inValues[2]));
            return this.BeginH_OrdineWeb(datiUtente, datiPagamento, iClientVersion, callback, asyncState);
        }
        
        private object[] OnEndH_OrdineWeb(System.IAsyncResult result) {
            EsitoOrdine retVal = this.EndH_OrdineWeb(result);
            return new object[] {
                    retVal};
        }
        
        private void OnH_OrdineWebCompleted(object state) {
            if ((this.H_OrdineWebCompleted != null)) {
                System.ServiceModel.ClientBase<IxtaVo.WCFTEST21.IWcfJalretix>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IxtaVo.WCFTEST21.IWcfJalretix>.InvokeAsyncCompletedEventArgs)(state));
                this.H_OrdineWebCompleted(this, new H_OrdineWebCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void H_OrdineWebAsync(DatiUtente datiUtente, DatiPagamento datiPagamento, int iClientVersion) {
            this.H_OrdineWebAsync(datiUtente, datiPagamento, iClientVersion, null);
        }
        
        public void H_OrdineWebAsync(DatiUtente datiUtente, DatiPagamento datiPagamento, int iClientVersion, object userState) {
            if ((this.onBeginH_OrdineWebDelegate == null)) {
                this.onBeginH_OrdineWebDelegate = new BeginOperationDelegate(this.OnBeginH_OrdineWeb);
            }
            if ((this.onEndH_OrdineWebDelegate == null)) {
                this.onEndH_OrdineWebDelegate = new EndOperationDelegate(this.OnEndH_OrdineWeb);
            }
            if ((this.onH_OrdineWebCompletedDelegate == null)) {
                this.onH_OrdineWebCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnH_OrdineWebCompleted);
            }
            base.InvokeAsync(this.onBeginH_OrdineWebDelegate, new object[] {
                        datiUtente,
                        datiPagamento,
                        iClientVersion}, this.onEndH_OrdineWebDelegate, this.onH_OrdineWebCompletedDelegate, userState);
        }
        
        public EsitoOrdine H_OrdineWebV2(DatiUtente datiUtente, DatiPagamento datiPagamento, int iClientVersion, int iCorreggiOrdine) {
            return base.Channel.H_OrdineWebV2(datiUtente, datiPagamento, iClientVersion, iCorreggiOrdine);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginH_OrdineWebV2(DatiUtente datiUtente, DatiPagamento datiPagamento, int iClientVersion, int iCorreggiOrdine, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginH_OrdineWebV2(datiUtente, datiPagamento, iClientVersion, iCorreggiOrdine, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public EsitoOrdine EndH_OrdineWebV2(System.IAsyncResult result) {
            return base.Channel.EndH_OrdineWebV2(result);
        }
        
        private System.IAsyncResult OnBeginH_OrdineWebV2(object[] inValues, System.AsyncCallback callback, object asyncState) {
            DatiUtente datiUtente = ((DatiUtente)(inValues[0]));
            DatiPagamento datiPagamento = ((DatiPagamento)(inValues[1]));
            int iClientVersion = ((int)(inValues[2]));
            int iCorreggiOrdine = ((int)(inValues[3]));
            return this.BeginH_OrdineWebV2(datiUtente, datiPagamento, iClientVersion, iCorreggiOrdine, callback, asyncState);
        }
        
        private object[] OnEndH_OrdineWebV2(System.IAsyncResult result) {
            EsitoOrdine retVal = this.EndH_OrdineWebV2(result);
            return new object[] {
                    retVal};
        }
        
        private void OnH_OrdineWebV2Completed(object state) {
            if ((this.H_OrdineWebV2Completed != null)) {
                System.ServiceModel.ClientBase<IxtaVo.WCFTEST21.IWcfJalretix>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IxtaVo.WCFTEST21.IWcfJalretix>.InvokeAsyncCompletedEventArgs)(state));
                this.H_OrdineWebV2Completed(this, new H_OrdineWebV2CompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void H_OrdineWebV2Async(DatiUtente datiUtente, DatiPagamento datiPagamento, int iClientVersion, int iCorreggiOrdine) {
            this.H_OrdineWebV2Async(datiUtente, datiPagamento, iClientVersion, iCorreggiOrdine, null);
        }
        
        public void H_OrdineWebV2Async(DatiUtente datiUtente, DatiPagamento datiPagamento, int iClientVersion, int iCorreggiOrdine, object userState) {
            if ((this.onBeginH_OrdineWebV2Delegate == null)) {
                this.onBeginH_OrdineWebV2Delegate = new BeginOperationDelegate(this.OnBeginH_OrdineWebV2);
            }
            if ((this.onEndH_OrdineWebV2Delegate == null)) {
                this.onEndH_OrdineWebV2Delegate = new EndOperationDelegate(this.OnEndH_OrdineWebV2);
            }
            if ((this.onH_OrdineWebV2CompletedDelegate == null)) {
                this.onH_OrdineWebV2CompletedDelegate = new System.Threading.SendOrPostCallback(this.OnH_OrdineWebV2Completed);
            }
            base.InvokeAsync(this.onBeginH_OrdineWebV2Delegate, new object[] {
                        datiUtente,
                        datiPagamento,
                        iClientVersion,
                        iCorreggiOrdine}, this.onEndH_OrdineWebV2Delegate, this.onH_OrdineWebV2CompletedDelegate, userState);
        }
        
        public EsitoOrdine H_OrdineWebV3(DatiUtente datiUtente, DatiPagamento datiPagamento, int iClientVersion, int iCorreggiOrdine, string CodiceVoucher) {
            return base.Channel.H_OrdineWebV3(datiUtente, datiPagamento, iClientVersion, iCorreggiOrdine, CodiceVoucher);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginH_OrdineWebV3(DatiUtente datiUtente, DatiPagamento datiPagamento, int iClientVersion, int iCorreggiOrdine, string CodiceVoucher, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginH_OrdineWebV3(datiUtente, datiPagamento, iClientVersion, iCorreggiOrdine, CodiceVoucher, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public EsitoOrdine EndH_OrdineWebV3(System.IAsyncResult result) {
            return base.Channel.EndH_OrdineWebV3(result);
        }
        
        private System.IAsyncResult OnBeginH_OrdineWebV3(object[] inValues, System.AsyncCallback callback, object asyncState) {
            DatiUtente datiUtente = ((DatiUtente)(inValues[0]));
            DatiPagamento datiPagamento = ((DatiPagamento)(inValues[1]));
            int iClientVersion = ((int)(inValues[2]));
            int iCorreggiOrdine = ((int)(inValues[3]));
            string CodiceVoucher = ((string)(inValues[4]));
            return this.BeginH_OrdineWebV3(datiUtente, datiPagamento, iClientVersion, iCorreggiOrdine, CodiceVoucher, callback, asyncState);
        }
        
        private object[] OnEndH_OrdineWebV3(System.IAsyncResult result) {
            EsitoOrdine retVal = this.EndH_OrdineWebV3(result);
            return new object[] {
                    retVal};
        }
        
        private void OnH_OrdineWebV3Completed(object state) {
            if ((this.H_OrdineWebV3Completed != null)) {
                System.ServiceModel.ClientBase<IxtaVo.WCFTEST21.IWcfJalretix>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IxtaVo.WCFTEST21.IWcfJalretix>.InvokeAsyncCompletedEventArgs)(state));
                this.H_OrdineWebV3Completed(this, new H_OrdineWebV3CompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void H_OrdineWebV3Async(DatiUtente datiUtente, DatiPagamento datiPagamento, int iClientVersion, int iCorreggiOrdine, string CodiceVoucher) {
            this.H_OrdineWebV3Async(datiUtente, datiPagamento, iClientVersion, iCorreggiOrdine, CodiceVoucher, null);
        }
        
        public void H_OrdineWebV3Async(DatiUtente datiUtente, DatiPagamento datiPagamento, int iClientVersion, int iCorreggiOrdine, string CodiceVoucher, object userState) {
            if ((this.onBeginH_OrdineWebV3Delegate == null)) {
                this.onBeginH_OrdineWebV3Delegate = new BeginOperationDelegate(this.OnBeginH_OrdineWebV3);
            }
            if ((this.onEndH_OrdineWebV3Delegate == null)) {
                this.onEndH_OrdineWebV3Delegate = new EndOperationDelegate(this.OnEndH_OrdineWebV3);
            }
            if ((this.onH_OrdineWebV3CompletedDelegate == null)) {
                this.onH_OrdineWebV3CompletedDelegate = new System.Threading.SendOrPostCallback(this.OnH_OrdineWebV3Completed);
            }
            base.InvokeAsync(this.onBeginH_OrdineWebV3Delegate, new object[] {
                        datiUtente,
                        datiPagamento,
                        iClientVersion,
                        iCorreggiOrdine,
                        CodiceVoucher}, this.onEndH_OrdineWebV3Delegate, this.onH_OrdineWebV3CompletedDelegate, userState);
        }
        
        public void Vendi(VendiInfo infoVendita) {
            base.Channel.Vendi(infoVendita);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginVendi(VendiInfo infoVendita, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginVendi(infoVendita, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public void EndVendi(System.IAsyncResult result) {
            base.Channel.EndVendi(result);
        }
        
        private System.IAsyncResult OnBeginVendi(object[] inValues, System.AsyncCallback callback, object asyncState) {
            VendiInfo infoVendita = ((VendiInfo)(inValues[0]));
            return this.BeginVendi(infoVendita, callback, asyncState);
        }
        
        private object[] OnEndVendi(System.IAsyncResult result) {
            this.EndVendi(result);
            return null;
        }
        
        private void OnVendiCompleted(object state) {
            if ((this.VendiCompleted != null)) {
                System.ServiceModel.ClientBase<IxtaVo.WCFTEST21.IWcfJalretix>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IxtaVo.WCFTEST21.IWcfJalretix>.InvokeAsyncCompletedEventArgs)(state));
                this.VendiCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void VendiAsync(VendiInfo infoVendita) {
            this.VendiAsync(infoVendita, null);
        }
        
        public void VendiAsync(VendiInfo infoVendita, object userState) {
            if ((this.onBeginVendiDelegate == null)) {
                this.onBeginVendiDelegate = new BeginOperationDelegate(this.OnBeginVendi);
            }
            if ((this.onEndVendiDelegate == null)) {
                this.onEndVendiDelegate = new EndOperationDelegate(this.OnEndVendi);
            }
            if ((this.onVendiCompletedDelegate == null)) {
                this.onVendiCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnVendiCompleted);
            }
            base.InvokeAsync(this.onBeginVendiDelegate, new object[] {
                        infoVendita}, this.onEndVendiDelegate, this.onVendiCompletedDelegate, userState);
        }
        
        public VetrinaInfo[] GetVetrina() {
            return base.Channel.GetVetrina();
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetVetrina(System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetVetrina(callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public VetrinaInfo[] EndGetVetrina(System.IAsyncResult result) {
            return base.Channel.EndGetVetrina(result);
        }
        
        private System.IAsyncResult OnBeginGetVetrina(object[] inValues, System.AsyncCallback callback, object asyncState) {
            return this.BeginGetVetrina(callback, asyncState);
        }
        
        private object[] OnEndGetVetrina(System.IAsyncResult result) {
            VetrinaInfo[] retVal = this.EndGetVetrina(result);
            return new object[] {
                    retVal};
        }
        
        private void OnGetVetrinaCompleted(object state) {
            if ((this.GetVetrinaCompleted != null)) {
                System.ServiceModel.ClientBase<IxtaVo.WCFTEST21.IWcfJalretix>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IxtaVo.WCFTEST21.IWcfJalretix>.InvokeAsyncCompletedEventArgs)(state));
                this.GetVetrinaCompleted(this, new GetVetrinaCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void GetVetrinaAsync() {
            this.GetVetrinaAsync(null);
        }
        
        public void GetVetrinaAsync(object userState) {
            if ((this.onBeginGetVetrinaDelegate == null)) {
                this.onBeginGetVetrinaDelegate = new BeginOperationDelegate(this.OnBeginGetVetrina);
            }
            if ((this.onEndGetVetrinaDelegate == null)) {
                this.onEndGetVetrinaDelegate = new EndOperationDelegate(this.OnEndGetVetrina);
            }
            if ((this.onGetVetrinaCompletedDelegate == null)) {
                this.onGetVetrinaCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetVetrinaCompleted);
            }
            base.InvokeAsync(this.onBeginGetVetrinaDelegate, null, this.onEndGetVetrinaDelegate, this.onGetVetrinaCompletedDelegate, userState);
        }
        
        public YPromozioni[] GetPromozioniDiUtente(int IDUtente) {
            return base.Channel.GetPromozioniDiUtente(IDUtente);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetPromozioniDiUtente(int IDUtente, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetPromozioniDiUtente(IDUtente, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public YPromozioni[] EndGetPromozioniDiUtente(System.IAsyncResult result) {
            return base.Channel.EndGetPromozioniDiUtente(result);
        }
        
        private System.IAsyncResult OnBeginGetPromozioniDiUtente(object[] inValues, System.AsyncCallback callback, object asyncState) {
            int IDUtente = ((int)(inValues[0]));
            return this.BeginGetPromozioniDiUtente(IDUtente, callback, asyncState);
        }
        
        private object[] OnEndGetPromozioniDiUtente(System.IAsyncResult result) {
            YPromozioni[] retVal = this.EndGetPromozioniDiUtente(result);
            return new object[] {
                    retVal};
        }
        
        private void OnGetPromozioniDiUtenteCompleted(object state) {
            if ((this.GetPromozioniDiUtenteCompleted != null)) {
                System.ServiceModel.ClientBase<IxtaVo.WCFTEST21.IWcfJalretix>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IxtaVo.WCFTEST21.IWcfJalretix>.InvokeAsyncCompletedEventArgs)(state));
                this.GetPromozioniDiUtenteCompleted(this, new GetPromozioniDiUtenteCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void GetPromozioniDiUtenteAsync(int IDUtente) {
            this.GetPromozioniDiUtenteAsync(IDUtente, null);
        }
        
        public void GetPromozioniDiUtenteAsync(int IDUtente, object userState) {
            if ((this.onBeginGetPromozioniDiUtenteDelegate == null)) {
                this.onBeginGetPromozioniDiUtenteDelegate = new BeginOperationDelegate(this.OnBeginGetPromozioniDiUtente);
            }
            if ((this.onEndGetPromozioniDiUtenteDelegate == null)) {
                this.onEndGetPromozioniDiUtenteDelegate = new EndOperationDelegate(this.OnEndGetPromozioniDiUtente);
            }
            if ((this.onGetPromozioniDiUtenteCompletedDelegate == null)) {
                this.onGetPromozioniDiUtenteCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetPromozioniDiUtenteCompleted);
            }
            base.InvokeAsync(this.onBeginGetPromozioniDiUtenteDelegate, new object[] {
                        IDUtente}, this.onEndGetPromozioniDiUtenteDelegate, this.onGetPromozioniDiUtenteCompletedDelegate, userState);
        }
        
        public YPromozioni[] GetPromozioniDiUtenteV2(int IDUtente, DatiUtente datiUtente) {
            return base.Channel.GetPromozioniDiUtenteV2(IDUtente, datiUtente);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetPromozioniDiUtenteV2(int IDUtente, DatiUtente datiUtente, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetPromozioniDiUtenteV2(IDUtente, datiUtente, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public YPromozioni[] EndGetPromozioniDiUtenteV2(System.IAsyncResult result) {
            return base.Channel.EndGetPromozioniDiUtenteV2(result);
        }
        
        private System.IAsyncResult OnBeginGetPromozioniDiUtenteV2(object[] inValues, System.AsyncCallback callback, object asyncState) {
            int IDUtente = ((int)(inValues[0]));
            DatiUtente datiUtente = ((DatiUtente)(inValues[1]));
            return this.BeginGetPromozioniDiUtenteV2(IDUtente, datiUtente, callback, asyncState);
        }
        
        private object[] OnEndGetPromozioniDiUtenteV2(System.IAsyncResult result) {
            YPromozioni[] retVal = this.EndGetPromozioniDiUtenteV2(result);
            return new object[] {
                    retVal};
        }
        
        private void OnGetPromozioniDiUtenteV2Completed(object state) {
            if ((this.GetPromozioniDiUtenteV2Completed != null)) {
                System.ServiceModel.ClientBase<IxtaVo.WCFTEST21.IWcfJalretix>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IxtaVo.WCFTEST21.IWcfJalretix>.InvokeAsyncCompletedEventArgs)(state));
                this.GetPromozioniDiUtenteV2Completed(this, new GetPromozioniDiUtenteV2CompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void GetPromozioniDiUtenteV2Async(int IDUtente, DatiUtente datiUtente) {
            this.GetPromozioniDiUtenteV2Async(IDUtente, datiUtente, null);
        }
        
        public void GetPromozioniDiUtenteV2Async(int IDUtente, DatiUtente datiUtente, object userState) {
            if ((this.onBeginGetPromozioniDiUtenteV2Delegate == null)) {
                this.onBeginGetPromozioniDiUtenteV2Delegate = new BeginOperationDelegate(this.OnBeginGetPromozioniDiUtenteV2);
            }
            if ((this.onEndGetPromozioniDiUtenteV2Delegate == null)) {
                this.onEndGetPromozioniDiUtenteV2Delegate = new EndOperationDelegate(this.OnEndGetPromozioniDiUtenteV2);
            }
            if ((this.onGetPromozioniDiUtenteV2CompletedDelegate == null)) {
                this.onGetPromozioniDiUtenteV2CompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetPromozioniDiUtenteV2Completed);
            }
            base.InvokeAsync(this.onBeginGetPromozioniDiUtenteV2Delegate, new object[] {
                        IDUtente,
                        datiUtente}, this.onEndGetPromozioniDiUtenteV2Delegate, this.onGetPromozioniDiUtenteV2CompletedDelegate, userState);
        }
        
        public EsitoPromozione AttivaPromozione(string Seriale, string Codice, int iIDUtente) {
            return base.Channel.AttivaPromozione(Seriale, Codice, iIDUtente);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginAttivaPromozione(string Seriale, string Codice, int iIDUtente, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginAttivaPromozione(Seriale, Codice, iIDUtente, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public EsitoPromozione EndAttivaPromozione(System.IAsyncResult result) {
            return base.Channel.EndAttivaPromozione(result);
        }
        
        private System.IAsyncResult OnBeginAttivaPromozione(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string Seriale = ((string)(inValues[0]));
            string Codice = ((string)(inValues[1]));
            int iIDUtente = ((int)(inValues[2]));
            return this.BeginAttivaPromozione(Seriale, Codice, iIDUtente, callback, asyncState);
        }
        
        private object[] OnEndAttivaPromozione(System.IAsyncResult result) {
            EsitoPromozione retVal = this.EndAttivaPromozione(result);
            return new object[] {
                    retVal};
        }
        
        private void OnAttivaPromozioneCompleted(object state) {
            if ((this.AttivaPromozioneCompleted != null)) {
                System.ServiceModel.ClientBase<IxtaVo.WCFTEST21.IWcfJalretix>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IxtaVo.WCFTEST21.IWcfJalretix>.InvokeAsyncCompletedEventArgs)(state));
                this.AttivaPromozioneCompleted(this, new AttivaPromozioneCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void AttivaPromozioneAsync(string Seriale, string Codice, int iIDUtente) {
            this.AttivaPromozioneAsync(Seriale, Codice, iIDUtente, null);
        }
        
        public void AttivaPromozioneAsync(string Seriale, string Codice, int iIDUtente, object userState) {
            if ((this.onBeginAttivaPromozioneDelegate == null)) {
                this.onBeginAttivaPromozioneDelegate = new BeginOperationDelegate(this.OnBeginAttivaPromozione);
            }
            if ((this.onEndAttivaPromozioneDelegate == null)) {
                this.onEndAttivaPromozioneDelegate = new EndOperationDelegate(this.OnEndAttivaPromozione);
            }
            if ((this.onAttivaPromozioneCompletedDelegate == null)) {
                this.onAttivaPromozioneCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnAttivaPromozioneCompleted);
            }
            base.InvokeAsync(this.onBeginAttivaPromozioneDelegate, new object[] {
                        Seriale,
                        Codice,
                        iIDUtente}, this.onEndAttivaPromozioneDelegate, this.onAttivaPromozioneCompletedDelegate, userState);
        }
        
        public EsitoPromozione AttivaPromozioneV2(string Seriale, string Codice, int iIDUtente, DatiUtente datiUtente) {
            return base.Channel.AttivaPromozioneV2(Seriale, Codice, iIDUtente, datiUtente);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginAttivaPromozioneV2(string Seriale, string Codice, int iIDUtente, DatiUtente datiUtente, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginAttivaPromozioneV2(Seriale, Codice, iIDUtente, datiUtente, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public EsitoPromozione EndAttivaPromozioneV2(System.IAsyncResult result) {
            return base.Channel.EndAttivaPromozioneV2(result);
        }
        
        private System.IAsyncResult OnBeginAttivaPromozioneV2(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string Seriale = ((string)(inValues[0]));
            string Codice = ((string)(inValues[1]));
            int iIDUtente = ((int)(inValues[2]));
            DatiUtente datiUtente = ((DatiUtente)(inValues[3]));
            return this.BeginAttivaPromozioneV2(Seriale, Codice, iIDUtente, datiUtente, callback, asyncState);
        }
        
        private object[] OnEndAttivaPromozioneV2(System.IAsyncResult result) {
            EsitoPromozione retVal = this.EndAttivaPromozioneV2(result);
            return new object[] {
                    retVal};
        }
        
        private void OnAttivaPromozioneV2Completed(object state) {
            if ((this.AttivaPromozioneV2Completed != null)) {
                System.ServiceModel.ClientBase<IxtaVo.WCFTEST21.IWcfJalretix>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IxtaVo.WCFTEST21.IWcfJalretix>.InvokeAsyncCompletedEventArgs)(state));
                this.AttivaPromozioneV2Completed(this, new AttivaPromozioneV2CompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void AttivaPromozioneV2Async(string Seriale, string Codice, int iIDUtente, DatiUtente datiUtente) {
            this.AttivaPromozioneV2Async(Seriale, Codice, iIDUtente, datiUtente, null);
        }
        
        public void AttivaPromozioneV2Async(string Seriale, string Codice, int iIDUtente, DatiUtente datiUtente, object userState) {
            if ((this.onBeginAttivaPromozioneV2Delegate == null)) {
                this.onBeginAttivaPromozioneV2Delegate = new BeginOperationDelegate(this.OnBeginAttivaPromozioneV2);
            }
            if ((this.onEndAttivaPromozioneV2Delegate == null)) {
                this.onEndAttivaPromozioneV2Delegate = new EndOperationDelegate(this.OnEndAttivaPromozioneV2);
            }
            if ((this.onAttivaPromozioneV2CompletedDelegate == null)) {
                this.onAttivaPromozioneV2CompletedDelegate = new System.Threading.SendOrPostCallback(this.OnAttivaPromozioneV2Completed);
            }
            base.InvokeAsync(this.onBeginAttivaPromozioneV2Delegate, new object[] {
                        Seriale,
                        Codice,
                        iIDUtente,
                        datiUtente}, this.onEndAttivaPromozioneV2Delegate, this.onAttivaPromozioneV2CompletedDelegate, userState);
        }
        
        public EsitoPromozione AttivaPromozioneV3(string Seriale, string Codice, int iIDUtente, DatiUtente datiUtente) {
            return base.Channel.AttivaPromozioneV3(Seriale, Codice, iIDUtente, datiUtente);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginAttivaPromozioneV3(string Seriale, string Codice, int iIDUtente, DatiUtente datiUtente, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginAttivaPromozioneV3(Seriale, Codice, iIDUtente, datiUtente, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public EsitoPromozione EndAttivaPromozioneV3(System.IAsyncResult result) {
            return base.Channel.EndAttivaPromozioneV3(result);
        }
        
        private System.IAsyncResult OnBeginAttivaPromozioneV3(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string Seriale = ((string)(inValues[0]));
            string Codice = ((string)(inValues[1]));
            int iIDUtente = ((int)(inValues[2]));
            DatiUtente datiUtente = ((DatiUtente)(inValues[3]));
            return this.BeginAttivaPromozioneV3(Seriale, Codice, iIDUtente, datiUtente, callback, asyncState);
        }
        
        private object[] OnEndAttivaPromozioneV3(System.IAsyncResult result) {
            EsitoPromozione retVal = this.EndAttivaPromozioneV3(result);
            return new object[] {
                    retVal};
        }
        
        private void OnAttivaPromozioneV3Completed(object state) {
            if ((this.AttivaPromozioneV3Completed != null)) {
                System.ServiceModel.ClientBase<IxtaVo.WCFTEST21.IWcfJalretix>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IxtaVo.WCFTEST21.IWcfJalretix>.InvokeAsyncCompletedEventArgs)(state));
                this.AttivaPromozioneV3Completed(this, new AttivaPromozioneV3CompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void AttivaPromozioneV3Async(string Seriale, string Codice, int iIDUtente, DatiUtente datiUtente) {
            this.AttivaPromozioneV3Async(Seriale, Codice, iIDUtente, datiUtente, null);
        }
        
        public void AttivaPromozioneV3Async(string Seriale, string Codice, int iIDUtente, DatiUtente datiUtente, object userState) {
            if ((this.onBeginAttivaPromozioneV3Delegate == null)) {
                this.onBeginAttivaPromozioneV3Delegate = new BeginOperationDelegate(this.OnBeginAttivaPromozioneV3);
            }
            if ((this.onEndAttivaPromozioneV3Delegate == null)) {
                this.onEndAttivaPromozioneV3Delegate = new EndOperationDelegate(this.OnEndAttivaPromozioneV3);
            }
            if ((this.onAttivaPromozioneV3CompletedDelegate == null)) {
                this.onAttivaPromozioneV3CompletedDelegate = new System.Threading.SendOrPostCallback(this.OnAttivaPromozioneV3Completed);
            }
            base.InvokeAsync(this.onBeginAttivaPromozioneV3Delegate, new object[] {
                        Seriale,
                        Codice,
                        iIDUtente,
                        datiUtente}, this.onEndAttivaPromozioneV3Delegate, this.onAttivaPromozioneV3CompletedDelegate, userState);
        }
        
        public EsitoContr InfoContrassegno(int iIDUtente, DatiUtente datiUtente) {
            return base.Channel.InfoContrassegno(iIDUtente, datiUtente);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginInfoContrassegno(int iIDUtente, DatiUtente datiUtente, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginInfoContrassegno(iIDUtente, datiUtente, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public EsitoContr EndInfoContrassegno(System.IAsyncResult result) {
            return base.Channel.EndInfoContrassegno(result);
        }
        
        private System.IAsyncResult OnBeginInfoContrassegno(object[] inValues, System.AsyncCallback callback, object asyncState) {
            int iIDUtente = ((int)(inValues[0]));
            DatiUtente datiUtente = ((DatiUtente)(inValues[1]));
            return this.BeginInfoContrassegno(iIDUtente, datiUtente, callback, asyncState);
        }
        
        private object[] OnEndInfoContrassegno(System.IAsyncResult result) {
            EsitoContr retVal = this.EndInfoContrassegno(result);
            return new object[] {
                    retVal};
        }
        
        private void OnInfoContrassegnoCompleted(object state) {
            if ((this.InfoContrassegnoCompleted != null)) {
                System.ServiceModel.ClientBase<IxtaVo.WCFTEST21.IWcfJalretix>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IxtaVo.WCFTEST21.IWcfJalretix>.InvokeAsyncCompletedEventArgs)(state));
                this.InfoContrassegnoCompleted(this, new InfoContrassegnoCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void InfoContrassegnoAsync(int iIDUtente, DatiUtente datiUtente) {
            this.InfoContrassegnoAsync(iIDUtente, datiUtente, null);
        }
        
        public void InfoContrassegnoAsync(int iIDUtente, DatiUtente datiUtente, object userState) {
            if ((this.onBeginInfoContrassegnoDelegate == null)) {
                this.onBeginInfoContrassegnoDelegate = new BeginOperationDelegate(this.OnBeginInfoContrassegno);
            }
            if ((this.onEndInfoContrassegnoDelegate == null)) {
                this.onEndInfoContrassegnoDelegate = new EndOperationDelegate(this.OnEndInfoContrassegno);
            }
            if ((this.onInfoContrassegnoCompletedDelegate == null)) {
                this.onInfoContrassegnoCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnInfoContrassegnoCompleted);
            }
            base.InvokeAsync(this.onBeginInfoContrassegnoDelegate, new object[] {
                        iIDUtente,
                        datiUtente}, this.onEndInfoContrassegnoDelegate, this.onInfoContrassegnoCompletedDelegate, userState);
        }
        
        public EsitoConnectFTP RequestConnectFTP(int iIDUtente, DatiUtente datiUtente) {
            return base.Channel.RequestConnectFTP(iIDUtente, datiUtente);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginRequestConnectFTP(int iIDUtente, DatiUtente datiUtente, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginRequestConnectFTP(iIDUtente, datiUtente, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public EsitoConnectFTP EndRequestConnectFTP(System.IAsyncResult result) {
            return base.Channel.EndRequestConnectFTP(result);
        }
        
        private System.IAsyncResult OnBeginRequestConnectFTP(object[] inValues, System.AsyncCallback callback, object asyncState) {
            int iIDUtente = ((int)(inValues[0]));
            DatiUtente datiUtente = ((DatiUtente)(inValues[1]));
            return this.BeginRequestConnectFTP(iIDUtente, datiUtente, callback, asyncState);
        }
        
        private object[] OnEndRequestConnectFTP(System.IAsyncResult result) {
            EsitoConnectFTP retVal = this.EndRequestConnectFTP(result);
            return new object[] {
                    retVal};
        }
        
        private void OnRequestConnectFTPCompleted(object state) {
            if ((this.RequestConnectFTPCompleted != null)) {
                System.ServiceModel.ClientBase<IxtaVo.WCFTEST21.IWcfJalretix>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IxtaVo.WCFTEST21.IWcfJalretix>.InvokeAsyncCompletedEventArgs)(state));
                this.RequestConnectFTPCompleted(this, new RequestConnectFTPCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void RequestConnectFTPAsync(int iIDUtente, DatiUtente datiUtente) {
            this.RequestConnectFTPAsync(iIDUtente, datiUtente, null);
        }
        
        public void RequestConnectFTPAsync(int iIDUtente, DatiUtente datiUtente, object userState) {
            if ((this.onBeginRequestConnectFTPDelegate == null)) {
                this.onBeginRequestConnectFTPDelegate = new BeginOperationDelegate(this.OnBeginRequestConnectFTP);
            }
            if ((this.onEndRequestConnectFTPDelegate == null)) {
                this.onEndRequestConnectFTPDelegate = new EndOperationDelegate(this.OnEndRequestConnectFTP);
            }
            if ((this.onRequestConnectFTPCompletedDelegate == null)) {
                this.onRequestConnectFTPCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnRequestConnectFTPCompleted);
            }
            base.InvokeAsync(this.onBeginRequestConnectFTPDelegate, new object[] {
                        iIDUtente,
                        datiUtente}, this.onEndRequestConnectFTPDelegate, this.onRequestConnectFTPCompletedDelegate, userState);
        }
        
        public EsitoSendIDPhoto GetIDPhotoPy(int iIDUtente, DatiUtente datiUtente, SendIDPhoto datiPhoto) {
            return base.Channel.GetIDPhotoPy(iIDUtente, datiUtente, datiPhoto);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetIDPhotoPy(int iIDUtente, DatiUtente datiUtente, SendIDPhoto datiPhoto, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetIDPhotoPy(iIDUtente, datiUtente, datiPhoto, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public EsitoSendIDPhoto EndGetIDPhotoPy(System.IAsyncResult result) {
            return base.Channel.EndGetIDPhotoPy(result);
        }
        
        private System.IAsyncResult OnBeginGetIDPhotoPy(object[] inValues, System.AsyncCallback callback, object asyncState) {
            int iIDUtente = ((int)(inValues[0]));
            DatiUtente datiUtente = ((DatiUtente)(inValues[1]));
            SendIDPhoto datiPhoto = ((SendIDPhoto)(inValues[2]));
            return this.BeginGetIDPhotoPy(iIDUtente, datiUtente, datiPhoto, callback, asyncState);
        }
        
        private object[] OnEndGetIDPhotoPy(System.IAsyncResult result) {
            EsitoSendIDPhoto retVal = this.EndGetIDPhotoPy(result);
            return new object[] {
                    retVal};
        }
        
        private void OnGetIDPhotoPyCompleted(object state) {
            if ((this.GetIDPhotoPyCompleted != null)) {
                System.ServiceModel.ClientBase<IxtaVo.WCFTEST21.IWcfJalretix>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IxtaVo.WCFTEST21.IWcfJalretix>.InvokeAsyncCompletedEventArgs)(state));
                this.GetIDPhotoPyCompleted(this, new GetIDPhotoPyCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void GetIDPhotoPyAsync(int iIDUtente, DatiUtente datiUtente, SendIDPhoto datiPhoto) {
            this.GetIDPhotoPyAsync(iIDUtente, datiUtente, datiPhoto, null);
        }
        
        public void GetIDPhotoPyAsync(int iIDUtente, DatiUtente datiUtente, SendIDPhoto datiPhoto, object userState) {
            if ((this.onBeginGetIDPhotoPyDelegate == null)) {
                this.onBeginGetIDPhotoPyDelegate = new BeginOperationDelegate(this.OnBeginGetIDPhotoPy);
            }
            if ((this.onEndGetIDPhotoPyDelegate == null)) {
                this.onEndGetIDPhotoPyDelegate = new EndOperationDelegate(this.OnEndGetIDPhotoPy);
            }
            if ((this.onGetIDPhotoPyCompletedDelegate == null)) {
                this.onGetIDPhotoPyCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetIDPhotoPyCompleted);
            }
            base.InvokeAsync(this.onBeginGetIDPhotoPyDelegate, new object[] {
                        iIDUtente,
                        datiUtente,
                        datiPhoto}, this.onEndGetIDPhotoPyDelegate, this.onGetIDPhotoPyCompletedDelegate, userState);
        }
        
        public int FotoExistDB(int iIDUtente, DatiUtente datiUtente, SendIDPhoto datiPhoto) {
            return base.Channel.FotoExistDB(iIDUtente, datiUtente, datiPhoto);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginFotoExistDB(int iIDUtente, DatiUtente datiUtente, SendIDPhoto datiPhoto, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginFotoExistDB(iIDUtente, datiUtente, datiPhoto, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public int EndFotoExistDB(System.IAsyncResult result) {
            return base.Channel.EndFotoExistDB(result);
        }
        
        private System.IAsyncResult OnBeginFotoExistDB(object[] inValues, System.AsyncCallback callback, object asyncState) {
            int iIDUtente = ((int)(inValues[0]));
            DatiUtente datiUtente = ((DatiUtente)(inValues[1]));
            SendIDPhoto datiPhoto = ((SendIDPhoto)(inValues[2]));
            return this.BeginFotoExistDB(iIDUtente, datiUtente, datiPhoto, callback, asyncState);
        }
        
        private object[] OnEndFotoExistDB(System.IAsyncResult result) {
            int retVal = this.EndFotoExistDB(result);
            return new object[] {
                    retVal};
        }
        
        private void OnFotoExistDBCompleted(object state) {
            if ((this.FotoExistDBCompleted != null)) {
                System.ServiceModel.ClientBase<IxtaVo.WCFTEST21.IWcfJalretix>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IxtaVo.WCFTEST21.IWcfJalretix>.InvokeAsyncCompletedEventArgs)(state));
                this.FotoExistDBCompleted(this, new FotoExistDBCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void FotoExistDBAsync(int iIDUtente, DatiUtente datiUtente, SendIDPhoto datiPhoto) {
            this.FotoExistDBAsync(iIDUtente, datiUtente, datiPhoto, null);
        }
        
        public void FotoExistDBAsync(int iIDUtente, DatiUtente datiUtente, SendIDPhoto datiPhoto, object userState) {
            if ((this.onBeginFotoExistDBDelegate == null)) {
                this.onBeginFotoExistDBDelegate = new BeginOperationDelegate(this.OnBeginFotoExistDB);
            }
            if ((this.onEndFotoExistDBDelegate == null)) {
                this.onEndFotoExistDBDelegate = new EndOperationDelegate(this.OnEndFotoExistDB);
            }
            if ((this.onFotoExistDBCompletedDelegate == null)) {
                this.onFotoExistDBCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnFotoExistDBCompleted);
            }
            base.InvokeAsync(this.onBeginFotoExistDBDelegate, new object[] {
                        iIDUtente,
                        datiUtente,
                        datiPhoto}, this.onEndFotoExistDBDelegate, this.onFotoExistDBCompletedDelegate, userState);
        }
        
        public int ChiudiInvioFileFTP(int iIDUtente, DatiUtente datiUtente, SendIDPhoto datiPhoto) {
            return base.Channel.ChiudiInvioFileFTP(iIDUtente, datiUtente, datiPhoto);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginChiudiInvioFileFTP(int iIDUtente, DatiUtente datiUtente, SendIDPhoto datiPhoto, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginChiudiInvioFileFTP(iIDUtente, datiUtente, datiPhoto, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public int EndChiudiInvioFileFTP(System.IAsyncResult result) {
            return base.Channel.EndChiudiInvioFileFTP(result);
        }
        
        private System.IAsyncResult OnBeginChiudiInvioFileFTP(object[] inValues, System.AsyncCallback callback, object asyncState) {
            int iIDUtente = ((int)(inValues[0]));
            DatiUtente datiUtente = ((DatiUtente)(inValues[1]));
            SendIDPhoto datiPhoto = ((SendIDPhoto)(inValues[2]));
            return this.BeginChiudiInvioFileFTP(iIDUtente, datiUtente, datiPhoto, callback, asyncState);
        }
        
        private object[] OnEndChiudiInvioFileFTP(System.IAsyncResult result) {
            int retVal = this.EndChiudiInvioFileFTP(result);
            return new object[] {
                    retVal};
        }
        
        private void OnChiudiInvioFileFTPCompleted(object state) {
            if ((this.ChiudiInvioFileFTPCompleted != null)) {
                System.ServiceModel.ClientBase<IxtaVo.WCFTEST21.IWcfJalretix>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IxtaVo.WCFTEST21.IWcfJalretix>.InvokeAsyncCompletedEventArgs)(state));
                this.ChiudiInvioFileFTPCompleted(this, new ChiudiInvioFileFTPCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void ChiudiInvioFileFTPAsync(int iIDUtente, DatiUtente datiUtente, SendIDPhoto datiPhoto) {
            this.ChiudiInvioFileFTPAsync(iIDUtente, datiUtente, datiPhoto, null);
        }
        
        public void ChiudiInvioFileFTPAsync(int iIDUtente, DatiUtente datiUtente, SendIDPhoto datiPhoto, object userState) {
            if ((this.onBeginChiudiInvioFileFTPDelegate == null)) {
                this.onBeginChiudiInvioFileFTPDelegate = new BeginOperationDelegate(this.OnBeginChiudiInvioFileFTP);
            }
            if ((this.onEndChiudiInvioFileFTPDelegate == null)) {
                this.onEndChiudiInvioFileFTPDelegate = new EndOperationDelegate(this.OnEndChiudiInvioFileFTP);
            }
            if ((this.onChiudiInvioFileFTPCompletedDelegate == null)) {
                this.onChiudiInvioFileFTPCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnChiudiInvioFileFTPCompleted);
            }
            base.InvokeAsync(this.onBeginChiudiInvioFileFTPDelegate, new object[] {
                        iIDUtente,
                        datiUtente,
                        datiPhoto}, this.onEndChiudiInvioFileFTPDelegate, this.onChiudiInvioFileFTPCompletedDelegate, userState);
        }
        
        public ElencoCheckFormato[] CheckFormatiAttivi(int iIDUtente, DatiUtente datiUtente, ElencoCheckFormato[] myCheckList) {
            return base.Channel.CheckFormatiAttivi(iIDUtente, datiUtente, myCheckList);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginCheckFormatiAttivi(int iIDUtente, DatiUtente datiUtente, ElencoCheckFormato[] myCheckList, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginCheckFormatiAttivi(iIDUtente, datiUtente, myCheckList, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public ElencoCheckFormato[] EndCheckFormatiAttivi(System.IAsyncResult result) {
            return base.Channel.EndCheckFormatiAttivi(result);
        }
        
        private System.IAsyncResult OnBeginCheckFormatiAttivi(object[] inValues, System.AsyncCallback callback, object asyncState) {
            int iIDUtente = ((int)(inValues[0]));
            DatiUtente datiUtente = ((DatiUtente)(inValues[1]));
            ElencoCheckFormato[] myCheckList = ((ElencoCheckFormato[])(inValues[2]));
            return this.BeginCheckFormatiAttivi(iIDUtente, datiUtente, myCheckList, callback, asyncState);
        }
        
        private object[] OnEndCheckFormatiAttivi(System.IAsyncResult result) {
            ElencoCheckFormato[] retVal = this.EndCheckFormatiAttivi(result);
            return new object[] {
                    retVal};
        }
        
        private void OnCheckFormatiAttiviCompleted(object state) {
            if ((this.CheckFormatiAttiviCompleted != null)) {
                System.ServiceModel.ClientBase<IxtaVo.WCFTEST21.IWcfJalretix>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IxtaVo.WCFTEST21.IWcfJalretix>.InvokeAsyncCompletedEventArgs)(state));
                this.CheckFormatiAttiviCompleted(this, new CheckFormatiAttiviCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void CheckFormatiAttiviAsync(int iIDUtente, DatiUtente datiUtente, ElencoCheckFormato[] myCheckList) {
            this.CheckFormatiAttiviAsync(iIDUtente, datiUtente, myCheckList, null);
        }
        
        public void CheckFormatiAttiviAsync(int iIDUtente, DatiUtente datiUtente, ElencoCheckFormato[] myCheckList, object userState) {
            if ((this.onBeginCheckFormatiAttiviDelegate == null)) {
                this.onBeginCheckFormatiAttiviDelegate = new BeginOperationDelegate(this.OnBeginCheckFormatiAttivi);
            }
            if ((this.onEndCheckFormatiAttiviDelegate == null)) {
                this.onEndCheckFormatiAttiviDelegate = new EndOperationDelegate(this.OnEndCheckFormatiAttivi);
            }
            if ((this.onCheckFormatiAttiviCompletedDelegate == null)) {
                this.onCheckFormatiAttiviCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnCheckFormatiAttiviCompleted);
            }
            base.InvokeAsync(this.onBeginCheckFormatiAttiviDelegate, new object[] {
                        iIDUtente,
                        datiUtente,
                        myCheckList}, this.onEndCheckFormatiAttiviDelegate, this.onCheckFormatiAttiviCompletedDelegate, userState);
        }
        
        public DatiEvento[] GetListaEventi(int iIDUtente, DatiUtente datiUtente, bool bPartyPix) {
            return base.Channel.GetListaEventi(iIDUtente, datiUtente, bPartyPix);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetListaEventi(int iIDUtente, DatiUtente datiUtente, bool bPartyPix, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetListaEventi(iIDUtente, datiUtente, bPartyPix, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public DatiEvento[] EndGetListaEventi(System.IAsyncResult result) {
            return base.Channel.EndGetListaEventi(result);
        }
        
        private System.IAsyncResult OnBeginGetListaEventi(object[] inValues, System.AsyncCallback callback, object asyncState) {
            int iIDUtente = ((int)(inValues[0]));
            DatiUtente datiUtente = ((DatiUtente)(inValues[1]));
            bool bPartyPix = ((bool)(inValues[2]));
            return this.BeginGetListaEventi(iIDUtente, datiUtente, bPartyPix, callback, asyncState);
        }
        
        private object[] OnEndGetListaEventi(System.IAsyncResult result) {
            DatiEvento[] retVal = this.EndGetListaEventi(result);
            return new object[] {
                    retVal};
        }
        
        private void OnGetListaEventiCompleted(object state) {
            if ((this.GetListaEventiCompleted != null)) {
                System.ServiceModel.ClientBase<IxtaVo.WCFTEST21.IWcfJalretix>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IxtaVo.WCFTEST21.IWcfJalretix>.InvokeAsyncCompletedEventArgs)(state));
                this.GetListaEventiCompleted(this, new GetListaEventiCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void GetListaEventiAsync(int iIDUtente, DatiUtente datiUtente, bool bPartyPix) {
            this.GetListaEventiAsync(iIDUtente, datiUtente, bPartyPix, null);
        }
        
        public void GetListaEventiAsync(int iIDUtente, DatiUtente datiUtente, bool bPartyPix, object userState) {
            if ((this.onBeginGetListaEventiDelegate == null)) {
                this.onBeginGetListaEventiDelegate = new BeginOperationDelegate(this.OnBeginGetListaEventi);
            }
            if ((this.onEndGetListaEventiDelegate == null)) {
                this.onEndGetListaEventiDelegate = new EndOperationDelegate(this.OnEndGetListaEventi);
            }
            if ((this.onGetListaEventiCompletedDelegate == null)) {
                this.onGetListaEventiCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetListaEventiCompleted);
            }
            base.InvokeAsync(this.onBeginGetListaEventiDelegate, new object[] {
                        iIDUtente,
                        datiUtente,
                        bPartyPix}, this.onEndGetListaEventiDelegate, this.onGetListaEventiCompletedDelegate, userState);
        }
        
        public IDFotoAlbum[] GetListaIDFoto(int iIDUtente, DatiUtente datiUtente, int iIDAlbum) {
            return base.Channel.GetListaIDFoto(iIDUtente, datiUtente, iIDAlbum);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetListaIDFoto(int iIDUtente, DatiUtente datiUtente, int iIDAlbum, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetListaIDFoto(iIDUtente, datiUtente, iIDAlbum, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public IDFotoAlbum[] EndGetListaIDFoto(System.IAsyncResult result) {
            return base.Channel.EndGetListaIDFoto(result);
        }
        
        private System.IAsyncResult OnBeginGetListaIDFoto(object[] inValues, System.AsyncCallback callback, object asyncState) {
            int iIDUtente = ((int)(inValues[0]));
            DatiUtente datiUtente = ((DatiUtente)(inValues[1]));
            int iIDAlbum = ((int)(inValues[2]));
            return this.BeginGetListaIDFoto(iIDUtente, datiUtente, iIDAlbum, callback, asyncState);
        }
        
        private object[] OnEndGetListaIDFoto(System.IAsyncResult result) {
            IDFotoAlbum[] retVal = this.EndGetListaIDFoto(result);
            return new object[] {
                    retVal};
        }
        
        private void OnGetListaIDFotoCompleted(object state) {
            if ((this.GetListaIDFotoCompleted != null)) {
                System.ServiceModel.ClientBase<IxtaVo.WCFTEST21.IWcfJalretix>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IxtaVo.WCFTEST21.IWcfJalretix>.InvokeAsyncCompletedEventArgs)(state));
                this.GetListaIDFotoCompleted(this, new GetListaIDFotoCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void GetListaIDFotoAsync(int iIDUtente, DatiUtente datiUtente, int iIDAlbum) {
            this.GetListaIDFotoAsync(iIDUtente, datiUtente, iIDAlbum, null);
        }
        
        public void GetListaIDFotoAsync(int iIDUtente, DatiUtente datiUtente, int iIDAlbum, object userState) {
            if ((this.onBeginGetListaIDFotoDelegate == null)) {
                this.onBeginGetListaIDFotoDelegate = new BeginOperationDelegate(this.OnBeginGetListaIDFoto);
            }
            if ((this.onEndGetListaIDFotoDelegate == null)) {
                this.onEndGetListaIDFotoDelegate = new EndOperationDelegate(this.OnEndGetListaIDFoto);
            }
            if ((this.onGetListaIDFotoCompletedDelegate == null)) {
                this.onGetListaIDFotoCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetListaIDFotoCompleted);
            }
            base.InvokeAsync(this.onBeginGetListaIDFotoDelegate, new object[] {
                        iIDUtente,
                        datiUtente,
                        iIDAlbum}, this.onEndGetListaIDFotoDelegate, this.onGetListaIDFotoCompletedDelegate, userState);
        }
        
        public string VersioneWCF() {
            return base.Channel.VersioneWCF();
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginVersioneWCF(System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginVersioneWCF(callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public string EndVersioneWCF(System.IAsyncResult result) {
            return base.Channel.EndVersioneWCF(result);
        }
        
        private System.IAsyncResult OnBeginVersioneWCF(object[] inValues, System.AsyncCallback callback, object asyncState) {
            return this.BeginVersioneWCF(callback, asyncState);
        }
        
        private object[] OnEndVersioneWCF(System.IAsyncResult result) {
            string retVal = this.EndVersioneWCF(result);
            return new object[] {
                    retVal};
        }
        
        private void OnVersioneWCFCompleted(object state) {
            if ((this.VersioneWCFCompleted != null)) {
                System.ServiceModel.ClientBase<IxtaVo.WCFTEST21.IWcfJalretix>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IxtaVo.WCFTEST21.IWcfJalretix>.InvokeAsyncCompletedEventArgs)(state));
                this.VersioneWCFCompleted(this, new VersioneWCFCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void VersioneWCFAsync() {
            this.VersioneWCFAsync(null);
        }
        
        public void VersioneWCFAsync(object userState) {
            if ((this.onBeginVersioneWCFDelegate == null)) {
                this.onBeginVersioneWCFDelegate = new BeginOperationDelegate(this.OnBeginVersioneWCF);
            }
            if ((this.onEndVersioneWCFDelegate == null)) {
                this.onEndVersioneWCFDelegate = new EndOperationDelegate(this.OnEndVersioneWCF);
            }
            if ((this.onVersioneWCFCompletedDelegate == null)) {
                this.onVersioneWCFCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnVersioneWCFCompleted);
            }
            base.InvokeAsync(this.onBeginVersioneWCFDelegate, null, this.onEndVersioneWCFDelegate, this.onVersioneWCFCompletedDelegate, userState);
        }
        
        public EsitoInfo UpdateFotoDettOrdine(int iIDUtente, DatiUtente datiUtente, int iIDOrdine, int iIDettOrdine, bool bPulisciSubDett, ElencoSubDettOrdine[] myListFofo, EsitoInfoDettOrdine MyEsitoDettInfo) {
            return base.Channel.UpdateFotoDettOrdine(iIDUtente, datiUtente, iIDOrdine, iIDettOrdine, bPulisciSubDett, myListFofo, MyEsitoDettInfo);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginUpdateFotoDettOrdine(int iIDUtente, DatiUtente datiUtente, int iIDOrdine, int iIDettOrdine, bool bPulisciSubDett, ElencoSubDettOrdine[] myListFofo, EsitoInfoDettOrdine MyEsitoDettInfo, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginUpdateFotoDettOrdine(iIDUtente, datiUtente, iIDOrdine, iIDettOrdine, bPulisciSubDett, myListFofo, MyEsitoDettInfo, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public EsitoInfo EndUpdateFotoDettOrdine(System.IAsyncResult result) {
            return base.Channel.EndUpdateFotoDettOrdine(result);
        }
        
        private System.IAsyncResult OnBeginUpdateFotoDettOrdine(object[] inValues, System.AsyncCallback callback, object asyncState) {
            int iIDUtente = ((int)(inValues[0]));
            DatiUtente datiUtente = ((DatiUtente)(inValues[1]));
            int iIDOrdine = ((int)(inValues[2]));
            int iIDettOrdine = ((int)(inValues[3]));
            bool bPulisciSubDett = ((bool)(inValues[4]));
            ElencoSubDettOrdine[] myListFofo = ((ElencoSubDettOrdine[])(inValues[5]));
            EsitoInfoDettOrdine MyEsitoDettInfo = ((EsitoInfoDettOrdine)(inValues[6]));
            return this.BeginUpdateFotoDettOrdine(iIDUtente, datiUtente, iIDOrdine, iIDettOrdine, bPulisciSubDett, myListFofo, MyEsitoDettInfo, callback, asyncState);
        }
        
        private object[] OnEndUpdateFotoDettOrdine(System.IAsyncResult result) {
            EsitoInfo retVal = this.EndUpdateFotoDettOrdine(result);
            return new object[] {
                    retVal};
        }
        
        private void OnUpdateFotoDettOrdineCompleted(object state) {
            if ((this.UpdateFotoDettOrdineCompleted != null)) {
                System.ServiceModel.ClientBase<IxtaVo.WCFTEST21.IWcfJalretix>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IxtaVo.WCFTEST21.IWcfJalretix>.InvokeAsyncCompletedEventArgs)(state));
                this.UpdateFotoDettOrdineCompleted(this, new UpdateFotoDettOrdineCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void UpdateFotoDettOrdineAsync(int iIDUtente, DatiUtente datiUtente, int iIDOrdine, int iIDettOrdine, bool bPulisciSubDett, ElencoSubDettOrdine[] myListFofo, EsitoInfoDettOrdine MyEsitoDettInfo) {
            this.UpdateFotoDettOrdineAsync(iIDUtente, datiUtente, iIDOrdine, iIDettOrdine, bPulisciSubDett, myListFofo, MyEsitoDettInfo, null);
        }
        
        public void UpdateFotoDettOrdineAsync(int iIDUtente, DatiUtente datiUtente, int iIDOrdine, int iIDettOrdine, bool bPulisciSubDett, ElencoSubDettOrdine[] myListFofo, EsitoInfoDettOrdine MyEsitoDettInfo, object userState) {
            if ((this.onBeginUpdateFotoDettOrdineDelegate == null)) {
                this.onBeginUpdateFotoDettOrdineDelegate = new BeginOperationDelegate(this.OnBeginUpdateFotoDettOrdine);
            }
            if ((this.onEndUpdateFotoDettOrdineDelegate == null)) {
                this.onEndUpdateFotoDettOrdineDelegate = new EndOperationDelegate(this.OnEndUpdateFotoDettOrdine);
            }
            if ((this.onUpdateFotoDettOrdineCompletedDelegate == null)) {
                this.onUpdateFotoDettOrdineCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnUpdateFotoDettOrdineCompleted);
            }
            base.InvokeAsync(this.onBeginUpdateFotoDettOrdineDelegate, new object[] {
                        iIDUtente,
                        datiUtente,
                        iIDOrdine,
                        iIDettOrdine,
                        bPulisciSubDett,
                        myListFofo,
                        MyEsitoDettInfo}, this.onEndUpdateFotoDettOrdineDelegate, this.onUpdateFotoDettOrdineCompletedDelegate, userState);
        }
        
        public ElencoSubDettOrdine[] GetListSubDettOrdine(int iIDUtente, DatiUtente datiUtente, int iIDOrdine, int iIDettOrdine) {
            return base.Channel.GetListSubDettOrdine(iIDUtente, datiUtente, iIDOrdine, iIDettOrdine);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetListSubDettOrdine(int iIDUtente, DatiUtente datiUtente, int iIDOrdine, int iIDettOrdine, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetListSubDettOrdine(iIDUtente, datiUtente, iIDOrdine, iIDettOrdine, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public ElencoSubDettOrdine[] EndGetListSubDettOrdine(System.IAsyncResult result) {
            return base.Channel.EndGetListSubDettOrdine(result);
        }
        
        private System.IAsyncResult OnBeginGetListSubDettOrdine(object[] inValues, System.AsyncCallback callback, object asyncState) {
            int iIDUtente = ((int)(inValues[0]));
            DatiUtente datiUtente = ((DatiUtente)(inValues[1]));
            int iIDOrdine = ((int)(inValues[2]));
            int iIDettOrdine = ((int)(inValues[3]));
            return this.BeginGetListSubDettOrdine(iIDUtente, datiUtente, iIDOrdine, iIDettOrdine, callback, asyncState);
        }
        
        private object[] OnEndGetListSubDettOrdine(System.IAsyncResult result) {
            ElencoSubDettOrdine[] retVal = this.EndGetListSubDettOrdine(result);
            return new object[] {
                    retVal};
        }
        
        private void OnGetListSubDettOrdineCompleted(object state) {
            if ((this.GetListSubDettOrdineCompleted != null)) {
                System.ServiceModel.ClientBase<IxtaVo.WCFTEST21.IWcfJalretix>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IxtaVo.WCFTEST21.IWcfJalretix>.InvokeAsyncCompletedEventArgs)(state));
                this.GetListSubDettOrdineCompleted(this, new GetListSubDettOrdineCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void GetListSubDettOrdineAsync(int iIDUtente, DatiUtente datiUtente, int iIDOrdine, int iIDettOrdine) {
            this.GetListSubDettOrdineAsync(iIDUtente, datiUtente, iIDOrdine, iIDettOrdine, null);
        }
        
        public void GetListSubDettOrdineAsync(int iIDUtente, DatiUtente datiUtente, int iIDOrdine, int iIDettOrdine, object userState) {
            if ((this.onBeginGetListSubDettOrdineDelegate == null)) {
                this.onBeginGetListSubDettOrdineDelegate = new BeginOperationDelegate(this.OnBeginGetListSubDettOrdine);
            }
            if ((this.onEndGetListSubDettOrdineDelegate == null)) {
                this.onEndGetListSubDettOrdineDelegate = new EndOperationDelegate(this.OnEndGetListSubDettOrdine);
            }
            if ((this.onGetListSubDettOrdineCompletedDelegate == null)) {
                this.onGetListSubDettOrdineCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetListSubDettOrdineCompleted);
            }
            base.InvokeAsync(this.onBeginGetListSubDettOrdineDelegate, new object[] {
                        iIDUtente,
                        datiUtente,
                        iIDOrdine,
                        iIDettOrdine}, this.onEndGetListSubDettOrdineDelegate, this.onGetListSubDettOrdineCompletedDelegate, userState);
        }
        
        public int CancellaSubDettOrdine(int iIDUtente, DatiUtente datiUtente, int iIDOrdine, int iIDettOrdine) {
            return base.Channel.CancellaSubDettOrdine(iIDUtente, datiUtente, iIDOrdine, iIDettOrdine);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginCancellaSubDettOrdine(int iIDUtente, DatiUtente datiUtente, int iIDOrdine, int iIDettOrdine, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginCancellaSubDettOrdine(iIDUtente, datiUtente, iIDOrdine, iIDettOrdine, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public int EndCancellaSubDettOrdine(System.IAsyncResult result) {
            return base.Channel.EndCancellaSubDettOrdine(result);
        }
        
        private System.IAsyncResult OnBeginCancellaSubDettOrdine(object[] inValues, System.AsyncCallback callback, object asyncState) {
            int iIDUtente = ((int)(inValues[0]));
            DatiUtente datiUtente = ((DatiUtente)(inValues[1]));
            int iIDOrdine = ((int)(inValues[2]));
            int iIDettOrdine = ((int)(inValues[3]));
            return this.BeginCancellaSubDettOrdine(iIDUtente, datiUtente, iIDOrdine, iIDettOrdine, callback, asyncState);
        }
        
        private object[] OnEndCancellaSubDettOrdine(System.IAsyncResult result) {
            int retVal = this.EndCancellaSubDettOrdine(result);
            return new object[] {
                    retVal};
        }
        
        private void OnCancellaSubDettOrdineCompleted(object state) {
            if ((this.CancellaSubDettOrdineCompleted != null)) {
                System.ServiceModel.ClientBase<IxtaVo.WCFTEST21.IWcfJalretix>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IxtaVo.WCFTEST21.IWcfJalretix>.InvokeAsyncCompletedEventArgs)(state));
                this.CancellaSubDettOrdineCompleted(this, new CancellaSubDettOrdineCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void CancellaSubDettOrdineAsync(int iIDUtente, DatiUtente datiUtente, int iIDOrdine, int iIDettOrdine) {
            this.CancellaSubDettOrdineAsync(iIDUtente, datiUtente, iIDOrdine, iIDettOrdine, null);
        }
        
        public void CancellaSubDettOrdineAsync(int iIDUtente, DatiUtente datiUtente, int iIDOrdine, int iIDettOrdine, object userState) {
            if ((this.onBeginCancellaSubDettOrdineDelegate == null)) {
                this.onBeginCancellaSubDettOrdineDelegate = new BeginOperationDelegate(this.OnBeginCancellaSubDettOrdine);
            }
            if ((this.onEndCancellaSubDettOrdineDelegate == null)) {
                this.onEndCancellaSubDettOrdineDelegate = new EndOperationDelegate(this.OnEndCancellaSubDettOrdine);
            }
            if ((this.onCancellaSubDettOrdineCompletedDelegate == null)) {
                this.onCancellaSubDettOrdineCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnCancellaSubDettOrdineCompleted);
            }
            base.InvokeAsync(this.onBeginCancellaSubDettOrdineDelegate, new object[] {
                        iIDUtente,
                        datiUtente,
                        iIDOrdine,
                        iIDettOrdine}, this.onEndCancellaSubDettOrdineDelegate, this.onCancellaSubDettOrdineCompletedDelegate, userState);
        }
        
        public EsitoInfoDettOrdine GetInfoDettOrdine(int iIDUtente, DatiUtente datiUtente, int iIDOrdine, int iIDettOrdine) {
            return base.Channel.GetInfoDettOrdine(iIDUtente, datiUtente, iIDOrdine, iIDettOrdine);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetInfoDettOrdine(int iIDUtente, DatiUtente datiUtente, int iIDOrdine, int iIDettOrdine, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetInfoDettOrdine(iIDUtente, datiUtente, iIDOrdine, iIDettOrdine, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public EsitoInfoDettOrdine EndGetInfoDettOrdine(System.IAsyncResult result) {
            return base.Channel.EndGetInfoDettOrdine(result);
        }
        
        private System.IAsyncResult OnBeginGetInfoDettOrdine(object[] inValues, System.AsyncCallback callback, object asyncState) {
            int iIDUtente = ((int)(inValues[0]));
            DatiUtente datiUtente = ((DatiUtente)(inValues[1]));
            int iIDOrdine = ((int)(inValues[2]));
            int iIDettOrdine = ((int)(inValues[3]));
            return this.BeginGetInfoDettOrdine(iIDUtente, datiUtente, iIDOrdine, iIDettOrdine, callback, asyncState);
        }
        
        private object[] OnEndGetInfoDettOrdine(System.IAsyncResult result) {
            EsitoInfoDettOrdine retVal = this.EndGetInfoDettOrdine(result);
            return new object[] {
                    retVal};
        }
        
        private void OnGetInfoDettOrdineCompleted(object state) {
            if ((this.GetInfoDettOrdineCompleted != null)) {
                System.ServiceModel.ClientBase<IxtaVo.WCFTEST21.IWcfJalretix>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IxtaVo.WCFTEST21.IWcfJalretix>.InvokeAsyncCompletedEventArgs)(state));
                this.GetInfoDettOrdineCompleted(this, new GetInfoDettOrdineCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void GetInfoDettOrdineAsync(int iIDUtente, DatiUtente datiUtente, int iIDOrdine, int iIDettOrdine) {
            this.GetInfoDettOrdineAsync(iIDUtente, datiUtente, iIDOrdine, iIDettOrdine, null);
        }
        
        public void GetInfoDettOrdineAsync(int iIDUtente, DatiUtente datiUtente, int iIDOrdine, int iIDettOrdine, object userState) {
            if ((this.onBeginGetInfoDettOrdineDelegate == null)) {
                this.onBeginGetInfoDettOrdineDelegate = new BeginOperationDelegate(this.OnBeginGetInfoDettOrdine);
            }
            if ((this.onEndGetInfoDettOrdineDelegate == null)) {
                this.onEndGetInfoDettOrdineDelegate = new EndOperationDelegate(this.OnEndGetInfoDettOrdine);
            }
            if ((this.onGetInfoDettOrdineCompletedDelegate == null)) {
                this.onGetInfoDettOrdineCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetInfoDettOrdineCompleted);
            }
            base.InvokeAsync(this.onBeginGetInfoDettOrdineDelegate, new object[] {
                        iIDUtente,
                        datiUtente,
                        iIDOrdine,
                        iIDettOrdine}, this.onEndGetInfoDettOrdineDelegate, this.onGetInfoDettOrdineCompletedDelegate, userState);
        }
        
        public EsitoInfo UpdateDatiUtente(int iIDUtente, DatiUtente datiUtente, AuthInfo datiUtenteUpdate) {
            return base.Channel.UpdateDatiUtente(iIDUtente, datiUtente, datiUtenteUpdate);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginUpdateDatiUtente(int iIDUtente, DatiUtente datiUtente, AuthInfo datiUtenteUpdate, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginUpdateDatiUtente(iIDUtente, datiUtente, datiUtenteUpdate, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public EsitoInfo EndUpdateDatiUtente(System.IAsyncResult result) {
            return base.Channel.EndUpdateDatiUtente(result);
        }
        
        private System.IAsyncResult OnBeginUpdateDatiUtente(object[] inValues, System.AsyncCallback callback, object asyncState) {
            int iIDUtente = ((int)(inValues[0]));
            DatiUtente datiUtente = ((DatiUtente)(inValues[1]));
            AuthInfo datiUtenteUpdate = ((AuthInfo)(inValues[2]));
            return this.BeginUpdateDatiUtente(iIDUtente, datiUtente, datiUtenteUpdate, callback, asyncState);
        }
        
        private object[] OnEndUpdateDatiUtente(System.IAsyncResult result) {
            EsitoInfo retVal = this.EndUpdateDatiUtente(result);
            return new object[] {
                    retVal};
        }
        
        private void OnUpdateDatiUtenteCompleted(object state) {
            if ((this.UpdateDatiUtenteCompleted != null)) {
                System.ServiceModel.ClientBase<IxtaVo.WCFTEST21.IWcfJalretix>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IxtaVo.WCFTEST21.IWcfJalretix>.InvokeAsyncCompletedEventArgs)(state));
                this.UpdateDatiUtenteCompleted(this, new UpdateDatiUtenteCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void UpdateDatiUtenteAsync(int iIDUtente, DatiUtente datiUtente, AuthInfo datiUtenteUpdate) {
            this.UpdateDatiUtenteAsync(iIDUtente, datiUtente, datiUtenteUpdate, null);
        }
        
        public void UpdateDatiUtenteAsync(int iIDUtente, DatiUtente datiUtente, AuthInfo datiUtenteUpdate, object userState) {
            if ((this.onBeginUpdateDatiUtenteDelegate == null)) {
                this.onBeginUpdateDatiUtenteDelegate = new BeginOperationDelegate(this.OnBeginUpdateDatiUtente);
            }
            if ((this.onEndUpdateDatiUtenteDelegate == null)) {
                this.onEndUpdateDatiUtenteDelegate = new EndOperationDelegate(this.OnEndUpdateDatiUtente);
            }
            if ((this.onUpdateDatiUtenteCompletedDelegate == null)) {
                this.onUpdateDatiUtenteCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnUpdateDatiUtenteCompleted);
            }
            base.InvokeAsync(this.onBeginUpdateDatiUtenteDelegate, new object[] {
                        iIDUtente,
                        datiUtente,
                        datiUtenteUpdate}, this.onEndUpdateDatiUtenteDelegate, this.onUpdateDatiUtenteCompletedDelegate, userState);
        }
        
        public Notifica[] GetNotificheUtente(int iIDUtente, DatiUtente datiUtente) {
            return base.Channel.GetNotificheUtente(iIDUtente, datiUtente);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetNotificheUtente(int iIDUtente, DatiUtente datiUtente, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetNotificheUtente(iIDUtente, datiUtente, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public Notifica[] EndGetNotificheUtente(System.IAsyncResult result) {
            return base.Channel.EndGetNotificheUtente(result);
        }
        
        private System.IAsyncResult OnBeginGetNotificheUtente(object[] inValues, System.AsyncCallback callback, object asyncState) {
            int iIDUtente = ((int)(inValues[0]));
            DatiUtente datiUtente = ((DatiUtente)(inValues[1]));
            return this.BeginGetNotificheUtente(iIDUtente, datiUtente, callback, asyncState);
        }
        
        private object[] OnEndGetNotificheUtente(System.IAsyncResult result) {
            Notifica[] retVal = this.EndGetNotificheUtente(result);
            return new object[] {
                    retVal};
        }
        
        private void OnGetNotificheUtenteCompleted(object state) {
            if ((this.GetNotificheUtenteCompleted != null)) {
                System.ServiceModel.ClientBase<IxtaVo.WCFTEST21.IWcfJalretix>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IxtaVo.WCFTEST21.IWcfJalretix>.InvokeAsyncCompletedEventArgs)(state));
                this.GetNotificheUtenteCompleted(this, new GetNotificheUtenteCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void GetNotificheUtenteAsync(int iIDUtente, DatiUtente datiUtente) {
            this.GetNotificheUtenteAsync(iIDUtente, datiUtente, null);
        }
        
        public void GetNotificheUtenteAsync(int iIDUtente, DatiUtente datiUtente, object userState) {
            if ((this.onBeginGetNotificheUtenteDelegate == null)) {
                this.onBeginGetNotificheUtenteDelegate = new BeginOperationDelegate(this.OnBeginGetNotificheUtente);
            }
            if ((this.onEndGetNotificheUtenteDelegate == null)) {
                this.onEndGetNotificheUtenteDelegate = new EndOperationDelegate(this.OnEndGetNotificheUtente);
            }
            if ((this.onGetNotificheUtenteCompletedDelegate == null)) {
                this.onGetNotificheUtenteCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetNotificheUtenteCompleted);
            }
            base.InvokeAsync(this.onBeginGetNotificheUtenteDelegate, new object[] {
                        iIDUtente,
                        datiUtente}, this.onEndGetNotificheUtenteDelegate, this.onGetNotificheUtenteCompletedDelegate, userState);
        }
        
        public YPromozioni2[] GetPromoComplete(int iIDUtente, DatiUtente datiUtente) {
            return base.Channel.GetPromoComplete(iIDUtente, datiUtente);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetPromoComplete(int iIDUtente, DatiUtente datiUtente, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetPromoComplete(iIDUtente, datiUtente, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public YPromozioni2[] EndGetPromoComplete(System.IAsyncResult result) {
            return base.Channel.EndGetPromoComplete(result);
        }
        
        private System.IAsyncResult OnBeginGetPromoComplete(object[] inValues, System.AsyncCallback callback, object asyncState) {
            int iIDUtente = ((int)(inValues[0]));
            DatiUtente datiUtente = ((DatiUtente)(inValues[1]));
            return this.BeginGetPromoComplete(iIDUtente, datiUtente, callback, asyncState);
        }
        
        private object[] OnEndGetPromoComplete(System.IAsyncResult result) {
            YPromozioni2[] retVal = this.EndGetPromoComplete(result);
            return new object[] {
                    retVal};
        }
        
        private void OnGetPromoCompleteCompleted(object state) {
            if ((this.GetPromoCompleteCompleted != null)) {
                System.ServiceModel.ClientBase<IxtaVo.WCFTEST21.IWcfJalretix>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IxtaVo.WCFTEST21.IWcfJalretix>.InvokeAsyncCompletedEventArgs)(state));
                this.GetPromoCompleteCompleted(this, new GetPromoCompleteCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void GetPromoCompleteAsync(int iIDUtente, DatiUtente datiUtente) {
            this.GetPromoCompleteAsync(iIDUtente, datiUtente, null);
        }
        
        public void GetPromoCompleteAsync(int iIDUtente, DatiUtente datiUtente, object userState) {
            if ((this.onBeginGetPromoCompleteDelegate == null)) {
                this.onBeginGetPromoCompleteDelegate = new BeginOperationDelegate(this.OnBeginGetPromoComplete);
            }
            if ((this.onEndGetPromoCompleteDelegate == null)) {
                this.onEndGetPromoCompleteDelegate = new EndOperationDelegate(this.OnEndGetPromoComplete);
            }
            if ((this.onGetPromoCompleteCompletedDelegate == null)) {
                this.onGetPromoCompleteCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetPromoCompleteCompleted);
            }
            base.InvokeAsync(this.onBeginGetPromoCompleteDelegate, new object[] {
                        iIDUtente,
                        datiUtente}, this.onEndGetPromoCompleteDelegate, this.onGetPromoCompleteCompletedDelegate, userState);
        }
        
        public bool IsEmailNonCertificata(string email) {
            return base.Channel.IsEmailNonCertificata(email);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginIsEmailNonCertificata(string email, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginIsEmailNonCertificata(email, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public bool EndIsEmailNonCertificata(System.IAsyncResult result) {
            return base.Channel.EndIsEmailNonCertificata(result);
        }
        
        private System.IAsyncResult OnBeginIsEmailNonCertificata(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string email = ((string)(inValues[0]));
            return this.BeginIsEmailNonCertificata(email, callback, asyncState);
        }
        
        private object[] OnEndIsEmailNonCertificata(System.IAsyncResult result) {
            bool retVal = this.EndIsEmailNonCertificata(result);
            return new object[] {
                    retVal};
        }
        
        private void OnIsEmailNonCertificataCompleted(object state) {
            if ((this.IsEmailNonCertificataCompleted != null)) {
                System.ServiceModel.ClientBase<IxtaVo.WCFTEST21.IWcfJalretix>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IxtaVo.WCFTEST21.IWcfJalretix>.InvokeAsyncCompletedEventArgs)(state));
                this.IsEmailNonCertificataCompleted(this, new IsEmailNonCertificataCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void IsEmailNonCertificataAsync(string email) {
            this.IsEmailNonCertificataAsync(email, null);
        }
        
        public void IsEmailNonCertificataAsync(string email, object userState) {
            if ((this.onBeginIsEmailNonCertificataDelegate == null)) {
                this.onBeginIsEmailNonCertificataDelegate = new BeginOperationDelegate(this.OnBeginIsEmailNonCertificata);
            }
            if ((this.onEndIsEmailNonCertificataDelegate == null)) {
                this.onEndIsEmailNonCertificataDelegate = new EndOperationDelegate(this.OnEndIsEmailNonCertificata);
            }
            if ((this.onIsEmailNonCertificataCompletedDelegate == null)) {
                this.onIsEmailNonCertificataCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnIsEmailNonCertificataCompleted);
            }
            base.InvokeAsync(this.onBeginIsEmailNonCertificataDelegate, new object[] {
                        email}, this.onEndIsEmailNonCertificataDelegate, this.onIsEmailNonCertificataCompletedDelegate, userState);
        }
        
        public Tessile[] GetInfoTessile(int IDFormato) {
            return base.Channel.GetInfoTessile(IDFormato);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetInfoTessile(int IDFormato, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetInfoTessile(IDFormato, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public Tessile[] EndGetInfoTessile(System.IAsyncResult result) {
            return base.Channel.EndGetInfoTessile(result);
        }
        
        private System.IAsyncResult OnBeginGetInfoTessile(object[] inValues, System.AsyncCallback callback, object asyncState) {
            int IDFormato = ((int)(inValues[0]));
            return this.BeginGetInfoTessile(IDFormato, callback, asyncState);
        }
        
        private object[] OnEndGetInfoTessile(System.IAsyncResult result) {
            Tessile[] retVal = this.EndGetInfoTessile(result);
            return new object[] {
                    retVal};
        }
        
        private void OnGetInfoTessileCompleted(object state) {
            if ((this.GetInfoTessileCompleted != null)) {
                System.ServiceModel.ClientBase<IxtaVo.WCFTEST21.IWcfJalretix>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IxtaVo.WCFTEST21.IWcfJalretix>.InvokeAsyncCompletedEventArgs)(state));
                this.GetInfoTessileCompleted(this, new GetInfoTessileCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void GetInfoTessileAsync(int IDFormato) {
            this.GetInfoTessileAsync(IDFormato, null);
        }
        
        public void GetInfoTessileAsync(int IDFormato, object userState) {
            if ((this.onBeginGetInfoTessileDelegate == null)) {
                this.onBeginGetInfoTessileDelegate = new BeginOperationDelegate(this.OnBeginGetInfoTessile);
            }
            if ((this.onEndGetInfoTessileDelegate == null)) {
                this.onEndGetInfoTessileDelegate = new EndOperationDelegate(this.OnEndGetInfoTessile);
            }
            if ((this.onGetInfoTessileCompletedDelegate == null)) {
                this.onGetInfoTessileCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetInfoTessileCompleted);
            }
            base.InvokeAsync(this.onBeginGetInfoTessileDelegate, new object[] {
                        IDFormato}, this.onEndGetInfoTessileDelegate, this.onGetInfoTessileCompletedDelegate, userState);
        }
        
        public PudoResponse GetListaPudo(string zipCode, string city, string adress) {
            return base.Channel.GetListaPudo(zipCode, city, adress);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetListaPudo(string zipCode, string city, string adress, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetListaPudo(zipCode, city, adress, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public PudoResponse EndGetListaPudo(System.IAsyncResult result) {
            return base.Channel.EndGetListaPudo(result);
        }
        
        private System.IAsyncResult OnBeginGetListaPudo(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string zipCode = ((string)(inValues[0]));
            string city = ((string)(inValues[1]));
            string adress = ((string)(inValues[2]));
            return this.BeginGetListaPudo(zipCode, city, adress, callback, asyncState);
        }
        
        private object[] OnEndGetListaPudo(System.IAsyncResult result) {
            PudoResponse retVal = this.EndGetListaPudo(result);
            return new object[] {
                    retVal};
        }
        
        private void OnGetListaPudoCompleted(object state) {
            if ((this.GetListaPudoCompleted != null)) {
                System.ServiceModel.ClientBase<IxtaVo.WCFTEST21.IWcfJalretix>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IxtaVo.WCFTEST21.IWcfJalretix>.InvokeAsyncCompletedEventArgs)(state));
                this.GetListaPudoCompleted(this, new GetListaPudoCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void GetListaPudoAsync(string zipCode, string city, string adress) {
            this.GetListaPudoAsync(zipCode, city, adress, null);
        }
        
        public void GetListaPudoAsync(string zipCode, string city, string adress, object userState) {
            if ((this.onBeginGetListaPudoDelegate == null)) {
                this.onBeginGetListaPudoDelegate = new BeginOperationDelegate(this.OnBeginGetListaPudo);
            }
            if ((this.onEndGetListaPudoDelegate == null)) {
                this.onEndGetListaPudoDelegate = new EndOperationDelegate(this.OnEndGetListaPudo);
            }
            if ((this.onGetListaPudoCompletedDelegate == null)) {
                this.onGetListaPudoCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetListaPudoCompleted);
            }
            base.InvokeAsync(this.onBeginGetListaPudoDelegate, new object[] {
                        zipCode,
                        city,
                        adress}, this.onEndGetListaPudoDelegate, this.onGetListaPudoCompletedDelegate, userState);
        }
    }
}
