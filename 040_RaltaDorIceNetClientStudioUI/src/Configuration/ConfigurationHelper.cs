/*
 * Keeps two per-user XML files for the studio: a state document read and written through Get and
 * Set, and a settings document split into a Service section and a GUI section whose entries come
 * from types found by reflection. Load runs its steps in a fixed order: file paths, then
 * state.xml, then settings.xml, then the service and GUI objects. The later steps read the
 * settings root that the earlier ones set, and Load stops at the first step that fails. Getters
 * re-run missing steps lazily, and changes stay in memory until Save or SaveSettings write them to
 * disk.
 */
using System;
using System.Collections;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using System.Xml;
using RaltaDor.IceNet.Client.Studio.UI.Configuration.Settings;

namespace RaltaDor.IceNet.Client.Studio.UI.Configuration
{
	public static class ConfigurationHelper
	{
		#region Variables

		/// <summary>
		/// Per-user folder built by InitializeFileSystem; the initializers test this and the two
		/// file paths for null to decide whether the paths still need building.
		/// </summary>
		static string	s_configurationPath;

		static string	s_statePath;
		/// <summary>
		/// In-memory state document; it stays null until InitializeState succeeds, and GetXmlNode,
		/// Get and Set each retry initialization while it is null.
		/// </summary>
		static XmlDocument	s_pXmlState = null;

		/// <summary>
		/// The same file name is used for the per-user copy and for the default copy next to the
		/// executable, which InitializeSettings copies in on first run.
		/// </summary>
		const	string	c_settingsFile								=	"settings.xml";
		static string	s_settingsPath;
		static XmlDocument	s_pXmlSettingsDocument = null;
		/// <summary>
		/// Root Settings element of the settings document; the Service and GUI sections are its
		/// children.
		/// </summary>
		static XmlElement	s_pXmlSettings = null;
		static ServiceSettings	s_pServiceSettings = null;
		/// <summary>
		/// GUI settings keyed by each ICustomSettings TypeId, which also names that type's element
		/// under GUI.
		/// </summary>
		static Hashtable	s_htGuiSettings = null;

		/// <summary>
		/// The interface is matched by its full name string rather than by Type, so implementers in
		/// the controls assembly are found by name only.
		/// </summary>
		const	string	c_customSettingsInterfaceName				=	"RaltaDor.IceNet.Client.Studio.UI.Configuration.Settings.ICustomSettings";
		const	string	c_assemblyControlsName						=	"RaltaDor.IceNet.Client.Studio.Controls";

		/// <summary>
		/// These three values live only in memory; neither Save nor SaveSettings writes them.
		/// </summary>
		static	bool	s_enableExperimentalFeatures	=	false;
		static	bool	s_enableDebugMode				=	false;
		static	string	s_defaultVaultName				=	null;

		#endregion Variables

		#region INITIALIZING

		/// <summary>
		/// Returns false at the first failing step and leaves the later fields null; the getters
		/// below then try the missing steps again on first use.
		/// </summary>
		public static bool Load()
		{
			if (!InitializeFileSystem())
				return false;

			if (!InitializeState())
				return false;

			if (!InitializeSettings())
				return false;

			if (!InitializeServiceSettings())
				return false;

			if (!InitializeGuiSettings())
				return false;

			return true;
		}
		static bool InitializeState()
		{
			try
			{
				// Paths can still be unset when this runs from a getter instead of from Load.
				if (s_configurationPath == null || s_statePath == null || s_settingsPath == null)
				{
					if (!InitializeFileSystem())
						return false;
				}

				s_pXmlState = new XmlDocument();
				XmlNode pDeclaration = s_pXmlState.CreateXmlDeclaration("1.0", "UTF-8", null);
				s_pXmlState.AppendChild(pDeclaration);

				// If state.xml does not exist or is not well-formed, Load throws, the catch
				// returns false, and Load as a whole fails.
				s_pXmlState.Load(s_statePath);
				return true;
			}
			catch {}
			return false;
		}
		static bool InitializeSettings()
		{
			try
			{
				if (s_configurationPath == null || s_statePath == null || s_settingsPath == null)
				{
					if (!InitializeFileSystem())
						return false;
				}

				s_pXmlSettingsDocument = new XmlDocument();
				XmlNode pDeclaration = s_pXmlSettingsDocument.CreateXmlDeclaration("1.0", "UTF-8", null);
				s_pXmlSettingsDocument.AppendChild(pDeclaration);

				// On first run the per-user file is missing, so a default settings.xml beside the
				// executable is copied in; if that is missing too, the document keeps only its
				// declaration and gets an empty Settings root below.
				if (!File.Exists(s_settingsPath))
				{
					string settingsDefault = Path.Combine(Application.StartupPath, c_settingsFile);
					if (File.Exists(settingsDefault))
					{
						File.Copy(settingsDefault, s_settingsPath);
						s_pXmlSettingsDocument.Load(s_settingsPath);
					}
				}
				else
				{
					s_pXmlSettingsDocument.Load(s_settingsPath);
				}
				// The XPath runs from the document node, so this only matches when Settings is the
				// root element.
				s_pXmlSettings = (XmlElement)s_pXmlSettingsDocument.SelectSingleNode("Settings");
				if (s_pXmlSettings == null)
				{
					s_pXmlSettings = s_pXmlSettingsDocument.CreateElement("Settings");
					s_pXmlSettingsDocument.AppendChild(s_pXmlSettings);
				}
				return true;
			}
			catch {}
			return false;
		}
		static bool InitializeFileSystem()
		{
			try
			{
				s_configurationPath = Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.LocalApplicationData), "RaltaDor" + Path.DirectorySeparatorChar + "ice.NET" + Path.DirectorySeparatorChar + "Studio" + Path.DirectorySeparatorChar + "Configuration");
				System.Version version = typeof(ConfigurationHelper).Assembly.GetName().Version;
				// Worked example: assembly version 2.1.x.y gives LocalApplicationData, RaltaDor,
				// ice.NET, Studio, Configuration, V2.1, so builds that share major and minor
				// numbers share one set of files.
				s_configurationPath = Path.Combine(s_configurationPath, "V" + version.Major.ToString() + "." + version.Minor.ToString());
				if (!Directory.Exists(s_configurationPath))
				{
					// CreateDirectory also creates any missing parent folders along the path.
					Directory.CreateDirectory(s_configurationPath);
				}
				s_statePath = Path.Combine(s_configurationPath, "state.xml");
				s_settingsPath = Path.Combine(s_configurationPath, c_settingsFile);
				return true;
			}
			catch {}
			return false;
		}

		#endregion INITIALIZING

		#region PROPERTIES

		public static bool EnableExperimentalFeatures
		{
			get
			{return s_enableExperimentalFeatures;}
			set
			{s_enableExperimentalFeatures = value;}
		}

		public static bool EnableDebugMode
		{
			get
			{return s_enableDebugMode;}
			set
			{s_enableDebugMode = value;}
		}

        /// <summary>
        /// Builds the paths on first access and returns null when the folder cannot be created.
        /// </summary>
        public static string ConfigurationPath
		{
			get
			{
				if (s_configurationPath == null)
				{
					if (!InitializeFileSystem())
						return null;
				}
				return s_configurationPath;
			}
		}

		#endregion PROPERTIES

		/// <summary>
		/// Writes state.xml first, then serializes and writes settings.xml; if serialization fails,
		/// false is returned after state.xml has already been written.
		/// </summary>
		public static bool Save()
		{
			try
			{
				// A state document without a root element is not written, so an empty document
				// never overwrites the file.
				if (s_pXmlState != null && s_pXmlState.DocumentElement != null)
				{
					// Any exception from adding the declaration is swallowed so the save still
					// goes ahead.
					try
					{
						XmlNode pDeclaration = s_pXmlState.CreateXmlDeclaration("1.0", "UTF-8", null);
						XmlElement pRoot = s_pXmlState.DocumentElement;
						s_pXmlState.InsertBefore(pDeclaration, pRoot);
					}
					catch
					{
					}
					s_pXmlState.Save(s_statePath);
				}

				if (!SerializeSettings())
					return false;

				if (s_pXmlSettingsDocument != null)
				{
					try
					{
						XmlNode pDeclaration = s_pXmlSettingsDocument.CreateXmlDeclaration("1.0", "UTF-8", null);
						XmlElement pRoot = s_pXmlSettingsDocument.DocumentElement;
						s_pXmlSettingsDocument.InsertBefore(pDeclaration, pRoot);
					}
					catch
					{
					}
					s_pXmlSettingsDocument.Save(s_settingsPath);
				}
				return true;
			}
			catch {}
			return false;
		}

		/// <summary>
		/// Does the settings half of Save only; state.xml is left untouched.
		/// </summary>
		public static bool SaveSettings()
		{
			try
			{
				if (!SerializeSettings())
					return false;

				if (s_pXmlSettingsDocument != null)
				{
					try
					{
						XmlNode pDeclaration = s_pXmlSettingsDocument.CreateXmlDeclaration("1.0", "UTF-8", null);
						XmlElement pRoot = s_pXmlSettingsDocument.DocumentElement;
						s_pXmlSettingsDocument.InsertBefore(pDeclaration, pRoot);
					}
					catch
					{
					}
					s_pXmlSettingsDocument.Save(s_settingsPath);
				}
				return true;
			}
			catch {}
			return false;
		}

		public static string DefaultVaultName
		{
			get
			{return s_defaultVaultName;}
			set
			{s_defaultVaultName = value;}
		}


		/// <summary>
		/// The match must be an element; an XPath selecting an attribute or text fails the cast,
		/// and that exception is not caught here.
		/// </summary>
		public static XmlElement GetXmlNode(string identifier)
		{
			if (s_pXmlState == null)
			{
				if (!InitializeState())
					return null;
			}
			// identifier is an XPath expression evaluated from the document node first and then
			// from the root element, so a plain name matches the root or one of its children.
			XmlElement pFound = (XmlElement)s_pXmlState.SelectSingleNode(identifier);
			if (pFound == null && s_pXmlState.DocumentElement != null)
				pFound = (XmlElement)s_pXmlState.DocumentElement.SelectSingleNode(identifier);
			return pFound;
		}
		/// <summary>
		/// Returns null when the state cannot be loaded, when the node is missing, or when it has
		/// no child element called name; otherwise returns that child's text.
		/// </summary>
		public static string Get(string identifier, string name)
		{
			if (s_pXmlState == null)
			{
				if (!InitializeState())
					return null;
			}

			XmlElement pNode = GetXmlNode(identifier);
			if (pNode == null)
				return null;

			XmlElement pElement = (XmlElement)pNode.SelectSingleNode(name);
			if (pElement == null)
				return null;

			return pElement.InnerText;
		}
		/// <summary>
		/// Worked example on an empty document: Set("Window", "Left", 120) creates Window
		/// containing Left with text 120 as the root; Set("Grid", "Width", 80) then appends Grid
		/// containing Width 80 inside Window.
		/// </summary>
		public static bool Set(string identifier, string name, object pValue)
		{
			// Nulls are rejected up front because CreateElement and ToString below need all three
			// arguments.
			if (identifier == null || name == null || pValue == null)
				return false;

			if (s_pXmlState == null)
			{
				if (!InitializeState())
					return false;
			}

			XmlElement pNode = GetXmlNode(identifier);
			if (pNode == null)
			{
				// New elements become the root when the document has none; otherwise they are
				// appended under the existing root element.
				pNode = s_pXmlState.CreateElement(identifier);
				if (s_pXmlState.DocumentElement != null)
					s_pXmlState.DocumentElement.AppendChild(pNode);
				else
					s_pXmlState.AppendChild(pNode);
			}

			XmlElement pElement = (XmlElement)pNode.SelectSingleNode(name);
			if (pElement == null)
			{
				pElement = s_pXmlState.CreateElement(name);
				pNode.AppendChild(pElement);
			}

			// Overwrites any earlier text, so a second Set for the same pair replaces the value
			// rather than adding a sibling.
			pElement.InnerText = pValue.ToString();
			return true;
		}


		/// <summary>
		/// The result of InitializeSettings is ignored; if it failed, InitializeServiceSettings
		/// fails on the null root inside its try block and the getter returns null.
		/// </summary>
		public static ServiceSettings Service
		{
			get
			{
				if (s_pXmlSettingsDocument == null || s_pXmlSettings == null)
				{
					InitializeSettings();
				}

				if (s_pServiceSettings == null)
				{
					if (!InitializeServiceSettings())
						return null;
				}
				return s_pServiceSettings;
			}
		}
		/// <summary>
		/// Returns a table from TypeId to ICustomSettings, or null when the controls assembly
		/// cannot be scanned.
		/// </summary>
		public static Hashtable Gui
		{
			get
			{
				if (s_pXmlSettingsDocument == null || s_pXmlSettings == null)
				{
					InitializeSettings();
				}

				if (s_htGuiSettings == null)
				{
					if (!InitializeGuiSettings())
						return null;
				}
				return s_htGuiSettings;
			}
		}

		/// <summary>
		/// Reuses an existing ServiceSettings object, so references already handed out through
		/// Service see the reloaded values; the result is whatever ReadData reports.
		/// </summary>
		static bool InitializeServiceSettings()
		{
			try
			{
				XmlElement pXmlServiceSettings = (XmlElement)s_pXmlSettings.SelectSingleNode("Service");
				if (pXmlServiceSettings == null)
				{
					pXmlServiceSettings = s_pXmlSettingsDocument.CreateElement("Service");
					s_pXmlSettings.AppendChild(pXmlServiceSettings);
				}

				if (s_pServiceSettings == null)
				{
					s_pServiceSettings = new ServiceSettings();
				}

				return s_pServiceSettings.ReadData(pXmlServiceSettings);
			}
			catch {}
			return false;
		}
		/// <summary>
		/// Replaces the table on every call. Each type implementing the interface needs a
		/// parameterless constructor for Activator. Types whose ReadData returns false stay out of
		/// the table, and two types sharing one TypeId make Add throw, so the method returns false.
		/// </summary>
		static bool InitializeGuiSettings()
		{
			try
			{
				s_htGuiSettings = new Hashtable();
				Assembly controlsAssembly = Assembly.Load(c_assemblyControlsName);
				XmlElement pXmlGUI = (XmlElement)s_pXmlSettings.SelectSingleNode("GUI");
				if (pXmlGUI == null)
				{
					pXmlGUI = s_pXmlSettingsDocument.CreateElement("GUI");
					s_pXmlSettings.AppendChild(pXmlGUI);
				}

				Type[] customControlTypes = controlsAssembly.GetTypes();
				foreach (Type customType in customControlTypes)
				{
					if (customType.FindInterfaces(delegate(Type pInterface, object pCriteria) { return pInterface.FullName == c_customSettingsInterfaceName; }, null).Length > 0)
					{
						ICustomSettings pSettings = (ICustomSettings)Activator.CreateInstance(customType);
						// TypeId serves as both an XPath and an element name, so it has to be a
						// valid XML name.
						XmlElement pXmlSettings = (XmlElement)pXmlGUI.SelectSingleNode(pSettings.TypeId);
						if (pXmlSettings == null)
						{
							pXmlSettings = s_pXmlSettingsDocument.CreateElement(pSettings.TypeId);
							pXmlGUI.AppendChild(pXmlSettings);
						}
						if (pSettings.ReadData(pXmlSettings))
						{
							s_htGuiSettings.Add(pSettings.TypeId, pSettings);
						}
					}
				}

				return true;
			}
			catch {}
			return false;
		}
		/// <summary>
		/// Writes each custom settings object, using the instance held in the table when there is
		/// one and a fresh instance otherwise.
		/// </summary>
		static bool SerializeSettings()
		{
			try
			{
				// InitializeSettings is called only for its side effect; if it fails, the later
				// dereferences throw and the catch returns false.
				if (s_pXmlSettingsDocument == null || s_pXmlSettings == null)
				{
					InitializeSettings();
				}
				if (s_pServiceSettings == null)
				{
					if (!InitializeServiceSettings())
						return false;
				}
				if (s_htGuiSettings == null)
				{
					if (!InitializeGuiSettings())
						return false;
				}

				// The Settings root is looked up again rather than taken from s_pXmlSettings, so
				// writes go under whatever root element the document holds now.
				XmlElement pXmlSettings = (XmlElement)s_pXmlSettingsDocument.SelectSingleNode("Settings");
				if (pXmlSettings == null)
				{
					pXmlSettings = s_pXmlSettingsDocument.CreateElement("Settings");
					s_pXmlSettingsDocument.AppendChild(pXmlSettings);
				}

				XmlElement pXmlServiceSettings = (XmlElement)pXmlSettings.SelectSingleNode("Service");
				if (pXmlServiceSettings == null)
				{
					pXmlServiceSettings = s_pXmlSettingsDocument.CreateElement("Service");
					pXmlSettings.AppendChild(pXmlServiceSettings);
				}
				if (s_pServiceSettings == null)
				{
					s_pServiceSettings = new ServiceSettings();
				}
				// A failed service write stops the method before any GUI section is written.
				if (!s_pServiceSettings.WriteData(pXmlServiceSettings))
					return false;


				Assembly controlsAssembly = Assembly.Load(c_assemblyControlsName);
				XmlElement pXmlGUI = (XmlElement)pXmlSettings.SelectSingleNode("GUI");
				if (pXmlGUI == null)
				{
					pXmlGUI = s_pXmlSettingsDocument.CreateElement("GUI");
					pXmlSettings.AppendChild(pXmlGUI);
				}

				Type[] customControlTypes = controlsAssembly.GetTypes();
				foreach (Type customType in customControlTypes)
				{
					if (customType.FindInterfaces(delegate(Type pInterface, object pCriteria) { return pInterface.FullName == c_customSettingsInterfaceName; }, null).Length > 0)
					{
						// A fresh instance is built for every matching type to get its TypeId;
						// when the table holds none, the fresh instance's defaults are written and
						// then added.
						ICustomSettings pSettings = (ICustomSettings)Activator.CreateInstance(customType);
						if (s_htGuiSettings.Contains(pSettings.TypeId))
							pSettings = (ICustomSettings)s_htGuiSettings[pSettings.TypeId];
						XmlElement pXmlSettings2 = (XmlElement)pXmlGUI.SelectSingleNode(pSettings.TypeId);
						if (pXmlSettings2 == null)
						{
							pXmlSettings2 = s_pXmlSettingsDocument.CreateElement(pSettings.TypeId);
							pXmlGUI.AppendChild(pXmlSettings2);
						}
						// Only objects that were written successfully enter the table; replacing
						// through the indexer keeps keys unique where Add would throw.
						if (pSettings.WriteData(pXmlSettings2))
						{
							if (s_htGuiSettings.Contains(pSettings.TypeId))
							{
								s_htGuiSettings[pSettings.TypeId] = pSettings;
							}
							else
							{
								s_htGuiSettings.Add(pSettings.TypeId, pSettings);
							}
						}
					}
				}

				return true;
			}
			catch {}
			return false;
		}
	}
}
