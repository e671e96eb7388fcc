/*
 * Turns an AddFlow chart into an XML document and saves it as UTF-8 to a file or a stream.
 * Write(Stream) creates a new XmlDocument in m_xdChart, and every private helper builds its
 * elements from that document, so the helpers only work while Write is running. The output goes in
 * this order: chart-wide settings, images as base64 PNG tagged with their collection position,
 * custom chart data, then nodes and links. Links are found by walking each node's OutLinks and
 * point to their end nodes by Index. A chart, node or link that implements IChart, INode or ILink
 * also gets a Type attribute and writes its own data into a reserved child element.
 */
using Lassalle.Flow;
using RaltaDor.IceNet.Client.ChartLib.Chart;
using System;
using System.Text;
using System.Xml;
using System.Drawing;
using System.IO;
using System.Globalization;

namespace RaltaDor.IceNet.Client.ChartLib.ChartXml
{
	/// <summary>
	/// Holds one chart for its whole life. Write can be called again and again, because each call
	/// replaces the document it builds.
	/// </summary>
	public class XmlChartWriter
	{
		/// <summary>
		/// Set once by the constructor and only read after that. The chart is stored as given, and
		/// every Write reads from it.
		/// </summary>
		private AddFlow m_pChart = null;

		/// <summary>
		/// Replaced at the start of each Write(Stream) call. It stays null until the first call, so
		/// the element helpers would fail if called earlier.
		/// </summary>
		private XmlDocument m_xdChart;

		public XmlChartWriter(AddFlow pChart)
		{
			m_pChart = pChart;
		}

		/// <summary>
		/// FileInfo.Create creates the file or cuts an existing one to zero length, so the saved
		/// chart fully replaces the old contents.
		/// </summary>
		public void Write(string fileName)
		{
			FileInfo oFileInfo = new FileInfo(fileName);
			Stream oStream = oFileInfo.Create();
			Write(oStream);
			oStream.Close();
		}

		/// <summary>
		/// Does not close the stream, so the caller still owns it. The file overload closes its own
		/// stream after this returns.
		/// </summary>
		public void Write(Stream pStream)
		{
			m_xdChart = new XmlDocument();
			XmlElement xeChart = m_xdChart.CreateElement("Chart");
			m_xdChart.AppendChild(xeChart);
			// Records the AddFlow product version, so a reader can tell which control version
			// produced the file.
			xeChart.SetAttribute("Version", m_pChart.ProductVersion.ToString());
			XmlElement xeChartGraphics = CreateElement("ChartGraphics", xeChart);
			WriteChartGraphics(m_pChart, xeChartGraphics);
			XmlElement xeImages = m_xdChart.CreateElement("Images");
			xeChart.AppendChild(xeImages);
			// The Index attribute keeps each image's position in the collection. A node's
			// ImageIndex value, written later, refers to that same position.
			for (int i = 0; i < m_pChart.Images.Count; i++)
			{
				Image pImage = m_pChart.Images[i].Image;
				XmlElement xeImage = this.ImageToXml(pImage, xeImages);
				xeImage.SetAttribute("Index", i.ToString());
			}
			// Always added, even for a plain chart, so a reader finds the same structure every
			// time. Only the Type attribute shows whether custom data follows.
			XmlElement xeCustomChartData = m_xdChart.CreateElement("CustomChartData");
			xeChart.AppendChild(xeCustomChartData);
			if (m_pChart is IChart)
			{
				IChart pIChart = (IChart)m_pChart;
				xeChart.SetAttribute("Type", pIChart.WriteType);
				pIChart.WriteData(xeCustomChartData);
			}
			// Both containers are appended before the loop, so Nodes always comes before Links in
			// the file, however the nodes and links are mixed during the walk.
			XmlElement xeNodes = m_xdChart.CreateElement("Nodes");
			xeChart.AppendChild(xeNodes);
			XmlElement xeLinks = m_xdChart.CreateElement("Links");
			xeChart.AppendChild(xeLinks);
			// Each link is written only under its origin node, because only OutLinks are visited.
			// A link whose two ends are the same node is still written once.
			foreach (Node pNode in m_pChart.Nodes)
			{
				WriteNode(pNode, xeNodes);
				foreach (Link pLink in pNode.OutLinks)
					WriteLink(pLink, xeLinks);
			}
			// The parameterless UTF8Encoding does not emit a byte-order mark, so the stream starts
			// directly with the XML declaration.
			m_xdChart.Save(new XmlTextWriter(pStream, new UTF8Encoding()));
		}

		/// <summary>
		/// Appends one Node element with its geometry, its text, its NodeGraphics, and a
		/// CustomNodeData element that is always present. Index, position and size use the
		/// invariant culture, so a Left of 12.5 is written as "12.5" on every machine and never as
		/// "12,5".
		/// </summary>
		private void WriteNode(Node pNode, XmlElement xeParent)
		{
			XmlElement xeNode = m_xdChart.CreateElement("Node");
			xeParent.AppendChild(xeNode);
			xeNode.SetAttribute("Index", pNode.Index.ToString(System.Globalization.CultureInfo.InvariantCulture));
			xeNode.SetAttribute("Left", pNode.Location.X.ToString(System.Globalization.CultureInfo.InvariantCulture));
			xeNode.SetAttribute("Top", pNode.Location.Y.ToString(System.Globalization.CultureInfo.InvariantCulture));
			xeNode.SetAttribute("Width", pNode.Size.Width.ToString(System.Globalization.CultureInfo.InvariantCulture));
			xeNode.SetAttribute("Height", pNode.Size.Height.ToString(System.Globalization.CultureInfo.InvariantCulture));
			XmlElement xeText = m_xdChart.CreateElement("Text");
			xeNode.AppendChild(xeText);
			xeText.InnerText = pNode.Text;
			XmlElement xeNodeGraphics = m_xdChart.CreateElement("NodeGraphics");
			xeNode.AppendChild(xeNodeGraphics);
			WriteNodeGraphics(pNode, xeNodeGraphics);
			XmlElement xeCustomNodeData = m_xdChart.CreateElement("CustomNodeData");
			xeNode.AppendChild(xeCustomNodeData);
			// Only custom node types add a Type attribute and fill CustomNodeData. Plain nodes
			// leave that element empty.
			if (pNode is INode)
			{
				INode pINode = (INode)pNode;
				xeNode.SetAttribute("Type", pINode.WriteType);
				pINode.WriteData(xeCustomNodeData);
			}
		}

		/// <summary>
		/// From and To hold the Index values of the link's Org and Dst nodes. These match the Index
		/// attributes on Node elements, which lets a reader reconnect the link.
		/// </summary>
		private void WriteLink(Link pLink, XmlElement xeParent)
		{
			XmlElement xeLink = m_xdChart.CreateElement("Link");
			xeParent.AppendChild(xeLink);
			xeLink.SetAttribute("From", pLink.Org.Index.ToString());
			xeLink.SetAttribute("To", pLink.Dst.Index.ToString());
			XmlElement xeText = m_xdChart.CreateElement("Text");
			xeLink.AppendChild(xeText);
			xeText.InnerText = pLink.Text;

			XmlElement xeLinkGraphics = m_xdChart.CreateElement("LinkGraphics");
			xeLink.AppendChild(xeLinkGraphics);
			WriteLinkGraphics(pLink, xeLinkGraphics);
			// Always appended, but WriteLinkPoints may leave it empty when the link's route is
			// fully set by its two nodes.
			XmlElement xeLinkPoints = m_xdChart.CreateElement("LinkPoints");
			xeLink.AppendChild(xeLinkPoints);

			WriteLinkPoints(pLink, xeLinkPoints);
			XmlElement xeCustomLinkData = m_xdChart.CreateElement("CustomLinkData");
			xeLink.AppendChild(xeCustomLinkData);
			if (pLink is ILink)
			{
				ILink pILink = (ILink)pLink;
				xeLink.SetAttribute("Type", pILink.WriteType);
				pILink.WriteData(xeCustomLinkData);
			}
		}

		/// <summary>
		/// Writes appearance and behaviour settings as child elements. Colors are stored as the
		/// signed ARGB integer from ToArgb: opaque red, 0xFFFF0000, becomes "-65536". Enums and
		/// booleans are stored as their ToString names, such as "True".
		/// </summary>
		private void WriteNodeGraphics(Node pNode, XmlElement xeParent)
		{
			FontToXml(xeParent, pNode.Font);

			XmlElement xeFillColor = m_xdChart.CreateElement("FillColor");
			xeParent.AppendChild(xeFillColor);
			xeFillColor.InnerText = pNode.FillColor.ToArgb().ToString();
			XmlElement xeDrawColor = m_xdChart.CreateElement("DrawColor");
			xeParent.AppendChild(xeDrawColor);
			xeDrawColor.InnerText = pNode.DrawColor.ToArgb().ToString();
			XmlElement xeTextColor = m_xdChart.CreateElement("TextColor");
			xeParent.AppendChild(xeTextColor);
			xeTextColor.InnerText = pNode.TextColor.ToArgb().ToString();
			XmlElement xeShape = m_xdChart.CreateElement("Shape");
			xeParent.AppendChild(xeShape);
			// Style and Orientation are written as enum member names, so reading them back means
			// parsing those names.
			xeShape.SetAttribute("Style", pNode.Shape.Style.ToString());
			xeShape.SetAttribute("Orientation", pNode.Shape.Orientation.ToString());
			XmlElement xeShadow = m_xdChart.CreateElement("Shadow");
			xeParent.AppendChild(xeShadow);
			xeShadow.SetAttribute("Style", pNode.Shadow.Style.ToString());
			xeShadow.SetAttribute("Color", pNode.Shadow.Color.ToArgb().ToString());
			xeShadow.SetAttribute("Width", pNode.Shadow.Size.Width.ToString());
			xeShadow.SetAttribute("Height", pNode.Shadow.Size.Height.ToString());
			XmlElement xeAutoSize = m_xdChart.CreateElement("AutoSize");
			xeParent.AppendChild(xeAutoSize);
			xeAutoSize.InnerText = pNode.AutoSize.ToString();
			XmlElement xeAlignment = m_xdChart.CreateElement("Alignment");
			xeParent.AppendChild(xeAlignment);
			xeAlignment.InnerText = pNode.Alignment.ToString();
			XmlElement xeDrawWidth = m_xdChart.CreateElement("DrawWidth");
			xeParent.AppendChild(xeDrawWidth);
			xeDrawWidth.InnerText = pNode.DrawWidth.ToString();
			XmlElement xeDashStyle = m_xdChart.CreateElement("DashStyle");
			xeParent.AppendChild(xeDashStyle);
			xeDashStyle.InnerText = pNode.DashStyle.ToString();
			XmlElement xeTextMargin = m_xdChart.CreateElement("TextMargin");
			xeParent.AppendChild(xeTextMargin);
			xeTextMargin.SetAttribute("Width", pNode.TextMargin.Width.ToString());
			xeTextMargin.SetAttribute("Height", pNode.TextMargin.Height.ToString());
			XmlElement xeTrimming = m_xdChart.CreateElement("Trimming");
			xeParent.AppendChild(xeTrimming);
			xeTrimming.InnerText = pNode.Trimming.ToString();
			XmlElement xeHidden = m_xdChart.CreateElement("Hidden");
			xeParent.AppendChild(xeHidden);
			xeHidden.InnerText = pNode.Hidden.ToString();
			XmlElement xeTransparent = m_xdChart.CreateElement("Transparent");
			xeParent.AppendChild(xeTransparent);
			xeTransparent.InnerText = pNode.Transparent.ToString();
			XmlElement xeLogical = m_xdChart.CreateElement("Logical");
			xeParent.AppendChild(xeLogical);
			xeLogical.InnerText = pNode.Logical.ToString();
			XmlElement xeSelectable = m_xdChart.CreateElement("Selectable");
			xeParent.AppendChild(xeSelectable);
			xeSelectable.InnerText = pNode.Selectable.ToString();
			XmlElement xeOwnerDraw = m_xdChart.CreateElement("OwnerDraw");
			xeParent.AppendChild(xeOwnerDraw);
			xeOwnerDraw.InnerText = pNode.OwnerDraw.ToString();
			XmlElement xeXMoveable = m_xdChart.CreateElement("XMoveable");
			xeParent.AppendChild(xeXMoveable);
			xeXMoveable.InnerText = pNode.XMoveable.ToString();
			XmlElement xeYMoveable = m_xdChart.CreateElement("YMoveable");
			xeParent.AppendChild(xeYMoveable);
			xeYMoveable.InnerText = pNode.YMoveable.ToString();
			XmlElement xeXSizeable = m_xdChart.CreateElement("XSizeable");
			xeParent.AppendChild(xeXSizeable);
			xeXSizeable.InnerText = pNode.XSizeable.ToString();
			XmlElement xeYSizeable = m_xdChart.CreateElement("YSizeable");
			xeParent.AppendChild(xeYSizeable);
			xeYSizeable.InnerText = pNode.YSizeable.ToString();
			// The CreateElement helper gives the same result as the create-then-append pairs
			// above. Both append to xeParent in call order.
			this.CreateElement("ImageIndex", xeParent).InnerText = pNode.ImageIndex.ToString();
			this.CreateElement("ZOrder", xeParent).InnerText = pNode.ZOrder.ToString();
		}

		/// <summary>
		/// Writes control-wide options, one element each, in a fixed order. The font comes between
		/// DisplayHandles and ForeColor, and grid, scroll and zoom values go into attributes.
		/// </summary>
		private void WriteChartGraphics(AddFlow pChart, XmlElement xeParent)
		{
			this.CreateElement("AllowDrop", xeParent).InnerText = pChart.AllowDrop.ToString();
			this.CreateElement("AntiAliasing", xeParent).InnerText = pChart.AntiAliasing.ToString();
			this.CreateElement("AutoScroll", xeParent).InnerText = pChart.AutoScroll.ToString();
			this.CreateElement("BackColor", xeParent).InnerText = pChart.BackColor.ToArgb().ToString();
			this.CreateElement("CanChangeDst", xeParent).InnerText = pChart.CanChangeDst.ToString();
			this.CreateElement("CanChangeOrg", xeParent).InnerText = pChart.CanChangeOrg.ToString();
			this.CreateElement("CanDragScroll", xeParent).InnerText = pChart.CanDragScroll.ToString();
			this.CreateElement("CanDrawLink", xeParent).InnerText = pChart.CanDrawLink.ToString();
			this.CreateElement("CanDrawNode", xeParent).InnerText = pChart.CanDrawNode.ToString();
			this.CreateElement("CanFireError", xeParent).InnerText = pChart.CanFireError.ToString();
			this.CreateElement("CanLabelEdit", xeParent).InnerText = pChart.CanLabelEdit.ToString();
			this.CreateElement("CanMoveNode", xeParent).InnerText = pChart.CanMoveNode.ToString();
			this.CreateElement("CanMultiLink", xeParent).InnerText = pChart.CanMultiLink.ToString();
			this.CreateElement("CanRedo", xeParent).InnerText = pChart.CanRedo.ToString();
			this.CreateElement("CanReflexLink", xeParent).InnerText = pChart.CanReflexLink.ToString();
			this.CreateElement("CanSizeNode", xeParent).InnerText = pChart.CanSizeNode.ToString();
			this.CreateElement("CanStretchLink", xeParent).InnerText = pChart.CanStretchLink.ToString();
			this.CreateElement("CanUndo", xeParent).InnerText = pChart.CanUndo.ToString();
			this.CreateElement("CanUndoRedo", xeParent).InnerText = pChart.CanUndoRedo.ToString();
			this.CreateElement("CycleMode", xeParent).InnerText = pChart.CycleMode.ToString();
			this.CreateElement("DisplayHandles", xeParent).InnerText = pChart.DisplayHandles.ToString();
			FontToXml(xeParent, pChart.Font);
			this.CreateElement("ForeColor", xeParent).InnerText = pChart.ForeColor.ToArgb().ToString();
			// Grid size, style and snap setting share one element as attributes, not separate
			// children.
			XmlElement xeGrid = this.CreateElement("Grid", xeParent);
			xeGrid.SetAttribute("Width", pChart.Grid.Size.Width.ToString());
			xeGrid.SetAttribute("Height", pChart.Grid.Size.Height.ToString());
			xeGrid.SetAttribute("Style", pChart.Grid.Style.ToString());
			xeGrid.SetAttribute("Snap", pChart.Grid.Snap.ToString());
			this.CreateElement("LinkCreationMode", xeParent).InnerText = pChart.LinkCreationMode.ToString();
			// The element is named MultiSelection, while the property read is MultiSel. A reader
			// has to look for the element name.
			this.CreateElement("MultiSelection", xeParent).InnerText = pChart.MultiSel.ToString();
			this.CreateElement("OwnerDraw", xeParent).InnerText = pChart.OwnerDraw.ToString();
			this.CreateElement("PageScale", xeParent).InnerText = pChart.PageScale.ToString();
			this.CreateElement("PageUnit", xeParent).InnerText = pChart.PageUnit.ToString();
			XmlElement xeScrollPosition = this.CreateElement("ScrollPosition", xeParent);
			xeScrollPosition.SetAttribute("X", pChart.ScrollPosition.X.ToString());
			xeScrollPosition.SetAttribute("Y", pChart.ScrollPosition.Y.ToString());
			XmlElement xeZoom = this.CreateElement("Zoom", xeParent);
			// Zoom factors use the invariant culture, so fractional zoom values always use '.' as
			// the decimal separator.
			xeZoom.SetAttribute("X", pChart.Zoom.X.ToString(System.Globalization.CultureInfo.InvariantCulture));
			xeZoom.SetAttribute("Y", pChart.Zoom.Y.ToString(System.Globalization.CultureInfo.InvariantCulture));
		}

		/// <summary>
		/// Mirrors WriteNodeGraphics for links: font, colors, line style, the three arrows, then
		/// flags and ZOrder. LinkStyle, OrthogonalDynamic and RoundedCorner come from the link's
		/// Line object, not from the link itself.
		/// </summary>
		private void WriteLinkGraphics(Link pLink, XmlElement xeParent)
		{
			FontToXml(xeParent, pLink.Font);

			XmlElement xeDrawColor = m_xdChart.CreateElement("DrawColor");
			xeParent.AppendChild(xeDrawColor);
			xeDrawColor.InnerText = pLink.DrawColor.ToArgb().ToString();
			XmlElement xeTextColor = m_xdChart.CreateElement("TextColor");
			xeParent.AppendChild(xeTextColor);
			xeTextColor.InnerText = pLink.TextColor.ToArgb().ToString();
			XmlElement xeLinkStyle = m_xdChart.CreateElement("LinkStyle");
			xeParent.AppendChild(xeLinkStyle);
			xeLinkStyle.InnerText = pLink.Line.Style.ToString();
			XmlElement xeJump = m_xdChart.CreateElement("Jump");
			xeParent.AppendChild(xeJump);
			xeJump.InnerText = pLink.Jump.ToString();
			XmlElement xeDrawWidth = m_xdChart.CreateElement("DrawWidth");
			xeParent.AppendChild(xeDrawWidth);
			xeDrawWidth.InnerText = pLink.DrawWidth.ToString();
			// The variable is named xeFill, but the element it writes is DashStyle.
			XmlElement xeFill = m_xdChart.CreateElement("DashStyle");
			xeParent.AppendChild(xeFill);
			xeFill.InnerText = pLink.DashStyle.ToString();

			// The arrow at the destination end goes to ArrowTo, the middle arrow to ArrowMiddle,
			// and the origin arrow to ArrowFrom. This matches the From/To naming on the Link
			// element.
			ArrowToXml(xeParent, pLink.ArrowDst, "ArrowTo");
			ArrowToXml(xeParent, pLink.ArrowMid, "ArrowMiddle");
			ArrowToXml(xeParent, pLink.ArrowOrg, "ArrowFrom");

			XmlElement xeHidden = m_xdChart.CreateElement("Hidden");
			xeParent.AppendChild(xeHidden);
			xeHidden.InnerText = pLink.Hidden.ToString();
			XmlElement xeLogical = m_xdChart.CreateElement("Logical");
			xeParent.AppendChild(xeLogical);
			xeLogical.InnerText = pLink.Logical.ToString();
			XmlElement xeSelectable = m_xdChart.CreateElement("Selectable");
			xeParent.AppendChild(xeSelectable);
			xeSelectable.InnerText = pLink.Selectable.ToString();
			XmlElement xeOwnerDraw = m_xdChart.CreateElement("OwnerDraw");
			xeParent.AppendChild(xeOwnerDraw);
			xeOwnerDraw.InnerText = pLink.OwnerDraw.ToString();
			XmlElement xeOrientedText = m_xdChart.CreateElement("OrientedText");
			xeParent.AppendChild(xeOrientedText);
			xeOrientedText.InnerText = pLink.OrientedText.ToString();
			XmlElement xeOrthogonalDynamic = m_xdChart.CreateElement("OrthogonalDynamic");
			xeParent.AppendChild(xeOrthogonalDynamic);
			xeOrthogonalDynamic.InnerText = pLink.Line.OrthogonalDynamic.ToString();
			XmlElement xeRoundedCorner = m_xdChart.CreateElement("RoundedCorner");
			xeParent.AppendChild(xeRoundedCorner);
			xeRoundedCorner.InnerText = pLink.Line.RoundedCorner.ToString();
			XmlElement xeRigid = m_xdChart.CreateElement("Rigid");
			xeParent.AppendChild(xeRigid);
			xeRigid.InnerText = pLink.Rigid.ToString();
			XmlElement xeStretchable = m_xdChart.CreateElement("Stretchable");
			xeParent.AppendChild(xeStretchable);
			xeStretchable.InnerText = pLink.Stretchable.ToString();
			XmlElement xeZOrder = m_xdChart.CreateElement("ZOrder");
			xeParent.AppendChild(xeZOrder);
			xeZOrder.InnerText = pLink.ZOrder.ToString();
		}

		/// <summary>
		/// Puts one arrow's style, size, angle and fill flag into attributes of an element whose
		/// name the caller supplies. All four use plain ToString.
		/// </summary>
		private void ArrowToXml(XmlElement xeParent, Arrow pArrow, string elementName)
		{
			XmlElement xeArrow = m_xdChart.CreateElement(elementName);
			xeParent.AppendChild(xeArrow);
			xeArrow.SetAttribute("Style", pArrow.Style.ToString());
			xeArrow.SetAttribute("Size", pArrow.Size.ToString());
			xeArrow.SetAttribute("Angle", pArrow.Angle.ToString());
			xeArrow.SetAttribute("Filled", pArrow.Filled.ToString());
		}

		/// <summary>
		/// Writes only the points that the end nodes cannot rebuild. The inner points are always
		/// written. The first point is written only when AdjustOrg is set, and the last only when
		/// AdjustDst is set.
		/// </summary>
		private void WriteLinkPoints(Link pLink, XmlElement xeParent)
		{
			// A link with exactly two points and neither end adjusted is a straight connection
			// between its nodes, so no points are written.
			if (!(pLink.Points.Count > 2 || pLink.AdjustOrg || pLink.AdjustDst))
				return;
			for (int i = 0; i < pLink.Points.Count; i++)
			{
				PointF org = pLink.Points[i];
				XmlElement xePoint = m_xdChart.CreateElement("Point");
				xePoint.SetAttribute("X", org.X.ToString(System.Globalization.CultureInfo.InvariantCulture));
				xePoint.SetAttribute("Y", org.Y.ToString(System.Globalization.CultureInfo.InvariantCulture));
				// Example: with 4 points, AdjustOrg true and AdjustDst false, the loop writes
				// points 0, 1 and 2. With 3 points and neither flag set, it writes only point 1.
				// Each point uses the invariant culture.
				if (i == 0 && pLink.AdjustOrg)
				{
					xeParent.AppendChild(xePoint);
				}
				else if (i == pLink.Points.Count - 1 && pLink.AdjustDst)
				{
					xeParent.AppendChild(xePoint);
				}
				else if (i > 0 && i < pLink.Points.Count - 1)
				{
					xeParent.AppendChild(xePoint);
				}
			}
		}

		/// <summary>
		/// Stores the font as a Font element: name, size, and each style flag as True/False. Size
		/// uses the invariant culture, so 8.25 stays "8.25".
		/// </summary>
		private void FontToXml(XmlElement xeParent, Font pFont)
		{
			XmlElement xeFont = m_xdChart.CreateElement("Font");
			xeParent.AppendChild(xeFont);
			xeFont.SetAttribute("Name", pFont.Name);
			xeFont.SetAttribute("Size", pFont.Size.ToString(System.Globalization.CultureInfo.InvariantCulture));
			xeFont.SetAttribute("Bold", pFont.Bold.ToString());
			xeFont.SetAttribute("Italic", pFont.Italic.ToString());
			xeFont.SetAttribute("Strikeout", pFont.Strikeout.ToString());
			xeFont.SetAttribute("Underline", pFont.Underline.ToString());
		}

		/// <summary>
		/// Creates an element in the current document and appends it to xeParent. It returns the
		/// element so the caller can add attributes or text.
		/// </summary>
		private XmlElement CreateElement(string name, XmlElement xeParent)
		{
			XmlElement xeItem = m_xdChart.CreateElement(name);
			xeParent.AppendChild(xeItem);
			return xeItem;
		}

		/// <summary>
		/// Re-encodes every image as PNG, whatever its source format, and stores the bytes as
		/// base64 text in a new Image element under xeParent.
		/// </summary>
		private XmlElement ImageToXml(Image pImage, XmlElement xeParent)
		{
			XmlElement xeImage = this.CreateElement("Image", xeParent);
			MemoryStream oMemoryStream = new MemoryStream();
			pImage.Save(oMemoryStream, System.Drawing.Imaging.ImageFormat.Png);
			byte[] aBytes = oMemoryStream.ToArray();
			xeImage.InnerText = Convert.ToBase64String(aBytes);
			return xeImage;
		}
	}
}
