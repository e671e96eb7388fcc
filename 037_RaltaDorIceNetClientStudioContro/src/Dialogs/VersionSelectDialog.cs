/*
 * Shows the stored content versions of one file in a read-only list and lets the user pick one to
 * open. The constructor builds the label and buttons, then creates the version tree, then fills it
 * from the data service, so each step relies on the one before it. Open sets DialogResult to OK
 * only while a row is focused. After that, the caller reads SelectedVersion from the focused row.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.XtraTreeList.Columns;
using RaltaDor.IceNet.Client.Studio.UI.Configuration;
using RaltaDor.IceNet.Client.Studio.WebProxy;
using RaltaDor.IceNet.Client.Studio.UI;
using RaltaDor.IceNet.Client.Studio.UI.Utils;
using RaltaDor.IceNet.Client.Studio.Resources.Texts;
using RaltaDor.IceNet.Client.Studio.Controls.Common.Tree;

namespace RaltaDor.IceNet.Client.Studio.Controls.Dialogs
{
    /// <summary>	Summary description for VersionSelectDialog.
    /// This dialog shows list of versions of a file
    /// </summary>
    public class VersionSelectDialog : System.Windows.Forms.Form
    {
        #region Variables

        /// <summary>
        /// The tree list is built in InitializeTreeControl rather than InitializeComponent, so it
        /// stays null until the constructor has run that method.
        /// </summary>
        public DevExpress.XtraTreeList.TreeList m_pVersionsTreeList;
        private DevExpress.XtraTreeList.Columns.TreeListColumn colVersion;
        private DevExpress.XtraTreeList.Columns.TreeListColumn colDate;
        private DevExpress.XtraTreeList.Columns.TreeListColumn colDescription;
        private DevExpress.XtraTreeList.Columns.TreeListColumn colVault;
        private System.Windows.Forms.Button m_pButtonOK;
        private System.Windows.Forms.Button m_pButtonCancel;
        private System.Windows.Forms.Label m_pLabelFileName;

        /// <summary>	Required designer variable.
		/// 
		/// </summary>
		private System.ComponentModel.Container components;

        /// <summary>
        /// Returns the first value of the focused node, which is the Version that InitializeTree
        /// stored first. This needs a focused node, and the unboxing cast works only if Version was
        /// boxed as a long.
        /// </summary>
        public long SelectedVersion
        {
            get
            {
                return (long)m_pVersionsTreeList.FocusedNode.GetValue(0);
            }
        }

        #endregion

        #region NonDesigner Props

        /// <summary>
        /// Hidden from designer serialization, so the designer never writes this property into
        /// generated code; it only forwards to the OK button's text.
        /// </summary>
        [System.ComponentModel.DesignerSerializationVisibility(
             System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        public string AcceptButtonText
        {
            get
            {
                return m_pButtonOK.Text;
            }
            set
            {
                this.m_pButtonOK.Text = value;
            }
        }

        [System.ComponentModel.DesignerSerializationVisibility(
             System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        public string FormText
        {
            get
            {
                return this.Text;
            }
            set
            {
                this.Text = value;
            }
        }

        #endregion

        #region Construct / Destruct

        /// <summary>
        /// The order of these steps matters: InitializeTree appends nodes to the tree list that
        /// InitializeTreeControl creates, so swapping the two calls would dereference a null field.
        /// </summary>
        public VersionSelectDialog(String id, string name)
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();

            this.InitializeTreeControl();
            this.InitializeTree(id, name);
        }

        #endregion

        #region Initialize other

        /// <summary>
        /// Asks the data service for the file's versions and adds one row per version in reverse
        /// array order. With versions [v1, v2, v3], the rows read v3, v2, v1. The display name is
        /// used only for the label text.
        /// </summary>
        private void InitializeTree(String fileId, string name)
        {
            ContentVersionInfo[] pVersions;

            ControlsConfig.Settings.DataService.FileGetContentVersions(fileId, out pVersions);
            this.m_pLabelFileName.Text = "Versions for file: " + name;
            foreach (ContentVersionInfo versionsArray in System.Linq.Enumerable.Reverse(pVersions))
            {
                // The value order must match the columns' VisibleIndex order (Version, Date,
                // Description, Vault), and SelectedVersion depends on Version staying at index 0.
                this.m_pVersionsTreeList.AppendNode(new Object[]{versionsArray.Version, 
																 versionsArray.CreatedOn, 
																 versionsArray.Description, 
                                                                 versionsArray.VaultName}, null);
            }

            // When the file has no versions, the Open button is disabled, so OK can never be
            // chosen with an empty list.
            if (this.m_pVersionsTreeList.Nodes.Count < 1)
                this.m_pButtonOK.Enabled = false;
        }

        private void InitializeTreeControl()
        {
            this.m_pVersionsTreeList = TreeCreator.CreateTree();
            this.colVersion = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.colDate = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.colDescription = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.colVault = new DevExpress.XtraTreeList.Columns.TreeListColumn();

            // 
            // m_pVersionsTreeList
            // 
            this.m_pVersionsTreeList.AllowDrop = true;
            // Hiding the indicator and the root lines makes the tree display as a flat list, since
            // every node is appended with a null parent.
            this.m_pVersionsTreeList.OptionsView.ShowIndicator = false;
            this.m_pVersionsTreeList.OptionsView.ShowRoot = false;
            this.m_pVersionsTreeList.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.m_pVersionsTreeList.Columns.AddRange(new DevExpress.XtraTreeList.Columns.TreeListColumn[] {
            this.colVersion,
            this.colDate,
            this.colDescription,
            this.colVault});
            // Placed just below the label, which spans y 8 to 40, and anchored on all four sides
            // so the list grows with the form.
            this.m_pVersionsTreeList.Location = new System.Drawing.Point(8, 48);
            this.m_pVersionsTreeList.Size = new System.Drawing.Size(344, 264);

            // 
            // colVersion
            // 
            this.colVersion.Caption = "Version";
            this.colVersion.VisibleIndex = 0;
            // 
            // colDate
            // 
            this.colDate.Caption = "Date";
            this.colDate.VisibleIndex = 1;
            // 
            // colDescription
            // 
            this.colDescription.Caption = "Description";
            this.colDescription.VisibleIndex = 2;
            // 
            // colVault
            // 
            this.colVault.Caption = "Vault";
            this.colVault.VisibleIndex = 3;

            // This hook cancels every editor, which makes the cells read-only.
            this.m_pVersionsTreeList.ShowingEditor += new System.ComponentModel.CancelEventHandler(this.VersionsTreeList_ShowingEditor);

            this.Controls.Add(this.m_pVersionsTreeList);
        }

        #endregion

        #region Form Methods

        /// <summary>	Clean up any resources being used.
		/// 
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

        /// <summary>	Required method for Designer support - do not modify
		/// 
		/// </summary>
		private void InitializeComponent()
        {
            this.m_pLabelFileName = new System.Windows.Forms.Label();

            this.m_pButtonOK = new System.Windows.Forms.Button();
            this.m_pButtonCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();

            // 
            // m_pLabelFileName
            // 
            this.m_pLabelFileName.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.m_pLabelFileName.Location = new System.Drawing.Point(8, 8);
            this.m_pLabelFileName.Name = "m_pLabelFileName";
            this.m_pLabelFileName.Size = new System.Drawing.Size(344, 32);
            this.m_pLabelFileName.TabIndex = 0;

            // 
            // m_pButtonOK
            // 
            this.m_pButtonOK.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            this.m_pButtonOK.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.m_pButtonOK.Location = new System.Drawing.Point(176, 325);
            this.m_pButtonOK.Name = "m_pButtonOK";
            this.m_pButtonOK.Size = new System.Drawing.Size(80, 24);
            this.m_pButtonOK.TabIndex = 2;
            this.m_pButtonOK.Text = "Open";
            this.m_pButtonOK.Click += new System.EventHandler(this.m_pButtonOK_Click);
            // 
            // m_pButtonCancel
            // 
            this.m_pButtonCancel.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            this.m_pButtonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.m_pButtonCancel.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.m_pButtonCancel.Location = new System.Drawing.Point(264, 325);
            this.m_pButtonCancel.Name = "m_pButtonCancel";
            this.m_pButtonCancel.Size = new System.Drawing.Size(88, 24);
            this.m_pButtonCancel.TabIndex = 3;
            this.m_pButtonCancel.Text = "Cancel";

            // 
            // VersionSelectDialog
            // 
            this.AcceptButton = this.m_pButtonOK;
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.CancelButton = this.m_pButtonCancel;
            this.ClientSize = new System.Drawing.Size(360, 360);
            this.ControlBox = false;
            this.Controls.Add(this.m_pButtonCancel);
            this.Controls.Add(this.m_pButtonOK);
            this.Controls.Add(this.m_pLabelFileName);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "VersionSelectDialog";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Open the version of file...";
            this.Load += new System.EventHandler(this.VersionSelectDialog_Load);
            this.KeyDown += new KeyEventHandler(this.VersionSelectDialog_KeyDown);
            this.ResumeLayout(false);

        }

        #endregion

        #region Control EventsHandlers

        private void VersionsTreeList_ShowingEditor(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Setting Cancel stops any cell from going into edit mode.
            e.Cancel = true;
        }

        private void VersionSelectDialog_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            // Escape closes the form directly; the Cancel button is also registered as
            // CancelButton.
            if (e.KeyCode == Keys.Escape)
            {
                this.Close();
            }            
        }

        private void VersionSelectDialog_Load(object sender, System.EventArgs e)
        {
            this.ApplyStyle();
            this.Icon = RaltaDor.IceNet.Client.Studio.Controls.Properties.Resources.App;

        }

        /// <summary>
        /// The OK button has no DialogResult of its own, so the dialog closes with OK only through
        /// this handler. Without a focused node, the user gets a warning and the form stays open.
        /// </summary>
        private void m_pButtonOK_Click(object sender, System.EventArgs e)
        {
            if ((m_pVersionsTreeList.FocusedNode != null))
            {
                this.DialogResult = System.Windows.Forms.DialogResult.OK;
            }
            else
            {
                System.Windows.Forms.MessageBox.Show("Please select version of the file!", CL10nHelper.L10n("General.Note"), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
        }

        #endregion

    }
}
