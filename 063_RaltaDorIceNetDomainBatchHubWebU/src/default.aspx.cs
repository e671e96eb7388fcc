/*
 * Start page that lists queues and workers with their state and offers quick go-to boxes.
 * Page_Init first handles a "logout" URL value, then fills three window frames from three builder
 * methods. Queues are the subtypes of the job type, each with a lock icon taken from a queue
 * config of the same name. Workers come from worker config objects and get an alive or dead icon
 * from their last-active time and notification interval. Each go-to row pairs a text box with a
 * link button whose handler looks up the entered item and redirects, ignoring lookup failures.
 */
using RaltaDor.IceNet.Core;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Database.Query;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Domain.BatchHub.Engine;
using RaltaDor.IceNet.Domain.BatchHub.Engine.BusinessObjects;
using RaltaDor.IceNet.Domain.BatchHub.Engine.Utils;
using RaltaDor.IceNet.Domain.BatchHub.Web.UI;
using RaltaDor.IceNet.Domain.BatchHub.Web.UI.Components;
using RaltaDor.IceNet.Domain.BatchHub.Web.UI.UserControls;
using RaltaDor.IceNet.Sdk.Utils;
using RaltaDor.IceNet.Web;
using RaltaDor.IceNet.Web.UI;
using RaltaDor.IceNet.Web.UI.Controls;
using RaltaDor.IceNet.Web.Utils;
using System;
using System.Linq;
using System.Web.Security;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;


namespace RaltaDor.IceNet.Domain.BatchHub.Web.UI
{
	public class Default : BasePage
	{
		IceNetTextBox m_pJobTextBox;
		IceNetTextBox m_pQueueTextBox;
		IceNetTextBox m_pWorkerTextBox;

		protected UserControls_WindowFrameControl pWindowFrameQueues;
		protected UserControls_WindowFrameControl pWindowFrameGoto;
		protected UserControls_WindowFrameControl pWindowFrameWorkers;


		protected void Page_Init(object sender, EventArgs e)
		{
			if (UrlUtils.ContainsNamelessUrlParameterValue(Request, "logout"))
			{
				FormsAuthentication.SignOut();
				// Response.Redirect(string) ends the response, so the frames below are never built
				// for a logout request.
				Response.Redirect("~/default.aspx");
			}


			pWindowFrameQueues.Title = "Queues";
			pWindowFrameWorkers.Title = "Workers";
			pWindowFrameGoto.Title = "Go to...";

			// The controls are built during Init so the dynamically created go-to text boxes and
			// link buttons exist when postback data is loaded and their Click events are raised.
			pWindowFrameQueues.Content.Controls.Add(GetQueuesControl());
			pWindowFrameWorkers.Content.Controls.Add(GetWorkersControl());
			pWindowFrameGoto.Content.Controls.Add(GetGotoControl());
		}


		private Table GetQueuesControl()
		{
			Table pTable = new Table();
			pTable.Width = Unit.Percentage(100);

			TableBuilder pBuilder = new TableBuilder(pTable, Request.RawUrl, TableBuilder.CssStyles.DataTable);
			TableRow pRow = pBuilder.NewRow(TableBuilder.RowStyle.Header);
			pRow.Cells.Add(pBuilder.NewHeaderCell("Queue"));
			pRow.Cells.Add(pBuilder.NewHeaderCell("Description"));
			pRow.Cells.Add(pBuilder.NewHeaderCell("Scheduling Lock"));

			IObjType pBaseJobType = Repository.GetObjTypeByName("IceNet.BatchHub.Job");
			// Queues are not stored objects but subtypes of the job type, so their number follows
			// the type model.
			IObjType[] pQueueTypes = pBaseJobType.GetAllSubtypes(false).ToArray();
			pQueueTypes = pQueueTypes.OrderBy(w => w.DisplayName).ToArray();

			if (pQueueTypes.Any())
			{
				foreach (IObjType pQueueType in pQueueTypes)
				{
					// Columns shown:
					// Queue name (same as type name)
					// Queue description
					// Lock symbol if scheduling lock is active

					pBuilder.NewRow();
					pBuilder.NewCell(pQueueType.DisplayName, "~/queue.aspx?name=" + IceNetWebPage.Url(pQueueType.Name));
					pBuilder.NewCell(pQueueType.Description);

					// The lock flag comes from a queue config whose name equals the queue type's
					// Name, and only the first match is used. Without a match, the lock cell stays
					// empty, exactly as for an unlocked queue.
					IObject[] pMatchingQueueConfig = ModelUtils.GetObjectsWithName(Repository, Repository.GetObjTypeByName("IceNet.BatchHub.QueueConfig"), true, FindRange.Global, null, pQueueType.Name, 1);
					if (pMatchingQueueConfig.Any())
					{
						IQueueConfig pQueueConfig = pMatchingQueueConfig[0].Cast<IQueueConfig>();
						pBuilder.NewCell();
						if (pQueueConfig.SchedulingLock)
						{
							pBuilder.CurrentCell.HorizontalAlign = HorizontalAlign.Center;
							pBuilder.CurrentCell.Controls.Add(new IceNetImage("~/images/lock.png"));
						}
					}
					else
					{
						pBuilder.NewCell();
					}
				}
			}
			else
			{
				pRow = pBuilder.NewRow(TableBuilder.RowStyle.Data);
				// The span of 3 matches the three header columns above.
				pRow.Cells.Add(pBuilder.NewCell(3, "No items found"));
			}

			return pTable;
		}


		private Table GetWorkersControl()
		{
			Table pTable = new Table();
			pTable.Width = Unit.Percentage(100);

			TableBuilder pBuilder = new TableBuilder(pTable, Request.RawUrl, TableBuilder.CssStyles.DataTable);
			pBuilder.NewRow(TableBuilder.RowStyle.Header);
			pBuilder.NewHeaderCell("Worker");
			pBuilder.NewHeaderCell("Description");
			pBuilder.NewHeaderCell("Status");
			pBuilder.NewHeaderCell("Activity");


			IObjType pWorkerConfigType = Repository.GetObjTypeByName("IceNet.BatchHub.WorkerConfig");
			IObject[] pWorkers = ModelUtils.GetObjectsOfType(Repository, pWorkerConfigType, false, FindRange.Global);

			pWorkers = pWorkers.OrderBy(w => w.Name).ToArray();

			if (pWorkers.Any())
			{
				foreach (var pWorker in pWorkers.Select(o => o.Cast<IWorkerConfig>()))
				{
					// Columns shown:
					// Worker name
					// Worker description
					// Alive image if NotificationInterval has a value and LastActive is within NotificationInterval
					// Dead image if NotificationInterval has a value and LastActive is older than NotificationInterval
					// LastActive, Localtime

					TimeSpan tsInterval = TimeSpan.Zero;
					// NotificationInterval is a string parsed by TimeSpan.Parse. If it is
					// unassigned or empty, the interval stays zero and no status icon is drawn.
					if (pWorker.IsNotificationIntervalAssigned && !string.IsNullOrEmpty(pWorker.NotificationInterval))
					{
						tsInterval = TimeSpan.Parse(pWorker.NotificationInterval);
					}

					IWorkerStatus pStatus = pWorker.WorkerStatus;

					pBuilder.NewRow();
					pBuilder.NewCell(pWorker.Name, "~/worker.aspx?name=" + IceNetWebPage.Url(pWorker.Name));
					pBuilder.NewCell(pWorker.Description);

					pBuilder.NewCell();
					pBuilder.CurrentCell.HorizontalAlign = HorizontalAlign.Center;
					if (tsInterval > TimeSpan.Zero)
					{
						// Example: with an interval of "00:05:00" and LastActive at 10:00 UTC, a
						// request at 10:04 shows alive because 10:05 >= 10:04, while one at 10:06
						// shows dead. A worker with no status record and a positive interval also
						// shows dead.
						if ((pStatus != null) && pStatus.LastActive.Add(tsInterval) >= DateTime.UtcNow)
						{
							pBuilder.CurrentCell.Controls.Add(new IceNetImage("~/images/alive.png"));
						}
						else
						{
							pBuilder.CurrentCell.Controls.Add(new IceNetImage("~/images/dead.png"));
						}
					}

					// LastActive is compared with UtcNow above and is converted to local time only
					// for display. A missing status shows "-/-".
					pBuilder.NewCell(pStatus != null ? DateTimeUtils.ToLocalTime(pStatus.LastActive).ToString() : "-/-");
				}
			}
			else
			{
				pBuilder.NewRow(TableBuilder.RowStyle.Data);
				// The span of 4 matches the four worker header columns.
				pBuilder.NewCell(4, "No items found");
			}

			return pTable;
		}


		private Table GetGotoControl()
		{
			// The text boxes are kept in fields because the click handlers read their Text on
			// postback.
			m_pJobTextBox = new IceNetTextBox();
			m_pQueueTextBox = new IceNetTextBox();
			m_pWorkerTextBox = new IceNetTextBox();
			m_pJobTextBox.Columns = 40;
			m_pQueueTextBox.Columns = 40;
			m_pWorkerTextBox.Columns = 40;

			// Each descriptor becomes one row of five cells in this order: image, label, text box,
			// link button and description. Every Description is empty.
			var pRows = new[]{
				new { Name = "Job", ImageUrl = "~/images/job.png", TextBox = m_pJobTextBox, OnSubmit = new EventHandler(GotoJobClicked), Description = "" },
				new { Name = "Queue", ImageUrl = "~/images/queue.png", TextBox = m_pQueueTextBox, OnSubmit = new EventHandler(GotoQueueClicked), Description = "" },
				new { Name = "Worker", ImageUrl = "~/images/worker.png", TextBox = m_pWorkerTextBox, OnSubmit = new EventHandler(GotoWorkerClicked), Description = "" },
			};

			Table pTable = new Table();
			TableBuilder pBuilder = new TableBuilder(pTable, Request.RawUrl);
			TableRow pRow;

			foreach (var pRowItem in pRows)
			{
				LinkButton pLinkButton = new LinkButton();
				pLinkButton.Text = "Go to...";
				pLinkButton.Click += pRowItem.OnSubmit;

				pRow = pBuilder.NewRow();
				pRow.Cells.Add(pBuilder.NewCell());
				pBuilder.CurrentCell.Controls.Add(new IceNetImage(pRowItem.ImageUrl));
				pRow.Cells.Add(pBuilder.NewCell());
				pBuilder.CurrentCell.Controls.Add(new IceNetLabel(pRowItem.Name));
				pRow.Cells.Add(pBuilder.NewCell());
				pBuilder.CurrentCell.Controls.Add(pRowItem.TextBox);
				pRow.Cells.Add(pBuilder.NewCell());
				pBuilder.CurrentCell.Controls.Add(pLinkButton);
				pRow.Cells.Add(pBuilder.NewCell());
				pBuilder.CurrentCell.Controls.Add(new IceNetLabel(pRowItem.Description));
			}

			return pTable;
		}


		/// <summary>
		/// Any failure, such as an unknown id, is swallowed and the page simply renders again. The
		/// ThreadAbortException thrown by a successful Response.Redirect is re-raised by the
		/// runtime at the end of the empty catch, so the redirect still takes effect.
		/// </summary>
		private void GotoJobClicked(object sender, EventArgs e)
		{
			try
			{
				string sId = m_pJobTextBox.Text;
				IJob pJob = BatchHubUtils.GetJobById(Repository, sId);
				Response.Redirect("~/job.aspx?jobid=" + pJob.Name);
			}
			catch
			{
			}
		}


		/// <summary>
		/// Follows the same pattern as GotoJobClicked, looking up a queue type by name.
		/// </summary>
		private void GotoQueueClicked(object sender, EventArgs e)
		{
			try
			{
				string sName = m_pQueueTextBox.Text;
				IObjType pQueueType = BatchHubUtils.GetQueueByName(Repository, sName);
				Response.Redirect("~/queue.aspx?name=" + IceNetWebPage.Url(pQueueType.Name));
			}
			catch
			{
			}
		}


		/// <summary>
		/// Follows the same pattern as GotoJobClicked, looking up a worker configuration by name.
		/// </summary>
		private void GotoWorkerClicked(object sender, EventArgs e)
		{
			try
			{
				string sName = m_pWorkerTextBox.Text;
				IWorkerConfig pWorker = BatchHubUtils.GetWorkerConfig(Repository, sName);
				Response.Redirect("~/worker.aspx?name=" + IceNetWebPage.Url(pWorker.Name));
			}
			catch
			{
			}
		}
	}
}
