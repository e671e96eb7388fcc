/*
 * Builds a two-column administration page for parties (users, groups and roles) and for system
 * authorization profiles. What it shows depends on the type, id, path, edit and tab query
 * parameters. On Load, CreateChildControls checks read access, loads the selected party or profile
 * and decides between read and edit mode. It then builds the layout, the party tree, the details
 * panel, the tabs and the action box, in that order, because the action box reads the tab that
 * CreateTabs chose. Button handlers check authorization again, apply their change through
 * Repository.ExecuteTransaction with a private worker method, and redirect to the same URL. Every
 * check goes through CheckAuth, which first raises the CustomCheckAuth event.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Web.UI;
using System.Web.UI.WebControls;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Database.UserManagement;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Web;
using RaltaDor.IceNet.Web.Ajax.UI.Controls;
using RaltaDor.IceNet.Web.UI;
using RaltaDor.IceNet.Web.UI.Controls;
using RaltaDor.IceNet.Web.Utils;
using RaltaDor.IceNet.Sdk.Utils;
using RaltaDor.IceNet.Domain.Resources;
using RaltaDor.IceNet.Sdk;
using DhtmlTreeDisplayStyle = RaltaDor.IceNet.Web.Ajax.UI.Controls.DhtmlTreeDisplayStyle;

namespace RaltaDor.IceNet.Domain.UserManagement.Web.UI.Controls
{
   /// <summary>
   /// All per-request state lives in fields that CreateChildControls fills from the query string.
   /// The postback handlers and the transactional worker methods assume these fields and the child
   /// controls that hold user input are already set when they run.
   /// </summary>
   public class UserManagementPageControl : IceNetCompositeControl, IUserManagmentControl
   {
      #region Construction

      /// <summary>
      /// Hooks Load so that the child controls exist before ASP.NET raises postback events, which
      /// it does after Load. This includes the buttons whose click handlers save edits; without it
      /// their events would have no subscribers to reach.
      /// </summary>
      public UserManagementPageControl()
      {
         this.Load += new EventHandler(UserManagementPageControl_Load);         
      }

      /// <summary>
      /// EnsureChildControls runs CreateChildControls only once per request, so later calls, such
      /// as the one in the ActionBox getter, reuse the same tree.
      /// </summary>
      void UserManagementPageControl_Load(Object sender, EventArgs e)
      {
         // Ensure child controls are available.
         EnsureChildControls();
      }

      #endregion

      #region Fields and properties

      /// <summary>
      /// Fixed slots of the layout that ShowControls adds. CreateChildControls puts the party tree
      /// into placeHolderLeft and the details panel or a subtitle into placeHolderRight, while
      /// CreateTabs fills tabControl and createActionBox fills actionBox.
      /// </summary>
      private PlaceHolder placeHolderLeft = new PlaceHolder();
      private PlaceHolder placeHolderRight = new PlaceHolder();
      private PlaceHolder placeHolderActionBox = new PlaceHolder();      
      private ActionBox actionBox = new ActionBox();
      private TabControl tabControl = new TabControl();
      
      /// <summary>
      /// Base URL for the create links in the action box; a type query parameter naming the node
      /// kind is appended to it. DeletePartyPageUrl is extended the same way for the delete links.
      /// Both must be assigned before child controls are created, because createActionBox reads
      /// them then.
      /// </summary>
      public string PartyCreatePageUrl;
      public string DeletePartyPageUrl;
     

      #region Events

      /// <summary>
      /// Add support for custom authorization handling.
      /// </summary>
      public event CheckAuthEventEventHandler CustomCheckAuth;

      /// <summary>
      /// Add support for custom resolving of the business object of a party.
      /// </summary>
      public event ResolvePartyObjectEventHandler ResolvePartyObject;
      #endregion

      #region Core state
      /// <summary>
      /// Starts true and is only cleared in CreateChildControls when the request carries edit=1 and
      /// the viewer holds the edit right for the node kind being shown.
      /// </summary>
      private bool readMode = true;
      /// <summary>
      /// Result of the UserManagmentWriteMode check. It enables the create links on list nodes,
      /// decides edit mode for nodes without their own right, and controls whether the profile
      /// delete handler is attached.
      /// </summary>
      private bool party_managment;
      /// <summary>
      /// Node kind used when the request has no type parameter, so a bare page URL opens the
      /// Parties list.
      /// </summary>
      private AclTreeNodeType selectedTreeNodeType = AclTreeNodeType.Parties;
      #endregion

      #region Selected nodes
      /// <summary>
      /// Loaded from the id parameter for User, Group and Role nodes; a SystemAuthorization node
      /// fills selectedProfile instead. selectedPartyObject is the business object linked to
      /// selectedParty and can remain null.
      /// </summary>
      private IParty selectedParty;
      private IProfile selectedProfile;
      private IObject selectedPartyObject;
      #endregion

      #region Controls
      /// <summary>
      /// Created only for the current node and the active tab, so each field is non-null only when
      /// its panel or tab was built in this request. The worker methods read the user's selections
      /// and input back from these instances.
      /// </summary>
      AclControl aclControl;
      ObjectAttributesControl attrsControl;
      PartyDetailsControl partyDetailsControl;
      SysAuthDetailsControl sysAuthDetailsControl;
      SysAuthsControl sysAuthsControl_Delete;
      PartyRecordsControl partyRecordsControl_Add;
      PartyRecordsControl partyRecordsControl_Delete;
      PartyRecordsControl partyRecordsControl_DeleteFromTable;
      PartyRecordsControl partyRecordsControl_Flatten;
      /// <summary>
      /// Key of the active tab. CreateTabs sets it, and createActionBox and ExportCsv_Click read it
      /// afterwards.
      /// </summary>
      string selectedTab;
      #endregion

      /// <summary>
      /// Gets selected party record.
      /// </summary>
      public IParty PartyRecord
      {
         get { return selectedParty; }
      }

      /// <summary>
      /// Gets the <see cref="ActionBox"/> of this control.
      /// </summary>
      public ActionBox ActionBox
      {
         // Forces child creation first, so callers receive the box with its items already added
         // rather than an empty one.
         get
         {
            EnsureChildControls();
            return actionBox;
         }
      }

      #region Party/system authorization tree customizing

      /// <summary>
      /// Check parties' ACL for filtering unauthorized parties out of the listings (efficiency,security reasons).
      /// </summary>
      bool checkPartiesAcl;

      /// <summary>
      /// Gets or sets a value indicating whether Acl for parties and roles
      /// will be cheked before showing.
      /// </summary>
      /// <value>Default value is <c>false</c>.</value>
      public bool CheckPartiesAcl
      {
         get { return checkPartiesAcl; }
         set { checkPartiesAcl = value; }
      }

      #endregion

      /// <summary>
      /// Gets <see cref="ObjectAttributesControl"/>.
      /// </summary>
      public ObjectAttributesControl ObjectAttributesControl
      {
         get
         {
            // Created lazily for outside callers. When the attrs tab is active, CreateTabs assigns
            // a new instance to this same field, so an instance obtained before child creation is
            // not the one that is shown or saved.
            if (attrsControl == null)
            {
               attrsControl = new ObjectAttributesControl();
            }

            return attrsControl;
         }
      }

      /// <summary>
      /// Lazily created in the getter below; callers add specs that both the details panel and the
      /// attributes tab must hide.
      /// </summary>
      GenericCollectionBase<AttrDefSpec> excludedAttributes;

      /// <summary>
      /// Gets the excluded attributes.
      /// </summary>
      public GenericCollectionBase<AttrDefSpec> ExcludedAttributes
      {
         get
         {
            // The entries are copied into partyDetailsControl and attrsControl during child
            // creation. Anything a caller wants excluded must therefore be added before
            // CreateChildControls runs, which happens on Load at the latest.
            if (excludedAttributes == null)
            {
               excludedAttributes = new GenericCollectionBase<AttrDefSpec>();
            }

            return excludedAttributes;
         }
      }

      #region Profile management subsystem

      # region System Authorization Tree customizing

      /// <summary>
      /// Profile name that current user should have for administrating this page.
      /// </summary>
      string requiredSysAuth = "System.Management";

      /// <summary>
      /// Gets or sets the name of the system authorization profile.
      /// </summary>
      /// <value>The name of the system authorization profile.</value>
      public string RequiredSysAuth
      {
         set { requiredSysAuth = value; }
         get { return requiredSysAuth; }
      }

      /// <summary>
      /// Controls whether to show profiles in System Authorization Tree.
      /// </summary>
      bool showProfiles = false;

      /// <summary>
      /// Gets or sets a value indicating whether to show profiles in <see cref="DhtmlTreeControl"/>.
      /// </summary>
      /// <value><c>true</c> if profiles should be shown in tree control; otherwise, <c>false</c>.</value>
      public bool ShowProfiles
      {
         set { showProfiles = value; }
         get { return showProfiles; }
      }

      /// <summary>
      /// Controls whether to show system profiles in System Authorization Tree.
      /// </summary>
      bool showSystemProfiles = false;

      /// <summary>
      /// Gets or sets a value indicating whether to show system sys auths in <see cref="DhtmlTreeControl"/>.
      /// </summary>
      /// <value>
      ///   <c>true</c> if system profiles should be shown in tree control; otherwise, <c>false</c>.
      /// </value>
      public bool ShowSystemProfiles
      {
         set { showSystemProfiles = value; }
         get { return showSystemProfiles; }
      }

      /// <summary>
      /// Controls whether profiles can be edited.
      /// </summary>
      bool enableProfilesEdit = false;

      /// <summary>
      /// Gets or sets a value indicating Profile fields can be edited via User's Interface (UI).
      /// </summary>
      /// <value><c>true</c> if enable profiles edit; otherwise, <c>false</c>.</value>
      public bool EnableProfilesEdit
      {
         set { enableProfilesEdit = value; }
         get { return enableProfilesEdit; }
      }

      # endregion

      /// <summary>
      /// Read by CreateTabs both when it lists tab keys and when it adds headers, so the acl key
      /// exists only while this is true; otherwise a tab=acl request falls back to the first tab.
      /// </summary>
      bool showAclTab = true;

      /// <summary>
      /// Gets or sets a value indicating if ACL Tab is shown in <see cref="UserManagementPageControl"/>.
      /// </summary>
      /// <value><c>true</c> if showing Acl Tab; otherwise, <c>false</c>.</value>
      public bool ShowAclTab
      {
         set { showAclTab = value; }
         get { return showAclTab; }
      }

      /// <summary>
      /// The password tab additionally needs PartyAdministrate on the selected user; both
      /// conditions are checked in each of the three tab passes.
      /// </summary>
      bool showChangePasswordTab = true;

      /// <summary>
      /// Gets or sets a value indicating if ChangePassword Tab is shown in <see cref="UserManagementPageControl"/>.
      /// </summary>
      /// <value><c>true</c> if showing ChangePassword Tab; otherwise, <c>false</c>.</value>
      public bool ShowChangePasswordTab
      {
         set { showChangePasswordTab = value; }
         get { return showChangePasswordTab; }
      }
      #endregion

      #region Party/system authorization tree customizing

      /// <summary>
      /// Controls whether internal parties are listed and shown.
      /// </summary>
      bool showInternalParties = false;

      /// <summary>
      /// Gets or sets a value indicating whether internal parties' (identified by '#' in their name) should be
      /// listed and shown in details controls.
      /// </summary>
      /// <value>Default value (and previous behavior) is <c>false</c>.</value>
      public bool ShowInternalParties
      {
         get { return showInternalParties; }
         set { showInternalParties = value; }
      }

      #endregion

      #endregion

      #region Creation
      protected override void Render(HtmlTextWriter writer)
      {
         // In the designer nothing is rendered, which matches CreateChildControls, as it also
         // builds nothing there.
         if (DesignMode)
         {
            return;
         }

         // Render the controls
         base.Render(writer);
      }
      #endregion

      #region Child control creation

      /// <summary>
      /// Adds the page layout with its placeholders to the control tree.
      /// </summary>
      private void ShowControls()
      {
         // Controls are added in render order: a table split 30% and 70%, the tree slot on the
         // left, and on the right the details slot beside the action box, above the tab control.
         // The literal fragments open and close tags across several Add calls, so reordering or
         // dropping one breaks the markup.
         Controls.Add(new LiteralControl("<table style=\"width:100%\" class=\"ice_clientarea\" cellpadding=\"0\" cellspacing=\"0\">"));
         Controls.Add(new LiteralControl(" <tr>                  \n   <td class=\"ice_clientarea\" valign=\"top\" style=\"width:30%\">    \n"));
         Controls.Add(placeHolderLeft);
         Controls.Add(new LiteralControl("   </td>               \n   <td class=\"ice_clientarea_more\" valign=\"top\" style=\"width:70%\"> \n"));
         Controls.Add(placeHolderActionBox);
         Controls.Add(new LiteralControl("       <table class=\"ice_objectdetails\" cellspacing=\"0\" style=\"width:100%\"> \n          <tr valign=\"top\">                                                     \n             <td class=\"ice_objectdetails\">                                     \n"));
         Controls.Add(placeHolderRight);
         Controls.Add(new LiteralControl("              </td>                                                                \n              <td class=\"ice_objectdetails_lastcolumn\"  align=\"right\">         \n"));
         Controls.Add(actionBox);
         Controls.Add(new LiteralControl("             </td>                                                                \n         </tr>                                                                    \n      </table>      <br />                                                        \n"));
         Controls.Add(tabControl);
         Controls.Add(new LiteralControl("</td></tr></table>"));
      }

      /// <summary>
      /// Creates the child controls.
      /// Creates child controls contained in IceNetCompositeControl.
      /// </summary>
      protected override void CreateChildControls()
      {

         // Nothing is checked or loaded at design time, so no request, repository or authorization
         // is touched there.
         if (DesignMode)
         {
            return;
         }

         // Chceck read access
         CheckAuth(AdminActions.UserManagmentReadMode, "");

         # region Chech the access and find out what we should shown
         // Enum.Parse ignores case here, so type=user and type=User select the same kind. A value
         // that is not an AclTreeNodeType member makes Enum.Parse throw ArgumentException before
         // anything is built.
         if (Page.Request["type"] != null)
         {
            selectedTreeNodeType = (AclTreeNodeType)Enum.Parse(typeof(AclTreeNodeType), Page.Request["type"], true);
         }

         if (Page.Request["id"] != null)
         {
            // For the three party kinds, the read right for that id is checked before the party is
            // loaded. Names that begin with '#' count as internal and stop the page with an
            // exception unless ShowInternalParties is set.
            if ((selectedTreeNodeType == AclTreeNodeType.User) ||
                (selectedTreeNodeType == AclTreeNodeType.Role) ||
                (selectedTreeNodeType == AclTreeNodeType.Group))
            {
               CheckAuth(AdminActions.PartyShowDetails, Page.Request["id"]);
               selectedParty = Repository.GetPartyById(Page.Request["id"]);

               if (!ShowInternalParties && selectedParty.Name.StartsWith("#"))
               {
                  throw new ApplicationException("Cannot display internal party.");
               }
            }
            else if (selectedTreeNodeType == AclTreeNodeType.SystemAuthorization)
            {
               // The profile is loaded first, and its own Id, rather than the raw parameter, is
               // passed to the SysAuthShowDetails check.
               selectedProfile = Repository.GetProfileById(Page.Request["id"]);
               CheckAuth(AdminActions.SysAuthShowDetails, selectedProfile.Id);
            }
         }

         // UserManagmentWriteMode check
         party_managment = HasAuth(AdminActions.UserManagmentWriteMode, "");
         
         // Read mode unless the edit mode is requested
         readMode = (Page.Request["edit"] == null) || (Page.Request["edit"].CompareTo("1") != 0);

         // Edit node type check

         if ((selectedTreeNodeType == AclTreeNodeType.User) ||
             (selectedTreeNodeType == AclTreeNodeType.Group) ||
             (selectedTreeNodeType == AclTreeNodeType.Role))
         {
            // This step can only switch read mode on, never off, and it relies on selectedParty or
            // selectedProfile having been loaded from the id parameter above. Example: edit=1
            // gives readMode false, then a viewer lacking PartyEditDetails for the party gets
            // false || true, which is true. Without the edit parameter readMode stays true
            // whatever the viewer's rights.
            readMode = readMode || (!HasAuth(AdminActions.PartyEditDetails, selectedParty.Id));
         }
         else if (selectedTreeNodeType == AclTreeNodeType.SystemAuthorization)
         {
            readMode = readMode || (!HasAuth(AdminActions.SysAuthAdministrate, selectedProfile.Id));
         }
         else
         {
            // List nodes such as Parties, Users or SystemAuthorizations fall back to the general
            // write-mode right computed above.
            readMode = readMode || (!party_managment);
         }

         // When a node is specified
         if (Page.Request["id"] != null)
         {
            // Party tables
            if ((selectedTreeNodeType == AclTreeNodeType.User) ||
                (selectedTreeNodeType == AclTreeNodeType.Group) ||
                (selectedTreeNodeType == AclTreeNodeType.Role))
            {
               // The first lookup never creates anything. If it finds no object, CreatePartyObject
               // repeats the lookup with creation allowed inside a transaction. Without a
               // ResolvePartyObject handler only users get objects, so groups and roles keep a
               // null selectedPartyObject and no attrs tab.
               selectedPartyObject = GetPartyObject(selectedParty, false);

               if (selectedPartyObject == null)
               {
                  Repository.ExecuteTransaction(new Transactional(CreatePartyObject));
               }
            }               
         }
         #endregion

         // The layout is added before its placeholders are filled; later children are added to
         // placeholders that are already in the control tree.
         ShowControls();

         #region Left Control - Treeview

         // Selecting Tree
         DhtmlTreeControl dhtmlTreeControl1 = new DhtmlTreeControl(new PartyTreeManager());
         // A fresh PartyTreeManager supplies the tree's nodes; every option below travels to it as
         // a string attribute in UserParams.
         dhtmlTreeControl1.TreeId = "0"; 
         dhtmlTreeControl1.DisplayStyle = DhtmlTreeDisplayStyle.Lined;

         // Params
         dhtmlTreeControl1.UserParams.SetAttribute<PartyTreeAttributes>(
            PartyTreeAttributes.PartyId, Page.Request["id"] ?? "");
         // Empty strings stand in for missing id and path parameters, because the ?? operator
         // replaces a null query value.
         dhtmlTreeControl1.UserParams.SetAttribute<PartyTreeAttributes>(
            PartyTreeAttributes.Path, Page.Request["path"] ?? "");
         // The link template points back to this same page, with three placeholders for the id,
         // type and path parameters that CreateChildControls reads.
         dhtmlTreeControl1.UserParams.SetAttribute<PartyTreeAttributes>(
            PartyTreeAttributes.LinkUrl, Page.Request.AppRelativeCurrentExecutionFilePath
                                         + "?id={0}&type={1}&path={2}");

         dhtmlTreeControl1.UserParams.SetAttribute<PartyTreeAttributes>(
            PartyTreeAttributes.ShowPartiesNode, "true");

         // The customization flags pass through bool.ToString, so they arrive as the strings True
         // or False, and each mirrors one public property of this control.
         dhtmlTreeControl1.UserParams.SetAttribute<PartyTreeAttributes>(
            PartyTreeAttributes.ShowSystemAuthorizations, showProfiles.ToString());

         dhtmlTreeControl1.UserParams.SetAttribute<PartyTreeAttributes>(
            PartyTreeAttributes.ShowSystemSysAuths, showSystemProfiles.ToString());

         dhtmlTreeControl1.UserParams.SetAttribute<PartyTreeAttributes>(
            PartyTreeAttributes.CheckPartiesAcl, checkPartiesAcl.ToString());

         // The current node kind is passed along together with the id and path set above.
         dhtmlTreeControl1.UserParams.SetAttribute<PartyTreeAttributes>(
            PartyTreeAttributes.AclTreeNodeType, selectedTreeNodeType.ToString());

         dhtmlTreeControl1.UserParams.SetAttribute<PartyTreeAttributes>(
            PartyTreeAttributes.ShowInternalParties, showInternalParties.ToString());
               
         // Images
         dhtmlTreeControl1.UserParams.SetAttribute<PartyTreeAttributes>(
            PartyTreeAttributes.FolderImg,
            Page.ClientScript.GetWebResourceUrl(typeof(RaltaDor.IceNet.Web.UI.IceNetWebControl), "RaltaDor.IceNet.Web.UI.Images.folder.gif"));         
         // Image URLs point to embedded resources of the IceNet web assembly. User and users share
         // user.gif, group and groups share group.gif, and role and roles share role.png.
         dhtmlTreeControl1.UserParams.SetAttribute<PartyTreeAttributes>(
            PartyTreeAttributes.UserImg,
            Page.ClientScript.GetWebResourceUrl(typeof(RaltaDor.IceNet.Web.UI.IceNetWebControl), "RaltaDor.IceNet.Web.UI.Images.user.gif"));
         dhtmlTreeControl1.UserParams.SetAttribute<PartyTreeAttributes>(
            PartyTreeAttributes.UserInactiveImg,
            Page.ClientScript.GetWebResourceUrl(typeof(RaltaDor.IceNet.Web.UI.IceNetWebControl), "RaltaDor.IceNet.Web.UI.Images.user_inactive.png"));
         dhtmlTreeControl1.UserParams.SetAttribute<PartyTreeAttributes>(
            PartyTreeAttributes.UsersImg,
            Page.ClientScript.GetWebResourceUrl(typeof(RaltaDor.IceNet.Web.UI.IceNetWebControl), "RaltaDor.IceNet.Web.UI.Images.user.gif"));
         dhtmlTreeControl1.UserParams.SetAttribute<PartyTreeAttributes>(
            PartyTreeAttributes.GroupImg,
            Page.ClientScript.GetWebResourceUrl(typeof(RaltaDor.IceNet.Web.UI.IceNetWebControl), "RaltaDor.IceNet.Web.UI.Images.group.gif"));
         dhtmlTreeControl1.UserParams.SetAttribute<PartyTreeAttributes>(
            PartyTreeAttributes.GroupsImg,
            Page.ClientScript.GetWebResourceUrl(typeof(RaltaDor.IceNet.Web.UI.IceNetWebControl), "RaltaDor.IceNet.Web.UI.Images.group.gif"));
         dhtmlTreeControl1.UserParams.SetAttribute<PartyTreeAttributes>(
            PartyTreeAttributes.RoleImg,
            Page.ClientScript.GetWebResourceUrl(typeof(RaltaDor.IceNet.Web.UI.IceNetWebControl), "RaltaDor.IceNet.Web.UI.Images.role.png"));
         dhtmlTreeControl1.UserParams.SetAttribute<PartyTreeAttributes>(
            PartyTreeAttributes.RolesImg,
            Page.ClientScript.GetWebResourceUrl(typeof(RaltaDor.IceNet.Web.UI.IceNetWebControl), "RaltaDor.IceNet.Web.UI.Images.role.png"));
         dhtmlTreeControl1.UserParams.SetAttribute<PartyTreeAttributes>(
            PartyTreeAttributes.SystemAuthorizationImg,
            Page.ClientScript.GetWebResourceUrl(typeof(RaltaDor.IceNet.Web.UI.IceNetWebControl), "RaltaDor.IceNet.Web.UI.Images.systemauthorization.png"));

         // The tree is the only control placed in the left column.
         placeHolderLeft.Controls.Add(dhtmlTreeControl1);
         #endregion

         #region Right Control CHILD FRAME
         // Attribute Modification Control
         switch (selectedTreeNodeType)
         {               
            // Party nodes get the details panel. The inactive flag is offered only when the loaded
            // party is a user, the panel follows readMode, and its save button calls
            // PartyDetailsControl_SubmitButtonClick.
            case AclTreeNodeType.Group:
            case AclTreeNodeType.Role:
            case AclTreeNodeType.User:
               #region Right Control - attributes, groups, profiles

               partyDetailsControl = new PartyDetailsControl();
               partyDetailsControl.Party = selectedParty;
               partyDetailsControl.ShowPassword = false;
               partyDetailsControl.ShowExternalId = true;
               partyDetailsControl.ShowIsInactive = selectedParty is IUser;
               partyDetailsControl.ReadOnly = readMode;
               partyDetailsControl.ButtonCaption = WebTexts.Save;
               partyDetailsControl.ExcludedAttributes.AddRange(this.ExcludedAttributes);
               partyDetailsControl.SubmitButtonClick += new EventHandler(PartyDetailsControl_SubmitButtonClick);
               placeHolderRight.Controls.Add(partyDetailsControl);
               #endregion
               break;
            case AclTreeNodeType.SystemAuthorization:
               #region Right Control - attributes, groups, profiles

               sysAuthDetailsControl = new SysAuthDetailsControl();
               sysAuthDetailsControl.Profile = selectedProfile;
               // Profile details stay read-only unless EnableProfilesEdit is set and the page is
               // also in edit mode; both conditions are needed.
               sysAuthDetailsControl.ReadOnly = !enableProfilesEdit || readMode;
               sysAuthDetailsControl.ButtonCaption = WebTexts.Save;
               sysAuthDetailsControl.ButtonClick += new EventHandler(SysAuthDetailsControl_ButtonClick);               
               placeHolderRight.Controls.Add(sysAuthDetailsControl);
               #endregion
               break;
            // List nodes only show a subtitle here; their listing comes from the parties or
            // sysauth tab content built in CreateTabs.
            case AclTreeNodeType.Parties:
               placeHolderRight.Controls.Add(new IceNetSpan(IceNetTexts.Parties, IceNetStyleClass.SubTitle));
               break;
            case AclTreeNodeType.Roles:
               placeHolderRight.Controls.Add(new IceNetSpan(IceNetTexts.Roles, IceNetStyleClass.SubTitle));
               break;
            case AclTreeNodeType.Groups:
               placeHolderRight.Controls.Add(new IceNetSpan(IceNetTexts.Groups, IceNetStyleClass.SubTitle));
               break;
            case AclTreeNodeType.Users:
               placeHolderRight.Controls.Add(new IceNetSpan(IceNetTexts.Users, IceNetStyleClass.SubTitle));
               break;
            case AclTreeNodeType.SystemAuthorizations:
               placeHolderRight.Controls.Add(new IceNetSpan(IceNetTexts.Profiles, IceNetStyleClass.SubTitle));
               break;
         }
         #endregion

         // Creat tabs for parties
         CreateTabs();

         // Create the actions
         createActionBox();
      }
      
      #region Event handlers

      # region Sys Auth
      /// <summary>
      /// Skips the save when validators failed. The right checked here is SysAuthEditDetails, which
      /// is separate from the SysAuthAdministrate right that allowed edit mode.
      /// </summary>
      void SysAuthDetailsControl_ButtonClick(object sender, EventArgs e)
      {
         if (!Page.IsValid)
            return;

         CheckAuth(AdminActions.SysAuthEditDetails, selectedProfile.Id);

         Repository.ExecuteTransaction(
            new Transactional(this.SysAuthDetailsControl_Edit));

         // Redirecting to the same URL rebuilds the tree, details and tabs from the saved data in
         // a fresh request.
         Page.Response.Redirect(Page.Request.RawUrl);
      }
      #endregion

      # region Party Members (Table) Control

      /// <summary>
      /// Filters a listing in two passes. Example: with ShowInternalParties off and CheckPartiesAcl
      /// on, the names #sys, ops and dev become ops and dev, and then only those passing
      /// PartyShowDetails remain. An empty input comes back empty.
      /// </summary>
      private IParty[] CheckPartyRestrictions(IParty[] parties)
      {
         IParty[] checkedParties = parties;

         // Filter parties
         if (!showInternalParties)
         {
            checkedParties = parties.Where(p => !p.Name.StartsWith("#")).ToArray();
         }

         // Filter for authorized parties
         if (checkPartiesAcl)
         {
            // The ACL pass calls HasAuth once per party, so every listed party also raises the
            // CustomCheckAuth event.
            checkedParties = Array.FindAll<IParty>(checkedParties, HasRightToShowParty);
         }

         return checkedParties;
      }

      /// <summary>
      /// Skips everything when validators failed. Otherwise it checks the edit right on the
      /// selected party before the name checks below.
      /// </summary>
      void PartyDetailsControl_SubmitButtonClick(object sender, EventArgs e)
      {
         if (!Page.IsValid)
            return;
         
         CheckAuth(AdminActions.PartyEditDetails, selectedParty.Id);

         // Both the name typed into the form and the party's current name are tested. This stops
         // both renaming a party to an internal '#' name and editing one that is already internal,
         // while internal parties are hidden.
         if (!showInternalParties && partyDetailsControl.PartyName.StartsWith("#"))
         {
            throw new ApplicationException("Cannot update internal party.");
         }
         if (!showInternalParties && selectedParty.Name.StartsWith("#"))
         {
            throw new ApplicationException("Cannot update internal party.");
         }

         Repository.ExecuteTransaction(
            new Transactional(this.PartyDetailsControl_SaveParty));

         Page.Response.Redirect(Page.Request.RawUrl);
         
      }

      # endregion

      # region Party Delete (Table) Control
      /// <summary>
      /// Handles the ButtonClick event of the PartyDeleteControl control.
      /// </summary>
      /// <param name="sender">The source of the event.</param>
      /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
      void PartyDeleteControl_ButtonClick(object sender, EventArgs e)
      {         
         // No validation or upfront check is made here; the right is checked for each selected
         // party inside PartyDeleteControl_Remove.
         Repository.ExecuteTransaction(
            new Transactional(this.PartyDeleteControl_Remove));

         Page.Response.Redirect(Page.Request.RawUrl);
      }
      # endregion
      
      # endregion
      
      # region Actions Section

      /// <summary>
      /// Creates the actions.
      /// </summary>
      private void createActionBox()
      {
         // Runs after CreateTabs, because the CSV export items for groups and roles depend on
         // selectedTab. Six items per column sets how the box wraps.
         actionBox.Title = WebTexts.Actions;
         actionBox.ItemsPerColumn = 6;

         // Edit Mode
         ActionBoxItem actionBoxItem = null;

         // The edit toggle appears on every node except the SystemAuthorizations list when profile
         // editing is disabled. It flips the edit parameter to 0 or 1 on the current URL.
         if (selectedTreeNodeType != AclTreeNodeType.SystemAuthorizations || enableProfilesEdit)
         {
            if (!readMode)
            {
               actionBoxItem = new ActionBoxItem(
                  WebTexts.EditExit + "...", UrlUtils.GetUrlWithParam(Page.Request, "edit", "0"));
            }
            else
            {
               actionBoxItem = new ActionBoxItem(
                  WebTexts.Edit + "...", UrlUtils.GetUrlWithParam(Page.Request, "edit", "1"));
            }
         }

         if (actionBoxItem != null)
         {
            // The toggle is enabled by the right that matches the loaded item: PartyEditDetails
            // for a party, SysAuthAdministrate for a profile, or write mode when no id was given.
            if ((selectedParty != null) && (!String.IsNullOrEmpty(selectedParty.Id)))
            {
               actionBoxItem.Enabled = HasAuth(AdminActions.PartyEditDetails, selectedParty.Id);
            }
            else if ((selectedProfile != null) && (!String.IsNullOrEmpty(selectedProfile.Id)))
            {
               actionBoxItem.Enabled = HasAuth(AdminActions.SysAuthAdministrate, selectedProfile.Id);
            }
            else
            {
               // Because there is no node's id specified (verify in more detail)
               actionBoxItem.Enabled = party_managment;
            }

            actionBox.Items.Add(actionBoxItem);
         }

         // Create and delete links carry a type parameter. Delete links use the plural list kind,
         // and create links use the kind that is to be created.
         switch (selectedTreeNodeType)
         {
            case AclTreeNodeType.Roles:               
               actionBox.Items.Add(WebTexts.CreateItem(IceNetTexts.Role) + "...", UrlUtils.GetUrlWithParam(
                  PartyCreatePageUrl, "type", selectedTreeNodeType.ToString())).Enabled = party_managment;
               break;
            case AclTreeNodeType.Groups:
               actionBox.Items.Add(WebTexts.CreateItem(IceNetTexts.Group) + "...", UrlUtils.GetUrlWithParam(
                  PartyCreatePageUrl, "type", selectedTreeNodeType.ToString())).Enabled = party_managment;
               break;
            case AclTreeNodeType.Users:
               actionBox.Items.Add(WebTexts.CreateItem(IceNetTexts.User) + "...", UrlUtils.GetUrlWithParam(
                  PartyCreatePageUrl, "type", selectedTreeNodeType.ToString())).Enabled = party_managment;
               actionBox.Items.Add(WebTexts.ExportItem(IceNetTexts.Users) + " (CSV)...", ExportCsv_Click).Enabled = true;
               break;
            case AclTreeNodeType.Role:
               // One PartyEditDetails check on the selected role enables the delete link and all
               // three create links. The CSV export appears only on the two member tabs, and those
               // are exactly the cases ExportCsv_Click handles for a role.
               bool enable = HasAuth(AdminActions.PartyEditDetails, selectedParty.Id);

               actionBox.Items.Add(WebTexts.DeleteItem(IceNetTexts.Role) + "...", UrlUtils.GetUrlWithParam(
                  DeletePartyPageUrl, "type", AclTreeNodeType.Roles.ToString())).Enabled = enable;

               actionBox.Items.Add(WebTexts.CreateItem(IceNetTexts.Group) + "...",
                  UrlUtils.GetUrlWithParam(PartyCreatePageUrl, "type", AclTreeNodeType.Groups.ToString())).Enabled = enable;
               actionBox.Items.Add(WebTexts.CreateItem(IceNetTexts.Role) + "...",
                  UrlUtils.GetUrlWithParam(PartyCreatePageUrl, "type", AclTreeNodeType.Roles.ToString())).Enabled = enable;
               actionBox.Items.Add(WebTexts.CreateItem(IceNetTexts.User) + "...",
                  UrlUtils.GetUrlWithParam(PartyCreatePageUrl, "type", AclTreeNodeType.Users.ToString())).Enabled = enable;
               if (selectedTab == "members" || selectedTab == "members_eff")
               {
                  actionBox.Items.Add(WebTexts.ExportItem(IceNetTexts.Users) + " (CSV)...", ExportCsv_Click).Enabled = true;
               }
               break;
            case AclTreeNodeType.Group:
               // Groups follow the same pattern as roles: one edit right on the group enables the
               // delete link and all three create links.
               bool flag = HasAuth(AdminActions.PartyEditDetails, selectedParty.Id);

               actionBox.Items.Add(WebTexts.DeleteItem(IceNetTexts.Group) + "...",
                  UrlUtils.GetUrlWithParam(DeletePartyPageUrl, "type", AclTreeNodeType.Groups.ToString())).Enabled = flag;

               actionBox.Items.Add(WebTexts.CreateItem(IceNetTexts.Group) + "...",
                  UrlUtils.GetUrlWithParam(PartyCreatePageUrl, "type", AclTreeNodeType.Groups.ToString())).Enabled = flag;
               actionBox.Items.Add(WebTexts.CreateItem(IceNetTexts.Role) + "...",
                  UrlUtils.GetUrlWithParam(PartyCreatePageUrl, "type", AclTreeNodeType.Roles.ToString())).Enabled = flag;
               actionBox.Items.Add(WebTexts.CreateItem(IceNetTexts.User) + "...",
                  UrlUtils.GetUrlWithParam(PartyCreatePageUrl, "type", AclTreeNodeType.Users.ToString())).Enabled = flag;
               if (selectedTab == "members" || selectedTab == "members_eff")
               {
                  actionBox.Items.Add(WebTexts.ExportItem(IceNetTexts.Users) + " (CSV)...", ExportCsv_Click).Enabled = true;
               }
               break;
            // A user node only offers deletion, gated by the edit right on that user.
            case AclTreeNodeType.User:
               bool canEditUser = HasAuth(AdminActions.PartyEditDetails, selectedParty.Id);

               actionBox.Items.Add(WebTexts.DeleteItem(IceNetTexts.User) + "...",
                  UrlUtils.GetUrlWithParam(DeletePartyPageUrl, "type", AclTreeNodeType.Users.ToString())).Enabled = canEditUser;
               break;
            case AclTreeNodeType.Parties:
               actionBox.Items.Add(WebTexts.CreateItem(IceNetTexts.Group) + "...",
                  UrlUtils.GetUrlWithParam(PartyCreatePageUrl, "type", AclTreeNodeType.Groups.ToString())).Enabled = party_managment;
               actionBox.Items.Add(WebTexts.CreateItem(IceNetTexts.Role) + "...",
                  UrlUtils.GetUrlWithParam(PartyCreatePageUrl, "type", AclTreeNodeType.Roles.ToString())).Enabled = party_managment;
               actionBox.Items.Add(WebTexts.CreateItem(IceNetTexts.User) + "...",
                  UrlUtils.GetUrlWithParam(PartyCreatePageUrl, "type", AclTreeNodeType.Users.ToString())).Enabled = party_managment;
               break;
            // Creating a profile is offered only when profile editing is enabled and is enabled by
            // SysAuthCreate; the refresh link points to the current URL.
            case AclTreeNodeType.SystemAuthorizations:
               if (enableProfilesEdit)
               {
                  actionBox.Items.Add(WebTexts.CreateItem(IceNetTexts.Profile) + "...",
                     UrlUtils.GetUrlWithParam(PartyCreatePageUrl, "type", selectedTreeNodeType.ToString())).Enabled = HasAuth(AdminActions.SysAuthCreate, "");
               }
               actionBox.Items.Add(WebTexts.Refresh + "...", Page.Request.RawUrl);
               break;
         }
      }

      /// <summary>
      /// Creates the tabs.
      /// </summary>
      private void CreateTabs()
      {
         // Tabs            
         List<string> tabs = new List<string>();
         // This first pass only collects tab keys in display order so the requested tab can be
         // validated. Its conditions must stay identical to the header pass below, or a tab could
         // be selected without a header or shown without content.
         switch (selectedTreeNodeType)
         {
            case AclTreeNodeType.Group:
               // Attributes                        
               if (selectedPartyObject != null)
               {
                  tabs.Add("attrs");
               }

               // Members
               tabs.AddRange(new string[] { "members", "members_eff", "memberships", "memberships_eff" });

               // Acl
               if (showAclTab)
               {
                  tabs.Add("acl");
               }
               break;
            case AclTreeNodeType.Role:
               // Attributes
               if (selectedPartyObject != null)
               {
                  tabs.Add("attrs");
               }

               // Members
               tabs.AddRange(new string[] { "members", "members_eff", "memberships", "memberships_eff" });

               // Acl
               if (showAclTab)
               {
                  tabs.Add("acl");
               }
               break;
            case AclTreeNodeType.User:
               // Attributes        
               if (showChangePasswordTab && HasAuth(AdminActions.PartyAdministrate, selectedParty.Id))
               {
                  tabs.Add("pass");
               }

               if (selectedPartyObject != null)
               {
                  tabs.Add("attrs");
               }

               // Members
               tabs.AddRange(new string[] { "memberships", "memberships_eff" });

               // Acl
               if (showAclTab)
               {
                  tabs.Add("acl");
               }
               break;
            case AclTreeNodeType.SystemAuthorization:
               if (showAclTab)
               {
                  tabs.Add("acl");
               }
               break;
            case AclTreeNodeType.Groups:
            case AclTreeNodeType.Roles:
            case AclTreeNodeType.Users:
            case AclTreeNodeType.Parties:
               tabs.Add("parties");
               break;
            case AclTreeNodeType.SystemAuthorizations:
               tabs.Add("sysauth");
               break;
         }
         // Defaults to the first key, and a tab parameter wins only if it names a key in the list.
         // Example: a user with the password tab allowed opens on pass, and tab=members is ignored
         // for users because they have no members tab. With an empty list the key is empty and no
         // content is built.
         selectedTab = tabs.Count > 0 ? tabs[0] : "";

         if (!String.IsNullOrEmpty(Page.Request.Params["tab"]) && tabs.Contains(Page.Request.Params["tab"]))
         {
            selectedTab = Page.Request.Params["tab"];
         }

         // Create the tabs
         switch (selectedTreeNodeType)
         {
            // Each header links to the current URL with the tab parameter replaced; the last
            // argument marks the header as active.
            case AclTreeNodeType.Group:
               // Attributes                        
               if (selectedPartyObject != null)
               {
                  tabControl.TabItems.Add(IceNetTexts.Attributes, 
                     UrlUtils.GetUrlWithParam(Page.Request, "tab", "attrs"), selectedTab == "attrs");
               }

               // Members
               tabControl.TabItems.Add(IceNetTexts.Members, 
                  UrlUtils.GetUrlWithParam(Page.Request, "tab", "members"), selectedTab == "members");
               tabControl.TabItems.Add(SR.UserManagement_EffectiveMembers,
                  UrlUtils.GetUrlWithParam(Page.Request, "tab", "members_eff"), selectedTab == "members_eff");
               tabControl.TabItems.Add(IceNetTexts.Memberships, 
                  UrlUtils.GetUrlWithParam(Page.Request, "tab", "memberships"), selectedTab == "memberships");
               tabControl.TabItems.Add(SR.UserManagement_EffectiveMemberships, 
                  UrlUtils.GetUrlWithParam(Page.Request, "tab", "memberships_eff"), selectedTab == "memberships_eff");

               // Acl
               if (showAclTab)
               {
                  tabControl.TabItems.Add(IceNetTexts.Permissions,
                     UrlUtils.GetUrlWithParam(Page.Request, "tab", "acl"), selectedTab == "acl");
               }
               break;
            case AclTreeNodeType.Role:
               // Attributes                        
               if (selectedPartyObject != null)
               {
                  tabControl.TabItems.Add(IceNetTexts.Attributes,
                     UrlUtils.GetUrlWithParam(Page.Request, "tab", "attrs"), selectedTab == "attrs");
               }

               // Members
               tabControl.TabItems.Add(IceNetTexts.Members, 
                  UrlUtils.GetUrlWithParam(Page.Request, "tab", "members"), selectedTab == "members");
               tabControl.TabItems.Add(SR.UserManagement_EffectiveMembers, 
                  UrlUtils.GetUrlWithParam(Page.Request, "tab", "members_eff"), selectedTab == "members_eff");
               tabControl.TabItems.Add(IceNetTexts.Memberships,
                  UrlUtils.GetUrlWithParam(Page.Request, "tab", "memberships"), selectedTab == "memberships");
               tabControl.TabItems.Add(SR.UserManagement_EffectiveMemberships,
                  UrlUtils.GetUrlWithParam(Page.Request, "tab", "memberships_eff"), selectedTab == "memberships_eff");

               // Acl
               if (showAclTab)
               {
                  tabControl.TabItems.Add(IceNetTexts.Permissions,
                     UrlUtils.GetUrlWithParam(Page.Request, "tab", "acl"), selectedTab == "acl");
               }
               break;
            case AclTreeNodeType.User:                
               // Change Password
               if (showChangePasswordTab && HasAuth(AdminActions.PartyAdministrate, selectedParty.Id))
               {
                  tabControl.TabItems.Add(SR.UserManagement_ChangePassword,
                     UrlUtils.GetUrlWithParam(Page.Request, "tab", "pass"), selectedTab == "pass");
               }

               // Attributes
               if (selectedPartyObject != null)
               {
                  tabControl.TabItems.Add(IceNetTexts.Attributes,
                     UrlUtils.GetUrlWithParam(Page.Request, "tab", "attrs"), selectedTab == "attrs");
               }

               // Memberships
               tabControl.TabItems.Add(IceNetTexts.Memberships, 
                  UrlUtils.GetUrlWithParam(Page.Request, "tab", "memberships"), selectedTab == "memberships");
               tabControl.TabItems.Add(SR.UserManagement_EffectiveMemberships, 
                  UrlUtils.GetUrlWithParam(Page.Request, "tab", "memberships_eff"), selectedTab == "memberships_eff");

               // Acl
               if (showAclTab)
               {
                  tabControl.TabItems.Add(IceNetTexts.Permissions,
                     UrlUtils.GetUrlWithParam(Page.Request, "tab", "acl"), selectedTab == "acl");
               }
               break;
            case AclTreeNodeType.SystemAuthorization:
               // Acl
               if (showAclTab)
               {
                  tabControl.TabItems.Add(IceNetTexts.Permissions,
                     UrlUtils.GetUrlWithParam(Page.Request, "tab", "acl"), selectedTab == "acl");
               }
               break;
            case AclTreeNodeType.SystemAuthorizations:
               // List nodes have a single tab, so its header is always active.
               tabControl.TabItems.Add(IceNetTexts.Profiles,
                  UrlUtils.GetUrlWithParam(Page.Request, "tab", "sysauth"), true);
               break;
            case AclTreeNodeType.Parties:
               tabControl.TabItems.Add(IceNetTexts.Parties,
                  UrlUtils.GetUrlWithParam(Page.Request, "tab", "parties"), true);
               break;
            case AclTreeNodeType.Roles:
               tabControl.TabItems.Add(IceNetTexts.Roles,
                  UrlUtils.GetUrlWithParam(Page.Request, "tab", "parties"), true);
               break;
            case AclTreeNodeType.Groups:
               tabControl.TabItems.Add(IceNetTexts.Groups,
                  UrlUtils.GetUrlWithParam(Page.Request, "tab", "parties"), true);
               break;
            case AclTreeNodeType.Users:
               tabControl.TabItems.Add(IceNetTexts.Users,
                  UrlUtils.GetUrlWithParam(Page.Request, "tab", "parties"), true);
               break;
         }

         // Only the active tab's content is built, so the controls that belong to other tabs stay
         // null during this request.
         switch (selectedTab)
         {
            #region Attributes, memberships

            case "attrs":
               // A new instance replaces any one created through the ObjectAttributesControl
               // property. On top of the caller's exclusions, PasswordHistory is hidden and three
               // logon-related attributes are read-only.
               attrsControl = new ObjectAttributesControl();
               attrsControl.Width = Unit.Percentage(100);
               attrsControl.Object = selectedPartyObject;
               attrsControl.DisplayUnit = true;
               attrsControl.ReadOnly = readMode;
               attrsControl.ShowBulkAttrsAsMultiline = true;

               attrsControl.ExcludedAttributes.AddRange(this.ExcludedAttributes);
               attrsControl.ExcludedAttributes.Add(
                  new AttrDefSpec("IceNet.UserManagement.User", "PasswordHistory"));
               attrsControl.ReadOnlyAttributes.Add(
                  new AttrDefSpec("IceNet.UserManagement.User", "FailedLogonAttempts"));
               attrsControl.ReadOnlyAttributes.Add(
                  new AttrDefSpec("IceNet.UserManagement.User", "LastLogonAttempt"));
               attrsControl.ReadOnlyAttributes.Add(
                  new AttrDefSpec("IceNet.UserManagement.User", "LastPasswordUpdate"));

               attrsControl.SubmitClicked += new EventHandler(attrsControl_SumbitClicked);
               // Attaches an e-mail address check to attrsControl for the EmailAddress attribute,
               // using the message from SR.
               EmailValidatorExtender emailValidator = new EmailValidatorExtender(
                  attrsControl, new AttrDefSpec(
                     "IceNet.UserManagement.User", "EmailAddress"),
                  SR.UserManagement_InvalidEmailAddress);
               tabControl.ContentControls.Add(attrsControl);
               break;

            #endregion
            #region Password

            case "pass":               
               // Same condition as in the key list and headers, checked again before the password
               // control is created for the selected user.
               if (showChangePasswordTab && HasAuth(AdminActions.PartyAdministrate, selectedParty.Id))
               {
                  PasswordControl passwordControl = new PasswordControl();
                  passwordControl.PartyId = selectedParty.Id;
                  passwordControl.GiveCurrentPassword = false;
                  passwordControl.AllowToggleExistingUserExternalAuthentication = true;
                  passwordControl.Width = Unit.Percentage(100);
                  tabControl.ContentControls.Add(passwordControl);
               }
               break;

            #endregion

            #region System Authorizations

            case "sysauth":
               // Prvni tabulka (dole delete tlacitko)
               sysAuthsControl_Delete = new SysAuthsControl();
               // Profile listing follows ShowSystemProfiles and readMode, and its links reopen
               // this page as a SystemAuthorization node.
               sysAuthsControl_Delete.ShowSystemProfiles = showSystemProfiles;
               sysAuthsControl_Delete.ButtonCaption = WebTexts.Delete;
               sysAuthsControl_Delete.ReadOnly = readMode;
               // This one is only for edit
               sysAuthsControl_Delete.SysAuthUrl = UrlUtils.GetUrlWithParam(
                  Page.Request, "type", AclTreeNodeType.SystemAuthorization.ToString());
               // The delete handler is attached only with write mode, so without it the button
               // raises nothing here.
               if (party_managment)
               {
                  sysAuthsControl_Delete.ButtonClick += new EventHandler(sysAuthsControl_Delete_ButtonClick);
               }
               tabControl.ContentControls.Add(sysAuthsControl_Delete);
               break;
            
            #endregion

            #region Parties tables (parties/roles/groups/users)

            case "parties":
               // Starts as an empty array, and the node kind picks which repository list replaces
               // it. The result then passes through CheckPartyRestrictions.
               IParty[] parties = new IParty[0];

               if (selectedTreeNodeType == AclTreeNodeType.Parties)
               {
                  parties = Repository.GetParties();
               }
               else if (selectedTreeNodeType == AclTreeNodeType.Users)
               {
                  parties = (IUser[])Repository.GetUsers();
               }
               else if (selectedTreeNodeType == AclTreeNodeType.Roles)
               {
                  parties = (IRole[])Repository.GetRoles();
               }
               else if (selectedTreeNodeType == AclTreeNodeType.Groups)
               {
                  parties = (IGroup[])Repository.GetGroups();
               }

               // The list's delete button calls PartyDeleteControl_ButtonClick, and the inactive
               // column is shown only on the Users list.
               partyRecordsControl_Delete = new PartyRecordsControl(CheckPartyRestrictions(parties));
               partyRecordsControl_Delete.ReadOnly = readMode;
               partyRecordsControl_Delete.ShowIsInactive = selectedTreeNodeType == AclTreeNodeType.Users;
               partyRecordsControl_Delete.ButtonCaption = WebTexts.Delete;
               partyRecordsControl_Delete.ButtonClick += new EventHandler(PartyDeleteControl_ButtonClick);
               partyRecordsControl_Delete.PartyUrl = Page.Request.RawUrl;
               tabControl.ContentControls.Add(partyRecordsControl_Delete);
               break;

            #endregion
            #region Members

            case "members":
               #region Current party components (membership)

               // An outer table is opened as a literal, and both record controls have TableTag
               // off. The current members and the add candidates therefore render as rows of one
               // table, which the closing literal ends.
               tabControl.ContentControls.Add(new LiteralControl("<table class=\"ice_datatable\" cellspacing=\"0\" cellpadding=\"3\" border=\"0\" style=\"width:100%;border-collapse:collapse;\">"));

               # region Current party components (delete)

               // The cast to ITeam holds because only Group and Role nodes list the members tab.
               IParty[] members = ((ITeam)selectedParty).GetMembers();

               // Prvni tabulka (dole delete tlacitko)                  
               partyRecordsControl_DeleteFromTable = new PartyRecordsControl(CheckPartyRestrictions(members));
               partyRecordsControl_DeleteFromTable.ButtonClick += new EventHandler(
                  PartyDeleteFromTableControl_ButtonClick);
               partyRecordsControl_DeleteFromTable.ButtonCaption = WebTexts.Remove;
               partyRecordsControl_DeleteFromTable.ReadOnly = readMode;
               partyRecordsControl_DeleteFromTable.PartyUrl = Page.Request.RawUrl;
               partyRecordsControl_DeleteFromTable.TableTag = false;

               tabControl.ContentControls.Add(partyRecordsControl_DeleteFromTable);
               #endregion

               #region PartyDetailsControl
               // Druha (dole add tlatitko)
               if (!readMode)
               {
                  tabControl.ContentControls.Add(new LiteralControl("<p/>"));

                  TableRow trNewElement = new TableRow();
                  TableCell tdNewElement = new TableCell();
                  // This branch runs only when readMode is false, so each spacer and title cell
                  // here spans 4 columns.
                  tdNewElement.ColumnSpan = 3;
                  if (!readMode)
                  {
                     tdNewElement.ColumnSpan += 1; // For add node in tree control
                  }
                  trNewElement.Controls.Add(tdNewElement);
                  tabControl.ContentControls.Add(trNewElement);

                  trNewElement = new TableRow();
                  tdNewElement = new TableCell();
                  tdNewElement.ColumnSpan = 3;
                  if (!readMode)
                  {
                     tdNewElement.ColumnSpan += 1; // For add node in tree control
                  }
                  tdNewElement.Text = SR.UserManagement_AllParties;
                  tdNewElement.CssClass = "ice_text_title";
                  trNewElement.Controls.Add(tdNewElement);
                  tabControl.ContentControls.Add(trNewElement);

                  IParty[] allParties = this.Repository.GetParties();
                  // Candidates exclude every party the selected one belongs to, directly or
                  // through other teams, as well as the party itself and its current direct
                  // members. Example: with group A inside group B and A selected, B is not offered
                  // as a member of A.
                  List<string> selectedPartiesIds = CollectionUtils.Convert<IParty, string, List<string>>(DatabaseUtils.GetAllMemberships(selectedParty), new List<string>(), delegate(IParty p) { return p.Id; });
                  allParties = CollectionUtils.Filter<IParty, List<IParty>>(allParties, new List<IParty>(), delegate(IParty p) { return !selectedPartiesIds.Contains(p.Id) && p.Id != selectedParty.Id && Array.FindIndex<IParty>(members, delegate(IParty party) { return party.Id == p.Id; }) < 0; }).ToArray();

                  partyRecordsControl_Add = new PartyRecordsControl(CheckPartyRestrictions(allParties));
                  partyRecordsControl_Add.ButtonClick += new EventHandler(PartyAddToTableControl_ButtonClick);
                  partyRecordsControl_Add.ButtonCaption = WebTexts.AddItem(IceNetTexts.Member);
                  partyRecordsControl_Add.ReadOnly = readMode;
                  partyRecordsControl_Add.PartyUrl = Page.Request.RawUrl;
                  partyRecordsControl_Add.TableTag = false;

                  tabControl.ContentControls.Add(partyRecordsControl_Add);
               }
               #endregion

               tabControl.ContentControls.Add(new LiteralControl("</table>"));

               #endregion

               break;

            #endregion
            #region Members Effective

            case "members_eff":
               // The effective member list comes from DatabaseUtils.GetAllUsers for the team. It
               // is always read-only and has no button handler.
               IUser[] efffectiveAssociatedUsers = DatabaseUtils.GetAllUsers((ITeam)selectedParty).ToArray();
               IParty[] flattenParties = efffectiveAssociatedUsers;
               partyRecordsControl_Flatten = new PartyRecordsControl(CheckPartyRestrictions(flattenParties));
               partyRecordsControl_Flatten.ReadOnly = true;
               partyRecordsControl_Flatten.PartyUrl = Page.Request.RawUrl;
               tabControl.ContentControls.Add(partyRecordsControl_Flatten);
               
               break;

            #endregion
            #region Memberships

            case "memberships":
               {
                  #region Memberships (all)

                  tabControl.ContentControls.Add(new LiteralControl("<table class=\"ice_datatable\" cellspacing=\"0\" cellpadding=\"3\" border=\"0\" style=\"width:100%;border-collapse:collapse;\">"));
                  # region Memberships (delete)

                  // Here partyRecordsControl_Flatten holds the removable direct memberships;
                  // PartyDeleteAsMembershipFromTable reads its selection later.
                  IParty[] associatedMemberships = selectedParty.GetMemberships();

                  // Prvni tabulka (dole delete tlacitko)                  
                  partyRecordsControl_Flatten = new PartyRecordsControl(CheckPartyRestrictions(associatedMemberships));
                  partyRecordsControl_Flatten.ButtonClick += new EventHandler(PartyDeleteAsMembershipFromTableControl_ButtonClick);
                  partyRecordsControl_Flatten.ButtonCaption = WebTexts.Remove;
                  partyRecordsControl_Flatten.ReadOnly = readMode;
                  partyRecordsControl_Flatten.PartyUrl = Page.Request.RawUrl;
                  partyRecordsControl_Flatten.TableTag = false;

                  tabControl.ContentControls.Add(partyRecordsControl_Flatten);
                  #endregion

                  #region PartyDetailsControl
                  // Druha (dole add tlatitko)
                  if (!readMode)
                  {
                     tabControl.ContentControls.Add(new LiteralControl("<p/>"));

                     TableRow trNewElement = new TableRow();
                     TableCell tdNewElement = new TableCell();
                     tdNewElement.ColumnSpan = 3;
                     if (!readMode)
                     {
                        tdNewElement.ColumnSpan += 1; // For add node in tree control
                     }
                     trNewElement.Controls.Add(tdNewElement);
                     tabControl.ContentControls.Add(trNewElement);

                     trNewElement = new TableRow(); 
                     tdNewElement = new TableCell();
                     tdNewElement.ColumnSpan = 3;
                     if (!readMode)
                     {
                        tdNewElement.ColumnSpan += 1; // For add node in tree control
                     }
                     tdNewElement.Text = SR.UserManagement_AllParties;
                     tdNewElement.CssClass = "ice_text_title";
                     trNewElement.Controls.Add(tdNewElement);
                     tabControl.ContentControls.Add(trNewElement);

                     IParty[] allParties = this.Repository.GetParties();
                     // Offered parties exclude all members of the selected party when it is a
                     // team, the party itself, the teams it already belongs to directly, and any
                     // party named Everyone. Only ITeam parties pass, which
                     // PartyAddAsMembershipToTable relies on when it casts each selection.
                     List<string> selectedMembersIds = 
                        selectedParty is ITeam ? 
                        CollectionUtils.Convert<IParty, string, List<string>>(
                           DatabaseUtils.GetAllMembers((ITeam)selectedParty), 
                           new List<string>(), delegate(IParty p) { return p.Id; }) : 
                        new List<string>();
                     allParties = CollectionUtils.Filter<IParty, List<IParty>>(
                        allParties,
                        new List<IParty>(),
                        delegate(IParty p) { return
                           p is ITeam &&
                           p.Name != "Everyone" &&
                           !selectedMembersIds.Contains(p.Id) && p.Id != selectedParty.Id && 
                           Array.FindIndex<IParty>(associatedMemberships, delegate(IParty party) { return party.Id == p.Id; }) < 0; }).ToArray();

                     partyRecordsControl_Add = new PartyRecordsControl(CheckPartyRestrictions(allParties));
                     partyRecordsControl_Add.ButtonClick += new EventHandler(PartyAddAsMembershipToTableControl_ButtonClick);
                     partyRecordsControl_Add.ButtonCaption = WebTexts.AddItem(IceNetTexts.Member);
                     partyRecordsControl_Add.ReadOnly = readMode;
                     partyRecordsControl_Add.PartyUrl = Page.Request.RawUrl;
                     partyRecordsControl_Add.TableTag = false;

                     tabControl.ContentControls.Add(partyRecordsControl_Add);
                  }
                  #endregion

                  tabControl.ContentControls.Add(new LiteralControl("</table>"));

                  #endregion

               }
               break;
            #endregion
            #region Members Effective

            case "memberships_eff":
               // Lists every membership returned by DatabaseUtils.GetAllMemberships, read-only and
               // without a button handler.
               IParty[] fflattenParties = DatabaseUtils.GetAllMemberships(selectedParty).ToArray();
               partyRecordsControl_Flatten = new PartyRecordsControl(CheckPartyRestrictions(fflattenParties));
               partyRecordsControl_Flatten.ReadOnly = true;
               partyRecordsControl_Flatten.PartyUrl = Page.Request.RawUrl;
               tabControl.ContentControls.Add(partyRecordsControl_Flatten);
               break;

            #endregion

            #region Permissions

            case "acl":
               // For a profile the raw id parameter is passed; for a party it is the loaded
               // party's Id.
               if (selectedTreeNodeType == AclTreeNodeType.SystemAuthorization)
               {
                  aclControl = new AclControl(AuthorizedItemType.Profile, Page.Request["id"]);
               }
               else
               {
                  aclControl = new AclControl(AuthorizedItemType.Party, selectedParty.Id);
               }

               aclControl.RemoveClick += new EventHandler(aclControl_RemoveClick);
               aclControl.AddClick += new EventHandler(aclControl_AddClick);
               // The editor starts read-only and is unlocked below only in edit mode with the
               // administrate right on the loaded party or profile.
               aclControl.ReadOnly = true;
               aclControl.Width = Unit.Percentage(100);
               // Passes the listing options on so the ACL editor filters parties the same way as
               // this page.
               aclControl.CheckPartiesAcl = this.checkPartiesAcl;
               aclControl.ShowInternalParties = this.showInternalParties;

               if (!readMode)
               {
                  if (((selectedParty != null) && (selectedParty.Id != null) && (HasAuth(AdminActions.PartyAdministrate, selectedParty.Id))) ||
                      ((selectedProfile != null) && (selectedProfile.Id != null) && (HasAuth(AdminActions.SysAuthAdministrate, selectedProfile.Id))))
                  {
                     aclControl.ReadOnly = false;
                  }
               }

               tabControl.ContentControls.Add(aclControl);
               break;
            #endregion
         }
      }
      # endregion

      #region User Interface control events
      # region Attributes Control

      /// <summary>
      /// Handles the SubmitClicked event of the attrsControl control.
      /// </summary>
      /// <param name="sender">The source of the event.</param>
      /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
      void attrsControl_SumbitClicked(object sender, EventArgs e)
      {
         // Skips the save when validators failed, then requires the edit right on the party that
         // owns the attributes.
         if (!Page.IsValid)
            return;

         CheckAuth(AdminActions.PartyEditDetails, selectedParty.Id);

         Repository.ExecuteTransaction(
            new Transactional(this.attrsControl_SaveAttrs));

         Page.Response.Redirect(Page.Request.RawUrl);
      }
      # endregion

      # region Sys Auths Control
      /// <summary>
      /// Handles the ButtonClick event of the sysAuthsControl_Delete control.
      /// </summary>
      /// <param name="sender">The source of the event.</param>
      /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
      void sysAuthsControl_Delete_ButtonClick(object sender, EventArgs e)
      {
         // Requires write mode again at click time; each selected profile is checked again inside
         // sysAuthsControl_Delete_Remove.
         CheckAuth(AdminActions.UserManagmentWriteMode, "");
         Repository.ExecuteTransaction(
            new Transactional(this.sysAuthsControl_Delete_Remove));

         Page.Response.Redirect(Page.Request.RawUrl);
      }
      # endregion

      # region Party Members (Table) Control

      /// <summary>
      /// Handles the ButtonClick event of the partyRecordsControl_Add control on the members tab.
      /// </summary>
      /// <param name="sender">The source of the event.</param>
      /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
      void PartyAddToTableControl_ButtonClick(object sender, EventArgs e)
      {
         if (!Page.IsValid)
            return;

         // Adding members needs the edit right on the team whose member list is shown.
         CheckAuth(AdminActions.PartyEditDetails, selectedParty.Id);

         Repository.ExecuteTransaction(
            new Transactional(this.PartyAddToTable));

         Page.Response.Redirect(Page.Request.RawUrl);
      }

      /// <summary>
      /// Handles the ButtonClick event of the partyRecordsControl_DeleteFromTable control.
      /// </summary>
      /// <param name="sender">The source of the event.</param>
      /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
      void PartyDeleteFromTableControl_ButtonClick(object sender, EventArgs e)
      {
         // Removing members needs the same edit right on the team as adding them.
         CheckAuth(AdminActions.PartyEditDetails, selectedParty.Id);
         
         Repository.ExecuteTransaction(
            new Transactional(this.PartyDeleteFromTable));

         Page.Response.Redirect(Page.Request.RawUrl);
      }

      /// <summary>
      /// Handles the ButtonClick event of the partyRecordsControl_Add control on the memberships tab.
      /// </summary>
      /// <param name="sender">The source of the event.</param>
      /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
      void PartyAddAsMembershipToTableControl_ButtonClick(object sender, EventArgs e)
      {
         if (!Page.IsValid)
            return;

         // The edit right is checked on the selected party, not on the teams it joins.
         CheckAuth(AdminActions.PartyEditDetails, selectedParty.Id);

         Repository.ExecuteTransaction(
            new Transactional(this.PartyAddAsMembershipToTable));

         Page.Response.Redirect(Page.Request.RawUrl);
      }

      /// <summary>
      /// Handles the ButtonClick event of the partyRecordsControl_Flatten control on the memberships tab.
      /// </summary>
      /// <param name="sender">The source of the event.</param>
      /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
      void PartyDeleteAsMembershipFromTableControl_ButtonClick(object sender, EventArgs e)
      {
         CheckAuth(AdminActions.PartyEditDetails, selectedParty.Id);

         Repository.ExecuteTransaction(
            new Transactional(this.PartyDeleteAsMembershipFromTable));

         Page.Response.Redirect(Page.Request.RawUrl);
      }
      # endregion 
                  
      # region Acl

      /// <summary>
      /// The right depends on the node: SysAuthAdministrate for a profile and PartyAdministrate for
      /// a party, which are the same rights that unlocked the ACL editor.
      /// </summary>
      void aclControl_AddClick(object sender, EventArgs e)
      {
         if (selectedTreeNodeType == AclTreeNodeType.SystemAuthorization)
         {
            CheckAuth(AdminActions.SysAuthAdministrate, selectedProfile.Id);
         }
         else
         {
            CheckAuth(AdminActions.PartyAdministrate, selectedParty.Id);
         }

         Repository.ExecuteTransaction(
            new Transactional(this.aclControl_AddAcl));

         Page.Response.Redirect(Page.Request.RawUrl);
      }

      /// <summary>
      /// Mirrors the add handler: same right per node kind, then the removal in a transaction and a
      /// reload.
      /// </summary>
      void aclControl_RemoveClick(object sender, EventArgs e)
      {
         if (selectedTreeNodeType == AclTreeNodeType.SystemAuthorization)
         {
            CheckAuth(AdminActions.SysAuthAdministrate, selectedProfile.Id);
         }
         else
         {
            CheckAuth(AdminActions.PartyAdministrate, selectedParty.Id);
         }

         Repository.ExecuteTransaction(
            new Transactional(this.aclControl_RemoveAcl));

         Page.Response.Redirect(Page.Request.RawUrl);
      }

      # endregion

      #endregion

      #endregion

      #region Export
      /// <summary>
      /// Writes users as a CSV attachment and ends the response. For groups and roles the rows are
      /// the team's users; for every other node all users are written.
      /// </summary>
      public void ExportCsv_Click(object sender, EventArgs e)
      {
         string objName = "IceNet.User.";
         // Whether the current culture's list separator is a semicolon is passed to the CSV writer
         // as a flag.
         bool isEuroSepCorrected = 
            System.Globalization.CultureInfo.CurrentCulture.TextInfo.ListSeparator == ";";
         string ret = "";
         if (selectedTreeNodeType == AclTreeNodeType.Group ||
            selectedTreeNodeType == AclTreeNodeType.Role)
         {
            IUser[] users = null;
            // On the effective tab the export includes users reached through nested teams;
            // otherwise it includes only direct members, with non-user members such as groups
            // filtered out.
            if (selectedTab == "members_eff")
            {
               users = DatabaseUtils.GetAllUsers((ITeam)selectedParty).Cast<IUser>().ToArray();
            }
            else
            {
               users = ((ITeam)selectedParty).GetMembers().Where(p => (p is IUser)).Cast<IUser>().ToArray();
            }
            ret = UserManagementUtils.WriteUsersToCsvTable(Repository, users, objName, isEuroSepCorrected);
         }
         else
         {
            ret = UserManagementUtils.WriteUsersToCsvTable(Repository, objName, isEuroSepCorrected);
         }

         // Clear the response stream
         Page.Response.Clear();

         // Add header for this file
         Page.Response.AddHeader("Content-Disposition",
            HttpUtils.GetContentDispositionHeaderValue("attachment", "users.csv"));         

         // Additional settings for this stream
         Page.Response.ContentType = "text/comma-separated-values";

         // Write the CSV content into the response stream
         using (StreamWriter sw = new StreamWriter(Page.Response.OutputStream, new UTF8Encoding(true)))
         {
            // The writer uses UTF8Encoding(true), so a byte order mark precedes the text.
            // Disposing it at the end of the using block closes the output stream, and
            // Response.End then stops the page from adding its own markup.
            sw.Write(ret);               
         }

         // End the response
         Page.Response.End();                          
      }
      #endregion

      #region Event Helper Methods

      /// <summary>
      /// Checks a user authorization.
      /// Invokes CustomCheckAuth event handler and if custom methods
      /// did not handled the authorization checks uses a CheckAuthUtils 
      /// helper class.
      /// </summary>
      /// <param name="action">Check action.</param>
      /// <param name="relatedId">Check relatedId.</param>
      public void CheckAuth(AdminActions action, string relatedId)
      {
         // A CustomCheckAuth handler can deny access by throwing, or clear CheckDefaultAuth to
         // skip the built-in check. CheckAuthUtils runs only while args.CheckDefaultAuth is still
         // true after the handlers. Denial is always signalled by an exception, and HasAuth
         // depends on that.
         CheckAuthEventEventArgs args = new CheckAuthEventEventArgs(action, relatedId);

         // Invoke custom checking event
         if (CustomCheckAuth != null)
         {
            CustomCheckAuth(this, args);
         }

         if (args.CheckDefaultAuth)
         {
            CheckAuthUtils.CheckAuth(this, action, relatedId);
         }
      }

      /// <summary>
      /// Checks a user authorization.
      /// Invokes CustomCheckAuth event handler and if custom methods
      /// did not handled the authorization checks uses a CheckAuthUtils 
      /// helper class.
      /// </summary>
      /// <param name="action">Check action.</param>
      /// <param name="relatedId">Check relatedId.</param>
      public bool HasAuth(AdminActions action, string relatedId)
      {
         // Any exception from CheckAuth yields false, including one a custom handler throws for an
         // unrelated reason; true means every check returned normally.
         bool hasAuth = true;
         try
         {
            CheckAuth(action, relatedId);
         }
         catch
         {
            hasAuth = false;
         }

         return hasAuth;
      }

      #endregion         

      #region Code Behind Methods

      /// <summary>
      /// Gets object by party (if object does not exist and <paramref name="createIfMissing"/>
      /// is set, the object is created in business space).
      /// </summary>
      /// <param name="party">The party.</param>
      /// <param name="createIfMissing">Whether a missing user object should be created.</param>
      /// <returns>Object instance recognized by passed party.</returns>
      private IObject GetPartyObject(IParty party, bool createIfMissing)
      {
         // A ResolvePartyObject subscriber fully decides the result, and createIfMissing is not
         // applied to it. Without a subscriber, only users are resolved, by party name, and
         // created on demand when allowed; every other party kind gets null.
         IObject partyObject = null;

         if (ResolvePartyObject != null)
         {
            ResolvePartyObjectEventArgs args = new ResolvePartyObjectEventArgs(party);
            ResolvePartyObject(this, args);
            partyObject = args.PartyObject;
         }
         else if (party is IUser)
         {
            BusinessObjects.IUser userObject;
            UserManagementUtils.TryGetUserObject(Repository, party.Name, out userObject);

            if (userObject == null && createIfMissing)
            {
               userObject = UserManagementUtils.CreateUserObject(Repository, (IUser)party);
            }

            partyObject = userObject;
         }

         return partyObject;
      }

      /// <summary>
      /// Gets the object of the selected party and creates it in business space
      /// when it does not exist.
      /// </summary>
      private void CreatePartyObject()
      {
         // Wrapped as a Transactional so that the creation inside GetPartyObject runs within
         // Repository.ExecuteTransaction.
         selectedPartyObject = GetPartyObject(selectedParty, true);
      }

      /// <summary>
      /// Saves the new sys auth records.
      /// </summary>
      private void SysAuthDetailsControl_Edit()
      {
         // Copies the name and description typed into the profile details panel onto the loaded
         // profile.
         selectedProfile.Name = sysAuthDetailsControl.ProfileName;
         selectedProfile.Description = sysAuthDetailsControl.ProfileDescription;
      }

      private bool HasRightToShowParty(IParty party)
      {
         // Used as the Array.FindAll predicate in CheckPartyRestrictions.
         return HasAuth(AdminActions.PartyShowDetails, party.Id);
      }
      /// <summary>
      /// Saves a edited party details.
      /// </summary>
      private void PartyDetailsControl_SaveParty()
      {
         // Update information in object modul
         if (selectedPartyObject != null)
         {
            // The linked object follows a rename only when the name actually changes.
            if (selectedParty.Name != partyDetailsControl.PartyName)
            {
               selectedPartyObject.Name = partyDetailsControl.PartyName;
               // The old key is built before selectedParty.Name is overwritten below, and it is
               // swapped only if the object has it. Example: renaming alpha to beta replaces
               // IceNet.User.alpha with IceNet.User.beta.
               string def = "IceNet.User." + selectedParty.Name;
               string[] keys = selectedPartyObject.GetKeys();
               if (keys != null && keys.Contains(def))
               {
                  selectedPartyObject.DeleteKey(def);
                  selectedPartyObject.AddKey("IceNet.User." + selectedPartyObject.Name);
               }
            }
         }
         // Update Party
         selectedParty.Name = partyDetailsControl.PartyName;
         selectedParty.Description = partyDetailsControl.PartyDescription;
         selectedParty.ExternalId = partyDetailsControl.PartyExternalId;
         // The inactive flag is written only when the panel showed it, which is only for users.
         if (partyDetailsControl.ShowIsInactive)
         {
            selectedParty.IsInactive = partyDetailsControl.PartyIsInactive;
         }
      }

      /// <summary>
      /// Removes a parties from table.
      /// </summary>
      private void PartyDeleteControl_Remove()
      {
         // Each selected party is checked for PartyAdministrate inside the transaction delegate,
         // so a denial throws out of it partway through the selection.
         foreach (IParty party in partyRecordsControl_Delete.GetSelectedParites())
         {
            CheckAuth(AdminActions.PartyAdministrate, party.Id);

            // The object is resolved before the party is deleted, because the lookup needs the
            // party record, and it is destroyed afterwards if one existed.
            IObject partyObject = GetPartyObject(Repository.GetPartyById(party.Id), false);
            Repository.Database.PartyDelete(party.Id);
            if (partyObject != null)
               partyObject.Destroy();
         }
      }

      /// <summary>
      /// Saves the edited attributes.
      /// </summary>
      private void attrsControl_SaveAttrs()
      {
         // Saves the attribute values entered in the attributes tab, then handles the party
         // record's description.
         attrsControl.Save();

         if (!DatabaseUtils.IsBuiltInPartyName(PartyRecord.Name))
         {
            PartyRecord.Description = PartyRecord.Description;
         }
      }

      /// <summary>
      /// Removes a profiles from table.
      /// </summary>
      private void sysAuthsControl_Delete_Remove()
      {
         // Each selected profile needs SysAuthAdministrate before it is destroyed.
         foreach (IProfile profile in sysAuthsControl_Delete.GetSelectedSysAuths())
         {
            CheckAuth(AdminActions.SysAuthAdministrate, profile.Id);

            profile.Destroy();
         }
      }

      /// <summary>
      /// Adds a new member of party in the notice table.
      /// </summary>
      private void PartyAddToTable()
      {
         // Add party
         ITeam team = (ITeam)selectedParty;
         List<IParty> parties = partyRecordsControl_Add.GetSelectedParites();

         // Current member ids are collected first so that selections which are already members are
         // skipped instead of added twice.
         IParty[] associatedParties = team.GetMembers();
         List<string> associatedPartyIds = new List<string>();
         foreach (IParty party in associatedParties)
         {
            associatedPartyIds.Add(party.Id);
         }

         foreach (IParty party in parties)
         {
            // Add only nonassociated party
            if (!associatedPartyIds.Contains(party.Id))
            {
               team.AddMember(party);
            }
         }
         // Licensing is checked once after all additions, within the same transaction.
         LicensingUtils.CheckFeatureLicensing(Repository);
      }

      /// <summary>
      /// Removes a member from party in the notice table.
      /// </summary>
      private void PartyDeleteFromTable()
      {
         ITeam team = (ITeam)selectedParty;
         foreach (IParty party in partyRecordsControl_DeleteFromTable.GetSelectedParites())
         {
            team.RemoveMember(party);
         }
      }

      /// <summary>
      /// Adds selected memberships.
      /// </summary>
      private void PartyAddAsMembershipToTable()
      {
         List<IParty> parties = partyRecordsControl_Add.GetSelectedParites();
         // Current memberships are read once, and a team is joined only if the party is not
         // already a direct member of it.
         IParty[] associated = selectedParty.GetMemberships();

         // The cast to ITeam holds because the memberships tab offers only team parties.
         foreach (ITeam team in parties)
         {
            if (!Array.Exists<IParty>(associated, delegate(IParty p) { return p.Id == team.Id; }))
            {
               team.AddMember(selectedParty);
            }
         }

         LicensingUtils.CheckFeatureLicensing(Repository);
      }

      /// <summary>
      /// Removes the selected memberships.
      /// </summary>
      private void PartyDeleteAsMembershipFromTable()
      {
         // Removes the selected party from each team picked in the memberships table.
         foreach (ITeam team in partyRecordsControl_Flatten.GetSelectedParites())
         {
            team.RemoveMember(selectedParty);
         }
      }


      /// <summary>
      /// Adds a reccord to Acl table.
      /// </summary>
      private void aclControl_AddAcl()
      {
         // Licensing is checked only when the authorization was added to a profile's ACL, not a
         // party's.
         aclControl.AddAuth();

         if (aclControl.ItemType == AuthorizedItemType.Profile)
         {
            LicensingUtils.CheckFeatureLicensing(Repository);
         }
      }

      /// <summary>
      /// Removes a record from Acl table.
      /// </summary>
      private void aclControl_RemoveAcl()
      {
         // Removes whatever the ACL editor has selected, inside the transaction started by
         // aclControl_RemoveClick.
         aclControl.RemoveAuth();
      }
      #endregion
   }
}
