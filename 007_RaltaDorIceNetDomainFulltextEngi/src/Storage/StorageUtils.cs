/*
 * File-system helpers for the engine's storage under the index base path. They write queued task
 * batches to uniquely named files in the queue folder. They also map an object ID and version to a
 * two-level data directory plus file name, which is then used to create, delete or read that
 * object's data files.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

using RaltaDor.IceNet.Domain.Fulltext.Engine.Service.Datatypes;
using RaltaDor.IceNet.Sdk.Utils;

namespace RaltaDor.IceNet.Domain.Fulltext.Engine.Storage
{
    public static class StorageUtils
    {
      private static readonly Core.Runtime.ILogger s_pLog = LoggingUtils.GetLogger("ic.dm.ft");

      /// <summary>
      /// Logs each task, then writes the whole list to one newly named queue file. An empty list
      /// still produces a file.
      /// </summary>
      public static void EnqueueTasks(string basePath, List<FulltextIndexTask> ltTasks)
      {
        foreach (FulltextIndexTask pTask in ltTasks)
        {
          s_pLog.Debug("Add task (Object ID=" + pTask.ObjectId + ", Version=" + pTask.FileVersion + ") to queue...");
        }

        string strTaskPath = GetNewQueueFilePath(basePath);

        FulltextIndexTask.WriteToXml(strTaskPath, ltTasks);

        s_pLog.Debug("...done (" + strTaskPath + ")");
      }

      private static string GetNewQueueFilePath(string basePath)
      {
        // UTC ticks come first so that names of equal length sort by creation time. The GUID keeps
        // two names created within the same tick distinct.
        string strTaskName = DateTime.UtcNow.Ticks.ToString(CultureInfo.InvariantCulture) + "_" + Guid.NewGuid().ToString() + FulltextEngineConstants.FileExtension.Task;
        return Path.Combine(Path.Combine(basePath, FulltextEngineConstants.FolderName.Queue), strTaskName);
      }
      
      /// <summary>
      /// The directory fragments are built from the ID's last characters in reverse. For example,
      /// "12345" with version 3 gives "54", "5432" and "12345_3". Short IDs are left-padded only
      /// for the directories, so "7" with version -1 gives "70", "7000" and "7".
      /// </summary>
      public static string[] GetDataPathFragments(string objectId, long version)
      {
        if (String.IsNullOrEmpty(objectId))
        {
          throw new ArgumentNullException("objectId");
        }
        
        string strId = (objectId.Length >= 4) ? objectId : objectId.PadLeft(4, '0');

        string[] fragments = new string[] { 
                              new string(new char[] { strId[strId.Length - 1] ,strId[strId.Length - 2] }),
                              new string(new char[] { strId[strId.Length - 1] , strId[strId.Length - 2], strId[strId.Length - 3], strId[strId.Length - 4] }),
                              GetDataFileName(objectId, version)
                            };

        foreach (string fragment in fragments)
        {
          CheckPathFragment(fragment, objectId);
        }

        return fragments;
      }

      private static void CheckPathFragment(string fragment, string objectId)
      {
        // Rejects fragments containing characters invalid in file names, and fragments made only
        // of dots and spaces, such as "..".
        if (fragment.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0 || fragment.Trim('.', ' ').Length == 0)
        {
          throw new ArgumentException("The object ID [" + objectId + "] cannot be used as a data file name.", "objectId");
        }
      }

      private static string GetDataFileName(string objectId, long version)
      {
        if (String.IsNullOrEmpty(objectId))
        {
          throw new ArgumentNullException("objectId");
        }
        
        // A negative version adds no suffix, e.g. ("A1B2", -1) gives "A1B2", and ("A1B2", 4) gives
        // "A1B2_4".
        return objectId + (version < 0 ? "" : "_" + version.ToString(CultureInfo.InvariantCulture));
      }

      /// <summary>
      /// Creates both directory levels as needed and returns the data file path without an
      /// extension, e.g. base/data/54/5432/12345_3. Callers append their own extension.
      /// </summary>
      public static string EnsureDataFilePath(string basePath, FulltextIndexItem pItem)
      {
        string[] paths = GetDataPathFragments(pItem.ObjectId, pItem.FileVersion);

        string dataPath1 = Path.Combine(Path.Combine(basePath, FulltextEngineConstants.FolderName.Data), paths[0]);
        string dataPath2 = Path.Combine(dataPath1, paths[1]);

        if (!Directory.Exists(dataPath1))
        {
          Directory.CreateDirectory(dataPath1);
        }

        if (!Directory.Exists(dataPath2))
        {
          Directory.CreateDirectory(dataPath2);
        }

        return Path.Combine(dataPath2, paths[2]);
      }

      /// <summary>
      /// Deletes every file named after the object with any extension. With a negative version, the
      /// "_*.*" pattern also covers the files of all numbered versions. Files that fail to delete
      /// are logged and collected in the out list instead of stopping the loop, and that list is
      /// empty but never null when the directory is absent.
      /// </summary>
      public static void DeleteDataFiles(string basePath, string objectId, long version, out List<string> ltFailedToDelete)
      {
        string[] paths = GetDataPathFragments(objectId, version);

        string dataPath2 = Path.Combine(basePath, FulltextEngineConstants.FolderName.Data, paths[0], paths[1]);

        ltFailedToDelete = new List<string>();

        if (Directory.Exists(dataPath2) == true)
        {
          List<string> ltFiles = new List<string>();
          ltFiles.AddRange(Directory.GetFiles(dataPath2, paths[2] + ".*"));

          if (version < 0)
          {
            ltFiles.AddRange(Directory.GetFiles(dataPath2, paths[2] + "_*.*"));
          }

          foreach (string strFileName in ltFiles)
          {
            s_pLog.ErrorFormat("Deleting data file [{0}]...", strFileName);

            try
            {
              File.Delete(strFileName);
            }
            catch (Exception pEx)
            {
              s_pLog.ErrorFormat(pEx, "Deleting data file [{0}] failed: {1}", strFileName, pEx.Message);
              ltFailedToDelete.Add(strFileName);
            }
          }
        }
      }
      
      /// <summary>
      /// Reads base/data/&lt;fragments&gt;.txt for the item's ID and file version. It returns an
      /// empty string when that file does not exist.
      /// </summary>
      public static string GetRawText(string basePath, FulltextIndexItem pItem)
      {
        string[] paths = GetDataPathFragments(pItem.ObjectId, pItem.FileVersion);

        string strTxtFilePath = Path.Combine(Path.Combine(basePath, FulltextEngineConstants.FolderName.Data), Path.Combine(paths)) + FulltextEngineConstants.FileExtension.RawText;

        if (File.Exists(strTxtFilePath) == false)
        {
          return "";
        }
        else
        {
          return File.ReadAllText(strTxtFilePath);
        }
      }
    }
}
