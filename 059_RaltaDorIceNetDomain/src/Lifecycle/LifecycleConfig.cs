/*
 * Reads the lifecycle section of the component configuration once and exposes the result through
 * read-only properties. Load finds the section by SectionName. When the section is enabled, Load
 * reads the required configuration folder key and the optional authorization, script runner and
 * dot settings. It then builds StyleSettings from five named styles and adds any custom per-type
 * styles. Named styles go through the overload that supplies hard-coded defaults, while custom
 * entries go straight to the attribute-reading overload, so their unset attributes fall back to
 * StyleConfig's own field defaults.
 */
using System.Xml;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Sdk;
using RaltaDor.IceNet.Sdk.Utils;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using RaltaDor.IceNet.Sdk;
using RaltaDor.IceNet.Sdk.Implementation;

namespace RaltaDor.IceNet.Domain.Lifecycle
{
    /// <summary>
    /// When the section is absent or disabled, every field keeps its initial value: false, null, or
    /// an empty string for the factory class name.
    /// </summary>
    [ConfigComponent(Section = "lifecycle", Key = "Config.IceNet.Lifecycle", IsValidWithDefault = true)]
    public class LifecycleConfig : RepositoryConfigBase<LifecycleConfig>
    {
        #region Properties

        private bool m_isEnabled;
        private string m_configurationFolderKey;
        private bool m_checkTransitionPermissions;
        private string m_scriptRunnerFactoryClassName = "";
        private string m_dotPath;
        private bool m_dotKeepFiles;

        /// <summary>
        /// Built only when lifecycle is enabled, so Style returns null for a disabled or missing
        /// section.
        /// </summary>
        private StyleSettings m_style;

        public bool IsEnabled
        {
            get
            {
                return m_isEnabled;
            }
        }

        public string ConfigurationFolderKey
        {
            get
            {
                // The folder key is only read from XML when lifecycle is enabled, so a disabled
                // config reports a configuration error here instead of handing back an unset key.
                if (!m_isEnabled)
                {
                    ExceptionUtils.ThrowConfigurationError(null, "To access LifecycleConfig.ConfigurationFolderKey the LifecycleConfig.IsEnabled flag must be true.");
                }

                return m_configurationFolderKey;
            }
        }

        public bool CheckTransitionPermissions
        {
            get
            {
                return m_checkTransitionPermissions;
            }
        }

        public string ScriptRunnerFactoryClassName
        {
            get
            {
                return m_scriptRunnerFactoryClassName;
            }
        }

        public string DotPath
        {
            get
            {
                return m_dotPath;
            }
        }

        public bool KeepFiles
        {
            get
            {
                return m_dotKeepFiles;
            }
        }

        public StyleSettings Style
        {
            get
            {
                return m_style;
            }
        }

        #endregion

        #region Implementation

        protected override void Load(IRepository pRepository)
        {
            IceNetConfig.ComponentConfigXml objTypeConfig;

            if (IceNetConfig.Settings.ComponentConfigsXml.TryGetValue(SectionName, out objTypeConfig))
            {
                XmlElement xeLifecycle = objTypeConfig.ConfigXml;

                // A missing enabled attribute counts as enabled. Any other value than a
                // case-insensitive "true", such as "yes", leaves lifecycle disabled.
                if (!xeLifecycle.HasAttribute("enabled") || string.Equals(xeLifecycle.GetAttribute("enabled"), "true", StringComparison.OrdinalIgnoreCase))
                {
                    m_isEnabled = true;
                }

                if (m_isEnabled)
                {
                    // These two are read with the Required helpers, unlike the elements below,
                    // which are optional and checked for null.
                    XmlElement xeConfigurationFolder = xeLifecycle.GetRequiredElement("configurationFolder");
                    m_configurationFolderKey = xeConfigurationFolder.GetRequiredAttribute("key");

                    XmlElement xeAuthorization = (XmlElement)xeLifecycle.SelectSingleNode("authorization");

                    if (xeAuthorization != null)
                    {
                        // Only a case-insensitive "true" turns permission checks on. An
                        // authorization element without the attribute leaves them off.
                        m_checkTransitionPermissions = string.Equals(xeAuthorization.GetAttribute("checkTransitionPermissions"), "true", StringComparison.OrdinalIgnoreCase);
                    }

                    XmlElement xeScriptRunner = (XmlElement)xeLifecycle.SelectSingleNode("scriptRunner");

                    if (xeScriptRunner != null)
                    {
                        m_scriptRunnerFactoryClassName = xeScriptRunner.GetAttribute("factoryClass");
                    }

                    XmlElement xeDotPath = (XmlElement)xeLifecycle.SelectSingleNode("dot");

                    if (xeDotPath != null)
                    {
                        // The path is resolved against the config's context directory, so a
                        // relative value like "tools/dot.exe" ends up under ContextDirectory,
                        // while Path.Combine keeps a rooted path as given.
                        m_dotPath = Path.Combine(objTypeConfig.ContextDirectory, xeDotPath.GetAttribute("path"));

                        if (xeDotPath.HasAttribute("keepFiles") && string.Equals(xeDotPath.GetAttribute("keepFiles"), "true", StringComparison.OrdinalIgnoreCase))
                        {
                            m_dotKeepFiles = true;
                        }
                    }

                    // Each default triple is used only when no style/<name> element exists. For
                    // example, without style/initial the initial style gets pen 1, "#000000" and
                    // "#ddeecc". When the element exists, its own attributes apply instead.
                    m_style = new StyleSettings(
                        ReadStyleConfig(xeLifecycle, "initial", 1, "#000000", "#ddeecc"),
                        ReadStyleConfig(xeLifecycle, "standard", 1, "#000000", "#FFFFCC"),
                        ReadStyleConfig(xeLifecycle, "terminal", 1, "#000000", "#CCDDFF"),
                        ReadStyleConfig(xeLifecycle, "selected", 2.5, "#000000", null), // selected elements have no fill color!
                        ReadStyleConfig(xeLifecycle, "deactivated", 1, "#000000", "#F0F0F0")
                        );

                    // Custom styles are added only after StyleSettings exists, because they go
                    // into its Custom dictionary, keyed by the objTypeName attribute.
                    XmlNodeList nlCustomStyles = xeLifecycle.SelectNodes("style/custom");

                    foreach (XmlElement xeStyleCustom in nlCustomStyles)
                    {
                        string objTypeName = xeStyleCustom.GetAttribute("objTypeName");

                        // A repeated objTypeName stops loading with an ApplicationException before
                        // Dictionary.Add is reached.
                        if (m_style.Custom.ContainsKey(objTypeName))
                        {
                            throw new ApplicationException("Lifecycle configuration error. Duplicate custom style entries in lifecycle/style");
                        }

                        m_style.Custom.Add(objTypeName, ReadStyleConfig(xeStyleCustom));
                    }
                }
            }
        }

        public StyleConfig ReadStyleConfig(XmlElement xeLifecycle, string styleName, double defaultPenWidth, string defaultColor, string defaultFillColor)
        {
            XmlElement xeStyle = (XmlElement)xeLifecycle.SelectSingleNode("style/" + styleName);
            StyleConfig styleConfig = null;

            if (xeStyle != null)
            {
                styleConfig = ReadStyleConfig(xeStyle);
            }
            else
            {
                styleConfig = new StyleConfig(defaultPenWidth, defaultColor, defaultFillColor);
            }

            return styleConfig;
        }

        /// <summary>
        /// Each missing attribute stays null, and the StyleConfig constructor decides what null
        /// means for each field.
        /// </summary>
        public StyleConfig ReadStyleConfig(XmlElement xeStyle)
        {
            double? penWidth = null;
            string color = null;
            string fillColor = null;

            if (xeStyle.HasAttribute("penwidth"))
            {
                double dPenWidth = 0;
                // The value is parsed with the invariant culture, so "2.5" gives 2.5 on any
                // machine locale. "2,5" fails to parse and leaves the pen width null, which
                // becomes 1.
                if (!double.TryParse(xeStyle.GetAttribute("penwidth"), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture.NumberFormat, out dPenWidth))
                {
                    penWidth = null;
                }
                else
                {
                    penWidth = dPenWidth;
                }
            }

            if (xeStyle.HasAttribute("color"))
            {
                color = xeStyle.GetAttribute("color");
            }

            if (xeStyle.HasAttribute("fillcolor"))
            {
                fillColor = xeStyle.GetAttribute("fillcolor");
            }

            return new StyleConfig(penWidth, color, fillColor);
        }

        /// <summary>
        /// Once constructed, a StyleConfig is read-only. The field initializers are what the
        /// parameterless constructor keeps, and they also replace a null pen width or a null or
        /// empty color.
        /// </summary>
        public class StyleConfig
        {
            private double m_penWidth = 1;
            private string m_color = "#CCDDFF";
            private string m_fillColor = "white";
            public StyleConfig() { }

            public StyleConfig(double? penWidth, string color, string fillColor)
            {
                if (penWidth.HasValue)
                {
                    m_penWidth = penWidth.Value;
                }
                if (!string.IsNullOrEmpty(color))
                {
                    m_color = color;
                }
                // The fill color is stored as passed, even when it is null, so the "white"
                // initializer survives only the parameterless constructor. This null fill is how
                // the selected style ends up with no fill.
                m_fillColor = fillColor;
            }

            public double PenWidth { get { return m_penWidth; } }
            public string Color { get { return m_color; } }
            public string FillColor { get { return m_fillColor; } }
        }

        public class StyleSettings
        {
            private StyleConfig m_initial = new StyleConfig();
            private StyleConfig m_standard = new StyleConfig();
            private StyleConfig m_terminal = new StyleConfig();
            private StyleConfig m_selected = new StyleConfig();
            private StyleConfig m_deactivated = new StyleConfig();
            private Dictionary<string, StyleConfig> m_custom = new Dictionary<string, StyleConfig>();

            public StyleSettings(StyleConfig initial, StyleConfig standard, StyleConfig terminal, StyleConfig selected, StyleConfig deactivated)
            {
                // A null argument keeps the default StyleConfig created by the field initializer,
                // so none of the five named properties returns null.
                if (initial != null)
                {
                    m_initial = initial;
                }
                if (standard != null)
                {
                    m_standard = standard;
                }
                if (terminal != null)
                {
                    m_terminal = terminal;
                }
                if (selected != null)
                {
                    m_selected = selected;
                }
                if (deactivated != null)
                {
                    m_deactivated = deactivated;
                }
                m_custom = new Dictionary<string, StyleConfig>();
            }

            public StyleConfig Initial { get { return m_initial; } }
            public StyleConfig Standard { get { return m_standard; } }
            public StyleConfig Terminal { get { return m_terminal; } }
            public StyleConfig Selected { get { return m_selected; } }
            public StyleConfig Deactivated { get { return m_deactivated; } }

            public Dictionary<string, StyleConfig> Custom { get { return m_custom; } }
        }
        #endregion
    }
}
