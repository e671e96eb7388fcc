using System;
using System.Collections.Generic;
using System.Windows.Forms;
using RaltaDor.IceNet.Client.Studio.WebProxy;

namespace RaltaDor.IceNet.Client.Studio.Controls.Common
{
    /// <summary>
    /// Two-column grid (attribute, value) over a list of attribute values, shared by the object
    /// and relationship attribute panels. Values are edited as text, the form the service keeps
    /// them in; an edited row is reported through ValueEdited with IsValueAssigned set (an empty
    /// text unassigns the value).
    /// </summary>
    internal class AttributeValuesGrid : DataGridView
    {
        private readonly List<AttrValueInfo> m_values = new List<AttrValueInfo>();

        public AttributeValuesGrid()
        {
            AllowUserToAddRows = false;
            AllowUserToDeleteRows = false;
            AllowUserToResizeRows = false;
            RowHeadersVisible = false;
            SelectionMode = DataGridViewSelectionMode.CellSelect;
            AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            BackgroundColor = System.Drawing.SystemColors.Window;
            Columns.Add(new DataGridViewTextBoxColumn { Name = "Attribute", HeaderText = BaseControl.L10n("General.Name"), ReadOnly = true });
            Columns.Add(new DataGridViewTextBoxColumn { Name = "Value", HeaderText = BaseControl.L10n("General.Value") });
            CellEndEdit += Grid_CellEndEdit;
        }

        /// <summary>Raised with the edited value after the user left an edited cell.</summary>
        public event Action<AttrValueInfo> ValueEdited;

        public void Display(AttrValueInfo[] aValues, Func<AttrValueInfo, string> label)
        {
            Rows.Clear();
            m_values.Clear();
            if (aValues == null) return;
            foreach (AttrValueInfo value in aValues)
            {
                m_values.Add(value);
                Rows.Add(label(value), value.IsValueAssigned ? value.Value : string.Empty);
            }
        }

        public void Clear()
        {
            Rows.Clear();
            m_values.Clear();
        }

        private void Grid_CellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex < 0 || e.RowIndex >= m_values.Count || e.ColumnIndex != 1) return;
            AttrValueInfo value = m_values[e.RowIndex];
            string text = Convert.ToString(Rows[e.RowIndex].Cells[1].Value) ?? string.Empty;
            string old = value.IsValueAssigned ? value.Value : string.Empty;
            if (text == old) return;
            value.Value = text;
            value.IsValueAssigned = text.Length > 0;
            m_values[e.RowIndex] = value;
            ValueEdited?.Invoke(value);
        }
    }
}
