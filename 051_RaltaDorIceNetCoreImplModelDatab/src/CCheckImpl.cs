using System;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Database.Implementation;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.CoreImpl.Model.Base;


namespace RaltaDor.IceNet.CoreImpl.Model.Database
{
	/// <summary>Throws the exception for a matched database error code.</summary>
	public delegate void ThrowCallback();

	/// <summary>
	/// Shared parameter checks and database error mapping. Every check throws on failure and
	/// returns normally on success.
	/// </summary>
	public static class CCheckImpl
	{
		// Control characters other than tab, line feed and carriage return are not valid in text.
		private static readonly char[] InvalidTextChars = Enumerable.Range(0, 32).Where(c => c != 9 && c != 10 && c != 13).Select(c => (char)c).ToArray();

		// **** EXCEPTION MANAGEMENT FW ****

		/// <summary>
		/// Checks an exception thrown by DIADATA by comparing the specified error code
		/// to the actual error code thrown by DIADATA.
		/// </summary>
		/// <param name="ex">
		/// The exception to check.
		/// </param>
		/// <param name="errorCode">
		/// The expected error code.
		/// </param>
		/// <param name="dThrow">
		/// The callback to invoke on error code match allowing the callee to throw an exception
		/// indicating the error.
		/// </param>
		public static void CheckException(DatabaseImplException ex, DatabaseImplErrorCode errorCode, ThrowCallback dThrow)
		{
			// Returns without doing anything when the codes differ. Callers chain several of these
			// checks and then call LogAndThrow as the fallback.
			if (ex.InternalErrorCode == errorCode)
			{
				dThrow();
			}
		}

		/// <summary>
		/// Checks low-level exception occurring in data access code block protected by transaction logic.
		/// Checks for 'fatal' and 'lock busy' exceptions and throws the according runtime exception.
		/// Any other exception will be passed on as a database exception.
		/// </summary>
		/// <param name="ex">
		/// Check this exception.
		/// </param>
		public static void LogAndThrow(DatabaseImplException ex)
		{
			// Lock errors map to their own runtime exceptions. Every other code becomes a database
			// exception.
			if (ex.InternalErrorCode == DatabaseImplErrorCode.Deadlock)
			{
				ExceptionHelper.ThrowDatabaseError4003(ex, ex.Message);
			}
			else if (ex.InternalErrorCode == DatabaseImplErrorCode.Timeout)
			{
				ExceptionHelper.ThrowDatabaseError4001(ex, ex.Message);
			}

			// Reached only if neither lock case throws, so every call ends in an exception.
			throw new DatabaseException(ex.Message, ex);
		}

		// **** PARAMETER CHECK FW ****

		/// <summary>
		/// Checks whether a parameter is <c>null</c>. If it is throw appropriate runtime exception.
		/// </summary>
		/// <param name="paramName">
		/// Parameter name.
		/// </param>
		/// <param name="pParam">
		/// Parameter value.
		/// </param>
		public static void CheckParamNotNull(string paramName, object pParam)
		{
			if (pParam == null)
			{
				ExceptionHelper.ThrowParameterNull(null, paramName);
			}
		}

		/// <summary>
		/// Checks whether a string parameter is <c>null</c> or empty. If it is throw appropriate
		/// runtime exception.
		/// </summary>
		/// <param name="paramName">
		/// Parameter name.
		/// </param>
		/// <param name="paramValue">
		/// Parameter value.
		/// </param>
		/// <param name="checkNotEmpty">
		/// Set to <c>true</c> to check for non-empty value, too.
		/// </param>
		public static void CheckParamNotNull(string paramName, string paramValue, bool checkNotEmpty)
		{
			CheckParamNotNull(paramName, paramValue);

			// Empty means only "". A whitespace-only string passes.
			if (checkNotEmpty && (paramValue == ""))
			{
				ExceptionHelper.ThrowParameterEmpty(null, paramName);
			}
		}

		/// <summary>
		/// Checks whether an array parameter is <c>null</c> and calls the item check for
		/// each of its items. Throws appropriate runtime exception if checks fail.
		/// </summary>
		/// <typeparam name="T">
		/// Type of array element.
		/// </typeparam>
		/// <param name="paramName">
		/// Parameter name.
		/// </param>
		/// <param name="aParam">
		/// Parameter value.
		/// </param>
		/// <param name="checkNotEmpty">
		/// Set to <c>true</c> to check for non-empty value
		/// (<c>null</c> or empty array will be treated as error).
		/// </param>
		/// <param name="dCheckItem">
		/// Parameter check callback. Called once for each item in passed array <b>after</b>
		/// <c>null</c> and (optionally) empty array check. Allows caller to implement its own
		/// parameter check logic on per-item-base.
		/// </param>
		public static void CheckParamNotNull<T>(string paramName, T[] aParam,
			bool checkNotEmpty, Action<T, int> dCheckItem)
		{
			CheckParamNotNull(paramName, aParam);

			// With checkNotEmpty false, an empty array passes and the item callback is never
			// called.
			if (checkNotEmpty && (aParam.Length == 0))
			{
				ExceptionHelper.ThrowParameterEmpty(null, paramName);
			}

			for (int i = 0; i < aParam.Length; i++)
			{
				// The callback gets each item and its index, so it can name the failing position.
				dCheckItem(aParam[i], i);
			}
		}

		/// <summary>
		/// Checks whether string parameter is <c>null</c> and wether it is to long. If one
		/// of these checks fails throw appropriate runtime exception.
		/// </summary>
		/// <param name="paramName">
		/// Parameter name.
		/// </param>
		/// <param name="paramValue">
		/// Parameter value.
		/// </param>
		/// <param name="lengthLimit">
		/// Maximum length allowed.
		/// </param>
		public static void CheckParamNotTooLong(string paramName, string paramValue, int lengthLimit)
		{
			CheckParamNotNull(paramName, paramValue);

			// The limit is inclusive. A value exactly lengthLimit characters long passes.
			if (paramValue.Length > lengthLimit)
			{
				ExceptionHelper.ThrowRuntimeError1304(null, paramName, lengthLimit);
			}
		}

		/// <summary>
		/// Checks whether string parameter has valid characters for a file name.
		/// If check fails throw appropriate runtime exception.
		/// </summary>
		/// <param name="paramName">
		/// Parameter name.
		/// </param>
		/// <param name="paramValue">
		/// Parameter value.
		/// </param>
		public static void CheckParamHasValidFileName(string paramName, string paramValue)
		{
			if (paramValue.IndexOfAny(System.IO.Path.GetInvalidFileNameChars()) >= 0)
			{
				// The error carries the value itself, not the parameter name.
				ExceptionHelper.ThrowRuntimeError1302(null, paramName, paramValue);
			}
		}

		/// <summary>
		/// Checks if string parameter has valid Vault name.
		/// If check fails throw appropriate runtime exception.
		/// </summary>
		/// <param name="name">
		/// Check name.
		/// </param>
		public static void CheckParamHasValidVaultName(string name)
		{
			if (!RaltaDor.IceNet.CoreImpl.Base.DbHelper.IsValidName(name))
			{
				ExceptionHelper.ThrowRuntimeError1302(null, "name", name);
			}
		}

		/// <summary>
		/// Checks whether string parameter is <c>null</c> and whether it has valid characters.
		/// If check fails throw appropriate runtime exception.
		/// </summary>
		/// <param name="paramName">
		/// Parameter name.
		/// </param>
		/// <param name="paramValue">
		/// Parameter value.
		/// </param>
		public static void CheckParamHasValidChars(string paramName, string paramValue)
		{
			// A null value is reported as a null parameter before the character check runs.
			CheckParamNotNull(paramName, paramValue, false);

			int lPosition;
			if ((lPosition = paramValue.IndexOfAny(InvalidTextChars)) >= 0)
			{
				// The error reports the invalid character that the check found.
				ExceptionHelper.ThrowRuntimeError1303(null, paramName, paramValue[lPosition]);
			}
		}

		/// <summary>
		/// Checks whether a package is editable.
		/// Will throw a appropriate runtime exception if package is not editable.
		/// </summary>
		/// <param name="pPackage">
		/// Package to check.
		/// </param>
		public static void CheckParamPackageIsEditable(IPackage pPackage)
		{
			// Only the package named "Core" is restricted. All other packages always count as
			// editable.
			if (pPackage.Name == "Core")
			{
				var pPackageImpl = (aqdjti)pPackage;
				if (!pPackageImpl.Repository.IsXpmAvailable)
				{
					ExceptionHelper.ThrowModelError2203(null, "Core");
				}
			}
		}

		// **** CALLER IDENTIFICATION ****

		/// <summary>
		/// Gets the current caller as a string.
		/// <para>
		/// Supports interface implementation classes: If the caller implements an interface method,
		/// the interface name is included in the caller name.
		/// </para>
		/// </summary>
		/// <returns>
		/// The name of the calling method.
		/// </returns>
		public static string GetCallerMethod()
		{
			// Frame 1 is the method that called GetCallerMethod, not this method itself.
			MethodBase lMethod = new StackTrace().GetFrame(1).GetMethod();

			var result = lMethod.DeclaringType.Name + "." + lMethod.Name;

			// If the method implements a method of more than one interface, the interface found
			// last in the loop wins.
			foreach (var lInterface in lMethod.DeclaringType.GetInterfaces())
			{
				InterfaceMapping interfaceMap = lMethod.DeclaringType.GetInterfaceMap(lInterface);

				int index = Array.IndexOf<MethodBase>(interfaceMap.TargetMethods, lMethod);

				if (index >= 0)
				{
					MethodBase interfaceMethod = interfaceMap.InterfaceMethods[index];
					// For an interface implementation, the result is "Interface.Method" instead of
					// "Class.Method".
					result = lInterface.Name + "." + interfaceMethod.Name;
				}
			}

			return result;
		}
	}
}
