/*
 * Builds, formats and throws the library's coded exceptions. Each Throw or Create method pairs a
 * numeric error code with a localized message from CoreTexts and a string array holding the raw
 * values that went into that message. It then throws, or returns, one of the IceNet exception
 * types: runtime, model, database, license, authentication, authorization, configuration, security
 * or XML. The Check methods validate arguments and route failures to parameter errors 1300 and
 * 1301 or license error 1141. GetMessageChain and GetFullDescription turn an exception back into
 * text by walking its InnerException chain recursively, adding the ICE code prefix for
 * IceNetException. All members are static, and no state is shared between calls.
 */
using RaltaDor.IceNet.Core;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Runtime;
using RaltaDor.IceNet.Core.Xml;
using System;
using System.Globalization;
using System.Text;

/// <summary>
/// Holds only static methods and no fields, so each call builds its exception from its own
/// arguments. As used here, codes fall into rough ranges: the 1000s for runtime, license,
/// configuration, parameter, XML and security errors; the 2000s and 3000s for model and E_BO_
/// errors; and the 4000s for database, authentication, authorization and qualification errors.
/// </summary>
public class ExceptionHelper
{
	/// <summary>
	/// The body is empty, so passing an exception has no effect: it is not logged, wrapped or
	/// rethrown. Removing a call to it changes nothing at run time.
	/// </summary>
	public static void IgnoreException(Exception ex)
	{
	}

	/// <summary>
	/// Joins the Message of the exception and of each nested InnerException, outermost first,
	/// separated by " &gt;&gt;&gt; ". A null argument fails with NullReferenceException at the
	/// first property read, and each nesting level adds one recursive call.
	/// </summary>
	public static string GetMessageChain(Exception ex)
	{
		// Worked example: for A wrapping B wrapping C, the call on C returns "C", the call on B
		// returns "B >>> C", and the outer call returns "A >>> B >>> C". The empty string on the
		// innermost level keeps a trailing separator out of the result.
		string innerExceptionString = ex.InnerException != null ? " >>> " + ExceptionHelper.GetMessageChain(ex.InnerException) : "";
		return ex.Message + innerExceptionString;
	}

	/// <summary>
	/// Produces a multi-line report of the exception and all its inner exceptions.
	/// AppendDescription writes everything into one shared StringBuilder, so the nested blocks land
	/// in order without intermediate strings.
	/// </summary>
	public static string GetFullDescription(Exception ex)
	{
		StringBuilder exString = new StringBuilder();
		ExceptionHelper.AppendDescription(exString, ex);
		return exString.ToString();
	}

	/// <summary>
	/// Writes one block per exception, then recurses into InnerException with the same buffer, so
	/// the outermost exception comes first. Recursion ends at the first exception whose
	/// InnerException is null. There is no depth limit, so the length of the chain sets the stack
	/// depth.
	/// </summary>
	private static void AppendDescription(StringBuilder buf, Exception ex)
	{
		// The header line is the full type name, a colon, the optional ICE code prefix and then
		// the message. For an IceNetException whose ErrorCode prints as 4003 and whose message is
		// Deadlock, the line ends in ": ICE-4003: Deadlock". A plain InvalidOperationException
		// with message Boom gives "System.InvalidOperationException: Boom".
		buf.AppendLine(ex.GetType().FullName + ": " + ExceptionHelper.GetErrorCodePrefix(ex) + ex.Message);
		buf.AppendLine();
		// StackTrace is null for an exception that was created but never thrown.
		// StringBuilder.AppendLine with null writes only the line break, so such a block shows an
		// empty line where the trace would be.
		buf.AppendLine(ex.StackTrace);
		if (ex.InnerException != null)
		{
			// The separator is written only when an inner exception follows, so the report never
			// ends with a dangling divider line.
			buf.AppendLine("------------------------------------------");
			ExceptionHelper.AppendDescription(buf, ex.InnerException);
		}
	}

	/// <summary>
	/// The is-test also matches any class derived from IceNetException, so subclasses get the
	/// prefix too. Every other exception gets an empty string, which leaves the header as type
	/// name, colon and message.
	/// </summary>
	private static string GetErrorCodePrefix(Exception pEx)
	{
		if (pEx is IceNetException)
		{
			IceNetException iceNetException = (IceNetException)pEx;
			// ErrorCode is converted with its own ToString. If it prints as 1300, the prefix is
			// "ICE-1300: ", with a trailing space that separates it from the message.
			return "ICE-" + iceNetException.ErrorCode.ToString() + ": ";
		}
		return "";
	}

	/// <summary>
	/// Validates a string argument. Null always fails with code 1300, and the empty string fails
	/// with code 1301 only when checkNotEmpty is true. Whitespace-only strings such as a single
	/// space pass both tests, because the comparison is against "" exactly.
	/// </summary>
	public static void CheckStringParameter(string paramName, string paramValue, bool checkNotEmpty)
	{
		// The null test comes first. ThrowParameterNull always throws, so for null the empty test
		// below is never reached, and the two codes never both apply.
		if (paramValue == null)
		{
			ExceptionHelper.ThrowParameterNull(null, paramName);
		}
		// With checkNotEmpty false, "" passes and only null is rejected.
		if (checkNotEmpty && paramValue == "")
		{
			ExceptionHelper.ThrowParameterEmpty(null, paramName);
		}
	}

	/// <summary>
	/// Rejects only null. Any non-null object passes, including an empty string or an empty array.
	/// The thrown exception carries no inner exception and names the parameter by paramName.
	/// </summary>
	public static void CheckParameterNotNull(string paramName, object pParam)
	{
		if (pParam == null)
		{
			ExceptionHelper.ThrowParameterNull(null, paramName);
		}
	}

	/// <summary>
	/// Checks that the array itself is not null, then hands each element with its index to
	/// dCheckItem in ascending order. An empty array passes without calling the callback. The
	/// callback does the element checks; if it throws, the loop stops at that element and later
	/// elements are not examined.
	/// </summary>
	public static void CheckArrayParameter<c>(string paramName, c[] aParam, Action<c, int> dCheckItem)
	{
		// Must run before the loop: it throws for a null array, so aParam.Length below is never
		// read on null.
		ExceptionHelper.CheckParameterNotNull(paramName, aParam);
		for (int i = 0; i < aParam.Length; i++)
		{
			// Passing the index lets the callback report which element failed. A null dCheckItem
			// fails only here, so with an empty array it goes unnoticed.
			dCheckItem(aParam[i], i);
		}
	}

	/// <summary>
	/// Same as the other overload, but it can also reject an empty array with code 1301 when
	/// checkNotEmpty is true. With checkNotEmpty false it behaves exactly like the overload without
	/// the flag.
	/// </summary>
	public static void CheckArrayParameter<c>(string paramName, c[] aParam, bool checkNotEmpty, Action<c, int> dCheckItem)
	{
		ExceptionHelper.CheckParameterNotNull(paramName, aParam);
		// Order matters: null is checked first (code 1300), then emptiness (1301), then the
		// elements. For a null array the caller sees 1300 and never an element error.
		if (checkNotEmpty && aParam.Length == 0)
		{
			ExceptionHelper.ThrowParameterEmpty(null, paramName);
		}
		for (int i = 0; i < aParam.Length; i++)
		{
			dCheckItem(aParam[i], i);
		}
	}

	/// <summary>
	/// Asks the repository's LicenseInfo whether featureName is licensed and throws
	/// LicenseException 1141 through ThrowFeatureNotLicensed when it is not. A null repository or a
	/// null LicenseInfo fails with NullReferenceException before any license test.
	/// </summary>
	public static void CheckFeatureLicensed(IDatabaseRepository pRepository, string featureName)
	{
		if (!pRepository.LicenseInfo.IsFeatureLicensed(featureName))
		{
			ExceptionHelper.ThrowFeatureNotLicensed(null, featureName);
		}
	}

	/// <summary>
	/// Wraps an arbitrary exception as runtime error 1000. The inner message is used twice:
	/// CoreTexts.E_UnexpectedException formats it into the localized text, and it is also stored
	/// raw as the only argument, so the array keeps the original text whatever the wording.
	/// innerException must not be null, because its Message is read before construction.
	/// </summary>
	public static IceNetRuntimeException CreateRuntimeError1000(Exception innerException)
	{
		return new IceNetRuntimeException(CoreTexts.E_UnexpectedException(innerException.Message), innerException, 1000, new string[]
		{
			innerException.Message
		});
	}

	/// <summary>
	/// Always throws, so the IceNetRuntimeException return value is never actually returned. The
	/// return type lets a caller write throw ExceptionHelper.ThrowRuntimeError1000(ex);, which
	/// makes the compiler treat that path as ending. The void Throw methods cannot offer that.
	/// </summary>
	public static IceNetRuntimeException ThrowRuntimeError1000(Exception innerException)
	{
		throw ExceptionHelper.CreateRuntimeError1000(innerException);
	}

	/// <summary>
	/// Builds internal error 1001 without throwing it. The message is formatted into
	/// CoreTexts.E_InternalError and also stands alone as the only argument. innerException is
	/// passed through without being read here.
	/// </summary>
	public static IceNetRuntimeException CreateRuntimeError1001(Exception innerException, string message)
	{
		return new IceNetRuntimeException(CoreTexts.E_InternalError(message), innerException, 1001, new string[]
		{
			message
		});
	}

	/// <summary>
	/// A thin throw wrapper, so callers that only need to fail get the same text and argument
	/// layout as CreateRuntimeError1001.
	/// </summary>
	public static void ThrowRuntimeError1001(Exception innerException, string message)
	{
		throw ExceptionHelper.CreateRuntimeError1001(innerException, message);
	}

	/// <summary>A broken internal assumption: internal error 1001 (the SQL Server driver's spelling).</summary>
	public static void AssertFailed(Exception innerException, string message)
	{
		// Delegates to ThrowRuntimeError1001, so a failed assertion surfaces with code 1001 and
		// the same argument layout as any other internal error.
		ExceptionHelper.ThrowRuntimeError1001(innerException, message);
	}

	/// <summary>
	/// Builds error 1020 without throwing it. The method name goes into the localized text and is
	/// the only argument.
	/// </summary>
	public static IceNetRuntimeException CreateRuntimeError1020(Exception innerException, string methodName)
	{
		return new IceNetRuntimeException(CoreTexts.E_RuntimeModeMethodNotAvailable(methodName), innerException, 1020, new string[]
		{
			methodName
		});
	}

	public static void ThrowRuntimeError1020(Exception innerException, string methodName)
	{
		throw ExceptionHelper.CreateRuntimeError1020(null, methodName);
	}

	/// <summary>
	/// Error 2000 has no placeholders, so it passes an empty argument array rather than null. Code
	/// that reads the arguments sees a length of zero.
	/// </summary>
	public static void ThrowModelError2000(Exception innerException)
	{
		throw new ModelException(CoreTexts.E_RepositoryMismatch, innerException, 2000, new string[0]);
	}

	/// <summary>
	/// Builds security error 1520 with the message formatted into CoreTexts.E_CryptographicError.
	/// Unlike most helpers it stores no arguments, so the raw message is available only through the
	/// formatted text.
	/// </summary>
	public static SecurityException CreateSecurityError1520(Exception innerException, string message)
	{
		return new SecurityException(CoreTexts.E_CryptographicError(message), innerException, 1520, new string[0]);
	}

	public static void ThrowSecurityError1520(Exception innerException, string message)
	{
		throw ExceptionHelper.CreateSecurityError1520(null, message);
	}

	/// <summary>
	/// Reports a schema version mismatch as 4020. The two versions appear in the same order in the
	/// message call and in the argument array: the database version first and the software's
	/// version second, so argument index 0 holds the database side.
	/// </summary>
	public static void ThrowDatabaseError4020(Exception innerException, string databaseSchemaVersion, string softwareDbSchemaVersion)
	{
		throw new DatabaseException(CoreTexts.E_DatabaseSchemaVersionMismatch(databaseSchemaVersion, softwareDbSchemaVersion), innerException, 4020, new string[]
		{
			databaseSchemaVersion,
			softwareDbSchemaVersion
		});
	}

	/// <summary>
	/// 4001 and 4003 follow one pattern: the given text is formatted into the localized message and
	/// also kept raw as the single argument.
	/// </summary>
	public static void ThrowDatabaseError4001(Exception innerException, string message)
	{
		throw new DatabaseException(CoreTexts.E_DatabaseTimeout(message), innerException, 4001, new string[]
		{
			message
		});
	}

	public static void ThrowDatabaseError4003(Exception innerException, string message)
	{
		throw new DatabaseException(CoreTexts.E_DatabaseDeadlock(message), innerException, 4003, new string[]
		{
			message
		});
	}

	/// <summary>
	/// 4004 to 4010 report general refusals of a database call (no authorization, no return value,
	/// conflict, unique or referential-integrity violation, duplicate object, cardinality
	/// violation). Like 4003, the one argument is the value the database error carries.
	/// </summary>
	public static void ThrowDatabaseError4004(Exception innerException, string message)
	{
		throw new DatabaseException(CoreTexts.E_DatabaseNoAuthorization(message), innerException, 4004, new string[]
		{
			message
		});
	}


	/// <summary>
	/// 4005 to 4010 repeat the 4004 layout, and only the CoreTexts member and the code differ. A
	/// new code in this series keeps consumers uniform by using the same one-element argument
	/// array.
	/// </summary>
	public static void ThrowDatabaseError4005(Exception innerException, string message)
	{
		throw new DatabaseException(CoreTexts.E_DatabaseNoReturnValue(message), innerException, 4005, new string[]
		{
			message
		});
	}


	public static void ThrowDatabaseError4006(Exception innerException, string message)
	{
		throw new DatabaseException(CoreTexts.E_DatabaseConflict(message), innerException, 4006, new string[]
		{
			message
		});
	}


	public static void ThrowDatabaseError4007(Exception innerException, string message)
	{
		throw new DatabaseException(CoreTexts.E_DatabaseUniqueViolation(message), innerException, 4007, new string[]
		{
			message
		});
	}


	public static void ThrowDatabaseError4008(Exception innerException, string message)
	{
		throw new DatabaseException(CoreTexts.E_DatabaseReferentialIntegrity(message), innerException, 4008, new string[]
		{
			message
		});
	}


	public static void ThrowDatabaseError4009(Exception innerException, string message)
	{
		throw new DatabaseException(CoreTexts.E_DatabaseDuplicateObject(message), innerException, 4009, new string[]
		{
			message
		});
	}


	public static void ThrowDatabaseError4010(Exception innerException, string message)
	{
		throw new DatabaseException(CoreTexts.E_DatabaseCardinalityViolation(message), innerException, 4010, new string[]
		{
			message
		});
	}

	/// <summary>
	/// Error 4002 carries two arguments, serviceName then message, in the order
	/// CoreTexts.E_DatabaseImplementationNotLoadable receives them.
	/// </summary>
	public static void ThrowDatabaseError4002(Exception innerException, string serviceName, string message)
	{
		throw new DatabaseException(CoreTexts.E_DatabaseImplementationNotLoadable(serviceName, message), innerException, 4002, new string[]
		{
			serviceName,
			message
		});
	}

	/// <summary>
	/// 4040 and the transaction codes 4100 to 4105, 4120 and 4140 below have no placeholders and
	/// pass an empty array. They differ only in their CoreTexts text and code number.
	/// </summary>
	public static void ThrowDatabaseError4040(Exception innerException)
	{
		throw new DatabaseException(CoreTexts.E_DatabaseAccessUserNameEmpty, innerException, 4040, new string[0]);
	}

	public static void ThrowDatabaseError4100(Exception innerException)
	{
		throw new DatabaseException(CoreTexts.E_TransactionBeginWhilePending, innerException, 4100, new string[0]);
	}

	public static void ThrowDatabaseError4101(Exception innerException)
	{
		throw new DatabaseException(CoreTexts.E_TransactionDisposeWhilePending, innerException, 4101, new string[0]);
	}

	public static void ThrowDatabaseError4102(Exception innerException)
	{
		throw new DatabaseException(CoreTexts.E_TransactionDisposeWhileOutOfSync, innerException, 4102, new string[0]);
	}

	public static void ThrowDatabaseError4103(Exception innerException)
	{
		throw new DatabaseException(CoreTexts.E_TransactionCommitWithoutActiveTransaction, innerException, 4103, new string[0]);
	}

	public static void ThrowDatabaseError4104(Exception innerException)
	{
		throw new DatabaseException(CoreTexts.E_TransactionRollbackWithoutActiveTransaction, innerException, 4104, new string[0]);
	}

	public static void ThrowDatabaseError4105(Exception innerException)
	{
		throw new DatabaseException(CoreTexts.E_TransactionOperationOutsideTransactionScope, innerException, 4105, new string[0]);
	}

	/// <summary>
	/// 4106 keeps both failure texts: rollbackFailureMessage first and failureMessage second, in
	/// the message and in the arguments alike.
	/// </summary>
	public static void ThrowDatabaseError4106(Exception innerException, string rollbackFailureMessage, string failureMessage)
	{
		throw new DatabaseException(CoreTexts.E_TransactionRollbackFailed(rollbackFailureMessage, failureMessage), innerException, 4106, new string[]
		{
			rollbackFailureMessage,
			failureMessage
		});
	}

	/// <summary>
	/// 4107 has one argument, the failure text, which is both formatted into the localized message
	/// and kept raw.
	/// </summary>
	public static void ThrowDatabaseError4107(Exception innerException, string failureMessage)
	{
		throw new DatabaseException(CoreTexts.E_TransactionPostCommitActionFailed(failureMessage), innerException, 4107, new string[]
		{
			failureMessage
		});
	}

	public static void ThrowDatabaseError4120(Exception innerException)
	{
		throw new DatabaseException(CoreTexts.E_TransactionRepositoryModeChanged, innerException, 4120, new string[0]);
	}

	public static void ThrowDatabaseError4140(Exception innerException)
	{
		throw new DatabaseException(CoreTexts.E_UpdateContextUserNameEmpty, innerException, 4140, new string[0]);
	}

	/// <summary>
	/// The model errors from 2100 onward build a ModelException with the offending identifier or
	/// name as arguments. Ids, names and keys are passed through exactly as given; no trimming or
	/// validation happens here.
	/// </summary>
	public static void ThrowModelError2100(Exception innerException, string invalidName)
	{
		throw new ModelException(CoreTexts.E_InvalidSchemaName(invalidName), innerException, 2100, new string[]
		{
			invalidName
		});
	}

	/// <summary>
	/// 2200 and 2201 split lookup failures by what was searched, an id or a name. The argument is
	/// the searched value as the caller passed it.
	/// </summary>
	public static void ThrowModelError2200(Exception innerException, string id)
	{
		throw new ModelException(CoreTexts.E_PackageIdNotFound(id), innerException, 2200, new string[]
		{
			id
		});
	}

	public static void ThrowModelError2201(Exception innerException, string name)
	{
		throw new ModelException(CoreTexts.E_PackageNameNotFound(name), innerException, 2201, new string[]
		{
			name
		});
	}

	public static void ThrowModelError2202(Exception innerException, string name)
	{
		throw new ModelException(CoreTexts.E_PackageNameAlreadyExists(name), innerException, 2202, new string[]
		{
			name
		});
	}

	/// <summary>
	/// 2203 reports a built-in package name, which is the only argument.
	/// </summary>
	public static void ThrowModelError2203(Exception innerException, string name)
	{
		throw new ModelException(CoreTexts.E_PackageNameBuiltIn(name), innerException, 2203, new string[]
		{
			name
		});
	}

	/// <summary>
	/// 2204 passes the package name and then the name that depends on it, matching the order of the
	/// CoreTexts call.
	/// </summary>
	public static void ThrowModelError2204(Exception innerException, string name, string dependingName)
	{
		throw new ModelException(CoreTexts.E_PackageNameReferenced(name, dependingName), innerException, 2204, new string[]
		{
			name,
			dependingName
		});
	}

	/// <summary>
	/// 2205 to 2209 describe package dependency problems, with dependingName first and
	/// dependencyName second. 2206 is declared before 2205, but declaration order has no effect on
	/// behavior.
	/// </summary>
	public static void ThrowModelError2206(Exception innerException, string dependingName, string dependencyName)
	{
		throw new ModelException(CoreTexts.E_PackageDependencyNameAlreadyExists(dependingName, dependencyName), innerException, 2206, new string[]
		{
			dependingName,
			dependencyName
		});
	}

	public static void ThrowModelError2205(Exception innerException, string dependingName, string dependencyName)
	{
		throw new ModelException(CoreTexts.E_PackageDependencyNameNotFound(dependingName, dependencyName), innerException, 2205, new string[]
		{
			dependingName,
			dependencyName
		});
	}

	public static void ThrowModelError2207(Exception innerException, string dependingName, string dependencyName)
	{
		throw new ModelException(CoreTexts.E_PackageDependencyNameCycle(dependingName, dependencyName), innerException, 2207, new string[]
		{
			dependingName,
			dependencyName
		});
	}

	public static void ThrowModelError2208(Exception innerException, string dependingName, string dependencyName)
	{
		throw new ModelException(CoreTexts.E_PackageDependencyNameViolationNotDeclared(dependingName, dependencyName), innerException, 2208, new string[]
		{
			dependingName,
			dependencyName
		});
	}

	/// <summary>
	/// 2209 adds hint as a third argument after the two names, so its arguments have three entries
	/// where 2205 to 2208 have two.
	/// </summary>
	public static void ThrowModelError2209(Exception innerException, string dependingName, string dependencyName, string hint)
	{
		throw new ModelException(CoreTexts.E_PackageDependencyNameViolationActualDependency(dependingName, dependencyName, hint), innerException, 2209, new string[]
		{
			dependingName,
			dependencyName,
			hint
		});
	}

	/// <summary>
	/// 2300 to 2308 cover attribute types. The single-argument codes carry the id or the name. The
	/// enum-value codes carry the attribute type name first and the enum value second.
	/// </summary>
	public static void ThrowModelError2300(Exception innerException, string id)
	{
		throw new ModelException(CoreTexts.E_AttrTypeIdNotFound(id), innerException, 2300, new string[]
		{
			id
		});
	}

	public static void ThrowModelError2301(Exception innerException, string name)
	{
		throw new ModelException(CoreTexts.E_AttrTypeNameNotFound(name), innerException, 2301, new string[]
		{
			name
		});
	}

	public static void ThrowModelError2302(Exception innerException, string name)
	{
		throw new ModelException(CoreTexts.E_AttrTypeNameAlreadyExists(name), innerException, 2302, new string[]
		{
			name
		});
	}

	public static void ThrowModelError2303(Exception innerException, string name)
	{
		throw new ModelException(CoreTexts.E_AttrTypeNameBuiltIn(name), innerException, 2303, new string[]
		{
			name
		});
	}

	public static void ThrowModelError2307(Exception innerException, string attrTypeName, string enumValue)
	{
		throw new ModelException(CoreTexts.E_AttrTypeNameEnumValueAlreadyExists(attrTypeName, enumValue), innerException, 2307, new string[]
		{
			attrTypeName,
			enumValue
		});
	}

	public static void ThrowModelError2306(Exception innerException, string attrTypeName, string enumValue)
	{
		throw new ModelException(CoreTexts.E_AttrTypeNameEnumValueNotFound(attrTypeName, enumValue), innerException, 2306, new string[]
		{
			attrTypeName,
			enumValue
		});
	}

	public static void ThrowModelError2305(Exception innerException, string name)
	{
		throw new ModelException(CoreTexts.E_AttrTypeNameIsNotEnum(name), innerException, 2305, new string[]
		{
			name
		});
	}

	/// <summary>
	/// 2308 also takes the attribute type name first and the enum value second.
	/// </summary>
	public static void ThrowModelError2308(Exception innerException, string attrTypeName, string enumValue)
	{
		throw new ModelException(CoreTexts.E_AttrTypeNameOrderEnumValueMissing(attrTypeName, enumValue), innerException, 2308, new string[]
		{
			attrTypeName,
			enumValue
		});
	}

	/// <summary>
	/// 2400 to 2416 cover object types and their attribute definitions. In each method the argument
	/// order follows the CoreTexts parameter order.
	/// </summary>
	public static void ThrowModelError2400(Exception innerException, string id)
	{
		throw new ModelException(CoreTexts.E_ObjTypeIdNotFound(id), innerException, 2400, new string[]
		{
			id
		});
	}

	public static void ThrowModelError2401(Exception innerException, string name)
	{
		throw new ModelException(CoreTexts.E_ObjTypeNameNotFound(name), innerException, 2401, new string[]
		{
			name
		});
	}

	public static void ThrowModelError2402(Exception innerException, string name)
	{
		throw new ModelException(CoreTexts.E_ObjTypeNameAlreadyExists(name), innerException, 2402, new string[]
		{
			name
		});
	}

	public static void ThrowModelError2403(Exception innerException, string name)
	{
		throw new ModelException(CoreTexts.E_ObjTypeNameBuiltIn(name), innerException, 2403, new string[]
		{
			name
		});
	}

	public static void ThrowModelError2404(Exception innerException, string name)
	{
		throw new ModelException(CoreTexts.E_ObjTypeNameReferenced(name), innerException, 2404, new string[]
		{
			name
		});
	}

	public static void ThrowModelError2405(Exception innerException, string id)
	{
		throw new ModelException(CoreTexts.E_ObjTypeAttrDefIdNotFound(id), innerException, 2405, new string[]
		{
			id
		});
	}

	/// <summary>
	/// 2406 and 2407 identify an attribute definition by its object type name and then its own
	/// name.
	/// </summary>
	public static void ThrowModelError2406(Exception innerException, string objTypeName, string attrDefName)
	{
		throw new ModelException(CoreTexts.E_ObjTypeNameAttrDefNameNotFound(objTypeName, attrDefName), innerException, 2406, new string[]
		{
			objTypeName,
			attrDefName
		});
	}

	public static void ThrowModelError2407(Exception innerException, string objTypeName, string attrDefName)
	{
		throw new ModelException(CoreTexts.E_ObjTypeNameAttrDefNameAlreadyExists(objTypeName, attrDefName), innerException, 2407, new string[]
		{
			objTypeName,
			attrDefName
		});
	}

	/// <summary>
	/// 2408 appends the attribute type name as a third argument, after the object type name and the
	/// attribute definition name.
	/// </summary>
	public static void ThrowModelError2408(Exception innerException, string objTypeName, string attrDefName, string attrTypeName)
	{
		throw new ModelException(CoreTexts.E_ObjTypeNameAttrDefNameChangeValueType(objTypeName, attrDefName, attrTypeName), innerException, 2408, new string[]
		{
			objTypeName,
			attrDefName,
			attrTypeName
		});
	}

	/// <summary>
	/// 2409 to 2411 give the subtype first and the supertype second. 2412 gives only the subtype.
	/// </summary>
	public static void ThrowModelError2410(Exception innerException, string subtypeName, string supertypeName)
	{
		throw new ModelException(CoreTexts.E_ObjTypeInheritanceNameAlreadyExists(subtypeName, supertypeName), innerException, 2410, new string[]
		{
			subtypeName,
			supertypeName
		});
	}

	public static void ThrowModelError2409(Exception innerException, string subtypeName, string supertypeName)
	{
		throw new ModelException(CoreTexts.E_ObjTypeInheritanceNameNotFound(subtypeName, supertypeName), innerException, 2409, new string[]
		{
			subtypeName,
			supertypeName
		});
	}

	public static void ThrowModelError2411(Exception innerException, string subtypeName, string supertypeName)
	{
		throw new ModelException(CoreTexts.E_ObjTypeInheritanceNameCycle(subtypeName, supertypeName), innerException, 2411, new string[]
		{
			subtypeName,
			supertypeName
		});
	}

	public static void ThrowModelError2412(Exception innerException, string subtypeName)
	{
		throw new ModelException(CoreTexts.E_ObjTypeInheritanceNameRemoveBase(subtypeName), innerException, 2412, new string[]
		{
			subtypeName
		});
	}

	public static void ThrowModelError2413(Exception innerException, string name)
	{
		throw new ModelException(CoreTexts.E_ObjTypeNameAbstract(name), innerException, 2413, new string[]
		{
			name
		});
	}

	/// <summary>
	/// The indexes are ints: the message receives them as numbers, while the argument array
	/// receives invariant-culture text. For name Doc with indexLower 0 and indexUpper 4, the
	/// arguments are Doc, 0 and 4. The invariant culture writes a negative bound such as -1 with
	/// the ASCII hyphen-minus, whatever the current culture.
	/// </summary>
	public static void ThrowModelError2414(Exception innerException, string name, int indexLower, int indexUpper)
	{
		throw new ModelException(CoreTexts.E_ObjTypeNameOrderAttrDefsIndexOutOfRange(name, indexLower, indexUpper), innerException, 2414, new string[]
		{
			name,
			indexLower.ToString(CultureInfo.InvariantCulture),
			indexUpper.ToString(CultureInfo.InvariantCulture)
		});
	}

	/// <summary>
	/// orderedCount is the second argument and actualCount the third, both as invariant-culture
	/// text. For example, 3 and 5 give the arguments name, 3, 5.
	/// </summary>
	public static void ThrowModelError2415(Exception innerException, string name, int orderedCount, int actualCount)
	{
		throw new ModelException(CoreTexts.E_ObjTypeNameOrderAttrDefsWrongNumberOfAttrDefs(name, orderedCount, actualCount), innerException, 2415, new string[]
		{
			name,
			orderedCount.ToString(CultureInfo.InvariantCulture),
			actualCount.ToString(CultureInfo.InvariantCulture)
		});
	}

	/// <summary>
	/// 2416 gives the type name, then the declaring type of the offending attribute definition,
	/// then that definition's name.
	/// </summary>
	public static void ThrowModelError2416(Exception innerException, string name, string declTypeName, string attrDefName)
	{
		throw new ModelException(CoreTexts.E_ObjTypeNameOrderAttrDefsWrongAttrDef(name, declTypeName, attrDefName), innerException, 2416, new string[]
		{
			name,
			declTypeName,
			attrDefName
		});
	}

	/// <summary>
	/// 2500 to 2515 follow the same shapes as the object type codes, for relationship types.
	/// </summary>
	public static void ThrowModelError2500(Exception innerException, string id)
	{
		throw new ModelException(CoreTexts.E_RelTypeIdNotFound(id), innerException, 2500, new string[]
		{
			id
		});
	}

	public static void ThrowModelError2501(Exception innerException, string name)
	{
		throw new ModelException(CoreTexts.E_RelTypeNameNotFound(name), innerException, 2501, new string[]
		{
			name
		});
	}

	public static void ThrowModelError2502(Exception innerException, string name)
	{
		throw new ModelException(CoreTexts.E_RelTypeNameAlreadyExists(name), innerException, 2502, new string[]
		{
			name
		});
	}

	public static void ThrowModelError2503(Exception innerException, string name)
	{
		throw new ModelException(CoreTexts.E_RelTypeNameBuiltIn(name), innerException, 2503, new string[]
		{
			name
		});
	}

	public static void ThrowModelError2504(Exception innerException, string id)
	{
		throw new ModelException(CoreTexts.E_RelTypeAttrDefIdNotFound(id), innerException, 2504, new string[]
		{
			id
		});
	}

	/// <summary>
	/// 2506 is declared before 2505. Both take the relationship type name and then the attribute
	/// definition name.
	/// </summary>
	public static void ThrowModelError2506(Exception innerException, string relTypeName, string attrDefName)
	{
		throw new ModelException(CoreTexts.E_RelTypeNameAttrDefNameNotFound(relTypeName, attrDefName), innerException, 2506, new string[]
		{
			relTypeName,
			attrDefName
		});
	}

	public static void ThrowModelError2505(Exception innerException, string relTypeName, string attrDefName)
	{
		throw new ModelException(CoreTexts.E_RelTypeNameAttrDefNameAlreadyExists(relTypeName, attrDefName), innerException, 2505, new string[]
		{
			relTypeName,
			attrDefName
		});
	}

	public static void ThrowModelError2507(Exception innerException, string relTypeName, string attrDefName, string attrTypeName)
	{
		throw new ModelException(CoreTexts.E_RelTypeNameAttrDefNameChangeValueType(relTypeName, attrDefName, attrTypeName), innerException, 2507, new string[]
		{
			relTypeName,
			attrDefName,
			attrTypeName
		});
	}

	/// <summary>
	/// The direction is encoded twice. directionStr is a fixed, unlocalized From or To for the
	/// argument array; objectKindStr is the localized CoreTexts text used in the message.
	/// </summary>
	public static void ThrowModelError2509(Exception innerException, string relTypeName, string objTypeName, Direction direction)
	{
		// Only Direction.From is tested, so any other enum value is reported as To in both strings
		// rather than causing a failure.
		string directionStr = (direction == Direction.From) ? "From" : "To";
		string objectKindStr = (direction == Direction.From) ? CoreTexts.T_From : CoreTexts.T_To;
		throw new ModelException(CoreTexts.E_RelTypeNameRelatedObjTypeNameDirectionNotFound(relTypeName, objTypeName, objectKindStr), innerException, 2509, new string[]
		{
			relTypeName,
			objTypeName,
			directionStr
		});
	}

	/// <summary>
	/// 2508 uses the same direction encoding as 2509. Its arguments are the relationship type name,
	/// the object type name and the fixed direction string.
	/// </summary>
	public static void ThrowModelError2508(Exception innerException, string relTypeName, string objTypeName, Direction direction)
	{
		string directionStr = (direction == Direction.From) ? "From" : "To";
		string objectKindStr = (direction == Direction.From) ? CoreTexts.T_From : CoreTexts.T_To;
		throw new ModelException(CoreTexts.E_RelTypeNameRelatedObjTypeNameDirectionAlreadyExists(relTypeName, objTypeName, objectKindStr), innerException, 2508, new string[]
		{
			relTypeName,
			objTypeName,
			directionStr
		});
	}

	/// <summary>
	/// 2510 is split into From and To methods with separate CoreTexts entries but one code. The
	/// fourth argument, a literal From or To, is what tells the two apart in the argument array.
	/// </summary>
	public static void ThrowModelError2510From(Exception innerException, string relTypeName, string objectId, string objTypeName)
	{
		throw new ModelException(CoreTexts.E_RelTypeNameIncompatibleObjectFrom(relTypeName, objectId, objTypeName), innerException, 2510, new string[]
		{
			relTypeName,
			objectId,
			objTypeName,
			"From"
		});
	}

	public static void ThrowModelError2510To(Exception innerException, string relTypeName, string objectId, string objTypeName)
	{
		throw new ModelException(CoreTexts.E_RelTypeNameIncompatibleObjectTo(relTypeName, objectId, objTypeName), innerException, 2510, new string[]
		{
			relTypeName,
			objectId,
			objTypeName,
			"To"
		});
	}

	/// <summary>
	/// 2511 uses the same split as 2510: one code, two texts, and a literal direction as the fourth
	/// argument.
	/// </summary>
	public static void ThrowModelError2511From(Exception innerException, string relTypeName, string objectId, string objTypeName)
	{
		throw new ModelException(CoreTexts.E_RelTypeNameExceededCardinalityFrom(relTypeName, objectId, objTypeName), innerException, 2511, new string[]
		{
			relTypeName,
			objectId,
			objTypeName,
			"From"
		});
	}

	public static void ThrowModelError2511To(Exception innerException, string relTypeName, string objectId, string objTypeName)
	{
		throw new ModelException(CoreTexts.E_RelTypeNameExceededCardinalityTo(relTypeName, objectId, objTypeName), innerException, 2511, new string[]
		{
			relTypeName,
			objectId,
			objTypeName,
			"To"
		});
	}

	/// <summary>
	/// 2512 has two arguments, the relationship type name and the fixed direction string. The
	/// localized direction text goes only into the message.
	/// </summary>
	public static void ThrowModelError2512(Exception innerException, string relTypeName, Direction direction)
	{
		string directionStr = (direction == Direction.From) ? "From" : "To";
		string objectKindStr = (direction == Direction.From) ? CoreTexts.T_From : CoreTexts.T_To;
		throw new ModelException(CoreTexts.E_RelTypeNameNotOrderedInDirection(relTypeName, objectKindStr), innerException, 2512, new string[]
		{
			relTypeName,
			directionStr
		});
	}

	/// <summary>
	/// 2513 to 2515 repeat the shapes of 2414 to 2416 for relationship types. The numeric bounds
	/// and counts get the same invariant-culture formatting.
	/// </summary>
	public static void ThrowModelError2513(Exception innerException, string name, int indexLower, int indexUpper)
	{
		throw new ModelException(CoreTexts.E_RelTypeNameOrderAttrDefsIndexOutOfRange(name, indexLower, indexUpper), innerException, 2513, new string[]
		{
			name,
			indexLower.ToString(CultureInfo.InvariantCulture),
			indexUpper.ToString(CultureInfo.InvariantCulture)
		});
	}

	public static void ThrowModelError2514(Exception innerException, string name, int orderedCount, int actualCount)
	{
		throw new ModelException(CoreTexts.E_RelTypeNameOrderAttrDefsWrongNumberOfAttrDefs(name, orderedCount, actualCount), innerException, 2514, new string[]
		{
			name,
			orderedCount.ToString(CultureInfo.InvariantCulture),
			actualCount.ToString(CultureInfo.InvariantCulture)
		});
	}

	public static void ThrowModelError2515(Exception innerException, string name, string declTypeName, string attrDefName)
	{
		throw new ModelException(CoreTexts.E_RelTypeNameOrderAttrDefsWrongAttrDef(name, declTypeName, attrDefName), innerException, 2515, new string[]
		{
			name,
			declTypeName,
			attrDefName
		});
	}

	/// <summary>
	/// Codes 3300 to 3309 concern annotations. 3300 carries only a method name as its argument, and
	/// the rest carry only a type name.
	/// </summary>
	public static void ThrowModelError3300(Exception innerException, string methodName)
	{
		throw new ModelException(CoreTexts.E_AnnotationMethodNotAvailable(methodName), innerException, 3300, new string[]
		{
			methodName
		});
	}

	public static void ThrowModelError3301(Exception innerException, string name)
	{
		throw new ModelException(CoreTexts.E_ObjTypeNameAddAnnotationSupertypeWithRelType(name), innerException, 3301, new string[]
		{
			name
		});
	}

	public static void ThrowModelError3302(Exception innerException, string name)
	{
		throw new ModelException(CoreTexts.E_ObjTypeNameAddAnnotationSupertypeWithInstances(name), innerException, 3302, new string[]
		{
			name
		});
	}

	public static void ThrowModelError3303(Exception innerException, string name)
	{
		throw new ModelException(CoreTexts.E_ObjTypeNameRemoveAnnotationSupertypeWithInstances(name), innerException, 3303, new string[]
		{
			name
		});
	}

	public static void ThrowModelError3304(Exception innerException, string name)
	{
		throw new ModelException(CoreTexts.E_ObjTypeNameWithAnnotationSupertypeAddToRelType(name), innerException, 3304, new string[]
		{
			name
		});
	}

	public static void ThrowModelError3305(Exception innerException, string name)
	{
		throw new ModelException(CoreTexts.E_ObjTypeNameCreateObjectWithAnnotationSupertype(name), innerException, 3305, new string[]
		{
			name
		});
	}

	public static void ThrowModelError3306(Exception innerException, string name)
	{
		throw new ModelException(CoreTexts.E_ObjTypeNameCreateAnnotationWithoutAnnotationSupertype(name), innerException, 3306, new string[]
		{
			name
		});
	}

	public static void ThrowModelError3307(Exception innerException, string name)
	{
		throw new ModelException(CoreTexts.E_ObjTypeNameRequestAnnotationsMissingSupertype(name), innerException, 3307, new string[]
		{
			name
		});
	}

	public static void ThrowModelError3308(Exception innerException, string name)
	{
		throw new ModelException(CoreTexts.E_ObjTypeNameWithAnnotationSupertypeSetExtended(name), innerException, 3308, new string[]
		{
			name
		});
	}

	public static void ThrowModelError3309(Exception innerException, string name)
	{
		throw new ModelException(CoreTexts.E_ObjTypeNameAddAnnotationSupertypeWithExtended(name), innerException, 3309, new string[]
		{
			name
		});
	}

	/// <summary>
	/// 2700 to 2710 concern folders. Lookups split by id (2700) and by key (2701), and the ordering
	/// codes reuse the pattern of index range, count mismatch and unexpected child.
	/// </summary>
	public static void ThrowModelError2700(Exception innerException, string id)
	{
		throw new ModelException(CoreTexts.E_FolderIdNotFound(id), innerException, 2700, new string[]
		{
			id
		});
	}

	public static void ThrowModelError2703(Exception innerException, string id)
	{
		throw new ModelException(CoreTexts.E_FolderIdBuiltIn(id), innerException, 2703, new string[]
		{
			id
		});
	}

	public static void ThrowModelError2701(Exception innerException, string key)
	{
		throw new ModelException(CoreTexts.E_FolderKeyNotFound(key), innerException, 2701, new string[]
		{
			key
		});
	}

	public static void ThrowModelError2702(Exception innerException, string key)
	{
		throw new ModelException(CoreTexts.E_FolderKeyAlreadyExists(key), innerException, 2702, new string[]
		{
			key
		});
	}

	public static void ThrowModelError2704(Exception innerException, string id)
	{
		throw new ModelException(CoreTexts.E_FolderIdHasChildFolders(id), innerException, 2704, new string[]
		{
			id
		});
	}

	/// <summary>
	/// 2705 takes the child id first and the parent id second.
	/// </summary>
	public static void ThrowModelError2705(Exception innerException, string childId, string parentId)
	{
		throw new ModelException(CoreTexts.E_FolderIdHierarchyCycle(childId, parentId), innerException, 2705, new string[]
		{
			childId,
			parentId
		});
	}

	/// <summary>
	/// The bounds are formatted with the invariant culture; for example, folder F with 0 and 9
	/// gives the arguments F, 0 and 9.
	/// </summary>
	public static void ThrowModelError2706(Exception innerException, string id, int indexLower, int indexUpper)
	{
		throw new ModelException(CoreTexts.E_FolderIdOrderIndexOutOfRange(id, indexLower, indexUpper), innerException, 2706, new string[]
		{
			id,
			indexLower.ToString(CultureInfo.InvariantCulture),
			indexUpper.ToString(CultureInfo.InvariantCulture)
		});
	}

	/// <summary>
	/// orderedCount comes before actualCount in both the message and the arguments. With 4 and 6
	/// the argument array ends with 4 then 6.
	/// </summary>
	public static void ThrowModelError2708(Exception innerException, string id, int orderedCount, int actualCount)
	{
		throw new ModelException(CoreTexts.E_FolderIdOrderWrongNumberOfChildFolders(id, orderedCount, actualCount), innerException, 2708, new string[]
		{
			id,
			orderedCount.ToString(CultureInfo.InvariantCulture),
			actualCount.ToString(CultureInfo.InvariantCulture)
		});
	}

	/// <summary>
	/// 2709 and 2707 both take the folder id and then the child id. 2709 is declared first although
	/// its code is higher, which has no effect.
	/// </summary>
	public static void ThrowModelError2709(Exception innerException, string id, string childId)
	{
		throw new ModelException(CoreTexts.E_FolderIdOrderMissingChildFolder(id, childId), innerException, 2709, new string[]
		{
			id,
			childId
		});
	}

	public static void ThrowModelError2707(Exception innerException, string id, string childId)
	{
		throw new ModelException(CoreTexts.E_FolderIdOrderNotAChildFolder(id, childId), innerException, 2707, new string[]
		{
			id,
			childId
		});
	}

	/// <summary>
	/// 2710 pairs a folder id with a key, id first.
	/// </summary>
	public static void ThrowModelError2710(Exception innerException, string id, string key)
	{
		throw new ModelException(CoreTexts.E_FolderIdDoesNotContainKey(id, key), innerException, 2710, new string[]
		{
			id,
			key
		});
	}

	/// <summary>
	/// 2800 to 2816 concern objects. 2804 is declared before 2803, which changes nothing.
	/// </summary>
	public static void ThrowModelError2800(Exception innerException, string id)
	{
		throw new ModelException(CoreTexts.E_ObjectIdNotFound(id), innerException, 2800, new string[]
		{
			id
		});
	}

	public static void ThrowModelError2801(Exception innerException, string key)
	{
		throw new ModelException(CoreTexts.E_ObjectKeyNotFound(key), innerException, 2801, new string[]
		{
			key
		});
	}

	public static void ThrowModelError2802(Exception innerException, string key)
	{
		throw new ModelException(CoreTexts.E_ObjectKeyAlreadyExists(key), innerException, 2802, new string[]
		{
			key
		});
	}

	public static void ThrowModelError2804(Exception innerException, string id)
	{
		throw new ModelException(CoreTexts.E_ObjectIdAlreadyLocked(id), innerException, 2804, new string[]
		{
			id
		});
	}

	public static void ThrowModelError2803(Exception innerException, string id)
	{
		throw new ModelException(CoreTexts.E_ObjectIdNotLocked(id), innerException, 2803, new string[]
		{
			id
		});
	}

	/// <summary>
	/// The enum and Type arguments become text through ToString: attrValueType gives the enum
	/// member name, and clrType gives its full type name, such as System.String. A null clrType
	/// makes that ToString call throw NullReferenceException while the argument array is built.
	/// </summary>
	public static void ThrowModelError2805(Exception innerException, string objectId, string objTypeName, string attrDefName, AttrValueType attrValueType, Type clrType)
	{
		throw new ModelException(CoreTexts.E_ObjectIdObjTypeNameAttrDefNameIncompatibleAttrValueType(objectId, objTypeName, attrDefName, attrValueType, clrType), innerException, 2805, new string[]
		{
			objectId,
			objTypeName,
			attrDefName,
			attrValueType.ToString(),
			clrType.ToString()
		});
	}

	/// <summary>
	/// 2806, 2808 and 2809 identify an attribute on an object by object id, object type name and
	/// attribute definition name, in that order.
	/// </summary>
	public static void ThrowModelError2806(Exception innerException, string objectId, string objTypeName, string attrDefName)
	{
		throw new ModelException(CoreTexts.E_ObjectIdObjTypeNameAttrDefNameInvalidNumberAttrValue(objectId, objTypeName, attrDefName), innerException, 2806, new string[]
		{
			objectId,
			objTypeName,
			attrDefName
		});
	}

	public static void ThrowModelError2808(Exception innerException, string objectId, string objTypeName, string attrDefName)
	{
		throw new ModelException(CoreTexts.E_ObjectIdObjTypeNameAttrDefNameSingleAccessOnTableAttr(objectId, objTypeName, attrDefName), innerException, 2808, new string[]
		{
			objectId,
			objTypeName,
			attrDefName
		});
	}

	public static void ThrowModelError2809(Exception innerException, string objectId, string objTypeName, string attrDefName)
	{
		throw new ModelException(CoreTexts.E_ObjectIdObjTypeNameAttrDefNameTableAccessOnSingleAttr(objectId, objTypeName, attrDefName), innerException, 2809, new string[]
		{
			objectId,
			objTypeName,
			attrDefName
		});
	}

	/// <summary>
	/// 2810 carries only the object id.
	/// </summary>
	public static void ThrowModelError2810(Exception innerException, string objectId)
	{
		throw new ModelException(CoreTexts.E_ObjectIdTableAttrParamMatrixNotHomogenous(objectId), innerException, 2810, new string[]
		{
			objectId
		});
	}

	/// <summary>
	/// RelDirection is mapped the way Direction is elsewhere. Forward gives the fixed text Forward
	/// for the arguments and CoreTexts.T_Forward for the message. Any other value gives Reverse and
	/// CoreTexts.T_Reverse.
	/// </summary>
	public static void ThrowModelError2811(Exception innerException, string objId, string relTypeName, RelDirection relDirection)
	{
		string directionStr = (relDirection == RelDirection.Forward) ? "Forward" : "Reverse";
		string objectKindStr = (relDirection == RelDirection.Forward) ? CoreTexts.T_Forward : CoreTexts.T_Reverse;
		throw new ModelException(CoreTexts.E_ObjectIdNoRelationshipOfRelTypeNameRelDirectionFound(objId, relTypeName, objectKindStr), innerException, 2811, new string[]
		{
			objId,
			relTypeName,
			directionStr
		});
	}

	/// <summary>
	/// 2814 takes a Direction, not a RelDirection, so its last argument is From or To.
	/// </summary>
	public static void ThrowModelError2814(Exception innerException, string objId, string relId, Direction direction)
	{
		string directionStr = (direction == Direction.From) ? "From" : "To";
		string objectKindStr = (direction == Direction.From) ? CoreTexts.T_From : CoreTexts.T_To;
		throw new ModelException(CoreTexts.E_ObjectIdOrderRelationshipsRelNotAttached(objId, relId, objectKindStr), innerException, 2814, new string[]
		{
			objId,
			relId,
			directionStr
		});
	}

	/// <summary>
	/// The relationship ordering errors 2812 and 2813 format their ints with the invariant culture,
	/// like the other ordering codes.
	/// </summary>
	public static void ThrowModelError2812(Exception innerException, string objId, int indexLower, int indexUpper)
	{
		throw new ModelException(CoreTexts.E_ObjectIdOrderRelationshipsIndexOutOfRange(objId, indexLower, indexUpper), innerException, 2812, new string[]
		{
			objId,
			indexLower.ToString(CultureInfo.InvariantCulture),
			indexUpper.ToString(CultureInfo.InvariantCulture)
		});
	}

	public static void ThrowModelError2813(Exception innerException, string objId, int orderedRels, int actualRels)
	{
		throw new ModelException(CoreTexts.E_ObjectIdOrderRelationshipsWrongNumberOfRels(objId, orderedRels, actualRels), innerException, 2813, new string[]
		{
			objId,
			orderedRels.ToString(CultureInfo.InvariantCulture),
			actualRels.ToString(CultureInfo.InvariantCulture)
		});
	}

	/// <summary>
	/// 2815 gives the object id, the relationship id and the required relationship type name, in
	/// that order.
	/// </summary>
	public static void ThrowModelError2815(Exception innerException, string objId, string relId, string requiredRelTypeName)
	{
		throw new ModelException(CoreTexts.E_ObjectIdOrderRelationshipsWrongRelType(objId, relId, requiredRelTypeName), innerException, 2815, new string[]
		{
			objId,
			relId,
			requiredRelTypeName
		});
	}

	public static void ThrowModelError2816(Exception innerException, string id, string key)
	{
		throw new ModelException(CoreTexts.E_ObjectIdDoesNotContainKey(id, key), innerException, 2816, new string[]
		{
			id,
			key
		});
	}

	/// <summary>
	/// Although numbered with the object codes, 2817 builds an IceNetRuntimeException, not a
	/// ModelException. Its four arguments are the object id, the object type name, and the
	/// declaring type name and name of the attribute definition.
	/// </summary>
	public static void ThrowRuntimeError2817(Exception innerException, string objectId, string objTypeName, string invalidAttrDefDeclaringTypeName, string invalidAttrDefName)
	{
		throw new IceNetRuntimeException(CoreTexts.E_ObjectIdObjTypeNameAccessInvalidAttrDef(objectId, objTypeName, invalidAttrDefDeclaringTypeName, invalidAttrDefName), innerException, 2817, new string[]
		{
			objectId,
			objTypeName,
			invalidAttrDefDeclaringTypeName,
			invalidAttrDefName
		});
	}

	/// <summary>
	/// 2900 to 2902 repeat the object error shapes for relationships.
	/// </summary>
	public static void ThrowModelError2900(Exception innerException, string id)
	{
		throw new ModelException(CoreTexts.E_RelationshipIdNotFound(id), innerException, 2900, new string[]
		{
			id
		});
	}

	/// <summary>
	/// As in 2805, the enum and Type values become text through ToString for the argument array.
	/// </summary>
	public static void ThrowModelError2901(Exception innerException, string relationshipId, string relTypeName, string attrDefName, AttrValueType attrValueType, Type clrType)
	{
		throw new ModelException(CoreTexts.E_RelationshipIdRelTypeNameAttrDefNameIncompatibleAttrValueType(relationshipId, relTypeName, attrDefName, attrValueType, clrType), innerException, 2901, new string[]
		{
			relationshipId,
			relTypeName,
			attrDefName,
			attrValueType.ToString(),
			clrType.ToString()
		});
	}

	public static void ThrowModelError2902(Exception innerException, string relationshipId, string relTypeName, string attrDefName)
	{
		throw new ModelException(CoreTexts.E_RelationshipIdRelTypeNameAttrDefNameInvalidNumberAttrValue(relationshipId, relTypeName, attrDefName), innerException, 2902, new string[]
		{
			relationshipId,
			relTypeName,
			attrDefName
		});
	}

	/// <summary>
	/// 2903 parallels 2817 for relationships and is also an IceNetRuntimeException.
	/// </summary>
	public static void ThrowRuntimeError2903(Exception innerException, string relationshipId, string relTypeName, string invalidAttrDefDeclaringTypeName, string invalidAttrDefName)
	{
		throw new IceNetRuntimeException(CoreTexts.E_RelationshipIdRelTypeNameAccessInvalidAttrDef(relationshipId, relTypeName, invalidAttrDefDeclaringTypeName, invalidAttrDefName), innerException, 2903, new string[]
		{
			relationshipId,
			relTypeName,
			invalidAttrDefDeclaringTypeName,
			invalidAttrDefName
		});
	}

	/// <summary>
	/// 3000 to 3046 are thrown as IceNetRuntimeException and use the E_BO_ texts.
	/// </summary>
	public static void ThrowRuntimeError3000(Exception innerException, string objectId, string objTypeName, string interfaceTypeName)
	{
		throw new IceNetRuntimeException(CoreTexts.E_BO_ObjectDoesNotImplementInterface(objectId, objTypeName, interfaceTypeName), innerException, 3000, new string[]
		{
			objectId,
			objTypeName,
			interfaceTypeName
		});
	}

	public static void ThrowRuntimeError3001(Exception innerException, string objTypeName, string interfaceTypeName)
	{
		throw new IceNetRuntimeException(CoreTexts.E_BO_ObjTypeDoesNotImplementInterface(objTypeName, interfaceTypeName), innerException, 3001, new string[]
		{
			objTypeName,
			interfaceTypeName
		});
	}

	public static void ThrowRuntimeError3020(Exception innerException, string objectId, string objTypeName, string interfaceTypeName, string implementationClassName)
	{
		throw new IceNetRuntimeException(CoreTexts.E_BO_InvalidImplementationClaim(objectId, objTypeName, interfaceTypeName, implementationClassName), innerException, 3020, new string[]
		{
			objectId,
			objTypeName,
			interfaceTypeName,
			implementationClassName
		});
	}

	/// <summary>
	/// 3021 carries six arguments: the object type and the interface in question, then two pairs of
	/// factory type and object type, the first pair before the second, matching the CoreTexts call.
	/// </summary>
	public static void ThrowRuntimeError3021(Exception innerException, string objTypeName, string interfaceTypeName, string factoryType1, string objTypeName1, string factoryType2, string objTypeName2)
	{
		throw new IceNetRuntimeException(CoreTexts.E_BO_ImplementationAmbiguity(objTypeName, interfaceTypeName, factoryType1, objTypeName1, factoryType2, objTypeName2), innerException, 3021, new string[]
		{
			objTypeName,
			interfaceTypeName,
			factoryType1,
			objTypeName1,
			factoryType2,
			objTypeName2
		});
	}

	/// <summary>
	/// 3041 takes the object id first and the attribute structure id second.
	/// </summary>
	public static void ThrowRuntimeError3041(Exception innerException, string objectId, string attrStructureId)
	{
		throw new IceNetRuntimeException(CoreTexts.E_BO_ObjectIdMismatchOnAttrUpdate(objectId, attrStructureId), innerException, 3041, new string[]
		{
			objectId,
			attrStructureId
		});
	}

	public static void ThrowRuntimeError3042(Exception innerException, string objTypeName, string attrDefName)
	{
		throw new IceNetRuntimeException(CoreTexts.E_BO_ModelMismatchObjTypeNameAttrDefNameNotFound(objTypeName, attrDefName), innerException, 3042, new string[]
		{
			objTypeName,
			attrDefName
		});
	}

	/// <summary>
	/// 3043 and 3044 take five arguments, with the fixed Forward or Reverse text last. Any
	/// direction other than Forward counts as Reverse.
	/// </summary>
	public static void ThrowRuntimeError3043(Exception innerException, string objectId, string objTypeName, string targetObjTypeName, string relTypeName, RelDirection direction)
	{
		string directionStr = (direction == RelDirection.Forward) ? "Forward" : "Reverse";
		string objectKindStr = (direction == RelDirection.Forward) ? CoreTexts.T_Forward : CoreTexts.T_Reverse;
		throw new IceNetRuntimeException(CoreTexts.E_BO_RelationshipCardinalityMissingReference(objectId, objTypeName, targetObjTypeName, relTypeName, objectKindStr), innerException, 3043, new string[]
		{
			objectId,
			objTypeName,
			targetObjTypeName,
			relTypeName,
			directionStr
		});
	}

	public static void ThrowRuntimeError3044(Exception innerException, string objectId, string objTypeName, string targetObjTypeName, string relTypeName, RelDirection direction)
	{
		string directionStr = (direction == RelDirection.Forward) ? "Forward" : "Reverse";
		string objectKindStr = (direction == RelDirection.Forward) ? CoreTexts.T_Forward : CoreTexts.T_Reverse;
		throw new IceNetRuntimeException(CoreTexts.E_BO_RelationshipCardinalityMoreThanOneReference(objectId, objTypeName, targetObjTypeName, relTypeName, objectKindStr), innerException, 3044, new string[]
		{
			objectId,
			objTypeName,
			targetObjTypeName,
			relTypeName,
			directionStr
		});
	}

	/// <summary>
	/// 3045 formats the column counts with the invariant culture, expected first; for example, 4
	/// expected and 3 actual give the arguments name, 4, 3.
	/// </summary>
	public static void ThrowRuntimeError3045(Exception innerException, string objTypeName, int columnsExpected, int columnsActual)
	{
		throw new IceNetRuntimeException(CoreTexts.E_BO_ModelMismatchObjectTableAttributeStructure(objTypeName, columnsExpected, columnsActual), innerException, 3045, new string[]
		{
			objTypeName,
			columnsExpected.ToString(CultureInfo.InvariantCulture),
			columnsActual.ToString(CultureInfo.InvariantCulture)
		});
	}

	public static void ThrowRuntimeError3046(Exception innerException, string objTypeName, string attrDefName)
	{
		throw new IceNetRuntimeException(CoreTexts.E_BO_ObjectAdditionalTableAttributesMismatch(objTypeName, attrDefName), innerException, 3046, new string[]
		{
			objTypeName,
			attrDefName
		});
	}

	/// <summary>
	/// 4200 to 4203 follow the lookup-group pattern used throughout: separate codes for a missing
	/// id, a missing name, an existing name and a built-in name.
	/// </summary>
	public static void ThrowDatabaseError4200(Exception innerException, string id)
	{
		throw new DatabaseException(CoreTexts.E_ProfileIdNotFound(id), innerException, 4200, new string[]
		{
			id
		});
	}

	public static void ThrowDatabaseError4201(Exception innerException, string name)
	{
		throw new DatabaseException(CoreTexts.E_ProfileNameNotFound(name), innerException, 4201, new string[]
		{
			name
		});
	}

	public static void ThrowDatabaseError4202(Exception innerException, string name)
	{
		throw new DatabaseException(CoreTexts.E_ProfileNameAlreadyExists(name), innerException, 4202, new string[]
		{
			name
		});
	}

	public static void ThrowDatabaseError4203(Exception innerException, string name)
	{
		throw new DatabaseException(CoreTexts.E_ProfileNameBuiltIn(name), innerException, 4203, new string[]
		{
			name
		});
	}

	/// <summary>
	/// 4800 to 4803 repeat that four-code pattern with DatabaseException.
	/// </summary>
	public static void ThrowDatabaseError4800(Exception innerException, string id)
	{
		throw new DatabaseException(CoreTexts.E_QualificationIdNotFound(id), innerException, 4800, new string[]
		{
			id
		});
	}

	public static void ThrowDatabaseError4801(Exception innerException, string name)
	{
		throw new DatabaseException(CoreTexts.E_QualificationNameNotFound(name), innerException, 4801, new string[]
		{
			name
		});
	}

	public static void ThrowDatabaseError4802(Exception innerException, string name)
	{
		throw new DatabaseException(CoreTexts.E_QualificationNameAlreadyExists(name), innerException, 4802, new string[]
		{
			name
		});
	}

	public static void ThrowDatabaseError4803(Exception innerException, string name)
	{
		throw new DatabaseException(CoreTexts.E_QualificationNameBuiltIn(name), innerException, 4803, new string[]
		{
			name
		});
	}

	/// <summary>
	/// 4820 to 4825 carry three arguments: the qualification id, the id of the assigned object,
	/// folder or policy, and the party id, in that order.
	/// </summary>
	public static void ThrowDatabaseError4820(Exception innerException, string qualiId, string objectId, string partyId)
	{
		throw new DatabaseException(CoreTexts.E_QualificationObjectAssignmentNotFound(qualiId, objectId, partyId), innerException, 4820, new string[]
		{
			qualiId,
			objectId,
			partyId
		});
	}

	public static void ThrowDatabaseError4821(Exception innerException, string qualiId, string objectId, string partyId)
	{
		throw new DatabaseException(CoreTexts.E_QualificationObjectAssignmentAlreadyExists(qualiId, objectId, partyId), innerException, 4821, new string[]
		{
			qualiId,
			objectId,
			partyId
		});
	}

	public static void ThrowDatabaseError4822(Exception innerException, string qualiId, string folderId, string partyId)
	{
		throw new DatabaseException(CoreTexts.E_QualificationFolderAssignmentNotFound(qualiId, folderId, partyId), innerException, 4822, new string[]
		{
			qualiId,
			folderId,
			partyId
		});
	}

	public static void ThrowDatabaseError4823(Exception innerException, string qualiId, string folderId, string partyId)
	{
		throw new DatabaseException(CoreTexts.E_QualificationFolderAssignmentAlreadyExists(qualiId, folderId, partyId), innerException, 4823, new string[]
		{
			qualiId,
			folderId,
			partyId
		});
	}

	public static void ThrowDatabaseError4824(Exception innerException, string qualiId, string policyId, string partyId)
	{
		throw new DatabaseException(CoreTexts.E_QualificationPolicyAssignmentNotFound(qualiId, policyId, partyId), innerException, 4824, new string[]
		{
			qualiId,
			policyId,
			partyId
		});
	}

	public static void ThrowDatabaseError4825(Exception innerException, string qualiId, string policyId, string partyId)
	{
		throw new DatabaseException(CoreTexts.E_QualificationPolicyAssignmentAlreadyExists(qualiId, policyId, partyId), innerException, 4825, new string[]
		{
			qualiId,
			policyId,
			partyId
		});
	}

	/// <summary>
	/// 4840 to 4842 each throw their own exception type, so callers can tell them apart by type as
	/// well as by code. They take the qualification name, not its id, followed by the item id.
	/// </summary>
	public static void ThrowQualificationError4842(Exception innerException, string qualiName, string policyId)
	{
		throw new PolicyQualificationException(CoreTexts.E_QualificationMissingPolicyId(qualiName, policyId), innerException, 4842, new string[]
		{
			qualiName,
			policyId
		});
	}

	public static void ThrowQualificationError4840(Exception innerException, string qualiName, string folderId)
	{
		throw new FolderQualificationException(CoreTexts.E_QualificationMissingFolderId(qualiName, folderId), innerException, 4840, new string[]
		{
			qualiName,
			folderId
		});
	}

	public static void ThrowQualificationError4841(Exception innerException, string qualiName, string objectId)
	{
		throw new ObjectQualificationException(CoreTexts.E_QualificationMissingObjectId(qualiName, objectId), innerException, 4841, new string[]
		{
			qualiName,
			objectId
		});
	}

	/// <summary>
	/// 4460 to 4471 follow the same lookup pattern for two kinds of item and then add assignment
	/// codes. 4471 is declared before 4470.
	/// </summary>
	public static void ThrowDatabaseError4460(Exception innerException, string id)
	{
		throw new DatabaseException(CoreTexts.E_PolicyClassIdNotFound(id), innerException, 4460, new string[]
		{
			id
		});
	}

	public static void ThrowDatabaseError4461(Exception innerException, string name)
	{
		throw new DatabaseException(CoreTexts.E_PolicyClassNameNotFound(name), innerException, 4461, new string[]
		{
			name
		});
	}

	public static void ThrowDatabaseError4462(Exception innerException, string name)
	{
		throw new DatabaseException(CoreTexts.E_PolicyClassNameAlreadyExists(name), innerException, 4462, new string[]
		{
			name
		});
	}

	public static void ThrowDatabaseError4463(Exception innerException, string name)
	{
		throw new DatabaseException(CoreTexts.E_PolicyClassNameBuiltIn(name), innerException, 4463, new string[]
		{
			name
		});
	}

	public static void ThrowDatabaseError4464(Exception innerException, string id)
	{
		throw new DatabaseException(CoreTexts.E_PolicyClassIdReferenced(id), innerException, 4464, new string[]
		{
			id
		});
	}

	public static void ThrowDatabaseError4465(Exception innerException, string id)
	{
		throw new DatabaseException(CoreTexts.E_PolicyIdNotFound(id), innerException, 4465, new string[]
		{
			id
		});
	}

	public static void ThrowDatabaseError4466(Exception innerException, string name)
	{
		throw new DatabaseException(CoreTexts.E_PolicyNameNotFound(name), innerException, 4466, new string[]
		{
			name
		});
	}

	public static void ThrowDatabaseError4467(Exception innerException, string name)
	{
		throw new DatabaseException(CoreTexts.E_PolicyNameAlreadyExists(name), innerException, 4467, new string[]
		{
			name
		});
	}

	public static void ThrowDatabaseError4468(Exception innerException, string name)
	{
		throw new DatabaseException(CoreTexts.E_PolicyNameBuiltIn(name), innerException, 4468, new string[]
		{
			name
		});
	}

	/// <summary>
	/// The assignment codes take the policy id first and the object id second.
	/// </summary>
	public static void ThrowDatabaseError4471(Exception innerException, string policyId, string objId)
	{
		throw new DatabaseException(CoreTexts.E_PolicyObjectAssignmentAlreadyExists(policyId, objId), innerException, 4471, new string[]
		{
			policyId,
			objId
		});
	}

	public static void ThrowDatabaseError4470(Exception innerException, string policyId, string objId)
	{
		throw new DatabaseException(CoreTexts.E_PolicyObjectAssignmentNotFound(policyId, objId), innerException, 4470, new string[]
		{
			policyId,
			objId
		});
	}

	/// <summary>
	/// 4300 to 4340 are plain DatabaseException errors, with the single exception of 4302 below.
	/// </summary>
	public static void ThrowDatabaseError4300(Exception innerException, string id)
	{
		throw new DatabaseException(CoreTexts.E_PartyIdNotFound(id), innerException, 4300, new string[]
		{
			id
		});
	}

	public static void ThrowDatabaseError4301(Exception innerException, string name)
	{
		throw new DatabaseException(CoreTexts.E_PartyNameNotFound(name), innerException, 4301, new string[]
		{
			name
		});
	}

	/// <summary>
	/// 4302 is the only code in this group that throws DatabaseNameConflictException instead of
	/// DatabaseException, so a name clash can be caught by its own type.
	/// </summary>
	public static void ThrowDatabaseError4302(Exception innerException, string name)
	{
		throw new DatabaseNameConflictException(CoreTexts.E_PartyNameAlreadyExists(name), innerException, 4302, new string[]
		{
			name
		});
	}

	public static void ThrowDatabaseError4303(Exception innerException, string name)
	{
		throw new DatabaseException(CoreTexts.E_PartyNameBuiltIn(name), innerException, 4303, new string[]
		{
			name
		});
	}

	/// <summary>
	/// The membership codes 4304 to 4307 take the member name first and the team name second.
	/// </summary>
	public static void ThrowDatabaseError4304(Exception innerException, string memberName, string teamName)
	{
		throw new DatabaseException(CoreTexts.E_PartyMembershipNameNotFound(memberName, teamName), innerException, 4304, new string[]
		{
			memberName,
			teamName
		});
	}

	public static void ThrowDatabaseError4305(Exception innerException, string memberName, string teamName)
	{
		throw new DatabaseException(CoreTexts.E_PartyMembershipNameAlreadyExists(memberName, teamName), innerException, 4305, new string[]
		{
			memberName,
			teamName
		});
	}

	public static void ThrowDatabaseError4306(Exception innerException, string memberName, string teamName)
	{
		throw new DatabaseException(CoreTexts.E_PartyMembershipNameCycle(memberName, teamName), innerException, 4306, new string[]
		{
			memberName,
			teamName
		});
	}

	public static void ThrowDatabaseError4307(Exception innerException, string memberName, string teamName)
	{
		throw new DatabaseException(CoreTexts.E_PartyMembershipNameBuiltIn(memberName, teamName), innerException, 4307, new string[]
		{
			memberName,
			teamName
		});
	}

	public static void ThrowDatabaseError4320(Exception innerException, string id)
	{
		throw new DatabaseException(CoreTexts.E_UserIdNotFound(id), innerException, 4320, new string[]
		{
			id
		});
	}

	public static void ThrowDatabaseError4321(Exception innerException, string name)
	{
		throw new DatabaseException(CoreTexts.E_UserNameNotFound(name), innerException, 4321, new string[]
		{
			name
		});
	}

	public static void ThrowDatabaseError4322(Exception innerException, string id)
	{
		throw new DatabaseException(CoreTexts.E_TeamIdNotFound(id), innerException, 4322, new string[]
		{
			id
		});
	}

	public static void ThrowDatabaseError4323(Exception innerException, string name)
	{
		throw new DatabaseException(CoreTexts.E_TeamNameNotFound(name), innerException, 4323, new string[]
		{
			name
		});
	}

	public static void ThrowDatabaseError4324(Exception innerException, string id)
	{
		throw new DatabaseException(CoreTexts.E_GroupIdNotFound(id), innerException, 4324, new string[]
		{
			id
		});
	}

	public static void ThrowDatabaseError4325(Exception innerException, string name)
	{
		throw new DatabaseException(CoreTexts.E_GroupNameNotFound(name), innerException, 4325, new string[]
		{
			name
		});
	}

	public static void ThrowDatabaseError4326(Exception innerException, string id)
	{
		throw new DatabaseException(CoreTexts.E_RoleIdNotFound(id), innerException, 4326, new string[]
		{
			id
		});
	}

	public static void ThrowDatabaseError4327(Exception innerException, string name)
	{
		throw new DatabaseException(CoreTexts.E_RoleNameNotFound(name), innerException, 4327, new string[]
		{
			name
		});
	}

	public static void ThrowDatabaseError4340(Exception innerException, string name)
	{
		throw new DatabaseException(CoreTexts.E_PartyInvalidName(name), innerException, 4340, new string[]
		{
			name
		});
	}

	/// <summary>
	/// 4500 to 4506 follow the lookup pattern. 4505 has no placeholders and passes an empty array.
	/// </summary>
	public static void ThrowDatabaseError4500(Exception innerException, string id)
	{
		throw new DatabaseException(CoreTexts.E_VaultIdNotFound(id), innerException, 4500, new string[]
		{
			id
		});
	}

	public static void ThrowDatabaseError4501(Exception innerException, string name)
	{
		throw new DatabaseException(CoreTexts.E_VaultNameNotFound(name), innerException, 4501, new string[]
		{
			name
		});
	}

	public static void ThrowDatabaseError4502(Exception innerException, string name)
	{
		throw new DatabaseException(CoreTexts.E_VaultNameAlreadyExists(name), innerException, 4502, new string[]
		{
			name
		});
	}

	public static void ThrowDatabaseError4503(Exception innerException, string name)
	{
		throw new DatabaseException(CoreTexts.E_VaultNameBuiltIn(name), innerException, 4503, new string[]
		{
			name
		});
	}

	public static void ThrowDatabaseError4504(Exception innerException, string name)
	{
		throw new DatabaseException(CoreTexts.E_VaultNameReferenced(name), innerException, 4504, new string[]
		{
			name
		});
	}

	public static void ThrowDatabaseError4505(Exception innerException)
	{
		throw new DatabaseException(CoreTexts.E_VaultRequestProtocolEventNotRegistered, innerException, 4505, new string[0]);
	}

	public static void ThrowDatabaseError4506(Exception innerException, string name)
	{
		throw new DatabaseException(CoreTexts.E_VaultNameProtocolNotAvailable(name), innerException, 4506, new string[]
		{
			name
		});
	}

	/// <summary>
	/// 3100 to 3103 take a lookup by id (3100) or by uuid (3101 to 3103) as their only argument.
	/// </summary>
	public static void ThrowModelError3100(Exception innerException, string id)
	{
		throw new ModelException(CoreTexts.E_FileContentIdNotFound(id), innerException, 3100, new string[]
		{
			id
		});
	}

	public static void ThrowModelError3101(Exception innerException, string uuid)
	{
		throw new ModelException(CoreTexts.E_FileContentUuidNotFound(uuid), innerException, 3101, new string[]
		{
			uuid
		});
	}

	public static void ThrowModelError3102(Exception innerException, string uuid)
	{
		throw new ModelException(CoreTexts.E_FileContentUuidReferenced(uuid), innerException, 3102, new string[]
		{
			uuid
		});
	}

	public static void ThrowModelError3103(Exception innerException, string uuid)
	{
		throw new ModelException(CoreTexts.E_FileContentUuidTrackedPathNotFound(uuid), innerException, 3103, new string[]
		{
			uuid
		});
	}

	/// <summary>
	/// version is a long written with the invariant culture, so 12 gives the argument 12, while the
	/// message call receives the number itself.
	/// </summary>
	public static void ThrowModelError3120(Exception innerException, string objectId, long version)
	{
		throw new ModelException(CoreTexts.E_ObjectIdFileVersionNotFound(objectId, version), 3120, new string[]
		{
			objectId,
			version.ToString(CultureInfo.InvariantCulture)
		});
	}

	public static void ThrowModelError3121(Exception innerException, string objectId, long version)
	{
		throw new ModelException(CoreTexts.E_ObjectIdFileVersionSharedAppendNonDatabase(objectId, version), 3121, new string[]
		{
			objectId,
			version.ToString(CultureInfo.InvariantCulture)
		});
	}

	/// <summary>
	/// 3200 to 3222 are ModelException codes with a single argument, except 3210, which has none.
	/// </summary>
	public static void ThrowModelError3200(Exception innerException, string id)
	{
		throw new ModelException(CoreTexts.E_NumberRangeIdNotFound(id), innerException, 3200, new string[]
		{
			id
		});
	}

	public static void ThrowModelError3201(Exception innerException, string name)
	{
		throw new ModelException(CoreTexts.E_NumberRangeNameNotFound(name), innerException, 3201, new string[]
		{
			name
		});
	}

	public static void ThrowModelError3202(Exception innerException, string name)
	{
		throw new ModelException(CoreTexts.E_NumberRangeNameAlreadyExists(name), innerException, 3202, new string[]
		{
			name
		});
	}

	/// <summary>
	/// 3210 has no placeholders and passes an empty array.
	/// </summary>
	public static void ThrowModelError3210(Exception innerException)
	{
		throw new ModelException(CoreTexts.E_NumberRangeUpdateAndUsageInSameTransaction, innerException, 3210, new string[0]);
	}

	public static void ThrowModelError3220(Exception innerException, string name)
	{
		throw new ModelException(CoreTexts.E_NumberRangeNameInvalidState(name), innerException, 3220, new string[]
		{
			name
		});
	}

	public static void ThrowModelError3221(Exception innerException, string name)
	{
		throw new ModelException(CoreTexts.E_NumberRangeNameOverflow(name), innerException, 3221, new string[]
		{
			name
		});
	}

	/// <summary>
	/// 3222 stores blockSize as invariant-culture text, so 0 becomes 0 and -5 becomes -5 with an
	/// ASCII minus sign.
	/// </summary>
	public static void ThrowModelError3222(Exception innerException, int blockSize)
	{
		throw new ModelException(CoreTexts.E_NumberRangeInvalidBlockSize(blockSize), innerException, 3222, new string[]
		{
			blockSize.ToString(CultureInfo.InvariantCulture)
		});
	}

	/// <summary>
	/// Code 1300 is thrown by CheckStringParameter, CheckParameterNotNull and both
	/// CheckArrayParameter overloads, each time with no inner exception. The parameter name is the
	/// only argument.
	/// </summary>
	public static void ThrowParameterNull(Exception innerException, string paramName)
	{
		throw new IceNetRuntimeException(CoreTexts.E_Param_IsNull(paramName), innerException, 1300, new string[]
		{
			paramName
		});
	}

	/// <summary>
	/// Code 1301 is reached from CheckStringParameter and from the flagged CheckArrayParameter
	/// overload when the value is empty.
	/// </summary>
	public static void ThrowParameterEmpty(Exception innerException, string paramName)
	{
		throw new IceNetRuntimeException(CoreTexts.E_Param_IsEmpty(paramName), innerException, 1301, new string[]
		{
			paramName
		});
	}

	/// <summary>
	/// 1304 records the parameter name and the limit. lengthLimit is formatted with the invariant
	/// culture, so 255 becomes 255.
	/// </summary>
	public static void ThrowRuntimeError1304(Exception innerException, string paramName, int lengthLimit)
	{
		throw new IceNetRuntimeException(CoreTexts.E_Param_LengthExceeded(paramName, lengthLimit), innerException, 1304, new string[]
		{
			paramName,
			lengthLimit.ToString(CultureInfo.InvariantCulture)
		});
	}

	/// <summary>
	/// Unlike most helpers, 1302 takes its message ready-made: localizedMessage becomes the
	/// exception text unchanged and is also the second argument. The caller therefore supplies the
	/// localized wording.
	/// </summary>
	public static void ThrowRuntimeError1302(Exception innerException, string paramName, string localizedMessage)
	{
		throw new IceNetRuntimeException(localizedMessage, innerException, 1302, new string[]
		{
			paramName,
			localizedMessage
		});
	}

	/// <summary>
	/// Formats the offending character code as hex before building error 1303.
	/// </summary>
	public static void ThrowRuntimeError1303(Exception innerException, string paramName, int invalidChar)
	{
		// X2 pads to at least two uppercase hex digits after 0x: 9 gives 0x09, 31 gives 0x1F, 255
		// gives 0xFF, and 256 widens to 0x100. A negative int prints in its 32-bit
		// two's-complement form, so -1 gives 0xFFFFFFFF.
		string invalidCharHex = string.Format(CultureInfo.InvariantCulture, "0x{0:X2}", new object[]
		{
			invalidChar
		});
		// The same hex string feeds both the message and the argument array, so the two always
		// agree.
		throw new IceNetRuntimeException(CoreTexts.E_ParamInvalidChar(paramName, invalidCharHex), innerException, 1303, new string[]
		{
			paramName,
			invalidCharHex
		});
	}

	/// <summary>
	/// 4600 to 4604 carry a single message argument, except 4601, which has no placeholders.
	/// </summary>
	public static void ThrowDatabaseError4600(Exception innerException, string message)
	{
		throw new DatabaseException(CoreTexts.E_SqlBridgeConfigurationError(message), innerException, 4600, new string[]
		{
			message
		});
	}

	public static void ThrowDatabaseError4601(Exception innerException)
	{
		throw new DatabaseException(CoreTexts.E_SqlBridgeOperationNotSupported, innerException, 4601, new string[0]);
	}

	public static void ThrowDatabaseError4602(Exception innerException, string message)
	{
		throw new DatabaseException(CoreTexts.E_SqlBridgeInvalidObjectId(message), innerException, 4602, new string[]
		{
			message
		});
	}

	public static void ThrowDatabaseError4603(Exception innerException, string message)
	{
		throw new DatabaseException(CoreTexts.E_SqlBridgeInvalidRelationshipId(message), innerException, 4603, new string[]
		{
			message
		});
	}

	public static void ThrowDatabaseError4604(Exception innerException, string message)
	{
		throw new DatabaseException(CoreTexts.E_SqlBridgeError(message), innerException, 4604, new string[]
		{
			message
		});
	}

	/// <summary>
	/// Returns 4700 without throwing it, so the caller can raise it later. The query name comes
	/// before the message in both the text and the arguments.
	/// </summary>
	public static DatabaseException CreateDatabaseError4700(Exception innerException, string queryName, string message)
	{
		return new DatabaseException(CoreTexts.E_QueryNameSpecificationError(queryName, message), innerException, 4700, new string[]
		{
			queryName,
			message
		});
	}

	/// <summary>
	/// Throws exactly the exception CreateDatabaseError4700 builds.
	/// </summary>
	public static void ThrowDatabaseError4700(Exception innerException, string queryName, string message)
	{
		throw ExceptionHelper.CreateDatabaseError4700(innerException, queryName, message);
	}

	/// <summary>
	/// 4701 uses the same two arguments, in the same order, as 4700.
	/// </summary>
	public static void ThrowDatabaseError4701(Exception innerException, string queryName, string message)
	{
		throw new DatabaseException(CoreTexts.E_QueryNameRuntimeError(queryName, message), innerException, 4701, new string[]
		{
			queryName,
			message
		});
	}

	/// <summary>
	/// 1100 to 1114 are license errors thrown as LicenseException. The file errors carry the file
	/// path as their only argument.
	/// </summary>
	public static void ThrowLicenseError1100(Exception innerException, string filePath)
	{
		throw new LicenseException(CoreTexts.E_LicenseFileNotFound(filePath), innerException, 1100, new string[]
		{
			filePath
		});
	}

	public static void ThrowLicenseError1101(Exception innerException, string filePath)
	{
		throw new LicenseException(CoreTexts.E_LicenseFileFormatError(filePath), innerException, 1101, new string[]
		{
			filePath
		});
	}

	public static void ThrowLicenseError1102(Exception innerException, string filePath)
	{
		throw new LicenseException(CoreTexts.E_LicenseFileCannotAccess(filePath), innerException, 1102, new string[]
		{
			filePath
		});
	}

	/// <summary>
	/// 1103 stores have before need.
	/// </summary>
	public static void ThrowLicenseError1103(Exception innerException, string have, string need)
	{
		throw new LicenseException(CoreTexts.E_LicenseWrongSchema(have, need), innerException, 1103, new string[]
		{
			have,
			need
		});
	}

	public static void ThrowLicenseError1104(Exception innerException)
	{
		throw new LicenseException(CoreTexts.E_LicenseInvalidSignature, innerException, 1104, new string[0]);
	}

	public static void ThrowLicenseError1105(Exception innerException, string missingInformation)
	{
		throw new LicenseException(CoreTexts.E_LicenseMissingInformation(missingInformation), innerException, 1105, new string[]
		{
			missingInformation
		});
	}

	public static void ThrowLicenseError1106(Exception innerException)
	{
		throw new LicenseException(CoreTexts.E_LicenseServiceCannotConnect, innerException, 1106, new string[0]);
	}

	public static void ThrowLicenseError1107(Exception innerException)
	{
		throw new LicenseException(CoreTexts.E_LicenseServiceInvalidData, innerException, 1107, new string[0]);
	}

	public static void ThrowLicenseError1108(Exception innerException)
	{
		throw new LicenseException(CoreTexts.E_LicenseServerDoesNotMatch, innerException, 1108, new string[0]);
	}

	/// <summary>
	/// The message call receives the DateTime itself, while the argument array holds the string
	/// qwqhkk.pypmsx returns for it, so the array always contains text.
	/// </summary>
	public static void ThrowLicenseError1109(Exception innerException, DateTime expiration)
	{
		throw new LicenseException(CoreTexts.E_LicenseExpired(expiration), innerException, 1109, new string[]
		{
			qwqhkk.pypmsx(expiration)
		});
	}

	/// <summary>
	/// 1113 follows the same split as 1109: the DateTime goes to the message, and the qwqhkk.pypmsx
	/// string goes to the arguments.
	/// </summary>
	public static void ThrowLicenseError1113(Exception innerException, DateTime startDate)
	{
		throw new LicenseException(CoreTexts.E_LicensenNotYetStarted(startDate), innerException, 1113, new string[]
		{
			qwqhkk.pypmsx(startDate)
		});
	}

	public static void ThrowLicenseError1110(Exception innerException)
	{
		throw new LicenseException(CoreTexts.E_LicenseRestrictionDoesNotMatch, innerException, 1110, new string[0]);
	}

	/// <summary>
	/// 1111 is offered both as a Create method that returns the exception and a Throw method that
	/// throws it. Both produce the same exception with an empty argument array.
	/// </summary>
	public static LicenseException CreateLicenseError1111(Exception innerException)
	{
		return new LicenseException(CoreTexts.E_LicenseConcurrentUserNameEmpty, innerException, 1111, new string[0]);
	}

	public static void ThrowLicenseError1111(Exception innerException)
	{
		throw ExceptionHelper.CreateLicenseError1111(innerException);
	}

	public static void ThrowLicenseError1112(Exception innerException, string partyName)
	{
		throw new LicenseException(CoreTexts.E_LicenseConcurrentUserNameNotAUser(partyName), innerException, 1112, new string[]
		{
			partyName
		});
	}

	/// <summary>
	/// ThrowLicenseError1120 and 1121 delegate to Create methods declared after them. C# does not
	/// depend on declaration order, so this works the same as the reverse layout.
	/// </summary>
	public static void ThrowLicenseError1120(Exception innerException, int have, int need)
	{
		throw ExceptionHelper.CreateLicenseError1120(innerException, have, need);
	}

	/// <summary>
	/// have and need become invariant-culture text, have first; have 10 and need 12 give the
	/// arguments 10 then 12.
	/// </summary>
	public static LicenseException CreateLicenseError1120(Exception innerException, int have, int need)
	{
		return new LicenseException(CoreTexts.E_LicenseLicensedNamedUsersNotSufficient(have, need), innerException, 1120, new string[]
		{
			have.ToString(CultureInfo.InvariantCulture),
			need.ToString(CultureInfo.InvariantCulture)
		});
	}

	public static void ThrowLicenseError1121(Exception innerException, int have, int need)
	{
		throw ExceptionHelper.CreateLicenseError1121(innerException, have, need);
	}

	public static LicenseException CreateLicenseError1121(Exception innerException, int have, int need)
	{
		return new LicenseException(CoreTexts.E_LicenseLicensedConcurrentUsersNotSufficient(have, need), innerException, 1121, new string[]
		{
			have.ToString(CultureInfo.InvariantCulture),
			need.ToString(CultureInfo.InvariantCulture)
		});
	}

	/// <summary>
	/// 1140 puts the feature name before the two counts.
	/// </summary>
	public static void ThrowLicenseError1140(Exception innerException, string featureName, int have, int need)
	{
		throw new LicenseException(CoreTexts.E_LicenseFeatureLicensedUsersNotSufficient(featureName, have, need), innerException, 1140, new string[]
		{
			featureName,
			have.ToString(CultureInfo.InvariantCulture),
			need.ToString(CultureInfo.InvariantCulture)
		});
	}

	/// <summary>
	/// Uses code 1141 even though its name carries no number. CheckFeatureLicensed calls it with a
	/// null inner exception.
	/// </summary>
	public static void ThrowFeatureNotLicensed(Exception innerException, string featureName)
	{
		throw new LicenseException(CoreTexts.E_LicenseFeatureNotLicensed(featureName), innerException, 1141, new string[]
		{
			featureName
		});
	}

	public static void ThrowLicenseError1114(Exception innerException)
	{
		throw new LicenseException(CoreTexts.E_LicenseCertificateContentMismatch, innerException, 1114, new string[0]);
	}

	/// <summary>
	/// 1200 comes as a Create and Throw pair. The message is both formatted into
	/// CoreTexts.E_ConfigurationError and stored raw.
	/// </summary>
	public static ConfigurationException CreateConfigurationError1200(Exception innerException, string message)
	{
		return new ConfigurationException(CoreTexts.E_ConfigurationError(message), innerException, 1200, new string[]
		{
			message
		});
	}

	public static void ThrowConfigurationError1200(Exception innerException, string message)
	{
		throw ExceptionHelper.CreateConfigurationError1200(innerException, message);
	}

	/// <summary>
	/// 4400 has no placeholders and passes an empty array.
	/// </summary>
	public static void ThrowAuthenticationError4400(Exception innerException)
	{
		throw new AuthenticationException(CoreTexts.E_AuthenticationUserNotAuthenticated, innerException, 4400, new string[0]);
	}

	/// <summary>
	/// qwqhkk.pypmsx is called twice on the same expirationUtc, once for the message and once for
	/// the arguments. Unlike 1109, the message here receives the converted string rather than the
	/// DateTime.
	/// </summary>
	public static void ThrowAuthenticationError4401(Exception innerException, string userName, DateTime expirationUtc)
	{
		throw new AuthenticationException(CoreTexts.E_AuthenticationUserAuthenticationExpiredOn(userName, qwqhkk.pypmsx(expirationUtc)), innerException, 4401, new string[]
		{
			userName,
			qwqhkk.pypmsx(expirationUtc)
		});
	}

	/// <summary>
	/// 4410 and 4411 carry the name as their only argument.
	/// </summary>
	public static void ThrowAuthenticationError4410(Exception innerException, string name)
	{
		throw new AuthenticationException(CoreTexts.E_AuthenticationUserNameNotFoundOrWrongPassword(name), innerException, 4410, new string[]
		{
			name
		});
	}

	public static void ThrowAuthenticationError4411(Exception innerException, string name)
	{
		throw new AuthenticationException(CoreTexts.E_AuthenticationUserIsInactive(name), innerException, 4411, new string[]
		{
			name
		});
	}

	/// <summary>
	/// 4421 to 4426 each throw a type of their own, storing the item id or name and then have and
	/// need as invariant-culture text. For example, have 1 and need 3 give the arguments item, 1,
	/// 3.
	/// </summary>
	public static void ThrowAuthorizationError4421(Exception innerException, string folderId, int have, int need)
	{
		throw new FolderAuthorizationException(CoreTexts.E_AuthorizationMissingFolderId(folderId, have, need), innerException, 4421, new string[]
		{
			folderId,
			have.ToString(CultureInfo.InvariantCulture),
			need.ToString(CultureInfo.InvariantCulture)
		});
	}

	public static void ThrowAuthorizationError4422(Exception innerException, string objectId, int have, int need)
	{
		throw new ObjectAuthorizationException(CoreTexts.E_AuthorizationMissingObjectId(objectId, have, need), innerException, 4422, new string[]
		{
			objectId,
			have.ToString(CultureInfo.InvariantCulture),
			need.ToString(CultureInfo.InvariantCulture)
		});
	}

	public static void ThrowAuthorizationError4423(Exception innerException, string packageName, int have, int need)
	{
		throw new PackageAuthorizationException(CoreTexts.E_AuthorizationMissingPackageName(packageName, have, need), innerException, 4423, new string[]
		{
			packageName,
			have.ToString(CultureInfo.InvariantCulture),
			need.ToString(CultureInfo.InvariantCulture)
		});
	}

	public static void ThrowAuthorizationError4424(Exception innerException, string profileName, int have, int need)
	{
		throw new ProfileAuthorizationException(CoreTexts.E_AuthorizationMissingProfileName(profileName, have, need), innerException, 4424, new string[]
		{
			profileName,
			have.ToString(CultureInfo.InvariantCulture),
			need.ToString(CultureInfo.InvariantCulture)
		});
	}

	public static void ThrowAuthorizationError4425(Exception innerException, string partyName, int have, int need)
	{
		throw new PartyAuthorizationException(CoreTexts.E_AuthorizationMissingPartyName(partyName, have, need), innerException, 4425, new string[]
		{
			partyName,
			have.ToString(CultureInfo.InvariantCulture),
			need.ToString(CultureInfo.InvariantCulture)
		});
	}

	public static void ThrowAuthorizationError4426(Exception innerException, string policyName, int have, int need)
	{
		throw new PolicyAuthorizationException(CoreTexts.E_AuthorizationMissingPolicyName(policyName, have, need), innerException, 4426, new string[]
		{
			policyName,
			have.ToString(CultureInfo.InvariantCulture),
			need.ToString(CultureInfo.InvariantCulture)
		});
	}

	/// <summary>
	/// 4440 reuses PartyAuthorizationException from 4425 but carries names only: the profile name
	/// first and the party name second.
	/// </summary>
	public static void ThrowAuthorizationError4440(Exception innerException, string profileName, string partyName)
	{
		throw new PartyAuthorizationException(CoreTexts.E_AuthorizationBuiltInProfileName(profileName, partyName), innerException, 4440, new string[]
		{
			profileName,
			partyName
		});
	}

	/// <summary>
	/// 1400 uses the message exactly as given, with no CoreTexts formatting, and an empty argument
	/// array. The text is therefore available only through the exception message.
	/// </summary>
	public static IceNetXmlException CreateXmlError1400(Exception innerException, string message)
	{
		return new IceNetXmlException(message, innerException, 1400, new string[0]);
	}

	/// <summary>
	/// Throws the exception CreateXmlError1400 returns, unchanged.
	/// </summary>
	public static void ThrowXmlError1400(Exception innerException, string message)
	{
		throw ExceptionHelper.CreateXmlError1400(innerException, message);
	}
}
