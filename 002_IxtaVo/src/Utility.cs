/*
 * Wraps a remote service client from WcfJalretixFactory, and also provides an HTTP form POST
 * helper and an NTP clock query. Most Utility methods build a fresh client, passing true unless a
 * file named "bypassproxy" exists in CommonData.HaltoPath.HaltoFolderBase. They then forward their
 * arguments to one service operation and either return its result or attach a completion handler
 * and start the async call. Authenticate first compares the local clock with network time, then
 * signs in by password or by Google data and reads the service version. Some methods catch
 * exceptions and return null or an empty object, while others let them propagate to the caller.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Sockets;
using System.Net;
using IxtaVo.SolviMex;
using System.Windows.Forms;
using System.Collections.Specialized;
using System.Diagnostics;
using System.IO;

namespace IxtaVo
{
    /// <summary>
    /// Classe che si occupa di effettuare una richiesta HTTP
    /// </summary>
    public static class HTTPHelper
    {
        /// <summary>
        /// Metodo che invia una richiesta di tipo POST ad un indirizzo
        /// </summary>
        /// <param name="uri">Indirizzo a cui inviare la posta</param>
        /// <param name="pairs">Parametri da passare, sotto forma di coppia Key-Pair</param>
        /// <returns>Ritorna un array di byte, contenente la risposta</returns>
        public static byte[] Post(string uri, NameValueCollection pairs)
        {
            byte[] response = null;
            // The using block disposes the WebClient once the call ends. UploadValues sends the
            // pairs form-encoded as a POST and returns the response body bytes. If it throws, the
            // exception reaches the caller instead of a null result.
            using (WebClient client = new WebClient())
            {
                response = client.UploadValues(uri, pairs);
            }
            return response;
        }
    }
    public class Utility
    {
        public static string Service { get; set; }
        /// <summary>
        /// Sends a 48-byte client request over UDP port 123 and reads the server's transmit
        /// timestamp at offset 40. It converts that timestamp to a local DateTime. DNS failures,
        /// connect errors and the receive timeout all surface as exceptions, which Authenticate
        /// swallows around its clock check.
        /// </summary>
        public static DateTime GetNetworkTime()
        {
            //default Windows time server
            const string ntpServer = "time.windows.com";

            // NTP message size (RFC 2030)
            var ntpData = new byte[48];

            //Setting the Leap Indicator, Version Number and Mode values
            ntpData[0] = 0x1B; //LI = 0 (no warning), VN = 3 (IPv4 only), Mode = 3 (Client Mode)

            // Only the first address returned by DNS is tried, with no fallback to the others.
            var addresses = Dns.GetHostEntry(ntpServer).AddressList;

            //The UDP port number assigned to NTP is 123
            var ipEndPoint = new IPEndPoint(addresses[0], 123);
            //NTP uses UDP

            using (var socket = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp))
            {
                // Connect on a datagram socket only fixes the default remote endpoint, which lets
                // the following Send and Receive work without an address. The timeout is set
                // before Receive, so a silent server raises a SocketException after 3000 ms
                // instead of blocking.
                socket.Connect(ipEndPoint);

                //Stops code hang if NTP is blocked
                socket.ReceiveTimeout = 3000;

                socket.Send(ntpData);
                // The reply is received into the same buffer that carried the request, so the 48
                // request bytes are overwritten by the server's answer.
                socket.Receive(ntpData);
                socket.Close();
            }

            //Offset to get to the "Transmit Timestamp" field (time at which the reply 
            //departed the server for the client, in 64-bit timestamp format."
            const byte serverReplyTime = 40;

            //Get the seconds part
            ulong intPart = BitConverter.ToUInt32(ntpData, serverReplyTime);

            //Get the seconds fraction
            ulong fractPart = BitConverter.ToUInt32(ntpData, serverReplyTime + 4);

            //Convert From big-endian to little-endian
            intPart = SwapEndianness(intPart);
            // NTP fields are big-endian, but BitConverter reads in the machine's order, so both
            // halves are byte-swapped before use. For example, raw bytes 11 22 33 44 read as
            // 0x44332211 and come back as 0x11223344.
            fractPart = SwapEndianness(fractPart);

            // intPart counts seconds since 1900 and fractPart counts units of 1/2^32 second.
            // Multiplying by 1000 and dividing by 2^32 gives milliseconds, so a fraction of
            // 0x80000000 adds 500 ms. The product fractPart*1000 is at most about 4.3e12, which
            // fits easily in a ulong.
            var milliseconds = (intPart * 1000) + ((fractPart * 1000) / 0x100000000L);

            //**UTC** time
            var networkDateTime = (new DateTime(1900, 1, 1, 0, 0, 0, DateTimeKind.Utc)).AddMilliseconds((long)milliseconds);

            // The value is converted from UTC to the machine's local zone so it can be compared
            // directly with DateTime.Now in Authenticate.
            return networkDateTime.ToLocalTime();
        }

        /// <summary>
        /// The error text from the factory is not inspected here. Any exception from building the
        /// client or from the call propagates to the caller.
        /// </summary>
        public static bool IsEmailNonCertificata(string email)
        {
            string errore = "";
            return WcfJalretixFactory.GetWcfJalretixService(!System.IO.File.Exists(Path.Combine(CommonData.HaltoPath.HaltoFolderBase, "bypassproxy")), out errore).IsEmailNonCertificata(email);
        }

        /// <summary>
        /// Only the low 32 bits matter, because the masks drop anything above them. Example:
        /// 0x11223344 becomes 0x33441122 after the 16-bit swap, then 0x44332211 after the 8-bit
        /// swap.
        /// </summary>
        private static uint SwapEndianness(ulong x)
        {
            // swap adjacent 16-bit blocks
            x = ((x >> 16) & 0x0000FFFF) | ((x << 16) & 0xFFFF0000);
            // swap adjacent 8-bit blocks
            return (uint)(((x & 0xFF00FF00) >> 8) | ((x & 0x00FF00FF) << 8));
        }

        /// <summary>
        /// Stores the PingV3 result in CommonData.Utility.Setting. The service argument is handed
        /// to the factory unchanged. If anything throws, the exception is discarded and Setting
        /// keeps whatever value it had before.
        /// </summary>
        public static void InitSetting(string service = "")
        {
            try
            {
                string errore = "";
                CommonData.Utility.Setting = WcfJalretixFactory.GetWcfJalretixService(!System.IO.File.Exists(Path.Combine(CommonData.HaltoPath.HaltoFolderBase, "bypassproxy")), out errore, service).PingV3();
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// The out value versioneinfo starts as "accesso negato" and keeps that text on the
        /// clock-mismatch return and on failures raised before the version request. The out value
        /// errore is first filled by the factory, then overwritten by the failure paths below.
        /// </summary>
        public static AuthInfo Authenticate(string user, string passwordcrypt, out string errore, out string versioneinfo, string emailGooglecrypt, string NominativoGoogle, bool segnalaerrore = true, string service = "")
        {
            versioneinfo = "accesso negato";
            try
            {
                //controllo la data                
                try
                {
                    // The difference is taken in absolute value, so a clock that is fast or slow
                    // by more than 3 minutes both trigger the warning. For example, local 10:05
                    // against server 10:01 is 4 minutes and triggers it. The displayed time comes
                    // from a second network query. If the time check fails for any reason, login
                    // continues.
                    DateTime servdt = GetNetworkTime();
                    if (Math.Abs(DateTime.Now.Subtract(servdt).TotalMinutes) > 3)
                    {
                        MessageBox.Show("Attenzione l'orario segnato dal tuo computer sembra sbagliato." + "\n" +
                            "Questo potrebbe causare problemi di accesso ai nostri servizi." + "\n" +
                            "Prima di continuare sincronizza il tuo orologio." + "\n" + "\n" + "\n" +
                            "L'orario corretto è: " + GetNetworkTime().ToString("dd/MM/yyyy HH:mm:ss"), "Attenzione", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        // The caller receives an empty AuthInfo together with errore set to "time
                        // error". No service call is made on this path.
                        errore = "time error";
                        return new AuthInfo();
                    }
                }
                catch
                {
                }
                
                WcfJalretixClient ws = WcfJalretixFactory.GetWcfJalretixService(!System.IO.File.Exists(Path.Combine(CommonData.HaltoPath.HaltoFolderBase, "bypassproxy")), out errore, service);
                AuthInfo infoAuth;                
                // A non-empty emailGooglecrypt selects the Google sign-in, and user and
                // passwordcrypt are then not sent. Otherwise the password sign-in is used.
                if (String.IsNullOrEmpty(emailGooglecrypt))
                    infoAuth = ws.H_Authenticate(user, passwordcrypt);
                else
                    infoAuth = ws.H_AuthenticateGoogle(emailGooglecrypt, NominativoGoogle);

                // A failure while reading the service version does not abort the login; the
                // exception message is appended to versioneinfo instead.
                try
                {
                    versioneinfo = ws.VersioneWCF();
                }
                catch (Exception ex)
                {
                    versioneinfo = "- Errore nella richiesta della versione " + ex.Message;
                }

                // The error text from the factory is checked only after the service calls. A
                // non-empty value becomes an exception handled by the catch below, so any AuthInfo
                // already obtained is discarded.
                if (errore != "")
                    throw new Exception(errore);

                return infoAuth;
            }
            catch(Exception ex)
            {
                // With segnalaerrore false, the failure is reported only as "skiperrore", with no
                // trace output and no window.
                if (!segnalaerrore)
                {
                    errore = "skiperrore";
                }
                else {
                    errore = ex.Message;
                    Trace.TraceError("Errore connect: " + ex.Message);
                    Trace.Write(ex);
                    try
                    {
                        // The user name, the OS version string and the exception and
                        // inner-exception messages are passed to ferrorlogin.OpenWindow. If that
                        // call throws, errore takes its message instead of the original one.
                        ferrorlogin.OpenWindow(user, Environment.OSVersion.VersionString, ex.Message, ex.InnerException != null ? ex.InnerException.Message : "");
                    }
                    catch (Exception exi)
                    {
                        errore = exi.Message;
                        Trace.TraceError("Errore post after connect fail: " + exi.Message);
                        Trace.Write(exi);
                    }
                }
                // Every failure path ends with an empty AuthInfo, so callers must rely on errore
                // to tell success from failure.
                return new AuthInfo();
            }
        }

        /// <summary>
        /// The returned array is copied into a new List. Any exception, including the
        /// ArgumentNullException raised when the service returns null, makes the method return
        /// null.
        /// </summary>
        public static List<Notifica> GetNotificheUtente(int IDUtente, SolviMex.DatiUtente datiUtente)
        {
            try
            {
                string errore = "";
                WcfJalretixClient ws = WcfJalretixFactory.GetWcfJalretixService(!System.IO.File.Exists(Path.Combine(CommonData.HaltoPath.HaltoFolderBase, "bypassproxy")), out errore);
                return new List<Notifica>(ws.GetNotificheUtente(IDUtente, datiUtente));
            }
            catch (Exception ex)
            {
                return null;
            }
        }

        /// <summary>
        /// Follows the same pattern: the service array is copied into a List, and null is returned
        /// on any exception.
        /// </summary>
        public static List<Tessile> GetTessiles(int IDFormato)
        {
            try
            {
                string errore = "";
                WcfJalretixClient ws = WcfJalretixFactory.GetWcfJalretixService(!System.IO.File.Exists(Path.Combine(CommonData.HaltoPath.HaltoFolderBase, "bypassproxy")), out errore);
                return new List<Tessile>(ws.GetInfoTessile(IDFormato));
            }
            catch (Exception)
            {
                return null;
            }
        }

        public static EsitoInfo UpdateProfiloUtente(int IDUtente, DatiUtente datiUtente, AuthInfo profiloUtente)
        {
            try
            {
                string errore = "";
                // An IDUtente of -50 is replaced by profiloUtente.iIDUtenteCheck, which is also
                // written into datiUtente so that both arguments sent to the service agree.
                if (IDUtente == -50)
                {
                    IDUtente = profiloUtente.iIDUtenteCheck;
                    datiUtente.IDUtente = IDUtente;
                }
                WcfJalretixClient ws = WcfJalretixFactory.GetWcfJalretixService(!System.IO.File.Exists(Path.Combine(CommonData.HaltoPath.HaltoFolderBase, "bypassproxy")), out errore);
                return ws.UpdateDatiUtente(IDUtente, datiUtente, profiloUtente);
            }
            catch (Exception ex)
            {
                // Any failure, including a null profiloUtente in the -50 case, returns null
                // instead of an EsitoInfo.
                return null;
            }
        }

        public static EsitoPromozione AttivaPromozione(int idutente, string seriale, string codice, DatiUtente datiUtente)
        {
            try
            {
                string errore = "";
                WcfJalretixClient ws = WcfJalretixFactory.GetWcfJalretixService(!System.IO.File.Exists(Path.Combine(CommonData.HaltoPath.HaltoFolderBase, "bypassproxy")), out errore);
                return ws.AttivaPromozioneV3(seriale, codice, idutente, datiUtente);
            }
            catch (Exception ex)
            {
                Trace.TraceError("Errore connect: " + ex.Message);
                Trace.Write(ex);
                // On failure the method still returns a result: IDFormato -1 marks the error and
                // DescEsitoPromo carries the exception message.
                return new EsitoPromozione ()
                {                    
                    IDFormato = -1,
                    DescEsitoPromo = ex.Message
                };
            }
        }

        /// <summary>
        /// There is no try block here, so client or service errors propagate to the caller.
        /// </summary>
        public static void InviaSegnalazione(DatiUtente datiUtente, string cosaFacevo, string testo, string stacktrace, string VersioneHalto)
        {
            string errore = "";
            WcfJalretixClient ws = WcfJalretixFactory.GetWcfJalretixService(!System.IO.File.Exists(Path.Combine(CommonData.HaltoPath.HaltoFolderBase, "bypassproxy")), out errore);
            ws.InviaSegnalazione(datiUtente, cosaFacevo, testo, stacktrace, VersioneHalto);
        }

        public static void PreventivoAsync(DatiUtente datiUtente, DatiPagamento datiPagamento, List<PreventivoDettOrdine> listaDettOrdini, EventHandler<PreventivoV2CompletedEventArgs> ws_PreventivoCompleted, string CodiceVoucher, string service = "")
        {
            string errore = "";
            WcfJalretixClient ws = WcfJalretixFactory.GetWcfJalretixService(!System.IO.File.Exists(Path.Combine(CommonData.HaltoPath.HaltoFolderBase, "bypassproxy")), out errore, service);

            // When the reported service version contains "Versione 1.7", IDClient is set to 1 on
            // every detail. This changes the caller's own objects before they are sent.
            if (CommonData.Utility.WCFVersion.Contains("Versione 1.7"))
            {
                foreach (PreventivoDettOrdine p in listaDettOrdini)
                {
                    p.IDClient = 1;
                }
            }


            // The handler is attached before the async call starts so the completion cannot be
            // missed. The method returns at once and the quote arrives through the handler.
            ws.PreventivoV2Completed += ws_PreventivoCompleted;
            ws.PreventivoV2Async(datiUtente, datiPagamento, listaDettOrdini.ToArray(), CodiceVoucher);
        }

        public static void ChekDataSpedizioneAsync(int IDFormato, EventHandler<GetInfoDataSpedizioneFormatoCompletedEventArgs> Ws_GetInfoDataSpedizioneFormatoCompleted, string service = "")
        {
            string errore = "";
            WcfJalretixClient ws = WcfJalretixFactory.GetWcfJalretixService(!System.IO.File.Exists(Path.Combine(CommonData.HaltoPath.HaltoFolderBase, "bypassproxy")), out errore, service);

            ws.GetInfoDataSpedizioneFormatoCompleted += Ws_GetInfoDataSpedizioneFormatoCompleted;
            // The method returns immediately, and the shipping-date result is delivered to the
            // supplied handler.
            ws.GetInfoDataSpedizioneFormatoAsync(IDFormato);
        }

        public static PreventivoEsito Preventivo(DatiUtente datiUtente, DatiPagamento datiPagamento, List<PreventivoDettOrdine> listaDettOrdini, string service = "")
        {
            string errore = "";
            WcfJalretixClient ws = WcfJalretixFactory.GetWcfJalretixService(!System.IO.File.Exists(Path.Combine(CommonData.HaltoPath.HaltoFolderBase, "bypassproxy")), out errore, service);
            // This synchronous variant sends no voucher code, unlike PreventivoAsync, and blocks
            // until the service answers.
            return ws.Preventivo(datiUtente, datiPagamento, listaDettOrdini.ToArray());
        }

        public static void GetListaSubDettordiniAsync(DatiUtente datiUtente, int idordine, int iddettordine, EventHandler<GetListSubDettOrdineCompletedEventArgs> ws_GetListSubDettOrdineCompleted)
        {
            string errore = "";
            WcfJalretixClient ws = WcfJalretixFactory.GetWcfJalretixService(!System.IO.File.Exists(Path.Combine(CommonData.HaltoPath.HaltoFolderBase, "bypassproxy")), out errore);
            ws.GetListSubDettOrdineCompleted += ws_GetListSubDettOrdineCompleted;
            // The user id sent to the service is taken from datiUtente.IDUtente rather than from a
            // separate argument.
            ws.GetListSubDettOrdineAsync(datiUtente.IDUtente, datiUtente, idordine, iddettordine);
        }

        public static void UpdateListaSubDettordiniAsync(DatiUtente datiUtente, int idordine, int iddettordine, EventHandler<UpdateFotoDettOrdineCompletedEventArgs> ws_UpdateFotoDettOrdineCompleted, List<ElencoSubDettOrdine> ListFoto)
        {
            string errore = "";
            WcfJalretixClient ws = WcfJalretixFactory.GetWcfJalretixService(!System.IO.File.Exists(Path.Combine(CommonData.HaltoPath.HaltoFolderBase, "bypassproxy")), out errore);
            // Detail info is fetched synchronously first, and that result is passed into the async
            // photo update along with the flag true. This method therefore blocks for one round
            // trip before returning.
            EsitoInfoDettOrdine infodettOrdine = ws.GetInfoDettOrdine(datiUtente.IDUtente, datiUtente, idordine, iddettordine);
            ws.UpdateFotoDettOrdineCompleted += ws_UpdateFotoDettOrdineCompleted;
            ws.UpdateFotoDettOrdineAsync(datiUtente.IDUtente, datiUtente, idordine, iddettordine, true, ListFoto.ToArray(), infodettOrdine);
        }

        public static EsitoInfoDettOrdine GetEsitoInfoDettOrdine(DatiUtente datiUtente, int idordine, int iddettordine)
        {
            EsitoInfoDettOrdine esito = null;
            string errore = "";
            WcfJalretixClient ws = WcfJalretixFactory.GetWcfJalretixService(!System.IO.File.Exists(Path.Combine(CommonData.HaltoPath.HaltoFolderBase, "bypassproxy")), out errore);
            // This method checks for a null client and closes the client after the call. It
            // returns null when no client was created.
            if (ws != null)
            {
                esito = ws.GetInfoDettOrdine(datiUtente.IDUtente, datiUtente, idordine, iddettordine);
                ws.Close();
            }
            return esito;
        }

        public static void GetListaEventiAsync(DatiUtente datiUtente, EventHandler<GetListaEventiCompletedEventArgs> ws_GetListaEventiCompleted)
        {
            string errore = "";
            WcfJalretixClient ws = WcfJalretixFactory.GetWcfJalretixService(!System.IO.File.Exists(Path.Combine(CommonData.HaltoPath.HaltoFolderBase, "bypassproxy")), out errore);
            ws.GetListaEventiCompleted += ws_GetListaEventiCompleted;
            // The last argument is always false for this request. The event list is delivered
            // through the handler.
            ws.GetListaEventiAsync(datiUtente.IDUtente, datiUtente, false);
        }

        public static void GetListaFotoAsync(DatiUtente datiUtente, EventHandler<GetListaIDFotoCompletedEventArgs> ws_GetListaIDFotoCompleted, int idalbum)
        {
            string errore = "";
            WcfJalretixClient ws = WcfJalretixFactory.GetWcfJalretixService(!System.IO.File.Exists(Path.Combine(CommonData.HaltoPath.HaltoFolderBase, "bypassproxy")), out errore);
            ws.GetListaIDFotoCompleted += ws_GetListaIDFotoCompleted;
            // The photo id list for album idalbum arrives through the supplied handler.
            ws.GetListaIDFotoAsync(datiUtente.IDUtente, datiUtente, idalbum);
        }

        public static void CheckFormatiAsync(DatiUtente datiUtente, List<PreventivoDettOrdine> listaDettOrdini, EventHandler<CheckFormatiAttiviCompletedEventArgs> ws_CheckFormatiCompleted)
        {
            string errore = "";
            WcfJalretixClient ws = WcfJalretixFactory.GetWcfJalretixService(!System.IO.File.Exists(Path.Combine(CommonData.HaltoPath.HaltoFolderBase, "bypassproxy")), out errore);
            ws.CheckFormatiAttiviCompleted += ws_CheckFormatiCompleted;
            List<ElencoCheckFormato> formatiDaCheckare = new List<ElencoCheckFormato>();
            foreach (PreventivoDettOrdine dord in listaDettOrdini)
            {
                // Each detail contributes one entry carrying its IDFormato with iAttivo 0, and
                // duplicates are kept. The service's answer on which formats are active arrives in
                // the completion handler.
                formatiDaCheckare.Add(new ElencoCheckFormato() { iIDFormato = dord.IDFormato, iAttivo = 0 });
            }
            ws.CheckFormatiAttiviAsync(datiUtente.IDUtente, datiUtente, formatiDaCheckare.ToArray());
        }

        public static EsitoConnectFTP RequestFTP(SolviMex.DatiUtente datiUtente)
        {
            string errore = "";
            WcfJalretixClient ws = WcfJalretixFactory.GetWcfJalretixService(!System.IO.File.Exists(Path.Combine(CommonData.HaltoPath.HaltoFolderBase, "bypassproxy")), out errore);
            // This is a synchronous forward to the service, and exceptions reach the caller.
            return ws.RequestConnectFTP(datiUtente.IDUtente, datiUtente);

        }

        public static EsitoSendIDPhoto GetIDPhotoPy(SolviMex.DatiUtente datiUtente, SolviMex.SendIDPhoto datiPhoto)
        {
            string errore = "";
            WcfJalretixClient ws = WcfJalretixFactory.GetWcfJalretixService(!System.IO.File.Exists(Path.Combine(CommonData.HaltoPath.HaltoFolderBase, "bypassproxy")), out errore);
            // The client id is taken from datiUtente, and the service result is returned as-is.
            return ws.GetIDPhotoPy(datiUtente.IDUtente, datiUtente, datiPhoto);
        }

        public static int ChiudiInvioFileFTP(SolviMex.DatiUtente datiUtente, SolviMex.SendIDPhoto datiPhoto)
        {
            string errore = "";
            WcfJalretixClient ws = WcfJalretixFactory.GetWcfJalretixService(!System.IO.File.Exists(Path.Combine(CommonData.HaltoPath.HaltoFolderBase, "bypassproxy")), out errore);
            // The integer status from the service is returned unchanged.
            return ws.ChiudiInvioFileFTP(datiUtente.IDUtente, datiUtente, datiPhoto);
        }

        public static int FotoExistDB(DatiUtente datiUtente, SendIDPhoto datiPhoto)
        {
            string errore = "";
            WcfJalretixClient ws = WcfJalretixFactory.GetWcfJalretixService(!System.IO.File.Exists(Path.Combine(CommonData.HaltoPath.HaltoFolderBase, "bypassproxy")), out errore);
            // The integer answer from the service is returned unchanged for the caller to
            // interpret.
            return ws.FotoExistDB(datiUtente.IDUtente, datiUtente, datiPhoto);
        }


        public static IxtaVo.SolviMex.EsitoContr InfoContrassegno(SolviMex.DatiUtente datiUtente)
        {
            string errore = "";
            WcfJalretixClient ws = WcfJalretixFactory.GetWcfJalretixService(!System.IO.File.Exists(Path.Combine(CommonData.HaltoPath.HaltoFolderBase, "bypassproxy")), out errore);
            // This is a synchronous forward with no error handling.
            return ws.InfoContrassegno(datiUtente.IDUtente, datiUtente);
        }


        public static IxtaVo.SolviMex.YPromozioni2[] GetPromozioniDiUtente(int IDUtente, DatiUtente datiUtente)
        {
            string errore = "";
            WcfJalretixClient ws = WcfJalretixFactory.GetWcfJalretixService(!System.IO.File.Exists(Path.Combine(CommonData.HaltoPath.HaltoFolderBase, "bypassproxy")), out errore);
            // The IDUtente argument is sent as given, not taken from datiUtente.
            return ws.GetPromoComplete(IDUtente, datiUtente);
        }


        public static int GetIDVersione()
        {
            // Reads IDVersione from the application's default settings, with no service call.
            return IxtaVo.Properties.Settings.Default.IDVersione;
        }

        public static PudoResponse GetListaPudo(string ZipCode, string City, string Address, int IDCourier, string paese = "IT", int numpudo = 10, int km = 10)
        {
            string errore = "";
            // If not overridden, the search defaults to country "IT", 10 points and a 10 km
            // radius.
            PudoResponse response = WcfJalretixFactory.GetWcfJalretixService(!File.Exists(Path.Combine(CommonData.HaltoPath.HaltoFolderBase, "bypassproxy")), out errore).GetListaPudoAll_V3(ZipCode, City, Address, IDCourier, paese, numpudo, km);
            // A code of 0 with at least one point is rewritten to 200. A code of 0 with an empty
            // list keeps 0, so callers can treat 200 as success with results.
            if (response.codeField == 0 && response.pudoField.Length > 0)
            {
                response.codeField = 200;
            }
            return response;
        }
    }
}
