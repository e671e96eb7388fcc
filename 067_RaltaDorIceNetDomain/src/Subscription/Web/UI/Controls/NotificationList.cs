using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.UI;
using System.Web.UI.WebControls;
using RaltaDor.IceNet.Domain.Subscription.BusinessObjects;
using RaltaDor.IceNet.Web;
using RaltaDor.IceNet.Web.UI;
using RaltaDor.IceNet.Domain.UserManagement;
using RaltaDor.IceNet.Web.Utils;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Domain.Resources;
using RaltaDor.IceNet.Web.UI.Controls;

namespace RaltaDor.IceNet.Domain.Subscription.Web.UI.Controls
{
    /// <summary>
    /// Zeigt eine Liste der letzten Benachrichtigungen an
    /// </summary>
    public class NotificationList : IceNetWebControl
    {
        /// <summary>
        /// Built in CreateChildControls; the header, the notification rows, the paging row and the
        /// button row are appended to it in that order.
        /// </summary>
        private Table m_tblList;
        private ISubscriber m_pSubscription;
        private List<CheckBox> m_checkBoxs;
        private string m_currUrl;
        private int m_pagingOffset;
        private int m_pageSize = 25;
        TableBuilder.CssStyles m_cssStyles = TableBuilder.CssStyles.DataTable;
        private bool m_showHeader = true;
        private bool m_showButtons = true;
        private bool m_view = true;

        public NotificationList()
        {
        }

        /// <summary>
        /// Wird aufgerufen, wenn ein Objekt angezeigt werden soll
        /// </summary>
        public event DisplaySubscribedObjectEventHandler Display;

        /// <summary>
        /// Wird aufgerufen, wenn eien Tabellzeile gebildet wurde
        /// </summary>
        public event EventHandler<NotificationRowAddedEventArgs> NotificationRowAdded;

        /// <summary>
        /// Wird aufgerufen, wenn sich die Anzahl der dargestellten Benachrhichtigungen ändert
        /// </summary>
        public event EventHandler PageSizeChanged;

        /// <summary>
        /// Der Benutzer
        /// </summary>
        public ISubscriber Subscriber
        {
            get
            {
                return (m_pSubscription);
            }
            set
            {
                m_pSubscription = value;
            }
        }

        /// <summary>
        /// Legt fest, ob die Liste im Lese- oder Schreibmodus angezeigt wird.
        /// Sonst werden Checkboxen angezeigt
        /// </summary>
        public bool ReadOnly
        {
            get { return (m_view); }
            set { m_view = value; }
        }

        /// <summary>
        /// Bestimmt, ob ein Header für die Benachrichtigungstabelle erstellt wird
        /// </summary>
        public bool ShowHeader
        {
            get { return (m_showHeader); }
            set { m_showHeader = value; }
        }

        /// <summary>
        /// Bestimmt, ob die Buttons oberhalb der ersten Benachrichtigungszeile
        /// angezeigt werden
        /// </summary>
        public bool ShowButtons
        {
            get { return (m_showButtons); }
            set { m_showButtons = value; }
        }

        /// <summary>
        /// Stilvorlagen für die Benachrichtigungstabelle
        /// </summary>
        public TableBuilder.CssStyles CssStyles
        {
            get { return (m_cssStyles); }
            set { m_cssStyles = value; }
        }

        /// <summary>
        /// Aktuell eingestellte Benachrichtigungsanzahl pro Seite
        /// </summary>
        public int PageSize
        {
            get { return (m_pageSize); }
            set { m_pageSize = value; }
        }

        /// <summary>
        /// Die XID's der gewählten Benachrichtigungen
        /// </summary>
        public List<string> SelectedIds
        {
            get
            {
                if (m_checkBoxs != null)
                {
                    // Checkbox IDs are the notification IDs, so the checked boxes map straight to
                    // the IDs to delete or mark. Returns null before the child controls exist, and
                    // an empty list when nothing is checked.
                    return (m_checkBoxs.Where(cbx => cbx.Checked).Select(cbx => cbx.ID).ToList());
                }
                return (null);
            }
        }

        /// <summary>
        /// Erstellt die Steuerelemente
        /// </summary>
        protected override void CreateChildControls()
        {
            int notificationCount;
            
            if (m_pSubscription == null)
            {
                // Falls back to the subscriber of the signed-in user when none was assigned. If
                // that lookup fails the field stays null, and the list shows only the "no items"
                // row.
                UserManagementUtils.TryGetPartyObject<ISubscriber>(Repository, IceNetUserName, out m_pSubscription);
            }

            // get page size parameter
            if (Page.Request["npg_size"] != null)
            {
                int pageSize;
                // A non-numeric npg_size is ignored and the current page size is kept. A numeric
                // value is taken as it stands and is not checked against the drop-down choices.
                if (int.TryParse(Page.Request["npg_size"], out pageSize))
                {
                    m_pageSize = pageSize;
                }

            }
            // get page offset parameter
            if (Page.Request["npg_off"] != null)
            {
                // Negative offsets are clamped to 0, but a non-numeric npg_off throws here because
                // int.Parse is used.
                m_pagingOffset = Math.Max(0, int.Parse(Page.Request["npg_off"]));
            }

            // store current url
            m_currUrl = Page.Request.RawUrl;

            // create table
            m_checkBoxs = new List<CheckBox>();
            m_tblList = new Table();
            m_tblList.ID = "nt";
            m_tblList.Width = Unit.Percentage(100);
            Controls.Add(m_tblList);

            // The builder also receives the current URL, so any links it renders can refer back to
            // this page.
            TableBuilder builder = new TableBuilder(m_tblList, m_currUrl, CssStyles);

            // create header
            if (ShowHeader)
            {
                AddHeader(builder);
            }

            // create list
            ListChanges(builder, out notificationCount);

            // create paging controls
            CreatePagingControls(builder, m_pagingOffset, notificationCount);

            // Buttons appear only in edit mode (ReadOnly false), because delete acts on the row
            // checkboxes and those exist only in that mode.
            if (!m_view && m_showButtons)
            {
                AddButtons(builder);
            }
        }

        /// <summary>
        /// Erstellt Steuerelemente zum Blättern in den Benachrichtigungen
        /// </summary>
        /// <param name="pBuilder"></param>
        /// <param name="pagingOffset"></param>
        /// <param name="resultsCount"></param>
        private void CreatePagingControls(TableBuilder pBuilder, int pagingOffset, int resultsCount)
        {
            pBuilder.NewRow();
            TableCell oCell = pBuilder.NewCell(8, "");
            ;
            // The page steps come from the current offset, the page size and the total count.
            var pages = HtmlUtils.CalculatePageSteps(pagingOffset, m_pageSize, false, resultsCount);

            // Create left part
            PlaceHolder plhLeft = new PlaceHolder();
            foreach (var step in pages)
            {
                plhLeft.Controls.Add(new LiteralControl("&nbsp;"));
                
                if (step.PageStepType == HtmlUtils.PageStepType.Number)
                {
                    if (step.IsCurrent)
                    {
                        // current page is bold and not a link
                        Label lblLabel = new Label();
                        lblLabel.Text = Html(step.PageNumber.ToString());
                        lblLabel.Style["font-weight"] = "bold";
                        plhLeft.Controls.Add(lblLabel);
                    }
                    else
                    {
                        // other pages are links:
                        HyperLink hylLink = new HyperLink();
                        hylLink.CssClass = "ice_link";
                        hylLink.Text = Html(step.PageNumber.ToString());
                        hylLink.NavigateUrl = UrlUtils.GetUrlWithParam(Context.Request.RawUrl, "npg_off",
                            ((step.PageNumber - 1) * m_pageSize).ToString());
                        plhLeft.Controls.Add(hylLink);
                    }
                }
                else if (step.PageStepType == HtmlUtils.PageStepType.Next)
                {
                    // step forward link
                    HyperLink hylLink = new HyperLink();
                    hylLink.CssClass = "ice_link";
                    hylLink.Text = Html(">"); ;
                    hylLink.NavigateUrl = UrlUtils.GetUrlWithParam(Context.Request.RawUrl, "npg_off",
                        (pagingOffset + m_pageSize).ToString());
                    plhLeft.Controls.Add(hylLink);
                }
                else if (step.PageStepType == HtmlUtils.PageStepType.Previous)
                {
                    // step back link
                    HyperLink hylLink = new HyperLink();
                    hylLink.CssClass = "ice_link";
                    hylLink.Text = Html("<");
                    ; hylLink.NavigateUrl = UrlUtils.GetUrlWithParam(Context.Request.RawUrl, "npg_off",
                        (pagingOffset - m_pageSize).ToString());
                    plhLeft.Controls.Add(hylLink);
                }
                else if (step.PageStepType == HtmlUtils.PageStepType.Separator)
                {
                    // Three dots
                    Label lblDots = new Label();
                    lblDots.Text =Html("...");
                    plhLeft.Controls.Add(lblDots);
                }
            }

            // create page size drop down list
            DropDownList oDropDown = new DropDownList();
            oDropDown.ID = "pagesize";
            oDropDown.AutoPostBack = true;
            oDropDown.CssClass = "ice_input";
            oDropDown.Style["width"] = "4em";
            oDropDown.Items.Add(new ListItem("10", "10"));
            oDropDown.Items.Add(new ListItem("25", "25"));
            oDropDown.Items.Add(new ListItem("50", "50"));
            oDropDown.Items.Add(new ListItem("100", "100"));
            // This throws if m_pageSize is not one of 10, 25, 50 or 100, for example when
            // npg_size=30 arrives from the URL.
            oDropDown.SelectedValue = m_pageSize.ToString();
            if (PageSizeChanged != null)
                oDropDown.SelectedIndexChanged += PageSizeChanged;
            oDropDown.SelectedIndexChanged += PageSizeList_SelectedIndexChanged;

            // add table containing paging items and page size selection combobox 
            oCell.Controls.Add(HtmlUtils.CreateVerticalAlignmentTable(
                new Control[] { plhLeft, oDropDown }));
        }

        /// <summary>
        /// Der Nutzer hat eine andere Seitengröße ausgewählt
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void PageSizeList_SelectedIndexChanged(object sender, EventArgs e)
        {
            DropDownList oList = (DropDownList) sender;
            // redirect to same page with new page size
            Page.Response.Redirect(UrlUtils.GetUrlWithParam(
                    UrlUtils.GetUrlWithParam(Context.Request.RawUrl, "npg_size",
                        oList.SelectedValue), "npg_off", "0"));
        }

        /// <summary>
        /// Erstellt den Header der Benachrichtigungstabelle
        /// </summary>
        /// <param name="pBuilder"></param>
        private void AddHeader(TableBuilder pBuilder)
        {
            // The leading header cell keeps the header columns aligned with the checkbox column
            // that each data row gets in edit mode.
            if (!m_view)
            {
                // preposition for row controls:
                pBuilder.NewHeaderCell("");

                // create and register "check uncheck all" checkbox
                CheckBox checkAllBtn = new CheckBox();
                checkAllBtn.ID = "call";
                pBuilder.CurrentCell.HorizontalAlign = HorizontalAlign.Left;
                pBuilder.CurrentCell.Controls.Add(checkAllBtn);

                // The script registration key matches the one QueryTableControl uses, so the
                // script is emitted only once when both controls are on the page.
                System.Web.UI.ScriptManager.RegisterClientScriptBlock(checkAllBtn,
                    typeof(QueryTableControl), "QueryTableControl_CheckUncheckAll", @"
function queryTableControl_CheckUncheckAll(checkAllId, tableId) {
 var htmlCheckUncheckAllBox = document.getElementById(checkAllId);
 var oTable = document.getElementById(tableId);
 var aCheckBoxes = oTable.getElementsByTagName('INPUT');
 for (i = 0; i < aCheckBoxes.length; i++) {
  var oCheckBox = aCheckBoxes[i];
  if (oCheckBox.type == 'checkbox' && oCheckBox.name != checkAllId)
   oCheckBox.checked = htmlCheckUncheckAllBox.checked;
 }
}
", true);

                checkAllBtn.Attributes["onClick"] = "javascript:queryTableControl_CheckUncheckAll('" +
                    Html(checkAllBtn.ClientID) + "', '" + Html(pBuilder.Table.ClientID) + "');";
            }

            // create header for content
            pBuilder.NewHeaderCell(SR.Subscription_Subject);
            pBuilder.NewHeaderCell(SR.Subscription_Message);
            pBuilder.NewHeaderCell(RaltaDor.IceNet.Sdk.IceNetTexts.ChangedOn);

            if (NotificationRowAdded != null)
            {
                // The header event passes a null notification. Subscribers tell it apart from data
                // rows through IsHeaderRow.
                NotificationRowAdded(this, new NotificationRowAddedEventArgs(true, null, pBuilder.CurrentRow));
            }
        }

        /// <summary>
        /// Erstellt für jede Benachrichtigung eine Tabellzeile
        /// </summary>
        /// <param name="pBuilder"></param>
        /// <param name="notificationCount">Anzahl der Benachrichtigungen</param>
        private void ListChanges(TableBuilder pBuilder, out int notificationCount)
        {
            notificationCount = 0;
            int notificationIndex = 0;
            if (m_pSubscription != null && m_pSubscription.AllMessages != null)
            {
                DateTime lastVisitDate = m_pSubscription.AllMessages.LastReadDate;
                List<Notification> notifications = m_pSubscription.AllMessages.GetNotificationMessages();
                notificationCount = notifications.Count();
                // Shows one page from m_pagingOffset. Math.Min stops at the end of the list. With
                // an offset of 50, a page size of 25 and 60 items, it shows indices 50 through 59.
                for (notificationIndex = m_pagingOffset; 
                    notificationIndex < Math.Min(m_pagingOffset+m_pageSize, notifications.Count);
                    notificationIndex++)
                {
                    Notification notification = (Notification)notifications[notificationIndex];

                    // A notification created before the last-read date counts as old, and old rows
                    // are rendered faded.
                    ListChange(notification, pBuilder, notification.CreatedOn < lastVisitDate);
                }
            }

            // The index is still 0 when there is no subscriber or no messages. It also stays 0
            // when the offset is 0 and the list is empty.
            if (notificationIndex == 0)
            {
                // no rows were displayed
                pBuilder.NewRow();
                TableCell oCell = pBuilder.NewCell(WebTexts.NoItemsFound);
                // Each full-width row spans 8 columns, which covers the widest layout: a checkbox
                // column plus the content columns.
                oCell.ColumnSpan = 8;
                oCell.HorizontalAlign = HorizontalAlign.Center;
            }
        }

        /// <summary>
        /// Erstellt Schaltflächen, wenn die Benachrichtigungsliste nicht schreibgeschützt ist.
        /// Die Schaltflächen werden in einer diskreten Tabellenzeile erstellt
        /// </summary>
        /// <param name="pBuilder"></param>
        private void AddButtons(TableBuilder pBuilder)
        {
            // create button row
            pBuilder.NewRow();
            TableCell cell = pBuilder.NewCell();
            cell.ColumnSpan = 8;
            cell.CssClass = "ice_datatable_btn";

            // create delete button
            Button deleteBtn = new IceNetButton(WebTexts.Delete, new EventHandler(DeleteBtn_Click));                
            cell.Controls.Add(deleteBtn);

            // create mark as read button
            Button markAsReadBtn = new IceNetButton(WebTexts.MarkAllAsRead, new EventHandler(MarkAsReadBtn_Click));
            markAsReadBtn.Style.Add("float", "right");
            cell.Controls.Add(markAsReadBtn);
        }

        /// <summary>
        /// Abwählen alle Benachrichtigungen  
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void AllOffBtn_Click(object sender, EventArgs e)
        {
            foreach (CheckBox cbx in m_checkBoxs)
            {
                cbx.Checked = false;
            }
        }

        /// <summary>
        /// Alle Benachrichtigungen auswählen
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void AllOnBtn_Click(object sender, EventArgs e)
        {
            foreach (CheckBox cbx in m_checkBoxs)
            {
                cbx.Checked = true;
            }
        }

        /// <summary>
        /// Als gelesen markieren
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MarkAsReadBtn_Click(object sender, EventArgs e)
        {
            // Uses the shared helper SubscriptionWebUtils.MarkMessagesAsRead and does not use the
            // checkbox selection, which matches the "mark all" label. The redirect then rebuilds
            // the list from the stored state.
            Repository.ExecuteTransaction(new Transactional(SubscriptionWebUtils.MarkMessagesAsRead));
            Page.Response.Redirect(Page.Request.RawUrl);
        }

        /// <summary>
        /// Löscht die gewählten Benachrichtigungen
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DeleteBtn_Click(object sender, EventArgs e)
        {
            // The deletion runs inside a repository transaction. The redirect afterwards turns the
            // postback into a plain GET of the same URL.
            Repository.ExecuteTransaction(new Transactional(DeleteSelectedMessages));
            Page.Response.Redirect(Page.Request.RawUrl);
        }

        /// <summary>
        /// Löscht die gewählten Mitteilungen
        /// </summary>
        public void DeleteSelectedMessages()
        {
            if (m_pSubscription != null && m_pSubscription.AllMessages != null)
                m_pSubscription.AllMessages.RemoveNotificationMessages(SelectedIds);
        }

        /// <summary>
        /// Löscht die als gelesen markierten Mitteilungen
        /// </summary>
        public void DeleteMarkedAsReadMessages()
        {
            if (m_pSubscription != null && m_pSubscription.AllMessages != null)
                m_pSubscription.AllMessages.RemoveMarkedAsReadNotificationMessages();
        }

        /// <summary>
        /// Markiert die gewählten Mitteilungen als gelesen
        /// </summary>
        public void MarkSelectedMessagesAsRead()
        {
            if (m_pSubscription != null && m_pSubscription.AllMessages != null)
                m_pSubscription.AllMessages.MarkNotificationMessagesAsRead(SelectedIds);
        }

        /// <summary>
        /// Erstellt die Tabellenzeile für eine Benachrichtigung
        /// </summary>
        /// <param name="pNotification"></param>
        /// <param name="pBuilder"></param>
        /// <param name="isOld">gibt an, ob eine Benachrichtigung vor dem letzten
        /// Aufruf des openIceWS der Liste hinzugefügt wurde</param>
        private void ListChange(Notification pNotification, TableBuilder pBuilder, bool isOld)
        {
            pBuilder.NewRow();
            pBuilder.CurrentRow.VerticalAlign = VerticalAlign.Top;

            // Rows that are already read are faded as well, not only rows older than the last
            // visit.
            if (isOld || pNotification.IsRead)
            {
                // append class ice_old so that mails older than last viewing of mail list are faded
                pBuilder.CurrentRow.CssClass += " ice_old";
            }

            if (!m_view)
            {
                // add table cell with checkbox to the begin of each data row. checkbox is  checked
                // when user wants to delete item
                TableCell tCellCheck = pBuilder.NewCell();
                CheckBox cbxCheck = new CheckBox();
                // The notification ID becomes the control ID, which is what SelectedIds returns.
                // This requires notification IDs to be unique and valid as control IDs.
                cbxCheck.ID = pNotification.Id;
                cbxCheck.InputAttributes.Add("class", "rowCheckBox");
                tCellCheck.Controls.Add(cbxCheck);
                m_checkBoxs.Add(cbxCheck);
            }

            // A Display handler may replace Text, ImageUrl and NavigateUrl. Without a handler, the
            // row shows the related item's name as plain text.
            DisplaySubscribedObjectEventArgs e = new DisplaySubscribedObjectEventArgs(pNotification,
                                           pNotification.RelatedItem.Name,
                                           "", "");

            // create cells using client logic
            if (Display != null)
            {
                Display(this, e);
            }

            // create cells using default behavior
            if (!String.IsNullOrEmpty(e.ImageUrl))
            {
                if (!String.IsNullOrEmpty(e.NavigateUrl))
                {
                    pBuilder.NewImageTextCell(e.Text, e.ImageUrl, e.NavigateUrl);
                }
                else
                {
                    pBuilder.NewImageTextCell(e.Text, e.ImageUrl);
                }
            }
            else
            {
                // just add text
                if (!String.IsNullOrEmpty(e.NavigateUrl))
                {
                    pBuilder.NewCell(e.Text, e.NavigateUrl);
                }
                else
                {
                    pBuilder.NewCell(e.Text);
                }
            }

            // create title/message cell
            TableCell cellMessage = pBuilder.NewCell();
            cellMessage.Controls.Add(new LiteralControl("<b>" + Html(pNotification.Title) + "</b><br/>"));
            // The content is HTML-encoded before line breaks are turned into <br/>, so only the
            // inserted tags reach the page as markup.
            cellMessage.Controls.Add(new LiteralControl(Html(pNotification.Content).Replace("\n", "<br/>")));

            // create changedBy/changedOn cell
            TableCell cellCreationTime = pBuilder.NewCell();
            cellCreationTime.Controls.Add(
                new LiteralControl(Html(pNotification.CreatedBy) + "<br/>" +
                                   Html(pNotification.CreatedOn.ToLocalTime().ToString("g"))));

            if (NotificationRowAdded != null)
            {
                NotificationRowAdded(this, new NotificationRowAddedEventArgs(false, pNotification, pBuilder.CurrentRow));
            }
        }
    }

}
