/*
 * Shows and saves the editable attributes of one repository object, and adds a table editor below
 * them when the object's type defines attributes stored as a table. The host must set Object
 * before this control's Init runs, because Page_Init hands the object to the attribute editor and
 * reads its type. On submit the handler checks write access, stops with an error text if page
 * validation failed, and saves the attribute editor inside a repository transaction. It then
 * redirects to the object's detail URL, which a host may replace through ProvideUrl.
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

    public class ObjectDetailsAttributesControl : BaseUserControl
    {
        protected IObject m_pObject;

        protected System.Web.UI.HtmlControls.HtmlGenericControl htmlAttributesContainer;
        protected RaltaDor.IceNet.Studio.Web.UI.Components.ObjectAttributesControl htmlObjectAttributes;
        protected System.Web.UI.WebControls.Button htmlBtnSubmitAttributes;
        protected System.Web.UI.WebControls.Label htmlLblAttrValueError;
        protected System.Web.UI.WebControls.PlaceHolder aspPlaceHolderTableAttributes;

        protected override void OnInit(System.EventArgs e)
        {
            Init += new System.EventHandler(this.Page_Init);
            Load += new System.EventHandler(this.Page_Load);
            base.OnInit(e);
        }

        protected void Page_Init(object sender, System.EventArgs e)
        {
            htmlObjectAttributes.Object = this.Object;

            // Check if the object contains table attributes.
            if (Array.Exists(this.Object.ObjType.GetAttrDefs(true), delegate(IAttrDef x) { return x.StorageType == AttrStorageType.Table; }))
            {
                aspPlaceHolderTableAttributes.Controls.Add(new LiteralControl("<hr class=\"ContentSeparator\"/>"));
                // Loading the grid during Init adds it early enough in the page lifecycle to take
                // part in view state and postback handling.
                var tableEditor = (TableGridControl)LoadControl("~/UserControls/TableGridControl.ascx");
                tableEditor.Object = m_pObject;
                aspPlaceHolderTableAttributes.Controls.Add(tableEditor);
            }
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
                htmlObjectAttributes.Object = value;
            }
        }
        #endregion

        public void SubmitAttributesBtn_Click(Object sender, EventArgs e)
        {
            IObject pObject = this.Object;

            // Write access is checked only for objects that sit in a folder; an object without a
            // folder skips the check.
            if (this.Object.Folder != null)
            {
                CheckAuthorization(this.Object.Folder, AuthorizationLevel.Write);
            }

            if (!Page.IsValid)
            {
                htmlLblAttrValueError.Text = Html(RaltaDor.IceNet.Web.WebTexts.InvalidAttributeValue);
                return;
            }

            // Clears any error text left from an earlier failed submit.
            htmlLblAttrValueError.Text = "";

            // The attribute editor saves inside a repository transaction, so all its changes are
            // stored as one unit.
            Repository.ExecuteTransaction(new Transactional(delegate
            {
                htmlObjectAttributes.Save();
            }));

            // Redirecting after the save means a browser refresh reloads the detail page instead
            // of posting the form again.
            Response.Redirect(GetObjectUrl(pObject.Id));
        }

        #region Events

        /// <summary>
        /// Raised from GetObjectUrl so a host page can supply its own target URL for an object.
        /// </summary>
        public event UrlProviderEventHandler ProvideUrl;

        #endregion

        #region ObjectURL

        /// <summary>
        /// Starts from the UrlManager detail URL and lets ProvideUrl subscribers rewrite it through
        /// the shared event args; with several subscribers, the last one to set Url decides.
        /// </summary>
        protected string GetObjectUrl(string objectId)
        {
            string url = UrlManager.GetObjectDetailUrl(objectId, true);
            if (ProvideUrl != null)
            {
                UrlProviderEventArgs eventArgs = new UrlProviderEventArgs(UrlItem.Object, objectId, url);
                ProvideUrl(this, eventArgs);
                url = eventArgs.Url;
            }
            return url;
        }

        #endregion
    }
}
