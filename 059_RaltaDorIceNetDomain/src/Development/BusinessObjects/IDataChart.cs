using RaltaDor.IceNet.Core.Model;

namespace RaltaDor.IceNet.Domain.Development.BusinessObjects
{
    /// <summary>
    /// Business object interface of the object type; its members are declared in IDataChartBase.
    /// </summary>
    public interface IDataChart : IDataChartBase, IObject
    {
    }
}
