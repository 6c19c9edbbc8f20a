/*
 * Maps a SyncFileType to a local folder under ZentazoPath.ZentazoFolderBase and creates every
 * folder on the way, so the caller gets a path that exists. Most types land in a subfolder of
 * "<base>\Sync". A few use the base folder itself or other ZentazoPath folders. Types that match
 * no branch get the Sync folder. Any exception during the checks or creation is swallowed and an
 * empty string is returned instead.
 */
using System;
using System.IO;

namespace CommonData
{
    public class FileTypeInfo
    {
        /// <summary>
        /// Folder of a sync file type, whatever the kind of download.
        /// </summary>
        public static string GetDirectory(SyncFileType FileType)
        {
            // Forwards with TipoFileDownload.Default, so both overloads give the same folder for
            // the same file type.
            return GetDirectory(FileType, TipoFileDownload.Default);
        }

        /// <summary>
        /// Builds the base and Sync folders first, creating them if needed. It then picks one
        /// target by FileType and creates only that target. Example: ftMaschera gives
        /// "&lt;base&gt;\Sync\Grafiche\Maschere".
        /// </summary>
        public static string GetDirectory(SyncFileType FileType, TipoFileDownload tipoFileDownload)
        {
            try
            {
                if (!Directory.Exists(ZentazoPath.ZentazoFolderBase))
                {
                    Directory.CreateDirectory(ZentazoPath.ZentazoFolderBase);
                }

                string FileFolder = Path.Combine(ZentazoPath.ZentazoFolderBase, "Sync");

                if (!Directory.Exists(FileFolder))
                {
                    Directory.CreateDirectory(FileFolder);
                }
                
                // The local names do not match the folder text. FlashFilesFolder is "Images" and
                // ImageFilesFolder is "Flash". The branches below pair ftFlash with "Sync\Flash"
                // and ftImage with "Sync\Images".
                string FlashFilesFolder = Path.Combine(FileFolder, "Images");
                string ImageFilesFolder = Path.Combine(FileFolder, "Flash");
                string PdfFilesFolder = Path.Combine(FileFolder, "Pdf");
                string HTMLFilesFolder = Path.Combine(FileFolder, "HTML");
                string LayoutFilesFolder = Path.Combine(FileFolder, "Layout");
                string SysLayoutFilesFolder = Path.Combine(FileFolder, "Layout pagina");
                string ShapeFolder = Path.Combine(FileFolder, "Grafiche");
                string GraficheFilesFolder = Path.Combine(ShapeFolder, "Grafiche");
                string MaschereFilesFolder = Path.Combine(ShapeFolder, "Maschere");
                string UnspecifiedFilesFolder = Path.Combine(FileFolder, "Unspecified");
                string MiniatureFilesFolder = Path.Combine(FileFolder, "Miniature");

                // "Grafiche" is created on every call, whatever the file type, before any branch
                // is chosen.
                if (!Directory.Exists(ShapeFolder))  Directory.CreateDirectory(ShapeFolder);

                if (FileType == SyncFileType.ftFlash)
                {
                    if (!Directory.Exists(ImageFilesFolder)) Directory.CreateDirectory(ImageFilesFolder);                    
                    return ImageFilesFolder;
                }
                else if (FileType == SyncFileType.ftGrafica)
                {
                    if (!Directory.Exists(GraficheFilesFolder)) Directory.CreateDirectory(GraficheFilesFolder);                
                    return GraficheFilesFolder; 
                }
                else if (FileType == SyncFileType.ftHTML)
                {
                    if (!Directory.Exists(HTMLFilesFolder)) Directory.CreateDirectory(HTMLFilesFolder);
                    return HTMLFilesFolder;
                }
                else if (FileType == SyncFileType.ftImage)
                {
                    if (!Directory.Exists(FlashFilesFolder)) Directory.CreateDirectory(FlashFilesFolder);
                    return FlashFilesFolder;
                }
                else if (FileType == SyncFileType.ftLayout)
                {
                    if (!Directory.Exists(LayoutFilesFolder)) Directory.CreateDirectory(LayoutFilesFolder);
                    return LayoutFilesFolder;
                }
                else if (FileType == SyncFileType.ftMaschera)
                {
                    
                        if (!Directory.Exists(MaschereFilesFolder)) Directory.CreateDirectory(MaschereFilesFolder);
                        return MaschereFilesFolder;
                }
                else if (FileType == SyncFileType.ftPdf)
                {
                    if (!Directory.Exists(PdfFilesFolder)) Directory.CreateDirectory(PdfFilesFolder);  
                    return PdfFilesFolder;
                }
                else if (FileType == SyncFileType.ftSysLayout)
                {
                    if (!Directory.Exists(SysLayoutFilesFolder)) Directory.CreateDirectory(SysLayoutFilesFolder);
                    return SysLayoutFilesFolder;
                }
                else if (FileType == SyncFileType.ftListino)
                {
                    // Price-list files go straight into the base folder, not into the Sync tree.
                    if (!Directory.Exists(ZentazoPath.ZentazoFolderBase)) Directory.CreateDirectory(ZentazoPath.ZentazoFolderBase);
                    return ZentazoPath.ZentazoFolderBase;
                }
                else if (FileType == SyncFileType.ftFiaba)
                {
                    // Fiabe and design files use the paths from ZentazoPath, outside the Sync tree
                    // built above.
                    if (!Directory.Exists(ZentazoPath.SyncPathFiabe)) Directory.CreateDirectory(ZentazoPath.SyncPathFiabe);
                    return ZentazoPath.SyncPathFiabe;
                }
                else if (FileType == SyncFileType.ftDesign)
                {
                    if (!Directory.Exists(ZentazoPath.SyncPath)) Directory.CreateDirectory(ZentazoPath.SyncPath);
                    return ZentazoPath.SyncPath;
                }
                else if (FileType == SyncFileType.ftMiniature)
                {
                    if (!Directory.Exists(MiniatureFilesFolder)) Directory.CreateDirectory(MiniatureFilesFolder);
                    return MiniatureFilesFolder;
                }

                // Fallback for any file type not matched above. It re-checks the Sync folder,
                // which already exists at this point unless it was removed in between.
                if (!Directory.Exists(FileFolder)) Directory.CreateDirectory(FileFolder);
               
                return FileFolder;
            }
            catch (Exception)
            {
                // Any I/O or permission error becomes an empty string. A caller that passes it to
                // Path.Combine with a file name gets just the bare file name back.
                return "";
            }
        }
    }
}
