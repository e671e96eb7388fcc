using System;
using System.Drawing;
using System.IO;
using System.Text;
using System.Xml;
using Lassalle.Flow;
using NUnit.Framework;
using RaltaDor.IceNet.Client.ChartLib.Chart;
using RaltaDor.IceNet.Client.ChartLib.ChartXml;

namespace ChartLib.Tests
{
    // A chart, node and link with their own data, as the client's charts (CDataChart, CDataChartNode ...) are.
    public class TestChart : AddFlow, IChart
    {
        public string Title;
        /// <summary>
        /// The WriteType strings must match the names Factory accepts ("Obj", "Rel"), or reading
        /// throws ArgumentException.
        /// </summary>
        public string WriteType => "TestChart";
        public void WriteData(XmlElement xe) => xe.SetAttribute("Title", Title);
        public void ReadData(XmlElement xe) => Title = xe.GetAttribute("Title");
    }

    public class TestNode : Node, INode
    {
        public string Id;
        public string WriteType => "Obj";
        public void WriteData(XmlElement xe) => xe.SetAttribute("Id", Id);
        public void ReadData(XmlElement xe) => Id = xe.GetAttribute("Id");
    }

    public class TestLink : Link, ILink
    {
        public string Id;
        public string WriteType => "Rel";
        public void WriteData(XmlElement xe) => xe.SetAttribute("Id", Id);
        public void ReadData(XmlElement xe) => Id = xe.GetAttribute("Id");
    }

    public class Factory : INodeFactory, ILinkFactory
    {
        /// <summary>
        /// Any type name other than "Obj" or "Rel" is refused with ArgumentException.
        /// </summary>
        public INode CreateNode(string type) => type == "Obj" ? new TestNode() : throw new ArgumentException(type);
        public ILink CreateLink(string type) => type == "Rel" ? new TestLink() : throw new ArgumentException(type);
    }

    [TestFixture]
    public class ChartLibTests
    {
        /// <summary>
        /// The chart mixes typed and plain items: TestNode A, a plain Node B, a TestLink A→B with
        /// one bend point, and a plain Link B→A with a hollow arrow. It also has one image, which A
        /// uses through index 0.
        /// </summary>
        private static TestChart BuildChart()
        {
            var chart = new TestChart { Title = "Plan" };
            chart.Images.Add(new Bitmap(16, 16));
            var a = new TestNode { Id = "A", Text = "Alpha", Location = new PointF(10.5f, 20), Size = new SizeF(120, 40), FillColor = Color.LightBlue, ImageIndex = 0 };
            a.Shape = new Shape(ShapeStyle.RoundRect, ShapeOrientation.Deg0);
            // B sets no ImageIndex, and it reads back as -1.
            var b = new Node { Text = "Beta", Location = new PointF(900, 300) };
            chart.Nodes.Add(a);
            chart.Nodes.Add(b);
            var rel = new TestLink { Id = "R1", Text = "uses", DrawColor = Color.DarkBlue, Jump = Jump.Arc };
            a.OutLinks.Add(rel, b);
            // After the round trip the link has 3 points: the two ends plus this one at index 1.
            rel.Points.Add(new PointF(500, 40));
            b.OutLinks.Add(new Link { ArrowDst = new Arrow(ArrowStyle.Hollow, ArrowSize.Large, ArrowAngle.Deg10, false) }, a);
            return chart;
        }

        private static TestChart WriteAndRead(AddFlow source)
        {
            var stream = new MemoryStream();
            new XmlChartWriter(source).Write(stream);
            // The reader starts at the current position, so the stream is rewound first.
            stream.Position = 0;
            var target = new TestChart();
            var factory = new Factory();
            new XmlChartReader(stream, target, factory, factory).Read();
            return target;
        }

        [Test]
        public void ChartXmlRoundTripKeepsNodesLinksAndTheirData()
        {
            TestChart read = WriteAndRead(BuildChart());

            Assert.AreEqual("Plan", read.Title);
            Assert.AreEqual(1, read.Images.Count);
            Assert.AreEqual(2, read.Nodes.Count);
            // Nodes come back in the order they were added.
            var a = (TestNode)read.Nodes[0];
            Node b = read.Nodes[1];
            Assert.AreEqual(("A", "Alpha", new PointF(10.5f, 20), new SizeF(120, 40)), (a.Id, a.Text, a.Location, a.Size));
            // Colours are compared by ToArgb, because a named Color is not Equal to the same value
            // read back as ARGB.
            Assert.AreEqual((Color.LightBlue.ToArgb(), ShapeStyle.RoundRect, 0), (a.FillColor.ToArgb(), a.Shape.Style, a.ImageIndex));
            Assert.AreEqual(("Beta", -1), (b.Text, b.ImageIndex));
            var rel = (TestLink)a.OutLinks[0];
            Assert.AreEqual(("R1", "uses", b, Color.DarkBlue.ToArgb(), Jump.Arc), (rel.Id, rel.Text, rel.Dst, rel.DrawColor.ToArgb(), rel.Jump));
            Assert.AreEqual(3, rel.Points.Count);
            Assert.AreEqual(new PointF(500, 40), rel.Points[1]);
            Link back = b.OutLinks[0];
            Assert.AreEqual((a, ArrowStyle.Hollow, ArrowSize.Large, ArrowAngle.Deg10, false), (back.Dst, back.ArrowDst.Style, back.ArrowDst.Size, back.ArrowDst.Angle, back.ArrowDst.Filled));
        }

        [Test]
        public void ReadRejectsTwoNodesWithTheSameIndex()
        {
            var stream = new MemoryStream();
            new XmlChartWriter(BuildChart()).Write(stream);
            var xml = new XmlDocument();
            xml.LoadXml(Encoding.UTF8.GetString(stream.ToArray()));
            // Every node gets Index "0", and the reader must refuse the duplicate with
            // ArgumentException.
            foreach (XmlElement node in xml.SelectNodes("/Chart/Nodes/Node")) node.SetAttribute("Index", "0");
            var factory = new Factory();
            var reader = new XmlChartReader(new MemoryStream(Encoding.UTF8.GetBytes(xml.OuterXml)), new TestChart(), factory, factory);
            Assert.Throws<ArgumentException>(reader.Read);
        }
    }
}
