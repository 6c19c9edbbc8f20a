/*
 * Drives the download classes against a local file service that each test starts through
 * FileServer. Scarica runs one SingleDownloader and blocks until its DownloadComplete event hands
 * back the FileDownloadInfo; NomeFile then holds the local path, or null on failure. The tests
 * check where each file type lands and that failures still complete. They also check that
 * Downloader(true) works its queue in order and reports progress. The collection attribute keeps
 * these tests from running in parallel with the others that share the same endpoint.
 */
using System.Collections.Generic;
using System.IO;
using System.Threading;
using CommonData;
using FileTransfer.Download;
using Xunit;

namespace FileTransfer.Tests
{
    [Collection("FileService")]
    public class DownloadTests
    {
        /// <summary>
        /// A price list in the node form the program reads, with Versione 12; the FileTransfer
        /// UtilityTests reuse it, which is why it is internal.
        /// </summary>
        internal const string Listino = "<listino>\n<Root Type=\"Folder\" Visible=\"true\" Name=\"Root\">\n<Versione Type=\"ValueInt\" Visible=\"true\" Name=\"Versione\">\n<Value>12</Value>\n</Versione>\n</Root>\n</listino>";
        private const string Comuni = "<ComuniItalia version=\"3\"><Comune>Roma</Comune></ComuniItalia>";

        private static FileDownloadInfo Scarica(FileDownloadInfo file)
        {
            // This stays null if the event never fires, but Wait fails the test after 60 seconds
            // before that matters.
            FileDownloadInfo scaricato = null;
            using (var fine = new ManualResetEventSlim())
            {
                var downloader = new SingleDownloader();
                // The result comes back through the event and the captured local; Set releases the
                // wait below.
                downloader.DownloadComplete += (s, e) => { scaricato = e.DownloadedFile; fine.Set(); };
                downloader.DownloadFile(file);
                FileServer.Wait(fine);
            }
            return scaricato;
        }

        [Fact]
        public void ThePriceListComesZippedAndIsUnzippedIntoTheBaseFolder()
        {
            using (var server = new FileServer())
            {
                File.WriteAllText(Path.Combine(server.FilesDir, "listino.xml"), Listino);

                // The result keeps IDFile -100 and has NomeFile replaced by the full local path.
                var scaricato = Scarica(new FileDownloadInfo { IDFile = -100, NomeFile = "listino.xml", TipoFile = SyncFileType.Listino, User = "mario" });

                // The target folder comes from FileTypeInfo.GetDirectory rather than a fixed path,
                // since each FileServer sets its own XDG_CONFIG_HOME.
                string atteso = Path.Combine(FileTypeInfo.GetDirectory(SyncFileType.Listino, TipoFileDownload.TabellaSync), "listino.xml");
                Assert.Equal(-100, scaricato.IDFile);
                Assert.Equal(atteso, scaricato.NomeFile);
                // The local file ends up with exactly the text placed on the server.
                Assert.Equal(Listino, File.ReadAllText(atteso));
            }
        }

        [Fact]
        public void ASyncFileLandsInTheFolderOfItsType()
        {
            using (var server = new FileServer())
            {
                byte[] contenuto = { 1, 2, 3, 4, 5 };
                File.WriteAllBytes(Path.Combine(server.FilesDir, "57.png"), contenuto);

                // With TipoFileDwnld left unset, the file still lands in the ftGrafica folder for
                // TabellaSync.
                var scaricato = Scarica(new FileDownloadInfo { IDFile = 57, NomeFile = "57.png", TipoFile = SyncFileType.ftGrafica });

                string atteso = Path.Combine(FileTypeInfo.GetDirectory(SyncFileType.ftGrafica, TipoFileDownload.TabellaSync), "57.png");
                Assert.Equal(atteso, scaricato.NomeFile);
                Assert.Equal(contenuto, File.ReadAllBytes(atteso));
            }
        }

        /// <summary>An event album's photo goes to the folder the user chose (ucpartypix), not to the folder of its type.</summary>
        [Fact]
        public void AFileWithAForcedFolderLandsThere()
        {
            using (var server = new FileServer())
            {
                byte[] contenuto = { 0xFF, 0xD8, 0xFF, 0xD9 };
                File.WriteAllBytes(Path.Combine(server.FilesDir, "torta.jpg"), contenuto);
                // The folder is created beforehand in the test work area and passed as
                // ForcePathFolder.
                string cartella = Directory.CreateDirectory(Path.Combine(server.Work, "Compleanno502")).FullName;

                var scaricato = Scarica(new FileDownloadInfo { IDFile = 70010, NomeFile = "torta.jpg", TipoFile = SyncFileType.album,
                    TipoFileDwnld = TipoFileDownload.Foto, ForcePathFolder = cartella });

                Assert.Equal(Path.Combine(cartella, "torta.jpg"), scaricato.NomeFile);
                Assert.Equal(contenuto, File.ReadAllBytes(scaricato.NomeFile));
                // The album folder for photos does not receive this file.
                Assert.False(File.Exists(Path.Combine(FileTypeInfo.GetDirectory(SyncFileType.album, TipoFileDownload.Foto), "torta.jpg")));
            }
        }

        /// <summary>
        /// The program's managers wait for the completion of their file: a failed download still
        /// completes, with no local file.
        /// </summary>
        [Fact]
        public void AFileTheServerLacksStillCompletes()
        {
            using (var server = new FileServer())
            {
                // The server's data folder holds no 58.png.
                var scaricato = Scarica(new FileDownloadInfo { IDFile = 58, NomeFile = "58.png", TipoFile = SyncFileType.ftGrafica });

                Assert.Equal(58, scaricato.IDFile);
                // Failure shows as a null NomeFile, with IDFile kept so the caller can tell which
                // file failed.
                Assert.Null(scaricato.NomeFile);
                Assert.False(File.Exists(Path.Combine(FileTypeInfo.GetDirectory(SyncFileType.ftGrafica, TipoFileDownload.TabellaSync), "58.png")));
            }
        }

        /// <summary>A file the program cannot write (here a folder no one may write in) completes with no file name, as a failure.</summary>
        [Fact]
        public void AFileThatCannotBeWrittenCompletesWithNoFile()
        {
            using (var server = new FileServer())
            {
                File.WriteAllBytes(Path.Combine(server.FilesDir, "torta.jpg"), new byte[] { 0xFF, 0xD8, 0xFF, 0xD9 });

                var scaricato = Scarica(new FileDownloadInfo { IDFile = 70010, NomeFile = "torta.jpg", TipoFile = SyncFileType.album,
                    TipoFileDwnld = TipoFileDownload.Foto, ForcePathFolder = "/proc" });

                Assert.Null(scaricato.NomeFile);
            }
        }

        /// <summary>
        /// With the file service down (the only endpoint does not answer) the price list still completes, with its id and
        /// no file name, which ListinoManager takes for a failed download; the blocking form answers no path.
        /// </summary>
        [Fact]
        public void WithTheServiceDownADownloadCompletesWithNoFile()
        {
            using (var server = new FileServer())
            {
                // Abort leaves the host Closed, so Dispose skips Close and only removes the
                // folders.
                server.Stop();

                var scaricato = Scarica(new FileDownloadInfo { IDFile = -100, NomeFile = "listino.xml", TipoFile = SyncFileType.Listino });

                Assert.Equal(-100, scaricato.IDFile);
                Assert.Null(scaricato.NomeFile);
                // The blocking DownloadFile of a Downloader built with false returns null here
                // instead of a path.
                Assert.Null(new Downloader(false).DownloadFile(new FileDownloadInfo { IDFile = 9, NomeFile = "9.png", TipoFile = SyncFileType.ftImage }));
            }
        }

        [Fact]
        public void TheProgramsDownloaderFetchesItsQueueInOrder()
        {
            using (var server = new FileServer())
            {
                File.WriteAllText(Path.Combine(server.FilesDir, "listino.xml"), Listino);
                File.WriteAllText(Path.Combine(server.FilesDir, "ComuniItalia.xml"), Comuni);
                // Made with no synchronization context (as off the UI thread): events come on the worker.
                var contesto = SynchronizationContext.Current;
                // The context is cleared only around the constructor and put back right after, so
                // the rest of the test runs under its usual context.
                SynchronizationContext.SetSynchronizationContext(null);
                var download = new Downloader(true);
                SynchronizationContext.SetSynchronizationContext(contesto);
                var completati = new List<FileDownloadInfo>();
                var progress = new List<int>();
                using (var fine = new ManualResetEventSlim())
                {
                    download.DownloadProgress += (s, e) => progress.Add(e.ProgressPercentange);
                    // The event is set only on the second completion, so the wait covers the whole
                    // queue.
                    download.DownloadComplete += (s, e) => { completati.Add(e.DownloadedFile); if (completati.Count == 2) fine.Set(); };
                    download.Add(new FileDownloadInfo { IDFile = -100, NomeFile = "listino.xml", TipoFile = SyncFileType.Listino });
                    download.Add(new FileDownloadInfo { IDFile = -250, NomeFile = "ComuniItalia.xml", TipoFile = SyncFileType.ComuniItalia });
                    FileServer.Wait(fine);
                }

                Assert.Equal(new[] { -100, -250 }, completati.ConvertAll(f => f.IDFile));
                // Each file reports 0 and then 100, in queue order, with nothing in between for
                // files this small.
                Assert.Equal(new[] { 0, 100, 0, 100 }, progress);
                Assert.Equal(Comuni, File.ReadAllText(completati[1].NomeFile));
                // NomeFile is the full path inside the ComuniItalia folder.
                Assert.Equal(Path.Combine(FileTypeInfo.GetDirectory(SyncFileType.ComuniItalia, TipoFileDownload.TabellaSync), "ComuniItalia.xml"), completati[1].NomeFile);

                // The blocking form answers the local path.
                File.WriteAllBytes(Path.Combine(server.FilesDir, "9.png"), new byte[] { 9 });
                // Runs on the same Downloader after its queue has emptied.
                string path = download.DownloadFile(new FileDownloadInfo { IDFile = 9, NomeFile = "9.png", TipoFile = SyncFileType.ftImage });
                Assert.Equal(new byte[] { 9 }, File.ReadAllBytes(path));
            }
        }
    }
}
