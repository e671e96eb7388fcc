using System.Xml;

namespace RaltaDor.IceNet.Client.Studio.UI.Configuration.Settings
{
	/// <summary>
	/// One saved connection of the login dialog: a Studio REST service (Url) or a repository
	/// database reached directly (DatabaseServer, DatabaseConnectionString, Vaults).
	/// </summary>
	public class ServiceConnectionSettings
	{
		/// <summary>
		/// Stored in the file as written; ReadData accepts any string, not only these two.
		/// </summary>
		public const string ConnectionType_Database = "Database";
		public const string ConnectionType_RestService = "RestService";

		public string Name { get; set; }
		/// <summary>
		/// ReadData also falls back to this value when the element is missing. An empty element
		/// reads as "" and is kept.
		/// </summary>
		public string ConnectionType { get; set; } = ConnectionType_RestService;
		public string Url { get; set; }
		public string User { get; set; }
		public string Password { get; set; }
		public bool DisableKeepAlive { get; set; }
		public bool DisableExpect100Continue { get; set; }
		public bool UseProxy { get; set; }
		public ServiceConnectionProxySettings Proxy { get; set; } = new ServiceConnectionProxySettings();
		/// <summary>The database family of a database connection.</summary>
		public WebProxy.CDataServiceImpl.DatabaseService DatabaseServer { get; set; }
		public string DatabaseConnectionString { get; set; }
		/// <summary>The vaults configuration (XML) of a database connection.</summary>
		public string Vaults { get; set; }

		/// <summary>
		/// Updates the child elements in place. An element of the same name is overwritten, a
		/// missing one is appended, and elements this class doesn't know are left as they are. The
		/// result is that of the proxy part.
		/// </summary>
		internal bool WriteData(XmlElement pXmlConnection)
		{
			Write(pXmlConnection, "Name", Name);
			Write(pXmlConnection, "ConnectionType", ConnectionType);
			Write(pXmlConnection, "Url", Url);
			Write(pXmlConnection, "User", User);
			Write(pXmlConnection, "Password", Password);
			Write(pXmlConnection, "DisableKeepAlive", DisableKeepAlive.ToString());
			Write(pXmlConnection, "DisableExpect100Continue", DisableExpect100Continue.ToString());
			Write(pXmlConnection, "UseProxy", UseProxy.ToString());
			// Stored as the enum member name, which ReadData turns back with Enum.Parse. Renaming
			// a member makes files written earlier throw there.
			Write(pXmlConnection, "DatabaseServer", DatabaseServer.ToString());
			Write(pXmlConnection, "DatabaseConnectionString", DatabaseConnectionString);
			Write(pXmlConnection, "Vaults", Vaults);

			XmlElement pXmlProxy = (XmlElement)pXmlConnection.SelectSingleNode("Proxy");
			if (pXmlProxy == null)
			{
				pXmlProxy = pXmlConnection.OwnerDocument.CreateElement("Proxy");
				pXmlConnection.AppendChild(pXmlProxy);
			}
			return Proxy.WriteData(pXmlProxy);
		}

		internal bool ReadData(XmlElement pXmlConnection)
		{
			Name = Read(pXmlConnection, "Name");
			ConnectionType = Read(pXmlConnection, "ConnectionType") ?? ConnectionType_RestService;
			Url = Read(pXmlConnection, "Url");
			User = Read(pXmlConnection, "User");
			Password = Read(pXmlConnection, "Password");
			// bool.ToString writes "True" or "False", and this compares with "True" exactly. A
			// hand-edited "true" therefore reads back as false.
			DisableKeepAlive = Read(pXmlConnection, "DisableKeepAlive") == bool.TrueString;
			DisableExpect100Continue = Read(pXmlConnection, "DisableExpect100Continue") == bool.TrueString;
			UseProxy = Read(pXmlConnection, "UseProxy") == bool.TrueString;
			// A missing or empty element leaves DatabaseServer at its current value rather than
			// resetting it.
			string databaseServer = Read(pXmlConnection, "DatabaseServer");
			if (!string.IsNullOrEmpty(databaseServer))
				DatabaseServer = (WebProxy.CDataServiceImpl.DatabaseService)System.Enum.Parse(typeof(WebProxy.CDataServiceImpl.DatabaseService), databaseServer);
			DatabaseConnectionString = Read(pXmlConnection, "DatabaseConnectionString");
			Vaults = Read(pXmlConnection, "Vaults");

			XmlElement pXmlProxy = (XmlElement)pXmlConnection.SelectSingleNode("Proxy");
			// No Proxy element counts as success and keeps the current Proxy object.
			return pXmlProxy == null || Proxy.ReadData(pXmlProxy);
		}

		internal static void Write(XmlElement pXmlParent, string name, string value)
		{
			XmlElement pXmlValue = (XmlElement)pXmlParent.SelectSingleNode(name);
			if (pXmlValue == null)
			{
				pXmlValue = pXmlParent.OwnerDocument.CreateElement(name);
				pXmlParent.AppendChild(pXmlValue);
			}
			// Null is written as an empty element, so a null property reads back as "" rather than
			// null.
			pXmlValue.InnerText = value ?? "";
		}

		internal static string Read(XmlElement pXmlParent, string name)
		{
			XmlElement pXmlValue = (XmlElement)pXmlParent.SelectSingleNode(name);
			// Null only for a missing element. SelectSingleNode takes the first direct child of
			// that name.
			return pXmlValue == null ? null : pXmlValue.InnerText;
		}
	}

	/// <summary>
	/// A proxy set for the smart client itself (instead of the system proxy).
	/// </summary>
	public class ServiceConnectionSmartClientProxySettings
	{
		public string Url { get; set; }
		public bool AuthenticationRequired { get; set; }
		/// <summary>
		/// Get-only: ReadData fills this one instance in place, so references to it stay valid.
		/// </summary>
		public ServiceConnectionProxyAuthenticationSettings Authentication { get; } = new ServiceConnectionProxyAuthenticationSettings();

		internal bool WriteData(XmlElement pXmlSmartClient)
		{
			ServiceConnectionSettings.Write(pXmlSmartClient, "Url", Url);
			ServiceConnectionSettings.Write(pXmlSmartClient, "AuthenticationRequired", AuthenticationRequired.ToString());
			ServiceConnectionSettings.Write(pXmlSmartClient, "User", Authentication.User);
			ServiceConnectionSettings.Write(pXmlSmartClient, "SavePassword", Authentication.SavePassword.ToString());
			// The password is kept only when the user asked to save it.
			ServiceConnectionSettings.Write(pXmlSmartClient, "Password", Authentication.SavePassword ? Authentication.Password : null);
			return true;
		}

		internal bool ReadData(XmlElement pXmlSmartClient)
		{
			Url = ServiceConnectionSettings.Read(pXmlSmartClient, "Url");
			AuthenticationRequired = ServiceConnectionSettings.Read(pXmlSmartClient, "AuthenticationRequired") == bool.TrueString;
			Authentication.User = ServiceConnectionSettings.Read(pXmlSmartClient, "User");
			Authentication.SavePassword = ServiceConnectionSettings.Read(pXmlSmartClient, "SavePassword") == bool.TrueString;
			// Read whatever is stored, regardless of SavePassword. After a write with SavePassword
			// false this is "", because the element is emptied rather than removed.
			Authentication.Password = ServiceConnectionSettings.Read(pXmlSmartClient, "Password");
			return true;
		}
	}

	public class ServiceConnectionProxyAuthenticationSettings
	{
		public string User { get; set; }
		public string Password { get; set; }
		public bool SavePassword { get; set; }
	}

	/// <summary>
	/// A settings class of the controls assembly (037), found by ConfigurationHelper through this
	/// interface and stored under its TypeId in settings.xml.
	/// </summary>
	public interface ICustomSettings
	{
		string TypeId { get; }
		bool WriteData(XmlElement pXmlCustomSettings);
		bool ReadData(XmlElement pXmlCustomSettings);
	}
}
