/*
 * Discovers report implementations and caches them by name. The first call to GetReport or
 * GetReportList loads every configured content assembly and reflects over its types. It
 * instantiates each Report subclass once per ReportAttribute and fills in name and metadata from
 * the config entry if there is one, otherwise from the attribute. Names that appear only in the
 * config are created on demand as QuerySpecReport or DummyReport. The cache lives per helper
 * instance, so every new ReportHelper scans again.
 */
namespace RaltaDor.IceNet.Domain.Reporting
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Reflection;
    using Core.Database;
    using Core.Runtime;
    using Sdk;
    using Sdk.Utils;
    using Sdk.Implementation;

    public class ReportHelper
    {
        private static readonly ILogger s_pLog = LoggingUtils.GetLogger("ps.dt.rp");
        private string[] m_aContentAssemblyNames;
        /// <summary>
        /// Stays null until the first lookup; null is the signal to run GetReports.
        /// </summary>
        private Dictionary<string, Report> m_htReportContents;
        private IDatabaseRepository m_pRepository;

        public ReportHelper(IDatabaseRepository pRepository)
        {
            m_pRepository = pRepository;
            m_aContentAssemblyNames = ReportingConfig.Settings.ContentAssemblies;
        }

        /// <summary>
        /// Replaces the cache with a new dictionary before scanning, so a rescan starts empty.
        /// </summary>
        private void GetReports()
        {
            m_htReportContents = new Dictionary<string, Report>();
            foreach (Assembly contentAssembly in this.GetAssemblies())
            {
                GetReportContents(contentAssembly);
            }
        }

        /// <summary>
        /// An assembly that fails to load is logged and skipped instead of aborting the scan. With
        /// two configured names of which one fails, one assembly is returned.
        /// </summary>
        private Assembly[] GetAssemblies()
        {
            ArrayList arAssemblies = new ArrayList();
            foreach (string assemblyName in m_aContentAssemblyNames)
            {
                try
                {
                    Assembly assembly = Assembly.Load(assemblyName);
                    arAssemblies.Add(assembly);
                }
                catch (System.Exception pIgnore)
                {
                    s_pLog.Error("Error loading Reporting Assembly [" + assemblyName + "]", pIgnore);
                }
            }
            Assembly[] arRet = new Assembly[arAssemblies.Count];
            arAssemblies.CopyTo(arRet);
            return arRet;
        }

        /// <summary>
        /// Only types that derive from Report and carry ReportAttribute directly (inherited
        /// attributes are ignored) are used.
        /// </summary>
        private void GetReportContents(Assembly pContentAssembly)
        {
            foreach (Type cAssemblyType in ReflectionUtils.GetTypes(pContentAssembly))
            {
                if (cAssemblyType.IsSubclassOf(typeof(Report)) && cAssemblyType.IsDefined(typeof(ReportAttribute), false))
                {
                    foreach (ReportAttribute pReportAttribute in cAssemblyType.GetCustomAttributes(typeof(ReportAttribute), false))
                    {
                        // CreateInstance by full name, so the report type needs a public
                        // parameterless constructor.
                        Report ret = (Report)pContentAssembly.CreateInstance(cAssemblyType.FullName);
                        ConfigReport configReport = ReportingConfig.Settings.GetReportConfig(pReportAttribute.Name);
                        ret.Repository = m_pRepository;
                        // The config is looked up by the attribute name, and config keys are
                        // config names, so both branches store the same name that is used as the
                        // dictionary key.
                        if (configReport != null)
                        {
                            ret.m_name = configReport.Name;
                            ret.m_displayName = configReport.DisplayName;
                            ret.m_description = configReport.Description;
                        }
                        else
                        {
                            ret.m_name = pReportAttribute.Name;
                            ret.m_displayName = pReportAttribute.DisplayName;
                            ret.m_description = pReportAttribute.Description;
                        }
                        // A duplicate name, even from two attributes on one class, throws and
                        // stops the scan. The cache is left holding what was added so far.
                        if (!m_htReportContents.ContainsKey(pReportAttribute.Name))
                        {
                            m_htReportContents.Add(pReportAttribute.Name, ret);
                        }
                        else
                        {
                            throw new System.Exception("More than one report has name [" + pReportAttribute.Name + "]");
                        }
                    }
                }
            }
        }

        /// <summary>
        /// After loading, creates the entries for config-only reports through GetReport, so the
        /// list covers both discovered classes and config-defined reports.
        /// </summary>
        public Report[] GetReportList()
        {
            if (m_htReportContents == null)
            {
                GetReports();
            }
            foreach (ConfigReport pReport in ReportingConfig.Settings.m_configReports.Values)
            {
                if (!m_htReportContents.ContainsKey(pReport.Name))
                {
                    GetReport(pReport.Name);
                }
            }
            List<Report> l = new List<Report>();
            l.AddRange(m_htReportContents.Values);
            return l.ToArray();
        }

        /// <summary>
        /// The result is cached, including a null. An unknown name with no config entry stores
        /// null, and later calls return that cached null.
        /// </summary>
        public Report GetReport(string name)
        {
            if (m_htReportContents == null)
            {
                GetReports();
            }
            if (m_htReportContents.ContainsKey(name))
            {
                return m_htReportContents[name];
            }
            else
            {
                Report report = null;
                ConfigReport configReport = ReportingConfig.Settings.GetReportConfig(name);
                if (configReport != null)
                {
                    // A non-empty QueryFile selects a QuerySpecReport. An absent attribute reads
                    // as an empty string and gives a DummyReport.
                    if (!string.IsNullOrEmpty(configReport.QueryFile))
                    {
                        report = new QuerySpecReport(configReport.QueryFile);
                    }
                    else
                    {
                        report = new DummyReport();
                    }
                    report.Repository = m_pRepository;
                    report.m_name = configReport.Name;
                    report.m_displayName = configReport.DisplayName;
                    report.m_description = configReport.Description;
                }
                m_htReportContents.Add(name, report);
                return report;
            }
        }
    }
}
