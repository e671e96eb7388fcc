/*
 * Creates a child folder under the folder named by the "fid" request value. Page_Init loads that
 * folder into m_pFolder and requires write access to it. The create button handler checks that
 * access again and creates the child from the two form inputs inside a repository transaction. It
 * then redirects to commander.aspx.
 */
#region Загрузка библиотек и компонентов

using System;
using RaltaDor.IceNet.Core;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Domain.Development.Service;
using RaltaDor.IceNet.Sdk.Service;
using RaltaDor.IceNet.Web;
using RaltaDor.IceNet.Web.Service;
using RaltaDor.IceNet.Web.UI;

#endregion

namespace RaltaDor.IceNet.Studio.Web.UI
{
  public class FolderCreatePage : BasePage
    {
        /// <summary>
        /// Parent folder loaded in Page_Init; the click handler relies on it being set before
        /// postback events run.
        /// </summary>
        protected IFolder m_pFolder;

        /// <summary>
        /// Its value becomes the new folder's name.
        /// </summary>
        protected HtmlInputText htmlCreateObjectName;
        protected HtmlTextArea htmlCreateObjectDescr;

        protected override void OnInit(EventArgs e)
        {
            // Handlers must be attached before base.OnInit raises Init, otherwise Page_Init would
            // never run.
            InitializeComponent();
            
            base.OnInit(e);
        }

        /// <summary>
        /// Необходимый метод для поддержки конструктора ASP.NET Web Form — не используйте
        /// редактор кода для изменения его содержимого.
        /// </summary>
        private void InitializeComponent()
        {
            this.Init += new System.EventHandler(this.Page_Init);
            this.Load += new System.EventHandler(this.Page_Load);

        }

        /// <summary>
        /// Init event handler
        /// </summary>
        /// <param name="sender">Event sender</param>
        /// <param name="e">Event arguments</param>
        protected void Page_Init(object sender, System.EventArgs e)
        {
            // folder
            m_pFolder = Repository.GetFolder(Request["fid"]);

            // check 
            CheckAuthorization(m_pFolder, AuthorizationLevel.Write);
        }
    
        protected void Page_Load(object sender, System.EventArgs E)
        {
            
        }
    
        /// <summary>
        /// The child is created in the repository transaction before the redirect.
        /// </summary>
        protected void CreateFolderBtn_Click(object sender, EventArgs e)
        {
            // check 
            CheckAuthorization(m_pFolder, AuthorizationLevel.Write);

            // folder path 
            string folderId = "";

            // transaction
            Repository.ExecuteTransaction(new Transactional(() =>
            {                         
                // folder
                var folder = m_pFolder.CreateChild(htmlCreateObjectName.Value, htmlCreateObjectDescr.Value);
                // folder ident
                folderId = folder.Id;
            })
            );
            // redirect
            Response.Redirect("commander.aspx");
        }

  }
}
