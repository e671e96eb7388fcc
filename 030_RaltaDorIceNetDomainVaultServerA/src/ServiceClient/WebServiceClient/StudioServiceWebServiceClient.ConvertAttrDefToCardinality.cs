/*
 * Static helpers in the nested Convert class translate values between the web-service proxy types
 * and the interface types of the same name, in both directions: ToInterface_* methods turn a proxy
 * value into its interface counterpart, and ToWS_* methods do the reverse. Enum converters switch
 * over each named member and return the member with the same name in the other enum, throwing
 * ArgumentException for any other value. Record converters build a new object and pass every
 * property through the converter for that property's type, so nested enums, strings and flags all
 * go through the same helpers. Array converters turn a null array into an empty one and otherwise
 * convert the elements one by one, keeping their order. The helpers keep no state, so they can be
 * called in any order and from any caller.
 */
namespace RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.WebServiceClient
{
	using System;
	using System.Collections.Generic;
	
	/// <summary>
	/// WebServiceClient-Implementierung für das StudioService.
	/// </summary>
	public partial class StudioServiceWebServiceClient:RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.IStudioServiceImpl, RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.IStudioService
	{
		internal static partial class Convert
		{
			#region AttrDefInfo
			// ToWS
			public static RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.WebServiceClient.Proxy.AttrDefInfo[] ToWS_Array_AttrDefInfo(RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.AttrDefInfo[] input)
			{
				// A null array gives an empty proxy array rather than null, so callers can loop
				// over the result without checking for null. As a result, a null input and an
				// empty input give results that look the same.
				if (input == null)
				{
					return new RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.WebServiceClient.Proxy.AttrDefInfo[0];
				}
				
				// The list starts empty and gains exactly one entry per input element, so its
				// final size always equals input.Length.
				List<RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.WebServiceClient.Proxy.AttrDefInfo> _result = new List<RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.WebServiceClient.Proxy.AttrDefInfo>();
				
				for (int i = 0; i < input.Length; i++)
				{
					// Each element goes through ToWS_AttrDefInfo. No element is skipped or
					// filtered, and whatever that call returns or throws for an element passes
					// straight through to the caller.
					_result.Add(ToWS_AttrDefInfo(input[i]));
				}
				
				// ToArray returns a new array in input order. For example, an input of three
				// entries gives a proxy array of length three, and index 1 of that array holds the
				// conversion of input[1].
				return _result.ToArray();
			}
			#endregion
			#region AttrQueryType
			// ToInterface
			public static RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.AttrQueryType ToInterface_AttrQueryType(RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.WebServiceClient.Proxy.AttrQueryType input)
			{
				// The mapping goes by member name, not by numeric value, so it stays correct even
				// if the proxy enum and the interface enum number their members differently.
				switch (input)
				{
					case RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.WebServiceClient.Proxy.AttrQueryType.None:
						return RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.AttrQueryType.None;
					case RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.WebServiceClient.Proxy.AttrQueryType.Equal:
						return RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.AttrQueryType.Equal;
					case RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.WebServiceClient.Proxy.AttrQueryType.Like:
						return RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.AttrQueryType.Like;
					case RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.WebServiceClient.Proxy.AttrQueryType.Between:
						return RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.AttrQueryType.Between;
					case RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.WebServiceClient.Proxy.AttrQueryType.Less:
						return RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.AttrQueryType.Less;
					case RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.WebServiceClient.Proxy.AttrQueryType.LessEqual:
						return RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.AttrQueryType.LessEqual;
					case RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.WebServiceClient.Proxy.AttrQueryType.Greater:
						return RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.AttrQueryType.Greater;
					case RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.WebServiceClient.Proxy.AttrQueryType.GreaterEqual:
						return RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.AttrQueryType.GreaterEqual;
					default:
						// Any value that is not one of the eight named members, such as an integer
						// cast to the enum type, ends up here. The exception names the parameter
						// "input" so the caller can tell which argument was rejected.
						throw new ArgumentException("Wrong enum value.", "input");
				}
			}
			// ToWS
			public static RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.WebServiceClient.Proxy.AttrQueryType ToWS_AttrQueryType(RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.AttrQueryType input)
			{
				// This is the mirror of ToInterface_AttrQueryType. The two switches must list the
				// same members; otherwise a value would convert in one direction and throw in the
				// other.
				switch (input)
				{
					case RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.AttrQueryType.None:
						return RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.WebServiceClient.Proxy.AttrQueryType.None;
					case RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.AttrQueryType.Equal:
						return RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.WebServiceClient.Proxy.AttrQueryType.Equal;
					case RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.AttrQueryType.Like:
						return RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.WebServiceClient.Proxy.AttrQueryType.Like;
					case RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.AttrQueryType.Between:
						return RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.WebServiceClient.Proxy.AttrQueryType.Between;
					case RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.AttrQueryType.Less:
						return RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.WebServiceClient.Proxy.AttrQueryType.Less;
					case RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.AttrQueryType.LessEqual:
						return RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.WebServiceClient.Proxy.AttrQueryType.LessEqual;
					case RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.AttrQueryType.Greater:
						return RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.WebServiceClient.Proxy.AttrQueryType.Greater;
					case RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.AttrQueryType.GreaterEqual:
						return RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.WebServiceClient.Proxy.AttrQueryType.GreaterEqual;
					default:
						// Reached only by values outside the eight listed interface members. A
						// round trip through both converters therefore either gives back the
						// starting member or throws.
						throw new ArgumentException("Wrong enum value.", "input");
				}
			}
			#endregion
			#region AttrStorageType
			// ToInterface
			public static RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.AttrStorageType ToInterface_AttrStorageType(RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.WebServiceClient.Proxy.AttrStorageType input)
			{
				// Three storage kinds are recognised: Standard, Bulk and Table, each mapped to the
				// interface member with the same name.
				switch (input)
				{
					case RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.WebServiceClient.Proxy.AttrStorageType.Standard:
						return RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.AttrStorageType.Standard;
					case RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.WebServiceClient.Proxy.AttrStorageType.Bulk:
						return RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.AttrStorageType.Bulk;
					case RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.WebServiceClient.Proxy.AttrStorageType.Table:
						return RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.AttrStorageType.Table;
					default:
						// Any proxy value other than those three members is rejected instead of
						// being passed on with a guessed meaning.
						throw new ArgumentException("Wrong enum value.", "input");
				}
			}
			// ToWS
			public static RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.WebServiceClient.Proxy.AttrStorageType ToWS_AttrStorageType(RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.AttrStorageType input)
			{
				// This is the reverse of ToInterface_AttrStorageType. When a member is added to
				// either enum, both switches need a matching case.
				switch (input)
				{
					case RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.AttrStorageType.Standard:
						return RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.WebServiceClient.Proxy.AttrStorageType.Standard;
					case RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.AttrStorageType.Bulk:
						return RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.WebServiceClient.Proxy.AttrStorageType.Bulk;
					case RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.AttrStorageType.Table:
						return RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.WebServiceClient.Proxy.AttrStorageType.Table;
					default:
						// Reached for any interface value outside Standard, Bulk and Table.
						throw new ArgumentException("Wrong enum value.", "input");
				}
			}
			#endregion
			#region AttrTypeInfo
			// ToInterface
			public static RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.AttrTypeInfo ToInterface_AttrTypeInfo(RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.WebServiceClient.Proxy.AttrTypeInfo input)
			{
				// A new interface object is built and each property is copied through its own
				// converter. A null input throws NullReferenceException as soon as input.Id is
				// read, because no null check comes first. ValueType goes through
				// ToInterface_AttrValueType, so an unknown value type makes the whole conversion
				// fail with ArgumentException.
				return new RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.AttrTypeInfo() {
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
			// ToWS
			public static RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.WebServiceClient.Proxy.AttrTypeInfo ToWS_AttrTypeInfo(RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.AttrTypeInfo input)
			{
				// This mirrors ToInterface_AttrTypeInfo property by property. A new property on
				// AttrTypeInfo has to be added to both initializers, or it is silently lost in one
				// direction.
				return new RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.WebServiceClient.Proxy.AttrTypeInfo() {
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
			// ToInterface
			public static RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.AttrTypeInfo[] ToInterface_Array_AttrTypeInfo(RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.WebServiceClient.Proxy.AttrTypeInfo[] input)
			{
				// A null proxy array becomes an empty interface array instead of null.
				if (input == null)
				{
					return new RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.AttrTypeInfo[0];
				}
				
				// The list collects one converted element per input entry.
				List<RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.AttrTypeInfo> _result = new List<RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.AttrTypeInfo>();
				
				for (int i = 0; i < input.Length; i++)
				{
					// Each element is converted by ToInterface_AttrTypeInfo. A null element throws
					// NullReferenceException there, so one bad element aborts the whole array and
					// returns no partial result.
					_result.Add(ToInterface_AttrTypeInfo(input[i]));
				}
				
				// The returned array is new. Its length and element order match the input, for
				// example two proxy entries give two interface entries at the same indexes.
				return _result.ToArray();
			}
			// ToWS
			public static RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.WebServiceClient.Proxy.AttrTypeInfo[] ToWS_Array_AttrTypeInfo(RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.AttrTypeInfo[] input)
			{
				// A null interface array becomes an empty proxy array.
				if (input == null)
				{
					return new RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.WebServiceClient.Proxy.AttrTypeInfo[0];
				}
				
				List<RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.WebServiceClient.Proxy.AttrTypeInfo> _result = new List<RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.WebServiceClient.Proxy.AttrTypeInfo>();
				
				for (int i = 0; i < input.Length; i++)
				{
					// Each element is converted by ToWS_AttrTypeInfo. A null element throws when
					// its Id is read, which ends the whole conversion.
					_result.Add(ToWS_AttrTypeInfo(input[i]));
				}
				
				// The result is a new array with the same length and order as the input.
				return _result.ToArray();
			}
			#endregion
			#region AttrValueInfo
			// ToInterface
			public static RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.AttrValueInfo ToInterface_AttrValueInfo(RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.WebServiceClient.Proxy.AttrValueInfo input)
			{
				// IsValueAssigned goes through ToInterface_Boolean, which returns its argument
				// unchanged, so the flag keeps its value. AttrValueType goes through the enum
				// switch, which throws for unknown members. A null input throws
				// NullReferenceException when input.AttrDefId is read.
				return new RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.AttrValueInfo() {
					AttrDefId = ToInterface_String(input.AttrDefId),
					AttrTypeId = ToInterface_String(input.AttrTypeId),
					AttrValueType = ToInterface_AttrValueType(input.AttrValueType),
					IsValueAssigned = ToInterface_Boolean(input.IsValueAssigned),
					Value = ToInterface_String(input.Value)
				};
			}
			// ToWS
			public static RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.WebServiceClient.Proxy.AttrValueInfo ToWS_AttrValueInfo(RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.AttrValueInfo input)
			{
				// This mirrors ToInterface_AttrValueInfo. All five properties are copied, so the
				// set of fields must stay in step with the interface-side converter.
				return new RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.WebServiceClient.Proxy.AttrValueInfo() {
					AttrDefId = ToWS_String(input.AttrDefId),
					AttrTypeId = ToWS_String(input.AttrTypeId),
					AttrValueType = ToWS_AttrValueType(input.AttrValueType),
					IsValueAssigned = ToWS_Boolean(input.IsValueAssigned),
					Value = ToWS_String(input.Value)
				};
			}
			// ToInterface
			public static RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.AttrValueInfo[] ToInterface_Array_AttrValueInfo(RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.WebServiceClient.Proxy.AttrValueInfo[] input)
			{
				// A null proxy array becomes an empty interface array, matching the other array
				// converters.
				if (input == null)
				{
					return new RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.AttrValueInfo[0];
				}
				
				List<RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.AttrValueInfo> _result = new List<RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.AttrValueInfo>();
				
				for (int i = 0; i < input.Length; i++)
				{
					// Elements are converted in index order by ToInterface_AttrValueInfo. An
					// exception for any element stops the loop, and nothing is returned.
					_result.Add(ToInterface_AttrValueInfo(input[i]));
				}
				
				return _result.ToArray();
			}
			// ToWS
			public static RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.WebServiceClient.Proxy.AttrValueInfo[] ToWS_Array_AttrValueInfo(RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.AttrValueInfo[] input)
			{
				// A null interface array becomes an empty proxy array.
				if (input == null)
				{
					return new RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.WebServiceClient.Proxy.AttrValueInfo[0];
				}
				
				List<RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.WebServiceClient.Proxy.AttrValueInfo> _result = new List<RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.WebServiceClient.Proxy.AttrValueInfo>();
				
				for (int i = 0; i < input.Length; i++)
				{
					// Each element is converted by ToWS_AttrValueInfo, in order.
					_result.Add(ToWS_AttrValueInfo(input[i]));
				}
				
				return _result.ToArray();
			}
			#endregion
			#region AttrValueType
			// ToInterface
			public static RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.AttrValueType ToInterface_AttrValueType(RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.WebServiceClient.Proxy.AttrValueType input)
			{
				// Six value kinds are recognised: String, Enum, Bool, Integer, Real and DateTime.
				// This converter is also used by the AttrTypeInfo and AttrValueInfo converters, so
				// a missing case here breaks those records too.
				switch (input)
				{
					case RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.WebServiceClient.Proxy.AttrValueType.String:
						return RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.AttrValueType.String;
					case RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.WebServiceClient.Proxy.AttrValueType.Enum:
						return RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.AttrValueType.Enum;
					case RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.WebServiceClient.Proxy.AttrValueType.Bool:
						return RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.AttrValueType.Bool;
					case RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.WebServiceClient.Proxy.AttrValueType.Integer:
						return RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.AttrValueType.Integer;
					case RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.WebServiceClient.Proxy.AttrValueType.Real:
						return RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.AttrValueType.Real;
					case RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.WebServiceClient.Proxy.AttrValueType.DateTime:
						return RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.AttrValueType.DateTime;
					default:
						// Values outside the six named members are rejected here.
						throw new ArgumentException("Wrong enum value.", "input");
				}
			}
			// ToWS
			public static RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.WebServiceClient.Proxy.AttrValueType ToWS_AttrValueType(RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.AttrValueType input)
			{
				// This is the reverse of ToInterface_AttrValueType and must list the same six
				// members for round trips to work.
				switch (input)
				{
					case RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.AttrValueType.String:
						return RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.WebServiceClient.Proxy.AttrValueType.String;
					case RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.AttrValueType.Enum:
						return RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.WebServiceClient.Proxy.AttrValueType.Enum;
					case RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.AttrValueType.Bool:
						return RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.WebServiceClient.Proxy.AttrValueType.Bool;
					case RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.AttrValueType.Integer:
						return RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.WebServiceClient.Proxy.AttrValueType.Integer;
					case RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.AttrValueType.Real:
						return RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.WebServiceClient.Proxy.AttrValueType.Real;
					case RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.AttrValueType.DateTime:
						return RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.WebServiceClient.Proxy.AttrValueType.DateTime;
					default:
						// Reached for any interface value outside the six listed members.
						throw new ArgumentException("Wrong enum value.", "input");
				}
			}
			#endregion
			#region AuthAssignmentInfo
			// ToInterface
			public static RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.AuthAssignmentInfo ToInterface_AuthAssignmentInfo(RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.WebServiceClient.Proxy.AuthAssignmentInfo input)
			{
				// PartyType and Authorization go through their own converters,
				// ToInterface_PartyType and ToInterface_Int32. A null input throws
				// NullReferenceException when input.PartyId is read.
				return new RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.AuthAssignmentInfo() {
					PartyId = ToInterface_String(input.PartyId),
					PartyName = ToInterface_String(input.PartyName),
					PartyType = ToInterface_PartyType(input.PartyType),
					Authorization = ToInterface_Int32(input.Authorization)
				};
			}
			// ToWS
			public static RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.WebServiceClient.Proxy.AuthAssignmentInfo ToWS_AuthAssignmentInfo(RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.AuthAssignmentInfo input)
			{
				// This mirrors ToInterface_AuthAssignmentInfo and copies the same four properties.
				return new RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.WebServiceClient.Proxy.AuthAssignmentInfo() {
					PartyId = ToWS_String(input.PartyId),
					PartyName = ToWS_String(input.PartyName),
					PartyType = ToWS_PartyType(input.PartyType),
					Authorization = ToWS_Int32(input.Authorization)
				};
			}
			// ToInterface
			public static RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.AuthAssignmentInfo[] ToInterface_Array_AuthAssignmentInfo(RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.WebServiceClient.Proxy.AuthAssignmentInfo[] input)
			{
				// A null proxy array becomes an empty interface array.
				if (input == null)
				{
					return new RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.AuthAssignmentInfo[0];
				}
				
				List<RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.AuthAssignmentInfo> _result = new List<RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.AuthAssignmentInfo>();
				
				for (int i = 0; i < input.Length; i++)
				{
					// Each assignment is converted in order by ToInterface_AuthAssignmentInfo, so
					// the result keeps the same index for each entry.
					_result.Add(ToInterface_AuthAssignmentInfo(input[i]));
				}
				
				return _result.ToArray();
			}
			// ToWS
			public static RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.WebServiceClient.Proxy.AuthAssignmentInfo[] ToWS_Array_AuthAssignmentInfo(RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.AuthAssignmentInfo[] input)
			{
				// A null interface array becomes an empty proxy array.
				if (input == null)
				{
					return new RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.WebServiceClient.Proxy.AuthAssignmentInfo[0];
				}
				
				List<RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.WebServiceClient.Proxy.AuthAssignmentInfo> _result = new List<RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.WebServiceClient.Proxy.AuthAssignmentInfo>();
				
				for (int i = 0; i < input.Length; i++)
				{
					// Each element is converted by ToWS_AuthAssignmentInfo, with no filtering or
					// reordering.
					_result.Add(ToWS_AuthAssignmentInfo(input[i]));
				}
				
				return _result.ToArray();
			}
			#endregion
			#region AuthLevelInfo
			// ToInterface
			public static RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.AuthLevelInfo ToInterface_AuthLevelInfo(RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.WebServiceClient.Proxy.AuthLevelInfo input)
			{
				// Only Name and Authorization are carried over, each through its own converter. A
				// null input throws NullReferenceException when input.Name is read.
				return new RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.AuthLevelInfo() {
					Name = ToInterface_String(input.Name),
					Authorization = ToInterface_Int32(input.Authorization)
				};
			}
			// ToWS
			public static RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.WebServiceClient.Proxy.AuthLevelInfo ToWS_AuthLevelInfo(RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.AuthLevelInfo input)
			{
				// This mirrors ToInterface_AuthLevelInfo for the same two properties.
				return new RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.WebServiceClient.Proxy.AuthLevelInfo() {
					Name = ToWS_String(input.Name),
					Authorization = ToWS_Int32(input.Authorization)
				};
			}
			// ToInterface
			public static RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.AuthLevelInfo[] ToInterface_Array_AuthLevelInfo(RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.WebServiceClient.Proxy.AuthLevelInfo[] input)
			{
				// A null proxy array becomes an empty interface array.
				if (input == null)
				{
					return new RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.AuthLevelInfo[0];
				}
				
				List<RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.AuthLevelInfo> _result = new List<RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.AuthLevelInfo>();
				
				for (int i = 0; i < input.Length; i++)
				{
					// The elements are converted one by one, and the result has the same length as
					// the input.
					_result.Add(ToInterface_AuthLevelInfo(input[i]));
				}
				
				return _result.ToArray();
			}
			// ToWS
			public static RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.WebServiceClient.Proxy.AuthLevelInfo[] ToWS_Array_AuthLevelInfo(RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.AuthLevelInfo[] input)
			{
				// A null interface array becomes an empty proxy array.
				if (input == null)
				{
					return new RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.WebServiceClient.Proxy.AuthLevelInfo[0];
				}
				
				List<RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.WebServiceClient.Proxy.AuthLevelInfo> _result = new List<RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.WebServiceClient.Proxy.AuthLevelInfo>();
				
				for (int i = 0; i < input.Length; i++)
				{
					// Each element goes through ToWS_AuthLevelInfo, keeping its index.
					_result.Add(ToWS_AuthLevelInfo(input[i]));
				}
				
				return _result.ToArray();
			}
			#endregion
			#region AuthorizedItemType
			// ToInterface
			public static RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.AuthorizedItemType ToInterface_AuthorizedItemType(RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.WebServiceClient.Proxy.AuthorizedItemType input)
			{
				// Five item kinds are recognised: Object, Folder, Package, Party and Profile, each
				// mapped by name.
				switch (input)
				{
					case RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.WebServiceClient.Proxy.AuthorizedItemType.Object:
						return RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.AuthorizedItemType.Object;
					case RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.WebServiceClient.Proxy.AuthorizedItemType.Folder:
						return RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.AuthorizedItemType.Folder;
					case RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.WebServiceClient.Proxy.AuthorizedItemType.Package:
						return RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.AuthorizedItemType.Package;
					case RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.WebServiceClient.Proxy.AuthorizedItemType.Party:
						return RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.AuthorizedItemType.Party;
					case RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.WebServiceClient.Proxy.AuthorizedItemType.Profile:
						return RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.AuthorizedItemType.Profile;
					default:
						// Any other proxy value throws instead of being mapped to a default
						// member.
						throw new ArgumentException("Wrong enum value.", "input");
				}
			}
			// ToWS
			public static RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.WebServiceClient.Proxy.AuthorizedItemType ToWS_AuthorizedItemType(RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.AuthorizedItemType input)
			{
				// This is the reverse of ToInterface_AuthorizedItemType and must list the same
				// five members.
				switch (input)
				{
					case RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.AuthorizedItemType.Object:
						return RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.WebServiceClient.Proxy.AuthorizedItemType.Object;
					case RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.AuthorizedItemType.Folder:
						return RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.WebServiceClient.Proxy.AuthorizedItemType.Folder;
					case RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.AuthorizedItemType.Package:
						return RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.WebServiceClient.Proxy.AuthorizedItemType.Package;
					case RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.AuthorizedItemType.Party:
						return RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.WebServiceClient.Proxy.AuthorizedItemType.Party;
					case RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.AuthorizedItemType.Profile:
						return RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.WebServiceClient.Proxy.AuthorizedItemType.Profile;
					default:
						// Reached only by values outside the five listed interface members.
						throw new ArgumentException("Wrong enum value.", "input");
				}
			}
			#endregion
			#region bool
			// PassThrough.
			public static bool ToInterface_Boolean(bool input)
			{
				// The value is returned unchanged. Because bool is a value type, the caller gets
				// its own copy. Having this method lets record converters such as
				// ToInterface_AttrValueInfo handle bool properties the same way as every other
				// property.
				return input;
			}
			// PassThrough.
			public static bool ToWS_Boolean(bool input)
			{
				// The value is returned unchanged, matching ToInterface_Boolean.
				return input;
			}
			#endregion
			#region byte
			// PassThrough.
			public static byte ToInterface_Byte(byte input)
			{
				// The byte is returned unchanged, so the pattern of one converter per type also
				// holds for single bytes.
				return input;
			}
			// PassThrough.
			public static byte ToWS_Byte(byte input)
			{
				// The byte is returned unchanged.
				return input;
			}
			#endregion
			#region byte[]
			// PassThrough.
			public static byte[] ToInterface_Array_Byte(byte[] input)
			{
				// A null array becomes a new empty array, so callers never receive null from this
				// converter.
				if (input == null)
				{
					return new byte[0];
				}
				// A non-null array is returned as the same instance, not a copy. Changes made
				// through the result are visible through the argument, and the other way round.
				return input;
			}
			// PassThrough.
			public static byte[] ToWS_Array_Byte(byte[] input)
			{
				// A null array becomes a new empty array, as in ToInterface_Array_Byte.
				if (input == null)
				{
					return new byte[0];
				}
				// A non-null array is returned as the same instance, so the proxy side and the
				// caller share one buffer.
				return input;
			}
			#endregion
			#region Cardinality
			// ToInterface
			public static RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.Cardinality ToInterface_Cardinality(RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.WebServiceClient.Proxy.Cardinality input)
			{
				// Five members are mapped by name: Aggregation, C1, C0_1, C0_n and C1_n. Only this
				// proxy-to-interface direction is defined in this class section.
				switch (input)
				{
					case RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.WebServiceClient.Proxy.Cardinality.Aggregation:
						return RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.Cardinality.Aggregation;
					case RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.WebServiceClient.Proxy.Cardinality.C1:
						return RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.Cardinality.C1;
					case RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.WebServiceClient.Proxy.Cardinality.C0_1:
						return RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.Cardinality.C0_1;
					case RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.WebServiceClient.Proxy.Cardinality.C0_n:
						return RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.Cardinality.C0_n;
					case RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.WebServiceClient.Proxy.Cardinality.C1_n:
						return RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.Cardinality.C1_n;
					default:
						// Any proxy value outside those five members ends here with
						// ArgumentException.
						throw new ArgumentException("Wrong enum value.", "input");
				}
			}
			#endregion
		}
	}
}
