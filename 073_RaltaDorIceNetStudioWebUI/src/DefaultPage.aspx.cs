/*
 * Builds the studio home page for the signed-in user. It lists users with a session in the last
 * ten minutes, the user's favorite folders and objects, the objects they have locked and their own
 * account details, and it offers boxes for jumping to an object, folder or file content by id.
 * Page numbers for the three paged lists come from the lock, favf and favo query parameters.
 * Page_Init fills every section and creates the unlock and remove link buttons there, so their
 * click handlers can run on postback. Each handler changes the checked items one transaction at a
 * time and then reloads the same URL.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Database.UserManagement;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Sdk;
using RaltaDor.IceNet.Web;
using RaltaDor.IceNet.Web.Admin.UI;
using RaltaDor.IceNet.Web.Admin.UI.Controls;
using RaltaDor.IceNet.Web.UI;
using RaltaDor.IceNet.Web.UI.Controls;
using RaltaDor.IceNet.Web.Utils;

namespace RaltaDor.IceNet.Studio.Web.UI
{
    public partial class DefaultPage : BasePage
    {
        #region Fields

        /// <summary>
        /// Page sizes for the worklist, favorite folders and favorite objects lists.
        /// </summary>
        private const int m_lockObjectsMax = 10;
        private const int m_favFoldersMax = 5;
        private const int m_favObjectsMax = 5;

        /// <summary>
        /// Page numbers taken from the query string. int.TryParse leaves 0 when a parameter is
        /// missing or not a number.
        /// </summary>
        private int m_lockObjectsPage;
        private int m_favFoldersPage;
        private int m_favObjectsPage;

        #endregion

        #region Event Handlers

        /// <summary>
        /// PreInit runs before Init, so the page numbers are already set when child controls
        /// initialize.
        /// </summary>
        protected override void OnPreInit(EventArgs e)
        {
            int.TryParse(Request["lock"], out m_lockObjectsPage);
            int.TryParse(Request["favf"], out m_favFoldersPage);
            int.TryParse(Request["favo"], out m_favObjectsPage);

            base.OnPreInit(e);
        }

        protected override void OnInit(EventArgs e)
        {
            this.Init += Page_Init;
            this.Load += Page_Load;

            base.OnInit(e);
        }

        /// <summary>
        /// Parses the same parameters again with the same result, then fills all sections. The link
        /// buttons created here are added during Init, which is early enough for ASP.NET to
        /// dispatch their postback clicks.
        /// </summary>
        public void Page_Init(object sender, EventArgs e)
        {
            int.TryParse(Request["lock"], out m_lockObjectsPage);
            int.TryParse(Request["favf"], out m_favFoldersPage);
            int.TryParse(Request["favo"], out m_favObjectsPage);

            FillActiveUsers();
            FillFavoriteObjects();
            FillFavoriteFolders();
            FillUserInfo();
            FillWorklist();

            SelectedMainTab = "Home";
        }

        /// <summary>
        /// Sets a value in Request.Params and returns the current request URL. The Fill methods
        /// build their paging URLs with UrlUtils.GetUrlWithParam instead.
        /// </summary>
        private string GetUrlWithParam(string name, string value)
        {
            Request.Params.Set(name, value);

            return Request.Url.ToString();
        }

        public void Page_Load(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Looks the text up first as an object id, then as an object key, and redirects to the
        /// first match. With no match or empty text, the page just renders again.
        /// </summary>
        public void GoToObjectClick(object sender, EventArgs e)
        {
            string param = aspTextBoxObjectId.Text;

            if (!string.IsNullOrEmpty(param))
            {
                IObject obj = null;
                if (Repository.TryGet<IObject>(param, out obj))
                {
                    Response.Redirect("~/object_details.aspx?oid=" + obj.Id);
                    return;
                }

                if (Repository.TryGetObjectByKey(param, out obj))
                {
                    // Redirects with the resolved object's id, so an entry found by key still
                    // lands on the id-based details URL.
                    Response.Redirect("~/object_details.aspx?oid=" + obj.Id);
                    return;
                }
            }
        }

        /// <summary>
        /// Uses the same id-then-key lookup as GoToObjectClick, but for folders and the folder
        /// details page.
        /// </summary>
        public void GoToFolderClick(object sender, EventArgs e)
        {
            string param = aspTextBoxFolderId.Text;

            if (!string.IsNullOrEmpty(param))
            {
                IFolder folder = null;
                if (Repository.TryGetFolder(param, out folder))
                {
                    Response.Redirect("~/folder_details.aspx?fid=" + folder.Id);
                    return;
                }

                if (Repository.TryGetFolderByKey(param, out folder))
                {
                    Response.Redirect("~/folder_details.aspx?fid=" + folder.Id);
                    return;
                }
            }
        }

        public void GoToFileContentClick(object sender, EventArgs e)
        {
            string param = aspTextBoxFileContentUuid.Text;

            if (!string.IsNullOrEmpty(param))
            {
                FileContent content = default(FileContent);
                // An exact UUID match wins. Otherwise a prefix search on the UUID runs and its
                // first result is used, so a leading part of a UUID is enough to open a file
                // content.
                if (Repository.TryGetFileContentByUuid(param, out content))
                {
                    Response.Redirect("~/filecontent_details.aspx?fcuuid=" + content.Uuid);
                    return;
                }

                FileContent[] contents = Repository.GetFileContentList(
                    FileContentFilter.UuidStartsWith, null, DateTime.MinValue, DateTime.MinValue, param, null, 1
                    );

                // An empty result leaves the page unchanged.
                if (contents.Length != 0)
                {
                    Response.Redirect("~/filecontent_details.aspx?fcuuid=" + contents[0].Uuid);
                    return;
                }
            }
        }

        #endregion

        #region Helper Methods

        private void FillUserInfo()
        {
            // The party is looked up by the signed-in user's name, and every value shown is
            // HTML-encoded.
            IParty pParty = Repository.GetPartyByName(IceNetUserName);

            aspHyperLinkUserName.Text = Html(pParty.Name);
            aspHyperLinkUserName.NavigateUrl = "~/user_details.aspx?pid=" + Url(pParty.Id);
            aspLabelExternalId.Text = Html(pParty.ExternalId);
            aspLabelDescription.Text = Html(pParty.Description);

            // Inactive users show the localized inactive text followed by their last active time;
            // everyone else sees only the active text.
            if (pParty.IsInactive)
            {
                aspLabelStatus.Text = IceNetTexts.Inactive + ": " + pParty.LastActiveOn.ToString();
            }
            else
            {
                aspLabelStatus.Text = IceNetTexts.Active;
            }

            // Each team membership becomes its own link to user_details by team id, with "; "
            // appended to its text, so several teams read as a semicolon-separated run.
            foreach (var pTeam in pParty.GetMemberships())
            {
                HyperLink hyperlink = new HyperLink();

                hyperlink.Text = Html(pTeam.Name + "; ");
                hyperlink.NavigateUrl = "~/user_details.aspx?pid=" + Url(pTeam.Id);
                aspPlaceholderMembership.Controls.Add(hyperlink);
            }
        }

        private void FillActiveUsers()
        {
            // Any session since ten minutes before the current UTC time counts as active.
            DateTime activeSince = DateTime.UtcNow - TimeSpan.FromMinutes(10);
            SessionEntry[] sessions = Repository.GetConcurrentSessions(activeSince);

            // Sorted by user name with string.CompareTo, which compares using the current culture.
            Array.Sort(sessions, delegate(SessionEntry x, SessionEntry y)
            {
                return x.UserName.CompareTo(y.UserName);
            });

            for (int i = 0; i < sessions.Length; i++)
            {
                IceNetHyperLink hyperlink = new IceNetHyperLink(
                    "~/user_details.aspx?pname=" + Url(sessions[i].UserName),
                    sessions[i].UserName);

                aspPlaceHolderActiveUsers.Controls.Add(hyperlink);

                // A separator goes between names but not after the last one, so three sessions
                // render as "a, b, c".
                if (i < sessions.Length - 1)
                {
                    IceNetLabel separator = new IceNetLabel(", ");

                    aspPlaceHolderActiveUsers.Controls.Add(separator);
                }
            }

            // With no sessions, only the italic no-sessions message is shown.
            if (sessions.Length == 0)
            {
                IceNetLabel noActiveSessions = new IceNetLabel(
                    ConcurrentSessionsListControl.NoActiveSessionsMessage, IceNetStyleClass.Italic
                    );

                aspPlaceHolderActiveUsers.Controls.Add(noActiveSessions);
            }
        }

        private void FillWorklist()
        {
            // Shows up to 10 locked objects per page, at the page given by the lock parameter.
            aspBulletedWorkTableList.MaxItems = m_lockObjectsMax;
            aspBulletedWorkTableList.PageNumber = m_lockObjectsPage;
            aspBulletedWorkTableList.BulletIcon = BulletedTableListIcon.Object;
            // The paging format is the current URL with lock={0}. UrlDecode turns any encoded
            // braces back into a literal {0} placeholder for the page number.
            aspBulletedWorkTableList.PaggingUrlFormat =
                HttpUtility.UrlDecode(UrlUtils.GetUrlWithParam(Request, "lock", "{0}"));
            aspBulletedWorkTableList.NoItemsMessage = WebTexts.NoItemsFound;
            aspBulletedWorkTableList.HasCheckBoxes = true;

            // Every lock held by the current user becomes a row. row.Id holds the raw object id,
            // and the unlock handler passes each checked box's value straight to
            // Repository.GetObject.
            LockEntry[] entries = Repository.GetLockEntriesByUser(IceNetUserName);

            foreach (LockEntry entry in entries)
            {
                BulletTableListRow row = new BulletTableListRow();
                row.BulletNavigationUrl = "~/object_details.aspx?oid=" + Html(entry.ObjectId);
                row.Id = entry.ObjectId;
                // Rows have two cells: the object type's display name and a link labelled with the
                // object's name.
                row.Cells.Add(new TableCell() { Text = Html(entry.ObjTypeDisplayName) });
                row.Cells.Add(new TableCell());

                HyperLink link;

                row.Cells[1].Controls.Add(link = new HyperLink());
                link.Text = Html(entry.ObjectName);
                link.NavigateUrl = "~/object_details.aspx?oid=" + Html(entry.ObjectId);

                aspBulletedWorkTableList.Items.Add(row);
            }

            Label lblSelection = new Label { Text = L10n("T_Selection") + ": " };

            aspBulletedWorkTableList.BottomPlaceHolder.Controls.Add(lblSelection);

            // The unlock button is recreated on every Init, so its Click handler is wired when the
            // postback is processed.
            LinkButton unlockLink = new LinkButton
            {
                Text = WebTexts.Unlock,
                ToolTip = "Removes selected items from worklist"
            };

            unlockLink.Click += pDeleteWorklistLink_Click;

            aspBulletedWorkTableList.BottomPlaceHolder.Controls.Add(unlockLink);

            aspBulletedWorkTableList.InitControls();
        }

        private void FillFavoriteObjects()
        {
            // Same setup as the worklist, but 5 per page and paged by the favo parameter.
            aspBulletedFavObjectTableList.MaxItems = m_favObjectsMax;
            aspBulletedFavObjectTableList.PageNumber = m_favObjectsPage;
            aspBulletedFavObjectTableList.BulletIcon = BulletedTableListIcon.Object;
            aspBulletedFavObjectTableList.PaggingUrlFormat =
                HttpUtility.UrlDecode(UrlUtils.GetUrlWithParam(Request, "favo", "{0}"));
            aspBulletedFavObjectTableList.NoItemsMessage = WebTexts.NoItemsFound;
            aspBulletedFavObjectTableList.HasCheckBoxes = true;

            IEnumerable<FavoriteObjectEntry> favorites =
                Repository.GetFavoriteObjects(IceNetUserName);

            foreach (FavoriteObjectEntry favorite in favorites)
            {
                // Initialize current row

                BulletTableListRow row = new BulletTableListRow();
                row.BulletNavigationUrl = "~/object_details.aspx?oid=" + Html(favorite.ObjectId);
                row.Id = favorite.ObjectId;

                // Three cells: the object type, a link with the object name, and the user's
                // favorite description.
                row.Cells.Add(new TableCell() { Text = Html(favorite.ObjTypeDispName) });

                row.Cells.Add(new TableCell());

                HyperLink link;

                row.Cells[1].Controls.Add(link = new HyperLink());
                link.Text = Html(favorite.ObjectName);
                link.NavigateUrl = "~/object_details.aspx?oid=" + Html(favorite.ObjectId);

                row.Cells.Add(new TableCell() { Text = Html(favorite.FavoriteDescription) });

                aspBulletedFavObjectTableList.Items.Add(row);
            }

            Label lblSelection = new Label { Text = L10n("T_Selection") + ": " };

            aspBulletedFavObjectTableList.BottomPlaceHolder.Controls.Add(lblSelection);

            LinkButton removeLink = new LinkButton
            {
                Text = WebTexts.Remove,
                ToolTip = "Removes selected objects from favorites"
            };

            removeLink.Click += pDeleteFavObjectLink_Click;

            aspBulletedFavObjectTableList.BottomPlaceHolder.Controls.Add(removeLink);

            aspBulletedFavObjectTableList.InitControls();
        }

        private void FillFavoriteFolders()
        {
            // Folder favorites use the favf parameter for paging, 5 per page, and a folder bullet
            // icon.
            aspBulletedFavFolderTableList.MaxItems = m_favFoldersMax;
            aspBulletedFavFolderTableList.PageNumber = m_favFoldersPage;
            aspBulletedFavFolderTableList.BulletIcon = BulletedTableListIcon.Folder;
            aspBulletedFavFolderTableList.PaggingUrlFormat =
                HttpUtility.UrlDecode(UrlUtils.GetUrlWithParam(Request, "favf", "{0}"));
            aspBulletedFavFolderTableList.NoItemsMessage = WebTexts.NoItemsFound;
            aspBulletedFavFolderTableList.HasCheckBoxes = true;

            FavoriteFolderEntry[] favorites =
                Repository.GetFavoriteFolders(IceNetUserName);

            foreach (FavoriteFolderEntry favorite in favorites)
            {
                // Initialize current row

                BulletTableListRow row = new BulletTableListRow();
                row.BulletNavigationUrl = "~/folder_details.aspx?fid=" + Html(favorite.FolderId);
                row.Id = favorite.FolderId;

                // Two cells: a link with the folder name, then the favorite description.
                row.Cells.Add(new TableCell());

                HyperLink link;

                row.Cells[0].Controls.Add(link = new HyperLink());
                link.Text = Html(favorite.FolderName);
                link.NavigateUrl = "~/folder_details.aspx?fid=" + Html(favorite.FolderId);

                row.Cells.Add(new TableCell() { Text = Html(favorite.FavoriteDescription) });

                aspBulletedFavFolderTableList.Items.Add(row);
            }

            Label lblSelection = new Label { Text = L10n("T_Selection") + ": " };

            aspBulletedFavFolderTableList.BottomPlaceHolder.Controls.Add(lblSelection);

            LinkButton removeLink = new LinkButton
            {
                Text = WebTexts.Remove,
                ToolTip = "Removes selected folders from favorites"
            };

            removeLink.Click += pDeleteFavFolderLink_Click;

            aspBulletedFavFolderTableList.BottomPlaceHolder.Controls.Add(removeLink);

            aspBulletedFavFolderTableList.InitControls();
        }

        /// <summary>
        /// Unlocks each checked object in its own transaction. The redirect to the raw URL then
        /// reloads the page with the same paging parameters.
        /// </summary>
        private void pDeleteWorklistLink_Click(object sender, EventArgs e)
        {
            foreach (CheckBox check in aspBulletedWorkTableList.CheckBoxes)
            {
                if (check.Checked)
                {
                    string val = check.InputAttributes["value"];
                    // GetObject runs outside the transaction; only the unlock runs inside it.
                    IObject pObject = Repository.GetObject(val);
                    Repository.ExecuteTransaction(delegate
                    {
                        pObject.UnLock();
                    });
                }
            }

            Response.Redirect(Request.RawUrl);
        }

        /// <summary>
        /// Removes each checked object from the current user's favorites, one transaction per
        /// object, then reloads the same URL.
        /// </summary>
        private void pDeleteFavObjectLink_Click(object sender, EventArgs e)
        {
            foreach (CheckBox check in aspBulletedFavObjectTableList.CheckBoxes)
            {
                if (check.Checked)
                {
                    string val = check.InputAttributes["value"];
                    IObject pObject = Repository.GetObject(val);
                    Repository.ExecuteTransaction(delegate
                    {
                        Repository.DeleteFavorite(IceNetUserName, pObject);
                    });
                }
            }

            Response.Redirect(Request.RawUrl);
        }

        /// <summary>
        /// Works like the object handler but resolves each checked value as a folder id.
        /// </summary>
        private void pDeleteFavFolderLink_Click(object sender, EventArgs e)
        {
            foreach (CheckBox check in aspBulletedFavFolderTableList.CheckBoxes)
            {
                if (check.Checked)
                {
                    string val = check.InputAttributes["value"];
                    IFolder pFolder = Repository.GetFolder(val);
                    Repository.ExecuteTransaction(delegate
                    {
                        Repository.DeleteFavorite(IceNetUserName, pFolder);
                    });
                }
            }

            Response.Redirect(Request.RawUrl);
        }

        #endregion
    }
}
