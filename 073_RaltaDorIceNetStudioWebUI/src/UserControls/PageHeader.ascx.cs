/*
 * Prepares the page header: a greeting with the logged-in user name, the link target for header
 * links and the CSS classes of each tab, and it handles logout. The host sets TabId and IsInFrame,
 * and Page_Load turns them into the protected greeting and link target fields.
 */
using RaltaDor.IceNet.Sdk.Utils;
using RaltaDor.IceNet.Studio.Web.UI.Components;
using System;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace RaltaDor.IceNet.Studio.Web.UI.UserControls
{
    public class CPageHeader : BaseUserControl
    {
        // --- Fields ---
        protected System.Collections.ArrayList m_alPortalApps = new System.Collections.ArrayList();
        
        private string m_tabId;
        protected string m_greetings;

        protected string m_linkTarget;
        private bool m_isInFrame;

        protected System.Web.UI.HtmlControls.HtmlAnchor htmlLogoutPicture;
        protected System.Web.UI.HtmlControls.HtmlAnchor htmlLogoutLink;

        protected override void OnInit(EventArgs e)
        {
            this.Init += new System.EventHandler(this.Page_Init);
            this.Load += new System.EventHandler(this.Page_Load);

            base.OnInit(e);
        }

        protected void Page_Init(object sender, EventArgs e)
        {        
        }

        protected void Page_Load(object sender, EventArgs e)
        {                   
            if (string.IsNullOrEmpty(IceNetUserName))
            {
                m_greetings = "No user logged in";
            }
            else
            {
                m_greetings = "User: " + IceNetUserName;
            }

            // Inside a frame, links target the parent frame, so a navigation replaces the whole
            // frameset instead of only the header frame.
            this.m_linkTarget = this.IsInFrame ? "_parent" : "_self";
        }

        #region Accessors
        
        public string TabId
        {
            set
            {
                m_tabId = value;
            }
            get
            {
                return m_tabId;
            }
        }

        public bool IsInFrame
        {
            get
            {
                return m_isInFrame;
            }
            set
            {
                m_isInFrame = value;
            }
        }

        #endregion



        #region Helper functions

        /// <summary>
        /// Returns the active tab classes only when tabId equals the TabId set by the host; every
        /// other tab gets the plain classes.
        /// </summary>
        protected string GetTabCssClass(string tabId)
        {
            return
                (tabId == this.TabId) ?
                "ui-state-default ui-corner-topui-state-default ui-corner-top ui-tabs-selected ui-state-active ui-state-focus" :
                "ui-state-default ui-corner-top";
        }
        #endregion

        #region Event handler

        public void LogoutBtn_Click(Object sender, EventArgs e)
        {

            // The logout is logged only when a user name is known.
            if (!string.IsNullOrEmpty(IceNetUserName))
            {
                SecurityUtils.Log("SEC-1302: User [Name={0}] is logging out.", IceNetUserName);
            }
            // SignOut removes the forms authentication ticket before the redirect, so default.aspx
            // is requested without a logged-in user.
            FormsAuthentication.SignOut();
            Response.Redirect("default.aspx");
        }
        #endregion
    }
}
