using DevExpress.XtraTreeList;

namespace RaltaDor.IceNet.Client.Studio.Controls.Common.Tree
{
    /// <summary>
    /// Creates the tree lists of the panels with the settings they share: read only, drag and drop
    /// allowed, no indicator column.
    /// </summary>
    public static class TreeCreator
    {
        public static TreeList CreateTree()
        {
            TreeList pTree = new TreeList();
            pTree.OptionsBehavior.Editable = false;
            pTree.OptionsView.ShowIndicator = false;
            pTree.OptionsView.ShowHorzLines = false;
            pTree.OptionsView.ShowVertLines = false;
            pTree.OptionsMenu.EnableColumnMenu = false;
            pTree.AllowDrop = true;
            return pTree;
        }
    }
}
