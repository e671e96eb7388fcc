/*
 * Shows policy objects as rows of a multi-select, read-only tree and sends the selected object's
 * Id to every ObjectAttributesControl in the main frame. The constructor sets up the view, image
 * list, columns and selection handler. DisplayObjects then adds one node per ObjectInfo and stores
 * that object in the node's Tag. The selection handler reads the Tag back to pick the object to
 * show.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using DevExpress.XtraTreeList.Columns;

using RaltaDor.IceNet.Client.Studio.Resources.Images.Utils;
using RaltaDor.IceNet.Client.Studio.Resources.Texts;
using RaltaDor.IceNet.Client.Studio.WebProxy;
using DevExpress.XtraTreeList.Nodes;
using RaltaDor.IceNet.Client.Studio.UI.Configuration;
using RaltaDor.IceNet.Client.Studio.Controls.ObjectAttributes;


namespace RaltaDor.IceNet.Client.Studio.Controls.ItemDetails.Item.Policy {
    /// <summary>
    /// Дерево для отображения объектов политики
    /// </summary>
    internal class PolicyObjectsTreeControl : ContentTreeListBase {


        /// <summary>
        /// Image для объектов (используется в иерархии объектов)
        /// </summary>
        private const String c_imageIdObject = "System-Object";

        #region private variables

        private IDataService m_pService;

        private TreeListColumn m_pColumnName;
        private TreeListColumn m_pColumnDescription;
        private TreeListColumn m_pColumnType;
        #endregion


        internal PolicyObjectsTreeControl(IDataService pService, int maximumHeight) {
            m_pService = pService;
            MaximumHeight = maximumHeight;
            Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            OptionsView.ShowIndicator = false;
            OptionsView.ShowRoot = false;
            OptionsSelection.MultiSelect = true;
            OptionsBehavior.Editable = false;
            OptionsCustomization.AllowFilter = false;
            StateImageList = CImageHelper.ImageList;
            AllowDrop = true;
            new Common.Tree.CTreeEventManager(this);
            SelectionChanged += TreePolicyObjects_SelectionChanged;

            // Columns get visible indexes 1 to 4 in creation order: type name, type display name,
            // name, description. The value array in DisplayObjects follows the same order.
            m_pColumnType = Columns.Add();
            m_pColumnType.Name = "TypeName";
            m_pColumnType.Caption = CL10nHelper.L10n("General.Type");
            m_pColumnType.VisibleIndex = 1;
            m_pColumnType = Columns.Add();
            m_pColumnType.Name = "TypeDisplayName";
            m_pColumnType.Caption = CL10nHelper.L10n("General.ObjectTypeDisplayName");
            m_pColumnType.VisibleIndex = 2;
            m_pColumnName = Columns.Add();
            m_pColumnName.Name = "Name";
            m_pColumnName.Caption = CL10nHelper.L10n("General.Name");
            m_pColumnName.VisibleIndex = 3;
            m_pColumnDescription = Columns.Add();

            m_pColumnDescription.Name = "Description";
            m_pColumnDescription.Caption = CL10nHelper.L10n("General.Description");
            m_pColumnDescription.VisibleIndex = 4;



            // Adds a top-level node with no cell values and no Tag. Selecting it does nothing,
            // because the selection handler returns on a null Tag.
            AppendNode(null, -1);           
        }

        private void TreePolicyObjects_SelectionChanged(object sender, EventArgs e) {
            List<TreeListNode> selected = Selection.Cast<TreeListNode>().ToList();

            if (!selected.Any()) {
                return;
            }
            // One selected row is used as is. With several, the focused node wins, falling back to
            // the last row in the selection. For example, with three rows selected and none
            // focused, the third is shown.
            TreeListNode n = selected.Count != 1 ? FocusedNode ?? selected.Last() : selected[0];

            if (n.Tag == null) {
                return;
            }
            // Nodes with a Tag are expected to hold an ObjectInfo, as DisplayObjects stores; any
            // other Tag type would make this cast throw.
            ObjectInfo objInfo = (ObjectInfo)n.Tag;
            ShowObjectAttributes(objInfo);
        }
        /// <summary>
        /// Отобразить аттрибуты объекта в панели аттрибутов объектов
        /// </summary>
        /// <param name="annotationInfo">Объект</param>
        public void ShowObjectAttributes(ObjectInfo annotationInfo) {
            // Every ObjectAttributesControl found receives the same Id; if none exist, nothing is
            // displayed.
            foreach (ObjectAttributesControl control in ControlsConfig.Settings.MainFrame.AllControls.OfType<ObjectAttributesControl>()) {
                control.DisplayAttributes(annotationInfo.Id);
            }
        }



        #region internal methods
        /// <summary>
        /// Отображает объекты в дереве.
        /// </summary>
        /// <param name="aObjects">Отображаемые объекты.</param>
        internal bool DisplayObjects(ObjectInfo[] aObjects) {
            
            // The finally block ends the unbound load and refits the height even if appending
            // throws. The method therefore returns true or propagates the exception, for example
            // on a null array.
            try {
                BeginUnboundLoad();
                // The image index is looked up once and reused for every node.
                int index = CImageHelper.GetIndex(c_imageIdObject);
                foreach (ObjectInfo objInfo in aObjects) {
                    TreeListNode node = AppendNode(new object[] {
                                objInfo.ObjTypeName,
                                objInfo.ObjTypeDisplayName,
                                objInfo.Name,
                                objInfo.Description }, -1, objInfo);
                    node.ImageIndex = index;
                    node.SelectImageIndex = -1;
                    // This index is valid because StateImageList was set in the constructor to the
                    // same CImageHelper list it was looked up from.
                    node.StateImageIndex = index;
                }
                return true;
            }
            finally {
                EndUnboundLoad();
                FitHeightToContent();
            }
        }

        #endregion

    }
}
