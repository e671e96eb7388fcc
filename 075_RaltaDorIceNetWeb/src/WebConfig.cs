/*
 * Reads the "web" section of the IceNet component configuration into a tree of objects with public
 * fields: runtime error details, user interface style and controls, service authentication,
 * authorization caching and online help. The constructor builds every nested object with its
 * defaults, and the overridden Load then overwrites values the XML supplies, validating as it goes
 * and throwing ApplicationException on conflicting settings, bad formats or missing required
 * entries. Once loaded, HelpSubjectConfig.GetUrl turns a context name into a help link, using the
 * mapping parsed here.
 */
using System.Collections.Generic;
using System.Globalization;
using RaltaDor.IceNet.Sdk;
using RaltaDor.IceNet.Sdk.Implementation;
using System;
using System.IO;
using System.Xml;
using RaltaDor.IceNet.Sdk.Utils;

namespace RaltaDor.IceNet.Web
{
    [ConfigComponent(IsValidWithDefault = true, Section = "web")]
    public class WebConfig : XmlConfigBase<WebConfig>
    {
        /// <summary>
        /// Creates every nested section, including Style and Controls, which UserInterfaceConfig
        /// does not create itself. Load assigns into these objects without null checks, so it would
        /// throw on the first style or controls setting if they were missing, and consumers would
        /// see null sections when no XML exists.
        /// </summary>
        public WebConfig()
            : base()
        {
            this.Runtime = new RuntimeConfig();
            this.UserInterface = new UserInterfaceConfig();
            this.UserInterface.Style = new StyleConfig();
            this.UserInterface.Controls = new ControlsConfig();
            this.Service = new ServiceConfig();
            this.Cache = new CacheConfig();
            this.Help = new HelpConfig();
        }

        /// <summary>
        /// Forms is the first member, so it is also the value a ServiceConfig holds when there is
        /// no authentication element or its mode matches none of the names handled in Load.
        /// </summary>
        public enum ServiceAuthenticationMode { Forms, Aes, Hmac, X509, Integrated }
        public RuntimeConfig Runtime;
        public UserInterfaceConfig UserInterface;
        public ServiceConfig Service;
        public CacheConfig Cache;
        public HelpConfig Help;

        /// <summary>
        /// Does nothing unless the global settings hold an entry for SectionName; in that case
        /// every field keeps its constructor default. Each sub-element is optional and handled on
        /// its own. A validation failure throws ApplicationException part-way, after earlier
        /// sections have already been overwritten.
        /// </summary>
        protected override void Load()
        {
            IceNetConfig.ComponentConfigXml lConfig;
            if (IceNetConfig.Settings.ComponentConfigsXml.TryGetValue(SectionName, out lConfig))
            {
                XmlElement lSectionElement = lConfig.ConfigXml;

                XmlElement lRuntime = (XmlElement)lSectionElement.SelectSingleNode("runtime");
                if (lRuntime != null)
                {
                    // The converter maps only "true", in any case, to true, so any other present
                    // value gives false; when the attribute is absent, true is kept.
                    this.Runtime.ErrorDetails = XmlUtils.GetOptionalAttribute(lRuntime, "errorDetails", x => String.Equals(x, "true", StringComparison.OrdinalIgnoreCase), true);
                }

                XmlElement lStyle = (XmlElement)lSectionElement.SelectSingleNode("userInterface/style");
                if (lStyle != null)
                {
                    // A theme attribute that is missing or empty keeps the matching StyleConfig
                    // default.
                    string lThemeColor = lStyle.GetAttribute("themeColor");
                    if (!string.IsNullOrEmpty(lThemeColor)) UserInterface.Style.ThemeColor = lThemeColor;

                    string lThemeFont = lStyle.GetAttribute("themeFont");
                    if (!string.IsNullOrEmpty(lThemeFont)) UserInterface.Style.ThemeFont = lThemeFont;

                    string lThemeFontSize = lStyle.GetAttribute("themeFontSize");
                    // Parsed with the invariant culture, so "8.5" means eight and a half on any
                    // server locale; a value that does not parse keeps the default 8 without an
                    // error.
                    if (!string.IsNullOrEmpty(lThemeFontSize) 
                        && double.TryParse(lThemeFontSize, NumberStyles.Float, CultureInfo.InvariantCulture, out double lFontSize))
                        UserInterface.Style.ThemeFontSize = lFontSize;

                    XmlNodeList lCustomStyles = lStyle.SelectNodes("customCss");
                    // Allocated whenever a style element exists, even with no customCss children,
                    // so in that case consumers get an empty array rather than null.
                    UserInterface.Style.CustomStyles = new CustomCssConfig[lCustomStyles.Count];
                    if (UserInterface.Style.CustomStyles.Length > 0)
                    {
                        // Custom stylesheets and theme attributes exclude each other. The theme
                        // values were already assigned above, but throwing here aborts the whole
                        // load.
                        if (!string.IsNullOrEmpty(lThemeColor) || !string.IsNullOrEmpty(lThemeFont) || !string.IsNullOrEmpty(lThemeFontSize))
                            throw new ApplicationException("Configuration conflict in web/style: customCss cannot be defined together with themeColor|themeFont|themeFontSize.");

                        for (int i = 0; i < lCustomStyles.Count; ++i)
                        {
                            UserInterface.Style.CustomStyles[i] = new CustomCssConfig();
                            // href is mandatory on each customCss element, and entries keep their
                            // document order.
                            UserInterface.Style.CustomStyles[i].Url = XmlUtils.GetRequiredAttribute((XmlElement)lCustomStyles[i], "href");
                        }
                    }
                }
                XmlUtils.ProcessOptionalElement(lSectionElement, "userInterface/controls", lControls =>
                {
                    // Same rule as errorDetails: only "true", in any case, enables it, and absence
                    // keeps true.
                    UserInterface.Controls.RegisterJQuery = XmlUtils.GetOptionalAttribute(lControls, "registerJQuery", x => string.Equals(x, "true", StringComparison.OrdinalIgnoreCase), true);
                });

                XmlElement lAuthentication = (XmlElement)lSectionElement.SelectSingleNode("service/authentication");
                if (lAuthentication != null)
                {
                    // A missing mode becomes "Forms", which needs no branch because Forms is
                    // already the field's default. Any unrecognised mode string also leaves Forms
                    // in place without raising an error.
                    string lMode = XmlUtils.GetOptionalAttribute(lAuthentication, "mode", "Forms");
                    if (String.Equals(lMode, "AES", StringComparison.OrdinalIgnoreCase))
                    {
                        Service.AuthenticationMode = ServiceAuthenticationMode.Aes;
                        // The key is read as hex and must convert to exactly 32 bytes, the 256
                        // bits named in the message.
                        Service.AuthenticationKey = CollectionUtils.ConvertFromHexString(XmlUtils.GetRequiredAttribute(lAuthentication, "key"));
                        if (Service.AuthenticationKey.Length != 32) throw new ApplicationException("Wrong AES service authentication key length: 256 bit expected.");
                    }
                    else if (String.Equals(lMode, "HMAC", StringComparison.OrdinalIgnoreCase))
                    {
                        Service.AuthenticationMode = ServiceAuthenticationMode.Hmac;
                        string lHexKey = XmlUtils.GetRequiredAttribute(lAuthentication, "key");
                        // When expandEnvironment is true, %NAME% references in the key attribute
                        // are expanded before the hex conversion, so the key can come from an
                        // environment variable. bool.Parse throws on any value other than true or
                        // false.
                        if (XmlUtils.GetOptionalAttribute(lAuthentication, "expandEnvironment", bool.Parse, false))
                        {
                            lHexKey = Environment.ExpandEnvironmentVariables(lHexKey);
                        }
                        Service.AuthenticationKey = CollectionUtils.ConvertFromHexString(lHexKey);
                        if (Service.AuthenticationKey.Length != 32) throw new ApplicationException("Wrong HMAC service authentication key length: 256 bit expected.");
                    }
                    else if (String.Equals(lMode, "X509", StringComparison.OrdinalIgnoreCase))
                    {
                        Service.AuthenticationMode = ServiceAuthenticationMode.X509;
                        XmlNodeList lDns = lAuthentication.SelectNodes("dn");
                        // Each dn pairs a distinguished name with an IceNet user name. Entries are
                        // appended in document order, and duplicates are kept.
                        foreach (XmlElement lDn in lDns)
                        {
                            string lValue = XmlUtils.GetRequiredAttribute(lDn, "value");
                            string lUserName = XmlUtils.GetRequiredAttribute(lDn, "userName");
                            if (String.IsNullOrEmpty(lValue)) throw new ApplicationException("Attribute @value of configuration entry <dn> must not be empty.");
                            if (String.IsNullOrEmpty(lUserName)) throw new ApplicationException("Attribute @userName of configuration entry <dn> must not be empty.");
                            Service.AuthenticationDNs.Add(Pair.Make(new DistinguishedName(lValue), lUserName));
                        }
                        if (Service.AuthenticationDNs.Count == 0) throw new ApplicationException("At least one configuration entry <dn> must be specified in <authentication>.");
                    }
                    else if (String.Equals(lMode, "Integrated", StringComparison.OrdinalIgnoreCase))
                    {
                        Service.AuthenticationMode = ServiceAuthenticationMode.Integrated;
                    }
                    // The timeout is read for every mode. A plain integer is taken as minutes;
                    // otherwise the value must parse as a TimeSpan, which is rounded to whole
                    // minutes, e.g. "01:30:00" gives 90 and "00:00:40" gives 1.
                    String lTimeout = lAuthentication.GetAttribute("timeout");
                    if (!String.IsNullOrEmpty(lTimeout))
                    {
                        Int32 lMinutes;
                        if (!Int32.TryParse(lTimeout, out lMinutes))
                        {
                            TimeSpan lTS;
                            if (!TimeSpan.TryParse(lTimeout, out lTS)) throw new ApplicationException("Wrong format for service/authentication/@timeout.");
                            lMinutes = (int)Math.Round(lTS.TotalMinutes);
                        }
                        Service.AuthenticationTimeout = lMinutes;
                    }
                    String lCustomTimeoutEnabled = lAuthentication.GetAttribute("customTimeout");
                    // Only "enabled" or "true", in any case, switch custom timeouts on. No value
                    // switches them back off, and any other value leaves the default false.
                    if (String.Equals(lCustomTimeoutEnabled, "enabled", StringComparison.OrdinalIgnoreCase)
                        || String.Equals(lCustomTimeoutEnabled, "true", StringComparison.OrdinalIgnoreCase))
                    {
                        Service.AuthenticationCustomTimeoutEnabled = true;
                    }
                    String lCustomTimeoutMax = lAuthentication.GetAttribute("customTimeoutMax");
                    // Follows the same format rules as timeout, e.g. "480" and "08:00:00" both
                    // give 480 minutes; when the attribute is absent, 0 is kept.
                    if (!String.IsNullOrEmpty(lCustomTimeoutMax))
                    {
                        Int32 lMinutes;
                        if (!Int32.TryParse(lCustomTimeoutMax, out lMinutes))
                        {
                            TimeSpan lTS;
                            if (!TimeSpan.TryParse(lCustomTimeoutMax, out lTS)) throw new ApplicationException("Wrong format for service/authentication/@customTimeoutMax.");
                            lMinutes = (int)Math.Round(lTS.TotalMinutes);
                        }
                        Service.AuthenticationCustomTimeoutMax = lMinutes;
                    }
                    String lCustomTimeoutProfile = lAuthentication.GetAttribute("customTimeoutProfile");
                    if (!String.IsNullOrEmpty(lCustomTimeoutProfile))
                    {
                        Service.AuthenticationCustomTimeoutProfile = lCustomTimeoutProfile;
                    }
                }

                XmlElement lCache = (XmlElement)lSectionElement.SelectSingleNode("cache");
                if (lCache != null)
                {
                    XmlElement lAuthorization = (XmlElement)lCache.SelectSingleNode("authorization");
                    if (lAuthorization != null)
                    {
                        // The presence of an authorization element alone turns caching on; its
                        // attributes only refine it.
                        Cache.Authorization.IsCached = true;
                        Cache.Authorization.IsRequestOnly = String.Equals(lAuthorization.GetAttribute("requestOnly"), "true", StringComparison.OrdinalIgnoreCase);
                        String lTimeout = lAuthorization.GetAttribute("timeout");
                        // Unlike the authentication timeout, a plain integer here means seconds,
                        // and a TimeSpan is rounded to whole seconds, e.g. "00:02:00" gives 120;
                        // when absent, 60 is kept.
                        if (!String.IsNullOrEmpty(lTimeout))
                        {
                            Int32 lSeconds;
                            if (!Int32.TryParse(lTimeout, out lSeconds))
                            {
                                TimeSpan lTS;
                                if (!TimeSpan.TryParse(lTimeout, out lTS)) throw new ApplicationException("Wrong format for cache/authorization/@timeout.");
                                lSeconds = (int)Math.Round(lTS.TotalSeconds);
                            }
                            Cache.Authorization.Timeout = lSeconds;
                        }
                    }
                }

                XmlUtils.ProcessOptionalElement(lSectionElement, "help", lHelp =>
                {
                    // Inside an existing help element both flags default to true. Without the
                    // element they keep the field default false.
                    this.Help.IsEnabled = XmlUtils.GetOptionalAttribute(lHelp, "enabled", bool.Parse, true);
                    this.Help.IsDebug = XmlUtils.GetOptionalAttribute(lHelp, "debug", bool.Parse, true);
                    if (this.Help.IsEnabled)
                    {
                        XmlUtils.ProcessOptionalElement(lHelp, "options", lOptions =>
                        {
                            XmlUtils.ProcessOptionalElement(lOptions, "window", lWindow =>
                            {
                                string lWindowName = lWindow.GetAttribute("name");
                                if (!String.IsNullOrEmpty(lWindowName)) this.Help.Options.Window.Name = lWindowName;
                                // Each size that is missing or not an integer keeps its default
                                // value.
                                if (Int32.TryParse(lWindow.GetAttribute("width"), out int lWidth)) this.Help.Options.Window.Width = lWidth;
                                if (Int32.TryParse(lWindow.GetAttribute("height"), out int lHeight)) this.Help.Options.Window.Height = lHeight;
                                if (Int32.TryParse(lWindow.GetAttribute("top"), out int lTop)) this.Help.Options.Window.Top = lTop;
                                if (Int32.TryParse(lWindow.GetAttribute("left"), out int lLeft)) this.Help.Options.Window.Left = lLeft;
                            });
                        });
                        // Enabled help needs at least one subject element; disabled help skips
                        // subject parsing entirely.
                        var lSubjects = lHelp.SelectNodes("subject");
                        if (lSubjects.Count <= 0) { throw new ApplicationException("No subjects found in help configuration."); }
                        // Starts a fresh list and fills it in document order.
                        Help.Subjects = new List<HelpSubjectConfig>();
                        foreach (XmlElement lSubject in lSubjects)
                        {
                            if (lSubject is null){ continue; }
                            var lSubjectConfig = new HelpSubjectConfig();
                            lSubjectConfig.SubjectName = XmlUtils.GetRequiredAttribute(lSubject, "name");
                            lSubjectConfig.DefaultUrl = XmlUtils.GetRequiredAttribute(lSubject, "defaultUrl");
                            XmlElement lMapping = XmlUtils.GetRequiredElement(lSubject, "mapping");
                            lSubjectConfig.Mapping = new HelpMapping();
                            lSubjectConfig.Mapping.BaseUrl = XmlUtils.GetRequiredAttribute(lMapping, "baseUrl");
                            lSubjectConfig.Mapping.MapFilePath = lMapping.GetAttribute("mapFile");
                            lSubjectConfig.Mapping.UrlPattern = lMapping.GetAttribute("urlPattern");
                            // At least one of mapFile and urlPattern must be set. If both are set,
                            // the map file is still loaded, but GetUrl tries the pattern first.
                            if (String.IsNullOrEmpty(lSubjectConfig.Mapping.UrlPattern) && String.IsNullOrEmpty(lSubjectConfig.Mapping.MapFilePath))
                            {
                                throw new ApplicationException("Either @mapFile or @urlPattern must be specified.");
                            }
                            else if (!String.IsNullOrEmpty(lSubjectConfig.Mapping.MapFilePath))
                            {
                                // mapFile is resolved against the configuration's context
                                // directory. The reader is set to resolve no external resources
                                // and to ignore DTDs.
                                var path = Path.Combine(lConfig.ContextDirectory, lSubjectConfig.Mapping.MapFilePath);
                                var doc = new XmlDocument();
                                var settings = new XmlReaderSettings { XmlResolver = null, DtdProcessing = DtdProcessing.Ignore };
                                using (XmlReader a = XmlReader.Create(path, settings)) { doc.Load(a); }
                                lSubjectConfig.Mapping.ContextMap = new Dictionary<string, string>();
                                // Each map/mapID element adds a target-to-url pair; a repeated
                                // target makes Dictionary.Add throw, which aborts the load.
                                foreach (XmlElement item in doc.SelectNodes("map/mapID"))
                                {
                                    lSubjectConfig.Mapping.ContextMap.Add(item.GetAttribute("target"), item.GetAttribute("url"));
                                }
                            }
                            Help.Subjects.Add(lSubjectConfig);
                        }
                    }
                });
            }
        }

        public class RuntimeConfig
        {
            public bool ErrorDetails = true;
        }

        public class StyleConfig
        {
            /// <summary>
            /// These defaults apply when there is no style element or when the matching attribute
            /// is absent or empty.
            /// </summary>
            public string ThemeColor = "rgb(0,0,212)";
            public string ThemeFont = "\"Trebuchet MS\", Arial, Helvetica";
            public double ThemeFontSize = 8;
            public CustomCssConfig[] CustomStyles;
        }

        public class CustomCssConfig
        {
            public string Url;
        }

        public class ControlsConfig
        {
            public bool RegisterJQuery = true;
        }

        public class UserInterfaceConfig
        {
            public StyleConfig Style;
            public ControlsConfig Controls;
        }

        public class ServiceConfig
        {
            public ServiceAuthenticationMode AuthenticationMode;
            /// <summary>
            /// Set only in the AES and HMAC branches; otherwise it stays null.
            /// </summary>
            public byte[] AuthenticationKey;
            /// <summary>
            /// Filled only in X509 mode, where Load requires at least one entry; in other modes it
            /// stays empty.
            /// </summary>
            public List<Pair<DistinguishedName, string>> AuthenticationDNs = new List<Pair<DistinguishedName, string>>();
            public Int32 AuthenticationTimeout = 30;  // minutes
            public bool AuthenticationCustomTimeoutEnabled = false;
            public Int32 AuthenticationCustomTimeoutMax = 0;
            public string AuthenticationCustomTimeoutProfile;
        }

        public class CacheAuthorizationConfig
        {
            public bool IsCached;
            public bool IsRequestOnly;
            public Int32 Timeout = 60; // seconds
        }

        public class CacheConfig
        {
            public CacheAuthorizationConfig Authorization = new CacheAuthorizationConfig();
        }

        public class HelpConfig
        {
            public bool IsEnabled;
            public bool IsDebug;
            /// <summary>
            /// Starts empty, so when help is absent or disabled consumers get an empty list rather
            /// than null.
            /// </summary>
            public List<HelpSubjectConfig> Subjects = new List<HelpSubjectConfig>();
            public HelpOptions Options = new HelpOptions();
        }

        public class HelpOptions
        {
            public string BaseDir = "help";
            public HelpConfigOptionsWindow Window = new HelpConfigOptionsWindow();
        }

        public class HelpMapping
        {
            public string BaseUrl;
            public string MapFilePath;
            public string UrlPattern;
            public Dictionary<string, string> ContextMap;
        }

        public class HelpSubjectConfig
        {
            public HelpMapping Mapping;
            public string SubjectName;
            public string DefaultUrl;

            /// <summary>
            /// Resolves a help URL for a dotted context name. A non-empty UrlPattern wins: BaseUrl
            /// plus the pattern formatted with the context. Otherwise the context map is probed
            /// with ever shorter prefixes, and each miss drops the last dot-separated segment. For
            /// example, with "orders.edit.header" and only "orders" mapped, the probes are
            /// "orders.edit.header", "orders.edit" and "orders", and the third one hits. A null
            /// context, or no match at all, returns DefaultUrl.
            /// </summary>
            public string GetUrl(string context)
            {
                string url = null;
                if (!String.IsNullOrEmpty(Mapping.UrlPattern)) url = Mapping.BaseUrl + String.Format(Mapping.UrlPattern, context);
                while (context != null && url is null)
                {
                    if (Mapping.ContextMap.TryGetValue(context, out string x)) url = Mapping.BaseUrl + x;
                    else
                    {
                        // A context without a dot becomes null after one failed lookup, which ends
                        // the loop.
                        int pos = context.LastIndexOf('.');
                        context = pos < 0 ? null : context.Substring(0, pos);
                    }
                }
                if (url is null) url = DefaultUrl;
                return url;
            }
        }

        public class HelpConfigOptionsWindow
        {
            /// <summary>
            /// These defaults hold when no window element is configured; Load overrides them one
            /// attribute at a time.
            /// </summary>
            public HelpConfigOptionsWindow()
            {
                this.Width = 800;
                this.Height = 600;
                this.Top = 100;
                this.Left = 100;
                this.Name = "OnlineHelpWindow";
            }
            public int Left;
            public int Top;
            public int Width;
            public int Height;
            public string Name;
        }

    }
}
