using System;
using System.Collections.Generic;
using System.Windows.Forms;
using RaltaDor.IceNet.Client.Studio.Controls.Common;
using RaltaDor.IceNet.Client.Studio.UI;
using RaltaDor.IceNet.Client.Studio.WebProxy;

namespace RaltaDor.IceNet.Client.Studio.Controls.ObjectAttributes
{
    /// <summary>
    /// Panel with the name, description and attribute values of one object. The name and
    /// description are stored through ObjectUpdate when their box is left (or Enter is pressed),
    /// which raises ItemDetailsChanged; an edited attribute value is stored through
    /// ObjectSetAttrValues. A failed store shows the service message and reloads the object.
    /// </summary>
    public class ObjectAttributesControl : BaseControl, IObjectAttributesControl
    {
        private readonly TextBox m_pName = new TextBox();
        private readonly TextBox m_pDescription = new TextBox();
        private readonly Label m_pType = new Label();
        private readonly AttributeValuesGrid m_pGrid = new AttributeValuesGrid();
        /// <summary>
        /// Attribute definition names by id, filled on demand and never cleared; a null id is keyed
        /// as an empty string.
        /// </summary>
        private readonly Dictionary<string, string> m_attrDefNames = new Dictionary<string, string>();
        private ObjectInfo m_objectInfo;
        private string m_objectId;

        public ObjectAttributesControl(IDataService pService, IMainForm pMainForm, string id, string title)
            : base(pService, pMainForm, id, title)
        {
            TableLayoutPanel pHeader = new TableLayoutPanel { Dock = DockStyle.Top, ColumnCount = 2, RowCount = 3, AutoSize = true };
            pHeader.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
            pHeader.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100));
            pHeader.Controls.Add(new Label { Text = L10n("General.Name"), AutoSize = true, Anchor = AnchorStyles.Left }, 0, 0);
            pHeader.Controls.Add(m_pName, 1, 0);
            pHeader.Controls.Add(new Label { Text = L10n("General.Description"), AutoSize = true, Anchor = AnchorStyles.Left }, 0, 1);
            pHeader.Controls.Add(m_pDescription, 1, 1);
            pHeader.Controls.Add(new Label { Text = L10n("General.Type"), AutoSize = true, Anchor = AnchorStyles.Left }, 0, 2);
            pHeader.Controls.Add(m_pType, 1, 2);
            m_pName.Dock = DockStyle.Fill;
            m_pDescription.Dock = DockStyle.Fill;
            m_pType.Dock = DockStyle.Fill;
            m_pType.AutoSize = true;
            m_pGrid.Dock = DockStyle.Fill;
            Controls.Add(m_pGrid);
            // Added after the grid so that docking gives the header the top and the fill-docked
            // grid the rest.
            Controls.Add(pHeader);
            // Both Leave and Enter store. After Enter has stored an edit, the following Leave
            // finds nothing changed and makes no call.
            m_pName.Leave += (s, e) => StoreHeader();
            m_pDescription.Leave += (s, e) => StoreHeader();
            m_pName.KeyDown += Header_KeyDown;
            m_pDescription.KeyDown += Header_KeyDown;
            m_pGrid.ValueEdited += StoreValue;
            // Disabled until an object is shown, so nothing can be edited without one.
            Enabled = false;
        }

        public event ItemDetailsChangedHandler ItemDetailsChanged;

        /// <summary>The id of the object on show, or null.</summary>
        public string ObjectId
        {
            get { return m_objectId; }
        }

        public void DisplayAttributes(string objectId)
        {
            // The id is stored before loading, even when the load below fails.
            m_objectId = objectId;
            // Null or empty clears the panel and disables it.
            if (string.IsNullOrEmpty(objectId))
            {
                m_pName.Text = m_pDescription.Text = m_pType.Text = string.Empty;
                m_pGrid.Clear();
                Enabled = false;
                return;
            }
            try
            {
                ObjectDetail sDetail;
                Service.ObjectGetDetails(objectId, out sDetail);
                // The loaded info is the base that StoreHeader compares with and updates.
                m_objectInfo = sDetail.ObjInfo;
                m_pName.Text = m_objectInfo.Name;
                m_pDescription.Text = m_objectInfo.Description;
                m_pType.Text = m_objectInfo.ObjTypeDisplayName;
                m_pGrid.Display(sDetail.AttrValues, AttrDefName);
                Enabled = true;
            }
            catch (ServiceErrorException e1)
            {
                m_pGrid.Clear();
                Enabled = false;
                MessageBox.Show("Can't show attributes: " + e1.ServiceResult[CFaultCodes.s_ErrorMessage], "Server error:");
            }
        }

        public void ObjectRename(string objectId, string objectName)
        {
            // A rename only touches the object on show, checked against both the stored id and the
            // loaded info.
            if (objectId == m_objectId && m_objectInfo.Id == objectId)
            {
                m_objectInfo.Name = objectName;
                m_pName.Text = objectName;
            }
        }

        private string AttrDefName(AttrValueInfo value)
        {
            string name;
            // Each definition is fetched once; the display name is preferred and the name is used
            // when it is empty.
            if (!m_attrDefNames.TryGetValue(value.AttrDefId ?? string.Empty, out name))
            {
                try
                {
                    AttrDefInfo sInfo;
                    Service.AttrDefGetInfo(value.AttrDefId, out sInfo);
                    name = string.IsNullOrEmpty(sInfo.DisplayName) ? sInfo.Name : sInfo.DisplayName;
                }
                catch (Exception)
                {
                    // A failed lookup falls back to the id. That fallback is cached too, so the
                    // lookup is not retried.
                    name = value.AttrDefId;
                }
                m_attrDefNames[value.AttrDefId ?? string.Empty] = name;
            }
            return name;
        }

        private void Header_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
            {
                StoreHeader();
                // Marks Enter as handled so it is not processed further by the box.
                e.Handled = true;
            }
        }

        private void StoreHeader()
        {
            // With no object shown there is nothing to store.
            if (m_objectId == null) return;
            // Unchanged text makes no service call. A null description counts as empty, since the
            // box shows it as an empty string; otherwise every Leave would store.
            if (m_pName.Text == m_objectInfo.Name && m_pDescription.Text == (m_objectInfo.Description ?? string.Empty)) return;
            ObjectInfo sInfo = m_objectInfo;
            sInfo.Name = m_pName.Text;
            sInfo.Description = m_pDescription.Text;
            try
            {
                Service.ObjectUpdate(sInfo);
                m_objectInfo = sInfo;
                // Raised only after a successful update. It carries the name even when only the
                // description changed.
                ItemDetailsChanged?.Invoke(this, new ItemRenameEventArgs(ItemType.Object, sInfo.Id, sInfo.Name));
            }
            catch (ServiceErrorException e1)
            {
                MessageBox.Show("Can't update object: " + e1.ServiceResult[CFaultCodes.s_ErrorMessage], "Server error:");
                // Reloading puts back the values the service holds.
                DisplayAttributes(m_objectId);
            }
        }

        private void StoreValue(AttrValueInfo value)
        {
            try
            {
                // One value per call, for the object on show.
                Service.ObjectSetAttrValues(m_objectId, new[] { value });
                OnContentChanged();
            }
            catch (ServiceErrorException e1)
            {
                MessageBox.Show("Can't set attribute value: " + e1.ServiceResult[CFaultCodes.s_ErrorMessage], "Server error:");
                // The grid is still ending the edit that reported the value: it is redrawn once that edit has ended.
                BeginInvoke(() => DisplayAttributes(m_objectId));
            }
        }
    }
}
