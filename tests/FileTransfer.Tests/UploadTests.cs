/*
 * Sends files through Uploader to a fresh local file service and checks what the server stores and
 * which ids come back. Foto builds an H5FileInfo for user mario on order ordine-1, with a pixel
 * limit above every image size used here. Carica subscribes to UploadComplete (and UploadProgress
 * when asked), starts UploadFiles and blocks until completion. The ids are written back into the
 * same objects that were passed in. The cases cover crop and resize, a repeated photo, photo-only
 * covers, publication uploads and cancelling.
 */
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows;
using CalroBex.StoreElement;
using CommonData;
using FileTransfer.Upload;
using Xunit;

namespace FileTransfer.Tests
{
    [Collection("FileService")]
    public class UploadTests
    {
        private static H5FileInfo Foto(string path, int width, int height)
        {
            return new H5FileInfo(path)
            {
                User = "mario", PasswordCrypt = "x", GUID = "ordine-1",
                PixelWidth = width, PixelHeight = height, JPGQuality = 90,
                TipoOrdine = TipoFormato.Foto, TipologiaFile = TipoFile.Photo, PixResize = 1000000,
            };
        }

        private static UploadFileCompleteEventArgs Carica(Uploader uploader, List<FileTransferInfo> files, List<UploadFileProgressEventArgs> progress = null)
        {
            UploadFileCompleteEventArgs esito = null;
            using (var fine = new ManualResetEventSlim())
            {
                uploader.UploadComplete += (s, e) => { esito = e; fine.Set(); };
                if (progress != null)
                    uploader.UploadProgress += (s, e) => { lock (progress) progress.Add(e); };
                uploader.UploadFiles(files);
                FileServer.Wait(fine);
            }
            return esito;
        }

        [Fact]
        public void UploadFilesCroppedAndResizedReachTheServerAndGetTheirIds()
        {
            using (var server = new FileServer())
            {
                var ritagliata = Foto(server.Jpeg("mare.jpg", 400, 300, Color.Blue), 400, 300);
                ritagliata.AreaCrop = new Rect(0.25, 0, 0.75, 1);   // the middle half: 200 x 300
                ritagliata.PixResize = 15000;                       // then at most 15000 pixels: 100 x 150
                var intera = Foto(server.Jpeg("monti.jpg", 320, 240, Color.Green), 320, 240);
                string fontPath = Path.Combine(server.Work, "titolo.ttf");
                File.WriteAllBytes(fontPath, Enumerable.Range(0, 5000).Select(i => (byte)i).ToArray());
                var font = new H5FileInfo(fontPath) { User = "mario", PasswordCrypt = "x", GUID = "ordine-1", TipoOrdine = TipoFormato.Generico, TipologiaFile = TipoFile.HeadingFonts };

                var progress = new List<UploadFileProgressEventArgs>();
                // List order fixes the ids: a fresh server numbers these uploads 1, 2 and 3.
                var esito = Carica(new Uploader(), new List<FileTransferInfo> { ritagliata, intera, font }, progress);

                Assert.Equal(UploadFotoEsito.ufSuccesful, esito.EsitoUpload);
                Assert.Equal(new[] { 1, 2, 3 }, new[] { ritagliata.IDFoto, intera.IDFoto, font.IDFoto });
                string[] ricevuti = server.Received();
                // Photos are stored as id.jpg and the font as id.fnt; Received sorts the names, so
                // the index follows the id.
                Assert.Equal(new[] { "1.jpg", "2.jpg", "3.fnt" }, ricevuti.Select(Path.GetFileName).ToArray());
                using (var img = Image.FromFile(ricevuti[0]))
                    Assert.Equal(new System.Drawing.Size(100, 150), img.Size);
                using (var img = Image.FromFile(ricevuti[1]))
                    Assert.Equal(new System.Drawing.Size(320, 240), img.Size);
                // The font arrives byte for byte.
                Assert.Equal(File.ReadAllBytes(fontPath), File.ReadAllBytes(ricevuti[2]));
                // At least one progress event reports 100 percent over all three files.
                Assert.Contains(progress, p => p.ProgressPercentange == 100 && p.TotFiles == 3);
            }
        }

        [Fact]
        public void APhotoTheServerAlreadyHoldsIsNotSentAgain()
        {
            using (var server = new FileServer())
            {
                string path = server.Jpeg("mare.jpg", 200, 100, Color.Blue);
                var prima = Foto(path, 200, 100);
                Assert.Equal(UploadFotoEsito.ufSuccesful, Carica(new Uploader(), new List<FileTransferInfo> { prima }).EsitoUpload);

                var seconda = Foto(path, 200, 100);
                // The same file with a new H5FileInfo and a new Uploader: the server hands back
                // the first id and stores no second copy.
                Assert.Equal(UploadFotoEsito.ufSuccesful, Carica(new Uploader(), new List<FileTransferInfo> { seconda }).EsitoUpload);

                Assert.Equal(prima.IDFoto, seconda.IDFoto);
                Assert.Single(server.Received());
            }
        }

        /// <summary>Covers sent as photos only skip every check on the server: each is still sent and gets its own id.</summary>
        [Fact]
        public void CoversSentAsPhotosOnlyEachGetTheirOwnId()
        {
            using (var server = new FileServer())
            {
                var copa = Foto(server.Jpeg("copa.jpg", 200, 100, Color.Blue), 200, 100);
                var copp = Foto(server.Jpeg("copp.jpg", 200, 100, Color.Green), 200, 100);
                // Two different images, both sent as SoloFoto.
                copa.TipoInvio = copp.TipoInvio = tagTipoInvio.SoloFoto;

                Assert.Equal(UploadFotoEsito.ufSuccesful, Carica(new Uploader(), new List<FileTransferInfo> { copa, copp }).EsitoUpload);

                Assert.Equal(new[] { 1, 2 }, new[] { copa.IDFoto, copp.IDFoto });
                Assert.Equal(2, server.Received().Length);
            }
        }

        [Fact]
        public void TheIdOfAPublicationUploadGoesToIDFotoPubblicazione()
        {
            using (var server = new FileServer())
            {
                var foto = Foto(server.Jpeg("mare.jpg", 200, 100, Color.Blue), 200, 100);
                foto.TipoInvio = tagTipoInvio.Pubblicazione;
                // A preset IDFoto that the upload must leave alone.
                foto.IDFoto = 77;
                Assert.Equal(UploadFotoEsito.ufSuccesful, Carica(new Uploader(), new List<FileTransferInfo> { foto }).EsitoUpload);

                // The new id, 1 on a fresh server, goes to IDFotoPubblicazione while IDFoto keeps
                // 77.
                Assert.Equal(1, foto.IDFotoPubblicazione);
                Assert.Equal(77, foto.IDFoto);
            }
        }

        [Fact]
        public void ACancelledUploadEndsCancelledAndTheServerKeepsNothing()
        {
            using (var server = new FileServer())
            {
                string path = Path.Combine(server.Work, "grande.bin");
                File.WriteAllBytes(path, new byte[4 * 1024 * 1024]);
                // No GUID is set here, unlike the photos built by Foto.
                var file = new H5FileInfo(path) { User = "mario", PasswordCrypt = "x", TipoOrdine = TipoFormato.Generico, TipologiaFile = TipoFile.Photo };

                UploadFileCompleteEventArgs esito = null;
                using (var fine = new ManualResetEventSlim())
                {
                    var uploader = new Uploader();
                    uploader.UploadComplete += (s, e) => { esito = e; fine.Set(); };
                    uploader.UploadFiles(new List<FileTransferInfo> { file });
                    uploader.CancelUpload();
                    FileServer.Wait(fine);
                }

                // Cancelling still raises UploadComplete, with Cancellato as the outcome.
                Assert.Equal(UploadFotoEsito.Cancellato, esito.EsitoUpload);
                // No id is assigned, and Received ignores index.txt, so an empty result means the
                // server kept no uploaded file.
                Assert.Equal(0, file.IDFoto);
                Assert.Empty(server.Received());
            }
        }
    }
}
