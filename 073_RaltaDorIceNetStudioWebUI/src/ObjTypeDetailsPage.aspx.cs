/*
 * ASP.NET Web Forms code-behind for a page that shows and edits one object type from the
 * repository model, chosen by the "otid" request parameter. OnInit wires Page_Init and Page_Load.
 * Page_Init mounts an annotations control for the type, and Page_Load fills the edit fields and
 * the package list on first load only. Page_Load also stores the id in a hidden field so later
 * postbacks act on the same type. Each button handler reloads the type from that hidden id, checks
 * write authorization, makes its change inside Repository.ExecuteTransaction, and then redirects.
 */
namespace RaltaDor.IceNet.Studio.Web.UI
{
	using System;
	using System.Collections.Generic;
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

	public class ObjTypeDetailsPage : BasePage
	{
        /// <summary>
        /// Carries the type id across postbacks; the click handlers read the id from here rather
        /// than from the query string.
        /// </summary>
        protected HtmlInputHidden		ObjTypeId;

        protected HtmlInputText			UpdateName;
        protected HtmlInputText			UpdateDispName;
        protected HtmlInputText			UpdateDescr;
        protected HtmlInputCheckBox		UpdateAbstract;
		protected HtmlInputCheckBox		UpdateBulk;
		protected HtmlInputCheckBox		UpdateExtended;
        protected HtmlInputSubmit		Submit1;

        protected HtmlGenericControl    htmlAnnotationsContainer;

        protected HtmlInputText			CreateSubtypeName;
        protected HtmlInputText			CreateSubtypeDispName;
        protected HtmlInputText			CreateSubtypeDescr;
        protected HtmlInputCheckBox		CreateSubtypeAbstract;

        protected HtmlInputText			AddAttrDefName;
        protected HtmlInputText			AddAttrDefDispName;
        protected HtmlInputText			AddAttrDefDescr;
        protected DropDownList			AddAttrDefPackageId;

        /// <summary>
        /// The handlers are attached before base.OnInit because base.OnInit raises the Init event,
        /// so Page_Init runs during this same init phase.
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

            // The control is loaded and added in Init on every request, postbacks included, so
            // that it exists before view state and posted data are processed; at Init the hidden
            // field has not yet received posted data, so the id comes from Request.Params.
            AnnotationsControl AC = (AnnotationsControl)LoadControl("UserControls/AnnotationsControl.ascx");
            AC.AnnotationTarget = this.Repository.GetObjTypeById(this.Request.Params["otid"]);
            this.htmlAnnotationsContainer.Controls.Add(AC);
		}

        public void Page_Load(Object sender, EventArgs E)
        {
            // This runs on the first request only; on a postback the fields already hold the
            // posted values, and refilling them here would overwrite the user's edits.
            if (!this.IsPostBack)
            {
                this.ObjTypeId.Value = this.Request.Params["otid"];

                IObjType obj_type = this.Repository.GetObjTypeById(this.ObjTypeId.Value);

                this.UpdateName.Value			= obj_type.Name;
                this.UpdateDispName.Value		= obj_type.DisplayName;
                this.UpdateDescr.Value			= obj_type.Description;
                this.UpdateAbstract.Checked		= obj_type.IsAbstract;
				this.UpdateBulk.Checked			= obj_type.IsBulk;
				this.UpdateExtended.Checked		= this.Repository.IsExtended(obj_type);
            }

            // The list is filled once; on postback a DropDownList keeps its items through view
            // state, so adding them again would duplicate every package.
            if (!this.IsPostBack)
            {
                IPackage[] packages = this.Repository.GetPackages();
                Array.Sort(packages, new CPackageSortComparer());

                foreach (IPackage package in packages)
                    this.AddAttrDefPackageId.Items.Add(new ListItem(base.Html(package.Name), IceNetWebPage.Url(package.Id)));
            }
        }

		public void UpdateBtn_Click(Object sender, EventArgs e)
        {
            IObjType ot = this.Repository.GetObjTypeById(this.ObjTypeId.Value);

			// Write access is required both to the area named by the string and to the package
			// that owns the type, and both checks come before any change is made.
			this.CheckAuthorization("System.Development", AuthorizationLevel.Write);
			this.CheckAuthorization(ot.Package, AuthorizationLevel.Write);

			// All property assignments and the extended flag are applied inside one transaction
			// delegate.
			this.Repository.ExecuteTransaction(new Transactional(delegate()
            {
                ot.Name         = this.UpdateName.Value;
                ot.DisplayName  = this.UpdateDispName.Value;
                ot.Description  = this.UpdateDescr.Value;
                ot.IsAbstract   = this.UpdateAbstract.Checked;
				ot.IsBulk		= this.UpdateBulk.Checked;

				this.Repository.SetExtended(ot, this.UpdateExtended.Checked);
            }));

            // Redirecting after the change reloads the page as a fresh request, so Page_Load
            // repopulates the fields from the stored type.
            this.Response.Redirect("objtype_details.aspx?otid=" + IceNetWebPage.Url(ot.Id));
        }

        public void CreateSubtypeBtn_Click(Object sender, EventArgs e)
        {
            IObjType    ot = this.Repository.GetObjTypeById(this.ObjTypeId.Value);
            // The target package comes from a raw posted field, not a server control, so the form
            // must post a field named CreateSubtypePackId.
            IPackage	tp = this.Repository.GetPackageById(this.Request["CreateSubtypePackId"]);

			this.CheckAuthorization("System.Development", AuthorizationLevel.Write);
			this.CheckAuthorization(ot.Package, AuthorizationLevel.Write);
			// Creating a subtype also needs write access to the package that will hold the new
			// type.
			this.CheckAuthorization(tp, AuthorizationLevel.Write);

            // The delegate captures this variable; it is set inside the transaction and read after
            // ExecuteTransaction returns, to redirect to the new type.
            string newId = "";

			this.Repository.ExecuteTransaction(new Transactional(delegate()
            {
                IObjType st = this.Repository.CreateObjType(this.CreateSubtypeName.Value, this.CreateSubtypeDispName.Value, this.CreateSubtypeDescr.Value, this.CreateSubtypeAbstract.Checked, tp);
				// A subtype created from the root type gets no explicit supertype link; from any
				// other type, the new type is given that type as its supertype.
				if (ot != this.Repository.RootObjType)
				{
					st.AddSupertype(ot);
				}

                newId = st.Id;
            }));

            this.Response.Redirect("objtype_details.aspx?otid=" + IceNetWebPage.Url(newId));
        }

        public void RemoveSupertypeBtn_Click(Object sender, EventArgs e)
        {
            IObjType ot = this.Repository.GetObjTypeById(this.ObjTypeId.Value);

			this.CheckAuthorization("System.Development", AuthorizationLevel.Write);
			this.CheckAuthorization(ot.Package, AuthorizationLevel.Write);

            IObjType[] supertypes = ot.GetSupertypes();

            List<string> supertypeIds = new List<string>();

            foreach (IObjType supertype in supertypes)
            {
                // For a supertype with id "abc" the key is "rem_st_abc"; browsers do not post
                // unchecked checkboxes, so only a null value counts as not selected and the posted
                // content is ignored.
                String key = String.Format("rem_st_{0}",supertype.Id);
                string val = this.Request.Params[key];

                if (val != null)
				{
					supertypeIds.Add(supertype.Id);
				}
            }

			// The selection is gathered before the transaction, and the removal loop walks the
			// array fetched earlier and removes only the collected ids.
			this.Repository.ExecuteTransaction(new Transactional(delegate()
            {
                foreach (IObjType supertype in supertypes)
				{
					if (supertypeIds.Contains(supertype.Id))
					{
						ot.RemoveSupertype(supertype);
					}
				}
            }));

            this.Response.Redirect("objtype_details.aspx?otid=" + IceNetWebPage.Url(ot.Id));
        }

        public void AddSupertypeBtn_Click(Object sender, EventArgs e)
        {
            IObjType ot = this.Repository.GetObjTypeById(this.ObjTypeId.Value);
            // The supertype to add comes from the posted field AddSupertypeId.
            IObjType st = this.Repository.GetObjTypeById(this.Request["AddSupertypeId"]);

			this.CheckAuthorization("System.Development", AuthorizationLevel.Write);
			this.CheckAuthorization(ot.Package, AuthorizationLevel.Write);

			this.Repository.ExecuteTransaction(new Transactional(delegate()
            {
				ot.AddSupertype(st);
            }));

            this.Response.Redirect("objtype_details.aspx?otid=" + IceNetWebPage.Url(ot.Id));
        }

        public void AddAttrDefBtn_Click(Object sender, EventArgs e)
        {
            IObjType    ot = this.Repository.GetObjTypeById(this.ObjTypeId.Value);
            // The attribute type comes from the posted field AddAttrDefTypeId and is passed with
            // the name, display name and description to CreateAttrDef.
            IAttrType	at = this.Repository.GetAttrTypeById(this.Request["AddAttrDefTypeId"]);

			this.CheckAuthorization("System.Development", AuthorizationLevel.Write);
			this.CheckAuthorization(ot.Package, AuthorizationLevel.Write);

			this.Repository.ExecuteTransaction(new Transactional(delegate()
            {
                ot.CreateAttrDef(this.AddAttrDefName.Value, this.AddAttrDefDispName.Value, this.AddAttrDefDescr.Value, at);
            }));

            this.Response.Redirect("objtype_details.aspx?otid=" + IceNetWebPage.Url(ot.Id));
        }

        public void DestroyAttrDefBtn_Click(Object sender, EventArgs e)
        {
            IObjType    ot = this.Repository.GetObjTypeById(this.ObjTypeId.Value);
            IAttrDef[]	ad = ot.GetAttrDefs(false);

			this.CheckAuthorization("System.Development", AuthorizationLevel.Write);
			this.CheckAuthorization(ot.Package, AuthorizationLevel.Write);

            List<string> attrDefIds = new List<string>();
            foreach (IAttrDef attrDef in ad)
            {
                // Same selection scheme as supertype removal, with the key prefix "rem_"; for an
                // attribute definition "x1" the posted checkbox must be named "rem_x1".
                String key = String.Format("rem_{0}",attrDef.Id);
                string val = this.Request.Params[key];

                if (val != null)
				{
					attrDefIds.Add(attrDef.Id);
				}
            }

			this.Repository.ExecuteTransaction(new Transactional(delegate()
            {
                foreach (IAttrDef attrDef in ad)
				{
					if (attrDefIds.Contains(attrDef.Id))
					{
						attrDef.Destroy();
					}
				}
            }));

			this.Response.Redirect("objtype_details.aspx?otid=" + IceNetWebPage.Url(ot.Id));
		}

        public void DestroyBtn_Click(Object sender, EventArgs e)
        {
            IObjType ot = this.Repository.GetObjTypeById(this.ObjTypeId.Value);

			this.CheckAuthorization("System.Development", AuthorizationLevel.Write);
			this.CheckAuthorization(ot.Package, AuthorizationLevel.Write);

            this.Repository.ExecuteTransaction(new Transactional(delegate()
            {
                ot.Destroy();
            }));

            // Once the type is destroyed it no longer has a details page, so the redirect goes to
            // the model overview instead.
            this.Response.Redirect("model.aspx");
        }

        public void MoveToPackBtn_Click(Object sender, EventArgs e)
        {
            IObjType    ot = this.Repository.GetObjTypeById(this.ObjTypeId.Value);
            IPackage	tp = this.Repository.GetPackageById(this.Request["MoveToPackId"]);

            this.CheckAuthorization("System.Development", AuthorizationLevel.Write);
			this.CheckAuthorization(ot.Package, AuthorizationLevel.Write);
			// A move needs write access to both the current package and the target package read
			// from MoveToPackId.
			this.CheckAuthorization(tp, AuthorizationLevel.Write);

            this.Repository.ExecuteTransaction(new Transactional(delegate()
            {
                ot.MoveToPackage(tp);
            }));

            this.Response.Redirect("objtype_details.aspx?otid=" + IceNetWebPage.Url(ot.Id));
        }
    }
}
