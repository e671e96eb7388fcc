using System.Web.UI;
using RaltaDor.IceNet.Core.Model;

namespace RaltaDor.IceNet.Web.UI {
    /// <summary>
    /// An additional paramter class that is eventually used ain attr value
    /// based events
    /// </summary>
    public class ControlEventArgs {
        // variables.
        private Control m_pControl;

        /// <summary>
        /// Event argument constructor.
        /// </summary>
        /// <param name="pControl">the control.</param>
        public ControlEventArgs(Control pControl) {
            // No null check; the receiver gets whatever control was passed.
            m_pControl = pControl;
        }

        /// <summary>
        /// Gets the control.
        /// </summary>
        public Control Control {
            get { return m_pControl; }
        }
    }
}
