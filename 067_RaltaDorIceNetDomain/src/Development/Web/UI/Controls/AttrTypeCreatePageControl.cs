/*
 * Builds the page for creating a new attribute type inside m_package. CreateChildControls
 * assembles a breadcrumb, a title, an action box with a back link, an editable AttrTypeControl and
 * a duplicate-name validator, and Render lays them out by hand. On postback the submit handler
 * proceeds only when the page is valid. It then creates the type in a repository transaction and
 * redirects to BackUrl with the new id added. Package must be set before child controls are built,
 * because CreateChildControls and both handlers read m_package.
 */
using System;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using RaltaDor.IceNet.Domain.Development.Web.UI.Components;
using RaltaDor.IceNet.Web;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Sdk;
using RaltaDor.IceNet.Web.UI;
using RaltaDor.IceNet.Web.UI.Controls;
using RaltaDor.IceNet.Web.Utils;
using RaltaDor.IceNet.Domain.Resources;

namespace RaltaDor.IceNet.Domain.Development.Web.UI.Controls {

    public class AttrTypeCreatePageControl : ModelManagmentControl {

        #region Fields

        private IPackage m_package;
        private string m_backUrl;

        private ActionBox m_pActionBox;
        private ActionBoxItem m_pBox;
        private Label m_pTitle;
        private AttrTypeControl m_pAttrTypeControl;
        private BreadCrumb m_pBreadCrumb;
        private CustomValidator m_pCvExists;

        #endregion
        #region Properties

        /// <summary>
        /// Setting the package always marks child controls for rebuilding, so the next
        /// EnsureChildControls recreates them for the new package.
        /// </summary>
        public IPackage Package {
            get { return m_package; }
            set {
                ChildControlsCreated = false;
                m_package = value;
            }
        }

        /// <summary>
        /// A rebuild is forced only when the value differs from the current one, with both sides
        /// passed through Nvl with an empty default. The back link built in CreateChildControls
        /// embeds this URL.
        /// </summary>
        public string BackUrl {
            get { return m_backUrl; }
            set {
                if (Nvl(m_backUrl, "").CompareTo(Nvl(value, "")) != 0) {
                    ChildControlsCreated = false;
                }
                m_backUrl = value;
            }
        }

        #endregion

        #region ctor

        public AttrTypeCreatePageControl() {
        }

        #endregion

        #region CreateChildControls

        /// <summary>
        /// Authorization is checked before any child control is created. It is checked against the
        /// owning package's id because the attribute type does not exist yet.
        /// </summary>
        protected override void CreateChildControls() {
            CheckAuth(ModelAdminActions.AttrTypeCreate, m_package.Id);

            m_pBreadCrumb = new ModelBreadCrumbBuilder(Page).Build();
            Controls.Add(m_pBreadCrumb);

            m_pTitle = new Label();
            m_pTitle.Text = WebTexts.CreateItem(IceNetTexts.AttrType);
            m_pTitle.CssClass = "ice_text_title";
            Controls.Add(m_pTitle);

            m_pActionBox = new ActionBox();
            m_pActionBox.Title = WebTexts.Actions;
            m_pBox = new ActionBoxItem(WebTexts.Back, m_backUrl);
            m_pActionBox.Items.Add(m_pBox);
            Controls.Add(m_pActionBox);

            m_pAttrTypeControl = new AttrTypeControl();
            m_pAttrTypeControl.ReadOnly = false;
            m_pAttrTypeControl.SubmitButtonClicked += AttrTypeControlSubmitClicked;
            Controls.Add(m_pAttrTypeControl);

            m_pCvExists = new CustomValidator();
            m_pCvExists.ID = "cvExists";
            m_pCvExists.ErrorMessage = SR.Development_AttributeTypeWithTheSameNameAlreadyExists;
            // Display None keeps the error message out of the form itself, leaving it to whatever
            // validation summary the page shows.
            m_pCvExists.Display = ValidatorDisplay.None;
            m_pCvExists.ServerValidate += this.CvExists_ServerValidate;
            Controls.Add(m_pCvExists);
        }

        /// <summary>
        /// The full name is the package name, a dot and the name typed in the form, so package Core
        /// and name Color give Core.Color. The page is valid only when no attribute type with that
        /// name is found, and the found object is discarded.
        /// </summary>
        void CvExists_ServerValidate(object source, ServerValidateEventArgs args) {
            IAttrType _dummy;
            args.IsValid = !Repository.TryGetAttrTypeByName(m_package.Name + "." + m_pAttrTypeControl.Name, out _dummy);
        }

        #endregion

        void AttrTypeControlSubmitClicked(object sender, EventArgs e) {
            // Page.IsValid includes the cvExists check, so a duplicate name stops here.
            if (!Page.IsValid) {
                return;
            }
            // Authorization is checked again because this runs on the postback, separately from
            // the check made while building the controls.
            CheckAuth(ModelAdminActions.AttrTypeCreate, m_package.Id);

            // result starts as the back URL and is rewritten inside the transaction to carry atid
            // with the new type's id, so the redirect below includes it.
            string result = m_backUrl;

            Repository.ExecuteTransaction(delegate {
                IAttrType attrType = this.m_pAttrTypeControl.CreateAttrType(m_package);
                result = UrlUtils.GetUrlWithParam(result, "atid", attrType.Id);
            });

            Page.Response.Redirect(result);
        }

        /// <summary>
        /// Draws the breadcrumb above a one-row table: the left cell holds the title and the form,
        /// and the right cell holds the action box.
        /// </summary>
        protected override void Render(HtmlTextWriter writer) {

            m_pBreadCrumb.RenderControl(writer);

            writer.AddAttribute(HtmlTextWriterAttribute.Cellspacing, "0");
            writer.AddAttribute(HtmlTextWriterAttribute.Class, "ice_objectdetails");
            writer.AddStyleAttribute(HtmlTextWriterStyle.Width, "100%");
            writer.RenderBeginTag(HtmlTextWriterTag.Table);
            writer.AddStyleAttribute(HtmlTextWriterStyle.VerticalAlign, "top");
            writer.RenderBeginTag(HtmlTextWriterTag.Tr);

            writer.AddAttribute(HtmlTextWriterAttribute.Class, "ice_objectdetails");
            writer.RenderBeginTag(HtmlTextWriterTag.Td);
            m_pTitle.RenderControl(writer);
            m_pAttrTypeControl.RenderControl(writer);
            writer.RenderEndTag();//td

            writer.AddAttribute(HtmlTextWriterAttribute.Class, "ice_objectdetails_lastcolumn");
            writer.AddAttribute(HtmlTextWriterAttribute.Align, "right");
            writer.RenderBeginTag(HtmlTextWriterTag.Td);
            m_pActionBox.RenderControl(writer);
            writer.RenderEndTag();//td

            writer.RenderEndTag();//tr	
            writer.RenderEndTag();//table
        }

    }

}
