/*
 * Keeps the local list of Italian municipalities current. A background task decides whether the
 * XML file must be fetched. If so, it queues the file on the shared downloader and waits for the
 * completion event, filtering on the marker id -250 and unsubscribing after the first match.
 * Either way, the ComuniItaliaAggiornato event reports the outcome and whether a new list was
 * loaded, and IsComuniItaliaAggiornati is set to true when the event fires.
 */
using CommonData;
using FileTransfer;
using CalroBex;
using System;
using System.Threading.Tasks;
using System.Xml.Linq;
using System.Xml.XPath;
using System.Windows.Threading;
using System.Windows;
using System.IO;
using System.Diagnostics;

namespace TorvoLin.Manager
{
    public class ComuniItaliaManager : NodoManager
    {
        public event EventHandler<AggiornaListinoEventArg> ComuniItaliaAggiornato;
        public bool IsComuniItaliaAggiornati { get; set; }

        /// <summary>
        /// Returns true to request a download in three cases: a leftover .tmp file cannot be
        /// removed, the list file is missing or unreadable, or its version attribute is lower than
        /// GetComuniItaliaVersion (for example 12 against 13). If that version cannot be obtained,
        /// it returns false and the current file is kept.
        /// </summary>
        private bool IsUpdateNeed()
        {
            try
            {
                if (File.Exists(ZentazoPath.ComuniItaliaPath + ".tmp"))
                {
                    File.Delete(ZentazoPath.ComuniItaliaPath + ".tmp");
                }
            }
            catch { }

            if (File.Exists(ZentazoPath.ComuniItaliaPath + ".tmp"))
            {
                MessageBox.Show("Attenzione per il corretto funzionamento di del software è necessario eliminare il seguente file\n" + ZentazoPath.ComuniItaliaPath + ".tmp", "Errore grave", MessageBoxButton.OK, MessageBoxImage.Error);
                return true;
            }

            if (!File.Exists(ZentazoPath.ComuniItaliaPath))
                return true;

            int VersioneLocale = 0;
            try
            {
                VersioneLocale = FileTransfer.Utility.GetComuniItaliaVersion();
            }
            catch (Exception ex)
            {
                Trace.TraceError("Errore GetComuniItaliaVersion: " + ex.Message);
                Trace.WriteLine(ex);
                return false;
            }

            try
            {
               
                int ListinoLocale = 0;
                ListinoLocale = Int32.Parse(XDocument.Load(ZentazoPath.ComuniItaliaPath).Element("ComuniItalia").Attribute("version").Value);
                // The version shown by the app is updated only when the local file parses.
                App.VersioneComuni = ListinoLocale.ToString();
                if (ListinoLocale < VersioneLocale)
                    return true;

                return false;
            }
            catch (Exception)
            {
                return true;
            }
        }

        /// <summary>
        /// Marks the check as finished whatever the outcome, then raises the event if anyone has
        /// subscribed.
        /// </summary>
        private void CallComuniAggiornato(Boolean Esito, bool NuovoListinoScaricato)
        {
            this.IsComuniItaliaAggiornati = true;
            if (ComuniItaliaAggiornato != null)
                ComuniItaliaAggiornato(this, new AggiornaListinoEventArg(Esito, NuovoListinoScaricato));
        }

        /// <summary>
        /// With skip set, this returns at once without raising the event. Otherwise the check runs
        /// on a thread-pool task, so the event can arrive off the UI thread.
        /// </summary>
        public void AggiornaComuiItalia(bool skip = false)
        {
            if (skip)
                return;
            Task TaskAggiornamentoListino = new Task(() =>
            {
                if (IsUpdateNeed())
                {
                    try
                    {
                        App.h5Main.ShowAggiornamentoInCorso();
                        // Subscribes before queueing the download, so the completion cannot be
                        // missed.
                        App.Download.DownloadComplete += Download_DownloadComplete;
                        App.Download.Add(new FileDownloadInfo() { IDFile = -250, NomeFile = "ComuniItalia.xml", TipoFile = SyncFileType.ComuniItalia, User = App.MySettings.utenteManager.GetUser(), PasswordCrypt = App.MySettings.utenteManager.GetPasswordCrypt() });

                    }
                    catch (Exception ex)
                    {
                        Trace.TraceError("Errore download listino: " + ex.Message);
                        Trace.WriteLine(ex);
                        CallComuniAggiornato(false, false);
                    }

                }
                else
                {
                    CallComuniAggiornato(true, false);
                }
            });
            TaskAggiornamentoListino.Start();
        }

        private void Download_DownloadComplete(object sender, FileTransfer.Download.DownloadFileCompleteEventArgs e)
        {
            // Ignores completions of other files that share the download queue.
            if (e.DownloadedFile.IDFile != -250)
                return;

            bool caricato = true;
            try
            {
                // Unsubscribes at once so later downloads no longer reach this handler. An empty
                // file name skips loading but is still reported as success.
                App.Download.DownloadComplete -= Download_DownloadComplete;
                if (!String.IsNullOrEmpty(e.DownloadedFile.NomeFile))
                    CaricaComuni(e);
            }
            catch (Exception ex)
            {
                Trace.TraceError("Errore caricamento comuni: " + ex.Message);
                Trace.WriteLine(ex);
                caricato = false;
            }
            finally
            {
                // Reports success with a new list only when loading did not throw.
                CallComuniAggiornato(caricato, caricato);
            }
        }

        /// <summary>
        /// The event args are not used; the list is always reloaded from
        /// ZentazoPath.ComuniItaliaPath.
        /// </summary>
        private void CaricaComuni(FileTransfer.Download.DownloadFileCompleteEventArgs e)
        {
            App.ComunidItalia = new ComuniItalia(ZentazoPath.ComuniItaliaPath);
            IsComuniItaliaAggiornati = App.ComunidItalia.Count > 0;
        }

        /// <summary>
        /// Loads the list if the file exists; otherwise IsListinoCaricato reflects whatever list is
        /// already in App.ComunidItalia.
        /// </summary>
        public void CaricaComuni()
        {
            if (File.Exists(ZentazoPath.ComuniItaliaPath))
                App.ComunidItalia = new ComuniItalia(ZentazoPath.ComuniItaliaPath);
            this.IsListinoCaricato = App.ComunidItalia.Count > 0;
        }
    }
}
