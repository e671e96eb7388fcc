/*
 * Renders the folder hierarchy as nested div and table blocks. The path runs from a top folder
 * down to the selected Folder, and each folder on it shows its child folders. CreateChildControls
 * follows ParentFolder upward from Folder and stops at ExpectedRootFolder or at Id "0". This
 * yields a list with the selected folder at index 0 and the stopping folder last. CreateFolderTree
 * renders from the second-to-last entry downward. CreateFolderNode raises Display so handlers can
 * cancel a node or change its text, image or link, then nests the node in its parent's
 * placeholder.
 */
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Web;
using RaltaDor.IceNet.Core.Model;
using System.Web.UI.WebControls;
using System.Web.UI;
using RaltaDor.IceNet.Sdk.Utils;

namespace RaltaDor.IceNet.Web.UI.Controls
{
    public class FolderTreeControl : IceNetWebControl
    {
        protected IFolder m_pFolder = null;
        protected IFolder m_pExpectedRootFolder = null;
        protected string m_urlFormatString = null;

        /// <summary>
        /// This map goes from a folder Id to the placeholder under that folder's block. Child nodes
        /// are added into it so they appear nested under their parent.
        /// </summary>
        private Dictionary<string, PlaceHolder> m_folderPlaceholders;
        private FolderTreeDisplayEventHandler m_displayEvent;
        private bool m_CheckReadAuthorization;

        public FolderTreeControl()
        {
        }


        public event FolderTreeDisplayEventHandler Display
        {
            add	{ m_displayEvent += value; }
            remove { m_displayEvent -= value; }
        }

        public IFolder Folder
        {
            get { return m_pFolder; }
            set { m_pFolder = value; }
        }

        public IFolder ExpectedRootFolder
        {
            get { return m_pExpectedRootFolder; }
            set { m_pExpectedRootFolder = value; }
        }

        public string UrlFormatString
        {
            get { return m_urlFormatString; }
            set { m_urlFormatString = value; }
        }

        [DefaultValue(false)]
        public bool CheckReadAuthorization
        {
            get {
                return m_CheckReadAuthorization;
            }

            set {
                m_CheckReadAuthorization = value;
            }
        }

		protected override void CreateChildControls()
		{
			base.CreateChildControls();

			// Without a Folder the upward walk has no start point, so an error is raised.
			if (m_pFolder == null)
				throw new System.ApplicationException("FolderTreeControl error: Folder property not initialized");

            m_folderPlaceholders = new Dictionary<string, PlaceHolder>();

            IFolder pFolder = m_pFolder;
            ArrayList al = new ArrayList();
            // Example: Folder C has parent B, B has parent A, and A's parent R has Id "0". The
            // list becomes [C, B, A, R]. The stopping folder itself is added after the loop.
            while((m_pExpectedRootFolder == null || pFolder.Id != m_pExpectedRootFolder.Id) && pFolder.Id != "0")
            {
                al.Add(pFolder);
                pFolder = pFolder.ParentFolder;
            }
            al.Add(pFolder);

            string imgFolderUrl = this.Page.ClientScript.GetWebResourceUrl(typeof(IceNetWebControl), "RaltaDor.IceNet.Web.UI.Images.folder.gif");
            string imgFolderOpenUrl = this.Page.ClientScript.GetWebResourceUrl(typeof(IceNetWebControl), "RaltaDor.IceNet.Web.UI.Images.folderopen.gif");

			// With Count 4 in the example, rendering starts at index 2 (A), so the last entry is
			// never drawn. A single entry means Folder is already the stopping folder, and a plain
			// "(Root Level)" block is shown instead.
			if(al.Count >= 2)
			{
				CreateFolderTree(al, al.Count -2, imgFolderOpenUrl, imgFolderUrl);
			}
			else
			{
                PlaceHolder dummy;
                WebControl wc = PlaceholderFolder(imgFolderOpenUrl, "(Root Level)", null, out dummy);
                this.Controls.Add(wc);
			}
		}

        /// <summary>
        /// This method builds a div holding a one-row table, with an icon cell and a name cell.
        /// When a link URL is given, both the icon and the name link to it. It then appends an
        /// empty PlaceHolder after the table and returns it through placeholder for child nodes.
        /// </summary>
        private WebControl PlaceholderFolder(string sImageUrl, string sFolderName, string sLinkUrl, out PlaceHolder placeholder)
        {
            WebControl outerDiv = new WebControl(HtmlTextWriterTag.Div);
            outerDiv.Attributes["class"] = "ice_foldertree";

            IceNetTable table = new IceNetTable("ice_foldertree");
            outerDiv.Controls.Add(table);

            TableRow tableRow;
            IceNetTableCell tableCell;

            tableRow = new TableRow();
            table.Rows.Add(tableRow);

            tableCell = new IceNetTableCell("ice_foldertree");
            tableRow.Cells.Add(tableCell);

            IceNetImage iceNetImage = new IceNetImage(sImageUrl);
            iceNetImage.CssClass = "ice_icon";

            IceNetTableCell tableCell1 = new IceNetTableCell("ice_foldertree");
            tableRow.Cells.Add(tableCell1);

            if (sLinkUrl != null)
            {
                IceNetHyperLink iceNetHyperLink = new IceNetHyperLink(sLinkUrl, sFolderName);
                tableCell1.Controls.Add(iceNetHyperLink);

                IceNetHyperLink iceNetHyperLink1 = new IceNetHyperLink(sLinkUrl, "");
                iceNetHyperLink1.Controls.Add(iceNetImage);
                tableCell.Controls.Add(iceNetHyperLink1);
            }
            else
            {
                tableCell.Controls.Add(iceNetImage);
                // Cell Text is raw HTML, so the unlinked name is encoded here.
                tableCell1.Text = HttpUtility.HtmlEncode(sFolderName);
            }

            placeholder = new PlaceHolder();
            outerDiv.Controls.Add(placeholder);

            return outerDiv;
        }

        /// <summary>
        /// The folder at parentIndex is rendered together with its children. The entry at
        /// parentIndex - 1 is its child on the path to the selected folder, and the method recurses
        /// into that child. At index 0 there is no path child, so every child of the selected
        /// folder becomes a plain node.
        /// </summary>
        private void CreateFolderTree(ArrayList folders, int parentIndex, string imageUrl, string pictureUrl)
        {
            IFolder pFolder = (IFolder)folders[parentIndex];
            IFolder pParentFolder = parentIndex >= 1 ? (IFolder)folders[parentIndex - 1] : null;

            // The folder passed in as imageUrl (the open icon) is used only for the selected
            // folder. Every other folder gets pictureUrl.
            if (pFolder == m_pFolder)
                CreateFolderNode(pFolder, imageUrl);
            else
                CreateFolderNode(pFolder, pictureUrl);

            foreach (IFolder child in pFolder.GetChildFolders())
            {
                // The path child is matched by reference and handled by recursion, so the path
                // continues in place among its siblings. When CheckReadAuthorization is set, other
                // children appear only if readable or if they are in the path list.
                if (child == pParentFolder)
                    CreateFolderTree(folders, parentIndex - 1, imageUrl, pictureUrl);
                else if (!CheckReadAuthorization || HasAuthorization(child, Core.Database.AuthorizationLevel.Read) || folders.Contains(child))
                    CreateFolderNode(child, pictureUrl);
            }

        }

        private void CreateFolderNode(IFolder folder, string imageUrl)
        {
            // The node starts out linked. NavigateUrl is UrlFormatString filled with the
            // URL-encoded Id; for example "?f={0}" with Id "7" gives "?f=7". Without a format
            // string it is "".
            FolderTreeDisplayEventArgs displayEventArgs = new FolderTreeDisplayEventArgs(
                folder.Id,
                folder.Id == m_pFolder.Id,
                folder.Name,
                imageUrl,
                true,
                m_urlFormatString != null ? string.Format(m_urlFormatString, HttpUtility.UrlEncode(folder.Id)) : "");

            if (m_displayEvent != null)
                m_displayEvent(this, displayEventArgs);

            // A cancelled node gets no block and no placeholder. Its children then find no parent
            // entry and are added at top level.
            if (displayEventArgs.Cancel)
                return;

            bool linkEnabled = displayEventArgs.LinkEnabled;
            // A failed read check turns the link off even if a Display handler enabled it.
            if (CheckReadAuthorization && !HasAuthorization(folder, Core.Database.AuthorizationLevel.Read))
                linkEnabled = false;

            PlaceHolder holder;
            WebControl folderPanel = PlaceholderFolder(
                displayEventArgs.ImageUrl,
                displayEventArgs.Text,
                linkEnabled ? displayEventArgs.NavigateUrl : null,
                out holder);

            // The placeholder is registered before its children are created, because
            // CreateFolderTree renders each parent before its children.
            m_folderPlaceholders[folder.Id] = holder;

            // The top node and any node whose parent was cancelled have no parent entry in the
            // map, so they go directly into this control.
            if (folder.ParentFolder != null && m_folderPlaceholders.ContainsKey(folder.ParentFolder.Id))
                m_folderPlaceholders[folder.ParentFolder.Id].Controls.Add(folderPanel);
            else
                this.Controls.Add(folderPanel);
        }
    }

    /// <summary>
    /// These are the arguments for Display. FolderId and Selected are fixed, while Cancel,
    /// ImageUrl, Text, LinkEnabled and NavigateUrl can be changed by handlers before the node is
    /// built.
    /// </summary>
    public class FolderTreeDisplayEventArgs
    {
        private string m_folderId;
        private bool m_selected;
        private string m_strText;
        private string m_imageurl;
        private bool m_bLinkEnabled;
        private string m_strNavigateUrl;
        private bool m_bCancel;

        public FolderTreeDisplayEventArgs(string folderId, bool selected, string text, string imageUrl, bool linkEnabled, string navigateUrl)
        {
            m_folderId = folderId;
            m_selected = selected;
            m_strText = text;
            m_imageurl = imageUrl;
            m_bLinkEnabled = linkEnabled;
            m_strNavigateUrl = navigateUrl;
        }

        public string FolderId
        {
            get { return m_folderId; }
        }

        public bool Selected
        {
            get { return m_selected; }
        }

        public bool Cancel
        {
            get { return m_bCancel; }
            set { m_bCancel = value; }
        }

        public string ImageUrl
        {
            get { return m_imageurl; }
            set { m_imageurl = value; }
        }

        public string Text
        {
            get { return m_strText; }
            set { m_strText = value; }
        }

        public bool LinkEnabled
        {
            get { return m_bLinkEnabled; }
            set { m_bLinkEnabled = value; }
        }

        public string NavigateUrl
        {
            get { return m_strNavigateUrl; }
            set { m_strNavigateUrl = value; }
        }
    }
}
