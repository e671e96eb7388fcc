/*
 * Runs model administration authorization for a web control. Subscribers to CustomCheckAuth see
 * the action first and may turn off the built-in check. Otherwise the check goes through
 * CheckModelAuthUtils, using RequiredSysAuth as the system function name.
 */
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Sdk.Utils;
using RaltaDor.IceNet.Web;
using RaltaDor.IceNet.Web.UI;
using RaltaDor.IceNet.Web.Utils;

namespace RaltaDor.IceNet.Domain.Development.Web.UI {
    /// <summary>
    /// Class to support user specific authentication during model management.
    /// </summary>
    public class ModelManagmentControl : IceNetWebControl, IModelManagmentControl {
        public event CheckModelAuthEventHandler CustomCheckAuth;
        private string _requiredSysAuth = "System.Management";

        public string RequiredSysAuth {
            get { return this._requiredSysAuth; }
            set { this._requiredSysAuth = value; }
        }

        /// <summary>
        /// Handlers run before the default check. A handler that wants to deny access must throw
        /// itself, because clearing CheckDefaultAuth alone lets the call return normally.
        /// </summary>
        public void CheckAuth(ModelAdminActions action, params string[] relatedId) {
            CheckModelAuthEventArgs e = new CheckModelAuthEventArgs(action, relatedId);
            if (CustomCheckAuth != null) {
                CustomCheckAuth(this, e);
            }
            if (e.CheckDefaultAuth) {
                CheckModelAuthUtils.CheckAuth(this, action, relatedId);
            }

        }

        /// <summary>
        /// Any exception from CheckAuth yields false, including one from a handler or a failed
        /// repository lookup, not just a denial.
        /// </summary>
        public bool HasAuth(ModelAdminActions action, params string[] relatedId) {
            bool b  = true;
            try {
                CheckAuth(action, relatedId);
            }
            catch {
                b  = false;
            }
            return b;
        }

    }
}
