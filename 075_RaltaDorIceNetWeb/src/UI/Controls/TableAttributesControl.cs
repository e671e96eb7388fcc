/*
 * Displays an object's table attributes as a data table: one header cell for each attribute of its
 * template row, then one table row for each value row. Assigning Object first builds the child
 * table through EnsureChildControls and then refills it immediately. Width is kept in step with
 * the inner table.
 */
using RaltaDor.IceNet.Core.Model;

namespace RaltaDor.IceNet.Web.UI.Controls
{
    public class TableAttributesControl : IceNetWebControl
    {
        IceNetTable _pTable;
        RaltaDor.IceNet.Core.Model.IObject _pObject;

        protected override void CreateChildControls()
        {
            _pTable = new IceNetTable();
            _pTable.Width = Width;
            Controls.Add(_pTable);
            base.CreateChildControls();
        }

        public RaltaDor.IceNet.Core.Model.IObject Object
        {
            get
            {
                return _pObject;
            }
            set
            {
                EnsureChildControls();
                _pObject = value;
                // The table is rebuilt on every assignment, and rows from a previous object are
                // cleared first. A null object throws a NullReferenceException when its attributes
                // are read.
                renderAttributes();
            }
        }

        public override System.Web.UI.WebControls.Unit Width
        {
            get
            {
                return base.Width;
            }
            set
            {
                base.Width = value;
                // Before the child controls exist there is no table to update; CreateChildControls
                // later copies the current Width to it.
                if (_pTable != null)
                    _pTable.Width = value;
            }
        }

        private void renderAttributes()
        {
            _pTable.Rows.Clear();
            TableBuilder pTableBuilder = new TableBuilder(_pTable, "",
                TableBuilder.CssStyles.DataTable);

            foreach (RaltaDor.IceNet.Core.Model.AttrValue pArrtval in _pObject.GetTableAttrTemplateRow())
            {
                pTableBuilder.NewHeaderCell(RaltaDor.IceNet.Sdk.Utils.ModelUtils.GetDisplayName(pArrtval.AttrDef));
            }

            foreach (RaltaDor.IceNet.Core.Model.AttrValue[] pAttrRow in _pObject.GetTableAttrValues())
            {
                pTableBuilder.NewRow();
                foreach (RaltaDor.IceNet.Core.Model.AttrValue pArrtval in pAttrRow)
                {
                    // Each cell shows the value's ToString. Cells are added in row order and are
                    // not matched to the headers by name.
                    pTableBuilder.NewCell(pArrtval.Value.ToString());
                }
            }
        }
    }
}
