using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Windows.Forms;
using RaltaDor.IceNet.Client.Studio.Controls.ChartUtils;
using RaltaDor.IceNet.Client.Studio.Controls.Documentation;
using RaltaDor.IceNet.Client.Studio.Controls.ModelChart;
using RaltaDor.IceNet.Client.Studio.Resources.Texts;
using RaltaDor.IceNet.Client.Studio.UI;
using RaltaDor.IceNet.Client.Studio.WebProxy;

namespace RaltaDor.IceNet.Client.Studio.Controls.Dialogs
{
    /// <summary>
    /// Chooses which relationship types of an object are expanded on a data chart (checked list of
    /// RelComboItem) and on which side of the object the related objects go.
    /// </summary>
    public class CChartRelExpandDialog : FieldDialog
    {
        /// <summary>
        /// Filled by the caller with RelComboItem entries; only the checked ones count.
        /// </summary>
        public CheckedListBox checkedListBoxRels;
        /// <summary>
        /// All four radio buttons sit in the same fields panel, so checking one unchecks the
        /// others.
        /// </summary>
        public RadioButton radioButtonTop, radioButtonBottom, radioButtonLeft, radioButtonRight;

        public CChartRelExpandDialog()
        {
            Text = CL10nHelper.L10n("ContextMenu.ShowRelationshipsDetails");
            checkedListBoxRels = AddField("General.RelationshipTypes", new CheckedListBox { Height = 140, CheckOnClick = true });
            radioButtonTop = AddField("ContextMenu.AlignTop", new RadioButton());
            radioButtonBottom = AddField("ContextMenu.AlignBottom", new RadioButton());
            radioButtonLeft = AddField("ContextMenu.AlignLeft", new RadioButton());
            radioButtonRight = AddField("ContextMenu.AlignRight", new RadioButton());
        }

        /// <summary>Outgoing relationships place the related objects to the right, incoming to the left.</summary>
        public void SetDefaultRadioButton(RelDirection direction)
        {
            (direction == RelDirection.Forward ? radioButtonRight : radioButtonLeft).Checked = true;
        }
    }

    /// <summary>
    /// Chooses the related objects of an object to show on a data chart (those already on the chart
    /// are left out) and the side they are placed on.
    /// </summary>
    public class SelectRelatedObjectsDialog : FieldDialog
    {
        private readonly CheckedListBox m_pObjects;
        private readonly ComboBox m_pLayout;

        /// <summary>
        /// htChartObjects is keyed by object id; when it is null, every related object is offered.
        /// </summary>
        public SelectRelatedObjectsDialog(IDataService pService, Hashtable htChartObjects, NameTextStyle textStyle, string objectName,
            string objectTypeName, string objectTypeDisplayName, RelDirection direction, RelationshipInfo[] aRelationshipInfo)
        {
            Service = pService;
            Text = objectName + " (" + (textStyle == NameTextStyle.Name ? objectTypeName : objectTypeDisplayName) + ")";
            m_pObjects = AddField("General.Objects", new CheckedListBox { Height = 160, CheckOnClick = true });
            foreach (RelationshipInfo relationship in aRelationshipInfo)
            {
                // The related object is on the far end of each relationship: ObjectTo when
                // following it forward, ObjectFrom otherwise.
                ObjectInfo related = direction == RelDirection.Forward ? relationship.ObjectTo : relationship.ObjectFrom;
                if (htChartObjects != null && htChartObjects.ContainsKey(related.Id))
                    continue;
                // Items start checked. An object reached through two relationships is listed
                // twice, and if both entries stay checked it appears twice in SelectedObjects.
                m_pObjects.Items.Add(new ListSelectDialogEntry(related.Name + " [" + relationship.RelTypeDisplayName + "]", related), true);
            }
            // The first item (Right) is preselected by AddChoice, so Forward keeps Right and only
            // the other direction has to switch to Left.
            m_pLayout = AddChoice("ContextMenu.Align", new object[] { ObjLayout.Right, ObjLayout.Left, ObjLayout.Top, ObjLayout.Bottom });
            if (direction != RelDirection.Forward)
                m_pLayout.SelectedItem = ObjLayout.Left;
        }

        /// <summary>
        /// Stays null until OK has run Apply.
        /// </summary>
        public ObjectInfo[] SelectedObjects { get; private set; }
        /// <summary>
        /// Never null: every item is an ObjLayout, the list cannot be typed into, and AddChoice
        /// selects the first item.
        /// </summary>
        public ObjLayout ObjectLayout => (ObjLayout)m_pLayout.SelectedItem;

        protected override bool Apply()
        {
            List<ObjectInfo> objects = new List<ObjectInfo>();
            foreach (ListSelectDialogEntry entry in m_pObjects.CheckedItems)
                objects.Add((ObjectInfo)entry.Value);
            SelectedObjects = objects.ToArray();
            return true;
        }
    }

    /// <summary>
    /// Shows an object type, a relationship type or a whole package on a new model chart, laid out
    /// the chosen way.
    /// </summary>
    public class ExportObjectTypeAsChartDialog : FieldDialog
    {
        private readonly IMainForm m_pMainForm;
        private readonly string m_id;
        private readonly MetaType m_metaType;
        private readonly ComboBox m_pLayout;

        public ExportObjectTypeAsChartDialog(IDataService pService, IMainForm pMainForm, string id, MetaType metaType)
        {
            Service = pService;
            m_pMainForm = pMainForm;
            m_id = id;
            m_metaType = metaType;
            Text = CL10nHelper.L10n("ContextMenu.NewChart");
            m_pLayout = AddChoice("ContextMenu.LayoutHierarchic", new object[] { ChartLayoutMode.Hierarchic, ChartLayoutMode.Orthogonal, ChartLayoutMode.Symmetric, ChartLayoutMode.Tree });
        }

        protected override bool Apply()
        {
            ModelChartControl pChart = new ModelChartControl(Service, m_pMainForm, typeof(ModelChartControl).Name, CL10nHelper.L10n("ContextMenu.NewChart"));
            // Any other meta type leaves the chart empty, but it is still laid out and shown.
            switch (m_metaType)
            {
                case MetaType.Package:
                    pChart.DisplayPackage(m_id);
                    break;
                case MetaType.ObjectType:
                    Service.ObjTypeGetInfo(m_id, out ObjectTypeInfo objType);
                    pChart.DisplayObjectType(objType.Name, objType.Id);
                    break;
                case MetaType.RelationType:
                    Service.RelTypeGetInfo(m_id, out RelTypeInfo relType);
                    pChart.DisplayRelType(relType.Name, relType.Id);
                    break;
            }
            // Runs after the content is added, so the layout covers the objects just put on the
            // chart.
            pChart.Layout((ChartLayoutMode)m_pLayout.SelectedItem);
            m_pMainForm.DisplayControl(pChart, DisplayStyle.Document);
            return true;
        }
    }

    /// <summary>
    /// Writes a model chart of each object type of a package as an image file (into a folder, for
    /// the documentation) and reports each file (ChartCreated).
    /// </summary>
    internal class PackageChartExporter
    {
        private readonly IDataService m_pService;
        private readonly IMainForm m_pMainForm;
        private readonly string m_packageId;
        private readonly string m_baseDir;
        private readonly bool m_showCharts;

        public PackageChartExporter(IDataService pService, IMainForm pMainForm, string packageId, string baseDir, bool showCharts)
        {
            m_pService = pService;
            m_pMainForm = pMainForm;
            m_packageId = packageId;
            m_baseDir = baseDir;
            m_showCharts = showCharts;
        }

        public ImageFormat ImageFormat { get; set; } = ImageFormat.Emf;

        public event ChartCreatedEventHandler ChartCreated;

        public void ExportPackage()
        {
            // If the service call fails, nothing is written and ChartCreated never fires. An empty
            // package also writes nothing.
            if (!m_pService.PackageGetObjTypes(m_packageId, out ObjectTypeInfo[] aObjTypes))
                return;
            int step = 0;
            foreach (ObjectTypeInfo objType in aObjTypes)
            {
                ModelChartControl pChart = new ModelChartControl(m_pService, m_pMainForm, typeof(ModelChartControl).Name, objType.DisplayName);
                pChart.DisplayObjectType(objType.Name, objType.Id);
                pChart.Layout(ChartLayoutMode.Hierarchic);
                // EMF keeps "emf"; other formats use the format's name in lower case, e.g.
                // ImageFormat.Png gives "png" and Jpeg gives "jpeg". Two types with the same Name
                // write to the same file, and the later one overwrites the earlier.
                string fileName = Path.Combine(m_baseDir, objType.Name + "." + (ImageFormat.Equals(ImageFormat.Emf) ? "emf" : ImageFormat.ToString().ToLowerInvariant()));
                using (Metafile pMetafile = pChart.Chart.ExportMetafile(false, false, false))
                    pMetafile.Save(fileName, ImageFormat);
                if (m_showCharts)
                    m_pMainForm.DisplayControl(pChart, DisplayStyle.Document);
                // Arguments are the total count and the 1-based step: for 3 types the steps are 1,
                // 2, 3.
                ChartCreated?.Invoke(aObjTypes.Length, ++step, objType.Name, fileName);
            }
        }
    }

    /// <summary>
    /// Writes the chart objects of a folder (model, data, package and organization charts) as image
    /// files into a chosen folder.
    /// </summary>
    public class FolderChartsExportDialog : FieldDialog
    {
        private readonly IMainForm m_pMainForm;
        private readonly TextBox m_pTarget;

        public FolderChartsExportDialog(IDataService pService, IMainForm pMainForm)
        {
            Service = pService;
            m_pMainForm = pMainForm;
            Text = CL10nHelper.L10n("ContextMenu.ExportCharts");
            m_pTarget = AddText("General.Folder");
            m_pTarget.Text = Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments);
        }

        public string FolderId { get; set; }

        protected override bool Apply()
        {
            // A missing target folder or a failed listing keeps the dialog open without a message.
            if (!Directory.Exists(m_pTarget.Text) || !Service.FolderGetObjects(FolderId, out ObjectInfo[] aObjects))
                return false;
            foreach (ObjectInfo obj in aObjects)
            {
                // Only file objects whose type name ends in "ModelChart" are exported.
                if (!obj.IsFile || !obj.ObjTypeName.EndsWith("ModelChart"))
                    continue;
                ModelChartControl pChart = new ModelChartControl(Service, m_pMainForm, typeof(ModelChartControl).Name, obj.Name);
                // Charts that fail to load are skipped silently.
                if (!pChart.LoadChart(obj.Id))
                    continue;
                using (Metafile pMetafile = pChart.Chart.ExportMetafile(false, false, false))
                    pMetafile.Save(Path.Combine(m_pTarget.Text, obj.Name + ".emf"), ImageFormat.Emf);
            }
            return true;
        }
    }
}
