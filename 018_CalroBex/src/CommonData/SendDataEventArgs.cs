/*
 * Progress data for a transfer: total and sent sizes, file counts, orders transferred, the current
 * file name and a title. The sizes are int, so no value above int.MaxValue fits.
 */
using System;

namespace CommonData
{
    public class SendDataEventArgs : EventArgs
    {
        public int DimensioneFileTotale { get; set; }
        public int DimensioneFileInviata { get; set; }
        public int NumeroFilesToTransfer { get; set; }
        public int NumeroFilesTransfered { get; set; }
        public int NumeroOrderTransfered { get; set; }
        public string CurrentFile { get; set; }
        public string Titolo { get; set; }
    }
}
