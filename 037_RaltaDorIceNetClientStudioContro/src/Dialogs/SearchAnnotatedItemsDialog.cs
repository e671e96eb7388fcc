/*
 * Lets the user pick an annotation type and a set of target kinds, asks the data service for items
 * annotated with that type, and exposes the combined matches through SearchResult. The constructor
 * builds a checkbox tree of six target kinds inside the designer's panel, each node tagged with
 * its AnnotationTargetType. The browse button stores the chosen type in m_pSelectedObjType and
 * shows its name in the combo box. The Search handler then reads that type's id, makes one service
 * call per checked node, and closes with OK when no ServiceErrorException is raised.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;
using RaltaDor.IceNet.Client.Studio.Controls.Common.Tree;
using RaltaDor.IceNet.Client.Studio.Resources.Images.Utils;
using RaltaDor.IceNet.Client.Studio.Resources.Texts;
using RaltaDor.IceNet.Client.Studio.UI.Utils;
using RaltaDor.IceNet.Client.Studio.Controls.Properties;
using RaltaDor.IceNet.Client.Studio.WebProxy;

namespace RaltaDor.IceNet.Client.Studio.Controls.Dialogs
{
    /// <summary>
    /// INTERNAL USE. <br/>
    /// Represents the dialog with the interface 
    /// for selection of parameters for annotation search. <br/>
    /// </summary>
    [ToolboxItem(false)]
    public partial class SearchAnnotatedItemsDialog : Form
    {
        /// <summary>
        /// Used by the Search handler for each per-kind query; the parameterless constructor passes
        /// null here.
        /// </summary>
        readonly IDataService Service;
        /// <summary>
        /// Checkbox tree built in code rather than by the designer; its top-level nodes carry the
        /// target kinds as tags.
        /// </summary>
        TreeList m_pTreeTargetTypes;
        TreeListColumn m_pColumnTarget;
        /// <summary>
        /// Set by the browse dialog, not by typing in the combo box; its Id is what the search
        /// sends.
        /// </summary>
        ObjectTypeInfo m_pSelectedObjType;

        /// <summary>
        /// Gets the search results.
        /// </summary>
        /// <value>
        /// The search result.
        /// </value>
        public AnnotationTargetInfo[] SearchResult { get; private set; }


        public SearchAnnotatedItemsDialog()
            : this(null)
        { }

        /// <summary>
        /// Creates tree.
        /// </summary>
        /// <param name="service">The service.</param>
        public SearchAnnotatedItemsDialog(IDataService service)
        {
            this.Icon = Properties.Resources.App;
            Service = service;
            // InitializeComponent must run before InitializeTreeControl so that panelTargetTypes
            // exists when the tree is added to it.
            InitializeComponent();
            InitializeTreeControl();
        }


        /// <summary>
        /// Initializes the tree control. 
        /// </summary>
        private void InitializeTreeControl()
        {
            m_pTreeTargetTypes = TreeCreator.CreateTree();
            m_pTreeTargetTypes.OptionsSelection.MultiSelect = false;
            m_pTreeTargetTypes.Dock = DockStyle.Fill;
            m_pTreeTargetTypes.StateImageList = CImageHelper.ImageList;
            // Not editable, so node captions cannot be changed in place and only the checkboxes
            // carry user input.
            m_pTreeTargetTypes.OptionsBehavior.Editable = false;

            TreeListOptionsView gvoTreeOptions = m_pTreeTargetTypes.OptionsView;
            // These view options hide the indicator, root lines, column header and grid lines,
            // leaving a flat checklist of kinds.
            gvoTreeOptions.ShowIndicator = false;
            gvoTreeOptions.ShowRoot = false;
            gvoTreeOptions.ShowCheckBoxes = true;
            gvoTreeOptions.ShowColumns = false;
            gvoTreeOptions.FocusRectStyle = DrawFocusRectStyle.None;
            gvoTreeOptions.ShowVertLines = false;
            gvoTreeOptions.ShowHorzLines = false;

            m_pColumnTarget = m_pTreeTargetTypes.Columns.Add();
            m_pColumnTarget.Name = "TargetType";
            m_pColumnTarget.Caption = "Target type";
            m_pColumnTarget.VisibleIndex = 0;

            #region Tree building

            // Image indexes are looked up once per kind; both attribute-definition nodes use the
            // same image key.
            int iObjType = CImageHelper.GetIndex("System-ObjectType");
            int iObjAttrDefinition = CImageHelper.GetIndex("System-AttributeDefinition");
            int iRelationshipType = CImageHelper.GetIndex("System-RelationshipType");
            int iRelAttrDefinition = CImageHelper.GetIndex("System-AttributeDefinition");
            int iPackage = CImageHelper.GetIndex("System-Package");
            int iAttrDefinition = CImageHelper.GetIndex("System-AttributeType");

            // Parent id -1 makes each node a top-level node, and each starts Checked, so by
            // default a search covers all six kinds.
            var objectTypeNode = m_pTreeTargetTypes.AppendNode(new object[] { CL10nHelper.L10n("General.ObjectTypes") }, -1, iObjType, -1, iObjType, CheckState.Checked);
            var objectAttrDefinitionNode = m_pTreeTargetTypes.AppendNode(new object[] { CL10nHelper.L10n("General.ObjAttrDefs") }, -1, iObjAttrDefinition, -1, iObjAttrDefinition, CheckState.Checked);
            var relTypeNode = m_pTreeTargetTypes.AppendNode(new object[] { CL10nHelper.L10n("General.RelationshipTypes") }, -1, iRelationshipType, -1, iRelationshipType, CheckState.Checked);
            var relAttrDefinitionNode = m_pTreeTargetTypes.AppendNode(new object[] { CL10nHelper.L10n("General.RelAttrDefs") }, -1, iRelAttrDefinition, -1, iRelAttrDefinition, CheckState.Checked);
            var packageNode = m_pTreeTargetTypes.AppendNode(new object[] { CL10nHelper.L10n("General.Packages") }, -1, iPackage, -1, iPackage, CheckState.Checked);
            var attrDefinitionNode = m_pTreeTargetTypes.AppendNode(new object[] { CL10nHelper.L10n("General.AttributeTypes") }, -1, iAttrDefinition, -1, iAttrDefinition, CheckState.Checked);
            
            // The Search handler casts these tags back to AnnotationTargetType, so every top-level
            // node needs one.
            objectTypeNode.Tag = AnnotationTargetType.PackageObjectType;
            objectAttrDefinitionNode.Tag = AnnotationTargetType.PackageAttributeDefinition;
            relTypeNode.Tag = AnnotationTargetType.PackageRelationshipType;
            relAttrDefinitionNode.Tag = AnnotationTargetType.PackageRelAttributeDefinition;
            packageNode.Tag = AnnotationTargetType.Package;
            attrDefinitionNode.Tag = AnnotationTargetType.AttributeDefinition;

            #endregion


            // Added last; Dock.Fill then makes the tree fill the anchored panel as the dialog
            // resizes.
            this.panelTargetTypes.Controls.Add(m_pTreeTargetTypes);
        }

        /// <summary>
        /// SearchAnnotationTargetDialog: on load.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void SearchAnnotationTargetDialog_Load(object sender, EventArgs e)
        {
            // Styling is applied on load, after construction; the icon set in the constructor is
            // assigned again here.
            this.ApplyStyle();

            this.Icon = Properties.Resources.App;
        }

        /// <summary>
        /// Annotation type: select (opens a dialog where location of the type can be browsed).
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void buttonAnnotationTypeSelect_Click(object sender, EventArgs e)
        {
            ObjTypeSelectDialog objTypeSelectDialog = new ObjTypeSelectDialog();

            // Cancelling the browser keeps the previous selection and combo box text.
            if (objTypeSelectDialog.ShowDialog() != DialogResult.OK) return;

            ObjTypeSelected(objTypeSelectDialog.ObjectTypeInfo);
        }

        /// <summary>
        /// Objects type selected.
        /// </summary>
        /// <param name="objectTypeInfo">The object type info.</param>
        private void ObjTypeSelected(ObjectTypeInfo objectTypeInfo)
        {
            m_pSelectedObjType = objectTypeInfo;
            // Only the name is displayed; this code adds no items to the combo box list.
            comboBoxAnnotationType.Text = objectTypeInfo.Name;
        }

        /// <summary>
        /// Search (executes the search and closes the dialog returning OK).
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void buttonSearch_Click(object sender, EventArgs e)
        {
            // The stored type's id decides the search, not the combo box text; a null or empty id
            // shows a warning and keeps the dialog open.
            string strOccObjTypeId = m_pSelectedObjType.Id;
            if (string.IsNullOrEmpty(strOccObjTypeId))
            {
                MessageBox.Show("Please select the annotation type!", CL10nHelper.L10n("General.Note"),
                                       MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            // Lazy query over top-level nodes, evaluated inside the foreach; with Packages and
            // Attribute types unchecked, four service calls are made.
            IEnumerable<AnnotationTargetType> selectedTargetTypes = m_pTreeTargetTypes.Nodes.OfType<TreeListNode>().Where(n => n.Checked).Select(n => (AnnotationTargetType)n.Tag);
            List<AnnotationTargetInfo> lResults = new List<AnnotationTargetInfo>();
            try
            {
                foreach (var targetType in selectedTargetTypes)
                {
                    AnnotationTargetInfo[] annTargets;
                    // Each kind's matches are appended in tree order, so results are grouped by
                    // target kind.
                    Service.AnnotationTargetFindAnnotated(targetType, strOccObjTypeId, out annTargets);
                    lResults.AddRange(annTargets);
                }
                // Setting DialogResult closes the modal dialog; SearchResult is assigned only
                // after every call has returned.
                SearchResult = lResults.ToArray();
                DialogResult = DialogResult.OK;
            }
            catch (ServiceErrorException ex)
            {
                // On a service error the dialog stays open, SearchResult keeps its earlier value,
                // and matches gathered before the failure are discarded; the text comes from the
                // result's ErrorMessage entry.
                MessageBox.Show("Search failed: " + ex.ServiceResult["ErrorMessage"].ToString(), "Server error:", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
    }
}
