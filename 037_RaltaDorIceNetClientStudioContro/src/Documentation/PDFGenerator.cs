using System;

namespace RaltaDor.IceNet.Client.Studio.Controls.Documentation
{
    /// <summary>
    /// Turns the XSL-FO documentation (modeldoc.fo) into a PDF file. No XSL-FO processor ships with
    /// the client, so the PDF documentation ends in this message; the HTML documentation works.
    /// </summary>
    public static class PDFGenerator
    {
        public static void Generate(string foFilePath, string pdfFilePath)
        {
            throw new NotSupportedException("No XSL-FO processor is available to create the PDF documentation [" + pdfFilePath + "] from [" + foFilePath + "]. Create the HTML documentation instead.");
        }
    }
}
