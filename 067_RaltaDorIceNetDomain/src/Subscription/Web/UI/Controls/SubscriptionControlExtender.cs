using System;
using System.Web.UI;
using RaltaDor.IceNet.Web.UI;
using System.Web.UI.WebControls;
using RaltaDor.IceNet.Domain.Resources;

namespace RaltaDor.IceNet.Domain.Subscription.Web.UI.Controls
{
    /// <summary>
    /// Implementiert die Anzeige in der Attributansicht des openIceWS, um
    /// anzuzeigen, ob der Benutzer das Objekt abonniert hat
    /// </summary>
    public class SubscriptionControlExtender
    {
        IObjectAttributesControl m_pControl;
        bool m_isSubscribed;
        int m_insertNewRowsAt;

        /// <summary>
        /// Erstellt eine neue Instanz
        /// </summary>
        /// <param name="pControl"></param>
        public SubscriptionControlExtender(IObjectAttributesControl pControl)
        {
            m_pControl = pControl;
            // The status row is added only after the attribute table has been rendered, so the
            // insert position is read only at that point.
            m_pControl.RenderingFinished += 
                new EventHandler(m_pControl_RenderingFinished);
        }

        /// <summary>
        /// Der Nutzer hat abonniert
        /// </summary>
        public bool IsSubscribed
        {
            // This must be set before RenderingFinished fires, because the value is read at that
            // moment.
            get { return m_isSubscribed; }
            set { m_isSubscribed = value; }
        }

        /// <summary>
        /// Nach der Erstellung der Attributliste
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void m_pControl_RenderingFinished(object sender, EventArgs e)
        {
            m_insertNewRowsAt = m_pControl.InsertNewRowsAt;
            
            Build(m_pControl.Table, m_isSubscribed, m_insertNewRowsAt);
            
        }

        /// <summary>
        /// Erstellt  die erweiterten Attributzellen
        /// </summary>
        /// <param name="pTable">Attributtabelle</param>
        /// <param name="isSubscribed">Benutzer wurde abonniert</param>
        /// <param name="insertNewRowsAt">Einfügeposition</param>
        private void Build(Table pTable, bool isSubscribed, int insertNewRowsAt)
        {
                // create rows
                TableRow subscriptionRow = new TableRow();
                // The row is inserted at the position the attribute control reports, not appended,
                // so it lands inside the attribute list.
                pTable.Controls.AddAt(insertNewRowsAt, subscriptionRow);

                TableCell subscriptionStatusIconCell = new TableCell();
                subscriptionStatusIconCell.Style.Add("border-top", "1px solid rgb(255,255,255);");
                subscriptionStatusIconCell.CssClass = "ice_details";
                subscriptionRow.Controls.Add(subscriptionStatusIconCell);
            
                // set subscription status icon
                Image subscriptionStatusIcon = new Image();
                if (isSubscribed)
                {
                    subscriptionStatusIcon.ImageUrl = "~/images/subscribed.png";
                }
                else
                {
                    subscriptionStatusIcon.ImageUrl = "~/images/notsubscribed.png";
                }

                subscriptionStatusIconCell.Controls.Add(subscriptionStatusIcon);

                TableCell subscriptionStatusTextCell = new TableCell();
                subscriptionStatusTextCell.CssClass = "ice_details";
                subscriptionStatusTextCell.Style.Add("border-top", "1px solid rgb(255,255,255);");
                subscriptionRow.Controls.Add(subscriptionStatusTextCell);

                if (isSubscribed)
                {
                    // user has subscribed
                    subscriptionStatusTextCell.Controls.Add(
                        new LiteralControl(SR.Subscription_Subscribed));
                }
                else
                {
                    // user has not subscribed
                    subscriptionStatusTextCell.Controls.Add(
                        new LiteralControl(SR.Subscription_NotSubscribed));
                }
        }

    }
}
