using System;

namespace RaltaDor.IceNet.Web.UI
{
    /// <summary>
    /// Specifies a style for datatable rows.
    /// </summary>
    [Obsolete("Use TableBuilder")]
    public enum DataTableBuilderRowStyle
    {
        /// <summary>
        /// Standard row style.
        /// Like other datatable rows.
        /// </summary>
        Standard,
        /// <summary>
        /// Row style that contains buttons and distinguished from other rows.
        /// </summary>
        Button
    }

    /// <summary>
    /// Specifies a style for datatable cells.
    /// </summary>
    [Obsolete("Use TableBuilder")]
    public enum DataTableBuilderCellStyle
    {
        /// <summary>
        /// Standard cell style.
        /// Like other datatable cells.
        /// </summary>
        Standard,
        /// <summary>
        /// Cell style that contains buttons and distinguished from other cells.
        /// </summary>
        Button
    }

    /// <summary>
    /// Specifies a style for datatable headers.
    /// </summary>
    [Obsolete("Use TableBuilder")]
    public enum DataTableBuilderHeaderCellStyle
    {
        /// <summary>
        /// Standard header cell style.
        /// Like other datatable cells.
        /// </summary>
        Standard,
        /// <summary>
        /// Header cell that spans two columns, above an image column and a text column.
        /// </summary>
        ImageAndText
    }
}
