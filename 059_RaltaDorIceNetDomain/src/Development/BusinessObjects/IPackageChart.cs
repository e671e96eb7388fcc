using RaltaDor.IceNet.Core.Model;

namespace RaltaDor.IceNet.Domain.Development.BusinessObjects
{
    /// <summary>
    /// Business object interface of the object type; its members are declared in IPackageChartBase.
    /// </summary>
    public interface IPackageChart : IPackageChartBase, IObject
    {
    }
}
