/*
 * Renders a confirmation page for deleting a user, role or group, named by the "type" and "id"
 * request values, and deletes it once the confirmation box is answered. CreateChildControls checks
 * read access and lays out fixed HTML around a title label, the confirmation box and an action
 * box. For the three party types it then checks administration rights and fills in the title,
 * message and return address. The click handler checks rights again and raises the before-delete
 * event. It then destroys the party in one repository transaction and redirects to the stored
 * return address.
 */
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Database.UserManagement;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Domain.UserManagement.BusinessObjects;
using IParty = RaltaDor.IceNet.Core.Database.UserManagement.IParty;
using RaltaDor.IceNet.Sdk;
using RaltaDor.IceNet.Web;
using RaltaDor.IceNet.Web.UI;
using RaltaDor.IceNet.Web.UI.Controls;
using RaltaDor.IceNet.Web.Utils;
using System;
using System.Web.UI;
using System.Web.UI.WebControls;


namespace RaltaDor.IceNet.Domain.UserManagement.Web.UI.Controls
{
   public class DeletePartyControl : IceNetCompositeControl, IUserManagmentControl
   {
      #region Constructors

      public DeletePartyControl()
      {
         // Children are built during Load, so the confirmation box and its click handler already
         // exist when postback events are raised after Load.
         this.Load += new EventHandler(this.__cntrl_Load);
      }

      private void __cntrl_Load(object sender, EventArgs e)
      {
         this.EnsureChildControls();
      }
      #endregion

      #region Events

      /// <summary>
      /// Raised by CheckAuth before the built-in check; a subscriber can clear CheckDefaultAuth on
      /// the event args to skip that check.
      /// </summary>
      public event CheckAuthEventEventHandler CustomCheckAuth;
      /// <summary>
      /// Raised once per confirmed delete, after the rights check and before the delete
      /// transaction.
      /// </summary>
      public event BeforeDeleteEventEventHandler CustomBeforeDelete;

      #endregion

      #region Fields

      private PlaceHolder m_toolbarContainer = new PlaceHolder();
      private PlaceHolder m_confirmationMessageContainer = new PlaceHolder();
      private ActionBox m_actionsBox = new ActionBox();
      private Label m_labelTitle = new Label();
      private MessageBox m_confirmBox = new MessageBox();

      /// <summary>
      /// Return address after a delete; CreateChildControls replaces it for the three party types,
      /// so this default applies only to other types.
      /// </summary>
      private string m_cancelUrl = "~/adm_acl.aspx";
      /// <summary>
      /// Keeps the enum default when the request has no "type" value.
      /// </summary>
      private AclTreeNodeType m_treeNodeType;

      private string m_partyManagementPageUrl;

      /// <summary>
      /// Management url from where to open this control.
      /// </summary>
      public string PartyManagementPageUrl
      {
         get
         {
            return m_partyManagementPageUrl;
         }
         set
         {
            m_partyManagementPageUrl = value;
         }
      }
      /// <summary>
      /// The management page needs this authorisation to work. 
      /// </summary>
      private string m_requiredSysAuth = "System.Management";
      public string RequiredSysAuth
      {
         get
         {
            return m_requiredSysAuth;
         }
         set
         {
            m_requiredSysAuth = value;
         }
      }
      #endregion

      #region IceNetCompositeControl overrides
      protected override void CreateChildControls()
      {
         string itemDescription = "";

         // The read-mode check runs before anything is built; the per-party administration check
         // follows only for party types, once the id is read.
         CheckAuth(AdminActions.UserManagmentReadMode, "");

         _buildBasicStructure();

         // Determine the main Object to be managed
         if (Page.Request["type"] != null)
         {
            // Parsing ignores case, so "users" and "Users" give the same value; a name that is not
            // in the enum makes Enum.Parse throw.
            m_treeNodeType = (AclTreeNodeType)Enum.Parse(typeof(AclTreeNodeType), Page.Request["type"], true);
         }

         if (m_treeNodeType == AclTreeNodeType.Users ||
             m_treeNodeType == AclTreeNodeType.Roles ||
             m_treeNodeType == AclTreeNodeType.Groups)
         {
            CheckAuth(AdminActions.PartyAdministrate, Page.Request["id"]);

            // The party's Name is used in the confirmation text below.
            IParty party = this.Repository.GetPartyById(Page.Request["id"]);

            // Starts from the management page address with "tab" set empty; each branch below then
            // adds a "type" parameter to it.
            m_cancelUrl = UrlUtils.GetUrlWithParam(this.PartyManagementPageUrl, "tab", "");

            if (m_treeNodeType == AclTreeNodeType.Users)
            {
               m_labelTitle.Text = WebTexts.DeleteItem(IceNetTexts.User) + "...";
               m_cancelUrl = UrlUtils.GetUrlWithParam(m_cancelUrl, "type", AclTreeNodeType.Users.ToString());
               itemDescription = " " + IceNetTexts.User + ": " + party.Name;
            }
            else if (m_treeNodeType == AclTreeNodeType.Roles)
            {
               m_labelTitle.Text = WebTexts.DeleteItem(IceNetTexts.Role) + "...";
               m_cancelUrl = UrlUtils.GetUrlWithParam(m_cancelUrl, "type", AclTreeNodeType.Roles.ToString());
               itemDescription = " " + IceNetTexts.Role + ": " + party.Name;
            }
            else if (m_treeNodeType == AclTreeNodeType.Groups)
            {
               m_labelTitle.Text = WebTexts.DeleteItem(IceNetTexts.Group) + "...";
               m_cancelUrl = UrlUtils.GetUrlWithParam(m_cancelUrl, "type", AclTreeNodeType.Roles.ToString());
               itemDescription = " " + IceNetTexts.Group + ": " + party.Name;
            }
         }

         m_confirmBox.Title = WebTexts.Delete;
         // itemDescription stays empty for types other than users, roles and groups, so the
         // message then names no item.
         m_confirmBox.Text = WebTexts.DeleteItemConfirmation(itemDescription);
         m_confirmBox.Localization.OK = WebTexts.OK;
         m_confirmBox.Localization.Cancel = WebTexts.Cancel;

         // The handler is attached on every build, including postbacks, so the box's click reaches
         // m_confirmBox_ButtonClicked.
         m_confirmBox.ButtonClicked += new MessageBoxResultEventHandler(m_confirmBox_ButtonClicked);
         m_confirmationMessageContainer.Controls.Add(m_confirmBox);

         _buildActionBox();
      }

      void m_confirmBox_ButtonClicked(object sender, MessageBoxResultEventArgs e)
      {
         // Nothing is deleted when any validator on the page has failed.
         if (!this.Page.IsValid)
            return;

         string objectId = this.Page.Request["id"];

         // Rights are checked again on the postback with this request's id, not only during the
         // first render.
         CheckAuth(AdminActions.PartyAdministrate, objectId);

         BeforeDelete(objectId);

         // Both destroys run inside one transaction, so a user's business object and its party are
         // removed together.
         this.Repository.ExecuteTransaction(delegate
         {
            IParty obj = this.Repository.GetPartyById(objectId);
            RaltaDor.IceNet.Domain.UserManagement.BusinessObjects.IUser p;
            // For a user party, a business user object with the same name is looked up and
            // destroyed before the party itself.
            if (obj is RaltaDor.IceNet.Core.Database.UserManagement.IUser && UserManagementUtils.TryGetUserObject(this.Repository, obj.Name, out p))
            {
               ((IObject)p).Destroy();
            }
            obj.Destroy();
         });

         // Clears "id" so the page reached after the delete does not point at the removed party.
         m_cancelUrl = UrlUtils.GetUrlWithParam(m_cancelUrl, "id", "");
         this.Page.Response.Redirect(m_cancelUrl);
      }

      private void _buildActionBox()
      {
         m_actionsBox.Title = WebTexts.Actions; 
         m_actionsBox.ItemsPerColumn = 5;

         // The cancel link leads back to the management page, with the type taken from
         // _getTreeNodeType.
         string url = UrlUtils.GetUrlWithParam(this.PartyManagementPageUrl, "type", _getTreeNodeType()) ;
         m_actionsBox.Items.Add(WebTexts.Cancel + "...", url);

      }

      /// <summary>
      /// Returns the request's "type" value, or Group's name whenever an "id" is present; for
      /// example, ?type=Users&amp;id=5 yields "Group".
      /// </summary>
      private string _getTreeNodeType()
      {
         string nodeType = Page.Request["type"];
         string relatedId = Page.Request["id"];

         if (!string.IsNullOrEmpty(relatedId))
         {
            nodeType = PartyType.Group.ToString();
         }
         return nodeType;
      }

      /// <summary>
      /// Builds a client-area div holding the toolbar placeholder and a two-column table. The left
      /// cell holds the title and the confirmation box, and the right cell holds the action box.
      /// The order of Controls.Add calls is the render order.
      /// </summary>
      private void _buildBasicStructure()
      {
         this.Controls.Add(new LiteralControl(" <div class=\"ice_clientarea\"> "));
         
         #region Toolbar row (optional)
         this.Controls.Add(m_toolbarContainer);
         #endregion
         #region Category name row
         this.Controls.Add(new LiteralControl("       <table class=\"ice_objectdetails\" cellspacing=\"0\" style=\"width:100%\"> \n          <tr valign=\"top\">                                                     \n             <td class=\"ice_objectdetails\">                                     \n"));
         #endregion
         #region Category name value row
         this.Controls.Add(new LiteralControl("               <p style=\"margin-top:3px;margin-bottom:2px;\">                    \n                <span class=\"ice_text_title\">                                   \n"));
         this.Controls.Add(m_labelTitle);
         this.Controls.Add(new LiteralControl("                </span>                                                            \n               </p>                                                                \n"));
         #endregion
         #region Category title (language specific) row

         this.Controls.Add(m_confirmationMessageContainer);

         #endregion
         #region Category title (language specific) value } row
         this.Controls.Add(new LiteralControl("              </td>                                                                \n              <td class=\"ice_objectdetails_lastcolumn\"  align=\"right\">         \n"));

         this.Controls.Add(m_actionsBox);

         this.Controls.Add(new LiteralControl("             </td>                                                                \n         </tr>                                                                    \n      </table>                                                      \n</div>"));
         #endregion
      }
      #endregion

      /// <summary>
      /// Subscribers see the action and id first; CheckAuthUtils.CheckAuth runs only if they leave
      /// CheckDefaultAuth set on the args.
      /// </summary>
      public void CheckAuth(AdminActions action, string relatedId)
      {
         // trigger event
         CheckAuthEventEventArgs args = new CheckAuthEventEventArgs(action, relatedId);
         if (CustomCheckAuth != null)
         {
            CustomCheckAuth(this, args);
         }

         // perform own auth check
         if (args.CheckDefaultAuth)
         {
            CheckAuthUtils.CheckAuth(this, action, relatedId);
         }
      }

      /// <summary>
      /// Only raises the event; the args are not read afterwards, so nothing a subscriber sets on
      /// them changes the delete.
      /// </summary>
      public void BeforeDelete(string relatedId)
      {
         // trigger event
         BeforeDeleteEventEventArgs args = new BeforeDeleteEventEventArgs(relatedId);
         if (CustomBeforeDelete != null)
         {
            CustomBeforeDelete(this, args);
         }
      }

      /// <summary>
      /// Any exception thrown by CheckAuth counts as no access; otherwise access is granted.
      /// </summary>
      public bool HasAuth(AdminActions action, string relatedId)
      {
         bool hasAuth = true;

         try
         {
            this.CheckAuth(action, relatedId);
         }
         catch
         {
            hasAuth = false;
         }
         return hasAuth;
      }
   }
}
