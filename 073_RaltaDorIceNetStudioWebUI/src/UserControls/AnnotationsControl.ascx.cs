/*
 * Lets a user create an annotation on a target set by the hosting page. On first load the form
 * lists the object types ModelUtils returns for Core.Annotation and all repository packages. The
 * create button builds the annotation in a transaction and opens its details page.
 * AnnotationTarget must be set before ButtonCreate_Click runs, because it is passed straight to
 * CreateAnnotation.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using RaltaDor.IceNet.Studio.Web.UI.Components;
using RaltaDor.IceNet.Core;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Database.UserManagement;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Sdk;
using RaltaDor.IceNet.Sdk.Utils;
using RaltaDor.IceNet.Domain.AuditTrail.BusinessObjects;

namespace RaltaDor.IceNet.Studio.Web.UI.UserControls
{
	public class AnnotationsControl : BaseUserControl
	{
		protected IAnnotationTarget m_pAnnotationTarget;

		protected System.Web.UI.WebControls.DropDownList aspDdlType;
		protected System.Web.UI.WebControls.TextBox aspTbxName;
		protected System.Web.UI.WebControls.DropDownList aspDdlPackage;
		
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
			// The lists are filled only on the first request; on postback, view state restores the
			// items and the user's selection.
			if (!IsPostBack)
			{
				// object types
				ICollection<IObjType> colObjTypes = ModelUtils.GetAllObjTypesOf(Repository.GetObjTypeByName("Core.Annotation"), false);
				foreach (IObjType pObjType in colObjTypes)
				{
					// The item value is the type id, which ButtonCreate_Click turns back into a
					// type with GetObjTypeById.
					aspDdlType.Items.Add(new ListItem(pObjType.DisplayName, pObjType.Id));
				}

				// packages
				IPackage[] arPackages = Repository.GetPackages();
				foreach (IPackage pPackage in arPackages)
				{
					aspDdlPackage.Items.Add(new ListItem(pPackage.DisplayName, pPackage.Id));
				}
			}
		}

		public IAnnotationTarget AnnotationTarget
		{
			get { return m_pAnnotationTarget; }
			set { m_pAnnotationTarget = value; }
		}

		protected void ButtonCreate_Click(object sender, EventArgs e)
		{
			IObjType pObjType = Repository.GetObjTypeById(aspDdlType.SelectedValue);
			IPackage pPackage = Repository.GetPackageById(aspDdlPackage.SelectedValue);
			// id is assigned inside the transaction delegate and read after it returns, which
			// works because the delegate captures the local variable.
			string id = "";

			Repository.ExecuteTransaction(delegate()
			{
				id = pObjType.CreateAnnotation(m_pAnnotationTarget, aspTbxName.Text, "", pPackage).Id;
			});

			// The new id is URL-encoded before being placed in the query string.
			Response.Redirect("object_details.aspx?oid=" + Url(id));
		}
	}
}
