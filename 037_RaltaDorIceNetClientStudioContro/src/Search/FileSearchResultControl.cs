/*
 * Shows file search results as a flat, read-only, multi-select DevExpress tree list inside a
 * Windows Forms user control. The constructor builds the tree and its eight columns, adds the tree
 * to the control, and applies styling, which is applied again when the control loads. Callers fill
 * the list through InsertResults, which replaces any earlier results with one node per result and
 * keeps each result object on its node; ClearResults empties the list.
 */
#region

using System;
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;
using RaltaDor.IceNet.Client.Studio.Controls.Common.Tree;
using RaltaDor.IceNet.Client.Studio.Resources.Images.Utils;
using RaltaDor.IceNet.Client.Studio.Resources.Texts;
using RaltaDor.IceNet.Client.Studio.UI.Utils;
using RaltaDor.IceNet.Client.Studio.WebProxy;

#endregion

namespace RaltaDor.IceNet.Client.Studio.Controls.Search;

public class FileSearchResultControl : UserControl
{
    #region Members

    private IDataService m_pService;

    public TreeList m_pTreeList;
    private TreeListColumn m_pColumnCreated;
    private TreeListColumn m_pColumnCreatedBy;
    private TreeListColumn m_pColumnModified;
    private TreeListColumn m_pColumnModifiedBy;
    private TreeListColumn m_pColumnHash;
    private TreeListColumn m_pColumnUuid;
    private TreeListColumn m_pColumnSize;
    private TreeListColumn m_pColumnVault;
    private string? m_itemId;
    private Container? components;
    #endregion

    #region Construction

    public FileSearchResultControl(IDataService pService)
    {
        this.m_pService = pService;

        // Sets the control name and hooks the Load handler before the tree and columns are built
        // and added below.
        this.InitializeComponent();

        this.InitializeTreeControl();

        StyleExtender.ApplyStyle(this);
    }

    #endregion

    #region Methods

    protected override void Dispose(bool disposing)
    {
        if (disposing && this.components != null)
            this.components.Dispose();
        base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
        this.SuspendLayout();
        //
        // FileSearchResultControl
        //
        this.Name = "FileSearchResultControl";
        this.Load += this.FileSearchResultControl_Load;
        this.ResumeLayout(false);
    }

    private void InitializeTreeControl()
    {
        // The options set below are applied on top of whatever TreeCreator.CreateTree configures.
        this.m_pTreeList = TreeCreator.CreateTree();
        this.m_pColumnCreated = new TreeListColumn();
        this.m_pColumnCreatedBy = new TreeListColumn();
        this.m_pColumnModified = new TreeListColumn();
        this.m_pColumnModifiedBy = new TreeListColumn();
        this.m_pColumnHash = new TreeListColumn();
        this.m_pColumnUuid = new TreeListColumn();
        this.m_pColumnSize = new TreeListColumn();
        this.m_pColumnVault = new TreeListColumn();

        this.m_pTreeList.OptionsSelection.MultiSelect = true;
        this.m_pTreeList.OptionsSelection.UseIndicatorForSelection = true;

        this.m_pTreeList.Dock = DockStyle.Fill;
        // Results are added only as top-level nodes, so the root lines and indicator column are
        // hidden.
        this.m_pTreeList.OptionsView.ShowRoot = false;
        this.m_pTreeList.OptionsView.ShowIndicator = false;

        // VisibleIndex fixes the display order from left to right, Created (0) through Vault (7).
        this.m_pColumnCreated.Caption = L10n("General.CreatedOn");
        this.m_pColumnCreated.VisibleIndex = 0;

        this.m_pColumnCreatedBy.Caption = L10n("General.CreatedBy");
        this.m_pColumnCreatedBy.VisibleIndex = 1;

        this.m_pColumnModified.Caption = L10n("General.ModifiedOn");
        this.m_pColumnModified.VisibleIndex = 2;

        this.m_pColumnModifiedBy.Caption = L10n("General.ModifiedBy");
        this.m_pColumnModifiedBy.VisibleIndex = 3;

        this.m_pColumnHash.Caption = L10n("General.Hash");
        this.m_pColumnHash.VisibleIndex = 4;

        this.m_pColumnUuid.Caption = L10n("General.UUID");
        this.m_pColumnUuid.VisibleIndex = 5;

        this.m_pColumnSize.Caption = L10n("General.Size");
        this.m_pColumnSize.VisibleIndex = 6;

        this.m_pColumnVault.Caption = L10n("General.Vault");
        this.m_pColumnVault.VisibleIndex = 7;


        // This order also sets each column's position in the collection, and AppendNode in
        // InsertResults fills cells by that position, so both lists must stay in the same order.
        this.m_pTreeList.Columns.AddRange(new[]
        {
            this.m_pColumnCreated, this.m_pColumnCreatedBy, this.m_pColumnModified, this.m_pColumnModifiedBy,
            this.m_pColumnHash, this.m_pColumnUuid, this.m_pColumnSize,this.m_pColumnVault
        });

        this.m_pTreeList.ShowingEditor += this.Tree_ShowingEditor;

        this.Controls.Add(this.m_pTreeList);

        this.m_pTreeList.SelectImageList = CImageHelper.ImageList;
    }

    private void Tree_ShowingEditor(object? sender, CancelEventArgs e)
    {
        // Cancelling every editor request keeps all cells read-only while row selection still
        // works.
        e.Cancel = true;
    }

    public void ClearResults()
    {
        this.m_pTreeList.Nodes.Clear();
    }

    public void InsertResults(FileContentInfo[] aFilesContentInfo)
    {
        // Each call replaces the earlier results instead of adding to them.
        this.ClearResults();

        foreach (var fileContentInfo in aFilesContentInfo)
        {
            // The parent id -1 places the node at root level; for example, the first value,
            // CreatedOn, lands in the Created column and the last, VaultName, lands in the Vault
            // column.
            var node = this.m_pTreeList.AppendNode(new object?[]
            {
                    fileContentInfo.CreatedOn, fileContentInfo.CreatedBy,
                    fileContentInfo.ChangedOn, fileContentInfo.ChangedBy,
                    fileContentInfo.Hash, fileContentInfo.Uuid, fileContentInfo.Size,fileContentInfo.VaultName
            }, -1);

            // Uses the same file icon for the normal and the selected state.
            node.ImageIndex = CImageHelper.GetIndex("System-File");
            node.SelectImageIndex = CImageHelper.GetIndex("System-File");

            // Keeping the whole result object on the node lets code that reads the selected nodes
            // get back to the source data.
            node.Tag = fileContentInfo;
        }
    }

    private string L10n(string textId)
    {
        return CL10nHelper.L10n(textId);
    }

    #endregion

    /// <summary>
    /// Applies the style again when the control loads, after it was already applied in the
    /// constructor.
    /// </summary>
    public void FileSearchResultControl_Load(object? sender, EventArgs e)
    {
        StyleExtender.ApplyStyle(this);
    }
}
