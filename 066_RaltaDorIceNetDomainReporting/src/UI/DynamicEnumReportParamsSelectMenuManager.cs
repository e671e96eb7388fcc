/*
 * Base class for select menu builders that serve report parameters. It rebuilds a
 * DynamicEnumReportParamsControlEventArgs from the attributes that the extender stored on the
 * select link: report name, parameter name, and predefined value and display text. Then it hands
 * the args to the subclass's typed overload.
 */
using RaltaDor.IceNet.Web.Ajax.UI;
using RaltaDor.IceNet.Web.Ajax.UI.Controls;

namespace RaltaDor.IceNet.Domain.Reporting.UI
{
    public abstract class DynamicEnumReportParamsSelectMenuManager : SelectMenuBuilder
    {
        /// <summary>
        /// Subclasses fill the menu here, using the resolved ReportParam and the predefined values.
        /// </summary>
        public abstract void BuildSelectMenu(DynamicEnumReportParamsControlEventArgs pDynamicEnumAttributesControlEventArgs);

        public override void BuildSelectMenu(BuildSelectEventArgs pBuildSelectEventArgs)
        {
            // A fresh ReportHelper on every call scans the content assemblies again.
            ReportHelper pReportHelper = new ReportHelper(this.Repository);
            ReportParam param = pReportHelper.GetReport(pBuildSelectEventArgs.Attributes.GetAttribute<ReportParamDescription>(ReportParamDescription.Report)).GetParam(pBuildSelectEventArgs.Attributes.GetAttribute<ReportParamDescription>(ReportParamDescription.ReportParamName));
            DynamicEnumReportParamsControlEventArgs args = new DynamicEnumReportParamsControlEventArgs(pBuildSelectEventArgs.SelectMenu, param, pBuildSelectEventArgs.Attributes.GetAttribute<ReportParamDescription>(ReportParamDescription.PredefinedValue), pBuildSelectEventArgs.Attributes.GetAttribute<ReportParamDescription>(ReportParamDescription.PredefinedDisplayValue));
            BuildSelectMenu(args);
        }
    }
}
