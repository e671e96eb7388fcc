using System.Collections.Generic;
using System.Windows.Forms;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;
using RaltaDor.IceNet.Client.Studio.Resources.Texts;
using RaltaDor.IceNet.Client.Studio.WebProxy;

namespace RaltaDor.IceNet.Client.Studio.Controls.ItemDetails.Item.Annotation
{
    /// <summary>
    /// The annotation commands the panels share: delete the annotations selected in a tree (nodes
    /// tagged with AnnotationInfo) after the user confirmed it, then refresh the owner panel.
    /// </summary>
    internal class AnnotationObjectUI
    {
        /// <summary>
        /// Service and Owner are read when a handler runs, not captured earlier.
        /// </summary>
        public IDataService Service { get; set; }
        public Control Owner { get; set; }

        /// <summary>The annotations selected in the tree last shown (see TreeAnnotations_SelectionChanged).</summary>
        public AnnotationInfo[] SelectedAnnotations { get; private set; } = new AnnotationInfo[0];

        /// <summary>
        /// The item kind of an annotated item's details.
        /// </summary>
        public static UI.ItemType GetItemType(AnnotationTargetType targetType)
        {
            // Target types not listed here map to ItemType.None.
            switch (targetType)
            {
                case AnnotationTargetType.Package: return UI.ItemType.Package;
                case AnnotationTargetType.AttrType: return UI.ItemType.AttributeType;
                case AnnotationTargetType.ObjType: return UI.ItemType.ObjectType;
                case AnnotationTargetType.RelType: return UI.ItemType.RelationshipType;
                case AnnotationTargetType.ObjAttrDef: return UI.ItemType.Attribute;
                case AnnotationTargetType.RelAttrDef: return UI.ItemType.RelAttrDef;
                default: return UI.ItemType.None;
            }
        }

        /// <summary>A double click on an annotation shows its details.</summary>
        public void TreeEventManager_DoubleClick(object sender, Common.Tree.TreeNodeEventArgs e)
        {
            // Nodes without an annotation in their tag are ignored.
            if (!(e.Node?.Tag is AnnotationInfo))
                return;
            AnnotationInfo annotation = (AnnotationInfo)e.Node.Tag;
            UI.IMainForm pMainForm = UI.Configuration.ControlsConfig.Settings.MainFrame;
            // The annotation is opened as an Object item by its id; the control's id is the type
            // name of ItemDetailsControl.
            ItemDetails.ItemDetailsControl pDetails = new ItemDetails.ItemDetailsControl(Service, pMainForm, typeof(ItemDetails.ItemDetailsControl).Name, annotation.Name, UI.ItemType.Object, annotation.Id);
            pMainForm.DisplayControl(pDetails, UI.DisplayStyle.Document);
        }

        /// <summary>A right click on an annotation offers to delete the selected annotations.</summary>
        public void TreeEventManager_NodeMouseUp(object sender, Common.Tree.TreeNodeEventArgs e)
        {
            // Only a right click on an annotation node offers the menu. The delete then covers the
            // whole selection, not just the clicked node.
            if (e.Button != MouseButtons.Right || !(e.Node?.Tag is AnnotationInfo))
                return;
            TreeList pTree = (TreeList)sender;
            ContextMenuStrip pMenu = new ContextMenuStrip();
            // Owner and Service are read when the item is clicked, not when the menu opens.
            pMenu.Items.Add(CL10nHelper.L10n("General.Delete"), null, (s, a) => DeleteAnnotations(pTree, Owner, Service));
            pMenu.Show(pTree, e.X, e.Y);
        }

        public void TreeAnnotations_SelectionChanged(object sender, System.EventArgs e)
        {
            List<AnnotationInfo> annotations = new List<AnnotationInfo>();
            // Nodes without an annotation are skipped; an empty selection gives an empty array,
            // never null.
            foreach (TreeListNode node in ((TreeList)sender).Selection)
                if (node.Tag is AnnotationInfo)
                    annotations.Add((AnnotationInfo)node.Tag);
            SelectedAnnotations = annotations.ToArray();
        }

        public void DeleteAnnotations(TreeList pTree, Control pOwner, IDataService pService)
        {
            List<AnnotationInfo> annotations = new List<AnnotationInfo>();
            // The selection is read again here rather than taken from SelectedAnnotations, so it
            // matches the tree passed in.
            foreach (TreeListNode node in pTree.Selection)
                if (node.Tag is AnnotationInfo)
                    annotations.Add((AnnotationInfo)node.Tag);
            // With no annotation selected, the user is not asked.
            if (annotations.Count == 0)
                return;
            if (MessageBox.Show(pOwner, CL10nHelper.L10n("Message.DeleteSelectedItems"), CL10nHelper.L10n("General.Delete"),
                    MessageBoxButtons.OKCancel, MessageBoxIcon.Question) != DialogResult.OK)
                return;
            // One call per annotation. If a call throws, the rest are not deleted and the owner is
            // not refreshed.
            foreach (AnnotationInfo annotation in annotations)
                pService.ObjectDestroy(annotation.Id);
            // Only an owner that implements IContent is refreshed.
            if (pOwner is IContent)
                ((IContent)pOwner).UpdateContent();
        }
    }

    /// <summary>
    /// The tree of a package's annotations: name, annotation type and annotated item.
    /// </summary>
    internal class PackageAnnotationObjectsTreeControl : ContentTreeListBase
    {
        private readonly IDataService m_pService;

        public PackageAnnotationObjectsTreeControl(IDataService pService, int maximumHeight)
        {
            m_pService = pService;
            MaximumHeight = maximumHeight;
            Anchor = AnchorStyles.Left | AnchorStyles.Top | AnchorStyles.Right;
            OptionsView.ShowRoot = false;
            OptionsView.ShowIndicator = false;
            // Several annotations can be selected, so one delete can remove them together.
            OptionsSelection.MultiSelect = true;
            OptionsBehavior.Editable = false;
            AllowDrop = true;
            AddColumn("Name", CL10nHelper.L10n("General.Name"), 0);
            AddColumn("Type", CL10nHelper.L10n("General.Type"), 1);
            AddColumn("Target", CL10nHelper.L10n("General.AnnotationTarget"), 2);
        }

        private void AddColumn(string name, string caption, int index)
        {
            DevExpress.XtraTreeList.Columns.TreeListColumn column = Columns.Add();
            column.Name = name;
            column.Caption = caption;
            column.VisibleIndex = index;
        }

        public bool DisplayAnnotations(AnnotationInfo[] annotations)
        {
            // Nodes are appended to those already there; the load calls bracket the appends.
            BeginUnboundLoad();
            foreach (AnnotationInfo annotation in annotations)
            {
                // Cell values follow the column order set in the constructor.
                TreeListNode node = AppendNode(new object[] { annotation.Name, annotation.ObjTypeDisplayName, annotation.Target.Name }, null);
                node.Tag = annotation;
            }
            EndUnboundLoad();
            // Fits the height to the rows just added.
            Height = HeightRequired;
            return true;
        }
    }
}
