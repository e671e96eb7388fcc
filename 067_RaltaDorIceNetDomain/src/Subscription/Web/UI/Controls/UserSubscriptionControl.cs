using System;
using System.Collections.Generic;
using System.Web.UI;
using System.Web.UI.WebControls;
using RaltaDor.IceNet.Domain.Subscription.BusinessObjects;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Web.UI;
using RaltaDor.IceNet.Web.UI.Controls;
using RaltaDor.IceNet.Web.Utils;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Web;
using RaltaDor.IceNet.Sdk.Utils;

namespace RaltaDor.IceNet.Domain.Subscription.Web.UI.Controls
{
    /// <summary>
    /// Zeigt eine Liste der Abonnements der ausgewählten Benutzers an
    /// </summary>
    public class UserSubscriptionControl : IceNetWebControl, INamingContainer
    {
        private ISubscriber m_pSubscriber;
        private IObjType m_pObjTypeFolderInfo;

        private QueryTableControl m_pQueryTableControl;
        private bool m_readOnly = true;
        private bool m_showHeader = true;
        private bool m_showButtons = true;
        private bool m_showSelectAll = true;
        private int m_pageSize = 10;
        TableBuilder.CssStyles m_cssStyles = TableBuilder.CssStyles.DataTable;

        /// <summary>
        /// Caches the result for each object type ID across rows, so each type is looked up in the
        /// repository only once.
        /// </summary>
        private Dictionary<string, bool> m_dicIsFolderInfo = new Dictionary<string, bool>();

        public UserSubscriptionControl()
        {
        }

        #region events
        public event QueryTableDynamicCellEventHandler Display;
        #endregion

        #region properties

        /// <summary>
        /// Der Benutzers, dessen abonnementliste angezegit werden soll
        /// </summary>
        public ISubscriber Subscriber
        {
            get
            { return (m_pSubscriber); }
            set
            { m_pSubscriber = value; }   
        }

        /// <summary>
        /// Legt fest, ob die Liste im Lese- oder Schreibmodus angezeigt wird.
        /// Sonst werden Checkboxen angezeigt
        /// </summary>
        public bool ReadOnly
        {
            get { return (m_readOnly); }
            set { m_readOnly = value; }
        }

        /// <summary>
        /// Bestimmt, ob ein Header für die Abonnementtabelle erstellt wird
        /// </summary>
        public bool ShowHeader
        {
            get { return (m_showHeader); }
            set { m_showHeader = value; }
        }

        /// <summary>
        /// Bestimmt, ob die Buttons oberhalb der ersten Zeile angezeigt werden
        /// </summary>
        public bool ShowButtons
        {
            get { return (m_showButtons); }
            set { m_showButtons = value; }
        }

        /// <summary>
        /// Stilvorlagen
        /// </summary>
        public TableBuilder.CssStyles CssStyles
        {
            get { return (m_cssStyles); }
            set { m_cssStyles = value; }
        }

        /// <summary>
        /// Bestimmt, ob die Option "alle auswählen" angezeigt wird
        /// </summary>
        public bool ShowSelectAll
        {
            get { return (m_showSelectAll); }
            set { m_showSelectAll = value; }
        }

        /// <summary>
        /// Aktuell eingestellte Benachrichtigungsanzahl pro Seite
        /// </summary>
        public int PageSize
        {
            get { return (m_pageSize); }
            set { m_pageSize = value; }
        }
        #endregion properties

        #region event handler

        /// <summary>
        /// Der Benutzer hat einen Löschknopf angeklicckt
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DeleteBtn_Click(object sender, EventArgs e)
        {
            Repository.ExecuteTransaction(new Transactional(() =>
            {
                DeleteSelectedSubsciptions();
            }));
            Page.Response.Redirect(Page.Request.RawUrl);
        }

        #endregion event handler

        #region public methods
        /// <summary>
        /// Löscht die gewählten Abonnements
        /// </summary>
        public void DeleteSelectedSubsciptions()
        {
            // Each selected item is taken as a relationship ID and destroyed. All of them run in
            // the caller's single transaction.
            if (m_pQueryTableControl != null && m_pQueryTableControl.SelectedItems != null)
            {
                foreach (string xidSubscriptionMail in m_pQueryTableControl.SelectedItems)
                {
                    Repository.GetRelationship(xidSubscriptionMail).Destroy();
                }
            }
        }

        /// <summary>
        /// Bestimmt, ob der Datentyp des Objekts einem Folderinfo-Objekt entspricht
        /// </summary>
        /// <param name="e"></param>
        /// <returns></returns>
        public bool IsFolderInfo(QueryTableDynamicCellEventArgs e)
        {
            bool isFolderInfo = false;

            string objTypeId = GetObjTypeId(e);
            if (!m_dicIsFolderInfo.TryGetValue(objTypeId, out isFolderInfo))
            {
                // If no folder-info type has been set, the result depends on what IsSubtypeOf does
                // with a null argument.
                if (Repository.GetObjTypeById(objTypeId).IsSubtypeOf(m_pObjTypeFolderInfo))
                {
                    isFolderInfo = true;
                }

                // cache result
                m_dicIsFolderInfo.Add(objTypeId, isFolderInfo);
            }

            return (isFolderInfo);
        }

        /// <summary>
        /// Gibt die ID des Objekts des Abonnements an
        /// </summary>
        /// <param name="e"></param>
        /// <returns></returns>
        public string GetObjId(QueryTableDynamicCellEventArgs e)
        {
            // These accessors depend on the column order of the subscription query: 0 is the
            // object ID, 3 the folder ID, 5 the type ID, 6 the type and 7 the display-name input.
            return (e.DbRow[0].ToString());
        }

        /// <summary>
        /// Gibt die ID des übergeordneten Ordners des Abonnements an
        /// </summary>
        /// <param name="e"></param>
        /// <returns></returns>
        public string GetFolderId(QueryTableDynamicCellEventArgs e)
        {
            return (e.DbRow[3].ToString());
        }

        /// <summary>
        /// Gibt die ID des Typs des Objekts an
        /// </summary>
        /// <param name="e"></param>
        /// <returns></returns>
        public string GetObjTypeId(QueryTableDynamicCellEventArgs e)
        {
            return (e.DbRow[5].ToString());
        }

        /// <summary>
        /// Gibt den Typ des Objekts an
        /// </summary>
        /// <param name="e"></param>
        /// <returns></returns>
        public string GetObjType(QueryTableDynamicCellEventArgs e)
        {
            return (e.DbRow[6].ToString());
        }

        /// <summary>
        /// Gibt den Anzeigenamen des Objekttyps an
        /// </summary>
        /// <param name="e"></param>
        /// <returns></returns>
        public string GetObjTypeDisplayName(QueryTableDynamicCellEventArgs e)
        {
            return (ModelUtils.GetObjTypeDisplayName(e.DbRow[6].ToString(), e.DbRow[7].ToString()));
        }
        #endregion public methods
    }
}
