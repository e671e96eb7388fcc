/*
 * Moves an object's table attribute rows to and from an Excel 8.0 workbook through the Jet OLE DB
 * provider, using a sheet named TableData as the shared format. Export writes one text column per
 * attribute name and one row per value row, formatting values with XmlAttrValueConvert. Import
 * reads that sheet, matches its header names to the object's template row, and turns each cell
 * into the attribute's value type through ConvertSomehow, which reports whether the value counts
 * as assigned. Because columns are matched by name, import accepts them in any order and skips
 * headers the template lacks.
 */
using RaltaDor.IceNet.Core.Model;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Data;
using System.Data.OleDb;
using RaltaDor.IceNet.Sdk.Xml;

namespace RaltaDor.IceNet.Sdk.Utils
{

    /// <summary>
    /// Convert excel file to table attributes of any objects and vice versa.
    /// </summary>
    public static class ExcelTableConverter
    {
        /// <summary>
        /// Every exported column is created as VARCHAR of this length and longer values are cut to
        /// it, so a 300-character value keeps only its first 255 characters.
        /// </summary>
        private const int OneExcelCellStringsMaxLength = 255;

        /// <summary>
        /// Convert table attribute to excel file.
        /// </summary>
        /// <param name="pTable"></param>
        /// <returns>Path to excel file.</returns>
        public static string TableAttrValues2ExcelFile(IObject pTable)
        {
            List<AttrValue[]> tableAttrValues = pTable.GetTableAttrValues();

            // With no rows, the template row still supplies the column names, so the file gets a
            // header row and no data.
            AttrValue[] rowAttrValues = tableAttrValues.Count > 0 ? tableAttrValues[0] : pTable.GetTableAttrTemplateRow();
            if (rowAttrValues.Length == 0)
            {
                throw new ApplicationException("Cannot create Excel file for object  without table attributes.");
            }

            // A GUID name keeps separate exports apart; the file stays in the temp folder after
            // return, since nothing here deletes it.
            string fileName = Path.Combine(Path.GetTempPath(), "table_" + Guid.NewGuid() + ".xls");
            // HDR=YES puts the column names in the first sheet row, which import relies on to
            // match columns.
            using (OleDbConnection oConn = new OleDbConnection("Provider=Microsoft.Jet.OLEDB.4.0;" +
                                                               "Data Source=" + fileName + ";" +
                                                               "Extended Properties=\"Excel 8.0;" +
                                                               "HDR=YES\""))
            {
                oConn.Open();
                StringBuilder sb = new StringBuilder();
                sb.Append("CREATE TABLE [TableData] (");
                OleDbCommand oDBCmnd;
                for (int i = 0; i < rowAttrValues.Length; i++)
                {
                    // For attributes Name and Size this builds CREATE TABLE [TableData] ([Name]
                    // VARCHAR(255), [Size] VARCHAR(255)); the brackets let names contain spaces.
                    sb.Append((i == 0 ? "" : ", ") + "[" + rowAttrValues[i].AttrDef.Name + "] VARCHAR(" + OneExcelCellStringsMaxLength.ToString() + ")");
                }

                sb.Append(")");
                oDBCmnd = new OleDbCommand(sb.ToString(), oConn);
                oDBCmnd.ExecuteNonQuery();

                for (int r = 0; r < tableAttrValues.Count; r++)
                {
                    sb = new StringBuilder();
                    sb.Append("INSERT INTO [TableData] (");
                    // Column names come from the first row while values come from row r, so every
                    // row must have the same attributes in the same order as the first.
                    for (int i = 0; i < rowAttrValues.Length; i++)
                    {
                        sb.Append((i == 0 ? "" : ", ") + "[" + rowAttrValues[i].AttrDef.Name + "]");
                    }
                    sb.Append(") VALUES (");
                    for (int i = 0; i < tableAttrValues[r].Length; i++)
                    {
                        // Placeholders are p_0, p_1 and so on; OleDb binds parameters by position,
                        // so adding them below in the same order lines each value up with its
                        // column.
                        sb.Append((i == 0 ? "" : ", ") + "p_" + i.ToString());
                    }
                    sb.Append(")");
                    oDBCmnd = new OleDbCommand(sb.ToString(), oConn);

                    for (int i = 0; i < tableAttrValues[r].Length; i++)
                    {
                        string v = string.Empty;

                        // An unassigned value is written as an empty cell string.
                        if (tableAttrValues[r][i].IsValueAssigned)
                        {
                            // The value type comes from the first row's attribute definition at
                            // the same index.
                            v = XmlAttrValueConvert.ToXmlAttrValue(rowAttrValues[i].AttrDef.AttrType.ValueType, tableAttrValues[r][i].Value);
                        }

                        oDBCmnd.Parameters.Add("p_" + i.ToString(), OleDbType.VarChar).Value = v.Length > OneExcelCellStringsMaxLength ? v.Substring(0, OneExcelCellStringsMaxLength) : v;

                    }
                    oDBCmnd.ExecuteNonQuery();
                }
            }
            return fileName;
        }

        /// <summary>
        /// Convert excel file to table attribute for arbitrary object.
        /// </summary>
        /// <param name="pTable">Determines type of target table.</param>
        /// <param name="fileName">Source excel file.</param>
        /// <returns>Converted table as array AttrValue arrays.</returns>
        public static List<AttrValue[]> ExcelFile2TableAttrValues(IObject pTable, string fileName)
        {
            // The template row fixes the shape and value types of every returned row.
            AttrValue[] rowAttrValuesTemplate = pTable.GetTableAttrTemplateRow();
            if (rowAttrValuesTemplate.Length == 0)
            {
                throw new ApplicationException("Cannot read Excel file for object without table attributes.");
            }

            OleDbConnectionStringBuilder connBuilder = new OleDbConnectionStringBuilder();
            connBuilder.Provider = "Microsoft.Jet.OLEDB.4.0";
            connBuilder.DataSource = fileName;
            // IMEX=1 makes Jet read mixed-type columns as text, which is why ConvertSomehow
            // accepts strings for every value type.
            connBuilder["Extended Properties"] = "Excel 8.0;HDR=YES;IMEX=1";
            string strConn = connBuilder.ConnectionString;

            DataTable excelTable = null;

            using (OleDbConnection oConn = new OleDbConnection(strConn))
            {
                oConn.Open();

                OleDbCommand oDBCmnd;
                // The sheet must be named TableData, as export creates it; the trailing $
                // addresses a worksheet.
                oDBCmnd = new OleDbCommand("SELECT * FROM [TableData$]", oConn);
                OleDbDataAdapter oDBAdpt = new OleDbDataAdapter();
                oDBAdpt.SelectCommand = oDBCmnd;
                DataSet ds = new DataSet();
                oDBAdpt.Fill(ds, "ExcelData");

                excelTable = ds.Tables[0];
            }


            //indexes of columns ordered according to template table
            List<int> columnOrder = new List<int>(excelTable.Columns.Count);
            foreach (DataColumn pColumn in excelTable.Columns)
            {
                // FindIndex gives -1 for a header the template lacks; headers Size, Extra against
                // a template of Name, Size give [1, -1].
                columnOrder.Add(Array.FindIndex(rowAttrValuesTemplate, x => x.AttrDef.Name == pColumn.ColumnName));
            }

            List<AttrValue[]> resultData = new List<AttrValue[]>(excelTable.Rows.Count);
            foreach (DataRow pRow in excelTable.Rows)
            {
                AttrValue[] rowAttrValues = new AttrValue[rowAttrValuesTemplate.Length];
                // Starting from the template means template columns absent from the sheet keep the
                // template's entries.
                Array.Copy(rowAttrValuesTemplate, rowAttrValues, rowAttrValuesTemplate.Length);

                for (int icol = 0; icol < excelTable.Columns.Count; icol++)
                {
                    if (columnOrder[icol] >= 0) //column in template
                    {
                        object convertedObject = null;
                        // IsValueAssigned takes ConvertSomehow's success flag, so a cell that
                        // fails to convert is marked unassigned and carries the type's default.
                        rowAttrValues[columnOrder[icol]].IsValueAssigned = ExcelTableConverter.ConvertSomehow(rowAttrValuesTemplate[columnOrder[icol]].AttrDef.AttrType.ValueType, pRow[icol], out convertedObject);
                        rowAttrValues[columnOrder[icol]].Value = convertedObject;
                    }
                }

                resultData.Add(rowAttrValues);
            }

            return resultData;
        }


        /// <summary>
        /// Turns one cell value into the object that matches valueType, returning true when the
        /// cell yields a value. Null, an unhandled source type or a failed parse set a default (0,
        /// false, 0.0, DateTimeUtils.MinValueUtc) and return false. Empty cells arrive as
        /// DBNull.Value rather than null, so they reach the fallback branches: false for numbers,
        /// booleans and dates, but an empty string with true for the default text case.
        /// </summary>
        internal static bool ConvertSomehow(AttrValueType valueType, object src, out object tgt)
        {
            bool result = false;


            switch (valueType)
            {
                case AttrValueType.Integer:
                    if (src == null)
                    {
                        tgt = 0L;
                        result = false;
                    }
                    else if (src is int)
                    {
                        tgt = (long)((int)src);
                        result = true;
                    }
                    else if (src is long)
                    {
                        tgt = (long)src;
                        result = true;
                    }
                    else if (src is decimal)
                    {
                        try
                        {
                            // The fraction is dropped toward zero, so 3.7 becomes 3; a decimal
                            // outside the long range throws and is caught.
                            tgt = (long)((decimal)src);
                            result = true;
                        }
                        catch
                        {
                            tgt = (long)0;
                            result = false;
                        }
                    }
                    else if (src is double)
                    {
                        try
                        {
                            // A double is also truncated toward zero, so 2.9 gives 2.
                            tgt = (long)((double)src);
                            result = true;
                        }
                        catch
                        {
                            tgt = (long)0;
                            result = false;
                        }
                    }
                    else if (src is string)
                    {
                        try
                        {
                            // long.Parse uses the current culture; "12" gives 12 while "1.5"
                            // fails, leaving 0 and false.
                            tgt = long.Parse((string)src);
                            result = true;
                        }
                        catch
                        {
                            tgt = (long)0;
                            result = false;
                        }
                    }
                    else //something different
                    {
                        tgt = 0L;
                        result = false;
                    }
                    break;
                case AttrValueType.Bool:
                    if (src == null)
                    {
                        tgt = false;
                        result = false;
                    }
                    else if (src is int)
                    {
                        // Any nonzero integer counts as true.
                        tgt = (int)src != 0;
                        result = true;
                    }
                    else if (src is string)
                    {
                        // Only "true", in any letter case, gives true; any other text such as
                        // "yes" gives false yet still reports success.
                        tgt = string.Equals((string)src, "true", StringComparison.OrdinalIgnoreCase);
                        result = true;
                    }
                    else //something different
                    {
                        tgt = false;
                        result = false;
                    }
                    break;
                case AttrValueType.Real:
                    if (src == null)
                    {
                        tgt = 0.0;
                        result = false;
                    }
                    else if (src is int)
                    {
                        tgt = (double)(int)src;
                        result = true;
                    }
                    else if (src is decimal)
                    {
                        try
                        {
                            tgt = (double)(decimal)src;
                            result = true;
                        }
                        catch
                        {
                            tgt = 0;
                            result = false;
                        }
                    }
                    else if (src is double)
                    {
                        tgt = (double)src;
                        result = true;
                    }
                    else if (src is string)
                    {
                        try
                        {
                            // Commas become dots so both "3,5" and "3.5" give 3.5; text with a
                            // thousands separator such as "1,234.5" becomes "1.234.5" and fails.
                            tgt = double.Parse(((string)src).Replace(',', '.'), CultureInfo.InvariantCulture.NumberFormat);
                            result = true;
                        }
                        catch
                        {
                            tgt = 0;
                            result = false;
                        }
                    }
                    else //something different
                    {
                        tgt = 0.0;
                        result = false;
                    }
                    break;
                case AttrValueType.DateTime:
                    if (src == null)
                    {
                        tgt = DateTimeUtils.MinValueUtc;
                        result = false;
                    }
                    else if (src is string)
                    {
                        try
                        {
                            // DateTime.Parse reads the text with the current culture's date
                            // formats.
                            tgt = DateTime.Parse((string)src);
                            result = true;
                        }
                        catch
                        {
                            tgt = DateTimeUtils.MinValueUtc;
                            result = false;
                        }
                    }
                    else if (src is DateTime)
                    {
                        tgt = (DateTime)src;
                        result = true;
                    }
                    else //something different
                    {
                        tgt = DateTimeUtils.MinValueUtc;
                        result = false;
                    }
                    break;
                default: //convert to string
                    if (src == null)
                    {
                        tgt = 0;
                        result = false;
                    }
                    else if (src is string)
                    {
                        tgt = (string)src;
                        result = true;
                    }
                    else //something different
                    {
                        // Other source types, such as a double from a numeric column, become their
                        // ToString text and count as assigned.
                        tgt = src.ToString();
                        result = true;
                    }
                    break;
            }

            return result;
        }
    }
}
