using System.Web.UI.WebControls;
using RaltaDor.IceNet.Core.Model;

namespace RaltaDor.IceNet.Web.UI {
    /// <summary>
    /// A control has been selected or a control needs to create an AttrValue (because
    /// of an accept action for example) can leverage this class to give the receiver
    /// the control and the needed AttrValue.
    /// </summary>
    public class AttrValueControlEventArgs {
        // variables
        private WebControl m_pControl;
        /// <summary>
        /// Both fields are set only in the constructor, so the arguments are read-only after
        /// creation.
        /// </summary>
        private AttrValue m_pAttrValue;

        /// <summary>
        /// Event argument constructor.
        /// </summary>
        /// <param name="pControl">the webcontrol itself.</param>
        /// <param name="pAttrValue">its attr value.</param>
        public AttrValueControlEventArgs(WebControl pControl, AttrValue pAttrValue) {
            // Null values are stored without a check; receivers must handle null.
            m_pControl = pControl;
            m_pAttrValue = pAttrValue;
        }

        /// <summary>
        /// Gets the webcontrol.
        /// </summary>
        public WebControl Control {
            get { return m_pControl; }
        }

        /// <summary>
        /// Gets the attr value.
        /// </summary>
        public AttrValue AttrValue {
            get { return m_pAttrValue; }
        }
    }
}
