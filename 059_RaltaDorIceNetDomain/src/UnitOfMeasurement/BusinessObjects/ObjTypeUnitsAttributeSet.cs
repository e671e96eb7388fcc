namespace RaltaDor.IceNet.Domain.UnitOfMeasurement.BusinessObjects
{
    /// <summary>
    /// User type object of ObjTypeUnits.
    /// </summary>
    public class ObjTypeUnitsAttributeSet
    {
        /// <summary>
        /// Holds only identity and description; the assignments live in ObjAttrUnit objects.
        /// </summary>
        public string Id;
        public string Name;
        public string Description;
    }
}
