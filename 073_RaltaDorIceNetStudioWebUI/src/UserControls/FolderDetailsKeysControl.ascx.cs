/*
 * Manages a folder's aliases, which are stored as keys on the folder: one button adds the text
 * typed into htmlCreateAlias, and the other removes every alias whose checkbox was posted. Both
 * require write authorization on Folder, run their change inside Repository.ExecuteTransaction and
 * then redirect to the folder detail page, so a refresh does not repost the form.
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
    /// Folder aliases control.
    /// </summary>
    public class FolderDetailsKeysControl : BaseUserControl
    {
        protected IFolder m_pFolder;

        protected Button htmlBtnDeleteAlias;
        protected HtmlInputText htmlCreateAlias;
        protected Button htmlBtnCreateAlias;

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
        }

        /// <summary>
        /// Creates new alias
        /// </summary>
        public void CreateAliasBtn_Click(Object sender, EventArgs e)
        {
            CheckAuthorization(Folder, AuthorizationLevel.Write);

            // The typed value goes to AddKey as entered, with no trimming or empty check here.
            Repository.ExecuteTransaction(new Transactional(
                                  () => Folder.AddKey(htmlCreateAlias.Value)
                                  ));

            Response.Redirect(UrlManager.GetFolderDetailUrl(Folder.Id, true));
        }

        /// <summary>
        /// Deletes selected aliases
        /// </summary>
        public void DeleteAliasBtn_Click(Object sender, EventArgs e)
        {
            CheckAuthorization(Folder, AuthorizationLevel.Write);

            // The key list is read before the transaction starts. Inside it, an alias is deleted
            // only when the request holds a parameter named sel_alias_ plus Url(alias), whatever
            // that parameter's value is, so unchecked boxes, which post nothing, keep their alias.
            String[] aAlias = Folder.GetKeys();
            Repository.ExecuteTransaction(new Transactional(() =>
                {
                    foreach (String alias in aAlias)
                    {
                        String reqName = "sel_alias_" + Url(alias);
                        String value = Request.Params[reqName];
                        if (value != null)
                            Folder.DeleteKey(alias);
                    }
                }));

            Response.Redirect(UrlManager.GetFolderDetailUrl(Folder.Id, true));
        }
        #endregion
    }
}
