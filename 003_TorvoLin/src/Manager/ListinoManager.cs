/*
 * Keeps the local price list current. AggiornaListino runs a background task that checks whether
 * the local file is missing or older than the server version, and if so queues a download on
 * App.Download. When the download tagged with IDFile -100 completes, the handler unsubscribes,
 * loads the XML into the inherited node tree, marks the store data as not loaded and reloads the
 * cart if it holds orders. ListinoAggiornato and IsListinoAggiornato report the outcome either
 * right after the check or when that download completes.
 */
using System;
using System.Collections.Generic;
using System.IO;
using CommonData;
using FileTransfer;
using FileTransfer.Download;
using CalroBex;
using System.Windows;
using System.Threading.Tasks;
using System.Diagnostics;
using System.Windows.Controls;
namespace TorvoLin.Manager
{
    public class ListinoManager : NodoManager
    {
        public event EventHandler<AggiornaListinoEventArg> ListinoAggiornato;
        public bool IsListinoAggiornato { get; set; }

        /// <summary>
        /// Order matters: remove a leftover .tmp file, then check the local file, the server
        /// version and finally the local "Versione" node. For example, a local version of 12
        /// against a server version of 13 gives true, while 13 against 13 gives false.
        /// </summary>
        private bool IsUpdateNeed()
        {
            try
            {
                // Deletion errors are swallowed; the check that follows reports a file that could
                // not be removed.
                if (File.Exists(ZentazoPath.ListinoPath + ".tmp")) File.Delete(ZentazoPath.ListinoPath + ".tmp");
            }
            catch { }
            if (File.Exists(ZentazoPath.ListinoPath + ".tmp"))
            {
                MessageBox.Show("Attenzione per il corretto funzionamento di del software è necessario eliminare il seguente file\n" + ZentazoPath.ListinoPath + ".tmp", "Errore grave", MessageBoxButton.OK, MessageBoxImage.Hand);
                return true;
            }
            if (!File.Exists(ZentazoPath.ListinoPath)) return true;
            int ListinoVersion = 0;

            try
            {
                ListinoVersion = FileTransfer.Utility.GetListinoVersion();
            }
            catch (Exception ex)
            {
                Trace.TraceError("Errore GetListinoVersion: " + ex.Message);
                Trace.WriteLine(ex);
                // When the server version cannot be read, no update is attempted and the existing
                // list is kept.
                return false;
            }

            try
            {
                List<Nodo> nodiVersion = GetListaNodi("Versione");
                // A missing or empty "Versione" node, or one that fails the cast below, forces an
                // update.
                if (nodiVersion == null) return true;
                if (nodiVersion.Count == 0) return true;

                NodoValueInt nodi = (NodoValueInt)nodiVersion[0];

                int v = nodi.Valore;
                // The local version is recorded in App.VersioneListino even when no update
                // follows.
                App.VersioneListino = v.ToString();
                if (v < ListinoVersion) return true;
                return false;
            }
            catch (Exception)
            {
                return true;
            }
        }

        private void CallListinoAggiornato(bool Esito, bool NuovoListinoScaricato)
        {
            // Set on failure too, so it marks that the check finished, not that it succeeded.
            IsListinoAggiornato = true;
            if (ListinoAggiornato != null)
            {
                ListinoAggiornato(this, new AggiornaListinoEventArg(Esito, NuovoListinoScaricato));
            }
        }

        public void AggiornaListino(bool skip=false)
        {
            if (skip)
            {
                // Skipping raises no event and leaves IsListinoAggiornato unchanged.
                return;
            }
            // The check and the download request run off the calling thread, so ListinoAggiornato
            // handlers may run on a background thread.
            Task t = new Task(() =>
            {
                if (IsUpdateNeed())
                {
                    try
                    {
                        App.h5Main.ShowAggiornamentoInCorso();
                        // The handler is subscribed before the download is added so its completion
                        // cannot be missed.
                        App.Download.DownloadComplete += new EventHandler<FileTransfer.Download.DownloadFileCompleteEventArgs>(Download_DownloadComplete);
                        // IDFile -100 tags this download so the shared completion handler can tell
                        // it apart from other downloads.
                        App.Download.Add(new FileDownloadInfo { IDFile = -100, NomeFile = "listino.xml", TipoFile = SyncFileType.Listino, User = App.MySettings.utenteManager.GetUser(), PasswordCrypt = App.MySettings.utenteManager.GetPasswordCrypt() });
                    }
                    catch (Exception ex)
                    {
                        Trace.TraceError("Errore download listino: " + ex.Message);
                        Trace.WriteLine(ex);
                        CallListinoAggiornato(false, false);
                    }
                }
                else
                {
                    CallListinoAggiornato(true, false);
                }
            });
            t.Start();
        }

        void Download_DownloadComplete(object sender, DownloadFileCompleteEventArgs e)
        {
            // Other downloads are ignored and the subscription stays in place until the tagged one
            // completes.
            if (e.DownloadedFile.IDFile == -100)
            {
                bool caricato = false;
                try
                {
                    // A new delegate for the same method and target still removes the earlier
                    // subscription, because delegate removal matches by method and target.
                    App.Download.DownloadComplete -= new EventHandler<FileTransfer.Download.DownloadFileCompleteEventArgs>(Download_DownloadComplete);
                    // An empty file name counts as a failed download, so caricato stays false.
                    if (!string.IsNullOrEmpty(e.DownloadedFile.NomeFile))
                    {
                        CaricaListino(e);
                        caricato = true;
                    }
                }
                catch (Exception)
                {

                }
                finally
                {
                    // Reports success with a new list only when the downloaded list was loaded.
                    CallListinoAggiornato(caricato,caricato);
                }
            }
        }

        private void CaricaListino(DownloadFileCompleteEventArgs e)
        {
            // The downloaded XML replaces the inherited node data, with "listino" passed as the
            // root name.
            IsListinoCaricato = LoadFromXML(e.DownloadedFile.NomeFile, new string[] { "listino" });
            App.storeViewModel.DataLoaded = false;
            // The cart is reloaded only when it already holds orders.
            if (App.CarrelloVM.ActiveCarrello.Ordini.Count > 0)
            {
                App.CarrelloVM.LoadCarrello(true);
            }
        }

        /// <summary>
        /// The price list's format nodes are all NodoValueFormatoInfo (the base search matches only those).
        /// </summary>
        public new NodoValueFormatoInfo GetNodoByFormato(int IDFormato)
        {
            // A null result passes through the cast; a node of another type would throw
            // InvalidCastException.
            return (NodoValueFormatoInfo)base.GetNodoByFormato(IDFormato);
        }
    }
}
