using System.Collections.Generic;
using System.IO;
using iTextSharp.text.pdf;
using Microsoft.Win32;

namespace TorvoLin.Composer
{
    /// <summary>
    /// Writes rendered pages into one PDF with iTextSharp: one page per image, each page the size
    /// given for it, the image filling it.
    /// </summary>
    public class PDFWrapper
    {
        /// <summary>Asks where to save, then writes the PDF.</summary>
        public void CreatePDF(List<byte[]> sources, List<iTextSharp.text.Rectangle> pageSizes)
        {
            SaveFileDialog dialog = new SaveFileDialog() { Filter = "PDF (*.pdf)|*.pdf", DefaultExt = ".pdf" };
            if (dialog.ShowDialog() != true)
                return;
            Scrivi(dialog.FileName, sources, pageSizes);
        }

        /// <summary>
        /// Server export: the PDF goes into the PDF folder under the temp path, one file per run,
        /// and the path is returned.
        /// </summary>
        public string CreatePDFServer(List<byte[]> sources, List<iTextSharp.text.Rectangle> pageSizes)
        {
            string dir = Path.Combine(Path.GetTempPath(), "PDF");
            Directory.CreateDirectory(dir);
            string path = Path.Combine(dir, System.DateTime.Now.ToString("yyyyMMdd_HHmmss") + ".pdf");
            Scrivi(path, sources, pageSizes);
            return path;
        }

        private static void Scrivi(string path, List<byte[]> sources, List<iTextSharp.text.Rectangle> pageSizes)
        {
            if (sources.Count == 0)
                return;
            iTextSharp.text.Document doc = new iTextSharp.text.Document(pageSizes[0], 0, 0, 0, 0);
            using (FileStream fs = new FileStream(path, FileMode.Create))
            {
                PdfWriter.GetInstance(doc, fs);
                doc.Open();
                for (int i = 0; i < sources.Count; i++)
                {
                    doc.SetPageSize(pageSizes[i]);
                    doc.NewPage();
                    iTextSharp.text.Image img = iTextSharp.text.Image.GetInstance(sources[i]);
                    img.ScaleAbsolute(pageSizes[i].Width, pageSizes[i].Height);
                    img.SetAbsolutePosition(0, 0);
                    doc.Add(img);
                }
                doc.Close();
            }
        }
    }
}
