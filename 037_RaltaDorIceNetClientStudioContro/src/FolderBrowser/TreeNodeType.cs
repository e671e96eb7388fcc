/*
 * Folder browser node kinds; None is marked [Obsolete] yet stays zero, the default value.
 */
#region Using

using System;

#endregion Using

namespace RaltaDor.IceNet.Client.Studio.Controls.FolderBrowser
{
    #region Enums

    public enum TreeNodeType
    {
        [Obsolete]
        None,
        Folder,
        Object,
        RelCategory,
        Relationship,
        FolderBrowserNode_Separator
    }

    #endregion Enums
}
