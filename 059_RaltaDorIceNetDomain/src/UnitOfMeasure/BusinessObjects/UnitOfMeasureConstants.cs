/*
 * Collects the name strings of the unit-of-measure model: attribute types, a configuration folder,
 * attribute definitions for each type, object types, the package and relationship types. Qualified
 * names start with "IceNet.UnitOfMeasure." while attribute definition names are bare and equal the
 * property names of IUnitBase and IUnitDimensionBase.
 */
namespace RaltaDor.IceNet.Domain.UnitOfMeasure.BusinessObjects
{
    public static partial class UnitOfMeasureConstants
    {
        public static partial class AttrType
        {
            public const string CatalogName = "IceNet.UnitOfMeasure.CatalogName";
            public const string CatalogSymbol = "IceNet.UnitOfMeasure.CatalogSymbol";
            public const string ConversionCoefficient = "IceNet.UnitOfMeasure.ConversionCoefficient";
            public const string Flag = "IceNet.UnitOfMeasure.Flag";
        }

        public static partial class Folder
        {
            public const string UnitOfMeasureConfig = "Config.IceNet.UnitOfMeasure";
        }

        public static partial class ObjAttrDef
        {
            public static partial class Unit
            {
                public const string CatalogSymbol = "CatalogSymbol";
                public const string CatalogName = "CatalogName";
                public const string IsBaseUnit = "IsBaseUnit";
                public const string IsHidden = "IsHidden";
                public const string BaseUnitSymbol = "BaseUnitSymbol";
                /// <summary>
                /// A to D name the four double properties of IUnitBase under bare single-letter
                /// strings.
                /// </summary>
                public const string A = "A";
                public const string B = "B";
                public const string C = "C";
                public const string D = "D";
            }
            
            public static partial class UnitDimension
            {
                public const string CatalogSymbol = "CatalogSymbol";
                public const string CatalogName = "CatalogName";
            }
        }

        public static partial class ObjType
        {
            /// <summary>
            /// ObjType.UnitDimension and RelType.UnitDimension hold the same string, so the string
            /// alone does not tell an object type from a relationship type.
            /// </summary>
            public const string Unit = "IceNet.UnitOfMeasure.Unit";
            public const string UnitDimension = "IceNet.UnitOfMeasure.UnitDimension";
        }

        public static partial class Package
        {
            public const string UnitOfMeasure = "IceNet.UnitOfMeasure";
        }

        public static partial class RelAttrDef
        {
            public static partial class UnitDimension
            {
                /// <summary>
                /// IsDefaultUnit belongs to the UnitDimension relationship rather than to either
                /// object, and neither IUnitBase nor IUnitDimensionBase has a property for it.
                /// </summary>
                public const string IsDefaultUnit = "IsDefaultUnit";
            }

            public static partial class UnitSynonyms
            {
                /// <summary>
                /// The UnitSynonyms relationship carries its own CatalogSymbol and CatalogName,
                /// with the same bare names as the Unit object attributes.
                /// </summary>
                public const string CatalogSymbol = "CatalogSymbol";
                public const string CatalogName = "CatalogName";
            }
        }

        public static partial class RelType
        {
            public const string UnitDimension = "IceNet.UnitOfMeasure.UnitDimension";
            public const string UnitSynonyms = "IceNet.UnitOfMeasure.UnitSynonyms";
        }
    }
}
