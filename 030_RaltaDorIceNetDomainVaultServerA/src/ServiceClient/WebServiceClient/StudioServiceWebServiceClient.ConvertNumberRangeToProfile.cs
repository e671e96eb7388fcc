/*
 * Maps data objects between the web-service proxy types and the matching Interface types, in both
 * directions. ToInterface_* methods take proxy objects and build Interface objects, and ToWS_*
 * methods do the reverse. Each record converter builds a new object and copies every field through
 * a per-type helper. Each array or list converter turns null into an empty collection and
 * otherwise converts element by element, keeping order and length. Enum converters map each known
 * value case by case and throw ArgumentException for any other value, so a value added on one side
 * must be added to both switches.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.WebServiceClient.Proxy;

namespace RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.WebServiceClient
{
	public partial class StudioServiceWebServiceClient : Interface.IStudioServiceImpl
	{
		#region Types
		#region Convert
		internal static partial class Convert {
			#region ToWS Basic type from Interface;
			#region Array
			/// <summary>
			/// Turns a null array into an empty one, so callers never send or receive null here. A
			/// non-null array is returned as the same instance, not a copy, so later changes by the
			/// caller show through in what was passed on.
			/// </summary>
			public static System.Int64[] ToWS_Array_Int64( System.Int64[] input ) {
				if (input == null) {
					return new System.Int64[0];
				}
				return input;
			}
			#endregion
			#region List
			/// <summary>
			/// Builds a List from a proxy array, so the Interface side can add or remove items. A
			/// null array gives an empty list, and otherwise each element goes through
			/// ToInterface_FileContentInfo in order. For example, an array of 2 entries gives a
			/// list of 2 converted entries.
			/// </summary>
			public static List<Interface.FileContentInfo> ToInterface_List_FileContentInfo(FileContentInfo[] input) {
				if (input == null) {
					return new List<Interface.FileContentInfo>();
				}

				var result = new List<Interface.FileContentInfo>();
				for (var i=0; i< input.Length; ++i) {
					result.Add(ToInterface_FileContentInfo(input[i]));
				}
				return result;
			}
			/// <summary>
			/// Reverse of ToInterface_List_FileContentInfo: a null list gives an empty array, and
			/// otherwise each entry goes through ToWS_FileContentInfo and the results are copied
			/// into a new array of the same count.
			/// </summary>
			public static FileContentInfo[] ToWS_List_FileContentInfo(List<Interface.FileContentInfo> input) {
				if (input == null) {
					return new FileContentInfo[0];
				}

				var result = new List<FileContentInfo>();
				for (var i=0; i< input.Count; ++i) {
					result.Add(ToWS_FileContentInfo(input[i]));
				}
				return result.ToArray();
			}
			#endregion
			#endregion
			#region ToInterface NumberRangeInfo from WS
			/// <summary>
			/// Copies the six fields of a number range, with the two bounds going through the Int64
			/// helper. MinValue and MaxValue are copied as they are, without checking that MinValue
			/// &lt;= MaxValue. A null input throws NullReferenceException on the first member
			/// access.
			/// </summary>
			public static Interface.NumberRangeInfo ToInterface_NumberRangeInfo(NumberRangeInfo input) {
				return new Interface.NumberRangeInfo() {
					Id = ToInterface_String(input.Id),
					Name = ToInterface_String(input.Name),
					DisplayName = ToInterface_String(input.DisplayName),
					Description = ToInterface_String(input.Description),
					MinValue = ToInterface_Int64(input.MinValue),
					MaxValue = ToInterface_Int64(input.MaxValue),
				};
			}
			#endregion
			#region ToInterface NumberRangeInfo[] from WS
			/// <summary>
			/// Null becomes a zero-length array, so callers can loop over the result without a null
			/// check. Otherwise it converts element by element, for example 3 proxy ranges give 3
			/// Interface ranges in the same order. A null element throws inside
			/// ToInterface_NumberRangeInfo.
			/// </summary>
			public static RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.NumberRangeInfo[] ToInterface_Array_NumberRangeInfo(NumberRangeInfo[] input) {
				if (input == null) {
					return new RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.NumberRangeInfo[0];
				}
				var output = new List<RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.NumberRangeInfo>();
				for (var i=0; i<input.Length; i++) {
					output.Add(ToInterface_NumberRangeInfo(input[i]));
				}
				return output.ToArray();
			}

			#endregion
			#region ToWS NumberRangeInfo from Interface
			/// <summary>
			/// Mirror of ToInterface_NumberRangeInfo for sending to the service. It needs a
			/// non-null input, and the bounds pass through ToWS_Int64 unchecked.
			/// </summary>
			public static NumberRangeInfo ToWS_NumberRangeInfo(Interface.NumberRangeInfo input) {
				return new NumberRangeInfo() {
					Id = ToWS_String(input.Id),
					Name = ToWS_String(input.Name),
					DisplayName = ToWS_String(input.DisplayName),
					Description = ToWS_String(input.Description),
					MinValue = ToWS_Int64(input.MinValue),
					MaxValue = ToWS_Int64(input.MaxValue),
				};
			}
			#endregion
			#region ToWS NumberRangeInfo[] from Interface
			/// <summary>
			/// Null gives an empty array; otherwise each range is converted in order, with the list
			/// turned into an array of the same length.
			/// </summary>
			public static NumberRangeInfo[] ToWS_Array_NumberRangeInfo(Interface.NumberRangeInfo[] input) {
				if (input == null) {
					return new NumberRangeInfo[0];
				}
				var output = new List<NumberRangeInfo>();
				for (var i=0; i<input.Length; i++) {
					output.Add(ToWS_NumberRangeInfo(input[i]));
				}
				return output.ToArray();
			}

			#endregion
			#region ToInterface ObjectDetail from WS
			/// <summary>
			/// Converts the nested parts by delegating: ObjInfo goes to ToInterface_ObjectInfoEx,
			/// which dereferences its argument, so both input and input.ObjInfo must be non-null.
			/// AttrValues goes through the array helper.
			/// </summary>
			public static Interface.ObjectDetail ToInterface_ObjectDetail(ObjectDetail input) {
				return new Interface.ObjectDetail() {
					ObjInfo = ToInterface_ObjectInfoEx(input.ObjInfo),
					AttrValues = ToInterface_Array_AttrValueInfo(input.AttrValues),
				};
			}
			#endregion
			#region ToWS ObjectDetail from Interface
			/// <summary>
			/// Outbound twin of ToInterface_ObjectDetail, with the same need for a non-null input
			/// and a non-null ObjInfo.
			/// </summary>
			public static ObjectDetail ToWS_ObjectDetail(Interface.ObjectDetail input) {
				return new ObjectDetail() {
					ObjInfo = ToWS_ObjectInfoEx(input.ObjInfo),
					AttrValues = ToWS_Array_AttrValueInfo(input.AttrValues),
				};
			}
			#endregion
			#region ToInterface ObjectInfoEx from WS
			/// <summary>
			/// Copies the fourteen object fields. The created, changed and locked timestamps are
			/// carried as strings through ToInterface_String rather than parsed as dates, and only
			/// IsFile goes through the Boolean helper.
			/// </summary>
			public static Interface.ObjectInfoEx ToInterface_ObjectInfoEx(ObjectInfoEx input) {
				return new Interface.ObjectInfoEx() {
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
			#endregion
			#region ToWS ObjectInfoEx from Interface
			/// <summary>
			/// Field-for-field mirror of ToInterface_ObjectInfoEx. Timestamps stay strings here
			/// too, so whatever format they have passes through untouched.
			/// </summary>
			public static ObjectInfoEx ToWS_ObjectInfoEx(Interface.ObjectInfoEx input) {
				return new ObjectInfoEx() {
					Id = ToWS_String(input.Id),
					Name = ToWS_String(input.Name),
					Description = ToWS_String(input.Description),
					ObjTypeId = ToWS_String(input.ObjTypeId),
					ObjTypeName = ToWS_String(input.ObjTypeName),
					ObjTypeDisplayName = ToWS_String(input.ObjTypeDisplayName),
					FolderId = ToWS_String(input.FolderId),
					CreatedBy = ToWS_String(input.CreatedBy),
					CreatedOn = ToWS_String(input.CreatedOn),
					ChangedBy = ToWS_String(input.ChangedBy),
					ChangedOn = ToWS_String(input.ChangedOn),
					LockedBy = ToWS_String(input.LockedBy),
					LockedOn = ToWS_String(input.LockedOn),
					IsFile = ToWS_Boolean(input.IsFile),
				};
			}
			#endregion
			#region ToInterface ObjectInfoEx[] from WS
			/// <summary>
			/// A null array gives an empty array; otherwise each object info is converted in its
			/// original position.
			/// </summary>
			public static RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.ObjectInfoEx[] ToInterface_Array_ObjectInfoEx(ObjectInfoEx[] input) {
				if (input == null) {
					return new RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.ObjectInfoEx[0];
				}
				var output = new List<RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.ObjectInfoEx>();
				for (var i=0; i<input.Length; i++) {
					output.Add(ToInterface_ObjectInfoEx(input[i]));
				}
				return output.ToArray();
			}

			#endregion
			#region ToWS ObjectInfoEx[] from Interface
			/// <summary>
			/// A null array gives an empty array; otherwise each Interface object info is converted
			/// to the proxy type in order.
			/// </summary>
			public static ObjectInfoEx[] ToWS_Array_ObjectInfoEx(Interface.ObjectInfoEx[] input) {
				if (input == null) {
					return new ObjectInfoEx[0];
				}
				var output = new List<ObjectInfoEx>();
				for (var i=0; i<input.Length; i++) {
					output.Add(ToWS_ObjectInfoEx(input[i]));
				}
				return output.ToArray();
			}

			#endregion
			#region ToInterface ObjTypeDetails from WS
			/// <summary>
			/// Builds a type description from three parts. ObjTypeInfo must be non-null, because
			/// ToInterface_ObjTypeInfo reads its members. A null SuperTypes becomes an empty array
			/// through ToInterface_Array_ObjTypeInfo, and AttrDefsInfo goes through the
			/// attribute-definition array helper.
			/// </summary>
			public static Interface.ObjTypeDetails ToInterface_ObjTypeDetails(ObjTypeDetails input) {
				return new Interface.ObjTypeDetails() {
					ObjTypeInfo = ToInterface_ObjTypeInfo(input.ObjTypeInfo),
					SuperTypes = ToInterface_Array_ObjTypeInfo(input.SuperTypes),
					AttrDefsInfo = ToInterface_Array_AttrDefInfo(input.AttrDefsInfo),
				};
			}
			#endregion
			#region ToInterface ObjTypeDetails[] from WS
			/// <summary>
			/// A null array gives an empty array; otherwise each type detail, with its nested super
			/// types and attribute definitions, is converted in order.
			/// </summary>
			public static Interface.ObjTypeDetails[] ToInterface_Array_ObjTypeDetails(ObjTypeDetails[] input) {
				if (input == null) {
					return new Interface.ObjTypeDetails[0];
				}
				var output = new List<Interface.ObjTypeDetails>();
				for (var i=0; i<input.Length; i++) {
					output.Add(ToInterface_ObjTypeDetails(input[i]));
				}
				return output.ToArray();
			}

			#endregion
			#region ToWS ObjTypeDetails from Interface
			/// <summary>
			/// Outbound mirror of ToInterface_ObjTypeDetails. ObjTypeInfo must be non-null, and a
			/// null SuperTypes array is sent as an empty array.
			/// </summary>
			public static ObjTypeDetails ToWS_ObjTypeDetails(Interface.ObjTypeDetails input) {
				return new ObjTypeDetails() {
					ObjTypeInfo = ToWS_ObjTypeInfo(input.ObjTypeInfo),
					SuperTypes = ToWS_Array_ObjTypeInfo(input.SuperTypes),
					AttrDefsInfo = ToWS_Array_AttrDefInfo(input.AttrDefsInfo),
				};
			}
			#endregion
			#region ToWS ObjTypeDetails[] from Interface
			/// <summary>
			/// A null array gives an empty array; otherwise each entry is converted in order.
			/// </summary>
			public static ObjTypeDetails[] ToWS_Array_ObjTypeDetails(Interface.ObjTypeDetails[] input) {
				if (input == null) {
					return new ObjTypeDetails[0];
				}
				var output = new List<ObjTypeDetails>();
				for (var i=0; i<input.Length; i++) {
					output.Add(ToWS_ObjTypeDetails(input[i]));
				}
				return output.ToArray();
			}

			#endregion
			#region ToInterface ObjTypeInfo from WS
			/// <summary>
			/// Copies the type's identity and text fields plus the two flags IsAbstract and IsBulk,
			/// and keeps PackageId as a string reference rather than a resolved PackageInfo.
			/// </summary>
			public static Interface.ObjTypeInfo ToInterface_ObjTypeInfo(ObjTypeInfo input) {
				return new Interface.ObjTypeInfo() {
					Id = ToInterface_String(input.Id),
					Name = ToInterface_String(input.Name),
					DisplayName = ToInterface_String(input.DisplayName),
					Description = ToInterface_String(input.Description),
					IsAbstract = ToInterface_Boolean(input.IsAbstract),
					IsBulk = ToInterface_Boolean(input.IsBulk),
					PackageId = ToInterface_String(input.PackageId),
				};
			}
			#endregion
			#region ToInterface ObjTypeInfo[] from WS
			/// <summary>
			/// Also used for the SuperTypes of ObjTypeDetails, where a null array from the service
			/// becomes an empty one.
			/// </summary>
			public static Interface.ObjTypeInfo[] ToInterface_Array_ObjTypeInfo(ObjTypeInfo[] input) {
				if (input == null) {
					return new Interface.ObjTypeInfo[0];
				}
				var output = new List<Interface.ObjTypeInfo>();
				for (var i=0; i<input.Length; i++) {
					output.Add(ToInterface_ObjTypeInfo(input[i]));
				}
				return output.ToArray();
			}

			#endregion
			#region ToWS ObjTypeInfo from Interface
			/// <summary>
			/// Field-for-field mirror of ToInterface_ObjTypeInfo; the input must be non-null.
			/// </summary>
			public static ObjTypeInfo ToWS_ObjTypeInfo(Interface.ObjTypeInfo input) {
				return new ObjTypeInfo() {
					Id = ToWS_String(input.Id),
					Name = ToWS_String(input.Name),
					DisplayName = ToWS_String(input.DisplayName),
					Description = ToWS_String(input.Description),
					IsAbstract = ToWS_Boolean(input.IsAbstract),
					IsBulk = ToWS_Boolean(input.IsBulk),
					PackageId = ToWS_String(input.PackageId),
				};
			}
			#endregion
			#region ToWS ObjTypeInfo[] from Interface
			/// <summary>
			/// A null array gives an empty array; otherwise each type info is converted in order.
			/// </summary>
			public static ObjTypeInfo[] ToWS_Array_ObjTypeInfo(Interface.ObjTypeInfo[] input) {
				if (input == null) {
					return new ObjTypeInfo[0];
				}
				var output = new List<ObjTypeInfo>();
				for (var i=0; i<input.Length; i++) {
					output.Add(ToWS_ObjTypeInfo(input[i]));
				}
				return output.ToArray();
			}

			#endregion
			#region ToInterface PackageInfo from WS
			/// <summary>
			/// Copies the five package fields. Version is treated as an opaque string and is not
			/// parsed or compared.
			/// </summary>
			public static Interface.PackageInfo ToInterface_PackageInfo(PackageInfo input) {
				return new Interface.PackageInfo() {
					Id = ToInterface_String(input.Id),
					Name = ToInterface_String(input.Name),
					DisplayName = ToInterface_String(input.DisplayName),
					Description = ToInterface_String(input.Description),
					Version = ToInterface_String(input.Version),
				};
			}
			#endregion
			#region ToInterface PackageInfo[] from WS
			/// <summary>
			/// A null array gives an empty array; otherwise each package is converted in order.
			/// </summary>
			public static Interface.PackageInfo[] ToInterface_Array_PackageInfo(PackageInfo[] input) {
				if (input == null) {
					return new Interface.PackageInfo[0];
				}
				var output = new List<Interface.PackageInfo>();
				for (var i=0; i<input.Length; i++) {
					output.Add(ToInterface_PackageInfo(input[i]));
				}
				return output.ToArray();
			}

			#endregion
			#region ToWS PackageInfo from Interface
			/// <summary>
			/// Mirror of ToInterface_PackageInfo; the input must be non-null.
			/// </summary>
			public static PackageInfo ToWS_PackageInfo(Interface.PackageInfo input) {
				return new PackageInfo() {
					Id = ToWS_String(input.Id),
					Name = ToWS_String(input.Name),
					DisplayName = ToWS_String(input.DisplayName),
					Description = ToWS_String(input.Description),
					Version = ToWS_String(input.Version),
				};
			}
			#endregion
			#region ToWS PackageInfo[] from Interface
			/// <summary>
			/// A null array gives an empty array; otherwise each package is converted in order.
			/// </summary>
			public static PackageInfo[] ToWS_Array_PackageInfo(Interface.PackageInfo[] input) {
				if (input == null) {
					return new PackageInfo[0];
				}
				var output = new List<PackageInfo>();
				for (var i=0; i<input.Length; i++) {
					output.Add(ToWS_PackageInfo(input[i]));
				}
				return output.ToArray();
			}

			#endregion
			#region ToInterface PartyInfo from WS
			/// <summary>
			/// Unlike the other records, PartyType goes through an enum switch that throws
			/// ArgumentException for unmapped values, and LastActiveOn goes through the DateTime
			/// helper. CreatedOn and ChangedOn stay strings.
			/// </summary>
			public static Interface.PartyInfo ToInterface_PartyInfo(PartyInfo input) {
				return new Interface.PartyInfo() {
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
			#endregion
			#region ToInterface PartyInfo[] from WS
			/// <summary>
			/// A null array gives an empty array. One party with an unmapped PartyType aborts the
			/// whole conversion with ArgumentException, and no partial result is returned.
			/// </summary>
			public static Interface.PartyInfo[] ToInterface_Array_PartyInfo(PartyInfo[] input) {
				if (input == null) {
					return new Interface.PartyInfo[0];
				}
				var output = new List<Interface.PartyInfo>();
				for (var i=0; i<input.Length; i++) {
					output.Add(ToInterface_PartyInfo(input[i]));
				}
				return output.ToArray();
			}

			#endregion
			#region ToWS PartyInfo from Interface
			/// <summary>
			/// Mirror of ToInterface_PartyInfo. ToWS_PartyType throws for a PartyType outside User,
			/// Group and Role.
			/// </summary>
			public static PartyInfo ToWS_PartyInfo(Interface.PartyInfo input) {
				return new PartyInfo() {
					Id = ToWS_String(input.Id),
					Name = ToWS_String(input.Name),
					PartyType = ToWS_PartyType(input.PartyType),
					IsInactive = ToWS_Boolean(input.IsInactive),
					Description = ToWS_String(input.Description),
					ExternalId = ToWS_String(input.ExternalId),
					LastActiveOn = ToWS_DateTime(input.LastActiveOn),
					CreatedBy = ToWS_String(input.CreatedBy),
					CreatedOn = ToWS_String(input.CreatedOn),
					ChangedBy = ToWS_String(input.ChangedBy),
					ChangedOn = ToWS_String(input.ChangedOn),
				};
			}
			#endregion
			#region ToWS PartyInfo[] from Interface
			/// <summary>
			/// A null array gives an empty array; otherwise each party is converted in order.
			/// </summary>
			public static PartyInfo[] ToWS_Array_PartyInfo(Interface.PartyInfo[] input) {
				if (input == null) {
					return new PartyInfo[0];
				}
				var output = new List<PartyInfo>();
				for (var i=0; i<input.Length; i++) {
					output.Add(ToWS_PartyInfo(input[i]));
				}
				return output.ToArray();
			}

			#endregion
			#region ToInterface PartyRole from WS
			/// <summary>
			/// Maps the six known roles by name, not by numeric value, so the two enums may number
			/// their members differently. Any other value, such as an integer cast to PartyRole,
			/// reaches the throw.
			/// </summary>
			public static Interface.PartyRole ToInterface_PartyRole(PartyRole input) {
				switch(input) {
				case PartyRole.All : return Interface.PartyRole.All;
				case PartyRole.Users : return Interface.PartyRole.Users;
				case PartyRole.Roles : return Interface.PartyRole.Roles;
				case PartyRole.Groups : return Interface.PartyRole.Groups;
				case PartyRole.Super : return Interface.PartyRole.Super;
				case PartyRole.Sub : return Interface.PartyRole.Sub;
				}
				// Reached only when no case matched. The parameter name "input" matches this
				// method's argument.
				throw new ArgumentException("Wrong enum value.", "input");
			}

			#endregion
			#region ToWS PartyRole from Interface
			/// <summary>
			/// Name-by-name mapping in the other direction. It covers the same six members, so a
			/// round trip through both methods gives back the original value.
			/// </summary>
			public static PartyRole ToWS_PartyRole(Interface.PartyRole input) {
				switch(input) {
				case Interface.PartyRole.All : return PartyRole.All;
				case Interface.PartyRole.Users : return PartyRole.Users;
				case Interface.PartyRole.Roles : return PartyRole.Roles;
				case Interface.PartyRole.Groups : return PartyRole.Groups;
				case Interface.PartyRole.Super : return PartyRole.Super;
				case Interface.PartyRole.Sub : return PartyRole.Sub;
				}
				// Reached only for a value that none of the six cases cover.
				throw new ArgumentException("Wrong enum value.", "input");
			}

			#endregion
			#region ToInterface PartyType from WS
			/// <summary>
			/// Maps the three party kinds; any other value falls through to the throw.
			/// </summary>
			public static Interface.PartyType ToInterface_PartyType(PartyType input) {
				switch(input) {
				case PartyType.User : return Interface.PartyType.User;
				case PartyType.Group : return Interface.PartyType.Group;
				case PartyType.Role : return Interface.PartyType.Role;
				}
				// Also fires during ToInterface_PartyInfo, which makes the whole party conversion
				// fail.
				throw new ArgumentException("Wrong enum value.", "input");
			}

			#endregion
			#region ToWS PartyType from Interface
			/// <summary>
			/// Reverse of ToInterface_PartyType over the same three members.
			/// </summary>
			public static PartyType ToWS_PartyType(Interface.PartyType input) {
				switch(input) {
				case Interface.PartyType.User : return PartyType.User;
				case Interface.PartyType.Group : return PartyType.Group;
				case Interface.PartyType.Role : return PartyType.Role;
				}
				// Reached for any Interface.PartyType other than User, Group or Role.
				throw new ArgumentException("Wrong enum value.", "input");
			}

			#endregion
			#region ToInterface ProfileInfo from WS
			/// <summary>
			/// Copies only Id, Name and Description through the string helper; the input must be
			/// non-null.
			/// </summary>
			public static Interface.ProfileInfo ToInterface_ProfileInfo(ProfileInfo input) {
				return new Interface.ProfileInfo() {
					Id = ToInterface_String(input.Id),
					Name = ToInterface_String(input.Name),
					Description = ToInterface_String(input.Description),
				};
			}
			#endregion
			#region ToWS ProfileInfo from Interface
			/// <summary>
			/// Mirror of ToInterface_ProfileInfo, with the same three fields and the same need for
			/// a non-null input.
			/// </summary>
			public static ProfileInfo ToWS_ProfileInfo(Interface.ProfileInfo input) {
				return new ProfileInfo() {
					Id = ToWS_String(input.Id),
					Name = ToWS_String(input.Name),
					Description = ToWS_String(input.Description),
				};
			}
			#endregion
		}
		#endregion
		#endregion Types;
	}
}
