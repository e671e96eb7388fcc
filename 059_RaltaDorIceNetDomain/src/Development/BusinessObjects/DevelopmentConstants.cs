#nullable enable

namespace RaltaDor.IceNet.Domain.Development.BusinessObjects
{
    /// <summary>
    /// Central constants for IceNet.Development (Package, object-type, association-type, enumeration-value,
    /// attribute-definition and attribute-type identifiers). These are the stable keys "spoken" by tasks,
    /// data-set references and the other Development services.
    /// </summary>
    public static class DevelopmentConstants
    {
        /// <summary>
        /// Package identifiers.
        /// </summary>
        public static class Package
        {
            /// <summary>Core package.</summary>
            public const string Core = "Core";

            /// <summary>Development package.</summary>
            public const string Development = "IceNet.Development";
        }

        /// <summary>
        /// Object type identifiers.
        /// </summary>
        public static class ObjType
        {
            /// <summary>Chart object type.</summary>
            public const string Chart = "IceNet.Development.Chart";

            /// <summary>Data chart object type.</summary>
            public const string DataChart = "IceNet.Development.DataChart";

            /// <summary>Documentation object type.</summary>
            public const string Documentation = "IceNet.Development.Documentation";

            /// <summary>Model chart object type.</summary>
            public const string ModelChart = "IceNet.Development.ModelChart";

            /// <summary>Organization chart object type.</summary>
            public const string OrganizationChart = "IceNet.Development.OrganizationChart";

            /// <summary>Modeling package object type.</summary>
            public const string ModelingPackage = "IceNet.Development.Package";

            /// <summary>Package chart object type.</summary>
            public const string PackageChart = "IceNet.Development.PackageChart";
        }

        /// <summary>
        /// Association type (relationship) identifiers.
        /// </summary>
        public static class RelType
        {
            /// <summary>Association between a documentation and the documentation logo.</summary>
            public const string DocumentationLogo = "IceNet.Development.DocumentationLogo";

            /// <summary>Association between a documentation and the documented modeling packages.</summary>
            public const string DocumentedPackages = "IceNet.Development.DocumentedPackages";

            /// <summary>Association between a documentation and the overview charts.</summary>
            public const string OverviewCharts = "IceNet.Development.OverviewCharts";

            /// <summary>Association between a modeling package and its package charts.</summary>
            public const string PackageCharts = "IceNet.Development.PackageCharts";
        }

        /// <summary>
        /// Enumeration value identifiers.
        /// </summary>
        public static class EnumValue
        {
            /// <summary>
            /// Enumeration 'ItemType' value identifiers.
            /// </summary>
            public static class ItemType
            {
                /// <summary>Object type enum value. Refers to enum <c>DocumentableItemType.ObjType</c>.</summary>
                public const string ObjType = "ObjType";

                /// <summary>Relationship type enum value. Refers to enum <c>DocumentableItemType.RelType</c>.</summary>
                public const string RelType = "RelType";

                /// <summary>Attribute type enum value. Refers to enum <c>DocumentableItemType.AttrType</c>.</summary>
                public const string AttrType = "AttrType";

                /// <summary>Package enum value. Refers to enum <c>DocumentableItemType.Package</c>.</summary>
                public const string Package = "Package";

                /// <summary>Object attribute definition enum value. Refers to enum <c>DocumentableItemType.ObjAttrDef</c>.</summary>
                public const string ObjAttrDef = "ObjAttrDef";

                /// <summary>Relationship attribute definition enum value. Refers to enum <c>DocumentableItemType.RelAttrDef</c>.</summary>
                public const string RelAttrDef = "RelAttrDef";
            }
        }

        /// <summary>
        /// Object attribute definition identifiers.
        /// </summary>
        public static class ObjAttrDef
        {
            /// <summary>
            /// Chart object attribute identifiers.
            /// </summary>
            public static class Chart
            {
                /// <summary>Attribute 'PackageName'.</summary>
                public const string PackageName = "PackageName";
            }

            /// <summary>
            /// Documentation object attribute identifiers.
            /// </summary>
            public static class Documentation
            {
                /// <summary>Attribute 'PublishingPath'.</summary>
                public const string PublishingPath = "PublishingPath";

                /// <summary>Attribute 'Author'.</summary>
                public const string Author = "Author";

                /// <summary>Attribute 'Company'.</summary>
                public const string Company = "Company";

                /// <summary>Attribute 'Version'.</summary>
                public const string Version = "Version";

                /// <summary>Attribute 'ItemType'.</summary>
                public const string ItemType = "ItemType";

                /// <summary>Attribute 'ItemName'.</summary>
                public const string ItemName = "ItemName";

                /// <summary>Attribute 'MarkupText'.</summary>
                public const string MarkupText = "MarkupText";

                /// <summary>Attribute 'DocumentationMarkupText'.</summary>
                public const string DocumentationMarkupText = "DocumentationMarkupText";

                /// <summary>Attribute 'HeaderText'.</summary>
                public const string HeaderText = "HeaderText";

                /// <summary>Attribute 'FooterText'.</summary>
                public const string FooterText = "FooterText";
            }
        }

        /// <summary>
        /// Attribute type identifiers.
        /// </summary>
        public static class AttrType
        {
            /// <summary>Attribute type 'IceNet.Development.DocumentationInfo'.</summary>
            public const string DocumentationInfo = "IceNet.Development.DocumentationInfo";

            /// <summary>Attribute type 'IceNet.Development.ItemType'.</summary>
            public const string ItemType = "IceNet.Development.ItemType";

            /// <summary>Attribute type 'IceNet.Development.MarkupText'.</summary>
            public const string MarkupText = "IceNet.Development.MarkupText";

            /// <summary>Attribute type 'IceNet.Development.PublishingPath'.</summary>
            public const string PublishingPath = "IceNet.Development.PublishingPath";

            /// <summary>Attribute type 'IceNet.Development.SchemaName'.</summary>
            public const string SchemaName = "IceNet.Development.SchemaName";
        }
    }
}
