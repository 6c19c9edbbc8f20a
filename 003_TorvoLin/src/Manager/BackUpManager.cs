/*
 * Keeps one backup copy of a directory in a sibling folder named after it plus "BK". Backup
 * replaces that copy with a fresh recursive copy, restore deletes the live directory and moves the
 * copy into its place, and cleanup deletes the copy. The name is built by plain string
 * concatenation, so "C:\Data" pairs with "C:\DataBK".
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace TorvoLin.Manager
{
    public class BackUpManager
    {
        private static void Copy(string sourceDirectory, string targetDirectory)
        {
            DirectoryInfo targetDirectoryInfo = new DirectoryInfo(targetDirectory);
            DirectoryInfo sourceDirectoryInfo = new DirectoryInfo(sourceDirectory);
            if (targetDirectoryInfo.Exists)
                targetDirectoryInfo.Delete(true);
            CopyAll(sourceDirectoryInfo, targetDirectoryInfo);

        }
        /// <summary>
        /// Removes the directory at sourceDirectory and moves the one at targetDirectory into that
        /// path, so no backup remains after a restore. The backup must exist, because the live
        /// directory is already gone when the move runs.
        /// </summary>
        private static void Delete(string sourceDirectory, string targetDirectory)
        {
            DirectoryInfo targetDirectoryInfo = new DirectoryInfo(sourceDirectory);
            DirectoryInfo sourceDirectoryInfo = new DirectoryInfo(targetDirectory);
            if (targetDirectoryInfo.Exists)
                targetDirectoryInfo.Delete(true);
            sourceDirectoryInfo.MoveTo(sourceDirectory);

        }

        /// <summary>
        /// Creates the target if needed, overwrites files of the same name and recurses into each
        /// subdirectory.
        /// </summary>
        private static void CopyAll(DirectoryInfo source, DirectoryInfo target)
        {
            if (!Directory.Exists(target.FullName))
            {
                Directory.CreateDirectory(target.FullName);
            }

            // Copy each file into it's new directory.
            foreach (FileInfo fi in source.GetFiles())
            {
                fi.CopyTo(Path.Combine(target.FullName, fi.Name), true);
            }

            // Copy each subdirectory using recursion.
            foreach (DirectoryInfo diSourceSubDir in source.GetDirectories())
            {
                DirectoryInfo nextTargetSubDir =
                    target.CreateSubdirectory(diSourceSubDir.Name);
                CopyAll(diSourceSubDir, nextTargetSubDir);
            }
        }

        public static void ExecuteBackup(string DirPath)
        {
            Copy(DirPath, DirPath + "BK");
        }
        public static void ExecuteRestore(string DirPath)
        {
            Delete(DirPath, DirPath + "BK");
        }

       public static void ExecuteCleanUp(string DirPath)
        {
            DirectoryInfo targetDirectoryInfo = new DirectoryInfo(DirPath+ "BK");
            if (targetDirectoryInfo.Exists)
                targetDirectoryInfo.Delete(true);
        }
    }
}
