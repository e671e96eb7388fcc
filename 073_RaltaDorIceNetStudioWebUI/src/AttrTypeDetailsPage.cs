/*
 * Shows and edits one attribute type identified by the atid query value: its names, description,
 * Uom, range spec, enumeration values, annotations and package. The first request copies atid into
 * the hidden AttrTypeId field and fills the inputs. After that, each button handler reloads the
 * type from that posted field and checks write rights on "System.Development" and on the type's
 * package. It then performs its change in a repository transaction and redirects back.
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using RaltaDor.IceNet.Web.UI;
using RaltaDor.IceNet.Studio.Web.UI.UserControls;
using RaltaDor.IceNet.Core;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Database;

namespace RaltaDor.IceNet.Studio.Web.UI
{
	public class AttrTypeDetailsPage : BasePage
	{
		protected System.Web.UI.HtmlControls.HtmlInputHidden AttrTypeId;
		protected System.Web.UI.HtmlControls.HtmlInputText UpdateName;
		protected System.Web.UI.HtmlControls.HtmlInputText UpdateDispName;
		protected System.Web.UI.HtmlControls.HtmlInputText UpdateDescr;
		protected System.Web.UI.HtmlControls.HtmlInputText UpdateUom;
		protected System.Web.UI.HtmlControls.HtmlInputText UpdateRangeSpec;
		protected System.Web.UI.HtmlControls.HtmlGenericControl htmlAnnotationsContainer;
		protected System.Web.UI.HtmlControls.HtmlInputText AddEnumValue;
		protected System.Web.UI.HtmlControls.HtmlInputSubmit Submit1;

		protected override void OnInit(EventArgs e)
		{
			this.Init += new System.EventHandler(Page_Init);
			this.Load += new System.EventHandler(Page_Load);

			base.OnInit(e);
		}

		public void Page_Init(object sender, System.EventArgs E)
		{
			this.SelectedMainTab = "Model";

			// Annotations use the query-string id because the hidden field is only filled later,
			// in Page_Load. The control is recreated on every request so that it works on
			// postbacks.
			AnnotationsControl annotationsControl = (AnnotationsControl)LoadControl("UserControls/AnnotationsControl.ascx");
			annotationsControl.AnnotationTarget = base.Repository.GetAttrTypeById(Request.Params["atid"]);
			htmlAnnotationsContainer.Controls.Add(annotationsControl);
		}

		public void Page_Load(object sender, EventArgs E)
		{
			if (!IsPostBack)
			{
				// The hidden field carries the id through postbacks; all handlers read it, not the
				// query string.
				AttrTypeId.Value = Request.Params["atid"];
				IAttrType attrType = base.Repository.GetAttrTypeById(AttrTypeId.Value);
				UpdateName.Value = attrType.Name;
				UpdateDispName.Value = attrType.DisplayName;
				UpdateDescr.Value = attrType.Description;
				UpdateUom.Value = attrType.Uom;
				UpdateRangeSpec.Value = attrType.RangeSpec;
			}
		}

		public void UpdateBtn_Click(object sender, EventArgs E)
		{
			IAttrType attrType = base.Repository.GetAttrTypeById(AttrTypeId.Value);

			base.CheckAuthorization("System.Development", AuthorizationLevel.Write);
			base.CheckAuthorization(attrType.Package, AuthorizationLevel.Write);

			base.Repository.ExecuteTransaction(delegate()
			{
				attrType.Name = UpdateName.Value;
				attrType.DisplayName = UpdateDispName.Value;
				attrType.Description = UpdateDescr.Value;
				attrType.Uom = UpdateUom.Value;
				attrType.RangeSpec = UpdateRangeSpec.Value;
			});
			
			// The redirect reloads the page, so Page_Load shows the stored values.
			Response.Redirect("attrtype_details.aspx?atid=" + Url(AttrTypeId.Value));
		}

		public void DestroyBtn_Click(object sender, EventArgs E)
		{
			IAttrType attrType = base.Repository.GetAttrTypeById(AttrTypeId.Value);

			base.CheckAuthorization("System.Development", AuthorizationLevel.Write);
			base.CheckAuthorization(attrType.Package, AuthorizationLevel.Write);

			base.Repository.ExecuteTransaction(delegate()
			{
				attrType.Destroy();
			});
			// The type no longer exists, so the user is sent back to the model page.
			Response.Redirect("model.aspx");
		}

		public void AddEnumValueBtn_Click(object sender, EventArgs E)
		{
			IAttrType attrType = base.Repository.GetAttrTypeById(AttrTypeId.Value);

			base.CheckAuthorization("System.Development", AuthorizationLevel.Write);
			base.CheckAuthorization(attrType.Package, AuthorizationLevel.Write);

			base.Repository.ExecuteTransaction(delegate()
			{
				attrType.AddEnumValue(AddEnumValue.Value);
			});
			Response.Redirect("attrtype_details.aspx?atid=" + Url(AttrTypeId.Value));
		}

		public void DeleteEnumValueBtn_Click(object sender, EventArgs E)
		{
			IAttrType attrType = base.Repository.GetAttrTypeById(AttrTypeId.Value);

			base.CheckAuthorization("System.Development", AuthorizationLevel.Write);
			base.CheckAuthorization(attrType.Package, AuthorizationLevel.Write);

			// Each value's checkbox is looked up as Url("del_enum_" + value). A checkbox is posted
			// only when it is ticked, so a non-null parameter marks that value for removal.
			// Example: with values A and B and only A ticked, only A is removed.
			string[] enumValues = attrType.GetEnumValues();
			System.Collections.Generic.List<string> enumIds2Remove = new System.Collections.Generic.List<string>();

			foreach (string enumValue in enumValues)
			{
				string checkboxName = Url("del_enum_" + enumValue);
				string s = Request.Params[checkboxName];
				if (s != null)
					enumIds2Remove.Add(enumValue);
			}

			// Removals follow the order of the original enumValues array and run in a single
			// transaction.
			base.Repository.ExecuteTransaction(delegate()
			{
				foreach (string enumValue in enumValues)
					if (enumIds2Remove.Contains(enumValue)) attrType.RemoveEnumValue(enumValue);
			});
			Response.Redirect("attrtype_details.aspx?atid=" + Url(AttrTypeId.Value));
		}

		public void MoveToPackBtn_Click(object sender, EventArgs E)
		{
			IAttrType attrType = base.Repository.GetAttrTypeById(AttrTypeId.Value);
			// The target package id comes from the MoveToPackId request value; both the current
			// and the target package need write rights.
			IPackage targetPackage = base.Repository.GetPackageById(Request["MoveToPackId"]);

			base.CheckAuthorization("System.Development", AuthorizationLevel.Write);
			base.CheckAuthorization(attrType.Package, AuthorizationLevel.Write);
			base.CheckAuthorization(targetPackage, AuthorizationLevel.Write);

			base.Repository.ExecuteTransaction(delegate()
			{
				attrType.MoveToPackage(targetPackage);
			});

			Response.Redirect("attrtype_details.aspx?atid=" + Url(AttrTypeId.Value));
		}

        /// <summary>
        /// Converts the value type to its display name; any value without a case keeps the default
        /// "String".
        /// </summary>
        public string GetAttrValueType(AttrValueType attrValueType)
        {
            string valueType = "String";

            switch (attrValueType)
            {
                case AttrValueType.String:
                    valueType = "String";
                    break;

                case AttrValueType.Enum:
                    valueType = "Enum";
                    break;

                case AttrValueType.Bool:
                    valueType = "Bool";
                    break;

                case AttrValueType.Integer:
                    valueType = "Integer";
                    break;

                case AttrValueType.Real:
                    valueType = "Real";
                    break;

                case AttrValueType.DateTime:
                    valueType = "DateTime";
                    break;
            }

            return valueType;
        }
		
	}
}
