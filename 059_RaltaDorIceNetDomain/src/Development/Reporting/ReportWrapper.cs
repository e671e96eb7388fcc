/*
 * Wraps a report's HTML fragment into a complete HTML page with an embedded stylesheet and returns
 * it as UTF-8 bytes. It can also pack such bytes into a zip archive holding a single entry named
 * Report.html. The stylesheet defines the ice_datatable, pdtSectionHeadline and ContentSeparator
 * classes that the report classes emit.
 */
using System;
using System.IO;
using System.Text;
using ICSharpCode.SharpZipLib.Zip;
using RaltaDor.IceNet.Sdk.Utils;

namespace RaltaDor.IceNet.Domain.Development.Reporting;

public static class ReportWrapper
{
    /// <summary>
    /// In this verbatim string, doubled quotes produce the single quotes the CSS font names need.
    /// </summary>
    private const string DEF_STYLE = @"

/* ==== Default ==== */

body, div, table, th, td
{
    font-family: ""Trebuchet MS"" , Arial, Helvetica;
    font-size: 8pt;
}

/* ==== Data table ==== */

table.ice_datatable
{
    font-family: ""Trebuchet MS"" , Arial, Helvetica;
    font-size: 8pt;
    border: 1px solid rgb(170,170,170);
    border-collapse: collapse;
    background: rgb(250,250,250);
}

tr.ice_datatable
{
    background: transparent;
}

th.ice_datatable
{
    font-weight: bold;
    border: 1px solid rgb(170,170,170);
    background: rgb(238,238,238);
    padding: 3px;
}

td.ice_datatable
{
    border: 1px solid rgb(170,170,170);
    padding: 3px;
}

/* ==== Misc. ==== */

.pdtSectionHeadline
{
  font-family: ""Trebuchet MS"",verdana,arial,helvetica; 
  font-size: 8pt; 
  font-weight: bold;    
  color: #777777;                                  
}

hr.ContentSeparator
{
  height: 1px;
  border-top: 1px solid rgb(127,127,127);
  border-left: 0px solid rgb(127,127,127);
  border-right: 0px solid rgb(127,127,127);
  border-bottom: 0px solid rgb(127,127,127);
}
";

    /// <summary>
    /// The report text is inserted unencoded, so callers pass ready-made HTML such as ExecuteHtml
    /// output.
    /// </summary>
    public static byte[] CreateHtmlPage(string report)
    {
        var sb = new StringBuilder();

        sb.AppendLine("<html>");
        sb.AppendLine(" <head>");
        sb.AppendLine("   <style>");
        sb.AppendLine(DEF_STYLE);
        sb.AppendLine("   </style>");
        sb.AppendLine(" </head>");
        sb.AppendLine(" <body>");
        sb.AppendLine(report);
        sb.AppendLine(" </body>");
        sb.AppendLine("</html>");

        return StrToByteArray(sb.ToString());
    }

    public static byte[] CreateZipFile(byte[] aReport)
    {
        using (var ms = new MemoryStream())
        {
            using (var s = ZipUtils.CreateCompatibleZipOutputStream(ms))
            {
                // Add our files into the Zip stream...
                var entry = new ZipEntry("Report.html");
                entry.DateTime = DateTime.UtcNow;
                s.PutNextEntry(entry);
                s.Write(aReport, 0, aReport.Length);
                s.CloseEntry();
                // Finish writes the zip's central directory; the bytes are read only after the zip
                // stream's using block ends. MemoryStream.ToArray still works if the stream has
                // been closed.
                s.Finish();
                s.Close();
            }

            return ms.ToArray();
        }
    }

    public static byte[] StrToByteArray(string str)
    {
        // Encoding.UTF8.GetBytes emits no byte-order mark.
        return Encoding.UTF8.GetBytes(str);
    }
}
