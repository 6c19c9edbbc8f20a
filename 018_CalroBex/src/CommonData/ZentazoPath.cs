using System;
using System.IO;

namespace CommonData
{
    /// <summary>
    /// The program's local folders and files. Everything the program writes sits under the base
    /// folder in the user's application-data folder; ApplicationPath is the folder the program runs
    /// from. The paths are built on each call, so they follow the current user's folder.
    /// HaltoPath is the same class under its other name.
    /// </summary>
    public class ZentazoPath
    {
        protected ZentazoPath()
        {
        }

        /// <summary>
        /// Base folder of the program's data; it is created when missing, so files (settings,
        /// trace) can be written straight into it.
        /// </summary>
        public static string ZentazoFolderBase
        {
            get
            {
                string path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Zentazo");
                if (!Directory.Exists(path))
                    Directory.CreateDirectory(path);
                return path;
            }
        }

        /// <summary>Folder of the running program (its shipped files: template.jpg, layouts...).</summary>
        public static string ApplicationPath
        {
            get { return AppDomain.CurrentDomain.BaseDirectory.TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar); }
        }

        /// <summary>The price list, downloaded into the base folder (SyncFileType.ftListino).</summary>
        public static string ListinoPath { get { return Path.Combine(ZentazoFolderBase, "listino.xml"); } }

        /// <summary>The graphics price list, downloaded into the Sync folder (no folder of its own in FileTypeInfo).</summary>
        public static string ListinoGrafichePath { get { return Path.Combine(ZentazoFolderBase, "Sync", "grafiche.xml"); } }

        /// <summary>The list of Italian towns, downloaded into the Sync folder like the graphics price list.</summary>
        public static string ComuniItaliaPath { get { return Path.Combine(ZentazoFolderBase, "Sync", "ComuniItalia.xml"); } }

        public static string SettingsPath { get { return Path.Combine(ZentazoFolderBase, "settings.xml"); } }

        public static string TracePath { get { return Path.Combine(ZentazoFolderBase, "trace.xml"); } }

        /// <summary>Photos copied locally for the books (loose photos).</summary>
        public static string ZentazoFotoScioltePath { get { return Path.Combine(ZentazoFolderBase, "FotoSciolte"); } }

        /// <summary>Synchronised page layouts: the Sync\Layout folder that FileTypeInfo fills.</summary>
        public static string LayoutPathGen { get { return Path.Combine(ZentazoFolderBase, "Sync", "Layout"); } }

        public static string LayoutPath { get { return LayoutPathGen; } }

        public static string LayoutPathSmart { get { return Path.Combine(LayoutPathGen, "Smart"); } }

        /// <summary>Layouts shipped with the program, copied into LayoutPath when missing there.</summary>
        public static string LayoutAppPath { get { return Path.Combine(ApplicationPath, "Sync", "Layout"); } }

        /// <summary>Design files (SyncFileType.ftDesign), outside the Sync tree.</summary>
        public static string SyncPath { get { return Path.Combine(ZentazoFolderBase, "Design"); } }

        /// <summary>Fairy-tale files (SyncFileType.ftFiaba), outside the Sync tree.</summary>
        public static string SyncPathFiabe { get { return Path.Combine(ZentazoFolderBase, "Fiabe"); } }

        public static string TemiPathGen { get { return Path.Combine(ZentazoFolderBase, "Temi"); } }

        public static string GradientPathGen { get { return Path.Combine(ZentazoFolderBase, "Gradienti"); } }

        public static string EffettiPath { get { return Path.Combine(ZentazoFolderBase, "Effetti"); } }

        public static string MFPath { get { return Path.Combine(ZentazoFolderBase, "MultiFoto"); } }

        public static string ReservedPath { get { return Path.Combine(ZentazoFolderBase, "Reserved"); } }

        public static string FacebookPath { get { return Path.Combine(ZentazoFolderBase, "Facebook"); } }

        /// <summary>Backups of the photo orders of the shop version.</summary>
        public static string BRIVOBEXOrdini { get { return Path.Combine(ZentazoFolderBase, "BRIVOBEXOrdini"); } }

        /// <summary>Photos of orders downloaded from the server.</summary>
        public static string ZentazoOrdiniServer { get { return Path.Combine(ZentazoFolderBase, "OrdiniServer"); } }

        /// <summary>Working folder for temporary files; created when missing.</summary>
        public static string ZentazoTemporaryPath
        {
            get
            {
                string path = Path.Combine(ZentazoFolderBase, "Temp");
                if (!Directory.Exists(path))
                    Directory.CreateDirectory(path);
                return path;
            }
        }

        public static string ZentazoTemporaryThumb { get { return Path.Combine(ZentazoTemporaryPath, "Thumb"); } }

        /// <summary>A file or folder name inside the temporary folder.</summary>
        public static string CombinaPathTemp(string nome)
        {
            return Path.Combine(ZentazoTemporaryPath, nome);
        }
    }

    /// <summary>
    /// ZentazoPath under its other name: the same folders, the brand-named members pointing at it.
    /// </summary>
    public class HaltoPath : ZentazoPath
    {
        protected HaltoPath()
        {
        }

        public static string HaltoFolderBase { get { return ZentazoFolderBase; } }

        public static string HaltoFotoScioltePath { get { return ZentazoFotoScioltePath; } }

        public static string HaltoTemporaryThumb { get { return ZentazoTemporaryThumb; } }

        public static string HaltoOrdiniServer { get { return ZentazoOrdiniServer; } }
    }
}
