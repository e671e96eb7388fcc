/*
 * Holds one row's cells in a lazily created list and pads it with empty cells on demand, returning
 * the last cell or null for an empty row.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace RaltaDor.IceNet.Domain.DX.Excel.Xml {
	public class XlsTableRow {
		public int Index;

		private List<XlsTableCell> m_Cells;
		public List<XlsTableCell> Cells {
			get {
				if (m_Cells == null) {
					m_Cells = new List<XlsTableCell>();
				}
				return m_Cells;
			}
		}

		public XlsTableCell FillupRow(int index) {
			while (this.Cells.Count < index) {
				new XlsTableCell(this, "");
			}
			// FillupRow(0) on a row with no cells reaches this point; m_Cells is non-null because
			// Cells was read above.
			if (this.m_Cells.Count == 0) {
				return null;
			}
			return m_Cells[this.m_Cells.Count - 1];
		}
	}
}
