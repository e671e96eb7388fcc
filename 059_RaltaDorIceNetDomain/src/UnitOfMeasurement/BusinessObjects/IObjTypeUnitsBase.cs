/*
 * Declares generated accessors of an object-type unit holder, whose only content is the
 * ObjTypeHasAttrUnits relationship to IObjAttrUnit items, with add, remove, clear and contains
 * operations.
 */
using RaltaDor.IceNet.Core.Model;

namespace RaltaDor.IceNet.Domain.UnitOfMeasurement.BusinessObjects {
    public interface IObjTypeUnitsBase : IObject {
        void SetAttributes(ObjTypeUnitsAttributeSet pAttributes);
        ObjTypeUnitsAttributeSet GetAttributes();
        
        IObjAttrUnit[] ObjTypeHasAttrUnits { get; }
        IRelationship AddObjTypeHasAttrUnits(IObjAttrUnit pItem);
        int RemoveObjTypeHasAttrUnits(IObjAttrUnit pItem);
        void ClearObjTypeHasAttrUnits();
        bool ContainsObjTypeHasAttrUnits(IObjAttrUnit pItem);
    }

}
