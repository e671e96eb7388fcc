/*
 * Turns spreadsheet XML into a simplified document of book, page, row and cell elements with an
 * XSLT stylesheet embedded in the assembly, and can read that result back as a list of named
 * tables of string rows. The stylesheet is compiled once, during static initialization, and shared
 * by every call. GetData runs CleanXml into an in-memory buffer, rewinds it, then walks it with
 * nested subtree readers, one per page and one per row.
 */
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Xml.Xsl;

namespace RaltaDor.IceNet.Domain.DX.Excel.Xml
{
    public static class ExcelXml
    {
        private const string sStylesheetResourceName = "RaltaDor.IceNet.Domain.DX.Excel.Xml.excel2tab.xsl";
        
        private static readonly XslCompiledTransform sStylesheet = CreateStylesheet();
        
        #region Private methods

        private static XslCompiledTransform CreateStylesheet()
        {
            var lT = new XslCompiledTransform();
            
            using ( var lStream = typeof(ExcelXml).Assembly.GetManifestResourceStream( sStylesheetResourceName ))
            {
                using ( var lReader = XmlReader.Create( lStream ))
                {
                    lT.Load( lReader );
                }
            }
            
            return lT;
        }
        
        #endregion
        
        #region Public methods

        public static void CleanXml( XmlReader xrExcelXml, XmlWriter xwBook )
        {
            // Streams the transform straight into the caller's writer; the caller owns and
            // disposes both the reader and the writer.
            sStylesheet.Transform( xrExcelXml, xwBook );
        }
        
        public static List<Table> GetData( XmlReader xrExcelXml )
        {
            var lResult = new List<Table>();
            using ( var lTempStream = new MemoryStream())
            {
                // The writer is disposed before the rewind so that all its buffered output reaches
                // the stream; reading any earlier could see a truncated document.
                using ( var lTempWriter = XmlWriter.Create( lTempStream ))
                {
                    CleanXml( xrExcelXml, lTempWriter );
                }
                lTempStream.Position = 0;
                
                using ( var lReader = XmlReader.Create( lTempStream ))
                {
                    // Only the first book element is read, and its subtree bounds the loop below.
                    lReader.ReadToDescendant( "book" );
                    using ( var lBookReader = lReader.ReadSubtree())
                    {
                        while ( lBookReader.Read())
                        {
                            if ( lBookReader.Name == "page" )
                            {
                                var lTable = new Table();
                                lTable.Name = lBookReader[ "name" ];
                                var lRows = new List<string[]>();
                                // The subtree reader starts on the page element itself and, once
                                // disposed, leaves the book reader on the page's end tag, so the
                                // next Read moves on to the following sibling.
                                using ( var lPageReader = lBookReader.ReadSubtree())
                                {
                                    while ( lPageReader.Read())
                                    {
                                        if ( lPageReader.Name == "row" )
                                        {
                                            var lCells = new List<string>();
                                            using ( var lRowReader = lPageReader.ReadSubtree())
                                            {
                                                while ( lRowReader.Read())
                                                {
                                                    if ( lRowReader.Name == "cell" )
                                                    {
                                                        // ReadString yields the cell's text, or an empty
                                                        // string for an empty cell.
                                                        lCells.Add( lRowReader.ReadString());
                                                    }
                                                }
                                            }
                                            // A row keeps only the cells it actually has, so rows
                                            // of one table can differ in length, e.g. a row with
                                            // two cells becomes a two-element array next to longer
                                            // ones.
                                            lRows.Add( lCells.ToArray());
                                        }
                                    }
                                }
                                lTable.Data = lRows.ToArray();
                                lResult.Add( lTable );
                            }
                        }
                    }
                }
            }
            return lResult;
        }
        
        #endregion
        
        public class Table
        {
            public string Name;
            public string[][] Data;
        }
    }
}
