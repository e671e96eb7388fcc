using System;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Runtime;

namespace RaltaDor.IceNet.CoreImpl.Model.Database
{
// Other spellings of ExceptionHelper used by the model classes; each member throws the error it names.
internal static class PError
{
	/// <summary>
	/// Unlike the members below, this overload only builds the code-1000 exception and returns it.
	/// The caller has to throw it, or the error is lost.
	/// </summary>
	public static IceNetRuntimeException UnspecifiedError(Exception ex) => ExceptionHelper.CreateRuntimeError1000(ex);
	/// <summary>
	/// Same name as above but with a message. This one raises 1001 instead of returning 1000, so
	/// the overload picked decides the code.
	/// </summary>
	public static void UnspecifiedError(Exception ex, string message) => ExceptionHelper.ThrowRuntimeError1001(ex, message);
	public static void ConcurrencyError(Exception ex, string message) => ExceptionHelper.ThrowDatabaseError4003(ex, message);
	public static void NoAuthorization(Exception ex, string message) => ExceptionHelper.ThrowDatabaseError4004(ex, message);
	public static void NoReturnValue(Exception ex, string message) => ExceptionHelper.ThrowDatabaseError4005(ex, message);
	public static void ConflictError(Exception ex, string message) => ExceptionHelper.ThrowDatabaseError4006(ex, message);
	public static void UniqueViolation(Exception ex, string message) => ExceptionHelper.ThrowDatabaseError4007(ex, message);
	public static void ReferentialIntegrity(Exception ex, string message) => ExceptionHelper.ThrowDatabaseError4008(ex, message);
	public static void DuplicateObject(Exception ex, string message) => ExceptionHelper.ThrowDatabaseError4009(ex, message);
	/// <summary>
	/// Codes 2403 and 2404 are the same ones ModelErrors raises through ThrowProtectedObjType and
	/// ThrowSubtypes.
	/// </summary>
	public static void ObjTypeDestroy1(Exception ex, string name) => ExceptionHelper.ThrowModelError2403(ex, name);
	public static void ObjTypeDestroy2(Exception ex, string name) => ExceptionHelper.ThrowModelError2404(ex, name);
	public static void ObjTypeAddSupertype1(Exception ex, string name, string super) => ExceptionHelper.ThrowModelError2410(ex, name, super);
	public static void ObjTypeAddSupertype2(Exception ex, string name, string super) => ExceptionHelper.ThrowModelError2411(ex, name, super);
	/// <summary>
	/// The numeric suffixes do not follow the codes: AddSupertype3 raises 3302 and AddSupertype4
	/// raises 3301. Choose by code, not by suffix.
	/// </summary>
	public static void ObjTypeAddSupertype3(Exception ex, string name) => ExceptionHelper.ThrowModelError3302(ex, name);
	public static void ObjTypeAddSupertype4(Exception ex, string name) => ExceptionHelper.ThrowModelError3301(ex, name);
	public static void ObjTypeAddSupertype5(Exception ex, string name) => ExceptionHelper.ThrowModelError3309(ex, name);
	public static void ObjTypeRemoveSupertype1(Exception ex, string name) => ExceptionHelper.ThrowModelError2412(ex, name);
	public static void ObjTypeRemoveSupertype2(Exception ex, string name, string super) => ExceptionHelper.ThrowModelError2409(ex, name, super);
	public static void ObjTypeRemoveSupertype3(Exception ex, string name) => ExceptionHelper.ThrowModelError3303(ex, name);
	public static void ObjTypeCreateAttrDef3(Exception ex, string name, string attrDef) => ExceptionHelper.ThrowModelError2407(ex, name, attrDef);
	public static void ObjTypeGetAttrDefByName1(Exception ex, string name, string attrDef) => ExceptionHelper.ThrowModelError2406(ex, name, attrDef);
	public static void ObjTypeSetAttrDefIndex1(Exception ex, string name, string declType, string attrDef) => ExceptionHelper.ThrowModelError2416(ex, name, declType, attrDef);
	public static void ObjTypeSetAttrDefIndex2(Exception ex, string name, int lower, int upper) => ExceptionHelper.ThrowModelError2414(ex, name, lower, upper);
	public static void ObjTypeSetAttrDefIndices1(Exception ex, string name, int ordered, int actual) => ExceptionHelper.ThrowModelError2415(ex, name, ordered, actual);
	public static void ObjTypeCreateObject1(Exception ex, string name) => ExceptionHelper.ThrowModelError2413(ex, name);
	public static void ObjTypeCreateObject2(Exception ex, string name) => ExceptionHelper.ThrowModelError3305(ex, name);
	public static void ObjTypeCreateStaticTyped1(Exception ex, string name, string iface) => ExceptionHelper.ThrowRuntimeError3001(ex, name, iface);
	public static void ObjTypeSetPropsIsExtended1(Exception ex, string name) => ExceptionHelper.ThrowModelError3308(ex, name);
	/// <summary>
	/// Raises 2402, the code ModelErrors uses for an object type that already exists.
	/// </summary>
	public static void ObjTypeSetProps2(Exception ex, string name) => ExceptionHelper.ThrowModelError2402(ex, name);
	public static void ObjTypeCreateAnnotation2(Exception ex, string name) => ExceptionHelper.ThrowModelError3306(ex, name);
}

/// <summary>
/// Aliases for vault and file-content errors. Wrap returns its exception instead of throwing it.
/// </summary>
internal static class RRuntimeAssist
{
	public static IceNetRuntimeException Wrap(Exception ex) => ExceptionHelper.CreateRuntimeError1000(ex);
	public static void ThrowVaultNotFound(Exception ex, string id) => ExceptionHelper.ThrowDatabaseError4500(ex, id);
	public static void ThrowVaultExistsAlready(Exception ex, string name) => ExceptionHelper.ThrowDatabaseError4502(ex, name);
	public static void ThrowSystemVaultNotModifiable(Exception ex, string name) => ExceptionHelper.ThrowDatabaseError4503(ex, name);
	public static void ThrowVaultNotEmpty(Exception ex, string name) => ExceptionHelper.ThrowDatabaseError4504(ex, name);
	public static void ThrowFileContentNotFound(Exception ex, string id) => ExceptionHelper.ThrowModelError3100(ex, id);
	public static void ThrowFileContentUuidNotFound(Exception ex, string uuid) => ExceptionHelper.ThrowModelError3101(ex, uuid);
	public static void ThrowFileContentInUse(Exception ex, string uuid) => ExceptionHelper.ThrowModelError3102(ex, uuid);
	/// <summary>
	/// Only forwards to the license check for featureName on the given repository; it raises no
	/// numbered error of its own.
	/// </summary>
	public static void UseCryptoInterfaceDefault(IDatabaseRepository pRepository, string featureName) => ExceptionHelper.CheckFeatureLicensed(pRepository, featureName);
}

/// <summary>
/// Aliases for attribute-value and implementation errors. Members that return an exception leave
/// the throw to the caller.
/// </summary>
internal static class ThrowUtil
{
	public static void TAttrValueTypeIncompatible(Exception ex, string objId, string objTypeName, string attrDefName, AttrValueType valueType, Type clrType) => ExceptionHelper.ThrowModelError2805(ex, objId, objTypeName, attrDefName, valueType, clrType);
	public static void TAttrValueOutOfRange(Exception ex, string objId, string objTypeName, string attrDefName) => ExceptionHelper.ThrowModelError2806(ex, objId, objTypeName, attrDefName);
	public static void TAttributeNotAnnotated(Exception ex, string objId, string objTypeName, string attrDefName) => ExceptionHelper.ThrowModelError2808(ex, objId, objTypeName, attrDefName);
	public static void TAttrNotAssociated(Exception ex, string objId, string objTypeName, string declTypeName, string attrDefName) => ExceptionHelper.ThrowRuntimeError2817(ex, objId, objTypeName, declTypeName, attrDefName);
	/// <summary>
	/// Raises 2800, the code ExceptionFactory.ThrowObjectNotFound also raises, so the two cannot be
	/// told apart by code.
	/// </summary>
	public static void TExecCommandFailed(Exception ex, string objId) => ExceptionHelper.ThrowModelError2800(ex, objId);
	/// <summary>
	/// Code 3103 is raised with a path here and with a uuid by
	/// ModelErrors.ThrowContentVersionFileMissing.
	/// </summary>
	public static void TAttrStoragePathNotExists(Exception ex, string path) => ExceptionHelper.ThrowModelError3103(ex, path);
	public static IceNetRuntimeException TIceNetSys(Exception ex) => ExceptionHelper.CreateRuntimeError1000(ex);
	public static void TImplError(Exception ex, string message) => ExceptionHelper.ThrowRuntimeError1001(ex, message);
	/// <summary>
	/// Builds the same 1001 error as TImplError but returns it for the caller to throw.
	/// </summary>
	public static IceNetRuntimeException NewImplError(Exception ex, string message) => ExceptionHelper.CreateRuntimeError1001(ex, message);
}

/// <summary>
/// Aliases for lookup, lock and cast errors. Several pairs of names share one code.
/// </summary>
internal static class ExceptionFactory
{
	public static IceNetRuntimeException CreateUnexpected(Exception ex) => ExceptionHelper.CreateRuntimeError1000(ex);
	public static IceNetRuntimeException Wrap(Exception ex) => ExceptionHelper.CreateRuntimeError1000(ex);
	public static void ThrowInternalError(Exception ex, string message) => ExceptionHelper.ThrowRuntimeError1001(ex, message);
	/// <summary>
	/// ThrowNotSupported and ThrowOperationNotAllowed both raise 3300 with the method name.
	/// </summary>
	public static void ThrowNotSupported(Exception ex, string methodName) => ExceptionHelper.ThrowModelError3300(ex, methodName);
	public static void ThrowOperationNotAllowed(Exception ex, string methodName) => ExceptionHelper.ThrowModelError3300(ex, methodName);
	/// <summary>
	/// The method name in the error comes from CCheckImpl.GetCallerMethod(), evaluated inside this
	/// helper, not from an argument.
	/// </summary>
	public static void ThrowReadOnlyRepository(Exception ex) => ExceptionHelper.ThrowRuntimeError1020(ex, CCheckImpl.GetCallerMethod());
	public static void ThrowObjectNotFound(Exception ex, string id) => ExceptionHelper.ThrowModelError2800(ex, id);
	public static void ThrowFolderNotFound(Exception ex, string id) => ExceptionHelper.ThrowModelError2700(ex, id);
	public static void ThrowObjTypeNotFound(Exception ex, string id) => ExceptionHelper.ThrowModelError2400(ex, id);
	/// <summary>
	/// This one-argument key lookup raises 2801. ModelErrors.ThrowKeyNotFound, despite the same
	/// name, raises 2816, the code used here for a key that does not belong to the object.
	/// </summary>
	public static void ThrowKeyNotFound(Exception ex, string key) => ExceptionHelper.ThrowModelError2801(ex, key);
	public static void ThrowKeyAlreadyExists(Exception ex, string key) => ExceptionHelper.ThrowModelError2802(ex, key);
	public static void ThrowKeyNotOfObject(Exception ex, string id, string key) => ExceptionHelper.ThrowModelError2816(ex, id, key);
	public static void ThrowObjectLocked(Exception ex, string id) => ExceptionHelper.ThrowModelError2804(ex, id);
	public static void ThrowObjectNotLocked(Exception ex, string id) => ExceptionHelper.ThrowModelError2803(ex, id);
	/// <summary>
	/// ThrowCastFailed and ThrowInvalidCast raise the same 3000 with the same arguments.
	/// </summary>
	public static void ThrowCastFailed(Exception ex, string id, string objTypeName, string typeName) => ExceptionHelper.ThrowRuntimeError3000(ex, id, objTypeName, typeName);
	public static void ThrowInvalidCast(Exception ex, string id, string objTypeName, string typeName) => ExceptionHelper.ThrowRuntimeError3000(ex, id, objTypeName, typeName);
	public static void ThrowInvalidInterfaceImpl(Exception ex, string id, string objTypeName, string typeName, string implName) => ExceptionHelper.ThrowRuntimeError3020(ex, id, objTypeName, typeName, implName);
}
}
