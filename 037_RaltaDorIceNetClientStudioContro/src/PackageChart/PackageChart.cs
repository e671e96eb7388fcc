/*
 * Provides a diagram surface, built on AddFlow, that shows package nodes and the dependency links
 * between them. A name-to-node hashtable is kept alongside the Nodes collection so callers can
 * find, update or remove packages by name. DisplayPackageNode and DisplayDependencyLink add or
 * update items, and RemovePackage and RemoveSelected delete them. Edits set Saved to false, which
 * notifies the owning control unless it is loading, while setting Saved to true clears undo
 * history. ChartUpdate counts nested Begin/EndUpdate scopes, and WriteData/ReadData persist the
 * version, text style, image flag and a PNG preview in a custom XML element.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.Windows.Forms;
using System.Xml;

using RaltaDor.IceNet.Client.ChartLib.Chart;

using RaltaDor.IceNet.Client.Studio.Controls.ChartUtils;

using Lassalle.Flow;

using RaltaDor.IceNet.Sdk;

namespace RaltaDor.IceNet.Client.Studio.Controls.PackageChart
{
  public class PackageChart : AddFlow, IChart
  {
    #region private members

    /// <summary>
    /// Owning control; supplies the loading flag, localized messages, image indices, the wait
    /// cursor, the current version and exception reporting.
    /// </summary>
    PackageChartControl m_pChartControl;

    private bool m_showGrid;
    /// <summary>
    /// Starts true so a freshly built chart is not reported as modified.
    /// </summary>
    private bool m_saved = true;

    /// <summary>
    /// Maps package name to PackageNode and must stay in step with Nodes; RefreshHashtables
    /// rebuilds it from Nodes.
    /// </summary>
    private Hashtable m_pHtPackage;

    /// <summary>
    /// Baseline of the undo item and undo code at the last reset, compared against the live values
    /// in ChartGraphicsHasChanged.
    /// </summary>
    private Item m_pChangedItem;
    private Lassalle.Flow.Action m_changeAction;

    private bool m_chartUpdate;
    /// <summary>
    /// Nesting depth of ChartUpdate scopes; m_chartUpdate is true exactly while this is above zero.
    /// </summary>
    private int m_chartUpdateScope;
    private int m_imageIndexPackageNode = -1;

    private string m_version;
    private NameTextStyle m_textStyle;
    private bool m_showImages;

    private readonly SizeF c_packageDistance = new SizeF(10, 10);

    private const double c_zoomChange = 0.15;
    private const ChartAlignment c_chartAlignment = ChartAlignment.Right | ChartAlignment.Bottom;

    #endregion private members

    #region public members

    public PackageChart(PackageChartControl pPackageChartControl,
                        bool showGrid,
                        NameTextStyle textStyle,
                        bool showImages)
    {
      // Appearance must be set first, because the default node shape and font it installs apply to
      // nodes created later.
      this.StandardAppearance();

      m_pHtPackage = new Hashtable();

      m_pChartControl = pPackageChartControl;

      m_showGrid = showGrid;

      m_textStyle = textStyle;
      m_showImages = showImages;

      // SetShowGrid reads m_showGrid rather than its argument, so the field has to be assigned
      // before this call.
      this.SetShowGrid(m_showGrid);
      // Starts with empty undo history and a null/Default change baseline.
      this.ChartResetChangeState();
    }

    #endregion public members

    #region properties

    internal double ZoomChange
    {
      get
      {
        return c_zoomChange;
      }
    }

    internal SizeF PackageDistance
    {
      get
      {
        return c_packageDistance;
      }
    }

    internal ChartAlignment ChartAlignment
    {
      get
      {
        return c_chartAlignment;
      }
    }

    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    internal bool ShowGrid
    {
      get
      {
        return m_showGrid;
      }
      set
      {
        // Grid is rebuilt only on a real change, so repeated assignments do not realign every
        // node.
        if (m_showGrid != value)
        {
          m_showGrid = value;

          this.SetShowGrid(m_showGrid);
        }
      }
    }

    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    internal bool Saved
    {
      get
      {
        return m_saved;
      }
      set
      {
        // A request for false is ignored while the control is loading, so building a chart from a
        // file does not mark it modified or raise OnContentChanged.
        if (m_saved != value)
        {
          if (!value)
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

        // Runs whenever the state ends up saved, including an ignored false during loading, so
        // each such assignment also clears undo history.
        if (m_saved)
        {
          this.ChartResetChangeState();
        }
      }
    }

    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    internal bool ChartUpdate
    {
      get
      {
        return m_chartUpdate;
      }
      set
      {
        // Example: true, true gives depth 2 with one BeginUpdate; false gives depth 1 and drawing
        // stays suspended; a second false gives 0 and EndUpdate runs. Extra false calls clamp at
        // 0.
        if (value)
        {
          ++m_chartUpdateScope;
        }
        else
        {
          m_chartUpdateScope = m_chartUpdateScope > 0 ? m_chartUpdateScope - 1 : 0;
        }

        if (m_chartUpdateScope > 0)
        {
          if (!m_chartUpdate)
          {
            this.BeginUpdate();

            m_chartUpdate = true;
          }
        }
        else
        {
          if (m_chartUpdate)
          {
            this.EndUpdate();

            m_chartUpdate = false;
          }
        }
      }
    }

    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    internal int ImageIndexPackageNode
    {
      get
      {
        return m_imageIndexPackageNode;
      }
      set
      {
        if (m_imageIndexPackageNode != value)
        {
          m_imageIndexPackageNode = value;
        }
      }
    }

    /// <summary>
    /// Assumes every node in Nodes is a PackageNode; the cast at 217 fails otherwise.
    /// </summary>
    public PackageNode[] Packages
    {
      get
      {
        if (this.Nodes.Count > 0)
        {
          PackageNode[] aPackage = new PackageNode[this.Nodes.Count];

          for (int j = 0; j < this.Nodes.Count; ++j)
          {
            aPackage[j] = (PackageNode)this.Nodes[j];
          }

          return aPackage;
        }
        else
        {
          // An empty chart yields an empty array rather than null.
          return new PackageNode[] { };
        }
      }
    }

    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    internal Hashtable Package
    {
      get
      {
        return m_pHtPackage;
      }
      // Replaces the map without touching Nodes; RefreshHashtables can resynchronise them.
      set
      {
        m_pHtPackage = value;
      }
    }

    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    internal string Version
    {
      get
      {
        return m_version;
      }
      set
      {
        if (m_version != value)
        {
          m_version = value;
        }
      }
    }

    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    internal NameTextStyle TextStyle
    {
      get
      {
        return m_textStyle;
      }
      set
      {
        if (m_textStyle != value)
        {
          m_textStyle = value;

          // Existing nodes redraw their texts for the new style inside one update scope before the
          // chart is marked modified.
          this.RefreshAppearance(RefreshItem.Texts);

          this.Saved = false;
        }
      }
    }

    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    internal bool ShowImages
    {
      get
      {
        return m_showImages;
      }
      set
      {
        if (m_showImages != value)
        {
          m_showImages = value;

          this.RefreshAppearance(RefreshItem.Images);

          this.Saved = false;
        }
      }
    }

    #endregion properties

    private void StandardAppearance()
    {
      this.AllowDrop = true;

      this.AntiAliasing = true;
      this.AutoScroll = true;
      // Minimum scrollable area, so scrollbars appear once the control is smaller than this.
      this.AutoScrollMinSize = new Size(523, 402);
      this.BackColor = SystemColors.Window;
      this.PageUnit = GraphicsUnit.Pixel;
      // Users cannot re-attach link ends, draw new nodes with the mouse or edit labels in place;
      // items come only from the Display methods.
      this.CanChangeDst = false;
      this.CanChangeOrg = false;
      this.CanDrawNode = false;
      this.CanLabelEdit = false;

      this.Dock = DockStyle.Fill;
      this.LinkCreationMode = LinkCreationMode.Selected;
      this.LinkHandleSize = HandleSize.Small;
      this.MouseAction = MouseAction.SelectLink;
      this.Name = "m_pChart";

      this.Location = new Point(0, 28);
      this.Size = new Size(360, 292);
      this.TabIndex = 1;

      // Outline in 5x4 units: a body from (0,1) to (5,4) with a tab from x 0 to 2 along the top,
      // used as the default node shape.
      GraphicsPath gpFlow = new GraphicsPath(new Point[] { new Point( 0, 1),
                                                            new Point( 5, 1),
                                                            new Point( 5, 4),
                                                            new Point( 0, 4),
                                                            new Point( 0, 0),
                                                            new Point( 2, 0),
                                                            new Point( 2, 1) },
                                             new byte[] { Convert.ToByte(PathPointType.Start),
                                                            Convert.ToByte(PathPointType.Line),
                                                            Convert.ToByte(PathPointType.Line),
                                                            Convert.ToByte(PathPointType.Line),
                                                            Convert.ToByte(PathPointType.Line),
                                                            Convert.ToByte(PathPointType.Line),
                                                            Convert.ToByte(PathPointType.Line) } );

      this.DefNodeProp.Shape.Style = ShapeStyle.PolygonUser;
      this.DefNodeProp.Shape.GraphicsPath = gpFlow;
      // Default node text is the current default font in bold.
      this.DefNodeProp.Font = new System.Drawing.Font(this.DefNodeProp.Font, FontStyle.Bold);
    }

    #region IXmlSerializable members

    public String WriteType
    {
      get
      {
        // Type tag written alongside the custom data so the serializer knows which chart kind it
        // holds.
        return ("PackageChart");
      }
    }

    public void WriteData(XmlElement pXmlCustomData)
    {
      XmlElement xeElementVersion = pXmlCustomData.OwnerDocument.CreateElement("Version");
      XmlElement xeElementTextStyle = pXmlCustomData.OwnerDocument.CreateElement("TextStyle");
      XmlElement xeElementShowImages = pXmlCustomData.OwnerDocument.CreateElement("ShowImages");

      pXmlCustomData.AppendChild(xeElementVersion);
      pXmlCustomData.AppendChild(xeElementTextStyle);
      pXmlCustomData.AppendChild(xeElementShowImages);

      // Writes the control's current version, not m_version, so a saved file is stamped with the
      // version that wrote it.
      xeElementVersion.InnerText = m_pChartControl.Version;
      // Any style other than Name is written as DisplayName.
      xeElementTextStyle.InnerText = (m_textStyle == NameTextStyle.Name) ? "Name" : "DisplayName";
      xeElementShowImages.InnerText = m_showImages.ToString();

      XmlElement xeElementPreview = pXmlCustomData.OwnerDocument.CreateElement("Preview");

      pXmlCustomData.AppendChild(xeElementPreview);

      XmlElement xeElementImage = pXmlCustomData.OwnerDocument.CreateElement("Image");

      // The Preview element is always written, but it stays empty when the image export fails.
      if (this.ChartImageToXml(xeElementImage))
      {
        xeElementPreview.AppendChild(xeElementImage);
      }
    }

    public void ReadData(XmlElement pXmlCustomData)
    {
      XmlElement xeElementVersion = (XmlElement)pXmlCustomData.SelectSingleNode("Version");
      // A missing Version element throws; the message is formatted with m_version as it was before
      // this read.
      if (xeElementVersion == null)
      {
        throw new Exception(string.Format(m_pChartControl.l10n("ErrorMsg.ChartUnknownVersion"), m_version));
      }
      // Assigned before validation, so after a rejected read m_version holds the file's string.
      m_version = xeElementVersion.InnerText;

      XmlElement xeElementTextStyle = (XmlElement)pXmlCustomData.SelectSingleNode("TextStyle");
      XmlElement xeElementShowImages = (XmlElement)pXmlCustomData.SelectSingleNode("ShowImages");

      // Only "1.0.0" is accepted; for it both TextStyle and ShowImages elements must be present,
      // and ShowImages must parse as a boolean.
      if (m_version == "1.0.0")
      {
        m_textStyle = (xeElementTextStyle.InnerText == "Name") ? NameTextStyle.Name : NameTextStyle.DisplayName;
        m_showImages = Boolean.Parse(xeElementShowImages.InnerText);
      }
      else
      {
        // Any other version string is compared as System.Version, and a string in the wrong format
        // throws from this constructor. Example: control 1.2.0 and file 2.0 give the newer-version
        // error, while file 0.9 gives the unknown-version error. Both branches throw.
        Version version = new Version(m_pChartControl.Version);
        Version fileVersion = new Version(m_version);

        if (version < fileVersion)
        {
          throw new Exception(string.Format(m_pChartControl.l10n("ErrorMsg.ChartNewerVersion"), "\n", m_version, m_pChartControl.Version));
        }
        else
        {
          throw new Exception(string.Format(m_pChartControl.l10n("ErrorMsg.ChartUnknownVersion"), m_version));
        }
      }
    }

    #endregion IXmlSerializable members

    /// <summary>
    /// Returns false when the name exists and update is false or the entry is not a PackageNode. An
    /// existing node keeps its location and only its texts change. A new node takes the given
    /// position and the image index the control reports for PackageNode.ImageId.
    /// </summary>
    internal bool DisplayPackageNode(string name,
                                     string displayName,
                                     string description,
                                     bool update,
                                     PointF sPositionAddFlow)
    {
      if (m_pHtPackage.Contains(name))
      {
        if (update && m_pHtPackage[name] is PackageNode)
        {
          PackageNode pPackageNode = (PackageNode)m_pHtPackage[name];

          pPackageNode.Name = name;
          pPackageNode.DisplayName = displayName;
          pPackageNode.Description = description;
        }
        else
        {
          return false;
        }
      }
      else
      {
        PackageNode pPackage = new PackageNode( m_pChartControl,
                                                name,
                                                displayName,
                                                description,
                                                m_pChartControl.GetImageIndex(PackageNode.ImageId));

        pPackage.Location = sPositionAddFlow;

        this.Nodes.Add(pPackage);

        m_pHtPackage.Add(name, pPackage);
      }

      // Both the update path and the create path mark the chart modified.
      this.Saved = false;

      return true;
    }

    /// <summary>
    /// Returns false unless both names map to PackageNodes. An existing link returns the update
    /// flag and leaves Saved alone.
    /// </summary>
    internal bool DisplayDependencyLink(string packageFromName,
                                        string packageToName,
                                        bool update)
    {
      if (    m_pHtPackage.Contains(packageFromName)
           && m_pHtPackage.Contains(packageToName)
           && m_pHtPackage[packageFromName] is PackageNode
           && m_pHtPackage[packageToName] is PackageNode)
      {
        PackageNode pPackageFrom = (PackageNode)m_pHtPackage[packageFromName];
        PackageNode pPackageTo = (PackageNode)m_pHtPackage[packageToName];

        // Looks for the shape created at 478, which is a link in the from-node's incoming links
        // whose origin is the to-node. Every in-link is cast to DependencyLink.
        foreach (DependencyLink pLink in pPackageFrom.InLinks)
        {
          if (pLink.Org == pPackageTo)
          {
            // package dependency already exists; can't create again

            return update;
          }
        }

        // The link is added to the to-node's Links with the from-node as its other end.
        pPackageTo.Links.Add(new DependencyLink(m_pChartControl), pPackageFrom);

        this.Saved = false;

        return true;
      }
      else
      {
        return false;
      }
    }

    internal void RefreshAppearance(RefreshItem refreshItem)
    {
      // Bracketing with ChartUpdate lets the chart redraw once after all nodes refresh instead of
      // once per node.
      this.ChartUpdate = true;

      foreach (PackageNode pPackageNode in this.Nodes)
      {
        pPackageNode.RefreshAppearance(refreshItem);
      }

      this.ChartUpdate = false;
    }

    internal bool ChartGraphicsHasChanged()
    {
      // The baseline is null/Default right after a reset, so any undoable action since then makes
      // these differ.
      bool changed = m_pChangedItem != this.UndoItem || !(m_changeAction == this.UndoCode);

      if (changed)
      {
        this.Saved = false;
      }

      // Runs whether or not a change was found, so each call clears undo history and starts a new
      // baseline.
      this.ChartResetChangeState();

      return changed;
    }

    internal void UpdateNodeAlignment()
    {
      m_pChartControl.ShowWaitCursor = true;
      this.ChartUpdate = true;

      // Nodes are snapped only while a grid exists and is drawn.
      if (    this.Grid != Grid.None
           && this.Grid.Draw)
      {
        foreach (Node pNode in this.Nodes)
        {
          this.AlignNodeToGrid(pNode);
        }
      }

      this.ChartUpdate = false;
      m_pChartControl.ShowWaitCursor = false;
    }

    internal void UpdateNodeAlignment(Node pNode)
    {
      if (    this.Grid != Grid.None
           && this.Grid.Draw )
      {
        this.AlignNodeToGrid(pNode);
      }
    }

    internal bool DependencyLinkLinearize(DependencyLink pDependency)
    {
      // A link with more than its two end points is reduced to a straight line. The method returns
      // true whether or not anything changed.
      if (pDependency.Points.Count > 2)
      {
        pDependency.Points.Clear();

        this.Saved = false;
      }

      return true;
    }

    internal bool ChartAlign(PackageNode[] aPackage, ChartAlignment alignment)
    {
      try
      {
        m_pChartControl.ShowWaitCursor = true;
        this.ChartUpdate = true;

        // Array covariance lets the PackageNode array be passed as Node[] without copying.
        Node[] aNode = aPackage;

        CAlignmentHelper h = new CAlignmentHelper(aNode);

        h.Align(alignment);

        this.Saved = false;

        return true;
      }
      catch (Exception ex)
      {
        // Failures are reported through the control and the method falls through to return false.
        m_pChartControl.manageException(m_pChartControl.l10n("ErrorMsg.CannotAlignElements"), ex);
      }
      finally
      {
        // The finally block closes the update scope and restores the cursor on success, on failure
        // and on the early return.
        this.ChartUpdate = false;
        m_pChartControl.ShowWaitCursor = false;
      }

      return false;
    }

    internal void RemoveSelected()
    {
      // Selected items are gathered first so the selection is not enumerated while items are being
      // removed.
      List<PackageNode> aPackage = new List<PackageNode>();
      List<DependencyLink> aDependency = new List<DependencyLink>();

      foreach (Item pItem in this.SelectedItems)
      {
        if (pItem is PackageNode)
        {
          aPackage.Add((PackageNode)pItem);
        }
        else if (pItem is DependencyLink)
        {
          aDependency.Add((DependencyLink)pItem);
        }
      }

      foreach (PackageNode pPackage in aPackage)
      {
        this.RemovePackage(pPackage.Name);
      }

      foreach (DependencyLink pDependency in aDependency)
      {
        this.RemoveDependencyLink(pDependency);
      }

      // The item under the pointer is also removed even if it is not selected; if it was already
      // removed by name, RemovePackage finds nothing and returns false.
      if (this.PointedItem is PackageNode)
      {
        this.RemovePackage(((PackageNode)this.PointedItem).Name);
      }
      else if (this.PointedItem is DependencyLink)
      {
        this.RemoveDependencyLink((DependencyLink)this.PointedItem);
      }
    }

    internal void RemoveDependencyLink(DependencyLink pLink)
    {
      pLink.Remove();

      this.Saved = false;
    }

    internal bool RemovePackage(string packageName)
    {
      try
      {
        if (m_pHtPackage.Contains(packageName))
        {
          PackageNode pPackage = (PackageNode)m_pHtPackage[packageName];

          // The name leaves the map before the node leaves the chart. Exceptions from either step
          // are reported, and the method returns false.
          m_pHtPackage.Remove(packageName);

          pPackage.Remove();

          this.Saved = false;

          return true;
        }
      }
      catch (Exception ex)
      {
        m_pChartControl.manageException(String.Format(m_pChartControl.l10n("ErrorMsg.CannotRemovePackageN"), packageName), ex);
      }

      return false;
    }

    internal bool ChartOrder(PackageNode[] aPackage, DependencyLink[] aDependency, ItemZOrder zOrder)
    {
      m_pChartControl.ShowWaitCursor = true;
      this.ChartUpdate = true;

      // For Front, links are raised first and packages after them, so packages end above the
      // links. For Back, packages are lowered first and links after them, so links end lowest.
      // Within each array the last item ends frontmost or backmost.
      if (zOrder == ItemZOrder.Front)
      {
        foreach (Item pItem in aDependency)
        {
          switch (zOrder)
          {
            case ItemZOrder.Front: pItem.ZOrder = this.Items.Count - 1; break;
            case ItemZOrder.Back: pItem.ZOrder = 0; break;
          }
        }

        foreach (Item pItem in aPackage)
        {
          switch (zOrder)
          {
            case ItemZOrder.Front: pItem.ZOrder = this.Items.Count - 1; break;
            case ItemZOrder.Back: pItem.ZOrder = 0; break;
          }
        }
      }
      else
      {
        foreach (Item pItem in aPackage)
        {
          switch (zOrder)
          {
            case ItemZOrder.Front: pItem.ZOrder = this.Items.Count - 1; break;
            case ItemZOrder.Back: pItem.ZOrder = 0; break;
          }
        }

        foreach (Item pItem in aDependency)
        {
          switch (zOrder)
          {
            case ItemZOrder.Front: pItem.ZOrder = this.Items.Count - 1; break;
            case ItemZOrder.Back: pItem.ZOrder = 0; break;
          }
        }
      }

      this.Saved = false;
      this.ChartUpdate = false;
      m_pChartControl.ShowWaitCursor = false;

      return true;
    }

    internal void RefreshHashtables()
    {
      // Rebuilds the map from Nodes after they change by other means. A duplicate node name makes
      // Hashtable.Add throw ArgumentException.
      m_pHtPackage.Clear();

      foreach (PackageNode pPackageNode in this.Nodes)
      {
        m_pHtPackage.Add(pPackageNode.Name, pPackageNode);
      }
    }

    private void AlignNodeToGrid(Node pNode)
    {
      // Snap example with a 10x10 grid: X 37 becomes 30, X 6 becomes 10 and X 4 becomes 0. Values
      // above one cell round down to a multiple, while values up to one cell round to 0 or one
      // cell at the half-cell mark.
      SizeF gridSize = new SizeF ( this.Grid.Size.Width,
                                   this.Grid.Size.Height );
      // transform position to align nodes on grid

      PointF newPosition = pNode.Location;

      if (newPosition.X > gridSize.Width)
      {
        newPosition.X -= newPosition.X % gridSize.Width;
      }
      else if (newPosition.X >= gridSize.Width / 2)
      {
        newPosition.X = gridSize.Width;
      }
      else
      {
        newPosition.X = 0;
      }

      if (newPosition.Y > gridSize.Height)
      {
        newPosition.Y -= newPosition.Y % gridSize.Height;
      }
      else if (newPosition.Y >= gridSize.Height / 2)
      {
        newPosition.Y = gridSize.Height;
      }
      else
      {
        newPosition.Y = 0;
      }

      // Saved is cleared only when the position actually moves.
      if (pNode.Location != newPosition)
      {
        this.Saved = false;
      }

      pNode.Location = newPosition;

      // resize node

      newPosition.X += pNode.Size.Width;
      newPosition.Y += pNode.Size.Height;

      // The right and bottom edges are floored to grid lines. Example: location 30 with width 25
      // gives an edge of 55, floored to 50, so the new width is 20.
      SizeF modulo = new SizeF( newPosition.X % gridSize.Width,
                                newPosition.Y % gridSize.Height );
      newPosition.X -= modulo.Width;
      newPosition.Y -= modulo.Height;

      SizeF newSize = new SizeF(newPosition.X - pNode.Location.X,
                                newPosition.Y - pNode.Location.Y);

      if (pNode.Size != newSize)
      {
        this.Saved = false;
      }

      pNode.Size = newSize;
    }

    private bool ChartImageToXml(XmlElement xeElementImage)
    {
      try
      {
        // Exports the chart as a metafile and encodes it as base64 PNG; any exception is swallowed
        // and reported as false, so WriteData leaves out the image.
        System.Drawing.Imaging.Metafile pExportImage = ExportMetafile(false, false, false);

        xeElementImage.InnerText = MetafileUtils.ToBase64Png(pExportImage);

        return true;
      }
      catch
      {
        return false;
      }
    }

    private void ChartResetChangeState()
    {
      // Pending window messages are processed before undo/redo history is cleared and the baseline
      // returns to null/Default.
      Application.DoEvents();

      this.ResetUndoRedo();

      m_pChangedItem = null;
      m_changeAction = Lassalle.Flow.Action.Default;
    }

    private void SetShowGrid(bool showGrid)
    {
      if (m_showGrid == true)
      {
        // Turning the grid on installs a black 10x10 square grid and snaps every existing node to
        // it.
        this.Grid = new Grid(true, true, GridStyle.Square, Color.Black, new Size(10, 10));

        this.UpdateNodeAlignment();
      }
      else
      {
        // Turning the grid off leaves nodes where the grid put them.
        this.Grid = Grid.None;
      }
    }
  }
}
