/*
 * Lets the user reorder the enumeration values of the attribute type named by atid. Page_Init
 * checks write rights on the type's package and wires the up, down and submit controls to
 * client-side script by the list's ClientID. Page_Load fills the list on the first request.
 * ButtonSubmit_Click reads the posted order, turns it back into enum values and stores it with
 * SetEnumValueIndices.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using RaltaDor.IceNet.Web.UI;
using RaltaDor.IceNet.Studio.Web.UI.UserControls;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Database;

namespace RaltaDor.IceNet.Studio.Web.UI
{
	public class AttrTypeOrderEnumsPage : BasePage
	{
		protected System.Web.UI.HtmlControls.HtmlAnchor htmlAnchorUp;
		protected System.Web.UI.HtmlControls.HtmlAnchor htmlAnchorDown;
		protected System.Web.UI.HtmlControls.HtmlSelect htmlSelectEnums;
		protected System.Web.UI.HtmlControls.HtmlInputSubmit htmlButtonSubmit;

		protected override void OnInit(EventArgs e)
		{
			this.Init += new System.EventHandler(Page_Init);
			this.Load += new System.EventHandler(Page_Load);

			base.OnInit(e);
		}

		public void Page_Init(object sender, System.EventArgs E)
		{
			this.SelectedMainTab = "Model";

			IAttrType attrType = base.Repository.GetAttrTypeById(Request.Params["atid"]);
			base.CheckAuthorization(attrType.Package, AuthorizationLevel.Write);

			// Each script call receives the select's client id, and returning the script's result
			// from onclick lets the script cancel the default click action.
			htmlAnchorUp.Attributes["onclick"] = "javascript:return doMoveUp('" + htmlSelectEnums.ClientID + "');";
			htmlAnchorDown.Attributes["onclick"] = "javascript:return doMoveDown('" + htmlSelectEnums.ClientID + "');";
			htmlButtonSubmit.Attributes["onclick"] = "javascript:return doSubmit('" + htmlSelectEnums.ClientID + "');";
		}

		public void Page_Load(object sender, EventArgs E)
		{
			IAttrType attrType = base.Repository.GetAttrTypeById(Request.Params["atid"]);

			if (!IsPostBack) 
			{
				string[] enumValues = attrType.GetEnumValues();

				// Each option value is "enum_" plus the enum value, passed through Url;
				// ButtonSubmit_Click decodes each one and strips the prefix to get the value back.
				foreach(string enumValue in enumValues)
					htmlSelectEnums.Items.Add(new ListItem(enumValue, Url("enum_" + enumValue)));
			}
		}

		public void ButtonSubmit_Click(object sender, EventArgs E)
		{
			IAttrType attrType = base.Repository.GetAttrTypeById(Request.Params["atid"]);
			string[] enumValues = attrType.GetEnumValues();

			// Several options posted under one name arrive joined by commas. Example:
			// "enum_Red,enum_Blue" yields Red and Blue after decoding and prefix removal. If
			// nothing is posted, an empty array is stored.
			string reorderParam = Request.Form[htmlSelectEnums.UniqueID];
			string[] aEnumIds = new string[0];
			if (reorderParam != null)
			{
				aEnumIds = reorderParam.Split(new char[] { ',' });
			}

			for(int i = 0; i < aEnumIds.Length; i++)
			{
				aEnumIds[i] = HttpUtility.UrlDecode(aEnumIds[i]);
				aEnumIds[i] = aEnumIds[i].Remove(0, "enum_".Length); // remove leading "enum_"
			}

			base.Repository.ExecuteTransaction(delegate()
			{
				attrType.SetEnumValueIndices(aEnumIds);
			});

			Response.Redirect("attrtype_details.aspx?atid=" + Url(attrType.Id));
		}
	}
}
