namespace RaltaDor.IceNet.Domain.Development.Service;

using System.Collections.Generic;

public partial class StudioService
{
   /// <summary>
   /// Bookkeeping of a folder data import (FolderImportDataXml): for each content part read from
   /// the import data, the exported content UUID, the UUID it is imported under, its size and the
   /// MD5 code of its bytes.
   /// </summary>
   private sealed class ImportDataFolder
   {
      internal readonly Dictionary<string, string> ImportUuids = new Dictionary<string, string>();
      internal readonly Dictionary<string, long> Sizes = new Dictionary<string, long>();
      internal readonly Dictionary<string, string> MD5Codes = new Dictionary<string, string>();

      internal void SetUuidInfo(string exportUuid, string importUuid, long size)
      {
         ImportUuids[exportUuid] = importUuid;
         Sizes[importUuid] = size;
      }

      internal void SetMD5(string importUuid, string md5)
      {
         MD5Codes[importUuid] = md5;
      }
   }

   private ImportDataFolder mDataFolder;

   private ImportDataFolder DataFolder
   {
      get { return mDataFolder ?? (mDataFolder = new ImportDataFolder()); }
   }

   /// <summary>
   /// Ends the bookkeeping of the content parts read so far: the import data itself carries the
   /// content UUIDs, so what was recorded for this import is dropped before the next one.
   /// </summary>
   private void initUuidsOfExtendedXml(bool isKeysIncluded)
   {
      mDataFolder = null;
   }
}
