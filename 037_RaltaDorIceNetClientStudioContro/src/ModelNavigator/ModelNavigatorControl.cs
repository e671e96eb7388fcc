#region Using Directives

using System;
using System.Collections;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;
using RaltaDor.IceNet.Client.Studio.Controls.Common;
using RaltaDor.IceNet.Client.Studio.Controls.Common.Tree;
using RaltaDor.IceNet.Client.Studio.Controls.Documentation;
using RaltaDor.IceNet.Client.Studio.Controls.Dialogs;
using RaltaDor.IceNet.Client.Studio.Controls.Utils;
using RaltaDor.IceNet.Client.Studio.Resources.Images.Utils;
using RaltaDor.IceNet.Client.Studio.UI;
using RaltaDor.IceNet.Client.Studio.UI.DragDrop;
using RaltaDor.IceNet.Client.Studio.UI.Utils;
using RaltaDor.IceNet.Client.Studio.WebProxy;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraEditors.Controls;
using RaltaDor.IceNet.Client.Studio.UI.Menus;
using RaltaDor.IceNet.Client.Studio.Controls.ItemDetails;
using RaltaDor.IceNet.Client.Studio.Controls.ItemDetails.Item.Annotation;
using System.Collections.Generic;

#endregion

namespace RaltaDor.IceNet.Client.Studio.Controls.ModelNavigator
{
	public partial class ModelNavigatorControl : BaseControl, IModelNavigatorControl
	{
		#region Events

		/// <summary>
		/// Raised from Tree_NodeMouseUp with the item type and id of the right-clicked node; items
		/// a handler puts into the event arguments' ToolStripMenuItems are appended to the context
		/// menu after a separator.
		/// </summary>
		public event MenuRequestEventHandler MenuRequested;
		public event EventHandler OnPackageShowInModelChart;
		public event EventHandler OnPackageShowInPackageChart;
		public event EventHandler ModelNavigator_ShowObjectTypeInChart;
		public event EventHandler ModelNavigator_SortObjTypeAttrDefs;
		public event EventHandler ModelNavigator_ShowRelTypeInChart;
		public event EventHandler ModelNavigator_SortRelTypeAttrDefs;
		public event EventHandler OnPackagesShowAllInPackageChart;
		
		public event EventHandler FolderBrowser_LoadChart;

		#endregion
	
		#region Control Fields

		private Panel panelTreeContainer;
		/// <summary>
		/// The only tree of the control. Its SelectImageList and the toolbar both use
		/// CImageHelper.ImageList, so every ImageIndex set on a node is an index into that shared
		/// list, as returned by GetImageIndex or CImageHelper.GetIndex.
		/// </summary>
		private TreeList m_pTree;
		/// <summary>
		/// The ten columns are added in the order display name, name, description, from
		/// cardinality, from description, to cardinality, to description, value type, units, range
		/// specification. The xObj helpers build node value arrays in that same positional order,
		/// so reordering the Columns.Add calls would shift the values of every node into the wrong
		/// cells.
		/// </summary>
		private TreeListColumn m_pColumnName;
		private TreeListColumn m_pColumnDisplayName;
		private TreeListColumn m_pColumnDescription;
		private TreeListColumn m_pColumnCardFrom;
		private TreeListColumn m_pColumnCardTo;
		private TreeListColumn m_pColumnDescrTo;
		private TreeListColumn m_pColumnDescrFrom;
		private TreeListColumn m_pColumnValueType;
		private TreeListColumn m_pColumnUnits;
		private TreeListColumn m_pColumnRangeSpec;
		private ToolStrip m_pToolStrip;
		private ToolStripButton m_tbbtnPackageCreate;
		private ToolStripButton m_tbbtnObjTypeCreate;
		private ToolStripButton m_tbbtnRelTypeCreate;
		private ToolStripButton m_tbbtnAttrTypeCreate;
		private ToolStripButton m_tbbtnEnumValueCreate;
		private ToolStripButton m_tbbtnAnnotationCreate;
		private ToolStripButton m_tbbtnDestroy;
		private ToolStripSplitButton m_tbbtnRefresh;
		private ToolStripMenuItem m_pRefreshItem;
		private ToolStripMenuItem m_pRefreshAll;
		private ToolStripButton m_tbbtnMaximize;
		private ToolStripButton m_tbbtnViewDetails;
		private ToolStripButton m_tbbtnViewRelTypeDetails;
		private ToolStripButton m_tbbtnViewAttrTypeDetails;
		private ToolStripButton m_tbbtnImportVonXml;
		/// <summary>
		/// Drop-down editor that Tree_CustomNodeCellEdit assigns only to the two cardinality cells
		/// of relationship type rows; its text editor is disabled, so only the listed display
		/// values can be chosen, and Tree_CellValueChanged turns the chosen text back into a
		/// Cardinality.
		/// </summary>
		private RepositoryItemComboBox m_xtCardinalityEdit;
		/// <summary>
		/// Ids of the nodes being dragged, written when a drag starts in Tree_DragTreeNodeDetected.
		/// The drop feedback callbacks run after the drop and read it to find every node in the
		/// tree that shows a dragged item, so it must describe the drag that produced the callback.
		/// </summary>
		private string[] m_aDragIds;
		private RaltaDor.IceNet.Client.Studio.Controls.Dialogs.ProgressDialog m_progressDialog;

		/// <summary>
		/// Set from the constructor arguments; ContextMenusAllowed is checked at the start of
		/// Tree_NodeMouseUp and ToolStripAllowed decides whether the toolbar is hidden.
		/// </summary>
		private bool ContextMenusAllowed = true;
		private bool ToolStripAllowed = true;
		private bool ObjectTypeSelectionAllowed = true;
		private List<string> m_ltDummyImageTypes = new List<string>();
		/// <summary>
		/// Node types that the expand methods leave out. CreateHolderNodes skips the listed holder
		/// kinds and ExpandObjType skips the listed relationship directions, super and sub type
		/// holders and attribute definition holder; nodes that already exist are not rebuilt, so
		/// the list must be filled before the nodes concerned are expanded.
		/// </summary>
		private List<NodeType> m_aExcludedNodeTypes = new List<NodeType>();

		private TreeListNode pSelectedNode;
		private NodeData m_pFocusedNodeNodeData;


		public event ObjectTypeEventHandler ObjectTypeSelected;

		public NodeData FocusedNodeData
		{
			get { return m_pFocusedNodeNodeData; }
		}

		/// <summary>
		/// Localized captions read once when the control is created. MatchesFilterString passes
		/// displayNameName to GetDisplayText and compares node texts against the super type and sub
		/// type captions to avoid descending into those holders while filtering.
		/// </summary>
		private string displayNameName = RaltaDor.IceNet.Client.Studio.Resources.Texts.CL10nHelper.L10n("General.DisplayName");
		private string superTypeName = RaltaDor.IceNet.Client.Studio.Resources.Texts.CL10nHelper.L10n("General.SuperType");
		private string subTypeName = RaltaDor.IceNet.Client.Studio.Resources.Texts.CL10nHelper.L10n("General.SubType");
		private readonly AnnotationObjectUI annotationUi;
		private TreeListNode m_pSelectedPackageNode;

		/// <summary>
		/// Returns the live list itself, so callers add or remove excluded node types directly on
		/// it.
		/// </summary>
		public List<NodeType> ExcludedNodeTypes
		{
			get { return m_aExcludedNodeTypes; }
		}

		#endregion

		#region Constructors, Destructors
		
		/// <summary>
		/// InitializeComponent has to run first because InitializeTreeControl puts the tree into
		/// panelTreeContainer, which it creates. The toolbar is added to Controls after the panel,
		/// and the three flags are stored only after both are built, so hiding the toolbar acts on
		/// an existing strip.
		/// </summary>
		public ModelNavigatorControl(IDataService pService, IMainForm pMainForm, string id, string title, bool contextMenusAllowed, bool ToolStripsAllowed, bool objectTypeSelectionAllowed)
			:
				base(pService, pMainForm, id, title)
		{
			// Required by windows.forms designer
			InitializeComponent();
			InitializeTreeControl();
			InitializeToolStrip();

			// The annotation helper gets the same service as the control and this control as its
			// owner.
			annotationUi = new AnnotationObjectUI()
			{
				Service = pService,
				Owner = this
			};

			ToolStripAllowed = ToolStripsAllowed;
			ContextMenusAllowed = contextMenusAllowed;
			ObjectTypeSelectionAllowed = objectTypeSelectionAllowed;

			// Hide only makes the strip invisible; its buttons stay wired to their handlers.
			if (!ToolStripAllowed)
			{
				m_pToolStrip.Hide();
			}

			// Lets a focused or selected node show its SelectImageIndex from the same image list
			// as ImageIndex; every Create*Node helper sets both.
			m_pTree.SelectImageList = CImageHelper.ImageList;
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			base.Dispose(disposing);
		}
		
		#endregion

		#region Methods (Component Designer generated code)
		
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.panelTreeContainer = new System.Windows.Forms.Panel();
			this.SuspendLayout();
			this.panelTreeContainer.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panelTreeContainer.Location = new System.Drawing.Point(0, 0);
			this.panelTreeContainer.Name = "panelTreeContainer";
			this.panelTreeContainer.Size = new System.Drawing.Size(296, 296);
			this.panelTreeContainer.TabIndex = 2;
			this.Controls.Add(this.panelTreeContainer);
			this.Name = "ModelNavigatorControl";
			this.Size = new System.Drawing.Size(296, 296);
			this.Load += new System.EventHandler(this.ModelBrowserControl_Load);
			this.ResumeLayout(false);

		}

		/// <summary>
		/// Builds the tree through TreeCreator, defines its columns, hooks the cell, expand, key
		/// and focus events, and routes node-level mouse and drag events through a
		/// CTreeEventManager. Only the display name column starts visible; the others stay hidden
		/// until a view-details toolbar toggle gives them a VisibleIndex.
		/// </summary>
		private void InitializeTreeControl()
		{
			m_pTree = TreeCreator.CreateTree();

			this.m_pColumnDisplayName = new TreeListColumn();
			this.m_pColumnName = new TreeListColumn();
			this.m_pColumnDescription = new TreeListColumn();
			this.m_pColumnCardFrom = new TreeListColumn();
			this.m_pColumnCardTo = new TreeListColumn();
			this.m_pColumnDescrTo = new TreeListColumn();
			this.m_pColumnDescrFrom = new TreeListColumn();
			this.m_pColumnValueType = new TreeListColumn();
			this.m_pColumnUnits = new TreeListColumn();
			this.m_pColumnRangeSpec = new TreeListColumn();
			this.m_xtCardinalityEdit = new RepositoryItemComboBox();
			// Drops are accepted but DragNodesMode None keeps the tree from moving nodes itself;
			// drags are started from DragTreeNodeDetected and all moves are done by Tree_DragDrop
			// and the drop feedback callbacks.
			m_pTree.AllowDrop = true;
			m_pTree.Dock = DockStyle.Fill;
			m_pTree.OptionsDragAndDrop.DragNodesMode = DragNodesMode.None;
			m_pTree.OptionsDragAndDrop.ExpandNodeOnDrag = false;
			// Multiple selection feeds m_pTree.Selection, which the delete, export, SQL bridge
			// view and drag code use when two or more nodes are selected.
			m_pTree.OptionsSelection.MultiSelect = true;

			m_pTree.OptionsCustomization.AllowFilter = false; 
			m_pTree.OptionsMenu.ShowExpandCollapseItems = false;
			m_pTree.OptionsMenu.EnableColumnMenu = false;
			m_pTree.OptionsView.ShowIndicator = false;
			m_pTree.OptionsView.ShowHorzLines = false;
			m_pTree.OptionsView.ShowVertLines = false;

			m_pColumnDisplayName.Caption = L10n("General.DisplayName");
			m_pColumnDisplayName.VisibleIndex = 0;
			m_pColumnName.Caption = L10n("General.Name");
			// A VisibleIndex of -1 hides a column; the m_tbbtnView*_Click handlers set the indexes
			// to show or hide them again.
			m_pColumnName.VisibleIndex = -1;
			m_pColumnDescription.Caption = L10n("General.Description");
			m_pColumnDescription.VisibleIndex = -1;
			m_pColumnCardFrom.Caption = L10n("General.From") + " " + L10n("General.Cardinality");
			m_pColumnCardFrom.VisibleIndex = -1;
			m_pColumnDescrFrom.Caption = L10n("General.From") + " " + L10n("General.Description");
			m_pColumnDescrFrom.VisibleIndex = -1;
			m_pColumnCardTo.Caption = L10n("General.To") + " " + L10n("General.Cardinality");
			m_pColumnCardTo.VisibleIndex = -1;
			m_pColumnDescrTo.Caption = L10n("General.To") + " " + L10n("General.Description");
			m_pColumnDescrTo.VisibleIndex = -1;
			m_pColumnValueType.Caption = L10n("General.Value") + " " + L10n("General.Type");
			m_pColumnValueType.VisibleIndex = -1;
			m_pColumnUnits.Caption = L10n("General.Unit");
			m_pColumnUnits.VisibleIndex = -1;
			m_pColumnRangeSpec.Caption = L10n("General.RangeSpecification");
			m_pColumnRangeSpec.VisibleIndex = -1;

			// These display strings are the only values the cardinality editor offers;
			// Tree_CellValueChanged maps the chosen text with
			// MapCardinality.GetCardinalityFromDisplayValue, and CreateRelTypeNode maps stored
			// cardinalities back with GetDisplayValueFromCardinality.
			this.m_xtCardinalityEdit.Items.AddRange(new object[] {
            new ComboBoxItem("0..n"),
            new ComboBoxItem("1..n"),
            new ComboBoxItem("1"),
            new ComboBoxItem("0..1"),
            new ComboBoxItem("Aggregation")});
			this.m_xtCardinalityEdit.ShowDropDown = ShowDropDown.SingleClick;
			this.m_xtCardinalityEdit.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;

			m_pTree.Columns.Add(m_pColumnDisplayName);
			m_pTree.Columns.Add(m_pColumnName);
			m_pTree.Columns.Add(m_pColumnDescription);
			m_pTree.Columns.Add(m_pColumnCardFrom);
			m_pTree.Columns.Add(m_pColumnDescrFrom);
			m_pTree.Columns.Add(m_pColumnCardTo);
			m_pTree.Columns.Add(m_pColumnDescrTo);
			m_pTree.Columns.Add(m_pColumnValueType);
			m_pTree.Columns.Add(m_pColumnUnits);
			m_pTree.Columns.Add(m_pColumnRangeSpec);

			// Tree_ShowingEditor decides which rows may be edited, Tree_BeforeExpand loads
			// children on demand, and Tree_CellValueChanged writes edits back through the service.
			m_pTree.ShowingEditor += new System.ComponentModel.CancelEventHandler(this.Tree_ShowingEditor);
			m_pTree.BeforeExpand += new BeforeExpandEventHandler(Tree_BeforeExpand);
			m_pTree.BeforeCollapse += new BeforeCollapseEventHandler(Tree_BeforeCollapse);
			m_pTree.CellValueChanged += new CellValueChangedEventHandler(Tree_CellValueChanged);
			m_pTree.KeyDown += new KeyEventHandler(Tree_KeyDown);
			m_pTree.CustomNodeCellEdit += new GetCustomNodeCellEditEventHandler(Tree_CustomNodeCellEdit);

			// The empty-space variants route to the same handlers as the node events;
			// Tree_NodeMouseUp tells the empty-space case apart by a null node and then offers
			// only package creation and refresh all.
			CTreeEventManager oCTreeEventManager = new CTreeEventManager(m_pTree);
			oCTreeEventManager.DragTreeNodeDetected += new DragTreeNodeDetectedEventHandler(Tree_DragTreeNodeDetected);
			oCTreeEventManager.DragOver += new TreeNodeDragEventHandler(Tree_DragOver);
			oCTreeEventManager.DragOverEmptySpace += new TreeNodeDragEventHandler(Tree_DragOver);
			oCTreeEventManager.DragDrop += new TreeNodeDragEventHandler(Tree_DragDrop);
			oCTreeEventManager.DragDropEmptySpace += new TreeNodeDragEventHandler(Tree_DragDrop);
			oCTreeEventManager.NodeMouseUp += new TreeNodeEventHandler(Tree_NodeMouseUp);
			oCTreeEventManager.NodeMouseUpEmptySpace += new TreeNodeEventHandler(Tree_NodeMouseUp);
			oCTreeEventManager.DoubleClick += new TreeNodeEventHandler(Tree_DoubleClick);
			m_pTree.AfterFocusNode += new NodeEventHandler(Tree_AfterFocusNode);

			this.panelTreeContainer.Controls.Add(m_pTree);
		}


		/// <summary>
		/// Creates the toolbar buttons with image indexes from the shared image list, localized
		/// tool tips and click handlers, then adds them in one call. The refresh button is a split
		/// button: its main part refreshes the focused node, its drop-down offers refreshing that
		/// node or the whole tree.
		/// </summary>
		private void InitializeToolStrip()
		{
			m_pToolStrip = new System.Windows.Forms.ToolStrip();
			m_pToolStrip.ImageList = CImageHelper.ImageList;
			m_tbbtnPackageCreate = new System.Windows.Forms.ToolStripButton();
			m_tbbtnObjTypeCreate = new System.Windows.Forms.ToolStripButton();
			m_tbbtnRelTypeCreate = new System.Windows.Forms.ToolStripButton();
			m_tbbtnAttrTypeCreate = new System.Windows.Forms.ToolStripButton();
			m_tbbtnEnumValueCreate = new System.Windows.Forms.ToolStripButton();
			m_tbbtnAnnotationCreate = new System.Windows.Forms.ToolStripButton();
			m_tbbtnRefresh = new System.Windows.Forms.ToolStripSplitButton();
			m_pRefreshAll = new System.Windows.Forms.ToolStripMenuItem();
			m_pRefreshItem = new System.Windows.Forms.ToolStripMenuItem();
			m_tbbtnDestroy = new System.Windows.Forms.ToolStripButton();
			m_tbbtnMaximize = new System.Windows.Forms.ToolStripButton();
			m_tbbtnViewDetails = new System.Windows.Forms.ToolStripButton();
			m_tbbtnViewRelTypeDetails = new System.Windows.Forms.ToolStripButton();
			m_tbbtnViewAttrTypeDetails = new System.Windows.Forms.ToolStripButton();
			m_tbbtnImportVonXml = new System.Windows.Forms.ToolStripButton();

			m_tbbtnRefresh.DropDownItems.AddRange(new ToolStripItem[] { m_pRefreshItem, m_pRefreshAll });

			// 
			// m_tbbtnPackageCreate
			// 
			this.m_tbbtnPackageCreate.ImageIndex = CImageHelper.GetIndex("System-PackageNew");

			// 
			// m_tbbtnObjTypeCreate
			// 
			this.m_tbbtnObjTypeCreate.ImageIndex = CImageHelper.GetIndex("System-ObjectTypeNew");

			// 
			// m_tbbtnRelTypeCreate
			// 
			this.m_tbbtnRelTypeCreate.ImageIndex = CImageHelper.GetIndex("System-RelationshipType");

			// 
			// m_tbbtnAttrTypeCreate
			// 
			this.m_tbbtnAttrTypeCreate.ImageIndex = CImageHelper.GetIndex("System-AttributeTypeNew");

			// 
			// m_tbbtnEnumValueCreate
			// 
			this.m_tbbtnEnumValueCreate.ImageIndex = CImageHelper.GetIndex("System-Enum");

			// 
			// m_tbbtnAnnotationCreate
			// 
			this.m_tbbtnAnnotationCreate.ImageIndex = CImageHelper.GetIndex("System-Annotation");

			// 
			// m_tbbtnRefresh
			// 
			this.m_tbbtnRefresh.ImageIndex = CImageHelper.GetIndex("System-Refresh");

			// 
			// m_tbbtnDestroy
			// 
			this.m_tbbtnDestroy.ImageIndex = CImageHelper.GetIndex("System-Delete");

			// 
			// m_tbbtnMaximize
			// 
			this.m_tbbtnMaximize.ImageIndex = CImageHelper.GetIndex("System-WindowMaximize");

			// 
			// m_tbbtnViewDetails
			// 
			this.m_tbbtnViewDetails.ImageIndex = CImageHelper.GetIndex("System-ToggleColumns");

			// 
			// m_tbbtnViewRelTypeDetails
			// 
			this.m_tbbtnViewRelTypeDetails.ImageIndex = CImageHelper.GetIndex("System-RelationshipType");

			// 
			// m_tbbtnViewAttrTypeDetails
			// 
			this.m_tbbtnViewAttrTypeDetails.ImageIndex = CImageHelper.GetIndex("System-AttributeType");

			//m_tbbtnImportVonXml
			//
			this.m_tbbtnImportVonXml.ImageIndex = CImageHelper.GetIndex("System-ImportXML");

			// 
			// m_tbbtnPackageCreate
			// 
			this.m_tbbtnPackageCreate.ToolTipText = L10n("ToolTip.PackageCreate");

			// 
			// m_tbbtnObjTypeCreate
			// 
			this.m_tbbtnObjTypeCreate.ToolTipText = L10n("ToolTip.ObjTypeCreate");

			// 
			// m_tbbtnRelTypeCreate
			// 
			this.m_tbbtnRelTypeCreate.ToolTipText = L10n("ToolTip.RelTypeCreate");

			// 
			// m_tbbtnAttrTypeCreate
			// 
			this.m_tbbtnAttrTypeCreate.ToolTipText = L10n("ToolTip.AttributeTypeCreate");

			// 
			// m_tbbtnEnumValueCreate
			// 
			this.m_tbbtnEnumValueCreate.ToolTipText = L10n("ToolTip.EnumValueCreate");

			// 
			// m_tbbtnAnnotationCreate
			// 
			this.m_tbbtnAnnotationCreate.ToolTipText = L10n("ToolTip.AnnotationCreate");

			// 
			// m_tbbtnDestroy
			// 
			this.m_tbbtnDestroy.ToolTipText = L10n("ToolTip.Delete");

			// 
			// m_tbbtnRefresh
			// 
			this.m_tbbtnRefresh.ToolTipText = L10n("ToolTip.Refresh");

			// 
			// m_tbbtnMaximize
			// 
			this.m_tbbtnMaximize.ToolTipText = L10n("ToolTip.MaximizeWindow");

			// 
			// m_tbbtnViewDetails
			// 
			this.m_tbbtnViewDetails.ToolTipText = L10n("ToolTip.ShowDetails");

			// 
			// m_tbbtnViewRelTypeDetails
			// 
			this.m_tbbtnViewRelTypeDetails.ToolTipText = L10n("ToolTip.ShowRelTypeDetails");

			// 
			// m_tbbtnViewAttrTypeDetails
			// 
			this.m_tbbtnViewAttrTypeDetails.ToolTipText = L10n("ToolTip.ShowAttrTypeDetails");

			// The two refresh drop-down items reuse the context menu texts for the same actions.
			m_pRefreshAll.Text = L10n("ContextMenu.RefreshAll");
			m_pRefreshItem.Text = L10n("ContextMenu.RefreshNode");

			m_tbbtnImportVonXml.ToolTipText = L10n("ContextMenu.ImportFromXml");

			// 
			// m_tbbtnPackageCreate
			// 
			this.m_tbbtnPackageCreate.Click += new System.EventHandler(this.m_tbbtnPackageCreate_Click);

			// 
			// m_tbbtnObjTypeCreate
			// 
			this.m_tbbtnObjTypeCreate.Click += new System.EventHandler(this.m_tbbtnObjTypeCreate_Click);

			// 
			// m_tbbtnRelTypeCreate
			// 
			this.m_tbbtnRelTypeCreate.Click += new System.EventHandler(this.m_tbbtnRelTypeCreate_Click);

			// 
			// m_tbbtnAttrTypeCreate
			// 
			this.m_tbbtnAttrTypeCreate.Click += new System.EventHandler(this.m_tbbtnAttrTypeCreate_Click);

			// 
			// m_tbbtnAnnotationCreate
			// 
			this.m_tbbtnAnnotationCreate.Click += new System.EventHandler(this.m_tbbtnAnnotationCreate_Click);

			// 
			// m_tbbtnEnumValueCreate
			// 
			this.m_tbbtnEnumValueCreate.Click += new System.EventHandler(this.m_tbbtnEnumValueCreate_Click);

			// 
			// m_tbbtnDestroy
			// 
			this.m_tbbtnDestroy.Click += new System.EventHandler(this.m_tbbtnDestroy_Click);

			// 
			// m_tbbtnRefresh
			// 
			this.m_tbbtnRefresh.ButtonClick += new System.EventHandler(this.m_tbbtnRefresh_Click);

			// 
			// m_tbbtnMaximize
			// 
			this.m_tbbtnMaximize.Click += new System.EventHandler(this.m_tbbtnMaximize_Click);

			// 
			// m_tbbtnViewDetails
			// 
			this.m_tbbtnViewDetails.Click += new System.EventHandler(this.m_tbbtnViewDetails_Click);
			// With CheckOnClick the button flips its Checked state before its Click handler runs,
			// so m_tbbtnViewDetails_Click reads the new state; the same holds for the two toggles
			// below.
			this.m_tbbtnViewDetails.CheckOnClick = true;

			// 
			// m_tbbtnViewRelTypeDetails
			// 
			this.m_tbbtnViewRelTypeDetails.Click += new System.EventHandler(this.m_tbbtnViewRelTypeDetails_Click);
			this.m_tbbtnViewRelTypeDetails.CheckOnClick = true;

			// 
			// m_tbbtnViewAttrTypeDetails
			// 
			this.m_tbbtnViewAttrTypeDetails.Click += new System.EventHandler(this.m_tbbtnViewAttrTypeDetails_Click);
			this.m_tbbtnViewAttrTypeDetails.CheckOnClick = true;

			this.m_pRefreshAll.Click += new EventHandler(this.RefreshAll_Click);
			this.m_pRefreshItem.Click += new EventHandler(this.RefreshItem_Click);

			//
			//m_tbbtnImportVonXml
			//
			m_tbbtnImportVonXml.Click += new EventHandler(ImportPackageFromXML_Click);

			// Separators split the strip into creation, node commands, column toggles and XML
			// import.
			m_pToolStrip.Items.AddRange(new ToolStripItem[]{this.m_tbbtnPackageCreate,
																 this.m_tbbtnObjTypeCreate, 
																 this.m_tbbtnRelTypeCreate,
																 this.m_tbbtnAttrTypeCreate,
																 this.m_tbbtnAnnotationCreate,
																 this.m_tbbtnEnumValueCreate,
																 new ToolStripSeparator(),
			                                                     this.m_tbbtnDestroy,
			                                                     this.m_tbbtnRefresh,
			                                                     this.m_tbbtnMaximize,
																 new ToolStripSeparator(),
																 this.m_tbbtnViewDetails,
																 this.m_tbbtnViewRelTypeDetails,
																 this.m_tbbtnViewAttrTypeDetails,
																 new ToolStripSeparator(),
																 this.m_tbbtnImportVonXml});


			// The strip is added after the tree panel, so both share this control's Controls
			// collection.
			this.Controls.Add(m_pToolStrip);
		}


		/// <summary>
		/// Shows or hides the value type, units and range specification columns at indexes 7 to 9,
		/// their positions in the column order; with the relationship toggle also on, all ten
		/// columns show in add order.
		/// </summary>
		private void m_tbbtnViewAttrTypeDetails_Click(object sender, EventArgs e)
		{
			if (m_tbbtnViewAttrTypeDetails.Checked)
			{
				m_pColumnValueType.VisibleIndex = 7;
				m_pColumnUnits.VisibleIndex = 8;
				m_pColumnRangeSpec.VisibleIndex = 9;
			}
			else
			{
				m_pColumnValueType.VisibleIndex = -1;
				m_pColumnUnits.VisibleIndex = -1;
				m_pColumnRangeSpec.VisibleIndex = -1;
			}
		}

		/// <summary>
		/// Positions 3 to 6 match the column add order, from cardinality and from description
		/// before to cardinality and to description, so the relationship columns keep their place
		/// whatever the other toggles show.
		/// </summary>
		private void m_tbbtnViewRelTypeDetails_Click(object sender, EventArgs e)
		{
			if (m_tbbtnViewRelTypeDetails.Checked)
			{
				m_pColumnCardFrom.VisibleIndex = 3;
				m_pColumnDescrFrom.VisibleIndex = 4;
				m_pColumnCardTo.VisibleIndex = 5;
				m_pColumnDescrTo.VisibleIndex = 6;
			}
			else
			{
				m_pColumnCardFrom.VisibleIndex = -1;
				m_pColumnCardTo.VisibleIndex = -1;
				m_pColumnDescrTo.VisibleIndex = -1;
				m_pColumnDescrFrom.VisibleIndex = -1;
			}
		}

		/// <summary>
		/// The display name column stays at index 0 in both states; only name and description are
		/// toggled.
		/// </summary>
		private void m_tbbtnViewDetails_Click(object sender, EventArgs e)
		{
			if (m_tbbtnViewDetails.Checked)
			{
				m_pColumnDisplayName.VisibleIndex = 0;
				m_pColumnName.VisibleIndex = 1;
				m_pColumnDescription.VisibleIndex = 2;
			}
			else
			{
				m_pColumnDisplayName.VisibleIndex = 0;
				m_pColumnName.VisibleIndex = -1;
				m_pColumnDescription.VisibleIndex = -1;
			}
		}

		private void m_tbbtnMaximize_Click(object sender, EventArgs e)
		{
			MainForm.MaximizeControl(this);
		}

		/// <summary>
		/// The From and To holders under an object type are skipped: their Tag data is only an id,
		/// and Tree_BeforeExpand has no case for their node types, so clearing them in RefreshNode
		/// would leave them empty for good.
		/// </summary>
		private void m_tbbtnRefresh_Click(object sender, EventArgs e)
		{
			TreeListNode pNode = m_pTree.FocusedNode;
			ArrayList relationshipTypeArray = new ArrayList(new[] { NodeType.ModelBrowser_FromRelTypes, NodeType.ModelBrowser_ToRelTypes });
			if (pNode != null && !relationshipTypeArray.Contains(GetNodeType(pNode)))
				RefreshNode(pNode);
		}

		/// <summary>
		/// With fewer than two selected nodes only the focused one is deleted; otherwise the whole
		/// selection goes to the overload that asks once and refuses mixed node types.
		/// </summary>
		private void m_tbbtnDestroy_Click(object sender, EventArgs e)
		{
			if (m_pTree.Selection.Count < 2)
			{
				TreeListNode pNode = m_pTree.FocusedNode;
				if (pNode != null)
					UserActionDeleteItem(pNode);
			}
			else
			{
				UserActionDeleteItem(m_pTree.Selection);
			}
		}

		/// <summary>
		/// Only an attribute type node can take enum values; with any other focused node the button
		/// does nothing.
		/// </summary>
		private void m_tbbtnEnumValueCreate_Click(object sender, EventArgs e)
		{
			TreeListNode pNode = m_pTree.FocusedNode;
			if (pNode != null)
			{
				if (GetNodeType(pNode) == NodeType.AttributeType)
				{
					UserActionCreateEnumValue(pNode);
				}
			}
		}

		/// <summary>
		/// The focused node is walked up to its root package so the create dialog can preselect
		/// that package; with no focused node null is passed on.
		/// </summary>
		private void m_tbbtnAttrTypeCreate_Click(object sender, EventArgs e)
		{
			TreeListNode pNode = m_pTree.FocusedNode;
			TreeListNode pPackageNode = null;
			if (pNode != null)
			{
				pPackageNode = GetPackageNode(pNode);
			}

			UserActionCreateAttrType(pPackageNode);
		}

		private void m_tbbtnAnnotationCreate_Click(object sender, EventArgs e)
		{
			var pNode = m_pTree.FocusedNode;
			TreeListNode pPackageNode = null;
			if (pNode != null)
			{
				pPackageNode = GetPackageNode(pNode);
			}
			UserActionCreateAnnotation(pPackageNode);

		}

		private void m_tbbtnRelTypeCreate_Click(object sender, EventArgs e)
		{
			TreeListNode pNode = m_pTree.FocusedNode;
			TreeListNode pPackageNode = null;
			if (pNode != null)
			{
				pPackageNode = GetPackageNode(pNode);
			}

			UserActionCreateRelationshipType(pPackageNode);
		}

		private void m_tbbtnObjTypeCreate_Click(object sender, EventArgs e)
		{
			TreeListNode pNode = m_pTree.FocusedNode;
			TreeListNode pPackageNode = null;
			if (pNode != null)
			{
				pPackageNode = GetPackageNode(pNode);
			}

			UserActionCreateObjType(pPackageNode, null);
		}

		private void m_tbbtnPackageCreate_Click(object sender, EventArgs e)
		{
			UserActionCreatePackage();
		}




		/// <summary>
		/// Relationship type rows get the cardinality drop-down in the two cardinality columns;
		/// rows of every other node type keep the tree's default editor there.
		/// </summary>
		private void Tree_CustomNodeCellEdit(object sender, GetCustomNodeCellEditEventArgs e)
		{
			if (e.Column == m_pColumnCardFrom || e.Column == m_pColumnCardTo)
			{
				NodeType nodeType = GetNodeType(e.Node);
				if (nodeType == NodeType.RelationshipTypeTop)
				{
					e.RepositoryItem = m_xtCardinalityEdit;
				}
			}
		}
		#endregion

		/// <summary>
		/// The image the shell shows for this control.
		/// </summary>
		public override Image Image
		{
			get
			{
				return CImageHelper.GetImage("System-ModelNavigator");
			}
		}

		/// <summary>
		/// Chooses the image id for a node. Object types whose name equals one of the service's
		/// model, data, package, organization chart, documentation or file type names keep their
		/// own name as image id; every other object type maps to the generic object type image. For
		/// example an object type named "Customer" gets "System-ObjectType"; non-object-type ids
		/// pass through unchanged.
		/// </summary>
		private string GetImageId(string imageId, bool objectType)
		{
			if (objectType == true)
			{
				if (imageId == Service.ModelChart ||
					imageId == Service.DataChart ||
					imageId == Service.PackageChart ||
					imageId == Service.OrganizationChart ||
					imageId == Service.Documentation ||
					imageId == Service.File
					)
				{
					return imageId;
				}

				return "System-ObjectType";
			}

			return imageId;
		}


		#region GetImage/GetImageIndex

		private Image GetImage(string imageId, bool objectType)
		{
			imageId = GetImageId(imageId, objectType);
			return CImageHelper.GetImage(imageId);
		}

		/// <summary>
		/// Any exception from the index lookup, such as an image id with no entry in the list,
		/// falls back to the generic object type image instead of failing node creation.
		/// </summary>
		public int GetImageIndex(string imageId, bool objectType)
		{
			imageId = GetImageId(imageId, objectType);

			try
			{
				return CImageHelper.GetIndex(imageId);
			}
			catch (Exception)
			{
				return CImageHelper.GetIndex("System-ObjectType");
			}
		}
		#endregion


		#region Filter Nodes

		/// <summary>
		/// Applies the filter to every root package by recursion. BeginUpdate and EndUpdate in a
		/// finally block keep the tree from repainting for each visibility change and release it
		/// even if loading fails. Because MatchesFilterString first loads every unloaded node,
		/// filtering can call the service once for each node that has never been expanded.
		/// </summary>
		public void FilterString(string filter)
		{
			m_pTree.BeginUpdate();
			try
			{

				foreach (TreeListNode node in m_pTree.Nodes)
				{
					MatchesFilterString(node, m_pTree.Columns, filter);
				}
			}
			finally
			{
				m_pTree.EndUpdate();
			}
		}

		/// <summary>
		/// Loads children the first time a node opens. IsNodeExpanded is false only for a collapsed
		/// node flagged HasChildren with no child nodes, so already loaded nodes open without a
		/// service call. The node is focused first so toolbar commands act on it.
		/// MatchesFilterString also calls this with a null sender to load nodes; node types without
		/// a case here open with whatever children they already have.
		/// </summary>
		private void Tree_BeforeExpand(object sender, BeforeExpandEventArgs e)
		{
			Cursor = Cursors.WaitCursor;
			if (IsNodeExpanded(e.Node) == false)
			{
				m_pTree.FocusedNode = e.Node;
				switch (GetNodeType(e.Node))
				{
					case NodeType.Package:
						ExpandPackage(e.Node);
						break;
					case NodeType.ObjectType:
						ExpandObjType(e.Node);
						break;
					case NodeType.ObjectTypesHolder:
						ExpandObjTypeHolder(e.Node);
						break;
					case NodeType.RelationshipTypeTop:
						ExpandRelTypeTop(e.Node);
						break;
					case NodeType.RelationshipTypesHolder:
						ExpandRelTypeHolder(e.Node);
						break;
					case NodeType.AttributeTypesHolder:
						ExpandAttrTypeHolder(e.Node);
						break;
					case NodeType.AttributeType:
						ExpandAttrType(e.Node);
						break;
					case NodeType.AttributeDefinitionHolder:
						ExpandAttrDefHolder(e.Node);
						break;
					case NodeType.RelationshipTypeAllFrom:
						ExpandFromRelTypes(e.Node);
						break;
					case NodeType.RelationshipTypeAllTo:
						ExpandToRelTypes(e.Node);
						break;
					case NodeType.PackageChartsHolder:
						ExpandPackageChartsHolder(e.Node);
						break;
					case NodeType.PackageAnnotationObjectsHolder:
						ExpandAnnotationObjectsHolder(e.Node);
						break;
				}
			}
			Cursor = Cursors.Default;
		}

		/// <summary>
		/// Focusing the collapsing node keeps toolbar commands aimed at the node the user just
		/// clicked.
		/// </summary>
		private void Tree_BeforeCollapse(object sender, BeforeCollapseEventArgs e)
		{
			m_pTree.FocusedNode = e.Node;
		}

		/// <summary>
		/// Writes an in-place edit back to the service. For packages, relationship types and
		/// attribute types the update carries the edited value together with the cached values of
		/// the other fields from the node's tag, and the cached field changes only when the update
		/// reports success, so the next edit sends current data.
		/// </summary>
		private void Tree_CellValueChanged(object sender, CellValueChangedEventArgs e)
		{
			if (e.Node == null) { return; }

			NodeType eNodeType = GetNodeType(e.Node);

			if (eNodeType == NodeType.Package)
			{
				// Only the column that was edited takes part in the update; edits in columns
				// without a branch here leave the package unchanged.
				PackageInfo pkgInfo = GetPackageInfo(e.Node);
				if (e.Column == m_pColumnName)
				{
					if (UserActionUpdatePackageLabel(pkgInfo.Id, e.Value.ToString(), pkgInfo.DisplayName, pkgInfo.Description, pkgInfo.Version))
					{
						pkgInfo.Name = e.Value.ToString();
					}
				}
				if (e.Column == m_pColumnDisplayName)
				{
					if (UserActionUpdatePackageLabel(pkgInfo.Id, pkgInfo.Name, e.Value.ToString(), pkgInfo.Description, pkgInfo.Version))
					{
						pkgInfo.DisplayName = e.Value.ToString();
					}
				}
				if (e.Column == m_pColumnDescription)
				{
					if (UserActionUpdatePackageLabel(pkgInfo.Id, pkgInfo.Name, pkgInfo.DisplayName, e.Value.ToString(), pkgInfo.Version))
					{
						pkgInfo.Description = e.Value.ToString();
					}
				}
				// The info is written back into the tag after the edits, which keeps the tag
				// current whatever copying the info type does.
				NodeData node = (NodeData)e.Node.Tag;
				node.Data = pkgInfo;
			}
			// UserActionUpdateObjType skips the service call and returns false when the new name
			// is null or empty; the tag is then replaced by a fresh NodeData holding the edited
			// info.
			if (eNodeType == NodeType.ObjectType)
			{
				ObjectTypeInfo objTypeInfo = GetObjTypeInfo(e.Node);
				if (e.Column == m_pColumnName)
				{
					UserActionUpdateObjType(objTypeInfo.Id, e.Value.ToString(), objTypeInfo.DisplayName, objTypeInfo.Description, objTypeInfo.IsAbstract, objTypeInfo.IsBulk);
					objTypeInfo.Name = e.Value.ToString();
				}
				if (e.Column == m_pColumnDisplayName)
				{
					UserActionUpdateObjType(objTypeInfo.Id, objTypeInfo.Name, e.Value.ToString(), objTypeInfo.Description, objTypeInfo.IsAbstract, objTypeInfo.IsBulk);
					objTypeInfo.DisplayName = e.Value.ToString();
				}
				if (e.Column == m_pColumnDescription)
				{
					UserActionUpdateObjType(objTypeInfo.Id, objTypeInfo.Name, objTypeInfo.DisplayName, e.Value.ToString(), objTypeInfo.IsAbstract, objTypeInfo.IsBulk);
					objTypeInfo.Description = e.Value.ToString();
				}

				e.Node.Tag = new NodeData(objTypeInfo, NodeType.ObjectType);
			}
			if (eNodeType == NodeType.RelationshipTypeTop)
			{
				RelTypeInfo relTypeInfo = GetRelTypeInfo(e.Node);
				if (e.Column == m_pColumnName)
				{
					if (UserActionUpdateRelLabel(relTypeInfo.Id, e.Value.ToString(), relTypeInfo.DisplayName, relTypeInfo.Description, relTypeInfo.CardinalityFrom, relTypeInfo.RoleDescrFrom, relTypeInfo.CardinalityTo, relTypeInfo.RoleDescrTo, relTypeInfo.IsOrderedFrom, relTypeInfo.IsOrderedTo, e.Node))
					{
						relTypeInfo.Name = e.Value.ToString();
					}
				}
				if (e.Column == m_pColumnDisplayName)
				{
					if (UserActionUpdateRelLabel(relTypeInfo.Id, relTypeInfo.Name, e.Value.ToString(), relTypeInfo.Description, relTypeInfo.CardinalityFrom, relTypeInfo.RoleDescrFrom, relTypeInfo.CardinalityTo, relTypeInfo.RoleDescrTo, relTypeInfo.IsOrderedFrom, relTypeInfo.IsOrderedTo, e.Node))
					{
						relTypeInfo.DisplayName = e.Value.ToString();
					}
				}
				if (e.Column == m_pColumnDescription)
				{
					if (UserActionUpdateRelLabel(relTypeInfo.Id, relTypeInfo.Name, relTypeInfo.DisplayName, e.Value.ToString(), relTypeInfo.CardinalityFrom, relTypeInfo.RoleDescrFrom, relTypeInfo.CardinalityTo, relTypeInfo.RoleDescrTo, relTypeInfo.IsOrderedFrom, relTypeInfo.IsOrderedTo, e.Node))
					{
						relTypeInfo.Description = e.Value.ToString();
					}
				}
				// The cardinality cell holds display text from the drop-down; it is turned back
				// into a Cardinality value both for the update call and for the cached field.
				if (e.Column == m_pColumnCardFrom)
				{
					if (UserActionUpdateRelLabel(relTypeInfo.Id, relTypeInfo.Name, relTypeInfo.DisplayName, relTypeInfo.Description, MapCardinality.GetCardinalityFromDisplayValue(e.Value.ToString()), relTypeInfo.RoleDescrFrom, relTypeInfo.CardinalityTo, relTypeInfo.RoleDescrTo, relTypeInfo.IsOrderedFrom, relTypeInfo.IsOrderedTo, e.Node))
					{
						relTypeInfo.CardinalityFrom = MapCardinality.GetCardinalityFromDisplayValue(e.Value.ToString());
					}
				}
				if (e.Column == m_pColumnDescrFrom)
				{
					if (UserActionUpdateRelLabel(relTypeInfo.Id, relTypeInfo.Name, relTypeInfo.DisplayName, relTypeInfo.Description, relTypeInfo.CardinalityFrom, e.Value.ToString(), relTypeInfo.CardinalityTo, relTypeInfo.RoleDescrTo, relTypeInfo.IsOrderedFrom, relTypeInfo.IsOrderedTo, e.Node))
					{
						relTypeInfo.RoleDescrFrom = e.Value.ToString();
					}
				}
				if (e.Column == m_pColumnCardTo)
				{
					if (UserActionUpdateRelLabel(relTypeInfo.Id, relTypeInfo.Name, relTypeInfo.DisplayName, relTypeInfo.Description, relTypeInfo.CardinalityFrom, relTypeInfo.RoleDescrFrom, MapCardinality.GetCardinalityFromDisplayValue(e.Value.ToString()), relTypeInfo.RoleDescrTo, relTypeInfo.IsOrderedFrom, relTypeInfo.IsOrderedTo, e.Node))
					{
						relTypeInfo.CardinalityTo = MapCardinality.GetCardinalityFromDisplayValue(e.Value.ToString());
					}
				}
				if (e.Column == m_pColumnDescrTo)
				{
					if (UserActionUpdateRelLabel(relTypeInfo.Id, relTypeInfo.Name, relTypeInfo.DisplayName, relTypeInfo.Description, relTypeInfo.CardinalityFrom, relTypeInfo.RoleDescrFrom, relTypeInfo.CardinalityTo, e.Value.ToString(), relTypeInfo.IsOrderedFrom, relTypeInfo.IsOrderedTo, e.Node))
					{
						relTypeInfo.RoleDescrTo = e.Value.ToString();
					}
				}

				NodeData node = (NodeData)e.Node.Tag;
				node.Data = relTypeInfo;
			}
			if (eNodeType == NodeType.AttributeType)
			{
				// The cached info is updated after each successful edit, so the next edit sends the
				// current values of the other fields.
				var typeInfo = (AttrTypeInfo)((NodeData)e.Node.Tag).Data;
				if (e.Column == m_pColumnName)
				{
					if (UserActionUpdateAttrTypeLabel(typeInfo.Id,
												  e.Value.ToString(),
												  typeInfo.DisplayName,
												  typeInfo.Description,
												  typeInfo.ValueType.ToString(),
												  typeInfo.Uom,
												  typeInfo.RangeSpec))
						typeInfo.Name = e.Value.ToString();
				}
				if (e.Column == m_pColumnDisplayName)
				{
					if (UserActionUpdateAttrTypeLabel(typeInfo.Id,
												  typeInfo.Name,
												  e.Value.ToString(),
												  typeInfo.Description,
												  typeInfo.ValueType.ToString(),
												  typeInfo.Uom,
												  typeInfo.RangeSpec))
						typeInfo.DisplayName = e.Value.ToString();
				}
				if (e.Column == m_pColumnDescription)
				{
					if (UserActionUpdateAttrTypeLabel(typeInfo.Id,
												  typeInfo.Name,
												  typeInfo.DisplayName,
												  e.Value.ToString(),
												  typeInfo.ValueType.ToString(),
												  typeInfo.Uom,
												  typeInfo.RangeSpec))
						typeInfo.Description = e.Value.ToString();
				}
				// The text is parsed as an AttrValueType by UserActionUpdateAttrTypeLabel first;
				// text that is not a member name makes Enum.Parse throw there, which is caught and
				// shown, returns false and leaves the cached value type as it was.
				if (e.Column == m_pColumnValueType)
				{
					if (UserActionUpdateAttrTypeLabel(typeInfo.Id,
												  typeInfo.Name,
												  typeInfo.DisplayName,
												  typeInfo.Description,
												  e.Value.ToString(),
												  typeInfo.Uom,
												  typeInfo.RangeSpec))
						typeInfo.ValueType = (AttrValueType)Enum.Parse(typeof(AttrValueType), e.Value.ToString());
				}
				if (e.Column == m_pColumnUnits)
				{
					if (UserActionUpdateAttrTypeLabel(typeInfo.Id,
												  typeInfo.Name,
												  typeInfo.DisplayName,
												  typeInfo.Description,
												  typeInfo.ValueType.ToString(),
												  e.Value.ToString(),
												  typeInfo.RangeSpec))
						typeInfo.Uom = e.Value.ToString();
				}
				if (e.Column == m_pColumnRangeSpec)
				{
					if (UserActionUpdateAttrTypeLabel(typeInfo.Id,
												  typeInfo.Name,
												  typeInfo.DisplayName,
												  typeInfo.Description,
												  typeInfo.ValueType.ToString(),
												  typeInfo.Uom,
												  e.Value.ToString()))
						typeInfo.RangeSpec = e.Value.ToString();
				}
				// AttrTypeInfo is a struct: the updated copy goes back into the tag.
				((NodeData)e.Node.Tag).Data = typeInfo;
			}
			else if (eNodeType == NodeType.AttributeTypeEnum)
			{
				// An enum value node stores its value string as tag data, so renaming it is done
				// as a removal of the old value and an addition of the new one for the owning
				// attribute type, the parent node.
				if (e.Column == m_pColumnDisplayName)
				{
					if (UserActionEnumLabel(GetAttrTypeInfo(e.Node.ParentNode).Id,
										GetAttrTypeEnumValue(e.Node),
										e.Value.ToString()))
					{
						((NodeData)e.Node.Tag).Data = e.Value.ToString();
					}
				}
			}
			else if (eNodeType == NodeType.AttributeDefinition || eNodeType == NodeType.RelationshipAttributeDefinition)
			{
				// An attribute definition node sits under an AttributeDefinitionHolder, which sits
				// under its owning object type or relationship type, so the grandparent's type
				// decides whether the tag data is an AttrDefInfo or a RelAttrDefInfo and which
				// update call is used.
				NodeType parentType = GetNodeType(e.Node.ParentNode.ParentNode);
				NodeData attribute = (NodeData)e.Node.Tag;

				if (parentType == NodeType.ObjectType)
				{
					var attrDefInfo = (AttrDefInfo)attribute.Data;
					if (e.Column == m_pColumnName)
					{
						UserActionUpdateAttrDefLabel(attrDefInfo.ObjTypeId, attrDefInfo.Id, e.Value.ToString(), attrDefInfo.DisplayName, attrDefInfo.Description, attrDefInfo.StorageType);
					}
					if (e.Column == m_pColumnDisplayName)
					{
						UserActionUpdateAttrDefLabel(attrDefInfo.ObjTypeId, attrDefInfo.Id, attrDefInfo.Name, e.Value.ToString(), attrDefInfo.Description, attrDefInfo.StorageType);
					}
					if (e.Column == m_pColumnDescription)
					{
						UserActionUpdateAttrDefLabel(attrDefInfo.ObjTypeId, attrDefInfo.Id, attrDefInfo.Name, attrDefInfo.DisplayName, e.Value.ToString(), attrDefInfo.StorageType);
					}
				}
				else if (parentType == NodeType.RelationshipTypeTop)
				{
					var attrDefInfo = (RelAttrDefInfo)attribute.Data;
					if (e.Column == m_pColumnName)
					{
						UserActionUpdateRelAttrDefLabel(attrDefInfo.RelTypeId, attrDefInfo.Id, e.Value.ToString(), attrDefInfo.DisplayName, attrDefInfo.Description, attrDefInfo.StorageType);
					}
					if (e.Column == m_pColumnDisplayName)
					{
						UserActionUpdateRelAttrDefLabel(attrDefInfo.RelTypeId, attrDefInfo.Id, attrDefInfo.Name, e.Value.ToString(), attrDefInfo.Description, attrDefInfo.StorageType);
					}
					if (e.Column == m_pColumnDescription)
					{
						UserActionUpdateRelAttrDefLabel(attrDefInfo.RelTypeId, attrDefInfo.Id, attrDefInfo.Name, attrDefInfo.DisplayName, e.Value.ToString(), attrDefInfo.StorageType);
					}
				}
			}
			else if (eNodeType == NodeType.PackageChart)
			{
				// For chart nodes the name and display name columns both edit the chart object's
				// Name; the description column edits its Description. The whole ObjectInfo is then
				// sent with ObjectUpdate.
				var ObjectInfo = (ObjectInfo)((NodeData)e.Node.Tag).Data;
				if (e.Column == m_pColumnName || e.Column == m_pColumnDisplayName)
				{
					ObjectInfo.Name = e.Value.ToString();
				}
				else if (e.Column == m_pColumnDescription)
				{
					ObjectInfo.Description = e.Value.ToString();
				}
				UserActionUpdatePackageChartLabel(ObjectInfo);
			}
		}

		#endregion

		#region Item Creation

		private void RefreshAll_Click(object sender, EventArgs e)
		{
			RefreshAll();
		}

		/// <summary>
		/// Drops every node and rebuilds the package roots from the service; all expansion state is
		/// lost and children load again as nodes are opened.
		/// </summary>
		private void RefreshAll()
		{
			m_pTree.BeginUnboundLoad();
			m_pTree.ClearNodes();
			m_pTree.EndUnboundLoad();
			ExpandRoot();
		}

		private void RefreshItem_Click(object sender, EventArgs e)
		{
			if (m_pTree.FocusedNode != null)
				RefreshNode(m_pTree.FocusedNode);
		}

		/// <summary>
		/// Reloads the children of a node from the service: they are dropped, the node is marked as
		/// not loaded, and an expanded node is expanded again (which loads them, see Tree_BeforeExpand).
		/// </summary>
		private void RefreshNode(TreeListNode pNode)
		{
			if (pNode == null)
				return;
			bool expanded = pNode.Expanded;
			m_pTree.BeginUnboundLoad();
			pNode.Nodes.Clear();
			// Setting HasChildren on a node whose children were just removed makes IsNodeExpanded
			// false again, which is what lets Tree_BeforeExpand reload it.
			pNode.HasChildren = true;
			m_pTree.EndUnboundLoad();
			if (expanded)
				pNode.Expanded = true;
		}
		//Creation of Object Type in Contextmenu
		private void CxtMenu_CreateObjectType(object sender, EventArgs e)
		{
			TreeListNode pNode = (TreeListNode)(sender as ToolStripMenuItem).Tag;
			pNode = pNode != null ? GetPackageNode(pNode) : null;
			UserActionCreateObjType(pNode, null);
		}

		/// <summary>
		/// The right-clicked object type becomes the super type of the new type; its package is
		/// found by walking up to the root.
		/// </summary>
		private void CxtMenu_CreateSubType(object sender, EventArgs e)
		{
			var pNode = (TreeListNode)((ToolStripMenuItem)sender).Tag;
			TreeListNode pPackageNode = GetPackageNode(pNode);

			UserActionCreateObjType(pPackageNode, pNode);
		}

		private void CxtMenu_CreatePackage(object sender, EventArgs e)
		{
			UserActionCreatePackage();
		}

		private void CxtMenu_CreateRelType(object sender, EventArgs e)
		{
			TreeListNode pNode = (TreeListNode)((ToolStripMenuItem)sender).Tag;
			TreeListNode pPackageNode = pNode != null ? GetPackageNode(pNode) : null;

            UserActionCreateRelationshipType(pPackageNode);
		}
		
		private void CxtMenu_CreateAttrType(object sender, EventArgs e)
		{
			TreeListNode pNode = (TreeListNode)((ToolStripMenuItem)sender).Tag;
			TreeListNode pPackageNode = pNode != null ? GetPackageNode(pNode) : null;

			UserActionCreateAttrType(pPackageNode);
		}

		/// <summary>
		/// The Tag node may be an object type, a relationship type or an attribute definition
		/// holder; UserActionCreateAttrDef resolves the owning type from it.
		/// </summary>
		private void CxtMenu_CreateAttrDef(object sender, EventArgs e)
		{
			var pNode = (TreeListNode)((ToolStripMenuItem)sender).Tag;

			UserActionCreateAttrDef(pNode);
		}

		private void CxtMenu_CreateEnum(object sender, EventArgs e)
		{
			// The Tag node is the attribute type whose enum values are edited.
			var pNode = (TreeListNode)((ToolStripMenuItem)sender).Tag;
			UserActionCreateEnumValue(pNode);
		}

		#endregion

		#region Item Deletion
		/// <summary>
		/// The sender is a ToolStripMenuItem when the context menu calls this and the tree when
		/// Tree_KeyDown calls it; in the second case the focused node is the one deleted. Two or
		/// more selected nodes take the selection overload instead.
		/// </summary>
		private void CxtMenu_DeleteItem(object sender, EventArgs e)
		{
			if (m_pTree.Selection.Count < 2)
			{
				TreeListNode pNode = null;
				if (sender is ToolStripMenuItem)
					pNode = (TreeListNode)((ToolStripMenuItem)sender).Tag;
				else
					pNode = m_pTree.FocusedNode;
				UserActionDeleteItem(pNode);
			}
			else
			{
				UserActionDeleteItem(m_pTree.Selection);
			}
		}

		/// <summary>
		/// Deletes the object type of the menu's node through the service with no confirmation
		/// prompt; the node is removed only if the service reports success.
		/// </summary>
		protected void CxtMenu_DeleteObjectType(object sender, EventArgs args)
		{
			DeleteObjectType(ToolStripMenuItemGetNode(sender));
		}

		/// <summary>
		/// Same as the object type case, for a relationship type node.
		/// </summary>
		protected void CxtMenu_DeleteRelType(object sender, EventArgs args)
		{
			DeleteRelType(ToolStripMenuItemGetNode(sender));
		}
		#endregion

		#region ContextMenu of Model Browser
		/// <summary>
		/// The right-clicked node becomes the super type only if it is an object type; from any
		/// other node a plain object type is created in the node's package.
		/// </summary>
		protected void CxtMenu_CreateSubObjectType(object sender, EventArgs args)
		{
			TreeListNode pSourceNode = (sender as ToolStripMenuItem).Tag as TreeListNode;
			TreeListNode pPackageNode = GetPackageNode(pSourceNode);
			TreeListNode pSuperType = null;

			if (GetNodeType(pSourceNode) == NodeType.ObjectType)
			{
				pSuperType = pSourceNode;
			}
			UserActionCreateObjType(pPackageNode, pSuperType);
		}
		
		/// <summary>
		/// Opens details for the menu's node, or raises ObjectTypeSelected when that event has
		/// subscribers (see ShowDetails).
		/// </summary>
		private void CxtMenu_ShowDetails(object sender, EventArgs e)
		{
			var pNode = (TreeListNode)((ToolStripMenuItem)sender).Tag;
			ShowDetails(pNode);
		}

		/// <summary>
		/// Opens the AttrTypeMerge dialog for the menu's node with its id and converted item type.
		/// After OK the node is removed from the tree only when the converted item type is
		/// ATTRIBUTETYPE.
		/// </summary>
		private void CxtMenu_AttributeDefinitionTypeChanged(object sender, EventArgs e)
		{
			var pNode = (TreeListNode)((ToolStripMenuItem)sender).Tag;

			var itemType = NodeItemTypeConverter.NodeTypeGetItemType(GetNodeType(pNode));

			var dialog = new AttrTypeMerge() { ItemId = GetNodeId(pNode), ItemType = itemType };

			var result = dialog.ShowDialog();

			if (result == DialogResult.OK)
			{
				if (itemType == ItemType.ATTRIBUTETYPE)
				{
					m_pTree.DeleteNode(pNode);
				}
			}

		}

		/// <summary>
		/// Lets the user choose an object type and moves the attribute definition of the menu's
		/// node to it through the service; after a successful move the node is removed here when
		/// its converted item type is ATTRIBUTEDEFINITION. A failure shows the exception message
		/// and leaves the tree unchanged.
		/// </summary>
		private void CxtMenu_AttributeDefinitionMoveAttributeDefinition(object sender, EventArgs e)
		{
			var pNode = (TreeListNode)((ToolStripMenuItem)sender).Tag;

			var itemType = NodeItemTypeConverter.NodeTypeGetItemType(GetNodeType(pNode));

			var dialog = new ObjTypeSelectDialog();

			var result = dialog.ShowDialog();

			if (result == DialogResult.OK)
			{
				try
				{
					Service.ObjTypeMoveAttrDef(GetNodeId(pNode), dialog.ObjectTypeInfo.Id);
					if (itemType == ItemType.ATTRIBUTEDEFINITION)
					{
						m_pTree.DeleteNode(pNode);
					}
				}
				catch (Exception exception)
				{

					MessageBox.Show("Cannot move attribute definition: " + exception.Message, @"Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
				}
			}
		}

		/// <summary>
		/// With one selected node, a right-clicked package is exported alone and any other node
		/// opens the general multi-package export dialog. With two or more selected nodes the ids
		/// of the selected packages are collected and non-package nodes are ignored.
		/// </summary>
		private void CxtMenu_ExportMultiplePackages(object sender, EventArgs e)
		{
			TreeListNode pNode;

			if (m_pTree.Selection.Count < 2)
			{
				pNode = (TreeListNode)((ToolStripMenuItem)sender).Tag;

				if (pNode != null && GetNodeType(pNode) == NodeType.Package)
				{
					UserActionExportPackageToXML(GetNodeId(pNode));
				}
				else
				{
					UserActionExportMultiplePackagesToXML();
				}

			}
			else
			{
				var ids = new List<string>();

				for (var i = 0; i < m_pTree.Selection.Count; i++)
				{
					if (m_pTree.Selection[i] != null && GetNodeType(m_pTree.Selection[i]) == NodeType.Package)
					{
						ids.Add(GetNodeId(m_pTree.Selection[i]));
					}
				}

				UserActionExportPackageToXML(ids);
			}


		}

		#endregion

		#region Drag & Drop
		/// <summary>
		/// Starts a drag from the tree. A multiple selection is dragged only when every node has
		/// the same type as the first selected node and that type is object type, relationship
		/// type, attribute type or package; for example two object types and a package start no
		/// drag. The dragged ids go to m_aDragIds and the payload carries the feedback callback for
		/// its kind; packages get none.
		/// </summary>
		private void Tree_DragTreeNodeDetected(object sender, DragTreeNodeDetectedEventArgs e)
		{
			if (e.MultipleSelection == true)
			{
				bool ItemTypeIsSupported = true;
				NodeType firstType = GetNodeType(m_pTree.Selection[0]);
				foreach (TreeListNode item in m_pTree.Selection)
				{
					NodeType currentNodeType = GetNodeType(item);
					if (currentNodeType != NodeType.ObjectType &&
						currentNodeType != NodeType.RelationshipTypeTop &&
						currentNodeType != NodeType.AttributeType &&
						currentNodeType != NodeType.Package)
					{
						ItemTypeIsSupported = false;
					}

					if (firstType != currentNodeType)
					{
						ItemTypeIsSupported = false;
					}
				}

				if (ItemTypeIsSupported == true)
				{
					int iCountItems = m_pTree.Selection.Count;
					m_aDragIds = new string[iCountItems];
					DragItemInfo[] aDragItemData = new DragItemInfo[iCountItems];

					CDragMultipleItemData multipleItemData = null;

					int iIndex = 0;
					DragItemInfo itemData;
					switch (firstType)
					{
						case NodeType.ObjectType:
							foreach (TreeListNode node in m_pTree.Selection)
							{
								m_aDragIds[iIndex] = GetNodeId(node);
								itemData = new DragItemInfo(ItemType.OBJECTTYPE, GetObjTypeInfo(node));
								aDragItemData[iIndex] = itemData;
								iIndex++;
							}
							multipleItemData = new CDragMultipleItemData(aDragItemData, DropFeedbackForDraggingObjectType);
							break;
						case NodeType.RelationshipTypeTop:
							foreach (TreeListNode node in m_pTree.Selection)
							{
								m_aDragIds[iIndex] = GetNodeId(node);
								itemData = new DragItemInfo(ItemType.RELATIONTYPE, GetRelTypeInfo(node));
								aDragItemData[iIndex] = itemData;
								iIndex++;
							}
							multipleItemData = new CDragMultipleItemData(aDragItemData, DropFeedbackForDraggingRelType);
							break;
						case NodeType.AttributeType:
							foreach (TreeListNode node in m_pTree.Selection)
							{
								m_aDragIds[iIndex] = GetNodeId(node);
								itemData = new DragItemInfo(ItemType.ATTRIBUTETYPE, GetAttrTypeInfo(node));
								aDragItemData[iIndex] = itemData;
								iIndex++;
							}
							multipleItemData = new CDragMultipleItemData(aDragItemData, DropFeedbackForDraggingAttrType);
							break;
						case NodeType.Package:
							foreach (TreeListNode node in m_pTree.Selection)
							{
								m_aDragIds[iIndex] = GetNodeId(node);
								itemData = new DragItemInfo(ItemType.PACKAGE, GetPackageInfo(node));
								aDragItemData[iIndex] = itemData;
								iIndex++;
							}
							multipleItemData = new CDragMultipleItemData(aDragItemData, null);
							break;
					}

					if (multipleItemData != null)
					{
						DoDragDrop(multipleItemData, DragDropEffects.All);
					}
				}

			}
			else
			{
				// A single drag supports the same four node kinds; dragging any other node kind
				// starts nothing and leaves m_aDragIds unchanged.
				NodeType dragNodeType = GetNodeType(e.DragNode);

				switch (dragNodeType)
				{
					case NodeType.ObjectType:
						m_aDragIds = new[] { GetNodeId(e.DragNode) };
						var objectTypeDragItem = new CDragSingleItemData(ItemType.OBJECTTYPE, GetObjTypeInfo(e.DragNode), DropFeedbackForDraggingObjectType);
						DoDragDrop(objectTypeDragItem, DragDropEffects.All);
						break;
					case NodeType.RelationshipTypeTop:
						m_aDragIds = new[] { GetNodeId(e.DragNode) };
						var relTypeDragItem = new CDragSingleItemData(ItemType.RELATIONTYPE, GetRelTypeInfo(e.DragNode), DropFeedbackForDraggingRelType);
						DoDragDrop(relTypeDragItem, DragDropEffects.All);
						break;
					case NodeType.AttributeType:
						m_aDragIds = new[] { GetNodeId(e.DragNode) };
						var attrTypeDragItem = new CDragSingleItemData(ItemType.ATTRIBUTETYPE, GetAttrTypeInfo(e.DragNode), DropFeedbackForDraggingAttrType);
						DoDragDrop(attrTypeDragItem, DragDropEffects.All);
						break;
					case NodeType.Package:
						m_aDragIds = new[] { GetNodeId(e.DragNode) };
						var packageDragItem = new CDragSingleItemData(ItemType.PACKAGE, GetPackageInfo(e.DragNode));
						DoDragDrop(packageDragItem, DragDropEffects.All);
						break;
				}

			}
		}

		/// <summary>
		/// Sets the cursor effect only: Copy while Ctrl is held, otherwise Move. Tree_DragDrop does
		/// not read the effect; the action taken comes from DropSingleData.
		/// </summary>
		private void Tree_DragOver(object sender, TreeNodeDragEventArgs e)
		{
			e.Effect = DragDropEffects.None;

			if ((e.KeyState & 8) == 8) // CTRL key
				e.Effect = DragDropEffects.Copy;
			else
				e.Effect = DragDropEffects.Move;
		}


		/// <summary>
		/// Handles a drop whose payload is either a single item or a multiple-item payload, from
		/// this tree or from another control. Instance objects count as charts when their object
		/// type name is one of the four chart type names. The target node is resolved with
		/// GetTargetDropNode, the item or items are dropped, and the payload's feedback callback is
		/// told the target id and resulting action.
		/// </summary>
		private void Tree_DragDrop(object sender, TreeNodeDragEventArgs e)
		{

			var sSingleItemData = (CDragSingleItemData)e.Data.GetData(typeof(CDragSingleItemData));
			var sMultipleItemData = (CDragMultipleItemData)e.Data.GetData(typeof(CDragMultipleItemData));

			if (sSingleItemData != null)
			{
				bool bIsChart = false;
				if (sSingleItemData.ItemType == ItemType.INSTANCEOBJECT)
				{
					var pObjInfo = (ObjectInfo)sSingleItemData.ItemStructure;
					bIsChart = pObjInfo.ObjTypeName == Service.DataChart ||
							   pObjInfo.ObjTypeName == Service.ModelChart ||
							   pObjInfo.ObjTypeName == Service.PackageChart ||
							   pObjInfo.ObjTypeName == Service.OrganizationChart;
				}

				TreeListNode pTargetNode = GetTargetDropNode(e.Node, sSingleItemData.ItemType, bIsChart);
				NodeType eTargetNodeType = GetNodeType(pTargetNode);
				string strTargetId = GetNodeId(pTargetNode);

				DropItemAction eDropAction = DropSingleData((new DragItemInfo(sSingleItemData.ItemType, sSingleItemData.ItemStructure)), bIsChart, pTargetNode, strTargetId, eTargetNodeType);
				if (sSingleItemData.m_pDropFeedback != null)
					sSingleItemData.m_pDropFeedback(ItemType.PACKAGE, strTargetId, eDropAction);
			} else if (sMultipleItemData != null)
			{
				// The multiple payload counts as charts only if every item is an instance object
				// of a chart type; one object type or one non-chart object makes the whole drop
				// non-chart.
				bool charts = true;
				foreach (DragItemInfo sItemData in sMultipleItemData.DragItems)
				{
					if (sItemData.ItemType == ItemType.INSTANCEOBJECT)
					{
						var pObjInfo = (ObjectInfo)sItemData.ItemStructure;
						if (pObjInfo.ObjTypeName != Service.DataChart &&
							pObjInfo.ObjTypeName != Service.ModelChart &&
							pObjInfo.ObjTypeName != Service.PackageChart &&
							pObjInfo.ObjTypeName != Service.OrganizationChart)
						{
							charts = false;
						}
					}
					else
					{
						charts = false;
					}
				}

				// The target holder is chosen from the first item's type, so all items are dropped
				// into the node resolved for that type.
				TreeListNode pTargetNode = GetTargetDropNode(e.Node, sMultipleItemData.DragItems[0].ItemType, charts);
				NodeType eTargetNodeType = GetNodeType(pTargetNode);
				string strTargetId = GetNodeId(pTargetNode);
				// Each item sets eDropAction in turn, so the feedback callback receives the action
				// of the last item; for example if the first of two object types is moved and the
				// second dialog is cancelled, Creation is reported.
				DropItemAction eDropAction = DropItemAction.Move;
				foreach (DragItemInfo sItemData in sMultipleItemData.DragItems)
				{
					eDropAction = DropSingleData(sItemData, charts, pTargetNode, strTargetId, eTargetNodeType);
				}
				if (sMultipleItemData.DropFeedbackDelegate != null)
					sMultipleItemData.DropFeedbackDelegate(ItemType.PACKAGE, strTargetId, eDropAction);
			}

		}



		/// <summary>
		/// Performs one dropped item. Move is returned only when a move dialog was confirmed for an
		/// object, relationship or attribute type; every other path returns Creation, including an
		/// attribute type dropped on a type and drops that change nothing. A Move result makes the
		/// drag source's feedback callback rearrange the nodes of the moved items.
		/// </summary>
		private DropItemAction DropSingleData(DragItemInfo sItemData, bool isChart, TreeListNode pTargetNode, string targetId, NodeType targetType)
		{
			if (sItemData.ItemType == ItemType.INSTANCEOBJECT)
			{ //copy chart object to package folder
				// A chart dropped on a package is filed there by setting the chart object's
				// "PackageName" attribute value to the target package's name and saving all
				// attribute values back.
				if (targetType == NodeType.Package & isChart)
				{
					var Objinfo = (ObjectInfo)sItemData.ItemStructure;

					ObjectDetail objDetail;
					Service.ObjectGetDetails(Objinfo.Id, out objDetail);

					ObjectTypeInfo[] dummy1;
					ObjectTypeInfo[] dummy2;
					AttrDefInfo[] attributes;
					Service.ObjTypeGetDetails(Objinfo.ObjTypeId, true, out dummy1, out dummy2, out attributes);

					// Get "PackageName" Attribute
					foreach (var attribute in attributes)
					{
						if (attribute.Name.Equals("PackageName"))
						{
							// pos counts the attribute values so the matching entry can be changed
							// in place in objDetail.AttrValues before the whole array is written
							// back.
							int pos = 0;
							foreach (var attributeValue in objDetail.AttrValues)
							{
								if (attributeValue.AttrDefId == attribute.Id)
								{
									PackageInfo sPackageInfo;
									Service.PackageGetInfo(targetId, out sPackageInfo);

									objDetail.AttrValues[pos].Value = sPackageInfo.Name;
									objDetail.AttrValues[pos].IsValueAssigned = true;

									Service.ObjectSetAttrValues(Objinfo.Id, objDetail.AttrValues);

									RefreshNode(pTargetNode);
									break;
								}
								pos++;
							}
							break;
						}
					}
				}
			}
			else if (sItemData.ItemType == ItemType.OBJECTTYPE)
			{
				var sInfo = (ObjectTypeInfo)sItemData.ItemStructure;
				TreeListNode pTargetObjTypeNode = pTargetNode;
				// False for a package or object-types holder target; otherwise the code below
				// takes the target package from the root node.
				bool bRelationToBePerformed = targetType == NodeType.Package || targetType == NodeType.ObjectTypesHolder ? false : true;

				// When the target is not a package or object types holder, the target package is
				// taken from the root node and the node to append to is the target's grandparent,
				// or its parent when the target sits directly under a root package.
				if (bRelationToBePerformed == true)
				{
					targetId = GetPackageInfo(pTargetNode.RootNode).Id;
					pTargetObjTypeNode = pTargetNode.ParentNode.ParentNode == null ? pTargetNode.ParentNode : pTargetNode.ParentNode.ParentNode;
				}


				// Nothing happens when the object type already belongs to the target package.
				if (sInfo.PackageId != targetId)
				{
					// ItemMoveSupportDialog receives the service, the item kind, the item id and
					// the target package id; after OK the name it reports replaces the dragged
					// name. A node is added only to a holder that is already loaded, because
					// adding one node to an unloaded holder would give it children, make
					// IsNodeExpanded true and stop Tree_BeforeExpand from ever loading the rest.
					var objTypeMoveSupportDialog = new ItemMoveSupportDialog(Service, ItemType.OBJECTTYPE, sInfo.Id, targetId);
					if (objTypeMoveSupportDialog.ShowDialog() == DialogResult.OK)
					{
						sInfo.Name = objTypeMoveSupportDialog.ItemName;
						if (targetType == NodeType.ObjectTypesHolder && IsNodeExpanded(pTargetObjTypeNode) || targetType == NodeType.ObjectType)
						{
							sInfo.PackageId = targetId;
							CreateObjectTypeNode(sInfo, pTargetObjTypeNode);

							if (bRelationToBePerformed == true)
							{
								RefreshNode(pTargetNode);
							}
						}

						return DropItemAction.Move;
					}
				}

			}
			else if (sItemData.ItemType == ItemType.RELATIONTYPE)
			{
				// Relationship types follow the object type pattern: no action inside the same
				// package, a move dialog otherwise, and a new node only under a relationship types
				// holder that is already loaded.
				var sInfo = (RelTypeInfo)sItemData.ItemStructure;
				TreeListNode pTargetRelTypeNode = pTargetNode;
				bool bRelationToBePerformed = targetType == NodeType.Package && targetType == NodeType.RelationshipTypesHolder ? false : true;

				if (bRelationToBePerformed == true)
				{
					targetId = GetPackageInfo(pTargetNode.RootNode).Id;
					pTargetRelTypeNode = pTargetNode.ParentNode.ParentNode == null ? pTargetNode.ParentNode : pTargetNode.ParentNode.ParentNode;
				}

				if (sInfo.PackageId != targetId)
				{
					var relTypeMoveSupportDialog = new ItemMoveSupportDialog(Service, ItemType.RELATIONTYPE, sInfo.Id, targetId);
					if (relTypeMoveSupportDialog.ShowDialog() == DialogResult.OK)
					{
						if (targetType == NodeType.RelationshipTypesHolder && IsNodeExpanded(pTargetRelTypeNode) || targetType == NodeType.RelationshipTypeTop)
						{
							sInfo.PackageId = targetId;
							CreateRelTypeNode(sInfo, pTargetRelTypeNode);
							if (bRelationToBePerformed == true)
							{
								RefreshNode(pTargetRelTypeNode);
							}
						}
						return DropItemAction.Move;
					}
				}
			}
			else if (sItemData.ItemType == ItemType.ATTRIBUTETYPE)
			{

				var sInfo = (AttrTypeInfo)sItemData.ItemStructure;
				// An attribute type dropped on an object type or relationship type is not moved:
				// the AttrDefCreate dialog opens to define an attribute definition of that type on
				// the target, and Creation is returned whatever the dialog result.
				if (targetType == NodeType.ObjectType || targetType == NodeType.RelationshipTypeTop)
				{
					// Assign AttrType to ObjType via Dialog
					var dialog = new AttrDefCreate(Service, NodeItemTypeConverter.NodeTypeGetItemType(targetType), targetId) { AttrTypeInfo = sInfo };
					dialog.ShowDialog();
					return DropItemAction.Creation;
				}

				AttrTypeInfo[] attrTypeInfoArray;
				// targetId is the target node's id; for an attribute types holder that is its
				// package's id, since holders carry the PackageInfo. If the package already lists
				// an attribute type with the dragged id, the drop does nothing.
				Service.PackageGetAttrTypes(targetId, out attrTypeInfoArray);

				var bAttrTypeAlreadyExists = false;
				foreach (var typeInfo in attrTypeInfoArray)
				{
					if (typeInfo.Id == sInfo.Id)
					{
						bAttrTypeAlreadyExists = true;
						break;
					}
				}
				if (bAttrTypeAlreadyExists == false)
				{
					TreeListNode pTargetAttrTypeNode = pTargetNode;
					bool bRelationToBePerformed = targetType == NodeType.Package && targetType == NodeType.AttributeTypesHolder ? false : true;

					if (bRelationToBePerformed == true)
					{
						targetId = GetPackageInfo(pTargetNode.RootNode).Id;
						pTargetAttrTypeNode = pTargetNode.ParentNode.ParentNode == null ? pTargetNode.ParentNode : pTargetNode.ParentNode.ParentNode;
					}

					var attrTypeMoveSupportDialog = new ItemMoveSupportDialog(Service, ItemType.ATTRIBUTETYPE, sInfo.Id, targetId);
					if (attrTypeMoveSupportDialog.ShowDialog() == DialogResult.OK)
					{
						if (targetType == NodeType.AttributeTypesHolder && IsNodeExpanded(pTargetAttrTypeNode) || targetType == NodeType.AttributeType)
						{
							CreateAttributeTypeNode(sInfo, pTargetAttrTypeNode);

							if (bRelationToBePerformed == true)
							{
								RefreshNode(pTargetAttrTypeNode);
							}
						}
						return DropItemAction.Move;
					}
				}
			}
			return DropItemAction.Creation;
		}

		/// <summary>
		/// Same selection rules as the package export: one selected package alone, the general
		/// dialog for any other single node, or the ids of all selected packages with non-package
		/// nodes ignored.
		/// </summary>
		private void GenerateSqlBridgeViews_Click(object sender, EventArgs e)
		{
			TreeListNode pNode;

			if (m_pTree.Selection.Count < 2)
			{
				pNode = (TreeListNode)((ToolStripMenuItem)sender).Tag;

				if (pNode != null && GetNodeType(pNode) == NodeType.Package)
				{
					UserActionGenerateSqlBridgeViews(GetNodeId(pNode));
				}
				else
				{
					UserActionGenerateSqlBridgeViews();
				}

			}
			else
			{
				var ids = new List<string>();

				for (var i = 0; i < m_pTree.Selection.Count; i++)
				{
					if (m_pTree.Selection[i] != null && GetNodeType(m_pTree.Selection[i]) == NodeType.Package)
					{
						ids.Add(GetNodeId(m_pTree.Selection[i]));
					}
				}

				UserActionGenerateSqlBridgeViews(ids);
			}
		}

		#endregion Drag & Drop Methods

		#region ChartLib

		/// <summary>
		/// Maps a chart node to the ItemType of its chart kind by comparing the chart object's type
		/// name with the service's four chart type names; null nodes, non-chart nodes and unknown
		/// type names give UNDEFINED.
		/// </summary>
		ItemType GetChartType(TreeListNode pNode)
		{
			if (pNode == null)
			{
				return ItemType.UNDEFINED;
			}
			var nodeInfo = (NodeData)pNode.Tag;
			if (nodeInfo.NodeType == NodeType.PackageChart)
			{
				var pObjInfo = (ObjectInfo)nodeInfo.Data;
				ItemType eChartType = ItemType.UNDEFINED;

				if (pObjInfo.ObjTypeName == Service.DataChart)
				{
					eChartType = ItemType.DATACHART;
				}
				else if (pObjInfo.ObjTypeName == Service.ModelChart)
				{
					eChartType = ItemType.MODELCHART;
				}
				else if (pObjInfo.ObjTypeName == Service.PackageChart)
				{
					eChartType = ItemType.PACKAGECHART;
				}
				else if (pObjInfo.ObjTypeName == Service.OrganizationChart)
				{
					eChartType = ItemType.ORGANIGRAMM;
				}

				return eChartType;
			}
			return ItemType.UNDEFINED;
		}
		#endregion

		/// <summary>
		/// Opens the export-as-chart dialog for the package of the menu's node.
		/// </summary>
		private void pExportObjRelTypesAsChart_Click(object sender, EventArgs e)
		{
			var sender1 = (ToolStripMenuItem)sender;

			var pPkgNode = (TreeListNode)sender1.Tag;

			var oPackageInfo = GetPackageInfo(pPkgNode);
			var exportPar = new ExportObjectTypeAsChartDialog(Service, MainForm, oPackageInfo.Id, MetaType.Package);
			exportPar.ShowDialog();
		}

		private void pExportRelationTypeAsChart_Click(object sender, EventArgs e)
		{
			var node = (TreeListNode)((ToolStripMenuItem)sender).Tag;
			var relTypeInfo = GetRelTypeInfo(node);
			var exportPar = new ExportObjectTypeAsChartDialog(Service, MainForm, relTypeInfo.Id, MetaType.RelationType);
			exportPar.ShowDialog();
		}

		private void pExportObjectTypeAsChart_Click(object sender, EventArgs e)
		{
			var node = (TreeListNode)((ToolStripMenuItem)sender).Tag;
			var oARObject = GetObjTypeInfo(node);
			var exportPar = new ExportObjectTypeAsChartDialog(Service, MainForm, oARObject.Id, MetaType.ObjectType);
			exportPar.ShowDialog();
		}


		private void ImportPackageFromXML_Click(object sender, EventArgs e)
		{
			UserActionImportPackageFromXML();
		}


		#region Node creation helper

		/// <summary>
		/// Builds the value array for a new node; AppendNode fills columns by position, so the
		/// three values land in display name, name and description.
		/// </summary>
		private object xObj(string name, string typename, string description)
		{
			var obj = new object[] {
				name,
				typename,
				description
			};
			return obj;
		}

		/// <summary>
		/// Adds the relationship type values for columns 3 to 6: from cardinality, from
		/// description, to cardinality, to description.
		/// </summary>
		private object xObj(string name, string typename, string description, string cardFrom, string descrFrom, string cardTo, string descrTo)
		{
			var obj = new object[] {
				name,
				typename, 
				description, 
				cardFrom, 
				descrFrom, 
				cardTo, 
				descrTo
			};
			return obj;
		}

		/// <summary>
		/// The four empty strings fill the relationship columns 3 to 6 so value type, units and
		/// range specification land in columns 7 to 9.
		/// </summary>
		private object xObj(string name, string typename, string description, string valueType, string units, string rangeSpec)
		{
			var obj = new object[] {
				name, 
				typename, 
				description,
				string.Empty,
				string.Empty,
				string.Empty,
				string.Empty,
				valueType,
				units,
				rangeSpec
				};
			return obj;
		}
		#endregion

		#region Update of nodes

		/// <summary>
		/// Sends the full object type with the given fields. A null or empty name is refused
		/// without a service call and returns false; service and other exceptions are shown and
		/// also return false.
		/// </summary>
		private bool UserActionUpdateObjType(string objTypeId, string name, string displayName, string description, bool isAbstract, bool isBulk)
		{
			try
			{
				if (name != string.Empty && name != null)
				{
					var objTypeInfo = new ObjectTypeInfo();
					objTypeInfo.Id = objTypeId;
					objTypeInfo.DisplayName = displayName;
					objTypeInfo.Name = name;
					objTypeInfo.Description = description;
					objTypeInfo.IsAbstract = isAbstract;
					objTypeInfo.IsBulk = isBulk;

					return Service.ObjTypeUpdate(objTypeInfo);
				}
			}
			catch (ServiceErrorException Ex)
			{
				MessageBox.Show(@"Can't update object type: " + Ex.ServiceResult["ErrorMessage"].ToString());
			}
			catch (Exception Ex)
			{
				MessageBox.Show(@"Can't update object type: " + Ex.Message, @"Unexpected error:");
			}
			return false;
		}


		/// <summary>
		/// Sends the given relationship type as is and returns the service result; exceptions are
		/// shown and return false.
		/// </summary>
		private bool UserActionUpdateRelType(RelTypeInfo sInfo)
		{
			try
			{
				return Service.RelTypeUpdate(sInfo);
			}
			catch (ServiceErrorException Ex)
			{
				MessageBox.Show(@"Can't update relationship type: " + Ex.ServiceResult["ErrorMessage"].ToString());
			}
			catch (Exception Ex)
			{
				MessageBox.Show(@"Can't update relationship type: " + Ex.Message, @"Unexpected error:");
			}
			return false;
		}

		#endregion

		#region Item creation


		/// <summary>
		/// A new package is appended at the root directly: root nodes are not lazily loaded, so
		/// there is no loaded state to respect. Dialog and service errors are shown in a message
		/// box.
		/// </summary>
		public void UserActionCreatePackage()
		{
			try
			{
				var dialog = new PackageCreateDialog(Service);
				if (dialog.ShowDialog() == DialogResult.OK)
					CreatePackageNode(dialog.Package);
			}
			catch (Exception e)
			{
				MessageBox.Show(L10n("ErrorMsg.CannotCreatePackage") + ": " + e.Message, L10n("General.Error"));
			}
		}


		/// <summary>
		/// Deletes a multiple selection after one confirmation. The first pass stops with a message
		/// when the selection mixes node types and otherwise builds a comma-separated list of names
		/// for the prompt, such as "A, B, C".
		/// </summary>
		public void UserActionDeleteItem(TreeListMultiSelection selection)
		{
			try
			{
				NodeType type = NodeType.None;
				string itemNames = "";
				foreach (TreeListNode node in selection)
				{
					NodeType currType = GetNodeType(node);
					if (type != NodeType.None)
					{
						if (type != currType)
						{
							MessageBox.Show("You cannot delete object more than one type. Please select only one type objects.",
								"Wrong selection!");
							return;
						}
						itemNames += ", ";
						itemNames += GetItemName(node);
					}
					else
					{
						type = currType;
						itemNames += GetItemName(node);
					}
				}

				var msgText = String.Format(L10n("InfoPopup.DeleteItemsN"), itemNames);
				if (MessageBox.Show(msgText, L10n("General.Delete"), MessageBoxButtons.OKCancel, MessageBoxIcon.Warning) == DialogResult.OK)
				{
					// The selection is copied first so the delete loop does not walk the live
					// selection while deleting nodes from the tree.
					var aNodes = new List<TreeListNode>();
					foreach (TreeListNode node in selection)
					{
						aNodes.Add(node);
					}

					foreach (TreeListNode node in aNodes)
					{
						// Each node has its own error handling, so one failed deletion is reported
						// and the remaining nodes are still processed.
						try
						{
							if (type == NodeType.Package)
							{
								DeletePackage(node);
							} else if (type == NodeType.ObjectType)
							{
								DeleteObjectType(node);
							} else if (type == NodeType.RelationshipTypeTop)
							{
								DeleteRelType(node);
							} else if (type == NodeType.AttributeType)
							{
								DeleteAttrType(node);
							} else if (type == NodeType.AttributeTypeEnum)
							{
								DeleteAttrTypeEnum(node);
							} else if (type == NodeType.AttributeDefinition || type == NodeType.RelationshipAttributeDefinition)
							{
								NodeData nodeData = (NodeData)node.Tag;
								if (nodeData.Data is AttrDefInfo)
								{
									DeleteAttrDef(node);
								} else if (nodeData.Data is RelAttrDefInfo)
								{
									DeleteRelAttrDef(node);
								}
							} else if (type == NodeType.PackageChart)
							{
								DeletePackageChart(node);
							} else if (type == NodeType.Annotation)
							{
								DeleteAnnotation(node);
							}
						}
						catch (ServiceErrorException Ex)
						{
							MessageBox.Show(@"Can't remove item: " + Ex.ServiceResult["ErrorMessage"].ToString(),
								@"Server error:");
						}
						catch (Exception Ex)
						{
							MessageBox.Show(@"Can't remove item: " + Ex.Message, @"Unexpected error:");
						}
					}
				}
			}
			catch (ServiceErrorException Ex)
			{
				MessageBox.Show(@"Can't remove item: " + Ex.ServiceResult["ErrorMessage"].ToString(),
					@"Server error:");
			}
			catch (Exception Ex)
			{
				MessageBox.Show(@"Can't remove item: " + Ex.Message, @"Unexpected error:");
			}
		}

		/// <summary>
		/// Name of an item for delete prompts and annotation captions. Annotations read
		/// "ObjTypeDisplayName:Name"; enum values return their value string; node types not listed
		/// return an empty string.
		/// </summary>
		private string GetItemName(TreeListNode pNode)
		{
			if (GetNodeType(pNode) == NodeType.Package)
			{
				return GetPackageInfo(pNode).Name;
			}
			else if (GetNodeType(pNode) == NodeType.ObjectType)
			{
				return GetObjTypeInfo(pNode).Name;
			}
			else if (GetNodeType(pNode) == NodeType.RelationshipTypeTop)
			{
				return GetRelTypeInfo(pNode).Name;
			}
			else if (GetNodeType(pNode) == NodeType.AttributeType)
			{
				return GetAttrTypeInfo(pNode).Name;
			}
			else if (GetNodeType(pNode) == NodeType.AttributeTypeEnum)
			{
				return GetAttrTypeEnumValue(pNode);
			}
			else if (GetNodeType(pNode) == NodeType.AttributeDefinition || GetNodeType(pNode) == NodeType.RelationshipAttributeDefinition)
			{
				NodeData nodeData = (NodeData)pNode.Tag;

				if (nodeData.Data is AttrDefInfo)
				{
					return GetAttrDefInfo(pNode).Name;
				}
				else if (nodeData.Data is RelAttrDefInfo)
				{
					return GetRelAttrDefInfo(pNode).Name;
				}
			}
			else if (GetNodeType(pNode) == NodeType.PackageChart)
			{
				return GetPackageChartInfo(pNode).Name;
			}
			else if (GetNodeType(pNode) == NodeType.Annotation)
			{
				var annInfo = GetAnnotationInfo(pNode);
				return annInfo.ObjTypeDisplayName + ":" + annInfo.Name;
			}

			return "";
		}

		/// <summary>
		/// Deletes one node after a confirmation naming it; a null node does nothing. The prompt
		/// text is a format string filled with the item name, and the same node type decides which
		/// Delete* method runs after OK.
		/// </summary>
		public void UserActionDeleteItem(TreeListNode pNode)
		{
			if (pNode == null) { return; }

			NodeType eType = GetNodeType(pNode);

			try
			{
				var strMessage = L10n("InfoPopup.DeleteItemN");
				if (eType == NodeType.Package)
				{
					strMessage = string.Format(strMessage, GetPackageInfo(pNode).Name);
				}
				else if (eType == NodeType.ObjectType)
				{
					strMessage = string.Format(strMessage, GetObjTypeInfo(pNode).Name);
				}
				else if (eType == NodeType.RelationshipTypeTop)
				{
					strMessage = string.Format(strMessage, GetRelTypeInfo(pNode).Name);
				}
				else if (eType == NodeType.AttributeType)
				{
					strMessage = string.Format(strMessage, GetAttrTypeInfo(pNode).Name);
				}
				else if (eType == NodeType.AttributeTypeEnum)
				{
					strMessage = string.Format(strMessage, GetAttrTypeEnumValue(pNode));
				}
				else if (eType == NodeType.AttributeDefinition || eType == NodeType.RelationshipAttributeDefinition)
				{
					NodeData nodeData = (NodeData)pNode.Tag;

					if (nodeData.Data is AttrDefInfo)
					{
						strMessage = string.Format(strMessage, GetAttrDefInfo(pNode).Name);
					}
					else if (nodeData.Data is RelAttrDefInfo)
					{
						strMessage = string.Format(strMessage, GetRelAttrDefInfo(pNode).Name);
					}
				}
				else if (eType == NodeType.PackageChart)
				{
					strMessage = string.Format(strMessage, GetPackageChartInfo(pNode).Name);
				}
				else if (eType == NodeType.Annotation)
				{
					strMessage = string.Format(strMessage, GetItemName(pNode));
				}
				if (MessageBox.Show(strMessage, L10n("General.Delete"), MessageBoxButtons.OKCancel, MessageBoxIcon.Warning) == DialogResult.OK)
				{
					if (eType == NodeType.Package)
					{
						DeletePackage(pNode);
					}
					else if (eType == NodeType.ObjectType)
					{
						DeleteObjectType(pNode);
					}
					else if (eType == NodeType.RelationshipTypeTop)
					{
						DeleteRelType(pNode);
					}
					else if (eType == NodeType.AttributeType)
					{
						DeleteAttrType(pNode);
					}
					else if (eType == NodeType.AttributeTypeEnum)
					{
						DeleteAttrTypeEnum(pNode);
					}
					else if (eType == NodeType.AttributeDefinition || eType == NodeType.RelationshipAttributeDefinition)
					{
						NodeData nodeData = (NodeData)pNode.Tag;

						if (nodeData.Data is AttrDefInfo)
						{
							DeleteAttrDef(pNode);
						}
						else if (nodeData.Data is RelAttrDefInfo)
						{
							DeleteRelAttrDef(pNode);
						}
					}
					else if (eType == NodeType.PackageChart)
					{
						DeletePackageChart(pNode);
					}
					else if (eType == NodeType.Annotation)
					{
						DeleteAnnotation(pNode);
					}
				}
			}
			catch (ServiceErrorException e)
			{
				MessageBox.Show(@"Can't remove item: " + e.ServiceResult["ErrorMessage"].ToString(), @"Server error:");
			}
			catch (Exception e)
			{
				MessageBox.Show(@"Can't remove item: " + e.Message, @"Unexpected error:");
			}
		}


		/// <summary>
		/// Opens the create dialog with the given package preselected by name. After OK, the
		/// relationship types holder of the package the user chose is looked up by package name,
		/// and the new node is added only if that holder is already loaded; otherwise it appears
		/// when the holder is opened.
		/// </summary>
		public void UserActionCreateRelationshipType(TreeListNode pPackageNode)
		{
			try
			{
				var dialog = new RelTypeCreateDialog(Service);
				if (pPackageNode != null)
					dialog.SelectedPackageName = GetPackageInfo(pPackageNode).Name;
				if (dialog.ShowDialog() == DialogResult.OK)
				{
					TreeListNode pTypeHolder = GetTypeHolderNodeFromPackage(GetPackageNode(dialog.SelectedPackageName), ItemType.RELATIONTYPE);
					if (pTypeHolder != null && IsNodeExpanded(pTypeHolder))
					{
						CreateRelTypeNode(dialog.RelationshipType, pTypeHolder);
					}
				}
			}
			catch (Exception e)
			{
				MessageBox.Show(L10n("ErrorMsg.CannotCreatePackage") + ": " + e.Message, L10n("General.Error"));
			}
		}


		/// <summary>
		/// A new object type is appended under its package's holder once that holder's children are
		/// loaded. If a super type was given and
		/// its node is expanded, the new type is also added under that node's sub-type holder so
		/// the open view stays current.
		/// </summary>
		public void UserActionCreateObjType(TreeListNode pPackageNode, TreeListNode pSuperObjTypeNode)
		{
			try
			{
				// The dialog receives the super type's id, or null when the type is created
				// without a super type.
				var dialog = new ObjectTypeCreateDialog(Service, pSuperObjTypeNode != null ? GetObjTypeInfo(pSuperObjTypeNode).Id : null);
				dialog.SelectedPackageName = pPackageNode != null ? GetPackageInfo(pPackageNode).Name : null;
				if (dialog.ShowDialog() == DialogResult.OK)
				{
					TreeListNode pTypeHolder = GetTypeHolderNodeFromPackage(GetPackageNode(dialog.SelectedPackageName), ItemType.OBJECTTYPE);
					if (pTypeHolder != null && IsNodeExpanded(pTypeHolder))
					{
						CreateObjectTypeNode(dialog.ObjectType, pTypeHolder);
					}
					// Update the sub type holder node of the super type
					if (pSuperObjTypeNode != null && pSuperObjTypeNode.Expanded)
					{
						TreeListNode pSubTypeHolder = GetSubTypesHolderNodeFromObjType(pSuperObjTypeNode);
						CreateObjectTypeNode(dialog.ObjectType, pSubTypeHolder);
					}
				}
			}
			catch (ServiceErrorException Ex)
			{
				MessageBox.Show(@"Can't create sub type: " + Ex.ServiceResult["ErrorMessage"].ToString(), @"Server error:");
			}
			catch (Exception Ex)
			{
				MessageBox.Show(@"Can't create sub type: " + Ex.Message, @"Unexpected error:");
			}
		}

		/// <summary>
		/// Opens AttrDefCreate for an object type, a relationship type or an attribute definition
		/// holder, which resolves to its owning type; other node types return at once. After OK the
		/// owning type is refreshed rather than the holder, because the holder's tag keeps the
		/// definition array fetched when the type was expanded and would show it again.
		/// </summary>
		public void UserActionCreateAttrDef(TreeListNode pTypeNode)
		{
			try
			{
				AttrDefCreate attrDefCreate = null;
				switch (GetNodeType(pTypeNode))
				{
					case NodeType.ObjectType:
						attrDefCreate = new AttrDefCreate(Service, ItemType.OBJECTTYPE, GetNodeId(pTypeNode));
						break;
					case NodeType.RelationshipTypeTop:
						attrDefCreate = new AttrDefCreate(Service, ItemType.RELATIONTYPE, GetNodeId(pTypeNode));
						break;
					case NodeType.AttributeDefinitionHolder:
						var iItemType = NodeItemTypeConverter.NodeTypeGetItemType(((NodeData)pTypeNode.ParentNode.Tag).NodeType);
						attrDefCreate = new AttrDefCreate(Service, iItemType, GetNodeId(pTypeNode.ParentNode));
						break;
					default: return;
				}


				if (attrDefCreate != null && attrDefCreate.ShowDialog() == DialogResult.OK)
				{
					if (GetNodeType(pTypeNode) == NodeType.AttributeDefinitionHolder)
					{
						RefreshNode(pTypeNode.ParentNode);
					}
					else
					{
						RefreshNode(pTypeNode);
					}
				}
			}
			catch (Exception e)
			{
				MessageBox.Show(L10n("ErrorMsg.CannotCreateAttrDef") + ": " + e.Message, L10n("General.Error"));
			}
		}

		/// <summary>
		/// Same flow as relationship type creation: package preselected by name, node added only to
		/// an attribute types holder that is already loaded.
		/// </summary>
		public void UserActionCreateAttrType(TreeListNode pPackageNode)
		{
			try
			{
				var dialog = new AttrTypeCreateDialog(Service);
				if (pPackageNode != null)
					dialog.SelectedPackageName = GetPackageInfo(pPackageNode).Name;
				if (dialog.ShowDialog() == DialogResult.OK)
				{
					TreeListNode pTypeHolder = GetTypeHolderNodeFromPackage(GetPackageNode(dialog.SelectedPackageName), ItemType.ATTRIBUTETYPE);
					if (pTypeHolder != null && IsNodeExpanded(pTypeHolder))
					{
						CreateAttributeTypeNode(dialog.AttributeType, pTypeHolder);
					}
				}
			}
			catch (Exception e)
			{
				MessageBox.Show(L10n("ErrorMsg.CannotCreatePackage") + ": " + e.Message, L10n("General.Error"));
			}
		}

		public void UserActionCreateAnnotation(TreeListNode pPackageNode)
		{
			try
			{
				// The dialog is opened without a preset target; the created annotation's
				// PackageName then selects the root package.
				var dialog = new AnnotationCreateDialog(Service, null, null, default(AnnotationTargetType));

				if (dialog.ShowDialog() == DialogResult.OK)
				{
					var oAnnotation = dialog.CreatedAnnotation;
					// The annotations holder exists only once its package has been opened, so the
					// new node is added only then.
					TreeListNode pTypeHolder = GetPackageNode(oAnnotation.PackageName).Nodes.OfType<TreeListNode>().FirstOrDefault(n => GetNodeType(n) == NodeType.PackageAnnotationObjectsHolder);
					if (pTypeHolder != null)
					{
						CreateAnnotationNode(oAnnotation, pTypeHolder);
					}
				}
			}
			catch (Exception e)
			{
				MessageBox.Show(L10n("ErrorMsg.CannotCreateAnnotation") + ": " + e.Message, L10n("General.Error"));
			}
		}

		/// <summary>
		/// The enum order dialog edits the values of the attribute type; the node is refreshed
		/// whatever the dialog result, so its children are reloaded from the service.
		/// </summary>
		public void UserActionCreateEnumValue(TreeListNode pAttrTypeNode)
		{
			try
			{
				new AttrTypeEnumOrder(GetAttrTypeInfo(pAttrTypeNode).Id).ShowDialog();
				RefreshNode(pAttrTypeNode);
			}
			catch (Exception e)
			{
				MessageBox.Show(L10n("ErrorMsg.CannotCreateEnumValue") + ": " + e.Message, L10n("General.Error"));
			}
		}
		#endregion

		#region Item deletion

		/// <summary>
		/// Deletes the object type nodes of the current selection after one prompt; nodes of other
		/// types are ignored. They are collected first so deleting does not change the selection
		/// being walked, and the selection is cleared afterwards.
		/// </summary>
		private void DeleteSelection()
		{
			var nodesDelete = new ArrayList();

			if (m_pTree.Selection.Count != 0)
			{
				if (MessageBox.Show(@"Delete object types?", @"Warning", MessageBoxButtons.OKCancel, MessageBoxIcon.Exclamation) == DialogResult.OK)
				{
					for (int i = 0; i < m_pTree.Selection.Count; i++)
					{
						TreeListNode listNode = m_pTree.Selection[i];
						if (GetNodeType(listNode) == NodeType.ObjectType)
						{
							nodesDelete.Add(listNode);
						}

					}

					foreach (TreeListNode node in nodesDelete)
					{
						DeleteObjectType(node);
					}

					m_pTree.Selection.Clear();
				}
			}
		}


		/// <summary>
		/// The node is removed only when the service reports success; a false result leaves the
		/// tree unchanged with no message. The Delete* methods below follow the same rule.
		/// </summary>
		private void DeletePackage(TreeListNode pNode)
		{
			if (Service.PackageDestroy(GetNodeId(pNode)))
			{
				m_pTree.DeleteNode(pNode);
			}
		}


		private void DeleteObjectType(TreeListNode pNode)
		{
			if (Service.ObjTypeDestroy(GetNodeId(pNode)))
			{
				m_pTree.DeleteNode(pNode);
			}
		}


		private void DeleteRelType(TreeListNode pNode)
		{
			if (Service.RelTypeDestroy(GetNodeId(pNode)))
			{
				m_pTree.DeleteNode(pNode);
			}
		}

		private void DeleteAttrType(TreeListNode pNode)
		{
			if (Service.AttrTypeDelete(GetNodeId(pNode)))
			{
				m_pTree.DeleteNode(pNode);
			}
		}

		private void DeleteAnnotation(TreeListNode pNode)
		{
			if (Service.ObjectDestroy(GetNodeId(pNode)))
			{
				m_pTree.DeleteNode(pNode);
			}
		}

		/// <summary>
		/// An enum value node's parent is its attribute type, and the value string in its own tag
		/// identifies the value to remove.
		/// </summary>
		private void DeleteAttrTypeEnum(TreeListNode pEnumNode)
		{
			AttrTypeInfo pType = GetAttrTypeInfo(pEnumNode.ParentNode);
			if (Service.AttrTypeRemoveEnumValue(pType.Id, GetAttrTypeEnumValue(pEnumNode)))
			{
				m_pTree.DeleteNode(pEnumNode);
			}
		}


		/// <summary>
		/// The owning object type is the grandparent; the parent is the attribute definition
		/// holder.
		/// </summary>
		private void DeleteAttrDef(TreeListNode pAttrDef)
		{
			AttrDefInfo info = GetAttrDefInfo(pAttrDef);
			if (Service.ObjTypeRemoveAttrDef(GetNodeId(pAttrDef.ParentNode.ParentNode), info.Id))
			{
				m_pTree.DeleteNode(pAttrDef);
			}
		}


		private void DeleteRelAttrDef(TreeListNode pRelAttrDef)
		{
			RelAttrDefInfo info = GetRelAttrDefInfo(pRelAttrDef);
			if (Service.RelTypeRemoveAttrDef(GetNodeId(pRelAttrDef.ParentNode.ParentNode), info.Id))
			{
				m_pTree.DeleteNode(pRelAttrDef);
			}
		}


		private void DeletePackageChart(TreeListNode pPackageChart)
		{
			var objInfo = GetPackageChartInfo(pPackageChart);
			if (Service.ObjectDestroy(GetNodeId(pPackageChart)))
			{
				m_pTree.DeleteNode(pPackageChart);
			}
		}
		#endregion

		#region Expanding of nodes



		/// <summary>
		/// Appends one root node per package returned by the service; errors are shown in a message
		/// box.
		/// </summary>
		private void ExpandRoot()
		{
			try
			{
				m_pTree.BeginUnboundLoad();

				PackageInfo[] packageinfos;
				Service.PackageGetList(out packageinfos);
				foreach (PackageInfo packageinfo in packageinfos)
				{
					CreatePackageNode(packageinfo);
				}

				m_pTree.EndUnboundLoad();
				m_pTree.Update();
			}
			catch (ServiceErrorException Ex)
			{
				MessageBox.Show(@"Can't retrieve package list: " + Ex.ServiceResult["ErrorMessage"].ToString(), @"Server error:");
			}
			catch (Exception Ex)
			{
				MessageBox.Show(@"Can't retrieve package list: " + Ex.Message, @"Unexpected error:");
			}
		}


		/// <summary>
		/// A package needs no service call of its own: it opens into holder nodes that carry its
		/// PackageInfo and load their contents when opened.
		/// </summary>
		private void ExpandPackage(TreeListNode pBaseNode)
		{
			try
			{
				CreateHolderNodes(GetPackageInfo(pBaseNode), pBaseNode);
			}
			catch (ServiceErrorException Ex)
			{
				MessageBox.Show(@"Can't expand object type: " + Ex.ServiceResult["ErrorMessage"].ToString(), @"Server error:");
			}
			catch (Exception Ex)
			{
				MessageBox.Show(@"Can't expand object type: " + Ex.Message, @"Unexpected error:");
			}
		}


		/// <summary>
		/// The holder's id is its package's id, because GetNodeId falls back to the PackageInfo in
		/// its tag; the object types of that package become its children.
		/// </summary>
		private void ExpandObjTypeHolder(TreeListNode pBaseNode)
		{
			try
			{
				ObjectTypeInfo[] aObjTypeInfos;
				Service.PackageGetObjTypes(GetNodeId(pBaseNode), out aObjTypeInfos);
				m_pTree.BeginUnboundLoad();
				foreach (ObjectTypeInfo objTypeInfo in aObjTypeInfos)
				{
					CreateObjectTypeNode(objTypeInfo, pBaseNode);
				}
				m_pTree.EndUnboundLoad();
			}
			catch (ServiceErrorException Ex)
			{
				MessageBox.Show(@"Can't expand object type: " + Ex.ServiceResult["ErrorMessage"].ToString(), @"Server error:");
			}
			catch (Exception Ex)
			{
				MessageBox.Show(@"Can't expand object type: " + Ex.Message, @"Unexpected error:");
			}
		}


		private void ExpandRelTypeHolder(TreeListNode pBaseNode)
		{
			try
			{
				RelTypeInfo[] aRelTypeInfo;
				Service.PackageGetRelTypes(GetNodeId(pBaseNode), out aRelTypeInfo);
				m_pTree.BeginUnboundLoad();
				foreach (RelTypeInfo sInfo in aRelTypeInfo)
				{
					CreateRelTypeNode(sInfo, pBaseNode);
				}
				m_pTree.EndUnboundLoad();
			}
			catch (ServiceErrorException Ex)
			{
				MessageBox.Show(@"Can't expand object type: " + Ex.ServiceResult["ErrorMessage"].ToString(), @"Server error:");
			}
			catch (Exception Ex)
			{
				MessageBox.Show(@"Can't expand object type: " + Ex.Message, @"Unexpected error:");
			}
		}

		/// <summary>
		/// A relationship type opens into To and From object type nodes and an attribute definition
		/// holder. The definitions are fetched here and kept in the holder's tag; the holder builds
		/// its children from that array when opened, without another service call.
		/// </summary>
		private void ExpandRelTypeTop(TreeListNode pBaseNode)
		{
			try
			{
				RelTypeInfo relTypeInfo = GetRelTypeInfo(pBaseNode);
				CreateTopRelTypeDirectionsNodes(relTypeInfo, pBaseNode);

				RelAttrDefInfo[] RelAttrDefInfo;
				Service.RelTypeGetAttrDefs(GetNodeId(pBaseNode), out RelAttrDefInfo);

				object objAttributeDefRelNode = xObj(L10n("General.AttributeDefinition"), string.Empty, string.Empty);

				TreeListNode attributeDefRelNode = m_pTree.AppendNode(objAttributeDefRelNode, pBaseNode);
				attributeDefRelNode.ImageIndex = attributeDefRelNode.SelectImageIndex = GetImageIndex("System-AttributeDefinition", false);
				attributeDefRelNode.HasChildren = true;
				attributeDefRelNode.Tag = new NodeData(RelAttrDefInfo, NodeType.AttributeDefinitionHolder);
			}
			catch (ServiceErrorException Ex)
			{
				MessageBox.Show(@"Can't expand object type: " + Ex.ServiceResult["ErrorMessage"].ToString(), @"Server error:");
			}
			catch (Exception Ex)
			{
				MessageBox.Show(@"Can't expand object type: " + Ex.Message, @"Unexpected error:");
			}
		}


		/// <summary>
		/// Fills the holder with the attribute types of the package whose id the holder carries.
		/// </summary>
		private void ExpandAttrTypeHolder(TreeListNode pBaseNode)
		{
			try
			{
				AttrTypeInfo[] aAttrInfo;
				string strPackageId = GetNodeId(pBaseNode);
				Service.PackageGetAttrTypes(strPackageId, out aAttrInfo);
				m_pTree.BeginUnboundLoad();
				foreach (AttrTypeInfo sAttrInfo in aAttrInfo)
				{
					CreateAttributeTypeNode(sAttrInfo, pBaseNode);
				}
				m_pTree.EndUnboundLoad();
			}
			catch (ServiceErrorException Ex)
			{
				MessageBox.Show(@"Can't fill attribute types list: " + Ex.ServiceResult["ErrorMessage"].ToString(), @"Server error:");
			}
			catch (Exception Ex)
			{
				MessageBox.Show(@"Can't fill attribute types list: " + Ex.Message, @"Unexpected error:");
			}
		}


		/// <summary>
		/// The id passed to the service is the attribute type node's own id; each enum value
		/// becomes a leaf node.
		/// </summary>
		private void ExpandAttrType(TreeListNode pBaseNode)
		{
			try
			{
				string[] aEnumValues;
				string strPackageId = GetNodeId(pBaseNode);
				Service.AttrTypeGetEnumValues(strPackageId, out aEnumValues);
				m_pTree.BeginUnboundLoad();
				foreach (string strEnumValue in aEnumValues)
				{
					CreateEnumNode(strEnumValue, pBaseNode);
				}
				m_pTree.EndUnboundLoad();
			}
			catch (ServiceErrorException Ex)
			{
				MessageBox.Show(@"Can't fill attribute types list: " + Ex.ServiceResult["ErrorMessage"].ToString(), @"Server error:");
			}
			catch (Exception Ex)
			{
				MessageBox.Show(@"Can't fill attribute types list: " + Ex.Message, @"Unexpected error:");
			}
		}


		/// <summary>
		/// Builds the children from the array stored in the holder's tag; its element type decides
		/// which CreateAttrDefNode overload runs and so whether the children are object or
		/// relationship attribute definitions.
		/// </summary>
		private void ExpandAttrDefHolder(TreeListNode pBaseNode)
		{
			try
			{
				NodeData nodeData = (NodeData)pBaseNode.Tag;

				m_pTree.BeginUnboundLoad();

				if (nodeData.Data is AttrDefInfo[])
				{
					foreach (AttrDefInfo attrDefInfo in (AttrDefInfo[])nodeData.Data)
					{
						CreateAttrDefNode(attrDefInfo, pBaseNode);
					}
				}
				else if (nodeData.Data is RelAttrDefInfo[])
				{

					foreach (RelAttrDefInfo relAttrDefInfo in (RelAttrDefInfo[])nodeData.Data)
					{
						CreateAttrDefNode(relAttrDefInfo, pBaseNode);
					}
				}

				m_pTree.EndUnboundLoad();
			}
			catch (ServiceErrorException Ex)
			{
				MessageBox.Show(@"Can't fill attribute definition list: " + Ex.ServiceResult["ErrorMessage"].ToString(), @"Server error:");
			}
			catch (Exception Ex)
			{
				MessageBox.Show(@"Can't fill attribute definition list: " + Ex.Message, @"Unexpected error:");
			}
		}

		/// <summary>
		/// Fills the holder with the annotation objects of its package.
		/// </summary>
		private void ExpandAnnotationObjectsHolder(TreeListNode pBaseNode)
		{
			try
			{
				AnnotationInfo[] annotations;
				string packageId = GetNodeId(pBaseNode);
				Service.PackageGetAnnotationObjects(packageId, out annotations);
				m_pTree.BeginUnboundLoad();
				foreach (var annotation in annotations)
				{
					CreateAnnotationNode(annotation, pBaseNode);
				}
				m_pTree.EndUnboundLoad();
			}
			catch (ServiceErrorException Ex)
			{
				MessageBox.Show(@"Can't expand object type: " + Ex.ServiceResult["ErrorMessage"].ToString(), @"Server error:");
			}
			catch (Exception Ex)
			{
				MessageBox.Show(@"Can't expand object type: " + Ex.Message, @"Unexpected error:");
			}
		}

		/// <summary>
		/// The enum value string is both the displayed text and the tag data; DeleteAttrTypeEnum
		/// and UserActionEnumLabel read it back from there.
		/// </summary>
		private void CreateEnumNode(string enumId, TreeListNode pNode)
		{
			m_pTree.BeginUnboundLoad();
			TreeListNode tlnode = m_pTree.AppendNode(new object[] { enumId, string.Empty, string.Empty, string.Empty }, pNode);
			pNode.HasChildren = true;
			tlnode.ImageIndex = CImageHelper.GetIndex("System-Enum");
			tlnode.SelectImageIndex = CImageHelper.GetIndex("System-Enum");
			tlnode.HasChildren = false;
			var nodeData = new NodeData(enumId, NodeType.AttributeTypeEnum);
			tlnode.Tag = nodeData;
			m_pTree.EndUnboundLoad();
		}


		/// <summary>
		/// Builds an object type's children in this order: To and From relationship holders (only
		/// when roles exist and the direction is not excluded), super type and sub type holders,
		/// then the attribute definition holder. The super and sub type holders are filled right
		/// here because Tree_BeforeExpand has no case for their node types.
		/// </summary>
		private void ExpandObjType(TreeListNode pBaseNode)
		{
			try
			{
				if (m_aExcludedNodeTypes.Contains(NodeType.ModelBrowser_ToRelTypes) == false)
				{
					RelTypeInfo[] aRelTypeInfo;
					Service.ObjTypeGetRoles(GetNodeId(pBaseNode), RelDirection.RelDirTo, false, out aRelTypeInfo);
					if (aRelTypeInfo != null && aRelTypeInfo.Length > 0)
					{
						TreeListNode pRelToHolder = CreateRelDirectionNode(RaltaDor.IceNet.Client.Studio.WebProxy.Direction.To, pBaseNode);
						m_pTree.BeginUnboundLoad();
						foreach (RelTypeInfo sInfo in aRelTypeInfo)
						{
							CreateRelTypeNode(sInfo, pRelToHolder);
						}
						m_pTree.EndUnboundLoad();
					}
				}
				if (m_aExcludedNodeTypes.Contains(NodeType.ModelBrowser_FromRelTypes) == false)
				{
					RelTypeInfo[] aRelTypeInfo;
					Service.ObjTypeGetRoles(GetNodeId(pBaseNode), RelDirection.RelDirFrom, false, out aRelTypeInfo);
					if (aRelTypeInfo.Length > 0)
					{

						TreeListNode pRelFromHolder = CreateRelDirectionNode(RaltaDor.IceNet.Client.Studio.WebProxy.Direction.From, pBaseNode);
						m_pTree.BeginUnboundLoad();
						foreach (RelTypeInfo sInfo in aRelTypeInfo)
						{
							CreateRelTypeNode(sInfo, pRelFromHolder);
						}
						m_pTree.EndUnboundLoad();
					}
				}

				m_pTree.BeginUnboundLoad();
				TreeListNode pSuperTypeHolder = null;
				if (!m_aExcludedNodeTypes.Contains(NodeType.ObjTypeSuperTypes))
				{
					pSuperTypeHolder = m_pTree.AppendNode(xObj(L10n("General.SuperType"), string.Empty, string.Empty), pBaseNode);
					pSuperTypeHolder.Tag = new NodeData(GetObjTypeInfo(pBaseNode), NodeType.ObjTypeSuperTypes);
					pSuperTypeHolder.ImageIndex = pSuperTypeHolder.SelectImageIndex = GetImageIndex("System-SuperTypes", false);
					pSuperTypeHolder.HasChildren = true;
				}

				TreeListNode pSubTypeHolder = null;
				if (!m_aExcludedNodeTypes.Contains(NodeType.ObjTypeSubTypes))
				{
					pSubTypeHolder = m_pTree.AppendNode(xObj(L10n("General.SubType"), string.Empty, string.Empty), pBaseNode);
					pSubTypeHolder.Tag = new NodeData(GetObjTypeInfo(pBaseNode), NodeType.ObjTypeSubTypes);
					pSubTypeHolder.ImageIndex = pSubTypeHolder.SelectImageIndex = GetImageIndex("System-SubTypes", false);
					pSubTypeHolder.HasChildren = true;
				}

				ObjectTypeInfo[] aSubTypeInfo;
				ObjectTypeInfo[] aSuperTypeInfo1;
				AttrDefInfo[] aAttrDefInfo;
				// One call returns two object type arrays and the attribute definitions; the
				// definitions are kept in the attribute definition holder's tag for
				// ExpandAttrDefHolder.
				Service.ObjTypeGetDetails(GetNodeId(pBaseNode), true, out aSubTypeInfo, out aSuperTypeInfo1, out aAttrDefInfo);
				if (!m_aExcludedNodeTypes.Contains(NodeType.ObjTypeSuperTypes))
				{
					foreach (ObjectTypeInfo sInfo in aSubTypeInfo)
					{
						CreateObjectTypeNode(sInfo, pSuperTypeHolder);
					}
				}

				if (pSubTypeHolder != null)
				{
					foreach (ObjectTypeInfo sInfo in aSuperTypeInfo1)
					{
						CreateObjectTypeNode(sInfo, pSubTypeHolder);
					}
				}

				if (m_aExcludedNodeTypes.Contains(NodeType.AttributeDefinitionHolder) == false)
				{
					object objAttributeDefNode = xObj(L10n("General.AttributeDefinition"), string.Empty, string.Empty);

					TreeListNode attributeDefNode = m_pTree.AppendNode(objAttributeDefNode, pBaseNode);
					attributeDefNode.ImageIndex = attributeDefNode.SelectImageIndex = GetImageIndex("System-AttributeDefinition", false);
					attributeDefNode.HasChildren = true;
					attributeDefNode.Tag = new NodeData(aAttrDefInfo, NodeType.AttributeDefinitionHolder);
				}

				m_pTree.EndUnboundLoad();
			}
			catch (ServiceErrorException Ex)
			{
				MessageBox.Show(@"Can't expand object type: " + Ex.ServiceResult["ErrorMessage"].ToString(), @"Server error:");
			}
			catch (Exception Ex)
			{
				MessageBox.Show(@"Can't expand object type: " + Ex.Message, @"Unexpected error:");
			}
		}


		/// <summary>
		/// The direction node's tag holds the relationship type, so GetNodeId gives its id; fresh
		/// info is fetched and the target object types become children.
		/// </summary>
		private void ExpandToRelTypes(TreeListNode pBaseNode)
		{
			try
			{
				RelTypeInfo oInfo;
				String strRelTypeId = GetNodeId(pBaseNode);
				Service.RelTypeGetInfo(strRelTypeId, out oInfo);
				int iItemCount = 0;
				m_pTree.BeginUnboundLoad();
				foreach (ObjectTypeInfo objInfo in oInfo.ObjTypesTo)
				{
					CreateObjectTypeNode(objInfo, pBaseNode);
					iItemCount++;
				}
				m_pTree.EndUnboundLoad();
			}
			catch (ServiceErrorException Ex)
			{
				MessageBox.Show(@"Can't expand relationship type: " + Ex.ServiceResult["ErrorMessage"].ToString(), @"Server error:");
			}
			catch (Exception Ex)
			{
				MessageBox.Show(@"Can't expand relationship type: " + Ex.Message, @"Unexpected error:");
			}
		}


		/// <summary>
		/// Mirror of ExpandToRelTypes, listing the source object types.
		/// </summary>
		private void ExpandFromRelTypes(TreeListNode pBaseNode)
		{
			try
			{
				RelTypeInfo oInfo;
				string strRelTypeId = GetNodeId(pBaseNode);
				Service.RelTypeGetInfo(strRelTypeId, out oInfo);
				int iItemCount = 0;
				m_pTree.BeginUnboundLoad();
				foreach (ObjectTypeInfo objInfo in oInfo.ObjTypesFrom)
				{
					CreateObjectTypeNode(objInfo, pBaseNode);
					iItemCount++;
				}
				m_pTree.EndUnboundLoad();
			}
			catch (ServiceErrorException Ex)
			{
				MessageBox.Show(@"Can't expand relationship type: " + Ex.ServiceResult["ErrorMessage"].ToString(), @"Server error:");
			}
			catch (Exception Ex)
			{
				MessageBox.Show(@"Can't expand relationship type: " + Ex.Message, @"Unexpected error:");
			}
		}

		/// <summary>
		/// GetPackageInfo accepts the charts holder, whose tag holds the package; charts are
		/// requested by package name, not by id.
		/// </summary>
		private void ExpandPackageChartsHolder(TreeListNode pBaseNode)
		{
			try
			{
				PackageInfo pkgInfo = GetPackageInfo(pBaseNode);
				ObjectInfo[] objInfoArray;

				Service.DevelopmentPackageGetCharts(pkgInfo.Name, out objInfoArray);
				m_pTree.BeginUnboundLoad();

				foreach (var chart in objInfoArray)
				{
					CreatePackageChartNode(chart, pBaseNode);
				}

				m_pTree.EndUnboundLoad();
			}
			catch (ServiceErrorException Ex)
			{
				MessageBox.Show(@"Can't fill package chart list: " + Ex.ServiceResult["ErrorMessage"].ToString(),
					@"Server error:");
			}
			catch (Exception Ex)
			{
				MessageBox.Show(@"Can't fill package chart list: " + Ex.Message, @"Unexpected error:");
			}
		}

		#endregion


		/// <summary>
		/// Searches each root subtree in turn and removes the first match found, from its parent's
		/// children or from the root collection.
		/// </summary>
		private bool DeleteNodeByID(string id)
		{
			foreach (TreeListNode tNode in m_pTree.Nodes)
			{
				TreeListNode tListNode = FindNodeByID(tNode, id);
				if (tListNode != null)
				{
					if (tListNode.ParentNode != null)
					{
						m_pTree.BeginUnboundLoad();
						tListNode.ParentNode.Nodes.Remove(tListNode);
						m_pTree.EndUnboundLoad();
						return true;
					}
					m_pTree.Nodes.Remove(tListNode);
					return true;
				}
			}

			return false;
		}


		/// <summary>
		/// Called by the drag payload after a drop with the drop's action. On Move every node
		/// showing a dragged object type is found: matches under an object types holder of another
		/// package keep their place and get PackageId set to the target; all other matches are
		/// removed.
		/// </summary>
		private void DropFeedbackForDraggingObjectType(ItemType targetType, string targetId, DropItemAction action)
		{
			if (action == DropItemAction.Move)
			{
				var pNodeToDeleteArray = new ArrayList();
				var pObjTypesNotInFolder = new ArrayList();
				CTreeNodeVisitor.VisitTreeNodes(m_pTree, DropFeedbackForDraggingObjectType_CollectObjectTypeNodesNotInFolderVisitor, new object[] { m_aDragIds, targetId, pNodeToDeleteArray, pObjTypesNotInFolder });

				foreach (TreeListNode node in pNodeToDeleteArray)
				{
					m_pTree.Nodes.Remove(node);
				}


				foreach (TreeListNode node in pObjTypesNotInFolder)
				{
					var sInfo = GetObjTypeInfo(node);
					// The changed info is written back into the node's tag.
					sInfo.PackageId = targetId;
					((NodeData)node.Tag).Data = sInfo;
				}
			}
		}

		/// <summary>
		/// Same as the object type callback, for relationship type nodes under relationship types
		/// holders.
		/// </summary>
		private void DropFeedbackForDraggingRelType(ItemType targetType, string targetId, DropItemAction action)
		{
			if (action == DropItemAction.Move)
			{
				var pNodeToDeleteArray = new ArrayList();
				var pRelTypesNotInFolder = new ArrayList();
				CTreeNodeVisitor.VisitTreeNodes(m_pTree, DropFeedbackForDraggingRelType_CollectRelTypeNodesNotInFolderVisitor, new object[] { m_aDragIds, targetId, pNodeToDeleteArray, pRelTypesNotInFolder });

				foreach (TreeListNode node in pNodeToDeleteArray)
				{
					m_pTree.Nodes.Remove(node);
				}

				foreach (TreeListNode node in pRelTypesNotInFolder)
				{
					RelTypeInfo sInfo = GetRelTypeInfo(node);
					sInfo.PackageId = targetId;
					((NodeData)node.Tag).Data = sInfo;
				}
			}
		}

		/// <summary>
		/// Attribute type nodes that match the dragged ids and go into the delete list are removed;
		/// the other list is collected but not used here.
		/// </summary>
		private void DropFeedbackForDraggingAttrType(ItemType targetType, string targetId, DropItemAction action)
		{
			if (action == DropItemAction.Move)
			{
				var pNodeToDeleteArray = new ArrayList();
				var pAttrTypesNotInFolder = new ArrayList();
				CTreeNodeVisitor.VisitTreeNodes(m_pTree, DropFeedbackForDraggingAttrType_CollectAttrTypeNodesNotInFolderVisitor, new object[] { m_aDragIds, targetId, pNodeToDeleteArray, pAttrTypesNotInFolder });

				foreach (TreeListNode node in pNodeToDeleteArray)
				{
					m_pTree.Nodes.Remove(node);
				}

			}

		}

		/// <summary>
		/// Visitor for every node. pData holds, by index, the dragged ids, the target package id,
		/// the list of nodes to delete and the list of nodes to keep. A node matches when it is an
		/// object type whose id is among the dragged ids, and its parent's type and id decide which
		/// list it joins.
		/// </summary>
		private void DropFeedbackForDraggingObjectType_CollectObjectTypeNodesNotInFolderVisitor(TreeListNode pNode, object pData)
		{
			string[] aDragIds = (string[])((object[])pData)[0];
			string strFolderId = (string)((object[])pData)[1];
			var pNodeToDeleteArray = (ArrayList)((object[])pData)[2];
			var pObjTypesNotInFolder = (ArrayList)((object[])pData)[3];

			NodeType parentType = GetNodeType(pNode);
			string strId = GetNodeId(pNode);
			NodeType parentParentType = GetNodeType(pNode.ParentNode);
			string strParentId = GetNodeId(pNode.ParentNode);

			foreach (string strDragId in aDragIds)
			{
				if (parentType == NodeType.ObjectType && strId == strDragId)
				{
					if (parentParentType == NodeType.ObjectTypesHolder && strParentId != strFolderId)
					{
						pObjTypesNotInFolder.Add(pNode);
					}
					else
					{
						pNodeToDeleteArray.Add(pNode);
					}
				}
			}
		}

		private void DropFeedbackForDraggingRelType_CollectRelTypeNodesNotInFolderVisitor(TreeListNode pNode, object pData)
		{
			string[] aDragIds = (string[])((object[])pData)[0];
			string strFolderId = (string)((object[])pData)[1];
			var pNodeToDeleteArray = (ArrayList)((object[])pData)[2];
			var pRelTypesNotInFolder = (ArrayList)((object[])pData)[3];

			NodeType parentType = GetNodeType(pNode);
			string strId = GetNodeId(pNode);
			NodeType parentParentType = GetNodeType(pNode.ParentNode);
			string strParentId = GetNodeId(pNode.ParentNode);
			foreach (string strDragId in aDragIds)
			{
				if (parentType == NodeType.RelationshipTypeTop && strId == strDragId)
				{
					if (parentParentType == NodeType.RelationshipTypesHolder && strParentId != strFolderId)
					{
						pRelTypesNotInFolder.Add(pNode);
					}
					else
					{
						pNodeToDeleteArray.Add(pNode);
					}
				}
			}
		}

		private void DropFeedbackForDraggingAttrType_CollectAttrTypeNodesNotInFolderVisitor(TreeListNode pNode, object pData)
		{
			string[] aDragIds = (string[])((object[])pData)[0];
			string strFolderId = (string)((object[])pData)[1];
			var pNodeToDeleteArray = (ArrayList)((object[])pData)[2];
			var pAttrTypesNotInFolder = (ArrayList)((object[])pData)[3];

			NodeType parentType = GetNodeType(pNode);
			string strId = GetNodeId(pNode);
			NodeType parentParentType = GetNodeType(pNode.ParentNode);
			string strParentId = GetNodeId(pNode.ParentNode);
			foreach (string strDragId in aDragIds)
			{
				if (parentType == NodeType.AttributeType && strId == strDragId)
				{
					if (parentParentType == NodeType.AttributeTypesHolder && strParentId != strFolderId)
					{
						pAttrTypesNotInFolder.Add(pNode);
					}
					else
					{
						pNodeToDeleteArray.Add(pNode);
					}
				}
			}
		}

		/// <summary>
		/// Depth-first search by item id from pBaseNode; when several descendants match, the later
		/// one in child order wins.
		/// </summary>
		private TreeListNode FindNodeByID(TreeListNode pBaseNode, string id)
		{
			TreeListNode pTreeNode = null;
			if (GetNodeId(pBaseNode) == id)
			{
				pTreeNode = pBaseNode;
			}
			else
			{
				foreach (TreeListNode pNode in pBaseNode.Nodes)
				{
					TreeListNode pListNode = FindNodeByID(pNode, id);
					if (pListNode != null)
					{
						pTreeNode = pListNode;
					}
				}
			}
			return pTreeNode;
		}

		/// <summary>
		/// The root packages are loaded on Load rather than in the constructor, after the style is
		/// applied.
		/// </summary>
		private void ModelBrowserControl_Load(object sender, EventArgs e)
		{
			this.ApplyStyle();
			ExpandRoot();
		}

		#region Helper Methods
		/// <summary>
		/// Returns the item id stored in the tag, null for a null node and an empty string for node
		/// types without an id. Holder nodes carry a PackageInfo and reach the last branch, so for
		/// example an object types holder yields its package's id, which the Expand*Holder methods
		/// pass to the service.
		/// </summary>
		private string GetNodeId(TreeListNode pNode)
		{
			if (pNode == null) { return null; }

			var strID = string.Empty;
			var pNodeData = (NodeData)pNode.Tag;

			if (pNodeData.NodeType == NodeType.Package)
			{
				strID = ((PackageInfo)pNodeData.Data).Id;
			}
			else if (pNodeData.NodeType == NodeType.ObjectType)
			{
				strID = ((ObjectTypeInfo)pNodeData.Data).Id;
			}
			else if (pNodeData.NodeType == NodeType.RelationshipTypeTop
				|| pNodeData.NodeType == NodeType.RelationshipTypeAllFrom
				|| pNodeData.NodeType == NodeType.RelationshipTypeAllTo)
			{
				strID = ((RelTypeInfo)pNodeData.Data).Id;
			}
			else if (pNodeData.NodeType == NodeType.AttributeType)
			{
				strID = ((AttrTypeInfo)pNodeData.Data).Id;
			}
			else if (pNodeData.NodeType == NodeType.PackageChart)
			{
				strID = ((ObjectInfo)pNodeData.Data).Id;
			}
			else if (pNodeData.NodeType == NodeType.AttributeDefinition)
			{
				strID = ((AttrDefInfo)pNodeData.Data).Id;
			}
			else if (pNodeData.NodeType == NodeType.RelationshipAttributeDefinition)
			{
				strID = ((RelAttrDefInfo)pNodeData.Data).Id;
			}
			else if (pNodeData.NodeType == NodeType.PackageChart)
			{
				strID = ((ObjectInfo)pNodeData.Data).Id;
			}
			else if (pNodeData.NodeType == NodeType.Annotation)
			{
				strID = ((AnnotationInfo)pNodeData.Data).Id;
			}
			else if (pNodeData.Data is PackageInfo)
			{
				strID = ((PackageInfo)pNodeData.Data).Id;
			}

			return strID;
		}

		/// <summary>
		/// Returns an empty PackageInfo for a null node or a node that is neither a package nor a
		/// charts holder, so callers get empty fields instead of an exception.
		/// </summary>
		private PackageInfo GetPackageInfo(TreeListNode pNode)
		{
			var pNodeInfo = new PackageInfo();

			if (pNode == null) { return pNodeInfo; }

			var pNodeData = (NodeData)pNode.Tag;
			if (pNodeData.NodeType == NodeType.Package || pNodeData.NodeType == NodeType.PackageChartsHolder)
			{
				pNodeInfo = (PackageInfo)pNodeData.Data;
			}
			return pNodeInfo;
		}

		/// <summary>
		/// Returns an empty ObjectTypeInfo for a null node or any node that is not an object type.
		/// </summary>
		private ObjectTypeInfo GetObjTypeInfo(TreeListNode pNode)
		{
			var pNodeInfo = new ObjectTypeInfo();

			if (pNode == null) { return pNodeInfo; }

			var pNodeData = (NodeData)pNode.Tag;
			if (pNodeData.NodeType == NodeType.ObjectType)
			{
				pNodeInfo = (ObjectTypeInfo)pNodeData.Data;
			}
			return pNodeInfo;
		}

		/// <summary>
		/// Unlike the other getters it casts the tag data without checking the node type, so it
		/// serves relationship type nodes and their To and From direction nodes, and throws
		/// InvalidCastException for a node whose data is not a RelTypeInfo.
		/// </summary>
		private RelTypeInfo GetRelTypeInfo(TreeListNode pNode)
		{
			var pNodeInfo = new RelTypeInfo();

			if (pNode == null) { return pNodeInfo; }

			pNodeInfo = (RelTypeInfo)((NodeData)pNode.Tag).Data;
			return pNodeInfo;
		}

		private AttrTypeInfo GetAttrTypeInfo(TreeListNode pNode)
		{
			var pNodeInfo = new AttrTypeInfo();

			if (pNode == null) { return pNodeInfo; }

			var pNodeData = (NodeData)pNode.Tag;
			if (pNodeData.NodeType == NodeType.AttributeType)
			{
				pNodeInfo = (AttrTypeInfo)pNodeData.Data;
			}
			return pNodeInfo;
		}

		private AnnotationInfo GetAnnotationInfo(TreeListNode pNode)
		{
			var pNodeInfo = new AnnotationInfo();

			if (pNode == null) { return pNodeInfo; }

			var pNodeData = (NodeData)pNode.Tag;
			if (pNodeData.NodeType == NodeType.Annotation)
			{
				pNodeInfo = (AnnotationInfo)pNodeData.Data;
			}
			return pNodeInfo;
		}

		/// <summary>
		/// The enum value is the tag data string itself; null for a null node or any other node
		/// type.
		/// </summary>
		private string GetAttrTypeEnumValue(TreeListNode pNode)
		{
			var enumValue = (string)null;

			if (pNode == null) { return enumValue; }

			var pNodeData = (NodeData)pNode.Tag;
			if (pNodeData.NodeType == NodeType.AttributeTypeEnum)
			{
				enumValue = (string)pNodeData.Data;
			}
			return enumValue;
		}

		private AttrDefInfo GetAttrDefInfo(TreeListNode pNode)
		{
			var pNodeInfo = new AttrDefInfo();

			if (pNode == null) { return pNodeInfo; }

			var pNodeData = (NodeData)pNode.Tag;
			if (pNodeData.NodeType == NodeType.AttributeDefinition)
			{
				pNodeInfo = (AttrDefInfo)pNodeData.Data;
			}
			return pNodeInfo;
		}

		private RelAttrDefInfo GetRelAttrDefInfo(TreeListNode pNode)
		{
			var pNodeInfo = new RelAttrDefInfo();

			if (pNode == null) { return pNodeInfo; }

			var pNodeData = (NodeData)pNode.Tag;
			if (pNodeData.NodeType == NodeType.RelationshipAttributeDefinition)
			{
				pNodeInfo = (RelAttrDefInfo)pNodeData.Data;
			}
			return pNodeInfo;
		}

		private ObjectInfo GetPackageChartInfo(TreeListNode pNode)
		{
			var pNodeInfo = new ObjectInfo();

			if (pNode == null) { return pNodeInfo; }

			var pNodeData = (NodeData)pNode.Tag;
			if (pNodeData.NodeType == NodeType.PackageChart)
			{
				pNodeInfo = (ObjectInfo)pNodeData.Data;
			}
			return pNodeInfo;
		}

		/// <summary>
		/// A null node gives NodeType.None, which matches no case in the dispatching switches.
		/// </summary>
		private NodeType GetNodeType(TreeListNode pNode)
		{
			if (pNode != null)
			{
				return ((NodeData)pNode.Tag).NodeType;
			}
			return NodeType.None;
		}

		/// <summary>
		/// The lazy-load test. A node counts as not loaded only when it is collapsed, flagged
		/// HasChildren and has no child nodes. A new package node (collapsed, HasChildren, 0
		/// children) gives false; after ExpandPackage added its holders it gives true, and a leaf
		/// gives true. A null node throws.
		/// </summary>
		private bool IsNodeExpanded(TreeListNode pNode)
		{
			var bNodeIsExpanded = true;

			if (!pNode.Expanded && pNode.HasChildren && pNode.Nodes.Count == 0)
				bNodeIsExpanded = false;

			return bNodeIsExpanded;
		}
		#endregion


		#region Create Node
		/// <summary>
		/// Package nodes are roots and start flagged HasChildren with no children, which marks them
		/// not loaded until opened.
		/// </summary>
		private TreeListNode CreatePackageNode(PackageInfo sInfo)
		{
			m_pTree.BeginUnboundLoad();
			TreeListNode pPkgNode = m_pTree.AppendNode(xObj(sInfo.DisplayName, sInfo.Name, sInfo.Description), null);
			pPkgNode.HasChildren = true;
			pPkgNode.ImageIndex = GetImageIndex("System-Package", false);
			pPkgNode.SelectImageIndex = GetImageIndex("System-Package", false);
			pPkgNode.Tag = new NodeData(sInfo, NodeType.Package);
			m_pTree.EndUnboundLoad();

			return pPkgNode;
		}
		
		/// <summary>
		/// Picks the chart image from the chart object's type name; organization charts use the
		/// package chart image and other objects the generic object image. The node has no children
		/// and is appended without its own BeginUnboundLoad; ExpandPackageChartsHolder wraps the
		/// loop.
		/// </summary>
		private TreeListNode CreatePackageChartNode(ObjectInfo sInfo, TreeListNode pBaseNode)
		{
			TreeListNode pPkgNode = m_pTree.AppendNode(xObj(sInfo.Name, sInfo.Name, sInfo.Description), pBaseNode);
			if (sInfo.ObjTypeName == Service.ModelChart)
			{
				pPkgNode.ImageIndex = GetImageIndex("System-ModelChart", false);
				pPkgNode.SelectImageIndex = GetImageIndex("System-ModelChart", false);
			}
			else if (sInfo.ObjTypeName == Service.DataChart)
			{
				pPkgNode.ImageIndex = GetImageIndex("System-DataChart", false);
				pPkgNode.SelectImageIndex = GetImageIndex("System-DataChart", false);
			}
			else if (sInfo.ObjTypeName == Service.PackageChart)
			{
				pPkgNode.ImageIndex = GetImageIndex("System-PackageChart", false);
				pPkgNode.SelectImageIndex = GetImageIndex("System-PackageChart", false);
			}
			else if (sInfo.ObjTypeName == Service.OrganizationChart)
			{
				pPkgNode.ImageIndex = GetImageIndex("System-PackageChart", false);
				pPkgNode.SelectImageIndex = GetImageIndex("System-PackageChart", false);
			}
			else
			{
				pPkgNode.ImageIndex = GetImageIndex("System-Object", false);
				pPkgNode.SelectImageIndex = GetImageIndex("System-Object", false);
			}

			pPkgNode.HasChildren = false;
			pPkgNode.Tag = new NodeData(sInfo, NodeType.PackageChart);
			return pPkgNode;
		}		

		/// <summary>
		/// The image comes from GetImageIndex with the type's name, so object types named like the
		/// service's built-in chart or document types get their own image.
		/// </summary>
		private TreeListNode CreateObjectTypeNode(ObjectTypeInfo sInfo, TreeListNode pBaseNode)
		{
			m_pTree.BeginUnboundLoad();

			TreeListNode pTypeNode = m_pTree.AppendNode(xObj(sInfo.DisplayName, sInfo.Name, sInfo.Description), pBaseNode);
			pTypeNode.ImageIndex = GetImageIndex(sInfo.Name, true);
			pTypeNode.SelectImageIndex = pTypeNode.ImageIndex;
			pTypeNode.HasChildren = true;
			pTypeNode.Tag = new NodeData(sInfo, NodeType.ObjectType);

			m_pTree.EndUnboundLoad();

			return pTypeNode;
		}

		private TreeListNode CreateAnnotationNode(AnnotationInfo sInfo, TreeListNode pBaseNode)
		{
			m_pTree.BeginUnboundLoad();

			TreeListNode pTypeNode = m_pTree.AppendNode(xObj(sInfo.Name, sInfo.ObjTypeName, sInfo.Description), pBaseNode);
			pTypeNode.ImageIndex = GetImageIndex("System-Object", false);
			pTypeNode.SelectImageIndex = pTypeNode.ImageIndex;
			pTypeNode.HasChildren = false;
			pTypeNode.Tag = new NodeData(sInfo, NodeType.Annotation);
			// The first column is replaced after the tag is set, because GetItemName reads the tag
			// to build "ObjTypeDisplayName:Name".
			pTypeNode[0] = GetItemName(pTypeNode);
			m_pTree.EndUnboundLoad();

			return pTypeNode;
		}

		/// <summary>
		/// Appends up to five holders, object types, relationship types, attribute types,
		/// annotations and charts, each tagged with the package info and flagged HasChildren so it
		/// loads when opened. Holders in m_aExcludedNodeTypes are skipped. Returns the last holder
		/// created, or null when all are excluded.
		/// </summary>
		private TreeListNode CreateHolderNodes(PackageInfo sPackInfo, TreeListNode pBaseNode)
		{
			m_pTree.BeginUnboundLoad();
			TreeListNode pTypeNode = null;
			if (!m_aExcludedNodeTypes.Contains(NodeType.ObjectTypesHolder))
			{
				pTypeNode = m_pTree.AppendNode(xObj(L10n("General.ObjectTypes"), string.Empty, string.Empty), pBaseNode);
				pTypeNode.ImageIndex = GetImageIndex("System-ObjectType", false);
				pTypeNode.SelectImageIndex = GetImageIndex("System-ObjectType", false);
				pTypeNode.HasChildren = true;
				pTypeNode.Tag = new NodeData(sPackInfo, NodeType.ObjectTypesHolder);
			}

			if (!m_aExcludedNodeTypes.Contains(NodeType.RelationshipTypesHolder))
			{
			pTypeNode = m_pTree.AppendNode(xObj(L10n("General.RelationshipTypes"), string.Empty, string.Empty), pBaseNode);
			pTypeNode.ImageIndex = GetImageIndex("System-RelationshipType", false);
			pTypeNode.SelectImageIndex = GetImageIndex("System-RelationshipType", false);
			pTypeNode.HasChildren = true;
			pTypeNode.Tag = new NodeData(sPackInfo, NodeType.RelationshipTypesHolder);
			}
			if (!m_aExcludedNodeTypes.Contains(NodeType.AttributeTypesHolder))
			{
			pTypeNode = m_pTree.AppendNode(xObj(L10n("General.AttributeTypes"), string.Empty, string.Empty), pBaseNode);
			pTypeNode.ImageIndex = GetImageIndex("System-AttributeType", false);
			pTypeNode.SelectImageIndex = GetImageIndex("System-AttributeType", false);
			pTypeNode.HasChildren = true;
			pTypeNode.Tag = new NodeData(sPackInfo, NodeType.AttributeTypesHolder);
			}

			if (!m_aExcludedNodeTypes.Contains(NodeType.PackageAnnotationObjectsHolder))
			{
				pTypeNode = m_pTree.AppendNode(xObj(L10n("ItemDetails.PackageAnnotationObjects"), string.Empty, string.Empty), pBaseNode);
				pTypeNode.ImageIndex = GetImageIndex("System-Annotation", false);
				pTypeNode.SelectImageIndex = GetImageIndex("System-Annotation", false);
				pTypeNode.HasChildren = true;
				pTypeNode.Tag = new NodeData(sPackInfo, NodeType.PackageAnnotationObjectsHolder);
			}

			if (!m_aExcludedNodeTypes.Contains(NodeType.PackageChartsHolder))
			{
			pTypeNode = m_pTree.AppendNode(xObj(L10n("General.Charts"), string.Empty, string.Empty), pBaseNode);
			pTypeNode.ImageIndex = GetImageIndex("System-Chart", false);
			pTypeNode.SelectImageIndex = GetImageIndex("System-Chart", false);
			pTypeNode.HasChildren = true;
			pTypeNode.Tag = new NodeData(sPackInfo, NodeType.PackageChartsHolder);
			}
			m_pTree.EndUnboundLoad();
			return pTypeNode;
		}

		/// <summary>
		/// Appends only under an attribute types holder; any other or null parent gives null and no
		/// node. Only enum attribute types are flagged HasChildren, so only they can be opened to
		/// list their values. Any exception is shown and returns null.
		/// </summary>
		private TreeListNode CreateAttributeTypeNode(AttrTypeInfo sInfo, TreeListNode pBaseNode)
		{
			TreeListNode pNewNode;
			try
			{
				if (pBaseNode != null && ((NodeData)pBaseNode.Tag).NodeType == NodeType.AttributeTypesHolder)
				{
					m_pTree.BeginUnboundLoad();
					object obj = xObj(sInfo.DisplayName, sInfo.Name, sInfo.Description, sInfo.ValueType.ToString(), sInfo.Uom, sInfo.RangeSpec);
					pNewNode = m_pTree.AppendNode(obj, pBaseNode);

					pNewNode.ImageIndex = CImageHelper.GetIndex("System-AttributeType");
					pNewNode.SelectImageIndex = CImageHelper.GetIndex("System-AttributeType");

					if (sInfo.ValueType == AttrValueType.Enum)
					{
						pNewNode.HasChildren = true;
					}
					else
					{
						pNewNode.HasChildren = false;
					}

					var nodeData = new NodeData(sInfo, NodeType.AttributeType);
					pNewNode.Tag = nodeData;
					m_pTree.EndUnboundLoad();
				}
				else
				{
					pNewNode = null;
				}
				return pNewNode;
			}
			catch (Exception exception)
			{
				MessageBox.Show(exception.Message);
				return null;
			}
		}

		/// <summary>
		/// The value type column stays empty for attribute definitions; units and range
		/// specification are shown from the attribute type. Only an attribute definition holder is
		/// accepted as parent.
		/// </summary>
		private TreeListNode CreateAttrDefNode(AttrDefInfo sInfo, TreeListNode pBaseNode)
		{
			TreeListNode pTypeNode;
			try
			{
				if (pBaseNode != null && ((NodeData)pBaseNode.Tag).NodeType == NodeType.AttributeDefinitionHolder)
				{
					m_pTree.BeginUnboundLoad();

					object objAttributeDef = xObj(sInfo.DisplayName, sInfo.Name, sInfo.Description, string.Empty, sInfo.AttrTypeUom, sInfo.AttrTypeRangeSpec);

					pTypeNode = m_pTree.AppendNode(objAttributeDef, pBaseNode);
					pTypeNode.ImageIndex = CImageHelper.GetIndex("System-AttributeDefinition");
					pTypeNode.SelectImageIndex = CImageHelper.GetIndex("System-AttributeDefinition");
					pTypeNode.HasChildren = false;
					pTypeNode.Tag = new NodeData(sInfo, NodeType.AttributeDefinition);
					m_pTree.EndUnboundLoad();
				}
				else
				{
					pTypeNode = null;
				}
				return pTypeNode;
			}
			catch (Exception exception)
			{
				MessageBox.Show(exception.Message);
				return null;
			}
		}

		/// <summary>
		/// Same as the overload above for relationship attribute definitions, tagged as
		/// RelationshipAttributeDefinition.
		/// </summary>
		private TreeListNode CreateAttrDefNode(RelAttrDefInfo sInfo, TreeListNode pBaseNode)
		{
			TreeListNode pTypeNode;
			try
			{
				if (pBaseNode != null && ((NodeData)pBaseNode.Tag).NodeType == NodeType.AttributeDefinitionHolder)
				{
					m_pTree.BeginUnboundLoad();

					object objAttributeDef = xObj(sInfo.DisplayName, sInfo.Name, sInfo.Description, string.Empty, sInfo.AttrTypeUom, sInfo.AttrTypeRangeSpec);

					pTypeNode = m_pTree.AppendNode(objAttributeDef, pBaseNode);
					pTypeNode.ImageIndex = CImageHelper.GetIndex("System-AttributeDefinition");
					pTypeNode.SelectImageIndex = CImageHelper.GetIndex("System-AttributeDefinition");
					pTypeNode.HasChildren = false;
					pTypeNode.Tag = new NodeData(sInfo, NodeType.RelationshipAttributeDefinition);
					m_pTree.EndUnboundLoad();
				}
				else
				{
					pTypeNode = null;
				}
				return pTypeNode;
			}
			catch (Exception exception)
			{
				MessageBox.Show(exception.Message);
				return null;
			}
		}

		/// <summary>
		/// Cardinalities are stored as Cardinality values and shown as drop-down display text. The
		/// node is flagged HasChildren so opening it runs ExpandRelTypeTop; callers decide whether
		/// to wrap it in an unbound load.
		/// </summary>
		private TreeListNode CreateRelTypeNode(RelTypeInfo sRelTypeInfo, TreeListNode pBaseNode) {
			TreeListNode pRelTypeNode = m_pTree.AppendNode(
				xObj(sRelTypeInfo.DisplayName, sRelTypeInfo.Name, sRelTypeInfo.Description,
				MapCardinality.GetDisplayValueFromCardinality(sRelTypeInfo.CardinalityFrom),
				sRelTypeInfo.RoleDescrFrom,
				MapCardinality.GetDisplayValueFromCardinality(sRelTypeInfo.CardinalityTo),
				sRelTypeInfo.RoleDescrTo),
				pBaseNode);

			pRelTypeNode.HasChildren = true;
			pRelTypeNode.ImageIndex = GetImageIndex("System-RelationshipType", false);
			pRelTypeNode.SelectImageIndex = GetImageIndex("System-RelationshipType", false);
			pRelTypeNode.Tag = new NodeData(sRelTypeInfo, NodeType.RelationshipTypeTop);
			return pRelTypeNode;
		}


		/// <summary>
		/// Both direction nodes carry the same RelTypeInfo and are flagged HasChildren, so they
		/// load their object types through ExpandToRelTypes and ExpandFromRelTypes when opened.
		/// </summary>
		private void CreateTopRelTypeDirectionsNodes(RelTypeInfo sRelTypeInfo, TreeListNode pBaseNode)
		{
			m_pTree.BeginUnboundLoad();
			TreeListNode toRelTypeDirectionNode = m_pTree.AppendNode(xObj(L10n("General.To") + " " + L10n("General.ObjectType"), string.Empty, string.Empty), pBaseNode);
			toRelTypeDirectionNode.HasChildren = true;
			toRelTypeDirectionNode.ImageIndex = GetImageIndex("System-ArrowRight", false);
			toRelTypeDirectionNode.SelectImageIndex = GetImageIndex("System-ArrowRight", false);
			toRelTypeDirectionNode.Tag = new NodeData(sRelTypeInfo, NodeType.RelationshipTypeAllTo);

			TreeListNode pFromRelTypeDirectionNode = m_pTree.AppendNode(xObj(L10n("General.From") + " " + L10n("General.ObjectType"), string.Empty, string.Empty), pBaseNode);
			pFromRelTypeDirectionNode.HasChildren = true;
			pFromRelTypeDirectionNode.ImageIndex = GetImageIndex("System-ArrowLeft", false);
			pFromRelTypeDirectionNode.SelectImageIndex = GetImageIndex("System-ArrowLeft", false);
			pFromRelTypeDirectionNode.Tag = new NodeData(sRelTypeInfo, NodeType.RelationshipTypeAllFrom);
			m_pTree.EndUnboundLoad();
		}

		/// <summary>
		/// The tag data is the owning object type's id string, not an info record. The holder is
		/// not flagged HasChildren; ExpandObjType fills it right after creating it.
		/// </summary>
		private TreeListNode CreateRelDirectionNode(RaltaDor.IceNet.Client.Studio.WebProxy.Direction relDir, TreeListNode pBaseNode)
		{
			TreeListNode pRelTypeNode = null;
			if (relDir == RaltaDor.IceNet.Client.Studio.WebProxy.Direction.To)
			{
				pRelTypeNode = m_pTree.AppendNode(xObj(L10n("General.To"), string.Empty, string.Empty), pBaseNode);
				pRelTypeNode.ImageIndex = GetImageIndex("System-ArrowRight", false);
				pRelTypeNode.SelectImageIndex = GetImageIndex("System-ArrowRight", false);
				pRelTypeNode.Tag = new NodeData(GetNodeId(pBaseNode), NodeType.ModelBrowser_ToRelTypes);
			}
			else
			{
				pRelTypeNode = m_pTree.AppendNode(xObj(L10n("General.From"), string.Empty, string.Empty), pBaseNode);
				pRelTypeNode.ImageIndex = GetImageIndex("System-ArrowLeft", false);
				pRelTypeNode.SelectImageIndex = GetImageIndex("System-ArrowLeft", false);
				pRelTypeNode.Tag = new NodeData(GetNodeId(pBaseNode), NodeType.ModelBrowser_FromRelTypes);
			}
			return pRelTypeNode;
		}
		#endregion

		#region Details View

		private TreeListNode ToolStripMenuItemGetNode(object pToolStripMenuItem)
		{
			return (pToolStripMenuItem as ToolStripMenuItem).Tag as TreeListNode;
		}


		/// <summary>
		/// Opens a new item details control for the id and item type as a document in the main
		/// form.
		/// </summary>
		private void DisplayItemDetails(string id, ItemType pItemType)
		{
			var pControl = new ItemDetailsControl(Service, MainForm, typeof(ItemDetailsControl).Name, id, pItemType, id);
			MainForm.DisplayControl(pControl, DisplayStyle.Document);
		}

		/// <summary>
		/// Two modes. When ObjectTypeSelected has subscribers the control acts as a picker: only
		/// object type nodes raise the event and no details are opened. Otherwise the details of
		/// the node's item kind open, and holders, enum values and unlisted node types do nothing.
		/// </summary>
		private void ShowDetails(TreeListNode pNode)
		{
			var eNodeType = GetNodeType(pNode);
			if (ObjectTypeSelected == null)
			{
				if (eNodeType == NodeType.AttributeTypeEnum)
				{
					return;
				}
				if (eNodeType == NodeType.AttributeDefinitionHolder)
				{
					return;
				}
				if (eNodeType == NodeType.AttributeDefinition)
				{
					DisplayItemDetails(GetNodeId(pNode), ItemType.ATTRIBUTEDEFINITION);
					return;
				}
				if (eNodeType == NodeType.RelationshipAttributeDefinition)
				{
					DisplayItemDetails(GetNodeId(pNode), ItemType.RELATIONSHIPATTRIBUTEDEFINITION);
					return;
				}
				if (eNodeType == NodeType.ObjectType)
				{
					DisplayItemDetails(GetNodeId(pNode), ItemType.OBJECTTYPE);
					return;
				}
				if (eNodeType == NodeType.RelationshipTypeTop)
				{
					DisplayItemDetails(GetNodeId(pNode), ItemType.RELATIONTYPE);
					return;
				}
				if (eNodeType == NodeType.Package)
				{
					DisplayItemDetails(GetNodeId(pNode), ItemType.PACKAGE);
					return;
				}
				if (eNodeType == NodeType.AttributeType)
				{
					DisplayItemDetails(GetNodeId(pNode), ItemType.ATTRIBUTETYPE);
					return;
				}
				if (eNodeType == NodeType.Annotation)
				{
					DisplayItemDetails(GetNodeId(pNode), ItemType.INSTANCEOBJECT);
					return;
				}
			}
			else if (eNodeType == NodeType.ObjectType)
			{
				ObjectTypeSelected(this, new ObjectTypeEventArgs(GetNodeId(pNode)));
			}
		}
		#endregion

		/// <summary>
		/// A right click opens the context menu of the node: the create commands of its kind, show
		/// details, delete and refresh, and the items the shell adds for its item kind. On empty
		/// space it offers a new package and refreshing all.
		/// </summary>
		private void Tree_NodeMouseUp(object sender, TreeNodeEventArgs e)
		{
			if (e.Button != MouseButtons.Right || !ContextMenusAllowed)
				return;

			var pMenu = new ContextMenuStrip { ImageList = CImageHelper.ImageList };
			if (e.Node == null)
			{
				AddMenuItem(pMenu, "ContextMenu.Package", "System-PackageNew", null, CxtMenu_CreatePackage);
				AddMenuItem(pMenu, "ContextMenu.RefreshAll", "System-Refresh", null, RefreshAll_Click);
			}
			else
			{
				// Focusing the node makes toolbar commands act on the right-clicked node.
				m_pTree.FocusedNode = e.Node;
				switch (GetNodeType(e.Node))
				{
					case NodeType.Package:
					case NodeType.ObjectTypesHolder:
						AddMenuItem(pMenu, "ContextMenu.CreateObjectType", "System-ObjectTypeNew", e.Node, CxtMenu_CreateObjectType);
						break;
					case NodeType.ObjectType:
						AddMenuItem(pMenu, "ContextMenu.CreateObjectType", "System-ObjectTypeNew", e.Node, CxtMenu_CreateSubType);
						AddMenuItem(pMenu, "ContextMenu.AttributeDefinitionAdd", "System-AttributeDefinition", e.Node, CxtMenu_CreateAttrDef);
						break;
					case NodeType.RelationshipTypesHolder:
						AddMenuItem(pMenu, "ContextMenu.Item", "System-RelationshipType", e.Node, CxtMenu_CreateRelType);
						break;
					case NodeType.AttributeTypesHolder:
						AddMenuItem(pMenu, "ContextMenu.Item", "System-AttributeTypeNew", e.Node, CxtMenu_CreateAttrType);
						break;
					case NodeType.AttributeType:
						AddMenuItem(pMenu, "ContextMenu.Item", "System-Enum", e.Node, CxtMenu_CreateEnum);
						break;
					case NodeType.AttributeDefinition:
						AddMenuItem(pMenu, "ContextMenu.AttributeDefinitionChangeAttributeType", "System-AttributeType", e.Node, CxtMenu_AttributeDefinitionTypeChanged);
						break;
				}
				// The separator is added only when node-specific create items were added above.
				if (pMenu.Items.Count > 0)
					pMenu.Items.Add(new ToolStripSeparator());
				AddMenuItem(pMenu, "ContextMenu.ShowDetails", "System-Edit", e.Node, CxtMenu_ShowDetails);
				AddMenuItem(pMenu, "ContextMenu.Delete", "System-Delete", e.Node, CxtMenu_DeleteItem);
				// The lambda captures the right-clicked node, so this item refreshes that node
				// even if focus changes before it is clicked.
				AddMenuItem(pMenu, "ContextMenu.RefreshNode", "System-Refresh", e.Node, (s, a) => RefreshNode(e.Node));

				if (MenuRequested != null)
				{
					var args = new MenuRequestEventArgs(NodeItemTypeConverter.NodeTypeGetItemType(GetNodeType(e.Node)), GetNodeId(e.Node));
					MenuRequested(this, args);
					if (args.ToolStripMenuItems != null && args.ToolStripMenuItems.Length > 0)
					{
						pMenu.Items.Add(new ToolStripSeparator());
						pMenu.Items.AddRange(args.ToolStripMenuItems);
					}
				}
			}
			pMenu.Show(m_pTree, e.X, e.Y);
		}

		/// <summary>
		/// The node is stored in the item's Tag so click handlers can read it back from the sender.
		/// </summary>
		private static void AddMenuItem(ContextMenuStrip pMenu, string textId, string imageId, TreeListNode pNode, EventHandler dClick)
		{
			var pItem = new ToolStripMenuItem(L10n(textId)) { ImageIndex = CImageHelper.GetIndex(imageId), Tag = pNode };
			pItem.Click += dClick;
			pMenu.Items.Add(pItem);
		}

		/// <summary>
		/// The focused node decides which tool bar commands apply (see the m_tbbtn handlers).
		/// </summary>
		private void Tree_AfterFocusNode(object sender, NodeEventArgs e)
		{
			bool hasNode = e.Node != null;
			m_tbbtnDestroy.Enabled = hasNode;
			m_tbbtnViewDetails.Enabled = hasNode;
		}

		/// <summary>
		/// Only the names, texts and properties of model items are edited in place; holders, the
		/// root and annotations are not.
		/// </summary>
		private void Tree_ShowingEditor(object sender, System.ComponentModel.CancelEventArgs e)
		{
			if (m_pTree.FocusedNode == null)
			{
				e.Cancel = true;
				return;
			}
			// The check is by node type, not by column: on an allowed row every column can open an
			// editor, and Tree_CellValueChanged ignores columns it has no branch for.
			switch (GetNodeType(m_pTree.FocusedNode))
			{
				case NodeType.Package:
				case NodeType.ObjectType:
				case NodeType.RelationshipTypeTop:
				case NodeType.AttributeType:
				case NodeType.AttributeTypeEnum:
				case NodeType.AttributeDefinition:
				case NodeType.RelationshipAttributeDefinition:
				case NodeType.PackageChart:
					e.Cancel = false;
					break;
				default:
					e.Cancel = true;
					break;
			}
		}

		/// <summary>
		/// Sends the full attribute type built from the given fields; the value type text is parsed
		/// as an AttrValueType first. Returns true whenever no exception is thrown; any exception,
		/// including a failed parse, is shown and returns false.
		/// </summary>
		private bool UserActionUpdateAttrTypeLabel(string id, string name, string displayName, string description, string valueType, string uom, string rangeSpec)
		{
			try
			{
				var updatedAttrType = new AttrTypeInfo();
				updatedAttrType.Id = id;
				updatedAttrType.Name = name;
				updatedAttrType.DisplayName = displayName;
				updatedAttrType.Description = description;
				updatedAttrType.ValueType = (AttrValueType)Enum.Parse(typeof(AttrValueType), valueType);
				updatedAttrType.Uom = uom;
				updatedAttrType.RangeSpec = rangeSpec;

				Service.AttrTypeUpdate(updatedAttrType);
				return true;
			}
			catch (ServiceErrorException Ex)
			{
				MessageBox.Show(@"Can't update label: " + Ex.ServiceResult["ErrorMessage"].ToString());
			}
			catch (Exception Ex)
			{
				MessageBox.Show(@"Can't update label: " + Ex.Message, @"Unexpected error:");
			}
			return false;
		}

		private void Tree_DoubleClick(object sender, TreeNodeEventArgs e)
		{
			ShowDetails(e.Node);
		}

		/// <summary>
		/// Delete goes through CxtMenu_DeleteItem with the tree as sender, so the focused node or
		/// the multiple selection is deleted. Ctrl+A selects the root package nodes only, not their
		/// descendants.
		/// </summary>
		private void Tree_KeyDown(object sender, KeyEventArgs e)
		{
			switch (e.KeyCode)
			{
				case Keys.Delete:
					CxtMenu_DeleteItem(sender, e);
					break;

				case Keys.A:
					if (e.Control)// Ctrl+A
						SellectAllPackages();
					break;
			}
		}

		private void SellectAllPackages()
		{
			foreach (var node in m_pTree.Nodes)
			{
				((TreeListNode)node).Selected = true;
			}
		}

		/// <summary>
		/// Renames an enum value by removing the old value and adding the new one. Returns true
		/// when neither call throws.
		/// </summary>
		private bool UserActionEnumLabel(string attrTypeId, string oldEnumValue, string newEnumValue)
		{
			try
			{
				Service.AttrTypeRemoveEnumValue(attrTypeId, oldEnumValue);
				Service.AttrTypeAddEnumValue(attrTypeId, newEnumValue);
				return true;
			}
			catch (ServiceErrorException Ex)
			{
				MessageBox.Show(@"Can't update label: " + Ex.ServiceResult["ErrorMessage"].ToString());
			}
			catch (Exception Ex)
			{
				MessageBox.Show(@"Can't update label: " + Ex.Message, @"Unexpected error:");
			}
			return false;
		}

		/// <summary>
		/// Sends the full package built from the given fields; returns true when no exception is
		/// thrown, false after showing the error.
		/// </summary>
		private bool UserActionUpdatePackageLabel(string id, string name, string displayName, string description, string version)
		{
			try
			{
				var updatedPackage = new PackageInfo();
				updatedPackage.Id = id;
				updatedPackage.Name = name;
				updatedPackage.DisplayName = displayName;
				updatedPackage.Description = description;
				updatedPackage.Version = version;

				Service.PackageUpdate(updatedPackage);
				return true;
			}
			catch (ServiceErrorException Ex)
			{
				MessageBox.Show(@"Can't update label: " + Ex.ServiceResult["ErrorMessage"].ToString());
			}
			catch (Exception Ex)
			{
				MessageBox.Show(@"Can't update label: " + Ex.Message, @"Unexpected error:");
			}
			return false;
		}

		/// <summary>
		/// Sends the full label set of an object type's attribute definition and returns the
		/// service result; exceptions are shown and return false.
		/// </summary>
		private bool UserActionUpdateAttrDefLabel(string objTypeId, string id, string name, string displayname, string description, AttrStorageType storageType)
		{
			try
			{
				return Service.ObjTypeUpdateAttrDef(objTypeId, id, name, displayname, description, storageType);
			}
			catch (ServiceErrorException Ex)
			{
				MessageBox.Show(@"Can't update label: " + Ex.ServiceResult["ErrorMessage"].ToString());
			}
			catch (Exception Ex)
			{
				MessageBox.Show(@"Can't update label: " + Ex.Message, @"Unexpected error:");
			}
			return false;
		}

		private bool UserActionUpdateRelAttrDefLabel(string relTypeId, string id, string name, string displayname, string description, AttrStorageType storageType)
		{
			try
			{
				return Service.RelTypeUpdateAttrDef(relTypeId, id, name, displayname, description, storageType);
			}
			catch (ServiceErrorException Ex)
			{
				MessageBox.Show(@"Can't update label: " + Ex.ServiceResult["ErrorMessage"].ToString());
			}
			catch (Exception Ex)
			{
				MessageBox.Show(@"Can't update label: " + Ex.Message, @"Unexpected error:");
			}
			return false;
		}


		/// <summary>
		/// Sends the whole chart object and returns the service result; exceptions are shown and
		/// return false.
		/// </summary>
		private bool UserActionUpdatePackageChartLabel(ObjectInfo sChartObjectInfo)
		{
			try
			{
				return Service.ObjectUpdate(sChartObjectInfo);
			}
			catch (ServiceErrorException Ex)
			{
				MessageBox.Show(@"Can't update label: " + Ex.ServiceResult["ErrorMessage"].ToString());
			}
			catch (Exception Ex)
			{
				MessageBox.Show(@"Can't update label: " + Ex.Message, @"Unexpected error:");
			}
			return false;
		}
		/// <summary>
		/// Builds a complete RelTypeInfo from the given fields and returns the service result;
		/// exceptions are shown and return false.
		/// </summary>
		private bool UserActionUpdateRelLabel(string id, string name, string displayname, string description, Cardinality cardFrom, string descrFrom, Cardinality cardTo, string descrTo, bool isOrderedFrom, bool isOrderedTo, TreeListNode pNode)
		{
			try
			{
				var updatedRelType = new RelTypeInfo();
				updatedRelType.Id = id;
				updatedRelType.Name = name;
				updatedRelType.DisplayName = displayname;
				updatedRelType.Description = description;
				updatedRelType.CardinalityFrom = cardFrom;
				updatedRelType.CardinalityTo = cardTo;
				updatedRelType.RoleDescrFrom = descrFrom;
				updatedRelType.RoleDescrTo = descrTo;
				updatedRelType.IsOrderedFrom = isOrderedFrom;
				updatedRelType.IsOrderedTo = isOrderedTo;

				return Service.RelTypeUpdate(updatedRelType);
			}
			catch (ServiceErrorException Ex)
			{
				MessageBox.Show(@"Can't update folder: " + Ex.ServiceResult["ErrorMessage"].ToString());
			}
			catch (Exception Ex)
			{
				MessageBox.Show(@"Can't update folder: " + Ex.Message, @"Unexpected error:");
			}
			return false;

		}


		#region ContextMenu Event Handlers

		/// <summary>
		/// After a successful upload the whole tree is rebuilt, so packages created by the import
		/// appear as new roots.
		/// </summary>
		public void UserActionImportPackageFromXML()
		{
			try
			{
				var dialog = new PackageUploadDialog();

				if (dialog.ShowDialog() == DialogResult.OK)
				{
					RefreshAll();
				}
			}
			catch (ServiceErrorException Ex)
			{
				MessageBox.Show(@"Can't import XML: " + Ex.ServiceResult["ErrorMessage"].ToString(),
					@"Server error:");
			}
			catch (Exception Ex)
			{
				MessageBox.Show(@"Can't import XML: " + Ex.Message, @"Unexpected error:");
			}
		}

		/// <summary>
		/// Action for export xml packages
		/// </summary>
		public void UserActionExportMultiplePackagesToXML()
		{
			var dialog = new MultiPackageExportDialog(Service);

			dialog.ShowDialog();
		}

		/// <summary>
		/// Action for export xml package with given id
		/// </summary>
		public void UserActionExportPackageToXML(string packageId)
		{
			var dialog = new MultiPackageExportDialog(Service, packageId);

			dialog.ShowDialog();
		}

		/// <summary>
		/// Action for export xml packages with given ids
		/// </summary>
		public void UserActionExportPackageToXML(List<string> packagesId)
		{
			var dialog = new MultiPackageExportDialog(Service, packagesId);

			dialog.ShowDialog();
		}

		/// <summary>
		/// Action for generating SQL bridge views
		/// </summary>
		public void UserActionGenerateSqlBridgeViews()
		{
			var dialog = new SqlBridgeViewsGenerateDialog(Service);

			dialog.ShowDialog();
		}

		/// <summary>
		/// Action for generating SQL bridge views of the package with given id
		/// </summary>
		public void UserActionGenerateSqlBridgeViews(string packageId)
		{
			var dialog = new SqlBridgeViewsGenerateDialog(Service, packageId);

			dialog.ShowDialog();
		}

		/// <summary>
		/// Action for generating SQL bridge views of the packages with given ids
		/// </summary>
		public void UserActionGenerateSqlBridgeViews(List<string> packagesId)
		{
			var dialog = new SqlBridgeViewsGenerateDialog(Service, packagesId);

			dialog.ShowDialog();
		}
		#endregion

		/// <summary>
		/// Resolves where a drop lands. Holders are returned as they are; an object or relationship
		/// type sends every item kind except attribute types to the matching holder of its package,
		/// while attribute types stay on the type to define an attribute there; a charts holder
		/// resolves to its package; anything else gives null.
		/// </summary>
		private TreeListNode GetTargetDropNode(TreeListNode pBaseNode, ItemType itemType, bool isChart)
		{
			switch (GetNodeType(pBaseNode))
			{
				case NodeType.ObjectTypesHolder:
				case NodeType.AttributeTypesHolder:
				case NodeType.RelationshipTypesHolder:
					return pBaseNode;
				case NodeType.ObjectType:
				case NodeType.RelationshipTypeTop:
					if (itemType != ItemType.ATTRIBUTETYPE)
					{
						return GetTypeHolderNodeFromPackage(GetPackageNode(pBaseNode), itemType, isChart);
					}
					return pBaseNode;
				case NodeType.Package:
					{
						// A package that was never opened gets its holders created first so the
						// matching holder can be found; the package then has children and will not
						// be filled twice when opened.
						if (IsPackage(pBaseNode) && IsNodeExpanded(pBaseNode) == false)
						{
							CreateHolderNodes(GetPackageInfo(pBaseNode), pBaseNode);
						}

						return GetTypeHolderNodeFromPackage(pBaseNode, itemType, isChart);
					}
				case NodeType.PackageChartsHolder:
					return pBaseNode.ParentNode;
				default:
					return null;
			}
		}


		private bool IsPackage(TreeListNode pBaseNode)
		{
			if (((NodeData)pBaseNode.Tag).NodeType == NodeType.Package)
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// Searches only the package node's direct children, so it returns null when the package
		/// has not been opened or the holder kind is excluded. Instance objects land on the package
		/// itself only when they are charts.
		/// </summary>
		private TreeListNode GetTypeHolderNodeFromPackage(TreeListNode pBaseNode, ItemType itemType, bool isChart = false)
		{
			switch (itemType)
			{
				case ItemType.INSTANCEOBJECT:
					{
						if (isChart && GetNodeType(pBaseNode) == NodeType.Package)
						{
							return pBaseNode;
						}
						break;
					}
				case ItemType.OBJECTTYPE:
					foreach (TreeListNode tlNode in pBaseNode.Nodes)
					{
						if (GetNodeType(tlNode) == NodeType.ObjectTypesHolder)
						{
							return tlNode;
						}
					}
					break;
				case ItemType.RELATIONTYPE:
					foreach (TreeListNode tlNode in pBaseNode.Nodes)
					{
						if (GetNodeType(tlNode) == NodeType.RelationshipTypesHolder)
						{
							return tlNode;
						}
					}
					break;
				case ItemType.ATTRIBUTETYPE:
					foreach (TreeListNode tlNode in pBaseNode.Nodes)
					{
						if (GetNodeType(tlNode) == NodeType.AttributeTypesHolder)
						{
							return tlNode;
						}
					}
					break;
			}
			return null;
		}

		/// <summary>
		/// Returns null when the object type has no sub type holder, such as when that holder kind
		/// is excluded.
		/// </summary>
		private TreeListNode GetSubTypesHolderNodeFromObjType(TreeListNode pObjTypeNode)
		{
			foreach (TreeListNode node in pObjTypeNode.Nodes)
			{
				NodeType nType = GetNodeType(node);
				if (nType == NodeType.ObjTypeSubTypes)
				{
					return node;
				}
			}
			return null;
		}


		/// <summary>
		/// Climbs to the root node; in this tree every root is a package. A null node throws.
		/// </summary>
		private TreeListNode GetPackageNode(TreeListNode pSourceNode)
		{
			TreeListNode pBaseNode = pSourceNode;
			while (pBaseNode.ParentNode != null)
			{
				pBaseNode = pBaseNode.ParentNode;
			}

			return pBaseNode;
		}

		/// <summary>
		/// Returns the first root package with the given name, or null when there is none.
		/// </summary>
		private TreeListNode GetPackageNode(string packageName)
		{
			foreach (TreeListNode node in m_pTree.Nodes)
			{
				if (GetNodeType(node) == NodeType.Package)
				{
					if (GetPackageInfo(node).Name == packageName)
					{
						return node;
					}
				}
			}

			return null;
		}

		/// <summary>
		/// Decides a node's visibility and returns it. Unloaded children are loaded first, then
		/// every child is checked, skipping the super and sub type holders and relationship
		/// direction holders, so non-matching siblings get hidden even after a match. A node stays
		/// visible when a child matches, the filter is empty or any column contains the filter,
		/// ignoring case; for example "cust" shows a "Customer" object type, its holder and its
		/// package.
		/// </summary>
		private bool MatchesFilterString(TreeListNode node, TreeListColumnCollection columns, string filterString)
		{
			if (node.HasChildren == true && node.Nodes.Count == 0)
			{
				Tree_BeforeExpand(null, new BeforeExpandEventArgs(node));
			}
			bool nodeMatches = false;

			foreach (TreeListNode tn in node.Nodes)
			{
				string name = (tn.GetDisplayText(displayNameName));
				NodeType tnType = GetNodeType(tn);
				if (name != superTypeName && name != subTypeName && tnType != NodeType.ModelBrowser_ToRelTypes && tnType != NodeType.ModelBrowser_FromRelTypes)
					if (MatchesFilterString(tn, columns, filterString) == true)
					{
						nodeMatches = true;
					}
			}

			// when we have matching children or blankstring, we stop
			if (nodeMatches == true || string.IsNullOrEmpty(filterString))
			{
				return node.Visible = true;
			}

			foreach (TreeListColumn tnc in columns)
			{
				object otemp = node.GetValue(tnc);
				var val = otemp == null ? null : otemp.ToString();
				if (val != null && val.ToLower().Contains(filterString.ToLower()))
				{
					return node.Visible = true;
				}
			}

			return node.Visible = false;
		}
	}
}
