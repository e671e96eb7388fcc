/*
 * Builds a user-management settings object whose fields start at their declared defaults, each
 * default staying unless a source gives a non-blank value. LoadFreshInstance creates the instance,
 * calls Load, and turns load failures into configuration errors. The one exception is a runtime
 * exception with error code 1200, which is rethrown unchanged. Load first reads display formats,
 * default language, timezone and visibility mode from the repository object keyed
 * "Config.IceNet.UserManagement", when it exists. It then reads password policy, party key prefix
 * and authentication settings from this section's XML, when present. findAttr picks single
 * attribute values off the repository object.
 */
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Runtime;
using RaltaDor.IceNet.Sdk;
using RaltaDor.IceNet.Sdk.Implementation;
using RaltaDor.IceNet.Sdk.Utils;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace RaltaDor.IceNet.Domain.UserManagement
{
    [ConfigComponent(Section = "userManagement", IsValidWithDefault = true)]
    public class UserManagementConfig : RepositoryConfigBase<UserManagementConfig>
    {
        public class PasswordPolicyConfig
        {
            public String CustomCheckClass = null;
            public int MinLength = 0;
            /// <summary>
            /// Set by Load from either the "requireNonAlphaChars" or the "reqireNonAlphaChars" XML
            /// attribute.
            /// </summary>
            public bool ReqireNonAlphaChars = false;
            /// <summary>
            /// Zero unless the XML "expiration" attribute gives a number of whole days.
            /// </summary>
            public TimeSpan Expiration = TimeSpan.Zero;
            public int HistorySize = 0;
        }

        public class AuthenticationConfig
        {
            public bool UseCustomValidation = false;
            public String CustomValidationClass = null;
            /// <summary>
            /// Zero unless the XML sets lockOnFailedAttempts; LockDuration is only read when that
            /// attribute is present.
            /// </summary>
            public int LockOnFailedAttempts = 0;
            public TimeSpan LockDuration = new TimeSpan(0);
        }

        public class ObjectsConfig
        {
            /// <summary>
            /// Party business objects carry a key "[PartyKeyPrefix].[party ID]", by which
            /// IParty.IsMemberOf finds the party in the repository.
            /// </summary>
            public String PartyKeyPrefix = "IceNet.Party";
        }

        public enum VisibilityMode
        {
            Collaborative,
            Competitive
        }

        /// <summary>
        /// Load only ever switches this to Competitive and never sets it back to Collaborative.
        /// </summary>
        public VisibilityMode Visibility = VisibilityMode.Collaborative;
        public String DefaultLanguage;
        public String DefaultTimezone;

        /// <summary>
        /// Replaced only when the repository attribute of the same name is neither null nor
        /// whitespace.
        /// </summary>
        public String UserDisplayTextFormat = "{Name} ({FirstName} {LastName}), {Description}";
        public String TeamDisplayTextFormat = "{Name}, {Description}";

        public PasswordPolicyConfig PasswordPolicy = new PasswordPolicyConfig();
        public AuthenticationConfig Authentication = new AuthenticationConfig();
        public ObjectsConfig Objects = new ObjectsConfig();

        /// <summary>
        /// Loads a fresh instance of this class using the specified repository.
        /// </summary>
        /// <param name="pRepository">The repository.</param>
        /// <returns></returns>
        /// <exception cref="ConfigurationErrorsException">Is thrown when there's some issue with the external configuration
        /// such as when the specified configuration object has not been loaded in the repository.</exception>
        public static UserManagementConfig LoadFreshInstance(IRepository pRepository)
        {
            var obj = new UserManagementConfig();
            try
            {
                obj.Load(pRepository);
            }
            catch (IceNetRuntimeException re)
            {
                // ErrorCode 1200 propagates as is; every other failure, including parse errors
                // from Load, is passed to ThrowConfigurationError with the class name added to the
                // message.
                if (re.ErrorCode == 1200)
                {
                    throw;
                }
                ExceptionUtils.ThrowConfigurationError(re, "Error reading Configuration for Class [Name=" + obj.GetType().Name + "]" + ": " + re.Message);
            }
            catch (Exception e)
            {
                ExceptionUtils.ThrowConfigurationError(e, "Error reading Configuration for Class [Name=" + obj.GetType().Name + "]" + ": " + e.Message);
            }
            return obj;
        }
        
        protected override void Load(IRepository pRepository)
        {
            // When this object is missing, the repository-backed fields keep their defaults, but
            // the XML section below is still read.
            if (pRepository.TryGetByKey("Config.IceNet.UserManagement", out IObject cobj))
            {
                var values = cobj.GetAttrValues();
                string ufmt = findAttr(values, "UserDisplayTextFormat");
                string tfmt = findAttr(values, "TeamDisplayTextFormat");
                if (!String.IsNullOrWhiteSpace(ufmt))
                {
                    UserDisplayTextFormat = ufmt;
                }
                if (!String.IsNullOrWhiteSpace(tfmt))
                {
                    TeamDisplayTextFormat = tfmt;
                }

                string lang = findAttr(values, "DefaultLanguage");
                string timezone = findAttr(values, "DefaultTimezone");
                if (!String.IsNullOrWhiteSpace(lang))
                {
                    DefaultLanguage = lang;
                }
                if (!String.IsNullOrWhiteSpace(timezone))
                {
                    DefaultTimezone = timezone;
                }

                // The comparison ignores case, so "competitive" also selects Competitive; a
                // missing or other value leaves the current mode.
                if (String.Equals(findAttr(values, "PartyVisibilityMode"), "Competitive", StringComparison.OrdinalIgnoreCase))
                {
                    Visibility = VisibilityMode.Competitive;
                }

            }

            // Password, authentication and party object settings come only from the XML section
            // named by SectionName, not from the repository object.
            if (IceNetConfig.Settings.ComponentConfigsXml.TryGetValue(SectionName, out var ci))
            {
                var xml = ci.ConfigXml;
                // password policy
                var src = (System.Xml.XmlElement)xml.SelectSingleNode("passwordPolicy");
                if (src != null)
                {
                    var minLength = src.GetAttribute("minLength");
                    // If only one spelling is present, its value is used. If both are set, the
                    // strings are joined, so "true" and "true" give "truetrue", which the check
                    // below reads as false.
                    var requireNonAlphaChars = src.GetAttribute("requireNonAlphaChars") + src.GetAttribute("reqireNonAlphaChars");
                    var customCheckClass = src.GetAttribute("customCheckClass");
                    var expirationDays = src.GetAttribute("expiration");
                    var historySize = src.GetAttribute("historySize");
                    if (!string.IsNullOrEmpty(minLength))
                    {
                        // int.Parse throws on non-numeric text such as "eight", and
                        // LoadFreshInstance reports that as a configuration error.
                        PasswordPolicy.MinLength = int.Parse(minLength, CultureInfo.InvariantCulture);
                    }
                    if (!string.IsNullOrEmpty(requireNonAlphaChars))
                    {
                        PasswordPolicy.ReqireNonAlphaChars = string.Equals(requireNonAlphaChars, "true", StringComparison.OrdinalIgnoreCase);
                    }
                    if (!string.IsNullOrEmpty(customCheckClass))
                    {
                        PasswordPolicy.CustomCheckClass = customCheckClass;
                    }
                    if (!string.IsNullOrEmpty(expirationDays))
                    {
                        // The attribute is a count of days; for example "90" gives a 90-day
                        // expiration, and "0" gives TimeSpan.Zero.
                        PasswordPolicy.Expiration = TimeSpan.FromDays(int.Parse(expirationDays, CultureInfo.InvariantCulture));
                    }
                    if (!string.IsNullOrEmpty(historySize))
                    {
                        PasswordPolicy.HistorySize = int.Parse(historySize, CultureInfo.InvariantCulture);
                    }
                }

                // party objects
                var objects = (System.Xml.XmlElement)xml.SelectSingleNode("objects");
                // An empty or absent partyKeyPrefix keeps the default "IceNet.Party".
                if (objects != null && !string.IsNullOrEmpty(objects.GetAttribute("partyKeyPrefix")))
                {
                    Objects.PartyKeyPrefix = objects.GetAttribute("partyKeyPrefix");
                }

                // authentication
                var authentication = (System.Xml.XmlElement)xml.SelectSingleNode("authentication");
                if (authentication != null)
                {
                    // custom validation
                    var customValidationClass = authentication.GetAttribute("customValidationClass");
                    if (!string.IsNullOrEmpty(customValidationClass))
                    {
                        // A non-empty class name alone switches custom validation on; there is no
                        // separate flag in the XML.
                        Authentication.UseCustomValidation = true;
                        Authentication.CustomValidationClass = customValidationClass;
                    }

                    // lockout
                    var lockOnFailedAttempts = authentication.GetAttribute("lockOnFailedAttempts");
                    if (!string.IsNullOrEmpty(lockOnFailedAttempts))
                    {
                        Authentication.LockOnFailedAttempts = int.Parse(lockOnFailedAttempts, CultureInfo.InvariantCulture);
                        // Because lockDuration is read inside this branch, a duration given
                        // without lockOnFailedAttempts is ignored.
                        var lockDuration = authentication.GetAttribute("lockDuration");
                        if (!string.IsNullOrEmpty(lockDuration))
                        {
                            // TimeSpan.Parse uses the current culture; for example "00:15:00"
                            // gives a 15-minute lock.
                            Authentication.LockDuration = TimeSpan.Parse(lockDuration);
                        }
                    }
                }
            }
        }

        private String findAttr(IEnumerable<AttrValue> values, String attrName)
        {
            // Matches only attributes whose object type is named
            // "IceNet.UserManagement.UserManagementConfig", and takes the first match. The array
            // copy is searched, while ElementAt walks the original sequence to the same index.
            int fi = Array.FindIndex(values.ToArray(), av => av.AttrDef.ObjType.Name == "IceNet.UserManagement.UserManagementConfig" && av.AttrDef.Name == attrName);
            if (fi >= 0 && values.ElementAt(fi).IsValueAssigned)
            {
                // Assumes the assigned value is a string; the cast throws otherwise, and
                // LoadFreshInstance then reports a configuration error.
                return (String)values.ElementAt(fi).Value;
            }
            else
            {
                // Null for a missing or unassigned attribute; callers treat it like blank text and
                // keep their default.
                return null;
            }
        }
    }
}
