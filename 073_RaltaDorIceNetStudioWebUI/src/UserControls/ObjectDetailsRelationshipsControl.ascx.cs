/*
 * Copies selected related objects of the displayed object onto the clipboard. The click handler
 * replaces the clipboard content and walks the object's relationships in both directions. It adds
 * the object on the far end of each relationship whose checkbox was posted, saves the clipboard,
 * and redirects to the object's detail URL, which a host may override through ProvideUrl.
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

    public class ObjectDetailsRelationshipsControl : BaseUserControl
    {
        protected IObject m_pObject;

        protected System.Web.UI.WebControls.Button htmlBtnAddRelatedToClipbd;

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

        #region Submit Handler
        
        public void AddRelatedToClipboardBtn_Click(Object sender, EventArgs e)
        {
            IObject pObject = Object;
            CClipboard objClipboard = new CClipboard(Page);
            objClipboard.Load();
            // Clearing after Load means the saved clipboard holds only the new selection,
            // replacing rather than merging with earlier items.
            objClipboard.Clear();
            RelDirection[] directions = new RelDirection[] { RelDirection.Forward, RelDirection.Reverse };
            foreach (RelDirection dir in directions)
            {
                IRelationship[] aRelations = pObject.GetRelationships(dir);
                foreach (IRelationship relationship in aRelations)
                {
                    // Forward relationships start at this object, so the related object is their
                    // To end; reverse ones end here, so it is their From end.
                    IObject pRelObj = relationship.GetObject(dir == RelDirection.Forward ? Direction.To : Direction.From);
                    // The checkbox name uses the raw id, while the keys and policy controls
                    // URL-encode theirs.
                    string checkboxName = "obj_" + pRelObj.Id;
                    string sel = Request.Params[checkboxName];
                    if (sel != null)
                    {
                        // An object reached through several checked relationships is added once
                        // for each of them.
                        objClipboard.AddItem(new ClipboardItem(ClipboardItemType.Object, pRelObj.Id, pRelObj.Name));
                    }
                }
            }
            // Nothing reaches the stored clipboard until Save is called.
            objClipboard.Save();

            Response.Redirect(GetObjectUrl(pObject.Id));
        }

        #endregion

        #region Events

        public event UrlProviderEventHandler ProvideUrl;

        #endregion

        #region ObjectURL

        /// <summary>
        /// UrlManager supplies the default detail URL, and a ProvideUrl subscriber may replace it
        /// through the event args.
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
