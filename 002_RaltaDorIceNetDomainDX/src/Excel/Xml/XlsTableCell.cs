namespace RaltaDor.IceNet.Domain.DX.Excel.Xml {
	public class XlsTableCell {

		private XlsStyle m_Style;
		public XlsStyle Style {
			get { return this.m_Style; }
			set { this.m_Style = value; }
		}

		public string Value = "";
		public string Formula = "";

		public XlsTableCell(XlsTableRow row, string value) {
			this.Value = value;
			row.Cells.Add(this);
		}

		/// <summary>
		/// Pads the row so that the slot at index exists, then overwrites that slot.
		/// </summary>
		public XlsTableCell(XlsTableRow row, int index, string value) {
			this.Value = value;
			row.FillupRow(index + 1);
			row.Cells[index] = this;
		}

		public override string ToString() {
			return this.Value;
		}
	}
}
