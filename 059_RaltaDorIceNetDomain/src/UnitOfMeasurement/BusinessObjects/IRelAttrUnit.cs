using RaltaDor.IceNet.Core.Model;

namespace RaltaDor.IceNet.Domain.UnitOfMeasurement.BusinessObjects
{
    /// <summary>
    /// Business object interface of the object type; its members are declared in IRelAttrUnitBase.
    /// </summary>
    public interface IRelAttrUnit : IRelAttrUnitBase, IObject
    {
    }
}
