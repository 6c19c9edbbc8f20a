/*
 * Builds local paths for sync files by joining the folder from FileTypeInfo.GetDirectory with the
 * file name. It also derives ".png" and "_ICO.png" sibling names.
 */
using System.IO;

namespace CommonData
{
    public class SynkFilePaths
    {
        public static string GetPath(FileDownloadInfo info)
        {
            // If GetDirectory fails and returns an empty string, the result is just NomeFile.
            return Path.Combine(FileTypeInfo.GetDirectory(info.TipoFile, TipoFileDownload.TabellaSync), info.NomeFile);
        }

        public static string GetPngPath(FileDownloadInfo info)
        {
            return Path.Combine(FileTypeInfo.GetDirectory(info.TipoFile, TipoFileDownload.TabellaSync), Path.ChangeExtension(info.NomeFile, ".png"));
        }

        public static string GetPngPath(string info)
        {
            return Path.ChangeExtension(info, ".png");
        }
 
        public static string GetIcoPath(string info)
        {
            // ChangeExtension adds a period before an extension that lacks one. Example:
            // "foto.jpg" becomes "foto._ICO.png".
            return Path.ChangeExtension(info, "_ICO.png");
        }
    }
}
