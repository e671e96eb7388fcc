/*
 * Shows one worker, chosen by the name request value. The page has a Reload link, a read-only
 * details view of the worker's configuration, and a two-tab area that lists that worker's jobs.
 * The configuration is loaded in Page_PreInit so it is ready when Page_Init builds the controls.
 * Only the selected tab's job table is created on each request.
 */
using RaltaDor.IceNet.Core.Database.Query;
using RaltaDor.IceNet.Domain.BatchHub.Engine.BusinessObjects;
using RaltaDor.IceNet.Domain.BatchHub.Engine.Utils;
using RaltaDor.IceNet.Domain.BatchHub.Web.UI.Components;
using RaltaDor.IceNet.Domain.BatchHub.Web.UI.Controls;
using RaltaDor.IceNet.Web.UI.Controls;
using System;
using System.Collections.Generic;
using System.Web.UI.WebControls;

namespace RaltaDor.IceNet.Domain.BatchHub.Web.UI {
    public partial class Worker : BasePage {

        private IWorkerConfig m_pWorker;

        protected void Page_PreInit(object sender, EventArgs e) {
            // Request[...] searches the query string, form, cookies and server variables, so the
            // name may come from any of them.
            var strWorkerName = Request["name"];
            m_pWorker = BatchHubUtils.GetWorkerConfig(Repository, strWorkerName);
        }

        protected void Page_Init(object sender, EventArgs e) {

            var buttonBar = new ImageLinkButtonBar();
            phControl.Controls.Add(buttonBar);

            buttonBar.Add("Reload", "~/images/reload.png", Request.RawUrl);

            var details = new ObjectDetailsControl(m_pWorker);
            details.ReadOnly = true;
            details.ShowAttributes = true;
            phControl.Controls.Add(details);

            phControl.Controls.Add(new IceNetLineBreak());

            var tabControl = new TabControl();
            tabControl.Items.AddRange(GetTabs());
            phControl.Controls.Add(tabControl);

            // SelectedTab picks which single job table to build. A value that matches neither case
            // leaves the tab area empty.
            switch (SelectedTab) {
                case "jobs": {
                        var tableControl = new JobListQueryTableControl(Server.MapPath("~/tableviews/FindWorkerJobs.icetable"));
                        tableControl.Width = Unit.Percentage(100);
                        tableControl.SortByFirstSortableColumn = false;
                        tableControl.UseSimplePaging = true;
                        var pParameters = (FindQueryParameters) tableControl.Parameters;
                        pParameters.ObjTypeId = Repository.GetObjTypeByName("IceNet.BatchHub.Job").Id;
                        // Limits the job search to the IceNet.BatchHub.Job type and to jobs whose
                        // WorkerName equals this worker's name.
                        pParameters.ConstraintValues.Add(new FindConstraintValue("WorkerName", m_pWorker.Name));
                        tabControl.ContentControls.Add(tableControl);
                        break;
                    }

                case "processing": {
                        var tableControl = new JobListQueryTableControl(Server.MapPath("~/tableviews/FindWorkerJobsProcessing.icetable"));
                        tableControl.Width = Unit.Percentage(100);
                        tableControl.SortByFirstSortableColumn = false;
                        tableControl.UseSimplePaging = true;
                        var pParameters = (FindQueryParameters) tableControl.Parameters;
                        pParameters.ObjTypeId = Repository.GetObjTypeByName("IceNet.BatchHub.Job").Id;
                        pParameters.ConstraintValues.Add(new FindConstraintValue("WorkerName", m_pWorker.Name));
                        // Runs the same search as the jobs tab but uses a different table view
                        // file and adds a Status = Processing constraint next to the WorkerName
                        // one.
                        pParameters.ConstraintValues.Add(new FindConstraintValue("Status", "Processing"));
                        tabControl.ContentControls.Add(tableControl);
                        break;
                    }
            }

        }

        #region TabStrip

        /// <summary>
        /// Defines the tab keys that the switch in Page_Init matches. These key strings must stay
        /// in step with those case labels.
        /// </summary>
        protected override TabInfo[] GetTabInfos() {
            return new TabInfo[] {
                new TabInfo("jobs", "Jobs", true),
                new TabInfo("processing", "Processing", false)
            };
        }

        #endregion

    }
}
