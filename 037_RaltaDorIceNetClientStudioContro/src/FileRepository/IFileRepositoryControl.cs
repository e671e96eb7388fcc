/*
 * Contract for a file repository control that edits or views a given file version by object id,
 * optionally opening the file, and raises lock and unlock events for objects.
 */
namespace RaltaDor.IceNet.Client.Studio.Controls.FileRepository
{
    #region Usings

    using Common;
    using UI;

    #endregion Usings

    public interface IFileRepositoryControl : IControl
    {
        event ObjectEventHandler ObjectLocked;
        event ObjectEventHandler ObjectUnlocked;

        bool EditFile(string objectId, long version, bool openFile);

        void ViewFile(string objectId, long viewVersion, bool openFile);
    }
}
