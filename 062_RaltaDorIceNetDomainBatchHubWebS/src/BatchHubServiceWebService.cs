/*
 * Exposes batch-hub operations as SOAP web methods on top of a ticket-based web service base
 * class. Login checks a user name and password against a repository and returns a ticket with a
 * configured lifetime. Every other method takes that ticket, re-authenticates it and hands back a
 * possibly renewed ticket in an out parameter. It then creates a fresh engine service, attaches
 * callbacks that supply infrastructure and authorization providers, converts its arguments with
 * the Convert helpers, calls the engine and converts the results back. Any exception becomes a
 * failed ServiceResult, and calls, arguments, results and errors are traced to one static logger.
 */
namespace RaltaDor.IceNet.Domain.BatchHub.Web.Service
{
    using System;
    using System.Web.Services;
    using System.Xml.Serialization;
    using RaltaDor.IceNet.Web;
    using RaltaDor.IceNet.Core.Database;
    using RaltaDor.IceNet.Core.Runtime;
    using RaltaDor.IceNet.Sdk.Implementation;
    using RaltaDor.IceNet.Sdk.Service;
    using RaltaDor.IceNet.Sdk.Utils;
    using RaltaDor.IceNet.Web.Service;
    using RaltaDor.IceNet.Web.Service.TicketBased;
    using RaltaDor.IceNet.Domain.UserManagement;
    using RaltaDor.IceNet.Domain.BatchHub.Engine.Service;

    #region WebService
    /// <summary>
    /// An ASMX service class declared against WS-I Basic Profile 1.1. The ticket handling
    /// (CreateTicket, AuthenticateUserAndUpdateTicket), the current user name and the repository
    /// all come from the TicketBasedWebService base class, and the providers defined below read
    /// them from there.
    /// </summary>
    [WebService(Namespace = "http://ice.example/batchhub/8.4")]
    [WebServiceBinding(ConformsTo = WsiProfiles.BasicProfile1_1)]
    public class BatchHubServiceWebService : TicketBasedWebService
    {
        /// <summary>
        /// Selects the label LogMethodParams puts in front of each logged pair. Only Request gets
        /// the request label; any other value, including an integer cast to this type that matches
        /// neither member, is logged with the response label.
        /// </summary>
        public enum MethodParametersType
        {
            Request = 0,
            Response = 1,
        }

        #region Logging

        /// <summary>
        /// One logger shared by every instance and every request. Call tracing goes to it at debug
        /// level through LogMessage, exceptions from web methods at info level through
        /// LogException, and failures inside the error-reporting helpers at error level.
        /// </summary>
        protected static readonly ILogger s_pLog = LoggingUtils.GetLogger("ic.dm.bt.sv");

        public void LogMessage(string msg)
        {
            // Every trace line this class writes passes through here, so all of them share the
            // debug level and the logger category set above.
            s_pLog.Debug(msg);
        }

        public void LogMethodHeader(string method)
        {
            // Gives each call a fixed prefix line, so in the log the request, result and response
            // lines that follow can be matched to the method named here.
            LogMessage("Service call (WS): " + method);
        }

        /// <summary>
        /// Takes a flat list of name/value pairs: even positions hold names and odd positions hold
        /// values. A null or empty list logs nothing, which is how callers with no arguments or no
        /// outputs skip this step. With an odd count the last item has no partner and is dropped;
        /// for example five items give two lines, built from items 0/1 and 2/3.
        /// </summary>
        public void LogMethodParams(MethodParametersType parametersType, params string[] aParams)
        {
            if (aParams == null || aParams.Length == 0)
                return;

            // Integer division gives the number of complete pairs, so p walks 0, 1, ... and p * 2
            // and p * 2 + 1 address the name and value of pair p.
            for (int p = 0; p < aParams.Length / 2; p++)
            {
                string sParamName = aParams[p * 2];
                string sParamValue = aParams[p * 2 + 1];
                // The {0,-20} format pads the name on the right to 20 characters so values line up
                // in the log; a longer name is not cut off, it just pushes its value further
                // right.
                if (parametersType == MethodParametersType.Request)
                    this.LogMessage(String.Format("\tRequest:  {0,-20} = {1}", sParamName, sParamValue));
                else
                    this.LogMessage(String.Format("\tResponse: {0,-20} = {1}", sParamName, sParamValue));
            }
        }

        /// <summary>
        /// A successful result takes a single line. A failed one is spelled out field by field:
        /// category, message, platform code, each platform error value with its index, and the
        /// developer details text.
        /// </summary>
        public void LogServiceResult(ServiceResult result)
        {
            if (result.Success)
                LogMessage("\tResult: Success");
            else
            {
                LogMessage("\tResult: Error");
                LogMessage("\tErrorCategory: " + result.ErrorCategory.ToString());
                LogMessage("\tErrorMessage: " + result.ErrorMessage);
                LogMessage("\tErrorCode: " + result.PlatformErrorCode.ToString());
                // The error values are optional; a null or empty array writes no value lines,
                // while the code line above is written in every failure case.
                if (result.PlatformErrorValues != null && result.PlatformErrorValues.Length > 0)
                {
                    for (int p = 0; p < result.PlatformErrorValues.Length; p++)
                        LogMessage("\tErrorValue[" + p.ToString() + "]: " + result.PlatformErrorValues[p]);
                }
                // The developer details may span many lines, since CreateDeveloperDetails includes
                // a header block and, when enabled by configuration, a full stack trace; they are
                // written as one log entry.
                LogMessage("\tDeveloperDetails: " + result.DeveloperDetails);
            }
        }

        public void LogException(string methodName, Exception ex)
        {
            // The exception object goes to the logger along with the formatted message, so the
            // logger has the full exception and not only its message text; this uses info level
            // rather than the debug level of call tracing.
            s_pLog.InfoFormat(ex, "Service Method [Name={0}] Error: {1}", methodName, ex.Message);
        }
        #endregion

        #region Infrastructure Functions
        /// <summary>
        /// Adapter the engine service can ask for the calling user's name and repository. It keeps
        /// a reference to the web service and reads both properties on every access, so it reflects
        /// the state of that instance at the time of use, not at construction.
        /// </summary>
        private class InfrastructureProvider : IInfrastructureProvider
        {
            private TicketBasedWebService webService;

            /// <summary>
            /// The provider is bound to one web service instance; RequestInfrastructureProvider
            /// passes the instance handling the current call.
            /// </summary>
            public InfrastructureProvider(TicketBasedWebService webService)
            {
                this.webService = webService;
            }

            public string IceNetUserName
            {
                // Forwarded on each read rather than copied, so a value the base class sets after
                // this provider is created is still seen.
                get { return webService.IceNetUserName; }
            }

            public IDatabaseRepository Repository
            {
                // Also forwarded on each read; the engine works through whatever repository the
                // web service exposes at that moment.
                get { return webService.Repository; }
            }
        }

        /// <summary>
        /// Stateless adapter: every member forwards its arguments unchanged to the static
        /// AuthorizationCache, so all permission decisions for a call come from that shared cache.
        /// HasAuthorization and HasQualification members return the cache's answer as a bool; the
        /// Check members return nothing, so any outcome they report comes from the cache call
        /// itself.
        /// </summary>
        private class AuthorizationProvider : IAuthorizationProvider
        {
            /// <summary>
            /// Nothing is stored, so any instance behaves exactly like any other.
            /// </summary>
            public AuthorizationProvider()
            {
            }

            #region IAuthorizationProvider Members

            public bool HasAuthorization(RaltaDor.IceNet.Core.Model.IFolder pFolder, int requiredAuthLevel)
            {
                return AuthorizationCache.HasAuthorization(pFolder, requiredAuthLevel);
            }

            public bool HasAuthorization(RaltaDor.IceNet.Core.Model.IObject pObject, int requiredAuthLevel)
            {
                return AuthorizationCache.HasAuthorization(pObject, requiredAuthLevel);
            }

            public bool HasAuthorization(RaltaDor.IceNet.Core.Model.IPackage pPackage, int requiredAuthLevel)
            {
                return AuthorizationCache.HasAuthorization(pPackage, requiredAuthLevel);
            }

            public bool HasAuthorization(RaltaDor.IceNet.Core.Database.UserManagement.IParty pParty, int requiredAuthLevel)
            {
                return AuthorizationCache.HasAuthorization(pParty, requiredAuthLevel);
            }

            /// <summary>
            /// Authorization can be checked by profile name alone, without a model object; the
            /// level is passed through unchanged.
            /// </summary>
            public bool HasAuthorization(string profileName, int requiredAuthLevel)
            {
                return AuthorizationCache.HasAuthorization(profileName, requiredAuthLevel);
            }

            /// <summary>
            /// For items identified by a type and a string id instead of a model object; both parts
            /// go to the cache as given.
            /// </summary>
            public bool HasAuthorization(AuthorizedItemType itemType, string itemId, int requiredAuthLevel)
            {
                return AuthorizationCache.HasAuthorization(itemType, itemId, requiredAuthLevel);
            }

            public bool HasQualification(RaltaDor.IceNet.Core.Model.IObject pObject, string qualificationName)
            {
                return AuthorizationCache.HasQualification(pObject, qualificationName);
            }

            public bool HasQualification(RaltaDor.IceNet.Core.Model.IFolder pFolder, string qualificationName)
            {
                return AuthorizationCache.HasQualification(pFolder, qualificationName);
            }

            /// <summary>
            /// The params array is forwarded as one array; a call that lists no names passes an
            /// empty array to the cache.
            /// </summary>
            public bool HasPolicyQualification(RaltaDor.IceNet.Core.Model.IObject pObject, params string[] aQualificationNames)
            {
                return AuthorizationCache.HasPolicyQualification(pObject, aQualificationNames);
            }

            /// <summary>
            /// Void counterpart of the folder HasAuthorization overload; whatever the cache does
            /// for a missing permission is what the caller experiences.
            /// </summary>
            public void CheckAuthorization(RaltaDor.IceNet.Core.Model.IFolder pFolder, int requiredAuthLevel)
            {
                AuthorizationCache.CheckAuthorization(pFolder, requiredAuthLevel);
            }

            public void CheckAuthorization(RaltaDor.IceNet.Core.Model.IObject pObject, int requiredAuthLevel)
            {
                AuthorizationCache.CheckAuthorization(pObject, requiredAuthLevel);
            }

            public void CheckAuthorization(RaltaDor.IceNet.Core.Model.IPackage pPackage, int requiredAuthLevel)
            {
                AuthorizationCache.CheckAuthorization(pPackage, requiredAuthLevel);
            }

            public void CheckAuthorization(RaltaDor.IceNet.Core.Database.UserManagement.IParty pParty, int requiredAuthLevel)
            {
                AuthorizationCache.CheckAuthorization(pParty, requiredAuthLevel);
            }

            public void CheckAuthorization(string profileName, int requiredAuthLevel)
            {
                AuthorizationCache.CheckAuthorization(profileName, requiredAuthLevel);
            }

            public void CheckAuthorization(AuthorizedItemType itemType, string itemId, int requiredAuthLevel)
            {
                AuthorizationCache.CheckAuthorization(itemType, itemId, requiredAuthLevel);
            }

            public void CheckQualification(RaltaDor.IceNet.Core.Model.IObject pObject, string qualificationName)
            {
                AuthorizationCache.CheckQualification(pObject, qualificationName);
            }

            public void CheckQualification(RaltaDor.IceNet.Core.Model.IFolder pFolder, string qualificationName)
            {
                AuthorizationCache.CheckQualification(pFolder, qualificationName);
            }

            /// <summary>
            /// Same forwarding as HasPolicyQualification, but for the void Check form.
            /// </summary>
            public void CheckPolicyQualification(RaltaDor.IceNet.Core.Model.IObject pObject, params string[] aQualificationNames)
            {
                AuthorizationCache.CheckPolicyQualification(pObject, aQualificationNames);
            }
            #endregion
        }

        /// <summary>
        /// Event handler attached to each engine service before it is used. It builds a new
        /// InfrastructureProvider on every request, tied to this web service instance, and stores
        /// it in the event arguments for the service to pick up.
        /// </summary>
        private void RequestInfrastructureProvider(object sender, RaltaDor.IceNet.Sdk.Service.RequestInfrastructureProviderEventArgs e)
        {
            e.InfrastructureProvider = new InfrastructureProvider(this);
        }

        /// <summary>
        /// Answers the service's request for an authorization provider with a new stateless
        /// AuthorizationProvider; since it holds no data, creating one per request costs nothing in
        /// shared state.
        /// </summary>
        private void RequestAuthorizationProvider(object sender, RaltaDor.IceNet.Sdk.Service.RequestAuthorizationProviderEventArgs e)
        {
            e.AuthorizationProvider = new AuthorizationProvider();
        }
        #endregion

        #region "Authentication Functions"

        /// <summary>
        /// Checks a user name and password and, if they are accepted, issues a ticket that the
        /// other web methods take as their AuthTicket argument. Unlike those methods it needs no
        /// ticket, so it does not call AuthenticateUserAndUpdateTicket.
        /// </summary>
        [WebMethod]
        public override ServiceResult Login([XmlElement("User")] string user, [XmlElement("Password")] string password, [XmlElement("AuthTicket")] out string authTicket)
        {
            // An out parameter must be assigned on every return path; setting it first means both
            // the rejection path and the exception path return with this initial value, and only a
            // completed ticket creation replaces it.
            authTicket = "";

            this.LogMethodHeader("Login");
            // Only the user name reaches the log; the password is never passed to LogMethodParams.
            this.LogMethodParams(MethodParametersType.Request, "user", "[" + user + "]");

            ServiceResult result = null;
            try
            {
                // Validation runs against a repository the application creates for the fixed
                // account name given here, not for the user being checked.
                IDatabaseRepository repository = IceNetHttpApplication.Current.CreateRepository("Administrator");
                string authError;
                // A rejected credential is not an exception. The result is built here with the
                // NotAuthenticated category and the validator's message, without developer details
                // or a platform error code.
                if (!UserManagementUtils.ValidateAuthentication(repository, user, password, out authError))
                {
                    result = new ServiceResult();
                    result.Success = false;
                    result.ErrorCategory = ServiceErrorCategory.NotAuthenticated;
                    result.ErrorMessage = authError;
                    LogServiceResult(result);
                    return result;
                }

                // The ticket's expiry is the current UTC time plus the configured
                // AuthenticationTimeout in minutes; for example a timeout of 20 at 08:00 UTC gives
                // an expiry of 08:20 UTC.
                authTicket = TicketBasedWebService.CreateTicket(user, DateTime.UtcNow.AddMinutes(XmlConfigBase<WebConfig>.Settings.Service.AuthenticationTimeout), "");
            }
            catch (Exception ex)
            {
                // Any exception from repository creation, validation, configuration access or
                // ticket creation ends here; authTicket keeps its initial value because the ticket
                // assignment never completed.
                LogException("Login", ex);
                result = CreateServiceResultFailed(ex);
                LogServiceResult(result);
                return result;
            }

            // Reached only when the try block finished without returning, which means a ticket was
            // created.
            result = CreateServiceResultPassed();
            LogServiceResult(result);
            return result;
        }

        /// <summary>
        /// Returns a default-constructed result; unlike the failure path, no field is set, so the
        /// defaults of ServiceResult are what a passing call reports.
        /// </summary>
        private ServiceResult CreateServiceResultPassed()
        {
            ServiceResult result = new ServiceResult();
            return result;
        }

        /// <summary>
        /// Turns any exception into a failed result: the message, a category chosen by exception
        /// type, the platform error code and values when the exception carries them, and finally a
        /// developer details text built from all of these.
        /// </summary>
        private ServiceResult CreateServiceResultFailed(Exception ex)
        {
            ServiceResult result = new ServiceResult();
            result.Success = false;

            // The exception message is the default; for authorization failures it may be replaced
            // below by a looked-up description.
            result.ErrorMessage = ex.Message;

            // Authentication failures get NotAuthenticated, the same category Login sets directly
            // for rejected credentials.
            if (ex is AuthenticationException)
                result.ErrorCategory = ServiceErrorCategory.NotAuthenticated;
            else if (ex is AuthorizationException)
            {
                // Every exception type not tested for here falls into the Other category below.
                result.ErrorCategory = ServiceErrorCategory.NotAuthorized;
                try
                {
                    // The description comes from a lookup against the application's current
                    // repository; if the lookup throws, the failure is logged at error level and
                    // the exception message set above stays in place.
                    result.ErrorMessage = DatabaseUtils.GetAuthorizationExceptionInfo(IceNetHttpApplication.Current.Repository, (AuthorizationException)ex).Message;
                }
                catch (Exception ex2)
                {
                    s_pLog.Error("Error retrieving AuthorizationException info: " + ex2.Message, ex2);
                }
            }
            else
                result.ErrorCategory = ServiceErrorCategory.Other;

            // This test is separate from the category choice, so an exception matching both gets
            // its category and also its platform code and values.
            if (ex is IceNetException)
            {
                IceNetException iceNetException = (IceNetException)ex;

                result.PlatformErrorCode = iceNetException.ErrorCode;
                result.PlatformErrorValues = iceNetException.ErrorValues;
            }

            // Built last so the details header shows the final message, which may be the
            // authorization description, and the platform code copied just above.
            result.DeveloperDetails = CreateDeveloperDetails(result, ex);

            return result;
        }

        /// <summary>
        /// Lays out a plain-text report: the message, a separator, a [ServiceResult] block with
        /// category, code and values when present, the message again, another separator, and then
        /// either the complete stack trace or a notice that details are disabled.
        /// </summary>
        private static string CreateDeveloperDetails(ServiceResult sRes, Exception ex)
        {
            System.Text.StringBuilder sb = new System.Text.StringBuilder();

            sb.AppendLine(sRes.ErrorMessage);
            sb.AppendLine("------------------------------------------");
            sb.AppendLine("[ServiceResult]");
            sb.AppendLine("ErrorCategory:           " + sRes.ErrorCategory.ToString());
            // Codes below zero are left out together with their values; for example a code of 0 is
            // printed, while -1 omits both the code line and every value line.
            if (sRes.PlatformErrorCode > -1)
            {
                sb.AppendLine("ErrorCode:               " + sRes.PlatformErrorCode.ToString());
                if (sRes.PlatformErrorValues != null && sRes.PlatformErrorValues.Length > 0)
                {
                    for (int p = 0; p < sRes.PlatformErrorValues.Length; p++)
                        sb.AppendLine("ErrorValues[" + p.ToString() + "]:          " + sRes.PlatformErrorValues[p]);
                }
            }
            sb.AppendLine("ErrorMessage:            " + sRes.ErrorMessage);
            sb.AppendLine("------------------------------------------");
            // Reading the configuration or building the trace may throw; the try keeps everything
            // appended so far and only the final section is lost.
            try
            {
                // Whether stack traces appear is decided by the Runtime.ErrorDetails configuration
                // setting on each call; with it off, a fixed placeholder text is written instead.
                if (XmlConfigBase<WebConfig>.Settings.Runtime.ErrorDetails)
                    sb.AppendLine(ExceptionUtils.BuildCompleteStackTrace(ex));
                else
                    sb.AppendLine("=== " + RaltaDor.IceNet.Web.WebTexts.ErrorDetailsDisabledByConfiguration + " ===");
            }
            catch (Exception ex2)
            {
                s_pLog.Error("Error creating developer details: " + ex2.Message, ex2);
            }
            // Returns whatever was appended, including the case where the last section failed and
            // only the error log entry records why.
            return sb.ToString();
        }
        #endregion


        /// <summary>
        /// Reserves a file content record in a named vault for content of the given size and hash,
        /// and returns upload information for sending the content separately.
        /// </summary>
        [WebMethod(Description = "Creates a file content record. Use the resulting URLs to upload the file content to the vault. Then use the file content UUID to add an attachment with the uploaded file content. The provided URLs are for immediate use and will expire within one day.")]
        public ServiceResult BatchHubCreateFileContent([XmlElement("AuthTicket")] string authTicket, [XmlElement("VaultName")] string vaultName, [XmlElement("ContentSize")] long contentSize, [XmlElement("ContentHash")] string contentHash, [XmlElement("UploadInfo")] out FileContentUploadUrlInfo uploadInfo, [XmlElement("AuthTicketUpdate")] out string authTicketUpdate)
        {
            this.LogMethodHeader("BatchHubCreateFileContent");
            // Logs the three inputs; the long size is converted to text for the pair list.
            this.LogMethodParams(MethodParametersType.Request, "vaultName", "[" + vaultName + "]", "contentSize", "[" + contentSize.ToString() + "]", "contentHash", "[" + contentHash + "]");

            ServiceResult result = null;
            // Out parameters need a value on every return path, including the early return in the
            // catch; the incoming ticket serves as that value until authentication supplies an
            // update.
            authTicketUpdate = authTicket;
            uploadInfo = null;

            try
            {
                // Runs before the engine service is created, so for a ticket that fails
                // authentication no engine call is made and the catch builds the failed result.
                AuthenticateUserAndUpdateTicket(authTicket, out authTicketUpdate);

                // A new engine service per call. Both provider callbacks are attached before any
                // engine method runs, so whenever the service asks for a provider during the call
                // it receives one bound to this web service instance.
                BatchHubService service = ServiceFactory.CreateService<BatchHubService>();
                service.RequestAuthorizationProvider += RequestAuthorizationProvider;
                service.RequestInfrastructureProvider += RequestInfrastructureProvider;
        
                // These conversions pass the values through unchanged; they keep the same call
                // form as the conversions that do map types.
                string vaultName_core = Convert.ToCore_String(vaultName);
                long contentSize_core = Convert.ToCore_Int64(contentSize);
                string contentHash_core = Convert.ToCore_String(contentHash);
                // The engine's core upload information is copied field by field into the web type;
                // a null URL list comes back as an empty array.
                uploadInfo = Convert.ToWS_FileContentUploadUrlInfo(service.BatchHubCreateFileContent(vaultName_core, contentSize_core, contentHash_core));
            }
            catch (Exception ex)
            {
                LogException("BatchHubCreateFileContent", ex);
                result = CreateServiceResultFailed(ex);
                LogServiceResult(result);
                return result;
            }

            result = CreateServiceResultPassed();
            LogServiceResult(result);
            // Response values are logged only on the success path, and only whether the upload
            // info is null, not the URLs it carries.
            this.LogMethodParams(MethodParametersType.Response, "uploadInfo", "<FileContentUploadUrlInfo" + (uploadInfo == null ? ", null" : "") + ">");
            return result;
        }

        /// <summary>
        /// Returns every vault with its availability flag, without taking any argument besides the
        /// ticket.
        /// </summary>
        [WebMethod(Description = "Retrieves all vaults and indicates which vaults are available for access.")]
        public ServiceResult BatchHubGetVaults([XmlElement("AuthTicket")] string authTicket, [XmlElement("Vaults")] out BatchHubVaultInfo[] vaults, [XmlElement("AuthTicketUpdate")] out string authTicketUpdate)
        {
            this.LogMethodHeader("BatchHubGetVaults");
            // Called with no pairs, LogMethodParams returns at once, so no request lines are
            // written for this method.
            this.LogMethodParams(MethodParametersType.Request);

            ServiceResult result = null;
            authTicketUpdate = authTicket;
            // Assigned before the try so the catch path can return with the out parameter set.
            vaults = null;

            try
            {
                AuthenticateUserAndUpdateTicket(authTicket, out authTicketUpdate);

                BatchHubService service = ServiceFactory.CreateService<BatchHubService>();
                service.RequestAuthorizationProvider += RequestAuthorizationProvider;
                service.RequestInfrastructureProvider += RequestInfrastructureProvider;
        
                RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchHubVaultInfo[] returnValue_core = service.BatchHubGetVaults();
                // The array converter turns a null engine result into an empty array and maps each
                // vault element, including its vault type enum, which throws for an unmapped type.
                vaults = Convert.ToWS_Array_BatchHubVaultInfo(returnValue_core);
            }
            catch (Exception ex)
            {
                LogException("BatchHubGetVaults", ex);
                result = CreateServiceResultFailed(ex);
                LogServiceResult(result);
                return result;
            }

            result = CreateServiceResultPassed();
            LogServiceResult(result);
            // The response line records only the array length, not the vault entries.
            this.LogMethodParams(MethodParametersType.Response, "vaults", "<Array, " + (vaults == null ? "null" : "Length=" + vaults.Length.ToString()) + ">");
            return result;
        }

        /// <summary>
        /// Attaches named content to a job; per its description, an existing attachment of the same
        /// name is replaced.
        /// </summary>
        [WebMethod(Description = "Adds a named attachment to the job. If an attachment with the same name already exists, it will be replaced.")]
        public ServiceResult BatchJobAddAttachment([XmlElement("AuthTicket")] string authTicket, [XmlElement("JobId")] string jobId, [XmlElement("Attachment")] BatchJobAttachmentCreateInfo attachment, [XmlElement("AuthTicketUpdate")] out string authTicketUpdate)
        {
            this.LogMethodHeader("BatchJobAddAttachment");
            // Only whether the attachment argument is null is logged, never its content or names.
            this.LogMethodParams(MethodParametersType.Request, "jobId", "[" + jobId + "]", "attachment", "<BatchJobAttachmentCreateInfo" + (attachment == null ? ", null" : "") + ">");

            ServiceResult result = null;
            authTicketUpdate = authTicket;

            try
            {
                AuthenticateUserAndUpdateTicket(authTicket, out authTicketUpdate);

                BatchHubService service = ServiceFactory.CreateService<BatchHubService>();
                service.RequestAuthorizationProvider += RequestAuthorizationProvider;
                service.RequestInfrastructureProvider += RequestInfrastructureProvider;
        
                string jobId_core = Convert.ToCore_String(jobId);
                // Copies name, file name, content UUID and content into the engine type; null
                // content becomes an empty byte array.
                RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobAttachmentCreateInfo attachment_core = Convert.ToCore_BatchJobAttachmentCreateInfo(attachment);
                // No value is returned; success shows only through the passing result.
                service.BatchJobAddAttachment(jobId_core, attachment_core);
            }
            catch (Exception ex)
            {
                LogException("BatchJobAddAttachment", ex);
                result = CreateServiceResultFailed(ex);
                LogServiceResult(result);
                return result;
            }

            result = CreateServiceResultPassed();
            LogServiceResult(result);
            // Called without pairs, so nothing is written here; the line keeps the same layout as
            // methods that do return values.
            this.LogMethodParams(MethodParametersType.Response);
            return result;
        }

        /// <summary>
        /// Adds the listed job ids as dependencies of one job.
        /// </summary>
        [WebMethod(Description = "Adds dependencies to a job.")]
        public ServiceResult BatchJobAddDependencies([XmlElement("AuthTicket")] string authTicket, [XmlElement("JobId")] string jobId, [XmlElement("Dependencies")] string[] dependencies, [XmlElement("AuthTicketUpdate")] out string authTicketUpdate)
        {
            this.LogMethodHeader("BatchJobAddDependencies");
            // The dependency list is logged as a count only; a null list is logged as null.
            this.LogMethodParams(MethodParametersType.Request, "jobId", "[" + jobId + "]", "dependencies", "<Array, " + (dependencies == null ? "null" : "Length=" + dependencies.Length.ToString()) + ">");

            ServiceResult result = null;
            authTicketUpdate = authTicket;

            try
            {
                AuthenticateUserAndUpdateTicket(authTicket, out authTicketUpdate);

                BatchHubService service = ServiceFactory.CreateService<BatchHubService>();
                service.RequestAuthorizationProvider += RequestAuthorizationProvider;
                service.RequestInfrastructureProvider += RequestInfrastructureProvider;
        
                string jobId_core = Convert.ToCore_String(jobId);
                // A null dependency list becomes an empty array before it reaches the engine; a
                // non-null array is passed as the same array.
                string[] dependencies_core = Convert.ToCore_Array_String(dependencies);
                service.BatchJobAddDependencies(jobId_core, dependencies_core);
            }
            catch (Exception ex)
            {
                LogException("BatchJobAddDependencies", ex);
                result = CreateServiceResultFailed(ex);
                LogServiceResult(result);
                return result;
            }

            result = CreateServiceResultPassed();
            LogServiceResult(result);
            this.LogMethodParams(MethodParametersType.Response);
            return result;
        }

        /// <summary>
        /// Adds text to the end of a job's log.
        /// </summary>
        [WebMethod(Description = "Appends text to the batch job log.")]
        public ServiceResult BatchJobAppendLog([XmlElement("AuthTicket")] string authTicket, [XmlElement("JobId")] string jobId, [XmlElement("LogText")] string logText, [XmlElement("AuthTicketUpdate")] out string authTicketUpdate)
        {
            this.LogMethodHeader("BatchJobAppendLog");
            // The whole log text is written to the debug log in brackets, however long it is.
            this.LogMethodParams(MethodParametersType.Request, "jobId", "[" + jobId + "]", "logText", "[" + logText + "]");

            ServiceResult result = null;
            authTicketUpdate = authTicket;

            try
            {
                AuthenticateUserAndUpdateTicket(authTicket, out authTicketUpdate);

                BatchHubService service = ServiceFactory.CreateService<BatchHubService>();
                service.RequestAuthorizationProvider += RequestAuthorizationProvider;
                service.RequestInfrastructureProvider += RequestInfrastructureProvider;
        
                string jobId_core = Convert.ToCore_String(jobId);
                // Passed through unchanged; a null text stays null.
                string logText_core = Convert.ToCore_String(logText);
                service.BatchJobAppendLog(jobId_core, logText_core);
            }
            catch (Exception ex)
            {
                LogException("BatchJobAppendLog", ex);
                result = CreateServiceResultFailed(ex);
                LogServiceResult(result);
                return result;
            }

            result = CreateServiceResultPassed();
            LogServiceResult(result);
            this.LogMethodParams(MethodParametersType.Response);
            return result;
        }

        /// <summary>
        /// Called by a worker to mark a job finished with a completion status.
        /// </summary>
        [WebMethod(Description = "Declare job as completed by a batch worker.")]
        public ServiceResult BatchJobComplete([XmlElement("AuthTicket")] string authTicket, [XmlElement("JobId")] string jobId, [XmlElement("CompletionStatus")] BatchJobCompletionStatus completionStatus, [XmlElement("AuthTicketUpdate")] out string authTicketUpdate)
        {
            this.LogMethodHeader("BatchJobComplete");
            // The status enum is logged by its member name.
            this.LogMethodParams(MethodParametersType.Request, "jobId", "[" + jobId + "]", "completionStatus", "[" + completionStatus.ToString() + "]");

            ServiceResult result = null;
            authTicketUpdate = authTicket;

            try
            {
                AuthenticateUserAndUpdateTicket(authTicket, out authTicketUpdate);

                BatchHubService service = ServiceFactory.CreateService<BatchHubService>();
                service.RequestAuthorizationProvider += RequestAuthorizationProvider;
                service.RequestInfrastructureProvider += RequestInfrastructureProvider;
        
                string jobId_core = Convert.ToCore_String(jobId);
                // Accepts only NotCompleted, Success, Warning and Error; any other value makes the
                // converter throw ArgumentException, which the catch turns into a failed result in
                // the Other category.
                RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobCompletionStatus completionStatus_core = Convert.ToCore_BatchJobCompletionStatus(completionStatus);
                service.BatchJobComplete(jobId_core, completionStatus_core);
            }
            catch (Exception ex)
            {
                LogException("BatchJobComplete", ex);
                result = CreateServiceResultFailed(ex);
                LogServiceResult(result);
                return result;
            }

            result = CreateServiceResultPassed();
            LogServiceResult(result);
            this.LogMethodParams(MethodParametersType.Response);
            return result;
        }

        /// <summary>
        /// Creates a job in a queue and lane with a description, priority, submitter, properties,
        /// table property rows, dependencies and attachments; the deferSubmit flag goes to the
        /// engine with the rest.
        /// </summary>
        [WebMethod(Description = "Creates a batch job definition.")]
        public ServiceResult BatchJobCreate([XmlElement("AuthTicket")] string authTicket, [XmlElement("QueueName")] string queueName, [XmlElement("Lane")] long lane, [XmlElement("Description")] string description, [XmlElement("Priority")] BatchJobPriority priority, [XmlElement("SubmittedBy")] string submittedBy, [XmlElement("Properties")] BatchJobPropertyInfo[] properties, [XmlElement("TablePropertyRows")] BatchJobTablePropertyRowInfo[] tablePropertyRows, [XmlElement("Dependencies")] string[] dependencies, [XmlElement("Attachments")] BatchJobAttachmentCreateInfo[] attachments, [XmlElement("DeferSubmit")] bool deferSubmit, [XmlElement("Job")] out BatchJobInfo job, [XmlElement("AuthTicketUpdate")] out string authTicketUpdate)
        {
            this.LogMethodHeader("BatchJobCreate");
            // Every array is logged as its length, or null, so the request log stays short
            // regardless of how much data was sent.
            this.LogMethodParams(MethodParametersType.Request, "queueName", "[" + queueName + "]", "lane", "[" + lane.ToString() + "]", "description", "[" + description + "]", "priority", "[" + priority.ToString() + "]", "submittedBy", "[" + submittedBy + "]", "properties", "<Array, " + (properties == null ? "null" : "Length=" + properties.Length.ToString()) + ">", "tablePropertyRows", "<Array, " + (tablePropertyRows == null ? "null" : "Length=" + tablePropertyRows.Length.ToString()) + ">", "dependencies", "<Array, " + (dependencies == null ? "null" : "Length=" + dependencies.Length.ToString()) + ">", "attachments", "<Array, " + (attachments == null ? "null" : "Length=" + attachments.Length.ToString()) + ">", "deferSubmit", "[" + deferSubmit.ToString() + "]");

            ServiceResult result = null;
            authTicketUpdate = authTicket;
            // Assigned before the try so the catch path can return with the out parameter set.
            job = null;

            try
            {
                AuthenticateUserAndUpdateTicket(authTicket, out authTicketUpdate);

                BatchHubService service = ServiceFactory.CreateService<BatchHubService>();
                service.RequestAuthorizationProvider += RequestAuthorizationProvider;
                service.RequestInfrastructureProvider += RequestInfrastructureProvider;
        
                string queueName_core = Convert.ToCore_String(queueName);
                long lane_core = Convert.ToCore_Int64(lane);
                string description_core = Convert.ToCore_String(description);
                RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobPriority priority_core = Convert.ToCore_BatchJobPriority(priority);
                string submittedBy_core = Convert.ToCore_String(submittedBy);
                // Each null array argument becomes an empty array; non-null arrays are converted
                // element by element, and a property whose value type is unmapped throws
                // ArgumentException.
                RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobPropertyInfo[] properties_core = Convert.ToCore_Array_BatchJobPropertyInfo(properties);
                RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobTablePropertyRowInfo[] tablePropertyRows_core = Convert.ToCore_Array_BatchJobTablePropertyRowInfo(tablePropertyRows);
                string[] dependencies_core = Convert.ToCore_Array_String(dependencies);
                RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobAttachmentCreateInfo[] attachments_core = Convert.ToCore_Array_BatchJobAttachmentCreateInfo(attachments);
                bool deferSubmit_core = Convert.ToCore_Boolean(deferSubmit);
                // One engine call with all ten converted arguments in the declared order; the
                // returned job is the record as the engine created it.
                RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobInfo returnValue_core = service.BatchJobCreate(queueName_core, lane_core, description_core, priority_core, submittedBy_core, properties_core, tablePropertyRows_core, dependencies_core, attachments_core, deferSubmit_core);
                // A null engine result stays null; otherwise the job's dates are relabelled as UTC
                // by the outgoing DateTime conversion.
                job = Convert.ToWS_BatchJobInfo(returnValue_core);
            }
            catch (Exception ex)
            {
                LogException("BatchJobCreate", ex);
                result = CreateServiceResultFailed(ex);
                LogServiceResult(result);
                return result;
            }

            result = CreateServiceResultPassed();
            LogServiceResult(result);
            // The response line shows only whether a job came back.
            this.LogMethodParams(MethodParametersType.Response, "job", "<BatchJobInfo" + (job == null ? ", null" : "") + ">");
            return result;
        }

        /// <summary>
        /// Deactivates a job, recording the name given in deactivatedBy.
        /// </summary>
        [WebMethod(Description = "Deactivates a job.")]
        public ServiceResult BatchJobDeactivate([XmlElement("AuthTicket")] string authTicket, [XmlElement("JobId")] string jobId, [XmlElement("DeactivatedBy")] string deactivatedBy, [XmlElement("AuthTicketUpdate")] out string authTicketUpdate)
        {
            this.LogMethodHeader("BatchJobDeactivate");
            this.LogMethodParams(MethodParametersType.Request, "jobId", "[" + jobId + "]", "deactivatedBy", "[" + deactivatedBy + "]");

            ServiceResult result = null;
            authTicketUpdate = authTicket;

            try
            {
                AuthenticateUserAndUpdateTicket(authTicket, out authTicketUpdate);

                BatchHubService service = ServiceFactory.CreateService<BatchHubService>();
                service.RequestAuthorizationProvider += RequestAuthorizationProvider;
                service.RequestInfrastructureProvider += RequestInfrastructureProvider;
        
                string jobId_core = Convert.ToCore_String(jobId);
                // The deactivating name is the caller-supplied string, passed unchanged; it is
                // separate from the ticket user the infrastructure provider reports.
                string deactivatedBy_core = Convert.ToCore_String(deactivatedBy);
                service.BatchJobDeactivate(jobId_core, deactivatedBy_core);
            }
            catch (Exception ex)
            {
                LogException("BatchJobDeactivate", ex);
                result = CreateServiceResultFailed(ex);
                LogServiceResult(result);
                return result;
            }

            result = CreateServiceResultPassed();
            LogServiceResult(result);
            this.LogMethodParams(MethodParametersType.Response);
            return result;
        }

        /// <summary>
        /// Deletes a job; a status value travels with the request.
        /// </summary>
        [WebMethod(Description = "Deletes a batch job.")]
        public ServiceResult BatchJobDelete([XmlElement("AuthTicket")] string authTicket, [XmlElement("JobId")] string jobId, [XmlElement("Status")] BatchJobStatus status, [XmlElement("AuthTicketUpdate")] out string authTicketUpdate)
        {
            this.LogMethodHeader("BatchJobDelete");
            this.LogMethodParams(MethodParametersType.Request, "jobId", "[" + jobId + "]", "status", "[" + status.ToString() + "]");

            ServiceResult result = null;
            authTicketUpdate = authTicket;

            try
            {
                AuthenticateUserAndUpdateTicket(authTicket, out authTicketUpdate);

                BatchHubService service = ServiceFactory.CreateService<BatchHubService>();
                service.RequestAuthorizationProvider += RequestAuthorizationProvider;
                service.RequestInfrastructureProvider += RequestInfrastructureProvider;
        
                string jobId_core = Convert.ToCore_String(jobId);
                // Only the four status members Inactive, Waiting, Processing and Completed
                // convert; any other value throws ArgumentException and the call fails in the
                // Other category.
                RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobStatus status_core = Convert.ToCore_BatchJobStatus(status);
                service.BatchJobDelete(jobId_core, status_core);
            }
            catch (Exception ex)
            {
                LogException("BatchJobDelete", ex);
                result = CreateServiceResultFailed(ex);
                LogServiceResult(result);
                return result;
            }

            result = CreateServiceResultPassed();
            LogServiceResult(result);
            this.LogMethodParams(MethodParametersType.Response);
            return result;
        }

        /// <summary>
        /// Removes one attachment, identified by job id and attachment name.
        /// </summary>
        [WebMethod(Description = "Deletes a batch job attachment.")]
        public ServiceResult BatchJobDeleteAttachment([XmlElement("AuthTicket")] string authTicket, [XmlElement("JobId")] string jobId, [XmlElement("AttachmentName")] string attachmentName, [XmlElement("AuthTicketUpdate")] out string authTicketUpdate)
        {
            this.LogMethodHeader("BatchJobDeleteAttachment");
            this.LogMethodParams(MethodParametersType.Request, "jobId", "[" + jobId + "]", "attachmentName", "[" + attachmentName + "]");

            ServiceResult result = null;
            authTicketUpdate = authTicket;

            try
            {
                AuthenticateUserAndUpdateTicket(authTicket, out authTicketUpdate);

                BatchHubService service = ServiceFactory.CreateService<BatchHubService>();
                service.RequestAuthorizationProvider += RequestAuthorizationProvider;
                service.RequestInfrastructureProvider += RequestInfrastructureProvider;
        
                string jobId_core = Convert.ToCore_String(jobId);
                // The attachment name is passed unchanged; matching it against existing
                // attachments happens in the engine.
                string attachmentName_core = Convert.ToCore_String(attachmentName);
                service.BatchJobDeleteAttachment(jobId_core, attachmentName_core);
            }
            catch (Exception ex)
            {
                LogException("BatchJobDeleteAttachment", ex);
                result = CreateServiceResultFailed(ex);
                LogServiceResult(result);
                return result;
            }

            result = CreateServiceResultPassed();
            LogServiceResult(result);
            this.LogMethodParams(MethodParametersType.Response);
            return result;
        }

        /// <summary>
        /// Lists the attachments of one job.
        /// </summary>
        [WebMethod(Description = "Gets information about the attachments of the job.")]
        public ServiceResult BatchJobGetAttachments([XmlElement("AuthTicket")] string authTicket, [XmlElement("JobId")] string jobId, [XmlElement("Attachments")] out BatchJobAttachmentInfo[] attachments, [XmlElement("AuthTicketUpdate")] out string authTicketUpdate)
        {
            this.LogMethodHeader("BatchJobGetAttachments");
            this.LogMethodParams(MethodParametersType.Request, "jobId", "[" + jobId + "]");

            ServiceResult result = null;
            authTicketUpdate = authTicket;
            attachments = null;

            try
            {
                AuthenticateUserAndUpdateTicket(authTicket, out authTicketUpdate);

                BatchHubService service = ServiceFactory.CreateService<BatchHubService>();
                service.RequestAuthorizationProvider += RequestAuthorizationProvider;
                service.RequestInfrastructureProvider += RequestInfrastructureProvider;
        
                string jobId_core = Convert.ToCore_String(jobId);
                RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobAttachmentInfo[] returnValue_core = service.BatchJobGetAttachments(jobId_core);
                // Each engine attachment is mapped to name, file name, content size and vault
                // name; a null engine array becomes an empty array.
                attachments = Convert.ToWS_Array_BatchJobAttachmentInfo(returnValue_core);
            }
            catch (Exception ex)
            {
                LogException("BatchJobGetAttachments", ex);
                result = CreateServiceResultFailed(ex);
                LogServiceResult(result);
                return result;
            }

            result = CreateServiceResultPassed();
            LogServiceResult(result);
            this.LogMethodParams(MethodParametersType.Response, "attachments", "<Array, " + (attachments == null ? "null" : "Length=" + attachments.Length.ToString()) + ">");
            return result;
        }

        /// <summary>
        /// Returns an HTTP/S GET URL for one attachment; per its description the call fails when
        /// the attachment is not in an HTTP/S vault.
        /// </summary>
        [WebMethod(Description = "Retrieves the URL (HTTP/S GET) for a batch job attachment. This method fails if the attachment is not stored in an HTTP/S Vault.")]
        public ServiceResult BatchJobGetAttachmentUrl([XmlElement("AuthTicket")] string authTicket, [XmlElement("JobId")] string jobId, [XmlElement("AttachmentName")] string attachmentName, [XmlElement("AttachmentUrl")] out string attachmentUrl, [XmlElement("AuthTicketUpdate")] out string authTicketUpdate)
        {
            this.LogMethodHeader("BatchJobGetAttachmentUrl");
            this.LogMethodParams(MethodParametersType.Request, "jobId", "[" + jobId + "]", "attachmentName", "[" + attachmentName + "]");

            ServiceResult result = null;
            authTicketUpdate = authTicket;
            attachmentUrl = null;

            try
            {
                AuthenticateUserAndUpdateTicket(authTicket, out authTicketUpdate);

                BatchHubService service = ServiceFactory.CreateService<BatchHubService>();
                service.RequestAuthorizationProvider += RequestAuthorizationProvider;
                service.RequestInfrastructureProvider += RequestInfrastructureProvider;
        
                string jobId_core = Convert.ToCore_String(jobId);
                string attachmentName_core = Convert.ToCore_String(attachmentName);
                string returnValue_core = service.BatchJobGetAttachmentUrl(jobId_core, attachmentName_core);
                // The URL string is copied directly, with no conversion helper.
                attachmentUrl = returnValue_core;
            }
            catch (Exception ex)
            {
                LogException("BatchJobGetAttachmentUrl", ex);
                result = CreateServiceResultFailed(ex);
                LogServiceResult(result);
                return result;
            }

            result = CreateServiceResultPassed();
            LogServiceResult(result);
            // The returned URL is logged in full.
            this.LogMethodParams(MethodParametersType.Response, "attachmentUrl", "[" + attachmentUrl + "]");
            return result;
        }

        /// <summary>
        /// Returns a job together with its property values in one call.
        /// </summary>
        [WebMethod(Description = "Retrieves detail information for a batch job.")]
        public ServiceResult BatchJobGetDetails([XmlElement("AuthTicket")] string authTicket, [XmlElement("JobId")] string jobId, [XmlElement("Job")] out BatchJobInfo job, [XmlElement("Properties")] out BatchJobPropertyInfo[] properties, [XmlElement("AuthTicketUpdate")] out string authTicketUpdate)
        {
            this.LogMethodHeader("BatchJobGetDetails");
            this.LogMethodParams(MethodParametersType.Request, "jobId", "[" + jobId + "]");

            ServiceResult result = null;
            authTicketUpdate = authTicket;
            job = null;
            properties = null;

            try
            {
                AuthenticateUserAndUpdateTicket(authTicket, out authTicketUpdate);

                BatchHubService service = ServiceFactory.CreateService<BatchHubService>();
                service.RequestAuthorizationProvider += RequestAuthorizationProvider;
                service.RequestInfrastructureProvider += RequestInfrastructureProvider;
        
                string jobId_core = Convert.ToCore_String(jobId);
                // Locals for the engine's two out values; they are null until the engine fills
                // them.
                RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobInfo processing_out_job_core = null;
                RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobPropertyInfo[] processing_out_properties_core = null;
                service.BatchJobGetDetails(jobId_core, out processing_out_job_core, out processing_out_properties_core);
                // A null job stays null, while a null property array becomes an empty one, so the
                // two outputs handle null differently.
                job = Convert.ToWS_BatchJobInfo(processing_out_job_core);
                properties = Convert.ToWS_Array_BatchJobPropertyInfo(processing_out_properties_core);
            }
            catch (Exception ex)
            {
                LogException("BatchJobGetDetails", ex);
                result = CreateServiceResultFailed(ex);
                LogServiceResult(result);
                return result;
            }

            result = CreateServiceResultPassed();
            LogServiceResult(result);
            // Logs whether the job is null and the property count.
            this.LogMethodParams(MethodParametersType.Response, "job", "<BatchJobInfo" + (job == null ? ", null" : "") + ">", "properties", "<Array, " + (properties == null ? "null" : "Length=" + properties.Length.ToString()) + ">");
            return result;
        }

        /// <summary>
        /// Returns jobs matching a filter, up to maxResults.
        /// </summary>
        [WebMethod(Description = "Retrieves a filtered list of jobs.")]
        public ServiceResult BatchJobGetList([XmlElement("AuthTicket")] string authTicket, [XmlElement("Filter")] BatchJobFilterInfo filter, [XmlElement("MaxResults")] int maxResults, [XmlElement("Jobs")] out BatchJobInfo[] jobs, [XmlElement("AuthTicketUpdate")] out string authTicketUpdate)
        {
            this.LogMethodHeader("BatchJobGetList");
            this.LogMethodParams(MethodParametersType.Request, "filter", "<BatchJobFilterInfo" + (filter == null ? ", null" : "") + ">", "maxResults", "[" + maxResults.ToString() + "]");

            ServiceResult result = null;
            authTicketUpdate = authTicket;
            jobs = null;

            try
            {
                AuthenticateUserAndUpdateTicket(authTicket, out authTicketUpdate);

                BatchHubService service = ServiceFactory.CreateService<BatchHubService>();
                service.RequestAuthorizationProvider += RequestAuthorizationProvider;
                service.RequestInfrastructureProvider += RequestInfrastructureProvider;
        
                // A null filter stays null rather than becoming an empty filter, so the engine
                // decides what no filter means.
                RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobFilterInfo filter_core = Convert.ToCore_BatchJobFilterInfo(filter);
                // maxResults is passed unchanged; no range check is made here, so zero or negative
                // values reach the engine as sent.
                int maxResults_core = Convert.ToCore_Int32(maxResults);
                RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobInfo[] returnValue_core = service.BatchJobGetList(filter_core, maxResults_core);
                jobs = Convert.ToWS_Array_BatchJobInfo(returnValue_core);
            }
            catch (Exception ex)
            {
                LogException("BatchJobGetList", ex);
                result = CreateServiceResultFailed(ex);
                LogServiceResult(result);
                return result;
            }

            result = CreateServiceResultPassed();
            LogServiceResult(result);
            this.LogMethodParams(MethodParametersType.Response, "jobs", "<Array, " + (jobs == null ? "null" : "Length=" + jobs.Length.ToString()) + ">");
            return result;
        }

        /// <summary>
        /// Reads the property values of one job.
        /// </summary>
        [WebMethod(Description = "Retrieves batch job property values.")]
        public ServiceResult BatchJobGetProperties([XmlElement("AuthTicket")] string authTicket, [XmlElement("JobId")] string jobId, [XmlElement("Properties")] out BatchJobPropertyInfo[] properties, [XmlElement("AuthTicketUpdate")] out string authTicketUpdate)
        {
            this.LogMethodHeader("BatchJobGetProperties");
            this.LogMethodParams(MethodParametersType.Request, "jobId", "[" + jobId + "]");

            ServiceResult result = null;
            authTicketUpdate = authTicket;
            properties = null;

            try
            {
                AuthenticateUserAndUpdateTicket(authTicket, out authTicketUpdate);

                BatchHubService service = ServiceFactory.CreateService<BatchHubService>();
                service.RequestAuthorizationProvider += RequestAuthorizationProvider;
                service.RequestInfrastructureProvider += RequestInfrastructureProvider;
        
                string jobId_core = Convert.ToCore_String(jobId);
                RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobPropertyInfo[] returnValue_core = service.BatchJobGetProperties(jobId_core);
                // Each property is copied with name, display name, value type, value string and
                // assigned flag; a null engine array becomes an empty one.
                properties = Convert.ToWS_Array_BatchJobPropertyInfo(returnValue_core);
            }
            catch (Exception ex)
            {
                LogException("BatchJobGetProperties", ex);
                result = CreateServiceResultFailed(ex);
                LogServiceResult(result);
                return result;
            }

            result = CreateServiceResultPassed();
            LogServiceResult(result);
            this.LogMethodParams(MethodParametersType.Response, "properties", "<Array, " + (properties == null ? "null" : "Length=" + properties.Length.ToString()) + ">");
            return result;
        }

        /// <summary>
        /// Reads the table property rows of one job.
        /// </summary>
        [WebMethod(Description = "Retrieves batch job table property values.")]
        public ServiceResult BatchJobGetTableProperties([XmlElement("AuthTicket")] string authTicket, [XmlElement("JobId")] string jobId, [XmlElement("TablePropertyRows")] out BatchJobTablePropertyRowInfo[] tablePropertyRows, [XmlElement("AuthTicketUpdate")] out string authTicketUpdate)
        {
            this.LogMethodHeader("BatchJobGetTableProperties");
            this.LogMethodParams(MethodParametersType.Request, "jobId", "[" + jobId + "]");

            ServiceResult result = null;
            authTicketUpdate = authTicket;
            tablePropertyRows = null;

            try
            {
                AuthenticateUserAndUpdateTicket(authTicket, out authTicketUpdate);

                BatchHubService service = ServiceFactory.CreateService<BatchHubService>();
                service.RequestAuthorizationProvider += RequestAuthorizationProvider;
                service.RequestInfrastructureProvider += RequestInfrastructureProvider;
        
                string jobId_core = Convert.ToCore_String(jobId);
                RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobTablePropertyRowInfo[] returnValue_core = service.BatchJobGetTableProperties(jobId_core);
                // Each row's Values array is converted with the property array converter, so a
                // table row is a list of property entries and a null row list becomes empty.
                tablePropertyRows = Convert.ToWS_Array_BatchJobTablePropertyRowInfo(returnValue_core);
            }
            catch (Exception ex)
            {
                LogException("BatchJobGetTableProperties", ex);
                result = CreateServiceResultFailed(ex);
                LogServiceResult(result);
                return result;
            }

            result = CreateServiceResultPassed();
            LogServiceResult(result);
            this.LogMethodParams(MethodParametersType.Response, "tablePropertyRows", "<Array, " + (tablePropertyRows == null ? "null" : "Length=" + tablePropertyRows.Length.ToString()) + ">");
            return result;
        }

        /// <summary>
        /// Runs a job query with a filter and a field list and returns one row per result with the
        /// requested values.
        /// </summary>
        [WebMethod(Description = "Performs a batch job (search) query with specified filter criteria and returns specified fields of the query result.")]
        public ServiceResult BatchJobQuery([XmlElement("AuthTicket")] string authTicket, [XmlElement("Filter")] BatchJobFilterInfo filter, [XmlElement("Fields")] BatchJobQueryFieldInfo[] fields, [XmlElement("Offset")] int offset, [XmlElement("MaxResults")] int maxResults, [XmlElement("Rows")] out BatchJobQueryResultRowInfo[] rows, [XmlElement("AuthTicketUpdate")] out string authTicketUpdate)
        {
            this.LogMethodHeader("BatchJobQuery");
            // Logs whether the filter is null, the field count, and both paging numbers.
            this.LogMethodParams(MethodParametersType.Request, "filter", "<BatchJobFilterInfo" + (filter == null ? ", null" : "") + ">", "fields", "<Array, " + (fields == null ? "null" : "Length=" + fields.Length.ToString()) + ">", "offset", "[" + offset.ToString() + "]", "maxResults", "[" + maxResults.ToString() + "]");

            ServiceResult result = null;
            authTicketUpdate = authTicket;
            rows = null;

            try
            {
                AuthenticateUserAndUpdateTicket(authTicket, out authTicketUpdate);

                BatchHubService service = ServiceFactory.CreateService<BatchHubService>();
                service.RequestAuthorizationProvider += RequestAuthorizationProvider;
                service.RequestInfrastructureProvider += RequestInfrastructureProvider;
        
                RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobFilterInfo filter_core = Convert.ToCore_BatchJobFilterInfo(filter);
                // A null field list becomes an empty array; each field carries type, property
                // name, sort priority and sort order, and unmapped enum values throw.
                RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobQueryFieldInfo[] fields_core = Convert.ToCore_Array_BatchJobQueryFieldInfo(fields);
                // Offset and maxResults go to the engine unchanged; for example offset 50 with
                // maxResults 25 asks the engine for the block after the first 50 results.
                int offset_core = Convert.ToCore_Int32(offset);
                int maxResults_core = Convert.ToCore_Int32(maxResults);
                RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobQueryResultRowInfo[] returnValue_core = service.BatchJobQuery(filter_core, fields_core, offset_core, maxResults_core);
                // Each result row holds a string array of values; a null row value array becomes
                // empty.
                rows = Convert.ToWS_Array_BatchJobQueryResultRowInfo(returnValue_core);
            }
            catch (Exception ex)
            {
                LogException("BatchJobQuery", ex);
                result = CreateServiceResultFailed(ex);
                LogServiceResult(result);
                return result;
            }

            result = CreateServiceResultPassed();
            LogServiceResult(result);
            this.LogMethodParams(MethodParametersType.Response, "rows", "<Array, " + (rows == null ? "null" : "Length=" + rows.Length.ToString()) + ">");
            return result;
        }

        /// <summary>
        /// Returns the whole content of one attachment in a single byte array.
        /// </summary>
        [WebMethod(Description = "Retrieves the content of a batch job attachment.")]
        public ServiceResult BatchJobReadAttachment([XmlElement("AuthTicket")] string authTicket, [XmlElement("JobId")] string jobId, [XmlElement("AttachmentName")] string attachmentName, [XmlElement("AttachmentContent")] out byte[] attachmentContent, [XmlElement("AuthTicketUpdate")] out string authTicketUpdate)
        {
            this.LogMethodHeader("BatchJobReadAttachment");
            this.LogMethodParams(MethodParametersType.Request, "jobId", "[" + jobId + "]", "attachmentName", "[" + attachmentName + "]");

            ServiceResult result = null;
            authTicketUpdate = authTicket;
            attachmentContent = null;

            try
            {
                AuthenticateUserAndUpdateTicket(authTicket, out authTicketUpdate);

                BatchHubService service = ServiceFactory.CreateService<BatchHubService>();
                service.RequestAuthorizationProvider += RequestAuthorizationProvider;
                service.RequestInfrastructureProvider += RequestInfrastructureProvider;
        
                string jobId_core = Convert.ToCore_String(jobId);
                string attachmentName_core = Convert.ToCore_String(attachmentName);
                byte[] returnValue_core = service.BatchJobReadAttachment(jobId_core, attachmentName_core);
                // Null content becomes an empty array; otherwise the engine's array is returned as
                // the same array reference.
                attachmentContent = Convert.ToWS_Array_Byte(returnValue_core);
            }
            catch (Exception ex)
            {
                LogException("BatchJobReadAttachment", ex);
                result = CreateServiceResultFailed(ex);
                LogServiceResult(result);
                return result;
            }

            result = CreateServiceResultPassed();
            LogServiceResult(result);
            // Only the content length is logged, not the bytes.
            this.LogMethodParams(MethodParametersType.Response, "attachmentContent", "<Array, " + (attachmentContent == null ? "null" : "Length=" + attachmentContent.Length.ToString()) + ">");
            return result;
        }

        /// <summary>
        /// Returns the job's log text.
        /// </summary>
        [WebMethod(Description = "Reads text from the batch job log.")]
        public ServiceResult BatchJobReadLog([XmlElement("AuthTicket")] string authTicket, [XmlElement("JobId")] string jobId, [XmlElement("LogText")] out string logText, [XmlElement("AuthTicketUpdate")] out string authTicketUpdate)
        {
            this.LogMethodHeader("BatchJobReadLog");
            this.LogMethodParams(MethodParametersType.Request, "jobId", "[" + jobId + "]");

            ServiceResult result = null;
            authTicketUpdate = authTicket;
            logText = null;

            try
            {
                AuthenticateUserAndUpdateTicket(authTicket, out authTicketUpdate);

                BatchHubService service = ServiceFactory.CreateService<BatchHubService>();
                service.RequestAuthorizationProvider += RequestAuthorizationProvider;
                service.RequestInfrastructureProvider += RequestInfrastructureProvider;
        
                string jobId_core = Convert.ToCore_String(jobId);
                string returnValue_core = service.BatchJobReadLog(jobId_core);
                // Copied directly without a conversion helper, so a null log text stays null.
                logText = returnValue_core;
            }
            catch (Exception ex)
            {
                LogException("BatchJobReadLog", ex);
                result = CreateServiceResultFailed(ex);
                LogServiceResult(result);
                return result;
            }

            result = CreateServiceResultPassed();
            LogServiceResult(result);
            // The full log text is written to the debug log.
            this.LogMethodParams(MethodParametersType.Response, "logText", "[" + logText + "]");
            return result;
        }

        /// <summary>
        /// A worker asks for the next job from a queue, optionally limited to one lane, waiting up
        /// to the given timeout; jobReceived tells whether a job came back.
        /// </summary>
        [WebMethod(Description = "Receives job from queue to be processed by a batch worker.")]
        public ServiceResult BatchJobReceive([XmlElement("AuthTicket")] string authTicket, [XmlElement("QueueName")] string queueName, [XmlElement("FilterLane")] bool filterLane, [XmlElement("Lane")] long lane, [XmlElement("WorkerName")] string workerName, [XmlElement("Timeout")] int timeout, [XmlElement("JobReceived")] out bool jobReceived, [XmlElement("Job")] out BatchJobInfo job, [XmlElement("AuthTicketUpdate")] out string authTicketUpdate)
        {
            this.LogMethodHeader("BatchJobReceive");
            this.LogMethodParams(MethodParametersType.Request, "queueName", "[" + queueName + "]", "filterLane", "[" + filterLane.ToString() + "]", "lane", "[" + lane.ToString() + "]", "workerName", "[" + workerName + "]", "timeout", "[" + timeout.ToString() + "]");

            ServiceResult result = null;
            authTicketUpdate = authTicket;
            // Both outputs are set before the try, so any failure reports no job received and no
            // job.
            jobReceived = false;
            job = null;

            try
            {
                AuthenticateUserAndUpdateTicket(authTicket, out authTicketUpdate);

                BatchHubService service = ServiceFactory.CreateService<BatchHubService>();
                service.RequestAuthorizationProvider += RequestAuthorizationProvider;
                service.RequestInfrastructureProvider += RequestInfrastructureProvider;
        
                string queueName_core = Convert.ToCore_String(queueName);
                bool filterLane_core = Convert.ToCore_Boolean(filterLane);
                long lane_core = Convert.ToCore_Int64(lane);
                string workerName_core = Convert.ToCore_String(workerName);
                int timeout_core = Convert.ToCore_Int32(timeout);
                // Locals for the engine's out values, initialized so they have values before the
                // call.
                bool processing_out_jobReceived_core = false;
                RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobInfo processing_out_job_core = null;
                // The lane is passed even when filterLane is false; interpreting the flag and the
                // timeout is left to the engine.
                service.BatchJobReceive(queueName_core, filterLane_core, lane_core, workerName_core, timeout_core, out processing_out_jobReceived_core, out processing_out_job_core);
                jobReceived = Convert.ToWS_Boolean(processing_out_jobReceived_core);
                // The flag and the job are converted independently; a null job stays null whatever
                // the flag says.
                job = Convert.ToWS_BatchJobInfo(processing_out_job_core);
            }
            catch (Exception ex)
            {
                LogException("BatchJobReceive", ex);
                result = CreateServiceResultFailed(ex);
                LogServiceResult(result);
                return result;
            }

            result = CreateServiceResultPassed();
            LogServiceResult(result);
            // Logs the flag and whether a job is present.
            this.LogMethodParams(MethodParametersType.Response, "jobReceived", "[" + jobReceived.ToString() + "]", "job", "<BatchJobInfo" + (job == null ? ", null" : "") + ">");
            return result;
        }

        /// <summary>
        /// Changes a job's priority.
        /// </summary>
        [WebMethod(Description = "Reprioritizes a job.")]
        public ServiceResult BatchJobReprioritize([XmlElement("AuthTicket")] string authTicket, [XmlElement("JobId")] string jobId, [XmlElement("Priority")] BatchJobPriority priority, [XmlElement("AuthTicketUpdate")] out string authTicketUpdate)
        {
            this.LogMethodHeader("BatchJobReprioritize");
            this.LogMethodParams(MethodParametersType.Request, "jobId", "[" + jobId + "]", "priority", "[" + priority.ToString() + "]");

            ServiceResult result = null;
            authTicketUpdate = authTicket;

            try
            {
                AuthenticateUserAndUpdateTicket(authTicket, out authTicketUpdate);

                BatchHubService service = ServiceFactory.CreateService<BatchHubService>();
                service.RequestAuthorizationProvider += RequestAuthorizationProvider;
                service.RequestInfrastructureProvider += RequestInfrastructureProvider;
        
                string jobId_core = Convert.ToCore_String(jobId);
                // Only VeryLow, Low, Normal, High and VeryHigh convert; any other value throws
                // ArgumentException and the call fails in the Other category.
                RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobPriority priority_core = Convert.ToCore_BatchJobPriority(priority);
                service.BatchJobReprioritize(jobId_core, priority_core);
            }
            catch (Exception ex)
            {
                LogException("BatchJobReprioritize", ex);
                result = CreateServiceResultFailed(ex);
                LogServiceResult(result);
                return result;
            }

            result = CreateServiceResultPassed();
            LogServiceResult(result);
            this.LogMethodParams(MethodParametersType.Response);
            return result;
        }

        /// <summary>
        /// Resubmits an already processed or completed job, recording the submitter name.
        /// </summary>
        [WebMethod(Description = "Resubmits an already processed or completed job.")]
        public ServiceResult BatchJobResubmit([XmlElement("AuthTicket")] string authTicket, [XmlElement("JobId")] string jobId, [XmlElement("SubmittedBy")] string submittedBy, [XmlElement("AuthTicketUpdate")] out string authTicketUpdate)
        {
            this.LogMethodHeader("BatchJobResubmit");
            this.LogMethodParams(MethodParametersType.Request, "jobId", "[" + jobId + "]", "submittedBy", "[" + submittedBy + "]");

            ServiceResult result = null;
            authTicketUpdate = authTicket;

            try
            {
                AuthenticateUserAndUpdateTicket(authTicket, out authTicketUpdate);

                BatchHubService service = ServiceFactory.CreateService<BatchHubService>();
                service.RequestAuthorizationProvider += RequestAuthorizationProvider;
                service.RequestInfrastructureProvider += RequestInfrastructureProvider;
        
                string jobId_core = Convert.ToCore_String(jobId);
                // The submitter name is the caller-supplied string, passed unchanged.
                string submittedBy_core = Convert.ToCore_String(submittedBy);
                service.BatchJobResubmit(jobId_core, submittedBy_core);
            }
            catch (Exception ex)
            {
                LogException("BatchJobResubmit", ex);
                result = CreateServiceResultFailed(ex);
                LogServiceResult(result);
                return result;
            }

            result = CreateServiceResultPassed();
            LogServiceResult(result);
            this.LogMethodParams(MethodParametersType.Response);
            return result;
        }

        /// <summary>
        /// Replaces a job's description.
        /// </summary>
        [WebMethod(Description = "Updates the description of a job.")]
        public ServiceResult BatchJobSetDescription([XmlElement("AuthTicket")] string authTicket, [XmlElement("JobId")] string jobId, [XmlElement("Description")] string description, [XmlElement("AuthTicketUpdate")] out string authTicketUpdate)
        {
            this.LogMethodHeader("BatchJobSetDescription");
            this.LogMethodParams(MethodParametersType.Request, "jobId", "[" + jobId + "]", "description", "[" + description + "]");

            ServiceResult result = null;
            authTicketUpdate = authTicket;

            try
            {
                AuthenticateUserAndUpdateTicket(authTicket, out authTicketUpdate);

                BatchHubService service = ServiceFactory.CreateService<BatchHubService>();
                service.RequestAuthorizationProvider += RequestAuthorizationProvider;
                service.RequestInfrastructureProvider += RequestInfrastructureProvider;
        
                string jobId_core = Convert.ToCore_String(jobId);
                // Passed unchanged; a null description reaches the engine as null.
                string description_core = Convert.ToCore_String(description);
                service.BatchJobSetDescription(jobId_core, description_core);
            }
            catch (Exception ex)
            {
                LogException("BatchJobSetDescription", ex);
                result = CreateServiceResultFailed(ex);
                LogServiceResult(result);
                return result;
            }

            result = CreateServiceResultPassed();
            LogServiceResult(result);
            this.LogMethodParams(MethodParametersType.Response);
            return result;
        }

        /// <summary>
        /// Writes property values for a job.
        /// </summary>
        [WebMethod(Description = "Sets batch job property values.")]
        public ServiceResult BatchJobSetProperties([XmlElement("AuthTicket")] string authTicket, [XmlElement("JobId")] string jobId, [XmlElement("Properties")] BatchJobPropertyInfo[] properties, [XmlElement("AuthTicketUpdate")] out string authTicketUpdate)
        {
            this.LogMethodHeader("BatchJobSetProperties");
            this.LogMethodParams(MethodParametersType.Request, "jobId", "[" + jobId + "]", "properties", "<Array, " + (properties == null ? "null" : "Length=" + properties.Length.ToString()) + ">");

            ServiceResult result = null;
            authTicketUpdate = authTicket;

            try
            {
                AuthenticateUserAndUpdateTicket(authTicket, out authTicketUpdate);

                BatchHubService service = ServiceFactory.CreateService<BatchHubService>();
                service.RequestAuthorizationProvider += RequestAuthorizationProvider;
                service.RequestInfrastructureProvider += RequestInfrastructureProvider;
        
                string jobId_core = Convert.ToCore_String(jobId);
                // A null array becomes empty; each element is converted with its value type, and a
                // null element stays null in the converted array.
                RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobPropertyInfo[] properties_core = Convert.ToCore_Array_BatchJobPropertyInfo(properties);
                service.BatchJobSetProperties(jobId_core, properties_core);
            }
            catch (Exception ex)
            {
                LogException("BatchJobSetProperties", ex);
                result = CreateServiceResultFailed(ex);
                LogServiceResult(result);
                return result;
            }

            result = CreateServiceResultPassed();
            LogServiceResult(result);
            this.LogMethodParams(MethodParametersType.Response);
            return result;
        }

        /// <summary>
        /// Writes table property rows for a job.
        /// </summary>
        [WebMethod(Description = "Sets batch job property values.")]
        public ServiceResult BatchJobSetTableProperties([XmlElement("AuthTicket")] string authTicket, [XmlElement("JobId")] string jobId, [XmlElement("TablePropertyRows")] BatchJobTablePropertyRowInfo[] tablePropertyRows, [XmlElement("AuthTicketUpdate")] out string authTicketUpdate)
        {
            this.LogMethodHeader("BatchJobSetTableProperties");
            this.LogMethodParams(MethodParametersType.Request, "jobId", "[" + jobId + "]", "tablePropertyRows", "<Array, " + (tablePropertyRows == null ? "null" : "Length=" + tablePropertyRows.Length.ToString()) + ">");

            ServiceResult result = null;
            authTicketUpdate = authTicket;

            try
            {
                AuthenticateUserAndUpdateTicket(authTicket, out authTicketUpdate);

                BatchHubService service = ServiceFactory.CreateService<BatchHubService>();
                service.RequestAuthorizationProvider += RequestAuthorizationProvider;
                service.RequestInfrastructureProvider += RequestInfrastructureProvider;
        
                string jobId_core = Convert.ToCore_String(jobId);
                // A null row list becomes empty, and each row's values are converted as a property
                // array.
                RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobTablePropertyRowInfo[] tablePropertyRows_core = Convert.ToCore_Array_BatchJobTablePropertyRowInfo(tablePropertyRows);
                service.BatchJobSetTableProperties(jobId_core, tablePropertyRows_core);
            }
            catch (Exception ex)
            {
                LogException("BatchJobSetTableProperties", ex);
                result = CreateServiceResultFailed(ex);
                LogServiceResult(result);
                return result;
            }

            result = CreateServiceResultPassed();
            LogServiceResult(result);
            this.LogMethodParams(MethodParametersType.Response);
            return result;
        }

        /// <summary>
        /// Submits a job created with the deferred-submit option to its queue.
        /// </summary>
        [WebMethod(Description = "Submits a batch job to the processing queue. Use this method to submit an inactive job that has been created with the 'deferred submit' option.")]
        public ServiceResult BatchJobSubmit([XmlElement("AuthTicket")] string authTicket, [XmlElement("JobId")] string jobId, [XmlElement("SubmittedBy")] string submittedBy, [XmlElement("AuthTicketUpdate")] out string authTicketUpdate)
        {
            this.LogMethodHeader("BatchJobSubmit");
            this.LogMethodParams(MethodParametersType.Request, "jobId", "[" + jobId + "]", "submittedBy", "[" + submittedBy + "]");

            ServiceResult result = null;
            authTicketUpdate = authTicket;

            try
            {
                AuthenticateUserAndUpdateTicket(authTicket, out authTicketUpdate);

                BatchHubService service = ServiceFactory.CreateService<BatchHubService>();
                service.RequestAuthorizationProvider += RequestAuthorizationProvider;
                service.RequestInfrastructureProvider += RequestInfrastructureProvider;
        
                string jobId_core = Convert.ToCore_String(jobId);
                // The submitter name is the caller-supplied string, passed unchanged.
                string submittedBy_core = Convert.ToCore_String(submittedBy);
                service.BatchJobSubmit(jobId_core, submittedBy_core);
            }
            catch (Exception ex)
            {
                LogException("BatchJobSubmit", ex);
                result = CreateServiceResultFailed(ex);
                LogServiceResult(result);
                return result;
            }

            result = CreateServiceResultPassed();
            LogServiceResult(result);
            this.LogMethodParams(MethodParametersType.Response);
            return result;
        }

        /// <summary>
        /// Moves a job to another lane.
        /// </summary>
        [WebMethod(Description = "Switches a job to another lane.")]
        public ServiceResult BatchJobSwitchLane([XmlElement("AuthTicket")] string authTicket, [XmlElement("JobId")] string jobId, [XmlElement("Lane")] long lane, [XmlElement("AuthTicketUpdate")] out string authTicketUpdate)
        {
            this.LogMethodHeader("BatchJobSwitchLane");
            this.LogMethodParams(MethodParametersType.Request, "jobId", "[" + jobId + "]", "lane", "[" + lane.ToString() + "]");

            ServiceResult result = null;
            authTicketUpdate = authTicket;

            try
            {
                AuthenticateUserAndUpdateTicket(authTicket, out authTicketUpdate);

                BatchHubService service = ServiceFactory.CreateService<BatchHubService>();
                service.RequestAuthorizationProvider += RequestAuthorizationProvider;
                service.RequestInfrastructureProvider += RequestInfrastructureProvider;
        
                string jobId_core = Convert.ToCore_String(jobId);
                // The lane number is passed unchanged; whether it is valid is decided by the
                // engine.
                long lane_core = Convert.ToCore_Int64(lane);
                service.BatchJobSwitchLane(jobId_core, lane_core);
            }
            catch (Exception ex)
            {
                LogException("BatchJobSwitchLane", ex);
                result = CreateServiceResultFailed(ex);
                LogServiceResult(result);
                return result;
            }

            result = CreateServiceResultPassed();
            LogServiceResult(result);
            this.LogMethodParams(MethodParametersType.Response);
            return result;
        }

        /// <summary>
        /// Lists every queue.
        /// </summary>
        [WebMethod(Description = "Retrieves all available queues.")]
        public ServiceResult BatchQueueGetList([XmlElement("AuthTicket")] string authTicket, [XmlElement("Queues")] out BatchQueueInfo[] queues, [XmlElement("AuthTicketUpdate")] out string authTicketUpdate)
        {
            this.LogMethodHeader("BatchQueueGetList");
            this.LogMethodParams(MethodParametersType.Request);

            ServiceResult result = null;
            authTicketUpdate = authTicket;
            queues = null;

            try
            {
                AuthenticateUserAndUpdateTicket(authTicket, out authTicketUpdate);

                BatchHubService service = ServiceFactory.CreateService<BatchHubService>();
                service.RequestAuthorizationProvider += RequestAuthorizationProvider;
                service.RequestInfrastructureProvider += RequestInfrastructureProvider;
        
                RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchQueueInfo[] returnValue_core = service.BatchQueueGetList();
                // Each queue is mapped to name, display name and description; a null engine array
                // becomes empty.
                queues = Convert.ToWS_Array_BatchQueueInfo(returnValue_core);
            }
            catch (Exception ex)
            {
                LogException("BatchQueueGetList", ex);
                result = CreateServiceResultFailed(ex);
                LogServiceResult(result);
                return result;
            }

            result = CreateServiceResultPassed();
            LogServiceResult(result);
            this.LogMethodParams(MethodParametersType.Response, "queues", "<Array, " + (queues == null ? "null" : "Length=" + queues.Length.ToString()) + ">");
            return result;
        }

        /// <summary>
        /// Returns the list of properties a job in the named queue can carry.
        /// </summary>
        [WebMethod(Description = "Retrieves list of all properties available for the specified queue.")]
        public ServiceResult BatchQueueGetPropertyTemplate([XmlElement("AuthTicket")] string authTicket, [XmlElement("QueueName")] string queueName, [XmlElement("PropertyTemplate")] out BatchJobPropertyInfo[] propertyTemplate, [XmlElement("AuthTicketUpdate")] out string authTicketUpdate)
        {
            this.LogMethodHeader("BatchQueueGetPropertyTemplate");
            this.LogMethodParams(MethodParametersType.Request, "queueName", "[" + queueName + "]");

            ServiceResult result = null;
            authTicketUpdate = authTicket;
            propertyTemplate = null;

            try
            {
                AuthenticateUserAndUpdateTicket(authTicket, out authTicketUpdate);

                BatchHubService service = ServiceFactory.CreateService<BatchHubService>();
                service.RequestAuthorizationProvider += RequestAuthorizationProvider;
                service.RequestInfrastructureProvider += RequestInfrastructureProvider;
        
                string queueName_core = Convert.ToCore_String(queueName);
                RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobPropertyInfo[] returnValue_core = service.BatchQueueGetPropertyTemplate(queueName_core);
                // The template comes back as property infos, converted like job properties; a null
                // array becomes empty.
                propertyTemplate = Convert.ToWS_Array_BatchJobPropertyInfo(returnValue_core);
            }
            catch (Exception ex)
            {
                LogException("BatchQueueGetPropertyTemplate", ex);
                result = CreateServiceResultFailed(ex);
                LogServiceResult(result);
                return result;
            }

            result = CreateServiceResultPassed();
            LogServiceResult(result);
            this.LogMethodParams(MethodParametersType.Response, "propertyTemplate", "<Array, " + (propertyTemplate == null ? "null" : "Length=" + propertyTemplate.Length.ToString()) + ">");
            return result;
        }

        /// <summary>
        /// Returns a template row for table properties of the named queue.
        /// </summary>
        [WebMethod(Description = "Retrieves a template row that contains all table properties available for the specified queue.")]
        public ServiceResult BatchQueueGetTablePropertyTemplateRow([XmlElement("AuthTicket")] string authTicket, [XmlElement("QueueName")] string queueName, [XmlElement("TablePropertyTemplate")] out BatchJobPropertyInfo[] tablePropertyTemplate, [XmlElement("AuthTicketUpdate")] out string authTicketUpdate)
        {
            this.LogMethodHeader("BatchQueueGetTablePropertyTemplateRow");
            this.LogMethodParams(MethodParametersType.Request, "queueName", "[" + queueName + "]");

            ServiceResult result = null;
            authTicketUpdate = authTicket;
            tablePropertyTemplate = null;

            try
            {
                AuthenticateUserAndUpdateTicket(authTicket, out authTicketUpdate);

                BatchHubService service = ServiceFactory.CreateService<BatchHubService>();
                service.RequestAuthorizationProvider += RequestAuthorizationProvider;
                service.RequestInfrastructureProvider += RequestInfrastructureProvider;
        
                string queueName_core = Convert.ToCore_String(queueName);
                RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobPropertyInfo[] returnValue_core = service.BatchQueueGetTablePropertyTemplateRow(queueName_core);
                // The row is returned as a plain property info array, not as a row type, and is
                // converted with the property array converter.
                tablePropertyTemplate = Convert.ToWS_Array_BatchJobPropertyInfo(returnValue_core);
            }
            catch (Exception ex)
            {
                LogException("BatchQueueGetTablePropertyTemplateRow", ex);
                result = CreateServiceResultFailed(ex);
                LogServiceResult(result);
                return result;
            }

            result = CreateServiceResultPassed();
            LogServiceResult(result);
            this.LogMethodParams(MethodParametersType.Response, "tablePropertyTemplate", "<Array, " + (tablePropertyTemplate == null ? "null" : "Length=" + tablePropertyTemplate.Length.ToString()) + ">");
            return result;
        }

        /// <summary>
        /// Lists the time zones the scheduling accepts.
        /// </summary>
        [WebMethod(Description = "Lists time zones which can be used for scheduling.")]
        public ServiceResult BatchQueueListAvailableTimeZones([XmlElement("AuthTicket")] string authTicket, [XmlElement("AvailableTimeZones")] out BatchScheduleTimeZoneInfo[] availableTimeZones, [XmlElement("AuthTicketUpdate")] out string authTicketUpdate)
        {
            this.LogMethodHeader("BatchQueueListAvailableTimeZones");
            this.LogMethodParams(MethodParametersType.Request);

            ServiceResult result = null;
            authTicketUpdate = authTicket;
            availableTimeZones = null;

            try
            {
                AuthenticateUserAndUpdateTicket(authTicket, out authTicketUpdate);

                BatchHubService service = ServiceFactory.CreateService<BatchHubService>();
                service.RequestAuthorizationProvider += RequestAuthorizationProvider;
                service.RequestInfrastructureProvider += RequestInfrastructureProvider;
        
                RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchScheduleTimeZoneInfo[] returnValue_core = service.BatchQueueListAvailableTimeZones();
                // Each entry is mapped to a time zone id and display name; a null engine array
                // becomes empty.
                availableTimeZones = Convert.ToWS_Array_BatchScheduleTimeZoneInfo(returnValue_core);
            }
            catch (Exception ex)
            {
                LogException("BatchQueueListAvailableTimeZones", ex);
                result = CreateServiceResultFailed(ex);
                LogServiceResult(result);
                return result;
            }

            result = CreateServiceResultPassed();
            LogServiceResult(result);
            this.LogMethodParams(MethodParametersType.Response, "availableTimeZones", "<Array, " + (availableTimeZones == null ? "null" : "Length=" + availableTimeZones.Length.ToString()) + ">");
            return result;
        }

        /// <summary>
        /// Turns off scheduling for the named queue.
        /// </summary>
        [WebMethod(Description = "Disables scheduling for the queue.")]
        public ServiceResult BatchQueueLockScheduling([XmlElement("AuthTicket")] string authTicket, [XmlElement("QueueName")] string queueName, [XmlElement("AuthTicketUpdate")] out string authTicketUpdate)
        {
            this.LogMethodHeader("BatchQueueLockScheduling");
            this.LogMethodParams(MethodParametersType.Request, "queueName", "[" + queueName + "]");

            ServiceResult result = null;
            authTicketUpdate = authTicket;

            try
            {
                AuthenticateUserAndUpdateTicket(authTicket, out authTicketUpdate);

                BatchHubService service = ServiceFactory.CreateService<BatchHubService>();
                service.RequestAuthorizationProvider += RequestAuthorizationProvider;
                service.RequestInfrastructureProvider += RequestInfrastructureProvider;
        
                string queueName_core = Convert.ToCore_String(queueName);
                // No value is returned; success shows only through the passing result.
                service.BatchQueueLockScheduling(queueName_core);
            }
            catch (Exception ex)
            {
                LogException("BatchQueueLockScheduling", ex);
                result = CreateServiceResultFailed(ex);
                LogServiceResult(result);
                return result;
            }

            result = CreateServiceResultPassed();
            LogServiceResult(result);
            this.LogMethodParams(MethodParametersType.Response);
            return result;
        }

        /// <summary>
        /// Turns scheduling back on for the named queue.
        /// </summary>
        [WebMethod(Description = "Enables scheduling for the queue.")]
        public ServiceResult BatchQueueUnlockScheduling([XmlElement("AuthTicket")] string authTicket, [XmlElement("QueueName")] string queueName, [XmlElement("AuthTicketUpdate")] out string authTicketUpdate)
        {
            this.LogMethodHeader("BatchQueueUnlockScheduling");
            this.LogMethodParams(MethodParametersType.Request, "queueName", "[" + queueName + "]");

            ServiceResult result = null;
            authTicketUpdate = authTicket;

            try
            {
                AuthenticateUserAndUpdateTicket(authTicket, out authTicketUpdate);

                BatchHubService service = ServiceFactory.CreateService<BatchHubService>();
                service.RequestAuthorizationProvider += RequestAuthorizationProvider;
                service.RequestInfrastructureProvider += RequestInfrastructureProvider;
        
                string queueName_core = Convert.ToCore_String(queueName);
                // The counterpart of BatchQueueLockScheduling; same conversion and result
                // handling.
                service.BatchQueueUnlockScheduling(queueName_core);
            }
            catch (Exception ex)
            {
                LogException("BatchQueueUnlockScheduling", ex);
                result = CreateServiceResultFailed(ex);
                LogServiceResult(result);
                return result;
            }

            result = CreateServiceResultPassed();
            LogServiceResult(result);
            this.LogMethodParams(MethodParametersType.Response);
            return result;
        }

        /// <summary>
        /// Lists the known workers.
        /// </summary>
        [WebMethod(Description = "Retrieves the list of workers.")]
        public ServiceResult BatchWorkerGetList([XmlElement("AuthTicket")] string authTicket, [XmlElement("Workers")] out BatchWorkerInfo[] workers, [XmlElement("AuthTicketUpdate")] out string authTicketUpdate)
        {
            this.LogMethodHeader("BatchWorkerGetList");
            this.LogMethodParams(MethodParametersType.Request);

            ServiceResult result = null;
            authTicketUpdate = authTicket;
            workers = null;

            try
            {
                AuthenticateUserAndUpdateTicket(authTicket, out authTicketUpdate);

                BatchHubService service = ServiceFactory.CreateService<BatchHubService>();
                service.RequestAuthorizationProvider += RequestAuthorizationProvider;
                service.RequestInfrastructureProvider += RequestInfrastructureProvider;
        
                RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchWorkerInfo[] returnValue_core = service.BatchWorkerGetList();
                // Each worker is mapped to name, description, notification interval text and
                // last-active time, which is relabelled as UTC on the way out.
                workers = Convert.ToWS_Array_BatchWorkerInfo(returnValue_core);
            }
            catch (Exception ex)
            {
                LogException("BatchWorkerGetList", ex);
                result = CreateServiceResultFailed(ex);
                LogServiceResult(result);
                return result;
            }

            result = CreateServiceResultPassed();
            LogServiceResult(result);
            this.LogMethodParams(MethodParametersType.Response, "workers", "<Array, " + (workers == null ? "null" : "Length=" + workers.Length.ToString()) + ">");
            return result;
        }

        /// <summary>
        /// Updates the worker's LastActive time; per its description, a worker calls this during
        /// long jobs so its health status stays current.
        /// </summary>
        [WebMethod(Description = "Updates the LastActive timestamp of the worker. Use this method while processing a long-running batch job to keep the health status of the worker green.")]
        public ServiceResult BatchWorkerNotify([XmlElement("AuthTicket")] string authTicket, [XmlElement("WorkerName")] string workerName, [XmlElement("AuthTicketUpdate")] out string authTicketUpdate)
        {
            this.LogMethodHeader("BatchWorkerNotify");
            this.LogMethodParams(MethodParametersType.Request, "workerName", "[" + workerName + "]");

            ServiceResult result = null;
            authTicketUpdate = authTicket;

            try
            {
                AuthenticateUserAndUpdateTicket(authTicket, out authTicketUpdate);

                BatchHubService service = ServiceFactory.CreateService<BatchHubService>();
                service.RequestAuthorizationProvider += RequestAuthorizationProvider;
                service.RequestInfrastructureProvider += RequestInfrastructureProvider;
        
                string workerName_core = Convert.ToCore_String(workerName);
                // The worker name is passed unchanged; no other data goes with the notification.
                service.BatchWorkerNotify(workerName_core);
            }
            catch (Exception ex)
            {
                LogException("BatchWorkerNotify", ex);
                result = CreateServiceResultFailed(ex);
                LogServiceResult(result);
                return result;
            }

            result = CreateServiceResultPassed();
            LogServiceResult(result);
            this.LogMethodParams(MethodParametersType.Response);
            return result;
        }
    }
    #endregion
}
