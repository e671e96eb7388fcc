/*
 * Collects search filters for annotations, runs the search through the data service, and hands the
 * matches back to the caller. The constructor builds the designer controls, fills both package
 * combos from the service, and then builds a checkable tree of target types inside the target-type
 * panel. Package names are resolved through a name-keyed dictionary filled at construction. The
 * annotation type id comes from the object type last picked in the selection dialog, not from the
 * combo text. A successful search stores its results in SearchResult and sets DialogResult to OK,
 * which closes the dialog.
 */
namespace RaltaDor.IceNet.Client.Studio.Controls.Dialogs
{
    using DevExpress.XtraTreeList;
    using DevExpress.XtraTreeList.Columns;
    using DevExpress.XtraTreeList.Nodes;
    using RaltaDor.IceNet.Client.Studio.Controls.Common.Tree;
    using RaltaDor.IceNet.Client.Studio.Controls.Properties;
    using RaltaDor.IceNet.Client.Studio.Resources.Images.Utils;
    using RaltaDor.IceNet.Client.Studio.Resources.Texts;
    using RaltaDor.IceNet.Client.Studio.UI.Utils;
    using RaltaDor.IceNet.Client.Studio.WebProxy;
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Linq;
    using System.Windows.Forms;

    public partial class SearchAnnotationsDialog : Form
    {
        #region Attributes (and their public aliases)

        /// <summary>
        /// Null when the parameterless constructor is used; InitializePackageCombos then returns
        /// early, so both package combos stay empty and the package dictionary is never created.
        /// </summary>
        private readonly IDataService Service;

        /// <summary>
        /// Set only by a completed search, just before DialogResult becomes OK, so callers read it
        /// after ShowDialog returns OK.
        /// </summary>
        public AnnotationInfo[] SearchResult { get; private set; }

        private TreeList m_pTreeTargetTypes;
        private TreeListColumn m_pColumnTarget;

        /// <summary>
        /// Filled only through ObjTypeSelected; its Id is used whenever the annotation type combo
        /// has text.
        /// </summary>
        private ObjectTypeInfo m_pSelectedObjType;

        /// <summary>
        /// Maps each package name to its info; buttonSearch_Click turns typed combo text into a
        /// package Id with it.
        /// </summary>
        private IDictionary<string, PackageInfo> m_dcPackagesByName;

        #endregion Attributes (and their public aliases)

        #region Constructors

        public SearchAnnotationsDialog()
            : this(null)
        {

        }

        public SearchAnnotationsDialog(IDataService service)
        {
            Icon = Properties.Resources.App;

            Service = service;
            // The designer controls must exist before the combos are filled and before the tree is
            // added to panelTargetTypes.
            InitializeComponent();
            InitializePackageCombos();
            InitializeTreeControl();
        }

        #endregion Constructors

        #region Initialize (Private)

        private void InitializePackageCombos()
        {
            if (Service == null)
            {
                return;
            }

            // init packages
            Service.PackageGetList(out var packages);
            // ToDictionary throws if two packages share a name, and lookups match the exact,
            // case-sensitive text.
            m_dcPackagesByName = packages.ToDictionary((p) => p.Name);

            // Names are sorted and boxed to object for Items.AddRange, and the one array feeds
            // both combos.
            var arrPackageNames = packages.OrderBy((p) => p.Name).Select((p) => (object)p.Name).ToArray();
            comboBoxAnnotationContainerPackage.Items.AddRange(arrPackageNames);
            comboBoxTargetItemPackage.Items.AddRange(arrPackageNames);
        }

        private void InitializeTreeControl()
        {
            // A single-selection, read-only tree with check boxes and no headers or grid lines,
            // used only as a checklist.
            m_pTreeTargetTypes = TreeCreator.CreateTree();
            m_pTreeTargetTypes.OptionsSelection.MultiSelect = false;
            m_pTreeTargetTypes.Dock = DockStyle.Fill;
            m_pTreeTargetTypes.StateImageList = CImageHelper.ImageList;
            m_pTreeTargetTypes.OptionsBehavior.Editable = false;
            var options = m_pTreeTargetTypes.OptionsView;
            options.ShowIndicator = false;
            options.ShowRoot = false;
            options.ShowCheckBoxes = true;
            options.ShowColumns = false;
            options.FocusRectStyle = DrawFocusRectStyle.None;
            options.ShowVertLines = false;
            options.ShowHorzLines = false;

            m_pColumnTarget = m_pTreeTargetTypes.Columns.Add();
            m_pColumnTarget.Name = "TargetType";
            m_pColumnTarget.Caption = "Target type";
            m_pColumnTarget.VisibleIndex = 0;

            // Object and relationship attribute definitions both use the
            // "System-AttributeDefinition" image.
            int nImageObjType = CImageHelper.GetIndex("System-ObjectType");
            int nImageAttrDef = CImageHelper.GetIndex("System-AttributeDefinition");
            int nImageRelType = CImageHelper.GetIndex("System-RelationshipType");
            int nImageRelAttrDef = CImageHelper.GetIndex("System-AttributeDefinition");
            int nImagPackage = CImageHelper.GetIndex("System-Package");
            int nImageAttrType = CImageHelper.GetIndex("System-AttributeType");

            // All six top-level nodes start checked, so by default the search does not filter by
            // target type.
            var nodeObjType = m_pTreeTargetTypes.AppendNode(new object[] { CL10nHelper.L10n("General.ObjectTypes") }, -1, nImageObjType, -1, nImageObjType, CheckState.Checked);
            var nodeObjAttrDef = m_pTreeTargetTypes.AppendNode(new object[] { CL10nHelper.L10n("General.ObjAttrDefs") }, -1, nImageAttrDef, -1, nImageAttrDef, CheckState.Checked);
            var nodeRelType = m_pTreeTargetTypes.AppendNode(new object[] { CL10nHelper.L10n("General.RelationshipTypes") }, -1, nImageRelType, -1, nImageRelType, CheckState.Checked);
            var nodeRelAttrDef = m_pTreeTargetTypes.AppendNode(new object[] { CL10nHelper.L10n("General.RelAttrDefs") }, -1, nImageRelAttrDef, -1, nImageRelAttrDef, CheckState.Checked);
            var nodePackage = m_pTreeTargetTypes.AppendNode(new object[] { CL10nHelper.L10n("General.Packages") }, -1, nImagPackage, -1, nImagPackage, CheckState.Checked);
            var nodeAttrType = m_pTreeTargetTypes.AppendNode(new object[] { CL10nHelper.L10n("General.AttributeTypes") }, -1, nImageAttrType, -1, nImageAttrType, CheckState.Checked);

            // Each node's Tag holds the target type that buttonSearch_Click reads back from the
            // checked nodes.
            nodeObjType.Tag = AnnotationTargetType.ObjectType;
            nodeObjAttrDef.Tag = AnnotationTargetType.ObjectAttributeDefinition;
            nodeRelType.Tag = AnnotationTargetType.RelationshipType;
            nodeRelAttrDef.Tag = AnnotationTargetType.RelationshipAttributeDefinition;
            nodePackage.Tag = AnnotationTargetType.Package;
            nodeAttrType.Tag = AnnotationTargetType.AttributeType;

            // The tree docks to fill the panel, and the panel is anchored on all four sides, so
            // the checklist grows with the dialog.
            this.panelTargetTypes.Controls.Add(m_pTreeTargetTypes);
        }

        #endregion Initialize (Private)

        #region Events (Private)

        private void SearchAnnotationTargetDialog_Load(object sender, EventArgs e)
        {
            // Applies the shared style after load and sets the icon again.
            StyleExtender.ApplyStyle(this);
            Icon = Properties.Resources.App;
        }
        #endregion Events (Private)

        private void buttonAnnotationTypeSelect_Click(object sender, EventArgs e)
        {
            var dialog = new ObjTypeSelectDialog();
            if (dialog.ShowDialog() != DialogResult.OK)
            {
                return;
            }

            ObjTypeSelected(dialog.ObjectTypeInfo);
        }

        private void ObjTypeSelected(ObjectTypeInfo objectTypeInfo)
        {
            m_pSelectedObjType = objectTypeInfo;
            // Only the combo text is set, and that text later decides whether the type filter is
            // applied.
            comboBoxAnnotationType.Text = objectTypeInfo.Name;
        }

        private void buttonSearch_Click(object sender, EventArgs e)
        {
            var options = new AnnotationSearchOptions();

            // init FilterByItemPackage and TargetItemPackage
            var sItemPackageName = this.comboBoxTargetItemPackage.Text;
            // An empty package combo means the search is not limited to target items in any
            // package.
            if (string.IsNullOrEmpty(sItemPackageName))
            {
                options.FilterByTargetItemPackage = false;
            }
            else
            {
                // The typed name must match a package name exactly; if it does not, a warning is
                // shown and the dialog stays open without a result.
                if (!m_dcPackagesByName.TryGetValue(sItemPackageName, out var reqPackageInfo))
                {
                    MessageBox.Show(this, string.Format(CL10nHelper.L10n("ErrorMsg.PackageDoesNotExist"), sItemPackageName), CL10nHelper.L10n("Title.PackageNotFound"),
                        MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }

                options.FilterByTargetItemPackage = true;
                // TryGetValue returned true, so the value is present.
                options.TargetItemPackage = reqPackageInfo!.Id;
            }

            // init FilterByContainerPackage and ContainerPackageId
            var sContainerPackageName = this.comboBoxAnnotationContainerPackage.Text;
            if (string.IsNullOrEmpty(sContainerPackageName))
            {
                options.FilterByContainerPackage = false;
            }
            else
            {
                // Follows the same rules as the target item package check above.
                if (!m_dcPackagesByName.TryGetValue(sContainerPackageName, out var reqPackageInfo))
                {
                    MessageBox.Show(this, string.Format(CL10nHelper.L10n("ErrorMsg.PackageDoesNotExist"), sContainerPackageName), CL10nHelper.L10n("Title.PackageNotFound"),
                        MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }

                options.FilterByContainerPackage = true;
                options.ContainerPackageId = reqPackageInfo!.Id;
            }

            // init FilterByAnnotationType and AnnotationTypeId
            if (string.IsNullOrEmpty(this.comboBoxAnnotationType.Text))
            {
                options.FilterByAnnotationType = false;
            }
            else
            {
                options.FilterByAnnotationType = true;
                options.AnnotationTypeId = m_pSelectedObjType.Id;
            }

            // init FilterByAnnotationTargetType and TargetTypes
            var arrTargetAnnotationTypes = this.m_pTreeTargetTypes.Nodes.OfType<TreeListNode>().Where((n) => n.Checked).Select((n) => (AnnotationTargetType)n.Tag).ToArray();
            // The target type filter is on only when some node is unchecked. For example, 4 of 6
            // checked gives true with four types. All 6 checked gives false. None checked gives
            // true with an empty array.
            options.FilterByAnnotationTargetType = arrTargetAnnotationTypes.Length != this.m_pTreeTargetTypes.Nodes.Count;
            options.TargetTypes = arrTargetAnnotationTypes;


            // Do search
            Service.AnnotationSearch(options, out var results);

            // set result
            SearchResult = results;
            // Setting DialogResult on a modal form closes it, and ShowDialog returns OK.
            this.DialogResult = DialogResult.OK;
        }

        private void buttonSelectTargetItemPackage_Click(object sender, EventArgs e)
        {
            var dialog = new PackageSelectDialog();
            if (dialog.ShowDialog() != DialogResult.OK)
                return;

            // The combo items are package names from the same service list, so the selected name
            // picks the matching entry.
            this.comboBoxTargetItemPackage.SelectedItem = dialog.SelectedPackage.Name;
        }

        private void buttonSelectAnnotationContainerPackage_Click(object sender, EventArgs e)
        {
            var dialog = new PackageSelectDialog();
            if (dialog.ShowDialog() != DialogResult.OK)
                return;

            // Works the same as the target item package picker, but for the annotation container
            // package combo.
            this.comboBoxAnnotationContainerPackage.SelectedItem = dialog.SelectedPackage.Name;
        }
    }
}
