/*
 * Translates values between the interface-side model types and the Proxy web-service types, with
 * one static method for each direction of each type, grouped by kind. Enum converters map each
 * named member explicitly and throw on anything else, so the two enum sets never need matching
 * numeric values. Class converters build a fresh object field by field, routing every field
 * through the matching scalar converter of this same class, because inside it the name Convert
 * resolves to this nested class, not System.Convert. Array converters loop over an element
 * converter and turn a null array into an empty one. The methods keep no state, so they can be
 * called in any order and nest freely, as the FileContentUsageInfo converters do with the
 * ContentVersionInfo ones.
 */
namespace RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.WebServiceClient
{
    using RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface;

    /// <summary>
    /// Web service client implementation of <see cref="IStudioService" />.
    /// </summary>
    public partial class StudioServiceWebServiceClient : IStudioServiceImpl, IStudioService
    {
        /// <summary>
        /// Conversion methods between interface generic data (<see cref="StudioServiceWebServiceClient" />)
        /// and the web service classes.
        /// </summary>
        internal static partial class Convert
        {
            #region Enums

            /// <summary>
            /// Each of the five interface Cardinality members maps to the Proxy member with the
            /// same name; the match is by name, not by numeric value, so reordering the members of
            /// either enum does not change the result.
            /// </summary>
            public static Proxy.Cardinality ToWS_Cardinality(Cardinality input)
            {
                switch (input)
                {
                    case Cardinality.Aggregation: return Proxy.Cardinality.Aggregation;
                    case Cardinality.C1: return Proxy.Cardinality.C1;
                    case Cardinality.C0_1: return Proxy.Cardinality.C0_1;
                    case Cardinality.C0_n: return Proxy.Cardinality.C0_n;
                    case Cardinality.C1_n: return Proxy.Cardinality.C1_n;
                    // A value outside the five named members, such as an arbitrary integer cast to
                    // Cardinality, lands here and raises ArgumentException naming the parameter
                    // "input" instead of sending an unmapped number to the service.
                    default:
                        throw new System.ArgumentException("Wrong enum value.", nameof(input));
                }
            }

            /// <summary>
            /// Reads a Proxy.Direction received from the service into the interface Direction; only
            /// From and To are accepted.
            /// </summary>
            public static Direction ToInterface_Direction(Proxy.Direction input)
            {
                switch (input)
                {
                    case Proxy.Direction.From: return Direction.From;
                    case Proxy.Direction.To: return Direction.To;
                    // Any value other than From and To, for example an integer cast to the enum,
                    // throws ArgumentException rather than being passed on.
                    default:
                        throw new System.ArgumentException("Wrong enum value.", nameof(input));
                }
            }

            /// <summary>
            /// Reverse of ToInterface_Direction: a From or To value sent through both methods comes
            /// back unchanged.
            /// </summary>
            public static Proxy.Direction ToWS_Direction(Direction input)
            {
                switch (input)
                {
                    case Direction.From: return Proxy.Direction.From;
                    case Direction.To: return Proxy.Direction.To;
                    default:
                        throw new System.ArgumentException("Wrong enum value.", nameof(input));
                }
            }

            /// <summary>
            /// Each of the six Proxy members maps to the interface member of the same name; a
            /// member added to either enum needs a case here and in ToWS_DocumentableItemType,
            /// otherwise it reaches the default branch and throws.
            /// </summary>
            public static DocumentableItemType ToInterface_DocumentableItemType(Proxy.DocumentableItemType input)
            {
                switch (input)
                {
                    case Proxy.DocumentableItemType.Package: return DocumentableItemType.Package;
                    case Proxy.DocumentableItemType.AttrType: return DocumentableItemType.AttrType;
                    case Proxy.DocumentableItemType.ObjType: return DocumentableItemType.ObjType;
                    case Proxy.DocumentableItemType.RelType: return DocumentableItemType.RelType;
                    case Proxy.DocumentableItemType.ObjAttrDef: return DocumentableItemType.ObjAttrDef;
                    case Proxy.DocumentableItemType.RelAttrDef: return DocumentableItemType.RelAttrDef;
                    // Unlisted values fail loudly with ArgumentException, so a caller never
                    // receives an interface value that has no Proxy counterpart.
                    default:
                        throw new System.ArgumentException("Wrong enum value.", nameof(input));
                }
            }

            /// <summary>
            /// Mirrors ToInterface_DocumentableItemType case for case, so converting to Proxy and
            /// back returns the starting member for all six values.
            /// </summary>
            public static Proxy.DocumentableItemType ToWS_DocumentableItemType(DocumentableItemType input)
            {
                switch (input)
                {
                    case DocumentableItemType.Package: return Proxy.DocumentableItemType.Package;
                    case DocumentableItemType.AttrType: return Proxy.DocumentableItemType.AttrType;
                    case DocumentableItemType.ObjType: return Proxy.DocumentableItemType.ObjType;
                    case DocumentableItemType.RelType: return Proxy.DocumentableItemType.RelType;
                    case DocumentableItemType.ObjAttrDef: return Proxy.DocumentableItemType.ObjAttrDef;
                    case DocumentableItemType.RelAttrDef: return Proxy.DocumentableItemType.RelAttrDef;
                    default:
                        throw new System.ArgumentException("Wrong enum value.", nameof(input));
                }
            }

            /// <summary>
            /// Accepts only Html and XslFo from the service; the enum name DocumentionFormat is
            /// used exactly as both sides declare it.
            /// </summary>
            public static DocumentionFormat ToInterface_DocumentionFormat(Proxy.DocumentionFormat input)
            {
                switch (input)
                {
                    case Proxy.DocumentionFormat.Html: return DocumentionFormat.Html;
                    case Proxy.DocumentionFormat.XslFo: return DocumentionFormat.XslFo;
                    default:
                        throw new System.ArgumentException("Wrong enum value.", nameof(input));
                }
            }

            /// <summary>
            /// Reverse of ToInterface_DocumentionFormat; any value other than Html or XslFo throws
            /// ArgumentException.
            /// </summary>
            public static Proxy.DocumentionFormat ToWS_DocumentionFormat(DocumentionFormat input)
            {
                switch (input)
                {
                    case DocumentionFormat.Html: return Proxy.DocumentionFormat.Html;
                    case DocumentionFormat.XslFo: return Proxy.DocumentionFormat.XslFo;
                    default:
                        throw new System.ArgumentException("Wrong enum value.", nameof(input));
                }
            }

            #endregion // Enums

            #region Class Types

            /// <summary>
            /// The argument is dereferenced at once with no null guard, so callers pass a non-null
            /// object; the result is always a new instance, never the input.
            /// </summary>
            public static ContentVersionInfo ToInterface_ContentVersionInfo(Proxy.ContentVersionInfo input)
            {
                // Version and Size go through ToInterface_Int64, which returns its argument
                // unchanged; the other nine fields go through the class's string converter.
                return new ContentVersionInfo()
                {
                    Version = Convert.ToInterface_Int64(input.Version),
                    Description = Convert.ToInterface_String(input.Description),
                    FileName = Convert.ToInterface_String(input.FileName),
                    VaultName = Convert.ToInterface_String(input.VaultName),
                    CreatedBy = Convert.ToInterface_String(input.CreatedBy),
                    CreatedOn = Convert.ToInterface_String(input.CreatedOn),
                    ChangedBy = Convert.ToInterface_String(input.ChangedBy),
                    ChangedOn = Convert.ToInterface_String(input.ChangedOn),
                    Uuid = Convert.ToInterface_String(input.Uuid),
                    Size = Convert.ToInterface_Int64(input.Size),
                    Hash = Convert.ToInterface_String(input.Hash),
                };
            }

            /// <summary>
            /// Builds a new Proxy object from the interface one with the same eleven fields; as in
            /// the reverse method, the argument is dereferenced without a null check, so it must be
            /// non-null.
            /// </summary>
            public static Proxy.ContentVersionInfo ToWS_ContentVersionInfo(ContentVersionInfo input)
            {
                return new Proxy.ContentVersionInfo()
                {
                    Version = Convert.ToWS_Int64(input.Version),
                    Description = Convert.ToWS_String(input.Description),
                    FileName = Convert.ToWS_String(input.FileName),
                    VaultName = Convert.ToWS_String(input.VaultName),
                    CreatedBy = Convert.ToWS_String(input.CreatedBy),
                    CreatedOn = Convert.ToWS_String(input.CreatedOn),
                    ChangedBy = Convert.ToWS_String(input.ChangedBy),
                    ChangedOn = Convert.ToWS_String(input.ChangedOn),
                    Uuid = Convert.ToWS_String(input.Uuid),
                    Size = Convert.ToWS_Int64(input.Size),
                    Hash = Convert.ToWS_String(input.Hash),
                };
            }

            /// <summary>
            /// Returns a new array with the same length and order as input, each element built by
            /// ToInterface_ContentVersionInfo; a three-element input yields three new objects.
            /// </summary>
            public static ContentVersionInfo[] ToInterface_Array_ContentVersionInfo(Proxy.ContentVersionInfo[] input)
            {
                // A null array becomes an empty one, so callers can loop over the result without a
                // null check.
                if (input == null) return new ContentVersionInfo[0];
                var list = new System.Collections.Generic.List<ContentVersionInfo>();
                for (int i = 0, count = input.Length; i < count; i++)
                {
                    list.Add(ToInterface_ContentVersionInfo(input[i]));
                }

                // ToArray copies the list into an array sized exactly to the number of converted
                // elements.
                return list.ToArray();
            }

            /// <summary>
            /// Same pattern toward the service: null gives an empty Proxy array, otherwise each
            /// element goes through ToWS_ContentVersionInfo in order.
            /// </summary>
            public static Proxy.ContentVersionInfo[] ToWS_Array_ContentVersionInfo(ContentVersionInfo[] input)
            {
                if (input == null) return new Proxy.ContentVersionInfo[0];
                var list = new System.Collections.Generic.List<Proxy.ContentVersionInfo>();
                for (int i = 0, count = input.Length; i < count; i++)
                {
                    list.Add(ToWS_ContentVersionInfo(input[i]));
                }

                return list.ToArray();
            }

            /// <summary>
            /// Copies the five string fields into a new interface object; the argument is read
            /// directly, so it must be non-null.
            /// </summary>
            public static DocumentationInfo ToInterface_DocumentationInfo(Proxy.DocumentationInfo input)
            {
                return new DocumentationInfo()
                {
                    Id = Convert.ToInterface_String(input.Id),
                    Name = Convert.ToInterface_String(input.Name),
                    Description = Convert.ToInterface_String(input.Description),
                    FolderId = Convert.ToInterface_String(input.FolderId),
                    FolderName = Convert.ToInterface_String(input.FolderName),
                };
            }

            /// <summary>
            /// Reverse of ToInterface_DocumentationInfo, with the same five fields and the same
            /// non-null requirement.
            /// </summary>
            public static Proxy.DocumentationInfo ToWS_DocumentationInfo(DocumentationInfo input)
            {
                return new Proxy.DocumentationInfo()
                {
                    Id = Convert.ToWS_String(input.Id),
                    Name = Convert.ToWS_String(input.Name),
                    Description = Convert.ToWS_String(input.Description),
                    FolderId = Convert.ToWS_String(input.FolderId),
                    FolderName = Convert.ToWS_String(input.FolderName),
                };
            }

            /// <summary>
            /// Null input yields an empty array; otherwise the output keeps input's order, one
            /// converted element per index.
            /// </summary>
            public static DocumentationInfo[] ToInterface_Array_DocumentationInfo(Proxy.DocumentationInfo[] input)
            {
                if (input == null) return new DocumentationInfo[0];
                var list = new System.Collections.Generic.List<DocumentationInfo>();
                for (int i = 0, count = input.Length; i < count; i++)
                {
                    list.Add(ToInterface_DocumentationInfo(input[i]));
                }

                return list.ToArray();
            }

            /// <summary>
            /// Null input yields an empty Proxy array; each element goes through
            /// ToWS_DocumentationInfo.
            /// </summary>
            public static Proxy.DocumentationInfo[] ToWS_Array_DocumentationInfo(DocumentationInfo[] input)
            {
                if (input == null) return new Proxy.DocumentationInfo[0];
                var list = new System.Collections.Generic.List<Proxy.DocumentationInfo>();
                for (int i = 0, count = input.Length; i < count; i++)
                {
                    list.Add(ToWS_DocumentationInfo(input[i]));
                }

                return list.ToArray();
            }

            /// <summary>
            /// Unlike the converters above, this one accepts null and returns null for it.
            /// </summary>
            public static FileContentFilterInfo ToInterface_FileContentFilterInfo(Proxy.FileContentFilterInfo input)
            {
                // A null filter stays null rather than becoming a filter with every flag false, so
                // callers can still tell the two apart.
                if (input == null) return null;
                // Flags and values are copied independently: a value such as OlderThan is carried
                // across even when its Filter flag is false, FilterUnreferenced has no paired
                // value field, and the flag for UuidStartsWith is the property
                // FilterUuidUuidStartsWith.
                return new FileContentFilterInfo()
                {
                    FilterOlderThan = Convert.ToInterface_Boolean(input.FilterOlderThan),
                    OlderThan = Convert.ToInterface_DateTime(input.OlderThan),
                    FilterNewerThan = Convert.ToInterface_Boolean(input.FilterNewerThan),
                    NewerThan = Convert.ToInterface_DateTime(input.NewerThan),
                    FilterHashEquals = Convert.ToInterface_Boolean(input.FilterHashEquals),
                    HashEquals = Convert.ToInterface_String(input.HashEquals),
                    FilterHashStartsWith = Convert.ToInterface_Boolean(input.FilterHashStartsWith),
                    HashStartsWith = Convert.ToInterface_String(input.HashStartsWith),
                    FilterUnreferenced = Convert.ToInterface_Boolean(input.FilterUnreferenced),
                    FilterUuidGreaterThan = Convert.ToInterface_Boolean(input.FilterUuidGreaterThan),
                    UuidGreaterThan = Convert.ToInterface_String(input.UuidGreaterThan),
                    FilterUuidUuidStartsWith = Convert.ToInterface_Boolean(input.FilterUuidUuidStartsWith),
                    UuidStartsWith = Convert.ToInterface_String(input.UuidStartsWith),
                };
            }

            /// <summary>
            /// Reverse of ToInterface_FileContentFilterInfo; null maps to null and all thirteen
            /// properties are copied one to one.
            /// </summary>
            public static Proxy.FileContentFilterInfo ToWS_FileContentFilterInfo(FileContentFilterInfo input)
            {
                if (input == null) return null;
                return new Proxy.FileContentFilterInfo()
                {
                    FilterOlderThan = Convert.ToWS_Boolean(input.FilterOlderThan),
                    OlderThan = Convert.ToWS_DateTime(input.OlderThan),
                    FilterNewerThan = Convert.ToWS_Boolean(input.FilterNewerThan),
                    NewerThan = Convert.ToWS_DateTime(input.NewerThan),
                    FilterHashEquals = Convert.ToWS_Boolean(input.FilterHashEquals),
                    HashEquals = Convert.ToWS_String(input.HashEquals),
                    FilterHashStartsWith = Convert.ToWS_Boolean(input.FilterHashStartsWith),
                    HashStartsWith = Convert.ToWS_String(input.HashStartsWith),
                    FilterUnreferenced = Convert.ToWS_Boolean(input.FilterUnreferenced),
                    FilterUuidGreaterThan = Convert.ToWS_Boolean(input.FilterUuidGreaterThan),
                    UuidGreaterThan = Convert.ToWS_String(input.UuidGreaterThan),
                    FilterUuidUuidStartsWith = Convert.ToWS_Boolean(input.FilterUuidUuidStartsWith),
                    UuidStartsWith = Convert.ToWS_String(input.UuidStartsWith),
                };
            }

            /// <summary>
            /// Null maps to null; otherwise Size passes through unchanged and the seven string
            /// fields go through the string converter.
            /// </summary>
            public static FileContentInfo ToInterface_FileContentInfo(Proxy.FileContentInfo input)
            {
                if (input == null) return null;
                return new FileContentInfo()
                {
                    Uuid = Convert.ToInterface_String(input.Uuid),
                    VaultName = Convert.ToInterface_String(input.VaultName),
                    Size = Convert.ToInterface_Int64(input.Size),
                    Hash = Convert.ToInterface_String(input.Hash),
                    CreatedBy = Convert.ToInterface_String(input.CreatedBy),
                    CreatedOn = Convert.ToInterface_String(input.CreatedOn),
                    ChangedBy = Convert.ToInterface_String(input.ChangedBy),
                    ChangedOn = Convert.ToInterface_String(input.ChangedOn),
                };
            }

            /// <summary>
            /// Reverse of ToInterface_FileContentInfo with the same null rule and the same eight
            /// fields.
            /// </summary>
            public static Proxy.FileContentInfo ToWS_FileContentInfo(FileContentInfo input)
            {
                if (input == null) return null;
                return new Proxy.FileContentInfo()
                {
                    Uuid = Convert.ToWS_String(input.Uuid),
                    VaultName = Convert.ToWS_String(input.VaultName),
                    Size = Convert.ToWS_Int64(input.Size),
                    Hash = Convert.ToWS_String(input.Hash),
                    CreatedBy = Convert.ToWS_String(input.CreatedBy),
                    CreatedOn = Convert.ToWS_String(input.CreatedOn),
                    ChangedBy = Convert.ToWS_String(input.ChangedBy),
                    ChangedOn = Convert.ToWS_String(input.ChangedOn),
                };
            }

            /// <summary>
            /// Because ToInterface_FileContentInfo returns null for null, a null element becomes a
            /// null entry at the same index instead of throwing; only a null array turns into an
            /// empty one.
            /// </summary>
            public static FileContentInfo[] ToInterface_Array_FileContentInfo(Proxy.FileContentInfo[] input)
            {
                if (input == null) return new FileContentInfo[0];
                var list = new System.Collections.Generic.List<FileContentInfo>();
                for (int i = 0, count = input.Length; i < count; i++)
                {
                    list.Add(ToInterface_FileContentInfo(input[i]));
                }

                return list.ToArray();
            }

            /// <summary>
            /// Same handling toward the service: a null array gives an empty Proxy array, and null
            /// elements stay null at their index.
            /// </summary>
            public static Proxy.FileContentInfo[] ToWS_Array_FileContentInfo(FileContentInfo[] input)
            {
                if (input == null) return new Proxy.FileContentInfo[0];
                var list = new System.Collections.Generic.List<Proxy.FileContentInfo>();
                for (int i = 0, count = input.Length; i < count; i++)
                {
                    list.Add(ToWS_FileContentInfo(input[i]));
                }

                return list.ToArray();
            }

            /// <summary>
            /// Null maps to null; otherwise both nested objects are converted. Version goes through
            /// ToInterface_ContentVersionInfo, which dereferences its argument, so a usage record
            /// needs a non-null Version.
            /// </summary>
            public static FileContentUsageInfo ToInterface_FileContentUsageInfo(Proxy.FileContentUsageInfo input)
            {
                if (input == null) return null;
                return new FileContentUsageInfo()
                {
                    File = Convert.ToInterface_ObjectInfoEx(input.File),
                    Version = Convert.ToInterface_ContentVersionInfo(input.Version),
                };
            }

            /// <summary>
            /// Reverse of ToInterface_FileContentUsageInfo; the nested Version must likewise be
            /// non-null for ToWS_ContentVersionInfo.
            /// </summary>
            public static Proxy.FileContentUsageInfo ToWS_FileContentUsageInfo(FileContentUsageInfo input)
            {
                if (input == null) return null;
                return new Proxy.FileContentUsageInfo()
                {
                    File = Convert.ToWS_ObjectInfoEx(input.File),
                    Version = Convert.ToWS_ContentVersionInfo(input.Version),
                };
            }

            /// <summary>
            /// A null array gives an empty array; null elements become null entries through the
            /// element converter's null rule.
            /// </summary>
            public static FileContentUsageInfo[] ToInterface_Array_FileContentUsageInfo(Proxy.FileContentUsageInfo[] input)
            {
                if (input == null) return new FileContentUsageInfo[0];
                var list = new System.Collections.Generic.List<FileContentUsageInfo>();
                for (int i = 0, count = input.Length; i < count; i++)
                {
                    list.Add(ToInterface_FileContentUsageInfo(input[i]));
                }

                return list.ToArray();
            }

            /// <summary>
            /// A null array gives an empty Proxy array; each element is converted in order by
            /// ToWS_FileContentUsageInfo.
            /// </summary>
            public static Proxy.FileContentUsageInfo[] ToWS_Array_FileContentUsageInfo(FileContentUsageInfo[] input)
            {
                if (input == null) return new Proxy.FileContentUsageInfo[0];
                var list = new System.Collections.Generic.List<Proxy.FileContentUsageInfo>();
                for (int i = 0, count = input.Length; i < count; i++)
                {
                    list.Add(ToWS_FileContentUsageInfo(input[i]));
                }

                return list.ToArray();
            }

            /// <summary>
            /// Copies seven string fields into a new interface object; there is no null guard, so
            /// the argument must be non-null.
            /// </summary>
            public static FolderInfoEx ToInterface_FolderInfoEx(Proxy.FolderInfoEx input)
            {
                return new FolderInfoEx()
                {
                    Id = Convert.ToInterface_String(input.Id),
                    Name = Convert.ToInterface_String(input.Name),
                    Description = Convert.ToInterface_String(input.Description),
                    CreatedBy = Convert.ToInterface_String(input.CreatedBy),
                    CreatedOn = Convert.ToInterface_String(input.CreatedOn),
                    ChangedBy = Convert.ToInterface_String(input.ChangedBy),
                    ChangedOn = Convert.ToInterface_String(input.ChangedOn),
                };
            }

            /// <summary>
            /// Reverse of ToInterface_FolderInfoEx with the same seven fields and the same non-null
            /// requirement.
            /// </summary>
            public static Proxy.FolderInfoEx ToWS_FolderInfoEx(FolderInfoEx input)
            {
                return new Proxy.FolderInfoEx()
                {
                    Id = Convert.ToWS_String(input.Id),
                    Name = Convert.ToWS_String(input.Name),
                    Description = Convert.ToWS_String(input.Description),
                    CreatedBy = Convert.ToWS_String(input.CreatedBy),
                    CreatedOn = Convert.ToWS_String(input.CreatedOn),
                    ChangedBy = Convert.ToWS_String(input.ChangedBy),
                    ChangedOn = Convert.ToWS_String(input.ChangedOn),
                };
            }

            /// <summary>
            /// Null input gives an empty array; otherwise one converted folder per input index, in
            /// order.
            /// </summary>
            public static FolderInfoEx[] ToInterface_Array_FolderInfoEx(Proxy.FolderInfoEx[] input)
            {
                if (input == null) return new FolderInfoEx[0];
                var list = new System.Collections.Generic.List<FolderInfoEx>();
                for (int i = 0, count = input.Length; i < count; i++)
                {
                    list.Add(ToInterface_FolderInfoEx(input[i]));
                }

                return list.ToArray();
            }

            /// <summary>
            /// Null input gives an empty Proxy array; each folder goes through ToWS_FolderInfoEx.
            /// </summary>
            public static Proxy.FolderInfoEx[] ToWS_Array_FolderInfoEx(FolderInfoEx[] input)
            {
                if (input == null) return new Proxy.FolderInfoEx[0];
                var list = new System.Collections.Generic.List<Proxy.FolderInfoEx>();
                for (int i = 0, count = input.Length; i < count; i++)
                {
                    list.Add(ToWS_FolderInfoEx(input[i]));
                }

                return list.ToArray();
            }

            #endregion // Class Types

            #region Struct Types

            /// <summary>
            /// Identity conversion; DateTime is a value type, so the caller receives a copy with
            /// Ticks and Kind unchanged. Used for the OlderThan and NewerThan filter values.
            /// </summary>
            public static System.DateTime ToInterface_DateTime(System.DateTime input)
            {
                return input;
            }

            /// <summary>
            /// Identity conversion toward the service, matching ToInterface_DateTime.
            /// </summary>
            public static System.DateTime ToWS_DateTime(System.DateTime input)
            {
                return input;
            }

            #endregion // Struct Types

            #region Primitive Types

            /// <summary>
            /// Identity conversion; kept so every field goes through a converter of the same naming
            /// pattern.
            /// </summary>
            public static int ToInterface_Int32(int input)
            {
                return input;
            }

            /// <summary>
            /// Identity conversion toward the service, matching ToInterface_Int32.
            /// </summary>
            public static int ToWS_Int32(int input)
            {
                return input;
            }

            /// <summary>
            /// Identity conversion used for the Version and Size fields; no range check or
            /// narrowing happens.
            /// </summary>
            public static long ToInterface_Int64(long input)
            {
                return input;
            }

            /// <summary>
            /// Identity conversion toward the service for the same long fields.
            /// </summary>
            public static long ToWS_Int64(long input)
            {
                return input;
            }

            #endregion // Primitive Types

            #region Class Native Types

            /// <summary>
            /// Converts a WS KeyValuePair of strings to the respective System.Collections.Generic.Dictionary (string/string).
            /// </summary>
            /// <param name="input">A possibly null value.</param>
            /// <returns>
            /// A System.Collections.Generic.Dictionary (string/string). Never returns <c>null</c>.
            /// </returns>
            public static System.Collections.Generic.Dictionary<string, string> ToInterface_Dictionary_String_String(Proxy.KeyValuePair_String_String[] input)
            {
                // The dictionary is created before the null check so that a null input returns an
                // empty dictionary, never null.
                var dict = new System.Collections.Generic.Dictionary<string, string>();

                if (input == null) return dict;
                foreach (Proxy.KeyValuePair_String_String field in input)
                {
                    // Dictionary.Add throws ArgumentException on a repeated key, so two pairs
                    // whose converted keys are equal, such as two entries keyed "a", abort the
                    // whole conversion at the second one.
                    dict.Add(Convert.ToInterface_String(field.Key), Convert.ToInterface_String(field.Value));
                }

                return dict;
            }

            /// <summary>
            /// Converts a System.Collections.Generic.Dictionary (string/string) to an array of WS key/value pairs of strings.
            /// </summary>
            /// <param name="input">A possibly null value.</param>
            /// <returns>
            /// An array of WS key/value pairs of strings. Never returns <c>null</c>.
            /// </returns>
            public static Proxy.KeyValuePair_String_String[] ToWS_Dictionary_String_String(System.Collections.Generic.Dictionary<string, string> input)
            {
                // The list is created first so that a null input still returns an empty array
                // rather than null.
                var fields = new System.Collections.Generic.List<Proxy.KeyValuePair_String_String>();

                if (input == null) return fields.ToArray();
                // The output order follows the dictionary's enumeration order, which Dictionary
                // does not promise to match insertion order; callers should not rely on pair
                // positions.
                foreach (System.Collections.Generic.KeyValuePair<string, string> kv in input)
                {
                    // Each entry gets its own new Proxy pair object, filled through the string
                    // converter for both key and value.
                    var field = new Proxy.KeyValuePair_String_String();
                    field.Key = Convert.ToWS_String(kv.Key);
                    field.Value = Convert.ToWS_String(kv.Value);
                    fields.Add(field);
                }

                return fields.ToArray();
            }

            #endregion // Class Native Types

            #region Primitive Native Types

            /// <summary>
            /// A null array becomes an empty long array; a non-null array is returned as the same
            /// instance, not a copy, so writes through the result show up in the caller's array.
            /// </summary>
            public static long[] ToInterface_Array_Int64(long[] input)
            {
                if (input == null) return new long[0];
                return input;
            }

            #endregion // Primitive Native Types

        }
    }
}
