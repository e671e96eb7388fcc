/*
 * Static helpers that validate arguments and build or raise the SDK's exceptions. Parameter checks
 * forward to CoreImpl.Base.DatabaseImplUtil, the business-object and configuration errors forward
 * to ExceptionHelper, and the two service-parameter errors throw IceNetServiceException directly.
 * Methods named Create return an exception for the caller to throw, as does ThrowSystemException
 * despite its name. GetCompleteMessage and BuildCompleteStackTrace flatten an exception chain
 * through BuildMessages.
 */
using System;
using RaltaDor.IceNet.Core;
using RaltaDor.IceNet.Sdk.Service;
using RaltaDor.IceNet.Core.Model;

namespace RaltaDor.IceNet.Sdk.Utils
{
	public static class ExceptionUtils
	{
		public static void Touch(this Exception ex) {}

		/// <summary>
		/// Builds complete message from the ex.Message and inner exception(s) messsages.
		/// </summary>
		public static string GetCompleteMessage(Exception ex)
		{
			return BuildMessages(ex, false);
		}

		/// <summary>
		/// Builds complete stack trace from the ex.Message and inner exception(s) stack traces.
		/// </summary>
		public static string BuildCompleteStackTrace(Exception ex)
		{
			return BuildMessages(ex, true);
		}

		public static void CheckParamNotNull(string paramName, string paramValue, bool checkNotEmpty)
		{
			CoreImpl.Base.DatabaseImplUtil.CheckString(paramName, paramValue, checkNotEmpty);
		}

		public static void CheckParamNotNull(string paramName, Object pParam)
		{
			CoreImpl.Base.DatabaseImplUtil.CheckNotNull(paramName, pParam);
		}

		/// <summary>
		/// Without a checkNotEmpty argument, this overload passes false for it to CheckArray.
		/// </summary>
		public static void CheckParamNotNull<T>(string paramName, T[] aParam, Action<T, int> dCheckItem)
		{
			CoreImpl.Base.DatabaseImplUtil.CheckArray<T>(paramName, aParam, false, dCheckItem);
		}

		public static void CheckParamNotNull<T>(string paramName, T[] aParam, bool checkNotEmpty, Action<T, int> dCheckItem)
		{
			CoreImpl.Base.DatabaseImplUtil.CheckArray<T>(paramName, aParam, checkNotEmpty, dCheckItem);
		}

		public static void ThrowBoObjectIdMismatchOnAttrUpdate(
			string objectId,
			string attrStructureId)
		{
			// The business-object errors pass null as the inner exception and hand their arguments
			// to the numbered ExceptionHelper methods.
			ExceptionHelper.ThrowRuntimeError3041(null, objectId, attrStructureId);
		}

		public static void ThrowBoModelMismatchObjTypeNameAttrDefNameNotFound(
			string objTypeName,
			string attrDefName)
		{
			ExceptionHelper.ThrowRuntimeError3042(null, objTypeName, attrDefName);
		}

		public static void ThrowBoRelationshipCardinalityMissingReference(
			string objectId,
			string objTypeName,
			string targetObjTypeName,
			string relTypeName,
			RelDirection direction
			)
		{
			ExceptionHelper.ThrowRuntimeError3043(null, objectId, objTypeName, targetObjTypeName, relTypeName, direction);
		}

		public static void ThrowBoRelationshipCardinalityMoreThanOneReference(
			string objectId,
			string objTypeName,
			string targetObjTypeName,
			string relTypeName,
			RelDirection direction
			)
		{
			ExceptionHelper.ThrowRuntimeError3044(null, objectId, objTypeName, targetObjTypeName, relTypeName, direction);
		}

		public static void ThrowBoModelMismatchObjectTableAttributeStructure(
			string objTypeName,
			int columnsExpected,
			int columnsActual
			)
		{
			ExceptionHelper.ThrowRuntimeError3045(null, objTypeName, columnsExpected, columnsActual);
		}

		public static void ThrowBoObjectAdditionalTableAttributesMismatch(
			string objTypeName,
			string attrDefName
			)
		{
			ExceptionHelper.ThrowRuntimeError3046(null, objTypeName, attrDefName);
		}

		public static void ThrowServiceRequiredInputParameterMissing(
			string parameterName)
		{
			// The service errors carry a message built by CoreTexts, a numeric code and the
			// parameter name as the only argument.
			throw new IceNetServiceException(
				CoreTexts.E_ServiceRequiredInputParameterMissing(parameterName),
				1620, new string[] {parameterName});
		}

		public static void ThrowServiceRequiredOutputParameterMissing(string parameterName)
		{
			throw new IceNetServiceException(
				CoreTexts.E_ServiceRequiredOutputParameterMissing(parameterName),
				1621, new string[] {parameterName});
		}

		public static void ThrowConfigurationError(Exception innerException, string message)
		{
			ExceptionHelper.ThrowConfigurationError1200(innerException, message);
		}

		/// <summary>
		/// Same as ThrowConfigurationError; both end in
		/// ExceptionHelper.ThrowConfigurationError1200.
		/// </summary>
		public static void ThrowConfigException(Exception innerException, string message)
		{
			ThrowConfigurationError(innerException, message);
		}

		/// <summary>
		/// Returns the exception without throwing it; the overload that takes a message is the one
		/// used by ThrowInternalError, CreateFatalError and ThrowSystemException.
		/// </summary>
		public static Exception CreateInternalError(Exception innerException)
		{
			return ExceptionHelper.CreateRuntimeError1000(innerException);
		}

		public static Exception CreateInternalError(Exception innerException, string message)
		{
			return ExceptionHelper.CreateRuntimeError1001(innerException, message);
		}

		public static void ThrowInternalError(Exception innerException, string message)
		{
			throw CreateInternalError(innerException, message);
		}

		/// <summary>
		/// A fatal error is an internal error with no inner exception.
		/// </summary>
		public static Exception CreateFatalError(string message)
		{
			return CreateInternalError(null, message);
		}

		/// <summary>
		/// Only builds and returns the exception through CreateInternalError, so the caller still
		/// has to throw it.
		/// </summary>
		public static Exception ThrowSystemException(Exception innerException, string message)
		{
			return CreateInternalError(innerException, message);
		}

		public static Exception CreateApplicationException(string message)
		{
			return new ApplicationException(message);
		}

		/// <summary>
		/// Messages (or, with stack traces, the full text) of the exception and its inner ones, outermost first.
		/// </summary>
		private static string BuildMessages(Exception ex, bool withStackTrace)
		{
			var sb = new System.Text.StringBuilder();
			// Walks from the outermost exception inward. Messages are joined by one space, so an
			// outer "A" with an inner "B" gives "A B". With stack traces, each level is type name,
			// message and stack trace, joined by a new line and "---> ". A null exception gives an
			// empty string.
			for (Exception e = ex; e != null; e = e.InnerException)
			{
				if (sb.Length > 0) sb.Append(withStackTrace ? Environment.NewLine + "---> " : " ");
				sb.Append(withStackTrace ? e.GetType().FullName + ": " + e.Message + Environment.NewLine + e.StackTrace : e.Message);
			}
			return sb.ToString();
		}
	}
}
