/*
 * Extends the chart contract for package charts: it displays one package, several by id, or all,
 * each returning a success flag.
 */
#region Using

using RaltaDor.IceNet.Client.Studio.Controls.Common;
using RaltaDor.IceNet.Client.Studio.Controls.ChartUtils;
using RaltaDor.IceNet.Client.Studio.WebProxy;

#endregion Using

namespace RaltaDor.IceNet.Client.Studio.Controls.PackageChart
{
    public interface IPackageChartControl : IChartControl
    {
        bool DisplayPackage(string packageId);
        
        bool DisplayPackages(string[] aPackageId);

        bool DisplayAllPackages();
    }
}
