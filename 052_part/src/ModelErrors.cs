using System;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Runtime;

namespace RaltaDor.IceNet.CoreImpl.Model.InProc;

/// <summary>
/// Error factory of the in-process repository: each member raises the core's coded error
/// (ExceptionHelper) that matches the situation its callers check.
/// </summary>
public static class ModelErrors
{
    /// <summary>
    /// Built once, when the type is first used. If this initializer throws, every member here fails
    /// with TypeInitializationException, the argument checks included.
    /// </summary>
    private static readonly ILogger Log = qwqhmi.semqkr("ic.md");

    // arguments
    public static void ThrowNull(Exception e, string paramName) { ExceptionHelper.ThrowParameterNull(e, paramName); }
    /// <summary>
    /// ThrowEmpty and ThrowEmptyArgument raise the same code.
    /// </summary>
    public static void ThrowEmpty(Exception e, string paramName) { ExceptionHelper.ThrowParameterEmpty(e, paramName); }
    public static void ThrowEmptyArgument(Exception e, string paramName) { ExceptionHelper.ThrowParameterEmpty(e, paramName); }
    public static void ThrowLengthExceeds(Exception e, string paramName, int lengthLimit) { ExceptionHelper.ThrowRuntimeError1304(e, paramName, lengthLimit); }
    public static void ThrowNotFloat(Exception e, string invalidName) { ExceptionHelper.ThrowModelError2100(e, invalidName); }
    public static void ThrowNotInt16(Exception e, string paramName, int invalidChar) { ExceptionHelper.ThrowRuntimeError1303(e, paramName, invalidChar); }
    /// <summary>
    /// Three names for one null check. All forward paramName first and the value second.
    /// </summary>
    public static void CheckArgumentNotNull(string paramName, object value) { ExceptionHelper.CheckParameterNotNull(paramName, value); }
    public static void CheckNotNull(string paramName, object value) { ExceptionHelper.CheckParameterNotNull(paramName, value); }
    public static void ovdrvuahggns(string paramName, object value) { ExceptionHelper.CheckParameterNotNull(paramName, value); }
    /// <summary>
    /// checkNotEmpty is forwarded unchanged, and whether an empty string is rejected depends on it.
    /// </summary>
    public static void CheckArgumentString(string paramName, string value, bool checkNotEmpty) { ExceptionHelper.CheckStringParameter(paramName, value, checkNotEmpty); }
    public static void CheckString(string paramName, string value, bool checkNotEmpty) { ExceptionHelper.CheckStringParameter(paramName, value, checkNotEmpty); }
    public static void CheckValidString(string paramName, string value, bool checkNotEmpty) { ExceptionHelper.CheckStringParameter(paramName, value, checkNotEmpty); }
    public static void ovdrvuahggnr(string paramName, string value, bool checkNotEmpty) { ExceptionHelper.CheckStringParameter(paramName, value, checkNotEmpty); }

    // general
    public static void ThrowInternalError(Exception e, string message) { ExceptionHelper.ThrowRuntimeError1001(e, message); }
    /// <summary>
    /// ThrowModelError, ThrowNotFound, ThrowDuplicateObject and the other message-only members here
    /// raise the same generic 1001 as ThrowInternalError, so none of them carries a code of its
    /// own.
    /// </summary>
    public static void ThrowModelError(Exception e, string message) { ExceptionHelper.ThrowRuntimeError1001(e, message); }
    public static void ThrowNotFound(Exception e, string message) { ExceptionHelper.ThrowRuntimeError1001(e, message); }
    public static void ThrowDuplicateObject(Exception e, string message) { ExceptionHelper.ThrowRuntimeError1001(e, message); }
    public static void ThrowGenericRuntimeException(Exception e, string message) { ExceptionHelper.ThrowRuntimeError1001(e, message); }
    /// <summary>
    /// This two-argument form raises the generic 1001. The six-argument overload under
    /// relationships raises 2901, and overload resolution alone picks between them.
    /// </summary>
    public static void ThrowGenericTryGetAttrValueFailedException(Exception e, string message) { ExceptionHelper.ThrowRuntimeError1001(e, message); }
    public static void ThrowInvalidOperation(Exception e, string message) { ExceptionHelper.ThrowRuntimeError1001(e, message); }
    /// <summary>
    /// The overload with paramName raises 1302 rather than 1001, so adding that argument changes
    /// the code.
    /// </summary>
    public static void ThrowInvalidOperation(Exception e, string paramName, string message) { ExceptionHelper.ThrowRuntimeError1302(e, paramName, message); }
    public static void ovdrvuahggnz(Exception e, string message) { ExceptionHelper.ThrowRuntimeError1001(e, message); }
    public static void ThrowOperationNotSupported(Exception e, string methodName) { ExceptionHelper.ThrowModelError3300(e, methodName); }
    /// <summary>
    /// ThrowRootFolderOperation raises the same 3300 as ThrowOperationNotSupported, with the method
    /// name as its only detail.
    /// </summary>
    public static void ThrowRootFolderOperation(Exception e, string methodName) { ExceptionHelper.ThrowModelError3300(e, methodName); }
    public static void ovdrvuahggqw(Exception e, string methodName) { ExceptionHelper.ThrowModelError3300(e, methodName); }
    /// <summary>
    /// Carries no detail beyond the inner exception.
    /// </summary>
    public static void ThrowForeignImplementation(Exception e) { ExceptionHelper.ThrowModelError2000(e); }
    /// <summary>
    /// Returns the code-1000 exception instead of throwing it. The caller must throw it.
    /// </summary>
    public static IceNetRuntimeException WrapException(Exception e) { return ExceptionHelper.CreateRuntimeError1000(e); }
    /// <summary>
    /// Logs and returns without rethrowing. e.Message is read first, so a null e throws
    /// NullReferenceException instead of logging.
    /// </summary>
    public static void LogException(Exception e) { Log.Error(e.Message, e); }

    // packages
    public static void ThrowUnknownPackageId(Exception e, string id) { ExceptionHelper.ThrowModelError2200(e, id); }
    public static void ThrowUnknownPackageName(Exception e, string name) { ExceptionHelper.ThrowModelError2201(e, name); }
    public static void ThrowPackageExists(Exception e, string name) { ExceptionHelper.ThrowModelError2202(e, name); }
    /// <summary>
    /// Second name for ThrowPackageExists; both raise 2202.
    /// </summary>
    public static void DuplicatePackageName(Exception e, string name) { ExceptionHelper.ThrowModelError2202(e, name); }
    public static void ThrowCorePackageImmutable(Exception e, string name) { ExceptionHelper.ThrowModelError2203(e, name); }
    /// <summary>
    /// Here and below, the depending package's name comes first and the dependency's name second,
    /// and both are forwarded in that order.
    /// </summary>
    public static void PackageHasDependents(Exception e, string name, string dependingName) { ExceptionHelper.ThrowModelError2204(e, name, dependingName); }
    public static void DependencyNotFound(Exception e, string dependingName, string dependencyName) { ExceptionHelper.ThrowModelError2205(e, dependingName, dependencyName); }
    public static void DependencyAlreadyExists(Exception e, string dependingName, string dependencyName) { ExceptionHelper.ThrowModelError2206(e, dependingName, dependencyName); }
    public static void CyclicPackageDependency(Exception e, string dependingName, string dependencyName) { ExceptionHelper.ThrowModelError2207(e, dependingName, dependencyName); }
    public static void PackageReferencedByOther(Exception e, string dependingName, string dependencyName, string hint) { ExceptionHelper.ThrowModelError2209(e, dependingName, dependencyName, hint); }

    // attribute types
    public static void ThrowUnknownAttrTypeId(Exception e, string id) { ExceptionHelper.ThrowModelError2300(e, id); }
    public static void ThrowUnknownAttrTypeName(Exception e, string name) { ExceptionHelper.ThrowModelError2301(e, name); }
    public static void ThrowAttrTypeExists(Exception e, string name) { ExceptionHelper.ThrowModelError2302(e, name); }
    /// <summary>
    /// Raises 2302, like ThrowAttrTypeExists.
    /// </summary>
    public static void ovdrvuahggph(Exception e, string name) { ExceptionHelper.ThrowModelError2302(e, name); }
    public static void ovdrvuahggpl(Exception e, string name) { ExceptionHelper.ThrowModelError2305(e, name); }
    /// <summary>
    /// The letter suffixes do not follow the codes 2306, 2307 and 2308, so choose by code.
    /// </summary>
    public static void ovdrvuahggpk(Exception e, string attrTypeName, string enumValue) { ExceptionHelper.ThrowModelError2306(e, attrTypeName, enumValue); }
    public static void ovdrvuahggpj(Exception e, string attrTypeName, string enumValue) { ExceptionHelper.ThrowModelError2307(e, attrTypeName, enumValue); }
    public static void ovdrvuahggpm(Exception e, string attrTypeName, string enumValue) { ExceptionHelper.ThrowModelError2308(e, attrTypeName, enumValue); }

    // object types
    public static void ThrowUnknownObjTypeId(Exception e, string id) { ExceptionHelper.ThrowModelError2400(e, id); }
    public static void ThrowUnknownObjTypeName(Exception e, string name) { ExceptionHelper.ThrowModelError2401(e, name); }
    /// <summary>
    /// ThrowObjTypeExists and ThrowDuplicateObjType raise the same 2402.
    /// </summary>
    public static void ThrowObjTypeExists(Exception e, string name) { ExceptionHelper.ThrowModelError2402(e, name); }
    public static void ThrowDuplicateObjType(Exception e, string name) { ExceptionHelper.ThrowModelError2402(e, name); }
    public static void ThrowProtectedObjType(Exception e, string name) { ExceptionHelper.ThrowModelError2403(e, name); }
    public static void ThrowSubtypes(Exception e, string name) { ExceptionHelper.ThrowModelError2404(e, name); }
    public static void ThrowUnknownObjAttrDef(Exception e, string id) { ExceptionHelper.ThrowModelError2405(e, id); }
    public static void ThrowAttrDefNotFound(Exception e, string objTypeName, string attrDefName) { ExceptionHelper.ThrowModelError2406(e, objTypeName, attrDefName); }
    /// <summary>
    /// Both names raise 2407.
    /// </summary>
    public static void ThrowDuplicateAttrDef(Exception e, string objTypeName, string attrDefName) { ExceptionHelper.ThrowModelError2407(e, objTypeName, attrDefName); }
    public static void AttrNameAlreadyExists(Exception e, string objTypeName, string attrDefName) { ExceptionHelper.ThrowModelError2407(e, objTypeName, attrDefName); }
    public static void AttrValueTypeMismatch(Exception e, string objTypeName, string attrDefName, string attrTypeName) { ExceptionHelper.ThrowModelError2408(e, objTypeName, attrDefName, attrTypeName); }
    public static void ThrowSupertypeNotFound(Exception e, string subtypeName, string supertypeName) { ExceptionHelper.ThrowModelError2409(e, subtypeName, supertypeName); }
    public static void ThrowDuplicateSupertype(Exception e, string subtypeName, string supertypeName) { ExceptionHelper.ThrowModelError2410(e, subtypeName, supertypeName); }
    public static void ThrowCyclicInheritanceInsertion(Exception e, string subtypeName, string supertypeName) { ExceptionHelper.ThrowModelError2411(e, subtypeName, supertypeName); }
    public static void ThrowAbstractObjTypeInstantiation(Exception e, string name) { ExceptionHelper.ThrowModelError2413(e, name); }
    /// <summary>
    /// Index errors come in parallel families: 2414 to 2416 for object types, 2513 to 2515 for
    /// relationship types, 2706 to 2709 for folders. Keep each helper with its own family.
    /// </summary>
    public static void ThrowWrongListIndex(Exception e, string name, int indexLower, int indexUpper) { ExceptionHelper.ThrowModelError2414(e, name, indexLower, indexUpper); }
    public static void ThrowWrongNumberOfAttrDef(Exception e, string name, int orderedCount, int actualCount) { ExceptionHelper.ThrowModelError2415(e, name, orderedCount, actualCount); }
    public static void ThrowWrongAttrDef(Exception e, string name, string declTypeName, string attrDefName) { ExceptionHelper.ThrowModelError2416(e, name, declTypeName, attrDefName); }
    public static void ThrowAnnotationTypeNotAllowed(Exception e, string name) { ExceptionHelper.ThrowModelError3304(e, name); }
    public static void ThrowAnnotationTypeInstantiation(Exception e, string name) { ExceptionHelper.ThrowModelError3305(e, name); }
    public static void ThrowNoAnnotationType(Exception e, string name) { ExceptionHelper.ThrowModelError3306(e, name); }
    /// <summary>
    /// Raises RuntimeError3001 without an object id, unlike the cast errors under objects, which
    /// take one.
    /// </summary>
    public static void ThrowModelClassessMismatch(Exception e, string objTypeName, string interfaceTypeName) { ExceptionHelper.ThrowRuntimeError3001(e, objTypeName, interfaceTypeName); }

    // relationship types
    public static void ThrowUnknownRelTypeId(Exception e, string id) { ExceptionHelper.ThrowModelError2500(e, id); }
    public static void ThrowUnknownRelTypeName(Exception e, string name) { ExceptionHelper.ThrowModelError2501(e, name); }
    public static void ThrowRelTypeExists(Exception e, string name) { ExceptionHelper.ThrowModelError2502(e, name); }
    /// <summary>
    /// Both names raise 2502.
    /// </summary>
    public static void ThrowDuplicateRelTypeName(Exception e, string name) { ExceptionHelper.ThrowModelError2502(e, name); }
    public static void ThrowUnknownRelAttrDef(Exception e, string id) { ExceptionHelper.ThrowModelError2504(e, id); }
    public static void ThrowDuplicateAttrDefName(Exception e, string relTypeName, string attrDefName) { ExceptionHelper.ThrowModelError2505(e, relTypeName, attrDefName); }
    /// <summary>
    /// Same code, 2505, as ThrowDuplicateAttrDefName.
    /// </summary>
    public static void ovdrvuahggqk(Exception e, string relTypeName, string attrDefName) { ExceptionHelper.ThrowModelError2505(e, relTypeName, attrDefName); }
    public static void ovdrvuahggql(Exception e, string relTypeName, string attrDefName, string attrTypeName) { ExceptionHelper.ThrowModelError2507(e, relTypeName, attrDefName, attrTypeName); }
    /// <summary>
    /// direction is a Direction here, while ThrowSingleRelationshipNotFound takes a RelDirection;
    /// the two are separate types.
    /// </summary>
    public static void ThrowObjTypeAlreadyAssigned(Exception e, string relTypeName, string objTypeName, Direction direction) { ExceptionHelper.ThrowModelError2508(e, relTypeName, objTypeName, direction); }
    /// <summary>
    /// From and To variants reach separate ExceptionHelper members, so pick the one that matches
    /// the side being checked.
    /// </summary>
    public static void ThrowInvalidFromObjType(Exception e, string relTypeName, string objectId, string objTypeName) { ExceptionHelper.ThrowModelError2510From(e, relTypeName, objectId, objTypeName); }
    public static void ThrowInvalidToObjType(Exception e, string relTypeName, string objectId, string objTypeName) { ExceptionHelper.ThrowModelError2510To(e, relTypeName, objectId, objTypeName); }
    public static void ThrowFromCardinalityViolated(Exception e, string relTypeName, string objectId, string objTypeName) { ExceptionHelper.ThrowModelError2511From(e, relTypeName, objectId, objTypeName); }
    public static void ThrowToCardinalityViolated(Exception e, string relTypeName, string objectId, string objTypeName) { ExceptionHelper.ThrowModelError2511To(e, relTypeName, objectId, objTypeName); }
    public static void ThrowRelTypeNotOrdered(Exception e, string relTypeName, Direction direction) { ExceptionHelper.ThrowModelError2512(e, relTypeName, direction); }
    public static void ThrowIndexOutOfRange(Exception e, string name, int indexLower, int indexUpper) { ExceptionHelper.ThrowModelError2513(e, name, indexLower, indexUpper); }
    public static void ThrowAttrDefCountMismatch(Exception e, string name, int orderedCount, int actualCount) { ExceptionHelper.ThrowModelError2514(e, name, orderedCount, actualCount); }
    public static void ThrowAttrDefNotOwned(Exception e, string name, string declTypeName, string attrDefName) { ExceptionHelper.ThrowModelError2515(e, name, declTypeName, attrDefName); }

    // folders
    public static void ThrowUnknownFolderId(Exception e, string id) { ExceptionHelper.ThrowModelError2700(e, id); }
    public static void ThrowUnknownFolderKey(Exception e, string key) { ExceptionHelper.ThrowModelError2701(e, key); }
    public static void ThrowDuplicateFolderKey(Exception e, string key) { ExceptionHelper.ThrowModelError2702(e, key); }
    public static void ThrowFolderHasChildren(Exception e, string id) { ExceptionHelper.ThrowModelError2704(e, id); }
    public static void ThrowFolderMoveIntoSelf(Exception e, string childId, string parentId) { ExceptionHelper.ThrowModelError2705(e, childId, parentId); }
    public static void ThrowFolderIndexOutOfRange(Exception e, string id, int indexLower, int indexUpper) { ExceptionHelper.ThrowModelError2706(e, id, indexLower, indexUpper); }
    public static void ThrowNotAChildFolder(Exception e, string id, string childId) { ExceptionHelper.ThrowModelError2707(e, id, childId); }
    public static void ThrowChildFolderCountMismatch(Exception e, string id, int orderedCount, int actualCount) { ExceptionHelper.ThrowModelError2708(e, id, orderedCount, actualCount); }
    public static void ThrowChildFolderMissing(Exception e, string id, string childId) { ExceptionHelper.ThrowModelError2709(e, id, childId); }
    public static void ThrowFolderKeyNotFound(Exception e, string id, string key) { ExceptionHelper.ThrowModelError2710(e, id, key); }

    // objects
    public static void ThrowUnknownObjectId(Exception e, string id) { ExceptionHelper.ThrowModelError2800(e, id); }
    public static void ThrowUnknownObjectKey(Exception e, string key) { ExceptionHelper.ThrowModelError2801(e, key); }
    /// <summary>
    /// Raises 2802, the same code as ExceptionFactory.ThrowKeyAlreadyExists.
    /// </summary>
    public static void ThrowDuplicateKey(Exception e, string key) { ExceptionHelper.ThrowModelError2802(e, key); }
    public static void ThrowAttrValueTypeMismatch(Exception e, string objectId, string objTypeName, string attrDefName, AttrValueType attrValueType, Type clrType) { ExceptionHelper.ThrowModelError2805(e, objectId, objTypeName, attrDefName, attrValueType, clrType); }
    public static void ThrowInvalidDoubleValue(Exception e, string objectId, string objTypeName, string attrDefName) { ExceptionHelper.ThrowModelError2806(e, objectId, objTypeName, attrDefName); }
    public static void ThrowStorageTypeNotSupported(Exception e, string objectId, string objTypeName, string attrDefName) { ExceptionHelper.ThrowModelError2808(e, objectId, objTypeName, attrDefName); }
    public static void ThrowTableColumnMismatch(Exception e, string objectId) { ExceptionHelper.ThrowModelError2810(e, objectId); }
    public static void ThrowSingleRelationshipNotFound(Exception e, string objectId, string relTypeName, RelDirection direction) { ExceptionHelper.ThrowModelError2811(e, objectId, relTypeName, direction); }
    public static void ThrowRelationshipCountMismatch(Exception e, string objectId, int orderedRels, int actualRels) { ExceptionHelper.ThrowModelError2813(e, objectId, orderedRels, actualRels); }
    public static void ThrowRelationshipNotConnected(Exception e, string objectId, string relId, Direction direction) { ExceptionHelper.ThrowModelError2814(e, objectId, relId, direction); }
    public static void ThrowRelTypeMismatch(Exception e, string objectId, string relId, string relTypeName) { ExceptionHelper.ThrowModelError2815(e, objectId, relId, relTypeName); }
    /// <summary>
    /// Unlike ThrowUnknownObjectKey, which raises 2801 with the key only, this raises 2816 and
    /// needs the object id as well.
    /// </summary>
    public static void ThrowKeyNotFound(Exception e, string id, string key) { ExceptionHelper.ThrowModelError2816(e, id, key); }
    /// <summary>
    /// Attribute-def mismatches on objects use the RuntimeError family (2817), as does the
    /// relationship case below (2903), not the ModelError family of their neighbours.
    /// </summary>
    public static void ThrowAttrDefNotOfObjType(Exception e, string objectId, string objTypeName, string declTypeName, string attrDefName) { ExceptionHelper.ThrowRuntimeError2817(e, objectId, objTypeName, declTypeName, attrDefName); }
    public static void ThrowCastFailed(Exception e, string objectId, string objTypeName, string interfaceTypeName) { ExceptionHelper.ThrowRuntimeError3000(e, objectId, objTypeName, interfaceTypeName); }
    /// <summary>
    /// Both cast helpers raise 3000 with the same arguments.
    /// </summary>
    public static void ThrowInvalidObjectCast(Exception e, string objectId, string objTypeName, string interfaceTypeName) { ExceptionHelper.ThrowRuntimeError3000(e, objectId, objTypeName, interfaceTypeName); }
    public static void ThrowInvalidImplementationType(Exception e, string objectId, string objTypeName, string interfaceTypeName, string implementationClassName) { ExceptionHelper.ThrowRuntimeError3020(e, objectId, objTypeName, interfaceTypeName, implementationClassName); }

    // relationships
    public static void ThrowUnknownRelationship(Exception e, string id) { ExceptionHelper.ThrowModelError2900(e, id); }
    /// <summary>
    /// Set and TryGet failures share code 2901 and the same arguments, so the code does not show
    /// which of the two failed.
    /// </summary>
    public static void ThrowGenericSetAttrValueFailedException(Exception e, string relationshipId, string relTypeName, string attrDefName, AttrValueType attrValueType, Type clrType) { ExceptionHelper.ThrowModelError2901(e, relationshipId, relTypeName, attrDefName, attrValueType, clrType); }
    public static void ThrowGenericTryGetAttrValueFailedException(Exception e, string relationshipId, string relTypeName, string attrDefName, AttrValueType attrValueType, Type clrType) { ExceptionHelper.ThrowModelError2901(e, relationshipId, relTypeName, attrDefName, attrValueType, clrType); }
    public static void ThrowGenericSetAttrValueFailedDoubleValueNotAllowedException(Exception e, string relationshipId, string relTypeName, string attrDefName) { ExceptionHelper.ThrowModelError2902(e, relationshipId, relTypeName, attrDefName); }
    public static void ThrowGenericSetAttrValuesFailedAttrDefNotFoundException(Exception e, string relationshipId, string relTypeName, string declTypeName, string attrDefName) { ExceptionHelper.ThrowRuntimeError2903(e, relationshipId, relTypeName, declTypeName, attrDefName); }

    // files and number ranges
    public static void ThrowContentVersionFileMissing(Exception e, string uuid) { ExceptionHelper.ThrowModelError3103(e, uuid); }
    public static void ThrowGetContentVersion(Exception e, string objectId, long version) { ExceptionHelper.ThrowModelError3120(e, objectId, version); }
    public static void ThrowUnknownNumberRangeId(Exception e, string id) { ExceptionHelper.ThrowModelError3200(e, id); }
    public static void ThrowUnknownNumberRangeName(Exception e, string name) { ExceptionHelper.ThrowModelError3201(e, name); }
    /// <summary>
    /// Both names raise 3202.
    /// </summary>
    public static void ThrowNumberRangeExists(Exception e, string name) { ExceptionHelper.ThrowModelError3202(e, name); }
    public static void ThrowDuplicateNumberRangeName(Exception e, string name) { ExceptionHelper.ThrowModelError3202(e, name); }
    public static void ThrowInvalidNumberRange(Exception e, string name) { ExceptionHelper.ThrowModelError3220(e, name); }
    public static void ThrowNumberRangeExhausted(Exception e, string name) { ExceptionHelper.ThrowModelError3221(e, name); }
    public static void ThrowInvalidBlockSize(Exception e, int blockSize) { ExceptionHelper.ThrowModelError3222(e, blockSize); }
}
