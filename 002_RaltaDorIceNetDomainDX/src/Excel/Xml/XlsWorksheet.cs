/*
 * Models a named sheet as a list of rows that only grows: Extend pads or appends rows so that a
 * rectangle of cells exists, and SetCellValue relies on that to index a cell directly.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace RaltaDor.IceNet.Domain.DX.Excel.Xml {
	public class XlsWorksheet {
		public string Name = "";

		private List<XlsTableRow> m_Rows;
		public List<XlsTableRow> Rows {
			get {
				if (m_Rows == null) {
					m_Rows = new List<XlsTableRow>();
				}
				return m_Rows;
			}
		}

		/// <summary>
		/// LoadFromFile sets this to the widest row's Cell count; Extend and SetCellValue do not
		/// update it.
		/// </summary>
		public int MaxRowLength;

		public XlsWorksheet(string name) {
			this.Name = name;
		}

		internal XlsTableRow AddRow() {
			var row = new XlsTableRow();
			this.Rows.Add(row);
			return row;
		}

		/// <summary> extends the number of columns and rows in this sheet to the passed amount. </summary>
		internal void Extend(int rows, int columns) {
			for(int row = 0; row < rows; row++) {
				if (row < this.Rows.Count) {
					this.Rows[row].FillupRow(columns);
				} else {
					this.AddRow().FillupRow(columns);
				}
			}
		}

		internal void SetCellValue(int row, int column, string value) {
			// Extending to row + 1 rows and column + 1 columns makes the index valid; for row 2
			// and column 3, rows 0 to 2 are each padded to four cells.
			this.Extend(row + 1, column + 1);
			this.Rows[row].Cells[column].Value = value;
		}
	}
}
