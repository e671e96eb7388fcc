/*
 * A plain data holder for a cell style: loading fills in only ID and Name, while the font and
 * alignment fields keep their defaults.
 */
namespace RaltaDor.IceNet.Domain.DX.Excel.Xml {
	public class XlsStyle {
		public enum HorizontalAlignment { left, center, right }
		public enum VerticalAlignment { top, middle, bottom }

		public string ID;
		public string Name = "";

		public string FontName = "Arial";
		public double FontSize = 11;
		public bool FontBold = false;
		public bool FontItalic = false;

		public VerticalAlignment VerticalAlign = VerticalAlignment.bottom;
		/// <summary>
		/// Left uninitialized, so it defaults to left, the enum's first member.
		/// </summary>
		public HorizontalAlignment HorizontalAlign;
	}
}
