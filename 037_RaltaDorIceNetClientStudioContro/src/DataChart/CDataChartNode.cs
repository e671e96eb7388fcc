/*
 * Represents one data object on the chart as a rounded box node that holds its id, name,
 * description, type identifiers and a cached image index. RefreshAppearance is the single place
 * that turns this state and the chart's settings (text style, image display, per-type colours)
 * into label, tooltip, image and fill, and each setter asks it to update only the affected part.
 * WriteData and ReadData persist the state as an Object XML element; ReadData then refreshes in
 * Offline mode, which reuses the stored image index instead of asking the control for one.
 * GetCommands builds the node's context menu, whose remove and delete actions go back to the chart
 * control.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;

using Lassalle.Flow;

using RaltaDor.IceNet.Client.ChartLib.Chart;
using RaltaDor.IceNet.Client.Studio.Controls.ChartUtils;
using RaltaDor.IceNet.Client.Studio.Resources.Images.Utils;
using RaltaDor.IceNet.Client.Studio.UI.Configuration;
using RaltaDor.IceNet.Client.Studio.WebProxy;
using RaltaDor.IceNet.Sdk;

namespace RaltaDor.IceNet.Client.Studio.Controls.DataChart;

internal class CDataChartNode : Node, INode
{
  private readonly DataChartControl m_pChartControl;
  private string m_id;
  private string m_name;
  private string m_description;
  private string m_typeId;
  private string m_typeName;
  private string m_typeDisplayName;
  /// <summary>
  /// Stays -1 until an image index is resolved. A value above -1 is reused by RefreshAppearance, so
  /// the image is looked up only once.
  /// </summary>
  private int m_hiddenImageIndex = -1;

  internal CDataChartNode(DataChartControl pDataChart, string id, string name, string description, string typeId, string typeName, string typeDisplayName, int hiddenImageIndex)
  {
    m_pChartControl = pDataChart;
    m_id = id;
    m_name = name;
    m_description = description;
    m_typeId = typeId;
    m_typeName = typeName;
    m_typeDisplayName = typeDisplayName;
    m_hiddenImageIndex = hiddenImageIndex;
    StandardAppearance();
    RefreshAppearance(RefreshItem.All);
  }

  /// <summary>
  /// Used when the node is about to be filled by ReadData; until then every field is unset apart
  /// from the image index of -1.
  /// </summary>
  internal CDataChartNode(DataChartControl pChartControl)
  {
    m_pChartControl = pChartControl;
    StandardAppearance();
  }

  internal string Id
  {
    get => m_id;
    set
    {
      // Changing the id triggers no refresh, because the id never appears on the node.
      if(m_id != value)
      {
        m_id = value;
      }
    }
  }

  internal string Name
  {
    get => m_name;
    set
    {
      if(m_name != value)
      {
        m_name = value;
        RefreshAppearance(RefreshItem.Texts);
      }
    }
  }

  internal string Description
  {
    get => m_description;
    set
    {
      if(m_description != value)
      {
        m_description = value;
        RefreshAppearance(RefreshItem.Properties);
      }
    }
  }

  internal string TypeName
  {
    get => m_typeName;
    set
    {
      if(m_typeName != value)
      {
        m_typeName = value;
        RefreshAppearance(RefreshItem.Texts);
      }
    }
  }

  internal string TypeDisplayName
  {
    get => m_typeDisplayName;
    set
    {
      if(m_typeDisplayName != value)
      {
        m_typeDisplayName = value;
        RefreshAppearance(RefreshItem.Texts);
      }
    }
  }

  internal int HiddenImageIndex
  {
    get => m_hiddenImageIndex;
    set
    {
      if(m_hiddenImageIndex != value)
      {
        m_hiddenImageIndex = value;
        // Only the image branch of RefreshAppearance runs, and it also rebuilds the text.
        RefreshAppearance(RefreshItem.Images);
      }
    }
  }

  /// <summary>
  /// Darstellung des Objekts im Normalzustand
  /// </summary>
  internal void StandardAppearance()
  {
    FillColor = Color.White;
    DrawColor = Color.Black;
    // Reads the box size from the chart, so m_pChartControl must already be assigned; both
    // constructors assign it before calling this.
    Size = m_pChartControl.Chart.ObjBoxSize;
    Shape.Style = ShapeStyle.Rounded;
  }

  /// <summary>
  /// Darstellung des Objekts im gelöschten Zustand
  /// </summary>
  internal void DeletedAppearance()
  {
    DrawColor = Color.Red;
    TextColor = Color.Red;
  }

  /// <summary>
  /// Darstellung des Objekts im geänderten Zustand
  /// </summary>
  internal void ChangedAppearance()
  {
    // Only the fill changes, so the border and text colours stay as they were.
    FillColor = Color.Yellow;
  }

  /// <summary>
  /// Each switch handles one part: label, tooltip, image, and colour. A single call can update
  /// several parts, and All covers every part. Offline covers label, tooltip and image but not
  /// colour, and it never asks the control for a new image index.
  /// </summary>
  internal void RefreshAppearance(RefreshItem refreshItem)
  {
    switch(refreshItem)
    {
      case RefreshItem.All:
      case RefreshItem.Texts:
      // Unlike a link, a node also rebuilds its label on Properties.
      case RefreshItem.Properties:
      case RefreshItem.Offline:
        string text = "";

        // "Darstellungsart" ist nicht "Darstellung", also auch die Typbezeichnung aktualisieren
        if(m_pChartControl.Chart.ShowImages == false && m_pChartControl.Chart.TextStyle != NameTextStyle.Presentation)
        {
          // The type label is added only when no image is shown. For example, with ShowImages
          // false, TextStyle Name, type name "Server" and name "A", the label becomes
          // "Server\n\nA". DisplayName style uses the display name instead.
          text += m_pChartControl.Chart.TextStyle == NameTextStyle.Name ? m_typeName : m_typeDisplayName;
          text += "\n\n";
        }

        Text = text + m_name;
        break;

      default:
        break;
    }

    switch(refreshItem)
    {
      case RefreshItem.All:
      case RefreshItem.Properties:
      case RefreshItem.Offline:

        Tooltip = m_description;
        break;

      default:
        break;
    }

    switch(refreshItem)
    {
      case RefreshItem.All:
      case RefreshItem.Images:
      case RefreshItem.Offline:

        if(m_pChartControl.Chart.ShowImages)
        {
          if(m_hiddenImageIndex > -1)
          {
            // Reuses the cached index, which also covers nodes loaded from XML.
            ImageIndex = m_hiddenImageIndex;
          }
          else if(refreshItem != RefreshItem.Offline)
          {
            // Only a live refresh asks the control for an index and caches it. During Offline with
            // no cached index, ImageIndex keeps its previous value.
            m_hiddenImageIndex = m_pChartControl.GetImageIndex(m_typeName);
            ImageIndex = m_hiddenImageIndex;
          }

          // Showing an image removes the type prefix from the label, so the label is rebuilt. The
          // nested call with Texts only enters the text branch, so it cannot recurse again.
          RefreshAppearance(RefreshItem.Texts);
        }
        else
        {
          // -1 clears the image, and the label rebuild adds the type prefix back.
          ImageIndex = -1;
          RefreshAppearance(RefreshItem.Texts);
        }

        break;

      default:
        break;
    }

    // The fill changes only if the chart has a colour for this type name; otherwise the current
    // fill stays.
    if(refreshItem == RefreshItem.Colors || refreshItem == RefreshItem.All)
    {
      if(m_pChartControl.Chart.ObjectTypeColors.Contains(m_typeName))
      {
        FillColor = (Color)m_pChartControl.Chart.ObjectTypeColors[m_typeName];
      }
    }
  }

  #region DataChart.diagram API

  public string WriteType => "DataChartObject";

  /// <summary>
  /// Loads the type id lazily. When it is null or empty, the id is fetched once from the data
  /// service using the object id and then cached, so later reads make no service call.
  /// </summary>
  public string TypeId
  {
    get
    {
      // TypeId wird geladen
      if(String.IsNullOrEmpty(m_typeId))
      {
        ObjectInfo pInfo;
        ControlsConfig.Settings.DataService.ObjectGetInfo(m_id, out pInfo);
        m_typeId = pInfo.ObjTypeId;
      }

      return m_typeId;
    }
  }

  /// <summary>
  /// Appends one Object element. Its children include HiddenImageIndex, so a reloaded chart can
  /// restore images without looking them up.
  /// </summary>
  public void WriteData(XmlElement xeCustomData)
  {
    XmlElement xeObject = xeCustomData.OwnerDocument.CreateElement("Object");
    XmlElement xeId = xeCustomData.OwnerDocument.CreateElement("Id");
    XmlElement xeName = xeCustomData.OwnerDocument.CreateElement("Name");
    XmlElement xeDescription = xeCustomData.OwnerDocument.CreateElement("Description");
    XmlElement xeTypeName = xeCustomData.OwnerDocument.CreateElement("TypeName");
    XmlElement xeTypeDisplayName = xeCustomData.OwnerDocument.CreateElement("TypeDisplayName");
    XmlElement xeHiddenImageIndex = xeCustomData.OwnerDocument.CreateElement("HiddenImageIndex");

    xeCustomData.AppendChild(xeObject);
    xeObject.AppendChild(xeId);
    xeObject.AppendChild(xeName);
    xeObject.AppendChild(xeDescription);
    xeObject.AppendChild(xeTypeName);
    xeObject.AppendChild(xeTypeDisplayName);
    xeObject.AppendChild(xeHiddenImageIndex);

    xeId.InnerText = m_id;
    xeName.InnerText = m_name;
    xeDescription.InnerText = m_description;
    xeTypeName.InnerText = m_typeName;
    xeTypeDisplayName.InnerText = m_typeDisplayName;
    // The cached index is written as decimal text, for example "-1" when no image was ever
    // resolved, which Int32.Parse in ReadData reads back.
    xeHiddenImageIndex.InnerText = m_hiddenImageIndex.ToString();
  }

  /// <summary>
  /// Requires an Object child in xeCustomData. For formats 2.2.0 and later, HiddenImageIndex must
  /// contain integer text, or Int32.Parse throws.
  /// </summary>
  public void ReadData(XmlElement xeCustomData)
  {
    XmlElement xeObject = (XmlElement)xeCustomData.SelectSingleNode("Object");
    XmlElement xeId = (XmlElement)xeObject.SelectSingleNode("Id");
    XmlElement xeName = (XmlElement)xeObject.SelectSingleNode("Name");
    XmlElement xeDescription = (XmlElement)xeObject.SelectSingleNode("Description");
    XmlElement xeTypeName = (XmlElement)xeObject.SelectSingleNode("TypeName");
    XmlElement xeTypeDisplayName = (XmlElement)xeObject.SelectSingleNode("TypeDisplayName");
    XmlElement xeHiddenImageIndex = (XmlElement)xeObject.SelectSingleNode("HiddenImageIndex");

    // For a version that is not listed, the fields keep their current values, but the Offline
    // refresh below still runs.
    switch(m_pChartControl.Chart.Version)
    {
      case "2.2.4":

        m_id = xeId.InnerText;
        m_name = xeName.InnerText;
        m_description = xeDescription.InnerText;
        m_typeName = xeTypeName.InnerText;
        m_typeDisplayName = xeTypeDisplayName.InnerText;
        m_hiddenImageIndex = Int32.Parse(xeHiddenImageIndex.InnerText);
        break;

      case "2.2.3":

        m_id = xeId.InnerText;
        m_name = xeName.InnerText;
        m_description = xeDescription.InnerText;
        m_typeName = xeTypeName.InnerText;
        m_typeDisplayName = xeTypeDisplayName.InnerText;
        m_hiddenImageIndex = Int32.Parse(xeHiddenImageIndex.InnerText);
        break;

      case "2.2.2":

        m_id = xeId.InnerText;
        m_name = xeName.InnerText;
        m_description = xeDescription.InnerText;
        m_typeName = xeTypeName.InnerText;
        m_typeDisplayName = xeTypeDisplayName.InnerText;
        m_hiddenImageIndex = Int32.Parse(xeHiddenImageIndex.InnerText);
        break;

      case "2.2.1":

        m_id = xeId.InnerText;
        m_name = xeName.InnerText;
        m_description = xeDescription.InnerText;
        m_typeName = xeTypeName.InnerText;
        m_typeDisplayName = xeTypeDisplayName.InnerText;
        m_hiddenImageIndex = Int32.Parse(xeHiddenImageIndex.InnerText);
        break;

      case "2.2.0":

        m_id = xeId.InnerText;
        m_name = xeName.InnerText;
        m_description = xeDescription.InnerText;
        m_typeName = xeTypeName.InnerText;
        m_typeDisplayName = xeTypeDisplayName.InnerText;
        m_hiddenImageIndex = Int32.Parse(xeHiddenImageIndex.InnerText);
        break;

      case "2.1.0":

        // Format 2.1.0 has no HiddenImageIndex, so the index keeps its current value; on a node
        // built for loading this is -1.
        m_id = xeId.InnerText;
        m_name = xeName.InnerText;
        m_description = xeDescription.InnerText;
        m_typeName = xeTypeName.InnerText;
        m_typeDisplayName = xeTypeDisplayName.InnerText;
        break;
    }

    // Offline rebuilds the label, tooltip and image from the loaded values. It makes no image
    // lookup and applies no type colour.
    RefreshAppearance(RefreshItem.Offline);
  }

  #endregion

  #region Kontextmenu

  /// <summary>
  /// Builds a new set of context menu items on each call: show-related submenus for outgoing and
  /// incoming relationships, and optional create submenus when the chart has AdvancedMenu set. A
  /// separator follows, then the Remove and Delete entries.
  /// </summary>
  internal ToolStripItem[] GetCommands()
  {
    List<ToolStripItem> commands = new List<ToolStripItem>();

    // Beziehungen ausgehend ein-/ausblenden
    ToolStripMenuItem umOutgoingRelationships = new ToolStripMenuItem(m_pChartControl.l10n("ContextMenu.ShowObjectsTo"));
    umOutgoingRelationships.ImageIndex = CImageHelper.GetIndex("System-ArrowRight");
    commands.Add(umOutgoingRelationships);

    // The chart control builds the submenu entries from this node's id, name and type values, once
    // for each direction.
    umOutgoingRelationships.DropDownItems.AddRange(m_pChartControl.CreateRelationshipCommands(m_id, m_name, m_typeName, m_typeDisplayName, RelDirection.Outgoing));

    umOutgoingRelationships.Enabled = umOutgoingRelationships.DropDownItems.Count > 1; // drop down item "all .." always exists

    umOutgoingRelationships.DropDown.ImageList = CImageHelper.ImageList;

    // Beziehungen eingehend ein-/ausblenden
    ToolStripMenuItem umIncomingRelationships = new ToolStripMenuItem(m_pChartControl.l10n("ContextMenu.ShowObjectsFrom"));
    umIncomingRelationships.ImageIndex = CImageHelper.GetIndex("System-ArrowLeft");
    commands.Add(umIncomingRelationships);

    umIncomingRelationships.DropDownItems.AddRange(m_pChartControl.CreateRelationshipCommands(m_id, m_name, m_typeName, m_typeDisplayName, RelDirection.Incoming));

    umIncomingRelationships.Enabled = umIncomingRelationships.DropDownItems.Count > 1; // drop down item "all .." always exists

    umIncomingRelationships.DropDown.ImageList = CImageHelper.ImageList;

    if(m_pChartControl.Chart.AdvancedMenu)
    {
      // Erweiterte Kontextmenüpunkte

      // Neue Objekt ausgehend einfügen
      ToolStripMenuItem umCreateOutgoingRelationships = new ToolStripMenuItem(m_pChartControl.l10n("ContextMenu.CreateRelatedObjectOutgoing"));
      umCreateOutgoingRelationships.ImageIndex = CImageHelper.GetIndex("System-ArrowRight");
      commands.Add(umCreateOutgoingRelationships);
      umCreateOutgoingRelationships.DropDownItems.AddRange(m_pChartControl.CreateRelatedObjectTypesCommand(m_id, RelDirection.Outgoing));
      // These submenus have no fixed extra entry, so one related object type is enough to enable
      // them.
      umCreateOutgoingRelationships.Enabled = umCreateOutgoingRelationships.DropDownItems.Count > 0;
      umCreateOutgoingRelationships.DropDown.ImageList = CImageHelper.ImageList;

      // Neue Objekt eingehend einfügen
      ToolStripMenuItem umCreateIncomingRelationships = new ToolStripMenuItem(m_pChartControl.l10n("ContextMenu.CreateRelatedObjectIncoming"));
      umCreateIncomingRelationships.ImageIndex = CImageHelper.GetIndex("System-ArrowLeft");
      umCreateIncomingRelationships.DropDown.ImageList = CImageHelper.ImageList;
      commands.Add(umCreateIncomingRelationships);
      umCreateIncomingRelationships.DropDownItems.AddRange(m_pChartControl.CreateRelatedObjectTypesCommand(m_id, RelDirection.Incoming));
      umCreateIncomingRelationships.Enabled = umCreateIncomingRelationships.DropDownItems.Count > 0;
    }

    // Separates the navigation and create entries from the remove and delete actions.
    commands.Add(new ToolStripSeparator());

    // Ausblenden
    ToolStripMenuItem umRemove = new ToolStripMenuItem(m_pChartControl.l10n("ContextMenu.Remove"));
    umRemove.ImageIndex = CImageHelper.GetIndex("System-Remove");
    // Remove is handled by the chart itself.
    umRemove.Click += this.Menu_RemoveClick;
    commands.Add(umRemove);

    // Löschen
    ToolStripMenuItem umDelete = new ToolStripMenuItem(m_pChartControl.l10n("ContextMenu.DeleteObject"));
    umDelete.ImageIndex = CImageHelper.GetIndex("System-Delete");
    // Delete goes to the chart control, unlike Remove.
    umDelete.Click += this.Menu_DeleteClick;
    commands.Add(umDelete);

    return commands.ToArray();
  }

  private void Menu_RemoveClick(object sender, EventArgs e)
  {
    m_pChartControl.Chart.UserActionRemoveObject(this);
  }

  private void Menu_DeleteClick(object sender, EventArgs e)
  {
    m_pChartControl.UserActionDeleteObject(this);
  }

  #endregion
}
