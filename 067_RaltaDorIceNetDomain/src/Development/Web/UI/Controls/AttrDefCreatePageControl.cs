/*
 * Shows a form for creating an attribute definition on one object type and saves it when the form
 * is submitted. ObjType must be set before the child controls are built, because the permission
 * check, the breadcrumb and the validator message all read it. Two server validators run on
 * postback before the submit handler. The first rejects a name whose qualified attribute type
 * already exists with a different value type. The second rejects a name the object type already
 * defines. On success the new definition is created inside a repository transaction and the user
 * is redirected to BackUrl, with the new Id added to it.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Sdk;
using RaltaDor.IceNet.Web;
using RaltaDor.IceNet.Web.UI;
using RaltaDor.IceNet.Web.UI.Controls;
using RaltaDor.IceNet.Domain.Development.Web.UI.Components;
using RaltaDor.IceNet.Domain.Resources;
using RaltaDor.IceNet.Web.Utils;

namespace RaltaDor.IceNet.Domain.Development.Web.UI.Controls
{
	public class AttrDefCreatePageControl : ModelManagmentControl
	{
		#region Child controls

		private AttrDefControl m_pAttrDefDetails;
		private ActionBox m_pActionBox;
		private ActionBoxItem m_pBackActionBoxItem;
		private Label m_pTitle;
		private CustomValidator m_pValidator;
		private CustomValidator m_pDefExistsValidator;
		private BreadCrumb m_pBreadCrumb;

		#endregion

		#region Properties

		/// <summary>
		/// The back action item copies this value when it is created, so a changed URL needs a
		/// rebuild to take effect.
		/// </summary>
		private string m_strBackUrl;
		public string BackUrl
		{
			get
			{
				return m_strBackUrl;
			}
			set
			{
				// Only a real change clears ChildControlsCreated, so assigning the same URL again,
				// or null in place of an empty string, keeps the existing controls.
				if (Nvl (m_strBackUrl, "").CompareTo (Nvl (value, "")) != 0)
					ChildControlsCreated = false;
				m_strBackUrl = value;
			}
		}

		public string Title
		{
			get
			{
				// m_pTitle exists only after CreateChildControls has run, so it has to be ensured
				// before its Text is read.
				this.EnsureChildControls();

				if (String.IsNullOrEmpty (m_pTitle.Text))
				    m_pTitle.Text = WebTexts.CreateItem (IceNetTexts.AttrDef) + "...";

				return m_pTitle.Text;
			}
		}

		IObjType m_pObjType = null;
		public IObjType ObjType
		{
			get
			{
				return m_pObjType;
			}
			set
			{
				// Every assignment forces a rebuild, because the breadcrumb, the permission check
				// and the cvDefExists message are all built from the object type.
				ChildControlsCreated = false;
				m_pObjType = value;
			}
		}

		#endregion

		protected override void CreateChildControls()
		{
			CheckAuth(ModelAdminActions.AttrDefCreate, m_pObjType.Id);

			m_pBreadCrumb = new ModelBreadCrumbBuilder (Page).Build(m_pObjType);
			Controls.Add(m_pBreadCrumb);

			m_pTitle = new Label();
			m_pTitle.CssClass = "ice_text_title";
			Controls.Add(m_pTitle);

			m_pActionBox = new ActionBox();
			m_pActionBox.Title = WebTexts.Actions;

			m_pBackActionBoxItem = new ActionBoxItem(WebTexts.Back, m_strBackUrl);
			m_pActionBox.Items.Add(m_pBackActionBoxItem);

			Controls.Add(m_pActionBox);

			m_pAttrDefDetails = new AttrDefControl();
			m_pAttrDefDetails.ReadOnly = false;
			m_pAttrDefDetails.ID = "adc";
			m_pAttrDefDetails.SubmitButtonClicked += delegate(object sender, EventArgs e)
				{
					// IsValid is false when either CustomValidator below failed, so nothing is
					// created.
					if (!Page.IsValid) return;

					// The permission is checked again on the postback, not only when the form was
					// built.
					CheckAuth(ModelAdminActions.AttrDefCreate, m_pObjType.Id);

					// Copied to a local so the transaction delegate can replace it with the URL
					// carrying the new definition's Id.
					string strBackUrl = BackUrl;

					Repository.ExecuteTransaction(new Transactional(delegate()
					{
						IAttrDef pAttrDef = m_pAttrDefDetails.CreateAttrDef(m_pObjType.Package.Name, m_pObjType);
						strBackUrl = UrlUtils.GetUrlWithParam(strBackUrl, "adid", pAttrDef.Id);
					}));

					// Runs only after ExecuteTransaction returns, so the redirect URL already
					// holds the "adid" of the created definition.
					Page.Response.Redirect(strBackUrl);
				};
			Controls.Add(m_pAttrDefDetails);

			m_pValidator = new CustomValidator();
			m_pValidator.ID = "cvExists";
			m_pValidator.ErrorMessage = SR.Development_AttributeTypeWithTheSameNameAlreadyExistsAndValueTypeDoesntMatch;
			m_pValidator.Display = ValidatorDisplay.None;
			m_pValidator.ServerValidate += delegate(object source, ServerValidateEventArgs args)
				{
					// For example, package "Sales" and name "Price" give "Sales.Price".
					string qualifiedName = m_pObjType.Package.Name + "." + m_pAttrDefDetails.Name;

					IAttrType atype;
					if (Repository.TryGetAttrTypeByName(qualifiedName, out atype))
					{
						// An existing attribute type of that name is acceptable only when its
						// value type equals the one chosen in the form; a name with no type
						// passes.
						args.IsValid = atype.ValueType == m_pAttrDefDetails.AttrValueType;
					}
					else
					{
						args.IsValid = true;
					}
				};
			Controls.Add(m_pValidator);

			m_pDefExistsValidator = new CustomValidator();
			m_pDefExistsValidator.ID = "cvDefExists";
			m_pDefExistsValidator.ErrorMessage = SR.Development_AttributeDefinitionAlreadyExistsInObjectType(m_pObjType.Name);
			m_pDefExistsValidator.Display = ValidatorDisplay.None;
			m_pDefExistsValidator.ServerValidate += delegate(object source, ServerValidateEventArgs args)
				{
					IAttrDef def;
					// Any existing definition with this name on the object type makes the page
					// invalid, whatever its value type.
					if (m_pObjType.TryGetAttrDefByName (m_pAttrDefDetails.Name, out def))
					{
						args.IsValid = false;
					}
					else
					{
						args.IsValid = true;
					}
				};
			Controls.Add(m_pDefExistsValidator);
		}

		protected override void Render(HtmlTextWriter writer)
		{
			m_pBreadCrumb.RenderControl(writer);
			writer.AddAttribute(HtmlTextWriterAttribute.Cellspacing, "0");
			writer.AddAttribute(HtmlTextWriterAttribute.Class, "ice_objectdetails");
			writer.AddStyleAttribute(HtmlTextWriterStyle.Width, "100%");
			writer.RenderBeginTag(HtmlTextWriterTag.Table);
			writer.AddStyleAttribute(HtmlTextWriterStyle.VerticalAlign, "top");
			writer.RenderBeginTag(HtmlTextWriterTag.Tr);

			//-------------------------------

			writer.AddAttribute(HtmlTextWriterAttribute.Class, "ice_objectdetails");
			writer.RenderBeginTag(HtmlTextWriterTag.Td);

			// Reading Title also fills in the default title text when the label is still empty.
			string strTitle = Title; // Don't delete EnsureChildControls()

			m_pTitle.RenderControl(writer);
			m_pValidator.RenderControl(writer);
			m_pDefExistsValidator.RenderControl(writer);
			m_pAttrDefDetails.RenderControl(writer);
			writer.RenderEndTag();

			//-------------------------------

			writer.AddAttribute(HtmlTextWriterAttribute.Class, "ice_objectdetails_lastcolumn");
			writer.AddAttribute(HtmlTextWriterAttribute.Align, "right");
			writer.RenderBeginTag(HtmlTextWriterTag.Td);
			m_pActionBox.RenderControl(writer);
			writer.RenderEndTag();

			//-------------------------------

			writer.RenderEndTag();
			writer.RenderEndTag();
		}
	}
}
