/*
 * Drives a two-pane folder browser. The left and right folders come from the query string
 * (fid_left, fid_right or a single fid), then from the commander_ids cookie, and otherwise fall
 * back to the repository root. Page_Init resolves both folders, checks read access and writes
 * their ids back to the cookie. Page_Load then hands the folders to the item lists and
 * breadcrumbs. The buttons read the checked boxes of both lists, whose values are an "f" or "o"
 * prefix followed by an id, and then delete, copy or move those items or open a relationship page
 * for two objects before redirecting back.
 */
using System;
using System.Collections.Generic;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Studio.Web.UI.UserControls;
using RaltaDor.IceNet.Web.Service;
using RaltaDor.IceNet.Domain.Development.Service;
using RaltaDor.IceNet.Studio.Web.UI.Components;
using System.Web.UI.WebControls;
using RaltaDor.IceNet.Core.Database;
using System.Web;

namespace RaltaDor.IceNet.Studio.Web.UI
{
    public partial class CommanderPage : BasePage
    {
        #region Fields

        /// <summary>
        /// Folders shown in the two panes. They are set in Page_Init and are never null after it,
        /// because a missing or unknown id falls back to the root folder.
        /// </summary>
        protected IFolder m_pLeftFolder;
        protected IFolder m_pRightFolder;

        /// <summary>
        /// Raw ids from the query string or cookie. They can differ from the loaded folders' ids
        /// when a lookup failed, and the breadcrumb URLs reuse them as they are.
        /// </summary>
        private string m_fidLeft, m_fidRight;
        /// <summary>
        /// True only when the request carries more=1. It is passed unchanged to both item lists.
        /// </summary>
        private bool m_more;
        /// <summary>
        /// Folder ids collected from both lists by DeleteByItemListControl during one delete click.
        /// These folders are not removed on this page but are handed to folder_delete.aspx.
        /// </summary>
        private List<string> m_deleteFolderIds = new List<string>();

        #endregion

        #region Event Handling

        /// <summary>
        /// The handlers are wired before base.OnInit, which raises Init, so Page_Init runs in this
        /// same request.
        /// </summary>
        protected override void OnInit(EventArgs e)
        {
            this.Init += Page_Init;
            this.Load += Page_Load;

            base.OnInit(e);
        }

        public void Page_Init(object sender, EventArgs e)
        {
            SelectedMainTab = "Commander";

            string fid = Request["fid"];

            m_fidLeft = Request["fid_left"];
            m_fidRight = Request["fid_right"];
            m_more = "1".Equals(Request["more"]);

            // Check cookie

            HttpCookie cookie = Request.Cookies["commander_ids"];

            // Entered when fid_left is present but empty, or when fid_left is absent and fid_right
            // is null or empty. Only then is the single fid parameter considered.
            if (string.IsNullOrEmpty(m_fidLeft ?? m_fidRight))
            {
                if (!string.IsNullOrEmpty(fid))
                {
                    // Url with single folder only

                    if (cookie != null)
                    {
                        m_fidLeft = cookie.Values["left"];
                        m_fidRight = cookie.Values["right"];
                    }

                    // A single fid that already matches either cookie side keeps both sides;
                    // otherwise it replaces the left side. Example: with cookie left=A and
                    // right=B, fid=B leaves A|B, while fid=C gives C|B.
                    if (m_fidLeft != fid && m_fidRight != fid)
                    {
                        m_fidLeft = fid;
                    }
                }
            }

            // Fills any side that is still empty from the cookie, which covers requests that name
            // only one side, for example only fid_right.
            if (cookie != null)
            {
                // If there are urls missing from previous processing 
                // then try getting them from the cookie

                if (string.IsNullOrEmpty(m_fidLeft))
                {
                    m_fidLeft = cookie.Values["left"];
                }

                if (string.IsNullOrEmpty(m_fidRight))
                {
                    m_fidRight = cookie.Values["right"];
                }
            }

            // An empty id, or one the repository cannot resolve, falls back to the root folder, so
            // both panes always have a folder.
            if (string.IsNullOrEmpty(m_fidLeft) || !Repository.TryGetFolder(m_fidLeft, out m_pLeftFolder))
            {
                m_pLeftFolder = Repository.GetRootFolder();
            }

            if (string.IsNullOrEmpty(m_fidRight) || !Repository.TryGetFolder(m_fidRight, out m_pRightFolder))
            {
                m_pRightFolder = Repository.GetRootFolder();
            }

            // Both panes need read access. This check runs after the root fallback, so it also
            // covers the root folder.
            CheckAuthorization(m_pLeftFolder, AuthorizationLevel.Read);
            CheckAuthorization(m_pRightFolder, AuthorizationLevel.Read);

            // store current ids in cookie

            cookie = new HttpCookie("commander_ids");

            // Stores the resolved folder ids rather than the requested ones, so an unknown id is
            // replaced by the root id on the next visit. The cookie lasts 356 days and applies to
            // the whole site path.
            cookie.Values.Set("left", m_pLeftFolder.Id);
            cookie.Values.Set("right", m_pRightFolder.Id);
            cookie.Path = "/";
            cookie.Expires = DateTime.UtcNow.AddDays(356);
            Response.Cookies.Add(cookie);
        }

        public void Page_Load(object sender, EventArgs e)
        {
            // Each list also receives the opposite pane's folder and its own side.
            htmlItemListLeft.Folder = m_pLeftFolder;
            htmlItemListLeft.OppositeFolder = m_pRightFolder;
            htmlItemListLeft.More = m_more;
            htmlItemListLeft.Situation = ItemListSituation.Left;

            htmlItemListRight.Folder = m_pRightFolder;
            htmlItemListRight.OppositeFolder = m_pLeftFolder;
            htmlItemListRight.More = m_more;
            htmlItemListRight.Situation = ItemListSituation.Right;

            htmlBreadCrumbLeft.TheFolder = m_pLeftFolder;
            // Breadcrumb links are built by the handlers below, so clicking one pane's crumb keeps
            // the other pane's id in the URL.
            htmlBreadCrumbLeft.ProvideUrl += htmlBreadCrumbLeft_ProvideUrl;

            htmlBreadCrumbRight.TheFolder = m_pRightFolder;
            htmlBreadCrumbRight.ProvideUrl += htmlBreadCrumbRight_ProvideUrl;
        }

        private void htmlBreadCrumbLeft_ProvideUrl(object sender, UrlProviderEventArgs e)
        {
            // Example: clicking crumb X in the left pane while the right id is B gives
            // commander.aspx?fid_left=X&amp;fid_right=B, already entity-encoded for HTML output.
            e.Url = "commander.aspx?fid_left=" + e.ItemId + "&amp;fid_right=" + m_fidRight;
        }

        private void htmlBreadCrumbRight_ProvideUrl(object sender, UrlProviderEventArgs e)
        {
            e.Url = "commander.aspx?fid_right=" + e.ItemId + "&amp;fid_left=" + m_fidLeft;
        }

        public void DeleteBtn_Click(object sender, EventArgs e)
        {
            // Write access to both panes is required up front, even if only one list has checked
            // items.
            CheckAuthorization(m_pLeftFolder, AuthorizationLevel.Write);
            CheckAuthorization(m_pRightFolder, AuthorizationLevel.Write);

            // Objects are destroyed immediately for each list. Folder ids from both lists
            // accumulate in m_deleteFolderIds for the redirect below.
            DeleteByItemListControl(htmlItemListLeft);
            DeleteByItemListControl(htmlItemListRight);

            if (m_deleteFolderIds.Count > 0)
            {
                string fids = string.Join(",", m_deleteFolderIds.ToArray());

                string url = string.Format("folder_delete.aspx?fids={0}", fids);

                // Response.Redirect(string) ends the response, so when folders were selected the
                // redirect back to this page below is not reached. Example: checking folders 1 and
                // 2 gives folder_delete.aspx?fids=1,2.
                Response.Redirect(url);
            }

            // Returns with only fid set to the left id. Page_Init then finds that it equals the
            // cookie's left id and restores both panes from the cookie.
            Response.Redirect(GetFolderUrl(m_pLeftFolder.Id));
        }

        public void MoveBtn_Click(object sender, EventArgs e)
        {
            CheckAuthorization(m_pLeftFolder, AuthorizationLevel.Write);
            CheckAuthorization(m_pRightFolder, AuthorizationLevel.Write);

            // Items checked on the left go to the right folder first, then items checked on the
            // right go to the left folder, each move in its own transaction.
            MoveByItemListControl(htmlItemListLeft, htmlItemListRight);
            MoveByItemListControl(htmlItemListRight, htmlItemListLeft);

            Response.Redirect(GetFolderUrl(m_pLeftFolder.Id));
        }

        public void CopyBtn_Click(object sender, EventArgs e)
        {
            CheckAuthorization(m_pLeftFolder, AuthorizationLevel.Write);
            CheckAuthorization(m_pRightFolder, AuthorizationLevel.Write);

            CopyByItemListControl(htmlItemListLeft, htmlItemListRight);
            CopyByItemListControl(htmlItemListRight, htmlItemListLeft);

            Response.Redirect(GetFolderUrl(m_pLeftFolder.Id));
        }

        public void ConnectBtn_Click(object sender, EventArgs e)
        {
            List<string> ids = new List<string>();
            List<CheckBox> checks = new List<CheckBox>();

            // Left list boxes come before right ones, so this order decides which two objects are
            // linked.
            checks.AddRange(htmlItemListLeft.CheckBoxes);
            checks.AddRange(htmlItemListRight.CheckBoxes);

            foreach (CheckBox check in checks)
            {
                if (check.Checked)
                {
                    string val = check.InputAttributes["value"];
                    string v2 = val;
                    if (v2 != null)
                    {
                        // Only object entries (the "o" prefix) count; folders are ignored.
                        if (v2.Substring(0, 1).Equals("o"))
                        {
                            ids.Add(v2.Substring(1, v2.Length - 1));
                        }
                    }
                }
            }

            // Only the first two checked objects are used. With fewer than two, nothing happens
            // and the page renders again.
            if (ids.Count >= 2)
            {
                Response.Redirect("relationship_create.aspx?oid=" + ids[0] + "&oid=" + ids[1]);
            }
        }

        #endregion

        #region Helper

        /// <summary>
        /// Splits the checked values by prefix: "fX" yields folder id X and "oX" yields object id
        /// X. Other prefixes and null values are skipped.
        /// </summary>
        private void DeleteByItemListControl(ItemListControl pItemListControl)
        {
            List<string> folderIds = new List<string>();
            List<string> lt_objectIds = new List<string>();

            foreach (CheckBox check in pItemListControl.CheckBoxes)
            {
                if (check.Checked)
                {
                    string val = check.InputAttributes["value"];
                    string v2 = val;
                    if (v2 != null)
                    {
                        if (v2.Substring(0, 1).Equals("f"))
                        {
                            folderIds.Add(v2.Substring(1, v2.Length - 1));
                        }
                        else if (v2.Substring(0, 1).Equals("o"))
                        {
                            lt_objectIds.Add(v2.Substring(1, v2.Length - 1));
                        }
                    }
                }
            }

            if (lt_objectIds.Count > 0)
            {
                // Objects are destroyed one by one inside a single transaction, which needs only
                // read access on this list's folder. The caller has already checked write access
                // on both panes.
                CheckAuthorization(pItemListControl.Folder, AuthorizationLevel.Read);
                Repository.ExecuteTransaction(delegate
                {
                    foreach (string lt_objectId in lt_objectIds)
                    {
                        IObject pObject = Repository.GetObject(lt_objectId);
                        pObject.Destroy();
                    }
                });
            }

            if (folderIds.Count > 0)
            {
                // Folders are only recorded here; DeleteBtn_Click sends them on to
                // folder_delete.aspx.
                m_deleteFolderIds.AddRange(folderIds);
            }


        }

        /// <summary>
        /// Collects the checked folders and objects from the source list and copies them into the
        /// destination list's folder through StudioService in one transaction. It does nothing if
        /// nothing is checked.
        /// </summary>
        private void CopyByItemListControl(ItemListControl pSourceItemListControl,
            ItemListControl pDestinationItemListControl)
        {
            List<string> lt_folderIds = new List<string>();
            List<string> lt_objectIds = new List<string>();

            foreach (CheckBox check in pSourceItemListControl.CheckBoxes)
            {
                if (check.Checked)
                {
                    string val = check.InputAttributes["value"];
                    string v2 = val;
                    if (v2 != null)
                    {
                        if (v2.Substring(0, 1).Equals("f"))
                        {
                            lt_folderIds.Add(v2.Substring(1, v2.Length - 1));
                        }
                        else if (v2.Substring(0, 1).Equals("o"))
                        {
                            lt_objectIds.Add(v2.Substring(1, v2.Length - 1));
                        }
                    }
                }
            }

            if (lt_folderIds.Count > 0 || lt_objectIds.Count > 0)
            {
                // Copying needs read access on the source and write access on the destination.
                CheckAuthorization(pSourceItemListControl.Folder, AuthorizationLevel.Read);
                CheckAuthorization(pDestinationItemListControl.Folder, AuthorizationLevel.Write);
                Repository.ExecuteTransaction(delegate
                {
                    WebApplicationServiceAdapter<StudioService>.Instance.ServiceCopy(lt_folderIds.ToArray(), lt_objectIds.ToArray(),
                        pDestinationItemListControl.Folder.Id);
                });
            }
        }

        /// <summary>
        /// Uses the same selection parsing as the copy helper, but moving requires write access on
        /// both the source and destination folders.
        /// </summary>
        private void MoveByItemListControl(ItemListControl pSourceItemListControl,
            ItemListControl pDestinationItemListControl)
        {
            List<string> lt_folderIds = new List<string>();
            List<string> lt_objectIds = new List<string>();

            foreach (CheckBox check in pSourceItemListControl.CheckBoxes)
            {
                if (check.Checked)
                {
                    string val = check.InputAttributes["value"];
                    string v2 = val;
                    if (v2 != null)
                    {
                        if (v2.Substring(0, 1).Equals("f"))
                        {
                            lt_folderIds.Add(v2.Substring(1, v2.Length - 1));
                        }
                        else if (v2.Substring(0, 1).Equals("o"))
                        {
                            lt_objectIds.Add(v2.Substring(1, v2.Length - 1));
                        }
                    }
                }
            }

            if (lt_folderIds.Count > 0 || lt_objectIds.Count > 0)
            {
                CheckAuthorization(pSourceItemListControl.Folder, AuthorizationLevel.Write);
                CheckAuthorization(pDestinationItemListControl.Folder, AuthorizationLevel.Write);
                Repository.ExecuteTransaction(delegate
                {
                    WebApplicationServiceAdapter<StudioService>.Instance.ServiceMove(lt_folderIds.ToArray(), lt_objectIds.ToArray(),
                        pDestinationItemListControl.Folder.Id);
                });
            }
        }

        #endregion

        #region Url Helper Methods

        /// <summary>
        /// The id is passed through Url(...) before it is appended to the query string;
        /// GetObjectUrl below does the same for object details.
        /// </summary>
        public string GetFolderUrl(string folderId)
        {
            return "commander.aspx?fid=" + Url(folderId);
        }

        public string GetObjectUrl(string objectId)
        {
            return "object_details.aspx?oid=" + Url(objectId);
        }

        #endregion
    }
}
