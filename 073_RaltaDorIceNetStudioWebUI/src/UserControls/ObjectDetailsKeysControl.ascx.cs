/*
 * Adds and removes the alternative keys of one repository object after checking write access on
 * its folder. Each action runs inside a repository transaction and then redirects back to the
 * object's detail page, so a refresh does not repeat it.
 */
namespace RaltaDor.IceNet.Studio.Web.UI.UserControls
{
    using RaltaDor.IceNet.Core.Database;
    using RaltaDor.IceNet.Core.Model;
    using RaltaDor.IceNet.Studio.Web.UI.Components;
    using RaltaDor.IceNet.Sdk.Utils;
    using RaltaDor.IceNet.Web;
    using System;
    using System.Web;
    using System.Web.Security;
    using System.Web.UI;
    using System.Web.UI.WebControls;
    using System.Web.UI.WebControls.WebParts;
    using System.Web.UI.HtmlControls;
    using RaltaDor.IceNet.Web.UI;

    public class ObjectDetailsKeysControl : BaseUserControl
    {
        protected IObject m_pObject;

        protected System.Web.UI.WebControls.Button htmlBtnDeleteAlias;
        protected System.Web.UI.HtmlControls.HtmlInputText htmlCreateAlias;
        protected System.Web.UI.WebControls.Button htmlBtnCreateAlias;

        protected override void OnInit(System.EventArgs e)
        {
            Init += new System.EventHandler(this.Page_Init);
            Load += new System.EventHandler(this.Page_Load);
            base.OnInit(e);
        }

        protected void Page_Init(object sender, System.EventArgs e)
        {
        }

        protected void Page_Load(object sender, System.EventArgs e)
        {
        }    
        
        #region Accessors

        // --- Object ---
        public RaltaDor.IceNet.Core.Model.IObject Object
        {
            get
            {
                return m_pObject;
            }
            set
            {
                m_pObject = value;
            }
        }

        #endregion

        #region Handler        

        public void CreateAliasBtn_Click(Object sender, EventArgs e)
        {
            CheckAuthorization(this.Object.Folder, AuthorizationLevel.Write);

            Repository.ExecuteTransaction(new Transactional(delegate
            {
                // The entered text is passed to AddKey unchanged.
                Object.AddKey(htmlCreateAlias.Value);
            }));

            Response.Redirect(UrlManager.GetObjectDetailUrl(Object.Id, true));
        }

        public void DeleteAliasBtn_Click(Object sender, EventArgs e)
        {
            CheckAuthorization(this.Object.Folder, AuthorizationLevel.Write);

            // The key list is read before the transaction, so only keys that existed at that point
            // can be deleted.
            string[] aAlias = Object.GetKeys();

            Repository.ExecuteTransaction(new Transactional(delegate
            {
                foreach (string alias in aAlias)
                {
                    // A key counts as selected when the request carries a parameter named
                    // sel_alias_ followed by the URL-encoded key, whatever that parameter's value
                    // is.
                    string checkboxName = "sel_alias_" + IceNetWebUserControl.Url(alias);
                    string sel = Request.Params[checkboxName];
                    if (sel != null)
                    {
                        Object.DeleteKey(alias);
                    }
                }
            }));

            // Redirecting shows the updated key list and keeps a refresh from posting the deletion
            // again.
            Response.Redirect(UrlManager.GetObjectDetailUrl(Object.Id, true));
        }
        
        #endregion        
    }
}
