using System;
using RaltaDor.IceNet.Core.Database.Implementation;
using RaltaDor.IceNet.Core.Runtime;
using RaltaDor.IceNet.CoreImpl.Base;

namespace RaltaDor.IceNet.CoreImpl.Database.OracleMD;

/// <summary>
/// Argument checks, id parsing and the coded errors of the Oracle driver (no file holds it). The
/// checks are DatabaseImplUtil's and the errors ExceptionHelper's. The not-found members have the
/// shape of DbConversions.IdNotFoundThrower (exception, id), so they serve as id parsers' handlers.
/// Several names stand for one check or one error; each forwards to the same place. The numbered
/// members pruifpgxhh* are this class under its obfuscated names, called from the error scopes.
/// </summary>
internal static class ArgumentValidator
{
	// --- string arguments: null is refused, an empty string too when checkNotEmpty is set ---
	public static void CheckString(string name, string value, bool checkNotEmpty = false) { DatabaseImplUtil.CheckString(name, value, checkNotEmpty); }
	public static void ValidateString(string name, string value, bool checkNotEmpty = false) { CheckString(name, value, checkNotEmpty); }
	public static void CheckValue(string name, string value, bool checkNotEmpty = false) { CheckString(name, value, checkNotEmpty); }
	public static void Requires(string name, string value, bool checkNotEmpty = false) { CheckString(name, value, checkNotEmpty); }
	public static void AssertStringParameter(string name, string value, bool checkNotEmpty = false) { CheckString(name, value, checkNotEmpty); }
	/// <summary>
	/// Unlike the aliases above, this one and the next two default checkNotEmpty to true, so a
	/// two-argument call also refuses an empty string. Passing false makes them refuse only null.
	/// </summary>
	public static void CheckNotEmpty(string name, string value, bool checkNotEmpty = true) { CheckString(name, value, checkNotEmpty); }
	public static void IsNotNullOrEmpty(string name, string value, bool checkNotEmpty = true) { CheckString(name, value, checkNotEmpty); }
	public static void AssertArgumentNotNullOrEmpty(string name, string value, bool checkNotEmpty = true) { CheckString(name, value, checkNotEmpty); }
	public static void CheckParameter(string name, string value, bool checkNotEmpty = false) { CheckString(name, value, checkNotEmpty); }
	public static void ValidateParamString(string name, string value, bool checkNotEmpty = false) { CheckString(name, value, checkNotEmpty); }
	public static void RequiredString(string name, string value, bool checkNotEmpty = false) { CheckString(name, value, checkNotEmpty); }
	public static void CheckParameterStringValue(string name, string value, bool checkNotEmpty = false) { CheckString(name, value, checkNotEmpty); }
	public static void CheckStrParam(string name, string value, bool checkNotEmpty = false) { CheckString(name, value, checkNotEmpty); }
	/// <summary>
	/// NotNull and CheckNotNull have no default for checkNotEmpty, so callers must pass it. A
	/// two-argument CheckNotNull(name, someString) binds to the object overload below, which does
	/// not refuse an empty string.
	/// </summary>
	public static void NotNull(string name, string value, bool checkNotEmpty) { CheckString(name, value, checkNotEmpty); }
	public static void CheckNotNull(string name, string value, bool checkNotEmpty) { CheckString(name, value, checkNotEmpty); }
	public static void pruifpgxhhjj(string name, string value, bool checkNotEmpty = false) { CheckString(name, value, checkNotEmpty); }

	// --- object arguments: only null is refused ---
	public static void CheckNotNull(string name, object value) { DatabaseImplUtil.CheckNotNull(name, value); }
	public static void AssertArgumentNotNull(string name, object value) { CheckNotNull(name, value); }
	public static void CheckObject(string name, object value) { CheckNotNull(name, value); }
	public static void CheckObjectParam(string name, object value) { CheckNotNull(name, value); }
	public static void CheckOptional(string name, object value) { CheckNotNull(name, value); }
	public static void CheckParameterLength(string name, object value) { CheckNotNull(name, value); }
	public static void CheckParameterNotNull(string name, object value) { CheckNotNull(name, value); }
	public static void CheckStringValue(string name, object value) { CheckNotNull(name, value); }
	public static void Required(string name, object value) { CheckNotNull(name, value); }
	public static void RequiresNotNull(string name, object value) { CheckNotNull(name, value); }
	public static void IsNotNull(string name, object value) { CheckNotNull(name, value); }
	public static void ValidateNotNull(string name, object value) { CheckNotNull(name, value); }
	public static void ValidateParamObject(string name, object value) { CheckNotNull(name, value); }
	public static void NotNullObject(string name, object value) { CheckNotNull(name, value); }
	public static void pruifpgxhhji(string name, object value) { CheckNotNull(name, value); }

	/// <summary>An array that may be required non-empty, each item checked by dCheckItem.</summary>
	public static void NotNullArray<T>(string name, T[] value, bool checkNotEmpty, Action<T, int> dCheckItem) { DatabaseImplUtil.CheckArray(name, value, checkNotEmpty, dCheckItem); }

	// --- ids ---
	public static bool ToLocalId(string id, out int localId) { return DatabaseImplUtil.TryParseId(id, out localId); }
	public static bool TryParseInt(string s, out int value) { return DatabaseImplUtil.TryParseId(s, out value); }
	public static string CreateDatabaseId(string connectionString) { return DatabaseImplUtil.ComputeLocalRepositoryId(connectionString); }
	public static string QueryInClause(int[] aQualificationIds) { return DatabaseImplUtil.BuildQualificationComparison(aQualificationIds); }

	// --- not found, by kind of item ---
	public static void IsPackageId(Exception e, string id) { ExceptionHelper.ThrowModelError2200(e, id); }
	public static void OnInvalidPackageId(Exception e, string id) { IsPackageId(e, id); }
	public static void OnPackageIdNotFound(Exception e, string id) { IsPackageId(e, id); }
	public static void PackageIdError(Exception e, string id) { IsPackageId(e, id); }
	public static void ThrowPackageNotFound(Exception e, string id) { IsPackageId(e, id); }
	public static void ThrowPkgIdxNotFoundException(Exception e, string id) { IsPackageId(e, id); }
	public static void pruifpgxhhju(Exception e, string id) { IsPackageId(e, id); }
	/// <summary>
	/// This reports a package not found (2200), like the rest of this group.
	/// </summary>
	public static void CreateArgumentError(Exception e, string id) { IsPackageId(e, id); }

	public static void IsAttrTypeId(Exception e, string id) { ExceptionHelper.ThrowModelError2300(e, id); }
	public static void AttrTypeIdInvalid(Exception e, string id) { IsAttrTypeId(e, id); }
	public static void CreateAttrTypeIdError(Exception e, string id) { IsAttrTypeId(e, id); }
	public static void OnInvalidAttrTypeId(Exception e, string id) { IsAttrTypeId(e, id); }
	public static void ThrowAttrTypeIdxNotFoundException(Exception e, string id) { IsAttrTypeId(e, id); }

	public static void IsObjTypeId(Exception e, string id) { ExceptionHelper.ThrowModelError2400(e, id); }
	public static void CreateInvalidObjTypeIdException(Exception e, string id) { IsObjTypeId(e, id); }
	public static void InvalidObjTypeId(Exception e, string id) { IsObjTypeId(e, id); }
	public static void ObjTypeIdError(Exception e, string id) { IsObjTypeId(e, id); }
	public static void ObjTypeIdInvalid(Exception e, string id) { IsObjTypeId(e, id); }
	public static void OnObjTypeIdNotFound(Exception e, string id) { IsObjTypeId(e, id); }
	public static void ReportInvalidObjectTypeId(Exception e, string id) { IsObjTypeId(e, id); }
	public static void ThrowInvalidObjTypeId(Exception e, string id) { IsObjTypeId(e, id); }
	public static void ThrowObjTypeIdxNotFoundException(Exception e, string id) { IsObjTypeId(e, id); }
	public static void ThrowObjTypeNotFound(Exception e, string id) { IsObjTypeId(e, id); }
	public static void ValidateObjTypeId(Exception e, string id) { IsObjTypeId(e, id); }
	public static void pruifpgxhhkd(Exception e, string id) { IsObjTypeId(e, id); }

	public static void AttrDefIdInvalid(Exception e, string id) { ExceptionHelper.ThrowModelError2405(e, id); }
	public static void CreateAttrDefIdError(Exception e, string id) { AttrDefIdInvalid(e, id); }
	public static void CreateInvalidAttrDefIdException(Exception e, string id) { AttrDefIdInvalid(e, id); }
	public static void ReportInvalidAttrDefId(Exception e, string id) { AttrDefIdInvalid(e, id); }
	public static void ThrowAttrDefIdxNotFoundException(Exception e, string id) { AttrDefIdInvalid(e, id); }
	public static void ThrowAttrDefNotFound(Exception e, string id) { AttrDefIdInvalid(e, id); }
	public static void ThrowInvalidAttrDefId(Exception e, string id) { AttrDefIdInvalid(e, id); }
	public static void pruifpgxhhkh(Exception e, string id) { AttrDefIdInvalid(e, id); }

	public static void IsRelTypeId(Exception e, string id) { ExceptionHelper.ThrowModelError2500(e, id); }
	public static void CreateInvalidRelTypeIdException(Exception e, string id) { IsRelTypeId(e, id); }
	public static void CreateRelTypeIdError(Exception e, string id) { IsRelTypeId(e, id); }
	public static void InvalidRelTypeId(Exception e, string id) { IsRelTypeId(e, id); }
	public static void ReportInvalidRelTypeId(Exception e, string id) { IsRelTypeId(e, id); }
	public static void ThrowInvalidRelTypeId(Exception e, string id) { IsRelTypeId(e, id); }
	public static void ThrowRelTypeIdxNotFoundException(Exception e, string id) { IsRelTypeId(e, id); }
	public static void pruifpgxhhkj(Exception e, string id) { IsRelTypeId(e, id); }

	/// <summary>
	/// Relationship attribute definitions have their own error, 2504, apart from 2405 for object
	/// type attribute definitions. Keep the two apart when moving handlers between scopes.
	/// </summary>
	public static void ThrowAttrDefRIdxNotFoundException(Exception e, string id) { ExceptionHelper.ThrowModelError2504(e, id); }
	/// <summary>An annotation not found: annotations are objects ("a.N"), reported as the object not found.</summary>
	public static void pruifpgxhhko(Exception e, string id) { ThrowObjectNotFound(e, id); }

	public static void ThrowFolderNotFound(Exception e, string id) { ExceptionHelper.ThrowModelError2700(e, id); }
	/// <summary>
	/// This throws folder not found (2700) and returns no id.
	/// </summary>
	public static void EncodePathToFolderId(Exception e, string id) { ThrowFolderNotFound(e, id); }
	public static void InvalidFolderId(Exception e, string id) { ThrowFolderNotFound(e, id); }
	public static void ReportInvalidFolderId(Exception e, string id) { ThrowFolderNotFound(e, id); }
	public static void ThrowNoSuchFolder(Exception e, string id) { ThrowFolderNotFound(e, id); }
	public static void ValidateFolderId(Exception e, string id) { ThrowFolderNotFound(e, id); }
	public static void pruifpgxhhkp(Exception e, string id) { ThrowFolderNotFound(e, id); }

	public static void ThrowObjectNotFound(Exception e, string id) { ExceptionHelper.ThrowModelError2800(e, id); }
	/// <summary>
	/// This throws object not found (2800) and returns no id.
	/// </summary>
	public static void EncodePathToObjectId(Exception e, string id) { ThrowObjectNotFound(e, id); }
	public static void InvalidObjectId(Exception e, string id) { ThrowObjectNotFound(e, id); }
	public static void ReportInvalidObjectId(Exception e, string id) { ThrowObjectNotFound(e, id); }
	public static void ThrowInvalidObjId(Exception e, string id) { ThrowObjectNotFound(e, id); }
	public static void ThrowInvalidObjectId(Exception e, string id) { ThrowObjectNotFound(e, id); }
	public static void ThrowNoSuchObject(Exception e, string id) { ThrowObjectNotFound(e, id); }
	public static void ValidateObjectId(Exception e, string id) { ThrowObjectNotFound(e, id); }
	public static void Throw_IceNetDbObjectNotFoundException(Exception e, string id) { ThrowObjectNotFound(e, id); }
	/// <summary>
	/// Libraries are reported as objects not found (2800).
	/// </summary>
	public static void ThrowLibraryNotFound(Exception e, string id) { ThrowObjectNotFound(e, id); }
	public static void ReportInvalidId(Exception e, string id) { ThrowObjectNotFound(e, id); }
	public static void ThrowInvalidId(Exception e, string id) { ThrowObjectNotFound(e, id); }
	public static void ThrowNoSuchId(Exception e, string id) { ThrowObjectNotFound(e, id); }
	public static void AbortNotFound(Exception e, string id) { ThrowObjectNotFound(e, id); }
	public static void ThrowNotFound(Exception e, string id) { ThrowObjectNotFound(e, id); }
	public static void pruifpgxhhkt(Exception e, string id) { ThrowObjectNotFound(e, id); }

	public static void InvalidRelationshipId(Exception e, string id) { ExceptionHelper.ThrowModelError2900(e, id); }
	public static void ReportInvalidRelationshipId(Exception e, string id) { InvalidRelationshipId(e, id); }
	public static void pruifpgxhhky(Exception e, string id) { InvalidRelationshipId(e, id); }
	/// <summary>
	/// ParseItemId parses nothing; it raises relationship not found (2900).
	/// </summary>
	public static void ParseItemId(Exception e, string id) { InvalidRelationshipId(e, id); }

	public static void InvalidContentId(Exception e, string id) { ExceptionHelper.ThrowModelError3100(e, id); }
	public static void CreateContentIdError(Exception e, string id) { InvalidContentId(e, id); }
	public static void ThrowNoSuchContent(Exception e, string id) { InvalidContentId(e, id); }
	public static void pruifpgxhhle(Exception e, string id) { InvalidContentId(e, id); }

	/// <summary>
	/// 3200 takes an id and 3202 a name; callers pick one by what they hold.
	/// </summary>
	public static void pruifpgxhhld(Exception e, string id) { ExceptionHelper.ThrowModelError3200(e, id); }
	public static void pruifpgxhhlc(Exception e, string name) { ExceptionHelper.ThrowModelError3202(e, name); }

	/// <summary>
	/// Parties share database error 4300. The scopes also report the session user through
	/// pruifpgxhhli, so a missing user comes out as this error with the user's numeric id.
	/// </summary>
	public static void InvalidParameterValue(Exception e, string id) { ExceptionHelper.ThrowDatabaseError4300(e, id); }
	public static void CheckPartyId(Exception e, string id) { InvalidParameterValue(e, id); }
	public static void InvalidIdMessage(Exception e, string id) { InvalidParameterValue(e, id); }
	public static void ThrowInvalidParameterValue(Exception e, string id) { InvalidParameterValue(e, id); }
	public static void Throw_IceNetDbPartyNotFoundException(Exception e, string id) { InvalidParameterValue(e, id); }
	public static void pruifpgxhhli(Exception e, string id) { InvalidParameterValue(e, id); }
	/// <summary>
	/// The member comes first, then the team; swapping them swaps the names in the message.
	/// </summary>
	public static void pruifpgxhhlj(Exception e, string memberName, string teamName) { ExceptionHelper.ThrowDatabaseError4304(e, memberName, teamName); }
	public static void pruifpgxhhlk(Exception e, string memberName, string teamName) { ExceptionHelper.ThrowDatabaseError4305(e, memberName, teamName); }

	public static void ThrowInvalidUserId(Exception e, string id) { ExceptionHelper.ThrowDatabaseError4320(e, id); }
	public static void ValidateUserId(Exception e, string id) { ThrowInvalidUserId(e, id); }

	/// <summary>
	/// 4200 takes an id and 4202 a name. Service operations reuse the id form.
	/// </summary>
	public static void ThrowSysAuthNotFound(Exception e, string id) { ExceptionHelper.ThrowDatabaseError4200(e, id); }
	public static void pruifpgxhhlm(Exception e, string id) { ThrowSysAuthNotFound(e, id); }
	public static void ThrowServiceOperationNotFound(Exception e, string id) { ThrowSysAuthNotFound(e, id); }
	public static void pruifpgxhhll(Exception e, string name) { ExceptionHelper.ThrowDatabaseError4202(e, name); }

	public static void ThrowPolicyClassNotFound(Exception e, string id) { ExceptionHelper.ThrowDatabaseError4460(e, id); }
	public static void pruifpgxhhlw(Exception e, string id) { ThrowPolicyClassNotFound(e, id); }
	public static void pruifpgxhhlv(Exception e, string name) { ExceptionHelper.ThrowDatabaseError4462(e, name); }
	public static void pruifpgxhhlz(Exception e, string name) { ExceptionHelper.ThrowDatabaseError4463(e, name); }
	public static void pruifpgxhhly(Exception e, string id) { ExceptionHelper.ThrowDatabaseError4464(e, id); }

	/// <summary>
	/// Tasks and processes are reported with the policy id error 4465.
	/// </summary>
	public static void PolicyIdError(Exception e, string id) { ExceptionHelper.ThrowDatabaseError4465(e, id); }
	public static void ThrowTaskNotFound(Exception e, string id) { PolicyIdError(e, id); }
	public static void pruifpgxhhma(Exception e, string id) { PolicyIdError(e, id); }
	public static void EncodePathToProcessId(Exception e, string id) { PolicyIdError(e, id); }
	/// <summary>
	/// 4471 and 4470 take the policy id first and the object id second.
	/// </summary>
	public static void pruifpgxhhmc(Exception e, string policyId, string objId) { ExceptionHelper.ThrowDatabaseError4471(e, policyId, objId); }
	public static void pruifpgxhhmd(Exception e, string policyId, string objId) { ExceptionHelper.ThrowDatabaseError4470(e, policyId, objId); }

	/// <summary>
	/// Tables are reported as packages not found (2200).
	/// </summary>
	public static void ThrowTableNotFound(Exception e, string id) { IsPackageId(e, id); }

	public static void CreateVaultIdError(Exception e, string id) { ExceptionHelper.ThrowDatabaseError4500(e, id); }
	public static void InvalidVaultId(Exception e, string id) { CreateVaultIdError(e, id); }
	public static void ReportInvalidVaultId(Exception e, string id) { CreateVaultIdError(e, id); }

	public static void ThrowQualificationNotFound(Exception e, string id) { ExceptionHelper.ThrowDatabaseError4800(e, id); }
	/// <summary>
	/// CheckInt32 checks no number; it raises qualification not found (4800).
	/// </summary>
	public static void CheckInt32(Exception e, string id) { ThrowQualificationNotFound(e, id); }
	public static void pruifpgxhhlo(Exception e, string id) { ThrowQualificationNotFound(e, id); }
	public static void pruifpgxhhln(Exception e, string name) { ExceptionHelper.ThrowDatabaseError4802(e, name); }
	/// <summary>
	/// Errors 4820 to 4825 all take the qualification id first and the party id last. The middle
	/// argument is an object, folder or policy id, as the parameter name says.
	/// </summary>
	public static void pruifpgxhhlp(Exception e, string qualiId, string objectId, string partyId) { ExceptionHelper.ThrowDatabaseError4820(e, qualiId, objectId, partyId); }
	public static void pruifpgxhhlq(Exception e, string qualiId, string objectId, string partyId) { ExceptionHelper.ThrowDatabaseError4821(e, qualiId, objectId, partyId); }
	public static void pruifpgxhhlr(Exception e, string qualiId, string folderId, string partyId) { ExceptionHelper.ThrowDatabaseError4822(e, qualiId, folderId, partyId); }
	public static void pruifpgxhhls(Exception e, string qualiId, string folderId, string partyId) { ExceptionHelper.ThrowDatabaseError4823(e, qualiId, folderId, partyId); }
	public static void pruifpgxhhlt(Exception e, string qualiId, string policyId, string partyId) { ExceptionHelper.ThrowDatabaseError4824(e, qualiId, policyId, partyId); }
	public static void pruifpgxhhlu(Exception e, string qualiId, string policyId, string partyId) { ExceptionHelper.ThrowDatabaseError4825(e, qualiId, policyId, partyId); }

	// --- other errors ---
	/// <summary>A refused operation, with its message (runtime error 1001).</summary>
	public static void Abort(Exception e, string message) { ExceptionHelper.ThrowRuntimeError1001(e, message); }
	public static void AssertArgumentFails(Exception e, string message) { Abort(e, message); }
	public static void ThrowHere(Exception e, string message) { Abort(e, message); }
	public static void Throw_IceNetInvalidArgumentException(Exception e, string message) { Abort(e, message); }
	public static void ThrowRuntimeException(Exception e, string message) { Abort(e, message); }
	public static void ThrowNotAllowed(Exception e, string message) { Abort(e, message); }

	public static void ThrowSchemaConflict(Exception e, string name) { ExceptionHelper.ThrowModelError2202(e, name); }
	/// <summary>
	/// This uses the same code, 4800, as ThrowQualificationNotFound, so a handler keyed on the code
	/// sees both cases alike.
	/// </summary>
	public static void ThrowQualificationReferenced(Exception e, string id) { ExceptionHelper.ThrowDatabaseError4800(e, id); }

	/// <summary>Database failures: a deadlock, or any other one (DatabaseImplException).</summary>
	public static void ThrowApplicationDeadlock(Exception e, string message) { throw new DatabaseImplException(message, DatabaseImplErrorCode.Deadlock, new string[0], "", e); }
	public static void ThrowApplicationDbException(Exception e, string message) { throw new DatabaseImplException(message, DatabaseImplErrorCode.Unexpected, new string[0], "", e); }
}
