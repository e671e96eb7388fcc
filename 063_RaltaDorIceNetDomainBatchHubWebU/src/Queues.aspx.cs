/*
 * Builds a page that lists every job queue type: a Reload link, then a table with one row per
 * subtype of the root job type. Each row links to that queue's own page. It also shows timing
 * settings read from the queue configuration object with the same name, with -/- where a value is
 * missing or unassigned. Everything is rebuilt in Page_Init on every request.
 */
using RaltaDor.IceNet.Core.Database.Query;
using RaltaDor.IceNet.Domain.BatchHub.Engine.BusinessObjects;
using RaltaDor.IceNet.Domain.BatchHub.Engine.Utils;
using RaltaDor.IceNet.Domain.BatchHub.Web.UI.Components;
using RaltaDor.IceNet.Domain.BatchHub.Web.UI.Controls;
using RaltaDor.IceNet.Sdk.Utils;
using RaltaDor.IceNet.Web.UI;
using RaltaDor.IceNet.Web.UI.Controls;
using System;
using System.Linq;
using System.Web.UI.WebControls;

namespace RaltaDor.IceNet.Domain.BatchHub.Web.UI {

    public partial class Queues : BasePage {

        protected void Page_Init(object sender, EventArgs e) {

            var buttonBar = new ImageLinkButtonBar();
            phControl.Controls.Add(buttonBar);

            // The Reload button is a plain link to the current raw URL, so it sends a fresh GET
            // request rather than a postback.
            buttonBar.Add("Reload", "~/images/reload.png", Request.RawUrl);

            phControl.Controls.Add(GetQueuesControl());
        }

        private Table GetQueuesControl() {

            var table = new Table();
            table.Width = Unit.Percentage(100);

            var tableBuilder = new TableBuilder(table, Request.RawUrl, TableBuilder.CssStyles.DataTable);

            // The header defines eight columns, and every data row below must add exactly eight
            // cells to stay aligned with it.
            var row = tableBuilder.NewRow(TableBuilder.RowStyle.HeaderRow);
            row.Cells.Add(tableBuilder.NewHeaderCell("Name"));
            row.Cells.Add(tableBuilder.NewHeaderCell("DisplayName"));
            row.Cells.Add(tableBuilder.NewHeaderCell("Description"));
            row.Cells.Add(tableBuilder.NewHeaderCell("Polling interval"));
            row.Cells.Add(tableBuilder.NewHeaderCell("Retention period"));
            row.Cells.Add(tableBuilder.NewHeaderCell("Retention period (Warning)"));
            row.Cells.Add(tableBuilder.NewHeaderCell("Retention period (Error)"));
            row.Cells.Add(tableBuilder.NewHeaderCell("Scheduling Lock"));

            var pRootQueueJobType = Repository.GetObjTypeByName("IceNet.BatchHub.Job");

            var pQueueTypes = ModelUtils.GetAllSubtypes(pRootQueueJobType, false).ToArray();
            if (pQueueTypes.Any()) {
                foreach (var queueType in pQueueTypes) {
                    row = tableBuilder.NewRow(TableBuilder.RowStyle.AlternatingRow);

                    row.Cells.Add(tableBuilder.NewCell());

                    // The first cell holds a nested one-row table so that the queue icon and the
                    // link sit side by side in separate cells.
                    var innerTable = new Table();
                    innerTable.Rows.Add(new TableRow());
                    innerTable.Rows[0].Cells.Add(new TableCell());
                    innerTable.Rows[0].Cells.Add(new TableCell());
                    innerTable.Rows[0].Cells[0].Controls.Add(new IceNetImage("~/images/queue.png"));
                    // The name is passed through Url before it goes into the query string of
                    // queue.aspx. The link text shows the raw name.
                    innerTable.Rows[0].Cells[1].Controls.Add(new IceNetHyperLink("~/queue.aspx?name=" + Url(queueType.Name), queueType.Name));
                    tableBuilder.CurrentCell.Controls.Add(innerTable);

                    row.Cells.Add(tableBuilder.NewCell(queueType.DisplayName));
                    row.Cells.Add(tableBuilder.NewCell(queueType.Description));

                    // Looks up the queue configuration object whose name equals the queue type's
                    // name, passing 1 as the last argument, and uses only the first element
                    // returned.
                    var pQueueProperties = ModelUtils.GetObjectsWithName(Repository, Repository.GetObjTypeByName("IceNet.BatchHub.QueueConfig"), true, FindRange.Global, null, queueType.Name, 1);
                    if (pQueueProperties.Any()) {
                        var pQueueProperty = pQueueProperties[0].Cast<IQueueConfig>();
                        // Attribute values are loaded here, before any Is...Assigned flag or value
                        // is read below.
                        pQueueProperty.GetAttrValues();

                        // Each timing column shows the configured value, or -/- when that
                        // attribute is unassigned.
                        tableBuilder.NewCell(pQueueProperty.IsPollingIntervalAssigned ? pQueueProperty.PollingInterval : "-/-");
                        tableBuilder.NewCell(pQueueProperty.IsRetentionPeriodAssigned ? pQueueProperty.RetentionPeriod : "-/-");
                        tableBuilder.NewCell(pQueueProperty.IsRetentionPeriodWarningAssigned ? pQueueProperty.RetentionPeriodWarning : "-/-");
                        tableBuilder.NewCell(pQueueProperty.IsRetentionPeriodErrorAssigned ? pQueueProperty.RetentionPeriodError : "-/-");

                        // The Scheduling Lock cell is always created and only gets a centred lock
                        // icon when the flag is set, so each row keeps eight cells.
                        tableBuilder.NewCell();
                        if (pQueueProperty.SchedulingLock) {
                            tableBuilder.CurrentCell.HorizontalAlign = HorizontalAlign.Center;
                            tableBuilder.CurrentCell.Controls.Add(new IceNetImage("~/images/lock.png"));
                        }

                    } else {
                        // Without a configuration object, the five settings columns get
                        // placeholders, so the row still has three plus five, or eight, cells.
                        tableBuilder.NewCell("-/-");
                        tableBuilder.NewCell("-/-");
                        tableBuilder.NewCell("-/-");
                        tableBuilder.NewCell("-/-");
                        tableBuilder.NewCell();
                    }
                }

            }
            else {
                row = tableBuilder.NewRow(TableBuilder.RowStyle.AlternatingRow);
                // The 8 matches the eight header columns, so the No results message stands in for
                // the data rows when no subtypes exist.
                row.Cells.Add(tableBuilder.NewCell(8, "No results"));
            }

            return table;

        }

    }
}
