/*
 * Declares the relationship-side unit holder, mirroring IObjTypeUnitsBase with the
 * RelTypeHasAttrUnits relationship to IRelAttrUnit items and the same add, remove, clear and
 * contains operations.
 */
using RaltaDor.IceNet.Core.Model;

namespace RaltaDor.IceNet.Domain.UnitOfMeasurement.BusinessObjects {
    public interface IRelTypeUnitsBase : IObject {
        void SetAttributes(RelTypeUnitsAttributeSet pAttributes);
        RelTypeUnitsAttributeSet GetAttributes();
        
        IRelAttrUnit[] RelTypeHasAttrUnits { get; }
        IRelationship AddRelTypeHasAttrUnits(IRelAttrUnit pItem);
        int RemoveRelTypeHasAttrUnits(IRelAttrUnit pItem);
        void ClearRelTypeHasAttrUnits();
        bool ContainsRelTypeHasAttrUnits(IRelAttrUnit pItem);
    }

}
