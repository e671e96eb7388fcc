/*
 * Shows a read-only, single-selection list of annotation targets, one row per
 * AnnotationTargetInfo, and opens an item details view when a row is double-clicked. The
 * constructor builds the tree through SetupAnnotatedItemsList and docks it to fill the control.
 * ShowItemInfos replaces every row and stores each info object in its node's Tag, which
 * AnnotatedItem_DoubleClick later casts back. Each row's icon comes from GetImageIndex, which
 * picks it by target type.
 */
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;
using RaltaDor.IceNet.Client.Studio.Controls.Common;
using RaltaDor.IceNet.Client.Studio.Controls.Common.Tree;
using RaltaDor.IceNet.Client.Studio.Controls.ItemDetails;
using RaltaDor.IceNet.Client.Studio.Controls.ItemDetails.Item.Annotation;
using RaltaDor.IceNet.Client.Studio.Resources.Images.Utils;
using RaltaDor.IceNet.Client.Studio.Resources.Texts;
using RaltaDor.IceNet.Client.Studio.UI;
using RaltaDor.IceNet.Client.Studio.WebProxy;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
namespace RaltaDor.IceNet.Client.Studio.Controls.Annotations;
public class AnnotationTargetsSearchResultControl : BaseControl, IAnnotationTargetsSearchResultControl, IControl
{
	private TreeList m_pAnnotatedItemsTree;

	private IContainer components = null;

	public override Image Image => CImageHelper.GetImage("System-Annotation");

	public AnnotationTargetsSearchResultControl(IDataService pService, IMainForm pMainForm, string id, string title)
		: base(pService, pMainForm, id, title)
	{
		InitializeComponent();
		m_pAnnotatedItemsTree = SetupAnnotatedItemsList();
		m_pAnnotatedItemsTree.Dock = DockStyle.Fill;
		base.Controls.Add(m_pAnnotatedItemsTree);
	}

	private TreeList SetupAnnotatedItemsList()
	{
		TreeList treeList = TreeCreator.CreateTree();
		// Root lines and the row indicator are hidden, and editing and multi-select are off, so
		// the tree behaves as a flat list where only one row can be picked.
		treeList.OptionsView.ShowRoot = false;
		treeList.OptionsView.ShowIndicator = false;
		treeList.OptionsBehavior.Editable = false;
		treeList.OptionsSelection.MultiSelect = false;
		treeList.StateImageList = CImageHelper.ImageList;
		TreeListColumn column = new TreeListColumn
		{
			Caption = CL10nHelper.L10n("General.Name"),
			VisibleIndex = 1
		};
		treeList.Columns.AddRange(new TreeListColumn[1] { column });
		new CTreeEventManager(treeList).DoubleClick += AnnotatedItem_DoubleClick;
		return treeList;
	}

	private void AnnotatedItem_DoubleClick(object sender, TreeNodeEventArgs e)
	{
		// The cast relies on ShowItemInfos having put an AnnotationTargetInfo into every node's
		// Tag. The target's Id is passed both as the item id and as the last constructor argument,
		// and the details control is shown in the Search display style.
		AnnotationTargetInfo annotationTargetInfo = (AnnotationTargetInfo)e.Node.Tag;
		ItemType itemType = AnnotationObjectUI.GetItemType(annotationTargetInfo.TargetType);
		IItemDetailsControl iItemDetailsControl = new ItemDetailsControl(Service, MainForm, typeof(ItemDetailsControl).Name, annotationTargetInfo.Id, itemType, annotationTargetInfo.Id);
		MainForm.DisplayControl(iItemDetailsControl, DisplayStyle.Search);
	}

	public void ShowItemInfos(AnnotationTargetInfo[] aAnnotationTargetInfos)
	{
		try
		{
			// Rows are rebuilt from scratch: the tree is cleared and refilled inside
			// Begin/EndUnboundLoad. The finally block still ends the load if the loop throws, for
			// example on a null array.
			m_pAnnotatedItemsTree.BeginUnboundLoad();
			m_pAnnotatedItemsTree.ClearNodes();
			AnnotationTargetInfo[] array = aAnnotationTargetInfos;
			foreach (AnnotationTargetInfo annotationTargetInfo in array)
			{
				// Parent -1 appends the row at root level, and the info object becomes the node's
				// Tag.
				TreeListNode treeListNode = m_pAnnotatedItemsTree.AppendNode(new object[1] { annotationTargetInfo.Name }, -1, annotationTargetInfo);
				int imageIndex = GetImageIndex(annotationTargetInfo.TargetType);
				treeListNode.ImageIndex = imageIndex;
				// SelectImageIndex -1 leaves the selected image empty, while the same index serves
				// as both the normal image and the state image.
				treeListNode.SelectImageIndex = -1;
				treeListNode.StateImageIndex = imageIndex;
			}
		}
		finally
		{
			m_pAnnotatedItemsTree.EndUnboundLoad();
		}
	}

	private int GetImageIndex(AnnotationTargetType targetType)
	{
		string name;
		switch (targetType)
		{
		case AnnotationTargetType.ATT:
			name = "System-AttributeType";
			break;
		case AnnotationTargetType.OT:
			name = "System-ObjectType";
			break;
		case AnnotationTargetType.RT:
			name = "System-RelationshipType";
			break;
		case AnnotationTargetType.PKG:
			name = "System-Package";
			break;
		case AnnotationTargetType.ORA:
			name = "System-AttributeDefinition";
			break;
		case AnnotationTargetType.RRA:
			name = "System-AttributeDefinition";
			break;
		default:
			name = "System";
			break;
		}
		return CImageHelper.GetIndex(name);
	}

	protected override void Dispose(bool disposing)
	{
		if (disposing && components != null)
		{
			components.Dispose();
		}
		base.Dispose(disposing);
	}

	private void InitializeComponent()
	{
		base.SuspendLayout();
		base.AutoScaleDimensions = new System.Drawing.SizeF(8f, 16f);
		base.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
		BackColor = System.Drawing.SystemColors.Control;
		base.Name = "AnnotationTargetsSearchResultControl";
		base.Size = new System.Drawing.Size(399, 372);
		base.ResumeLayout(false);
	}
}
