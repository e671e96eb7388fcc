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
	internal SqlCommand CreateCommand(SqlConnection pConnection) => CreateBlankSqlCommand(pConnection);
	internal SqlParameter AddInputParameter(SqlCommand pDbCommand, string name, ParamType p, object value) => AddInputParam(pDbCommand, name, p, value);
	internal SqlParameter AddOutputParameter(SqlCommand pDbCommand, string name, ParamType p) => AddOutputParam(pDbCommand, name, p);

	private static class Utils
	{
		internal static int DecodeId1(string id, knobesavewak.frtoolymkgfp onInvalid) => knobesavewak.rwhovstgbsmz(id, onInvalid);
		internal static int DecodeId2(string id, knobesavewak.frtoolymkgfp onInvalid) => knobesavewak.ParsePrefixedId(id, onInvalid);
		internal static bool TryDecodeId2(string id, out int n) => knobesavewak.TryParsePrefixedId(id, out n);
		internal static knobesavewak.frtoolymkgfp GetAnnotationTargetDecoder(AnnotationTargetType t) => knobesavewak.InvalidIdHandler(t);
		internal static string PrepareAnnotationTargetType(AnnotationTargetType t) => knobesavewak.TargetTypeCode(t);
		internal static string PrepareAttrValueType(AttrValueType t) => knobesavewak.ValueTypeCode(t);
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
		internal static readonly DateTime InitialDate = fddllecnpdim.phekbmimipoc;
		internal static DateTime ConvertDateFromBackend(DateTime dt) => fddllecnpdim.baxcimwftlvz(dt);
	}

	private static class ErrorUtils
	{
		internal static void AssertArgument(Exception e, string message) => ExceptionHelper.ThrowRuntimeError1001(e, message);
	}

	#endregion

	#region src/IceCreamDatabaseImpl.cs, SqlDatabase.3.cs, src/SqlServerDatabase.cs (object types, attribute definitions, files, aliases)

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

	/// <summary>Licence features the driver checks itself.</summary>
	internal static class LicenseFeature
	{
		internal const string Objecttype_Move = "IceNet.Objecttype.Move";
	}

	/// <summary>
	/// Licence the factory hands on (SqlDatabaseFactory.LicenseInfo); a feature the licence does not
	/// include is refused.
	/// </summary>
	internal ILicenseInfo LicenseInfo { get; set; }

	internal void CheckLicenseFeature(string featureName)
	{
		if (LicenseInfo == null || !LicenseInfo.IsFeatureLicensed(featureName))
		{
			ExceptionHelper.ThrowFeatureNotLicensed(null, featureName);
		}
	}

	/// <summary>Returns the exception a throwing error helper throws.</summary>
	private static Exception CaptureException(Action throwing)
	{
		try
		{
			throwing();
		}
		catch (Exception e)
		{
			return e;
		}
		return null;
	}

	private static class SqlDatabaseUtil
	{
		internal delegate void IdCheck(string id, Exception e);
		internal delegate Exception ExceptionFactory();

		internal static int ParseId(string id, IdCheck check) => knobesavewak.rwhovstgbsmz(id, (v, e) => check(v, e));
		internal static int IntFromId(string id, knobesavewak.frtoolymkgfp onInvalid) => knobesavewak.rwhovstgbsmz(id, onInvalid);
		internal static bool TryIntFromId(string id, out int n) => knobesavewak.rwhovstgbsna(id, out n);
		internal static void ThrowIfConstraint(Exception e, string code, knobesavewak.frtoolymkgfq handler) => knobesavewak.rwhovstgbsng(e, code, handler);
		internal static void MapToErrorCode(Exception e, string code, knobesavewak.frtoolymkgfq handler) => knobesavewak.rwhovstgbsng(e, code, handler);
		internal static void TranslateException(Exception e, string code, ExceptionFactory factory)
		{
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
		public Exception CreateFolderNotFoundException() => CaptureException(() => ExceptionHelper.ThrowModelError2700(Error, ItemId));
		public Exception CreateAliasExistsException() => CaptureException(() => ExceptionHelper.ThrowModelError2702(Error, AliasId));
	}
	private sealed class ObjectAliasCreateContext
	{
		public string ItemId, AliasId; public Exception Error;
		public Exception CreateObjectNotFoundException() => CaptureException(() => qwqhki.cwibgb(Error, ItemId));
		public Exception CreateAliasExistsException() => CaptureException(() => ExceptionHelper.ThrowModelError2802(Error, AliasId));
	}
	private sealed class FolderAliasDeleteContext
	{
		public string AliasId; public Exception Error;
		public Exception CreateAliasNotFoundException() => CaptureException(() => ExceptionHelper.ThrowModelError2701(Error, AliasId));
	}

	#endregion
}
