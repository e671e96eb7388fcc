using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Sdk;
using RaltaDor.IceNet.Web;
using RaltaDor.IceNet.Web.UI;
using RaltaDor.IceNet.Web.UI.Controls;
using RaltaDor.IceNet.Web.Utils;
using System;
using System.Collections.Generic;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace RaltaDor.IceNet.Domain.UserManagement.Web.UI.Controls
{
    /// <summary>
    /// A new one-in-all control for managing users, organizations, groups and profiles. 
    /// Using this control, you can create, modify, delete parties and their Acls as well as the Attributes of all objects.
    /// </summary>
    public class UserAdministrationPageControl : IceNetCompositeControl, IUserManagmentControl
    {
        /// <summary>
        /// Occurs when checking the authorization when the <see cref="RequiredSysAuth"/> property does not allow access.
        /// </summary>
        public event CheckAuthEventEventHandler CustomCheckAuth;

        /// <summary>
        /// Occurs before deleting a party.
        /// </summary>
        public event BeforeDeleteEventEventHandler CustomBeforeDelete;


        private UserManagementPageControl m_userManagementPageControl;
        private PartyCreatePageControl m_partyCreatePageControl;
        private DeletePartyControl m_deletePartyControl;

        /// <summary>
        /// Gets or sets the required IceNet system authorization for using this control. If you specify a System Authorization here, then you need also user group membership in that saystem authorization to access this control, otherwise you will get a "access denied" error message.
        /// </summary>
        /// <value>The name or id of the required systemauthorization.</value>
        public string RequiredSysAuth
        {
            get { return requiredSysAuth; }
            set { requiredSysAuth = value; }
        }

        /// <summary>
        /// Gets an <see cref="ActionBox"/> with user management actions like creating new parties.
        /// </summary>
        public ActionBox UserManagementActionBox
        {
            get 
            {
                EnsureChildControls();
                return m_userManagementPageControl.ActionBox; 
            }
        }

        private string requiredSysAuth = "System.Management";

        /// <summary>
        /// If set to true, all party Acl will be checked for certain operations before displaying the list of parties. The operation will then be skipped if no ACL are given.
        /// </summary>
        public bool CheckPartiesAcl
        {
            get { return m_checkPartiesAcl; }
            set { m_checkPartiesAcl = value; }
        }
        private bool m_checkPartiesAcl;


        private bool m_showProfiles;
        /// <summary>
        /// Indicates if the profiles are shown in the party administration control
        /// </summary>
        public bool ShowProfiles
        {
            get { return m_showProfiles; }
            set { m_showProfiles = value; }
        }

        private bool m_showSystemProfiles = false;
        /// <summary>
        /// Indicates if the profiles starting with "System." are shown in the party administration control
        /// </summary>
        public bool ShowSystemProfiles
        {
            get { return m_showSystemProfiles; }
            set { m_showSystemProfiles = value; }
        }

        /// <summary>
        /// Indicates if the display of the profiles section name enabled to be edited. 
        /// </summary>
        public bool EnableProfilesEdit
        {
            get { return m_enableProfilesEdit; }
            set { m_enableProfilesEdit = value; }
        }
        private bool m_enableProfilesEdit;

        private bool m_showAclTab = true;
        /// <summary>
        /// Indicates if the access control lists tab is displayed in the party administration control
        /// </summary>
        public bool ShowAclTab
        {
            get { return m_showAclTab; }
            set { m_showAclTab = value; }
        }

        private bool m_showChangePasswordTab = true;
       /// <summary>
        /// Indicates if the change pasword tab is displayed in the party administration control
        /// </summary>
        public bool ShowChangePasswordTab
        {
            get { return m_showChangePasswordTab; }
            set { m_showChangePasswordTab = value; }
        }

        /// <summary>
        /// Whether this control should work with internal parties (those outside the id.414 model).
        /// Default <c>false</c>.
        /// </summary>
        public bool ShowInternalParties
        {
            get { return m_showInternalParties; }
            set { m_showInternalParties = value; }

        }
        private bool m_showInternalParties;

        /// <summary>
        /// Optional list of attribute definitions that are NOT shown, but those for the OTHER party type.
        /// </summary>
        public GenericCollectionBase<AttrDefSpec> ExcludedAttributes
        {
            get 
            {
                if (m_excludedAttributes == null)
                {
                    m_excludedAttributes = new GenericCollectionBase<AttrDefSpec>();
                }
                return m_excludedAttributes;
            }
        }
        private GenericCollectionBase<AttrDefSpec> m_excludedAttributes;
        
        /// <summary>
        /// initializes a new instance of this control
        /// </summary>
        public UserAdministrationPageControl()
        {
            // Creates children during Load so that posted-back events of the nested controls can
            // be wired before event handling runs.
            Load += (delegate { EnsureChildControls(); });
        }

        private void FireCustomCheckAuthEvent(object sender, CheckAuthEventEventArgs e)
        {
            if (CustomCheckAuth != null)
            {
                CustomCheckAuth(this, e);
            }
        }

        private void FireBeforeDeleteEvent(object sender, BeforeDeleteEventEventArgs e)
        {
            if (CustomBeforeDelete != null)
            {
                CustomBeforeDelete(this, e);
            }
        }

        /// <summary>
        /// overrides the Render method so the controls are not rendered in the IceNet designer.
        /// </summary>
        /// <param name="writer"></param>
        protected override void Render(HtmlTextWriter writer)
        {
            if (DesignMode)
            {
                return;
            }
            base.Render(writer);
        }

        /// <summary>
        /// Called by ASP.NET to add child controls to this control.
        /// </summary>
        protected override void CreateChildControls()
        {
            m_userManagementPageControl = new UserManagementPageControl();
            m_userManagementPageControl.CustomCheckAuth += new CheckAuthEventEventHandler(FireCustomCheckAuthEvent);
            // ExcludedAttributes is copied when the children are created; later additions to this
            // collection are not passed on.
            m_userManagementPageControl.ExcludedAttributes.AddRange(this.ExcludedAttributes);

            m_partyCreatePageControl = new PartyCreatePageControl();
            m_partyCreatePageControl.ShowInternalParties = this.ShowInternalParties;
            m_partyCreatePageControl.CustomCheckAuth += new CheckAuthEventEventHandler(FireCustomCheckAuthEvent);
            m_partyCreatePageControl.ExcludedAttributes.AddRange(this.ExcludedAttributes);
            m_deletePartyControl = new DeletePartyControl();
            m_deletePartyControl.CustomCheckAuth += new CheckAuthEventEventHandler(FireCustomCheckAuthEvent);
            m_deletePartyControl.CustomBeforeDelete += new BeforeDeleteEventEventHandler(FireBeforeDeleteEvent);

            // The children are built even in design mode so UserManagementActionBox can return a
            // value; only the mode-dependent setup is skipped.
            if (DesignMode)
            {
                return;
            }

            // Add child controls to the next page
            if (!string.IsNullOrEmpty(Page.Request["mode"]) && Page.Request["mode"].Equals("create"))
            {
                // The return URL is the current request with mode cleared, which leads back to the
                // list view.
                m_partyCreatePageControl.PartyManagementPageUrl = UrlUtils.GetUrlWithParam(this.Page.Request, "mode", "");
                m_partyCreatePageControl.RequiredSysAuth = RequiredSysAuth;
                Controls.Add(m_partyCreatePageControl);
            }
            else if (!string.IsNullOrEmpty(Page.Request["mode"]) && Page.Request["mode"].Equals("delete"))
            {
                m_deletePartyControl.PartyManagementPageUrl = UrlUtils.GetUrlWithParam(this.Page.Request, "mode", "");
                m_deletePartyControl.RequiredSysAuth = RequiredSysAuth;
                Controls.Add(m_deletePartyControl);
            }
            else
            {// Add child controls to this page

                m_userManagementPageControl.PartyCreatePageUrl = UrlUtils.GetUrlWithParam(this.Page.Request, "mode", "create");
                m_userManagementPageControl.DeletePartyPageUrl = UrlUtils.GetUrlWithParam(this.Page.Request, "mode", "delete");
                m_userManagementPageControl.RequiredSysAuth = RequiredSysAuth;
                m_userManagementPageControl.CheckPartiesAcl = CheckPartiesAcl;
                m_userManagementPageControl.ShowProfiles = ShowProfiles;
                m_userManagementPageControl.ShowSystemProfiles = ShowSystemProfiles;
                m_userManagementPageControl.EnableProfilesEdit = EnableProfilesEdit;
                m_userManagementPageControl.ShowAclTab = ShowAclTab;
                m_userManagementPageControl.ShowChangePasswordTab = ShowChangePasswordTab;
                m_userManagementPageControl.ShowInternalParties = ShowInternalParties;
                m_userManagementPageControl.ObjectAttributesControl.SubmitClicked += new EventHandler(ObjectAttributesControl_SubmitClicked);

                Controls.Add(m_userManagementPageControl);
            }
        }

        private void ObjectAttributesControl_SubmitClicked(object sender, EventArgs e)
        {
            // Validators failed, so nothing is saved and no redirect happens, leaving the error
            // messages visible.
            if (!Page.IsValid)
            {
                return;
            }
            
            // Must run before the transaction; it is expected to throw when access is denied,
            // which stops the save.
            CheckAuthorization(m_userManagementPageControl.PartyRecord, AuthorizationLevel.Write);
            Repository.ExecuteTransaction(
                delegate {                
                        m_userManagementPageControl.ObjectAttributesControl.Save();
            });
            // Redirect ends the current response, so no code after it in this request runs.
            Page.Response.Redirect(Page.Request.RawUrl);// Refresh is necessary to update the ObjAttrVals collection of the party record
        }

        #region IUserManagmentControl Members

        /// <summary>
        ///  throws an exception if the current user is not authorized (in sense of this control) to perform the following actions.
        /// </summary>
        /// <param name="action">the action to be checked</param>
        /// <param name="relatedId">the id of the object the action should be performed on</param>
        public void CheckAuth(AdminActions action, string relatedId)
        {
            CheckAuthEventEventArgs e = new CheckAuthEventEventArgs(action,relatedId);
            if(CustomCheckAuth != null)
            {
                CustomCheckAuth(this, e);
            }
            // A CustomCheckAuth handler can clear CheckDefaultAuth to skip the standard check; if
            // no handler is attached, the event args decide whether the default check runs.
            if (e.CheckDefaultAuth)
            {
                CheckAuthUtils.CheckAuth(this, action, relatedId);
            }
        }

        /// <summary>
        /// returns if the current user is authorized to perform the following actions.
        /// </summary>
        /// <param name="action">the action to be checked</param>
        /// <param name="relatedId">the id of the object the action should be performed on</param>
        public bool HasAuth(AdminActions action, string relatedId)
        {
            bool hasauth = true;
            try
            {
                // Any exception, not only authorization failures, is reported as missing
                // authorization.
                CheckAuth(action, relatedId);//throws exceptions if the user has no auth
            }
            catch
            {
                hasauth = false;
            }
            return hasauth;
        }
        #endregion
    }
}
