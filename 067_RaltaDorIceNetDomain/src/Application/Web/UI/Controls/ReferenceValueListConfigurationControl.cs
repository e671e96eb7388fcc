/*
 * Builds a two-pane configuration page for reference value lists. The left pane is a tree of enum
 * attribute types whose range spec is "[ReferenceValue]", and choosing one reloads the page with
 * its id in the "atid" request value. The right pane looks for a list object with that type's name
 * in the config folder. If none is found it offers a link to create one; otherwise it shows the
 * object's details, an editable value table and a delete button. The click handlers use fields set
 * while the child controls were built in the same request, and each change ends by redirecting to
 * the current URL.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Sdk;
using RaltaDor.IceNet.Sdk.Utils;
using RaltaDor.IceNet.Web;
using RaltaDor.IceNet.Web.UI;
using RaltaDor.IceNet.Web.UI.Controls;
using RaltaDor.IceNet.Web.Utils;

namespace RaltaDor.IceNet.Domain.Application.Web.UI.Controls
{
    public class ReferenceValueListConfigurationControl : IceNetCompositeControl, INamingContainer
    {
        /// <summary>
        /// Attribute type chosen by the "atid" request value; its Name is the key used both to find
        /// and to create the list object.
        /// </summary>
        private IAttrType _ReferenceValueList;
        /// <summary>
        /// List object named after the chosen attribute type; it stays null when the config folder
        /// or a matching object is missing, and that null selects the create link.
        /// </summary>
        private IObject _ReferenceValueListObject;

        private bool _ReadOnly;
        /// <summary>
        /// Read while the child controls are built: it hides the delete button and is passed to the
        /// value table, so setting it later does not change controls already created.
        /// </summary>
        public bool ReadOnly
        {
            get { return _ReadOnly; }
            set { _ReadOnly = value; }
        }

        private List<IAttrType> _ExcludedAttrTypes;
        /// <summary>
        /// Has only a getter, so callers fill the list in place; they must do so before the child
        /// controls are created, since the filter below reads it there.
        /// </summary>
        public List<IAttrType> ExcludedAttrTypes
        {
            get { return _ExcludedAttrTypes; }
        }


        public ReferenceValueListConfigurationControl(bool isReadonly)
            : base()
        {
            _ReadOnly = isReadonly;
            _ExcludedAttrTypes = new List<IAttrType>();
        }

        protected override void CreateChildControls()
        {
            base.CreateChildControls();
            #region Design
            var wTable = new TableBuilder(new Table());
            this.Controls.Add(wTable.Table);
            wTable.NewRow();
            var wTreeView = new TreeView();
            wTreeView.NodeStyle.CssClass += " ice_link";
            wTreeView.ShowLines = true;
            // Each tree node links back to this URL with "atid" set to the node's attribute type
            // id, so selecting a type reloads the same page.
            string wBaseUrl = this.Page.Request.RawUrl;
            // Request lookups ignore key case, so this is the same "atid" value the tree uses;
            // when it is empty, no list object is looked up and the right pane stays empty.
            string wObjId = this.Page.Request["atId"];
            var wAttrTypes = this.Repository.GetAttrTypes();
            List<IAttrType> wAttrTypeList = new List<IAttrType>();
            foreach (var wAttrType in wAttrTypes)
            {
                // Keeps enum types whose range spec is exactly "[ReferenceValue]"; the exclusion
                // check uses the list's Contains, so it matches by the type's Equals.
                if (wAttrType.ValueType == AttrValueType.Enum && wAttrType.RangeSpec == "[ReferenceValue]" && !this.ExcludedAttrTypes.Contains(wAttrType))
                    wAttrTypeList.Add(wAttrType);
            }

            

            // Erzeuge Links
            string wTitleName = null;
            foreach (var wAttrType in wAttrTypeList)
            {
                if (wAttrType.ValueType == AttrValueType.Enum)
                {
                    string wAttrTypeName = ModelUtils.GetDisplayName(wAttrType);
                    TreeNode wNode = new TreeNode(Html(wAttrTypeName), wAttrType.Id, null, UrlUtils.GetUrlWithParam(wBaseUrl, "atid", wAttrType.Id), "");
                    // Marks the node for the current selection and keeps its display name, which
                    // later becomes the title of the details view.
                    if (wAttrType.Id == this.Page.Request["atid"])
                    {
                        wNode.Selected = true;
                        wTitleName = wAttrTypeName;
                    }
                    wTreeView.Nodes.Add(wNode);
                }
            }

            if (!String.IsNullOrEmpty(this.Page.Request["atid"]))
            {
                // Loaded only when an id is given; otherwise _ReferenceValueList stays null.
                _ReferenceValueList = this.Repository.GetAttrTypeById(this.Page.Request["atid"]);
            }
            // Anzeige
            var wLinkTableCell = wTable.NewCell();
            wLinkTableCell.Controls.Add(wTreeView);
            wLinkTableCell.Width = Unit.Pixel(220);
            wLinkTableCell.Style.Add("border-right", "solid 2px " + WebConfig.Settings.UserInterface.Style.ThemeColor);
            wLinkTableCell.VerticalAlign = VerticalAlign.Top;
            var wContentTableCell = wTable.NewCell();
            wContentTableCell.HorizontalAlign = HorizontalAlign.Left;
            wContentTableCell.VerticalAlign = System.Web.UI.WebControls.VerticalAlign.Top;
            wContentTableCell.Style.Add(HtmlTextWriterStyle.Padding, "10px 10px 10px 10px");

            if (!String.IsNullOrEmpty(wObjId))
            {
                IObjType wReferenceValueList = this.Repository.GetObjTypeByName("IceNet.Application.ReferenceValueList");
                IFolder wConfig;
                // If the folder is missing, the lookup is skipped and the create link is shown;
                // Array.Find returns null when no object carries the type's name.
                if (this.Repository.TryGetFolderByKey("Config.IceNet.Application", out wConfig))
                    _ReferenceValueListObject = Array.Find(wConfig.GetObjects(wReferenceValueList, false, 0), wO => wO.Name == _ReferenceValueList.Name);
                if (_ReferenceValueListObject == null)
                {
                    // Nicht vorhanden -> anlegen
                    LinkButton wCreateItem = new LinkButton();
                    wCreateItem.CssClass = "ice_text";
                    wCreateItem.Text = WebTexts.CreateItem(Html(ModelUtils.GetDisplayName(wReferenceValueList)));
                    // CreateChildControls runs again on postback, so this button is rebuilt and
                    // its Click reaches OnCreateClicked, which relies on the _ReferenceValueList
                    // loaded above.
                    wCreateItem.Click += OnCreateClicked;
                    wContentTableCell.Controls.Add(wCreateItem);
                }
                else
                {
                    // Zeige Objekt an
                    ObjectDetailsControl wDetails = new ObjectDetailsControl(_ReferenceValueListObject);
                    wDetails.ReadOnly = true;
                    wDetails.ShowDescription = false;
                    wDetails.AlternativeTitleName = wTitleName;
                    wContentTableCell.Controls.Add(wDetails);
                    wContentTableCell.Controls.Add(new IceNetLineBreak());
                    Panel wHtmlList = new Panel();
                    wContentTableCell.Controls.Add(wHtmlList);
                    wHtmlList.Width = Unit.Percentage(50d);
                    
                    ReferenceValueTableControl wObjectProperties = new ReferenceValueTableControl();
                    wObjectProperties.ObjectId = _ReferenceValueListObject.Id;
                    wObjectProperties.ReadOnly = _ReadOnly;
                    // The table raises ValuesChanged inside its ExecuteTransaction delegate, so
                    // the config update in OnSubmitDetailsClicked runs within that same delegate,
                    // next to the row change.
                    wObjectProperties.ValuesChanged += new EventHandler(OnSubmitDetailsClicked);
                    wContentTableCell.Controls.Add(wObjectProperties);
                    wContentTableCell.Controls.Add(new IceNetLineBreak());
                    IceNetButton wDeleteObject = new IceNetButton(global::RaltaDor.IceNet.Web.WebTexts.Delete, OnDeletingObject);
                    // The button is always created, but it is added to the page only when editing
                    // is allowed.
                    if (!_ReadOnly)
                        wContentTableCell.Controls.Add(wDeleteObject);

                }
            }

            #endregion Design
        }

        void OnSubmitDetailsClicked(object sender, EventArgs e)
        {
            ConfigUtils.UpdatedConfig(this.Repository);
        }

        void OnDeletingObject(object sender, EventArgs e)
        {
            // Destroys the shown list object and refreshes the config inside one
            // ExecuteTransaction call.
            this.Repository.ExecuteTransaction(delegate()
            {
                _ReferenceValueListObject.Destroy();
                ConfigUtils.UpdatedConfig(this.Repository);
            });
            // The single-argument Redirect ends the response; the rebuilt page then shows the
            // create link because the object is gone.
            Page.Response.Redirect(this.Page.Request.RawUrl);
        }

        void OnCreateClicked(object sender, EventArgs e)
        {
            // Creates the list object in the config folder, named after the selected attribute
            // type, so the next lookup by name finds it after the redirect.
            IFolder wConfig = this.Repository.GetFolderByKey("Config.IceNet.Application");
            IObjType wReferenceValueList = this.Repository.GetObjTypeByName("IceNet.Application.ReferenceValueList");
            this.Repository.ExecuteTransaction(delegate()
            {
                _ReferenceValueListObject = wReferenceValueList.CreateObject(
                    wConfig,
                    _ReferenceValueList.Name, "");
                ConfigUtils.UpdatedConfig(this.Repository);
            });
            Page.Response.Redirect(this.Page.Request.RawUrl);
        }

        /// <summary>
        /// Value table in which every row command runs in a repository transaction, raises
        /// ValuesChanged and then redirects so the table is rebuilt from stored data.
        /// </summary>
        internal class ReferenceValueTableControl : ObjectTableAttributesControl
        {
            public event EventHandler ValuesChanged;

            public ReferenceValueTableControl()
                : base()
            {
                this.SubmitClicked += new EventHandler(OnSubmitRowClicked);
                this.AddClicked += new EventHandler(OnAddRowClicked);
                this.MoveUpClicked += new EventHandler(OnMoveUpRowClicked);
                this.MoveDownClicked += new EventHandler(OnMoveDownRowClicked);
                this.DeleteClicked += new EventHandler(OnDeleteRowClicked);
            }

            void OnSubmitRowClicked(object sender, EventArgs e)
            {
                this.Repository.ExecuteTransaction(delegate()
                {
                    this.SubmitRow();
                    // Submit, delete and add call Object.Touch(); the two move handlers below do
                    // not.
                    this.Object.Touch();
                    RaiseValuesChanged();
                });
                Page.Response.Redirect(this.Page.Request.RawUrl);
            }

            void OnDeleteRowClicked(object sender, EventArgs e)
            {
                this.Repository.ExecuteTransaction(delegate()
                {
                    this.DeleteRow();
                    this.Object.Touch();
                    RaiseValuesChanged();
                });
                Page.Response.Redirect(this.Page.Request.RawUrl);
            }

            void OnMoveDownRowClicked(object sender, EventArgs e)
            {
                this.Repository.ExecuteTransaction(delegate()
                {
                    this.MoveDownRow();
                    RaiseValuesChanged();
                });
                Page.Response.Redirect(this.Page.Request.RawUrl);
            }

            void OnMoveUpRowClicked(object sender, EventArgs e)
            {
                this.Repository.ExecuteTransaction(delegate()
                {
                    this.MoveUpRow();
                    RaiseValuesChanged();
                });
                Page.Response.Redirect(this.Page.Request.RawUrl);
            }

            void OnAddRowClicked(object sender, EventArgs e)
            {
                this.Repository.ExecuteTransaction(delegate()
                {
                    this.AddRow();
                    this.Object.Touch();
                    RaiseValuesChanged();
                });
                Page.Response.Redirect(this.Page.Request.RawUrl);
            }

            void RaiseValuesChanged()
            {
                // With no subscribers the event field is null, so the check avoids invoking a null
                // delegate.
                if (ValuesChanged != null)
                    ValuesChanged(this, new EventArgs());
            }
        }
    }
}
