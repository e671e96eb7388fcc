using System;
using System.Web.UI.WebControls;

namespace RaltaDor.IceNet.Domain.Subscription.Web.UI.Controls
{
    /// <summary>
    /// Beschreibt die event data, die übergeben wird, wenn eine neue Tabellenzeile
    /// für eine Benachrichtigung gebildet worden war
    /// </summary>
    public class NotificationRowAddedEventArgs : EventArgs
    {
        private Notification m_pNotification;
        private bool m_isHeaderRow;
        private TableRow m_pTableRow;
             
        /// <summary>
        /// Erzeugt eine neue Instanz
        /// </summary>
        /// <param name="isHeaderRow"></param>
        /// <param name="pNotification"></param>
        /// <param name="pTableRow"></param>
        public NotificationRowAddedEventArgs(bool isHeaderRow, Notification pNotification, TableRow pTableRow)
        {
            m_isHeaderRow = isHeaderRow;
            m_pNotification = pNotification;
            m_pTableRow = pTableRow;
        }

        /// <summary>
        /// Gibt an, ob der Tabellenkopf gebildet wurde
        /// </summary>
        public bool IsHeaderRow
        {
            get
            {
                return (m_isHeaderRow);
            }
        }

        /// <summary>
        /// die mit der Tabellenzeile assoziierte Benachrichtigung
        /// </summary>
        public Notification Notification
        {
            get { return (m_pNotification); }
        }

        /// <summary>
        /// Die Tabellenzeile
        /// </summary>
        public TableRow TableRow
        {
            get { return (m_pTableRow); }
            // Only the row reference is settable. Assigning a new row here does not put that row
            // into the table.
            set { m_pTableRow = value; }
        }
    }
}
