using System;
using RaltaDor.IceNet.Core;
using RaltaDor.IceNet.Core.Database.Implementation;
using RaltaDor.IceNet.Core.Runtime;
using RaltaDor.IceNet.CoreImpl.Base;

namespace RaltaDor.IceNet.CoreImpl.Database.OracleMD;

// Helpers of the Oracle driver that no file holds, under the names its files call them. Several
// names stand for one thing; each forwards to the same place (042's DateTimeExtensions,
// ExceptionHelper, logging and DbHelper).

/// <summary>
/// Dates read from the database are UTC values; a missing date is the minimal UTC date (as the
/// PostgreSQL driver reads them: DateTimeExtensions.AsUtc and MIN_UTC_VALUE).
/// </summary>
internal static class DateConverter
{
	public static readonly DateTime NullDate = DateTimeExtensions.MIN_UTC_VALUE;
	public static readonly DateTime EmptyDate = NullDate;
	public static readonly DateTime DefaultDate = NullDate;
	public static readonly DateTime InvalidDate = NullDate;
	public static readonly DateTime InvalidTimestamp = NullDate;
	public static readonly DateTime UnknownDateTime = NullDate;
	public static readonly DateTime UtcNullValue = NullDate;
	public static readonly DateTime ZeroTimestamp = NullDate;
	public static readonly DateTime MinValue = NullDate;
	public static readonly DateTime CoreNullValueDateTime = NullDate;
	public static readonly DateTime SqlEmptyDateTime = NullDate;

	public static DateTime ToUtc(DateTime dt) { return dt.AsUtc(); }
	public static DateTime ToUtcTime(DateTime dt) { return ToUtc(dt); }
	public static DateTime ToUniversal(DateTime dt) { return ToUtc(dt); }
	public static DateTime ToLocalTime(DateTime dt) { return ToUtc(dt); }
	public static DateTime ToTimestamp(DateTime dt) { return ToUtc(dt); }
	public static DateTime ToBaseTimestamp(DateTime dt) { return ToUtc(dt); }
	public static DateTime ToNormalizedDateTime(DateTime dt) { return ToUtc(dt); }
	public static DateTime Normalize(DateTime dt) { return ToUtc(dt); }
	public static DateTime FromDatabase(DateTime dt) { return ToUtc(dt); }
	public static DateTime FromDbDate(DateTime dt) { return ToUtc(dt); }
	public static DateTime FromDbDateTime(DateTime dt) { return ToUtc(dt); }
	public static DateTime DateTimeFromDb(DateTime dt) { return ToUtc(dt); }
	public static DateTime SwitchToMillisecondsKind(DateTime dt) { return ToUtc(dt); }
	public static DateTime Convert_T_ISO8601_DateTimeToPublic(DateTime dt) { return ToUtc(dt); }
}

/// <summary>The driver's coded errors (ExceptionHelper).</summary>
internal static class ErrorLogger
{
	private static readonly ILogger logger = qwqhmi.semqkr("ic.db.or");

	/// <summary>An internal error (runtime error 1001) for the caller to throw.</summary>
	public static IceNetRuntimeException CreateInternalException(Exception e, string message) { logger.Error(message); return ExceptionHelper.CreateRuntimeError1001(e, message); }
	public static IceNetRuntimeException CreateError(Exception e, string message) { return CreateInternalException(e, message); }
	public static IceNetRuntimeException CreateException(Exception e, string message) { return CreateInternalException(e, message); }
	public static IceNetRuntimeException CreateLoggedException(Exception e, string message) { return CreateInternalException(e, message); }
	public static IceNetRuntimeException ovdrvuahggny(Exception e, string message) { return CreateInternalException(e, message); }

	/// <summary>Throws an internal error (runtime error 1001).</summary>
	public static void ThrowException(Exception e, string message) { throw CreateInternalException(e, message); }
	public static void Abort(Exception e, string message) { ThrowException(e, message); }
	public static void AssertUnlikely(Exception e, string message) { ThrowException(e, message); }
	public static void LogError(Exception e, string message) { ThrowException(e, message); }
	public static void LogFatal(Exception e, string message) { ThrowException(e, message); }
	public static void ReportError(Exception e, string message) { ThrowException(e, message); }
	public static void ShowInternalFatal(Exception e, string message) { ThrowException(e, message); }
	public static void PublishRuntimeException(Exception e, string message) { ThrowException(e, message); }
	public static void ThrowRuntimeException(Exception e, string message) { ThrowException(e, message); }
	public static void ThrowDbImpl(Exception e, string message) { ThrowException(e, message); }
	public static void ThrowError(Exception e, string message) { ThrowException(e, message); }
	public static void ThrowNotSupported(Exception e, string message) { ThrowException(e, message); }
	public static void RaiseInternalError(Exception e, string message) { ThrowException(e, message); }

	// transactions and the update context
	public static void ThrowTransactionPending(Exception e) { ExceptionHelper.ThrowDatabaseError4100(e); }
	public static void RaiseTransactionAlreadyActive(Exception e) { ExceptionHelper.ThrowDatabaseError4100(e); }
	public static void RaiseTransactionNotCompleted(Exception e) { ExceptionHelper.ThrowDatabaseError4101(e); }
	public static void RaiseNoTransactionToCommit(Exception e) { ExceptionHelper.ThrowDatabaseError4103(e); }
	public static void RaiseNoTransactionToRollback(Exception e) { ExceptionHelper.ThrowDatabaseError4104(e); }
	public static void ThrowNoTransaction(Exception e) { ExceptionHelper.ThrowDatabaseError4105(e); }
	public static void RaisePostCommitActionFailed(Exception e, string message) { ExceptionHelper.ThrowDatabaseError4107(e, message); }
	public static void RaiseUserNameNotSet(Exception e) { ExceptionHelper.ThrowDatabaseError4040(e); }
	public static void RaiseInvalidUserName(Exception e, string name) { ExceptionHelper.ThrowDatabaseError4321(e, name); }
	public static void ThrowNumberRangeUpdated(Exception e) { ExceptionHelper.ThrowModelError3210(e); }

	/// <summary>Passes an exception that is to be ignored (ExceptionHelper.IgnoreException).</summary>
	public static void RethrowIfCritical(Exception e) { ExceptionHelper.IgnoreException(e); }
}

/// <summary>Loggers of the driver (042 logging).</summary>
internal static class LoggerFactory
{
	public static ILogger GetLogger(string name) { return qwqhmi.semqkr(name); }
	public static ILogger whmrfdqbiuao(string name) { return GetLogger(name); }
}

internal static class EnumFlags
{
	/// <summary>True when every bit of flag is set in value.</summary>
	public static bool IsFlagSet<T>(T value, T flag) where T : struct, Enum { return value.HasFlag(flag); }
}

internal static class PartyNameRules
{
	/// <summary>The parties the repository creates itself, which keep their names.</summary>
	public static bool IsBuiltInParty(string name) { return name == "Administrator" || name == "Administrators" || name == "Everyone"; }
	public static bool IsValidName(string name) { return DbHelper.IsValidName(name); }
}

// The database errors the object methods throw (OracleDatabase.Objects.cs): each is a
// DatabaseImplException with its code and the core text for the id concerned.

internal sealed class DBErrObjectDoesNotExist : DatabaseImplException
{
	public DBErrObjectDoesNotExist(string id) : base(CoreTexts.E_ObjectIdNotFound(id), DatabaseImplErrorCode.ObjectIdNotFound, new[] { id }) { }
}

internal sealed class DBErrObjectIsLockedByOtherUser : DatabaseImplException
{
	public DBErrObjectIsLockedByOtherUser(string id) : base(CoreTexts.E_ObjectIdAlreadyLocked(id), DatabaseImplErrorCode.ObjectIdAlreadyLocked, new[] { id }) { }
}

internal sealed class DBErrObjectTypeDoesNotExist : DatabaseImplException
{
	public DBErrObjectTypeDoesNotExist(string id) : base(CoreTexts.E_ObjTypeIdNotFound(id), DatabaseImplErrorCode.ObjTypeIdNotFound, new[] { id }) { }
}

internal sealed class DBErrInvalidTargetFolder : DatabaseImplException
{
	public DBErrInvalidTargetFolder(string id) : base(CoreTexts.E_FolderIdNotFound(id), DatabaseImplErrorCode.FolderIdNotFound, new[] { id }) { }
}
