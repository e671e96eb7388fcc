using System;
using RaltaDor.IceNet.Client.Studio.UI;

namespace RaltaDor.IceNet.Client.Studio.Controls.Common
{
    // The arguments of the item events of the panels (Common/*EventHandler.cs): the id of the item
    // that was picked, opened or shown.

    public class ObjectEventArgs : EventArgs
    {
        public ObjectEventArgs(string objectId) { ObjectId = objectId; }
        public string ObjectId { get; private set; }
    }

    public class FolderEventArgs : EventArgs
    {
        public FolderEventArgs(string folderId) { FolderId = folderId; }
        public string FolderId { get; private set; }
    }

    public class RelationshipEventArgs : EventArgs
    {
        public RelationshipEventArgs(string relationshipId) { RelationshipId = relationshipId; }
        public string RelationshipId { get; private set; }
    }

    public class RelationshipTypeEventArgs : EventArgs
    {
        public RelationshipTypeEventArgs(string relationshipTypeId) { RelationshipTypeId = relationshipTypeId; }
        public string RelationshipTypeId { get; private set; }
    }

    public class ObjectTypeEventArgs : EventArgs
    {
        public ObjectTypeEventArgs(string objectTypeId) { ObjectTypeId = objectTypeId; }
        public string ObjectTypeId { get; private set; }
    }

    public class PackageEventArgs : EventArgs
    {
        public PackageEventArgs(string packageId) { PackageId = packageId; }
        public string PackageId { get; private set; }
    }

    public class AttributeTypeEventArgs : EventArgs
    {
        public AttributeTypeEventArgs(string attributeTypeId) { AttributeTypeId = attributeTypeId; }
        public string AttributeTypeId { get; private set; }
    }

    public class ItemEventArgs : EventArgs
    {
        public ItemEventArgs(ItemType itemType, string itemId) { ItemType = itemType; ItemId = itemId; }
        public ItemType ItemType { get; private set; }
        public string ItemId { get; private set; }
    }

    /// <summary>
    /// An item got a new name (the panels showing it update their titles and nodes).
    /// </summary>
    public class ItemRenameEventArgs : EventArgs
    {
        public ItemRenameEventArgs(ItemType itemType, string id, string name) { ItemType = itemType; Id = id; Name = name; }
        public ItemType ItemType { get; private set; }
        public string Id { get; private set; }
        public string Name { get; private set; }
    }

    /// <summary>
    /// A file (a version of it, 0 for the latest) is to be opened for editing.
    /// </summary>
    public class FileEventArgs : EventArgs
    {
        public FileEventArgs(string fileId, long fileVersion, bool openFile) { FileId = fileId; FileVersion = fileVersion; OpenFile = openFile; }
        public string FileId { get; private set; }
        public long FileVersion { get; private set; }
        public bool OpenFile { get; private set; }
    }

    /// <summary>
    /// A file (a version of it, 0 for the latest) is to be viewed.
    /// </summary>
    public class FileViewEventArgs : EventArgs
    {
        public FileViewEventArgs(string fileId, long viewVersion, bool openFile) { FileId = fileId; ViewVersion = viewVersion; OpenFile = openFile; }
        public string FileId { get; private set; }
        public long ViewVersion { get; private set; }
        public bool OpenFile { get; private set; }
    }
}
