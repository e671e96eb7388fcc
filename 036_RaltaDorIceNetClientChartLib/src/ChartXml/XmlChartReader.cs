/*
 * Rebuilds an AddFlow chart from an XML document that is loaded when the reader is constructed.
 * Read clears the chart's image list and refills it from base64 entries. It then creates every
 * node, then every link, and finally applies z-order. Nodes are kept by their XML Index so that
 * links can resolve From and To, and image indexes are remapped to list positions. The lookup
 * tables are filled with Add and never cleared, so call Read only once per instance.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Globalization;
using System.IO;
using System.Xml;
using Lassalle.Flow;
using RaltaDor.IceNet.Client.ChartLib.Chart;

namespace RaltaDor.IceNet.Client.ChartLib.ChartXml {
  public class XmlChartReader {
    /// <summary>
    /// Target chart that receives images, nodes and links; if it also implements IChart, it reads
    /// the chart-level custom data.
    /// </summary>
    private AddFlow m_pChart;
    /// <summary>
    /// Used only for node elements that carry a Type attribute; the object it returns must be a
    /// Node as well as an INode.
    /// </summary>
    private INodeFactory m_pNodeFactory;
    private ILinkFactory m_pLinkFactory;
    private XmlDocument m_xdChart;
    /// <summary>
    /// Maps a node's XML Index to the created Node; ReadLink looks up From and To here, so all
    /// nodes must be read before any link.
    /// </summary>
    private Hashtable m_htNodes;
    /// <summary>
    /// Maps an image's XML Index to its position in m_pChart.Images; for example, images with Index
    /// 5 and then 9 map 5→0 and 9→1.
    /// </summary>
    private Hashtable m_htImageIndexes;
    /// <summary>
    /// Maps each ZOrder value to its node or link; nodes and links share this table, so a ZOrder
    /// repeated anywhere in the document throws on Add.
    /// </summary>
    private Hashtable m_htItemZOrder;

    /// <summary>
    /// The whole stream is parsed here, so malformed XML fails at construction rather than in Read.
    /// </summary>
    public XmlChartReader(Stream pStream, AddFlow pChart, INodeFactory pNodeFactory, 
                          ILinkFactory pLinkFactory) {
      m_htNodes = new Hashtable();
      m_htImageIndexes = new Hashtable();
      m_pChart = pChart;
      m_pNodeFactory = pNodeFactory;
      m_pLinkFactory = pLinkFactory;

      m_xdChart = new XmlDocument();
      // With no resolver, the document does not fetch external resources such as DTDs or entities
      // while loading.
      m_xdChart.XmlResolver = null;
      m_xdChart.Load(pStream);
    }

    public void Read() {
      // A document without a Chart root gives null here, and the first child lookup below then
      // throws NullReferenceException.
      XmlElement xeChart = m_xdChart["Chart"];

      //CustomChartData
      if (m_pChart is IChart) {
        ((IChart)m_pChart).ReadData(xeChart["CustomChartData"]);
      }

      // Read images table
      m_pChart.Images.Clear();
      // Counts positions in the freshly cleared image list, which become the values of
      // m_htImageIndexes.
      int iIndex = 0;
      // The foreach casts every child to XmlElement, so the Images element may contain only
      // elements; each must have a unique Index.
      foreach (XmlElement xeImage in xeChart["Images"]) {
        m_pChart.Images.Add(ImageFromXml(xeImage));
        m_htImageIndexes.Add(int.Parse(xeImage.GetAttribute("Index")), iIndex);
        iIndex++;
      }

      // Read items
      m_htItemZOrder = new Hashtable();
      // Read nodes
      foreach (XmlElement xeNode in xeChart["Nodes"].ChildNodes) {
        ReadNode(xeNode);
      }

      // Read links
      foreach (XmlElement xeLink in xeChart["Links"].ChildNodes) {
        ReadLink(xeLink);
      }

      // Set z-order
      foreach (int iZOrder in m_htItemZOrder.Keys) {
        if (m_htItemZOrder[iZOrder] is Item) {
          ((Item)m_htItemZOrder[iZOrder]).ZOrder = iZOrder;
        }
      }
    }

    /// <summary>
    /// Requires Text and NodeGraphics children and the Left, Top, Width, Height and Index
    /// attributes; any missing one throws.
    /// </summary>
    private void ReadNode(XmlElement xeNode) {
      // Create node
      Node pNode;
      if (xeNode.HasAttribute("Type")) {
        INode pNewNode = m_pNodeFactory.CreateNode(xeNode.GetAttribute("Type"));
        pNode = (Node)pNewNode;
        pNewNode.ReadData(xeNode["CustomNodeData"]);
      } else {
        pNode = new Node();
      }
      // Set geometry
      pNode.Text = xeNode["Text"].InnerText;
      // Commas become dots and parsing is invariant, so "12,5" and "12.5" both give 12.5 in any
      // culture; values must not use a grouping separator.
      float iCX = float.Parse(xeNode.GetAttribute("Left").Replace(',', '.'),
                              CultureInfo.InvariantCulture);
      float iCY = float.Parse(xeNode.GetAttribute("Top").Replace(',', '.'),
                              CultureInfo.InvariantCulture);
      pNode.Location = new PointF(iCX, iCY);
      float iWidth = float.Parse(xeNode.GetAttribute("Width").Replace(',', '.'),
                                 CultureInfo.InvariantCulture);
      float iHeight = float.Parse(xeNode.GetAttribute("Height").Replace(',', '.'),
                                  CultureInfo.InvariantCulture);
      pNode.Size = new SizeF(iWidth, iHeight);

      // Set graphics
      ReadNodeGraphics(xeNode["NodeGraphics"], pNode);

      // Memorize node
      int iIndex = int.Parse(xeNode.GetAttribute("Index"));
      m_htNodes.Add(iIndex, pNode);

      // Add node to view
      m_pChart.Nodes.Add(pNode);
    }

    /// <summary>
    /// Builds one link; it must run after ReadNode has processed both of its endpoints.
    /// </summary>
    private void ReadLink(XmlElement xeLink) {
      // Create link
      Link pLink;
      if (xeLink.HasAttribute("Type")) {
        ILink pNewLink = m_pLinkFactory.CreateLink(xeLink.GetAttribute("Type"));
        pLink = (Link)pNewLink; 
        pNewLink.ReadData(xeLink["CustomLinkData"]);
      } else {
        pLink = new Link();
      }

      // Set data member
      pLink.Text = xeLink["Text"].InnerText;
     
      // Build connection
      int iFrom = int.Parse(xeLink.GetAttribute("From"));
      int iTo = int.Parse(xeLink.GetAttribute("To"));
      // The Hashtable returns null for an unknown key, so a From index with no node makes the Add
      // call below throw NullReferenceException.
      Node pOrg = (Node)m_htNodes[iFrom];
      Node pDst = (Node)m_htNodes[iTo];
      // The link is connected through the origin node's OutLinks before its graphics and points
      // are applied.
      pOrg.OutLinks.Add(pLink, pDst);

      // Set graphics
      XmlElement xeGraphics = xeLink["LinkGraphics"];
      ReadLinkGraphics(xeGraphics, pLink);

      // Add points
      ReadLinkPoints(xeLink["LinkPoints"], pLink);
    }

    private void ReadLinkGraphics(XmlElement xeGraphics, Link pLink) {
      // Set graphics attributes
      pLink.Font = FontFromXml(xeGraphics["Font"]);
      // Colors are stored as signed ARGB integers; for example, -16777216 is 0xFF000000, which is
      // opaque black.
      pLink.DrawColor = Color.FromArgb(int.Parse(xeGraphics["DrawColor"].InnerText));
      pLink.TextColor = Color.FromArgb(int.Parse(xeGraphics["TextColor"].InnerText));
      // Enum values are stored by member name and parsed case-sensitively.
      pLink.Line.Style = (LineStyle)Enum.Parse(typeof(LineStyle), xeGraphics["LinkStyle"].InnerText);
      pLink.Jump = (Jump)Enum.Parse(typeof(Jump), xeGraphics["Jump"].InnerText);
      pLink.DrawWidth = int.Parse(xeGraphics["DrawWidth"].InnerText);
      pLink.DashStyle = (DashStyle)Enum.Parse(typeof(DashStyle), xeGraphics["DashStyle"].InnerText);
      pLink.ArrowDst = ArrowFromXml(xeGraphics["ArrowTo"]);
      pLink.ArrowMid = ArrowFromXml(xeGraphics["ArrowMiddle"]);
      pLink.ArrowOrg = ArrowFromXml(xeGraphics["ArrowFrom"]);
      pLink.Hidden = bool.Parse(xeGraphics["Hidden"].InnerText);
      pLink.Logical = bool.Parse(xeGraphics["Logical"].InnerText);
      pLink.Selectable = bool.Parse(xeGraphics["Selectable"].InnerText);
      pLink.OwnerDraw = bool.Parse(xeGraphics["OwnerDraw"].InnerText);
      pLink.OrientedText = bool.Parse(xeGraphics["OrientedText"].InnerText);
      pLink.Line.OrthogonalDynamic = bool.Parse(xeGraphics["OrthogonalDynamic"].InnerText);
      pLink.Line.RoundedCorner = bool.Parse(xeGraphics["RoundedCorner"].InnerText);
      pLink.Rigid = bool.Parse(xeGraphics["Rigid"].InnerText);
      pLink.Stretchable = bool.Parse(xeGraphics["Stretchable"].InnerText);
      // ZOrder is optional; SelectSingleNode returns null when it is absent, and the link keeps
      // its default order.
      XmlElement xeTOrder = (XmlElement)xeGraphics.SelectSingleNode("ZOrder");
      if (xeTOrder != null) {
        m_htItemZOrder.Add(int.Parse(xeTOrder.InnerText), pLink);
      }
    }

    private void ReadLinkPoints(XmlElement xePoints, Link pLink) {
      // Points are appended in document order to whatever the Points collection already holds.
      foreach (XmlElement xePoint in xePoints.ChildNodes) {
        float iX = float.Parse(xePoint.GetAttribute("X").Replace(',', '.'),
                               CultureInfo.InvariantCulture);
        float iY = float.Parse(xePoint.GetAttribute("Y").Replace(',', '.'),
                               CultureInfo.InvariantCulture);
        PointF pPoint = new PointF(iX, iY);
        pLink.Points.Add(pPoint);
      }
    }

    private void ReadNodeGraphics(XmlElement xeGraphics, Node pNode) {
      // Set graphics attributes
      pNode.Font = FontFromXml(xeGraphics["Font"]);
      pNode.FillColor = Color.FromArgb(int.Parse(xeGraphics["FillColor"].InnerText));
      pNode.DrawColor = Color.FromArgb(int.Parse(xeGraphics["DrawColor"].InnerText));
      pNode.TextColor = Color.FromArgb(int.Parse(xeGraphics["TextColor"].InnerText));
      // Shape style and orientation are attributes of one Shape element, unlike most settings,
      // which are stored as element text.
      pNode.Shape = new Lassalle.Flow.Shape(
        (ShapeStyle)Enum.Parse(typeof(ShapeStyle), xeGraphics["Shape"].GetAttribute("Style")),
        (ShapeOrientation)Enum.Parse(typeof(ShapeOrientation), xeGraphics["Shape"].GetAttribute("Orientation")));
      pNode.Shadow = new Lassalle.Flow.Shadow(
        (ShadowStyle)Enum.Parse(typeof(ShadowStyle), xeGraphics["Shadow"].GetAttribute("Style")),
        Color.FromArgb(int.Parse(xeGraphics["Shadow"].GetAttribute("Color"))),
        new Size(int.Parse(xeGraphics["Shadow"].GetAttribute("Width")),
                 int.Parse(xeGraphics["Shadow"].GetAttribute("Height"))));
      pNode.AutoSize = (AutoSize)Enum.Parse(typeof(AutoSize), xeGraphics["AutoSize"].InnerText);
      pNode.Alignment = (Lassalle.Flow.Alignment)Enum.Parse(typeof(Lassalle.Flow.Alignment), xeGraphics["Alignment"].InnerText);
      pNode.DrawWidth = int.Parse(xeGraphics["DrawWidth"].InnerText);
      pNode.DashStyle = (DashStyle)Enum.Parse(typeof(DashStyle), xeGraphics["DashStyle"].InnerText);
      pNode.TextMargin = new Size(int.Parse(xeGraphics["TextMargin"].GetAttribute("Width")),
                                  int.Parse(xeGraphics["TextMargin"].GetAttribute("Height")));
      pNode.Trimming = (StringTrimming)Enum.Parse(typeof(StringTrimming), xeGraphics["Trimming"].InnerText);
      pNode.Hidden = bool.Parse(xeGraphics["Hidden"].InnerText);
      pNode.Transparent = bool.Parse(xeGraphics["Transparent"].InnerText);
      pNode.Logical = bool.Parse(xeGraphics["Logical"].InnerText);
      pNode.Selectable = bool.Parse(xeGraphics["Selectable"].InnerText);
      pNode.OwnerDraw = bool.Parse(xeGraphics["OwnerDraw"].InnerText);
      pNode.XMoveable = bool.Parse(xeGraphics["XMoveable"].InnerText);
      pNode.YMoveable = bool.Parse(xeGraphics["YMoveable"].InnerText);
      pNode.XSizeable = bool.Parse(xeGraphics["XSizeable"].InnerText);
      pNode.YSizeable = bool.Parse(xeGraphics["YSizeable"].InnerText);
      // The stored value is an XML image Index; for example, with the table 9→1, ImageIndex 9
      // becomes 1. A value with no entry, such as -1, leaves the node's image unchanged.
      int iImageIndex = int.Parse(xeGraphics["ImageIndex"].InnerText);
      if (m_htImageIndexes[iImageIndex] != null) {
        pNode.ImageIndex = (int)m_htImageIndexes[iImageIndex];
      }
      // Optional, like the link ZOrder; it goes into the same shared table.
      XmlElement xeZOrder = (XmlElement)xeGraphics.SelectSingleNode("ZOrder");
      if (xeZOrder != null) {
        m_htItemZOrder.Add(int.Parse(xeZOrder.InnerText), pNode);
      }
    }

    /// <summary>
    /// Each true flag is OR-ed into the style; for example, Bold and Underline set to true give
    /// FontStyle.Bold | FontStyle.Underline.
    /// </summary>
    private Font FontFromXml(XmlElement xeFont) {
      bool bBold = bool.Parse(xeFont.GetAttribute("Bold"));
      bool bItalic = bool.Parse(xeFont.GetAttribute("Italic"));
      bool bUnderline = bool.Parse(xeFont.GetAttribute("Underline"));
      bool bStrikeout = bool.Parse(xeFont.GetAttribute("Strikeout"));
      FontStyle iStyle = FontStyle.Regular;
      if (bBold) iStyle |= FontStyle.Bold;
      if (bItalic) iStyle |= FontStyle.Italic;
      if (bStrikeout) iStyle |= FontStyle.Strikeout;
      if (bUnderline) iStyle |= FontStyle.Underline;
      Font pFont = new Font(xeFont.GetAttribute("Name"),
                            float.Parse(xeFont.GetAttribute("Size").Replace(',', '.'),
                            CultureInfo.InvariantCulture), iStyle);
      return pFont;
    }

    /// <summary>
    /// All four attributes are required; Style, Size and Angle are parsed as enum names.
    /// </summary>
    private Arrow ArrowFromXml(XmlElement xeArrow) {
      Arrow pArrow = new Arrow();
      pArrow.Style = (ArrowStyle)Enum.Parse(typeof(ArrowStyle), 
                                            xeArrow.GetAttribute("Style"));
      pArrow.Size = (ArrowSize)Enum.Parse(typeof(ArrowSize),
                                          xeArrow.GetAttribute("Size"));
      pArrow.Angle = (ArrowAngle)Enum.Parse(typeof(ArrowAngle), 
                                            xeArrow.GetAttribute("Angle"));
      pArrow.Filled = bool.Parse(xeArrow.GetAttribute("Filled"));
      return pArrow;
    }

    /// <summary>
    /// Decodes the element's base64 text into a MemoryStream that is never disposed, because GDI+
    /// images built from a stream need that stream to remain open.
    /// </summary>
    private Image ImageFromXml(XmlElement xeImage) {
      MemoryStream pStream = new MemoryStream();
      byte[] arrData = Convert.FromBase64String(xeImage.InnerText);
      pStream.Write(arrData, 0, arrData.Length);
      return Image.FromStream(pStream);
    }

    /// <summary>
    /// Reads base64 content in 1000-byte chunks until ReadBase64 returns 0, collecting the bytes in
    /// a MemoryStream before building the image.
    /// </summary>
    private static Image XMLToImage(XmlTextReader tr) {
      MemoryStream ms = new MemoryStream();
      byte[] bytes = new byte[1000];
      int numBytes = tr.ReadBase64(bytes, 0, 1000);
      while (numBytes != 0) {
        ms.Write(bytes, 0, numBytes);
        numBytes = tr.ReadBase64(bytes, 0, 1000);
      }
      Image im = Image.FromStream(ms);
      return im;
    }
  }
}
