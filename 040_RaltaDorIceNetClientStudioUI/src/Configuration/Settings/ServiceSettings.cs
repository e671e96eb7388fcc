using System.Collections.Generic;
using System.Xml;

namespace RaltaDor.IceNet.Client.Studio.UI.Configuration.Settings
{
	/// <summary>
	/// The "Service" section of settings.xml: the general part (default connection) and the saved
	/// connections, one "Connection" element each, in the order they were added.
	/// </summary>
	public class ServiceSettings
	{
		GeneralServiceSettings m_pGeneral = new GeneralServiceSettings();
		List<ServiceConnectionSettings> m_lConnections = new List<ServiceConnectionSettings>();

		public GeneralServiceSettings General
		{
			get
			{return m_pGeneral;}
		}

		public ServiceConnectionSettings[] Connections
		{
			get
			{return m_lConnections.ToArray();}
		}

		public bool ContainsConnection(string name)
		{
			return Connection(name) != null;
		}

		/// <summary>
		/// The saved connection of that name, or null.
		/// </summary>
		public ServiceConnectionSettings Connection(string name)
		{
			foreach (ServiceConnectionSettings pConnection in m_lConnections)
				if (pConnection.Name == name)
					return pConnection;
			return null;
		}

		/// <summary>
		/// Adds the connection, or replaces a saved one of the same name.
		/// </summary>
		public void AddConnection(ServiceConnectionSettings pConnection)
		{
			ServiceConnectionSettings pExisting = Connection(pConnection.Name);
			if (pExisting != null)
				m_lConnections[m_lConnections.IndexOf(pExisting)] = pConnection;
			else
				m_lConnections.Add(pConnection);
		}

		public bool RemoveConnection(string name)
		{
			ServiceConnectionSettings pExisting = Connection(name);
			return pExisting != null && m_lConnections.Remove(pExisting);
		}

		internal bool WriteData(XmlElement pXmlServiceSettings)
		{
			XmlElement pXmlGeneral = (XmlElement)pXmlServiceSettings.SelectSingleNode("General");
			if (pXmlGeneral == null)
			{
				pXmlGeneral = pXmlServiceSettings.OwnerDocument.CreateElement("General");
				pXmlServiceSettings.AppendChild(pXmlGeneral);
			}
			if (!m_pGeneral.WriteData(pXmlGeneral))
				return false;

			// The connections are written anew, so removed connections leave the file too.
			foreach (XmlNode pXmlOld in pXmlServiceSettings.SelectNodes("Connection"))
				pXmlServiceSettings.RemoveChild(pXmlOld);
			foreach (ServiceConnectionSettings pConnection in m_lConnections)
			{
				XmlElement pXmlConnection = pXmlServiceSettings.OwnerDocument.CreateElement("Connection");
				pXmlServiceSettings.AppendChild(pXmlConnection);
				if (!pConnection.WriteData(pXmlConnection))
					return false;
			}
			return true;
		}

		internal bool ReadData(XmlElement pXmlServiceSettings)
		{
			XmlElement pXmlGeneral = (XmlElement)pXmlServiceSettings.SelectSingleNode("General");
			if (pXmlGeneral == null)
			{
				pXmlGeneral = pXmlServiceSettings.OwnerDocument.CreateElement("General");
				pXmlServiceSettings.AppendChild(pXmlGeneral);
			}
			if (!m_pGeneral.ReadData(pXmlGeneral))
				return false;

			m_lConnections.Clear();
			foreach (XmlElement pXmlConnection in pXmlServiceSettings.SelectNodes("Connection"))
			{
				ServiceConnectionSettings pConnection = new ServiceConnectionSettings();
				if (!pConnection.ReadData(pXmlConnection))
					return false;
				m_lConnections.Add(pConnection);
			}
			return true;
		}
	}
}
