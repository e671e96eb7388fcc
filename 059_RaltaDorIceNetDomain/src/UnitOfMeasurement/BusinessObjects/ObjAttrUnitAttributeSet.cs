/*
 * Holds an ObjAttrUnit's attributes as public fields; ApplicationUnit, DeclTypeName and Format
 * each carry a bool Is…Assigned flag, while Id, Name and Description have none.
 */
namespace RaltaDor.IceNet.Domain.UnitOfMeasurement.BusinessObjects
{
    /// <summary>
    /// User type object of ObjAttrUnit.
    /// </summary>
    public class ObjAttrUnitAttributeSet
    {
        public string Id;
        public string Name;
        public string Description;
        public string ApplicationUnit;
        public bool IsApplicationUnitAssigned;
        public string DeclTypeName;
        public bool IsDeclTypeNameAssigned;
        public string Format;
        public bool IsFormatAssigned;
    }
}
