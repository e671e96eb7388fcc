/*
 * Translates values between the Interface contract types and their Domain.Development.Service
 * counterparts, in both directions, for the database client of the studio service; attribute value
 * types cross to Core.Model instead. Enum converters test one member at a time and throw
 * ArgumentException for anything they do not list. Record converters build a new target object and
 * pass every field through the converter for its type, so they lean on the enum and scalar
 * converters. Array converters turn a null array into an empty one and otherwise call the matching
 * single-value converter for each element, in order. Every method is static and holds no state, so
 * call order does not matter.
 */
using System;
using System.Collections.Generic;

namespace RaltaDor.IceNet.Client.Studio.WebProxy.DatabaseClient
{
    public partial class StudioServiceDatabaseClient : Interface.IStudioServiceImpl
    {
        internal static partial class Convert
	    {
            /// <summary>
            /// Matches members by name rather than by numeric value, so the two enums may number
            /// their members differently. For example, Domain RelType always yields Interface
            /// RelType, whatever integers lie behind either member.
            /// </summary>
            public static Interface.AnnotationTargetType ToInterface_AnnotationTargetType(Domain.Development.Service.AnnotationTargetType input)
            {
                if (input == Domain.Development.Service.AnnotationTargetType.Package) return Interface.AnnotationTargetType.Package;
                if (input == Domain.Development.Service.AnnotationTargetType.AttrType) return Interface.AnnotationTargetType.AttrType;
                if (input == Domain.Development.Service.AnnotationTargetType.ObjType) return Interface.AnnotationTargetType.ObjType;
                if (input == Domain.Development.Service.AnnotationTargetType.RelType) return Interface.AnnotationTargetType.RelType;
                if (input == Domain.Development.Service.AnnotationTargetType.ObjAttrDef) return Interface.AnnotationTargetType.ObjAttrDef;
                if (input == Domain.Development.Service.AnnotationTargetType.RelAttrDef) return Interface.AnnotationTargetType.RelAttrDef;

                // Reached for any value that none of the six checks above matches, such as an
                // integer cast to the enum that equals no listed member. A member added to the
                // Domain enum fails here until a line is added for it, and the matching line must
                // also be added in ToCore_AnnotationTargetType so that both directions stay
                // symmetric.
                throw new ArgumentException("Unexpected value!", "input");
            }

            /// <summary>
            /// The result never contains null and is never null itself. For example, null gives a
            /// zero-length array, and {Package, RelType} gives {Package, RelType} in the same
            /// order.
            /// </summary>
            public static Domain.Development.Service.AnnotationTargetType[] ToCore_Array_AnnotationTargetType(Interface.AnnotationTargetType[] input)
            {
                if (input == null)
                {
                    // A new empty array is returned instead of null, so callers can loop over the
                    // result or read its Length without a null check.
                    return new Domain.Development.Service.AnnotationTargetType[0];
                }

                // The list is filled in input order and then copied out by ToArray, which gives a
                // new array of exactly input.Length elements. The input array is only read, never
                // written.
                List<Domain.Development.Service.AnnotationTargetType> result = new List<Domain.Development.Service.AnnotationTargetType>();

                for (int i = 0; i < input.Length; i++)
                {
                    // Each element goes through the single-value converter. One unmapped value
                    // therefore aborts the whole call with that converter's ArgumentException, and
                    // the caller gets no partial array.
                    result.Add(ToCore_AnnotationTargetType(input[i]));
                }

                return result.ToArray();
            }

            /// <summary>
            /// Mirrors ToCore_Array_AnnotationTargetType for the Domain-to-Interface direction and
            /// shares its rules: null becomes an empty array, order and length are kept, and one
            /// bad element fails the whole call.
            /// </summary>
            public static Interface.AnnotationTargetType[] ToInterface_Array_AnnotationTargetType(Domain.Development.Service.AnnotationTargetType[] input)
            {
                if (input == null)
                {
                    return new Interface.AnnotationTargetType[0];
                }

                List<Interface.AnnotationTargetType> result = new List<Interface.AnnotationTargetType>();

                for (int i = 0; i < input.Length; i++)
                {
                    result.Add(ToInterface_AnnotationTargetType(input[i]));
                }

                return result.ToArray();
            }

            /// <summary>
            /// Copies all twelve fields into a new Domain object, each through the converter for
            /// its type. The input must not be null: its properties are read directly, so a null
            /// reference throws NullReferenceException before any object is built. StorageType and
            /// AttrTypeValueType go through enum converters that throw ArgumentException on an
            /// unmapped member, so a bad value in either field fails the whole conversion.
            /// </summary>
            public static Domain.Development.Service.AttrDefInfo ToCore_AttrDefInfo(Interface.AttrDefInfo input)
            {
                return new Domain.Development.Service.AttrDefInfo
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
                    AttrTypeValueType = ToCore_AttrValueType(input.AttrTypeValueType)
                };
            }

            /// <summary>
            /// Reverse of ToCore_AttrDefInfo, covering the same twelve fields. AttrTypeValueType
            /// comes from Core.Model.AttrValueType rather than a Domain.Development.Service enum,
            /// so the source object mixes enums from two namespaces. A field added to one side must
            /// be added to both converters, or it is silently dropped in one direction.
            /// </summary>
            public static Interface.AttrDefInfo ToInterface_AttrDefInfo(Domain.Development.Service.AttrDefInfo input)
            {
                return new Interface.AttrDefInfo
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
                    AttrTypeValueType = ToInterface_AttrValueType(input.AttrTypeValueType)
                };
            }

            /// <summary>
            /// The elements here are objects, not enum values. A null element inside a non-null
            /// array is passed on to ToCore_AttrDefInfo and throws there. Only a null array as a
            /// whole is turned into an empty result.
            /// </summary>
            public static Domain.Development.Service.AttrDefInfo[] ToCore_Array_AttrDefInfo(Interface.AttrDefInfo[] input)
            {
                if (input == null)
                {
                    return new Domain.Development.Service.AttrDefInfo[0];
                }

                List<Domain.Development.Service.AttrDefInfo> result = new List<Domain.Development.Service.AttrDefInfo>();

                for (int i = 0; i < input.Length; i++)
                {
                    result.Add(ToCore_AttrDefInfo(input[i]));
                }

                return result.ToArray();
            }

            /// <summary>
            /// Same element rules as ToCore_Array_AttrDefInfo in the opposite direction: a null
            /// array gives an empty one, and a null element throws when its properties are read.
            /// </summary>
            public static Interface.AttrDefInfo[] ToInterface_Array_AttrDefInfo(Domain.Development.Service.AttrDefInfo[] input)
            {
                if (input == null)
                {
                    return new Interface.AttrDefInfo[0];
                }

                List<Interface.AttrDefInfo> result = new List<Interface.AttrDefInfo>();

                for (int i = 0; i < input.Length; i++)
                {
                    result.Add(ToInterface_AttrDefInfo(input[i]));
                }

                return result.ToArray();
            }

            /// <summary>
            /// Covers all eight members one to one, None included. None is handled like any other
            /// member and does not throw.
            /// </summary>
            public static Domain.Development.Service.AttrQueryType ToCore_AttrQueryType(Interface.AttrQueryType input)
            {
                if (input == Interface.AttrQueryType.None) return Domain.Development.Service.AttrQueryType.None;
                if (input == Interface.AttrQueryType.Equal) return Domain.Development.Service.AttrQueryType.Equal;
                if (input == Interface.AttrQueryType.Like) return Domain.Development.Service.AttrQueryType.Like;
                if (input == Interface.AttrQueryType.Between) return Domain.Development.Service.AttrQueryType.Between;
                if (input == Interface.AttrQueryType.Less) return Domain.Development.Service.AttrQueryType.Less;
                if (input == Interface.AttrQueryType.LessEqual) return Domain.Development.Service.AttrQueryType.LessEqual;
                if (input == Interface.AttrQueryType.Greater) return Domain.Development.Service.AttrQueryType.Greater;
                if (input == Interface.AttrQueryType.GreaterEqual) return Domain.Development.Service.AttrQueryType.GreaterEqual;

                // Any value outside the eight members above ends here, so a new query kind needs a
                // line both here and in ToInterface_AttrQueryType.
                throw new ArgumentException("Unexpected value!", "input");
            }

            /// <summary>
            /// Reverse of ToCore_AttrQueryType. Because each test is an exact equality, the order
            /// of the checks has no effect on the result.
            /// </summary>
            public static Interface.AttrQueryType ToInterface_AttrQueryType(Domain.Development.Service.AttrQueryType input)
            {
                if (input == Domain.Development.Service.AttrQueryType.None) return Interface.AttrQueryType.None;
                if (input == Domain.Development.Service.AttrQueryType.Equal) return Interface.AttrQueryType.Equal;
                if (input == Domain.Development.Service.AttrQueryType.Like) return Interface.AttrQueryType.Like;
                if (input == Domain.Development.Service.AttrQueryType.Between) return Interface.AttrQueryType.Between;
                if (input == Domain.Development.Service.AttrQueryType.Less) return Interface.AttrQueryType.Less;
                if (input == Domain.Development.Service.AttrQueryType.LessEqual) return Interface.AttrQueryType.LessEqual;
                if (input == Domain.Development.Service.AttrQueryType.Greater) return Interface.AttrQueryType.Greater;
                if (input == Domain.Development.Service.AttrQueryType.GreaterEqual) return Interface.AttrQueryType.GreaterEqual;

                throw new ArgumentException("Unexpected value!", "input");
            }

            /// <summary>
            /// Maps three storage kinds one to one. ToCore_AttrDefInfo calls this for every
            /// attribute definition, so an unmapped storage kind fails that whole record.
            /// </summary>
            public static Domain.Development.Service.AttrStorageType ToCore_AttrStorageType(Interface.AttrStorageType input)
            {
                if (input == Interface.AttrStorageType.Standard) return Domain.Development.Service.AttrStorageType.Standard;
                if (input == Interface.AttrStorageType.Bulk) return Domain.Development.Service.AttrStorageType.Bulk;
                if (input == Interface.AttrStorageType.Table) return Domain.Development.Service.AttrStorageType.Table;

                throw new ArgumentException("Unexpected value!", "input");
            }

            /// <summary>
            /// Reverse of ToCore_AttrStorageType. ToInterface_AttrDefInfo depends on it for each
            /// record it converts, including each element converted by
            /// ToInterface_Array_AttrDefInfo.
            /// </summary>
            public static Interface.AttrStorageType ToInterface_AttrStorageType(Domain.Development.Service.AttrStorageType input)
            {
                if (input == Domain.Development.Service.AttrStorageType.Standard) return Interface.AttrStorageType.Standard;
                if (input == Domain.Development.Service.AttrStorageType.Bulk) return Interface.AttrStorageType.Bulk;
                if (input == Domain.Development.Service.AttrStorageType.Table) return Interface.AttrStorageType.Table;

                throw new ArgumentException("Unexpected value!", "input");
            }

            /// <summary>
            /// Copies eight fields into a new Domain object. ValueType crosses to
            /// Core.Model.AttrValueType through ToCore_AttrValueType, and all the other fields use
            /// the string converter. A null input throws as soon as its first property is read.
            /// </summary>
            public static Domain.Development.Service.AttrTypeInfo ToCore_AttrTypeInfo(Interface.AttrTypeInfo input)
            {
                return new Domain.Development.Service.AttrTypeInfo
                {
                    Id = ToCore_String(input.Id),
                    Name = ToCore_String(input.Name),
                    DisplayName = ToCore_String(input.DisplayName),
                    Description = ToCore_String(input.Description),
                    PackageId = ToCore_String(input.PackageId),
                    ValueType = ToCore_AttrValueType(input.ValueType),
                    Uom = ToCore_String(input.Uom),
                    RangeSpec = ToCore_String(input.RangeSpec)
                };
            }

            /// <summary>
            /// Reverse of ToCore_AttrTypeInfo, over the same eight fields. An unmapped Core.Model
            /// value type throws ArgumentException from ToInterface_AttrValueType.
            /// </summary>
            public static Interface.AttrTypeInfo ToInterface_AttrTypeInfo(Domain.Development.Service.AttrTypeInfo input)
            {
                return new Interface.AttrTypeInfo
                {
                    Id = ToInterface_String(input.Id),
                    Name = ToInterface_String(input.Name),
                    DisplayName = ToInterface_String(input.DisplayName),
                    Description = ToInterface_String(input.Description),
                    PackageId = ToInterface_String(input.PackageId),
                    ValueType = ToInterface_AttrValueType(input.ValueType),
                    Uom = ToInterface_String(input.Uom),
                    RangeSpec = ToInterface_String(input.RangeSpec)
                };
            }

            /// <summary>
            /// Null array in, empty array out. Each element is converted by ToCore_AttrTypeInfo, so
            /// a null element throws and no partial result is returned.
            /// </summary>
            public static Domain.Development.Service.AttrTypeInfo[] ToCore_Array_AttrTypeInfo(Interface.AttrTypeInfo[] input)
            {
                if (input == null)
                {
                    return new Domain.Development.Service.AttrTypeInfo[0];
                }

                List<Domain.Development.Service.AttrTypeInfo> result = new List<Domain.Development.Service.AttrTypeInfo>();

                for (int i = 0; i < input.Length; i++)
                {
                    result.Add(ToCore_AttrTypeInfo(input[i]));
                }

                return result.ToArray();
            }

            /// <summary>
            /// Mirror of ToCore_Array_AttrTypeInfo. The output has the same length and order as the
            /// input.
            /// </summary>
            public static Interface.AttrTypeInfo[] ToInterface_Array_AttrTypeInfo(Domain.Development.Service.AttrTypeInfo[] input)
            {
                if (input == null)
                {
                    return new Interface.AttrTypeInfo[0];
                }

                List<Interface.AttrTypeInfo> result = new List<Interface.AttrTypeInfo>();

                for (int i = 0; i < input.Length; i++)
                {
                    result.Add(ToInterface_AttrTypeInfo(input[i]));
                }

                return result.ToArray();
            }

            /// <summary>
            /// IsValueAssigned passes through the identity Boolean converter. Value goes through
            /// the same string converter as the id fields whatever AttrValueType says, so no
            /// converter is chosen here by value type. For example, an Integer-typed value and a
            /// String-typed value take the identical path.
            /// </summary>
            public static Domain.Development.Service.AttrValueInfo ToCore_AttrValueInfo(Interface.AttrValueInfo input)
            {
                return new Domain.Development.Service.AttrValueInfo
                {
                    AttrDefId = ToCore_String(input.AttrDefId),
                    AttrTypeId = ToCore_String(input.AttrTypeId),
                    AttrValueType = ToCore_AttrValueType(input.AttrValueType),
                    IsValueAssigned = ToCore_Boolean(input.IsValueAssigned),
                    Value = ToCore_String(input.Value)
                };
            }

            /// <summary>
            /// Reverse of ToCore_AttrValueInfo. AttrValueType is converted from Core.Model and can
            /// throw ArgumentException, while the other four fields go through scalar converters.
            /// </summary>
            public static Interface.AttrValueInfo ToInterface_AttrValueInfo(Domain.Development.Service.AttrValueInfo input)
            {
                return new Interface.AttrValueInfo
                {
                    AttrDefId = ToInterface_String(input.AttrDefId),
                    AttrTypeId = ToInterface_String(input.AttrTypeId),
                    AttrValueType = ToInterface_AttrValueType(input.AttrValueType),
                    IsValueAssigned = ToInterface_Boolean(input.IsValueAssigned),
                    Value = ToInterface_String(input.Value)
                };
            }

            /// <summary>
            /// Null array gives an empty array. A null element reaches ToCore_AttrValueInfo and
            /// throws there.
            /// </summary>
            public static Domain.Development.Service.AttrValueInfo[] ToCore_Array_AttrValueInfo(Interface.AttrValueInfo[] input)
            {
                if (input == null)
                {
                    return new Domain.Development.Service.AttrValueInfo[0];
                }

                List<Domain.Development.Service.AttrValueInfo> result = new List<Domain.Development.Service.AttrValueInfo>();

                for (int i = 0; i < input.Length; i++)
                {
                    result.Add(ToCore_AttrValueInfo(input[i]));
                }

                return result.ToArray();
            }

            /// <summary>
            /// Mirror of ToCore_Array_AttrValueInfo, keeping input order and length.
            /// </summary>
            public static Interface.AttrValueInfo[] ToInterface_Array_AttrValueInfo(Domain.Development.Service.AttrValueInfo[] input)
            {
                if (input == null)
                {
                    return new Interface.AttrValueInfo[0];
                }

                List<Interface.AttrValueInfo> result = new List<Interface.AttrValueInfo>();

                for (int i = 0; i < input.Length; i++)
                {
                    result.Add(ToInterface_AttrValueInfo(input[i]));
                }

                return result.ToArray();
            }

            /// <summary>
            /// Targets Core.Model rather than Domain.Development.Service. AttrDefInfo, AttrTypeInfo
            /// and AttrValueInfo all route their value-type field through here. A member added to
            /// either enum needs a line both here and in ToInterface_AttrValueType.
            /// </summary>
            public static Core.Model.AttrValueType ToCore_AttrValueType(Interface.AttrValueType input)
            {
                if (input == Interface.AttrValueType.String) return Core.Model.AttrValueType.String;
                if (input == Interface.AttrValueType.Enum) return Core.Model.AttrValueType.Enum;
                if (input == Interface.AttrValueType.Bool) return Core.Model.AttrValueType.Bool;
                if (input == Interface.AttrValueType.Integer) return Core.Model.AttrValueType.Integer;
                if (input == Interface.AttrValueType.Real) return Core.Model.AttrValueType.Real;
                if (input == Interface.AttrValueType.DateTime) return Core.Model.AttrValueType.DateTime;

                // Any value not among the six members above, such as an integer cast that matches
                // none of them, throws here.
                throw new ArgumentException("Unexpected value!", "input");
            }

            /// <summary>
            /// Reverse of ToCore_AttrValueType, with the same six members checked by exact
            /// equality.
            /// </summary>
            public static Interface.AttrValueType ToInterface_AttrValueType(Core.Model.AttrValueType input)
            {
                if (input == Core.Model.AttrValueType.String) return Interface.AttrValueType.String;
                if (input == Core.Model.AttrValueType.Enum) return Interface.AttrValueType.Enum;
                if (input == Core.Model.AttrValueType.Bool) return Interface.AttrValueType.Bool;
                if (input == Core.Model.AttrValueType.Integer) return Interface.AttrValueType.Integer;
                if (input == Core.Model.AttrValueType.Real) return Interface.AttrValueType.Real;
                if (input == Core.Model.AttrValueType.DateTime) return Interface.AttrValueType.DateTime;

                throw new ArgumentException("Unexpected value!", "input");
            }

            /// <summary>
            /// PartyType goes through ToCore_PartyType and Authorization through ToCore_Int32, so
            /// what those two fields hold in the result depends wholly on those converters. The
            /// input must not be null.
            /// </summary>
            public static Domain.Development.Service.AuthAssignmentInfo ToCore_AuthAssignmentInfo(Interface.AuthAssignmentInfo input)
            {
                return new Domain.Development.Service.AuthAssignmentInfo
                {
                    PartyId = ToCore_String(input.PartyId),
                    PartyName = ToCore_String(input.PartyName),
                    PartyType = ToCore_PartyType(input.PartyType),
                    Authorization = ToCore_Int32(input.Authorization)
                };
            }

            /// <summary>
            /// Reverse of ToCore_AuthAssignmentInfo, copying the same four fields into a new
            /// Interface object.
            /// </summary>
            public static Interface.AuthAssignmentInfo ToInterface_AuthAssignmentInfo(Domain.Development.Service.AuthAssignmentInfo input)
            {
                return new Interface.AuthAssignmentInfo
                {
                    PartyId = ToInterface_String(input.PartyId),
                    PartyName = ToInterface_String(input.PartyName),
                    PartyType = ToInterface_PartyType(input.PartyType),
                    Authorization = ToInterface_Int32(input.Authorization)
                };
            }

            /// <summary>
            /// Null array gives an empty array. Each element is converted in order, and a null
            /// element throws.
            /// </summary>
            public static Domain.Development.Service.AuthAssignmentInfo[] ToCore_Array_AuthAssignmentInfo(Interface.AuthAssignmentInfo[] input)
            {
                if (input == null)
                {
                    return new Domain.Development.Service.AuthAssignmentInfo[0];
                }

                List<Domain.Development.Service.AuthAssignmentInfo> result = new List<Domain.Development.Service.AuthAssignmentInfo>();

                for (int i = 0; i < input.Length; i++)
                {
                    result.Add(ToCore_AuthAssignmentInfo(input[i]));
                }

                return result.ToArray();
            }

            /// <summary>
            /// Mirror of ToCore_Array_AuthAssignmentInfo in the Domain-to-Interface direction.
            /// </summary>
            public static Interface.AuthAssignmentInfo[] ToInterface_Array_AuthAssignmentInfo(Domain.Development.Service.AuthAssignmentInfo[] input)
            {
                if (input == null)
                {
                    return new Interface.AuthAssignmentInfo[0];
                }

                List<Interface.AuthAssignmentInfo> result = new List<Interface.AuthAssignmentInfo>();

                for (int i = 0; i < input.Length; i++)
                {
                    result.Add(ToInterface_AuthAssignmentInfo(input[i]));
                }

                return result.ToArray();
            }

            /// <summary>
            /// Builds a new Domain object from the two fields, Name and Authorization. A null input
            /// throws when Name is read.
            /// </summary>
            public static Domain.Development.Service.AuthLevelInfo ToCore_AuthLevelInfo(Interface.AuthLevelInfo input)
            {
                return new Domain.Development.Service.AuthLevelInfo
                {
                    Name = ToCore_String(input.Name),
                    Authorization = ToCore_Int32(input.Authorization)
                };
            }

            /// <summary>
            /// Reverse of ToCore_AuthLevelInfo.
            /// </summary>
            public static Interface.AuthLevelInfo ToInterface_AuthLevelInfo(Domain.Development.Service.AuthLevelInfo input)
            {
                return new Interface.AuthLevelInfo
                {
                    Name = ToInterface_String(input.Name),
                    Authorization = ToInterface_Int32(input.Authorization)
                };
            }

            /// <summary>
            /// Null array gives an empty array. For example, two levels in give two converted
            /// levels out, in the same order.
            /// </summary>
            public static Domain.Development.Service.AuthLevelInfo[] ToCore_Array_AuthLevelInfo(Interface.AuthLevelInfo[] input)
            {
                if (input == null)
                {
                    return new Domain.Development.Service.AuthLevelInfo[0];
                }

                List<Domain.Development.Service.AuthLevelInfo> result = new List<Domain.Development.Service.AuthLevelInfo>();

                for (int i = 0; i < input.Length; i++)
                {
                    result.Add(ToCore_AuthLevelInfo(input[i]));
                }

                return result.ToArray();
            }

            /// <summary>
            /// Mirror of ToCore_Array_AuthLevelInfo.
            /// </summary>
            public static Interface.AuthLevelInfo[] ToInterface_Array_AuthLevelInfo(Domain.Development.Service.AuthLevelInfo[] input)
            {
                if (input == null)
                {
                    return new Interface.AuthLevelInfo[0];
                }

                List<Interface.AuthLevelInfo> result = new List<Interface.AuthLevelInfo>();

                for (int i = 0; i < input.Length; i++)
                {
                    result.Add(ToInterface_AuthLevelInfo(input[i]));
                }

                return result.ToArray();
            }

            /// <summary>
            /// Maps six item kinds one to one. Any other value throws ArgumentException.
            /// </summary>
            public static Domain.Development.Service.AuthorizedItemType ToCore_AuthorizedItemType(Interface.AuthorizedItemType input)
            {
                if (input == Interface.AuthorizedItemType.Object) return Domain.Development.Service.AuthorizedItemType.Object;
                if (input == Interface.AuthorizedItemType.Folder) return Domain.Development.Service.AuthorizedItemType.Folder;
                if (input == Interface.AuthorizedItemType.Package) return Domain.Development.Service.AuthorizedItemType.Package;
                if (input == Interface.AuthorizedItemType.Party) return Domain.Development.Service.AuthorizedItemType.Party;
                if (input == Interface.AuthorizedItemType.Policy) return Domain.Development.Service.AuthorizedItemType.Policy;
                if (input == Interface.AuthorizedItemType.Profile) return Domain.Development.Service.AuthorizedItemType.Profile;

                throw new ArgumentException("Unexpected value!", "input");
            }

            /// <summary>
            /// Reverse of ToCore_AuthorizedItemType. A new kind must be added to both methods so
            /// that it converts in both directions.
            /// </summary>
            public static Interface.AuthorizedItemType ToInterface_AuthorizedItemType(Domain.Development.Service.AuthorizedItemType input)
            {
                if (input == Domain.Development.Service.AuthorizedItemType.Object) return Interface.AuthorizedItemType.Object;
                if (input == Domain.Development.Service.AuthorizedItemType.Folder) return Interface.AuthorizedItemType.Folder;
                if (input == Domain.Development.Service.AuthorizedItemType.Package) return Interface.AuthorizedItemType.Package;
                if (input == Domain.Development.Service.AuthorizedItemType.Party) return Interface.AuthorizedItemType.Party;
                if (input == Domain.Development.Service.AuthorizedItemType.Policy) return Interface.AuthorizedItemType.Policy;
                if (input == Domain.Development.Service.AuthorizedItemType.Profile) return Interface.AuthorizedItemType.Profile;

                throw new ArgumentException("Unexpected value!", "input");
            }

            /// <summary>
            /// Returns its argument unchanged. This lets record converters such as
            /// ToInterface_AttrValueInfo call a converter for every field in the same way.
            /// </summary>
            public static bool ToInterface_Boolean(bool input)
            {
                return input;
            }

            /// <summary>
            /// Identity as well. ToCore_AttrValueInfo passes IsValueAssigned through it.
            /// </summary>
            public static bool ToCore_Boolean(bool input)
            {
                return input;
            }

            /// <summary>
            /// Returns the byte unchanged in either direction, like the Boolean converters.
            /// </summary>
            public static byte ToInterface_Byte(byte input)
            {
                return input;
            }

            public static byte ToCore_Byte(byte input)
            {
                return input;
            }

            /// <summary>
            /// When the input is not null, this returns the caller's own array, not a copy, so
            /// writes through the result are seen through the input and the other way round. Only
            /// null is replaced, by a new empty array. The other array converters always allocate a
            /// new array.
            /// </summary>
            public static byte[] ToCore_Array_Byte(byte[] input)
            {
                if (input == null)
                {
                    return new byte[0];
                }

                return input;
            }

            /// <summary>
            /// Same sharing rule as ToCore_Array_Byte: the array instance passes through as is, and
            /// only null becomes a new zero-length array.
            /// </summary>
            public static byte[] ToInterface_Array_Byte(byte[] input)
            {
                if (input == null)
                {
                    return new byte[0];
                }

                return input;
            }

            /// <summary>
            /// Maps five cardinalities one to one, taking the member names Aggregation, C1, C0_1,
            /// C0_n and C1_n as they stand. Any other value throws ArgumentException.
            /// </summary>
            public static Domain.Development.Service.Cardinality ToCore_Cardinality(Interface.Cardinality input)
            {
                if (input == Interface.Cardinality.Aggregation) return Domain.Development.Service.Cardinality.Aggregation;
                if (input == Interface.Cardinality.C1) return Domain.Development.Service.Cardinality.C1;
                if (input == Interface.Cardinality.C0_1) return Domain.Development.Service.Cardinality.C0_1;
                if (input == Interface.Cardinality.C0_n) return Domain.Development.Service.Cardinality.C0_n;
                if (input == Interface.Cardinality.C1_n) return Domain.Development.Service.Cardinality.C1_n;

                throw new ArgumentException("Unexpected value!", "input");
            }

            /// <summary>
            /// Reverse of ToCore_Cardinality. Since the checks compare members and not numbers, the
            /// two enums may order or number these five differently without changing the result.
            /// </summary>
            public static Interface.Cardinality ToInterface_Cardinality(Domain.Development.Service.Cardinality input)
            {
                if (input == Domain.Development.Service.Cardinality.Aggregation) return Interface.Cardinality.Aggregation;
                if (input == Domain.Development.Service.Cardinality.C1) return Interface.Cardinality.C1;
                if (input == Domain.Development.Service.Cardinality.C0_1) return Interface.Cardinality.C0_1;
                if (input == Domain.Development.Service.Cardinality.C0_n) return Interface.Cardinality.C0_n;
                if (input == Domain.Development.Service.Cardinality.C1_n) return Interface.Cardinality.C1_n;

                throw new ArgumentException("Unexpected value!", "input");
            }
	    }
    }
}
