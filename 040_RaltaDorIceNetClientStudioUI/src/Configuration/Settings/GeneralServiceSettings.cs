/*
 * Moves a single value, DefaultConnection, between a child element of a given XML node and a
 * static field.
 */
using System.Xml;

namespace RaltaDor.IceNet.Client.Studio.UI.Configuration.Settings
{
	public class GeneralServiceSettings
	{
		/// <summary>
		/// The field is static, so every instance shares one value, and the last ReadData or setter
		/// call wins for all of them.
		/// </summary>
		static string	s_defaultConnection		=	null;

		public string DefaultConnection
		{
			get
			{return s_defaultConnection;}
			set
			{s_defaultConnection = value;}
		}

		internal bool WriteData(XmlElement pXmlGeneralServiceSettings)
		{
			XmlElement pXmlDefaultConnection = (XmlElement)pXmlGeneralServiceSettings.SelectSingleNode("DefaultConnection");
			if (pXmlDefaultConnection == null)
			{
				pXmlDefaultConnection = pXmlGeneralServiceSettings.OwnerDocument.CreateElement("DefaultConnection");
				pXmlGeneralServiceSettings.AppendChild(pXmlDefaultConnection);
			}
			pXmlDefaultConnection.InnerText = s_defaultConnection;

			return true;
		}

		/// <summary>
		/// A missing child element is created empty first, so reading it yields an empty string
		/// rather than null, and the element is already there for a later write.
		/// </summary>
		internal bool ReadData(XmlElement pXmlGeneralServiceSettings)
		{
			XmlElement pXmlDefaultConnection = (XmlElement)pXmlGeneralServiceSettings.SelectSingleNode("DefaultConnection");
			if (pXmlDefaultConnection == null)
			{
				pXmlDefaultConnection = pXmlGeneralServiceSettings.OwnerDocument.CreateElement("DefaultConnection");
				pXmlGeneralServiceSettings.AppendChild(pXmlDefaultConnection);
			}
			s_defaultConnection = pXmlDefaultConnection.InnerText;

			return true;
		}
	}
}
