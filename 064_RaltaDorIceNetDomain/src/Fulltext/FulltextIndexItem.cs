/*
 * Flat record of an indexed object, optionally narrowed to one file content version. It is filled
 * from repository objects here, or from service results in FulltextIndex.
 */
using System;

using RaltaDor.IceNet.Core;
using RaltaDor.IceNet.Core.Model.File;
using RaltaDor.IceNet.Core.Model;

namespace RaltaDor.IceNet.Domain.Fulltext
{
    public class FulltextIndexItem
    {
        public string ObjectId { get; set; }
        public string ObjectName { get; set; }
        public string ObjectDescription { get; set; }
        public string ObjectType { get; set; }
        public string ObjectTypeDisplayName { get; set; }
        public DateTime ObjectChangedOn { get; set; }
        public long FileVersion { get; set; }
        public string FileName { get; set; }
        public long FileContentSize { get; set; }
        public string FileContentUuid { get; set; }

        /// <summary>
        /// FileVersion -1 and a size of 0 are the values kept when the item is built from an object
        /// rather than from a file version.
        /// </summary>
        public FulltextIndexItem()
        {
            FileVersion = -1;
            FileContentSize = 0;
        }

        public FulltextIndexItem(IObject pObject)
            : this()
        {
            this.ObjectId = pObject.Id;
            this.ObjectName = pObject.Name;
            this.ObjectType = pObject.ObjType.Name;
            this.ObjectTypeDisplayName = pObject.ObjType.DisplayName;
            this.ObjectDescription = pObject.Description;
            this.ObjectChangedOn = pObject.ChangedOn;
        }

        /// <summary>
        /// Runs the object constructor first, then overwrites the file fields. FileVersion is taken
        /// from the returned version record, not copied from the argument.
        /// </summary>
        public FulltextIndexItem(IFile pFile, Int64 version)
            : this(pFile)
        {
            ContentVersion pVersion = pFile.GetContentVersion(version);
            this.FileVersion = pVersion.Version;
            this.FileName = pVersion.FileName;
            this.FileContentSize = pVersion.ContentSize;
            this.FileContentUuid = pVersion.ContentUuid;
        }
    }
}
