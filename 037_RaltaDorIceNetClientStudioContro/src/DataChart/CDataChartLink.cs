/*
 * Represents one relationship on the data chart as a drawn connector that carries a relationship
 * id, a type name, a type display name and a description. The chart's text style decides whether
 * the label shows the type name, the display name or nothing, and the description becomes the
 * tooltip. Colour methods mark the link as normal, deleted, created or changed. WriteData and
 * ReadData save and restore the four values as a Relationship XML element, and ReadData interprets
 * the element according to the chart's stored format version.
 */
using System.Drawing;
using System.Windows.Forms;
using System.Xml;

using Lassalle.Flow;

using RaltaDor.IceNet.Client.ChartLib.Chart;
using RaltaDor.IceNet.Client.Studio.Controls.ChartUtils;
using RaltaDor.IceNet.Client.Studio.UI.Configuration;
using RaltaDor.IceNet.Sdk;

namespace RaltaDor.IceNet.Client.Studio.Controls.DataChart;

internal class CDataChartLink : Link, ILink
{
  /// <summary>
  /// Shared with the owning chart, whose TextStyle drives the label and whose Version drives
  /// ReadData, so it must be non-null before any refresh.
  /// </summary>
  private readonly DataChartControl m_pChartControl;
  private string m_id;
  private string m_typeName;
  private string m_typeDisplayname;
  private string m_description;

  internal CDataChartLink(DataChartControl pChartControl, string id, string typeName, string typeDisplayName, string description)
  {
    m_pChartControl = pChartControl;
    m_id = id;
    m_typeName = typeName;
    m_typeDisplayname = typeDisplayName;
    m_description = description;
    StandardAppearance();
    RefreshAppearance(RefreshItem.All);
  }

  /// <summary>
  /// Used when the link is about to be filled by ReadData: all four fields stay null, and Text and
  /// Tooltip are not touched here.
  /// </summary>
  internal CDataChartLink(DataChartControl pChartControl)
  {
    m_pChartControl = pChartControl;
    StandardAppearance();
  }

  internal string Id
  {
    get => m_id;
    // No refresh follows because the id never appears in the label or tooltip.
    set
    {
      if(m_id != value)
      {
        m_id = value;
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
    get => m_typeDisplayname;
    set
    {
      if(m_typeDisplayname != value)
      {
        m_typeDisplayname = value;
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

  /// <summary>
  /// Darstellung des Links im Normalzustand
  /// </summary>
  internal void StandardAppearance()
  {
    // These values are the reset point that the other appearance methods overwrite; the arrow is
    // drawn filled at the destination end.
    DrawColor = Color.Black;
    TextColor = Color.Black;
    ArrowDst.Angle = ArrowAngle.Normal;
    ArrowDst.Filled = true;
    OrientedText = true;
  }

  /// <summary>
  /// Darstellung des Links im gelöschten Zustand
  /// </summary>
  internal void DeletedAppearance()
  {
    DrawColor = Color.Red;
    TextColor = Color.Red;
  }

  /// <summary>
  /// Darstellung des Links im erstellten Zustand
  /// </summary>
  internal void CreatedAppearance()
  {
    DrawColor = Color.Green;
    TextColor = Color.Green;
  }

  /// <summary>
  /// Darstellung des Links im geänderten Zustand
  /// </summary>
  internal void ChangedAppearance()
  {
    // The line turns yellow, but the text stays black.
    DrawColor = Color.Yellow;
    TextColor = Color.Black;
  }

  /// <summary>
  /// Each switch runs independently: All and Offline update both the label and the tooltip, Texts
  /// updates only the label, and Properties updates only the tooltip. Any other value changes
  /// nothing on a link.
  /// </summary>
  internal void RefreshAppearance(RefreshItem refreshItem)
  {
    switch(refreshItem)
    {
      case RefreshItem.All:
      case RefreshItem.Texts:
      case RefreshItem.Offline:

        switch(m_pChartControl.Chart.TextStyle)
        {
          case NameTextStyle.Name:
            Text = m_typeName;
            break;

          case NameTextStyle.DisplayName:
            Text = m_typeDisplayname;
            break;

          case NameTextStyle.Presentation:
            // In Presentation style a link shows no label at all.
            Text = "";
            break;

          default:
            // An unlisted text style keeps whatever label was set before.
            break;
        }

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
  }

  #region DataChart.diagram API

  /// <summary>
  /// Tag under which the chart serializer stores this link's custom data.
  /// </summary>
  public string WriteType => "DataChartRelationship";

  /// <summary>
  /// Appends one Relationship element with Id, TypeName, TypeDisplayName and Description children,
  /// in the same shape that ReadData expects for formats 2.2.2 to 2.2.4.
  /// </summary>
  public void WriteData(XmlElement xeCustomData)
  {
    XmlElement xeRelationship = xeCustomData.OwnerDocument.CreateElement("Relationship");
    XmlElement xeId = xeCustomData.OwnerDocument.CreateElement("Id");
    XmlElement xeTypeName = xeCustomData.OwnerDocument.CreateElement("TypeName");
    XmlElement xeTypeDisplayName = xeCustomData.OwnerDocument.CreateElement("TypeDisplayName");
    XmlElement xeDescription = xeCustomData.OwnerDocument.CreateElement("Description");

    xeCustomData.AppendChild(xeRelationship);
    xeRelationship.AppendChild(xeId);
    xeRelationship.AppendChild(xeTypeName);
    xeRelationship.AppendChild(xeTypeDisplayName);
    xeRelationship.AppendChild(xeDescription);

    xeId.InnerText = m_id;
    xeTypeName.InnerText = m_typeName;
    xeTypeDisplayName.InnerText = m_typeDisplayname;
    xeDescription.InnerText = m_description;
  }

  /// <summary>
  /// Requires a Relationship child in xeCustomData, because every lookup below goes through it.
  /// Unlike the node, this method does not refresh the label or tooltip afterwards.
  /// </summary>
  public void ReadData(XmlElement xeCustomData)
  {
    XmlElement xeRelationship = (XmlElement)xeCustomData.SelectSingleNode("Relationship");
    XmlElement xeId = (XmlElement)xeRelationship.SelectSingleNode("Id");
    XmlElement xeTypeName = (XmlElement)xeRelationship.SelectSingleNode("TypeName");
    XmlElement xeTypeDisplayName = (XmlElement)xeRelationship.SelectSingleNode("TypeDisplayName");
    XmlElement xeDescription = (XmlElement)xeRelationship.SelectSingleNode("Description");

    // Fields are read according to the chart file's format version; for a version that is not
    // listed, all fields keep their current values.
    switch(m_pChartControl.Chart.Version)
    {
      case "2.2.4":

        m_id = xeId.InnerText;
        m_typeName = xeTypeName.InnerText;
        m_typeDisplayname = xeTypeDisplayName.InnerText;
        m_description = xeDescription.InnerText;
        break;

      case "2.2.3":

        m_id = xeId.InnerText;
        m_typeName = xeTypeName.InnerText;
        m_typeDisplayname = xeTypeDisplayName.InnerText;
        m_description = xeDescription.InnerText;
        break;

      case "2.2.2":

        m_id = xeId.InnerText;
        m_typeName = xeTypeName.InnerText;
        m_typeDisplayname = xeTypeDisplayName.InnerText;
        m_description = xeDescription.InnerText;
        break;

      case "2.2.1":

        // Format 2.2.1 stored one Name element, which fills both the type name and the display
        // name.
        XmlElement xeName = (XmlElement)xeRelationship.SelectSingleNode("Name");

        m_id = xeId.InnerText;
        m_typeName = xeName.InnerText;
        m_typeDisplayname = xeName.InnerText;
        m_description = xeDescription.InnerText;
        break;

      case "2.2.0":

        // Formats 2.2.0 and 2.1.0 restore only the id.
        m_id = xeId.InnerText;
        break;

      case "2.1.0":

        m_id = xeId.InnerText;
        break;
    }
  }

  #endregion
}
