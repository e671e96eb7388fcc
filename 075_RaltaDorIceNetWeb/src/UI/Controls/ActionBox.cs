/*
 * Renders a titled box that lays its items out in columns, with an optional pop-up menu for
 * drop-down items. Any change to the item list, or a new ItemsPerColumn value, rebuilds the body
 * through UpdateContent. UpdateContent groups the standard items into per-column lists in
 * m_Columns and puts each list in its own cell of a single row. It then moves the drop-down items
 * into the hidden popup list and adds the trigger link to the last cell. The toggle script is
 * registered at Init and on later item changes, and at PreRender the trigger is wired to the
 * popup's client id.
 */
using System;
using System.Text;
using System.ComponentModel;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Drawing.Design;

namespace RaltaDor.IceNet.Web.UI.Controls
{
	[PersistChildren(false)]
	[DefaultProperty("Items")]
	[ParseChildren(true, "Items")]
	public class ActionBox : Control, INamingContainer
	{
		private int m_ItemsPerColumn;
		private ActionBoxItemCollection m_Items;
		// <ArrayList<ArrayList<ActionBoxItemBase>>
		private System.Collections.ArrayList m_Columns;

		private Table m_ActionBoxTable;
		private TableCell m_ActionBoxHeaderCell;
		private TableCell m_ActionBoxBodyCell;

		private IceNetLabel m_TitleLabel;

		private Table m_MenuContentTable;
		private TableRow m_MenuContentRow;
		private ActionBoxItem m_DropDownMenuItem;
		private WebControl m_DropDownMenuContainer;
		private WebControl m_DropDownMenu_UL;

		#region Init

		public ActionBox()
		{
			m_Items = new ActionBoxItemCollection();
			// Every change to the item list rebuilds the body, so the rendered columns always
			// follow the current items.
			m_Items.CollectionChanged += new EventHandler(ActionBox_ItemsChanged);

			this.Init += new EventHandler(ActionBox_Init);
			this.PreRender += new EventHandler(ActionBox_PreRender);
		}

		private void ActionBox_Init(object sender, EventArgs e)
		{
			if (m_Items.HasDropDownItem)
				ShowDropDownMenu();
		}

		private void ActionBox_ItemsChanged(object sender, EventArgs e)
		{
			UpdateContent();

			// Page is null until the control sits in a page, and ShowDropDownMenu needs
			// Page.ClientScript; ActionBox_Init registers the script for that case.
			if (Page != null)
				if (m_Items.HasDropDownItem)
					ShowDropDownMenu();
		}

		#endregion Init

		#region Properties

		[Description("If this Property is set to 0, all items will be displayed in one column.")]
		[DefaultValue(0)]
		public int ItemsPerColumn
		{
			get { return m_ItemsPerColumn; }
			set
			{
				int oldItemsPerColumn = m_ItemsPerColumn;
				m_ItemsPerColumn = value;
				// The body is rebuilt only on a real change, so setting the same value again does
				// nothing.
				if (oldItemsPerColumn != m_ItemsPerColumn)
					UpdateContent();
			}
		}

		public string Title
		{
			get
			{
				// Title, Width and DropDownItemText are stored on child controls, so each accessor
				// builds the children first.
				EnsureChildControls();
				return m_TitleLabel.Text;
			}
			set
			{
				EnsureChildControls();
				m_TitleLabel.Text = value;
			}
		}

		public Unit Width
		{
			get {
				EnsureChildControls();
				return this.m_ActionBoxTable.Width;
			}
			set
			{
				EnsureChildControls();
				this.m_ActionBoxTable.Width = value;
			}
		}

		[DefaultValue("(more...)")]
		public string DropDownItemText
		{
			get {
				EnsureChildControls();
				return this.m_DropDownMenuItem.Text;
			}
			set {
				EnsureChildControls();
				this.m_DropDownMenuItem.Text = value;
			}
		}

		[PersistenceModeAttribute(PersistenceMode.InnerDefaultProperty)]
		[Editor(typeof(RaltaDor.IceNet.Web.UI.Editors.ActionBoxItemEditor), typeof(UITypeEditor))]
		public ActionBoxItemCollection Items
		{
			get { return m_Items; }
		}

		#endregion Properties

		protected override void CreateChildControls()
		{
			// Create a root table
			m_ActionBoxTable = new Table();
			m_ActionBoxTable.CssClass = "ice_actionbox ui-widget-content";
			m_ActionBoxTable.CellPadding = 2;
			m_ActionBoxTable.CellSpacing = 0;
			Controls.Add(m_ActionBoxTable);

			TableRow tableRow = new TableRow();
			m_ActionBoxTable.Rows.Add(tableRow);

			m_ActionBoxHeaderCell = new TableHeaderCell();
			m_ActionBoxHeaderCell.CssClass = "ui-widget-header ice_actionbox";
			tableRow.Cells.Add(m_ActionBoxHeaderCell);

			m_TitleLabel = new IceNetLabel();
			m_ActionBoxHeaderCell.Controls.Add(m_TitleLabel);

			tableRow = new TableRow();
			m_ActionBoxTable.Rows.Add(tableRow);

			m_ActionBoxBodyCell = new TableCell();
			m_ActionBoxBodyCell.CssClass = "ui-widget-content";
			tableRow.Cells.Add(m_ActionBoxBodyCell);

			// Menu

			m_DropDownMenuItem = new ActionBoxItem("(more...)", "#");
			// The href is '#' and onclick returns false, so clicking the trigger never navigates;
			// the popup is toggled on mousedown instead.
			m_DropDownMenuItem.JavaScriptEvents.Add(JavaScriptEvent.onClick, "return false;");

			// This relatively positioned wrapper is the anchor for the absolutely positioned
			// popup, so left -100px is measured from the trigger, not from the page.
			WebControl div = new WebControl(HtmlTextWriterTag.Div);
			div.Style["position"] = "relative";
			div.Style["left"] = "auto";
			div.Style["top"] = "auto";
			div.Style["z-index"] = "10";
			this.m_DropDownMenuItem.Controls.Add(div);

			m_DropDownMenuContainer = new WebControl(HtmlTextWriterTag.Div);
			m_DropDownMenuContainer.CssClass = "ice_popup";
			// The popup starts hidden in both ways, and the client toggle always switches
			// visibility and display together.
			m_DropDownMenuContainer.Style["visibility"] = "hidden";
			m_DropDownMenuContainer.Style["display"] = "none";
			m_DropDownMenuContainer.Style["overflow"] = "visible";
			m_DropDownMenuContainer.Style["position"] = "absolute";
			m_DropDownMenuContainer.Style["left"] = "-100px";
			m_DropDownMenuContainer.Style["top"] = "auto";
			m_DropDownMenuContainer.Style["width"] = "150px";
			m_DropDownMenuContainer.Style["text-align"] = "left";
			div.Controls.Add(m_DropDownMenuContainer);

			m_DropDownMenu_UL = new WebControl(HtmlTextWriterTag.Ul);
			m_DropDownMenu_UL.CssClass = "ice_popup";
			m_DropDownMenuContainer.Controls.Add(m_DropDownMenu_UL);

			base.CreateChildControls();
		}

		/// <summary>
		/// A new list starts when the count passes ItemsPerColumn or at a separator, and the
		/// separator becomes the first entry of that new list. Example with ItemsPerColumn 2 and
		/// items A, B, C: A gets index 1 and B gets 2, then C gets 3, which is more than 2, so C
		/// opens a second column at index 1. With 0, only separators split columns.
		/// </summary>
		private void generateColumns()
        {
			m_Columns = new System.Collections.ArrayList();
			System.Collections.ArrayList column = new System.Collections.ArrayList();
			m_Columns.Add(column);

			int colItemIndex = 0;

			foreach (ActionBoxItemBase item in m_Items.getStandardItems())
			{
				colItemIndex++;

				if ((ItemsPerColumn != 0 && colItemIndex > ItemsPerColumn) || item is ActionBoxColumnSeparator)
				{
					column = new System.Collections.ArrayList();
					m_Columns.Add(column);
					colItemIndex = 1;
				}

				column.Add(item);
			}
		}

		private void UpdateContent()
		{
			EnsureChildControls();

			generateColumns();

			// The old body is dropped and a fresh table is built each time, so repeated changes
			// never duplicate items.
			m_ActionBoxBodyCell.Controls.Clear();

			m_MenuContentTable = new Table();
			m_ActionBoxBodyCell.Controls.Add(m_MenuContentTable);

			TableBuilder tb = new TableBuilder(m_MenuContentTable, "", null);
			m_MenuContentRow = tb.NewRow();

			bool first = true;
			int itemsCount = 0;

			TableCell cell = null;
			foreach (System.Collections.ArrayList column in m_Columns)
			{
				cell = tb.NewCell();
				// The first column gets the left style and every later column the right style.
				if (first == true)
				{
					cell.CssClass = "ice_actionbox_left";
					first = false;
				}
				else
				{
					cell.CssClass = "ice_actionbox_right";
				}

				foreach (ActionBoxItemBase item in column)
				{
					cell.Controls.Add(item);
					++itemsCount;
				}
			}

			// Dropdown menu

			if (Items.HasDropDownItem)
			{
				// This list outlives rebuilds, unlike the body table, so it is emptied before the
				// drop-down items are added again.
				m_DropDownMenu_UL.Controls.Clear();

				foreach (ActionBoxItemBase menuItem in Items.getDropDownItems())
				{
					m_DropDownMenu_UL.Controls.Add(menuItem);
				}

				if (cell == null)
				{
					cell = tb.NewCell();
					cell.CssClass = "ice_actionbox_left";
				}

				// The trigger goes into the last column's cell, after that column's items.
				cell.Controls.Add(m_DropDownMenuItem);
			}
		}

		private void ShowDropDownMenu()
        {
			string key = "ActionBox_dropDown";

			// Registering under a fixed key adds the script block once per page, even with several
			// boxes.
			if (!Page.ClientScript.IsClientScriptBlockRegistered(key))
			{
				StringBuilder script = new StringBuilder();

				script.Append(" function ActionBox_showContextMenu(id) {\n");
				script.Append("  var popupMenu = document.getElementById(id);\n");
				script.Append("  if (popupMenu.style.visibility == 'visible') {\n");
				script.Append("   popupMenu.style.visibility = 'hidden';\n");
				script.Append("   popupMenu.style.display = 'none';");
				script.Append("  } else {\n");
				script.Append("   popupMenu.style.visibility = 'visible';\n");
				script.Append("   popupMenu.style.display = 'inline';\n");
				script.Append("  }\n");
				script.Append(" }\n");

				Page.ClientScript.RegisterClientScriptBlock(this.GetType(), key, script.ToString(), true);
			}
		}

		private void ActionBox_PreRender(object sender, EventArgs e)
		{
			// This runs at PreRender because the container's ClientID is settled by then; the null
			// check skips boxes whose children were never built.
			if (m_DropDownMenuItem != null && m_DropDownMenuContainer != null)
				m_DropDownMenuItem.JavaScriptEvents.Add(JavaScriptEvent.onMousedown, "ActionBox_showContextMenu('" + m_DropDownMenuContainer.ClientID + "');");
			
		}

	}

}
