/*
 * Converts between the model's enumerations and the codes stored in the Oracle tables, parses
 * textual ids into numeric parts, and turns Oracle exceptions into application errors. Most
 * mappings come as a Parse/Format pair whose cases are exact inverses. An unknown code or value in
 * either direction throws an internal exception rather than falling back to a default. Id helpers
 * come in Try and OrThrow forms, and the OrThrow form hands a bad id to an IdNotFoundThrower that
 * GetIdNotFoundHandler picks per annotation target type. The exception helpers log matching
 * OracleExceptions before handing off to a thrower.
 */
using System;
using RaltaDor.IceNet.Core.Database;

using RaltaDor.IceNet.Core;
using RaltaDor.IceNet.Core.Database.Implementation;
using System.Globalization;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Runtime;
using Oracle.ManagedDataAccess.Client;

namespace RaltaDor.IceNet.CoreImpl.Database.OracleMD;

static public class DbConversions
{
	/// <summary>
	/// Only the two exception helpers at the end of the class write to this logger.
	/// </summary>
	static readonly ILogger logger = LoggerFactory.GetLogger("ic.db.or");
	
	#region attrValueType
	/// <summary>
	/// Matching is exact and case-sensitive, so "string" or a padded "STRING " goes to the default
	/// and throws, and so does a null input. The stored code "DATE" maps to AttrValueType.DateTime.
	/// </summary>
	static public RaltaDor.IceNet.Core.Model.AttrValueType ParseAttrValueType(string attrValueTypeString)
	{
		// Every case either overwrites this initial value or throws, so it is never returned as a
		// fallback.
		RaltaDor.IceNet.Core.Model.AttrValueType attrValueType = RaltaDor.IceNet.Core.Model.AttrValueType.String;

		switch(attrValueTypeString)  {
			case "STRING":
				attrValueType = RaltaDor.IceNet.Core.Model.AttrValueType.String;
				break;
			case "BOOL":
				attrValueType = RaltaDor.IceNet.Core.Model.AttrValueType.Bool;
				break;
			case "INTEGER":
				attrValueType = RaltaDor.IceNet.Core.Model.AttrValueType.Integer;
				break;
			case "REAL":
				attrValueType = RaltaDor.IceNet.Core.Model.AttrValueType.Real;
				break;
			case "ENUM":
				attrValueType = RaltaDor.IceNet.Core.Model.AttrValueType.Enum;
				break;
			case "DATE":
				attrValueType = RaltaDor.IceNet.Core.Model.AttrValueType.DateTime;
				break;
			default:
				throw ErrorLogger.CreateInternalException(null, "AttrValueTypeDbi2Md mismatch");
		}
		return attrValueType;
	}

	/// <summary>
	/// This is the inverse of ParseAttrValueType. The default branch throws for any enum value
	/// outside the six listed, such as an integer cast to the enum.
	/// </summary>
	static public string FormatAttrValueType(RaltaDor.IceNet.Core.Model.AttrValueType attrValueType)
	{
		String attrValueTypeString = "";

		switch(attrValueType) {
			case RaltaDor.IceNet.Core.Model.AttrValueType.String:
				attrValueTypeString = "STRING";
				break;
			case RaltaDor.IceNet.Core.Model.AttrValueType.Bool:
				attrValueTypeString = "BOOL";
				break;
			case RaltaDor.IceNet.Core.Model.AttrValueType.Integer:
				attrValueTypeString = "INTEGER";
				break;
			case RaltaDor.IceNet.Core.Model.AttrValueType.Real:
				attrValueTypeString = "REAL";
				break;
			case RaltaDor.IceNet.Core.Model.AttrValueType.Enum:
				attrValueTypeString = "ENUM";
				break;
			case RaltaDor.IceNet.Core.Model.AttrValueType.DateTime:
				attrValueTypeString = "DATE";
				break;
			default:
				throw ErrorLogger.CreateInternalException(null, "AttrValueTypeMd2Dbi mismatch");
		}
		return attrValueTypeString;
	}
	#endregion

	#region annotationTargetType
	/// <summary>
	/// Maps the stored annotation target code to the target kind. "ATTRDEF" is the object attribute
	/// definition and "ATTRDEF_R" is the relation attribute definition. Any other text, including
	/// null, throws.
	/// </summary>
	static public RaltaDor.IceNet.Core.Database.Implementation.AnnotationTargetType ParseAnnotationTargetType(string annotationTargetType)
	{
		RaltaDor.IceNet.Core.Database.Implementation.AnnotationTargetType modelTargetType = RaltaDor.IceNet.Core.Database.Implementation.AnnotationTargetType.Package;

		switch(annotationTargetType)  {
			case "PACKAGE":
				modelTargetType = RaltaDor.IceNet.Core.Database.Implementation.AnnotationTargetType.Package;
				break;
			case "ATTRTYPE":
				modelTargetType = RaltaDor.IceNet.Core.Database.Implementation.AnnotationTargetType.AttrType;
				break;
			case "OBJTYPE":
				modelTargetType = RaltaDor.IceNet.Core.Database.Implementation.AnnotationTargetType.ObjType;
				break;
			case "RELTYPE":
				modelTargetType = RaltaDor.IceNet.Core.Database.Implementation.AnnotationTargetType.RelType;
				break;
			case "ATTRDEF":
				modelTargetType = RaltaDor.IceNet.Core.Database.Implementation.AnnotationTargetType.ObjAttrDef;
				break;
			case "ATTRDEF_R":
				modelTargetType = RaltaDor.IceNet.Core.Database.Implementation.AnnotationTargetType.RelAttrDef;
				break;
			default:
				throw ErrorLogger.CreateInternalException(null, "AnnotationTargetTypeDbi2Md mismatch");
		}
		return modelTargetType;
	}

	/// <summary>
	/// This is the inverse of ParseAnnotationTargetType. Its six cases match the six cases there
	/// one to one, so a value formatted here parses back to itself.
	/// </summary>
	static public string FormatAnnotationTargetType(RaltaDor.IceNet.Core.Database.Implementation.AnnotationTargetType annotationTargetType)
	{
		String targetTypeString = "";

		switch(annotationTargetType) {
			case RaltaDor.IceNet.Core.Database.Implementation.AnnotationTargetType.Package:
				targetTypeString = "PACKAGE";
				break;
			case RaltaDor.IceNet.Core.Database.Implementation.AnnotationTargetType.AttrType:
				targetTypeString = "ATTRTYPE";
				break;
			case RaltaDor.IceNet.Core.Database.Implementation.AnnotationTargetType.ObjType:
				targetTypeString = "OBJTYPE";
				break;
			case RaltaDor.IceNet.Core.Database.Implementation.AnnotationTargetType.RelType:
				targetTypeString = "RELTYPE";
				break;
			case RaltaDor.IceNet.Core.Database.Implementation.AnnotationTargetType.ObjAttrDef:
				targetTypeString = "ATTRDEF";
				break;
			case RaltaDor.IceNet.Core.Database.Implementation.AnnotationTargetType.RelAttrDef:
				targetTypeString = "ATTRDEF_R";
				break;
			default:
				throw ErrorLogger.CreateInternalException(null, "AnnotationTargetTypeMd2Dbi mismatch");
		}
		return targetTypeString;
	}

	#endregion

	#region attrStorageType
	/// <summary>
	/// Storage kinds are stored as single letters. Standard is "D", not "S", and any other letter
	/// throws.
	/// </summary>
	static public RaltaDor.IceNet.Core.Model.AttrStorageType ParseAttrStorageType(string attrStorageTypeString)
	{
		RaltaDor.IceNet.Core.Model.AttrStorageType attrStorageType = RaltaDor.IceNet.Core.Model.AttrStorageType.Standard;

		switch(attrStorageTypeString)  {
			case "D":
				attrStorageType = RaltaDor.IceNet.Core.Model.AttrStorageType.Standard;
				break;
			case "B":
				attrStorageType = RaltaDor.IceNet.Core.Model.AttrStorageType.Bulk;
				break;
			case "T":
				attrStorageType = RaltaDor.IceNet.Core.Model.AttrStorageType.Table;
				break;
			default:
				throw ErrorLogger.CreateInternalException(null, "AttrStorageTypeDbi2Md mismatch");
		}
		return attrStorageType;
	}

	/// <summary>
	/// This is the inverse of ParseAttrStorageType and gives back the one-letter codes D, B and T.
	/// </summary>
	static public string FormatAttrStorageType(RaltaDor.IceNet.Core.Model.AttrStorageType attrValueType)
	{
		String attrValueTypeString = "";
		
		switch(attrValueType) {
			case RaltaDor.IceNet.Core.Model.AttrStorageType.Standard:
				attrValueTypeString = "D";
				break;
			case RaltaDor.IceNet.Core.Model.AttrStorageType.Bulk:
				attrValueTypeString = "B";
				break;
			case RaltaDor.IceNet.Core.Model.AttrStorageType.Table:
				attrValueTypeString = "T";
				break;
			default:
				throw ErrorLogger.CreateInternalException(null, "AttrStorageTypeMd2Dbi mismatch");
		}
		return attrValueTypeString;
	}
	#endregion

	#region Direction
	/// <summary>
	/// Only "FROM" and "TO" are accepted, in upper case. Anything else throws.
	/// </summary>
	static public Direction ParseDirection(string directionString)
	{
		Direction direction = Direction.From;

		switch(directionString)  {
			case "FROM":
				direction = Direction.From;
				break;
			case "TO":
				direction = Direction.To;
				break;
			default:
				throw ErrorLogger.CreateInternalException(null, "AttrValueTypeDbi2Md mismatch");
		}
		return direction;
	}

	/// <summary>
	/// Writes the FROM/TO codes that ParseDirection reads back.
	/// </summary>
	static public string FormatDirection(Direction direction)
	{
		String directionString = "";
		
		switch(direction) {
			case Direction.From:
				directionString = "FROM";
				break;
			case Direction.To:
				directionString = "TO";
				break;
			default:
				throw ErrorLogger.CreateInternalException(null, "DirectionMd2Dbi mismatch");
		}
		return directionString;
	}
	#endregion

	#region RelDirection
	/// <summary>
	/// Writes "FORWARD" or "REVERSE" for a relation direction. These codes are separate from the
	/// FROM/TO codes of FormatDirection, and this class has no parser for them.
	/// </summary>
	static public string FormatRelDirection(RelDirection direction)
	{
		String directionString = "";
		switch (direction) {
			case RelDirection.Forward:
				directionString = "FORWARD";
				break;
			case RelDirection.Reverse:
				directionString = "REVERSE";
				break;
			default:
				throw ErrorLogger.CreateInternalException(null, "DirectionMd2Dbi mismatch");
		}
		return directionString;
	}
	#endregion

	#region Cardinality
	/// <summary>
	/// Aggregation is stored as "A", and the other cardinalities keep their enum spelling with a
	/// lower-case n, for example C0_n becomes "C0_n".
	/// </summary>
	static public String FormatCardinality(Cardinality card)
	{
		String dbiCardinality = "";
		switch (card) {
			case Cardinality.Aggregation:
				dbiCardinality = "A";
				break;
			case Cardinality.C1:
				dbiCardinality = "C1";
				break;
			case Cardinality.C0_1:
				dbiCardinality = "C0_1";
				break;
			case Cardinality.C0_n:
				dbiCardinality = "C0_n";
				break;
			case Cardinality.C1_n:
				dbiCardinality = "C1_n";
				break;
			default:
				throw ErrorLogger.CreateInternalException(null, "CardinalityMd2Db mismatch");
		}
		return dbiCardinality;
	}

	/// <summary>
	/// This is the inverse of FormatCardinality. Case matters, so "C0_N" does not match "C0_n" and
	/// throws.
	/// </summary>
	static public Cardinality ParseCardinality(string card)
	{
		Cardinality modelCardinality = Cardinality.C1;
		switch (card) {
			case "A":
				modelCardinality = Cardinality.Aggregation;
				break;
			case "C1":
				modelCardinality = Cardinality.C1;
				break;
			case "C0_1":
				modelCardinality = Cardinality.C0_1;
				break;
			case "C0_n":
				modelCardinality = Cardinality.C0_n;
				break;
			case "C1_n":
				modelCardinality = Cardinality.C1_n;
				break;
			default:
				throw ErrorLogger.CreateInternalException(null, "CardinalityDb2Md mismatch");
		}
		return modelCardinality;
	}
	#endregion

	#region PartyType
	/// <summary>
	/// Party kinds are stored as one letter: U for user, G for group and R for role.
	/// </summary>
	static public PartyType ParsePartyType(string partyTypeString)
	{
		PartyType partyType = PartyType.User;

		switch(partyTypeString)  {
			case "U":
				partyType = PartyType.User;
				break;
			case "G":
				partyType = PartyType.Group;
				break;
			case "R":
				partyType = PartyType.Role;
				break;
			default:
				throw ErrorLogger.CreateInternalException(null, "PartyTypeDbi2Db mismatch");
		}
		return partyType;
	}

	/// <summary>
	/// This is the inverse of ParsePartyType and writes the letters U, G and R.
	/// </summary>
	static public string FormatPartyType(PartyType partyType)
	{
		String partyTypeString = "";
		switch(partyType) {
			case PartyType.User:
				partyTypeString = "U";
				break;
			case PartyType.Group:
				partyTypeString = "G";
				break;
			case PartyType.Role:
				partyTypeString = "R";
				break;
			default:
				throw ErrorLogger.CreateInternalException(null, "PartyTypeDb2Dbi mismatch");
		}
		return partyTypeString;
	}
	#endregion

	#region AuthorizedItemType
	/// <summary>
	/// Profile is stored as "SYSTEM" rather than "PROFILE". The other five kinds use their names in
	/// upper case.
	/// </summary>
	static public string FormatAuthorizedItemType(AuthorizedItemType itemType)
	{
		String itemTypeString = "";
		switch(itemType) {
			case AuthorizedItemType.Object:
				itemTypeString = "OBJECT";
				break;
			case AuthorizedItemType.Folder:
				itemTypeString = "FOLDER";
				break;
			case AuthorizedItemType.Package:
				itemTypeString = "PACKAGE";
				break;
			case AuthorizedItemType.Party:
				itemTypeString = "PARTY";
				break;
			case AuthorizedItemType.Policy:
				itemTypeString = "POLICY";
				break;
			case AuthorizedItemType.Profile:
				itemTypeString = "SYSTEM";
				break;
			default:
				throw ErrorLogger.CreateInternalException(null, "AuthItemTypeDb2Dbi mismatch");
		}
		return itemTypeString;
	}

	/// <summary>
	/// This is the inverse of FormatAuthorizedItemType, so "SYSTEM" reads back as
	/// AuthorizedItemType.Profile.
	/// </summary>
	static public AuthorizedItemType ParseAuthorizedItemType(string dbItemType)
	{
		AuthorizedItemType itemType = AuthorizedItemType.Profile;

		switch(dbItemType)  {
			case "OBJECT":
				itemType = AuthorizedItemType.Object;
				break;
			case "FOLDER":
				itemType = AuthorizedItemType.Folder;
				break;
			case "PACKAGE":
				itemType = AuthorizedItemType.Package;
				break;
			case "PARTY":
				itemType = AuthorizedItemType.Party;
				break;
			case "POLICY":
				itemType = AuthorizedItemType.Policy;
				break;
			case "SYSTEM":
				itemType = AuthorizedItemType.Profile;
				break;
			default:
				throw ErrorLogger.CreateInternalException(null, "AuthItemTypeDbi2Db mismatch");
		}
		return itemType;
	}
	#endregion

	#region VaultType
	/// <summary>
	/// Vault kinds are stored as integers: DatabaseVault 0, FileVault 1 and CryptoVault 2.
	/// </summary>
	static public int VaultTypeToDbValue(VaultType vaultType)
	{
		int dbType = 0;
		switch(vaultType) {
			case VaultType.DatabaseVault:
				dbType = 0;
				break;
			case VaultType.FileVault:
				dbType = 1;
				break;
			case VaultType.CryptoVault:
				dbType = 2;
				break;
			default:
				throw ErrorLogger.CreateInternalException(null, "VaultTypeDb2Dbi mismatch");
		}
		return dbType;
	}

	/// <summary>
	/// Only 0, 1 and 2 are accepted. Any other stored number, for example 3 or -1, throws.
	/// </summary>
	static public VaultType VaultTypeFromDbValue(int dbVaultType)
	{
		VaultType vaultType = VaultType.DatabaseVault;

		switch(dbVaultType)  {
			case 0:
				vaultType = VaultType.DatabaseVault;
				break;
			case 1:
				vaultType = VaultType.FileVault;
				break;
			case 2:
				vaultType = VaultType.CryptoVault;
				break;
			default:
				throw ErrorLogger.CreateInternalException(null, "VaultTypeDbi2Db mismatch");
		}
		return vaultType;
	}
	#endregion


	#region id's
	/// <summary>
	/// Parses a plain numeric id through TryParseId. On failure the id text goes to dThrow with no
	/// inner exception.
	/// </summary>
	static public int ParseIdOrThrow(string id, IdNotFoundThrower dThrow)
	{
		int localId2;
		if(!DbConversions.TryParseId(id, out localId2 /* out */)) {
			dThrow(null, id);
		}

		return localId2;
	}

	/// <summary>
	/// Takes an id with no prefix or dot, and the parsing rules are those of
	/// ArgumentValidator.ToLocalId.
	/// </summary>
	static public bool TryParseId(string id, out int localId2)
	{
		return ArgumentValidator.ToLocalId(id, out localId2 /* out */);
	}

	static public int ParseLocalIdOrThrow(string id, IdNotFoundThrower dThrow)
	{
		int localId2;
		if (!DbConversions.TryParseLocalId(id, out localId2 /* out */)) {
			dThrow(null, id);
		}

		return localId2;
	}

	/// <summary>
	/// Expects the form "a." followed by a number. For example, "a.42" passes "42" to ToLocalId and
	/// yields 42, while "a.", "42" or null return false.
	/// </summary>
	static public bool TryParseLocalId(string id, out int localId2)
	{
		// Set first so the early rejections below leave -1 in the out value.
		localId2 = -1;
		// Null is checked first so StartsWith is never called on null. Length of 2 or less rejects
		// the bare prefix "a.".
		if (id == null || !id.StartsWith(@"a.") || id.Length <=2) {
			return false;
		}

		// Only the text after the two-character prefix is parsed.
		if (! ArgumentValidator.ToLocalId(id.Substring(2), out localId2 /* out */)) {
			return false;
		}

		return true;
	}

	/// <summary>
	/// TrySplitId assigns both out values before dThrow is called, so they hold -1 and "" when the
	/// first check rejects the id.
	/// </summary>
	static public void SplitIdOrThrow(string id, IdNotFoundThrower dThrow, out int localId2, out string typeId)
	{
		if(!DbConversions.TrySplitId(id, out localId2, out typeId /* out */)) {
			dThrow(null, id);
		}
	}

	/// <summary>
	/// Splits an id of the form type.local at its first dot. For example, "17.305" gives dotPos 2,
	/// localTypeId 17, localId2 305 and typeId "17". With "1.2.3" the part "2.3" is handed to
	/// ToLocalId.
	/// </summary>
	static public bool TrySplitId(string id, out int localId2, out string typeId)
	{
		localId2 = -1;
		typeId = "";

		int dotPos = id.IndexOf('.');
		// IndexOf returns -1 when there is no dot, so a dot-free id also fails here.
		if (dotPos <= 0 || dotPos >= id.Length-1) /* number . number, dot not on first nor last position */ {
			return false;
		}

		int localTypeId;
		// The type part is parsed even though it is returned as a string, so a non-numeric type
		// rejects the whole id.
		if(! ArgumentValidator.ToLocalId(id.Substring(0, dotPos), out localTypeId /* out */)) {
			return false;
		}
		if(! ArgumentValidator.ToLocalId(id.Substring(dotPos+1), out localId2 /* out */)) {
			return false;
		}

		// typeId is rebuilt from the parsed number with invariant culture rather than copied from
		// the input text.
		typeId = localTypeId.ToString(CultureInfo.InvariantCulture);
		return true;
	}

	#region id not found thrower
	/// <summary>
	/// The first argument is the inner exception, which every call in this class passes as null.
	/// The second argument is the id text that could not be parsed.
	/// </summary>
	public delegate void IdNotFoundThrower(Exception ex, string id);

	/// <summary>
	/// Chooses the not-found thrower that matches the kind of item named by the target type, so a
	/// bad id reports the right kind of missing item. Its cases follow the same six targets as
	/// ParseAnnotationTargetType.
	/// </summary>
	static public IdNotFoundThrower GetIdNotFoundHandler(RaltaDor.IceNet.Core.Database.Implementation.AnnotationTargetType targetType)
	{
		// Every listed case overwrites this initial thrower, and the default throws, so it is
		// never returned as a fallback.
		IdNotFoundThrower idxNotFoundException = ArgumentValidator.ThrowPkgIdxNotFoundException;

		switch (targetType) {
			case RaltaDor.IceNet.Core.Database.Implementation.AnnotationTargetType.Package:
				idxNotFoundException = ArgumentValidator.ThrowPkgIdxNotFoundException;
				break;
			case RaltaDor.IceNet.Core.Database.Implementation.AnnotationTargetType.AttrType:
				idxNotFoundException = ArgumentValidator.ThrowAttrTypeIdxNotFoundException;
				break;
			case RaltaDor.IceNet.Core.Database.Implementation.AnnotationTargetType.ObjType:
				idxNotFoundException = ArgumentValidator.ThrowObjTypeIdxNotFoundException;
				break;
			case RaltaDor.IceNet.Core.Database.Implementation.AnnotationTargetType.RelType:
				idxNotFoundException = ArgumentValidator.ThrowRelTypeIdxNotFoundException;
				break;
			case RaltaDor.IceNet.Core.Database.Implementation.AnnotationTargetType.ObjAttrDef:
				idxNotFoundException = ArgumentValidator.ThrowAttrDefIdxNotFoundException;
				break;
			case RaltaDor.IceNet.Core.Database.Implementation.AnnotationTargetType.RelAttrDef:
				idxNotFoundException = ArgumentValidator.ThrowAttrDefRIdxNotFoundException;
				break;
			default:
				throw ErrorLogger.CreateInternalException(null, "CDatabaseConvert.GetIdNotFoundThrower: AnnotationTargetType mismatch.");
		}
		return idxNotFoundException;
	}

	#endregion
	#endregion

	#region exceptions convert
	// ************************
	// *    exceptions    *
	// ************************

	public delegate void ExceptionThrower();

	/// <summary>
	/// Acts only when ex is an OracleException whose Number equals errorCode, for example Number 1
	/// with errorCode 1. It then logs the source, code and message and calls dThrow. In every other
	/// case it returns without effect, leaving the exception to the caller.
	/// </summary>
	static public void HandleOracleError(Exception ex, int errorCode, ExceptionThrower dThrow)
	{
		if(ex is OracleException) {
			OracleException oex = (OracleException) ex;
			int num = oex.Number;
			if (num == errorCode) {
				logger.Error("OracleException Database exception");
				logger.Error("----------------------------------");
				logger.Error("  Source:    " + oex.Source);
				logger.Error("  Code:      " + num.ToString(CultureInfo.InvariantCulture));
				logger.Error("  Message:   " + oex.Message);
				dThrow();
			}
		}
	}


	/// <summary>
	/// The same check with the text to report (a message or the id concerned): a matching Oracle error
	/// is thrown as a DatabaseImplException carrying that text.
	/// </summary>
	static public void HandleOracleError(Exception ex, int errorCode, Func<string> dText)
	{
		// The text delegate runs only when the error matches. The resulting DatabaseImplException
		// uses that text as both its message and its single argument, has code Unexpected, and
		// keeps the Oracle exception as inner exception.
		HandleOracleError(ex, errorCode, delegate {
			string text = dText();
			throw new DatabaseImplException(text, DatabaseImplErrorCode.Unexpected, new[] { text }, "", ex);
		});
	}


	/// <summary>
	/// Oracle error 60 is logged as a deadlock and passed to ThrowApplicationDeadlock. Every other
	/// exception, Oracle or not, is logged as unknown and passed to ThrowApplicationDbException.
	/// </summary>
	static public void HandleDatabaseException(Exception ex)
	{
		if (ex is OracleException && ((OracleException) ex).Number == 60) {
			logger.Error("Database deadlock exception: " + ex.Message, ex);
			ArgumentValidator.ThrowApplicationDeadlock(ex, ex.Message);
		} 
		// Reached for every non-deadlock exception, and for a deadlock only if
		// ThrowApplicationDeadlock returns.
		logger.Error("Unknown database exception: " + ex.Message, ex);
		ArgumentValidator.ThrowApplicationDbException(ex, ex.Message);
	}
	#endregion
}
