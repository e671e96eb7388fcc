/*
 * Loads per-repository configuration objects of type TConfig and keeps one per repository id in a
 * static cache. On each lookup through Settings or GetSettings, the cached item's timestamp is
 * compared with the repository's configuration timestamp from ConfigCacheManager. When the
 * repository's timestamp is newer, the object is reloaded through the subclass's Load. Updated and
 * DiscardCache hand off to ConfigCacheManager, which moves the repository timestamp forward or
 * clears its cached database timestamps. Subclasses name their key and section with
 * ConfigComponentAttribute.
 */
using System;
using System.Collections.Concurrent;
using static RaltaDor.IceNet.Sdk.IceNetConfig;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Runtime;
using RaltaDor.IceNet.Sdk.Utils;

namespace RaltaDor.IceNet.Sdk.Implementation {
    public abstract class RepositoryConfigBase<TConfig> where TConfig: RepositoryConfigBase<TConfig>, new() {
        #region protected abstract
        /// <summary>
        /// Fills a freshly constructed instance from the repository; any exception it throws is
        /// handled by _createSafeInstance.
        /// </summary>
        protected abstract void Load(IRepository pRepository);
        #endregion protected abstract

        #region public static
        [Obsolete("Use Settings property instead.")]
        public static TConfig GetSettings(IRepository pRepository) {
            return _getSettingsCore(pRepository);
        }

        public static ConfigSettings Settings {
            get { return s_propertyObject; }
        }
        
        /// <summary>
        /// A cached item counts as outdated when its stored timestamp is earlier than the
        /// repository's. For example, an item stored at 10:00:00 is reloaded once the repository
        /// reads 10:00:05, but is kept while both are equal. For a repository that is not an
        /// IDatabaseRepository, the timestamp stays at its minimum value until
        /// ConfigCacheManager.UpdatedConfig sets it to the current UTC time.
        /// </summary>
        private static TConfig _getSettingsCore(IRepository pRepository) {
            QueryableConfigItem cachedItem;
            s_cache.TryGetValue(pRepository.Id, out cachedItem);
            if(cachedItem != null) {
                var timestamp = ConfigCacheManager.GetRepositoryTimestamp(pRepository);
                if(cachedItem._configTimestamp < timestamp) {
                    // outdated
                    cachedItem = null;
                }
            }
            if(cachedItem == null) {
				// The timestamp is read before Load runs, so a change stamped while loading is
				// later than the stored value and triggers another reload on the next lookup.
				var timestamp = ConfigCacheManager.GetRepositoryTimestamp(pRepository);
                cachedItem = new QueryableConfigItem(pRepository.Id, timestamp, _createSafeInstance(pRepository));
                s_cache[pRepository.Id] = cachedItem;
            }
            return cachedItem._config;
        }

        private static TConfig _createSafeInstance(IRepository pRepository) {
			var instance = new TConfig();
			try {
				instance.Load(pRepository);
			}
			catch(IceNetRuntimeException iceEx) {
				// ErrorCode 1200 passes through unchanged; every other failure, including
				// non-IceNet exceptions, goes to ThrowConfigurationError with the class name
				// prepended to its message.
				if(iceEx.ErrorCode == 1200)
					throw;
				else {
					ExceptionUtils.ThrowConfigurationError(iceEx, "Error reading Configuration for Class [Name=" + typeof(TConfig).Name + "]: " + iceEx.Message);
				}
			}
			catch(Exception ex) {
				ExceptionUtils.ThrowConfigurationError(ex, "Error reading Configuration for Class [Name=" + typeof(TConfig).Name + "]: " + ex.Message);
			}
            return instance;
        }

        [Obsolete("Use ConfigUtils.UpdatedConfig instead.")]
        public static void Updated(IRepository pRepository) {
            ConfigCacheManager.UpdatedConfig(pRepository);
        }

        public static void DiscardCache() {
            ConfigCacheManager.DiscardCache();
        }

        /// <summary>
        /// Looks up the folder keyed "Config"; when it is absent, creates a child of the root
        /// folder and adds the key so later calls find that folder instead of creating another.
        /// </summary>
        public static IFolder GetOrCreateConfigRootFolder(IRepository pRepository) {
            IFolder ret;
            if(!pRepository.TryGetFolderByKey("Config", out ret)) {
                ret = pRepository.RootFolder.CreateChild("Config", "Configuration Root");
                ret.AddKey("Config");
            }
            return ret;
        }
        #endregion public static

        #region protected members 
        public static string ConfigKey {
            get {
                string configKey = null;

				// Only the attribute declared directly on TConfig is read, since inherit is false;
				// a missing attribute or an empty Key goes to ThrowConfigurationError.
				var at = (ConfigComponentAttribute[])typeof(TConfig).GetCustomAttributes(typeof(ConfigComponentAttribute), false);
				if(at != null && at.Length>0) {
					configKey = at[0].Key;
				}
                if(string.IsNullOrEmpty(configKey)) {
                    ExceptionUtils.ThrowConfigurationError(null, "Configuration Class [Name=" + typeof(TConfig).Name + "] does not specify a ConfigComponent.Key code attribute.");
                }
                return configKey;
            }
        }

        public static string SectionName {
            get {
                string sectionName = null;
                var at = (ConfigComponentAttribute[])typeof(TConfig).GetCustomAttributes(typeof(ConfigComponentAttribute), false);
				if(at != null && at.Length>0) {
					sectionName = at[0].Section;
				}
                if(string.IsNullOrEmpty(sectionName)) {
                    ExceptionUtils.ThrowConfigurationError(null, "Configuration Class [Name=" + typeof(TConfig).Name + "] does not specify a ConfigComponent.Section code attribute.");
                }
                return sectionName;
            }
        }

        protected void ThrowXmlSectionNotFound() {
            ExceptionUtils.ThrowConfigurationError(null, "Configuration Section [Name=" + SectionName + "] for Configuration Class [Name=" + typeof(TConfig).Name + "] not found.");
        }
        protected void ThrowObjectNotFound() {
            ExceptionUtils.ThrowConfigurationError(null, "Configuration Object [Key=" + ConfigKey + "] for Configuration Class [Name=" + typeof(TConfig).Name + "] not found.");
        }
        protected void ThrowFolderNotFound() {
            ExceptionUtils.ThrowConfigurationError(null, "Configuration Folder [Key=" + ConfigKey + "] for Configuration Class [Name=" + typeof(TConfig).Name + "] not found.");
        }
        #endregion protected member

        #region private member
        /// <summary>
        /// Pairs the repository id, the repository timestamp read before loading and the loaded
        /// configuration; the setters are private, so an item is replaced rather than changed.
        /// </summary>
        internal class QueryableConfigItem {
            internal string _repId { get; private set; }
            internal DateTime _configTimestamp { get; private set; }
            internal TConfig _config { get; private set; }
            internal QueryableConfigItem(string repId, DateTime cfgTimestamp, TConfig cfgSettings) {
                _repId = repId;
                _configTimestamp = cfgTimestamp;
                _config = cfgSettings;
            }
        }
        /// <summary>
        /// Static fields of a generic class exist once per closed type, so each TConfig has its own
        /// cache keyed by repository id.
        /// </summary>
        private static ConcurrentDictionary<string, QueryableConfigItem> s_cache = new ConcurrentDictionary<string, QueryableConfigItem>();
        private static ConfigSettings s_propertyObject = new ConfigSettings();
        #endregion private member

        #region private class ConfigSettings
        public sealed class ConfigSettings  {
            public TConfig this[IRepository pRepository] {
                get { return _getSettingsCore(pRepository); }
            }
        }
        #endregion private class ConfigSettings
    }
}
