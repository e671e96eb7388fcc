/*
 * Builds a page control that creates a user, role, group or system-authorization profile, choosing
 * the kind from the "type" request parameter. Child controls are built during Load, after
 * authorization checks, and either a party-details form or a profile-details form is placed inside
 * a fixed HTML layout. On a valid submit, the matching handler re-checks authorization and creates
 * the object in a repository transaction. It then redirects to PartyManagementPageUrl with the new
 * object's type and id. Every authorization check goes through CheckAuth, which lets subscribers
 * to CustomCheckAuth run before, or instead of, the default check.
 */
namespace RaltaDor.IceNet.Domain.UserManagement.Web.UI.Controls
{
   using System;
   using System.Collections.Generic;
   using System.Web;
   using System.Web.UI;
   using System.Web.UI.WebControls;
   using RaltaDor.IceNet.Core.Database;
   using RaltaDor.IceNet.Core.Database.UserManagement;
   using RaltaDor.IceNet.Core.Model;
   using RaltaDor.IceNet.Domain.Resources;
   using RaltaDor.IceNet.Domain.UserManagement.BusinessObjects;
   using IParty = RaltaDor.IceNet.Core.Database.UserManagement.IParty;
   using RaltaDor.IceNet.Sdk;
   using RaltaDor.IceNet.Sdk.Model;
   using RaltaDor.IceNet.Sdk.Utils;
   using RaltaDor.IceNet.Web;
   using RaltaDor.IceNet.Web.UI;
   using RaltaDor.IceNet.Web.UI.Controls;
   using RaltaDor.IceNet.Web.Utils;

   public class PartyCreatePageControl
      : IceNetCompositeControl, IUserManagmentControl
   {
      /// <summary>
      /// Receives the raw HTML opening in BuildCreatePageControl; nothing else is added to it in
      /// this control.
      /// </summary>
      private PlaceHolder pnlClientArea = new PlaceHolder();
      private PlaceHolder pnlData = new PlaceHolder();
      /// <summary>
      /// Holds the single Cancel action added by BuildActions.
      /// </summary>
      private ActionBox actionBox = new ActionBox();
      private Label labTitle = new Label();

      /// <summary>
      /// Raised by CheckAuth before the default check; the public CustomCheckAuth event only
      /// forwards subscriptions to this field.
      /// </summary>
      private event CheckAuthEventEventHandler mCustomCheckAuth;
      /// <summary>
      /// Stays Undetermined when the request has no "type" parameter, and that value leads to
      /// creating a group.
      /// </summary>
      private AclTreeNodeType mType = AclTreeNodeType.Undetermined;
      /// <summary>
      /// True only for users; tells the submit handler to also create or update the business user
      /// object.
      /// </summary>
      private bool mAlsoUser = false;
      private PartyType mPartyType;

      private PartyDetailsControl partyDetails;
      private SysAuthDetailsControl sysAuthDetails;
      private string partyManagementPageUrl;

      /// <summary>
      /// Defaults to "System.Management" unless a caller sets RequiredSysAuth.
      /// </summary>
      private string mRequiredSysAuth = "System.Management";

      public event CheckAuthEventEventHandler CustomCheckAuth
      {
         add { this.mCustomCheckAuth += value; }
         remove { this.mCustomCheckAuth -= value; }
      }

      public string PartyManagementPageUrl
      {
         get { return this.partyManagementPageUrl; }
         set { this.partyManagementPageUrl = value; }
      }

      public string RequiredSysAuth
      {
         get { return this.mRequiredSysAuth; }
         set { this.mRequiredSysAuth = value; }
      }

      private GenericCollectionBase<AttrDefSpec> excludedAttributes;
      /// <summary>
      /// Created on first access, so callers can add to it without a null check; its items are
      /// copied into the party-details form in CreateChildControls.
      /// </summary>
      public GenericCollectionBase<AttrDefSpec> ExcludedAttributes
      {
         get
         {
            if (this.excludedAttributes == null)
            {
               this.excludedAttributes = new GenericCollectionBase<AttrDefSpec>();
            }

            return this.excludedAttributes;
         }
      }

      private bool mShowInternalParties = false;
      public bool ShowInternalParties
      {
         get { return this.mShowInternalParties; }
         set { this.mShowInternalParties = value; }
      }

      /// <summary>
      /// The party-details control is created here, but sysAuthDetails is created only when a
      /// profile is being made.
      /// </summary>
      public PartyCreatePageControl()
      {
         this.partyDetails = new PartyDetailsControl();
         this.Load += new EventHandler(this.PartyCreatePageControl_Load);
      }

      #region EventHandlers

      /// <summary>
      /// Building child controls at Load means the forms and their submit handlers exist in time
      /// for postback events to fire.
      /// </summary>
      private void PartyCreatePageControl_Load(object sender, EventArgs e)
      {
         this.EnsureChildControls();
      }

      #endregion

      protected override void CreateChildControls()
      {
         // A caller without read access is stopped before any layout is built.
         this.CheckAuth(AdminActions.UserManagmentReadMode, "");
         this.BuildCreatePageControl();
         // Page-level exclusions are copied first, and the user-only exclusions below are added on
         // top of them.
         this.partyDetails.ExcludedAttributes.AddRange(this.ExcludedAttributes);

         if (this.Page.Request["type"] != null)
         {
            // Parsing ignores case, so "users" yields Users; a value matching no member makes
            // Enum.Parse throw.
            this.mType = (AclTreeNodeType)Enum.Parse(typeof(AclTreeNodeType), this.Page.Request["type"], true);
         }

         if (this.mType == AclTreeNodeType.Users || this.mType == AclTreeNodeType.Roles || this.mType == AclTreeNodeType.Undetermined)
         {
            // The create permission is checked for all three party kinds before the form is
            // configured.
            this.CheckAuth(AdminActions.PartyCreate, "");

            if (this.mType == AclTreeNodeType.Users)
            {
               this.labTitle.Text = WebTexts.CreateItem(IceNetTexts.User) + "...";
               this.mAlsoUser = true;
               this.mPartyType = PartyType.User;

               // Logon and password bookkeeping attributes are kept off the creation form for new
               // users.
               this.partyDetails.ExcludedAttributes.Add(new AttrDefSpec("IceNet.UserManagement.User", "FailedLogonAttempts"));
               this.partyDetails.ExcludedAttributes.Add(new AttrDefSpec("IceNet.UserManagement.User", "LastLogonAttempt"));
               this.partyDetails.ExcludedAttributes.Add(new AttrDefSpec("IceNet.UserManagement.User", "LastPasswordUpdate"));
               this.partyDetails.ExcludedAttributes.Add(new AttrDefSpec("IceNet.UserManagement.User", "PasswordHistory"));
            }
            else if (this.mType == AclTreeNodeType.Roles)
            {
               this.labTitle.Text = WebTexts.CreateItem(IceNetTexts.Role) + "...";
               this.mAlsoUser = false;
               this.mPartyType = PartyType.Role;
            }
            else if (this.mType == AclTreeNodeType.Undetermined)
            {
               this.labTitle.Text = WebTexts.CreateItem(IceNetTexts.Group) + "...";
               this.mAlsoUser = false;
               this.mPartyType = PartyType.Group;
            }

            if (this.mPartyType == PartyType.User)
            {
               // When the limit is already reached, an error message is shown above the form, but
               // the form is still built.
               if (UserManagementUtils.IsLicensedNumberOfUsersReached(this.Repository) == true)
               {
                  this.pnlData.Controls.Add(new IceNetSpan(SR.UserManagement_LicensedNumberOfUsersReached(UserManagementUtils.GetLicensedNumberOfUsers
                     (this.Repository)), IceNetStyleClass.Error));
               }
               // The validator is bound to the details form, so a submit past the limit fails
               // Page.IsValid and the handler returns early.
               LicensedNumberOfUsersValidator vldLicensedNumberOfUsersValidator = new LicensedNumberOfUsersValidator(this.partyDetails);
               vldLicensedNumberOfUsersValidator.ErrorMessage = "<br />" + SR.UserManagement_LicenseDoesNotAllowMoreThanUsers(UserManagementUtils.
                  GetLicensedNumberOfUsers(this.Repository));
               this.pnlData.Controls.Add(vldLicensedNumberOfUsersValidator);
               this.pnlData.Controls.Add(new LiteralControl("<br/>"));
            }
            if (this.mPartyType == PartyType.User)
            {
               // Looks up the user object type by name and gives it to the details form; other
               // party kinds leave it unset.
               this.partyDetails.PartyObjType = this.Repository.GetObjTypeByName("IceNet.UserManagement.User");
            }
            // A fixed ID keeps the form's child IDs stable across postbacks, so posted values and
            // the submit event bind back to it.
            this.partyDetails.ID = "pdc";
            this.partyDetails.ShowPassword = true;
            this.partyDetails.ShowExternalId = true;
            this.partyDetails.ShowIsInactive = this.mPartyType == PartyType.User;
            this.partyDetails.PartyType = this.mPartyType;
            this.partyDetails.ButtonCaption = WebTexts.Create;
            this.partyDetails.SubmitButtonClick += new EventHandler(this.PartyDetails_ButtonClick);

            this.pnlData.Controls.Add(this.partyDetails);
         }
         else if (this.mType == AclTreeNodeType.SystemAuthorizations)
         {
            this.CheckAuth(AdminActions.SysAuthCreate, "");

            this.labTitle.Text = WebTexts.CreateItem(IceNetTexts.Profile) + "...";

            this.sysAuthDetails = new SysAuthDetailsControl();
            this.sysAuthDetails.ButtonCaption = WebTexts.Create;
            this.sysAuthDetails.ButtonClick += new EventHandler(this.SysAuthDetails_ButtonClick);

            this.pnlData.Controls.Add(this.sysAuthDetails);
         }

         // Runs for every type, including unrecognized ones, which get only the title-less layout
         // and the Cancel link.
         this.BuildActions();
      }

      /// <summary>
      /// Creates a profile from the submitted name and description, then redirects to its
      /// management page.
      /// </summary>
      private void SysAuthDetails_ButtonClick(object sender, EventArgs e)
      {
         if (this.Page.IsValid == false)
            return;
         this.CheckAuth(AdminActions.SysAuthCreate, "");
         string id = "";
         // id is assigned inside the transaction delegate through the closure and read after it
         // returns.
         this.Repository.ExecuteTransaction(delegate
         {
            IProfile profile = this.Repository.CreateProfile(this.sysAuthDetails.ProfileName, this.sysAuthDetails.ProfileDescription);
            id = profile.Id;
         });

         string url = UrlUtils.GetUrlWithParam(this.PartyManagementPageUrl, "type", AclTreeNodeType.SystemAuthorization.ToString());
         url = UrlUtils.GetUrlWithParam(url, "id", id);
         this.Page.Response.Redirect(url);
      }

      /// <summary>
      /// Runs the checks before the transaction: validity, permission, internal-name rule and
      /// password policy. Any failure returns or throws before anything is written.
      /// </summary>
      private void PartyDetails_ButtonClick(object sender, EventArgs e)
      {
         if (this.Page.IsValid == false)
            return;

         this.CheckAuth(AdminActions.PartyCreate, "");

         // A name starting with "#" marks an internal party; such names are refused unless
         // ShowInternalParties is true.
         if (this.ShowInternalParties == false && this.partyDetails.PartyName.StartsWith("#"))
         {
            throw new ApplicationException("Cannot create internal party.");
         }

         string url;
         if (this.partyDetails.PartyType == PartyType.User)
         {
            if (this.partyDetails.NoPassword == false)
            {
               string message;
               // A password is checked against the repository's policy only when one is being set;
               // the policy message becomes the exception text.
               if (UserManagementUtils.ValidatePasswordPolicy(this.Repository, this.partyDetails.Password, out message) == false)
               {
                  throw new ApplicationException(message);
               }
            }
         }
         string partyName = this.partyDetails.PartyName; IParty party = null;
         this.Repository.ExecuteTransaction(delegate
         {
            // The branch follows mType from the request, not partyDetails.PartyType, with
            // Undetermined again meaning group.
            if (this.mType == AclTreeNodeType.Users)
            {
               if (this.partyDetails.NoPassword == false)
               {
                  party = this.Repository.CreateUser(partyName, this.partyDetails.PartyDescription, this.partyDetails.PartyExternalId, this.partyDetails.Password, this.partyDetails.PartyIsInactive);
               }
               else
               {
                  // With NoPassword set, the user is created with a null password.
                  party = this.Repository.CreateUser(partyName, this.partyDetails.PartyDescription, this.partyDetails.PartyExternalId, null, this.partyDetails.PartyIsInactive);
               }
            }
            else if (this.mType == AclTreeNodeType.Roles)
            {
               party = this.Repository.CreateRole(partyName, this.partyDetails.PartyDescription, this.partyDetails.PartyExternalId);
               if (this.partyDetails.ShowIsInactive == true)
               {
                  party.IsInactive = this.partyDetails.PartyIsInactive;
               }
            }
            else if (this.mType == AclTreeNodeType.Undetermined)
            {
               party = this.Repository.CreateGroup(partyName, this.partyDetails.PartyDescription, this.partyDetails.PartyExternalId);
               if (this.partyDetails.ShowIsInactive == true)
               {
                  party.IsInactive = this.partyDetails.PartyIsInactive;
               }
            }

            // Allow creator to edit and delete the newly party.
            this.Repository.AddAuthorization(party, this.IceNetUserName, AuthorizationLevel.Administration);
            // Also grants the new party read access to its own entry, by its name.
            this.Repository.AddAuthorization(party, party.Name, AuthorizationLevel.Read);

            // An "id" parameter names a team to join. Editing that team needs its own permission,
            // checked here inside the transaction.
            if (string.IsNullOrEmpty(this.Page.Request["id"]) == false)
            {
               this.CheckAuth(AdminActions.PartyEditDetails, this.Page.Request["id"]);
               this.Repository.GetTeamById(this.Page.Request["id"]).AddMember(party);
            }

            if (this.mAlsoUser == true && party is RaltaDor.IceNet.Core.Database.UserManagement.IUser)
            {
               RaltaDor.IceNet.Domain.UserManagement.BusinessObjects.IUser businessUser;
               // Reuses an existing business user object for the name, or creates one from the new
               // user. Then it copies the description and saves any extra object details onto it.
               if (UserManagementUtils.TryGetUserObject(this.Repository, party.Name, out businessUser) == false)
               {
                  businessUser = UserManagementUtils.CreateUserObject(this.Repository, (RaltaDor.IceNet.Core.Database.UserManagement.IUser)party);
               }
               businessUser.Description = this.partyDetails.PartyDescription;
               if (this.partyDetails.ObjectDetails != null)
               {
                  this.partyDetails.ObjectDetails.Save(businessUser);
               }
            }

            // Runs last inside the transaction, after all creation steps.
            LicensingUtils.CheckFeatureLicensing(this.Repository);
         });

         // Adds type, id and path parameters to the management URL, so the redirect opens the new
         // party under the same tree path.
         url = UrlUtils.GetUrlWithParam(this.PartyManagementPageUrl, "type", this.mPartyType.ToString());
         url = UrlUtils.GetUrlWithParam(url, "id", party.Id);
         url = UrlUtils.GetUrlWithParam(url, "path", this.GetPath());

         this.Page.Response.Redirect(url);
      }

      /// <summary>
      /// Joins the current "id" with any existing "path". For example, id=T1 and path=T0/R2 give
      /// "T1/T0/R2"; without an id the result is an empty string.
      /// </summary>
      private string GetPath()
      {
         string path = "";
         if (string.IsNullOrEmpty(this.Page.Request["id"]) == false)
         {
            path = this.Page.Request["id"];
            if (string.IsNullOrEmpty(this.Page.Request["path"]) == false)
            {
               path = path + "/" + this.Page.Request["path"];
            }
         }

         return path;
      }

      private void BuildActions()
      {
         this.actionBox.Title = WebTexts.Actions;
         this.actionBox.ItemsPerColumn = 5;

         // Cancel returns to the management page for the type the user came from.
         string url = UrlUtils.GetUrlWithParam(this.PartyManagementPageUrl, "type", this.GetInitialType());

         this.actionBox.Items.Add(WebTexts.Cancel + "...", url);
      }

      /// <summary>
      /// When a team "id" is present, the page was opened under a role, so the Role type is
      /// returned instead of the request's "type".
      /// </summary>
      private string GetInitialType()
      {
            string type = this.Page.Request["type"];
         if (string.IsNullOrEmpty(this.Page.Request["id"]) == false)
         {
            type = PartyType.Role.ToString();
         }
         return type;
      }

      /// <summary>
      /// Controls render in the order they are added, so the literal fragments must keep their
      /// sequence. The title, data area and action box then sit inside the table cells that the
      /// fragments open and close.
      /// </summary>
      private void BuildCreatePageControl()
      {
         this.Controls.Add(new LiteralControl(@" <div class=""ice_clientarea""> "));
         this.Controls.Add(this.pnlClientArea);
         this.Controls.Add(new LiteralControl("       <table class=\"ice_objectdetails\" cellspacing=\"0\" style=\"width:100%\"> \n          <tr valign=\"top\">                                                     \n             <td class=\"ice_objectdetails\">                                     \n"));
         this.Controls.Add(new LiteralControl("               <p style=\"margin-top:3px;margin-bottom:2px;\">                    \n                <span class=\"ice_text_title\">                                   \n"));
         this.Controls.Add(this.labTitle);
         this.Controls.Add(new LiteralControl("                </span>                                                            \n               </p>                                                                \n"));
         this.Controls.Add(new LiteralControl("               <div style=\"width:53em;\"> \n"));

         this.Controls.Add(this.pnlData);
         this.Controls.Add(new LiteralControl(@"</div>"));
         this.Controls.Add(new LiteralControl("              </td>                                                                \n              <td class=\"ice_objectdetails_lastcolum\"  align=\"right\">         \n"));
         this.Controls.Add(this.actionBox);
         this.Controls.Add(new LiteralControl("             </td>                                                                \n         </tr>                                                                    \n      </table>                                                      \n</div>"));
      }

      #region Client Authentication

      /// <summary>
      /// Subscribers receive the action and related id first. The default check runs only if they
      /// leave CheckDefaultAuth true, so a handler can replace it.
      /// </summary>
      public void CheckAuth(AdminActions action, string relatedId)
      {
         CheckAuthEventEventArgs e = new CheckAuthEventEventArgs(action, relatedId);

         if (this.mCustomCheckAuth != null)
            this.mCustomCheckAuth(this, e);

         if (e.CheckDefaultAuth == true)
         {
            CheckAuthUtils.CheckAuth(this, action, relatedId);
         }
      }

      /// <summary>
      /// Returns false when CheckAuth throws any exception and true otherwise; the exception itself
      /// is discarded.
      /// </summary>
      public bool HasAuth(AdminActions action, string relatedId)
      {
         bool isAuth = true;

         try
         {
            this.CheckAuth(action, relatedId);
         }
         catch
         {
            isAuth = false;
         }

         return isAuth;
      }

      #endregion
   }
}
