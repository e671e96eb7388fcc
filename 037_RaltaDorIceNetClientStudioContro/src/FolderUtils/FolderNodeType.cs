/*
 * Folder tree node kinds, with Dummy as the zero default and Separator as the last value.
 */
namespace RaltaDor.IceNet.Client.Studio.Controls.FolderUtils
{
    public enum FolderNodeType
    {
        Dummy,
        Folder,
        Object,
        Relationship,
        Separator
    }
}
