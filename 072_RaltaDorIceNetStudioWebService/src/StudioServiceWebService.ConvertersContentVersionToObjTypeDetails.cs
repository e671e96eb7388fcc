#region Using directives

using System;
using System.Web;
using System.Web.Services;
using System.Collections.Generic;

// RaltaDor using directives
using RaltaDor.IceNet.Web.Service.TicketBased;

#endregion

namespace RaltaDor.IceNet.Studio.Web.Service
{
    // CLASS: StudioServiceWebService
    //*************************************************************************
    /// <summary>
    /// Webservice for Studio.
    /// </summary>
    public partial class StudioServiceWebService : TicketBasedWebService
    {
        #region Nested types
        // CLASS: Convert
        //*********************************************************************
        /// <summary>
        /// Converts domain entity objects to webservice transfer objects and vica versa.
        /// </summary>
        internal static partial class Convert
        {
        #region ToCore conversion methods
        // METHOD: ToCore_ContentVersionInfo
        //*********************************************************************
        /// <summary>
        /// Converts WS_ContentVersionInfo webservice transfer objects
        /// to <see cref="ContentVersionInfo"/> domain entities.
        /// </summary>
        public static RaltaDor.IceNet.Domain.Development.Service.ContentVersionInfo ToCore_ContentVersionInfo(
            ContentVersionInfo input)
        {
            // Input must not be null: there is no null guard, so a null version reaches the member
            // access and throws NullReferenceException, unlike ToCore_FileContentInfo, which
            // returns null.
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
                Hash = ToCore_String(input.Hash)
            };
        }
        
        // METHOD: ToCore_DateTime
        //*********************************************************************
        /// <summary>
        /// Converts DateTime objects
        /// to <see cref=""/> domain entities.
        /// </summary>
        public static DateTime ToCore_DateTime(DateTime input)
        {
            // The value is returned as received, without changing its Kind, which is why outgoing
            // values are marked as UTC in ToWS_DateTime.
            return input;
        }
        
        // METHOD: ToCore_Direction
        //*********************************************************************
        /// <summary>
        /// Converts WS_Direction webservice transfer objects
        /// to <see cref=""/> domain entities.
        /// </summary>
        public static RaltaDor.IceNet.Domain.Development.Service.Direction ToCore_Direction(
            Direction input)
        {
            // Only the named members are mapped; any other numeric value cast to the enum, such as
            // (Direction)5, falls to the default branch and throws rather than being passed
            // through.
            switch (input)
            {
                case Direction.From:
                    return RaltaDor.IceNet.Domain.Development.Service.Direction.From;
                case Direction.To:
                    return RaltaDor.IceNet.Domain.Development.Service.Direction.To;
                default:
                    // ArgumentException names "input" as the parameter, so the caller sees which
                    // argument held the unmapped value.
                    throw new ArgumentException("Unexpected value!", "input");
            }
        }
        
        // METHOD: ToCore_DocumentableItemType
        //*********************************************************************
        /// <summary>
        /// Converts WS_DocumentableItemType webservice transfer objects
        /// to <see cref=""/> domain entities.
        /// </summary>
        public static RaltaDor.IceNet.Domain.Development.Service.DocumentableItemType ToCore_DocumentableItemType(
            DocumentableItemType input)
        {
            // Cases are matched by member, not by numeric value, so the two enums may number their
            // members differently; a member added to one enum must be added here or it throws.
            switch (input)
            {
                case DocumentableItemType.Package:
                    return RaltaDor.IceNet.Domain.Development.Service.DocumentableItemType.Package;
                case DocumentableItemType.AttrType:
                    return RaltaDor.IceNet.Domain.Development.Service.DocumentableItemType.AttrType;
                case DocumentableItemType.ObjType:
                    return RaltaDor.IceNet.Domain.Development.Service.DocumentableItemType.ObjType;
                case DocumentableItemType.RelType:
                    return RaltaDor.IceNet.Domain.Development.Service.DocumentableItemType.RelType;
                case DocumentableItemType.ObjAttrDef:
                    return RaltaDor.IceNet.Domain.Development.Service.DocumentableItemType.ObjAttrDef;
                case DocumentableItemType.RelAttrDef:
                    return RaltaDor.IceNet.Domain.Development.Service.DocumentableItemType.RelAttrDef;
                default:
                    throw new ArgumentException("Unexpected value!", "input");
            }
        }
        
        // METHOD: ToCore_DocumentationInfo
        //*********************************************************************
        /// <summary>
        /// Converts WS_DocumentationInfo webservice transfer objects
        /// to <see cref="DocumentationInfo"/> domain entities.
        /// </summary>
        public static RaltaDor.IceNet.Domain.Development.Service.DocumentationInfo ToCore_DocumentationInfo(
            DocumentationInfo input)
        {
            // Input must not be null; the five strings pass through unchanged, null included.
            return new RaltaDor.IceNet.Domain.Development.Service.DocumentationInfo
            {
                Id = ToCore_String(input.Id),
                Name = ToCore_String(input.Name),
                Description = ToCore_String(input.Description),
                FolderId = ToCore_String(input.FolderId),
                FolderName = ToCore_String(input.FolderName)
            };
        }
        
        // METHOD: ToCore_DocumentionFormat
        //*********************************************************************
        /// <summary>
        /// Converts WS_DocumentionFormat webservice transfer objects
        /// to <see cref=""/> domain entities.
        /// </summary>
        public static RaltaDor.IceNet.Domain.Development.Service.DocumentionFormat ToCore_DocumentionFormat(
            DocumentionFormat input)
        {
            // Only Html and XslFo are accepted; a new format added to either enum throws until a
            // case is added here and in ToWS_DocumentionFormat.
            switch (input)
            {
                case DocumentionFormat.Html:
                    return RaltaDor.IceNet.Domain.Development.Service.DocumentionFormat.Html;
                case DocumentionFormat.XslFo:
                    return RaltaDor.IceNet.Domain.Development.Service.DocumentionFormat.XslFo;
                default:
                    throw new ArgumentException("Unexpected value!", "input");
            }
        }
        
        // METHOD: ToCore_FileContentFilterInfo
        //*********************************************************************
        /// <summary>
        /// Converts WS_FileContentFilterInfo webservice transfer objects
        /// to <see cref="FileContentFilterInfo"/> domain entities.
        /// </summary>
        public static RaltaDor.IceNet.Domain.Development.Service.FileContentFilterInfo ToCore_FileContentFilterInfo(
            FileContentFilterInfo input)
        {
            // A null filter maps to null rather than to an empty filter, so callers must treat
            // null as "no filter object" themselves.
            if (input == null)
            {
                return null;
            }

            RaltaDor.IceNet.Domain.Development.Service.FileContentFilterInfo ret = new RaltaDor.IceNet.Domain.Development.Service.FileContentFilterInfo();
            
            // Each Filter* flag is copied separately from its value, so the domain side receives
            // every value whether or not its flag is set; a value alone never switches a filter
            // on.
            ret.FilterOlderThan = ToCore_Boolean(input.FilterOlderThan);
            // The DateTime passes through unchanged, including its Kind, so OlderThan carries
            // whatever Kind the deserializer produced and is not normalised to UTC here.
            ret.OlderThan = ToCore_DateTime(input.OlderThan);
            ret.FilterNewerThan = ToCore_Boolean(input.FilterNewerThan);
            // NewerThan is copied even when FilterNewerThan is false, so the value always arrives,
            // and only the flag tells whether it is meant to be applied.
            ret.NewerThan = ToCore_DateTime(input.NewerThan);
            ret.FilterHashEquals = ToCore_Boolean(input.FilterHashEquals);
            ret.HashEquals = ToCore_String(input.HashEquals);
            ret.FilterHashStartsWith = ToCore_Boolean(input.FilterHashStartsWith);
            ret.HashStartsWith = ToCore_String(input.HashStartsWith);
            ret.FilterUnreferenced = ToCore_Boolean(input.FilterUnreferenced);
            ret.FilterUuidGreaterThan = ToCore_Boolean(input.FilterUuidGreaterThan);
            ret.UuidGreaterThan = ToCore_String(input.UuidGreaterThan);
            // The flag name FilterUuidUuidStartsWith pairs with the value UuidStartsWith; the two
            // names differ, so both must be renamed together on each side to keep the pairing.
            ret.FilterUuidUuidStartsWith = ToCore_Boolean(input.FilterUuidUuidStartsWith);
            ret.UuidStartsWith = ToCore_String(input.UuidStartsWith);

            return ret;
        }
        
        // METHOD: ToCore_FileContentInfo
        //*********************************************************************
        /// <summary>
        /// Converts WS_FileContentInfo webservice transfer objects
        /// to <see cref="FileContentInfo"/> domain entities.
        /// </summary>
        public static RaltaDor.IceNet.Domain.Development.Service.FileContentInfo ToCore_FileContentInfo(
            FileContentInfo input)
        {
            if (input == null)
            {
                return null;
            }

            // Only the eight listed members are copied; a member added to either FileContentInfo
            // type stays at its default until it is mapped here and in ToWS_FileContentInfo.
            return new RaltaDor.IceNet.Domain.Development.Service.FileContentInfo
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
        
        // METHOD: ToCore_FileContentUsageInfo
        //*********************************************************************
        /// <summary>
        /// Converts WS_FileContentUsageInfo webservice transfer objects
        /// to <see cref="FileContentUsageInfo"/> domain entities.
        /// </summary>
        public static RaltaDor.IceNet.Domain.Development.Service.FileContentUsageInfo ToCore_FileContentUsageInfo(
            FileContentUsageInfo input)
        {
            if (input == null)
            {
                return null;
            }

            RaltaDor.IceNet.Domain.Development.Service.FileContentUsageInfo ret = new RaltaDor.IceNet.Domain.Development.Service.FileContentUsageInfo();
            
            // File is converted as an ObjectInfoEx, the same type used for ordinary objects, so
            // any field added to ObjectInfoEx must be mapped in both of its converters to reach
            // this usage record too.
            ret.File = ToCore_ObjectInfoEx(input.File);
            // FileContentUsageInfo only guards its own reference; a null File or Version inside it
            // reaches ToCore_ObjectInfoEx or ToCore_ContentVersionInfo, which have no null guard
            // and throw.
            ret.Version = ToCore_ContentVersionInfo(input.Version);

            return ret;
        }
        
        // METHOD: ToCore_FolderInfoEx
        //*********************************************************************
        /// <summary>
        /// Converts WS_FolderInfoEx webservice transfer objects
        /// to <see cref="FolderInfoEx"/> domain entities.
        /// </summary>
        public static RaltaDor.IceNet.Domain.Development.Service.FolderInfoEx ToCore_FolderInfoEx(
            FolderInfoEx input)
        {
            // Input must not be null; the timestamps are strings and pass through without parsing.
            return new RaltaDor.IceNet.Domain.Development.Service.FolderInfoEx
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
        
        // METHOD: ToCore_Int32
        //*********************************************************************
        /// <summary>
        /// Converts Int32
        /// to <see cref=""/> domain entities.
        /// </summary>
        public static int ToCore_Int32(int input)
        {
            return input;
        }
        
        // METHOD: ToCore_Int64
        //*********************************************************************
        /// <summary>
        /// Converts Int64
        /// to <see cref=""/> domain entities.
        /// </summary>
        public static long ToCore_Int64(long input)
        {
            return input;
        }
        
        // METHOD: ToCore_Array_Int64
        //*********************************************************************
        /// <summary>
        /// Converts an array of <see cref=""/> 
        /// to an array of <see cref=""/> domain entities.
        /// An empty array is returned if input is <i>null</i>.
        /// </summary>
        public static long[] ToCore_Array_Int64(long[] input)
        {
            // Null becomes a new empty array, but non-null input is returned as the same array
            // instance, so changes made to the result also change the caller's array.
            if (input == null)
            {
                return new long[0];
            }

            return input;
        }
        
        // METHOD: ToCore_String
        //*********************************************************************
        /// <summary>
        /// Converts String
        /// to <see cref=""/> domain entities.
        /// </summary>
        public static String ToCore_String(String input)
        {
            // Strings pass through unchanged, so null stays null and an empty string stays empty.
            return input;
        }
        
        // METHOD: ToCore_ModelUpdateReportLineInfo
        //*********************************************************************
        /// <summary>
        /// Converts WS_ModelUpdateReportLineInfo webservice transfer objects
        /// to <see cref="ModelUpdateReportLineInfo"/> domain entities.
        /// </summary>
        public static RaltaDor.IceNet.Domain.Development.Service.ModelUpdateReportLineInfo ToCore_ModelUpdateReportLineInfo(
            ModelUpdateReportLineInfo input)
        {
            // Level is copied as an int with no range check, so negative or large levels pass
            // through unchanged.
            return new RaltaDor.IceNet.Domain.Development.Service.ModelUpdateReportLineInfo
            {
                Level = ToCore_Int32(input.Level),
                IsHighlighted = ToCore_Boolean(input.IsHighlighted),
                Text = ToCore_String(input.Text)
            };
        }
        
        // METHOD: ToCore_NumberRangeInfo
        //*********************************************************************
        /// <summary>
        /// Converts WS_NumberRangeInfo webservice transfer objects
        /// to <see cref="NumberRangeInfo"/> domain entities.
        /// </summary>
        public static RaltaDor.IceNet.Domain.Development.Service.NumberRangeInfo ToCore_NumberRangeInfo(
            NumberRangeInfo input)
        {
            // MinValue and MaxValue are copied as given, with no check that MinValue is not above
            // MaxValue; any ordering rule must be kept by the caller.
            return new RaltaDor.IceNet.Domain.Development.Service.NumberRangeInfo
            {
                Id = ToCore_String(input.Id),
                Name = ToCore_String(input.Name),
                DisplayName = ToCore_String(input.DisplayName),
                Description = ToCore_String(input.Description),
                MinValue = ToCore_Int64(input.MinValue),
                MaxValue = ToCore_Int64(input.MaxValue)
            };
        }
        
        // METHOD: ToCore_ObjectDetail
        //*********************************************************************
        /// <summary>
        /// Converts WS_ObjectDetail webservice transfer objects
        /// to <see cref="ObjectDetail"/> domain entities.
        /// </summary>
        public static RaltaDor.IceNet.Domain.Development.Service.ObjectDetail ToCore_ObjectDetail(
            ObjectDetail input)
        {
            // Input must not be null; ObjInfo must not be null either, because ToCore_ObjectInfoEx
            // has no null guard, while AttrValues is handled by its own array converter.
            return new RaltaDor.IceNet.Domain.Development.Service.ObjectDetail
            {
                ObjInfo = ToCore_ObjectInfoEx(input.ObjInfo),
                AttrValues = ToCore_Array_AttrValueInfo(input.AttrValues)
            };
        }
        
        // METHOD: ToCore_ObjectInfoEx
        //*********************************************************************
        /// <summary>
        /// Converts WS_ObjectInfoEx webservice transfer objects
        /// to <see cref="ObjectInfoEx"/> domain entities.
        /// </summary>
        public static RaltaDor.IceNet.Domain.Development.Service.ObjectInfoEx ToCore_ObjectInfoEx(
            ObjectInfoEx input)
        {
            // IsFile is the only non-string member; the timestamps such as CreatedOn and LockedOn
            // travel as strings, not DateTime, so no Kind or time-zone handling applies to them.
            return new RaltaDor.IceNet.Domain.Development.Service.ObjectInfoEx
            {
                Id = ToCore_String(input.Id),
                Name = ToCore_String(input.Name),
                Description = ToCore_String(input.Description),
                ObjTypeId = ToCore_String(input.ObjTypeId),
                ObjTypeName = ToCore_String(input.ObjTypeName),
                ObjTypeDisplayName = ToCore_String(input.ObjTypeDisplayName),
                FolderId = ToCore_String(input.FolderId),
                CreatedBy = ToCore_String(input.CreatedBy),
                CreatedOn = ToCore_String(input.CreatedOn),
                ChangedBy = ToCore_String(input.ChangedBy),
                ChangedOn = ToCore_String(input.ChangedOn),
                LockedBy = ToCore_String(input.LockedBy),
                LockedOn = ToCore_String(input.LockedOn),
                IsFile = ToCore_Boolean(input.IsFile)
            };
        }
        
        // METHOD: ToCore_ObjTypeDetails
        //*********************************************************************
        /// <summary>
        /// Converts WS_ObjTypeDetails webservice transfer objects
        /// to <see cref="ObjTypeDetails"/> domain entities.
        /// </summary>
        public static RaltaDor.IceNet.Domain.Development.Service.ObjTypeDetails ToCore_ObjTypeDetails(
            ObjTypeDetails input)
        {
            // ObjTypeInfo is converted on its own, apart from the SuperTypes array, so the type
            // and its super types stay separate in the domain entity.
            return new RaltaDor.IceNet.Domain.Development.Service.ObjTypeDetails
            {
                ObjTypeInfo = ToCore_ObjTypeInfo(input.ObjTypeInfo),
                SuperTypes = ToCore_Array_ObjTypeInfo(input.SuperTypes),
                AttrDefsInfo = ToCore_Array_AttrDefInfo(input.AttrDefsInfo)
            };
        }
        
        // METHOD: ToCore_Array_FileContentInfo
        //*********************************************************************
        /// <summary>
        /// Converts an array of <see cref="FileContentInfo"/> 
        /// to an array of <see cref="FileContentInfo"/> domain entities.
        /// An empty array is returned if input is <i>null</i>.
        /// </summary>
        public static RaltaDor.IceNet.Domain.Development.Service.FileContentInfo[] ToCore_Array_FileContentInfo(
            FileContentInfo[] input)
        {
            // Null and empty input both produce an empty array, so callers never receive null from
            // this method.
            if (input == null)
            {
                return new RaltaDor.IceNet.Domain.Development.Service.FileContentInfo[0];
            }

            // The list grows one element per input entry, so the returned array has exactly
            // input.Length entries in the same order.
            List<RaltaDor.IceNet.Domain.Development.Service.FileContentInfo> ret = new List<RaltaDor.IceNet.Domain.Development.Service.FileContentInfo>();
            for (int i = 0; i < input.Length; ++i)
            {
                // A null element is kept as a null element, because ToCore_FileContentInfo returns
                // null for null; the output has the same length and order as the input.
                ret.Add(ToCore_FileContentInfo(input[i]));
            }
            return ret.ToArray();
        }
        
        // METHOD: ToCore_Array_ContentVersionInfo
        //*********************************************************************
        /// <summary>
        /// Converts an array of <see cref="ContentVersionInfo"/> 
        /// to an array of <see cref="ContentVersionInfo"/> domain entities.
        /// An empty array is returned if input is <i>null</i>.
        /// </summary>
        public static RaltaDor.IceNet.Domain.Development.Service.ContentVersionInfo[] ToCore_Array_ContentVersionInfo(
            ContentVersionInfo[] input)
        {
            if (input == null)
            {
                return new RaltaDor.IceNet.Domain.Development.Service.ContentVersionInfo[0];
            }

            List<RaltaDor.IceNet.Domain.Development.Service.ContentVersionInfo> ret = new List<RaltaDor.IceNet.Domain.Development.Service.ContentVersionInfo>();
            for (int i = 0; i < input.Length; ++i)
            {
                // A null element throws here, because ToCore_ContentVersionInfo has no null guard;
                // elements keep their input order.
                ret.Add(ToCore_ContentVersionInfo(input[i]));
            }
            return ret.ToArray();
        }
        
        // METHOD: ToCore_Array_DocumentationInfo
        //*********************************************************************
        /// <summary>
        /// Converts an array of <see cref="DocumentationInfo"/> 
        /// to an array of <see cref="DocumentationInfo"/> domain entities.
        /// An empty array is returned if input is <i>null</i>.
        /// </summary>
        public static RaltaDor.IceNet.Domain.Development.Service.DocumentationInfo[] ToCore_Array_DocumentationInfo(
            DocumentationInfo[] input)
        {
            if (input == null)
            {
                return new RaltaDor.IceNet.Domain.Development.Service.DocumentationInfo[0];
            }

            List<RaltaDor.IceNet.Domain.Development.Service.DocumentationInfo> ret = new List<RaltaDor.IceNet.Domain.Development.Service.DocumentationInfo>();
            for (int i = 0; i < input.Length; ++i)
            {
                // A null element throws, because ToCore_DocumentationInfo reads input members
                // without a guard.
                ret.Add(ToCore_DocumentationInfo(input[i]));
            }
            return ret.ToArray();
        }
        
        // METHOD: ToCore_Array_FileContentUsageInfo
        //*********************************************************************
        /// <summary>
        /// Converts an array of <see cref="FileContentUsageInfo"/> 
        /// to an array of <see cref="FileContentUsageInfo"/> domain entities.
        /// An empty array is returned if input is <i>null</i>.
        /// </summary>
        public static RaltaDor.IceNet.Domain.Development.Service.FileContentUsageInfo[] ToCore_Array_FileContentUsageInfo(
            FileContentUsageInfo[] input)
        {
            if (input == null)
            {
                return new RaltaDor.IceNet.Domain.Development.Service.FileContentUsageInfo[0];
            }

            List<RaltaDor.IceNet.Domain.Development.Service.FileContentUsageInfo> ret = new List<RaltaDor.IceNet.Domain.Development.Service.FileContentUsageInfo>();
            for (int i = 0; i < input.Length; ++i)
            {
                // A null element is kept as null, since ToCore_FileContentUsageInfo returns null
                // for null; the output matches the input index for index.
                ret.Add(ToCore_FileContentUsageInfo(input[i]));
            }
            return ret.ToArray();
        }
        
        // METHOD: ToCore_Array_FolderInfoEx
        //*********************************************************************
        /// <summary>
        /// Converts an array of <see cref="FolderInfoEx"/> 
        /// to an array of <see cref="FolderInfoEx"/> domain entities.
        /// An empty array is returned if input is <i>null</i>.
        /// </summary>
        public static RaltaDor.IceNet.Domain.Development.Service.FolderInfoEx[] ToCore_Array_FolderInfoEx(
            FolderInfoEx[] input)
        {
            if (input == null)
            {
                return new RaltaDor.IceNet.Domain.Development.Service.FolderInfoEx[0];
            }

            List<RaltaDor.IceNet.Domain.Development.Service.FolderInfoEx> ret = new List<RaltaDor.IceNet.Domain.Development.Service.FolderInfoEx>();
            for (int i = 0; i < input.Length; ++i)
            {
                // A null element throws, because ToCore_FolderInfoEx has no null guard.
                ret.Add(ToCore_FolderInfoEx(input[i]));
            }
            return ret.ToArray();
        }
        
        // METHOD: ToCore_Array_ModelUpdateReportLineInfo
        //*********************************************************************
        /// <summary>
        /// Converts an array of <see cref="ModelUpdateReportLineInfo"/> 
        /// to an array of <see cref="ModelUpdateReportLineInfo"/> domain entities.
        /// An empty array is returned if input is <i>null</i>.
        /// </summary>
        public static RaltaDor.IceNet.Domain.Development.Service.ModelUpdateReportLineInfo[] ToCore_Array_ModelUpdateReportLineInfo(
            ModelUpdateReportLineInfo[] input)
        {
            if (input == null)
            {
                return new RaltaDor.IceNet.Domain.Development.Service.ModelUpdateReportLineInfo[0];
            }

            List<RaltaDor.IceNet.Domain.Development.Service.ModelUpdateReportLineInfo> ret = new List<RaltaDor.IceNet.Domain.Development.Service.ModelUpdateReportLineInfo>();
            for (int i = 0; i < input.Length; ++i)
            {
                // A null element throws, because ToCore_ModelUpdateReportLineInfo reads its
                // members directly; line order is preserved, which keeps a report in its original
                // sequence.
                ret.Add(ToCore_ModelUpdateReportLineInfo(input[i]));
            }
            return ret.ToArray();
        }
        
        // METHOD: ToCore_Array_NumberRangeInfo
        //*********************************************************************
        /// <summary>
        /// Converts an array of <see cref="NumberRangeInfo"/> 
        /// to an array of <see cref="NumberRangeInfo"/> domain entities.
        /// An empty array is returned if input is <i>null</i>.
        /// </summary>
        public static RaltaDor.IceNet.Domain.Development.Service.NumberRangeInfo[] ToCore_Array_NumberRangeInfo(
            NumberRangeInfo[] input)
        {
            if (input == null)
            {
                return new RaltaDor.IceNet.Domain.Development.Service.NumberRangeInfo[0];
            }

            List<RaltaDor.IceNet.Domain.Development.Service.NumberRangeInfo> ret = new List<RaltaDor.IceNet.Domain.Development.Service.NumberRangeInfo>();
            for (int i = 0; i < input.Length; ++i)
            {
                // A null element throws, because ToCore_NumberRangeInfo has no null guard.
                ret.Add(ToCore_NumberRangeInfo(input[i]));
            }
            return ret.ToArray();
        }
        
        // METHOD: ToCore_Array_ObjectInfoEx
        //*********************************************************************
        /// <summary>
        /// Converts an array of <see cref="ObjectInfoEx"/> 
        /// to an array of <see cref="ObjectInfoEx"/> domain entities.
        /// An empty array is returned if input is <i>null</i>.
        /// </summary>
        public static RaltaDor.IceNet.Domain.Development.Service.ObjectInfoEx[] ToCore_Array_ObjectInfoEx(
            ObjectInfoEx[] input)
        {
            if (input == null)
            {
                return new RaltaDor.IceNet.Domain.Development.Service.ObjectInfoEx[0];
            }

            List<RaltaDor.IceNet.Domain.Development.Service.ObjectInfoEx> ret = new List<RaltaDor.IceNet.Domain.Development.Service.ObjectInfoEx>();
            for (int i = 0; i < input.Length; ++i)
            {
                // A null element throws, because ToCore_ObjectInfoEx has no null guard.
                ret.Add(ToCore_ObjectInfoEx(input[i]));
            }
            return ret.ToArray();
        }
        
        // METHOD: ToCore_Array_ObjTypeDetails
        //*********************************************************************
        /// <summary>
        /// Converts an array of <see cref="ObjTypeDetails"/> 
        /// to an array of <see cref="ObjTypeDetails"/> domain entities.
        /// An empty array is returned if input is <i>null</i>.
        /// </summary>
        public static RaltaDor.IceNet.Domain.Development.Service.ObjTypeDetails[] ToCore_Array_ObjTypeDetails(
            ObjTypeDetails[] input)
        {
            if (input == null)
            {
                return new RaltaDor.IceNet.Domain.Development.Service.ObjTypeDetails[0];
            }

            List<RaltaDor.IceNet.Domain.Development.Service.ObjTypeDetails> ret = new List<RaltaDor.IceNet.Domain.Development.Service.ObjTypeDetails>();
            for (int i = 0; i < input.Length; ++i)
            {
                // A null element throws, because ToCore_ObjTypeDetails reads input members without
                // a guard.
                ret.Add(ToCore_ObjTypeDetails(input[i]));
            }
            return ret.ToArray();
        }
        
        // METHOD: ToCore_Dictionary_String_String
        //*********************************************************************
        /// <summary>
        /// Converts array of <see cref="Dictionary{String,String}"/> 
        /// to <see cref="Dictionary{String,String}"/> domain entities.
        /// An empty dictionary is returned if input is <i>null</i>.
        /// </summary>
        public static Dictionary<String,String> ToCore_Dictionary_String_String(
            KeyValuePair_String_String[] input)
        {
            // The result dictionary is created before the null check so that null input and an
            // empty array both return an empty, non-null dictionary.
            Dictionary<String,String> ret = new Dictionary<String,String>();
            
            if (input == null)
            {
                return ret;
            }

            // Pairs are added in array order, but the resulting dictionary gives no order
            // guarantee, so order is not meaningful after this step.
            foreach (KeyValuePair_String_String wsPair in input)
            {
                // Dictionary.Add throws ArgumentException on a duplicate key and
                // ArgumentNullException on a null key, so a pair list with repeated or null keys
                // fails the whole conversion instead of keeping one value; a null element in the
                // array throws on wsPair.Key.
                ret.Add(ToCore_String(wsPair.Key), ToCore_String(wsPair.Value));
            }

            return ret;
        }
        
        // METHOD: ToCore_List_FileContentInfo
        //*********************************************************************
        /// <summary>
        /// Converts List&lt;<see cref="FileContentInfo"/>&gt; 
        /// to List&lt;<see cref="FileContentInfo"/>&gt; domain entities.
        /// An empty list is returned if input is <i>null</i>.
        /// </summary>
        public static List<RaltaDor.IceNet.Domain.Development.Service.FileContentInfo> ToCore_List_FileContentInfo(
            List<FileContentInfo> input)
        {
            // Null input returns a fresh empty list, never null, so callers can iterate without
            // checking.
            if (input == null)
            {
                return new List<RaltaDor.IceNet.Domain.Development.Service.FileContentInfo>();
            }

            List<RaltaDor.IceNet.Domain.Development.Service.FileContentInfo> ret = new List<RaltaDor.IceNet.Domain.Development.Service.FileContentInfo>();
            
            for (int i = 0; i < input.Count; ++i)
            {
                // A null element stays null, since ToCore_FileContentInfo returns null for null; a
                // new list is built, so the input list is never shared with the result.
                ret.Add(ToCore_FileContentInfo(input[i]));
            }

            return ret;
        }
        #endregion
        
        #region WS_ conversion methods
        // METHOD: ToWS_ContentVersionInfo
        //*********************************************************************
        /// <summary>
        /// Converts <see cref="ContentVersionInfo"/> domain entities
        /// to WS_ContentVersionInfo webservice transfer objects.
        /// </summary>
        public static ContentVersionInfo ToWS_ContentVersionInfo(
            RaltaDor.IceNet.Domain.Development.Service.ContentVersionInfo input)
        {
            // Input must not be null, because members are read without a guard; every member
            // copied by ToCore_ContentVersionInfo is copied back here.
            ContentVersionInfo ret = new ContentVersionInfo();
            ret.Version = ToWS_Int64(input.Version);
            ret.Description = ToWS_String(input.Description);
            ret.FileName = ToWS_String(input.FileName);
            ret.VaultName = ToWS_String(input.VaultName);
            ret.CreatedBy = ToWS_String(input.CreatedBy);
            ret.CreatedOn = ToWS_String(input.CreatedOn);
            ret.ChangedBy = ToWS_String(input.ChangedBy);
            ret.ChangedOn = ToWS_String(input.ChangedOn);
            ret.Uuid = ToWS_String(input.Uuid);
            ret.Size = ToWS_Int64(input.Size);
            ret.Hash = ToWS_String(input.Hash);
            return ret;
        }
        
        // METHOD: ToWS_DateTime
        //*********************************************************************
        /// <summary>
        /// Converts DateTime objects
        /// to  domain entities.
        /// </summary>
        public static DateTime ToWS_DateTime(DateTime input)
        {
            // Mark as UTC, because the .NET client expects it.
            return DateTime.SpecifyKind(input, DateTimeKind.Utc);
        }
        
        // METHOD: ToWS_Direction
        //*********************************************************************
        /// <summary>
        /// Converts  domain entities
        /// to WS_Direction webservice transfer objects.
        /// </summary>
        public static Direction ToWS_Direction(
            RaltaDor.IceNet.Domain.Development.Service.Direction input)
        {
            // This mirrors ToCore_Direction, so a round trip of From or To returns the same
            // member, and both switches must change together.
            switch (input)
            {
                case RaltaDor.IceNet.Domain.Development.Service.Direction.From:
                    return Direction.From;
                case RaltaDor.IceNet.Domain.Development.Service.Direction.To:
                    return Direction.To;
                default:
                    throw new ArgumentException("Unexpected value!", "input");
            }
        }
        
        // METHOD: ToWS_DocumentableItemType
        //*********************************************************************
        /// <summary>
        /// Converts  domain entities
        /// to WS_DocumentableItemType webservice transfer objects.
        /// </summary>
        public static DocumentableItemType ToWS_DocumentableItemType(
            RaltaDor.IceNet.Domain.Development.Service.DocumentableItemType input)
        {
            // This mirrors ToCore_DocumentableItemType case for case; keeping the six cases in
            // step keeps round trips lossless.
            switch (input)
            {
                case RaltaDor.IceNet.Domain.Development.Service.DocumentableItemType.Package:
                    return DocumentableItemType.Package;
                case RaltaDor.IceNet.Domain.Development.Service.DocumentableItemType.AttrType:
                    return DocumentableItemType.AttrType;
                case RaltaDor.IceNet.Domain.Development.Service.DocumentableItemType.ObjType:
                    return DocumentableItemType.ObjType;
                case RaltaDor.IceNet.Domain.Development.Service.DocumentableItemType.RelType:
                    return DocumentableItemType.RelType;
                case RaltaDor.IceNet.Domain.Development.Service.DocumentableItemType.ObjAttrDef:
                    return DocumentableItemType.ObjAttrDef;
                case RaltaDor.IceNet.Domain.Development.Service.DocumentableItemType.RelAttrDef:
                    return DocumentableItemType.RelAttrDef;
                default:
                    throw new ArgumentException("Unexpected value!", "input");
            }
        }
        
        // METHOD: ToWS_DocumentationInfo
        //*********************************************************************
        /// <summary>
        /// Converts <see cref="DocumentationInfo"/> domain entities
        /// to WS_DocumentationInfo webservice transfer objects.
        /// </summary>
        public static DocumentationInfo ToWS_DocumentationInfo(
            RaltaDor.IceNet.Domain.Development.Service.DocumentationInfo input)
        {
            // Input must not be null; this mirrors ToCore_DocumentationInfo member for member.
            DocumentationInfo ret = new DocumentationInfo();
            ret.Id = ToWS_String(input.Id);
            ret.Name = ToWS_String(input.Name);
            ret.Description = ToWS_String(input.Description);
            ret.FolderId = ToWS_String(input.FolderId);
            ret.FolderName = ToWS_String(input.FolderName);
            return ret;
        }
        
        // METHOD: ToWS_DocumentionFormat
        //*********************************************************************
        /// <summary>
        /// Converts  domain entities
        /// to WS_DocumentionFormat webservice transfer objects.
        /// </summary>
        public static DocumentionFormat ToWS_DocumentionFormat(
            RaltaDor.IceNet.Domain.Development.Service.DocumentionFormat input)
        {
            // This mirrors ToCore_DocumentionFormat; an unmapped domain value throws rather than
            // reaching the client.
            switch (input)
            {
                case RaltaDor.IceNet.Domain.Development.Service.DocumentionFormat.Html:
                    return DocumentionFormat.Html;
                case RaltaDor.IceNet.Domain.Development.Service.DocumentionFormat.XslFo:
                    return DocumentionFormat.XslFo;
                default:
                    throw new ArgumentException("Unexpected value!", "input");
            }
        }
        
        // METHOD: ToWS_FileContentFilterInfo
        //*********************************************************************
        /// <summary>
        /// Converts <see cref="FileContentFilterInfo"/> domain entities
        /// to WS_FileContentFilterInfo webservice transfer objects.
        /// </summary>
        public static FileContentFilterInfo ToWS_FileContentFilterInfo(
            RaltaDor.IceNet.Domain.Development.Service.FileContentFilterInfo input)
        {
            // A null filter stays null here as well, which keeps the two directions symmetric for
            // an absent filter.
            if (input == null)
            {
                return null;
            }

            FileContentFilterInfo ret = new FileContentFilterInfo();
            
            ret.FilterOlderThan = ToWS_Boolean(input.FilterOlderThan);
            // SpecifyKind only relabels the value as UTC and never shifts the clock time, so a
            // local time of 14:00 goes out as 14:00 UTC; the conversion back into the domain
            // (ToCore_DateTime) keeps whatever Kind arrives and does not undo this relabelling.
            ret.OlderThan = ToWS_DateTime(input.OlderThan);
            ret.FilterNewerThan = ToWS_Boolean(input.FilterNewerThan);
            ret.NewerThan = ToWS_DateTime(input.NewerThan);
            ret.FilterHashEquals = ToWS_Boolean(input.FilterHashEquals);
            ret.HashEquals = ToWS_String(input.HashEquals);
            ret.FilterHashStartsWith = ToWS_Boolean(input.FilterHashStartsWith);
            ret.HashStartsWith = ToWS_String(input.HashStartsWith);
            ret.FilterUnreferenced = ToWS_Boolean(input.FilterUnreferenced);
            ret.FilterUuidGreaterThan = ToWS_Boolean(input.FilterUuidGreaterThan);
            ret.UuidGreaterThan = ToWS_String(input.UuidGreaterThan);
            ret.FilterUuidUuidStartsWith = ToWS_Boolean(input.FilterUuidUuidStartsWith);
            ret.UuidStartsWith = ToWS_String(input.UuidStartsWith);
            
            return ret;
        }
        
        // METHOD: ToWS_FileContentInfo
        //*********************************************************************
        /// <summary>
        /// Converts <see cref="FileContentInfo"/> domain entities
        /// to WS_FileContentInfo webservice transfer objects.
        /// </summary>
        public static FileContentInfo ToWS_FileContentInfo(
            RaltaDor.IceNet.Domain.Development.Service.FileContentInfo input)
        {
            if (input == null)
            {
                return null;
            }

            // These members mirror ToCore_FileContentInfo one for one, so a round trip returns
            // equal values.
            FileContentInfo ret = new FileContentInfo();
            ret.Uuid = ToWS_String(input.Uuid);
            ret.VaultName = ToWS_String(input.VaultName);
            ret.Size = ToWS_Int64(input.Size);
            ret.Hash = ToWS_String(input.Hash);
            ret.CreatedBy = ToWS_String(input.CreatedBy);
            ret.CreatedOn = ToWS_String(input.CreatedOn);
            ret.ChangedBy = ToWS_String(input.ChangedBy);
            ret.ChangedOn = ToWS_String(input.ChangedOn);
            return ret;
        }
        
        // METHOD: ToWS_FileContentUsageInfo
        //*********************************************************************
        /// <summary>
        /// Converts <see cref="FileContentUsageInfo"/> domain entities
        /// to WS_FileContentUsageInfo webservice transfer objects.
        /// </summary>
        public static FileContentUsageInfo ToWS_FileContentUsageInfo(
            RaltaDor.IceNet.Domain.Development.Service.FileContentUsageInfo input)
        {
            if (input == null)
            {
                return null;
            }

            FileContentUsageInfo ret = new FileContentUsageInfo();
            
            // File must not be null here, because ToWS_ObjectInfoEx reads its members without a
            // guard.
            ret.File = ToWS_ObjectInfoEx(input.File);
            // Version must not be null here, because ToWS_ContentVersionInfo reads its members
            // without a guard.
            ret.Version = ToWS_ContentVersionInfo(input.Version);
            
            return ret;
        }
        
        // METHOD: ToWS_FolderInfoEx
        //*********************************************************************
        /// <summary>
        /// Converts <see cref="FolderInfoEx"/> domain entities
        /// to WS_FolderInfoEx webservice transfer objects.
        /// </summary>
        public static FolderInfoEx ToWS_FolderInfoEx(
            RaltaDor.IceNet.Domain.Development.Service.FolderInfoEx input)
        {
            // Input must not be null; this mirrors ToCore_FolderInfoEx member for member.
            FolderInfoEx ret = new FolderInfoEx();
            ret.Id = ToWS_String(input.Id);
            ret.Name = ToWS_String(input.Name);
            ret.Description = ToWS_String(input.Description);
            ret.CreatedBy = ToWS_String(input.CreatedBy);
            ret.CreatedOn = ToWS_String(input.CreatedOn);
            ret.ChangedBy = ToWS_String(input.ChangedBy);
            ret.ChangedOn = ToWS_String(input.ChangedOn);
            return ret;
        }
        
        // METHOD: ToWS_Int32
        //*********************************************************************
        /// <summary>
        /// Converts  domain entities
        /// to WS_Int32 webservice transfer objects.
        /// </summary>
        public static int ToWS_Int32(int input)
        {
            return input;
        }
        
        // METHOD: ToWS_Int64
        //*********************************************************************
        /// <summary>
        /// Converts  domain entities
        /// to WS_Int64 webservice transfer objects.
        /// </summary>
        public static long ToWS_Int64(long input)
        {
            return input;
        }
        
        // METHOD: ToWS_Array_Int64
        //*********************************************************************
        /// <summary>
        /// Converts an array of  domain entities
        /// to an array of  webservice transfer objects.
        /// An empty array is returned if input is <i>null</i>.
        /// </summary>
        public static long[] ToWS_Array_Int64(long[] input)
        {
            // As in ToCore_Array_Int64, a non-null array is returned as the same instance, not a
            // copy; only null is replaced by an empty array.
            if (input == null)
            {
                return new long[0];
            }

            return input;
        }
        
        // METHOD: ToWS_String
        //*********************************************************************
        /// <summary>
        /// Converts  domain entities
        /// to WS_String webservice transfer objects.
        /// </summary>
        public static String ToWS_String(String input)
        {
            // Strings pass through unchanged in this direction too, null included.
            return input;
        }
        
        // METHOD: ToWS_ModelUpdateReportLineInfo
        //*********************************************************************
        /// <summary>
        /// Converts <see cref="ModelUpdateReportLineInfo"/> domain entities
        /// to WS_ModelUpdateReportLineInfo webservice transfer objects.
        /// </summary>
        public static ModelUpdateReportLineInfo ToWS_ModelUpdateReportLineInfo(
            RaltaDor.IceNet.Domain.Development.Service.ModelUpdateReportLineInfo input)
        {
            // Input must not be null; the three members mirror ToCore_ModelUpdateReportLineInfo.
            ModelUpdateReportLineInfo ret = new ModelUpdateReportLineInfo();
            ret.Level = ToWS_Int32(input.Level);
            ret.IsHighlighted = ToWS_Boolean(input.IsHighlighted);
            ret.Text = ToWS_String(input.Text);
            return ret;
        }
        
        // METHOD: ToWS_NumberRangeInfo
        //*********************************************************************
        /// <summary>
        /// Converts <see cref="NumberRangeInfo"/> domain entities
        /// to WS_NumberRangeInfo webservice transfer objects.
        /// </summary>
        public static NumberRangeInfo ToWS_NumberRangeInfo(
            RaltaDor.IceNet.Domain.Development.Service.NumberRangeInfo input)
        {
            // Input must not be null; the range bounds are copied without validation.
            NumberRangeInfo ret = new NumberRangeInfo();
            ret.Id = ToWS_String(input.Id);
            ret.Name = ToWS_String(input.Name);
            ret.DisplayName = ToWS_String(input.DisplayName);
            ret.Description = ToWS_String(input.Description);
            // The range bounds pass through unchanged in both directions, so a round trip keeps
            // them exactly.
            ret.MinValue = ToWS_Int64(input.MinValue);
            ret.MaxValue = ToWS_Int64(input.MaxValue);
            return ret;
        }
        
        // METHOD: ToWS_ObjectDetail
        //*********************************************************************
        /// <summary>
        /// Converts <see cref="ObjectDetail"/> domain entities
        /// to WS_ObjectDetail webservice transfer objects.
        /// </summary>
        public static ObjectDetail ToWS_ObjectDetail(
            RaltaDor.IceNet.Domain.Development.Service.ObjectDetail input)
        {
            // Input and its ObjInfo must not be null, since neither this method nor
            // ToWS_ObjectInfoEx checks for null.
            ObjectDetail ret = new ObjectDetail();
            ret.ObjInfo = ToWS_ObjectInfoEx(input.ObjInfo);
            ret.AttrValues = ToWS_Array_AttrValueInfo(input.AttrValues);
            return ret;
        }
        
        // METHOD: ToWS_ObjectInfoEx
        //*********************************************************************
        /// <summary>
        /// Converts <see cref="ObjectInfoEx"/> domain entities
        /// to WS_ObjectInfoEx webservice transfer objects.
        /// </summary>
        public static ObjectInfoEx ToWS_ObjectInfoEx(
            RaltaDor.IceNet.Domain.Development.Service.ObjectInfoEx input)
        {
            ObjectInfoEx ret = new ObjectInfoEx();
            ret.Id = ToWS_String(input.Id);
            ret.Name = ToWS_String(input.Name);
            ret.Description = ToWS_String(input.Description);
            ret.ObjTypeId = ToWS_String(input.ObjTypeId);
            ret.ObjTypeName = ToWS_String(input.ObjTypeName);
            ret.ObjTypeDisplayName = ToWS_String(input.ObjTypeDisplayName);
            ret.FolderId = ToWS_String(input.FolderId);
            ret.CreatedBy = ToWS_String(input.CreatedBy);
            ret.CreatedOn = ToWS_String(input.CreatedOn);
            ret.ChangedBy = ToWS_String(input.ChangedBy);
            ret.ChangedOn = ToWS_String(input.ChangedOn);
            ret.LockedBy = ToWS_String(input.LockedBy);
            ret.LockedOn = ToWS_String(input.LockedOn);
            // This mirrors ToCore_ObjectInfoEx member for member; both lists must change together
            // to keep round trips lossless.
            ret.IsFile = ToWS_Boolean(input.IsFile);
            return ret;
        }
        
        // METHOD: ToWS_ObjTypeDetails
        //*********************************************************************
        /// <summary>
        /// Converts <see cref="ObjTypeDetails"/> domain entities
        /// to WS_ObjTypeDetails webservice transfer objects.
        /// </summary>
        public static ObjTypeDetails ToWS_ObjTypeDetails(
            RaltaDor.IceNet.Domain.Development.Service.ObjTypeDetails input)
        {
            // Input must not be null; the three members are converted independently by their own
            // converters.
            ObjTypeDetails ret = new ObjTypeDetails();
            ret.ObjTypeInfo = ToWS_ObjTypeInfo(input.ObjTypeInfo);
            ret.SuperTypes = ToWS_Array_ObjTypeInfo(input.SuperTypes);
            ret.AttrDefsInfo = ToWS_Array_AttrDefInfo(input.AttrDefsInfo);
            return ret;
        }
        
        // METHOD: ToWS_Array_FileContentInfo
        //*********************************************************************
        /// <summary>
        /// Converts an array of <see cref="FileContentInfo"/> domain entities
        /// to an array of WS_FileContentInfo webservice transfer objects.
        /// An empty array is returned if input is <i>null</i>.
        /// </summary>
        public static FileContentInfo[] ToWS_Array_FileContentInfo(
            RaltaDor.IceNet.Domain.Development.Service.FileContentInfo[] input)
        {
            if (input == null)
            {
                return new FileContentInfo[0];
            }

            List<FileContentInfo> ret = new List<FileContentInfo>();
            for (int i = 0; i < input.Length; ++i)
            {
                // A null element stays null, because ToWS_FileContentInfo returns null for null;
                // length and order match the input.
                ret.Add(ToWS_FileContentInfo(input[i]));
            }
            return ret.ToArray();
        }
        
        // METHOD: ToWS_Array_ContentVersionInfo
        //*********************************************************************
        /// <summary>
        /// Converts an array of <see cref="ContentVersionInfo"/> domain entities
        /// to an array of WS_ContentVersionInfo webservice transfer objects.
        /// An empty array is returned if input is <i>null</i>.
        /// </summary>
        public static ContentVersionInfo[] ToWS_Array_ContentVersionInfo(
            RaltaDor.IceNet.Domain.Development.Service.ContentVersionInfo[] input)
        {
            if (input == null)
            {
                return new ContentVersionInfo[0];
            }

            List<ContentVersionInfo> ret = new List<ContentVersionInfo>();
            for (int i = 0; i < input.Length; ++i)
            {
                // A null element throws, because ToWS_ContentVersionInfo reads its members without
                // a guard.
                ret.Add(ToWS_ContentVersionInfo(input[i]));
            }
            return ret.ToArray();
        }
        
        // METHOD: ToWS_Array_DocumentationInfo
        //*********************************************************************
        /// <summary>
        /// Converts an array of <see cref="DocumentationInfo"/> domain entities
        /// to an array of WS_DocumentationInfo webservice transfer objects.
        /// An empty array is returned if input is <i>null</i>.
        /// </summary>
        public static DocumentationInfo[] ToWS_Array_DocumentationInfo(
            RaltaDor.IceNet.Domain.Development.Service.DocumentationInfo[] input)
        {
            if (input == null)
            {
                return new DocumentationInfo[0];
            }

            List<DocumentationInfo> ret = new List<DocumentationInfo>();
            for (int i = 0; i < input.Length; ++i)
            {
                // A null element throws, because ToWS_DocumentationInfo has no null guard.
                ret.Add(ToWS_DocumentationInfo(input[i]));
            }
            return ret.ToArray();
        }
        
        // METHOD: ToWS_Array_FileContentUsageInfo
        //*********************************************************************
        /// <summary>
        /// Converts an array of <see cref="FileContentUsageInfo"/> domain entities
        /// to an array of WS_FileContentUsageInfo webservice transfer objects.
        /// An empty array is returned if input is <i>null</i>.
        /// </summary>
        public static FileContentUsageInfo[] ToWS_Array_FileContentUsageInfo(
            RaltaDor.IceNet.Domain.Development.Service.FileContentUsageInfo[] input)
        {
            if (input == null)
            {
                return new FileContentUsageInfo[0];
            }

            List<FileContentUsageInfo> ret = new List<FileContentUsageInfo>();
            for (int i = 0; i < input.Length; ++i)
            {
                // A null element stays null, since ToWS_FileContentUsageInfo returns null for
                // null.
                ret.Add(ToWS_FileContentUsageInfo(input[i]));
            }
            return ret.ToArray();
        }
        
        // METHOD: ToWS_Array_FolderInfoEx
        //*********************************************************************
        /// <summary>
        /// Converts an array of <see cref="FolderInfoEx"/> domain entities
        /// to an array of WS_FolderInfoEx webservice transfer objects.
        /// An empty array is returned if input is <i>null</i>.
        /// </summary>
        public static FolderInfoEx[] ToWS_Array_FolderInfoEx(
            RaltaDor.IceNet.Domain.Development.Service.FolderInfoEx[] input)
        {
            if (input == null)
            {
                return new FolderInfoEx[0];
            }

            List<FolderInfoEx> ret = new List<FolderInfoEx>();
            for (int i = 0; i < input.Length; ++i)
            {
                // A null element throws, because ToWS_FolderInfoEx has no null guard.
                ret.Add(ToWS_FolderInfoEx(input[i]));
            }
            return ret.ToArray();
        }
        
        // METHOD: ToWS_Array_ModelUpdateReportLineInfo
        //*********************************************************************
        /// <summary>
        /// Converts an array of <see cref="ModelUpdateReportLineInfo"/> domain entities
        /// to an array of WS_ModelUpdateReportLineInfo webservice transfer objects.
        /// An empty array is returned if input is <i>null</i>.
        /// </summary>
        public static ModelUpdateReportLineInfo[] ToWS_Array_ModelUpdateReportLineInfo(
            RaltaDor.IceNet.Domain.Development.Service.ModelUpdateReportLineInfo[] input)
        {
            if (input == null)
            {
                return new ModelUpdateReportLineInfo[0];
            }

            List<ModelUpdateReportLineInfo> ret = new List<ModelUpdateReportLineInfo>();
            for (int i = 0; i < input.Length; ++i)
            {
                // A null element throws; line order is preserved so the report reads in the same
                // sequence on the client.
                ret.Add(ToWS_ModelUpdateReportLineInfo(input[i]));
            }
            return ret.ToArray();
        }
        
        // METHOD: ToWS_Array_NumberRangeInfo
        //*********************************************************************
        /// <summary>
        /// Converts an array of <see cref="NumberRangeInfo"/> domain entities
        /// to an array of WS_NumberRangeInfo webservice transfer objects.
        /// An empty array is returned if input is <i>null</i>.
        /// </summary>
        public static NumberRangeInfo[] ToWS_Array_NumberRangeInfo(
            RaltaDor.IceNet.Domain.Development.Service.NumberRangeInfo[] input)
        {
            if (input == null)
            {
                return new NumberRangeInfo[0];
            }

            List<NumberRangeInfo> ret = new List<NumberRangeInfo>();
            for (int i = 0; i < input.Length; ++i)
            {
                // A null element throws, because ToWS_NumberRangeInfo has no null guard.
                ret.Add(ToWS_NumberRangeInfo(input[i]));
            }
            return ret.ToArray();
        }
        
        // METHOD: ToWS_Array_ObjectInfoEx
        //*********************************************************************
        /// <summary>
        /// Converts an array of <see cref="ObjectInfoEx"/> domain entities
        /// to an array of WS_ObjectInfoEx webservice transfer objects.
        /// An empty array is returned if input is <i>null</i>.
        /// </summary>
        public static ObjectInfoEx[] ToWS_Array_ObjectInfoEx(
            RaltaDor.IceNet.Domain.Development.Service.ObjectInfoEx[] input)
        {
            if (input == null)
            {
                return new ObjectInfoEx[0];
            }

            List<ObjectInfoEx> ret = new List<ObjectInfoEx>();
            for (int i = 0; i < input.Length; ++i)
            {
                // A null element throws, because ToWS_ObjectInfoEx has no null guard.
                ret.Add(ToWS_ObjectInfoEx(input[i]));
            }
            return ret.ToArray();
        }
        
        // METHOD: ToWS_Dictionary_String_String
        //*********************************************************************
        /// <summary>
        /// Converts array of <see cref="Dictionary{String,String}"/> 
        /// to  domain entities.
        /// An empty array is returned if input is <i>null</i>.
        /// </summary>
        public static KeyValuePair_String_String[] ToWS_Dictionary_String_String(
            Dictionary<String,String> input)
        {
            // The list is created first so that a null dictionary and an empty one both yield an
            // empty, non-null array.
            List<KeyValuePair_String_String> ret = new List<KeyValuePair_String_String>();
            
            if (input == null)
            {
                return ret.ToArray();
            }

            // Output order follows the dictionary's enumeration order, which callers should not
            // rely on; keys are unique here because they come from a dictionary.
            foreach (KeyValuePair<String,String> inputPair in input)
            {
                KeyValuePair_String_String pair = new KeyValuePair_String_String();
                pair.Key = ToWS_String(inputPair.Key);
                pair.Value = ToWS_String(inputPair.Value);
                ret.Add(pair);
            }

            return ret.ToArray();
        }
        
        // METHOD: ToWS_List_FileContentInfo
        //*********************************************************************
        /// <summary>
        /// Converts List&lt;<see cref="FileContentInfo"/>&gt; domain entities
        /// to List&lt;WS_FileContentInfo&gt; webservice transfer objects.
        /// An empty list is returned if input is <i>null</i>.
        /// </summary>
        public static List<FileContentInfo> ToWS_List_FileContentInfo(
            List<RaltaDor.IceNet.Domain.Development.Service.FileContentInfo> input)
        {
            // Null input gives a new empty list, so the transfer object never carries a null list
            // from this method.
            if (input == null)
            {
                return new List<FileContentInfo>();
            }

            List<FileContentInfo> ret = new List<FileContentInfo>();
            
            for (int i = 0; i < input.Count; ++i)
            {
                // A null element stays null; the result is always a new list, even when the input
                // is empty.
                ret.Add(ToWS_FileContentInfo(input[i]));
            }

            return ret;
        }
        #endregion
        }
        #endregion
    }
}
