using RaltaDor.IceNet.Core.Model;

namespace RaltaDor.IceNet.Web.UI {
    /// <summary>
    /// An additional parameter class that is eventually used ain attr value
    /// based events.
    /// </summary>
    public class AttrValueEventArgs {
        // variables.
        private AttrValue m_pAttrValue;

        /// <summary>
        /// Instantiates the event parameter  with an attr value.
        /// </summary>
        /// <param name="pAttrValue">the attr value.</param>
        public AttrValueEventArgs(AttrValue pAttrValue) {
            // The value is kept as given, including null.
            m_pAttrValue = pAttrValue;
        }

        /// <summary>
        /// Gets the attribute value.
        /// </summary>
        public AttrValue AttrValue {
            get { return m_pAttrValue; }
        }
    }
}
