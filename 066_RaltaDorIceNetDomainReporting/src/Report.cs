/*
 * Defines the base class for every report: each report exposes its parameter structure and writes
 * its output through the abstract ProduceReport. Name, display name, description and repository
 * are not set by subclasses. ReportHelper fills them in when it builds the instance, from the
 * reporting config or from the ReportAttribute. Layout lookups go through ReportingConfig.Settings
 * and use the report's name as the key.
 */
using System;
using System.Xml.Xsl;
using System.Collections.Generic;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Runtime;
using RaltaDor.IceNet.Sdk;
using RaltaDor.IceNet.Sdk.Utils;
using RaltaDor.IceNet.Sdk.Implementation;
using RaltaDor.IceNet.Core.Model.Implementation;

namespace RaltaDor.IceNet.Domain.Reporting
{
    public abstract class Report
    {
        /// <summary>
        /// These are internal so that ReportHelper can assign them after construction. ReportHelper
        /// always assigns all three together.
        /// </summary>
        internal string m_name;
        internal string m_displayName;
        internal string m_description;
        internal IDatabaseRepository m_pRepository;

        public abstract ReportParam[] GetParamStructure();

        public abstract void ProduceReport(string reportsDirectoryPath, string reportResultId, ReportData pReportData, DateTime reportDate);

        public virtual string Name
        {
            get { return m_name; }
        }

        public virtual string DisplayName
        {
            get { return m_displayName; }
        }

        public virtual string Description
        {
            get { return m_description; }
        }

        public IDatabaseRepository Repository
        {
            get { return m_pRepository; }
            set { m_pRepository = value; }
        }

        /// <summary>
        /// Copies the layout dictionary into a new array, so the caller may change the array
        /// freely. A config entry must exist under m_name.
        /// </summary>
        public Layout[] GetLayouts()
        {
            List<Layout> l = new List<Layout>();
            l.AddRange(ReportingConfig.Settings.GetReportConfig(m_name).Layouts.Values);
            return l.ToArray();
        }

        /// <summary>
        /// Uses the dictionary indexer, so the name must be an existing layout key of this report's
        /// config entry.
        /// </summary>
        public virtual Layout GetLayout(string name)
        {
            return ReportingConfig.Settings.GetReportConfig(m_name).Layouts[name] as Layout;
        }

        /// <summary>
        /// Does a linear scan of GetParamStructure and returns the first parameter whose Name
        /// equals paramName (ordinal comparison). Returns null when nothing matches or the
        /// structure is null. paramName must be non-null.
        /// </summary>
        public ReportParam GetParam(string paramName)
        {
            ReportParam[] arParams = this.GetParamStructure();
            if (arParams != null)
            {
                foreach (ReportParam pParam in arParams)
                {
                    if (paramName.Equals(pParam.Name))
                    {
                        return pParam;
                    }
                }
            }
            return null;
        }

        public string ProduceReport(ReportData pReportData)
        {
            // A fresh GUID is the result id. The caller, for example ReportWorker, gets it back to
            // locate the output in the configured temp directory.
            string reportResultId = Guid.NewGuid().ToString();
            this.ProduceReport(ReportingConfig.Settings.TempDirectory, reportResultId, pReportData, DateTime.UtcNow);
            return reportResultId;
        }
    }
}
