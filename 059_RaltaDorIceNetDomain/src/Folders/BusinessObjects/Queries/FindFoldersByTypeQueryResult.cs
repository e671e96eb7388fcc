/*
 * Plain result row holding a folder's id, its name and its type names.
 */
namespace RaltaDor.IceNet.Domain.Folders.BusinessObjects.Queries
{
    public class FindFoldersByTypeQueryResult
    {
        public string FolderId;
        
        public string FolderName;

        public string FolderTypeName;

        public string FolderTypeDisplayName;
    }
}
