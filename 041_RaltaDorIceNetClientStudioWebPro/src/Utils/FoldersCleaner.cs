using System;
using System.Collections.Generic;
using System.IO;

namespace RaltaDor.IceNet.Client.Studio.WebProxy.Utils
{
    /// <summary>
    /// Junk folder remover.
    /// </summary>
    public class FoldersCleaner
    {
        /// <summary>
        /// Defines a directory pattern pair.
        /// </summary>
        class DirectoryPattern
        {
            /// <summary>
            /// Attributes
            /// </summary>
            public DirectoryInfo directory;
            public string pattern;

            /// <summary>
            /// Constructor.
            /// </summary>
            public DirectoryPattern(DirectoryInfo directory, string pattern)
            {
                this.directory = directory;
                this.pattern = pattern;
            }
        }

        /// <summary>
        /// Static lists: registrations accumulate for the whole process and are never cleared, even
        /// after Delete.
        /// </summary>
        private static List<DirectoryInfo> ltDirectories = new List<DirectoryInfo>();
        private static List<DirectoryPattern> ltPatterns = new List<DirectoryPattern>();

        /// <summary>
        /// Suppressed removal of folder.
        /// </summary>
        /// <param name="directory">Folder to be removed.</param>
        private static void DeleteQuietly(DirectoryInfo directory)
        {
            try
            {
                // Recursive delete; any failure such as a locked file is swallowed and the folder
                // is left.
                directory.Delete(true);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Enlists application data path for garbage collection.
        /// </summary>
        /// <param name="path"></param>
        public static void RegisterPath(string path)
        {
            RegisterDir(new DirectoryInfo(path));
        }

        /// <summary>
        /// Enlists folder to be deleted on next restart.
        /// </summary>
        /// <param name="directory"></param>
        public static void RegisterDir(DirectoryInfo directory)
        {
            ltDirectories.Add(directory);
        }

        /// <summary>
        /// Enlists folders matching a name pattern that shall be deleted, if they are older than current day.
        /// </summary>
        /// <param name="directory">Folder to search within.</param>
        /// <param name="pattern">Name pattern using wild cards (* and ?)</param>
        public static void RegisterOldDirectoryPattern(DirectoryInfo directory, string pattern)
        {
            ltPatterns.Add(new DirectoryPattern(directory, pattern));
        }

        /// <summary>
        /// Removes all registered folders.
        /// </summary>
        public static void Delete()
        {
            foreach (DirectoryInfo directory in ltDirectories)
            {
                DeleteQuietly(directory);
            }
            foreach (DirectoryPattern folderAndPattern in ltPatterns)
            {
                DirectoryInfo directory = folderAndPattern.directory;
                string pattern = folderAndPattern.pattern;
                // Only direct subfolders matching the pattern are considered, not nested ones.
                DirectoryInfo[] oldDirs = directory.GetDirectories(pattern);

                DateTime dtNow = System.DateTime.Now;
                foreach (DirectoryInfo oldDir in oldDirs)
                {
                    DateTime dtDirCreationTime = oldDir.CreationTime;
                    // Days counts whole 24-hour periods, so a folder must be at least a day old,
                    // not merely from an earlier date: created 23:00 yesterday is kept at 10:00
                    // today.
                    if (dtNow.Subtract(dtDirCreationTime).Days > 0)
                        DeleteQuietly(oldDir);
                }
            }
        }
    }
}
