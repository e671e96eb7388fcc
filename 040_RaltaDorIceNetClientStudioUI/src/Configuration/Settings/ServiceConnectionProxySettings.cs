/*
 * Models the proxy choice as the presence of a smart-client settings object: null means the IE
 * proxy is used, and the XML mirrors this by having or lacking a SmartClient child.
 */
using System.Xml;

namespace RaltaDor.IceNet.Client.Studio.UI.Configuration.Settings
{
	public class ServiceConnectionProxySettings
	{
		ServiceConnectionSmartClientProxySettings m_pSmartClientProxy = null;

		public ServiceConnectionSmartClientProxySettings SmartClient
		{
			get
			{return m_pSmartClientProxy;}
			set
			{m_pSmartClientProxy = value;}
		}
		/// <summary>
		/// Setting false creates default smart-client settings only when none exist, so any
		/// configured values are kept; setting true discards them.
		/// </summary>
		public bool UseIEProxy
		{
			get
			{return m_pSmartClientProxy == null;}
			set
			{
				if (value == true)
				{
					if (m_pSmartClientProxy != null)
						m_pSmartClientProxy = null;
				}
				else
				{
					if (m_pSmartClientProxy == null)
						m_pSmartClientProxy = new ServiceConnectionSmartClientProxySettings();
				}
			}
		}

		/// <summary>
		/// Removes a stale SmartClient element when the IE proxy is chosen, so a later ReadData
		/// does not bring the old smart-client settings back.
		/// </summary>
		internal bool WriteData(XmlElement pXmlServiceConnectionProxySettings)
		{
			XmlElement pXmlSmartClient = (XmlElement)pXmlServiceConnectionProxySettings.SelectSingleNode("SmartClient");
			if (m_pSmartClientProxy == null)
			{
				if (pXmlSmartClient != null)
					pXmlServiceConnectionProxySettings.RemoveChild(pXmlSmartClient);
			}
			else
			{
				if (pXmlSmartClient == null)
				{
					pXmlSmartClient = pXmlServiceConnectionProxySettings.OwnerDocument.CreateElement("SmartClient");
					pXmlServiceConnectionProxySettings.AppendChild(pXmlSmartClient);
				}

				if (!m_pSmartClientProxy.WriteData(pXmlSmartClient))
					return false;
			}

			return true;
		}

		/// <summary>
		/// Reuses an existing settings object when the element is present; if the nested ReadData
		/// fails, this returns false and leaves that object assigned.
		/// </summary>
		internal bool ReadData(XmlElement pXmlServiceConnectionProxySettings)
		{
			XmlElement pXmlSmartClient = (XmlElement)pXmlServiceConnectionProxySettings.SelectSingleNode("SmartClient");
			if (pXmlSmartClient == null)
			{
				m_pSmartClientProxy = null;
			}
			else
			{
				if (m_pSmartClientProxy == null)
					m_pSmartClientProxy = new ServiceConnectionSmartClientProxySettings();

				if (!m_pSmartClientProxy.ReadData(pXmlSmartClient))
					return false;
			}

			return true;
		}
	}
}
