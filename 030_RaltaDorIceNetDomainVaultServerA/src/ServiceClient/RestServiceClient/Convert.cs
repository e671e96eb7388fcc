/*
 * Translates data between the REST client's own types in this namespace and the types reached
 * through the Intf alias, one method per direction for each type. ToInterface_ methods read a REST
 * client value and build the matching Intf value, and ToWS_ methods do the reverse. Record
 * converters build the new object field by field, handing each field to the converter for its
 * type, so nested records, enums and lists all pass through the same mappers as top-level values.
 * Collections become arrays on the Intf side and Lists on the REST side, and a null collection
 * becomes an empty one. Enum converters match members by name, primitives mostly pass through, and
 * only binary and DateTime values are transformed.
 */
using RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.RestServiceClient;
using Intf = RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface;

namespace RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.RestServiceClient
{
	/// <summary>
	/// Declared without an access modifier, so it is internal and callable only from this assembly.
	/// It has no fields, so calls share no state and may come in any order. The only result that
	/// depends on anything other than the argument is the DateTime conversion, which uses the
	/// machine's time zone.
	/// </summary>
	static class Convert
	{
		/// <summary>
		/// The input must not be null, because its properties are read with no check. Nine string
		/// fields are copied by reference, nulls included. Target goes through
		/// ToInterface_AnnotationTargetInfo, which also reads its argument directly, so a null
		/// Target makes the whole conversion fail. An unknown target type throws ArgumentException
		/// from the enum mapper.
		/// </summary>
		public static Intf.AnnotationInfo ToInterface_AnnotationInfo(AnnotationInfo input)
		{
			// The initializer evaluates its right-hand sides in the order written before the
			// object is handed back, so if converting Target throws, the caller gets the exception
			// and never sees a half-filled AnnotationInfo.
			return new Intf.AnnotationInfo
			{
				Id = ToInterface_String(input.Id),
				Name = ToInterface_String(input.Name),
				Description = ToInterface_String(input.Description),
				ObjTypeId = ToInterface_String(input.ObjTypeId),
				ObjTypeName = ToInterface_String(input.ObjTypeName),
				ObjTypeDisplayName = ToInterface_String(input.ObjTypeDisplayName),
				Target = ToInterface_AnnotationTargetInfo(input.Target),
				PackageId = ToInterface_String(input.PackageId),
				PackageName = ToInterface_String(input.PackageName),
				PackageDisplayName = ToInterface_String(input.PackageDisplayName)
			};
		}

		/// <summary>
		/// Mirror image of ToInterface_AnnotationInfo: the same ten properties by the same names,
		/// with Target sent through ToWS_AnnotationTargetInfo. Strings come back as the same
		/// references and the enum mapping is one-to-one, so a record converted out and back in has
		/// the same field values.
		/// </summary>
		public static AnnotationInfo ToWS_AnnotationInfo(Intf.AnnotationInfo input)
		{
			return new AnnotationInfo
			{
				Id = ToWS_String(input.Id),
				Name = ToWS_String(input.Name),
				Description = ToWS_String(input.Description),
				ObjTypeId = ToWS_String(input.ObjTypeId),
				ObjTypeName = ToWS_String(input.ObjTypeName),
				ObjTypeDisplayName = ToWS_String(input.ObjTypeDisplayName),
				Target = ToWS_AnnotationTargetInfo(input.Target),
				PackageId = ToWS_String(input.PackageId),
				PackageName = ToWS_String(input.PackageName),
				PackageDisplayName = ToWS_String(input.PackageDisplayName)
			};
		}

		/// <summary>
		/// Buffers converted elements in a List and copies them out with ToArray, so the result has
		/// exactly input.Count entries in input order. For example, a list of three annotations
		/// gives a new three-element array, with element 0 built from input[0].
		/// </summary>
		public static Intf.AnnotationInfo[] ToInterface_Array_AnnotationInfo(System.Collections.Generic.List<AnnotationInfo> input)
		{
			// Null and empty lists both give a zero-length array, so the Intf side cannot tell
			// them apart and callers can loop over the result without a null test.
			if (input == null)
				return new Intf.AnnotationInfo[0];
			System.Collections.Generic.List<Intf.AnnotationInfo> toret = new System.Collections.Generic.List<Intf.AnnotationInfo>();
			// Elements are read by index. A null element reaches ToInterface_AnnotationInfo, which
			// reads its members, so every element must be set.
			for (int i=0; i<input.Count; ++i)
				toret.Add(ToInterface_AnnotationInfo(input[i]));
			return toret.ToArray();
		}

		/// <summary>
		/// Turns an Intf array into a new List of REST client annotations, one per element and in
		/// the same order. The List is always freshly built, so later edits to the caller's array
		/// do not reach it.
		/// </summary>
		public static System.Collections.Generic.List<AnnotationInfo> ToWS_Array_AnnotationInfo(Intf.AnnotationInfo[] input)
		{
			// A null array gives an empty List rather than null, so a request built from this
			// result carries an empty collection where the caller passed none.
			if (input == null)
				return new System.Collections.Generic.List<AnnotationInfo>();
			System.Collections.Generic.List<AnnotationInfo> toret = new System.Collections.Generic.List<AnnotationInfo>();
			for (int i=0; i<input.Length; ++i)
				toret.Add(ToWS_AnnotationInfo(input[i]));
			return toret;
		}

		/// <summary>
		/// Every Filter flag is copied on its own, separate from the Id or TargetTypes value next
		/// to it. A value set while its flag is false still crosses over unchanged, and deciding
		/// what the flags mean is left to the code that reads these options.
		/// </summary>
		public static Intf.AnnotationSearchOptions ToInterface_AnnotationSearchOptions(AnnotationSearchOptions input)
		{
			return new Intf.AnnotationSearchOptions
			{
				FilterByAnnotationType = ToInterface_Boolean(input.FilterByAnnotationType),
				FilterByContainerPackage = ToInterface_Boolean(input.FilterByContainerPackage),
				FilterByAnnotationTargetType = ToInterface_Boolean(input.FilterByAnnotationTargetType),
				FilterByTargetItemPackage = ToInterface_Boolean(input.FilterByTargetItemPackage),
				AnnotationTypeId = ToInterface_String(input.AnnotationTypeId),
				ContainerPackageId = ToInterface_String(input.ContainerPackageId),
				TargetTypes = ToInterface_Array_AnnotationTargetType(input.TargetTypes),
				TargetItemPackage = ToInterface_String(input.TargetItemPackage)
			};
		}

		/// <summary>
		/// Outgoing counterpart of the search options converter. TargetTypes goes from array to
		/// List through ToWS_Array_AnnotationTargetType, which never returns null, so the REST
		/// options built here always carry a List, possibly empty.
		/// </summary>
		public static AnnotationSearchOptions ToWS_AnnotationSearchOptions(Intf.AnnotationSearchOptions input)
		{
			return new AnnotationSearchOptions
			{
				FilterByAnnotationType = ToWS_Boolean(input.FilterByAnnotationType),
				FilterByContainerPackage = ToWS_Boolean(input.FilterByContainerPackage),
				FilterByAnnotationTargetType = ToWS_Boolean(input.FilterByAnnotationTargetType),
				FilterByTargetItemPackage = ToWS_Boolean(input.FilterByTargetItemPackage),
				AnnotationTypeId = ToWS_String(input.AnnotationTypeId),
				ContainerPackageId = ToWS_String(input.ContainerPackageId),
				TargetTypes = ToWS_Array_AnnotationTargetType(input.TargetTypes),
				TargetItemPackage = ToWS_String(input.TargetItemPackage)
			};
		}

		/// <summary>
		/// Only TargetType is remapped, by member name; Id and Name are copied through. Called for
		/// AnnotationInfo.Target and once per element by ToInterface_Array_AnnotationTargetInfo,
		/// and in both cases the argument must not be null.
		/// </summary>
		public static Intf.AnnotationTargetInfo ToInterface_AnnotationTargetInfo(AnnotationTargetInfo input)
		{
			return new Intf.AnnotationTargetInfo
			{
				TargetType = ToInterface_AnnotationTargetType(input.TargetType),
				Id = ToInterface_String(input.Id),
				Name = ToInterface_String(input.Name)
			};
		}

		/// <summary>
		/// Reverse of ToInterface_AnnotationTargetInfo. An Intf target type that has no matching
		/// case stops the conversion before the REST object is returned.
		/// </summary>
		public static AnnotationTargetInfo ToWS_AnnotationTargetInfo(Intf.AnnotationTargetInfo input)
		{
			return new AnnotationTargetInfo
			{
				TargetType = ToWS_AnnotationTargetType(input.TargetType),
				Id = ToWS_String(input.Id),
				Name = ToWS_String(input.Name)
			};
		}

		/// <summary>
		/// Null gives a zero-length array, and otherwise there is one converted target per list
		/// entry, in order. For example, two targets of type ObjType and RelType give a two-element
		/// array holding the same two types.
		/// </summary>
		public static Intf.AnnotationTargetInfo[] ToInterface_Array_AnnotationTargetInfo(System.Collections.Generic.List<AnnotationTargetInfo> input)
		{
			if (input == null)
				return new Intf.AnnotationTargetInfo[0];
			System.Collections.Generic.List<Intf.AnnotationTargetInfo> toret = new System.Collections.Generic.List<Intf.AnnotationTargetInfo>();
			for (int i=0; i<input.Count; ++i)
				toret.Add(ToInterface_AnnotationTargetInfo(input[i]));
			return toret.ToArray();
		}

		/// <summary>
		/// Null gives an empty List. The loop bound is input.Length because the source here is an
		/// array, not a List.
		/// </summary>
		public static System.Collections.Generic.List<AnnotationTargetInfo> ToWS_Array_AnnotationTargetInfo(Intf.AnnotationTargetInfo[] input)
		{
			if (input == null)
				return new System.Collections.Generic.List<AnnotationTargetInfo>();
			System.Collections.Generic.List<AnnotationTargetInfo> toret = new System.Collections.Generic.List<AnnotationTargetInfo>();
			for (int i=0; i<input.Length; ++i)
				toret.Add(ToWS_AnnotationTargetInfo(input[i]));
			return toret;
		}

		/// <summary>
		/// Maps members by name with an explicit switch rather than a numeric cast, so the two
		/// enums may number their six members differently without values getting crossed. An
		/// integer cast to the enum that matches no listed member falls into the default branch.
		/// </summary>
		public static Intf.AnnotationTargetType ToInterface_AnnotationTargetType(AnnotationTargetType input)
		{
			switch (input)
			{
				case AnnotationTargetType.Package: return Intf.AnnotationTargetType.Package;
				case AnnotationTargetType.AttrType: return Intf.AnnotationTargetType.AttrType;
				case AnnotationTargetType.ObjType: return Intf.AnnotationTargetType.ObjType;
				case AnnotationTargetType.RelType: return Intf.AnnotationTargetType.RelType;
				case AnnotationTargetType.ObjAttrDef: return Intf.AnnotationTargetType.ObjAttrDef;
				case AnnotationTargetType.RelAttrDef: return Intf.AnnotationTargetType.RelAttrDef;
				// The ArgumentException names the parameter "input". A member added to either enum
				// without a case here compiles but fails at run time the first time that value is
				// converted.
				default: throw new System.ArgumentException("Wrong enum value.", "input");
			}
		}

		/// <summary>
		/// Same six names in the opposite direction. With the method above, each member converted
		/// out and back returns to itself.
		/// </summary>
		public static AnnotationTargetType ToWS_AnnotationTargetType(Intf.AnnotationTargetType input)
		{
			switch (input)
			{
				case Intf.AnnotationTargetType.Package: return AnnotationTargetType.Package;
				case Intf.AnnotationTargetType.AttrType: return AnnotationTargetType.AttrType;
				case Intf.AnnotationTargetType.ObjType: return AnnotationTargetType.ObjType;
				case Intf.AnnotationTargetType.RelType: return AnnotationTargetType.RelType;
				case Intf.AnnotationTargetType.ObjAttrDef: return AnnotationTargetType.ObjAttrDef;
				case Intf.AnnotationTargetType.RelAttrDef: return AnnotationTargetType.RelAttrDef;
				default: throw new System.ArgumentException("Wrong enum value.", "input");
			}
		}

		/// <summary>
		/// Converts a list of enum values one by one. One unmapped value aborts the whole call with
		/// the exception from ToInterface_AnnotationTargetType, so no partial array comes back. For
		/// example, the list Package, RelType becomes an array of two with Package first.
		/// </summary>
		public static Intf.AnnotationTargetType[] ToInterface_Array_AnnotationTargetType(System.Collections.Generic.List<AnnotationTargetType> input)
		{
			if (input == null)
				return new Intf.AnnotationTargetType[0];
			System.Collections.Generic.List<Intf.AnnotationTargetType> toret = new System.Collections.Generic.List<Intf.AnnotationTargetType>();
			for (int i=0; i<input.Count; ++i)
				toret.Add(ToInterface_AnnotationTargetType(input[i]));
			return toret.ToArray();
		}

		/// <summary>
		/// Used by ToWS_AnnotationSearchOptions for TargetTypes. A null array gives an empty List,
		/// and order is kept element for element.
		/// </summary>
		public static System.Collections.Generic.List<AnnotationTargetType> ToWS_Array_AnnotationTargetType(Intf.AnnotationTargetType[] input)
		{
			if (input == null)
				return new System.Collections.Generic.List<AnnotationTargetType>();
			System.Collections.Generic.List<AnnotationTargetType> toret = new System.Collections.Generic.List<AnnotationTargetType>();
			for (int i=0; i<input.Length; ++i)
				toret.Add(ToWS_AnnotationTargetType(input[i]));
			return toret;
		}

		/// <summary>
		/// Ten string fields are copied unchanged, and StorageType and AttrTypeValueType are each
		/// remapped by name, so either can throw ArgumentException. The field set matches
		/// ToInterface_RelAttrDefInfo except that this record has ObjTypeId where that one has
		/// RelTypeId.
		/// </summary>
		public static Intf.AttrDefInfo ToInterface_AttrDefInfo(AttrDefInfo input)
		{
			return new Intf.AttrDefInfo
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
		/// Outgoing mirror of ToInterface_AttrDefInfo. The Uom and RangeSpec texts are sent exactly
		/// as held, with no validation or reformatting.
		/// </summary>
		public static AttrDefInfo ToWS_AttrDefInfo(Intf.AttrDefInfo input)
		{
			return new AttrDefInfo
			{
				Id = ToWS_String(input.Id),
				Name = ToWS_String(input.Name),
				DisplayName = ToWS_String(input.DisplayName),
				Description = ToWS_String(input.Description),
				StorageType = ToWS_AttrStorageType(input.StorageType),
				ObjTypeId = ToWS_String(input.ObjTypeId),
				AttrTypeId = ToWS_String(input.AttrTypeId),
				AttrTypeName = ToWS_String(input.AttrTypeName),
				AttrTypeDisplayName = ToWS_String(input.AttrTypeDisplayName),
				AttrTypeUom = ToWS_String(input.AttrTypeUom),
				AttrTypeRangeSpec = ToWS_String(input.AttrTypeRangeSpec),
				AttrTypeValueType = ToWS_AttrValueType(input.AttrTypeValueType)
			};
		}

		/// <summary>
		/// Used for ObjTypeDetails.AttrDefsInfo. A type with no attribute definitions, whether its
		/// list is null or empty, ends up with a zero-length array.
		/// </summary>
		public static Intf.AttrDefInfo[] ToInterface_Array_AttrDefInfo(System.Collections.Generic.List<AttrDefInfo> input)
		{
			if (input == null)
				return new Intf.AttrDefInfo[0];
			System.Collections.Generic.List<Intf.AttrDefInfo> toret = new System.Collections.Generic.List<Intf.AttrDefInfo>();
			for (int i=0; i<input.Count; ++i)
				toret.Add(ToInterface_AttrDefInfo(input[i]));
			return toret.ToArray();
		}

		/// <summary>
		/// Reverse array converter for attribute definitions. Each element goes through
		/// ToWS_AttrDefInfo, so each must be non-null and have mapped enum values.
		/// </summary>
		public static System.Collections.Generic.List<AttrDefInfo> ToWS_Array_AttrDefInfo(Intf.AttrDefInfo[] input)
		{
			if (input == null)
				return new System.Collections.Generic.List<AttrDefInfo>();
			System.Collections.Generic.List<AttrDefInfo> toret = new System.Collections.Generic.List<AttrDefInfo>();
			for (int i=0; i<input.Length; ++i)
				toret.Add(ToWS_AttrDefInfo(input[i]));
			return toret;
		}

		/// <summary>
		/// Eight members are mapped one-to-one. None is a real member and maps to None; it is not
		/// treated as a missing value.
		/// </summary>
		public static Intf.AttrQueryType ToInterface_AttrQueryType(AttrQueryType input)
		{
			switch (input)
			{
				case AttrQueryType.None: return Intf.AttrQueryType.None;
				case AttrQueryType.Equal: return Intf.AttrQueryType.Equal;
				case AttrQueryType.Like: return Intf.AttrQueryType.Like;
				case AttrQueryType.Between: return Intf.AttrQueryType.Between;
				case AttrQueryType.Less: return Intf.AttrQueryType.Less;
				case AttrQueryType.LessEqual: return Intf.AttrQueryType.LessEqual;
				case AttrQueryType.Greater: return Intf.AttrQueryType.Greater;
				case AttrQueryType.GreaterEqual: return Intf.AttrQueryType.GreaterEqual;
				// Reached only for values outside the eight listed members.
				default: throw new System.ArgumentException("Wrong enum value.", "input");
			}
		}

		/// <summary>
		/// Used by ToWS_QueryAttrValueInfo for QueryType. Each of the eight members maps to the
		/// REST member of the same name.
		/// </summary>
		public static AttrQueryType ToWS_AttrQueryType(Intf.AttrQueryType input)
		{
			switch (input)
			{
				case Intf.AttrQueryType.None: return AttrQueryType.None;
				case Intf.AttrQueryType.Equal: return AttrQueryType.Equal;
				case Intf.AttrQueryType.Like: return AttrQueryType.Like;
				case Intf.AttrQueryType.Between: return AttrQueryType.Between;
				case Intf.AttrQueryType.Less: return AttrQueryType.Less;
				case Intf.AttrQueryType.LessEqual: return AttrQueryType.LessEqual;
				case Intf.AttrQueryType.Greater: return AttrQueryType.Greater;
				case Intf.AttrQueryType.GreaterEqual: return AttrQueryType.GreaterEqual;
				default: throw new System.ArgumentException("Wrong enum value.", "input");
			}
		}

		/// <summary>
		/// Three storage kinds are mapped by name. Used for the StorageType of both object and
		/// relationship attribute definitions.
		/// </summary>
		public static Intf.AttrStorageType ToInterface_AttrStorageType(AttrStorageType input)
		{
			switch (input)
			{
				case AttrStorageType.Standard: return Intf.AttrStorageType.Standard;
				case AttrStorageType.Bulk: return Intf.AttrStorageType.Bulk;
				case AttrStorageType.Table: return Intf.AttrStorageType.Table;
				default: throw new System.ArgumentException("Wrong enum value.", "input");
			}
		}

		/// <summary>
		/// Outgoing storage-kind mapper. Any value outside Standard, Bulk and Table throws
		/// ArgumentException.
		/// </summary>
		public static AttrStorageType ToWS_AttrStorageType(Intf.AttrStorageType input)
		{
			switch (input)
			{
				case Intf.AttrStorageType.Standard: return AttrStorageType.Standard;
				case Intf.AttrStorageType.Bulk: return AttrStorageType.Bulk;
				case Intf.AttrStorageType.Table: return AttrStorageType.Table;
				default: throw new System.ArgumentException("Wrong enum value.", "input");
			}
		}

		/// <summary>
		/// ValueType is the only remapped field and can throw. Uom and RangeSpec stay opaque
		/// strings, so any range syntax in them is neither parsed nor checked here.
		/// </summary>
		public static Intf.AttrTypeInfo ToInterface_AttrTypeInfo(AttrTypeInfo input)
		{
			return new Intf.AttrTypeInfo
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
		/// Outgoing attribute type. PackageId is copied as a plain string, and nothing checks that
		/// the package exists.
		/// </summary>
		public static AttrTypeInfo ToWS_AttrTypeInfo(Intf.AttrTypeInfo input)
		{
			return new AttrTypeInfo
			{
				Id = ToWS_String(input.Id),
				Name = ToWS_String(input.Name),
				DisplayName = ToWS_String(input.DisplayName),
				Description = ToWS_String(input.Description),
				PackageId = ToWS_String(input.PackageId),
				ValueType = ToWS_AttrValueType(input.ValueType),
				Uom = ToWS_String(input.Uom),
				RangeSpec = ToWS_String(input.RangeSpec)
			};
		}

		/// <summary>
		/// A null list gives an empty array. Each attribute type goes through
		/// ToInterface_AttrTypeInfo, whose ValueType mapping may throw.
		/// </summary>
		public static Intf.AttrTypeInfo[] ToInterface_Array_AttrTypeInfo(System.Collections.Generic.List<AttrTypeInfo> input)
		{
			if (input == null)
				return new Intf.AttrTypeInfo[0];
			System.Collections.Generic.List<Intf.AttrTypeInfo> toret = new System.Collections.Generic.List<Intf.AttrTypeInfo>();
			for (int i=0; i<input.Count; ++i)
				toret.Add(ToInterface_AttrTypeInfo(input[i]));
			return toret.ToArray();
		}

		public static System.Collections.Generic.List<AttrTypeInfo> ToWS_Array_AttrTypeInfo(Intf.AttrTypeInfo[] input)
		{
			if (input == null)
				return new System.Collections.Generic.List<AttrTypeInfo>();
			System.Collections.Generic.List<AttrTypeInfo> toret = new System.Collections.Generic.List<AttrTypeInfo>();
			for (int i=0; i<input.Length; ++i)
				toret.Add(ToWS_AttrTypeInfo(input[i]));
			return toret;
		}

		/// <summary>
		/// Value stays a string on both sides whatever AttrValueType says. Nothing is parsed or
		/// formatted by type, so an Integer, Real or DateTime value keeps the exact text it arrived
		/// with. IsValueAssigned is copied on its own, so a null or empty Value passes unchanged
		/// beside it.
		/// </summary>
		public static Intf.AttrValueInfo ToInterface_AttrValueInfo(AttrValueInfo input)
		{
			return new Intf.AttrValueInfo
			{
				AttrDefId = ToInterface_String(input.AttrDefId),
				AttrTypeId = ToInterface_String(input.AttrTypeId),
				AttrValueType = ToInterface_AttrValueType(input.AttrValueType),
				IsValueAssigned = ToInterface_Boolean(input.IsValueAssigned),
				Value = ToInterface_String(input.Value)
			};
		}

		/// <summary>
		/// Outgoing attribute value. The flag and the text are sent independently, and their
		/// consistency is left to the caller.
		/// </summary>
		public static AttrValueInfo ToWS_AttrValueInfo(Intf.AttrValueInfo input)
		{
			return new AttrValueInfo
			{
				AttrDefId = ToWS_String(input.AttrDefId),
				AttrTypeId = ToWS_String(input.AttrTypeId),
				AttrValueType = ToWS_AttrValueType(input.AttrValueType),
				IsValueAssigned = ToWS_Boolean(input.IsValueAssigned),
				Value = ToWS_String(input.Value)
			};
		}

		/// <summary>
		/// Used for ObjectDetail.AttrValues and TableAttrValueRowInfo.AttrValues, so both shapes
		/// get an empty array when the REST list is null.
		/// </summary>
		public static Intf.AttrValueInfo[] ToInterface_Array_AttrValueInfo(System.Collections.Generic.List<AttrValueInfo> input)
		{
			if (input == null)
				return new Intf.AttrValueInfo[0];
			System.Collections.Generic.List<Intf.AttrValueInfo> toret = new System.Collections.Generic.List<Intf.AttrValueInfo>();
			for (int i=0; i<input.Count; ++i)
				toret.Add(ToInterface_AttrValueInfo(input[i]));
			return toret.ToArray();
		}

		/// <summary>
		/// Builds the REST list of attribute values for detail and table-row records. Element order
		/// is kept, which keeps a table row's values in their column order.
		/// </summary>
		public static System.Collections.Generic.List<AttrValueInfo> ToWS_Array_AttrValueInfo(Intf.AttrValueInfo[] input)
		{
			if (input == null)
				return new System.Collections.Generic.List<AttrValueInfo>();
			System.Collections.Generic.List<AttrValueInfo> toret = new System.Collections.Generic.List<AttrValueInfo>();
			for (int i=0; i<input.Length; ++i)
				toret.Add(ToWS_AttrValueInfo(input[i]));
			return toret;
		}

		/// <summary>
		/// Six value kinds are mapped by name. Used by the attribute definition, attribute type and
		/// attribute value converters, so a new kind missing here breaks all three.
		/// </summary>
		public static Intf.AttrValueType ToInterface_AttrValueType(AttrValueType input)
		{
			switch (input)
			{
				case AttrValueType.String: return Intf.AttrValueType.String;
				case AttrValueType.Enum: return Intf.AttrValueType.Enum;
				case AttrValueType.Bool: return Intf.AttrValueType.Bool;
				case AttrValueType.Integer: return Intf.AttrValueType.Integer;
				case AttrValueType.Real: return Intf.AttrValueType.Real;
				case AttrValueType.DateTime: return Intf.AttrValueType.DateTime;
				default: throw new System.ArgumentException("Wrong enum value.", "input");
			}
		}

		/// <summary>
		/// Outgoing value-kind mapper. It matches ToInterface_AttrValueType member for member, so
		/// the mapping is a bijection over the six kinds.
		/// </summary>
		public static AttrValueType ToWS_AttrValueType(Intf.AttrValueType input)
		{
			switch (input)
			{
				case Intf.AttrValueType.String: return AttrValueType.String;
				case Intf.AttrValueType.Enum: return AttrValueType.Enum;
				case Intf.AttrValueType.Bool: return AttrValueType.Bool;
				case Intf.AttrValueType.Integer: return AttrValueType.Integer;
				case Intf.AttrValueType.Real: return AttrValueType.Real;
				case Intf.AttrValueType.DateTime: return AttrValueType.DateTime;
				default: throw new System.ArgumentException("Wrong enum value.", "input");
			}
		}

		/// <summary>
		/// Authorization is copied as the raw int through ToInterface_Int32, with no decoding into
		/// levels or flags, so 5 stays 5. PartyType is remapped by name and can throw for an
		/// unlisted member.
		/// </summary>
		public static Intf.AuthAssignmentInfo ToInterface_AuthAssignmentInfo(AuthAssignmentInfo input)
		{
			return new Intf.AuthAssignmentInfo
			{
				PartyId = ToInterface_String(input.PartyId),
				PartyName = ToInterface_String(input.PartyName),
				PartyType = ToInterface_PartyType(input.PartyType),
				Authorization = ToInterface_Int32(input.Authorization)
			};
		}

		/// <summary>
		/// Outgoing authorization assignment. The integer reaches the REST object unchanged, as in
		/// the incoming direction.
		/// </summary>
		public static AuthAssignmentInfo ToWS_AuthAssignmentInfo(Intf.AuthAssignmentInfo input)
		{
			return new AuthAssignmentInfo
			{
				PartyId = ToWS_String(input.PartyId),
				PartyName = ToWS_String(input.PartyName),
				PartyType = ToWS_PartyType(input.PartyType),
				Authorization = ToWS_Int32(input.Authorization)
			};
		}

		/// <summary>
		/// A null list gives an empty array, and each assignment is converted in order.
		/// </summary>
		public static Intf.AuthAssignmentInfo[] ToInterface_Array_AuthAssignmentInfo(System.Collections.Generic.List<AuthAssignmentInfo> input)
		{
			if (input == null)
				return new Intf.AuthAssignmentInfo[0];
			System.Collections.Generic.List<Intf.AuthAssignmentInfo> toret = new System.Collections.Generic.List<Intf.AuthAssignmentInfo>();
			for (int i=0; i<input.Count; ++i)
				toret.Add(ToInterface_AuthAssignmentInfo(input[i]));
			return toret.ToArray();
		}

		public static System.Collections.Generic.List<AuthAssignmentInfo> ToWS_Array_AuthAssignmentInfo(Intf.AuthAssignmentInfo[] input)
		{
			if (input == null)
				return new System.Collections.Generic.List<AuthAssignmentInfo>();
			System.Collections.Generic.List<AuthAssignmentInfo> toret = new System.Collections.Generic.List<AuthAssignmentInfo>();
			for (int i=0; i<input.Length; ++i)
				toret.Add(ToWS_AuthAssignmentInfo(input[i]));
			return toret;
		}

		/// <summary>
		/// Pairs a name with an Authorization integer. Both fields are copied unchanged, so no
		/// field of this record can throw.
		/// </summary>
		public static Intf.AuthLevelInfo ToInterface_AuthLevelInfo(AuthLevelInfo input)
		{
			return new Intf.AuthLevelInfo
			{
				Name = ToInterface_String(input.Name),
				Authorization = ToInterface_Int32(input.Authorization)
			};
		}

		/// <summary>
		/// Outgoing authorization level. It only copies fields, so it fails only when the input
		/// itself is null.
		/// </summary>
		public static AuthLevelInfo ToWS_AuthLevelInfo(Intf.AuthLevelInfo input)
		{
			return new AuthLevelInfo
			{
				Name = ToWS_String(input.Name),
				Authorization = ToWS_Int32(input.Authorization)
			};
		}

		/// <summary>
		/// Converts a list of levels in order. For example, two levels whose Authorization values
		/// are 1 and 2 give a two-element array with the same values in the same positions.
		/// </summary>
		public static Intf.AuthLevelInfo[] ToInterface_Array_AuthLevelInfo(System.Collections.Generic.List<AuthLevelInfo> input)
		{
			if (input == null)
				return new Intf.AuthLevelInfo[0];
			System.Collections.Generic.List<Intf.AuthLevelInfo> toret = new System.Collections.Generic.List<Intf.AuthLevelInfo>();
			for (int i=0; i<input.Count; ++i)
				toret.Add(ToInterface_AuthLevelInfo(input[i]));
			return toret.ToArray();
		}

		public static System.Collections.Generic.List<AuthLevelInfo> ToWS_Array_AuthLevelInfo(Intf.AuthLevelInfo[] input)
		{
			if (input == null)
				return new System.Collections.Generic.List<AuthLevelInfo>();
			System.Collections.Generic.List<AuthLevelInfo> toret = new System.Collections.Generic.List<AuthLevelInfo>();
			for (int i=0; i<input.Length; ++i)
				toret.Add(ToWS_AuthLevelInfo(input[i]));
			return toret;
		}

		/// <summary>
		/// Six kinds of item are mapped by name, with the same switch-and-throw pattern as the
		/// other enum mappers.
		/// </summary>
		public static Intf.AuthorizedItemType ToInterface_AuthorizedItemType(AuthorizedItemType input)
		{
			switch (input)
			{
				case AuthorizedItemType.Object: return Intf.AuthorizedItemType.Object;
				case AuthorizedItemType.Folder: return Intf.AuthorizedItemType.Folder;
				case AuthorizedItemType.Package: return Intf.AuthorizedItemType.Package;
				case AuthorizedItemType.Party: return Intf.AuthorizedItemType.Party;
				case AuthorizedItemType.Policy: return Intf.AuthorizedItemType.Policy;
				case AuthorizedItemType.Profile: return Intf.AuthorizedItemType.Profile;
				default: throw new System.ArgumentException("Wrong enum value.", "input");
			}
		}

		/// <summary>
		/// Outgoing item-kind mapper. Values outside the six listed members throw
		/// ArgumentException.
		/// </summary>
		public static AuthorizedItemType ToWS_AuthorizedItemType(Intf.AuthorizedItemType input)
		{
			switch (input)
			{
				case Intf.AuthorizedItemType.Object: return AuthorizedItemType.Object;
				case Intf.AuthorizedItemType.Folder: return AuthorizedItemType.Folder;
				case Intf.AuthorizedItemType.Package: return AuthorizedItemType.Package;
				case Intf.AuthorizedItemType.Party: return AuthorizedItemType.Party;
				case Intf.AuthorizedItemType.Policy: return AuthorizedItemType.Policy;
				case Intf.AuthorizedItemType.Profile: return AuthorizedItemType.Profile;
				default: throw new System.ArgumentException("Wrong enum value.", "input");
			}
		}

		#region primitive
		
		#region Boolean
		
		/// <summary>
		/// Identity mappers for primitives keep every field conversion in the same
		/// ToInterface_/ToWS_ form, so the record converters read uniformly. A change to how one
		/// primitive crosses the boundary would be made in its pair alone.
		/// </summary>
		public static bool ToInterface_Boolean(bool input)
		{
			return input;
		}

		public static bool ToWS_Boolean(bool input)
		{
			return input;
		}

		#endregion

		#region Byte

		public static byte ToInterface_Byte(byte input)
		{
			return input;
		}

		public static byte ToWS_Byte(byte input)
		{
			return input;
		}

		#endregion
		
		#region Binary
		
		/// <summary>
		/// Decodes Base64 text into bytes. Both null and "" give a zero-length array, never null.
		/// Any other text must be valid Base64, or FromBase64String throws FormatException; for
		/// example, "AQID" decodes to the three bytes 1, 2, 3.
		/// </summary>
		public static byte[] ToInterface_Binary(string input)
		{
			if (string.IsNullOrEmpty(input))
				return new byte[0];
			else
				return System.Convert.FromBase64String(input);
		}

		/// <summary>
		/// Encodes bytes as Base64 text, with four characters for each started group of three
		/// bytes; bytes 1, 2, 3 give "AQID". A null array gives "", and so does a zero-length
		/// array, so null out comes back as an empty array through ToInterface_Binary.
		/// </summary>
		public static string ToWS_Binary(byte[] input)
		{
			if (input == null)
				return "";
			else
				return System.Convert.ToBase64String(input);
		}

		#endregion
		
		#region DateTime

		/// <summary>
		/// Normalizes incoming times with DateTime.ToUniversalTime. Kind Utc is returned unchanged,
		/// Local is shifted by the machine's offset, and Unspecified is treated as local and
		/// shifted too. For example, 10:00 Unspecified on a machine at UTC+2 becomes 08:00 with
		/// Kind Utc. Used for FileContentFilterInfo.OlderThan and NewerThan and for
		/// PartyInfo.LastActiveOn.
		/// </summary>
		public static System.DateTime ToInterface_DateTime(System.DateTime input)
		{
			return input.ToUniversalTime();
		}

		/// <summary>
		/// Outgoing times pass through untouched, Kind included, so the two directions are not
		/// inverses. A local time sent out stays local, while the same value coming back in is made
		/// UTC.
		/// </summary>
		public static System.DateTime ToWS_DateTime(System.DateTime input)
		{
			return input;
		}

		#endregion
		
		#region Int32
		
		/// <summary>
		/// Plain 32-bit copy, used for the Authorization fields. No range is checked, so negative
		/// values pass as well.
		/// </summary>
		public static int ToInterface_Int32(int input)
		{
			return input;
		}

		public static int ToWS_Int32(int input)
		{
			return input;
		}

		#endregion
		
		#region Int64
		
		/// <summary>
		/// Plain 64-bit copy, used for versions, sizes, part-size limits and number-range bounds.
		/// </summary>
		public static long ToInterface_Int64(long input)
		{
			return input;
		}

		public static long ToWS_Int64(long input)
		{
			return input;
		}
		
		/// <summary>
		/// Returns a fresh array built from the list, so later changes to the input list do not
		/// show up in the result. A null list gives a zero-length array.
		/// </summary>
		public static long[] ToInterface_Array_Int64(System.Collections.Generic.List<long> input)
		{
			if (input == null)
				return new long[0];
			System.Collections.Generic.List<long> toret = new System.Collections.Generic.List<long>();
			for (int i=0; i<input.Count; ++i)
				toret.Add(ToInterface_Int64(input[i]));
			return toret.ToArray();
		}

		/// <summary>
		/// Always returns a new List, even for non-null input, so the caller's array and the
		/// outgoing list are independent.
		/// </summary>
		public static System.Collections.Generic.List<long> ToWS_Array_Int64(long[] input)
		{
			if (input == null)
				return new System.Collections.Generic.List<long>();
			System.Collections.Generic.List<long> toret = new System.Collections.Generic.List<long>();
			for (int i=0; i<input.Length; ++i)
				toret.Add(ToWS_Int64(input[i]));
			return toret;
		}

		#endregion
		
		#region String
		
		/// <summary>
		/// Returns the same string reference, null included. Nothing is trimmed, defaulted or
		/// validated, so an empty or null Id arrives exactly as it was sent.
		/// </summary>
		public static string ToInterface_String(string input)
		{
			return input;
		}

		public static string ToWS_String(string input)
		{
			return input;
		}

		/// <summary>
		/// Used for QueryAttrValueInfo.AttrValues. A null entry in the list stays null in the
		/// array, unlike null record elements elsewhere, because ToInterface_String never reads its
		/// argument.
		/// </summary>
		public static string[] ToInterface_Array_String(System.Collections.Generic.List<string> input)
		{
			if (input == null)
				return new string[0];
			System.Collections.Generic.List<string> toret = new System.Collections.Generic.List<string>();
			for (int i=0; i<input.Count; ++i)
				toret.Add(ToInterface_String(input[i]));
			return toret.ToArray();
		}

		/// <summary>
		/// Outgoing string list. A null array gives an empty List, and null entries inside the
		/// array are kept in place.
		/// </summary>
		public static System.Collections.Generic.List<string> ToWS_Array_String(string[] input)
		{
			if (input == null)
				return new System.Collections.Generic.List<string>();
			System.Collections.Generic.List<string> toret = new System.Collections.Generic.List<string>();
			for (int i=0; i<input.Length; ++i)
				toret.Add(ToWS_String(input[i]));
			return toret;
		}

		#endregion

		#endregion // primitive

		/// <summary>
		/// Five cardinalities are mapped by name. RelTypeInfo calls this twice, once per end, so an
		/// unknown value at either end fails the whole relationship type.
		/// </summary>
		public static Intf.Cardinality ToInterface_Cardinality(Cardinality input)
		{
			switch (input)
			{
				case Cardinality.Aggregation: return Intf.Cardinality.Aggregation;
				case Cardinality.C1: return Intf.Cardinality.C1;
				case Cardinality.C0_1: return Intf.Cardinality.C0_1;
				case Cardinality.C0_n: return Intf.Cardinality.C0_n;
				case Cardinality.C1_n: return Intf.Cardinality.C1_n;
				default: throw new System.ArgumentException("Wrong enum value.", "input");
			}
		}

		/// <summary>
		/// Outgoing cardinality mapper, member for member the reverse of ToInterface_Cardinality.
		/// </summary>
		public static Cardinality ToWS_Cardinality(Intf.Cardinality input)
		{
			switch (input)
			{
				case Intf.Cardinality.Aggregation: return Cardinality.Aggregation;
				case Intf.Cardinality.C1: return Cardinality.C1;
				case Intf.Cardinality.C0_1: return Cardinality.C0_1;
				case Intf.Cardinality.C0_n: return Cardinality.C0_n;
				case Intf.Cardinality.C1_n: return Cardinality.C1_n;
				default: throw new System.ArgumentException("Wrong enum value.", "input");
			}
		}

		/// <summary>
		/// Version and Size are 64-bit and pass through unchanged. CreatedOn and ChangedOn are
		/// strings here, not DateTime, so they skip the UTC step that ToInterface_DateTime applies
		/// to DateTime fields. There is no null check, so this converter needs a non-null input,
		/// including when FileContentUsageInfo calls it.
		/// </summary>
		public static Intf.ContentVersionInfo ToInterface_ContentVersionInfo(ContentVersionInfo input)
		{
			return new Intf.ContentVersionInfo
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
		/// Outgoing content version. Hash and Uuid are copied as opaque text with no format check.
		/// </summary>
		public static ContentVersionInfo ToWS_ContentVersionInfo(Intf.ContentVersionInfo input)
		{
			return new ContentVersionInfo
			{
				Version = ToWS_Int64(input.Version),
				Description = ToWS_String(input.Description),
				FileName = ToWS_String(input.FileName),
				VaultName = ToWS_String(input.VaultName),
				CreatedBy = ToWS_String(input.CreatedBy),
				CreatedOn = ToWS_String(input.CreatedOn),
				ChangedBy = ToWS_String(input.ChangedBy),
				ChangedOn = ToWS_String(input.ChangedOn),
				Uuid = ToWS_String(input.Uuid),
				Size = ToWS_Int64(input.Size),
				Hash = ToWS_String(input.Hash)
			};
		}

		/// <summary>
		/// A null list gives an empty array. Each version is converted in list order, so any
		/// ordering the server applies is kept.
		/// </summary>
		public static Intf.ContentVersionInfo[] ToInterface_Array_ContentVersionInfo(System.Collections.Generic.List<ContentVersionInfo> input)
		{
			if (input == null)
				return new Intf.ContentVersionInfo[0];
			System.Collections.Generic.List<Intf.ContentVersionInfo> toret = new System.Collections.Generic.List<Intf.ContentVersionInfo>();
			for (int i=0; i<input.Count; ++i)
				toret.Add(ToInterface_ContentVersionInfo(input[i]));
			return toret.ToArray();
		}

		/// <summary>
		/// Reverse list builder for content versions. Each element must be non-null, since
		/// ToWS_ContentVersionInfo reads it directly.
		/// </summary>
		public static System.Collections.Generic.List<ContentVersionInfo> ToWS_Array_ContentVersionInfo(Intf.ContentVersionInfo[] input)
		{
			if (input == null)
				return new System.Collections.Generic.List<ContentVersionInfo>();
			System.Collections.Generic.List<ContentVersionInfo> toret = new System.Collections.Generic.List<ContentVersionInfo>();
			for (int i=0; i<input.Length; ++i)
				toret.Add(ToWS_ContentVersionInfo(input[i]));
			return toret;
		}

		/// <summary>
		/// Builds a Dictionary from a list of key/value entries. Dictionary.Add throws
		/// ArgumentException on a repeated key and ArgumentNullException on a null key, so a list
		/// with two entries keyed "a" fails instead of keeping either one. Null values are allowed,
		/// and a null list gives an empty dictionary.
		/// </summary>
		public static System.Collections.Generic.Dictionary<string, string> ToInterface_Dictionary_String_String(System.Collections.Generic.List<KeyValuePair_String_String> input)
		{
			// Created before the null check so that check can return it directly as the empty
			// result.
			var toret = new System.Collections.Generic.Dictionary<string, string>();
			if (input == null)
				return toret;
			// Each entry must be non-null, because its Key and Value are read.
			foreach (KeyValuePair_String_String item in input)
				toret.Add(ToInterface_String(item.Key), ToInterface_String(item.Value));
			return toret;
		}

		/// <summary>
		/// Flattens a dictionary into a list with one KeyValuePair_String_String per pair. The
		/// order is whatever the dictionary's enumeration yields, which Dictionary does not
		/// guarantee, so a receiver should not rely on it. Null input gives an empty list.
		/// </summary>
		public static System.Collections.Generic.List<KeyValuePair_String_String> ToWS_Dictionary_String_String(System.Collections.Generic.Dictionary<string, string> input)
		{
			var toret = new System.Collections.Generic.List<KeyValuePair_String_String>();
			if (input == null)
				return toret;
			foreach (System.Collections.Generic.KeyValuePair<string, string> item in input)
			{
				// A new entry object is built for each pair, with Key and Value set after
				// construction, so the type only needs a parameterless constructor.
				KeyValuePair_String_String toadd = new KeyValuePair_String_String();
				toadd.Key = ToWS_String(item.Key);
				toadd.Value = ToWS_String(item.Value);
				toret.Add(toadd);
			}
			return toret;
		}

		/// <summary>
		/// Two members, From and To, are mapped by name. This enum is separate from RelDirection
		/// and has its own mapper.
		/// </summary>
		public static Intf.Direction ToInterface_Direction(Direction input)
		{
			switch (input)
			{
				case Direction.From: return Intf.Direction.From;
				case Direction.To: return Intf.Direction.To;
				default: throw new System.ArgumentException("Wrong enum value.", "input");
			}
		}

		/// <summary>
		/// Outgoing From/To mapper; anything else throws ArgumentException.
		/// </summary>
		public static Direction ToWS_Direction(Intf.Direction input)
		{
			switch (input)
			{
				case Intf.Direction.From: return Direction.From;
				case Intf.Direction.To: return Direction.To;
				default: throw new System.ArgumentException("Wrong enum value.", "input");
			}
		}

		/// <summary>
		/// Uses the same six member names as AnnotationTargetType, but the enums are distinct
		/// types, so each has its own switch and the two must be kept in step by hand.
		/// </summary>
		public static Intf.DocumentableItemType ToInterface_DocumentableItemType(DocumentableItemType input)
		{
			switch (input)
			{
				case DocumentableItemType.Package: return Intf.DocumentableItemType.Package;
				case DocumentableItemType.AttrType: return Intf.DocumentableItemType.AttrType;
				case DocumentableItemType.ObjType: return Intf.DocumentableItemType.ObjType;
				case DocumentableItemType.RelType: return Intf.DocumentableItemType.RelType;
				case DocumentableItemType.ObjAttrDef: return Intf.DocumentableItemType.ObjAttrDef;
				case DocumentableItemType.RelAttrDef: return Intf.DocumentableItemType.RelAttrDef;
				default: throw new System.ArgumentException("Wrong enum value.", "input");
			}
		}

		/// <summary>
		/// Outgoing documentable-item mapper with the same six names. An unlisted value throws.
		/// </summary>
		public static DocumentableItemType ToWS_DocumentableItemType(Intf.DocumentableItemType input)
		{
			switch (input)
			{
				case Intf.DocumentableItemType.Package: return DocumentableItemType.Package;
				case Intf.DocumentableItemType.AttrType: return DocumentableItemType.AttrType;
				case Intf.DocumentableItemType.ObjType: return DocumentableItemType.ObjType;
				case Intf.DocumentableItemType.RelType: return DocumentableItemType.RelType;
				case Intf.DocumentableItemType.ObjAttrDef: return DocumentableItemType.ObjAttrDef;
				case Intf.DocumentableItemType.RelAttrDef: return DocumentableItemType.RelAttrDef;
				default: throw new System.ArgumentException("Wrong enum value.", "input");
			}
		}

		/// <summary>
		/// Five string fields are copied unchanged; FolderId and FolderName are not checked against
		/// each other.
		/// </summary>
		public static Intf.DocumentationInfo ToInterface_DocumentationInfo(DocumentationInfo input)
		{
			return new Intf.DocumentationInfo
			{
				Id = ToInterface_String(input.Id),
				Name = ToInterface_String(input.Name),
				Description = ToInterface_String(input.Description),
				FolderId = ToInterface_String(input.FolderId),
				FolderName = ToInterface_String(input.FolderName)
			};
		}

		/// <summary>
		/// Outgoing documentation record, a straight field copy.
		/// </summary>
		public static DocumentationInfo ToWS_DocumentationInfo(Intf.DocumentationInfo input)
		{
			return new DocumentationInfo
			{
				Id = ToWS_String(input.Id),
				Name = ToWS_String(input.Name),
				Description = ToWS_String(input.Description),
				FolderId = ToWS_String(input.FolderId),
				FolderName = ToWS_String(input.FolderName)
			};
		}

		/// <summary>
		/// A null list gives an empty array, with one record per element in order.
		/// </summary>
		public static Intf.DocumentationInfo[] ToInterface_Array_DocumentationInfo(System.Collections.Generic.List<DocumentationInfo> input)
		{
			if (input == null)
				return new Intf.DocumentationInfo[0];
			System.Collections.Generic.List<Intf.DocumentationInfo> toret = new System.Collections.Generic.List<Intf.DocumentationInfo>();
			for (int i=0; i<input.Count; ++i)
				toret.Add(ToInterface_DocumentationInfo(input[i]));
			return toret.ToArray();
		}

		/// <summary>
		/// Reverse builder for documentation records. Each element must be non-null.
		/// </summary>
		public static System.Collections.Generic.List<DocumentationInfo> ToWS_Array_DocumentationInfo(Intf.DocumentationInfo[] input)
		{
			if (input == null)
				return new System.Collections.Generic.List<DocumentationInfo>();
			System.Collections.Generic.List<DocumentationInfo> toret = new System.Collections.Generic.List<DocumentationInfo>();
			for (int i=0; i<input.Length; ++i)
				toret.Add(ToWS_DocumentationInfo(input[i]));
			return toret;
		}

		/// <summary>
		/// Maps the two output formats, Html and XslFo, by name. The enum name is used exactly as
		/// declared.
		/// </summary>
		public static Intf.DocumentionFormat ToInterface_DocumentionFormat(DocumentionFormat input)
		{
			switch (input)
			{
				case DocumentionFormat.Html: return Intf.DocumentionFormat.Html;
				case DocumentionFormat.XslFo: return Intf.DocumentionFormat.XslFo;
				default: throw new System.ArgumentException("Wrong enum value.", "input");
			}
		}

		/// <summary>
		/// Outgoing format mapper. Values other than Html and XslFo throw.
		/// </summary>
		public static DocumentionFormat ToWS_DocumentionFormat(Intf.DocumentionFormat input)
		{
			switch (input)
			{
				case Intf.DocumentionFormat.Html: return DocumentionFormat.Html;
				case Intf.DocumentionFormat.XslFo: return DocumentionFormat.XslFo;
				default: throw new System.ArgumentException("Wrong enum value.", "input");
			}
		}

		/// <summary>
		/// Like the other file-content converters, this returns null for null input instead of
		/// reading through it, so an absent filter stays absent. OlderThan and NewerThan go through
		/// ToInterface_DateTime and come out in UTC, while the flags, hashes and Uuid strings pass
		/// through unchanged.
		/// </summary>
		public static Intf.FileContentFilterInfo ToInterface_FileContentFilterInfo(FileContentFilterInfo input)
		{
			// Null in gives null out, not an empty filter with every flag false.
			if (input == null)
				return null;
			return new Intf.FileContentFilterInfo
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

		/// <summary>
		/// Outgoing filter. Dates keep their Kind, because ToWS_DateTime leaves them untouched, so
		/// a local OlderThan is sent as local.
		/// </summary>
		public static FileContentFilterInfo ToWS_FileContentFilterInfo(Intf.FileContentFilterInfo input)
		{
			// An absent filter stays null on the REST side as well.
			if (input == null)
				return null;
			return new FileContentFilterInfo
			{
				FilterOlderThan = ToWS_Boolean(input.FilterOlderThan),
				OlderThan = ToWS_DateTime(input.OlderThan),
				FilterNewerThan = ToWS_Boolean(input.FilterNewerThan),
				NewerThan = ToWS_DateTime(input.NewerThan),
				FilterHashEquals = ToWS_Boolean(input.FilterHashEquals),
				HashEquals = ToWS_String(input.HashEquals),
				FilterHashStartsWith = ToWS_Boolean(input.FilterHashStartsWith),
				HashStartsWith = ToWS_String(input.HashStartsWith),
				FilterUnreferenced = ToWS_Boolean(input.FilterUnreferenced),
				FilterUuidGreaterThan = ToWS_Boolean(input.FilterUuidGreaterThan),
				UuidGreaterThan = ToWS_String(input.UuidGreaterThan),
				FilterUuidUuidStartsWith = ToWS_Boolean(input.FilterUuidUuidStartsWith),
				UuidStartsWith = ToWS_String(input.UuidStartsWith)
			};
		}

		/// <summary>
		/// Null maps to null, so lists of file contents can carry null slots through unchanged.
		/// Size is a 64-bit copy, and the On fields stay text.
		/// </summary>
		public static Intf.FileContentInfo ToInterface_FileContentInfo(FileContentInfo input)
		{
			if (input == null)
				return null;
			return new Intf.FileContentInfo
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

		/// <summary>
		/// Outgoing file content. Null input returns null before any member is read.
		/// </summary>
		public static FileContentInfo ToWS_FileContentInfo(Intf.FileContentInfo input)
		{
			if (input == null)
				return null;
			return new FileContentInfo
			{
				Uuid = ToWS_String(input.Uuid),
				VaultName = ToWS_String(input.VaultName),
				Size = ToWS_Int64(input.Size),
				Hash = ToWS_String(input.Hash),
				CreatedBy = ToWS_String(input.CreatedBy),
				CreatedOn = ToWS_String(input.CreatedOn),
				ChangedBy = ToWS_String(input.ChangedBy),
				ChangedOn = ToWS_String(input.ChangedOn)
			};
		}

		/// <summary>
		/// Because ToInterface_FileContentInfo accepts null, null elements are kept in place. For
		/// example, the list a, null, b gives a three-element array with null at index 1.
		/// </summary>
		public static Intf.FileContentInfo[] ToInterface_Array_FileContentInfo(System.Collections.Generic.List<FileContentInfo> input)
		{
			if (input == null)
				return new Intf.FileContentInfo[0];
			System.Collections.Generic.List<Intf.FileContentInfo> toret = new System.Collections.Generic.List<Intf.FileContentInfo>();
			for (int i=0; i<input.Count; ++i)
				toret.Add(ToInterface_FileContentInfo(input[i]));
			return toret.ToArray();
		}

		/// <summary>
		/// Reverse builder that keeps null slots the same way; a null array still gives an empty
		/// List.
		/// </summary>
		public static System.Collections.Generic.List<FileContentInfo> ToWS_Array_FileContentInfo(Intf.FileContentInfo[] input)
		{
			if (input == null)
				return new System.Collections.Generic.List<FileContentInfo>();
			System.Collections.Generic.List<FileContentInfo> toret = new System.Collections.Generic.List<FileContentInfo>();
			for (int i=0; i<input.Length; ++i)
				toret.Add(ToWS_FileContentInfo(input[i]));
			return toret;
		}

		/// <summary>
		/// Null in gives null out. When the input is present, File and Version are read through
		/// converters that do not check for null, so both must be set.
		/// </summary>
		public static Intf.FileContentUsageInfo ToInterface_FileContentUsageInfo(FileContentUsageInfo input)
		{
			if (input == null)
				return null;
			return new Intf.FileContentUsageInfo
			{
				File = ToInterface_ObjectInfoEx(input.File),
				Version = ToInterface_ContentVersionInfo(input.Version)
			};
		}

		/// <summary>
		/// Outgoing usage record, with the same rule: null passes, but a present record needs both
		/// File and Version.
		/// </summary>
		public static FileContentUsageInfo ToWS_FileContentUsageInfo(Intf.FileContentUsageInfo input)
		{
			if (input == null)
				return null;
			return new FileContentUsageInfo
			{
				File = ToWS_ObjectInfoEx(input.File),
				Version = ToWS_ContentVersionInfo(input.Version)
			};
		}

		/// <summary>
		/// A null list gives an empty array. Null usage entries stay null, since the element
		/// converter accepts them.
		/// </summary>
		public static Intf.FileContentUsageInfo[] ToInterface_Array_FileContentUsageInfo(System.Collections.Generic.List<FileContentUsageInfo> input)
		{
			if (input == null)
				return new Intf.FileContentUsageInfo[0];
			System.Collections.Generic.List<Intf.FileContentUsageInfo> toret = new System.Collections.Generic.List<Intf.FileContentUsageInfo>();
			for (int i=0; i<input.Count; ++i)
				toret.Add(ToInterface_FileContentUsageInfo(input[i]));
			return toret.ToArray();
		}

		/// <summary>
		/// Reverse builder for usage records. Null elements are kept as null.
		/// </summary>
		public static System.Collections.Generic.List<FileContentUsageInfo> ToWS_Array_FileContentUsageInfo(Intf.FileContentUsageInfo[] input)
		{
			if (input == null)
				return new System.Collections.Generic.List<FileContentUsageInfo>();
			System.Collections.Generic.List<FileContentUsageInfo> toret = new System.Collections.Generic.List<FileContentUsageInfo>();
			for (int i=0; i<input.Length; ++i)
				toret.Add(ToWS_FileContentUsageInfo(input[i]));
			return toret;
		}

		/// <summary>
		/// Seven string fields are copied unchanged. There is no null check here, unlike the
		/// file-content converters, so the input must be set.
		/// </summary>
		public static Intf.FolderInfoEx ToInterface_FolderInfoEx(FolderInfoEx input)
		{
			return new Intf.FolderInfoEx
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
		/// Outgoing folder record, a straight copy of the same seven fields.
		/// </summary>
		public static FolderInfoEx ToWS_FolderInfoEx(Intf.FolderInfoEx input)
		{
			return new FolderInfoEx
			{
				Id = ToWS_String(input.Id),
				Name = ToWS_String(input.Name),
				Description = ToWS_String(input.Description),
				CreatedBy = ToWS_String(input.CreatedBy),
				CreatedOn = ToWS_String(input.CreatedOn),
				ChangedBy = ToWS_String(input.ChangedBy),
				ChangedOn = ToWS_String(input.ChangedOn)
			};
		}

		/// <summary>
		/// A null list gives an empty array, in order otherwise.
		/// </summary>
		public static Intf.FolderInfoEx[] ToInterface_Array_FolderInfoEx(System.Collections.Generic.List<FolderInfoEx> input)
		{
			if (input == null)
				return new Intf.FolderInfoEx[0];
			System.Collections.Generic.List<Intf.FolderInfoEx> toret = new System.Collections.Generic.List<Intf.FolderInfoEx>();
			for (int i=0; i<input.Count; ++i)
				toret.Add(ToInterface_FolderInfoEx(input[i]));
			return toret.ToArray();
		}

		/// <summary>
		/// Reverse builder for folders. Each element must be non-null.
		/// </summary>
		public static System.Collections.Generic.List<FolderInfoEx> ToWS_Array_FolderInfoEx(Intf.FolderInfoEx[] input)
		{
			if (input == null)
				return new System.Collections.Generic.List<FolderInfoEx>();
			System.Collections.Generic.List<FolderInfoEx> toret = new System.Collections.Generic.List<FolderInfoEx>();
			for (int i=0; i<input.Length; ++i)
				toret.Add(ToWS_FolderInfoEx(input[i]));
			return toret;
		}

		/// <summary>
		/// List-to-List form of ToInterface_Array_FileContentInfo for callers that want a List on
		/// the Intf side. A null list gives an empty List, and null entries are kept.
		/// </summary>
		public static System.Collections.Generic.List<Intf.FileContentInfo> ToInterface_List_FileContentInfo(System.Collections.Generic.List<FileContentInfo> input)
		{
			if (input == null)
				return new System.Collections.Generic.List<Intf.FileContentInfo>();
			System.Collections.Generic.List<Intf.FileContentInfo> toret = new System.Collections.Generic.List<Intf.FileContentInfo>();
			for (int i=0; i<input.Count; ++i)
				toret.Add(ToInterface_FileContentInfo(input[i]));
			return toret;
		}

		/// <summary>
		/// Takes an Intf List rather than an array, so the loop uses Count. Otherwise it behaves
		/// like ToWS_Array_FileContentInfo.
		/// </summary>
		public static System.Collections.Generic.List<FileContentInfo> ToWS_List_FileContentInfo(System.Collections.Generic.List<Intf.FileContentInfo> input)
		{
			if (input == null)
				return new System.Collections.Generic.List<FileContentInfo>();
			System.Collections.Generic.List<FileContentInfo> toret = new System.Collections.Generic.List<FileContentInfo>();
			for (int i=0; i<input.Count; ++i)
				toret.Add(ToWS_FileContentInfo(input[i]));
			return toret;
		}

		/// <summary>
		/// MinValue and MaxValue are copied as they are and never compared, so a range such as 10
		/// to 5 crosses unchanged. The four descriptive fields are strings.
		/// </summary>
		public static Intf.NumberRangeInfo ToInterface_NumberRangeInfo(NumberRangeInfo input)
		{
			return new Intf.NumberRangeInfo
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
		/// Outgoing number range, with the bounds sent unchanged.
		/// </summary>
		public static NumberRangeInfo ToWS_NumberRangeInfo(Intf.NumberRangeInfo input)
		{
			return new NumberRangeInfo
			{
				Id = ToWS_String(input.Id),
				Name = ToWS_String(input.Name),
				DisplayName = ToWS_String(input.DisplayName),
				Description = ToWS_String(input.Description),
				MinValue = ToWS_Int64(input.MinValue),
				MaxValue = ToWS_Int64(input.MaxValue)
			};
		}

		/// <summary>
		/// A null list gives an empty array, one range per element otherwise.
		/// </summary>
		public static Intf.NumberRangeInfo[] ToInterface_Array_NumberRangeInfo(System.Collections.Generic.List<NumberRangeInfo> input)
		{
			if (input == null)
				return new Intf.NumberRangeInfo[0];
			System.Collections.Generic.List<Intf.NumberRangeInfo> toret = new System.Collections.Generic.List<Intf.NumberRangeInfo>();
			for (int i=0; i<input.Count; ++i)
				toret.Add(ToInterface_NumberRangeInfo(input[i]));
			return toret.ToArray();
		}

		/// <summary>
		/// Reverse builder for number ranges. Each element must be non-null.
		/// </summary>
		public static System.Collections.Generic.List<NumberRangeInfo> ToWS_Array_NumberRangeInfo(Intf.NumberRangeInfo[] input)
		{
			if (input == null)
				return new System.Collections.Generic.List<NumberRangeInfo>();
			System.Collections.Generic.List<NumberRangeInfo> toret = new System.Collections.Generic.List<NumberRangeInfo>();
			for (int i=0; i<input.Length; ++i)
				toret.Add(ToWS_NumberRangeInfo(input[i]));
			return toret;
		}

		/// <summary>
		/// Combines two converters. ObjInfo must be non-null, while a null AttrValues list becomes
		/// an empty array, so an object with no attribute values and one whose list was never
		/// filled look the same afterwards.
		/// </summary>
		public static Intf.ObjectDetail ToInterface_ObjectDetail(ObjectDetail input)
		{
			return new Intf.ObjectDetail
			{
				ObjInfo = ToInterface_ObjectInfoEx(input.ObjInfo),
				AttrValues = ToInterface_Array_AttrValueInfo(input.AttrValues)
			};
		}

		/// <summary>
		/// Outgoing detail. A null AttrValues array becomes an empty List, so the REST record
		/// always holds a List here.
		/// </summary>
		public static ObjectDetail ToWS_ObjectDetail(Intf.ObjectDetail input)
		{
			return new ObjectDetail
			{
				ObjInfo = ToWS_ObjectInfoEx(input.ObjInfo),
				AttrValues = ToWS_Array_AttrValueInfo(input.AttrValues)
			};
		}

		/// <summary>
		/// Thirteen string fields plus IsFile, none remapped, so this converter throws only for a
		/// null input. It is reused for FileContentUsageInfo.File, ObjectDetail.ObjInfo and both
		/// ends of RelationshipInfo. The Locked, Created and Changed values stay text.
		/// </summary>
		public static Intf.ObjectInfoEx ToInterface_ObjectInfoEx(ObjectInfoEx input)
		{
			return new Intf.ObjectInfoEx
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
				IsFile = ToInterface_Boolean(input.IsFile)
			};
		}

		/// <summary>
		/// Outgoing object record, the same fourteen fields copied back.
		/// </summary>
		public static ObjectInfoEx ToWS_ObjectInfoEx(Intf.ObjectInfoEx input)
		{
			return new ObjectInfoEx
			{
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
				IsFile = ToWS_Boolean(input.IsFile)
			};
		}

		/// <summary>
		/// A null list gives an empty array. Each object is converted in list order.
		/// </summary>
		public static Intf.ObjectInfoEx[] ToInterface_Array_ObjectInfoEx(System.Collections.Generic.List<ObjectInfoEx> input)
		{
			if (input == null)
				return new Intf.ObjectInfoEx[0];
			System.Collections.Generic.List<Intf.ObjectInfoEx> toret = new System.Collections.Generic.List<Intf.ObjectInfoEx>();
			for (int i=0; i<input.Count; ++i)
				toret.Add(ToInterface_ObjectInfoEx(input[i]));
			return toret.ToArray();
		}

		/// <summary>
		/// Reverse builder for objects. Each element must be non-null.
		/// </summary>
		public static System.Collections.Generic.List<ObjectInfoEx> ToWS_Array_ObjectInfoEx(Intf.ObjectInfoEx[] input)
		{
			if (input == null)
				return new System.Collections.Generic.List<ObjectInfoEx>();
			System.Collections.Generic.List<ObjectInfoEx> toret = new System.Collections.Generic.List<ObjectInfoEx>();
			for (int i=0; i<input.Length; ++i)
				toret.Add(ToWS_ObjectInfoEx(input[i]));
			return toret;
		}

		/// <summary>
		/// Three parts: the type itself, which must be non-null, then SuperTypes and AttrDefsInfo
		/// as arrays. A null list in either becomes empty, so a type with no supertypes gets a
		/// SuperTypes array of length 0.
		/// </summary>
		public static Intf.ObjTypeDetails ToInterface_ObjTypeDetails(ObjTypeDetails input)
		{
			return new Intf.ObjTypeDetails
			{
				ObjTypeInfo = ToInterface_ObjTypeInfo(input.ObjTypeInfo),
				SuperTypes = ToInterface_Array_ObjTypeInfo(input.SuperTypes),
				AttrDefsInfo = ToInterface_Array_AttrDefInfo(input.AttrDefsInfo)
			};
		}

		/// <summary>
		/// Outgoing details. Both lists come out non-null because the array converters return empty
		/// Lists for null.
		/// </summary>
		public static ObjTypeDetails ToWS_ObjTypeDetails(Intf.ObjTypeDetails input)
		{
			return new ObjTypeDetails
			{
				ObjTypeInfo = ToWS_ObjTypeInfo(input.ObjTypeInfo),
				SuperTypes = ToWS_Array_ObjTypeInfo(input.SuperTypes),
				AttrDefsInfo = ToWS_Array_AttrDefInfo(input.AttrDefsInfo)
			};
		}

		/// <summary>
		/// A null list gives an empty array. Each details record can throw from the enum mappers
		/// inside its attribute definitions.
		/// </summary>
		public static Intf.ObjTypeDetails[] ToInterface_Array_ObjTypeDetails(System.Collections.Generic.List<ObjTypeDetails> input)
		{
			if (input == null)
				return new Intf.ObjTypeDetails[0];
			System.Collections.Generic.List<Intf.ObjTypeDetails> toret = new System.Collections.Generic.List<Intf.ObjTypeDetails>();
			for (int i=0; i<input.Count; ++i)
				toret.Add(ToInterface_ObjTypeDetails(input[i]));
			return toret.ToArray();
		}

		/// <summary>
		/// Reverse builder for type details, element by element in order.
		/// </summary>
		public static System.Collections.Generic.List<ObjTypeDetails> ToWS_Array_ObjTypeDetails(Intf.ObjTypeDetails[] input)
		{
			if (input == null)
				return new System.Collections.Generic.List<ObjTypeDetails>();
			System.Collections.Generic.List<ObjTypeDetails> toret = new System.Collections.Generic.List<ObjTypeDetails>();
			for (int i=0; i<input.Length; ++i)
				toret.Add(ToWS_ObjTypeDetails(input[i]));
			return toret;
		}

		/// <summary>
		/// IsAbstract and IsBulk are plain booleans copied through. The remaining five fields are
		/// strings, PackageId among them.
		/// </summary>
		public static Intf.ObjTypeInfo ToInterface_ObjTypeInfo(ObjTypeInfo input)
		{
			return new Intf.ObjTypeInfo
			{
				Id = ToInterface_String(input.Id),
				Name = ToInterface_String(input.Name),
				DisplayName = ToInterface_String(input.DisplayName),
				Description = ToInterface_String(input.Description),
				IsAbstract = ToInterface_Boolean(input.IsAbstract),
				IsBulk = ToInterface_Boolean(input.IsBulk),
				PackageId = ToInterface_String(input.PackageId)
			};
		}

		/// <summary>
		/// Outgoing object type, a straight field copy.
		/// </summary>
		public static ObjTypeInfo ToWS_ObjTypeInfo(Intf.ObjTypeInfo input)
		{
			return new ObjTypeInfo
			{
				Id = ToWS_String(input.Id),
				Name = ToWS_String(input.Name),
				DisplayName = ToWS_String(input.DisplayName),
				Description = ToWS_String(input.Description),
				IsAbstract = ToWS_Boolean(input.IsAbstract),
				IsBulk = ToWS_Boolean(input.IsBulk),
				PackageId = ToWS_String(input.PackageId)
			};
		}

		/// <summary>
		/// Used for SuperTypes and for both ObjTypesFrom and ObjTypesTo of a relationship type. In
		/// each case a null list becomes an empty array.
		/// </summary>
		public static Intf.ObjTypeInfo[] ToInterface_Array_ObjTypeInfo(System.Collections.Generic.List<ObjTypeInfo> input)
		{
			if (input == null)
				return new Intf.ObjTypeInfo[0];
			System.Collections.Generic.List<Intf.ObjTypeInfo> toret = new System.Collections.Generic.List<Intf.ObjTypeInfo>();
			for (int i=0; i<input.Count; ++i)
				toret.Add(ToInterface_ObjTypeInfo(input[i]));
			return toret.ToArray();
		}

		/// <summary>
		/// Reverse builder for object types, also used for supertypes and relationship ends.
		/// </summary>
		public static System.Collections.Generic.List<ObjTypeInfo> ToWS_Array_ObjTypeInfo(Intf.ObjTypeInfo[] input)
		{
			if (input == null)
				return new System.Collections.Generic.List<ObjTypeInfo>();
			System.Collections.Generic.List<ObjTypeInfo> toret = new System.Collections.Generic.List<ObjTypeInfo>();
			for (int i=0; i<input.Length; ++i)
				toret.Add(ToWS_ObjTypeInfo(input[i]));
			return toret;
		}

		/// <summary>
		/// Version here is a string copied as text, unlike ContentVersionInfo.Version, which is a
		/// 64-bit number.
		/// </summary>
		public static Intf.PackageInfo ToInterface_PackageInfo(PackageInfo input)
		{
			return new Intf.PackageInfo
			{
				Id = ToInterface_String(input.Id),
				Name = ToInterface_String(input.Name),
				DisplayName = ToInterface_String(input.DisplayName),
				Description = ToInterface_String(input.Description),
				Version = ToInterface_String(input.Version)
			};
		}

		/// <summary>
		/// Outgoing package, five string fields.
		/// </summary>
		public static PackageInfo ToWS_PackageInfo(Intf.PackageInfo input)
		{
			return new PackageInfo
			{
				Id = ToWS_String(input.Id),
				Name = ToWS_String(input.Name),
				DisplayName = ToWS_String(input.DisplayName),
				Description = ToWS_String(input.Description),
				Version = ToWS_String(input.Version)
			};
		}

		/// <summary>
		/// A null list gives an empty array, one package per element otherwise.
		/// </summary>
		public static Intf.PackageInfo[] ToInterface_Array_PackageInfo(System.Collections.Generic.List<PackageInfo> input)
		{
			if (input == null)
				return new Intf.PackageInfo[0];
			System.Collections.Generic.List<Intf.PackageInfo> toret = new System.Collections.Generic.List<Intf.PackageInfo>();
			for (int i=0; i<input.Count; ++i)
				toret.Add(ToInterface_PackageInfo(input[i]));
			return toret.ToArray();
		}

		/// <summary>
		/// Reverse builder for packages. Each element must be non-null.
		/// </summary>
		public static System.Collections.Generic.List<PackageInfo> ToWS_Array_PackageInfo(Intf.PackageInfo[] input)
		{
			if (input == null)
				return new System.Collections.Generic.List<PackageInfo>();
			System.Collections.Generic.List<PackageInfo> toret = new System.Collections.Generic.List<PackageInfo>();
			for (int i=0; i<input.Length; ++i)
				toret.Add(ToWS_PackageInfo(input[i]));
			return toret;
		}

		/// <summary>
		/// Mixes date forms: LastActiveOn is a DateTime and goes through ToInterface_DateTime, so
		/// it becomes UTC, while CreatedOn and ChangedOn are strings and stay as sent. PartyType is
		/// remapped and can throw for an unlisted member.
		/// </summary>
		public static Intf.PartyInfo ToInterface_PartyInfo(PartyInfo input)
		{
			return new Intf.PartyInfo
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
				ChangedOn = ToInterface_String(input.ChangedOn)
			};
		}

		/// <summary>
		/// Outgoing party. LastActiveOn keeps whatever Kind the caller set, because ToWS_DateTime
		/// does not convert it.
		/// </summary>
		public static PartyInfo ToWS_PartyInfo(Intf.PartyInfo input)
		{
			return new PartyInfo
			{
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
				ChangedOn = ToWS_String(input.ChangedOn)
			};
		}

		/// <summary>
		/// A null list gives an empty array. Every element's LastActiveOn is made UTC through the
		/// element converter.
		/// </summary>
		public static Intf.PartyInfo[] ToInterface_Array_PartyInfo(System.Collections.Generic.List<PartyInfo> input)
		{
			if (input == null)
				return new Intf.PartyInfo[0];
			System.Collections.Generic.List<Intf.PartyInfo> toret = new System.Collections.Generic.List<Intf.PartyInfo>();
			for (int i=0; i<input.Count; ++i)
				toret.Add(ToInterface_PartyInfo(input[i]));
			return toret.ToArray();
		}

		/// <summary>
		/// Reverse builder for parties. Each element must be non-null.
		/// </summary>
		public static System.Collections.Generic.List<PartyInfo> ToWS_Array_PartyInfo(Intf.PartyInfo[] input)
		{
			if (input == null)
				return new System.Collections.Generic.List<PartyInfo>();
			System.Collections.Generic.List<PartyInfo> toret = new System.Collections.Generic.List<PartyInfo>();
			for (int i=0; i<input.Length; ++i)
				toret.Add(ToWS_PartyInfo(input[i]));
			return toret;
		}

		/// <summary>
		/// Six roles, including All, Super and Sub, are mapped by name one-to-one.
		/// </summary>
		public static Intf.PartyRole ToInterface_PartyRole(PartyRole input)
		{
			switch (input)
			{
				case PartyRole.All: return Intf.PartyRole.All;
				case PartyRole.Users: return Intf.PartyRole.Users;
				case PartyRole.Roles: return Intf.PartyRole.Roles;
				case PartyRole.Groups: return Intf.PartyRole.Groups;
				case PartyRole.Super: return Intf.PartyRole.Super;
				case PartyRole.Sub: return Intf.PartyRole.Sub;
				default: throw new System.ArgumentException("Wrong enum value.", "input");
			}
		}

		/// <summary>
		/// Outgoing role mapper. An unlisted value throws ArgumentException naming "input".
		/// </summary>
		public static PartyRole ToWS_PartyRole(Intf.PartyRole input)
		{
			switch (input)
			{
				case Intf.PartyRole.All: return PartyRole.All;
				case Intf.PartyRole.Users: return PartyRole.Users;
				case Intf.PartyRole.Roles: return PartyRole.Roles;
				case Intf.PartyRole.Groups: return PartyRole.Groups;
				case Intf.PartyRole.Super: return PartyRole.Super;
				case Intf.PartyRole.Sub: return PartyRole.Sub;
				default: throw new System.ArgumentException("Wrong enum value.", "input");
			}
		}

		/// <summary>
		/// Three party kinds, User, Group and Role, mapped by name. Used by the authorization
		/// assignment, party and qualification assignment converters.
		/// </summary>
		public static Intf.PartyType ToInterface_PartyType(PartyType input)
		{
			switch (input)
			{
				case PartyType.User: return Intf.PartyType.User;
				case PartyType.Group: return Intf.PartyType.Group;
				case PartyType.Role: return Intf.PartyType.Role;
				default: throw new System.ArgumentException("Wrong enum value.", "input");
			}
		}

		/// <summary>
		/// Outgoing party-kind mapper, the exact reverse of ToInterface_PartyType.
		/// </summary>
		public static PartyType ToWS_PartyType(Intf.PartyType input)
		{
			switch (input)
			{
				case Intf.PartyType.User: return PartyType.User;
				case Intf.PartyType.Group: return PartyType.Group;
				case Intf.PartyType.Role: return PartyType.Role;
				default: throw new System.ArgumentException("Wrong enum value.", "input");
			}
		}

		/// <summary>
		/// Four string fields, copied unchanged.
		/// </summary>
		public static Intf.PolicyClassInfo ToInterface_PolicyClassInfo(PolicyClassInfo input)
		{
			return new Intf.PolicyClassInfo
			{
				Id = ToInterface_String(input.Id),
				Name = ToInterface_String(input.Name),
				DisplayName = ToInterface_String(input.DisplayName),
				Description = ToInterface_String(input.Description)
			};
		}

		/// <summary>
		/// Outgoing policy class, a straight copy.
		/// </summary>
		public static PolicyClassInfo ToWS_PolicyClassInfo(Intf.PolicyClassInfo input)
		{
			return new PolicyClassInfo
			{
				Id = ToWS_String(input.Id),
				Name = ToWS_String(input.Name),
				DisplayName = ToWS_String(input.DisplayName),
				Description = ToWS_String(input.Description)
			};
		}

		/// <summary>
		/// A null list gives an empty array, in order otherwise.
		/// </summary>
		public static Intf.PolicyClassInfo[] ToInterface_Array_PolicyClassInfo(System.Collections.Generic.List<PolicyClassInfo> input)
		{
			if (input == null)
				return new Intf.PolicyClassInfo[0];
			System.Collections.Generic.List<Intf.PolicyClassInfo> toret = new System.Collections.Generic.List<Intf.PolicyClassInfo>();
			for (int i=0; i<input.Count; ++i)
				toret.Add(ToInterface_PolicyClassInfo(input[i]));
			return toret.ToArray();
		}

		/// <summary>
		/// Reverse builder for policy classes. Each element must be non-null.
		/// </summary>
		public static System.Collections.Generic.List<PolicyClassInfo> ToWS_Array_PolicyClassInfo(Intf.PolicyClassInfo[] input)
		{
			if (input == null)
				return new System.Collections.Generic.List<PolicyClassInfo>();
			System.Collections.Generic.List<PolicyClassInfo> toret = new System.Collections.Generic.List<PolicyClassInfo>();
			for (int i=0; i<input.Length; ++i)
				toret.Add(ToWS_PolicyClassInfo(input[i]));
			return toret;
		}

		/// <summary>
		/// PolicyClass is a nested record read with no check, so a policy must carry a non-null
		/// class or the conversion fails.
		/// </summary>
		public static Intf.PolicyInfo ToInterface_PolicyInfo(PolicyInfo input)
		{
			return new Intf.PolicyInfo
			{
				Id = ToInterface_String(input.Id),
				Name = ToInterface_String(input.Name),
				Description = ToInterface_String(input.Description),
				PolicyClass = ToInterface_PolicyClassInfo(input.PolicyClass)
			};
		}

		/// <summary>
		/// Outgoing policy, with the nested class converted through ToWS_PolicyClassInfo.
		/// </summary>
		public static PolicyInfo ToWS_PolicyInfo(Intf.PolicyInfo input)
		{
			return new PolicyInfo
			{
				Id = ToWS_String(input.Id),
				Name = ToWS_String(input.Name),
				Description = ToWS_String(input.Description),
				PolicyClass = ToWS_PolicyClassInfo(input.PolicyClass)
			};
		}

		/// <summary>
		/// A null list gives an empty array. Each policy's class is converted as part of its
		/// element.
		/// </summary>
		public static Intf.PolicyInfo[] ToInterface_Array_PolicyInfo(System.Collections.Generic.List<PolicyInfo> input)
		{
			if (input == null)
				return new Intf.PolicyInfo[0];
			System.Collections.Generic.List<Intf.PolicyInfo> toret = new System.Collections.Generic.List<Intf.PolicyInfo>();
			for (int i=0; i<input.Count; ++i)
				toret.Add(ToInterface_PolicyInfo(input[i]));
			return toret.ToArray();
		}

		/// <summary>
		/// Reverse builder for policies. Each element and its PolicyClass must be non-null.
		/// </summary>
		public static System.Collections.Generic.List<PolicyInfo> ToWS_Array_PolicyInfo(Intf.PolicyInfo[] input)
		{
			if (input == null)
				return new System.Collections.Generic.List<PolicyInfo>();
			System.Collections.Generic.List<PolicyInfo> toret = new System.Collections.Generic.List<PolicyInfo>();
			for (int i=0; i<input.Length; ++i)
				toret.Add(ToWS_PolicyInfo(input[i]));
			return toret;
		}

		/// <summary>
		/// Three string fields, copied unchanged.
		/// </summary>
		public static Intf.ProfileInfo ToInterface_ProfileInfo(ProfileInfo input)
		{
			return new Intf.ProfileInfo
			{
				Id = ToInterface_String(input.Id),
				Name = ToInterface_String(input.Name),
				Description = ToInterface_String(input.Description)
			};
		}

		/// <summary>
		/// Outgoing profile, a straight copy.
		/// </summary>
		public static ProfileInfo ToWS_ProfileInfo(Intf.ProfileInfo input)
		{
			return new ProfileInfo
			{
				Id = ToWS_String(input.Id),
				Name = ToWS_String(input.Name),
				Description = ToWS_String(input.Description)
			};
		}

		/// <summary>
		/// A null list gives an empty array, one profile per element otherwise.
		/// </summary>
		public static Intf.ProfileInfo[] ToInterface_Array_ProfileInfo(System.Collections.Generic.List<ProfileInfo> input)
		{
			if (input == null)
				return new Intf.ProfileInfo[0];
			System.Collections.Generic.List<Intf.ProfileInfo> toret = new System.Collections.Generic.List<Intf.ProfileInfo>();
			for (int i=0; i<input.Count; ++i)
				toret.Add(ToInterface_ProfileInfo(input[i]));
			return toret.ToArray();
		}

		/// <summary>
		/// Reverse builder for profiles. Each element must be non-null.
		/// </summary>
		public static System.Collections.Generic.List<ProfileInfo> ToWS_Array_ProfileInfo(Intf.ProfileInfo[] input)
		{
			if (input == null)
				return new System.Collections.Generic.List<ProfileInfo>();
			System.Collections.Generic.List<ProfileInfo> toret = new System.Collections.Generic.List<ProfileInfo>();
			for (int i=0; i<input.Length; ++i)
				toret.Add(ToWS_ProfileInfo(input[i]));
			return toret;
		}

		/// <summary>
		/// PartyType is converted first and is the only field that can throw; the five strings that
		/// follow are copied unchanged.
		/// </summary>
		public static Intf.QualificationAssignmentInfo ToInterface_QualificationAssignmentInfo(QualificationAssignmentInfo input)
		{
			return new Intf.QualificationAssignmentInfo
			{
				PartyType = ToInterface_PartyType(input.PartyType),
				PartyId = ToInterface_String(input.PartyId),
				PartyName = ToInterface_String(input.PartyName),
				QualificationId = ToInterface_String(input.QualificationId),
				QualificationName = ToInterface_String(input.QualificationName),
				QualificationDisplayName = ToInterface_String(input.QualificationDisplayName)
			};
		}

		/// <summary>
		/// Outgoing qualification assignment, mirroring the fields above.
		/// </summary>
		public static QualificationAssignmentInfo ToWS_QualificationAssignmentInfo(Intf.QualificationAssignmentInfo input)
		{
			return new QualificationAssignmentInfo
			{
				PartyType = ToWS_PartyType(input.PartyType),
				PartyId = ToWS_String(input.PartyId),
				PartyName = ToWS_String(input.PartyName),
				QualificationId = ToWS_String(input.QualificationId),
				QualificationName = ToWS_String(input.QualificationName),
				QualificationDisplayName = ToWS_String(input.QualificationDisplayName)
			};
		}

		/// <summary>
		/// A null list gives an empty array, in order otherwise.
		/// </summary>
		public static Intf.QualificationAssignmentInfo[] ToInterface_Array_QualificationAssignmentInfo(System.Collections.Generic.List<QualificationAssignmentInfo> input)
		{
			if (input == null)
				return new Intf.QualificationAssignmentInfo[0];
			System.Collections.Generic.List<Intf.QualificationAssignmentInfo> toret = new System.Collections.Generic.List<Intf.QualificationAssignmentInfo>();
			for (int i=0; i<input.Count; ++i)
				toret.Add(ToInterface_QualificationAssignmentInfo(input[i]));
			return toret.ToArray();
		}

		/// <summary>
		/// Reverse builder for qualification assignments.
		/// </summary>
		public static System.Collections.Generic.List<QualificationAssignmentInfo> ToWS_Array_QualificationAssignmentInfo(Intf.QualificationAssignmentInfo[] input)
		{
			if (input == null)
				return new System.Collections.Generic.List<QualificationAssignmentInfo>();
			System.Collections.Generic.List<QualificationAssignmentInfo> toret = new System.Collections.Generic.List<QualificationAssignmentInfo>();
			for (int i=0; i<input.Length; ++i)
				toret.Add(ToWS_QualificationAssignmentInfo(input[i]));
			return toret;
		}

		/// <summary>
		/// Four string fields, copied unchanged.
		/// </summary>
		public static Intf.QualificationInfo ToInterface_QualificationInfo(QualificationInfo input)
		{
			return new Intf.QualificationInfo
			{
				Id = ToInterface_String(input.Id),
				Name = ToInterface_String(input.Name),
				DisplayName = ToInterface_String(input.DisplayName),
				Description = ToInterface_String(input.Description)
			};
		}

		/// <summary>
		/// Outgoing qualification, a straight copy.
		/// </summary>
		public static QualificationInfo ToWS_QualificationInfo(Intf.QualificationInfo input)
		{
			return new QualificationInfo
			{
				Id = ToWS_String(input.Id),
				Name = ToWS_String(input.Name),
				DisplayName = ToWS_String(input.DisplayName),
				Description = ToWS_String(input.Description)
			};
		}

		/// <summary>
		/// A null list gives an empty array, one qualification per element.
		/// </summary>
		public static Intf.QualificationInfo[] ToInterface_Array_QualificationInfo(System.Collections.Generic.List<QualificationInfo> input)
		{
			if (input == null)
				return new Intf.QualificationInfo[0];
			System.Collections.Generic.List<Intf.QualificationInfo> toret = new System.Collections.Generic.List<Intf.QualificationInfo>();
			for (int i=0; i<input.Count; ++i)
				toret.Add(ToInterface_QualificationInfo(input[i]));
			return toret.ToArray();
		}

		/// <summary>
		/// Reverse builder for qualifications. Each element must be non-null.
		/// </summary>
		public static System.Collections.Generic.List<QualificationInfo> ToWS_Array_QualificationInfo(Intf.QualificationInfo[] input)
		{
			if (input == null)
				return new System.Collections.Generic.List<QualificationInfo>();
			System.Collections.Generic.List<QualificationInfo> toret = new System.Collections.Generic.List<QualificationInfo>();
			for (int i=0; i<input.Length; ++i)
				toret.Add(ToWS_QualificationInfo(input[i]));
			return toret;
		}

		/// <summary>
		/// QueryType is remapped and can throw, and AttrValues becomes a string array in which null
		/// entries are kept. The number of values is not compared with QueryType here, so any count
		/// passes.
		/// </summary>
		public static Intf.QueryAttrValueInfo ToInterface_QueryAttrValueInfo(QueryAttrValueInfo input)
		{
			return new Intf.QueryAttrValueInfo
			{
				AttrDefDeclTypeName = ToInterface_String(input.AttrDefDeclTypeName),
				AttrDefName = ToInterface_String(input.AttrDefName),
				QueryType = ToInterface_AttrQueryType(input.QueryType),
				AttrValues = ToInterface_Array_String(input.AttrValues)
			};
		}

		/// <summary>
		/// Outgoing single-attribute query. A null AttrValues array becomes an empty List.
		/// </summary>
		public static QueryAttrValueInfo ToWS_QueryAttrValueInfo(Intf.QueryAttrValueInfo input)
		{
			return new QueryAttrValueInfo
			{
				AttrDefDeclTypeName = ToWS_String(input.AttrDefDeclTypeName),
				AttrDefName = ToWS_String(input.AttrDefName),
				QueryType = ToWS_AttrQueryType(input.QueryType),
				AttrValues = ToWS_Array_String(input.AttrValues)
			};
		}

		/// <summary>
		/// A null list gives an empty array. Each query entry is converted in order.
		/// </summary>
		public static Intf.QueryAttrValueInfo[] ToInterface_Array_QueryAttrValueInfo(System.Collections.Generic.List<QueryAttrValueInfo> input)
		{
			if (input == null)
				return new Intf.QueryAttrValueInfo[0];
			System.Collections.Generic.List<Intf.QueryAttrValueInfo> toret = new System.Collections.Generic.List<Intf.QueryAttrValueInfo>();
			for (int i=0; i<input.Count; ++i)
				toret.Add(ToInterface_QueryAttrValueInfo(input[i]));
			return toret.ToArray();
		}

		/// <summary>
		/// Reverse builder for attribute queries. Each element must be non-null.
		/// </summary>
		public static System.Collections.Generic.List<QueryAttrValueInfo> ToWS_Array_QueryAttrValueInfo(Intf.QueryAttrValueInfo[] input)
		{
			if (input == null)
				return new System.Collections.Generic.List<QueryAttrValueInfo>();
			System.Collections.Generic.List<QueryAttrValueInfo> toret = new System.Collections.Generic.List<QueryAttrValueInfo>();
			for (int i=0; i<input.Length; ++i)
				toret.Add(ToWS_QueryAttrValueInfo(input[i]));
			return toret;
		}

		/// <summary>
		/// ObjName and ObjDescription are single query entries read with no check, so both must be
		/// set even when only AttrQueries is meant to filter. A null AttrQueries list becomes an
		/// empty array.
		/// </summary>
		public static Intf.QueryInfo ToInterface_QueryInfo(QueryInfo input)
		{
			return new Intf.QueryInfo
			{
				ObjTypeName = ToInterface_String(input.ObjTypeName),
				ObjName = ToInterface_QueryAttrValueInfo(input.ObjName),
				ObjDescription = ToInterface_QueryAttrValueInfo(input.ObjDescription),
				AttrQueries = ToInterface_Array_QueryAttrValueInfo(input.AttrQueries)
			};
		}

		/// <summary>
		/// Outgoing query, with the same requirement that ObjName and ObjDescription be non-null.
		/// </summary>
		public static QueryInfo ToWS_QueryInfo(Intf.QueryInfo input)
		{
			return new QueryInfo
			{
				ObjTypeName = ToWS_String(input.ObjTypeName),
				ObjName = ToWS_QueryAttrValueInfo(input.ObjName),
				ObjDescription = ToWS_QueryAttrValueInfo(input.ObjDescription),
				AttrQueries = ToWS_Array_QueryAttrValueInfo(input.AttrQueries)
			};
		}

		/// <summary>
		/// ObjFrom and ObjTo are full object records converted by ToInterface_ObjectInfoEx, so both
		/// ends must be non-null. The relationship has no Name field, only Id and Description with
		/// its type's identifiers.
		/// </summary>
		public static Intf.RelationshipInfo ToInterface_RelationshipInfo(RelationshipInfo input)
		{
			return new Intf.RelationshipInfo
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
				ChangedOn = ToInterface_String(input.ChangedOn)
			};
		}

		/// <summary>
		/// Outgoing relationship. Both end objects are converted by ToWS_ObjectInfoEx.
		/// </summary>
		public static RelationshipInfo ToWS_RelationshipInfo(Intf.RelationshipInfo input)
		{
			return new RelationshipInfo
			{
				Id = ToWS_String(input.Id),
				Description = ToWS_String(input.Description),
				RelTypeId = ToWS_String(input.RelTypeId),
				RelTypeName = ToWS_String(input.RelTypeName),
				RelTypeDisplayName = ToWS_String(input.RelTypeDisplayName),
				ObjFrom = ToWS_ObjectInfoEx(input.ObjFrom),
				ObjTo = ToWS_ObjectInfoEx(input.ObjTo),
				CreatedBy = ToWS_String(input.CreatedBy),
				CreatedOn = ToWS_String(input.CreatedOn),
				ChangedBy = ToWS_String(input.ChangedBy),
				ChangedOn = ToWS_String(input.ChangedOn)
			};
		}

		/// <summary>
		/// A null list gives an empty array. Each relationship converts its two end objects along
		/// with it.
		/// </summary>
		public static Intf.RelationshipInfo[] ToInterface_Array_RelationshipInfo(System.Collections.Generic.List<RelationshipInfo> input)
		{
			if (input == null)
				return new Intf.RelationshipInfo[0];
			System.Collections.Generic.List<Intf.RelationshipInfo> toret = new System.Collections.Generic.List<Intf.RelationshipInfo>();
			for (int i=0; i<input.Count; ++i)
				toret.Add(ToInterface_RelationshipInfo(input[i]));
			return toret.ToArray();
		}

		/// <summary>
		/// Reverse builder for relationships. Each element and both its ends must be non-null.
		/// </summary>
		public static System.Collections.Generic.List<RelationshipInfo> ToWS_Array_RelationshipInfo(Intf.RelationshipInfo[] input)
		{
			if (input == null)
				return new System.Collections.Generic.List<RelationshipInfo>();
			System.Collections.Generic.List<RelationshipInfo> toret = new System.Collections.Generic.List<RelationshipInfo>();
			for (int i=0; i<input.Length; ++i)
				toret.Add(ToWS_RelationshipInfo(input[i]));
			return toret;
		}

		/// <summary>
		/// Same shape as ToInterface_AttrDefInfo, but keyed by RelTypeId. StorageType and
		/// AttrTypeValueType are the two remapped fields that can throw.
		/// </summary>
		public static Intf.RelAttrDefInfo ToInterface_RelAttrDefInfo(RelAttrDefInfo input)
		{
			return new Intf.RelAttrDefInfo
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
				AttrTypeValueType = ToInterface_AttrValueType(input.AttrTypeValueType)
			};
		}

		/// <summary>
		/// Outgoing relationship attribute definition, with the same two enum fields remapped.
		/// </summary>
		public static RelAttrDefInfo ToWS_RelAttrDefInfo(Intf.RelAttrDefInfo input)
		{
			return new RelAttrDefInfo
			{
				Id = ToWS_String(input.Id),
				Name = ToWS_String(input.Name),
				DisplayName = ToWS_String(input.DisplayName),
				Description = ToWS_String(input.Description),
				StorageType = ToWS_AttrStorageType(input.StorageType),
				RelTypeId = ToWS_String(input.RelTypeId),
				AttrTypeId = ToWS_String(input.AttrTypeId),
				AttrTypeName = ToWS_String(input.AttrTypeName),
				AttrTypeDisplayName = ToWS_String(input.AttrTypeDisplayName),
				AttrTypeUom = ToWS_String(input.AttrTypeUom),
				AttrTypeRangeSpec = ToWS_String(input.AttrTypeRangeSpec),
				AttrTypeValueType = ToWS_AttrValueType(input.AttrTypeValueType)
			};
		}

		/// <summary>
		/// Used for RelTypeDetails.RelAttrDefsInfo, where a null list becomes an empty array.
		/// </summary>
		public static Intf.RelAttrDefInfo[] ToInterface_Array_RelAttrDefInfo(System.Collections.Generic.List<RelAttrDefInfo> input)
		{
			if (input == null)
				return new Intf.RelAttrDefInfo[0];
			System.Collections.Generic.List<Intf.RelAttrDefInfo> toret = new System.Collections.Generic.List<Intf.RelAttrDefInfo>();
			for (int i=0; i<input.Count; ++i)
				toret.Add(ToInterface_RelAttrDefInfo(input[i]));
			return toret.ToArray();
		}

		/// <summary>
		/// Reverse builder for relationship attribute definitions.
		/// </summary>
		public static System.Collections.Generic.List<RelAttrDefInfo> ToWS_Array_RelAttrDefInfo(Intf.RelAttrDefInfo[] input)
		{
			if (input == null)
				return new System.Collections.Generic.List<RelAttrDefInfo>();
			System.Collections.Generic.List<RelAttrDefInfo> toret = new System.Collections.Generic.List<RelAttrDefInfo>();
			for (int i=0; i<input.Length; ++i)
				toret.Add(ToWS_RelAttrDefInfo(input[i]));
			return toret;
		}

		/// <summary>
		/// Two members, Forward and Reverse, mapped by name. This enum is separate from Direction.
		/// </summary>
		public static Intf.RelDirection ToInterface_RelDirection(RelDirection input)
		{
			switch (input)
			{
				case RelDirection.Forward: return Intf.RelDirection.Forward;
				case RelDirection.Reverse: return Intf.RelDirection.Reverse;
				default: throw new System.ArgumentException("Wrong enum value.", "input");
			}
		}

		/// <summary>
		/// Outgoing Forward/Reverse mapper; any other value throws.
		/// </summary>
		public static RelDirection ToWS_RelDirection(Intf.RelDirection input)
		{
			switch (input)
			{
				case Intf.RelDirection.Forward: return RelDirection.Forward;
				case Intf.RelDirection.Reverse: return RelDirection.Reverse;
				default: throw new System.ArgumentException("Wrong enum value.", "input");
			}
		}

		/// <summary>
		/// RelTypeInfo must be non-null. A null RelAttrDefsInfo list becomes an empty array.
		/// </summary>
		public static Intf.RelTypeDetails ToInterface_RelTypeDetails(RelTypeDetails input)
		{
			return new Intf.RelTypeDetails
			{
				RelTypeInfo = ToInterface_RelTypeInfo(input.RelTypeInfo),
				RelAttrDefsInfo = ToInterface_Array_RelAttrDefInfo(input.RelAttrDefsInfo)
			};
		}

		/// <summary>
		/// Outgoing relationship type details. The attribute definitions always come out as a List.
		/// </summary>
		public static RelTypeDetails ToWS_RelTypeDetails(Intf.RelTypeDetails input)
		{
			return new RelTypeDetails
			{
				RelTypeInfo = ToWS_RelTypeInfo(input.RelTypeInfo),
				RelAttrDefsInfo = ToWS_Array_RelAttrDefInfo(input.RelAttrDefsInfo)
			};
		}

		/// <summary>
		/// A null list gives an empty array, one details record per element.
		/// </summary>
		public static Intf.RelTypeDetails[] ToInterface_Array_RelTypeDetails(System.Collections.Generic.List<RelTypeDetails> input)
		{
			if (input == null)
				return new Intf.RelTypeDetails[0];
			System.Collections.Generic.List<Intf.RelTypeDetails> toret = new System.Collections.Generic.List<Intf.RelTypeDetails>();
			for (int i=0; i<input.Count; ++i)
				toret.Add(ToInterface_RelTypeDetails(input[i]));
			return toret.ToArray();
		}

		/// <summary>
		/// Reverse builder for relationship type details.
		/// </summary>
		public static System.Collections.Generic.List<RelTypeDetails> ToWS_Array_RelTypeDetails(Intf.RelTypeDetails[] input)
		{
			if (input == null)
				return new System.Collections.Generic.List<RelTypeDetails>();
			System.Collections.Generic.List<RelTypeDetails> toret = new System.Collections.Generic.List<RelTypeDetails>();
			for (int i=0; i<input.Length; ++i)
				toret.Add(ToWS_RelTypeDetails(input[i]));
			return toret;
		}

		/// <summary>
		/// Converts two Cardinality values that can each throw, two ordering flags, and two
		/// ObjTypeInfo lists that become arrays, with null giving an empty array. The From and To
		/// sides are converted independently, and nothing here checks that a cardinality agrees
		/// with its end's type list.
		/// </summary>
		public static Intf.RelTypeInfo ToInterface_RelTypeInfo(RelTypeInfo input)
		{
			return new Intf.RelTypeInfo
			{
				Id = ToInterface_String(input.Id),
				Name = ToInterface_String(input.Name),
				DisplayName = ToInterface_String(input.DisplayName),
				Description = ToInterface_String(input.Description),
				PackageId = ToInterface_String(input.PackageId),
				RoleDescrFrom = ToInterface_String(input.RoleDescrFrom),
				RoleDescrTo = ToInterface_String(input.RoleDescrTo),
				CardinalityFrom = ToInterface_Cardinality(input.CardinalityFrom),
				CardinalityTo = ToInterface_Cardinality(input.CardinalityTo),
				IsOrderedFrom = ToInterface_Boolean(input.IsOrderedFrom),
				IsOrderedTo = ToInterface_Boolean(input.IsOrderedTo),
				ObjTypesFrom = ToInterface_Array_ObjTypeInfo(input.ObjTypesFrom),
				ObjTypesTo = ToInterface_Array_ObjTypeInfo(input.ObjTypesTo)
			};
		}

		/// <summary>
		/// Outgoing relationship type, converting each From and To field through the same mappers
		/// in reverse.
		/// </summary>
		public static RelTypeInfo ToWS_RelTypeInfo(Intf.RelTypeInfo input)
		{
			return new RelTypeInfo
			{
				Id = ToWS_String(input.Id),
				Name = ToWS_String(input.Name),
				DisplayName = ToWS_String(input.DisplayName),
				Description = ToWS_String(input.Description),
				PackageId = ToWS_String(input.PackageId),
				RoleDescrFrom = ToWS_String(input.RoleDescrFrom),
				RoleDescrTo = ToWS_String(input.RoleDescrTo),
				CardinalityFrom = ToWS_Cardinality(input.CardinalityFrom),
				CardinalityTo = ToWS_Cardinality(input.CardinalityTo),
				IsOrderedFrom = ToWS_Boolean(input.IsOrderedFrom),
				IsOrderedTo = ToWS_Boolean(input.IsOrderedTo),
				ObjTypesFrom = ToWS_Array_ObjTypeInfo(input.ObjTypesFrom),
				ObjTypesTo = ToWS_Array_ObjTypeInfo(input.ObjTypesTo)
			};
		}

		/// <summary>
		/// A null list gives an empty array. Each element's cardinalities are checked by the enum
		/// mapper as it is converted.
		/// </summary>
		public static Intf.RelTypeInfo[] ToInterface_Array_RelTypeInfo(System.Collections.Generic.List<RelTypeInfo> input)
		{
			if (input == null)
				return new Intf.RelTypeInfo[0];
			System.Collections.Generic.List<Intf.RelTypeInfo> toret = new System.Collections.Generic.List<Intf.RelTypeInfo>();
			for (int i=0; i<input.Count; ++i)
				toret.Add(ToInterface_RelTypeInfo(input[i]));
			return toret.ToArray();
		}

		/// <summary>
		/// Reverse builder for relationship types. Each element must be non-null.
		/// </summary>
		public static System.Collections.Generic.List<RelTypeInfo> ToWS_Array_RelTypeInfo(Intf.RelTypeInfo[] input)
		{
			if (input == null)
				return new System.Collections.Generic.List<RelTypeInfo>();
			System.Collections.Generic.List<RelTypeInfo> toret = new System.Collections.Generic.List<RelTypeInfo>();
			for (int i=0; i<input.Length; ++i)
				toret.Add(ToWS_RelTypeInfo(input[i]));
			return toret;
		}

		/// <summary>
		/// A name and a value, both copied as text.
		/// </summary>
		public static Intf.ReportParam ToInterface_ReportParam(ReportParam input)
		{
			return new Intf.ReportParam
			{
				Name = ToInterface_String(input.Name),
				Value = ToInterface_String(input.Value)
			};
		}

		/// <summary>
		/// Outgoing report parameter, a straight copy.
		/// </summary>
		public static ReportParam ToWS_ReportParam(Intf.ReportParam input)
		{
			return new ReportParam
			{
				Name = ToWS_String(input.Name),
				Value = ToWS_String(input.Value)
			};
		}

		/// <summary>
		/// A null list gives an empty array. Parameter order is kept, and duplicate names are
		/// passed through because a list does not merge entries.
		/// </summary>
		public static Intf.ReportParam[] ToInterface_Array_ReportParam(System.Collections.Generic.List<ReportParam> input)
		{
			if (input == null)
				return new Intf.ReportParam[0];
			System.Collections.Generic.List<Intf.ReportParam> toret = new System.Collections.Generic.List<Intf.ReportParam>();
			for (int i=0; i<input.Count; ++i)
				toret.Add(ToInterface_ReportParam(input[i]));
			return toret.ToArray();
		}

		/// <summary>
		/// Reverse builder for report parameters, keeping order and duplicates.
		/// </summary>
		public static System.Collections.Generic.List<ReportParam> ToWS_Array_ReportParam(Intf.ReportParam[] input)
		{
			if (input == null)
				return new System.Collections.Generic.List<ReportParam>();
			System.Collections.Generic.List<ReportParam> toret = new System.Collections.Generic.List<ReportParam>();
			for (int i=0; i<input.Length; ++i)
				toret.Add(ToWS_ReportParam(input[i]));
			return toret;
		}

		/// <summary>
		/// Two modes, Design and Runtime, mapped by name.
		/// </summary>
		public static Intf.RepositoryMode ToInterface_RepositoryMode(RepositoryMode input)
		{
			switch (input)
			{
				case RepositoryMode.Design: return Intf.RepositoryMode.Design;
				case RepositoryMode.Runtime: return Intf.RepositoryMode.Runtime;
				default: throw new System.ArgumentException("Wrong enum value.", "input");
			}
		}

		/// <summary>
		/// Outgoing mode mapper; any value outside the two listed members throws.
		/// </summary>
		public static RepositoryMode ToWS_RepositoryMode(Intf.RepositoryMode input)
		{
			switch (input)
			{
				case Intf.RepositoryMode.Design: return RepositoryMode.Design;
				case Intf.RepositoryMode.Runtime: return RepositoryMode.Runtime;
				default: throw new System.ArgumentException("Wrong enum value.", "input");
			}
		}

		/// <summary>
		/// Four sync modes mapped by name one-to-one.
		/// </summary>
		public static Intf.SyncMode ToInterface_SyncMode(SyncMode input)
		{
			switch (input)
			{
				case SyncMode.AddNothing: return Intf.SyncMode.AddNothing;
				case SyncMode.Complete: return Intf.SyncMode.Complete;
				case SyncMode.AddToComplete: return Intf.SyncMode.AddToComplete;
				case SyncMode.Complex: return Intf.SyncMode.Complex;
				default: throw new System.ArgumentException("Wrong enum value.", "input");
			}
		}

		/// <summary>
		/// Outgoing sync-mode mapper, the exact reverse of the incoming one.
		/// </summary>
		public static SyncMode ToWS_SyncMode(Intf.SyncMode input)
		{
			switch (input)
			{
				case Intf.SyncMode.AddNothing: return SyncMode.AddNothing;
				case Intf.SyncMode.Complete: return SyncMode.Complete;
				case Intf.SyncMode.AddToComplete: return SyncMode.AddToComplete;
				case Intf.SyncMode.Complex: return SyncMode.Complex;
				default: throw new System.ArgumentException("Wrong enum value.", "input");
			}
		}

		/// <summary>
		/// One table row is an array of attribute values. A null row list becomes an empty array,
		/// so an empty row and a missing one look the same.
		/// </summary>
		public static Intf.TableAttrValueRowInfo ToInterface_TableAttrValueRowInfo(TableAttrValueRowInfo input)
		{
			return new Intf.TableAttrValueRowInfo
			{
				AttrValues = ToInterface_Array_AttrValueInfo(input.AttrValues)
			};
		}

		/// <summary>
		/// Outgoing row. The values are rebuilt as a List in the same column order.
		/// </summary>
		public static TableAttrValueRowInfo ToWS_TableAttrValueRowInfo(Intf.TableAttrValueRowInfo input)
		{
			return new TableAttrValueRowInfo
			{
				AttrValues = ToWS_Array_AttrValueInfo(input.AttrValues)
			};
		}

		/// <summary>
		/// A null list gives an empty array. The rows keep their order, and each row keeps the
		/// order of its own values.
		/// </summary>
		public static Intf.TableAttrValueRowInfo[] ToInterface_Array_TableAttrValueRowInfo(System.Collections.Generic.List<TableAttrValueRowInfo> input)
		{
			if (input == null)
				return new Intf.TableAttrValueRowInfo[0];
			System.Collections.Generic.List<Intf.TableAttrValueRowInfo> toret = new System.Collections.Generic.List<Intf.TableAttrValueRowInfo>();
			for (int i=0; i<input.Count; ++i)
				toret.Add(ToInterface_TableAttrValueRowInfo(input[i]));
			return toret.ToArray();
		}

		/// <summary>
		/// Reverse builder for table rows. Each row must be non-null.
		/// </summary>
		public static System.Collections.Generic.List<TableAttrValueRowInfo> ToWS_Array_TableAttrValueRowInfo(Intf.TableAttrValueRowInfo[] input)
		{
			if (input == null)
				return new System.Collections.Generic.List<TableAttrValueRowInfo>();
			System.Collections.Generic.List<TableAttrValueRowInfo> toret = new System.Collections.Generic.List<TableAttrValueRowInfo>();
			for (int i=0; i<input.Length; ++i)
				toret.Add(ToWS_TableAttrValueRowInfo(input[i]));
			return toret;
		}

		/// <summary>
		/// VaultType is the only remapped field and can throw; the four strings are copied
		/// unchanged.
		/// </summary>
		public static Intf.VaultInfo ToInterface_VaultInfo(VaultInfo input)
		{
			return new Intf.VaultInfo
			{
				Id = ToInterface_String(input.Id),
				Name = ToInterface_String(input.Name),
				DisplayName = ToInterface_String(input.DisplayName),
				Description = ToInterface_String(input.Description),
				VaultType = ToInterface_VaultType(input.VaultType)
			};
		}

		/// <summary>
		/// Outgoing vault record, with VaultType mapped back by name.
		/// </summary>
		public static VaultInfo ToWS_VaultInfo(Intf.VaultInfo input)
		{
			return new VaultInfo
			{
				Id = ToWS_String(input.Id),
				Name = ToWS_String(input.Name),
				DisplayName = ToWS_String(input.DisplayName),
				Description = ToWS_String(input.Description),
				VaultType = ToWS_VaultType(input.VaultType)
			};
		}

		/// <summary>
		/// A null list gives an empty array, one vault per element otherwise.
		/// </summary>
		public static Intf.VaultInfo[] ToInterface_Array_VaultInfo(System.Collections.Generic.List<VaultInfo> input)
		{
			if (input == null)
				return new Intf.VaultInfo[0];
			System.Collections.Generic.List<Intf.VaultInfo> toret = new System.Collections.Generic.List<Intf.VaultInfo>();
			for (int i=0; i<input.Count; ++i)
				toret.Add(ToInterface_VaultInfo(input[i]));
			return toret.ToArray();
		}

		/// <summary>
		/// Reverse builder for vaults. Each element must be non-null.
		/// </summary>
		public static System.Collections.Generic.List<VaultInfo> ToWS_Array_VaultInfo(Intf.VaultInfo[] input)
		{
			if (input == null)
				return new System.Collections.Generic.List<VaultInfo>();
			System.Collections.Generic.List<VaultInfo> toret = new System.Collections.Generic.List<VaultInfo>();
			for (int i=0; i<input.Length; ++i)
				toret.Add(ToWS_VaultInfo(input[i]));
			return toret;
		}

		/// <summary>
		/// Name and value are copied as text.
		/// </summary>
		public static Intf.VaultParameter ToInterface_VaultParameter(VaultParameter input)
		{
			return new Intf.VaultParameter
			{
				Name = ToInterface_String(input.Name),
				Value = ToInterface_String(input.Value)
			};
		}

		/// <summary>
		/// Outgoing vault parameter, a straight copy.
		/// </summary>
		public static VaultParameter ToWS_VaultParameter(Intf.VaultParameter input)
		{
			return new VaultParameter
			{
				Name = ToWS_String(input.Name),
				Value = ToWS_String(input.Value)
			};
		}

		/// <summary>
		/// A null list gives an empty array. Order and repeated names are kept.
		/// </summary>
		public static Intf.VaultParameter[] ToInterface_Array_VaultParameter(System.Collections.Generic.List<VaultParameter> input)
		{
			if (input == null)
				return new Intf.VaultParameter[0];
			System.Collections.Generic.List<Intf.VaultParameter> toret = new System.Collections.Generic.List<Intf.VaultParameter>();
			for (int i=0; i<input.Count; ++i)
				toret.Add(ToInterface_VaultParameter(input[i]));
			return toret.ToArray();
		}

		/// <summary>
		/// Reverse builder for vault parameters, keeping order and duplicates.
		/// </summary>
		public static System.Collections.Generic.List<VaultParameter> ToWS_Array_VaultParameter(Intf.VaultParameter[] input)
		{
			if (input == null)
				return new System.Collections.Generic.List<VaultParameter>();
			System.Collections.Generic.List<VaultParameter> toret = new System.Collections.Generic.List<VaultParameter>();
			for (int i=0; i<input.Length; ++i)
				toret.Add(ToWS_VaultParameter(input[i]));
			return toret;
		}

		/// <summary>
		/// PartSizeMin and PartSizeMax are copied as 64-bit values and never compared, so a minimum
		/// above the maximum passes unchanged. IsHttpVault and HttpInterfaceType are copied
		/// independently of each other.
		/// </summary>
		public static Intf.VaultProtocolInfo ToInterface_VaultProtocolInfo(VaultProtocolInfo input)
		{
			return new Intf.VaultProtocolInfo
			{
				PartSizeMin = ToInterface_Int64(input.PartSizeMin),
				PartSizeMax = ToInterface_Int64(input.PartSizeMax),
				IsHttpVault = ToInterface_Boolean(input.IsHttpVault),
				HttpInterfaceType = ToInterface_String(input.HttpInterfaceType)
			};
		}

		/// <summary>
		/// Outgoing protocol record, with the same four fields copied back.
		/// </summary>
		public static VaultProtocolInfo ToWS_VaultProtocolInfo(Intf.VaultProtocolInfo input)
		{
			return new VaultProtocolInfo
			{
				PartSizeMin = ToWS_Int64(input.PartSizeMin),
				PartSizeMax = ToWS_Int64(input.PartSizeMax),
				IsHttpVault = ToWS_Boolean(input.IsHttpVault),
				HttpInterfaceType = ToWS_String(input.HttpInterfaceType)
			};
		}

		/// <summary>
		/// Three storage kinds, DatabaseVault, FileVault and CryptoVault, mapped by name.
		/// </summary>
		public static Intf.VaultType ToInterface_VaultType(VaultType input)
		{
			switch (input)
			{
				case VaultType.DatabaseVault: return Intf.VaultType.DatabaseVault;
				case VaultType.FileVault: return Intf.VaultType.FileVault;
				case VaultType.CryptoVault: return Intf.VaultType.CryptoVault;
				default: throw new System.ArgumentException("Wrong enum value.", "input");
			}
		}

		/// <summary>
		/// Outgoing vault-kind mapper; a value outside the three listed members throws
		/// ArgumentException.
		/// </summary>
		public static VaultType ToWS_VaultType(Intf.VaultType input)
		{
			switch (input)
			{
				case Intf.VaultType.DatabaseVault: return VaultType.DatabaseVault;
				case Intf.VaultType.FileVault: return VaultType.FileVault;
				case Intf.VaultType.CryptoVault: return VaultType.CryptoVault;
				default: throw new System.ArgumentException("Wrong enum value.", "input");
			}
		}
	}
}
