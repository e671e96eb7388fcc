/*
 * Reads an XML Spreadsheet (SpreadsheetML) file into an in-memory model of styles, worksheets,
 * rows and cells, lets callers grow sheets and set cell values, and writes the model out as an
 * HTML page. LoadFromFile fills the Styles dictionary first, so that cells parsed afterwards can
 * resolve their ss:StyleID against it. It then builds each worksheet row by row through
 * XlsWorksheet.AddRow, XlsTableCell and XlsTableRow.FillupRow. WriteToHtml only reads the Styles
 * and Worksheets dictionaries that loading or the set methods left behind.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml;

namespace RaltaDor.IceNet.Domain.DX.Excel.Xml {
	public class XlsDocument {
		#region members and properties

		/// <summary> the largest number of columns a worksheet can hold. </summary>
		private const int MaxColumns = 16384;

		private XmlDocument m_ExcelXml;

		private Dictionary<string, XlsStyle> m_Styles;
		/// <summary>
		/// Keyed by ss:ID and created on first access, so loading and writing never see a null
		/// dictionary.
		/// </summary>
		internal Dictionary<string, XlsStyle> Styles {
			get {
				if (m_Styles == null) {
					m_Styles = new Dictionary<string, XlsStyle>();
				}
				return m_Styles;
			}
		}

		private Dictionary<string, XlsWorksheet> m_Worksheets;
		/// <summary>
		/// Keyed by sheet name, so adding a second sheet with the same name makes Dictionary.Add
		/// throw an ArgumentException.
		/// </summary>
		public Dictionary<string, XlsWorksheet> Worksheets {
			get {
				if (m_Worksheets == null) {
					m_Worksheets = new Dictionary<string, XlsWorksheet>();
				}
				return m_Worksheets;
			}
		}

		#endregion members and properties

		#region set values

		/// <summary>
		/// Registers an empty sheet; LoadFromFile uses this for each Worksheet element it reads.
		/// </summary>
		public XlsWorksheet AddWorksheet(string name) {
			XlsWorksheet sheet = new XlsWorksheet(name);
			this.Worksheets.Add(name, sheet);
			return sheet;
		}

		/// <summary>
		/// Pads rows 0 to rows - 1 to at least columns cells before registering the sheet; if the
		/// name is already taken, Add throws after that work is done.
		/// </summary>
		public XlsWorksheet AddWorksheet(string name, int rows, int columns) {
			XlsWorksheet sheet = new XlsWorksheet(name);
			this.ExtendWorksheet(sheet, rows, columns);
			this.Worksheets.Add(name, sheet);
			return sheet;
		}

		public void ExtendWorksheet(XlsWorksheet sheet, int rows, int columns) {
			sheet.Extend(rows, columns);
		}

		public void SetCellValue(XlsWorksheet sheet, int row, int column, string value) {
			sheet.SetCellValue(row, column, value);
		}

		#endregion set values

		#region load stuff from files

		public void LoadFromFile(string filename) {
			// Clearing first means a second load replaces the earlier content instead of merging
			// with it.
			this.Worksheets.Clear();
			this.Styles.Clear();

			this.m_ExcelXml = new XmlDocument();
			this.m_ExcelXml.Load(filename);

			XmlNamespaceManager ns = new XmlNamespaceManager(new NameTable());
			// XPath 1.0 ignores the default namespace, so the queries below use the ss prefix for
			// the spreadsheet namespace.
			ns.AddNamespace("", "urn:schemas-microsoft-com:office:spreadsheet");
			ns.AddNamespace("o", "urn:schemas-microsoft-com:office:office");
			ns.AddNamespace("x", "urn:schemas-microsoft-com:office:excel");
			ns.AddNamespace("ss", "urn:schemas-microsoft-com:office:spreadsheet");
			ns.AddNamespace("html", "http://www.w3.org/TR/REC-html40");

			foreach (XmlElement styleElement in this.m_ExcelXml.DocumentElement.SelectNodes("ss:Styles/ss:Style", ns)) {
				var style = new XlsStyle();
				style.ID = styleElement.GetAttribute("ss:ID");
				if (styleElement.HasAttribute("ss:Name")) {
					style.Name = styleElement.GetAttribute("ss:Name");
				}
				// A duplicate ss:ID makes Add throw and aborts the load.
				this.Styles.Add(style.ID, style);
			}

			var worksheetNodes = this.m_ExcelXml.DocumentElement.SelectNodes("ss:Worksheet", ns);
			foreach (XmlElement worksheetNode in worksheetNodes) {
				string sheetName = worksheetNode.GetAttribute("ss:Name");
				var sheet = this.AddWorksheet(sheetName);
				// Reset before counting; it ends up as the largest number of Cell elements found
				// in any kept row.
				sheet.MaxRowLength = 0;

				// Keeps only rows with at least one Cell whose Data text is non-empty, so blank
				// rows are dropped and the rows after them move up.
				var rowNodes = worksheetNode.SelectNodes("ss:Table/ss:Row[count(ss:Cell[string-length(ss:Data) > 0]) > 0]", ns);
				int rowCount = 0;
				foreach (XmlElement rowNode in rowNodes) {
					XmlNodeList cellNodes = rowNode.SelectNodes("ss:Cell", ns);
					int cellCount = cellNodes.Count;
					if (cellCount > 0) {
						sheet.MaxRowLength = Math.Max(sheet.MaxRowLength, cellCount);
						var row = sheet.AddRow();
						// Index is the position among the kept rows, not the row number in the
						// file.
						row.Index = rowCount;
						rowCount++;

						foreach (XmlElement cellNode in cellNodes) {
							if (cellNode.HasAttribute("ss:Index")) {
								int cellIndex = int.Parse(cellNode.GetAttribute("ss:Index"));
								if (cellIndex > MaxColumns) {
									throw new FormatException("ss:Index exceeds the maximum number of columns.");
								}
								// ss:Index is 1-based, so padding to cellIndex - 1 cells puts the
								// next cell at that column; for a row holding one cell, ss:Index 4
								// adds two empty cells and the new cell becomes the fourth.
								row.FillupRow(cellIndex - 1);
							}

							var cellDataNode = (XmlElement) cellNode.SelectSingleNode("ss:Data", ns);
							string value = cellDataNode != null ? cellDataNode.InnerText : "";
							// The constructor appends the cell to row.Cells; a Cell without a Data
							// child gets an empty value.
							var cell = new XlsTableCell(row, value.Trim());
							
							if (cellNode.HasAttribute("ss:Formula")) {
								string formula = cellNode.GetAttribute("ss:Formula");
								cell.Formula = formula;
							}

							if (cellNode.HasAttribute("ss:StyleID")) {
								string styleId = cellNode.GetAttribute("ss:StyleID");
								XlsStyle style;
								// An unknown ID falls back to the Default style, then to whichever
								// style the dictionary enumerates first; with no styles at all the
								// cell keeps a null Style.
								if (this.Styles.TryGetValue(styleId, out style)) {
									cell.Style = style;
								} else if (this.Styles.TryGetValue("Default", out style)) {
									cell.Style = style;
								} else if (this.Styles.Count > 0) {
									foreach (var s in this.Styles.Values) {
										cell.Style = s;
										break;
									}
								}
							}
							
							if (cellNode.HasAttribute("ss:MergeAcross")) {
								int merges = int.Parse(cellNode.GetAttribute("ss:MergeAcross"));
								// The limit shrinks as the row fills: with 10 cells already in the
								// row, at most 16374 merges are allowed.
								if (merges > MaxColumns - row.Cells.Count) {
									throw new FormatException("ss:MergeAcross exceeds the maximum number of columns.");
								}
								// Each merged column gets its own cell with the same trimmed
								// value, appended after the original; formula and style stay on
								// the original cell only.
								for (int i = 0; i < merges; i++) {
									cell = new XlsTableCell(row, value.Trim());
								}
							}
						}
					}
				}

				// fill up the rows so that all have equal cells
				foreach (XlsTableRow row in sheet.Rows) {
					// FillupRow only adds cells, so rows already at MaxRowLength or longer are
					// left as they are.
					row.FillupRow(sheet.MaxRowLength);
				}
			}
		}

		/// <summary>
		/// Writes the data of this document to an html file.
		/// </summary>
		public void WriteToHtml(string fileName) {
			var settings = new XmlWriterSettings();
			settings.Indent = true;
			settings.Encoding = System.Text.Encoding.UTF8;

			using (XmlWriter writer = XmlWriter.Create(fileName, settings)) {
				writer.WriteStartDocument();
				writer.WriteStartElement("html");
				writer.WriteStartElement("head");

				writer.WriteStartElement("style");
				// WriteRaw passes the CSS through without escaping.
				writer.WriteRaw("table{border:2px solid #cccccc;margin-bottom:20px;border-collapse:collapse;}td{border:1px solid #cccccc;white-space:nowrap;}");
				writer.WriteEndElement();

				// A non-HTML element that carries each style's ID, and its name when one is set,
				// into the page head.
				writer.WriteStartElement("excel_styles");
				foreach (XlsStyle style in this.Styles.Values) {
					writer.WriteStartElement("excel_style");
					writer.WriteAttributeString("id", style.ID);
					if (!string.IsNullOrEmpty(style.Name)) writer.WriteAttributeString("name", style.Name);
					writer.WriteEndElement();
				}
				writer.WriteEndElement();

				writer.WriteEndElement(); // head
				writer.WriteStartElement("body");

				writer.WriteStartElement("ul");
				foreach (XlsWorksheet sheet in this.Worksheets.Values) {
					writer.WriteStartElement("li");
					writer.WriteStartElement("a");
					// Each link targets the named anchor in that sheet's heading row, matched by
					// sheet name.
					writer.WriteAttributeString("href", "#" + sheet.Name);
						writer.WriteValue(sheet.Name);
					writer.WriteEndElement();
					writer.WriteEndElement();
				}
				writer.WriteEndElement();

				writer.WriteElementString("br", "");

				foreach (XlsWorksheet sheet in this.Worksheets.Values) {
					writer.WriteStartElement("table");
					// No heading row is written for a sheet with no rows; its colspan is the first
					// row's cell count, which after LoadFromFile padding equals the sheet's width.
					if (sheet.Rows.Count > 0) {
						writer.WriteStartElement("tr");
						writer.WriteStartElement("th");
						writer.WriteAttributeString("colspan", sheet.Rows[0].Cells.Count.ToString());
						writer.WriteStartElement("a");
						writer.WriteAttributeString("name", sheet.Name);
						writer.WriteValue(sheet.Name);
						writer.WriteEndElement();
						writer.WriteEndElement();
						writer.WriteEndElement();
					}
					foreach (XlsTableRow row in sheet.Rows) {
						writer.WriteStartElement("tr");
						foreach (XlsTableCell cell in row.Cells) {
							writer.WriteStartElement("td");
							// When a formula is present, it appears as the cell's tooltip through
							// the title attribute.
							if (!string.IsNullOrEmpty(cell.Formula)) writer.WriteAttributeString("title", cell.Formula);
							// WriteString escapes any markup characters in the cell value.
							writer.WriteString(cell.Value);
							writer.WriteEndElement();
						}
						writer.WriteEndElement();
					}
					writer.WriteEndElement();
				}

				writer.WriteEndElement();
			}
		}

		#endregion write to file
	}
}
