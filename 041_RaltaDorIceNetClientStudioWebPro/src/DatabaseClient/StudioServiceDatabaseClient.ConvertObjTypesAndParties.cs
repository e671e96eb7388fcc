/*
 * Translates data between the Studio web proxy's Interface types and the
 * Domain.Development.Service types, in both directions. It covers object info, object types,
 * packages, parties, policies, profiles, qualifications and query attribute values. Each record
 * converter builds a fresh target object and passes every property through a per-type helper such
 * as ToCore_String, ToCore_Boolean or another record converter, so nested records are converted
 * recursively. Each array converter wraps a record converter, turns a null array into an empty
 * one, and keeps element count and order. Enum converters map member by member in a switch and
 * throw ArgumentException on any other value. All methods are static and hold no state, so they
 * can be called in any order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RaltaDor.IceNet.Core;
using RaltaDor.IceNet.Sdk;
using System.Text.RegularExpressions;
using RaltaDor.IceNet.Client.Studio.WebProxy.Interface;

namespace RaltaDor.IceNet.Client.Studio.WebProxy.DatabaseClient
{
public partial class StudioServiceDatabaseClient : IStudioServiceImpl
{
	internal static partial class Convert
	{
		#region Special type conversion

		/// <summary>
		/// Builds a new core ObjectInfoEx from the interface one, copying fourteen properties one
		/// to one: thirteen text fields through ToCore_String and IsFile through ToCore_Boolean.
		/// The input is read without a null check, so a null argument raises NullReferenceException
		/// at the first property access. The array converters below behave differently and turn a
		/// null array into an empty result.
		/// </summary>
		public static RaltaDor.IceNet.Domain.Development.Service.ObjectInfoEx ToCore_ObjectInfoEx(RaltaDor.IceNet.Client.Studio.WebProxy.Interface.ObjectInfoEx input)
		{
			// CreatedOn, ChangedOn and LockedOn go through the string helper, not a date helper,
			// so their format is decided by the source and by ToCore_String rather than by this
			// method.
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
				IsFile = ToCore_Boolean(input.IsFile),
			};
		}

		/// <summary>
		/// Mirror of ToCore_ObjectInfoEx for data coming back from the core layer, with the same
		/// fourteen properties, each passed through its ToInterface_ helper. A property added to
		/// either ObjectInfoEx type needs a matching line here and in ToCore_ObjectInfoEx;
		/// otherwise it keeps its default value on that leg of the round trip.
		/// </summary>
		public static RaltaDor.IceNet.Client.Studio.WebProxy.Interface.ObjectInfoEx ToInterface_ObjectInfoEx(RaltaDor.IceNet.Domain.Development.Service.ObjectInfoEx input)
		{
			return new RaltaDor.IceNet.Client.Studio.WebProxy.Interface.ObjectInfoEx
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
		/// Converts a whole interface array element by element through ToCore_ObjectInfoEx. A null
		/// array yields an empty array, never null, so callers can iterate the result without
		/// checking it. An array of three items yields three converted items in the same order.
		/// </summary>
		public static RaltaDor.IceNet.Domain.Development.Service.ObjectInfoEx[] ToCore_Array_ObjectInfoEx(RaltaDor.IceNet.Client.Studio.WebProxy.Interface.ObjectInfoEx[] input)
		{
			// Null is treated as having no items rather than as an error. This does not apply to
			// null elements inside a non-null array: they reach ToCore_ObjectInfoEx and throw
			// there.
			if (input == null)
				return new RaltaDor.IceNet.Domain.Development.Service.ObjectInfoEx[0];

			// A List is filled and then copied with ToArray. The result length equals
			// input.Length, since every index is visited once and nothing is filtered out.
			var list = new List<RaltaDor.IceNet.Domain.Development.Service.ObjectInfoEx>();
			for (int i = 0; i < input.Length; i++)
				list.Add(ToCore_ObjectInfoEx(input[i]));
			return list.ToArray();
		}

		/// <summary>
		/// Follows the same null-to-empty and order-preserving rules as ToCore_Array_ObjectInfoEx,
		/// applied to core results going out through the interface.
		/// </summary>
		public static RaltaDor.IceNet.Client.Studio.WebProxy.Interface.ObjectInfoEx[] ToInterface_Array_ObjectInfoEx(RaltaDor.IceNet.Domain.Development.Service.ObjectInfoEx[] input)
		{
			if (input == null)
				return new RaltaDor.IceNet.Client.Studio.WebProxy.Interface.ObjectInfoEx[0];

			var list = new List<RaltaDor.IceNet.Client.Studio.WebProxy.Interface.ObjectInfoEx>();
			for (int i = 0; i < input.Length; i++)
				list.Add(ToInterface_ObjectInfoEx(input[i]));
			return list.ToArray();
		}

		/// <summary>
		/// Converts a composite record: the single ObjTypeInfo goes through ToCore_ObjTypeInfo,
		/// while SuperTypes and AttrDefsInfo go through array converters. A null SuperTypes
		/// therefore arrives as an empty core array, but a null ObjTypeInfo throws
		/// NullReferenceException inside ToCore_ObjTypeInfo.
		/// </summary>
		public static RaltaDor.IceNet.Domain.Development.Service.ObjTypeDetails ToCore_ObjTypeDetails(RaltaDor.IceNet.Client.Studio.WebProxy.Interface.ObjTypeDetails input)
		{
			return new RaltaDor.IceNet.Domain.Development.Service.ObjTypeDetails
			{
				ObjTypeInfo = ToCore_ObjTypeInfo(input.ObjTypeInfo),
				SuperTypes = ToCore_Array_ObjTypeInfo(input.SuperTypes),
				AttrDefsInfo = ToCore_Array_AttrDefInfo(input.AttrDefsInfo),
			};
		}

		/// <summary>
		/// Reverse of ToCore_ObjTypeDetails, with the same split: a null SuperTypes becomes empty
		/// through ToInterface_Array_ObjTypeInfo, and a null ObjTypeInfo throws. For example, core
		/// details with one type info and two supertypes yield interface details holding one
		/// converted type info and a two-element SuperTypes array in the same order.
		/// </summary>
		public static RaltaDor.IceNet.Client.Studio.WebProxy.Interface.ObjTypeDetails ToInterface_ObjTypeDetails(RaltaDor.IceNet.Domain.Development.Service.ObjTypeDetails input)
		{
			return new RaltaDor.IceNet.Client.Studio.WebProxy.Interface.ObjTypeDetails
			{
				ObjTypeInfo = ToInterface_ObjTypeInfo(input.ObjTypeInfo),
				SuperTypes = ToInterface_Array_ObjTypeInfo(input.SuperTypes),
				AttrDefsInfo = ToInterface_Array_AttrDefInfo(input.AttrDefsInfo),
			};
		}

		/// <summary>
		/// Each element goes through ToCore_ObjTypeDetails, which calls the nested converters in
		/// turn, so one call here fans out into a conversion per element and per supertype. An
		/// exception at any depth aborts the whole array, and no partial result is returned.
		/// </summary>
		public static RaltaDor.IceNet.Domain.Development.Service.ObjTypeDetails[] ToCore_Array_ObjTypeDetails(RaltaDor.IceNet.Client.Studio.WebProxy.Interface.ObjTypeDetails[] input)
		{
			if (input == null)
				return new RaltaDor.IceNet.Domain.Development.Service.ObjTypeDetails[0];

			var list = new List<RaltaDor.IceNet.Domain.Development.Service.ObjTypeDetails>();
			for (int i = 0; i < input.Length; i++)
				list.Add(ToCore_ObjTypeDetails(input[i]));
			return list.ToArray();
		}

		/// <summary>
		/// Interface-bound counterpart of ToCore_Array_ObjTypeDetails; a null input gives a
		/// zero-length array.
		/// </summary>
		public static RaltaDor.IceNet.Client.Studio.WebProxy.Interface.ObjTypeDetails[] ToInterface_Array_ObjTypeDetails(RaltaDor.IceNet.Domain.Development.Service.ObjTypeDetails[] input)
		{
			if (input == null)
				return new RaltaDor.IceNet.Client.Studio.WebProxy.Interface.ObjTypeDetails[0];

			var list = new List<RaltaDor.IceNet.Client.Studio.WebProxy.Interface.ObjTypeDetails>();
			for (int i = 0; i < input.Length; i++)
				list.Add(ToInterface_ObjTypeDetails(input[i]));
			return list.ToArray();
		}

		/// <summary>
		/// Copies five text properties through ToCore_String and the two flags, IsAbstract and
		/// IsBulk, through ToCore_Boolean. PackageId is carried as a plain string, not as a nested
		/// record, so no package converter runs here.
		/// </summary>
		public static RaltaDor.IceNet.Domain.Development.Service.ObjTypeInfo ToCore_ObjTypeInfo(RaltaDor.IceNet.Client.Studio.WebProxy.Interface.ObjTypeInfo input)
		{
			return new RaltaDor.IceNet.Domain.Development.Service.ObjTypeInfo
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

		/// <summary>
		/// Inverse of ToCore_ObjTypeInfo. ToInterface_ObjTypeDetails calls it directly for
		/// ObjTypeInfo and, through ToInterface_Array_ObjTypeInfo, once per supertype.
		/// </summary>
		public static RaltaDor.IceNet.Client.Studio.WebProxy.Interface.ObjTypeInfo ToInterface_ObjTypeInfo(RaltaDor.IceNet.Domain.Development.Service.ObjTypeInfo input)
		{
			return new RaltaDor.IceNet.Client.Studio.WebProxy.Interface.ObjTypeInfo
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
		/// Used by ToCore_ObjTypeDetails for its SuperTypes list. Because of the null check, a
		/// details record with no supertypes ends up with a SuperTypes array of length zero in the
		/// core object.
		/// </summary>
		public static RaltaDor.IceNet.Domain.Development.Service.ObjTypeInfo[] ToCore_Array_ObjTypeInfo(RaltaDor.IceNet.Client.Studio.WebProxy.Interface.ObjTypeInfo[] input)
		{
			if (input == null)
				return new RaltaDor.IceNet.Domain.Development.Service.ObjTypeInfo[0];

			var list = new List<RaltaDor.IceNet.Domain.Development.Service.ObjTypeInfo>();
			for (int i = 0; i < input.Length; i++)
				list.Add(ToCore_ObjTypeInfo(input[i]));
			return list.ToArray();
		}

		/// <summary>
		/// Outgoing counterpart; an empty input array and a null one both give a zero-length
		/// result, so the caller cannot tell them apart afterwards.
		/// </summary>
		public static RaltaDor.IceNet.Client.Studio.WebProxy.Interface.ObjTypeInfo[] ToInterface_Array_ObjTypeInfo(RaltaDor.IceNet.Domain.Development.Service.ObjTypeInfo[] input)
		{
			if (input == null)
				return new RaltaDor.IceNet.Client.Studio.WebProxy.Interface.ObjTypeInfo[0];

			var list = new List<RaltaDor.IceNet.Client.Studio.WebProxy.Interface.ObjTypeInfo>();
			for (int i = 0; i < input.Length; i++)
				list.Add(ToInterface_ObjTypeInfo(input[i]));
			return list.ToArray();
		}

		/// <summary>
		/// Copies five string properties, each through ToCore_String. Version is treated as text
		/// like the others, so no version parsing or comparison happens in this conversion.
		/// </summary>
		public static RaltaDor.IceNet.Domain.Development.Service.PackageInfo ToCore_PackageInfo(RaltaDor.IceNet.Client.Studio.WebProxy.Interface.PackageInfo input)
		{
			return new RaltaDor.IceNet.Domain.Development.Service.PackageInfo
			{
				Id = ToCore_String(input.Id),
				Name = ToCore_String(input.Name),
				DisplayName = ToCore_String(input.DisplayName),
				Description = ToCore_String(input.Description),
				Version = ToCore_String(input.Version),
			};
		}

		/// <summary>
		/// Inverse of ToCore_PackageInfo, field for field, with the same five strings.
		/// </summary>
		public static RaltaDor.IceNet.Client.Studio.WebProxy.Interface.PackageInfo ToInterface_PackageInfo(RaltaDor.IceNet.Domain.Development.Service.PackageInfo input)
		{
			return new RaltaDor.IceNet.Client.Studio.WebProxy.Interface.PackageInfo
			{
				Id = ToInterface_String(input.Id),
				Name = ToInterface_String(input.Name),
				DisplayName = ToInterface_String(input.DisplayName),
				Description = ToInterface_String(input.Description),
				Version = ToInterface_String(input.Version),
			};
		}

		/// <summary>
		/// Null gives an empty array; otherwise each element goes through ToCore_PackageInfo in
		/// index order.
		/// </summary>
		public static RaltaDor.IceNet.Domain.Development.Service.PackageInfo[] ToCore_Array_PackageInfo(RaltaDor.IceNet.Client.Studio.WebProxy.Interface.PackageInfo[] input)
		{
			if (input == null)
				return new RaltaDor.IceNet.Domain.Development.Service.PackageInfo[0];

			var list = new List<RaltaDor.IceNet.Domain.Development.Service.PackageInfo>();
			for (int i = 0; i < input.Length; i++)
				list.Add(ToCore_PackageInfo(input[i]));
			return list.ToArray();
		}

		/// <summary>
		/// Outgoing counterpart of ToCore_Array_PackageInfo, with the same null and ordering rules.
		/// </summary>
		public static RaltaDor.IceNet.Client.Studio.WebProxy.Interface.PackageInfo[] ToInterface_Array_PackageInfo(RaltaDor.IceNet.Domain.Development.Service.PackageInfo[] input)
		{
			if (input == null)
				return new RaltaDor.IceNet.Client.Studio.WebProxy.Interface.PackageInfo[0];

			var list = new List<RaltaDor.IceNet.Client.Studio.WebProxy.Interface.PackageInfo>();
			for (int i = 0; i < input.Length; i++)
				list.Add(ToInterface_PackageInfo(input[i]));
			return list.ToArray();
		}

		/// <summary>
		/// Builds a core PartyInfo from eleven properties using four kinds of helper: strings,
		/// ToCore_Boolean for IsInactive, ToCore_DateTime for LastActiveOn and ToCore_PartyType for
		/// PartyType. LastActiveOn uses a date helper while CreatedOn and ChangedOn stay strings,
		/// so the two kinds of timestamp are converted differently. ToCore_PartyType throws
		/// ArgumentException for anything but User, Group and Role, and that stops the whole
		/// conversion.
		/// </summary>
		public static RaltaDor.IceNet.Domain.Development.Service.PartyInfo ToCore_PartyInfo(RaltaDor.IceNet.Client.Studio.WebProxy.Interface.PartyInfo input)
		{
			return new RaltaDor.IceNet.Domain.Development.Service.PartyInfo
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
		/// Reverse mapping. PartyType goes through ToInterface_PartyType, which accepts the same
		/// three members and throws the same exception for any other value.
		/// </summary>
		public static RaltaDor.IceNet.Client.Studio.WebProxy.Interface.PartyInfo ToInterface_PartyInfo(RaltaDor.IceNet.Domain.Development.Service.PartyInfo input)
		{
			return new RaltaDor.IceNet.Client.Studio.WebProxy.Interface.PartyInfo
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
		/// Converts each party in order. Because ToCore_PartyInfo can throw on an unknown
		/// PartyType, one bad element in an array of fifty means none of the fifty are returned.
		/// </summary>
		public static RaltaDor.IceNet.Domain.Development.Service.PartyInfo[] ToCore_Array_PartyInfo(RaltaDor.IceNet.Client.Studio.WebProxy.Interface.PartyInfo[] input)
		{
			if (input == null)
				return new RaltaDor.IceNet.Domain.Development.Service.PartyInfo[0];

			var list = new List<RaltaDor.IceNet.Domain.Development.Service.PartyInfo>();
			for (int i = 0; i < input.Length; i++)
				list.Add(ToCore_PartyInfo(input[i]));
			return list.ToArray();
		}

		/// <summary>
		/// Outgoing counterpart; the same all-or-nothing behaviour applies through
		/// ToInterface_PartyInfo.
		/// </summary>
		public static RaltaDor.IceNet.Client.Studio.WebProxy.Interface.PartyInfo[] ToInterface_Array_PartyInfo(RaltaDor.IceNet.Domain.Development.Service.PartyInfo[] input)
		{
			if (input == null)
				return new RaltaDor.IceNet.Client.Studio.WebProxy.Interface.PartyInfo[0];

			var list = new List<RaltaDor.IceNet.Client.Studio.WebProxy.Interface.PartyInfo>();
			for (int i = 0; i < input.Length; i++)
				list.Add(ToInterface_PartyInfo(input[i]));
			return list.ToArray();
		}

		/// <summary>
		/// Maps each interface PartyRole member to the core member of the same name: All, Users,
		/// Roles, Groups, Super and Sub. The switch matches by name, not by numeric value, so the
		/// two enums may number their members differently and still convert correctly.
		/// </summary>
		public static RaltaDor.IceNet.Domain.Development.Service.PartyRole ToCore_PartyRole(RaltaDor.IceNet.Client.Studio.WebProxy.Interface.PartyRole input)
		{
			switch (input)
			{
				case RaltaDor.IceNet.Client.Studio.WebProxy.Interface.PartyRole.All: return RaltaDor.IceNet.Domain.Development.Service.PartyRole.All;
				case RaltaDor.IceNet.Client.Studio.WebProxy.Interface.PartyRole.Users: return RaltaDor.IceNet.Domain.Development.Service.PartyRole.Users;
				case RaltaDor.IceNet.Client.Studio.WebProxy.Interface.PartyRole.Roles: return RaltaDor.IceNet.Domain.Development.Service.PartyRole.Roles;
				case RaltaDor.IceNet.Client.Studio.WebProxy.Interface.PartyRole.Groups: return RaltaDor.IceNet.Domain.Development.Service.PartyRole.Groups;
				case RaltaDor.IceNet.Client.Studio.WebProxy.Interface.PartyRole.Super: return RaltaDor.IceNet.Domain.Development.Service.PartyRole.Super;
				case RaltaDor.IceNet.Client.Studio.WebProxy.Interface.PartyRole.Sub: return RaltaDor.IceNet.Domain.Development.Service.PartyRole.Sub;
				// Any other value, such as an integer cast to PartyRole that names no member,
				// raises ArgumentException with parameter name "input" instead of being passed
				// through unchanged.
				default: throw new ArgumentException("Unexpected value!", "input");
			}
		}

		/// <summary>
		/// The same six-member mapping in reverse. A member added to either PartyRole enum needs a
		/// case here and in ToCore_PartyRole; without one it reaches the default branch and throws.
		/// </summary>
		public static RaltaDor.IceNet.Client.Studio.WebProxy.Interface.PartyRole ToInterface_PartyRole(RaltaDor.IceNet.Domain.Development.Service.PartyRole input)
		{
			switch (input)
			{
				case RaltaDor.IceNet.Domain.Development.Service.PartyRole.All: return RaltaDor.IceNet.Client.Studio.WebProxy.Interface.PartyRole.All;
				case RaltaDor.IceNet.Domain.Development.Service.PartyRole.Users: return RaltaDor.IceNet.Client.Studio.WebProxy.Interface.PartyRole.Users;
				case RaltaDor.IceNet.Domain.Development.Service.PartyRole.Roles: return RaltaDor.IceNet.Client.Studio.WebProxy.Interface.PartyRole.Roles;
				case RaltaDor.IceNet.Domain.Development.Service.PartyRole.Groups: return RaltaDor.IceNet.Client.Studio.WebProxy.Interface.PartyRole.Groups;
				case RaltaDor.IceNet.Domain.Development.Service.PartyRole.Super: return RaltaDor.IceNet.Client.Studio.WebProxy.Interface.PartyRole.Super;
				case RaltaDor.IceNet.Domain.Development.Service.PartyRole.Sub: return RaltaDor.IceNet.Client.Studio.WebProxy.Interface.PartyRole.Sub;
				default: throw new ArgumentException("Unexpected value!", "input");
			}
		}

		/// <summary>
		/// Maps the three members User, Group and Role by name. Both ToCore_PartyInfo and
		/// ToCore_QualificationAssignmentInfo call it, so its exception can surface through either.
		/// </summary>
		public static RaltaDor.IceNet.Domain.Development.Service.PartyType ToCore_PartyType(RaltaDor.IceNet.Client.Studio.WebProxy.Interface.PartyType input)
		{
			switch (input)
			{
				case RaltaDor.IceNet.Client.Studio.WebProxy.Interface.PartyType.User: return RaltaDor.IceNet.Domain.Development.Service.PartyType.User;
				case RaltaDor.IceNet.Client.Studio.WebProxy.Interface.PartyType.Group: return RaltaDor.IceNet.Domain.Development.Service.PartyType.Group;
				case RaltaDor.IceNet.Client.Studio.WebProxy.Interface.PartyType.Role: return RaltaDor.IceNet.Domain.Development.Service.PartyType.Role;
				// Unlisted values throw rather than fall back to a default member, so a record
				// never receives a substituted PartyType.
				default: throw new ArgumentException("Unexpected value!", "input");
			}
		}

		/// <summary>
		/// Reverse of ToCore_PartyType, called by ToInterface_PartyInfo and
		/// ToInterface_QualificationAssignmentInfo.
		/// </summary>
		public static RaltaDor.IceNet.Client.Studio.WebProxy.Interface.PartyType ToInterface_PartyType(RaltaDor.IceNet.Domain.Development.Service.PartyType input)
		{
			switch (input)
			{
				case RaltaDor.IceNet.Domain.Development.Service.PartyType.User: return RaltaDor.IceNet.Client.Studio.WebProxy.Interface.PartyType.User;
				case RaltaDor.IceNet.Domain.Development.Service.PartyType.Group: return RaltaDor.IceNet.Client.Studio.WebProxy.Interface.PartyType.Group;
				case RaltaDor.IceNet.Domain.Development.Service.PartyType.Role: return RaltaDor.IceNet.Client.Studio.WebProxy.Interface.PartyType.Role;
				// A core PartyType with no listed interface counterpart stops the outbound
				// conversion with ArgumentException.
				default: throw new ArgumentException("Unexpected value!", "input");
			}
		}

		/// <summary>
		/// Copies four string properties through ToCore_String. This record is converted on its own
		/// in arrays and also nested inside PolicyInfo.
		/// </summary>
		public static RaltaDor.IceNet.Domain.Development.Service.PolicyClassInfo ToCore_PolicyClassInfo(RaltaDor.IceNet.Client.Studio.WebProxy.Interface.PolicyClassInfo input)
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
		/// Inverse of ToCore_PolicyClassInfo with the same four strings. ToInterface_PolicyInfo
		/// reuses it for the nested PolicyClass.
		/// </summary>
		public static RaltaDor.IceNet.Client.Studio.WebProxy.Interface.PolicyClassInfo ToInterface_PolicyClassInfo(RaltaDor.IceNet.Domain.Development.Service.PolicyClassInfo input)
		{
			return new RaltaDor.IceNet.Client.Studio.WebProxy.Interface.PolicyClassInfo
			{
				Id = ToInterface_String(input.Id),
				Name = ToInterface_String(input.Name),
				DisplayName = ToInterface_String(input.DisplayName),
				Description = ToInterface_String(input.Description),
			};
		}

		/// <summary>
		/// Null gives an empty array; otherwise the count and order of the input are kept.
		/// </summary>
		public static RaltaDor.IceNet.Domain.Development.Service.PolicyClassInfo[] ToCore_Array_PolicyClassInfo(RaltaDor.IceNet.Client.Studio.WebProxy.Interface.PolicyClassInfo[] input)
		{
			if (input == null)
				return new RaltaDor.IceNet.Domain.Development.Service.PolicyClassInfo[0];

			var list = new List<RaltaDor.IceNet.Domain.Development.Service.PolicyClassInfo>();
			for (int i = 0; i < input.Length; i++)
				list.Add(ToCore_PolicyClassInfo(input[i]));
			return list.ToArray();
		}

		/// <summary>
		/// Outgoing counterpart of ToCore_Array_PolicyClassInfo.
		/// </summary>
		public static RaltaDor.IceNet.Client.Studio.WebProxy.Interface.PolicyClassInfo[] ToInterface_Array_PolicyClassInfo(RaltaDor.IceNet.Domain.Development.Service.PolicyClassInfo[] input)
		{
			if (input == null)
				return new RaltaDor.IceNet.Client.Studio.WebProxy.Interface.PolicyClassInfo[0];

			var list = new List<RaltaDor.IceNet.Client.Studio.WebProxy.Interface.PolicyClassInfo>();
			for (int i = 0; i < input.Length; i++)
				list.Add(ToInterface_PolicyClassInfo(input[i]));
			return list.ToArray();
		}

		/// <summary>
		/// PolicyClass is converted as a nested record through ToCore_PolicyClassInfo, which reads
		/// its argument without a null check. A policy with a null PolicyClass therefore throws
		/// NullReferenceException rather than producing a policy without a class.
		/// </summary>
		public static RaltaDor.IceNet.Domain.Development.Service.PolicyInfo ToCore_PolicyInfo(RaltaDor.IceNet.Client.Studio.WebProxy.Interface.PolicyInfo input)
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
		/// Reverse of ToCore_PolicyInfo, with the same nested PolicyClass conversion and the same
		/// outcome when PolicyClass is null.
		/// </summary>
		public static RaltaDor.IceNet.Client.Studio.WebProxy.Interface.PolicyInfo ToInterface_PolicyInfo(RaltaDor.IceNet.Domain.Development.Service.PolicyInfo input)
		{
			return new RaltaDor.IceNet.Client.Studio.WebProxy.Interface.PolicyInfo
			{
				Id = ToInterface_String(input.Id),
				Name = ToInterface_String(input.Name),
				Description = ToInterface_String(input.Description),
				PolicyClass = ToInterface_PolicyClassInfo(input.PolicyClass),
			};
		}

		/// <summary>
		/// Each policy and its nested class are converted in index order; a null array gives zero
		/// policies.
		/// </summary>
		public static RaltaDor.IceNet.Domain.Development.Service.PolicyInfo[] ToCore_Array_PolicyInfo(RaltaDor.IceNet.Client.Studio.WebProxy.Interface.PolicyInfo[] input)
		{
			if (input == null)
				return new RaltaDor.IceNet.Domain.Development.Service.PolicyInfo[0];

			var list = new List<RaltaDor.IceNet.Domain.Development.Service.PolicyInfo>();
			for (int i = 0; i < input.Length; i++)
				list.Add(ToCore_PolicyInfo(input[i]));
			return list.ToArray();
		}

		/// <summary>
		/// Outgoing counterpart of ToCore_Array_PolicyInfo.
		/// </summary>
		public static RaltaDor.IceNet.Client.Studio.WebProxy.Interface.PolicyInfo[] ToInterface_Array_PolicyInfo(RaltaDor.IceNet.Domain.Development.Service.PolicyInfo[] input)
		{
			if (input == null)
				return new RaltaDor.IceNet.Client.Studio.WebProxy.Interface.PolicyInfo[0];

			var list = new List<RaltaDor.IceNet.Client.Studio.WebProxy.Interface.PolicyInfo>();
			for (int i = 0; i < input.Length; i++)
				list.Add(ToInterface_PolicyInfo(input[i]));
			return list.ToArray();
		}

		/// <summary>
		/// Copies three strings, Id, Name and Description, each through ToCore_String.
		/// </summary>
		public static RaltaDor.IceNet.Domain.Development.Service.ProfileInfo ToCore_ProfileInfo(RaltaDor.IceNet.Client.Studio.WebProxy.Interface.ProfileInfo input)
		{
			return new RaltaDor.IceNet.Domain.Development.Service.ProfileInfo
			{
				Id = ToCore_String(input.Id),
				Name = ToCore_String(input.Name),
				Description = ToCore_String(input.Description),
			};
		}

		/// <summary>
		/// Inverse of ToCore_ProfileInfo, with the same three strings.
		/// </summary>
		public static RaltaDor.IceNet.Client.Studio.WebProxy.Interface.ProfileInfo ToInterface_ProfileInfo(RaltaDor.IceNet.Domain.Development.Service.ProfileInfo input)
		{
			return new RaltaDor.IceNet.Client.Studio.WebProxy.Interface.ProfileInfo
			{
				Id = ToInterface_String(input.Id),
				Name = ToInterface_String(input.Name),
				Description = ToInterface_String(input.Description),
			};
		}

		/// <summary>
		/// Null gives an empty array; otherwise one converted profile per input element, in order.
		/// </summary>
		public static RaltaDor.IceNet.Domain.Development.Service.ProfileInfo[] ToCore_Array_ProfileInfo(RaltaDor.IceNet.Client.Studio.WebProxy.Interface.ProfileInfo[] input)
		{
			if (input == null)
				return new RaltaDor.IceNet.Domain.Development.Service.ProfileInfo[0];

			var list = new List<RaltaDor.IceNet.Domain.Development.Service.ProfileInfo>();
			for (int i = 0; i < input.Length; i++)
				list.Add(ToCore_ProfileInfo(input[i]));
			return list.ToArray();
		}

		/// <summary>
		/// Outgoing counterpart of ToCore_Array_ProfileInfo.
		/// </summary>
		public static RaltaDor.IceNet.Client.Studio.WebProxy.Interface.ProfileInfo[] ToInterface_Array_ProfileInfo(RaltaDor.IceNet.Domain.Development.Service.ProfileInfo[] input)
		{
			if (input == null)
				return new RaltaDor.IceNet.Client.Studio.WebProxy.Interface.ProfileInfo[0];

			var list = new List<RaltaDor.IceNet.Client.Studio.WebProxy.Interface.ProfileInfo>();
			for (int i = 0; i < input.Length; i++)
				list.Add(ToInterface_ProfileInfo(input[i]));
			return list.ToArray();
		}

		/// <summary>
		/// Carries party fields and qualification fields side by side. PartyType goes through
		/// ToCore_PartyType and can throw; the remaining fields are strings, so the party and the
		/// qualification are referenced by id and name, not as nested PartyInfo or
		/// QualificationInfo records.
		/// </summary>
		public static RaltaDor.IceNet.Domain.Development.Service.QualificationAssignmentInfo ToCore_QualificationAssignmentInfo(RaltaDor.IceNet.Client.Studio.WebProxy.Interface.QualificationAssignmentInfo input)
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
		/// Reverse of ToCore_QualificationAssignmentInfo. An unexpected core PartyType throws
		/// ArgumentException from ToInterface_PartyType before the object is returned.
		/// </summary>
		public static RaltaDor.IceNet.Client.Studio.WebProxy.Interface.QualificationAssignmentInfo ToInterface_QualificationAssignmentInfo(RaltaDor.IceNet.Domain.Development.Service.QualificationAssignmentInfo input)
		{
			return new RaltaDor.IceNet.Client.Studio.WebProxy.Interface.QualificationAssignmentInfo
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
		/// Null gives an empty array. A single element with an unknown PartyType aborts the whole
		/// conversion.
		/// </summary>
		public static RaltaDor.IceNet.Domain.Development.Service.QualificationAssignmentInfo[] ToCore_Array_QualificationAssignmentInfo(RaltaDor.IceNet.Client.Studio.WebProxy.Interface.QualificationAssignmentInfo[] input)
		{
			if (input == null)
				return new RaltaDor.IceNet.Domain.Development.Service.QualificationAssignmentInfo[0];

			var list = new List<RaltaDor.IceNet.Domain.Development.Service.QualificationAssignmentInfo>();
			for (int i = 0; i < input.Length; i++)
				list.Add(ToCore_QualificationAssignmentInfo(input[i]));
			return list.ToArray();
		}

		/// <summary>
		/// Outgoing counterpart of ToCore_Array_QualificationAssignmentInfo, with the same null and
		/// exception behaviour.
		/// </summary>
		public static RaltaDor.IceNet.Client.Studio.WebProxy.Interface.QualificationAssignmentInfo[] ToInterface_Array_QualificationAssignmentInfo(RaltaDor.IceNet.Domain.Development.Service.QualificationAssignmentInfo[] input)
		{
			if (input == null)
				return new RaltaDor.IceNet.Client.Studio.WebProxy.Interface.QualificationAssignmentInfo[0];

			var list = new List<RaltaDor.IceNet.Client.Studio.WebProxy.Interface.QualificationAssignmentInfo>();
			for (int i = 0; i < input.Length; i++)
				list.Add(ToInterface_QualificationAssignmentInfo(input[i]));
			return list.ToArray();
		}

		/// <summary>
		/// Has the same four-string shape as PolicyClassInfo: Id, Name, DisplayName and
		/// Description.
		/// </summary>
		public static RaltaDor.IceNet.Domain.Development.Service.QualificationInfo ToCore_QualificationInfo(RaltaDor.IceNet.Client.Studio.WebProxy.Interface.QualificationInfo input)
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
		/// Inverse of ToCore_QualificationInfo, field for field.
		/// </summary>
		public static RaltaDor.IceNet.Client.Studio.WebProxy.Interface.QualificationInfo ToInterface_QualificationInfo(RaltaDor.IceNet.Domain.Development.Service.QualificationInfo input)
		{
			return new RaltaDor.IceNet.Client.Studio.WebProxy.Interface.QualificationInfo
			{
				Id = ToInterface_String(input.Id),
				Name = ToInterface_String(input.Name),
				DisplayName = ToInterface_String(input.DisplayName),
				Description = ToInterface_String(input.Description),
			};
		}

		/// <summary>
		/// Null gives an empty array; element count and order are kept.
		/// </summary>
		public static RaltaDor.IceNet.Domain.Development.Service.QualificationInfo[] ToCore_Array_QualificationInfo(RaltaDor.IceNet.Client.Studio.WebProxy.Interface.QualificationInfo[] input)
		{
			if (input == null)
				return new RaltaDor.IceNet.Domain.Development.Service.QualificationInfo[0];

			var list = new List<RaltaDor.IceNet.Domain.Development.Service.QualificationInfo>();
			for (int i = 0; i < input.Length; i++)
				list.Add(ToCore_QualificationInfo(input[i]));
			return list.ToArray();
		}

		/// <summary>
		/// Outgoing counterpart of ToCore_Array_QualificationInfo.
		/// </summary>
		public static RaltaDor.IceNet.Client.Studio.WebProxy.Interface.QualificationInfo[] ToInterface_Array_QualificationInfo(RaltaDor.IceNet.Domain.Development.Service.QualificationInfo[] input)
		{
			if (input == null)
				return new RaltaDor.IceNet.Client.Studio.WebProxy.Interface.QualificationInfo[0];

			var list = new List<RaltaDor.IceNet.Client.Studio.WebProxy.Interface.QualificationInfo>();
			for (int i = 0; i < input.Length; i++)
				list.Add(ToInterface_QualificationInfo(input[i]));
			return list.ToArray();
		}

		/// <summary>
		/// Converts a query-attribute record for the core layer. The two name strings go through
		/// ToCore_String, QueryType through ToCore_AttrQueryType, and AttrValues through
		/// ToCore_Array_String. Unlike the other records here, it holds an array-valued property,
		/// which is converted by its own array helper rather than element by element in this
		/// method.
		/// </summary>
		public static RaltaDor.IceNet.Domain.Development.Service.QueryAttrValueInfo ToCore_QueryAttrValueInfo(RaltaDor.IceNet.Client.Studio.WebProxy.Interface.QueryAttrValueInfo input)
		{
			return new RaltaDor.IceNet.Domain.Development.Service.QueryAttrValueInfo
			{
				AttrDefDeclTypeName = ToCore_String(input.AttrDefDeclTypeName),
				AttrDefName = ToCore_String(input.AttrDefName),
				QueryType = ToCore_AttrQueryType(input.QueryType),
				AttrValues = ToCore_Array_String(input.AttrValues),
			};
		}
		#endregion
	}
}
}
