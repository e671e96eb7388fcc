/*
 * Shows a data model as an AddFlow diagram of object-type nodes, relation-type nodes, secondary
 * relation-type nodes and UML relation links, draws those nodes and the link labels itself, and
 * writes and reads its display settings as XML. Insert methods build a node, register it by name
 * in the lookup hashtables when the consistency mode is Constrained, add it to Nodes, fit or snap
 * it to the grid, and set Saved to false, which notifies the owning ModelChartControl; remove
 * methods take out the table entry and the node together. Work that touches many items raises
 * ChartUpdate, a nesting counter that holds AddFlow between BeginUpdate and EndUpdate until the
 * outermost caller lowers it. Switching ChartMode converts extended relation-type nodes into UML
 * links and back, carrying their bend points across. EstablishCompatibility adjusts content from
 * older versions, using the version ReadData stored and the links queued through
 * PrepareCompatibility.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing.Drawing2D;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Xml;
using Lassalle.Flow;
using RaltaDor.IceNet.Client.ChartLib.Chart;
using RaltaDor.IceNet.Client.Studio.WebProxy;
using RaltaDor.IceNet.Client.Studio.Controls.Utils;
using RaltaDor.IceNet.Client.Studio.Controls.ChartUtils;

namespace RaltaDor.IceNet.Client.Studio.Controls.ModelChart
{
	/// <summary>
	/// Modellgrafik.
	/// </summary>
	public class CModelChart : AddFlow, IChart
	{
		#region Fields

		/// <summary>
		/// Kontrollelement der View.
		/// </summary>
		ModelChartControl m_pChartControl;
		/// <summary>
		/// Mausaktion.
		/// </summary>
		ModelChartActionMode m_actionMode;
		/// <summary>
		/// Gitternetz.
		/// </summary>
		bool m_showGrid;
		/// <summary>
		/// Konsistenzmodus.
		/// </summary>
		ModelChartConsistencyMode m_consistencyMode;
		/// <summary>
		/// Angezeigte Datentypen.
		/// </summary>
		Hashtable m_htObjTypes = new Hashtable();
		/// <summary>
		/// Angezeigte Beziehungstypen.
		/// </summary>
		Hashtable m_htRelTypes = new Hashtable();
		/// <summary>
		/// Angezeigte sekundäre Beziehungstypen.
		/// </summary>
		internal Hashtable m_htRelTypeSecondary = new Hashtable();
		/// <summary>
		/// Default mit Objekttyp verbinden.
		/// </summary>
		bool m_defaultConnect = true;
		/// <summary>
		/// gespeicherter Zustand.
		/// </summary>
		bool m_saved = true;

		//	Item-Change
		//

		/// <summary>
		/// letztes Item.
		/// </summary>
		Item m_pChangedItem;
		/// <summary>
		/// letzte Änderung.
		/// </summary>
		Lassalle.Flow.Action m_changeAction;

		/// <summary>
		/// Zeichnen.
		/// </summary>
		bool m_chartUpdate;
		/// <summary>
		/// Tiefe der Zeichenaktualisierung.
		/// </summary>
		int m_chartUpdateScope;

		/// <summary>
		/// Position for the next inserted item, starting at (30, 30). Each object-type insert moves
		/// it by 10 on both axes, and each relation-type or secondary insert moves it 50 across and
		/// 30 down. So (30, 30) becomes (40, 40) after one object type, and (90, 70) after a
		/// following relation type. ConvertMode places the relation-type nodes it creates at this
		/// point.
		/// </summary>
		PointF m_sItemAppear = new PointF(30f, 30f);
		/// <summary>
		/// Breite eines Datentyp-Rechtecks.
		/// </summary>
		const double c_objBoxWidth = 80f;
		/// <summary>
		/// Höhe eines Datentyp-Rechtecks.
		/// </summary>
		const double c_objBoxHeight = 60f;
		/// <summary>
		/// Breite eines Beziehungstyp-Rechtecks.
		/// </summary>
		const double c_relBoxWidth = 100f;
		/// <summary>
		/// Höhe eines Beziehungstyp-Rechtecks.
		/// </summary>
		const double c_relBoxHeight = 60f;
		/// <summary>
		/// Distanz zwischen den Einfügungen neuer Items.
		/// </summary>
		const double c_item2itemDistance = 10f;
		/// <summary>
		/// Standardschrift.
		/// </summary>
		Font m_pFontTahoma = new Font("Tahoma", 8f);

		/// <summary>
		/// Index into Images of the icon for relation-type nodes, or -1 when none is known.
		/// Optimize takes it from the first relation-type node that has an image, and
		/// RemoveUnusedElements keeps that image and renumbers this index.
		/// </summary>
		int m_imageIndexRelTypeNode = -1;

		/// <summary>
		/// Text Höhenabstand vom Halbkreis-, bzw. Pfeilhalter.
		/// </summary>
		const double c_TextSpace= 15;
		/// <summary>
		/// Y-Distanz des Linientextes.
		/// </summary>
		const double c_DeltaLineHeight = 15f;
		/// <summary>
		///  Möglichkeiten der Verschiebung des Linientextes.
		/// </summary>
		private enum AlignmentEnum
		{
			/// <summary>
			/// Used by RenderTextToSeqment. AlignFrom and AlignTo place the cardinality labels at
			/// the two ends of a link, AlignCenterMiddle centres the name along a segment, and
			/// AlignCenterNext places it level above the end point of a segment.
			/// </summary>
			AlignCenterMiddle = 0x0,
			AlignCenterNext = 0x1,
			AlignFrom = 0x2,
			AlignTo = 0x3
		}

		/// <summary>
		///  Standardverschiebung des Linientextes.
		/// </summary>
		AlignmentEnum m_DefaultTextAlignment = AlignmentEnum.AlignCenterMiddle;

		/// <summary>
		/// Ellipse statt +/-.
		/// </summary>
		const string c_textEllipses = "...";

		/// <summary>
		/// Rahmenbreite.
		/// </summary>
		const float c_NodePaddingWidth = 3.0f;
		/// <summary>
		/// Rahmenhöhe.
		/// </summary>
		const float c_NodePaddingHeight = 3.0f;
		/// <summary>
		/// Linien der Datentyp-Rechtecke.
		/// </summary>
		Pen m_pPen;
		/// <summary>
		/// Schrift im Datentyp- bzw. Beziehungstyp-Recht.
		/// </summary>
		Brush m_pBrush;
		/// <summary>
		/// fette Schrift im Datentyp- bzw. Beziehungstyp-Recht.
		/// </summary>
		Font m_pBoldFont;
		/// <summary>
		/// abstrakte fette Schrift im Datentyp- bzw. Beziehungstyp-Recht.
		/// </summary>
		Font m_pItalicBoldFont;

		/// <summary>
		/// 15% bei Verkleinerung/Vergrößerung.
		/// </summary>
		const double c_zoomChange = 0.15;

		/// <summary>
		/// Versionsnummer.
		/// </summary>
		string m_version;

		/// <summary>
		///  Modus der Modellgrafik.
		/// </summary>
		ModelChartMode m_chartMode;

		/// <summary>
		///  Art der Namendarstellung.
		/// </summary>
		NameTextStyle m_textStyle;

		/// <summary>
		///  Symbole vor den Namen werden angezeigt.
		/// </summary>
		bool m_showImages;

		/// <summary>
		///  Attribute von Datentypen werden angezeigt.
		/// </summary>
		bool m_showAttributeDefinitions;

		/// <summary>
		///  Zuordnungsliste der Paket Farben.
		/// </summary>
		Hashtable m_htPackageColor = new Hashtable();

		#endregion Fields

		#region ctor

		/// <summary>
		/// The three user32 imports serve ObjTypeSizeToFit, which needs a device context outside
		/// painting to measure text; the handle from GetDCEx is released with ReleaseDC in a
		/// finally block.
		/// </summary>
		[DllImport("user32.dll")]
		static extern IntPtr GetDesktopWindow();

		[DllImport("user32.dll")]
		static extern IntPtr GetDCEx(IntPtr hwnd, IntPtr hrgn, uint flags);

		[DllImport("user32.dll")]
		static extern int ReleaseDC(IntPtr hwnd, IntPtr hdc);


		/// <summary>
		/// Konstruktor.
		/// </summary>
		public CModelChart(
			ModelChartControl modelChartControl
			, ModelChartActionMode actionMode
			, bool showGrid
			, ModelChartMode chartMode
			, NameTextStyle textStyle
			, bool showImages
			, bool showAttributeDefinitions)
		{
			// Appearance and event handlers are set up first, so the setters that follow work on a
			// configured AddFlow.
			StandardAppearance();

			// The control must be stored before SetShowGrid, because a visible grid snaps nodes
			// through UpdateNodeAlignment, which toggles the control's wait cursor. SetActionMode
			// reads the ActionMode property rather than its argument, so m_actionMode must also be
			// assigned before that call.
			m_pChartControl = modelChartControl;

			//	mouse action
			m_actionMode = actionMode;
			//	show grid
			m_showGrid = showGrid;
			//	name text style
			m_textStyle = textStyle;
			//	show images
			m_showImages = showImages;

			//	mode
			m_chartMode = chartMode;
			//	attribute definitions of object types
			m_showAttributeDefinitions = showAttributeDefinitions;

			//	set mouse action
			SetActionMode(m_actionMode);
			//	set grid
			SetShowGrid(m_showGrid);

			// Clears the undo history built up while configuring, so ChartGraphicsHasChanged
			// starts comparing from an empty undo stack.
			ChartResetChangeState();
		}

		#endregion ctor

		#region property

		/// <summary>
		/// Rechteckgröße der Datentyp-Knoten.
		/// </summary>
		internal SizeF ObjBoxSize
		{
			// Converts the double constants to a SizeF of 80 by 60.
			get { return new SizeF((float)c_objBoxWidth, (float)c_objBoxHeight); }
		}
		/// <summary>
		/// Rechteckgröße der Beziehungstyp-Knoten.
		/// </summary>
		internal SizeF RelBoxSize
		{
			get { return new SizeF((float)c_relBoxWidth, (float)c_relBoxHeight); }
		}
		/// <summary>
		/// Distanz zwischen den Einfügungen neuer Items.
		/// </summary>
		internal double Item2ItemDistance
		{
			get { return c_item2itemDistance; }
		}

		/// <summary>
		/// Koordinaten für neues Item.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		internal PointF ItemAppear
		{
			get { return m_sItemAppear; }
			set { m_sItemAppear = value; }
		}

		/// <summary>
		/// Anpassungsprozentsatz bei Vergrößerung/Verkleinerung.
		/// </summary>
		internal double ZoomChange
		{
			get { return c_zoomChange; }
		}

		/// <summary>
		/// Mausaktion.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		internal ModelChartActionMode ActionMode
		{
			get { return m_actionMode; }
			set
			{
				// Only a real change reaches the toolbar and the AddFlow mouse mode; assigning the
				// same mode again does nothing.
				if (m_actionMode != value)
				{
					m_actionMode = value;
					m_pChartControl.ToolBar.SetActionMode(m_actionMode);
					SetActionMode(m_actionMode);
				}
			}
		}
		/// <summary>
		/// Gitternetz.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		internal bool ShowGrid
		{
			get { return m_showGrid; }
			set
			{
				// Nothing happens when the value is unchanged; turning the grid on also snaps
				// every node to it through SetShowGrid.
				if (m_showGrid != value)
				{
					m_showGrid = value;
					SetShowGrid(m_showGrid);
				}
			}
		}
		/// <summary>
		/// Zustand.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		internal bool Saved
		{
			get { return m_saved; }
			set
			{
				if (m_saved != value)
				{
					// Setting false is ignored while the control is loading, so building a chart
					// from a file does not count as an edit. Otherwise only the change from saved
					// to unsaved raises OnContentChanged, once; further false assignments do
					// nothing.
					if ((value == false))
					{
						if (!m_pChartControl.IsLoading)
						{
							m_saved = false;
							m_pChartControl.OnContentChanged();
						}
					}
					else
					{
						m_saved = true;
					}
				}
				// Runs whenever the flag ends up true, including a false assignment dropped during
				// loading. For example, Saved = false while IsLoading leaves m_saved true and
				// clears the undo history here. A save therefore also resets the snapshot used by
				// ChartGraphicsHasChanged.
				if (m_saved)
				{
					ChartResetChangeState();
				}
			}
		}

		/// <summary>
		/// Update.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		internal bool ChartUpdate
		{
			// Reports whether drawing is currently suspended, not the nesting depth.
			get { return m_chartUpdate; }
			set
			{
				// ChartUpdate works as a nesting counter rather than a plain flag: each true
				// raises the depth and each false lowers it, never below zero.
				if (value)
				{
					++m_chartUpdateScope;
				}
				else
				{
					m_chartUpdateScope = m_chartUpdateScope > 0
						? m_chartUpdateScope - 1
						: 0;
				}

				// Only the first raise calls BeginUpdate, and only the return to depth zero calls
				// EndUpdate. Example: true, true, false leaves depth 1 with drawing still
				// suspended; the next false reaches 0 and ends the update. A false at depth 0
				// stays at 0.
				if ((m_chartUpdateScope > 0))
				{
					if ((m_chartUpdate == false))
					{
						this.BeginUpdate();
						m_chartUpdate = true;
					}
				}
				else if ((m_chartUpdate))
				{
					this.EndUpdate();
					m_chartUpdate = false;
				}
			}
		}

		/// <summary>
		/// Bildindex beim Knotenausblenden.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		internal int ImageIndexRelTypeNode
		{
			// -1 stands for no relation-type icon.
			get { return m_imageIndexRelTypeNode; }
			set
			{
				if (m_imageIndexRelTypeNode != value)
				{
					m_imageIndexRelTypeNode = value;
				}
			}
		}

		/// <summary>
		/// Altwert der automatischen Verbindung.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		internal bool DefaultConnect
		{
			// Read by InsertObjTypeAtCoordinates to decide whether ConnectObjectType runs for a
			// new object-type node.
			get { return m_defaultConnect; }
			set { if (m_defaultConnect != value) { m_defaultConnect = value; } }
		}
		/// <summary>
		/// Konsistenzmodus.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		internal ModelChartConsistencyMode ConsistencyMode
		{
			// Decides whether inserts and removals keep the name lookup tables; changing it leaves
			// existing table entries as they are.
			get { return m_consistencyMode; }
			set { m_consistencyMode = value; }
		}
		/// <summary>
		/// Liste der Datentypen.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		internal Hashtable ObjTypes
		{
			get
			{
				// The lookup tables are filled only in Constrained consistency mode, so access in any
				// other mode throws.
				if (ConsistencyMode != ModelChartConsistencyMode.Constrained)
					throw new InvalidOperationException("Item lookup not available in unconstrained mode.");
				return m_htObjTypes;
			}
			set
			{
				if (ConsistencyMode != ModelChartConsistencyMode.Constrained)
					throw new InvalidOperationException("Item lookup not available in unconstrained mode.");
				m_htObjTypes = value;
			}
		}
		/// <summary>
		/// Liste der Beziehungstypen.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		internal Hashtable RelTypes
		{
			get
			{
				if (ConsistencyMode != ModelChartConsistencyMode.Constrained)
					throw new InvalidOperationException("Item lookup not available in unconstrained mode.");
				return m_htRelTypes;
			}
			set
			{
				if (ConsistencyMode != ModelChartConsistencyMode.Constrained)
					throw new InvalidOperationException("Item lookup not available in unconstrained mode.");
				m_htRelTypes = value;
			}
		}

		/// <summary>
		/// Zuordnungsliste der Paket Farben.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		internal Hashtable PackageColors
		{
			// Keys are package names and values are Color. WriteData casts each key to string, so
			// a key of any other type fails there.
			get { return m_htPackageColor; }
			set { m_htPackageColor = value; }
		}
		/// <summary>
		/// Versionsnummer.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		internal string Version
		{
			// Holds the file version stored by ReadData, which EstablishCompatibility parses.
			get { return m_version; }
			set { if (m_version != value) { m_version = value; } }
		}

		/// <summary>
		/// Art der Darstellung.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		internal ModelChartMode ChartMode
		{
			get { return m_chartMode; }
			set
			{
				// ConvertMode runs after the field holds the new mode, because it reads
				// m_chartMode to choose the direction of conversion.
				if (m_chartMode != value)
				{
					m_chartMode = value;
					ConvertMode();
					this.Saved = false;
				}
			}
		}
		/// <summary>
		/// Art der Namendarstellung.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		internal NameTextStyle TextStyle
		{
			get { return m_textStyle; }
			set
			{
				if (m_textStyle != value)
				{
					// Refreshes the texts of every node and UML link within one ChartUpdate scope.
					m_textStyle = value;
					RefreshAppearance(RefreshItem.Texts);
					this.Saved = false;
				}
			}
		}
		/// <summary>
		/// Symbole im Kopf der Datentypen.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		internal bool ShowImages
		{
			get { return m_showImages; }
			set
			{
				if (m_showImages != value)
				{
					// RefreshAppearance skips UML links when only images are refreshed, so only
					// nodes change here.
					m_showImages = value;
					RefreshAppearance(RefreshItem.Images);
					this.Saved = false;
				}
			}
		}

		/// <summary>
		/// Attribute von Datentypen.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		internal bool ShowAttributeDefinitions
		{
			get { return m_showAttributeDefinitions; }
			set
			{
				if (m_showAttributeDefinitions != value)
				{
					// Only a repaint is requested here; node sizes are recalculated from this flag
					// when ObjTypeSizeToFit runs.
					m_showAttributeDefinitions = value;
					this.Invalidate();
					this.Saved = false;
				}
			}
		}
		#endregion property

		#region Control setup

		/// <summary>
		/// Grundeinstellung der Modellgrafik.
		/// </summary>
		void StandardAppearance()
		{
			this.AllowDrop = true;
			this.AntiAliasing = true;
			this.AutoScroll = true;
			this.AutoScrollMinSize = new System.Drawing.Size(539, 402);
			this.BackColor = System.Drawing.SystemColors.Window;
			this.PageUnit = System.Drawing.GraphicsUnit.Pixel;
			// Users cannot move link ends, draw nodes or edit labels directly. CanDrawLink starts
			// off, and SetActionMode turns it on for every mode except Empty.
			this.CanChangeDst = false;
			this.CanChangeOrg = false;
			this.CanDrawLink = false;
			this.CanDrawNode = false;
			this.CanLabelEdit = false;
			this.DefLinkProp.Font = m_pFontTahoma;
			this.DefNodeProp.FillColor = System.Drawing.Color.White;
			this.DefNodeProp.Font = m_pFontTahoma;
			this.Dock = System.Windows.Forms.DockStyle.Fill;
			this.LinkCreationMode = Lassalle.Flow.LinkCreationMode.StraightLine;
			this.Location = new System.Drawing.Point(0, 28);
			this.Name = "m_pChart";
			this.TabIndex = 1;
			this.MouseAction = Lassalle.Flow.MouseAction.SelectLink;
			// OwnerDraw sends drawing to the handlers attached below: they paint object-type and
			// secondary nodes, UML link labels, and the dashed secondary lines.
			this.OwnerDraw = true;
			this.DiagramOwnerDraw += new AddFlow.DiagramOwnerDrawEventHandler(this.Chart_DiagramOwnerDraw);
			this.LinkOwnerDraw += new AddFlow.LinkOwnerDrawEventHandler(this.Chart_LinkOwnerDraw);
			this.NodeOwnerDraw += new AddFlow.NodeOwnerDrawEventHandler(this.Chart_NodeOwnerDraw);
			// Every link a user draws passes through Chart_BeforeAddLink, which cancels AddFlow's
			// own link and lets the control create the right kind.
			this.BeforeAddLink += new AddFlow.BeforeAddLinkEventHandler(this.Chart_BeforeAddLink);
		}

		internal void RefreshAppearance(RefreshItem refreshItem)
		{
			// The whole pass runs in one update scope, so AddFlow redraws once at the end.
			ChartUpdate = true;
			foreach (Item item in this.Items)
			{
				if (item is CObjTypeNode)
				{
					((CObjTypeNode)item).RefreshAppearance(refreshItem);
				}
				else if (item is CRelTypeNode)
				{
					((CRelTypeNode)item).RefreshAppearance(refreshItem);
				}
				else if ((item is CUmlRelLink) && (refreshItem != RefreshItem.Images))
				{
					((CUmlRelLink)item).RefreshAppearance(refreshItem);
				}
			}
			ChartUpdate = false;
		}

		#endregion Control setup

		#region I/O

		/// <summary>
		/// Schreibtyp.
		/// </summary>
		public string WriteType
		{
			// Fixed type name reported through IChart for the data WriteData produces.
			get { return "ModelChart"; }
		}

		/// <summary>
		/// Schreiben.
		/// </summary>
		public void WriteData(XmlElement xeCustomData)
		{
			//	Version
			//
			XmlElement xeVsersion = xeCustomData.OwnerDocument.CreateElement("Version");
			//	Model mode
			//
			XmlElement xeMode = xeCustomData.OwnerDocument.CreateElement("Mode");
			//	text style
			//
			XmlElement xeTextStyle = xeCustomData.OwnerDocument.CreateElement("TextStyle");
			//	show images
			//
			XmlElement xeShowImages = xeCustomData.OwnerDocument.CreateElement("ShowImages");
			//	show attribute definitions
			//
			XmlElement xeShowAttributeDefinitions = xeCustomData.OwnerDocument.CreateElement("ShowAttributeDefinitions");
			// The setting elements are appended before their texts are filled. ReadData finds them
			// by name, so their order does not affect reading.
			xeCustomData.AppendChild(xeVsersion);
			xeCustomData.AppendChild(xeMode);
			xeCustomData.AppendChild(xeTextStyle);
			xeCustomData.AppendChild(xeShowImages);
			xeCustomData.AppendChild(xeShowAttributeDefinitions);
			// Writes the running control's version, not the one read from the file, so a chart
			// saved again is read back under the current version's branch.
			xeVsersion.InnerText = m_pChartControl.Version;
			// Any mode other than Uml is written as "ice.net". ReadData tests only for "UML", so
			// both values round-trip.
			xeMode.InnerText = m_chartMode == ModelChartMode.Uml
				? "UML"
				: "ice.net";
			xeTextStyle.InnerText = m_textStyle == NameTextStyle.Name
				? "Name"
				: "DisplayName";
			// bool.ToString gives "True" or "False", which bool.Parse in ReadData accepts.
			xeShowImages.InnerText = m_showImages.ToString();
			xeShowAttributeDefinitions.InnerText = m_showAttributeDefinitions.ToString();

			//	Package Info
			//
			XmlElement xePackageInfo = xeCustomData.OwnerDocument.CreateElement("PackageInfo");
			xeCustomData.AppendChild(xePackageInfo);
			// Each package colour becomes a Package element holding its name and ARGB integer; for
			// example, Color.Red is written as "-65536".
			foreach (object key in m_htPackageColor.Keys)
			{
				string XmlColorValue = null;
				WriteColorToXml((Color)m_htPackageColor[key], out XmlColorValue);
				if (XmlColorValue != null)
				{
					XmlElement xePackage = xeCustomData.OwnerDocument.CreateElement("Package");
					xePackageInfo.AppendChild(xePackage);
					xePackage.SetAttribute("name", (string)key);
					xePackage.SetAttribute("color", XmlColorValue);
				}
			}

			//	Preview
			//
			XmlElement xePreview = xeCustomData.OwnerDocument.CreateElement("Preview");
			// The Preview element is always written, but its Image child is added only when the
			// export succeeds, so a failed export leaves Preview empty.
			xeCustomData.AppendChild(xePreview);
			XmlElement xeImage = xeCustomData.OwnerDocument.CreateElement("Image");
			if (ChartImageToXml(xeImage))
			{
				xePreview.AppendChild(xeImage);
			}
		}
		/// <summary>
		/// Lesen.
		/// </summary>
		public void ReadData(XmlElement xeCustomData)
		{
			//	Version
			//
			XmlElement xeVsersion = (XmlElement)xeCustomData.SelectSingleNode("Version");
			// A file without a Version element is read as 2.1.0, the oldest format handled below.
			if (xeVsersion == null)
			{//Version 2.1.0
				m_version = "2.1.0";
			}
			else
			{
				m_version = xeVsersion.InnerText;
			}
			//	Model mode
			//
			XmlElement xeMode = (XmlElement)xeCustomData.SelectSingleNode("Mode");
			//	text style
			//
			XmlElement xeTextStyle = (XmlElement)xeCustomData.SelectSingleNode("TextStyle");
			//	show images
			//
			XmlElement xeShowImages = (XmlElement)xeCustomData.SelectSingleNode("ShowImages");
			//	show attribute definitions
			//
			XmlElement xeShowAttributeDefinitions = (XmlElement)xeCustomData.SelectSingleNode("ShowAttributeDefinitions");
			//	Package Info (min.Version 2.3.0)
			//
			XmlElement xePackageInfo = (XmlElement)xeCustomData.SelectSingleNode("PackageInfo");
			XmlNodeList xnlPackage = xePackageInfo != null
				? xePackageInfo.SelectNodes("Package")
				: null;

			// Versions are matched as exact strings; any string not listed falls to the default
			// case, which throws.
			switch (m_version)
			{
				case "2.3.6":
				case "2.3.5":
				case "2.3.4":
				case "2.3.3":
				case "2.3.2":
				case "2.3.1":
				case "2.3.0":
					// Every 2.3.x file must carry Mode, TextStyle and ShowImages; if one is
					// missing, InnerText throws a NullReferenceException.
					m_chartMode = xeMode.InnerText == "UML"
						? ModelChartMode.Uml
						: ModelChartMode.IceNet;
					m_textStyle = xeTextStyle.InnerText == "Name"
						? NameTextStyle.Name
						: NameTextStyle.DisplayName;
					m_showImages = bool.Parse(xeShowImages.InnerText);

					//	Version 2.3.5
					//
					if ((m_version == "2.3.6") || (m_version == "2.3.5"))
					{
						// Only 2.3.5 and 2.3.6 store ShowAttributeDefinitions. Versions 2.3.2 to
						// 2.3.4 force it on, and 2.3.0 and 2.3.1 keep the value given to the
						// constructor.
						m_showAttributeDefinitions = bool.Parse(xeShowAttributeDefinitions.InnerText);

						xnlPackage = xePackageInfo.SelectNodes("Package");
						foreach (XmlNode xeNodePackage in xnlPackage)
						{
							XmlElement xePackage = (XmlElement)xeNodePackage;
							Color PackageColor = default(Color);
							ReadColorFromXml(xePackage.GetAttribute("color"), out PackageColor);
							// Colours are added with Hashtable.Add, so a package name already
							// present in the table throws ArgumentException.
							m_htPackageColor.Add(xePackage.GetAttribute("name"), PackageColor);
						}
						// break leaves the switch, so the older version blocks in this case do not
						// run.
						break;
					}

					//	Version 2.3.2
					//
					if ((m_version == "2.3.4") || (m_version == "2.3.3") || (m_version == "2.3.2"))
					{
						m_showAttributeDefinitions = true;

						xnlPackage = xePackageInfo.SelectNodes("Package");
						foreach (XmlNode xeNodePackage in xnlPackage)
						{
							XmlElement xePackage = (XmlElement)xeNodePackage;
							Color PackageColor = default(Color);
							ReadColorFromXml(xePackage.GetAttribute("color"), out PackageColor);
							m_htPackageColor.Add(xePackage.GetAttribute("name"), PackageColor);
						}
						break;
					}

					//	Version 2.3.1
					//
					if (m_version == "2.3.1")
					{
						xnlPackage = xePackageInfo.SelectNodes("Package");
						foreach (XmlNode xeNodePackage in xnlPackage)
						{
							XmlElement xePackage = (XmlElement)xeNodePackage;
							Color PackageColor = default(Color);
							ReadColorFromXml(xePackage.GetAttribute("color"), out PackageColor);
							m_htPackageColor.Add(xePackage.GetAttribute("name"), PackageColor);
						}
						break;
					}

					//	Version 2.3.0
					//
					xnlPackage = xePackageInfo.SelectNodes("Package");
					foreach (XmlNode xeNodePackage in xnlPackage)
					{
						XmlElement xePackage = (XmlElement)xeNodePackage;
						Color PackageColor = default(Color);
						ReadColorFromXml(xePackage.GetAttribute("color"), out PackageColor);
						m_htPackageColor.Add(xePackage.GetAttribute("name"), PackageColor);
					}
					break;

				//	Version 2.2.0
				//
				case "2.2.0":
					// 2.2.0 files have no attribute-definition or package data, so those settings
					// keep their current values.
					m_chartMode = xeMode.InnerText == "UML"
						? ModelChartMode.Uml
						: ModelChartMode.IceNet;
					m_textStyle = xeTextStyle.InnerText == "Name"
						? NameTextStyle.Name
						: NameTextStyle.DisplayName;
					m_showImages = bool.Parse(xeShowImages.InnerText);
					break;

				//	Version 2.1.0
				//
				case "2.1.0":
					// A 2.1.0 file always displays in ice.net mode, whatever its Mode says.
					m_chartMode = ModelChartMode.IceNet;
					m_textStyle = xeTextStyle.InnerText == "Name"
						? NameTextStyle.Name
						: NameTextStyle.DisplayName;
					m_showImages = bool.Parse(xeShowImages.InnerText);
					break;

				//	Version
				//
				default:
					// System.Version compares component by component: with control 2.3.6, data
					// 2.4.0 is reported as newer and data 2.0.5 as unknown. A string that Version
					// cannot parse throws from its constructor before either message. m_version
					// keeps the rejected value.
					Version vChart = new Version(m_pChartControl.Version);
					Version vData = new Version(m_version);
					if (vChart < vData)
						throw new Exception(string.Format(m_pChartControl.l10n("ErrorMsg.ChartNewerVersion"), "\n", m_version, m_pChartControl.Version));
					else
						throw new Exception(string.Format(m_pChartControl.l10n("ErrorMsg.ChartUnknownVersion"), m_version));
			}
		}

		#endregion I/O

		#region Control Action

		/// <summary>
		/// Grafik leeren.
		/// </summary>
		internal void UserActionClearChart()
		{
			try
			{
				// Nodes are cleared inside an update scope, so the diagram redraws once. The
				// lookup tables are cleared in every consistency mode, so no names of removed
				// nodes remain.
				ChartUpdate = true;
				this.Nodes.Clear();
				ChartUpdate = false;
				m_htObjTypes.Clear();
				m_htRelTypes.Clear();
				m_htRelTypeSecondary.Clear();
				this.Saved = false;
			}
			catch (Exception ex)
			{
				// Errors are reported through the control instead of being thrown to the caller.
				m_pChartControl.manageException("ErrorMsg.CannotClearChart", ex);
			}
		}

		/// <summary>
		/// einzelnen Datentyp entfernen.
		/// </summary>
		internal void UserActionRemoveObjType(CObjTypeNode pNode)
		{
			try
			{
				RemoveObjType(pNode);
			}
			catch (Exception ex)
			{
				m_pChartControl.manageException("ErrorMsg.CannotRemoveItem", ex);
			}
		}
		/// <summary>
		/// mehrere Datentypen entfernen.
		/// </summary>
		internal void UserActionRemoveObjTypes(CObjTypeNode[] aNodes)
		{
			try
			{
				// One update scope covers the batch. An exception stops the loop at the failing
				// node, and the nodes before it stay removed.
				ChartUpdate = true;
				foreach (CObjTypeNode pNode in aNodes)
				{
					RemoveObjType(pNode);
				}
				ChartUpdate = false;
			}
			catch (Exception ex)
			{
				m_pChartControl.manageException("ErrorMsg.CannotRemoveItems", ex);
			}
		}
		/// <summary>
		/// einzelnen Beziehungstyp entfernen.
		/// </summary>
		internal void UserActionRemoveRelType(CRelTypeNode pNode)
		{
			try
			{
				RemoveRelType(pNode);
			}
			catch (Exception ex)
			{
				m_pChartControl.manageException("ErrorMsg.CannotRemoveItem", ex);
			}
		}
		/// <summary>
		/// mehrere Beziehungstypen entfernen.
		/// </summary>
		internal void UserActionRemoveRelTypes(CRelTypeNode[] aNodes)
		{
			try
			{
				// Removal stops at the first failure; relation types before it stay removed.
				foreach (CRelTypeNode pNode in aNodes)
				{
					RemoveRelType(pNode);
				}
			}
			catch (Exception ex)
			{
				m_pChartControl.manageException("ErrorMsg.CannotRemoveRelTypes", ex);
			}
		}

		/// <summary>
		/// mehrere sekundäre Beziehungstypen entfernen.
		/// </summary>
		internal void UserActionRemoveRelTypesSecondary(CRelTypeSecondaryNode[] aNodes)
		{
			try
			{
				foreach (CRelTypeSecondaryNode pNode in aNodes)
				{
					RemoveRelTypeSecondary(pNode);
				}
			}
			catch (Exception ex)
			{
				m_pChartControl.manageException("ErrorMsg.CannotRemoveRelTypes", ex);
			}
		}

		/// <summary>
		/// Anzahl selektierter Knoten.
		/// </summary>
		internal int SelectedNodeCount
		{
			get
			{
				// Counts only nodes among the selected items; links and a pointed item that is not
				// selected are not counted.
				int nCount = 0;
				foreach (Item item in this.SelectedItems)
				{
					if (item is Node)
						nCount++;
				}
				return nCount;
			}
		}

		#endregion Control Action

		#region internal Helper Methods

		/// <summary>
		/// Datentyp-Knoten auflisten.
		/// </summary>
		internal CObjTypeNode[] GetObjTypeNodes()
		{
			// Nodes.Count is an upper bound for the capacity, since other node kinds are filtered
			// out.
			List<CObjTypeNode> lNode = new List<CObjTypeNode>(this.Nodes.Count);
			foreach (Node node in this.Nodes)
			{
				if (node is CObjTypeNode)
					lNode.Add((CObjTypeNode)node);
			}

			return lNode.ToArray();
		}
		/// <summary>
		/// Beziehungstyp-Knoten auflisten.
		/// </summary>
		internal CRelTypeNode[] GetRelTypeNodes()
		{
			List<CRelTypeNode> lNode = new List<CRelTypeNode>(this.Nodes.Count);
			foreach (Node node in this.Nodes)
			{
				if (node is CRelTypeNode)
					lNode.Add((CRelTypeNode)node);
			}

			return lNode.ToArray();
		}
		/// <summary>
		/// UML-Beziehung auflisten.
		/// </summary>
		internal CUmlRelLink[] GetUmlRelLinks()
		{
			// UML links are collected through the OutLinks of object-type nodes, so each is found
			// once, at its origin. A UML link whose origin is not an object-type node is not
			// returned.
			List<CUmlRelLink> lLink = new List<CUmlRelLink>();
			foreach (Node node in this.Nodes)
			{
				if (node is CObjTypeNode)
				{
					foreach (Link link in node.OutLinks)
					{
						if (link is CUmlRelLink)
							lLink.Add((CUmlRelLink)link);
					}
				}
			}

			return lLink.ToArray();
		}

		/// <summary>
		/// sekundäre Beziehungstyp-Knoten auflisten.
		/// </summary>
		internal CRelTypeSecondaryNode[] GetRelTypeSecondaryNodes()
		{
			List<CRelTypeSecondaryNode> lNode = new List<CRelTypeSecondaryNode>();
			foreach (Node node in this.Nodes)
			{
				if (node is CRelTypeSecondaryNode)
					lNode.Add((CRelTypeSecondaryNode)node);
			}

			return lNode.ToArray();
		}

		/// <summary>
		/// UML-Beziehungsname.
		/// </summary>
		internal CUmlRelLink GetUmlRelLinkByName(string name)
		{
			// Linear search by Name that returns the first match, or null when none matches.
			CUmlRelLink[] aUmlRelLink = GetUmlRelLinks();
			foreach (CUmlRelLink pLink in aUmlRelLink)
			{
				if (pLink.Name == name)
					return pLink;
			}
			return null;
		}

		/// <summary>
		/// sekundärer Beziehungstyp-Knoten - Knotenname.
		/// </summary>
		internal CRelTypeSecondaryNode GetRelTypeSecondaryNodeByName(string name)
		{
			// Same first-match search by Name, over the secondary nodes.
			CRelTypeSecondaryNode[] aRelTypeSecondaryNode = GetRelTypeSecondaryNodes();
			foreach (CRelTypeSecondaryNode pNode in aRelTypeSecondaryNode)
			{
				if (pNode.Name == name)
					return pNode;
			}
			return null;
		}

		/// <summary>
		/// 'x..y'-Kardinalitötstext mit Linie in UML-Modus.
		/// </summary>
		internal string GetLinkTextFromCardinality(CUmlRelLink pLink, Cardinality cardinality, string RoleDesc)
		{
			// The text depends only on the cardinality: N1 yields null, so that end gets no label,
			// and any other value yields MapCardinality's display text.
			if (cardinality != Cardinality.N1)
				return MapCardinality.GetDisplayValueFromCardinality(cardinality);

			return null;
		}
		/// <summary>
		/// 'x..y'-Kardinalitötstext mit Linie in ice.net-Modus.
		/// </summary>
		internal string GetLinkTextFromCardinality(CRelTypeNode pNode, Cardinality cardinality, string RoleDesc)
		{
			string linkText = null;
			// Non-N1 with an empty role gives the display value alone, and non-N1 with role "r"
			// gives "[" + value + "] r". N1 with a role gives just the role, and N1 with an empty
			// role gives null.
			if (cardinality != Cardinality.N1)
			{
				if (RoleDesc == string.Empty)
					linkText = MapCardinality.GetDisplayValueFromCardinality(cardinality);
				else
					linkText = "[" + MapCardinality.GetDisplayValueFromCardinality(cardinality) + "] " + RoleDesc;
			}
			else if (RoleDesc != string.Empty)
				linkText = RoleDesc;
			return linkText;
		}

		/// <summary>
		/// einer der Datentypen wird angezeigt.
		/// </summary>
		internal bool ContainsOneObjTypeOf(string[] aObjectName)
		{
			// Returns true at the first name already shown; an empty array returns false.
			if (ConsistencyMode != ModelChartConsistencyMode.Constrained)
				throw new InvalidOperationException("Item lookup not available in unconstrained mode.");
			foreach (string ObjectName in aObjectName)
				if (m_htObjTypes.Contains(ObjectName))
					return true;

			return false;
		}
		/// <summary>
		/// der Datentyptyp 'pObj' ist bereits im Beziehungstypknoten 'pRel' als Ursprung.
		/// </summary>
		internal bool HasObj2RelLink(CObjTypeNode pObj, CRelTypeNode pRel)
		{
			// Matches by Name rather than by reference, so a different node with the same name
			// also counts as already linked.
			foreach (CObjTypeNode pNode in pRel.ObjTypesFrom)
			{
				if (pNode.Name == pObj.Name)
					return true;
			}

			return false;
		}
		/// <summary>
		/// der Datentyptyp 'pObj' ist bereits im Beziehungstypknoten 'pRel' als Ziel.
		/// </summary>
		internal bool HasRel2ObjLink(CRelTypeNode pRel, CObjTypeNode pObj)
		{
			foreach (CObjTypeNode pNode in pRel.ObjTypesTo)
			{
				if (pNode.Name == pObj.Name)
					return true;
			}

			return false;
		}
		/// <summary>
		/// der Datentyptyp 'pSuperType' ist bereits im Datentypknoten 'pSubType'als Vererbung.
		/// </summary>
		internal bool HasInheritanceLink(CObjTypeNode pSubType, CObjTypeNode pSuperType)
		{
			// A super type appears as the origin of a CInheritanceLink among the sub type's
			// incoming links; other link kinds and origins that are not object types are skipped.
			foreach (Link pLink in pSubType.InLinks)
			{
				if ((pLink is CInheritanceLink) && (pLink.Org is CObjTypeNode) && ((CObjTypeNode)pLink.Org).Name == pSuperType.Name)
					return true;
			}

			return false;
		}

		#endregion internal Helper Methods

		#region private Helper Methods

		/// <summary>
		/// letzte oder neueste Änderung.
		/// </summary>
		Item ChangedItem
		{
			get { return m_pChangedItem; }
			set { m_pChangedItem = value; }
		}
		/// <summary>
		/// letzte oder neueste Änderung.
		/// </summary>
		Lassalle.Flow.Action ChangeAction
		{
			get { return m_changeAction; }
			set { m_changeAction = value; }
		}
		/// <summary>
		/// die bisherige Änderungen des Diagramms werden annuliert.
		/// </summary>
		void ChartResetChangeState()
		{
			// Application.DoEvents handles pending window messages first, so other event handlers
			// can run inside this call before the undo history is cleared.
			Application.DoEvents();
			this.ResetUndoRedo();
			// Sets the snapshot to match an empty undo stack: no item and NoAction.
			m_pChangedItem = null;
			m_changeAction = Lassalle.Flow.Action.NoAction;
		}
		/// <summary>
		/// Modellgrafik ist in den gesicherten Wert geändert.
		/// </summary>
		internal bool ChartGraphicsHasChanged()
		{
			// Compares the snapshot with AddFlow's current undo entry. Right after a reset both
			// sides are empty, so only a new undoable action makes them differ.
			bool hasChanged = (m_pChangedItem != this.UndoItem) || (m_changeAction != this.UndoCode);
			if (hasChanged)
			{
				this.Saved = false;
				this.Invalidate();
			}
			// The history is reset in both outcomes, so each call reports only the changes since
			// the previous call.
			this.ChartResetChangeState();
			return hasChanged;
		}

		internal bool LayoutOptimize()
		{
			try
			{
				ChartUpdate = true;
				foreach (CUmlRelLink pLink in GetUmlRelLinks())
				{
					// Only UML links from a type to itself are touched. Their inner bend points
					// have negative coordinates raised to 0, so (-12, 5) becomes (0, 5); the two
					// end points stay as they are.
					if (pLink.ObjectTypeFrom == pLink.ObjectTypeTo)
					{
						for (int cnt = 1; cnt < pLink.Points.Count - 1; cnt++)
						{
							pLink.Points[cnt] = new PointF(Math.Max(0f, pLink.Points[cnt].X), Math.Max(0f, pLink.Points[cnt].Y));
						}
					}
				}
				// The chart is marked unsaved and true is returned even when no point moved. Any
				// exception returns false, and the finally block closes the update scope in both
				// cases.
				this.Saved = false;
				return true;
			}
			catch { }
			finally { ChartUpdate = false; }
			return false;
		}

		/// <summary>
		/// Anordnung des ausgewählten Items.
		/// </summary>
		internal void UserActionOrder(ItemZOrder zOrder)
		{
			List<Item> itemToZOrder = new List<Item>(base.SelectedItems.Count + 1);
			foreach (Item item in base.SelectedItems)
			{
				itemToZOrder.Add(item);
			}
			// The item under the mouse joins the list; if it is also selected, its order is simply
			// set twice.
			if (base.PointedItem != null)
			{
				itemToZOrder.Add(base.PointedItem);
			}
			foreach (Item item in itemToZOrder)
			{
				switch (zOrder)
				{
					case ItemZOrder.Front:
						// Front sets an item's ZOrder to the highest index, Items.Count - 1, and
						// Back sets it to 0; other ItemZOrder values change nothing.
						item.ZOrder = base.Items.Count - 1;
						break;
					case ItemZOrder.Back:
						item.ZOrder = 0;
						break;
				}
			}
		}
		/// <summary>
		/// ausgewählte Items ausrichten.
		/// </summary>
		internal void UserActionAlign(ChartAlignment alignment)
		{
			try
			{
				m_pChartControl.ShowWaitCursor = true;
				ChartUpdate = true;

				// Only selected nodes are aligned; selected links are ignored.
				List<Node> nodesToAlign = new List<Node>(base.SelectedItems.Count);
				foreach (Item item in base.SelectedItems)
				{
					if (item is Node)
					{
						nodesToAlign.Add((Node)item);
					}
				}

				new CAlignmentHelper(nodesToAlign.ToArray()).Align(alignment);
				this.Saved = false;
			}
			catch (System.Exception ex)
			{
				m_pChartControl.manageException(m_pChartControl.l10n("ErrorMsg.CannotAlignElements"), ex);
			}
			finally
			{
				// The finally block always closes the update scope and resets the wait cursor,
				// including after a reported error.
				ChartUpdate = false;
				m_pChartControl.ShowWaitCursor = false;
			}
		}
		/// <summary>
		/// Größe der ausgewählten Items anpassen.
		/// </summary>
		internal void UserActionResize(Controls.ChartUtils.ChartResize resize)
		{
			try
			{
				m_pChartControl.ShowWaitCursor = true;
				ChartUpdate = true;

				// As with alignment, only selected nodes are resized.
				List<Node> nodesToAlign = new List<Node>(base.SelectedItems.Count);
				foreach (Item item in base.SelectedItems)
				{
					if (item is Node)
					{
						nodesToAlign.Add((Node)item);
					}
				}

				new CResizeHelper(nodesToAlign.ToArray()).Resize(resize);
				this.Saved = false;
			}
			catch (System.Exception ex)
			{
				m_pChartControl.manageException(m_pChartControl.l10n("ErrorMsg.CannotResizeElements"), ex);
			}
			finally
			{
				ChartUpdate = false;
				m_pChartControl.ShowWaitCursor = false;
			}
		}

		/// <summary>
		/// Graph mit dem aus Koordinaten kommenden neuen Datentypen-Knoten zeichnen.
		/// </summary>
		internal CObjTypeNode InsertObjTypeAtCoordinates(
			string id
			, string name
			, string displayName
			, string description
			, bool isAbstract
			, int hiddenImageIndex
			, string[] aAttributeDefinitionName
			, string[] aAttributeDefinitionDisplayName
			, AttrStorageType[] aAttributeDefinitionStorageType
			, PointF sPointF)
		{
			try
			{
				// A name already in the object-type table is rejected with a localized error, and
				// the method returns null.
				if (!m_htObjTypes.Contains(name))
				{
					ChartUpdate = true;

					CObjTypeNode pNewObjTypeNode = new CObjTypeNode(
						m_pChartControl
						, id
						, name
						, displayName
						, description
						, isAbstract
						, hiddenImageIndex
						, aAttributeDefinitionName
						, aAttributeDefinitionDisplayName
						, aAttributeDefinitionStorageType);
					// Unlike relation types, the given location is not clamped to non-negative
					// values.
					pNewObjTypeNode.Location = sPointF;
					if (ConsistencyMode == ModelChartConsistencyMode.Constrained)
						m_htObjTypes.Add(name, pNewObjTypeNode);
					this.Nodes.Add(pNewObjTypeNode);
					// Sizing runs after the node is in Nodes. It fits the box to the title and
					// attributes, then snaps it to the grid when one is drawn.
					ObjTypeSizeToFit(pNewObjTypeNode);
					if (m_defaultConnect)
					{//im set
						m_pChartControl.ConnectObjectType(pNewObjTypeNode);
					}

					// Moves the suggested insert point by 10 on both axes, so the next item does
					// not cover this one.
					m_sItemAppear.X += (float)c_item2itemDistance;
					m_sItemAppear.Y += (float)c_item2itemDistance;
					this.Saved = false;

					return pNewObjTypeNode;
				}
				else
				{
					m_pChartControl.manageError(m_pChartControl.l10n("ErrorMsg.CannotDisplayItem"), string.Format(m_pChartControl.l10n("ErrorMsg.ObjTypeAlreadyShown"), name));
				}
			}
			catch (ServiceErrorException ex)
			{
				// Service errors and all other exceptions are reported the same way, and null is
				// returned.
				m_pChartControl.manageException(m_pChartControl.l10n("ErrorMsg.CannotDisplayItem"), ex);
			}
			catch (System.Exception ex)
			{
				m_pChartControl.manageException(m_pChartControl.l10n("ErrorMsg.CannotDisplayItem"), ex);
			}
			finally
			{
				ChartUpdate = false;
			}

			return null;
		}
		/// <summary>
		/// Graph mit dem aus Koordinaten kommenden neuen Beziehungstypen-Knoten zeichnen.
		/// </summary>
		internal CRelTypeNode InsertRelTypeAtCoordinates(
			string id
			, string name
			, string displayName
			, string description
			, string[] aObjTypeFromName
			, string[] aObjTypeToName
			, Cardinality cardinalityFrom
			, Cardinality cardinalityTo
			, string roleDescFrom
			, string roleDescTo
			, int hiddenImageIndex
			, bool isExtended
			, float x
			, float y)
		{
			try
			{
				if (!m_htRelTypes.Contains(name))
				{
					CRelTypeNode pNewRelTypeNode = new CRelTypeNode(
						m_pChartControl
						, id
						, name
						, displayName
						, description
						, cardinalityFrom
						, cardinalityTo
						, roleDescFrom
						, roleDescTo
						, hiddenImageIndex
						, isExtended);
					// Negative coordinates are clamped to 0, so (-20, 35) becomes (0, 35).
					pNewRelTypeNode.Location = new PointF(Math.Max(0, x), Math.Max(0, y));
					if (ConsistencyMode == ModelChartConsistencyMode.Constrained)
						m_htRelTypes.Add(name, pNewRelTypeNode);
					this.Nodes.Add(pNewRelTypeNode);
					UpdateNodeAlignment(pNewRelTypeNode);

					// The control draws the from and to links, looking up the object types by
					// name.
					m_pChartControl.ConnectRelType(pNewRelTypeNode, aObjTypeFromName, aObjTypeToName);

					// Moves the insert point 50 across and 30 down.
					m_sItemAppear.X += (float)c_item2itemDistance * 5f;
					m_sItemAppear.Y += (float)c_item2itemDistance * 3f;
					this.Saved = false;
					return pNewRelTypeNode;
				}
				else
				{
					m_pChartControl.manageError(m_pChartControl.l10n("ErrorMsg.CannotDisplayItem"), string.Format(m_pChartControl.l10n("ErrorMsg.RelTypeAlreadyShown"), name));
				}
			}
			catch (ServiceErrorException ex)
			{
				m_pChartControl.manageException(m_pChartControl.l10n("ErrorMsg.CannotDisplayItem"), ex);
			}
			catch (System.Exception ex)
			{
				m_pChartControl.manageException(m_pChartControl.l10n("ErrorMsg.CannotDisplayItem"), ex);
			}

			return null;
		}
		/// <summary>
		/// Graph mit dem aus Koordinaten kommenden neuen sekundären Beziehungstypen-Knoten
		/// zeichnen.
		/// </summary>
		internal CRelTypeSecondaryNode InsertRelTypeSecondaryAtCoordinates(
			string id
			, string name
			, string displayName
			, string description
			, string[] aAttributeDefinitionName
			, string[] aAttributeDefinitionDisplayName
			, AttrStorageType[] aAttributeDefinitionStorageType
			, float x
			, float y)
		{
			try
			{
				// Duplicates are detected by name in the secondary table.
				if (!m_htRelTypeSecondary.Contains(name))
				{
					CRelTypeSecondaryNode pNewRelTypeNode = new CRelTypeSecondaryNode(
						m_pChartControl
						, id
						, name
						, displayName
						, description
						, aAttributeDefinitionName
						, aAttributeDefinitionDisplayName
						, aAttributeDefinitionStorageType);
					pNewRelTypeNode.Location = new PointF(Math.Max(0, x), Math.Max(0, y));
					if (ConsistencyMode == ModelChartConsistencyMode.Constrained)
						m_htRelTypeSecondary.Add(name, pNewRelTypeNode);
					this.Nodes.Add(pNewRelTypeNode);
					// No links are created here. Chart_DiagramOwnerDraw draws the dashed lines to
					// the matching relation, by name, each time the diagram paints.
					UpdateNodeAlignment(pNewRelTypeNode);

					m_sItemAppear.X += (float)c_item2itemDistance * 5f;
					m_sItemAppear.Y += (float)c_item2itemDistance * 3f;
					this.Saved = false;
					return pNewRelTypeNode;
				}
				else
				{
					m_pChartControl.manageError(m_pChartControl.l10n("ErrorMsg.CannotDisplayItem"), string.Format(m_pChartControl.l10n("ErrorMsg.RelTypeAlreadyShown"), name));
				}
			}
			catch (ServiceErrorException ex)
			{
				m_pChartControl.manageException(m_pChartControl.l10n("ErrorMsg.CannotDisplayItem"), ex);
			}
			catch (System.Exception ex)
			{
				m_pChartControl.manageException(m_pChartControl.l10n("ErrorMsg.CannotDisplayItem"), ex);
			}

			return null;
		}

		internal void UpdateNodeAlignment()
		{
			m_pChartControl.ShowWaitCursor = true;
			ChartUpdate = true;
			// Snapping happens only when a grid exists and is drawn; the wait cursor and update
			// scope wrap the whole pass.
			if ((this.Grid != Grid.None) && (this.Grid.Draw))
			{
				foreach (Node pNode in this.Nodes)
					AlignNodeToGrid(pNode);
			}
			ChartUpdate = false;
			m_pChartControl.ShowWaitCursor = false;
		}
		internal void UpdateNodeAlignment(Node pNode)
		{
			// Single-node form, used after inserts and sizing.
			if ((this.Grid != Grid.None) && (this.Grid.Draw))
				AlignNodeToGrid(pNode);
		}

		/// <summary>
		/// alle Items auswählen.
		/// </summary>
		internal void SelectAll()
		{
			// Selects every item, links included.
			foreach (object item in this.Items)
				((Item)item).Selected = true;
		}
		/// <summary>
		/// ausgewählte Items entfernen.
		/// </summary>
		internal void RemoveSelected()
		{
			List<CObjTypeNode> lObjTypeNode = new List<CObjTypeNode>();
			List<CRelTypeNode> lRelTypeNode = new List<CRelTypeNode>();
			List<CRelTypeSecondaryNode> lRelTypeSecondaryNode = new List<CRelTypeSecondaryNode>();
			List<Link> lLink = new List<Link>();
			// Selected items are sorted into object types, relation types, secondary nodes and
			// other links; inheritance links are never removed through this path.
			foreach (Item item in this.SelectedItems)
			{
				if (item is Node)
				{
					if (item is CObjTypeNode)
						lObjTypeNode.Add((CObjTypeNode)item);
					else if (item is CRelTypeNode)
						lRelTypeNode.Add((CRelTypeNode)item);
					else if (item is CRelTypeSecondaryNode)
						lRelTypeSecondaryNode.Add((CRelTypeSecondaryNode)item);
				}
				else
				{
					if (!(item is CInheritanceLink))
						lLink.Add((Link)item);
				}
			}
			// The pointed item is added too when it is not already selected, so the item under the
			// mouse is removed along with the selection.
			if ((this.PointedItem != null) && !base.SelectedItems.Contains(this.PointedItem))
			{
				if (PointedItem is Node)
				{
					if (this.PointedItem is CObjTypeNode)
						lObjTypeNode.Add((CObjTypeNode)this.PointedItem);
					else if (this.PointedItem is CRelTypeNode)
						lRelTypeNode.Add((CRelTypeNode)this.PointedItem);
					else if (this.PointedItem is CRelTypeSecondaryNode)
						lRelTypeSecondaryNode.Add((CRelTypeSecondaryNode)this.PointedItem);
				}
				else if (!(this.PointedItem is CInheritanceLink))
				{
					lLink.Add((Link)this.PointedItem);
				}
			}

			// Links are removed first, then the node kinds, all inside one update scope.
			ChartUpdate = true;

			lLink.ForEach(delegate(Link pLink) { pLink.Remove(); });
			UserActionRemoveObjTypes(lObjTypeNode.ToArray());
			UserActionRemoveRelTypes(lRelTypeNode.ToArray());
			UserActionRemoveRelTypesSecondary(lRelTypeSecondaryNode.ToArray());

			ChartUpdate = false;
		}

		/// <summary>
		/// 'ice.net'-Modus mit 'Datentyp-Knoten-' und 'n:m'-Linien und 'UML'-Modus desselben
		/// Content austauschen.
		/// </summary>
		internal void ConvertMode()
		{
			// An empty chart has nothing to convert.
			if (this.Nodes.Count <= 0)
				return;

			m_pChartControl.ShowWaitCursor = true;
			ChartUpdate = true;

			if (m_chartMode == ModelChartMode.Uml)
			{
				List<CRelTypeNode> lRelTypeNode = new List<CRelTypeNode>(this.Nodes.Count);
				//	Beziehungstyp-Knoten-'IsExtended'=true wird zu n:m-Beziehungslinie
				//
				foreach (Node node in this.Nodes)
				{
					// Only extended relation-type nodes with exactly one incoming and one outgoing
					// link become UML links; every other relation-type node stays a node.
					if (node is CRelTypeNode)
						if (node.OutLinks.Count == 1)
							if (node.InLinks.Count == 1)
							{
								CRelTypeNode pRelTypeNode = (CRelTypeNode)node;
								if (pRelTypeNode.IsExtended)//	erweiterter Beziehungstyp
									lRelTypeNode.Add(pRelTypeNode);
							}
				}
				// Candidates are collected before conversion, so Nodes is not changed while it is
				// being enumerated.
				for (int i = 0; i < lRelTypeNode.Count; i++)
				{//für jeden Knoten
					CUmlRelLink pNewLink = m_pChartControl.InsertUmlRelLink(
						lRelTypeNode[i].Id
						, lRelTypeNode[i].Name
						, lRelTypeNode[i].DisplayName
						, lRelTypeNode[i].Description
						, m_pChartControl.GetObjectTypeNames(lRelTypeNode[i].ObjTypesFrom)
						, m_pChartControl.GetObjectTypeNames(lRelTypeNode[i].ObjTypesTo)
						, lRelTypeNode[i].CardinalityFrom
						, lRelTypeNode[i].CardinalityTo
						, lRelTypeNode[i].RoleDescriptionFrom
						, lRelTypeNode[i].RoleDescriptionTo);

					// Copies the node's bend points into the new link and removes the node.
					UmlRelLinkAdjust2RelTypeNode(lRelTypeNode[i], pNewLink);
				}
			}
			else//	Datentyp-Knoten und Beziehungstyp-Knoten existieren nur in ice.net-Modus 'n:m'(Linien verschwinden)
			{
				List<CUmlRelLink> lUmlRelLink = new List<CUmlRelLink>();
				foreach (Node node in this.Nodes)
				{
					if (node is CObjTypeNode)
						foreach (Link link in node.OutLinks)
						{
							if (link is CUmlRelLink)
								lUmlRelLink.Add((CUmlRelLink)link);
						}
				}
				// Each UML link that starts at an object-type node is replaced by an extended
				// relation-type node, and the insert point moves on for each one.
				// RelTypeNodeAdjust2UmlRelLink then moves the node onto the link's middle and
				// removes the link.
				for (int i = 0; i < lUmlRelLink.Count; i++)
				{
					CRelTypeNode pNewNode = InsertRelTypeAtCoordinates(
						lUmlRelLink[i].Id
						, lUmlRelLink[i].Name
						, lUmlRelLink[i].DisplayName
						, lUmlRelLink[i].Description
						, new string[] { lUmlRelLink[i].ObjectTypeFrom.Name }
						, new string[] { lUmlRelLink[i].ObjectTypeTo.Name }
						, lUmlRelLink[i].CardinalityFrom
						, lUmlRelLink[i].CardinalityTo
						, lUmlRelLink[i].RoleDescriptionFrom
						, lUmlRelLink[i].RoleDescriptionTo
						, m_pChartControl.GetImageIndex(CRelTypeNode.ImageId)
						, true
						, m_sItemAppear.X
						, m_sItemAppear.Y);

					RelTypeNodeAdjust2UmlRelLink(lUmlRelLink[i], pNewNode);
				}
			}

			ChartUpdate = false;
			m_pChartControl.ShowWaitCursor = false;
		}

		/// <summary>
		/// Link an den Beziehungstyp-Knoten anpassen.
		/// </summary>
		internal void UmlRelLinkAdjust2RelTypeNode(CRelTypeNode pRelTypeNode, CUmlRelLink pUmlRelLink)
		{
			if ((pRelTypeNode == null) || (pUmlRelLink == null))
				return;

			//	Linien-Punkte und Beziehungstyp-Knoten
			//
			ArrayList alPoints = new ArrayList(pRelTypeNode.InLinks[0].Points.Count + pRelTypeNode.OutLinks[0].Points.Count - 1);
			foreach (PointF point in pRelTypeNode.InLinks[0].Points)
			{
				alPoints.Add(point);
				PointF sTemp = (PointF)alPoints[alPoints.Count - 1];
				sTemp.X = Math.Max(0f, sTemp.X);
				sTemp.Y = Math.Max(0f, sTemp.Y);
				alPoints[alPoints.Count - 1] = sTemp;
			}
			alPoints.RemoveAt(alPoints.Count - 1);//Knoten-Koordinaten
			foreach (PointF point in pRelTypeNode.OutLinks[0].Points)
			{
				alPoints.Add(point);
				PointF sTemp2 = (PointF)alPoints[alPoints.Count - 1];
				sTemp2.X = Math.Max(0f, sTemp2.X);
				sTemp2.Y = Math.Max(0f, sTemp2.Y);
				alPoints[alPoints.Count - 1] = sTemp2;
			}
			// The first outgoing point is replaced by the node centre. Example: incoming [A, B,
			// N1] and outgoing [N2, C] give [A, B, N2, C], then [A, B, M, C], where M is the
			// centre.
			alPoints[alPoints.Count - pRelTypeNode.OutLinks[0].Points.Count] = new PointF(Math.Max(0f, pRelTypeNode.Location.X + pRelTypeNode.Size.Width / 2f)
				, Math.Max(0f, pRelTypeNode.Location.Y + pRelTypeNode.Size.Height / 2f));//Knoten-Koordinaten

			//	selbe Datentypen - Beziehung
			//
			if ((pUmlRelLink.ObjectTypeFrom.Name == pUmlRelLink.ObjectTypeTo.Name) && alPoints.Count >= 3)
			{
				pUmlRelLink.Points[1] = (PointF)alPoints[1];
				alPoints.RemoveAt(1);
				if (alPoints.Count >= 3)
				{
					pUmlRelLink.Points[2] = (PointF)alPoints[1];
					alPoints.RemoveAt(1);
				}
			}

			// The path's two ends are dropped and the rest is appended, so for [A, B, M, C] the
			// bends B and M are added to the link.
			alPoints.RemoveAt(0);
			alPoints.RemoveAt(alPoints.Count - 1);
			foreach (object point in alPoints)
				pUmlRelLink.Points.Add((PointF)point);

			// Once the points are in, the link is optimized and the relation-type node is removed.
			pUmlRelLink.Optimize();
			pRelTypeNode.Remove();
			this.Saved = false;
		}
		/// <summary>
		/// Mittelpunkt des Beziehungstyp-Knotens durch den Linie fahren lassen.
		/// </summary>
		internal void RelTypeNodeAdjust2UmlRelLink(CUmlRelLink pUmlRelLink, CRelTypeNode pRelTypeNode)
		{
			if ((pUmlRelLink == null) || (pRelTypeNode == null))
				return;

			// Splits the link's inner points into a half for the new node's incoming link and a
			// half for its outgoing link.
			float fHalfCount = (((float)(pUmlRelLink.Points.Count - 1)) / 2);
			int HalfCount = (int)fHalfCount;
			//	'n' - Knoten
			//
			ArrayList alFrom = new ArrayList(HalfCount);
			//	'm' - Knoten
			//
			ArrayList alTo = new ArrayList(pUmlRelLink.Points.Count - HalfCount);
			int i = 1;
			for (; i <= HalfCount; i++)
			{
				alFrom.Add(pUmlRelLink.Points[i]);
				PointF sTemp = (PointF)alFrom[alFrom.Count - 1];
				sTemp.X = Math.Max(0f, sTemp.X);
				sTemp.Y = Math.Max(0f, sTemp.Y);
				alFrom[alFrom.Count - 1] = sTemp;
			}
			PointF normalPointLocation;
			PointF normalPoint;
			// With an even point count, the node is centred on the midpoint of the two central
			// points. With an odd count, it is centred on the central point, which is then dropped
			// from the incoming half. Examples: 4 points give incoming [P1], a centre between P1
			// and P2, and outgoing [P2]; 5 points give incoming [P1], a centre on P2, and outgoing
			// [P3]; 2 points give no bends. The offsets 50 and 30 are half of the 100 by 60
			// relation box.
			if (fHalfCount != HalfCount)
			{
				normalPointLocation = new PointF((pUmlRelLink.Points[HalfCount].X + pUmlRelLink.Points[HalfCount + 1].X) / 2
					, (pUmlRelLink.Points[HalfCount].Y + pUmlRelLink.Points[HalfCount + 1].Y) / 2);
				normalPoint = new PointF(Math.Max(0f, normalPointLocation.X - 50f)
					, Math.Max(0f, normalPointLocation.Y - 30f));
			}
			else
			{
				normalPointLocation = new PointF(0f
					, 0f);
				normalPoint = new PointF(Math.Max(0f, pUmlRelLink.Points[HalfCount].X - 50f)
					, Math.Max(0f, pUmlRelLink.Points[HalfCount].Y - 30f));
				alFrom.RemoveAt(HalfCount - 1);
			}
			i = HalfCount + 1;
			for (; i <= pUmlRelLink.Points.Count - 2; i++)
			{
				alTo.Add(pUmlRelLink.Points[i]);
				PointF sTemp = (PointF)alTo[alTo.Count - 1];
				sTemp.X = Math.Max(0f, sTemp.X);
				sTemp.Y = Math.Max(0f, sTemp.Y);
				alTo[alTo.Count - 1] = sTemp;
			}
			// The bend points are appended to the node's first incoming and outgoing links, then
			// the UML link is removed.
			pRelTypeNode.Location = normalPoint;
			foreach (PointF point in alFrom)
				pRelTypeNode.InLinks[0].Points.Add(point);
			foreach (PointF point in alTo)
				pRelTypeNode.OutLinks[0].Points.Add(point);

			pUmlRelLink.Remove();
			this.Saved = false;
		}

		/// <summary>
		/// nicht verwendete Bilder entfernen.
		/// </summary>
		internal void RemoveUnusedElements()
		{
			ChartUpdate = true;

			if (this.Images.Count > 0)
			{
				// Collects the used image indices: the relation-type icon first, then each
				// distinct hidden image of an object-type node.
				List<int> list = new List<int>(this.Images.Count);
				if (m_imageIndexRelTypeNode > -1)
				{
					list.Add(m_imageIndexRelTypeNode);
				}

				foreach (Node pNode in this.Nodes)
				{
					if (pNode is CObjTypeNode)
					{
						int hiddenImageIndex = ((CObjTypeNode)pNode).HiddenImageIndex;
						if ((hiddenImageIndex > -1) && !list.Contains(hiddenImageIndex))
						{
							list.Add(hiddenImageIndex);
						}
					}
				}
				// Builds a collection holding only those images, in list order, and renumbers
				// nodes to their positions in it. Example: five images, relation icon 3, and
				// object types using 1 and 3 give list [3, 1], so index 3 becomes 0 and 1 stays 1.
				// A hidden index not in the list becomes -1. With no used images, Images becomes
				// empty and node indices are left untouched.
				ImagesCollection pImagesCollection = new ImagesCollection();
				if (list.Count > 0)
				{
					foreach (int index in list)
					{
						pImagesCollection.Add(this.Images[index]);
					}
					foreach (Node pNode in this.Nodes)
					{
						if (pNode is CObjTypeNode)
						{
							CObjTypeNode node = (CObjTypeNode)pNode;
							node.HiddenImageIndex = list.IndexOf(node.HiddenImageIndex);
							// ImageIndex is updated only while images are shown.
							if (this.ShowImages)
								pNode.ImageIndex = node.HiddenImageIndex;
						}
						else if (pNode is CRelTypeNode)
						{
							CRelTypeNode node = (CRelTypeNode)pNode;
							node.HiddenImageIndex = list.IndexOf(node.HiddenImageIndex);
							if (this.ShowImages)
								pNode.ImageIndex = node.HiddenImageIndex;
						}
					}
					m_imageIndexRelTypeNode = list.IndexOf(m_imageIndexRelTypeNode);
				}
				this.Images = pImagesCollection;
			}

			ChartUpdate = false;
		}

		internal void RemoveGenericElements()
		{
			ChartUpdate = true;
			// Each UML link removes its own generic elements.
			foreach (CUmlRelLink pLink in GetUmlRelLinks())
			{
				pLink.RemoveGenericElements();
			}
			ChartUpdate = false;
		}

		/// <summary>
		/// Paket-Farbe in XML-kompatiblen Wert umwandeln.
		/// </summary>
		internal void WriteColorToXml(Color pColor, out string XmlColorValue)
		{
			// Stores the colour as its signed ARGB integer in decimal.
			XmlColorValue = pColor.ToArgb().ToString();
		}
		/// <summary>
		/// XML-Wert von Paket-Farbe auslesen.
		/// </summary>
		internal void ReadColorFromXml(string XmlColorValue, out Color pColor)
		{
			// int.Parse throws FormatException on non-numeric text, so a bad colour attribute
			// stops ReadData. "-65536" gives opaque red.
			pColor = Color.FromArgb(int.Parse(XmlColorValue));
		}

		/// <summary>
		/// Größe des gezeigten und markierten Datentyps dem Inhalt anpassen.
		/// </summary>
		internal void UserActionObjTypesSizeToFit()
		{
			ChartUpdate = true;

			// The pointed object type is fitted as well as each selected one; one that is both
			// gets fitted twice, with the same result.
			if (this.PointedItem is CObjTypeNode)
			{
				ObjTypeSizeToFit((CObjTypeNode)this.PointedItem);
			}
			foreach (Item item in this.SelectedItems)
			{
				if (item is CObjTypeNode)
				{
					ObjTypeSizeToFit((CObjTypeNode)item);
				}
			}

			ChartUpdate = false;
		}
		/// <summary>
		/// Größe eines Datentypknoten dem Text anpassen.
		/// </summary>
		internal void ObjTypeSizeToFit(CObjTypeNode pNode)
		{
			ChartUpdate = true;
			// A desktop device context supplies a Graphics for measuring outside a paint event;
			// the finally block releases it even when measuring throws.
			IntPtr hwndDesktop = GetDesktopWindow();
			IntPtr hdc = GetDCEx(hwndDesktop, (IntPtr)0, (uint)(0x00000001 + 0x00000002 + 0x00000400));
			try
			{
			using (Graphics pGraph = Graphics.FromHdc(hdc))
			{
				// The shared pen, brush and fonts are created once, from the first node that needs
				// them, and reused for every later node, including by the paint handler.
				if (m_pPen == null)
				{
					m_pPen = new Pen(pNode.DrawColor);
					m_pBrush = new SolidBrush(pNode.DrawColor);
					m_pBoldFont = new Font(pNode.Font, FontStyle.Bold);
					m_pItalicBoldFont = new Font(pNode.Font, FontStyle.Bold | FontStyle.Italic);
				}
				StringFormat pTitle = new StringFormat();
				pTitle.Alignment = StringAlignment.Center;
				string text = (m_textStyle == NameTextStyle.Name)
					? pNode.Name
					: pNode.DisplayName;
				// Padding is 3 * 3 = 9 pixels. Titles wrap at (int)(3 * 80 - 9) = 231 pixels, so a
				// very long name makes the box taller rather than wider.
				float linePadding = 3 * c_NodePaddingWidth;
				float lineHeight = (float)c_DeltaLineHeight;
				int lineWidth = (int)(3 * c_objBoxWidth - linePadding);
				// The title is measured in bold even for abstract types, which are painted in bold
				// italic.
				SizeF titleSize = pGraph.MeasureString(text, m_pBoldFont, lineWidth, pTitle);
				float width = titleSize.Width;
				float height = titleSize.Height;

				if (m_showAttributeDefinitions)
				{
					StringFormat pAttribute = new StringFormat();
					pAttribute.Alignment = StringAlignment.Near;
					pAttribute.Trimming = StringTrimming.EllipsisCharacter;
					pAttribute.FormatFlags = StringFormatFlags.NoWrap;
					// Each attribute name is measured on one line. The widest sets the width, and
					// each adds its height plus 3 pixels.
					string[] aNames = new string[pNode.AttributeDefinitionNames.Count];
					if (m_textStyle == NameTextStyle.Name)
						pNode.AttributeDefinitionNames.CopyTo(aNames, 0);
					else
						pNode.AttributeDefinitionDisplayNames.CopyTo(aNames, 0);
					foreach (string name in aNames)
					{
						SizeF attrSize = pGraph.MeasureString(name, pNode.Font, lineWidth, pAttribute);
						width = Math.Max(width, attrSize.Width);
						height += attrSize.Height + c_NodePaddingHeight;
					}
				}

				// Example: a 60 by 13 title and two 70 by 13 attributes give width 70 and height
				// 13 + 16 + 16 = 45, so the node becomes 79 by 60.
				SizeF objSize = new SizeF(width + linePadding, height + lineHeight);
				// Only an actual size change marks the chart unsaved.
				if (pNode.Size != objSize)
					this.Saved = false;
				pNode.Size = objSize;
			}
			}
			finally
			{
				ReleaseDC(hwndDesktop, hdc);
			}

			// Grid snapping may enlarge the fitted box to whole grid cells.
			UpdateNodeAlignment(pNode);

			ChartUpdate = false;
		}

		#endregion private Helper Methods

		#region Compatibility

		/// <summary>
		/// Datei Versionanpassung.
		/// </summary>
		internal void Optimize()
		{
			//	Link-Richtung
			//
			foreach (Node node in this.Nodes)
			{
				// Links into a relation-type node point back to their origin, and links out of it
				// point to their destination.
				if (node is CRelTypeNode)
				{
					foreach (Link link in node.InLinks)
						if (link is CRelLink)
							((CRelLink)link).Direction = Direction.Org;
					foreach (Link link in node.OutLinks)
						if (link is CRelLink)
							((CRelLink)link).Direction = Direction.Dst;
				}
			}
			//	Bild für Knoteneinblendung
			//
			foreach (Node node in this.Nodes)
			{
				// The first relation-type node with an image sets the chart-wide relation icon;
				// later ones are not looked at.
				if (node is CRelTypeNode)
				{
					int img = ((CRelTypeNode)node).ImageIndex;
					if (img > -1)
					{
						m_pChartControl.Chart.ImageIndexRelTypeNode = img;
						break;
					}
				}
			}
		}
		/// <summary>
		/// Kompatibilität neu setzen.
		/// </summary>
		internal void EstablishCompatibility()
		{
			// The steps nest by version. Below 2.3.3, object types switch to owner drawing; below
			// 2.3.1, hidden image indices are filled; below 2.3.0, queued link cardinalities and
			// roles move onto the relation nodes.
			Version vData = new Version(m_version);
			if (vData < new Version("2.3.3"))
			{
				//	Version 2.3.1
				//
				foreach (CObjTypeNode pNode in GetObjTypeNodes())
				{
					((Item)pNode).OwnerDraw = true;
				}
				if (vData < new Version("2.3.1"))
				{
					//	Beziehungstypen
					//
					int img = -1;
					// Every relation-type node gets the image of the first relation-type node
					// found, or -1 when none exists; object types keep their current image as the
					// hidden one.
					foreach (Node node in this.Nodes)
					{
						if (node is CRelTypeNode)
						{
							img = node.ImageIndex;
							break;
						}
					}
					foreach (Node pNode in this.Nodes)
					{
						if (pNode is CObjTypeNode)
						{
							CObjTypeNode node = (CObjTypeNode)pNode;
							node.HiddenImageIndex = node.ImageIndex;
						}
						else if (pNode is CRelTypeNode)
						{
							CRelTypeNode node = (CRelTypeNode)pNode;
							node.HiddenImageIndex = img;
						}
					}

					//	Version 2.3.0
					//
					if (vData < new Version("2.3.0"))
					{
						//	Link-Richtung alter Version
						//
						for (int i = 0; i < m_lRelLink.Count; i++)
						{
							// The three lists share indices from PrepareCompatibility. A link
							// pointing to its destination starts at the relation node, so its
							// values belong to the To side; otherwise the relation node is the
							// destination and takes them on the From side. A link end that is not
							// a CRelTypeNode throws on the cast.
							if (m_lRelLink[i].Direction == Direction.Dst)
							{
								CRelTypeNode pNode = (CRelTypeNode)m_lRelLink[i].Org;
								if (pNode.CardinalityTo != m_lRelLinkCard[i])
									pNode.CardinalityTo = m_lRelLinkCard[i];
								if (pNode.RoleDescriptionTo != m_lRelLinkRoleDesc[i])
									pNode.RoleDescriptionTo = m_lRelLinkRoleDesc[i];
							}
							else
							{
								CRelTypeNode pNode = (CRelTypeNode)m_lRelLink[i].Dst;
								if (pNode.CardinalityFrom != m_lRelLinkCard[i])
									pNode.CardinalityFrom = m_lRelLinkCard[i];
								if (pNode.RoleDescriptionFrom != m_lRelLinkRoleDesc[i])
									pNode.RoleDescriptionFrom = m_lRelLinkRoleDesc[i];
							}
						}
					}
				}
			}
		}
		/// <summary>
		/// Parallel lists: the entries at index i in each belong to the same queued link.
		/// </summary>
		List<CRelLink> m_lRelLink = new List<CRelLink>();
		List<Cardinality> m_lRelLinkCard = new List<Cardinality>();
		List<string> m_lRelLinkRoleDesc = new List<string>();
		/// <summary>
		/// vorbereiten.
		/// </summary>
		internal void PrepareCompatibility(CRelLink pLink, Cardinality cardinality, string roleDesc)
		{
			// Queues one link with its cardinality and role for EstablishCompatibility. All three
			// lists are appended together to keep their indices aligned.
			m_lRelLink.Add(pLink);
			m_lRelLinkCard.Add(cardinality);
			m_lRelLinkRoleDesc.Add(roleDesc);
		}

		#endregion Compatibility

		#region EventHandling

		/// <summary>
		/// Datentypen-Pfeil (Datentyp - Datentyp).
		/// </summary>
		void Chart_BeforeAddLink(object sender, BeforeAddLinkEventArgs e)
		{
			// AddFlow's own link is always cancelled; for the allowed pairs, the control creates
			// the proper link itself.
			e.Cancel.Cancel = true;
			// Object type to object type is passed on in any action mode. Links between an object
			// type and a relation type are passed on only in RelType mode, and every other pair is
			// just cancelled.
			if ((e.Org is CObjTypeNode) && (e.Dst is CObjTypeNode))
			{
				m_pChartControl.UserActionObj2ObjLink((CObjTypeNode)e.Org, (CObjTypeNode)e.Dst);
			}
			else if ((e.Org is CObjTypeNode) && (e.Dst is CRelTypeNode) && (m_actionMode == ModelChartActionMode.RelType))
			{
				m_pChartControl.UserActionObj2RelLink((CObjTypeNode)e.Org, (CRelTypeNode)e.Dst);
			}
			else if ((e.Org is CRelTypeNode) && (e.Dst is CObjTypeNode) && (m_actionMode == ModelChartActionMode.RelType))
			{
				m_pChartControl.UserActionRel2ObjLink((CRelTypeNode)e.Org, (CObjTypeNode)e.Dst);
			}
		}

		/// <summary>
		/// Verbindungslinien der sekundären Beziehungstypen zeichnen.
		/// </summary>
		void Chart_DiagramOwnerDraw(object sender, DiagramOwnerDrawEventArgs e)
		{
			//	Setting
			//
			e.Graphics.SmoothingMode = SmoothingMode.HighQuality;
			// Dashed black pen, 5 pixels on and 5 off, disposed after the pass.
			using (Pen pen = new Pen(Color.Black, 1f))
			{
				pen.DashStyle = DashStyle.Dash;
				pen.DashPattern = new float[] { 5, 5 };

				foreach (Node pNode in this.Nodes)
				{
					if (pNode is CRelTypeSecondaryNode)
					{
						//	Beziehungsart
						//
						CRelTypeSecondaryNode node2 = (CRelTypeSecondaryNode)pNode;

						// Each secondary node is checked against every item, and a line is drawn
						// to each UML link or relation-type node with the same Name.
						foreach (Item pItem in base.Items)
						{

							if (pItem is CUmlRelLink)
							{
								CUmlRelLink pLink = (CUmlRelLink)pItem;
								if (pLink.Name == node2.Name)
								{
									//	Beziehung existiert bereits
									//	Mitte der Ressource
									//
									int center = (pLink.Points.Count - 1) / 2;

									PointF ResCenter = new PointF(pNode.Location.X + 0.5f * pNode.Size.Width
										, pNode.Location.Y + 0.5f * pNode.Size.Height);
									PointF LinkCenter = pLink.Points[center];
									// With an odd point count, the line ends at the central point;
									// with an even count, at the midpoint of the two central
									// points. Example: 5 points give Points[2], and 4 points give
									// the middle of Points[1] and Points[2].
									if (pLink.Points.Count % 2 == 0)
										LinkCenter = new PointF(0.5f * (pLink.Points[center].X + pLink.Points[center + 1].X)
											, 0.5f * (pLink.Points[center].Y + pLink.Points[center + 1].Y));

									//	vom Mitte des Links zu Mitte der Ressource
									//
									e.Graphics.DrawLine(pen, ResCenter, LinkCenter);
								}
							}
							else if (pItem is CRelTypeNode)
							{
								CRelTypeNode pRelType = (CRelTypeNode)pItem;
								if (pRelType.Name == node2.Name)
								{
									PointF ResCenter = new PointF(pNode.Location.X + 0.5f * pNode.Size.Width
										, pNode.Location.Y + 0.5f * pNode.Size.Height);
									// For a relation-type node, the line joins the centres of the
									// two boxes.
									PointF RelCenter = new PointF(pRelType.Location.X + 0.5f * pRelType.Size.Width
										, pRelType.Location.Y + 0.5f * pRelType.Size.Height);

									e.Graphics.DrawLine(pen, ResCenter, RelCenter);
								}
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Zeichnung der Datentypen- und Beziehungstypen- Knoten.
		/// </summary>
		void Chart_NodeOwnerDraw(object sender, NodeOwnerDrawEventArgs e)
		{
			if (e.Node is CObjTypeNode)
			{
				CObjTypeNode pNode = (CObjTypeNode)e.Node;

				// Creates the shared drawing objects on first use, as ObjTypeSizeToFit does.
				if (m_pPen == null)
				{
					m_pPen = new Pen(pNode.DrawColor);
					m_pBrush = new SolidBrush(pNode.DrawColor);
					m_pBoldFont = new Font(pNode.Font, FontStyle.Bold);
					m_pItalicBoldFont = new Font(pNode.Font, FontStyle.Bold | FontStyle.Italic);
				}

				//	Setting
				//
				float x = e.Node.Location.X;
				float y = e.Node.Location.Y;
				float width = e.Node.Size.Width;
				float height = e.Node.Size.Height;
				// Text width inside the box: the node width minus 3 pixels on each side.
				float linePadding = width - 2 * c_NodePaddingWidth;
				StringFormat pTitle = new StringFormat();
				pTitle.Alignment = StringAlignment.Center;
				pTitle.FormatFlags = StringFormatFlags.FitBlackBox;
				string text = (m_textStyle == NameTextStyle.Name)
					? pNode.Name
					: pNode.DisplayName;
				SizeF titleSize = e.Graphics.MeasureString(text, pNode.IsAbstract ? m_pItalicBoldFont : m_pBoldFont, (int)linePadding);
				// The separator line sits 3 pixels below the title, which has 3 pixels above it.
				// The drawn title height is capped by the box interior and is never below 1, so a
				// very short box clips the title.
				float lineHeight = titleSize.Height + 2 * c_NodePaddingHeight;
				float textHeight = Math.Min(titleSize.Height, Math.Max(height - 2 * c_NodePaddingHeight, 1));
				// Centres the title horizontally; the room left of it decides whether an icon
				// fits.
				float titleX = x + 0.5f * (width - titleSize.Width);

				using (SolidBrush brush = new SolidBrush(pNode.FillColor))
				{
					e.Graphics.FillRectangle(brush, x, y, width, height);
				}

				//	draw image
				//
				if (m_showImages)
				{
					// The icon is shown only when more than 16 pixels remain left of the title and
					// the title plus padding is over 16 pixels tall. Otherwise ImageIndex is set
					// to -1, and it is restored from HiddenImageIndex once there is room again.
					if ((textHeight + c_NodePaddingHeight > 16) &&
						(titleX - x - c_NodePaddingWidth > 16))
					{
						pNode.ImageLocation = new PointF(c_NodePaddingWidth, c_NodePaddingHeight);
						if (pNode.ImageIndex < 0)
							pNode.ImageIndex = pNode.HiddenImageIndex;
					}
					else
						pNode.ImageIndex = -1;
				}

				// The separator and attributes are drawn only when the box is taller than the
				// title band plus 3 pixels.
				if (lineHeight + c_NodePaddingHeight < height)
				{
					float offsetY = 2 * c_NodePaddingHeight;
					if (m_showAttributeDefinitions && (pNode.AttributeDefinitionNames.Count > 0))
					{
						StringFormat pAttribute = new StringFormat();
						pAttribute.Alignment = StringAlignment.Near;
						pAttribute.Trimming = StringTrimming.EllipsisCharacter;
						pAttribute.FormatFlags = StringFormatFlags.LineLimit;
						pAttribute.FormatFlags |= StringFormatFlags.NoWrap;
						pAttribute.FormatFlags |= StringFormatFlags.FitBlackBox;
						string[] attrDefs = new string[pNode.AttributeDefinitionNames.Count];
						attrDefs = pNode.AttributeDefinitionWithType(m_textStyle);
						// The row height comes from the first attribute alone and is used for
						// every row.
						float attrHeight = 0;
						foreach (string itemDef in attrDefs)
						{
							SizeF attrSize = e.Graphics.MeasureString(itemDef, pNode.Font, (int)linePadding, pAttribute);
							attrHeight = attrSize.Height;
							break;
						}
						float attrPosX = x + c_NodePaddingWidth;
						float attrRel = 0;
						bool attrFull = false;
						float distY = height - lineHeight - offsetY - c_NodePaddingHeight;
						float attrOffsetY = attrHeight + c_NodePaddingHeight;
						float attrPosY = y + lineHeight + offsetY;
						//	draw items
						foreach (string itemDef in attrDefs)
						{
							// A row is drawn while it fits in the space under the separator.
							// Example: box height 80 and title height 13 put the separator at 19,
							// leaving room 80 - 19 - 6 - 3 = 52, with rows every 16 pixels and 13
							// high. Rows 0, 1 and 2 fit (13, 29 and 45 are below 52), and row 3
							// needs 61, which ends the loop.
							if (distY > attrOffsetY * attrRel + attrHeight)
							{
								e.Graphics.DrawString(
									itemDef
									, pNode.Font
									, m_pBrush
									, new RectangleF(attrPosX
										, attrPosY + attrOffsetY * attrRel
										, linePadding
										, attrHeight)
									, pAttribute);
							}
							else
							{
								attrFull = true;
								break;
							}
							attrRel++;
						}
						// When attributes were left out, a bold ellipsis marks the bottom of the
						// box.
						if (attrFull)
						{
							e.Graphics.DrawString(c_textEllipses
								, m_pBoldFont
								, m_pBrush
								, new RectangleF(attrPosX
									, y + height - 13.5f
									, linePadding
									, 12f));
						}
					}
					e.Graphics.DrawLine(m_pPen, x, y + lineHeight, x + width, y + lineHeight);
				}
				e.Graphics.DrawString(
					text
					, pNode.IsAbstract ? m_pItalicBoldFont : m_pBoldFont
					, m_pBrush
					, new RectangleF(titleX
						, y + c_NodePaddingHeight
						, titleSize.Width
						, textHeight)
					, pTitle);

				// Clears the image and size parts from the drawing flags handed back to AddFlow.
				e.Flags &= ~NodeDrawFlags.DrawImage;
				e.Flags &= ~NodeDrawFlags.DrawSize;
			}
			else if (e.Node is CRelTypeSecondaryNode)
			{
				// Secondary nodes are drawn like object types, but without an icon and always in
				// plain bold.
				CRelTypeSecondaryNode pNode = (CRelTypeSecondaryNode)e.Node;

				if (m_pPen == null)
				{
					m_pPen = new Pen(pNode.DrawColor);
					m_pBrush = new SolidBrush(pNode.DrawColor);
					m_pBoldFont = new Font(pNode.Font, FontStyle.Bold);
					m_pItalicBoldFont = new Font(pNode.Font, FontStyle.Bold | FontStyle.Italic);
				}

				//	Setting
				//
				float x = e.Node.Location.X;
				float y = e.Node.Location.Y;
				float width = e.Node.Size.Width;
				float height = e.Node.Size.Height;
				float linePadding = width - 2 * c_NodePaddingWidth;
				StringFormat pTitle = new StringFormat();
				pTitle.Alignment = StringAlignment.Center;
				pTitle.FormatFlags = StringFormatFlags.FitBlackBox;
				string text = (m_textStyle == NameTextStyle.Name)
					? pNode.Name
					: pNode.DisplayName;
				SizeF titleSize = e.Graphics.MeasureString(text, m_pBoldFont, (int)linePadding);
				float lineHeight = titleSize.Height + 2 * c_NodePaddingHeight;
				float textHeight = Math.Min(titleSize.Height, Math.Max(height - 2 * c_NodePaddingHeight, 1));
				float titleX = x + 0.5f * (width - titleSize.Width);

				using (SolidBrush brush = new SolidBrush(pNode.FillColor))
				{
					e.Graphics.FillRectangle(brush, x, y, width, height);
				}

				if (lineHeight + c_NodePaddingHeight < height)
				{
					float offsetY = 2 * c_NodePaddingHeight;
					if (m_showAttributeDefinitions && (pNode.AttributeDefinitionNames.Count > 0))
					{
						StringFormat pAttribute = new StringFormat();
						pAttribute.Alignment = StringAlignment.Near;
						pAttribute.Trimming = StringTrimming.EllipsisCharacter;
						pAttribute.FormatFlags = StringFormatFlags.LineLimit;
						pAttribute.FormatFlags |= StringFormatFlags.NoWrap;
						pAttribute.FormatFlags |= StringFormatFlags.FitBlackBox;
						string[] attrDefs = new string[pNode.AttributeDefinitionNames.Count];
						attrDefs = pNode.AttributeDefinitionWithType(m_textStyle);
						float attrHeight = 0;
						foreach (string itemDef in attrDefs)
						{
							SizeF attrSize = e.Graphics.MeasureString(itemDef, pNode.Font, (int)linePadding, pAttribute);
							attrHeight = attrSize.Height;
							break;
						}
						float attrPosX = x + c_NodePaddingWidth;
						float attrRel = 0;
						bool attrFull = false;
						float distY = height - lineHeight - offsetY - c_NodePaddingHeight;
						float attrOffsetY = attrHeight + c_NodePaddingHeight;
						float attrPosY = y + lineHeight + offsetY;
						//	draw items
						foreach (string itemDef in attrDefs)
						{
							if (distY > attrOffsetY * attrRel + attrHeight)
							{
								e.Graphics.DrawString(
									itemDef
									, pNode.Font
									, m_pBrush
									, new RectangleF(attrPosX
										, attrPosY + attrOffsetY * attrRel
										, linePadding
										, attrHeight)
									, pAttribute);
							}
							else
							{
								attrFull = true;
								break;
							}
							attrRel++;
						}
						if (attrFull)
						{
							e.Graphics.DrawString(c_textEllipses
								, m_pBoldFont
								, m_pBrush
								, new RectangleF(attrPosX
									, y + height - 13.5f
									, linePadding
									, 12f));
						}
					}
					e.Graphics.DrawLine(m_pPen, x, y + lineHeight, x + width, y + lineHeight);
				}
				e.Graphics.DrawString(
					text
					, m_pBoldFont
					, m_pBrush
					, new RectangleF(titleX
						, y + c_NodePaddingHeight
						, titleSize.Width
						, textHeight)
					, pTitle);

				e.Flags &= ~NodeDrawFlags.DrawImage;
				e.Flags &= ~NodeDrawFlags.DrawSize;
			}
		}

		/// <summary>
		/// Zeichnung des Links.
		/// </summary>
		void Chart_LinkOwnerDraw(object sender, LinkOwnerDrawEventArgs e)
		{
			// Only UML links in UML mode get custom labels; every other link is drawn by AddFlow.
			if ((ChartMode == ModelChartMode.Uml)
				&& (e.Link is CUmlRelLink))
			{
				CUmlRelLink link = (CUmlRelLink)e.Link;
				System.Drawing.Graphics grfx = e.Graphics;
				string strFrom = GetLinkTextFromCardinality(link, link.CardinalityFrom, null);
				string strTo = GetLinkTextFromCardinality(link, link.CardinalityTo, null);
				int nPoints = link.Points.Count;
				if (nPoints >= 2)
				{
					// Picks the segment for the name, with Relpos = (points - 2) / 2. Examples: 4
					// points give segment 1, the middle of three; 3 points give 0.5, so segment 0
					// and Relpos -1; 7 points give 2.5, which becomes segment 1.
					float Relpos = (nPoints - 2f) / 2f;
					int cY = (int)Relpos;
					if (cY != Relpos)
					{
						if (cY > 1)
							cY--;
						Relpos = -1;
					}

					// The from-cardinality goes on the first segment, and the to-cardinality on
					// the last, at index points - 2.
					this.RenderTextToSeqment(grfx, link, 0, AlignmentEnum.AlignFrom, strFrom);
					// With the default CenterMiddle alignment, the name is centred on the chosen
					// segment in both cases. CenterNext is used only for a non-integer Relpos when
					// the default alignment is not CenterMiddle.
					if ((Relpos != -1) || (m_DefaultTextAlignment == AlignmentEnum.AlignCenterMiddle))
						this.RenderTextToSeqment(grfx, link, cY, AlignmentEnum.AlignCenterMiddle, link.Text);
					else
						this.RenderTextToSeqment(grfx, link, cY, AlignmentEnum.AlignCenterNext, link.Text);
					this.RenderTextToSeqment(grfx, link, nPoints - 2, AlignmentEnum.AlignTo, strTo);
					// Subtracting the Text flag stops AddFlow from drawing the link's own text
					// again.
					e.Flags -= (int)LinkDrawFlags.Text;
				}
			}
		}

		bool ChartImageToXml(XmlElement xeElementImage)
		{
			bool bResult = false;
			try
			{
				// Exports the diagram as a metafile and stores it as Base64 PNG. Any failure is
				// swallowed and shows only in the false result.
				System.Drawing.Imaging.Metafile PreviewImage = this.ExportMetafile(false, false, false);
				xeElementImage.InnerText = MetafileUtils.ToBase64Png(PreviewImage);
				bResult = true;
			}
			catch { }

			return bResult;
		}
		/// <summary>
		/// Gitternetz.
		/// </summary>
		void SetShowGrid(bool showGrid)
		{
			// Reads the field, not the argument. It creates a 10 by 10 black line grid and snaps
			// every node to it at once.
			if (m_showGrid)
			{
				this.Grid = new Grid(true, true, GridStyle.Line, Color.Black, new Size(10, 10));
				UpdateNodeAlignment();
			}
			else
			{
				this.Grid = Lassalle.Flow.Grid.None;
			}
		}
		/// <summary>
		/// Mausaktion.
		/// </summary>
		void SetActionMode(ModelChartActionMode actionMode)
		{
			// Also reads the property instead of the argument. ObjType mode drags nodes and the
			// other modes select links; Empty mode disallows drawing links.
			if (this.ActionMode == ModelChartActionMode.ObjType)
				this.MouseAction = Lassalle.Flow.MouseAction.MoveNode;
			else
				this.MouseAction = Lassalle.Flow.MouseAction.SelectLink;
			if (ActionMode == ModelChartActionMode.Empty)
				this.CanDrawLink = false;
			else
				this.CanDrawLink = true;

			//	update item
			Item[] aItem = new Item[this.SelectedItems.Count];
			// Selected nodes are copied to an array, then toggled off and on again. Copying first
			// keeps the loop off the SelectedItems collection, which changes as selection toggles.
			this.SelectedItems.CopyTo(aItem, 0);
			foreach (Item item in aItem)
			{
				if (item is Node)
				{
					item.Selected = false;
					item.Selected = true;
				}
			}
		}

		void AlignNodeToGrid(Node pNode)
		{
			SizeF gridSize = new SizeF(this.Grid.Size.Width, this.Grid.Size.Height);
			PointF location = pNode.Location;

			// Snaps the top-left corner: beyond one cell it rounds down to a multiple, from half a
			// cell up to one cell it becomes one cell, and below that it becomes 0. With 10-pixel
			// cells: 27 → 20, 10 → 10, 7 → 10, 4 → 0, and any negative value → 0.
			if (location.X > gridSize.Width)
				location.X -= location.X % gridSize.Width;
			else if (location.X >= 0.5f * gridSize.Width)
				location.X = this.Grid.Size.Width;
			else
				location.X = 0;
			if (location.Y > gridSize.Height)
				location.Y -= location.Y % gridSize.Height;
			else if (location.Y >= 0.5f * gridSize.Height)
				location.Y = this.Grid.Size.Height;
			else
				location.Y = 0;
			if (pNode.Location != location)
				this.Saved = false;
			pNode.Location = location;

			// Next the far corner is snapped: object types round it up and relation types round it
			// down, so only the size changes. Example: at (20, 10) with size 79 by 60, the far
			// corner is (99, 70), which gives 80 by 60 for an object type and 70 by 60 for a
			// relation type. Other node kinds keep their size.
			location.X = location.X + pNode.Size.Width;
			location.Y = location.Y + pNode.Size.Height;
			SizeF offset = new SizeF(location.X % gridSize.Width, location.Y % gridSize.Height);
			if (pNode is CObjTypeNode)
			{
				//	Rechteck-Größe in Gitternetz
				//
				if (offset.Width > 0)
					location.X += gridSize.Width - offset.Width;
				if (offset.Height > 0)
					location.Y += gridSize.Height - offset.Height;
			}
			else if (pNode is CRelTypeNode)//	!nicht auslassen, sonst falsche Rand-Koordinaten
			{
				//	Rand-Größe in Gitternetz
				//
				location.X -= offset.Width;
				location.Y -= offset.Height;
			}
			SizeF size = new SizeF(location.X - pNode.Location.X, location.Y - pNode.Location.Y);
			if (pNode.Size != size)
				this.Saved = false;
			pNode.Size = size;
		}

		/// <summary>
		/// Verschiebung des Linientextes.
		/// </summary>
		void RenderTextToSeqment(Graphics grfx, Link pLink, int index, AlignmentEnum Node, string text)
		{
			// Places the text along the segment from Points[index] to Points[index + 1], rotated
			// to its direction.
			Brush brush = new SolidBrush(pLink.TextColor);

			double angle;
			float textLen = grfx.MeasureString(text, pLink.Font).Width;

			double x1 = pLink.Points[index].X;
			double y1 = pLink.Points[index].Y;
			double x2 = pLink.Points[index + 1].X;
			double y2 = pLink.Points[index + 1].Y;
			double dx = x2 - x1;
			// dy is negated so the angle follows the counter-clockwise convention on a y-down
			// screen. A zero dy or zero length becomes 0.000001 so the divisions below stay
			// finite.
			double dy = -(y2 - y1);
			//	division by zero
			//
			if (dy == 0)
				dy = 0.000001;

			double length = Math.Sqrt((dx * dx) + (dy * dy));
			if (length == 0)
				length = 0.000001;
			double Ax = 0;
			double Ay = 0;

			AlignmentEnum Node2 = Node;
			angle = MathDegree(Math.Atan2(dy, dx));
			// Negative angles are mapped into 0 to 360; for example, -30 becomes 330.
			if (angle < 0)
				angle = 180.0 + (180.0 - Math.Abs(angle));

			//	Ersatz: Differenz der Positionen
			//
			if ((Node == AlignmentEnum.AlignFrom) || (Node == AlignmentEnum.AlignTo))
			{
				// End labels pick a side by whether the segment points right (angle below 90, or
				// 270 and above) or left; the to-end swaps that choice.
				if (((angle >= 0) && (angle < 90)) || ((angle >= 270) && (angle < 360)))
					Node2 = AlignmentEnum.AlignFrom;
				else
					Node2 = AlignmentEnum.AlignTo;

				if (Node == AlignmentEnum.AlignTo)
					AlignmentSwitch(ref Node2);
			}

			switch (Node2)
			{
				case AlignmentEnum.AlignFrom:
					Ay = dx != 0 ? c_TextSpace * dy / dx : c_TextSpace * Math.Sign(dy);
					Ax = dx != 0 ? Ay * dx / dy : 0;

					switch (Node)
					{
						case AlignmentEnum.AlignFrom:
							Ax += x1;
							Ay = -Ay + y1;
							break;
						case AlignmentEnum.AlignTo:
							Ax = -Ax + x2;
							Ay += y2;
							break;
					}
					break;
				case AlignmentEnum.AlignTo:
					Ay = (length - c_TextSpace - textLen) * dy / length;
					Ax = Ay * dx / dy;

					switch (Node)
					{
						case AlignmentEnum.AlignFrom:
							Ax = -Ax + x2;
							Ay += y2;
							break;
						case AlignmentEnum.AlignTo:
							Ax += x1;
							Ay = -Ay + y1;
							break;
					}
					break;
				case AlignmentEnum.AlignCenterNext:
					angle = 0;
					// CenterNext drops the rotation and centres the text 15 pixels above the
					// segment's end point.
					Ax = x2 - (textLen / 2);
					Ay = y2 - c_TextSpace;
					break;
				case AlignmentEnum.AlignCenterMiddle:
					// Example: segment (0, 100) to (100, 100) with text 40 wide. The angle is
					// about 0 and Ax = (100 - 40) / 2 = 30, then the text moves 15 pixels up, so
					// it starts at (30, 85), centred above the line.
					dy = -dy;
					if (dx >= 0 && angle != 90)
						Ay = (length - textLen) / 2 * dy / length;
					else
						Ay = (length + textLen) / 2 * dy / length;
					Ax = dx * Ay / dy;
					dy = -dy;

					if (dx <= 0 && angle != 270)
					{
						Ax += Math.Sin(MathRadian(angle)) * c_TextSpace;
						Ay += Math.Cos(MathRadian(angle)) * c_TextSpace;
					}
					else
					{
						Ax -= Math.Sin(MathRadian(angle)) * c_TextSpace;
						Ay -= Math.Cos(MathRadian(angle)) * c_TextSpace;
					}
					Ax += x1;
					Ay += y1;
					break;
			}

			PointF ulPos = new PointF((float)Ax, (float)Ay);
			grfx.TranslateTransform(ulPos.X, ulPos.Y);
			// Text on a leftward segment is turned a further 180 degrees so it is not drawn upside
			// down. The rotation is negated for the y-down screen.
			if (angle >= 90 && angle < 270)
				angle = angle + 180;
			if (angle != 0)
				grfx.RotateTransform((float)-angle);

			grfx.DrawString(text, pLink.Font, brush, new PointF(0, 0));

			// The transforms are undone in reverse order, so later drawing on the same Graphics is
			// unaffected.
			if (angle != 0)
				grfx.RotateTransform((float)angle);
			grfx.TranslateTransform(-ulPos.X, -ulPos.Y);
		}

		void AlignmentSwitch(ref AlignmentEnum Align)
		{
			// Swaps AlignFrom and AlignTo; other values pass through unchanged.
			if ((Align == AlignmentEnum.AlignFrom) || (Align == AlignmentEnum.AlignTo))
			{
				if (Align == AlignmentEnum.AlignTo)
					Align = AlignmentEnum.AlignFrom;
				else
					Align = AlignmentEnum.AlignTo;
			}
		}

		double MathRadian(double angle)
		{
			// Degrees to radians; for example, 90 gives π/2.
			return (angle / 180 * Math.PI);
		}

		double MathDegree(double Radian)
		{
			// Radians to degrees; for example, π gives 180.
			return (Radian / Math.PI * 180);
		}

		/// <summary>
		/// Datentyp entfernen.
		/// </summary>
		void RemoveObjType(CObjTypeNode pNode)
		{
			// The name is dropped from the lookup table only in Constrained mode, matching how
			// inserts register it; the node leaves Nodes in every mode.
			if (ConsistencyMode == ModelChartConsistencyMode.Constrained)
				m_htObjTypes.Remove(pNode.Name);
			this.Nodes.Remove(pNode);
			this.Saved = false;
		}
		/// <summary>
		/// Beziehungstyp entfernen.
		/// </summary>
		void RemoveRelType(CRelTypeNode pNode)
		{
			// Same pattern for relation types.
			if (ConsistencyMode == ModelChartConsistencyMode.Constrained)
				m_htRelTypes.Remove(pNode.Name);
			this.Nodes.Remove(pNode);
			this.Saved = false;
		}

		/// <summary>
		/// sekundärer Beziehungstyp entfernen.
		/// </summary>
		internal void RemoveRelTypeSecondary(CRelTypeSecondaryNode pNode)
		{
			// Same pattern for secondary nodes.
			if (ConsistencyMode == ModelChartConsistencyMode.Constrained)
				m_htRelTypeSecondary.Remove(pNode.Name);
			this.Nodes.Remove(pNode);
			this.Saved = false;
		}
		#endregion EventHandling
	}
}
