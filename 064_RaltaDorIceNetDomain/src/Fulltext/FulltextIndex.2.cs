/*
 * Static entry point for the fulltext index. Every public call first checks the IsEnabled flag
 * from XmlConfig<FulltextConfig>; when it is off the call does nothing, and Search returns null.
 * The file and object overloads wrap their input in a FulltextIndexItem and pass it to AddItem or
 * UpdateItem, which forward it to an IFulltextIndex. Deletes and searches go to that index
 * directly. GetIndex builds a fresh factory and index from the current configuration on every
 * call, so no index instance is kept between calls.
 */
using RaltaDor.IceNet.Domain.FullText.Interface;
using RaltaDor.IceNet.Sdk.Implementation;
using RaltaDor.IceNet.Sdk.Utils;
using Core = RaltaDor.IceNet.Core;
using File = RaltaDor.IceNet.Core.Model.File;

namespace RaltaDor.IceNet.Domain.FullText
{
    public static class FulltextIndex
    {
        /// <summary>
        /// This is the same flag that every other member here checks before acting.
        /// </summary>
        public static bool IsEnabled
        {
            get { return XmlConfig<FulltextConfig>.Settings.IsEnabled; }
        }

        public static void IndexFile(File.IFile pFile, int version)
        {
            if (XmlConfig<FulltextConfig>.Settings.IsEnabled)
            {
                IndexFile(pFile, version, null);
            }
        }
        /// <summary>
        /// Builds an item for the given file version and queues it through AddItem. additionalText
        /// may be null, which is what the shorter overload passes.
        /// </summary>
        public static void IndexFile(File.IFile pFile, int version, string additionalText)
        {
            if (XmlConfig<FulltextConfig>.Settings.IsEnabled)
            {
                FulltextIndexItem pItem = new FulltextIndexItem(pFile, version, additionalText);

                AddItem(pItem);
            }
        }
        /// <summary>
        /// Gets the version by calling TryGetContentVersion with -1. If that returns false, the
        /// file is skipped without any error.
        /// </summary>
        public static void IndexFile(File.IFile pFile, string additionalText)
        {
            File.ContentVersion pCV;
            if (XmlConfig<FulltextConfig>.Settings.IsEnabled && pFile.TryGetContentVersion(-1, out pCV))
            {
                IndexFile(pFile, pCV.Version, additionalText);
            }
        }
        public static void IndexFile(File.IFile pFile)
        {
            File.ContentVersion pCV;
            if (XmlConfig<FulltextConfig>.Settings.IsEnabled && pFile.TryGetContentVersion(-1, out pCV))
            {
                IndexFile(pFile, pCV.Version, null);
            }
        }
        /// <summary>
        /// Uses the object constructor of FulltextIndexItem in place of a file and a version.
        /// </summary>
        public static void IndexObject(Core.Model.IObject pObject, string additionalText)
        {
            if (XmlConfig<FulltextConfig>.Settings.IsEnabled)
            {
                FulltextIndexItem pItem = new FulltextIndexItem(pObject, additionalText);
                AddItem(pItem);
            }
        }
        public static void UpdateFile(File.IFile pFile, int version)
        {
            if (XmlConfig<FulltextConfig>.Settings.IsEnabled)
            {
                UpdateFile(pFile, version, null);
            }
        }
        /// <summary>
        /// Same as the matching IndexFile overload, but it goes through UpdateItem, so the index
        /// receives an update request rather than an add.
        /// </summary>
        public static void UpdateFile(File.IFile pFile, int version, string additionalText)
        {
            if (XmlConfig<FulltextConfig>.Settings.IsEnabled)
            {
                FulltextIndexItem pItem = new FulltextIndexItem(pFile, version, additionalText);
                UpdateItem(pItem);
            }
        }
        /// <summary>
        /// Like IndexFile(file, text), this skips the file when TryGetContentVersion(-1) returns
        /// false.
        /// </summary>
        public static void UpdateFile(File.IFile pFile, string additionalText)
        {
            File.ContentVersion pCV;
            if (XmlConfig<FulltextConfig>.Settings.IsEnabled && pFile.TryGetContentVersion(-1, out pCV))
            {
                UpdateFile(pFile, pCV.Version, additionalText);
            }
        }
        public static void UpdateFile(File.IFile pFile)
        {
            File.ContentVersion pCV;
            if (XmlConfig<FulltextConfig>.Settings.IsEnabled && pFile.TryGetContentVersion(-1, out pCV))
            {
                UpdateFile(pFile, pCV.Version, null);
            }
        }
        public static void UpdateObject(Core.Model.IObject pObject, string additionalText)
        {
            if (XmlConfig<FulltextConfig>.Settings.IsEnabled)
            {
                FulltextIndexItem pItem = new FulltextIndexItem(pObject, additionalText);
                UpdateItem(pItem);
            }
        }
        /// <summary>
        /// Targets the whole object, while DeleteFile targets one version. Both call the index
        /// directly without building an item.
        /// </summary>
        public static void DeleteObject(string objectId)
        {
            if (XmlConfig<FulltextConfig>.Settings.IsEnabled)
            {
                GetIndex().DeleteObject(objectId);
            }
        }
        public static void DeleteFile(string objectId, int version)
        {
            if (XmlConfig<FulltextConfig>.Settings.IsEnabled)
            {
                GetIndex().DeleteFile(objectId, version);
            }
        }
        /// <summary>
        /// Returns null when disabled, so callers must handle null as well as the lists the index
        /// returns.
        /// </summary>
        public static System.Collections.Generic.List<FulltextSearchResult> Search(FulltextSearchParameters pParameters)
        {
            if (XmlConfig<FulltextConfig>.Settings.IsEnabled)
            {
                return GetIndex().Search(pParameters);
            }
            else
            {
                return null;
            }
        }
        /// <summary>
        /// Builds a new factory and index on each call from the current configuration. An empty
        /// ClientFactory selects CLocalFulltextIndexFactoryImpl. Otherwise the string is passed to
        /// ReflectionUtils.CreateInstance, which must yield an IFulltextIndexFactory.
        /// Index.Parameters is passed to the factory unchanged.
        /// </summary>
        public static IFulltextIndex GetIndex()
        {
            FulltextConfig fulltextConfig = XmlConfig<FulltextConfig>.Settings;
            IFulltextIndexFactory factory;

            if (string.IsNullOrEmpty(fulltextConfig.Index.ClientFactory))
            {
                factory = new Implementation.CLocalFulltextIndexFactoryImpl();
            }
            else
            {
                factory = ReflectionUtils.CreateInstance<IFulltextIndexFactory>(fulltextConfig.Index.ClientFactory);
            }

            IFulltextIndex result = factory.CreateFulltextIndex(fulltextConfig.Index.Parameters);

            return result;
        }
        /// <summary>
        /// Rechecks IsEnabled. When it is off, the item is dropped.
        /// </summary>
        private static void AddItem(FulltextIndexItem pItem)
        {
            if (XmlConfig<FulltextConfig>.Settings.IsEnabled)
            {
                GetIndex().AddItem(pItem);
            }
        }
        private static void UpdateItem(FulltextIndexItem pItem)
        {
            if (XmlConfig<FulltextConfig>.Settings.IsEnabled)
            {
                GetIndex().UpdateItem(pItem);
            }
        }
    }
}
