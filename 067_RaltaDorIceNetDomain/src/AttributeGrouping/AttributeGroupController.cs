using System;
using System.Collections.Generic;
using System.Web.UI.WebControls;
using System.Web;
using System.Web.UI;

using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Sdk.Utils;
using RaltaDor.IceNet.Web.UI;

namespace RaltaDor.IceNet.Domain.AttributeGrouping
{
    /// <summary>
    /// After the attribute control has rendered, moves each attribute row under a heading row for
    /// the object type that declares the attribute, with headings ordered by OrderPriority.
    /// </summary>
    public class AttributeGroupController
    {
        #region private
        private IObjectAttributesControl m_pControl;
        private Dictionary<string, List<TableRow>> m_pObjTypeGroups;
        private int m_insertNewRowsAt = 0;
        private int m_maxCellsPerRow = 0;
        private string m_groupingConfigObjectKey;
        private string m_groupingConfigFolderKey;
        #endregion
        #region constructor
        public AttributeGroupController(IObjectAttributesControl pControl, string groupingConfigObjectKey, string groupingConfigFolderKey)
        {
            m_pControl = pControl;
            // Grouping runs only after rendering, when the table is complete.
            m_pControl.RenderingFinished += Control_RenderingFinished;
            m_groupingConfigObjectKey = groupingConfigObjectKey;
            m_groupingConfigFolderKey = groupingConfigFolderKey;
        }
        #endregion
        #region methods
        private void Control_RenderingFinished(object sender, EventArgs e)
        {
            // Rebuilt on each render so rows from an earlier pass are not grouped again.
            m_pObjTypeGroups = new Dictionary<string, List<TableRow>>();
            m_insertNewRowsAt = m_pControl.InsertNewRowsAt;
            m_maxCellsPerRow = m_pControl.Table.GetMaximumCellsPerRow();

            // Arbeite mit einer Kopie des Arrays der Rows, da die Rows nach und nach aus der Tabelle in die Gruppen kopiert werden, wobei sich die Collection ändert
            TableRow[] tRows = new TableRow[m_pControl.Table.Rows.Count];
            m_pControl.Table.Rows.CopyTo(tRows, 0);
            // Gehe alle Rows der Tabelle durch, sortiere die Rows nach den zugewiesenen ObjTypen (bzw. Attributen) in die angelegten Gruppen
            foreach (TableRow tRow in tRows)
            {
                IAttrDef pAttr = m_pControl.GetAttribute(tRow);
                if (pAttr != null)
                {
                    // Finde die zugewiesene Gruppe bzw. lege sie für den ObjType an, falls sie noch nicht existiert
                    if (!m_pObjTypeGroups.ContainsKey(pAttr.ObjType.Name))
                        m_pObjTypeGroups.Add(pAttr.ObjType.Name, new List<TableRow>());

                    m_pObjTypeGroups[pAttr.ObjType.Name].Add(tRow);

                    m_pControl.Table.Rows.Remove(tRow);
                    // Each removed row sat before the insertion point, so the point moves up by
                    // one to keep pointing at the same place.
                    m_insertNewRowsAt--;
                }
            }

            // Sortiere die Gruppenkonfig-Objekte aufsteigend nach der OrderPriority
            GroupConfig[] pGroups = new AttributeGroupingConfigManager(m_pControl.Repository, m_groupingConfigObjectKey, m_groupingConfigFolderKey).GetGroupsForObjType(m_pControl.Repository.GetObjTypeByName(m_pControl.TypeName), true);
            Array.Sort(pGroups, delegate (GroupConfig pGr1, GroupConfig pGr2)
            {
                // A missing priority counts as 0, so such groups sort between negative and
                // positive ones.
                return (pGr1.OrderPriority ?? 0).CompareTo(pGr2.OrderPriority ?? 0);
            });
            // Gehe alle Gruppen-Konfig-Objekte durch
            foreach (GroupConfig pGroup in pGroups)
            {
                if (m_pObjTypeGroups.ContainsKey(pGroup.ObjTypeName))
                {
                    // A negative priority hides the group, and because its rows were already
                    // removed, its attributes are not shown at all. Rows of object types with no
                    // group configuration are dropped the same way.
                    if (pGroup.OrderPriority.HasValue && pGroup.OrderPriority.Value < 0)
                        continue;

                    // Falls back to the object type's display name when the group has no display
                    // name.
                    TableRow pGroupRow = AddGroup(!string.IsNullOrEmpty(pGroup.DisplayName) ? pGroup.DisplayName : ModelUtils.GetDisplayName(m_pControl.Repository.GetObjTypeByName(pGroup.ObjTypeName)));

                    TableRow pLastAddedRow = null;
                    foreach (TableRow pRow in m_pObjTypeGroups[pGroup.ObjTypeName])
                    {
                        // Each row is chained after the previous one, so the rows keep their
                        // original table order under the heading.
                        AddAfter(pRow, pLastAddedRow ?? pGroupRow);
                        pLastAddedRow = pRow;
                    }
                    m_insertNewRowsAt += m_pObjTypeGroups[pGroup.ObjTypeName].Count;
                }
            }
        }

        /// <summary>
        /// Each heading is inserted at the current insertion point, which then moves past it, so
        /// the groups appear in the sorted order.
        /// </summary>
        private TableRow AddGroup(string name)
        {
            TableRow row = new TableRow();
            TableCell cell = new TableCell();
            cell.CssClass = "ice_details";
            // Spans the widest row so the heading covers the full table width.
            cell.ColumnSpan = m_maxCellsPerRow;
            cell.Font.Italic = true;
            cell.Text = HttpUtility.HtmlEncode(name);
            cell.Style[HtmlTextWriterStyle.BackgroundColor] = "rgb(238,238,238)";
            row.Cells.Add(cell);
            m_pControl.Table.Rows.AddAt(m_insertNewRowsAt++, row);
            return row;
        }

        /// <summary>
        /// Does nothing if pAfterRow is not in the table.
        /// </summary>
        private void AddAfter(TableRow pAddRow, TableRow pAfterRow)
        {
            for (int i = 0; i < m_pControl.Table.Rows.Count; i++)
            {
                if (m_pControl.Table.Rows[i] == pAfterRow)
                {
                    m_pControl.Table.Rows.AddAt(i + 1, pAddRow);
                    return;
                }
            }
        }
        #endregion
    }
}
