/*
 * Holds the manifest resource names under which the jQuery and jQuery UI scripts and style sheets
 * are embedded, so other code can refer to them through one constant each.
 */
using System.ComponentModel.Design;
using System.Web;
using System.Web.UI;
using System.Web.UI.Design;
using System.Web.UI.WebControls;

namespace RaltaDor.IceNet.Web.UI
{
    /// <summary>
    /// Each script has an unminified Debug name and a minified name; the two style entries are a
    /// base sheet and a placeholders sheet.
    /// </summary>
    public class JQueryReference
    {
        #region constants

        public const string JQueryScriptReferenceNameDebug = "RaltaDor.IceNet.Web.UI.Script.jquery-3.4.0.js";
        public const string JQueryScriptReferenceName = "RaltaDor.IceNet.Web.UI.Script.jquery-3.4.0.min.js";
        public const string JQueryUiScriptReferenceNameDebug = "RaltaDor.IceNet.Web.UI.Script.jquery-ui-1.12.1.custom.js";
        public const string JQueryUiScriptReferenceName = "RaltaDor.IceNet.Web.UI.Script.jquery-ui-1.12.1.custom.min.js";
        public const string JQueryUiStyleReferenceName = "RaltaDor.IceNet.Web.UI.Styles.jquery-ui-1.12.1.css";
        public const string JQueryUiPlaceholderStyleReferenceName = "RaltaDor.IceNet.Web.UI.Styles.jquery-ui-1.12.1.placeholders.css";

        #endregion
    }
}
