/*
 * Builds the confirmation page for deleting one attribute type. After the base controls, it adds a
 * breadcrumb for the type and an OK/Cancel message box. The box's click handler either destroys
 * the type in a repository transaction or simply goes back. AttrType must be set before child
 * controls are built.
 */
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

namespace RaltaDor.IceNet.Domain.Development.Web.UI.Controls {
    public class AttrTypeDeletePageControl : ItemDeleteControlPage {

        #region Fields

        private IAttrType m_attrType;

        #endregion
        #region Properties

        public IAttrType AttrType {
            get { return m_attrType; }
            set {
                ChildControlsCreated = false;
                m_attrType = value;
            }
        }

        #endregion

        protected override void CreateChildControls() {

            // The base controls are created first, and this class then adds its own breadcrumb and
            // message box.
            base.CreateChildControls();

            CheckAuth(ModelAdminActions.AttrTypeDelete, m_attrType.Id);

            m_pBreadCrumb = new ModelBreadCrumbBuilder(Page).Build(m_attrType);
            Controls.Add(m_pBreadCrumb);

            m_pMessageBox = new MessageBox(WebTexts.DeleteItem(IceNetTexts.AttrType),
                WebTexts.DeleteItemConfirmation(m_attrType.DisplayName),
                MessageBoxButtons.OKCancel);
            m_pMessageBox.ButtonClicked += this.MsgBox_ButtonClicked;
            Controls.Add(m_pMessageBox);
        }

        #region MsgBox_ButtonClicked

        void MsgBox_ButtonClicked(object sender, MessageBoxResultEventArgs e) {
            if (!Page.IsValid) {
                return;
            }
            // OK and Yes both confirm. Any other result, including Cancel, skips deletion and
            // returns to BackUrl unchanged.
            if (e.Result == MessageBoxResult.OK ||
                e.Result == MessageBoxResult.Yes) {

                CheckAuth(ModelAdminActions.AttrTypeDelete, m_attrType.Id);

                Repository.ExecuteTransaction(delegate {
                    m_attrType.Destroy();
                });

                // After deletion, atid is set to an empty value in the back URL, so the redirect
                // does not carry the removed type's id.
                Page.Response.Redirect(UrlUtils.GetUrlWithParam(BackUrl, "atid", ""));
            }
            else {
                Page.Response.Redirect(BackUrl);
            }
        }

        #endregion

    }

}
