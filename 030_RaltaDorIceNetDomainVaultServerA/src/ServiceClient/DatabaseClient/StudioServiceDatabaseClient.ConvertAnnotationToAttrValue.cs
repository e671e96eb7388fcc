/*
 * Converts annotation, attribute-definition, attribute-type, attribute-value and search-option
 * records, and their enums, between the admin tool's ServiceClient.Interface types and the
 * RaltaDor.IceNet.Domain.Development.Service types, with attribute value types going to
 * RaltaDor.IceNet.Core.Model. Each record has a ToCore_ and a ToInterface_ mapper that builds a
 * new object field by field, sending strings and booleans through the ToCore_/ToInterface_ String
 * and Boolean helpers and nested records or enums through their own mappers. Array mappers wrap
 * the single-item mappers, turning a null array into an empty one and keeping element order. Enum
 * mappers match each member by name and throw ArgumentException on any value they do not list. The
 * converters keep no state; calls may come in any order.
 */
namespace RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.DatabaseClient
{
    using RaltaDor.IceNet.Core.Database;
    using RaltaDor.IceNet.Core.Model;
    using RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface;
    using System;
    using System.Collections.Generic;
    
    
    public partial class StudioServiceDatabaseClient : RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.IStudioServiceImpl, RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.IStudioService
    {
        
        internal static partial class Convert
        {
            
            /// <summary>
            /// Reads the application-wide repository from IceNetApplication on every access;
            /// Convert keeps no field of its own, so it always sees whatever IceNetApplication
            /// holds at that moment.
            /// </summary>
            private static RaltaDor.IceNet.Core.Database.IDatabaseRepository Repository
            {
                get
                {
                    return RaltaDor.IceNet.Sdk.IceNetApplication.Repository;
                }
            }
            
            /// <summary>
            /// Maps an interface AnnotationInfo to a new Development.Service AnnotationInfo,
            /// carrying all ten properties across. The eight string properties go through
            /// ToCore_String and Target goes through ToCore_AnnotationTargetInfo. The input must
            /// not be null: reading input.Id on a null reference throws NullReferenceException
            /// before any object is built.
            /// </summary>
            public static RaltaDor.IceNet.Domain.Development.Service.AnnotationInfo ToCore_AnnotationInfo(RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.AnnotationInfo input)
            {
                // Target is converted by a nested call, so a null input.Target throws inside
                // ToCore_AnnotationTargetInfo, and a TargetType outside the six known members
                // throws ArgumentException; either failure stops the whole AnnotationInfo
                // conversion.
                return new RaltaDor.IceNet.Domain.Development.Service.AnnotationInfo
                {
                    Id = ToCore_String(input.Id),
                    Name = ToCore_String(input.Name),
                    Description = ToCore_String(input.Description),
                    ObjTypeId = ToCore_String(input.ObjTypeId),
                    ObjTypeName = ToCore_String(input.ObjTypeName),
                    ObjTypeDisplayName = ToCore_String(input.ObjTypeDisplayName),
                    Target = ToCore_AnnotationTargetInfo(input.Target),
                    PackageId = ToCore_String(input.PackageId),
                    PackageName = ToCore_String(input.PackageName),
                    PackageDisplayName = ToCore_String(input.PackageDisplayName)};
            }
            
            /// <summary>
            /// Inverse of ToCore_AnnotationInfo: builds an interface AnnotationInfo from a service
            /// one with the same ten properties, using the ToInterface_ helpers. A null input or a
            /// null Target throws, as on the ToCore_ side, and no partly filled object is returned.
            /// </summary>
            public static RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.AnnotationInfo ToInterface_AnnotationInfo(RaltaDor.IceNet.Domain.Development.Service.AnnotationInfo input)
            {
                return new RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.AnnotationInfo
                {
                    Id = ToInterface_String(input.Id),
                    Name = ToInterface_String(input.Name),
                    Description = ToInterface_String(input.Description),
                    ObjTypeId = ToInterface_String(input.ObjTypeId),
                    ObjTypeName = ToInterface_String(input.ObjTypeName),
                    ObjTypeDisplayName = ToInterface_String(input.ObjTypeDisplayName),
                    Target = ToInterface_AnnotationTargetInfo(input.Target),
                    PackageId = ToInterface_String(input.PackageId),
                    PackageName = ToInterface_String(input.PackageName),
                    PackageDisplayName = ToInterface_String(input.PackageDisplayName)};
            }
            
            /// <summary>
            /// Converts an interface AnnotationInfo array into a service AnnotationInfo array of
            /// the same length, element i mapping to element i. For example, an input of three
            /// items yields three converted items in the same order.
            /// </summary>
            public static RaltaDor.IceNet.Domain.Development.Service.AnnotationInfo[] ToCore_Array_AnnotationInfo(RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.AnnotationInfo[] input)
            {
                // A null array gives an empty array rather than null, so callers can loop over the
                // result without a null check; as a result a null input and an empty input cannot
                // be told apart afterwards.
                if ((input == null))
                {
                    return new RaltaDor.IceNet.Domain.Development.Service.AnnotationInfo[0];
                }
                // Items are gathered in a List and copied out with ToArray; because each input
                // element adds exactly one entry, the result length always equals input.Length.
                System.Collections.Generic.List<RaltaDor.IceNet.Domain.Development.Service.AnnotationInfo> list = new System.Collections.Generic.List<RaltaDor.IceNet.Domain.Development.Service.AnnotationInfo>();
                for (int i = 0; (i < input.Length); i = (i + 1))
                {
                    // A null element is passed on to ToCore_AnnotationInfo and throws there; the
                    // exception leaves this method and the items converted so far are dropped.
                    list.Add(ToCore_AnnotationInfo(input[i]));
                }
                return list.ToArray();
            }
            
            /// <summary>
            /// Mirror of ToCore_Array_AnnotationInfo for the service-to-interface direction: a null
            /// array gives an empty interface array, and otherwise each element is mapped in order
            /// by ToInterface_AnnotationInfo.
            /// </summary>
            public static RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.AnnotationInfo[] ToInterface_Array_AnnotationInfo(RaltaDor.IceNet.Domain.Development.Service.AnnotationInfo[] input)
            {
                if ((input == null))
                {
                    return new RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.AnnotationInfo[0];
                }
                System.Collections.Generic.List<RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.AnnotationInfo> list = new System.Collections.Generic.List<RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.AnnotationInfo>();
                for (int i = 0; (i < input.Length); i = (i + 1))
                {
                    // Any exception from converting a single element, such as a null entry or an
                    // unknown target type, ends the whole array conversion; no partial array is
                    // returned.
                    list.Add(ToInterface_AnnotationInfo(input[i]));
                }
                return list.ToArray();
            }
            
            /// <summary>
            /// Maps interface search options to service search options. The four FilterBy flags go
            /// through ToCore_Boolean, the three id strings through ToCore_String, and TargetTypes
            /// through the array mapper. Each flag and its matching value are copied on their own;
            /// nothing here checks that a flag set to true has a value, or that a value is present
            /// only when its flag is on.
            /// </summary>
            public static RaltaDor.IceNet.Domain.Development.Service.AnnotationSearchOptions ToCore_AnnotationSearchOptions(RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.AnnotationSearchOptions input)
            {
                // Because TargetTypes goes through ToCore_Array_AnnotationTargetType, a null
                // TargetTypes reaches the service side as an empty array, and any element outside
                // the six known target types makes the whole conversion throw ArgumentException.
                return new RaltaDor.IceNet.Domain.Development.Service.AnnotationSearchOptions
                {
                    FilterByAnnotationType = ToCore_Boolean(input.FilterByAnnotationType),
                    FilterByContainerPackage = ToCore_Boolean(input.FilterByContainerPackage),
                    FilterByAnnotationTargetType = ToCore_Boolean(input.FilterByAnnotationTargetType),
                    FilterByTargetItemPackage = ToCore_Boolean(input.FilterByTargetItemPackage),
                    AnnotationTypeId = ToCore_String(input.AnnotationTypeId),
                    ContainerPackageId = ToCore_String(input.ContainerPackageId),
                    TargetTypes = ToCore_Array_AnnotationTargetType(input.TargetTypes),
                    TargetItemPackage = ToCore_String(input.TargetItemPackage)};
            }
            
            /// <summary>
            /// Inverse of ToCore_AnnotationSearchOptions. A null service TargetTypes likewise comes
            /// back as an empty interface array, so a round trip through both mappers turns null
            /// into empty.
            /// </summary>
            public static RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.AnnotationSearchOptions ToInterface_AnnotationSearchOptions(RaltaDor.IceNet.Domain.Development.Service.AnnotationSearchOptions input)
            {
                return new RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.AnnotationSearchOptions
                {
                    FilterByAnnotationType = ToInterface_Boolean(input.FilterByAnnotationType),
                    FilterByContainerPackage = ToInterface_Boolean(input.FilterByContainerPackage),
                    FilterByAnnotationTargetType = ToInterface_Boolean(input.FilterByAnnotationTargetType),
                    FilterByTargetItemPackage = ToInterface_Boolean(input.FilterByTargetItemPackage),
                    AnnotationTypeId = ToInterface_String(input.AnnotationTypeId),
                    ContainerPackageId = ToInterface_String(input.ContainerPackageId),
                    TargetTypes = ToInterface_Array_AnnotationTargetType(input.TargetTypes),
                    TargetItemPackage = ToInterface_String(input.TargetItemPackage)};
            }
            
            /// <summary>
            /// Maps an interface AnnotationTargetInfo to its service form: TargetType through the
            /// enum mapper, Id and Name through ToCore_String. The target type is mapped first, so
            /// an unknown value throws before the strings are read.
            /// </summary>
            public static RaltaDor.IceNet.Domain.Development.Service.AnnotationTargetInfo ToCore_AnnotationTargetInfo(RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.AnnotationTargetInfo input)
            {
                return new RaltaDor.IceNet.Domain.Development.Service.AnnotationTargetInfo
                {
                    TargetType = ToCore_AnnotationTargetType(input.TargetType),
                    Id = ToCore_String(input.Id),
                    Name = ToCore_String(input.Name)};
            }
            
            /// <summary>
            /// Inverse of ToCore_AnnotationTargetInfo, with the same three properties. A null input
            /// throws NullReferenceException and an unlisted TargetType throws ArgumentException.
            /// </summary>
            public static RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.AnnotationTargetInfo ToInterface_AnnotationTargetInfo(RaltaDor.IceNet.Domain.Development.Service.AnnotationTargetInfo input)
            {
                return new RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.AnnotationTargetInfo
                {
                    TargetType = ToInterface_AnnotationTargetType(input.TargetType),
                    Id = ToInterface_String(input.Id),
                    Name = ToInterface_String(input.Name)};
            }
            
            /// <summary>
            /// Converts an array of interface target infos element by element, in order. A null
            /// array gives a zero-length service array, and a null element throws inside
            /// ToCore_AnnotationTargetInfo.
            /// </summary>
            public static RaltaDor.IceNet.Domain.Development.Service.AnnotationTargetInfo[] ToCore_Array_AnnotationTargetInfo(RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.AnnotationTargetInfo[] input)
            {
                if ((input == null))
                {
                    return new RaltaDor.IceNet.Domain.Development.Service.AnnotationTargetInfo[0];
                }
                System.Collections.Generic.List<RaltaDor.IceNet.Domain.Development.Service.AnnotationTargetInfo> list = new System.Collections.Generic.List<RaltaDor.IceNet.Domain.Development.Service.AnnotationTargetInfo>();
                for (int i = 0; (i < input.Length); i = (i + 1))
                {
                    list.Add(ToCore_AnnotationTargetInfo(input[i]));
                }
                return list.ToArray();
            }
            
            /// <summary>
            /// Service-to-interface version of ToCore_Array_AnnotationTargetInfo, with the same
            /// rules: null becomes empty, the length is kept, and the first failing element aborts
            /// the call.
            /// </summary>
            public static RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.AnnotationTargetInfo[] ToInterface_Array_AnnotationTargetInfo(RaltaDor.IceNet.Domain.Development.Service.AnnotationTargetInfo[] input)
            {
                if ((input == null))
                {
                    return new RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.AnnotationTargetInfo[0];
                }
                System.Collections.Generic.List<RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.AnnotationTargetInfo> list = new System.Collections.Generic.List<RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.AnnotationTargetInfo>();
                for (int i = 0; (i < input.Length); i = (i + 1))
                {
                    list.Add(ToInterface_AnnotationTargetInfo(input[i]));
                }
                return list.ToArray();
            }
            
            /// <summary>
            /// Maps the interface AnnotationTargetType to the service enum by comparing against
            /// each named member in turn, not by casting the number, so the mapping holds even if
            /// the two enums number their members differently. For example, Interface RelType fails
            /// the Package, AttrType and ObjType tests and matches the fourth check, returning the
            /// service RelType.
            /// </summary>
            public static RaltaDor.IceNet.Domain.Development.Service.AnnotationTargetType ToCore_AnnotationTargetType(RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.AnnotationTargetType input)
            {
                if ((input == RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.AnnotationTargetType.Package))
                {
                    return RaltaDor.IceNet.Domain.Development.Service.AnnotationTargetType.Package;
                }
                if ((input == RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.AnnotationTargetType.AttrType))
                {
                    return RaltaDor.IceNet.Domain.Development.Service.AnnotationTargetType.AttrType;
                }
                if ((input == RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.AnnotationTargetType.ObjType))
                {
                    return RaltaDor.IceNet.Domain.Development.Service.AnnotationTargetType.ObjType;
                }
                if ((input == RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.AnnotationTargetType.RelType))
                {
                    return RaltaDor.IceNet.Domain.Development.Service.AnnotationTargetType.RelType;
                }
                if ((input == RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.AnnotationTargetType.ObjAttrDef))
                {
                    return RaltaDor.IceNet.Domain.Development.Service.AnnotationTargetType.ObjAttrDef;
                }
                if ((input == RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.AnnotationTargetType.RelAttrDef))
                {
                    return RaltaDor.IceNet.Domain.Development.Service.AnnotationTargetType.RelAttrDef;
                }
                // Reached only when input matches none of the six members, for example an integer
                // cast to the enum that names no member. The ArgumentException names "input" as
                // the bad parameter, and no default value is returned.
                throw new System.ArgumentException("Unexpected value!", "input");
            }
            
            /// <summary>
            /// Inverse of ToCore_AnnotationTargetType, with the same six members checked in the
            /// same order. A service value outside Package, AttrType, ObjType, RelType, ObjAttrDef
            /// and RelAttrDef falls through to the throw.
            /// </summary>
            public static RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.AnnotationTargetType ToInterface_AnnotationTargetType(RaltaDor.IceNet.Domain.Development.Service.AnnotationTargetType input)
            {
                if ((input == RaltaDor.IceNet.Domain.Development.Service.AnnotationTargetType.Package))
                {
                    return RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.AnnotationTargetType.Package;
                }
                if ((input == RaltaDor.IceNet.Domain.Development.Service.AnnotationTargetType.AttrType))
                {
                    return RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.AnnotationTargetType.AttrType;
                }
                if ((input == RaltaDor.IceNet.Domain.Development.Service.AnnotationTargetType.ObjType))
                {
                    return RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.AnnotationTargetType.ObjType;
                }
                if ((input == RaltaDor.IceNet.Domain.Development.Service.AnnotationTargetType.RelType))
                {
                    return RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.AnnotationTargetType.RelType;
                }
                if ((input == RaltaDor.IceNet.Domain.Development.Service.AnnotationTargetType.ObjAttrDef))
                {
                    return RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.AnnotationTargetType.ObjAttrDef;
                }
                if ((input == RaltaDor.IceNet.Domain.Development.Service.AnnotationTargetType.RelAttrDef))
                {
                    return RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.AnnotationTargetType.RelAttrDef;
                }
                // Any member added to the service enum but not listed above ends here, so this
                // mapper must be extended whenever that enum grows.
                throw new System.ArgumentException("Unexpected value!", "input");
            }
            
            /// <summary>
            /// Converts an array of interface target types, keeping order and length. For example,
            /// [ObjType, RelAttrDef] becomes the service [ObjType, RelAttrDef]. A null array gives
            /// an empty array; enum elements cannot be null.
            /// </summary>
            public static RaltaDor.IceNet.Domain.Development.Service.AnnotationTargetType[] ToCore_Array_AnnotationTargetType(RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.AnnotationTargetType[] input)
            {
                if ((input == null))
                {
                    return new RaltaDor.IceNet.Domain.Development.Service.AnnotationTargetType[0];
                }
                System.Collections.Generic.List<RaltaDor.IceNet.Domain.Development.Service.AnnotationTargetType> list = new System.Collections.Generic.List<RaltaDor.IceNet.Domain.Development.Service.AnnotationTargetType>();
                for (int i = 0; (i < input.Length); i = (i + 1))
                {
                    // The first unlisted enum value throws ArgumentException from
                    // ToCore_AnnotationTargetType, and this method then returns nothing.
                    list.Add(ToCore_AnnotationTargetType(input[i]));
                }
                return list.ToArray();
            }
            
            /// <summary>
            /// Service-to-interface version of ToCore_Array_AnnotationTargetType;
            /// ToAnnotationSearchOptions uses it for TargetTypes, so its null-to-empty rule carries
            /// into the search options.
            /// </summary>
            public static RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.AnnotationTargetType[] ToInterface_Array_AnnotationTargetType(RaltaDor.IceNet.Domain.Development.Service.AnnotationTargetType[] input)
            {
                if ((input == null))
                {
                    return new RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.AnnotationTargetType[0];
                }
                System.Collections.Generic.List<RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.AnnotationTargetType> list = new System.Collections.Generic.List<RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.AnnotationTargetType>();
                for (int i = 0; (i < input.Length); i = (i + 1))
                {
                    list.Add(ToInterface_AnnotationTargetType(input[i]));
                }
                return list.ToArray();
            }
            
            /// <summary>
            /// Maps an interface AttrDefInfo to its service form. Nine string properties go through
            /// ToCore_String, StorageType through ToCore_AttrStorageType, and AttrTypeValueType
            /// through ToCore_AttrValueType, which targets the Core.Model enum. An unknown storage
            /// or value type throws ArgumentException and no object is returned.
            /// </summary>
            public static RaltaDor.IceNet.Domain.Development.Service.AttrDefInfo ToCore_AttrDefInfo(RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.AttrDefInfo input)
            {
                // Properties are set in the listed order inside the initializer, so the
                // StorageType mapping runs before the AttrTypeValueType mapping; whichever fails
                // first decides the exception.
                return new RaltaDor.IceNet.Domain.Development.Service.AttrDefInfo
                {
                    Id = ToCore_String(input.Id),
                    Name = ToCore_String(input.Name),
                    DisplayName = ToCore_String(input.DisplayName),
                    Description = ToCore_String(input.Description),
                    StorageType = ToCore_AttrStorageType(input.StorageType),
                    ObjTypeId = ToCore_String(input.ObjTypeId),
                    AttrTypeId = ToCore_String(input.AttrTypeId),
                    AttrTypeName = ToCore_String(input.AttrTypeName),
                    AttrTypeDisplayName = ToCore_String(input.AttrTypeDisplayName),
                    AttrTypeUom = ToCore_String(input.AttrTypeUom),
                    AttrTypeRangeSpec = ToCore_String(input.AttrTypeRangeSpec),
                    AttrTypeValueType = ToCore_AttrValueType(input.AttrTypeValueType)};
            }
            
            /// <summary>
            /// Inverse of ToCore_AttrDefInfo, with the same twelve properties. AttrTypeValueType
            /// goes back through ToInterface_AttrValueType, and a null input throws
            /// NullReferenceException on the first property read.
            /// </summary>
            public static RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.AttrDefInfo ToInterface_AttrDefInfo(RaltaDor.IceNet.Domain.Development.Service.AttrDefInfo input)
            {
                return new RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.AttrDefInfo
                {
                    Id = ToInterface_String(input.Id),
                    Name = ToInterface_String(input.Name),
                    DisplayName = ToInterface_String(input.DisplayName),
                    Description = ToInterface_String(input.Description),
                    StorageType = ToInterface_AttrStorageType(input.StorageType),
                    ObjTypeId = ToInterface_String(input.ObjTypeId),
                    AttrTypeId = ToInterface_String(input.AttrTypeId),
                    AttrTypeName = ToInterface_String(input.AttrTypeName),
                    AttrTypeDisplayName = ToInterface_String(input.AttrTypeDisplayName),
                    AttrTypeUom = ToInterface_String(input.AttrTypeUom),
                    AttrTypeRangeSpec = ToInterface_String(input.AttrTypeRangeSpec),
                    AttrTypeValueType = ToInterface_AttrValueType(input.AttrTypeValueType)};
            }
            
            /// <summary>
            /// Converts an AttrDefInfo array element by element. A null array gives an empty
            /// service array, and a bad element, such as a null entry or an unknown storage type,
            /// aborts the whole call.
            /// </summary>
            public static RaltaDor.IceNet.Domain.Development.Service.AttrDefInfo[] ToCore_Array_AttrDefInfo(RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.AttrDefInfo[] input)
            {
                if ((input == null))
                {
                    return new RaltaDor.IceNet.Domain.Development.Service.AttrDefInfo[0];
                }
                System.Collections.Generic.List<RaltaDor.IceNet.Domain.Development.Service.AttrDefInfo> list = new System.Collections.Generic.List<RaltaDor.IceNet.Domain.Development.Service.AttrDefInfo>();
                for (int i = 0; (i < input.Length); i = (i + 1))
                {
                    list.Add(ToCore_AttrDefInfo(input[i]));
                }
                return list.ToArray();
            }
            
            /// <summary>
            /// Service-to-interface version of ToCore_Array_AttrDefInfo with the same rules: null
            /// becomes empty, order and length are kept, and the first failing element aborts the
            /// call.
            /// </summary>
            public static RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.AttrDefInfo[] ToInterface_Array_AttrDefInfo(RaltaDor.IceNet.Domain.Development.Service.AttrDefInfo[] input)
            {
                if ((input == null))
                {
                    return new RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.AttrDefInfo[0];
                }
                System.Collections.Generic.List<RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.AttrDefInfo> list = new System.Collections.Generic.List<RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.AttrDefInfo>();
                for (int i = 0; (i < input.Length); i = (i + 1))
                {
                    list.Add(ToInterface_AttrDefInfo(input[i]));
                }
                return list.ToArray();
            }
            
            /// <summary>
            /// Maps the eight AttrQueryType members by name, from None through GreaterEqual, in the
            /// order they are checked. For example, Interface Between passes the None, Equal and
            /// Like tests without a match, matches the fourth check, and returns service Between.
            /// </summary>
            public static RaltaDor.IceNet.Domain.Development.Service.AttrQueryType ToCore_AttrQueryType(RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.AttrQueryType input)
            {
                // None is a named member and maps to service None; it does not fall through to the
                // exception.
                if ((input == RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.AttrQueryType.None))
                {
                    return RaltaDor.IceNet.Domain.Development.Service.AttrQueryType.None;
                }
                if ((input == RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.AttrQueryType.Equal))
                {
                    return RaltaDor.IceNet.Domain.Development.Service.AttrQueryType.Equal;
                }
                if ((input == RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.AttrQueryType.Like))
                {
                    return RaltaDor.IceNet.Domain.Development.Service.AttrQueryType.Like;
                }
                if ((input == RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.AttrQueryType.Between))
                {
                    return RaltaDor.IceNet.Domain.Development.Service.AttrQueryType.Between;
                }
                if ((input == RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.AttrQueryType.Less))
                {
                    return RaltaDor.IceNet.Domain.Development.Service.AttrQueryType.Less;
                }
                if ((input == RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.AttrQueryType.LessEqual))
                {
                    return RaltaDor.IceNet.Domain.Development.Service.AttrQueryType.LessEqual;
                }
                if ((input == RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.AttrQueryType.Greater))
                {
                    return RaltaDor.IceNet.Domain.Development.Service.AttrQueryType.Greater;
                }
                if ((input == RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.AttrQueryType.GreaterEqual))
                {
                    return RaltaDor.IceNet.Domain.Development.Service.AttrQueryType.GreaterEqual;
                }
                // Only values outside the eight listed members reach this throw.
                throw new System.ArgumentException("Unexpected value!", "input");
            }
            
            /// <summary>
            /// Inverse of ToCore_AttrQueryType, checking the same eight members in the same order
            /// and throwing ArgumentException for anything else.
            /// </summary>
            public static RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.AttrQueryType ToInterface_AttrQueryType(RaltaDor.IceNet.Domain.Development.Service.AttrQueryType input)
            {
                if ((input == RaltaDor.IceNet.Domain.Development.Service.AttrQueryType.None))
                {
                    return RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.AttrQueryType.None;
                }
                if ((input == RaltaDor.IceNet.Domain.Development.Service.AttrQueryType.Equal))
                {
                    return RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.AttrQueryType.Equal;
                }
                if ((input == RaltaDor.IceNet.Domain.Development.Service.AttrQueryType.Like))
                {
                    return RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.AttrQueryType.Like;
                }
                if ((input == RaltaDor.IceNet.Domain.Development.Service.AttrQueryType.Between))
                {
                    return RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.AttrQueryType.Between;
                }
                if ((input == RaltaDor.IceNet.Domain.Development.Service.AttrQueryType.Less))
                {
                    return RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.AttrQueryType.Less;
                }
                if ((input == RaltaDor.IceNet.Domain.Development.Service.AttrQueryType.LessEqual))
                {
                    return RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.AttrQueryType.LessEqual;
                }
                if ((input == RaltaDor.IceNet.Domain.Development.Service.AttrQueryType.Greater))
                {
                    return RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.AttrQueryType.Greater;
                }
                if ((input == RaltaDor.IceNet.Domain.Development.Service.AttrQueryType.GreaterEqual))
                {
                    return RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.AttrQueryType.GreaterEqual;
                }
                // A service query type added without a matching branch above ends here rather than
                // being passed through as a number.
                throw new System.ArgumentException("Unexpected value!", "input");
            }
            
            /// <summary>
            /// Maps the three storage kinds Standard, Bulk and Table by name. ToCore_AttrDefInfo
            /// calls it, so an unknown storage value makes the whole attribute definition
            /// conversion fail.
            /// </summary>
            public static RaltaDor.IceNet.Domain.Development.Service.AttrStorageType ToCore_AttrStorageType(RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.AttrStorageType input)
            {
                if ((input == RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.AttrStorageType.Standard))
                {
                    return RaltaDor.IceNet.Domain.Development.Service.AttrStorageType.Standard;
                }
                if ((input == RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.AttrStorageType.Bulk))
                {
                    return RaltaDor.IceNet.Domain.Development.Service.AttrStorageType.Bulk;
                }
                if ((input == RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.AttrStorageType.Table))
                {
                    return RaltaDor.IceNet.Domain.Development.Service.AttrStorageType.Table;
                }
                // Any value other than Standard, Bulk or Table throws ArgumentException with
                // "input" as the parameter name.
                throw new System.ArgumentException("Unexpected value!", "input");
            }
            
            /// <summary>
            /// Inverse of ToCore_AttrStorageType, used by ToInterface_AttrDefInfo; the same three
            /// members are accepted and anything else throws.
            /// </summary>
            public static RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.AttrStorageType ToInterface_AttrStorageType(RaltaDor.IceNet.Domain.Development.Service.AttrStorageType input)
            {
                if ((input == RaltaDor.IceNet.Domain.Development.Service.AttrStorageType.Standard))
                {
                    return RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.AttrStorageType.Standard;
                }
                if ((input == RaltaDor.IceNet.Domain.Development.Service.AttrStorageType.Bulk))
                {
                    return RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.AttrStorageType.Bulk;
                }
                if ((input == RaltaDor.IceNet.Domain.Development.Service.AttrStorageType.Table))
                {
                    return RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.AttrStorageType.Table;
                }
                throw new System.ArgumentException("Unexpected value!", "input");
            }
            
            /// <summary>
            /// Maps an interface AttrTypeInfo to its service form: seven strings through
            /// ToCore_String and ValueType through ToCore_AttrValueType. A null input throws
            /// NullReferenceException, and an unknown ValueType throws ArgumentException.
            /// </summary>
            public static RaltaDor.IceNet.Domain.Development.Service.AttrTypeInfo ToCore_AttrTypeInfo(RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.AttrTypeInfo input)
            {
                return new RaltaDor.IceNet.Domain.Development.Service.AttrTypeInfo
                {
                    Id = ToCore_String(input.Id),
                    Name = ToCore_String(input.Name),
                    DisplayName = ToCore_String(input.DisplayName),
                    Description = ToCore_String(input.Description),
                    PackageId = ToCore_String(input.PackageId),
                    ValueType = ToCore_AttrValueType(input.ValueType),
                    Uom = ToCore_String(input.Uom),
                    RangeSpec = ToCore_String(input.RangeSpec)};
            }
            
            /// <summary>
            /// Inverse of ToCore_AttrTypeInfo; ValueType goes back through
            /// ToInterface_AttrValueType, and the seven strings go through ToInterface_String.
            /// </summary>
            public static RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.AttrTypeInfo ToInterface_AttrTypeInfo(RaltaDor.IceNet.Domain.Development.Service.AttrTypeInfo input)
            {
                return new RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.AttrTypeInfo
                {
                    Id = ToInterface_String(input.Id),
                    Name = ToInterface_String(input.Name),
                    DisplayName = ToInterface_String(input.DisplayName),
                    Description = ToInterface_String(input.Description),
                    PackageId = ToInterface_String(input.PackageId),
                    ValueType = ToInterface_AttrValueType(input.ValueType),
                    Uom = ToInterface_String(input.Uom),
                    RangeSpec = ToInterface_String(input.RangeSpec)};
            }
            
            /// <summary>
            /// Converts an AttrTypeInfo array element by element, in order. A null array gives an
            /// empty array, and the first failing element aborts the call.
            /// </summary>
            public static RaltaDor.IceNet.Domain.Development.Service.AttrTypeInfo[] ToCore_Array_AttrTypeInfo(RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.AttrTypeInfo[] input)
            {
                if ((input == null))
                {
                    return new RaltaDor.IceNet.Domain.Development.Service.AttrTypeInfo[0];
                }
                System.Collections.Generic.List<RaltaDor.IceNet.Domain.Development.Service.AttrTypeInfo> list = new System.Collections.Generic.List<RaltaDor.IceNet.Domain.Development.Service.AttrTypeInfo>();
                for (int i = 0; (i < input.Length); i = (i + 1))
                {
                    list.Add(ToCore_AttrTypeInfo(input[i]));
                }
                return list.ToArray();
            }
            
            /// <summary>
            /// Service-to-interface version of ToCore_Array_AttrTypeInfo with the same rules for
            /// null arrays, order and failing elements.
            /// </summary>
            public static RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.AttrTypeInfo[] ToInterface_Array_AttrTypeInfo(RaltaDor.IceNet.Domain.Development.Service.AttrTypeInfo[] input)
            {
                if ((input == null))
                {
                    return new RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.AttrTypeInfo[0];
                }
                System.Collections.Generic.List<RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.AttrTypeInfo> list = new System.Collections.Generic.List<RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.AttrTypeInfo>();
                for (int i = 0; (i < input.Length); i = (i + 1))
                {
                    list.Add(ToInterface_AttrTypeInfo(input[i]));
                }
                return list.ToArray();
            }
            
            /// <summary>
            /// Maps an interface AttrValueInfo to its service form. IsValueAssigned and Value are
            /// copied on their own, so a false flag with a non-empty Value, or a true flag with a
            /// null Value, passes through unchanged; nothing here checks Value against
            /// AttrValueType.
            /// </summary>
            public static RaltaDor.IceNet.Domain.Development.Service.AttrValueInfo ToCore_AttrValueInfo(RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.AttrValueInfo input)
            {
                return new RaltaDor.IceNet.Domain.Development.Service.AttrValueInfo
                {
                    AttrDefId = ToCore_String(input.AttrDefId),
                    AttrTypeId = ToCore_String(input.AttrTypeId),
                    AttrValueType = ToCore_AttrValueType(input.AttrValueType),
                    IsValueAssigned = ToCore_Boolean(input.IsValueAssigned),
                    Value = ToCore_String(input.Value)};
            }
            
            /// <summary>
            /// Inverse of ToCore_AttrValueInfo with the same five properties; AttrValueType goes
            /// through ToInterface_AttrValueType and may throw on an unlisted member.
            /// </summary>
            public static RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.AttrValueInfo ToInterface_AttrValueInfo(RaltaDor.IceNet.Domain.Development.Service.AttrValueInfo input)
            {
                return new RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.AttrValueInfo
                {
                    AttrDefId = ToInterface_String(input.AttrDefId),
                    AttrTypeId = ToInterface_String(input.AttrTypeId),
                    AttrValueType = ToInterface_AttrValueType(input.AttrValueType),
                    IsValueAssigned = ToInterface_Boolean(input.IsValueAssigned),
                    Value = ToInterface_String(input.Value)};
            }
            
            /// <summary>
            /// Converts an AttrValueInfo array element by element, in order. A null array gives an
            /// empty array, so a caller sending no values and a caller sending none at all look the
            /// same afterwards.
            /// </summary>
            public static RaltaDor.IceNet.Domain.Development.Service.AttrValueInfo[] ToCore_Array_AttrValueInfo(RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.AttrValueInfo[] input)
            {
                if ((input == null))
                {
                    return new RaltaDor.IceNet.Domain.Development.Service.AttrValueInfo[0];
                }
                System.Collections.Generic.List<RaltaDor.IceNet.Domain.Development.Service.AttrValueInfo> list = new System.Collections.Generic.List<RaltaDor.IceNet.Domain.Development.Service.AttrValueInfo>();
                for (int i = 0; (i < input.Length); i = (i + 1))
                {
                    list.Add(ToCore_AttrValueInfo(input[i]));
                }
                return list.ToArray();
            }
            
            /// <summary>
            /// Service-to-interface version of ToCore_Array_AttrValueInfo with the same
            /// null-to-empty rule and the same abort on the first failing element.
            /// </summary>
            public static RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.AttrValueInfo[] ToInterface_Array_AttrValueInfo(RaltaDor.IceNet.Domain.Development.Service.AttrValueInfo[] input)
            {
                if ((input == null))
                {
                    return new RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.AttrValueInfo[0];
                }
                System.Collections.Generic.List<RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.AttrValueInfo> list = new System.Collections.Generic.List<RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.AttrValueInfo>();
                for (int i = 0; (i < input.Length); i = (i + 1))
                {
                    list.Add(ToInterface_AttrValueInfo(input[i]));
                }
                return list.ToArray();
            }
            
            /// <summary>
            /// Unlike the other enum mappers, this one targets
            /// RaltaDor.IceNet.Core.Model.AttrValueType rather than a Development.Service enum. It
            /// matches the six members String, Enum, Bool, Integer, Real and DateTime by name. For
            /// example, Interface Integer fails the first three checks and returns Core Integer at
            /// the fourth.
            /// </summary>
            public static RaltaDor.IceNet.Core.Model.AttrValueType ToCore_AttrValueType(RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.AttrValueType input)
            {
                if ((input == RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.AttrValueType.String))
                {
                    return RaltaDor.IceNet.Core.Model.AttrValueType.String;
                }
                if ((input == RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.AttrValueType.Enum))
                {
                    return RaltaDor.IceNet.Core.Model.AttrValueType.Enum;
                }
                if ((input == RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.AttrValueType.Bool))
                {
                    return RaltaDor.IceNet.Core.Model.AttrValueType.Bool;
                }
                if ((input == RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.AttrValueType.Integer))
                {
                    return RaltaDor.IceNet.Core.Model.AttrValueType.Integer;
                }
                if ((input == RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.AttrValueType.Real))
                {
                    return RaltaDor.IceNet.Core.Model.AttrValueType.Real;
                }
                if ((input == RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.AttrValueType.DateTime))
                {
                    return RaltaDor.IceNet.Core.Model.AttrValueType.DateTime;
                }
                // A value outside the six listed members throws, and this fails every caller that
                // converts it: ToCore_AttrDefInfo, ToCore_AttrTypeInfo and ToCore_AttrValueInfo.
                throw new System.ArgumentException("Unexpected value!", "input");
            }
        }
    }
}
