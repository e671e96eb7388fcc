/*
 * Holds a Unit's attributes as public fields: catalog symbol, base-unit flag, base-unit symbol and
 * the doubles A to D, each paired with a bool Is…Assigned flag.
 */
namespace RaltaDor.IceNet.Domain.UnitOfMeasurement.BusinessObjects
{
    /// <summary>
    /// User type object of Unit.
    /// </summary>
    public class UnitAttributeSet
    {
        public string Id;
        public string Name;
        public string Description;
        public string CatalogSymbol;
        public bool IsCatalogSymbolAssigned;
        public bool IsBaseUnit;
        /// <summary>
        /// IsIsBaseUnitAssigned belongs to the IsBaseUnit bool; IsBaseUnitAssigned below belongs to
        /// the BaseUnit string.
        /// </summary>
        public bool IsIsBaseUnitAssigned;
        public string BaseUnit;
        public bool IsBaseUnitAssigned;
        public double A;
        public bool IsAAssigned;
        public double B;
        public bool IsBAssigned;
        public double C;
        public bool IsCAssigned;
        public double D;
        public bool IsDAssigned;
    }
}
