/*
 * Installs the platform into a repository. Unless SkipDomainSetups is set, it first runs five
 * domain setups in order. It then loads the application model and the platform model from embedded
 * XML, and finally creates any of three config objects that are still missing. Repository and
 * Messages come from SetupBase through the constructor and are shared by every step. InstallAction
 * runs Setup inside ExecuteTransaction with both options left at their defaults, so any exception
 * Setup throws reaches that transaction.
 */
using System;
using System.Reflection;
using System.Text;
using System.Xml;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Domain.AuditTrail.Setup;
using RaltaDor.IceNet.Domain.UnitOfMeasure.Setup;
using RaltaDor.IceNet.Sdk.Platform;
using RaltaDor.IceNet.Sdk.Utils;
using RaltaDor.IceNet.CoreImpl.Model.Base;
using RaltaDor.IceNet.CoreImpl.Base;
using RaltaDor.IceNet.Domain.Lifecycle.Setup;
using RaltaDor.IceNet.Domain.Notification.Setup;
using RaltaDor.IceNet.Domain.UserManagement.Setup;
using RaltaDor.IceNet.Sdk.Xml;

namespace RaltaDor.IceNet.Domain.Platform.Setup {
	/// <summary>
	/// Class whichs sets up the IceNet platform.
	/// </summary>
	public class PlatformSetup : SetupBase {
		/// <summary>
		/// False by default, so the domain setups run unless a caller sets SkipDomainSetups before
		/// calling Setup.
		/// </summary>
		private bool _vSkipDomainSetups;

		private string _pPresetCommonKey;

		public PlatformSetup(IDatabaseRepository pRepository, StringBuilder sbMessages) : base(pRepository, sbMessages) { }

		public bool SkipDomainSetups {
			get { return this._vSkipDomainSetups; }
			set { this._vSkipDomainSetups = value; }
		}

		/// <summary>
		/// Platform setup method, which setup everything that is needed in the IceNet platform
		/// </summary>
		/// <exception cref="AppConfigException"></exception>
		/// <exception cref="ModelException"></exception>
		/// <exception cref="XmlException"></exception>
		public void Setup() {
			Log("*** Starting Platform installation...");

			// The domain setups run in this fixed order and before the platform model. They sit
			// outside the try below, so their exceptions propagate without being logged here.
			if (!SkipDomainSetups) { 
				// Setup domains
				new UserManagementSetup(Repository, Messages).Setup();
				new NotificationSetup(Repository, Messages).Setup();
				new UnitOfMeasureSetup(Repository, Messages).Setup();
				new AuditTrailSetup(Repository, Messages).Setup();
				new LifecycleSetup(Repository, Messages).Setup();
			}

			// Setup the platform
			try {
				Log("Installing Platform model...");
				SetupModel();

				Log("Installing Platform folders...");
				SetupFolders();
			} catch (Exception ex) {
				// The message and stack trace go to the shared log, and the bare throw then
				// rethrows the original exception with its stack intact.
				Log(ex.Message);
				Log("------------");
				Log(ex.StackTrace);
				throw;
			}

			Log("*** ...done.");
		}

		/// <summary>
		/// The application model is updated first because the platform model depends on it. Both
		/// models are embedded resources in the assembly that holds PlatformConfig.
		/// </summary>
		private void SetupModel() {
			// Setup the application model here - the platform model requires it.
			SetupApplicationModel();

			XmlDocument lModelFile = ReflectionUtils.GetXmlResource(typeof(PlatformConfig).Assembly, "RaltaDor.IceNet.Sdk.Platform.ModelXml.IceNet.Platform.icemodel");
			IRepository lSaveContainer = Repository;
			// Only the first child element named Model under the document root is passed to the
			// model updater.
			XmlFactory.CreateModelUpdater(lSaveContainer).UpdateModel(lModelFile.DocumentElement["Model"]);
		}

		private void SetupApplicationModel() {
			XmlDocument lModelFile = ReflectionUtils.GetXmlResource(typeof(PlatformConfig).Assembly, "RaltaDor.IceNet.Sdk.Application.ModelXml.IceNet.Application.icemodel");

			IRepository lSaveContainer = Repository;
			XmlFactory.CreateModelUpdater(lSaveContainer).UpdateModel(lModelFile.DocumentElement["Model"]);
		}

		private void SetupFolders() {
			IObject lCommonCacheConfig, lPlatformConfig, lLdapConfig;

			// Each config object is created only when its key is not found, so a second run leaves
			// existing objects untouched. The config root folder is fetched or created only inside
			// these branches.
			if (!Repository.TryGetObjectByKey("Config.IceNet.CommonCache", out lCommonCacheConfig)) {
				IFolder lConfigFolder = ConfigUtils.GetOrCreateConfigRootFolder(Repository);
				lCommonCacheConfig = Repository.GetObjTypeByName("IceNet.Platform.CommonCacheConfig").CreateObject(lConfigFolder, "Config.IceNet.CommonCache", "");
				lCommonCacheConfig.AddKey("Config.IceNet.CommonCache");
			}

			// Add the underlying config object for the CommonKey
			if (!Repository.TryGetObjectByKey("Config.IceNet.Platform", out lPlatformConfig)) {
				IFolder lConfigFolder = ConfigUtils.GetOrCreateConfigRootFolder(Repository);
				lPlatformConfig = Repository.GetObjTypeByName("IceNet.Platform.PlatformConfig")
					.CreateObject(lConfigFolder, "Config.IceNet.Platform", "");
				lPlatformConfig.AddKey("Config.IceNet.Platform");

				// The CommonKey is written only when the platform config is newly created. A
				// non-empty PresetCommonKey is used as given; otherwise a new HMAC key string is
				// generated. A rerun therefore keeps the key already stored.
				string lCommonKey = !string.IsNullOrEmpty(PresetCommonKey) ? PresetCommonKey : SecurityUtils.HmacCreateKeyString();
				lPlatformConfig.SetAttrValue("IceNet.Platform.PlatformConfig", "CommonKey", lCommonKey);
			}

			// Add the underlying config object for Ldap Settings
			// IceNet.Platform.LdapConfig
			if (!Repository.TryGetObjectByKey("Config.IceNet.Ldap", out lLdapConfig)) {
				IFolder lConfigFolder = ConfigUtils.GetOrCreateConfigRootFolder(Repository);
				lLdapConfig = Repository.GetObjTypeByName("IceNet.Platform.LdapConfig").CreateObject(lConfigFolder, "Config.IceNet.Ldap", "");
				lLdapConfig.AddKey("Config.IceNet.Ldap");
			}

			// Called once after all three checks, whether or not anything was created.
			ConfigUtils.UpdatedConfig(Repository);
		}

		/// <summary>
		/// Must be set before Setup to take effect; null or empty means a key is generated.
		/// </summary>
		public string PresetCommonKey { get => _pPresetCommonKey; set => _pPresetCommonKey = value; }
	}
}
