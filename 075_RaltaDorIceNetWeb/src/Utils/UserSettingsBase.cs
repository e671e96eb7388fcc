using System;

using RaltaDor.IceNet.Sdk.Utils;
using RaltaDor.IceNet.Core.Runtime;
using RaltaDor.IceNet.Core.Database;

namespace RaltaDor.IceNet.Web.Utils
{
    /// <summary>
    /// Base class for user-specific settings.
    /// </summary>
    /// <typeparam name="TSettings">The deriving settings class.</typeparam>
    [Serializable]
    public abstract class UserSettingsBase<TSettings> where TSettings
        : UserSettingsBase<TSettings>, ICloneable, new()
    {
        /// <summary>
        /// One session slot per settings type, so different derived settings classes do not
        /// overwrite each other.
        /// </summary>
        private static readonly String s_sessionKey = "UserSettings_" + typeof(TSettings).FullName;
        private static readonly ILogger s_pLog = LoggingUtils.GetLogger("ic.wb.ut");

        /// <summary>
        /// Must be implemented by deriving classes.
        /// Saves the settings to the repository.
        /// </summary>
        /// <param name="pRepository">The repository for the user, could be different from IceNetHttpApplication.Current.Repository</param>
        /// <param name="userName">The user the settings belong to.</param>
        protected abstract void WriteToRepository(IDatabaseRepository pRepository, String userName);

        /// <summary>
        /// Must be implemented by deriving classes.
        /// Initializes the settings by loading them from the repository.
        /// </summary>
        /// <param name="pRepository">The repository for the user, could be different from IceNetHttpApplication.Current.Repository</param>
        /// <param name="userName">The user the settings belong to.</param>
        protected abstract void ReadFromRepository(IDatabaseRepository pRepository, String userName);

        /// <summary>
        /// Saves the user settings to session and repository.
        /// </summary>
        public void Save()
        {
            // The session copy is replaced only after a successful write, so session and
            // repository do not diverge on failure.
            if (TryWriteToRepository(IceNetHttpApplication.Current.Repository, IceNetHttpApplication.Current.IceNetUserName))
            {
                // The instance itself is stored; later changes to this object reach the session
                // copy until it is replaced.
                IceNetHttpApplication.Current.Session[s_sessionKey] = this;
            }
        }

        private bool TryWriteToRepository(IDatabaseRepository pRepository, String userName)
        {
            try
            {
                WriteToRepository(pRepository, userName);
                return true;
            }
            catch (Exception e)
            {
                // Write errors are logged and swallowed; Save gives the caller no signal of
                // failure.
                s_pLog.ErrorFormat(e, "Error writing user settings to repository: {0}", e.Message);
            }
            return false;
        }

        /// <summary>
        /// Loads user settings from session or repository. If no settings are found
        /// a new instance is created and later saved to session with calling <see cref="Save"/>.
        /// </summary>
        /// <returns>A copy that is independent from other copies or the instance that is stored in session.</returns>
        public static TSettings Load()
        {
            // Settings from session
            TSettings settings = default(TSettings);
            try
            {
                // The cast throws if the slot holds another type, which is logged and treated like
                // an empty session.
                settings = (TSettings)IceNetHttpApplication.Current.Session[s_sessionKey];
            }
            catch (Exception e)
            {
                s_pLog.ErrorFormat(e, "Error retrieving user settings from ASP.NET session state: {0}", e.Message);
            }

            // try to load settings from repository in case of session timeout or no settings stored in session
            if (settings == null && TryReadFromRepository(IceNetHttpApplication.Current.Repository, IceNetHttpApplication.Current.IceNetUserName, out settings))
            {
                // Repository data is cached in session so later loads in the same session skip the
                // database.
                IceNetHttpApplication.Current.Session[s_sessionKey] = settings;
            }

            // if all attempts failed create a new instance
            if (settings == null)
            {
                // Defaults are stored in session but not written to the repository until Save is
                // called.
                settings = new TSettings();
                IceNetHttpApplication.Current.Session[s_sessionKey] = settings;
            }
            // A clone is returned so callers edit a copy; changes reach the session only through
            // Save.
            return (TSettings) settings.Clone();
        }

        private static bool TryReadFromRepository(IDatabaseRepository pRepository, String userName, out TSettings settings)
        {
            settings = default(TSettings);
            try
            {
                // A fresh instance is filled and assigned only on success, so a partly read object
                // is never returned.
                TSettings temp = new TSettings();
                temp.ReadFromRepository(pRepository, userName);
                settings = temp;
                return true;
            }
            catch (Exception e)
            {
                s_pLog.ErrorFormat(e, "Error retrieving user settings from repository: {0}", e.Message);
            }
            return false;
        }

    }
}
