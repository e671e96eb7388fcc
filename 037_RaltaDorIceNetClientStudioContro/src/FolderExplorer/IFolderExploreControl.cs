/*
 * Contract for a folder explorer that lists a folder's contents, optionally objects only, creates
 * new folders and deletes the selection. It raises selection, file view and edit, menu and
 * toolbar, and command events, much like the folder browser.
 */
namespace RaltaDor.IceNet.Client.Studio.Controls.FolderExplorer
{
    #region Usings

    using System;
    using Common;
    using UI;
    using UI.Menus;

    #endregion Usings

    public interface IFolderExploreControl : IControl
    {
        event ObjectEventHandler ObjectSelected;

        event FileViewEventHandler FileViewRequested;

        event FileEventHandler FileEditRequested;

        event MenuRequestEventHandler MenuRequested;

        event MenuRequestEventHandler ToolBarRequested;

        event EventHandler ShowDetails;

        event EventHandler ShowFolderContentInChart;

        event EventHandler FindObjectInFolder;

        event EventHandler NewBrowser;

        event EventHandler ShowObjectInChart;

        event EventHandler ViewImage;

        event EventHandler LoadChart;
        void ShowFolderContents(string folderId, bool objectsOnly);
        void CreateNewFolder();
        void DeleteSelected();
    }
}
