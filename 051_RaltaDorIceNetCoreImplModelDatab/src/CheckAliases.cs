using RaltaDor.IceNet.Core.Database.Implementation;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.CoreImpl.Utils;

namespace RaltaDor.IceNet.CoreImpl.Model.Database
{
// Other spellings of CCheckImpl used by the model classes; each member is the CCheckImpl check it names.
internal static class PObjectChecker
{
	/// <summary>
	/// The three-argument Treat passes the code and callback on to CheckException, while the
	/// one-argument overload goes straight to LogAndThrow.
	/// </summary>
	public static void Treat(DatabaseImplException ex, DatabaseImplErrorCode code, ThrowCallback dThrow) => CCheckImpl.CheckException(ex, code, dThrow);
	public static void Treat(DatabaseImplException ex) => CCheckImpl.LogAndThrow(ex);
	public static void CheckParam(string name, object value) => CCheckImpl.CheckParamNotNull(name, value);
	public static void CheckParamString(string name, string value, bool notEmpty) => CCheckImpl.CheckParamNotNull(name, value, notEmpty);
	public static void CheckPackage(IPackage pPackage) => CCheckImpl.CheckParamPackageIsEditable(pPackage);
	public static void CheckCharacters(string name, string value) => CCheckImpl.CheckParamHasValidChars(name, value);
	public static void CheckName(string name, string value, int maxLength) => CCheckImpl.CheckParamNotTooLong(name, value, maxLength);
	/// <summary>
	/// This runs the file-name check; there is no separate reserved-word list here.
	/// </summary>
	public static void CheckReservedWord(string name, string value) => CCheckImpl.CheckParamHasValidFileName(name, value);
}

/// <summary>
/// Each alias class only forwards to CCheckImpl, with no logic of its own. Changing a CCheckImpl
/// check therefore changes every spelling that maps to it.
/// </summary>
internal static class CheckUtils
{
	public static void CheckForDatabaseImplException(DatabaseImplException ex, DatabaseImplErrorCode code, ThrowCallback dThrow) => CCheckImpl.CheckException(ex, code, dThrow);
	public static void ConvertDatabaseImplException(DatabaseImplException ex) => CCheckImpl.LogAndThrow(ex);
	public static void CheckParamNotNull(string name, object value) => CCheckImpl.CheckParamNotNull(name, value);
	public static void CheckParamString(string name, string value, bool notEmpty) => CCheckImpl.CheckParamNotNull(name, value, notEmpty);
	public static void CheckParamMaxLength(string name, string value, int maxLength) => CCheckImpl.CheckParamNotTooLong(name, value, maxLength);
	/// <summary>
	/// Only the characters of value are checked; no repository is compared.
	/// </summary>
	public static void CheckRepositoryEqualParamRepository(string name, string value) => CCheckImpl.CheckParamHasValidChars(name, value);
	public static void CheckModelEntityName(string name, string value) => CCheckImpl.CheckParamHasValidFileName(name, value);
	public static void CheckModelEntityOpenForEdit(IPackage pPackage) => CCheckImpl.CheckParamPackageIsEditable(pPackage);
}

internal static class Guard
{
	/// <summary>
	/// OnErrorCode and HandleErrorCode are identical. So are the five consecutive pairs after them,
	/// so either spelling behaves the same.
	/// </summary>
	public static void OnErrorCode(DatabaseImplException ex, DatabaseImplErrorCode code, ThrowCallback dThrow) => CCheckImpl.CheckException(ex, code, dThrow);
	public static void HandleErrorCode(DatabaseImplException ex, DatabaseImplErrorCode code, ThrowCallback dThrow) => CCheckImpl.CheckException(ex, code, dThrow);
	public static void RethrowDatabaseError(DatabaseImplException ex) => CCheckImpl.LogAndThrow(ex);
	public static void ThrowDatabaseError(DatabaseImplException ex) => CCheckImpl.LogAndThrow(ex);
	public static void NotNull(string name, object value) => CCheckImpl.CheckParamNotNull(name, value);
	public static void CheckNotNull(string name, object value) => CCheckImpl.CheckParamNotNull(name, value);
	public static void NotEmpty(string name, string value, bool notEmpty) => CCheckImpl.CheckParamNotNull(name, value, notEmpty);
	public static void CheckString(string name, string value, bool notEmpty) => CCheckImpl.CheckParamNotNull(name, value, notEmpty);
	public static void MaxLength(string name, string value, int maxLength) => CCheckImpl.CheckParamNotTooLong(name, value, maxLength);
	public static void CheckMaxLength(string name, string value, int maxLength) => CCheckImpl.CheckParamNotTooLong(name, value, maxLength);
	public static void ValidChars(string name, string value) => CCheckImpl.CheckParamHasValidChars(name, value);
	/// <summary>
	/// This runs the character check only; nothing here trims the value or tests it for surrounding
	/// spaces.
	/// </summary>
	public static void CheckTrimmed(string name, string value) => CCheckImpl.CheckParamHasValidChars(name, value);
	public static void CheckIdentifier(string name, string value) => CCheckImpl.CheckParamHasValidFileName(name, value);
	/// <summary>
	/// This checks that the package is editable, not any wider validity.
	/// </summary>
	public static void CheckValid(IPackage pPackage) => CCheckImpl.CheckParamPackageIsEditable(pPackage);
}

internal static class ImplHelper
{
	public static void HandleErrorCode(DatabaseImplException ex, DatabaseImplErrorCode code, ThrowCallback dThrow) => CCheckImpl.CheckException(ex, code, dThrow);
	public static void ThrowDatabaseError(DatabaseImplException ex) => CCheckImpl.LogAndThrow(ex);
	public static void CheckNotNull(string name, object value) => CCheckImpl.CheckParamNotNull(name, value);
	public static void CheckString(string name, string value, bool notEmpty) => CCheckImpl.CheckParamNotNull(name, value, notEmpty);
	public static void CheckPattern(string name, string value) => CCheckImpl.CheckParamHasValidFileName(name, value);
	/// <summary>
	/// Unlike the other length checks, the limit is fixed at ModelUtils.MaxNameLength and cannot be
	/// passed in.
	/// </summary>
	public static void CheckLength(string name, string value) => CCheckImpl.CheckParamNotTooLong(name, value, ModelUtils.MaxNameLength);
}

internal static class ArgHelper
{
	public static void IfGetIceNetExDoThrow(DatabaseImplException ex, DatabaseImplErrorCode code, ThrowCallback dThrow) => CCheckImpl.CheckException(ex, code, dThrow);
	public static void RethrowAsIceNetEx(DatabaseImplException ex) => CCheckImpl.LogAndThrow(ex);
	public static void AssertNotNull(string name, object value) => CCheckImpl.CheckParamNotNull(name, value);
	public static void AssertString(string name, string value, bool notEmpty) => CCheckImpl.CheckParamNotNull(name, value, notEmpty);
	public static void AssertLengthMax(string name, string value, int maxLength) => CCheckImpl.CheckParamNotTooLong(name, value, maxLength);
	public static void AssertValidTrimmedString(string name, string value) => CCheckImpl.CheckParamHasValidChars(name, value);
	public static void AssertValidIdentifier(string name, string value) => CCheckImpl.CheckParamHasValidFileName(name, value);
	public static void AssertObjectModification(IPackage pPackage) => CCheckImpl.CheckParamPackageIsEditable(pPackage);
}

internal static class CImplUtil
{
	public static void CheckStringArg(string name, string value, bool notEmpty) => CCheckImpl.CheckParamNotNull(name, value, notEmpty);
	public static void CheckObjectArg(string name, object value) => CCheckImpl.CheckParamNotNull(name, value);
	/// <summary>
	/// Nothing is stored here. This is the same CheckException call as HandleErrorCode, and
	/// ThrowRegistered below is plain LogAndThrow.
	/// </summary>
	public static void RegisterErrorArg(DatabaseImplException ex, DatabaseImplErrorCode code, ThrowCallback dThrow) => CCheckImpl.CheckException(ex, code, dThrow);
	public static void ThrowRegistered(DatabaseImplException ex) => CCheckImpl.LogAndThrow(ex);
	public static void CheckStringLength(string name, string value, int maxLength) => CCheckImpl.CheckParamNotTooLong(name, value, maxLength);
	public static void CheckStringContent(string name, string value) => CCheckImpl.CheckParamHasValidChars(name, value);
}

internal static class CCheckUtil
{
	public static void CheckNotEmpty(string name, string value, bool notEmpty) => CCheckImpl.CheckParamNotNull(name, value, notEmpty);
	public static void CheckNotNull(string name, object value) => CCheckImpl.CheckParamNotNull(name, value);
	public static void HandleErrorCode(DatabaseImplException ex, DatabaseImplErrorCode code, ThrowCallback dThrow) => CCheckImpl.CheckException(ex, code, dThrow);
	public static void HandleError(DatabaseImplException ex) => CCheckImpl.LogAndThrow(ex);
	public static void CheckMaxStringLength(string name, string value, int maxLength) => CCheckImpl.CheckParamNotTooLong(name, value, maxLength);
	/// <summary>
	/// This is CheckParamNotNull with notEmpty fixed to true; no length is compared despite the
	/// name.
	/// </summary>
	public static void CheckMinStringLength(string name, string value) => CCheckImpl.CheckParamNotNull(name, value, true);
}
}
