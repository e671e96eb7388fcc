#region Загрузка библиотек и компонентов

using System;
using RaltaDor.IceNet.Core;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Collections.Generic;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Domain.Development.Service;
using RaltaDor.IceNet.Web.Service;
using RaltaDor.IceNet.Web.UI;


#endregion
namespace RaltaDor.IceNet.Studio.Web.UI
{
    /// <summary>
    /// Страница для удаления папок
    /// </summary>
    public class FolderDeletePage : BasePage
    {
        #region Элементы управления

        #region  Контроллы формы

        /// <summary>
        /// Метка содержимого папки для удаления
        /// </summary>
        protected Label lblFolders;

        /// <summary>
        /// Список папок для удаления
        /// </summary>
        protected Table tblFolders;

        /// <summary>
        /// Строка состояния удаления каталога
        /// </summary>
        protected Label lblObjectsInFolder;

        /// <summary>
        /// Кнопка удаления папки
        /// </summary>
        protected Button btnDelete;

        /// <summary>
        /// Кнопка отмены удаления папки
        /// </summary>
        protected Button btnCancel;

        #endregion

        #endregion

        #region Процедуры и функции

        #region Специфические процедуры и фнкции
        /// <summary>
        /// Список папок для удаления
        /// </summary>
        private List<string> foldersToDelete = new List<string>();
        #endregion

        #region Процедуры и функции, сформированные конструктором форм
        /// <summary>
        /// Page load event handler
        /// </summary>
        /// <param name="sender">Event sender</param>
        /// <param name="e">Event arguments</param>
        protected void Page_Load(object sender, EventArgs e)
        {
            // This runs on every request, postbacks included. The delete and cancel handlers run
            // after Load and rely on foldersToDelete being filled here.
            lblFolders.Text = L10n("T_FoldersToDelete") + ":";

           
            // folders to delete
            string fids = Request["fids"];
            // list of ids
            if (!string.IsNullOrEmpty(fids))
            {
                // "fids" is a comma-separated list, for example "3,7" gives ["3","7"]. A missing
                // or empty value leaves the list empty. Empty entries and duplicates are kept as
                // they are.
                foldersToDelete.AddRange(fids.Split(','));
            }
            // Stays true unless some folder has objects or child folders, so an empty list counts
            // as empty.
            bool folder_empties = true;
            IFolder F;

            // loop foldera
            foreach (string fid in foldersToDelete)
            {
                // folder
                F = Repository.GetFolder(fid);

                // check if empty
                if (F.GetObjectsCount() > 0 || F.GetChildFolders().Length != 0)
                {
                    folder_empties = false;
                }

                // table row
                TableRow row = new TableRow();
                // table cell
                TableCell cell = new TableCell();
                // The name is HTML-encoded because cell.Text is written into the page as raw
                // markup.
                cell.Text = string.Format("<img src='images/folder.gif' alt='folder' /> {0}", HttpUtility.HtmlEncode(F.Name));

                // add
                row.Controls.Add(cell);
                // Rows are added on every load, so the table is rebuilt on postbacks too.
                tblFolders.Controls.Add(row);
            }
            // not postback
            if (!IsPostBack)
            {
                // ok 
                if (!folder_empties)
                {
                    // The confirmation text is set only on the first request, not on postbacks.
                    lblObjectsInFolder.Text = L10n("T_ConfirmationDeleteFoldersNotEmpty");
                }
                else
                {
                    lblObjectsInFolder.Text = L10n("T_ConfirmationDeleteFoldersEmpty");
                }
            }
        }

        /// <summary>
        /// Обработчик события нажатия кнопки Удалить/Delete
        /// </summary>
        /// <param name="sender">Объект, сгенерировавший событие</param>
        /// <param name="e">Параметры события</param>
        public void btnDeleteClick(object sender, System.EventArgs e)
        {
            // The parent of the first folder is read before anything is deleted, because it is
            // needed afterwards as the redirect target.
            IFolder F = foldersToDelete.Count > 0 ? Repository.GetFolder(foldersToDelete[0]).ParentFolder : null;
            // "0" is used when there are no ids or the first folder has no parent.
            string folder_id = F?.Id ?? "0";

            // transaction
            Repository.ExecuteTransaction(new Transactional(() =>
            {
                // cycle by folders
                foreach (string fid in foldersToDelete)
                {
                    // delete folder
                    WebApplicationServiceAdapter<StudioService>.Instance.FolderDestroy(fid);
                }
            })
            );

            // redirect
            Response.Redirect("folder_details.aspx?fid=" + Url(folder_id));
        }
       

        /// <summary>
        /// Обработчик события нажатия кнопки Отменить/Cancel
        /// </summary>
        /// <param name="sender">Объект, сгенерировавший событие</param>
        /// <param name="e">Параметры события</param>
        public void btnCancelClick(object sender, System.EventArgs e)
        {
            // redirect
            Response.Redirect("folder_details.aspx?fid=" + Url(foldersToDelete.Count==1? Repository.GetFolder(foldersToDelete[0]).Id :"0"));
        }

        #endregion

        #endregion

    }
}
