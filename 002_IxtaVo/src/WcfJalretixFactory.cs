/*
 * Builds a WCF client for the Jalretix service from the endpoints configured in the application's
 * system.serviceModel/client section. GetWcfJalretixService either uses the endpoint name it is
 * given or, when none is given, filters the configured names and tries the wsHttp ones in random
 * order until one answers PingV2 with 1 or more. Each candidate gets the same setup in order:
 * optional message-security changes, username credentials, proxy settings via ImpostaProxy, then
 * the ping. After the ping, the server version from VersioneWCF is stored in the shared
 * CommonData.Utility.WCFVersion.
 */
using CommonData;
using System;
using System.Collections.Generic;
using System.Configuration;
using System.ServiceModel.Configuration;

namespace IxtaVo
{
    public static class WcfJalretixFactory
    { 

        /// <summary>
        /// When an explicit service fails, this returns null and puts the exception message in
        /// errore; in the automatic branch errore stays empty.
        /// </summary>
        public static SolviMex.WcfJalretixClient GetWcfJalretixService(bool useproxy, out string errore, string service = "")
        {


            // WCFVersion is cleared first, so a failed lookup leaves it empty instead of holding
            // the value from a previous call.
            CommonData.Utility.WCFVersion = "";
            errore = "";
            string serv = "";
            if (service == "")
            {
                ClientSection clientSection = (ClientSection)ConfigurationManager.GetSection("system.serviceModel/client");
                List<string> elencowshttp = new List<string>();
                List<string> elencobasic = new List<string>();

                foreach (ChannelEndpointElement ss in clientSection.Endpoints)
                {
                    // Only endpoint names containing "wcf" and none of the excluded words qualify,
                    // compared in lower case; for example "WSHttpBinding_IWcfJalretix" qualifies,
                    // while any name containing "Test" does not.
                    if (!ss.Name.ToLower().Contains("mio") &&
                        !ss.Name.ToLower().Contains("test") &&
                        !ss.Name.ToLower().Contains("devuser") &&
                        !ss.Name.ToLower().Contains("selvavik") &&
                        !ss.Name.ToLower().Contains("develop") &&
                        ss.Name.ToLower().Contains("wcf"))
                    {
                        if (ss.Name.ToLower().Contains("wshttpbinding"))
                        {
                            elencowshttp.Add(ss.Name);
                        }
                        else
                        {
                            elencobasic.Add(ss.Name);
                        }
                    }
                }
                Random r = new Random();
                // The first endpoint is picked at random and removed from the list, so no endpoint
                // is tried twice.
                serv = elencowshttp[r.Next(elencowshttp.Count)];
                elencowshttp.Remove(serv);
                int tentativo = 0;
                SolviMex.WcfJalretixClient dd = null;
                // tentativi counts the endpoints left after the first pick, and the loop runs
                // while tentativo <= tentativi, giving one attempt per wsHttp endpoint: with 3
                // endpoints, tentativi is 2 and attempts run with tentativo 1, 2 and 3.
                int tentativi = elencowshttp.Count;
                if (serv == "" && elencowshttp.Count > 0)
                {
                    serv = elencowshttp[r.Next(elencowshttp.Count)];
                    elencowshttp.Remove(serv);
                }


                while (tentativo <= tentativi)
                {

                    tentativo += 1;
                    try
                    {
                        dd = new SolviMex.WcfJalretixClient(serv);
                        // For addresses containing tls12, or the named endpoint, the WSHttpBinding
                        // skips the secure-conversation session and service-credential
                        // negotiation; this must happen before the channel opens.
                        if (dd.Endpoint.Address.ToString().ToLower().Contains("tls12") || serv == "WSHttpBinding_IWcfJalretixx21" || service == "WSHttpBinding_IWcfJalretixx21")
                        {
                            ((System.ServiceModel.WSHttpBinding)dd.Endpoint.Binding).Security.Message.EstablishSecurityContext = false;
                            ((System.ServiceModel.WSHttpBinding)dd.Endpoint.Binding).Security.Message.NegotiateServiceCredential = false;
                        }

                        // Credentials must be set before PingV2, the first call, opens the
                        // channel.
                        dd.ClientCredentials.UserName.UserName = "<service-user>";
                        dd.ClientCredentials.UserName.Password = "<service-password>";

                        ImpostaProxy(dd, useproxy);

                        int pingv2 = dd.PingV2();
                        // A ping result below 1 counts as failure and throws into the catch below,
                        // which draws the next untried endpoint; on success, tentativo is pushed
                        // past tentativi to end the loop.
                        if (pingv2 < 1)
                        {

                                throw new Exception("Ping V2 tentativo "+ tentativo.ToString() +" server "+serv);

                        }
                        else
                        {
                            //ok done
                            tentativo = tentativi + 1;
                        }
                    }
                    catch (Exception)
                    {
                        // The list empties only after the last attempt fails, so serv is never
                        // reused for another attempt.
                        if (elencowshttp.Count > 0)
                        {
                            serv = elencowshttp[r.Next(elencowshttp.Count)];
                            elencowshttp.Remove(serv);
                        }
                    }
                    
                }
                // dd holds the client built by the last attempt, and this is also the client that
                // is returned.
                if (dd != null)
                {
                    //recupero e memorizzo versione
                    CommonData.Utility.WCFVersion = dd.VersioneWCF();
                }
                return dd;
            }
            else
            {
                try
                {
                    // The named endpoint gets a single attempt with the same setup; any failure,
                    // including a ping below 1, goes to the catch.
                    SolviMex.WcfJalretixClient dd = new SolviMex.WcfJalretixClient(service);
                    if (dd.Endpoint.Address.ToString().ToLower().Contains("tls12") || serv == "WSHttpBinding_IWcfJalretixx21" || service == "WSHttpBinding_IWcfJalretixx21")
                    {
                        ((System.ServiceModel.WSHttpBinding)dd.Endpoint.Binding).Security.Message.EstablishSecurityContext = false;
                        ((System.ServiceModel.WSHttpBinding)dd.Endpoint.Binding).Security.Message.NegotiateServiceCredential = false;
                    }

                    dd.ClientCredentials.UserName.UserName = "<service-user>";
                    dd.ClientCredentials.UserName.Password = "<service-password>";

                    ImpostaProxy(dd, useproxy);

                    int pingv2 = dd.PingV2();
                    if (pingv2 < 1)
                    {
                        throw new Exception("Ping V2 tentativo fallito");
                    }
                    //recupero e memorizzo versione
                    CommonData.Utility.WCFVersion = dd.VersioneWCF();
                    return dd;
                }
                catch (Exception ff)
                {
                    // Only this branch reports failure text through errore, and the caller then
                    // receives null.
                    errore = ff.Message;
                }
                return null;
            }
        }

        /// <summary>
        /// Sets the client's binding to skip the proxy when useproxy is false.
        /// </summary>
        private static void ImpostaProxy(SolviMex.WcfJalretixClient dd, bool useproxy)
        {
            try
            {
                // Proxy settings are changed only when the proxy is skipped, before the
                // first call opens the channel. Any error while changing them is ignored.
                if (!useproxy)
                {

                    // WSHttpBinding derives from WSHttpBindingBase; bindings of neither kind keep
                    // their configured proxy settings.
                    if (dd.Endpoint.Binding is System.ServiceModel.WSHttpBindingBase)
                    {
                        ((System.ServiceModel.WSHttpBindingBase)dd.Endpoint.Binding).BypassProxyOnLocal = !useproxy;
                        ((System.ServiceModel.WSHttpBindingBase)dd.Endpoint.Binding).UseDefaultWebProxy = useproxy;
                    }
                    else if (dd.Endpoint.Binding is System.ServiceModel.BasicHttpBinding)
                    {
                        ((System.ServiceModel.BasicHttpBinding)dd.Endpoint.Binding).BypassProxyOnLocal = !useproxy;
                        ((System.ServiceModel.BasicHttpBinding)dd.Endpoint.Binding).UseDefaultWebProxy = useproxy;
                    }

                }
            }
            catch
            {
            }
        }
    }
}
