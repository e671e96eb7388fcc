/*
 * Item move support levels; None is zero and so the default.
 */
namespace RaltaDor.IceNet.Client.Studio.Controls.Dialogs
{
    public enum ItemMoveSupportMode
    {
        None,
        Rename,
        RenameAndMove
    }
}
