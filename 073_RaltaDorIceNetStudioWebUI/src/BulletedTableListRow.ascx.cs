/*
 * Renders a list of BulletTableListRow rows into a table, one page at a time. Callers fill Items,
 * which Page_Init creates empty, and then call InitControls. InitControls prepends a bullet icon
 * link, and optionally a checkbox, to each row it visits. It adds only the current page's rows to
 * aspBulletedTableList and builds previous/next links into aspDiv from PaggingUrlFormat. An
 * optional bottom placeholder goes below the list, and an empty list shows one message row
 * instead.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using RaltaDor.IceNet.Web;

/// <summary>
/// Table row that carries an Id, used as the checkbox value, and the URL the bullet icon links to.
/// </summary>
public class BulletTableListRow : TableRow
{
	public string Id;
	public string BulletNavigationUrl { get; set; }
}

public class BulletedTableListControl : RaltaDor.IceNet.Studio.Web.UI.BaseUserControl
{
	private List<BulletTableListRow> lt_pTableRows;
	private int m_maxItems = 0;
	private int m_page = 0;
	private PlaceHolder m_pBottomPlaceHolder;
	public List<CheckBox> CheckBoxes;

	#region Public instance members.
	#region Auto-generated member declarations.
	protected global::System.Web.UI.WebControls.Table aspBulletedTableList;
	protected global::System.Web.UI.HtmlControls.HtmlGenericControl aspDiv;
	protected global::System.Web.UI.HtmlControls.HtmlGenericControl aspDivPlaceHolder;

	/// <summary>
	/// Page size; together with PageNumber it selects the window of rows that InitControls shows.
	/// </summary>
	public int MaxItems
	{
		get { return m_maxItems; }
		set { m_maxItems = value; }
	}

	/// <summary>
	/// Zero-based page index: page 0 shows rows 1 to MaxItems.
	/// </summary>
	public int PageNumber
	{
		get { return m_page; }
		set { m_page = value; }
	}

	public List<BulletTableListRow> Items
	{
		get { return lt_pTableRows; }
		set { lt_pTableRows = value; }
	}

	public BulletedTableListIcon BulletIcon { get; set; }

	/// <summary>
	/// Composite format string whose {0} receives the target page index for the paging links.
	/// </summary>
	public String PaggingUrlFormat { get; set; }

	public String NoItemsMessage { get; set; }

	public bool HasCheckBoxes { get; set; }
	#endregion

	/// <summary>
	/// Created on first access; InitControls places it under the list only if it was accessed
	/// beforehand and Items is not empty.
	/// </summary>
	public PlaceHolder BottomPlaceHolder 
	{
		get 
		{
			if (m_pBottomPlaceHolder == null) 
			{
				m_pBottomPlaceHolder = new PlaceHolder();
			}

			return m_pBottomPlaceHolder;
		}
	}
	#endregion

	#region Page events.
	#region Page_Init
	/// <summary>This RAD designer method initializes the page and its children</summary>
	protected void Page_Init(object sender, System.EventArgs e)
	{
		this.lt_pTableRows = new List<BulletTableListRow>();
		this.CheckBoxes = new List<CheckBox>();
	}

	
	/// <summary>
	/// Needs Page_Init to have run first, since it clears CheckBoxes and walks the row list created
	/// there.
	/// </summary>
	public void InitControls() 
	{
		CheckBoxes.Clear();

		int itemCnt = 1;
		bool bIsItemCountExceeded = false;

		// Each visited row gets its cells prepended, including rows outside the current page and
		// the row that ends the loop.
		foreach (BulletTableListRow pTableRow in this.lt_pTableRows) 
		{
			// Create Bullet Image.
			TableCell pCell = new TableCell();

			Image pIcon = new Image();
			if (this.BulletIcon == BulletedTableListIcon.Folder)
			{
				pIcon.ImageUrl = "~/images/folder.gif";
			}
			else
			{
				pIcon.ImageUrl = "~/images/object.gif";
			}

			HyperLink pIconLink = new HyperLink();
			pIconLink.Controls.Add(pIcon);

			pIconLink.NavigateUrl = pTableRow.BulletNavigationUrl;

			pCell.Controls.Add(pIconLink);

			// Prepend Bullet table cell.
			pTableRow.Cells.AddAt(0, pCell);

			// Prepend CheckBox.
			if (this.HasCheckBoxes == true)
			{
				CheckBox pCB = new CheckBox();
                pCB.InputAttributes.CssStyle.Add("margin", "0px");
                pCB.InputAttributes.CssStyle.Add("padding", "0px");
				this.CheckBoxes.Add(pCB);
				// The row Id becomes the checkbox's posted value, so callers can map checked boxes
				// back to rows.
				pCB.InputAttributes.Add("value", pTableRow.Id);

				pCell = new TableCell();
				pCell.Controls.Add(pCB);

				// Inserted at index 0 after the bullet cell, so the checkbox ends up as the
				// leftmost cell.
				pTableRow.Cells.AddAt(0, pCell);
			}

			// itemCnt is the 1-based position of the current row: with MaxItems 10 and PageNumber
			// 1, rows 1 to 10 are only counted, rows 11 to 20 are added, and row 21 flags that
			// more items exist and stops the loop.
			if (m_page * m_maxItems < itemCnt && itemCnt <= m_page * m_maxItems + m_maxItems) {
				// Add List item to visible table!
				aspBulletedTableList.Rows.Add(pTableRow);
				itemCnt++;
			} 
			else if (itemCnt <= m_page * m_maxItems + m_maxItems) {
				++itemCnt;
			}
			else {
				bIsItemCountExceeded = true;
				break;
			}
		}

		// Init page windows!
		if (m_pBottomPlaceHolder != null && this.lt_pTableRows.Count != 0)
		{
			aspDivPlaceHolder.Controls.Add(this.BottomPlaceHolder);
		}

		// Init paging controls!
		if (m_page > 0 | bIsItemCountExceeded) 
		{
			aspDiv.Controls.Add(new Label() { Text = "Show: " });
		}

		if (m_page > 0) 
		{
			HyperLink pNext = new HyperLink();
			pNext.Text = "< " + WebTexts.PreviousItems(m_maxItems);
			if (this.PaggingUrlFormat != null) 
			{
				// Links to the preceding page index, so page 1 links to page 0.
				pNext.NavigateUrl = string.Format(this.PaggingUrlFormat, m_page - 1);
			}

			aspDiv.Controls.Add(pNext);
		}

		if (m_page > 0 & bIsItemCountExceeded) 
		{
			aspDiv.Controls.Add(new LiteralControl(" ... "));
		}

		if (bIsItemCountExceeded)
		{
			HyperLink pPrevious = new HyperLink();
			pPrevious.Text = " " + WebTexts.NextItems(m_maxItems) + " >";
			if (this.PaggingUrlFormat != null) 
			{
				// After the break itemCnt equals the position of the first row beyond the page, so
				// with MaxItems 10 and page 1 it is 21, and 21 / 10 links to page 2.
				pPrevious.NavigateUrl = string.Format(this.PaggingUrlFormat, itemCnt / m_maxItems);
			}

			aspDiv.Controls.Add(pPrevious);
		}

		if (lt_pTableRows.Count == 0)
		{
			BulletTableListRow pBulletTableRow = new BulletTableListRow();
			aspBulletedTableList.Rows.Add(pBulletTableRow);

			TableCell pCell = new TableCell();
			// A missing message falls back to WebTexts.NoItemsFound, which is also written back
			// into NoItemsMessage.
			if (String.IsNullOrEmpty(NoItemsMessage))
			{
				NoItemsMessage = WebTexts.NoItemsFound;
			}
			pCell.Text = NoItemsMessage;
			pBulletTableRow.Cells.Add(pCell);
		}
	}
	#endregion
	#endregion

}
