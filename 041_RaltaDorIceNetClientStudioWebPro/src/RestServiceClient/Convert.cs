/*
 * Converts the REST client's wire data types in this namespace to and from their twins under the
 * Interface alias, in both directions. ToInterface_ methods turn a wire value into its Interface
 * counterpart and ToWS_ methods go the other way. Record converters build a new object and route
 * each field through the converter named after that field's type, so nested records, collections
 * and enums are converted recursively. Wire collections are List<T> and Interface collections are
 * arrays, and a null collection always comes out empty rather than null. Enum converters match
 * members by name and throw ArgumentException for anything unlisted. The class keeps no state, so
 * its methods can be called in any order and from any number of places.
 */
using System.Collections.Generic;
using Interface = RaltaDor.IceNet.Client.Studio.WebProxy.Interface;

namespace RaltaDor.IceNet.Client.Studio.WebProxy.RestServiceClient
{
    #pragma warning disable CS1591

    /// <summary>
    /// Static and stateless: nothing is cached between calls. Every record or collection converter
    /// allocates fresh output objects. Strings and other pass-through values are carried over as
    /// the same references. Inside this class the bare name Convert means this class, which is why
    /// the Base64 helpers below spell out System.Convert.
    /// </summary>
    internal static class Convert
    {
        /// <summary>
        /// Builds a new Interface.AnnotationInfo from a wire annotation. Nine string fields are
        /// copied by reference and Target is converted through ToInterface_AnnotationTargetInfo.
        /// input must not be null: the initializer reads its properties at once, and only the
        /// FileContent converters further down check for null. A null Target fails the same way
        /// inside the nested converter.
        /// </summary>
        public static Interface.AnnotationInfo ToInterface_AnnotationInfo(AnnotationInfo input)
        {
            return new Interface.AnnotationInfo()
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
        /// Reverse of ToInterface_AnnotationInfo, field for field. The same non-null rule applies
        /// to both input and input.Target, since ToWS_AnnotationTargetInfo also reads its argument
        /// directly.
        /// </summary>
        public static AnnotationInfo ToWS_AnnotationInfo(Interface.AnnotationInfo input)
        {
            return new AnnotationInfo()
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
        /// Produces an array with the same length and order as the wire list: element i of the
        /// result is the conversion of element i of the input. A null list yields a zero-length
        /// array, so callers can loop over the result without a null check.
        /// </summary>
        public static Interface.AnnotationInfo[] ToInterface_Array_AnnotationInfo(List<AnnotationInfo> input)
        {
            // Null is read as "no items", so callers never receive a null array from this
            // converter.
            if (input == null) return new Interface.AnnotationInfo[0];
            // Results are gathered in a List and copied out with ToArray. Since one item is added
            // per input element, the final array always has exactly input.Count entries.
            List<Interface.AnnotationInfo> output = new List<Interface.AnnotationInfo>();
            for (int i = 0; i < input.Count; i++)
            {
                // Each element is passed to ToInterface_AnnotationInfo, which dereferences it, so
                // the list must hold no null entries.
                output.Add(ToInterface_AnnotationInfo(input[i]));
            }
            return output.ToArray();
        }
        
        /// <summary>
        /// Turns an Interface array back into a wire List in the same order. A null array becomes
        /// an empty List, so this path never puts a null collection into a wire object.
        /// </summary>
        public static List<AnnotationInfo> ToWS_Array_AnnotationInfo(Interface.AnnotationInfo[] input)
        {
            if (input == null) return new List<AnnotationInfo>();
            List<AnnotationInfo> output = new List<AnnotationInfo>();
            for (int i = 0; i < input.Length; i++)
            {
                output.Add(ToWS_AnnotationInfo(input[i]));
            }
            return output;
        }
        
        /// <summary>
        /// Copies the four boolean Filter flags and the three id strings unchanged. TargetTypes is
        /// converted element by element, and a null list becomes an empty array. The id strings are
        /// copied whether or not their flag is set; nothing here relates a flag to its value.
        /// </summary>
        public static Interface.AnnotationSearchOptions ToInterface_AnnotationSearchOptions(AnnotationSearchOptions input)
        {
            return new Interface.AnnotationSearchOptions()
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
        /// Mirror of ToInterface_AnnotationSearchOptions. A null TargetTypes array becomes an empty
        /// wire List. Any unlisted enum value inside it aborts the whole conversion with
        /// ArgumentException.
        /// </summary>
        public static AnnotationSearchOptions ToWS_AnnotationSearchOptions(Interface.AnnotationSearchOptions input)
        {
            return new AnnotationSearchOptions()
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
        /// Copies Id and Name and maps TargetType through the enum converter. An unknown TargetType
        /// therefore throws before the new object is returned.
        /// </summary>
        public static Interface.AnnotationTargetInfo ToInterface_AnnotationTargetInfo(AnnotationTargetInfo input)
        {
            return new Interface.AnnotationTargetInfo()
            {
                TargetType = ToInterface_AnnotationTargetType(input.TargetType),
                Id = ToInterface_String(input.Id),
                Name = ToInterface_String(input.Name)
            };
        }
        
        /// <summary>
        /// Reverse of ToInterface_AnnotationTargetInfo; input must be non-null because its
        /// properties are read directly.
        /// </summary>
        public static AnnotationTargetInfo ToWS_AnnotationTargetInfo(Interface.AnnotationTargetInfo input)
        {
            return new AnnotationTargetInfo()
            {
                TargetType = ToWS_AnnotationTargetType(input.TargetType),
                Id = ToWS_String(input.Id),
                Name = ToWS_String(input.Name)
            };
        }
        
        /// <summary>
        /// Converts a wire list of annotation targets to an array; null gives a zero-length array,
        /// and null elements are not allowed because the element converter dereferences them.
        /// </summary>
        public static Interface.AnnotationTargetInfo[] ToInterface_Array_AnnotationTargetInfo(List<AnnotationTargetInfo> input)
        {
            if (input == null) return new Interface.AnnotationTargetInfo[0];
            List<Interface.AnnotationTargetInfo> output = new List<Interface.AnnotationTargetInfo>();
            for (int i = 0; i < input.Count; i++)
            {
                output.Add(ToInterface_AnnotationTargetInfo(input[i]));
            }
            return output.ToArray();
        }
        
        /// <summary>
        /// Interface array to wire List of targets, in order; null becomes an empty List.
        /// </summary>
        public static List<AnnotationTargetInfo> ToWS_Array_AnnotationTargetInfo(Interface.AnnotationTargetInfo[] input)
        {
            if (input == null) return new List<AnnotationTargetInfo>();
            List<AnnotationTargetInfo> output = new List<AnnotationTargetInfo>();
            for (int i = 0; i < input.Length; i++)
            {
                output.Add(ToWS_AnnotationTargetInfo(input[i]));
            }
            return output;
        }
        
        /// <summary>
        /// Maps by member name through a chain of comparisons rather than a cast. The wire and
        /// Interface enums therefore need not share numeric values. For example, Package maps to
        /// Package even if the two enums number it differently. Any value not named here, such as
        /// an integer cast into the enum, falls through to the exception.
        /// </summary>
        public static Interface.AnnotationTargetType ToInterface_AnnotationTargetType(AnnotationTargetType input)
        {
            if (input == AnnotationTargetType.Package) return Interface.AnnotationTargetType.Package;
            if (input == AnnotationTargetType.AttrType) return Interface.AnnotationTargetType.AttrType;
            if (input == AnnotationTargetType.ObjType) return Interface.AnnotationTargetType.ObjType;
            if (input == AnnotationTargetType.RelType) return Interface.AnnotationTargetType.RelType;
            if (input == AnnotationTargetType.ObjAttrDef) return Interface.AnnotationTargetType.ObjAttrDef;
            if (input == AnnotationTargetType.RelAttrDef) return Interface.AnnotationTargetType.RelAttrDef;
            
            // Reached only when none of the six members matched; the exception names "input" as
            // the offending parameter.
            throw new System.ArgumentException("Wrong enum value.", "input");
        }
        
        /// <summary>
        /// Same six-member name mapping in the Interface-to-wire direction, with the same
        /// ArgumentException for unlisted values.
        /// </summary>
        public static AnnotationTargetType ToWS_AnnotationTargetType(Interface.AnnotationTargetType input)
        {
            if (input == Interface.AnnotationTargetType.Package) return AnnotationTargetType.Package;
            if (input == Interface.AnnotationTargetType.AttrType) return AnnotationTargetType.AttrType;
            if (input == Interface.AnnotationTargetType.ObjType) return AnnotationTargetType.ObjType;
            if (input == Interface.AnnotationTargetType.RelType) return AnnotationTargetType.RelType;
            if (input == Interface.AnnotationTargetType.ObjAttrDef) return AnnotationTargetType.ObjAttrDef;
            if (input == Interface.AnnotationTargetType.RelAttrDef) return AnnotationTargetType.RelAttrDef;
            
            throw new System.ArgumentException("Wrong enum value.", "input");
        }
        
        /// <summary>
        /// Converts each target type in order. The first unmatched value throws and no partial
        /// array is returned. A null list gives a zero-length array.
        /// </summary>
        public static Interface.AnnotationTargetType[] ToInterface_Array_AnnotationTargetType(List<AnnotationTargetType> input)
        {
            if (input == null) return new Interface.AnnotationTargetType[0];
            List<Interface.AnnotationTargetType> output = new List<Interface.AnnotationTargetType>();
            for (int i = 0; i < input.Count; i++)
            {
                output.Add(ToInterface_AnnotationTargetType(input[i]));
            }
            return output.ToArray();
        }
        
        /// <summary>
        /// Interface enum array to wire List of the same length and order; null becomes an empty
        /// List.
        /// </summary>
        public static List<AnnotationTargetType> ToWS_Array_AnnotationTargetType(Interface.AnnotationTargetType[] input)
        {
            if (input == null) return new List<AnnotationTargetType>();
            List<AnnotationTargetType> output = new List<AnnotationTargetType>();
            for (int i = 0; i < input.Length; i++)
            {
                output.Add(ToWS_AnnotationTargetType(input[i]));
            }
            return output;
        }
        
        /// <summary>
        /// Maps an attribute definition. StorageType and AttrTypeValueType go through their enum
        /// converters, so an unlisted value in either throws ArgumentException. The other ten
        /// fields are strings copied by reference; Uom and RangeSpec text is not parsed.
        /// </summary>
        public static Interface.AttrDefInfo ToInterface_AttrDefInfo(AttrDefInfo input)
        {
            return new Interface.AttrDefInfo()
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
        /// Reverse of ToInterface_AttrDefInfo, with the same two enum fields able to throw.
        /// </summary>
        public static AttrDefInfo ToWS_AttrDefInfo(Interface.AttrDefInfo input)
        {
            return new AttrDefInfo()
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
        /// Wire list of attribute definitions to an array; null gives an empty array and elements
        /// must be non-null.
        /// </summary>
        public static Interface.AttrDefInfo[] ToInterface_Array_AttrDefInfo(List<AttrDefInfo> input)
        {
            if (input == null) return new Interface.AttrDefInfo[0];
            List<Interface.AttrDefInfo> output = new List<Interface.AttrDefInfo>();
            for (int i = 0; i < input.Count; i++)
            {
                output.Add(ToInterface_AttrDefInfo(input[i]));
            }
            return output.ToArray();
        }
        
        /// <summary>
        /// Interface array of attribute definitions to a wire List; null gives an empty List.
        /// </summary>
        public static List<AttrDefInfo> ToWS_Array_AttrDefInfo(Interface.AttrDefInfo[] input)
        {
            if (input == null) return new List<AttrDefInfo>();
            List<AttrDefInfo> output = new List<AttrDefInfo>();
            for (int i = 0; i < input.Length; i++)
            {
                output.Add(ToWS_AttrDefInfo(input[i]));
            }
            return output;
        }
        
        /// <summary>
        /// Covers eight members, None among them, so None converts like any other value instead of
        /// being treated as missing.
        /// </summary>
        public static Interface.AttrQueryType ToInterface_AttrQueryType(AttrQueryType input)
        {
            if (input == AttrQueryType.None) return Interface.AttrQueryType.None;
            if (input == AttrQueryType.Equal) return Interface.AttrQueryType.Equal;
            if (input == AttrQueryType.Like) return Interface.AttrQueryType.Like;
            if (input == AttrQueryType.Between) return Interface.AttrQueryType.Between;
            if (input == AttrQueryType.Less) return Interface.AttrQueryType.Less;
            if (input == AttrQueryType.LessEqual) return Interface.AttrQueryType.LessEqual;
            if (input == AttrQueryType.Greater) return Interface.AttrQueryType.Greater;
            if (input == AttrQueryType.GreaterEqual) return Interface.AttrQueryType.GreaterEqual;
            
            // Any AttrQueryType value outside the eight named members ends here.
            throw new System.ArgumentException("Wrong enum value.", "input");
        }
        
        /// <summary>
        /// Interface-to-wire mapping of the same eight query types, throwing for anything else.
        /// </summary>
        public static AttrQueryType ToWS_AttrQueryType(Interface.AttrQueryType input)
        {
            if (input == Interface.AttrQueryType.None) return AttrQueryType.None;
            if (input == Interface.AttrQueryType.Equal) return AttrQueryType.Equal;
            if (input == Interface.AttrQueryType.Like) return AttrQueryType.Like;
            if (input == Interface.AttrQueryType.Between) return AttrQueryType.Between;
            if (input == Interface.AttrQueryType.Less) return AttrQueryType.Less;
            if (input == Interface.AttrQueryType.LessEqual) return AttrQueryType.LessEqual;
            if (input == Interface.AttrQueryType.Greater) return AttrQueryType.Greater;
            if (input == Interface.AttrQueryType.GreaterEqual) return AttrQueryType.GreaterEqual;
            
            throw new System.ArgumentException("Wrong enum value.", "input");
        }
        
        /// <summary>
        /// Only Standard, Bulk and Table are recognised; a fourth value added to the wire enum
        /// would throw here until it is listed.
        /// </summary>
        public static Interface.AttrStorageType ToInterface_AttrStorageType(AttrStorageType input)
        {
            if (input == AttrStorageType.Standard) return Interface.AttrStorageType.Standard;
            if (input == AttrStorageType.Bulk) return Interface.AttrStorageType.Bulk;
            if (input == AttrStorageType.Table) return Interface.AttrStorageType.Table;
            
            throw new System.ArgumentException("Wrong enum value.", "input");
        }
        
        /// <summary>
        /// Interface-to-wire mapping of the three storage types.
        /// </summary>
        public static AttrStorageType ToWS_AttrStorageType(Interface.AttrStorageType input)
        {
            if (input == Interface.AttrStorageType.Standard) return AttrStorageType.Standard;
            if (input == Interface.AttrStorageType.Bulk) return AttrStorageType.Bulk;
            if (input == Interface.AttrStorageType.Table) return AttrStorageType.Table;
            
            throw new System.ArgumentException("Wrong enum value.", "input");
        }
        
        /// <summary>
        /// Maps an attribute type. ValueType goes through ToInterface_AttrValueType. Uom and
        /// RangeSpec stay plain strings, passed through without interpretation.
        /// </summary>
        public static Interface.AttrTypeInfo ToInterface_AttrTypeInfo(AttrTypeInfo input)
        {
            return new Interface.AttrTypeInfo()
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
        /// Reverse of ToInterface_AttrTypeInfo; the ValueType enum can throw, the seven string
        /// fields cannot.
        /// </summary>
        public static AttrTypeInfo ToWS_AttrTypeInfo(Interface.AttrTypeInfo input)
        {
            return new AttrTypeInfo()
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
        /// Wire list of attribute types to an array; null gives an empty array.
        /// </summary>
        public static Interface.AttrTypeInfo[] ToInterface_Array_AttrTypeInfo(List<AttrTypeInfo> input)
        {
            if (input == null) return new Interface.AttrTypeInfo[0];
            List<Interface.AttrTypeInfo> output = new List<Interface.AttrTypeInfo>();
            for (int i = 0; i < input.Count; i++)
            {
                output.Add(ToInterface_AttrTypeInfo(input[i]));
            }
            return output.ToArray();
        }
        
        /// <summary>
        /// Interface array of attribute types to a wire List; null gives an empty List.
        /// </summary>
        public static List<AttrTypeInfo> ToWS_Array_AttrTypeInfo(Interface.AttrTypeInfo[] input)
        {
            if (input == null) return new List<AttrTypeInfo>();
            List<AttrTypeInfo> output = new List<AttrTypeInfo>();
            for (int i = 0; i < input.Length; i++)
            {
                output.Add(ToWS_AttrTypeInfo(input[i]));
            }
            return output;
        }
        
        /// <summary>
        /// Value stays a string whatever AttrValueType says. No parsing or formatting happens here,
        /// so an Integer or DateTime value crosses unchanged in its text form. IsValueAssigned is
        /// copied as is, so an unassigned value keeps whatever text Value holds.
        /// </summary>
        public static Interface.AttrValueInfo ToInterface_AttrValueInfo(AttrValueInfo input)
        {
            return new Interface.AttrValueInfo()
            {
                AttrDefId = ToInterface_String(input.AttrDefId),
                AttrTypeId = ToInterface_String(input.AttrTypeId),
                AttrValueType = ToInterface_AttrValueType(input.AttrValueType),
                IsValueAssigned = ToInterface_Boolean(input.IsValueAssigned),
                Value = ToInterface_String(input.Value)
            };
        }
        
        /// <summary>
        /// Reverse of ToInterface_AttrValueInfo; Value is handed back as the same string reference.
        /// </summary>
        public static AttrValueInfo ToWS_AttrValueInfo(Interface.AttrValueInfo input)
        {
            return new AttrValueInfo()
            {
                AttrDefId = ToWS_String(input.AttrDefId),
                AttrTypeId = ToWS_String(input.AttrTypeId),
                AttrValueType = ToWS_AttrValueType(input.AttrValueType),
                IsValueAssigned = ToWS_Boolean(input.IsValueAssigned),
                Value = ToWS_String(input.Value)
            };
        }
        
        /// <summary>
        /// Converts a wire list of attribute values to an array. It is called by ObjectDetail and
        /// table-row conversion, where a null list becomes an empty AttrValues array.
        /// </summary>
        public static Interface.AttrValueInfo[] ToInterface_Array_AttrValueInfo(List<AttrValueInfo> input)
        {
            if (input == null) return new Interface.AttrValueInfo[0];
            List<Interface.AttrValueInfo> output = new List<Interface.AttrValueInfo>();
            for (int i = 0; i < input.Count; i++)
            {
                output.Add(ToInterface_AttrValueInfo(input[i]));
            }
            return output.ToArray();
        }
        
        /// <summary>
        /// Interface array of attribute values to a wire List; null becomes an empty List, so a
        /// wire ObjectDetail or row built from it always has a list.
        /// </summary>
        public static List<AttrValueInfo> ToWS_Array_AttrValueInfo(Interface.AttrValueInfo[] input)
        {
            if (input == null) return new List<AttrValueInfo>();
            List<AttrValueInfo> output = new List<AttrValueInfo>();
            for (int i = 0; i < input.Length; i++)
            {
                output.Add(ToWS_AttrValueInfo(input[i]));
            }
            return output;
        }
        
        /// <summary>
        /// Six value types are recognised: String, Enum, Bool, Integer, Real and DateTime. Matching
        /// is by name, so the Interface enum may order them differently.
        /// </summary>
        public static Interface.AttrValueType ToInterface_AttrValueType(AttrValueType input)
        {
            if (input == AttrValueType.String) return Interface.AttrValueType.String;
            if (input == AttrValueType.Enum) return Interface.AttrValueType.Enum;
            if (input == AttrValueType.Bool) return Interface.AttrValueType.Bool;
            if (input == AttrValueType.Integer) return Interface.AttrValueType.Integer;
            if (input == AttrValueType.Real) return Interface.AttrValueType.Real;
            if (input == AttrValueType.DateTime) return Interface.AttrValueType.DateTime;
            
            // An AttrValueType outside the six named members ends here, which also aborts any
            // record conversion that contains it.
            throw new System.ArgumentException("Wrong enum value.", "input");
        }
        
        /// <summary>
        /// Interface-to-wire mapping of the six value types.
        /// </summary>
        public static AttrValueType ToWS_AttrValueType(Interface.AttrValueType input)
        {
            if (input == Interface.AttrValueType.String) return AttrValueType.String;
            if (input == Interface.AttrValueType.Enum) return AttrValueType.Enum;
            if (input == Interface.AttrValueType.Bool) return AttrValueType.Bool;
            if (input == Interface.AttrValueType.Integer) return AttrValueType.Integer;
            if (input == Interface.AttrValueType.Real) return AttrValueType.Real;
            if (input == Interface.AttrValueType.DateTime) return AttrValueType.DateTime;
            
            throw new System.ArgumentException("Wrong enum value.", "input");
        }
        
        /// <summary>
        /// Copies an authorization assignment. PartyType is mapped through the enum converter.
        /// Authorization is an int passed through untouched, so no decoding of its value happens
        /// here.
        /// </summary>
        public static Interface.AuthAssignmentInfo ToInterface_AuthAssignmentInfo(AuthAssignmentInfo input)
        {
            return new Interface.AuthAssignmentInfo()
            {
                PartyId = ToInterface_String(input.PartyId),
                PartyName = ToInterface_String(input.PartyName),
                PartyType = ToInterface_PartyType(input.PartyType),
                Authorization = ToInterface_Int32(input.Authorization)
            };
        }
        
        /// <summary>
        /// Reverse of ToInterface_AuthAssignmentInfo; an unlisted PartyType throws
        /// ArgumentException.
        /// </summary>
        public static AuthAssignmentInfo ToWS_AuthAssignmentInfo(Interface.AuthAssignmentInfo input)
        {
            return new AuthAssignmentInfo()
            {
                PartyId = ToWS_String(input.PartyId),
                PartyName = ToWS_String(input.PartyName),
                PartyType = ToWS_PartyType(input.PartyType),
                Authorization = ToWS_Int32(input.Authorization)
            };
        }
        
        /// <summary>
        /// Wire list of authorization assignments to an array; null gives an empty array.
        /// </summary>
        public static Interface.AuthAssignmentInfo[] ToInterface_Array_AuthAssignmentInfo(List<AuthAssignmentInfo> input)
        {
            if (input == null) return new Interface.AuthAssignmentInfo[0];
            List<Interface.AuthAssignmentInfo> output = new List<Interface.AuthAssignmentInfo>();
            for (int i = 0; i < input.Count; i++)
            {
                output.Add(ToInterface_AuthAssignmentInfo(input[i]));
            }
            return output.ToArray();
        }
        
        /// <summary>
        /// Interface array of authorization assignments to a wire List; null gives an empty List.
        /// </summary>
        public static List<AuthAssignmentInfo> ToWS_Array_AuthAssignmentInfo(Interface.AuthAssignmentInfo[] input)
        {
            if (input == null) return new List<AuthAssignmentInfo>();
            List<AuthAssignmentInfo> output = new List<AuthAssignmentInfo>();
            for (int i = 0; i < input.Length; i++)
            {
                output.Add(ToWS_AuthAssignmentInfo(input[i]));
            }
            return output;
        }
        
        /// <summary>
        /// Copies an authorization level's Name and its integer Authorization unchanged.
        /// </summary>
        public static Interface.AuthLevelInfo ToInterface_AuthLevelInfo(AuthLevelInfo input)
        {
            return new Interface.AuthLevelInfo()
            {
                Name = ToInterface_String(input.Name),
                Authorization = ToInterface_Int32(input.Authorization)
            };
        }
        
        /// <summary>
        /// Reverse of ToInterface_AuthLevelInfo.
        /// </summary>
        public static AuthLevelInfo ToWS_AuthLevelInfo(Interface.AuthLevelInfo input)
        {
            return new AuthLevelInfo()
            {
                Name = ToWS_String(input.Name),
                Authorization = ToWS_Int32(input.Authorization)
            };
        }
        
        /// <summary>
        /// Wire list of authorization levels to an array; null gives an empty array.
        /// </summary>
        public static Interface.AuthLevelInfo[] ToInterface_Array_AuthLevelInfo(List<AuthLevelInfo> input)
        {
            if (input == null) return new Interface.AuthLevelInfo[0];
            List<Interface.AuthLevelInfo> output = new List<Interface.AuthLevelInfo>();
            for (int i = 0; i < input.Count; i++)
            {
                output.Add(ToInterface_AuthLevelInfo(input[i]));
            }
            return output.ToArray();
        }
        
        /// <summary>
        /// Interface array of authorization levels to a wire List; null gives an empty List.
        /// </summary>
        public static List<AuthLevelInfo> ToWS_Array_AuthLevelInfo(Interface.AuthLevelInfo[] input)
        {
            if (input == null) return new List<AuthLevelInfo>();
            List<AuthLevelInfo> output = new List<AuthLevelInfo>();
            for (int i = 0; i < input.Length; i++)
            {
                output.Add(ToWS_AuthLevelInfo(input[i]));
            }
            return output;
        }
        
        /// <summary>
        /// Maps six item kinds by name: Object, Folder, Package, Party, Policy and Profile. This is
        /// a standalone enum converter that none of the record converters in this class call.
        /// </summary>
        public static Interface.AuthorizedItemType ToInterface_AuthorizedItemType(AuthorizedItemType input)
        {
            if (input == AuthorizedItemType.Object) return Interface.AuthorizedItemType.Object;
            if (input == AuthorizedItemType.Folder) return Interface.AuthorizedItemType.Folder;
            if (input == AuthorizedItemType.Package) return Interface.AuthorizedItemType.Package;
            if (input == AuthorizedItemType.Party) return Interface.AuthorizedItemType.Party;
            if (input == AuthorizedItemType.Policy) return Interface.AuthorizedItemType.Policy;
            if (input == AuthorizedItemType.Profile) return Interface.AuthorizedItemType.Profile;
            
            // Any other AuthorizedItemType value ends here.
            throw new System.ArgumentException("Wrong enum value.", "input");
        }
        
        /// <summary>
        /// Interface-to-wire mapping of the six item kinds.
        /// </summary>
        public static AuthorizedItemType ToWS_AuthorizedItemType(Interface.AuthorizedItemType input)
        {
            if (input == Interface.AuthorizedItemType.Object) return AuthorizedItemType.Object;
            if (input == Interface.AuthorizedItemType.Folder) return AuthorizedItemType.Folder;
            if (input == Interface.AuthorizedItemType.Package) return AuthorizedItemType.Package;
            if (input == Interface.AuthorizedItemType.Party) return AuthorizedItemType.Party;
            if (input == Interface.AuthorizedItemType.Policy) return AuthorizedItemType.Policy;
            if (input == Interface.AuthorizedItemType.Profile) return AuthorizedItemType.Profile;
            
            throw new System.ArgumentException("Wrong enum value.", "input");
        }
        
        /// <summary>
        /// bool and System.Boolean are the same type, so the argument comes back unchanged. Routing
        /// every boolean field through this call keeps the record converters uniform: a change here
        /// would reach each boolean field at once.
        /// </summary>
        public static System.Boolean ToInterface_Boolean(bool input)
        {
            return input;
        }
        
        /// <summary>
        /// Identity mapping for booleans in the wire direction.
        /// </summary>
        public static bool ToWS_Boolean(System.Boolean input)
        {
            return input;
        }
        
        /// <summary>
        /// Identity mapping; byte and System.Byte are the same type.
        /// </summary>
        public static System.Byte ToInterface_Byte(byte input)
        {
            return input;
        }
        
        /// <summary>
        /// Identity mapping for bytes in the wire direction.
        /// </summary>
        public static byte ToWS_Byte(System.Byte input)
        {
            return input;
        }
        
        /// <summary>
        /// The wire side carries binary data as Base64 text and the Interface side as a byte array.
        /// For example, "AQID" decodes to the bytes 1, 2, 3.
        /// </summary>
        public static byte[] ToInterface_Binary(string input)
        {
            // Null and "" both yield a zero-length array, so the result is never null.
            if (string.IsNullOrEmpty(input)) return new byte[0];
            // System.Convert is spelled out because the bare name Convert means this class. Text
            // that is not valid Base64 makes FromBase64String throw FormatException.
            return System.Convert.FromBase64String(input);
        }
        
        /// <summary>
        /// Encodes a byte array as Base64 text for the wire; for example, bytes 1, 2, 3 become
        /// "AQID".
        /// </summary>
        public static string ToWS_Binary(byte[] input)
        {
            // A null array becomes "", as does a zero-length one. Since ToInterface_Binary maps ""
            // back to an empty array, a null byte array does not survive a round trip; it returns
            // as an empty array.
            if (input == null) return "";
            return System.Convert.ToBase64String(input);
        }
        
        /// <summary>
        /// Maps five cardinalities by name: Aggregation, C1, C0_1, C0_n and C1_n. It is used for
        /// both ends of a relationship type.
        /// </summary>
        public static Interface.Cardinality ToInterface_Cardinality(Cardinality input)
        {
            if (input == Cardinality.Aggregation) return Interface.Cardinality.Aggregation;
            if (input == Cardinality.C1) return Interface.Cardinality.C1;
            if (input == Cardinality.C0_1) return Interface.Cardinality.C0_1;
            if (input == Cardinality.C0_n) return Interface.Cardinality.C0_n;
            if (input == Cardinality.C1_n) return Interface.Cardinality.C1_n;
            
            // Any other Cardinality value ends here, which aborts the enclosing RelTypeInfo
            // conversion.
            throw new System.ArgumentException("Wrong enum value.", "input");
        }
        
        /// <summary>
        /// Interface-to-wire mapping of the five cardinalities.
        /// </summary>
        public static Cardinality ToWS_Cardinality(Interface.Cardinality input)
        {
            if (input == Interface.Cardinality.Aggregation) return Cardinality.Aggregation;
            if (input == Interface.Cardinality.C1) return Cardinality.C1;
            if (input == Interface.Cardinality.C0_1) return Cardinality.C0_1;
            if (input == Interface.Cardinality.C0_n) return Cardinality.C0_n;
            if (input == Interface.Cardinality.C1_n) return Cardinality.C1_n;
            
            throw new System.ArgumentException("Wrong enum value.", "input");
        }
        
        /// <summary>
        /// Version and Size are longs passed through unchanged. CreatedOn and ChangedOn are strings
        /// here, so, unlike DateTime fields elsewhere in this class, they get no UTC conversion.
        /// </summary>
        public static Interface.ContentVersionInfo ToInterface_ContentVersionInfo(ContentVersionInfo input)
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
        /// Reverse of ToInterface_ContentVersionInfo. It has no null check, so FileContentUsageInfo
        /// conversion needs a non-null Version.
        /// </summary>
        public static ContentVersionInfo ToWS_ContentVersionInfo(Interface.ContentVersionInfo input)
        {
            return new ContentVersionInfo()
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
        /// Wire list of content versions to an array; null gives an empty array.
        /// </summary>
        public static Interface.ContentVersionInfo[] ToInterface_Array_ContentVersionInfo(List<ContentVersionInfo> input)
        {
            if (input == null) return new Interface.ContentVersionInfo[0];
            List<Interface.ContentVersionInfo> output = new List<Interface.ContentVersionInfo>();
            for (int i = 0; i < input.Count; i++)
            {
                output.Add(ToInterface_ContentVersionInfo(input[i]));
            }
            return output.ToArray();
        }
        
        /// <summary>
        /// Interface array of content versions to a wire List; null gives an empty List.
        /// </summary>
        public static List<ContentVersionInfo> ToWS_Array_ContentVersionInfo(Interface.ContentVersionInfo[] input)
        {
            if (input == null) return new List<ContentVersionInfo>();
            List<ContentVersionInfo> output = new List<ContentVersionInfo>();
            for (int i = 0; i < input.Length; i++)
            {
                output.Add(ToWS_ContentVersionInfo(input[i]));
            }
            return output;
        }
        
        /// <summary>
        /// Normalises to UTC with DateTime.ToUniversalTime. A Utc value is returned unchanged, and
        /// a Local value is shifted by the machine's offset. An Unspecified value is treated as
        /// local, so a value meant as UTC but marked Unspecified is shifted too. Example: 14:00
        /// Local on a machine at UTC+2 becomes 12:00 Utc.
        /// </summary>
        public static System.DateTime ToInterface_DateTime(System.DateTime input)
        {
            return input.ToUniversalTime();
        }
        
        /// <summary>
        /// Passes the value through untouched, so the two directions are not symmetric. A value
        /// that went wire to Interface comes back in UTC, while a local time from the Interface
        /// side reaches the wire still local.
        /// </summary>
        public static System.DateTime ToWS_DateTime(System.DateTime input)
        {
            return input;
        }
        
        /// <summary>
        /// The wire carries a dictionary as a list of key/value pair objects, and the Interface
        /// side as a Dictionary&lt;string,string&gt;. List order is not kept as part of the
        /// result's meaning.
        /// </summary>
        public static System.Collections.Generic.Dictionary<string,string> ToInterface_Dictionary_String_String(List<KeyValuePair_String_String> input)
        {
            // The output is created before the null check, so a null list returns this empty
            // dictionary rather than null.
            System.Collections.Generic.Dictionary<string,string> output = new System.Collections.Generic.Dictionary<string,string>();
            if (input == null) return output;
            
            foreach(KeyValuePair_String_String pair in input)
            {
                // Dictionary.Add throws ArgumentException on a repeated key. For example, pairs
                // ("a","1") and ("a","2") fail at the second pair. A null key throws
                // ArgumentNullException, and null values are accepted.
                output.Add(ToInterface_String(pair.Key), ToInterface_String(pair.Value));
            }
            
            return output;
        }
        
        /// <summary>
        /// Flattens a Dictionary into wire pair objects, one per entry, in the dictionary's
        /// enumeration order; null input gives an empty List.
        /// </summary>
        public static List<KeyValuePair_String_String> ToWS_Dictionary_String_String(System.Collections.Generic.Dictionary<string,string> input)
        {
            List<KeyValuePair_String_String> output = new List<KeyValuePair_String_String>();
            if (input == null) return output;
            
            foreach(System.Collections.Generic.KeyValuePair<string,string> pair in input)
            {
                // A new pair object is made per entry and filled through its properties, so no
                // wire pair is reused across entries.
                KeyValuePair_String_String newPair = new KeyValuePair_String_String();
                newPair.Key = ToWS_String(pair.Key);
                newPair.Value = ToWS_String(pair.Value);
                output.Add(newPair);
            }
            
            return output;
        }
        
        /// <summary>
        /// Only From and To are recognised.
        /// </summary>
        public static Interface.Direction ToInterface_Direction(Direction input)
        {
            if (input == Direction.From) return Interface.Direction.From;
            if (input == Direction.To) return Interface.Direction.To;
            
            // Any other Direction value ends here.
            throw new System.ArgumentException("Wrong enum value.", "input");
        }
        
        /// <summary>
        /// Interface-to-wire mapping of From and To.
        /// </summary>
        public static Direction ToWS_Direction(Interface.Direction input)
        {
            if (input == Interface.Direction.From) return Direction.From;
            if (input == Interface.Direction.To) return Direction.To;
            
            throw new System.ArgumentException("Wrong enum value.", "input");
        }
        
        /// <summary>
        /// Uses the same six member names as AnnotationTargetType but is a separate enum pair with
        /// its own converter. Adding a member to one does not affect the other.
        /// </summary>
        public static Interface.DocumentableItemType ToInterface_DocumentableItemType(DocumentableItemType input)
        {
            if (input == DocumentableItemType.Package) return Interface.DocumentableItemType.Package;
            if (input == DocumentableItemType.AttrType) return Interface.DocumentableItemType.AttrType;
            if (input == DocumentableItemType.ObjType) return Interface.DocumentableItemType.ObjType;
            if (input == DocumentableItemType.RelType) return Interface.DocumentableItemType.RelType;
            if (input == DocumentableItemType.ObjAttrDef) return Interface.DocumentableItemType.ObjAttrDef;
            if (input == DocumentableItemType.RelAttrDef) return Interface.DocumentableItemType.RelAttrDef;
            
            // Any other DocumentableItemType value ends here.
            throw new System.ArgumentException("Wrong enum value.", "input");
        }
        
        /// <summary>
        /// Interface-to-wire mapping of the six documentable item types.
        /// </summary>
        public static DocumentableItemType ToWS_DocumentableItemType(Interface.DocumentableItemType input)
        {
            if (input == Interface.DocumentableItemType.Package) return DocumentableItemType.Package;
            if (input == Interface.DocumentableItemType.AttrType) return DocumentableItemType.AttrType;
            if (input == Interface.DocumentableItemType.ObjType) return DocumentableItemType.ObjType;
            if (input == Interface.DocumentableItemType.RelType) return DocumentableItemType.RelType;
            if (input == Interface.DocumentableItemType.ObjAttrDef) return DocumentableItemType.ObjAttrDef;
            if (input == Interface.DocumentableItemType.RelAttrDef) return DocumentableItemType.RelAttrDef;
            
            throw new System.ArgumentException("Wrong enum value.", "input");
        }
        
        /// <summary>
        /// Copies the five string fields of a documentation entry, FolderId and FolderName among
        /// them, by reference.
        /// </summary>
        public static Interface.DocumentationInfo ToInterface_DocumentationInfo(DocumentationInfo input)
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
        /// Reverse of ToInterface_DocumentationInfo.
        /// </summary>
        public static DocumentationInfo ToWS_DocumentationInfo(Interface.DocumentationInfo input)
        {
            return new DocumentationInfo()
            {
                Id = ToWS_String(input.Id),
                Name = ToWS_String(input.Name),
                Description = ToWS_String(input.Description),
                FolderId = ToWS_String(input.FolderId),
                FolderName = ToWS_String(input.FolderName)
            };
        }
        
        /// <summary>
        /// Wire list of documentation entries to an array; null gives an empty array.
        /// </summary>
        public static Interface.DocumentationInfo[] ToInterface_Array_DocumentationInfo(List<DocumentationInfo> input)
        {
            if (input == null) return new Interface.DocumentationInfo[0];
            List<Interface.DocumentationInfo> output = new List<Interface.DocumentationInfo>();
            for (int i = 0; i < input.Count; i++)
            {
                output.Add(ToInterface_DocumentationInfo(input[i]));
            }
            return output.ToArray();
        }
        
        /// <summary>
        /// Interface array of documentation entries to a wire List; null gives an empty List.
        /// </summary>
        public static List<DocumentationInfo> ToWS_Array_DocumentationInfo(Interface.DocumentationInfo[] input)
        {
            if (input == null) return new List<DocumentationInfo>();
            List<DocumentationInfo> output = new List<DocumentationInfo>();
            for (int i = 0; i < input.Length; i++)
            {
                output.Add(ToWS_DocumentationInfo(input[i]));
            }
            return output;
        }
        
        /// <summary>
        /// Maps the two formats, Html and XslFo; the enum name is used as spelled.
        /// </summary>
        public static Interface.DocumentionFormat ToInterface_DocumentionFormat(DocumentionFormat input)
        {
            if (input == DocumentionFormat.Html) return Interface.DocumentionFormat.Html;
            if (input == DocumentionFormat.XslFo) return Interface.DocumentionFormat.XslFo;
            
            // Any other format value ends here.
            throw new System.ArgumentException("Wrong enum value.", "input");
        }
        
        /// <summary>
        /// Interface-to-wire mapping of Html and XslFo.
        /// </summary>
        public static DocumentionFormat ToWS_DocumentionFormat(Interface.DocumentionFormat input)
        {
            if (input == Interface.DocumentionFormat.Html) return DocumentionFormat.Html;
            if (input == Interface.DocumentionFormat.XslFo) return DocumentionFormat.XslFo;
            
            throw new System.ArgumentException("Wrong enum value.", "input");
        }
        
        /// <summary>
        /// Unlike most record converters, this one maps null to null. Each Filter flag is copied
        /// beside the value it pairs with, and values are copied even when their flag is false.
        /// OlderThan and NewerThan are converted to UTC in this direction only.
        /// </summary>
        public static Interface.FileContentFilterInfo ToInterface_FileContentFilterInfo(FileContentFilterInfo input)
        {
            // Keeps an absent filter absent; without this check the property reads below would
            // throw on null.
            if (input == null) return null;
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
        
        /// <summary>
        /// Null in, null out. OlderThan and NewerThan are passed through with their Kind unchanged,
        /// so a local time reaches the wire as local. FilterUnreferenced has no companion value
        /// field, and FilterUuidUuidStartsWith is used as named.
        /// </summary>
        public static FileContentFilterInfo ToWS_FileContentFilterInfo(Interface.FileContentFilterInfo input)
        {
            // Same null short-cut as the other direction.
            if (input == null) return null;
            return new FileContentFilterInfo()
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
        /// Maps null to null. Size is a long, and the four audit fields are strings copied without
        /// date handling.
        /// </summary>
        public static Interface.FileContentInfo ToInterface_FileContentInfo(FileContentInfo input)
        {
            // The null short-cut here is what lets the array and list converters below keep null
            // elements instead of failing on them.
            if (input == null) return null;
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
        
        /// <summary>
        /// Reverse of ToInterface_FileContentInfo, also returning null for null.
        /// </summary>
        public static FileContentInfo ToWS_FileContentInfo(Interface.FileContentInfo input)
        {
            if (input == null) return null;
            return new FileContentInfo()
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
        /// Because the element converter returns null for null, a null element becomes a null slot
        /// in the array instead of throwing. This sets it apart from most other array converters
        /// here.
        /// </summary>
        public static Interface.FileContentInfo[] ToInterface_Array_FileContentInfo(List<FileContentInfo> input)
        {
            if (input == null) return new Interface.FileContentInfo[0];
            List<Interface.FileContentInfo> output = new List<Interface.FileContentInfo>();
            for (int i = 0; i < input.Count; i++)
            {
                output.Add(ToInterface_FileContentInfo(input[i]));
            }
            return output.ToArray();
        }
        
        /// <summary>
        /// Interface array of file contents to a wire List. Null elements stay null and a null
        /// array gives an empty List.
        /// </summary>
        public static List<FileContentInfo> ToWS_Array_FileContentInfo(Interface.FileContentInfo[] input)
        {
            if (input == null) return new List<FileContentInfo>();
            List<FileContentInfo> output = new List<FileContentInfo>();
            for (int i = 0; i < input.Length; i++)
            {
                output.Add(ToWS_FileContentInfo(input[i]));
            }
            return output;
        }
        
        /// <summary>
        /// Only the outer object is null-checked. File and Version go through the ObjectInfoEx and
        /// ContentVersionInfo converters, which read their arguments directly, so both must be set
        /// on a non-null input.
        /// </summary>
        public static Interface.FileContentUsageInfo ToInterface_FileContentUsageInfo(FileContentUsageInfo input)
        {
            if (input == null) return null;
            return new Interface.FileContentUsageInfo()
            {
                File = ToInterface_ObjectInfoEx(input.File),
                Version = ToInterface_ContentVersionInfo(input.Version)
            };
        }
        
        /// <summary>
        /// Reverse of ToInterface_FileContentUsageInfo, with the same rule that File and Version
        /// must be non-null.
        /// </summary>
        public static FileContentUsageInfo ToWS_FileContentUsageInfo(Interface.FileContentUsageInfo input)
        {
            if (input == null) return null;
            return new FileContentUsageInfo()
            {
                File = ToWS_ObjectInfoEx(input.File),
                Version = ToWS_ContentVersionInfo(input.Version)
            };
        }
        
        /// <summary>
        /// Wire list of usages to an array; null elements become null slots, since the element
        /// converter allows null.
        /// </summary>
        public static Interface.FileContentUsageInfo[] ToInterface_Array_FileContentUsageInfo(List<FileContentUsageInfo> input)
        {
            if (input == null) return new Interface.FileContentUsageInfo[0];
            List<Interface.FileContentUsageInfo> output = new List<Interface.FileContentUsageInfo>();
            for (int i = 0; i < input.Count; i++)
            {
                output.Add(ToInterface_FileContentUsageInfo(input[i]));
            }
            return output.ToArray();
        }
        
        /// <summary>
        /// Interface array of usages to a wire List; null array gives an empty List.
        /// </summary>
        public static List<FileContentUsageInfo> ToWS_Array_FileContentUsageInfo(Interface.FileContentUsageInfo[] input)
        {
            if (input == null) return new List<FileContentUsageInfo>();
            List<FileContentUsageInfo> output = new List<FileContentUsageInfo>();
            for (int i = 0; i < input.Length; i++)
            {
                output.Add(ToWS_FileContentUsageInfo(input[i]));
            }
            return output;
        }
        
        /// <summary>
        /// Copies seven folder fields. The Created and Changed timestamps are strings passed
        /// through without parsing.
        /// </summary>
        public static Interface.FolderInfoEx ToInterface_FolderInfoEx(FolderInfoEx input)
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
        /// Reverse of ToInterface_FolderInfoEx.
        /// </summary>
        public static FolderInfoEx ToWS_FolderInfoEx(Interface.FolderInfoEx input)
        {
            return new FolderInfoEx()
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
        /// Wire list of folders to an array; null gives an empty array.
        /// </summary>
        public static Interface.FolderInfoEx[] ToInterface_Array_FolderInfoEx(List<FolderInfoEx> input)
        {
            if (input == null) return new Interface.FolderInfoEx[0];
            List<Interface.FolderInfoEx> output = new List<Interface.FolderInfoEx>();
            for (int i = 0; i < input.Count; i++)
            {
                output.Add(ToInterface_FolderInfoEx(input[i]));
            }
            return output.ToArray();
        }
        
        /// <summary>
        /// Interface array of folders to a wire List; null gives an empty List.
        /// </summary>
        public static List<FolderInfoEx> ToWS_Array_FolderInfoEx(Interface.FolderInfoEx[] input)
        {
            if (input == null) return new List<FolderInfoEx>();
            List<FolderInfoEx> output = new List<FolderInfoEx>();
            for (int i = 0; i < input.Length; i++)
            {
                output.Add(ToWS_FolderInfoEx(input[i]));
            }
            return output;
        }
        
        /// <summary>
        /// Identity mapping; int and System.Int32 are the same type, so no range check or overflow
        /// can occur.
        /// </summary>
        public static System.Int32 ToInterface_Int32(int input)
        {
            return input;
        }
        
        /// <summary>
        /// Identity mapping for ints in the wire direction.
        /// </summary>
        public static int ToWS_Int32(System.Int32 input)
        {
            return input;
        }
        
        /// <summary>
        /// Identity mapping for 64-bit integers; long and System.Int64 are the same type.
        /// </summary>
        public static System.Int64 ToInterface_Int64(long input)
        {
            return input;
        }
        
        /// <summary>
        /// Identity mapping for longs in the wire direction.
        /// </summary>
        public static long ToWS_Int64(System.Int64 input)
        {
            return input;
        }
        
        /// <summary>
        /// Copies a wire list of longs into an array in order; null gives a zero-length array.
        /// </summary>
        public static System.Int64[] ToInterface_Array_Int64(List<long> input)
        {
            if (input == null) return new System.Int64[0];
            List<System.Int64> output = new List<System.Int64>();
            for (int i = 0; i < input.Count; i++)
            {
                output.Add(ToInterface_Int64(input[i]));
            }
            return output.ToArray();
        }
        
        /// <summary>
        /// Copies an array of longs into a new wire List; null gives an empty List.
        /// </summary>
        public static List<long> ToWS_Array_Int64(System.Int64[] input)
        {
            if (input == null) return new List<long>();
            List<long> output = new List<long>();
            for (int i = 0; i < input.Length; i++)
            {
                output.Add(ToWS_Int64(input[i]));
            }
            return output;
        }
        
        /// <summary>
        /// Same element mapping as ToInterface_Array_FileContentInfo, but the result stays a
        /// List&lt;Interface.FileContentInfo&gt;. A null input gives an empty List, and null
        /// elements stay null.
        /// </summary>
        public static List<Interface.FileContentInfo> ToInterface_List_FileContentInfo(List<FileContentInfo> input)
        {
            if (input == null) return new List<Interface.FileContentInfo>();
            List<Interface.FileContentInfo> output = new List<Interface.FileContentInfo>();
            for (int i = 0; i < input.Count; i++)
            {
                output.Add(ToInterface_FileContentInfo(input[i]));
            }
            return output;
        }
        
        /// <summary>
        /// Interface list of file contents back to a wire List with the same null handling.
        /// </summary>
        public static List<FileContentInfo> ToWS_List_FileContentInfo(List<Interface.FileContentInfo> input)
        {
            if (input == null) return new List<FileContentInfo>();
            List<FileContentInfo> output = new List<FileContentInfo>();
            for (int i = 0; i < input.Count; i++)
            {
                output.Add(ToWS_FileContentInfo(input[i]));
            }
            return output;
        }
        
        /// <summary>
        /// Copies one report line: the integer Level, the IsHighlighted flag and its Text, all
        /// unchanged.
        /// </summary>
        public static Interface.ModelUpdateReportLineInfo ToInterface_ModelUpdateReportLineInfo(ModelUpdateReportLineInfo input)
        {
            return new Interface.ModelUpdateReportLineInfo()
            {
                Level = ToInterface_Int32(input.Level),
                IsHighlighted = ToInterface_Boolean(input.IsHighlighted),
                Text = ToInterface_String(input.Text)
            };
        }
        
        /// <summary>
        /// Reverse of ToInterface_ModelUpdateReportLineInfo.
        /// </summary>
        public static ModelUpdateReportLineInfo ToWS_ModelUpdateReportLineInfo(Interface.ModelUpdateReportLineInfo input)
        {
            return new ModelUpdateReportLineInfo()
            {
                Level = ToWS_Int32(input.Level),
                IsHighlighted = ToWS_Boolean(input.IsHighlighted),
                Text = ToWS_String(input.Text)
            };
        }
        
        /// <summary>
        /// Wire list of report lines to an array, keeping their order; null gives an empty array.
        /// </summary>
        public static Interface.ModelUpdateReportLineInfo[] ToInterface_Array_ModelUpdateReportLineInfo(List<ModelUpdateReportLineInfo> input)
        {
            if (input == null) return new Interface.ModelUpdateReportLineInfo[0];
            List<Interface.ModelUpdateReportLineInfo> output = new List<Interface.ModelUpdateReportLineInfo>();
            for (int i = 0; i < input.Count; i++)
            {
                output.Add(ToInterface_ModelUpdateReportLineInfo(input[i]));
            }
            return output.ToArray();
        }
        
        /// <summary>
        /// Interface array of report lines to a wire List in the same order; null gives an empty
        /// List.
        /// </summary>
        public static List<ModelUpdateReportLineInfo> ToWS_Array_ModelUpdateReportLineInfo(Interface.ModelUpdateReportLineInfo[] input)
        {
            if (input == null) return new List<ModelUpdateReportLineInfo>();
            List<ModelUpdateReportLineInfo> output = new List<ModelUpdateReportLineInfo>();
            for (int i = 0; i < input.Length; i++)
            {
                output.Add(ToWS_ModelUpdateReportLineInfo(input[i]));
            }
            return output;
        }
        
        /// <summary>
        /// Copies a number range. MinValue and MaxValue are longs taken as given; nothing here
        /// compares them.
        /// </summary>
        public static Interface.NumberRangeInfo ToInterface_NumberRangeInfo(NumberRangeInfo input)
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
        /// Reverse of ToInterface_NumberRangeInfo.
        /// </summary>
        public static NumberRangeInfo ToWS_NumberRangeInfo(Interface.NumberRangeInfo input)
        {
            return new NumberRangeInfo()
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
        /// Wire list of number ranges to an array; null gives an empty array.
        /// </summary>
        public static Interface.NumberRangeInfo[] ToInterface_Array_NumberRangeInfo(List<NumberRangeInfo> input)
        {
            if (input == null) return new Interface.NumberRangeInfo[0];
            List<Interface.NumberRangeInfo> output = new List<Interface.NumberRangeInfo>();
            for (int i = 0; i < input.Count; i++)
            {
                output.Add(ToInterface_NumberRangeInfo(input[i]));
            }
            return output.ToArray();
        }
        
        /// <summary>
        /// Interface array of number ranges to a wire List; null gives an empty List.
        /// </summary>
        public static List<NumberRangeInfo> ToWS_Array_NumberRangeInfo(Interface.NumberRangeInfo[] input)
        {
            if (input == null) return new List<NumberRangeInfo>();
            List<NumberRangeInfo> output = new List<NumberRangeInfo>();
            for (int i = 0; i < input.Length; i++)
            {
                output.Add(ToWS_NumberRangeInfo(input[i]));
            }
            return output;
        }
        
        /// <summary>
        /// Combines one object header with its attribute values. ObjInfo must be non-null. A null
        /// AttrValues list becomes an empty array, so the result's AttrValues is never null.
        /// </summary>
        public static Interface.ObjectDetail ToInterface_ObjectDetail(ObjectDetail input)
        {
            return new Interface.ObjectDetail()
            {
                ObjInfo = ToInterface_ObjectInfoEx(input.ObjInfo),
                AttrValues = ToInterface_Array_AttrValueInfo(input.AttrValues)
            };
        }
        
        /// <summary>
        /// Reverse of ToInterface_ObjectDetail. ObjInfo must be set, and a null AttrValues array
        /// becomes an empty wire List.
        /// </summary>
        public static ObjectDetail ToWS_ObjectDetail(Interface.ObjectDetail input)
        {
            return new ObjectDetail()
            {
                ObjInfo = ToWS_ObjectInfoEx(input.ObjInfo),
                AttrValues = ToWS_Array_AttrValueInfo(input.AttrValues)
            };
        }
        
        /// <summary>
        /// Copies fourteen fields, thirteen strings and the IsFile flag. Timestamps such as
        /// LockedOn stay strings. ObjectDetail, FileContentUsageInfo and RelationshipInfo all call
        /// this for their object fields, and none of them null-checks the object first.
        /// </summary>
        public static Interface.ObjectInfoEx ToInterface_ObjectInfoEx(ObjectInfoEx input)
        {
            return new Interface.ObjectInfoEx()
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
        /// Reverse of ToInterface_ObjectInfoEx, field for field.
        /// </summary>
        public static ObjectInfoEx ToWS_ObjectInfoEx(Interface.ObjectInfoEx input)
        {
            return new ObjectInfoEx()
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
        /// Wire list of objects to an array; null gives an empty array and elements must be
        /// non-null.
        /// </summary>
        public static Interface.ObjectInfoEx[] ToInterface_Array_ObjectInfoEx(List<ObjectInfoEx> input)
        {
            if (input == null) return new Interface.ObjectInfoEx[0];
            List<Interface.ObjectInfoEx> output = new List<Interface.ObjectInfoEx>();
            for (int i = 0; i < input.Count; i++)
            {
                output.Add(ToInterface_ObjectInfoEx(input[i]));
            }
            return output.ToArray();
        }
        
        /// <summary>
        /// Interface array of objects to a wire List; null gives an empty List.
        /// </summary>
        public static List<ObjectInfoEx> ToWS_Array_ObjectInfoEx(Interface.ObjectInfoEx[] input)
        {
            if (input == null) return new List<ObjectInfoEx>();
            List<ObjectInfoEx> output = new List<ObjectInfoEx>();
            for (int i = 0; i < input.Length; i++)
            {
                output.Add(ToWS_ObjectInfoEx(input[i]));
            }
            return output;
        }
        
        /// <summary>
        /// Converts a type with its supertypes and attribute definitions. ObjTypeInfo must be
        /// non-null, while a null SuperTypes or AttrDefsInfo list becomes an empty array.
        /// </summary>
        public static Interface.ObjTypeDetails ToInterface_ObjTypeDetails(ObjTypeDetails input)
        {
            return new Interface.ObjTypeDetails()
            {
                ObjTypeInfo = ToInterface_ObjTypeInfo(input.ObjTypeInfo),
                SuperTypes = ToInterface_Array_ObjTypeInfo(input.SuperTypes),
                AttrDefsInfo = ToInterface_Array_AttrDefInfo(input.AttrDefsInfo)
            };
        }
        
        /// <summary>
        /// Reverse of ToInterface_ObjTypeDetails, with null arrays becoming empty wire Lists.
        /// </summary>
        public static ObjTypeDetails ToWS_ObjTypeDetails(Interface.ObjTypeDetails input)
        {
            return new ObjTypeDetails()
            {
                ObjTypeInfo = ToWS_ObjTypeInfo(input.ObjTypeInfo),
                SuperTypes = ToWS_Array_ObjTypeInfo(input.SuperTypes),
                AttrDefsInfo = ToWS_Array_AttrDefInfo(input.AttrDefsInfo)
            };
        }
        
        /// <summary>
        /// Wire list of type details to an array; each element converts its own nested lists in
        /// turn.
        /// </summary>
        public static Interface.ObjTypeDetails[] ToInterface_Array_ObjTypeDetails(List<ObjTypeDetails> input)
        {
            if (input == null) return new Interface.ObjTypeDetails[0];
            List<Interface.ObjTypeDetails> output = new List<Interface.ObjTypeDetails>();
            for (int i = 0; i < input.Count; i++)
            {
                output.Add(ToInterface_ObjTypeDetails(input[i]));
            }
            return output.ToArray();
        }
        
        /// <summary>
        /// Interface array of type details to a wire List; null gives an empty List.
        /// </summary>
        public static List<ObjTypeDetails> ToWS_Array_ObjTypeDetails(Interface.ObjTypeDetails[] input)
        {
            if (input == null) return new List<ObjTypeDetails>();
            List<ObjTypeDetails> output = new List<ObjTypeDetails>();
            for (int i = 0; i < input.Length; i++)
            {
                output.Add(ToWS_ObjTypeDetails(input[i]));
            }
            return output;
        }
        
        /// <summary>
        /// Copies seven fields, including the IsAbstract and IsBulk flags; PackageId is a string
        /// reference, not a nested package record.
        /// </summary>
        public static Interface.ObjTypeInfo ToInterface_ObjTypeInfo(ObjTypeInfo input)
        {
            return new Interface.ObjTypeInfo()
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
        /// Reverse of ToInterface_ObjTypeInfo.
        /// </summary>
        public static ObjTypeInfo ToWS_ObjTypeInfo(Interface.ObjTypeInfo input)
        {
            return new ObjTypeInfo()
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
        /// Wire list of object types to an array. It serves the supertype list of ObjTypeDetails
        /// and both ends of a RelTypeInfo, with null giving an empty array.
        /// </summary>
        public static Interface.ObjTypeInfo[] ToInterface_Array_ObjTypeInfo(List<ObjTypeInfo> input)
        {
            if (input == null) return new Interface.ObjTypeInfo[0];
            List<Interface.ObjTypeInfo> output = new List<Interface.ObjTypeInfo>();
            for (int i = 0; i < input.Count; i++)
            {
                output.Add(ToInterface_ObjTypeInfo(input[i]));
            }
            return output.ToArray();
        }
        
        /// <summary>
        /// Interface array of object types to a wire List; null gives an empty List.
        /// </summary>
        public static List<ObjTypeInfo> ToWS_Array_ObjTypeInfo(Interface.ObjTypeInfo[] input)
        {
            if (input == null) return new List<ObjTypeInfo>();
            List<ObjTypeInfo> output = new List<ObjTypeInfo>();
            for (int i = 0; i < input.Length; i++)
            {
                output.Add(ToWS_ObjTypeInfo(input[i]));
            }
            return output;
        }
        
        /// <summary>
        /// Copies five package strings. Version is a string here, whereas ContentVersionInfo
        /// carries its Version as a long.
        /// </summary>
        public static Interface.PackageInfo ToInterface_PackageInfo(PackageInfo input)
        {
            return new Interface.PackageInfo()
            {
                Id = ToInterface_String(input.Id),
                Name = ToInterface_String(input.Name),
                DisplayName = ToInterface_String(input.DisplayName),
                Description = ToInterface_String(input.Description),
                Version = ToInterface_String(input.Version)
            };
        }
        
        /// <summary>
        /// Reverse of ToInterface_PackageInfo.
        /// </summary>
        public static PackageInfo ToWS_PackageInfo(Interface.PackageInfo input)
        {
            return new PackageInfo()
            {
                Id = ToWS_String(input.Id),
                Name = ToWS_String(input.Name),
                DisplayName = ToWS_String(input.DisplayName),
                Description = ToWS_String(input.Description),
                Version = ToWS_String(input.Version)
            };
        }
        
        /// <summary>
        /// Wire list of packages to an array; null gives an empty array.
        /// </summary>
        public static Interface.PackageInfo[] ToInterface_Array_PackageInfo(List<PackageInfo> input)
        {
            if (input == null) return new Interface.PackageInfo[0];
            List<Interface.PackageInfo> output = new List<Interface.PackageInfo>();
            for (int i = 0; i < input.Count; i++)
            {
                output.Add(ToInterface_PackageInfo(input[i]));
            }
            return output.ToArray();
        }
        
        /// <summary>
        /// Interface array of packages to a wire List; null gives an empty List.
        /// </summary>
        public static List<PackageInfo> ToWS_Array_PackageInfo(Interface.PackageInfo[] input)
        {
            if (input == null) return new List<PackageInfo>();
            List<PackageInfo> output = new List<PackageInfo>();
            for (int i = 0; i < input.Length; i++)
            {
                output.Add(ToWS_PackageInfo(input[i]));
            }
            return output;
        }
        
        /// <summary>
        /// Copies a party record. LastActiveOn is its one DateTime field and is converted to UTC in
        /// this direction, while CreatedOn and ChangedOn are strings left untouched. An unlisted
        /// PartyType throws ArgumentException.
        /// </summary>
        public static Interface.PartyInfo ToInterface_PartyInfo(PartyInfo input)
        {
            return new Interface.PartyInfo()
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
        /// Reverse of ToInterface_PartyInfo. LastActiveOn is passed through with its Kind
        /// unchanged, because ToWS_DateTime does no conversion.
        /// </summary>
        public static PartyInfo ToWS_PartyInfo(Interface.PartyInfo input)
        {
            return new PartyInfo()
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
        /// Wire list of parties to an array; each element's LastActiveOn is converted to UTC on the
        /// way.
        /// </summary>
        public static Interface.PartyInfo[] ToInterface_Array_PartyInfo(List<PartyInfo> input)
        {
            if (input == null) return new Interface.PartyInfo[0];
            List<Interface.PartyInfo> output = new List<Interface.PartyInfo>();
            for (int i = 0; i < input.Count; i++)
            {
                output.Add(ToInterface_PartyInfo(input[i]));
            }
            return output.ToArray();
        }
        
        /// <summary>
        /// Interface array of parties to a wire List; null gives an empty List.
        /// </summary>
        public static List<PartyInfo> ToWS_Array_PartyInfo(Interface.PartyInfo[] input)
        {
            if (input == null) return new List<PartyInfo>();
            List<PartyInfo> output = new List<PartyInfo>();
            for (int i = 0; i < input.Length; i++)
            {
                output.Add(ToWS_PartyInfo(input[i]));
            }
            return output;
        }
        
        /// <summary>
        /// Maps six roles by name: All, Users, Roles, Groups, Super and Sub. It is independent of
        /// PartyType, which lists only three kinds.
        /// </summary>
        public static Interface.PartyRole ToInterface_PartyRole(PartyRole input)
        {
            if (input == PartyRole.All) return Interface.PartyRole.All;
            if (input == PartyRole.Users) return Interface.PartyRole.Users;
            if (input == PartyRole.Roles) return Interface.PartyRole.Roles;
            if (input == PartyRole.Groups) return Interface.PartyRole.Groups;
            if (input == PartyRole.Super) return Interface.PartyRole.Super;
            if (input == PartyRole.Sub) return Interface.PartyRole.Sub;
            
            // Any other PartyRole value ends here.
            throw new System.ArgumentException("Wrong enum value.", "input");
        }
        
        /// <summary>
        /// Interface-to-wire mapping of the six party roles.
        /// </summary>
        public static PartyRole ToWS_PartyRole(Interface.PartyRole input)
        {
            if (input == Interface.PartyRole.All) return PartyRole.All;
            if (input == Interface.PartyRole.Users) return PartyRole.Users;
            if (input == Interface.PartyRole.Roles) return PartyRole.Roles;
            if (input == Interface.PartyRole.Groups) return PartyRole.Groups;
            if (input == Interface.PartyRole.Super) return PartyRole.Super;
            if (input == Interface.PartyRole.Sub) return PartyRole.Sub;
            
            throw new System.ArgumentException("Wrong enum value.", "input");
        }
        
        /// <summary>
        /// Only User, Group and Role are recognised. It is called by the party, authorization
        /// assignment and qualification assignment converters.
        /// </summary>
        public static Interface.PartyType ToInterface_PartyType(PartyType input)
        {
            if (input == PartyType.User) return Interface.PartyType.User;
            if (input == PartyType.Group) return Interface.PartyType.Group;
            if (input == PartyType.Role) return Interface.PartyType.Role;
            
            // Any other PartyType value ends here and aborts the enclosing record conversion.
            throw new System.ArgumentException("Wrong enum value.", "input");
        }
        
        /// <summary>
        /// Interface-to-wire mapping of the three party types.
        /// </summary>
        public static PartyType ToWS_PartyType(Interface.PartyType input)
        {
            if (input == Interface.PartyType.User) return PartyType.User;
            if (input == Interface.PartyType.Group) return PartyType.Group;
            if (input == Interface.PartyType.Role) return PartyType.Role;
            
            throw new System.ArgumentException("Wrong enum value.", "input");
        }
        
        /// <summary>
        /// Copies the four strings of a policy class.
        /// </summary>
        public static Interface.PolicyClassInfo ToInterface_PolicyClassInfo(PolicyClassInfo input)
        {
            return new Interface.PolicyClassInfo()
            {
                Id = ToInterface_String(input.Id),
                Name = ToInterface_String(input.Name),
                DisplayName = ToInterface_String(input.DisplayName),
                Description = ToInterface_String(input.Description)
            };
        }
        
        /// <summary>
        /// Reverse of ToInterface_PolicyClassInfo.
        /// </summary>
        public static PolicyClassInfo ToWS_PolicyClassInfo(Interface.PolicyClassInfo input)
        {
            return new PolicyClassInfo()
            {
                Id = ToWS_String(input.Id),
                Name = ToWS_String(input.Name),
                DisplayName = ToWS_String(input.DisplayName),
                Description = ToWS_String(input.Description)
            };
        }
        
        /// <summary>
        /// Wire list of policy classes to an array; null gives an empty array.
        /// </summary>
        public static Interface.PolicyClassInfo[] ToInterface_Array_PolicyClassInfo(List<PolicyClassInfo> input)
        {
            if (input == null) return new Interface.PolicyClassInfo[0];
            List<Interface.PolicyClassInfo> output = new List<Interface.PolicyClassInfo>();
            for (int i = 0; i < input.Count; i++)
            {
                output.Add(ToInterface_PolicyClassInfo(input[i]));
            }
            return output.ToArray();
        }
        
        /// <summary>
        /// Interface array of policy classes to a wire List; null gives an empty List.
        /// </summary>
        public static List<PolicyClassInfo> ToWS_Array_PolicyClassInfo(Interface.PolicyClassInfo[] input)
        {
            if (input == null) return new List<PolicyClassInfo>();
            List<PolicyClassInfo> output = new List<PolicyClassInfo>();
            for (int i = 0; i < input.Length; i++)
            {
                output.Add(ToWS_PolicyClassInfo(input[i]));
            }
            return output;
        }
        
        /// <summary>
        /// Copies a policy and converts its nested PolicyClass. The nested converter reads its
        /// argument directly, so PolicyClass must be non-null.
        /// </summary>
        public static Interface.PolicyInfo ToInterface_PolicyInfo(PolicyInfo input)
        {
            return new Interface.PolicyInfo()
            {
                Id = ToInterface_String(input.Id),
                Name = ToInterface_String(input.Name),
                Description = ToInterface_String(input.Description),
                PolicyClass = ToInterface_PolicyClassInfo(input.PolicyClass)
            };
        }
        
        /// <summary>
        /// Reverse of ToInterface_PolicyInfo, with the same non-null rule for PolicyClass.
        /// </summary>
        public static PolicyInfo ToWS_PolicyInfo(Interface.PolicyInfo input)
        {
            return new PolicyInfo()
            {
                Id = ToWS_String(input.Id),
                Name = ToWS_String(input.Name),
                Description = ToWS_String(input.Description),
                PolicyClass = ToWS_PolicyClassInfo(input.PolicyClass)
            };
        }
        
        /// <summary>
        /// Wire list of policies to an array; null gives an empty array.
        /// </summary>
        public static Interface.PolicyInfo[] ToInterface_Array_PolicyInfo(List<PolicyInfo> input)
        {
            if (input == null) return new Interface.PolicyInfo[0];
            List<Interface.PolicyInfo> output = new List<Interface.PolicyInfo>();
            for (int i = 0; i < input.Count; i++)
            {
                output.Add(ToInterface_PolicyInfo(input[i]));
            }
            return output.ToArray();
        }
        
        /// <summary>
        /// Interface array of policies to a wire List; null gives an empty List.
        /// </summary>
        public static List<PolicyInfo> ToWS_Array_PolicyInfo(Interface.PolicyInfo[] input)
        {
            if (input == null) return new List<PolicyInfo>();
            List<PolicyInfo> output = new List<PolicyInfo>();
            for (int i = 0; i < input.Length; i++)
            {
                output.Add(ToWS_PolicyInfo(input[i]));
            }
            return output;
        }
        
        /// <summary>
        /// Copies a profile's Id, Name and Description.
        /// </summary>
        public static Interface.ProfileInfo ToInterface_ProfileInfo(ProfileInfo input)
        {
            return new Interface.ProfileInfo()
            {
                Id = ToInterface_String(input.Id),
                Name = ToInterface_String(input.Name),
                Description = ToInterface_String(input.Description)
            };
        }
        
        /// <summary>
        /// Reverse of ToInterface_ProfileInfo.
        /// </summary>
        public static ProfileInfo ToWS_ProfileInfo(Interface.ProfileInfo input)
        {
            return new ProfileInfo()
            {
                Id = ToWS_String(input.Id),
                Name = ToWS_String(input.Name),
                Description = ToWS_String(input.Description)
            };
        }
        
        /// <summary>
        /// Wire list of profiles to an array; null gives an empty array.
        /// </summary>
        public static Interface.ProfileInfo[] ToInterface_Array_ProfileInfo(List<ProfileInfo> input)
        {
            if (input == null) return new Interface.ProfileInfo[0];
            List<Interface.ProfileInfo> output = new List<Interface.ProfileInfo>();
            for (int i = 0; i < input.Count; i++)
            {
                output.Add(ToInterface_ProfileInfo(input[i]));
            }
            return output.ToArray();
        }
        
        /// <summary>
        /// Interface array of profiles to a wire List; null gives an empty List.
        /// </summary>
        public static List<ProfileInfo> ToWS_Array_ProfileInfo(Interface.ProfileInfo[] input)
        {
            if (input == null) return new List<ProfileInfo>();
            List<ProfileInfo> output = new List<ProfileInfo>();
            for (int i = 0; i < input.Length; i++)
            {
                output.Add(ToWS_ProfileInfo(input[i]));
            }
            return output;
        }
        
        /// <summary>
        /// Copies which party holds which qualification. PartyType goes through the enum converter
        /// and the five id and name strings are copied by reference.
        /// </summary>
        public static Interface.QualificationAssignmentInfo ToInterface_QualificationAssignmentInfo(QualificationAssignmentInfo input)
        {
            return new Interface.QualificationAssignmentInfo()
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
        /// Reverse of ToInterface_QualificationAssignmentInfo.
        /// </summary>
        public static QualificationAssignmentInfo ToWS_QualificationAssignmentInfo(Interface.QualificationAssignmentInfo input)
        {
            return new QualificationAssignmentInfo()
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
        /// Wire list of qualification assignments to an array; null gives an empty array.
        /// </summary>
        public static Interface.QualificationAssignmentInfo[] ToInterface_Array_QualificationAssignmentInfo(List<QualificationAssignmentInfo> input)
        {
            if (input == null) return new Interface.QualificationAssignmentInfo[0];
            List<Interface.QualificationAssignmentInfo> output = new List<Interface.QualificationAssignmentInfo>();
            for (int i = 0; i < input.Count; i++)
            {
                output.Add(ToInterface_QualificationAssignmentInfo(input[i]));
            }
            return output.ToArray();
        }
        
        /// <summary>
        /// Interface array of qualification assignments to a wire List; null gives an empty List.
        /// </summary>
        public static List<QualificationAssignmentInfo> ToWS_Array_QualificationAssignmentInfo(Interface.QualificationAssignmentInfo[] input)
        {
            if (input == null) return new List<QualificationAssignmentInfo>();
            List<QualificationAssignmentInfo> output = new List<QualificationAssignmentInfo>();
            for (int i = 0; i < input.Length; i++)
            {
                output.Add(ToWS_QualificationAssignmentInfo(input[i]));
            }
            return output;
        }
        
        /// <summary>
        /// Copies the four strings of a qualification.
        /// </summary>
        public static Interface.QualificationInfo ToInterface_QualificationInfo(QualificationInfo input)
        {
            return new Interface.QualificationInfo()
            {
                Id = ToInterface_String(input.Id),
                Name = ToInterface_String(input.Name),
                DisplayName = ToInterface_String(input.DisplayName),
                Description = ToInterface_String(input.Description)
            };
        }
        
        /// <summary>
        /// Reverse of ToInterface_QualificationInfo.
        /// </summary>
        public static QualificationInfo ToWS_QualificationInfo(Interface.QualificationInfo input)
        {
            return new QualificationInfo()
            {
                Id = ToWS_String(input.Id),
                Name = ToWS_String(input.Name),
                DisplayName = ToWS_String(input.DisplayName),
                Description = ToWS_String(input.Description)
            };
        }
        
        /// <summary>
        /// Wire list of qualifications to an array; null gives an empty array.
        /// </summary>
        public static Interface.QualificationInfo[] ToInterface_Array_QualificationInfo(List<QualificationInfo> input)
        {
            if (input == null) return new Interface.QualificationInfo[0];
            List<Interface.QualificationInfo> output = new List<Interface.QualificationInfo>();
            for (int i = 0; i < input.Count; i++)
            {
                output.Add(ToInterface_QualificationInfo(input[i]));
            }
            return output.ToArray();
        }
        
        /// <summary>
        /// Interface array of qualifications to a wire List; null gives an empty List.
        /// </summary>
        public static List<QualificationInfo> ToWS_Array_QualificationInfo(Interface.QualificationInfo[] input)
        {
            if (input == null) return new List<QualificationInfo>();
            List<QualificationInfo> output = new List<QualificationInfo>();
            for (int i = 0; i < input.Length; i++)
            {
                output.Add(ToWS_QualificationInfo(input[i]));
            }
            return output;
        }
        
        /// <summary>
        /// Converts one attribute condition. QueryType is mapped through the eight-member enum
        /// converter, and a null AttrValues list becomes an empty string array. The values stay as
        /// text whatever the query type.
        /// </summary>
        public static Interface.QueryAttrValueInfo ToInterface_QueryAttrValueInfo(QueryAttrValueInfo input)
        {
            return new Interface.QueryAttrValueInfo()
            {
                AttrDefDeclTypeName = ToInterface_String(input.AttrDefDeclTypeName),
                AttrDefName = ToInterface_String(input.AttrDefName),
                QueryType = ToInterface_AttrQueryType(input.QueryType),
                AttrValues = ToInterface_Array_String(input.AttrValues)
            };
        }
        
        /// <summary>
        /// Reverse of ToInterface_QueryAttrValueInfo; null AttrValues becomes an empty wire List.
        /// </summary>
        public static QueryAttrValueInfo ToWS_QueryAttrValueInfo(Interface.QueryAttrValueInfo input)
        {
            return new QueryAttrValueInfo()
            {
                AttrDefDeclTypeName = ToWS_String(input.AttrDefDeclTypeName),
                AttrDefName = ToWS_String(input.AttrDefName),
                QueryType = ToWS_AttrQueryType(input.QueryType),
                AttrValues = ToWS_Array_String(input.AttrValues)
            };
        }
        
        /// <summary>
        /// Wire list of attribute conditions to an array, in order; null gives an empty array.
        /// </summary>
        public static Interface.QueryAttrValueInfo[] ToInterface_Array_QueryAttrValueInfo(List<QueryAttrValueInfo> input)
        {
            if (input == null) return new Interface.QueryAttrValueInfo[0];
            List<Interface.QueryAttrValueInfo> output = new List<Interface.QueryAttrValueInfo>();
            for (int i = 0; i < input.Count; i++)
            {
                output.Add(ToInterface_QueryAttrValueInfo(input[i]));
            }
            return output.ToArray();
        }
        
        /// <summary>
        /// Interface array of attribute conditions to a wire List; null gives an empty List.
        /// </summary>
        public static List<QueryAttrValueInfo> ToWS_Array_QueryAttrValueInfo(Interface.QueryAttrValueInfo[] input)
        {
            if (input == null) return new List<QueryAttrValueInfo>();
            List<QueryAttrValueInfo> output = new List<QueryAttrValueInfo>();
            for (int i = 0; i < input.Length; i++)
            {
                output.Add(ToWS_QueryAttrValueInfo(input[i]));
            }
            return output;
        }
        
        /// <summary>
        /// Converts a whole query. ObjName and ObjDescription are single conditions converted
        /// without a null check, so both must be set even when unused. AttrQueries may be null and
        /// then becomes an empty array.
        /// </summary>
        public static Interface.QueryInfo ToInterface_QueryInfo(QueryInfo input)
        {
            return new Interface.QueryInfo()
            {
                ObjTypeName = ToInterface_String(input.ObjTypeName),
                ObjName = ToInterface_QueryAttrValueInfo(input.ObjName),
                ObjDescription = ToInterface_QueryAttrValueInfo(input.ObjDescription),
                AttrQueries = ToInterface_Array_QueryAttrValueInfo(input.AttrQueries)
            };
        }
        
        /// <summary>
        /// Reverse of ToInterface_QueryInfo; ObjName and ObjDescription must again be non-null.
        /// </summary>
        public static QueryInfo ToWS_QueryInfo(Interface.QueryInfo input)
        {
            return new QueryInfo()
            {
                ObjTypeName = ToWS_String(input.ObjTypeName),
                ObjName = ToWS_QueryAttrValueInfo(input.ObjName),
                ObjDescription = ToWS_QueryAttrValueInfo(input.ObjDescription),
                AttrQueries = ToWS_Array_QueryAttrValueInfo(input.AttrQueries)
            };
        }
        
        /// <summary>
        /// Copies a relationship, converting both endpoint objects, ObjFrom and ObjTo, with the
        /// ObjectInfoEx converter, so neither may be null. The record has no Name field, and its
        /// timestamps are strings.
        /// </summary>
        public static Interface.RelationshipInfo ToInterface_RelationshipInfo(RelationshipInfo input)
        {
            return new Interface.RelationshipInfo()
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
        /// Reverse of ToInterface_RelationshipInfo, with the same non-null endpoints.
        /// </summary>
        public static RelationshipInfo ToWS_RelationshipInfo(Interface.RelationshipInfo input)
        {
            return new RelationshipInfo()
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
        /// Wire list of relationships to an array; null gives an empty array.
        /// </summary>
        public static Interface.RelationshipInfo[] ToInterface_Array_RelationshipInfo(List<RelationshipInfo> input)
        {
            if (input == null) return new Interface.RelationshipInfo[0];
            List<Interface.RelationshipInfo> output = new List<Interface.RelationshipInfo>();
            for (int i = 0; i < input.Count; i++)
            {
                output.Add(ToInterface_RelationshipInfo(input[i]));
            }
            return output.ToArray();
        }
        
        /// <summary>
        /// Interface array of relationships to a wire List; null gives an empty List.
        /// </summary>
        public static List<RelationshipInfo> ToWS_Array_RelationshipInfo(Interface.RelationshipInfo[] input)
        {
            if (input == null) return new List<RelationshipInfo>();
            List<RelationshipInfo> output = new List<RelationshipInfo>();
            for (int i = 0; i < input.Length; i++)
            {
                output.Add(ToWS_RelationshipInfo(input[i]));
            }
            return output;
        }
        
        /// <summary>
        /// Parallels ToInterface_AttrDefInfo but carries RelTypeId where that one has ObjTypeId.
        /// StorageType and AttrTypeValueType can still throw for unlisted values.
        /// </summary>
        public static Interface.RelAttrDefInfo ToInterface_RelAttrDefInfo(RelAttrDefInfo input)
        {
            return new Interface.RelAttrDefInfo()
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
        /// Reverse of ToInterface_RelAttrDefInfo.
        /// </summary>
        public static RelAttrDefInfo ToWS_RelAttrDefInfo(Interface.RelAttrDefInfo input)
        {
            return new RelAttrDefInfo()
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
        /// Wire list of relationship attribute definitions to an array; null gives an empty array.
        /// </summary>
        public static Interface.RelAttrDefInfo[] ToInterface_Array_RelAttrDefInfo(List<RelAttrDefInfo> input)
        {
            if (input == null) return new Interface.RelAttrDefInfo[0];
            List<Interface.RelAttrDefInfo> output = new List<Interface.RelAttrDefInfo>();
            for (int i = 0; i < input.Count; i++)
            {
                output.Add(ToInterface_RelAttrDefInfo(input[i]));
            }
            return output.ToArray();
        }
        
        /// <summary>
        /// Interface array of relationship attribute definitions to a wire List; null gives an
        /// empty List.
        /// </summary>
        public static List<RelAttrDefInfo> ToWS_Array_RelAttrDefInfo(Interface.RelAttrDefInfo[] input)
        {
            if (input == null) return new List<RelAttrDefInfo>();
            List<RelAttrDefInfo> output = new List<RelAttrDefInfo>();
            for (int i = 0; i < input.Length; i++)
            {
                output.Add(ToWS_RelAttrDefInfo(input[i]));
            }
            return output;
        }
        
        /// <summary>
        /// Only Forward and Reverse are recognised. This enum is separate from Direction with its
        /// From and To, and the two are not interchangeable here.
        /// </summary>
        public static Interface.RelDirection ToInterface_RelDirection(RelDirection input)
        {
            if (input == RelDirection.Forward) return Interface.RelDirection.Forward;
            if (input == RelDirection.Reverse) return Interface.RelDirection.Reverse;
            
            // Any other RelDirection value ends here.
            throw new System.ArgumentException("Wrong enum value.", "input");
        }
        
        /// <summary>
        /// Interface-to-wire mapping of Forward and Reverse.
        /// </summary>
        public static RelDirection ToWS_RelDirection(Interface.RelDirection input)
        {
            if (input == Interface.RelDirection.Forward) return RelDirection.Forward;
            if (input == Interface.RelDirection.Reverse) return RelDirection.Reverse;
            
            throw new System.ArgumentException("Wrong enum value.", "input");
        }
        
        /// <summary>
        /// Converts a relationship type with its attribute definitions. RelTypeInfo must be
        /// non-null, and a null RelAttrDefsInfo becomes an empty array.
        /// </summary>
        public static Interface.RelTypeDetails ToInterface_RelTypeDetails(RelTypeDetails input)
        {
            return new Interface.RelTypeDetails()
            {
                RelTypeInfo = ToInterface_RelTypeInfo(input.RelTypeInfo),
                RelAttrDefsInfo = ToInterface_Array_RelAttrDefInfo(input.RelAttrDefsInfo)
            };
        }
        
        /// <summary>
        /// Reverse of ToInterface_RelTypeDetails.
        /// </summary>
        public static RelTypeDetails ToWS_RelTypeDetails(Interface.RelTypeDetails input)
        {
            return new RelTypeDetails()
            {
                RelTypeInfo = ToWS_RelTypeInfo(input.RelTypeInfo),
                RelAttrDefsInfo = ToWS_Array_RelAttrDefInfo(input.RelAttrDefsInfo)
            };
        }
        
        /// <summary>
        /// Wire list of relationship type details to an array; null gives an empty array.
        /// </summary>
        public static Interface.RelTypeDetails[] ToInterface_Array_RelTypeDetails(List<RelTypeDetails> input)
        {
            if (input == null) return new Interface.RelTypeDetails[0];
            List<Interface.RelTypeDetails> output = new List<Interface.RelTypeDetails>();
            for (int i = 0; i < input.Count; i++)
            {
                output.Add(ToInterface_RelTypeDetails(input[i]));
            }
            return output.ToArray();
        }
        
        /// <summary>
        /// Interface array of relationship type details to a wire List; null gives an empty List.
        /// </summary>
        public static List<RelTypeDetails> ToWS_Array_RelTypeDetails(Interface.RelTypeDetails[] input)
        {
            if (input == null) return new List<RelTypeDetails>();
            List<RelTypeDetails> output = new List<RelTypeDetails>();
            for (int i = 0; i < input.Length; i++)
            {
                output.Add(ToWS_RelTypeDetails(input[i]));
            }
            return output;
        }
        
        /// <summary>
        /// Converts thirteen fields describing both ends of a relationship type. Each end has its
        /// own role text, Cardinality, ordering flag and list of allowed object types. A null
        /// ObjTypesFrom or ObjTypesTo becomes an empty array, and an unlisted cardinality on either
        /// end throws.
        /// </summary>
        public static Interface.RelTypeInfo ToInterface_RelTypeInfo(RelTypeInfo input)
        {
            return new Interface.RelTypeInfo()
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
        /// Reverse of ToInterface_RelTypeInfo, converting the From and To ends independently.
        /// </summary>
        public static RelTypeInfo ToWS_RelTypeInfo(Interface.RelTypeInfo input)
        {
            return new RelTypeInfo()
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
        /// Wire list of relationship types to an array; null gives an empty array.
        /// </summary>
        public static Interface.RelTypeInfo[] ToInterface_Array_RelTypeInfo(List<RelTypeInfo> input)
        {
            if (input == null) return new Interface.RelTypeInfo[0];
            List<Interface.RelTypeInfo> output = new List<Interface.RelTypeInfo>();
            for (int i = 0; i < input.Count; i++)
            {
                output.Add(ToInterface_RelTypeInfo(input[i]));
            }
            return output.ToArray();
        }
        
        /// <summary>
        /// Interface array of relationship types to a wire List; null gives an empty List.
        /// </summary>
        public static List<RelTypeInfo> ToWS_Array_RelTypeInfo(Interface.RelTypeInfo[] input)
        {
            if (input == null) return new List<RelTypeInfo>();
            List<RelTypeInfo> output = new List<RelTypeInfo>();
            for (int i = 0; i < input.Length; i++)
            {
                output.Add(ToWS_RelTypeInfo(input[i]));
            }
            return output;
        }
        
        /// <summary>
        /// Copies a report parameter's Name and Value strings.
        /// </summary>
        public static Interface.ReportParam ToInterface_ReportParam(ReportParam input)
        {
            return new Interface.ReportParam()
            {
                Name = ToInterface_String(input.Name),
                Value = ToInterface_String(input.Value)
            };
        }
        
        /// <summary>
        /// Reverse of ToInterface_ReportParam.
        /// </summary>
        public static ReportParam ToWS_ReportParam(Interface.ReportParam input)
        {
            return new ReportParam()
            {
                Name = ToWS_String(input.Name),
                Value = ToWS_String(input.Value)
            };
        }
        
        /// <summary>
        /// Wire list of report parameters to an array, keeping their order; null gives an empty
        /// array.
        /// </summary>
        public static Interface.ReportParam[] ToInterface_Array_ReportParam(List<ReportParam> input)
        {
            if (input == null) return new Interface.ReportParam[0];
            List<Interface.ReportParam> output = new List<Interface.ReportParam>();
            for (int i = 0; i < input.Count; i++)
            {
                output.Add(ToInterface_ReportParam(input[i]));
            }
            return output.ToArray();
        }
        
        /// <summary>
        /// Interface array of report parameters to a wire List in the same order; null gives an
        /// empty List.
        /// </summary>
        public static List<ReportParam> ToWS_Array_ReportParam(Interface.ReportParam[] input)
        {
            if (input == null) return new List<ReportParam>();
            List<ReportParam> output = new List<ReportParam>();
            for (int i = 0; i < input.Length; i++)
            {
                output.Add(ToWS_ReportParam(input[i]));
            }
            return output;
        }
        
        /// <summary>
        /// Only Design and Runtime are recognised.
        /// </summary>
        public static Interface.RepositoryMode ToInterface_RepositoryMode(RepositoryMode input)
        {
            if (input == RepositoryMode.Design) return Interface.RepositoryMode.Design;
            if (input == RepositoryMode.Runtime) return Interface.RepositoryMode.Runtime;
            
            // Any other RepositoryMode value ends here.
            throw new System.ArgumentException("Wrong enum value.", "input");
        }
        
        /// <summary>
        /// Interface-to-wire mapping of Design and Runtime.
        /// </summary>
        public static RepositoryMode ToWS_RepositoryMode(Interface.RepositoryMode input)
        {
            if (input == Interface.RepositoryMode.Design) return RepositoryMode.Design;
            if (input == Interface.RepositoryMode.Runtime) return RepositoryMode.Runtime;
            
            throw new System.ArgumentException("Wrong enum value.", "input");
        }
        
        /// <summary>
        /// Identity mapping: null stays null and the same string reference is returned. Strings are
        /// immutable, so sharing the reference cannot let one side change the other's value.
        /// </summary>
        public static System.String ToInterface_String(string input)
        {
            return input;
        }
        
        /// <summary>
        /// Identity mapping for strings in the wire direction, with null kept as null.
        /// </summary>
        public static string ToWS_String(System.String input)
        {
            return input;
        }
        
        /// <summary>
        /// Copies a wire list of strings into an array in order. Null elements stay null, and a
        /// null list gives a zero-length array.
        /// </summary>
        public static System.String[] ToInterface_Array_String(List<string> input)
        {
            if (input == null) return new System.String[0];
            List<System.String> output = new List<System.String>();
            for (int i = 0; i < input.Count; i++)
            {
                output.Add(ToInterface_String(input[i]));
            }
            return output.ToArray();
        }
        
        /// <summary>
        /// Copies a string array into a new wire List, keeping null elements; null array gives an
        /// empty List.
        /// </summary>
        public static List<string> ToWS_Array_String(System.String[] input)
        {
            if (input == null) return new List<string>();
            List<string> output = new List<string>();
            for (int i = 0; i < input.Length; i++)
            {
                output.Add(ToWS_String(input[i]));
            }
            return output;
        }
        
        /// <summary>
        /// Maps four sync modes by name: AddNothing, Complete, AddToComplete and Complex.
        /// </summary>
        public static Interface.SyncMode ToInterface_SyncMode(SyncMode input)
        {
            if (input == SyncMode.AddNothing) return Interface.SyncMode.AddNothing;
            if (input == SyncMode.Complete) return Interface.SyncMode.Complete;
            if (input == SyncMode.AddToComplete) return Interface.SyncMode.AddToComplete;
            if (input == SyncMode.Complex) return Interface.SyncMode.Complex;
            
            // Any other SyncMode value ends here.
            throw new System.ArgumentException("Wrong enum value.", "input");
        }
        
        /// <summary>
        /// Interface-to-wire mapping of the four sync modes.
        /// </summary>
        public static SyncMode ToWS_SyncMode(Interface.SyncMode input)
        {
            if (input == Interface.SyncMode.AddNothing) return SyncMode.AddNothing;
            if (input == Interface.SyncMode.Complete) return SyncMode.Complete;
            if (input == Interface.SyncMode.AddToComplete) return SyncMode.AddToComplete;
            if (input == Interface.SyncMode.Complex) return SyncMode.Complex;
            
            throw new System.ArgumentException("Wrong enum value.", "input");
        }
        
        /// <summary>
        /// A table row is just its list of attribute values. A null list gives an empty array, and
        /// each value keeps its text unparsed.
        /// </summary>
        public static Interface.TableAttrValueRowInfo ToInterface_TableAttrValueRowInfo(TableAttrValueRowInfo input)
        {
            return new Interface.TableAttrValueRowInfo()
            {
                AttrValues = ToInterface_Array_AttrValueInfo(input.AttrValues)
            };
        }
        
        /// <summary>
        /// Reverse of ToInterface_TableAttrValueRowInfo; null gives an empty wire List.
        /// </summary>
        public static TableAttrValueRowInfo ToWS_TableAttrValueRowInfo(Interface.TableAttrValueRowInfo input)
        {
            return new TableAttrValueRowInfo()
            {
                AttrValues = ToWS_Array_AttrValueInfo(input.AttrValues)
            };
        }
        
        /// <summary>
        /// Converts a whole table, rows and then each row's values, so a table is nested two
        /// collections deep. A null list gives an empty array.
        /// </summary>
        public static Interface.TableAttrValueRowInfo[] ToInterface_Array_TableAttrValueRowInfo(List<TableAttrValueRowInfo> input)
        {
            if (input == null) return new Interface.TableAttrValueRowInfo[0];
            List<Interface.TableAttrValueRowInfo> output = new List<Interface.TableAttrValueRowInfo>();
            for (int i = 0; i < input.Count; i++)
            {
                output.Add(ToInterface_TableAttrValueRowInfo(input[i]));
            }
            return output.ToArray();
        }
        
        /// <summary>
        /// Interface table rows back to a wire List, converting each row's values in turn; null
        /// gives an empty List.
        /// </summary>
        public static List<TableAttrValueRowInfo> ToWS_Array_TableAttrValueRowInfo(Interface.TableAttrValueRowInfo[] input)
        {
            if (input == null) return new List<TableAttrValueRowInfo>();
            List<TableAttrValueRowInfo> output = new List<TableAttrValueRowInfo>();
            for (int i = 0; i < input.Length; i++)
            {
                output.Add(ToWS_TableAttrValueRowInfo(input[i]));
            }
            return output;
        }
        
        /// <summary>
        /// Copies four vault strings and maps VaultType through the enum converter, which throws
        /// for unlisted kinds.
        /// </summary>
        public static Interface.VaultInfo ToInterface_VaultInfo(VaultInfo input)
        {
            return new Interface.VaultInfo()
            {
                Id = ToInterface_String(input.Id),
                Name = ToInterface_String(input.Name),
                DisplayName = ToInterface_String(input.DisplayName),
                Description = ToInterface_String(input.Description),
                VaultType = ToInterface_VaultType(input.VaultType)
            };
        }
        
        /// <summary>
        /// Reverse of ToInterface_VaultInfo.
        /// </summary>
        public static VaultInfo ToWS_VaultInfo(Interface.VaultInfo input)
        {
            return new VaultInfo()
            {
                Id = ToWS_String(input.Id),
                Name = ToWS_String(input.Name),
                DisplayName = ToWS_String(input.DisplayName),
                Description = ToWS_String(input.Description),
                VaultType = ToWS_VaultType(input.VaultType)
            };
        }
        
        /// <summary>
        /// Wire list of vaults to an array; null gives an empty array.
        /// </summary>
        public static Interface.VaultInfo[] ToInterface_Array_VaultInfo(List<VaultInfo> input)
        {
            if (input == null) return new Interface.VaultInfo[0];
            List<Interface.VaultInfo> output = new List<Interface.VaultInfo>();
            for (int i = 0; i < input.Count; i++)
            {
                output.Add(ToInterface_VaultInfo(input[i]));
            }
            return output.ToArray();
        }
        
        /// <summary>
        /// Interface array of vaults to a wire List; null gives an empty List.
        /// </summary>
        public static List<VaultInfo> ToWS_Array_VaultInfo(Interface.VaultInfo[] input)
        {
            if (input == null) return new List<VaultInfo>();
            List<VaultInfo> output = new List<VaultInfo>();
            for (int i = 0; i < input.Length; i++)
            {
                output.Add(ToWS_VaultInfo(input[i]));
            }
            return output;
        }
        
        /// <summary>
        /// Copies a vault parameter's Name and Value strings.
        /// </summary>
        public static Interface.VaultParameter ToInterface_VaultParameter(VaultParameter input)
        {
            return new Interface.VaultParameter()
            {
                Name = ToInterface_String(input.Name),
                Value = ToInterface_String(input.Value)
            };
        }
        
        /// <summary>
        /// Reverse of ToInterface_VaultParameter.
        /// </summary>
        public static VaultParameter ToWS_VaultParameter(Interface.VaultParameter input)
        {
            return new VaultParameter()
            {
                Name = ToWS_String(input.Name),
                Value = ToWS_String(input.Value)
            };
        }
        
        /// <summary>
        /// Wire list of vault parameters to an array; null gives an empty array.
        /// </summary>
        public static Interface.VaultParameter[] ToInterface_Array_VaultParameter(List<VaultParameter> input)
        {
            if (input == null) return new Interface.VaultParameter[0];
            List<Interface.VaultParameter> output = new List<Interface.VaultParameter>();
            for (int i = 0; i < input.Count; i++)
            {
                output.Add(ToInterface_VaultParameter(input[i]));
            }
            return output.ToArray();
        }
        
        /// <summary>
        /// Interface array of vault parameters to a wire List; null gives an empty List.
        /// </summary>
        public static List<VaultParameter> ToWS_Array_VaultParameter(Interface.VaultParameter[] input)
        {
            if (input == null) return new List<VaultParameter>();
            List<VaultParameter> output = new List<VaultParameter>();
            for (int i = 0; i < input.Length; i++)
            {
                output.Add(ToWS_VaultParameter(input[i]));
            }
            return output;
        }
        
        /// <summary>
        /// Copies the part size limits PartSizeMin and PartSizeMax as longs, without checking them
        /// against each other. It also copies the IsHttpVault flag and HttpInterfaceType text.
        /// Unlike most records here, this one has no array converter.
        /// </summary>
        public static Interface.VaultProtocolInfo ToInterface_VaultProtocolInfo(VaultProtocolInfo input)
        {
            return new Interface.VaultProtocolInfo()
            {
                PartSizeMin = ToInterface_Int64(input.PartSizeMin),
                PartSizeMax = ToInterface_Int64(input.PartSizeMax),
                IsHttpVault = ToInterface_Boolean(input.IsHttpVault),
                HttpInterfaceType = ToInterface_String(input.HttpInterfaceType)
            };
        }
        
        /// <summary>
        /// Reverse of ToInterface_VaultProtocolInfo; input must be non-null.
        /// </summary>
        public static VaultProtocolInfo ToWS_VaultProtocolInfo(Interface.VaultProtocolInfo input)
        {
            return new VaultProtocolInfo()
            {
                PartSizeMin = ToWS_Int64(input.PartSizeMin),
                PartSizeMax = ToWS_Int64(input.PartSizeMax),
                IsHttpVault = ToWS_Boolean(input.IsHttpVault),
                HttpInterfaceType = ToWS_String(input.HttpInterfaceType)
            };
        }
        
        /// <summary>
        /// Recognises three vault kinds: DatabaseVault, FileVault and CryptoVault.
        /// </summary>
        public static Interface.VaultType ToInterface_VaultType(VaultType input)
        {
            if (input == VaultType.DatabaseVault) return Interface.VaultType.DatabaseVault;
            if (input == VaultType.FileVault) return Interface.VaultType.FileVault;
            if (input == VaultType.CryptoVault) return Interface.VaultType.CryptoVault;
            
            // Any other VaultType value ends here and aborts the enclosing VaultInfo conversion.
            throw new System.ArgumentException("Wrong enum value.", "input");
        }
        
        /// <summary>
        /// Interface-to-wire mapping of the three vault kinds, throwing ArgumentException for
        /// anything else.
        /// </summary>
        public static VaultType ToWS_VaultType(Interface.VaultType input)
        {
            if (input == Interface.VaultType.DatabaseVault) return VaultType.DatabaseVault;
            if (input == Interface.VaultType.FileVault) return VaultType.FileVault;
            if (input == Interface.VaultType.CryptoVault) return VaultType.CryptoVault;
            
            throw new System.ArgumentException("Wrong enum value.", "input");
        }
    }
    #pragma warning restore CS1591
}
