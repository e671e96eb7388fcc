/*
 * Holds a RelAttrUnit's attributes as public fields, like ObjAttrUnit but without DeclTypeName;
 * ApplicationUnit and Format carry Is…Assigned flags.
 */
namespace RaltaDor.IceNet.Domain.UnitOfMeasurement.BusinessObjects
{
    /// <summary>
    /// User type object of RelAttrUnit.
    /// </summary>
    public class RelAttrUnitAttributeSet
    {
        public string Id;
        public string Name;
        public string Description;
        public string ApplicationUnit;
        public bool IsApplicationUnitAssigned;
        public string Format;
        public bool IsFormatAssigned;
    }
}
