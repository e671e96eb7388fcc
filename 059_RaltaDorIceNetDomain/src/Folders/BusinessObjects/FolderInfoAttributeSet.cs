/*
 * Plain holder for a folder info's id, name and description.
 */
namespace RaltaDor.IceNet.Domain.Folders.BusinessObjects
{
    public class FolderInfoAttributeSet
    {
        public string Id;

        public string Name;

        public string Description;
    }
}
