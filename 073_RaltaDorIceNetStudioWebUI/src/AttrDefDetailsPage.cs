/*
 * Shows and edits one attribute definition, either on an object type or on a relationship type,
 * chosen by the adtp query value ("oad" or "rad") and located by adid. Page_Init reads both values
 * into fields and rebuilds the links, option lists and annotations control on every request.
 * Page_Load fills the inputs from the stored definition only on the first request, so posted edits
 * survive. Each button handler reloads the definition, checks write rights on "System.Development"
 * and on the owning package, and runs its change inside Repository.ExecuteTransaction. It then
 * redirects so the page is shown again from stored data.
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using RaltaDor.IceNet.Web.UI;
using RaltaDor.IceNet.Studio.Web.UI.UserControls;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Sdk.Utils;

namespace RaltaDor.IceNet.Studio.Web.UI
{
	public class AttrDefDetailsPage : BasePage
	{
		protected System.Web.UI.WebControls.Label aspLabelCaption;
		protected System.Web.UI.HtmlControls.HtmlAnchor htmlAnchorDeclaringType;
		protected System.Web.UI.HtmlControls.HtmlInputText htmlInputName;
		protected System.Web.UI.HtmlControls.HtmlInputText htmlInputDispName;
		protected System.Web.UI.HtmlControls.HtmlInputText htmlInputDescr;
		protected System.Web.UI.HtmlControls.HtmlAnchor htmlAnchorAttributeType;
		protected System.Web.UI.WebControls.DropDownList aspDropDownListStorageType;
		protected System.Web.UI.WebControls.CheckBox aspCheckBoxIndexed;
		protected System.Web.UI.HtmlControls.HtmlGenericControl htmlAnnotationsContainer;
		protected System.Web.UI.HtmlControls.HtmlGenericControl Div1;
		protected System.Web.UI.HtmlControls.HtmlGenericControl htmlDivMoveSection;
		protected System.Web.UI.WebControls.DropDownList aspDropDownListMoveToObjType;
		protected System.Web.UI.HtmlControls.HtmlInputSubmit Submit1;
		protected System.Web.UI.WebControls.DropDownList aspDropDownListChangeAttrType;
		protected System.Web.UI.HtmlControls.HtmlInputSubmit Submit2;

		/// <summary>
		/// Handlers are attached before base.OnInit raises Init, so Page_Init still runs during
		/// this same request.
		/// </summary>
		protected override void OnInit(EventArgs e)
		{
			this.Init += new System.EventHandler(Page_Init);
			this.Load += new System.EventHandler(Page_Load);

			base.OnInit(e);
		}

		public void Page_Init(object sender, EventArgs E)
		{
			this.SelectedMainTab = "Model";

			// These two fields are set on every request, postbacks included; every handler below
			// branches on m_urlItemType and looks up m_attrDefId.
			m_urlItemType = Request.Params["adtp"];
			m_attrDefId = Request.Params["adid"];

			// Any other value, including a missing adtp (null), stops the request here, so later
			// branches can treat anything that is not "oad" as "rad".
			if ((m_urlItemType != "oad") && (m_urlItemType != "rad"))
				throw new ApplicationException("Wrong attribute definition type (object or relationship)");

			if (m_urlItemType == "oad")
			{
				IAttrDef attrDef = base.Repository.GetObjAttrDefById(m_attrDefId);
				htmlAnchorDeclaringType.InnerText = Html(attrDef.ObjType.Name);
				htmlAnchorDeclaringType.HRef = "objtype_details.aspx?otid=" + Url(attrDef.ObjType.Id);
				htmlAnchorAttributeType.InnerText = Html(attrDef.AttrType.Name);
				htmlAnchorAttributeType.HRef = "attrtype_details.aspx?atid=" + Url(attrDef.AttrType.Id);
			}
			else
			{
				IRelAttrDef attrDef = base.Repository.GetRelAttrDefById(m_attrDefId);
				htmlAnchorDeclaringType.InnerText = Html(attrDef.RelType.Name);
				htmlAnchorDeclaringType.HRef = "reltype_details.aspx?rtid=" + Url(attrDef.RelType.Id);
				htmlAnchorAttributeType.InnerText = Html(attrDef.AttrType.Name);
				htmlAnchorAttributeType.HRef = "attrtype_details.aspx?atid=" + Url(attrDef.AttrType.Id);
			}

			// The item order defines the storage type mapping: index 0 is Standard, 1 is Bulk and
			// 2 is Table, and Page_Load and UpdateBtn_Click rely on it. Relationship definitions
			// get only the first two items, so index 2 never exists for them.
			if (m_urlItemType == "oad")
			{
				// Items added during Init are rebuilt on each request, and clearing first keeps
				// them from being duplicated.
				aspDropDownListStorageType.Items.Clear();
				aspDropDownListStorageType.Items.Add(new ListItem("Standard", "standard"));
				aspDropDownListStorageType.Items.Add(new ListItem("Bulk", "bulk"));
				aspDropDownListStorageType.Items.Add(new ListItem("Table", "table"));
			}
			else
			{
				aspDropDownListStorageType.Items.Clear();
				aspDropDownListStorageType.Items.Add(new ListItem("Standard", "standard"));
				aspDropDownListStorageType.Items.Add(new ListItem("Bulk", "bulk"));
			}

			if (m_urlItemType == "oad")
			{
				IAttrDef attrDef = base.Repository.GetObjAttrDefById(m_attrDefId);

				// Move targets are the supertypes, then a "---" separator with value "-", then the
				// subtypes; the third ListItem argument disables the separator so it cannot be
				// chosen.
				aspDropDownListMoveToObjType.Items.Clear();

				foreach (IObjType objType in ModelUtils.GetAllSupertypes(attrDef.ObjType))
					aspDropDownListMoveToObjType.Items.Add(new ListItem(objType.Name, objType.Id));

				aspDropDownListMoveToObjType.Items.Add(new ListItem("---", "-", false));

				foreach (IObjType objType in ModelUtils.GetAllSubtypes(attrDef.ObjType))
					aspDropDownListMoveToObjType.Items.Add(new ListItem(objType.Name, objType.Id));
			}
			else
			{
				// Only object attribute definitions are moved by MoveBtn_Click, so for "rad" the
				// whole move section is taken out of the control tree and is not rendered.
				htmlDivMoveSection.Parent.Controls.Remove(htmlDivMoveSection);
			}

			if (m_urlItemType == "oad")
			{
				// The user control is loaded dynamically, so it must be created and added again on
				// every request, postbacks included, for its events and state to work.
				AnnotationsControl annotationsControl = (AnnotationsControl)LoadControl("UserControls/AnnotationsControl.ascx");
				annotationsControl.AnnotationTarget = base.Repository.GetObjAttrDefById(m_attrDefId);
				htmlAnnotationsContainer.Controls.Add(annotationsControl);
			}
			else
			{
				AnnotationsControl annotationsControl = (AnnotationsControl)LoadControl("UserControls/AnnotationsControl.ascx");
				annotationsControl.AnnotationTarget = base.Repository.GetRelAttrDefById(m_attrDefId);
				htmlAnnotationsContainer.Controls.Add(annotationsControl);
			}

			aspDropDownListChangeAttrType.Items.Clear();
				
			// All attribute types are offered in ascending order of Name; Page_Load then
			// preselects the current type by Id.
			IAttrType[] attrTypeArray = base.Repository.GetAttrTypes();
			Array.Sort(
				attrTypeArray, 
				delegate(IAttrType x, IAttrType y)
				{
					return x.Name.CompareTo(y.Name);
				});
				
			foreach (IAttrType attrType in attrTypeArray)
			{
				aspDropDownListChangeAttrType.Items.Add(new ListItem(attrType.Name, attrType.Id));
			}
		}

		public void Page_Load(object sender, EventArgs E)
		{			
			// This runs only on the first request. On a postback the inputs already hold what the
			// user posted, and overwriting them here would discard the edits before
			// UpdateBtn_Click reads them.
			if (!IsPostBack)
			{
				if (m_urlItemType == "oad")
				{
					IAttrDef attrDef = base.Repository.GetObjAttrDefById(m_attrDefId);
					htmlInputName.Value = attrDef.Name;
					htmlInputDispName.Value = attrDef.DisplayName;
					htmlInputDescr.Value = attrDef.Description;
					// Example: a Table definition gives index 2, a Bulk definition gives 1, and
					// any other storage type gives 0 (Standard).
					aspDropDownListStorageType.SelectedIndex = 
						(attrDef.StorageType == AttrStorageType.Bulk)
							? 1 : (attrDef.StorageType == AttrStorageType.Table) 
							? 2 : 0;
					aspCheckBoxIndexed.Checked = base.Repository.IsIndexed(attrDef);
					aspLabelCaption.Text = Html(attrDef.ObjType.Name + "," + attrDef.Name);
					// The Id must match one of the item values built in Page_Init.
					aspDropDownListChangeAttrType.SelectedValue = attrDef.AttrType.Id;
				}
				else
				{
					IRelAttrDef attrDef = base.Repository.GetRelAttrDefById(m_attrDefId);
					htmlInputName.Value = attrDef.Name;
					htmlInputDispName.Value = attrDef.DisplayName;
					htmlInputDescr.Value = attrDef.Description;
					// Only Bulk maps to index 1; every other storage type shows as Standard
					// because this list has just two items.
					aspDropDownListStorageType.SelectedIndex = (attrDef.StorageType == AttrStorageType.Bulk) ? 1 : 0;
					aspCheckBoxIndexed.Checked = base.Repository.IsIndexed(attrDef);
					aspLabelCaption.Text = Html(attrDef.RelType.Name + "," + attrDef.Name);
					aspDropDownListChangeAttrType.SelectedValue = attrDef.AttrType.Id;
				}
			}
		}

		public void UpdateBtn_Click(object sender, EventArgs E)
		{
			if (m_urlItemType == "oad")
			{
				IAttrDef attrDef = base.Repository.GetObjAttrDefById(m_attrDefId);

				// Rights are checked after loading the definition, because the package comes from
				// its owning type, and before any change is made.
				base.CheckAuthorization("System.Development", AuthorizationLevel.Write);
				base.CheckAuthorization(attrDef.ObjType.Package, AuthorizationLevel.Write);

				// All field writes and the index flag are applied within one transaction.
				base.Repository.ExecuteTransaction(delegate()
				{
					attrDef.Name = htmlInputName.Value;
					attrDef.DisplayName = htmlInputDispName.Value;
					attrDef.Description = htmlInputDescr.Value;
					// This reverses the Page_Load mapping: index 1 gives Bulk, index 2 gives
					// Table, and anything else gives Standard.
					attrDef.StorageType = (aspDropDownListStorageType.SelectedIndex == 1) ? AttrStorageType.Bulk : (aspDropDownListStorageType.SelectedIndex == 2) ? AttrStorageType.Table : AttrStorageType.Standard;
					base.Repository.SetIndexed(attrDef, aspCheckBoxIndexed.Checked);
				});
			}
			else
			{
				IRelAttrDef attrDef = base.Repository.GetRelAttrDefById(m_attrDefId);

				base.CheckAuthorization("System.Development", AuthorizationLevel.Write);
				base.CheckAuthorization(attrDef.RelType.Package, AuthorizationLevel.Write);

				base.Repository.ExecuteTransaction(delegate()
				{
					attrDef.Name = htmlInputName.Value;
					attrDef.DisplayName = htmlInputDispName.Value;
					attrDef.Description = htmlInputDescr.Value;
					attrDef.StorageType = (aspDropDownListStorageType.SelectedIndex == 1) ? AttrStorageType.Bulk : AttrStorageType.Standard;
					base.Repository.SetIndexed(attrDef, aspCheckBoxIndexed.Checked);
				});
			}

			// Redirecting after the post loads the page afresh, so Page_Load shows the stored
			// values rather than the posted ones.
			Response.Redirect("attrdef_details.aspx?adtp=" + Url(m_urlItemType) + "&adid=" + Url(m_attrDefId));
		}

		public void DestroyBtn_Click(object sender, EventArgs E)
		{
			string redirect = "";
			if (m_urlItemType == "oad")
			{
				IAttrDef attrDef = base.Repository.GetObjAttrDefById(m_attrDefId);
				// The return address points to the owning object type and is read from the
				// definition before it is destroyed.
				redirect = "objtype_details.aspx?otid=" + Url(attrDef.ObjType.Id);

				base.CheckAuthorization("System.Development", AuthorizationLevel.Write);
				base.CheckAuthorization(attrDef.ObjType.Package, AuthorizationLevel.Write);

				base.Repository.ExecuteTransaction(delegate()
				{
					attrDef.Destroy();
				});
			}
			else
			{
				IRelAttrDef attrDef = base.Repository.GetRelAttrDefById(m_attrDefId);
				redirect = "reltype_details.aspx?rtid=" + Url(attrDef.RelType.Id);

				base.CheckAuthorization("System.Development", AuthorizationLevel.Write);
				base.CheckAuthorization(attrDef.RelType.Package, AuthorizationLevel.Write);

				base.Repository.ExecuteTransaction(delegate()
				{
					attrDef.Destroy();
				});
			}
			
			Response.Redirect(redirect);
		}

		public void MoveBtn_Click(object sender, EventArgs E)
		{
			// The definition is always loaded as an object attribute definition, with no adtp
			// check. The target is the selected item's value, which is an object type Id.
			IAttrDef attrDef = base.Repository.GetObjAttrDefById(m_attrDefId);
			IObjType targetObjType = base.Repository.GetObjTypeById(aspDropDownListMoveToObjType.SelectedValue);

			base.CheckAuthorization("System.Development", AuthorizationLevel.Write);
			base.CheckAuthorization(attrDef.ObjType.Package, AuthorizationLevel.Write);
			// The definition changes owner, so write rights are needed on both the source package
			// and the target type's package.
			base.CheckAuthorization(targetObjType.Package, AuthorizationLevel.Write);

			base.Repository.ExecuteTransaction(delegate()
			{
				attrDef.MoveToObjType(targetObjType);
			});
			
			// Request.RawUrl keeps the same adtp and adid, so this page is reloaded for the moved
			// definition.
			Response.Redirect(Request.RawUrl);
		}

		public void ChangeAttrTypeBtn_Click(object sender, EventArgs E)
		{
			// The new type is resolved once, before branching, and is used for either kind of
			// definition.
			IAttrType newAttrType = base.Repository.GetAttrTypeById(aspDropDownListChangeAttrType.SelectedValue);

			if (m_urlItemType == "oad")
			{
				IAttrDef attrDef = base.Repository.GetObjAttrDefById(m_attrDefId);

				base.CheckAuthorization("System.Development", AuthorizationLevel.Write);
				base.CheckAuthorization(attrDef.ObjType.Package, AuthorizationLevel.Write);

				base.Repository.ExecuteTransaction(delegate()
				{
					attrDef.ChangeAttrType(newAttrType);
				});
			}
			else
			{
				IRelAttrDef attrDef = base.Repository.GetRelAttrDefById(m_attrDefId);

				base.CheckAuthorization("System.Development", AuthorizationLevel.Write);
				base.CheckAuthorization(attrDef.RelType.Package, AuthorizationLevel.Write);

				base.Repository.ExecuteTransaction(delegate()
				{
					attrDef.ChangeAttrType(newAttrType);
				});
			}
			
			Response.Redirect(Request.RawUrl);
		}

		/// <summary>
		/// Both fields are filled from the query string in Page_Init on each request and are not
		/// stored anywhere else between requests.
		/// </summary>
		protected string m_attrDefId;
		protected string m_urlItemType;
	}
}
