/*
 * Lets an administrator export selected users, groups and roles as an XML download, and import
 * parties and team membership back from an uploaded XML file. Page_Init builds one table row per
 * party, sorted by name, and records each row's checkbox in m_dcCheckBoxes keyed by party id.
 * Because the checkboxes are rebuilt during Init on every request, postback restores their checked
 * state before the button handlers run. ExportBtn_Click reads those checkboxes to choose which
 * parties the exporter writes inside a D5 root element. ImportBtn_Click reads party items from the
 * upload, then creates or updates parties and syncs team members inside one repository
 * transaction.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Xml;
using RaltaDor.IceNet.Studio.Web.UI.Components;
using RaltaDor.IceNet.Sdk;
using RaltaDor.IceNet.Sdk.Utils;
using RaltaDor.IceNet.Sdk.Xml;
using RaltaDor.IceNet.Core;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Database.UserManagement;
using RaltaDor.IceNet.Core.Xml;

namespace RaltaDor.IceNet.Studio.Web.UI.UserControls
{
	public class AdminXmlControl : BaseUserControl
	{
		protected System.Web.UI.WebControls.Table aspTableParties = null;
		/// <summary>
		/// Maps a party id to the selection checkbox built for it in Page_Init. ExportBtn_Click
		/// looks parties up here, so a party with no entry, such as one added after the table was
		/// built, is not exported.
		/// </summary>
		protected Dictionary<string, CheckBox> m_dcCheckBoxes = new Dictionary<string, CheckBox>();
		protected System.Web.UI.WebControls.Button aspButtonAllOn;
		protected System.Web.UI.WebControls.Button aspButtonAllOff;
		protected System.Web.UI.WebControls.Button aspButtonExport;
		protected System.Web.UI.WebControls.FileUpload aspFileUpload;
		protected System.Web.UI.WebControls.Button aspButtonImport;
		
		#region Web Form Designer generated code
		/// <summary>
		/// The handlers are attached before base.OnInit because base.OnInit raises the Init event;
		/// attached later, Page_Init would not run.
		/// </summary>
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
			#region c/javascript
			// Client helper called by the All On and All Off buttons: it sets the checked state of
			// every enabled checkbox input inside the element with the given id.
			string actbc = @"	function CheckAllBoxes(sId, bChecked)																								
	{																																	
		var oElement  = document.getElementById(sId);	
		var colInput  = oElement.getElementsByTagName(""INPUT"");	
																															
		for (var i = 0; i < colInput.length; i++)														
		{																																
			var oInput = colInput[i];																									
			if (oInput.type == ""checkbox"" && !oInput.disabled)	
			{																															
				oInput.checked = bChecked;																								
			}																															
		}																																
																																	
		return false;																													
	}        																														
";
			// The block is registered under the key "check" with script tags added, and
			// ClientScriptManager ignores a second registration with the same type and key.
			Page.ClientScript.RegisterClientScriptBlock(GetType(), "check", actbc, true);
			#endregion

			IParty[] colParties = Repository.GetParties();

			// Parties are sorted by name with string.CompareTo, which is culture-sensitive;
			// ExportBtn_Click repeats the same sort.
			Array.Sort<IParty>(colParties, delegate(IParty x, IParty y) { return x.Name.CompareTo(y.Name); });

			foreach (IParty pParty in colParties)
			{
				TableRow pTableRow = new TableRow();
				pTableRow.CssClass = "ice_listtable";
				aspTableParties.Rows.Add(pTableRow);
				
				TableCell pTableCell = null;
				
				// select	
				pTableCell = new TableCell();
				pTableCell.CssClass = "ice_listtable";
				CheckBox pCheckBox = new CheckBox();
				// The exp_pty_ prefix plus the party id gives each checkbox an ID that is unique
				// within the table and the same on every request, so posted values map back to the
				// right checkbox.
				pCheckBox.ID = "exp_pty_" + pParty.Id;
				pCheckBox.Style["border"] = "0px";
				m_dcCheckBoxes[pParty.Id] = pCheckBox;
				pTableCell.Controls.Add(pCheckBox);
				pTableRow.Cells.Add(pTableCell);
				
				// icon
				pTableCell = new TableCell();
				pTableCell.CssClass = "ice_listtable";
				Image pIcon = new Image();
				// Users get the user icon and groups the group icon; any other party falls back to
				// the role icon.
				pIcon.ImageUrl = pParty is IUser ? "~/images/user.gif" : (pParty is IGroup ? "~/images/group.gif" : "~/images/role.gif");
				pIcon.GenerateEmptyAlternateText = true;
				pTableCell.Controls.Add(pIcon);
				pTableRow.Cells.Add(pTableCell);

				// title
				pTableCell = new TableCell();
				pTableCell.CssClass = "ice_listtable";
				// Name, description and external id go through Html because TableCell.Text is
				// rendered without encoding.
				pTableCell.Text = Html(pParty.Name);
				pTableRow.Cells.Add(pTableCell);

				// description
				pTableCell = new TableCell();
				pTableCell.CssClass = "ice_listtable";
				pTableCell.Text = Html(pParty.Description);
				pTableRow.Cells.Add(pTableCell);

				// external id
				pTableCell = new TableCell();
				pTableCell.CssClass = "ice_listtable";
				pTableCell.Text = Html(pParty.ExternalId);
				pTableRow.Cells.Add(pTableCell);
			}

			// Passing the table's client id limits CheckAllBoxes to this control's checkboxes.
			aspButtonAllOn.Attributes["onclick"] = "javascript:CheckAllBoxes('" + aspTableParties.ClientID + "', true);";
			aspButtonAllOff.Attributes["onclick"] = "javascript:CheckAllBoxes('" + aspTableParties.ClientID + "', false);";
		}
		
		protected void Page_Load(object sender, EventArgs e)
		{
		}

		public void ExportBtn_Click(Object sender, EventArgs e)
		{
			// Write access on System.Management is checked before anything touches the response.
			CheckAuthorization("System.Management", AuthorizationLevel.Write);

			// Buffered page output is cleared so the download holds only the XML; Response.End at
			// the bottom stops the rest of the page from being written into it.
			Response.Clear();
			Response.AddHeader("Content-Disposition", HttpUtils.GetContentDispositionHeaderValue("attachment", "admin.xml"));
			Response.ContentType = "text/xml";

			XmlWriterSettings xmlWriterSettings = new XmlWriterSettings();
			// CloseOutput is false so disposing or closing the writer does not close
			// Response.OutputStream.
			xmlWriterSettings.CloseOutput = false;
			xmlWriterSettings.OmitXmlDeclaration = false;
			xmlWriterSettings.Indent = true;

			XmlWriter xmlWriter = XmlWriter.Create(Response.OutputStream, xmlWriterSettings);
			xmlWriter.WriteStartDocument();

			xmlWriter.WriteStartElement("D5");

			IXmlAdminExporter pExporter = XmlFactory.CreateAdminExporter(Repository);
			// With passwords included, user entries carry the PasswordHash and PasswordSalt values
			// that ImportBtn_Click passes to SetPassword and CreateUser.
			pExporter.IncludePasswords = true;
			IParty[] colParties = Repository.GetParties();
			Array.Sort<IParty>(colParties, delegate(IParty x, IParty y) { return x.Name.CompareTo(y.Name); });
			foreach (IParty pParty in colParties)
			{
				CheckBox pCheckBox = null;
				// A party is added only when its checkbox exists and came back checked. An empty
				// selection still writes the D5 wrapper.
				if (m_dcCheckBoxes.TryGetValue(pParty.Id, out pCheckBox) && pCheckBox.Checked)
				{
					pExporter.Parties.Add(pParty);
				}
			}

			pExporter.Export(xmlWriter);

			xmlWriter.WriteEndElement();

			xmlWriter.WriteEndDocument();
			xmlWriter.Flush();

			Response.End();
		}
		
		public void ImportBtn_Click(Object sender, EventArgs e)
		{
			List<AdminItemInfo> ltPartyItems;
		
			CheckAuthorization("System.Management", AuthorizationLevel.Write);

			// With no file, or an empty one, nothing is imported and the handler just redirects.
			if (aspFileUpload.PostedFile != null && aspFileUpload.PostedFile.ContentLength > 0)
			{
				XmlReader xmlReader = XmlReader.Create(aspFileUpload.FileContent);
				
				// IsStartElement moves to the root element, and ReadToDescendant then searches
				// below that root. The file therefore needs a root that wraps Administration, as
				// the export's D5 root does; a file whose root is Administration itself fails
				// here.
				if (!xmlReader.IsStartElement()) { throw new ApplicationException("XML error: no start tag found"); }
				if (!xmlReader.ReadToDescendant("Administration")) { throw new ApplicationException("XML error: Administration tag missing"); }

				ltPartyItems = new List<AdminItemInfo>();
				IXmlAdminReader pAdminReader = XmlFactory.CreateAdminReader(xmlReader);
				// Only PartyInfo items are kept; any other admin items in the file are ignored by
				// this import.
				foreach (AdminItemInfo pItemInfo in pAdminReader)
				{
					if (pItemInfo is PartyInfo)
					{
						ltPartyItems.Add(pItemInfo);
					}
				}
				
				Repository.ExecuteTransaction(delegate()
				{
					foreach (AdminItemInfo pItemInfo in ltPartyItems)
					{
						PartyInfo pPartyItem = (PartyInfo)pItemInfo;

						IParty pParty = null;
						// Parties are matched by name, not by id, and fIsNew is true only when no
						// party with that name exists yet.
						bool fIsNew = !Repository.TryGetPartyByName(pPartyItem.Name, out pParty);

						if (!fIsNew)
						{
							if (pPartyItem is UserInfo)
							{
								UserInfo pUserItem = (UserInfo)pPartyItem;
								// A user entry whose name belongs to an existing team is a kind
								// mismatch: the team is destroyed and fIsNew is set so the user is
								// created below. In this loop, built-in names are never destroyed,
								// updated or created.
								if (pParty is ITeam && !DatabaseUtils.IsBuiltInPartyName(pPartyItem.Name))
								{
									pParty.Destroy();
									fIsNew = true;
								}
								else if (!DatabaseUtils.IsBuiltInPartyName(pPartyItem.Name))
								{
									pParty.Name = pUserItem.Name;
									pParty.Description = pUserItem.Description;
									pParty.ExternalId = pUserItem.ExternalId;
									pParty.IsInactive = pUserItem.IsInactive;
									// An empty PasswordHash leaves the existing password as it is.
									if (pUserItem.PasswordHash != "")
									{
										((IUser)pParty).SetPassword(pUserItem.PasswordHash, pUserItem.PasswordSalt);
									}
								}
							}
							else if (pPartyItem is TeamInfo)
							{
								// This is the reverse mismatch: an existing user with a team
								// entry's name is destroyed and recreated below. An entry that
								// matches any existing non-user party is updated in place, even
								// when, for example, the entry is a role and the existing party is
								// a group.
								if (pParty is IUser && !DatabaseUtils.IsBuiltInPartyName(pPartyItem.Name))
								{
									pParty.Destroy();
									fIsNew = true;
								}
								else if (!DatabaseUtils.IsBuiltInPartyName(pPartyItem.Name))
								{
									pParty.Name = pPartyItem.Name;
									pParty.Description = pPartyItem.Description;
									pParty.ExternalId = pPartyItem.ExternalId;
									pParty.IsInactive = pPartyItem.IsInactive;
								}
							}
						}

						// Creation covers both names that had no match and parties just destroyed
						// for a kind mismatch.
						if (fIsNew && !DatabaseUtils.IsBuiltInPartyName(pPartyItem.Name))
						{
							if (pPartyItem is UserInfo)
							{
								UserInfo pUserItem = (UserInfo)pPartyItem;
								// With a hash present, the overload taking hash and salt is used;
								// otherwise the shorter overload gets an empty string.
								if (pUserItem.PasswordHash != "")
								{
									Repository.CreateUser(pUserItem.Name, pUserItem.Description, pUserItem.ExternalId, pUserItem.PasswordHash, pUserItem.PasswordSalt, pPartyItem.IsInactive);
								}
								else
								{
									Repository.CreateUser(pUserItem.Name, pUserItem.Description, pUserItem.ExternalId, "", pPartyItem.IsInactive);
								}
							}
							else if (pPartyItem is GroupInfo)
							{
								IGroup pGroup = Repository.CreateGroup(pPartyItem.Name, pPartyItem.Description, pPartyItem.ExternalId);
								// IsInactive is set on the new group after creation because the
								// create call takes no inactive flag.
								pGroup.IsInactive = pPartyItem.IsInactive;
							}
							else if (pPartyItem is RoleInfo)
							{
								IRole pRole = Repository.CreateRole(pPartyItem.Name, pPartyItem.Description, pPartyItem.ExternalId);
								pRole.IsInactive = pPartyItem.IsInactive;
							}
						}
					}

					// team membership
					IParty[] colAllParties = Repository.GetParties();
					// Holds the names of all parties after the create pass, used as a set (values
					// are null) to skip member names that match no party.
					Dictionary<string, object> dcAllPartyNames = new Dictionary<string, object>();
					Array.ForEach<IParty>(colAllParties, delegate(IParty r) { dcAllPartyNames[r.Name] = null; });
					foreach (AdminItemInfo pItemInfo in ltPartyItems)
					{
						PartyInfo pPartyItem = (PartyInfo)pItemInfo;
						// Every team entry except the one named Everyone gets its membership
						// synced. Unlike the first loop, there is no built-in-name check here, so
						// other built-in teams are synced too.
						if ((pPartyItem is TeamInfo) && pPartyItem.Name != "Everyone")
						{
							TeamInfo pTeamItem = (TeamInfo)pPartyItem;
							ITeam pTeam = (ITeam)Repository.GetPartyByName(pTeamItem.Name);
							// The member list is taken before any change, so the removal loop
							// works on the original members. Example: current members {a, b} and
							// listed names {b, c}, where c exists: c is added, then a is removed,
							// leaving {b, c}.
							IParty[] colCurrentMembers = pTeam.GetMembers();

							foreach (string memberName in pTeamItem.MemberNames)
							{
								if (!Array.Exists<IParty>(colCurrentMembers, delegate(IParty r) { return r.Name == memberName; }))
								{
									// Listed names that match no party are skipped without error.
									if (dcAllPartyNames.ContainsKey(memberName))
									{
										pTeam.AddMember(Repository.GetPartyByName(memberName));
									}
								}
							}

							foreach (IParty pMember in colCurrentMembers)
							{
								if (!pTeamItem.MemberNames.Contains(pMember.Name))
								{
									pTeam.RemoveMember(pMember);
								}
							}
						}
					}
				});
			}
			
			// The party table was built in Page_Init before the import ran, so redirecting to the
			// same URL reloads it with a GET and shows the updated parties.
			Response.Redirect(Request.RawUrl);
		}
	}
}
