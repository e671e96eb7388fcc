using System;
using System.Data;
using System.Linq;
using Microsoft.Data.SqlClient;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Database.Implementation;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Runtime;
using RaltaDor.IceNet.CoreImpl.Base;

namespace RaltaDor.IceNet.CoreImpl.Database.Sql;

// The fragments of the driver class call its core helpers (SqlDatabase.Core.cs, knobesavewak.cs)
// under names of their own. Each region below points one fragment's names at the core; a name
// that several fragments share with the same meaning stands once, in the region that uses it
// first.
public partial class SqlDatabase
{
	#region src/CDatabaseImpl.cs (annotations)

	internal void CheckConnected() => TraceFncApi();
	internal void CheckWriteAccess() => NotifyDbModification();
	internal SqlConnection GetOpenConnection() => CreateConnectionInternally();
	internal void AttachTransaction(SqlConnection pConnection) => OpenConnectionInternally(pConnection);
	internal void CloseConnection(SqlConnection pConnection) => ReleaseConnectionInternally(pConnection);
	internal SqlCommand CreateCommand(SqlConnection pConnection, string procedureName) => CreateSqlCommand(pConnection, procedureName);
	/// <summary>
	/// With no procedure name this gives a blank command, to be filled with text SQL.
	/// </summary>
	internal SqlCommand CreateCommand(SqlConnection pConnection) => CreateBlankSqlCommand(pConnection);
	internal SqlParameter AddInputParameter(SqlCommand pDbCommand, string name, ParamType p, object value) => AddInputParam(pDbCommand, name, p, value);
	internal SqlParameter AddOutputParameter(SqlCommand pDbCommand, string name, ParamType p) => AddOutputParam(pDbCommand, name, p);

	private static class Utils
	{
		internal static int DecodeId1(string id, knobesavewak.frtoolymkgfp onInvalid) => knobesavewak.rwhovstgbsmz(id, onInvalid);
		internal static int DecodeId2(string id, knobesavewak.frtoolymkgfp onInvalid) => knobesavewak.ParsePrefixedId(id, onInvalid);
		/// <summary>
		/// DecodeId1 reads the plain numeric id, while DecodeId2 and TryDecodeId2 read the prefixed
		/// form that annotation ids use, as ConvertAnnotationIdToInteger does. Swapping the two
		/// changes which ids are accepted.
		/// </summary>
		internal static bool TryDecodeId2(string id, out int n) => knobesavewak.TryParsePrefixedId(id, out n);
		/// <summary>
		/// The handler is picked by target type, so an invalid id reports the not-found error of
		/// the kind of item the annotation targets.
		/// </summary>
		internal static knobesavewak.frtoolymkgfp GetAnnotationTargetDecoder(AnnotationTargetType t) => knobesavewak.InvalidIdHandler(t);
		internal static string PrepareAnnotationTargetType(AnnotationTargetType t) => knobesavewak.TargetTypeCode(t);
		internal static string PrepareAttrValueType(AttrValueType t) => knobesavewak.ValueTypeCode(t);
		/// <summary>
		/// values() runs on every call, before the core checks the code. Its values are turned into
		/// strings with the current culture, unlike SqlLib.TranslateException, which uses the
		/// invariant culture.
		/// </summary>
		internal static void AssertMappable(Exception e, string code, Func<object[]> values) => knobesavewak.ThrowMapped(e, code, values().Select(v => Convert.ToString(v)).ToArray());
		internal static void AssertUnknown(Exception e) => knobesavewak.rwhovstgbsnh(e);
	}

	private static class ParmUtils
	{
		internal static void CheckString(string name, string value, bool checkNotEmpty) => qwqhki.cwiber(name, value, checkNotEmpty);
		internal static void CheckObject(string name, object value) => qwqhki.cwibeq(name, value);
		internal static void DecodeAnnotationId(string id, Exception e) => qwqhki.cwibgb(e, id);
		internal static void DecodeAttrDefId(string id, Exception e) => qwqhki.cwibfp(e, id);
		internal static void DecodeObjTypeId(string id, Exception e) => qwqhki.cwibfl(e, id);
		internal static void DecodePackageId(string id, Exception e) => qwqhki.cwibfc(e, id);
	}

	private static class DateUtils
	{
		/// <summary>
		/// Every fragment's "no date" constant is this same sentinel: NeverMoment, NullDate,
		/// EmptyDateTime, NoTimeAvailable, MinValue, kIceNetNullDateTime, DATETIME_INVALID and
		/// SqlDateTimeNull. Values therefore compare equal across fragments.
		/// </summary>
		internal static readonly DateTime InitialDate = fddllecnpdim.phekbmimipoc;
		internal static DateTime ConvertDateFromBackend(DateTime dt) => fddllecnpdim.baxcimwftlvz(dt);
	}

	private static class ErrorUtils
	{
		internal static void AssertArgument(Exception e, string message) => ExceptionHelper.ThrowRuntimeError1001(e, message);
	}

	#endregion

	#region src/IceCreamDatabaseImpl.cs, SqlDatabase.AttrTypeEnumsAndObjTypes.cs, src/SqlServerDatabase.cs (object types, attribute definitions, files, aliases)

	internal void m_CheckOpen() => TraceFncApi();
	internal void m_CheckWritable() => NotifyDbModification();
	internal SqlConnection m_GetOpenConnection() => CreateConnectionInternally();
	internal void m_OpenConnection(SqlConnection pConnection) => OpenConnectionInternally(pConnection);
	internal void m_CloseConnection(SqlConnection pConnection) => ReleaseConnectionInternally(pConnection);
	internal SqlCommand m_BuildStoredProc(SqlConnection pConnection, string procedureName) => CreateSqlCommand(pConnection, procedureName);
	internal SqlParameter m_BuildParamIn(SqlCommand pDbCommand, string name, ParamType p, object value) => AddInputParam(pDbCommand, name, p, value);
	internal SqlParameter m_BuildParamOut(SqlCommand pDbCommand, string name, ParamType p) => AddOutputParam(pDbCommand, name, p);

	internal void CheckInitialized() => TraceFncApi();
	internal void CheckRuntimeState() => NotifyDbModification();
	internal SqlConnection GetConnection() => CreateConnectionInternally();
	internal SqlCommand GetAndPrepareCommand(SqlConnection pConnection, string procedureName) => CreateSqlCommand(pConnection, procedureName);
	internal void FlushConnection(SqlConnection pConnection) => OpenConnectionInternally(pConnection);
	internal void ReleaseConnection(SqlConnection pConnection) => ReleaseConnectionInternally(pConnection);
	internal SqlParameter AddParam(SqlCommand pDbCommand, string name, ParamType p, object value) => AddInputParam(pDbCommand, name, p, value);
	/// <summary>Long-running deletes (object types, inheritance) get the long command timeout.</summary>
	internal void CheckObjectPendingDeleteExists(SqlCommand pDbCommand) => PrepareLongCommand(pDbCommand);

	internal void CheckNotDisposed() => TraceFncApi();
	internal SqlCommand CreateProcedureCommand(SqlConnection pConnection, string procedureName) => CreateSqlCommand(pConnection, procedureName);
	internal void EnsureConnectionOpen(SqlConnection pConnection) => OpenConnectionInternally(pConnection);

	/// <summary>
	/// Registers the object type cache rebuild, as the object type methods of 048 do: here for the
	/// changes of the type hierarchy (create, delete, inheritance).
	/// </summary>
	internal void CheckLicenseFeature(LicenseFeature action) => RegisterPreCommitAction((knobesavewap)action);

	/// <summary>The pre-commit action an object type change registers: the object type cache rebuild.</summary>
	internal enum LicenseFeature { Objecttype_Move = knobesavewap.fbggowrivtjf }

	/// <summary>Returns the exception a throwing error helper throws.</summary>
	private static Exception CaptureException(Action throwing)
	{
		// The helper handed in must always throw. A helper that returns normally leaves this
		// method returning null, and a factory that passes that null to a throw gets a
		// NullReferenceException rather than the mapped error.
		try
		{
			throwing();
		}
		catch (Exception e)
		{
			return e;
		}
		// Reached only when the helper did not throw.
		return null;
	}

	private static class SqlDatabaseUtil
	{
		internal delegate void IdCheck(string id, Exception e);
		internal delegate Exception ExceptionFactory();

		/// <summary>
		/// The lambda adapts IdCheck to the core's handler delegate. Two delegate types with the
		/// same signature do not convert into each other, so the method group cannot be passed on
		/// directly.
		/// </summary>
		internal static int ParseId(string id, IdCheck check) => knobesavewak.rwhovstgbsmz(id, (v, e) => check(v, e));
		internal static int IntFromId(string id, knobesavewak.frtoolymkgfp onInvalid) => knobesavewak.rwhovstgbsmz(id, onInvalid);
		internal static bool TryIntFromId(string id, out int n) => knobesavewak.rwhovstgbsna(id, out n);
		internal static void ThrowIfConstraint(Exception e, string code, knobesavewak.frtoolymkgfq handler) => knobesavewak.rwhovstgbsng(e, code, handler);
		internal static void MapToErrorCode(Exception e, string code, knobesavewak.frtoolymkgfq handler) => knobesavewak.rwhovstgbsng(e, code, handler);
		internal static void TranslateException(Exception e, string code, ExceptionFactory factory)
		{
			// The factory runs only when the error carries the code, so the exception is built
			// only when it will be thrown. For any other error the method returns and the caller
			// goes on to its next mapping.
			if (knobesavewak.IsErrorCode(e, code)) throw factory();
		}
		internal static void ThrowDbException(Exception e) => knobesavewak.rwhovstgbsnh(e);
		internal static void MapToSystemErrorCode(Exception e) => knobesavewak.rwhovstgbsnh(e);
		internal static void HandleException(Exception e) => knobesavewak.rwhovstgbsnh(e);
		internal static Cardinality FromCardinalityStr(string s) => knobesavewak.ParseCardinality(s);
		internal static AttrStorageType FromStorageTypeStr(string s) => knobesavewak.ParseStorageType(s);
		internal static AttrStorageType AttrTypeFromString(string s) => knobesavewak.ParseStorageType(s);
		internal static string ToStorageCodeStr(AttrStorageType t) => knobesavewak.StorageTypeCode(t);
		internal static string ToDirectionCodeStr(Direction d) => knobesavewak.DirectionCode(d);
		internal static string DirectionToString(Direction d) => knobesavewak.DirectionCode(d);
		internal static AttrValueType ValueTypeFromString(string s) => knobesavewak.ParseValueType(s);
		/// <summary>
		/// The cast does not check its input: any int becomes a VaultType, including one with no
		/// named member.
		/// </summary>
		internal static VaultType ToVaultType(int n) => (VaultType)n;
	}

	private static class StringUtil
	{
		internal static void CheckStringParam(string name, string value, bool checkNotEmpty) => qwqhki.cwiber(name, value, checkNotEmpty);
		internal static void CheckSignedStringParam(string name, string value) => qwqhki.cwibeq(name, value);
		internal static void OnInvalidAttrDefId(string id, Exception e) => qwqhki.cwibfp(e, id);
		internal static void OnInvalidAttrTypeId(string id, Exception e) => qwqhki.cwibfg(e, id);
		internal static void OnInvalidObjTypeId(string id, Exception e) => qwqhki.cwibfl(e, id);
	}

	private static class ParamValidator
	{
		internal static void CheckParam(string name, string value, bool checkNotEmpty) => qwqhki.cwiber(name, value, checkNotEmpty);
		internal static void CheckNotNull(string name, object value) => qwqhki.cwibeq(name, value);
		internal static void CheckAttrTypeId(string id, Exception e) => qwqhki.cwibfg(e, id);
		internal static void CheckObjTypeId(string id, Exception e) => qwqhki.cwibfl(e, id);
		internal static void CheckPackageId(string id, Exception e) => qwqhki.cwibfc(e, id);
		internal static void CheckRelTypeId(string id, Exception e) => qwqhki.cwibfr(e, id);
	}

	private static class ParameterChecker
	{
		internal static void CheckStringParameter(string name, string value, bool checkNotEmpty) => qwqhki.cwiber(name, value, checkNotEmpty);
		internal static void CheckRequiredParameter(string name, object value) => qwqhki.cwibeq(name, value);
		internal static void CheckObjectIdParameter(string id, Exception e) => qwqhki.cwibgb(e, id);
		internal static void CheckItemIdParameter(string id, Exception e) => ExceptionHelper.ThrowModelError2700(e, id);
		internal static void CheckContentIdParameter(string id, Exception e) => qwqhki.cwibgm(e, id);
		internal static void ThrowReferentialIntegrityException(Exception e, string id) => qwqhki.cwibgm(e, id);
	}

	private static class DateAndTimeConverter
	{
		internal static DateTime FromDateTime(DateTime dt) => fddllecnpdim.baxcimwftlvz(dt);
	}

	// Arguments and caught exception of the alias methods, with the errors of their codes.
	private sealed class FolderAliasCreateContext
	{
		public string ItemId, AliasId; public Exception Error;
		/// <summary>
		/// ItemId and Error must be set before this is called. The method returns the error rather
		/// than throwing it, so the caller decides whether to throw.
		/// </summary>
		public Exception CreateFolderNotFoundException() => CaptureException(() => ExceptionHelper.ThrowModelError2700(Error, ItemId));
		public Exception CreateAliasExistsException() => CaptureException(() => ExceptionHelper.ThrowModelError2702(Error, AliasId));
	}
	private sealed class ObjectAliasCreateContext
	{
		public string ItemId, AliasId; public Exception Error;
		/// <summary>
		/// This returns the object not-found error of ItemId, built the same way as for folders.
		/// </summary>
		public Exception CreateObjectNotFoundException() => CaptureException(() => qwqhki.cwibgb(Error, ItemId));
		public Exception CreateAliasExistsException() => CaptureException(() => ExceptionHelper.ThrowModelError2802(Error, AliasId));
	}
	private sealed class FolderAliasDeleteContext
	{
		public string AliasId; public Exception Error;
		/// <summary>
		/// AliasId and Error must be set first, because both go into the returned error.
		/// </summary>
		public Exception CreateAliasNotFoundException() => CaptureException(() => ExceptionHelper.ThrowModelError2701(Error, AliasId));
	}

	#endregion

	#region DalmelorDatabase.cs (vaults, file contents)

	internal void XxMthAInit() => TraceFncApi();
	internal void XxMthBInit() => NotifyDbModification();
	internal int XxSqlMapId(string id, knobesavewak.frtoolymkgfp onInvalid) => knobesavewak.rwhovstgbsmz(id, onInvalid);
	internal bool XxSqlTryMapId(string id, out int n) => knobesavewak.rwhovstgbsna(id, out n);
	internal SqlConnection XxSqlAcquireConnection() => CreateConnectionInternally();
	internal void XxSqlPrepareCommand(SqlConnection pConnection) => OpenConnectionInternally(pConnection);
	internal void XxSqlReleaseConnection(SqlConnection pConnection) => ReleaseConnectionInternally(pConnection);
	internal SqlCommand XxSqlGetNamedCommand(SqlConnection pConnection, string procedureName) => CreateSqlCommand(pConnection, procedureName);
	internal SqlCommand XxSqlGetCommand(SqlConnection pConnection) => CreateBlankSqlCommand(pConnection);
	internal SqlParameter XxSqlSetParameter(SqlCommand pDbCommand, string name, ParamType p, object value) => AddInputParam(pDbCommand, name, p, value);
	internal SqlParameter XxSqlSetOutputParameter(SqlCommand pDbCommand, string name, ParamType p) => AddOutputParam(pDbCommand, name, p);
	internal void XxSqlUnknownException(Exception e) => knobesavewak.rwhovstgbsnh(e);
	/// <summary>
	/// This is the update context's user object. LoggedOnUserName reads its UserName.
	/// </summary>
	internal knobesavewao m_user => waskdqranyqi;

	/// <summary>Maps the code to its error with the values of the anonymous object's properties (id or name).</summary>
	internal void XxSqlHandleDatabaseException(Exception e, string code, Func<object> values)
	{
		// Other codes return before values() runs, so the anonymous object is built only for the
		// matching error.
		if (!knobesavewak.IsErrorCode(e, code)) return;
		object o = values();
		// Each public property of the object gives one error value, read by reflection. values()
		// must not return null, since GetType is called on the result. A null property value is
		// passed on as Convert.ToString makes it.
		knobesavewak.ThrowMapped(e, code, o.GetType().GetProperties().Select(p => Convert.ToString(p.GetValue(o, null))).ToArray());
	}

	// Parameter types of this fragment: those of its left-out repeat SQLDatabase.cs, parameter by parameter.
	internal static readonly ParamType xSqlParameterInt32 = IntType1, xSqlParameterNvarchar450 = VarCharType1,
		xSqlParameterDisplayName = NVarCharType1, xSqlParameterNtext = NVarCharType3, xSqlParameterVaultType = IntType2,
		xSqlParameterParamValue = NVarCharType8, xSqlParameterNvarchar64 = VarCharType7, xSqlParameterInt64 = BigIntType1,
		xSqlParameterHash = VarCharType8, xSqlParameterCryptoKey = VarCharType9, xSqlParameterTimestamp = DateTimeType2;

	private static class Check
	{
		internal static void Argument(string name, string value, bool checkNotEmpty = false) => qwqhki.cwiber(name, value, checkNotEmpty);
		internal static void RaiseException(Exception e, string message) => ExceptionHelper.ThrowRuntimeError1001(e, message);
		internal static void RaiseVaultNotExists(string id, Exception e) => ExceptionHelper.ThrowDatabaseError4500(e, id);
		internal static void RaiseFileContentNotExists(string id, Exception e) => qwqhki.cwibgm(e, id);
	}

	#endregion

	#region SqlDatabase.Qualification.cs (qualifications, policy classes)

	internal void DoEnsureNotDisposed() => TraceFncApi();
	internal void DoGuaranteeLockingProtocol() => NotifyDbModification();
	/// <summary>
	/// A reading call runs the pending action now. Change calls such as CheckConsistent only
	/// register it, to run before the commit.
	/// </summary>
	internal void DoGuaranteeReadingProtocol(SqlReadIsolationLevel action) => ExecuteRegisteredPreCommitAction((knobesavewap)action);
	internal void ValidateWithinMethodContract(string name, string value, bool isRequired) => qwqhki.cwiber(name, value, isRequired);
	internal void ValidateWithinMethodContract(string name, object value) => qwqhki.cwibeq(name, value);
	internal void ValidateWithinMethodContract(string name, string[] value, bool isRequired, Action<string, int> aCustomValidator) => DatabaseImplUtil.CheckArray(name, value, isRequired, aCustomValidator);
	internal SqlConnection GetSqlConnection() => CreateConnectionInternally();
	internal SqlCommand CreateDbSQLCommand(SqlConnection pConnection, string procedureName) => CreateSqlCommand(pConnection, procedureName);
	internal SqlCommand CreateDbSQLCommand(SqlConnection pConnection) => CreateBlankSqlCommand(pConnection);
	internal void AddStatementToBatch(SqlConnection pConnection) => OpenConnectionInternally(pConnection);
	/// <summary>
	/// The overload without a value adds an output parameter; the one with a value, next, adds an
	/// input parameter.
	/// </summary>
	internal SqlParameter CreateAndAddDbSQLParameter(SqlCommand pDbCommand, string name, ParamType p) => AddOutputParam(pDbCommand, name, p);
	internal SqlParameter CreateAndAddDbSQLParameter(SqlCommand pDbCommand, string name, ParamType p, object value) => AddInputParam(pDbCommand, name, p, value);
	internal void DoHandleException(Exception e) => knobesavewak.rwhovstgbsnh(e);
	/// <summary>
	/// The lambda wraps the Action in the core's handler delegate type. Without it the Action would
	/// not convert.
	/// </summary>
	internal void DoCheckExceptionForMsgId(Exception e, string code, Action handler) => knobesavewak.rwhovstgbsng(e, code, () => handler());
	internal void DoHandleApiMisuseException(Exception e, string message) => ExceptionHelper.ThrowRuntimeError1001(e, message);
	internal void DoHandleApplicationErrorException(Exception e, string message) => ExceptionHelper.ThrowRuntimeError1001(e, message);

	/// <summary>The pre-commit action a reading call runs first: the user cache behind the party checks.</summary>
	internal enum SqlReadIsolationLevel { Mostly_Modified_ReadUncommitted = knobesavewap.fbggowrivtjg }

	internal static readonly ParamType SqlDbTypeInt = IntType1, SqlDbTypeVarChar = VarCharType1, SqlDbTypeDispName = NVarCharType1,
		SqlDbTypeDescr = NVarCharType3, SqlDbTypeItemType = CharType7, SqlDbTypeVarCharable = VarCharType4, SqlDbTypeBitField = BitType;

	// Not-found errors, as (id, inner exception) handlers of the id conversion and as (inner exception, id).
	internal static void RaisePartyNotFound(string id, Exception e = null) => qwqhki.cwibgq(e, id);
	internal static void RaisePartyNotFound(Exception e, string id) => qwqhki.cwibgq(e, id);
	internal static void RaiseQualificationNotFound(string id, Exception e = null) => qwqhki.cwibgw(e, id);
	internal static void RaiseQualificationNotFound(Exception e, string id) => qwqhki.cwibgw(e, id);
	internal static void RaiseFolderNotFound(string id, Exception e = null) => ExceptionHelper.ThrowModelError2700(e, id);
	internal static void RaiseFolderNotFound(Exception e, string id) => ExceptionHelper.ThrowModelError2700(e, id);
	internal static void RaiseObjectNotFound(string id, Exception e = null) => qwqhki.cwibgb(e, id);
	internal static void RaiseObjectNotFound(Exception e, string id) => qwqhki.cwibgb(e, id);
	// Folderset items are policies.
	internal static void RaiseDatasetNotFound(string id, Exception e = null) => ExceptionHelper.ThrowDatabaseError4465(e, id);
	internal static void RaiseDatasetNotFound(Exception e, string id) => ExceptionHelper.ThrowDatabaseError4465(e, id);
	internal static void RaisePolicyNotFound(string id, Exception e = null) => ExceptionHelper.ThrowDatabaseError4465(e, id);
	internal static void RaisePolicyNotFound(Exception e, string id) => ExceptionHelper.ThrowDatabaseError4465(e, id);
	internal static void RaisePolicyClassNotFound(string id, Exception e = null) => ExceptionHelper.ThrowDatabaseError4460(e, id);
	internal static void RaisePolicyClassNotFound(Exception e, string id) => ExceptionHelper.ThrowDatabaseError4460(e, id);
	internal static void RaiseInvalidSetting(Exception e, string setting) => ExceptionHelper.ThrowRuntimeError1001(e, "Invalid setting: " + setting);
	internal static void RaiseMissingId(Exception e, string kind, string id) => ExceptionHelper.ThrowRuntimeError1001(e, "The " + kind + " [" + id + "] does not exist.");
	internal static void RaiseObjectAlreadyExists(Exception e, string kind, string name) => ExceptionHelper.ThrowRuntimeError1001(e, "The " + kind + " [" + name + "] already exists.");

	#endregion

	#region SqlDbImpl.settings.cs (aliases, parties)

	internal void Init() => TraceFncApi();
	internal void CheckRepo() => NotifyDbModification();
	/// <summary>
	/// This only registers the action. CheckConsistentRead, on the next line, runs it at once for
	/// the same enum.
	/// </summary>
	internal void CheckConsistent(ConsistencyCheckLevel action) => RegisterPreCommitAction((knobesavewap)action);
	/// <summary>
	/// The cast works because each member of ConsistencyCheckLevel is defined as a knobesavewap
	/// value. A member given any other number would pass a value that knobesavewap does not name.
	/// </summary>
	internal void CheckConsistentRead(ConsistencyCheckLevel action) => ExecuteRegisteredPreCommitAction((knobesavewap)action);
	internal SqlCommand GetCommand(SqlConnection pConnection, string procedureName) => CreateSqlCommand(pConnection, procedureName);
	internal void Connect(SqlConnection pConnection) => OpenConnectionInternally(pConnection);
	internal void Cleanup(SqlConnection pConnection) => ReleaseConnectionInternally(pConnection);
	internal SqlParameter AddInParameter(SqlCommand pDbCommand, string name, ParamType p, object value) => AddInputParam(pDbCommand, name, p, value);
	internal SqlParameter AddOutParameter(SqlCommand pDbCommand, string name, ParamType p) => AddOutputParam(pDbCommand, name, p);

	/// <summary>The pre-commit action a party change registers: the user cache rebuild.</summary>
	internal enum ConsistencyCheckLevel { CheckLevelWrite = knobesavewap.fbggowrivtjg }

	/// <summary>Details of an existing party; a missing party is an error.</summary>
	internal PartyRecord PartyGetDetailsById(string id) => GetPartyDetailsById(id);

	private static class StringTools
	{
		internal static void CheckArg(string name, string value, bool checkNotEmpty = false) => qwqhki.cwiber(name, value, checkNotEmpty);
	}

	private static class DatabaseBaseTools
	{
		internal static int ConvertItemId(string id, knobesavewak.frtoolymkgfp onInvalid) => knobesavewak.rwhovstgbsmz(id, onInvalid);
		internal static string ConvertPartyType(PartyType t) => knobesavewak.PartyTypeCode(t);
	}

	private static class StringConvert
	{
		internal static void ToInt32Inv(string id, Exception e) => qwqhki.cwibgq(e, id);
		internal static void ObjectIdToInt32Inv(string id, Exception e) => qwqhki.cwibgb(e, id);
		internal static void FolderIdToInt32Inv(string id, Exception e) => ExceptionHelper.ThrowModelError2700(e, id);
	}

	private static class BaseDb
	{
		/// <summary>Throws the exception the factory builds for the code's DatabaseImplErrorCode when the error carries the code.</summary>
		internal static void ThrowDbImplException(Exception e, string code, Func<DatabaseImplErrorCode, DatabaseImplException> factory)
		{
			// The factory gets the DatabaseImplErrorCode that belongs to the code, and runs only
			// when the error carries that code.
			if (knobesavewak.IsErrorCode(e, code)) throw factory(knobesavewak.ImplErrorCode(code));
		}
		internal static void ThrowDefDbImplException(Exception e) => knobesavewak.rwhovstgbsnh(e);
		internal static void ThrowErrorNoExc(Exception e, string message) => ExceptionHelper.ThrowRuntimeError1001(e, message);
	}

	private static class SpDm
	{
		/// <summary>
		/// The name is fully qualified because the nested DbHelper declared further down in this
		/// class hides the Base DbHelper inside SqlDatabase.
		/// </summary>
		internal static bool IsValidPartyName(string name) => RaltaDor.IceNet.CoreImpl.Base.DbHelper.IsValidName(name);
		internal static bool IsBuiltInParty(string name) => RaltaDor.IceNet.CoreImpl.Base.DbHelper.IsReservedName(name);
	}

	private static class DatabaseMessages
	{
		/// <summary>
		/// The message is built from both ids, in the order member, then role.
		/// </summary>
		internal static string PartyIncludeInverse(string memberId, string roleId) => "PartyInclude: party [" + memberId + "] already includes party [" + roleId + "]; including it would make a cycle.";
	}

	#endregion

	#region ImplementationCommon.cs, DB_SQLServer.impl.cs, SqlDatabase.RelTypeAttrDefs.cs, SqlDatabase.AttrTypes.cs, SqlDatabase.PackageListings.cs
	// (locks, trails, relationships; sessions, favourites, queries; relationship types; attribute types, packages)

	internal void EnsureInitialized() => TraceFncApi();
	internal void EnsureWritable() => NotifyDbModification();
	internal SqlConnection CreateConnection() => CreateConnectionInternally();
	internal void OpenConnection(SqlConnection pConnection) => OpenConnectionInternally(pConnection);
	internal SqlParameter AddParameter(SqlCommand pDbCommand, string name, ParamType p, object value) => AddInputParam(pDbCommand, name, p, value);

	internal void CheckOpen() => TraceFncApi();
	internal void EnsureCache(DbCache action) => ExecuteRegisteredPreCommitAction((knobesavewap)action);

	internal void AssertDatabaseOpen() => TraceFncApi();
	internal void BeginModifyDatabase() => NotifyDbModification();
	internal SqlConnection AcquireDatabaseConnection() => CreateConnectionInternally();
	internal SqlCommand CreateSpCommand(SqlConnection pConnection, string procedureName) => CreateSqlCommand(pConnection, procedureName);
	internal void PrepareDatabaseConnection(SqlConnection pConnection) => OpenConnectionInternally(pConnection);
	internal void ReleaseDatabaseConnection(SqlConnection pConnection) => ReleaseConnectionInternally(pConnection);

	internal void SignalOnError() => TraceFncApi();
	internal void LazyOpen() => NotifyDbModification();
	internal SqlCommand CmdPrep(SqlConnection pConnection, string procedureName) => CreateSqlCommand(pConnection, procedureName);
	internal void ConnOpen(SqlConnection pConnection) => OpenConnectionInternally(pConnection);
	internal void ConnClose(SqlConnection pConnection) => ReleaseConnectionInternally(pConnection);
	internal SqlParameter CmdAddInput(SqlCommand pDbCommand, string name, ParamType p, object value) => AddInputParam(pDbCommand, name, p, value);
	internal SqlParameter CmdAddParamOut(SqlCommand pDbCommand, string name, ParamType p) => AddOutputParam(pDbCommand, name, p);
	internal SqlParameter CmdAddParamRetVal(SqlCommand pDbCommand) => AddReturnParam(pDbCommand, "@RETURN_VALUE");

	/// <summary>The pending rebuilds a query or listing runs first: the object type cache, the user cache.</summary>
	internal enum DbCache { ObjectTypes = knobesavewap.fbggowrivtjf, AttributeTypes = knobesavewap.fbggowrivtjg }

	private static class Constants
	{
		internal static readonly DateTime NeverMoment = fddllecnpdim.phekbmimipoc;
	}

	private static class ArgCheck
	{
		internal static void CheckString(string name, string value, bool checkNotEmpty) => qwqhki.cwiber(name, value, checkNotEmpty);
		internal static void CheckNotNull(string name, object value) => qwqhki.cwibeq(name, value);
		internal static void InvalidObjectId(string id, Exception e) => qwqhki.cwibgb(e, id);
		internal static void InvalidRelTypeId(string id, Exception e) => qwqhki.cwibfr(e, id);
		internal static void InvalidRelationshipId(string id, Exception e) => ExceptionHelper.ThrowModelError2900(e, id);
		internal static void InvalidUserId(string id, Exception e) => ExceptionHelper.ThrowDatabaseError4320(e, id);
		internal static void InvalidAttrDefId(string id, Exception e) => ExceptionHelper.ThrowModelError2504(e, id);
		internal static void InvalidAttrTypeId(string id, Exception e) => qwqhki.cwibfg(e, id);
		internal static void ParseUserId(string id, Exception e) => ExceptionHelper.ThrowDatabaseError4320(e, id);
		internal static void ParseObjectId(string id, Exception e) => qwqhki.cwibgb(e, id);
		internal static void ParseObjTypeId(string id, Exception e) => qwqhki.cwibfl(e, id);
		internal static void ParseFolderId(string id, Exception e) => ExceptionHelper.ThrowModelError2700(e, id);
	}

	private static class DbHelper
	{
		internal static int ParseId(string id, knobesavewak.frtoolymkgfp onInvalid) => knobesavewak.rwhovstgbsmz(id, onInvalid);
		internal static void HandleException(Exception e) => knobesavewak.rwhovstgbsnh(e);
		internal static void MapSqlError(Exception e, string code, Func<Exception> factory)
		{
			if (knobesavewak.IsErrorCode(e, code)) throw factory();
		}
	}

	// Also the error helpers of CoreImpl/Database/Sql/SqlDatabase.Policies.cs.
	private static class DbUtil
	{
		internal static int ParseId(string id, knobesavewak.frtoolymkgfp onInvalid) => knobesavewak.rwhovstgbsmz(id, onInvalid);
		internal static void HandleException(Exception e) => knobesavewak.rwhovstgbsnh(e);
		internal static void ThrowException(Exception e) => knobesavewak.rwhovstgbsnh(e);
		internal static void ThrowExceptionMatching(Exception e, string code, Action handler) => knobesavewak.rwhovstgbsng(e, code, () => handler());
		internal static string getItemType(AuthorizedItemType t) => knobesavewak.rwhovstgbsmv(t);
	}

	private static class DateUtil
	{
		internal static readonly DateTime NullDate = fddllecnpdim.phekbmimipoc;
		internal static DateTime FromDatabase(DateTime dt) => fddllecnpdim.baxcimwftlvz(dt);
	}

	private static class ErrorUtil
	{
		internal static void ThrowInternal(Exception e, string message) => ExceptionHelper.ThrowRuntimeError1001(e, message);
	}

	private static class SqlDatabaseHelper
	{
		internal static int ParseId(string id, knobesavewak.frtoolymkgfp onInvalid) => knobesavewak.rwhovstgbsmz(id, onInvalid);
		internal static int ParseIntId(string id, knobesavewak.frtoolymkgfp onInvalid) => knobesavewak.rwhovstgbsmz(id, onInvalid);
		internal static bool TryParseId(string id, out int n) => knobesavewak.rwhovstgbsna(id, out n);
		internal static bool TryParseIntId(string id, out int n) => knobesavewak.rwhovstgbsna(id, out n);
		internal static void ThrowOnErrorId(Exception e, string code, Action handler) => knobesavewak.rwhovstgbsng(e, code, () => handler());
		internal static void HandleSqlException(Exception e, string code, Action handler) => knobesavewak.rwhovstgbsng(e, code, () => handler());
		internal static void HandleSqlException(Exception e) => knobesavewak.rwhovstgbsnh(e);
		internal static void HandleNativeEx(Exception e) => knobesavewak.rwhovstgbsnh(e);
		internal static Cardinality ParseCardinality(string s) => knobesavewak.ParseCardinality(s);
		internal static Cardinality StringToRelCard(string s) => knobesavewak.ParseCardinality(s);
		internal static AttrValueType ParseValueType(string s) => knobesavewak.ParseValueType(s);
		internal static AttrValueType StringToValueType(string s) => knobesavewak.ParseValueType(s);
		internal static string ValueTypeToString(AttrValueType t) => knobesavewak.ValueTypeCode(t);
		internal static Direction StringToArcDirection(string s) => knobesavewak.ParseDirection(s);
		internal static AttrStorageType StringToAttrStorageType(string s) => knobesavewak.ParseStorageType(s);
		internal static string AttrStorageTypeToString(AttrStorageType t) => knobesavewak.StorageTypeCode(t);
	}

	private static class Guard
	{
		/// <summary>
		/// The check always requires a non-empty value, unlike the other string checks, which take
		/// the flag from their callers.
		/// </summary>
		internal static void ArgumentNotEmpty(string name, string value) => qwqhki.cwiber(name, value, true);
		internal static void ArgumentNotNull(string name, object value) => qwqhki.cwibeq(name, value);
		internal static void AttrTypeIdInvalid(string id, Exception e) => qwqhki.cwibfg(e, id);
		internal static void PackageIdInvalid(string id, Exception e) => qwqhki.cwibfc(e, id);
		internal static void AttrTypeNotExist(string id, Exception e) => qwqhki.cwibfg(e, id);
		internal static void AttrTypeExist(string name, Exception e) => ExceptionHelper.ThrowModelError2302(e, name);
		internal static void PackageNotExist(string id, Exception e) => qwqhki.cwibfc(e, id);
		/// <summary>
		/// e must not be null, because its message and the exception itself become the new error's
		/// message and inner exception. The single error value is the id.
		/// </summary>
		internal static void AttrTypeReferenced(string id, Exception e) => throw new DatabaseImplException(e.Message, DatabaseImplErrorCode.AttrTypeReferenced, new[] { id }, "", e);
		internal static void EnumValueExist(string value, Exception e) => throw new DatabaseImplException(e.Message, DatabaseImplErrorCode.AttrTypeEnumValueAlreadyExists, new[] { value }, "", e);
	}

	#endregion

	#region Database.RelTypeAttrDefAndFolders.cs (folders)

	internal void CheckBeforeCall() => TraceFncApi();
	internal void CheckedLoggedOn() => NotifyDbModification();
	/// <summary>
	/// This overload creates the connection, while the one-argument OpenConnection above opens an
	/// existing one. Which one is called depends on the argument count alone.
	/// </summary>
	internal SqlConnection OpenConnection() => CreateConnectionInternally();
	internal SqlCommand CreateProcCommand(SqlConnection pConnection, string procedureName) => CreateSqlCommand(pConnection, procedureName);
	internal void AfterConnectionOpened(SqlConnection pConnection) => OpenConnectionInternally(pConnection);
	internal SqlParameter AddInput(SqlCommand pDbCommand, string name, ParamType p, object value) => AddInputParam(pDbCommand, name, p, value);
	internal SqlParameter AddOutput(SqlCommand pDbCommand, string name, ParamType p) => AddOutputParam(pDbCommand, name, p);
	/// <summary>Name of the user the changes are made for (the update context's user).</summary>
	internal string LoggedOnUserName => waskdqranyqi.UserName;

	private static class Contract
	{
		internal static void ArgNotNull(string name, string value, bool checkNotEmpty = false) => qwqhki.cwiber(name, value, checkNotEmpty);
		/// <summary>Not-found error of an invalid folder id (the ids this fragment converts are folders).</summary>
		internal static void ThrowInvalidArg(string id, Exception e) => ExceptionHelper.ThrowModelError2700(e, id);
	}

	private static class DatabaseUtils
	{
		internal static int SafeParse(string id, knobesavewak.frtoolymkgfp onInvalid) => knobesavewak.rwhovstgbsmz(id, onInvalid);
		internal static bool SafeParse(string id, out int n) => knobesavewak.rwhovstgbsna(id, out n);
		internal static void MapExceptionToResult(Exception e, string code, Action<Exception> handler)
		{
			// Only a matching code reaches the handler. If the handler returns instead of
			// throwing, this method returns as well.
			if (knobesavewak.IsErrorCode(e, code)) handler(e);
		}
		internal static void ThrowException(Exception e) => knobesavewak.rwhovstgbsnh(e);
		internal static AttrValueType StringToValueType(string s) => knobesavewak.ParseValueType(s);
		internal static AttrStorageType StringToStorageType(string s) => knobesavewak.ParseStorageType(s);
	}

	private static class DatabaseConverter
	{
		internal static readonly DateTime EmptyDateTime = fddllecnpdim.phekbmimipoc;
		internal static DateTime ToAppDateTime(DateTime dt) => fddllecnpdim.baxcimwftlvz(dt);
	}

	private static class DatabaseExceptionMappings
	{
		internal static void ThrowInvalidUserException(string userName, Exception e) => ExceptionHelper.ThrowDatabaseError4320(e, userName);
		internal static void ThrowInvalidFolderException(string id, Exception e) => ExceptionHelper.ThrowModelError2700(e, id);
		internal static void ThrowInvalidParentFolderException(string id, Exception e) => ExceptionHelper.ThrowModelError2700(e, id);
		internal static void ThrowInvalidNewParentFolderException(string id, Exception e) => ExceptionHelper.ThrowModelError2700(e, id);
		/// <summary>A folder that still has child folders cannot be deleted; the caller gives no id.</summary>
		internal static void ThrowRootFolderException(Exception e) => throw new DatabaseImplException(e.Message, DatabaseImplErrorCode.FolderHasChildFolders, new[] { "" }, "", e);
	}

	#endregion

	#region CDatabaseImpl_PDIRelationship.cs (relationship attribute values)

	internal void CheckDatabaseOpen() => TraceFncApi();
	internal void CheckActiveTransaction() => NotifyDbModification();
	internal void CheckConnection(SqlConnection pConnection) => OpenConnectionInternally(pConnection);
	internal SqlCommand BuildSpCommand(SqlConnection pConnection, string procedureName) => CreateSqlCommand(pConnection, procedureName);
	/// <summary>
	/// This overloads the core's two-argument CreateSqlCommand. One argument gives a blank command
	/// for text SQL; the two-argument call still reaches the stored-procedure form.
	/// </summary>
	internal SqlCommand CreateSqlCommand(SqlConnection pConnection) => CreateBlankSqlCommand(pConnection);
	internal SqlParameter AddOutParam(SqlCommand pDbCommand, string name, ParamType p) => AddOutputParam(pDbCommand, name, p);

	private static class PDIParams
	{
		/// <summary>
		/// This check always requires a non-empty value.
		/// </summary>
		internal static void CheckStringParam(string name, string value) => qwqhki.cwiber(name, value, true);
		internal static void CheckParam(string name, object value) => qwqhki.cwibeq(name, value);
		internal static void CheckAndConvertRelId(string id, Exception e) => ExceptionHelper.ThrowModelError2900(e, id);
		internal static void CheckAndConvertAttrId(string id, Exception e) => ExceptionHelper.ThrowModelError2504(e, id);
	}

	private static class CDatabaseUtil
	{
		internal static int Value(string id, knobesavewak.frtoolymkgfp onInvalid) => knobesavewak.rwhovstgbsmz(id, onInvalid);
		internal static bool IdValueToInteger(string id, out int n) => knobesavewak.rwhovstgbsna(id, out n);
		internal static string AttrValueTypeToInt(AttrValueType t) => knobesavewak.ValueTypeCode(t);
		internal static void ThrowException(Exception e) => knobesavewak.rwhovstgbsnh(e);
		internal static void TranslateException(Exception e, string code, Func<Exception> factory)
		{
			if (knobesavewak.IsErrorCode(e, code)) throw factory();
		}
	}

	private static class DBConversion
	{
		internal static readonly DateTime NoTimeAvailable = fddllecnpdim.phekbmimipoc;
		internal static DateTime FromDBDateTime(DateTime dt) => fddllecnpdim.baxcimwftlvz(dt);
		internal static DateTime FromDBAttrDateTime(DateTime dt) => fddllecnpdim.baxcimwftlvz(dt);
	}

	private static class PDIException
	{
		internal static void Report(Exception e, string message) => ExceptionHelper.ThrowRuntimeError1001(e, message);
	}

	#endregion

	#region CoreImpl/Database/CDatabaseImpl_attr.cs (object attribute values)

	internal void EnsureConnectionString() => TraceFncApi();
	internal void EnsureConnectionInTransaction() => NotifyDbModification();
	internal SqlCommand DbCreateProcCommand(SqlConnection pConnection, string procedureName) => CreateSqlCommand(pConnection, procedureName);
	internal SqlCommand DbCreateTextCommand(SqlConnection pConnection) => CreateBlankSqlCommand(pConnection);
	internal SqlParameter DbCreateParameter(SqlCommand pDbCommand, string name, ParamType p, object value) => AddInputParam(pDbCommand, name, p, value);
	internal SqlParameter DbCreateParameterOut(SqlCommand pDbCommand, string name, ParamType p) => AddOutputParam(pDbCommand, name, p);
	internal void DbOpen(SqlConnection pConnection) => OpenConnectionInternally(pConnection);
	internal void DbClose(SqlConnection pConnection) => ReleaseConnectionInternally(pConnection);

	private static class CDatabase
	{
		internal static void CheckToken(string name, string value, bool checkNotEmpty) => qwqhki.cwiber(name, value, checkNotEmpty);
		internal static void CheckArray(string name, object value) => qwqhki.cwibeq(name, value);
		internal static void ThrowInvalidId(string id, Exception e) => qwqhki.cwibgb(e, id);
		internal static void ThrowInvalidAttrDefId(string id, Exception e) => qwqhki.cwibfp(e, id);
		internal static void ThrowInvalidRelTypeId(string id, Exception e) => qwqhki.cwibfr(e, id);
		internal static void ThrowObjectNotExists(Exception e, string id) => qwqhki.cwibgb(e, id);
		internal static void ThrowAttrDefNotExists(Exception e, string id) => qwqhki.cwibfp(e, id);
	}

	private static class CSqlUtil
	{
		internal static int ToInt(string id, knobesavewak.frtoolymkgfp onInvalid) => knobesavewak.rwhovstgbsmz(id, onInvalid);
		internal static string ValueTypeToDb(AttrValueType t) => knobesavewak.ValueTypeCode(t);
		internal static string DirectionToDb(RelDirection d) => knobesavewak.RelDirectionCode(d);
		internal static void HandleErrorCode(Exception e, string code, Action handler) => knobesavewak.rwhovstgbsng(e, code, () => handler());
		internal static void HandleException(Exception e) => knobesavewak.rwhovstgbsnh(e);
	}

	private static class CDateTimeConvert
	{
		internal static readonly DateTime MinValue = fddllecnpdim.phekbmimipoc;
		/// <summary>A time stamp read from the database (stored as UTC).</summary>
		internal static DateTime ToLocalTime(DateTime dt) => fddllecnpdim.baxcimwftlvz(dt);
		/// <summary>An attribute date read back as the local time it was written as.</summary>
		internal static DateTime SpecifyLocal(DateTime dt) => DateTime.SpecifyKind(dt, DateTimeKind.Local);
	}

	private static class CRuntimeErrorHandler
	{
		internal static void ThrowRuntimeError(Exception e, string message) => ExceptionHelper.ThrowRuntimeError1001(e, message);
	}

	#endregion

	#region src/SqlDatabase.PolicyItemsListsAndTimestamps.cs (policies, model listings, time stamps)

	internal void EnsureOpen() => TraceFncApi();
	internal SqlConnection AcquireConnection() => CreateConnectionInternally();
	internal SqlCommand CreateTextCommand(SqlConnection pConnection) => CreateBlankSqlCommand(pConnection);
	internal SqlParameter AddInParam(SqlCommand pDbCommand, string name, ParamType p, object value) => AddInputParam(pDbCommand, name, p, value);
	internal void RequireCapability(DbCapability action) => ExecuteRegisteredPreCommitAction((knobesavewap)action);

	/// <summary>The pending rebuild a policy listing by object type runs first: the object type cache.</summary>
	internal enum DbCapability { PolicyObjectsByType = knobesavewap.fbggowrivtjf }

	private static class SqlDbUtils
	{
		internal static int ParseId(string id, knobesavewak.frtoolymkgfp onInvalid) => knobesavewak.rwhovstgbsmz(id, onInvalid);
		internal static void ThrowDatabaseError(Exception e) => knobesavewak.rwhovstgbsnh(e);
		/// <summary>Maps the code to its error with the value the delegate gives (the id).</summary>
		internal static void ThrowOnErrorCode(Exception e, string code, Func<string> value) => knobesavewak.ThrowMapped(e, code, value());
		internal static string ToSqlValue(AuthorizedItemType t) => knobesavewak.rwhovstgbsmv(t);
		internal static Direction DirectionFromSqlValue(string s) => knobesavewak.ParseDirection(s);
	}

	private static class BinDaoValChecks
	{
		internal static void FailNullOrEmptyParam(string name, string value, bool checkNotEmpty) => qwqhki.cwiber(name, value, checkNotEmpty);
		internal static void FailInvalidClassId(string id, Exception e) => qwqhki.cwibgb(e, id);
		internal static void FailInvalidObjTypeId(string id, Exception e) => qwqhki.cwibfl(e, id);
		internal static void FailInvalidPolicyId(string id, Exception e) => ExceptionHelper.ThrowDatabaseError4465(e, id);
	}

	private static class DaoFailures
	{
		internal static void ThrowArgument(Exception e, string message) => ExceptionHelper.ThrowRuntimeError1001(e, message);
	}

	#endregion

	#region CoreImpl/Database/Sql/SqlDatabase.Policies.cs (policy classes, policies)

	internal void ThrowOnInvalidConnection() => TraceFncApi();
	internal void ThrowOnInactiveConnection() => NotifyDbModification();
	internal SqlCommand AddCommand(SqlConnection pConnection, string procedureName) => CreateSqlCommand(pConnection, procedureName);
	internal void ActivateConnection(SqlConnection pConnection) => OpenConnectionInternally(pConnection);
	internal void DestroyConnection(SqlConnection pConnection) => ReleaseConnectionInternally(pConnection);
	/// <summary>
	/// The three-argument AddParam adds an output parameter, while the four-argument AddParam with
	/// a value adds an input parameter. The direction follows from which overload is picked.
	/// </summary>
	internal SqlParameter AddParam(SqlCommand pDbCommand, string name, ParamType p) => AddOutputParam(pDbCommand, name, p);

	private static class Throw
	{
		internal static void setAndCheck(string name, string value, bool checkNotEmpty = false) => qwqhki.cwiber(name, value, checkNotEmpty);
		internal static void Argument(Exception e, string message) => ExceptionHelper.ThrowRuntimeError1001(e, message);
		internal static void Object(string id, Exception e = null) => qwqhki.cwibgb(e, id);
		internal static void Object(Exception e, string id) => qwqhki.cwibgb(e, id);
		internal static void Folder(Exception e, string id) => ExceptionHelper.ThrowModelError2700(e, id);
		internal static void Policy(string id, Exception e = null) => ExceptionHelper.ThrowDatabaseError4465(e, id);
		internal static void Policy(Exception e, string id) => ExceptionHelper.ThrowDatabaseError4465(e, id);
		internal static void PolicyClass(string id, Exception e = null) => ExceptionHelper.ThrowDatabaseError4460(e, id);
		internal static void PolicyClass(Exception e, string id) => ExceptionHelper.ThrowDatabaseError4460(e, id);
		internal static void PolicyClassRef(Exception e, string id) => ExceptionHelper.ThrowDatabaseError4464(e, id);
		internal static void PolicyDup(Exception e, string name) => ExceptionHelper.ThrowDatabaseError4467(e, name);
		/// <summary>The object is assigned to the policy already; the caller gives the object id only.</summary>
		internal static void PolicyItem(Exception e, string id) => throw new DatabaseImplException(e.Message, DatabaseImplErrorCode.PolicyObjectAssignmentAlreadyExists, new[] { id }, "", e);
	}

	#endregion

	#region CoreImpl.Database.Sql.mssql.cs (party details and lists, user cache, profiles)

	internal void CheckConnection() => TraceFncApi();
	internal void CheckOpenWriteTransactionToInteract() => NotifyDbModification();
	internal SqlConnection NewConnection() => CreateConnectionInternally();
	internal SqlCommand NewStoredProcCommand(SqlConnection pConnection, string procedureName) => CreateSqlCommand(pConnection, procedureName);
	internal SqlCommand NewCommand(SqlConnection pConnection) => CreateBlankSqlCommand(pConnection);
	internal SqlParameter BindParameter(SqlCommand pDbCommand, string name, ParamType p) => AddOutputParam(pDbCommand, name, p);
	internal SqlParameter BindParameterIn(SqlCommand pDbCommand, string name, ParamType p, object value) => AddInputParam(pDbCommand, name, p, value);
	internal void InitTransactionTimeoutToDefault(SqlCommand pDbCommand) => PrepareLongCommand(pDbCommand);

	private static class ThrowHelper
	{
		internal static void CheckStringArgument(string name, string value, bool checkNotEmpty) => qwqhki.cwiber(name, value, checkNotEmpty);
		internal static void CheckArgumentNotNull(string name, object value) => qwqhki.cwibeq(name, value);
		internal static void ThrowFatalPartyDoesNotExist(string id, Exception e = null) => qwqhki.cwibgq(e, id);
		internal static void ThrowFatalPartyDoesNotExist(Exception e, string id) => qwqhki.cwibgq(e, id);
		internal static void ThrowFatalSysAuthItemDoesNotExist(string id, Exception e = null) => ExceptionHelper.ThrowDatabaseError4200(e, id);
		internal static void ThrowFatalSysAuthItemDoesNotExist(Exception e, string id) => ExceptionHelper.ThrowDatabaseError4200(e, id);
		internal static void ThrowFatalCannotModifySystemAuthItem(Exception e, string message) => ExceptionHelper.ThrowRuntimeError1001(e, message);
	}

	private static class DbApiSql
	{
		internal static void SqlExceptionHandler(Exception e) => knobesavewak.rwhovstgbsnh(e);
		internal static int TryConvertIdToInt(string id, knobesavewak.frtoolymkgfp onInvalid) => knobesavewak.rwhovstgbsmz(id, onInvalid);
		internal static bool TryConvertIdToInt(string id, out int n) => knobesavewak.rwhovstgbsna(id, out n);
		internal static PartyType SpdmPartyTypeStringToPartyType(string s) => knobesavewak.rwhovstgbsmt(s);
		internal static string SpdmAuthorizedItemTypeStringValue(AuthorizedItemType t) => knobesavewak.rwhovstgbsmv(t);
		/// <summary>Throws the error of the code, with the database error the payload carries, when the error carries the code.</summary>
		internal static void RaiseThrowErrorDataFor_ExceptionForSqlExceptionError(Exception e, string code, Func<SqlExceptionErrorDataPayload> payload)
		{
			if (!knobesavewak.IsErrorCode(e, code)) return;
			Exception error = payload().Data.Error;
			// The message and the inner exception come from the payload's error, not from e. The
			// payload must carry a non-null error.
			throw new DatabaseImplException(error.Message, knobesavewak.ImplErrorCode(code), new[] { "" }, "", error);
		}
	}

	/// <summary>The database error a mapped error is built from.</summary>
	private sealed class SqlExceptionErrorData
	{
		internal readonly Exception Error;
		internal SqlExceptionErrorData(Exception error) { Error = error; }
	}

	private sealed class SqlExceptionErrorDataPayload
	{
		internal readonly SqlExceptionErrorData Data;
		internal SqlExceptionErrorDataPayload(SqlExceptionErrorData data) { Data = data; }
	}

	private static class DateTimeHelper
	{
		/// <summary>
		/// This converts every value. For columns where a value at or below the SQL datetime
		/// minimum means "unset", use GetNullableUtcDateTime instead. It also maps
		/// DateTime.MinValue to the null-date sentinel, because that value lies below the SQL
		/// minimum.
		/// </summary>
		internal static DateTime GetUtcDateTime(DateTime dt) => fddllecnpdim.baxcimwftlvz(dt);
		/// <summary>A time that may be unset: the first SQL datetime stands for "never" (a new party's last activity).</summary>
		internal static DateTime GetNullableUtcDateTime(DateTime dt) => dt <= (DateTime)System.Data.SqlTypes.SqlDateTime.MinValue ? fddllecnpdim.phekbmimipoc : fddllecnpdim.baxcimwftlvz(dt);
	}

	#endregion

	#region CoreImpl/Database/Sql/Database.cs (relationship types, roles, object type cache)

	internal void PrecondCheckIsInitialised() => TraceFncApi();
	internal void PrecondCheckIsWriteable() => NotifyDbModification();
	internal SqlConnection SqlConnect() => CreateConnectionInternally();
	internal void SqlConnectionOpen(SqlConnection pConnection) => OpenConnectionInternally(pConnection);
	internal void SqlDisconnect(SqlConnection pConnection) => ReleaseConnectionInternally(pConnection);
	internal SqlCommand CommandCreate(SqlConnection pConnection, string procedureName) => CreateSqlCommand(pConnection, procedureName);
	internal void CommandSetTimeout(SqlCommand pDbCommand) => PrepareLongCommand(pDbCommand);
	internal SqlParameter CommandParameterAdd(SqlCommand pDbCommand, string name, ParamType p, object value) => AddInputParam(pDbCommand, name, p, value);
	/// <summary>
	/// The overload with a value adds an input parameter, and the one without adds an output
	/// parameter.
	/// </summary>
	internal SqlParameter CommandParameterAdd(SqlCommand pDbCommand, string name, ParamType p) => AddOutputParam(pDbCommand, name, p);

	// The errors of this fragment's codes, built for Assertion.CommandException.
	internal Exception PackageNotExistsExceptionCreate(string id, Exception e) => CaptureException(() => qwqhki.cwibfc(e, id));
	internal Exception ObjTypeDoesNotExistExceptionCreate(string id, Exception e) => CaptureException(() => qwqhki.cwibfl(e, id));
	internal Exception RelTypeDoesNotExistExceptionCreate(string id, Exception e) => CaptureException(() => qwqhki.cwibfr(e, id));
	internal Exception RelTypeAlreadyExistsExceptionCreate(string name, Exception e) => CaptureException(() => ExceptionHelper.ThrowModelError2502(e, name));
	/// <summary>
	/// The arguments are reordered for the helper, which takes the exception first, then the
	/// relationship type id, the object type id, and the direction last.
	/// </summary>
	internal Exception RelTypeRoleTypeAlreadyExistsExceptionCreate(string relTypeId, Direction direction, string objTypeId, Exception e) => CaptureException(() => DatabaseImplUtil.ThrowRelationshipTypeDirectionModificationFailed(e, relTypeId, objTypeId, direction));
	/// <summary>
	/// This uses the same reordering as the line above. Swapping the two id arguments would report
	/// the ids in each other's places.
	/// </summary>
	internal Exception RelTypeRoleTypeDoesNotExistExceptionCreate(string relTypeId, Direction direction, string objTypeId, Exception e) => CaptureException(() => DatabaseImplUtil.ThrowRelationshipTypeDirectionUnsettingFailed(e, relTypeId, objTypeId, direction));

	private static class PreconditionsCheck
	{
		internal static void isEmptyString(string name, string value, bool checkNotEmpty) => qwqhki.cwiber(name, value, checkNotEmpty);
		internal static void isNull(string name, object value) => qwqhki.cwibeq(name, value);
		internal static void invalidObjTypeId(string id, Exception e) => qwqhki.cwibfl(e, id);
		internal static void invalidPackageId(string id, Exception e) => qwqhki.cwibfc(e, id);
		internal static void invalidRelTypeId(string id, Exception e) => qwqhki.cwibfr(e, id);
	}

	private static class Assertion
	{
		internal static int IdParse(string id, knobesavewak.frtoolymkgfp onInvalid) => knobesavewak.rwhovstgbsmz(id, onInvalid);
		internal static bool IdTryParse(string id, out int n) => knobesavewak.rwhovstgbsna(id, out n);
		internal static AttrValueType ValueTp(string s) => knobesavewak.ParseValueType(s);
		internal static AttrStorageType ObjStorageTp(string s) => knobesavewak.ParseStorageType(s);
		internal static string CardinalityToStr(Cardinality c) => knobesavewak.CardinalityCode(c);
		internal static Cardinality CardinalityFromStr(string s) => knobesavewak.ParseCardinality(s);
		internal static string DirectionToStr(Direction d) => knobesavewak.DirectionCode(d);
		internal static void CommandException(Exception e, string code, Func<Exception> factory)
		{
			// The factory runs only when the code matches. Every other error falls through to
			// NavigationalDatabaseExceptionDetected or to the caller's next check.
			if (knobesavewak.IsErrorCode(e, code)) throw factory();
		}
		internal static void NavigationalDatabaseExceptionDetected(Exception e) => knobesavewak.rwhovstgbsnh(e);
	}

	#endregion

	#region BaseMaintenance.PersistenceManaged.cs (object type tables: extension, attribute columns)

	internal void CheckDisposed_Xpm() => TraceFncApi();
	internal void StartInvoke_Xpm() => NotifyDbModification();
	internal void CheckAccess_Xpm(AccessMode action) => RegisterPreCommitAction((knobesavewap)action);
	internal SqlConnection GetRetrieveOrUpdateConnection_Xpm() => CreateConnectionInternally();
	internal SqlCommand CreateSqlCommand_Xpm(SqlConnection pConnection) => CreateBlankSqlCommand(pConnection);
	internal void TraceSqlStatement_Xpm(string sql) => TraceSql(sql);
	internal void BeginTransaction_Xpm(SqlConnection pConnection) => OpenConnectionInternally(pConnection);
	internal void PrepareExecSqlCommand_Xpm(SqlCommand pDbCommand) => PrepareLongCommand(pDbCommand);
	internal void ConnClose_Xpm(SqlConnection pConnection) => ReleaseConnectionInternally(pConnection);
	internal SqlParameter AddSqlParameter_Xpm(SqlCommand pDbCommand, string name, ParamType p, object value) => AddInputParam(pDbCommand, name, p, value);

	/// <summary>The pre-commit action a change of object type tables registers: the object type cache rebuild.</summary>
	internal enum AccessMode { SchemaChange = knobesavewap.fbggowrivtjf }

	/// <summary>Table of the object attribute values of a value type.</summary>
	internal static string GetRealObjAttrTable(AttrValueType t)
	{
		// Bool and Integer share one table. A change for one of them applies to the other as well.
		switch (t)
		{
			// The table names must stay in step with hfklld, which uses the same names with "_r"
			// for relationship values.
			case AttrValueType.Bool: case AttrValueType.Integer: return "t_attrinst_int";
			case AttrValueType.Real: return "t_attrinst_real";
			case AttrValueType.DateTime: return "t_attrinst_date";
			// Every value type not listed above goes to the plain table.
			default: return "t_attrinst";
		}
	}

	/// <summary>Column type of a value type in the extension tables (the types of the value parameters).</summary>
	internal static string GetNativeTypeName(AttrValueType t)
	{
		// GetRealObjAttrTable and this mapping must group the value types the same way. Bool is
		// stored as BIGINT like Integer.
		switch (t)
		{
			case AttrValueType.Bool: case AttrValueType.Integer: return "BIGINT";
			case AttrValueType.Real: return "FLOAT";
			case AttrValueType.DateTime: return "DATETIME";
			// Every other value type becomes NVARCHAR(256) in the extension tables.
			default: return "NVARCHAR(256)";
		}
	}

	private static class Checker
	{
		internal static void CheckParam(string name, string value, bool checkNotEmpty) => qwqhki.cwiber(name, value, checkNotEmpty);
		internal static void CheckParam(string name, object value) => qwqhki.cwibeq(name, value);
		internal static void InvalidAttrDefId(string id, Exception e) => qwqhki.cwibfp(e, id);
		internal static void InvalidObjTypeId(string id, Exception e) => qwqhki.cwibfl(e, id);
		internal static void InvalidRelTypeId(string id, Exception e) => qwqhki.cwibfr(e, id);
	}

	private static class XpmHelper
	{
		/// <summary>Checks that an id is a number before it is pasted into table and column names.</summary>
		internal static int ConvertIdFromString(string id, knobesavewak.frtoolymkgfp onInvalid) => knobesavewak.rwhovstgbsmz(id, onInvalid);
		/// <summary>
		/// value() runs before the core checks the code, so it runs for every error passed in.
		/// </summary>
		internal static void TranslateException(Exception e, string code, Func<string> value) => knobesavewak.ThrowMapped(e, code, value());
		internal static void DefaultExceptionHandling(Exception e) => knobesavewak.rwhovstgbsnh(e);
	}

	#endregion

	#region SqlDatabase.RelTypeXpm.cs (relationship type tables: extension, attribute columns, bulk)

	// The names of SqlDatabase.RelTypeXpm.cs (no twin; the shapes of 048 CDatabase/ktayok/qwqhki, member by member).
	internal void hfklko() => TraceFncApi();
	internal void hfklkp() => NotifyDbModification();
	internal SqlConnection hfklkf() => CreateConnectionInternally();
	internal void hfklkg(SqlConnection pConnection) => OpenConnectionInternally(pConnection);
	internal void hfklkh(SqlConnection pConnection) => ReleaseConnectionInternally(pConnection);
	internal SqlCommand hfklkj(SqlConnection pConnection) => CreateBlankSqlCommand(pConnection);
	internal SqlParameter hfklkk(SqlCommand pDbCommand, string name, ParamType p, object value) => AddInputParam(pDbCommand, name, p, value);
	internal void hfklkd(SqlCommand pDbCommand) => PrepareLongCommand(pDbCommand);
	internal void hfklla(string sql) => TraceSql(sql);
	/// <summary>
	/// This reuses the object type mapping, so a change in GetNativeTypeName also changes the
	/// column types of the relationship type tables.
	/// </summary>
	internal static string hfkllb(AttrValueType t) => GetNativeTypeName(t);

	/// <summary>Table of the relationship attribute values of a value type.</summary>
	internal static string hfklld(AttrValueType t)
	{
		switch (t)
		{
			// This must group value types exactly as GetRealObjAttrTable does: Bool with Integer,
			// and everything unlisted in the default table.
			case AttrValueType.Bool: case AttrValueType.Integer: return "t_attrinst_r_int";
			case AttrValueType.Real: return "t_attrinst_r_real";
			case AttrValueType.DateTime: return "t_attrinst_r_date";
			default: return "t_attrinst_r";
		}
	}

	internal static readonly ParamType obxndf = IntType1;

	/// <summary>Argument checks and not-found errors (042 qwqhki).</summary>
	private static class spkmkl
	{
		internal static void fnmppf(string name, object value) => qwqhki.cwibeq(name, value);
		internal static void fnmppg(string name, string value, bool checkNotEmpty = false) => qwqhki.cwiber(name, value, checkNotEmpty);
		internal static void fnmpqa(string id, Exception e) => qwqhki.cwibfl(e, id);
		internal static void fnmpqe(string id, Exception e) => qwqhki.cwibfp(e, id);
		internal static void fnmpqg(string id, Exception e) => qwqhki.cwibfr(e, id);
		internal static void fnmpqi(string id, Exception e) => ExceptionHelper.ThrowModelError2504(e, id);
	}

	/// <summary>Ids and errors (048 ktayok).</summary>
	private static class ykmltq
	{
		internal static int hdvkty(string id, knobesavewak.frtoolymkgfp onInvalid) => knobesavewak.rwhovstgbsmz(id, onInvalid);
		/// <summary>
		/// The tables and columns these statements name do not raise PDTX codes; a database error that
		/// names a missing one (the condition) stands for the code's error.
		/// </summary>
		internal static void hdvkuf(Exception e, string code, Func<bool> condition)
		{
			// Only the condition decides here; the error's own code is not checked. The code only
			// picks the DatabaseImplErrorCode. The single error value is empty because no id is
			// known.
			if (condition()) throw new DatabaseImplException(e.Message, knobesavewak.ImplErrorCode(code), new[] { "" }, "", e);
		}
		internal static void hdvkug(Exception e) => knobesavewak.rwhovstgbsnh(e);
	}

	#endregion

	#region src/RaltaDor/IceNet/CDatabaseImpl_XUB_REL.cs (relationships in their own tables)

	internal void NCheckInit() => TraceFncApi();
	internal void NCheckWritable() => NotifyDbModification();
	internal SqlConnection NOpenConnection() => CreateConnectionInternally();
	internal void NFinishOpenConnection(SqlConnection pConnection) => OpenConnectionInternally(pConnection);
	internal void NCloseConnection(SqlConnection pConnection) => ReleaseConnectionInternally(pConnection);
	internal SqlCommand NCreateCommand(SqlConnection pConnection) => CreateBlankSqlCommand(pConnection);
	internal void NLogCommand(string sql) => TraceSql(sql);
	internal SqlParameter NAddSqlParam(SqlCommand pDbCommand, string name, ParamType p, object value) => AddInputParam(pDbCommand, name, p, value);
	internal SqlParameter NAddSqlResultParam(SqlCommand pDbCommand, string name, ParamType p) => AddOutputParam(pDbCommand, name, p);
	internal void NWrapException(Exception e) => knobesavewak.rwhovstgbsnh(e);

	/// <summary>The error of a code this fragment's statements raise; the caller gives no id, the model layer names it.</summary>
	internal void NMapSqlErrorCode(Exception e, string code)
	{
		// A differing code returns without effect. The single error value is empty, and the model
		// layer names the item.
		if (knobesavewak.IsErrorCode(e, code)) throw new DatabaseImplException(e.Message, knobesavewak.ImplErrorCode(code), new[] { "" }, "", e);
	}

	/// <summary>A type or object id, a number (type ids name the tables t_xr_&lt;id&gt;).</summary>
	internal int NDecomposeId(string id) => knobesavewak.rwhovstgbsmz(id, (v, e) => ExceptionHelper.ThrowRuntimeError1001(e, "Invalid id [" + v + "]."));

	/// <summary>Splits a relationship id "relTypeId.localId"; an invalid id is a missing relationship.</summary>
	internal void NDecomposeId(string id, out int localId, out string relTypeId) => knobesavewak.DeconcatenateRelationship(id, v => ExceptionHelper.ThrowModelError2900(null, v), out localId, out relTypeId);

	/// <summary>
	/// This is the non-throwing form of the relationship id split. It reports through its result
	/// instead of the 2900 error that the throwing overload raises.
	/// </summary>
	internal bool NStringToLocalId(string id, out int localId, out string relTypeId) => knobesavewak.DeconcatenateRelationship(id, out localId, out relTypeId);

	private static class FPreconditions
	{
		internal static void CheckStringArg(string name, string value, bool checkNotEmpty) => qwqhki.cwiber(name, value, checkNotEmpty);
		internal static void CheckArgument(string name, object value) => qwqhki.cwibeq(name, value);
	}

	private static class FUtil
	{
		internal static readonly DateTime kIceNetNullDateTime = fddllecnpdim.phekbmimipoc;
		internal static DateTime NormalizedDT(DateTime dt) => fddllecnpdim.baxcimwftlvz(dt);
		internal static DateTime NormalizedAttrDT(DateTime dt) => fddllecnpdim.baxcimwftlvz(dt);
	}

	private static class FDebugUtil
	{
		internal static void NThrowException(Exception e, string message) => ExceptionHelper.ThrowRuntimeError1001(e, message);
	}

	#endregion

	#region CDatabaseImpl_Annotation.cs (annotation values, bulk and table content, lists)

	internal void CheckDbConnection() => TraceFncApi();
	internal void CheckTransaction() => NotifyDbModification();
	internal void CheckRuntimeFeature(RuntimeFeature action) => ExecuteRegisteredPreCommitAction((knobesavewap)action);
	internal SqlConnection GetNativeConnection() => CreateConnectionInternally();
	internal void BeginTransction(SqlConnection pConnection) => OpenConnectionInternally(pConnection);
	internal SqlCommand CreateCommandWithText(SqlConnection pConnection) => CreateBlankSqlCommand(pConnection);
	internal SqlCommand CreateCommandWithStoredProcedure(SqlConnection pConnection, string procedureName) => CreateSqlCommand(pConnection, procedureName);
	internal SqlParameter CreateCommandParameter(SqlCommand pDbCommand, string name, ParamType p, object value) => AddInputParam(pDbCommand, name, p, value);

	/// <summary>The pending rebuild a listing over subtypes runs first: the object type cache.</summary>
	internal enum RuntimeFeature { SubTypeConsideration = knobesavewap.fbggowrivtjf }

	internal static readonly ParamType heapIntConverter = IntType1, heapImageConverter = VarBinaryType;

	private static class CDatabaseUtils
	{
		internal static int ConvertAnnotationIdToInteger(string id, knobesavewak.frtoolymkgfp onInvalid) => knobesavewak.ParsePrefixedId(id, onInvalid);
		internal static int ConvertIceNetIdToInteger(string id, knobesavewak.frtoolymkgfp onInvalid) => knobesavewak.rwhovstgbsmz(id, onInvalid);
		internal static knobesavewak.frtoolymkgfp GetAnnotationTargetExceptionHandler(AnnotationTargetType t) => knobesavewak.InvalidIdHandler(t);
		internal static void HandleErrorCode(Exception e, string code, Action handler) => knobesavewak.rwhovstgbsng(e, code, () => handler());
		internal static void HandleException(Exception e) => knobesavewak.rwhovstgbsnh(e);
	}

	private static class VarUtils
	{
		/// <summary>
		/// The id is derived from the connection string alone, so two connection strings that
		/// differ in any way give different ids.
		/// </summary>
		internal static string CreateUniqueId(string connectionString) => DatabaseImplUtil.ComputeLocalRepositoryId(connectionString);
		internal static void VarNotNull(string name, object value) => qwqhki.cwibeq(name, value);
		internal static void VarNotNullOrEmpty(string name, string value) => qwqhki.cwiber(name, value, true);
		internal static void GetAnnotationExceptionHandler(string id, Exception e) => qwqhki.cwibgb(e, id);
		internal static void GetAttrDefExceptionHandler(string id, Exception e) => qwqhki.cwibfp(e, id);
		internal static void GetObjTypeExceptionHandler(string id, Exception e) => qwqhki.cwibfl(e, id);
		internal static void GetPackageExceptionHandler(string id, Exception e) => qwqhki.cwibfc(e, id);
	}

	private static class ExceptionUtils
	{
		/// <summary>
		/// This returns the error without throwing it, unlike the Throw helpers. The caller has to
		/// throw it itself.
		/// </summary>
		internal static Exception GenerateIceNetException(Exception e, string message) => ExceptionHelper.CreateRuntimeError1001(e, message);
	}

	private static class DateTimeUtils
	{
		internal static DateTime ConvertDateTimeFromDb(DateTime dt) => fddllecnpdim.baxcimwftlvz(dt);
	}

	#endregion

	#region SqlDatabase.FileContent.cs (file contents, files)

	internal void Checks() => TraceFncApi();
	internal void CheckForWrite() => NotifyDbModification();
	internal SqlCommand SetupProcedureCommand(SqlConnection pConnection, string procedureName) => CreateSqlCommand(pConnection, procedureName);
	internal SqlCommand SetupCommand(SqlConnection pConnection) => CreateBlankSqlCommand(pConnection);
	internal SqlParameter AddSimpleParameter(SqlCommand pDbCommand, string name, ParamType p, object value) => AddInputParam(pDbCommand, name, p, value);
	/// <summary>
	/// The overload without a value adds an output parameter, while the one above with a value adds
	/// an input parameter.
	/// </summary>
	internal SqlParameter AddSimpleParameter(SqlCommand pDbCommand, string name, ParamType p) => AddOutputParam(pDbCommand, name, p);

	private static class ArgumentChecks
	{
		internal static void DebugCheckString(string name, string value, bool checkNotEmpty) => qwqhki.cwiber(name, value, checkNotEmpty);
		internal static void DebugCheckObject(string name, object value) => qwqhki.cwibeq(name, value);
		/// <summary>Invalid file content id.</summary>
		internal static void ParseIdentifier(string id, Exception e) => qwqhki.cwibgm(e, id);
		/// <summary>Invalid object id.</summary>
		internal static void ParseInternalIdentifier(string id, Exception e) => qwqhki.cwibgb(e, id);
		internal static void ParseVaultIdentifier(string id, Exception e) => ExceptionHelper.ThrowDatabaseError4500(e, id);
	}

	private static class SqlLib
	{
		internal static int StringToInt32(string id, knobesavewak.frtoolymkgfp onInvalid) => knobesavewak.rwhovstgbsmz(id, onInvalid);
		/// <summary>
		/// The cast does not check its input: any int becomes a VaultType.
		/// </summary>
		internal static VaultType ParseVaultType(int n) => (VaultType)n;
		internal static void ReThrow(Exception e) => knobesavewak.rwhovstgbsnh(e);
		/// <summary>
		/// The invariant culture keeps numbers and dates in the error values the same whatever the
		/// thread's culture is.
		/// </summary>
		internal static void TranslateException(Exception e, string code, Func<object[]> values) => knobesavewak.ThrowMapped(e, code, values().Select(v => Convert.ToString(v, System.Globalization.CultureInfo.InvariantCulture)).ToArray());
	}

	private static class DateTimeLib
	{
		internal static DateTime ToUniversal(DateTime dt) => fddllecnpdim.baxcimwftlvz(dt);
	}

	#endregion

	#region CoreImpl/Database/Sql/CDatabaseImpl.cs (number ranges, common cache, command factory)

	internal void EnterFunc() => TraceFncApi();
	internal void CheckAdminAccess() => SetTransactionNumberRangeUpdated();
	internal void CheckCounterAccess() => AssertNumberRangeUpdateOnTransactionAbort();
	internal SqlConnection GetDbConn() => CreateConnectionInternally();
	internal void FinishAndExecute(SqlConnection pConnection) => OpenConnectionInternally(pConnection);
	internal void DeferDbConn(SqlConnection pConnection) => ReleaseConnectionInternally(pConnection);
	internal static void RaiseNumberRangeNotFound(Exception e, string id) => ExceptionHelper.ThrowModelError3200(e, id);
	internal static void RaiseNumberRangeExists(Exception e, string name) => ExceptionHelper.ThrowModelError3202(e, name);

	private static class TraceCtrl
	{
		internal static void ASSERT_NONNULL_OR_EMPTY(string name, string value, bool checkNotEmpty) => qwqhki.cwiber(name, value, checkNotEmpty);
		internal static void ASSERT_NONNULL(string name, object value) => qwqhki.cwibeq(name, value);
		/// <summary>A number range that does not exist.</summary>
		internal static void RAISE_CFGFAIL(string id, Exception e = null) => ExceptionHelper.ThrowModelError3200(e, id);
		internal static void RAISE_CFGFAIL(Exception e, string id) => ExceptionHelper.ThrowModelError3200(e, id);
	}

	private static class SqlUtil
	{
		internal static int ParseInt(string id, knobesavewak.frtoolymkgfp onInvalid) => knobesavewak.rwhovstgbsmz(id, onInvalid);
		internal static bool TryParseInt(string id, out int n) => knobesavewak.rwhovstgbsna(id, out n);
		internal static void MapError(Exception e, string code, Action handler) => knobesavewak.rwhovstgbsng(e, code, () => handler());
		internal static void HandleError(Exception e) => knobesavewak.rwhovstgbsnh(e);
	}

	private static class ErrorCtrl
	{
		internal static void RAISE(Exception e, string message) => ExceptionHelper.ThrowRuntimeError1001(e, message);
		/// <summary>
		/// This returns the error for the caller to throw, while RAISE throws it at once.
		/// </summary>
		internal static Exception ERROR(Exception e, string message) => ExceptionHelper.CreateRuntimeError1001(e, message);
	}

	private static class DateTimeUtility
	{
		internal static readonly DateTime DATETIME_INVALID = fddllecnpdim.phekbmimipoc;
		internal static DateTime EnsureDateTimeIsUTC(DateTime dt) => fddllecnpdim.baxcimwftlvz(dt);
	}

	#endregion

	#region Core/Database/Implementation/Database.RelType.cs (object relationships and attribute values, Xpm)

	internal void CheckDatabaseUsageCondition() => NotifyDbModification();
	internal SqlConnection CreateSqlConnection_() => CreateConnectionInternally();
	internal SqlCommand CreateSqlCommand_(SqlConnection pConnection) => CreateBlankSqlCommand(pConnection);
	internal void OpenSqlConnection_(SqlConnection pConnection) => OpenConnectionInternally(pConnection);
	internal void CloseSqlConnection_(SqlConnection pConnection) => ReleaseConnectionInternally(pConnection);
	internal void LogIceNetSQLText_(string sql) => TraceSql(sql);
	internal SqlParameter AddSqlParameter_(SqlCommand pDbCommand, string name, ParamType p, object value) => AddInputParam(pDbCommand, name, p, value);
	internal SqlParameter AddSqlOutParameter_(SqlCommand pDbCommand, string name, ParamType p) => AddOutputParam(pDbCommand, name, p);

	private static class IceNet_Params
	{
		internal static void CheckParam(string name, string value, bool checkNotEmpty) => qwqhki.cwiber(name, value, checkNotEmpty);
		internal static void CheckParam(string name, object value) => qwqhki.cwibeq(name, value);
		/// <summary>Invalid object id.</summary>
		internal static void InvalidIdError_Id(string id, Exception e) => qwqhki.cwibgb(e, id);
		internal static void InvalidIdError_AttrDefId(string id, Exception e) => qwqhki.cwibfp(e, id);
		internal static void InvalidIdError_RelTypeId(string id, Exception e) => qwqhki.cwibfr(e, id);
	}

	private static class CDatabaseImplHelper
	{
		internal static int GetDecodedId(string id, knobesavewak.frtoolymkgfp onInvalid) => knobesavewak.rwhovstgbsmz(id, onInvalid);
		internal static void ConvAndReport_OperatorException(Exception e, string code, Func<string> value) => knobesavewak.ThrowMapped(e, code, value());
		internal static void ThrowOperatorException(Exception e) => knobesavewak.rwhovstgbsnh(e);
	}

	private static class SqlDateTimeConverter
	{
		internal static readonly DateTime SqlDateTimeNull = fddllecnpdim.phekbmimipoc;
		internal static DateTime ConvertFrom_SqlDateTime(DateTime dt) => fddllecnpdim.baxcimwftlvz(dt);
		internal static DateTime ConvertFrom_SqlDateTimeParam(DateTime dt) => fddllecnpdim.baxcimwftlvz(dt);
	}

	private static class IceNetExceptionHandler
	{
		internal static void CheckAssertionAndThrowIceNetInternalException(Exception e, string message) => ExceptionHelper.ThrowRuntimeError1001(e, message);
	}

	#endregion

	#region SqlDatabase.LoggersAndParamTypes.cs (loggers)

	private static class LogFactory
	{
		internal static ILogger getLogger(string name) => qwqhmi.semqkr(name);
	}

	#endregion
}

/// <summary>Id conversions and database codes the fragments call as extension methods.</summary>
internal static class SqlDatabaseExtensions
{
	internal static int ConvertTo_DbInteger(this string id, knobesavewak.frtoolymkgfp onInvalid) => knobesavewak.rwhovstgbsmz(id, onInvalid);
	internal static bool TryParse_AsDbInteger(this string id, out int n) => knobesavewak.rwhovstgbsna(id, out n);
	internal static int ToInt32(this string id, knobesavewak.frtoolymkgfp onInvalid) => knobesavewak.rwhovstgbsmz(id, onInvalid);
	internal static bool TryToInt32(this string id, out int n) => knobesavewak.rwhovstgbsna(id, out n);
	/// <summary>"= n" for one id, "IN (n,m,...)" for several.</summary>
	internal static string MountInSqlTextForNumericIn(this int[] ids) => DatabaseImplUtil.BuildQualificationComparison(ids);
	internal static string ToContractValue(this AuthorizedItemType t) => knobesavewak.rwhovstgbsmv(t);
	internal static PartyType ToPartyType(this string code) => knobesavewak.rwhovstgbsmt(code);
	internal static DateTime EnsureUTC(this DateTime dt) => fddllecnpdim.baxcimwftlvz(dt);
	internal static string GetHashString(this Direction d) => knobesavewak.DirectionCode(d);
}
// Errors the relationship attribute definition methods (SqlDatabase.RelTypeAttrDefs.cs) throw for the codes of
// their procedures; the callers give no id, so the one error value is empty.
internal sealed class ObjectNotExistsException : DatabaseImplException
{
	/// <summary>The relationship type does not exist.</summary>
	public ObjectNotExistsException() : base("The relationship type does not exist.", DatabaseImplErrorCode.RelTypeIdNotFound, new[] { "" }) { }
}

/// <summary>
/// The message and code are fixed, there is no inner exception, and the single value is empty
/// because callers give no id.
/// </summary>
internal sealed class AttrTypeNotExistsException : DatabaseImplException
{
	public AttrTypeNotExistsException() : base("The attribute type does not exist.", DatabaseImplErrorCode.AttrTypeIdNotFound, new[] { "" }) { }
}

internal sealed class AttrDefNotExistsException : DatabaseImplException
{
	public AttrDefNotExistsException() : base("The relationship attribute definition does not exist.", DatabaseImplErrorCode.RelAttrDefIdNotFound, new[] { "" }) { }
}

internal sealed class AttrDefAlreadyExistsException : DatabaseImplException
{
	public AttrDefAlreadyExistsException() : base("The relationship attribute definition already exists.", DatabaseImplErrorCode.RelAttrDefAlreadyExists, new[] { "" }) { }
}
