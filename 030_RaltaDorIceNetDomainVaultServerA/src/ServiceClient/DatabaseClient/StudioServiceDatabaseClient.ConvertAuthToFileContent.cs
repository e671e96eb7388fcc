/*
 * Translates data between the admin tool's service-client interface types and the development
 * service types, in both directions, plus one one-way enum mapping from the core model into the
 * interface. Enum converters compare the input against each named member in turn and throw
 * ArgumentException for any value that matches none, so both enums of a pair have to list the same
 * members. Record converters build a new target object and send every property through a per-type
 * helper such as ToCore_String or ToCore_Int64, so the rule for each scalar type is set in one
 * place. Array and dictionary converters turn a null collection into an empty one and convert each
 * element with the matching record or scalar helper. Each method reads only its argument and keeps
 * no state, so the methods can be called in any order.
 */
using System;
using System.Collections.Generic;

using RaltaDor.IceNet.Domain.Development.Service;
using RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface;


namespace RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.DatabaseClient
{
    public partial class StudioServiceDatabaseClient : IStudioServiceImpl
    {
        internal static partial class Convert
        {
            /// <summary>
            /// Maps the core model's attribute value type onto the interface enum member with the
            /// same name. Only the six members tested below are accepted; a value cast from an
            /// undefined number, for example (AttrValueType)99, matches no branch and reaches the
            /// throw at the end.
            /// </summary>
            public static RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.AttrValueType ToInterface_AttrValueType(RaltaDor.IceNet.Core.Model.AttrValueType input)
            {
                // Members are compared with ==, so branch order matters only if two members share
                // one underlying number, in which case the first matching branch wins.
                if (input == RaltaDor.IceNet.Core.Model.AttrValueType.String)
                {
                    return RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.AttrValueType.String;
                }
                else if (input == RaltaDor.IceNet.Core.Model.AttrValueType.Enum)
                {
                    return RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.AttrValueType.Enum;
                }
                else if (input == RaltaDor.IceNet.Core.Model.AttrValueType.Bool)
                {
                    return RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.AttrValueType.Bool;
                }
                else if (input == RaltaDor.IceNet.Core.Model.AttrValueType.Integer)
                {
                    return RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.AttrValueType.Integer;
                }
                else if (input == RaltaDor.IceNet.Core.Model.AttrValueType.Real)
                {
                    return RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.AttrValueType.Real;
                }
                else if (input == RaltaDor.IceNet.Core.Model.AttrValueType.DateTime)
                {
                    return RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.AttrValueType.DateTime;
                }
                else
                {
                    // ParamName is always "input" and the message does not include the rejected
                    // value, so a caller that logs the exception cannot tell which enum value
                    // caused it.
                    throw new ArgumentException("Unexpected value!", "input");
                }
            }

            /// <summary>
            /// Copies the four properties of an interface assignment into a new service-side
            /// object. A null input is dereferenced on the first property read and throws
            /// NullReferenceException; the FileContent converters further down return null instead.
            /// </summary>
            public static RaltaDor.IceNet.Domain.Development.Service.AuthAssignmentInfo ToCore_AuthAssignmentInfo(RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.AuthAssignmentInfo input)
            {
                // Each property goes through the helper for its type, so a change to how strings,
                // party types or Int32 values cross the boundary belongs in ToCore_String,
                // ToCore_PartyType or ToCore_Int32 rather than here.
                return new RaltaDor.IceNet.Domain.Development.Service.AuthAssignmentInfo
                {
                    PartyId = ToCore_String(input.PartyId),
                    PartyName = ToCore_String(input.PartyName),
                    PartyType = ToCore_PartyType(input.PartyType),
                    Authorization = ToCore_Int32(input.Authorization),
                };
            }

            /// <summary>
            /// Reverse of ToCore_AuthAssignmentInfo over the same four properties, using the
            /// ToInterface helpers. A null input throws NullReferenceException in the same way.
            /// </summary>
            public static RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.AuthAssignmentInfo ToInterface_AuthAssignmentInfo(RaltaDor.IceNet.Domain.Development.Service.AuthAssignmentInfo input)
            {
                return new RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.AuthAssignmentInfo
                {
                    PartyId = ToInterface_String(input.PartyId),
                    PartyName = ToInterface_String(input.PartyName),
                    PartyType = ToInterface_PartyType(input.PartyType),
                    Authorization = ToInterface_Int32(input.Authorization),
                };
            }

            /// <summary>
            /// Never returns null. A null input gives a zero-length array, and any other input
            /// gives an array of the same length whose element i is the conversion of input[i]. For
            /// example, three assignments in give three out, in the same order.
            /// </summary>
            public static RaltaDor.IceNet.Domain.Development.Service.AuthAssignmentInfo[] ToCore_Array_AuthAssignmentInfo(RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.AuthAssignmentInfo[] input)
            {
                if (input == null)
                {
                    // Each call creates a new empty array, so the caller may keep or modify the
                    // result without affecting any later call.
                    return new RaltaDor.IceNet.Domain.Development.Service.AuthAssignmentInfo[0];
                }
                else
                {
                    // A null element in input reaches ToCore_AuthAssignmentInfo and throws there,
                    // which abandons the whole array: no partial result is returned.
                    List<RaltaDor.IceNet.Domain.Development.Service.AuthAssignmentInfo> result = new List<RaltaDor.IceNet.Domain.Development.Service.AuthAssignmentInfo>();
                    for (int i = 0; i < input.Length; i++)
                        result.Add(ToCore_AuthAssignmentInfo(input[i]));
                    // ToArray copies the list into an array whose length equals the number of
                    // elements added, which is input.Length because every element adds exactly one
                    // entry.
                    return result.ToArray();
                }
            }

            /// <summary>
            /// Same contract as ToCore_Array_AuthAssignmentInfo in the other direction: null
            /// becomes a zero-length interface array, and otherwise the elements are converted one
            /// to one in their original order.
            /// </summary>
            public static RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.AuthAssignmentInfo[] ToInterface_Array_AuthAssignmentInfo(RaltaDor.IceNet.Domain.Development.Service.AuthAssignmentInfo[] input)
            {
                if (input == null)
                {
                    // An empty array rather than null, so code that iterates the result needs no
                    // null check.
                    return new RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.AuthAssignmentInfo[0];
                }
                else
                {
                    List<RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.AuthAssignmentInfo> result = new List<RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.AuthAssignmentInfo>();
                    for (int i = 0; i < input.Length; i++)
                        result.Add(ToInterface_AuthAssignmentInfo(input[i]));
                    // A null element makes ToInterface_AuthAssignmentInfo throw, so the result
                    // either contains every element or is not produced at all.
                    return result.ToArray();
                }
            }

            /// <summary>
            /// Carries the two properties, name and authorization level, across via the string and
            /// Int32 helpers. A null input throws NullReferenceException when Name is read.
            /// </summary>
            public static RaltaDor.IceNet.Domain.Development.Service.AuthLevelInfo ToCore_AuthLevelInfo(RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.AuthLevelInfo input)
            {
                return new RaltaDor.IceNet.Domain.Development.Service.AuthLevelInfo
                {
                    Name = ToCore_String(input.Name),
                    Authorization = ToCore_Int32(input.Authorization),
                };
            }

            /// <summary>
            /// Reverse of ToCore_AuthLevelInfo over the same two properties. The level value is
            /// passed through ToInterface_Int32 unchanged in kind, so its range on both sides is
            /// that of Int32.
            /// </summary>
            public static RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.AuthLevelInfo ToInterface_AuthLevelInfo(RaltaDor.IceNet.Domain.Development.Service.AuthLevelInfo input)
            {
                return new RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.AuthLevelInfo
                {
                    Name = ToInterface_String(input.Name),
                    Authorization = ToInterface_Int32(input.Authorization),
                };
            }

            /// <summary>
            /// A null array gives a zero-length array. A non-null array gives one converted level
            /// per element, in order; an empty array also gives zero length because the loop body
            /// never runs.
            /// </summary>
            public static RaltaDor.IceNet.Domain.Development.Service.AuthLevelInfo[] ToCore_Array_AuthLevelInfo(RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.AuthLevelInfo[] input)
            {
                if (input == null)
                {
                    // A new zero-length array is returned, never a shared instance.
                    return new RaltaDor.IceNet.Domain.Development.Service.AuthLevelInfo[0];
                }
                else
                {
                    List<RaltaDor.IceNet.Domain.Development.Service.AuthLevelInfo> result = new List<RaltaDor.IceNet.Domain.Development.Service.AuthLevelInfo>();
                    for (int i = 0; i < input.Length; i++)
                        result.Add(ToCore_AuthLevelInfo(input[i]));
                    // The result is a new array, so changing it does not affect the input array or
                    // its elements.
                    return result.ToArray();
                }
            }

            /// <summary>
            /// Interface-side counterpart of ToCore_Array_AuthLevelInfo, with the same null and
            /// ordering rules.
            /// </summary>
            public static RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.AuthLevelInfo[] ToInterface_Array_AuthLevelInfo(RaltaDor.IceNet.Domain.Development.Service.AuthLevelInfo[] input)
            {
                if (input == null)
                {
                    // A null service array is reported to the interface as an empty list of
                    // levels, so the caller cannot tell it apart from an empty one.
                    return new RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.AuthLevelInfo[0];
                }
                else
                {
                    List<RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.AuthLevelInfo> result = new List<RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.AuthLevelInfo>();
                    for (int i = 0; i < input.Length; i++)
                        result.Add(ToInterface_AuthLevelInfo(input[i]));
                    // One interface level per service level; for example, two levels in give a
                    // two-element array out.
                    return result.ToArray();
                }
            }

            public static RaltaDor.IceNet.Domain.Development.Service.AuthorizedItemType ToCore_AuthorizedItemType(RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.AuthorizedItemType input)
            {
                // Maps the six interface item kinds to the service enum member by member: Object,
                // Folder, Package, Party, Policy and Profile. Any other value, such as a numeric
                // cast or a combination of members, throws below.
                if (input == RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.AuthorizedItemType.Object)
                {
                    return RaltaDor.IceNet.Domain.Development.Service.AuthorizedItemType.Object;
                }
                else if (input == RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.AuthorizedItemType.Folder)
                {
                    return RaltaDor.IceNet.Domain.Development.Service.AuthorizedItemType.Folder;
                }
                else if (input == RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.AuthorizedItemType.Package)
                {
                    return RaltaDor.IceNet.Domain.Development.Service.AuthorizedItemType.Package;
                }
                else if (input == RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.AuthorizedItemType.Party)
                {
                    return RaltaDor.IceNet.Domain.Development.Service.AuthorizedItemType.Party;
                }
                else if (input == RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.AuthorizedItemType.Policy)
                {
                    return RaltaDor.IceNet.Domain.Development.Service.AuthorizedItemType.Policy;
                }
                else if (input == RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.AuthorizedItemType.Profile)
                {
                    return RaltaDor.IceNet.Domain.Development.Service.AuthorizedItemType.Profile;
                }
                else
                {
                    // The conversion does not fall back to a default item type; a caller that
                    // passes an unlisted value gets ArgumentException instead.
                    throw new ArgumentException("Unexpected value!", "input");
                }
            }

            public static RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.AuthorizedItemType ToInterface_AuthorizedItemType(RaltaDor.IceNet.Domain.Development.Service.AuthorizedItemType input)
            {
                // Reverse of ToCore_AuthorizedItemType with the same six members. Adding a member
                // to either enum needs a branch in both methods, or a value that converts one way
                // will throw on the way back.
                if (input == RaltaDor.IceNet.Domain.Development.Service.AuthorizedItemType.Object)
                {
                    return RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.AuthorizedItemType.Object;
                }
                else if (input == RaltaDor.IceNet.Domain.Development.Service.AuthorizedItemType.Folder)
                {
                    return RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.AuthorizedItemType.Folder;
                }
                else if (input == RaltaDor.IceNet.Domain.Development.Service.AuthorizedItemType.Package)
                {
                    return RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.AuthorizedItemType.Package;
                }
                else if (input == RaltaDor.IceNet.Domain.Development.Service.AuthorizedItemType.Party)
                {
                    return RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.AuthorizedItemType.Party;
                }
                else if (input == RaltaDor.IceNet.Domain.Development.Service.AuthorizedItemType.Policy)
                {
                    return RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.AuthorizedItemType.Policy;
                }
                else if (input == RaltaDor.IceNet.Domain.Development.Service.AuthorizedItemType.Profile)
                {
                    return RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.AuthorizedItemType.Profile;
                }
                else
                {
                    // Reached when the service side holds a value outside the six listed members,
                    // for instance one read as a raw number.
                    throw new ArgumentException("Unexpected value!", "input");
                }
            }

            /// <summary>
            /// bool and Boolean are the same type, so the value passes through unchanged. The
            /// record converters still call it, which gives every property type its own conversion
            /// point.
            /// </summary>
            public static bool ToInterface_Boolean(Boolean input)
            {
                return input;
            }

            /// <summary>
            /// Identity in the core direction, like ToInterface_Boolean. The filter flags in
            /// FileContentFilterInfo travel through it.
            /// </summary>
            public static Boolean ToCore_Boolean(bool input)
            {
                return input;
            }

            /// <summary>
            /// Byte passes through unchanged; both directions use the same type.
            /// </summary>
            public static Byte ToInterface_Byte(Byte input)
            {
                return input;
            }

            public static Byte ToCore_Byte(Byte input)
            {
                return input;
            }

            /// <summary>
            /// Unlike the record array converters, a non-null array is returned as the same
            /// instance and is not copied, so the caller and the converted object share it and a
            /// write to one shows in the other. Only a null input produces a new zero-length array.
            /// </summary>
            public static Byte[] ToCore_Array_Byte(Byte[] input)
            {
                if (input == null)
                    return new Byte[0];
                else
                    return input;
            }

            /// <summary>
            /// Same rule as ToCore_Array_Byte: null becomes a new empty array, and any other array
            /// is returned as the same instance.
            /// </summary>
            public static Byte[] ToInterface_Array_Byte(Byte[] input)
            {
                if (input == null)
                    return new Byte[0];
                else
                    return input;
            }

            /// <summary>
            /// Aggregation on the interface side maps to Aggregation in the core model.
            /// ToInterface_Cardinality maps it back the same way, so the pair round-trips, but a
            /// new member needs both methods kept in step.
            /// </summary>
            public static RaltaDor.IceNet.Domain.Development.Service.Cardinality ToCore_Cardinality(RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.Cardinality input)
            {
                if (input == RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.Cardinality.Aggregation)
                {
                    return RaltaDor.IceNet.Domain.Development.Service.Cardinality.Aggregation;
                }
                else if (input == RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.Cardinality.C1)
                {
                    return RaltaDor.IceNet.Domain.Development.Service.Cardinality.C1;
                }
                else if (input == RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.Cardinality.C0_1)
                {
                    return RaltaDor.IceNet.Domain.Development.Service.Cardinality.C0_1;
                }
                else if (input == RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.Cardinality.C0_n)
                {
                    return RaltaDor.IceNet.Domain.Development.Service.Cardinality.C0_n;
                }
                else if (input == RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.Cardinality.C1_n)
                {
                    return RaltaDor.IceNet.Domain.Development.Service.Cardinality.C1_n;
                }
                else
                {
                    // Reached by any value outside the five listed cardinalities; no default
                    // cardinality is used as a fallback.
                    throw new ArgumentException("Unexpected value!", "input");
                }
            }

            public static RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.Cardinality ToInterface_Cardinality(RaltaDor.IceNet.Domain.Development.Service.Cardinality input)
            {
                // Inverse of ToCore_Cardinality: Aggregation in the core model becomes Aggregation
                // on the interface side. Any other name pairing would break round trips.
                if (input == RaltaDor.IceNet.Domain.Development.Service.Cardinality.Aggregation)
                {
                    return RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.Cardinality.Aggregation;
                }
                else if (input == RaltaDor.IceNet.Domain.Development.Service.Cardinality.C1)
                {
                    return RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.Cardinality.C1;
                }
                else if (input == RaltaDor.IceNet.Domain.Development.Service.Cardinality.C0_1)
                {
                    return RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.Cardinality.C0_1;
                }
                else if (input == RaltaDor.IceNet.Domain.Development.Service.Cardinality.C0_n)
                {
                    return RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.Cardinality.C0_n;
                }
                else if (input == RaltaDor.IceNet.Domain.Development.Service.Cardinality.C1_n)
                {
                    return RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.Cardinality.C1_n;
                }
                else
                {
                    // An unlisted core value, for example one cast from an out-of-range number,
                    // throws here rather than producing some interface member.
                    throw new ArgumentException("Unexpected value!", "input");
                }
            }

            /// <summary>
            /// Copies eleven properties. Version and Size go through the Int64 helper, while the
            /// created and changed timestamps stay strings rather than DateTime, so no date parsing
            /// or time zone handling happens here. A null input throws NullReferenceException on
            /// the first property read.
            /// </summary>
            public static RaltaDor.IceNet.Domain.Development.Service.ContentVersionInfo ToCore_ContentVersionInfo(RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.ContentVersionInfo input)
            {
                return new RaltaDor.IceNet.Domain.Development.Service.ContentVersionInfo
                {
                    Version = ToCore_Int64(input.Version),
                    Description = ToCore_String(input.Description),
                    FileName = ToCore_String(input.FileName),
                    VaultName = ToCore_String(input.VaultName),
                    CreatedBy = ToCore_String(input.CreatedBy),
                    CreatedOn = ToCore_String(input.CreatedOn),
                    ChangedBy = ToCore_String(input.ChangedBy),
                    ChangedOn = ToCore_String(input.ChangedOn),
                    Uuid = ToCore_String(input.Uuid),
                    Size = ToCore_Int64(input.Size),
                    Hash = ToCore_String(input.Hash),
                };
            }

            /// <summary>
            /// Reverse of ToCore_ContentVersionInfo over the same eleven properties. The timestamps
            /// again remain strings and the hash is passed as text.
            /// </summary>
            public static RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.ContentVersionInfo ToInterface_ContentVersionInfo(RaltaDor.IceNet.Domain.Development.Service.ContentVersionInfo input)
            {
                return new RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.ContentVersionInfo
                {
                    Version = ToInterface_Int64(input.Version),
                    Description = ToInterface_String(input.Description),
                    FileName = ToInterface_String(input.FileName),
                    VaultName = ToInterface_String(input.VaultName),
                    CreatedBy = ToInterface_String(input.CreatedBy),
                    CreatedOn = ToInterface_String(input.CreatedOn),
                    ChangedBy = ToInterface_String(input.ChangedBy),
                    ChangedOn = ToInterface_String(input.ChangedOn),
                    Uuid = ToInterface_String(input.Uuid),
                    Size = ToInterface_Int64(input.Size),
                    Hash = ToInterface_String(input.Hash),
                };
            }

            /// <summary>
            /// Null gives a zero-length array. Otherwise each version info is converted in place
            /// order, so an input of versions in some order comes back in that same order.
            /// </summary>
            public static RaltaDor.IceNet.Domain.Development.Service.ContentVersionInfo[] ToCore_Array_ContentVersionInfo(RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.ContentVersionInfo[] input)
            {
                if (input == null)
                {
                    return new RaltaDor.IceNet.Domain.Development.Service.ContentVersionInfo[0];
                }
                else
                {
                    // A null element throws inside ToCore_ContentVersionInfo and stops the whole
                    // conversion.
                    List<RaltaDor.IceNet.Domain.Development.Service.ContentVersionInfo> result = new List<RaltaDor.IceNet.Domain.Development.Service.ContentVersionInfo>();
                    for (int i = 0; i < input.Length; i++)
                        result.Add(ToCore_ContentVersionInfo(input[i]));
                    return result.ToArray();
                }
            }

            /// <summary>
            /// Interface-side counterpart of ToCore_Array_ContentVersionInfo, with the same
            /// null-to-empty rule and the same one-to-one ordering.
            /// </summary>
            public static RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.ContentVersionInfo[] ToInterface_Array_ContentVersionInfo(RaltaDor.IceNet.Domain.Development.Service.ContentVersionInfo[] input)
            {
                if (input == null)
                {
                    return new RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.ContentVersionInfo[0];
                }
                else
                {
                    List<RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.ContentVersionInfo> result = new List<RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.ContentVersionInfo>();
                    for (int i = 0; i < input.Length; i++)
                        result.Add(ToInterface_ContentVersionInfo(input[i]));
                    return result.ToArray();
                }
            }

            /// <summary>
            /// DateTime is a struct, so the returned value has the same ticks and Kind as the
            /// input. No conversion to UTC or local time takes place.
            /// </summary>
            public static DateTime ToInterface_DateTime(DateTime input)
            {
                return input;
            }

            /// <summary>
            /// Identity in the core direction. The OlderThan and NewerThan filter bounds pass
            /// through it unchanged, including their Kind.
            /// </summary>
            public static DateTime ToCore_DateTime(DateTime input)
            {
                return input;
            }

            /// <summary>
            /// Builds a new dictionary instead of returning input, so later changes to the result
            /// do not touch the caller's dictionary. A null input gives an empty dictionary.
            /// </summary>
            public static Dictionary<String, String> ToCore_Dictionary_String_String(Dictionary<String, String> input)
            {
                if (input == null)
                {
                    return new Dictionary<String, String>();
                }
                else
                {
                    // The new dictionary uses the default case-sensitive string comparer, so a
                    // case-insensitive comparer on the input is not carried over. Keys that differ
                    // only in case become distinct entries.
                    Dictionary<String, String> result = new Dictionary<string, string>();
                    foreach (var item in input)
                    {
                        // Add throws ArgumentException if two keys convert to the same string and
                        // ArgumentNullException if a key converts to null. A null value is
                        // accepted.
                        result.Add(ToCore_String(item.Key), ToCore_String(item.Value));
                    }
                    return result;
                }
            }

            /// <summary>
            /// Same copying rules as ToCore_Dictionary_String_String, using ToInterface_String for
            /// both keys and values. A null input gives an empty dictionary rather than null.
            /// </summary>
            public static Dictionary<String, String> ToInterface_Dictionary_String_String(Dictionary<String, String> input)
            {
                if (input == null)
                {
                    return new Dictionary<String, String>();
                }
                else
                {
                    // The default comparer applies here too. For example, input keys "A" and "a"
                    // stay two separate entries.
                    Dictionary<String, String> result = new Dictionary<string, string>();
                    foreach (var item in input)
                    {
                        result.Add(ToInterface_String(item.Key), ToInterface_String(item.Value));
                    }
                    return result;
                }
            }

            /// <summary>
            /// Two-member enum: From and To map to the members of the same name, and anything else
            /// throws.
            /// </summary>
            public static RaltaDor.IceNet.Domain.Development.Service.Direction ToCore_Direction(RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.Direction input)
            {
                if (input == RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.Direction.From)
                {
                    return RaltaDor.IceNet.Domain.Development.Service.Direction.From;
                }
                else if (input == RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.Direction.To)
                {
                    return RaltaDor.IceNet.Domain.Development.Service.Direction.To;
                }
                else
                {
                    // A value that is neither From nor To, such as (Direction)2, ends here.
                    throw new ArgumentException("Unexpected value!", "input");
                }
            }

            /// <summary>
            /// Reverse of ToCore_Direction. Both methods list the same two members, so a From or To
            /// value survives a round trip.
            /// </summary>
            public static RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.Direction ToInterface_Direction(RaltaDor.IceNet.Domain.Development.Service.Direction input)
            {
                if (input == RaltaDor.IceNet.Domain.Development.Service.Direction.From)
                {
                    return RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.Direction.From;
                }
                else if (input == RaltaDor.IceNet.Domain.Development.Service.Direction.To)
                {
                    return RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.Direction.To;
                }
                else
                {
                    throw new ArgumentException("Unexpected value!", "input");
                }
            }

            /// <summary>
            /// Maps the six documentable item kinds (Package, AttrType, ObjType, RelType,
            /// ObjAttrDef, RelAttrDef) by name. Any other value throws ArgumentException.
            /// </summary>
            public static RaltaDor.IceNet.Domain.Development.Service.DocumentableItemType ToCore_DocumentableItemType(RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.DocumentableItemType input)
            {
                if (input == RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.DocumentableItemType.Package)
                {
                    return RaltaDor.IceNet.Domain.Development.Service.DocumentableItemType.Package;
                }
                else if (input == RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.DocumentableItemType.AttrType)
                {
                    return RaltaDor.IceNet.Domain.Development.Service.DocumentableItemType.AttrType;
                }
                else if (input == RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.DocumentableItemType.ObjType)
                {
                    return RaltaDor.IceNet.Domain.Development.Service.DocumentableItemType.ObjType;
                }
                else if (input == RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.DocumentableItemType.RelType)
                {
                    return RaltaDor.IceNet.Domain.Development.Service.DocumentableItemType.RelType;
                }
                else if (input == RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.DocumentableItemType.ObjAttrDef)
                {
                    return RaltaDor.IceNet.Domain.Development.Service.DocumentableItemType.ObjAttrDef;
                }
                else if (input == RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.DocumentableItemType.RelAttrDef)
                {
                    return RaltaDor.IceNet.Domain.Development.Service.DocumentableItemType.RelAttrDef;
                }
                else
                {
                    throw new ArgumentException("Unexpected value!", "input");
                }
            }

            /// <summary>
            /// Reverse of ToCore_DocumentableItemType over the same six members. A new member on
            /// either side needs a branch in both methods.
            /// </summary>
            public static RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.DocumentableItemType ToInterface_DocumentableItemType(RaltaDor.IceNet.Domain.Development.Service.DocumentableItemType input)
            {
                if (input == RaltaDor.IceNet.Domain.Development.Service.DocumentableItemType.Package)
                {
                    return RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.DocumentableItemType.Package;
                }
                else if (input == RaltaDor.IceNet.Domain.Development.Service.DocumentableItemType.AttrType)
                {
                    return RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.DocumentableItemType.AttrType;
                }
                else if (input == RaltaDor.IceNet.Domain.Development.Service.DocumentableItemType.ObjType)
                {
                    return RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.DocumentableItemType.ObjType;
                }
                else if (input == RaltaDor.IceNet.Domain.Development.Service.DocumentableItemType.RelType)
                {
                    return RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.DocumentableItemType.RelType;
                }
                else if (input == RaltaDor.IceNet.Domain.Development.Service.DocumentableItemType.ObjAttrDef)
                {
                    return RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.DocumentableItemType.ObjAttrDef;
                }
                else if (input == RaltaDor.IceNet.Domain.Development.Service.DocumentableItemType.RelAttrDef)
                {
                    return RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.DocumentableItemType.RelAttrDef;
                }
                else
                {
                    throw new ArgumentException("Unexpected value!", "input");
                }
            }

            /// <summary>
            /// Copies five string properties: the item's own Id and Name, its Description, and the
            /// id and name of its folder. A null input throws NullReferenceException.
            /// </summary>
            public static RaltaDor.IceNet.Domain.Development.Service.DocumentationInfo ToCore_DocumentationInfo(RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.DocumentationInfo input)
            {
                return new RaltaDor.IceNet.Domain.Development.Service.DocumentationInfo
                {
                    Id = ToCore_String(input.Id),
                    Name = ToCore_String(input.Name),
                    Description = ToCore_String(input.Description),
                    FolderId = ToCore_String(input.FolderId),
                    FolderName = ToCore_String(input.FolderName),
                };
            }

            /// <summary>
            /// Reverse of ToCore_DocumentationInfo. Every property is a string, so the whole
            /// conversion depends on ToInterface_String.
            /// </summary>
            public static RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.DocumentationInfo ToInterface_DocumentationInfo(RaltaDor.IceNet.Domain.Development.Service.DocumentationInfo input)
            {
                return new RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.DocumentationInfo
                {
                    Id = ToInterface_String(input.Id),
                    Name = ToInterface_String(input.Name),
                    Description = ToInterface_String(input.Description),
                    FolderId = ToInterface_String(input.FolderId),
                    FolderName = ToInterface_String(input.FolderName),
                };
            }

            /// <summary>
            /// Null gives a zero-length array, and otherwise one converted entry per element, in
            /// order. A null element throws inside ToCore_DocumentationInfo.
            /// </summary>
            public static RaltaDor.IceNet.Domain.Development.Service.DocumentationInfo[] ToCore_Array_DocumentationInfo(RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.DocumentationInfo[] input)
            {
                if (input == null)
                {
                    return new RaltaDor.IceNet.Domain.Development.Service.DocumentationInfo[0];
                }
                else
                {
                    List<RaltaDor.IceNet.Domain.Development.Service.DocumentationInfo> result = new List<RaltaDor.IceNet.Domain.Development.Service.DocumentationInfo>();
                    for (int i = 0; i < input.Length; i++)
                        result.Add(ToCore_DocumentationInfo(input[i]));
                    return result.ToArray();
                }
            }

            /// <summary>
            /// Interface-side counterpart with the same rules: it never returns null and keeps the
            /// input order.
            /// </summary>
            public static RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.DocumentationInfo[] ToInterface_Array_DocumentationInfo(RaltaDor.IceNet.Domain.Development.Service.DocumentationInfo[] input)
            {
                if (input == null)
                {
                    return new RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.DocumentationInfo[0];
                }
                else
                {
                    List<RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.DocumentationInfo> result = new List<RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.DocumentationInfo>();
                    for (int i = 0; i < input.Length; i++)
                        result.Add(ToInterface_DocumentationInfo(input[i]));
                    return result.ToArray();
                }
            }

            /// <summary>
            /// Only Html and XslFo are recognised. Any other format value throws rather than
            /// defaulting to Html.
            /// </summary>
            public static RaltaDor.IceNet.Domain.Development.Service.DocumentionFormat ToCore_DocumentionFormat(RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.DocumentionFormat input)
            {
                if (input == RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.DocumentionFormat.Html)
                {
                    return RaltaDor.IceNet.Domain.Development.Service.DocumentionFormat.Html;
                }
                else if (input == RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.DocumentionFormat.XslFo)
                {
                    return RaltaDor.IceNet.Domain.Development.Service.DocumentionFormat.XslFo;
                }
                else
                {
                    throw new ArgumentException("Unexpected value!", "input");
                }
            }

            /// <summary>
            /// Reverse of ToCore_DocumentionFormat for the same two formats.
            /// </summary>
            public static RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.DocumentionFormat ToInterface_DocumentionFormat(RaltaDor.IceNet.Domain.Development.Service.DocumentionFormat input)
            {
                if (input == RaltaDor.IceNet.Domain.Development.Service.DocumentionFormat.Html)
                {
                    return RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.DocumentionFormat.Html;
                }
                else if (input == RaltaDor.IceNet.Domain.Development.Service.DocumentionFormat.XslFo)
                {
                    return RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.DocumentionFormat.XslFo;
                }
                else
                {
                    throw new ArgumentException("Unexpected value!", "input");
                }
            }

            /// <summary>
            /// A null filter converts to null instead of throwing, unlike the record converters
            /// above, so an absent filter stays absent on the service side.
            /// </summary>
            public static RaltaDor.IceNet.Domain.Development.Service.FileContentFilterInfo ToCore_FileContentFilterInfo(RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.FileContentFilterInfo input)
            {
                if (input == null)
                    return null;
                // Each FilterX flag travels with its value, for example FilterOlderThan with
                // OlderThan. Values are copied even when their flag is false, because the
                // converter does not inspect the flags. FilterUnreferenced has no value of its
                // own, and FilterUuidUuidStartsWith goes with UuidStartsWith.
                return new RaltaDor.IceNet.Domain.Development.Service.FileContentFilterInfo
                {
                    FilterOlderThan = ToCore_Boolean(input.FilterOlderThan),
                    OlderThan = ToCore_DateTime(input.OlderThan),
                    FilterNewerThan = ToCore_Boolean(input.FilterNewerThan),
                    NewerThan = ToCore_DateTime(input.NewerThan),
                    FilterHashEquals = ToCore_Boolean(input.FilterHashEquals),
                    HashEquals = ToCore_String(input.HashEquals),
                    FilterHashStartsWith = ToCore_Boolean(input.FilterHashStartsWith),
                    HashStartsWith = ToCore_String(input.HashStartsWith),
                    FilterUnreferenced = ToCore_Boolean(input.FilterUnreferenced),
                    FilterUuidGreaterThan = ToCore_Boolean(input.FilterUuidGreaterThan),
                    UuidGreaterThan = ToCore_String(input.UuidGreaterThan),
                    FilterUuidUuidStartsWith = ToCore_Boolean(input.FilterUuidUuidStartsWith),
                    UuidStartsWith = ToCore_String(input.UuidStartsWith),
                };
            }

            /// <summary>
            /// Mirror of ToCore_FileContentFilterInfo: null stays null, and the same thirteen
            /// properties are copied flag by flag and value by value.
            /// </summary>
            public static RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.FileContentFilterInfo ToInterface_FileContentFilterInfo(RaltaDor.IceNet.Domain.Development.Service.FileContentFilterInfo input)
            {
                if (input == null)
                    return null;
                return new RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.FileContentFilterInfo
                {
                    FilterOlderThan = ToInterface_Boolean(input.FilterOlderThan),
                    OlderThan = ToInterface_DateTime(input.OlderThan),
                    FilterNewerThan = ToInterface_Boolean(input.FilterNewerThan),
                    NewerThan = ToInterface_DateTime(input.NewerThan),
                    FilterHashEquals = ToInterface_Boolean(input.FilterHashEquals),
                    HashEquals = ToInterface_String(input.HashEquals),
                    FilterHashStartsWith = ToInterface_Boolean(input.FilterHashStartsWith),
                    HashStartsWith = ToInterface_String(input.HashStartsWith),
                    FilterUnreferenced = ToInterface_Boolean(input.FilterUnreferenced),
                    FilterUuidGreaterThan = ToInterface_Boolean(input.FilterUuidGreaterThan),
                    UuidGreaterThan = ToInterface_String(input.UuidGreaterThan),
                    FilterUuidUuidStartsWith = ToInterface_Boolean(input.FilterUuidUuidStartsWith),
                    UuidStartsWith = ToInterface_String(input.UuidStartsWith),
                };
            }

            /// <summary>
            /// Returns null for a null input, so a missing content record converts to a missing
            /// record instead of an exception.
            /// </summary>
            public static RaltaDor.IceNet.Domain.Development.Service.FileContentInfo ToCore_FileContentInfo(RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.FileContentInfo input)
            {
                if (input == null)
                {
                    return null;
                }
                else
                {
                    // Eight properties, the content fields shared with ContentVersionInfo without
                    // Version, Description or FileName. Size goes through the Int64 helper and the
                    // timestamps remain strings.
                    return new RaltaDor.IceNet.Domain.Development.Service.FileContentInfo
                    {
                        Uuid = ToCore_String(input.Uuid),
                        VaultName = ToCore_String(input.VaultName),
                        Size = ToCore_Int64(input.Size),
                        Hash = ToCore_String(input.Hash),
                        CreatedBy = ToCore_String(input.CreatedBy),
                        CreatedOn = ToCore_String(input.CreatedOn),
                        ChangedBy = ToCore_String(input.ChangedBy),
                        ChangedOn = ToCore_String(input.ChangedOn),
                    };
                }
            }

            /// <summary>
            /// Reverse of ToCore_FileContentInfo with the same null-to-null rule and the same eight
            /// properties.
            /// </summary>
            public static RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.FileContentInfo ToInterface_FileContentInfo(RaltaDor.IceNet.Domain.Development.Service.FileContentInfo input)
            {
                if (input == null)
                {
                    return null;
                }
                else
                {
                    return new RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.FileContentInfo
                    {
                        Uuid = ToInterface_String(input.Uuid),
                        VaultName = ToInterface_String(input.VaultName),
                        Size = ToInterface_Int64(input.Size),
                        Hash = ToInterface_String(input.Hash),
                        CreatedBy = ToInterface_String(input.CreatedBy),
                        CreatedOn = ToInterface_String(input.CreatedOn),
                        ChangedBy = ToInterface_String(input.ChangedBy),
                        ChangedOn = ToInterface_String(input.ChangedOn),
                    };
                }
            }

            /// <summary>
            /// A null array gives a zero-length array. Because ToCore_FileContentInfo returns null
            /// for a null element, a null entry in input becomes a null entry at the same index in
            /// the result instead of throwing; for example, [a, null, b] gives [a', null, b'].
            /// </summary>
            public static RaltaDor.IceNet.Domain.Development.Service.FileContentInfo[] ToCore_Array_FileContentInfo(RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.FileContentInfo[] input)
            {
                if (input == null)
                {
                    return new RaltaDor.IceNet.Domain.Development.Service.FileContentInfo[0];
                }
                else
                {
                    List<RaltaDor.IceNet.Domain.Development.Service.FileContentInfo> result = new List<RaltaDor.IceNet.Domain.Development.Service.FileContentInfo>();
                    for (int i = 0; i < input.Length; i++)
                        result.Add(ToCore_FileContentInfo(input[i]));
                    return result.ToArray();
                }
            }
        }
    }
}
