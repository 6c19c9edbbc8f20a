using System;
using System.Collections.ObjectModel;
using System.Configuration;
using System.IO;
using System.Net;
using System.Windows;
using System.Windows.Media;
using CommonData;
using IxtaVo;
using IxtaVo.SolviMex;
using Newtonsoft.Json;

namespace TorvoLin
{
    /// <summary>An event album of PartyPix, as listed by the order service or sent to create/modify one.</summary>
    public class AlbumPartyPix : INPCBase
    {
        public AlbumPartyPix()
        {
            Titolo = "";
            CodiceEvento = "";
        }

        public AlbumPartyPix(DateTime dataInizio, DateTime dataFine, string titolo) : this()
        {
            DataInizio = dataInizio;
            DataFine = dataFine;
            Titolo = titolo ?? "";
        }

        public int IDAlbum { get; set; }
        public int IDEvento { get; set; }
        public string Titolo { get; set; }
        public string CodiceEvento { get; set; }
        public DateTime DataInizio { get; set; }
        public DateTime DataFine { get; set; }
        public int NumFoto { get; set; }
        public bool Stato { get; set; }

        /// <summary>
        /// An event needs a title and an end not before its start; otherwise says what is wrong
        /// and returns false.
        /// </summary>
        public bool CheckEvento()
        {
            if (string.IsNullOrWhiteSpace(Titolo))
            {
                MessageBox.Show("Inserisci il titolo dell'evento");
                return false;
            }
            if (DataFine < DataInizio)
            {
                MessageBox.Show("La data di fine evento non può precedere la data di inizio");
                return false;
            }
            return true;
        }
    }

    /// <summary>
    /// View model of the PartyPix screen: the albums, the wait overlay, the event form and the
    /// animated preview of the photo being sent. SelectedAlbum is shared (static).
    /// </summary>
    public class PartyPixModel : INPCBase
    {
        private Visibility showAttesa = Visibility.Collapsed;
        private Visibility showDataEvento = Visibility.Collapsed;
        private double opacity = 1;
        private double xPos;
        private double xAngle;
        private int photoIndex;
        private ImageSource actualImage;
        private ImageSource actualImage2;

        public PartyPixModel()
        {
            PartyPixAlbums = new ObservableCollection<AlbumPartyPix>();
        }

        public static AlbumPartyPix SelectedAlbum { get; set; }

        public ObservableCollection<AlbumPartyPix> PartyPixAlbums { get; private set; }

        /// <summary>Set to open the event form once the album list has loaded.</summary>
        public bool ApriDataEvento { get; set; }

        public Visibility ShowAttesa
        {
            get { return showAttesa; }
            set { showAttesa = value; NotifyPropertyChanged("ShowAttesa"); }
        }

        public Visibility ShowDataEvento
        {
            get { return showDataEvento; }
            set { showDataEvento = value; NotifyPropertyChanged("ShowDataEvento"); }
        }

        public double Opacity
        {
            get { return opacity; }
            set { opacity = value; NotifyPropertyChanged("Opacity"); }
        }

        public double XPos
        {
            get { return xPos; }
            set { xPos = value; NotifyPropertyChanged("XPos"); }
        }

        public double XAngle
        {
            get { return xAngle; }
            set { xAngle = value; NotifyPropertyChanged("XAngle"); }
        }

        public int PhotoIndex
        {
            get { return photoIndex; }
            set { photoIndex = value; NotifyPropertyChanged("PhotoIndex"); }
        }

        public ImageSource ActualImage
        {
            get { return actualImage; }
            set { actualImage = value; NotifyPropertyChanged("ActualImage"); }
        }

        public ImageSource ActualImage2
        {
            get { return actualImage2; }
            set { actualImage2 = value; NotifyPropertyChanged("ActualImage2"); }
        }

        /// <summary>Asks the order service for the user's PartyPix events; completed runs on its answer.</summary>
        public static void GetListaEventiAsync(IxtaVo.SolviMex.DatiUtente datiUtente, EventHandler<GetListaEventiCompletedEventArgs> completed)
        {
            WcfJalretixClient ws = Servizio();
            if (ws == null)
            {
                completed(null, null);
                return;
            }
            ws.GetListaEventiCompleted += completed;
            ws.GetListaEventiAsync(datiUtente.IDUtente, datiUtente, true);
        }

        /// <summary>Asks the order service for the photo ids of an album; completed runs on its answer.</summary>
        public void GetListaFotoAsync(IxtaVo.SolviMex.DatiUtente datiUtente, int idAlbum, EventHandler<GetListaIDFotoCompletedEventArgs> completed)
        {
            WcfJalretixClient ws = Servizio();
            if (ws == null)
            {
                completed(null, null);
                return;
            }
            ws.GetListaIDFotoCompleted += completed;
            ws.GetListaIDFotoAsync(datiUtente.IDUtente, datiUtente, idAlbum);
        }

        private static WcfJalretixClient Servizio()
        {
            string errore;
            try
            {
                return WcfJalretixFactory.GetWcfJalretixService(!File.Exists(Path.Combine(ZentazoPath.ZentazoFolderBase, "bypassproxy")), out errore);
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLine(ex);
                return null;
            }
        }
    }

    /// <summary>Answer of a PartyPix web command (JSON).</summary>
    public class PartyPixResponse
    {
        public int IEsito { get; set; }
        public string SEsito { get; set; }
        public string CodiceEvento { get; set; }
        public string DescEvento { get; set; }
        public string DataStart { get; set; }
        public string DataEnd { get; set; }
        public string NomeOrganizzatore { get; set; }
        public string ParamUpload { get; set; }
    }

    public class JsonResponseEventArgs : EventArgs
    {
        public JsonResponseEventArgs(PartyPixResponse response)
        {
            Response = response;
        }

        public PartyPixResponse Response { get; private set; }
    }

    /// <summary>
    /// One PartyPix web command: GETs the url built by PartyPixManager.CreateQueryString and hands
    /// the decoded JSON answer to the callback (on the caller's thread). A failed call answers
    /// IEsito -1 with the error text in SEsito.
    /// </summary>
    public class JsonCommand
    {
        public void InvokeCommand(string url, EventHandler<JsonResponseEventArgs> completed)
        {
            WebClient client = new WebClient();
            client.Encoding = System.Text.Encoding.UTF8;
            PartyPixManager.Busy = true;
            client.DownloadStringCompleted += (s, e) =>
            {
                PartyPixManager.Busy = false;
                PartyPixResponse response;
                try
                {
                    if (e.Error != null)
                        throw e.Error;
                    response = JsonConvert.DeserializeObject<PartyPixResponse>(e.Result) ?? new PartyPixResponse { IEsito = -1, SEsito = "Risposta vuota" };
                }
                catch (Exception ex)
                {
                    response = new PartyPixResponse { IEsito = -1, SEsito = ex.Message };
                }
                client.Dispose();
                completed(this, new JsonResponseEventArgs(response));
            };
            client.DownloadStringAsync(new Uri(url));
        }
    }

    /// <summary>
    /// PartyPix web commands: their urls, which one may run now, the last answer (which carries the
    /// upload session, ParamUpload) and the photo upload. The base address comes from the
    /// PartyPixBase setting of the app.config.
    /// </summary>
    public static class PartyPixManager
    {
        public enum RequestCommand
        {
            CodeValidation,
            StartUpload,
            EndUpload,
            Modify,
            State
        }

        public static string httpBase = ConfigurationManager.AppSettings["PartyPixBase"] ?? "http://mobile.partypix.example";

        public const string CodiceAuth = "AUTH_TOKEN_PLACEHOLDER";

        public static PartyPixModel PartyPixModel { get; set; }

        public static PartyPixResponse JsonResponse { get; set; }

        /// <summary>Set to stop the photo upload after the file being sent.</summary>
        public static bool StopInvio { get; set; }

        /// <summary>True while a command waits for its answer.</summary>
        internal static bool Busy { get; set; }

        /// <summary>
        /// No command while another waits for its answer. StartUpload only when no upload session
        /// is open (no ParamUpload in the last answer), EndUpload only when one is.
        /// </summary>
        public static bool CanInvokeJsonCommand(RequestCommand command)
        {
            if (Busy)
                return false;
            bool sessione = JsonResponse != null && !string.IsNullOrEmpty(JsonResponse.ParamUpload);
            switch (command)
            {
                case RequestCommand.StartUpload:
                    return !sessione;
                case RequestCommand.EndUpload:
                    return sessione;
                default:
                    return true;
            }
        }

        public static string CreateQueryString(RequestCommand command, string auth, string codice)
        {
            return httpBase + "/AppMobile/Command.aspx?cmd=" + command.ToString()
                + "&auth=" + Uri.EscapeDataString(auth ?? "")
                + "&codice=" + Uri.EscapeDataString(codice ?? "");
        }

        public static string CreateQueryString(RequestCommand command, string auth, string codice, string user, string password, AlbumPartyPix album)
        {
            return CreateQueryString(command, auth, codice)
                + "&user=" + Uri.EscapeDataString(user ?? "")
                + "&psw=" + Uri.EscapeDataString(password ?? "")
                + "&idevento=" + album.IDEvento.ToString()
                + "&titolo=" + Uri.EscapeDataString(album.Titolo ?? "")
                + "&datainizio=" + album.DataInizio.ToString("yyyy-MM-dd")
                + "&datafine=" + album.DataFine.ToString("yyyy-MM-dd");
        }

        /// <summary>Sends one file with an HTTP POST; progress and completion go to the handlers.</summary>
        public static void UploadFile(string url, string filePath, UploadProgressChangedEventHandler progress, UploadFileCompletedEventHandler completed)
        {
            WebClient client = new WebClient();
            client.UploadProgressChanged += progress;
            client.UploadFileCompleted += completed;
            client.UploadFileCompleted += (s, e) => client.Dispose();
            client.UploadFileAsync(new Uri(url), "POST", filePath);
        }
    }
}
