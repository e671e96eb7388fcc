/*
 * Represents an object type as an owner-drawn node in the model chart. The node holds a name,
 * display name, description, abstract flag, a cached image index and three attribute definition
 * lists that are parallel by index. Property setters and ReadData push changes to the visible node
 * through RefreshAppearance, which reads the chart's text style, image and color settings from the
 * owning ModelChartControl. WriteData and ReadData store the node in a CustomData element, and
 * ReadData picks which elements to read from the chart's Version string. GetToolStripMenuItems
 * builds the node's context menu, and each menu handler forwards to the chart control.
 */
using System;
using System.Collections.Generic;
using System.Xml;

using Lassalle.Flow;

using RaltaDor.IceNet.Client.ChartLib.Chart;
using RaltaDor.IceNet.Client.Studio.Controls.ChartUtils;
using RaltaDor.IceNet.Client.Studio.Resources.Texts;
using RaltaDor.IceNet.Client.Studio.Resources.Images.Utils;
using RaltaDor.IceNet.Client.Studio.WebProxy;


namespace RaltaDor.IceNet.Client.Studio.Controls.ModelChart
{
	internal class CObjTypeNode : Node, INode, IBaseInterface
	{
		/// <summary>
		/// Owning chart control. Every appearance, lookup and menu action goes through it, so it
		/// must be set before StandardAppearance runs.
		/// </summary>
		ModelChartControl m_pChartControl;

		string m_id;
		string m_name;
		string m_displayName;
		string m_description;
		bool m_isAbstract;
		NameTextStyle previousNameTextStyle;
		/// <summary>
		/// Cached image index, where -1 means not yet looked up. RefreshAppearance fills it from
		/// GetImageIndex on the first image refresh that is not Offline, as long as images are
		/// shown.
		/// </summary>
		int m_hiddenImageIndex = -1;

		/// <summary>
		/// Entry i of each of these three lists describes the same attribute definition. The
		/// storage type list may be empty or shorter than the others, and
		/// AttributeDefinitionWithType and WriteData both handle that case.
		/// </summary>
		List<string> m_lAttributeDefinitionName = new List<string>();
		List<string> m_lAttributeDefinitionDisplayName = new List<string>();
		List<AttrStorageType> m_lAttributeDefinitionStorageType = new List<AttrStorageType>();

		#region Constructor
		/// <summary>
		/// The attribute arrays are copied only when names and display names are both non-null and
		/// equally long. Storage types are added only if they also match that length; otherwise the
		/// storage list stays empty and no type prefixes are shown. The constructor then applies
		/// the standard look and a full refresh.
		/// </summary>
		public CObjTypeNode(ModelChartControl modelChartControl, string id, string name, string displayName, string description, bool isAbstract, int hiddenImageIndex, string[] aAttributeDefinitionName, string[] aAttributeDefinitionDisplayName, AttrStorageType[] aAttributeDefinitionStorageType)
		{
			m_pChartControl = modelChartControl;
			m_id = id;
			m_name = name;
			m_displayName = displayName;
			m_description = description;
			m_isAbstract = isAbstract;
			m_hiddenImageIndex = hiddenImageIndex;

			if (aAttributeDefinitionName != null && aAttributeDefinitionDisplayName != null && aAttributeDefinitionName.Length == aAttributeDefinitionDisplayName.Length)
			{
				m_lAttributeDefinitionName.AddRange(aAttributeDefinitionName);
				m_lAttributeDefinitionDisplayName.AddRange(aAttributeDefinitionDisplayName);

				if (aAttributeDefinitionStorageType != null && aAttributeDefinitionName.Length == aAttributeDefinitionStorageType.Length)
				{
					m_lAttributeDefinitionStorageType.AddRange(aAttributeDefinitionStorageType);
				}
			}

			StandardAppearance();
			RefreshAppearance(RefreshItem.All);
		}
		/// <summary>
		/// Sets only the control and the standard look. Text, tooltip and image stay unset until
		/// ReadData or RefreshAppearance runs.
		/// </summary>
		internal CObjTypeNode(ModelChartControl modelChartControl)
		{
			m_pChartControl = modelChartControl;
			StandardAppearance();
		}
		#endregion


		#region Interface

		/// <summary>
		/// The setters for Name, Id and DisplayName refresh only the node text, and only when the
		/// value actually changes.
		/// </summary>
		internal string Name
		{
			get { return m_name; }
			set
			{
				if (m_name != value)
				{
					m_name = value;
					RefreshAppearance(RefreshItem.Texts);
				}
			}
		}

		internal string Id
		{
			get { return m_id; }
			set
			{
				if (m_id != value)
				{
					m_id = value;
					RefreshAppearance(RefreshItem.Texts);
				}
			}
		}

		internal string DisplayName
		{
			get { return m_displayName; }
			set
			{
				if (m_displayName != value)
				{
					m_displayName = value;
					RefreshAppearance(RefreshItem.Texts);
				}
			}
		}

		/// <summary>
		/// A changed description refreshes the Properties group, which rewrites both the text and
		/// the tooltip.
		/// </summary>
		internal string Description
		{
			get { return m_description; }
			set
			{
				if (m_description != value)
				{
					m_description = value;
					RefreshAppearance(RefreshItem.Properties);
				}
			}
		}

		/// <summary>
		/// Changing the abstract flag triggers no refresh; it only affects what WriteData stores.
		/// </summary>
		internal bool IsAbstract
		{
			get { return m_isAbstract; }
			set
			{
				if (m_isAbstract != value)
				{
					m_isAbstract = value;
				}
			}
		}

		/// <summary>
		/// A value above -1 makes the next image refresh use it directly instead of looking one up
		/// by name.
		/// </summary>
		internal int HiddenImageIndex
		{
			get { return m_hiddenImageIndex; }
			set
			{
				if (m_hiddenImageIndex != value)
				{
					m_hiddenImageIndex = value;
					RefreshAppearance(RefreshItem.Images);
				}
			}
		}

		/// <summary>
		/// Replacing a list here bypasses the constructor's length checks, so callers must keep the
		/// three lists aligned by index.
		/// </summary>
		internal List<string> AttributeDefinitionNames
		{
			get { return m_lAttributeDefinitionName; }
			set { m_lAttributeDefinitionName = value; }
		}

		internal List<string> AttributeDefinitionDisplayNames
		{
			get { return m_lAttributeDefinitionDisplayName; }
			set { m_lAttributeDefinitionDisplayName = value; }
		}

		internal List<AttrStorageType> AttributeDefinitionStorageType
		{
			get { return m_lAttributeDefinitionStorageType; }
			set { m_lAttributeDefinitionStorageType = value; }
		}

		/// <summary>
		/// Builds one label per attribute, taken from the name list or the display name list
		/// according to nameTextStyle, with a storage type prefix. For example, storage types
		/// [Bulk] with names [a, b] give "[B] a" and "[?] b". Default gives no prefix, and an empty
		/// storage list gives no prefixes at all. When display names are chosen, that list must be
		/// at least as long as the name list.
		/// </summary>
		public string[] AttributeDefinitionWithType(NameTextStyle nameTextStyle)
		{
			string[] aNames = new string[AttributeDefinitionNames.Count];
			string[] aResult = new string[AttributeDefinitionNames.Count];
			AttributeDefinitionNames.CopyTo(aNames, 0);

			for (int i = 0; i < aNames.Length; i++)
			{
				previousNameTextStyle = nameTextStyle;

				string prefix = "";
				if (m_lAttributeDefinitionStorageType.Count > 0)
				{
					if (i >= m_lAttributeDefinitionStorageType.Count)
						prefix = "[?] ";
					else if (m_lAttributeDefinitionStorageType[i] == AttrStorageType.Bulk)
						prefix = "[B] ";
					else if (m_lAttributeDefinitionStorageType[i] == AttrStorageType.Table)
						prefix = "[T] ";
				}

				if (nameTextStyle == NameTextStyle.Name)
					aResult[i] = prefix + m_lAttributeDefinitionName[i];
				else
					aResult[i] = prefix + m_lAttributeDefinitionDisplayName[i];
			}

			return aResult;
		}
		#endregion

		#region Private Methoden
		/// <summary>
		/// Takes size and font from the chart defaults and turns on owner drawing. The shape style
		/// and image position are set from numeric enum values.
		/// </summary>
		private void StandardAppearance()
		{
			Size = m_pChartControl.Chart.ObjBoxSize;
			Font = m_pChartControl.Chart.DefNodeProp.Font;
			Shape.Style = (ShapeStyle)31;
			ImagePosition = (ImagePosition)10;
			OwnerDraw = true;
		}

		/// <summary>
		/// Appends one entry to each of the three lists for every AttributeDefinition child, which
		/// keeps the lists aligned. Without withStorageType, or for any storageType text other than
		/// Bulk or Table, the entry is Default. Existing entries are kept, so new definitions are
		/// added after any already present.
		/// </summary>
		private void ReadAttributeDefinitions(XmlElement xeAttributeDefinitions, bool withStorageType)
		{
			foreach (XmlElement xeAttributeDefinition in xeAttributeDefinitions.SelectNodes("AttributeDefinition"))
			{
				m_lAttributeDefinitionName.Add(xeAttributeDefinition.GetAttribute("name"));
				m_lAttributeDefinitionDisplayName.Add(xeAttributeDefinition.GetAttribute("displayName"));

				AttrStorageType storageType = AttrStorageType.Default;
				if (withStorageType)
				{
					string storageTypeText = xeAttributeDefinition.GetAttribute("storageType");
					if (storageTypeText == "Bulk")
						storageType = AttrStorageType.Bulk;
					else if (storageTypeText == "Table")
						storageType = AttrStorageType.Table;
				}
				m_lAttributeDefinitionStorageType.Add(storageType);
			}
		}
		#endregion Private Methoden

		/// <summary>
		/// Updates only the groups selected by refreshItem. Texts sets the text, Properties sets
		/// text and tooltip, Images sets the image and Colors sets the fill color. All does every
		/// group. Offline does text, tooltip and image, but never colors and never a lookup of a
		/// missing image index.
		/// </summary>
		internal void RefreshAppearance(RefreshItem refreshItem)
		{
			if (refreshItem == RefreshItem.Texts || refreshItem == RefreshItem.Properties || refreshItem == RefreshItem.Offline || refreshItem == RefreshItem.All)
			{
				// The text shows either the name or the display name, following the chart's
				// current text style.
				Text = m_pChartControl.Chart.TextStyle == NameTextStyle.Name ? m_name : m_displayName;
			}

			if (refreshItem == RefreshItem.Properties || refreshItem == RefreshItem.Offline || refreshItem == RefreshItem.All)
			{
				Tooltip = m_description;
			}

			if (refreshItem == RefreshItem.Images || refreshItem == RefreshItem.Offline || refreshItem == RefreshItem.All)
			{
				if (m_pChartControl.Chart.ShowImages)
				{
					if (m_hiddenImageIndex > -1)
					{
						ImageIndex = m_hiddenImageIndex;
					}
					else if (refreshItem != RefreshItem.Offline)
					{
						m_hiddenImageIndex = m_pChartControl.GetImageIndex(m_name);
						ImageIndex = m_hiddenImageIndex;
					}
				}
				else
				{
					// With images hidden the node shows none, but the cached index is kept for
					// when images are shown again.
					ImageIndex = -1;
				}
			}

			if (refreshItem == RefreshItem.Colors || refreshItem == RefreshItem.All)
			{
				// Package coloring applies only when ConsistencyMode is 0 and the package has an
				// entry in PackageColors. Otherwise FillColor is left unchanged.
				if (m_pChartControl.Chart.ConsistencyMode == 0)
				{
					string packageName = m_pChartControl.ObjTypeGetPackageNameByName(m_name, m_id);
					if (m_pChartControl.Chart.PackageColors.Contains(packageName))
					{
						FillColor = (System.Drawing.Color)m_pChartControl.Chart.PackageColors[packageName];
					}
				}
			}
		}

		#region INode Member

		public string WriteType
		{
			get { return "ObjType"; }
		}

		/// <summary>
		/// Appends Name, DisplayName, Description, IsAbstract, HiddenImageIndex and an
		/// AttributeDefinitions list to the given element. ReadData looks for the same element
		/// names.
		/// </summary>
		public void WriteData(XmlElement xeCustomData)
		{
			XmlDocument xmlDocument = xeCustomData.OwnerDocument;

			XmlElement xeName = xmlDocument.CreateElement("Name");
			XmlElement xeDisplayName = xmlDocument.CreateElement("DisplayName");
			XmlElement xeDescription = xmlDocument.CreateElement("Description");
			XmlElement xeIsAbstract = xmlDocument.CreateElement("IsAbstract");
			XmlElement xeHiddenImageIndex = xmlDocument.CreateElement("HiddenImageIndex");
			XmlElement xeAttributeDefinitions = xmlDocument.CreateElement("AttributeDefinitions");

			xeCustomData.AppendChild(xeName);
			xeCustomData.AppendChild(xeDisplayName);
			xeCustomData.AppendChild(xeDescription);
			xeCustomData.AppendChild(xeIsAbstract);
			xeCustomData.AppendChild(xeHiddenImageIndex);
			xeCustomData.AppendChild(xeAttributeDefinitions);

			xeName.InnerText = m_name;
			xeDisplayName.InnerText = m_displayName;
			xeDescription.InnerText = m_description;
			xeIsAbstract.InnerText = m_isAbstract.ToString();
			xeHiddenImageIndex.InnerText = m_hiddenImageIndex.ToString();

			// When there are fewer storage types than display names, Default entries are appended
			// so that every index read in the loop below has a storage type.
			if (m_lAttributeDefinitionStorageType.Count < m_lAttributeDefinitionDisplayName.Count)
			{
				for (int i = 0; i < m_lAttributeDefinitionDisplayName.Count; i++)
				{
					m_lAttributeDefinitionStorageType.Add(AttrStorageType.Default);
				}
			}

			foreach (string attributeDefinitionName in m_lAttributeDefinitionName)
			{
				XmlElement xeAttributeDefinition = xmlDocument.CreateElement("AttributeDefinition");
				xeAttributeDefinitions.AppendChild(xeAttributeDefinition);

				// The index is found by name, so the display name and storage type written are
				// those of the first definition with that name.
				int index = m_lAttributeDefinitionName.IndexOf(attributeDefinitionName);
				xeAttributeDefinition.SetAttribute("name", attributeDefinitionName);
				xeAttributeDefinition.SetAttribute("displayName", m_lAttributeDefinitionDisplayName[index]);
				xeAttributeDefinition.SetAttribute("storageType", m_lAttributeDefinitionStorageType[index].ToString());
			}
		}

		/// <param name="xeCustomData">Xml-Elements 'CustomData'</param>
		public void ReadData(XmlElement xeCustomData)
		{
			// Fields are read according to the chart's Version. 2.3.6 reads everything including
			// storage types, and 2.3.4 to 2.3.5 leave out storage types. 2.3.2 to 2.3.3 also skip
			// IsAbstract, 2.3.1 also skips attribute definitions, and 2.2.0 to 2.3.0 read only the
			// three texts. 2.1.0 falls back to the display name when Description is absent, and
			// any other version reads nothing. Apart from that description, elements are used
			// without a null check, and bool.Parse and int.Parse throw on malformed text.
			XmlElement xeName = (XmlElement)xeCustomData.SelectSingleNode("Name");
			XmlElement xeDisplayName = (XmlElement)xeCustomData.SelectSingleNode("DisplayName");
			XmlElement xeDescription = (XmlElement)xeCustomData.SelectSingleNode("Description");
			XmlElement xeIsAbstract = (XmlElement)xeCustomData.SelectSingleNode("IsAbstract");
			XmlElement xeHiddenImageIndex = (XmlElement)xeCustomData.SelectSingleNode("HiddenImageIndex");
			XmlElement xeAttributeDefinitions = (XmlElement)xeCustomData.SelectSingleNode("AttributeDefinitions");

			switch (m_pChartControl.Chart.Version)
			{
				case "2.3.6":
					m_name = xeName.InnerText;
					m_displayName = xeDisplayName.InnerText;
					m_description = xeDescription.InnerText;
					m_isAbstract = bool.Parse(xeIsAbstract.InnerText);
					m_hiddenImageIndex = int.Parse(xeHiddenImageIndex.InnerText);
					ReadAttributeDefinitions(xeAttributeDefinitions, true);
					break;

				case "2.3.5":
				case "2.3.4":
					m_name = xeName.InnerText;
					m_displayName = xeDisplayName.InnerText;
					m_description = xeDescription.InnerText;
					m_isAbstract = bool.Parse(xeIsAbstract.InnerText);
					m_hiddenImageIndex = int.Parse(xeHiddenImageIndex.InnerText);
					ReadAttributeDefinitions(xeAttributeDefinitions, false);
					break;

				case "2.3.3":
				case "2.3.2":
					m_name = xeName.InnerText;
					m_displayName = xeDisplayName.InnerText;
					m_description = xeDescription.InnerText;
					m_hiddenImageIndex = int.Parse(xeHiddenImageIndex.InnerText);
					ReadAttributeDefinitions(xeAttributeDefinitions, false);
					break;

				case "2.3.1":
					m_name = xeName.InnerText;
					m_displayName = xeDisplayName.InnerText;
					m_description = xeDescription.InnerText;
					m_hiddenImageIndex = int.Parse(xeHiddenImageIndex.InnerText);
					break;

				case "2.3.0":
				case "2.2.0":
					m_name = xeName.InnerText;
					m_displayName = xeDisplayName.InnerText;
					m_description = xeDescription.InnerText;
					break;

				case "2.1.0":
					m_name = xeName.InnerText;
					m_displayName = xeDisplayName.InnerText;
					m_description = xeDescription != null ? xeDescription.InnerText : m_displayName;
					break;
			}

			// The Offline refresh makes no image lookup and leaves colors untouched, so a freshly
			// read node shows only its stored image index.
			RefreshAppearance(RefreshItem.Offline);
		}

		#endregion

		#region Menüverarbeitung

		/// <summary>
		/// Builds a fresh menu on each call. Separators sit at indexes 4 and 6, so the handler
		/// wiring below depends on these exact positions.
		/// </summary>
		internal System.Windows.Forms.ToolStripItem[] GetToolStripMenuItems()
		{
			System.Windows.Forms.ToolStripItem[] aMenuItems = new System.Windows.Forms.ToolStripItem[]{
				new System.Windows.Forms.ToolStripMenuItem(CL10nHelper.L10n("ContextMenu.ShowRelTypesFrom")),
				new System.Windows.Forms.ToolStripMenuItem(CL10nHelper.L10n("ContextMenu.ShowRelTypesTo")),
				new System.Windows.Forms.ToolStripMenuItem(CL10nHelper.L10n("ContextMenu.ShowSuperTypes")),
				new System.Windows.Forms.ToolStripMenuItem(CL10nHelper.L10n("ContextMenu.ShowSubTypes")),
				new System.Windows.Forms.ToolStripSeparator(),
				new System.Windows.Forms.ToolStripMenuItem(CL10nHelper.L10n("ContextMenu.AttributeDefinitionAdd")),
				new System.Windows.Forms.ToolStripSeparator(),
				new System.Windows.Forms.ToolStripMenuItem(CL10nHelper.L10n("ContextMenu.Remove")),
				new System.Windows.Forms.ToolStripMenuItem(CL10nHelper.L10n("ContextMenu.Delete"))
			};
			aMenuItems[0].ImageIndex = CImageHelper.GetIndex("System-ArrowRight");
			aMenuItems[0].Click += new EventHandler(MenuShowRelationshipTypesFrom_Click);
			aMenuItems[1].ImageIndex = CImageHelper.GetIndex("System-ArrowLeft");
			aMenuItems[1].Click += new EventHandler(MenuShowRelationshipTypesTo_Click);
			aMenuItems[2].ImageIndex = CImageHelper.GetIndex("System-SuperTypes");
			aMenuItems[2].Click += new EventHandler(MenuShowSuperTypes_Click);
			aMenuItems[3].ImageIndex = CImageHelper.GetIndex("System-SubTypes");
			aMenuItems[3].Click += new EventHandler(MenuShowSubTypes_Click);
			aMenuItems[5].ImageIndex = CImageHelper.GetIndex("System-AttributeDefinition");
			aMenuItems[5].Click += new EventHandler(MenuAddAttributeDefinition_Click);
			aMenuItems[7].ImageIndex = CImageHelper.GetIndex("System-Remove");
			aMenuItems[7].Click += new EventHandler(MenuRemove_Click);
			aMenuItems[8].ImageIndex = CImageHelper.GetIndex("System-Delete");
			aMenuItems[8].Click += new EventHandler(MenuDelete_Click);

			return aMenuItems;
		}

		/// <summary>
		/// In IceNet mode the related relationship types are shown. In any other mode the related
		/// object types are shown instead, in the same direction.
		/// </summary>
		private void MenuShowRelationshipTypesFrom_Click(object sender, EventArgs e)
		{
			if (m_pChartControl.Chart.ChartMode == ModelChartMode.IceNet)
				m_pChartControl.ShowRelTypes(this, RelDirection.From);
			else
				m_pChartControl.ShowObjTypes(this, RelDirection.From);
		}
		private void MenuShowRelationshipTypesTo_Click(object sender, EventArgs e)
		{
			if (m_pChartControl.Chart.ChartMode == ModelChartMode.IceNet)
				m_pChartControl.ShowRelTypes(this, RelDirection.To);
			else
				m_pChartControl.ShowObjTypes(this, RelDirection.To);
		}
		private void MenuShowSuperTypes_Click(object sender, EventArgs e)
		{
			m_pChartControl.ShowSuperTypes(this);
		}
		private void MenuShowSubTypes_Click(object sender, EventArgs e)
		{
			m_pChartControl.ShowSubTypes(this);
		}
		private void MenuAddAttributeDefinition_Click(object sender, EventArgs e)
		{
			m_pChartControl.UserActionCreateAttrDef(this);
		}
		/// <summary>
		/// Remove acts on the chart's current selection rather than on this node directly. Delete
		/// instead passes this node to UserActionDeleteObjType.
		/// </summary>
		private void MenuRemove_Click(object sender, EventArgs e)
		{
			m_pChartControl.Chart.RemoveSelected();
		}
		private void MenuDelete_Click(object sender, EventArgs e)
		{
			m_pChartControl.UserActionDeleteObjType(this);
		}

		#endregion
	}
}
