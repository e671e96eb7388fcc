/*
 * A table with helpers that find the widest row, pad a range of rows up to that width with new
 * cells, and append a CSS suffix to the last cell of each row in a range.
 */
namespace RaltaDor.IceNet.Web.UI.Controls
{
	using System.Collections.Generic;
	using System.Web.UI.WebControls;

	/// <summary>
	/// Realisiert eine Tabelle der Klasse IceNetTable
	/// </summary>
	public class IceNetTable : Table
	{
		public IceNetTable()
		{
		}

		public IceNetTable(string cssClass)
		{
			CssClass = cssClass;
		}

		public IceNetTable(string cssClass, int cellPadding, int cellSpacing) : this(cssClass)
		{
			CellPadding = cellPadding;
			CellSpacing = cellSpacing;
		}


		/// <summary>
		/// Counts cell objects, not column spans, so a row with one cell spanning three columns
		/// counts as 1; an empty table gives 0.
		/// </summary>
		public int GetMaximumCellsPerRow()
		{
			int maxCells = 0;

			foreach(TableRow row in Rows)
			{
				if(row.Cells.Count > maxCells)
				{
					maxCells = row.Cells.Count;
				}
			}

			return maxCells;		
		}

		
		/// <summary>
		/// Indices come straight from the arguments, so startAtRow plus rowCountToAddSuffix must
		/// not exceed Rows.Count, and each row in the range needs at least one cell.
		/// </summary>
		public void AddCssSuffixForLastCells(string suffix, int startAtRow, int rowCountToAddSuffix)
		{
			for(int i = startAtRow; i < startAtRow + rowCountToAddSuffix; i++)
			{
				this.Rows[i].Cells[this.Rows[i].Cells.Count - 1].CssClass += suffix;
			}
		}


		public void FillUpRows(string cellCssClass, int startAtRow, int rowCountToFillUp, out TableCell[] aAddedCells)
		{
			int maxCellsPerRow = GetMaximumCellsPerRow();
			List<TableCell> addedCells = new List<TableCell>();

			for(int i = startAtRow; i < startAtRow + rowCountToFillUp; i++)
			{
				// Spans reduce the gap: if the widest row has 4 cells and this row has 2 cells,
				// one spanning 2 columns, then 4 - 2 - 1 = 1 cell is added.
				int cellsToBeCreated = maxCellsPerRow - Rows[i].Cells.Count;
				foreach(TableCell cell in Rows[i].Cells)
				{
					if(cell.ColumnSpan > 1)
					{
						cellsToBeCreated -= cell.ColumnSpan - 1;
					}
				}

				if(cellsToBeCreated > 0)
				{
					for(int n = 0; n < cellsToBeCreated; n++)
					{
						TableCell c = new IceNetTableCell(cellCssClass);
						Rows[i].Cells.Add(c);

						addedCells.Add(c);
					}
				}
			}

			aAddedCells = addedCells.ToArray();
		}
	}
}
