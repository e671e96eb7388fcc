/*
 * Page control for choosing an attribute type. It shows a model tree whose attribute type cells
 * link back to this page with a select parameter. When that parameter is present, it looks the
 * attribute type up and hands its id, display name, value type, unit and range to the refresh
 * helper, which is built from the URL-decoded ids request parameter.
 */
namespace RaltaDor.IceNet.Domain.Development.Web.UI.Controls {
    using System;
    using System.Collections.Generic;
    using System.Web;
    using System.Web.UI;
    using System.Web.UI.WebControls;
    using RaltaDor.IceNet.Core;
    using RaltaDor.IceNet.Core.Model;
    using RaltaDor.IceNet.Sdk;
    using RaltaDor.IceNet.Sdk.Utils;
    using RaltaDor.IceNet.Web;
    using RaltaDor.IceNet.Web.Ajax.UI;
    using RaltaDor.IceNet.Web.Ajax.UI.Controls;
    using RaltaDor.IceNet.Web.UI.Controls;
    using RaltaDor.IceNet.Domain.Development.Web.UI.Components;

    public class SelectAttrTypePage : ModelManagmentControl {

        private string[] _visiblePackegesNames;

        #region Private Fields

        //Controls
        private PlaceHolder _Holder;

        //Helpers
        private RefreshOpenerHelper _RefreshHelper;

        #endregion


        #region Public Properties

        public string[] VisiblePackegesNames {
            get { return _visiblePackegesNames; }
            set {
                // Clearing ChildControlsCreated makes the next EnsureChildControls rebuild the
                // tree with the new package filter.
                base.ChildControlsCreated = false;
                _visiblePackegesNames = value;
            }
        }

        #endregion


        public SelectAttrTypePage() {
            Load += new EventHandler(Page_Load);
        }

        private void Page_Load(Object sender, EventArgs e) {
            // Child controls must exist before the helper is used, because _RefreshHelper is
            // created only in CreateChildControls.
            EnsureChildControls();

            _RefreshHelper.RegisterScript(Page);

            // Runs only when a select value is present, as in the links the tree builds; a plain
            // load only registers the script.
            if (!string.IsNullOrEmpty(Page.Request["select"])) {
                IAttrType attr = Repository.GetAttrTypeById(Page.Request["select"]);

                _RefreshHelper.AssignValue("nameControl", attr.Id);
                _RefreshHelper.AssignValue("valueControl", attr.DisplayName);
                _RefreshHelper.AssignValue("valueType", attr.ValueType.ToString());
                _RefreshHelper.AssignValue("unit", attr.Uom);
                _RefreshHelper.AssignValue("range", attr.RangeSpec);
            }


        }

        protected override void CreateChildControls() {
            // The read permission check runs before any control is built.
            this.CheckAuth(ModelAdminActions.ReadMode);
            _Holder = new PlaceHolder();
            Controls.Add(_Holder);

            _RefreshHelper = new RefreshOpenerHelper(HttpUtility.UrlDecode(Page.Request["ids"]));
            _RefreshHelper.AddRefreshOpenerControls(_Holder);

            DhtmlTreeControl treeControl = new DhtmlTreeControl(new ModelTree());
            // RawUrl keeps the current query string, and the tree builds its select links on top
            // of it.
            treeControl.UserParams.SetAttribute(ModelTreeAttributes.LinkUrl, Page.Request.RawUrl);
            treeControl.UserParams.SetAttribute(ModelTreeAttributes.ImgAttrType, Page.ClientScript.GetWebResourceUrl(typeof(ModelBreadCrumbBuilder), "RaltaDor.IceNet.Domain.Development.Web.UI.Images.attributetype.png"));
            treeControl.UserParams.SetAttribute(ModelTreeAttributes.ImgPackage, Page.ClientScript.GetWebResourceUrl(typeof(ModelBreadCrumbBuilder), "RaltaDor.IceNet.Domain.Development.Web.UI.Images.package.png"));
            // Package names are appended after the identifiers already set, and
            // ModelTree.InitUserParams reads these as the packages to show; with none, every
            // package is listed.
            if (_visiblePackegesNames != null && _visiblePackegesNames.Length > 0) {
                List<string> identifiers = new List<string>();
                identifiers.AddRange(treeControl.UserParams.Identifiers);
                identifiers.AddRange(_visiblePackegesNames);
                treeControl.UserParams.Identifiers = identifiers.ToArray();
            }
            Controls.Add(treeControl);
        }

    }

}
