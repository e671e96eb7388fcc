/*
 * Code-behind for the party details admin page. Page_Init finds the party by the pid parameter, or
 * by pname when pid is empty, and adds an authorization control for it. Doing this during Init
 * lets the dynamic control restore state and receive postback events. Page_Load fills the form
 * only on the first request. Each click handler checks authorization, changes the party through
 * the studio service or a repository transaction, and then redirects to the page by id, so the
 * browser reloads it with a GET.
 */
using System;
using System.Web;

using RaltaDor.IceNet.Core.Database.UserManagement;
using RaltaDor.IceNet.Domain.Development.Service;
using RaltaDor.IceNet.Web.Service;
using RaltaDor.IceNet.Sdk;
using RaltaDor.IceNet.Sdk.Utils;
using RaltaDor.IceNet.Web.Utils;
using RaltaDor.IceNet.Studio.Web.UI.UserControls;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Domain.UserManagement;
using AuthorizedItemType = RaltaDor.IceNet.Core.Database.AuthorizedItemType;

namespace RaltaDor.IceNet.Studio.Web.UI
{
	public class UserDetailsPage : BasePage
	{
		/// <summary>
		/// Set in Page_Init and read by every later handler and by the display helpers.
		/// </summary>
		protected IParty m_pParty;

        protected System.Web.UI.HtmlControls.HtmlInputText htmlInputName;
		protected System.Web.UI.HtmlControls.HtmlTextArea htmlInputDescr;
		protected System.Web.UI.HtmlControls.HtmlInputText htmlInputExternalId;
        protected System.Web.UI.WebControls.Label htmlLabelCreatedOn;
		protected System.Web.UI.WebControls.Label htmlLabelCreatedBy;
        protected System.Web.UI.WebControls.Label htmlLabelChangedOn;
        protected System.Web.UI.WebControls.Label htmlLabelChangedBy;
        protected System.Web.UI.WebControls.CheckBox htmlCheckBoxInactive;
        protected System.Web.UI.WebControls.Label htmlLabelLastActiveOn;

        protected System.Web.UI.HtmlControls.HtmlInputSubmit htmlBtnSubmit;
		protected System.Web.UI.HtmlControls.HtmlInputButton htmlBtnRemoveParty;
		protected System.Web.UI.WebControls.Button htmlBtnAddParty;

        protected System.Web.UI.WebControls.TextBox htmlChangePwd;
        protected System.Web.UI.WebControls.TextBox htmlChangePwd2;
        protected System.Web.UI.WebControls.CheckBox htmlCheckBoxNoPwd;
        protected System.Web.UI.WebControls.Button htmlBtnChangePassword;

        protected System.Web.UI.WebControls.PlaceHolder aspPlaceHolderAuthorization;

		override protected void OnInit(EventArgs e)
		{
            this.Init += new EventHandler(this.Page_Init);
			this.Load += new EventHandler(this.Page_Load);
			base.OnInit(e);
		}

		protected void Page_Init(object sender, EventArgs E)
		{
            SelectedMainTab = "Admin";

			// pid takes precedence. pname is used only when pid is absent or empty.
			if (!String.IsNullOrEmpty(Request.Params["pid"]))
			{
				m_pParty = Repository.GetPartyById(Request.Params["pid"]);
			}
			else
			{
				m_pParty = Repository.GetPartyByName(Request.Params["pname"]);
			}

			// Loaded again on every request, postbacks included, because dynamically added
			// controls do not survive between requests.
			AuthorizationControl pAuthorizationControl = (AuthorizationControl)LoadControl("UserControls/AuthorizationControl.ascx");
			pAuthorizationControl.ItemType = AuthorizedItemType.Party;
			pAuthorizationControl.ItemId = m_pParty.Id;
			this.aspPlaceHolderAuthorization.Controls.Add(pAuthorizationControl);
		}

        protected void Page_Load(Object sender, EventArgs E)
        {
            if (!IsPostBack)
            {
                this.htmlInputName.Value = m_pParty.Name;
                this.htmlInputDescr.Value = m_pParty.Description;
                this.htmlInputExternalId.Value = m_pParty.ExternalId;
                this.htmlCheckBoxInactive.Checked = m_pParty.IsInactive;
                // The last-active time is shown only for inactive parties. Active parties show a
                // dash.
                this.htmlLabelLastActiveOn.Text = m_pParty.IsInactive ? DateTimeUtils.RenderLocal(m_pParty.LastActiveOn) : "-";
                this.htmlLabelCreatedOn.Text = Html(m_pParty.CreatedOn.ToLocalTime().ToString());
                this.htmlLabelCreatedBy.Text = Html(m_pParty.CreatedBy);
                this.htmlLabelChangedOn.Text = Html(m_pParty.ChangedOn.ToLocalTime().ToString());
                this.htmlLabelChangedBy.Text = Html(m_pParty.ChangedBy);

                // Only users carry a password hash. The no-password box starts checked when the
                // hash is null or empty.
                if (m_pParty is IUser)
                {
                    IUser pUser = (IUser)m_pParty;
                    this.htmlCheckBoxNoPwd.Checked = String.IsNullOrEmpty(pUser.PasswordHash);
                }
            }
        }

		protected void UpdateBtn_Click(Object sender, EventArgs e)
		{
			// Authorization is checked before the service is called.
			CheckAuthorization(this.m_pParty, AuthorizationLevel.Write);

            PartyInfo pInfo;
            // The current info is fetched first, so that fields not on this form keep their stored
            // values when PartyUpdate writes the object back.
            WebApplicationServiceAdapter<StudioService>.Instance.PartyGetInfo(this.m_pParty.Id, out pInfo);

			pInfo.Name = this.htmlInputName.Value;
            pInfo.Description = this.htmlInputDescr.Value;
            pInfo.ExternalId = this.htmlInputExternalId.Value;
            pInfo.IsInactive = this.htmlCheckBoxInactive.Checked;

            WebApplicationServiceAdapter<StudioService>.Instance.PartyUpdate(pInfo);

			Response.Redirect("user_details.aspx?pid=" + Url(m_pParty.Id));
		}

		protected void AddPartyBtn_Click(Object sender, System.EventArgs e)
		{
			CheckAuthorization(this.m_pParty, AuthorizationLevel.Write);

            // The explicit cast throws InvalidCastException when the party is not an ITeam.
            ITeam pTeam = (ITeam)m_pParty;
			// einzufügende Gruppen "rausholen"
			Repository.ExecuteTransaction(delegate
			{
				// Every party that has a posted field add_<id> is added, whatever the field's
				// value. For example, a posted field add_42 adds party 42. All additions share one
				// transaction.
				foreach (IParty pRole in Repository.GetParties())
				{
					String sKey = "add_" + pRole.Id;
					String sValue = Request.Params[sKey];

					if (sValue != null)
					{
						pTeam.AddMember(pRole);
					}
				}
			});

			Response.Redirect("user_details.aspx?pid=" + Url(m_pParty.Id));
		}

		protected void RemPartyBtn_Click(Object sender, EventArgs e)
		{
			CheckAuthorization(this.m_pParty, AuthorizationLevel.Write);

            ITeam pTeam = (ITeam)m_pParty;
			Repository.ExecuteTransaction(delegate
			{
				foreach (IParty pRole in Repository.GetParties())
				{
					// Mirrors the add handler: a posted field rem_<id> removes that party from the
					// team.
					String sKey = "rem_" + pRole.Id;
					String sValue = Request.Params[sKey];

					if (sValue != null)
					{
						pTeam.RemoveMember(pRole);
                    }
				}
			});

			Response.Redirect("user_details.aspx?pid=" + Url(m_pParty.Id));
		}

		protected string GetPartyTypeDisplay(IParty pParty)
		{
            // A party that is neither a user nor a group is shown as a role. GetPartyTypeIcon
            // follows the same order.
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

        protected void ChangePwdBtn_Click(object sender, EventArgs e)
        {
            // The write check is skipped when the logged-in name equals the party's name, so users
            // can change their own password.
            if (this.IceNetUserName != m_pParty.Name)
            {
                CheckAuthorization(this.m_pParty, AuthorizationLevel.Write);
            }

            IUser pUser = (IUser)m_pParty;

            // Confirmation and password policy are checked only when a password is set. Clearing
            // the password skips both.
            if (!this.htmlCheckBoxNoPwd.Checked)
            {
                if (this.htmlChangePwd.Text != this.htmlChangePwd2.Text)
                {
                    // These exceptions are thrown before the transaction starts, so nothing is
                    // stored.
                    throw new ApplicationException("Password entries are different.");
                }

                string sMessage;
                bool bPolicyOk = UserManagementUtils.ValidatePasswordPolicy(this.Repository, this.htmlChangePwd.Text, out sMessage);
                if (!bPolicyOk)
                {
                    throw new ApplicationException("Password policy violated: " + sMessage);
                }
            }

            Repository.ExecuteTransaction(delegate
            {
                // A checked no-password box passes null, which removes the password. The tracking
                // call receives the same value.
                pUser.SetPassword(this.htmlCheckBoxNoPwd.Checked ? null : this.htmlChangePwd.Text);

                UserManagementUtils.TryTrackPasswordUpdate(this.Repository, pUser.Name, this.htmlCheckBoxNoPwd.Checked ? null : this.htmlChangePwd.Text);
            });

            Response.Redirect("user_details.aspx?pid=" + Url(m_pParty.Id));
        }
    }
}
