using System.Linq;
using System.Text;
using NUnit.Framework;
using RaltaDor.IceNet.Core.Database.Query;
using RaltaDor.IceNet.Domain.Reporting;
using RaltaDor.IceNet.Sdk.Database.Query;

namespace Reporting.Tests
{
    /// <summary>The anchor parameters of a join query report (066) without configured anchors.</summary>
    public class JoinAnchorTests
    {
        [Test]
        public void EachPathGetsItsOwnAnchor()
        {
            string xml = "<Report><Query Type='Join' Name='Pairs'><Path /><Path /></Query></Report>";
            var report = new QuerySpecReport(Encoding.UTF8.GetBytes(xml));
            // With no anchors configured, each Path gets a parameter named AnchorObjectId plus its
            // zero-based position.
            Assert.AreEqual(new[] { "AnchorObjectId0", "AnchorObjectId1" }, report.GetParamStructure().Select(p => p.Name).ToArray());
            JoinQuerySpecification spec = QuerySpecXmlReader.ReadJoinSpec((System.Xml.XmlElement)new System.Xml.XmlDocument { InnerXml = xml }.SelectSingleNode("/Report/Query"));
            var values = new[] { new ReportParamValue("AnchorObjectId0", "11"), new ReportParamValue("AnchorObjectId1", "22") };
            var parameters = (JoinQueryParameters)report.TranslateParameters(spec, values, 0);
            // Values go to the paths in that same order: "11" to the first path, "22" to the
            // second.
            Assert.AreEqual(new[] { "11", "22" }, parameters.AnchorParameters.Select(a => a.ObjectId).ToArray());
        }
    }
}
