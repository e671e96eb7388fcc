/*
 * Lists annotation search results as read-only rows with eight columns, one row per
 * AnnotationInfo, and draws every row with the same object icon. User interaction is handed to an
 * AnnotationObjectUI instance, which is created while the tree is set up. It receives the
 * double-click, node mouse-up and selection-change events, along with this control's Service and
 * the control itself as Owner. ShowItemInfos clears and refills the rows and stores each
 * AnnotationInfo in its node's Tag.
 */
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;
using RaltaDor.IceNet.Client.Studio.Controls.Common;
using RaltaDor.IceNet.Client.Studio.Controls.Common.Tree;
using RaltaDor.IceNet.Client.Studio.Controls.ItemDetails.Item.Annotation;
using RaltaDor.IceNet.Client.Studio.Resources.Images.Utils;
using RaltaDor.IceNet.Client.Studio.Resources.Texts;
using RaltaDor.IceNet.Client.Studio.UI;
using RaltaDor.IceNet.Client.Studio.WebProxy;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
namespace RaltaDor.IceNet.Client.Studio.Controls.Annotations;
public class AnnotationsSearchResultControl : BaseControl, IAnnotationsSearchResultControl, IControl
{
	/// <summary>
	/// The index is resolved once per instance and shared by every row.
	/// </summary>
	private readonly int imageIndex = CImageHelper.GetIndex("System-Object");

	private TreeList m_pAnnotatedItemsTree;

	private IContainer components = null;

	public override Image Image => CImageHelper.GetImage("System-Annotation");

	public AnnotationsSearchResultControl(IDataService pService, IMainForm pMainForm, string id, string title)
		: base(pService, pMainForm, id, title)
	{
		InitializeComponent();
		m_pAnnotatedItemsTree = SetupSearchResultList();
		m_pAnnotatedItemsTree.Dock = DockStyle.Fill;
		base.Controls.Add(m_pAnnotatedItemsTree);
	}

	private TreeList SetupSearchResultList()
	{
		TreeList treeList = TreeCreator.CreateTree();
		treeList.OptionsView.ShowRoot = false;
		treeList.OptionsView.ShowIndicator = false;
		treeList.OptionsBehavior.Editable = false;
		// Unlike the targets list, this tree lets several rows be selected at once.
		treeList.OptionsSelection.MultiSelect = true;
		treeList.StateImageList = CImageHelper.ImageList;
		// Column order must match the order of the eight values built in ShowItemInfos: type name,
		// type display name, name, description, target type, target name, package, package display
		// name.
		TreeListColumn treeListColumn = treeList.Columns.Add();
		treeListColumn.Name = "TypeName";
		treeListColumn.Caption = CL10nHelper.L10n("General.Type");
		treeListColumn.VisibleIndex = 1;
		TreeListColumn treeListColumn2 = treeList.Columns.Add();
		treeListColumn2.Name = "TypeDisplayName";
		treeListColumn2.Caption = CL10nHelper.L10n("General.ObjectTypeDisplayName");
		treeListColumn2.VisibleIndex = 2;
		TreeListColumn treeListColumn3 = treeList.Columns.Add();
		treeListColumn3.Name = "Name";
		treeListColumn3.Caption = CL10nHelper.L10n("General.Name");
		treeListColumn3.VisibleIndex = 3;
		TreeListColumn treeListColumn4 = treeList.Columns.Add();
		treeListColumn4.Name = "Description";
		treeListColumn4.Caption = CL10nHelper.L10n("General.Description");
		treeListColumn4.VisibleIndex = 4;
		TreeListColumn treeListColumn5 = treeList.Columns.Add();
		treeListColumn5.Name = "TargetType";
		treeListColumn5.Caption = CL10nHelper.L10n("General.AnnotationTargetType");
		treeListColumn5.VisibleIndex = 5;
		TreeListColumn treeListColumn6 = treeList.Columns.Add();
		treeListColumn6.Name = "Target";
		treeListColumn6.Caption = CL10nHelper.L10n("General.AnnotationTarget");
		treeListColumn6.VisibleIndex = 6;
		TreeListColumn treeListColumn7 = treeList.Columns.Add();
		treeListColumn7.Name = "Package";
		treeListColumn7.Caption = CL10nHelper.L10n("General.Package");
		treeListColumn7.VisibleIndex = 7;
		TreeListColumn treeListColumn8 = treeList.Columns.Add();
		treeListColumn8.Name = "PackageDisplayName";
		treeListColumn8.Caption = CL10nHelper.L10n("General.AnnotationPackageDisplayName");
		treeListColumn8.VisibleIndex = 8;
		// Service is read here, during construction, and handed to the handler object together
		// with this control as its Owner.
		AnnotationObjectUI annotationObjectUI = new AnnotationObjectUI
		{
			Service = Service,
			Owner = this
		};
		// Double-click and mouse-up come through CTreeEventManager, while selection changes are
		// wired on the tree directly.
		CTreeEventManager cTreeEventManager = new CTreeEventManager(treeList);
		cTreeEventManager.DoubleClick += annotationObjectUI.TreeEventManager_DoubleClick;
		cTreeEventManager.NodeMouseUp += annotationObjectUI.TreeEventManager_NodeMouseUp;
		treeList.SelectionChanged += annotationObjectUI.TreeAnnotations_SelectionChanged;
		return treeList;
	}

	public void ShowItemInfos(AnnotationInfo[] aAnnotationInfos)
	{
		try
		{
			// Same rebuild pattern as the targets list: clear, append, and end the unbound load in
			// finally. The load is ended even if an entry throws, such as one whose Target is
			// null.
			m_pAnnotatedItemsTree.BeginUnboundLoad();
			m_pAnnotatedItemsTree.ClearNodes();
			AnnotationInfo[] array = aAnnotationInfos;
			for (int i = 0; i < array.Length; i++)
			{
				AnnotationInfo annotationInfo = array[i];
				// Target supplies two of the values, its TargetType and its Name, and the
				// AnnotationInfo itself becomes the node Tag.
				TreeListNode treeListNode = m_pAnnotatedItemsTree.AppendNode(new object[8] { annotationInfo.ObjTypeName, annotationInfo.ObjTypeDisplayName, annotationInfo.Name, annotationInfo.Description, annotationInfo.Target.TargetType, annotationInfo.Target.Name, annotationInfo.PackageName, annotationInfo.PackageDisplayName }, -1, annotationInfo);
				treeListNode.ImageIndex = imageIndex;
				treeListNode.SelectImageIndex = -1;
				treeListNode.StateImageIndex = imageIndex;
			}
		}
		finally
		{
			m_pAnnotatedItemsTree.EndUnboundLoad();
		}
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
