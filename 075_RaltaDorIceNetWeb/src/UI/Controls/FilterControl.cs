/*
 * Renders a div holding a table of filter rows, an optional column-selection row and Apply/Cancel
 * link buttons, and raises ApplyButtonClicked when Apply is clicked. CreateChildControls reads the
 * column list and filter dictionary through FilterQuery from FilterAssembly and XmlResourceName,
 * so those properties must be set before child controls are built. QueryTable and QueryXml hand
 * those filters and the row checkboxes back to the same FilterQuery to get a query table, its
 * constraints and its XML spec. When IsModal is true the div starts hidden and is opened by the
 * client script returned from CreateShowFilterAction, and the script manager found during Load is
 * what OnPreRender and Render use to register the script.
 */
using RaltaDor.IceNet.Core.Database.Query;
using RaltaDor.IceNet.CoreImpl.Base;
using RaltaDor.IceNet.Web.Resources;
using RaltaDor.IceNet.Web.UI.Controls;
using System;
using System.Collections.Generic;
using System.Data;
using System.Reflection;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Xml;

namespace RaltaDor.IceNet.Web.UI.Controls
{

	public class FilterControl : IceNetWebControl, IScriptControl
	{
		#region event handling
		public event EventHandler ApplyButtonClicked;
		#endregion

		#region constructor, page-lifecycle
		public FilterControl() :
				base()
		{
			this.Load += _onLoad;
			// The default title is the localized text plus a colon; because CreateChildControls
			// copies mTitle into the header cell, a new Title only shows if it is set before the
			// children are built.
			mTitle = SR.Filter_SpecifyFilterParameters + ":";
		}

		void _onLoad(object sender, EventArgs e)
		{
			// Stored for OnPreRender and Render; when it is null, neither of them registers any
			// scripts.
			oScriptManager = ScriptManager.GetCurrent(Page);
			if (IsModal)
			{
				Style.Add("display", "none");

				if (oScriptManager == null)
				{
					// In modal mode without a script manager, a notice is shown and Load returns
					// before building the children or filling the reset inputs.
					Controls.Add(new LiteralControl("script manager is missing<br/>"));
					return;
				}
			}
			EnsureChildControls();
			// mFilterBuilder is only assigned in CreateChildControls, so EnsureChildControls must
			// run before this call.
			mFilterBuilder.FillResetInputs();
		}
		#endregion

		public ActionBoxImageItem CreateShowFilterAction()
		{
			ActionBoxImageItem lOut = new ActionBoxImageItem();
			lOut.ImageClass = "table_filter";
			lOut.ToolTipText = WebTexts.Filter;
			// Both values are prefixed with '#', so the default DomParentElement becomes the
			// selector "#right div.ice_clientarea".
			lOut.JavaScriptEvents.Add(JavaScriptEvent.onClick, "return RaltaDor.Ice.Modal.Filter.Utils.openModal(event, {modal:'#" + ClientID + "', modalParent:'#" + DomParentElement + "'});");
			return lOut;
		}

		#region properties
		public bool HideCheckBoxes { get; set; }

		public Assembly FilterAssembly
		{
			get; set;
		}

		public string XmlResourceName
		{
			get; set;
		}

		public string FolderId
		{
			get; set;
		}

		public IQueryParameters Parameters
		{
			get
			{
				if (mParameters == null)
				{
					// Taken lazily from QueryTable, which can trigger building the query table
					// spec.
					mParameters = QueryTable.Parameters;
				}
				return mParameters;
			}
			set
			{
				mParameters = value;
			}
		}

		public bool IsModal { get; set; } = true;


		public bool Paging { get; set; }


		public bool HideTypeRow
		{
			get
			{
				return mHideTypeRow;
			}
			set
			{
				mHideTypeRow = value;
			}
		}

		public string PObjTypeId
		{
			get
			{
				return mPObjTypeId;
			}
			set
			{
				mPObjTypeId = value;
			}
		}

		public string Title
		{
			get
			{
				return mTitle;
			}
			set
			{
				mTitle = value;
			}
		}

		protected override HtmlTextWriterTag TagKey
		{
			get
			{
				return HtmlTextWriterTag.Div;
			}
		}

		public QueryTableControl QueryTable
		{
			get
			{
				EnsureChildControls();
				// Built once and then cached; assigning null through the setter makes the next get
				// build it again.
				if (mQueryTable == null)
				{
					mFilterQueryProvider.GetQueryTableSpec(Repository, FilterAssembly, XmlResourceName, mFilterName,
																					mListOfFilters, mRowCheckBoxList, Paging, out mQueryTable, out mConstraints, out mQueryTableSpec);
				}
				return mQueryTable;
			}
			set
			{
				mQueryTable = value;
			}
		}

		public XmlElement QueryXml
		{
			get
			{
				EnsureChildControls();
				// Unlike QueryTable, this rebuilds on every call and overwrites mQueryTable and
				// mConstraints along with the spec.
				mFilterQueryProvider.GetQueryTableSpec(Repository, FilterAssembly, XmlResourceName, mFilterName,
																				 mListOfFilters, mRowCheckBoxList, Paging, out mQueryTable, out mConstraints, out mQueryTableSpec);
				return mQueryTableSpec;
			}
		}

		public string ModelWidth { get; set; } = "670";

		public string DomParentElement { get; set; } = "right div.ice_clientarea";
		#endregion

		#region private members
		private List<FilterQuery.FieldConstraint> mConstraints = new List<FilterQuery.FieldConstraint>();
		private IList<FilterQuery.FieldConstraint> mFilterInits = new List<FilterQuery.FieldConstraint>();
		private FilterQuery mFilterQueryProvider = new FilterQuery();
		private Dictionary<string, FilterBuilder.FieldObject> mListOfFilters = new Dictionary<string, FilterBuilder.FieldObject>();
		private List<FilterBuilder.ColumnObject> mListOfColumns = new List<FilterBuilder.ColumnObject>();
		private List<CheckBox> mRowCheckBoxList = new List<CheckBox>();
		private LinkButton mBtnCancel;
		private LinkButton mBtnApply;
		private FilterBuilder mFilterBuilder;
		private XmlElement mQueryTableSpec;
		private byte[] mFilterName;
		private IQueryParameters mParameters;
		private bool mHideTypeRow;
		private string mPObjTypeId;
		private string mTitle;
		private QueryTableControl mQueryTable;
		private ScriptManager oScriptManager;
		#endregion

		#region page-lifecycle

		protected override void CreateChildControls()
		{
			// The name is reset to null, so both lookups below are made with a null filter name.
			mFilterName = null;
			mListOfColumns = mFilterQueryProvider.GetListOfColumns(FilterAssembly, XmlResourceName, mFilterName);
			// The filters are derived from the column list read just above, so these two calls
			// must stay in this order.
			mListOfFilters = mFilterQueryProvider.GetListOfFilters(FilterAssembly, XmlResourceName, mFilterName, mListOfColumns);

			Table caTable = new Table();
			caTable.ID = "table1";
			caTable.CellSpacing = 0;
			caTable.CellPadding = 0;
			caTable.BorderWidth = Unit.Pixel(0);
			caTable.Width = Unit.Percentage(100);
			caTable.Style.Add("border-collapse", "collapse");
			Controls.Add(caTable);

			TableBuilder caTableBuilder = new TableBuilder(caTable, Context.Request.RawUrl, TableBuilder.CssStyles.DataTable);

			caTableBuilder.NewHeaderCell("");
			caTableBuilder.CurrentCell.Style.Add("text-align", "left");
			// The empty first header plus this cell spanning three columns gives four columns,
			// which matches the ColumnSpan of 4 on the button cell.
			caTableBuilder.NewHeaderCell(mTitle);
			caTableBuilder.CurrentCell.ColumnSpan = 3;
			caTableBuilder.CurrentCell.Style.Add("text-align", "left");

			// create filter panel (table with all filter entries)
			mFilterBuilder = new FilterBuilder(caTable, mListOfColumns, mListOfFilters, mRowCheckBoxList, mPObjTypeId, mFilterInits);
			// The builder is given mRowCheckBoxList, and the same list is later passed to
			// GetQueryTableSpec, so the query can depend on the rows' checkbox state.
			caTable.Rows.AddRange(mFilterBuilder.AddFilterRows(mHideTypeRow));

			// create column panel for query results
			if (!HideCheckBoxes)
			{
				// When HideCheckBoxes is true, no column-selection row is added.
				caTable.Rows.AddRange(mFilterBuilder.AddColumnRow());
			}

			// create apply- and cancel- buttons
			int rowIndex = 0;
			// create a row
			TableRow btnRow = new TableRow();
			// rowIndex is always 0 here, so the IDs come out as "rl0" and "rl0c1".
			btnRow.ID = "rl" + rowIndex.ToString();
			caTable.Rows.Add(btnRow);
			btnRow.CssClass = "ice_datatable";
			btnRow.HorizontalAlign = HorizontalAlign.Center;

			// col1
			TableCell btnCell = new TableCell();
			btnCell.ID = "rl" + rowIndex.ToString() + "c1";
			btnRow.Cells.Add(btnCell);
			btnCell.ColumnSpan = 4;
			btnCell.Style["width"] = "100%";

			btnCell.CssClass = "ice_datatable";
			btnCell.HorizontalAlign = HorizontalAlign.Center;

			mBtnApply = new LinkButton();
			mBtnApply.ID = "btnApply";
			mBtnApply.Text = WebTexts.Apply;
			mBtnApply.CssClass = "popup_btn";
			mBtnApply.Click += _onApplyButtonClick;
			btnCell.Controls.Add(mBtnApply);

			btnCell.Controls.Add(new LiteralControl("&nbsp;&nbsp;&nbsp"));

			mBtnCancel = new LinkButton();
			mBtnCancel.ID = "btnCancel";
			mBtnCancel.Text = WebTexts.Cancel;
			mBtnCancel.CssClass = "popup_btn popup_cancel";
			// Cancel has no server-side Click handler; the popup_cancel class is its only hook in
			// this file.
			btnCell.Controls.Add(mBtnCancel);
		}

		private void _onApplyButtonClick(object sender, EventArgs e)
		{
			// The event is raised with null EventArgs, so handlers must not rely on e.
			if (ApplyButtonClicked != null)
				ApplyButtonClicked(this, null);
		}

		#endregion

		/// <summary>
		/// Called before the control is rendered
		/// </summary>
		/// <param name="e"></param>
		protected override void OnPreRender(EventArgs e)
		{
			if (!DesignMode)
			{
				if (oScriptManager != null)
				{
					// The control is registered during prerender, which must happen before
					// RegisterScriptDescriptors is called in Render.
					oScriptManager.RegisterScriptControl(this);
				}
			}
			base.OnPreRender(e);
		}


		protected override void Render(HtmlTextWriter writer)
		{
			if (oScriptManager != null && !DesignMode)
			{
				oScriptManager.RegisterScriptDescriptors(this);
			}

			base.Render(writer);
		}

		#region IScriptControl Members
		IEnumerable<ScriptDescriptor> IScriptControl.GetScriptDescriptors()
		{
			// No descriptors are returned, so only the script references below are loaded.
			return new ScriptDescriptor[0]; //no control
		}

		IEnumerable<ScriptReference> IScriptControl.GetScriptReferences()
		{
			var scriptFile = new List<ScriptReference>();
			// jQuery and jQuery UI are added only when this setting is on; FilterControl.js is
			// always added as a resource of this assembly.
			if (WebConfig.Settings.UserInterface.Controls.RegisterJQuery)
			{
				scriptFile.Add(JQueryScriptReference);
				scriptFile.Add(JQueryUiScriptReference);
			}
			scriptFile.Add(new ScriptReference("RaltaDor.IceNet.Web.UI.Controls.FilterControl.js", typeof(FilterControl).Assembly.FullName));

			return scriptFile;
		}
		#endregion

		/// <summary>
		/// Set mFilterInits. Must be called after constructor </summary>
		/// <param name="filters"></param>
		public void SetSelectedFilters(IList<FilterQuery.FieldConstraint> filters)
		{
			// The list is handed to FilterBuilder in CreateChildControls, so this call only takes
			// effect if it comes before the child controls are built.
			mFilterInits = filters;
		}
	}
}
