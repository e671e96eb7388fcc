/*
 * Shows and edits one relationship type, chosen by the "rtid" request parameter, in the model
 * section of the studio. The first page load copies the type's fields into the form and keeps its
 * id in a hidden field. Every button handler then reloads the type from that hidden id, checks
 * write rights on "System.Development" and on the type's package, and runs its change as one
 * delegate passed to Repository.ExecuteTransaction. Each handler ends with a redirect, so the
 * browser's next request is a plain GET and reloading the page does not post the change again.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using RaltaDor.IceNet.Studio.Web.UI.Components;
using RaltaDor.IceNet.Studio.Web.UI.UserControls;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Sdk;
using RaltaDor.IceNet.Web;
using RaltaDor.IceNet.Web.UI;


namespace RaltaDor.IceNet.Studio.Web.UI
{
  public class RelTypeDetailsPage : BasePage
  {
    protected HtmlInputHidden RelTypeId;
    protected HtmlInputText UpdateName;
    protected HtmlInputText UpdateDispName;
    protected HtmlInputText UpdateDescr;
    protected HtmlInputText htmlUpdateDescrFrom;
    protected ListBox htmlSelectCardFrom;
    protected HtmlInputText htmlUpdateDescrTo;
    protected ListBox htmlSelectCardTo;
    protected HtmlInputCheckBox UpdateOrderedFrom;
    protected HtmlInputCheckBox UpdateOrderedTo;
    protected HtmlInputCheckBox UpdateExtended;
    protected HtmlGenericControl htmlAnnotationsContainer;
    protected HtmlInputSubmit Submit3;
    protected HtmlInputText AddAttrDefName;
    protected HtmlInputText AddAttrDefDispName;
    protected HtmlInputText AddAttrDefDescr;
    protected DropDownList AddAttrDefPackageId;

    protected override void OnInit(EventArgs e) {
      this.Init += new EventHandler(Page_Init);
      this.Load += new EventHandler(Page_Load);
      base.OnInit(e);
    }

    /// <summary>
    /// Runs on every request, postbacks included, so the annotations user control is in the control
    /// tree before posted data and events reach it. It reads the target from the query parameter
    /// because the hidden field's posted value is not loaded yet during Init.
    /// </summary>
    public void Page_Init(Object sender, EventArgs E) {
      this.SelectedMainTab = "Model";

      AnnotationsControl pCtrlCommentary = (AnnotationsControl)LoadControl("UserControls/AnnotationsControl.ascx");
      pCtrlCommentary.AnnotationTarget = Repository.GetRelTypeById(Request.Params["rtid"]);
      htmlAnnotationsContainer.Controls.Add(pCtrlCommentary);
    }

    public void Page_Load(Object sender, EventArgs E) {
      if (!IsPostBack) {
        // The id is kept in a hidden field so that later postbacks, whose handlers all read
        // RelTypeId.Value, still know which type they act on.
        RelTypeId.Value = Request.Params["rtid"];
        IRelType pRelType = Repository.GetRelTypeById(RelTypeId.Value);

        UpdateName.Value      = pRelType.Name;
        UpdateDispName.Value  = pRelType.DisplayName;
        UpdateDescr.Value     = pRelType.Description;
        
        htmlUpdateDescrFrom.Value     = pRelType.DescriptionFrom;
        htmlUpdateDescrTo.Value       = pRelType.DescriptionTo;

        // Model cardinality values are mapped to the item values of the two list boxes.
        // UpdateBtn_Click maps them back with ConvertCardinalityAsp2Model.
        htmlSelectCardFrom.SelectedValue = AspConvert.ConvertCardinalityModel2Asp(pRelType.CardinalityFrom);
        htmlSelectCardTo.SelectedValue   = AspConvert.ConvertCardinalityModel2Asp(pRelType.CardinalityTo);

        UpdateOrderedFrom.Checked = pRelType.IsOrderedFrom;
        UpdateOrderedTo.Checked   = pRelType.IsOrderedTo;

        // The extended flag is read through the repository rather than from the type itself, and
        // UpdateBtn_Click writes it back the same way with SetExtended.
        UpdateExtended.Checked = Repository.IsExtended(pRelType);
      }
      if (!IsPostBack) {
        IPackage[] aPackages = Repository.GetPackages();
        // Packages are sorted with CPackageSortComparer before listing. Each item shows the name
        // passed through Html and holds the id passed through IceNetWebPage.Url as its value.
        Array.Sort(aPackages, new CPackageSortComparer());
        foreach (IPackage pPackage in aPackages) {
          AddAttrDefPackageId.Items.Add(new ListItem(Html(pPackage.Name), IceNetWebPage.Url(pPackage.Id)));
        }
      }
    }

    public void UpdateBtn_Click(Object sender, EventArgs e) {
      IRelType pRelType = Repository.GetRelTypeById(RelTypeId.Value);

      // Write rights are checked twice: once on the system-wide "System.Development" item and once
      // on the package that owns this type.
      CheckAuthorization("System.Development", AuthorizationLevel.Write);
      CheckAuthorization(pRelType.Package, AuthorizationLevel.Write);

      // Every form field and the extended flag are applied inside the single delegate given to
      // ExecuteTransaction.
      Repository.ExecuteTransaction(new Transactional(delegate() {
        pRelType.Name         = UpdateName.Value;
        pRelType.DisplayName  = UpdateDispName.Value;
        pRelType.Description  = UpdateDescr.Value;

        pRelType.DescriptionFrom  = htmlUpdateDescrFrom.Value;
        pRelType.DescriptionTo    = htmlUpdateDescrTo  .Value;

        pRelType.CardinalityFrom = AspConvert.ConvertCardinalityAsp2Model(htmlSelectCardFrom.SelectedValue);
        pRelType.CardinalityTo   = AspConvert.ConvertCardinalityAsp2Model(htmlSelectCardTo  .SelectedValue);

        pRelType.IsOrderedFrom = UpdateOrderedFrom.Checked;
        pRelType.IsOrderedTo   = UpdateOrderedTo  .Checked;

        Repository.SetExtended(pRelType, UpdateExtended.Checked);
      }));

      // Redirects back to this page for the same id, so the form is refilled from the stored
      // values.
      this.Response.Redirect("reltype_details.aspx?rtid=" + IceNetWebPage.Url(pRelType.Id)); 
    }

    public void DestroyBtn_Click(Object sender, EventArgs e) {
      IRelType pRelType = Repository.GetRelTypeById(RelTypeId.Value);

      CheckAuthorization("System.Development", AuthorizationLevel.Write);
      CheckAuthorization(pRelType.Package, AuthorizationLevel.Write);

      Repository.ExecuteTransaction(new Transactional(delegate() {
        pRelType.Destroy();
      }));

      // The type no longer exists after Destroy, so control goes to the model overview instead of
      // back to this page.
      this.Response.Redirect("model.aspx");
    }

    public void AddRoleBtn_Click(Object sender, EventArgs e) {
      IRelType pRelType = Repository.GetRelTypeById(RelTypeId.Value);

      CheckAuthorization("System.Development", AuthorizationLevel.Write);
      CheckAuthorization(pRelType.Package, AuthorizationLevel.Write);

      // Get other parameters
      IObjType   pObjType = Repository.GetObjTypeById(Request["ObjTypeId"]);
      // Any value other than exactly "From", including a missing parameter, selects Direction.To.
      Direction  dir      = (Request["RelDirection"] == "From" ? Direction.From : Direction.To);

      Repository.ExecuteTransaction(new Transactional(delegate() {
        pRelType.AddObjType(pObjType, dir);
      }));

      this.Response.Redirect("reltype_details.aspx?rtid=" + IceNetWebPage.Url(pRelType.Id)); 
    }

    public void DelRoleBtn_Click(Object sender, EventArgs e) {
      IRelType pRelType = Repository.GetRelTypeById(RelTypeId.Value);

      CheckAuthorization("System.Development", AuthorizationLevel.Write);
      CheckAuthorization(pRelType.Package, AuthorizationLevel.Write);

      // Each related object type has a checkbox named "rem_from_<id>" or "rem_to_<id>", and
      // browsers post only checked boxes. A non-null form value therefore means that role is to be
      // removed. For example, checking only the To-side box of a type with id X posts "rem_to_X"
      // and removes just that To role.
      Repository.ExecuteTransaction(new Transactional(delegate() {
        // Do the removing
        IObjType[] objTypeFrom = pRelType.GetRelatedTypes(Direction.From);
        foreach (IObjType srcObjTypeRole in objTypeFrom) {
          string sCheckName = "rem_from_" + srcObjTypeRole.Id;
          string sFormValue = Request.Params[sCheckName];
          if (sFormValue != null) {
            pRelType.RemoveObjType(srcObjTypeRole, Direction.From);
          }
        }

        IObjType[] objTypeTo = pRelType.GetRelatedTypes(Direction.To);
        foreach (IObjType srcObjTypeRole in objTypeTo) {
          string sCheckName = "rem_to_" + srcObjTypeRole.Id;
          string sFormValue = Request.Params[sCheckName];
          if (sFormValue != null) {
            pRelType.RemoveObjType(srcObjTypeRole, Direction.To);
          }
        }
      }));

      this.Response.Redirect("reltype_details.aspx?rtid=" + IceNetWebPage.Url(pRelType.Id)); 
    }

    public void AddAttrDefBtn_Click(Object sender, EventArgs e) {
      IRelType pRelType = Repository.GetRelTypeById(RelTypeId.Value);
      // The attribute type id comes straight from the request form, not from a server control
      // declared on this page.
      IAttrType pAttrType = Repository.GetAttrTypeById(Request["AddAttrDefTypeId"]);

      CheckAuthorization("System.Development", AuthorizationLevel.Write);
      CheckAuthorization(pRelType.Package, AuthorizationLevel.Write);

      Repository.ExecuteTransaction(new Transactional(delegate() {
        pRelType.CreateAttrDef(AddAttrDefName.Value, AddAttrDefDispName.Value, AddAttrDefDescr.Value, pAttrType);
      }));

      this.Response.Redirect("reltype_details.aspx?rtid=" + IceNetWebPage.Url(pRelType.Id));
    }

    public void DestroyAttrDefBtn_Click(Object sender, EventArgs e) {
      IRelType pRelType = Repository.GetRelTypeById(RelTypeId.Value);
      // The definitions are read before the checks and the transaction. The loop below destroys
      // only those whose "rem_<id>" checkbox was posted.
      IRelAttrDef[] aAttrDefs = pRelType.GetAttrDefs();

      CheckAuthorization("System.Development", AuthorizationLevel.Write);
      CheckAuthorization(pRelType.Package, AuthorizationLevel.Write);

      // Only destroy AttrDefs when checkmark "rem_<AttrDefId>" is set
      // This is required because Browsers do not post an unchecked checkbox.
      Repository.ExecuteTransaction(new Transactional(delegate() {
        foreach (IRelAttrDef pAttrDef in aAttrDefs) {
          string sCheckName = "rem_" + pAttrDef.Id;
          string sFormValue = Request.Params[sCheckName];
          if (sFormValue != null) {
            pAttrDef.Destroy();
          }
        }
      }));

      this.Response.Redirect("reltype_details.aspx?rtid=" + IceNetWebPage.Url(pRelType.Id));    
    }
    public void MoveToPackBtn_Click(Object sender, EventArgs e) {
      IRelType pRelType = Repository.GetRelTypeById(RelTypeId.Value);
      IPackage pPackage = Repository.GetPackageById(Request["MoveToPackId"]);

      CheckAuthorization("System.Development", AuthorizationLevel.Write);
      CheckAuthorization(pRelType.Package, AuthorizationLevel.Write);
      // Moving needs write rights on both the current and the target package, in addition to
      // "System.Development".
      CheckAuthorization(pPackage, AuthorizationLevel.Write);

      Repository.ExecuteTransaction(new Transactional(delegate() {
        pRelType.MoveToPackage(pPackage);
      }));

      this.Response.Redirect("reltype_details.aspx?rtid=" + IceNetWebPage.Url(pRelType.Id));    
    }
  }
}
