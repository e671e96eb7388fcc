/*
 * Models a spreadsheet in memory as worksheets made of rows of cells, and reads Excel XML data
 * back into plain string tables. Cells add themselves to a row when they are constructed. The
 * worksheet grows its grid by padding rows and cells with blanks, so any position can be written.
 * ExcelXml runs an embedded XSLT stylesheet that turns an Excel file read as XML into a simple
 * book, page, row and cell document. GetData then walks that result into one table of string
 * arrays per page.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.IO;
using System.Xml;
using System.Xml.Xsl;

namespace RaltaDor.PowerTools.Excel.Xml
{
    /// <summary>
    /// Formatvorlagen für Excel
    /// </summary>
    public class XlsStyle
    {
        public enum HorizontalAlignment
        {
            left,center,right
        }
        public enum VerticalAlignment
        {
            top,middle,bottom
        }
        /// <summary>
        /// Bezeichnung die in die Zelle geschrieben wird
        /// </summary>
        public string Name = "";
        /// <summary>
        /// ID um die Formatvorlage nachträglich zu ändern
        /// </summary>
        public string ID;
        /// <summary>
        /// Fett
        /// </summary>
        public bool FontBold;
        /// <summary>
        /// Kursiv
        /// </summary>
        public bool FontItalic;
        /// <summary>
        /// Schriftart
        /// </summary>
        public string FontName = "Arial";
        /// <summary>
        /// Schriftgröße
        /// </summary>
        public double FontSize = 11;
        /// <summary>
        /// Vertikale Ausrichtung
        /// </summary>
        public XlsStyle.VerticalAlignment VerticalAlign = XlsStyle.VerticalAlignment.bottom;
        /// <summary>
        /// Horizontale Ausrichtung
        /// </summary>
        public XlsStyle.HorizontalAlignment HorizontalAlign;
    }
    /// <summary>
    /// Zelle
    /// </summary>
    public class XlsTableCell
    {
        /// <summary>
        /// Formatvorlage
        /// </summary>
        public XlsStyle Style { get; set; }
        /// <summary>
        /// Wert der Zelle
        /// </summary>
        public string Value = "";
        /// <summary>
        /// Formel
        /// </summary>
        public string Formula = "";

        /// <summary>
        /// Appends the new cell to the end of the given row, so the row holds it from construction
        /// on and the caller need not keep the object.
        /// </summary>
        public XlsTableCell(XlsTableRow row, string value)
        {
            Value = value;
            row.Cells.Add(this);
        }
        /// <summary>
        /// Places the cell at a zero-based index after padding the row with blanks. For index 2 on
        /// an empty row, three blank cells are added and the third is then replaced by this cell.
        /// Whatever cell was at that index is dropped from the row.
        /// </summary>
        public XlsTableCell(XlsTableRow row, int index, string value)
        {
            Value = value;
            row.FillupRow(index + 1);
            row.Cells[index] = this;
        }

        /// <summary>
        /// Returns the Value only; Formula and Style play no part.
        /// </summary>
        public override string ToString()
        {
            return Value;
        }
    }
    /// <summary>
    /// Zeile 
    /// </summary>
    public class XlsTableRow
    {
        public int Index;
        /// <summary>
        /// Null until Cells is first read; FillupRow reads Cells before it touches this field
        /// directly.
        /// </summary>
        List<XlsTableCell> m_cells;
        /// <summary>
        /// Zellen, die Liste wird bei Bedarf angelegt
        /// </summary>
        public List<XlsTableCell> Cells
        {
            get
            {
                if (m_cells == null)
                {
                    m_cells = new List<XlsTableCell>();
                }
                return m_cells;
            }
        }

        /// <summary>
        /// Appends blank cells until the row holds at least index cells, then returns the row's
        /// last cell. That is the cell at index-1 only if the row was not already longer: a row of
        /// 5 cells asked for 3 gains nothing and returns its fifth cell.
        /// </summary>
        public XlsTableCell FillupRow(int index)
        {
            while (Cells.Count < index)
            {
                new XlsTableCell(this, "");
            }
            // With index 0 on an empty row nothing is added, and the lookup at -1 throws
            // ArgumentOutOfRangeException.
            return m_cells[Cells.Count - 1];
        }
    }
    /// <summary>
    /// Excel Arbeitsmappe
    /// </summary>
    public class XlsWorksheet
    {
        List<XlsTableRow> m_rows;
        /// <summary>
        /// Zeilen
        /// </summary>
        public List<XlsTableRow> Rows
        {
            get
            {
                if (m_rows == null)
                {
                    m_rows = new List<XlsTableRow>();
                }
                return m_rows;
            }
        }
        /// <summary>
        /// Name der Arbeitsmappe
        /// </summary>
        public string Name = "";
        /// <summary>
        /// Höchste Anzahl von Zellen in einer Zeile
        /// </summary>
        public int MaxRowLength;
        public XlsWorksheet(string name)
        {
            Name = name;
        }


        /// <summary>
        /// Appends a new row with no cells and returns it for the caller to fill.
        /// </summary>
        internal XlsTableRow AddRow()
        {
            XlsTableRow row = new XlsTableRow();
            Rows.Add(row);
            return row;
        }

        /// <summary>
        /// Ensures the first rows rows exist, each with at least cols cells, creating missing rows
        /// at the end. Rows beyond that count and cells beyond that width are left untouched.
        /// </summary>
        internal void FillUpSheet(int rows, int cols)
        {
            for (int i = 0; i < rows; i++)
            {
                if (i<Rows.Count)
                {
                    Rows[i].FillupRow(cols);
                }
                else
                {
                    AddRow().FillupRow(cols);
                }
            }
        }

        /// <summary>
        /// Takes zero-based coordinates. SetCell(1, 2, "x") on an empty sheet builds two rows of
        /// three blank cells and writes "x" into the second row's third cell. Every row above the
        /// target is padded to the same width as well.
        /// </summary>
        internal void SetCell(int row,int col, string value)
        {
            FillUpSheet(row + 1, col + 1);
            // Only Value is replaced on the existing cell object, so a Style or Formula already
            // set there stays.
            Rows[row].Cells[col].Value = value;
        }
    }
    /// <summary>
    /// Excel als XML-Datei lesen und schreiben.
    /// </summary>
    public static class ExcelXml
    {
        const string xslResourceName = "RaltaDor.PowerTools.Excel.Xml.excel2tab.xsl";
        /// <summary>
        /// Built once, when the class is first used. If the stylesheet cannot be loaded, the type
        /// initializer fails and every use of ExcelXml throws TypeInitializationException.
        /// </summary>
        static readonly XslCompiledTransform XslExcel2Tab = GetExcelTransform();

        static private XslCompiledTransform GetExcelTransform()
        {
            XslCompiledTransform xsl = new XslCompiledTransform();
            // The stylesheet is read from the assembly's manifest resources under xslResourceName,
            // so it has to be embedded under exactly that name.
            using (Stream stream = typeof(ExcelXml).Assembly.GetManifestResourceStream(xslResourceName))
            {
                using (XmlReader xr = XmlReader.Create(stream))
                {
                    xsl.Load(xr);
                }
            }
            return xsl;
        }
        /// <summary>
        /// Excelstrukturen entfernen.
        /// </summary>
        /// <param name="xrExcelXml">XmlReader der Excel-Datei</param>
        /// <param name="xwBook">Ziel des XmlWriter</param>
        public static void CleanXml(XmlReader xrExcelXml, XmlWriter xwBook)
        {
            // The stylesheet output goes straight into xwBook; GetData depends on that output
            // containing book, page, row and cell elements.
            XslExcel2Tab.Transform(xrExcelXml, xwBook);
        }

        public class Table
        {
            public string Name;
            /// <summary>
            /// Holds one array per row element, in document order. Rows can differ in length
            /// because each holds only the cell elements found in it.
            /// </summary>
            public string[][] Data;
        }
        /// <summary>
        /// Daten einer Excel-Datei extrahieren
        /// </summary>
        public static List<Table> GetData(XmlReader xrExcelXml)
        {
            List<Table> tables = new List<Table>();
            using (MemoryStream ms = new MemoryStream())
            {
                // Disposing this writer flushes the transformed output into ms, which must happen
                // before the stream is rewound and read.
                using (XmlWriter xw = XmlWriter.Create(ms))
                {
                    CleanXml(xrExcelXml, xw);
                }
                ms.Position = 0;
                using (XmlReader xr = XmlReader.Create(ms))
                {
                    // Moves to the first book element. The loops below match page, row and cell by
                    // qualified element name only.
                    xr.ReadToDescendant("book");
                    using (XmlReader xrBook = xr.ReadSubtree())
                    {
                        while (xrBook.Read())
                        {
                            if (xrBook.Name == "page")
                            {
                                Table table = new Table();
                                // Null when the page has no name attribute.
                                table.Name = xrBook["name"];
                                var rows = new List<string[]>();
                                // The subtree reader limits reading to this page; once it is
                                // disposed, xrBook sits at the end of the page and the outer loop
                                // continues after it.
                                using (XmlReader xrPage = xrBook.ReadSubtree())
                                {
                                    while (xrPage.Read())
                                    {
                                        if (xrPage.Name == "row")
                                        {
                                            var cells = new List<string>();
                                            using (XmlReader xrRow = xrPage.ReadSubtree())
                                            {
                                                while (xrRow.Read())
                                                {
                                                    if (xrRow.Name == "cell")
                                                    {
                                                        // Concatenates the cell's text content into one
                                                        // string, which becomes one entry of the row.
                                                        cells.Add(xrRow.ReadString());
                                                    }
                                                }
                                            }
                                            rows.Add(cells.ToArray());
                                        }
                                    }
                                }
                                table.Data = rows.ToArray();
                                tables.Add(table);
                            }
                        }
                    }

                }
            }
            // The list is empty when the transformed document contains no page elements.
            return tables;
        }
    }
}
