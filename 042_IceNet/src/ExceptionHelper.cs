using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Runtime;
using RaltaDor.IceNet.Core.Xml;
using System;
using System.Globalization;
using System.Text;

/// <summary>
/// This is the central factory for coded errors. Each Throw/Create method pairs a localized message
/// resource with a numeric code and a string array of the raw values. The numbers are grouped by
/// area: runtime 1000s, license 11xx, configuration 12xx, parameters 13xx, XML 14xx, security 15xx,
/// model 2xxx–3xxx, database and access 4xxx. Integer values are always stored in the arguments as
/// invariant-culture strings, so the arguments do not depend on the current culture.
/// </summary>
public class ExceptionHelper
{
	/// <summary>
	/// This deliberately does nothing. It lets a caller mark a swallowed exception explicitly.
	/// </summary>
	public static void IgnoreException(Exception ex)
	{
	}

	/// <summary>
	/// The messages are joined from outermost to innermost, separated by " &gt;&gt;&gt; ". For
	/// example, "A" wrapping "B" wrapping "C" gives "A &gt;&gt;&gt; B &gt;&gt;&gt; C". The
	/// recursion depth equals the length of the chain. ex must not be null.
	/// </summary>
	public static string GetMessageChain(Exception ex)
	{
		string innerExceptionString = ex.InnerException != null ? " >>> " + ExceptionHelper.GetMessageChain(ex.InnerException) : "";
		return ex.Message + innerExceptionString;
	}

	/// <summary>
	/// This produces one block per exception in the chain, outermost first. Each block is the type
	/// name, an optional "ICE-&lt;code&gt;: " prefix, the message, and the stack trace. Dashed
	/// lines separate the blocks.
	/// </summary>
	public static string GetFullDescription(Exception ex)
	{
		StringBuilder exString = new StringBuilder();
		ExceptionHelper.AppendDescription(exString, ex);
		return exString.ToString();
	}

	private static void AppendDescription(StringBuilder buf, Exception ex)
	{
		buf.AppendLine(ex.GetType().FullName + ": " + ExceptionHelper.GetErrorCodePrefix(ex) + ex.Message);
		buf.AppendLine();
		// StackTrace is null for an exception that was never thrown. AppendLine(null) then writes
		// only an empty line.
		buf.AppendLine(ex.StackTrace);
		if (ex.InnerException != null)
		{
			buf.AppendLine("------------------------------------------");
			ExceptionHelper.AppendDescription(buf, ex.InnerException);
		}
	}

	/// <summary>
	/// Only IceNet exceptions carry a code. For example, code 4020 gives "ICE-4020: ". For any
	/// other exception the prefix is empty.
	/// </summary>
	private static string GetErrorCodePrefix(Exception pEx)
	{
		if (pEx is IceNetException)
		{
			IceNetException iceNetException = (IceNetException)pEx;
			return "ICE-" + iceNetException.ErrorCode.ToString() + ": ";
		}
		return "";
	}

	/// <summary>
	/// A null value is always rejected with code 1300. The empty string "" is rejected with code
	/// 1301 only when checkNotEmpty is set. Whitespace-only strings pass.
	/// </summary>
	public static void CheckStringParameter(string paramName, string paramValue, bool checkNotEmpty)
	{
		if (paramValue == null)
		{
			ExceptionHelper.ThrowParameterNull(null, paramName);
		}
		if (checkNotEmpty && paramValue == "")
		{
			ExceptionHelper.ThrowParameterEmpty(null, paramName);
		}
	}

	public static void CheckParameterNotNull(string paramName, object pParam)
	{
		if (pParam == null)
		{
			ExceptionHelper.ThrowParameterNull(null, paramName);
		}
	}

	/// <summary>
	/// The array is null-checked first, and dCheckItem is then called for each element with its
	/// index, in order. The first exception a callback throws stops the scan. An empty array
	/// passes.
	/// </summary>
	public static void CheckArrayParameter<c>(string paramName, c[] aParam, Action<c, int> dCheckItem)
	{
		ExceptionHelper.CheckParameterNotNull(paramName, aParam);
		for (int i = 0; i < aParam.Length; i++)
		{
			dCheckItem(aParam[i], i);
		}
	}

	public static void CheckArrayParameter<c>(string paramName, c[] aParam, bool checkNotEmpty, Action<c, int> dCheckItem)
	{
		ExceptionHelper.CheckParameterNotNull(paramName, aParam);
		// The empty check runs before any item callback, so an empty array fails with code 1301
		// and never reaches dCheckItem.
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
	/// Throws code 1141 when the repository's license does not include featureName. pRepository and
	/// its LicenseInfo must not be null.
	/// </summary>
	public static void CheckFeatureLicensed(IDatabaseRepository pRepository, string featureName)
	{
		if (!pRepository.LicenseInfo.IsFeatureLicensed(featureName))
		{
			ExceptionHelper.ThrowFeatureNotLicensed(null, featureName);
		}
	}

	/// <summary>
	/// Wraps an arbitrary exception as runtime error 1000. Its message is used both in the
	/// localized text and as the single argument, so innerException must not be null.
	/// </summary>
	public static IceNetRuntimeException CreateRuntimeError1000(Exception innerException)
	{
		return new IceNetRuntimeException(qwqhmf.uqylgp(innerException.Message), innerException, 1000, new string[]
		{
			innerException.Message
		});
	}

	/// <summary>
	/// The return type only lets callers write "throw ThrowRuntimeError1000(...)" so that flow
	/// analysis sees the exit. The method always throws.
	/// </summary>
	public static IceNetRuntimeException ThrowRuntimeError1000(Exception innerException)
	{
		throw ExceptionHelper.CreateRuntimeError1000(innerException);
	}

	public static IceNetRuntimeException CreateRuntimeError1001(Exception innerException, string message)
	{
		return new IceNetRuntimeException(qwqhmf.uqylac(message), innerException, 1001, new string[]
		{
			message
		});
	}

	public static void ThrowRuntimeError1001(Exception innerException, string message)
	{
		throw ExceptionHelper.CreateRuntimeError1001(innerException, message);
	}

	public static IceNetRuntimeException CreateRuntimeError1020(Exception innerException, string methodName)
	{
		return new IceNetRuntimeException(qwqhmf.uqylge(methodName), innerException, 1020, new string[]
		{
			methodName
		});
	}

	public static void ThrowRuntimeError1020(Exception innerException, string methodName)
	{
		// This passes null rather than innerException to the create method, so the exception this
		// call throws never has an inner exception.
		throw ExceptionHelper.CreateRuntimeError1020(null, methodName);
	}

	public static void ThrowModelError2000(Exception innerException)
	{
		throw new ModelException(qwqhmf.rpkxqd, innerException, 2000, new string[0]);
	}

	public static SecurityException CreateSecurityError1520(Exception innerException, string message)
	{
		// The message is formatted into the localized text only. The error arguments are empty.
		return new SecurityException(qwqhmf.uqykze(message), innerException, 1520, new string[0]);
	}

	public static void ThrowSecurityError1520(Exception innerException, string message)
	{
		// This passes null rather than innerException, and the argument list is empty even though
		// a message is given.
		throw ExceptionHelper.CreateSecurityError1520(null, message);
	}

	/// <summary>
	/// Both schema versions appear in the message and in the arguments, in database-then-software
	/// order.
	/// </summary>
	public static void ThrowDatabaseError4020(Exception innerException, string databaseSchemaVersion, string softwareDbSchemaVersion)
	{
		throw new DatabaseException(qwqhmf.uqykzh(databaseSchemaVersion, softwareDbSchemaVersion), innerException, 4020, new string[]
		{
			databaseSchemaVersion,
			softwareDbSchemaVersion
		});
	}

	public static void ThrowDatabaseError4001(Exception innerException, string message)
	{
		throw new DatabaseException(qwqhmf.uqykzi(message), innerException, 4001, new string[]
		{
			message
		});
	}

	public static void ThrowDatabaseError4003(Exception innerException, string message)
	{
		throw new DatabaseException(qwqhmf.uqykzf(message), innerException, 4003, new string[]
		{
			message
		});
	}

	public static void ThrowDatabaseError4002(Exception innerException, string serviceName, string message)
	{
		throw new DatabaseException(qwqhmf.uqykzg(serviceName, message), innerException, 4002, new string[]
		{
			serviceName,
			message
		});
	}

	public static void ThrowDatabaseError4040(Exception innerException)
	{
		throw new DatabaseException(qwqhmf.rpkxpu, innerException, 4040, new string[0]);
	}

	public static void ThrowDatabaseError4100(Exception innerException)
	{
		throw new DatabaseException(qwqhmf.rpkxqf, innerException, 4100, new string[0]);
	}

	public static void ThrowDatabaseError4101(Exception innerException)
	{
		throw new DatabaseException(qwqhmf.rpkxqi, innerException, 4101, new string[0]);
	}

	public static void ThrowDatabaseError4102(Exception innerException)
	{
		throw new DatabaseException(qwqhmf.rpkxqh, innerException, 4102, new string[0]);
	}

	public static void ThrowDatabaseError4103(Exception innerException)
	{
		throw new DatabaseException(qwqhmf.rpkxqg, innerException, 4103, new string[0]);
	}

	public static void ThrowDatabaseError4104(Exception innerException)
	{
		throw new DatabaseException(qwqhmf.rpkxql, innerException, 4104, new string[0]);
	}

	public static void ThrowDatabaseError4105(Exception innerException)
	{
		throw new DatabaseException(qwqhmf.rpkxqj, innerException, 4105, new string[0]);
	}

	/// <summary>
	/// The rollback failure text comes first and the original failure second, in both the message
	/// and the arguments.
	/// </summary>
	public static void ThrowDatabaseError4106(Exception innerException, string rollbackFailureMessage, string failureMessage)
	{
		throw new DatabaseException(qwqhmf.uqylgo(rollbackFailureMessage, failureMessage), innerException, 4106, new string[]
		{
			rollbackFailureMessage,
			failureMessage
		});
	}

	public static void ThrowDatabaseError4107(Exception innerException, string failureMessage)
	{
		throw new DatabaseException(qwqhmf.uqylgn(failureMessage), innerException, 4107, new string[]
		{
			failureMessage
		});
	}

	public static void ThrowDatabaseError4120(Exception innerException)
	{
		throw new DatabaseException(qwqhmf.rpkxqk, innerException, 4120, new string[0]);
	}

	public static void ThrowDatabaseError4140(Exception innerException)
	{
		throw new DatabaseException(qwqhmf.rpkxqm, innerException, 4140, new string[0]);
	}

	public static void ThrowModelError2100(Exception innerException, string invalidName)
	{
		throw new ModelException(qwqhmf.uqylad(invalidName), innerException, 2100, new string[]
		{
			invalidName
		});
	}

	public static void ThrowModelError2200(Exception innerException, string id)
	{
		throw new ModelException(qwqhmf.uqylda(id), innerException, 2200, new string[]
		{
			id
		});
	}

	public static void ThrowModelError2201(Exception innerException, string name)
	{
		throw new ModelException(qwqhmf.uqyldd(name), innerException, 2201, new string[]
		{
			name
		});
	}

	public static void ThrowModelError2202(Exception innerException, string name)
	{
		throw new ModelException(qwqhmf.uqyldb(name), innerException, 2202, new string[]
		{
			name
		});
	}

	public static void ThrowModelError2203(Exception innerException, string name)
	{
		throw new ModelException(qwqhmf.uqyldc(name), innerException, 2203, new string[]
		{
			name
		});
	}

	public static void ThrowModelError2204(Exception innerException, string name, string dependingName)
	{
		throw new ModelException(qwqhmf.uqylde(name, dependingName), innerException, 2204, new string[]
		{
			name,
			dependingName
		});
	}

	public static void ThrowModelError2206(Exception innerException, string dependingName, string dependencyName)
	{
		throw new ModelException(qwqhmf.uqylcv(dependingName, dependencyName), innerException, 2206, new string[]
		{
			dependingName,
			dependencyName
		});
	}

	public static void ThrowModelError2205(Exception innerException, string dependingName, string dependencyName)
	{
		throw new ModelException(qwqhmf.uqylcx(dependingName, dependencyName), innerException, 2205, new string[]
		{
			dependingName,
			dependencyName
		});
	}

	public static void ThrowModelError2207(Exception innerException, string dependingName, string dependencyName)
	{
		throw new ModelException(qwqhmf.uqylcw(dependingName, dependencyName), innerException, 2207, new string[]
		{
			dependingName,
			dependencyName
		});
	}

	public static void ThrowModelError2208(Exception innerException, string dependingName, string dependencyName)
	{
		throw new ModelException(qwqhmf.uqylcz(dependingName, dependencyName), innerException, 2208, new string[]
		{
			dependingName,
			dependencyName
		});
	}

	public static void ThrowModelError2209(Exception innerException, string dependingName, string dependencyName, string hint)
	{
		throw new ModelException(qwqhmf.uqylcy(dependingName, dependencyName, hint), innerException, 2209, new string[]
		{
			dependingName,
			dependencyName,
			hint
		});
	}

	public static void ThrowModelError2300(Exception innerException, string id)
	{
		throw new ModelException(qwqhmf.uqykxx(id), innerException, 2300, new string[]
		{
			id
		});
	}

	public static void ThrowModelError2301(Exception innerException, string name)
	{
		throw new ModelException(qwqhmf.uqykye(name), innerException, 2301, new string[]
		{
			name
		});
	}

	public static void ThrowModelError2302(Exception innerException, string name)
	{
		throw new ModelException(qwqhmf.uqykxz(name), innerException, 2302, new string[]
		{
			name
		});
	}

	public static void ThrowModelError2303(Exception innerException, string name)
	{
		throw new ModelException(qwqhmf.uqykya(name), innerException, 2303, new string[]
		{
			name
		});
	}

	public static void ThrowModelError2307(Exception innerException, string attrTypeName, string enumValue)
	{
		throw new ModelException(qwqhmf.uqykyb(attrTypeName, enumValue), innerException, 2307, new string[]
		{
			attrTypeName,
			enumValue
		});
	}

	public static void ThrowModelError2306(Exception innerException, string attrTypeName, string enumValue)
	{
		throw new ModelException(qwqhmf.uqykyc(attrTypeName, enumValue), innerException, 2306, new string[]
		{
			attrTypeName,
			enumValue
		});
	}

	public static void ThrowModelError2305(Exception innerException, string name)
	{
		throw new ModelException(qwqhmf.uqykyd(name), innerException, 2305, new string[]
		{
			name
		});
	}

	public static void ThrowModelError2308(Exception innerException, string attrTypeName, string enumValue)
	{
		throw new ModelException(qwqhmf.uqykyf(attrTypeName, enumValue), innerException, 2308, new string[]
		{
			attrTypeName,
			enumValue
		});
	}

	public static void ThrowModelError2400(Exception innerException, string id)
	{
		throw new ModelException(qwqhmf.uqylbr(id), innerException, 2400, new string[]
		{
			id
		});
	}

	public static void ThrowModelError2401(Exception innerException, string name)
	{
		throw new ModelException(qwqhmf.uqylck(name), innerException, 2401, new string[]
		{
			name
		});
	}

	public static void ThrowModelError2402(Exception innerException, string name)
	{
		throw new ModelException(qwqhmf.uqylcd(name), innerException, 2402, new string[]
		{
			name
		});
	}

	public static void ThrowModelError2403(Exception innerException, string name)
	{
		throw new ModelException(qwqhmf.uqylch(name), innerException, 2403, new string[]
		{
			name
		});
	}

	public static void ThrowModelError2404(Exception innerException, string name)
	{
		throw new ModelException(qwqhmf.uqylco(name), innerException, 2404, new string[]
		{
			name
		});
	}

	public static void ThrowModelError2405(Exception innerException, string id)
	{
		throw new ModelException(qwqhmf.uqylbp(id), innerException, 2405, new string[]
		{
			id
		});
	}

	public static void ThrowModelError2406(Exception innerException, string objTypeName, string attrDefName)
	{
		throw new ModelException(qwqhmf.uqylcg(objTypeName, attrDefName), innerException, 2406, new string[]
		{
			objTypeName,
			attrDefName
		});
	}

	public static void ThrowModelError2407(Exception innerException, string objTypeName, string attrDefName)
	{
		throw new ModelException(qwqhmf.uqylce(objTypeName, attrDefName), innerException, 2407, new string[]
		{
			objTypeName,
			attrDefName
		});
	}

	public static void ThrowModelError2408(Exception innerException, string objTypeName, string attrDefName, string attrTypeName)
	{
		throw new ModelException(qwqhmf.uqylcf(objTypeName, attrDefName, attrTypeName), innerException, 2408, new string[]
		{
			objTypeName,
			attrDefName,
			attrTypeName
		});
	}

	public static void ThrowModelError2410(Exception innerException, string subtypeName, string supertypeName)
	{
		throw new ModelException(qwqhmf.uqylbv(subtypeName, supertypeName), innerException, 2410, new string[]
		{
			subtypeName,
			supertypeName
		});
	}

	public static void ThrowModelError2409(Exception innerException, string subtypeName, string supertypeName)
	{
		throw new ModelException(qwqhmf.uqylbx(subtypeName, supertypeName), innerException, 2409, new string[]
		{
			subtypeName,
			supertypeName
		});
	}

	public static void ThrowModelError2411(Exception innerException, string subtypeName, string supertypeName)
	{
		throw new ModelException(qwqhmf.uqylbw(subtypeName, supertypeName), innerException, 2411, new string[]
		{
			subtypeName,
			supertypeName
		});
	}

	public static void ThrowModelError2412(Exception innerException, string subtypeName)
	{
		throw new ModelException(qwqhmf.uqylby(subtypeName), innerException, 2412, new string[]
		{
			subtypeName
		});
	}

	public static void ThrowModelError2413(Exception innerException, string name)
	{
		throw new ModelException(qwqhmf.uqylbz(name), innerException, 2413, new string[]
		{
			name
		});
	}

	/// <summary>
	/// The lower and upper index bounds are recorded as invariant integers. The 2513, 2706 and 2812
	/// helpers use the same layout.
	/// </summary>
	public static void ThrowModelError2414(Exception innerException, string name, int indexLower, int indexUpper)
	{
		throw new ModelException(qwqhmf.uqylcl(name, indexLower, indexUpper), innerException, 2414, new string[]
		{
			name,
			indexLower.ToString(CultureInfo.InvariantCulture),
			indexUpper.ToString(CultureInfo.InvariantCulture)
		});
	}

	/// <summary>
	/// The ordered count comes first and the actual count second. The 2514, 2708 and 2813 helpers
	/// follow the same layout.
	/// </summary>
	public static void ThrowModelError2415(Exception innerException, string name, int orderedCount, int actualCount)
	{
		throw new ModelException(qwqhmf.uqylcn(name, orderedCount, actualCount), innerException, 2415, new string[]
		{
			name,
			orderedCount.ToString(CultureInfo.InvariantCulture),
			actualCount.ToString(CultureInfo.InvariantCulture)
		});
	}

	public static void ThrowModelError2416(Exception innerException, string name, string declTypeName, string attrDefName)
	{
		throw new ModelException(qwqhmf.uqylcm(name, declTypeName, attrDefName), innerException, 2416, new string[]
		{
			name,
			declTypeName,
			attrDefName
		});
	}

	public static void ThrowModelError2500(Exception innerException, string id)
	{
		throw new ModelException(qwqhmf.uqylfj(id), innerException, 2500, new string[]
		{
			id
		});
	}

	public static void ThrowModelError2501(Exception innerException, string name)
	{
		throw new ModelException(qwqhmf.uqylfv(name), innerException, 2501, new string[]
		{
			name
		});
	}

	public static void ThrowModelError2502(Exception innerException, string name)
	{
		throw new ModelException(qwqhmf.uqylfm(name), innerException, 2502, new string[]
		{
			name
		});
	}

	public static void ThrowModelError2503(Exception innerException, string name)
	{
		throw new ModelException(qwqhmf.uqylfq(name), innerException, 2503, new string[]
		{
			name
		});
	}

	public static void ThrowModelError2504(Exception innerException, string id)
	{
		throw new ModelException(qwqhmf.uqylfh(id), innerException, 2504, new string[]
		{
			id
		});
	}

	public static void ThrowModelError2506(Exception innerException, string relTypeName, string attrDefName)
	{
		throw new ModelException(qwqhmf.uqylfp(relTypeName, attrDefName), innerException, 2506, new string[]
		{
			relTypeName,
			attrDefName
		});
	}

	public static void ThrowModelError2505(Exception innerException, string relTypeName, string attrDefName)
	{
		throw new ModelException(qwqhmf.uqylfn(relTypeName, attrDefName), innerException, 2505, new string[]
		{
			relTypeName,
			attrDefName
		});
	}

	public static void ThrowModelError2507(Exception innerException, string relTypeName, string attrDefName, string attrTypeName)
	{
		throw new ModelException(qwqhmf.uqylfo(relTypeName, attrDefName, attrTypeName), innerException, 2507, new string[]
		{
			relTypeName,
			attrDefName,
			attrTypeName
		});
	}

	public static void ThrowModelError2509(Exception innerException, string relTypeName, string objTypeName, Direction direction)
	{
		// The argument list records the direction as the fixed English token "From" or "To" so it
		// can be parsed. The message instead gets a localized word for the object at that end of
		// the relationship.
		string directionStr = (direction == Direction.From) ? "From" : "To";
		// Every value other than Direction.From is reported as the "To" end.
		string objectKindStr = (direction == Direction.From) ? qwqhmf.rpkxst : qwqhmf.rpkxwn;
		throw new ModelException(qwqhmf.uqylgb(relTypeName, objTypeName, objectKindStr), innerException, 2509, new string[]
		{
			relTypeName,
			objTypeName,
			directionStr
		});
	}

	public static void ThrowModelError2508(Exception innerException, string relTypeName, string objTypeName, Direction direction)
	{
		string directionStr = (direction == Direction.From) ? "From" : "To";
		string objectKindStr = (direction == Direction.From) ? qwqhmf.rpkxst : qwqhmf.rpkxwn;
		throw new ModelException(qwqhmf.uqylga(relTypeName, objTypeName, objectKindStr), innerException, 2508, new string[]
		{
			relTypeName,
			objTypeName,
			directionStr
		});
	}

	/// <summary>
	/// The 2510 and 2511 helpers come in From and To pairs that share one error code. Each pair
	/// uses two message resources, and only the trailing "From" or "To" argument tells the two
	/// cases apart.
	/// </summary>
	public static void ThrowModelError2510From(Exception innerException, string relTypeName, string objectId, string objTypeName)
	{
		throw new ModelException(qwqhmf.uqylft(relTypeName, objectId, objTypeName), innerException, 2510, new string[]
		{
			relTypeName,
			objectId,
			objTypeName,
			"From"
		});
	}

	public static void ThrowModelError2510To(Exception innerException, string relTypeName, string objectId, string objTypeName)
	{
		throw new ModelException(qwqhmf.uqylfu(relTypeName, objectId, objTypeName), innerException, 2510, new string[]
		{
			relTypeName,
			objectId,
			objTypeName,
			"To"
		});
	}

	public static void ThrowModelError2511From(Exception innerException, string relTypeName, string objectId, string objTypeName)
	{
		throw new ModelException(qwqhmf.uqylfr(relTypeName, objectId, objTypeName), innerException, 2511, new string[]
		{
			relTypeName,
			objectId,
			objTypeName,
			"From"
		});
	}

	public static void ThrowModelError2511To(Exception innerException, string relTypeName, string objectId, string objTypeName)
	{
		throw new ModelException(qwqhmf.uqylfs(relTypeName, objectId, objTypeName), innerException, 2511, new string[]
		{
			relTypeName,
			objectId,
			objTypeName,
			"To"
		});
	}

	public static void ThrowModelError2512(Exception innerException, string relTypeName, Direction direction)
	{
		// The direction token and the localized end name are chosen exactly as in the 2508/2509
		// helpers, so all three read the same way.
		string directionStr = (direction == Direction.From) ? "From" : "To";
		string objectKindStr = (direction == Direction.From) ? qwqhmf.rpkxst : qwqhmf.rpkxwn;
		throw new ModelException(qwqhmf.uqylfw(relTypeName, objectKindStr), innerException, 2512, new string[]
		{
			relTypeName,
			directionStr
		});
	}

	public static void ThrowModelError2513(Exception innerException, string name, int indexLower, int indexUpper)
	{
		throw new ModelException(qwqhmf.uqylfx(name, indexLower, indexUpper), innerException, 2513, new string[]
		{
			name,
			indexLower.ToString(CultureInfo.InvariantCulture),
			indexUpper.ToString(CultureInfo.InvariantCulture)
		});
	}

	public static void ThrowModelError2514(Exception innerException, string name, int orderedCount, int actualCount)
	{
		throw new ModelException(qwqhmf.uqylfz(name, orderedCount, actualCount), innerException, 2514, new string[]
		{
			name,
			orderedCount.ToString(CultureInfo.InvariantCulture),
			actualCount.ToString(CultureInfo.InvariantCulture)
		});
	}

	public static void ThrowModelError2515(Exception innerException, string name, string declTypeName, string attrDefName)
	{
		throw new ModelException(qwqhmf.uqylfy(name, declTypeName, attrDefName), innerException, 2515, new string[]
		{
			name,
			declTypeName,
			attrDefName
		});
	}

	public static void ThrowModelError3300(Exception innerException, string methodName)
	{
		throw new ModelException(qwqhmf.uqykxu(methodName), innerException, 3300, new string[]
		{
			methodName
		});
	}

	public static void ThrowModelError3301(Exception innerException, string name)
	{
		throw new ModelException(qwqhmf.uqylcc(name), innerException, 3301, new string[]
		{
			name
		});
	}

	public static void ThrowModelError3302(Exception innerException, string name)
	{
		throw new ModelException(qwqhmf.uqylcb(name), innerException, 3302, new string[]
		{
			name
		});
	}

	public static void ThrowModelError3303(Exception innerException, string name)
	{
		throw new ModelException(qwqhmf.uqylcp(name), innerException, 3303, new string[]
		{
			name
		});
	}

	public static void ThrowModelError3304(Exception innerException, string name)
	{
		throw new ModelException(qwqhmf.uqylcr(name), innerException, 3304, new string[]
		{
			name
		});
	}

	public static void ThrowModelError3305(Exception innerException, string name)
	{
		throw new ModelException(qwqhmf.uqylcj(name), innerException, 3305, new string[]
		{
			name
		});
	}

	public static void ThrowModelError3306(Exception innerException, string name)
	{
		throw new ModelException(qwqhmf.uqylci(name), innerException, 3306, new string[]
		{
			name
		});
	}

	public static void ThrowModelError3307(Exception innerException, string name)
	{
		throw new ModelException(qwqhmf.uqylcq(name), innerException, 3307, new string[]
		{
			name
		});
	}

	public static void ThrowModelError3308(Exception innerException, string name)
	{
		throw new ModelException(qwqhmf.uqylcs(name), innerException, 3308, new string[]
		{
			name
		});
	}

	public static void ThrowModelError3309(Exception innerException, string name)
	{
		throw new ModelException(qwqhmf.uqylca(name), innerException, 3309, new string[]
		{
			name
		});
	}

	public static void ThrowModelError2700(Exception innerException, string id)
	{
		throw new ModelException(qwqhmf.uqykzt(id), innerException, 2700, new string[]
		{
			id
		});
	}

	public static void ThrowModelError2703(Exception innerException, string id)
	{
		throw new ModelException(qwqhmf.uqykzp(id), innerException, 2703, new string[]
		{
			id
		});
	}

	public static void ThrowModelError2701(Exception innerException, string key)
	{
		throw new ModelException(qwqhmf.uqykzz(key), innerException, 2701, new string[]
		{
			key
		});
	}

	public static void ThrowModelError2702(Exception innerException, string key)
	{
		throw new ModelException(qwqhmf.uqykzy(key), innerException, 2702, new string[]
		{
			key
		});
	}

	public static void ThrowModelError2704(Exception innerException, string id)
	{
		throw new ModelException(qwqhmf.uqykzr(id), innerException, 2704, new string[]
		{
			id
		});
	}

	public static void ThrowModelError2705(Exception innerException, string childId, string parentId)
	{
		throw new ModelException(qwqhmf.uqykzs(childId, parentId), innerException, 2705, new string[]
		{
			childId,
			parentId
		});
	}

	public static void ThrowModelError2706(Exception innerException, string id, int indexLower, int indexUpper)
	{
		throw new ModelException(qwqhmf.uqykzu(id, indexLower, indexUpper), innerException, 2706, new string[]
		{
			id,
			indexLower.ToString(CultureInfo.InvariantCulture),
			indexUpper.ToString(CultureInfo.InvariantCulture)
		});
	}

	public static void ThrowModelError2708(Exception innerException, string id, int orderedCount, int actualCount)
	{
		throw new ModelException(qwqhmf.uqykzx(id, orderedCount, actualCount), innerException, 2708, new string[]
		{
			id,
			orderedCount.ToString(CultureInfo.InvariantCulture),
			actualCount.ToString(CultureInfo.InvariantCulture)
		});
	}

	public static void ThrowModelError2709(Exception innerException, string id, string childId)
	{
		throw new ModelException(qwqhmf.uqykzv(id, childId), innerException, 2709, new string[]
		{
			id,
			childId
		});
	}

	public static void ThrowModelError2707(Exception innerException, string id, string childId)
	{
		throw new ModelException(qwqhmf.uqykzw(id, childId), innerException, 2707, new string[]
		{
			id,
			childId
		});
	}

	public static void ThrowModelError2710(Exception innerException, string id, string key)
	{
		throw new ModelException(qwqhmf.uqykzq(id, key), innerException, 2710, new string[]
		{
			id,
			key
		});
	}

	public static void ThrowModelError2800(Exception innerException, string id)
	{
		throw new ModelException(qwqhmf.uqylbb(id), innerException, 2800, new string[]
		{
			id
		});
	}

	public static void ThrowModelError2801(Exception innerException, string key)
	{
		throw new ModelException(qwqhmf.uqylbo(key), innerException, 2801, new string[]
		{
			key
		});
	}

	public static void ThrowModelError2802(Exception innerException, string key)
	{
		throw new ModelException(qwqhmf.uqylbn(key), innerException, 2802, new string[]
		{
			key
		});
	}

	public static void ThrowModelError2804(Exception innerException, string id)
	{
		throw new ModelException(qwqhmf.uqylaw(id), innerException, 2804, new string[]
		{
			id
		});
	}

	public static void ThrowModelError2803(Exception innerException, string id)
	{
		throw new ModelException(qwqhmf.uqylbc(id), innerException, 2803, new string[]
		{
			id
		});
	}

	/// <summary>
	/// The value type and the CLR type are stored through their ToString forms. clrType must not be
	/// null or building the arguments fails.
	/// </summary>
	public static void ThrowModelError2805(Exception innerException, string objectId, string objTypeName, string attrDefName, AttrValueType attrValueType, Type clrType)
	{
		throw new ModelException(qwqhmf.uqylbe(objectId, objTypeName, attrDefName, attrValueType, clrType), innerException, 2805, new string[]
		{
			objectId,
			objTypeName,
			attrDefName,
			attrValueType.ToString(),
			clrType.ToString()
		});
	}

	public static void ThrowModelError2806(Exception innerException, string objectId, string objTypeName, string attrDefName)
	{
		throw new ModelException(qwqhmf.uqylbf(objectId, objTypeName, attrDefName), innerException, 2806, new string[]
		{
			objectId,
			objTypeName,
			attrDefName
		});
	}

	public static void ThrowModelError2808(Exception innerException, string objectId, string objTypeName, string attrDefName)
	{
		throw new ModelException(qwqhmf.uqylbg(objectId, objTypeName, attrDefName), innerException, 2808, new string[]
		{
			objectId,
			objTypeName,
			attrDefName
		});
	}

	public static void ThrowModelError2809(Exception innerException, string objectId, string objTypeName, string attrDefName)
	{
		throw new ModelException(qwqhmf.uqylbh(objectId, objTypeName, attrDefName), innerException, 2809, new string[]
		{
			objectId,
			objTypeName,
			attrDefName
		});
	}

	public static void ThrowModelError2810(Exception innerException, string objectId)
	{
		throw new ModelException(qwqhmf.uqylbm(objectId), innerException, 2810, new string[]
		{
			objectId
		});
	}

	public static void ThrowModelError2811(Exception innerException, string objId, string relTypeName, RelDirection relDirection)
	{
		// Here the relationship direction uses RelDirection, which has the tokens "Forward" and
		// "Reverse". Any value other than Forward is reported as "Reverse".
		string directionStr = (relDirection == RelDirection.Forward) ? "Forward" : "Reverse";
		string objectKindStr = (relDirection == RelDirection.Forward) ? qwqhmf.rpkxss : qwqhmf.rpkxvs;
		throw new ModelException(qwqhmf.uqylba(objId, relTypeName, objectKindStr), innerException, 2811, new string[]
		{
			objId,
			relTypeName,
			directionStr
		});
	}

	public static void ThrowModelError2814(Exception innerException, string objId, string relId, Direction direction)
	{
		string directionStr = (direction == Direction.From) ? "From" : "To";
		string objectKindStr = (direction == Direction.From) ? qwqhmf.rpkxst : qwqhmf.rpkxwn;
		throw new ModelException(qwqhmf.uqylbj(objId, relId, objectKindStr), innerException, 2814, new string[]
		{
			objId,
			relId,
			directionStr
		});
	}

	public static void ThrowModelError2812(Exception innerException, string objId, int indexLower, int indexUpper)
	{
		throw new ModelException(qwqhmf.uqylbi(objId, indexLower, indexUpper), innerException, 2812, new string[]
		{
			objId,
			indexLower.ToString(CultureInfo.InvariantCulture),
			indexUpper.ToString(CultureInfo.InvariantCulture)
		});
	}

	public static void ThrowModelError2813(Exception innerException, string objId, int orderedRels, int actualRels)
	{
		throw new ModelException(qwqhmf.uqylbk(objId, orderedRels, actualRels), innerException, 2813, new string[]
		{
			objId,
			orderedRels.ToString(CultureInfo.InvariantCulture),
			actualRels.ToString(CultureInfo.InvariantCulture)
		});
	}

	public static void ThrowModelError2815(Exception innerException, string objId, string relId, string requiredRelTypeName)
	{
		throw new ModelException(qwqhmf.uqylbl(objId, relId, requiredRelTypeName), innerException, 2815, new string[]
		{
			objId,
			relId,
			requiredRelTypeName
		});
	}

	public static void ThrowModelError2816(Exception innerException, string id, string key)
	{
		throw new ModelException(qwqhmf.uqylax(id, key), innerException, 2816, new string[]
		{
			id,
			key
		});
	}

	public static void ThrowRuntimeError2817(Exception innerException, string objectId, string objTypeName, string invalidAttrDefDeclaringTypeName, string invalidAttrDefName)
	{
		throw new IceNetRuntimeException(qwqhmf.uqylbd(objectId, objTypeName, invalidAttrDefDeclaringTypeName, invalidAttrDefName), innerException, 2817, new string[]
		{
			objectId,
			objTypeName,
			invalidAttrDefDeclaringTypeName,
			invalidAttrDefName
		});
	}

	public static void ThrowModelError2900(Exception innerException, string id)
	{
		throw new ModelException(qwqhmf.uqylfd(id), innerException, 2900, new string[]
		{
			id
		});
	}

	/// <summary>
	/// As with 2805, clrType.ToString() requires a non-null type.
	/// </summary>
	public static void ThrowModelError2901(Exception innerException, string relationshipId, string relTypeName, string attrDefName, AttrValueType attrValueType, Type clrType)
	{
		throw new ModelException(qwqhmf.uqylff(relationshipId, relTypeName, attrDefName, attrValueType, clrType), innerException, 2901, new string[]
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
		throw new ModelException(qwqhmf.uqylfg(relationshipId, relTypeName, attrDefName), innerException, 2902, new string[]
		{
			relationshipId,
			relTypeName,
			attrDefName
		});
	}

	public static void ThrowRuntimeError2903(Exception innerException, string relationshipId, string relTypeName, string invalidAttrDefDeclaringTypeName, string invalidAttrDefName)
	{
		throw new IceNetRuntimeException(qwqhmf.uqylfe(relationshipId, relTypeName, invalidAttrDefDeclaringTypeName, invalidAttrDefName), innerException, 2903, new string[]
		{
			relationshipId,
			relTypeName,
			invalidAttrDefDeclaringTypeName,
			invalidAttrDefName
		});
	}

	public static void ThrowRuntimeError3000(Exception innerException, string objectId, string objTypeName, string interfaceTypeName)
	{
		throw new IceNetRuntimeException(qwqhmf.uqykyy(objectId, objTypeName, interfaceTypeName), innerException, 3000, new string[]
		{
			objectId,
			objTypeName,
			interfaceTypeName
		});
	}

	public static void ThrowRuntimeError3001(Exception innerException, string objTypeName, string interfaceTypeName)
	{
		throw new IceNetRuntimeException(qwqhmf.uqykza(objTypeName, interfaceTypeName), innerException, 3001, new string[]
		{
			objTypeName,
			interfaceTypeName
		});
	}

	public static void ThrowRuntimeError3020(Exception innerException, string objectId, string objTypeName, string interfaceTypeName, string implementationClassName)
	{
		throw new IceNetRuntimeException(qwqhmf.uqykyu(objectId, objTypeName, interfaceTypeName, implementationClassName), innerException, 3020, new string[]
		{
			objectId,
			objTypeName,
			interfaceTypeName,
			implementationClassName
		});
	}

	/// <summary>
	/// The six arguments keep the parameter order, so the two pairs of factory and type name stay
	/// in sequence.
	/// </summary>
	public static void ThrowRuntimeError3021(Exception innerException, string objTypeName, string interfaceTypeName, string factoryType1, string objTypeName1, string factoryType2, string objTypeName2)
	{
		throw new IceNetRuntimeException(qwqhmf.uqykyt(objTypeName, interfaceTypeName, factoryType1, objTypeName1, factoryType2, objTypeName2), innerException, 3021, new string[]
		{
			objTypeName,
			interfaceTypeName,
			factoryType1,
			objTypeName1,
			factoryType2,
			objTypeName2
		});
	}

	public static void ThrowRuntimeError3041(Exception innerException, string objectId, string attrStructureId)
	{
		throw new IceNetRuntimeException(qwqhmf.uqykyz(objectId, attrStructureId), innerException, 3041, new string[]
		{
			objectId,
			attrStructureId
		});
	}

	public static void ThrowRuntimeError3042(Exception innerException, string objTypeName, string attrDefName)
	{
		throw new IceNetRuntimeException(qwqhmf.uqykyw(objTypeName, attrDefName), innerException, 3042, new string[]
		{
			objTypeName,
			attrDefName
		});
	}

	public static void ThrowRuntimeError3043(Exception innerException, string objectId, string objTypeName, string targetObjTypeName, string relTypeName, RelDirection direction)
	{
		// The same Forward/Reverse mapping as in 2811. The token goes into the arguments and the
		// localized word into the message.
		string directionStr = (direction == RelDirection.Forward) ? "Forward" : "Reverse";
		string objectKindStr = (direction == RelDirection.Forward) ? qwqhmf.rpkxss : qwqhmf.rpkxvs;
		throw new IceNetRuntimeException(qwqhmf.uqykzb(objectId, objTypeName, targetObjTypeName, relTypeName, objectKindStr), innerException, 3043, new string[]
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
		string objectKindStr = (direction == RelDirection.Forward) ? qwqhmf.rpkxss : qwqhmf.rpkxvs;
		throw new IceNetRuntimeException(qwqhmf.uqykzc(objectId, objTypeName, targetObjTypeName, relTypeName, objectKindStr), innerException, 3044, new string[]
		{
			objectId,
			objTypeName,
			targetObjTypeName,
			relTypeName,
			directionStr
		});
	}

	/// <summary>
	/// The expected column count comes before the actual one in the arguments.
	/// </summary>
	public static void ThrowRuntimeError3045(Exception innerException, string objTypeName, int columnsExpected, int columnsActual)
	{
		throw new IceNetRuntimeException(qwqhmf.uqykyv(objTypeName, columnsExpected, columnsActual), innerException, 3045, new string[]
		{
			objTypeName,
			columnsExpected.ToString(CultureInfo.InvariantCulture),
			columnsActual.ToString(CultureInfo.InvariantCulture)
		});
	}

	public static void ThrowRuntimeError3046(Exception innerException, string objTypeName, string attrDefName)
	{
		throw new IceNetRuntimeException(qwqhmf.uqykyx(objTypeName, attrDefName), innerException, 3046, new string[]
		{
			objTypeName,
			attrDefName
		});
	}

	public static void ThrowDatabaseError4200(Exception innerException, string id)
	{
		throw new DatabaseException(qwqhmf.uqylei(id), innerException, 4200, new string[]
		{
			id
		});
	}

	public static void ThrowDatabaseError4201(Exception innerException, string name)
	{
		throw new DatabaseException(qwqhmf.uqylel(name), innerException, 4201, new string[]
		{
			name
		});
	}

	public static void ThrowDatabaseError4202(Exception innerException, string name)
	{
		throw new DatabaseException(qwqhmf.uqylej(name), innerException, 4202, new string[]
		{
			name
		});
	}

	public static void ThrowDatabaseError4203(Exception innerException, string name)
	{
		throw new DatabaseException(qwqhmf.uqylek(name), innerException, 4203, new string[]
		{
			name
		});
	}

	public static void ThrowDatabaseError4800(Exception innerException, string id)
	{
		throw new DatabaseException(qwqhmf.uqyleq(id), innerException, 4800, new string[]
		{
			id
		});
	}

	public static void ThrowDatabaseError4801(Exception innerException, string name)
	{
		throw new DatabaseException(qwqhmf.uqylew(name), innerException, 4801, new string[]
		{
			name
		});
	}

	public static void ThrowDatabaseError4802(Exception innerException, string name)
	{
		throw new DatabaseException(qwqhmf.uqyleu(name), innerException, 4802, new string[]
		{
			name
		});
	}

	public static void ThrowDatabaseError4803(Exception innerException, string name)
	{
		throw new DatabaseException(qwqhmf.uqylev(name), innerException, 4803, new string[]
		{
			name
		});
	}

	public static void ThrowDatabaseError4820(Exception innerException, string qualiId, string objectId, string partyId)
	{
		throw new DatabaseException(qwqhmf.uqyley(qualiId, objectId, partyId), innerException, 4820, new string[]
		{
			qualiId,
			objectId,
			partyId
		});
	}

	public static void ThrowDatabaseError4821(Exception innerException, string qualiId, string objectId, string partyId)
	{
		throw new DatabaseException(qwqhmf.uqylex(qualiId, objectId, partyId), innerException, 4821, new string[]
		{
			qualiId,
			objectId,
			partyId
		});
	}

	public static void ThrowDatabaseError4822(Exception innerException, string qualiId, string folderId, string partyId)
	{
		throw new DatabaseException(qwqhmf.uqylep(qualiId, folderId, partyId), innerException, 4822, new string[]
		{
			qualiId,
			folderId,
			partyId
		});
	}

	public static void ThrowDatabaseError4823(Exception innerException, string qualiId, string folderId, string partyId)
	{
		throw new DatabaseException(qwqhmf.uqyleo(qualiId, folderId, partyId), innerException, 4823, new string[]
		{
			qualiId,
			folderId,
			partyId
		});
	}

	public static void ThrowDatabaseError4824(Exception innerException, string qualiId, string policyId, string partyId)
	{
		throw new DatabaseException(qwqhmf.uqylfa(qualiId, policyId, partyId), innerException, 4824, new string[]
		{
			qualiId,
			policyId,
			partyId
		});
	}

	public static void ThrowDatabaseError4825(Exception innerException, string qualiId, string policyId, string partyId)
	{
		throw new DatabaseException(qwqhmf.uqylez(qualiId, policyId, partyId), innerException, 4825, new string[]
		{
			qualiId,
			policyId,
			partyId
		});
	}

	/// <summary>
	/// The qualification errors use the PolicyQualificationException, FolderQualificationException
	/// and ObjectQualificationException types, so callers can catch them by the kind of target.
	/// </summary>
	public static void ThrowQualificationError4842(Exception innerException, string qualiName, string policyId)
	{
		throw new PolicyQualificationException(qwqhmf.uqylet(qualiName, policyId), innerException, 4842, new string[]
		{
			qualiName,
			policyId
		});
	}

	public static void ThrowQualificationError4840(Exception innerException, string qualiName, string folderId)
	{
		throw new FolderQualificationException(qwqhmf.uqyler(qualiName, folderId), innerException, 4840, new string[]
		{
			qualiName,
			folderId
		});
	}

	public static void ThrowQualificationError4841(Exception innerException, string qualiName, string objectId)
	{
		throw new ObjectQualificationException(qwqhmf.uqyles(qualiName, objectId), innerException, 4841, new string[]
		{
			qualiName,
			objectId
		});
	}

	public static void ThrowDatabaseError4460(Exception innerException, string id)
	{
		throw new DatabaseException(qwqhmf.uqyldx(id), innerException, 4460, new string[]
		{
			id
		});
	}

	public static void ThrowDatabaseError4461(Exception innerException, string name)
	{
		throw new DatabaseException(qwqhmf.uqyleb(name), innerException, 4461, new string[]
		{
			name
		});
	}

	public static void ThrowDatabaseError4462(Exception innerException, string name)
	{
		throw new DatabaseException(qwqhmf.uqyldz(name), innerException, 4462, new string[]
		{
			name
		});
	}

	public static void ThrowDatabaseError4463(Exception innerException, string name)
	{
		throw new DatabaseException(qwqhmf.uqylea(name), innerException, 4463, new string[]
		{
			name
		});
	}

	public static void ThrowDatabaseError4464(Exception innerException, string id)
	{
		throw new DatabaseException(qwqhmf.uqyldy(id), innerException, 4464, new string[]
		{
			id
		});
	}

	public static void ThrowDatabaseError4465(Exception innerException, string id)
	{
		throw new DatabaseException(qwqhmf.uqylec(id), innerException, 4465, new string[]
		{
			id
		});
	}

	public static void ThrowDatabaseError4466(Exception innerException, string name)
	{
		throw new DatabaseException(qwqhmf.uqylef(name), innerException, 4466, new string[]
		{
			name
		});
	}

	public static void ThrowDatabaseError4467(Exception innerException, string name)
	{
		throw new DatabaseException(qwqhmf.uqyled(name), innerException, 4467, new string[]
		{
			name
		});
	}

	public static void ThrowDatabaseError4468(Exception innerException, string name)
	{
		throw new DatabaseException(qwqhmf.uqylee(name), innerException, 4468, new string[]
		{
			name
		});
	}

	public static void ThrowDatabaseError4471(Exception innerException, string policyId, string objId)
	{
		throw new DatabaseException(qwqhmf.uqyleg(policyId, objId), innerException, 4471, new string[]
		{
			policyId,
			objId
		});
	}

	public static void ThrowDatabaseError4470(Exception innerException, string policyId, string objId)
	{
		throw new DatabaseException(qwqhmf.uqyleh(policyId, objId), innerException, 4470, new string[]
		{
			policyId,
			objId
		});
	}

	public static void ThrowDatabaseError4300(Exception innerException, string id)
	{
		throw new DatabaseException(qwqhmf.uqyldm(id), innerException, 4300, new string[]
		{
			id
		});
	}

	public static void ThrowDatabaseError4301(Exception innerException, string name)
	{
		throw new DatabaseException(qwqhmf.uqyldw(name), innerException, 4301, new string[]
		{
			name
		});
	}

	public static void ThrowDatabaseError4302(Exception innerException, string name)
	{
		throw new DatabaseException(qwqhmf.uqyldu(name), innerException, 4302, new string[]
		{
			name
		});
	}

	public static void ThrowDatabaseError4303(Exception innerException, string name)
	{
		throw new DatabaseException(qwqhmf.uqyldv(name), innerException, 4303, new string[]
		{
			name
		});
	}

	public static void ThrowDatabaseError4304(Exception innerException, string memberName, string teamName)
	{
		throw new DatabaseException(qwqhmf.uqyldt(memberName, teamName), innerException, 4304, new string[]
		{
			memberName,
			teamName
		});
	}

	public static void ThrowDatabaseError4305(Exception innerException, string memberName, string teamName)
	{
		throw new DatabaseException(qwqhmf.uqyldq(memberName, teamName), innerException, 4305, new string[]
		{
			memberName,
			teamName
		});
	}

	public static void ThrowDatabaseError4306(Exception innerException, string memberName, string teamName)
	{
		throw new DatabaseException(qwqhmf.uqylds(memberName, teamName), innerException, 4306, new string[]
		{
			memberName,
			teamName
		});
	}

	public static void ThrowDatabaseError4307(Exception innerException, string memberName, string teamName)
	{
		throw new DatabaseException(qwqhmf.uqyldr(memberName, teamName), innerException, 4307, new string[]
		{
			memberName,
			teamName
		});
	}

	public static void ThrowDatabaseError4320(Exception innerException, string id)
	{
		throw new DatabaseException(qwqhmf.uqylgq(id), innerException, 4320, new string[]
		{
			id
		});
	}

	public static void ThrowDatabaseError4321(Exception innerException, string name)
	{
		throw new DatabaseException(qwqhmf.uqylgr(name), innerException, 4321, new string[]
		{
			name
		});
	}

	public static void ThrowDatabaseError4322(Exception innerException, string id)
	{
		throw new DatabaseException(qwqhmf.uqylgl(id), innerException, 4322, new string[]
		{
			id
		});
	}

	public static void ThrowDatabaseError4323(Exception innerException, string name)
	{
		throw new DatabaseException(qwqhmf.uqylgm(name), innerException, 4323, new string[]
		{
			name
		});
	}

	public static void ThrowDatabaseError4324(Exception innerException, string id)
	{
		throw new DatabaseException(qwqhmf.uqylaa(id), innerException, 4324, new string[]
		{
			id
		});
	}

	public static void ThrowDatabaseError4325(Exception innerException, string name)
	{
		throw new DatabaseException(qwqhmf.uqylab(name), innerException, 4325, new string[]
		{
			name
		});
	}

	public static void ThrowDatabaseError4326(Exception innerException, string id)
	{
		throw new DatabaseException(qwqhmf.uqylgc(id), innerException, 4326, new string[]
		{
			id
		});
	}

	public static void ThrowDatabaseError4327(Exception innerException, string name)
	{
		throw new DatabaseException(qwqhmf.uqylgd(name), innerException, 4327, new string[]
		{
			name
		});
	}

	public static void ThrowDatabaseError4340(Exception innerException, string name)
	{
		throw new DatabaseException(qwqhmf.uqyldn(name), innerException, 4340, new string[]
		{
			name
		});
	}

	public static void ThrowDatabaseError4500(Exception innerException, string id)
	{
		throw new DatabaseException(qwqhmf.uqylgs(id), innerException, 4500, new string[]
		{
			id
		});
	}

	public static void ThrowDatabaseError4501(Exception innerException, string name)
	{
		throw new DatabaseException(qwqhmf.uqylgw(name), innerException, 4501, new string[]
		{
			name
		});
	}

	public static void ThrowDatabaseError4502(Exception innerException, string name)
	{
		throw new DatabaseException(qwqhmf.uqylgu(name), innerException, 4502, new string[]
		{
			name
		});
	}

	public static void ThrowDatabaseError4503(Exception innerException, string name)
	{
		throw new DatabaseException(qwqhmf.uqylgv(name), innerException, 4503, new string[]
		{
			name
		});
	}

	public static void ThrowDatabaseError4504(Exception innerException, string name)
	{
		throw new DatabaseException(qwqhmf.uqylgy(name), innerException, 4504, new string[]
		{
			name
		});
	}

	public static void ThrowDatabaseError4505(Exception innerException)
	{
		throw new DatabaseException(qwqhmf.rpkxqn, innerException, 4505, new string[0]);
	}

	public static void ThrowDatabaseError4506(Exception innerException, string name)
	{
		throw new DatabaseException(qwqhmf.uqylgx(name), innerException, 4506, new string[]
		{
			name
		});
	}

	public static void ThrowModelError3100(Exception innerException, string id)
	{
		throw new ModelException(qwqhmf.uqykzk(id), innerException, 3100, new string[]
		{
			id
		});
	}

	public static void ThrowModelError3101(Exception innerException, string uuid)
	{
		throw new ModelException(qwqhmf.uqykzm(uuid), innerException, 3101, new string[]
		{
			uuid
		});
	}

	public static void ThrowModelError3102(Exception innerException, string uuid)
	{
		throw new ModelException(qwqhmf.uqykzn(uuid), innerException, 3102, new string[]
		{
			uuid
		});
	}

	public static void ThrowModelError3103(Exception innerException, string uuid)
	{
		throw new ModelException(qwqhmf.uqykzo(uuid), innerException, 3103, new string[]
		{
			uuid
		});
	}

	public static void ThrowModelError3120(Exception innerException, string objectId, long version)
	{
		// This overload of ModelException is built without the innerException argument, so that
		// parameter has no effect here.
		throw new ModelException(qwqhmf.uqylay(objectId, version), 3120, new string[]
		{
			objectId,
			version.ToString(CultureInfo.InvariantCulture)
		});
	}

	public static void ThrowModelError3121(Exception innerException, string objectId, long version)
	{
		// This is built like 3120 and also leaves innerException out of the exception.
		throw new ModelException(qwqhmf.uqylaz(objectId, version), 3121, new string[]
		{
			objectId,
			version.ToString(CultureInfo.InvariantCulture)
		});
	}

	public static void ThrowModelError3200(Exception innerException, string id)
	{
		throw new ModelException(qwqhmf.uqylaq(id), innerException, 3200, new string[]
		{
			id
		});
	}

	public static void ThrowModelError3201(Exception innerException, string name)
	{
		throw new ModelException(qwqhmf.uqylau(name), innerException, 3201, new string[]
		{
			name
		});
	}

	public static void ThrowModelError3202(Exception innerException, string name)
	{
		throw new ModelException(qwqhmf.uqylas(name), innerException, 3202, new string[]
		{
			name
		});
	}

	public static void ThrowModelError3210(Exception innerException)
	{
		throw new ModelException(qwqhmf.rpkxqc, innerException, 3210, new string[0]);
	}

	public static void ThrowModelError3220(Exception innerException, string name)
	{
		throw new ModelException(qwqhmf.uqylat(name), innerException, 3220, new string[]
		{
			name
		});
	}

	public static void ThrowModelError3221(Exception innerException, string name)
	{
		throw new ModelException(qwqhmf.uqylav(name), innerException, 3221, new string[]
		{
			name
		});
	}

	/// <summary>
	/// The block size is the only argument and is formatted with the invariant culture.
	/// </summary>
	public static void ThrowModelError3222(Exception innerException, int blockSize)
	{
		throw new ModelException(qwqhmf.uqylar(blockSize), innerException, 3222, new string[]
		{
			blockSize.ToString(CultureInfo.InvariantCulture)
		});
	}

	/// <summary>
	/// Code 1300 is the null-parameter error that the Check methods above raise. The argument is
	/// the parameter name.
	/// </summary>
	public static void ThrowParameterNull(Exception innerException, string paramName)
	{
		throw new IceNetRuntimeException(qwqhmf.uqyldj(paramName), innerException, 1300, new string[]
		{
			paramName
		});
	}

	/// <summary>
	/// Code 1301 is the empty-parameter error. It is raised for both empty strings and empty
	/// arrays.
	/// </summary>
	public static void ThrowParameterEmpty(Exception innerException, string paramName)
	{
		throw new IceNetRuntimeException(qwqhmf.uqyldi(paramName), innerException, 1301, new string[]
		{
			paramName
		});
	}

	/// <summary>
	/// lengthLimit appears in the arguments as an invariant-culture integer string.
	/// </summary>
	public static void ThrowRuntimeError1304(Exception innerException, string paramName, int lengthLimit)
	{
		throw new IceNetRuntimeException(qwqhmf.uqyldk(paramName, lengthLimit), innerException, 1304, new string[]
		{
			paramName,
			lengthLimit.ToString(CultureInfo.InvariantCulture)
		});
	}

	public static void ThrowRuntimeError1302(Exception innerException, string paramName, string localizedMessage)
	{
		// The caller supplies text that is already localized, so it is used as the message as
		// given. The parameter name is stored only in the argument list.
		throw new IceNetRuntimeException(localizedMessage, innerException, 1302, new string[]
		{
			paramName,
			localizedMessage
		});
	}

	public static void ThrowRuntimeError1303(Exception innerException, string paramName, int invalidChar)
	{
		// The code point is written as invariant uppercase hex with at least two digits, so 9
		// becomes "0x09" and 0x1F600 becomes "0x1F600". The same string goes into both the message
		// and the argument list, so logs and localized text agree.
		string invalidCharHex = string.Format(CultureInfo.InvariantCulture, "0x{0:X2}", new object[]
		{
			invalidChar
		});
		throw new IceNetRuntimeException(qwqhmf.uqyldl(paramName, invalidCharHex), innerException, 1303, new string[]
		{
			paramName,
			invalidCharHex
		});
	}

	public static void ThrowDatabaseError4600(Exception innerException, string message)
	{
		throw new DatabaseException(qwqhmf.uqylgh(message), innerException, 4600, new string[]
		{
			message
		});
	}

	public static void ThrowDatabaseError4601(Exception innerException)
	{
		throw new DatabaseException(qwqhmf.rpkxqe, innerException, 4601, new string[0]);
	}

	public static void ThrowDatabaseError4602(Exception innerException, string message)
	{
		throw new DatabaseException(qwqhmf.uqylgj(message), innerException, 4602, new string[]
		{
			message
		});
	}

	public static void ThrowDatabaseError4603(Exception innerException, string message)
	{
		throw new DatabaseException(qwqhmf.uqylgk(message), innerException, 4603, new string[]
		{
			message
		});
	}

	public static void ThrowDatabaseError4604(Exception innerException, string message)
	{
		throw new DatabaseException(qwqhmf.uqylgi(message), innerException, 4604, new string[]
		{
			message
		});
	}

	/// <summary>
	/// The Create variants return the exception without throwing it, for callers that need to throw
	/// the exception themselves or store it. The matching Throw method delegates here, so both
	/// produce identical exceptions.
	/// </summary>
	public static DatabaseException CreateDatabaseError4700(Exception innerException, string queryName, string message)
	{
		return new DatabaseException(qwqhmf.uqylfc(queryName, message), innerException, 4700, new string[]
		{
			queryName,
			message
		});
	}

	public static void ThrowDatabaseError4700(Exception innerException, string queryName, string message)
	{
		throw ExceptionHelper.CreateDatabaseError4700(innerException, queryName, message);
	}

	public static void ThrowDatabaseError4701(Exception innerException, string queryName, string message)
	{
		throw new DatabaseException(qwqhmf.uqylfb(queryName, message), innerException, 4701, new string[]
		{
			queryName,
			message
		});
	}

	public static void ThrowLicenseError1100(Exception innerException, string filePath)
	{
		throw new LicenseException(qwqhmf.uqylak(filePath), innerException, 1100, new string[]
		{
			filePath
		});
	}

	public static void ThrowLicenseError1101(Exception innerException, string filePath)
	{
		throw new LicenseException(qwqhmf.uqylaj(filePath), innerException, 1101, new string[]
		{
			filePath
		});
	}

	public static void ThrowLicenseError1102(Exception innerException, string filePath)
	{
		throw new LicenseException(qwqhmf.uqylai(filePath), innerException, 1102, new string[]
		{
			filePath
		});
	}

	public static void ThrowLicenseError1103(Exception innerException, string have, string need)
	{
		throw new LicenseException(qwqhmf.uqylap(have, need), innerException, 1103, new string[]
		{
			have,
			need
		});
	}

	public static void ThrowLicenseError1104(Exception innerException)
	{
		throw new LicenseException(qwqhmf.rpkxpx, innerException, 1104, new string[0]);
	}

	public static void ThrowLicenseError1105(Exception innerException, string missingInformation)
	{
		throw new LicenseException(qwqhmf.uqylan(missingInformation), innerException, 1105, new string[]
		{
			missingInformation
		});
	}

	public static void ThrowLicenseError1106(Exception innerException)
	{
		throw new LicenseException(qwqhmf.rpkxqa, innerException, 1106, new string[0]);
	}

	public static void ThrowLicenseError1107(Exception innerException)
	{
		throw new LicenseException(qwqhmf.rpkxqb, innerException, 1107, new string[0]);
	}

	public static void ThrowLicenseError1108(Exception innerException)
	{
		throw new LicenseException(qwqhmf.rpkxpz, innerException, 1108, new string[0]);
	}

	public static void ThrowLicenseError1109(Exception innerException, DateTime expiration)
	{
		// The DateTime goes to the message resource as it is, but the argument list holds it
		// formatted by the shared date formatter.
		throw new LicenseException(qwqhmf.uqylaf(expiration), innerException, 1109, new string[]
		{
			qwqhkk.pypmsx(expiration)
		});
	}

	public static void ThrowLicenseError1113(Exception innerException, DateTime startDate)
	{
		throw new LicenseException(qwqhmf.uqylao(startDate), innerException, 1113, new string[]
		{
			qwqhkk.pypmsx(startDate)
		});
	}

	public static void ThrowLicenseError1110(Exception innerException)
	{
		throw new LicenseException(qwqhmf.rpkxpy, innerException, 1110, new string[0]);
	}

	public static LicenseException CreateLicenseError1111(Exception innerException)
	{
		return new LicenseException(qwqhmf.rpkxpw, innerException, 1111, new string[0]);
	}

	public static void ThrowLicenseError1111(Exception innerException)
	{
		throw ExceptionHelper.CreateLicenseError1111(innerException);
	}

	public static void ThrowLicenseError1112(Exception innerException, string partyName)
	{
		throw new LicenseException(qwqhmf.uqylae(partyName), innerException, 1112, new string[]
		{
			partyName
		});
	}

	/// <summary>
	/// This throws the same exception that CreateLicenseError1120 builds. have and need are stored
	/// in the arguments as invariant strings.
	/// </summary>
	public static void ThrowLicenseError1120(Exception innerException, int have, int need)
	{
		throw ExceptionHelper.CreateLicenseError1120(innerException, have, need);
	}

	public static LicenseException CreateLicenseError1120(Exception innerException, int have, int need)
	{
		return new LicenseException(qwqhmf.uqylam(have, need), innerException, 1120, new string[]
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
		return new LicenseException(qwqhmf.uqylal(have, need), innerException, 1121, new string[]
		{
			have.ToString(CultureInfo.InvariantCulture),
			need.ToString(CultureInfo.InvariantCulture)
		});
	}

	public static void ThrowLicenseError1140(Exception innerException, string featureName, int have, int need)
	{
		throw new LicenseException(qwqhmf.uqylag(featureName, have, need), innerException, 1140, new string[]
		{
			featureName,
			have.ToString(CultureInfo.InvariantCulture),
			need.ToString(CultureInfo.InvariantCulture)
		});
	}

	/// <summary>
	/// This is the code 1141 error thrown by CheckFeatureLicensed.
	/// </summary>
	public static void ThrowFeatureNotLicensed(Exception innerException, string featureName)
	{
		throw new LicenseException(qwqhmf.uqylah(featureName), innerException, 1141, new string[]
		{
			featureName
		});
	}

	public static void ThrowLicenseError1114(Exception innerException)
	{
		throw new LicenseException(qwqhmf.rpkxpv, innerException, 1114, new string[0]);
	}

	/// <summary>
	/// Configuration error 1200 puts the caller's message into a localized template and also keeps
	/// the raw message as the only argument.
	/// </summary>
	public static ConfigurationException CreateConfigurationError1200(Exception innerException, string message)
	{
		return new ConfigurationException(qwqhmf.uqykzd(message), innerException, 1200, new string[]
		{
			message
		});
	}

	public static void ThrowConfigurationError1200(Exception innerException, string message)
	{
		throw ExceptionHelper.CreateConfigurationError1200(innerException, message);
	}

	public static void ThrowAuthenticationError4400(Exception innerException)
	{
		throw new AuthenticationException(qwqhmf.rpkxpt, innerException, 4400, new string[0]);
	}

	public static void ThrowAuthenticationError4401(Exception innerException, string userName, DateTime expirationUtc)
	{
		// The expiration is formatted once for the message and once for the arguments, using the
		// same formatter, so the two strings match.
		throw new AuthenticationException(qwqhmf.uqykyh(userName, qwqhkk.pypmsx(expirationUtc)), innerException, 4401, new string[]
		{
			userName,
			qwqhkk.pypmsx(expirationUtc)
		});
	}

	public static void ThrowAuthenticationError4410(Exception innerException, string name)
	{
		throw new AuthenticationException(qwqhmf.uqykyk(name), innerException, 4410, new string[]
		{
			name
		});
	}

	public static void ThrowAuthenticationError4411(Exception innerException, string name)
	{
		throw new AuthenticationException(qwqhmf.uqykyi(name), innerException, 4411, new string[]
		{
			name
		});
	}

	/// <summary>
	/// Each authorization error 4421–4426 uses a separate exception type for its target kind. The
	/// have and need values are recorded as invariant integers.
	/// </summary>
	public static void ThrowAuthorizationError4421(Exception innerException, string folderId, int have, int need)
	{
		throw new FolderAuthorizationException(qwqhmf.uqykym(folderId, have, need), innerException, 4421, new string[]
		{
			folderId,
			have.ToString(CultureInfo.InvariantCulture),
			need.ToString(CultureInfo.InvariantCulture)
		});
	}

	public static void ThrowAuthorizationError4422(Exception innerException, string objectId, int have, int need)
	{
		throw new ObjectAuthorizationException(qwqhmf.uqykyo(objectId, have, need), innerException, 4422, new string[]
		{
			objectId,
			have.ToString(CultureInfo.InvariantCulture),
			need.ToString(CultureInfo.InvariantCulture)
		});
	}

	public static void ThrowAuthorizationError4423(Exception innerException, string packageName, int have, int need)
	{
		throw new PackageAuthorizationException(qwqhmf.uqykyp(packageName, have, need), innerException, 4423, new string[]
		{
			packageName,
			have.ToString(CultureInfo.InvariantCulture),
			need.ToString(CultureInfo.InvariantCulture)
		});
	}

	public static void ThrowAuthorizationError4424(Exception innerException, string profileName, int have, int need)
	{
		throw new ProfileAuthorizationException(qwqhmf.uqykys(profileName, have, need), innerException, 4424, new string[]
		{
			profileName,
			have.ToString(CultureInfo.InvariantCulture),
			need.ToString(CultureInfo.InvariantCulture)
		});
	}

	public static void ThrowAuthorizationError4425(Exception innerException, string partyName, int have, int need)
	{
		throw new PartyAuthorizationException(qwqhmf.uqykyq(partyName, have, need), innerException, 4425, new string[]
		{
			partyName,
			have.ToString(CultureInfo.InvariantCulture),
			need.ToString(CultureInfo.InvariantCulture)
		});
	}

	public static void ThrowAuthorizationError4426(Exception innerException, string policyName, int have, int need)
	{
		throw new PolicyAuthorizationException(qwqhmf.uqykyr(policyName, have, need), innerException, 4426, new string[]
		{
			policyName,
			have.ToString(CultureInfo.InvariantCulture),
			need.ToString(CultureInfo.InvariantCulture)
		});
	}

	/// <summary>
	/// 4440 reuses the party authorization type but carries two names and no have/need values.
	/// </summary>
	public static void ThrowAuthorizationError4440(Exception innerException, string profileName, string partyName)
	{
		throw new PartyAuthorizationException(qwqhmf.uqykyl(profileName, partyName), innerException, 4440, new string[]
		{
			profileName,
			partyName
		});
	}

	public static IceNetXmlException CreateXmlError1400(Exception innerException, string message)
	{
		// The XML error uses the caller's message as it is, with no localized template and no
		// arguments.
		return new IceNetXmlException(message, innerException, 1400, new string[0]);
	}

	public static void ThrowXmlError1400(Exception innerException, string message)
	{
		throw ExceptionHelper.CreateXmlError1400(innerException, message);
	}
}
