using System;
using System.Runtime.InteropServices;

namespace RaltaDor.PowerTools.Excel.Automation
{
    /// <summary>
    /// Setzt die Automation mit Excel um
    /// </summary>
    public class ExcelAutomation
    {
        /// <summary>
        /// Mögliche Formate, in die Excel eine Datei überführen kann
        /// </summary>
        public enum Format
        {
            /// <summary>
            /// These numbers are passed to the spreadsheet application's SaveAs as its file format
            /// code.
            /// </summary>
            Csv = 6,
            XmlSpreadsheet = 46
        }
        /// <summary>
        /// Eine Excel-Datei in ein anderes Format überführen
        /// </summary>
        /// <param name="excelFileName">xls, xlsx oder xlsm Datei</param>
        /// <param name="targetFileName">Zieldatei</param>
        public static void ConvertTo(string excelFileName, string targetFileName, Format targetFormat)
        {
            // Starts a new instance of the spreadsheet application through its ProgID; throws if
            // it is not installed.
            object excelInstance = Activator.CreateInstance(Type.GetTypeFromProgID("Excel.Application"));
            object excelWorkbook = null;
            object excelWorkbooks = null;
            try
            {
                excelWorkbooks = excelInstance.GetType().InvokeMember("Workbooks", System.Reflection.BindingFlags.GetProperty, null, excelInstance, null);
                excelWorkbook = excelWorkbooks.GetType().InvokeMember("Open", System.Reflection.BindingFlags.InvokeMethod, null, excelWorkbooks, new object[] { excelFileName });
                // The trailing 1 is the seventh SaveAs argument; the nulls leave arguments three to
                // six at their defaults.
                excelWorkbook.GetType().InvokeMember("SaveAs", System.Reflection.BindingFlags.InvokeMethod, null, excelWorkbook, new object[] { targetFileName, (int)targetFormat, null, null, null, null, 1 });
                // false closes without saving changes to the source workbook.
                excelWorkbook.GetType().InvokeMember("Close", System.Reflection.BindingFlags.InvokeMethod, null, excelWorkbook, new object[] { false });
            }
            finally
            {
                try
                {
                    excelInstance.GetType().InvokeMember("Quit", System.Reflection.BindingFlags.InvokeMethod, null, excelInstance, null);
                }
                finally
                {
                    // References are released whether or not the conversion succeeded.
                    if (excelWorkbook != null) Marshal.ReleaseComObject(excelWorkbook);
                    if (excelWorkbooks != null) Marshal.ReleaseComObject(excelWorkbooks);
                    Marshal.ReleaseComObject(excelInstance);
                }
            }
        }
    }
}
