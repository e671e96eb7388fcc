using System;

using RaltaDor.IceNet.Core.Model;
using System.Web.UI.WebControls;
using System.Web.UI;
using RaltaDor.IceNet.Core.Database;

namespace RaltaDor.IceNet.Web.UI
{
    /// <summary>
    /// Defines a control, that renders the attributes of an IObject.
    /// </summary>
    public interface IObjectAttributesControl
    {
        /// <summary>
        /// Raised once the attribute rows have been rendered, so handlers can add or adjust rows
        /// afterwards.
        /// </summary>
        event System.EventHandler RenderingFinished;

        /// <summary>
        /// Returns the instance of the embedded Table control.
        /// </summary>
        RaltaDor.IceNet.Web.UI.Controls.IceNetTable Table
        {
            // Rows passed to the row lookup methods below belong to this table.
            get;
        }

        /// <summary>
        /// Returns the corresponding IAttrDef for the given row.
        /// </summary>
        IAttrDef GetAttribute(TableRow pRow);

        /// <summary>
        /// Returns the cell control, that was created to hold the value container for the attribute,
        /// which was shown in row pRow.
        /// </summary>
        Control GetValueControl(TableRow pRow);

        /// <summary>
        /// Returns the row index after which or at which new attribute rows shall be inserted. 
        /// Defaults to index of last row.
        /// </summary>
        int InsertNewRowsAt { get; }

        /// <summary>
        /// Returns the cell control, that holds the picker control to pick a new value for the attribute,
        /// which was shown in row pRow.
        /// </summary>
        TableCell CreateOrGetPickerCell(TableRow pRow);

        /// <summary>
        /// Repository the control reads attribute definitions and values from.
        /// </summary>
        IDatabaseRepository Repository { get; }

        /// <summary>
        /// If set, we are rendering a well-known type.
        /// </summary>
        string TypeName { get; }

        /// <summary>
        /// When true, the control shows values without offering edit pickers.
        /// </summary>
        bool ReadOnly { get; }
    }
}
