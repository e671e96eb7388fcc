using System;
using RaltaDor.IceNet.Sdk.Service;
using RaltaDor.IceNet.Core.Model;

namespace RaltaDor.IceNet.Sdk.Utils
{
	public static class ExceptionUtils
	{
		/// <summary>
		/// Does nothing with the exception; callers can pass a caught exception here to reference
		/// it.
		/// </summary>
		public static void Touch(Exception ex) {}

		/// <summary>
		/// Builds complete message from the ex.Message and inner exception(s) messsages.
		/// </summary>
		public static string GetCompleteMessage(Exception ex)
		{
			return RaltaDor.IceNet.SdkCore.Utils.ExceptionUtils.GetCompleteMessage(ex);
		}

		/// <summary>
		/// Builds complete stack trace from the ex.Message and inner exception(s) stack traces.
		/// </summary>
		public static string BuildCompleteStackTrace(Exception ex)
		{
			return RaltaDor.IceNet.SdkCore.Utils.ExceptionUtils.BuildCompleteStackTrace(ex);
		}

		/// <summary>
		/// With checkNotEmpty true, an empty string is rejected as well as null.
		/// </summary>
		public static void CheckParamNotNull(string paramName, string paramValue, bool checkNotEmpty)
		{
			RaltaDor.IceNet.SdkCore.Utils.ExceptionUtils.CheckParamNotNull(paramName, paramValue, checkNotEmpty);
		}

		public static void CheckParamNotNull(string paramName, Object pParam)
		{
			RaltaDor.IceNet.SdkCore.Utils.ExceptionUtils.CheckParamNotNull(paramName, pParam);
		}

		/// <summary>
		/// dCheckItem is called for each element with its index so callers can validate items.
		/// </summary>
		public static void CheckParamNotNull<T>(string paramName, T[] aParam, Action<T, int> dCheckItem)
		{
			RaltaDor.IceNet.SdkCore.Utils.ExceptionUtils.CheckParamNotNull<T>(paramName, aParam, dCheckItem);
		}

		public static void CheckParamNotNull<T>(string paramName, T[] aParam, bool checkNotEmpty, Action<T, int> dCheckItem)
		{
			RaltaDor.IceNet.SdkCore.Utils.ExceptionUtils.CheckParamNotNull<T>(paramName, aParam, checkNotEmpty, dCheckItem);
		}

		public static void ThrowBoObjectIdMismatchOnAttrUpdate(
			string objectId,
			string attrStructureId)
		{
			RaltaDor.IceNet.SdkCore.Utils.ExceptionUtils.ThrowBoObjectIdMismatchOnAttrUpdate(objectId, attrStructureId);
		}

		public static void ThrowBoModelMismatchObjTypeNameAttrDefNameNotFound(
			string objTypeName,
			string attrDefName)
		{
			RaltaDor.IceNet.SdkCore.Utils.ExceptionUtils.ThrowBoModelMismatchObjTypeNameAttrDefNameNotFound(objTypeName, attrDefName);
		}

		public static void ThrowBoRelationshipCardinalityMissingReference(
			string objectId,
			string objTypeName,
			string targetObjTypeName,
			string relTypeName,
			RelDirection direction
			)
		{
			RaltaDor.IceNet.SdkCore.Utils.ExceptionUtils.ThrowBoRelationshipCardinalityMissingReference(objectId, objTypeName, targetObjTypeName, relTypeName, direction);
		}

		public static void ThrowBoRelationshipCardinalityMoreThanOneReference(
			string objectId,
			string objTypeName,
			string targetObjTypeName,
			string relTypeName,
			RelDirection direction
			)
		{
			RaltaDor.IceNet.SdkCore.Utils.ExceptionUtils.ThrowBoRelationshipCardinalityMoreThanOneReference(objectId, objTypeName, targetObjTypeName, relTypeName, direction);
		}

		public static void ThrowBoModelMismatchObjectTableAttributeStructure(
			string objTypeName,
			int columnsExpected,
			int columnsActual
			)
		{
			RaltaDor.IceNet.SdkCore.Utils.ExceptionUtils.ThrowBoModelMismatchObjectTableAttributeStructure(objTypeName, columnsExpected, columnsActual);
		}

		public static void ThrowBoObjectAdditionalTableAttributesMismatch(
			string objTypeName,
			string attrDefName
			)
		{
			RaltaDor.IceNet.SdkCore.Utils.ExceptionUtils.ThrowBoObjectAdditionalTableAttributesMismatch(objTypeName, attrDefName);
		}

		/// <summary>
		/// Error code 1620 with the parameter name as the single argument; the output counterpart
		/// below uses 1621.
		/// </summary>
		public static void ThrowServiceRequiredInputParameterMissing(
			string parameterName)
		{
			throw new IceNetServiceException(
				RaltaDor.IceNet.SdkCore.Resources.ExceptionResource.MissingRequiredInputParameter(parameterName),
				1620, new string[] {parameterName});
		}

		public static void ThrowServiceRequiredOutputParameterMissing(string parameterName)
		{
			throw new IceNetServiceException(
				RaltaDor.IceNet.SdkCore.Resources.ExceptionResource.MissingRequiredOutputParameter(parameterName),
				1621, new string[] {parameterName});
		}

		public static void ThrowConfigurationError(Exception innerException, string message)
		{
			RaltaDor.IceNet.SdkCore.Utils.ExceptionUtils.ThrowConfigurationError(innerException, message);
		}
	}
}
