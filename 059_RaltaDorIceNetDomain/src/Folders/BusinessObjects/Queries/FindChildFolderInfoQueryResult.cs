/*
 * Plain result row that pairs a child folder's id and name with its FolderInfo object's id, name,
 * description and type details.
 */
namespace RaltaDor.IceNet.Domain.Folders.BusinessObjects.Queries
{
    public class FindChildFolderInfoQueryResult
    {
        public string FolderId;

        public string FolderName;


        public string FolderInfoId;

        public string FolderInfoName;

        public string FolderInfoDescription;


        public string FolderInfoTypeId;


        public string FolderInfoTypeName;

        public string FolderInfoTypeDisplayName;
    }
}
