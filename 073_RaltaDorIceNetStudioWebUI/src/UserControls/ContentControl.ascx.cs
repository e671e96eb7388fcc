using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Model.File;
using RaltaDor.IceNet.Studio.Web.UI.Components;
using System;
using System.Web.UI.HtmlControls;


namespace RaltaDor.IceNet.Studio.Web.UI.UserControls
{
    /// <summary>
    ///		Interactive control, which is displayed when a File object is selected in the ObjectDetail page.
    /// </summary>
    /// <remarks>
    ///		<para>
    ///		Displays information about the file and allows to edit its contents. 
    ///		</para>
    /// </remarks>
    public class ContentControl : BaseUserControl, ICustomControl
    {
        /// <summary>
        /// The file this control shows. Every handler and Page_Load dereference it, so it must be
        /// set through Object or File before Load.
        /// </summary>
        protected IFile          m_pFile;
        protected string         m_userName;

        protected HtmlInputSubmit htmlBtnLock;
        protected HtmlInputSubmit htmlBtnUnlock;
        protected HtmlInputSubmit htmlBtnEdit;
        protected HtmlInputSubmit htmlBtnNewVersion;

        #region Properties

        protected override void OnInit(EventArgs e)
        {
            Init += new EventHandler(this.Page_Init);
            Load += new EventHandler(this.Page_Load);

            base.OnInit(e);
        }

        /// <summary>
        /// Accepts any IObject but keeps only its IFile interface. An object without IFile is
        /// rejected with an exception, and a null value fails on the QueryInterface call.
        /// </summary>
        public IObject Object
        {
            get { return m_pFile; }
            set
            {
                IFile file;
                file = (IFile)(value.QueryInterface(typeof(IFile)));
                if (file == null)
                    throw new ApplicationException("Object of type IFile expected");
                m_pFile = file;
            }
        }

        public IFile File
        {
            get { return m_pFile; }
            set { m_pFile = value; }
        }

        public string UserName
        {
            get { return m_userName; }
            set { m_userName = value; }
        }

        #endregion
        #region Event handlers
        protected void Page_Init(Object sender, EventArgs e)
        {
        }

        protected void Page_Load(Object sender, EventArgs e)
        {
            // Opens the editor in the named window '_edit', so repeated clicks reuse one browser
            // window instead of opening new ones.
            htmlBtnEdit.Attributes["onclick"] = "javascript:open('file_edit.aspx?oid=" + m_pFile.Id +
                                                "', '_edit', 'screenX=200,screenY=100,scrollbars=yes,resizable=yes,width=1000,height=400');";
        }

        /// <summary>
        /// Lock file
        /// </summary>
        /// <remarks>The current object is checked out so that other users can't
        /// edit it simulaneously. The user interface allows that the current user
        /// doesn't relinquish its right to lock the object when the session times out.
        /// It can also be unlocked later by the current user or by another user
        /// with more administrative privileges.
        /// </remarks>
        public void LockBtn_Click(Object sender, EventArgs e)
        {
            CheckAuthorization(File.Folder, AuthorizationLevel.Write);

            bool bIsLocked;
            string lockUser;
            DateTime lockTime;

            File.GetLockInfo(out bIsLocked, out lockUser, out lockTime);
            // A lock already held by the current user is not an error. The click then changes
            // nothing and only reloads the page.
            if (bIsLocked && lockUser != IceNetUserName)
                throw new ApplicationException("File is already locked by user [" + lockUser + "].");

            if (!bIsLocked)
            {
                Repository.ExecuteTransaction(new Transactional(
                                      () => File.Lock(IceNetUserName)
                                      ));
            }
            // Redirecting to the same URL renders the page again with the new lock state and turns
            // the post into a plain GET.
            Response.Redirect(Request.RawUrl);
        }

        /// <summary>
        /// Unlock file
        /// </summary>
        /// <remarks>The current object is checked in and so available for other users to edit.
        /// The option to unlock the object is only available to users that own the lock.
        /// Locks can be forcibly released by users with administrative rights.
        /// </remarks>
        public void ReleaseBtn_Click(Object sender, EventArgs e)
        {
            CheckAuthorization(File.Folder, AuthorizationLevel.Write);

            bool bIsLocked;
            string lockUser;
            DateTime lockTime;
            File.GetLockInfo(out bIsLocked, out lockUser, out lockTime);

            // Releasing someone else's lock needs administration rights on System.All. The lock
            // owner needs only write access to the folder.
            if (lockUser != UserName)
            {
                CheckAuthorization("System.All", AuthorizationLevel.Administration);
            }

            Repository.ExecuteTransaction(new Transactional(
                                  () => File.UnLock()
                                  ));
            Response.Redirect(Request.RawUrl);
        }

        /// <summary>
        /// Create new version
        /// </summary>
        /// <remarks>Create a new version with description, filename and vault from last version.
        /// Content of last version is copied.</remarks>
        public void CreateNewVersionBtn_Click(Object sender, EventArgs e)
        {
            byte[] aContent;
            ContentVersion[] aMyVersions = File.GetContentVersions();
            // With no version there is nothing to copy, so the click does nothing.
            if (aMyVersions.Length == 0)
                return;
            // The last array entry is taken as the latest version. Its content is read before the
            // transaction and written back with that version's description, vault and file name.
            File.ReadContent(aMyVersions[aMyVersions.Length - 1].Version, out aContent);
            Repository.ExecuteTransaction(new Transactional(
                                  () => File.WriteContent(
                                        true,
                                        aMyVersions[aMyVersions.Length - 1].Description,
                                        aMyVersions[aMyVersions.Length - 1].VaultName,
                                        aMyVersions[aMyVersions.Length - 1].FileName,
                                        aContent)
                                  ));
        }
        #endregion
    }
}
