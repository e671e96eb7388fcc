/*
 * Holds platform settings for one repository: system id and stage, a default base client URL with
 * optional per-team overrides, an error-details flag, and a key kept both as text and as bytes
 * decoded from hex. Load reads the model's configuration object first and then the XML component
 * section, so XML attributes override repository values. An XML baseClientUrl also clears the
 * per-team list, which turns the overrides off. GetBaseClientUrl resolves the URL per user from
 * that list and caches each answer for one minute in a concurrent dictionary keyed by user name.
 */
using System;
using System.Collections.Generic;
using System.Collections.Concurrent;
using System.Linq;
using System.Xml;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Database.UserManagement;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Runtime;
using RaltaDor.IceNet.Sdk.Implementation;
using RaltaDor.IceNet.Sdk.Utils;

namespace RaltaDor.IceNet.Sdk.Platform
{
    [ConfigComponent(Key = "Config.IceNet.Platform", Section = "platform", IsValidWithDefault = true)]
    public class PlatformConfig : RepositoryConfigBase<PlatformConfig>
    {
        private static readonly ILogger mLogger = LoggingUtils.GetLogger("ic.sk.cc");

        string mSystemId;
        string mSystemStage;
        string mBaseClientUrl;
        readonly List<MembershipBaseClientUrl> mMembershipBaseClientUrls = new List<MembershipBaseClientUrl>();
        bool mErrorDetails;
        string mCommonKey;
        /// <summary>
        /// Set only when CommonKey decodes as hex; otherwise it stays null, which CommonKeyBinary
        /// reports as a configuration error.
        /// </summary>
        byte[] mCommonKeyBytes;
        /// <summary>
        /// Maps a user name to the resolved URL and its UTC expiry; GetBaseClientUrl overwrites
        /// entries on refresh and never removes them, and keys compare ordinally, so "User" and
        /// "user" are cached separately.
        /// </summary>
        private ConcurrentDictionary<string, Tuple<string, DateTime>> mCacheForMemberBaseClientUrl = new ConcurrentDictionary<string, Tuple<string, DateTime>>();

        public string SystemId
        {
            get { return mSystemId; }
        }

        public string SystemStage
        {
            get { return mSystemStage; }
        }

        public string BaseClientUrl
        {
            get { return mBaseClientUrl; }
        }

        public List<MembershipBaseClientUrl> MembershipBaseClientUrls
        {
            get { return mMembershipBaseClientUrls; }
        }

        public bool ErrorDetails
        {
            get { return mErrorDetails; }
        }

        /// <summary>
        /// Reports a configuration error through ExceptionUtils rather than returning an empty key;
        /// ServiceAuthorizationToken signs and verifies tokens with this text form.
        /// </summary>
        public string CommonKey
        {
            get
            {
                if (string.IsNullOrEmpty(mCommonKey))
                {
                    ExceptionUtils.ThrowConfigurationError(null, "PlatformConfig error: the CommonKey setting is empty or invalid.");
                }
                return mCommonKey;
            }
        }

        public byte[] CommonKeyBinary
        {
            get
            {
                if (mCommonKeyBytes == null)
                {
                    ExceptionUtils.ThrowConfigurationError(null, "PlatformConfig error: the CommonKey setting is empty or invalid.");
                }
                return mCommonKeyBytes;
            }
        }

        protected override void Load(IRepository pRepository)
        {
            mLogger.Debug("Loading IceNet.Platform configuration...");

            // load config attr def from model
            //
            if (ModelUtils.ExistsPackageName(pRepository, "IceNet.Platform"))
            {
                IObject configObj;
                if (pRepository.TryGetObjectByKey(ConfigKey, out configObj))
                {
                    configObj.TryGetAttrValue("IceNet.Platform.PlatformConfig", "SystemID", out mSystemId);
                    configObj.TryGetAttrValue("IceNet.Platform.PlatformConfig", "SystemStage", out mSystemStage);
                    configObj.TryGetAttrValue("IceNet.Platform.PlatformConfig", "BaseClientUrl", out mBaseClientUrl);

                    // Each row should carry Membership and MemberBaseClientUrl; rows missing
                    // either value are logged and skipped, and kept rows stay in table order,
                    // which GetBaseClientUrl uses as priority.
                    foreach (AttrValue[] membershipBaseClienUrlTbl in configObj.GetTableAttrValues())
                    {
                        string membership = (string)membershipBaseClienUrlTbl.FirstOrDefault(x => x.AttrDef.Name == "Membership").Value;
                        string baseClientUrl = (string)membershipBaseClienUrlTbl.FirstOrDefault(x => x.AttrDef.Name == "MemberBaseClientUrl").Value;

                        if (!string.IsNullOrEmpty(membership) && !string.IsNullOrEmpty(baseClientUrl))
                        {
                            mMembershipBaseClientUrls.Add(new MembershipBaseClientUrl { Membership = membership, BaseClientUrl = baseClientUrl });
                        }
                        else
                        {
                            mLogger.Warn("PlatformConfig error: invalid Membership/MemberBaseClientUrl table attribute values.");
                        }
                    }

                    configObj.TryGetAttrValue("IceNet.Platform.PlatformConfig", "ErrorDetails", out mErrorDetails);

                    configObj.TryGetAttrValue("IceNet.Platform.PlatformConfig", "CommonKey", out mCommonKey);
                    // A key that is not valid hex is only logged: mCommonKey keeps the text while
                    // mCommonKeyBytes stays null, so CommonKey still works but CommonKeyBinary
                    // reports an error.
                    if (!string.IsNullOrEmpty(mCommonKey))
                    {
                        try
                        {
                            mCommonKeyBytes = CollectionUtils.ConvertFromHexString(mCommonKey);
                        }
                        catch (Exception e)
                        {
                            mLogger.Warn("PlatformConfig error: the CommonKey setting is invalid.");
                            ExceptionUtils.Touch(e);
                        }
                    }
                }
                else
                {
                    mLogger.DebugFormat("...Configuration object [Key={0}] not found.", ConfigKey);
                }
            }
            else
            {
                mLogger.Debug("...Model package [Name=IceNet.Platform] not found.");
            }

            // load config from XML settings
            //
            IceNetConfig.ComponentConfigXml componentConfigXml;
            if (IceNetConfig.Settings.ComponentConfigsXml.TryGetValue(SectionName, out componentConfigXml))
            {
                XmlElement configElem = componentConfigXml.ConfigXml;

                // Defaults to false and, when true, applies only to baseClientUrl; bool.Parse
                // throws on text other than true or false.
                bool expandEnvironment = configElem.GetOptionalAttribute("expandEnvironment",
                    bool.Parse,
                    false);

                // GetAttribute returns an empty string for a missing attribute, so an absent
                // errorDetails keeps the repository value, while a present non-boolean value makes
                // bool.Parse throw.
                var errorDetails = configElem.GetAttribute("errorDetails");
                if (!string.IsNullOrEmpty(errorDetails))
                {
                    mErrorDetails = bool.Parse(errorDetails);
                }

                var baseClientUrl = configElem.GetAttribute("baseClientUrl");
                if (!string.IsNullOrEmpty(baseClientUrl))
                {
                    if (expandEnvironment)
                    {
                        // Replaces %NAME% tokens with environment variable values and leaves
                        // unknown names as written.
                        baseClientUrl = Environment.ExpandEnvironmentVariables(baseClientUrl);
                    }

                    mBaseClientUrl = baseClientUrl;
                    // With the list empty, GetBaseClientUrl returns this URL for every user and
                    // skips team lookups and the cache.
                    mMembershipBaseClientUrls.Clear();
                }
            }
        }

        /// <summary>
        /// Returns the URL of the first entry, in list order, whose team exists and contains the
        /// user; otherwise it returns the default URL. Example: with entries [A → u1, B → u2] and a
        /// user in both teams, u1 is returned. A non-database repository or no match still caches
        /// the default URL for a minute.
        /// </summary>
        public string GetBaseClientUrl(IRepository pRepository, string userName)
        {
            var result = mBaseClientUrl;

            if (mMembershipBaseClientUrls.Count > 0)
            {
                Tuple<string, DateTime> cacheData;
                // A cached answer is used only until its expiry; two concurrent misses both
                // compute, and the later write wins.
                if (mCacheForMemberBaseClientUrl.TryGetValue(userName, out cacheData) && cacheData.Item2 > DateTime.UtcNow)
                {
                    result = cacheData.Item1;
                }
                else
                {
                    IDatabaseRepository repository = pRepository as IDatabaseRepository;
                    if (repository != null)
                    {
                        IUser user = repository.GetUserByName(userName);

                        foreach (MembershipBaseClientUrl url in mMembershipBaseClientUrls)
                        {
                            ITeam membership;
                            if (repository.TryGetTeamByName(url.Membership, out membership) && user.IsMemberOf(membership, true))
                            {
                                result = url.BaseClientUrl;
                                break;
                            }
                        }
                    }
                    mCacheForMemberBaseClientUrl[userName] = Tuple.Create(result, DateTime.UtcNow.AddMinutes(1));
                }
            }

            return result;
        }

        /// <summary>
        /// Never throws: any failure while reading the settings is logged as a warning and false is
        /// returned.
        /// </summary>
        public static bool GetSafeErrorDetails(IRepository pRepository)
        {
            var errorDetails = false;
            try
            {
                errorDetails = Settings[pRepository].ErrorDetails;
            }
            catch (Exception e)
            {
                mLogger.WarnFormat(e, "PlatformConfig.GetSafeErrorDetails cannot retrieve ErrorDetails flag: {0}", e.Message);
            }
            return errorDetails;
        }

        /// <summary>
        /// One per-team override: a team name looked up with TryGetTeamByName, and the URL returned
        /// to its members.
        /// </summary>
        public struct MembershipBaseClientUrl
        {
            public string Membership;
            public string BaseClientUrl;
        }
    }
}
