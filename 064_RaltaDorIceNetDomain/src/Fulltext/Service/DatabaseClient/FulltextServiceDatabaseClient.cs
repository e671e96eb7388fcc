/*
 * Serves IFulltextServiceImpl by running the fulltext engine service in the same process against
 * the application repository. Each service method logs its name and request parameters, then
 * creates an engine FulltextService through ServiceFactory. It attaches
 * RequestInfrastructureProvider so the engine can obtain the user name and repository from
 * IceNetApplication, converts arguments with the nested Convert helpers, calls the engine and
 * converts results back. An exception inside a method's try block is logged and turned into a
 * failed ServiceResult; otherwise a fresh ServiceResult is returned. Login stores the user name on
 * IceNetApplication before checking credentials.
 */
using System;
using System.Text;
using System.Collections.Generic;


using RaltaDor.IceNet.Domain.Fulltext.Engine;

using RaltaDor.IceNet.Domain.UserManagement;
using RaltaDor.IceNet.Sdk;
using RaltaDor.IceNet.Sdk.Service;
using RaltaDor.IceNet.Sdk.Utils;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Runtime;

namespace RaltaDor.IceNet.Domain.Fulltext.Service.DatabaseClient
{
    using RaltaDor.IceNet.Domain.Fulltext.Service.Interface;
    /// <summary>
    /// Client-ProxyKlasse für expliziten RPC mittels Datenbank.
    /// </summary>
    public partial class FulltextServiceDatabaseClient
        : IFulltextServiceImpl
    {
        #region Private Fields
        /// <summary>
        /// Logging.
        /// </summary>
        protected static readonly ILogger s_pLog = LoggingUtils.GetLogger("ic.dm.ft.sv");
        #endregion Private Fields

        #region Private Methods.
        /// <summary>
        /// Fails when the value is null, or when it is a string, allowEmptyStrings is false and the
        /// string is empty. For example, ("user", "", false) throws, while ("user", "", true) and
        /// ("user", " ", false) pass; non-string objects are checked only for null.
        /// </summary>
        protected void CheckRequiredInputParameter(String parameterName, Object parameter, Boolean allowEmptyStrings)
        {
            if (parameter == null ||
                (parameter is String && !allowEmptyStrings && String.IsNullOrEmpty((String)parameter)))
            {
                ExceptionUtils.ThrowServiceRequiredInputParameterMissing(parameterName);
            }
        }

        /// <summary>
        /// Same rule as the input check, but reported through the output-parameter helper of
        /// ExceptionUtils.
        /// </summary>
        protected void CheckRequiredOutputParameter(String parameterName, Object parameter, Boolean allowEmptyStrings)
        {
            if (parameter == null ||
                (parameter is String && !allowEmptyStrings && String.IsNullOrEmpty((String)parameter)))
            {
                ExceptionUtils.ThrowServiceRequiredOutputParameterMissing(parameterName);
            }
        }
        #endregion Private Methods.

        #region Logging.
        /// <summary>
        /// Selects the "Request:" or "Response:" prefix that LogMethodParams writes.
        /// </summary>
        public enum MethodParametersType
        {
            Request,
            Response
        }

        /// <summary>
        /// Every message routed here is written at debug level; exceptions go through LogException
        /// instead.
        /// </summary>
        public void LogMessage(String msg)
        {
            s_pLog.Debug(msg);
        }

        public void LogMethodHeader(String method)
        {
            LogMessage("Service call (DB): " + method);
        }

        /// <summary>
        /// aParams holds flat name/value pairs, and the loop runs Length / 2 times, so a trailing
        /// name without a value is dropped. For example, ("a", "1", "b") logs only "a = 1". The
        /// name is left-aligned and padded to 20 characters.
        /// </summary>
        public void LogMethodParams(MethodParametersType parametersType, params String[] aParams)
        {
            // A call with no pairs, such as the FulltextSubmitIndexTasks response, writes nothing.
            if (aParams == null || aParams.Length == 0) return;

            for (int i = 0; i < (aParams.Length / 2); i++)
            {
                String sParamName = aParams[i * 2];
                String sParamContent = aParams[i * 2 + 1];

                if (parametersType == MethodParametersType.Request)
                {
                    LogMessage(String.Format("    Request:  {0,-20} = {1}", sParamName, sParamContent));
                }
                else
                {
                    LogMessage(String.Format("    Response: {0,-20} = {1}", sParamName, sParamContent));
                }
            }
        }

        /// <summary>
        /// Expects a non-null result. On failure it writes one line each for the category, the
        /// message, the platform code, every error value with its index, and the developer details.
        /// </summary>
        public void LogServiceResult(ServiceResult result)
        {
            if (result.Success)
            {
                LogMessage("\tResult: Success");
            }
            else
            {
                LogMessage("\tResult: Error");
                LogMessage("\tErrorCategory: " + result.ErrorCategory.ToString());
                LogMessage("\tErrorMessage: " + result.ErrorMessage);
                LogMessage("\tErrorCode: " + result.PlatformErrorCode.ToString());

                if (result.PlatformErrorValues != null && result.PlatformErrorValues.Length != 0)
                {
                    for (Int32 i = 0; i < result.PlatformErrorValues.Length; i++)
                    {
                        LogMessage("\tErrorValue[" + i.ToString() + "]: " + result.PlatformErrorValues[i]);
                    }
                }

                LogMessage("\tDeveloperDetails: " + result.DeveloperDetails);
            }
        }

        /// <summary>
        /// Written at info level with the exception attached, so the stack trace goes to the log
        /// along with the message.
        /// </summary>
        public void LogException(String methodName, Exception ex)
        {
            s_pLog.InfoFormat(ex, "Service Method [Name={0}] Error: {1}", methodName, ex.Message);
        }
        #endregion Logging.

        #region Service Methods.
        /// <summary>
        /// Prüft, ob der angegebene Benutzer (inklusive dessen Passwort) zulässig ist. Wird dazu lediglich
        /// versucht sich am System anzumelden (ohne allerdings die aufrufende Anwendung daran zu hindern später
        /// auch tatsächlich auf das System zugreifen zu können).
        /// </summary>
        /// <param name="user">Benutzername</param>
        /// <param name="password">Benutzerpasswort</param>
        /// <returns>'ServiceResult' enthält Informationen über die Ausführung des Methodenaufrufs, bzw. verursachte Fehler.</returns>
        public ServiceResult Login(String user, String password)
        {
            // Only the user name is logged, wrapped in brackets so an empty name shows as "[]";
            // the password is not written.
            LogMethodHeader("Login");
            LogMethodParams(MethodParametersType.Request,
                "user", "[" + user + "]");

            ServiceResult sRes = null;
            try
            {
                // Set before validation and not reset afterwards, so the name stays in place even
                // when validation fails or throws.
                IceNetApplication.IceNetUserName = user;
                String sErrorDescription;
                // A false result is not an exception: it becomes a NotAuthenticated result
                // carrying the validator's description.
                if (!UserManagementUtils.ValidateAuthentication(
                    IceNetApplication.Repository, user, password, out sErrorDescription))
                {
                    sRes = new ServiceResult();
                    sRes.Success = false;
                    sRes.ErrorCategory = ServiceErrorCategory.NotAuthenticated;
                    sRes.ErrorMessage = sErrorDescription;
                    LogServiceResult(sRes);
                    return sRes;
                }
            }
            catch (Exception ex)
            {
                LogException("Login", ex);
                // Exceptions from validation go through the general mapping, so an
                // AuthenticationException also ends up as NotAuthenticated.
                sRes = CreateServiceResultFailed(ex);
                LogServiceResult(sRes);
                return sRes;
            }

            sRes = CreateServiceResultPassed();
            LogServiceResult(sRes);
            return sRes;
        }
        #endregion Serivce Method.

        #region Private Methods.
        /// <summary>
        /// Returns the handle from IceNetApplication.AccessRepository; the caller owns it and
        /// disposes it to end the access.
        /// </summary>
        public IDisposable BeginAccess()
        {
            return IceNetApplication.AccessRepository();
        }

        /// <summary>
        /// Handler attached to each engine service this class creates; it hands back a new provider
        /// every time the event is raised. Being virtual, a subclass can supply a different
        /// provider.
        /// </summary>
        protected virtual void RequestInfrastructureProvider(Object sender, RequestInfrastructureProviderEventArgs e)
        {
            e.InfrastructureProvider = new InfrastructureProvider();
        }

        /// <summary>
        /// Reads IceNetApplication on every property access. The engine therefore sees the user
        /// name current at the time of the call, such as the one Login stored, rather than a value
        /// captured when the provider was made.
        /// </summary>
        private class InfrastructureProvider
            : IInfrastructureProvider
        {
            public String IceNetUserName
            {
                get { return IceNetApplication.IceNetUserName; }
            }

            public IDatabaseRepository Repository
            {
                get { return IceNetApplication.Repository; }
            }
        }

        /// <summary>
        /// A ServiceResult with no fields set is what every service method here returns on success.
        /// </summary>
        private ServiceResult CreateServiceResultPassed()
        {
            return new ServiceResult();
        }

        /// <summary>
        /// Chooses the category by exception type: AuthenticationException gives NotAuthenticated,
        /// AuthorizationException gives NotAuthorized with a detailed message read from the
        /// repository, and anything else gives Other. The platform code and values are then added
        /// for an IceNetException, and the developer details are built from the finished fields.
        /// </summary>
        private ServiceResult CreateServiceResultFailed(Exception ex)
        {
            ServiceResult sRes = new ServiceResult();
            sRes.Success = false;

            sRes.ErrorMessage = ex.Message;
            if (ex is AuthenticationException)
            {
                sRes.ErrorCategory = ServiceErrorCategory.NotAuthenticated;
            }
            else if (ex is AuthorizationException)
            {
                sRes.ErrorCategory = ServiceErrorCategory.NotAuthorized;
                // If fetching the detail fails, the error is logged and the original exception
                // message is kept, so this lookup does not make the failure handling itself throw.
                try
                {
                    sRes.ErrorMessage =
                        DatabaseUtils.GetAuthorizationExceptionInfo(
                            IceNetApplication.Repository, (AuthorizationException)ex).Message;
                }
                catch (Exception ex2)
                {
                    s_pLog.Error("Error retrieving AuthorizationException info: " + ex2.Message, ex2);
                }
            }
            else
            {
                sRes.ErrorCategory = ServiceErrorCategory.Other;
            }

            // Checked separately from the category chain above, so the code and values are copied
            // whichever category was chosen.
            if (ex is IceNetException)
            {
                IceNetException iceEx = (IceNetException)ex;
                sRes.PlatformErrorCode = iceEx.ErrorCode;
                sRes.PlatformErrorValues = iceEx.ErrorValues;
            }

            // Built last because it reads the message, category, code and values set above.
            sRes.DeveloperDetails = CreateDeveloperDetails(sRes, ex);

            return sRes;
        }

        /// <summary>
        /// Layout: the message, a separator, the ServiceResult fields, a second separator and the
        /// full stack trace. The code section appears only when PlatformErrorCode &gt; -1, so a
        /// code of 0 is printed, while -1 is left out together with its values.
        /// </summary>
        private static String CreateDeveloperDetails(ServiceResult sRes, Exception ex)
        {
            StringBuilder sb = new StringBuilder();
            // The message heads the text and appears again inside the field section.
            sb.AppendLine(sRes.ErrorMessage);
            sb.AppendLine("------------------------------------------");
            sb.AppendLine("[ServiceResult]");
            sb.AppendLine("ErrorCategory:           " + sRes.ErrorCategory.ToString());

            if (sRes.PlatformErrorCode > -1)
            {
                sb.AppendLine("ErrorCode:               " + sRes.PlatformErrorCode.ToString());
                if (sRes.PlatformErrorValues != null && sRes.PlatformErrorValues.Length != 0)
                {
                    for (Int32 i = 0; i < sRes.PlatformErrorValues.Length; i++)
                    {
                        sb.AppendLine("ErrorValues[" + i.ToString() + "]:          " + sRes.PlatformErrorValues[i]);
                    }
                }
            }
            sb.AppendLine("ErrorMessage:            " + sRes.ErrorMessage);

            sb.AppendLine("------------------------------------------");
            // The complete stack trace built by ExceptionUtils closes the text, after the second
            // separator.
            sb.AppendLine(ExceptionUtils.BuildCompleteStackTrace(ex));

            return sb.ToString();
        }
        #endregion Private Methods.

        #region Service Methods.
        /// <summary>
        /// searchResults is null on any failure path and, on success, a list from the converter,
        /// which does not return null. The request log notes only whether parameters is null, not
        /// its contents.
        /// </summary>
        public ServiceResult FulltextSearch(FulltextSearchParameters parameters, out List<FulltextSearchResult> searchResults)
        {
            LogMethodHeader("FulltextSearch");
            LogMethodParams(MethodParametersType.Request,
                "parameters", "<FulltextSearchParameters" + (parameters == null ? ", null" : "") + ">");

            ServiceResult sRes = null;
            // The out parameter must be assigned before the try block. Inside it, the assignment
            // happens only after conversion has finished, so a failure leaves it null.
            searchResults = null;

            try
            {
                // A new engine service is created per call, and the handler is attached before the
                // engine is used so that the engine can obtain the user name and repository.
                RaltaDor.IceNet.Domain.Fulltext.Engine.Service.FulltextService fsvc = ServiceFactory.CreateService<RaltaDor.IceNet.Domain.Fulltext.Engine.Service.FulltextService>();
                fsvc.RequestInfrastructureProvider += RequestInfrastructureProvider;

                // A null parameters object stays null here and is passed to the engine as null.
                RaltaDor.IceNet.Domain.Fulltext.Engine.Service.Datatypes.FulltextSearchParameters inParameters = RaltaDor.IceNet.Domain.Fulltext.Service.DatabaseClient.FulltextServiceDatabaseClient.Convert.ToCore_FulltextSearchParameters(parameters);
                List<RaltaDor.IceNet.Domain.Fulltext.Engine.Service.Datatypes.FulltextSearchResult> searchResultsTmp = fsvc.FulltextSearch(inParameters);
                searchResults = RaltaDor.IceNet.Domain.Fulltext.Service.DatabaseClient.FulltextServiceDatabaseClient.Convert.ToInterface_List_FulltextSearchResult(searchResultsTmp);
            }
            catch (Exception ex)
            {
                LogException("FulltextSearch", ex);
                sRes = CreateServiceResultFailed(ex);
                LogServiceResult(sRes);
                return sRes;
            }

            sRes = CreateServiceResultPassed();
            LogServiceResult(sRes);
            LogMethodParams(MethodParametersType.Response,
                "searchResults", "<List, " + (searchResults == null ? "null" : "Count=" + searchResults.Count.ToString()) + ">");
            return sRes;
        }

        /// <summary>
        /// Converts the whole task list before calling the engine, so an invalid enum in any task
        /// throws ArgumentException and nothing is submitted. A null list is submitted as an empty
        /// one.
        /// </summary>
        public ServiceResult FulltextSubmitIndexTasks(List<FulltextIndexTask> tasks)
        {
            LogMethodHeader("FulltextSubmitIndexTasks");
            LogMethodParams(MethodParametersType.Request,
                "tasks", "<List, " + (tasks == null ? "null" : "Count=" + tasks.Count.ToString()) + ">");

            ServiceResult sRes = null;

            try
            {
                RaltaDor.IceNet.Domain.Fulltext.Engine.Service.FulltextService fsvc = ServiceFactory.CreateService<RaltaDor.IceNet.Domain.Fulltext.Engine.Service.FulltextService>();
                fsvc.RequestInfrastructureProvider += RequestInfrastructureProvider;

                List<RaltaDor.IceNet.Domain.Fulltext.Engine.Service.Datatypes.FulltextIndexTask> tasksTmp = RaltaDor.IceNet.Domain.Fulltext.Service.DatabaseClient.FulltextServiceDatabaseClient.Convert.ToCore_List_FulltextIndexTask(tasks);
                fsvc.FulltextSubmitIndexTasks(tasksTmp);
            }
            catch (Exception ex)
            {
                LogException("FulltextSubmitIndexTasks", ex);
                sRes = CreateServiceResultFailed(ex);
                LogServiceResult(sRes);
                return sRes;
            }

            sRes = CreateServiceResultPassed();
            LogServiceResult(sRes);
            // Called with no pairs, so no response line is written.
            LogMethodParams(MethodParametersType.Response
                );
            return sRes;
        }
        #endregion Serivce Method.
    }
}
