/*
 * Holds the string names under which the unit-of-measurement package, its attribute types, object
 * types, relationship types and attribute definitions are known. Package, type and relationship
 * names carry the IceNet.UnitOfMeasurement prefix. Attribute definition names are bare and match
 * the property names of the corresponding Base interfaces.
 */
namespace RaltaDor.IceNet.Domain.UnitOfMeasurement.BusinessObjects
{
   public static class UnitOfMeasurementConstants
   {
      public static class Package
      {
         public const string UnitOfMeasurement = "IceNet.UnitOfMeasurement";
      } // class Package

      public static class AttrType
      {
         public const string CatalogSymbol = "IceNet.UnitOfMeasurement.CatalogSymbol";
         public const string ConversionCoefficient = "IceNet.UnitOfMeasurement.ConversionCoefficient";
         public const string Flag = "IceNet.UnitOfMeasurement.Flag";
         public const string Format = "IceNet.UnitOfMeasurement.Format";
         public const string SchemaName = "IceNet.UnitOfMeasurement.SchemaName";
      } // class AttrType

      /// <summary>
      /// One name per business object type whose Base interface appears alongside: ObjAttrUnit,
      /// ObjTypeUnits, RelAttrUnit, RelTypeUnits and Unit.
      /// </summary>
      public static class ObjType
      {
         public const string ObjAttrUnit = "IceNet.UnitOfMeasurement.ObjAttrUnit";
         public const string ObjTypeUnits = "IceNet.UnitOfMeasurement.ObjTypeUnits";
         public const string RelAttrUnit = "IceNet.UnitOfMeasurement.RelAttrUnit";
         public const string RelTypeUnits = "IceNet.UnitOfMeasurement.RelTypeUnits";
         public const string Unit = "IceNet.UnitOfMeasurement.Unit";
      } // class ObjType

      /// <summary>
      /// Relationship type names, matching the ObjTypeHasAttrUnits and RelTypeHasAttrUnits members
      /// of the unit holders.
      /// </summary>
      public static class RelType
      {
         public const string ObjTypeHasAttrUnits = "IceNet.UnitOfMeasurement.ObjTypeHasAttrUnits";
         public const string RelTypeHasAttrUnits = "IceNet.UnitOfMeasurement.RelTypeHasAttrUnits";
      } // class RelType

      /// <summary>
      /// Unqualified attribute names grouped by owning object type; the same string, such as
      /// Format, appears under several types.
      /// </summary>
      public static class ObjAttrDef
      {
         public static class ObjAttrUnit
         {
            public const string ApplicationUnit = "ApplicationUnit";
            public const string DeclTypeName = "DeclTypeName";
            public const string Format = "Format";
         } // class ObjAttrUnit

         public static class RelAttrUnit
         {
            public const string ApplicationUnit = "ApplicationUnit";
            public const string Format = "Format";
         } // class RelAttrUnit

         /// <summary>
         /// IsBaseUnit and BaseUnit are two distinct attributes, a flag and a name.
         /// </summary>
         public static class Unit
         {
            public const string CatalogSymbol = "CatalogSymbol";
            public const string IsBaseUnit = "IsBaseUnit";
            public const string BaseUnit = "BaseUnit";
            public const string A = "A";
            public const string B = "B";
            public const string C = "C";
            public const string D = "D";
         } // class Unit
      } // class ObjAttrDef
   }
}
