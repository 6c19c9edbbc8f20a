/*
 * Checks where synchronised files go on disk, using FileTypeInfo.GetDirectory and SynkFilePaths,
 * and checks the defaults and the Clone of FileDownloadInfo. Each test points XDG_CONFIG_HOME at
 * its own temporary folder, which Mono uses as the application-data folder. All expected paths are
 * built under that folder's "Zentazo" subfolder. Dispose puts the variable back and deletes the
 * folder.
 */
using System;
using System.IO;
using CommonData;
using Xunit;

namespace CommonData.Tests
{
    /// <summary>
    /// Job 4: where synchronised files go on disk, and the transfer items. The user's
    /// application-data folder is pointed at a temporary folder (XDG_CONFIG_HOME under Mono).
    /// </summary>
    public class LocalFoldersTests : IDisposable
    {
        private readonly string dir = Path.Combine(Path.GetTempPath(), "CommonDataTests_" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// The old value is read in the field initialiser, before the constructor overwrites it. If
        /// it was null, Dispose's SetEnvironmentVariable call removes the variable again.
        /// </summary>
        private readonly string previous = Environment.GetEnvironmentVariable("XDG_CONFIG_HOME");

        public LocalFoldersTests()
        {
            Directory.CreateDirectory(dir);
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", dir);
        }

        public void Dispose()
        {
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", previous);
            Directory.Delete(dir, true);
        }

        /// <summary>
        /// This is recomputed on every access, so it follows whatever XDG_CONFIG_HOME holds at that
        /// moment.
        /// </summary>
        private string Base { get { return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Zentazo"); } }

        [Fact]
        public void EachFileTypeHasItsOwnFolderCreatedOnDemand()
        {
            string sync = Path.Combine(Base, "Sync");
            // Each file type maps to a subfolder of Sync; for example, ftMaschera goes to
            // Sync/Grafiche/Maschere.
            Assert.Equal(Path.Combine(sync, "Grafiche", "Maschere"), FileTypeInfo.GetDirectory(SyncFileType.ftMaschera, TipoFileDownload.TabellaSync));
            Assert.Equal(Path.Combine(sync, "Layout"), FileTypeInfo.GetDirectory(SyncFileType.ftLayout, TipoFileDownload.TabellaSync));
            Assert.Equal(Path.Combine(sync, "Images"), FileTypeInfo.GetDirectory(SyncFileType.ftImage, TipoFileDownload.TabellaSync));
            Assert.Equal(Path.Combine(sync, "Flash"), FileTypeInfo.GetDirectory(SyncFileType.ftFlash, TipoFileDownload.TabellaSync));
            // ftUnspecified gets the Sync folder itself.
            Assert.Equal(sync, FileTypeInfo.GetDirectory(SyncFileType.ftUnspecified, TipoFileDownload.TabellaSync));
            // GetDirectory creates the folder it returns. Pdf was never asked for, so it does not
            // exist.
            Assert.True(Directory.Exists(Path.Combine(sync, "Grafiche", "Maschere")));
            Assert.False(Directory.Exists(Path.Combine(sync, "Pdf")));

            // The price list lands in the base folder, where the program reads it; fairy tales and
            // designs go to their own folders outside Sync.
            Assert.Equal(Base, FileTypeInfo.GetDirectory(SyncFileType.ftListino, TipoFileDownload.TabellaSync));
            // The ZentazoPath and HaltoPath properties are read under the same redirected
            // variable, so both sides of each check point into the temporary folder.
            Assert.Equal(ZentazoPath.ListinoPath,
                SynkFilePaths.GetPath(new FileDownloadInfo { NomeFile = "listino.xml", TipoFile = SyncFileType.ftListino }));
            Assert.Equal(ZentazoPath.ComuniItaliaPath,
                SynkFilePaths.GetPath(new FileDownloadInfo { NomeFile = "ComuniItalia.xml", TipoFile = SyncFileType.ComuniItalia }));
            Assert.Equal(HaltoPath.ListinoGrafichePath,
                SynkFilePaths.GetPath(new FileDownloadInfo { NomeFile = "grafiche.xml", TipoFile = SyncFileType.ListinoGrafiche }));
            Assert.Equal(ZentazoPath.SyncPathFiabe, FileTypeInfo.GetDirectory(SyncFileType.ftFiaba, TipoFileDownload.TabellaSync));
            Assert.Equal(HaltoPath.SyncPath, FileTypeInfo.GetDirectory(SyncFileType.ftDesign, TipoFileDownload.TabellaSync));
            Assert.True(Directory.Exists(ZentazoPath.SyncPathFiabe));
        }

        [Fact]
        public void AFolderThatCannotBeMadeGivesAnEmptyPath()
        {
            // The application-data folder is a file: nothing can be created under it.
            string file = Path.Combine(dir, "unfile");
            System.IO.File.WriteAllText(file, "x");
            // With the variable pointing at a file, no folder can be created under it, and
            // GetDirectory answers with an empty string instead of throwing.
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", file);
            Assert.Equal("", FileTypeInfo.GetDirectory(SyncFileType.ftGrafica, TipoFileDownload.TabellaSync));
        }

        [Fact]
        public void SyncPathsCombineTheFolderWithTheFileName()
        {
            var info = new FileDownloadInfo { NomeFile = "123.jpg", TipoFile = SyncFileType.ftGrafica };
            // ftGrafica files live in Sync/Grafiche/Grafiche.
            string grafiche = Path.Combine(Base, "Sync", "Grafiche", "Grafiche");
            Assert.Equal(Path.Combine(grafiche, "123.jpg"), SynkFilePaths.GetPath(info));
            Assert.Equal(Path.Combine(grafiche, "123.png"), SynkFilePaths.GetPngPath(info));
            // The ICO path keeps the folder, drops the extension and appends "._ICO.png": a/b.jpg
            // becomes a/b._ICO.png.
            Assert.Equal(Path.Combine("a", "b._ICO.png"), SynkFilePaths.GetIcoPath(Path.Combine("a", "b.jpg")));
        }

        [Fact]
        public void ADownloadItemCopyCanBeChangedAlone()
        {
            var info = new FileDownloadInfo { IDFile = 7, NomeFile = "7.png", TipoFile = SyncFileType.ftImage, User = "u" };
            // A new item defaults to TabellaSync, with DoZip and Crypt both false.
            Assert.Equal(TipoFileDownload.TabellaSync, info.TipoFileDwnld);
            Assert.False(info.DoZip);
            Assert.False(info.Crypt);

            // The clone carries every field over, and changing it leaves the original unchanged.
            FileDownloadInfo copia = info.Clone();
            copia.NomeFile = "8.png";
            copia.Crypt = true;
            Assert.Equal(7, copia.IDFile);
            Assert.Equal("u", copia.User);
            Assert.Equal("7.png", info.NomeFile);
            Assert.False(info.Crypt);
        }
    }
}
