/*
 * Plain data holder for one row of an all-units query: text fields, a base-unit flag and name, and
 * four double values.
 */
namespace RaltaDor.IceNet.Domain.UnitOfMeasurement.BusinessObjects.Queries
{
    public class GetAllUnitsQueryResult
    {
        public string Name;
        public string Description;
        public string CatalogSymbol;
        public bool IsBaseUnit;
        public string BaseUnit;
        public double A;
        public double B;
        public double C;
        public double D;
    }
}
