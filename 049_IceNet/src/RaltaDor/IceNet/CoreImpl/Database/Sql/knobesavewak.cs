using System;
using System.Linq;
using System.Data.Common;
using Microsoft.Data.SqlClient;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Database.Implementation;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Runtime;
using RaltaDor.IceNet.CoreImpl.Base;

namespace RaltaDor.IceNet.CoreImpl.Database.Sql;

// The helpers of the driver class's own family (knobesavewam = SqlDatabase; no twin): the shapes
// are those of the PostgreSQL driver's ktayok (ids, error codes) and 042's qwqhki (argument checks,
// not-found errors), members numbered in declaration order.

/// <summary>
/// Driver helpers (048 ktayok): id parsing, mapping of the PDTX_* codes that the procedures and
/// statements raise (RAISERROR('PDTX_...', 16, 1)) and the database codes of the enums.
/// </summary>
internal static class knobesavewak
{
	/// <summary>Not-found handler of an id (id, inner exception).</summary>
	internal delegate void frtoolymkgfp(string id, Exception e);
	/// <summary>Error handler of a mapped error code.</summary>
	internal delegate void frtoolymkgfq();

	/// <summary>Parses a database id; an invalid id goes to the not-found handler.</summary>
	internal static int rwhovstgbsmz(string id, frtoolymkgfp onInvalid)
	{
		// The handler gets a null exception. If it returns instead of throwing, whatever the
		// failed parse left in n is returned.
		if (!rwhovstgbsna(id, out int n)) onInvalid(id, null);
		return n;
	}

	/// <summary>
	/// Adapts a handler that takes only the id. The exception it drops is always null when coming
	/// from the call above.
	/// </summary>
	internal static int rwhovstgbsmz(string id, Action<string> onInvalid) => rwhovstgbsmz(id, (v, e) => onInvalid(v));

	internal static bool rwhovstgbsna(string id, out int n) => DatabaseImplUtil.TryParseId(id, out n);

	/// <summary>
	/// Splits an Xpm relationship id "relTypeId.localId" (both numbers; the type id names the
	/// table t_xr_&lt;relTypeId&gt;).
	/// </summary>
	internal static bool DeconcatenateRelationship(string id, out int localId, out string typeId)
	{
		// id must not be null, since IndexOf is called on it directly.
		int i = id.IndexOf('.');
		typeId = i > 0 ? id.Substring(0, i) : null;
		localId = 0;
		// Only the first dot splits. Both sides must parse as ids, but only the local part keeps
		// its number, and typeId stays the text before the dot. "12.345" gives typeId "12" and
		// localId 345. ".5" and "12" fail with typeId null, and "12.x" fails with typeId "12".
		return i > 0 && rwhovstgbsna(typeId, out _) && rwhovstgbsna(id.Substring(i + 1), out localId);
	}

	internal static void DeconcatenateRelationship(string id, Action<string> onInvalid, out int localId, out string typeId)
	{
		// If the handler returns, the out values are whatever the failed split left.
		if (!DeconcatenateRelationship(id, out localId, out typeId)) onInvalid(id);
	}

	/// <summary>Runs the handler when the exception carries the given PDTX_* code.</summary>
	internal static void rwhovstgbsng(Exception e, string code, frtoolymkgfq handler)
	{
		// Does nothing when the code does not match, so several checks can run in a row against
		// one exception.
		if (IsErrorCode(e, code)) handler();
	}

	/// <summary>
	/// True when the exception is a SQL Server error raised with the code as its message (the
	/// procedures raise RAISERROR('PDTX_...', 16, 1)).
	/// </summary>
	internal static bool IsErrorCode(Exception e, string code)
	{
		if (e is SqlException se)
		{
			// An exception can carry several errors, and the raised code need not be the first, so
			// every error is checked before the exception's own message. The match is exact and
			// case-sensitive, so a message with any text around the code does not count.
			foreach (SqlError error in se.Errors)
			{
				if (error.Message == code) return true;
			}
			return se.Message == code;
		}
		return false;
	}

	/// <summary>Any other database error: a timeout, a deadlock or an unexpected error.</summary>
	internal static void rwhovstgbsnh(Exception e)
	{
		DatabaseImplErrorCode code = DatabaseImplErrorCode.Unexpected;
		// SqlException.Number is the number of the first error in the collection, so only a
		// timeout or deadlock reported first is classed as such.
		if (e is SqlException se)
		{
			// -2: client timeout; 1205: chosen as deadlock victim.
			if (se.Number == -2) code = DatabaseImplErrorCode.Timeout;
			else if (se.Number == 1205) code = DatabaseImplErrorCode.Deadlock;
		}
		// Always throws, with no values and an empty string beside the code. The original
		// exception stays inner.
		throw new DatabaseImplException(e.Message, code, new string[0], "", e);
	}

	/// <summary>
	/// Throws the error a PDTX_* code stands for (the errors the PostgreSQL driver maps the same
	/// codes to) with the given values (id or name first); returns when the exception does not
	/// carry the code.
	/// </summary>
	internal static void ThrowMapped(Exception e, string code, params string[] values)
	{
		// Returning on a mismatch lets a caller try several codes in turn against the same
		// exception and handle the rest itself.
		if (!IsErrorCode(e, code)) return;
		// Errors that name two things (type and value, member and team...) are left to the model
		// layer, which knows the names, when only one value is at hand.
		if (values.Length < 2 && TwoValueCodes.Contains(code))
		{
			// The code travels as the DatabaseImplErrorCode from ImplErrorCode, with the values as
			// given (possibly none), so that mapping must agree with the switch below.
			throw new DatabaseImplException(e.Message, ImplErrorCode(code), values, "", e);
		}
		// Missing values become empty strings, so a call with no values reports an empty id.
		string v0 = values.Length > 0 ? values[0] : "";
		string v1 = values.Length > 1 ? values[1] : "";
		// Each case either throws directly or calls a helper and then breaks. After a helper call
		// the method returns, so whether a known code ends in a throw rests on that helper.
		switch (code)
		{
			case "PDTX_ADM_USRID_NEX": ExceptionHelper.ThrowDatabaseError4320(e, v0); break;
			case "PDTX_ADM_PARTY_NEX": case "PDTX_ADM_PTYAU_NEX": case "PDTX_ADM_PTYSB_NEX": case "PDTX_ADM_PTYSP_NEX": ExceptionHelper.ThrowDatabaseError4300(e, v0); break;
			case "PDTX_ADM_PARTY_AEX": ExceptionHelper.ThrowDatabaseError4302(e, v0); break;
			case "PDTX_ADM_PTYRL_NEX": ExceptionHelper.ThrowDatabaseError4304(e, v0, v1); break;
			case "PDTX_ADM_PTYRL_AEX": ExceptionHelper.ThrowDatabaseError4305(e, v0, v1); break;
			case "PDTX_ADM_FNCTN_NEX": ExceptionHelper.ThrowDatabaseError4200(e, v0); break;
			case "PDTX_ADM_FNCTN_AEX": ExceptionHelper.ThrowDatabaseError4202(e, v0); break;
			case "PDTX_ADM_PLCLS_NEX": ExceptionHelper.ThrowDatabaseError4460(e, v0); break;
			case "PDTX_ADM_PLCLS_AEX": ExceptionHelper.ThrowDatabaseError4462(e, v0); break;
			case "PDTX_ADM_PLCLS_RFD": ExceptionHelper.ThrowDatabaseError4464(e, v0); break;
			case "PDTX_ADM_POLCY_NEX": ExceptionHelper.ThrowDatabaseError4465(e, v0); break;
			case "PDTX_ADM_POLCY_AEX": ExceptionHelper.ThrowDatabaseError4467(e, v0); break;
			case "PDTX_ADM_PLASS_NEX": ExceptionHelper.ThrowDatabaseError4470(e, v0, v1); break;
			case "PDTX_ADM_PLASS_AEX": ExceptionHelper.ThrowDatabaseError4471(e, v0, v1); break;
			case "PDTX_ADM_QUALI_NEX": ExceptionHelper.ThrowDatabaseError4800(e, v0); break;
			case "PDTX_ADM_QUALI_AEX": ExceptionHelper.ThrowDatabaseError4802(e, v0); break;
			case "PDTX_ADM_QLASS_NEX": throw new DatabaseImplException(e.Message, DatabaseImplErrorCode.QualificationObjectAssignmentNotFound, values, "", e);
			case "PDTX_ADM_QLASS_AEX": throw new DatabaseImplException(e.Message, DatabaseImplErrorCode.QualificationObjectAssignmentAlreadyExists, values, "", e);
			case "PDTX_INS_ALIAS_NEX": ExceptionHelper.ThrowModelError2801(e, v0); break;
			case "PDTX_INS_ALIAS_AEX": ExceptionHelper.ThrowModelError2802(e, v0); break;
			case "PDTX_INS_FLCNT_NEX": ExceptionHelper.ThrowModelError3100(e, v0); break;
			case "PDTX_INS_FLCNT_RFD": ExceptionHelper.ThrowModelError3102(e, v0); break;
			case "PDTX_INS_FOLDR_NEX": case "PDTX_INS_PRFLD_NEX": ExceptionHelper.ThrowModelError2700(e, v0); break;
			case "PDTX_INS_FOLDR_RFD": ExceptionHelper.ThrowModelError2704(e, v0); break;
			case "PDTX_INS_NMBRG_NEX": ExceptionHelper.ThrowModelError3200(e, v0); break;
			case "PDTX_INS_NMBRG_AEX": ExceptionHelper.ThrowModelError3202(e, v0); break;
			case "PDTX_INS_OBJCT_NEX": case "PDTX_INS_OBJFR_NEX": case "PDTX_INS_OBJTO_NEX": ExceptionHelper.ThrowModelError2800(e, v0); break;
			case "PDTX_INS_OBJLK_NEX": ExceptionHelper.ThrowModelError2803(e, v0); break;
			case "PDTX_INS_OBJLK_AEX": ExceptionHelper.ThrowModelError2804(e, v0); break;
			case "PDTX_INS_RELTN_NEX": ExceptionHelper.ThrowModelError2900(e, v0); break;
			case "PDTX_INS_VAULT_NEX": ExceptionHelper.ThrowDatabaseError4500(e, v0); break;
			case "PDTX_INS_VAULT_AEX": ExceptionHelper.ThrowDatabaseError4502(e, v0); break;
			case "PDTX_INS_VAULT_RFD": ExceptionHelper.ThrowDatabaseError4504(e, v0); break;
			case "PDTX_SCM_PACKG_NEX": case "PDTX_SCM_NOTX_PACKG_NEX": case "PDTX_SCM_PKTGT_NEX": ExceptionHelper.ThrowModelError2200(e, v0); break;
			case "PDTX_SCM_PACKG_AEX": ExceptionHelper.ThrowModelError2202(e, v0); break;
			case "PDTX_SCM_ATRTP_NEX": case "PDTX_SCM_NOTX_ATRTP_NEX": ExceptionHelper.ThrowModelError2300(e, v0); break;
			case "PDTX_SCM_ATRTP_AEX": case "PDTX_SCM_NOTX_ATRTP_AEX": ExceptionHelper.ThrowModelError2302(e, v0); break;
			case "PDTX_SCM_ATRTP_RFD": case "PDTX_SCM_NOTX_ATRTP_RFD": ExceptionHelper.ThrowModelError2305(e, v0); break;
			case "PDTX_SCM_ENMVL_NEX": case "PDTX_SCM_NOTX_ENMVL_NEX": ExceptionHelper.ThrowModelError2306(e, v0, v1); break;
			case "PDTX_SCM_ENMVL_AEX": case "PDTX_SCM_NOTX_ENMVL_AEX": ExceptionHelper.ThrowModelError2307(e, v0, v1); break;
			case "PDTX_SCM_OBJTP_NEX": case "PDTX_SCM_SUBTP_NEX": case "PDTX_SCM_SUPTP_NEX": ExceptionHelper.ThrowModelError2400(e, v0); break;
			case "PDTX_SCM_OBJTP_AEX": ExceptionHelper.ThrowModelError2402(e, v0); break;
			case "PDTX_SCM_ATRDF_NEX": ExceptionHelper.ThrowModelError2405(e, v0); break;
			case "PDTX_SCM_ATRDF_AEX": ExceptionHelper.ThrowModelError2407(e, v0, v1); break;
			case "PDTX_SCM_INHER_NEX": ExceptionHelper.ThrowModelError2409(e, v0, v1); break;
			case "PDTX_SCM_INHER_AEX": ExceptionHelper.ThrowModelError2410(e, v0, v1); break;
			case "PDTX_SCM_RELTP_NEX": ExceptionHelper.ThrowModelError2500(e, v0); break;
			case "PDTX_SCM_RELTP_AEX": ExceptionHelper.ThrowModelError2502(e, v0); break;
			case "PDTX_SCM_ROLTP_NEX": throw new DatabaseImplException(e.Message, DatabaseImplErrorCode.RelTypeRelatedObjTypeNotFound, values, "", e);
			case "PDTX_SCM_ROLTP_AEX": throw new DatabaseImplException(e.Message, DatabaseImplErrorCode.RelTypeRelatedObjTypeAlreadyExists, values, "", e);
			case "PDTX_SCM_ANOBJ_NEX": ExceptionHelper.ThrowModelError2800(e, v0); break;
			// (target type, target id)
			case "PDTX_SCM_ANTGT_NEX": ExceptionHelper.ThrowModelError2800(e, values.Length > 1 ? v1 : v0); break;
			// Any code without a case ends here as Unexpected with all values attached, even codes
			// that ImplErrorCode maps.
			default: throw new DatabaseImplException(e.Message, DatabaseImplErrorCode.Unexpected, values, "", e);
		}
	}

	/// <summary>
	/// Must list exactly the codes whose case below passes a second value. A code left out would
	/// get an empty string as its second name. A code added here without a second value would skip
	/// its helper.
	/// </summary>
	private static readonly string[] TwoValueCodes =
	{
		"PDTX_ADM_PTYRL_NEX", "PDTX_ADM_PTYRL_AEX", "PDTX_ADM_PLASS_NEX", "PDTX_ADM_PLASS_AEX", "PDTX_SCM_ENMVL_NEX",
		"PDTX_SCM_NOTX_ENMVL_NEX", "PDTX_SCM_ENMVL_AEX", "PDTX_SCM_NOTX_ENMVL_AEX", "PDTX_SCM_ATRDF_AEX", "PDTX_SCM_INHER_NEX", "PDTX_SCM_INHER_AEX"
	};

	/// <summary>The DatabaseImplErrorCode a PDTX_* code stands for.</summary>
	internal static DatabaseImplErrorCode ImplErrorCode(string code)
	{
		// Any code not listed gives Unexpected. The entries must stay in step with the errors
		// ThrowMapped raises for the same codes.
		switch (code)
		{
			case "PDTX_ADM_PARTY_NEX": case "PDTX_ADM_USRID_NEX": case "PDTX_ADM_PTYAU_NEX": case "PDTX_ADM_PTYSB_NEX": case "PDTX_ADM_PTYSP_NEX": return DatabaseImplErrorCode.PartyIdNotFound;
			case "PDTX_ADM_PARTY_AEX": return DatabaseImplErrorCode.PartyAlreadyExists;
			case "PDTX_ADM_PTYRL_NEX": return DatabaseImplErrorCode.PartyMembershipNotFound;
			case "PDTX_ADM_PTYRL_AEX": return DatabaseImplErrorCode.PartyMembershipAlreadyExists;
			case "PDTX_ADM_FNCTN_NEX": return DatabaseImplErrorCode.ProfileIdNotFound;
			case "PDTX_ADM_FNCTN_AEX": return DatabaseImplErrorCode.ProfileAlreadyExists;
			case "PDTX_ADM_PLCLS_NEX": return DatabaseImplErrorCode.PolicyClassIdNotFound;
			case "PDTX_ADM_PLCLS_AEX": return DatabaseImplErrorCode.PolicyClassNameAlreadyExists;
			case "PDTX_ADM_PLCLS_RFD": return DatabaseImplErrorCode.PolicyClassReferenced;
			case "PDTX_ADM_POLCY_NEX": return DatabaseImplErrorCode.PolicyIdNotFound;
			case "PDTX_ADM_POLCY_AEX": return DatabaseImplErrorCode.PolicyNameAlreadyExists;
			case "PDTX_ADM_PLASS_NEX": return DatabaseImplErrorCode.PolicyObjectAssignmentNotFound;
			case "PDTX_ADM_PLASS_AEX": return DatabaseImplErrorCode.PolicyObjectAssignmentAlreadyExists;
			case "PDTX_ADM_QUALI_NEX": return DatabaseImplErrorCode.QualificationIdNotFound;
			case "PDTX_ADM_QUALI_AEX": return DatabaseImplErrorCode.QualificationAlreadyExists;
			case "PDTX_ADM_QLASS_NEX": return DatabaseImplErrorCode.QualificationObjectAssignmentNotFound;
			case "PDTX_ADM_QLASS_AEX": return DatabaseImplErrorCode.QualificationObjectAssignmentAlreadyExists;
			case "PDTX_INS_ALIAS_NEX": return DatabaseImplErrorCode.ObjectKeyNotFound;
			case "PDTX_INS_ALIAS_AEX": return DatabaseImplErrorCode.ObjectKeyAlreadyExists;
			case "PDTX_INS_FLCNT_NEX": return DatabaseImplErrorCode.FileContentIdNotFound;
			case "PDTX_INS_FLCNT_RFD": return DatabaseImplErrorCode.FileContentReferenced;
			case "PDTX_INS_FOLDR_NEX": case "PDTX_INS_PRFLD_NEX": return DatabaseImplErrorCode.FolderIdNotFound;
			case "PDTX_INS_FOLDR_RFD": return DatabaseImplErrorCode.FolderHasChildFolders;
			case "PDTX_INS_NMBRG_NEX": return DatabaseImplErrorCode.NumberRangeIdNotFound;
			case "PDTX_INS_NMBRG_AEX": return DatabaseImplErrorCode.NumberRangeAlreadyExists;
			case "PDTX_INS_OBJCT_NEX": case "PDTX_INS_OBJFR_NEX": case "PDTX_INS_OBJTO_NEX": return DatabaseImplErrorCode.ObjectIdNotFound;
			case "PDTX_INS_OBJLK_NEX": return DatabaseImplErrorCode.ObjectIdNotLocked;
			case "PDTX_INS_OBJLK_AEX": return DatabaseImplErrorCode.ObjectIdAlreadyLocked;
			case "PDTX_INS_RELTN_NEX": return DatabaseImplErrorCode.RelationshipIdNotFound;
			case "PDTX_INS_VAULT_NEX": return DatabaseImplErrorCode.VaultIdNotFound;
			case "PDTX_INS_VAULT_AEX": return DatabaseImplErrorCode.VaultAlreadyExists;
			case "PDTX_INS_VAULT_RFD": return DatabaseImplErrorCode.VaultReferenced;
			case "PDTX_SCM_PACKG_NEX": case "PDTX_SCM_NOTX_PACKG_NEX": case "PDTX_SCM_PKTGT_NEX": return DatabaseImplErrorCode.PackageIdNotFound;
			case "PDTX_SCM_PACKG_AEX": return DatabaseImplErrorCode.PackageAlreadyExists;
			case "PDTX_SCM_PKDPC_NEX": return DatabaseImplErrorCode.PackageDependencyNotFound;
			case "PDTX_SCM_PKDPC_AEX": return DatabaseImplErrorCode.PackageDependencyAlreadyExists;
			case "PDTX_SCM_ATRTP_NEX": case "PDTX_SCM_NOTX_ATRTP_NEX": return DatabaseImplErrorCode.AttrTypeIdNotFound;
			case "PDTX_SCM_ATRTP_AEX": case "PDTX_SCM_NOTX_ATRTP_AEX": return DatabaseImplErrorCode.AttrTypeAlreadyExists;
			case "PDTX_SCM_ATRTP_RFD": case "PDTX_SCM_NOTX_ATRTP_RFD": return DatabaseImplErrorCode.AttrTypeReferenced;
			case "PDTX_SCM_ENMVL_NEX": case "PDTX_SCM_NOTX_ENMVL_NEX": return DatabaseImplErrorCode.AttrTypeEnumValueNotFound;
			case "PDTX_SCM_ENMVL_AEX": case "PDTX_SCM_NOTX_ENMVL_AEX": return DatabaseImplErrorCode.AttrTypeEnumValueAlreadyExists;
			case "PDTX_SCM_OBJTP_NEX": case "PDTX_SCM_SUBTP_NEX": case "PDTX_SCM_SUPTP_NEX": return DatabaseImplErrorCode.ObjTypeIdNotFound;
			case "PDTX_SCM_OBJTP_AEX": return DatabaseImplErrorCode.ObjTypeAlreadyExists;
			case "PDTX_SCM_ATRDF_NEX": return DatabaseImplErrorCode.ObjAttrDefIdNotFound;
			case "PDTX_SCM_ATRDF_AEX": return DatabaseImplErrorCode.ObjAttrDefAlreadyExists;
			case "PDTX_SCM_INHER_NEX": return DatabaseImplErrorCode.InheritanceNotFound;
			case "PDTX_SCM_INHER_AEX": return DatabaseImplErrorCode.InheritanceAlreadyExists;
			case "PDTX_SCM_RELTP_NEX": return DatabaseImplErrorCode.RelTypeIdNotFound;
			case "PDTX_SCM_RELTP_AEX": return DatabaseImplErrorCode.RelTypeAlreadyExists;
			case "PDTX_SCM_ROLTP_NEX": return DatabaseImplErrorCode.RelTypeRelatedObjTypeNotFound;
			case "PDTX_SCM_ROLTP_AEX": return DatabaseImplErrorCode.RelTypeRelatedObjTypeAlreadyExists;
			case "PDTX_SCM_ANOBJ_NEX": case "PDTX_SCM_ANTGT_NEX": return DatabaseImplErrorCode.ObjectIdNotFound;
			default: return DatabaseImplErrorCode.Unexpected;
		}
	}

	/// <summary>Database code of an authorized item type.</summary>
	internal static string rwhovstgbsmv(AuthorizedItemType t)
	{
		// Any member not listed, including values outside the enum, maps to "SYSTEM".
		switch (t)
		{
			case AuthorizedItemType.Object: return "OBJECT";
			case AuthorizedItemType.Folder: return "FOLDER";
			case AuthorizedItemType.Package: return "PACKAGE";
			case AuthorizedItemType.Party: return "PARTY";
			case AuthorizedItemType.Policy: return "POLICY";
			default: return "SYSTEM";
		}
	}

	/// <summary>Party type of its database code (U, G, R).</summary>
	internal static PartyType rwhovstgbsmt(string s) => s == "G" ? PartyType.Group : s == "R" ? PartyType.Role : PartyType.User;

	/// <summary>
	/// Inverse of rwhovstgbsmt above. Group and Role get "G" and "R", everything else "U", and any
	/// code other than "G" or "R" reads back as User.
	/// </summary>
	internal static string PartyTypeCode(PartyType t) => t == PartyType.Group ? "G" : t == PartyType.Role ? "R" : "U";

	// Database codes of the model enums (048 ktayok), written out because the enums carry alias
	// members and so give no reliable ToString().
	internal static string ValueTypeCode(AttrValueType t)
	{
		// Members not listed here are written as "STRING". The codes must stay those
		// ParseValueType reads back.
		switch (t)
		{
			case AttrValueType.Enum: return "ENUM";
			case AttrValueType.Bool: return "BOOL";
			case AttrValueType.Integer: return "INTEGER";
			case AttrValueType.Real: return "REAL";
			case AttrValueType.DateTime: return "DATE";
			default: return "STRING";
		}
	}

	internal static AttrValueType ParseValueType(string s)
	{
		// SQL Server pads CHAR columns with trailing spaces, so codes are trimmed before matching.
		// A null or unknown code reads as String. DateTime is stored as "DATE", so every member
		// listed here survives a round trip through ValueTypeCode.
		switch (s?.TrimEnd())
		{
			case "ENUM": return AttrValueType.Enum;
			case "BOOL": return AttrValueType.Bool;
			case "INTEGER": return AttrValueType.Integer;
			case "REAL": return AttrValueType.Real;
			case "DATE": return AttrValueType.DateTime;
			default: return AttrValueType.String;
		}
	}

	/// <summary>
	/// Standard and any unlisted member are written as "D".
	/// </summary>
	internal static string StorageTypeCode(AttrStorageType t) => t == AttrStorageType.Bulk ? "B" : t == AttrStorageType.Table ? "T" : "D";

	/// <summary>
	/// Trimmed for padded CHAR values. Null, "D" or any code other than "B" or "T" reads as
	/// Standard.
	/// </summary>
	internal static AttrStorageType ParseStorageType(string s) => s?.TrimEnd() == "B" ? AttrStorageType.Bulk : s?.TrimEnd() == "T" ? AttrStorageType.Table : AttrStorageType.Standard;

	internal static string DirectionCode(Direction d) => d == Direction.From ? "FROM" : "TO";

	/// <summary>
	/// Any code but "FROM", null included, reads as To. This matches DirectionCode, which writes
	/// every other member as "TO".
	/// </summary>
	internal static Direction ParseDirection(string s) => s?.TrimEnd() == "FROM" ? Direction.From : Direction.To;

	internal static string RelDirectionCode(RelDirection d) => d == RelDirection.Forward ? "FORWARD" : "REVERSE";

	internal static string CardinalityCode(Cardinality c)
	{
		switch (c)
		{
			case Cardinality.Aggregation: return "A";
			case Cardinality.C1: return "C1";
			case Cardinality.C0_1: return "C0_1";
			case Cardinality.C1_n: return "C1_n";
			default: return "C0_n";
		}
	}

	/// <summary>
	/// Codes are matched case-sensitively after trimming. Null or unknown reads as C0_n, the code
	/// CardinalityCode writes for any unlisted member.
	/// </summary>
	internal static Cardinality ParseCardinality(string s)
	{
		switch (s?.TrimEnd())
		{
			case "A": return Cardinality.Aggregation;
			case "C1": return Cardinality.C1;
			case "C0_1": return Cardinality.C0_1;
			case "C1_n": return Cardinality.C1_n;
			default: return Cardinality.C0_n;
		}
	}

	/// <summary>
	/// Object and relationship attribute definitions have separate codes. Any unlisted member,
	/// Object included, maps to "OBJECT".
	/// </summary>
	internal static string TargetTypeCode(AnnotationTargetType t)
	{
		switch (t)
		{
			case AnnotationTargetType.Package: return "PACKAGE";
			case AnnotationTargetType.AttrType: return "ATTRTYPE";
			case AnnotationTargetType.ObjType: return "OBJTYPE";
			case AnnotationTargetType.RelType: return "RELTYPE";
			case AnnotationTargetType.ObjAttrDef: return "ATTRDEF";
			case AnnotationTargetType.RelAttrDef: return "ATTRDEF_R";
			default: return "OBJECT";
		}
	}

	/// <summary>Not-found handler for the id of an annotation target.</summary>
	internal static frtoolymkgfp InvalidIdHandler(AnnotationTargetType t)
	{
		// The relationship attribute definition case wraps a helper that takes (exception, id),
		// while the delegate takes (id, exception). Other targets fall back to the object handler,
		// as in TargetTypeCode.
		switch (t)
		{
			case AnnotationTargetType.Package: return qwqhki.cwibfc;
			case AnnotationTargetType.AttrType: return qwqhki.cwibfg;
			case AnnotationTargetType.ObjType: return qwqhki.cwibfl;
			case AnnotationTargetType.RelType: return qwqhki.cwibfr;
			case AnnotationTargetType.ObjAttrDef: return qwqhki.cwibfp;
			case AnnotationTargetType.RelAttrDef: return (id, e) => ExceptionHelper.ThrowModelError2504(e, id);
			default: return qwqhki.cwibgb;
		}
	}

	/// <summary>Typed default of an attribute value that has no row.</summary>
	internal static object DefaultValue(AttrValueType t)
	{
		// The boxed types matter to callers that unbox: Integer defaults to a long and Real to a
		// double. Enum and String both default to the empty string, and DateTime to the shared "no
		// date" value.
		switch (t)
		{
			case AttrValueType.Bool: return false;
			case AttrValueType.Integer: return 0L;
			case AttrValueType.Real: return 0.0;
			case AttrValueType.DateTime: return fddllecnpdim.phekbmimipoc;
			default: return "";
		}
	}

	/// <summary>
	/// Parses an id of the form "&lt;prefix&gt;.&lt;number&gt;" (annotation ids "a.17"); an invalid id goes
	/// to the not-found handler.
	/// </summary>
	internal static int ParsePrefixedId(string id, frtoolymkgfp onInvalid)
	{
		// As with plain ids, a handler that returns lets the value left by the failed parse
		// through.
		if (!TryParsePrefixedId(id, out int n)) onInvalid(id, null);
		return n;
	}

	internal static bool TryParsePrefixedId(string id, out int n)
	{
		// A null id gives -1 and so false. The prefix must be non-empty but is not checked
		// further, and only the text after the first dot must parse. "a.17" gives 17, while ".17",
		// "a." and "17" fail.
		int i = id == null ? -1 : id.IndexOf('.');
		n = 0;
		return i > 0 && rwhovstgbsna(id.Substring(i + 1), out n);
	}
}

/// <summary>Argument checks and not-found errors of the driver (042 qwqhki).</summary>
internal static class fddllecnpdik
{
	internal static void pruifpgxhhji(string name, object value) => qwqhki.cwibeq(name, value);
	internal static void pruifpgxhhjj(string name, string value, bool checkNotEmpty = false) => qwqhki.cwiber(name, value, checkNotEmpty);
	internal static bool pruifpgxhhjl(string id, out int n) => qwqhki.cwibet(id, out n);
	internal static void pruifpgxhhjq(Exception e, string message) => ExceptionHelper.ThrowRuntimeError1001(e, message);
	// package, object type, folder, object, party, profile, qualification, policy not found
	internal static void pruifpgxhhju(string id, Exception e = null) => qwqhki.cwibfc(e, id);
	internal static void pruifpgxhhju(Exception e, string id) => qwqhki.cwibfc(e, id);
	internal static void pruifpgxhhkd(string id, Exception e = null) => qwqhki.cwibfl(e, id);
	internal static void pruifpgxhhkd(Exception e, string id) => qwqhki.cwibfl(e, id);
	internal static void pruifpgxhhkp(string id, Exception e = null) => ExceptionHelper.ThrowModelError2700(e, id);
	internal static void pruifpgxhhkp(Exception e, string id) => ExceptionHelper.ThrowModelError2700(e, id);
	internal static void pruifpgxhhkt(string id, Exception e = null) => qwqhki.cwibgb(e, id);
	internal static void pruifpgxhhkt(Exception e, string id) => qwqhki.cwibgb(e, id);
	internal static void pruifpgxhhli(string id, Exception e = null) => qwqhki.cwibgq(e, id);
	internal static void pruifpgxhhli(Exception e, string id) => qwqhki.cwibgq(e, id);
	internal static void pruifpgxhhlm(string id, Exception e = null) => ExceptionHelper.ThrowDatabaseError4200(e, id);
	internal static void pruifpgxhhlm(Exception e, string id) => ExceptionHelper.ThrowDatabaseError4200(e, id);
	internal static void pruifpgxhhlo(string id, Exception e = null) => qwqhki.cwibgw(e, id);
	internal static void pruifpgxhhlo(Exception e, string id) => qwqhki.cwibgw(e, id);
	internal static void pruifpgxhhma(string id, Exception e = null) => ExceptionHelper.ThrowDatabaseError4465(e, id);
	internal static void pruifpgxhhma(Exception e, string id) => ExceptionHelper.ThrowDatabaseError4465(e, id);
}

/// <summary>UTC date helpers (042 qwqhkk).</summary>
internal static class fddllecnpdim
{
	/// <summary>The "no date" value of unassigned dates.</summary>
	internal static readonly DateTime phekbmimipoc = qwqhkk.sjfjjl;
	/// <summary>A date read from the database, marked as UTC.</summary>
	internal static DateTime baxcimwftlvz(DateTime dt) => qwqhkk.pypmtc(dt);
}

/// <summary>Coded runtime and transaction errors (042 qwqhkm).</summary>
internal static class fddllecnpdio
{
	internal static void ovdrvuahggnz(Exception e, string message) => ExceptionHelper.ThrowRuntimeError1001(e, message);
	internal static void ovdrvuahggok(Exception e) => ExceptionHelper.ThrowDatabaseError4100(e);
	internal static void ovdrvuahggol(Exception e) => ExceptionHelper.ThrowDatabaseError4101(e);
	internal static void ovdrvuahggon(Exception e) => ExceptionHelper.ThrowDatabaseError4103(e);
	internal static void ovdrvuahggoo(Exception e) => ExceptionHelper.ThrowDatabaseError4104(e);
	internal static void ovdrvuahggor(Exception e, string message) => ExceptionHelper.ThrowDatabaseError4107(e, message);
	internal static void ovdrvuahggot(Exception e) => ExceptionHelper.ThrowDatabaseError4140(e);
	internal static void ovdrvuahggtz(Exception e, string userName) => ExceptionHelper.ThrowDatabaseError4321(e, userName);
}

/// <summary>Logger factory (042 qwqhmi).</summary>
internal static class fddllecnpdkk
{
	internal static ILogger whmrfdqbiuao(string name) => qwqhmi.semqkr(name);
}

public partial class SqlDatabase
{
	// The names of the core helpers in src/SqlDatabase.AuthsAndQualifications.cs and SqlDatabase.Objects.cs (048 CDatabase.ConnectionsAndPackages.cs, member by member).
	internal SqlConnection nepjchjwapuf() => CreateConnectionInternally();
	internal void nepjchjwapug(SqlConnection pConnection) => OpenConnectionInternally(pConnection);
	internal void nepjchjwapuh(SqlConnection pConnection) => ReleaseConnectionInternally(pConnection);
	internal SqlCommand nepjchjwapui(SqlConnection pConnection, string procedureName) => CreateSqlCommand(pConnection, procedureName);
	internal SqlCommand nepjchjwapuj(SqlConnection pConnection) => CreateBlankSqlCommand(pConnection);
	internal SqlParameter nepjchjwapuk(SqlCommand pDbCommand, string name, ParamType p, object value) => AddInputParam(pDbCommand, name, p, value);
	internal SqlParameter nepjchjwapum(SqlCommand pDbCommand, string name, ParamType p) => AddOutputParam(pDbCommand, name, p);
	internal void nepjchjwapuo() => TraceFncApi();
	internal void nepjchjwapup() => NotifyDbModification();
	internal void nepjchjwapur(knobesavewap action) => ExecuteRegisteredPreCommitAction(action);
	internal void nepjchjwapus() => ExecuteAllRegisteredPreCommitActions();

	// Parameter types in the declaration order of SqlDatabase.LoggersAndParamTypes.cs (logger, 40 types, xp logger).
	internal static readonly ParamType xsbynebqtoqi = IntType1, xsbynebqtoqj = VarCharType1, xsbynebqtoqk = NVarCharType1,
		xsbynebqtoql = NVarCharType2, xsbynebqtoqm = NVarCharType3, xsbynebqtoqn = NVarCharType4, xsbynebqtoqo = VarCharType2,
		xsbynebqtoqp = NVarCharType5, xsbynebqtoqq = CharType1, xsbynebqtoqr = CharType2, xsbynebqtoqs = CharType3,
		xsbynebqtoqt = VarCharType3, xsbynebqtoqu = NVarCharType6, xsbynebqtoqv = CharType4, xsbynebqtoqw = VarCharType4,
		xsbynebqtoqx = CharType5, xsbynebqtoqy = NVarCharType7, xsbynebqtoqz = VarCharType5, xsbynebqtora = VarCharType6,
		xsbynebqtorb = IntType2, xsbynebqtorc = NVarCharType8, xsbynebqtord = BigIntType1, xsbynebqtore = VarCharType7,
		xsbynebqtorf = VarCharType8, xsbynebqtorg = VarCharType9, xsbynebqtorh = BigIntType2, xsbynebqtori = NVarCharType9,
		xsbynebqtorj = IntType3, xsbynebqtork = NVarCharType10, xsbynebqtorl = BigIntType3, xsbynebqtorm = FloatType,
		xsbynebqtorn = DateTimeType1, xsbynebqtoro = VarCharType10, xsbynebqtorp = VarCharType11, xsbynebqtorq = DateTimeType2,
		xsbynebqtorr = BitType, xsbynebqtors = IntType4, xsbynebqtort = CharType6, xsbynebqtoru = CharType7, xsbynebqtorv = VarBinaryType;

	// The same list under the names of the wqyd* fragments (wqydlx connection string, wqydma timeout,
	// wqydmc logger, wqydnr xp logger).
	internal static readonly ParamType wqydmd = IntType1, wqydme = VarCharType1, wqydmf = NVarCharType1,
		wqydmg = NVarCharType2, wqydmh = NVarCharType3, wqydmi = NVarCharType4, wqydmj = VarCharType2,
		wqydmk = NVarCharType5, wqydml = CharType1, wqydmm = CharType2, wqydmn = CharType3,
		wqydmo = VarCharType3, wqydmp = NVarCharType6, wqydmq = CharType4, wqydmr = VarCharType4,
		wqydms = CharType5, wqydmt = NVarCharType7, wqydmu = VarCharType5, wqydmv = VarCharType6,
		wqydmw = IntType2, wqydmx = NVarCharType8, wqydmy = BigIntType1, wqydmz = VarCharType7,
		wqydna = VarCharType8, wqydnb = VarCharType9, wqydnc = BigIntType2, wqydnd = NVarCharType9,
		wqydne = IntType3, wqydnf = NVarCharType10, wqydng = BigIntType3, wqydnh = FloatType,
		wqydni = DateTimeType1, wqydnj = VarCharType10, wqydnk = VarCharType11, wqydnl = DateTimeType2,
		wqydnm = BitType, wqydnn = IntType4, wqydno = CharType6, wqydnp = CharType7, wqydnq = VarBinaryType;

	// Error scopes of the authorization and qualification methods (src/SqlDatabase.AuthsAndQualifications.cs): the
	// arguments and the caught exception, and one handler per mapped error code.
	internal sealed class qvybcvumwlkc
	{
		/// <summary>
		/// Handlers read the fields when they run, so the arguments and the caught exception must
		/// be stored before one is called. The first and fifth handlers raise the same error from
		/// the first string; the others use the second string.
		/// </summary>
		public string faxslpqjfhcp, faxslpqjfhcq; public Exception faxslpqjfhcr;
		public void qyxgvidwegri() => qwqhki.cwibgq(faxslpqjfhcr, faxslpqjfhcp);
		public void qyxgvidwegrj() => qwqhki.cwibgb(faxslpqjfhcr, faxslpqjfhcq);
		public void qyxgvidwegrk() => ExceptionHelper.ThrowModelError2700(faxslpqjfhcr, faxslpqjfhcq);
		public void qyxgvidwegrl() => qwqhki.cwibfc(faxslpqjfhcr, faxslpqjfhcq);
		public void qyxgvidwegrm() => qwqhki.cwibgq(faxslpqjfhcr, faxslpqjfhcp);
		public void qyxgvidwegrn() => ExceptionHelper.ThrowDatabaseError4200(faxslpqjfhcr, faxslpqjfhcq);
		public void qyxgvidwegro() => ExceptionHelper.ThrowDatabaseError4465(faxslpqjfhcr, faxslpqjfhcq);
	}
	internal sealed class qvybcvumwlkd
	{
		/// <summary>
		/// Same layout and handlers as the scope above, under its own field names.
		/// </summary>
		public string ydrlmnapkyxj, ydrlmnapkyxk; public Exception ydrlmnapkyxl;
		public void bfdfotubkfrt() => qwqhki.cwibgq(ydrlmnapkyxl, ydrlmnapkyxj);
		public void bfdfotubkfru() => qwqhki.cwibgb(ydrlmnapkyxl, ydrlmnapkyxk);
		public void bfdfotubkfrv() => ExceptionHelper.ThrowModelError2700(ydrlmnapkyxl, ydrlmnapkyxk);
		public void bfdfotubkfrw() => qwqhki.cwibfc(ydrlmnapkyxl, ydrlmnapkyxk);
		public void bfdfotubkfrx() => qwqhki.cwibgq(ydrlmnapkyxl, ydrlmnapkyxj);
		public void bfdfotubkfry() => ExceptionHelper.ThrowDatabaseError4200(ydrlmnapkyxl, ydrlmnapkyxk);
		public void bfdfotubkfrz() => ExceptionHelper.ThrowDatabaseError4465(ydrlmnapkyxl, ydrlmnapkyxk);
	}
	internal sealed class qvybcvumwlke
	{
		public string nqxifyslafuc; public Exception nqxifyslafud;
		/// <summary>
		/// Raises the error ThrowMapped raises for PDTX_ADM_QUALI_AEX, with the stored string as
		/// its value.
		/// </summary>
		public void npyecdgyakto() => ExceptionHelper.ThrowDatabaseError4802(nqxifyslafud, nqxifyslafuc);
	}
	internal sealed class qvybcvumwlkf
	{
		/// <summary>
		/// The first handler reports the first string. The second raises the PDTX_ADM_QUALI_AEX
		/// error for the second string.
		/// </summary>
		public string wvwgwddvgjqj, wvwgwddvgjqk; public Exception wvwgwddvgjql;
		public void kmmytothpntq() => qwqhki.cwibgw(wvwgwddvgjql, wvwgwddvgjqj);
		public void kmmytothpntr() => ExceptionHelper.ThrowDatabaseError4802(wvwgwddvgjql, wvwgwddvgjqk);
	}
	internal sealed class qvybcvumwlkg
	{
		public string jqdvptepjtsq; public Exception jqdvptepjtsr;
		public void lqfvpuuunrep() => qwqhki.cwibgw(jqdvptepjtsr, jqdvptepjtsq);
	}
}
