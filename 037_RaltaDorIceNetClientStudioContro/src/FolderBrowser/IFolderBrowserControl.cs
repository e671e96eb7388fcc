/*
 * Contract for the folder browser tree. It raises events for selecting and double-clicking
 * folders, objects and relationships, for menu and toolbar requests, for file view and edit
 * requests, and for commands such as showing details, folder contents or objects in charts. It
 * accepts calls to locate, refresh and rename nodes and to update an object's lock state.
 */
#region Usings

using System;
using RaltaDor.IceNet.Client.Studio.Controls.Common;
using RaltaDor.IceNet.Client.Studio.Controls.ChartUtils;
using RaltaDor.IceNet.Client.Studio.UI;
using RaltaDor.IceNet.Client.Studio.UI.Menus;

#endregion Usings

namespace RaltaDor.IceNet.Client.Studio.Controls.FolderBrowser
{
    public interface IFolderBrowserControl : IControl
    {
        event FolderEventHandler FolderDoubleClick;
        event FolderEventHandler FolderSelected;

        event ObjectEventHandler ObjectDoubleClick;
        event ObjectEventHandler ObjectSelected;

        event RelationshipEventHandler RelationshipSelected;
        event ObjectEventHandler RelationshipDoubleClick;

        event MenuRequestEventHandler MenuRequested;

        /// <summary>
        /// Toolbar requests reuse MenuRequestEventHandler, so menus and toolbars share one handler
        /// signature.
        /// </summary>
        event MenuRequestEventHandler ToolBarRequested;

        event FileViewEventHandler FileViewRequested;

        event FileEventHandler FileEditRequested;

        event EventHandler ShowDetails;

        event EventHandler ShowFolderContentInChart;

        event EventHandler FindObjectInFolder;

        event EventHandler NewBrowser;

        event EventHandler ShowObjectInChart;

        event EventHandler ViewImage;

        event EventHandler LoadChart;

        void UpdateLockState(string objectId, bool locked);

        bool CanDragDropExternal { get; set; }

        void ItemRename(ItemType itemType, string itemId, string itemName);

        void LocateObjectNode(string objectId);

        void LocateFolderNode(string folderId);

        void RefreshFolderNode(string folderId);
    }
}
