using System;
using System.Collections.Generic;
using System.Windows.Forms;
using RaltaDor.IceNet.Client.Studio.Controls.Common;
using RaltaDor.IceNet.Client.Studio.UI;
using RaltaDor.IceNet.Client.Studio.WebProxy;

namespace RaltaDor.IceNet.Client.Studio.Controls.RelationshipAttributes
{
    /// <summary>
    /// Panel with the attribute values of one relationship (its type and both ends above the
    /// grid). An edited value is stored through RelationshipSetAttrValues; a failed store shows
    /// the service message and reloads the values.
    /// </summary>
    public class RelationshipAttributesControl : BaseControl, IRelationshipAttributesControl
    {
        private readonly Label m_pHeader = new Label();
        private readonly AttributeValuesGrid m_pGrid = new AttributeValuesGrid();
        private readonly Dictionary<string, string> m_attrDefNames = new Dictionary<string, string>();
        private string m_relationshipId;

        public RelationshipAttributesControl(IDataService pService, IMainForm pMainForm, string id, string title)
            : base(pService, pMainForm, id, title)
        {
            m_pHeader.Dock = DockStyle.Top;
            m_pHeader.AutoSize = false;
            m_pHeader.Height = 22;
            m_pHeader.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            m_pGrid.Dock = DockStyle.Fill;
            Controls.Add(m_pGrid);
            Controls.Add(m_pHeader);
            m_pGrid.ValueEdited += StoreValue;
            Enabled = false;
        }

        public void DisplayAttributes(string relationshipId)
        {
            m_relationshipId = relationshipId;
            if (string.IsNullOrEmpty(relationshipId))
            {
                m_pHeader.Text = string.Empty;
                m_pGrid.Clear();
                Enabled = false;
                return;
            }
            try
            {
                RelationshipInfo sInfo;
                Service.RelationshipGetInfo(relationshipId, out sInfo);
                m_pHeader.Text = sInfo.ObjectFrom.Name + " \u2192 " + sInfo.RelTypeDisplayName + " \u2192 " + sInfo.ObjectTo.Name;
                AttrValueInfo[] aValues;
                Service.RelationshipGetAttrValues(relationshipId, out aValues);
                m_pGrid.Display(aValues, RelAttrDefName);
                Enabled = true;
            }
            catch (ServiceErrorException e1)
            {
                m_pGrid.Clear();
                Enabled = false;
                MessageBox.Show("Can't show attributes: " + e1.ServiceResult[CFaultCodes.s_ErrorMessage], "Server error:");
            }
        }

        private string RelAttrDefName(AttrValueInfo value)
        {
            string name;
            if (!m_attrDefNames.TryGetValue(value.AttrDefId ?? string.Empty, out name))
            {
                try
                {
                    RelAttrDefInfo sInfo;
                    Service.RelAttrDefGetInfo(value.AttrDefId, out sInfo);
                    name = string.IsNullOrEmpty(sInfo.DisplayName) ? sInfo.Name : sInfo.DisplayName;
                }
                catch (Exception)
                {
                    name = value.AttrDefId;
                }
                m_attrDefNames[value.AttrDefId ?? string.Empty] = name;
            }
            return name;
        }

        private void StoreValue(AttrValueInfo value)
        {
            try
            {
                Service.RelationshipSetAttrValues(m_relationshipId, new[] { value });
                OnContentChanged();
            }
            catch (ServiceErrorException e1)
            {
                MessageBox.Show("Can't set attribute value: " + e1.ServiceResult[CFaultCodes.s_ErrorMessage], "Server error:");
                // The grid is still ending the edit that reported the value: it is redrawn once that edit has ended.
                BeginInvoke(() => DisplayAttributes(m_relationshipId));
            }
        }
    }
}
