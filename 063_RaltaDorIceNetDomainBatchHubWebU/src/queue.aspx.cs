/*
 * Shows one batch queue, named by the request's name value, as a tool bar, a details table and a
 * set of tabs. PreInit loads the queue object and its configuration, so every later step can use
 * the fields. Init builds content for the selected tab only: job lists filtered by status, waiting
 * jobs, a free search, counts per status that link back to the filtered list, or maintenance
 * buttons that delete jobs in chunks. Creating a job goes through the batch service and then
 * redirects to the new job's page.
 */
using System;
using RaltaDor.IceNet.Domain.BatchHub.Engine.Utils;
using RaltaDor.IceNet.Domain.BatchHub.Web.UI.Components;
using RaltaDor.IceNet.Domain.BatchHub.Engine.BusinessObjects;
using RaltaDor.IceNet.Domain.BatchHub.Engine.BusinessObjects.Queries;
using RaltaDor.IceNet.Web.UI.Controls;
using System.Collections.Generic;
using RaltaDor.IceNet.Sdk.Utils;
using System.Web.UI.WebControls;
using System.Web.UI;
using RaltaDor.IceNet.Web.Utils;
using System.Linq;
using RaltaDor.IceNet.Core.Database.Query;
using RaltaDor.IceNet.Domain.BatchHub.Web.UI.Controls;
using RaltaDor.IceNet.Domain.BatchHub.Engine.Service;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Web.UI;
using RaltaDor.IceNet.Web.Service;

namespace RaltaDor.IceNet.Domain.BatchHub.Web.UI {

  public partial class Queue : BasePage {

    /// <summary>
    /// The queue's object type: its Id limits every job query, list and count to this queue, and
    /// its Name is passed to the queue helpers and to job creation.
    /// </summary>
    private Core.Model.IObjType m_pQueue;
    private IQueueConfig m_pQueueConfig;

    /// <summary>
    /// Runs before Init, so both fields are set before any control or handler below uses them.
    /// </summary>
    protected void Page_PreInit(object sender, EventArgs e) {
      string strQueue = Request["name"];
      m_pQueue = BatchHubUtils.GetQueueByName(Repository, strQueue);
      m_pQueueConfig = BatchHubUtils.GetQueueConfig(Repository, m_pQueue.Name);
    }

    protected void Page_Init(object sender, EventArgs e) {
      // Create tools
      var tools = new ImageLinkButtonBar();
      phControl.Controls.Add(tools);
      // Create posts back and runs OnCreateJobClick. Reload links to the current raw URL, so the
      // tab and filter parameters stay as they are.
      tools.Add(RaltaDor.IceNet.Web.WebTexts.CreateItem("Job"), "~/images/submit.png", new EventHandler(OnCreateJobClick));
      tools.Add("Reload", "~/images/reload.png", Request.RawUrl);

      // Add queue control
      phControl.Controls.Add(GetQueueControl());
      phControl.Controls.Add(new IceNetLineBreak());

      // Create tab control
      var tabControl = new TabControl();
      tabControl.Items.AddRange(GetTabs());
      tabControl.Style.Add("width", "auto");
      phControl.Controls.Add(tabControl);

      // Set tab content
      switch (SelectedTab) {
        // Only the selected tab's controls are built on each request, so a tab's buttons and
        // events work only while that tab is selected.
        case "jobs":
          // AspValue is the value in the filter parameter, Text is the drop-down label, and
          // ModelValue is the job status stored in the model. The position in this array is the
          // filter index used below.
          var jobStatus = new[] { 
            new { AspValue = "inactive", Text = "Inactive", ModelValue = "Inactive" }, 
            new { AspValue = "waiting", Text = "Waiting", ModelValue = "Waiting" }, 
            new { AspValue = "processing", Text = "Processing", ModelValue = "Processing" }, 
            new { AspValue = "completed", Text = "Completed", ModelValue = "Completed" }
          };
          tabControl.ContentControls.Add(new IceNetLabel("Status Filter:"));
          tabControl.ContentControls.Add(new LiteralControl("&nbsp;"));
          var ddlFilter = new IceNetDropDownList();
          ddlFilter.Items.Add(new ListItem("All", "all"));
          Array.ForEach(jobStatus, s => ddlFilter.Items.Add(new ListItem(s.Text, s.AspValue)));
          // Gives -1 when filter is missing, all or unknown. For example, filter=processing gives
          // 2.
          var itmIdx = Array.FindIndex(jobStatus, s => s.AspValue == Request["filter"]);
          if (!IsPostBack) {
            // The drop-down selection is set from the URL only on the first request. On postbacks
            // it keeps its posted value, and the change handler redirects, so a new filter is built
            // on the following GET.
            if (itmIdx >= 0) {
              // Add one because item 0 is All, so filter=processing selects item 3.
              ddlFilter.SelectedIndex = 1 + itmIdx;
            }
          }
          ddlFilter.AutoPostBack = true;
          ddlFilter.SelectedIndexChanged += (sender2, e2) => {
            // Changing the selection reloads the page as a GET with the new filter parameter,
            // which Init then reads again.
            Response.Redirect(UrlUtils.GetUrlWithParam(Request.RawUrl, "filter", ddlFilter.SelectedValue));
          };
          tabControl.ContentControls.Add(ddlFilter);
          tabControl.ContentControls.Add(new IceNetLineBreak());
          // A known filter loads the status-specific table view and an unknown one loads the
          // general view. The same itmIdx decides whether the Status constraint is added, so the
          // view and the constraint always match.
          var tblJobList = new JobListQueryTableControl(Server.MapPath(itmIdx >= 0 ? "~/tableviews/FindJobsByStatus.icetable" : "~/tableviews/FindJobs.icetable"));
          tblJobList.Width = Unit.Percentage(100);
          tblJobList.UseSimplePaging = true;
          tblJobList.SortByFirstSortableColumn = false;

          var findQueryParams = (FindQueryParameters)tblJobList.Parameters;
          // Limits the job list to objects of this queue's type.
          findQueryParams.ObjTypeId = m_pQueue.Id;
          if (itmIdx >= 0) {
            findQueryParams.ConstraintValues.Add(new FindConstraintValue("Status", jobStatus[itmIdx].ModelValue));
          }
          tabControl.ContentControls.Add(tblJobList);
          break;
        case "waiting":
          // Grid job list
          var jobListWaiting = new JobListQueryTableControl(Server.MapPath("~/tableviews/FindWaitingJobs.icetable"));
          jobListWaiting.Width = Unit.Percentage(100);
          jobListWaiting.UseSimplePaging = true;
          jobListWaiting.SortByFirstSortableColumn = false;
          var findQueryParamsWaiting = (FindQueryParameters)jobListWaiting.Parameters;
          findQueryParamsWaiting.ObjTypeId = m_pQueue.Id;
          // Same table setup as the jobs tab, but with its own view file and a fixed Waiting
          // status constraint.
          findQueryParamsWaiting.ConstraintValues.Add(new FindConstraintValue("Status", "Waiting"));
          tabControl.ContentControls.Add(jobListWaiting);
          break;
        case "search":
          // Object find
          var find = new ObjectFindControl();
          find.SearchRange = FindRange.Global;
          // Searches globally, but only under the jobs folder and only for objects of this queue's
          // type.
          find.ParentFolder = Repository.GetFolderByKey("IceNet.BatchHub.Jobs");
          find.PossibleObjTypes = new[] { m_pQueue };
          find.DisplayType = ObjectFindControl.ListDisplayType.Detail;
          find.ShowName = false;
          find.ClearAddFields();
          find.AddField(new FindField() { Name = "Name", ItemType = FindItemType.Object, FieldType = FindFieldType.Name }, "Job");
          find.AddField(new FindField() { Name = "Description", ItemType = FindItemType.Object, FieldType = FindFieldType.Description }, "Description");
          find.Display += (sender2, e2) => {
            // Each result links to the job page, using the found field value as the job id after
            // passing it through Url.
            e2.NavigateUrl = "~/job.aspx?jobid=" + Url((string)e2.FindFieldValue);
          };
          tabControl.ContentControls.Add(find);
          break;
        case "statistics":
          // Show queue stats
          var allJobs = new QueueCountJobsQuery(Repository).Execute(m_pQueue.Id, 0);
          var inactiveJobs = new QueueCountJobsWithStatusQuery(Repository).Execute(m_pQueue.Id, "Inactive", 0);
          var waitingJobs = new QueueCountJobsWithStatusQuery(Repository).Execute(m_pQueue.Id, "Waiting", 0);
          var processingJobs = new QueueCountJobsWithStatusQuery(Repository).Execute(m_pQueue.Id, "Processing", 0);
          var completedJobs = new QueueCountJobsWithStatusQuery(Repository).Execute(m_pQueue.Id, "Completed", 0);
          var jobStats = new IceNetTable();
          jobStats.Width = Unit.Percentage(100);
          var tb = new TableBuilder(jobStats, Request.RawUrl, TableBuilder.CssStyles.DataTable);
          tb.NewHeaderRow();
          tb.NewHeaderCell("Status");
          tb.NewHeaderCell("# Jobs");
          tb.NewRow();
          // Each status label links back to this page with tab=jobs and the matching filter. For
          // example, Inactive opens the jobs tab filtered to inactive.
          tb.NewCell("Inactive", UrlUtils.GetUrlWithParam(UrlUtils.GetUrlWithParam(Request.RawUrl, "tab", "jobs"), "filter", "inactive"));
          tb.NewCell(inactiveJobs.ToString());
          tb.CurrentCell.HorizontalAlign = HorizontalAlign.Right;
          tb.NewRow();
          tb.NewCell("Waiting", UrlUtils.GetUrlWithParam(UrlUtils.GetUrlWithParam(Request.RawUrl, "tab", "jobs"), "filter", "waiting"));
          tb.NewCell(waitingJobs.ToString());
          tb.CurrentCell.HorizontalAlign = HorizontalAlign.Right;
          tb.NewRow();
          tb.NewCell("Processing", UrlUtils.GetUrlWithParam(UrlUtils.GetUrlWithParam(Request.RawUrl, "tab", "jobs"), "filter", "processing"));
          tb.NewCell(processingJobs.ToString());
          tb.CurrentCell.HorizontalAlign = HorizontalAlign.Right;
          tb.NewRow();
          tb.NewCell("Completed", UrlUtils.GetUrlWithParam(UrlUtils.GetUrlWithParam(Request.RawUrl, "tab", "jobs"), "filter", "completed"));
          tb.NewCell(completedJobs.ToString());
          tb.CurrentCell.HorizontalAlign = HorizontalAlign.Right;
          tb.NewRow();
          tb.NewCell().ColumnSpan = 2; // empty cell with doublespan
          tb.NewRow();
          // filter=all matches no entry in jobStatus, so itmIdx is -1 and the jobs tab shows the
          // unfiltered view.
          tb.NewCell("Total", UrlUtils.GetUrlWithParam(UrlUtils.GetUrlWithParam(Request.RawUrl, "tab", "jobs"), "filter", "all"));
          tb.NewCell(allJobs.ToString());
          tb.CurrentCell.HorizontalAlign = HorizontalAlign.Right;
          tabControl.ContentControls.Add(jobStats);
          break;
        case "maintenance":
          // Created first so both button handlers can set its text, but added last so it shows
          // below the buttons.
          var lblMessage = new IceNetLabel("", IceNetStyleClass.Error);
          tabControl.ContentControls.Add(new IceNetLabel("Cleanup/purge Jobs:", IceNetStyleClass.LabelStrong));
          tabControl.ContentControls.Add(new IceNetLineBreak());
          tabControl.ContentControls.Add(new IceNetLabel("Max. # items to be processed:"));
          tabControl.ContentControls.Add(new LiteralControl("&nbsp;"));
          var tbxMaxItems = new IceNetTextBox();
          tabControl.ContentControls.Add(tbxMaxItems);
          // Shows 1000 on the first request. On a postback the text is left alone, so the posted
          // value that is loaded later in the page lifecycle applies.
          tbxMaxItems.Text = IsPostBack ? tbxMaxItems.Text : "1000";
          tabControl.ContentControls.Add(new IceNetLineBreak());
          tabControl.ContentControls.Add(new IceNetButton("Cleanup", (sender2, e2) => {
            // Gets up to the entered number of expired jobs for this queue. int.Parse throws on an
            // empty or non-numeric entry before anything is deleted.
            var enJobs = BatchHubUtils.GetExpiredJobs(Repository, m_pQueue.Name, int.Parse(tbxMaxItems.Text));
            DestroyInChunks(enJobs);
            lblMessage.Text = "Deleted " + enJobs.Count.ToString() + " expired jobs.";
          }));
          tabControl.ContentControls.Add(new LiteralControl("&nbsp;"));
          tabControl.ContentControls.Add(new IceNetButton("Purge", (sender2, e2) => {
            // Purge picks objects of this queue's type whatever their status, up to the entered
            // limit. The queue type is looked up again by name.
            var objs = ModelUtils.GetObjectsOfType(Repository, BatchHubUtils.GetQueueByName(Repository, m_pQueue.Name), false, FindRange.Global, null, int.Parse(tbxMaxItems.Text));
            // Each found object is cast to IJob lazily while DestroyInChunks enumerates.
            DestroyInChunks(objs.Select(o => o.Cast<IJob>()));
            lblMessage.Text = "Purged " + objs.Length.ToString() + " jobs.";
          }));
          tabControl.ContentControls.Add(new LiteralControl("&nbsp;"));
          tabControl.ContentControls.Add(new IceNetLabel("CAUTION: There will be no confirmation request."));
          tabControl.ContentControls.Add(new IceNetLineBreak());
          tabControl.ContentControls.Add(lblMessage);
          break;
      }
    }

    /// <summary>
    /// Tab keys must match the case labels in Page_Init, or the selected tab shows no content.
    /// </summary>
    protected override TabInfo[] GetTabInfos() {
      return new[] { 
        new TabInfo("jobs", "Jobs", true), 
        new TabInfo("waiting", "Waiting"), 
        new TabInfo("search", "Search"), 
        new TabInfo("statistics", "Statistics"),
        new TabInfo("maintenance", "Maintenance")
      };
    }


    /// <summary>
    /// Builds three rows: the word Queue with the queue name in title style, then the display name,
    /// then the description, each as a label and value pair.
    /// </summary>
    public Table GetQueueControl() {
      var table = new Table();
      var tb = new TableBuilder(table, Request.RawUrl, null);
      table.CssClass = "ice_details batchhub-details-table";
      var tr = tb.NewRow();
      tr.Cells.Add(tb.NewCell());
      tb.CurrentCell.Controls.Add(new IceNetLabel("Queue") { CssClass = "ice_text_title" });
      tr.Cells.Add(tb.NewCell());
      tb.CurrentCell.Controls.Add(new IceNetLabel(m_pQueue.Name) { CssClass = "ice_text_title" });
      tr = tb.NewRow();
      tr.Cells.Add(tb.NewCell("DisplayName"));
      tr.Cells.Add(tb.NewCell(m_pQueue.DisplayName));
      tr = tb.NewRow();
      tr.Cells.Add(tb.NewCell("Description"));
      tr.Cells.Add(tb.NewCell(m_pQueue.Description));
      return table;
    }

    private void OnCreateJobClick(object sender, EventArgs e) {
      // Creates the job in this queue for the current user with normal priority and no properties,
      // inputs or attachments. The returned job's Id is used for the redirect below.
      var job = WebApplicationServiceAdapter<BatchHubService>.Instance.BatchJobCreate(
        m_pQueue.Name, // queue
        0, // repeat
        "", // correlation id
        BatchJobPriority.Normal, // priority
        IceNetUserName, // requesting user
        null, // properties
        null, // table properties
        null, // input objects
        null, // attachments
        true);

      Response.Redirect("~/job.aspx?jobid=" + Url(job.Id));
    }

    /// <summary>
    /// This method destroys list of jobs.
    /// Jobs are deleted in chunks of 100, each chunk in its own transaction.
    /// </summary>
    private void DestroyInChunks(IEnumerable<IJob> enJobs) {
      // Pairs each job with its position and groups the jobs by position / 100. For example, 250
      // jobs give group 0 (0–99), group 1 (100–199) and group 2 (200–249).
      var gJobs = enJobs.Select((IJob job, int i) => new { Index = i, Job = job }).GroupBy(x => x.Index / 100);
      foreach (var group in gJobs) {
        // GroupBy reads the whole job sequence when this loop starts, before any chunk is
        // destroyed.
        Repository.ExecuteTransaction(new Transactional(() => {
          foreach (var obj in group) {
            obj.Job.Destroy();
          }
        }));
      }
    }
  }
}
