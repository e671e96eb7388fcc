/*
 * Maps data in both directions between the client-side interface types and the generated
 * StudioWebService proxy types. It covers queries, relationships, relationship types and their
 * attribute definitions, report parameters, repository and sync modes, table rows and vaults. Each
 * object converter creates a fresh target and fills every property through the converter for that
 * property's type, so nested objects and arrays are converted recursively by the same family of
 * static methods. Array converters turn a null array into an empty one and otherwise convert
 * element by element in index order. Enum converters match by member name and throw
 * ArgumentException for anything else, and strings pass through unchanged.
 */
using System;
using System.Collections.Generic;
using System.Net;
using RaltaDor.IceNet.Client.Studio.WebProxy.Interface;
using System.Linq;
using System.Xml.Serialization;

namespace RaltaDor.IceNet.Client.Studio.WebProxy.WebServiceClient
{
    /// <summary>
    /// Webservice-Client für StudioService.
    ///
    /// Stellt generierte Methoden zum Aufruf der StudioService-Operationen zur Verfügung.
    /// </summary>
    public partial class StudioServiceWebServiceClient
    {

        #region Converter

        #region Convert Class

        internal static partial class Convert
        {

            /// <summary>
            /// Builds the proxy form of a single attribute condition. The two name strings keep
            /// null as null, while AttrValues goes through ToWS_Array_String, so a null value list
            /// reaches the service as an empty array. Unlike the array converters, this method does
            /// not check input for null before reading its properties.
            /// </summary>
            public static StudioWebService.QueryAttrValueInfo ToWS_QueryAttrValueInfo(QueryAttrValueInfo input)
            {
                return new StudioWebService.QueryAttrValueInfo
                {
                    AttrDefDeclTypeName = ToWS_String(input.AttrDefDeclTypeName),
                    AttrDefName = ToWS_String(input.AttrDefName),
                    QueryType = ToWS_AttrQueryType(input.QueryType),
                    AttrValues = ToWS_Array_String(input.AttrValues),
                };
            }

            /// <summary>
            /// Converts a proxy array of attribute conditions to interface objects. A null array
            /// yields a new empty array rather than null, so callers can iterate the result without
            /// a check. Otherwise each element is converted in index order, and the result has the
            /// same length and order: three proxy entries give three interface entries in the same
            /// positions.
            /// </summary>
            public static QueryAttrValueInfo[] ToInterface_Array_QueryAttrValueInfo(StudioWebService.QueryAttrValueInfo[] input)
            {
                if (input == null)
                {
                    return new QueryAttrValueInfo[] { };
                }
                var returnValues = new List<QueryAttrValueInfo>();
                // Each element, including a null entry, is handed to the single-object converter
                // as it is.
                for (var i = 0; i < input.Length; i++)
                {
                    returnValues.Add(ToInterface_QueryAttrValueInfo(input[i]));
                }
                return returnValues.ToArray();
            }

            /// <summary>
            /// Outgoing mirror of ToInterface_Array_QueryAttrValueInfo. A null array becomes an
            /// empty proxy array, and each element is mapped by ToWS_QueryAttrValueInfo in order.
            /// </summary>
            public static StudioWebService.QueryAttrValueInfo[] ToWS_Array_QueryAttrValueInfo(QueryAttrValueInfo[] input)
            {
                if (input == null)
                {
                    return new StudioWebService.QueryAttrValueInfo[] { };
                }
                var returnValues = new List<StudioWebService.QueryAttrValueInfo>();
                for (var i = 0; i < input.Length; i++)
                {
                    returnValues.Add(ToWS_QueryAttrValueInfo(input[i]));
                }
                return returnValues.ToArray();
            }

            /// <summary>
            /// Rebuilds a query received from the service. ObjName and ObjDescription are single
            /// attribute conditions and use the element converter. AttrQueries uses the array
            /// converter, so only AttrQueries has a null replaced by an empty array. ObjTypeName is
            /// copied as the same string.
            /// </summary>
            public static QueryInfo ToInterface_QueryInfo(StudioWebService.QueryInfo input)
            {
                return new QueryInfo
                {
                    ObjTypeName = ToInterface_String(input.ObjTypeName),
                    ObjName = ToInterface_QueryAttrValueInfo(input.ObjName),
                    ObjDescription = ToInterface_QueryAttrValueInfo(input.ObjDescription),
                    AttrQueries = ToInterface_Array_QueryAttrValueInfo(input.AttrQueries),
                };
            }

            /// <summary>
            /// Outgoing counterpart of ToInterface_QueryInfo with the same property-by-property
            /// mapping. A null AttrQueries leaves as an empty array, so the service never receives
            /// null for that list from this method.
            /// </summary>
            public static StudioWebService.QueryInfo ToWS_QueryInfo(QueryInfo input)
            {
                return new StudioWebService.QueryInfo
                {
                    ObjTypeName = ToWS_String(input.ObjTypeName),
                    ObjName = ToWS_QueryAttrValueInfo(input.ObjName),
                    ObjDescription = ToWS_QueryAttrValueInfo(input.ObjDescription),
                    AttrQueries = ToWS_Array_QueryAttrValueInfo(input.AttrQueries),
                };
            }

            /// <summary>
            /// Converts a relationship record from the service. Both endpoints, ObjFrom and ObjTo,
            /// go through the ObjectInfoEx converter. CreatedOn and ChangedOn are strings on both
            /// sides and are copied as text with no date parsing, so their format is whatever the
            /// service sent.
            /// </summary>
            public static RelationshipInfo ToInterface_RelationshipInfo(StudioWebService.RelationshipInfo input)
            {
                return new RelationshipInfo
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
                    ChangedOn = ToInterface_String(input.ChangedOn),
                };
            }

            /// <summary>
            /// Builds the proxy relationship from the interface one across the same eleven
            /// properties. The two endpoints go through ToWS_ObjectInfoEx, and the other nine
            /// properties are strings passed through unchanged.
            /// </summary>
            public static StudioWebService.RelationshipInfo ToWS_RelationshipInfo(RelationshipInfo input)
            {
                return new StudioWebService.RelationshipInfo
                {
                    Id = ToWS_String(input.Id),
                    Description = ToWS_String(input.Description),
                    RelTypeId = ToWS_String(input.RelTypeId),
                    RelTypeName = ToWS_String(input.RelTypeName),
                    RelTypeDisplayName = ToWS_String(input.RelTypeDisplayName),
                    ObjFrom = ToWS_ObjectInfoEx(input.ObjFrom),
                    ObjTo = ToWS_ObjectInfoEx(input.ObjTo),
                    CreatedBy = ToWS_String(input.CreatedBy),
                    CreatedOn = ToWS_String(input.CreatedOn),
                    ChangedBy = ToWS_String(input.ChangedBy),
                    ChangedOn = ToWS_String(input.ChangedOn),
                };
            }

            /// <summary>
            /// Converts a list of relationships returned by the service. A null list gives an empty
            /// array, and otherwise one interface relationship is produced per entry, keeping
            /// positions.
            /// </summary>
            public static RelationshipInfo[] ToInterface_Array_RelationshipInfo(StudioWebService.RelationshipInfo[] input)
            {
                if (input == null)
                {
                    return new RelationshipInfo[] { };
                }
                var returnValues = new List<RelationshipInfo>();
                for (var i = 0; i < input.Length; i++)
                {
                    returnValues.Add(ToInterface_RelationshipInfo(input[i]));
                }
                return returnValues.ToArray();
            }

            /// <summary>
            /// Outgoing list of relationships. A null array becomes an empty proxy array, and each
            /// entry is mapped by ToWS_RelationshipInfo in index order.
            /// </summary>
            public static StudioWebService.RelationshipInfo[] ToWS_Array_RelationshipInfo(RelationshipInfo[] input)
            {
                if (input == null)
                {
                    return new StudioWebService.RelationshipInfo[] { };
                }
                var returnValues = new List<StudioWebService.RelationshipInfo>();
                for (var i = 0; i < input.Length; i++)
                {
                    returnValues.Add(ToWS_RelationshipInfo(input[i]));
                }
                return returnValues.ToArray();
            }

            /// <summary>
            /// Maps an attribute definition that belongs to a relationship type. StorageType and
            /// AttrTypeValueType are enums with their own converters, so an unknown value there can
            /// fail the whole conversion. The remaining ten properties are strings copied
            /// unchanged, so AttrTypeRangeSpec and AttrTypeUom are carried as text and not
            /// interpreted here.
            /// </summary>
            public static RelAttrDefInfo ToInterface_RelAttrDefInfo(StudioWebService.RelAttrDefInfo input)
            {
                return new RelAttrDefInfo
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
                    AttrTypeValueType = ToInterface_AttrValueType(input.AttrTypeValueType),
                };
            }

            /// <summary>
            /// Outgoing counterpart of ToInterface_RelAttrDefInfo. Strings are passed through, and
            /// the two enum properties are converted member by member with their ToWS converters.
            /// </summary>
            public static StudioWebService.RelAttrDefInfo ToWS_RelAttrDefInfo(RelAttrDefInfo input)
            {
                return new StudioWebService.RelAttrDefInfo
                {
                    Id = ToWS_String(input.Id),
                    Name = ToWS_String(input.Name),
                    DisplayName = ToWS_String(input.DisplayName),
                    Description = ToWS_String(input.Description),
                    StorageType = ToWS_AttrStorageType(input.StorageType),
                    RelTypeId = ToWS_String(input.RelTypeId),
                    AttrTypeId = ToWS_String(input.AttrTypeId),
                    AttrTypeName = ToWS_String(input.AttrTypeName),
                    AttrTypeDisplayName = ToWS_String(input.AttrTypeDisplayName),
                    AttrTypeUom = ToWS_String(input.AttrTypeUom),
                    AttrTypeRangeSpec = ToWS_String(input.AttrTypeRangeSpec),
                    AttrTypeValueType = ToWS_AttrValueType(input.AttrTypeValueType),
                };
            }

            /// <summary>
            /// Converts the attribute definitions of a relationship type. A null array gives an
            /// empty array, so RelTypeDetails.RelAttrDefsInfo is never null after conversion.
            /// </summary>
            public static RelAttrDefInfo[] ToInterface_Array_RelAttrDefInfo(StudioWebService.RelAttrDefInfo[] input)
            {
                if (input == null)
                {
                    return new RelAttrDefInfo[] { };
                }
                var returnValues = new List<RelAttrDefInfo>();
                for (var i = 0; i < input.Length; i++)
                {
                    returnValues.Add(ToInterface_RelAttrDefInfo(input[i]));
                }
                return returnValues.ToArray();
            }

            /// <summary>
            /// Outgoing array of attribute definitions. A null array becomes empty, and otherwise
            /// each definition is converted in order by ToWS_RelAttrDefInfo.
            /// </summary>
            public static StudioWebService.RelAttrDefInfo[] ToWS_Array_RelAttrDefInfo(RelAttrDefInfo[] input)
            {
                if (input == null)
                {
                    return new StudioWebService.RelAttrDefInfo[] { };
                }
                var returnValues = new List<StudioWebService.RelAttrDefInfo>();
                for (var i = 0; i < input.Length; i++)
                {
                    returnValues.Add(ToWS_RelAttrDefInfo(input[i]));
                }
                return returnValues.ToArray();
            }

            /// <summary>
            /// Translates the direction by enum member rather than by numeric value, so the mapping
            /// does not depend on both enums using the same underlying numbers. Only Forward and
            /// Reverse are accepted.
            /// </summary>
            public static RelDirection ToInterface_RelDirection(StudioWebService.RelDirection input)
            {
                switch (input)
                {
                    case StudioWebService.RelDirection.Forward:
                        return RelDirection.Forward;
                    case StudioWebService.RelDirection.Reverse:
                        return RelDirection.Reverse;
                    default:
                        // Any other value ends here, such as an integer cast to the enum. The
                        // exception names the parameter "input".
                        throw new ArgumentException("Wrong enum value.", "input");
                }
            }

            /// <summary>
            /// Outgoing direction mapping with the same two accepted members. Any other value
            /// throws ArgumentException naming "input".
            /// </summary>
            public static StudioWebService.RelDirection ToWS_RelDirection(RelDirection input)
            {
                switch (input)
                {
                    case RelDirection.Forward:
                        return StudioWebService.RelDirection.Forward;
                    case RelDirection.Reverse:
                        return StudioWebService.RelDirection.Reverse;
                    default:
                        throw new ArgumentException("Wrong enum value.", "input");
                }
            }

            /// <summary>
            /// Combines a relationship type with its attribute definitions. RelTypeInfo is
            /// converted as a single object, while RelAttrDefsInfo goes through the array
            /// converter, so it is an empty array when the service sent none.
            /// </summary>
            public static RelTypeDetails ToInterface_RelTypeDetails(StudioWebService.RelTypeDetails input)
            {
                return new RelTypeDetails
                {
                    RelTypeInfo = ToInterface_RelTypeInfo(input.RelTypeInfo),
                    RelAttrDefsInfo = ToInterface_Array_RelAttrDefInfo(input.RelAttrDefsInfo),
                };
            }

            /// <summary>
            /// Outgoing counterpart of ToInterface_RelTypeDetails. The type goes through
            /// ToWS_RelTypeInfo, and a null definition list leaves as an empty array.
            /// </summary>
            public static StudioWebService.RelTypeDetails ToWS_RelTypeDetails(RelTypeDetails input)
            {
                return new StudioWebService.RelTypeDetails
                {
                    RelTypeInfo = ToWS_RelTypeInfo(input.RelTypeInfo),
                    RelAttrDefsInfo = ToWS_Array_RelAttrDefInfo(input.RelAttrDefsInfo),
                };
            }

            /// <summary>
            /// Converts several relationship types with their definitions. A null array gives an
            /// empty array, and otherwise one result is produced per entry in the same order.
            /// </summary>
            public static RelTypeDetails[] ToInterface_Array_RelTypeDetails(StudioWebService.RelTypeDetails[] input)
            {
                if (input == null)
                {
                    return new RelTypeDetails[] { };
                }
                var returnValues = new List<RelTypeDetails>();
                for (var i = 0; i < input.Length; i++)
                {
                    returnValues.Add(ToInterface_RelTypeDetails(input[i]));
                }
                return returnValues.ToArray();
            }

            /// <summary>
            /// Outgoing array of relationship type details. A null array becomes empty, and each
            /// element is mapped by ToWS_RelTypeDetails.
            /// </summary>
            public static StudioWebService.RelTypeDetails[] ToWS_Array_RelTypeDetails(RelTypeDetails[] input)
            {
                if (input == null)
                {
                    return new StudioWebService.RelTypeDetails[] { };
                }
                var returnValues = new List<StudioWebService.RelTypeDetails>();
                for (var i = 0; i < input.Length; i++)
                {
                    returnValues.Add(ToWS_RelTypeDetails(input[i]));
                }
                return returnValues.ToArray();
            }

            /// <summary>
            /// Converts a relationship type and its two ends. Each end has a role description, a
            /// cardinality, an ordering flag and a list of object types. Cardinalities use the
            /// Cardinality converter, and the flags go through ToInterface_Boolean. The object type
            /// lists use the ObjTypeInfo array converter, so an end with a null list yields an
            /// empty array.
            /// </summary>
            public static RelTypeInfo ToInterface_RelTypeInfo(StudioWebService.RelTypeInfo input)
            {
                return new RelTypeInfo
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
                    ObjTypesTo = ToInterface_Array_ObjTypeInfo(input.ObjTypesTo),
                };
            }

            /// <summary>
            /// Outgoing counterpart of ToInterface_RelTypeInfo, mapping the same thirteen
            /// properties. The From and To ends are handled separately, so swapping them on the
            /// interface object swaps them on the proxy.
            /// </summary>
            public static StudioWebService.RelTypeInfo ToWS_RelTypeInfo(RelTypeInfo input)
            {
                return new StudioWebService.RelTypeInfo
                {
                    Id = ToWS_String(input.Id),
                    Name = ToWS_String(input.Name),
                    DisplayName = ToWS_String(input.DisplayName),
                    Description = ToWS_String(input.Description),
                    PackageId = ToWS_String(input.PackageId),
                    RoleDescrFrom = ToWS_String(input.RoleDescrFrom),
                    RoleDescrTo = ToWS_String(input.RoleDescrTo),
                    CardinalityFrom = ToWS_Cardinality(input.CardinalityFrom),
                    CardinalityTo = ToWS_Cardinality(input.CardinalityTo),
                    IsOrderedFrom = ToWS_Boolean(input.IsOrderedFrom),
                    IsOrderedTo = ToWS_Boolean(input.IsOrderedTo),
                    ObjTypesFrom = ToWS_Array_ObjTypeInfo(input.ObjTypesFrom),
                    ObjTypesTo = ToWS_Array_ObjTypeInfo(input.ObjTypesTo),
                };
            }

            /// <summary>
            /// Converts a list of relationship types from the service. A null list gives an empty
            /// array, and otherwise each entry is converted by ToInterface_RelTypeInfo in index
            /// order.
            /// </summary>
            public static RelTypeInfo[] ToInterface_Array_RelTypeInfo(StudioWebService.RelTypeInfo[] input)
            {
                if (input == null)
                {
                    return new RelTypeInfo[] { };
                }
                var returnValues = new List<RelTypeInfo>();
                for (var i = 0; i < input.Length; i++)
                {
                    returnValues.Add(ToInterface_RelTypeInfo(input[i]));
                }
                return returnValues.ToArray();
            }

            /// <summary>
            /// Outgoing array of relationship types. A null array becomes empty, and the order of
            /// entries is kept.
            /// </summary>
            public static StudioWebService.RelTypeInfo[] ToWS_Array_RelTypeInfo(RelTypeInfo[] input)
            {
                if (input == null)
                {
                    return new StudioWebService.RelTypeInfo[] { };
                }
                var returnValues = new List<StudioWebService.RelTypeInfo>();
                for (var i = 0; i < input.Length; i++)
                {
                    returnValues.Add(ToWS_RelTypeInfo(input[i]));
                }
                return returnValues.ToArray();
            }

            /// <summary>
            /// Report parameters are name and value pairs of strings copied as they are, so a null
            /// Value stays null and is not turned into an empty string.
            /// </summary>
            public static ReportParam ToInterface_ReportParam(StudioWebService.ReportParam input)
            {
                return new ReportParam
                {
                    Name = ToInterface_String(input.Name),
                    Value = ToInterface_String(input.Value),
                };
            }

            /// <summary>
            /// Outgoing report parameter. Both strings are passed through unchanged into a new
            /// proxy object.
            /// </summary>
            public static StudioWebService.ReportParam ToWS_ReportParam(ReportParam input)
            {
                return new StudioWebService.ReportParam
                {
                    Name = ToWS_String(input.Name),
                    Value = ToWS_String(input.Value),
                };
            }

            /// <summary>
            /// Converts report parameters from the service. A null array gives an empty array, and
            /// otherwise one interface parameter is produced per entry.
            /// </summary>
            public static ReportParam[] ToInterface_Array_ReportParam(StudioWebService.ReportParam[] input)
            {
                if (input == null)
                {
                    return new ReportParam[] { };
                }
                var returnValues = new List<ReportParam>();
                for (var i = 0; i < input.Length; i++)
                {
                    returnValues.Add(ToInterface_ReportParam(input[i]));
                }
                return returnValues.ToArray();
            }

            /// <summary>
            /// Outgoing report parameters. A null array is sent as an empty array, and each pair is
            /// converted by ToWS_ReportParam in order.
            /// </summary>
            public static StudioWebService.ReportParam[] ToWS_Array_ReportParam(ReportParam[] input)
            {
                if (input == null)
                {
                    return new StudioWebService.ReportParam[] { };
                }
                var returnValues = new List<StudioWebService.ReportParam>();
                for (var i = 0; i < input.Length; i++)
                {
                    returnValues.Add(ToWS_ReportParam(input[i]));
                }
                return returnValues.ToArray();
            }

            /// <summary>
            /// Maps the repository mode by member name. Only Design and Runtime are accepted, and
            /// any other value throws ArgumentException.
            /// </summary>
            public static RepositoryMode ToInterface_RepositoryMode(StudioWebService.RepositoryMode input)
            {
                switch (input)
                {
                    case StudioWebService.RepositoryMode.Design:
                        return RepositoryMode.Design;
                    case StudioWebService.RepositoryMode.Runtime:
                        return RepositoryMode.Runtime;
                    default:
                        throw new ArgumentException("Wrong enum value.", "input");
                }
            }

            /// <summary>
            /// Outgoing repository mode with the same two members. A value outside them throws
            /// instead of being sent.
            /// </summary>
            public static StudioWebService.RepositoryMode ToWS_RepositoryMode(RepositoryMode input)
            {
                switch (input)
                {
                    case RepositoryMode.Design:
                        return StudioWebService.RepositoryMode.Design;
                    case RepositoryMode.Runtime:
                        return StudioWebService.RepositoryMode.Runtime;
                    default:
                        throw new ArgumentException("Wrong enum value.", "input");
                }
            }

            /// <summary>
            /// Returns the argument itself. The interface and proxy sides use the same string type,
            /// so no copy is made and null stays null.
            /// </summary>
            public static string ToInterface_String(string input)
            {
                return input;
            }

            /// <summary>
            /// Outgoing identity mapping for strings, matching ToInterface_String: the same
            /// reference is returned.
            /// </summary>
            public static string ToWS_String(string input)
            {
                return input;
            }

            /// <summary>
            /// Unlike the single-string converter, null becomes a new empty array. A non-null array
            /// is returned as the same instance, not a copy, so the source and the result share it
            /// and a change to an element through one is seen through the other.
            /// </summary>
            public static string[] ToInterface_Array_String(string[] input)
            {
                if (input == null)
                {
                    return new string[] { };
                }
                return input;
            }

            /// <summary>
            /// Same rule as ToInterface_Array_String for the outgoing side. Null gives an empty
            /// array, and a non-null array is returned as the same instance that the proxy object
            /// then holds.
            /// </summary>
            public static string[] ToWS_Array_String(string[] input)
            {
                if (input == null)
                {
                    return new string[] { };
                }
                return input;
            }

            /// <summary>
            /// Maps the sync mode member by member across four members: AddNothing, Complete,
            /// AddToComplete and Complex. Any other value throws ArgumentException naming "input".
            /// </summary>
            public static SyncMode ToInterface_SyncMode(StudioWebService.SyncMode input)
            {
                switch (input)
                {
                    case StudioWebService.SyncMode.AddNothing:
                        return SyncMode.AddNothing;
                    case StudioWebService.SyncMode.Complete:
                        return SyncMode.Complete;
                    case StudioWebService.SyncMode.AddToComplete:
                        return SyncMode.AddToComplete;
                    case StudioWebService.SyncMode.Complex:
                        return SyncMode.Complex;
                    default:
                        throw new ArgumentException("Wrong enum value.", "input");
                }
            }

            /// <summary>
            /// Outgoing sync mode mapping over the same four members. Adding a member to either
            /// enum needs a matching case here and in ToInterface_SyncMode, or conversion of that
            /// member throws.
            /// </summary>
            public static StudioWebService.SyncMode ToWS_SyncMode(SyncMode input)
            {
                switch (input)
                {
                    case SyncMode.AddNothing:
                        return StudioWebService.SyncMode.AddNothing;
                    case SyncMode.Complete:
                        return StudioWebService.SyncMode.Complete;
                    case SyncMode.AddToComplete:
                        return StudioWebService.SyncMode.AddToComplete;
                    case SyncMode.Complex:
                        return StudioWebService.SyncMode.Complex;
                    default:
                        throw new ArgumentException("Wrong enum value.", "input");
                }
            }

            /// <summary>
            /// A table row consists only of its attribute values. A null list becomes an empty
            /// array through the AttrValueInfo array converter.
            /// </summary>
            public static TableAttrValueRowInfo ToInterface_TableAttrValueRowInfo(StudioWebService.TableAttrValueRowInfo input)
            {
                return new TableAttrValueRowInfo
                {
                    AttrValues = ToInterface_Array_AttrValueInfo(input.AttrValues),
                };
            }

            /// <summary>
            /// Outgoing table row. Its values go through ToWS_Array_AttrValueInfo, so a row with a
            /// null list is sent with an empty one.
            /// </summary>
            public static StudioWebService.TableAttrValueRowInfo ToWS_TableAttrValueRowInfo(TableAttrValueRowInfo input)
            {
                return new StudioWebService.TableAttrValueRowInfo
                {
                    AttrValues = ToWS_Array_AttrValueInfo(input.AttrValues),
                };
            }

            /// <summary>
            /// Converts table rows from the service. A null array gives no rows, and otherwise one
            /// row object is produced per entry in order.
            /// </summary>
            public static TableAttrValueRowInfo[] ToInterface_Array_TableAttrValueRowInfo(StudioWebService.TableAttrValueRowInfo[] input)
            {
                if (input == null)
                {
                    return new TableAttrValueRowInfo[] { };
                }
                var returnValues = new List<TableAttrValueRowInfo>();
                for (var i = 0; i < input.Length; i++)
                {
                    returnValues.Add(ToInterface_TableAttrValueRowInfo(input[i]));
                }
                return returnValues.ToArray();
            }

            /// <summary>
            /// Outgoing table rows. A null array becomes empty, and each row is mapped by
            /// ToWS_TableAttrValueRowInfo.
            /// </summary>
            public static StudioWebService.TableAttrValueRowInfo[] ToWS_Array_TableAttrValueRowInfo(TableAttrValueRowInfo[] input)
            {
                if (input == null)
                {
                    return new StudioWebService.TableAttrValueRowInfo[] { };
                }
                var returnValues = new List<StudioWebService.TableAttrValueRowInfo>();
                for (var i = 0; i < input.Length; i++)
                {
                    returnValues.Add(ToWS_TableAttrValueRowInfo(input[i]));
                }
                return returnValues.ToArray();
            }

            /// <summary>
            /// Converts vault metadata. Id, Name, DisplayName and Description are strings passed
            /// through, and VaultType goes through its enum converter.
            /// </summary>
            public static VaultInfo ToInterface_VaultInfo(StudioWebService.VaultInfo input)
            {
                return new VaultInfo
                {
                    Id = ToInterface_String(input.Id),
                    Name = ToInterface_String(input.Name),
                    DisplayName = ToInterface_String(input.DisplayName),
                    Description = ToInterface_String(input.Description),
                    VaultType = ToInterface_VaultType(input.VaultType),
                };
            }

            /// <summary>
            /// Outgoing vault metadata with the same five properties, mapped the same way as in
            /// ToInterface_VaultInfo.
            /// </summary>
            public static StudioWebService.VaultInfo ToWS_VaultInfo(VaultInfo input)
            {
                return new StudioWebService.VaultInfo
                {
                    Id = ToWS_String(input.Id),
                    Name = ToWS_String(input.Name),
                    DisplayName = ToWS_String(input.DisplayName),
                    Description = ToWS_String(input.Description),
                    VaultType = ToWS_VaultType(input.VaultType),
                };
            }

            /// <summary>
            /// Converts the vaults listed by the service. A null array gives an empty array, and
            /// the order of entries is kept.
            /// </summary>
            public static VaultInfo[] ToInterface_Array_VaultInfo(StudioWebService.VaultInfo[] input)
            {
                if (input == null)
                {
                    return new VaultInfo[] { };
                }
                var returnValues = new List<VaultInfo>();
                for (var i = 0; i < input.Length; i++)
                {
                    returnValues.Add(ToInterface_VaultInfo(input[i]));
                }
                return returnValues.ToArray();
            }

            /// <summary>
            /// Outgoing array of vaults. A null array becomes empty, and each vault is converted by
            /// ToWS_VaultInfo.
            /// </summary>
            public static StudioWebService.VaultInfo[] ToWS_Array_VaultInfo(VaultInfo[] input)
            {
                if (input == null)
                {
                    return new StudioWebService.VaultInfo[] { };
                }
                var returnValues = new List<StudioWebService.VaultInfo>();
                for (var i = 0; i < input.Length; i++)
                {
                    returnValues.Add(ToWS_VaultInfo(input[i]));
                }
                return returnValues.ToArray();
            }

            /// <summary>
            /// Vault parameters are name and value pairs of strings. Both are copied unchanged, so
            /// null stays null.
            /// </summary>
            public static VaultParameter ToInterface_VaultParameter(StudioWebService.VaultParameter input)
            {
                return new VaultParameter
                {
                    Name = ToInterface_String(input.Name),
                    Value = ToInterface_String(input.Value),
                };
            }

            /// <summary>
            /// Outgoing vault parameter. Name and Value are passed through into a new proxy object.
            /// </summary>
            public static StudioWebService.VaultParameter ToWS_VaultParameter(VaultParameter input)
            {
                return new StudioWebService.VaultParameter
                {
                    Name = ToWS_String(input.Name),
                    Value = ToWS_String(input.Value),
                };
            }

            /// <summary>
            /// Converts vault parameters from the service. A null array gives an empty array, and
            /// otherwise each pair is converted in index order.
            /// </summary>
            public static VaultParameter[] ToInterface_Array_VaultParameter(StudioWebService.VaultParameter[] input)
            {
                if (input == null)
                {
                    return new VaultParameter[] { };
                }
                var returnValues = new List<VaultParameter>();
                for (var i = 0; i < input.Length; i++)
                {
                    returnValues.Add(ToInterface_VaultParameter(input[i]));
                }
                return returnValues.ToArray();
            }

        }

        #endregion

        #endregion
    }
}
