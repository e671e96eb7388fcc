/*
 * Reads a workbook embedded in the test assembly as XML and passes it to ExcelXml.GetData. Each
 * returned table is printed as its name followed by its rows as CSV lines.
 */
using System.IO;
using System.Xml;
using NUnit.Framework;
using RaltaDor.IceNet.Domain.DX.Excel.Xml;
using RaltaDor.IceNet.Sdk.Utils;
using RaltaDor.IceNet.Domain.DX.Excel.Csv;
using RaltaDor.IceNet.Test;

namespace RaltaDor.IceNet.Test.Domain.DX.Excel.Xml
{
  [TestFixture]
  public class ExcelXmlTest
  {
    [SetUp]
    protected void SetUp()
    {
    }

    [TearDown]
    protected void TearDown()
    {
    }

    [Test]
    [Description("Test1")]
    public void GetDataTest()
    {
      // The resource name must match the test assembly's embedded resource exactly; if it does
      // not, the stream is null and XmlReader.Create throws.
      using (Stream stream = typeof (ExcelXmlTest).Assembly.GetManifestResourceStream("RaltaDor.IceNet.Test.Domain.DX.Excel.Xml.STANDARD_CT.xml"))
      {
        using (XmlReader xmlReader = XmlReader.Create(stream))
        {
          foreach (ExcelXml.Table table in ExcelXml.GetData(xmlReader))
          {
            OutputText.WriteLine("### {0} ###", table.Name);
            foreach (string[] cells in table.Data)
            {
              OutputText.WriteLine(CsvWriter.Join(cells));
            }
          }
        }
      }
    }
  }
}
