/*
 * Translates values between the Interface-side types and the Core-side types of the studio service
 * client, which share member names. Each ToCore_ method takes an Interface value and builds the
 * matching Core value, and each ToInterface_ method does the reverse. Object converters copy each
 * property through the converter for that property's type, so nested objects and arrays go through
 * their own methods, and arrays and lists are rebuilt element by element in their original order.
 * Enum converters map member by member and throw on an unmatched value. Null handling differs by
 * type: collection converters turn null into an empty collection, three object converters return
 * null, and the rest read the input's properties directly.
 */
using RaltaDor.IceNet.Domain.Development.Service;
using System;
using System.Collections.Generic;

using Interface = RaltaDor.IceNet.Client.Studio.WebProxy.Interface;
namespace RaltaDor.IceNet.Client.Studio.WebProxy.DatabaseClient

{
    // Inside the namespace: at file level "Core" binds to the namespace RaltaDor.IceNet.Core.
    using Core = RaltaDor.IceNet.Domain.Development.Service;
    /// <inheritdoc cref="Interface.IStudioService" />
    public partial class StudioServiceDatabaseClient : Interface.IStudioServiceImpl
    {
        internal static partial class Convert
    {
        /// <summary>
        /// Builds a Core ContentVersionInfo from an Interface one by copying all eleven properties.
        /// There is no null check, so a null input throws NullReferenceException when its first
        /// property is read.
        /// </summary>
        public static Core.ContentVersionInfo ToCore_ContentVersionInfo(Interface.ContentVersionInfo input)
        {
            // Version and Size go through ToCore_Int64, which returns its argument unchanged.
            // CreatedOn and ChangedOn are strings in this type, so they go through ToCore_String
            // rather than a DateTime converter.
            return new Core.ContentVersionInfo()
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
                 Hash = ToCore_String(input.Hash)
            };
         }
         
        /// <summary>
        /// Reverse of ToCore_ContentVersionInfo, with the same eleven properties and no null check,
        /// so ToInterface_FileContentUsageInfo throws when its Version is null.
        /// </summary>
        public static Interface.ContentVersionInfo ToInterface_ContentVersionInfo(Core.ContentVersionInfo input)
        {
            return new Interface.ContentVersionInfo()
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
                 Hash = ToInterface_String(input.Hash)
            };
         }
         
        /// <summary>
        /// Converts an Interface array to a Core array of the same length and order. Elements are
        /// not null-checked here, so a null element reaches ToCore_ContentVersionInfo, throws
        /// NullReferenceException and aborts the whole conversion.
        /// </summary>
        public static Core.ContentVersionInfo[] ToCore_Array_ContentVersionInfo(Interface.ContentVersionInfo[] input)
        {
          if (input == null)
          {
             // Every array converter in this class returns an empty array, never null, for a null
             // input, so passing null and then reading result.Length gives 0 instead of throwing.
             return new Core.ContentVersionInfo[0];
          }
          else
          {
            // A List collects the converted elements and becomes an array at the end. The result
            // has exactly input.Length entries: three inputs give three outputs at indexes 0, 1
            // and 2.
            List<Core.ContentVersionInfo> list = new List<Core.ContentVersionInfo>();
            for (int i = 0; i < input.Length; i++)
            {
              list.Add(ToCore_ContentVersionInfo(input[i]));
            }
            return list.ToArray();
          }
        }
        
        /// <summary>
        /// Reverse of ToCore_Array_ContentVersionInfo with the same rules: null becomes an empty
        /// array, order and length are kept, and a null element throws inside the element
        /// converter.
        /// </summary>
        public static Interface.ContentVersionInfo[] ToInterface_Array_ContentVersionInfo(Core.ContentVersionInfo[] input)
        {
          if (input == null)
          {
             return new Interface.ContentVersionInfo[0];
          }
          else
          {
            List<Interface.ContentVersionInfo> list = new List<Interface.ContentVersionInfo>();
            for (int i = 0; i < input.Length; i++)
            {
              list.Add(ToInterface_ContentVersionInfo(input[i]));
            }
            return list.ToArray();
          }
        }
        
        /// <summary>
        /// DateTime needs no translation between the two sides, so the struct is returned as is,
        /// with its Ticks and Kind unchanged.
        /// </summary>
        public static DateTime ToInterface_DateTime(DateTime input)
        {
            return input;
        }
        
        /// <summary>
        /// Counterpart of ToInterface_DateTime, used by ToCore_FileContentFilterInfo for OlderThan
        /// and NewerThan.
        /// </summary>
        public static DateTime ToCore_DateTime(DateTime input)
        {
            return input;
        }
        
        /// <summary>
        /// Builds a new dictionary with each key and value passed through ToCore_String, and
        /// returns an empty dictionary for null. The result is always a separate instance, so later
        /// changes to the input do not show in it. It also uses the default string comparer,
        /// whatever comparer the input had.
        /// </summary>
        public static Dictionary<string, string> ToCore_Dictionary_String_String(Dictionary<string, string> input)
        {
          if (input == null)
          {
             return new Dictionary<string, string>();
          }
          else
          {
            Dictionary<string, string> dictionary = new Dictionary<string, string>();
            foreach (KeyValuePair<string, string> pair in input)
            {
              // Add is used rather than the indexer. If two input keys convert to the same string,
              // Add throws ArgumentException; if a key converts to null, it throws
              // ArgumentNullException. In either case no dictionary is returned.
              dictionary.Add(ToCore_String(pair.Key), ToCore_String(pair.Value));
            }
            return dictionary;
          }
        }
        
        /// <summary>
        /// Reverse of ToCore_Dictionary_String_String with the same rules: an empty result for
        /// null, a fresh instance with the default comparer, and an exception from Add when a
        /// converted key repeats or is null.
        /// </summary>
        public static Dictionary<string, string> ToInterface_Dictionary_String_String(Dictionary<string, string> input)
        {
          if (input == null)
          {
             return new Dictionary<string, string>();
          }
          else
          {
            Dictionary<string, string> dictionary = new Dictionary<string, string>();
            foreach (KeyValuePair<string, string> pair in input)
            {
              dictionary.Add(ToInterface_String(pair.Key), ToInterface_String(pair.Value));
            }
            return dictionary;
          }
        }
        
        /// <summary>
        /// Maps Interface.Direction to Core.Direction by testing each named member, From and To,
        /// rather than by casting. The result therefore does not depend on the two enums having the
        /// same numeric values.
        /// </summary>
        public static Core.Direction ToCore_Direction(Interface.Direction input)
        {
          if (input == Interface.Direction.From)
          {
             return Core.Direction.From;
          }
          else if (input == Interface.Direction.To)
          {
             return Core.Direction.To;
          }
          else
          {
             // Any other value ends here, such as a number cast to Direction that matches neither
             // member. The exception's ParamName is "input".
             throw new ArgumentException("Unexpected value!", "input");
          }
        }
        
        /// <summary>
        /// Reverse mapping from Core.Direction, so From sent through ToCore_Direction and then
        /// through this method comes back as From.
        /// </summary>
        public static Interface.Direction ToInterface_Direction(Core.Direction input)
        {
          if (input == Core.Direction.From)
          {
             return Interface.Direction.From;
          }
          else if (input == Core.Direction.To)
          {
             return Interface.Direction.To;
          }
          else
          {
             throw new ArgumentException("Unexpected value!", "input");
          }
        }
        
        /// <summary>
        /// Tests the six named members Package, AttrType, ObjType, RelType, ObjAttrDef and
        /// RelAttrDef in that order and returns on the first match.
        /// </summary>
        public static Core.DocumentableItemType ToCore_DocumentableItemType(Interface.DocumentableItemType input)
        {
          if (input == Interface.DocumentableItemType.Package)
          {
             return Core.DocumentableItemType.Package;
          }
          else if (input == Interface.DocumentableItemType.AttrType)
          {
             return Core.DocumentableItemType.AttrType;
          }
          else if (input == Interface.DocumentableItemType.ObjType)
          {
             return Core.DocumentableItemType.ObjType;
          }
          else if (input == Interface.DocumentableItemType.RelType)
          {
             return Core.DocumentableItemType.RelType;
          }
          else if (input == Interface.DocumentableItemType.ObjAttrDef)
          {
             return Core.DocumentableItemType.ObjAttrDef;
          }
          else if (input == Interface.DocumentableItemType.RelAttrDef)
          {
             return Core.DocumentableItemType.RelAttrDef;
          }
          else
          {
             // A value outside those six, for example an integer cast to the enum that matches
             // none of them, throws ArgumentException naming the parameter input.
             throw new ArgumentException("Unexpected value!", "input");
          }
        }
        
        /// <summary>
        /// Reverse of ToCore_DocumentableItemType over the same six members. Any value not among
        /// them throws ArgumentException.
        /// </summary>
        public static Interface.DocumentableItemType ToInterface_DocumentableItemType(Core.DocumentableItemType input)
        {
          if (input == Core.DocumentableItemType.Package)
          {
             return Interface.DocumentableItemType.Package;
          }
          else if (input == Core.DocumentableItemType.AttrType)
          {
             return Interface.DocumentableItemType.AttrType;
          }
          else if (input == Core.DocumentableItemType.ObjType)
          {
             return Interface.DocumentableItemType.ObjType;
          }
          else if (input == Core.DocumentableItemType.RelType)
          {
             return Interface.DocumentableItemType.RelType;
          }
          else if (input == Core.DocumentableItemType.ObjAttrDef)
          {
             return Interface.DocumentableItemType.ObjAttrDef;
          }
          else if (input == Core.DocumentableItemType.RelAttrDef)
          {
             return Interface.DocumentableItemType.RelAttrDef;
          }
          else
          {
             throw new ArgumentException("Unexpected value!", "input");
          }
        }
        
        /// <summary>
        /// Copies the five string properties through ToCore_String. A null input is not checked and
        /// throws NullReferenceException, which also aborts ToCore_Array_DocumentationInfo when one
        /// of its elements is null.
        /// </summary>
        public static Core.DocumentationInfo ToCore_DocumentationInfo(Interface.DocumentationInfo input)
        {
            return new Core.DocumentationInfo()
            {
                 Id = ToCore_String(input.Id),
                 Name = ToCore_String(input.Name),
                 Description = ToCore_String(input.Description),
                 FolderId = ToCore_String(input.FolderId),
                 FolderName = ToCore_String(input.FolderName)
            };
         }
         
        /// <summary>
        /// Reverse of ToCore_DocumentationInfo, with the same five properties and the same failure
        /// on a null input.
        /// </summary>
        public static Interface.DocumentationInfo ToInterface_DocumentationInfo(Core.DocumentationInfo input)
        {
            return new Interface.DocumentationInfo()
            {
                 Id = ToInterface_String(input.Id),
                 Name = ToInterface_String(input.Name),
                 Description = ToInterface_String(input.Description),
                 FolderId = ToInterface_String(input.FolderId),
                 FolderName = ToInterface_String(input.FolderName)
            };
         }
         
        /// <summary>
        /// Follows the same array rules as the ContentVersionInfo converters: null gives a
        /// zero-length array, length and order are kept, and a null element throws inside the
        /// element converter.
        /// </summary>
        public static Core.DocumentationInfo[] ToCore_Array_DocumentationInfo(Interface.DocumentationInfo[] input)
        {
          if (input == null)
          {
             return new Core.DocumentationInfo[0];
          }
          else
          {
            List<Core.DocumentationInfo> list = new List<Core.DocumentationInfo>();
            for (int i = 0; i < input.Length; i++)
            {
              list.Add(ToCore_DocumentationInfo(input[i]));
            }
            return list.ToArray();
          }
        }
        
        /// <summary>
        /// Reverse direction, with the same null and ordering rules as
        /// ToCore_Array_DocumentationInfo.
        /// </summary>
        public static Interface.DocumentationInfo[] ToInterface_Array_DocumentationInfo(Core.DocumentationInfo[] input)
        {
          if (input == null)
          {
             return new Interface.DocumentationInfo[0];
          }
          else
          {
            List<Interface.DocumentationInfo> list = new List<Interface.DocumentationInfo>();
            for (int i = 0; i < input.Length; i++)
            {
              list.Add(ToInterface_DocumentationInfo(input[i]));
            }
            return list.ToArray();
          }
        }
        
        /// <summary>
        /// Only the two members Html and XslFo are mapped. Any other value throws ArgumentException
        /// with parameter name input.
        /// </summary>
        public static Core.DocumentionFormat ToCore_DocumentionFormat(Interface.DocumentionFormat input)
        {
          if (input == Interface.DocumentionFormat.Html)
          {
             return Core.DocumentionFormat.Html;
          }
          else if (input == Interface.DocumentionFormat.XslFo)
          {
             return Core.DocumentionFormat.XslFo;
          }
          else
          {
             throw new ArgumentException("Unexpected value!", "input");
          }
        }
        
        /// <summary>
        /// Reverse of ToCore_DocumentionFormat: Core Html gives Interface Html, and Core XslFo
        /// gives Interface XslFo.
        /// </summary>
        public static Interface.DocumentionFormat ToInterface_DocumentionFormat(Core.DocumentionFormat input)
        {
          if (input == Core.DocumentionFormat.Html)
          {
             return Interface.DocumentionFormat.Html;
          }
          else if (input == Core.DocumentionFormat.XslFo)
          {
             return Interface.DocumentionFormat.XslFo;
          }
          else
          {
             throw new ArgumentException("Unexpected value!", "input");
          }
        }
        
        /// <summary>
        /// Unlike the six object converters that have no null check, this one returns null for a
        /// null input. An absent filter therefore stays absent rather than becoming a filter object
        /// with every flag false.
        /// </summary>
        public static Core.FileContentFilterInfo ToCore_FileContentFilterInfo(Interface.FileContentFilterInfo input)
        {
          if (input == null)
        {
            return null;
        }
        else
        {
            // All thirteen properties are copied whether or not their Filter flag is set, so
            // OlderThan is carried over even when FilterOlderThan is false. FilterUnreferenced has
            // no companion value, and FilterUuidUuidStartsWith is copied beside UuidStartsWith.
            return new Core.FileContentFilterInfo()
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
                 UuidStartsWith = ToCore_String(input.UuidStartsWith)
            };
         }
         }
         
        /// <summary>
        /// Reverse of ToCore_FileContentFilterInfo, with the same null-in, null-out behaviour and
        /// the same thirteen properties copied regardless of their flags.
        /// </summary>
        public static Interface.FileContentFilterInfo ToInterface_FileContentFilterInfo(Core.FileContentFilterInfo input)
        {
          if (input == null)
        {
            return null;
        }
        else
        {
            return new Interface.FileContentFilterInfo()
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
                 UuidStartsWith = ToInterface_String(input.UuidStartsWith)
            };
         }
         }
         
        /// <summary>
        /// Returns null for a null input. Otherwise it copies eight properties: Size through
        /// ToCore_Int64, and the rest, including the CreatedOn and ChangedOn timestamps, through
        /// ToCore_String.
        /// </summary>
        public static Core.FileContentInfo ToCore_FileContentInfo(Interface.FileContentInfo input)
        {
          // Because of this check, the array and list converters for FileContentInfo keep a null
          // element as null at the same index instead of throwing.
          if (input == null)
        {
            return null;
        }
        else
        {
            return new Core.FileContentInfo()
            {
                 Uuid = ToCore_String(input.Uuid),
                 VaultName = ToCore_String(input.VaultName),
                 Size = ToCore_Int64(input.Size),
                 Hash = ToCore_String(input.Hash),
                 CreatedBy = ToCore_String(input.CreatedBy),
                 CreatedOn = ToCore_String(input.CreatedOn),
                 ChangedBy = ToCore_String(input.ChangedBy),
                 ChangedOn = ToCore_String(input.ChangedOn)
            };
         }
         }
         
        /// <summary>
        /// Reverse of ToCore_FileContentInfo, with the same eight properties and the same null
        /// passthrough.
        /// </summary>
        public static Interface.FileContentInfo ToInterface_FileContentInfo(Core.FileContentInfo input)
        {
          if (input == null)
        {
            return null;
        }
        else
        {
            return new Interface.FileContentInfo()
            {
                 Uuid = ToInterface_String(input.Uuid),
                 VaultName = ToInterface_String(input.VaultName),
                 Size = ToInterface_Int64(input.Size),
                 Hash = ToInterface_String(input.Hash),
                 CreatedBy = ToInterface_String(input.CreatedBy),
                 CreatedOn = ToInterface_String(input.CreatedOn),
                 ChangedBy = ToInterface_String(input.ChangedBy),
                 ChangedOn = ToInterface_String(input.ChangedOn)
            };
         }
         }
         
        /// <summary>
        /// Null gives a zero-length array. Otherwise each element is converted in order, and
        /// because nulls pass through, an input of [a, null, b] becomes a three-element array with
        /// null in the middle.
        /// </summary>
        public static Core.FileContentInfo[] ToCore_Array_FileContentInfo(Interface.FileContentInfo[] input)
        {
          if (input == null)
          {
             return new Core.FileContentInfo[0];
          }
          else
          {
            List<Core.FileContentInfo> list = new List<Core.FileContentInfo>();
            for (int i = 0; i < input.Length; i++)
            {
              list.Add(ToCore_FileContentInfo(input[i]));
            }
            return list.ToArray();
          }
        }
        
        /// <summary>
        /// Reverse of ToCore_Array_FileContentInfo: an empty array for null, with null elements
        /// kept in place.
        /// </summary>
        public static Interface.FileContentInfo[] ToInterface_Array_FileContentInfo(Core.FileContentInfo[] input)
        {
          if (input == null)
          {
             return new Interface.FileContentInfo[0];
          }
          else
          {
            List<Interface.FileContentInfo> list = new List<Interface.FileContentInfo>();
            for (int i = 0; i < input.Length; i++)
            {
              list.Add(ToInterface_FileContentInfo(input[i]));
            }
            return list.ToArray();
          }
        }
        
        /// <summary>
        /// Returns null for a null input. Otherwise File goes through ToCore_ObjectInfoEx and
        /// Version through ToCore_ContentVersionInfo, which reads Version's properties without a
        /// null check, so a usage whose Version is null throws NullReferenceException.
        /// </summary>
        public static Core.FileContentUsageInfo ToCore_FileContentUsageInfo(Interface.FileContentUsageInfo input)
        {
          if (input == null)
        {
            return null;
        }
        else
        {
            return new Core.FileContentUsageInfo()
            {
                 File = ToCore_ObjectInfoEx(input.File),
                 Version = ToCore_ContentVersionInfo(input.Version)
            };
         }
         }
         
        /// <summary>
        /// Reverse of ToCore_FileContentUsageInfo: null in gives null out, and a non-null usage
        /// with a null Version throws inside ToInterface_ContentVersionInfo.
        /// </summary>
        public static Interface.FileContentUsageInfo ToInterface_FileContentUsageInfo(Core.FileContentUsageInfo input)
        {
          if (input == null)
        {
            return null;
        }
        else
        {
            return new Interface.FileContentUsageInfo()
            {
                 File = ToInterface_ObjectInfoEx(input.File),
                 Version = ToInterface_ContentVersionInfo(input.Version)
            };
         }
         }
         
        /// <summary>
        /// Uses the usual array rules. Null elements come through as null because
        /// ToCore_FileContentUsageInfo returns null for them.
        /// </summary>
        public static Core.FileContentUsageInfo[] ToCore_Array_FileContentUsageInfo(Interface.FileContentUsageInfo[] input)
        {
          if (input == null)
          {
             return new Core.FileContentUsageInfo[0];
          }
          else
          {
            List<Core.FileContentUsageInfo> list = new List<Core.FileContentUsageInfo>();
            for (int i = 0; i < input.Length; i++)
            {
              list.Add(ToCore_FileContentUsageInfo(input[i]));
            }
            return list.ToArray();
          }
        }
        
        public static Interface.FileContentUsageInfo[] ToInterface_Array_FileContentUsageInfo(Core.FileContentUsageInfo[] input)
        {
          if (input == null)
          {
             return new Interface.FileContentUsageInfo[0];
          }
          else
          {
            List<Interface.FileContentUsageInfo> list = new List<Interface.FileContentUsageInfo>();
            for (int i = 0; i < input.Length; i++)
            {
              list.Add(ToInterface_FileContentUsageInfo(input[i]));
            }
            return list.ToArray();
          }
        }
        
        /// <summary>
        /// Copies the seven string properties of a folder through ToCore_String. There is no null
        /// check, so a null folder throws NullReferenceException, whether passed alone or as an
        /// array element.
        /// </summary>
        public static Core.FolderInfoEx ToCore_FolderInfoEx(Interface.FolderInfoEx input)
        {
            return new Core.FolderInfoEx()
            {
                 Id = ToCore_String(input.Id),
                 Name = ToCore_String(input.Name),
                 Description = ToCore_String(input.Description),
                 CreatedBy = ToCore_String(input.CreatedBy),
                 CreatedOn = ToCore_String(input.CreatedOn),
                 ChangedBy = ToCore_String(input.ChangedBy),
                 ChangedOn = ToCore_String(input.ChangedOn)
            };
         }
         
        /// <summary>
        /// Reverse of ToCore_FolderInfoEx, with the same seven properties and the same failure on
        /// null.
        /// </summary>
        public static Interface.FolderInfoEx ToInterface_FolderInfoEx(Core.FolderInfoEx input)
        {
            return new Interface.FolderInfoEx()
            {
                 Id = ToInterface_String(input.Id),
                 Name = ToInterface_String(input.Name),
                 Description = ToInterface_String(input.Description),
                 CreatedBy = ToInterface_String(input.CreatedBy),
                 CreatedOn = ToInterface_String(input.CreatedOn),
                 ChangedBy = ToInterface_String(input.ChangedBy),
                 ChangedOn = ToInterface_String(input.ChangedOn)
            };
         }
         
        /// <summary>
        /// Null gives a zero-length array, and a null element throws inside ToCore_FolderInfoEx, so
        /// none of the converted folders is returned.
        /// </summary>
        public static Core.FolderInfoEx[] ToCore_Array_FolderInfoEx(Interface.FolderInfoEx[] input)
        {
          if (input == null)
          {
             return new Core.FolderInfoEx[0];
          }
          else
          {
            List<Core.FolderInfoEx> list = new List<Core.FolderInfoEx>();
            for (int i = 0; i < input.Length; i++)
            {
              list.Add(ToCore_FolderInfoEx(input[i]));
            }
            return list.ToArray();
          }
        }
        
        public static Interface.FolderInfoEx[] ToInterface_Array_FolderInfoEx(Core.FolderInfoEx[] input)
        {
          if (input == null)
          {
             return new Interface.FolderInfoEx[0];
          }
          else
          {
            List<Interface.FolderInfoEx> list = new List<Interface.FolderInfoEx>();
            for (int i = 0; i < input.Length; i++)
            {
              list.Add(ToInterface_FolderInfoEx(input[i]));
            }
            return list.ToArray();
          }
        }
        
        /// <summary>
        /// Int32 and Int64 values need no translation, so these four methods return their argument
        /// unchanged. The object converters call them like any other per-type converter.
        /// </summary>
        public static int ToInterface_Int32(int input)
        {
            return input;
        }
        
        public static int ToCore_Int32(int input)
        {
            return input;
        }
        
        public static long ToInterface_Int64(long input)
        {
            return input;
        }
        
        public static long ToCore_Int64(long input)
        {
            return input;
        }
        
        /// <summary>
        /// A null input yields a new zero-length array, but a non-null array comes back as the same
        /// instance, not a copy.
        /// </summary>
        public static long[] ToCore_Array_Int64(long[] input)
        {
          if (input == null)
          {
             return new long[0];
          }
          else
          {
            // Because the instance is shared, writing input[0] = 5 after the call also changes the
            // returned array, and the reverse holds too.
            return input;
          }
        }
        
        /// <summary>
        /// Same as ToCore_Array_Int64: null becomes an empty array, and any other array is returned
        /// unchanged and shared with the caller.
        /// </summary>
        public static long[] ToInterface_Array_Int64(long[] input)
        {
          if (input == null)
          {
             return new long[0];
          }
          else
          {
            return input;
          }
        }
        
        /// <summary>
        /// Unlike the Int64 array converters, this one always builds a new List, so the result
        /// never shares storage with the input. Null gives an empty list, and null elements stay
        /// null because ToCore_FileContentInfo passes them through.
        /// </summary>
        public static List<Core.FileContentInfo> ToCore_List_FileContentInfo(List<Interface.FileContentInfo> input)
        {
          if (input == null)
          {
             return new List<Core.FileContentInfo>();
          }
          else
          {
            List<Core.FileContentInfo> list = new List<Core.FileContentInfo>();
            for (int i = 0; i < input.Count; i++)
            {
              list.Add(ToCore_FileContentInfo(input[i]));
            }
            return list;
          }
        }
        
        /// <summary>
        /// Reverse of ToCore_List_FileContentInfo: always a new list, empty for null, with the same
        /// count and order as the input.
        /// </summary>
        public static List<Interface.FileContentInfo> ToInterface_List_FileContentInfo(List<Core.FileContentInfo> input)
        {
          if (input == null)
          {
             return new List<Interface.FileContentInfo>();
          }
          else
          {
            List<Interface.FileContentInfo> list = new List<Interface.FileContentInfo>();
            for (int i = 0; i < input.Count; i++)
            {
              list.Add(ToInterface_FileContentInfo(input[i]));
            }
            return list;
          }
        }
        
        /// <summary>
        /// Copies Level through ToCore_Int32 unchanged with no range check, IsHighlighted through
        /// ToCore_Boolean and Text through ToCore_String. A null input throws
        /// NullReferenceException.
        /// </summary>
        public static Core.ModelUpdateReportLineInfo ToCore_ModelUpdateReportLineInfo(Interface.ModelUpdateReportLineInfo input)
        {
            return new Core.ModelUpdateReportLineInfo()
            {
                 Level = ToCore_Int32(input.Level),
                 IsHighlighted = ToCore_Boolean(input.IsHighlighted),
                 Text = ToCore_String(input.Text)
            };
         }
         
        /// <summary>
        /// Reverse of ToCore_ModelUpdateReportLineInfo, with the same three properties and the same
        /// failure on null.
        /// </summary>
        public static Interface.ModelUpdateReportLineInfo ToInterface_ModelUpdateReportLineInfo(Core.ModelUpdateReportLineInfo input)
        {
            return new Interface.ModelUpdateReportLineInfo()
            {
                 Level = ToInterface_Int32(input.Level),
                 IsHighlighted = ToInterface_Boolean(input.IsHighlighted),
                 Text = ToInterface_String(input.Text)
            };
         }
         
        /// <summary>
        /// Uses the usual array rules. Report lines keep their input order, so the converted report
        /// reads in the same sequence.
        /// </summary>
        public static Core.ModelUpdateReportLineInfo[] ToCore_Array_ModelUpdateReportLineInfo(Interface.ModelUpdateReportLineInfo[] input)
        {
          if (input == null)
          {
             return new Core.ModelUpdateReportLineInfo[0];
          }
          else
          {
            List<Core.ModelUpdateReportLineInfo> list = new List<Core.ModelUpdateReportLineInfo>();
            for (int i = 0; i < input.Length; i++)
            {
              list.Add(ToCore_ModelUpdateReportLineInfo(input[i]));
            }
            return list.ToArray();
          }
        }
        
        public static Interface.ModelUpdateReportLineInfo[] ToInterface_Array_ModelUpdateReportLineInfo(Core.ModelUpdateReportLineInfo[] input)
        {
          if (input == null)
          {
             return new Interface.ModelUpdateReportLineInfo[0];
          }
          else
          {
            List<Interface.ModelUpdateReportLineInfo> list = new List<Interface.ModelUpdateReportLineInfo>();
            for (int i = 0; i < input.Length; i++)
            {
              list.Add(ToInterface_ModelUpdateReportLineInfo(input[i]));
            }
            return list.ToArray();
          }
        }
        
        /// <summary>
        /// Copies the four string properties and the MinValue and MaxValue bounds unchanged.
        /// Nothing checks that MinValue is at most MaxValue, so a range with MinValue 10 and
        /// MaxValue 5 is converted as is. A null input throws NullReferenceException.
        /// </summary>
        public static Core.NumberRangeInfo ToCore_NumberRangeInfo(Interface.NumberRangeInfo input)
        {
            return new Core.NumberRangeInfo()
            {
                 Id = ToCore_String(input.Id),
                 Name = ToCore_String(input.Name),
                 DisplayName = ToCore_String(input.DisplayName),
                 Description = ToCore_String(input.Description),
                 MinValue = ToCore_Int64(input.MinValue),
                 MaxValue = ToCore_Int64(input.MaxValue)
            };
         }
         
        /// <summary>
        /// Reverse of ToCore_NumberRangeInfo, with the bounds passed through ToInterface_Int64
        /// unchanged and no null check on the input.
        /// </summary>
        public static Interface.NumberRangeInfo ToInterface_NumberRangeInfo(Core.NumberRangeInfo input)
        {
            return new Interface.NumberRangeInfo()
            {
                 Id = ToInterface_String(input.Id),
                 Name = ToInterface_String(input.Name),
                 DisplayName = ToInterface_String(input.DisplayName),
                 Description = ToInterface_String(input.Description),
                 MinValue = ToInterface_Int64(input.MinValue),
                 MaxValue = ToInterface_Int64(input.MaxValue)
            };
         }
         
        /// <summary>
        /// Null gives a zero-length array, and a null element throws inside ToCore_NumberRangeInfo.
        /// </summary>
        public static Core.NumberRangeInfo[] ToCore_Array_NumberRangeInfo(Interface.NumberRangeInfo[] input)
        {
          if (input == null)
          {
             return new Core.NumberRangeInfo[0];
          }
          else
          {
            List<Core.NumberRangeInfo> list = new List<Core.NumberRangeInfo>();
            for (int i = 0; i < input.Length; i++)
            {
              list.Add(ToCore_NumberRangeInfo(input[i]));
            }
            return list.ToArray();
          }
        }
        
        public static Interface.NumberRangeInfo[] ToInterface_Array_NumberRangeInfo(Core.NumberRangeInfo[] input)
        {
          if (input == null)
          {
             return new Interface.NumberRangeInfo[0];
          }
          else
          {
            List<Interface.NumberRangeInfo> list = new List<Interface.NumberRangeInfo>();
            for (int i = 0; i < input.Length; i++)
            {
              list.Add(ToInterface_NumberRangeInfo(input[i]));
            }
            return list.ToArray();
          }
        }
        
        /// <summary>
        /// Converts ObjInfo through ToCore_ObjectInfoEx and AttrValues through
        /// ToCore_Array_AttrValueInfo. The input itself is read without a null check, so a null
        /// detail throws NullReferenceException.
        /// </summary>
        public static Core.ObjectDetail ToCore_ObjectDetail(Interface.ObjectDetail input)
        {
            return new Core.ObjectDetail()
            {
                 ObjInfo = ToCore_ObjectInfoEx(input.ObjInfo),
                 AttrValues = ToCore_Array_AttrValueInfo(input.AttrValues)
            };
         }
         
        /// <summary>
        /// Reverse of ToCore_ObjectDetail, converting ObjInfo and AttrValues through their
        /// ToInterface_ converters. A null detail throws NullReferenceException.
        /// </summary>
        public static Interface.ObjectDetail ToInterface_ObjectDetail(Core.ObjectDetail input)
        {
            return new Interface.ObjectDetail()
            {
                 ObjInfo = ToInterface_ObjectInfoEx(input.ObjInfo),
                 AttrValues = ToInterface_Array_AttrValueInfo(input.AttrValues)
            };
         }
         }
    }
}
