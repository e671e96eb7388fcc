/*
 * Declares the relationship-side counterpart of IObjAttrUnitBase: application unit and format,
 * without a declaring type name, plus RelTypeHasAttrUnitsReverse linking to an IRelTypeUnits
 * holder.
 */
using RaltaDor.IceNet.Core.Model;

namespace RaltaDor.IceNet.Domain.UnitOfMeasurement.BusinessObjects {
    public interface IRelAttrUnitBase : IObject {
        string ApplicationUnit { get; set; }
        bool TryGetApplicationUnit(out string value);
        bool IsApplicationUnitAssigned { get; set; }
        
        string Format { get; set; }
        bool TryGetFormat(out string value);
        bool IsFormatAssigned { get; set; }
        
        void SetAttributes(RelAttrUnitAttributeSet pAttributes);
        RelAttrUnitAttributeSet GetAttributes();
        
        IRelTypeUnits RelTypeHasAttrUnitsReverse { get; set; }
    }

}
