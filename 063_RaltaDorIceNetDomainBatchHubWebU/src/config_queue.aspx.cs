/*
 * Shows and edits the configuration of one BatchHub queue, named by the request's name value.
 * Page_PreInit resolves the queue type and its QueueConfig before Page_Init needs them. Page_Init
 * then builds a header table and a tab control whose content depends on SelectedTab: an attribute
 * form, a timezone picker with a table of scheduling time slots, or a delete button. Every change
 * runs in Repository.ExecuteTransaction together with ConfigUtils.UpdatedConfig, mostly through
 * ExecuteConfigTransaction. Each change is followed by a redirect, so the page is rebuilt from the
 * stored state. Lock and Unlock in the button bar set and clear the queue's scheduling lock.
 */
using System;
using System.Collections.Generic;
using System.Web.UI;
using System.Web.UI.WebControls;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Domain.BatchHub.Engine.BusinessObjects;
using RaltaDor.IceNet.Domain.BatchHub.Engine.Utils;
using RaltaDor.IceNet.Domain.BatchHub.Web.UI.Components;
using RaltaDor.IceNet.Domain.BatchHub.Web.UI.Controls;
using RaltaDor.IceNet.Sdk.Utils;
using RaltaDor.IceNet.Web;
using RaltaDor.IceNet.Web.UI;
using RaltaDor.IceNet.Web.UI.Controls;
using RaltaDor.IceNet.Web.Utils;

namespace RaltaDor.IceNet.Domain.BatchHub.Web.UI
{
    public class ConfigQueue : BasePage
    {
        /// <summary>
        /// The queue object type. Its Name is the key for the config lookup, the delete call and
        /// the header.
        /// </summary>
        private IObjType m_pQueue;
        /// <summary>
        /// The config object that every edit on this page writes to; it is loaded once per request
        /// in Page_PreInit.
        /// </summary>
        private IQueueConfig m_pQueueConfig;
        /// <summary>
        /// Kept as a field so ConfigDetails_SubmitButtonClicked can save through the form built in
        /// Page_Init.
        /// </summary>
        private ObjectAttributesControl m_pConfigDetails;
        /// <summary>
        /// Kept as a field because the add, delete, submit and move lambdas call row operations on
        /// this instance.
        /// </summary>
        private ObjectTableAttributesControl m_pConfigTable;
        /// <summary>
        /// Read by the Save lambda, which runs after the posted selection has been applied to the
        /// list.
        /// </summary>
        private DropDownList m_ddlTimezones;
        protected PlaceHolder phControl;

        /// <summary>
        /// Runs before Page_Init, so both fields are already set when the controls are built. The
        /// config is looked up by the resolved queue's Name rather than the raw request value.
        /// </summary>
        protected void Page_PreInit(object sender, EventArgs e)
        {
            string queueName;

            queueName = Request["name"];

            m_pQueue = BatchHubUtils.GetQueueByName(Repository, queueName);
            m_pQueueConfig = BatchHubUtils.GetQueueConfig(Repository, m_pQueue.Name);
        }

        protected void Page_Init(object sender, EventArgs e)
        {
            ImageLinkButtonBar pLinkButtonBar;
            pLinkButtonBar = new ImageLinkButtonBar();
            phControl.Controls.Add(pLinkButtonBar);
            // Lock and Unlock post back to handlers on this page. Delete only links to the
            // maintenance tab, where the actual delete button lives.
            pLinkButtonBar.Add("Lock", "~/images/lock.png", new EventHandler(OnLockClick));
            pLinkButtonBar.Add("Unlock", "~/images/lock_open.png", new EventHandler(OnUnlockClick));
            pLinkButtonBar.Add(WebTexts.Delete, "~/images/delete.png", UrlUtils.GetUrlWithParam(Request.RawUrl, "tab", "maintenance"));

            #region Headline

            phControl.Controls.Add(GetQueueControl());
            phControl.Controls.Add(new IceNetLineBreak());

            #endregion

            #region Tab Page Configuration

            TabControl pTabControl = new TabControl();
            pTabControl.Items.AddRange(GetTabs());
            pTabControl.Style.Add(@"width", @"auto");
            phControl.Controls.Add(pTabControl);

            // A tab key that none of the cases below handles leaves the tab control without
            // content.
            switch (SelectedTab)
            {
                case "config":
                    m_pConfigDetails = new ObjectAttributesControl(m_pQueueConfig);
                    // The timezone attribute is left out of this form because the time slots tab
                    // edits it through its own drop-down.
                    m_pConfigDetails.ExcludedAttributes.Add(new AttrDefSpec("IceNet.BatchHub.QueueConfig", "SchedulingTimeslotTimezone"));

                    m_pConfigDetails.DisplayUnit = false;
                    m_pConfigDetails.DisplayDescription = true;
                    m_pConfigDetails.DescriptionPosition = ObjectAttributesControl.DescriptionDisplayPosition.BelowValue;
                    m_pConfigDetails.ReadOnly = false;
                    m_pConfigDetails.SubmitClicked += ConfigDetails_SubmitButtonClicked;

                    pTabControl.ContentControls.Add(m_pConfigDetails);
                    break;

                case "timeslots":
                    pTabControl.ContentControls.Add(new IceNetLabel(@"Timezone:"));
                    pTabControl.ContentControls.Add(new LiteralControl(@"&nbsp;"));

                    m_ddlTimezones = new DropDownList();
                    // The placeholder comes first, so it stays selected when the stored timezone
                    // matches none of the system zones.
                    m_ddlTimezones.Items.Add(new ListItem(@"?", @""));
                    foreach (TimeZoneInfo pTimeZoneInfo in TimeZoneInfo.GetSystemTimeZones())
                    {
                        // Each item shows the display name and id, and stores the id as its value,
                        // which is what Save writes.
                        m_ddlTimezones.Items.Add(new ListItem(@"" + pTimeZoneInfo.DisplayName + @" [" + pTimeZoneInfo.Id + @"]", pTimeZoneInfo.Id));
                        // Preselection happens only on the first request. On a postback the list,
                        // created here during Init, takes the posted selection instead, so the
                        // user's choice is not overwritten.
                        if (!IsPostBack && m_pQueueConfig.SchedulingTimeslotTimezone == pTimeZoneInfo.Id)
                            m_ddlTimezones.SelectedIndex = m_ddlTimezones.Items.Count - 1;
                    }
                    pTabControl.ContentControls.Add(m_ddlTimezones);
                    pTabControl.ContentControls.Add(new LiteralControl(@"&nbsp;"));

                    pTabControl.ContentControls.Add(new IceNetButton(@"Save", (sender2, e2) =>
                                                                              {
                                                                                  ExecuteConfigTransaction(() =>
                                                                                                           {
                                                                                                               // Only the timezone is stored here; the existing
                                                                                                               // time slots are not run through
                                                                                                               // CheckSchedulingTimeslots.
                                                                                                               m_pQueueConfig.SchedulingTimeslotTimezone = m_ddlTimezones.SelectedValue;
                                                                                                           });
                                                                                  // Reloading the same URL rebuilds the page from the
                                                                                  // saved state.
                                                                                  Response.Redirect(Request.RawUrl);
                                                                              }));
                    pTabControl.ContentControls.Add(new IceNetLineBreak());

                    m_pConfigTable = new ObjectTableAttributesControl();
                    m_pConfigTable.Width = Unit.Percentage(100);
                    // The table edits the table-attribute rows of this queue's config, identified
                    // by its Id.
                    m_pConfigTable.ObjectId = m_pQueueConfig.Id;
                    m_pConfigTable.AddClicked += (sender2, e2) =>
                                                 {
                                                     ExecuteConfigTransaction(() =>
                                                                              {
                                                                                  // Adding or submitting a row also runs
                                                                                  // CheckSchedulingTimeslots in the same transaction.
                                                                                  // If that check throws, the exception leaves the
                                                                                  // transaction and the redirect is not reached.
                                                                                  m_pConfigTable.AddRow();

                                                                                  CheckSchedulingTimeslots();
                                                                              });
                                                     Response.Redirect(Request.RawUrl);
                                                 };
                    m_pConfigTable.DeleteClicked += (sender2, e2) =>
                                                    {
                                                        ExecuteConfigTransaction(() =>
                                                                                 {
                                                                                     // Delete and the two move actions change rows
                                                                                     // without running CheckSchedulingTimeslots.
                                                                                     m_pConfigTable.DeleteRow();
                                                                                 });
                                                        Response.Redirect(Request.RawUrl);
                                                    };
                    m_pConfigTable.SubmitClicked += (sender2, e2) =>
                                                    {
                                                        ExecuteConfigTransaction(() =>
                                                                                 {
                                                                                     m_pConfigTable.SubmitRow();

                                                                                     CheckSchedulingTimeslots();
                                                                                 });
                                                        Response.Redirect(Request.RawUrl);
                                                    };
                    m_pConfigTable.MoveUpClicked += (sender2, e2) =>
                                                    {
                                                        ExecuteConfigTransaction(() =>
                                                                                 {
                                                                                     m_pConfigTable.MoveUpRow();
                                                                                 });
                                                        Response.Redirect(Request.RawUrl);
                                                    };
                    m_pConfigTable.MoveDownClicked += (sender2, e2) =>
                                                      {
                                                          ExecuteConfigTransaction(() =>
                                                                                   {
                                                                                       m_pConfigTable.MoveDownRow();
                                                                                   });
                                                          Response.Redirect(Request.RawUrl);
                                                      };

                    pTabControl.ContentControls.Add(m_pConfigTable);
                    break;

                case "maintenance":
                    pTabControl.ContentControls.Add(new IceNetLabel("Delete empty queue:", IceNetStyleClass.Warning));
                    pTabControl.ContentControls.Add(new IceNetLineBreak());
                    pTabControl.ContentControls.Add(new IceNetButton("Delete", (sender2, e2) =>
                                                                               {
                                                                                   // The delete runs at once on click, outside
                                                                                   // ExecuteConfigTransaction, and then returns to the
                                                                                   // config overview.
                                                                                   BatchHubUtils.DeleteQueue(Repository, m_pQueue.Name);
                                                                                   Response.Redirect("~/config.aspx");
                                                                               }));
                    pTabControl.ContentControls.Add(new LiteralControl(@"&nbsp;"));
                    pTabControl.ContentControls.Add(new IceNetLabel("CAUTION: There will be no confirmation request."));
                    break;
            }
            #endregion
        }

        /// <summary>
        /// Saves the config form into the loaded queue config and calls UpdatedConfig in one
        /// transaction, then calls BasePage's Redirect with false.
        /// </summary>
        private void ConfigDetails_SubmitButtonClicked(object sender, EventArgs e)
        {
            Repository.ExecuteTransaction(() =>
                                          {
                                              m_pConfigDetails.Save(m_pQueueConfig);
                                              ConfigUtils.UpdatedConfig(Repository);
                                          });
            Redirect(false);
        }

        /// <summary>
        /// These keys are the values that Page_Init's switch compares SelectedTab against; only
        /// config passes true as the third argument.
        /// </summary>
        protected override TabInfo[] GetTabInfos()
        {
            return new[]
                   {
                       new TabInfo(@"config", @"Config", true),
                       new TabInfo(@"timeslots", @"Scheduling Time Slots"),
                       new TabInfo(@"maintenance", @"Maintenance"),
                   };
        }

        /// <summary>
        /// Builds a two-column table: a title row with the word Queue and the queue name, then
        /// DisplayName and Description rows taken from the queue type.
        /// </summary>
        public Table GetQueueControl()
        {
            // Header
            Table pObjectTable;
            TableRow pTableRow;
            pObjectTable = new Table();
            TableBuilder pTableBuilder = new TableBuilder(pObjectTable, Request.RawUrl, null);

            pObjectTable.CssClass = @"ice_details batchhub-details-table";
            pTableRow = pTableBuilder.NewRow();
            pTableRow.Cells.Add(pTableBuilder.NewCell());
            pTableBuilder.CurrentCell.Controls.Add(new IceNetLabel("Queue") { CssClass = @"ice_text_title" });
            pTableRow.Cells.Add(pTableBuilder.NewCell());
            pTableBuilder.CurrentCell.Controls.Add(new IceNetLabel(m_pQueue.Name) { CssClass = @"ice_text_title" });

            pTableRow = pTableBuilder.NewRow();
            pTableRow.Cells.Add(pTableBuilder.NewCell("DisplayName"));
            pTableRow.Cells.Add(pTableBuilder.NewCell(m_pQueue.DisplayName));
            pTableRow = pTableBuilder.NewRow();
            pTableRow.Cells.Add(pTableBuilder.NewCell("Description"));
            pTableRow.Cells.Add(pTableBuilder.NewCell(m_pQueue.Description));

            return pObjectTable;
        }

        /// <summary>
        /// Wraps an edit so that it and the UpdatedConfig call run in a single Repository
        /// transaction; every time slot tab action goes through here.
        /// </summary>
        private void ExecuteConfigTransaction(Action dAction)
        {
            Repository.ExecuteTransaction(() =>
                                          {
                                              dAction();
                                              ConfigUtils.UpdatedConfig(Repository);
                                          });
        }

        /// <summary>
        /// Walks every time slot row of the queue config and throws ApplicationException at the
        /// first row that has no day of week assigned.
        /// </summary>
        private void CheckSchedulingTimeslots()
        {
            List<QueueConfigTableAttributeRow> lTimeslots;

            lTimeslots = m_pQueueConfig.GetTableAttributes();
            lTimeslots.ForEach(r =>
                               {
                                   if (!r.IsSchedulingTimeslotDayAssigned)
                                       throw new ApplicationException(@"Day of week must be assigned..");

                                   // The Timeslot is built with a fixed Sunday and then discarded,
                                   // so only exceptions from this line matter. These come from the
                                   // timezone lookup, which throws TimeZoneNotFoundException for
                                   // an id unknown to the system, or from the Timeslot
                                   // constructor's own handling of start and end.
                                   new Timeslot(DayOfWeek.Sunday, TimeZoneInfo.FindSystemTimeZoneById(m_pQueueConfig.SchedulingTimeslotTimezone), r.SchedulingTimeslotStart, r.SchedulingTimeslotEnd);
                               });
        }

        private void OnLockClick(object sender, EventArgs e)
        {
            Repository.ExecuteTransaction(() =>
                                          {
                                              // The overview page draws a lock icon for a queue
                                              // whose SchedulingLock is true.
                                              m_pQueueConfig.SchedulingLock = true;
                                              ConfigUtils.UpdatedConfig(Repository);
                                          });
            Redirect(false);
        }

        private void OnUnlockClick(object sender, EventArgs e)
        {
            Repository.ExecuteTransaction(() =>
                                          {
                                              // Unlock marks the lock attribute as unassigned
                                              // rather than storing false.
                                              m_pQueueConfig.IsSchedulingLockAssigned = false;
                                              ConfigUtils.UpdatedConfig(Repository);
                                          });
            Redirect(false);
        }
    }
}
