/*
 * Provides one lazily loaded configuration instance per TConfig, filled by the subclass's
 * parameterless Load rather than from a repository. The first access to Settings builds the
 * instance under a lock, and later accesses return it without locking.
 */
using System;
using RaltaDor.IceNet.Core.Runtime;
using static RaltaDor.IceNet.Sdk.IceNetConfig;
using RaltaDor.IceNet.Sdk.Utils;

namespace RaltaDor.IceNet.Sdk.Implementation {
    public abstract class XmlConfigBase<TConfig> where TConfig: XmlConfigBase<TConfig>, new() {
        #region protected abstract
        protected abstract void Load();
        #endregion protected abstract

        #region public static
        public static TConfig Settings {
            get {
                // Double-checked locking: the outer check skips the lock once the instance exists,
                // and the inner check stops a thread that waited on the lock from loading again.
                // If loading throws, the field stays null and the next access tries again.
                if(s_xmlSettingsObject == null) {
                    lock(c_lockObject) {
                        if(s_xmlSettingsObject == null) {
							var newVal = _createSafeXmlInstance();
							// The barrier keeps writes made while loading from moving after the
							// publishing assignment, so a thread passing the unlocked check never
							// sees a partly filled instance.
							System.Threading.Thread.MemoryBarrier();
                            s_xmlSettingsObject = newVal;
                        }
                    }
                }
                return s_xmlSettingsObject;
            }
        }
		private static TConfig _createSafeXmlInstance() {
			var instance = new TConfig();
			try {
				instance.Load();
			}
			catch(IceNetRuntimeException iceEx) {
				// ErrorCode 1200 passes through unchanged; other failures go to
				// ThrowConfigurationError with the class name.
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
		#endregion public static
 
        #region protected members 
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
        #endregion protected member

        #region private member
        internal static TConfig s_xmlSettingsObject;
        internal static object c_lockObject = new object();
        #endregion private member
    }
}
