using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;


namespace RaltaDor.IceNet.Web.UI.Controls
{
    #region Enums

    /// <summary>
    /// The button choices that are available for the shown one step wizard window.
    /// </summary>
    public enum MessageBoxButtons
    {
        /// <summary>
        /// Each choice determines which MessageBoxResult values the user can return.
        /// </summary>
        OK,
        OKCancel,
        YesNo,
        YesNoCancel
    }

    /// <summary>
    /// Defines the button the user pressed on the shown one step wizard window.
    /// </summary>
    public enum MessageBoxResult
    {
        /// <summary>
        /// Cancel is possible only with the OKCancel or YesNoCancel choices.
        /// </summary>
        OK,
        Cancel,
        Yes,
        No
    }

    #endregion
}
