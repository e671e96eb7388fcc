/*
 * Exposes the BatchHub engine as the IBatchHubService contract, running each call against the
 * IceNet database in the same process and reporting the outcome as a ServiceResult instead of an
 * exception. Every public operation takes the same path. It logs the method name and request
 * values, creates a fresh engine BatchHubService through ServiceFactory and attaches
 * RequestInfrastructureProvider, so the engine can obtain the current IceNet user name and
 * repository. It then checks and converts each input with the nested Convert class, calls the
 * engine, and checks and converts the outputs back to interface types. Any exception on that path,
 * including failed checks and unmapped enum values, is caught, logged and turned into a failed
 * ServiceResult by CreateServiceResultFailed. Out parameters start as null or false and are filled
 * only as each output passes its check. The only state shared between calls is the static logger
 * and the process-wide IceNetApplication values.
 */
using System;
using System.Collections.Generic;
using System.Text;
using RaltaDor.IceNet.Sdk;
using RaltaDor.IceNet.Sdk.Service;
using RaltaDor.IceNet.Sdk.Utils;
using RaltaDor.IceNet.Core.Runtime;

using RaltaDor.IceNet.Domain.BatchHub.Service.Interface;
using BatchHubService = RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchHubService;

namespace RaltaDor.IceNet.Domain.BatchHub.Service.DatabaseClient
{
    /// <summary>
    /// Implements both interfaces with one set of public methods. The class declares no instance
    /// fields, so an instance holds no per-call state and any instance can serve any call. Each
    /// method builds its own engine service and discards it when it returns.
    /// </summary>
    public class BatchHubServiceDatabaseClient : IBatchHubServiceImpl, IBatchHubService
    {
        /// <summary>
        /// Static logger shared by every instance under the category "ic.dm.bt.sv". All trace text
        /// from LogMessage is written at debug level, exceptions from LogException at info level,
        /// and a failed authorization lookup at error level, all through this single field.
        /// </summary>
        protected static readonly ILogger s_pLog = LoggingUtils.GetLogger("ic.dm.bt.sv");

        /// <summary>
        /// Throws through ExceptionUtils when a required input is missing. Null always counts as
        /// missing, and an empty string counts only when allowEmptyStrings is false. Values of type
        /// long, int, bool or an enum are boxed to a non-null object that is not a string, so for
        /// them the check always passes. For example, contentSize = 0 or lane = -1 get through
        /// unchanged, and any range rule is left to the engine. The throw happens inside the
        /// caller's try, so it ends as a failed ServiceResult.
        /// </summary>
        protected void CheckRequiredInputParameter(string parameterName, object parameter, bool allowEmptyStrings)
        {
            // string.IsNullOrEmpty treats only "" as empty, so a string made of spaces passes even
            // when allowEmptyStrings is false. The cast to string is reached only after the is
            // test has succeeded.
            if (parameter == null || (parameter is string && !allowEmptyStrings && string.IsNullOrEmpty((string)parameter)))
                ExceptionUtils.ThrowServiceRequiredInputParameterMissing(parameterName);
        }

        /// <summary>
        /// Same rule as the input check, applied to values returned by the engine, but the
        /// exception comes from ThrowServiceRequiredOutputParameterMissing, so the failure names an
        /// output. Callers run it on the raw engine value before conversion. This order matters
        /// because the array converters turn null into an empty array, so a null engine array would
        /// otherwise reach the caller as a zero-length array instead of a failure.
        /// </summary>
        protected void CheckRequiredOutputParameter(string parameterName, object parameter, bool allowEmptyStrings)
        {
            if(parameter == null || (parameter is string && !allowEmptyStrings && string.IsNullOrEmpty((string)parameter)))
                ExceptionUtils.ThrowServiceRequiredOutputParameterMissing(parameterName);
        }

        /// <summary>
        /// Single sink for all trace text, written at debug level. The callers build their strings
        /// before calling, so the concatenation and formatting in LogMethodParams and
        /// LogServiceResult happen whether or not debug output is enabled.
        /// </summary>
        public void LogMessage(string msg)
        {
            s_pLog.Debug(msg);
        }

        /// <summary>
        /// Prefixes the name with "Service call (DB): " so the trace shows this database-backed
        /// path. Every public operation calls this first, before any check or engine work, so even
        /// calls that fail at once leave a header line.
        /// </summary>
        public void LogMethodHeader(string method)
        {
            LogMessage("Service call (DB): " + method);
        }

        /// <summary>
        /// Writes name/value pairs, two array entries per parameter and one line per pair, labelled
        /// Request or Response by parametersType. The callers have already formatted the values:
        /// scalars in square brackets, objects as "&lt;Type&gt;" or "&lt;Type, null&gt;", arrays as
        /// "&lt;Array, Length=n&gt;" or "&lt;Array, null&gt;". So array contents and object fields
        /// are not written, while plain strings such as log text and URLs are written in full.
        /// </summary>
        public void LogMethodParams(MethodParametersType parametersType, params string[] aParams)
        {
            // aParams contains name/value pairs
            if (aParams == null || aParams.Length == 0)
                return;

            // Integer division sets the loop count, so an odd trailing entry is skipped: five
            // entries log two pairs and ignore the fifth. Pair i sits at indices 2i and 2i+1. With
            // {"jobId","[7]","status","[Waiting]"} the loop runs twice, reading 0/1 and then 2/3.
            for (int i = 0; i < aParams.Length/2; i++)
            {
                string strName = aParams[i * 2];
                string strVal = aParams[i * 2 + 1];

                // {0,-20} left-aligns the name in a field at least 20 characters wide, so "jobId"
                // is followed by 15 spaces before " = ". Longer names are not cut; they push the
                // value further right. Any value other than Request, including Response, takes the
                // else branch.
                if (parametersType == MethodParametersType.Request)
                    LogMessage(string.Format("    Request:  {0,-20} = {1}", strName, strVal));
                else
                    LogMessage(string.Format("    Response: {0,-20} = {1}", strName, strVal));
            }
        }

        /// <summary>
        /// Selects the label used by LogMethodParams. Each public method logs its inputs with
        /// Request and, only after success, its outputs with Response.
        /// </summary>
        public enum MethodParametersType { Request, Response };

        /// <summary>
        /// On success writes one line. On failure it writes category, message, platform error code,
        /// each platform error value indexed from 0, and then the developer details. The result
        /// must not be null, since Success is read before anything else. Every caller passes a
        /// result just built by CreateServiceResultPassed or CreateServiceResultFailed.
        /// </summary>
        public void LogServiceResult(ServiceResult result)
        {
            if (result.Success)
                LogMessage("\tResult: Success");
            else
            {
                LogMessage("\tResult: Error");
                LogMessage("\tErrorCategory: " + result.ErrorCategory);
                LogMessage("\tErrorMessage: " + result.ErrorMessage);
                LogMessage("\tErrorCode: " + result.PlatformErrorCode);

                // A null or empty value array writes no ErrorValue lines, and the null test comes
                // first so Length is never read on null. Example: values {"a","b"} write
                // "ErrorValue[0]: a" and "ErrorValue[1]: b".
                if ((result.PlatformErrorValues != null) && result.PlatformErrorValues.Length > 0)
                {
                    for (int i = 0; i < result.PlatformErrorValues.Length; i++)
                        LogMessage("\tErrorValue[" + i + "]: " + result.PlatformErrorValues[i]);
                }

                // DeveloperDetails is a multi-line text that again holds the message, category,
                // codes and full stack trace, so this last line carries the complete diagnostic
                // block in one entry.
                LogMessage("\tDeveloperDetails: " + result.DeveloperDetails);
            }
        }

        /// <summary>
        /// Logs at info level with the exception object and its message, so the one failure is
        /// recorded once here and once more in detail by LogServiceResult. Each caller passes its
        /// own method name as a literal, and that literal is what ties this line to the header line
        /// in the trace.
        /// </summary>
        public void LogException(string methodName, Exception ex)
        {
            s_pLog.InfoFormat(ex, "Service Method [Name={0}] Error: {1}", methodName, ex.Message);
        }

        /// <summary>
        /// Begins an access to the IceNet repository. Returns a 
        /// class that has to be disposed to end the access.
        /// </summary>
        /// <returns>'Using' scope object.</returns>
        public IDisposable BeginAccess()
        {
            // Returns the scope object from IceNetApplication.AccessRepository unchanged. None of
            // the service methods in this class open such a scope themselves, so holding it and
            // disposing it is left to the caller.
            return RaltaDor.IceNet.Sdk.IceNetApplication.AccessRepository();
        }

        /// <summary>
        /// Handler attached to every engine service this class creates. Whenever the event is
        /// raised, it answers by placing a new InfrastructureProvider in the event arguments.
        /// Because it is protected virtual, a subclass can override it to hand a different provider
        /// to all operations at once, since every method subscribes through this one member.
        /// </summary>
        protected virtual void RequestInfrastructureProvider(object sender, RequestInfrastructureProviderEventArgs e)
        {
            // A new provider per request. It holds no fields, only forwarding getters, so no
            // provider object is shared between calls or events.
            e.InfrastructureProvider = new InfrastructureProvider();
        }

        /// <summary>
        /// Forwards the two values the engine asks for to the process-wide IceNetApplication.
        /// Nothing is cached, so each property read returns the current user name and repository at
        /// that moment.
        /// </summary>
        private class InfrastructureProvider : IInfrastructureProvider
        {
            public string IceNetUserName
            {
                get { return IceNetApplication.IceNetUserName; }
            }

            public RaltaDor.IceNet.Core.Database.IDatabaseRepository Repository
            {
                // Same source as the repository that CreateServiceResultFailed hands to
                // DatabaseUtils for authorization details, so engine work and error reporting use
                // one repository.
                get { return IceNetApplication.Repository; }
            }
        }

        /// <summary>
        /// Builds the success result. It sets no field, so the passing state comes entirely from
        /// the ServiceResult constructor. It is created only after the try block has finished
        /// without an exception.
        /// </summary>
        private ServiceResult CreateServiceResultPassed()
        {
            return new ServiceResult();
        }

        /// <summary>
        /// Turns any exception into a failed ServiceResult. The steps run in a fixed order: message
        /// first, then category (which may replace the message), then platform codes, and developer
        /// details last. That last step must stay last because CreateDeveloperDetails reads the
        /// message, category and codes already stored on sRes.
        /// </summary>
        private ServiceResult CreateServiceResultFailed(Exception ex)
        {
            ServiceResult sRes = new ServiceResult();
            // Set explicitly to false, so the failure flag does not depend on the constructor's
            // starting value the way the passed result does.
            sRes.Success = false;
            // For every category except a successful authorization lookup, this stays the final
            // message shown to the caller.
            sRes.ErrorMessage = ex.Message; // the error message will eventually be replaced (only for authorization exceptions)

            // The else-if chain gives each exception exactly one category, with authentication
            // tested before authorization. Anything of neither type ends in Other, for example the
            // ArgumentException thrown by an unmapped enum value in Convert.
            if (ex is RaltaDor.IceNet.Core.Database.AuthenticationException)
                sRes.ErrorCategory = ServiceErrorCategory.NotAuthenticated;

            else if (ex is RaltaDor.IceNet.Core.Database.AuthorizationException)
            {
                sRes.ErrorCategory = ServiceErrorCategory.NotAuthorized;
                // The lookup is wrapped so that failing to fetch the richer message never replaces
                // the original error. The second exception is logged at error level, and sRes
                // keeps ex.Message with category NotAuthorized.
                try
                {
                    sRes.ErrorMessage = DatabaseUtils.GetAuthorizationExceptionInfo(IceNetApplication.Repository, (RaltaDor.IceNet.Core.Database.AuthorizationException)ex).Message; // retrieve original message (may contain more information than that thrown within the instance but is the same for the client)
                }
                catch (Exception ex2)
                {
                    s_pLog.Error("Error retrieving AuthorizationException info: " + ex2.Message, ex2);
                }
            }
            else
                sRes.ErrorCategory = ServiceErrorCategory.Other;

            // Separate from the category chain above, so an authentication or authorization
            // exception that is also an IceNetException still gets its code and values copied. For
            // other exceptions, PlatformErrorCode and PlatformErrorValues keep whatever the new
            // ServiceResult started with.
            if (ex is IceNetException)
            {
                IceNetException ceEx = (IceNetException)ex;
                sRes.PlatformErrorCode = ceEx.ErrorCode;
                sRes.PlatformErrorValues = ceEx.ErrorValues;
            }

            // Built after all other fields, so the text shows the possibly replaced authorization
            // message and the copied codes.
            sRes.DeveloperDetails = CreateDeveloperDetails(sRes, ex);
            return sRes;
        }

        /// <summary>
        /// Builds the diagnostic text in this order: the message, a dashed line, a [ServiceResult]
        /// header, the category, the platform code and its indexed values when the code is above
        /// -1, the message again, another dashed line, and the complete stack trace. Example:
        /// category NotAuthorized, code 5 and values {"x"} give lines for ErrorCategory, ErrorCode
        /// 5, ErrorValues[0] x and ErrorMessage, then the trace. Every line uses AppendLine, so the
        /// text ends with a line break.
        /// </summary>
        private static string CreateDeveloperDetails(ServiceResult sRes, Exception ex)
        {
            StringBuilder developerDetails = new StringBuilder();

            developerDetails.AppendLine(sRes.ErrorMessage);
            developerDetails.AppendLine("------------------------------------------");
            developerDetails.AppendLine("[ServiceResult]");
            developerDetails.AppendLine("ErrorCategory:           " + sRes.ErrorCategory);
           
            // A code of -1 or lower leaves out both the code and its values, even when values are
            // present. A code of 0 or above writes the code line, and the value lines follow only
            // if the array is non-null and non-empty.
            if (sRes.PlatformErrorCode > -1)
            {
                developerDetails.AppendLine("ErrorCode:               " + sRes.PlatformErrorCode);
                if (sRes.PlatformErrorValues != null && sRes.PlatformErrorValues.Length > 0)
                    for (int i = 0; i < sRes.PlatformErrorValues.Length; i++)
                        developerDetails.AppendLine("ErrorValues[" + i + "]:          " + sRes.PlatformErrorValues[i]);
            }
            developerDetails.AppendLine("ErrorMessage:            " + sRes.ErrorMessage);
            developerDetails.AppendLine("------------------------------------------");
            // The only line that reads ex directly; every line above comes from sRes. The
            // exception chain is rendered by ExceptionUtils.BuildCompleteStackTrace.
            developerDetails.AppendLine(ExceptionUtils.BuildCompleteStackTrace(ex));

            return developerDetails.ToString();
        }

        /// <summary>
        /// Asks the engine to register content of a given size and hash in a named vault, and
        /// returns the upload information. The two strings must be non-empty. contentSize only has
        /// to be present, which a long always is. A null engine result fails the call with an
        /// output-missing error instead of returning a null uploadInfo.
        /// </summary>
        public ServiceResult BatchHubCreateFileContent(string vaultName, long contentSize, string contentHash, out FileContentUploadUrlInfo uploadInfo)
        {
            LogMethodHeader("BatchHubCreateFileContent");
            // Each value is wrapped in square brackets so empty strings and edge spaces stay
            // visible. A null string concatenates as nothing, so a null vaultName shows as "[]",
            // the same as an empty one.
            LogMethodParams(MethodParametersType.Request, new string[] { "vaultName", "[" + vaultName + "]", "contentSize", "[" + contentSize + "]", "contentHash", "[" + contentHash + "]" });

            ServiceResult sRes = null;
            // Out parameters must be assigned on every path. Setting this one before the try lets
            // the catch return without touching it, so the caller sees null on failure.
            uploadInfo = null;

            try
            {
            // Created inside the try, so a failure in ServiceFactory is reported as a failed
            // result like any other error. A fresh engine instance is made per call, so the
            // handler attached next belongs to this call only.
            BatchHubService service = ServiceFactory.CreateService<BatchHubService>();
            // Attached before any engine method runs, so the engine can obtain the user name and
            // repository whenever it raises the event during the call.
            service.RequestInfrastructureProvider += RequestInfrastructureProvider;

            // logical check of input parameters
              CheckRequiredInputParameter("vaultName", vaultName, false);
              // Convert here is the nested class below, not System.Convert: inside this class the
              // nested type name hides the System one. ToCore_String returns its argument
              // unchanged.
              string vaultName_Core = Convert.ToCore_String(vaultName);

              // contentSize is boxed to a non-null object, so this check always passes. A size of
              // 0 or a negative size reaches the engine unchanged.
              CheckRequiredInputParameter("contentSize", contentSize, false);
              long contentSize_Core = Convert.ToCore_Int64(contentSize);

              CheckRequiredInputParameter("contentHash", contentHash, false);
              // No format check is made on the hash; any non-empty string, whatever its length or
              // characters, is forwarded.
              string contentHash_Core = Convert.ToCore_String(contentHash);

            // The result type lives in the Core.Database namespace, not the engine's. Its
            // interface converter dereferences its argument with no null guard, so the output
            // check on the next line has to run before the conversion.
            RaltaDor.IceNet.Core.Database.FileContentUploadUrlInfo uploadInfo_Core = service.BatchHubCreateFileContent(vaultName_Core, contentSize_Core, contentHash_Core);
            CheckRequiredOutputParameter("uploadInfo", uploadInfo_Core, false);
            // Copies vault name, interface type, content id, the upload URL list and the part-size
            // bounds. A null URL list arrives as an empty array, and a non-null one is the
            // engine's own array.
            uploadInfo = Convert.ToInterface_FileContentUploadUrlInfo(uploadInfo_Core);
            }
            catch (Exception ex)
            {
                // Failure path: log the exception, build the failed result, log it, and return at
                // once. The response log further down is skipped, so failed calls write no
                // Response lines.
                LogException("BatchHubCreateFileContent", ex);
                sRes = CreateServiceResultFailed(ex);
                LogServiceResult(sRes);
                return sRes;
            }

            // Reached only when every check, the engine call and every conversion succeeded.
            sRes = CreateServiceResultPassed();
            LogServiceResult(sRes);
            // Only records whether uploadInfo is null, never its URLs or ids. After a successful
            // conversion it is a new object, so this shows "<FileContentUploadUrlInfo>".
            LogMethodParams(MethodParametersType.Response, new string[] { "uploadInfo", "<FileContentUploadUrlInfo" + (uploadInfo == null ? ", null" : "") + ">" });

            return sRes;
        }

        /// <summary>
        /// Lists vaults and takes no inputs. A null engine result is a failure. An empty array
        /// passes the output check, which rejects only null for non-strings, and reaches the caller
        /// as a zero-length array.
        /// </summary>
        public ServiceResult BatchHubGetVaults(out BatchHubVaultInfo[] vaults)
        {
            LogMethodHeader("BatchHubGetVaults");
            // An empty pair array makes LogMethodParams return at once, so no Request lines are
            // written.
            LogMethodParams(MethodParametersType.Request, new string[] { });

            ServiceResult sRes = null;
            vaults = null;

            try
            {
            BatchHubService service = ServiceFactory.CreateService<BatchHubService>();
            service.RequestInfrastructureProvider += RequestInfrastructureProvider;

            // no logical check of input parameters is possible

            RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchHubVaultInfo[] vaults_Core = service.BatchHubGetVaults();
            // Run on the engine array before conversion, because
            // ToInterface_Array_BatchHubVaultInfo would turn null into an empty array and hide the
            // missing result.
            CheckRequiredOutputParameter("vaults", vaults_Core, false);
            // Null elements stay null in the output array. A VaultType outside DatabaseVault,
            // FileVault and CryptoVault throws ArgumentException and fails the whole call, even
            // though the engine call itself finished.
            vaults = Convert.ToInterface_Array_BatchHubVaultInfo(vaults_Core);
            }
            catch (Exception ex)
            {
                LogException("BatchHubGetVaults", ex);
                sRes = CreateServiceResultFailed(ex);
                LogServiceResult(sRes);
                return sRes;
            }

            sRes = CreateServiceResultPassed();
            LogServiceResult(sRes);
            // Logs only the length, for example "<Array, Length=3>" for three vaults.
            LogMethodParams(MethodParametersType.Response, new string[] { "vaults", "<Array, " + (vaults == null ? "null" : "Length=" + vaults.Length) + ">" });

            return sRes;
        }

        /// <summary>
        /// Adds one attachment to an existing job. Both jobId and attachment are required. The
        /// attachment's own fields are not checked here and are copied as they are, with a null
        /// Content becoming an empty byte array.
        /// </summary>
        public ServiceResult BatchJobAddAttachment(string jobId, BatchJobAttachmentCreateInfo attachment)
        {
            LogMethodHeader("BatchJobAddAttachment");
            // Only the attachment's presence is logged, as "<BatchJobAttachmentCreateInfo>" or
            // "<BatchJobAttachmentCreateInfo, null>", so attachment bytes never reach the trace.
            LogMethodParams(MethodParametersType.Request, new string[] { "jobId", "[" + jobId + "]", "attachment", "<BatchJobAttachmentCreateInfo" + (attachment == null ? ", null" : "") + ">" });

            ServiceResult sRes = null;

            try
            {
            BatchHubService service = ServiceFactory.CreateService<BatchHubService>();
            service.RequestInfrastructureProvider += RequestInfrastructureProvider;

            // logical check of input parameters
              CheckRequiredInputParameter("jobId", jobId, false);
              // jobId is checked and converted first, so when both inputs are missing the error
              // names jobId.
              string jobId_Core = Convert.ToCore_String(jobId);

              // On failure the name reported is the literal "pAttachment", as written here, not
              // the C# parameter name.
              CheckRequiredInputParameter("pAttachment", attachment, false);
              // This converter has no null guard, so the check above is what stops a null
              // attachment before it is dereferenced.
              RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobAttachmentCreateInfo attachment_Core = Convert.ToCore_BatchJobAttachmentCreateInfo(attachment);

            // Nothing comes back from the engine for this operation, so there is no output check,
            // and success means only that no exception was thrown.
            service.BatchJobAddAttachment(jobId_Core, attachment_Core);
            }
            catch (Exception ex)
            {
                LogException("BatchJobAddAttachment", ex);
                sRes = CreateServiceResultFailed(ex);
                LogServiceResult(sRes);
                return sRes;
            }

            sRes = CreateServiceResultPassed();
            LogServiceResult(sRes);
            // Void operations log an empty response list, which writes nothing after the result
            // line.
            LogMethodParams(MethodParametersType.Response, new string[] { });

            return sRes;
        }

        /// <summary>
        /// Adds dependencies to a job by passing the string array to the engine. The array itself
        /// must be non-null, but it may be empty. Its elements are not checked for null or empty
        /// values, and duplicates are not removed here.
        /// </summary>
        public ServiceResult BatchJobAddDependencies(string jobId, string[] dependencies)
        {
            LogMethodHeader("BatchJobAddDependencies");
            // Only the number of dependencies is logged, not their ids.
            LogMethodParams(MethodParametersType.Request, new string[] { "jobId", "[" + jobId + "]", "dependencies", "<Array, " + (dependencies == null ? "null" : "Length=" + dependencies.Length) + ">" });

            ServiceResult sRes = null;

            try
            {
            BatchHubService service = ServiceFactory.CreateService<BatchHubService>();
            service.RequestInfrastructureProvider += RequestInfrastructureProvider;

            // logical check of input parameters
              CheckRequiredInputParameter("jobId", jobId, false);
              string jobId_Core = Convert.ToCore_String(jobId);

              // Reported as "aDependencies" if missing.
              CheckRequiredInputParameter("aDependencies", dependencies, false);
              // ToCore_Array_String returns the same array instance, not a copy, so the engine
              // receives the caller's array object.
              string[] dependencies_Core = Convert.ToCore_Array_String(dependencies);

            service.BatchJobAddDependencies(jobId_Core, dependencies_Core);
            }
            catch (Exception ex)
            {
                LogException("BatchJobAddDependencies", ex);
                sRes = CreateServiceResultFailed(ex);
                LogServiceResult(sRes);
                return sRes;
            }

            sRes = CreateServiceResultPassed();
            LogServiceResult(sRes);
            LogMethodParams(MethodParametersType.Response, new string[] { });

            return sRes;
        }

        /// <summary>
        /// Appends text to a job's log. jobId must be non-empty, while logText may be the empty
        /// string but not null.
        /// </summary>
        public ServiceResult BatchJobAppendLog(string jobId, string logText)
        {
            LogMethodHeader("BatchJobAppendLog");
            // The full log text is written into the trace inside brackets, so a long text makes an
            // equally long debug line.
            LogMethodParams(MethodParametersType.Request, new string[] { "jobId", "[" + jobId + "]", "logText", "[" + logText + "]" });

            ServiceResult sRes = null;

            try
            {
            BatchHubService service = ServiceFactory.CreateService<BatchHubService>();
            service.RequestInfrastructureProvider += RequestInfrastructureProvider;

            // logical check of input parameters
              CheckRequiredInputParameter("jobId", jobId, false);
              string jobId_Core = Convert.ToCore_String(jobId);

              // allowEmptyStrings is true here: "" passes and is forwarded to the engine, while
              // null fails.
              CheckRequiredInputParameter("logText", logText, true);
              string logText_Core = Convert.ToCore_String(logText);

            service.BatchJobAppendLog(jobId_Core, logText_Core);
            }
            catch (Exception ex)
            {
                LogException("BatchJobAppendLog", ex);
                sRes = CreateServiceResultFailed(ex);
                LogServiceResult(sRes);
                return sRes;
            }

            sRes = CreateServiceResultPassed();
            LogServiceResult(sRes);
            LogMethodParams(MethodParametersType.Response, new string[] { });

            return sRes;
        }

        /// <summary>
        /// Sets a job's completion status. The presence check on the enum always passes. The real
        /// gate is ToCore_BatchJobCompletionStatus, which accepts only NotCompleted, Success,
        /// Warning and Error and throws ArgumentException for anything else, such as an integer
        /// cast into the enum.
        /// </summary>
        public ServiceResult BatchJobComplete(string jobId, BatchJobCompletionStatus completionStatus)
        {
            LogMethodHeader("BatchJobComplete");
            // Enum values are logged by name through string concatenation, for example
            // "[Success]". A value with no named member shows as its number.
            LogMethodParams(MethodParametersType.Request, new string[] { "jobId", "[" + jobId + "]", "completionStatus", "[" + completionStatus + "]" });

            ServiceResult sRes = null;

            try
            {
            BatchHubService service = ServiceFactory.CreateService<BatchHubService>();
            service.RequestInfrastructureProvider += RequestInfrastructureProvider;

            // logical check of input parameters
              CheckRequiredInputParameter("jobId", jobId, false);
              string jobId_Core = Convert.ToCore_String(jobId);

              CheckRequiredInputParameter("completionStatus", completionStatus, false);
              // Mapped by member name, not by numeric value, so the result does not depend on how
              // either enum numbers its members.
              RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobCompletionStatus completionStatus_Core = Convert.ToCore_BatchJobCompletionStatus(completionStatus);

            service.BatchJobComplete(jobId_Core, completionStatus_Core);
            }
            catch (Exception ex)
            {
                LogException("BatchJobComplete", ex);
                sRes = CreateServiceResultFailed(ex);
                LogServiceResult(sRes);
                return sRes;
            }

            sRes = CreateServiceResultPassed();
            LogServiceResult(sRes);
            LogMethodParams(MethodParametersType.Response, new string[] { });

            return sRes;
        }

        /// <summary>
        /// Creates a job and returns it. queueName and submittedBy must be non-empty, and
        /// description may be empty but not null. The four arrays are optional: they skip the
        /// presence check, and a null array reaches the engine as an empty one. Inputs are checked
        /// in parameter order, so with both queueName and submittedBy null only queueName is
        /// reported.
        /// </summary>
        public ServiceResult BatchJobCreate(string queueName, long lane, string description, BatchJobPriority priority, string submittedBy, BatchJobPropertyInfo[] properties, BatchJobTablePropertyRowInfo[] tablePropertyRows, string[] dependencies, BatchJobAttachmentCreateInfo[] attachments, bool deferSubmit, out BatchJobInfo job)
        {
            LogMethodHeader("BatchJobCreate");
            // Arrays appear only as lengths. For example, two properties and null dependencies log
            // as "<Array, Length=2>" and "<Array, null>".
            LogMethodParams(MethodParametersType.Request, new string[] { "queueName", "[" + queueName + "]", "lane", "[" + lane + "]", "description", "[" + description + "]", "priority", "[" + priority + "]", "submittedBy", "[" + submittedBy + "]", "properties", "<Array, " + (properties == null ? "null" : "Length=" + properties.Length) + ">", "tablePropertyRows", "<Array, " + (tablePropertyRows == null ? "null" : "Length=" + tablePropertyRows.Length) + ">", "dependencies", "<Array, " + (dependencies == null ? "null" : "Length=" + dependencies.Length) + ">", "attachments", "<Array, " + (attachments == null ? "null" : "Length=" + attachments.Length) + ">", "deferSubmit", "[" + deferSubmit + "]" });

            ServiceResult sRes = null;
            // Assigned before the try so that every early return from the catch leaves job null.
            job = null;

            try
            {
            BatchHubService service = ServiceFactory.CreateService<BatchHubService>();
            service.RequestInfrastructureProvider += RequestInfrastructureProvider;

            // logical check of input parameters
              CheckRequiredInputParameter("queueName", queueName, false);
              string queueName_Core = Convert.ToCore_String(queueName);

              // lane is a long and always passes, so a negative lane is not rejected here.
              CheckRequiredInputParameter("lane", lane, false);
              long lane_Core = Convert.ToCore_Int64(lane);

              // description allows the empty string, unlike queueName and submittedBy.
              CheckRequiredInputParameter("description", description, true);
              string description_Core = Convert.ToCore_String(description);

              CheckRequiredInputParameter("priority", priority, false);
              // Priority must be one of VeryLow, Low, Normal, High or VeryHigh. Any other value
              // throws during conversion, before the engine is called.
              RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobPriority priority_Core = Convert.ToCore_BatchJobPriority(priority);

              CheckRequiredInputParameter("submittedBy", submittedBy, false);
              string submittedBy_Core = Convert.ToCore_String(submittedBy);

              // Each element goes through ToCore_BatchJobPropertyInfo, which keeps null elements
              // as null and throws for an unmapped ValueType.
              RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobPropertyInfo[] properties_Core = Convert.ToCore_Array_BatchJobPropertyInfo(properties /* optional:CoreArray(BatchJobPropertyInfo) */);

              // Each row's Values array is converted in turn, so table rows pass through two
              // levels of conversion: the row, then each property in it.
              RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobTablePropertyRowInfo[] tablePropertyRows_Core = Convert.ToCore_Array_BatchJobTablePropertyRowInfo(tablePropertyRows /* optional:CoreArray(BatchJobTablePropertyRowInfo) */);

              // Same instance as the caller's array when non-null, otherwise a new empty array.
              // The elements are not checked.
              string[] dependencies_Core = Convert.ToCore_Array_String(dependencies /* optional:CoreArray(String) */);

              // The element converter has no null guard, so a null entry inside attachments throws
              // during conversion and fails the call before the engine is reached.
              RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobAttachmentCreateInfo[] attachments_Core = Convert.ToCore_Array_BatchJobAttachmentCreateInfo(attachments /* optional:CoreArray(BatchJobAttachmentCreateInfo) */);

              // A bool is never null, so deferSubmit always passes. Both true and false go through
              // unchanged.
              CheckRequiredInputParameter("deferSubmit", deferSubmit, false);
              bool deferSubmit_Core = Convert.ToCore_Boolean(deferSubmit);

            // The engine receives all ten converted values in declaration order. It is not called
            // before this line, so any failed check or conversion above ends the call without any
            // engine work on this service instance.
            RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobInfo job_Core = service.BatchJobCreate(queueName_Core, lane_Core, description_Core, priority_Core, submittedBy_Core, properties_Core, tablePropertyRows_Core, dependencies_Core, attachments_Core, deferSubmit_Core);
            // A null job from the engine fails the call even if the engine call itself completed.
            // The caller then gets a failed result with job still null.
            CheckRequiredOutputParameter("job", job_Core, false);
            // Converts the twelve job fields, mapping priority, status and completion status by
            // name. An unmapped status here fails the call after the engine has returned.
            job = Convert.ToInterface_BatchJobInfo(job_Core);
            }
            catch (Exception ex)
            {
                LogException("BatchJobCreate", ex);
                sRes = CreateServiceResultFailed(ex);
                LogServiceResult(sRes);
                return sRes;
            }

            sRes = CreateServiceResultPassed();
            LogServiceResult(sRes);
            LogMethodParams(MethodParametersType.Response, new string[] { "job", "<BatchJobInfo" + (job == null ? ", null" : "") + ">" });

            return sRes;
        }

        /// <summary>
        /// Deactivates a job on behalf of deactivatedBy. Both strings must be non-empty, and
        /// nothing comes back beyond the ServiceResult.
        /// </summary>
        public ServiceResult BatchJobDeactivate(string jobId, string deactivatedBy)
        {
            LogMethodHeader("BatchJobDeactivate");
            LogMethodParams(MethodParametersType.Request, new string[] { "jobId", "[" + jobId + "]", "deactivatedBy", "[" + deactivatedBy + "]" });

            ServiceResult sRes = null;

            try
            {
            BatchHubService service = ServiceFactory.CreateService<BatchHubService>();
            service.RequestInfrastructureProvider += RequestInfrastructureProvider;

            // logical check of input parameters
              CheckRequiredInputParameter("jobId", jobId, false);
              string jobId_Core = Convert.ToCore_String(jobId);

              CheckRequiredInputParameter("deactivatedBy", deactivatedBy, false);
              string deactivatedBy_Core = Convert.ToCore_String(deactivatedBy);

            // Inputs are forwarded in the order jobId, deactivatedBy. No state is kept here
            // between this call and later calls on the same job.
            service.BatchJobDeactivate(jobId_Core, deactivatedBy_Core);
            }
            catch (Exception ex)
            {
                LogException("BatchJobDeactivate", ex);
                sRes = CreateServiceResultFailed(ex);
                LogServiceResult(sRes);
                return sRes;
            }

            sRes = CreateServiceResultPassed();
            LogServiceResult(sRes);
            LogMethodParams(MethodParametersType.Response, new string[] { });

            return sRes;
        }

        /// <summary>
        /// Deletes a job, passing a BatchJobStatus along with the id. The status must map to
        /// Inactive, Waiting, Processing or Completed; anything else fails in ToCore_BatchJobStatus
        /// before the engine is called.
        /// </summary>
        public ServiceResult BatchJobDelete(string jobId, BatchJobStatus status)
        {
            LogMethodHeader("BatchJobDelete");
            LogMethodParams(MethodParametersType.Request, new string[] { "jobId", "[" + jobId + "]", "status", "[" + status + "]" });

            ServiceResult sRes = null;

            try
            {
            BatchHubService service = ServiceFactory.CreateService<BatchHubService>();
            service.RequestInfrastructureProvider += RequestInfrastructureProvider;

            // logical check of input parameters
              CheckRequiredInputParameter("jobId", jobId, false);
              string jobId_Core = Convert.ToCore_String(jobId);

              CheckRequiredInputParameter("status", status, false);
              RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobStatus status_Core = Convert.ToCore_BatchJobStatus(status);

            // Only reached once both inputs have passed, so the engine never sees an unmapped
            // status from this method.
            service.BatchJobDelete(jobId_Core, status_Core);
            }
            catch (Exception ex)
            {
                LogException("BatchJobDelete", ex);
                sRes = CreateServiceResultFailed(ex);
                LogServiceResult(sRes);
                return sRes;
            }

            sRes = CreateServiceResultPassed();
            LogServiceResult(sRes);
            LogMethodParams(MethodParametersType.Response, new string[] { });

            return sRes;
        }

        /// <summary>
        /// Removes a named attachment from a job. Both id and name must be non-empty, and the form
        /// of the name is not checked here.
        /// </summary>
        public ServiceResult BatchJobDeleteAttachment(string jobId, string attachmentName)
        {
            LogMethodHeader("BatchJobDeleteAttachment");
            LogMethodParams(MethodParametersType.Request, new string[] { "jobId", "[" + jobId + "]", "attachmentName", "[" + attachmentName + "]" });

            ServiceResult sRes = null;

            try
            {
            BatchHubService service = ServiceFactory.CreateService<BatchHubService>();
            service.RequestInfrastructureProvider += RequestInfrastructureProvider;

            // logical check of input parameters
              CheckRequiredInputParameter("jobId", jobId, false);
              string jobId_Core = Convert.ToCore_String(jobId);

              CheckRequiredInputParameter("attachmentName", attachmentName, false);
              string attachmentName_Core = Convert.ToCore_String(attachmentName);

            service.BatchJobDeleteAttachment(jobId_Core, attachmentName_Core);
            }
            catch (Exception ex)
            {
                LogException("BatchJobDeleteAttachment", ex);
                sRes = CreateServiceResultFailed(ex);
                LogServiceResult(sRes);
                return sRes;
            }

            sRes = CreateServiceResultPassed();
            LogServiceResult(sRes);
            LogMethodParams(MethodParametersType.Response, new string[] { });

            return sRes;
        }

        /// <summary>
        /// Returns attachment metadata for a job: name, file name, content size and vault name, but
        /// not the content itself. A null engine result fails; an empty array succeeds.
        /// </summary>
        public ServiceResult BatchJobGetAttachments(string jobId, out BatchJobAttachmentInfo[] attachments)
        {
            LogMethodHeader("BatchJobGetAttachments");
            LogMethodParams(MethodParametersType.Request, new string[] { "jobId", "[" + jobId + "]" });

            ServiceResult sRes = null;
            attachments = null;

            try
            {
            BatchHubService service = ServiceFactory.CreateService<BatchHubService>();
            service.RequestInfrastructureProvider += RequestInfrastructureProvider;

            // logical check of input parameters
              CheckRequiredInputParameter("jobId", jobId, false);
              string jobId_Core = Convert.ToCore_String(jobId);

            RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobAttachmentInfo[] attachments_Core = service.BatchJobGetAttachments(jobId_Core);
            // Checked before conversion because the array converter would turn null into an empty
            // array.
            CheckRequiredOutputParameter("attachments", attachments_Core, false);
            // ToInterface_BatchJobAttachmentInfo has no null guard, so a null element in the
            // engine's array throws here and turns a finished engine call into a failed result.
            attachments = Convert.ToInterface_Array_BatchJobAttachmentInfo(attachments_Core);
            }
            catch (Exception ex)
            {
                LogException("BatchJobGetAttachments", ex);
                sRes = CreateServiceResultFailed(ex);
                LogServiceResult(sRes);
                return sRes;
            }

            sRes = CreateServiceResultPassed();
            LogServiceResult(sRes);
            LogMethodParams(MethodParametersType.Response, new string[] { "attachments", "<Array, " + (attachments == null ? "null" : "Length=" + attachments.Length) + ">" });

            return sRes;
        }

        /// <summary>
        /// Returns a URL for one attachment. The string is passed through unchanged. An empty URL
        /// counts as missing, because the output check runs with allowEmptyStrings false.
        /// </summary>
        public ServiceResult BatchJobGetAttachmentUrl(string jobId, string attachmentName, out string attachmentUrl)
        {
            LogMethodHeader("BatchJobGetAttachmentUrl");
            LogMethodParams(MethodParametersType.Request, new string[] { "jobId", "[" + jobId + "]", "attachmentName", "[" + attachmentName + "]" });

            ServiceResult sRes = null;
            attachmentUrl = null;

            try
            {
            BatchHubService service = ServiceFactory.CreateService<BatchHubService>();
            service.RequestInfrastructureProvider += RequestInfrastructureProvider;

            // logical check of input parameters
              CheckRequiredInputParameter("jobId", jobId, false);
              string jobId_Core = Convert.ToCore_String(jobId);

              CheckRequiredInputParameter("attachmentName", attachmentName, false);
              string attachmentName_Core = Convert.ToCore_String(attachmentName);

            string attachmentUrl_Core = service.BatchJobGetAttachmentUrl(jobId_Core, attachmentName_Core);
            CheckRequiredOutputParameter("attachmentUrl", attachmentUrl_Core, false);
            // Strings need no conversion, so the engine's value is assigned directly, without
            // going through Convert.
            attachmentUrl = attachmentUrl_Core;
            }
            catch (Exception ex)
            {
                LogException("BatchJobGetAttachmentUrl", ex);
                sRes = CreateServiceResultFailed(ex);
                LogServiceResult(sRes);
                return sRes;
            }

            sRes = CreateServiceResultPassed();
            LogServiceResult(sRes);
            // The URL is written to the trace in full, inside brackets.
            LogMethodParams(MethodParametersType.Response, new string[] { "attachmentUrl", "[" + attachmentUrl + "]" });

            return sRes;
        }

        /// <summary>
        /// Returns a job and its properties from one engine call with two out values. The outputs
        /// are checked and converted one after the other. If job passes and properties is null, the
        /// call fails after job has already been assigned, so the caller sees a failed result with
        /// a non-null job and null properties.
        /// </summary>
        public ServiceResult BatchJobGetDetails(string jobId, out BatchJobInfo job, out BatchJobPropertyInfo[] properties)
        {
            LogMethodHeader("BatchJobGetDetails");
            LogMethodParams(MethodParametersType.Request, new string[] { "jobId", "[" + jobId + "]" });

            ServiceResult sRes = null;
            job = null;
            properties = null;

            try
            {
            BatchHubService service = ServiceFactory.CreateService<BatchHubService>();
            service.RequestInfrastructureProvider += RequestInfrastructureProvider;

            // logical check of input parameters
              CheckRequiredInputParameter("jobId", jobId, false);
              string jobId_Core = Convert.ToCore_String(jobId);

            // The out call overwrites these nulls. Out arguments need no prior value, so the
            // assignment only makes the starting state explicit.
            RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobInfo job_Core = null ;
            RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobPropertyInfo[] properties_Core = null ;
            service.BatchJobGetDetails(jobId_Core, out job_Core, out properties_Core);
            // Reported under the name "pJobInfo" if missing.
            CheckRequiredOutputParameter("pJobInfo", job_Core, false);
            job = Convert.ToInterface_BatchJobInfo(job_Core);
            // Reported as "aProperties" if missing. An empty array is accepted.
            CheckRequiredOutputParameter("aProperties", properties_Core, false);
            properties = Convert.ToInterface_Array_BatchJobPropertyInfo(properties_Core);
            }
            catch (Exception ex)
            {
                LogException("BatchJobGetDetails", ex);
                sRes = CreateServiceResultFailed(ex);
                LogServiceResult(sRes);
                return sRes;
            }

            sRes = CreateServiceResultPassed();
            LogServiceResult(sRes);
            // Both outputs are logged in one call as two pairs, the job as a presence marker and
            // the properties as a length.
            LogMethodParams(MethodParametersType.Response, new string[] { "job", "<BatchJobInfo" + (job == null ? ", null" : "") + ">", "properties", "<Array, " + (properties == null ? "null" : "Length=" + properties.Length) + ">" });

            return sRes;
        }

        /// <summary>
        /// Lists jobs that match a filter, up to maxResults. The filter object is required, but its
        /// fields are copied as they are. Each Filter flag sits next to its values, and nothing
        /// here checks that they agree. maxResults is an int and always passes, so 0 or a negative
        /// value reaches the engine unchanged.
        /// </summary>
        public ServiceResult BatchJobGetList(BatchJobFilterInfo filter, int maxResults, out BatchJobInfo[] jobs)
        {
            LogMethodHeader("BatchJobGetList");
            // Only the filter's presence is logged, not its criteria.
            LogMethodParams(MethodParametersType.Request, new string[] { "filter", "<BatchJobFilterInfo" + (filter == null ? ", null" : "") + ">", "maxResults", "[" + maxResults + "]" });

            ServiceResult sRes = null;
            jobs = null;

            try
            {
            BatchHubService service = ServiceFactory.CreateService<BatchHubService>();
            service.RequestInfrastructureProvider += RequestInfrastructureProvider;

            // logical check of input parameters
              CheckRequiredInputParameter("pFilter", filter, false);
              // Every field is converted even when its flag is false. An unmapped
              // SubmittedOnFilterType fails the call even if FilterSubmittedOn is false.
              RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobFilterInfo filter_Core = Convert.ToCore_BatchJobFilterInfo(filter);

              CheckRequiredInputParameter("maxResults", maxResults, false);
              int maxResults_Core = Convert.ToCore_Int32(maxResults);

            RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobInfo[] jobs_Core = service.BatchJobGetList(filter_Core, maxResults_Core);
            CheckRequiredOutputParameter("jobs", jobs_Core, false);
            // Null elements stay null. A job with an unmapped status or priority fails the whole
            // list.
            jobs = Convert.ToInterface_Array_BatchJobInfo(jobs_Core);
            }
            catch (Exception ex)
            {
                LogException("BatchJobGetList", ex);
                sRes = CreateServiceResultFailed(ex);
                LogServiceResult(sRes);
                return sRes;
            }

            sRes = CreateServiceResultPassed();
            LogServiceResult(sRes);
            LogMethodParams(MethodParametersType.Response, new string[] { "jobs", "<Array, " + (jobs == null ? "null" : "Length=" + jobs.Length) + ">" });

            return sRes;
        }

        /// <summary>
        /// Returns a job's properties. It has the same check-then-convert shape as
        /// BatchJobGetDetails, but with a single output, so any failure leaves properties null.
        /// </summary>
        public ServiceResult BatchJobGetProperties(string jobId, out BatchJobPropertyInfo[] properties)
        {
            LogMethodHeader("BatchJobGetProperties");
            LogMethodParams(MethodParametersType.Request, new string[] { "jobId", "[" + jobId + "]" });

            ServiceResult sRes = null;
            properties = null;

            try
            {
            BatchHubService service = ServiceFactory.CreateService<BatchHubService>();
            service.RequestInfrastructureProvider += RequestInfrastructureProvider;

            // logical check of input parameters
              CheckRequiredInputParameter("jobId", jobId, false);
              string jobId_Core = Convert.ToCore_String(jobId);

            RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobPropertyInfo[] properties_Core = service.BatchJobGetProperties(jobId_Core);
            CheckRequiredOutputParameter("properties", properties_Core, false);
            // Null elements in the engine array stay null, because
            // ToInterface_BatchJobPropertyInfo returns null for null.
            properties = Convert.ToInterface_Array_BatchJobPropertyInfo(properties_Core);
            }
            catch (Exception ex)
            {
                LogException("BatchJobGetProperties", ex);
                sRes = CreateServiceResultFailed(ex);
                LogServiceResult(sRes);
                return sRes;
            }

            sRes = CreateServiceResultPassed();
            LogServiceResult(sRes);
            LogMethodParams(MethodParametersType.Response, new string[] { "properties", "<Array, " + (properties == null ? "null" : "Length=" + properties.Length) + ">" });

            return sRes;
        }

        /// <summary>
        /// Returns a job's table-property rows, each row holding its own array of property values.
        /// </summary>
        public ServiceResult BatchJobGetTableProperties(string jobId, out BatchJobTablePropertyRowInfo[] tablePropertyRows)
        {
            LogMethodHeader("BatchJobGetTableProperties");
            LogMethodParams(MethodParametersType.Request, new string[] { "jobId", "[" + jobId + "]" });

            ServiceResult sRes = null;
            tablePropertyRows = null;

            try
            {
            BatchHubService service = ServiceFactory.CreateService<BatchHubService>();
            service.RequestInfrastructureProvider += RequestInfrastructureProvider;

            // logical check of input parameters
              CheckRequiredInputParameter("jobId", jobId, false);
              string jobId_Core = Convert.ToCore_String(jobId);

            RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobTablePropertyRowInfo[] tablePropertyRows_Core = service.BatchJobGetTableProperties(jobId_Core);
            CheckRequiredOutputParameter("tablePropertyRows", tablePropertyRows_Core, false);
            // A row whose Values is null comes back with an empty Values array, because the nested
            // array converter replaces null with a zero-length array.
            tablePropertyRows = Convert.ToInterface_Array_BatchJobTablePropertyRowInfo(tablePropertyRows_Core);
            }
            catch (Exception ex)
            {
                LogException("BatchJobGetTableProperties", ex);
                sRes = CreateServiceResultFailed(ex);
                LogServiceResult(sRes);
                return sRes;
            }

            sRes = CreateServiceResultPassed();
            LogServiceResult(sRes);
            LogMethodParams(MethodParametersType.Response, new string[] { "tablePropertyRows", "<Array, " + (tablePropertyRows == null ? "null" : "Length=" + tablePropertyRows.Length) + ">" });

            return sRes;
        }

        /// <summary>
        /// Runs a query over jobs that returns chosen fields as rows of strings. filter and fields
        /// are required. offset and maxResults are ints and always pass, so paging values such as
        /// offset 20 and maxResults 10 go to the engine as 20 and 10 unchanged.
        /// </summary>
        public ServiceResult BatchJobQuery(BatchJobFilterInfo filter, BatchJobQueryFieldInfo[] fields, int offset, int maxResults, out BatchJobQueryResultRowInfo[] rows)
        {
            LogMethodHeader("BatchJobQuery");
            LogMethodParams(MethodParametersType.Request, new string[] { "filter", "<BatchJobFilterInfo" + (filter == null ? ", null" : "") + ">", "fields", "<Array, " + (fields == null ? "null" : "Length=" + fields.Length) + ">", "offset", "[" + offset + "]", "maxResults", "[" + maxResults + "]" });

            ServiceResult sRes = null;
            rows = null;

            try
            {
            BatchHubService service = ServiceFactory.CreateService<BatchHubService>();
            service.RequestInfrastructureProvider += RequestInfrastructureProvider;

            // logical check of input parameters
              CheckRequiredInputParameter("pFilter", filter, false);
              RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobFilterInfo filter_Core = Convert.ToCore_BatchJobFilterInfo(filter);

              // The fields array must be non-null but may be empty. Each element's field type and
              // sort order must map; the property name and sort priority are copied unchanged.
              CheckRequiredInputParameter("aFields", fields, false);
              RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobQueryFieldInfo[] fields_Core = Convert.ToCore_Array_BatchJobQueryFieldInfo(fields);

              CheckRequiredInputParameter("offset", offset, false);
              int offset_Core = Convert.ToCore_Int32(offset);

              CheckRequiredInputParameter("maxResults", maxResults, false);
              int maxResults_Core = Convert.ToCore_Int32(maxResults);

            RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobQueryResultRowInfo[] rows_Core = service.BatchJobQuery(filter_Core, fields_Core, offset_Core, maxResults_Core);
            CheckRequiredOutputParameter("rows", rows_Core, false);
            // Each row's Values is the same string array the engine produced, not a copy. A null
            // Values becomes an empty array.
            rows = Convert.ToInterface_Array_BatchJobQueryResultRowInfo(rows_Core);
            }
            catch (Exception ex)
            {
                LogException("BatchJobQuery", ex);
                sRes = CreateServiceResultFailed(ex);
                LogServiceResult(sRes);
                return sRes;
            }

            sRes = CreateServiceResultPassed();
            LogServiceResult(sRes);
            // Only the number of rows is logged, never their values.
            LogMethodParams(MethodParametersType.Response, new string[] { "rows", "<Array, " + (rows == null ? "null" : "Length=" + rows.Length) + ">" });

            return sRes;
        }

        /// <summary>
        /// Reads an attachment's content as bytes. A null engine result fails; an empty byte array
        /// succeeds and is returned as it is.
        /// </summary>
        public ServiceResult BatchJobReadAttachment(string jobId, string attachmentName, out byte[] attachmentContent)
        {
            LogMethodHeader("BatchJobReadAttachment");
            LogMethodParams(MethodParametersType.Request, new string[] { "jobId", "[" + jobId + "]", "attachmentName", "[" + attachmentName + "]" });

            ServiceResult sRes = null;
            attachmentContent = null;

            try
            {
            BatchHubService service = ServiceFactory.CreateService<BatchHubService>();
            service.RequestInfrastructureProvider += RequestInfrastructureProvider;

            // logical check of input parameters
              CheckRequiredInputParameter("jobId", jobId, false);
              string jobId_Core = Convert.ToCore_String(jobId);

              CheckRequiredInputParameter("attachmentName", attachmentName, false);
              string attachmentName_Core = Convert.ToCore_String(attachmentName);

            byte[] attachmentContent_Core = service.BatchJobReadAttachment(jobId_Core, attachmentName_Core);
            CheckRequiredOutputParameter("attachmentContent", attachmentContent_Core, false);
            // ToInterface_Array_Byte returns the engine's buffer itself, so no second copy of the
            // content is made.
            attachmentContent = Convert.ToInterface_Array_Byte(attachmentContent_Core);
            }
            catch (Exception ex)
            {
                LogException("BatchJobReadAttachment", ex);
                sRes = CreateServiceResultFailed(ex);
                LogServiceResult(sRes);
                return sRes;
            }

            sRes = CreateServiceResultPassed();
            LogServiceResult(sRes);
            // Only the byte count is logged, for example "<Array, Length=1024>".
            LogMethodParams(MethodParametersType.Response, new string[] { "attachmentContent", "<Array, " + (attachmentContent == null ? "null" : "Length=" + attachmentContent.Length) + ">" });

            return sRes;
        }

        /// <summary>
        /// Returns a job's log text. The output check allows empty strings here, so an empty log
        /// returns "" successfully while a null text fails the call.
        /// </summary>
        public ServiceResult BatchJobReadLog(string jobId, out string logText)
        {
            LogMethodHeader("BatchJobReadLog");
            LogMethodParams(MethodParametersType.Request, new string[] { "jobId", "[" + jobId + "]" });

            ServiceResult sRes = null;
            logText = null;

            try
            {
            BatchHubService service = ServiceFactory.CreateService<BatchHubService>();
            service.RequestInfrastructureProvider += RequestInfrastructureProvider;

            // logical check of input parameters
              CheckRequiredInputParameter("jobId", jobId, false);
              string jobId_Core = Convert.ToCore_String(jobId);

            string logText_Core = service.BatchJobReadLog(jobId_Core);
            // allowEmptyStrings true is the difference from the URL and vault outputs: "" passes,
            // null does not.
            CheckRequiredOutputParameter("logText", logText_Core, true);
            logText = logText_Core;
            }
            catch (Exception ex)
            {
                LogException("BatchJobReadLog", ex);
                sRes = CreateServiceResultFailed(ex);
                LogServiceResult(sRes);
                return sRes;
            }

            sRes = CreateServiceResultPassed();
            LogServiceResult(sRes);
            // The whole log text is written into the trace.
            LogMethodParams(MethodParametersType.Response, new string[] { "logText", "[" + logText + "]" });

            return sRes;
        }

        /// <summary>
        /// Asks the engine for a job from a queue for a named worker, optionally limited to one
        /// lane, waiting up to timeout. Only queueName and workerName are really checked.
        /// filterLane, lane and timeout are value types and always pass, so a timeout of 0 or -1 is
        /// forwarded unchanged.
        /// </summary>
        public ServiceResult BatchJobReceive(string queueName, bool filterLane, long lane, string workerName, int timeout, out bool jobReceived, out BatchJobInfo job)
        {
            LogMethodHeader("BatchJobReceive");
            LogMethodParams(MethodParametersType.Request, new string[] { "queueName", "[" + queueName + "]", "filterLane", "[" + filterLane + "]", "lane", "[" + lane + "]", "workerName", "[" + workerName + "]", "timeout", "[" + timeout + "]" });

            ServiceResult sRes = null;
            // Both outs are set before the try, so any failure reports no job received and a null
            // job.
            jobReceived = false;
            job = null;

            try
            {
            BatchHubService service = ServiceFactory.CreateService<BatchHubService>();
            service.RequestInfrastructureProvider += RequestInfrastructureProvider;

            // logical check of input parameters
              CheckRequiredInputParameter("queueName", queueName, false);
              string queueName_Core = Convert.ToCore_String(queueName);

              CheckRequiredInputParameter("filterLane", filterLane, false);
              bool filterLane_Core = Convert.ToCore_Boolean(filterLane);

              CheckRequiredInputParameter("lane", lane, false);
              long lane_Core = Convert.ToCore_Int64(lane);

              CheckRequiredInputParameter("workerName", workerName, false);
              string workerName_Core = Convert.ToCore_String(workerName);

              CheckRequiredInputParameter("timeout", timeout, false);
              int timeout_Core = Convert.ToCore_Int32(timeout);

            // Locals of the engine's own types are needed because out arguments must match the
            // engine method's parameter types. They are converted after the call.
            bool jobReceived_Core = false ;
            RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobInfo job_Core = null ;
            service.BatchJobReceive(queueName_Core, filterLane_Core, lane_Core, workerName_Core, timeout_Core, out jobReceived_Core, out job_Core);
            // A bool is never null, so this check always passes. The name it would report is
            // "isJobReceived".
            CheckRequiredOutputParameter("isJobReceived", jobReceived_Core, false);
            jobReceived = Convert.ToInterface_Boolean(jobReceived_Core);
            // job gets no output check. ToInterface_BatchJobInfo maps a null engine job to null,
            // so a null job passes through, whatever jobReceived says.
            job = Convert.ToInterface_BatchJobInfo(job_Core);
            }
            catch (Exception ex)
            {
                LogException("BatchJobReceive", ex);
                sRes = CreateServiceResultFailed(ex);
                LogServiceResult(sRes);
                return sRes;
            }

            sRes = CreateServiceResultPassed();
            LogServiceResult(sRes);
            // The response logs both values, for example "[False]" and "<BatchJobInfo, null>" when
            // nothing was received.
            LogMethodParams(MethodParametersType.Response, new string[] { "jobReceived", "[" + jobReceived + "]", "job", "<BatchJobInfo" + (job == null ? ", null" : "") + ">" });

            return sRes;
        }

        /// <summary>
        /// Changes a job's priority. The new value must be one of the five mapped priorities, and
        /// the job id must be non-empty.
        /// </summary>
        public ServiceResult BatchJobReprioritize(string jobId, BatchJobPriority priority)
        {
            LogMethodHeader("BatchJobReprioritize");
            LogMethodParams(MethodParametersType.Request, new string[] { "jobId", "[" + jobId + "]", "priority", "[" + priority + "]" });

            ServiceResult sRes = null;

            try
            {
            BatchHubService service = ServiceFactory.CreateService<BatchHubService>();
            service.RequestInfrastructureProvider += RequestInfrastructureProvider;

            // logical check of input parameters
              CheckRequiredInputParameter("jobId", jobId, false);
              string jobId_Core = Convert.ToCore_String(jobId);

              CheckRequiredInputParameter("priority", priority, false);
              RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobPriority priority_Core = Convert.ToCore_BatchJobPriority(priority);

            // No output is read back, so the new priority is not confirmed here beyond the absence
            // of an exception.
            service.BatchJobReprioritize(jobId_Core, priority_Core);
            }
            catch (Exception ex)
            {
                LogException("BatchJobReprioritize", ex);
                sRes = CreateServiceResultFailed(ex);
                LogServiceResult(sRes);
                return sRes;
            }

            sRes = CreateServiceResultPassed();
            LogServiceResult(sRes);
            LogMethodParams(MethodParametersType.Response, new string[] { });

            return sRes;
        }

        /// <summary>
        /// Resubmits a job in the name of submittedBy, with both strings non-empty. It has the same
        /// shape as BatchJobSubmit and differs only in the engine method called.
        /// </summary>
        public ServiceResult BatchJobResubmit(string jobId, string submittedBy)
        {
            LogMethodHeader("BatchJobResubmit");
            LogMethodParams(MethodParametersType.Request, new string[] { "jobId", "[" + jobId + "]", "submittedBy", "[" + submittedBy + "]" });

            ServiceResult sRes = null;

            try
            {
            BatchHubService service = ServiceFactory.CreateService<BatchHubService>();
            service.RequestInfrastructureProvider += RequestInfrastructureProvider;

            // logical check of input parameters
              CheckRequiredInputParameter("jobId", jobId, false);
              string jobId_Core = Convert.ToCore_String(jobId);

              CheckRequiredInputParameter("submittedBy", submittedBy, false);
              string submittedBy_Core = Convert.ToCore_String(submittedBy);

            // Forwarded only after both strings passed, so the engine never receives an empty
            // submittedBy from this method.
            service.BatchJobResubmit(jobId_Core, submittedBy_Core);
            }
            catch (Exception ex)
            {
                LogException("BatchJobResubmit", ex);
                sRes = CreateServiceResultFailed(ex);
                LogServiceResult(sRes);
                return sRes;
            }

            sRes = CreateServiceResultPassed();
            LogServiceResult(sRes);
            LogMethodParams(MethodParametersType.Response, new string[] { });

            return sRes;
        }

        /// <summary>
        /// Replaces a job's description. As in BatchJobCreate, an empty description is allowed and
        /// null is not.
        /// </summary>
        public ServiceResult BatchJobSetDescription(string jobId, string description)
        {
            LogMethodHeader("BatchJobSetDescription");
            LogMethodParams(MethodParametersType.Request, new string[] { "jobId", "[" + jobId + "]", "description", "[" + description + "]" });

            ServiceResult sRes = null;

            try
            {
            BatchHubService service = ServiceFactory.CreateService<BatchHubService>();
            service.RequestInfrastructureProvider += RequestInfrastructureProvider;

            // logical check of input parameters
              CheckRequiredInputParameter("jobId", jobId, false);
              string jobId_Core = Convert.ToCore_String(jobId);

              // True allows "", so this method can set an empty description.
              CheckRequiredInputParameter("description", description, true);
              string description_Core = Convert.ToCore_String(description);

            service.BatchJobSetDescription(jobId_Core, description_Core);
            }
            catch (Exception ex)
            {
                LogException("BatchJobSetDescription", ex);
                sRes = CreateServiceResultFailed(ex);
                LogServiceResult(sRes);
                return sRes;
            }

            sRes = CreateServiceResultPassed();
            LogServiceResult(sRes);
            LogMethodParams(MethodParametersType.Response, new string[] { });

            return sRes;
        }

        /// <summary>
        /// Writes a job's property list. In BatchJobCreate the properties are optional, but here
        /// the array must be non-null, though it may be empty.
        /// </summary>
        public ServiceResult BatchJobSetProperties(string jobId, BatchJobPropertyInfo[] properties)
        {
            LogMethodHeader("BatchJobSetProperties");
            LogMethodParams(MethodParametersType.Request, new string[] { "jobId", "[" + jobId + "]", "properties", "<Array, " + (properties == null ? "null" : "Length=" + properties.Length) + ">" });

            ServiceResult sRes = null;

            try
            {
            BatchHubService service = ServiceFactory.CreateService<BatchHubService>();
            service.RequestInfrastructureProvider += RequestInfrastructureProvider;

            // logical check of input parameters
              CheckRequiredInputParameter("jobId", jobId, false);
              string jobId_Core = Convert.ToCore_String(jobId);

              // Reported as "aProperties" if missing.
              CheckRequiredInputParameter("aProperties", properties, false);
              // Null elements inside the array pass through as null to the engine. A non-null
              // element with an unmapped ValueType fails the call.
              RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobPropertyInfo[] properties_Core = Convert.ToCore_Array_BatchJobPropertyInfo(properties);

            service.BatchJobSetProperties(jobId_Core, properties_Core);
            }
            catch (Exception ex)
            {
                LogException("BatchJobSetProperties", ex);
                sRes = CreateServiceResultFailed(ex);
                LogServiceResult(sRes);
                return sRes;
            }

            sRes = CreateServiceResultPassed();
            LogServiceResult(sRes);
            LogMethodParams(MethodParametersType.Response, new string[] { });

            return sRes;
        }

        /// <summary>
        /// Writes a job's table-property rows. The outer array must be non-null, and a row with
        /// null Values is sent as a row with an empty Values array.
        /// </summary>
        public ServiceResult BatchJobSetTableProperties(string jobId, BatchJobTablePropertyRowInfo[] tablePropertyRows)
        {
            LogMethodHeader("BatchJobSetTableProperties");
            LogMethodParams(MethodParametersType.Request, new string[] { "jobId", "[" + jobId + "]", "tablePropertyRows", "<Array, " + (tablePropertyRows == null ? "null" : "Length=" + tablePropertyRows.Length) + ">" });

            ServiceResult sRes = null;

            try
            {
            BatchHubService service = ServiceFactory.CreateService<BatchHubService>();
            service.RequestInfrastructureProvider += RequestInfrastructureProvider;

            // logical check of input parameters
              CheckRequiredInputParameter("jobId", jobId, false);
              string jobId_Core = Convert.ToCore_String(jobId);

              // Reported as "aTablePropertyRows" if missing.
              CheckRequiredInputParameter("aTablePropertyRows", tablePropertyRows, false);
              RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobTablePropertyRowInfo[] tablePropertyRows_Core = Convert.ToCore_Array_BatchJobTablePropertyRowInfo(tablePropertyRows);

            service.BatchJobSetTableProperties(jobId_Core, tablePropertyRows_Core);
            }
            catch (Exception ex)
            {
                LogException("BatchJobSetTableProperties", ex);
                sRes = CreateServiceResultFailed(ex);
                LogServiceResult(sRes);
                return sRes;
            }

            sRes = CreateServiceResultPassed();
            LogServiceResult(sRes);
            LogMethodParams(MethodParametersType.Response, new string[] { });

            return sRes;
        }

        /// <summary>
        /// Submits a job on behalf of submittedBy, with both strings non-empty.
        /// </summary>
        public ServiceResult BatchJobSubmit(string jobId, string submittedBy)
        {
            LogMethodHeader("BatchJobSubmit");
            LogMethodParams(MethodParametersType.Request, new string[] { "jobId", "[" + jobId + "]", "submittedBy", "[" + submittedBy + "]" });

            ServiceResult sRes = null;

            try
            {
            BatchHubService service = ServiceFactory.CreateService<BatchHubService>();
            service.RequestInfrastructureProvider += RequestInfrastructureProvider;

            // logical check of input parameters
              CheckRequiredInputParameter("jobId", jobId, false);
              string jobId_Core = Convert.ToCore_String(jobId);

              CheckRequiredInputParameter("submittedBy", submittedBy, false);
              string submittedBy_Core = Convert.ToCore_String(submittedBy);

            // The engine call gets the plain strings, since ToCore_String changes nothing.
            service.BatchJobSubmit(jobId_Core, submittedBy_Core);
            }
            catch (Exception ex)
            {
                LogException("BatchJobSubmit", ex);
                sRes = CreateServiceResultFailed(ex);
                LogServiceResult(sRes);
                return sRes;
            }

            sRes = CreateServiceResultPassed();
            LogServiceResult(sRes);
            LogMethodParams(MethodParametersType.Response, new string[] { });

            return sRes;
        }

        /// <summary>
        /// Moves a job to another lane. lane is a long, and any value, including a negative one, is
        /// forwarded.
        /// </summary>
        public ServiceResult BatchJobSwitchLane(string jobId, long lane)
        {
            LogMethodHeader("BatchJobSwitchLane");
            LogMethodParams(MethodParametersType.Request, new string[] { "jobId", "[" + jobId + "]", "lane", "[" + lane + "]" });

            ServiceResult sRes = null;

            try
            {
            BatchHubService service = ServiceFactory.CreateService<BatchHubService>();
            service.RequestInfrastructureProvider += RequestInfrastructureProvider;

            // logical check of input parameters
              CheckRequiredInputParameter("jobId", jobId, false);
              string jobId_Core = Convert.ToCore_String(jobId);

              CheckRequiredInputParameter("lane", lane, false);
              long lane_Core = Convert.ToCore_Int64(lane);

            // Success means only that the engine threw nothing; no job data is returned to confirm
            // the new lane.
            service.BatchJobSwitchLane(jobId_Core, lane_Core);
            }
            catch (Exception ex)
            {
                LogException("BatchJobSwitchLane", ex);
                sRes = CreateServiceResultFailed(ex);
                LogServiceResult(sRes);
                return sRes;
            }

            sRes = CreateServiceResultPassed();
            LogServiceResult(sRes);
            LogMethodParams(MethodParametersType.Response, new string[] { });

            return sRes;
        }

        /// <summary>
        /// Lists queues with name, display name and description. A null engine result fails; an
        /// empty list succeeds.
        /// </summary>
        public ServiceResult BatchQueueGetList(out BatchQueueInfo[] queues)
        {
            LogMethodHeader("BatchQueueGetList");
            LogMethodParams(MethodParametersType.Request, new string[] { });

            ServiceResult sRes = null;
            queues = null;

            try
            {
            BatchHubService service = ServiceFactory.CreateService<BatchHubService>();
            service.RequestInfrastructureProvider += RequestInfrastructureProvider;

            // no logical check of input parameters is possible

            RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchQueueInfo[] queues_Core = service.BatchQueueGetList();
            // Checked on the engine array, since after conversion a null would already be an empty
            // array.
            CheckRequiredOutputParameter("queues", queues_Core, false);
            queues = Convert.ToInterface_Array_BatchQueueInfo(queues_Core);
            }
            catch (Exception ex)
            {
                LogException("BatchQueueGetList", ex);
                sRes = CreateServiceResultFailed(ex);
                LogServiceResult(sRes);
                return sRes;
            }

            sRes = CreateServiceResultPassed();
            LogServiceResult(sRes);
            LogMethodParams(MethodParametersType.Response, new string[] { "queues", "<Array, " + (queues == null ? "null" : "Length=" + queues.Length) + ">" });

            return sRes;
        }

        /// <summary>
        /// Returns the property template of a named queue as BatchJobPropertyInfo entries, the same
        /// type used for job properties in BatchJobCreate and BatchJobSetProperties.
        /// </summary>
        public ServiceResult BatchQueueGetPropertyTemplate(string queueName, out BatchJobPropertyInfo[] propertyTemplate)
        {
            LogMethodHeader("BatchQueueGetPropertyTemplate");
            LogMethodParams(MethodParametersType.Request, new string[] { "queueName", "[" + queueName + "]" });

            ServiceResult sRes = null;
            propertyTemplate = null;

            try
            {
            BatchHubService service = ServiceFactory.CreateService<BatchHubService>();
            service.RequestInfrastructureProvider += RequestInfrastructureProvider;

            // logical check of input parameters
              CheckRequiredInputParameter("queueName", queueName, false);
              string queueName_Core = Convert.ToCore_String(queueName);

            // Value entries come back as strings alongside their ValueType. Nothing here parses or
            // checks a value against its type.
            RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobPropertyInfo[] propertyTemplate_Core = service.BatchQueueGetPropertyTemplate(queueName_Core);
            CheckRequiredOutputParameter("propertyTemplate", propertyTemplate_Core, false);
            propertyTemplate = Convert.ToInterface_Array_BatchJobPropertyInfo(propertyTemplate_Core);
            }
            catch (Exception ex)
            {
                LogException("BatchQueueGetPropertyTemplate", ex);
                sRes = CreateServiceResultFailed(ex);
                LogServiceResult(sRes);
                return sRes;
            }

            sRes = CreateServiceResultPassed();
            LogServiceResult(sRes);
            LogMethodParams(MethodParametersType.Response, new string[] { "propertyTemplate", "<Array, " + (propertyTemplate == null ? "null" : "Length=" + propertyTemplate.Length) + ">" });

            return sRes;
        }

        /// <summary>
        /// Returns the template for one table-property row of a queue. The result is a flat
        /// property array, shaped like one row's Values, not an array of rows.
        /// </summary>
        public ServiceResult BatchQueueGetTablePropertyTemplateRow(string queueName, out BatchJobPropertyInfo[] tablePropertyTemplate)
        {
            LogMethodHeader("BatchQueueGetTablePropertyTemplateRow");
            LogMethodParams(MethodParametersType.Request, new string[] { "queueName", "[" + queueName + "]" });

            ServiceResult sRes = null;
            tablePropertyTemplate = null;

            try
            {
            BatchHubService service = ServiceFactory.CreateService<BatchHubService>();
            service.RequestInfrastructureProvider += RequestInfrastructureProvider;

            // logical check of input parameters
              CheckRequiredInputParameter("queueName", queueName, false);
              string queueName_Core = Convert.ToCore_String(queueName);

            RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobPropertyInfo[] tablePropertyTemplate_Core = service.BatchQueueGetTablePropertyTemplateRow(queueName_Core);
            CheckRequiredOutputParameter("tablePropertyTemplate", tablePropertyTemplate_Core, false);
            // Converted with the plain property-array converter, unlike
            // BatchJobGetTableProperties, which uses the row-array converter.
            tablePropertyTemplate = Convert.ToInterface_Array_BatchJobPropertyInfo(tablePropertyTemplate_Core);
            }
            catch (Exception ex)
            {
                LogException("BatchQueueGetTablePropertyTemplateRow", ex);
                sRes = CreateServiceResultFailed(ex);
                LogServiceResult(sRes);
                return sRes;
            }

            sRes = CreateServiceResultPassed();
            LogServiceResult(sRes);
            LogMethodParams(MethodParametersType.Response, new string[] { "tablePropertyTemplate", "<Array, " + (tablePropertyTemplate == null ? "null" : "Length=" + tablePropertyTemplate.Length) + ">" });

            return sRes;
        }

        /// <summary>
        /// Lists time zones as id and display-name pairs and takes no inputs.
        /// </summary>
        public ServiceResult BatchQueueListAvailableTimeZones(out BatchScheduleTimeZoneInfo[] availableTimeZones)
        {
            LogMethodHeader("BatchQueueListAvailableTimeZones");
            LogMethodParams(MethodParametersType.Request, new string[] { });

            ServiceResult sRes = null;
            availableTimeZones = null;

            try
            {
            BatchHubService service = ServiceFactory.CreateService<BatchHubService>();
            service.RequestInfrastructureProvider += RequestInfrastructureProvider;

            // no logical check of input parameters is possible

            RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchScheduleTimeZoneInfo[] availableTimeZones_Core = service.BatchQueueListAvailableTimeZones();
            CheckRequiredOutputParameter("availableTimeZones", availableTimeZones_Core, false);
            // Each time-zone id is copied as a string and not looked up, so ids unknown to the
            // local system still pass through.
            availableTimeZones = Convert.ToInterface_Array_BatchScheduleTimeZoneInfo(availableTimeZones_Core);
            }
            catch (Exception ex)
            {
                LogException("BatchQueueListAvailableTimeZones", ex);
                sRes = CreateServiceResultFailed(ex);
                LogServiceResult(sRes);
                return sRes;
            }

            sRes = CreateServiceResultPassed();
            LogServiceResult(sRes);
            LogMethodParams(MethodParametersType.Response, new string[] { "availableTimeZones", "<Array, " + (availableTimeZones == null ? "null" : "Length=" + availableTimeZones.Length) + ">" });

            return sRes;
        }

        /// <summary>
        /// Asks the engine to lock scheduling for the named queue. No local state records whether a
        /// lock is held, so every call is forwarded as it comes, including repeated locks.
        /// </summary>
        public ServiceResult BatchQueueLockScheduling(string queueName)
        {
            LogMethodHeader("BatchQueueLockScheduling");
            LogMethodParams(MethodParametersType.Request, new string[] { "queueName", "[" + queueName + "]" });

            ServiceResult sRes = null;

            try
            {
            BatchHubService service = ServiceFactory.CreateService<BatchHubService>();
            service.RequestInfrastructureProvider += RequestInfrastructureProvider;

            // logical check of input parameters
              CheckRequiredInputParameter("queueName", queueName, false);
              string queueName_Core = Convert.ToCore_String(queueName);

            service.BatchQueueLockScheduling(queueName_Core);
            }
            catch (Exception ex)
            {
                LogException("BatchQueueLockScheduling", ex);
                sRes = CreateServiceResultFailed(ex);
                LogServiceResult(sRes);
                return sRes;
            }

            sRes = CreateServiceResultPassed();
            LogServiceResult(sRes);
            LogMethodParams(MethodParametersType.Response, new string[] { });

            return sRes;
        }

        /// <summary>
        /// Counterpart of BatchQueueLockScheduling with the same single required queue name. No
        /// state in this class links the two calls.
        /// </summary>
        public ServiceResult BatchQueueUnlockScheduling(string queueName)
        {
            LogMethodHeader("BatchQueueUnlockScheduling");
            LogMethodParams(MethodParametersType.Request, new string[] { "queueName", "[" + queueName + "]" });

            ServiceResult sRes = null;

            try
            {
            BatchHubService service = ServiceFactory.CreateService<BatchHubService>();
            service.RequestInfrastructureProvider += RequestInfrastructureProvider;

            // logical check of input parameters
              CheckRequiredInputParameter("queueName", queueName, false);
              string queueName_Core = Convert.ToCore_String(queueName);

            service.BatchQueueUnlockScheduling(queueName_Core);
            }
            catch (Exception ex)
            {
                LogException("BatchQueueUnlockScheduling", ex);
                sRes = CreateServiceResultFailed(ex);
                LogServiceResult(sRes);
                return sRes;
            }

            sRes = CreateServiceResultPassed();
            LogServiceResult(sRes);
            LogMethodParams(MethodParametersType.Response, new string[] { });

            return sRes;
        }

        /// <summary>
        /// Lists workers with name, description, notification interval as a string, and last-active
        /// time.
        /// </summary>
        public ServiceResult BatchWorkerGetList(out BatchWorkerInfo[] workers)
        {
            LogMethodHeader("BatchWorkerGetList");
            LogMethodParams(MethodParametersType.Request, new string[] { });

            ServiceResult sRes = null;
            workers = null;

            try
            {
            BatchHubService service = ServiceFactory.CreateService<BatchHubService>();
            service.RequestInfrastructureProvider += RequestInfrastructureProvider;

            // no logical check of input parameters is possible

            RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchWorkerInfo[] workers_Core = service.BatchWorkerGetList();
            CheckRequiredOutputParameter("workers", workers_Core, false);
            workers = Convert.ToInterface_Array_BatchWorkerInfo(workers_Core);
            }
            catch (Exception ex)
            {
                LogException("BatchWorkerGetList", ex);
                sRes = CreateServiceResultFailed(ex);
                LogServiceResult(sRes);
                return sRes;
            }

            sRes = CreateServiceResultPassed();
            LogServiceResult(sRes);
            LogMethodParams(MethodParametersType.Response, new string[] { "workers", "<Array, " + (workers == null ? "null" : "Length=" + workers.Length) + ">" });

            return sRes;
        }

        /// <summary>
        /// Sends a notification for the named worker. workerName must be non-empty, and nothing
        /// comes back beyond the ServiceResult.
        /// </summary>
        public ServiceResult BatchWorkerNotify(string workerName)
        {
            LogMethodHeader("BatchWorkerNotify");
            LogMethodParams(MethodParametersType.Request, new string[] { "workerName", "[" + workerName + "]" });

            ServiceResult sRes = null;

            try
            {
            BatchHubService service = ServiceFactory.CreateService<BatchHubService>();
            service.RequestInfrastructureProvider += RequestInfrastructureProvider;

            // logical check of input parameters
              CheckRequiredInputParameter("workerName", workerName, false);
              string workerName_Core = Convert.ToCore_String(workerName);

            service.BatchWorkerNotify(workerName_Core);
            }
            catch (Exception ex)
            {
                LogException("BatchWorkerNotify", ex);
                sRes = CreateServiceResultFailed(ex);
                LogServiceResult(sRes);
                return sRes;
            }

            sRes = CreateServiceResultPassed();
            LogServiceResult(sRes);
            LogMethodParams(MethodParametersType.Response, new string[] { });

            return sRes;
        }
        #region Type Conversions
        /// <summary>
        /// Maps between the interface-side types used by callers and the engine or Core types, with
        /// one ToCore_ and ToInterface_ method per type. Enums are mapped member by member by name
        /// and throw ArgumentException for anything else. Object converters build a new instance
        /// field by field, and array converters turn null into an empty array and convert each
        /// element in order. The scalar, string and raw-array converters return the argument
        /// itself.
        /// </summary>
        internal static class Convert
        {
            /// <summary>
            /// Reads IceNetApplication.Repository on each access; nothing is stored in the class.
            /// </summary>
            private static RaltaDor.IceNet.Core.Database.IDatabaseRepository Repository { get { return IceNetApplication.Repository; } }

            /// <summary>
            /// Six members are mapped. Each if returns on its own match, so their order does not
            /// matter, and any other value, such as a number cast into the enum, falls through to
            /// the throw.
            /// </summary>
            public static RaltaDor.IceNet.Core.Model.AttrValueType ToCore_AttrValueType(AttrValueType input)
            {
            	if (input == AttrValueType.String) return RaltaDor.IceNet.Core.Model.AttrValueType.String;
            	if (input == AttrValueType.Enum) return RaltaDor.IceNet.Core.Model.AttrValueType.Enum;
            	if (input == AttrValueType.Bool) return RaltaDor.IceNet.Core.Model.AttrValueType.Bool;
            	if (input == AttrValueType.Integer) return RaltaDor.IceNet.Core.Model.AttrValueType.Integer;
            	if (input == AttrValueType.Real) return RaltaDor.IceNet.Core.Model.AttrValueType.Real;
            	if (input == AttrValueType.DateTime) return RaltaDor.IceNet.Core.Model.AttrValueType.DateTime;
            	throw new ArgumentException("Unexpected value!", "input");
            }

            /// <summary>
            /// Inverse of ToCore_AttrValueType over the same six members. Any other Core value
            /// throws.
            /// </summary>
            public static AttrValueType ToInterface_AttrValueType(RaltaDor.IceNet.Core.Model.AttrValueType input)
            {
            	if (input == RaltaDor.IceNet.Core.Model.AttrValueType.String) return AttrValueType.String;
            	if (input == RaltaDor.IceNet.Core.Model.AttrValueType.Enum) return AttrValueType.Enum;
            	if (input == RaltaDor.IceNet.Core.Model.AttrValueType.Bool) return AttrValueType.Bool;
            	if (input == RaltaDor.IceNet.Core.Model.AttrValueType.Integer) return AttrValueType.Integer;
            	if (input == RaltaDor.IceNet.Core.Model.AttrValueType.Real) return AttrValueType.Real;
            	if (input == RaltaDor.IceNet.Core.Model.AttrValueType.DateTime) return AttrValueType.DateTime;
            	throw new ArgumentException("Unexpected value!", "input");
            }

            /// <summary>
            /// Null in, null out. Otherwise a new engine object gets all seven fields, with
            /// VaultType mapped and failing for any value other than DatabaseVault, FileVault and
            /// CryptoVault.
            /// </summary>
            public static RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchHubVaultInfo ToCore_BatchHubVaultInfo(BatchHubVaultInfo input)
            {
                if (input == null) return null;
                return new RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchHubVaultInfo() {
                    Name = ToCore_String(input.Name),
                    DisplayName = ToCore_String(input.DisplayName),
                    Description = ToCore_String(input.Description),
                    VaultType = ToCore_VaultType(input.VaultType),
                    IsAvailable = ToCore_Boolean(input.IsAvailable),
                    IsHttpSupported = ToCore_Boolean(input.IsHttpSupported),
                    MaxRequestSize = ToCore_Int64(input.MaxRequestSize)
                };
            }

            /// <summary>
            /// Interface-side mirror of the vault converter, with the same null passthrough and the
            /// same VaultType rule.
            /// </summary>
            public static BatchHubVaultInfo ToInterface_BatchHubVaultInfo(RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchHubVaultInfo input)
            {
                if (input == null) return null;
                return new BatchHubVaultInfo() {
                    Name = ToInterface_String(input.Name),
                    DisplayName = ToInterface_String(input.DisplayName),
                    Description = ToInterface_String(input.Description),
                    VaultType = ToInterface_VaultType(input.VaultType),
                    IsAvailable = ToInterface_Boolean(input.IsAvailable),
                    IsHttpSupported = ToInterface_Boolean(input.IsHttpSupported),
                    MaxRequestSize = ToInterface_Int64(input.MaxRequestSize)
                };
            }

            /// <summary>
            /// Null becomes an empty array, not null. Elements are converted in order into a List
            /// and copied to an array of the same length, so index i of the output matches index i
            /// of the input.
            /// </summary>
            public static RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchHubVaultInfo[] ToCore_Array_BatchHubVaultInfo(BatchHubVaultInfo[] input)
            {
                if (input == null) return new RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchHubVaultInfo[0];
                List<RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchHubVaultInfo> ret = new List<RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchHubVaultInfo>() ;
                for (int i = 0 ; i < input.Length ; i++ )
                {
                    ret.Add(ToCore_BatchHubVaultInfo(input[i]));
                }
                return ret.ToArray();
            }

            /// <summary>
            /// The result is never null. The service methods check for null on the engine array
            /// before calling this, since afterwards a missing array can no longer be told apart
            /// from an empty one.
            /// </summary>
            public static BatchHubVaultInfo[] ToInterface_Array_BatchHubVaultInfo(RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchHubVaultInfo[] input)
            {
                if (input == null) return new BatchHubVaultInfo[0];
                List<BatchHubVaultInfo> ret = new List<BatchHubVaultInfo>() ;
                for (int i = 0 ; i < input.Length ; i++ )
                {
                    ret.Add(ToInterface_BatchHubVaultInfo(input[i]));
                }
                return ret.ToArray();
            }

            /// <summary>
            /// Builds the engine attachment-create object without a null guard, so input must not
            /// be null. Content goes through ToCore_Array_Byte: null content becomes an empty byte
            /// array, and non-null content is the caller's own buffer, not a copy.
            /// </summary>
            public static RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobAttachmentCreateInfo ToCore_BatchJobAttachmentCreateInfo(BatchJobAttachmentCreateInfo input)
            {
                return new RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobAttachmentCreateInfo() {
                    Name = ToCore_String(input.Name),
                    FileName = ToCore_String(input.FileName),
                    ContentUuid = ToCore_String(input.ContentUuid),
                    Content = ToCore_Array_Byte(input.Content)
                };
            }

            /// <summary>
            /// Interface-side mirror, also without a null guard. Content comes back as the same
            /// buffer, or as an empty array for null.
            /// </summary>
            public static BatchJobAttachmentCreateInfo ToInterface_BatchJobAttachmentCreateInfo(RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobAttachmentCreateInfo input)
            {
                return new BatchJobAttachmentCreateInfo() {
                    Name = ToInterface_String(input.Name),
                    FileName = ToInterface_String(input.FileName),
                    ContentUuid = ToInterface_String(input.ContentUuid),
                    Content = ToInterface_Array_Byte(input.Content)
                };
            }

            /// <summary>
            /// Null becomes an empty array. A null element throws inside the element converter,
            /// which fails the whole conversion.
            /// </summary>
            public static RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobAttachmentCreateInfo[] ToCore_Array_BatchJobAttachmentCreateInfo(BatchJobAttachmentCreateInfo[] input)
            {
                if (input == null) return new RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobAttachmentCreateInfo[0];
                List<RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobAttachmentCreateInfo> ret = new List<RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobAttachmentCreateInfo>() ;
                for (int i = 0 ; i < input.Length ; i++ )
                {
                    ret.Add(ToCore_BatchJobAttachmentCreateInfo(input[i]));
                }
                return ret.ToArray();
            }

            /// <summary>
            /// Same element rule as the ToCore_ direction: null elements are not allowed, since the
            /// element converter dereferences them.
            /// </summary>
            public static BatchJobAttachmentCreateInfo[] ToInterface_Array_BatchJobAttachmentCreateInfo(RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobAttachmentCreateInfo[] input)
            {
                if (input == null) return new BatchJobAttachmentCreateInfo[0];
                List<BatchJobAttachmentCreateInfo> ret = new List<BatchJobAttachmentCreateInfo>() ;
                for (int i = 0 ; i < input.Length ; i++ )
                {
                    ret.Add(ToInterface_BatchJobAttachmentCreateInfo(input[i]));
                }
                return ret.ToArray();
            }

            /// <summary>
            /// No null guard. Copies name, file name, content size and vault name; content size is
            /// a long and passes unchanged, including 0.
            /// </summary>
            public static RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobAttachmentInfo ToCore_BatchJobAttachmentInfo(BatchJobAttachmentInfo input)
            {
                return new RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobAttachmentInfo() {
                    Name = ToCore_String(input.Name),
                    FileName = ToCore_String(input.FileName),
                    ContentSize = ToCore_Int64(input.ContentSize),
                    VaultName = ToCore_String(input.VaultName)
                };
            }

            /// <summary>
            /// Used on every element BatchJobGetAttachments returns, so each engine element must be
            /// non-null.
            /// </summary>
            public static BatchJobAttachmentInfo ToInterface_BatchJobAttachmentInfo(RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobAttachmentInfo input)
            {
                return new BatchJobAttachmentInfo() {
                    Name = ToInterface_String(input.Name),
                    FileName = ToInterface_String(input.FileName),
                    ContentSize = ToInterface_Int64(input.ContentSize),
                    VaultName = ToInterface_String(input.VaultName)
                };
            }

            /// <summary>
            /// Null array becomes empty. Each element must be non-null for the element converter.
            /// </summary>
            public static RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobAttachmentInfo[] ToCore_Array_BatchJobAttachmentInfo(BatchJobAttachmentInfo[] input)
            {
                if (input == null) return new RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobAttachmentInfo[0];
                List<RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobAttachmentInfo> ret = new List<RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobAttachmentInfo>() ;
                for (int i = 0 ; i < input.Length ; i++ )
                {
                    ret.Add(ToCore_BatchJobAttachmentInfo(input[i]));
                }
                return ret.ToArray();
            }

            /// <summary>
            /// Called by BatchJobGetAttachments after the engine array has passed its null check.
            /// </summary>
            public static BatchJobAttachmentInfo[] ToInterface_Array_BatchJobAttachmentInfo(RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobAttachmentInfo[] input)
            {
                if (input == null) return new BatchJobAttachmentInfo[0];
                List<BatchJobAttachmentInfo> ret = new List<BatchJobAttachmentInfo>() ;
                for (int i = 0 ; i < input.Length ; i++ )
                {
                    ret.Add(ToInterface_BatchJobAttachmentInfo(input[i]));
                }
                return ret.ToArray();
            }

            /// <summary>
            /// Four members are mapped: NotCompleted, Success, Warning and Error. Anything else
            /// throws.
            /// </summary>
            public static RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobCompletionStatus ToCore_BatchJobCompletionStatus(BatchJobCompletionStatus input)
            {
            	if (input == BatchJobCompletionStatus.NotCompleted) return RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobCompletionStatus.NotCompleted;
            	if (input == BatchJobCompletionStatus.Success) return RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobCompletionStatus.Success;
            	if (input == BatchJobCompletionStatus.Warning) return RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobCompletionStatus.Warning;
            	if (input == BatchJobCompletionStatus.Error) return RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobCompletionStatus.Error;
            	throw new ArgumentException("Unexpected value!", "input");
            }

            /// <summary>
            /// Inverse over the same four members. It is used for every job returned, so an unknown
            /// engine value fails the whole call that returned it.
            /// </summary>
            public static BatchJobCompletionStatus ToInterface_BatchJobCompletionStatus(RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobCompletionStatus input)
            {
            	if (input == RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobCompletionStatus.NotCompleted) return BatchJobCompletionStatus.NotCompleted;
            	if (input == RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobCompletionStatus.Success) return BatchJobCompletionStatus.Success;
            	if (input == RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobCompletionStatus.Warning) return BatchJobCompletionStatus.Warning;
            	if (input == RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobCompletionStatus.Error) return BatchJobCompletionStatus.Error;
            	throw new ArgumentException("Unexpected value!", "input");
            }

            /// <summary>
            /// Eight constraint types are mapped, from Equal through GreaterEqual. Anything else
            /// throws.
            /// </summary>
            public static RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobFilterConstraintType ToCore_BatchJobFilterConstraintType(BatchJobFilterConstraintType input)
            {
            	if (input == BatchJobFilterConstraintType.Equal) return RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobFilterConstraintType.Equal;
            	if (input == BatchJobFilterConstraintType.NotEqual) return RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobFilterConstraintType.NotEqual;
            	if (input == BatchJobFilterConstraintType.Like) return RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobFilterConstraintType.Like;
            	if (input == BatchJobFilterConstraintType.Between) return RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobFilterConstraintType.Between;
            	if (input == BatchJobFilterConstraintType.Less) return RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobFilterConstraintType.Less;
            	if (input == BatchJobFilterConstraintType.LessEqual) return RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobFilterConstraintType.LessEqual;
            	if (input == BatchJobFilterConstraintType.Greater) return RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobFilterConstraintType.Greater;
            	if (input == BatchJobFilterConstraintType.GreaterEqual) return RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobFilterConstraintType.GreaterEqual;
            	throw new ArgumentException("Unexpected value!", "input");
            }

            /// <summary>
            /// Inverse over the same eight members.
            /// </summary>
            public static BatchJobFilterConstraintType ToInterface_BatchJobFilterConstraintType(RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobFilterConstraintType input)
            {
            	if (input == RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobFilterConstraintType.Equal) return BatchJobFilterConstraintType.Equal;
            	if (input == RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobFilterConstraintType.NotEqual) return BatchJobFilterConstraintType.NotEqual;
            	if (input == RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobFilterConstraintType.Like) return BatchJobFilterConstraintType.Like;
            	if (input == RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobFilterConstraintType.Between) return BatchJobFilterConstraintType.Between;
            	if (input == RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobFilterConstraintType.Less) return BatchJobFilterConstraintType.Less;
            	if (input == RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobFilterConstraintType.LessEqual) return BatchJobFilterConstraintType.LessEqual;
            	if (input == RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobFilterConstraintType.Greater) return BatchJobFilterConstraintType.Greater;
            	if (input == RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobFilterConstraintType.GreaterEqual) return BatchJobFilterConstraintType.GreaterEqual;
            	throw new ArgumentException("Unexpected value!", "input");
            }

            /// <summary>
            /// Null in, null out. Copies every criterion with its Filter flag. Dates and priority
            /// each carry a lower value, an Upper value and a constraint type, and the Upper value
            /// is copied whether or not the type is Between. Properties goes through the array
            /// converter, so null Properties becomes an empty array.
            /// </summary>
            public static RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobFilterInfo ToCore_BatchJobFilterInfo(BatchJobFilterInfo input)
            {
                if (input == null) return null;
                return new RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobFilterInfo() {
                    FilterQueue = ToCore_Boolean(input.FilterQueue),
                    QueueName = ToCore_String(input.QueueName),
                    FilterLane = ToCore_Boolean(input.FilterLane),
                    Lane = ToCore_Int64(input.Lane),
                    FilterSubmittedBy = ToCore_Boolean(input.FilterSubmittedBy),
                    SubmittedBy = ToCore_String(input.SubmittedBy),
                    FilterSubmittedOn = ToCore_Boolean(input.FilterSubmittedOn),
                    SubmittedOnFilterType = ToCore_BatchJobFilterConstraintType(input.SubmittedOnFilterType),
                    SubmittedOn = ToCore_DateTime(input.SubmittedOn),
                    SubmittedOnUpper = ToCore_DateTime(input.SubmittedOnUpper),
                    FilterProcessedBy = ToCore_Boolean(input.FilterProcessedBy),
                    ProcessedBy = ToCore_String(input.ProcessedBy),
                    FilterScheduledOn = ToCore_Boolean(input.FilterScheduledOn),
                    ScheduledOnFilterType = ToCore_BatchJobFilterConstraintType(input.ScheduledOnFilterType),
                    ScheduledOn = ToCore_DateTime(input.ScheduledOn),
                    ScheduledOnUpper = ToCore_DateTime(input.ScheduledOnUpper),
                    FilterCompletedOn = ToCore_Boolean(input.FilterCompletedOn),
                    CompletedOnFilterType = ToCore_BatchJobFilterConstraintType(input.CompletedOnFilterType),
                    CompletedOn = ToCore_DateTime(input.CompletedOn),
                    CompletedOnUpper = ToCore_DateTime(input.CompletedOnUpper),
                    FilterStatus = ToCore_Boolean(input.FilterStatus),
                    Status = ToCore_BatchJobStatus(input.Status),
                    FilterCompletionStatus = ToCore_Boolean(input.FilterCompletionStatus),
                    CompletionStatus = ToCore_BatchJobCompletionStatus(input.CompletionStatus),
                    FilterProcessingExpired = ToCore_Boolean(input.FilterProcessingExpired),
                    FilterPriority = ToCore_Boolean(input.FilterPriority),
                    PriorityFilterType = ToCore_BatchJobFilterConstraintType(input.PriorityFilterType),
                    Priority = ToCore_BatchJobPriority(input.Priority),
                    PriorityUpper = ToCore_BatchJobPriority(input.PriorityUpper),
                    FilterDependenciesOf = ToCore_Boolean(input.FilterDependenciesOf),
                    DependenciesOf = ToCore_String(input.DependenciesOf),
                    FilterDependingOn = ToCore_Boolean(input.FilterDependingOn),
                    DependingOn = ToCore_String(input.DependingOn),
                    Properties = ToCore_Array_BatchJobFilterPropertyInfo(input.Properties)
                };
            }

            /// <summary>
            /// Interface-side mirror with the same field list and the same rules.
            /// </summary>
            public static BatchJobFilterInfo ToInterface_BatchJobFilterInfo(RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobFilterInfo input)
            {
                if (input == null) return null;
                return new BatchJobFilterInfo() {
                    FilterQueue = ToInterface_Boolean(input.FilterQueue),
                    QueueName = ToInterface_String(input.QueueName),
                    FilterLane = ToInterface_Boolean(input.FilterLane),
                    Lane = ToInterface_Int64(input.Lane),
                    FilterSubmittedBy = ToInterface_Boolean(input.FilterSubmittedBy),
                    SubmittedBy = ToInterface_String(input.SubmittedBy),
                    FilterSubmittedOn = ToInterface_Boolean(input.FilterSubmittedOn),
                    SubmittedOnFilterType = ToInterface_BatchJobFilterConstraintType(input.SubmittedOnFilterType),
                    SubmittedOn = ToInterface_DateTime(input.SubmittedOn),
                    SubmittedOnUpper = ToInterface_DateTime(input.SubmittedOnUpper),
                    FilterProcessedBy = ToInterface_Boolean(input.FilterProcessedBy),
                    ProcessedBy = ToInterface_String(input.ProcessedBy),
                    FilterScheduledOn = ToInterface_Boolean(input.FilterScheduledOn),
                    ScheduledOnFilterType = ToInterface_BatchJobFilterConstraintType(input.ScheduledOnFilterType),
                    ScheduledOn = ToInterface_DateTime(input.ScheduledOn),
                    ScheduledOnUpper = ToInterface_DateTime(input.ScheduledOnUpper),
                    FilterCompletedOn = ToInterface_Boolean(input.FilterCompletedOn),
                    CompletedOnFilterType = ToInterface_BatchJobFilterConstraintType(input.CompletedOnFilterType),
                    CompletedOn = ToInterface_DateTime(input.CompletedOn),
                    CompletedOnUpper = ToInterface_DateTime(input.CompletedOnUpper),
                    FilterStatus = ToInterface_Boolean(input.FilterStatus),
                    Status = ToInterface_BatchJobStatus(input.Status),
                    FilterCompletionStatus = ToInterface_Boolean(input.FilterCompletionStatus),
                    CompletionStatus = ToInterface_BatchJobCompletionStatus(input.CompletionStatus),
                    FilterProcessingExpired = ToInterface_Boolean(input.FilterProcessingExpired),
                    FilterPriority = ToInterface_Boolean(input.FilterPriority),
                    PriorityFilterType = ToInterface_BatchJobFilterConstraintType(input.PriorityFilterType),
                    Priority = ToInterface_BatchJobPriority(input.Priority),
                    PriorityUpper = ToInterface_BatchJobPriority(input.PriorityUpper),
                    FilterDependenciesOf = ToInterface_Boolean(input.FilterDependenciesOf),
                    DependenciesOf = ToInterface_String(input.DependenciesOf),
                    FilterDependingOn = ToInterface_Boolean(input.FilterDependingOn),
                    DependingOn = ToInterface_String(input.DependingOn),
                    Properties = ToInterface_Array_BatchJobFilterPropertyInfo(input.Properties)
                };
            }

            /// <summary>
            /// No null guard. Copies name, constraint type, value and upper value. The values stay
            /// strings whatever type the property has.
            /// </summary>
            public static RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobFilterPropertyInfo ToCore_BatchJobFilterPropertyInfo(BatchJobFilterPropertyInfo input)
            {
                return new RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobFilterPropertyInfo() {
                    PropertyName = ToCore_String(input.PropertyName),
                    ConstraintType = ToCore_BatchJobFilterConstraintType(input.ConstraintType),
                    PropertyValue = ToCore_String(input.PropertyValue),
                    PropertyValueUpper = ToCore_String(input.PropertyValueUpper)
                };
            }

            /// <summary>
            /// Interface-side mirror, with the constraint type mapped back by name.
            /// </summary>
            public static BatchJobFilterPropertyInfo ToInterface_BatchJobFilterPropertyInfo(RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobFilterPropertyInfo input)
            {
                return new BatchJobFilterPropertyInfo() {
                    PropertyName = ToInterface_String(input.PropertyName),
                    ConstraintType = ToInterface_BatchJobFilterConstraintType(input.ConstraintType),
                    PropertyValue = ToInterface_String(input.PropertyValue),
                    PropertyValueUpper = ToInterface_String(input.PropertyValueUpper)
                };
            }

            /// <summary>
            /// Null becomes an empty array. A null element inside the array throws, because the
            /// element converter dereferences it.
            /// </summary>
            public static RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobFilterPropertyInfo[] ToCore_Array_BatchJobFilterPropertyInfo(BatchJobFilterPropertyInfo[] input)
            {
                if (input == null) return new RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobFilterPropertyInfo[0];
                List<RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobFilterPropertyInfo> ret = new List<RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobFilterPropertyInfo>() ;
                for (int i = 0 ; i < input.Length ; i++ )
                {
                    ret.Add(ToCore_BatchJobFilterPropertyInfo(input[i]));
                }
                return ret.ToArray();
            }

            /// <summary>
            /// Same element rule in the interface direction.
            /// </summary>
            public static BatchJobFilterPropertyInfo[] ToInterface_Array_BatchJobFilterPropertyInfo(RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobFilterPropertyInfo[] input)
            {
                if (input == null) return new BatchJobFilterPropertyInfo[0];
                List<BatchJobFilterPropertyInfo> ret = new List<BatchJobFilterPropertyInfo>() ;
                for (int i = 0 ; i < input.Length ; i++ )
                {
                    ret.Add(ToInterface_BatchJobFilterPropertyInfo(input[i]));
                }
                return ret.ToArray();
            }

            /// <summary>
            /// Null in, null out. Copies twelve fields with three enums mapped. DateTime values are
            /// structs copied as they are, so their Kind does not change.
            /// </summary>
            public static RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobInfo ToCore_BatchJobInfo(BatchJobInfo input)
            {
                if (input == null) return null;
                return new RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobInfo() {
                    Id = ToCore_String(input.Id),
                    Description = ToCore_String(input.Description),
                    QueueName = ToCore_String(input.QueueName),
                    Lane = ToCore_Int64(input.Lane),
                    Priority = ToCore_BatchJobPriority(input.Priority),
                    Status = ToCore_BatchJobStatus(input.Status),
                    CompletionStatus = ToCore_BatchJobCompletionStatus(input.CompletionStatus),
                    SubmittedBy = ToCore_String(input.SubmittedBy),
                    SubmittedOn = ToCore_DateTime(input.SubmittedOn),
                    ScheduledOn = ToCore_DateTime(input.ScheduledOn),
                    ProcessedBy = ToCore_String(input.ProcessedBy),
                    CompletedOn = ToCore_DateTime(input.CompletedOn)
                };
            }

            /// <summary>
            /// Used for every single-job output in this class. Its null passthrough is what lets
            /// BatchJobReceive return a null job without failing.
            /// </summary>
            public static BatchJobInfo ToInterface_BatchJobInfo(RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobInfo input)
            {
                if (input == null) return null;
                return new BatchJobInfo() {
                    Id = ToInterface_String(input.Id),
                    Description = ToInterface_String(input.Description),
                    QueueName = ToInterface_String(input.QueueName),
                    Lane = ToInterface_Int64(input.Lane),
                    Priority = ToInterface_BatchJobPriority(input.Priority),
                    Status = ToInterface_BatchJobStatus(input.Status),
                    CompletionStatus = ToInterface_BatchJobCompletionStatus(input.CompletionStatus),
                    SubmittedBy = ToInterface_String(input.SubmittedBy),
                    SubmittedOn = ToInterface_DateTime(input.SubmittedOn),
                    ScheduledOn = ToInterface_DateTime(input.ScheduledOn),
                    ProcessedBy = ToInterface_String(input.ProcessedBy),
                    CompletedOn = ToInterface_DateTime(input.CompletedOn)
                };
            }

            /// <summary>
            /// Null array becomes empty, and null elements stay null through the element converter.
            /// </summary>
            public static RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobInfo[] ToCore_Array_BatchJobInfo(BatchJobInfo[] input)
            {
                if (input == null) return new RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobInfo[0];
                List<RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobInfo> ret = new List<RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobInfo>() ;
                for (int i = 0 ; i < input.Length ; i++ )
                {
                    ret.Add(ToCore_BatchJobInfo(input[i]));
                }
                return ret.ToArray();
            }

            /// <summary>
            /// Used by BatchJobGetList. One job with an unmapped enum value fails the whole list.
            /// </summary>
            public static BatchJobInfo[] ToInterface_Array_BatchJobInfo(RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobInfo[] input)
            {
                if (input == null) return new BatchJobInfo[0];
                List<BatchJobInfo> ret = new List<BatchJobInfo>() ;
                for (int i = 0 ; i < input.Length ; i++ )
                {
                    ret.Add(ToInterface_BatchJobInfo(input[i]));
                }
                return ret.ToArray();
            }

            /// <summary>
            /// Five members are mapped, VeryLow through VeryHigh. Anything else throws.
            /// </summary>
            public static RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobPriority ToCore_BatchJobPriority(BatchJobPriority input)
            {
            	if (input == BatchJobPriority.VeryLow) return RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobPriority.VeryLow;
            	if (input == BatchJobPriority.Low) return RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobPriority.Low;
            	if (input == BatchJobPriority.Normal) return RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobPriority.Normal;
            	if (input == BatchJobPriority.High) return RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobPriority.High;
            	if (input == BatchJobPriority.VeryHigh) return RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobPriority.VeryHigh;
            	throw new ArgumentException("Unexpected value!", "input");
            }

            /// <summary>
            /// Inverse over the same five members.
            /// </summary>
            public static BatchJobPriority ToInterface_BatchJobPriority(RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobPriority input)
            {
            	if (input == RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobPriority.VeryLow) return BatchJobPriority.VeryLow;
            	if (input == RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobPriority.Low) return BatchJobPriority.Low;
            	if (input == RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobPriority.Normal) return BatchJobPriority.Normal;
            	if (input == RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobPriority.High) return BatchJobPriority.High;
            	if (input == RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobPriority.VeryHigh) return BatchJobPriority.VeryHigh;
            	throw new ArgumentException("Unexpected value!", "input");
            }

            /// <summary>
            /// Null in, null out. Value stays a string whatever ValueType says; there is no parse
            /// or type check, so "abc" with ValueType Integer passes through. IsValueAssigned is
            /// copied separately from Value.
            /// </summary>
            public static RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobPropertyInfo ToCore_BatchJobPropertyInfo(BatchJobPropertyInfo input)
            {
                if (input == null) return null;
                return new RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobPropertyInfo() {
                    Name = ToCore_String(input.Name),
                    DisplayName = ToCore_String(input.DisplayName),
                    ValueType = ToCore_AttrValueType(input.ValueType),
                    Value = ToCore_String(input.Value),
                    IsValueAssigned = ToCore_Boolean(input.IsValueAssigned)
                };
            }

            /// <summary>
            /// Interface-side mirror, also returning null for null.
            /// </summary>
            public static BatchJobPropertyInfo ToInterface_BatchJobPropertyInfo(RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobPropertyInfo input)
            {
                if (input == null) return null;
                return new BatchJobPropertyInfo() {
                    Name = ToInterface_String(input.Name),
                    DisplayName = ToInterface_String(input.DisplayName),
                    ValueType = ToInterface_AttrValueType(input.ValueType),
                    Value = ToInterface_String(input.Value),
                    IsValueAssigned = ToInterface_Boolean(input.IsValueAssigned)
                };
            }

            /// <summary>
            /// Null array becomes empty, and null elements stay null.
            /// </summary>
            public static RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobPropertyInfo[] ToCore_Array_BatchJobPropertyInfo(BatchJobPropertyInfo[] input)
            {
                if (input == null) return new RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobPropertyInfo[0];
                List<RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobPropertyInfo> ret = new List<RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobPropertyInfo>() ;
                for (int i = 0 ; i < input.Length ; i++ )
                {
                    ret.Add(ToCore_BatchJobPropertyInfo(input[i]));
                }
                return ret.ToArray();
            }

            /// <summary>
            /// Shared by the property, property-template and table-template outputs.
            /// </summary>
            public static BatchJobPropertyInfo[] ToInterface_Array_BatchJobPropertyInfo(RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobPropertyInfo[] input)
            {
                if (input == null) return new BatchJobPropertyInfo[0];
                List<BatchJobPropertyInfo> ret = new List<BatchJobPropertyInfo>() ;
                for (int i = 0 ; i < input.Length ; i++ )
                {
                    ret.Add(ToInterface_BatchJobPropertyInfo(input[i]));
                }
                return ret.ToArray();
            }

            /// <summary>
            /// Null in, null out. SortPriority is copied as a plain int, and SortOrder maps only
            /// Ascending and Descending.
            /// </summary>
            public static RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobQueryFieldInfo ToCore_BatchJobQueryFieldInfo(BatchJobQueryFieldInfo input)
            {
                if (input == null) return null;
                return new RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobQueryFieldInfo() {
                    FieldType = ToCore_BatchJobQueryFieldType(input.FieldType),
                    PropertyName = ToCore_String(input.PropertyName),
                    SortPriority = ToCore_Int32(input.SortPriority),
                    SortOrder = ToCore_SortOrder(input.SortOrder)
                };
            }

            /// <summary>
            /// Interface-side mirror with the same two enum rules.
            /// </summary>
            public static BatchJobQueryFieldInfo ToInterface_BatchJobQueryFieldInfo(RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobQueryFieldInfo input)
            {
                if (input == null) return null;
                return new BatchJobQueryFieldInfo() {
                    FieldType = ToInterface_BatchJobQueryFieldType(input.FieldType),
                    PropertyName = ToInterface_String(input.PropertyName),
                    SortPriority = ToInterface_Int32(input.SortPriority),
                    SortOrder = ToInterface_SortOrder(input.SortOrder)
                };
            }

            /// <summary>
            /// Null array becomes empty, and null elements stay null.
            /// </summary>
            public static RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobQueryFieldInfo[] ToCore_Array_BatchJobQueryFieldInfo(BatchJobQueryFieldInfo[] input)
            {
                if (input == null) return new RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobQueryFieldInfo[0];
                List<RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobQueryFieldInfo> ret = new List<RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobQueryFieldInfo>() ;
                for (int i = 0 ; i < input.Length ; i++ )
                {
                    ret.Add(ToCore_BatchJobQueryFieldInfo(input[i]));
                }
                return ret.ToArray();
            }

            /// <summary>
            /// Interface direction with the same element rule.
            /// </summary>
            public static BatchJobQueryFieldInfo[] ToInterface_Array_BatchJobQueryFieldInfo(RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobQueryFieldInfo[] input)
            {
                if (input == null) return new BatchJobQueryFieldInfo[0];
                List<BatchJobQueryFieldInfo> ret = new List<BatchJobQueryFieldInfo>() ;
                for (int i = 0 ; i < input.Length ; i++ )
                {
                    ret.Add(ToInterface_BatchJobQueryFieldInfo(input[i]));
                }
                return ret.ToArray();
            }

            /// <summary>
            /// Fourteen members are mapped, including Property. Anything else throws.
            /// </summary>
            public static RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobQueryFieldType ToCore_BatchJobQueryFieldType(BatchJobQueryFieldType input)
            {
            	if (input == BatchJobQueryFieldType.Id) return RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobQueryFieldType.Id;
            	if (input == BatchJobQueryFieldType.Description) return RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobQueryFieldType.Description;
            	if (input == BatchJobQueryFieldType.QueueName) return RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobQueryFieldType.QueueName;
            	if (input == BatchJobQueryFieldType.Lane) return RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobQueryFieldType.Lane;
            	if (input == BatchJobQueryFieldType.Priority) return RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobQueryFieldType.Priority;
            	if (input == BatchJobQueryFieldType.Status) return RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobQueryFieldType.Status;
            	if (input == BatchJobQueryFieldType.CompletionStatus) return RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobQueryFieldType.CompletionStatus;
            	if (input == BatchJobQueryFieldType.ProcessingExpired) return RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobQueryFieldType.ProcessingExpired;
            	if (input == BatchJobQueryFieldType.SubmittedBy) return RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobQueryFieldType.SubmittedBy;
            	if (input == BatchJobQueryFieldType.SubmittedOn) return RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobQueryFieldType.SubmittedOn;
            	if (input == BatchJobQueryFieldType.ScheduledOn) return RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobQueryFieldType.ScheduledOn;
            	if (input == BatchJobQueryFieldType.ProcessedBy) return RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobQueryFieldType.ProcessedBy;
            	if (input == BatchJobQueryFieldType.CompletedOn) return RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobQueryFieldType.CompletedOn;
            	if (input == BatchJobQueryFieldType.Property) return RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobQueryFieldType.Property;
            	throw new ArgumentException("Unexpected value!", "input");
            }

            /// <summary>
            /// Inverse over the same fourteen members.
            /// </summary>
            public static BatchJobQueryFieldType ToInterface_BatchJobQueryFieldType(RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobQueryFieldType input)
            {
            	if (input == RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobQueryFieldType.Id) return BatchJobQueryFieldType.Id;
            	if (input == RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobQueryFieldType.Description) return BatchJobQueryFieldType.Description;
            	if (input == RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobQueryFieldType.QueueName) return BatchJobQueryFieldType.QueueName;
            	if (input == RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobQueryFieldType.Lane) return BatchJobQueryFieldType.Lane;
            	if (input == RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobQueryFieldType.Priority) return BatchJobQueryFieldType.Priority;
            	if (input == RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobQueryFieldType.Status) return BatchJobQueryFieldType.Status;
            	if (input == RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobQueryFieldType.CompletionStatus) return BatchJobQueryFieldType.CompletionStatus;
            	if (input == RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobQueryFieldType.ProcessingExpired) return BatchJobQueryFieldType.ProcessingExpired;
            	if (input == RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobQueryFieldType.SubmittedBy) return BatchJobQueryFieldType.SubmittedBy;
            	if (input == RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobQueryFieldType.SubmittedOn) return BatchJobQueryFieldType.SubmittedOn;
            	if (input == RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobQueryFieldType.ScheduledOn) return BatchJobQueryFieldType.ScheduledOn;
            	if (input == RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobQueryFieldType.ProcessedBy) return BatchJobQueryFieldType.ProcessedBy;
            	if (input == RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobQueryFieldType.CompletedOn) return BatchJobQueryFieldType.CompletedOn;
            	if (input == RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobQueryFieldType.Property) return BatchJobQueryFieldType.Property;
            	throw new ArgumentException("Unexpected value!", "input");
            }

            /// <summary>
            /// Null in, null out. Values uses the string array converter, so a null Values becomes
            /// an empty array and a non-null one is shared.
            /// </summary>
            public static RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobQueryResultRowInfo ToCore_BatchJobQueryResultRowInfo(BatchJobQueryResultRowInfo input)
            {
                if (input == null) return null;
                return new RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobQueryResultRowInfo() {
                    Values = ToCore_Array_String(input.Values)
                };
            }

            /// <summary>
            /// Interface-side mirror; row values are strings on both sides.
            /// </summary>
            public static BatchJobQueryResultRowInfo ToInterface_BatchJobQueryResultRowInfo(RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobQueryResultRowInfo input)
            {
                if (input == null) return null;
                return new BatchJobQueryResultRowInfo() {
                    Values = ToInterface_Array_String(input.Values)
                };
            }

            /// <summary>
            /// Null array becomes empty, and null rows stay null.
            /// </summary>
            public static RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobQueryResultRowInfo[] ToCore_Array_BatchJobQueryResultRowInfo(BatchJobQueryResultRowInfo[] input)
            {
                if (input == null) return new RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobQueryResultRowInfo[0];
                List<RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobQueryResultRowInfo> ret = new List<RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobQueryResultRowInfo>() ;
                for (int i = 0 ; i < input.Length ; i++ )
                {
                    ret.Add(ToCore_BatchJobQueryResultRowInfo(input[i]));
                }
                return ret.ToArray();
            }

            /// <summary>
            /// Used by BatchJobQuery for its result rows.
            /// </summary>
            public static BatchJobQueryResultRowInfo[] ToInterface_Array_BatchJobQueryResultRowInfo(RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobQueryResultRowInfo[] input)
            {
                if (input == null) return new BatchJobQueryResultRowInfo[0];
                List<BatchJobQueryResultRowInfo> ret = new List<BatchJobQueryResultRowInfo>() ;
                for (int i = 0 ; i < input.Length ; i++ )
                {
                    ret.Add(ToInterface_BatchJobQueryResultRowInfo(input[i]));
                }
                return ret.ToArray();
            }

            /// <summary>
            /// Four members are mapped: Inactive, Waiting, Processing and Completed. Anything else
            /// throws.
            /// </summary>
            public static RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobStatus ToCore_BatchJobStatus(BatchJobStatus input)
            {
            	if (input == BatchJobStatus.Inactive) return RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobStatus.Inactive;
            	if (input == BatchJobStatus.Waiting) return RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobStatus.Waiting;
            	if (input == BatchJobStatus.Processing) return RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobStatus.Processing;
            	if (input == BatchJobStatus.Completed) return RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobStatus.Completed;
            	throw new ArgumentException("Unexpected value!", "input");
            }

            /// <summary>
            /// Inverse over the same four members.
            /// </summary>
            public static BatchJobStatus ToInterface_BatchJobStatus(RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobStatus input)
            {
            	if (input == RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobStatus.Inactive) return BatchJobStatus.Inactive;
            	if (input == RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobStatus.Waiting) return BatchJobStatus.Waiting;
            	if (input == RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobStatus.Processing) return BatchJobStatus.Processing;
            	if (input == RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobStatus.Completed) return BatchJobStatus.Completed;
            	throw new ArgumentException("Unexpected value!", "input");
            }

            /// <summary>
            /// Null in, null out. The row's Values goes through the property array converter, so it
            /// is never null afterwards.
            /// </summary>
            public static RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobTablePropertyRowInfo ToCore_BatchJobTablePropertyRowInfo(BatchJobTablePropertyRowInfo input)
            {
                if (input == null) return null;
                return new RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobTablePropertyRowInfo() {
                    Values = ToCore_Array_BatchJobPropertyInfo(input.Values)
                };
            }

            /// <summary>
            /// Interface-side mirror with the same nested conversion.
            /// </summary>
            public static BatchJobTablePropertyRowInfo ToInterface_BatchJobTablePropertyRowInfo(RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobTablePropertyRowInfo input)
            {
                if (input == null) return null;
                return new BatchJobTablePropertyRowInfo() {
                    Values = ToInterface_Array_BatchJobPropertyInfo(input.Values)
                };
            }

            /// <summary>
            /// Null array becomes empty, and null rows stay null.
            /// </summary>
            public static RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobTablePropertyRowInfo[] ToCore_Array_BatchJobTablePropertyRowInfo(BatchJobTablePropertyRowInfo[] input)
            {
                if (input == null) return new RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobTablePropertyRowInfo[0];
                List<RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobTablePropertyRowInfo> ret = new List<RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobTablePropertyRowInfo>() ;
                for (int i = 0 ; i < input.Length ; i++ )
                {
                    ret.Add(ToCore_BatchJobTablePropertyRowInfo(input[i]));
                }
                return ret.ToArray();
            }

            /// <summary>
            /// Used by BatchJobGetTableProperties.
            /// </summary>
            public static BatchJobTablePropertyRowInfo[] ToInterface_Array_BatchJobTablePropertyRowInfo(RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobTablePropertyRowInfo[] input)
            {
                if (input == null) return new BatchJobTablePropertyRowInfo[0];
                List<BatchJobTablePropertyRowInfo> ret = new List<BatchJobTablePropertyRowInfo>() ;
                for (int i = 0 ; i < input.Length ; i++ )
                {
                    ret.Add(ToInterface_BatchJobTablePropertyRowInfo(input[i]));
                }
                return ret.ToArray();
            }

            /// <summary>
            /// Null in, null out. Copies name, display name and description as plain strings.
            /// </summary>
            public static RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchQueueInfo ToCore_BatchQueueInfo(BatchQueueInfo input)
            {
                if (input == null) return null;
                return new RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchQueueInfo() {
                    Name = ToCore_String(input.Name),
                    DisplayName = ToCore_String(input.DisplayName),
                    Description = ToCore_String(input.Description)
                };
            }

            /// <summary>
            /// Interface-side mirror.
            /// </summary>
            public static BatchQueueInfo ToInterface_BatchQueueInfo(RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchQueueInfo input)
            {
                if (input == null) return null;
                return new BatchQueueInfo() {
                    Name = ToInterface_String(input.Name),
                    DisplayName = ToInterface_String(input.DisplayName),
                    Description = ToInterface_String(input.Description)
                };
            }

            /// <summary>
            /// Null array becomes empty, and null elements stay null.
            /// </summary>
            public static RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchQueueInfo[] ToCore_Array_BatchQueueInfo(BatchQueueInfo[] input)
            {
                if (input == null) return new RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchQueueInfo[0];
                List<RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchQueueInfo> ret = new List<RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchQueueInfo>() ;
                for (int i = 0 ; i < input.Length ; i++ )
                {
                    ret.Add(ToCore_BatchQueueInfo(input[i]));
                }
                return ret.ToArray();
            }

            /// <summary>
            /// Used by BatchQueueGetList.
            /// </summary>
            public static BatchQueueInfo[] ToInterface_Array_BatchQueueInfo(RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchQueueInfo[] input)
            {
                if (input == null) return new BatchQueueInfo[0];
                List<BatchQueueInfo> ret = new List<BatchQueueInfo>() ;
                for (int i = 0 ; i < input.Length ; i++ )
                {
                    ret.Add(ToInterface_BatchQueueInfo(input[i]));
                }
                return ret.ToArray();
            }

            /// <summary>
            /// Null in, null out. TimeZoneId is copied as a string and is not looked up.
            /// </summary>
            public static RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchScheduleTimeZoneInfo ToCore_BatchScheduleTimeZoneInfo(BatchScheduleTimeZoneInfo input)
            {
                if (input == null) return null;
                return new RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchScheduleTimeZoneInfo() {
                    TimeZoneId = ToCore_String(input.TimeZoneId),
                    DisplayName = ToCore_String(input.DisplayName)
                };
            }

            /// <summary>
            /// Interface-side mirror.
            /// </summary>
            public static BatchScheduleTimeZoneInfo ToInterface_BatchScheduleTimeZoneInfo(RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchScheduleTimeZoneInfo input)
            {
                if (input == null) return null;
                return new BatchScheduleTimeZoneInfo() {
                    TimeZoneId = ToInterface_String(input.TimeZoneId),
                    DisplayName = ToInterface_String(input.DisplayName)
                };
            }

            /// <summary>
            /// Null array becomes empty, and null elements stay null.
            /// </summary>
            public static RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchScheduleTimeZoneInfo[] ToCore_Array_BatchScheduleTimeZoneInfo(BatchScheduleTimeZoneInfo[] input)
            {
                if (input == null) return new RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchScheduleTimeZoneInfo[0];
                List<RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchScheduleTimeZoneInfo> ret = new List<RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchScheduleTimeZoneInfo>() ;
                for (int i = 0 ; i < input.Length ; i++ )
                {
                    ret.Add(ToCore_BatchScheduleTimeZoneInfo(input[i]));
                }
                return ret.ToArray();
            }

            /// <summary>
            /// Used by BatchQueueListAvailableTimeZones.
            /// </summary>
            public static BatchScheduleTimeZoneInfo[] ToInterface_Array_BatchScheduleTimeZoneInfo(RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchScheduleTimeZoneInfo[] input)
            {
                if (input == null) return new BatchScheduleTimeZoneInfo[0];
                List<BatchScheduleTimeZoneInfo> ret = new List<BatchScheduleTimeZoneInfo>() ;
                for (int i = 0 ; i < input.Length ; i++ )
                {
                    ret.Add(ToInterface_BatchScheduleTimeZoneInfo(input[i]));
                }
                return ret.ToArray();
            }

            /// <summary>
            /// Null in, null out. NotificationInterval is a string on both sides and is not parsed.
            /// LastActive is copied as a struct.
            /// </summary>
            public static RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchWorkerInfo ToCore_BatchWorkerInfo(BatchWorkerInfo input)
            {
                if (input == null) return null;
                return new RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchWorkerInfo() {
                    Name = ToCore_String(input.Name),
                    Description = ToCore_String(input.Description),
                    NotificationInterval = ToCore_String(input.NotificationInterval),
                    LastActive = ToCore_DateTime(input.LastActive)
                };
            }

            /// <summary>
            /// Interface-side mirror.
            /// </summary>
            public static BatchWorkerInfo ToInterface_BatchWorkerInfo(RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchWorkerInfo input)
            {
                if (input == null) return null;
                return new BatchWorkerInfo() {
                    Name = ToInterface_String(input.Name),
                    Description = ToInterface_String(input.Description),
                    NotificationInterval = ToInterface_String(input.NotificationInterval),
                    LastActive = ToInterface_DateTime(input.LastActive)
                };
            }

            /// <summary>
            /// Null array becomes empty, and null elements stay null.
            /// </summary>
            public static RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchWorkerInfo[] ToCore_Array_BatchWorkerInfo(BatchWorkerInfo[] input)
            {
                if (input == null) return new RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchWorkerInfo[0];
                List<RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchWorkerInfo> ret = new List<RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchWorkerInfo>() ;
                for (int i = 0 ; i < input.Length ; i++ )
                {
                    ret.Add(ToCore_BatchWorkerInfo(input[i]));
                }
                return ret.ToArray();
            }

            /// <summary>
            /// Used by BatchWorkerGetList.
            /// </summary>
            public static BatchWorkerInfo[] ToInterface_Array_BatchWorkerInfo(RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchWorkerInfo[] input)
            {
                if (input == null) return new BatchWorkerInfo[0];
                List<BatchWorkerInfo> ret = new List<BatchWorkerInfo>() ;
                for (int i = 0 ; i < input.Length ; i++ )
                {
                    ret.Add(ToInterface_BatchWorkerInfo(input[i]));
                }
                return ret.ToArray();
            }

            /// <summary>
            /// Returns the argument unchanged. Boolean and bool are the same type, so no conversion
            /// takes place.
            /// </summary>
            public static Boolean ToInterface_Boolean(bool input)
            {
                return input;
            }

            /// <summary>
            /// Identity as well, used for every Filter flag and for the bool service inputs.
            /// </summary>
            public static bool ToCore_Boolean(bool input)
            {
                return input;
            }

            /// <summary>
            /// Identity; Byte and byte are the same type.
            /// </summary>
            public static Byte ToInterface_Byte(byte input)
            {
                return input;
            }

            public static byte ToCore_Byte(byte input)
            {
                return input;
            }

            /// <summary>
            /// Null becomes a new zero-length array. Anything else is the same instance, not a
            /// copy, so later changes to it are seen by both sides.
            /// </summary>
            public static byte[] ToCore_Array_Byte(byte[] input)
            {
                if (input == null) return new byte[0];
                return input;
            }
            /// <summary>
            /// Same rule in the interface direction. BatchJobReadAttachment relies on it to hand
            /// back the engine buffer without copying.
            /// </summary>
            public static byte[] ToInterface_Array_Byte(byte[] input)
            {
                if (input == null) return new byte[0];
                return input;
            }

            /// <summary>
            /// Identity; the DateTime struct is copied as it is, Kind included.
            /// </summary>
            public static DateTime ToInterface_DateTime(DateTime input)
            {
                return input;
            }

            /// <summary>
            /// Identity for the dates in filters and job info sent toward the engine.
            /// </summary>
            public static DateTime ToCore_DateTime(DateTime input)
            {
                return input;
            }

            /// <summary>
            /// No null guard. Copies the upload fields, with UploadUrls going through the string
            /// array converter.
            /// </summary>
            public static RaltaDor.IceNet.Core.Database.FileContentUploadUrlInfo ToCore_FileContentUploadUrlInfo(FileContentUploadUrlInfo input)
            {
                return new RaltaDor.IceNet.Core.Database.FileContentUploadUrlInfo()
                {
                    VaultName = ToCore_String(input.VaultName),
                    VaultInterfaceType = ToCore_String(input.VaultInterfaceType),
                    ContentUuid = ToCore_String(input.ContentUuid),
                    UploadUrls = ToCore_Array_String(input.UploadUrls),
                    PartSizeMin = ToCore_Int64(input.PartSizeMin),
                    PartSizeMax = ToCore_Int64(input.PartSizeMax)
                };
            }

            /// <summary>
            /// No null guard. BatchHubCreateFileContent checks for null before calling it.
            /// </summary>
            public static FileContentUploadUrlInfo ToInterface_FileContentUploadUrlInfo(RaltaDor.IceNet.Core.Database.FileContentUploadUrlInfo input)
            {
                return new FileContentUploadUrlInfo()
                {
                    VaultName = ToInterface_String(input.VaultName),
                    VaultInterfaceType = ToInterface_String(input.VaultInterfaceType),
                    ContentUuid = ToInterface_String(input.ContentUuid),
                    UploadUrls = ToInterface_Array_String(input.UploadUrls),
                    PartSizeMin = ToInterface_Int64(input.PartSizeMin),
                    PartSizeMax = ToInterface_Int64(input.PartSizeMax)
                };
            }

            /// <summary>
            /// Identity; Int32 and int are the same type.
            /// </summary>
            public static Int32 ToInterface_Int32(int input)
            {
                return input;
            }

            /// <summary>
            /// Identity, used for offset, maxResults, timeout and sort priority.
            /// </summary>
            public static int ToCore_Int32(int input)
            {
                return input;
            }

            /// <summary>
            /// Identity; Int64 and long are the same type.
            /// </summary>
            public static Int64 ToInterface_Int64(long input)
            {
                return input;
            }

            /// <summary>
            /// Identity, used for lanes and sizes.
            /// </summary>
            public static long ToCore_Int64(long input)
            {
                return input;
            }

            /// <summary>
            /// Two members are mapped, Ascending and Descending. Anything else throws.
            /// </summary>
            public static RaltaDor.IceNet.Core.Database.SortOrder ToCore_SortOrder(SortOrder input)
            {
            	if (input == SortOrder.Ascending) return RaltaDor.IceNet.Core.Database.SortOrder.Ascending;
            	if (input == SortOrder.Descending) return RaltaDor.IceNet.Core.Database.SortOrder.Descending;
            	throw new ArgumentException("Unexpected value!", "input");
            }

            /// <summary>
            /// Inverse over the same two members.
            /// </summary>
            public static SortOrder ToInterface_SortOrder(RaltaDor.IceNet.Core.Database.SortOrder input)
            {
            	if (input == RaltaDor.IceNet.Core.Database.SortOrder.Ascending) return SortOrder.Ascending;
            	if (input == RaltaDor.IceNet.Core.Database.SortOrder.Descending) return SortOrder.Descending;
            	throw new ArgumentException("Unexpected value!", "input");
            }

            /// <summary>
            /// Identity; null stays null. Only the array converters replace null.
            /// </summary>
            public static String ToInterface_String(string input)
            {
                return input;
            }

            /// <summary>
            /// Identity. Empty-string rules are applied by the check methods, not here.
            /// </summary>
            public static string ToCore_String(string input)
            {
                return input;
            }

            /// <summary>
            /// Null becomes an empty array. A non-null array is returned as it is, so its elements,
            /// including any null ones, are untouched.
            /// </summary>
            public static string[] ToCore_Array_String(string[] input)
            {
                if (input == null) return new string[0];
                return input;
            }
            /// <summary>
            /// Same rule in the interface direction, used for upload URLs and query row values.
            /// </summary>
            public static string[] ToInterface_Array_String(string[] input)
            {
                if (input == null) return new string[0];
                return input;
            }

            /// <summary>
            /// Three members are mapped: DatabaseVault, FileVault and CryptoVault. Anything else
            /// throws.
            /// </summary>
            public static RaltaDor.IceNet.Core.Database.VaultType ToCore_VaultType(VaultType input)
            {
            	if (input == VaultType.DatabaseVault) return RaltaDor.IceNet.Core.Database.VaultType.DatabaseVault;
            	if (input == VaultType.FileVault) return RaltaDor.IceNet.Core.Database.VaultType.FileVault;
            	if (input == VaultType.CryptoVault) return RaltaDor.IceNet.Core.Database.VaultType.CryptoVault;
            	throw new ArgumentException("Unexpected value!", "input");
            }

            /// <summary>
            /// Inverse over the same three members. An unknown engine vault type fails
            /// BatchHubGetVaults.
            /// </summary>
            public static VaultType ToInterface_VaultType(RaltaDor.IceNet.Core.Database.VaultType input)
            {
            	if (input == RaltaDor.IceNet.Core.Database.VaultType.DatabaseVault) return VaultType.DatabaseVault;
            	if (input == RaltaDor.IceNet.Core.Database.VaultType.FileVault) return VaultType.FileVault;
            	if (input == RaltaDor.IceNet.Core.Database.VaultType.CryptoVault) return VaultType.CryptoVault;
            	throw new ArgumentException("Unexpected value!", "input");
            }

        }
        #endregion

    }
}
