/*
 * Supplies the CSS class names that a TableBuilder applies to detail-form tables, rows, cells and
 * button areas.
 */
using System.Web.UI;
using RaltaDor.IceNet.Web.UI;

namespace RaltaDor.IceNet.Domain.UserManagement.Web.UI.Controls
{
    /// <summary>
    /// Css class for the Details form.
    /// </summary>
    public class DetailsCss : TableBuilder.CssStyles
    {
        public DetailsCss()
        {
            this.ButtonCellCssClass = "ice_details";
            this.ButtonRowCssClass = "ice_details";
            this.CellCssClass = "ice_details";
            // Header cells are the only part given a class other than ice_details.
            this.HeaderCellCssClass = "ice_details_lastcolumn";
            this.RowCssClass = "ice_details";
            this.TableCssClass = "ice_details";
        }
    }
}
