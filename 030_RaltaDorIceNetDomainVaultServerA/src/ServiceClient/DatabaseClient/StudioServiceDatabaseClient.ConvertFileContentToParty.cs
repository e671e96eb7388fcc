/*
 * Converts data objects between two parallel sets of types, the ones in the
 * ServiceClient.Interface namespace and the ones in Development.Service, in both directions, with
 * a ToCore_ method going toward Development.Service and a ToInterface_ method going back.
 * Single-object converters build a new target object by passing each property through its own
 * per-type converter, so nested objects and arrays are converted recursively. Array and list
 * converters loop over the input in index order and call the matching single-object converter for
 * each element. Enum converters map member by member and throw on anything else. Null handling is
 * per method: a null collection becomes an empty one, a null usage info becomes null, and the
 * other object converters read the input's properties directly with no null check.
 */
using System;
using System.Collections.Generic;

namespace RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.DatabaseClient
{
	public partial class StudioServiceDatabaseClient: RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.IStudioServiceImpl
	{
		internal static partial class Convert
		{
			
			/// <summary>
			/// Returns a new array with the same length and order as the input, each element
			/// converted by ToInterface_FileContentInfo; for example, three core items give three
			/// interface items at indexes 0 to 2.
			/// </summary>
			public static RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.FileContentInfo[] ToInterface_Array_FileContentInfo(RaltaDor.IceNet.Domain.Development.Service.FileContentInfo[] input)
			{
				// A null input yields a zero-length array rather than null, so callers can loop
				// over the result without a null check; a null collection and an empty one look
				// the same afterwards.
				if (input == null)
					return new RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.FileContentInfo[0];
				
				// Elements are collected in a List and copied out with ToArray, giving an array
				// sized exactly to the number of input elements.
				List<RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.FileContentInfo> output = new List<RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.FileContentInfo>();
				for (int i = 0; i < input.Length; i++)
					 output.Add(ToInterface_FileContentInfo(input[i]));

				return output.ToArray();
			}
			
			/// <summary>
			/// A null input maps to null instead of throwing, so a null element inside an array
			/// passes through as a null entry. File goes through ToCore_ObjectInfoEx, which has no
			/// null guard, so a non-null usage info whose File is null fails with a
			/// NullReferenceException.
			/// </summary>
			public static RaltaDor.IceNet.Domain.Development.Service.FileContentUsageInfo ToCore_FileContentUsageInfo(RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.FileContentUsageInfo input)
			{
				if (input == null) 
					return null;
				
				return new RaltaDor.IceNet.Domain.Development.Service.FileContentUsageInfo()
				{
					File = ToCore_ObjectInfoEx(input.File),
					Version = ToCore_ContentVersionInfo(input.Version),
				};
			}
			public static RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.FileContentUsageInfo ToInterface_FileContentUsageInfo(RaltaDor.IceNet.Domain.Development.Service.FileContentUsageInfo input)
			{
				// `is null` is a plain reference check that ignores any overloaded == on the type;
				// the result is the same null-for-null behaviour as the ToCore_ direction.
				if (input is null) 
					return null;
				
				return new RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.FileContentUsageInfo()
				{
					File = ToInterface_ObjectInfoEx(input.File),
					Version = ToInterface_ContentVersionInfo(input.Version),
				};
			}
			
			/// <summary>
			/// Because ToCore_FileContentUsageInfo returns null for null, null entries keep their
			/// position: an input of [u1, null, u3] gives [c1, null, c3], with the same length of
			/// 3.
			/// </summary>
			public static RaltaDor.IceNet.Domain.Development.Service.FileContentUsageInfo[] ToCore_Array_FileContentUsageInfo(RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.FileContentUsageInfo[] input)
			{
				if (input == null)
					return new RaltaDor.IceNet.Domain.Development.Service.FileContentUsageInfo[0];
				
				List<RaltaDor.IceNet.Domain.Development.Service.FileContentUsageInfo> output = new List<RaltaDor.IceNet.Domain.Development.Service.FileContentUsageInfo>();
				for (int i = 0; i < input.Length; i++)
					 output.Add(ToCore_FileContentUsageInfo(input[i]));

				return output.ToArray();
			}
			
			/// <summary>
			/// Mirrors ToCore_Array_FileContentUsageInfo: a null array becomes an empty array, and
			/// null elements stay null at the same index.
			/// </summary>
			public static RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.FileContentUsageInfo[] ToInterface_Array_FileContentUsageInfo(RaltaDor.IceNet.Domain.Development.Service.FileContentUsageInfo[] input)
			{
				if (input == null)
					return new RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.FileContentUsageInfo[0];
				
				List<RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.FileContentUsageInfo> output = new List<RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.FileContentUsageInfo>();
				for (int i = 0; i < input.Length; i++)
					 output.Add(ToInterface_FileContentUsageInfo(input[i]));

				return output.ToArray();
			}
			
			/// <summary>
			/// There is no null check here, so a null input throws a NullReferenceException when
			/// input.Id is read. CreatedOn and ChangedOn are strings on both sides and go through
			/// the string converter, so no date parsing or formatting happens in this step.
			/// </summary>
			public static RaltaDor.IceNet.Domain.Development.Service.FolderInfoEx ToCore_FolderInfoEx(RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.FolderInfoEx input)
			{
				// Only the seven listed properties are assigned; any other property of the new
				// object keeps its default value, so a property added to either type has to be
				// added here and in ToInterface_FolderInfoEx to be carried across.
				return new RaltaDor.IceNet.Domain.Development.Service.FolderInfoEx()
				{
					Id = ToCore_String(input.Id),
					Name = ToCore_String(input.Name),
					Description = ToCore_String(input.Description),
					CreatedBy = ToCore_String(input.CreatedBy),
					CreatedOn = ToCore_String(input.CreatedOn),
					ChangedBy = ToCore_String(input.ChangedBy),
					ChangedOn = ToCore_String(input.ChangedOn),
				};
			}
			public static RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.FolderInfoEx ToInterface_FolderInfoEx(RaltaDor.IceNet.Domain.Development.Service.FolderInfoEx input)
			{
				return new RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.FolderInfoEx()
				{
					Id = ToInterface_String(input.Id),
					Name = ToInterface_String(input.Name),
					Description = ToInterface_String(input.Description),
					CreatedBy = ToInterface_String(input.CreatedBy),
					CreatedOn = ToInterface_String(input.CreatedOn),
					ChangedBy = ToInterface_String(input.ChangedBy),
					ChangedOn = ToInterface_String(input.ChangedOn),
				};
			}
			
			/// <summary>
			/// Because ToCore_FolderInfoEx does not accept null, a single null element makes the
			/// whole call throw, and the partly filled list is discarded; a null array, however,
			/// returns an empty array.
			/// </summary>
			public static RaltaDor.IceNet.Domain.Development.Service.FolderInfoEx[] ToCore_Array_FolderInfoEx(RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.FolderInfoEx[] input)
			{
				if (input == null)
					return new RaltaDor.IceNet.Domain.Development.Service.FolderInfoEx[0];
				
				List<RaltaDor.IceNet.Domain.Development.Service.FolderInfoEx> output = new List<RaltaDor.IceNet.Domain.Development.Service.FolderInfoEx>();
				for (int i = 0; i < input.Length; i++)
					 output.Add(ToCore_FolderInfoEx(input[i]));

				return output.ToArray();
			}
			
			/// <summary>
			/// Same element-by-element pattern as the other array converters; like its ToCore_
			/// counterpart, one null element aborts the whole conversion with an exception.
			/// </summary>
			public static RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.FolderInfoEx[] ToInterface_Array_FolderInfoEx(RaltaDor.IceNet.Domain.Development.Service.FolderInfoEx[] input)
			{
				if (input == null)
					return new RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.FolderInfoEx[0];
				
				List<RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.FolderInfoEx> output = new List<RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.FolderInfoEx>();
				for (int i = 0; i < input.Length; i++)
					 output.Add(ToInterface_FolderInfoEx(input[i]));

				return output.ToArray();
			}
			
			/// <summary>
			/// Identity converters for numbers: ints and longs are value types and are returned
			/// unchanged. They let every property assignment, such as MinValue and MaxValue below,
			/// follow the same ToCore_/ToInterface_ call pattern.
			/// </summary>
			public static int ToInterface_Int32(int input) { return input; }
			public static int ToCore_Int32(int input) { return input; }
			
			public static long ToInterface_Int64(long input) { return input; }
			public static long ToCore_Int64(long input) { return input; }
			
			/// <summary>
			/// A non-null array is returned as the same instance, not copied, so the caller's array
			/// and the result share storage and a write through one shows in the other. A null
			/// input gives a new empty array on each call.
			/// </summary>
			public static long[] ToCore_Array_Int64(long[] input) { return input == null ? new long[0] : input; }
			public static long[] ToInterface_Array_Int64(long[] input) { return input == null ? new long[0] : input; }

			
			/// <summary>
			/// Unlike the Int64 array converters, this always builds a new List, even for non-null
			/// input, so adding or removing items in the result does not change the input list.
			/// Count and order are preserved, and null input gives an empty list.
			/// </summary>
			public static List<RaltaDor.IceNet.Domain.Development.Service.FileContentInfo> ToCore_List_FileContentInfo(List<RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.FileContentInfo> input)
			{
				if (input == null)
					return new List<RaltaDor.IceNet.Domain.Development.Service.FileContentInfo>();
				
				List<RaltaDor.IceNet.Domain.Development.Service.FileContentInfo> output = new List<RaltaDor.IceNet.Domain.Development.Service.FileContentInfo>();
				for (int i = 0; i < input.Count; i++)
					 output.Add(ToCore_FileContentInfo(input[i]));

				return output;
			}
			
			/// <summary>
			/// Mirror of ToCore_List_FileContentInfo: returns a new list with one
			/// ToInterface_FileContentInfo result per input item, in the same order, or an empty
			/// list for null input.
			/// </summary>
			public static List<RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.FileContentInfo> ToInterface_List_FileContentInfo(List<RaltaDor.IceNet.Domain.Development.Service.FileContentInfo> input)
			{
				if (input == null)
					return new List<RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.FileContentInfo>();
				
				List<RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.FileContentInfo> output = new List<RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.FileContentInfo>();
				for (int i = 0; i < input.Count; i++)
					 output.Add(ToInterface_FileContentInfo(input[i]));

				return output;
			}
			
			/// <summary>
			/// MinValue and MaxValue are copied unchanged through the identity Int64 converters,
			/// and the two are not compared, so a range such as Min 10 and Max 5 comes out exactly
			/// as it went in. A null input throws when input.Id is read.
			/// </summary>
			public static RaltaDor.IceNet.Domain.Development.Service.NumberRangeInfo ToCore_NumberRangeInfo(RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.NumberRangeInfo input)
			{
				return new RaltaDor.IceNet.Domain.Development.Service.NumberRangeInfo()
				{
					Id = ToCore_String(input.Id),
					Name = ToCore_String(input.Name),
					DisplayName = ToCore_String(input.DisplayName),
					Description = ToCore_String(input.Description),
					MinValue = ToCore_Int64(input.MinValue),
					MaxValue = ToCore_Int64(input.MaxValue),
				};
			}
			public static RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.NumberRangeInfo ToInterface_NumberRangeInfo(RaltaDor.IceNet.Domain.Development.Service.NumberRangeInfo input)
			{
				return new RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.NumberRangeInfo()
				{
					Id = ToInterface_String(input.Id),
					Name = ToInterface_String(input.Name),
					DisplayName = ToInterface_String(input.DisplayName),
					Description = ToInterface_String(input.Description),
					MinValue = ToInterface_Int64(input.MinValue),
					MaxValue = ToInterface_Int64(input.MaxValue),
				};
			}
			
			/// <summary>
			/// Null array gives an empty array. Each element is converted by
			/// ToCore_NumberRangeInfo, which reads the properties directly, so a null element
			/// throws.
			/// </summary>
			public static RaltaDor.IceNet.Domain.Development.Service.NumberRangeInfo[] ToCore_Array_NumberRangeInfo(RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.NumberRangeInfo[] input)
			{
				if (input == null)
					return new RaltaDor.IceNet.Domain.Development.Service.NumberRangeInfo[0];
				
				List<RaltaDor.IceNet.Domain.Development.Service.NumberRangeInfo> output = new List<RaltaDor.IceNet.Domain.Development.Service.NumberRangeInfo>();
				for (int i = 0; i < input.Length; i++)
					 output.Add(ToCore_NumberRangeInfo(input[i]));

				return output.ToArray();
			}
			
			public static RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.NumberRangeInfo[] ToInterface_Array_NumberRangeInfo(RaltaDor.IceNet.Domain.Development.Service.NumberRangeInfo[] input)
			{
				if (input == null)
					return new RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.NumberRangeInfo[0];
				
				List<RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.NumberRangeInfo> output = new List<RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.NumberRangeInfo>();
				for (int i = 0; i < input.Length; i++)
					 output.Add(ToInterface_NumberRangeInfo(input[i]));

				return output.ToArray();
			}
			
			/// <summary>
			/// Composes two converters: ObjInfo goes through ToCore_ObjectInfoEx, which throws if
			/// ObjInfo is null, and AttrValues goes through its array converter. A null input
			/// object throws when its ObjInfo property is read.
			/// </summary>
			public static RaltaDor.IceNet.Domain.Development.Service.ObjectDetail ToCore_ObjectDetail(RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.ObjectDetail input)
			{
				return new RaltaDor.IceNet.Domain.Development.Service.ObjectDetail()
				{
					ObjInfo = ToCore_ObjectInfoEx(input.ObjInfo),
					AttrValues = ToCore_Array_AttrValueInfo(input.AttrValues),
				};
			}
			/// <summary>
			/// Reverse of ToCore_ObjectDetail with the same nesting; the ObjInfo and AttrValues
			/// properties are converted into new interface objects rather than shared with the
			/// input.
			/// </summary>
			public static RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.ObjectDetail ToInterface_ObjectDetail(RaltaDor.IceNet.Domain.Development.Service.ObjectDetail input)
			{
				return new RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.ObjectDetail()
				{
					ObjInfo = ToInterface_ObjectInfoEx(input.ObjInfo),
					AttrValues = ToInterface_Array_AttrValueInfo(input.AttrValues),
				};
			}
			
			/// <summary>
			/// Copies thirteen string properties and the IsFile flag into a new object. Timestamps
			/// and lock fields such as LockedOn stay strings. This converter is reused by
			/// ToCore_FileContentUsageInfo and ToCore_ObjectDetail, so a property added here also
			/// reaches those nested conversions.
			/// </summary>
			public static RaltaDor.IceNet.Domain.Development.Service.ObjectInfoEx ToCore_ObjectInfoEx(RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.ObjectInfoEx input)
			{
				return new RaltaDor.IceNet.Domain.Development.Service.ObjectInfoEx()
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
					IsFile = ToCore_Boolean(input.IsFile),
				};
			}
			/// <summary>
			/// Reverse of ToCore_ObjectInfoEx, property for property. Like the forward direction it
			/// has no null guard, so ToInterface_FileContentUsageInfo and ToInterface_ObjectDetail
			/// throw if their nested object is null.
			/// </summary>
			public static RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.ObjectInfoEx ToInterface_ObjectInfoEx(RaltaDor.IceNet.Domain.Development.Service.ObjectInfoEx input)
			{
				return new RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.ObjectInfoEx()
				{
					Id = ToInterface_String(input.Id),
					Name = ToInterface_String(input.Name),
					Description = ToInterface_String(input.Description),
					ObjTypeId = ToInterface_String(input.ObjTypeId),
					ObjTypeName = ToInterface_String(input.ObjTypeName),
					ObjTypeDisplayName = ToInterface_String(input.ObjTypeDisplayName),
					FolderId = ToInterface_String(input.FolderId),
					CreatedBy = ToInterface_String(input.CreatedBy),
					CreatedOn = ToInterface_String(input.CreatedOn),
					ChangedBy = ToInterface_String(input.ChangedBy),
					ChangedOn = ToInterface_String(input.ChangedOn),
					LockedBy = ToInterface_String(input.LockedBy),
					LockedOn = ToInterface_String(input.LockedOn),
					IsFile = ToInterface_Boolean(input.IsFile),
				};
			}
			
			/// <summary>
			/// Null array gives an empty array, and any null element throws inside
			/// ToCore_ObjectInfoEx; otherwise the output has the same length and order as the
			/// input.
			/// </summary>
			public static RaltaDor.IceNet.Domain.Development.Service.ObjectInfoEx[] ToCore_Array_ObjectInfoEx(RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.ObjectInfoEx[] input)
			{
				if (input == null)
					return new RaltaDor.IceNet.Domain.Development.Service.ObjectInfoEx[0];
				
				List<RaltaDor.IceNet.Domain.Development.Service.ObjectInfoEx> output = new List<RaltaDor.IceNet.Domain.Development.Service.ObjectInfoEx>();
				for (int i = 0; i < input.Length; i++)
					 output.Add(ToCore_ObjectInfoEx(input[i]));

				return output.ToArray();
			}
			
			public static RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.ObjectInfoEx[] ToInterface_Array_ObjectInfoEx(RaltaDor.IceNet.Domain.Development.Service.ObjectInfoEx[] input)
			{
				if (input == null)
					return new RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.ObjectInfoEx[0];
				
				List<RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.ObjectInfoEx> output = new List<RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.ObjectInfoEx>();
				for (int i = 0; i < input.Length; i++)
					 output.Add(ToInterface_ObjectInfoEx(input[i]));

				return output.ToArray();
			}
			
			/// <summary>
			/// Converts three parts: the type's own ObjTypeInfo, its SuperTypes array and its
			/// AttrDefsInfo array. A null SuperTypes becomes an empty array through
			/// ToCore_Array_ObjTypeInfo, but a null ObjTypeInfo throws inside ToCore_ObjTypeInfo.
			/// </summary>
			public static RaltaDor.IceNet.Domain.Development.Service.ObjTypeDetails ToCore_ObjTypeDetails(RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.ObjTypeDetails input)
			{
				return new RaltaDor.IceNet.Domain.Development.Service.ObjTypeDetails()
				{
					ObjTypeInfo = ToCore_ObjTypeInfo(input.ObjTypeInfo),
					SuperTypes = ToCore_Array_ObjTypeInfo(input.SuperTypes),
					AttrDefsInfo = ToCore_Array_AttrDefInfo(input.AttrDefsInfo),
				};
			}
			/// <summary>
			/// Same three-part conversion in the interface direction; a null SuperTypes also
			/// becomes an empty array here.
			/// </summary>
			public static RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.ObjTypeDetails ToInterface_ObjTypeDetails(RaltaDor.IceNet.Domain.Development.Service.ObjTypeDetails input)
			{
				return new RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.ObjTypeDetails()
				{
					ObjTypeInfo = ToInterface_ObjTypeInfo(input.ObjTypeInfo),
					SuperTypes = ToInterface_Array_ObjTypeInfo(input.SuperTypes),
					AttrDefsInfo = ToInterface_Array_AttrDefInfo(input.AttrDefsInfo),
				};
			}
			
			/// <summary>
			/// Each element is converted through ToCore_ObjTypeDetails, which converts that
			/// element's nested arrays in turn, so an input of n details gives n new detail
			/// objects, each with its own converted arrays.
			/// </summary>
			public static RaltaDor.IceNet.Domain.Development.Service.ObjTypeDetails[] ToCore_Array_ObjTypeDetails(RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.ObjTypeDetails[] input)
			{
				if (input == null)
					return new RaltaDor.IceNet.Domain.Development.Service.ObjTypeDetails[0];
				
				List<RaltaDor.IceNet.Domain.Development.Service.ObjTypeDetails> output = new List<RaltaDor.IceNet.Domain.Development.Service.ObjTypeDetails>();
				for (int i = 0; i < input.Length; i++)
					 output.Add(ToCore_ObjTypeDetails(input[i]));

				return output.ToArray();
			}
			
			public static RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.ObjTypeDetails[] ToInterface_Array_ObjTypeDetails(RaltaDor.IceNet.Domain.Development.Service.ObjTypeDetails[] input)
			{
				if (input == null)
					return new RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.ObjTypeDetails[0];
				
				List<RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.ObjTypeDetails> output = new List<RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.ObjTypeDetails>();
				for (int i = 0; i < input.Length; i++)
					 output.Add(ToInterface_ObjTypeDetails(input[i]));

				return output.ToArray();
			}
			
			/// <summary>
			/// PackageId is carried as a plain string, not converted into a PackageInfo object.
			/// IsAbstract and IsBulk go through the Boolean converter. A null input throws when
			/// input.Id is read.
			/// </summary>
			public static RaltaDor.IceNet.Domain.Development.Service.ObjTypeInfo ToCore_ObjTypeInfo(RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.ObjTypeInfo input)
			{
				return new RaltaDor.IceNet.Domain.Development.Service.ObjTypeInfo()
				{
					Id = ToCore_String(input.Id),
					Name = ToCore_String(input.Name),
					DisplayName = ToCore_String(input.DisplayName),
					Description = ToCore_String(input.Description),
					IsAbstract = ToCore_Boolean(input.IsAbstract),
					IsBulk = ToCore_Boolean(input.IsBulk),
					PackageId = ToCore_String(input.PackageId),
				};
			}
			public static RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.ObjTypeInfo ToInterface_ObjTypeInfo(RaltaDor.IceNet.Domain.Development.Service.ObjTypeInfo input)
			{
				return new RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.ObjTypeInfo()
				{
					Id = ToInterface_String(input.Id),
					Name = ToInterface_String(input.Name),
					DisplayName = ToInterface_String(input.DisplayName),
					Description = ToInterface_String(input.Description),
					IsAbstract = ToInterface_Boolean(input.IsAbstract),
					IsBulk = ToInterface_Boolean(input.IsBulk),
					PackageId = ToInterface_String(input.PackageId),
				};
			}
			
			/// <summary>
			/// Also used by ToCore_ObjTypeDetails for SuperTypes, which is why a null SuperTypes
			/// array ends up as an empty array rather than null.
			/// </summary>
			public static RaltaDor.IceNet.Domain.Development.Service.ObjTypeInfo[] ToCore_Array_ObjTypeInfo(RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.ObjTypeInfo[] input)
			{
				if (input == null)
					return new RaltaDor.IceNet.Domain.Development.Service.ObjTypeInfo[0];
				
				List<RaltaDor.IceNet.Domain.Development.Service.ObjTypeInfo> output = new List<RaltaDor.IceNet.Domain.Development.Service.ObjTypeInfo>();
				for (int i = 0; i < input.Length; i++)
					 output.Add(ToCore_ObjTypeInfo(input[i]));

				return output.ToArray();
			}
			
			public static RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.ObjTypeInfo[] ToInterface_Array_ObjTypeInfo(RaltaDor.IceNet.Domain.Development.Service.ObjTypeInfo[] input)
			{
				if (input == null)
					return new RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.ObjTypeInfo[0];
				
				List<RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.ObjTypeInfo> output = new List<RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.ObjTypeInfo>();
				for (int i = 0; i < input.Length; i++)
					 output.Add(ToInterface_ObjTypeInfo(input[i]));

				return output.ToArray();
			}
			
			/// <summary>
			/// Version is a string on both sides and is passed through ToCore_String unchanged in
			/// form; no parsing or comparison of version text happens here.
			/// </summary>
			public static RaltaDor.IceNet.Domain.Development.Service.PackageInfo ToCore_PackageInfo(RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.PackageInfo input)
			{
				return new RaltaDor.IceNet.Domain.Development.Service.PackageInfo()
				{
					Id = ToCore_String(input.Id),
					Name = ToCore_String(input.Name),
					DisplayName = ToCore_String(input.DisplayName),
					Description = ToCore_String(input.Description),
					Version = ToCore_String(input.Version),
				};
			}
			public static RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.PackageInfo ToInterface_PackageInfo(RaltaDor.IceNet.Domain.Development.Service.PackageInfo input)
			{
				return new RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.PackageInfo()
				{
					Id = ToInterface_String(input.Id),
					Name = ToInterface_String(input.Name),
					DisplayName = ToInterface_String(input.DisplayName),
					Description = ToInterface_String(input.Description),
					Version = ToInterface_String(input.Version),
				};
			}
			
			/// <summary>
			/// Null array gives an empty array. Elements are converted one by one with
			/// ToCore_PackageInfo, which throws on a null element.
			/// </summary>
			public static RaltaDor.IceNet.Domain.Development.Service.PackageInfo[] ToCore_Array_PackageInfo(RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.PackageInfo[] input)
			{
				if (input == null)
					return new RaltaDor.IceNet.Domain.Development.Service.PackageInfo[0];
				
				List<RaltaDor.IceNet.Domain.Development.Service.PackageInfo> output = new List<RaltaDor.IceNet.Domain.Development.Service.PackageInfo>();
				for (int i = 0; i < input.Length; i++)
					 output.Add(ToCore_PackageInfo(input[i]));

				return output.ToArray();
			}
			
			public static RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.PackageInfo[] ToInterface_Array_PackageInfo(RaltaDor.IceNet.Domain.Development.Service.PackageInfo[] input)
			{
				if (input == null)
					return new RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.PackageInfo[0];
				
				List<RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.PackageInfo> output = new List<RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.PackageInfo>();
				for (int i = 0; i < input.Length; i++)
					 output.Add(ToInterface_PackageInfo(input[i]));

				return output.ToArray();
			}
			
			/// <summary>
			/// Mixes converter kinds: PartyType goes through an enum converter, IsInactive through
			/// the Boolean converter and LastActiveOn through the DateTime converter, while
			/// CreatedOn and ChangedOn stay strings. A null input throws when input.Id is read.
			/// </summary>
			public static RaltaDor.IceNet.Domain.Development.Service.PartyInfo ToCore_PartyInfo(RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.PartyInfo input)
			{
				return new RaltaDor.IceNet.Domain.Development.Service.PartyInfo()
				{
					Id = ToCore_String(input.Id),
					Name = ToCore_String(input.Name),
					PartyType = ToCore_PartyType(input.PartyType),
					IsInactive = ToCore_Boolean(input.IsInactive),
					Description = ToCore_String(input.Description),
					ExternalId = ToCore_String(input.ExternalId),
					LastActiveOn = ToCore_DateTime(input.LastActiveOn),
					CreatedBy = ToCore_String(input.CreatedBy),
					CreatedOn = ToCore_String(input.CreatedOn),
					ChangedBy = ToCore_String(input.ChangedBy),
					ChangedOn = ToCore_String(input.ChangedOn),
				};
			}
			/// <summary>
			/// Reverse of ToCore_PartyInfo with the same mix of string, enum, Boolean and DateTime
			/// conversions, each done by its own ToInterface_ converter.
			/// </summary>
			public static RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.PartyInfo ToInterface_PartyInfo(RaltaDor.IceNet.Domain.Development.Service.PartyInfo input)
			{
				return new RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.PartyInfo()
				{
					Id = ToInterface_String(input.Id),
					Name = ToInterface_String(input.Name),
					PartyType = ToInterface_PartyType(input.PartyType),
					IsInactive = ToInterface_Boolean(input.IsInactive),
					Description = ToInterface_String(input.Description),
					ExternalId = ToInterface_String(input.ExternalId),
					LastActiveOn = ToInterface_DateTime(input.LastActiveOn),
					CreatedBy = ToInterface_String(input.CreatedBy),
					CreatedOn = ToInterface_String(input.CreatedOn),
					ChangedBy = ToInterface_String(input.ChangedBy),
					ChangedOn = ToInterface_String(input.ChangedOn),
				};
			}
			
			/// <summary>
			/// Output length equals input length; a null array yields an empty array, and a null
			/// element throws inside ToCore_PartyInfo.
			/// </summary>
			public static RaltaDor.IceNet.Domain.Development.Service.PartyInfo[] ToCore_Array_PartyInfo(RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.PartyInfo[] input)
			{
				if (input == null)
					return new RaltaDor.IceNet.Domain.Development.Service.PartyInfo[0];
				
				List<RaltaDor.IceNet.Domain.Development.Service.PartyInfo> output = new List<RaltaDor.IceNet.Domain.Development.Service.PartyInfo>();
				for (int i = 0; i < input.Length; i++)
					 output.Add(ToCore_PartyInfo(input[i]));

				return output.ToArray();
			}
			
			public static RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.PartyInfo[] ToInterface_Array_PartyInfo(RaltaDor.IceNet.Domain.Development.Service.PartyInfo[] input)
			{
				if (input == null)
					return new RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.PartyInfo[0];
				
				List<RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.PartyInfo> output = new List<RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.PartyInfo>();
				for (int i = 0; i < input.Length; i++)
					 output.Add(ToInterface_PartyInfo(input[i]));

				return output.ToArray();
			}
			
			/// <summary>
			/// Maps by member name, not by numeric value: each test compares against one of the six
			/// named members and returns the same-named target member, so the mapping holds even if
			/// the two enums number their members differently. Tests run in order, and the first
			/// match returns.
			/// </summary>
			public static RaltaDor.IceNet.Domain.Development.Service.PartyRole ToCore_PartyRole(RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.PartyRole input)
			{
				if (input == RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.PartyRole.All)
					return RaltaDor.IceNet.Domain.Development.Service.PartyRole.All;
				if (input == RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.PartyRole.Users)
					return RaltaDor.IceNet.Domain.Development.Service.PartyRole.Users;
				if (input == RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.PartyRole.Roles)
					return RaltaDor.IceNet.Domain.Development.Service.PartyRole.Roles;
				if (input == RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.PartyRole.Groups)
					return RaltaDor.IceNet.Domain.Development.Service.PartyRole.Groups;
				if (input == RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.PartyRole.Super)
					return RaltaDor.IceNet.Domain.Development.Service.PartyRole.Super;
				if (input == RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.PartyRole.Sub)
					return RaltaDor.IceNet.Domain.Development.Service.PartyRole.Sub;
				
				// Reached for any value that is not one of the six named members, for example
				// (PartyRole)99 cast from an integer. It throws ArgumentException with ParamName
				// set to "input".
				throw new ArgumentException("Unexpected value!", nameof(input));
			}
			/// <summary>
			/// Reverse mapping with the same six named members checked in the same order; nothing
			/// is mapped by falling through to a default.
			/// </summary>
			public static RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.PartyRole ToInterface_PartyRole(RaltaDor.IceNet.Domain.Development.Service.PartyRole input)
			{
				if (input == RaltaDor.IceNet.Domain.Development.Service.PartyRole.All)
					return RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.PartyRole.All;
				if (input == RaltaDor.IceNet.Domain.Development.Service.PartyRole.Users)
					return RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.PartyRole.Users;
				if (input == RaltaDor.IceNet.Domain.Development.Service.PartyRole.Roles)
					return RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.PartyRole.Roles;
				if (input == RaltaDor.IceNet.Domain.Development.Service.PartyRole.Groups)
					return RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.PartyRole.Groups;
				if (input == RaltaDor.IceNet.Domain.Development.Service.PartyRole.Super)
					return RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.PartyRole.Super;
				if (input == RaltaDor.IceNet.Domain.Development.Service.PartyRole.Sub)
					return RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.PartyRole.Sub;
				
				// Any value outside the six named members ends here with an ArgumentException for
				// "input", so a member added to either enum throws until a matching branch is
				// added in both directions.
				throw new ArgumentException("Unexpected value!", nameof(input));
			}
		}
	}
}
