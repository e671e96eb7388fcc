using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using Lucene.Net.Analysis;
using Lucene.Net.Analysis.Standard;
using Lucene.Net.Store;
using RaltaDor.IceNet.Core.Runtime;
using RaltaDor.IceNet.Sdk.Utils;

namespace RaltaDor.IceNet.Domain.Fulltext.LuceneClient
{
    /// <summary>
    /// Names, paths and analyzer setup shared by indexing and search.
    /// </summary>
    public static class LuceneUtils
    {
        #region folder and file names

        /// <summary>
        /// Queries and analyzers must use the same Lucene version.
        /// </summary>
        internal const Lucene.Net.Util.Version LuceneVersion = Lucene.Net.Util.Version.LUCENE_30;

        /// <summary>
        /// File extensions for lucene index infrastructure files like tasks or index items
        /// </summary>
        public static class FileExtension
        {
            public const string Task = ".icefttask";
            public const string Item = ".iceftitem";
            public const string Auth = ".iceftauth";
            public const string Error = ".error";
            public const string RawText = ".txt";
        }

        /// <summary>
        /// Standard folder names
        /// </summary>
        public static class FolderName
        {
            public const string Queue = "queue";
            public const string Temp = "temp";
            public const string Index = "index";
            public const string Data = "data";
            public const string Error = "error";
        }
        #endregion

        #region index helper functions
        
        private static readonly ILogger s_pLog = LoggingUtils.GetLogger("ic.dm.ft");

        /// <summary>
        /// Adds a task to the Lucene index queue
        /// </summary>
        /// <param name="basePath">Base path where the Lucene index is stored</param>
        /// <param name="container">Container, that identifies different queues. May be null</param>
        /// <param name="task">The task to queue</param>
        public static void EnqueueTask(string basePath, string container, FulltextIndexTask task)
        {
            s_pLog.Debug("Add task (Object ID=" + task.ObjectId + ", Version=" + task.FileVersion + ") to queue...");
            var pFilePath = GetQueueFilePath(basePath, container, task.ObjectId, task.FileVersion, true);
            FulltextIndexTask.WriteToXml(pFilePath, task);
            s_pLog.Debug("...done (" + pFilePath + ")");
        }

        private static string GetQueueFilePath(string basePath, string container, string objectId, long version, bool ensureContainerPath)
        {
            // The tick prefix makes queue files sort in enqueue order. It also keeps repeated
            // tasks for the same object and version apart, as "<ticks>_<id>_<version>.icefttask".
            var fileName = DateTime.UtcNow.Ticks.ToString(CultureInfo.InvariantCulture) + "_" + GetIndexDocumentKey(objectId, version) + FileExtension.Task;
                        
            var path = string.IsNullOrEmpty(container) 
                ? PathUtils.Combine(basePath, FolderName.Queue) 
                : PathUtils.Combine(basePath, FolderName.Queue, container);
            var file = PathUtils.Combine(path, fileName);
            // Only the container subfolder is created here; the queue folder itself is not.
            if(ensureContainerPath && !string.IsNullOrEmpty(container) && !Directory.Exists(path))
            {
                Directory.CreateDirectory(path);
            }
            return file;
        }

        /// <summary>
        /// Returns the data path fragments of a DB content item
        /// </summary>
        /// <param name="objectId">Object ID for which the data path fragments shoud be computed</param>
        /// <param name="version">Version number for which the data path fragments should be computed</param>
        /// <returns>An array with file path fragments (dir1\dir2\filename). 
        /// File fragments are: 
        ///   dir1: the last two characters of objectId in reverse order. 
        ///   dir2: the last four characters of objectId in reverse order.
        ///   filename: objectId + "_" + version. If version is less than 0 no version appendix is added.
        /// </returns>
        public static string[] GetDataPathFragments(string objectId, long version)
        {
            if (string.IsNullOrEmpty(objectId))
            {
                throw new ArgumentNullException("objectId");
            }
            // Short IDs are padded with leading zeros so that four characters can be indexed. For
            // example, "7A" becomes "007A", giving dir1 "A7" and dir2 "A700". The file name still
            // uses the unpadded "7A".
            var objId = objectId.Length >= 4 ? objectId : objectId.PadLeft(4, '0');

            var pathFragments = new[] {
                new string(new[]{objId[objId.Length-1], objId[objId.Length-2]}),
                new string(new[]{objId[objId.Length-1], objId[objId.Length-2], objId[objId.Length-3], objId[objId.Length-4]}),
                GetIndexDocumentKey(objectId, version)
            };

            return pathFragments;
        }

        public static string GetIndexDocumentKey(string objectId, long version)
        {
            if (string.IsNullOrEmpty(objectId))
            {
                throw new ArgumentNullException("objectId");
            }

            // For example, ("1234", 5) gives "1234_5" and ("1234", -1) gives "1234".
            var key = version >= 0 ? objectId + "_" + version.ToString(CultureInfo.InvariantCulture) : objectId;
            return key;
        }

        public static string GetRawText(string basePath, FulltextIndexItem pItem)
        {
            var pathFragments = GetDataPathFragments(pItem.ObjectId, pItem.FileVersion);
            var besePathData = PathUtils.Combine(basePath, FolderName.Data);
            // For example, object "12345" with version 2 gives data\54\5432\12345_2.txt under the
            // base path.
            var pathFilePath = PathUtils.Combine(besePathData, pathFragments) + FileExtension.RawText;

            if (!File.Exists(pathFilePath))
            {
                // A missing text file yields empty text instead of an exception.
                return "";
            }

            var txt = File.ReadAllText(pathFilePath);
            return txt;
        }

        /// <summary>
        /// Creates both directory levels and returns the folder for the item's data files, without
        /// the file name.
        /// </summary>
        public static string GenerateDataPath(string basePath, FulltextIndexItem pItem)
        {
            var pathFragments = GetDataPathFragments(pItem.ObjectId, pItem.FileVersion);
            var basePathData = PathUtils.Combine(basePath, FolderName.Data, pathFragments[0]);

            var dir = Path.Combine(basePathData, pathFragments[1]);
            if (!Directory.Exists(basePathData))
            {
                Directory.CreateDirectory(basePathData);
            }
            if (!Directory.Exists(dir))
            {
                Directory.CreateDirectory(dir);
            }
            return dir;
        }

        #endregion
        
        /// <summary>
        /// Disabled stop words use an empty set, so no word is dropped. Enabled stop words without
        /// a list use StandardAnalyzer's default set. A configured list uses StopAnalyzer, which
        /// splits on non-letters and lowercases instead of using the standard tokenizer.
        /// </summary>
        public static Analyzer CreateAnalyzer(FulltextServiceConfig.StopWordsConfig pStopWordsConfig)
        {
            Analyzer pAnalyzer;
            if (!pStopWordsConfig.IsEnabled)
            {
                pAnalyzer = new StandardAnalyzer(LuceneVersion, new HashSet<string>());
            }
            else if (pStopWordsConfig.Words == null || pStopWordsConfig.Words.Length == 0)
            {
                pAnalyzer = new StandardAnalyzer(LuceneVersion);
            }
            else
            {
                pAnalyzer = new StopAnalyzer(LuceneVersion, new HashSet<string>(pStopWordsConfig.Words));
            }

            return pAnalyzer;
        }
    }

}
