/*
 * Builds the BatchHub configuration page and picks one of three layouts from the page's Action
 * value. With "add" it shows a details form for a new WorkerConfig object, which
 * WorkerControlSubmit creates and saves. With "update" it shows a file upload that imports an
 * .icequeue queue model. Any other value shows the overview: general engine settings, a table of
 * queues and a list of workers. All controls are created in Page_Init inside phControl so their
 * events can fire on the postback, and each write runs in Repository.ExecuteTransaction together
 * with ConfigUtils.UpdatedConfig.
 */
using System;
using System.Linq;
using System.Web.UI.WebControls;
using RaltaDor.IceNet.Core.Database.Query;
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
    public class Config : BasePage
    {
        /// <summary>
        /// Only the add layout sets this field, and WorkerControlSubmit later reads the name,
        /// description and attribute values back from that same instance.
        /// </summary>
        private ObjectDetailsControl m_pObjDetailsControl;
        /// <summary>
        /// Filled by TryGetByKey only in the overview layout; in the other layouts it stays null.
        /// </summary>
        private IBatchHubEngineConfig m_pBatchHubEngineConfig;
        /// <summary>
        /// Created only when the engine config object exists; the submit lambda saves through this
        /// field.
        /// </summary>
        private ObjectAttributesControl m_pObjAttributesControl;
        protected PlaceHolder phControl;

        protected void Page_Init(object sender, EventArgs e)
        {
            ImageLinkButtonBar pLinkButtonBar;
            pLinkButtonBar = new ImageLinkButtonBar();
            phControl.Controls.Add(pLinkButtonBar);

            // Action selects the layout. Any value other than add or update, including no value at
            // all, falls through to the overview branch.
            if (Action == "add")
            {
                pLinkButtonBar.Add(WebTexts.Cancel, "~/images/delete.png", UrlUtils.GetUrlWithParam(Request, "action"));

                // heading
                phControl.Controls.Add(new IceNetLabel("Add Worker", IceNetStyleClass.Heading));
                phControl.Controls.Add(new IceNetLineBreak());

                // The form is bound to the WorkerConfig object type, and its submit event is
                // routed to WorkerControlSubmit.
                m_pObjDetailsControl = new ObjectDetailsControl(Repository.GetObjTypeByName("IceNet.BatchHub.WorkerConfig"));
                m_pObjDetailsControl.SubmitButtonClicked += new ButtonClickedEventHandler(WorkerControlSubmit);
                m_pObjDetailsControl.ShowAttributes = true;
                phControl.Controls.Add(m_pObjDetailsControl);
            }
            else if (Action == "update")
            {
                // The update action is used for importing a queue model, not for editing an
                // existing object.
                pLinkButtonBar.Add(WebTexts.Cancel, "~/images/delete.png", UrlUtils.GetUrlWithParam(Request, "action"));

                // heading
                phControl.Controls.Add(new IceNetLabel("Import Queue", IceNetStyleClass.Heading));
                phControl.Controls.Add(new IceNetLineBreak());
                phControl.Controls.Add(new IceNetLabel("Select an .icequeue Queue Model file:"));
                phControl.Controls.Add(new IceNetLineBreak());

                FileUpload pFileUpload;
                pFileUpload = new FileUpload();
                pFileUpload.Width = Unit.Parse("40em");
                phControl.Controls.Add(pFileUpload);
                phControl.Controls.Add(new IceNetLineBreak());

                // The lambda captures pFileUpload, which works because the upload control is
                // recreated in every Page_Init before the click event is raised.
                phControl.Controls.Add(new IceNetButton("Import", (sender2, e2) =>
                {
                    // A postback with no file or an empty file does nothing, and the page is
                    // simply rebuilt in the import layout.
                    if (pFileUpload.PostedFile != null && pFileUpload.PostedFile.ContentLength > 0)
                    {
                        // The extension check lower-cases the client file name, so jobs.ICEQUEUE
                        // passes while jobs.xml throws ApplicationException before any import
                        // starts.
                        if (!pFileUpload.PostedFile.FileName.ToLower().EndsWith(".icequeue"))
                            throw new ApplicationException("File type mismatch, *.icequeue format required.");

                        QueueModelImporter pImporter;
                        pImporter = new QueueModelImporter(Repository);
                        // Import receives the whole upload as a byte array. The redirect to the
                        // plain config page, without the action parameter, happens only after
                        // Import returns.
                        pImporter.Import(pFileUpload.FileBytes);

                        Response.Redirect(@"~/config.aspx");
                    }
                }));
            }
            else
            {
                // Both links reload this page with an action value, which leads into one of the
                // branches above.
                pLinkButtonBar.Add("Import queue...", "~/images/queue_add.png", UrlUtils.GetUrlWithParam(Request, "action", "update"));
                pLinkButtonBar.Add(WebTexts.AddItem("Worker") + "...", "~/images/worker_add.png", UrlUtils.GetUrlWithParam(Request, "action", "add"));

                #region General Settings

                // General settings appear only when the engine config object is found under this
                // key; otherwise the whole section is skipped.
                if (Repository.TryGetByKey("Config.IceNet.BatchHub.Engine", out m_pBatchHubEngineConfig))
                {
                    // heading
                    phControl.Controls.Add(new IceNetLabel("General Settings", IceNetStyleClass.Heading));
                    phControl.Controls.Add(new IceNetLineBreak());

                    m_pObjAttributesControl = new ObjectAttributesControl(m_pBatchHubEngineConfig);
                    m_pObjAttributesControl.SubmitClicked += (sender2, e2) =>
                    {
                        // Saving the attributes and notifying ConfigUtils.UpdatedConfig happen in
                        // one transaction.
                        Repository.ExecuteTransaction(() =>
                        {
                            m_pObjAttributesControl.Save();
                            ConfigUtils.UpdatedConfig(Repository);
                        });
                    };

                    phControl.Controls.Add(m_pObjAttributesControl);
                    phControl.Controls.Add(new IceNetLineBreak());
                }

                #endregion

                #region Queue Config

                // heading
                phControl.Controls.Add(new IceNetLabel("Queues", IceNetStyleClass.Heading));
                phControl.Controls.Add(new IceNetLineBreak());

                Table pTable = new Table();
                pTable.Width = Unit.Percentage(100);
                TableBuilder pTableBuilder = new TableBuilder(pTable, Request.RawUrl, TableBuilder.CssStyles.DataTable);

                TableRow pTableRow = pTableBuilder.NewRow(TableBuilder.RowStyle.HeaderRow);
                pTableRow.Cells.Add(pTableBuilder.NewHeaderCell("Name"));
                pTableRow.Cells.Add(pTableBuilder.NewHeaderCell("DisplayName"));
                pTableRow.Cells.Add(pTableBuilder.NewHeaderCell("Description"));
                pTableRow.Cells.Add(pTableBuilder.NewHeaderCell("Polling interval"));
                pTableRow.Cells.Add(pTableBuilder.NewHeaderCell("Retention period"));
                pTableRow.Cells.Add(pTableBuilder.NewHeaderCell("Retention period (Warning)"));
                pTableRow.Cells.Add(pTableBuilder.NewHeaderCell("Retention period (Error)"));
                pTableRow.Cells.Add(pTableBuilder.NewHeaderCell("Scheduling Lock"));

                // Each subtype of the Job object type becomes one queue row in the table.
                IObjType pQueueObjType = Repository.GetObjTypeByName("IceNet.BatchHub.Job");
                IObjType[] aQueueObjTypes = ModelUtils.GetAllSubtypes(pQueueObjType, false).ToArray();
                if (aQueueObjTypes.Any())
                {
                    foreach (IObjType pQueue in aQueueObjTypes)
                    {
                        pTableRow = pTableBuilder.NewRow();
                        pTableRow.Cells.Add(pTableBuilder.NewCell());
                        Table pNameTable = new Table();
                        pNameTable.Rows.Add(new TableRow());
                        pNameTable.Rows[0].Cells.Add(new TableCell());
                        pNameTable.Rows[0].Cells.Add(new TableCell());
                        pNameTable.Rows[0].Cells[0].Controls.Add(new IceNetImage("~/images/queue.png"));
                        // The name links to the queue detail page, which reads the queue from its
                        // name parameter.
                        pNameTable.Rows[0].Cells[1].Controls.Add(new IceNetHyperLink("~/config_queue.aspx?name=" + Url(pQueue.Name), pQueue.Name));
                        pTableBuilder.CurrentCell.Controls.Add(pNameTable);
                        pTableRow.Cells.Add(pTableBuilder.NewCell(pQueue.DisplayName));
                        pTableRow.Cells.Add(pTableBuilder.NewCell(pQueue.Description));

                        // The queue config is found by matching its object name against the queue
                        // type's name, and only the first match is used.
                        IObject[] aQueueConfigs = ModelUtils.GetObjectsWithName(Repository, Repository.GetObjTypeByName("IceNet.BatchHub.QueueConfig"), true, FindRange.Global, null, pQueue.Name, 1);
                        if (aQueueConfigs.Any())
                        {
                            IQueueConfig pQueueConfig;
                            pQueueConfig = aQueueConfigs[0].Cast<IQueueConfig>();
                            pQueueConfig.GetAttrValues();

                            // Each value cell shows -/- when its attribute is not assigned. For
                            // example, a config with only PollingInterval set shows the interval
                            // followed by three -/- cells.
                            pTableBuilder.NewCell(pQueueConfig.IsPollingIntervalAssigned ? pQueueConfig.PollingInterval : "-/-");
                            pTableBuilder.NewCell(pQueueConfig.IsRetentionPeriodAssigned ? pQueueConfig.RetentionPeriod : "-/-");
                            pTableBuilder.NewCell(pQueueConfig.IsRetentionPeriodWarningAssigned ? pQueueConfig.RetentionPeriodWarning : "-/-");
                            pTableBuilder.NewCell(pQueueConfig.IsRetentionPeriodErrorAssigned ? pQueueConfig.RetentionPeriodError : "-/-");

                            // The lock column always gets a cell, but the centred lock image is
                            // added only when SchedulingLock is true.
                            pTableBuilder.NewCell();
                            if (pQueueConfig.SchedulingLock)
                            {
                                pTableBuilder.CurrentCell.HorizontalAlign = HorizontalAlign.Center;
                                pTableBuilder.CurrentCell.Controls.Add(new IceNetImage("~/images/lock.png"));
                            }
                        }
                        else
                        {
                            // A queue without a config object still gets four -/- cells and an
                            // empty lock cell, which keeps the row at eight columns.
                            pTableBuilder.NewCell("-/-");
                            pTableBuilder.NewCell("-/-");
                            pTableBuilder.NewCell("-/-");
                            pTableBuilder.NewCell("-/-");
                            pTableBuilder.NewCell();
                        }
                    }
                }
                else
                {
                    pTableRow = pTableBuilder.NewRow();
                    // The single message cell spans all eight header columns.
                    pTableRow.Cells.Add(pTableBuilder.NewCell(8, "No items found"));
                }

                phControl.Controls.Add(pTable);
                phControl.Controls.Add(new IceNetLineBreak());

                #endregion

                #region Worker

                // heading
                phControl.Controls.Add(new IceNetLabel("Workers", IceNetStyleClass.Heading));
                phControl.Controls.Add(new IceNetLineBreak());

                // The worker list comes from the FindConfigWorkers table view definition. Its
                // query is narrowed below to the WorkerConfig object type id.
                QueryTableControl pWorkerList = new QueryTableControl(Server.MapPath(@"~/tableviews/FindConfigWorkers.icetable"));
                pWorkerList.Width = Unit.Percentage(100);
                phControl.Controls.Add(pWorkerList);

                // This cast throws InvalidCastException if the table view supplies any other
                // parameter type.
                FindQueryParameters pWorkerQueryParameters = (FindQueryParameters)pWorkerList.Parameters;
                pWorkerQueryParameters.ObjTypeId = Repository.GetObjTypeByName("IceNet.BatchHub.WorkerConfig").Id;

                #endregion
            }
        }

        /// <summary>
        /// Handles the add form's submit. Name and description are read from the form first.
        /// Creating the worker config, saving the form's values into it and calling UpdatedConfig
        /// then happen in one transaction.
        /// </summary>
        private void WorkerControlSubmit(object sender, ItemEventArgs e)
        {
            string acName;
            string acDscr;
            IWorkerConfig pWorkerConfig;

            acName = m_pObjDetailsControl.Name;
            acDscr = m_pObjDetailsControl.Description;
            pWorkerConfig = null;

            Repository.ExecuteTransaction(() =>
            {
                pWorkerConfig = BatchHubUtils.CreateWorkerConfig(Repository, acName, acDscr);

                m_pObjDetailsControl.Save(pWorkerConfig);

                ConfigUtils.UpdatedConfig(Repository);
            });

            // pWorkerConfig is set only inside the transaction lambda, so this redirect to the new
            // worker's page depends on that lambda having run.
            Response.Redirect("~/config_worker.aspx?name=" + Url(pWorkerConfig.Name));
        }
    }
}
