/*
 * Converts Studio service records, enums and arrays between the Interface types and the
 * Domain.Development.Service or Core.Database types, in both directions (ToCore_* goes from
 * Interface to the core side, ToInterface_* goes back). The converters build on each other in
 * layers: string converters pass values through unchanged, enum converters map each named member
 * with a switch, record converters build a new object field by field using the lower layers, and
 * array converters apply a record converter to each element. Every method is static and the class
 * holds no fields, so calls share no state and may happen in any order. Null arrays become empty
 * arrays; null records are not handled.
 */
using RaltaDor.IceNet.Client.Studio.WebProxy.Interface;
using RaltaDor.IceNet.Domain.Development.Service;
using System;
using System.Collections.Generic;

namespace RaltaDor.IceNet.Client.Studio.WebProxy.DatabaseClient
{
    public partial class StudioServiceDatabaseClient : IStudioServiceImpl, IStudioService
    {
        internal static partial class Convert
        {
            /// <summary>
            /// Builds a new interface record one field at a time. The two names pass through
            /// ToInterface_String unchanged, QueryType goes through the enum mapper, and AttrValues
            /// goes through ToInterface_Array_String. A null AttrValues therefore arrives as an
            /// empty array, while a non-null one is the same array instance as the input. A null
            /// input throws NullReferenceException when its first property is read.
            /// </summary>
            public static Interface.QueryAttrValueInfo ToInterface_QueryAttrValueInfo(Domain.Development.Service.QueryAttrValueInfo input)
            {
                return new Interface.QueryAttrValueInfo
                {
                    AttrDefDeclTypeName = ToInterface_String(input.AttrDefDeclTypeName),
                    AttrDefName = ToInterface_String(input.AttrDefName),
                    QueryType = ToInterface_AttrQueryType(input.QueryType),
                    AttrValues = ToInterface_Array_String(input.AttrValues)
                };
            }

            /// <summary>
            /// Applies ToCore_QueryAttrValueInfo to each element in order. The result always has
            /// the same length as a non-null input.
            /// </summary>
            public static Domain.Development.Service.QueryAttrValueInfo[] ToCore_Array_QueryAttrValueInfo(Interface.QueryAttrValueInfo[] input)
            {
                // A null array becomes a shared zero-length array instead of null, so callers can
                // loop over the result without a null check. The cost is that a round trip cannot
                // tell a null array from an empty one.
                if (input is null) return Array.Empty<Domain.Development.Service.QueryAttrValueInfo>();

                List<Domain.Development.Service.QueryAttrValueInfo> result = new List<Domain.Development.Service.QueryAttrValueInfo>();
                // Elements are converted in index order and keep their positions. For example, an
                // input of length 3 gives three Add calls, and result[1] comes from input[1]. A
                // null element is passed on to the element converter as it is.
                for (int i = 0; i < input.Length; ++i) result.Add(ToCore_QueryAttrValueInfo(input[i]));
                // ToArray copies the list into a new array of exactly Count elements, so the
                // caller never shares storage with the input array.
                return result.ToArray();
            }

            /// <summary>
            /// Mirror of ToCore_Array_QueryAttrValueInfo. It uses ToInterface_QueryAttrValueInfo,
            /// which reads properties of its argument, so a null element throws
            /// NullReferenceException.
            /// </summary>
            public static Interface.QueryAttrValueInfo[] ToInterface_Array_QueryAttrValueInfo(Domain.Development.Service.QueryAttrValueInfo[] input)
            {
                if (input is null) return Array.Empty<Interface.QueryAttrValueInfo>();

                List<Interface.QueryAttrValueInfo> result = new List<Interface.QueryAttrValueInfo>();
                for (int i = 0; i < input.Length; ++i) result.Add(ToInterface_QueryAttrValueInfo(input[i]));
                return result.ToArray();
            }

            /// <summary>
            /// Converts a whole query description. ObjName and ObjDescription are single
            /// QueryAttrValueInfo records, each converted on its own, and AttrQueries is a list of
            /// them converted through the array helper. ObjTypeName is copied unchanged.
            /// </summary>
            public static Domain.Development.Service.QueryInfo ToCore_QueryInfo(Interface.QueryInfo input)
            {
                return new Domain.Development.Service.QueryInfo
                {
                    ObjTypeName = ToCore_String(input.ObjTypeName),
                    ObjName = ToCore_QueryAttrValueInfo(input.ObjName),
                    ObjDescription = ToCore_QueryAttrValueInfo(input.ObjDescription),
                    AttrQueries = ToCore_Array_QueryAttrValueInfo(input.AttrQueries)
                };
            }

            /// <summary>
            /// Mirror of ToCore_QueryInfo. ObjName and ObjDescription go through
            /// ToInterface_QueryAttrValueInfo, which throws NullReferenceException on null, so both
            /// must be set. A null AttrQueries, by contrast, becomes an empty array.
            /// </summary>
            public static Interface.QueryInfo ToInterface_QueryInfo(Domain.Development.Service.QueryInfo input)
            {
                return new Interface.QueryInfo
                {
                    ObjTypeName = ToInterface_String(input.ObjTypeName),
                    ObjName = ToInterface_QueryAttrValueInfo(input.ObjName),
                    ObjDescription = ToInterface_QueryAttrValueInfo(input.ObjDescription),
                    AttrQueries = ToInterface_Array_QueryAttrValueInfo(input.AttrQueries)
                };
            }

            /// <summary>
            /// Copies a relationship record into the core type. The id, type names and audit fields
            /// are plain strings passed through ToCore_String, and CreatedOn and ChangedOn are not
            /// parsed as dates here. Both endpoint objects, ObjFrom and ObjTo, are converted
            /// separately with ToCore_ObjectInfoEx.
            /// </summary>
            public static Domain.Development.Service.RelationshipInfo ToCore_RelationshipInfo(Interface.RelationshipInfo input)
            {
                return new Domain.Development.Service.RelationshipInfo
                {
                    Id = ToCore_String(input.Id),
                    Description = ToCore_String(input.Description),
                    RelTypeId = ToCore_String(input.RelTypeId),
                    RelTypeName = ToCore_String(input.RelTypeName),
                    RelTypeDisplayName = ToCore_String(input.RelTypeDisplayName),
                    ObjFrom = ToCore_ObjectInfoEx(input.ObjFrom),
                    ObjTo = ToCore_ObjectInfoEx(input.ObjTo),
                    CreatedBy = ToCore_String(input.CreatedBy),
                    CreatedOn = ToCore_String(input.CreatedOn),
                    ChangedBy = ToCore_String(input.ChangedBy),
                    ChangedOn = ToCore_String(input.ChangedOn)
                };
            }

            /// <summary>
            /// Field-for-field mirror of ToCore_RelationshipInfo. The two endpoints go through
            /// ToInterface_ObjectInfoEx and every string is passed through unchanged.
            /// </summary>
            public static Interface.RelationshipInfo ToInterface_RelationshipInfo(Domain.Development.Service.RelationshipInfo input)
            {
                return new Interface.RelationshipInfo
                {
                    Id = ToInterface_String(input.Id),
                    Description = ToInterface_String(input.Description),
                    RelTypeId = ToInterface_String(input.RelTypeId),
                    RelTypeName = ToInterface_String(input.RelTypeName),
                    RelTypeDisplayName = ToInterface_String(input.RelTypeDisplayName),
                    ObjFrom = ToInterface_ObjectInfoEx(input.ObjFrom),
                    ObjTo = ToInterface_ObjectInfoEx(input.ObjTo),
                    CreatedBy = ToInterface_String(input.CreatedBy),
                    CreatedOn = ToInterface_String(input.CreatedOn),
                    ChangedBy = ToInterface_String(input.ChangedBy),
                    ChangedOn = ToInterface_String(input.ChangedOn)
                };
            }

            /// <summary>
            /// Null becomes an empty array. Otherwise each relationship is converted in order into
            /// a new array of the same length.
            /// </summary>
            public static Domain.Development.Service.RelationshipInfo[] ToCore_Array_RelationshipInfo(Interface.RelationshipInfo[] input)
            {
                if (input is null) return Array.Empty<Domain.Development.Service.RelationshipInfo>();

                List<Domain.Development.Service.RelationshipInfo> result = new List<Domain.Development.Service.RelationshipInfo>();
                for (int i = 0; i < input.Length; ++i) result.Add(ToCore_RelationshipInfo(input[i]));
                return result.ToArray();
            }

            /// <summary>
            /// Same null-to-empty and order-preserving behaviour as ToCore_Array_RelationshipInfo,
            /// but in the other direction.
            /// </summary>
            public static Interface.RelationshipInfo[] ToInterface_Array_RelationshipInfo(Domain.Development.Service.RelationshipInfo[] input)
            {
                if (input is null) return Array.Empty<Interface.RelationshipInfo>();

                List<Interface.RelationshipInfo> result = new List<Interface.RelationshipInfo>();
                for (int i = 0; i < input.Length; ++i) result.Add(ToInterface_RelationshipInfo(input[i]));
                return result.ToArray();
            }

            /// <summary>
            /// Converts an attribute definition that belongs to a relationship type. StorageType
            /// and AttrTypeValueType go through enum mappers, and any enum field whose mapper
            /// rejects the value makes the whole conversion fail. The remaining ten fields are
            /// strings copied unchanged.
            /// </summary>
            public static Domain.Development.Service.RelAttrDefInfo ToCore_RelAttrDefInfo(Interface.RelAttrDefInfo input)
            {
                return new Domain.Development.Service.RelAttrDefInfo
                {
                    Id = ToCore_String(input.Id),
                    Name = ToCore_String(input.Name),
                    DisplayName = ToCore_String(input.DisplayName),
                    Description = ToCore_String(input.Description),
                    StorageType = ToCore_AttrStorageType(input.StorageType),
                    RelTypeId = ToCore_String(input.RelTypeId),
                    AttrTypeId = ToCore_String(input.AttrTypeId),
                    AttrTypeName = ToCore_String(input.AttrTypeName),
                    AttrTypeDisplayName = ToCore_String(input.AttrTypeDisplayName),
                    AttrTypeUom = ToCore_String(input.AttrTypeUom),
                    AttrTypeRangeSpec = ToCore_String(input.AttrTypeRangeSpec),
                    AttrTypeValueType = ToCore_AttrValueType(input.AttrTypeValueType)
                };
            }

            /// <summary>
            /// Mirror of ToCore_RelAttrDefInfo. The twelve properties are set in the same order, so
            /// a property added to one converter should be added to the other as well.
            /// </summary>
            public static Interface.RelAttrDefInfo ToInterface_RelAttrDefInfo(Domain.Development.Service.RelAttrDefInfo input)
            {
                return new Interface.RelAttrDefInfo
                {
                    Id = ToInterface_String(input.Id),
                    Name = ToInterface_String(input.Name),
                    DisplayName = ToInterface_String(input.DisplayName),
                    Description = ToInterface_String(input.Description),
                    StorageType = ToInterface_AttrStorageType(input.StorageType),
                    RelTypeId = ToInterface_String(input.RelTypeId),
                    AttrTypeId = ToInterface_String(input.AttrTypeId),
                    AttrTypeName = ToInterface_String(input.AttrTypeName),
                    AttrTypeDisplayName = ToInterface_String(input.AttrTypeDisplayName),
                    AttrTypeUom = ToInterface_String(input.AttrTypeUom),
                    AttrTypeRangeSpec = ToInterface_String(input.AttrTypeRangeSpec),
                    AttrTypeValueType = ToInterface_AttrValueType(input.AttrTypeValueType)
                };
            }

            /// <summary>
            /// Null gives an empty array. Each element is converted with ToCore_RelAttrDefInfo, and
            /// the original order is kept.
            /// </summary>
            public static Domain.Development.Service.RelAttrDefInfo[] ToCore_Array_RelAttrDefInfo(Interface.RelAttrDefInfo[] input)
            {
                if (input is null) return Array.Empty<Domain.Development.Service.RelAttrDefInfo>();

                List<Domain.Development.Service.RelAttrDefInfo> result = new List<Domain.Development.Service.RelAttrDefInfo>();
                for (int i = 0; i < input.Length; ++i) result.Add(ToCore_RelAttrDefInfo(input[i]));
                return result.ToArray();
            }

            /// <summary>
            /// Reverse of ToCore_Array_RelAttrDefInfo, with the same null and ordering rules.
            /// </summary>
            public static Interface.RelAttrDefInfo[] ToInterface_Array_RelAttrDefInfo(Domain.Development.Service.RelAttrDefInfo[] input)
            {
                if (input is null) return Array.Empty<Interface.RelAttrDefInfo>();

                List<Interface.RelAttrDefInfo> result = new List<Interface.RelAttrDefInfo>();
                for (int i = 0; i < input.Length; ++i) result.Add(ToInterface_RelAttrDefInfo(input[i]));
                return result.ToArray();
            }

            /// <summary>
            /// Maps a direction enum by member name, not by numeric value, so the two enum types
            /// may number their members differently.
            /// </summary>
            public static Domain.Development.Service.RelDirection ToCore_RelDirection(Interface.RelDirection input)
            {
                switch (input)
                {
                    case Interface.RelDirection.Forward:
                        return Domain.Development.Service.RelDirection.Forward;
                    case Interface.RelDirection.Reverse:
                        return Domain.Development.Service.RelDirection.Reverse;
                    default:
                        // An enum variable can hold any integer through a cast. Any value other
                        // than the two named members is rejected here instead of being passed on
                        // silently. The parameter name is reported as "input".
                        throw new ArgumentException("Unexpected value!", nameof(input));
                }
            }

            /// <summary>
            /// Mirror of ToCore_RelDirection. Only Forward and Reverse are accepted, and any other
            /// value throws ArgumentException.
            /// </summary>
            public static Interface.RelDirection ToInterface_RelDirection(Domain.Development.Service.RelDirection input)
            {
                switch (input)
                {
                    case Domain.Development.Service.RelDirection.Forward:
                        return Interface.RelDirection.Forward;
                    case Domain.Development.Service.RelDirection.Reverse:
                        return Interface.RelDirection.Reverse;
                    default:
                        throw new ArgumentException("Unexpected value!", nameof(input));
                }
            }

            /// <summary>
            /// Combines a relationship type with its attribute definitions. It uses
            /// ToCore_RelTypeInfo for the single record and ToCore_Array_RelAttrDefInfo for the
            /// list, so a null list becomes empty.
            /// </summary>
            public static Domain.Development.Service.RelTypeDetails ToCore_RelTypeDetails(Interface.RelTypeDetails input)
            {
                return new Domain.Development.Service.RelTypeDetails
                {
                    RelTypeInfo = ToCore_RelTypeInfo(input.RelTypeInfo),
                    RelAttrDefsInfo = ToCore_Array_RelAttrDefInfo(input.RelAttrDefsInfo)
                };
            }

            /// <summary>
            /// Reverse of ToCore_RelTypeDetails. RelTypeInfo is read through
            /// ToInterface_RelTypeInfo, which reads its argument's properties, so it must not be
            /// null.
            /// </summary>
            public static Interface.RelTypeDetails ToInterface_RelTypeDetails(Domain.Development.Service.RelTypeDetails input)
            {
                return new Interface.RelTypeDetails
                {
                    RelTypeInfo = ToInterface_RelTypeInfo(input.RelTypeInfo),
                    RelAttrDefsInfo = ToInterface_Array_RelAttrDefInfo(input.RelAttrDefsInfo)
                };
            }

            /// <summary>
            /// Converts each details record in order. Null gives a zero-length array.
            /// </summary>
            public static Domain.Development.Service.RelTypeDetails[] ToCore_Array_RelTypeDetails(Interface.RelTypeDetails[] input)
            {
                if (input is null) return Array.Empty<Domain.Development.Service.RelTypeDetails>();

                List<Domain.Development.Service.RelTypeDetails> result = new List<Domain.Development.Service.RelTypeDetails>();
                for (int i = 0; i < input.Length; ++i) result.Add(ToCore_RelTypeDetails(input[i]));
                return result.ToArray();
            }

            /// <summary>
            /// Converts each details record back in order. Null gives a zero-length array.
            /// </summary>
            public static Interface.RelTypeDetails[] ToInterface_Array_RelTypeDetails(Domain.Development.Service.RelTypeDetails[] input)
            {
                if (input is null) return Array.Empty<Interface.RelTypeDetails>();

                List<Interface.RelTypeDetails> result = new List<Interface.RelTypeDetails>();
                for (int i = 0; i < input.Length; ++i) result.Add(ToInterface_RelTypeDetails(input[i]));
                return result.ToArray();
            }

            /// <summary>
            /// Converts a relationship type together with both of its ends. Each side, From and To,
            /// has its own role description, cardinality, ordering flag and list of allowed object
            /// types. Cardinalities go through ToCore_Cardinality, flags through ToCore_Boolean,
            /// and the object-type lists through the array converter, so a null list becomes empty.
            /// </summary>
            public static Domain.Development.Service.RelTypeInfo ToCore_RelTypeInfo(Interface.RelTypeInfo input)
            {
                return new Domain.Development.Service.RelTypeInfo
                {
                    Id = ToCore_String(input.Id),
                    Name = ToCore_String(input.Name),
                    DisplayName = ToCore_String(input.DisplayName),
                    Description = ToCore_String(input.Description),
                    PackageId = ToCore_String(input.PackageId),
                    RoleDescrFrom = ToCore_String(input.RoleDescrFrom),
                    RoleDescrTo = ToCore_String(input.RoleDescrTo),
                    CardinalityFrom = ToCore_Cardinality(input.CardinalityFrom),
                    CardinalityTo = ToCore_Cardinality(input.CardinalityTo),
                    IsOrderedFrom = ToCore_Boolean(input.IsOrderedFrom),
                    IsOrderedTo = ToCore_Boolean(input.IsOrderedTo),
                    ObjTypesFrom = ToCore_Array_ObjTypeInfo(input.ObjTypesFrom),
                    ObjTypesTo = ToCore_Array_ObjTypeInfo(input.ObjTypesTo)
                };
            }

            /// <summary>
            /// Mirror of ToCore_RelTypeInfo. From and To fields are converted independently, so
            /// swapping their order in the initializer would not change the result.
            /// </summary>
            public static Interface.RelTypeInfo ToInterface_RelTypeInfo(Domain.Development.Service.RelTypeInfo input)
            {
                return new Interface.RelTypeInfo
                {
                    Id = ToInterface_String(input.Id),
                    Name = ToInterface_String(input.Name),
                    DisplayName = ToInterface_String(input.DisplayName),
                    Description = ToInterface_String(input.Description),
                    PackageId = ToInterface_String(input.PackageId),
                    RoleDescrFrom = ToInterface_String(input.RoleDescrFrom),
                    RoleDescrTo = ToInterface_String(input.RoleDescrTo),
                    CardinalityFrom = ToInterface_Cardinality(input.CardinalityFrom),
                    CardinalityTo = ToInterface_Cardinality(input.CardinalityTo),
                    IsOrderedFrom = ToInterface_Boolean(input.IsOrderedFrom),
                    IsOrderedTo = ToInterface_Boolean(input.IsOrderedTo),
                    ObjTypesFrom = ToInterface_Array_ObjTypeInfo(input.ObjTypesFrom),
                    ObjTypesTo = ToInterface_Array_ObjTypeInfo(input.ObjTypesTo)
                };
            }

            /// <summary>
            /// Null gives an empty array. Otherwise elements are converted with ToCore_RelTypeInfo,
            /// keeping their positions.
            /// </summary>
            public static Domain.Development.Service.RelTypeInfo[] ToCore_Array_RelTypeInfo(Interface.RelTypeInfo[] input)
            {
                if (input is null) return Array.Empty<Domain.Development.Service.RelTypeInfo>();

                List<Domain.Development.Service.RelTypeInfo> result = new List<Domain.Development.Service.RelTypeInfo>();
                for (int i = 0; i < input.Length; ++i) result.Add(ToCore_RelTypeInfo(input[i]));
                return result.ToArray();
            }

            /// <summary>
            /// Converts each element with ToInterface_RelTypeInfo, keeping its position. Null gives
            /// an empty array.
            /// </summary>
            public static Interface.RelTypeInfo[] ToInterface_Array_RelTypeInfo(Domain.Development.Service.RelTypeInfo[] input)
            {
                if (input is null) return Array.Empty<Interface.RelTypeInfo>();

                List<Interface.RelTypeInfo> result = new List<Interface.RelTypeInfo>();
                for (int i = 0; i < input.Length; ++i) result.Add(ToInterface_RelTypeInfo(input[i]));
                return result.ToArray();
            }

            /// <summary>
            /// A name/value pair. Both strings are copied unchanged, including null or empty
            /// values.
            /// </summary>
            public static Domain.Development.Service.ReportParam ToCore_ReportParam(Interface.ReportParam input)
            {
                return new Domain.Development.Service.ReportParam
                {
                    Name = ToCore_String(input.Name),
                    Value = ToCore_String(input.Value)
                };
            }

            /// <summary>
            /// Mirror of ToCore_ReportParam, with both strings passed through unchanged.
            /// </summary>
            public static Interface.ReportParam ToInterface_ReportParam(Domain.Development.Service.ReportParam input)
            {
                return new Interface.ReportParam
                {
                    Name = ToInterface_String(input.Name),
                    Value = ToInterface_String(input.Value)
                };
            }

            /// <summary>
            /// Converts report parameters in order. Duplicate names are neither merged nor removed.
            /// </summary>
            public static Domain.Development.Service.ReportParam[] ToCore_Array_ReportParam(Interface.ReportParam[] input)
            {
                if (input is null) return Array.Empty<Domain.Development.Service.ReportParam>();

                List<Domain.Development.Service.ReportParam> result = new List<Domain.Development.Service.ReportParam>();
                for (int i = 0; i < input.Length; ++i) result.Add(ToCore_ReportParam(input[i]));
                return result.ToArray();
            }

            /// <summary>
            /// Converts report parameters back in order. Duplicates are kept and null gives an
            /// empty array.
            /// </summary>
            public static Interface.ReportParam[] ToInterface_Array_ReportParam(Domain.Development.Service.ReportParam[] input)
            {
                if (input is null) return Array.Empty<Interface.ReportParam>();

                List<Interface.ReportParam> result = new List<Interface.ReportParam>();
                for (int i = 0; i < input.Length; ++i) result.Add(ToInterface_ReportParam(input[i]));
                return result.ToArray();
            }

            /// <summary>
            /// The target type here is Core.Database.RepositoryMode, not a
            /// Domain.Development.Service type. Only Design and Runtime are mapped.
            /// </summary>
            public static Core.Database.RepositoryMode ToCore_RepositoryMode(Interface.RepositoryMode input)
            {
                switch (input)
                {
                    case Interface.RepositoryMode.Design:
                        return Core.Database.RepositoryMode.Design;
                    case Interface.RepositoryMode.Runtime:
                        return Core.Database.RepositoryMode.Runtime;
                    default:
                        // A cast integer outside the two named members ends the conversion with
                        // ArgumentException, not with a default mode.
                        throw new ArgumentException("Unexpected value!", nameof(input));
                }
            }

            /// <summary>
            /// Mirror of ToCore_RepositoryMode from the Core.Database enum. Any value other than
            /// Design or Runtime throws.
            /// </summary>
            public static Interface.RepositoryMode ToInterface_RepositoryMode(Core.Database.RepositoryMode input)
            {
                switch (input)
                {
                    case Core.Database.RepositoryMode.Design:
                        return Interface.RepositoryMode.Design;
                    case Core.Database.RepositoryMode.Runtime:
                        return Interface.RepositoryMode.Runtime;
                    default:
                        throw new ArgumentException("Unexpected value!", nameof(input));
                }
            }

            /// <summary>
            /// Identity conversion. It keeps string fields in the same converter pattern as other
            /// field types, and null stays null.
            /// </summary>
            public static string ToInterface_String(string input) => input;

            /// <summary>
            /// Identity conversion in the core direction. Null and empty strings are returned as
            /// they are.
            /// </summary>
            public static string ToCore_String(string input) => input;

            /// <summary>
            /// Unlike the record array converters, this one does not build a new array.
            /// </summary>
            public static string[] ToCore_Array_String(string[] input)
            {
                if (input is null) return Array.Empty<string>();

                // The same array instance is returned, so writing to an element of the result also
                // changes the caller's array.
                return input;
            }

            /// <summary>
            /// Same behaviour as ToCore_Array_String in the other direction: null becomes empty,
            /// and any other array is returned as the same instance.
            /// </summary>
            public static string[] ToInterface_Array_String(string[] input)
            {
                if (input is null) return Array.Empty<string>();

                // No copy is made here either, so the input and the result refer to one array.
                return input;
            }

            /// <summary>
            /// Maps each of the four synchronisation modes to the member with the same name on the
            /// core side.
            /// </summary>
            public static Domain.Development.Service.SyncMode ToCore_SyncMode(Interface.SyncMode input)
            {
                switch (input)
                {
                    case Interface.SyncMode.AddNothing:
                        return Domain.Development.Service.SyncMode.AddNothing;
                    case Interface.SyncMode.Complete:
                        return Domain.Development.Service.SyncMode.Complete;
                    case Interface.SyncMode.AddToComplete:
                        return Domain.Development.Service.SyncMode.AddToComplete;
                    case Interface.SyncMode.Complex:
                        return Domain.Development.Service.SyncMode.Complex;
                    default:
                        // Any value other than the four named members throws ArgumentException
                        // with parameter name "input".
                        throw new ArgumentException("Unexpected value!", nameof(input));
                }
            }

            /// <summary>
            /// Mirror of ToCore_SyncMode. An enum member added on either side needs a case in both
            /// methods, otherwise it ends in the throwing default.
            /// </summary>
            public static Interface.SyncMode ToInterface_SyncMode(Domain.Development.Service.SyncMode input)
            {
                switch (input)
                {
                    case Domain.Development.Service.SyncMode.AddNothing:
                        return Interface.SyncMode.AddNothing;
                    case Domain.Development.Service.SyncMode.Complete:
                        return Interface.SyncMode.Complete;
                    case Domain.Development.Service.SyncMode.AddToComplete:
                        return Interface.SyncMode.AddToComplete;
                    case Domain.Development.Service.SyncMode.Complex:
                        return Interface.SyncMode.Complex;
                    default:
                        throw new ArgumentException("Unexpected value!", nameof(input));
                }
            }

            /// <summary>
            /// A table row holds only its attribute values. These are converted through
            /// ToCore_Array_AttrValueInfo, so a null row array becomes an empty one.
            /// </summary>
            public static Domain.Development.Service.TableAttrValueRowInfo ToCore_TableAttrValueRowInfo(Interface.TableAttrValueRowInfo input)
            {
                return new Domain.Development.Service.TableAttrValueRowInfo
                {
                    AttrValues = ToCore_Array_AttrValueInfo(input.AttrValues)
                };
            }

            /// <summary>
            /// Mirror of ToCore_TableAttrValueRowInfo. AttrValues goes through the interface-side
            /// array converter.
            /// </summary>
            public static Interface.TableAttrValueRowInfo ToInterface_TableAttrValueRowInfo(Domain.Development.Service.TableAttrValueRowInfo input)
            {
                return new Interface.TableAttrValueRowInfo
                {
                    AttrValues = ToInterface_Array_AttrValueInfo(input.AttrValues)
                };
            }

            /// <summary>
            /// Converts rows in order, so row positions in the table are kept. Null gives an empty
            /// table.
            /// </summary>
            public static Domain.Development.Service.TableAttrValueRowInfo[] ToCore_Array_TableAttrValueRowInfo(Interface.TableAttrValueRowInfo[] input)
            {
                if (input is null) return Array.Empty<Domain.Development.Service.TableAttrValueRowInfo>();

                List<Domain.Development.Service.TableAttrValueRowInfo> result = new List<Domain.Development.Service.TableAttrValueRowInfo>();
                for (int i = 0; i < input.Length; ++i) result.Add(ToCore_TableAttrValueRowInfo(input[i]));
                return result.ToArray();
            }

            /// <summary>
            /// Converts rows back in order, keeping their positions. Null gives an empty array.
            /// </summary>
            public static Interface.TableAttrValueRowInfo[] ToInterface_Array_TableAttrValueRowInfo(Domain.Development.Service.TableAttrValueRowInfo[] input)
            {
                if (input is null) return Array.Empty<Interface.TableAttrValueRowInfo>();

                List<Interface.TableAttrValueRowInfo> result = new List<Interface.TableAttrValueRowInfo>();
                for (int i = 0; i < input.Length; ++i) result.Add(ToInterface_TableAttrValueRowInfo(input[i]));
                return result.ToArray();
            }

            /// <summary>
            /// Four string fields are copied unchanged. VaultType goes through ToCore_VaultType, so
            /// the result depends on that mapper accepting the value.
            /// </summary>
            public static Domain.Development.Service.VaultInfo ToCore_VaultInfo(Interface.VaultInfo input)
            {
                return new Domain.Development.Service.VaultInfo
                {
                    Id = ToCore_String(input.Id),
                    Name = ToCore_String(input.Name),
                    DisplayName = ToCore_String(input.DisplayName),
                    Description = ToCore_String(input.Description),
                    VaultType = ToCore_VaultType(input.VaultType)
                };
            }

            /// <summary>
            /// Mirror of ToCore_VaultInfo, with VaultType converted by ToInterface_VaultType.
            /// </summary>
            public static Interface.VaultInfo ToInterface_VaultInfo(Domain.Development.Service.VaultInfo input)
            {
                return new Interface.VaultInfo
                {
                    Id = ToInterface_String(input.Id),
                    Name = ToInterface_String(input.Name),
                    DisplayName = ToInterface_String(input.DisplayName),
                    Description = ToInterface_String(input.Description),
                    VaultType = ToInterface_VaultType(input.VaultType)
                };
            }

            /// <summary>
            /// Null gives an empty array. Otherwise each vault record is converted in index order.
            /// </summary>
            public static Domain.Development.Service.VaultInfo[] ToCore_Array_VaultInfo(Interface.VaultInfo[] input)
            {
                if (input is null) return Array.Empty<Domain.Development.Service.VaultInfo>();

                List<Domain.Development.Service.VaultInfo> result = new List<Domain.Development.Service.VaultInfo>();
                for (int i = 0; i < input.Length; ++i) result.Add(ToCore_VaultInfo(input[i]));
                return result.ToArray();
            }

            /// <summary>
            /// Converts each vault record back in index order. Null gives an empty array.
            /// </summary>
            public static Interface.VaultInfo[] ToInterface_Array_VaultInfo(Domain.Development.Service.VaultInfo[] input)
            {
                if (input is null) return Array.Empty<Interface.VaultInfo>();

                List<Interface.VaultInfo> result = new List<Interface.VaultInfo>();
                for (int i = 0; i < input.Length; ++i) result.Add(ToInterface_VaultInfo(input[i]));
                return result.ToArray();
            }

            /// <summary>
            /// Targets Core.Database.VaultParameter, a name/value pair whose strings are copied
            /// unchanged.
            /// </summary>
            public static Core.Database.VaultParameter ToCore_VaultParameter(Interface.VaultParameter input)
            {
                return new Core.Database.VaultParameter
                {
                    Name = ToCore_String(input.Name),
                    Value = ToCore_String(input.Value)
                };
            }

            /// <summary>
            /// Mirror of ToCore_VaultParameter from the Core.Database type.
            /// </summary>
            public static Interface.VaultParameter ToInterface_VaultParameter(Core.Database.VaultParameter input)
            {
                return new Interface.VaultParameter
                {
                    Name = ToInterface_String(input.Name),
                    Value = ToInterface_String(input.Value)
                };
            }

            /// <summary>
            /// Converts parameters in order into a new array. Duplicate names are kept, and null
            /// gives an empty array.
            /// </summary>
            public static Core.Database.VaultParameter[] ToCore_Array_VaultParameter(Interface.VaultParameter[] input)
            {
                if (input is null) return Array.Empty<Core.Database.VaultParameter>();

                List<Core.Database.VaultParameter> result = new List<Core.Database.VaultParameter>();
                for (int i = 0; i < input.Length; ++i) result.Add(ToCore_VaultParameter(input[i]));
                return result.ToArray();
            }

            /// <summary>
            /// Converts parameters back in order, with the same null and duplicate rules as
            /// ToCore_Array_VaultParameter.
            /// </summary>
            public static Interface.VaultParameter[] ToInterface_Array_VaultParameter(Core.Database.VaultParameter[] input)
            {
                if (input is null) return Array.Empty<Interface.VaultParameter>();

                List<Interface.VaultParameter> result = new List<Interface.VaultParameter>();
                for (int i = 0; i < input.Length; ++i) result.Add(ToInterface_VaultParameter(input[i]));
                return result.ToArray();
            }

            /// <summary>
            /// Part sizes go through ToCore_Int64 and the HTTP flag through ToCore_Boolean. The two
            /// sizes are converted separately, so this method does not compare PartSizeMin with
            /// PartSizeMax.
            /// </summary>
            public static Domain.Development.Service.VaultProtocolInfo ToCore_VaultProtocolInfo(Interface.VaultProtocolInfo input)
            {
                return new Domain.Development.Service.VaultProtocolInfo
                {
                    PartSizeMin = ToCore_Int64(input.PartSizeMin),
                    PartSizeMax = ToCore_Int64(input.PartSizeMax),
                    IsHttpVault = ToCore_Boolean(input.IsHttpVault),
                    HttpInterfaceType = ToCore_String(input.HttpInterfaceType)
                };
            }

            /// <summary>
            /// Mirror of ToCore_VaultProtocolInfo. HttpInterfaceType is passed through unchanged,
            /// whatever the value of IsHttpVault.
            /// </summary>
            public static Interface.VaultProtocolInfo ToInterface_VaultProtocolInfo(Domain.Development.Service.VaultProtocolInfo input)
            {
                return new Interface.VaultProtocolInfo
                {
                    PartSizeMin = ToInterface_Int64(input.PartSizeMin),
                    PartSizeMax = ToInterface_Int64(input.PartSizeMax),
                    IsHttpVault = ToInterface_Boolean(input.IsHttpVault),
                    HttpInterfaceType = ToInterface_String(input.HttpInterfaceType)
                };
            }
        }
    }
}
