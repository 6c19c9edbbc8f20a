/*
 * Checks the server calls of FileTransfer's Utility against a local file service. It reads list
 * versions from files placed in the service's data folder. It also checks the order detail that
 * lists files uploaded earlier, which are then downloaded back one by one with a blocking
 * Downloader. Each test starts its own FileServer, so ids and data begin fresh.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading;
using CalroBex.StoreElement;
using CommonData;
using FileTransfer.Download;
using FileTransfer.Upload;
using Xunit;

namespace FileTransfer.Tests
{
    [Collection("FileService")]
    public class UtilityTests
    {
        [Fact]
        public void TheServerAnswersTheVersionsOfTheListsItHolds()
        {
            using (var server = new FileServer())
            {
                // The lists in the form the program loads them (NodoManager.LoadFromXML): the Versione node under Root.
                File.WriteAllText(Path.Combine(server.FilesDir, "listino.xml"), DownloadTests.Listino);
                // Sfondi comes before Versione under Root, and the version must still be found.
                File.WriteAllText(Path.Combine(server.FilesDir, "grafiche.xml"), "<listinografiche>\n<Root Type=\"Folder\" Visible=\"true\" Name=\"Root\">\n<Sfondi Type=\"Folder\" Visible=\"true\" Name=\"Sfondi\">\n</Sfondi>\n<Versione Type=\"ValueInt\" Visible=\"true\" Name=\"Versione\">\n<Value>7</Value>\n</Versione>\n</Root>\n</listinografiche>");
                // Here the version is an attribute on the root element.
                File.WriteAllText(Path.Combine(server.FilesDir, "ComuniItalia.xml"), "<ComuniItalia version=\"3\" />");

                // 12 comes from the Value of Versione in DownloadTests.Listino.
                Assert.Equal(12, Utility.GetListinoVersion());
                Assert.Equal(7, Utility.GetListinoGraficheVersion());
                Assert.Equal(3, Utility.GetComuniItaliaVersion());
            }
        }

        /// <summary>The sample lists shipped in the stand-in's data folder, served at a version the program downloads at its first start.</summary>
        [Fact]
        public void TheShippedSampleListsAreServedAboveVersionZero()
        {
            using (var server = new FileServer())
            {
                foreach (string nome in new[] { "listino.xml", "grafiche.xml", "ComuniItalia.xml" })
                    File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "FileServiceData", "files", nome), Path.Combine(server.FilesDir, nome));

                // Only checked to be above zero; the exact numbers belong to the shipped files.
                Assert.True(Utility.GetListinoVersion() > 0);
                Assert.True(Utility.GetListinoGraficheVersion() > 0);
                Assert.True(Utility.GetComuniItaliaVersion() > 0);
            }
        }

        /// <summary>
        /// An order sent with the uploader is listed back by GetDettOrdineFiles (first order
        /// detail of a fresh server: 1) and its photos download as the program fetches them.
        /// </summary>
        [Fact]
        public void AnOrdersFilesAreListedAndDownloadedBack()
        {
            using (var server = new FileServer())
            {
                var files = new List<FileTransferInfo>();
                // Two solid-colour 120 × 80 JPEGs named after their colour, under the
                // 1000000-pixel limit.
                foreach (var colore in new[] { Color.Red, Color.Yellow })
                {
                    string path = server.Jpeg(colore.Name + ".jpg", 120, 80, colore);
                    files.Add(new H5FileInfo(path) { User = "mario", PasswordCrypt = "x", GUID = "ordine-7", PixelWidth = 120, PixelHeight = 80, JPGQuality = 90, TipoOrdine = TipoFormato.Foto, TipologiaFile = TipoFile.Photo, PixResize = 1000000 });
                }
                using (var fine = new ManualResetEventSlim())
                {
                    var uploader = new Uploader();
                    // Only completion is awaited here; the listing below shows whether the upload
                    // worked.
                    uploader.UploadComplete += (s, e) => fine.Set();
                    uploader.UploadFiles(files);
                    FileServer.Wait(fine);
                }

                // Order detail 1 is the first one on a fresh server.
                List<FileTransferClient.DownloadFotoInfo> foto = Utility.GetDettOrdineFiles(1, "mario", "x", "", "");
                // The same ids in upload order, which the loop below relies on to pair foto[i]
                // with files[i].
                Assert.Equal(files.Select(f => f.IDFoto), foto.Select(f => f.IDFoto));
                Assert.All(foto, f => Assert.Equal(".jpg", f.Estensione));
                // Another user gets an empty list for the same detail.
                Assert.Empty(Utility.GetDettOrdineFiles(1, "luigi", "x", "", ""));

                string cartella = Path.Combine(server.Work, "ordine");
                Directory.CreateDirectory(cartella);
                var download = new Downloader(false);
                for (int i = 0; i < foto.Count; i++)
                {
                    // NomeFile is a full target path here, so the file lands in cartella; no
                    // TipoFile is set.
                    string path = download.DownloadFile(new FileDownloadInfo { IDFile = foto[i].IDFoto, NomeFile = Path.Combine(cartella, foto[i].IDFoto + foto[i].Estensione), User = "mario" });
                    // The bytes match the source files, so photos of this size come back
                    // unaltered.
                    Assert.Equal(File.ReadAllBytes(files[i].FileName), File.ReadAllBytes(path));
                }
            }
        }
    }
}
