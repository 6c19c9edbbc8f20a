/*
 * Sends a sale of photos to the remote service on a background thread. EffettuaVendita saves the
 * user data and starts the worker with the file list. DoWork turns each file into its photo ID,
 * fills a VendiInfo and calls Vendi. RunWorkerCompleted shows any error in a message box.
 */
using System.Collections.Generic;
using System.Linq;
using System.IO;
using CommonData;
using System.ComponentModel;
using System.Windows.Forms;

namespace IxtaVo.CliccaVendi
{
    public class VendiManager
    {
        BackgroundWorker backWorker;
        /// <summary>
        /// Set before the worker starts, then read on the worker thread in DoWork.
        /// </summary>
        private SolviMex.DatiUtente datiUtente;

        public VendiManager()
        {
            backWorker = new BackgroundWorker();
            backWorker.DoWork += new DoWorkEventHandler(backWorker_DoWork);
            backWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(backWorker_RunWorkerCompleted);
        }

        public void EffettuaVendita(List<FileTransferInfo> files, SolviMex.DatiUtente DatiUtente)
        {
            datiUtente = DatiUtente;
            // RunWorkerAsync throws while a previous sale is still running, so calls must not
            // overlap.
            backWorker.RunWorkerAsync(files);
        }

        void backWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (e.Error != null)
                MessageBox.Show(e.Error.Message);
        }

        void backWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            List<FileTransferInfo> l_files = (List<FileTransferInfo>)e.Argument;
            List<int> lstIDFoto = new List<int>();

            foreach (var file in l_files)
            {
                lstIDFoto.Add(file.IDFoto);
            }

            string esito = "";
            // Requests a proxied connection unless a file named bypassproxy exists in the base
            // folder.
            SolviMex.WcfJalretixClient wcf = WcfJalretixFactory.GetWcfJalretixService(!File.Exists(Path.Combine(HaltoPath.HaltoFolderBase, "bypassproxy")), out esito, "");
            SolviMex.VendiInfo v = new SolviMex.VendiInfo();
            v.ListaIDFoto = lstIDFoto.ToArray();
            v.IDFormatoRiferimento = 2369;
            v.Descrizione = "descrizione";
            v.IDUtente = datiUtente.IDUtente;

            // Exceptions thrown here end up in RunWorkerCompleted's e.Error, which the
            // handler shows to the user.
            wcf.Vendi(v);
        }
    }
}
