/*
 * Recursively copies a directory tree, creating target folders as needed and overwriting files of
 * the same name. Copy turns two paths into DirectoryInfo objects and hands them to CopyAll. The
 * second CopyAll overload also skips listed subdirectories and ignores files that fail to copy.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Linq;

namespace CommonData
{
    public class CopyDir
    {
        public static void Copy(string sourceDirectory, string targetDirectory)
        {
            DirectoryInfo diSource = new DirectoryInfo(sourceDirectory);
            DirectoryInfo diTarget = new DirectoryInfo(targetDirectory);

            CopyAll(diSource, diTarget);
        }

        public static void CopyAll(DirectoryInfo source, DirectoryInfo target)
        {
            // Check if the target directory exists, if not, create it.
            if (Directory.Exists(target.FullName) == false)
            {
                Directory.CreateDirectory(target.FullName);
            }

            // Copy each file into it's new directory.
            foreach (FileInfo fi in source.GetFiles())
            {
                // The true argument overwrites an existing target file, and any copy failure here
                // propagates and stops the rest of the walk.
                fi.CopyTo(Path.Combine(target.ToString(), fi.Name), true);
            }

            // Copy each subdirectory using recursion.
            foreach (DirectoryInfo diSourceSubDir in source.GetDirectories())
            {
                // CreateSubdirectory does not fail when the child folder already exists, so a
                // repeated run merges into the existing tree.
                DirectoryInfo nextTargetSubDir =
                    target.CreateSubdirectory(diSourceSubDir.Name);
                CopyAll(diSourceSubDir, nextTargetSubDir);
            }
        }

        public static void CopyAll(DirectoryInfo source, DirectoryInfo target, List<DirectoryInfo> esclusioni)
        {
            // Check if the target directory exists, if not, create it.
            if (Directory.Exists(target.FullName) == false)
            {
                Directory.CreateDirectory(target.FullName);
            }

            // Copy each file into it's new directory.
            foreach (FileInfo fi in source.GetFiles())
            {
                // Each copy is wrapped so that a failing file is left out and the loop goes on
                // with the next one.
                try
                {
                    fi.CopyTo(Path.Combine(target.ToString(), fi.Name), true);
                }
                catch { }
            }

            // Copy each subdirectory using recursion.
            foreach (DirectoryInfo diSourceSubDir in source.GetDirectories())
            {
                // A subdirectory is skipped, with all it contains, only when its FullName equals
                // an entry's FullName exactly as strings, so a difference in case or a trailing
                // separator keeps it included.
                if (esclusioni.Where(x => x.FullName == diSourceSubDir.FullName).Count() <= 0)
                {
                    DirectoryInfo nextTargetSubDir =
                        target.CreateSubdirectory(diSourceSubDir.Name);
                    CopyAll(diSourceSubDir, nextTargetSubDir, esclusioni);
                }
            }
        }
    }
}
