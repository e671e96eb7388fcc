using System.Xml;

namespace RaltaDor.IceNet.Web.UI {
	/// <summary>
	/// A web.config section hander for app styles
	/// </summary>
	public class StyleConfigHandler : System.Configuration.IConfigurationSectionHandler {

		/// <summary>
		/// Returns the raw XML node; parsing is left to the caller.
		/// </summary>
		public object  Create(object parent, object configContext, XmlNode section) {
			return section;
		}
		
	}

}
