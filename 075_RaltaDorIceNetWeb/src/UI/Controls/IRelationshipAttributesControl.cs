using System;

using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Database;
using System.Web.UI.WebControls;
using System.Web.UI;

namespace RaltaDor.IceNet.Web.UI.Controls
{
    /// <summary>
    /// Defines a control, that renders the relationship attributes of an IObject.
    /// </summary>
    public interface IRelationshipAttributesControl
    {
        /// <summary>
        /// Raised once the relationship attribute rows have been rendered, so handlers can add or
        /// adjust rows afterwards.
        /// </summary>
        event EventHandler RenderingFinished;

        /// <summary>
        /// Returns the instance of the embedded Table control.
        /// </summary>
        IceNetTable Table
        {
            // Rows passed to the row lookup methods below belong to this table.
            get;
        }

        /// <summary>
        /// Returns the corresponding IAttrDef for the given row.
        /// </summary>
        IRelAttrDef GetRelAttribute(TableRow pRow);

        /// <summary>
        /// Returns the cell control, that was created to hold the value container for the attribute,
        /// which was shown in row pRow.
        /// </summary>
        Control GetRelValueControl(TableRow pRow);

        /// <summary>
        /// Returns the row index after which or at which new attribute rows shall be inserted. 
        /// Defaults to index of last row.
        /// </summary>
        int InsertNewRelRowsAt { get; }

        /// <summary>
        /// Returns the cell control, that holds the picker control to pick a new value for the attribute,
        /// which was shown in row pRow.
        /// </summary>
        TableCell CreateOrGetRelPickerCell(TableRow pRow);

        /// <summary>
        /// Repository the control reads relationship attribute definitions and values from.
        /// </summary>
        IDatabaseRepository Repository { get; }

        /// <summary>
        /// If set, we are rendering a well-known type.
        /// </summary>
        string RelTypeName { get; }

        /// <summary>
        /// When true, relationship values are shown without edit pickers.
        /// </summary>
        bool ReadOnly { get; }
    }
}
