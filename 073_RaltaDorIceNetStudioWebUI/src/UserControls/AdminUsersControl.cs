/*
 * Creates users, groups and roles, deletes the selected ones, and supplies the helpers the markup
 * uses to show each party's type, icon and last-active time. Page_Init registers a client script
 * that checks or unchecks every enabled checkbox inside a given element. When a user is created
 * with a password, the two password entries must match and pass the repository's password policy
 * before PartyCreate is called on the StudioService adapter. Deleting checks Administration rights
 * on every selected party before any party is deleted.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;

using RaltaDor.IceNet.Sdk;
using RaltaDor.IceNet.Sdk.Utils;
using RaltaDor.IceNet.Web.Service;
using RaltaDor.IceNet.Domain.UserManagement;

using Exception = System.Exception;
using RaltaDor.IceNet.Web.UI;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Domain.Development.Service;
using RaltaDor.IceNet.Core.Database.UserManagement;
using PartyType = RaltaDor.IceNet.Domain.Development.Service.PartyType;

namespace RaltaDor.IceNet.Studio.Web.UI.UserControls
{
    /// <summary>
    /// List, create and delete users, groups and roles.
    /// </summary>
    public class AdminUsersControl : BaseUserControl
    {
        protected global::System.Web.UI.WebControls.Button htmlBtnDeleteParty;
        protected global::System.Web.UI.WebControls.Button htmlBtnDeleteUser;
        protected global::System.Web.UI.HtmlControls.HtmlInputText htmlCreatePartyName;
        protected global::System.Web.UI.HtmlControls.HtmlTextArea htmlCreatePartyDescr;
        protected global::System.Web.UI.WebControls.DropDownList htmlCreatePartyType;
        protected global::System.Web.UI.HtmlControls.HtmlInputText htmlCreatePartExternalId;
        protected global::System.Web.UI.WebControls.TextBox htmlCreatePartyPwd;
        protected global::System.Web.UI.WebControls.TextBox htmlCreatePartyRepPwd;
        protected global::System.Web.UI.WebControls.CheckBox htmlCheckBoxPartyNoPwd;
        protected global::System.Web.UI.WebControls.CheckBox htmlCheckBoxPartyInactive;
        protected global::System.Web.UI.WebControls.Button htmlBtnCreateParty;

        protected override void OnInit(EventArgs e)
        {
            this.Init += new System.EventHandler(this.Page_Init);
            this.Load += new System.EventHandler(this.Page_Load);

            // Call the OnInit() method of the base class
            base.OnInit(e);
        }

        protected void Page_Init(object sender, EventArgs e)
        {
            // Defines CheckAllBoxes(sId, bChecked), which sets every enabled checkbox under the
            // element with id sId; it returns false so that an onclick handler can cancel the
            // default action.
            string script = "" +
                "	function CheckAllBoxes(sId, bChecked)			\n" +
                "	{									\n" +
                "		var oElement  = document.getElementById(sId);				\n" +
                "		var colInput  = oElement.getElementsByTagName(\"INPUT\");	\n" +
                "											\n" +
                "		for (var i = 0; i < colInput.length; i++)		\n" +
                "		{									\n" +
                "			var oInput = colInput[i];					\n" +
                "			if (oInput.type == \"checkbox\" && !oInput.disabled)	\n" +
                "			{								\n" +
                "				oInput.checked = bChecked;				\n" +
                "			}								\n" +
                "		}									\n" +
                "											\n" +
                "		return false;								\n" +
                "	}    									\n" +
                "";
            // Registered under the control's type and the key "check", so repeated registrations
            // of the same pair add the script only once; true wraps it in script tags.
            Page.ClientScript.RegisterClientScriptBlock(GetType(), "check", script, true);
        }

        protected void Page_Load(object sender, EventArgs e)
        {
        }

        public void AddPartyBtn_Click(Object sender, EventArgs e)
        {
            // create user/group/role
            CheckAuthorization("System.Management", AuthorizationLevel.Write);

            // The password checks apply only to a "user" without the no-password box; groups and
            // roles skip them.
            if ((htmlCreatePartyType.SelectedValue == "user" && !this.htmlCheckBoxPartyNoPwd.Checked))
            {
                if (htmlCreatePartyPwd.Text != htmlCreatePartyRepPwd.Text)
                {
                    // A mismatch throws before anything is created, so no party is added.
                    throw new ApplicationException("Password entries are different.");
                }

                string failReason;
                // failReason is filled by ValidatePasswordPolicy and included in the exception
                // text.
                if (!UserManagementUtils.ValidatePasswordPolicy(Repository, htmlCreatePartyPwd.Text, out failReason))
                {
                    throw new ApplicationException("Password policy violated: " + failReason);
                }
            }

            // "group" maps to Group and "role" to Role; any other value, including "user", maps to
            // User.
            PartyType type = htmlCreatePartyType.SelectedValue == "group" ? PartyType.Group : htmlCreatePartyType.SelectedValue == "role" ? PartyType.Role : PartyType.User;
            string newPartyId;
            // The party is created through the StudioService adapter, not in a Repository
            // transaction, and no redirect follows.
            WebApplicationServiceAdapter<StudioService>.Instance.PartyCreate(htmlCreatePartyName.Value, type, htmlCreatePartyDescr.Value, htmlCreatePartyPwd.Text, htmlCheckBoxPartyNoPwd.Checked, htmlCreatePartExternalId.Value, htmlCheckBoxPartyInactive.Checked, out newPartyId);
        }

        public void DelPartyRoleBtn_Click(Object sender, EventArgs e)
        {
            // The prefix selects which checkbox names count; both handlers scan all parties.
            DeleteParty("delrole_");
        }

        public void DelPartyUserBtn_Click(Object sender, EventArgs e)
        {
            DeleteParty("deluser_");
        }

        private void DeleteParty(string ctlPrefix)
        {
            // Both passes use this single array, so the checks and the deletions cover the same
            // parties.
            IParty[] aParties = this.Repository.GetParties();

            // check
            foreach (IParty pParty in aParties)
            {
                // Check whether the checkbox for that entry has been checked.
                string sCtlId = ctlPrefix + pParty.Id;
                string[] aValues = Request.Params.GetValues(sCtlId);
                // All checks run before the second loop, so if a check throws for one selected
                // party, none are deleted.
                if (aValues != null)
                    CheckAuthorization(pParty, AuthorizationLevel.Administration);
            }

            // delete
            foreach (IParty pParty in aParties)
            {
                // Check whether the checkbox for that entry has been checked.
                string sCtlId = ctlPrefix + pParty.Id;
                string[] aValues = Request.Params.GetValues(sCtlId);

                if (aValues != null)
                {
                    // Each deletion is a separate service call, with no enclosing transaction in
                    // this method.
                    WebApplicationServiceAdapter<StudioService>.Instance.PartyDelete(pParty.Id);
                }
            }
        }

        protected string GetPartyTypeDisplay(IParty pParty)
        {
            // Any party that is neither an IUser nor an IGroup is shown as a Role.
            if (pParty is IUser)
            {
                return IceNetTexts.User;
            }
            else if (pParty is IGroup)
            {
                return IceNetTexts.Group;
            }
            else
            {
                return IceNetTexts.Role;
            }
        }

        /// <summary>
        /// Uses the same type order as GetPartyTypeDisplay, so a party that is not a user or group
        /// gets the role icon.
        /// </summary>
        protected string GetPartyTypeIcon(IParty pParty)
        {
            if (pParty is IUser)
            {
                return "images/user.gif";
            }
            else if (pParty is IGroup)
            {
                return "images/group.gif";
            }
            else
            {
                return "images/role.gif";
            }
        }

        protected string GetLastActiveOnDisplay(IParty pParty)
        {
            // Active parties show "-"; only inactive ones show their last-active time.
            if (pParty.IsInactive)
            {
                string str = DateTimeUtils.RenderLocal(pParty.LastActiveOn);
                // LastActiveOn is compared with UtcNow. For example, last active 5 hours ago plus
                // one day is still after now, so the note is added; 30 hours ago it is not.
                if (pParty.LastActiveOn + TimeSpan.FromDays(1) > DateTime.UtcNow)
                    str += " (" + L10n("T_LessThanOneDay") + ")";
                return str;
            }
            return "-";
        }
    }
}
