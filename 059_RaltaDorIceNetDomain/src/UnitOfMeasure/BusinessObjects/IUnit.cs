using RaltaDor.IceNet.Core.Model;

namespace RaltaDor.IceNet.Domain.UnitOfMeasure.BusinessObjects
{
    /// <summary>
    /// Business object interface of the object type; its members are declared in IUnitBase.
    /// </summary>
    public interface IUnit : IUnitBase, IObject
    {
    }
}
