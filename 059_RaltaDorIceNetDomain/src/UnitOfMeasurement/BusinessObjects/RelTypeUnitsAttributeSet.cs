namespace RaltaDor.IceNet.Domain.UnitOfMeasurement.BusinessObjects
{
    /// <summary>
    /// User type object of RelTypeUnits.
    /// </summary>
    public class RelTypeUnitsAttributeSet
    {
        /// <summary>
        /// Holds only identity and description, the relation counterpart of ObjTypeUnits.
        /// </summary>
        public string Id;
        public string Name;
        public string Description;
    }
}
