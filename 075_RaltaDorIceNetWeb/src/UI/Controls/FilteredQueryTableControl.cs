using RaltaDor.IceNet.Core.Database.Query;
using RaltaDor.IceNet.CoreImpl.Base;
using RaltaDor.IceNet.Web.Resources;
using RaltaDor.IceNet.Web.UI;
using RaltaDor.IceNet.Web.UI.Controls;
using RaltaDor.IceNet.Web.Utils;
using System;
using System.Collections.Specialized;
using System.Reflection;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace RaltaDor.IceNet.Web.UI.Controls
{
	/// <summary>
	/// A combination of FilterControl and QueryTableControl with the typical behavior of a filtered table:
	/// If pg_off and pg_size are given and DataBind has been called with a target QueryTable from the request, initially the filter is shown
	/// and then the QueryTable where the state of the filter is taken into account.
	/// </summary>
	public class FilteredQueryTableControl : IceNetWebControl
	{
		#region event management
		public event EventHandler SelectedPageSizeChanged;
		public event FilteredQueryTableEventHandler QueryTableCreated;
		#endregion

		#region constructors, page-lifecycle
		public FilteredQueryTableControl() : base()
		{
			DelayInitialQueryContainer = new Panel();
			mFilterControl = new FilterControl();
			mFilterPanel = new Panel();
			mFilterPanel.ID = "filterPanel";
			Init += _onInit;
			Load += _onLoad;
			mFilterControl.ApplyButtonClicked += _onFilterApply;
		}

		private void _onInit(object sender, EventArgs e)
		{
			// Without this registration, LoadControlState and SaveControlState are never called
			// and DelayInitialQuery resets on every postback.
			Page.RegisterRequiresControlState(this);
		}

		protected override void LoadControlState(Object savedState)
		{
			// The saved state is always the boxed bool from SaveControlState.
			DelayInitialQuery = (bool)savedState;
		}

		protected override Object SaveControlState()
		{
			return DelayInitialQuery;
		}

		#endregion

		#region member variables
		private PlaceHolder mQueryPanelHolder;
		private FilterControl mFilterControl;
		private Panel mFilterPanel;
		private QueryPanel mQueryPanel;
		private bool oDelayInitialQuery;
		#endregion

		#region properties
		//called from ui if pgoff und pgsize exist, initially show the filter-control
		public bool DelayInitialQuery
		{
			get
			{
				return oDelayInitialQuery;
			}
			set
			{
				oDelayInitialQuery = value;
			}
		}

		public Panel DelayInitialQueryContainer
		{
			get; set;
		}
		#endregion

		#region forwarded events and properties
		/// <summary>
		/// Event handler for the button with the caption 'Apply', given to user when he modified the filter. </summary>
		public event EventHandler ApplyButtonClicked
		{
			add { mFilterControl.ApplyButtonClicked += value; }
			remove { mFilterControl.ApplyButtonClicked -= value; }
		}

		/// <summary>
		/// Forwarded title of the filter-control (appears above the search parameters). </summary>
		public String Title
		{
			get
			{
				return mFilterControl.Title;
			}
			set
			{
				mFilterControl.Title = value;
			}
		}

		/// <summary>
		/// Forwarded FilterAssembly of the FilterControl, see FilterControl.FilterAssembly </summary>
		public Assembly FilterAssembly
		{
			get
			{
				return mFilterControl.FilterAssembly;
			}
			set
			{
				mFilterControl.FilterAssembly = value;
			}
		}

		/// <summary>
		/// Forwarded XmlResourceName of the FilterControl, see FilterControl.XmlResourceName </summary>
		public String XmlResourceName
		{
			get
			{
				return mFilterControl.XmlResourceName;
			}
			set
			{
				mFilterControl.XmlResourceName = value;
			}
		}

		/// <summary>
		/// Forwarded Paging property of the FilterControl, see FilterControl.Paging </summary>
		public Boolean Paging
		{
			get
			{
				return mFilterControl.Paging;
			}
			set
			{
				mFilterControl.Paging = value;
			}
		}
		#endregion

		public string PageUrl
		{
			get; set;
		} = HttpContext.Current.Request.RawUrl;

		#region page-lifecycle
		private void _onLoad(object sender, EventArgs e)
		{
			EnsureChildControls();
		}

		///<summary>
		///  called from ui.Filtercontrol.OnApply
		/// </summary>
		public void OnApplyButtonClick(EventArgs e)
		{
			_onFilterApply(this, e);
		}

		private void _onFilterApply(object sender, EventArgs e)
		{
			EnsureChildControls();

			// Dropping pg_off sends a re-run filter back to the first page.
			PageUrl = UrlUtils.GetUrlWithParam(PageUrl, "pg_off", null);
			DelayInitialQuery = false;
			mQueryPanel = new QueryPanel();
			mQueryPanel.Width = Unit.Percentage(100);
			mQueryPanel.ParentControl = this;
			mQueryPanel.ID = "qp";
			// Replaces the execute link or an earlier panel with a fresh QueryPanel, so the table
			// is rebuilt from the filter values just applied.
			mQueryPanelHolder.Controls.Clear();
			mQueryPanelHolder.Controls.Add(mQueryPanel);
		}

		protected override void CreateChildControls()
		{
			Controls.Add(mFilterPanel);
			mFilterPanel.Controls.Add(mFilterControl);

			//placeholder for query results or DelayInitialQuery container
			mQueryPanelHolder = new PlaceHolder();
			Controls.Add(mQueryPanelHolder);

			if (DelayInitialQuery)
			{
				//make sure query is not executed. Show Execute link
				if (DelayInitialQueryContainer.Controls.Count == 0)
				{
					//add default execute link
					LinkButton lBtn = new LinkButton();
					lBtn.CssClass = "ice_link";
					lBtn.Text = SR.Filter_Execute;
					lBtn.Click += _onFilterApply;
					DelayInitialQueryContainer.Controls.Add(new LiteralControl("<h2>"));
					DelayInitialQueryContainer.Controls.Add(lBtn);
					DelayInitialQueryContainer.Controls.Add(new LiteralControl("</h2>"));
				}
				mQueryPanelHolder.Controls.Add(DelayInitialQueryContainer);
			}
			else
			{
				//create the query table control and add to placeholder
				mQueryPanel = new QueryPanel();
				mQueryPanel.Width = Unit.Percentage(100);
				mQueryPanel.ParentControl = this;
				mQueryPanel.ID = "qp";
				mQueryPanelHolder.Controls.Clear();
				mQueryPanelHolder.Controls.Add(mQueryPanel);
			}
		}
		#endregion

		#region methods
		public string CreateShowFilterJavaScript()
		{
			return "return RaltaDor.Ice.Modal.Filter.Utils.openModal(event, {modal:'#" + mFilterControl.ClientID + "', modalParent:'#" + mFilterPanel.ClientID + "'});";
		}

		public NameValueCollection GetPartialParams(string pParams)
		{
			string myParams = "";
			// Only the part from "?" on is parsed; a string without "?" gives an empty collection,
			// so callers get their defaults.
			int pos = pParams.IndexOf("?");
			if (pos >= 0)
			{
				myParams = pParams.Substring(pos);
			}
			return HttpUtility.ParseQueryString(myParams);
		}
		#endregion

		#region helping inner class
		public class QueryPanel : IceNetWebControl
		{
			#region members
			private FilteredQueryTableControl mParentControl;
			private QueryTableControl mQueryTable;
			#endregion

			#region properties
			public FilteredQueryTableControl ParentControl
			{
				get
				{
					return mParentControl;
				}
				set
				{
					mParentControl = value;
				}
			}
			#endregion

			protected override void CreateChildControls()
			{
				// Clearing the cached table makes the filter control rebuild it from the current
				// inputs.
				ParentControl.mFilterControl.QueryTable = null;
				mQueryTable = ParentControl.mFilterControl.QueryTable;
				mQueryTable.PageUrl = ParentControl.PageUrl;
				mQueryTable.ID = "qtc0";
				mQueryTable.ShowCheckAll = true;
				mQueryTable.TableStyle.Width = Unit.Percentage(100);
				NameValueCollection qString = ParentControl.GetPartialParams(ParentControl.PageUrl);

				// Despite the names, pagingOffset holds the page size (default 25) and pageSize
				// holds the offset (default 0); they are swapped back when assigned below.
				int pagingOffset = 25;
				if (qString["pg_size"] != null)
				{
					int res = 0;
					if (Int32.TryParse(qString["pg_size"], out res))
					{
						pagingOffset = res;
					}
				}
				int pageSize = 0;
				if (qString["pg_off"] != null)
				{
					int res = 0;
					if (Int32.TryParse(qString["pg_off"], out res))
					{
						pageSize = res;
					}
				}

				// The page size comes from this control's URL parameters and not from the table's
				// own URL handling.
				mQueryTable.UseUrlPageSize = false;
				mQueryTable.PagingOffset = pageSize;
				mQueryTable.PageSize = pagingOffset;

				// The handler is attached only when the parent has subscribers, because
				// _onPageSizeChanged calls the parent event without a null check.
				if (ParentControl.SelectedPageSizeChanged != null)
				{
					mQueryTable.SelectedPageSizeChanged += new EventHandler(_onPageSizeChanged);
				}

				if (ParentControl.QueryTableCreated != null)
				{
					FilteredQueryTableEventArgs args = new FilteredQueryTableEventArgs(mQueryTable);
					// Subscribers can adjust the table before it is added to the control tree.
					ParentControl.QueryTableCreated(this, args);
				}
				Controls.Add(mQueryTable);
			}

			private void _onPageSizeChanged(object sender, EventArgs e)
			{
				ParentControl.SelectedPageSizeChanged(sender, e);
			}
		}
		#endregion
	}

	public class FilteredQueryTableEventArgs
	{
		#region fields
		private QueryTableControl mQueryTableControl;
		#endregion

		#region constructors, lifecycle
		public FilteredQueryTableEventArgs(QueryTableControl pQueryTableControl)
		{
			mQueryTableControl = pQueryTableControl;
		}
		#endregion

		#region properties
		public QueryTableControl QueryTableControl
		{
			get
			{
				return mQueryTableControl;
			}
		}
		#endregion
	}
}
