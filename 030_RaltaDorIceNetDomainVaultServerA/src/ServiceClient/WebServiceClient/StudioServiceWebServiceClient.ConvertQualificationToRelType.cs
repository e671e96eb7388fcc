/*
 * Maps data objects between the web-service proxy types (qualified as Proxy) and the matching
 * Interface types, one static method per direction and per type, inside the nested Convert helper
 * of the Studio service client. ToInterface_ methods build an Interface object from a Proxy
 * object, ToWS_ methods do the reverse, and each copies properties one by one through a converter
 * chosen by the property's type (string, boolean, enum, nested object or array). Array converters
 * wrap the single-object converters: they turn a null array into an empty one and otherwise
 * convert each element in order. Larger types are composed from smaller ones, such as a query from
 * attribute-value queries, or relationship type details from a type info plus attribute
 * definitions. The methods hold no state, so they can be called in any order and from any thread.
 */
using System;
using System.ComponentModel;
using System.Web.Services;
using System.Web.Services.Protocols;
using System.Xml.Serialization;
using RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface;

namespace RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.WebServiceClient
{
    /// <summary>
    /// This wrapper class is implementing the command interface
    /// </summary>
    public partial class StudioServiceWebServiceClient : IStudioServiceImpl
    {
        internal static partial class Convert
        {
            #region Interface to WS conversion

            #region Type ProfileInfo

            /// <summary>
            /// Converts a proxy ProfileInfo array element by element through
            /// ToInterface_ProfileInfo, so the output has the same length and order as the input;
            /// three proxy entries give three interface entries at the same positions.
            /// </summary>
            public static Interface.ProfileInfo[] ToInterface_Array_ProfileInfo(
                Proxy.ProfileInfo[] input)
            {
                // A null array from the service becomes an empty array, so callers can loop over
                // the result without a null check; afterwards a null input and an empty input can
                // no longer be told apart.
                if (input == null) return new Interface.ProfileInfo[0];
                // The results go into a new list that is turned into a new array, so the input
                // array itself is never modified.
                var result = new System.Collections.Generic.List<Interface.ProfileInfo>();
                for (int i = 0; i < input.Length; i++)
                {
                    result.Add(ToInterface_ProfileInfo(input[i]));
                }
                return result.ToArray();
            }

            /// <summary>
            /// Same pattern in the other direction, interface to proxy, with the same rule that a
            /// null input array yields an empty proxy array rather than null.
            /// </summary>
            public static Proxy.ProfileInfo[] ToWS_Array_ProfileInfo(Interface.ProfileInfo[] input)
            {
                // A null interface array is therefore sent on as an empty array.
                if (input == null) return new Proxy.ProfileInfo[0];
                var result = new System.Collections.Generic.List<Proxy.ProfileInfo>();
                for (int i = 0; i < input.Length; i++)
                {
                    result.Add(ToWS_ProfileInfo(input[i]));
                }
                return result.ToArray();
            }
            
            #endregion Type ProfileInfo


            #region Type QualificationAssignmentInfo

            /// <summary>
            /// Builds an interface assignment from a proxy assignment by converting each of its six
            /// properties separately. The input must not be null: its properties are read directly,
            /// so a null argument throws NullReferenceException.
            /// </summary>
            public static Interface.QualificationAssignmentInfo ToInterface_QualificationAssignmentInfo(
                Proxy.QualificationAssignmentInfo input)
            {
                // Every text field passes through ToInterface_String instead of being assigned
                // directly, so any change to how strings are mapped applies to all of these fields
                // at once.
                return new Interface.QualificationAssignmentInfo
                {
                    PartyType = ToInterface_PartyType(input.PartyType),
                    PartyId = ToInterface_String(input.PartyId),
                    PartyName = ToInterface_String(input.PartyName),
                    QualificationId = ToInterface_String(input.QualificationId),
                    QualificationName = ToInterface_String(input.QualificationName),
                    QualificationDisplayName = ToInterface_String(input.QualificationDisplayName)
                };
            }

            /// <summary>
            /// Mirror of the method above for data going to the service. If a property is added to
            /// the assignment types, a line must be added here and in the counterpart, otherwise
            /// the object initializer leaves it at its default and the value is dropped in that
            /// direction.
            /// </summary>
            public static Proxy.QualificationAssignmentInfo ToWS_QualificationAssignmentInfo(
                Interface.QualificationAssignmentInfo input)
            {
                return new Proxy.QualificationAssignmentInfo
                {
                    PartyType = ToWS_PartyType(input.PartyType),
                    PartyId = ToWS_String(input.PartyId),
                    PartyName = ToWS_String(input.PartyName),
                    QualificationId = ToWS_String(input.QualificationId),
                    QualificationName = ToWS_String(input.QualificationName),
                    QualificationDisplayName = ToWS_String(input.QualificationDisplayName)
                };
            }

            /// <summary>
            /// Converts an array of proxy assignments through
            /// ToInterface_QualificationAssignmentInfo, keeping each element at its original index.
            /// </summary>
            public static Interface.QualificationAssignmentInfo[] ToInterface_Array_QualificationAssignmentInfo(
                Proxy.QualificationAssignmentInfo[] input)
            {
                // Only a null array is replaced by an empty one; a null element inside a non-null
                // array is not skipped and reaches the single-object converter, which throws on
                // it.
                if (input == null) return new Interface.QualificationAssignmentInfo[0];
                var result = new System.Collections.Generic.List<Interface.QualificationAssignmentInfo>();
                // The index loop keeps element order, so result position i always belongs to input
                // position i.
                for (int i = 0; i < input.Length; i++)
                {
                    result.Add(ToInterface_QualificationAssignmentInfo(input[i]));
                }
                return result.ToArray();
            }

            /// <summary>
            /// Interface-to-proxy array conversion for assignments, built on
            /// ToWS_QualificationAssignmentInfo.
            /// </summary>
            public static Proxy.QualificationAssignmentInfo[] ToWS_Array_QualificationAssignmentInfo(
                Interface.QualificationAssignmentInfo[] input)
            {
                // As in the other direction, a null array becomes an empty proxy array, and a null
                // element throws in the single-object converter.
                if (input == null) return new Proxy.QualificationAssignmentInfo[0];
                var result = new System.Collections.Generic.List<Proxy.QualificationAssignmentInfo>();
                for (int i = 0; i < input.Length; i++)
                {
                    result.Add(ToWS_QualificationAssignmentInfo(input[i]));
                }
                return result.ToArray();
            }
            
            #endregion Type QualificationAssignmentInfo


            #region Type QualificationInfo

            /// <summary>
            /// Copies the four text fields of a qualification (id, name, display name, description)
            /// from the proxy type to the interface type; a null input throws when its first
            /// property is read.
            /// </summary>
            public static Interface.QualificationInfo ToInterface_QualificationInfo(
                Proxy.QualificationInfo input)
            {
                return new Interface.QualificationInfo
                {
                    Id = ToInterface_String(input.Id),
                    Name = ToInterface_String(input.Name),
                    DisplayName = ToInterface_String(input.DisplayName),
                    Description = ToInterface_String(input.Description)
                };
            }

            /// <summary>
            /// Reverse of ToInterface_QualificationInfo; both methods have to list the same four
            /// properties to round-trip a qualification without loss.
            /// </summary>
            public static Proxy.QualificationInfo ToWS_QualificationInfo(
                Interface.QualificationInfo input)
            {
                return new Proxy.QualificationInfo
                {
                    Id = ToWS_String(input.Id),
                    Name = ToWS_String(input.Name),
                    DisplayName = ToWS_String(input.DisplayName),
                    Description = ToWS_String(input.Description)
                };
            }

            /// <summary>
            /// Converts a proxy qualification list, keeping length and order.
            /// </summary>
            public static Interface.QualificationInfo[] ToInterface_Array_QualificationInfo(
                Proxy.QualificationInfo[] input)
            {
                // A null list from the service comes back as an empty array.
                if (input == null) return new Interface.QualificationInfo[0];
                var result = new System.Collections.Generic.List<Interface.QualificationInfo>();
                for (int i = 0; i < input.Length; i++)
                {
                    result.Add(ToInterface_QualificationInfo(input[i]));
                }
                return result.ToArray();
            }

            /// <summary>
            /// Converts an interface qualification list for the service, keeping length and order.
            /// </summary>
            public static Proxy.QualificationInfo[] ToWS_Array_QualificationInfo(
                Interface.QualificationInfo[] input)
            {
                // A null list is sent as an empty array, never as null.
                if (input == null) return new Proxy.QualificationInfo[0];
                var result = new System.Collections.Generic.List<Proxy.QualificationInfo>();
                for (int i = 0; i < input.Length; i++)
                {
                    result.Add(ToWS_QualificationInfo(input[i]));
                }
                return result.ToArray();
            }

            #endregion Type QualificationInfo

            
            #region Type QueryAttrValueInfo

            /// <summary>
            /// Converts one attribute query condition: the declaring type name and attribute name
            /// as single strings, the query type through its enum converter, and the searched
            /// values through the string-array converter.
            /// </summary>
            public static Interface.QueryAttrValueInfo ToInterface_QueryAttrValueInfo(
                Proxy.QueryAttrValueInfo input)
            {
                // AttrValues goes through ToInterface_Array_String, unlike the scalar text fields,
                // so the whole list of values is mapped in one call.
                return new Interface.QueryAttrValueInfo
                {
                    AttrDefDeclTypeName = ToInterface_String(input.AttrDefDeclTypeName),
                    AttrDefName = ToInterface_String(input.AttrDefName),
                    QueryType = ToInterface_AttrQueryType(input.QueryType),
                    AttrValues = ToInterface_Array_String(input.AttrValues),
                };
            }

            /// <summary>
            /// Reverse conversion of an attribute query condition; the query type is mapped by
            /// ToWS_AttrQueryType and the value list by ToWS_Array_String.
            /// </summary>
            public static Proxy.QueryAttrValueInfo ToWS_QueryAttrValueInfo(
                Interface.QueryAttrValueInfo input)
            {
                return new Proxy.QueryAttrValueInfo
                {
                    AttrDefDeclTypeName = ToWS_String(input.AttrDefDeclTypeName),
                    AttrDefName = ToWS_String(input.AttrDefName),
                    QueryType = ToWS_AttrQueryType(input.QueryType),
                    AttrValues = ToWS_Array_String(input.AttrValues),
                };
            }

            /// <summary>
            /// Converts an array of attribute query conditions element by element through
            /// ToInterface_QueryAttrValueInfo.
            /// </summary>
            public static Interface.QueryAttrValueInfo[] ToInterface_Array_QueryAttrValueInfo(
                Proxy.QueryAttrValueInfo[] input)
            {
                // A null array yields an empty array, so a query without extra conditions has zero
                // entries rather than a null list.
                if (input == null) return new Interface.QueryAttrValueInfo[0];
                var result = new System.Collections.Generic.List<Interface.QueryAttrValueInfo>();
                for (int i = 0; i < input.Length; i++)
                {
                    result.Add(ToInterface_QueryAttrValueInfo(input[i]));
                }
                return result.ToArray();
            }

            /// <summary>
            /// Converts an array of interface query conditions for the service through
            /// ToWS_QueryAttrValueInfo.
            /// </summary>
            public static Proxy.QueryAttrValueInfo[] ToWS_Array_QueryAttrValueInfo(
                Interface.QueryAttrValueInfo[] input)
            {
                // A null array yields an empty proxy array.
                if (input == null) return new Proxy.QueryAttrValueInfo[0];
                var result = new System.Collections.Generic.List<Proxy.QueryAttrValueInfo>();
                for (int i = 0; i < input.Length; i++)
                {
                    result.Add(ToWS_QueryAttrValueInfo(input[i]));
                }
                return result.ToArray();
            }
            
            #endregion Type QueryAttrValueInfo

            
            #region Type QueryInfo

            /// <summary>
            /// Builds a query from an object type name, two single attribute conditions for the
            /// object's name and description, and an array of further conditions.
            /// </summary>
            public static Interface.QueryInfo ToInterface_QueryInfo(
                Proxy.QueryInfo input)
            {
                // ObjName and ObjDescription use the single-object converter, so a null value in
                // either throws NullReferenceException, whereas a null AttrQueries becomes an
                // empty array; for example, a query with both conditions set and AttrQueries null
                // converts into one with zero extra conditions.
                return new Interface.QueryInfo
                {
                    ObjTypeName = ToInterface_String(input.ObjTypeName),
                    ObjName = ToInterface_QueryAttrValueInfo(input.ObjName),
                    ObjDescription = ToInterface_QueryAttrValueInfo(input.ObjDescription),
                    AttrQueries = ToInterface_Array_QueryAttrValueInfo(input.AttrQueries),
                };
            }

            /// <summary>
            /// Same composition in the other direction: a caller sending a query must set ObjName
            /// and ObjDescription to objects, while AttrQueries may be left null and is then sent
            /// as an empty array.
            /// </summary>
            public static Proxy.QueryInfo ToWS_QueryInfo(
                Interface.QueryInfo input)
            {
                return new Proxy.QueryInfo
                {
                    ObjTypeName = ToWS_String(input.ObjTypeName),
                    ObjName = ToWS_QueryAttrValueInfo(input.ObjName),
                    ObjDescription = ToWS_QueryAttrValueInfo(input.ObjDescription),
                    AttrQueries = ToWS_Array_QueryAttrValueInfo(input.AttrQueries),
                };
            }
            
            #endregion Type QueryInfo

            
            #region Type RelationshipInfo

            /// <summary>
            /// Converts a relationship: its id, description and relationship type fields as
            /// strings, both end objects through ToInterface_ObjectInfoEx, and the audit fields.
            /// </summary>
            public static Interface.RelationshipInfo ToInterface_RelationshipInfo(
                Proxy.RelationshipInfo input)
            {
                // CreatedOn and ChangedOn are passed through the string converter like the other
                // text fields and are not parsed into dates here; ObjFrom and ObjTo are converted
                // independently, so each end keeps its own data.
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
                    ChangedOn = ToInterface_String(input.ChangedOn),
                };
            }

            /// <summary>
            /// Reverse conversion of a relationship; the list of properties matches
            /// ToInterface_RelationshipInfo one for one, which keeps a round trip lossless for
            /// these eleven properties.
            /// </summary>
            public static Proxy.RelationshipInfo ToWS_RelationshipInfo(
                Interface.RelationshipInfo input)
            {
                return new Proxy.RelationshipInfo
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
            /// Converts an array of proxy relationships, keeping length and order.
            /// </summary>
            public static Interface.RelationshipInfo[] ToInterface_Array_RelationshipInfo(
                Proxy.RelationshipInfo[] input)
            {
                // A null array from the service comes back as an empty array.
                if (input == null) return new Interface.RelationshipInfo[0];
                var result = new System.Collections.Generic.List<Interface.RelationshipInfo>();
                for (int i = 0; i < input.Length; i++)
                {
                    result.Add(ToInterface_RelationshipInfo(input[i]));
                }
                return result.ToArray();
            }

            /// <summary>
            /// Converts an array of interface relationships for the service through
            /// ToWS_RelationshipInfo.
            /// </summary>
            public static Proxy.RelationshipInfo[] ToWS_Array_RelationshipInfo(
                Interface.RelationshipInfo[] input)
            {
                // A null array is sent as an empty array.
                if (input == null) return new Proxy.RelationshipInfo[0];
                var result = new System.Collections.Generic.List<Proxy.RelationshipInfo>();
                for (int i = 0; i < input.Length; i++)
                {
                    result.Add(ToWS_RelationshipInfo(input[i]));
                }
                return result.ToArray();
            }
            
            #endregion Type RelationshipInfo

            
            #region Type RelAttrDefInfo

            /// <summary>
            /// Converts an attribute definition of a relationship type, which carries its own
            /// fields next to the attribute type's data.
            /// </summary>
            public static Interface.RelAttrDefInfo ToInterface_RelAttrDefInfo(
                Proxy.RelAttrDefInfo input)
            {
                // The storage type and the attribute value type go through their own enum
                // converters, while the remaining ten fields, including unit of measure and range
                // spec, are plain strings.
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
                    AttrTypeValueType = ToInterface_AttrValueType(input.AttrTypeValueType),
                };
            }

            /// <summary>
            /// Reverse conversion of a relationship attribute definition, using the ToWS_ enum
            /// converters for storage type and value type.
            /// </summary>
            public static Proxy.RelAttrDefInfo ToWS_RelAttrDefInfo(
                Interface.RelAttrDefInfo input)
            {
                return new Proxy.RelAttrDefInfo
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
            /// Converts an array of attribute definitions through ToInterface_RelAttrDefInfo; this
            /// is the converter ToInterface_RelTypeDetails uses for its definition list.
            /// </summary>
            public static Interface.RelAttrDefInfo[] ToInterface_Array_RelAttrDefInfo(
                Proxy.RelAttrDefInfo[] input)
            {
                // A relationship type without attribute definitions arrives here as null or empty
                // and leaves as an empty array.
                if (input == null) return new Interface.RelAttrDefInfo[0];
                var result = new System.Collections.Generic.List<Interface.RelAttrDefInfo>();
                for (int i = 0; i < input.Length; i++)
                {
                    result.Add(ToInterface_RelAttrDefInfo(input[i]));
                }
                return result.ToArray();
            }

            /// <summary>
            /// Converts interface attribute definitions for the service; used by
            /// ToWS_RelTypeDetails.
            /// </summary>
            public static Proxy.RelAttrDefInfo[] ToWS_Array_RelAttrDefInfo(
                Interface.RelAttrDefInfo[] input)
            {
                // A null array yields an empty proxy array.
                if (input == null) return new Proxy.RelAttrDefInfo[0];
                var result = new System.Collections.Generic.List<Proxy.RelAttrDefInfo>();
                for (int i = 0; i < input.Length; i++)
                {
                    result.Add(ToWS_RelAttrDefInfo(input[i]));
                }
                return result.ToArray();
            }
            
            #endregion Type RelAttrDefInfo

            
            #region Type RelDirection

            /// <summary>
            /// Maps each direction value by name, not by numeric value, so the mapping stays
            /// correct even if the two enums number their members differently.
            /// </summary>
            public static Interface.RelDirection ToInterface_RelDirection(
                Proxy.RelDirection input)
            {
                switch (input)
                {
                    case Proxy.RelDirection.Forward:
                        return Interface.RelDirection.Forward;
                    case Proxy.RelDirection.Reverse:
                        return Interface.RelDirection.Reverse;
                    // Any value other than Forward or Reverse, such as an integer cast to the
                    // enum, throws ArgumentException with the parameter name "input" instead of
                    // falling back to a default direction.
                    default:
                        throw new System.ArgumentException("Wrong enum value.", "input");
                }
            }

            /// <summary>
            /// Same name-by-name mapping from the interface enum to the proxy enum.
            /// </summary>
            public static Proxy.RelDirection ToWS_RelDirection(
                Interface.RelDirection input)
            {
                switch (input)
                {
                    case Interface.RelDirection.Forward:
                        return Proxy.RelDirection.Forward;
                    case Interface.RelDirection.Reverse:
                        return Proxy.RelDirection.Reverse;
                     // An unknown interface value throws ArgumentException before anything is
                     // sent, instead of picking a direction.
                     default:
                        throw new System.ArgumentException("Wrong enum value.", "input");
                }
            }
            
            #endregion Type RelDirection

            
            #region Type RelTypeDetails

            /// <summary>
            /// Pairs one relationship type with its attribute definitions by calling the type
            /// converter and the attribute-definition array converter.
            /// </summary>
            public static Interface.RelTypeDetails ToInterface_RelTypeDetails(
                Proxy.RelTypeDetails input)
            {
                // A null RelTypeInfo throws, because ToInterface_RelTypeInfo reads its properties,
                // while a null RelAttrDefsInfo just becomes an empty array.
                return new Interface.RelTypeDetails
                {
                    RelTypeInfo = ToInterface_RelTypeInfo(input.RelTypeInfo),
                    RelAttrDefsInfo = ToInterface_Array_RelAttrDefInfo(input.RelAttrDefsInfo),
                };
            }

            /// <summary>
            /// Reverse conversion of relationship type details, with the same rule: RelTypeInfo
            /// must be set, RelAttrDefsInfo may be null.
            /// </summary>
            public static Proxy.RelTypeDetails ToWS_RelTypeDetails(
                Interface.RelTypeDetails input)
            {
                return new Proxy.RelTypeDetails
                {
                    RelTypeInfo = ToWS_RelTypeInfo(input.RelTypeInfo),
                    RelAttrDefsInfo = ToWS_Array_RelAttrDefInfo(input.RelAttrDefsInfo),
                };
            }

            /// <summary>
            /// Converts an array of proxy type details through ToInterface_RelTypeDetails, keeping
            /// order.
            /// </summary>
            public static Interface.RelTypeDetails[] ToInterface_Array_RelTypeDetails(
                Proxy.RelTypeDetails[] input)
            {
                // A null array yields an empty array.
                if (input == null) return new Interface.RelTypeDetails[0];
                var result = new System.Collections.Generic.List<Interface.RelTypeDetails>();
                for (int i = 0; i < input.Length; i++)
                {
                    result.Add(ToInterface_RelTypeDetails(input[i]));
                }
                return result.ToArray();
            }

            /// <summary>
            /// Converts an array of interface type details for the service through
            /// ToWS_RelTypeDetails.
            /// </summary>
            public static Proxy.RelTypeDetails[] ToWS_Array_RelTypeDetails(
                Interface.RelTypeDetails[] input)
            {
                // A null array yields an empty proxy array.
                if (input == null) return new Proxy.RelTypeDetails[0];
                var result = new System.Collections.Generic.List<Proxy.RelTypeDetails>();
                for (int i = 0; i < input.Length; i++)
                {
                    result.Add(ToWS_RelTypeDetails(input[i]));
                }
                return result.ToArray();
            }
            
            #endregion Type RelTypeDetails

            
            #region Type RelTypeInfo

            /// <summary>
            /// Converts a relationship type, which describes both of its ends.
            /// </summary>
            public static Interface.RelTypeInfo ToInterface_RelTypeInfo(
                Proxy.RelTypeInfo input)
            {
                // Each end has its own role description, cardinality, ordering flag and list of
                // allowed object types, so the From and To properties are converted separately and
                // must not be swapped.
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
                    ObjTypesTo = ToInterface_Array_ObjTypeInfo(input.ObjTypesTo),
                };
            }

            /// <summary>
            /// Reverse conversion of a relationship type; it lists the same thirteen properties as
            /// ToInterface_RelTypeInfo, and a property added to one method must be added to the
            /// other too.
            /// </summary>
            public static Proxy.RelTypeInfo ToWS_RelTypeInfo(
                Interface.RelTypeInfo input)
            {
                return new Proxy.RelTypeInfo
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
            /// Converts an array of proxy relationship types, keeping length and order.
            /// </summary>
            public static Interface.RelTypeInfo[] ToInterface_Array_RelTypeInfo(
                Proxy.RelTypeInfo[] input)
            {
                // A null array yields an empty array.
                if (input == null) return new Interface.RelTypeInfo[0];
                var result = new System.Collections.Generic.List<Interface.RelTypeInfo>();
                for (int i = 0; i < input.Length; i++)
                {
                    result.Add(ToInterface_RelTypeInfo(input[i]));
                }
                return result.ToArray();
            }

            /// <summary>
            /// Converts an array of interface relationship types for the service through
            /// ToWS_RelTypeInfo.
            /// </summary>
            public static Proxy.RelTypeInfo[] ToWS_Array_RelTypeInfo(
                Interface.RelTypeInfo[] input)
            {
                // A null array yields an empty proxy array.
                if (input == null) return new Proxy.RelTypeInfo[0];
                var result = new System.Collections.Generic.List<Proxy.RelTypeInfo>();
                for (int i = 0; i < input.Length; i++)
                {
                    result.Add(ToWS_RelTypeInfo(input[i]));
                }
                return result.ToArray();
            }
            
            #endregion Type RelTypeInfo

            
            #region Type ReportParam

            /// <summary>
            /// Converts a report parameter from the proxy type to the interface type; a null input
            /// throws when Name is read.
            /// </summary>
            public static Interface.ReportParam ToInterface_ReportParam(
                Proxy.ReportParam input)
            {
                // Name and value are both plain strings, so the parameter value stays text here
                // and is not interpreted.
                return new Interface.ReportParam
                {
                    Name = ToInterface_String(input.Name),
                    Value = ToInterface_String(input.Value),
                };
            }
            
            #endregion Type ReportParam

            #endregion Interface to WS conversion
        }
    }
}
