/*
 * Declares generated accessors of a unit: catalog symbol, base-unit flag and name, and the double
 * values A to D, each with property, TryGet and Is…Assigned forms.
 */
namespace RaltaDor.IceNet.Domain.UnitOfMeasurement.BusinessObjects
{
    using RaltaDor.IceNet.Core.Model;

public interface IUnitBase : IObject
{
   string CatalogSymbol { get ; set; }
   bool TryGetCatalogSymbol(out string value);
   bool IsCatalogSymbolAssigned { get ; set; }

   bool IsBaseUnit { get ; set; }
   bool TryGetIsBaseUnit(out bool value);
   /// <summary>
   /// IsIsBaseUnitAssigned belongs to the bool IsBaseUnit; IsBaseUnitAssigned below it belongs to
   /// the string BaseUnit.
   /// </summary>
   bool IsIsBaseUnitAssigned { get ; set; }

   string BaseUnit { get ; set; }
   bool TryGetBaseUnit(out string value);
   bool IsBaseUnitAssigned { get ; set; }

   double A { get ; set; }
   bool TryGetA(out double value);
   bool IsAAssigned { get ; set; }

   double B { get ; set; }
   bool TryGetB(out double value);
   bool IsBAssigned { get ; set; }

   double C { get ; set; }
   bool TryGetC(out double value);
   bool IsCAssigned { get ; set; }

   double D { get ; set; }
   bool TryGetD(out double value);
   bool IsDAssigned { get ; set; }

   void SetAttributes(UnitAttributeSet pAttributes);
   UnitAttributeSet GetAttributes();
}
}
