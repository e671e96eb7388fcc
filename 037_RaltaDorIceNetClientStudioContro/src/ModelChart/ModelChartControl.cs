/*
 * Keeps an editable chart of a data model's object types, relationship types and inheritance
 * inside a WinForms control, in step with a remote data service. Entry points such as
 * DisplayPackage, Synchronize, LoadChart and SaveChart fetch type information through Service,
 * then insert, update or remove chart items by name, using the chart's ObjTypes and RelTypes
 * tables to find the node for each type name. Mouse, keyboard, toolbar and context-menu handlers
 * turn user gestures into service calls followed by matching chart edits. Most operations wrap
 * their work in ShowWaitCursor and the chart's ChartUpdate flag, and set Saved = false whenever
 * content changes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Lassalle.Flow;
using RaltaDor.IceNet.Client.Studio.Controls.ChartUtils;
using RaltaDor.IceNet.Client.Studio.Controls.Common;
using RaltaDor.IceNet.Client.Studio.Controls.Dialogs;
using RaltaDor.IceNet.Client.Studio.Resources.Images.Utils;
using RaltaDor.IceNet.Client.Studio.Resources.Texts;
using RaltaDor.IceNet.Client.Studio.UI;
using RaltaDor.IceNet.Client.Studio.UI.DragDrop;
using RaltaDor.IceNet.Client.Studio.UI.Menus;
using RaltaDor.IceNet.Client.Studio.WebProxy;

namespace RaltaDor.IceNet.Client.Studio.Controls.ModelChart;

/// <summary>
/// Chart control for model charts. The constructor creates one CModelChart and one
/// CModelChartToolbar, and this class routes their events to the handlers below.
/// </summary>
public class ModelChartControl : ChartControlBase, IModelChartControl
{
	private Container components;

	/// <summary>
	/// Panel that fills the control. InitializeChartControl adds a BorderPanel to it, and that
	/// BorderPanel holds the chart.
	/// </summary>
	private Panel m_pPanelChartPlaceholder;

	/// <summary>
	/// Returned as-is by the internal Version property.
	/// </summary>
	private const string c_version = "2.3.6";

	/// <summary>
	/// The chart surface. Every display, sync, load and save method reads and writes its ObjTypes
	/// and RelTypes name tables and its Saved flag.
	/// </summary>
	private CModelChart m_pChart;

	private CModelChartToolbar m_pToolbar;

	/// <summary>
	/// Id of the stored object that a plain Save writes to. It stays null until LoadChart succeeds
	/// or GenerateNewSaveFile creates an object, so the first Save of a new chart takes the create
	/// path.
	/// </summary>
	private string m_savedObjectId;

	/// <summary>
	/// Title is set to this name after a successful save.
	/// </summary>
	private string m_savedName;

	/// <summary>
	/// True only while LoadChart reads content. It is exposed through IsLoading and reset in
	/// LoadChart's finally block.
	/// </summary>
	private bool m_isLoading;

	/// <summary>
	/// Whether the main form currently shows the wait cursor. ShowWaitCursor checks it so that it
	/// calls MainForm only when the state really changes.
	/// </summary>
	private bool m_showWaitCursor;

	/// <summary>
	/// Count of open ShowWaitCursor = true requests. The default cursor comes back only when this
	/// count falls to zero.
	/// </summary>
	private int m_showWaitCursorScope;

	/// <summary>
	/// Point of the last right click in chart client coordinates. MenuObjectTypeCreate_Click uses
	/// it to place a new object type where the menu was opened.
	/// </summary>
	private Point m_lastMouseRightClick = new Point(0, 0);

	/// <summary>
	/// Vault used by the next FileWrite. It comes from the name dialog for a new file, or from the
	/// newest content version of an existing object.
	/// </summary>
	private string vaultName;

	/// <summary>
	/// Package last chosen in the object type dialog. The field is static, so every instance shares
	/// it, and it is preselected the next time an object type is created.
	/// </summary>
	private static string m_defaultPackageName = string.Empty;

	/// <summary>
	/// Raised through OnContentChanged.
	/// </summary>
	public event EventHandler ContentChanged;

	/// <summary>
	/// Raised from Chart_MouseUp for single-item and empty-space menus. Handlers may fill
	/// ToolStripMenuItems, and those items are appended after a separator.
	/// </summary>
	public event MenuRequestEventHandler MenuRequested;

	/// <summary>
	/// Raised on double-click of an object type node, with the id looked up by name.
	/// </summary>
	public event ObjectTypeEventHandler ObjectTypeDetailsRequested;

	/// <summary>
	/// Raised on double-click of a relationship type node or UML link, with the id looked up by
	/// name.
	/// </summary>
	public event RelationshipTypeEventHandler RelationshipTypeDetailsRequested;

	/// <summary>
	/// Raised through OnObjectTypeSelected when an object type becomes the subject of a menu or
	/// dialog.
	/// </summary>
	public event ObjectTypeEventHandler ObjectTypeSelected;

	/// <summary>
	/// Raised through OnRelationshipTypeSelected when a relationship type becomes the subject of a
	/// menu or dialog.
	/// </summary>
	public event RelationshipTypeEventHandler RelationshipTypeSelected;

	public override Image Image => CImageHelper.GetImage("System-ModelChart");

	/// <summary>
	/// The order of these calls matters. InitializeComponent creates the placeholder panel that
	/// InitializeChartControl puts the chart into, and the toolbar is added to Controls after that
	/// panel.
	/// </summary>
	public ModelChartControl(IDataService pService, IMainForm pMainForm, string id, string title)
		: base(pService, pMainForm, id, title)
	{
		InitializeComponent();
		InitializeChartControl();
		InitializeToolbarControl();
		Title = BaseControl.L10n("Control.ModelChart");
	}

	/// <summary>
	/// Disposes the designer container, when one exists, before the base disposal runs.
	/// </summary>
	protected override void Dispose(bool disposing)
	{
		if (disposing && components != null)
		{
			components.Dispose();
		}
		base.Dispose(disposing);
	}

	/// <summary>
	/// Designer-style setup: one panel set to fill the 344 by 336 control. Layout is suspended
	/// while its properties are set.
	/// </summary>
	private void InitializeComponent()
	{
		m_pPanelChartPlaceholder = new System.Windows.Forms.Panel();
		SuspendLayout();
		m_pPanelChartPlaceholder.BackColor = System.Drawing.SystemColors.ActiveCaption;
		m_pPanelChartPlaceholder.Dock = DockStyle.Fill;
		m_pPanelChartPlaceholder.Location = new Point(0, 0);
		m_pPanelChartPlaceholder.Name = "m_pPanelChartPlaceholder";
		m_pPanelChartPlaceholder.Size = new Size(344, 336);
		m_pPanelChartPlaceholder.TabIndex = 0;
		Controls.Add(m_pPanelChartPlaceholder);
		Name = "ModelChartControl";
		Size = new Size(344, 336);
		ResumeLayout(false);
	}

	/// <summary>
	/// Builds the chart from the stored ModelChartSettings and connects its drag, mouse, key and
	/// double-click events to this control. It then wraps the chart in a BorderPanel inside the
	/// placeholder.
	/// </summary>
	private void InitializeChartControl()
	{
		m_pChart = new CModelChart(this, ModelChartSettings.ActionMode, ModelChartSettings.ShowGrid, ModelChartSettings.Mode, ModelChartSettings.TextStyle, ModelChartSettings.ShowImages, ModelChartSettings.ShowAttributeDefinitions);
		m_pChart.DragDrop += new DragEventHandler(Chart_DragDrop);
		m_pChart.DragEnter += new DragEventHandler(Chart_DragEnter);
		m_pChart.MouseUp += new MouseEventHandler(Chart_MouseUp);
		m_pChart.KeyDown += new KeyEventHandler(Chart_KeyDown);
		m_pChart.DoubleClick += new EventHandler(Chart_DoubleClick);
		BorderPanel borderPanel = new BorderPanel();
		borderPanel.Controls.Add(m_pChart);
		m_pPanelChartPlaceholder.Controls.Add(borderPanel);
	}

	/// <summary>
	/// Creates the toolbar and subscribes to its four change events. Each handler toggles or reads
	/// the matching chart setting.
	/// </summary>
	private void InitializeToolbarControl()
	{
		CModelChartToolbar cModelChartToolbar = new CModelChartToolbar(this);
		cModelChartToolbar.ModeSelectionChanged += new EventHandler(ToolBar_ModeSelectionChanged);
		cModelChartToolbar.TextStyleSelectionChanged += new EventHandler(ToolBar_TextStyleSelectionChanged);
		cModelChartToolbar.ChartModeChanged += new EventHandler(ToolBar_ChartModeChanged);
		cModelChartToolbar.ShowAttributeDefinitionsChanged += new EventHandler(ToolBar_ShowAttributeDefinitionsChanged);
		m_pToolbar = cModelChartToolbar;
		Controls.Add(m_pToolbar);
	}

	/// <summary>
	/// Adds every object type and relationship type of a package to the chart, then connects each
	/// object type node. Object types already shown only get their attribute lists replaced, and
	/// new ones are inserted at ItemAppear. Relationship types already present as a node or as a
	/// UML link are skipped. Errors are reported through ManageException, and the finally block
	/// always resets ChartUpdate, the cursor and DefaultConnect.
	/// </summary>
	public void DisplayPackage(string packageId)
	{
		try
		{
			ObjectTypeInfo[] objectTypes;
			Service.PackageGetObjTypes(packageId, out objectTypes);
			RelTypeInfo[] relTypes;
			Service.PackageGetRelTypes(packageId, out relTypes);
			// Large packages need confirmation. For example, 15 object types and 8 relationship
			// types give 23, which is more than 20, so the user sees both counts, and Cancel
			// returns before anything changes.
			if (objectTypes.Length + relTypes.Length > 20)
			{
				string message = BaseControl.L10n("InfoPopup.PackageShowInChart");
				int count = objectTypes.Length;
				string objectTypeCount = count.ToString();
				count = relTypes.Length;
				if (MessageBox.Show(string.Format(message, objectTypeCount, count.ToString()), BaseControl.L10n("InfoPopup.PackageShowInChartTitle"), MessageBoxButtons.OKCancel, MessageBoxIcon.Question) != DialogResult.OK)
				{
					return;
				}
			}
			// The finally block below also runs after the early return above. ShowWaitCursor's
			// counter stops at zero, so that extra release cannot make it negative.
			ShowWaitCursor = true;
			m_pChart.ChartUpdate = true;
			// When an item is under the mouse, new items start one object box below and to the
			// right of it. Otherwise the current ItemAppear position is kept.
			Node pointedNode = m_pChart.PointedItem as Node;
			if (pointedNode != null)
			{
				m_pChart.ItemAppear = new PointF(pointedNode.Location.X + m_pChart.ObjBoxSize.Width, pointedNode.Location.Y + m_pChart.ObjBoxSize.Height);
			}
			foreach (ObjectTypeInfo objectType in objectTypes)
			{
				string[] aAttributeDefinitionName;
				string[] aAttributeDefinitionDisplayName;
				AttrStorageType[] aAttributeDefinitionStorageType;
				// Attribute definitions are fetched before the presence check because both
				// branches need them.
				ObjTypeGetAttributeDefinitionNamePairs(objectType.Id, objectType.Name, out aAttributeDefinitionName, out aAttributeDefinitionDisplayName, out aAttributeDefinitionStorageType);
				if (m_pChart.ObjTypes.Contains(objectType.Name))
				{
					CObjTypeNode cObjTypeNode = (CObjTypeNode)m_pChart.ObjTypes[objectType.Name];
					cObjTypeNode.AttributeDefinitionNames.Clear();
					cObjTypeNode.AttributeDefinitionDisplayNames.Clear();
					cObjTypeNode.AttributeDefinitionStorageType.Clear();
					// index walks the three parallel arrays together.
					// ObjTypeGetAttributeDefinitionNamePairs builds them with equal lengths.
					int index = -1;
					foreach (string attributeDefinitionName in aAttributeDefinitionName)
					{
						index++;
						cObjTypeNode.AttributeDefinitionNames.Add(attributeDefinitionName);
						cObjTypeNode.AttributeDefinitionDisplayNames.Add(aAttributeDefinitionDisplayName[index]);
						cObjTypeNode.AttributeDefinitionStorageType.Add(aAttributeDefinitionStorageType[index]);
					}
					m_pChart.Saved = false;
				}
				else
				{
					// DefaultConnect is off only around this insert and is set back straight
					// after. The finally block also sets it back if the insert throws.
					m_pChart.DefaultConnect = false;
					m_pChart.InsertObjTypeAtCoordinates(objectType.Id, objectType.Name, objectType.DisplayName, objectType.Description, objectType.IsAbstract, GetImageIndex(objectType.Name), aAttributeDefinitionName, aAttributeDefinitionDisplayName, aAttributeDefinitionStorageType, m_pChart.ItemAppear);
					m_pChart.DefaultConnect = true;
				}
			}
			foreach (RelTypeInfo relType in relTypes)
			{
				// A relationship counts as already shown when it exists either as a node in
				// RelTypes or as a UML link with the same name.
				if (!m_pChart.RelTypes.Contains(relType.Name) && m_pChart.GetUmlRelLinkByName(relType.Name) == null)
				{
					object insertedItem = null;
					// In IceNet mode every relationship becomes a node. The last flag is true only
					// for exactly one From type and one To type.
					if (m_pChart.ChartMode == ModelChartMode.IceNet)
					{
						insertedItem = m_pChart.InsertRelTypeAtCoordinates(relType.Id, relType.Name, relType.DisplayName, relType.Description, GetObjectTypeNames(relType.ObjTypesFrom), GetObjectTypeNames(relType.ObjTypesTo), relType.CardinalityFrom, relType.CardinalityTo, relType.RoleDescrFrom, relType.RoleDescrTo, GetImageIndex(CRelTypeNode.ImageId), relType.ObjTypesFrom.Length == 1 && relType.ObjTypesTo.Length == 1, m_pChart.ItemAppear.X, m_pChart.ItemAppear.Y);
					}
					else
					{
						// With DefaultConnect off, InsertUmlRelLinkAtCoordinates does not bail out
						// when an end type is missing, so the relationship is placed as a node
						// instead. Only the UML link case returns non-null, so only that case
						// advances ItemAppear.
						m_pChart.DefaultConnect = false;
						insertedItem = InsertUmlRelLink(relType.Id, relType.Name, relType.DisplayName, relType.Description, GetObjectTypeNames(relType.ObjTypesFrom), GetObjectTypeNames(relType.ObjTypesTo), relType.CardinalityFrom, relType.CardinalityTo, relType.RoleDescrFrom, relType.RoleDescrTo, m_pChart.ItemAppear.X, m_pChart.ItemAppear.Y);
						m_pChart.DefaultConnect = true;
					}
					if (insertedItem != null)
					{
						// Each inserted relationship moves the next start point by half a
						// relationship box. With a 60 by 40 box, ItemAppear goes from (100, 100)
						// to (130, 120).
						m_pChart.ItemAppear = new PointF(m_pChart.ItemAppear.X + m_pChart.RelBoxSize.Width / 2f, m_pChart.ItemAppear.Y + m_pChart.RelBoxSize.Height / 2f);
						m_pChart.Saved = false;
					}
				}
			}
			// Connecting runs only after every node exists. That way links are drawn between the
			// types just added and anything already on the chart, whatever the order of insertion.
			foreach (CObjTypeNode pNode in m_pChart.GetObjTypeNodes())
			{
				ConnectObjectType(pNode);
			}
		}
		catch (ServiceErrorException ex)
		{
			ManageException(BaseControl.L10n("ErrorMsg.CannotDisplayPackage"), ex);
		}
		catch (Exception ex2)
		{
			ManageException(BaseControl.L10n("ErrorMsg.CannotDisplayPackage"), ex2);
		}
		finally
		{
			m_pChart.ChartUpdate = false;
			ShowWaitCursor = false;
			m_pChart.DefaultConnect = true;
			m_pChart.Invalidate();
		}
	}

	/// <summary>
	/// Reconciles the whole chart with the service in one round trip. The names of all shown object
	/// types, relationship types (nodes plus UML links) and coloured packages are sent with
	/// SyncMode.Complete. The reply names what to drop and gives current details for the rest.
	/// Returns true only when the service call succeeds and every update runs; errors are reported
	/// and give false. Preview mode throws outside the try, so the caller receives that exception
	/// unhandled.
	/// </summary>
	public bool Synchronize(bool preview = false)
	{
		if (preview)
		{
			throw new NotImplementedException("Preview mode is not implemented for model chart control");
		}
		try
		{
			ShowWaitCursor = true;
			// Rebuilds the name tables from the nodes actually drawn, so the names sent below
			// match the chart.
			RefreshHashTables();
			SyncMode syncMode = SyncMode.Complete;
			string[] objTypeNames = new string[m_pChart.ObjTypes.Count];
			m_pChart.ObjTypes.Keys.CopyTo(objTypeNames, 0);
			CUmlRelLink[] umlRelLinks = m_pChart.GetUmlRelLinks();
			int count = m_pChart.RelTypes.Count;
			// The array has room for both nodes and UML links. With 3 relationship nodes and 2 UML
			// links it has 5 slots: node names fill 0 to 2, and the loop writes link names to 3
			// and 4.
			string[] relTypeNames = new string[count + umlRelLinks.Length];
			m_pChart.RelTypes.Keys.CopyTo(relTypeNames, 0);
			foreach (CUmlRelLink umlRelLink in umlRelLinks)
			{
				relTypeNames[count] = umlRelLink.Name;
				count++;
			}
			string[] packageNames = new string[m_pChart.PackageColors.Count];
			m_pChart.PackageColors.Keys.CopyTo(packageNames, 0);
			string[] aOutObjectNames;
			string[] aOutRelNames;
			string[] aOutPackageNames;
			ObjectTypeDetails[] aOutObjectTypes;
			RelTypeDetails[] aOutRelTypes;
			// When the service returns false, control falls through to return false. The finally
			// block still marks the chart unsaved.
			if (Service.GuiServiceSyncModel(objTypeNames, relTypeNames, packageNames, syncMode, out aOutObjectNames, out aOutRelNames, out aOutPackageNames, out aOutObjectTypes, out aOutRelTypes))
			{
				m_pChart.ChartUpdate = true;
				// Node image indexes are reset before Images is cleared, so no node points into
				// the emptied list. Setting ImageIndexRelTypeNode to -1 makes GetImageIndex add
				// the relationship icon again, and the refreshes and inserts below refill the
				// list.
				m_pChart.ImageIndexRelTypeNode = -1;
				foreach (Node node in m_pChart.Nodes)
				{
					node.ImageIndex = -1;
				}
				m_pChart.Images.Clear();
				// Packages the service reports as gone lose their colour entry.
				foreach (string key in aOutPackageNames)
				{
					if (m_pChart.PackageColors.Contains(key))
					{
						m_pChart.PackageColors.Remove(key);
					}
				}
				// Each object type the service no longer knows loses its node, through
				// UserActionRemoveObjType, and then its table entry.
				foreach (string objTypeName in aOutObjectNames)
				{
					if (m_pChart.ObjTypes.Contains(objTypeName))
					{
						object objTypeEntry = m_pChart.ObjTypes[objTypeName];
						if (objTypeEntry is CObjTypeNode objTypeNode)
						{
							m_pChart.UserActionRemoveObjType(objTypeNode);
						}
						m_pChart.ObjTypes.Remove(objTypeName);
					}
				}
				// A dropped relationship is removed as a node, or else as a UML link. Its
				// secondary node, if any, is removed in either case.
				foreach (string relTypeName in aOutRelNames)
				{
					if (m_pChart.RelTypes.Contains(relTypeName))
					{
						object relTypeEntry = m_pChart.RelTypes[relTypeName];
						if (relTypeEntry is CRelTypeNode relTypeNode)
						{
							m_pChart.UserActionRemoveRelType(relTypeNode);
						}
						m_pChart.RelTypes.Remove(relTypeName);
					}
					else
					{
						CUmlRelLink umlRelLinkByName = m_pChart.GetUmlRelLinkByName(relTypeName);
						if (umlRelLinkByName != null)
						{
							umlRelLinkByName.Remove();
						}
					}
					CRelTypeSecondaryNode relTypeSecondaryNodeByName = m_pChart.GetRelTypeSecondaryNodeByName(relTypeName);
					if (relTypeSecondaryNodeByName != null)
					{
						m_pChart.RemoveRelTypeSecondary(relTypeSecondaryNodeByName);
					}
				}
				// Inheritance links that no longer match a reported supertype are collected first
				// and removed only after the loops. This keeps InLinks unchanged while it is being
				// enumerated.
				List<Link> list = new List<Link>();
				foreach (CObjTypeNode cObjTypeNode in m_pChart.GetObjTypeNodes())
				{
					foreach (Link inLink in cObjTypeNode.InLinks)
					{
						// Only inheritance links that start at another object type node are
						// checked. If the details list A's supertypes as {B} and A has incoming
						// links from B and C, only the link from C is queued.
						if (!(inLink is CInheritanceLink) || !(inLink.Org is CObjTypeNode))
						{
							continue;
						}
						foreach (ObjectTypeDetails objectTypeDetails in aOutObjectTypes)
						{
							if (!(objectTypeDetails.ObjTypeInfo.Name == cObjTypeNode.Name))
							{
								continue;
							}
							bool flag = false;
							foreach (ObjectTypeInfo superType in objectTypeDetails.SuperTypes)
							{
								if (((CObjTypeNode)inLink.Org).Name == superType.Name)
								{
									flag = true;
									break;
								}
							}
							if (!flag)
							{
								list.Add(inLink);
							}
						}
					}
				}
				list.ForEach(delegate(Link pInheritanceLink)
				{
					pInheritanceLink.Remove();
				});
				Node pointedNode = m_pChart.PointedItem as Node;
				if (pointedNode != null)
				{
					m_pChart.ItemAppear = new PointF(pointedNode.Location.X + m_pChart.ObjBoxSize.Width, pointedNode.Location.Y + m_pChart.ObjBoxSize.Height);
				}
				// A node that is already shown has its attribute lists, display name, description,
				// abstract flag and image index overwritten from the service. A missing type is
				// inserted at ItemAppear with the same data.
				foreach (ObjectTypeDetails objectTypeDetails2 in aOutObjectTypes)
				{
					ObjectTypeInfo objTypeInfo2 = objectTypeDetails2.ObjTypeInfo;
					if (m_pChart.ObjTypes.Contains(objTypeInfo2.Name))
					{
						CObjTypeNode cObjTypeNode2 = (CObjTypeNode)m_pChart.ObjTypes[objTypeInfo2.Name];
						cObjTypeNode2.AttributeDefinitionNames.Clear();
						cObjTypeNode2.AttributeDefinitionDisplayNames.Clear();
						cObjTypeNode2.AttributeDefinitionStorageType.Clear();
						foreach (AttrDefInfo attrDef in objectTypeDetails2.AttrDefsInfo)
						{
							cObjTypeNode2.AttributeDefinitionNames.Add(attrDef.Name);
							cObjTypeNode2.AttributeDefinitionDisplayNames.Add(attrDef.DisplayName);
							cObjTypeNode2.AttributeDefinitionStorageType.Add(attrDef.StorageType);
						}
						cObjTypeNode2.DisplayName = objTypeInfo2.DisplayName;
						cObjTypeNode2.Description = objTypeInfo2.Description;
						cObjTypeNode2.IsAbstract = objTypeInfo2.IsAbstract;
						// The image index has to be fetched again because Images was cleared
						// above.
						cObjTypeNode2.HiddenImageIndex = GetImageIndex(objTypeInfo2.Name);
						cObjTypeNode2.RefreshAppearance(RefreshItem.All);
					}
					else
					{
						// Builds the three parallel arrays the insert needs. count is reused here
						// as the running index.
						string[] attrDefNames = new string[objectTypeDetails2.AttrDefsInfo.Length];
						string[] attrDefDisplayNames = new string[objectTypeDetails2.AttrDefsInfo.Length];
						AttrStorageType[] attrDefStorageTypes = new AttrStorageType[objectTypeDetails2.AttrDefsInfo.Length];
						count = 0;
						foreach (AttrDefInfo attrDef2 in objectTypeDetails2.AttrDefsInfo)
						{
							attrDefNames[count] = attrDef2.Name;
							attrDefDisplayNames[count] = attrDef2.DisplayName;
							attrDefStorageTypes[count] = attrDef2.StorageType;
							count++;
						}
						m_pChart.DefaultConnect = false;
						m_pChart.InsertObjTypeAtCoordinates(objTypeInfo2.Id, objTypeInfo2.Name, objTypeInfo2.DisplayName, objTypeInfo2.Description, objTypeInfo2.IsAbstract, GetImageIndex(objTypeInfo2.Name), attrDefNames, attrDefDisplayNames, attrDefStorageTypes, m_pChart.ItemAppear);
						m_pChart.DefaultConnect = true;
					}
				}
				// Inheritance is linked in a second pass, after all object type nodes exist, so a
				// supertype inserted later in the same reply can still be linked.
				// HasInheritanceLink prevents duplicate links.
				foreach (ObjectTypeDetails objectTypeDetails3 in aOutObjectTypes)
				{
					string name = objectTypeDetails3.ObjTypeInfo.Name;
					if (!m_pChart.ObjTypes.Contains(name))
					{
						continue;
					}
					foreach (ObjectTypeInfo superType2 in objectTypeDetails3.SuperTypes)
					{
						if (m_pChart.ObjTypes.Contains(superType2.Name))
						{
							CObjTypeNode node2 = (CObjTypeNode)m_pChart.ObjTypes[name];
							CObjTypeNode node3 = (CObjTypeNode)m_pChart.ObjTypes[superType2.Name];
							if (!m_pChart.HasInheritanceLink(node2, node3))
							{
								// The supertype node is the link origin and the subtype is the
								// destination. This matches the Org check in the removal pass
								// above.
								CInheritanceLink inheritanceLink = new CInheritanceLink(this);
								node3.Links.Add(inheritanceLink, node2);
							}
						}
					}
				}
				foreach (RelTypeDetails relTypeDetails in aOutRelTypes)
				{
					RelTypeInfo relTypeInfo = relTypeDetails.RelTypeInfo;
					// Exactly one From type and one To type: the only shape that is drawn as a UML
					// link in UML mode.
					bool flag2 = relTypeInfo.ObjTypesFrom.Length == 1 && relTypeInfo.ObjTypesTo.Length == 1;
					// In UML mode, a two-ended relationship updates its existing link in place or
					// gets a new one.
					if (flag2 && m_pChart.ChartMode == ModelChartMode.Uml)
					{
						CUmlRelLink umlRelLinkByName2 = m_pChart.GetUmlRelLinkByName(relTypeInfo.Name);
						if (umlRelLinkByName2 != null)
						{
							umlRelLinkByName2.DisplayName = relTypeInfo.DisplayName;
							umlRelLinkByName2.Description = relTypeInfo.Description;
							umlRelLinkByName2.CardinalityFrom = relTypeInfo.CardinalityFrom;
							umlRelLinkByName2.CardinalityTo = relTypeInfo.CardinalityTo;
							umlRelLinkByName2.RoleDescriptionFrom = relTypeInfo.RoleDescrFrom;
							umlRelLinkByName2.RoleDescriptionTo = relTypeInfo.RoleDescrTo;
						}
						else
						{
							// Reading index 0 is valid here because flag2 guarantees exactly one
							// entry on each side.
							umlRelLinkByName2 = InsertUmlRelLink(relTypeInfo.Id, relTypeInfo.Name, relTypeInfo.DisplayName, relTypeInfo.Description, new string[1] { relTypeInfo.ObjTypesFrom[0].Name }, new string[1] { relTypeInfo.ObjTypesTo[0].Name }, relTypeInfo.CardinalityFrom, relTypeInfo.CardinalityTo, relTypeInfo.RoleDescrFrom, relTypeInfo.RoleDescrTo);
							// If a relationship node with that name is also drawn, the chart
							// adjusts the new link against it. Otherwise only the link's colours
							// are refreshed.
							if (m_pChart.RelTypes.Contains(relTypeInfo.Name))
							{
								m_pChart.UmlRelLinkAdjust2RelTypeNode((CRelTypeNode)m_pChart.RelTypes[relTypeInfo.Name], umlRelLinkByName2);
							}
							else if (umlRelLinkByName2 != null)
							{
								umlRelLinkByName2.RefreshAppearance(RefreshItem.Colors);
							}
						}
					}
					else if (m_pChart.RelTypes.Contains(relTypeInfo.Name))
					{
						CRelTypeNode cRelTypeNode = (CRelTypeNode)m_pChart.RelTypes[relTypeInfo.Name];
						List<Link> list2 = new List<Link>();
						// A CRelLink entering the node must start at one of the current From
						// types, and one leaving it must end at one of the current To types. Any
						// other link is queued, and the queue is removed after both scans.
						foreach (Link inLink2 in cRelTypeNode.InLinks)
						{
							if (!(inLink2 is CRelLink))
							{
								continue;
							}
							bool flag3 = false;
							foreach (ObjectTypeInfo objTypeFrom in relTypeInfo.ObjTypesFrom)
							{
								if (inLink2.Org is CObjTypeNode && ((CObjTypeNode)inLink2.Org).Name == objTypeFrom.Name)
								{
									flag3 = true;
									break;
								}
							}
							if (!flag3)
							{
								list2.Add(inLink2);
							}
						}
						foreach (Link outLink in cRelTypeNode.OutLinks)
						{
							if (!(outLink is CRelLink))
							{
								continue;
							}
							bool flag4 = false;
							foreach (ObjectTypeInfo objTypeTo in relTypeInfo.ObjTypesTo)
							{
								if (outLink.Dst is CObjTypeNode && ((CObjTypeNode)outLink.Dst).Name == objTypeTo.Name)
								{
									flag4 = true;
									break;
								}
							}
							if (!flag4)
							{
								list2.Add(outLink);
							}
						}
						list2.ForEach(delegate(Link pRelLink)
						{
							pRelLink.Remove();
						});
						// After pruning, the missing From and To links are added. HasObj2RelLink
						// and HasRel2ObjLink keep existing links from being added twice.
						foreach (ObjectTypeInfo objTypeFrom2 in relTypeInfo.ObjTypesFrom)
						{
							if (m_pChart.ObjTypes.Contains(objTypeFrom2.Name))
							{
								CObjTypeNode cObjTypeNode3 = (CObjTypeNode)m_pChart.ObjTypes[objTypeFrom2.Name];
								if (!m_pChart.HasObj2RelLink(cObjTypeNode3, cRelTypeNode))
								{
									CRelLink relLinkFrom = new CRelLink(this, Direction.From);
									cObjTypeNode3.Links.Add(relLinkFrom, cRelTypeNode);
								}
							}
						}
						foreach (ObjectTypeInfo objTypeTo2 in relTypeInfo.ObjTypesTo)
						{
							if (m_pChart.ObjTypes.Contains(objTypeTo2.Name))
							{
								CObjTypeNode cObjTypeNode4 = (CObjTypeNode)m_pChart.ObjTypes[objTypeTo2.Name];
								if (!m_pChart.HasRel2ObjLink(cRelTypeNode, cObjTypeNode4))
								{
									CRelLink relLinkTo = new CRelLink(this, Direction.To);
									cRelTypeNode.Links.Add(relLinkTo, cObjTypeNode4);
								}
							}
						}
						cRelTypeNode.DisplayName = relTypeInfo.DisplayName;
						cRelTypeNode.Description = relTypeInfo.Description;
						cRelTypeNode.CardinalityFrom = relTypeInfo.CardinalityFrom;
						cRelTypeNode.CardinalityTo = relTypeInfo.CardinalityTo;
						cRelTypeNode.RoleDescriptionFrom = relTypeInfo.RoleDescrFrom;
						cRelTypeNode.RoleDescriptionTo = relTypeInfo.RoleDescrTo;
						// IsExtended follows the same two-ended test as flag2.
						cRelTypeNode.IsExtended = flag2;
						cRelTypeNode.HiddenImageIndex = GetImageIndex(CRelTypeNode.ImageId);
						cRelTypeNode.RefreshRelLinks();
					}
					else
					{
						// A relationship not yet on the chart is inserted as a node. If a UML link
						// with the same name exists, the node is adjusted to it; otherwise only
						// its colours are refreshed.
						CRelTypeNode cRelTypeNode2 = m_pChart.InsertRelTypeAtCoordinates(relTypeInfo.Id, relTypeInfo.Name, relTypeInfo.DisplayName, relTypeInfo.Description, GetObjectTypeNames(relTypeInfo.ObjTypesFrom), GetObjectTypeNames(relTypeInfo.ObjTypesTo), relTypeInfo.CardinalityFrom, relTypeInfo.CardinalityTo, relTypeInfo.RoleDescrFrom, relTypeInfo.RoleDescrTo, GetImageIndex(CRelTypeNode.ImageId), flag2, m_pChart.ItemAppear.X, m_pChart.ItemAppear.Y);
						CUmlRelLink umlRelLinkByName3 = m_pChart.GetUmlRelLinkByName(relTypeInfo.Name);
						if (umlRelLinkByName3 != null)
						{
							m_pChart.RelTypeNodeAdjust2UmlRelLink(umlRelLinkByName3, cRelTypeNode2);
						}
						else
						{
							cRelTypeNode2.RefreshAppearance(RefreshItem.Colors);
						}
					}
					// A secondary node's attribute list is replaced from the reply whichever
					// branch handled the relationship above.
					CRelTypeSecondaryNode relTypeSecondaryNodeByName2 = m_pChart.GetRelTypeSecondaryNodeByName(relTypeDetails.RelTypeInfo.Name);
					if (relTypeSecondaryNodeByName2 != null)
					{
						relTypeSecondaryNodeByName2.AttributeDefinitionNames.Clear();
						relTypeSecondaryNodeByName2.AttributeDefinitionDisplayNames.Clear();
						relTypeSecondaryNodeByName2.AttributeDefinitionStorageType.Clear();
						foreach (RelAttrDefInfo relAttrDef in relTypeDetails.RelAttrDefsInfo)
						{
							relTypeSecondaryNodeByName2.AttributeDefinitionNames.Add(relAttrDef.Name);
							relTypeSecondaryNodeByName2.AttributeDefinitionDisplayNames.Add(relAttrDef.DisplayName);
							relTypeSecondaryNodeByName2.AttributeDefinitionStorageType.Add(relAttrDef.StorageType);
						}
					}
				}
				return true;
			}
		}
		catch (ServiceErrorException ex)
		{
			ManageException(BaseControl.L10n("ErrorMsg.CannotSyncChart"), ex);
		}
		catch (Exception ex2)
		{
			ManageException(BaseControl.L10n("ErrorMsg.CannotSyncChart"), ex2);
		}
		finally
		{
			m_pChart.ChartUpdate = false;
			// Saved is cleared even when the service call returned false or threw, so any sync
			// attempt leaves the chart marked as changed.
			m_pChart.Saved = false;
			m_pChart.DefaultConnect = true;
			m_pChart.Invalidate();
			ShowWaitCursor = false;
		}
		return false;
	}

	/// <summary>
	/// Inserts one object type at ItemAppear unless a node with that name is already shown; in that
	/// case an error message is shown instead. The node's id comes from the service lookup by name.
	/// </summary>
	public void DisplayObjectType(string objTypeName, string objTypeId)
	{
		try
		{
			if (!m_pChart.ObjTypes.Contains(objTypeName))
			{
				Service_ObjTypeGetDetail(objTypeName, out var sObjTypeInfo);
				ObjTypeGetAttributeDefinitionNamePairs(objTypeId, objTypeName, out var aAttributeDefinitionName, out var aAttributeDefinitionDisplayName, out var aAttributeDefinitionStorageType);
				m_pChart.InsertObjTypeAtCoordinates(sObjTypeInfo.Id, sObjTypeInfo.Name, sObjTypeInfo.DisplayName, sObjTypeInfo.Description, sObjTypeInfo.IsAbstract, GetImageIndex(sObjTypeInfo.Name), aAttributeDefinitionName, aAttributeDefinitionDisplayName, aAttributeDefinitionStorageType, m_pChart.ItemAppear);
			}
			else
			{
				ManageError(BaseControl.L10n("ErrorMsg.CannotDisplayItem"), string.Format(BaseControl.L10n("ErrorMsg.ObjTypeAlreadyShown"), objTypeName));
			}
		}
		catch (ServiceErrorException ex)
		{
			ManageException(BaseControl.L10n("ErrorMsg.CannotDisplayItem"), ex);
		}
		catch (Exception ex2)
		{
			ManageException(BaseControl.L10n("ErrorMsg.CannotDisplayItem"), ex2);
		}
	}

	/// <summary>
	/// Shows one relationship type. In IceNet mode it becomes a node. In UML mode it goes through
	/// InsertUmlRelLink with DefaultConnect off, so a node is placed even when an end type is
	/// missing. Only RelTypes is checked here; InsertUmlRelLinkAtCoordinates reports a UML link
	/// with the same name itself.
	/// </summary>
	public void DisplayRelType(string relTypeName, string id)
	{
		try
		{
			if (!m_pChart.RelTypes.Contains(relTypeName))
			{
				Service_RelTypeGetInfo(relTypeName, out var sRelInfo);
				if (m_pChart.ChartMode == ModelChartMode.IceNet)
				{
					m_pChart.InsertRelTypeAtCoordinates(sRelInfo.Id, sRelInfo.Name, sRelInfo.DisplayName, sRelInfo.Description, GetObjectTypeNames(sRelInfo.ObjTypesFrom), GetObjectTypeNames(sRelInfo.ObjTypesTo), sRelInfo.CardinalityFrom, sRelInfo.CardinalityTo, sRelInfo.RoleDescrFrom, sRelInfo.RoleDescrTo, GetImageIndex(CRelTypeNode.ImageId), sRelInfo.ObjTypesFrom.Length == 1 && sRelInfo.ObjTypesTo.Length == 1, m_pChart.ItemAppear.X, m_pChart.ItemAppear.Y);
				}
				else
				{
					m_pChart.DefaultConnect = false;
					InsertUmlRelLink(sRelInfo.Id, sRelInfo.Name, sRelInfo.DisplayName, sRelInfo.Description, GetObjectTypeNames(sRelInfo.ObjTypesFrom), GetObjectTypeNames(sRelInfo.ObjTypesTo), sRelInfo.CardinalityFrom, sRelInfo.CardinalityTo, sRelInfo.RoleDescrFrom, sRelInfo.RoleDescrTo, m_pChart.ItemAppear.X, m_pChart.ItemAppear.Y);
				}
			}
			else
			{
				ManageError(BaseControl.L10n("ErrorMsg.CannotDisplayItem"), string.Format(BaseControl.L10n("ErrorMsg.RelTypeAlreadyShown"), relTypeName));
			}
		}
		catch (ServiceErrorException ex)
		{
			ManageException(BaseControl.L10n("ErrorMsg.CannotDisplayItem"), ex);
		}
		catch (Exception ex2)
		{
			ManageException(BaseControl.L10n("ErrorMsg.CannotDisplayItem"), ex2);
		}
		finally
		{
			// Restores DefaultConnect, which the UML branch leaves switched off.
			m_pChart.DefaultConnect = true;
		}
	}

	/// <summary>
	/// Default resolves to ModelChartSettings.LayoutMode. The result is true only when both the
	/// base layout and LayoutOptimize succeed; a false from either gives false with no message, and
	/// an exception is reported.
	/// </summary>
	public bool Layout(ChartLayoutMode mode)
	{
		try
		{
			ShowWaitCursor = true;
			if (Layout(m_pChart, mode == ChartLayoutMode.Default ? ModelChartSettings.LayoutMode : mode) && m_pChart.LayoutOptimize())
			{
				return true;
			}
		}
		catch (Exception ex)
		{
			ManageException(BaseControl.L10n("ErrorMsg.CannotLayoutChart"), ex);
		}
		finally
		{
			ShowWaitCursor = false;
		}
		return false;
	}

	/// <summary>
	/// Loads a stored chart. The object details give the title, the file content is streamed into
	/// memory behind a progress dialog, and XmlChartReader rebuilds nodes and links through the
	/// model node and link factories. The name tables are then rebuilt, the chart is optimised and
	/// upgraded, and the toolbar is synced to the loaded modes. On failure the method reports an
	/// error and returns false, leaving m_savedObjectId as it was.
	/// </summary>
	public bool LoadChart(string objId)
	{
		ProgressDialog progressDialog = null;
		try
		{
			Service.ObjectGetDetails(objId, out var objDetail);
			Title = objDetail.ObjInfo.Name;
			progressDialog = new ProgressDialog(Title);
			progressDialog.Show();
			// TopLevel is set after Show, while the transfer below reports progress to the dialog.
			progressDialog.TopLevel = true;
			MemoryStream memoryStream = new MemoryStream();
			Service.FileRead(objId, true, 0L, memoryStream, new ContentTransferEventHandler(progressDialog.UpdateProgress));
			// The whole content is buffered before parsing, and the dialog is closed as soon as
			// the transfer ends.
			byte[] content = memoryStream.ToArray();
			progressDialog.Close();
			if (content != null)
			{
				m_isLoading = true;
				m_pChart.ChartUpdate = true;
				MemoryStream stream = new MemoryStream(content);
				new RaltaDor.IceNet.Client.ChartLib.ChartXml.XmlChartReader(stream, m_pChart, new CModelChartNodeFactory(this, Service), new CModelChartLinkFactory(this, Service)).Read();
				stream.Close();
				// The reader fills the chart directly, so the name tables are rebuilt from the
				// resulting nodes before later steps look types up by name.
				RefreshHashTables();
				m_pChart.Optimize();
				m_pChart.EstablishCompatibility();
				m_pChart.RemoveGenericElements();
				// Older files are upgraded step by step. A chart of version 2.2.5 only gets
				// RemoveUnusedElements, while 2.1.0 also goes through ConvertMode. System.Version
				// compares each part numerically, and a version string that does not parse throws
				// and is reported as a load error.
				System.Version chartVersion = new System.Version(m_pChart.Version);
				if (chartVersion < new System.Version("2.3.1"))
				{
					m_pChart.RemoveUnusedElements();
					if (chartVersion < new System.Version("2.2.0"))
					{
						m_pChart.ConvertMode();
					}
				}
			}
			// The toolbar buttons reflect the loaded file's modes, not the settings used when the
			// control was built.
			m_pToolbar.SetChartMode(m_pChart.ChartMode);
			m_pToolbar.SetTextStyle(m_pChart.TextStyle);
			m_pToolbar.SetShowAttributeDefinitions(m_pChart.ShowAttributeDefinitions);
			// The object id and name are kept once the content is read, so a later Save writes
			// back to the same stored object, and a chart that failed to load is never saved over it.
			m_savedObjectId = objId;
			m_savedName = objDetail.ObjInfo.Name;
			m_pChart.Saved = true;
			return true;
		}
		catch (ServiceErrorException ex)
		{
			ManageException(BaseControl.L10n("ErrorMsg.CannotLoadChart"), ex);
		}
		catch (Exception ex2)
		{
			ManageException(BaseControl.L10n("ErrorMsg.CannotLoadChart"), ex2);
		}
		finally
		{
			// Runs on success and on failure. The dialog is closed again here, which covers an
			// exception thrown between its Show and the normal Close.
			m_pChart.ChartUpdate = false;
			m_isLoading = false;
			if (progressDialog != null)
			{
				progressDialog.Close();
				ShowWaitCursor = false;
				m_pChart.ChartUpdate = false;
			}
		}
		return false;
	}

	/// <summary>
	/// Passes straight through to the chart. It is hidden from designer serialization because the
	/// value lives in the chart.
	/// </summary>
	[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
	public bool ShowGrid
	{
		get
		{
			return m_pChart.ShowGrid;
		}
		set
		{
			m_pChart.ShowGrid = value;
		}
	}

	[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
	public bool ShowImages
	{
		get
		{
			return m_pChart.ShowImages;
		}
		set
		{
			m_pChart.ShowImages = value;
		}
	}

	/// <summary>
	/// Writes to the current object, or creates one first when the chart has never been saved.
	/// </summary>
	public bool Save()
	{
		return SaveChart(SaveAs: false);
	}

	/// <summary>
	/// Always asks for a new name and creates a new object before writing.
	/// </summary>
	public bool SaveAs()
	{
		return SaveChart(SaveAs: true);
	}

	public bool IsSaved => m_pChart.Saved;

	/// <summary>
	/// Any exception is swallowed and gives false. The finally block always lowers ChartUpdate and
	/// releases the wait cursor.
	/// </summary>
	public bool ZoomIn()
	{
		try
		{
			ShowWaitCursor = true;
			m_pChart.ChartUpdate = true;
			ZoomIn(m_pChart, m_pChart.ZoomChange);
			return true;
		}
		catch
		{
		}
		finally
		{
			m_pChart.ChartUpdate = false;
			ShowWaitCursor = false;
		}
		return false;
	}

	/// <summary>
	/// Same pattern as ZoomIn: exceptions give false, and the flags are reset in the finally block.
	/// </summary>
	public bool ZoomOut()
	{
		try
		{
			ShowWaitCursor = true;
			m_pChart.ChartUpdate = true;
			ZoomOut(m_pChart, m_pChart.ZoomChange);
			return true;
		}
		catch
		{
		}
		finally
		{
			m_pChart.ChartUpdate = false;
			ShowWaitCursor = false;
		}
		return false;
	}

	/// <summary>
	/// Exports the chart as a metafile and places it on the clipboard through this control's window
	/// handle. Any exception gives false.
	/// </summary>
	public bool CopyMeta()
	{
		try
		{
			System.Drawing.Imaging.Metafile metafile = m_pChart.ExportMetafile(false, false, false);
			return CClipboardMetafileHelper.PutEnhMetafileOnClipboard(Handle, metafile);
		}
		catch
		{
		}
		return false;
	}

	public bool Export()
	{
		return Export(m_pChart);
	}

	public bool PrintPreview()
	{
		try
		{
			return PrintPreview(m_pChart);
		}
		catch
		{
		}
		return false;
	}

	public bool Print()
	{
		try
		{
			return Print(m_pChart);
		}
		catch
		{
		}
		return false;
	}

	/// <summary>
	/// Asks for a name (prefilled with Title) and a vault, makes sure a current folder is set, and
	/// creates a new model chart object in that folder. On success m_savedObjectId and m_savedName
	/// point to the new object. Cancelling either dialog returns false and leaves the saved id
	/// unchanged, although vaultName has already been updated by then.
	/// </summary>
	private bool GenerateNewSaveFile()
	{
		ObjectGetNameDialog objectGetNameDialog = new ObjectGetNameDialog();
		objectGetNameDialog.ObjectName = Title;
		if (objectGetNameDialog.ShowDialog() == DialogResult.OK)
		{
			string objectName = objectGetNameDialog.ObjectName;
			vaultName = objectGetNameDialog.VaultName;
			// An empty current folder means there is nowhere to create the object. Only OK from
			// the folder dialog lets creation continue, and creation then reads
			// Service.CurrentFolder.
			if (Service.CurrentFolder == string.Empty)
			{
				CurrentFolderSetTreeDialog currentFolderSetTreeDialog = new CurrentFolderSetTreeDialog();
				if (currentFolderSetTreeDialog.ShowDialog() != DialogResult.OK)
				{
					return false;
				}
			}
			Service.ObjectCreate(Service.CurrentFolder, objectName, ModelChartTypeId, string.Empty, out var objInfo);
			m_savedObjectId = objInfo.Id;
			m_savedName = objectName;
			return true;
		}
		return false;
	}

	/// <summary>
	/// Save and SaveAs both end up here. SaveAs, or a chart never saved, creates a new object
	/// first; otherwise the vault comes from the existing object's newest content version. Unused
	/// elements are stripped, the chart is written to XML in memory and uploaded with a progress
	/// dialog. On success Title becomes the saved name and Saved is set.
	/// </summary>
	private bool SaveChart(bool SaveAs)
	{
		ProgressDialog progressDialog = null;
		try
		{
			if (SaveAs)
			{
				if (!GenerateNewSaveFile())
				{
					return false;
				}
			}
			else if (m_savedObjectId == null)
			{
				if (!GenerateNewSaveFile())
				{
					return false;
				}
			}
			else
			{
				ContentVersionInfo[] contentVersions = null;
				Service.FileGetContentVersions(m_savedObjectId, out contentVersions);
				// The last content version is taken as the current one, so the new content goes to
				// the same vault. With three versions this reads index 2.
				vaultName = contentVersions[contentVersions.Length - 1].VaultName;
			}
			// Unused elements are removed before writing so they are not stored.
			m_pChart.RemoveUnusedElements();
			Service.ObjectGetDetails(m_savedObjectId, out var objDetail);
			MemoryStream stream = new MemoryStream();
			new RaltaDor.IceNet.Client.ChartLib.ChartXml.XmlChartWriter(m_pChart).Write(stream);
			byte[] content = stream.ToArray();
			progressDialog = new ProgressDialog(objDetail.ObjInfo.Name);
			progressDialog.Show();
			progressDialog.TopLevel = true;
			// The file name uses Title as it is before the write. Title is switched to m_savedName
			// only after FileWrite succeeds.
			string text = Title + ".xml";
			Service.FileWrite(m_savedObjectId, objDetail.ObjInfo.Description, vaultName, text, content, false, new ContentTransferEventHandler(progressDialog.UpdateProgress), out var _);
			Title = m_savedName;
			m_pChart.Saved = true;
			return true;
		}
		catch (ServiceErrorException ex)
		{
			ManageException(BaseControl.L10n("ErrorMsg.CannotSaveChart"), ex);
		}
		catch (Exception ex2)
		{
			ManageException(BaseControl.L10n("ErrorMsg.CannotSaveChart"), ex2);
		}
		finally
		{
			// Closes the progress dialog whether the upload succeeded or threw.
			if (progressDialog != null)
			{
				progressDialog.Close();
			}
		}
		return false;
	}

	/// <summary>
	/// Gives other classes in the assembly access to the chart and toolbar this control owns.
	/// </summary>
	internal CModelChart Chart => m_pChart;

	internal CModelChartToolbar ToolBar => m_pToolbar;

	internal string Version => c_version;

	/// <summary>
	/// Maps nodes to their names in the same order. A null array gives null, not an empty array.
	/// </summary>
	internal string[] GetObjectTypeNames(CObjTypeNode[] aObjType)
	{
		if (aObjType != null)
		{
			List<string> list = new List<string>(aObjType.Length);
			foreach (CObjTypeNode objTypeNode in aObjType)
			{
				list.Add(objTypeNode.Name);
			}
			return list.ToArray();
		}
		return null;
	}

	/// <summary>
	/// Same mapping for service type infos. Null in gives null out, and callers pass the result on
	/// unchanged.
	/// </summary>
	internal string[] GetObjectTypeNames(ObjectTypeInfo[] aObjInfo)
	{
		if (aObjInfo != null)
		{
			List<string> list = new List<string>(aObjInfo.Length);
			foreach (ObjectTypeInfo objectTypeInfo in aObjInfo)
			{
				list.Add(objectTypeInfo.Name);
			}
			return list.ToArray();
		}
		return null;
	}

	/// <summary>
	/// Exposes m_isLoading. LoadChart sets and clears it itself.
	/// </summary>
	[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
	internal bool IsLoading
	{
		get
		{
			return m_isLoading;
		}
		set
		{
			m_isLoading = value;
		}
	}

	/// <summary>
	/// Opens the attribute definition dialog for the item's type and raises the matching selection
	/// event before showing it. Only object type nodes and secondary relationship nodes get the new
	/// definition appended to their lists. For relationship nodes and UML links, only the dialog
	/// result counts. Returns false for other item kinds, a failed id lookup or a cancelled dialog.
	/// </summary>
	internal bool UserActionCreateAttrDef(Item pItem)
	{
		try
		{
			AttrDefCreate attrDefCreateDialog = null;
			string text = null;
			CObjTypeNode pObjTypeNode = null;
			CRelTypeSecondaryNode pRelTypeSecondaryNode = null;
			if (pItem is CObjTypeNode)
			{
				pObjTypeNode = (CObjTypeNode)pItem;
				text = Service_GetObjectTypeIdByTypeName(pObjTypeNode.Name);
				attrDefCreateDialog = new AttrDefCreate(Service, ItemType.ObjectType, text);
				OnObjectTypeSelected(text);
			}
			else if (pItem is CRelTypeNode)
			{
				text = Service_GetRelTypeIdByTypeName(((CRelTypeNode)pItem).Name);
				attrDefCreateDialog = new AttrDefCreate(Service, ItemType.RelationshipType, text);
				OnRelationshipTypeSelected(text);
			}
			else if (pItem is CUmlRelLink)
			{
				text = Service_GetRelTypeIdByTypeName(((CUmlRelLink)pItem).Name);
				attrDefCreateDialog = new AttrDefCreate(Service, ItemType.RelationshipType, text);
				OnRelationshipTypeSelected(text);
			}
			else if (pItem is CRelTypeSecondaryNode)
			{
				pRelTypeSecondaryNode = (CRelTypeSecondaryNode)pItem;
				text = Service_GetRelTypeIdByTypeName(((CRelTypeSecondaryNode)pItem).Name);
				attrDefCreateDialog = new AttrDefCreate(Service, ItemType.RelationshipType, text);
				OnRelationshipTypeSelected(text);
			}
			// text stays null for unsupported items, and becomes null when the id lookup fails and
			// reports its error.
			if (text == null)
			{
				return false;
			}
			if (attrDefCreateDialog == null)
			{
				return false;
			}
			if (attrDefCreateDialog.ShowDialog() != DialogResult.OK)
			{
				return false;
			}
			if (pObjTypeNode != null)
			{
				AttrDefInfo attributeDefinition = attrDefCreateDialog.AttributeDefinition;
				pObjTypeNode.AttributeDefinitionNames.Add(attributeDefinition.Name);
				pObjTypeNode.AttributeDefinitionDisplayNames.Add(attributeDefinition.DisplayName);
				pObjTypeNode.AttributeDefinitionStorageType.Add(attributeDefinition.StorageType);
				m_pChart.Saved = false;
				// The node is resized after the append so the new attribute line fits.
				m_pChart.ObjTypeSizeToFit(pObjTypeNode);
			}
			if (pRelTypeSecondaryNode != null)
			{
				RelAttrDefInfo relAttributeDefinition = attrDefCreateDialog.RelAttributeDefinition;
				pRelTypeSecondaryNode.AttributeDefinitionNames.Add(relAttributeDefinition.Name);
				pRelTypeSecondaryNode.AttributeDefinitionDisplayNames.Add(relAttributeDefinition.DisplayName);
				pRelTypeSecondaryNode.AttributeDefinitionStorageType.Add(relAttributeDefinition.StorageType);
				m_pChart.Saved = false;
			}
			return true;
		}
		catch (ServiceErrorException ex)
		{
			ManageException(BaseControl.L10n("ErrorMsg.CannotAddAttrDef"), ex);
		}
		catch (Exception ex2)
		{
			ManageException(BaseControl.L10n("ErrorMsg.CannotAddAttrDef"), ex2);
		}
		return false;
	}

	/// <summary>
	/// Draws every missing link between pNode and items already on the chart. It uses the service's
	/// direct roles and direct super and sub types (inherit: false). In IceNet mode, roles become
	/// CRelLinks to relationship nodes already shown. In UML mode, roles not yet drawn as UML links
	/// either link to an existing node or go through InsertUmlRelLink. The Has...Link checks make
	/// repeated calls add nothing new.
	/// </summary>
	internal void ConnectObjectType(CObjTypeNode pNode)
	{
		try
		{
			// To gives roles in which pNode is a target, so those relationship nodes link to
			// pNode. From gives roles in which pNode is a source, so pNode links to them.
			Service_ObjTypeGetRoles(pNode.Name, RelDirection.To, inherited: false, out var incomingRelTypes);
			Service_ObjTypeGetRoles(pNode.Name, RelDirection.From, inherited: false, out RelTypeInfo[] outgoingRelTypes);
			m_pChart.ChartUpdate = true;
			if (m_pChart.ChartMode == ModelChartMode.IceNet)
			{
				foreach (RelTypeInfo relTypeInfo in incomingRelTypes)
				{
					if (m_pChart.RelTypes.Contains(relTypeInfo.Name))
					{
						CRelTypeNode cRelTypeNode = (CRelTypeNode)m_pChart.RelTypes[relTypeInfo.Name];
						if (!m_pChart.HasRel2ObjLink(cRelTypeNode, pNode))
						{
							// A To link runs from the relationship node to the object type. The
							// From links below run the other way.
							CRelLink relLinkTo = new CRelLink(this, Direction.To);
							cRelTypeNode.Links.Add(relLinkTo, pNode);
						}
						cRelTypeNode.RefreshRelLinks();
						m_pChart.Saved = false;
					}
				}
				foreach (RelTypeInfo relTypeInfo2 in outgoingRelTypes)
				{
					if (!m_pChart.RelTypes.Contains(relTypeInfo2.Name))
					{
						continue;
					}
					CRelTypeNode cRelTypeNode2 = (CRelTypeNode)m_pChart.RelTypes[relTypeInfo2.Name];
					if (!m_pChart.HasObj2RelLink(pNode, cRelTypeNode2))
					{
						CRelLink relLinkFrom = new CRelLink(this, Direction.From);
						pNode.Links.Add(relLinkFrom, cRelTypeNode2);
					}
					cRelTypeNode2.RefreshRelLinks();
					m_pChart.Saved = false;
				}
			}
			else
			{
				foreach (RelTypeInfo outgoingRelType in outgoingRelTypes)
				{
					// Roles with no target type are skipped, as are roles already drawn as a UML
					// link.
					if (outgoingRelType.ObjTypesTo != null && outgoingRelType.ObjTypesTo.Length != 0 && m_pChart.GetUmlRelLinkByName(outgoingRelType.Name) == null)
					{
						if (m_pChart.RelTypes.Contains(outgoingRelType.Name))
						{
							CRelTypeNode cRelTypeNode3 = (CRelTypeNode)m_pChart.RelTypes[outgoingRelType.Name];
							if (!m_pChart.HasObj2RelLink(pNode, cRelTypeNode3))
							{
								CRelLink relLinkFrom2 = new CRelLink(this, Direction.From);
								pNode.Links.Add(relLinkFrom2, cRelTypeNode3);
							}
							cRelTypeNode3.RefreshRelLinks();
							m_pChart.Saved = false;
						}
						else
						{
							InsertUmlRelLink(outgoingRelType.Id, outgoingRelType.Name, outgoingRelType.DisplayName, outgoingRelType.Description, GetObjectTypeNames(outgoingRelType.ObjTypesFrom), GetObjectTypeNames(outgoingRelType.ObjTypesTo), outgoingRelType.CardinalityFrom, outgoingRelType.CardinalityTo, outgoingRelType.RoleDescrFrom, outgoingRelType.RoleDescrTo);
						}
					}
				}
				foreach (RelTypeInfo incomingRelType in incomingRelTypes)
				{
					// An incoming role whose first source type is pNode itself is skipped and left
					// to the outgoing pass above, as in a self-relationship from A to A.
					if (incomingRelType.ObjTypesFrom != null && incomingRelType.ObjTypesFrom.Length != 0 && !(incomingRelType.ObjTypesFrom[0].Name == pNode.Name) && m_pChart.GetUmlRelLinkByName(incomingRelType.Name) == null)
					{
						if (m_pChart.RelTypes.Contains(incomingRelType.Name))
						{
							CRelTypeNode cRelTypeNode4 = (CRelTypeNode)m_pChart.RelTypes[incomingRelType.Name];
							if (!m_pChart.HasRel2ObjLink(cRelTypeNode4, pNode))
							{
								CRelLink relLinkTo2 = new CRelLink(this, Direction.To);
								cRelTypeNode4.Links.Add(relLinkTo2, pNode);
							}
							cRelTypeNode4.RefreshRelLinks();
							m_pChart.Saved = false;
						}
						else
						{
							InsertUmlRelLink(incomingRelType.Id, incomingRelType.Name, incomingRelType.DisplayName, incomingRelType.Description, GetObjectTypeNames(incomingRelType.ObjTypesFrom), GetObjectTypeNames(incomingRelType.ObjTypesTo), incomingRelType.CardinalityFrom, incomingRelType.CardinalityTo, incomingRelType.RoleDescrFrom, incomingRelType.RoleDescrTo);
						}
					}
				}
			}
			// The supertype is always the link origin. For supertypes pNode is the destination;
			// for subtypes pNode is the origin.
			if (Service_ObjTypeGetDetail(pNode.Name, inherit: false, out var aSuperTypes, out var aSubTypes, out var _))
			{
				foreach (ObjectTypeInfo objectTypeInfo in aSuperTypes)
				{
					if (m_pChart.ObjTypes.Contains(objectTypeInfo.Name))
					{
						CObjTypeNode cObjTypeNode = (CObjTypeNode)m_pChart.ObjTypes[objectTypeInfo.Name];
						if (!m_pChart.HasInheritanceLink(pNode, cObjTypeNode))
						{
							cObjTypeNode.Links.Add(new CInheritanceLink(this), pNode);
							m_pChart.Saved = false;
						}
					}
				}
				foreach (ObjectTypeInfo objectTypeInfo2 in aSubTypes)
				{
					if (m_pChart.ObjTypes.Contains(objectTypeInfo2.Name))
					{
						CObjTypeNode cObjTypeNode2 = (CObjTypeNode)m_pChart.ObjTypes[objectTypeInfo2.Name];
						if (!m_pChart.HasInheritanceLink(cObjTypeNode2, pNode))
						{
							pNode.Links.Add(new CInheritanceLink(this), cObjTypeNode2);
							m_pChart.Saved = false;
						}
					}
				}
			}
		}
		catch (ServiceErrorException ex)
		{
			ManageException(BaseControl.L10n("ErrorMsg.CannotDisplayConnections"), ex);
		}
		catch (Exception ex2)
		{
			ManageException(BaseControl.L10n("ErrorMsg.CannotDisplayConnections"), ex2);
		}
		finally
		{
			m_pChart.ChartUpdate = false;
		}
	}

	/// <summary>
	/// Adds missing From links (object type to relationship) and To links (relationship to object
	/// type) for the named types present on the chart. Names not on the chart are skipped, and so
	/// are null arrays. Nothing is linked unless pNode's name is in RelTypes. The finally block
	/// always refreshes pNode's links and clears Saved, including on the early return when
	/// aObjTypeToName is null.
	/// </summary>
	internal void ConnectRelType(CRelTypeNode pNode, string[] aObjTypeFromName, string[] aObjTypeToName)
	{
		try
		{
			if (m_pChart.RelTypes.Contains(pNode.Name))
			{
				m_pChart.ChartUpdate = true;
				if (aObjTypeFromName != null)
				{
					foreach (string key in aObjTypeFromName)
					{
						if (m_pChart.ObjTypes.Contains(key))
						{
							CObjTypeNode cObjTypeNode = (CObjTypeNode)m_pChart.ObjTypes[key];
							if (!m_pChart.HasObj2RelLink(cObjTypeNode, pNode))
							{
								CRelLink relLinkFrom = new CRelLink(this, Direction.From);
								cObjTypeNode.Links.Add(relLinkFrom, pNode);
							}
						}
					}
				}
				if (aObjTypeToName == null)
				{
					return;
				}
				foreach (string key2 in aObjTypeToName)
				{
					if (m_pChart.ObjTypes.Contains(key2))
					{
						CObjTypeNode cObjTypeNode2 = (CObjTypeNode)m_pChart.ObjTypes[key2];
						if (!m_pChart.HasRel2ObjLink(pNode, cObjTypeNode2))
						{
							CRelLink relLinkTo = new CRelLink(this, Direction.To);
							pNode.Links.Add(relLinkTo, cObjTypeNode2);
						}
					}
				}
			}
		}
		catch (ServiceErrorException ex)
		{
			ManageException(BaseControl.L10n("ErrorMsg.CannotDisplayConnections"), ex);
		}
		catch (Exception ex2)
		{
			ManageException(BaseControl.L10n("ErrorMsg.CannotDisplayConnections"), ex2);
		}
		finally
		{
			pNode.RefreshRelLinks();
			m_pChart.Saved = false;
			m_pChart.ChartUpdate = false;
		}
	}

	/// <summary>
	/// The UML flag is true only for exactly one From name and one To name. No fallback point is
	/// given, so a node that cannot be drawn as a link is placed from its end types' positions.
	/// </summary>
	internal CUmlRelLink InsertUmlRelLink(string id, string name, string displayName, string description, string[] aObjTypeFromName, string[] aObjTypeToName, Cardinality cardinalityFrom, Cardinality cardinalityTo, string roleDescrFrom, string roleDescrTo)
	{
		bool flag = aObjTypeFromName != null && aObjTypeToName != null && aObjTypeFromName.Length == 1 && aObjTypeToName.Length == 1;
		return InsertUmlRelLinkAtCoordinates(id, name, displayName, description, aObjTypeFromName, aObjTypeToName, cardinalityFrom, cardinalityTo, roleDescrFrom, roleDescrTo, flag, null);
	}

	/// <summary>
	/// Same as the overload above, except that (alt_x, alt_y) is the position used when the
	/// relationship becomes a node instead of a link.
	/// </summary>
	internal CUmlRelLink InsertUmlRelLink(string id, string name, string displayName, string description, string[] aObjTypeFromName, string[] aObjTypeToName, Cardinality cardinalityFrom, Cardinality cardinalityTo, string roleDescrFrom, string roleDescrTo, float alt_x, float alt_y)
	{
		bool flag = aObjTypeFromName != null && aObjTypeToName != null && aObjTypeFromName.Length == 1 && aObjTypeToName.Length == 1;
		return InsertUmlRelLinkAtCoordinates(id, name, displayName, description, aObjTypeFromName, aObjTypeToName, cardinalityFrom, cardinalityTo, roleDescrFrom, roleDescrTo, flag, new PointF(alt_x, alt_y));
	}

	internal void ShowRelTypes(CObjTypeNode pNode, RelDirection direction)
	{
		try
		{
			ShowWaitCursor = true;
			Service_ObjTypeGetRoles(pNode.Name, direction, inherited: false, out var aRelTypeInfo);
			// Incoming roles are placed to the left of pNode; any other direction places them to
			// the right.
			ObjLayout posInChart = (direction != RelDirection.To) ? ObjLayout.Right : ObjLayout.Left;
			ShowRelTypesInChart(aRelTypeInfo, posInChart, pNode);
		}
		catch (ServiceErrorException ex)
		{
			ManageException(BaseControl.L10n("ErrorMsg.ConnotDisplayRelationTypes"), ex);
		}
		catch (Exception ex2)
		{
			ManageException(BaseControl.L10n("ErrorMsg.ConnotDisplayRelationTypes"), ex2);
		}
		finally
		{
			ShowWaitCursor = false;
		}
	}

	/// <summary>
	/// Places the supertypes returned with inherit: true above pNode.
	/// </summary>
	internal void ShowSuperTypes(CObjTypeNode pNode)
	{
		try
		{
			ShowWaitCursor = true;
			Service_ObjTypeGetDetail(pNode.Name, inherit: true, out var aSuperTypes, out var _, out var _);
			ShowObjTypesInChart(aSuperTypes, ObjLayout.Top, pNode);
		}
		catch (ServiceErrorException ex)
		{
			ManageException(BaseControl.L10n("ErrorMsg.CannotDisplaySuperTypes"), ex);
		}
		catch (Exception ex2)
		{
			ManageException(BaseControl.L10n("ErrorMsg.CannotDisplaySuperTypes"), ex2);
		}
		finally
		{
			ShowWaitCursor = false;
		}
	}

	/// <summary>
	/// Places the subtypes below pNode, and only when there is at least one.
	/// </summary>
	internal void ShowSubTypes(CObjTypeNode pNode)
	{
		try
		{
			ShowWaitCursor = true;
			Service_ObjTypeGetDetail(pNode.Name, inherit: true, out var _, out var aSubTypes, out var _);
			if (aSubTypes.Length != 0)
			{
				ShowObjTypesInChart(aSubTypes, ObjLayout.Bottom, pNode);
			}
		}
		catch (ServiceErrorException ex)
		{
			ManageException(BaseControl.L10n("ErrorMsg.CannotDisplaySubTypes"), ex);
		}
		catch (Exception ex2)
		{
			ManageException(BaseControl.L10n("ErrorMsg.CannotDisplaySubTypes"), ex2);
		}
		finally
		{
			ShowWaitCursor = false;
		}
	}

	/// <summary>
	/// Goes through pNode's roles in the given direction. A two-ended relationship contributes the
	/// object type at its far end, keyed by relationship name, and the collected types are then
	/// shown left (To) or right (From) of pNode. Other roles not drawn as UML links become
	/// relationship nodes offset by Item2ItemDistance from pNode, or are connected when already
	/// shown.
	/// </summary>
	internal void ShowObjTypes(CObjTypeNode pNode, RelDirection direction)
	{
		try
		{
			ShowWaitCursor = true;
			Service_ObjTypeGetRoles(pNode.Name, direction, inherited: false, out var aRelTypeInfo);
			// Keys are relationship names, so the same object type can appear more than once among
			// the values. The values come out in Hashtable order, not role order.
			Hashtable hashtable = new Hashtable(aRelTypeInfo.Length);
			foreach (RelTypeInfo relTypeInfo in aRelTypeInfo)
			{
				if (relTypeInfo.ObjTypesFrom.Length == 1 && relTypeInfo.ObjTypesTo.Length == 1)
				{
					switch (direction)
					{
					case RelDirection.From:
						hashtable.Add(relTypeInfo.Name, relTypeInfo.ObjTypesTo[0]);
						break;
					case RelDirection.To:
						hashtable.Add(relTypeInfo.Name, relTypeInfo.ObjTypesFrom[0]);
						break;
					}
				}
				else if (m_pChart.GetUmlRelLinkByName(relTypeInfo.Name) == null)
				{
					if (!m_pChart.RelTypes.Contains(relTypeInfo.Name))
					{
						if (m_pChart.InsertRelTypeAtCoordinates(relTypeInfo.Id, relTypeInfo.Name, relTypeInfo.DisplayName, relTypeInfo.DisplayName, GetObjectTypeNames(relTypeInfo.ObjTypesFrom), GetObjectTypeNames(relTypeInfo.ObjTypesTo), relTypeInfo.CardinalityFrom, relTypeInfo.CardinalityTo, relTypeInfo.RoleDescrFrom, relTypeInfo.RoleDescrTo, GetImageIndex(CRelTypeNode.ImageId), false, pNode.Location.X + (float)m_pChart.Item2ItemDistance, pNode.Location.Y + (float)m_pChart.Item2ItemDistance) != null)
						{
							m_pChart.Saved = false;
						}
					}
					else
					{
						ConnectRelType((CRelTypeNode)m_pChart.RelTypes[relTypeInfo.Name], GetObjectTypeNames(relTypeInfo.ObjTypesFrom), GetObjectTypeNames(relTypeInfo.ObjTypesTo));
					}
				}
			}
			if (hashtable != null)
			{
				ObjLayout objLayout = (direction == RelDirection.To) ? ObjLayout.Left : ObjLayout.Right;
				ObjectTypeInfo[] objectTypes = new ObjectTypeInfo[hashtable.Count];
				hashtable.Values.CopyTo(objectTypes, 0);
				ShowObjTypesInChart(objectTypes, objLayout, pNode);
			}
		}
		catch (ServiceErrorException ex)
		{
			ManageException(BaseControl.L10n("ErrorMsg.CannotDisplayObjTypes"), ex);
		}
		catch (Exception ex2)
		{
			ManageException(BaseControl.L10n("ErrorMsg.CannotDisplayObjTypes"), ex2);
		}
		finally
		{
			ShowWaitCursor = false;
		}
	}

	/// <summary>
	/// Places a secondary node for the link's relationship type at the link's first point, carrying
	/// its attribute definitions as three parallel arrays. Saved is cleared before the try, so it
	/// stays cleared even if the lookup fails.
	/// </summary>
	internal void ShowRelTypeSecondaryNode(CUmlRelLink pRelLink)
	{
		m_pChart.Saved = false;
		try
		{
			m_pChart.ChartUpdate = true;
			ShowWaitCursor = true;
			Service_RelTypeGetInfo(pRelLink.Name, out var sRelInfo);
			Service.RelTypeGetAttrDefs(sRelInfo.Id, out RelAttrDefInfo[] relAttrDefs);
			m_pChart.InsertRelTypeSecondaryAtCoordinates(sRelInfo.Id, sRelInfo.Name, sRelInfo.DisplayName, sRelInfo.Description, relAttrDefs.Select(a => a.Name).ToArray(), relAttrDefs.Select(a => a.DisplayName).ToArray(), relAttrDefs.Select(a => a.StorageType).ToArray(), pRelLink.Points[0].X, pRelLink.Points[0].Y);
		}
		catch (ServiceErrorException ex)
		{
			ManageException(BaseControl.L10n("ErrorMsg.CannotDisplayRelType"), ex);
		}
		catch (Exception ex2)
		{
			ManageException(BaseControl.L10n("ErrorMsg.CannotDisplayRelType"), ex2);
		}
		finally
		{
			ShowWaitCursor = false;
			m_pChart.ChartUpdate = false;
		}
	}

	/// <summary>
	/// Same as the UML link overload, except that the secondary node is placed at the relationship
	/// node's location.
	/// </summary>
	internal void ShowRelTypeSecondaryNode(CRelTypeNode pRelNode)
	{
		m_pChart.Saved = false;
		try
		{
			m_pChart.ChartUpdate = true;
			ShowWaitCursor = true;
			Service_RelTypeGetInfo(pRelNode.Name, out var sRelInfo);
			Service.RelTypeGetAttrDefs(sRelInfo.Id, out RelAttrDefInfo[] relAttrDefs);
			m_pChart.InsertRelTypeSecondaryAtCoordinates(sRelInfo.Id, sRelInfo.Name, sRelInfo.DisplayName, sRelInfo.Description, relAttrDefs.Select(a => a.Name).ToArray(), relAttrDefs.Select(a => a.DisplayName).ToArray(), relAttrDefs.Select(a => a.StorageType).ToArray(), pRelNode.Location.X, pRelNode.Location.Y);
		}
		catch (ServiceErrorException ex)
		{
			ManageException(BaseControl.L10n("ErrorMsg.CannotDisplayRelType"), ex);
		}
		catch (Exception ex2)
		{
			ManageException(BaseControl.L10n("ErrorMsg.CannotDisplayRelType"), ex2);
		}
		finally
		{
			ShowWaitCursor = false;
			m_pChart.ChartUpdate = false;
		}
	}

	/// <summary>
	/// Two lookups: the type by name, then its package by id. After any error it reports a message
	/// and returns null.
	/// </summary>
	internal string ObjTypeGetPackageNameByName(string name, string id)
	{
		try
		{
			ObjectTypeInfo sObjTypeInfo = default(ObjectTypeInfo);
			PackageInfo sInfo = default(PackageInfo);
			Service_ObjTypeGetDetail(name, out sObjTypeInfo);
			Service.PackageGetInfo(sObjTypeInfo.PackageId, out sInfo);
			return sInfo.Name;
		}
		catch (ServiceErrorException ex)
		{
			ManageException(BaseControl.L10n("ErrorMsg.CannotGetObjTypeDetails"), ex);
		}
		catch (Exception ex2)
		{
			ManageException(BaseControl.L10n("ErrorMsg.CannotGetObjTypeDetails"), ex2);
		}
		return null;
	}

	/// <summary>
	/// Same two-step lookup for a relationship type. After any error it reports a message and
	/// returns null.
	/// </summary>
	internal string RelTypeGetPackageNameByName(string name)
	{
		try
		{
			RelTypeInfo sRelInfo = default(RelTypeInfo);
			PackageInfo sInfo = default(PackageInfo);
			Service_RelTypeGetInfo(name, out sRelInfo);
			Service.PackageGetInfo(sRelInfo.PackageId, out sInfo);
			return sInfo.Name;
		}
		catch (ServiceErrorException ex)
		{
			ManageException(BaseControl.L10n("ErrorMsg.CannotGetRelTypeDetails"), ex);
		}
		catch (Exception ex2)
		{
			ManageException(BaseControl.L10n("ErrorMsg.CannotGetRelTypeDetails"), ex2);
		}
		return null;
	}

	/// <summary>
	/// Returns the index of the type's image in the chart's image list. Returns -1 when images are
	/// hidden, no image is found or any error occurs. The shared relationship icon is added once
	/// and its index cached in ImageIndexRelTypeNode. Other images come from CImageHelper's cache
	/// or from the service, which fills that cache, and are appended to Images on each call. On an
	/// empty list, a first object type image gets 0 and the relationship icon next gets 1, which
	/// later calls reuse.
	/// </summary>
	internal int GetImageIndex(string imageId)
	{
		if (!m_pChart.ShowImages)
		{
			return -1;
		}
		try
		{
			Image image = null;
			if (imageId == CRelTypeNode.ImageId)
			{
				if (m_pChart.ImageIndexRelTypeNode > -1)
				{
					return m_pChart.ImageIndexRelTypeNode;
				}
				image = CImageHelper.GetImage(imageId);
			}
			else if (CImageHelper.Contains(imageId))
			{
				image = CImageHelper.GetImage(imageId);
			}
			else
			{
				Service.ServiceGetImage(imageId, out image);
				CImageHelper.AddImage(imageId, image);
			}
			if (image != null)
			{
				m_pChart.Images.Add(image);
				int index = m_pChart.Images.Count - 1;
				if (imageId == CRelTypeNode.ImageId)
				{
					m_pChart.ImageIndexRelTypeNode = index;
				}
				return index;
			}
			return -1;
		}
		catch
		{
			return -1;
		}
	}

	/// <summary>
	/// Handles a drag from one object type to another, according to the action mode. In RelType
	/// mode, a dialog preset to the source type's package creates a relationship type, both types
	/// are attached as From and To, and it is shown midway between the nodes. In Inherit mode the
	/// source becomes a subtype of the target and its inheritance links are redrawn. Returns true
	/// also on a cancelled dialog or any other mode; false only for a null insert or an error.
	/// </summary>
	internal bool UserActionObj2ObjLink(CObjTypeNode pObjTypeNodeFrom, CObjTypeNode pObjTypeNodeTo)
	{
		try
		{
			if (m_pChart.ActionMode == ModelChartActionMode.RelType)
			{
				Service_ObjTypeGetDetail(pObjTypeNodeFrom.Name, out var sObjTypeInfo);
				Service.PackageGetInfo(sObjTypeInfo.PackageId, out var sInfo);
				RelTypeCreateDialog relTypeCreateDialog = new RelTypeCreateDialog(Service);
				relTypeCreateDialog.SelectedPackageName = sInfo.Name;
				if (relTypeCreateDialog.ShowDialog() == DialogResult.OK)
				{
					RelTypeInfo relationshipType = relTypeCreateDialog.RelationshipType;
					Service_RelTypeAddObjType(relationshipType.Name, pObjTypeNodeFrom.Name, Direction.From);
					Service_RelTypeAddObjType(relationshipType.Name, pObjTypeNodeTo.Name, Direction.To);
					Service_RelTypeGetInfo(relationshipType.Name, out var sRelInfo);
					// Midpoint of the two node locations. Nodes at (100, 40) and (300, 200) give
					// (200, 120).
					float alt_x = (pObjTypeNodeFrom.Location.X + pObjTypeNodeTo.Location.X) / 2f;
					float alt_y = (pObjTypeNodeFrom.Location.Y + pObjTypeNodeTo.Location.Y) / 2f;
					object insertedItem = null;
					if (m_pChart.ChartMode == ModelChartMode.IceNet)
					{
						insertedItem = m_pChart.InsertRelTypeAtCoordinates(sRelInfo.Id, sRelInfo.Name, sRelInfo.DisplayName, sRelInfo.Description, GetObjectTypeNames(sRelInfo.ObjTypesFrom), GetObjectTypeNames(sRelInfo.ObjTypesTo), sRelInfo.CardinalityFrom, sRelInfo.CardinalityTo, sRelInfo.RoleDescrFrom, sRelInfo.RoleDescrTo, GetImageIndex(CRelTypeNode.ImageId), sRelInfo.ObjTypesFrom.Length == 1 && sRelInfo.ObjTypesTo.Length == 1, alt_x, alt_y);
					}
					else
					{
						insertedItem = InsertUmlRelLink(sRelInfo.Id, sRelInfo.Name, sRelInfo.DisplayName, sRelInfo.Description, GetObjectTypeNames(sRelInfo.ObjTypesFrom), GetObjectTypeNames(sRelInfo.ObjTypesTo), sRelInfo.CardinalityFrom, sRelInfo.CardinalityTo, sRelInfo.RoleDescrFrom, sRelInfo.RoleDescrTo, alt_x, alt_y);
					}
					if (insertedItem == null)
					{
						return false;
					}
					m_pChart.Saved = false;
				}
			}
			else if (m_pChart.ActionMode == ModelChartActionMode.Inherit && Service_ObjTypeAddSupertype(pObjTypeNodeFrom.Name, pObjTypeNodeTo.Name))
			{
				RefreshObjType2ObjTypeLinks(pObjTypeNodeFrom);
			}
			return true;
		}
		catch (ServiceErrorException ex)
		{
			ManageException(BaseControl.L10n("ErrorMsg.CannotCreateLink"), ex);
		}
		catch (Exception ex2)
		{
			ManageException(BaseControl.L10n("ErrorMsg.CannotCreateLink"), ex2);
		}
		return false;
	}

	/// <summary>
	/// Registers the object type as a From type with the service and draws the link only if the
	/// service accepts it. A rejection shows a message and returns false without changing the
	/// chart.
	/// </summary>
	internal bool UserActionObj2RelLink(CObjTypeNode pObjTypeNodeFrom, CRelTypeNode pRelTypeNodeTo)
	{
		try
		{
			bool flag = Service_RelTypeAddObjType(pRelTypeNodeTo.Name, pObjTypeNodeFrom.Name, Direction.From);
			if (!flag)
			{
				MessageBox.Show(BaseControl.L10n("ErrorMsg.ConnectionRejected"));
			}
			else
			{
				Service_RelTypeGetInfo(pRelTypeNodeTo.Name, out var _);
				if (!m_pChart.HasObj2RelLink(pObjTypeNodeFrom, pRelTypeNodeTo))
				{
					CRelLink relLink = new CRelLink(this, Direction.From);
					pObjTypeNodeFrom.Links.Add(relLink, pRelTypeNodeTo);
				}
				pRelTypeNodeTo.RefreshRelLinks();
				m_pChart.Saved = false;
			}
			return flag;
		}
		catch (ServiceErrorException ex)
		{
			ManageException(BaseControl.L10n("ErrorMsg.CannotCreateLink"), ex);
		}
		catch (Exception ex2)
		{
			ManageException(BaseControl.L10n("ErrorMsg.CannotCreateLink"), ex2);
		}
		return false;
	}

	/// <summary>
	/// Mirror of UserActionObj2RelLink for the To side: the link runs from the relationship node to
	/// the object type.
	/// </summary>
	internal bool UserActionRel2ObjLink(CRelTypeNode pRelTypeNodeFrom, CObjTypeNode pObjTypeNodeTo)
	{
		try
		{
			bool flag = Service_RelTypeAddObjType(pRelTypeNodeFrom.Name, pObjTypeNodeTo.Name, Direction.To);
			if (!flag)
			{
				MessageBox.Show(BaseControl.L10n("ErrorMsg.ConnectionRejected"));
			}
			else
			{
				Service_RelTypeGetInfo(pRelTypeNodeFrom.Name, out var _);
				if (!m_pChart.HasRel2ObjLink(pRelTypeNodeFrom, pObjTypeNodeTo))
				{
					CRelLink relLink = new CRelLink(this, Direction.To);
					pRelTypeNodeFrom.Links.Add(relLink, pObjTypeNodeTo);
				}
				pRelTypeNodeFrom.RefreshRelLinks();
				m_pChart.Saved = false;
			}
			return flag;
		}
		catch (ServiceErrorException ex)
		{
			ManageException(BaseControl.L10n("ErrorMsg.CannotCreateLink"), ex);
		}
		catch (Exception ex2)
		{
			ManageException(BaseControl.L10n("ErrorMsg.CannotCreateLink"), ex2);
		}
		return false;
	}

	/// <summary>
	/// Asks for confirmation before destroying the type in the service and removing its node.
	/// </summary>
	internal void UserActionDeleteObjType(CObjTypeNode pNode)
	{
		try
		{
			if (MessageBox.Show(string.Format(BaseControl.L10n("InfoPopup.DeleteObjectTypeN"), pNode.Name), BaseControl.L10n("InfoPopup.ConfirmDelete"), MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == DialogResult.OK)
			{
				DeleteObjType(pNode);
			}
		}
		catch (ServiceErrorException ex)
		{
			ManageException(BaseControl.L10n("ErrorMsg.CannotDeleteObjType"), ex);
		}
		catch (Exception ex2)
		{
			ManageException(BaseControl.L10n("ErrorMsg.CannotDeleteObjType"), ex2);
		}
	}

	/// <summary>
	/// Asks for confirmation before destroying the relationship type in the service and removing
	/// its node.
	/// </summary>
	internal void UserActionDeleteRelType(CRelTypeNode pNode)
	{
		try
		{
			if (MessageBox.Show(string.Format(BaseControl.L10n("InfoPopup.DeleteRelationshipTypeN"), pNode.Name), BaseControl.L10n("InfoPopup.ConfirmDelete"), MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == DialogResult.OK)
			{
				DeleteRelType(pNode);
			}
		}
		catch (ServiceErrorException ex)
		{
			ManageException(BaseControl.L10n("ErrorMsg.CannotDeleteRelType"), ex);
		}
		catch (Exception ex2)
		{
			ManageException(BaseControl.L10n("ErrorMsg.CannotDeleteRelType"), ex2);
		}
	}

	/// <summary>
	/// Asks for confirmation, then removes the supertype relation in the service and redraws the
	/// affected links.
	/// </summary>
	internal void UserActionDeleteInheritance(CInheritanceLink pLink)
	{
		try
		{
			if (MessageBox.Show(BaseControl.L10n("InfoPopup.DeleteInheritance"), BaseControl.L10n("InfoPopup.ConfirmDelete"), MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == DialogResult.OK)
			{
				DeleteInheritance(pLink);
			}
		}
		catch (ServiceErrorException ex)
		{
			ManageException(BaseControl.L10n("ErrorMsg.CannotDeleteInheritance"), ex);
		}
		catch (Exception ex2)
		{
			ManageException(BaseControl.L10n("ErrorMsg.CannotDeleteInheritance"), ex2);
		}
	}

	/// <summary>
	/// Wraps RelTypeShowObjTypes with the wait cursor and error reporting.
	/// </summary>
	internal void UserActionRelTypeShowObjTypes(CRelTypeNode pNode, Direction direction)
	{
		try
		{
			ShowWaitCursor = true;
			RelTypeShowObjTypes(pNode, direction);
		}
		catch (ServiceErrorException ex)
		{
			ManageException(BaseControl.L10n("ErrorMsg.CannotDisplayObjTypes"), ex);
		}
		catch (Exception ex2)
		{
			ManageException(BaseControl.L10n("ErrorMsg.CannotDisplayObjTypes"), ex2);
		}
		finally
		{
			ShowWaitCursor = false;
		}
	}

	/// <summary>
	/// Deleting a UML link destroys its whole relationship type, so the confirmation text is the
	/// relationship delete message.
	/// </summary>
	internal void UserActionDeleteRole(CUmlRelLink pLink)
	{
		try
		{
			if (MessageBox.Show(string.Format(BaseControl.L10n("InfoPopup.DeleteRelationshipTypeN"), pLink.Name), BaseControl.L10n("InfoPopup.ConfirmDelete"), MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == DialogResult.OK)
			{
				DeleteRole(pLink);
			}
		}
		catch (ServiceErrorException ex)
		{
			ManageException(BaseControl.L10n("ErrorMsg.CannotDeleteRole"), ex);
		}
		catch (Exception ex2)
		{
			ManageException(BaseControl.L10n("ErrorMsg.CannotDeleteRole"), ex2);
		}
	}

	/// <summary>
	/// Deleting a CRelLink detaches one object type from the relationship and keeps the
	/// relationship itself.
	/// </summary>
	internal void UserActionDeleteRole(CRelLink pLink)
	{
		try
		{
			if (MessageBox.Show(BaseControl.L10n("InfoPopup.DeleteRelConnection"), BaseControl.L10n("InfoPopup.ConfirmDelete"), MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == DialogResult.OK)
			{
				DeleteRole(pLink);
			}
		}
		catch (ServiceErrorException ex)
		{
			ManageException(BaseControl.L10n("ErrorMsg.CannotDeleteRole"), ex);
		}
		catch (Exception ex2)
		{
			ManageException(BaseControl.L10n("ErrorMsg.CannotDeleteRole"), ex2);
		}
	}

	/// <summary>
	/// Internal pass-throughs so other classes in the assembly can report errors and localise text
	/// through this control.
	/// </summary>
	internal void manageException(string localMessage, Exception ex)
	{
		ManageException(localMessage, ex);
	}

	internal void manageError(string localMessage, string errorMessage)
	{
		ManageError(localMessage, errorMessage);
	}

	internal string l10n(string textId)
	{
		return CL10nHelper.L10n(textId);
	}

	/// <summary>
	/// Counts open requests. Each true adds one and each false removes one, never going below zero,
	/// and the main form's cursor changes only when the count crosses zero. For example true, true,
	/// false leaves the count at 1 with the wait cursor shown; a second false brings it to 0 and
	/// restores the default cursor. The getter reports whether the wait cursor is on, not the last
	/// value set.
	/// </summary>
	[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
	internal bool ShowWaitCursor
	{
		get
		{
			return m_showWaitCursor;
		}
		set
		{
			if (value)
			{
				m_showWaitCursorScope++;
			}
			else
			{
				m_showWaitCursorScope = ((m_showWaitCursorScope > 0) ? (m_showWaitCursorScope - 1) : 0);
			}
			if (m_showWaitCursorScope > 0)
			{
				if (!m_showWaitCursor)
				{
					MainForm.ShowWaitCursor();
					m_showWaitCursor = true;
				}
			}
			else if (m_showWaitCursor)
			{
				MainForm.ShowDefaultCursor();
				m_showWaitCursor = false;
			}
		}
	}

	/// <summary>
	/// Raises ContentChanged only when it has subscribers.
	/// </summary>
	internal void OnContentChanged()
	{
		if (this.ContentChanged != null)
		{
			this.ContentChanged.Invoke(this, new EventArgs());
		}
	}

	/// <summary>
	/// Converts the screen drop point to chart client coordinates and then through PointToAddFlow,
	/// and inserts the dragged item there. Several items are placed 5 units apart diagonally, for
	/// example at (50, 50), (55, 55) and (60, 60). Data of neither drag type is ignored.
	/// </summary>
	private void Chart_DragDrop(object sender, DragEventArgs e)
	{
		Point structure = m_pChart.PointToClient(new Point(e.X, e.Y));
		Point ptAddFlow = m_pChart.PointToAddFlow(structure);
		CDragSingleItemData cDragSingleItemData = (CDragSingleItemData)e.Data.GetData(typeof(CDragSingleItemData));
		CDragMultipleItemData cDragMultipleItemData = (CDragMultipleItemData)e.Data.GetData(typeof(CDragMultipleItemData));
		if (cDragSingleItemData != null)
		{
			InsertSingleItemData(new DragItemInfo(cDragSingleItemData.ItemType, cDragSingleItemData.ItemStructure), ptAddFlow);
		}
		else
		{
			if (cDragMultipleItemData == null)
			{
				return;
			}
			foreach (DragItemInfo singleData in cDragMultipleItemData.DragItems)
			{
				InsertSingleItemData(singleData, ptAddFlow);
				ptAddFlow = new Point(ptAddFlow.X + 5, ptAddFlow.Y + 5);
			}
		}
	}

	private void Chart_DragEnter(object sender, DragEventArgs e)
	{
		// Any drag is accepted as a move here. The data type is checked only on drop.
		e.Effect = DragDropEffects.Move;
	}

	/// <summary>
	/// A right click builds a context menu based on what is under the mouse. A multi-selection gets
	/// Remove and Delete, plus Align and Resize when nodes are selected. A single node or link gets
	/// its own items. Then come Order and Colors, and Size to fit when an object type is involved.
	/// Empty space offers creating an object type and clearing the chart. A left click on empty
	/// space in ObjType mode creates an object type there and leaves that mode.
	/// </summary>
	private void Chart_MouseUp(object sender, MouseEventArgs e)
	{
		if (e.Button == MouseButtons.Right)
		{
			ContextMenuStrip contextMenu = new ContextMenuStrip();
			contextMenu.ImageList = CImageHelper.ImageList;
			MenuRequestEventArgs menuRequestEventArgs = null;
			// Saved for MenuObjectTypeCreate_Click, which runs after the menu closes.
			m_lastMouseRightClick = new Point(e.X, e.Y);
			if (m_pChart.PointedItem != null)
			{
				// With more than one selected item, the pointed item's own menu items are left out
				// and no MenuRequested arguments are created.
				if (m_pChart.SelectedItems.Count > 1)
				{
					ToolStripMenuItem removeMenuItem = new ToolStripMenuItem(BaseControl.L10n("ContextMenu.Remove"));
					removeMenuItem.ImageIndex = CImageHelper.GetIndex("System-Remove");
					removeMenuItem.Click += new EventHandler(RemoveSelected);
					contextMenu.Items.Add(removeMenuItem);
					ToolStripMenuItem deleteMenuItem = new ToolStripMenuItem(BaseControl.L10n("ContextMenu.Delete"));
					deleteMenuItem.ImageIndex = CImageHelper.GetIndex("System-Delete");
					deleteMenuItem.Click += new EventHandler(DeleteSelected);
					contextMenu.Items.Add(deleteMenuItem);
					contextMenu.Items.Add(new ToolStripSeparator());
					if (m_pChart.SelectedNodeCount > 0)
					{
						ToolStripMenuItem alignMenuItem = new ToolStripMenuItem(BaseControl.L10n("ContextMenu.Align"));
						contextMenu.Items.Add(alignMenuItem);
						alignMenuItem.DropDownItems.AddRange(CreateAlignCommands(new EventHandler(MenuAlign_Click)));
						alignMenuItem.DropDown.ImageList = CImageHelper.ImageList;
						ToolStripMenuItem resizeMenuItem = new ToolStripMenuItem(BaseControl.L10n("ContextMenu.Resize"));
						contextMenu.Items.Add(resizeMenuItem);
						resizeMenuItem.DropDownItems.AddRange(CreateResizeCommands(new EventHandler(MenuResize_Click)));
						resizeMenuItem.DropDown.ImageList = CImageHelper.ImageList;
					}
				}
				else if (m_pChart.PointedItem is Node)
				{
					if (m_pChart.PointedItem is CObjTypeNode)
					{
						CObjTypeNode cObjTypeNode = (CObjTypeNode)m_pChart.PointedItem;
						contextMenu.Items.AddRange(cObjTypeNode.GetToolStripMenuItems());
						menuRequestEventArgs = new MenuRequestEventArgs(ItemType.ObjectType, Service_GetObjectTypeIdByTypeName(cObjTypeNode.Name));
						OnObjectTypeSelected(Service_GetObjectTypeIdByTypeName(cObjTypeNode.Name));
					}
					else if (m_pChart.PointedItem is CRelTypeNode)
					{
						CRelTypeNode cRelTypeNode = (CRelTypeNode)m_pChart.PointedItem;
						contextMenu.Items.AddRange(cRelTypeNode.GetToolStripMenuItems());
						menuRequestEventArgs = new MenuRequestEventArgs(ItemType.RelationshipType, Service_GetRelTypeIdByTypeName(cRelTypeNode.Name));
						OnRelationshipTypeSelected(Service_GetRelTypeIdByTypeName(cRelTypeNode.Name));
					}
					else if (m_pChart.PointedItem is CRelTypeSecondaryNode)
					{
						CRelTypeSecondaryNode cRelTypeSecondaryNode = (CRelTypeSecondaryNode)m_pChart.PointedItem;
						contextMenu.Items.AddRange(cRelTypeSecondaryNode.GetToolStripMenuItems());
						menuRequestEventArgs = new MenuRequestEventArgs(ItemType.RelationshipType, Service_GetRelTypeIdByTypeName(cRelTypeSecondaryNode.Name));
						OnRelationshipTypeSelected(Service_GetRelTypeIdByTypeName(cRelTypeSecondaryNode.Name));
					}
					contextMenu.Items.Add(new ToolStripSeparator());
				}
				else if (m_pChart.PointedItem is Link)
				{
					if (m_pChart.PointedItem is CRelLink)
					{
						CRelLink cRelLink = (CRelLink)m_pChart.PointedItem;
						contextMenu.Items.AddRange(cRelLink.GetToolStripMenuItems());
					}
					else if (m_pChart.PointedItem is CUmlRelLink)
					{
						CUmlRelLink cUmlRelLink = (CUmlRelLink)m_pChart.PointedItem;
						contextMenu.Items.AddRange(cUmlRelLink.GetToolStripMenuItems());
						menuRequestEventArgs = new MenuRequestEventArgs(ItemType.RelationshipType, Service_GetRelTypeIdByTypeName(cUmlRelLink.Name));
						OnRelationshipTypeSelected(Service_GetRelTypeIdByTypeName(cUmlRelLink.Name));
					}
					else if (m_pChart.PointedItem is CInheritanceLink)
					{
						CInheritanceLink cInheritanceLink = (CInheritanceLink)m_pChart.PointedItem;
						contextMenu.Items.AddRange(cInheritanceLink.GetToolStripMenuItems());
					}
					contextMenu.Items.Add(new ToolStripSeparator());
				}
				ToolStripMenuItem orderMenuItem = new ToolStripMenuItem(BaseControl.L10n("ContextMenu.Order"));
				orderMenuItem.ImageIndex = CImageHelper.GetIndex("Chart-Order");
				contextMenu.Items.Add(orderMenuItem);
				orderMenuItem.DropDownItems.AddRange(CreateOrderCommands(new EventHandler(MenuOrder_Click)));
				orderMenuItem.DropDown.ImageList = CImageHelper.ImageList;
				ToolStripMenuItem colorsMenuItem = new ToolStripMenuItem(BaseControl.L10n("ContextMenu.Colors"));
				colorsMenuItem.ImageIndex = CImageHelper.GetIndex("Chart-Colors");
				colorsMenuItem.DropDown.ImageList = CImageHelper.ImageList;
				contextMenu.Items.Add(colorsMenuItem);
				ToolStripMenuItem packageColorMenuItem = new ToolStripMenuItem(BaseControl.L10n("ContextMenu.Package"));
				packageColorMenuItem.ImageIndex = CImageHelper.GetIndex("System-Package");
				packageColorMenuItem.Click += new EventHandler(MenuPackageColor_Click);
				colorsMenuItem.DropDownItems.Add(packageColorMenuItem);
				ToolStripMenuItem itemColorMenuItem = new ToolStripMenuItem(BaseControl.L10n("ContextMenu.Item"));
				itemColorMenuItem.ImageIndex = CImageHelper.GetIndex("System-ObjectType");
				itemColorMenuItem.Click += new EventHandler(ToolStripMenuItemColor_Click);
				colorsMenuItem.DropDownItems.Add(itemColorMenuItem);
				// Size to fit is offered when the pointed item or any selected item is an object
				// type node.
				bool flag = false;
				if (m_pChart.PointedItem is CObjTypeNode)
				{
					flag = true;
				}
				else
				{
					foreach (object item in m_pChart.SelectedItems)
					{
						if (item is CObjTypeNode)
						{
							flag = true;
							break;
						}
					}
				}
				if (flag)
				{
					ToolStripMenuItem sizeToFitMenuItem = new ToolStripMenuItem(BaseControl.L10n("ContextMenu.SizeToFit"));
					sizeToFitMenuItem.ImageIndex = CImageHelper.GetIndex("Chart-SizeToFit");
					sizeToFitMenuItem.Click += new EventHandler(MenuSizeToFit_Click);
					contextMenu.Items.Add(sizeToFitMenuItem);
				}
			}
			else
			{
				ToolStripMenuItem createObjectTypeMenuItem = new ToolStripMenuItem(BaseControl.L10n("ContextMenu.CreateObjectType"));
				createObjectTypeMenuItem.ImageIndex = CImageHelper.GetIndex("System-ObjectTypeNew");
				createObjectTypeMenuItem.Click += new EventHandler(MenuObjectTypeCreate_Click);
				contextMenu.Items.Add(createObjectTypeMenuItem);
				ToolStripMenuItem clearChartMenuItem = new ToolStripMenuItem(BaseControl.L10n("ContextMenu.ClearChart"));
				clearChartMenuItem.ImageIndex = CImageHelper.GetIndex("Chart-Clear");
				clearChartMenuItem.Click += new EventHandler(MenuClearChart_Click);
				contextMenu.Items.Add(clearChartMenuItem);
				menuRequestEventArgs = new MenuRequestEventArgs(ItemType.None, null);
			}
			// Only single-node, UML link and empty-space menus set menuRequestEventArgs, so
			// CRelLink, CInheritanceLink and multi-selection menus do not raise the event. A
			// separator is added only when handlers supplied items.
			if (this.MenuRequested != null && menuRequestEventArgs != null)
			{
				this.MenuRequested.Invoke(this, menuRequestEventArgs);
				if (menuRequestEventArgs.ToolStripMenuItems != null && menuRequestEventArgs.ToolStripMenuItems.Length != 0)
				{
					contextMenu.Items.Add(new ToolStripSeparator());
				}
				if (menuRequestEventArgs.ToolStripMenuItems != null)
				{
					contextMenu.Items.AddRange(menuRequestEventArgs.ToolStripMenuItems);
				}
			}
			// The menu is shown only when it has at least one item, at the click point converted
			// to screen coordinates through this control.
			if (contextMenu != null && contextMenu.Items.Count > 0)
			{
				contextMenu.Show(PointToScreen(new Point(e.X, e.Y)));
			}
		}
		else
		{
			if (e.Button != MouseButtons.Left)
			{
				return;
			}
			if (m_pChart.PointedItem == null && m_pChart.ActionMode == ModelChartActionMode.ObjType)
			{
				// The click is offset by the scroll position so the node lands under the cursor in
				// a scrolled chart. A click at (40, 30) with scroll (200, 100) gives (240, 130).
				Point p = new Point(m_pChart.ScrollPosition.X + e.X, m_pChart.ScrollPosition.Y + e.Y);
				UserActionObjTypeCreate(p);
				m_pChart.ActionMode = ModelChartActionMode.Empty;
			}
			else
			{
				m_pChart.ChartGraphicsHasChanged();
			}
		}
	}

	private void RemoveSelected(object sender, EventArgs e)
	{
		m_pChart.RemoveSelected();
	}

	private void DeleteSelected(object sender, EventArgs e)
	{
		UserActionDeleteSelected();
	}

	/// <summary>
	/// Escape leaves the current action mode. Delete only removes items from the chart; it does not
	/// destroy them in the service as DeleteSelected does. Ctrl+Z undoes and Ctrl+A selects all.
	/// Arrow keys move a selected node by Item2ItemDistance.
	/// </summary>
	private void Chart_KeyDown(object sender, KeyEventArgs e)
	{
		if (e.KeyCode == Keys.Escape)
		{
			m_pChart.ActionMode = ModelChartActionMode.Empty;
		}
		if (e.KeyCode == Keys.Delete)
		{
			m_pChart.RemoveSelected();
		}
		if (e.KeyCode == Keys.Z && e.Control)
		{
			m_pChart.Undo();
		}
		if (e.KeyCode == Keys.A && e.Control)
		{
			m_pChart.SelectAll();
		}
		// Arrow handling applies only when the single selected item is a node.
		if (e.KeyCode != Keys.Left && e.KeyCode != Keys.Right && e.KeyCode != Keys.Up && e.KeyCode != Keys.Down || m_pChart.SelectedItem == null || !(m_pChart.SelectedItem is Node))
		{
			return;
		}
		Node selectedNode = (Node)m_pChart.SelectedItem;
		float deltaX = (float)m_pChart.Item2ItemDistance;
		float deltaY = (float)m_pChart.Item2ItemDistance;
		switch (e.KeyCode)
		{
		case Keys.Left:
			// Left and Up are refused when they would go below zero. With X = 5 and a distance of
			// 10, Left does nothing. Right and Down have no upper limit.
			if (selectedNode.Location.X - deltaX >= 0f)
			{
				selectedNode.Location = new PointF(selectedNode.Location.X - deltaX, selectedNode.Location.Y);
			}
			break;
		case Keys.Right:
			selectedNode.Location = new PointF(selectedNode.Location.X + deltaX, selectedNode.Location.Y);
			break;
		case Keys.Up:
			if (selectedNode.Location.Y - deltaY >= 0f)
			{
				selectedNode.Location = new PointF(selectedNode.Location.X, selectedNode.Location.Y - deltaY);
			}
			break;
		case Keys.Down:
			selectedNode.Location = new PointF(selectedNode.Location.X, selectedNode.Location.Y + deltaY);
			break;
		}
	}

	/// <summary>
	/// Double-clicking an object type node, relationship type node or UML link raises the matching
	/// details event with the id looked up by name. Secondary nodes and other links are ignored,
	/// and an empty id raises nothing.
	/// </summary>
	private void Chart_DoubleClick(object sender, EventArgs e)
	{
		Item pointedItem = m_pChart.PointedItem;
		if (pointedItem == null)
		{
			return;
		}
		if (pointedItem is Node)
		{
			if (pointedItem is CObjTypeNode)
			{
				if (this.ObjectTypeDetailsRequested != null)
				{
					string text = Service_GetObjectTypeIdByTypeName(((CObjTypeNode)pointedItem).Name);
					if (!string.IsNullOrEmpty(text))
					{
						this.ObjectTypeDetailsRequested.Invoke(this, new ObjectTypeEventArgs(text));
					}
				}
			}
			else
			{
				if (!(pointedItem is CRelTypeNode))
				{
					return;
				}
				if (this.RelationshipTypeDetailsRequested != null)
				{
					string text2 = Service_GetRelTypeIdByTypeName(((CRelTypeNode)pointedItem).Name);
					if (!string.IsNullOrEmpty(text2))
					{
						this.RelationshipTypeDetailsRequested.Invoke(this, new RelationshipTypeEventArgs(text2));
					}
				}
			}
		}
		else
		{
			if (!(pointedItem is CUmlRelLink) || this.RelationshipTypeDetailsRequested == null)
			{
				return;
			}
			string text3 = Service_GetRelTypeIdByTypeName(((CUmlRelLink)pointedItem).Name);
			if (!string.IsNullOrEmpty(text3))
			{
				this.RelationshipTypeDetailsRequested.Invoke(this, new RelationshipTypeEventArgs(text3));
			}
		}
	}

	/// <summary>
	/// The toolbar holds the chosen action mode, and the chart is set to match it.
	/// </summary>
	private void ToolBar_ModeSelectionChanged(object sender, EventArgs e)
	{
		ModelChartActionMode actionMode;
		m_pToolbar.GetActionMode(out actionMode);
		m_pChart.ActionMode = actionMode;
	}

	/// <summary>
	/// Toggles between IceNet and UML. Only the switch to UML rebuilds the name tables from the
	/// drawn nodes.
	/// </summary>
	private void ToolBar_ChartModeChanged(object sender, EventArgs e)
	{
		if (m_pChart.ChartMode == ModelChartMode.IceNet)
		{
			m_pChart.ChartMode = ModelChartMode.Uml;
			RefreshHashTables();
		}
		else
		{
			m_pChart.ChartMode = ModelChartMode.IceNet;
		}
	}

	/// <summary>
	/// Toggles the node captions between display name and name.
	/// </summary>
	private void ToolBar_TextStyleSelectionChanged(object sender, EventArgs e)
	{
		if (m_pChart.TextStyle == NameTextStyle.DisplayName)
		{
			m_pChart.TextStyle = NameTextStyle.Name;
		}
		else
		{
			m_pChart.TextStyle = NameTextStyle.DisplayName;
		}
	}

	/// <summary>
	/// Toggles whether attribute definitions are shown inside object type nodes.
	/// </summary>
	private void ToolBar_ShowAttributeDefinitionsChanged(object sender, EventArgs e)
	{
		m_pChart.ShowAttributeDefinitions = !m_pChart.ShowAttributeDefinitions;
	}

	private void MenuObjectTypeCreate_Click(object sender, EventArgs e)
	{
		UserActionObjTypeCreate(m_lastMouseRightClick);
	}

	private void MenuClearChart_Click(object sender, EventArgs e)
	{
		m_pChart.UserActionClearChart();
	}

	private void MenuSizeToFit_Click(object sender, EventArgs e)
	{
		m_pChart.UserActionObjTypesSizeToFit();
	}

	private void MenuPackageColor_Click(object sender, EventArgs e)
	{
		UserActionChangeSelectedPackageColor();
	}

	private void ToolStripMenuItemColor_Click(object sender, EventArgs e)
	{
		UserActionChangeSelectedItemColor();
	}

	/// <summary>
	/// The menu item's Tag is cast straight to ItemZOrder.
	/// </summary>
	private void MenuOrder_Click(object sender, EventArgs e)
	{
		m_pChart.UserActionOrder((ItemZOrder)((ToolStripMenuItem)sender).Tag);
	}

	/// <summary>
	/// Maps the Tag text to an alignment. "Left" and any unknown tag both give ChartAlignment.Left.
	/// </summary>
	private void MenuAlign_Click(object sender, EventArgs e)
	{
		ChartAlignment sAlignment;
		switch (((ToolStripMenuItem)sender).Tag.ToString())
		{
		case "Center":
			sAlignment = ChartAlignment.CenterX;
			break;
		case "Right":
			sAlignment = ChartAlignment.Right;
			break;
		case "Top":
			sAlignment = ChartAlignment.Top;
			break;
		case "Middle":
			sAlignment = ChartAlignment.CenterY;
			break;
		case "Bottom":
			sAlignment = ChartAlignment.Bottom;
			break;
		default:
			sAlignment = ChartAlignment.Left;
			break;
		}
		m_pChart.UserActionAlign(sAlignment);
	}

	private void MenuResize_Click(object sender, EventArgs e)
	{
		ChartResize sResize;
		// Any tag other than "Horizontal" resizes vertically.
		if (((ToolStripMenuItem)sender).Tag.ToString() == "Horizontal")
		{
			sResize = ChartResize.Horizontal;
		}
		else
		{
			sResize = ChartResize.Vertical;
		}
		m_pChart.UserActionResize(sResize);
	}

	/// <summary>
	/// Raises ObjectTypeSelected only when it has subscribers.
	/// </summary>
	private void OnObjectTypeSelected(string objTypeId)
	{
		if (this.ObjectTypeSelected != null)
		{
			this.ObjectTypeSelected(this, new ObjectTypeEventArgs(objTypeId));
		}
	}

	private void OnRelationshipTypeSelected(string relTypeId)
	{
		if (this.RelationshipTypeSelected != null)
		{
			this.RelationshipTypeSelected(this, new RelationshipTypeEventArgs(relTypeId));
		}
	}

	/// <summary>
	/// The wrappers below translate type names to ids before calling the service. When a name
	/// lookup fails, its error is reported and a null id is passed to the service.
	/// </summary>
	private bool Service_ObjTypeGetDetail(string objTypeName, out ObjectTypeInfo sObjTypeInfo)
	{
		return Service.ObjTypeGetInfoByName(objTypeName, out sObjTypeInfo);
	}

	private bool Service_ObjTypeGetDetail(string objTypeName, bool inherit, out ObjectTypeInfo[] sSuperTypes, out ObjectTypeInfo[] sSubTypes, out AttrDefInfo[] aDefs)
	{
		return Service.ObjTypeGetDetails(Service_GetObjectTypeIdByTypeName(objTypeName), inherit, out sSuperTypes, out sSubTypes, out aDefs);
	}

	private bool Service_RelTypeGetInfo(string relTypeName, out RelTypeInfo sRelInfo)
	{
		return Service.RelTypeGetInfoByName(relTypeName, out sRelInfo);
	}

	private bool Service_ObjTypeGetRoles(string objTypeName, RelDirection sRelDir, bool inherited, out RelTypeInfo[] aRelTypeInfo)
	{
		return Service.ObjTypeGetRoles(Service_GetObjectTypeIdByTypeName(objTypeName), sRelDir, false, out aRelTypeInfo);
	}

	private bool Service_RelTypeAddObjType(string relTypeName, string sObjTypeName, Direction sRelDir)
	{
		return Service.RelTypeAddObjType(Service_GetRelTypeIdByTypeName(relTypeName), Service_GetObjectTypeIdByTypeName(sObjTypeName), sRelDir);
	}

	private bool Service_ObjTypeAddSupertype(string sFromTypeName, string sToTypeName)
	{
		return Service.ObjTypeAddSupertype(Service_GetObjectTypeIdByTypeName(sFromTypeName), Service_GetObjectTypeIdByTypeName(sToTypeName));
	}

	private bool Service_RelTypeDestroy(string sTypeName)
	{
		return Service.RelTypeDestroy(Service_GetRelTypeIdByTypeName(sTypeName));
	}

	private bool Service_ObjTypeDestroy(string sTypeName)
	{
		return Service.ObjTypeDestroy(Service_GetObjectTypeIdByTypeName(sTypeName));
	}

	private bool Service_ObjTypeRemoveSupertype(string sSubTypeName, string sSuperTypeName)
	{
		return Service.ObjTypeRemoveSupertype(Service_GetObjectTypeIdByTypeName(sSubTypeName), Service_GetObjectTypeIdByTypeName(sSuperTypeName));
	}

	private bool Service_RelTypeRemoveObjType(string relTypeName, string objTypeName, Direction relDirection)
	{
		return Service.RelTypeRemoveObjType(Service_GetRelTypeIdByTypeName(relTypeName), Service_GetObjectTypeIdByTypeName(objTypeName), relDirection);
	}

	/// <summary>
	/// Returns the id of the type with that name. If the lookup throws, the error is reported and
	/// null is returned.
	/// </summary>
	private string Service_GetObjectTypeIdByTypeName(string objTypeName)
	{
		try
		{
			Service.ObjTypeGetInfoByName(objTypeName, out ObjectTypeInfo sObjTypeInfo);
			return sObjTypeInfo.Id;
		}
		catch (ServiceErrorException ex)
		{
			ManageException(BaseControl.L10n("ErrorMsg.CannotGetObjTypeDetails"), ex);
		}
		catch (Exception ex2)
		{
			ManageException(BaseControl.L10n("ErrorMsg.CannotGetObjTypeDetails"), ex2);
		}
		return null;
	}

	/// <summary>
	/// Same as the object type lookup, for relationship types.
	/// </summary>
	private string Service_GetRelTypeIdByTypeName(string relTypeName)
	{
		try
		{
			Service.RelTypeGetInfoByName(relTypeName, out RelTypeInfo sRelInfo);
			return sRelInfo.Id;
		}
		catch (ServiceErrorException ex)
		{
			ManageException(BaseControl.L10n("ErrorMsg.CannotGetRelTypeDetails"), ex);
		}
		catch (Exception ex2)
		{
			ManageException(BaseControl.L10n("ErrorMsg.CannotGetRelTypeDetails"), ex2);
		}
		return null;
	}

	/// <summary>
	/// Handles an attribute type dropped onto an item by opening the attribute definition dialog
	/// with that type preset. Other item kinds keep itemType as ObjectType with a null id. On OK,
	/// an object type node gets the definition appended and is resized; relationship items only
	/// raise the selection event. Saved is cleared only on OK.
	/// </summary>
	private bool UserActionAttrTypeCreateAttrDef(Item pItem, AttrTypeInfo sAttrTypeInfo)
	{
		try
		{
			bool flag = false;
			ItemType itemType = ItemType.ObjectType;
			string text = null;
			if (pItem is CObjTypeNode)
			{
				CObjTypeNode cObjTypeNode = (CObjTypeNode)pItem;
				itemType = ItemType.ObjectType;
				text = Service_GetObjectTypeIdByTypeName(cObjTypeNode.Name);
			}
			else if (pItem is CRelTypeNode)
			{
				CRelTypeNode cRelTypeNode = (CRelTypeNode)pItem;
				itemType = ItemType.RelationshipType;
				text = Service_GetRelTypeIdByTypeName(cRelTypeNode.Name);
			}
			else if (pItem is CUmlRelLink)
			{
				CUmlRelLink cUmlRelLink = (CUmlRelLink)pItem;
				itemType = ItemType.RelationshipType;
				text = Service_GetRelTypeIdByTypeName(cUmlRelLink.Name);
			}
			AttrDefCreate attrDefCreateDialog = new AttrDefCreate(Service, itemType, text);
			attrDefCreateDialog.AttrTypeInfo = sAttrTypeInfo;
			if (attrDefCreateDialog.ShowDialog() == DialogResult.OK)
			{
				flag = true;
				if (pItem is CObjTypeNode)
				{
					CObjTypeNode cObjTypeNode2 = (CObjTypeNode)pItem;
					Service_ObjTypeGetDetail(cObjTypeNode2.Name, out var sObjTypeInfo);
					cObjTypeNode2.AttributeDefinitionNames.Add(attrDefCreateDialog.AttributeDefinition.Name);
					cObjTypeNode2.AttributeDefinitionDisplayNames.Add(attrDefCreateDialog.AttributeDefinition.DisplayName);
					cObjTypeNode2.AttributeDefinitionStorageType.Add(attrDefCreateDialog.AttributeDefinition.StorageType);
					m_pChart.ObjTypeSizeToFit(cObjTypeNode2);
					OnObjectTypeSelected(sObjTypeInfo.Id);
				}
				else if (pItem is CRelTypeNode)
				{
					CRelTypeNode cRelTypeNode2 = (CRelTypeNode)pItem;
					Service_RelTypeGetInfo(cRelTypeNode2.Name, out var sRelInfo);
					OnRelationshipTypeSelected(sRelInfo.Id);
				}
				else if (pItem is CUmlRelLink)
				{
					CUmlRelLink cUmlRelLink2 = (CUmlRelLink)pItem;
					Service_RelTypeGetInfo(cUmlRelLink2.Name, out var sRelInfo2);
					OnRelationshipTypeSelected(sRelInfo2.Id);
				}
			}
			else
			{
				flag = false;
			}
			if (flag)
			{
				m_pChart.Saved = false;
			}
			return flag;
		}
		catch (ServiceErrorException ex)
		{
			ManageException(BaseControl.L10n("ErrorMsg.CannotAddAttrDef"), ex);
		}
		catch (Exception ex2)
		{
			ManageException(BaseControl.L10n("ErrorMsg.CannotAddAttrDef"), ex2);
		}
		return false;
	}

	/// <summary>
	/// Creates an object type through a dialog and centres its box on p, clamped to zero. With a
	/// 120 by 60 box, p = (50, 100) gives (max(0, -10), 70), which is (0, 70). The chosen package
	/// is remembered for the next create.
	/// </summary>
	private void UserActionObjTypeCreate(Point p)
	{
		try
		{
			ObjectTypeCreateDialog objectTypeCreateDialog = new ObjectTypeCreateDialog(Service, null);
			objectTypeCreateDialog.SelectedPackageName = m_defaultPackageName;
			if (objectTypeCreateDialog.ShowDialog() == DialogResult.OK)
			{
				ObjectTypeInfo objectType = objectTypeCreateDialog.ObjectType;
				m_pChart.InsertObjTypeAtCoordinates(objectType.Id, objectType.Name, objectType.DisplayName, objectType.Description, objectType.IsAbstract, GetImageIndex(objectType.Name), null, null, null, new PointF(Math.Max(0f, (float)(p.X - m_pChart.ObjBoxSize.Width / 2.0)), Math.Max(0f, (float)(p.Y - m_pChart.ObjBoxSize.Height / 2.0))));
				m_defaultPackageName = objectTypeCreateDialog.SelectedPackageName;
			}
		}
		catch (ServiceErrorException ex)
		{
			ManageException("ErrorMsg.CannotCreateObjectType", ex);
		}
		catch (Exception ex2)
		{
			ManageException("ErrorMsg.CannotCreateObjectType", ex2);
		}
	}

	/// <summary>
	/// Collects the distinct package ids of the pointed item and of every selected item. For each
	/// package it stores the chosen colour by name in PackageColors and refreshes the colours of
	/// all that package's types shown on the chart. A CRelLink counts for the relationship node at
	/// its relationship end: Org for a To link, Dst otherwise.
	/// </summary>
	private void UserActionChangeSelectedPackageColor()
	{
		ColorDialog colorDialog = new ColorDialog();
		if (colorDialog.ShowDialog() != DialogResult.OK)
		{
			return;
		}
		// The pointed item is added first to the empty table. Selected items are then added only
		// when their package id is new, so each package is coloured once.
		Hashtable hashtable = new Hashtable(m_pChart.SelectedItems.Count);
		Item pointedItem = m_pChart.PointedItem;
		if (pointedItem is CObjTypeNode)
		{
			CObjTypeNode cObjTypeNode = (CObjTypeNode)pointedItem;
			Service_ObjTypeGetDetail(cObjTypeNode.Name, out var sObjTypeInfo);
			hashtable.Add(sObjTypeInfo.PackageId, sObjTypeInfo.PackageId);
		}
		else if (pointedItem is CRelTypeNode)
		{
			CRelTypeNode cRelTypeNode = (CRelTypeNode)pointedItem;
			Service_RelTypeGetInfo(cRelTypeNode.Name, out var sRelInfo);
			hashtable.Add(sRelInfo.PackageId, sRelInfo.PackageId);
		}
		else if (pointedItem is CUmlRelLink)
		{
			CUmlRelLink cUmlRelLink = (CUmlRelLink)pointedItem;
			Service_RelTypeGetInfo(cUmlRelLink.Name, out var sRelInfo2);
			hashtable.Add(sRelInfo2.PackageId, sRelInfo2.PackageId);
		}
		else if (pointedItem is CRelLink)
		{
			CRelLink cRelLink = (CRelLink)pointedItem;
			CRelTypeNode cRelTypeNode2 = null;
			cRelTypeNode2 = ((cRelLink.Direction != Direction.To) ? ((CRelTypeNode)cRelLink.Dst) : ((CRelTypeNode)cRelLink.Org));
			Service_RelTypeGetInfo(cRelTypeNode2.Name, out var sRelInfo3);
			hashtable.Add(sRelInfo3.PackageId, sRelInfo3.PackageId);
		}
		else if (pointedItem is CRelTypeSecondaryNode)
		{
			CRelTypeSecondaryNode cRelTypeSecondaryNode = (CRelTypeSecondaryNode)pointedItem;
			Service_RelTypeGetInfo(cRelTypeSecondaryNode.Name, out var sRelInfo4);
			hashtable.Add(sRelInfo4.PackageId, sRelInfo4.PackageId);
		}
		foreach (Item item in m_pChart.SelectedItems)
		{
			if (item is CObjTypeNode)
			{
				CObjTypeNode cObjTypeNode2 = (CObjTypeNode)item;
				Service_ObjTypeGetDetail(cObjTypeNode2.Name, out var sObjTypeInfo2);
				if (!hashtable.Contains(sObjTypeInfo2.PackageId))
				{
					hashtable.Add(sObjTypeInfo2.PackageId, sObjTypeInfo2.PackageId);
				}
			}
			else if (item is CRelTypeNode)
			{
				CRelTypeNode cRelTypeNode3 = (CRelTypeNode)item;
				Service_RelTypeGetInfo(cRelTypeNode3.Name, out var sRelInfo5);
				if (!hashtable.Contains(sRelInfo5.PackageId))
				{
					hashtable.Add(sRelInfo5.PackageId, sRelInfo5.PackageId);
				}
			}
			else if (item is CUmlRelLink)
			{
				CUmlRelLink cUmlRelLink2 = (CUmlRelLink)item;
				Service_RelTypeGetInfo(cUmlRelLink2.Name, out var sRelInfo6);
				if (!hashtable.Contains(sRelInfo6.PackageId))
				{
					hashtable.Add(sRelInfo6.PackageId, sRelInfo6.PackageId);
				}
			}
			else if (item is CRelLink)
			{
				CRelLink cRelLink2 = (CRelLink)item;
				CRelTypeNode cRelTypeNode4 = null;
				cRelTypeNode4 = ((cRelLink2.Direction != Direction.To) ? ((CRelTypeNode)cRelLink2.Dst) : ((CRelTypeNode)cRelLink2.Org));
				Service_RelTypeGetInfo(cRelTypeNode4.Name, out var sRelInfo7);
				if (!hashtable.Contains(sRelInfo7.PackageId))
				{
					hashtable.Add(sRelInfo7.PackageId, sRelInfo7.PackageId);
				}
			}
			else if (item is CRelTypeSecondaryNode)
			{
				CRelTypeSecondaryNode cRelTypeSecondaryNode2 = (CRelTypeSecondaryNode)item;
				Service_RelTypeGetInfo(cRelTypeSecondaryNode2.Name, out var sRelInfo8);
				if (!hashtable.Contains(sRelInfo8.PackageId))
				{
					hashtable.Add(sRelInfo8.PackageId, sRelInfo8.PackageId);
				}
			}
		}
		foreach (string packageId in hashtable.Values)
		{
			Service.PackageGetInfo(packageId, out PackageInfo sInfo2);
			if (m_pChart.PackageColors.Contains(sInfo2.Name))
			{
				m_pChart.PackageColors[sInfo2.Name] = colorDialog.Color;
			}
			else
			{
				m_pChart.PackageColors.Add(sInfo2.Name, colorDialog.Color);
			}
			Service.PackageGetObjTypes(sInfo2.Id, out ObjectTypeInfo[] packageObjTypes);
			Service.PackageGetRelTypes(sInfo2.Id, out RelTypeInfo[] packageRelTypes);
			foreach (ObjectTypeInfo objectTypeInfo in packageObjTypes)
			{
				if (m_pChart.ObjTypes.Contains(objectTypeInfo.Name))
				{
					((CObjTypeNode)m_pChart.ObjTypes[objectTypeInfo.Name]).RefreshAppearance(RefreshItem.Colors);
				}
			}
			foreach (RelTypeInfo relTypeInfo in packageRelTypes)
			{
				CUmlRelLink umlRelLinkByName = m_pChart.GetUmlRelLinkByName(relTypeInfo.Name);
				if (umlRelLinkByName != null)
				{
					umlRelLinkByName.RefreshAppearance(RefreshItem.Colors);
				}
				else if (m_pChart.RelTypes.Contains(relTypeInfo.Name))
				{
					((CRelTypeNode)m_pChart.RelTypes[relTypeInfo.Name]).RefreshAppearance(RefreshItem.Colors);
				}
				CRelTypeSecondaryNode relTypeSecondaryNodeByName = m_pChart.GetRelTypeSecondaryNodeByName(relTypeInfo.Name);
				if (relTypeSecondaryNodeByName != null)
				{
					relTypeSecondaryNodeByName.RefreshAppearance(RefreshItem.Colors);
				}
			}
		}
		m_pChart.Saved = false;
	}

	/// <summary>
	/// Collects the selected items plus the pointed item when it is not already selected, asks once
	/// with the count, then deletes each item through the service. Secondary nodes are not handled
	/// here. Any exception is swallowed and stops the remaining deletions.
	/// </summary>
	private void UserActionDeleteSelected()
	{
		try
		{
			List<Item> list = new List<Item>(m_pChart.SelectedItems.Count + 1);
			foreach (Item item in m_pChart.SelectedItems)
			{
				list.Add(item);
			}
			if (m_pChart.PointedItem != null && !list.Contains(m_pChart.PointedItem))
			{
				list.Add(m_pChart.PointedItem);
			}
			if (MessageBox.Show(string.Format(BaseControl.L10n("InfoPopup.DeleteNItems"), list.Count.ToString()), BaseControl.L10n("InfoPopup.ConfirmDelete"), MessageBoxButtons.OKCancel, MessageBoxIcon.Question) != DialogResult.OK)
			{
				return;
			}
			foreach (Item item2 in list)
			{
				if (item2 is Node)
				{
					if (item2 is CObjTypeNode)
					{
						DeleteObjType((CObjTypeNode)item2);
					}
					else if (item2 is CRelTypeNode)
					{
						DeleteRelType((CRelTypeNode)item2);
					}
				}
				else if (item2 is CUmlRelLink)
				{
					DeleteRole((CUmlRelLink)item2);
				}
				else if (item2 is CRelLink)
				{
					DeleteRole((CRelLink)item2);
				}
				else if (item2 is CInheritanceLink)
				{
					DeleteInheritance((CInheritanceLink)item2);
				}
			}
		}
		catch
		{
		}
	}

	/// <summary>
	/// The service destroy comes first. The node and its table entry are removed only when the
	/// service reports success.
	/// </summary>
	private void DeleteObjType(CObjTypeNode pNode)
	{
		if (Service_ObjTypeDestroy(pNode.Name))
		{
			if (m_pChart.ObjTypes.Contains(pNode.Name))
			{
				m_pChart.ObjTypes.Remove(pNode.Name);
			}
			pNode.Remove();
			m_pChart.Saved = false;
		}
	}

	private void DeleteRelType(CRelTypeNode pNode)
	{
		if (Service_RelTypeDestroy(pNode.Name))
		{
			if (m_pChart.RelTypes.Contains(pNode.Name))
			{
				m_pChart.RelTypes.Remove(pNode.Name);
			}
			pNode.Remove();
			m_pChart.Saved = false;
		}
	}

	/// <summary>
	/// A UML link stands for a whole relationship type, so deleting it destroys that type.
	/// </summary>
	private void DeleteRole(CUmlRelLink pLink)
	{
		if (Service_RelTypeDestroy(pLink.Name))
		{
			pLink.Remove();
			m_pChart.Saved = false;
		}
	}

	/// <summary>
	/// The link's direction tells which end is the relationship node. A To link runs from
	/// relationship to object type, and a From link the other way. Only that one object type is
	/// removed from that side.
	/// </summary>
	private void DeleteRole(CRelLink pLink)
	{
		Direction direction = pLink.Direction;
		CRelTypeNode cRelTypeNode;
		CObjTypeNode cObjTypeNode;
		if (direction == Direction.To)
		{
			cRelTypeNode = (CRelTypeNode)pLink.Org;
			cObjTypeNode = (CObjTypeNode)pLink.Dst;
		}
		else
		{
			cRelTypeNode = (CRelTypeNode)pLink.Dst;
			cObjTypeNode = (CObjTypeNode)pLink.Org;
		}
		if (Service_RelTypeRemoveObjType(cRelTypeNode.Name, cObjTypeNode.Name, direction))
		{
			pLink.Remove();
			m_pChart.Saved = false;
		}
	}

	/// <summary>
	/// The link origin is the supertype and the destination the subtype. The service removes the
	/// origin as a supertype of the destination, and the destination's links are then redrawn.
	/// </summary>
	private void DeleteInheritance(CInheritanceLink pLink)
	{
		CObjTypeNode org = (CObjTypeNode)pLink.Org;
		CObjTypeNode dst = (CObjTypeNode)pLink.Dst;
		if (Service_ObjTypeRemoveSupertype(dst.Name, org.Name))
		{
			RefreshObjType2ObjTypeLinks(dst);
			m_pChart.Saved = false;
		}
	}

	/// <summary>
	/// Removes all inheritance links entering pNode, which are its links from supertypes. It then
	/// adds one for each direct supertype that the service reports and the chart shows. InLinks is
	/// copied to a list first because links are removed during the loop.
	/// </summary>
	private void RefreshObjType2ObjTypeLinks(CObjTypeNode pNode)
	{
		foreach (Link inLink in pNode.InLinks.Cast<Link>().ToList())
		{
			if (inLink is CInheritanceLink)
			{
				inLink.Remove();
				m_pChart.Saved = false;
			}
		}
		if (Service_ObjTypeGetDetail(pNode.Name, inherit: false, out var aSuperTypes, out var _, out var _))
		{
			foreach (ObjectTypeInfo objectTypeInfo in aSuperTypes)
			{
				if (m_pChart.ObjTypes.Contains(objectTypeInfo.Name))
				{
					((CObjTypeNode)m_pChart.ObjTypes[objectTypeInfo.Name]).Links.Add(new CInheritanceLink(this), pNode);
					m_pChart.Saved = false;
				}
			}
		}
	}

	/// <summary>
	/// Fills three parallel arrays from the type's own, non-inherited attribute definitions, looked
	/// up by name. The outputs stay null when the lookup throws before they are created.
	/// </summary>
	private void ObjTypeGetAttributeDefinitionNamePairs(string objTypeId, string objTypeName, out string[] aAttributeDefinitionName, out string[] aAttributeDefinitionDisplayName, out AttrStorageType[] aAttributeDefinitionStorageType)
	{
		aAttributeDefinitionName = null;
		aAttributeDefinitionDisplayName = null;
		aAttributeDefinitionStorageType = null;
		try
		{
			Service_ObjTypeGetDetail(objTypeName, inherit: false, out var _, out var _, out var aDefs);
			aAttributeDefinitionName = new string[aDefs.Length];
			aAttributeDefinitionDisplayName = new string[aDefs.Length];
			aAttributeDefinitionStorageType = new AttrStorageType[aDefs.Length];
			int index = 0;
			foreach (AttrDefInfo attrDef in aDefs)
			{
				aAttributeDefinitionName[index] = attrDef.Name;
				aAttributeDefinitionDisplayName[index] = attrDef.DisplayName;
				aAttributeDefinitionStorageType[index] = attrDef.StorageType;
				index++;
			}
		}
		catch (ServiceErrorException ex)
		{
			ManageException(BaseControl.L10n("ErrorMsg.CannotGetAttrTypeDefinitions"), ex);
		}
		catch (Exception ex2)
		{
			ManageException(BaseControl.L10n("ErrorMsg.CannotGetAttrTypeDefinitions"), ex2);
		}
	}

	/// <summary>
	/// Places object types beside pPointedNode in the given direction. Placement starts at
	/// GetStartLocation and advances with GetNextLocation only after a successful insert, so
	/// skipped or already shown types leave no gap. Types already on the chart are connected
	/// instead of inserted.
	/// </summary>
	private void ShowObjTypesInChart(ObjectTypeInfo[] aObjectTypes, ObjLayout pos, Node pPointedNode)
	{
		if (pPointedNode == null)
		{
			return;
		}
		m_pChart.Saved = false;
		m_pChart.ChartUpdate = true;
		PointF startLocation = GetStartLocation(pPointedNode.Location, aObjectTypes.Length, m_pChart.ObjBoxSize, m_pChart.Item2ItemDistance, pos);
		foreach (ObjectTypeInfo objectTypeInfo in aObjectTypes)
		{
			ObjTypeGetAttributeDefinitionNamePairs(objectTypeInfo.Id, objectTypeInfo.Name, out var aAttributeDefinitionName, out var aAttributeDefinitionDisplayName, out var aAttributeDefinitionStorageType);
			if (m_pChart.ObjTypes.Contains(objectTypeInfo.Name))
			{
				ConnectObjectType((CObjTypeNode)m_pChart.ObjTypes[objectTypeInfo.Name]);
			}
			else if (m_pChart.InsertObjTypeAtCoordinates(objectTypeInfo.Id, objectTypeInfo.Name, objectTypeInfo.DisplayName, objectTypeInfo.Description, objectTypeInfo.IsAbstract, GetImageIndex(objectTypeInfo.Name), aAttributeDefinitionName, aAttributeDefinitionDisplayName, aAttributeDefinitionStorageType, startLocation) != null)
			{
				startLocation = GetNextLocation(startLocation, m_pChart.ObjBoxSize, m_pChart.Item2ItemDistance, pos);
			}
		}
		m_pChart.ChartUpdate = false;
	}

	/// <summary>
	/// Lays out new relationship nodes in a row (Top, Bottom) or a column (Left, Right) around the
	/// object type node, centring on it and clamping positions at zero. Types already shown are
	/// connected, not moved. For Bottom with the node at x = 300, three types, width 80 and gap 20,
	/// the offset is 3 * 100 / 2 - 40 = 110, so the nodes go at x = 190, 290 and 390.
	/// </summary>
	private void ShowRelTypesInChart(RelTypeInfo[] aRelTypes, ObjLayout pos, CObjTypeNode pPointedObjTypeNode)
	{
		CObjTypeNode cObjTypeNode = pPointedObjTypeNode;
		if (cObjTypeNode == null)
		{
			return;
		}
		double x = cObjTypeNode.Location.X;
		double y = cObjTypeNode.Location.Y;
		m_pChart.Saved = false;
		m_pChart.ChartUpdate = true;
		SizeF relBoxSize = m_pChart.RelBoxSize;
		double count = aRelTypes.Length;
		switch (pos)
		{
		case ObjLayout.Bottom:
			if (x - (count * (relBoxSize.Width + m_pChart.Item2ItemDistance) / 2.0 - relBoxSize.Width / 2.0) < 0.0)
			{
				x = 0.0;
			}
			else
			{
				x -= count * (relBoxSize.Width + m_pChart.Item2ItemDistance) / 2.0 - relBoxSize.Width / 2.0;
			}
			y += relBoxSize.Height + m_pChart.Item2ItemDistance;
			foreach (RelTypeInfo relTypeInfo in aRelTypes)
			{
				if (m_pChart.RelTypes.Contains(relTypeInfo.Name))
				{
					ConnectRelType((CRelTypeNode)m_pChart.RelTypes[relTypeInfo.Name], GetObjectTypeNames(relTypeInfo.ObjTypesFrom), GetObjectTypeNames(relTypeInfo.ObjTypesTo));
				}
				else if (m_pChart.InsertRelTypeAtCoordinates(relTypeInfo.Id, relTypeInfo.Name, relTypeInfo.DisplayName, relTypeInfo.Description, GetObjectTypeNames(relTypeInfo.ObjTypesFrom), GetObjectTypeNames(relTypeInfo.ObjTypesTo), relTypeInfo.CardinalityFrom, relTypeInfo.CardinalityTo, relTypeInfo.RoleDescrFrom, relTypeInfo.RoleDescrTo, GetImageIndex(CRelTypeNode.ImageId), relTypeInfo.ObjTypesFrom.Length == 1 && relTypeInfo.ObjTypesTo.Length == 1, (float)x, (float)y) != null)
				{
					x += relBoxSize.Width + m_pChart.Item2ItemDistance;
				}
			}
			break;
		case ObjLayout.Top:
			// The Top row is also centred on the node and sits one box height plus the gap above
			// it, clamped at zero.
			if (x - count * (relBoxSize.Width + m_pChart.Item2ItemDistance) / 2.0 - relBoxSize.Width / 2.0 < 0.0)
			{
				x = 0.0;
			}
			else
			{
				x -= count * (relBoxSize.Width + m_pChart.Item2ItemDistance) / 2.0 - relBoxSize.Width / 2.0;
			}
			if (y - (relBoxSize.Height + m_pChart.Item2ItemDistance) < 0.0)
			{
				y = 0.0;
			}
			else
			{
				y -= relBoxSize.Height + m_pChart.Item2ItemDistance;
			}
			foreach (RelTypeInfo relTypeInfo2 in aRelTypes)
			{
				if (m_pChart.RelTypes.Contains(relTypeInfo2.Name))
				{
					ConnectRelType((CRelTypeNode)m_pChart.RelTypes[relTypeInfo2.Name], GetObjectTypeNames(relTypeInfo2.ObjTypesFrom), GetObjectTypeNames(relTypeInfo2.ObjTypesTo));
				}
				else if (m_pChart.InsertRelTypeAtCoordinates(relTypeInfo2.Id, relTypeInfo2.Name, relTypeInfo2.DisplayName, relTypeInfo2.Description, GetObjectTypeNames(relTypeInfo2.ObjTypesFrom), GetObjectTypeNames(relTypeInfo2.ObjTypesTo), relTypeInfo2.CardinalityFrom, relTypeInfo2.CardinalityTo, relTypeInfo2.RoleDescrFrom, relTypeInfo2.RoleDescrTo, GetImageIndex(CRelTypeNode.ImageId), relTypeInfo2.ObjTypesFrom.Length == 1 && relTypeInfo2.ObjTypesTo.Length == 1, (float)x, (float)y) != null)
				{
					x += relBoxSize.Width + m_pChart.Item2ItemDistance;
				}
			}
			break;
		// The Left column is centred vertically and sits one box width plus the gap to the left,
		// both clamped at zero.
		case ObjLayout.Left:
			if (y - count * (relBoxSize.Height + m_pChart.Item2ItemDistance) / 2.0 + relBoxSize.Height / 2.0 < 0.0)
			{
				y = 0.0;
			}
			else
			{
				y -= count * (relBoxSize.Height + m_pChart.Item2ItemDistance) / 2.0 - relBoxSize.Height / 2.0;
			}
			if (x - (relBoxSize.Width + m_pChart.Item2ItemDistance) < 0.0)
			{
				x = 0.0;
			}
			else
			{
				x -= relBoxSize.Width + m_pChart.Item2ItemDistance;
			}
			foreach (RelTypeInfo relTypeInfo3 in aRelTypes)
			{
				if (m_pChart.RelTypes.Contains(relTypeInfo3.Name))
				{
					ConnectRelType((CRelTypeNode)m_pChart.RelTypes[relTypeInfo3.Name], GetObjectTypeNames(relTypeInfo3.ObjTypesFrom), GetObjectTypeNames(relTypeInfo3.ObjTypesTo));
				}
				else if (m_pChart.InsertRelTypeAtCoordinates(relTypeInfo3.Id, relTypeInfo3.Name, relTypeInfo3.DisplayName, relTypeInfo3.Description, GetObjectTypeNames(relTypeInfo3.ObjTypesFrom), GetObjectTypeNames(relTypeInfo3.ObjTypesTo), relTypeInfo3.CardinalityFrom, relTypeInfo3.CardinalityTo, relTypeInfo3.RoleDescrFrom, relTypeInfo3.RoleDescrTo, GetImageIndex(CRelTypeNode.ImageId), relTypeInfo3.ObjTypesFrom.Length == 1 && relTypeInfo3.ObjTypesTo.Length == 1, (float)x, (float)y) != null)
				{
					y += relBoxSize.Height + m_pChart.Item2ItemDistance;
				}
			}
			break;
		// The Right column is centred vertically one box width plus the gap to the right. Moving
		// right needs no clamp.
		case ObjLayout.Right:
			if (y - count * (relBoxSize.Height + m_pChart.Item2ItemDistance) / 2.0 + relBoxSize.Height / 2.0 < 0.0)
			{
				y = 0.0;
			}
			else
			{
				y -= count * (relBoxSize.Height + m_pChart.Item2ItemDistance) / 2.0 - relBoxSize.Height / 2.0;
			}
			x += relBoxSize.Width + m_pChart.Item2ItemDistance;
			foreach (RelTypeInfo relTypeInfo4 in aRelTypes)
			{
				if (m_pChart.RelTypes.Contains(relTypeInfo4.Name))
				{
					ConnectRelType((CRelTypeNode)m_pChart.RelTypes[relTypeInfo4.Name], GetObjectTypeNames(relTypeInfo4.ObjTypesFrom), GetObjectTypeNames(relTypeInfo4.ObjTypesTo));
				}
				else if (m_pChart.InsertRelTypeAtCoordinates(relTypeInfo4.Id, relTypeInfo4.Name, relTypeInfo4.DisplayName, relTypeInfo4.Description, GetObjectTypeNames(relTypeInfo4.ObjTypesFrom), GetObjectTypeNames(relTypeInfo4.ObjTypesTo), relTypeInfo4.CardinalityFrom, relTypeInfo4.CardinalityTo, relTypeInfo4.RoleDescrFrom, relTypeInfo4.RoleDescrTo, GetImageIndex(CRelTypeNode.ImageId), relTypeInfo4.ObjTypesFrom.Length == 1 && relTypeInfo4.ObjTypesTo.Length == 1, (float)x, (float)y) != null)
				{
					y += relBoxSize.Height + m_pChart.Item2ItemDistance;
				}
			}
			break;
		}
		m_pChart.ChartUpdate = false;
	}

	/// <summary>
	/// From types are placed left of the relationship node and To types right of it.
	/// </summary>
	internal void RelTypeShowObjTypes(CRelTypeNode pNode, Direction direction)
	{
		Service_RelTypeGetInfo(pNode.Name, out var sRelInfo);
		if (direction == Direction.From)
		{
			ShowObjTypesInChart(sRelInfo.ObjTypesFrom, ObjLayout.Left, pNode);
		}
		else
		{
			ShowObjTypesInChart(sRelInfo.ObjTypesTo, ObjLayout.Right, pNode);
		}
	}

	/// <summary>
	/// Prefills the colour dialog from the pointed item, then applies the chosen colour to the
	/// pointed item and every selected item. A CRelLink colours the relationship node at its
	/// relationship end; a UML link sets HiddenColor. Saved is cleared only on OK.
	/// </summary>
	private void UserActionChangeSelectedItemColor()
	{
		ColorDialog colorDialog = new ColorDialog();
		Item pointedItem = m_pChart.PointedItem;
		if (pointedItem != null)
		{
			if (pointedItem is Node)
			{
				colorDialog.Color = ((Node)pointedItem).FillColor;
			}
			else if (pointedItem is CUmlRelLink)
			{
				colorDialog.Color = ((CUmlRelLink)pointedItem).HiddenColor;
			}
			else if (pointedItem is CRelLink)
			{
				CRelLink cRelLink = (CRelLink)pointedItem;
				CRelTypeNode cRelTypeNode = null;
				cRelTypeNode = ((cRelLink.Direction != Direction.To) ? ((CRelTypeNode)cRelLink.Dst) : ((CRelTypeNode)cRelLink.Org));
				colorDialog.Color = cRelTypeNode.FillColor;
			}
		}
		if (colorDialog.ShowDialog() == DialogResult.OK)
		{
			if (pointedItem != null)
			{
				if (pointedItem is CObjTypeNode)
				{
					((CObjTypeNode)pointedItem).FillColor = colorDialog.Color;
				}
				else if (pointedItem is CRelTypeNode)
				{
					((CRelTypeNode)pointedItem).FillColor = colorDialog.Color;
				}
				else if (pointedItem is CUmlRelLink)
				{
					((CUmlRelLink)pointedItem).HiddenColor = colorDialog.Color;
				}
				else if (pointedItem is CRelLink)
				{
					CRelLink cRelLink2 = (CRelLink)pointedItem;
					CRelTypeNode cRelTypeNode2 = null;
					cRelTypeNode2 = ((cRelLink2.Direction != Direction.To) ? ((CRelTypeNode)cRelLink2.Dst) : ((CRelTypeNode)cRelLink2.Org));
					cRelTypeNode2.FillColor = colorDialog.Color;
				}
				else if (pointedItem is CRelTypeSecondaryNode)
				{
					((CRelTypeSecondaryNode)pointedItem).FillColor = colorDialog.Color;
				}
			}
			foreach (Item item in m_pChart.SelectedItems)
			{
				if (item is CObjTypeNode)
				{
					((CObjTypeNode)item).FillColor = colorDialog.Color;
				}
				else if (item is CRelTypeNode)
				{
					((CRelTypeNode)item).FillColor = colorDialog.Color;
				}
				else if (item is CUmlRelLink)
				{
					((CUmlRelLink)item).HiddenColor = colorDialog.Color;
				}
				else if (item is CRelLink)
				{
					CRelLink cRelLink3 = (CRelLink)item;
					CRelTypeNode cRelTypeNode3 = null;
					cRelTypeNode3 = ((cRelLink3.Direction != Direction.To) ? ((CRelTypeNode)cRelLink3.Dst) : ((CRelTypeNode)cRelLink3.Org));
					cRelTypeNode3.FillColor = colorDialog.Color;
				}
				else if (item is CRelTypeSecondaryNode)
				{
					((CRelTypeSecondaryNode)item).FillColor = colorDialog.Color;
				}
			}
			m_pChart.Saved = false;
		}
	}

	/// <summary>
	/// Rebuilds three name-to-node tables from the nodes on the chart and replaces the old tables
	/// in one step. Hashtable.Add throws ArgumentException if two nodes of the same kind share a
	/// name.
	/// </summary>
	private void RefreshHashTables()
	{
		Hashtable hashtable = new Hashtable();
		Hashtable hashtable2 = new Hashtable();
		Hashtable hashtable3 = new Hashtable();
		foreach (CObjTypeNode cObjTypeNode in m_pChart.GetObjTypeNodes())
		{
			hashtable.Add(cObjTypeNode.Name, cObjTypeNode);
		}
		foreach (CRelTypeNode cRelTypeNode in m_pChart.GetRelTypeNodes())
		{
			hashtable2.Add(cRelTypeNode.Name, cRelTypeNode);
		}
		foreach (CRelTypeSecondaryNode cRelTypeSecondaryNode in m_pChart.GetRelTypeSecondaryNodes())
		{
			hashtable3.Add(cRelTypeSecondaryNode.Name, cRelTypeSecondaryNode);
		}
		m_pChart.ObjTypes = hashtable;
		m_pChart.RelTypes = hashtable2;
		m_pChart.m_htRelTypeSecondary = hashtable3;
	}

	/// <summary>
	/// Looked up from the service on every read, by the model chart type name.
	/// </summary>
	private string ModelChartTypeId
	{
		get
		{
			Service.ObjTypeGetInfoByName(Service.ModelChart, out ObjectTypeInfo sObjTypeInfo);
			return sObjTypeInfo.Id;
		}
	}

	/// <summary>
	/// A UML link already drawn with that name is reported as an error. A two-ended relationship
	/// whose end types are both shown becomes a CUmlRelLink from the From node to the To node and
	/// is returned. Otherwise, with DefaultConnect on, it is dropped unless ContainsOneObjTypeOf
	/// holds for both sides. A kept relationship is inserted as a node at pAlt, or, without pAlt
	/// and without an existing node, at its end types' average position. Only the link case returns
	/// non-null.
	/// </summary>
	private CUmlRelLink InsertUmlRelLinkAtCoordinates(string id, string name, string displayName, string description, string[] aObjTypeFromName, string[] aObjTypeToName, Cardinality cardinalityFrom, Cardinality cardinalityTo, string roleDescrFrom, string roleDescrTo, bool supportsUml, object pAlt)
	{
		try
		{
			if (m_pChart.GetUmlRelLinkByName(name) == null)
			{
				// supportsUml means both arrays are non-null with exactly one entry, so index 0 is
				// valid.
				if (supportsUml && m_pChart.ObjTypes.Contains(aObjTypeFromName[0]) && m_pChart.ObjTypes.Contains(aObjTypeToName[0]))
				{
					CObjTypeNode node = (CObjTypeNode)m_pChart.ObjTypes[aObjTypeFromName[0]];
					CObjTypeNode node2 = (CObjTypeNode)m_pChart.ObjTypes[aObjTypeToName[0]];
					CUmlRelLink umlRelLink = new CUmlRelLink(this, id, name, displayName, description, cardinalityFrom, cardinalityTo, roleDescrFrom, roleDescrTo);
					node.Links.Add(umlRelLink, node2);
					m_pChart.Saved = false;
					return umlRelLink;
				}
				if (m_pChart.DefaultConnect && (!m_pChart.ContainsOneObjTypeOf(aObjTypeFromName) || !m_pChart.ContainsOneObjTypeOf(aObjTypeToName)))
				{
					return null;
				}
				if (pAlt != null)
				{
					PointF altLocation = (PointF)pAlt;
					m_pChart.InsertRelTypeAtCoordinates(id, name, displayName, description, aObjTypeFromName, aObjTypeToName, cardinalityFrom, cardinalityTo, roleDescrFrom, roleDescrTo, GetImageIndex(CRelTypeNode.ImageId), supportsUml, altLocation.X, altLocation.Y);
				}
				else if (!m_pChart.RelTypes.Contains(name))
				{
					PointF location = new PointF(0f, 0f);
					int num = 0;
					foreach (string key in aObjTypeFromName)
					{
						if (m_pChart.ObjTypes.Contains(key))
						{
							num++;
							CObjTypeNode cObjTypeNode = (CObjTypeNode)m_pChart.ObjTypes[key];
							location.X = location.X + cObjTypeNode.Location.X;
							location.Y = location.Y + cObjTypeNode.Location.Y;
						}
					}
					foreach (string key2 in aObjTypeToName)
					{
						if (m_pChart.ObjTypes.Contains(key2))
						{
							num++;
							CObjTypeNode cObjTypeNode2 = (CObjTypeNode)m_pChart.ObjTypes[key2];
							location.X = location.X + cObjTypeNode2.Location.X;
							location.Y = location.Y + cObjTypeNode2.Location.Y;
						}
					}
					// Averages the positions of the end types that are shown. Types at (100, 50)
					// and (300, 150) give (200, 100). A single type at (100, 50) with gap 20 gives
					// (120, 70), so the node is offset from it rather than placed on top. With no
					// shown types, the centre of the client area is used.
					if (num != 0)
					{
						location.X = location.X / num;
						location.Y = location.Y / num;
						if (num == 1)
						{
							location.X += (float)m_pChart.Item2ItemDistance;
							location.Y += (float)m_pChart.Item2ItemDistance;
						}
					}
					else
					{
						location.X = ClientSize.Width / 2f;
						location.Y = ClientSize.Height / 2f;
					}
					m_pChart.InsertRelTypeAtCoordinates(id, name, displayName, description, aObjTypeFromName, aObjTypeToName, cardinalityFrom, cardinalityTo, roleDescrFrom, roleDescrTo, GetImageIndex(CRelTypeNode.ImageId), supportsUml, location.X, location.Y);
				}
			}
			else
			{
				ManageError(BaseControl.L10n("ErrorMsg.CannotDisplayConnections"), string.Format(BaseControl.L10n("ErrorMsg.RelTypeAlreadyShown"), name));
			}
		}
		catch (ServiceErrorException ex)
		{
			ManageException(BaseControl.L10n("ErrorMsg.CannotDisplayConnections"), ex);
		}
		catch (Exception ex2)
		{
			ManageException(BaseControl.L10n("ErrorMsg.CannotDisplayConnections"), ex2);
		}
		return null;
	}

	/// <summary>
	/// Inserts one dropped item according to its type. Object types and relationship types are
	/// placed at the drop point. An attribute type is applied to the item under the point, and a
	/// drop on empty space does nothing.
	/// </summary>
	private void InsertSingleItemData(DragItemInfo singleData, Point ptAddFlow)
	{
		if (singleData.ItemType == ItemType.ObjectType)
		{
			ObjectTypeInfo objectTypeInfo = (ObjectTypeInfo)singleData.ItemStructure;
			ObjTypeGetAttributeDefinitionNamePairs(objectTypeInfo.Id, objectTypeInfo.Name, out var aAttributeDefinitionName, out var aAttributeDefinitionDisplayName, out var aAttributeDefinitionStorageType);
			m_pChart.InsertObjTypeAtCoordinates(objectTypeInfo.Id, objectTypeInfo.Name, objectTypeInfo.DisplayName, objectTypeInfo.Description, objectTypeInfo.IsAbstract, GetImageIndex(objectTypeInfo.Name), aAttributeDefinitionName, aAttributeDefinitionDisplayName, aAttributeDefinitionStorageType, (PointF)ptAddFlow);
			return;
		}
		if (singleData.ItemType == ItemType.RelationshipType)
		{
			RelTypeInfo relTypeInfo = (RelTypeInfo)singleData.ItemStructure;
			if (m_pChart.ChartMode == ModelChartMode.IceNet)
			{
				m_pChart.InsertRelTypeAtCoordinates(relTypeInfo.Id, relTypeInfo.Name, relTypeInfo.DisplayName, relTypeInfo.Description, GetObjectTypeNames(relTypeInfo.ObjTypesFrom), GetObjectTypeNames(relTypeInfo.ObjTypesTo), relTypeInfo.CardinalityFrom, relTypeInfo.CardinalityTo, relTypeInfo.RoleDescrFrom, relTypeInfo.RoleDescrTo, GetImageIndex(CRelTypeNode.ImageId), relTypeInfo.ObjTypesFrom.Length == 1 && relTypeInfo.ObjTypesTo.Length == 1, ptAddFlow.X, ptAddFlow.Y);
				return;
			}
			// DefaultConnect is off so a relationship whose ends are not both shown is still
			// placed as a node at the drop point.
			m_pChart.DefaultConnect = false;
			InsertUmlRelLink(relTypeInfo.Id, relTypeInfo.Name, relTypeInfo.DisplayName, relTypeInfo.Description, GetObjectTypeNames(relTypeInfo.ObjTypesFrom), GetObjectTypeNames(relTypeInfo.ObjTypesTo), relTypeInfo.CardinalityFrom, relTypeInfo.CardinalityTo, relTypeInfo.RoleDescrFrom, relTypeInfo.RoleDescrTo, ptAddFlow.X, ptAddFlow.Y);
			m_pChart.DefaultConnect = true;
		}
		else
		{
			if (singleData.ItemType != ItemType.AttributeType)
			{
				return;
			}
			Item itemAt = m_pChart.GetItemAt(new Point(ptAddFlow.X, ptAddFlow.Y));
			AttrTypeInfo sAttrTypeInfo = (AttrTypeInfo)singleData.ItemStructure;
			if (itemAt != null)
			{
				UserActionAttrTypeCreateAttrDef(itemAt, sAttrTypeInfo);
			}
		}
	}
}
