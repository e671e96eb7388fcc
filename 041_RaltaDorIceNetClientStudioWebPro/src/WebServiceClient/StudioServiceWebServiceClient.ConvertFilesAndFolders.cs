/*
 * Converts values between the StudioWebService proxy types and the matching Interface types, with
 * one static method per type and direction. ToInterface_ methods turn a service value into its
 * Interface counterpart, and ToWS_ methods do the reverse. Scalar converters return their argument
 * unchanged. Enum converters map member by member and throw ArgumentException for any value
 * without a case. Record converters copy each property through the converter for its type, and
 * array and list converters convert element by element in index order, so a nested record is
 * handled by one converter calling the next down to strings and numbers. The methods read and
 * write no fields, so calls need no particular order.
 */
namespace RaltaDor.IceNet.Client.Studio.WebProxy.WebServiceClient
{
	public partial class StudioServiceWebServiceClient: RaltaDor.IceNet.Client.Studio.WebProxy.Interface.IStudioServiceImpl, RaltaDor.IceNet.Client.Studio.WebProxy.Interface.IStudioService
	{
		internal static partial class Convert
		{
			#region Generic Operation Calls
			#region Function Calls
			#region Boolean Service Call Results
			/// <summary>
			/// Both sides use the same Boolean type, so the argument comes back as is. Record
			/// converters such as ToInterface_FileContentFilterInfo call it for each flag so that
			/// every property goes through a converter of the same shape.
			/// </summary>
			public static bool ToInterface_Boolean(System.Boolean input)
			{
				return input;
			} // End of function.
			/// <summary>
			/// Reverse direction of ToInterface_Boolean, and equally a pass-through: true stays
			/// true and false stays false.
			/// </summary>
			public static System.Boolean ToWS_Boolean(bool input)
			{
				return input;
			} // End of function.
			#endregion

			#region Byte Service Call Results
			/// <summary>
			/// Service and Interface both use byte, so any value from 0 to 255 is returned
			/// unchanged.
			/// </summary>
			public static byte ToInterface_Byte(byte input)
			{
				return input;
			} // End of function.
			/// <summary>
			/// Pass-through for the WS direction; the value is not range-checked or altered.
			/// </summary>
			public static byte ToWS_Byte(byte input)
			{
				return input;
			} // End of function.
			#endregion

			#region Byte[] Service Call Results
			/// <summary>
			/// A null service array becomes a new zero-length array, so callers can read Length
			/// without checking for null. A non-null array is returned as the same reference, not a
			/// copy. Writing into the result therefore also changes the array the caller passed in.
			/// </summary>
			public static byte[] ToInterface_Array_Byte(byte[] input)
			{
				if(input == null)
				{
					return new System.Byte[0];
				} // End of if().

				return input;
			} // End of function.
			#endregion

			#region byte[] Service Call Results
			/// <summary>
			/// Same rule as ToInterface_Array_Byte in the other direction. Null gives a new empty
			/// array, and anything else, including an existing empty array, is returned as the same
			/// reference.
			/// </summary>
			public static byte[] ToWS_Array_Byte(byte[] input)
			{
				if(input == null)
				{
					return new byte[0];
				} // End of if().

				return input;
			} // End of function.
			#endregion

			#region StudioWebService.Cardinality Service Call Results
			/// <summary>
			/// Maps each service Cardinality member to the Interface member of the same name
			/// through an explicit case, so the two enums need not share numeric values. A value
			/// outside the five cases, such as an integer cast to the enum, falls out of the switch
			/// and reaches the exception below.
			/// </summary>
			public static global::RaltaDor.IceNet.Client.Studio.WebProxy.Interface.Cardinality ToInterface_Cardinality(RaltaDor.IceNet.Client.Studio.WebProxy.StudioWebService.Cardinality input)
			{
				switch(input)
				{
					case global::RaltaDor.IceNet.Client.Studio.WebProxy.StudioWebService.Cardinality.Aggregation:
					{
						return global::RaltaDor.IceNet.Client.Studio.WebProxy.Interface.Cardinality.Aggregation;
					}
					case global::RaltaDor.IceNet.Client.Studio.WebProxy.StudioWebService.Cardinality.C1:
					{
						return global::RaltaDor.IceNet.Client.Studio.WebProxy.Interface.Cardinality.C1;
					}
					case global::RaltaDor.IceNet.Client.Studio.WebProxy.StudioWebService.Cardinality.C0_1:
					{
						return global::RaltaDor.IceNet.Client.Studio.WebProxy.Interface.Cardinality.C0_1;
					}
					case global::RaltaDor.IceNet.Client.Studio.WebProxy.StudioWebService.Cardinality.C0_n:
					{
						return global::RaltaDor.IceNet.Client.Studio.WebProxy.Interface.Cardinality.C0_n;
					}
					case global::RaltaDor.IceNet.Client.Studio.WebProxy.StudioWebService.Cardinality.C1_n:
					{
						return global::RaltaDor.IceNet.Client.Studio.WebProxy.Interface.Cardinality.C1_n;
					}
				} // End of switch().

				// Reached only when no case matched; the ArgumentException names "input" as the
				// parameter. A member added to either Cardinality enum needs a case here and in
				// ToWS_Cardinality, or converting it throws.
				throw new System.ArgumentException("Wrong enum value.", "input");
			} // End of function.
			#endregion

			#region Cardinality Service Call Results
			/// <summary>
			/// Inverse of ToInterface_Cardinality with the same five cases. Converting a member
			/// there and back yields the original member, e.g. C0_n maps to C0_n both ways.
			/// </summary>
			public static global::RaltaDor.IceNet.Client.Studio.WebProxy.StudioWebService.Cardinality ToWS_Cardinality(RaltaDor.IceNet.Client.Studio.WebProxy.Interface.Cardinality input)
			{
				switch(input)
				{
					case global::RaltaDor.IceNet.Client.Studio.WebProxy.Interface.Cardinality.Aggregation:
					{
						return global::RaltaDor.IceNet.Client.Studio.WebProxy.StudioWebService.Cardinality.Aggregation;
					}
					case global::RaltaDor.IceNet.Client.Studio.WebProxy.Interface.Cardinality.C1:
					{
						return global::RaltaDor.IceNet.Client.Studio.WebProxy.StudioWebService.Cardinality.C1;
					}
					case global::RaltaDor.IceNet.Client.Studio.WebProxy.Interface.Cardinality.C0_1:
					{
						return global::RaltaDor.IceNet.Client.Studio.WebProxy.StudioWebService.Cardinality.C0_1;
					}
					case global::RaltaDor.IceNet.Client.Studio.WebProxy.Interface.Cardinality.C0_n:
					{
						return global::RaltaDor.IceNet.Client.Studio.WebProxy.StudioWebService.Cardinality.C0_n;
					}
					case global::RaltaDor.IceNet.Client.Studio.WebProxy.Interface.Cardinality.C1_n:
					{
						return global::RaltaDor.IceNet.Client.Studio.WebProxy.StudioWebService.Cardinality.C1_n;
					}
				} // End of switch().

				// Thrown for any Interface Cardinality value that has no case above.
				throw new System.ArgumentException("Wrong enum value.", "input");
			} // End of function.
			#endregion

			#region StudioWebService.ContentVersionInfo Service Call Results
			/// <summary>
			/// Builds a new Interface ContentVersionInfo and copies all eleven properties. Version
			/// and Size go through the Int64 pass-through, and the rest go through
			/// ToInterface_String. CreatedOn and ChangedOn go through the string converter as well,
			/// so no date parsing happens here. input is not checked for null, so passing a null
			/// reference throws NullReferenceException at the first property read.
			/// </summary>
			public static global::RaltaDor.IceNet.Client.Studio.WebProxy.Interface.ContentVersionInfo ToInterface_ContentVersionInfo(RaltaDor.IceNet.Client.Studio.WebProxy.StudioWebService.ContentVersionInfo input)
			{
				RaltaDor.IceNet.Client.Studio.WebProxy.Interface.ContentVersionInfo returnValue = new RaltaDor.IceNet.Client.Studio.WebProxy.Interface.ContentVersionInfo();
				returnValue.Version = ToInterface_Int64(input.Version);
				returnValue.Description = ToInterface_String(input.Description);
				returnValue.FileName = ToInterface_String(input.FileName);
				returnValue.VaultName = ToInterface_String(input.VaultName);
				returnValue.CreatedBy = ToInterface_String(input.CreatedBy);
				returnValue.CreatedOn = ToInterface_String(input.CreatedOn);
				returnValue.ChangedBy = ToInterface_String(input.ChangedBy);
				returnValue.ChangedOn = ToInterface_String(input.ChangedOn);
				returnValue.Uuid = ToInterface_String(input.Uuid);
				returnValue.Size = ToInterface_Int64(input.Size);
				returnValue.Hash = ToInterface_String(input.Hash);
				return returnValue;
			} // End of function.
			#endregion

			#region ContentVersionInfo Service Call Results
			/// <summary>
			/// Mirrors ToInterface_ContentVersionInfo property for property in the WS direction,
			/// with the same absence of a null check. A property added to the type must be copied
			/// in both methods, or it is lost on a round trip.
			/// </summary>
			public static global::RaltaDor.IceNet.Client.Studio.WebProxy.StudioWebService.ContentVersionInfo ToWS_ContentVersionInfo(RaltaDor.IceNet.Client.Studio.WebProxy.Interface.ContentVersionInfo input)
			{
				RaltaDor.IceNet.Client.Studio.WebProxy.StudioWebService.ContentVersionInfo returnValue = new RaltaDor.IceNet.Client.Studio.WebProxy.StudioWebService.ContentVersionInfo();
				returnValue.Version = ToWS_Int64(input.Version);
				returnValue.Description = ToWS_String(input.Description);
				returnValue.FileName = ToWS_String(input.FileName);
				returnValue.VaultName = ToWS_String(input.VaultName);
				returnValue.CreatedBy = ToWS_String(input.CreatedBy);
				returnValue.CreatedOn = ToWS_String(input.CreatedOn);
				returnValue.ChangedBy = ToWS_String(input.ChangedBy);
				returnValue.ChangedOn = ToWS_String(input.ChangedOn);
				returnValue.Uuid = ToWS_String(input.Uuid);
				returnValue.Size = ToWS_Int64(input.Size);
				returnValue.Hash = ToWS_String(input.Hash);
				return returnValue;
			} // End of function.
			#endregion

			#region StudioWebService.ContentVersionInfo[] Service Call Results
			/// <summary>
			/// Null yields an empty array. Otherwise each element is converted in index order
			/// through ToInterface_ContentVersionInfo into a List, which is then copied out with
			/// ToArray. A 3-element input gives a 3-element result where result[i] comes from
			/// input[i]. A null element reaches the element converter, which does not check for
			/// null.
			/// </summary>
			public static global::RaltaDor.IceNet.Client.Studio.WebProxy.Interface.ContentVersionInfo[] ToInterface_Array_ContentVersionInfo(RaltaDor.IceNet.Client.Studio.WebProxy.StudioWebService.ContentVersionInfo[] input)
			{
				if(input == null)
				{
					return new RaltaDor.IceNet.Client.Studio.WebProxy.Interface.ContentVersionInfo[0];
				} // End of if().

				System.Collections.Generic.List<global::RaltaDor.IceNet.Client.Studio.WebProxy.Interface.ContentVersionInfo> returnValues = new System.Collections.Generic.List<global::RaltaDor.IceNet.Client.Studio.WebProxy.Interface.ContentVersionInfo>();
				for(int index0 = 0; index0 < input.Length; index0++)
				{
					returnValues.Add(ToInterface_ContentVersionInfo(input[index0]));
				} // End of for().

				return returnValues.ToArray();
			} // End of function.
			#endregion

			#region ContentVersionInfo[] Service Call Results
			/// <summary>
			/// Same shape as ToInterface_Array_ContentVersionInfo in the WS direction. Null becomes
			/// an empty array, order and length are kept, and null elements are passed on unchecked
			/// to ToWS_ContentVersionInfo.
			/// </summary>
			public static global::RaltaDor.IceNet.Client.Studio.WebProxy.StudioWebService.ContentVersionInfo[] ToWS_Array_ContentVersionInfo(RaltaDor.IceNet.Client.Studio.WebProxy.Interface.ContentVersionInfo[] input)
			{
				if(input == null)
				{
					return new RaltaDor.IceNet.Client.Studio.WebProxy.StudioWebService.ContentVersionInfo[0];
				} // End of if().

				System.Collections.Generic.List<global::RaltaDor.IceNet.Client.Studio.WebProxy.StudioWebService.ContentVersionInfo> returnValues = new System.Collections.Generic.List<global::RaltaDor.IceNet.Client.Studio.WebProxy.StudioWebService.ContentVersionInfo>();
				for(int index0 = 0; index0 < input.Length; index0++)
				{
					returnValues.Add(ToWS_ContentVersionInfo(input[index0]));
				} // End of for().
				
				return returnValues.ToArray();
			} // End of function.
			#endregion

			#region DateTime Service Call Results
			/// <summary>
			/// DateTime is a value type used by both sides, so the value is returned unchanged,
			/// including its Kind. No time zone conversion takes place here.
			/// </summary>
			public static System.DateTime ToInterface_DateTime(System.DateTime input)
			{
				return input;
			} // End of function.
			/// <summary>
			/// Pass-through in the WS direction; OlderThan and NewerThan of a filter cross the
			/// boundary with ticks and Kind intact.
			/// </summary>
			public static System.DateTime ToWS_DateTime(System.DateTime input)
			{
				return input;
			} // End of function.
			#endregion

			#region KeyValuePair<string, string>[] Service Call Results
			/// <summary>
			/// Turns the service's array of key/value records into a Dictionary. A null array
			/// yields an empty dictionary rather than null.
			/// </summary>
			public static System.Collections.Generic.Dictionary<string, string> ToInterface_Dictionary_String_String(RaltaDor.IceNet.Client.Studio.WebProxy.StudioWebService.KeyValuePair_String_String[] input)
			{
				// Created before the null check so the null branch can return it directly as the
				// empty result.
				System.Collections.Generic.Dictionary<string, string> returnValue = new System.Collections.Generic.Dictionary<string, string>();

				if(input == null)
				{
					return returnValue;
				} // End of if().
				
				foreach(RaltaDor.IceNet.Client.Studio.WebProxy.StudioWebService.KeyValuePair_String_String i in input)
				{
					// Dictionary.Add is used rather than the indexer, so a key that occurs twice
					// in the array throws ArgumentException instead of overwriting: pairs (a,1)
					// and (a,2) fail on the second. The default string comparer is case-sensitive,
					// so "A" and "a" are separate keys.
					returnValue.Add(ToInterface_String(i.Key), ToInterface_String(i.Value));
				} // End of foreach().
				
				return returnValue;
			} // End of function.
			#endregion

			#region KeyValuePair<string, string>[] Service Call Results
			/// <summary>
			/// Flattens a Dictionary into a new array with one KeyValuePair_String_String record
			/// per entry; a null dictionary gives an empty array. Element order follows the
			/// dictionary's enumeration order, which Dictionary does not specify, so callers should
			/// not rely on position.
			/// </summary>
			public static global::RaltaDor.IceNet.Client.Studio.WebProxy.StudioWebService.KeyValuePair_String_String[] ToWS_Dictionary_String_String(System.Collections.Generic.Dictionary<string, string> input)
			{
				// Created first so that both the null branch and the normal path end with ToArray
				// on the same list.
				System.Collections.Generic.List<global::RaltaDor.IceNet.Client.Studio.WebProxy.StudioWebService.KeyValuePair_String_String> returnValues = new System.Collections.Generic.List<global::RaltaDor.IceNet.Client.Studio.WebProxy.StudioWebService.KeyValuePair_String_String>();

				if(input == null)
				{
					return returnValues.ToArray();
				} // End of if().
				
				foreach(System.Collections.Generic.KeyValuePair<string, string> pair in input)
				{
					// A fresh record is made for every entry, with Key and Value each passed
					// through ToWS_String.
					global::RaltaDor.IceNet.Client.Studio.WebProxy.StudioWebService.KeyValuePair_String_String newValue = new global::RaltaDor.IceNet.Client.Studio.WebProxy.StudioWebService.KeyValuePair_String_String();
					newValue.Key = ToWS_String(pair.Key);
					newValue.Value = ToWS_String(pair.Value);
					returnValues.Add(newValue);
				} // End of foreach().
				
				return returnValues.ToArray();
			} // End of function.
			#endregion

			#region StudioWebService.Direction Service Call Results
			/// <summary>
			/// Two-member enum mapping, From to From and To to To, matched by name. Any other value
			/// leaves the switch and throws ArgumentException.
			/// </summary>
			public static global::RaltaDor.IceNet.Client.Studio.WebProxy.Interface.Direction ToInterface_Direction(RaltaDor.IceNet.Client.Studio.WebProxy.StudioWebService.Direction input)
			{
				switch(input)
				{
					case global::RaltaDor.IceNet.Client.Studio.WebProxy.StudioWebService.Direction.From:
					{
						return global::RaltaDor.IceNet.Client.Studio.WebProxy.Interface.Direction.From;
					}
					case global::RaltaDor.IceNet.Client.Studio.WebProxy.StudioWebService.Direction.To:
					{
						return global::RaltaDor.IceNet.Client.Studio.WebProxy.Interface.Direction.To;
					}
				} // End of switch().

				throw new System.ArgumentException("Wrong enum value.", "input");
			} // End of function.
			#endregion

			#region Direction Service Call Results
			/// <summary>
			/// Inverse of ToInterface_Direction with the same two cases. An undefined value throws
			/// rather than being passed through as a number.
			/// </summary>
			public static global::RaltaDor.IceNet.Client.Studio.WebProxy.StudioWebService.Direction ToWS_Direction(RaltaDor.IceNet.Client.Studio.WebProxy.Interface.Direction input)
			{
				switch(input)
				{
					case global::RaltaDor.IceNet.Client.Studio.WebProxy.Interface.Direction.From:
					{
						return global::RaltaDor.IceNet.Client.Studio.WebProxy.StudioWebService.Direction.From;
					}
					case global::RaltaDor.IceNet.Client.Studio.WebProxy.Interface.Direction.To:
					{
						return global::RaltaDor.IceNet.Client.Studio.WebProxy.StudioWebService.Direction.To;
					}
				} // End of switch().

				throw new System.ArgumentException("Wrong enum value.", "input");
			} // End of function.
			#endregion

			#region StudioWebService.DocumentableItemType Service Call Results
			/// <summary>
			/// Maps the six DocumentableItemType members by name: Package, AttrType, ObjType,
			/// RelType, ObjAttrDef and RelAttrDef. Any other value throws ArgumentException below.
			/// </summary>
			public static global::RaltaDor.IceNet.Client.Studio.WebProxy.Interface.DocumentableItemType ToInterface_DocumentableItemType(RaltaDor.IceNet.Client.Studio.WebProxy.StudioWebService.DocumentableItemType input)
			{
				switch(input)
				{
					case global::RaltaDor.IceNet.Client.Studio.WebProxy.StudioWebService.DocumentableItemType.Package:
					{
						return global::RaltaDor.IceNet.Client.Studio.WebProxy.Interface.DocumentableItemType.Package;
					}
					case global::RaltaDor.IceNet.Client.Studio.WebProxy.StudioWebService.DocumentableItemType.AttrType:
					{
						return global::RaltaDor.IceNet.Client.Studio.WebProxy.Interface.DocumentableItemType.AttrType;
					}
					case global::RaltaDor.IceNet.Client.Studio.WebProxy.StudioWebService.DocumentableItemType.ObjType:
					{
						return global::RaltaDor.IceNet.Client.Studio.WebProxy.Interface.DocumentableItemType.ObjType;
					}
					case global::RaltaDor.IceNet.Client.Studio.WebProxy.StudioWebService.DocumentableItemType.RelType:
					{
						return global::RaltaDor.IceNet.Client.Studio.WebProxy.Interface.DocumentableItemType.RelType;
					}
					case global::RaltaDor.IceNet.Client.Studio.WebProxy.StudioWebService.DocumentableItemType.ObjAttrDef:
					{
						return global::RaltaDor.IceNet.Client.Studio.WebProxy.Interface.DocumentableItemType.ObjAttrDef;
					}
					case global::RaltaDor.IceNet.Client.Studio.WebProxy.StudioWebService.DocumentableItemType.RelAttrDef:
					{
						return global::RaltaDor.IceNet.Client.Studio.WebProxy.Interface.DocumentableItemType.RelAttrDef;
					}
				} // End of switch().

				throw new System.ArgumentException("Wrong enum value.", "input");
			} // End of function.
			#endregion

			#region DocumentableItemType Service Call Results
			/// <summary>
			/// Inverse of ToInterface_DocumentableItemType with the same six cases; both switches
			/// must stay in step when members change.
			/// </summary>
			public static global::RaltaDor.IceNet.Client.Studio.WebProxy.StudioWebService.DocumentableItemType ToWS_DocumentableItemType(RaltaDor.IceNet.Client.Studio.WebProxy.Interface.DocumentableItemType input)
			{
				switch(input)
				{
					case global::RaltaDor.IceNet.Client.Studio.WebProxy.Interface.DocumentableItemType.Package:
					{
						return global::RaltaDor.IceNet.Client.Studio.WebProxy.StudioWebService.DocumentableItemType.Package;
					}
					case global::RaltaDor.IceNet.Client.Studio.WebProxy.Interface.DocumentableItemType.AttrType:
					{
						return global::RaltaDor.IceNet.Client.Studio.WebProxy.StudioWebService.DocumentableItemType.AttrType;
					}
					case global::RaltaDor.IceNet.Client.Studio.WebProxy.Interface.DocumentableItemType.ObjType:
					{
						return global::RaltaDor.IceNet.Client.Studio.WebProxy.StudioWebService.DocumentableItemType.ObjType;
					}
					case global::RaltaDor.IceNet.Client.Studio.WebProxy.Interface.DocumentableItemType.RelType:
					{
						return global::RaltaDor.IceNet.Client.Studio.WebProxy.StudioWebService.DocumentableItemType.RelType;
					}
					case global::RaltaDor.IceNet.Client.Studio.WebProxy.Interface.DocumentableItemType.ObjAttrDef:
					{
						return global::RaltaDor.IceNet.Client.Studio.WebProxy.StudioWebService.DocumentableItemType.ObjAttrDef;
					}
					case global::RaltaDor.IceNet.Client.Studio.WebProxy.Interface.DocumentableItemType.RelAttrDef:
					{
						return global::RaltaDor.IceNet.Client.Studio.WebProxy.StudioWebService.DocumentableItemType.RelAttrDef;
					}
				} // End of switch().

				throw new System.ArgumentException("Wrong enum value.", "input");
			} // End of function.
			#endregion

			#region StudioWebService.DocumentationInfo Service Call Results
			/// <summary>
			/// Copies Id, Name, Description, FolderId and FolderName into a new Interface
			/// DocumentationInfo through ToInterface_String. There is no null check, so a null
			/// reference throws NullReferenceException.
			/// </summary>
			public static global::RaltaDor.IceNet.Client.Studio.WebProxy.Interface.DocumentationInfo ToInterface_DocumentationInfo(RaltaDor.IceNet.Client.Studio.WebProxy.StudioWebService.DocumentationInfo input)
			{
				RaltaDor.IceNet.Client.Studio.WebProxy.Interface.DocumentationInfo returnValue = new RaltaDor.IceNet.Client.Studio.WebProxy.Interface.DocumentationInfo();
				returnValue.Id = ToInterface_String(input.Id);
				returnValue.Name = ToInterface_String(input.Name);
				returnValue.Description = ToInterface_String(input.Description);
				returnValue.FolderId = ToInterface_String(input.FolderId);
				returnValue.FolderName = ToInterface_String(input.FolderName);
				return returnValue;
			} // End of function.
			#endregion

			#region DocumentationInfo Service Call Results
			/// <summary>
			/// WS-direction mirror of ToInterface_DocumentationInfo, copying the same five string
			/// properties through ToWS_String.
			/// </summary>
			public static global::RaltaDor.IceNet.Client.Studio.WebProxy.StudioWebService.DocumentationInfo ToWS_DocumentationInfo(RaltaDor.IceNet.Client.Studio.WebProxy.Interface.DocumentationInfo input)
			{
				RaltaDor.IceNet.Client.Studio.WebProxy.StudioWebService.DocumentationInfo returnValue = new RaltaDor.IceNet.Client.Studio.WebProxy.StudioWebService.DocumentationInfo();
				returnValue.Id = ToWS_String(input.Id);
				returnValue.Name = ToWS_String(input.Name);
				returnValue.Description = ToWS_String(input.Description);
				returnValue.FolderId = ToWS_String(input.FolderId);
				returnValue.FolderName = ToWS_String(input.FolderName);
				return returnValue;
			} // End of function.
			#endregion

			#region StudioWebService.DocumentationInfo[] Service Call Results
			/// <summary>
			/// Null becomes an empty array; otherwise elements are converted one by one in index
			/// order, so result length equals input length.
			/// </summary>
			public static global::RaltaDor.IceNet.Client.Studio.WebProxy.Interface.DocumentationInfo[] ToInterface_Array_DocumentationInfo(RaltaDor.IceNet.Client.Studio.WebProxy.StudioWebService.DocumentationInfo[] input)
			{
				if(input == null)
				{
					return new RaltaDor.IceNet.Client.Studio.WebProxy.Interface.DocumentationInfo[0];
				} // End of if().

				System.Collections.Generic.List<global::RaltaDor.IceNet.Client.Studio.WebProxy.Interface.DocumentationInfo> returnValues = new System.Collections.Generic.List<global::RaltaDor.IceNet.Client.Studio.WebProxy.Interface.DocumentationInfo>();
				for(int index0 = 0; index0 < input.Length; index0++)
				{
					returnValues.Add(ToInterface_DocumentationInfo(input[index0]));
				} // End of for().

				return returnValues.ToArray();
			} // End of function.
			#endregion

			#region DocumentationInfo[] Service Call Results
			/// <summary>
			/// WS-direction mirror of ToInterface_Array_DocumentationInfo: null gives an empty
			/// array, and each element goes through ToWS_DocumentationInfo.
			/// </summary>
			public static global::RaltaDor.IceNet.Client.Studio.WebProxy.StudioWebService.DocumentationInfo[] ToWS_Array_DocumentationInfo(RaltaDor.IceNet.Client.Studio.WebProxy.Interface.DocumentationInfo[] input)
			{
				if(input == null)
				{
					return new RaltaDor.IceNet.Client.Studio.WebProxy.StudioWebService.DocumentationInfo[0];
				} // End of if().

				System.Collections.Generic.List<global::RaltaDor.IceNet.Client.Studio.WebProxy.StudioWebService.DocumentationInfo> returnValues = new System.Collections.Generic.List<global::RaltaDor.IceNet.Client.Studio.WebProxy.StudioWebService.DocumentationInfo>();
				for(int index0 = 0; index0 < input.Length; index0++)
				{
					returnValues.Add(ToWS_DocumentationInfo(input[index0]));
				} // End of for().
				
				return returnValues.ToArray();
			} // End of function.
			#endregion

			#region StudioWebService.DocumentionFormat Service Call Results
			/// <summary>
			/// Maps the two DocumentionFormat members, Html and XslFo, by name; any other value
			/// throws ArgumentException.
			/// </summary>
			public static global::RaltaDor.IceNet.Client.Studio.WebProxy.Interface.DocumentionFormat ToInterface_DocumentionFormat(RaltaDor.IceNet.Client.Studio.WebProxy.StudioWebService.DocumentionFormat input)
			{
				switch(input)
				{
					case global::RaltaDor.IceNet.Client.Studio.WebProxy.StudioWebService.DocumentionFormat.Html:
					{
						return global::RaltaDor.IceNet.Client.Studio.WebProxy.Interface.DocumentionFormat.Html;
					}
					case global::RaltaDor.IceNet.Client.Studio.WebProxy.StudioWebService.DocumentionFormat.XslFo:
					{
						return global::RaltaDor.IceNet.Client.Studio.WebProxy.Interface.DocumentionFormat.XslFo;
					}
				} // End of switch().

				throw new System.ArgumentException("Wrong enum value.", "input");
			} // End of function.
			#endregion

			#region DocumentionFormat Service Call Results
			/// <summary>
			/// Inverse of ToInterface_DocumentionFormat with the same two cases.
			/// </summary>
			public static global::RaltaDor.IceNet.Client.Studio.WebProxy.StudioWebService.DocumentionFormat ToWS_DocumentionFormat(RaltaDor.IceNet.Client.Studio.WebProxy.Interface.DocumentionFormat input)
			{
				switch(input)
				{
					case global::RaltaDor.IceNet.Client.Studio.WebProxy.Interface.DocumentionFormat.Html:
					{
						return global::RaltaDor.IceNet.Client.Studio.WebProxy.StudioWebService.DocumentionFormat.Html;
					}
					case global::RaltaDor.IceNet.Client.Studio.WebProxy.Interface.DocumentionFormat.XslFo:
					{
						return global::RaltaDor.IceNet.Client.Studio.WebProxy.StudioWebService.DocumentionFormat.XslFo;
					}
				} // End of switch().

				throw new System.ArgumentException("Wrong enum value.", "input");
			} // End of function.
			#endregion

			#region StudioWebService.FileContentFilterInfo Service Call Results
			/// <summary>
			/// Unlike the ContentVersionInfo and DocumentationInfo converters, this returns null
			/// for a null input, so an absent filter stays absent across the boundary. Otherwise
			/// each flag is copied next to the value of the same stem, e.g. FilterOlderThan with
			/// OlderThan. FilterUuidUuidStartsWith is copied with UuidStartsWith, and
			/// FilterUnreferenced has no value beside it.
			/// </summary>
			public static global::RaltaDor.IceNet.Client.Studio.WebProxy.Interface.FileContentFilterInfo ToInterface_FileContentFilterInfo(RaltaDor.IceNet.Client.Studio.WebProxy.StudioWebService.FileContentFilterInfo input)
			{
				if(input == null)
				{
					return null;
				} // End of if().

				RaltaDor.IceNet.Client.Studio.WebProxy.Interface.FileContentFilterInfo returnValue = new RaltaDor.IceNet.Client.Studio.WebProxy.Interface.FileContentFilterInfo();
				returnValue.FilterOlderThan = ToInterface_Boolean(input.FilterOlderThan);
				// The dates, hashes and Uuid values are copied whatever their flags say. The flags
				// are not evaluated here, so a false flag still carries its value along.
				returnValue.OlderThan = ToInterface_DateTime(input.OlderThan);
				returnValue.FilterNewerThan = ToInterface_Boolean(input.FilterNewerThan);
				returnValue.NewerThan = ToInterface_DateTime(input.NewerThan);
				returnValue.FilterHashEquals = ToInterface_Boolean(input.FilterHashEquals);
				returnValue.HashEquals = ToInterface_String(input.HashEquals);
				returnValue.FilterHashStartsWith = ToInterface_Boolean(input.FilterHashStartsWith);
				returnValue.HashStartsWith = ToInterface_String(input.HashStartsWith);
				returnValue.FilterUnreferenced = ToInterface_Boolean(input.FilterUnreferenced);
				returnValue.FilterUuidGreaterThan = ToInterface_Boolean(input.FilterUuidGreaterThan);
				returnValue.UuidGreaterThan = ToInterface_String(input.UuidGreaterThan);
				returnValue.FilterUuidUuidStartsWith = ToInterface_Boolean(input.FilterUuidUuidStartsWith);
				returnValue.UuidStartsWith = ToInterface_String(input.UuidStartsWith);
				return returnValue;
			} // End of function.
			#endregion

			#region FileContentFilterInfo Service Call Results
			/// <summary>
			/// WS-direction mirror of ToInterface_FileContentFilterInfo: null stays null, and all
			/// thirteen properties are copied regardless of flag state.
			/// </summary>
			public static global::RaltaDor.IceNet.Client.Studio.WebProxy.StudioWebService.FileContentFilterInfo ToWS_FileContentFilterInfo(RaltaDor.IceNet.Client.Studio.WebProxy.Interface.FileContentFilterInfo input)
			{
				if(input == null)
				{
					return null;
				} // End of if().

				RaltaDor.IceNet.Client.Studio.WebProxy.StudioWebService.FileContentFilterInfo returnValue = new RaltaDor.IceNet.Client.Studio.WebProxy.StudioWebService.FileContentFilterInfo();
				returnValue.FilterOlderThan = ToWS_Boolean(input.FilterOlderThan);
				returnValue.OlderThan = ToWS_DateTime(input.OlderThan);
				returnValue.FilterNewerThan = ToWS_Boolean(input.FilterNewerThan);
				returnValue.NewerThan = ToWS_DateTime(input.NewerThan);
				returnValue.FilterHashEquals = ToWS_Boolean(input.FilterHashEquals);
				returnValue.HashEquals = ToWS_String(input.HashEquals);
				returnValue.FilterHashStartsWith = ToWS_Boolean(input.FilterHashStartsWith);
				returnValue.HashStartsWith = ToWS_String(input.HashStartsWith);
				returnValue.FilterUnreferenced = ToWS_Boolean(input.FilterUnreferenced);
				returnValue.FilterUuidGreaterThan = ToWS_Boolean(input.FilterUuidGreaterThan);
				returnValue.UuidGreaterThan = ToWS_String(input.UuidGreaterThan);
				returnValue.FilterUuidUuidStartsWith = ToWS_Boolean(input.FilterUuidUuidStartsWith);
				returnValue.UuidStartsWith = ToWS_String(input.UuidStartsWith);
				return returnValue;
			} // End of function.
			#endregion

			#region StudioWebService.FileContentInfo Service Call Results
			/// <summary>
			/// Returns null for a null input. Otherwise it copies Uuid, VaultName, Size, Hash and
			/// the four CreatedBy, CreatedOn, ChangedBy and ChangedOn strings. Because null is kept
			/// as null, the array and list converters built on this method can return collections
			/// that contain null elements.
			/// </summary>
			public static global::RaltaDor.IceNet.Client.Studio.WebProxy.Interface.FileContentInfo ToInterface_FileContentInfo(RaltaDor.IceNet.Client.Studio.WebProxy.StudioWebService.FileContentInfo input)
			{
				if(input == null)
				{
					return null;
				} // End of if().

				RaltaDor.IceNet.Client.Studio.WebProxy.Interface.FileContentInfo returnValue = new RaltaDor.IceNet.Client.Studio.WebProxy.Interface.FileContentInfo();
				returnValue.Uuid = ToInterface_String(input.Uuid);
				returnValue.VaultName = ToInterface_String(input.VaultName);
				returnValue.Size = ToInterface_Int64(input.Size);
				returnValue.Hash = ToInterface_String(input.Hash);
				returnValue.CreatedBy = ToInterface_String(input.CreatedBy);
				returnValue.CreatedOn = ToInterface_String(input.CreatedOn);
				returnValue.ChangedBy = ToInterface_String(input.ChangedBy);
				returnValue.ChangedOn = ToInterface_String(input.ChangedOn);
				return returnValue;
			} // End of function.
			#endregion

			#region FileContentInfo Service Call Results
			/// <summary>
			/// WS-direction mirror of ToInterface_FileContentInfo, with the same eight properties
			/// and the same null-to-null rule.
			/// </summary>
			public static global::RaltaDor.IceNet.Client.Studio.WebProxy.StudioWebService.FileContentInfo ToWS_FileContentInfo(RaltaDor.IceNet.Client.Studio.WebProxy.Interface.FileContentInfo input)
			{
				if(input == null)
				{
					return null;
				} // End of if().

				RaltaDor.IceNet.Client.Studio.WebProxy.StudioWebService.FileContentInfo returnValue = new RaltaDor.IceNet.Client.Studio.WebProxy.StudioWebService.FileContentInfo();
				returnValue.Uuid = ToWS_String(input.Uuid);
				returnValue.VaultName = ToWS_String(input.VaultName);
				returnValue.Size = ToWS_Int64(input.Size);
				returnValue.Hash = ToWS_String(input.Hash);
				returnValue.CreatedBy = ToWS_String(input.CreatedBy);
				returnValue.CreatedOn = ToWS_String(input.CreatedOn);
				returnValue.ChangedBy = ToWS_String(input.ChangedBy);
				returnValue.ChangedOn = ToWS_String(input.ChangedOn);
				return returnValue;
			} // End of function.
			#endregion

			#region StudioWebService.FileContentInfo[] Service Call Results
			/// <summary>
			/// A null array becomes an empty array. A null element is allowed and comes out as null
			/// at the same index, since ToInterface_FileContentInfo accepts null.
			/// </summary>
			public static global::RaltaDor.IceNet.Client.Studio.WebProxy.Interface.FileContentInfo[] ToInterface_Array_FileContentInfo(RaltaDor.IceNet.Client.Studio.WebProxy.StudioWebService.FileContentInfo[] input)
			{
				if(input == null)
				{
					return new RaltaDor.IceNet.Client.Studio.WebProxy.Interface.FileContentInfo[0];
				} // End of if().

				System.Collections.Generic.List<global::RaltaDor.IceNet.Client.Studio.WebProxy.Interface.FileContentInfo> returnValues = new System.Collections.Generic.List<global::RaltaDor.IceNet.Client.Studio.WebProxy.Interface.FileContentInfo>();
				for(int index0 = 0; index0 < input.Length; index0++)
				{
					returnValues.Add(ToInterface_FileContentInfo(input[index0]));
				} // End of for().

				return returnValues.ToArray();
			} // End of function.
			#endregion

			#region FileContentInfo[] Service Call Results
			/// <summary>
			/// WS-direction mirror of ToInterface_Array_FileContentInfo: order is kept, and null
			/// elements stay null at their index.
			/// </summary>
			public static global::RaltaDor.IceNet.Client.Studio.WebProxy.StudioWebService.FileContentInfo[] ToWS_Array_FileContentInfo(RaltaDor.IceNet.Client.Studio.WebProxy.Interface.FileContentInfo[] input)
			{
				if(input == null)
				{
					return new RaltaDor.IceNet.Client.Studio.WebProxy.StudioWebService.FileContentInfo[0];
				} // End of if().

				System.Collections.Generic.List<global::RaltaDor.IceNet.Client.Studio.WebProxy.StudioWebService.FileContentInfo> returnValues = new System.Collections.Generic.List<global::RaltaDor.IceNet.Client.Studio.WebProxy.StudioWebService.FileContentInfo>();
				for(int index0 = 0; index0 < input.Length; index0++)
				{
					returnValues.Add(ToWS_FileContentInfo(input[index0]));
				} // End of for().
				
				return returnValues.ToArray();
			} // End of function.
			#endregion

			#region StudioWebService.FileContentUsageInfo Service Call Results
			/// <summary>
			/// Returns null for a null input. Otherwise File is converted through
			/// ToInterface_ObjectInfoEx and Version through ToInterface_ContentVersionInfo. The
			/// latter does not check for null, so a usage record whose Version is a null reference
			/// throws even though the record itself is accepted.
			/// </summary>
			public static global::RaltaDor.IceNet.Client.Studio.WebProxy.Interface.FileContentUsageInfo ToInterface_FileContentUsageInfo(RaltaDor.IceNet.Client.Studio.WebProxy.StudioWebService.FileContentUsageInfo input)
			{
				if(input == null)
				{
					return null;
				} // End of if().

				RaltaDor.IceNet.Client.Studio.WebProxy.Interface.FileContentUsageInfo returnValue = new RaltaDor.IceNet.Client.Studio.WebProxy.Interface.FileContentUsageInfo();
				returnValue.File = ToInterface_ObjectInfoEx(input.File);
				returnValue.Version = ToInterface_ContentVersionInfo(input.Version);
				return returnValue;
			} // End of function.
			#endregion

			#region FileContentUsageInfo Service Call Results
			/// <summary>
			/// WS-direction mirror: null stays null, File goes through ToWS_ObjectInfoEx and
			/// Version through ToWS_ContentVersionInfo, which also does not check for null.
			/// </summary>
			public static global::RaltaDor.IceNet.Client.Studio.WebProxy.StudioWebService.FileContentUsageInfo ToWS_FileContentUsageInfo(RaltaDor.IceNet.Client.Studio.WebProxy.Interface.FileContentUsageInfo input)
			{
				if(input == null)
				{
					return null;
				} // End of if().

				RaltaDor.IceNet.Client.Studio.WebProxy.StudioWebService.FileContentUsageInfo returnValue = new RaltaDor.IceNet.Client.Studio.WebProxy.StudioWebService.FileContentUsageInfo();
				returnValue.File = ToWS_ObjectInfoEx(input.File);
				returnValue.Version = ToWS_ContentVersionInfo(input.Version);
				return returnValue;
			} // End of function.
			#endregion

			#region StudioWebService.FileContentUsageInfo[] Service Call Results
			/// <summary>
			/// Null becomes an empty array; null elements come through as null because
			/// ToInterface_FileContentUsageInfo returns null for them.
			/// </summary>
			public static global::RaltaDor.IceNet.Client.Studio.WebProxy.Interface.FileContentUsageInfo[] ToInterface_Array_FileContentUsageInfo(RaltaDor.IceNet.Client.Studio.WebProxy.StudioWebService.FileContentUsageInfo[] input)
			{
				if(input == null)
				{
					return new RaltaDor.IceNet.Client.Studio.WebProxy.Interface.FileContentUsageInfo[0];
				} // End of if().

				System.Collections.Generic.List<global::RaltaDor.IceNet.Client.Studio.WebProxy.Interface.FileContentUsageInfo> returnValues = new System.Collections.Generic.List<global::RaltaDor.IceNet.Client.Studio.WebProxy.Interface.FileContentUsageInfo>();
				for(int index0 = 0; index0 < input.Length; index0++)
				{
					returnValues.Add(ToInterface_FileContentUsageInfo(input[index0]));
				} // End of for().

				return returnValues.ToArray();
			} // End of function.
			#endregion

			#region FileContentUsageInfo[] Service Call Results
			/// <summary>
			/// WS-direction mirror of ToInterface_Array_FileContentUsageInfo, keeping length, order
			/// and null elements.
			/// </summary>
			public static global::RaltaDor.IceNet.Client.Studio.WebProxy.StudioWebService.FileContentUsageInfo[] ToWS_Array_FileContentUsageInfo(RaltaDor.IceNet.Client.Studio.WebProxy.Interface.FileContentUsageInfo[] input)
			{
				if(input == null)
				{
					return new RaltaDor.IceNet.Client.Studio.WebProxy.StudioWebService.FileContentUsageInfo[0];
				} // End of if().

				System.Collections.Generic.List<global::RaltaDor.IceNet.Client.Studio.WebProxy.StudioWebService.FileContentUsageInfo> returnValues = new System.Collections.Generic.List<global::RaltaDor.IceNet.Client.Studio.WebProxy.StudioWebService.FileContentUsageInfo>();
				for(int index0 = 0; index0 < input.Length; index0++)
				{
					returnValues.Add(ToWS_FileContentUsageInfo(input[index0]));
				} // End of for().
				
				return returnValues.ToArray();
			} // End of function.
			#endregion

			#region StudioWebService.FolderInfoEx Service Call Results
			/// <summary>
			/// Copies seven string properties, Id, Name, Description and the four Created/Changed
			/// fields, into a new Interface FolderInfoEx. input is not checked for null, so a null
			/// reference throws NullReferenceException.
			/// </summary>
			public static global::RaltaDor.IceNet.Client.Studio.WebProxy.Interface.FolderInfoEx ToInterface_FolderInfoEx(RaltaDor.IceNet.Client.Studio.WebProxy.StudioWebService.FolderInfoEx input)
			{
				RaltaDor.IceNet.Client.Studio.WebProxy.Interface.FolderInfoEx returnValue = new RaltaDor.IceNet.Client.Studio.WebProxy.Interface.FolderInfoEx();
				returnValue.Id = ToInterface_String(input.Id);
				returnValue.Name = ToInterface_String(input.Name);
				returnValue.Description = ToInterface_String(input.Description);
				returnValue.CreatedBy = ToInterface_String(input.CreatedBy);
				returnValue.CreatedOn = ToInterface_String(input.CreatedOn);
				returnValue.ChangedBy = ToInterface_String(input.ChangedBy);
				returnValue.ChangedOn = ToInterface_String(input.ChangedOn);
				return returnValue;
			} // End of function.
			#endregion

			#region FolderInfoEx Service Call Results
			/// <summary>
			/// WS-direction mirror of ToInterface_FolderInfoEx, copying the same seven properties
			/// through ToWS_String.
			/// </summary>
			public static global::RaltaDor.IceNet.Client.Studio.WebProxy.StudioWebService.FolderInfoEx ToWS_FolderInfoEx(RaltaDor.IceNet.Client.Studio.WebProxy.Interface.FolderInfoEx input)
			{
				RaltaDor.IceNet.Client.Studio.WebProxy.StudioWebService.FolderInfoEx returnValue = new RaltaDor.IceNet.Client.Studio.WebProxy.StudioWebService.FolderInfoEx();
				returnValue.Id = ToWS_String(input.Id);
				returnValue.Name = ToWS_String(input.Name);
				returnValue.Description = ToWS_String(input.Description);
				returnValue.CreatedBy = ToWS_String(input.CreatedBy);
				returnValue.CreatedOn = ToWS_String(input.CreatedOn);
				returnValue.ChangedBy = ToWS_String(input.ChangedBy);
				returnValue.ChangedOn = ToWS_String(input.ChangedOn);
				return returnValue;
			} // End of function.
			#endregion

			#region StudioWebService.FolderInfoEx[] Service Call Results
			/// <summary>
			/// Null becomes an empty array; otherwise each folder is converted in index order, so
			/// two folders in give two folders out in the same order.
			/// </summary>
			public static global::RaltaDor.IceNet.Client.Studio.WebProxy.Interface.FolderInfoEx[] ToInterface_Array_FolderInfoEx(RaltaDor.IceNet.Client.Studio.WebProxy.StudioWebService.FolderInfoEx[] input)
			{
				if(input == null)
				{
					return new RaltaDor.IceNet.Client.Studio.WebProxy.Interface.FolderInfoEx[0];
				} // End of if().

				System.Collections.Generic.List<global::RaltaDor.IceNet.Client.Studio.WebProxy.Interface.FolderInfoEx> returnValues = new System.Collections.Generic.List<global::RaltaDor.IceNet.Client.Studio.WebProxy.Interface.FolderInfoEx>();
				for(int index0 = 0; index0 < input.Length; index0++)
				{
					returnValues.Add(ToInterface_FolderInfoEx(input[index0]));
				} // End of for().

				return returnValues.ToArray();
			} // End of function.
			#endregion

			#region FolderInfoEx[] Service Call Results
			/// <summary>
			/// WS-direction mirror of ToInterface_Array_FolderInfoEx, with the same null and order
			/// rules.
			/// </summary>
			public static global::RaltaDor.IceNet.Client.Studio.WebProxy.StudioWebService.FolderInfoEx[] ToWS_Array_FolderInfoEx(RaltaDor.IceNet.Client.Studio.WebProxy.Interface.FolderInfoEx[] input)
			{
				if(input == null)
				{
					return new RaltaDor.IceNet.Client.Studio.WebProxy.StudioWebService.FolderInfoEx[0];
				} // End of if().

				System.Collections.Generic.List<global::RaltaDor.IceNet.Client.Studio.WebProxy.StudioWebService.FolderInfoEx> returnValues = new System.Collections.Generic.List<global::RaltaDor.IceNet.Client.Studio.WebProxy.StudioWebService.FolderInfoEx>();
				for(int index0 = 0; index0 < input.Length; index0++)
				{
					returnValues.Add(ToWS_FolderInfoEx(input[index0]));
				} // End of for().
				
				return returnValues.ToArray();
			} // End of function.
			#endregion

			#region Int32 Service Call Results
			/// <summary>
			/// Both sides use int, so the value is returned unchanged; no clamping or overflow can
			/// occur.
			/// </summary>
			public static int ToInterface_Int32(int input)
			{
				return input;
			} // End of function.
			/// <summary>
			/// Pass-through in the WS direction, e.g. -1 stays -1.
			/// </summary>
			public static int ToWS_Int32(int input)
			{
				return input;
			} // End of function.
			#endregion

			#region Int64 Service Call Results
			/// <summary>
			/// Keeps the full 64-bit range, so Size, Version and the NumberRangeInfo bounds are
			/// never narrowed; long.MaxValue comes back as long.MaxValue.
			/// </summary>
			public static long ToInterface_Int64(long input)
			{
				return input;
			} // End of function.
			/// <summary>
			/// WS-direction pass-through for 64-bit values.
			/// </summary>
			public static long ToWS_Int64(long input)
			{
				return input;
			} // End of function.
			#endregion

			#region Int64[] Service Call Results
			/// <summary>
			/// Same rule as the byte array converters: null becomes a new empty array, and any
			/// other array is returned as the same reference, not a copy.
			/// </summary>
			public static long[] ToInterface_Array_Int64(long[] input)
			{
				if(input == null)
				{
					return new System.Int64[0];
				} // End of if().

				return input;
			} // End of function.
			#endregion

			#region long[] Service Call Results
			/// <summary>
			/// WS-direction counterpart of ToInterface_Array_Int64, with the same null-to-empty
			/// rule and reference return.
			/// </summary>
			public static long[] ToWS_Array_Int64(long[] input)
			{
				if(input == null)
				{
					return new long[0];
				} // End of if().

				return input;
			} // End of function.
			#endregion

			#region List<StudioWebService.FileContentInfo>[] Service Call Results
			/// <summary>
			/// Returns a List instead of an array. Null gives a new empty list; otherwise each
			/// element is converted in order through ToInterface_FileContentInfo, and null elements
			/// stay null.
			/// </summary>
			public static System.Collections.Generic.List<global::RaltaDor.IceNet.Client.Studio.WebProxy.Interface.FileContentInfo> ToInterface_List_FileContentInfo(RaltaDor.IceNet.Client.Studio.WebProxy.StudioWebService.FileContentInfo[] input)
			{
				if(input == null)
				{
					return new System.Collections.Generic.List<RaltaDor.IceNet.Client.Studio.WebProxy.Interface.FileContentInfo>();
				} // End of if().

				// The result is already the List the caller receives, so it is returned without
				// the ToArray copy the array converters make.
				System.Collections.Generic.List<global::RaltaDor.IceNet.Client.Studio.WebProxy.Interface.FileContentInfo> returnValues = new System.Collections.Generic.List<global::RaltaDor.IceNet.Client.Studio.WebProxy.Interface.FileContentInfo>();
				for(int index0 = 0; index0 < input.Length; index0++)
				{
					returnValues.Add(ToInterface_FileContentInfo(input[index0]));
				} // End of for().

				return returnValues;
			} // End of function.
			#endregion

			#region List<FileContentInfo>[] Service Call Results
			/// <summary>
			/// Converts an Interface list back to a service array, looping up to Count; a null list
			/// becomes an empty array. Order is kept, so a 2-element array passed through
			/// ToInterface_List_FileContentInfo and then this method gives 2 records in their
			/// original order.
			/// </summary>
			public static global::RaltaDor.IceNet.Client.Studio.WebProxy.StudioWebService.FileContentInfo[] ToWS_List_FileContentInfo(System.Collections.Generic.List<global::RaltaDor.IceNet.Client.Studio.WebProxy.Interface.FileContentInfo> input)
			{
				if(input == null)
				{
					return new RaltaDor.IceNet.Client.Studio.WebProxy.StudioWebService.FileContentInfo[0];
				} // End of if().

				System.Collections.Generic.List<global::RaltaDor.IceNet.Client.Studio.WebProxy.StudioWebService.FileContentInfo> returnValues = new System.Collections.Generic.List<global::RaltaDor.IceNet.Client.Studio.WebProxy.StudioWebService.FileContentInfo>();
				for(int index0 = 0; index0 < input.Count; index0++)
				{
					returnValues.Add(ToWS_FileContentInfo(input[index0]));
				} // End of for().
				
				return returnValues.ToArray();
			} // End of function.
			#endregion

			#region StudioWebService.NumberRangeInfo Service Call Results
			/// <summary>
			/// Copies Id, Name, DisplayName and Description through ToInterface_String, and
			/// MinValue and MaxValue through the Int64 pass-through. The bounds are copied as given
			/// with no ordering enforced, so 10 and 5 arrive as 10 and 5. There is no null check on
			/// input.
			/// </summary>
			public static global::RaltaDor.IceNet.Client.Studio.WebProxy.Interface.NumberRangeInfo ToInterface_NumberRangeInfo(RaltaDor.IceNet.Client.Studio.WebProxy.StudioWebService.NumberRangeInfo input)
			{
				RaltaDor.IceNet.Client.Studio.WebProxy.Interface.NumberRangeInfo returnValue = new RaltaDor.IceNet.Client.Studio.WebProxy.Interface.NumberRangeInfo();
				returnValue.Id = ToInterface_String(input.Id);
				returnValue.Name = ToInterface_String(input.Name);
				returnValue.DisplayName = ToInterface_String(input.DisplayName);
				returnValue.Description = ToInterface_String(input.Description);
				returnValue.MinValue = ToInterface_Int64(input.MinValue);
				returnValue.MaxValue = ToInterface_Int64(input.MaxValue);
				return returnValue;
			} // End of function.
			#endregion

			#region NumberRangeInfo Service Call Results
			/// <summary>
			/// WS-direction mirror of ToInterface_NumberRangeInfo, copying the same six properties;
			/// the bounds go out unchanged and unchecked.
			/// </summary>
			public static global::RaltaDor.IceNet.Client.Studio.WebProxy.StudioWebService.NumberRangeInfo ToWS_NumberRangeInfo(RaltaDor.IceNet.Client.Studio.WebProxy.Interface.NumberRangeInfo input)
			{
				RaltaDor.IceNet.Client.Studio.WebProxy.StudioWebService.NumberRangeInfo returnValue = new RaltaDor.IceNet.Client.Studio.WebProxy.StudioWebService.NumberRangeInfo();
				returnValue.Id = ToWS_String(input.Id);
				returnValue.Name = ToWS_String(input.Name);
				returnValue.DisplayName = ToWS_String(input.DisplayName);
				returnValue.Description = ToWS_String(input.Description);
				returnValue.MinValue = ToWS_Int64(input.MinValue);
				returnValue.MaxValue = ToWS_Int64(input.MaxValue);
				return returnValue;
			} // End of function.
			#endregion
			#endregion
			#endregion
		} // End of class.
	} // End of partial class.
} // End of namespace.
