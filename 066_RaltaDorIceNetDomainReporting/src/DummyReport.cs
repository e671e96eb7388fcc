/*
 * Provides a Report whose parameter lookup and report production each throw a System.Exception
 * that includes the report's Name, so calling either stops the caller with that message.
 */
using System;
using System.Data.Common;
using System.Web;
using System.Security.Principal;

using Core=RaltaDor.IceNet.Core;
using Database=RaltaDor.IceNet.Core.Database;
using Sdk=RaltaDor.IceNet.Sdk;
using Web=RaltaDor.IceNet.Web;
using Ajax=RaltaDor.IceNet.Web.Ajax;
using IceNetWeb=RaltaDor.IceNet.Web;

using Messaging=RaltaDor.IceNet.Domain.Messaging;

namespace RaltaDor.IceNet.Domain.Reporting
{
    public class DummyReport : Report
    {

        public override ReportParam[] GetParamStructure()
        {
            throw new System.Exception("Report [" + Name + "] Defined in Web.config section IceNet.Reporting but not implemented");

        }

        /// <summary>
        /// None of the arguments are read, and the exception is raised on entry, so nothing is
        /// produced under reportsDirectoryPath.
        /// </summary>
        public override void ProduceReport(
            string reportsDirectoryPath,
            string rid,
            ReportData pReportData,
            DateTime reportDate)
        {
            throw new System.Exception("Report [" + Name + "] Defined in Web.config section IceNet.Reporting but not implemented");
        }

    }
}
