/*
 * Converts values between two parallel sets of types, those in the ServiceClient.Interface
 * namespace and those in Development.Service, in both directions. Each ToCore_ method builds a
 * Development.Service value from an Interface value, and each ToInterface_ method builds the
 * reverse. Record converters create a new object and copy every property through a per-property
 * helper. Array converters call the matching record converter on each element in order, and enum
 * converters match named members one by one. Composite records call nested converters, so
 * converting a QueryInfo or RelTypeDetails walks the whole object graph. The methods keep no state
 * of their own, so they can be called in any order.
 */
using System;
using System.Collections.Generic;
using RaltaDor.IceNet.Domain.Development.Service;
using RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface;

namespace RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.DatabaseClient
{
    public partial class StudioServiceDatabaseClient : RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.IStudioServiceImpl, RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.IStudioService
    {
        internal static partial class Convert
        {
            /// <summary>
            /// Maps the Interface PartyType to the Service PartyType by comparing against named
            /// members rather than casting the underlying number, so the two enums can number their
            /// members differently and still map correctly. Example: Interface PartyType.Group
            /// fails the User test, passes the Group test and returns Service PartyType.Group.
            /// </summary>
            public static RaltaDor.IceNet.Domain.Development.Service.PartyType ToCore_PartyType(RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.PartyType input)
            {
                // The tests run in the order User, Group, Role, and each one returns at once, so
                // at most one branch is taken for any input.
                if (input == RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.PartyType.User)
                {
                    return RaltaDor.IceNet.Domain.Development.Service.PartyType.User;
                }
                if (input == RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.PartyType.Group)
                {
                    return RaltaDor.IceNet.Domain.Development.Service.PartyType.Group;
                }
                if (input == RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.PartyType.Role)
                {
                    return RaltaDor.IceNet.Domain.Development.Service.PartyType.Role;
                }
                // Reached only when input matches none of the three members. That happens with an
                // integer cast to the enum outside its named members, or with any member other
                // than User, Group or Role. The exception names "input" as the parameter, and it
                // reaches callers of ToCore_QualificationAssignmentInfo unchanged.
                throw new System.ArgumentException("Unexpected value!", "input");
            }

            /// <summary>
            /// Reverse of ToCore_PartyType, using the same member-by-member matching. A round trip
            /// through both methods returns the original member for User, Group and Role.
            /// </summary>
            public static RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.PartyType ToInterface_PartyType(RaltaDor.IceNet.Domain.Development.Service.PartyType input)
            {
                if (input == RaltaDor.IceNet.Domain.Development.Service.PartyType.User)
                {
                    return RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.PartyType.User;
                }
                if (input == RaltaDor.IceNet.Domain.Development.Service.PartyType.Group)
                {
                    return RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.PartyType.Group;
                }
                if (input == RaltaDor.IceNet.Domain.Development.Service.PartyType.Role)
                {
                    return RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.PartyType.Role;
                }
                // Same rule as the forward direction: any value other than the three listed
                // members throws rather than being passed through as a raw number.
                throw new System.ArgumentException("Unexpected value!", "input");
            }

            /// <summary>
            /// Builds a new Service PolicyClassInfo and sets all four string properties from the
            /// input through ToCore_String. The input is not null-checked, so a null reference
            /// throws NullReferenceException at the first property read, input.Id, before any
            /// object is returned.
            /// </summary>
            public static RaltaDor.IceNet.Domain.Development.Service.PolicyClassInfo ToCore_PolicyClassInfo(RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.PolicyClassInfo input)
            {
                return new RaltaDor.IceNet.Domain.Development.Service.PolicyClassInfo
                {
                    Id = ToCore_String(input.Id),
                    Name = ToCore_String(input.Name),
                    DisplayName = ToCore_String(input.DisplayName),
                    Description = ToCore_String(input.Description),
                };
            }

            /// <summary>
            /// Mirror of ToCore_PolicyClassInfo, sending Id, Name, DisplayName and Description
            /// through ToInterface_String. A null input likewise throws on reading input.Id.
            /// </summary>
            public static RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.PolicyClassInfo ToInterface_PolicyClassInfo(RaltaDor.IceNet.Domain.Development.Service.PolicyClassInfo input)
            {
                return new RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.PolicyClassInfo
                {
                    Id = ToInterface_String(input.Id),
                    Name = ToInterface_String(input.Name),
                    DisplayName = ToInterface_String(input.DisplayName),
                    Description = ToInterface_String(input.Description),
                };
            }

            /// <summary>
            /// Converts an array element by element, keeping order and length, so element i of the
            /// input becomes element i of the result. Example: three Interface entries yield a
            /// Service array of length 3 whose first entry is ToCore_PolicyClassInfo(input[0]).
            /// </summary>
            public static RaltaDor.IceNet.Domain.Development.Service.PolicyClassInfo[] ToCore_Array_PolicyClassInfo(RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.PolicyClassInfo[] input)
            {
                // A null array becomes a zero-length array instead of null, so callers can iterate
                // the result without a null check. A non-null empty input also gives a zero-length
                // array, because the loop below runs zero times.
                if (input == null)
                {
                    return new RaltaDor.IceNet.Domain.Development.Service.PolicyClassInfo[0];
                }

                // The list starts with its default capacity and grows as items are added. ToArray
                // then copies it into an array of exactly input.Length entries.
                List<RaltaDor.IceNet.Domain.Development.Service.PolicyClassInfo> list = new System.Collections.Generic.List<RaltaDor.IceNet.Domain.Development.Service.PolicyClassInfo>();
                for (int i = 0; i < input.Length; i++)
                {
                    var item = input[i];
                    // A null element is passed straight to ToCore_PolicyClassInfo, which throws on
                    // reading its Id. One null entry therefore aborts the whole conversion, and no
                    // partial array is returned.
                    list.Add(ToCore_PolicyClassInfo(item));
                }

                return list.ToArray();
            }

            /// <summary>
            /// Reverse of ToCore_Array_PolicyClassInfo with the same rules: null becomes an empty
            /// array, order and length are kept, and a null element throws.
            /// </summary>
            public static RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.PolicyClassInfo[] ToInterface_Array_PolicyClassInfo(RaltaDor.IceNet.Domain.Development.Service.PolicyClassInfo[] input)
            {
                if (input == null)
                {
                    return new RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.PolicyClassInfo[0];
                }

                List<RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.PolicyClassInfo> list = new System.Collections.Generic.List<RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.PolicyClassInfo>();
                for (int i = 0; i < input.Length; i++)
                {
                    var item = input[i];
                    list.Add(ToInterface_PolicyClassInfo(item));
                }

                return list.ToArray();
            }

            /// <summary>
            /// Copies three string properties and converts the nested PolicyClass through
            /// ToCore_PolicyClassInfo, so the result holds a newly built Service PolicyClassInfo.
            /// </summary>
            public static RaltaDor.IceNet.Domain.Development.Service.PolicyInfo ToCore_PolicyInfo(RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.PolicyInfo input)
            {
                return new RaltaDor.IceNet.Domain.Development.Service.PolicyInfo
                {
                    Id = ToCore_String(input.Id),
                    Name = ToCore_String(input.Name),
                    Description = ToCore_String(input.Description),
                    PolicyClass = ToCore_PolicyClassInfo(input.PolicyClass),
                };
            }

            /// <summary>
            /// Mirror of ToCore_PolicyInfo. The nested PolicyClass goes through
            /// ToInterface_PolicyClassInfo and must be non-null for the same reason.
            /// </summary>
            public static RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.PolicyInfo ToInterface_PolicyInfo(RaltaDor.IceNet.Domain.Development.Service.PolicyInfo input)
            {
                return new RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.PolicyInfo
                {
                    Id = ToInterface_String(input.Id),
                    Name = ToInterface_String(input.Name),
                    Description = ToInterface_String(input.Description),
                    PolicyClass = ToInterface_PolicyClassInfo(input.PolicyClass),
                };
            }

            /// <summary>
            /// Array form of ToCore_PolicyInfo. Null gives an empty array, elements are converted
            /// in index order, and each element and its PolicyClass must be non-null.
            /// </summary>
            public static RaltaDor.IceNet.Domain.Development.Service.PolicyInfo[] ToCore_Array_PolicyInfo(RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.PolicyInfo[] input)
            {
                if (input == null)
                {
                    return new RaltaDor.IceNet.Domain.Development.Service.PolicyInfo[0];
                }

                List<RaltaDor.IceNet.Domain.Development.Service.PolicyInfo> list = new System.Collections.Generic.List<RaltaDor.IceNet.Domain.Development.Service.PolicyInfo>();
                for (int i = 0; i < input.Length; i++)
                {
                    var item = input[i];
                    // Each call here also converts that element's nested PolicyClass. Converting n
                    // policies therefore performs n PolicyClassInfo conversions as well.
                    list.Add(ToCore_PolicyInfo(item));
                }

                return list.ToArray();
            }

            /// <summary>
            /// Reverse array converter for PolicyInfo. Null becomes an empty Interface array, and
            /// each element goes through ToInterface_PolicyInfo in its original position.
            /// </summary>
            public static RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.PolicyInfo[] ToInterface_Array_PolicyInfo(RaltaDor.IceNet.Domain.Development.Service.PolicyInfo[] input)
            {
                if (input == null)
                {
                    return new RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.PolicyInfo[0];
                }

                List<RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.PolicyInfo> list = new System.Collections.Generic.List<RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.PolicyInfo>();
                for (int i = 0; i < input.Length; i++)
                {
                    var item = input[i];
                    list.Add(ToInterface_PolicyInfo(item));
                }

                return list.ToArray();
            }

            /// <summary>
            /// ProfileInfo carries three strings, Id, Name and Description, each mapped through
            /// ToCore_String. A null input throws on input.Id.
            /// </summary>
            public static RaltaDor.IceNet.Domain.Development.Service.ProfileInfo ToCore_ProfileInfo(RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.ProfileInfo input)
            {
                return new RaltaDor.IceNet.Domain.Development.Service.ProfileInfo
                {
                    Id = ToCore_String(input.Id),
                    Name = ToCore_String(input.Name),
                    Description = ToCore_String(input.Description),
                };
            }

            /// <summary>
            /// Mirror of ToCore_ProfileInfo for the same three strings, using ToInterface_String.
            /// </summary>
            public static RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.ProfileInfo ToInterface_ProfileInfo(RaltaDor.IceNet.Domain.Development.Service.ProfileInfo input)
            {
                return new RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.ProfileInfo
                {
                    Id = ToInterface_String(input.Id),
                    Name = ToInterface_String(input.Name),
                    Description = ToInterface_String(input.Description),
                };
            }

            /// <summary>
            /// Same array pattern: null becomes an empty Service array, and each ProfileInfo is
            /// converted in index order, so the result has the input's length.
            /// </summary>
            public static RaltaDor.IceNet.Domain.Development.Service.ProfileInfo[] ToCore_Array_ProfileInfo(RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.ProfileInfo[] input)
            {
                if (input == null)
                {
                    return new RaltaDor.IceNet.Domain.Development.Service.ProfileInfo[0];
                }

                List<RaltaDor.IceNet.Domain.Development.Service.ProfileInfo> list = new System.Collections.Generic.List<RaltaDor.IceNet.Domain.Development.Service.ProfileInfo>();
                for (int i = 0; i < input.Length; i++)
                {
                    var item = input[i];
                    list.Add(ToCore_ProfileInfo(item));
                }

                return list.ToArray();
            }

            /// <summary>
            /// Reverse array converter for ProfileInfo. A null input returns an empty Interface
            /// array, and a null element throws inside ToInterface_ProfileInfo.
            /// </summary>
            public static RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.ProfileInfo[] ToInterface_Array_ProfileInfo(RaltaDor.IceNet.Domain.Development.Service.ProfileInfo[] input)
            {
                if (input == null)
                {
                    return new RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.ProfileInfo[0];
                }

                List<RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.ProfileInfo> list = new System.Collections.Generic.List<RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.ProfileInfo>();
                for (int i = 0; i < input.Length; i++)
                {
                    var item = input[i];
                    list.Add(ToInterface_ProfileInfo(item));
                }

                return list.ToArray();
            }

            /// <summary>
            /// Converts a qualification assignment. PartyType goes through ToCore_PartyType, while
            /// the five string properties go through ToCore_String. Example: an input with
            /// PartyType Role yields a Service object with PartyType Role and each string
            /// converted.
            /// </summary>
            public static RaltaDor.IceNet.Domain.Development.Service.QualificationAssignmentInfo ToCore_QualificationAssignmentInfo(RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.QualificationAssignmentInfo input)
            {
                return new RaltaDor.IceNet.Domain.Development.Service.QualificationAssignmentInfo
                {
                    PartyType = ToCore_PartyType(input.PartyType),
                    PartyId = ToCore_String(input.PartyId),
                    PartyName = ToCore_String(input.PartyName),
                    QualificationId = ToCore_String(input.QualificationId),
                    QualificationName = ToCore_String(input.QualificationName),
                    QualificationDisplayName = ToCore_String(input.QualificationDisplayName),
                };
            }

            /// <summary>
            /// Mirror of ToCore_QualificationAssignmentInfo. ToInterface_PartyType throws for any
            /// PartyType other than User, Group or Role, so only those three can cross back.
            /// </summary>
            public static RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.QualificationAssignmentInfo ToInterface_QualificationAssignmentInfo(RaltaDor.IceNet.Domain.Development.Service.QualificationAssignmentInfo input)
            {
                return new RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.QualificationAssignmentInfo
                {
                    PartyType = ToInterface_PartyType(input.PartyType),
                    PartyId = ToInterface_String(input.PartyId),
                    PartyName = ToInterface_String(input.PartyName),
                    QualificationId = ToInterface_String(input.QualificationId),
                    QualificationName = ToInterface_String(input.QualificationName),
                    QualificationDisplayName = ToInterface_String(input.QualificationDisplayName),
                };
            }

            /// <summary>
            /// Array form of ToCore_QualificationAssignmentInfo. Null gives an empty array,
            /// elements are converted in index order, and the result has the input's length.
            /// </summary>
            public static RaltaDor.IceNet.Domain.Development.Service.QualificationAssignmentInfo[] ToCore_Array_QualificationAssignmentInfo(RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.QualificationAssignmentInfo[] input)
            {
                if (input == null)
                {
                    return new RaltaDor.IceNet.Domain.Development.Service.QualificationAssignmentInfo[0];
                }

                List<RaltaDor.IceNet.Domain.Development.Service.QualificationAssignmentInfo> list = new System.Collections.Generic.List<RaltaDor.IceNet.Domain.Development.Service.QualificationAssignmentInfo>();
                for (int i = 0; i < input.Length; i++)
                {
                    var item = input[i];
                    // An element whose PartyType is not User, Group or Role makes ToCore_PartyType
                    // throw. That ends the loop and discards the entries already converted.
                    list.Add(ToCore_QualificationAssignmentInfo(item));
                }

                return list.ToArray();
            }

            /// <summary>
            /// Reverse array converter for assignments. The same null-to-empty rule applies, and
            /// the same abort happens on a null element or an unmapped PartyType.
            /// </summary>
            public static RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.QualificationAssignmentInfo[] ToInterface_Array_QualificationAssignmentInfo(RaltaDor.IceNet.Domain.Development.Service.QualificationAssignmentInfo[] input)
            {
                if (input == null)
                {
                    return new RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.QualificationAssignmentInfo[0];
                }

                List<RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.QualificationAssignmentInfo> list = new System.Collections.Generic.List<RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.QualificationAssignmentInfo>();
                for (int i = 0; i < input.Length; i++)
                {
                    var item = input[i];
                    list.Add(ToInterface_QualificationAssignmentInfo(item));
                }

                return list.ToArray();
            }

            /// <summary>
            /// QualificationInfo has the same four string properties as PolicyClassInfo, Id, Name,
            /// DisplayName and Description, each passed through ToCore_String. A null input throws
            /// on input.Id.
            /// </summary>
            public static RaltaDor.IceNet.Domain.Development.Service.QualificationInfo ToCore_QualificationInfo(RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.QualificationInfo input)
            {
                return new RaltaDor.IceNet.Domain.Development.Service.QualificationInfo
                {
                    Id = ToCore_String(input.Id),
                    Name = ToCore_String(input.Name),
                    DisplayName = ToCore_String(input.DisplayName),
                    Description = ToCore_String(input.Description),
                };
            }

            /// <summary>
            /// Mirror of ToCore_QualificationInfo, sending each of the four strings through
            /// ToInterface_String.
            /// </summary>
            public static RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.QualificationInfo ToInterface_QualificationInfo(RaltaDor.IceNet.Domain.Development.Service.QualificationInfo input)
            {
                return new RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.QualificationInfo
                {
                    Id = ToInterface_String(input.Id),
                    Name = ToInterface_String(input.Name),
                    DisplayName = ToInterface_String(input.DisplayName),
                    Description = ToInterface_String(input.Description),
                };
            }

            /// <summary>
            /// Array form of ToCore_QualificationInfo. Null becomes an empty array, and order and
            /// length are preserved.
            /// </summary>
            public static RaltaDor.IceNet.Domain.Development.Service.QualificationInfo[] ToCore_Array_QualificationInfo(RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.QualificationInfo[] input)
            {
                if (input == null)
                {
                    return new RaltaDor.IceNet.Domain.Development.Service.QualificationInfo[0];
                }

                List<RaltaDor.IceNet.Domain.Development.Service.QualificationInfo> list = new System.Collections.Generic.List<RaltaDor.IceNet.Domain.Development.Service.QualificationInfo>();
                for (int i = 0; i < input.Length; i++)
                {
                    var item = input[i];
                    list.Add(ToCore_QualificationInfo(item));
                }

                return list.ToArray();
            }

            /// <summary>
            /// Reverse array converter for QualificationInfo, following the same null-to-empty and
            /// index-order rules.
            /// </summary>
            public static RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.QualificationInfo[] ToInterface_Array_QualificationInfo(RaltaDor.IceNet.Domain.Development.Service.QualificationInfo[] input)
            {
                if (input == null)
                {
                    return new RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.QualificationInfo[0];
                }

                List<RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.QualificationInfo> list = new System.Collections.Generic.List<RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.QualificationInfo>();
                for (int i = 0; i < input.Length; i++)
                {
                    var item = input[i];
                    list.Add(ToInterface_QualificationInfo(item));
                }

                return list.ToArray();
            }

            /// <summary>
            /// Converts one attribute query condition. The two name strings go through
            /// ToCore_String, QueryType goes through ToCore_AttrQueryType, and the AttrValues array
            /// goes through ToCore_Array_String.
            /// </summary>
            public static RaltaDor.IceNet.Domain.Development.Service.QueryAttrValueInfo ToCore_QueryAttrValueInfo(RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.QueryAttrValueInfo input)
            {
                return new RaltaDor.IceNet.Domain.Development.Service.QueryAttrValueInfo
                {
                    AttrDefDeclTypeName = ToCore_String(input.AttrDefDeclTypeName),
                    AttrDefName = ToCore_String(input.AttrDefName),
                    QueryType = ToCore_AttrQueryType(input.QueryType),
                    AttrValues = ToCore_Array_String(input.AttrValues),
                };
            }

            /// <summary>
            /// Mirror of ToCore_QueryAttrValueInfo, using the ToInterface_ helpers for the strings,
            /// the query type and the value array.
            /// </summary>
            public static RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.QueryAttrValueInfo ToInterface_QueryAttrValueInfo(RaltaDor.IceNet.Domain.Development.Service.QueryAttrValueInfo input)
            {
                return new RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.QueryAttrValueInfo
                {
                    AttrDefDeclTypeName = ToInterface_String(input.AttrDefDeclTypeName),
                    AttrDefName = ToInterface_String(input.AttrDefName),
                    QueryType = ToInterface_AttrQueryType(input.QueryType),
                    AttrValues = ToInterface_Array_String(input.AttrValues),
                };
            }

            /// <summary>
            /// Array form of ToCore_QueryAttrValueInfo. ToCore_QueryInfo uses it for AttrQueries,
            /// so a query with a null AttrQueries ends up with an empty Service array.
            /// </summary>
            public static RaltaDor.IceNet.Domain.Development.Service.QueryAttrValueInfo[] ToCore_Array_QueryAttrValueInfo(RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.QueryAttrValueInfo[] input)
            {
                if (input == null)
                {
                    return new RaltaDor.IceNet.Domain.Development.Service.QueryAttrValueInfo[0];
                }

                List<RaltaDor.IceNet.Domain.Development.Service.QueryAttrValueInfo> list = new System.Collections.Generic.List<RaltaDor.IceNet.Domain.Development.Service.QueryAttrValueInfo>();
                for (int i = 0; i < input.Length; i++)
                {
                    var item = input[i];
                    list.Add(ToCore_QueryAttrValueInfo(item));
                }

                return list.ToArray();
            }

            /// <summary>
            /// Reverse array converter for query conditions, used by ToInterface_QueryInfo for
            /// AttrQueries. Null becomes an empty Interface array.
            /// </summary>
            public static RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.QueryAttrValueInfo[] ToInterface_Array_QueryAttrValueInfo(RaltaDor.IceNet.Domain.Development.Service.QueryAttrValueInfo[] input)
            {
                if (input == null)
                {
                    return new RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.QueryAttrValueInfo[0];
                }

                List<RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.QueryAttrValueInfo> list = new System.Collections.Generic.List<RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.QueryAttrValueInfo>();
                for (int i = 0; i < input.Length; i++)
                {
                    var item = input[i];
                    list.Add(ToInterface_QueryAttrValueInfo(item));
                }

                return list.ToArray();
            }

            /// <summary>
            /// Converts a whole query in order: the object type name as a string, then the name and
            /// description conditions, each a single QueryAttrValueInfo, and finally the extra
            /// attribute conditions through the array converter.
            /// </summary>
            public static RaltaDor.IceNet.Domain.Development.Service.QueryInfo ToCore_QueryInfo(RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.QueryInfo input)
            {
                return new RaltaDor.IceNet.Domain.Development.Service.QueryInfo
                {
                    ObjTypeName = ToCore_String(input.ObjTypeName),
                    ObjName = ToCore_QueryAttrValueInfo(input.ObjName),
                    ObjDescription = ToCore_QueryAttrValueInfo(input.ObjDescription),
                    AttrQueries = ToCore_Array_QueryAttrValueInfo(input.AttrQueries),
                };
            }

            /// <summary>
            /// Mirror of ToCore_QueryInfo with the same null handling. A round trip through both
            /// methods turns a null AttrQueries into an empty array rather than null.
            /// </summary>
            public static RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.QueryInfo ToInterface_QueryInfo(RaltaDor.IceNet.Domain.Development.Service.QueryInfo input)
            {
                return new RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.QueryInfo
                {
                    ObjTypeName = ToInterface_String(input.ObjTypeName),
                    ObjName = ToInterface_QueryAttrValueInfo(input.ObjName),
                    ObjDescription = ToInterface_QueryAttrValueInfo(input.ObjDescription),
                    AttrQueries = ToInterface_Array_QueryAttrValueInfo(input.AttrQueries),
                };
            }

            /// <summary>
            /// Copies a relationship: nine string properties through ToCore_String and the two
            /// endpoint objects through ToCore_ObjectInfoEx. CreatedOn and ChangedOn are declared
            /// as strings in both types, so they take the string path like the others.
            /// </summary>
            public static RaltaDor.IceNet.Domain.Development.Service.RelationshipInfo ToCore_RelationshipInfo(RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.RelationshipInfo input)
            {
                return new RaltaDor.IceNet.Domain.Development.Service.RelationshipInfo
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
                    ChangedOn = ToCore_String(input.ChangedOn),
                };
            }

            /// <summary>
            /// Mirror of ToCore_RelationshipInfo. It copies the same nine strings through
            /// ToInterface_String and the two endpoints through ToInterface_ObjectInfoEx.
            /// </summary>
            public static RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.RelationshipInfo ToInterface_RelationshipInfo(RaltaDor.IceNet.Domain.Development.Service.RelationshipInfo input)
            {
                return new RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.RelationshipInfo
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
            /// Array form of ToCore_RelationshipInfo. A null input gives an empty array, and each
            /// relationship keeps its index in the result.
            /// </summary>
            public static RaltaDor.IceNet.Domain.Development.Service.RelationshipInfo[] ToCore_Array_RelationshipInfo(RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.RelationshipInfo[] input)
            {
                if (input == null)
                {
                    return new RaltaDor.IceNet.Domain.Development.Service.RelationshipInfo[0];
                }

                List<RaltaDor.IceNet.Domain.Development.Service.RelationshipInfo> list = new System.Collections.Generic.List<RaltaDor.IceNet.Domain.Development.Service.RelationshipInfo>();
                for (int i = 0; i < input.Length; i++)
                {
                    var item = input[i];
                    list.Add(ToCore_RelationshipInfo(item));
                }

                return list.ToArray();
            }

            /// <summary>
            /// Reverse array converter for relationships, following the same null-to-empty and
            /// index-order rules as the other array converters.
            /// </summary>
            public static RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.RelationshipInfo[] ToInterface_Array_RelationshipInfo(RaltaDor.IceNet.Domain.Development.Service.RelationshipInfo[] input)
            {
                if (input == null)
                {
                    return new RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.RelationshipInfo[0];
                }

                List<RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.RelationshipInfo> list = new System.Collections.Generic.List<RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.RelationshipInfo>();
                for (int i = 0; i < input.Length; i++)
                {
                    var item = input[i];
                    list.Add(ToInterface_RelationshipInfo(item));
                }

                return list.ToArray();
            }

            /// <summary>
            /// Builds an attribute definition from twelve properties: ten strings through
            /// ToCore_String, StorageType through ToCore_AttrStorageType and AttrTypeValueType
            /// through ToCore_AttrValueType. A null input throws on input.Id.
            /// </summary>
            public static RaltaDor.IceNet.Domain.Development.Service.RelAttrDefInfo ToCore_RelAttrDefInfo(RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.RelAttrDefInfo input)
            {
                return new RaltaDor.IceNet.Domain.Development.Service.RelAttrDefInfo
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
                    AttrTypeValueType = ToCore_AttrValueType(input.AttrTypeValueType),
                };
            }

            /// <summary>
            /// Mirror of ToCore_RelAttrDefInfo. The two enum-typed properties go through
            /// ToInterface_AttrStorageType and ToInterface_AttrValueType instead of the string
            /// converter.
            /// </summary>
            public static RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.RelAttrDefInfo ToInterface_RelAttrDefInfo(RaltaDor.IceNet.Domain.Development.Service.RelAttrDefInfo input)
            {
                return new RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.RelAttrDefInfo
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
            /// Array form of ToCore_RelAttrDefInfo. ToCore_RelTypeDetails uses it, so a null
            /// RelAttrDefsInfo there becomes an empty Service array.
            /// </summary>
            public static RaltaDor.IceNet.Domain.Development.Service.RelAttrDefInfo[] ToCore_Array_RelAttrDefInfo(RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.RelAttrDefInfo[] input)
            {
                if (input == null)
                {
                    return new RaltaDor.IceNet.Domain.Development.Service.RelAttrDefInfo[0];
                }

                List<RaltaDor.IceNet.Domain.Development.Service.RelAttrDefInfo> list = new System.Collections.Generic.List<RaltaDor.IceNet.Domain.Development.Service.RelAttrDefInfo>();
                for (int i = 0; i < input.Length; i++)
                {
                    var item = input[i];
                    list.Add(ToCore_RelAttrDefInfo(item));
                }

                return list.ToArray();
            }

            /// <summary>
            /// Reverse array converter for attribute definitions, used by
            /// ToInterface_RelTypeDetails. Null becomes an empty Interface array.
            /// </summary>
            public static RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.RelAttrDefInfo[] ToInterface_Array_RelAttrDefInfo(RaltaDor.IceNet.Domain.Development.Service.RelAttrDefInfo[] input)
            {
                if (input == null)
                {
                    return new RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.RelAttrDefInfo[0];
                }

                List<RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.RelAttrDefInfo> list = new System.Collections.Generic.List<RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.RelAttrDefInfo>();
                for (int i = 0; i < input.Length; i++)
                {
                    var item = input[i];
                    list.Add(ToInterface_RelAttrDefInfo(item));
                }

                return list.ToArray();
            }

            /// <summary>
            /// RelDirection has two mapped members, Forward and Reverse, matched by name in that
            /// order. Example: Interface Reverse fails the Forward test and returns Service
            /// Reverse.
            /// </summary>
            public static RaltaDor.IceNet.Domain.Development.Service.RelDirection ToCore_RelDirection(RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.RelDirection input)
            {
                if (input == RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.RelDirection.Forward)
                {
                    return RaltaDor.IceNet.Domain.Development.Service.RelDirection.Forward;
                }
                if (input == RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.RelDirection.Reverse)
                {
                    return RaltaDor.IceNet.Domain.Development.Service.RelDirection.Reverse;
                }
                // Any value other than Forward or Reverse, such as a cast integer, throws
                // ArgumentException naming "input".
                throw new System.ArgumentException("Unexpected value!", "input");
            }

            /// <summary>
            /// Reverse of ToCore_RelDirection, with the same two members and the same exception for
            /// anything else.
            /// </summary>
            public static RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.RelDirection ToInterface_RelDirection(RaltaDor.IceNet.Domain.Development.Service.RelDirection input)
            {
                if (input == RaltaDor.IceNet.Domain.Development.Service.RelDirection.Forward)
                {
                    return RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.RelDirection.Forward;
                }
                if (input == RaltaDor.IceNet.Domain.Development.Service.RelDirection.Reverse)
                {
                    return RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.RelDirection.Reverse;
                }
                throw new System.ArgumentException("Unexpected value!", "input");
            }

            /// <summary>
            /// RelTypeDetails pairs one RelTypeInfo with an array of attribute definitions. The
            /// single RelTypeInfo goes through ToCore_RelTypeInfo and must be non-null, while a
            /// null RelAttrDefsInfo becomes an empty array.
            /// </summary>
            public static RaltaDor.IceNet.Domain.Development.Service.RelTypeDetails ToCore_RelTypeDetails(RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.RelTypeDetails input)
            {
                return new RaltaDor.IceNet.Domain.Development.Service.RelTypeDetails
                {
                    RelTypeInfo = ToCore_RelTypeInfo(input.RelTypeInfo),
                    RelAttrDefsInfo = ToCore_Array_RelAttrDefInfo(input.RelAttrDefsInfo),
                };
            }

            /// <summary>
            /// Mirror of ToCore_RelTypeDetails. It converts RelTypeInfo through
            /// ToInterface_RelTypeInfo and the definitions through
            /// ToInterface_Array_RelAttrDefInfo.
            /// </summary>
            public static RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.RelTypeDetails ToInterface_RelTypeDetails(RaltaDor.IceNet.Domain.Development.Service.RelTypeDetails input)
            {
                return new RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.RelTypeDetails
                {
                    RelTypeInfo = ToInterface_RelTypeInfo(input.RelTypeInfo),
                    RelAttrDefsInfo = ToInterface_Array_RelAttrDefInfo(input.RelAttrDefsInfo),
                };
            }

            /// <summary>
            /// Array form of ToCore_RelTypeDetails. Each element converts its own RelTypeInfo and
            /// attribute array, so the work grows with both the outer length and each element's
            /// definition count.
            /// </summary>
            public static RaltaDor.IceNet.Domain.Development.Service.RelTypeDetails[] ToCore_Array_RelTypeDetails(RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.RelTypeDetails[] input)
            {
                if (input == null)
                {
                    return new RaltaDor.IceNet.Domain.Development.Service.RelTypeDetails[0];
                }

                List<RaltaDor.IceNet.Domain.Development.Service.RelTypeDetails> list = new System.Collections.Generic.List<RaltaDor.IceNet.Domain.Development.Service.RelTypeDetails>();
                for (int i = 0; i < input.Length; i++)
                {
                    var item = input[i];
                    list.Add(ToCore_RelTypeDetails(item));
                }

                return list.ToArray();
            }

            /// <summary>
            /// Reverse array converter for RelTypeDetails. Null becomes an empty Interface array,
            /// and elements keep their order.
            /// </summary>
            public static RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.RelTypeDetails[] ToInterface_Array_RelTypeDetails(RaltaDor.IceNet.Domain.Development.Service.RelTypeDetails[] input)
            {
                if (input == null)
                {
                    return new RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.RelTypeDetails[0];
                }

                List<RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.RelTypeDetails> list = new System.Collections.Generic.List<RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.RelTypeDetails>();
                for (int i = 0; i < input.Length; i++)
                {
                    var item = input[i];
                    list.Add(ToInterface_RelTypeDetails(item));
                }

                return list.ToArray();
            }

            /// <summary>
            /// Converts a relationship type. Seven strings go through ToCore_String, and the
            /// From/To pairs of cardinality, ordered flag and object type array go through
            /// ToCore_Cardinality, ToCore_Boolean and ToCore_Array_ObjTypeInfo. Each member of a
            /// pair uses the same helper, so CardinalityFrom and CardinalityTo are converted
            /// identically.
            /// </summary>
            public static RaltaDor.IceNet.Domain.Development.Service.RelTypeInfo ToCore_RelTypeInfo(RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.RelTypeInfo input)
            {
                return new RaltaDor.IceNet.Domain.Development.Service.RelTypeInfo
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
                    ObjTypesTo = ToCore_Array_ObjTypeInfo(input.ObjTypesTo),
                };
            }
        }
    }
}
