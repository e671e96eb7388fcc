/*
 * Shows a yes/no confirmation for deleting one object type. On Yes it destroys the type inside a
 * repository transaction and redirects to BackUrl with its otid parameter emptied; on No it
 * redirects to BackUrl unchanged. ObjType must be set before child controls are built, because
 * CreateChildControls and the click handler both read its Id.
 */
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Domain.Development.Web.UI.Components;
using RaltaDor.IceNet.Sdk;
using RaltaDor.IceNet.Web;
using RaltaDor.IceNet.Web.UI.Controls;
using RaltaDor.IceNet.Web.Utils;

namespace RaltaDor.IceNet.Domain.Development.Web.UI.Controls
{
    public class ObjTypeDeletePageControl : ItemDeleteControlPage
    {
        private IObjType m_pObjType = null;

        public IObjType ObjType
        {
            get { return m_pObjType; }
            // Clearing ChildControlsCreated makes ASP.NET rebuild the breadcrumb and message box
            // for the new type the next time child controls are ensured.
            set {
                ChildControlsCreated = false;
                m_pObjType = value; }
        }
        protected override void CreateChildControls()
        {
            base.CreateChildControls();

            // Check the auth
            base.CheckAuth(ModelAdminActions.ObjTypeDelete, m_pObjType.Id);

            // Create the breadcrumb
            m_pBreadCrumb = new ModelBreadCrumbBuilder(Page).Build(m_pObjType);
            Controls.Add(m_pBreadCrumb);
            
            // Message box
            m_pMessageBox = new MessageBox(WebTexts.DeleteItem(IceNetTexts.ObjType), 
                                           WebTexts.DeleteItemConfirmation(m_pObjType.DisplayName), 
                                           MessageBoxButtons.YesNo);
            m_pMessageBox.ButtonClicked += new MessageBoxResultEventHandler(pMessageBox_ButtonClicked);
            Controls.Add(m_pMessageBox);
        }

        private void pMessageBox_ButtonClicked(object sender, MessageBoxResultEventArgs e)
        {
            // An invalid page ignores the click; otherwise the delete permission is checked again
            // on this postback before anything is destroyed.
            if (!Page.IsValid)
                return;

            // Check the auth
            base.CheckAuth(ModelAdminActions.ObjTypeDelete, m_pObjType.Id);

            if(e.Result==MessageBoxResult.Yes)
            {
                // Execute the transaction
                Repository.ExecuteTransaction(delegate() {
                    m_pObjType.Destroy();
                });

                // otid is emptied so the back page no longer selects the type just destroyed.
                Page.Response.Redirect( UrlUtils.GetUrlWithParam(BackUrl, "otid", ""));
            }
            else
            {
                Page.Response.Redirect(BackUrl);
            }

            
        }


       
    }
}
