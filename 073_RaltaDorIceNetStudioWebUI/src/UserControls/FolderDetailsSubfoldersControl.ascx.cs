/*
 * Drives the subfolder tab of a folder: creating a child folder, deleting, copying or cutting the
 * checked children, and reordering them. Ordering is a two-step flow: OrderChildrenBtn_Click
 * redirects with sub_order=true, Page_Init keeps the ordering placeholder only when that parameter
 * is present, Page_Load then fills htmlSelectChildren with the children, client script moves
 * entries, and SubmitOrderedChildrenBtn_Click maps the posted order back to folders and stores it.
 * Checked children are recognised by posted fields named "chfol_" plus the child Id; most handlers
 * end with a redirect built by GetFolderUrl, which a host can change through ProvideUrl.
 */
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Studio.Web.UI.Components;
using System;
using System.Collections.Generic;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;

namespace RaltaDor.IceNet.Studio.Web.UI.UserControls
{
    /// <summary>
    /// Subfolders control.
    /// </summary>
    public class FolderDetailsSubfoldersControl : BaseUserControl
    {
        protected IFolder m_pFolder;

        protected HtmlInputButton htmlBtnCheckAllFoldersOn;
        protected HtmlInputButton htmlBtnCheckAllFoldersOff;
        protected Button htmlBtnDeleteChildFolders;
        protected Button htmlBtnAddChildrenToClipboard;
        protected Button htmlBtnAddChildrenToClipboardCut;
        protected Button htmlBtnOrderChildren;
        protected HtmlInputText htmlCreateFolderName;
        protected HtmlTextArea htmlCreateFolderDescr;
        protected Button htmlBtnCreateFolder;
        protected PlaceHolder aspPlaceHoldeOrderChildrenDummy;
        protected PlaceHolder aspPlaceHoldeOrderChildren;
        protected HtmlAnchor htmlAnchorUp;
        protected HtmlAnchor htmlAnchorDown;
        protected HtmlSelect htmlSelectChildren;
        protected HtmlInputSubmit htmlButtonSubmitOrderedChildren;

        #region Properties

        protected override void OnInit(EventArgs e)
        {
            Init += new EventHandler(this.Page_Init);
            Load += new EventHandler(this.Page_Load);

            base.OnInit(e);
        }

        #endregion
        #region Event handlers
        protected void Page_Init(Object sender, EventArgs e)
        {
            // Without sub_order, the ordering panel is taken out of the control tree and the field
            // is set to null; Page_Load tests that null to skip filling the list.
            if (Request["sub_order"] == null)
            {
                aspPlaceHoldeOrderChildren.Parent.Controls.Remove(aspPlaceHoldeOrderChildren);
                aspPlaceHoldeOrderChildren = null;
            }


            // Manualy created scripting.

            htmlAnchorUp.Attributes["onclick"] = "javascript:return doMoveUp('" + htmlSelectChildren.ClientID + "')";
            // Each script call gets the select's ClientID, which is its id in the rendered HTML,
            // so the client functions can find the list.
            htmlAnchorDown.Attributes["onclick"] = "javascript:return doMoveDown('" + htmlSelectChildren.ClientID + "')";
            htmlButtonSubmitOrderedChildren.Attributes["onclick"] = "javascript:return doSubmit('" + htmlSelectChildren.ClientID + "')";
        }

        protected void Page_Load(Object sender, EventArgs e)
        {
            // Items are added only on the first request; their values carry a "subf_" prefix that
            // SubmitOrderedChildrenBtn_Click strips off again.
            if (!IsPostBack)
            {
                if (aspPlaceHoldeOrderChildren != null)
                {
                    foreach (IFolder child in Folder.GetChildFolders())
                    {
                        // Text, Value
                        htmlSelectChildren.Items.Add(new ListItem(child.Name, "subf_" + child.Id));
                    }
                }
            }
        }

        #endregion

        #region Helpers

        public IFolder Folder
        {
            get { return m_pFolder; }
            set { m_pFolder = value; }
        }

        /// <summary>
        /// Create new subfolder
        /// </summary>
        public void CreateFolderBtn_Click(Object sender, EventArgs e)
        {
            // Creating the child and copying the parent's authorization entries share one
            // transaction, so the new child starts with the same parties and rights as its parent;
            // childFolderId is set inside the lambda and read after it returns.
            IFolder folder = Folder;
            CheckAuthorization(folder, AuthorizationLevel.Write);
            string childFolderId = "";
            Repository.ExecuteTransaction(new Transactional(() =>
                {
                    IFolder child = folder.CreateChild(htmlCreateFolderName.Value, htmlCreateFolderDescr.Value);

                    // Copy UserGroup authorizations
                    foreach (AuthorizationEntry ae in Repository.GetAuthorizations(folder))
                        Repository.AddAuthorization(child, ae.PartyName, ae.Authorization);

                    childFolderId = child.Id;
                }));
            Response.Redirect(GetFolderUrl(childFolderId));
        }

        /// <summary>
        /// Delete child folders
        /// </summary>
        public void DeleteChildFoldersBtn_Click(Object sender, EventArgs e)
        {
            // Nothing is deleted here: the checked ids are joined and passed on, so children 12
            // and 15 give folder_delete.aspx?fids=12,15, and with none checked the parameter is
            // empty.
            IFolder pFolder = Folder;
            CheckAuthorization(pFolder, AuthorizationLevel.Write);

            IFolder[] aChildren = pFolder.GetChildFolders();
            List<string> lFolders = new List<string>();
            foreach (IFolder child in aChildren)
            {
                String reqName = "chfol_" + child.Id;
                String value = Request.Params[reqName];
                if (value != null)
                {
                    lFolders.Add(child.Id);
                }
            }
            string ids = String.Join(",", lFolders.ToArray());
            string url = string.Format("folder_delete.aspx?fids={0}", ids);
            Response.Redirect(url);
        }

        /// <summary>
        /// Put selected child folders into clipboard
        /// </summary>
        public void AddChildrenToClipboardBtn_Click(Object sender, EventArgs e)
        {
            IFolder pFolder = Folder;
            // Check children in clipboard
            CClipboard cBoard = new CClipboard(Page);
            // Load then Clear replaces the previous clipboard contents with just the checked
            // children, which are saved with mode "copy".
            cBoard.Load();
            cBoard.Clear();
            IFolder[] aChildren = pFolder.GetChildFolders();
            foreach (IFolder child in aChildren)
            {
                String reqName = "chfol_" + child.Id;
                String value = Request.Params[reqName];
                if (value != null)
                    cBoard.AddItem(new ClipboardItem(ClipboardItemType.Folder, child.Id, child.Name));
            }
            cBoard.CutOrCopy = "copy";
            cBoard.Save();
            Response.Redirect(GetFolderUrl(pFolder.Id));
        }

        /// <summary>
        /// Put selected child folders into clipboard and cut them
        /// </summary>
        public void AddChildrenToClipboardCutBtn_Click(Object sender, EventArgs e)
        {
            IFolder pFolder = Folder;
            // Check children in clipboard
            CClipboard cBoard = new CClipboard(Page);
            // Same steps as the copy handler, saved with mode "cut".
            cBoard.Load();
            cBoard.Clear();
            IFolder[] aChildren = pFolder.GetChildFolders();
            foreach (IFolder child in aChildren)
            {
                String reqName = "chfol_" + child.Id;
                String value = Request.Params[reqName];
                if (value != null)
                    cBoard.AddItem(new ClipboardItem(ClipboardItemType.Folder, child.Id, child.Name));
            }
            cBoard.CutOrCopy = "cut";
            cBoard.Save();
            Response.Redirect(GetFolderUrl(pFolder.Id));
        }

        /// <summary>
        /// Set new order of child folders
        /// </summary>
        public void OrderChildrenBtn_Click(Object sender, EventArgs e)
        {
            // Load order page
            Response.Redirect(GetFolderUrl(Folder.Id) + "&tab=sub&sub_order=true");
        }

        /// <summary>
        /// Submit changed order
        /// </summary>
        public void SubmitOrderedChildrenBtn_Click(Object sender, EventArgs e)
        {
            CheckAuthorization(Folder, AuthorizationLevel.Write);
            IFolder[] aSubfolder = Folder.GetChildFolders();
            // Array of hidden fields with selected list items
            string items = Request.Form[htmlSelectChildren.Name];
            // When the form field is missing the order is empty; several values posted under one
            // name come back from Request.Form joined by commas, which is why the string is split.
            string[] ids = new string[0];
            if (items != null)
                ids = items.Split(',');

            // Strips the prefix added in Page_Load, so "subf_42" becomes "42".
            for (int i = 0; i < ids.Length; i++)
                ids[i] = ids[i].Remove(0, "subf_".Length);

            // Slot i receives the child whose Id is at position i of the posted list, so with
            // posted "7,3" folder 7 comes first; the array has one slot per current child, and a
            // slot with no matching id stays null.
            IFolder[] aOrderedFolders = new IFolder[aSubfolder.Length];
            for (int i = 0; i < ids.Length; i++)
            {
                foreach (IFolder folder in aSubfolder)
                    if (folder.Id == ids[i])
                        aOrderedFolders[i] = folder;
            }

            // The whole array, in this order, is handed to SetChildFolderIndices in one
            // transaction.
            Repository.ExecuteTransaction(new Transactional(
                                  () => Folder.SetChildFolderIndices(aOrderedFolders)
                                  ));

            // Redirects without sub_order, so the next request removes the ordering panel again.
            Response.Redirect(GetFolderUrl(Folder.Id) + "&tab=sub");
        }
        #endregion

        #region Helpers
        public event UrlProviderEventHandler ProvideUrl;

        /// <summary>
        /// Returns the folder detail URL, or whatever a ProvideUrl subscriber puts into args.Url.
        /// </summary>
        protected string GetFolderUrl(string folderId)
        {
            string url = UrlManager.GetFolderDetailUrl(folderId, true);
            if (ProvideUrl != null)
            {
                var args = new UrlProviderEventArgs(UrlItem.Folder, folderId, url);
                ProvideUrl(this, args);
                url = args.Url;
            }
            return url;
        }
        #endregion
    }
}
