/*
 * Shows the jobs of one batch queue as a table and lets the user delete them. Page_Init fills the
 * queue list from configuration and restores the chosen queue and the Waiting or Result view from
 * the "queue" and "qname" query values. Page_Load then builds the matching table through
 * CreateJobTable. Each row has a delete button whose ID holds the job id and status, and
 * btnDelete_Click decodes this before asking the batch processing service to delete the job and
 * rebuilding the table. The refresh buttons and the queue list redirect back here with the current
 * selections in the query string.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using RaltaDor.IceNet.Domain.BatchProcessing.Engine;
using RaltaDor.IceNet.Domain.BatchProcessing.Engine.Service;
using RaltaDor.IceNet.Sdk;
using RaltaDor.IceNet.Sdk.Implementation;
using RaltaDor.IceNet.Sdk.Utils;
using RaltaDor.IceNet.Web;
using RaltaDor.IceNet.Web.Service;
using RaltaDor.IceNet.Web.UI;
using RaltaDor.IceNet.Web.UI.Controls;

namespace RaltaDor.IceNet.Domain.BatchHub.Web
{
	public class Default : IceNetWebPage
    {
		readonly DropDownList m_ddlQueues = new IceNetDropDownList();
		readonly RadioButtonList m_btnListQueueName = new RadioButtonList();
		/// <summary>
		/// Holds the table now on the page, so CreateJobTable can remove it before adding a new
		/// one; null until the first build.
		/// </summary>
		Table m_pJobTable = null;

		protected PlaceHolder phControl;
		protected Label labelTotal;

		protected void Page_Init(object sender, EventArgs e)
		{
			foreach (BatchProcessingConfig.QueueConfig queueConfig in BatchProcessingConfig.Settings.Queues.Values)
			{
				m_ddlQueues.Items.Add(new ListItem(queueConfig.Name));
			}

			// The query value is a zero-based index into the configured queues, as written by
			// ReloadButton_Click; a non-numeric value makes int.Parse throw a FormatException.
			if (!string.IsNullOrEmpty(Request["queue"]))
			{
				m_ddlQueues.SelectedIndex = int.Parse(Request["queue"]);
			}

			Table pHeadTable = new IceNetTable();
			pHeadTable.Style.Add("display", "inline-block");
			pHeadTable.Style.Add("left", "20px");
			phControl.Controls.Add(pHeadTable);

			TableBuilder headTableBuilder = new TableBuilder(pHeadTable);
			headTableBuilder.NewRow();
			headTableBuilder.NewCell().Controls.Add(new IceNetLabel("Queue: ", IceNetStyleClass.Caption));
			{
				TableCell cell = headTableBuilder.NewCell();
				cell.Controls.Add(m_ddlQueues);
				// Changing the queue posts back and goes through the same redirect as the refresh
				// buttons, so the new index ends up in the query string.
				m_ddlQueues.SelectedIndexChanged += new EventHandler(this.ReloadButton_Click);
				m_ddlQueues.AutoPostBack = true;
				cell = headTableBuilder.NewCell();
				{
					IceNetButton reload = new IceNetButton(WebTexts.Refresh, this.ReloadButton_Click);
					cell.Controls.Add(reload);
					// The radio list posts back without a handler of its own; its posted selection
					// is loaded before Page_Load, which then builds the table for the chosen view.
					m_btnListQueueName.AutoPostBack = true;
					m_btnListQueueName.RepeatDirection = RepeatDirection.Horizontal;
					// Index 0 is Waiting and index 1 is Result; CreateJobTable and
					// ReloadButton_Click depend on this order.
					m_btnListQueueName.Items.Add(new ListItem("Waiting"));
					m_btnListQueueName.SelectedIndex = 0;
					m_btnListQueueName.Items.Add(new ListItem("Result"));
					if (!string.IsNullOrEmpty(Request["qname"]))
					{
						m_btnListQueueName.SelectedIndex = int.Parse(Request["qname"]);
					}
					pHeadTable = new IceNetTable();
					pHeadTable.Style.Add("display", "inline-block");
					pHeadTable.Style.Add("right", "20px");
					pHeadTable.Style.Add("float", "right");
					phControl.Controls.Add(pHeadTable);
					headTableBuilder = new TableBuilder(pHeadTable);
					cell = headTableBuilder.NewCell();
					cell.Controls.Add(m_btnListQueueName);
					reload = new IceNetButton(WebTexts.Refresh, this.ReloadButton_Click);
					cell = headTableBuilder.NewCell();
					cell.Controls.Add(reload);
					phControl.Controls.Add(new IceNetLineBreak());
				}
			}
		}

		protected void Page_Load(object sender, EventArgs e)
		{
			// The table is rebuilt on every request, including postbacks, so the delete buttons
			// exist with the same IDs when their click event is raised after Page_Load.
			CreateJobTable();
			phControl.Controls.Add(new IceNetLineBreak());
		}

		protected void CreateJobTable()
		{
			// Removing the old table first keeps a single job table on the page when
			// btnDelete_Click rebuilds it.
			if (m_pJobTable != null)
			{
				m_pJobTable.Parent.Controls.Remove(m_pJobTable);
			}

			m_pJobTable = m_btnListQueueName.SelectedIndex == 0 ? CreateWaitingTable() : CreateResultTable();
		}

		Table CreateWaitingTable()
		{
			// The table is added to phControl before it is filled and is returned for
			// CreateJobTable to track. Rows are marked as header or body sections, so the table
			// renders thead and tbody parts.
			Table pTable = new Table();
			pTable.BorderStyle = BorderStyle.Solid;
			pTable.GridLines = GridLines.Both;
			pTable.Width = Unit.Percentage(100);
			phControl.Controls.Add(pTable);

			TableBuilder tbuilder = new TableBuilder(pTable, null, TableBuilder.CssStyles.DataTable);
			pTable.CssClass += " queuetab";

			// Table header
			var tableHeadRow = tbuilder.NewRow();
			tableHeadRow.TableSection = TableRowSection.TableHeader;
			tbuilder.NewHeaderCell("Job ID");
            tbuilder.NewHeaderCell("Priority");
			tbuilder.NewHeaderCell("Application Reference");
			tbuilder.NewHeaderCell("Created on");
			tbuilder.NewHeaderCell("Created by");
			tbuilder.NewHeaderCell("Description");
			tbuilder.NewHeaderCell(" ");

			// Table body
			string queueName = m_ddlQueues.SelectedValue;
			// With no selected queue, the table keeps only its header row and the total label is
			// left unchanged.
			if (!string.IsNullOrEmpty(queueName))
			{
				JobDefinition[] jobDefinitions = null;
			    int count = WebApplicationServiceAdapter<BatchProcessingService>.Instance
			        .BatchProcessingGetJobQueue(queueName, 100,
			            out jobDefinitions);
                labelTotal.Text = String.Format("Total: {0} jobs in the queue.", count);
			    foreach (JobDefinition jobDefinition in jobDefinitions)
				{
					TableRow tableRow = tbuilder.NewRow();
					tableRow.TableSection = TableRowSection.TableBody;
					// Every cell is HTML-encoded, so job fields such as the description are shown
					// as text rather than markup.
					tbuilder.NewCell(HttpUtility.HtmlEncode(jobDefinition.Id));
                    tbuilder.NewCell(HttpUtility.HtmlEncode(jobDefinition.Priority.ToString()));
					tbuilder.NewCell(HttpUtility.HtmlEncode(jobDefinition.ApplicationReference));
					tbuilder.NewCell(HttpUtility.HtmlEncode(DateTimeUtils.RenderLocal(jobDefinition.CreatedOn)));
					tbuilder.NewCell(HttpUtility.HtmlEncode(jobDefinition.CreatedBy));
					tbuilder.NewCell(HttpUtility.HtmlEncode(jobDefinition.Description));
					TableCell cell = tbuilder.NewCell();
					Button btnDelete = new IceNetButton("Delete Job", new EventHandler(btnDelete_Click));
					// Rows from the waiting queue always carry the Waiting status, for example
					// "17,Waiting" for job 17.
					btnDelete.ID = jobDefinition.Id + "," + JobStatus.Waiting;
					cell.Controls.Add(btnDelete);
				}
			}
			return pTable;
		}

		Table CreateResultTable()
		{
			// Same layout as CreateWaitingTable, but for the result queue: a Status column
			// replaces Priority, and each delete button carries the row's own status.
			Table pTable = new Table();
			pTable.BorderStyle = BorderStyle.Solid;
			pTable.GridLines = GridLines.Both;
			pTable.Width = Unit.Percentage(100);
			pTable.CssClass = "queuetab";
			phControl.Controls.Add(pTable);

			TableBuilder tbuilder = new TableBuilder(pTable, null, TableBuilder.CssStyles.DataTable);
			pTable.CssClass += " queuetab";

			// Table header
			var tableHeadRow = tbuilder.NewRow();
			tableHeadRow.TableSection = TableRowSection.TableHeader;
			tbuilder.NewHeaderCell("Job ID");
			tbuilder.NewHeaderCell("Application Reference");
			tbuilder.NewHeaderCell("Status");
			tbuilder.NewHeaderCell("Created on");
			tbuilder.NewHeaderCell("Created by");
			tbuilder.NewHeaderCell("Description");
			tbuilder.NewHeaderCell(" ");

			// Table body
			string queueName = m_ddlQueues.SelectedValue;
		    if (!string.IsNullOrEmpty(queueName))
		    {
		        JobStatusInfo[] jobDefinitions = null;
		        int count = WebApplicationServiceAdapter<BatchProcessingService>.Instance
		            .BatchProcessingGetResultQueue(queueName, 100,
		                out jobDefinitions);
                labelTotal.Text = String.Format("Total: {0} jobs in the queue.", count);
		        foreach (JobStatusInfo jobDefinition in jobDefinitions)
                {
                    TableRow tableRow = tbuilder.NewRow();
                    tableRow.TableSection = TableRowSection.TableBody;
                    tbuilder.NewCell(HttpUtility.HtmlEncode(jobDefinition.Id));
                    tbuilder.NewCell(HttpUtility.HtmlEncode(jobDefinition.ApplicationReference));
                    // Completed jobs show their completion status after a slash, for example
                    // "Completed/" followed by the completion status.
                    tbuilder.NewCell(HttpUtility.HtmlEncode(jobDefinition.Status + (jobDefinition.Status == JobStatus.Completed ? "/" + jobDefinition.CompletionStatus : "")));
                    tbuilder.NewCell(HttpUtility.HtmlEncode(DateTimeUtils.RenderLocal(jobDefinition.CreatedOn)));
                    tbuilder.NewCell(HttpUtility.HtmlEncode(jobDefinition.CreatedBy));
                    tbuilder.NewCell(HttpUtility.HtmlEncode(jobDefinition.Description));
                    TableCell cell = tbuilder.NewCell();
                    Button btnDelete = new IceNetButton("Delete Job", btnDelete_Click);
                    // The status is the enum name, so a job still running gets an ID such as
                    // "8,Processing", which btnDelete_Click maps back to JobStatus.Processing.
                    btnDelete.ID = jobDefinition.Id + "," + jobDefinition.Status;
                    cell.Controls.Add(btnDelete);
                }
		    }
			return pTable;
		}

		void btnDelete_Click(object sender, EventArgs e)
		{
			string queueName = m_ddlQueues.SelectedValue;
			// The button ID holds "jobId,status", so the id is the text before the first comma and
			// the status is the text after it. An ID of "42,Completed" gives id "42" and status
			// "Completed".
			string id = ((Button)sender).ID.Substring(0, ((Button)sender).ID.IndexOf(","));
			string status = ((Button)sender).ID.Substring(((Button)sender).ID.IndexOf(",") + 1);
			// A status that matches neither Processing nor Completed is deleted as Waiting.
			JobStatus js = JobStatus.Waiting;
			if (status == JobStatus.Processing.ToString())
			{
				js = JobStatus.Processing;
			}
			else if (status == JobStatus.Completed.ToString())
			{
				js = JobStatus.Completed;
			}

			// With no selected queue nothing is deleted, but the table is still rebuilt.
			if (!string.IsNullOrEmpty(queueName))
			{
				WebApplicationServiceAdapter<BatchProcessingService>.Instance
					.BatchProcessingDeleteJob(queueName, id, js);
			}
			// The click runs after Page_Load has already built a table, so the table is built
			// again to drop the deleted job.
			CreateJobTable();
		}

		protected void ReloadButton_Click(object sender, EventArgs e)
		{
			// Only non-default selections are written. With the Result view and the third queue,
			// the redirect goes to "~/default.aspx?qname=1&queue=2", and Page_Init restores both
			// selections from these values.
			string url = "?";
			if (m_btnListQueueName.SelectedIndex != 0)
				url += "qname=" + m_btnListQueueName.SelectedIndex;
			if (m_ddlQueues.SelectedIndex != 0)
				url += "&queue=" + m_ddlQueues.SelectedIndex;
			Response.Redirect("~/default.aspx" + url);
		}

	}
}
