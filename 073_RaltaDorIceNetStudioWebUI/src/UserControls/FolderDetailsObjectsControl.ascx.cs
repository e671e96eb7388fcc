/*
 * Lists the objects of a folder, optionally filtered by type, and lets the user delete, copy or
 * cut the checked ones. Page_Load runs on every request: on the first one it fills the type list
 * with "*" plus every repository type sorted by name, then it counts the folder's objects and
 * loads them into m_aObjects, capped at m_defaultMaxCount unless the query string has "all",
 * sorted with CObjectSortComparer. The button handlers instead re-read the folder's objects and
 * act on each one whose "obj_" plus Id field was posted, then redirect through GetFolderUrl so a
 * host can swap the target URL via ProvideUrl.
 */
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Studio.Web.UI.Components;
using System;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;

namespace RaltaDor.IceNet.Studio.Web.UI.UserControls
{
    /// <summary>
    /// Folder objects control.
    /// </summary>
    public class FolderDetailsObjectsControl : BaseUserControl
    {
        protected IFolder m_pFolder;
        /// <summary>
        /// Total number of objects in the folder, which can exceed the length of m_aObjects when
        /// the listing is capped.
        /// </summary>
        protected int m_objectsCount;
        /// <summary>
        /// Cap on listed objects when the request has no "all" parameter.
        /// </summary>
        protected int m_defaultMaxCount = 100;

        // Array of child objects of visible type.
        protected IObject[] m_aObjects;

        protected DropDownList htmlObjTypeList;
        protected HtmlInputButton htmlBtnCheckAllObjectsOn;
        protected HtmlInputButton htmlBtnCheckAllObjectsOff;
        protected Button htmlBtnDeleteObjects;
        protected Button htmlBtnAddObjectsToClipboard;
        protected Button htmlBtnAddObjectsToClipboardCut;

        #region Properties

        protected override void OnInit(EventArgs e)
        {
            Init += new EventHandler(this.Page_Init);
            Load += new EventHandler(this.Page_Load);

            base.OnInit(e);
        }

        public IFolder Folder
        {
            get { return m_pFolder; }
            set { m_pFolder = value; }
        }
        #endregion
        #region Event handlers
        protected void Page_Init(Object sender, EventArgs e)
        {
        }
        protected void Page_Load(Object sender, EventArgs e)
        {
            // The type list is filled only on the first request; on postbacks its items and
            // selection come back from view state, so the chosen filter survives.
            if (!IsPostBack)
            {
                htmlObjTypeList.Items.Add(new ListItem("*", "*"));
                htmlObjTypeList.SelectedIndex = 0;

                IObjType[] aObjTypes = Repository.GetObjTypes();
                // Types are ordered by Name with string.CompareTo, which is culture-aware; each
                // entry shows "Name (Id)" but carries only the Id as its value.
                Array.Sort(aObjTypes, (x, y) =>
                                          {
                                              return x.Name.CompareTo(y.Name);
                                          });
                foreach (IObjType objType in aObjTypes)
                {
                    // Text, Value
                    htmlObjTypeList.Items.Add(new ListItem(objType.Name + " (" + objType.Id + ")", objType.Id));
                }
            }

            m_objectsCount = m_pFolder.GetObjectsCount();

            // Get maximum count parameter from the request. If specified, all objects
            // are requested. Otherwise maximum is set to default.
            int max = m_defaultMaxCount;
            if (Request["all"] != null) max = 0;

            // Get selected type id from the type list.
            string addInId = htmlObjTypeList.SelectedItem.Value;

            // The "*" entry placed first in the list selects the unfiltered call; any other value
            // is an object type Id that is looked up in the repository.
            if (addInId == "*") // Get all objects
                m_aObjects = m_pFolder.GetObjects(max);
            else // Get objects with specified type.
                m_aObjects = m_pFolder.GetObjects(Repository.GetObjTypeById(addInId), true, max);

            // Sort objects according to CObjectSortComparer
            Array.Sort(m_aObjects, new CObjectSortComparer());
        }

        /// <summary>
        /// Deletes selected objects
        /// </summary>
        public void DeleteObjectBtn_Click(Object sender, EventArgs e)
        {
            // All of the folder's objects are fetched, not just the listed ones, and each is
            // destroyed within one transaction when its checkbox name is present in the request.
            IFolder folder = Folder;
            CheckAuthorization(folder, AuthorizationLevel.Write);

            Repository.ExecuteTransaction(new Transactional(() =>
                {
                    IObject[] aObjects = folder.GetObjects();
                    foreach (IObject obj in aObjects)
                    {
                        String reqName = "obj_" + obj.Id;
                        String value = Request.Params[reqName];
                        if (value != null)
                            obj.Destroy();
                    }
                }));
            Response.Redirect(GetFolderUrl(folder.Id));
        }

        /// <summary>
        /// Adds selected objects to clipboard
        /// </summary>
        public void AddObjectsToClipboardBtn_Click(Object sender, EventArgs e)
        {
            // Load followed by Clear discards whatever the clipboard held, so it ends up with
            // exactly the checked objects, marked "copy" before Save stores it.
            IFolder folder = Folder;
            CClipboard cBoard = new CClipboard(Page);
            cBoard.Load();
            cBoard.Clear();
            IObject[] aObjects = folder.GetObjects();
            foreach (IObject obj in aObjects)
            {
                String reqName = "obj_" + obj.Id;
                String value = Request.Params[reqName];
                if (value != null)
                    cBoard.AddItem(new ClipboardItem(ClipboardItemType.Object, obj.Id, obj.Name));
            }
            cBoard.CutOrCopy = "copy";
            cBoard.Save();
            Response.Redirect(GetFolderUrl(folder.Id));
        }

        /// <summary>
        /// Adds selected objects to clipboard and cuts them
        /// </summary>
        public void AddObjectsToClipboardCutBtn_Click(Object sender, EventArgs e)
        {
            // Same as the copy handler, except that the saved mode is "cut".
            IFolder folder = Folder;
            CClipboard cBoard = new CClipboard(Page);
            cBoard.Load();
            cBoard.Clear();
            IObject[] aObjects = folder.GetObjects();
            foreach (IObject obj in aObjects)
            {
                String reqName = "obj_" + obj.Id;
                String value = Request.Params[reqName];
                if (value != null)
                    cBoard.AddItem(new ClipboardItem(ClipboardItemType.Object, obj.Id, obj.Name));
            }
            cBoard.CutOrCopy = "cut";
            cBoard.Save();
            Response.Redirect(GetFolderUrl(folder.Id));
        }
        #endregion
        #region Helpers
        /// <summary>
        /// Raised by the URL helpers with the default URL; a subscriber may overwrite args.Url, and
        /// with several subscribers the last one to write wins.
        /// </summary>
        public event UrlProviderEventHandler ProvideUrl;

        protected string GetObjectUrl(string objectId)
        {
            string url = UrlManager.GetObjectDetailUrl(objectId, true);
            if (ProvideUrl != null)
            {
                var args = new UrlProviderEventArgs(UrlItem.Object, objectId, url);
                ProvideUrl(this, args);
                url = args.Url;
            }
            return url;
        }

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
