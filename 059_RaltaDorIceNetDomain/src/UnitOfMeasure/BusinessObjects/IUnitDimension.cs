using RaltaDor.IceNet.Core.Model;

namespace RaltaDor.IceNet.Domain.UnitOfMeasure.BusinessObjects
{
    /// <summary>
    /// Business object interface of the object type; its members are declared in IUnitDimensionBase.
    /// </summary>
    public interface IUnitDimension : IUnitDimensionBase, IObject
    {
    }
}
