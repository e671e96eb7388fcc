using System;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using RaltaDor.IceNet.Client.Studio.Resources.Images.Utils;
using RaltaDor.IceNet.Client.Studio.Resources.Texts;
using RaltaDor.IceNet.Client.Studio.UI.Configuration;
using RaltaDor.IceNet.Client.Studio.WebProxy;

namespace RaltaDor.IceNet.Client.Studio.Controls.Dialogs
{
    /// <summary>
    /// Chooses a folder of the repository in a tree that loads sub folders when a node opens.
    /// </summary>
    public class SelectFolderTreeDialog : Form
    {
        protected readonly TreeView m_pTree = new TreeView();
        private readonly IDataService m_pService = ControlsConfig.Settings?.DataService;

        public SelectFolderTreeDialog()
        {
            Text = CL10nHelper.L10n("General.Folder");
            Size = new Size(360, 460);
            StartPosition = FormStartPosition.CenterParent;
            ShowInTaskbar = false;
            Icon = Properties.Resources.App;
            m_pTree.Dock = DockStyle.Fill;
            m_pTree.ImageList = CImageHelper.ImageList;
            // Sub folders are fetched only when a node is first opened.
            m_pTree.BeforeExpand += (s, e) => LoadChildren(e.Node);
            m_pTree.NodeMouseDoubleClick += (s, e) => Choose();

            FlowLayoutPanel pButtons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, AutoSize = true };
            Button pCancel = new Button { Text = CL10nHelper.L10n("Button.Cancel"), DialogResult = DialogResult.Cancel };
            Button pOk = new Button { Text = CL10nHelper.L10n("Button.OK") };
            pOk.Click += (s, e) => Choose();
            pButtons.Controls.Add(pCancel);
            pButtons.Controls.Add(pOk);
            Controls.Add(m_pTree);
            Controls.Add(pButtons);
            AcceptButton = pOk;
            CancelButton = pCancel;

            // Without a service the tree stays empty, and OK does nothing because no node can be
            // selected.
            if (m_pService != null && m_pService.FolderGetInfo(m_pService.RootFolderId, out FolderInfo root))
            {
                TreeNode pRoot = CreateNode(root);
                m_pTree.Nodes.Add(pRoot);
                // Expanding raises BeforeExpand, so the root's children load right away.
                pRoot.Expand();
            }
        }

        /// <summary>The folder chosen, once the dialog closed with OK.</summary>
        public FolderInfo FolderInfo { get; private set; }

        protected IDataService Service => m_pService;

        private TreeNode CreateNode(FolderInfo folder)
        {
            int image = CImageHelper.GetIndex("System-Folder");
            TreeNode node = new TreeNode(folder.Name, image, image) { Tag = folder };
            // The empty child gives the node an expand glyph. Its null Tag marks it as not yet
            // loaded.
            node.Nodes.Add(new TreeNode());   // placeholder until the node is opened
            return node;
        }

        private void LoadChildren(TreeNode node)
        {
            // Loads only while the single null-tagged placeholder is present. Once loaded, nodes
            // never reload, even when they have no children or the call failed. m_pService is
            // non-null here, since nodes exist only when it was set.
            if (node.Nodes.Count != 1 || node.Nodes[0].Tag != null)
                return;
            node.Nodes.Clear();
            if (m_pService.FolderGetDetails(((FolderInfo)node.Tag).Id, out _, out _, out FolderInfo[] aChildren))
                foreach (FolderInfo child in aChildren)
                    node.Nodes.Add(CreateNode(child));
        }

        private void Choose()
        {
            // The placeholder has no FolderInfo tag, so selecting it does nothing.
            if (m_pTree.SelectedNode?.Tag is FolderInfo)
            {
                // Set before Apply so a derived Apply can read it; it stays set even when Apply
                // refuses.
                FolderInfo = (FolderInfo)m_pTree.SelectedNode.Tag;
                if (Apply())
                    DialogResult = DialogResult.OK;
            }
        }

        protected virtual bool Apply() => true;
    }

    /// <summary>
    /// Chooses the current folder of the data service (where new objects and charts go).
    /// </summary>
    public class CurrentFolderSetTreeDialog : SelectFolderTreeDialog
    {
        public CurrentFolderSetTreeDialog()
        {
            Text = CL10nHelper.L10n("General.CurrentFolder");
        }

        protected override bool Apply()
        {
            // Takes effect as soon as a folder is chosen, before the dialog closes.
            Service.CurrentFolder = FolderInfo.Id;
            return true;
        }
    }

    /// <summary>
    /// Shows the progress of work on another thread (e.g. deleting many items); Cancel asks the work
    /// to stop (IsCanceled), Finish closes the dialog. Both may be called from the worker thread.
    /// </summary>
    public class ProcessingDialog : Form
    {
        private readonly Label m_pLabel = new Label();
        private readonly ProgressBar m_pProgressBar = new ProgressBar();
        /// <summary>
        /// Volatile because the UI thread writes these flags and the worker thread reads them.
        /// </summary>
        private volatile bool m_canceled;
        private volatile bool m_finished;

        public ProcessingDialog(string title, string text)
        {
            Text = title;
            Size = new Size(380, 140);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            ShowInTaskbar = false;
            // No close box; the dialog closes only through Finish.
            ControlBox = false;
            Icon = Properties.Resources.App;
            m_pLabel.Text = text;
            m_pLabel.SetBounds(12, 10, 340, 18);
            m_pProgressBar.SetBounds(12, 32, 340, 20);
            Button pCancel = new Button { Text = CL10nHelper.L10n("Button.Cancel") };
            pCancel.SetBounds(277, 62, 75, 24);
            // Cancel only raises the flag. The worker has to poll IsCanceled and then call Finish.
            pCancel.Click += (s, e) => m_canceled = true;
            Controls.AddRange(new Control[] { m_pLabel, m_pProgressBar, pCancel });
        }

        public bool IsCanceled => m_canceled;
        public bool IsFinished => m_finished;

        public void UpdateProgress(int progress, string text)
        {
            // Posted without waiting; the message queue keeps updates in order.
            if (InvokeRequired) { BeginInvoke(new Action(() => UpdateProgress(progress, text))); return; }
            // Clamped because ProgressBar.Value throws outside Minimum..Maximum, which default to
            // 0..100.
            m_pProgressBar.Value = Math.Max(0, Math.Min(100, progress));
            m_pLabel.Text = text;
        }

        public void Finish()
        {
            // Set before marshalling so the worker sees IsFinished at once.
            m_finished = true;
            if (InvokeRequired) { BeginInvoke(new Action(Finish)); return; }
            // Finish before the dialog is shown closes nothing, but IsFinished is already true.
            if (Visible)
                Close();
        }
    }

    /// <summary>
    /// Chooses the version of a file to check out, and whether it is locked and opened.
    /// </summary>
    public class CheckoutVersionDialog : VersionSelectDialog
    {
        /// <summary>
        /// Both options start checked.
        /// </summary>
        private readonly CheckBox m_pSetLock = new CheckBox { Text = "Lock", Checked = true, AutoSize = true, Dock = DockStyle.Bottom };
        private readonly CheckBox m_pOpenFile = new CheckBox { Text = "Open", Checked = true, AutoSize = true, Dock = DockStyle.Bottom };

        public CheckoutVersionDialog(string id, string name)
            : base(id, name)
        {
            Controls.Add(m_pOpenFile);
            Controls.Add(m_pSetLock);
        }

        public bool SetLock => m_pSetLock.Checked;
        public bool OpenFile => m_pOpenFile.Checked;
    }
}
