/*
 * A single button that runs PartyInitializeUserCache on the repository database inside a
 * transaction. No redirect follows, so the post-back renders the same control again.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;

using RaltaDor.IceNet.Sdk;
using RaltaDor.IceNet.Sdk.Utils;
using RaltaDor.IceNet.Web.Service;

using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Database.UserManagement;
using Exception = System.Exception;
using RaltaDor.IceNet.Web.UI;


namespace RaltaDor.IceNet.Studio.Web.UI.UserControls
{
    /// <summary>
    /// Initializes the user cache.
    /// </summary>
    public class AdminUserCacheControl : BaseUserControl
    {
        protected override void OnInit(EventArgs e)
        {
            this.Init += new System.EventHandler(this.Page_Init);
            this.Load += new System.EventHandler(this.Page_Load);

            // Call the OnInit() method of the base class
            base.OnInit(e);
        }

        protected void Page_Init(object sender, EventArgs e)
        {
        }

        protected void Page_Load(object sender, EventArgs e)
        {
        }

        protected void InitBtn_Click(object sender, EventArgs e)
        {
            // The whole cache initialization is one transaction.
            Repository.ExecuteTransaction(delegate ()
            {
                Repository.Database.PartyInitializeUserCache();
            });
        }
    }
}
