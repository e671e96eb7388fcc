/*
 * Converts the web-service data structures used by the studio service to and from their domain and
 * core counterparts, in both directions. The structures covered are annotations, annotation search
 * options, attribute definitions, types and values, authorization records and several enums. Each
 * record converter builds a new object field by field through smaller per-type converters, so a
 * call such as ToCore_AnnotationInfo runs down through ToCore_AnnotationTargetInfo to
 * ToCore_AnnotationTargetType. Array converters turn a null array into an empty one and convert
 * the rest element by element. Enum converters pair members by name in a switch and throw
 * ArgumentException on any value they do not list. All members are static and share no state, so
 * they can be called in any order.
 */
using System.Web;
using System.Web.Services;
using System.Collections.Generic;
using System.ComponentModel;
using Core = RaltaDor.IceNet.Core;
using Domain = RaltaDor.IceNet.Domain;

namespace RaltaDor.IceNet.Studio.Web.Service
{
	public partial class StudioServiceWebService : global::RaltaDor.IceNet.Web.Service.TicketBased.TicketBasedWebService
	{
		#region Conversion between webservice structures and their core counterpart

		internal static partial class Convert
		{
			#region AnnotationInfo

			/// <summary>
			/// input must not be null, because its members are read directly. Target is converted
			/// through ToCore_AnnotationTargetInfo, which reads input.Target's members, so Target
			/// must be set as well.
			/// </summary>
			public static global::RaltaDor.IceNet.Domain.Development.Service.AnnotationInfo ToCore_AnnotationInfo(AnnotationInfo input)
			{
				// The object is created first and its properties are then assigned in the order
				// written. If converting Target throws, the object that was partly filled is never
				// returned and the exception reaches the caller.
				return new global::RaltaDor.IceNet.Domain.Development.Service.AnnotationInfo
				{
					// Every string field goes through ToCore_String, so any rule for null or empty
					// strings is applied the same way to all of them.
					Id = ToCore_String(input.Id),
					Name = ToCore_String(input.Name),
					Description = ToCore_String(input.Description),
					ObjTypeId = ToCore_String(input.ObjTypeId),
					ObjTypeName = ToCore_String(input.ObjTypeName),
					ObjTypeDisplayName = ToCore_String(input.ObjTypeDisplayName),
					Target = ToCore_AnnotationTargetInfo(input.Target),
					PackageId = ToCore_String(input.PackageId),
					PackageName = ToCore_String(input.PackageName),
					PackageDisplayName = ToCore_String(input.PackageDisplayName)
				};
			}

			/// <summary>
			/// input must not be null. The nested Target is converted too, so a bad TargetType
			/// throws here and aborts the whole record.
			/// </summary>
			public static AnnotationInfo ToWS_AnnotationInfo(global::RaltaDor.IceNet.Domain.Development.Service.AnnotationInfo input)
			{
				// The output object is filled one property at a time, and the order matches the
				// core-side converter. Only the Target line calls an enum switch that can throw.
				AnnotationInfo
					output;

				// A new instance is made for each call, so the input object is never shared with
				// the result or changed.
				output = new AnnotationInfo();
				output.Id = ToWS_String(input.Id);
				output.Name = ToWS_String(input.Name);
				output.Description = ToWS_String(input.Description);
				output.ObjTypeId = ToWS_String(input.ObjTypeId);
				output.ObjTypeName = ToWS_String(input.ObjTypeName);
				output.ObjTypeDisplayName = ToWS_String(input.ObjTypeDisplayName);
				// The nested converter reads input.Target's members, so a null Target is not
				// accepted here, just as on the core side.
				output.Target = ToWS_AnnotationTargetInfo(input.Target);
				output.PackageId = ToWS_String(input.PackageId);
				output.PackageName = ToWS_String(input.PackageName);
				output.PackageDisplayName = ToWS_String(input.PackageDisplayName);

				// The new object is returned with all ten fields set. None of them are defaulted
				// or skipped.
				return output;
			}

			/// <summary>
			/// A null array yields an empty array rather than null. Every element is converted in
			/// order, so output index i matches input index i. Elements are not checked for null
			/// before conversion.
			/// </summary>
			public static global::RaltaDor.IceNet.Domain.Development.Service.AnnotationInfo[] ToCore_Array_AnnotationInfo(AnnotationInfo[] input)
			{
				// The list grows by one entry per input element. ToArray then copies it into a new
				// array of exactly input.Length entries, so 3 annotations in give 3 out.
				List<global::RaltaDor.IceNet.Domain.Development.Service.AnnotationInfo>
					output;

				// Absent arrays on the wire arrive as null; turning them into empty arrays lets
				// core code loop without null checks.
				if (input == null)
					return new global::RaltaDor.IceNet.Domain.Development.Service.AnnotationInfo[0];
				output = new List<global::RaltaDor.IceNet.Domain.Development.Service.AnnotationInfo>();
				// An exception thrown by any element passes straight out of the loop, and the
				// caller gets no array at all, not even a shortened one.
				for (int i0 = 0; i0 < input.Length; i0++)
					output.Add(ToCore_AnnotationInfo(input[i0]));
				return output.ToArray();
			}

			/// <summary>
			/// Core-to-wire counterpart of ToCore_Array_AnnotationInfo. A null core array is
			/// returned as an empty array, so clients of the service get an empty array instead of
			/// null.
			/// </summary>
			public static AnnotationInfo[] ToWS_Array_AnnotationInfo(global::RaltaDor.IceNet.Domain.Development.Service.AnnotationInfo[] input)
			{
				List<AnnotationInfo>
					output;

				// This check must stay before the loop, because reading input.Length on a null
				// array would throw.
				if (input == null)
					return new AnnotationInfo[0];
				output = new List<AnnotationInfo>();
				for (int i0 = 0; i0 < input.Length; i0++)
					output.Add(ToWS_AnnotationInfo(input[i0]));
				// The result is a new array. Changing it afterwards does not affect the core array
				// passed in.
				return output.ToArray();
			}

			#endregion // AnnotationInfo

			#region AnnotationSearchOptions

			/// <summary>
			/// TargetTypes goes through the array converter, so a missing list becomes an empty
			/// array, and one unknown target type rejects the whole options object. The Filter
			/// flags are copied independently of the values they go with.
			/// </summary>
			public static global::RaltaDor.IceNet.Domain.Development.Service.AnnotationSearchOptions ToCore_AnnotationSearchOptions(AnnotationSearchOptions input)
			{
				// The four flags and the four values are copied exactly as given. For example,
				// with FilterByContainerPackage false, ContainerPackageId is still copied and is
				// not cleared.
				return new global::RaltaDor.IceNet.Domain.Development.Service.AnnotationSearchOptions
				{
					// Filter flags are plain booleans that pass through ToCore_Boolean unchanged.
					FilterByAnnotationType = ToCore_Boolean(input.FilterByAnnotationType),
					FilterByContainerPackage = ToCore_Boolean(input.FilterByContainerPackage),
					FilterByAnnotationTargetType = ToCore_Boolean(input.FilterByAnnotationTargetType),
					FilterByTargetItemPackage = ToCore_Boolean(input.FilterByTargetItemPackage),

					AnnotationTypeId = ToCore_String(input.AnnotationTypeId),
					ContainerPackageId = ToCore_String(input.ContainerPackageId),
					TargetTypes = ToCore_Array_AnnotationTargetType(input.TargetTypes),
					TargetItemPackage = ToCore_String(input.TargetItemPackage)
				};
			}

			/// <summary>
			/// Reverse of ToCore_AnnotationSearchOptions; a null TargetTypes on the core side is
			/// sent as an empty array.
			/// </summary>
			public static AnnotationSearchOptions ToWS_AnnotationSearchOptions(global::RaltaDor.IceNet.Domain.Development.Service.AnnotationSearchOptions input)
			{
				// This is built by assignment instead of an initializer, but it covers the same
				// eight fields as the ToCore direction, so a round trip keeps every field.
				AnnotationSearchOptions
					output;

				output = new AnnotationSearchOptions();
				output.FilterByAnnotationType = ToWS_Boolean(input.FilterByAnnotationType);
				output.FilterByContainerPackage = ToWS_Boolean(input.FilterByContainerPackage);
				output.FilterByAnnotationTargetType = ToWS_Boolean(input.FilterByAnnotationTargetType);
				output.FilterByTargetItemPackage = ToWS_Boolean(input.FilterByTargetItemPackage);

				output.AnnotationTypeId = ToWS_String(input.AnnotationTypeId);
				output.ContainerPackageId = ToWS_String(input.ContainerPackageId);
				// A null core list and an empty core list both reach the client as an empty array,
				// so the client cannot tell them apart.
				output.TargetTypes = ToWS_Array_AnnotationTargetType(input.TargetTypes);
				output.TargetItemPackage = ToWS_String(input.TargetItemPackage);

				return output;
			}

			#endregion // AnnotationSearchOptions

			#region AnnotationTargetInfo

			/// <summary>
			/// The TargetType switch runs before Id and Name are read, so an unknown type throws
			/// before any string is converted.
			/// </summary>
			public static global::RaltaDor.IceNet.Domain.Development.Service.AnnotationTargetInfo ToCore_AnnotationTargetInfo(AnnotationTargetInfo input)
			{
				return new global::RaltaDor.IceNet.Domain.Development.Service.AnnotationTargetInfo
				{
					// Object initializer assignments run in the order they are written, and that
					// is what puts the enum check ahead of Id and Name. Moving this line would
					// change which conversions run before a throw.
					TargetType = ToCore_AnnotationTargetType(input.TargetType),
					Id = ToCore_String(input.Id),
					Name = ToCore_String(input.Name)
				};
			}

			/// <summary>
			/// Reverse of ToCore_AnnotationTargetInfo. input must not be null, because its three
			/// members are read directly.
			/// </summary>
			public static AnnotationTargetInfo ToWS_AnnotationTargetInfo(global::RaltaDor.IceNet.Domain.Development.Service.AnnotationTargetInfo input)
			{
				AnnotationTargetInfo
					output;

				output = new AnnotationTargetInfo();
				// TargetType is again converted first, so an unknown core target type throws
				// before Id and Name are copied.
				output.TargetType = ToWS_AnnotationTargetType(input.TargetType);
				output.Id = ToWS_String(input.Id);
				output.Name = ToWS_String(input.Name);

				return output;
			}

			/// <summary>
			/// Same null-to-empty and order-preserving rule as the other array converters.
			/// </summary>
			public static global::RaltaDor.IceNet.Domain.Development.Service.AnnotationTargetInfo[] ToCore_Array_AnnotationTargetInfo(AnnotationTargetInfo[] input)
			{
				// This is the same pattern as the other array converters. A null element would
				// make ToCore_AnnotationTargetInfo throw when it reads the element's members.
				List<global::RaltaDor.IceNet.Domain.Development.Service.AnnotationTargetInfo>
					output;

				if (input == null)
					return new global::RaltaDor.IceNet.Domain.Development.Service.AnnotationTargetInfo[0];
				output = new List<global::RaltaDor.IceNet.Domain.Development.Service.AnnotationTargetInfo>();
				for (int i0 = 0; i0 < input.Length; i0++)
					output.Add(ToCore_AnnotationTargetInfo(input[i0]));
				return output.ToArray();
			}

			/// <summary>
			/// A null core array becomes an empty wire array, and all other elements are converted
			/// in order.
			/// </summary>
			public static AnnotationTargetInfo[] ToWS_Array_AnnotationTargetInfo(global::RaltaDor.IceNet.Domain.Development.Service.AnnotationTargetInfo[] input)
			{
				List<AnnotationTargetInfo>
					output;

				if (input == null)
					return new AnnotationTargetInfo[0];
				output = new List<AnnotationTargetInfo>();
				for (int i0 = 0; i0 < input.Length; i0++)
					output.Add(ToWS_AnnotationTargetInfo(input[i0]));
				return output.ToArray();
			}

			#endregion // AnnotationTargetInfo

			#region AnnotationTargetType

			/// <summary>
			/// Members are paired by name, not by numeric value, so the two enums may number their
			/// members differently. A member added on either side needs a case in both directions,
			/// or values carrying it throw.
			/// </summary>
			public static global::RaltaDor.IceNet.Domain.Development.Service.AnnotationTargetType ToCore_AnnotationTargetType(AnnotationTargetType input)
			{
				// Cases are matched by member name. For example, the wire value ObjType returns
				// the core value ObjType, whatever integer each enum assigns to it.
				switch (input)
				{
					case AnnotationTargetType.Package: return global::RaltaDor.IceNet.Domain.Development.Service.AnnotationTargetType.Package;
					case AnnotationTargetType.AttrType: return global::RaltaDor.IceNet.Domain.Development.Service.AnnotationTargetType.AttrType;
					case AnnotationTargetType.ObjType: return global::RaltaDor.IceNet.Domain.Development.Service.AnnotationTargetType.ObjType;
					case AnnotationTargetType.RelType: return global::RaltaDor.IceNet.Domain.Development.Service.AnnotationTargetType.RelType;
					case AnnotationTargetType.ObjAttrDef: return global::RaltaDor.IceNet.Domain.Development.Service.AnnotationTargetType.ObjAttrDef;
					case AnnotationTargetType.RelAttrDef: return global::RaltaDor.IceNet.Domain.Development.Service.AnnotationTargetType.RelAttrDef;

					// Reached by any value with no case, including integers cast to the enum that
					// match no declared member. An unknown target type fails the whole request
					// instead of being passed through.
					default:
						{
							// The exception names "input", the parameter of this method, as the
							// rejected argument, and this message is shared by all enum converters
							// here.
							throw new System.ArgumentException("Unexpected value!", "input");
						}
				}
			}

			/// <summary>
			/// Mirror of ToCore_AnnotationTargetType; the two switches must list the same members
			/// so a value survives a round trip.
			/// </summary>
			public static AnnotationTargetType ToWS_AnnotationTargetType(global::RaltaDor.IceNet.Domain.Development.Service.AnnotationTargetType input)
			{
				// Same six members as the ToCore switch. A member added to the core enum reaches
				// this default case and throws until a case for it is added.
				switch (input)
				{
					case global::RaltaDor.IceNet.Domain.Development.Service.AnnotationTargetType.Package: return AnnotationTargetType.Package;
					case global::RaltaDor.IceNet.Domain.Development.Service.AnnotationTargetType.AttrType: return AnnotationTargetType.AttrType;
					case global::RaltaDor.IceNet.Domain.Development.Service.AnnotationTargetType.ObjType: return AnnotationTargetType.ObjType;
					case global::RaltaDor.IceNet.Domain.Development.Service.AnnotationTargetType.RelType: return AnnotationTargetType.RelType;
					case global::RaltaDor.IceNet.Domain.Development.Service.AnnotationTargetType.ObjAttrDef: return AnnotationTargetType.ObjAttrDef;
					case global::RaltaDor.IceNet.Domain.Development.Service.AnnotationTargetType.RelAttrDef: return AnnotationTargetType.RelAttrDef;

					default:
						{
							// When this throws inside a record converter, the whole record
							// conversion is aborted and no partly converted object is returned.
							throw new System.ArgumentException("Unexpected value!", "input");
						}
				}
			}

			/// <summary>
			/// One unknown member anywhere in the array throws and discards the elements already
			/// converted.
			/// </summary>
			public static global::RaltaDor.IceNet.Domain.Development.Service.AnnotationTargetType[] ToCore_Array_AnnotationTargetType(AnnotationTargetType[] input)
			{
				// For example, [Package, ObjType] becomes [Package, ObjType], while [Package,
				// (AnnotationTargetType)99] throws on the second element.
				List<global::RaltaDor.IceNet.Domain.Development.Service.AnnotationTargetType>
					output;

				if (input == null)
					return new global::RaltaDor.IceNet.Domain.Development.Service.AnnotationTargetType[0];
				output = new List<global::RaltaDor.IceNet.Domain.Development.Service.AnnotationTargetType>();
				for (int i0 = 0; i0 < input.Length; i0++)
					output.Add(ToCore_AnnotationTargetType(input[i0]));
				return output.ToArray();
			}

			/// <summary>
			/// This is used when search options are sent back to the client, and it throws on the
			/// first core member that has no case.
			/// </summary>
			public static AnnotationTargetType[] ToWS_Array_AnnotationTargetType(global::RaltaDor.IceNet.Domain.Development.Service.AnnotationTargetType[] input)
			{
				List<AnnotationTargetType>
					output;

				if (input == null)
					return new AnnotationTargetType[0];
				output = new List<AnnotationTargetType>();
				for (int i0 = 0; i0 < input.Length; i0++)
					output.Add(ToWS_AnnotationTargetType(input[i0]));
				return output.ToArray();
			}

			#endregion // AnnotationTargetType

			#region AttrDefInfo

			/// <summary>
			/// StorageType and AttrTypeValueType both go through switches that throw on unknown
			/// values, so either one can reject the record.
			/// </summary>
			public static global::RaltaDor.IceNet.Domain.Development.Service.AttrDefInfo ToCore_AttrDefInfo(AttrDefInfo input)
			{
				// StorageType is converted before the attribute-type strings, and
				// AttrTypeValueType is converted last. A bad storage type therefore throws before
				// ObjTypeId and the later fields are read.
				return new global::RaltaDor.IceNet.Domain.Development.Service.AttrDefInfo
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
			/// Mirror of ToCore_AttrDefInfo; the same two enum fields can throw.
			/// </summary>
			public static AttrDefInfo ToWS_AttrDefInfo(global::RaltaDor.IceNet.Domain.Development.Service.AttrDefInfo input)
			{
				// Fields are assigned in the same order as the ToCore direction, so the same enum
				// fields decide whether conversion fails.
				AttrDefInfo
					output;

				output = new AttrDefInfo();
				output.Id = ToWS_String(input.Id);
				output.Name = ToWS_String(input.Name);
				output.DisplayName = ToWS_String(input.DisplayName);
				output.Description = ToWS_String(input.Description);
				// Storage type is mapped by name through ToWS_AttrStorageType, which accepts only
				// Standard, Bulk and Table.
				output.StorageType = ToWS_AttrStorageType(input.StorageType);

				output.ObjTypeId = ToWS_String(input.ObjTypeId);
				output.AttrTypeId = ToWS_String(input.AttrTypeId);
				output.AttrTypeName = ToWS_String(input.AttrTypeName);
				output.AttrTypeDisplayName = ToWS_String(input.AttrTypeDisplayName);
				output.AttrTypeUom = ToWS_String(input.AttrTypeUom);
				output.AttrTypeRangeSpec = ToWS_String(input.AttrTypeRangeSpec);
				output.AttrTypeValueType = ToWS_AttrValueType(input.AttrTypeValueType);

				return output;
			}

			/// <summary>
			/// Null becomes empty and order is kept. One attribute definition with an unknown
			/// storage or value type rejects the whole array.
			/// </summary>
			public static global::RaltaDor.IceNet.Domain.Development.Service.AttrDefInfo[] ToCore_Array_AttrDefInfo(AttrDefInfo[] input)
			{
				List<global::RaltaDor.IceNet.Domain.Development.Service.AttrDefInfo>
					output;

				if (input == null)
					return new global::RaltaDor.IceNet.Domain.Development.Service.AttrDefInfo[0];
				output = new List<global::RaltaDor.IceNet.Domain.Development.Service.AttrDefInfo>();
				for (int i0 = 0; i0 < input.Length; i0++)
					output.Add(ToCore_AttrDefInfo(input[i0]));
				return output.ToArray();
			}

			/// <summary>
			/// This is the reverse of ToCore_Array_AttrDefInfo and follows the same null, order and
			/// failure rules.
			/// </summary>
			public static AttrDefInfo[] ToWS_Array_AttrDefInfo(global::RaltaDor.IceNet.Domain.Development.Service.AttrDefInfo[] input)
			{
				List<AttrDefInfo>
					output;

				if (input == null)
					return new AttrDefInfo[0];
				output = new List<AttrDefInfo>();
				for (int i0 = 0; i0 < input.Length; i0++)
					output.Add(ToWS_AttrDefInfo(input[i0]));
				return output.ToArray();
			}

			#endregion // AttrDefInfo

			#region AttrQueryType

			/// <summary>
			/// None is mapped like any other member, so a query type of None is passed on rather
			/// than rejected.
			/// </summary>
			public static global::RaltaDor.IceNet.Domain.Development.Service.AttrQueryType ToCore_AttrQueryType(AttrQueryType input)
			{
				// All eight members are passed through by name. For example, Between on the wire
				// becomes Between in the core, and it is up to the caller how many operands that
				// needs.
				switch (input)
				{
					case AttrQueryType.None: return global::RaltaDor.IceNet.Domain.Development.Service.AttrQueryType.None;
					case AttrQueryType.Equal: return global::RaltaDor.IceNet.Domain.Development.Service.AttrQueryType.Equal;
					case AttrQueryType.Like: return global::RaltaDor.IceNet.Domain.Development.Service.AttrQueryType.Like;
					case AttrQueryType.Between: return global::RaltaDor.IceNet.Domain.Development.Service.AttrQueryType.Between;
					case AttrQueryType.Less: return global::RaltaDor.IceNet.Domain.Development.Service.AttrQueryType.Less;
					case AttrQueryType.LessEqual: return global::RaltaDor.IceNet.Domain.Development.Service.AttrQueryType.LessEqual;
					case AttrQueryType.Greater: return global::RaltaDor.IceNet.Domain.Development.Service.AttrQueryType.Greater;
					case AttrQueryType.GreaterEqual: return global::RaltaDor.IceNet.Domain.Development.Service.AttrQueryType.GreaterEqual;

					// Only values outside the eight listed members reach this branch.
					default:
						{
							throw new System.ArgumentException("Unexpected value!", "input");
						}
				}
			}

			/// <summary>
			/// Mirror of ToCore_AttrQueryType; keep both case lists in step.
			/// </summary>
			public static AttrQueryType ToWS_AttrQueryType(global::RaltaDor.IceNet.Domain.Development.Service.AttrQueryType input)
			{
				// None is accepted in this direction as well, so a core query type of None is
				// returned to clients unchanged.
				switch (input)
				{
					case global::RaltaDor.IceNet.Domain.Development.Service.AttrQueryType.None: return AttrQueryType.None;
					case global::RaltaDor.IceNet.Domain.Development.Service.AttrQueryType.Equal: return AttrQueryType.Equal;
					case global::RaltaDor.IceNet.Domain.Development.Service.AttrQueryType.Like: return AttrQueryType.Like;
					case global::RaltaDor.IceNet.Domain.Development.Service.AttrQueryType.Between: return AttrQueryType.Between;
					case global::RaltaDor.IceNet.Domain.Development.Service.AttrQueryType.Less: return AttrQueryType.Less;
					case global::RaltaDor.IceNet.Domain.Development.Service.AttrQueryType.LessEqual: return AttrQueryType.LessEqual;
					case global::RaltaDor.IceNet.Domain.Development.Service.AttrQueryType.Greater: return AttrQueryType.Greater;
					case global::RaltaDor.IceNet.Domain.Development.Service.AttrQueryType.GreaterEqual: return AttrQueryType.GreaterEqual;

					default:
						{
							throw new System.ArgumentException("Unexpected value!", "input");
						}
				}
			}

			#endregion // AttrQueryType

			#region AttrStorageType

			/// <summary>
			/// Only Standard, Bulk and Table are accepted; any other storage type throws
			/// ArgumentException.
			/// </summary>
			public static global::RaltaDor.IceNet.Domain.Development.Service.AttrStorageType ToCore_AttrStorageType(AttrStorageType input)
			{
				// For example, Bulk maps to the core Bulk, but an integer cast to AttrStorageType
				// that matches none of the three members throws.
				switch (input)
				{
					case AttrStorageType.Standard: return global::RaltaDor.IceNet.Domain.Development.Service.AttrStorageType.Standard;
					case AttrStorageType.Bulk: return global::RaltaDor.IceNet.Domain.Development.Service.AttrStorageType.Bulk;
					case AttrStorageType.Table: return global::RaltaDor.IceNet.Domain.Development.Service.AttrStorageType.Table;

					default:
						{
							throw new System.ArgumentException("Unexpected value!", "input");
						}
				}
			}

			/// <summary>
			/// Mirror of ToCore_AttrStorageType.
			/// </summary>
			public static AttrStorageType ToWS_AttrStorageType(global::RaltaDor.IceNet.Domain.Development.Service.AttrStorageType input)
			{
				// The three cases must match the ToCore switch, or a storage type read from the
				// core could not be sent back.
				switch (input)
				{
					case global::RaltaDor.IceNet.Domain.Development.Service.AttrStorageType.Standard: return AttrStorageType.Standard;
					case global::RaltaDor.IceNet.Domain.Development.Service.AttrStorageType.Bulk: return AttrStorageType.Bulk;
					case global::RaltaDor.IceNet.Domain.Development.Service.AttrStorageType.Table: return AttrStorageType.Table;

					default:
						{
							throw new System.ArgumentException("Unexpected value!", "input");
						}
				}
			}

			#endregion // AttrStorageType

			#region AttrTypeInfo

			/// <summary>
			/// ValueType is the only field that can reject the record; the rest are strings.
			/// </summary>
			public static global::RaltaDor.IceNet.Domain.Development.Service.AttrTypeInfo ToCore_AttrTypeInfo(AttrTypeInfo input)
			{
				// ValueType is converted between PackageId and Uom, so a bad value type throws
				// after the first five strings are converted and before Uom and RangeSpec are
				// read.
				return new global::RaltaDor.IceNet.Domain.Development.Service.AttrTypeInfo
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
			/// Reverse of ToCore_AttrTypeInfo. ValueType goes through ToWS_AttrValueType and throws
			/// on a core value type that has no case there.
			/// </summary>
			public static AttrTypeInfo ToWS_AttrTypeInfo(global::RaltaDor.IceNet.Domain.Development.Service.AttrTypeInfo input)
			{
				AttrTypeInfo
					output;

				output = new AttrTypeInfo();
				output.Id = ToWS_String(input.Id);
				output.Name = ToWS_String(input.Name);
				output.DisplayName = ToWS_String(input.DisplayName);
				output.Description = ToWS_String(input.Description);
				output.PackageId = ToWS_String(input.PackageId);
				output.ValueType = ToWS_AttrValueType(input.ValueType);
				output.Uom = ToWS_String(input.Uom);
				output.RangeSpec = ToWS_String(input.RangeSpec);

				return output;
			}

			/// <summary>
			/// Null becomes empty. Each attribute type is converted in order, and the first one
			/// with an unknown value type stops the whole array.
			/// </summary>
			public static global::RaltaDor.IceNet.Domain.Development.Service.AttrTypeInfo[] ToCore_Array_AttrTypeInfo(AttrTypeInfo[] input)
			{
				List<global::RaltaDor.IceNet.Domain.Development.Service.AttrTypeInfo>
					output;

				if (input == null)
					return new global::RaltaDor.IceNet.Domain.Development.Service.AttrTypeInfo[0];
				output = new List<global::RaltaDor.IceNet.Domain.Development.Service.AttrTypeInfo>();
				for (int i0 = 0; i0 < input.Length; i0++)
					output.Add(ToCore_AttrTypeInfo(input[i0]));
				return output.ToArray();
			}

			/// <summary>
			/// This is the reverse array converter with the same rules: a null input gives an empty
			/// array and order is kept.
			/// </summary>
			public static AttrTypeInfo[] ToWS_Array_AttrTypeInfo(global::RaltaDor.IceNet.Domain.Development.Service.AttrTypeInfo[] input)
			{
				List<AttrTypeInfo>
					output;

				if (input == null)
					return new AttrTypeInfo[0];
				output = new List<AttrTypeInfo>();
				for (int i0 = 0; i0 < input.Length; i0++)
					output.Add(ToWS_AttrTypeInfo(input[i0]));
				return output.ToArray();
			}

			#endregion // AttrTypeInfo

			#region AttrValueInfo

			/// <summary>
			/// IsValueAssigned and Value are copied independently; this converter does not check
			/// whether they agree.
			/// </summary>
			public static global::RaltaDor.IceNet.Domain.Development.Service.AttrValueInfo ToCore_AttrValueInfo(AttrValueInfo input)
			{
				// Value stays a string whatever AttrValueType says. For example, type Integer with
				// Value "42" is copied as text, and no parsing to a number happens in this method.
				return new global::RaltaDor.IceNet.Domain.Development.Service.AttrValueInfo
				{
					AttrDefId = ToCore_String(input.AttrDefId),
					AttrTypeId = ToCore_String(input.AttrTypeId),
					AttrValueType = ToCore_AttrValueType(input.AttrValueType),
					IsValueAssigned = ToCore_Boolean(input.IsValueAssigned),
					Value = ToCore_String(input.Value)
				};
			}

			/// <summary>
			/// Reverse of ToCore_AttrValueInfo. The value type is converted by name, and the flag
			/// and string are copied separately.
			/// </summary>
			public static AttrValueInfo ToWS_AttrValueInfo(global::RaltaDor.IceNet.Domain.Development.Service.AttrValueInfo input)
			{
				AttrValueInfo
					output;

				output = new AttrValueInfo();
				output.AttrDefId = ToWS_String(input.AttrDefId);
				output.AttrTypeId = ToWS_String(input.AttrTypeId);
				// This is the only line in this method that can throw ArgumentException, when the
				// core value type has no case.
				output.AttrValueType = ToWS_AttrValueType(input.AttrValueType);
				output.IsValueAssigned = ToWS_Boolean(input.IsValueAssigned);
				output.Value = ToWS_String(input.Value);

				return output;
			}

			/// <summary>
			/// A null input gives an empty array. One value with an unknown value type rejects the
			/// whole list.
			/// </summary>
			public static global::RaltaDor.IceNet.Domain.Development.Service.AttrValueInfo[] ToCore_Array_AttrValueInfo(AttrValueInfo[] input)
			{
				List<global::RaltaDor.IceNet.Domain.Development.Service.AttrValueInfo>
					output;

				if (input == null)
					return new global::RaltaDor.IceNet.Domain.Development.Service.AttrValueInfo[0];
				output = new List<global::RaltaDor.IceNet.Domain.Development.Service.AttrValueInfo>();
				for (int i0 = 0; i0 < input.Length; i0++)
					output.Add(ToCore_AttrValueInfo(input[i0]));
				return output.ToArray();
			}

			/// <summary>
			/// This is the reverse array converter, with the same rules for null, order and
			/// failure.
			/// </summary>
			public static AttrValueInfo[] ToWS_Array_AttrValueInfo(global::RaltaDor.IceNet.Domain.Development.Service.AttrValueInfo[] input)
			{
				List<AttrValueInfo>
					output;

				if (input == null)
					return new AttrValueInfo[0];
				output = new List<AttrValueInfo>();
				for (int i0 = 0; i0 < input.Length; i0++)
					output.Add(ToWS_AttrValueInfo(input[i0]));
				return output.ToArray();
			}

			#endregion // AttrValueInfo

			#region AttrValueType

			/// <summary>
			/// Value types map to Core.Model.AttrValueType rather than to the
			/// Domain.Development.Service namespace the other converters use, so AttrDefInfo,
			/// AttrTypeInfo and AttrValueInfo all share this one enum on the core side.
			/// </summary>
			public static global::RaltaDor.IceNet.Core.Model.AttrValueType ToCore_AttrValueType(AttrValueType input)
			{
				// For example, DateTime on the wire returns the core DateTime. Any value not among
				// the six listed members throws.
				switch (input)
				{
					case AttrValueType.String: return global::RaltaDor.IceNet.Core.Model.AttrValueType.String;
					case AttrValueType.Enum: return global::RaltaDor.IceNet.Core.Model.AttrValueType.Enum;
					case AttrValueType.Bool: return global::RaltaDor.IceNet.Core.Model.AttrValueType.Bool;
					case AttrValueType.Integer: return global::RaltaDor.IceNet.Core.Model.AttrValueType.Integer;
					case AttrValueType.Real: return global::RaltaDor.IceNet.Core.Model.AttrValueType.Real;
					case AttrValueType.DateTime: return global::RaltaDor.IceNet.Core.Model.AttrValueType.DateTime;

					default:
						{
							throw new System.ArgumentException("Unexpected value!", "input");
						}
				}
			}

			/// <summary>
			/// Mirror of ToCore_AttrValueType; a core value type with no case here throws, so a
			/// core-side member added later cannot be sent to clients until it is listed.
			/// </summary>
			public static AttrValueType ToWS_AttrValueType(global::RaltaDor.IceNet.Core.Model.AttrValueType input)
			{
				// This is shared by ToWS_AttrDefInfo, ToWS_AttrTypeInfo and ToWS_AttrValueInfo, so
				// a missing case here breaks all three.
				switch (input)
				{
					case global::RaltaDor.IceNet.Core.Model.AttrValueType.String: return AttrValueType.String;
					case global::RaltaDor.IceNet.Core.Model.AttrValueType.Enum: return AttrValueType.Enum;
					case global::RaltaDor.IceNet.Core.Model.AttrValueType.Bool: return AttrValueType.Bool;
					case global::RaltaDor.IceNet.Core.Model.AttrValueType.Integer: return AttrValueType.Integer;
					case global::RaltaDor.IceNet.Core.Model.AttrValueType.Real: return AttrValueType.Real;
					case global::RaltaDor.IceNet.Core.Model.AttrValueType.DateTime: return AttrValueType.DateTime;

					default:
						{
							throw new System.ArgumentException("Unexpected value!", "input");
						}
				}
			}

			#endregion // AttrValueType

			#region AuthAssignmentInfo

			/// <summary>
			/// PartyType goes through ToCore_PartyType. Authorization is an integer copied through
			/// ToCore_Int32 and is not checked against any set of levels here.
			/// </summary>
			public static global::RaltaDor.IceNet.Domain.Development.Service.AuthAssignmentInfo ToCore_AuthAssignmentInfo(AuthAssignmentInfo input)
			{
				return new global::RaltaDor.IceNet.Domain.Development.Service.AuthAssignmentInfo
				{
					// The two strings are copied as given. Only PartyType and Authorization go
					// through converters that are not plain strings.
					PartyId = ToCore_String(input.PartyId),
					PartyName = ToCore_String(input.PartyName),
					PartyType = ToCore_PartyType(input.PartyType),
					Authorization = ToCore_Int32(input.Authorization)
				};
			}

			/// <summary>
			/// Reverse of ToCore_AuthAssignmentInfo. PartyType goes through ToWS_PartyType, and
			/// Authorization goes through ToWS_Int32.
			/// </summary>
			public static AuthAssignmentInfo ToWS_AuthAssignmentInfo(global::RaltaDor.IceNet.Domain.Development.Service.AuthAssignmentInfo input)
			{
				AuthAssignmentInfo
					output;

				output = new AuthAssignmentInfo();
				output.PartyId = ToWS_String(input.PartyId);
				output.PartyName = ToWS_String(input.PartyName);
				output.PartyType = ToWS_PartyType(input.PartyType);
				// The authorization integer is copied through ToWS_Int32 with no range check in
				// this method.
				output.Authorization = ToWS_Int32(input.Authorization);

				return output;
			}

			/// <summary>
			/// A null input gives an empty array, and each assignment is converted in order.
			/// </summary>
			public static global::RaltaDor.IceNet.Domain.Development.Service.AuthAssignmentInfo[] ToCore_Array_AuthAssignmentInfo(AuthAssignmentInfo[] input)
			{
				List<global::RaltaDor.IceNet.Domain.Development.Service.AuthAssignmentInfo>
					output;

				if (input == null)
					return new global::RaltaDor.IceNet.Domain.Development.Service.AuthAssignmentInfo[0];
				output = new List<global::RaltaDor.IceNet.Domain.Development.Service.AuthAssignmentInfo>();
				for (int i0 = 0; i0 < input.Length; i0++)
					output.Add(ToCore_AuthAssignmentInfo(input[i0]));
				return output.ToArray();
			}

			/// <summary>
			/// This is the reverse array converter with the same null-to-empty rule.
			/// </summary>
			public static AuthAssignmentInfo[] ToWS_Array_AuthAssignmentInfo(global::RaltaDor.IceNet.Domain.Development.Service.AuthAssignmentInfo[] input)
			{
				List<AuthAssignmentInfo>
					output;

				if (input == null)
					return new AuthAssignmentInfo[0];
				output = new List<AuthAssignmentInfo>();
				for (int i0 = 0; i0 < input.Length; i0++)
					output.Add(ToWS_AuthAssignmentInfo(input[i0]));
				return output.ToArray();
			}

			#endregion // AuthAssignmentInfo

			#region AuthLevelInfo

			/// <summary>
			/// Authorization stays a plain integer on both sides.
			/// </summary>
			public static global::RaltaDor.IceNet.Domain.Development.Service.AuthLevelInfo ToCore_AuthLevelInfo(AuthLevelInfo input)
			{
				// Nothing in this method links Name to the Authorization integer, so a pair that
				// does not match is passed through as given.
				return new global::RaltaDor.IceNet.Domain.Development.Service.AuthLevelInfo
				{
					Name = ToCore_String(input.Name),
					Authorization = ToCore_Int32(input.Authorization)
				};
			}

			/// <summary>
			/// This is the reverse of ToCore_AuthLevelInfo, and it builds a new object from the two
			/// fields.
			/// </summary>
			public static AuthLevelInfo ToWS_AuthLevelInfo(global::RaltaDor.IceNet.Domain.Development.Service.AuthLevelInfo input)
			{
				AuthLevelInfo
					output;

				output = new AuthLevelInfo();
				output.Name = ToWS_String(input.Name);
				output.Authorization = ToWS_Int32(input.Authorization);

				return output;
			}

			/// <summary>
			/// A null input gives an empty array, and levels keep their input order.
			/// </summary>
			public static global::RaltaDor.IceNet.Domain.Development.Service.AuthLevelInfo[] ToCore_Array_AuthLevelInfo(AuthLevelInfo[] input)
			{
				List<global::RaltaDor.IceNet.Domain.Development.Service.AuthLevelInfo>
					output;

				if (input == null)
					return new global::RaltaDor.IceNet.Domain.Development.Service.AuthLevelInfo[0];
				output = new List<global::RaltaDor.IceNet.Domain.Development.Service.AuthLevelInfo>();
				for (int i0 = 0; i0 < input.Length; i0++)
					output.Add(ToCore_AuthLevelInfo(input[i0]));
				return output.ToArray();
			}

			/// <summary>
			/// This is the reverse array converter, with a null input giving an empty array.
			/// </summary>
			public static AuthLevelInfo[] ToWS_Array_AuthLevelInfo(global::RaltaDor.IceNet.Domain.Development.Service.AuthLevelInfo[] input)
			{
				List<AuthLevelInfo>
					output;

				if (input == null)
					return new AuthLevelInfo[0];
				output = new List<AuthLevelInfo>();
				for (int i0 = 0; i0 < input.Length; i0++)
					output.Add(ToWS_AuthLevelInfo(input[i0]));
				return output.ToArray();
			}

			#endregion // AuthLevelInfo

			#region AuthorizedItemType

			/// <summary>
			/// Object, Folder, Package, Party, Policy and Profile are the only accepted members;
			/// anything else throws.
			/// </summary>
			public static global::RaltaDor.IceNet.Domain.Development.Service.AuthorizedItemType ToCore_AuthorizedItemType(AuthorizedItemType input)
			{
				// For example, Folder maps to the core Folder. A value outside the six listed
				// members throws instead of being passed through.
				switch (input)
				{
					case AuthorizedItemType.Object: return global::RaltaDor.IceNet.Domain.Development.Service.AuthorizedItemType.Object;
					case AuthorizedItemType.Folder: return global::RaltaDor.IceNet.Domain.Development.Service.AuthorizedItemType.Folder;
					case AuthorizedItemType.Package: return global::RaltaDor.IceNet.Domain.Development.Service.AuthorizedItemType.Package;
					case AuthorizedItemType.Party: return global::RaltaDor.IceNet.Domain.Development.Service.AuthorizedItemType.Party;
					case AuthorizedItemType.Policy: return global::RaltaDor.IceNet.Domain.Development.Service.AuthorizedItemType.Policy;
					case AuthorizedItemType.Profile: return global::RaltaDor.IceNet.Domain.Development.Service.AuthorizedItemType.Profile;

					default:
						{
							throw new System.ArgumentException("Unexpected value!", "input");
						}
				}
			}

			/// <summary>
			/// Mirror of ToCore_AuthorizedItemType.
			/// </summary>
			public static AuthorizedItemType ToWS_AuthorizedItemType(global::RaltaDor.IceNet.Domain.Development.Service.AuthorizedItemType input)
			{
				// The six cases must match the ToCore switch so that a value survives a round
				// trip.
				switch (input)
				{
					case global::RaltaDor.IceNet.Domain.Development.Service.AuthorizedItemType.Object: return AuthorizedItemType.Object;
					case global::RaltaDor.IceNet.Domain.Development.Service.AuthorizedItemType.Folder: return AuthorizedItemType.Folder;
					case global::RaltaDor.IceNet.Domain.Development.Service.AuthorizedItemType.Package: return AuthorizedItemType.Package;
					case global::RaltaDor.IceNet.Domain.Development.Service.AuthorizedItemType.Party: return AuthorizedItemType.Party;
					case global::RaltaDor.IceNet.Domain.Development.Service.AuthorizedItemType.Policy: return AuthorizedItemType.Policy;
					case global::RaltaDor.IceNet.Domain.Development.Service.AuthorizedItemType.Profile: return AuthorizedItemType.Profile;

					default:
						{
							throw new System.ArgumentException("Unexpected value!", "input");
						}
				}
			}

			#endregion // AuthorizedItemType

			#region builtin-primitives
			
			#region Boolean
			
			/// <summary>
			/// Booleans need no conversion. This method exists so every field can be converted
			/// through a ToCore_ or ToWS_ call in the same pattern.
			/// </summary>
			public static global::System.Boolean ToCore_Boolean(global::System.Boolean input)
			{
				// The input is returned as is. Because Boolean is a value type, the caller already
				// holds its own copy.
				return input;
			}
			
			/// <summary>
			/// This is the wire-direction pass-through, kept so that record converters can call
			/// ToWS_Boolean in the same way as the other field converters.
			/// </summary>
			public static global::System.Boolean ToWS_Boolean(global::System.Boolean input)
			{
				return input;
			}
			
			#endregion // Boolean
			#region Byte
			
			/// <summary>
			/// Bytes pass through unchanged, like booleans.
			/// </summary>
			public static global::System.Byte ToCore_Byte(global::System.Byte input)
			{
				// The byte value is returned unchanged, with no range or mapping applied.
				return input;
			}
			
			/// <summary>
			/// This is the wire-direction pass-through for bytes.
			/// </summary>
			public static global::System.Byte ToWS_Byte(global::System.Byte input)
			{
				return input;
			}
			
			#endregion // Byte
			#region Array_Byte
			
			/// <summary>
			/// A null array becomes a new empty array, so callers never see null. A non-null array
			/// is returned as the same instance, not copied, so changes through either reference
			/// are seen by both.
			/// </summary>
			public static global::System.Byte[] ToCore_Array_Byte(global::System.Byte[] input)
			{
				// Each null input gets its own new empty array, so two null inputs give two
				// distinct empty arrays.
				if (input == null)
					return new global::System.Byte[0];
				// No copy is made here, unlike the record array converters, which always build a
				// new array.
				return input;
			}
			
			/// <summary>
			/// Same rule as ToCore_Array_Byte: null becomes empty, and anything else is the same
			/// instance.
			/// </summary>
			public static global::System.Byte[] ToWS_Array_Byte(global::System.Byte[] input)
			{
				// The same null-to-empty rule applies in this direction, and a non-null array is
				// returned as the same instance.
				if (input == null)
					return new global::System.Byte[0];
				return input;
			}
			
			#endregion // Array_Byte
			
			#endregion // builtin-primitives

			#region Cardinality

			/// <summary>
			/// The cardinality names are paired one to one; for example C0_n on the wire becomes
			/// C0_n in the core and nothing else.
			/// </summary>
			public static global::RaltaDor.IceNet.Domain.Development.Service.Cardinality ToCore_Cardinality(Cardinality input)
			{
				// Five members are accepted: Aggregation, C1, C0_1, C0_n and C1_n. For example,
				// C1_n on the wire becomes the core C1_n.
				switch (input)
				{
					case Cardinality.Aggregation: return global::RaltaDor.IceNet.Domain.Development.Service.Cardinality.Aggregation;
					case Cardinality.C1: return global::RaltaDor.IceNet.Domain.Development.Service.Cardinality.C1;
					case Cardinality.C0_1: return global::RaltaDor.IceNet.Domain.Development.Service.Cardinality.C0_1;
					case Cardinality.C0_n: return global::RaltaDor.IceNet.Domain.Development.Service.Cardinality.C0_n;
					case Cardinality.C1_n: return global::RaltaDor.IceNet.Domain.Development.Service.Cardinality.C1_n;

					// Any cardinality outside the five listed members throws ArgumentException.
					default:
						{
							throw new System.ArgumentException("Unexpected value!", "input");
						}
				}
			}

			/// <summary>
			/// Mirror of ToCore_Cardinality.
			/// </summary>
			public static Cardinality ToWS_Cardinality(global::RaltaDor.IceNet.Domain.Development.Service.Cardinality input)
			{
				// The case list matches ToCore_Cardinality, so all five members survive a round
				// trip, and a core member with no case here throws.
				switch (input)
				{
					case global::RaltaDor.IceNet.Domain.Development.Service.Cardinality.Aggregation: return Cardinality.Aggregation;
					case global::RaltaDor.IceNet.Domain.Development.Service.Cardinality.C1: return Cardinality.C1;
					case global::RaltaDor.IceNet.Domain.Development.Service.Cardinality.C0_1: return Cardinality.C0_1;
					case global::RaltaDor.IceNet.Domain.Development.Service.Cardinality.C0_n: return Cardinality.C0_n;
					case global::RaltaDor.IceNet.Domain.Development.Service.Cardinality.C1_n: return Cardinality.C1_n;

					default:
						{
							throw new System.ArgumentException("Unexpected value!", "input");
						}
				}
			}

			#endregion // Cardinality

		}

		#endregion // Conversion between webservice structures and their core counterpart
	}
}
