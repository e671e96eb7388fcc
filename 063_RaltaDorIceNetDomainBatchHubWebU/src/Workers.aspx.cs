/*
 * Lists worker configurations in a query table and marks each worker that has settings as alive or
 * dead. Page_Init loads the engine settings for the current repository first, because the cell
 * handler reads them while the table fills.
 */
using RaltaDor.IceNet.Core.Database.Query;
using RaltaDor.IceNet.Domain.BatchHub.Engine;
using RaltaDor.IceNet.Domain.BatchHub.Web.UI.Components;
using RaltaDor.IceNet.Domain.BatchHub.Web.UI.Controls;
using RaltaDor.IceNet.Sdk.Implementation;
using RaltaDor.IceNet.Web.UI.Controls;
using System;

namespace RaltaDor.IceNet.Domain.BatchHub.Web.UI {

    public partial class Workers : BasePage {

        private BatchHubEngineConfig m_pConfig;



        protected void Page_Init(object sender, EventArgs e) {
            m_pConfig = RepositoryConfigBase<BatchHubEngineConfig>.Settings[Repository];

            var buttonBar = new ImageLinkButtonBar();
            phControl.Controls.Add(buttonBar);

            buttonBar.Add("Reload", "~/images/reload.png", Request.RawUrl);

            var tableControl = new QueryTableControl(Server.MapPath("~/tableviews/findworkers.icetable"));
            tableControl.Width = System.Web.UI.WebControls.Unit.Percentage(100);
            tableControl.DynamicCellAfterAdd += (cellSender, cellArgs) => {
                string WorkerName = (string)cellArgs.DbRow[1];
                var pLastAccess = (DateTime?)(cellArgs.DbRow[3] != null ? cellArgs.DbRow[3] : null);
                BatchHubEngineConfig.WorkerConfig wc;
                // Only workers that appear in the engine settings with a positive notification
                // interval get an icon; all others show none. For example, with a 5-minute
                // interval and a last access at 10:00 UTC, a check at 10:04 shows alive and one at
                // 10:06 shows dead. A missing last access always shows dead.
                if (m_pConfig.Workers.TryGetValue(WorkerName, out wc) && wc.NotificationInterval > TimeSpan.Zero) {
                    if (pLastAccess.HasValue && pLastAccess.Value.Add(wc.NotificationInterval) >= DateTime.UtcNow) {
                        cellArgs.Cell.Controls.Add(new IceNetImage("~/images/alive.png"));
                    } else {
                        cellArgs.Cell.Controls.Add(new IceNetImage("~/images/dead.png"));
                    }
                }
            };
            var pParameters = (FindQueryParameters) tableControl.Parameters;
            pParameters.ObjTypeId = Repository.GetObjTypeByName("IceNet.BatchHub.WorkerConfig").Id;
            phControl.Controls.Add(tableControl);
        }
    }
}
