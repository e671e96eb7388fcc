using RaltaDor.IceNet.Core.Model;

namespace RaltaDor.IceNet.Domain.UnitOfMeasurement.BusinessObjects
{
    /// <summary>
    /// Business object interface of the object type; its members are declared in IObjAttrUnitBase.
    /// </summary>
    public interface IObjAttrUnit : IObjAttrUnitBase, IObject
    {
    }
}
