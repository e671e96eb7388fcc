/*
 * Holds the item whose authorizations are shown and, on load, works out a display label and a
 * short URL code for that item's type. The host sets ItemType and ItemId. Page_Load maps them to
 * m_displayType and m_itemTypeUrlEncoded, which are protected so the control's markup can use
 * them.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using RaltaDor.IceNet.Studio.Web.UI.Components;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Database.UserManagement;
using RaltaDor.IceNet.Sdk;

namespace RaltaDor.IceNet.Studio.Web.UI.UserControls
{
	public class AuthorizationControl : BaseUserControl
	{
		protected AuthorizedItemType m_itemType;
		protected string m_itemId;

		protected string m_displayType;
		protected string m_itemTypeUrlEncoded;

		#region Web Form Designer generated code
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: This call is required by the ASP.NET Web Form Designer.
			//
			InitializeComponent();
			base.OnInit(e);
		}
		
		private void InitializeComponent()
		{    
			this.Init += new System.EventHandler(this.Page_Init);
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

		protected void Page_Init(object sender, EventArgs e)
		{
		}
		
		protected void Page_Load(object sender, EventArgs e)
		{
			// An item type with no case here leaves both fields null.
			switch (m_itemType)
			{
				case AuthorizedItemType.Object: m_displayType = IceNetTexts.Object; m_itemTypeUrlEncoded = "obj"; break;
				case AuthorizedItemType.Folder: m_displayType = IceNetTexts.Folder; m_itemTypeUrlEncoded = "fol"; break;
				case AuthorizedItemType.Package: m_displayType = IceNetTexts.Package; m_itemTypeUrlEncoded = "pck"; break;
				case AuthorizedItemType.Party:
				{
					// Only the party case loads from the repository, to tell roles, groups and
					// users apart. Anything that is neither a role nor a group, including a null
					// result, is labelled User.
					IParty pParty = Repository.GetPartyById(m_itemId);
					m_displayType = pParty is IRole ? IceNetTexts.Role : (pParty is IGroup ? IceNetTexts.Group : IceNetTexts.User); m_itemTypeUrlEncoded = "pty";
					break;
				}
				// Profile uses the code "sys".
				case AuthorizedItemType.Profile: m_displayType = IceNetTexts.Profile; m_itemTypeUrlEncoded = "sys"; break;
				case AuthorizedItemType.Policy: m_displayType = IceNetTexts.Policy; m_itemTypeUrlEncoded = "pcy"; break;
			}
		}

		public AuthorizedItemType ItemType
		{
			get { return m_itemType; }
			set { m_itemType = value; }
		}

		public string ItemId
		{
			get { return m_itemId; }
			set { m_itemId = value; }
		}
	}
}
