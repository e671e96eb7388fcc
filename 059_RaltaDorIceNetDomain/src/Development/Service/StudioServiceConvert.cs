/*
 * Translates values between the core model and database layers, the development business objects
 * and the web-service types used here, mostly as pairs of methods named Md2Ws/Ws2Md or
 * Db2Ws/Ws2Db. Enum pairs are mapped by explicit switch statements that throw on any value without
 * a case, so both sides must gain members together. Record conversions either build new info
 * objects or fill one the caller supplies. They flatten nested type data into plain fields and
 * turn timestamps into strings through DateTimeUtils. Attribute values travel as invariant-culture
 * strings: AttrValueWs2Md parses them into boxed CLR values and AttrValueMd2Ws writes them back.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Globalization;

using RaltaDor.IceNet.Core;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Model.File;

using RaltaDor.IceNet.Core.Database.UserManagement;

using RaltaDor.IceNet.Sdk.Utils;
using System.Linq;

namespace RaltaDor.IceNet.Domain.Development.Service
{
	/// <summary>
	/// Holds no state between calls. ObjectMd2Ws, RelationshipMd2Ws and FolderMd2Ws write into
	/// their ref argument, and RelationshipPropsWs2Md writes onto the model relationship. Every
	/// other method only returns a result.
	/// </summary>
	public static class StudioServiceConvert
	{
		//------------------------------------------ relationship direction ----------------------------------------

		// convert model relationship direction to service relationship direction
		//******************************************
		public static RaltaDor.IceNet.Domain.Development.Service.RelDirection RelDirectionMd2Ws(RaltaDor.IceNet.Core.Model.RelDirection direction)
		{
			// The Forward start value only satisfies definite assignment: each listed case
			// overwrites it, and any other value, such as an out-of-range integer cast to the
			// enum, reaches the default case and throws ApplicationException. The same pattern
			// repeats in the enum converters below.
			RaltaDor.IceNet.Domain.Development.Service.RelDirection result = RaltaDor.IceNet.Domain.Development.Service.RelDirection.Forward;
			switch (direction)
			{
				case RaltaDor.IceNet.Core.Model.RelDirection.Forward:
					result = RaltaDor.IceNet.Domain.Development.Service.RelDirection.Forward;
					break;
				case RaltaDor.IceNet.Core.Model.RelDirection.Reverse:
					result = RaltaDor.IceNet.Domain.Development.Service.RelDirection.Reverse;
					break;
				default:
					throw new System.ApplicationException("RelDirectionMd2Ws: value type mismatch");
			}
			return result;
		}

		// convert service relationship direction to model relationship direction (System.Enum)
		public static RaltaDor.IceNet.Core.Model.RelDirection RelDirectionWs2Md(RaltaDor.IceNet.Domain.Development.Service.RelDirection direction)
		{
			// Mirror of RelDirectionMd2Ws, so a round trip through both methods returns the
			// starting value for each of the two listed members.
			RaltaDor.IceNet.Core.Model.RelDirection result = RaltaDor.IceNet.Core.Model.RelDirection.Forward;
			switch (direction)
			{
				case RaltaDor.IceNet.Domain.Development.Service.RelDirection.Forward:
					result = RaltaDor.IceNet.Core.Model.RelDirection.Forward;
					break;
				case RaltaDor.IceNet.Domain.Development.Service.RelDirection.Reverse:
					result = RaltaDor.IceNet.Core.Model.RelDirection.Reverse;
					break;
				default:
					throw new System.ApplicationException("RelDirectionWs2Md: value type mismatch");
			}
			return result;
		}


		//------------------------------------------ bulk relationship direction ----------------------------------------

		// convert model relationship direction to service relationship direction
		//******************************************
		public static RaltaDor.IceNet.Domain.Development.Service.Direction DirectionMd2Ws(RaltaDor.IceNet.Core.Model.Direction direction)
		{
			// Same pattern for the From/To pair. Only these two members have cases, so any other
			// value throws ApplicationException instead of quietly becoming From.
			RaltaDor.IceNet.Domain.Development.Service.Direction result = RaltaDor.IceNet.Domain.Development.Service.Direction.From;
			switch (direction)
			{
				case RaltaDor.IceNet.Core.Model.Direction.From:
					result = RaltaDor.IceNet.Domain.Development.Service.Direction.From;
					break;
				case RaltaDor.IceNet.Core.Model.Direction.To:
					result = RaltaDor.IceNet.Domain.Development.Service.Direction.To;
					break;
				default:
					throw new System.ApplicationException("DirectionMd2Ws: value type mismatch");
			}
			return result;
		}

		// convert service relationship direction to model relationship direction (System.Enum)
		public static RaltaDor.IceNet.Core.Model.Direction DirectionWs2Md(RaltaDor.IceNet.Domain.Development.Service.Direction direction)
		{
			RaltaDor.IceNet.Core.Model.Direction result = RaltaDor.IceNet.Core.Model.Direction.From;
			switch (direction)
			{
				case RaltaDor.IceNet.Domain.Development.Service.Direction.From:
					result = RaltaDor.IceNet.Core.Model.Direction.From;
					break;
				case RaltaDor.IceNet.Domain.Development.Service.Direction.To:
					result = RaltaDor.IceNet.Core.Model.Direction.To;
					break;
				default:
					throw new System.ApplicationException("DirectionWs2Md: value type mismatch");
			}
			return result;
		}

		//----------------------------------------------------- AttributeStorageType -----------------------------------------------------

		// convert model standard/bulk type to web-service type
		public static RaltaDor.IceNet.Domain.Development.Service.AttrStorageType AttrStorageTypeMd2Ws(RaltaDor.IceNet.Core.Model.AttrStorageType attrStorageType)
		{
			// The three storage kinds Standard, Bulk and Table map one to one. The exception text
			// says ConvertModelAttrStorageType, which is the string to search for in logs rather
			// than this method's name.
			RaltaDor.IceNet.Domain.Development.Service.AttrStorageType result = RaltaDor.IceNet.Domain.Development.Service.AttrStorageType.Standard;
			switch (attrStorageType)
			{
				case RaltaDor.IceNet.Core.Model.AttrStorageType.Standard:
					result = RaltaDor.IceNet.Domain.Development.Service.AttrStorageType.Standard;
					break;
				case RaltaDor.IceNet.Core.Model.AttrStorageType.Bulk:
					result = RaltaDor.IceNet.Domain.Development.Service.AttrStorageType.Bulk;
					break;
				case RaltaDor.IceNet.Core.Model.AttrStorageType.Table:
					result = RaltaDor.IceNet.Domain.Development.Service.AttrStorageType.Table;
					break;					
				default:
					throw new System.ApplicationException("ConvertModelAttrStorageType: storage type mismatch");
			}
			return result;
		}

		// convert web service standard/bulk type to model type
		public static RaltaDor.IceNet.Core.Model.AttrStorageType AttrStorageTypeWs2Md(RaltaDor.IceNet.Domain.Development.Service.AttrStorageType attrStorageType)
		{
			// Reverse of AttrStorageTypeMd2Ws. Its failure text is
			// ConvertWebServiceAttrStorageType.
			Core.Model.AttrStorageType result = RaltaDor.IceNet.Core.Model.AttrStorageType.Standard;
			switch (attrStorageType)
			{
				case RaltaDor.IceNet.Domain.Development.Service.AttrStorageType.Standard:
					result = RaltaDor.IceNet.Core.Model.AttrStorageType.Standard;
					break;
				case RaltaDor.IceNet.Domain.Development.Service.AttrStorageType.Bulk:
					result = RaltaDor.IceNet.Core.Model.AttrStorageType.Bulk;
					break;
				case RaltaDor.IceNet.Domain.Development.Service.AttrStorageType.Table:
					result = RaltaDor.IceNet.Core.Model.AttrStorageType.Table;
					break;					
				default:
					throw new System.ApplicationException("ConvertWebServiceAttrStorageType: storage type mismatch");
			}
			return result;
		}

		public static RaltaDor.IceNet.Domain.Development.Service.Cardinality CardinalityMd2Ws(RaltaDor.IceNet.Core.Model.Cardinality card)
		{
			// Five cardinalities map by name one to one. The C1 start value is never returned for
			// an unlisted input, because the default case throws.
			RaltaDor.IceNet.Domain.Development.Service.Cardinality result = RaltaDor.IceNet.Domain.Development.Service.Cardinality.C1;
			switch (card)
			{
				case RaltaDor.IceNet.Core.Model.Cardinality.Aggregation:
					result = RaltaDor.IceNet.Domain.Development.Service.Cardinality.Aggregation;
					break;

				case RaltaDor.IceNet.Core.Model.Cardinality.C1:
					result = RaltaDor.IceNet.Domain.Development.Service.Cardinality.C1;
					break;

				case RaltaDor.IceNet.Core.Model.Cardinality.C0_1:
					result = RaltaDor.IceNet.Domain.Development.Service.Cardinality.C0_1;
					break;
					
				case RaltaDor.IceNet.Core.Model.Cardinality.C0_n:
					result = RaltaDor.IceNet.Domain.Development.Service.Cardinality.C0_n;
					break;

				case RaltaDor.IceNet.Core.Model.Cardinality.C1_n:
					result = RaltaDor.IceNet.Domain.Development.Service.Cardinality.C1_n;
					break;

				default:
					throw new System.ApplicationException("ConvertCardinalityMd2Ws mismatch");
			}
			return result;
		}

		public static RaltaDor.IceNet.Core.Model.Cardinality CardinalityWs2Md(RaltaDor.IceNet.Domain.Development.Service.Cardinality card)
		{
			// Reverse of CardinalityMd2Ws with the same five cases.
			RaltaDor.IceNet.Core.Model.Cardinality result = RaltaDor.IceNet.Core.Model.Cardinality.C1;
			switch (card)
			{
				case RaltaDor.IceNet.Domain.Development.Service.Cardinality.Aggregation:
					result = RaltaDor.IceNet.Core.Model.Cardinality.Aggregation;
					break;

				case RaltaDor.IceNet.Domain.Development.Service.Cardinality.C1:
					result = RaltaDor.IceNet.Core.Model.Cardinality.C1;
					break;

				case RaltaDor.IceNet.Domain.Development.Service.Cardinality.C0_1:
					result = RaltaDor.IceNet.Core.Model.Cardinality.C0_1;
					break;
					
				case RaltaDor.IceNet.Domain.Development.Service.Cardinality.C0_n:
					result = RaltaDor.IceNet.Core.Model.Cardinality.C0_n;
					break;

				case RaltaDor.IceNet.Domain.Development.Service.Cardinality.C1_n:
					result = RaltaDor.IceNet.Core.Model.Cardinality.C1_n;
					break;

				default:
					throw new System.ApplicationException("ConvertCardinalityWs2Md mismatch");
			}
			return result;
		}
		
		

		/**********************************/

		public static RaltaDor.IceNet.Core.Database.PartyType PartyTypeWs2Db(PartyType partyType)
		{
			// Unlike the model converters above, the party, vault and authorized-item converters
			// throw plain System.Exception. A caller that catches only ApplicationException will
			// therefore not catch these mismatches.
			RaltaDor.IceNet.Core.Database.PartyType result = RaltaDor.IceNet.Core.Database.PartyType.Role;
			switch (partyType)
			{
				case PartyType.Group:
					result = RaltaDor.IceNet.Core.Database.PartyType.Group;
					break;

				case PartyType.Role:
					result = RaltaDor.IceNet.Core.Database.PartyType.Role;
					break;

				case PartyType.User:
					result = RaltaDor.IceNet.Core.Database.PartyType.User;
					break;
				default:
					throw new System.Exception("ConvertPartyTypeWs2Db: mismatch");

			}
			return result;
		}

		public static PartyType PartyTypeDb2Ws(RaltaDor.IceNet.Core.Database.PartyType partyType)
		{
			// Reverse of PartyTypeWs2Db. The Role start value is always overwritten or replaced by
			// the exception.
			PartyType result = PartyType.Role;
			switch (partyType)
			{
				case RaltaDor.IceNet.Core.Database.PartyType.Group:
					result = PartyType.Group;
					break;

				case RaltaDor.IceNet.Core.Database.PartyType.Role:
					result = PartyType.Role;
					break;

				case RaltaDor.IceNet.Core.Database.PartyType.User:
					result = PartyType.User;
					break;

				default:
					throw new System.Exception("ConvertWebServicePartyType: mismatch");
			}
			return result;
		}

		/**********************************/

		public static PolicyClassInfo PolicyClassDb2WsInfo(RaltaDor.IceNet.Core.Database.IPolicyClass dbPolicyClass)
		{
			// Copies four fields into a new PolicyClassInfo. A null dbPolicyClass throws
			// NullReferenceException on the first read.
			return new PolicyClassInfo
				       {
					       Id = dbPolicyClass.Id,
					       Name = dbPolicyClass.Name,
					       DisplayName = dbPolicyClass.DisplayName,
					       Description = dbPolicyClass.Description
				       };
		}

		public static PolicyInfo PolicyDb2WsInfo(RaltaDor.IceNet.Core.Database.IPolicy dbPolicy)
		{
			// Does not set PolicyClass. PoliciesDb2WsInfo fills it in afterwards, so a caller
			// using this method alone gets a PolicyInfo without its class.
			return new PolicyInfo
				       {
					       Id = dbPolicy.Id,
					       Name = dbPolicy.Name,
					       Description = dbPolicy.Description
				       };
		}

		public static PolicyInfo[] PoliciesDb2WsInfo(RaltaDor.IceNet.Core.Database.IPolicy[] dbPolicies)
		{
			// A cache of converted policy classes, keyed by class Id and scoped to this one call,
			// so policies sharing a class share one PolicyClassInfo instance in the result.
			// Example: classes A, B, A give two PolicyClassInfo objects, and the first and third
			// PolicyInfo point at the same one.
			Dictionary<String, PolicyClassInfo> policyClasses = new Dictionary<string, PolicyClassInfo>();

			// ToArray runs the lambda at once, in input order, while the cache is still in scope.
			// A null array throws ArgumentNullException from Select, and an empty array gives an
			// empty result.
			return dbPolicies.Select(
				dbPolicy =>
					{
						PolicyInfo policyInfo = PolicyDb2WsInfo(dbPolicy);
						// Get policy class, reusing already converted ones
						if (!policyClasses.TryGetValue(dbPolicy.PolicyClass.Id, out PolicyClassInfo policyClassInfo))
						{
							policyClassInfo = PolicyClassDb2WsInfo(dbPolicy.PolicyClass);
							policyClasses.Add(policyClassInfo.Id, policyClassInfo);
						}
						policyInfo.PolicyClass = policyClassInfo;
						
						return policyInfo;
					})
						.ToArray();
		}

		public static QualificationAssignmentInfo QualificationAssignmentDb2Ws(RaltaDor.IceNet.Core.Database.QualificationEntry dbQualificationEntry)
		{
			// Flat field copy. PartyType goes through PartyTypeDb2Ws, so an unmapped party type
			// aborts the whole conversion with System.Exception.
			return new QualificationAssignmentInfo
				       {
					       PartyId = dbQualificationEntry.PartyId,
					       PartyName = dbQualificationEntry.PartyName,
					       PartyType = PartyTypeDb2Ws(dbQualificationEntry.PartyType),
					       QualificationDisplayName = dbQualificationEntry.QualificationDisplayName,
					       QualificationId = dbQualificationEntry.QualificationId,
					       QualificationName = dbQualificationEntry.QualificationName
				       };
		}

		public static RaltaDor.IceNet.Core.Database.QualificationEntry QualificationAssignmentWs2Db(QualificationAssignmentInfo wsQualificationAssignment)
		{
			// Inverse of QualificationAssignmentDb2Ws, using PartyTypeWs2Db for the one enum
			// field.
			return new RaltaDor.IceNet.Core.Database.QualificationEntry
				       {
					       PartyId = wsQualificationAssignment.PartyId,
					       PartyName = wsQualificationAssignment.PartyName,
					       PartyType = PartyTypeWs2Db(wsQualificationAssignment.PartyType),
					       QualificationDisplayName = wsQualificationAssignment.QualificationDisplayName,
					       QualificationId = wsQualificationAssignment.QualificationId,
					       QualificationName = wsQualificationAssignment.QualificationName
				       };
		}

		/**********************************/

		public static RaltaDor.IceNet.Core.Database.VaultType VaultTypeWs2Db(VaultType vaultType)
		{
			// The three vault kinds map one to one. Any other value throws System.Exception.
			RaltaDor.IceNet.Core.Database.VaultType result = RaltaDor.IceNet.Core.Database.VaultType.DatabaseVault;
			switch (vaultType)
			{
				case VaultType.DatabaseVault:
					result = RaltaDor.IceNet.Core.Database.VaultType.DatabaseVault;
					break;
				case VaultType.FileVault:
					result = RaltaDor.IceNet.Core.Database.VaultType.FileVault;
					break;
				case VaultType.CryptoVault:
					result = RaltaDor.IceNet.Core.Database.VaultType.CryptoVault;
					break;
				default:
					throw new System.Exception("ConvertVaultTypeWs2Db: mismatch");

			}
			return result;
		}

		public static VaultType VaultTypeDb2Ws(RaltaDor.IceNet.Core.Database.VaultType vaultType)
		{
			// Reverse of VaultTypeWs2Db with the same three cases.
			VaultType result = VaultType.DatabaseVault;
			switch (vaultType)
			{
				case RaltaDor.IceNet.Core.Database.VaultType.DatabaseVault:
					result = VaultType.DatabaseVault;
					break;
				case RaltaDor.IceNet.Core.Database.VaultType.FileVault:
					result = VaultType.FileVault;
					break;
				case RaltaDor.IceNet.Core.Database.VaultType.CryptoVault:
					result = VaultType.CryptoVault;
					break;
				default:
					throw new System.Exception("ConvertVaultTypeDb2Ws: mismatch");
			}
			return result;
		}


		/**********************************/

		public static FileContentInfo FileContentDb2Ws(RaltaDor.IceNet.Core.Database.FileContent sFileContent)
		{
			// Timestamps become strings through DateTimeUtils.SerializeUtc. The other fields are
			// copied as they are.
			return new FileContentInfo
				       {
					       Uuid = sFileContent.Uuid,
					       VaultName = sFileContent.VaultName,
					       Size = sFileContent.Size,
					       Hash = sFileContent.Hash,
					       CreatedBy = sFileContent.CreatedBy,
					       CreatedOn = DateTimeUtils.SerializeUtc(sFileContent.CreatedOn),
					       ChangedBy = sFileContent.ChangedBy,
					       ChangedOn = DateTimeUtils.SerializeUtc(sFileContent.ChangedOn)
				       };
		}

		/**********************************/

		public static RaltaDor.IceNet.Core.Database.AuthorizedItemType AuthItemTypeWs2Db(AuthorizedItemType itemType)
		{
			// result has no start value, so the compiler requires every case to assign it or
			// throw. A new case that forgets the assignment will not compile.
			RaltaDor.IceNet.Core.Database.AuthorizedItemType result;

			switch (itemType)
			{
				case AuthorizedItemType.Folder:
					result = RaltaDor.IceNet.Core.Database.AuthorizedItemType.Folder;
					break;
				case AuthorizedItemType.Package:
					result = RaltaDor.IceNet.Core.Database.AuthorizedItemType.Package;
					break;
				case AuthorizedItemType.Party:
					result = RaltaDor.IceNet.Core.Database.AuthorizedItemType.Party;
					break;
				case AuthorizedItemType.Profile:
					result = RaltaDor.IceNet.Core.Database.AuthorizedItemType.Profile;
					break;
				case AuthorizedItemType.Object:
					result = RaltaDor.IceNet.Core.Database.AuthorizedItemType.Object;
					break;
				case AuthorizedItemType.Policy:
					result = RaltaDor.IceNet.Core.Database.AuthorizedItemType.Policy;
					break;

				default:
					throw new System.Exception("Wrong parameter");
			}

			return result;
		}

		public static AuthorizedItemType AuthItemTypeDb2Ws(RaltaDor.IceNet.Core.Database.AuthorizedItemType itemType)
		{
			// Reverse of AuthItemTypeWs2Db over the same six members, with the same
			// definite-assignment guard.
			AuthorizedItemType result;

			switch (itemType)
			{
				case RaltaDor.IceNet.Core.Database.AuthorizedItemType.Folder:
					result = AuthorizedItemType.Folder;
					break;
				case RaltaDor.IceNet.Core.Database.AuthorizedItemType.Package:
					result = AuthorizedItemType.Package;
					break;
				case RaltaDor.IceNet.Core.Database.AuthorizedItemType.Party:
					result = AuthorizedItemType.Party;
					break;
				case RaltaDor.IceNet.Core.Database.AuthorizedItemType.Profile:
					result = AuthorizedItemType.Profile;
					break;
				case RaltaDor.IceNet.Core.Database.AuthorizedItemType.Object:
					result = AuthorizedItemType.Object;
					break;
				case RaltaDor.IceNet.Core.Database.AuthorizedItemType.Policy:
					result = AuthorizedItemType.Policy;
					break;

				default:
					throw new System.Exception("ConvertAuthItemTypeDb2Ws: Wrong parameter");
			}

			return result;
		}

		public static DocumentableItemType DocumentableItemTypeDev2Ws(RaltaDor.IceNet.Domain.Development.BusinessObjects.DocumentableItemType itemType)
		{
			// The six documentable item kinds map by name. Any other value throws
			// System.Exception.
			DocumentableItemType result = RaltaDor.IceNet.Domain.Development.Service.DocumentableItemType.Package;

			switch (itemType)
			{
				case RaltaDor.IceNet.Domain.Development.BusinessObjects.DocumentableItemType.AttrType:
					result = RaltaDor.IceNet.Domain.Development.Service.DocumentableItemType.AttrType;
					break;

				case RaltaDor.IceNet.Domain.Development.BusinessObjects.DocumentableItemType.ObjAttrDef:
					result = RaltaDor.IceNet.Domain.Development.Service.DocumentableItemType.ObjAttrDef;
					break;

				case RaltaDor.IceNet.Domain.Development.BusinessObjects.DocumentableItemType.ObjType:
					result = RaltaDor.IceNet.Domain.Development.Service.DocumentableItemType.ObjType;
					break;

				case RaltaDor.IceNet.Domain.Development.BusinessObjects.DocumentableItemType.Package:
					result = RaltaDor.IceNet.Domain.Development.Service.DocumentableItemType.Package;
					break;

				case RaltaDor.IceNet.Domain.Development.BusinessObjects.DocumentableItemType.RelAttrDef:
					result = RaltaDor.IceNet.Domain.Development.Service.DocumentableItemType.RelAttrDef;
					break;

				case RaltaDor.IceNet.Domain.Development.BusinessObjects.DocumentableItemType.RelType:
					result = RaltaDor.IceNet.Domain.Development.Service.DocumentableItemType.RelType;
					break;

				default:
					throw new System.Exception("ConvertDocumentationItemTypeDev2Ws: Wront parameter");
			}
			
			return result;
		}

		public static RaltaDor.IceNet.Domain.Development.BusinessObjects.DocumentableItemType DocumentableItemTypeWs2Dev(DocumentableItemType itemType)
		{
			// This direction has no default case. A value that matches none of the six cases
			// returns the Package start value instead of throwing, unlike
			// DocumentableItemTypeDev2Ws.
			RaltaDor.IceNet.Domain.Development.BusinessObjects.DocumentableItemType result = RaltaDor.IceNet.Domain.Development.BusinessObjects.DocumentableItemType.Package;

			switch (itemType)
			{
				case RaltaDor.IceNet.Domain.Development.Service.DocumentableItemType.AttrType:
					result = RaltaDor.IceNet.Domain.Development.BusinessObjects.DocumentableItemType.AttrType;
					break;

				case RaltaDor.IceNet.Domain.Development.Service.DocumentableItemType.ObjAttrDef:
					result = RaltaDor.IceNet.Domain.Development.BusinessObjects.DocumentableItemType.ObjAttrDef;
					break;

				case RaltaDor.IceNet.Domain.Development.Service.DocumentableItemType.ObjType:
					result = RaltaDor.IceNet.Domain.Development.BusinessObjects.DocumentableItemType.ObjType;
					break;

				case RaltaDor.IceNet.Domain.Development.Service.DocumentableItemType.Package:
					result = RaltaDor.IceNet.Domain.Development.BusinessObjects.DocumentableItemType.Package;
					break;

				case RaltaDor.IceNet.Domain.Development.Service.DocumentableItemType.RelAttrDef:
					result = RaltaDor.IceNet.Domain.Development.BusinessObjects.DocumentableItemType.RelAttrDef;
					break;

				case RaltaDor.IceNet.Domain.Development.Service.DocumentableItemType.RelType:
					result = RaltaDor.IceNet.Domain.Development.BusinessObjects.DocumentableItemType.RelType;
					break;

			}
			return result;
		}
		#region ----------------------------------------- attribute values

		// Convert a WebService attribute value to a model attribute value (for C# clients)
		public static System.Object AttrValueWs2Md(RaltaDor.IceNet.Core.Model.AttrValueType valueType, String attrValue)
		{
			// Passes isBulk as false, so string and enum values longer than 256 characters come
			// back truncated.
			return StudioServiceConvert.AttrValueWs2Md(valueType, attrValue, false);
		}

		// Convert a string to a model value
		public static System.Object AttrValueWs2Md(RaltaDor.IceNet.Core.Model.AttrValueType valueType, String attrValue, bool isBulk)
		{
			// Chooses the target CLR type from valueType and boxes the value as string, bool,
			// Int64, double or DateTime. The caller must unbox to exactly that type.
			object result = null;
			if ((valueType == RaltaDor.IceNet.Core.Model.AttrValueType.String) || (valueType == RaltaDor.IceNet.Core.Model.AttrValueType.Enum))
			{
				// Non-bulk text is capped at 256 characters, so a 300-character input returns its
				// first 256, while bulk text is returned whole. A null attrValue throws
				// NullReferenceException here when not bulk, and passes through as null when bulk.
				if ((false == isBulk) && (attrValue.Length > 256))
				{
					result = attrValue.Substring(0, 256);
				}
				else
				{
					result = attrValue;
				}
			}
			else if (valueType == RaltaDor.IceNet.Core.Model.AttrValueType.Bool)
			{
				// Only "true", in any letter case, gives true. "1", "yes", an empty string or null
				// all give false without raising an error.
				result = (string.Equals(attrValue, "true", StringComparison.OrdinalIgnoreCase)) ? true : false ;
			}
			else if (valueType == RaltaDor.IceNet.Core.Model.AttrValueType.Integer)
			{
				// An empty string yields 0, boxed as Int64 because the conditional's type is
				// Int64. Non-numeric text throws FormatException. Null is not equal to "", so it
				// reaches Int64.Parse and throws ArgumentNullException.
				result = (attrValue != "") ? Int64.Parse(attrValue, CultureInfo.InvariantCulture) : 0;
			}
			else if (valueType == RaltaDor.IceNet.Core.Model.AttrValueType.Real)
			{
				// A comma is treated as the decimal separator only when no dot is present. "3,5"
				// becomes "3.5" and parses to 3.5, and "1,234" becomes 1.234. "1,234.5" keeps its
				// comma, which invariant parsing accepts as a thousands separator, giving 1234.5.
				if (attrValue.IndexOf('.') < 0)
				{
					attrValue = attrValue.Replace(',', '.');
				}
				// An empty string yields a boxed double 0.0, since the conditional's type is
				// double. A null value has already thrown at IndexOf above.
				result = (attrValue != "") ? Double.Parse(attrValue, CultureInfo.InvariantCulture) : 0;
			}
			else if (valueType == RaltaDor.IceNet.Core.Model.AttrValueType.DateTime)
			{
				// An empty string yields DateTimeUtils.MinValueUtc instead of an error. Any other
				// text is handed to DateTimeUtils.ParseUtc.
				result = (attrValue != "") ? DateTimeUtils.ParseUtc(attrValue) : DateTimeUtils.MinValueUtc;
			}
			else
			{
				// Every value type without a branch above throws ApplicationException, so a new
				// AttrValueType member needs its own branch here and in AttrValueMd2Ws.
				throw new System.ApplicationException("ConvertAttrValueWs2Md: Wrong attribute type");
			}
			return result;
		}

		// Convert a C# client model attribute value to a string (for the attribute history dialog)
		public static String AttrValueMd2Ws(RaltaDor.IceNet.Core.Model.AttrValueType valueType, Object attrValue)
		{
			// Passes isBulk as false, the same default as the two-argument parsing overload.
			return StudioServiceConvert.AttrValueMd2Ws(valueType, attrValue, false);
		}
		
		// Convert a model value to string
		public static String AttrValueMd2Ws(RaltaDor.IceNet.Core.Model.AttrValueType valueType, Object attrValue, bool isBulk)
		{
			// Inverse of the three-argument AttrValueWs2Md. Its output parses back through that
			// method, because both sides use invariant culture and the lowercase "true"/"false"
			// match the case-insensitive check.
			String result = null;
			if ((valueType == RaltaDor.IceNet.Core.Model.AttrValueType.String) || (valueType == RaltaDor.IceNet.Core.Model.AttrValueType.Enum))
			{
				// The casts in each branch unbox by exact type, so attrValue must be a string,
				// bool, Int64, double or DateTime matching valueType. A boxed Int32 for an Integer
				// value, for example, throws InvalidCastException. A null string throws on Length
				// unless isBulk is true.
				result = (string) attrValue;
				if ((false == isBulk) && (result.Length > 256))
				{
					result = result.Substring(0, 256);
				}
			}
			else if (valueType == RaltaDor.IceNet.Core.Model.AttrValueType.Bool)
			{
				result = (bool)attrValue ? "true" : "false";
			}
			else if (valueType == RaltaDor.IceNet.Core.Model.AttrValueType.Integer)
			{
				result = ((Int64)attrValue).ToString(CultureInfo.InvariantCulture);
			}
			else if (valueType == RaltaDor.IceNet.Core.Model.AttrValueType.Real)
			{
				// Invariant formatting always writes a dot as the decimal separator, so the Real
				// branch of AttrValueWs2Md reads the value back without its comma rewrite.
				result = ((double)attrValue).ToString(CultureInfo.InvariantCulture.NumberFormat);
			}
			else if (valueType == RaltaDor.IceNet.Core.Model.AttrValueType.DateTime)
			{
				// Uses the same SerializeUtc helper as the record timestamps, so attribute dates
				// and audit dates share one string format.
				result = DateTimeUtils.SerializeUtc((DateTime)attrValue);
			}
			else
			{
				throw new System.ApplicationException("ConvertAttrValuMd2Ws: Wrong attribute type");
			}
			return result;
		}
		#endregion

		#region ----------------------------------------- meta modeling aspects

		// convert the attribute definition struct 
		public static AttrDefInfo AttrDefMd2Ws(RaltaDor.IceNet.Core.Model.IAttrDef pAttributeDefinition)
		{
            // AttrStorageTypeMd2Ws throws on an unknown storage type, and a null ObjType throws
            // NullReferenceException. The info is therefore only returned once fully built.
            var sAttrDef = new AttrDefInfo
				{
					Id = pAttributeDefinition.Id,
					Name = pAttributeDefinition.Name,
					DisplayName = pAttributeDefinition.DisplayName,
					Description = pAttributeDefinition.Description,
					StorageType = AttrStorageTypeMd2Ws(pAttributeDefinition.StorageType),
					ObjTypeId = pAttributeDefinition.ObjType.Id
				};

			// The attribute type is flattened into the AttrType fields instead of a nested object.
			// ValueType is assigned as it is, with no enum conversion.
			var attrType = pAttributeDefinition.AttrType;
			sAttrDef.AttrTypeId = attrType.Id;
			sAttrDef.AttrTypeName = attrType.Name;
			sAttrDef.AttrTypeRangeSpec = attrType.RangeSpec;
			sAttrDef.AttrTypeDisplayName = attrType.DisplayName;
			sAttrDef.AttrTypeUom = attrType.Uom;
			sAttrDef.AttrTypeValueType = attrType.ValueType;

            return sAttrDef;
		}

		// convert the relationship attribute definition struct 
		public static RelAttrDefInfo RelAttrDefMd2Ws(RaltaDor.IceNet.Core.Model.IRelAttrDef pAttributeDefinition)
		{
            // Same shape as AttrDefMd2Ws, except the owner is recorded as RelTypeId instead of
            // ObjTypeId.
            var sAttrDef = new RelAttrDefInfo
								{
									Id = pAttributeDefinition.Id,
									Name = pAttributeDefinition.Name,
									DisplayName = pAttributeDefinition.DisplayName,
									Description = pAttributeDefinition.Description,
									StorageType = AttrStorageTypeMd2Ws(pAttributeDefinition.StorageType),
									RelTypeId = pAttributeDefinition.RelType.Id
								};

			var attrType = pAttributeDefinition.AttrType;
			sAttrDef.AttrTypeId = attrType.Id;
			sAttrDef.AttrTypeName = attrType.Name;
			sAttrDef.AttrTypeRangeSpec = attrType.RangeSpec;
			sAttrDef.AttrTypeDisplayName = attrType.DisplayName;
			sAttrDef.AttrTypeUom = attrType.Uom;
			sAttrDef.AttrTypeValueType = attrType.ValueType;

            return sAttrDef;
		}

		public static ObjTypeDetails ObjTypeMd2WsDetails(RaltaDor.IceNet.Core.Model.IObjType pObjectType)
		{
            // Builds the summary first, then the supertype list and the attribute definitions,
            // each converted by the matching helper in this class.
            var sObjType = new ObjTypeDetails();

            sObjType.ObjTypeInfo = ObjTypeMd2WsInfo(pObjectType);

			var acSuperObjTypes = new System.Collections.Generic.List<ObjTypeInfo>();
			// Each supertype from GetSupertypes becomes a plain ObjTypeInfo, in the order
			// returned, without its own supertypes or attributes.
			foreach (RaltaDor.IceNet.Core.Model.IObjType iObjType in pObjectType.GetSupertypes())
			{
				acSuperObjTypes.Add(ObjTypeMd2WsInfo(iObjType));
			}
			sObjType.SuperTypes = acSuperObjTypes.ToArray();

			var acAttributeDefs = new System.Collections.Generic.List<AttrDefInfo>();
			// The attribute definitions come from GetAttrDefs(false). Each one goes through
			// AttrDefMd2Ws, so a failure on any one of them aborts the whole details object.
			foreach (RaltaDor.IceNet.Core.Model.IAttrDef iAttributeDef in pObjectType.GetAttrDefs(false))
			{
				acAttributeDefs.Add(AttrDefMd2Ws(iAttributeDef));
			}
			sObjType.AttrDefsInfo = acAttributeDefs.ToArray();

			return sObjType;
		}

		// convert the object type struct
		public static ObjTypeInfo ObjTypeMd2WsInfo(RaltaDor.IceNet.Core.Model.IObjType pObjectType)
		{
			// Package must be non-null, or reading its Id throws NullReferenceException.
			return new ObjTypeInfo
				{
					Id = pObjectType.Id,
					Name = pObjectType.Name,
					DisplayName = pObjectType.DisplayName,
					Description = pObjectType.Description,
					PackageId = pObjectType.Package.Id,
					IsAbstract = pObjectType.IsAbstract,
					IsBulk = pObjectType.IsBulk
				};
		}
		#endregion


		#region ----------------------------------------- meta modeling aspects
		// convert the object struct
		public static void ObjectMd2Ws(ref ObjectInfoEx sObjectInfo, RaltaDor.IceNet.Core.Model.IObject pObject)
		{
			// Fills the caller's ObjectInfoEx through ref instead of returning a new object.
			// Members not assigned here keep whatever the caller had set.
			sObjectInfo.Id = pObject.Id;
			sObjectInfo.Name = pObject.Name;
			sObjectInfo.Description = pObject.Description;

			sObjectInfo.ObjTypeId = pObject.ObjType.Id;
			sObjectInfo.ObjTypeName = pObject.ObjType.Name;
			sObjectInfo.ObjTypeDisplayName = pObject.ObjType.DisplayName;

			// An object outside any folder gets an empty FolderId rather than null.
			sObjectInfo.FolderId = (pObject.Folder != null) ? pObject.Folder.Id : "";
			sObjectInfo.LockedBy = pObject.LockedBy;
			sObjectInfo.LockedOn = DateTimeUtils.SerializeUtc(pObject.LockedOn);
			sObjectInfo.CreatedBy = pObject.CreatedBy;
			sObjectInfo.CreatedOn = DateTimeUtils.SerializeUtc(pObject.CreatedOn);
			sObjectInfo.ChangedBy = pObject.ChangedBy;
			sObjectInfo.ChangedOn = DateTimeUtils.SerializeUtc(pObject.ChangedOn);
			// IsFile is decided by whether a cast to IFile succeeds.
			sObjectInfo.IsFile = StudioServiceConvert.IsFile(pObject);
		}

		// convert the relationship struct
		public static void RelationshipMd2Ws(ref RelationshipInfo sRelInfo, RaltaDor.IceNet.Core.Model.IRelationship pRelationship)
		{
			// Same in-place pattern as ObjectMd2Ws. Only the identity, description, audit fields
			// and the relationship type's id and names are written.
			sRelInfo.Id = pRelationship.Id;
			sRelInfo.Description = pRelationship.Description;
			sRelInfo.CreatedBy = pRelationship.CreatedBy;
			sRelInfo.CreatedOn = DateTimeUtils.SerializeUtc(pRelationship.CreatedOn);
			sRelInfo.ChangedBy = pRelationship.ChangedBy;
			sRelInfo.ChangedOn = DateTimeUtils.SerializeUtc(pRelationship.ChangedOn);

			sRelInfo.RelTypeId = pRelationship.RelType.Id;
			sRelInfo.RelTypeName = pRelationship.RelType.Name;
			sRelInfo.RelTypeDisplayName = pRelationship.RelType.DisplayName;
		}

		// convert the relationship struct back: copies the changeable properties onto the relationship
		public static void RelationshipPropsWs2Md(RelationshipInfo sRelInfo, RaltaDor.IceNet.Core.Model.IRelationship pRelationship)
		{
			// Only Description flows back. Every other RelationshipInfo field is ignored, so
			// service-side edits to those fields have no effect through this method.
			pRelationship.Description = sRelInfo.Description;
		}

		// convert the folder struct
		public static void FolderMd2Ws(ref FolderInfoEx sFolderInfo, RaltaDor.IceNet.Core.Model.IFolder pFolder)
		{
			// Same in-place pattern for folders. Only the identity, description and audit fields
			// are written.
			sFolderInfo.Id = pFolder.Id;
			sFolderInfo.Name = pFolder.Name;
			sFolderInfo.Description = pFolder.Description;
			sFolderInfo.CreatedBy = pFolder.CreatedBy;
			sFolderInfo.CreatedOn = DateTimeUtils.SerializeUtc(pFolder.CreatedOn);
			sFolderInfo.ChangedBy = pFolder.ChangedBy;
			sFolderInfo.ChangedOn = DateTimeUtils.SerializeUtc(pFolder.ChangedOn);
		}
		#endregion


		#region ----------------------------------------- studio user management

		// study the data class type and determine the web type
		public static PartyType PartyTypeFromInstance(RaltaDor.IceNet.Core.Database.UserManagement.IParty pParty)
		{
			// The checks run in the order IUser, IGroup, IRole, so an instance implementing more
			// than one of these interfaces takes the first match. The User start value is always
			// overwritten or replaced by the exception. A null party matches no "is" test and
			// throws ApplicationException.
			PartyType pPartyType = PartyType.User;
			if (pParty is RaltaDor.IceNet.Core.Database.UserManagement.IUser)
			{
				pPartyType = PartyType.User;
			}
			else if (pParty is RaltaDor.IceNet.Core.Database.UserManagement.IGroup)
			{
				pPartyType = PartyType.Group;
			}
			else if (pParty is RaltaDor.IceNet.Core.Database.UserManagement.IRole)
			{
				pPartyType = PartyType.Role;
			}
			else
			{
				throw new System.ApplicationException("Invalid party type.");
			}
			return pPartyType;
		}

		#endregion
        
        public static bool IsFile(RaltaDor.IceNet.Core.Model.IObject pObject)
		{
            // The cast target is discarded, since only whether TryCast succeeds matters here.
            if (pObject.TryCast(out IFile _))
                return true;
            return false;
        }

		public static ModelUpdateReportLineInfo ModelUpdateReportLineDb2Ws(RaltaDor.IceNet.Core.Xml.ModelUpdatePreviewResultItem dbModelUpdateReportLine)
		{
			// IsChange becomes IsHighlighted. Level and Text are copied as they are.
			return new ModelUpdateReportLineInfo
				       {
					       Level = dbModelUpdateReportLine.Level,
					       IsHighlighted = dbModelUpdateReportLine.IsChange,
					       Text = dbModelUpdateReportLine.Text
				       };
		}
	}
}
