/*
 * Exposes the batch-processing operations of IBatchProcessingService by running them in-process
 * against the database-backed BatchProcessingService, and reports every outcome as a ServiceResult
 * rather than by throwing. Each operation follows the same path: it logs the request and creates a
 * fresh BatchProcessingService. It then hooks that service's RequestInfrastructureProvider event
 * so the service can read the user name, repository and transaction scope from the static
 * IceNetApplication state. Next it converts the interface enums and objects with Convert, calls
 * the service, converts the results back and logs the response. Any exception is caught and turned
 * into a failed ServiceResult by CreateServiceResultFailed, which chooses the error category and
 * builds the developer details. Login stores the user name on IceNetApplication and validates it
 * against the same repository, so the state it sets is what later calls read through the provider.
 */
using System;
using System.Text;
using System.Web.Services.Protocols;
using System.Security.Principal;
using System.Security.Permissions;

using RaltaDor.IceNet.Core.Runtime;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Sdk;
using RaltaDor.IceNet.Sdk.Utils;
using RaltaDor.IceNet.Sdk.Service;
using RaltaDor.IceNet.Sdk.Database;
using RaltaDor.IceNet.Domain;
using RaltaDor.IceNet.Domain.UserManagement;

using RaltaDor.IceNet.Domain.BatchProcessing.Service;
using RaltaDor.IceNet.Domain.BatchProcessing.Service.Interface;


namespace RaltaDor.IceNet.Domain.BatchProcessing.Service.DatabaseClient
{
    /// <summary>
    /// One set of methods serves both interfaces. Each public operation returns a ServiceResult and
    /// hands its data back through out parameters, which are set to defaults before the try block,
    /// so a caller still gets defined values (null, 0, false or NotAvailable) when the call fails.
    /// </summary>
    public class BatchProcessingServiceDatabaseClient : IBatchProcessingServiceImpl, IBatchProcessingService
    {
        /// <summary>
        /// Shared by every instance. LogMessage writes at Debug level through it, and
        /// CreateServiceResultFailed also writes an Error entry through it when the authorization
        /// lookup fails.
        /// </summary>
        protected static readonly ILogger s_pLog = LoggingUtils.GetLogger("ic.dm.bp.sv");

        /// <summary>
        /// Handed to each BatchProcessingService on request. It holds no state of its own and reads
        /// every value from the static IceNetApplication on each get, so it reflects whatever Login
        /// or other code has stored there at that moment.
        /// </summary>
        private class InfrastructureProvider : IInfrastructureProvider
        {
            #region IInfrastructureProvider Members

            public string IceNetUserName
            {
                get
                {
                    return IceNetApplication.IceNetUserName;
                }
            }

            public IDatabaseRepository Repository
            {
                get
                {
                    return IceNetApplication.Repository;
                }
            }

            public TransactionScope TransactionScope
            {
                get
                {
                    return IceNetApplication.TransactionScope;
                }
            }

            #endregion
        }

        #region debug logging

        /// <summary>
        /// Selects whether LogMethodParams puts the Request or the Response label in front of each
        /// logged pair.
        /// </summary>
        public enum MethodParametersType
        {
            Request,
            Response
        }

        public void LogMessage(string msg)
        {
            s_pLog.Debug(msg);
        }

        /// <summary>
        /// Every operation calls this first, so each debug trace starts with the operation name
        /// followed by its request lines.
        /// </summary>
        public void LogMethodHeader(string method)
        {
            LogMessage("Service call (DB): " + method);
        }

        /// <summary>
        /// Takes a flat list of alternating names and values and logs one line per pair,
        /// left-aligning the name in a 20-character column. With six strings it logs three lines.
        /// With five strings, Length / 2 is 2, so the unpaired last string is not logged. A call
        /// with no strings logs nothing.
        /// </summary>
        public void LogMethodParams(MethodParametersType parametersType, params string[] aParams)
        {
            if (aParams == null || aParams.Length == 0)
                return;

            // Pair i sits at indexes 2i and 2i+1; for "queueName", "[q]", "jobID", "[7]" the
            // second pass (i = 1) reads jobID and [7].
            for (int i = 0; i < aParams.Length / 2; i++)
            {
                string paramName = aParams[(i * 2) + 0];
                string paramValue = aParams[(i * 2) + 1];

                if (MethodParametersType.Request == parametersType)
                    LogMessage(string.Format("    Request:  {0,-20} = {1}", paramName, paramValue));
                else
                    LogMessage(string.Format("    Response: {0,-20} = {1}", paramName, paramValue));
            }
        }

        /// <summary>
        /// For a passed result only the success line is logged. For a failure every error field is
        /// logged on its own tab-indented line, so the debug log holds the same details the caller
        /// receives.
        /// </summary>
        public void LogServiceResult(ServiceResult result)
        {
            if (result.Success)
            {
                LogMessage("\tResult: Success");
            }
            else
            {
                LogMessage("\tResult: Service failure");
                LogMessage("\tErrorCategory: " + result.ErrorCategory);
                LogMessage("\tErrorMessage: " + result.ErrorMessage);
                LogMessage("\tPlatformErrorCode: " + result.PlatformErrorCode);
                LogMessage("\tPlatformErrorValues: " + result.PlatformErrorValues);
                LogMessage("\tDeveloperDetails: " + result.DeveloperDetails);
            }
        }



        #endregion debug logging

        #region Authentication
        
        /// <summary>
        /// Validates the credentials through UserManagementUtils against the shared repository.
        /// Rejected credentials return a NotAuthenticated result carrying the validator's message.
        /// An exception from the lookup becomes a failed result through CreateServiceResultFailed.
        /// Only the user name is logged, never the password.
        /// </summary>
        public ServiceResult Login(string user, string password)
        {
            LogMethodHeader("Login");
            LogMethodParams(MethodParametersType.Request, "user", "[" + user + "]");

            ServiceResult sRes = null;
            try
            {
                // The user name is stored on the static application state before validation runs,
                // and InfrastructureProvider.IceNetUserName returns it to later service calls in
                // the same process.
                IceNetApplication.IceNetUserName = user;

                string message;
                if (!UserManagementUtils.ValidateAuthentication(IceNetApplication.Repository, user, password, out message))
                {
                    sRes = new ServiceResult();
                    sRes.Success = false;
                    sRes.ErrorCategory = ServiceErrorCategory.NotAuthenticated;
                    sRes.ErrorMessage = message;
                    LogServiceResult(sRes);
                    return sRes;
                }
            }
            catch (Exception ex)
            {
                // Exceptions raised here are categorised by their type in the same way as those of
                // every other operation.
                sRes = CreateServiceResultFailed(ex);
                LogServiceResult(sRes);
                return sRes;
            }

            sRes = CreateServiceResultPassed();

            LogServiceResult(sRes);

            return sRes;
        }

        /// <summary>
        /// Hands out the repository access scope from IceNetApplication as an IDisposable, so a
        /// caller can bracket a series of operations in a using block.
        /// </summary>
        public IDisposable BeginAccess()
        {
            return IceNetApplication.AccessRepository();
        }

        #endregion Authentication

		/// <summary>
		/// Event handler attached to each BatchProcessingService; it answers every request with a
		/// new InfrastructureProvider. Because it is virtual, a subclass can override it to supply
		/// a different provider to all operations of this client.
		/// </summary>
		protected virtual void RequestInfrastructureProvider(object sender, RequestInfrastructureProviderEventArgs e)
        {
            e.InfrastructureProvider = new InfrastructureProvider(); 
        }



        #region exception handling

        /// <summary>
        /// Create a ServiceResult for passed service calls.
        /// </summary>
        /// <returns>ServiceResult instance.</returns>
        private ServiceResult CreateServiceResultPassed()
        {
            // No field is set, so the defaults of ServiceResult describe a passed call.
            ServiceResult sRes = new ServiceResult();

            return sRes;
        }

        /// <summary>
        /// Create a ServiceResult for failed service calls
        /// by deriving information from a given exception.
        /// </summary>
        /// <param name="ex">Exception that caused the failed service call.</param>
        /// <returns>ServiceResult instance.</returns>
        private ServiceResult CreateServiceResultFailed(Exception ex)
        {
            // Success is cleared and the raw exception message is used first; the category, and
            // for authorization failures the message, are then refined by the exception type.
            ServiceResult sRes = new ServiceResult();
            sRes.Success = false;
            sRes.ErrorMessage = ex.Message;

            // The type tests run in this order and the first match sets the category. An exception
            // that is neither an AuthenticationException nor an AuthorizationException is reported
            // as Other, including the plain Exception that Convert throws for an unknown enum
            // value.
            if (ex is AuthenticationException)
            {
                sRes.ErrorCategory = ServiceErrorCategory.NotAuthenticated;
            }
            else if (ex is AuthorizationException)
            {
                sRes.ErrorCategory = ServiceErrorCategory.NotAuthorized;
                // For an authorization failure the message is replaced by the text DatabaseUtils
                // builds from the repository. If that lookup throws, the error is logged and the
                // original exception message stays in the result, so the lookup's own exception
                // never leaves this method.
                try
                {
                    // try to extend the error message in case of an authrization exception
                    sRes.ErrorMessage = DatabaseUtils.GetAuthorizationExceptionInfo(IceNetApplication.Repository, (AuthorizationException)ex).Message;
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

            // Include Developer Details in result.
            sRes.DeveloperDetails = CreateDeveloperDetails(sRes, ex);

            // The platform error code and values are copied only from IceNetException instances;
            // for any other exception these fields keep their ServiceResult defaults.
            if (ex is IceNetException)
            {
                IceNetException inEx = (IceNetException)ex;
                sRes.PlatformErrorCode = inEx.ErrorCode;
                sRes.PlatformErrorValues = inEx.ErrorValues;
            }

            return sRes;
        }

        /// <summary>
        /// Create developer exception details.
        /// </summary>
        /// <param name="sRes">ServiceResult instance with some key data from Exception "ex".</param>
        /// <param name="ex">Exception that caused the Failed ServiceCall.</param>
        /// <returns></returns>
        private static string CreateDeveloperDetails(ServiceResult sRes, Exception ex)
        {
            // Builds a text block in this order: the message, a separator, the ServiceResult
            // fields, another separator, and then the full stack trace from ExceptionUtils. Each
            // line ends in a newline character.
            StringBuilder buf = new StringBuilder();

            buf.Append(sRes.ErrorMessage + "\n");
            buf.Append("------------------------------------------\n");
            buf.Append("[ServiceResult]\n");
            buf.Append("ErrorCategory:           " + sRes.ErrorCategory.ToString() + "\n");
            // The platform code line is written only when the code is zero or greater; a negative
            // value leaves the line out.
            if (sRes.PlatformErrorCode > -1)
            {
                buf.Append("PlatformErrorCode:       " + sRes.PlatformErrorCode.ToString() + "\n");
            }
            buf.Append("ErrorMessage:            " + sRes.ErrorMessage.ToString() + "\n");
            buf.Append("------------------------------------------\n");

            buf.Append(ExceptionUtils.BuildCompleteStackTrace(ex));

            return buf.ToString();
        }

        #endregion exception handling



        #region Service Operations

        /// <summary>
        /// Delete a job from the given queue.
        /// </summary>
        /// <param name="queueName">The job queue identifier.</param>
        /// <param name="jobID">The job ID.</param>
        /// <param name="jobStatus">The status of the job.</param>
        /// <param name="deleteSuccess">Indicates whether the job was deleted.</param>
        /// <returns>A service result.</returns>
        public ServiceResult BatchProcessingDeleteJob(string queueName, string jobID, Service.Interface.JobStatus jobStatus, out bool deleteSuccess)
        {
            // Converts the interface job status to the domain enum and asks the service to delete
            // the job. deleteSuccess reports what the service returned, and stays false if
            // anything throws.
            LogMethodHeader("BatchProcessingDeleteJob");
            LogMethodParams(MethodParametersType.Request, "queueName", "[" + queueName + "]", "jobID", "[" + jobID + "]", "jobStatus", "[" + jobStatus.ToString() + "]");

            ServiceResult sRes = null;
            deleteSuccess = false;
            try
            {
                // Call service method.
                BatchProcessingService service = new BatchProcessingService();
                // Subscribing before the call lets the service raise RequestInfrastructureProvider
                // and receive a provider backed by the shared IceNetApplication state. Every
                // operation repeats this because each one builds its own service instance.
                service.RequestInfrastructureProvider += new EventHandler<RequestInfrastructureProviderEventArgs>(RequestInfrastructureProvider);
                string queueName_;
                string jobID_;
                RaltaDor.IceNet.Domain.BatchProcessing.Service.JobStatus jobStatus_;
                {
                    queueName_ = queueName;
                    jobID_ = jobID;
                    // Convert.ToJobStatus throws for any status other than Waiting, Processing and
                    // Completed. That exception is caught below and returned as a failed result of
                    // category Other, without calling the service.
                    jobStatus_ = RaltaDor.IceNet.Domain.BatchProcessing.Service.DatabaseClient.Convert.ToJobStatus(jobStatus);
                }
                deleteSuccess = service.BatchProcessingDeleteJob(queueName_, jobID_, jobStatus_);
            }
            catch (Exception ex)
            {
                sRes = CreateServiceResultFailed(ex);
                LogServiceResult(sRes);
                return sRes;
            }

            // Service call succeeded.
            sRes = CreateServiceResultPassed();
            
            LogServiceResult(sRes);
            LogMethodParams(MethodParametersType.Response, "deleteSuccess", "[" + deleteSuccess.ToString() + "]");


            return sRes;
        }

        /// <summary>
        /// Get the next job for a specific queue.
        /// </summary>
        /// <param name="queueName">The job queue identifier.</param>
        /// <param name="jobDefinitions">Job Definition parameter to return fetched job definitions.
        /// This is an empty array if no Job Definition are available.</param>
        /// <returns>A service result.</returns>
        public ServiceResult BatchProcessingGetJobQueue(string queueName, int maxResults, out Service.Interface.JobDefinition[] jobDefinitions, out int jobCount)
        {
            LogMethodHeader("BatchProcessingGetJobQueue");
            LogMethodParams(MethodParametersType.Request, "queueName", "[" + queueName + "]", "maxResults", "[" + maxResults.ToString() + "]");

            ServiceResult sRes = null;
            // Both outputs start empty, so a call that throws before they are assigned returns
            // null and 0.
            jobDefinitions = null;
            jobCount = 0;
            try
            {
                // Call service method.
                BatchProcessingService service = new BatchProcessingService();
                service.RequestInfrastructureProvider += new EventHandler<RequestInfrastructureProviderEventArgs>(RequestInfrastructureProvider);
                string queueName_;
                int maxResults_;
                RaltaDor.IceNet.Domain.BatchProcessing.Service.JobDefinition[] jobDefinitions_ = null;
                {
                    queueName_ = queueName;
                    maxResults_ = maxResults;
                }
                // The service returns the count and fills jobDefinitions_ through its out
                // parameter. jobCount is assigned at once, so if the conversion on the next line
                // throws, the failed result still leaves this count in jobCount.
                jobCount = service.BatchProcessingGetJobQueue(queueName_, maxResults_, out jobDefinitions_);
                // ToArrayJobDefinition turns a null array from the service into an empty one, so
                // after a passed call jobDefinitions is not null. Each element is copied field by
                // field, with its priority mapped.
                jobDefinitions = RaltaDor.IceNet.Domain.BatchProcessing.Service.DatabaseClient.Convert.ToArrayJobDefinition(jobDefinitions_);
            }
            catch (Exception ex)
            {
                sRes = CreateServiceResultFailed(ex);
                LogServiceResult(sRes);
                return sRes;
            }

            // Service call succeeded.
            sRes = CreateServiceResultPassed();
            
            LogServiceResult(sRes);
            // Arrays are logged by length rather than by content; three definitions log as <Array,
            // Length=3>.
            LogMethodParams(MethodParametersType.Response, "jobDefinitions", "<Array, " + (jobDefinitions == null ? "null" : "Length=" + jobDefinitions.Length.ToString()) + ">", "jobCount", "[" + jobCount.ToString() + "]");


            return sRes;
        }

        /// <summary>
        /// Get the next result for a specific queue.
        /// </summary>
        /// <param name="queueName">The job queue identifier.</param>
        /// <param name="jobDefinitions">Job Status Info parameter to return fetched job status infos.
        /// This is an empty array if no Job Status Info are available.</param>
        /// <returns>A service result.</returns>
        public ServiceResult BatchProcessingGetResultQueue(string queueName, int maxResults, out Service.Interface.JobStatusInfo[] jobDefinitions, out int resultCount)
        {
            LogMethodHeader("BatchProcessingGetResultQueue");
            LogMethodParams(MethodParametersType.Request, "queueName", "[" + queueName + "]", "maxResults", "[" + maxResults.ToString() + "]");

            ServiceResult sRes = null;
            jobDefinitions = null;
            resultCount = 0;
            try
            {
                // Call service method.
                BatchProcessingService service = new BatchProcessingService();
                service.RequestInfrastructureProvider += new EventHandler<RequestInfrastructureProviderEventArgs>(RequestInfrastructureProvider);
                string queueName_;
                int maxResults_;
                RaltaDor.IceNet.Domain.BatchProcessing.Service.JobStatusInfo[] jobStatusInfos_ = null;
                {
                    queueName_ = queueName;
                    maxResults_ = maxResults;
                }
                // Same pattern as the job queue: the count comes back as the return value and the
                // status infos through the out parameter. Each info is then converted with its
                // status, completion status and priority mapped, and a null array becomes an empty
                // one.
                resultCount = service.BatchProcessingGetResultQueue(queueName_, maxResults_, out jobStatusInfos_);
                jobDefinitions = RaltaDor.IceNet.Domain.BatchProcessing.Service.DatabaseClient.Convert.ToArrayJobStatusInfo(jobStatusInfos_);
            }
            catch (Exception ex)
            {
                sRes = CreateServiceResultFailed(ex);
                LogServiceResult(sRes);
                return sRes;
            }

            // Service call succeeded.
            sRes = CreateServiceResultPassed();
            
            LogServiceResult(sRes);
            LogMethodParams(MethodParametersType.Response, "jobDefinitions", "<Array, " + (jobDefinitions == null ? "null" : "Length=" + jobDefinitions.Length.ToString()) + ">", "resultCount", "[" + resultCount.ToString() + "]");


            return sRes;
        }

        /// <summary>
        /// Try to read a Job Definition from the given queue.
        /// </summary>
        /// <param name="queueName">The job queue identifier.</param>
        /// <param name="jobDefinition">A job definition parameter to return the job meta data.
        /// This is null if no Job Definition is available.</param>
        /// <returns>A service result.</returns>
        public ServiceResult BatchProcessingReceiveJob(string queueName, int timeout, out Service.Interface.JobDefinition jobDefinition)
        {
            LogMethodHeader("BatchProcessingReceiveJob");
            LogMethodParams(MethodParametersType.Request, "queueName", "[" + queueName + "]", "timeout", "[" + timeout.ToString() + "]");

            ServiceResult sRes = null;
            // Stays null on failure. It is also null when the service returns no job, because
            // ToJobDefinition maps null to null.
            jobDefinition = null;
            try
            {
                // Call service method.
                BatchProcessingService service = new BatchProcessingService();
                service.RequestInfrastructureProvider += new EventHandler<RequestInfrastructureProviderEventArgs>(RequestInfrastructureProvider);
                string queueName_;
                int timeout_;
                RaltaDor.IceNet.Domain.BatchProcessing.Service.JobDefinition jobDefinition_ = null;
                {
                    queueName_ = queueName;
                    timeout_ = timeout;
                }
                // The timeout is passed to the service unchanged; this client adds no waiting of
                // its own.
                jobDefinition_ = service.BatchProcessingReceiveJob(queueName_, timeout_);
                jobDefinition = RaltaDor.IceNet.Domain.BatchProcessing.Service.DatabaseClient.Convert.ToJobDefinition(jobDefinition_);
            }
            catch (Exception ex)
            {
                sRes = CreateServiceResultFailed(ex);
                LogServiceResult(sRes);
                return sRes;
            }

            // Service call succeeded.
            sRes = CreateServiceResultPassed();
            
            LogServiceResult(sRes);
            LogMethodParams(MethodParametersType.Response, "jobDefinition", "<JobDefinition" + (jobDefinition == null ? ", null" : "") + ">");


            return sRes;
        }

        /// <summary>
        /// Receives the result of a given job from the server.
        /// </summary>
        /// <param name="queueName">The job queue identifier.</param>
        /// <param name="jobID">The job ID.</param>
        /// <param name="checkWaiting">Indicate to wait for the result,
        /// until it becomes available.</param>
        /// <param name="jobResult">A job result parameter to return the result meta data.
        /// This is null if no job result is available.</param>
        /// <param name="resultStatus">The status of the job result.</param>
        /// <returns>A service result.</returns>
        public ServiceResult BatchProcessingReceiveResult(string queueName, string jobID, bool checkWaiting, out Service.Interface.JobResult jobResult, out Service.Interface.JobResultStatus resultStatus)
        {
            LogMethodHeader("BatchProcessingReceiveResult");
            LogMethodParams(MethodParametersType.Request, "queueName", "[" + queueName + "]", "jobID", "[" + jobID + "]", "checkWaiting", "[" + checkWaiting.ToString() + "]");

            ServiceResult sRes = null;
            jobResult = null;
            // NotAvailable is the status reported when the call fails before a status comes back.
            resultStatus = Service.Interface.JobResultStatus.NotAvailable;
            try
            {
                // Call service method.
                BatchProcessingService service = new BatchProcessingService();
                service.RequestInfrastructureProvider += new EventHandler<RequestInfrastructureProviderEventArgs>(RequestInfrastructureProvider);
                string queueName_;
                string jobID_;
                bool checkWaiting_;
                RaltaDor.IceNet.Domain.BatchProcessing.Service.JobResult jobResult_ = null;
                {
                    queueName_ = queueName;
                    jobID_ = jobID;
                    checkWaiting_ = checkWaiting;
                }
                // In this single call the service's returned status is converted and jobResult_ is
                // filled through the out parameter. A null result converts to null, so a status
                // that comes without a result leaves jobResult null.
                resultStatus = RaltaDor.IceNet.Domain.BatchProcessing.Service.DatabaseClient.Convert.ToJobResultStatus(service.BatchProcessingReceiveResult(queueName_, jobID_, checkWaiting_, out jobResult_));
                jobResult = RaltaDor.IceNet.Domain.BatchProcessing.Service.DatabaseClient.Convert.ToJobResult(jobResult_);
            }
            catch (Exception ex)
            {
                sRes = CreateServiceResultFailed(ex);
                LogServiceResult(sRes);
                return sRes;
            }

            // Service call succeeded.
            sRes = CreateServiceResultPassed();
            
            LogServiceResult(sRes);
            LogMethodParams(MethodParametersType.Response, "jobResult", "<JobResult" + (jobResult == null ? ", null" : "") + ">", "resultStatus", "[" + resultStatus.ToString() + "]");


            return sRes;
        }

        /// <summary>
        /// Submit a job for the specified job queue. Sets job status to "waiting".
        /// </summary>
        /// <param name="queueName">The job queue identifier.</param>
        /// <param name="priority">The priority for this job.</param>
        /// <param name="serializedData">Contains the XML serialized data delivered with the request.</param>
        /// <param name="jobID">The JobID.</param>
        /// <returns>A service result indicating success or failure. </returns>
        public ServiceResult BatchProcessingSubmitJob(string queueName, Service.Interface.JobPriority priority, string applicationReference, string createdBy, DateTime createdOn, string description, string serializedData, out string jobID)
        {
            LogMethodHeader("BatchProcessingSubmitJob");
            LogMethodParams(MethodParametersType.Request, "queueName", "[" + queueName + "]", "priority", "[" + priority.ToString() + "]", "applicationReference", "[" + applicationReference + "]", "createdBy", "[" + createdBy + "]", "createdOn", "[" + createdOn.ToString() + "]", "description", "[" + description + "]", "serializedData", "[" + serializedData + "]");

            ServiceResult sRes = null;
            // Stays null on failure; on success it holds the ID the service returns for the new
            // job.
            jobID = null;
            try
            {
                // Call service method.
                BatchProcessingService service = new BatchProcessingService();
                service.RequestInfrastructureProvider += new EventHandler<RequestInfrastructureProviderEventArgs>(RequestInfrastructureProvider);
                string queueName_;
                RaltaDor.IceNet.Domain.BatchProcessing.Service.JobPriority priority_;
                string applicationReference_;
                string createdBy_;
                DateTime createdOn_;
                string description_;
                string serializedData_;
                {
                    queueName_ = queueName;
                    // Only the priority needs mapping. An unexpected priority value makes
                    // ToJobPriority throw before the service is called, so nothing is submitted.
                    priority_ = RaltaDor.IceNet.Domain.BatchProcessing.Service.DatabaseClient.Convert.ToJobPriority(priority);
                    applicationReference_ = applicationReference;
                    createdBy_ = createdBy;
                    createdOn_ = createdOn;
                    description_ = description;
                    serializedData_ = serializedData;
                }
                jobID = service.BatchProcessingSubmitJob(queueName_, priority_, applicationReference_, createdBy_, createdOn_, description_, serializedData_);
            }
            catch (Exception ex)
            {
                sRes = CreateServiceResultFailed(ex);
                LogServiceResult(sRes);
                return sRes;
            }

            // Service call succeeded.
            sRes = CreateServiceResultPassed();
            
            LogServiceResult(sRes);
            LogMethodParams(MethodParametersType.Response, "jobID", "[" + jobID + "]");


            return sRes;
        }

        /// <summary>
        /// Submit the result of a job for the specified job queue.
        /// </summary>
        /// <param name="queueName">The job queue identifier.</param>
        /// <param name="jobID">The job ID.</param>
        /// <param name="completionStatus">The completion status of the job.</param>
        /// <param name="description">A description of the result.</param>
        /// <param name="serializedData">Contains the serialized result data.</param>
        /// <returns>A service result.</returns>
        public ServiceResult BatchProcessingSubmitResult(string queueName, string jobID, Service.Interface.JobCompletionStatus completionStatus, string description, string serializedData)
        {
            LogMethodHeader("BatchProcessingSubmitResult");
            LogMethodParams(MethodParametersType.Request, "queueName", "[" + queueName + "]", "jobID", "[" + jobID + "]", "completionStatus", "[" + completionStatus.ToString() + "]", "description", "[" + description + "]", "serializedData", "[" + serializedData + "]");

            ServiceResult sRes = null;
            try
            {
                // Call service method.
                BatchProcessingService service = new BatchProcessingService();
                service.RequestInfrastructureProvider += new EventHandler<RequestInfrastructureProviderEventArgs>(RequestInfrastructureProvider);
                string queueName_;
                string jobID_;
                RaltaDor.IceNet.Domain.BatchProcessing.Service.JobCompletionStatus completionStatus_;
                string description_;
                string serializedData_;
                {
                    queueName_ = queueName;
                    jobID_ = jobID;
                    // The completion status is mapped before the call, so a value other than
                    // Success, Warning or Error fails the operation without reaching the service.
                    completionStatus_ = RaltaDor.IceNet.Domain.BatchProcessing.Service.DatabaseClient.Convert.ToJobCompletionStatus(completionStatus);
                    description_ = description;
                    serializedData_ = serializedData;
                }
                service.BatchProcessingSubmitResult(queueName_, jobID_, completionStatus_, description_, serializedData_);
            }
            catch (Exception ex)
            {
                sRes = CreateServiceResultFailed(ex);
                LogServiceResult(sRes);
                return sRes;
            }

            // Service call succeeded.
            sRes = CreateServiceResultPassed();
            
            LogServiceResult(sRes);
            // No pairs are passed, so nothing is logged for the response; this operation has no
            // output values.
            LogMethodParams(MethodParametersType.Response);


            return sRes;
        }

        #endregion Service Operations
    }
}
