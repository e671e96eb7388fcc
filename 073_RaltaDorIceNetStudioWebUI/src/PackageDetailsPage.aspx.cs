/*
 * Shows and edits one package of the model, chosen by the "pid" request parameter, and creates
 * attribute, object and relationship types inside it. On the first request Page_Load copies the
 * package's fields into the update form and stores the id in a hidden field, which every later
 * postback handler reads back. Each button handler loads the package and checks write rights on
 * "System.Development" and on the package. It then runs its change inside
 * Repository.ExecuteTransaction and redirects to a details page. Cardinality and value-type
 * conversions between list values and the model are handed to AspConvert.
 */
namespace RaltaDor.IceNet.Studio.Web.UI
{
    using System;
    using System.ComponentModel;
    using System.Web;
    using System.Web.SessionState;
    using System.Web.UI;
    using System.Web.UI.HtmlControls;
    using System.Web.UI.WebControls;

    using RaltaDor.IceNet.Core.Database;
    using RaltaDor.IceNet.Core.Model;
    using RaltaDor.IceNet.Web.UI;
	using RaltaDor.IceNet.Studio.Web.UI.UserControls;
	using RaltaDor.IceNet.Studio.Web.UI.Components;

    public class PackageDetailsPage : BasePage
	{
        /// <summary>
        /// Carries the package id across postbacks: it is set once on the first request and then
        /// read by the authorization setup and by every click handler.
        /// </summary>
        protected HtmlInputHidden   PackageId;
        protected HtmlInputText		UpdateName;
        protected HtmlInputText		UpdateDispName;
        protected HtmlTextArea		UpdateDescr;
        protected HtmlInputText		UpdateVersion;

        protected HtmlGenericControl    htmlAnnotationsContainer;

        protected HtmlInputSubmit	Submit3;

        protected HtmlInputSubmit	Submit5;
        protected HtmlInputText		CreateAttrTypeName;
        protected HtmlInputText		CreateAttrTypeDispName;
        protected HtmlTextArea		CreateAttrTypeDescr;
        protected DropDownList		CreateAttrTypeValueType;
        /// <summary>
        /// These list items belong to the value-type dropdown, whose selected value
        /// GetAttrValueType turns into an AttrValueType.
        /// </summary>
        protected ListItem			Option1;
        protected ListItem			Option2;
        protected ListItem			Option3;
        protected ListItem			Option4;
        protected ListItem			Option5;
        protected ListItem			Option6;
        protected HtmlInputText		CreateAttrTypeUom;
        protected HtmlInputText		CreateAttrTypeRangeSpec;

        // ObjType
        protected HtmlInputText		CreateObjTypeName;
        protected HtmlInputText		CreateObjTypeDispName;
        protected HtmlTextArea		CreateObjTypeDescr;
        protected HtmlInputCheckBox	CreateObjTypeAbstract;

        // RelType
        protected HtmlInputText		CreateRelTypeName;
        protected HtmlInputText		CreateRelTypeDispName;
        protected HtmlTextArea		CreateRelTypeDescr;

        protected HtmlInputText		CreateRelTypeDescrFrom;
        /// <summary>
        /// The two cardinality lists feed ConvertCardinalityAsp2Model when a relationship type is
        /// created, and both are preset to C0_n on the first request.
        /// </summary>
        protected ListBox			htmlSelectRelTypeCardFrom;
        protected HtmlInputText		CreateRelTypeDescrTo;
        protected ListBox			htmlSelectRelTypeCardTo;
        protected HtmlInputCheckBox	CreateRelTypeOrderedFrom;
        protected HtmlInputCheckBox	CreateRelTypeOrderedTo;

		protected AuthorizationControl AuthCtl;

        /// <summary>
        /// The handlers are attached before base.OnInit, which raises the Init event, so Page_Init
        /// already runs during this same call.
        /// </summary>
        override protected void OnInit(EventArgs e)
        {
            this.Init += new System.EventHandler(Page_Init);
            this.Load += new System.EventHandler(Page_Load);
            base.OnInit(e);
		}

        public void Page_Init(Object sender, EventArgs E)
        {
			this.SelectedMainTab = "Model";

            // The annotations control is added during Init on every request, postbacks included,
            // so it is part of the control tree each time. Its target is looked up from the query
            // string "pid", not from the hidden field.
            AnnotationsControl AC = (AnnotationsControl)LoadControl("UserControls/AnnotationsControl.ascx");
            AC.AnnotationTarget = this.Repository.GetPackageById(this.Request.Params["pid"]);
            this.htmlAnnotationsContainer.Controls.Add(AC);
		}
		
		public void Page_Load(Object sender, EventArgs E)
        {
            if (!this.IsPostBack)
            {
                // This runs only on the first request; on postbacks the hidden field keeps the
                // posted id, and the form fields keep what the user typed instead of being
                // overwritten.
                this.PackageId.Value = this.Request.Params["pid"];

                IPackage package = this.Repository.GetPackageById(this.PackageId.Value);

                this.UpdateName.Value		= package.Name;
                this.UpdateDispName.Value	= package.DisplayName;
                this.UpdateDescr.Value		= package.Description;
                this.UpdateVersion.Value		= package.Version;

                // The cardinality lists hold AspConvert's string form of each value, so the
                // default C0_n is converted before it is selected.
                this.htmlSelectRelTypeCardFrom.SelectedValue = ConvertCardinalityModel2Asp(Cardinality.C0_n);
                this.htmlSelectRelTypeCardTo.SelectedValue = ConvertCardinalityModel2Asp(Cardinality.C0_n);
            }

			
			// This runs on every request, after the first-request block, so the authorization
			// control always gets the id that is currently in the hidden field.
			this.AuthCtl.ItemType			= AuthorizedItemType.Package;
			this.AuthCtl.ItemId				= this.PackageId.Value;
		}

        public void UpdateBtn_Click(Object sender, EventArgs e)
        {
            IPackage package = this.Repository.GetPackageById(this.PackageId.Value);

			// Both checks come before the transaction: write on the "System.Development" item and
			// write on this package. The other handlers repeat the same pair.
			this.CheckAuthorization("System.Development", AuthorizationLevel.Write);
			this.CheckAuthorization(package, AuthorizationLevel.Write);

            this.Repository.ExecuteTransaction(new Transactional(delegate()
            {
                package.Update(this.UpdateName.Value, this.UpdateDispName.Value, this.UpdateDescr.Value, this.UpdateVersion.Value);
            }));

			// Redirecting after the post reloads the page by GET with the id in the query string,
			// so Page_Load refills the form from the stored package.
			this.Response.Redirect("package_details.aspx?pid=" + IceNetWebPage.Url(package.Id));
        }

        public void AddDependencyBtn_Click(Object sender, EventArgs e)
        {
            IPackage package   = this.Repository.GetPackageById(this.PackageId.Value);
            // The dependency's id is read straight from the posted "AddDependencyId" field, not
            // from a server control.
            IPackage dependent = this.Repository.GetPackageById(this.Request["AddDependencyId"]);

			this.CheckAuthorization("System.Development", AuthorizationLevel.Write);
			this.CheckAuthorization(package, AuthorizationLevel.Write);

			this.Repository.ExecuteTransaction(new Transactional(delegate()
            {
                package.AddDependency(dependent);
            }));

            this.Response.Redirect("package_details.aspx?pid=" + IceNetWebPage.Url(package.Id));
        }

        public void RemoveDependencyBtn_Click(Object sender, EventArgs e)
        {
            IPackage p = this.Repository.GetPackageById(this.PackageId.Value);

			this.CheckAuthorization("System.Development", AuthorizationLevel.Write);
			this.CheckAuthorization(p, AuthorizationLevel.Write);

            // The current dependencies are read before the transaction. Each one is removed only
            // if a request parameter named "rem_dpc_" plus its id was posted, whatever its value.
            // For example, a dependency with Id "P7" goes only when "rem_dpc_P7" is present.
            IPackage[] dependencies = p.GetDependencies();

            this.Repository.ExecuteTransaction(new Transactional(delegate()
            {
                foreach (IPackage d in dependencies)
                {
                    String key = String.Format("rem_dpc_{0}",d.Id);
                    string val = this.Request.Params[key];

                    if (val != null)
                        p.RemoveDependency(d);
                }
            }));

            this.Response.Redirect("package_details.aspx?pid=" + IceNetWebPage.Url(p.Id));
        }

        public void CreateAttrTypeBtn_Click(Object sender, EventArgs e)
        {
            IPackage package = this.Repository.GetPackageById(this.PackageId.Value);

			this.CheckAuthorization("System.Development", AuthorizationLevel.Write);
			this.CheckAuthorization(package, AuthorizationLevel.Write);

            // This is filled inside the transaction delegate and read after it for the redirect;
            // if the delegate never assigns it, the redirect carries an empty id.
            string attrTypeid = "";

            this.Repository.ExecuteTransaction(new Transactional(delegate()
            {
                // The dropdown's selected string is mapped to the model's AttrValueType before the
                // type is created in this package.
                AttrValueType avt = this.GetAttrValueType(this.CreateAttrTypeValueType.SelectedValue);
                IAttrType at = this.Repository.CreateAttrType(this.CreateAttrTypeName.Value, this.CreateAttrTypeDispName.Value, this.CreateAttrTypeDescr.Value, avt, this.CreateAttrTypeUom.Value, this.CreateAttrTypeRangeSpec.Value, package);
                attrTypeid = at.Id;
            }));

			// The browser goes on to the new attribute type's page, with its id URL-encoded by
			// HttpUtility.
			this.Response.Redirect("attrtype_details.aspx?atid=" + HttpUtility.UrlEncode(attrTypeid));
        }


        public void CreateObjTypeBtn_Click(Object sender, EventArgs e)
        {
            IPackage package = this.Repository.GetPackageById(this.PackageId.Value);

			this.CheckAuthorization("System.Development", AuthorizationLevel.Write);
			this.CheckAuthorization(package, AuthorizationLevel.Write);

            string objTypeId = "";

            this.Repository.ExecuteTransaction(new Transactional(delegate()
            {
                IObjType ot = this.Repository.CreateObjType(this.CreateObjTypeName.Value, this.CreateObjTypeDispName.Value, this.CreateObjTypeDescr.Value, this.CreateObjTypeAbstract.Checked, package);
                objTypeId = ot.Id;
            }));

            // The browser goes on to the new object type's page; the abstract flag came from the
            // checkbox's Checked state.
            this.Response.Redirect("objtype_details.aspx?otid=" + HttpUtility.UrlEncode(objTypeId));
        }

        public void CreateRelTypeBtn_Click(Object sender, EventArgs e)
        {
            IPackage package = this.Repository.GetPackageById(this.PackageId.Value);

			this.CheckAuthorization("System.Development", AuthorizationLevel.Write);
			this.CheckAuthorization(package, AuthorizationLevel.Write);

            string relTypeId = "";

            this.Repository.ExecuteTransaction(new Transactional(delegate()
            {
                // Both cardinalities are converted back from the list values, and the two ordered
                // flags come from the From and To checkboxes.
                IRelType rt = this.Repository.CreateRelType(this.CreateRelTypeName.Value, this.CreateRelTypeDispName.Value, this.CreateRelTypeDescr.Value, this.CreateRelTypeDescrFrom.Value, this.CreateRelTypeDescrTo.Value, ConvertCardinalityAsp2Model(this.htmlSelectRelTypeCardFrom.SelectedValue), ConvertCardinalityAsp2Model(this.htmlSelectRelTypeCardTo.SelectedValue), this.CreateRelTypeOrderedFrom.Checked, this.CreateRelTypeOrderedTo.Checked, package);
                relTypeId = rt.Id;
            }));

            // The browser goes on to the new relationship type's page under the "rtid" parameter.
            this.Response.Redirect("reltype_details.aspx?rtid=" + HttpUtility.UrlEncode(relTypeId));
        }

        /// <summary>
        /// These static wrappers pass straight through to AspConvert, so the string form used in
        /// the lists is defined there in one place.
        /// </summary>
        protected static string ConvertCardinalityModel2Asp(Cardinality card)
        {
            return AspConvert.ConvertCardinalityModel2Asp(card);
        }

        protected static Cardinality ConvertCardinalityAsp2Model(string card)
        {
	        return AspConvert.ConvertCardinalityAsp2Model(card);
		}

        /// <summary>
        /// The two GetAttrValueType overloads convert in opposite directions, and the argument type
        /// picks which one runs: a list string gives an AttrValueType, an AttrValueType gives its
        /// list string.
        /// </summary>
        public AttrValueType GetAttrValueType(string attrValueType)
        {
            return AspConvert.ConvertAttrValueTypeAsp2Model(attrValueType);
        }

        public string GetAttrValueType(AttrValueType attrValueType)
        {
            return AspConvert.ConvertAttrValueTypeModel2Asp(attrValueType);
        }
    }
}
