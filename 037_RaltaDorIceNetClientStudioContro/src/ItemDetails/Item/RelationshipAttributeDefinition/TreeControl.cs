using System;
using System.Windows.Forms;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;
using RaltaDor.IceNet.Client.Studio.Resources.Images.Utils;
using RaltaDor.IceNet.Client.Studio.Resources.Texts;
using RaltaDor.IceNet.Client.Studio.WebProxy;

namespace RaltaDor.IceNet.Client.Studio.Controls.ItemDetails.Item.RelationshipAttributeDefinition
{
    /// <summary>
    /// The relationship attribute definitions that use an attribute type (read only): relationship
    /// type, name, display name and description.
    /// </summary>
    internal class TreeControl : ContentTreeListBase
    {
        private readonly string m_attrTypeId;

        internal TreeControl(string attrTypeId, int maximumHeight)
        {
            m_attrTypeId = attrTypeId;
            MaximumHeight = maximumHeight;
            Anchor = AnchorStyles.Left | AnchorStyles.Top | AnchorStyles.Right;
            OptionsView.ShowIndicator = false;
            OptionsView.ShowRoot = false;
            OptionsCustomization.AllowFilter = false;
            OptionsBehavior.Editable = false;
            StateImageList = CImageHelper.ImageList;
            AddColumn("RelationshipType", CL10nHelper.L10n("General.RelationshipType"), 0);
            AddColumn("Name", CL10nHelper.L10n("General.Name"), 1);
            AddColumn("DisplayName", CL10nHelper.L10n("General.DisplayName"), 2);
            AddColumn("Description", CL10nHelper.L10n("General.Description"), 3);
        }

        private void AddColumn(string name, string caption, int index)
        {
            TreeListColumn column = Columns.Add();
            column.Name = name;
            column.Caption = caption;
            column.VisibleIndex = index;
        }

        internal bool DisplayRelationshipAttributeDefinitions(RelAttrDefInfo[] aDefinitions)
        {
            try
            {
                // The image index is looked up once and used for every row.
                int image = CImageHelper.GetIndex("System-RelationshipAttributes");
                BeginUnboundLoad();
                foreach (RelAttrDefInfo definition in aDefinitions)
                {
                    RelTypeInfo relType;
                    // The relationship type is shown by its display name. If it can't be read, its
                    // raw id is shown instead.
                    string relTypeName = ControlsConfig_Service.RelTypeGetInfo(definition.RelTypeId, out relType) ? relType.DisplayName : definition.RelTypeId;
                    // A parent of -1 appends at root level; one image serves as normal, selected
                    // and state image.
                    TreeListNode node = AppendNode(new object[] { relTypeName, definition.Name, definition.DisplayName, definition.Description }, -1, image, image, image);
                    node.Tag = definition;
                }
                EndUnboundLoad();
                FitHeightToContent();
                return true;
            }
            catch (Exception)
            {
                // Any failure is reported as false rather than thrown.
                return false;
            }
        }

        /// <summary>
        /// Read on every use, so a service replaced in ControlsConfig is picked up.
        /// </summary>
        private static IDataService ControlsConfig_Service => UI.Configuration.ControlsConfig.Settings.DataService;
    }
}
