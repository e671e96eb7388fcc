/*
 * Declares generated accessors of a per-attribute unit setting for object types: application unit,
 * declaring type name and format, each with property, TryGet and Is…Assigned forms.
 * ObjTypeHasAttrUnitsReverse links to an IObjTypeUnits holder.
 */
using RaltaDor.IceNet.Core.Model;

namespace RaltaDor.IceNet.Domain.UnitOfMeasurement.BusinessObjects {
    public interface IObjAttrUnitBase : IObject {
        string ApplicationUnit { get; set; }
        bool TryGetApplicationUnit(out string value);
        bool IsApplicationUnitAssigned { get; set; }
        
        string DeclTypeName { get; set; }
        bool TryGetDeclTypeName(out string value);
        bool IsDeclTypeNameAssigned { get; set; }
        
        string Format { get; set; }
        bool TryGetFormat(out string value);
        bool IsFormatAssigned { get; set; }
        
        void SetAttributes(ObjAttrUnitAttributeSet pAttributes);
        ObjAttrUnitAttributeSet GetAttributes();
        
        IObjTypeUnits ObjTypeHasAttrUnitsReverse { get; set; }
    }

}
