/*
 * Exposes the Studio service operations by running them against the in-process domain
 * StudioService through the SDK, and reports each outcome as a ServiceResult instead of letting
 * exceptions escape. Every service method follows the same sequence: it logs its header and
 * request parameters, creates a fresh domain service with ServiceFactory and hooks its
 * RequestInfrastructureProvider event to this class's handler, converts interface-typed arguments
 * to core types with Convert, calls the domain method, and converts any outputs back. A caught
 * exception is logged and turned by CreateServiceResultFailed into a failed result carrying an
 * error category, platform error code and developer details. On success a default result is
 * returned and the shape of the outputs is logged. Login sets the SDK user name and then validates
 * the credentials against the repository.
 */
using System;
using System.Collections.Generic;
using System.Text;
using RaltaDor.IceNet.Core.Runtime;
using RaltaDor.IceNet.Client.Studio.WebProxy;
using RaltaDor.IceNet.Client.Studio.WebProxy.Interface;
using RaltaDor.IceNet.Sdk.Service;
using RaltaDor.IceNet.Sdk.Utils;
using RaltaDor.IceNet.Sdk;
using CoreModel = RaltaDor.IceNet.Core.Model;
using DevService = RaltaDor.IceNet.Domain.Development.Service;

namespace RaltaDor.IceNet.Client.Studio.WebProxy.DatabaseClient
{
    /// <summary>
    /// Implementation of the StudioService via the IceNet SDK, and access to the Studio management services.
    /// </summary>
    public partial class StudioServiceDatabaseClient : IStudioServiceImpl, IStudioService
    {
        #region Protected utilities.

        /// <summary>
        /// Checks if the required input parameter is set, and if not it generates and exception.
        /// </summary>
        /// <param name="parameterName">The name of the parameter to be used in the exception.</param>
        /// <param name="parameter">The parameter to check.</param>
        /// <param name="allowEmptyStrings"><see langword="true"/> to allow empty strings as input, otherwise <see langword="false"/>.</param>
        protected void CheckRequiredInputParameter(
            string parameterName,
            object parameter,
            bool allowEmptyStrings)
        {
            // Null fails for every type; a string fails when it is empty only if allowEmptyStrings
            // is false, so "" with false throws, "" with true passes, and a whitespace string such
            // as " " always passes. Non-string values pass whenever they are not null.
            if ((parameter == null) ||
                ((parameter is string) && !allowEmptyStrings && string.IsNullOrEmpty((string)parameter)))
            {
                // The error names parameterName so the caller can see which argument was missing.
                ExceptionUtils.ThrowServiceRequiredInputParameterMissing(parameterName);
            }
        }

        /// <summary>
        /// Checks if the required output parameter is set, and if not it generates and exception.
        /// </summary>
        /// <param name="parameterName">The name of the parameter to be used in the exception.</param>
        /// <param name="parameter">The parameter to check.</param>
        /// <param name="allowEmptyStrings"><see langword="true"/> to allow empty strings as input, otherwise <see langword="false"/>.</param>
        protected void CheckRequiredOutputParameter(
            string parameterName,
            object parameter,
            bool allowEmptyStrings)
        {
            // Same rules as the input check, applied to values a service is about to return, and
            // it raises the output-parameter error instead.
            if ((parameter == null) ||
                ((parameter is string) && !allowEmptyStrings && string.IsNullOrEmpty((string)parameter)))
            {
                ExceptionUtils.ThrowServiceRequiredOutputParameterMissing(parameterName);
            }
        }

        #endregion

        #region IStudioServiceImpl Members

        /// <summary>
        /// Writes a log text as debug.
        /// </summary>
        /// <param name="msg">The message text to log.</param>
        public void LogMessage(string msg)
        {
            // All header, parameter and result logging routes through here at debug level, so if
            // debug logging is off none of it appears; LogException writes at info level instead.
            s_pLog.Debug(msg);
        }

        /// <summary>
        /// Writes a log for the method header.
        /// </summary>
        /// <param name="method">The name of the method.</param>
        public void LogMethodHeader(string method)
        {
            // The "(DB)" tag marks the call as handled by this database-backed client in the
            // shared log.
            LogMessage("Service call (DB): " + method);
        }

        /// <summary>
        /// Writes a log for the method parameters.
        /// </summary>
        /// <param name="parametersType">Specifying we log request or response.</param>
        /// <param name="aParams">List of parameter names and values to log.</param>
        public void LogMethodParams(MethodParametersType parametersType, params string[] aParams)
        {
            // aParams holds alternating name and value entries; a null or empty array logs
            // nothing, which is what happens when void methods pass MethodParametersType.Response
            // with no pairs.
            if (aParams != null && aParams.Length > 0)
            {
                // The integer division drops an unpaired trailing entry: with three entries only
                // one pair is logged and the third is ignored.
                for (int i = 0; i < aParams.Length / 2; i++)
                {
                    string name = aParams[i * 2];
                    string value = aParams[i * 2 + 1];

                    if (parametersType == MethodParametersType.Request)
                    {
                        // {0,-20} left-aligns the name in a 20-character column so values line up;
                        // longer names are written in full and push the value right.
                        LogMessage(string.Format("    Request:  {0,-20} = {1}", name, value));
                    }
                    else
                    {
                        LogMessage(string.Format("    Response: {0,-20} = {1}", name, value));
                    }
                }
            }
        }

        /// <summary>
        /// Writes a log for the service result.
        /// </summary>
        /// <param name="result">The service result.</param>
        public void LogServiceResult(Interface.ServiceResult result)
        {
            // result must not be null because it is dereferenced here; success logs a single line,
            // while failure logs every error field.
            if (result.Success)
            {
                LogMessage("\tResult: Success");
            }
            else
            {
                LogMessage("\tResult: Error");
                LogMessage("\tErrorCategory: " + result.ErrorCategory.ToString());
                LogMessage("\tErrorMessage: " + result.ErrorMessage);
                // The platform code is written for every failure, including ones that did not come
                // from an IceNetException, in which case the result's unset value is shown.
                LogMessage("\tErrorCode: " + result.PlatformErrorCode.ToString());
                // Each error value is logged with its index, for example two values produce
                // ErrorValue[0] and ErrorValue[1].
                if (result.PlatformErrorValues != null && result.PlatformErrorValues.Length > 0)
                {
                    for (int i = 0; i < result.PlatformErrorValues.Length; i++)
                    {
                        LogMessage("\tErrorValue["+i.ToString()+"]: " + result.PlatformErrorValues[i]);
                    }
                }
                LogMessage("\tDeveloperDetails: " + result.DeveloperDetails);                
            }
        }

        /// <summary>
        /// Writes a log for the passed exception.
        /// </summary>
        /// <param name="methodName">The name of the method where the exception occured.</param>
        /// <param name="ex">The exception object.</param>
        public void LogException(string methodName, Exception ex)
        {
            // ex must not be null because its Message is read; the exception object is also passed
            // to the logger so its details go with the entry.
            s_pLog.InfoFormat(ex, "Service Method [Name={0}] Error: {1}", methodName, ex.Message);
        }

        #endregion

        #region LogOn / LogOff

        /// <summary>
        /// Check if the user by given name and password can log on to the database.
        /// </summary>
        /// <param name="user">The name of the user to check.</param>
        /// <param name="password">The password of the user to check.</param>
        /// <returns>The result, specifying if the user can log on or not.</returns>
        public Interface.ServiceResult Login(string user, string password)
        {
            // Only the user name is logged and the password is left out; the brackets make empty
            // or padded names visible.
            LogMethodHeader("Login");
            LogMethodParams(MethodParametersType.Request,
                            "user", "[" + user + "]");

            Interface.ServiceResult res = null;

            // Both the SDK user name assignment and the validation run inside the try, so any
            // exception from either becomes a failed result.
            try
            {
                //Warning! Be advised that this sets the private username of the SDK
                IceNetApplication.IceNetUserName = user;

                string errorMessage;
                // Validation checks the credentials against the SDK repository and returns false
                // with a message instead of throwing when they are rejected; the user name set
                // just above stays set even when validation fails.
                if (!RaltaDor.IceNet.Domain.UserManagement.UserManagementUtils.ValidateAuthentication(
                    RaltaDor.IceNet.Sdk.IceNetApplication.Repository, user, password, out errorMessage))
                {
                    // A rejected login is built by hand, so it gets the NotAuthenticated category
                    // and the validator's message but no platform code or developer details.
                    res = new Interface.ServiceResult();
                    res.Success = false;
                    res.ErrorCategory = Interface.ServiceErrorCategory.NotAuthenticated;
                    res.ErrorMessage = errorMessage;
                    LogServiceResult(res);
                    return res;
                }
            }
            catch (Exception ex)
            {
                // Exceptions during validation, such as repository errors, go through the general
                // failure path and get a category from their exception type.
                LogException("Login", ex);
                res = CreateServiceResultFailed(ex);
                LogServiceResult(res);
                return res;
            }

            // Reached only when validation returned true and nothing threw.
            res = CreateServiceResultPassed();
            LogServiceResult(res);
            return res;
        }

        /// <summary>
        /// Accesses the IceNet repository.
        /// It is used in methods before invoking the database services.
        /// </summary>
        public IDisposable BeginAccess()
        {
            // The returned object must be disposed to end the repository access, so callers
            // typically wrap it in a using block.
            return IceNetApplication.AccessRepository();
        }

        #endregion

        #region Protected utilities

        /// <summary>
        /// Handler for requesting infrastructure provider object.
        /// Derived classes can override this method to change the behavior of the service.
        /// </summary>
        /// <param name="sender">The service doing the request.</param>
        /// <param name="e">The event argument for the request.</param>
        protected virtual void RequestInfrastructureProvider(object sender, RequestInfrastructureProviderEventArgs e)
        {
            // Every domain service created by the methods below raises this event, and by default
            // each request gets a new InfrastructureProvider; overriding this method changes the
            // provider for all of those calls.
            e.InfrastructureProvider = new InfrastructureProvider();
        }

        /// <summary>
        /// Creates a passed service result object.
        /// </summary>
        /// <returns>The result object.</returns>
        private Interface.ServiceResult CreateServiceResultPassed()
        {
            // The failure paths set Success to false explicitly, so a success result is just a
            // default-constructed ServiceResult.
            return new Interface.ServiceResult();
        }

        /// <summary>
        /// Creates a failed service result object.
        /// </summary>
        /// <param name="ex">The exception representing the reason of failure.</param>
        /// <returns>The result object.</returns>
        private Interface.ServiceResult CreateServiceResultFailed(Exception ex)
        {
            Interface.ServiceResult res = new Interface.ServiceResult();
            res.Success = false;

            // The exception message is the default text and may be replaced below for
            // authorization failures.
            res.ErrorMessage = ex.Message;
            // The category is chosen by exception type: AuthenticationException gives
            // NotAuthenticated, AuthorizationException gives NotAuthorized, and anything else
            // gives Other.
            if (ex is IceNet.Core.Database.AuthenticationException)
            {
                res.ErrorCategory = Interface.ServiceErrorCategory.NotAuthenticated;
            }
            else if (ex is IceNet.Core.Database.AuthorizationException)
            {
                res.ErrorCategory = Interface.ServiceErrorCategory.NotAuthorized;

                // The richer authorization message is looked up in the repository; if that lookup
                // throws, the error is logged and the plain exception message is kept, so the
                // failure result is still returned.
                try
                {
                    // The cast is valid because the type check above has already matched
                    // AuthorizationException.
                    res.ErrorMessage = IceNet.Sdk.Utils.DatabaseUtils.GetAuthorizationExceptionInfo(
                        IceNet.Sdk.IceNetApplication.Repository, (IceNet.Core.Database.AuthorizationException)ex).Message;
                }
                catch (Exception exx)
                {
                    s_pLog.Error( "Error retrieving AuthorizationException info: " + exx.Message, exx);
                }
            }
            else
            {
                res.ErrorCategory = Interface.ServiceErrorCategory.Other;
            }

            // check for platform error code
            if (ex is IceNet.Core.Runtime.IceNetException)
            {
                // This check is independent of the category choice above, so an exception that
                // matches an authorization type and also IceNetException gets both a category and
                // a platform code; other exceptions leave the code and values at their defaults.
                IceNet.Core.Runtime.IceNetException pEx = (IceNet.Core.Runtime.IceNetException)ex;
                res.PlatformErrorCode = pEx.ErrorCode;
                res.PlatformErrorValues = pEx.ErrorValues;
            }

            // create developer details
            res.DeveloperDetails = CreateDeveloperDetails(res, ex);

            // Developer details are built last because they read the category, code, values and
            // message already set on res.
            return res;
        }

        /// <summary>
        /// Creates a string with developers details about an failed service result.
        /// </summary>
        /// <param name="sRes">The service result.</param>
        /// <param name="ex">The exception that the service result are failed.</param>
        /// <returns>The details as a multi-line string.</returns>
        private static string CreateDeveloperDetails(Interface.ServiceResult sRes, Exception ex)
        {
            StringBuilder sb = new StringBuilder();
            // The plain error message goes first, so a viewer that shows only the first line still
            // sees the meaning, followed by a separated block of structured fields.
            sb.AppendLine(sRes.ErrorMessage);
            sb.AppendLine("------------------------------------------");
            sb.AppendLine("[ServiceResult]");
            sb.AppendLine("ErrorCategory:           " + sRes.ErrorCategory.ToString());
            // Code and values are written only for codes above -1, so code 0 is shown while -1
            // leaves both lines out.
            if (sRes.PlatformErrorCode > -1)
            {
                sb.AppendLine("ErrorCode:               " + sRes.PlatformErrorCode.ToString());
                if (sRes.PlatformErrorValues != null && sRes.PlatformErrorValues.Length > 0)
                {
                    for (int i = 0; i < sRes.PlatformErrorValues.Length; i++)
                    {
                        sb.AppendLine("ErrorValues[" + i.ToString() + "]:          " + sRes.PlatformErrorValues[i]);
                    }
                }
            }
            // The message appears again inside the structured block so the block can be read on
            // its own.
            sb.AppendLine("ErrorMessage:            " + sRes.ErrorMessage);
            sb.AppendLine("------------------------------------------");
            // The full stack trace from ExceptionUtils ends the text, after a second separator.
            sb.AppendLine(ExceptionUtils.BuildCompleteStackTrace(ex));
            return sb.ToString();
        }

        #endregion

        #region IStudioService Members

        /// <summary>
        /// Searches annotations by the given options.
        /// </summary>
        public Interface.ServiceResult AnnotationSearch(Interface.AnnotationSearchOptions searchOptions, out Interface.AnnotationInfo[] searchResult)
        {
            // Only whether the options are null is logged, not their contents, because the options
            // are an object rather than a string.
            LogMethodHeader("AnnotationSearch");
            LogMethodParams(MethodParametersType.Request,
                            "searchOptions", "<AnnotationSearchOptions" + (searchOptions == null ? ", null" : "") + ">");

            Interface.ServiceResult res = null;
            // Outputs are set to null before the try, so a caller that gets a failed result always
            // sees a null array.
            searchResult = null;

            try
            {
                // Each call gets its own service instance, and the provider handler is attached
                // before any domain call so the service can request its infrastructure during that
                // call.
                DevService.StudioService service = ServiceFactory.CreateService<DevService.StudioService>();
                service.RequestInfrastructureProvider += new EventHandler<RequestInfrastructureProviderEventArgs>(RequestInfrastructureProvider);

                // The conversion runs inside the try, so a conversion error is reported as a
                // failed result like a service error.
                DevService.AnnotationSearchOptions coreSearchOptions = Convert.ToCore_AnnotationSearchOptions(searchOptions);
                DevService.AnnotationInfo[] coreSearchResult = null;
                service.AnnotationSearch(coreSearchOptions, out coreSearchResult);
                // The core array is converted back to interface types; a null core array would
                // show up as "null" in the response log below.
                searchResult = Convert.ToInterface_Array_AnnotationInfo(coreSearchResult);
            }
            catch (Exception ex)
            {
                LogException("AnnotationSearch", ex);
                res = CreateServiceResultFailed(ex);
                LogServiceResult(res);
                return res;
            }

            res = CreateServiceResultPassed();
            LogServiceResult(res);
            // Response parameters are logged only on success and after the result line, giving the
            // array length or null rather than its elements.
            LogMethodParams(MethodParametersType.Response,
                            "searchResult", "<Array, " + (searchResult == null ? "null" : "Length=" + searchResult.Length.ToString()) + ">");
            return res;
        }

        /// <summary>
        /// Finds the targets of the given type that carry annotations of the given annotation type.
        /// </summary>
        public Interface.ServiceResult AnnotationTargetFindAnnotated(Interface.AnnotationTargetType targetType, string annotationTypeId, out Interface.AnnotationTargetInfo[] annotatedTargets)
        {
            // The enum target type is logged through ToString, so the log shows its member name.
            LogMethodHeader("AnnotationTargetFindAnnotated");
            LogMethodParams(MethodParametersType.Request,
                            "targetType", "[" + targetType.ToString() + "]",
                            "annotationTypeId", "[" + annotationTypeId + "]");

            Interface.ServiceResult res = null;
            annotatedTargets = null;

            try
            {
                DevService.StudioService service = ServiceFactory.CreateService<DevService.StudioService>();
                service.RequestInfrastructureProvider += new EventHandler<RequestInfrastructureProviderEventArgs>(RequestInfrastructureProvider);

                // Interface and core enum types are distinct, so the target type must be mapped
                // before the domain call.
                DevService.AnnotationTargetType coreTargetType = Convert.ToCore_AnnotationTargetType(targetType);
                string coreAnnotationTypeId = Convert.ToCore_String(annotationTypeId);
                DevService.AnnotationTargetInfo[] coreAnnotatedTargets = null;
                service.AnnotationTargetFindAnnotated(coreTargetType, coreAnnotationTypeId, out coreAnnotatedTargets);
                // The found targets are returned as converted interface objects; the response log
                // records only the array length.
                annotatedTargets = Convert.ToInterface_Array_AnnotationTargetInfo(coreAnnotatedTargets);
            }
            catch (Exception ex)
            {
                LogException("AnnotationTargetFindAnnotated", ex);
                res = CreateServiceResultFailed(ex);
                LogServiceResult(res);
                return res;
            }

            res = CreateServiceResultPassed();
            LogServiceResult(res);
            LogMethodParams(MethodParametersType.Response,
                            "annotatedTargets", "<Array, " + (annotatedTargets == null ? "null" : "Length=" + annotatedTargets.Length.ToString()) + ">");
            return res;
        }

        /// <summary>
        /// Gets the annotations of the given target.
        /// </summary>
        public Interface.ServiceResult AnnotationTargetGetAnnotations(string targetId, Interface.AnnotationTargetType targetType, out Interface.AnnotationInfo[] annotations)
        {
            LogMethodHeader("AnnotationTargetGetAnnotations");
            LogMethodParams(MethodParametersType.Request,
                            "targetId", "[" + targetId + "]",
                            "targetType", "[" + targetType.ToString() + "]");

            Interface.ServiceResult res = null;
            annotations = null;

            try
            {
                DevService.StudioService service = ServiceFactory.CreateService<DevService.StudioService>();
                service.RequestInfrastructureProvider += new EventHandler<RequestInfrastructureProviderEventArgs>(RequestInfrastructureProvider);

                string coreTargetId = Convert.ToCore_String(targetId);
                DevService.AnnotationTargetType coreTargetType = Convert.ToCore_AnnotationTargetType(targetType);
                DevService.AnnotationInfo[] coreAnnotations = null;
                service.AnnotationTargetGetAnnotations(coreTargetId, coreTargetType, out coreAnnotations);
                annotations = Convert.ToInterface_Array_AnnotationInfo(coreAnnotations);
            }
            catch (Exception ex)
            {
                LogException("AnnotationTargetGetAnnotations", ex);
                res = CreateServiceResultFailed(ex);
                LogServiceResult(res);
                return res;
            }

            res = CreateServiceResultPassed();
            LogServiceResult(res);
            LogMethodParams(MethodParametersType.Response,
                            "annotations", "<Array, " + (annotations == null ? "null" : "Length=" + annotations.Length.ToString()) + ">");
            return res;
        }

        /// <summary>
        /// Changes the attribute type of an attribute definition.
        /// </summary>
        public Interface.ServiceResult AttrDefChangeAttrType(string attrDefId, string attrTypeId)
        {
            // Both identifiers are logged in brackets so empty or padded ids can be told apart in
            // the log.
            LogMethodHeader("AttrDefChangeAttrType");
            LogMethodParams(MethodParametersType.Request,
                            "attrDefId", "[" + attrDefId + "]",
                            "attrTypeId", "[" + attrTypeId + "]");

            Interface.ServiceResult res = null;

            try
            {
                DevService.StudioService service = ServiceFactory.CreateService<DevService.StudioService>();
                service.RequestInfrastructureProvider += new EventHandler<RequestInfrastructureProviderEventArgs>(RequestInfrastructureProvider);

                string coreAttrDefId = Convert.ToCore_String(attrDefId);
                string coreAttrTypeId = Convert.ToCore_String(attrTypeId);
                // This call has no outputs; success means the domain service returned without
                // throwing.
                service.AttrDefChangeAttrType(coreAttrDefId, coreAttrTypeId);
            }
            catch (Exception ex)
            {
                LogException("AttrDefChangeAttrType", ex);
                res = CreateServiceResultFailed(ex);
                LogServiceResult(res);
                return res;
            }

            res = CreateServiceResultPassed();
            LogServiceResult(res);
            // With no pairs passed, this response log writes nothing; the call keeps the same
            // request/result/response order as the other methods.
            LogMethodParams(MethodParametersType.Response);
            return res;
        }

        /// <summary>
        /// Gets the information of an attribute definition.
        /// </summary>
        public Interface.ServiceResult AttrDefGetInfo(string attrDefId, out Interface.AttrDefInfo attrDefInfo)
        {
            // Only the definition id is logged on the way in, and the returned info is logged only
            // as present or null.
            LogMethodHeader("AttrDefGetInfo");
            LogMethodParams(MethodParametersType.Request,
                            "attrDefId", "[" + attrDefId + "]");

            Interface.ServiceResult res = null;
            attrDefInfo = null;

            try
            {
                DevService.StudioService service = ServiceFactory.CreateService<DevService.StudioService>();
                service.RequestInfrastructureProvider += new EventHandler<RequestInfrastructureProviderEventArgs>(RequestInfrastructureProvider);

                string coreAttrDefId = Convert.ToCore_String(attrDefId);
                DevService.AttrDefInfo coreAttrDefInfo;
                service.AttrDefGetInfo(coreAttrDefId, out coreAttrDefInfo);
                // The core info is converted to the interface type; if the domain service yields
                // null, the response log shows ", null".
                attrDefInfo = Convert.ToInterface_AttrDefInfo(coreAttrDefInfo);
            }
            catch (Exception ex)
            {
                LogException("AttrDefGetInfo", ex);
                res = CreateServiceResultFailed(ex);
                LogServiceResult(res);
                return res;
            }

            res = CreateServiceResultPassed();
            LogServiceResult(res);
            LogMethodParams(MethodParametersType.Response,
                            "attrDefInfo", "<AttrDefInfo" + (attrDefInfo == null ? ", null" : "") + ">");
            return res;
        }

        /// <summary>
        /// Adds an enumeration value to an attribute type.
        /// </summary>
        public Interface.ServiceResult AttrTypeAddEnumValue(string id, string enumValue)
        {
            // The target attribute type id and the new enumeration value are both logged before
            // the call.
            LogMethodHeader("AttrTypeAddEnumValue");
            LogMethodParams(MethodParametersType.Request,
                            "id", "[" + id + "]",
                            "enumValue", "[" + enumValue + "]");

            Interface.ServiceResult res = null;

            try
            {
                DevService.StudioService service = ServiceFactory.CreateService<DevService.StudioService>();
                service.RequestInfrastructureProvider += new EventHandler<RequestInfrastructureProviderEventArgs>(RequestInfrastructureProvider);

                string coreId = Convert.ToCore_String(id);
                string coreEnumValue = Convert.ToCore_String(enumValue);
                // Success is reported when the domain service returns without an exception; any
                // rejection of the value arrives as an exception and becomes a failed result.
                service.AttrTypeAddEnumValue(coreId, coreEnumValue);
            }
            catch (Exception ex)
            {
                LogException("AttrTypeAddEnumValue", ex);
                res = CreateServiceResultFailed(ex);
                LogServiceResult(res);
                return res;
            }

            res = CreateServiceResultPassed();
            LogServiceResult(res);
            LogMethodParams(MethodParametersType.Response);
            return res;
        }

        /// <summary>
        /// Creates a new attribute type.
        /// </summary>
        public Interface.ServiceResult AttrTypeCreate(string name, string displayName, string description, Interface.AttrValueType valueType, string unit, string rangeSpec, string packageId, out string id)
        {
            LogMethodHeader("AttrTypeCreate");
            // All seven inputs are logged, with the enum value type shown by name.
            LogMethodParams(MethodParametersType.Request,
                            "name", "[" + name + "]",
                            "displayName", "[" + displayName + "]",
                            "description", "[" + description + "]",
                            "valueType", "[" + valueType.ToString() + "]",
                            "unit", "[" + unit + "]",
                            "rangeSpec", "[" + rangeSpec + "]",
                            "packageId", "[" + packageId + "]");

            Interface.ServiceResult res = null;
            // id is cleared first so a failed creation returns a null id.
            id = null;

            try
            {
                DevService.StudioService service = ServiceFactory.CreateService<DevService.StudioService>();
                service.RequestInfrastructureProvider += new EventHandler<RequestInfrastructureProviderEventArgs>(RequestInfrastructureProvider);

                string coreName = Convert.ToCore_String(name);
                string coreDisplayName = Convert.ToCore_String(displayName);
                string coreDescription = Convert.ToCore_String(description);
                // The value type is the one argument mapped to a core model enum rather than a
                // domain service type.
                CoreModel.AttrValueType coreValueType = Convert.ToCore_AttrValueType(valueType);
                string coreUnit = Convert.ToCore_String(unit);
                string coreRangeSpec = Convert.ToCore_String(rangeSpec);
                string corePackageId = Convert.ToCore_String(packageId);
                string coreId = null;
                service.AttrTypeCreate(coreName, coreDisplayName, coreDescription, coreValueType, coreUnit, coreRangeSpec, corePackageId, out coreId);
                // The new id is produced by the domain service and converted back before being
                // logged as the response.
                id = Convert.ToInterface_String(coreId);
            }
            catch (Exception ex)
            {
                LogException("AttrTypeCreate", ex);
                res = CreateServiceResultFailed(ex);
                LogServiceResult(res);
                return res;
            }

            res = CreateServiceResultPassed();
            LogServiceResult(res);
            LogMethodParams(MethodParametersType.Response,
                            "id", "[" + id + "]");
            return res;
        }

        /// <summary>
        /// Destroys an attribute type.
        /// </summary>
        public Interface.ServiceResult AttrTypeDestroy(string id)
        {
            // Only the id of the attribute type to remove is logged.
            LogMethodHeader("AttrTypeDestroy");
            LogMethodParams(MethodParametersType.Request,
                            "id", "[" + id + "]");

            Interface.ServiceResult res = null;

            try
            {
                DevService.StudioService service = ServiceFactory.CreateService<DevService.StudioService>();
                service.RequestInfrastructureProvider += new EventHandler<RequestInfrastructureProviderEventArgs>(RequestInfrastructureProvider);

                string coreId = Convert.ToCore_String(id);
                // Nothing is returned on success; a destroy that the domain rejects comes back as
                // a failed result through the catch.
                service.AttrTypeDestroy(coreId);
            }
            catch (Exception ex)
            {
                LogException("AttrTypeDestroy", ex);
                res = CreateServiceResultFailed(ex);
                LogServiceResult(res);
                return res;
            }

            res = CreateServiceResultPassed();
            LogServiceResult(res);
            LogMethodParams(MethodParametersType.Response);
            return res;
        }

        /// <summary>
        /// Gets the enumeration values of an attribute type.
        /// </summary>
        public Interface.ServiceResult AttrTypeGetEnumValues(string id, out string[] enumValueList)
        {
            LogMethodHeader("AttrTypeGetEnumValues");
            LogMethodParams(MethodParametersType.Request,
                            "id", "[" + id + "]");

            Interface.ServiceResult res = null;
            // enumValueList stays null when the call fails.
            enumValueList = null;

            try
            {
                DevService.StudioService service = ServiceFactory.CreateService<DevService.StudioService>();
                service.RequestInfrastructureProvider += new EventHandler<RequestInfrastructureProviderEventArgs>(RequestInfrastructureProvider);

                string coreId = Convert.ToCore_String(id);
                string[] coreEnumValueList = null;
                service.AttrTypeGetEnumValues(coreId, out coreEnumValueList);
                // Even plain string arrays pass through Convert, keeping the core and interface
                // sides separate.
                enumValueList = Convert.ToInterface_Array_String(coreEnumValueList);
            }
            catch (Exception ex)
            {
                LogException("AttrTypeGetEnumValues", ex);
                res = CreateServiceResultFailed(ex);
                LogServiceResult(res);
                return res;
            }

            res = CreateServiceResultPassed();
            LogServiceResult(res);
            LogMethodParams(MethodParametersType.Response,
                            "enumValueList", "<Array, " + (enumValueList == null ? "null" : "Length=" + enumValueList.Length.ToString()) + ">");
            return res;
        }

        /// <summary>
        /// Gets the information of an attribute type by its id.
        /// </summary>
        public Interface.ServiceResult AttrTypeGetInfo(string id, out Interface.AttrTypeInfo attrTypeInfo)
        {
            // Lookup is by id here; AttrTypeGetInfoByName below does the same lookup by name.
            LogMethodHeader("AttrTypeGetInfo");
            LogMethodParams(MethodParametersType.Request,
                            "id", "[" + id + "]");

            Interface.ServiceResult res = null;
            attrTypeInfo = null;

            try
            {
                DevService.StudioService service = ServiceFactory.CreateService<DevService.StudioService>();
                service.RequestInfrastructureProvider += new EventHandler<RequestInfrastructureProviderEventArgs>(RequestInfrastructureProvider);

                string coreId = Convert.ToCore_String(id);
                DevService.AttrTypeInfo coreAttrTypeInfo;
                service.AttrTypeGetInfo(coreId, out coreAttrTypeInfo);
                // Both lookups convert the core info with the same ToInterface_AttrTypeInfo
                // mapping.
                attrTypeInfo = Convert.ToInterface_AttrTypeInfo(coreAttrTypeInfo);
            }
            catch (Exception ex)
            {
                LogException("AttrTypeGetInfo", ex);
                res = CreateServiceResultFailed(ex);
                LogServiceResult(res);
                return res;
            }

            res = CreateServiceResultPassed();
            LogServiceResult(res);
            LogMethodParams(MethodParametersType.Response,
                            "attrTypeInfo", "<AttrTypeInfo" + (attrTypeInfo == null ? ", null" : "") + ">");
            return res;
        }

        /// <summary>
        /// Gets the information of an attribute type by its name.
        /// </summary>
        public Interface.ServiceResult AttrTypeGetInfoByName(string name, out Interface.AttrTypeInfo attrTypeInfo)
        {
            // The name is logged in brackets before the lookup.
            LogMethodHeader("AttrTypeGetInfoByName");
            LogMethodParams(MethodParametersType.Request,
                            "name", "[" + name + "]");

            Interface.ServiceResult res = null;
            attrTypeInfo = null;

            try
            {
                DevService.StudioService service = ServiceFactory.CreateService<DevService.StudioService>();
                service.RequestInfrastructureProvider += new EventHandler<RequestInfrastructureProviderEventArgs>(RequestInfrastructureProvider);

                string coreName = Convert.ToCore_String(name);
                DevService.AttrTypeInfo coreAttrTypeInfo;
                // Matching by name is done inside the domain service; whether it returns null or
                // throws when the name is not found decides whether the caller sees a null output
                // or a failed result.
                service.AttrTypeGetInfoByName(coreName, out coreAttrTypeInfo);
                attrTypeInfo = Convert.ToInterface_AttrTypeInfo(coreAttrTypeInfo);
            }
            catch (Exception ex)
            {
                LogException("AttrTypeGetInfoByName", ex);
                res = CreateServiceResultFailed(ex);
                LogServiceResult(res);
                return res;
            }

            res = CreateServiceResultPassed();
            LogServiceResult(res);
            LogMethodParams(MethodParametersType.Response,
                            "attrTypeInfo", "<AttrTypeInfo" + (attrTypeInfo == null ? ", null" : "") + ">");
            return res;
        }

        /// <summary>
        /// Gets the list of all attribute types.
        /// </summary>
        public Interface.ServiceResult AttrTypeGetList(out Interface.AttrTypeInfo[] attrTypeList)
        {
            LogMethodHeader("AttrTypeGetList");
            // With no pairs, the request log writes nothing, so only the header marks this call.
            LogMethodParams(MethodParametersType.Request);

            Interface.ServiceResult res = null;
            attrTypeList = null;

            try
            {
                DevService.StudioService service = ServiceFactory.CreateService<DevService.StudioService>();
                service.RequestInfrastructureProvider += new EventHandler<RequestInfrastructureProviderEventArgs>(RequestInfrastructureProvider);

                DevService.AttrTypeInfo[] coreAttrTypeList = null;
                service.AttrTypeGetList(out coreAttrTypeList);
                // The whole list is converted at once, and the response log records its length or
                // null.
                attrTypeList = Convert.ToInterface_Array_AttrTypeInfo(coreAttrTypeList);
            }
            catch (Exception ex)
            {
                LogException("AttrTypeGetList", ex);
                res = CreateServiceResultFailed(ex);
                LogServiceResult(res);
                return res;
            }

            res = CreateServiceResultPassed();
            LogServiceResult(res);
            LogMethodParams(MethodParametersType.Response,
                            "attrTypeList", "<Array, " + (attrTypeList == null ? "null" : "Length=" + attrTypeList.Length.ToString()) + ">");
            return res;
        }

        #endregion
    }
}
