/*
 * Holds the per-queue setup shared by the typed queues: the constructor validates the queue name
 * and loads its entry from BatchProcessingConfig, and IsRemote reads that entry's mode.
 * ExecuteService runs a delegate against the in-process engine service. It takes the instance from
 * the web adapter when an HttpContext exists and otherwise opens a repository scope around the
 * call. ExecuteWebService creates a new web-service client for the configured URL, attaches an AES
 * ticket valid for 24 hours and runs the delegate on it. The remaining methods translate between
 * service-interface and engine types, by casting enums or copying fields one by one.
 */
using System;

using RaltaDor.IceNet.Domain.BatchProcessing.Engine;
using RaltaDor.IceNet.Sdk.Implementation;
using RaltaDor.IceNet.Sdk;
using RaltaDor.IceNet.Sdk.Service;
using RaltaDor.IceNet.Web.Service;
using RaltaDor.IceNet.Domain.BatchProcessing.Service.Interface;
using BatchProcessingService = RaltaDor.IceNet.Domain.BatchProcessing.Engine.Service.BatchProcessingService;
using ServiceJobPriority = RaltaDor.IceNet.Domain.BatchProcessing.Engine.Service.JobPriority;
using ServiceJobStatus = RaltaDor.IceNet.Domain.BatchProcessing.Engine.Service.JobStatus;
using ServiceJobResultStatus = RaltaDor.IceNet.Domain.BatchProcessing.Engine.Service.JobResultStatus;
using ServiceJobCompletionStatus = RaltaDor.IceNet.Domain.BatchProcessing.Engine.Service.JobCompletionStatus;
using ServiceJobResult = RaltaDor.IceNet.Domain.BatchProcessing.Engine.Service.JobResult;
using ServiceJobDefinition = RaltaDor.IceNet.Domain.BatchProcessing.Engine.Service.JobDefinition;
using ServiceJobStatusInfo = RaltaDor.IceNet.Domain.BatchProcessing.Engine.Service.JobStatusInfo;
using ServiceJobProperties = RaltaDor.IceNet.Domain.BatchProcessing.Engine.Service.JobProperties;

using RaltaDor.IceNet.Domain.BatchProcessing.Service.WebServiceClient;
using RaltaDor.IceNet.Web.Service.TicketBased;
using RaltaDor.IceNet.Web.Service;

namespace RaltaDor.IceNet.Domain.BatchProcessing
{
    /// <summary>
    /// Fixes one queue name and its configuration at construction and supplies the executors and
    /// type converters that derived queues call.
    /// </summary>
    public abstract class QueueBase
    {
        #region internal types

        /// <summary>
        /// Operation body run against the in-process engine service; ExecuteService supplies the
        /// instance.
        /// </summary>
        protected delegate void ServiceCall( BatchProcessingService pService );

        /// <summary>
        /// Operation body run against the web-service client; ExecuteWebService supplies an
        /// authenticated instance.
        /// </summary>
        protected delegate void WebServiceCall( IBatchProcessingService pService );

        #endregion internal types

        #region construction

        /// <summary>
        /// Throws ApplicationException when BatchProcessingConfig has no entry for the name. A
        /// constructed queue therefore always has a configuration entry, which IsRemote and
        /// ExecuteWebService read.
        /// </summary>
        protected QueueBase( string queueName )
        {
            // The null check comes first so null is reported as ArgumentNullException; after it,
            // IsNullOrEmpty can only catch the empty string.
            if( queueName == null )
                throw new ArgumentNullException( "queueName", "Argument 'queueName' must not be null." );

            if( String.IsNullOrEmpty( queueName ) )
                throw new ArgumentException( "Argument 'queueName' must not be empty.", "queueName" );

            // Stored before the lookup, which uses the field as its key and in its error message.
            m_queueName = queueName;

            // determine queue configuration
            if( !BatchProcessingConfig.Settings.Queues.TryGetValue( m_queueName, out m_pQueueConfig ) )
                throw new ApplicationException( "Configuration for queue [Name=" + m_queueName + "] not found." );
        }

        #endregion construction

        #region properties

        protected string QueueName
        {
            get { return m_queueName; }
        }

        /// <summary>
        /// Read by IsRemote and ExecuteWebService; it cannot change for the object's lifetime
        /// because it is set only in the constructor.
        /// </summary>
        protected BatchProcessingConfig.QueueConfig QueueConfig
        {
            get { return m_pQueueConfig; }
        }

        /// <summary>
        /// True only for QueueMode.WebService (remote); every other mode falls through to the local engine path
        /// in the derived queue.
        /// </summary>
        protected bool IsRemote
        {
            get
            {
                return ( QueueConfig.Mode
                         == BatchProcessingConfig.QueueMode.WebService );
            }
        }

        #endregion properties

        #region methods

        /// <summary>
        /// Runs one engine operation synchronously on the calling thread, so any locals the
        /// delegate assigns are set when this returns; exceptions from the delegate propagate to
        /// the caller.
        /// </summary>
        protected void ExecuteService( ServiceCall dServiceCall )
        {
            BatchProcessingService pService;

            // Check whether the current code is running in a web application or in a service.
            if( System.Web.HttpContext.Current != null )
            {
                // Inside a web request the instance comes from the web-application adapter, and no
                // repository scope is opened here.
                pService = WebApplicationServiceAdapter<BatchProcessingService>.Instance;

                // invoke the service method
                dServiceCall( pService );
            }
            else
            {
                // The call was made from non-web application, thus we simply call the service within an IceNet service block.
                // Since the BatchProcessing component does not run inside an Edit Context, we call IceNetApplication.AccessRepository,
                // that starts a new RepositoryService block, i.e. repository access scope.
                if( String.IsNullOrEmpty( IceNetApplication.IceNetUserName ) ) // No username is set. Simply set the standard user 'Administrator'.
                    IceNetApplication.IceNetUserName = "Administrator";
                // The using block disposes the repository scope after the delegate runs, even when
                // the delegate throws.
                using( IceNetApplication.RepositoryServiceScope pRepServiceScope = IceNetApplication.AccessRepository() )
                {
                    pService = IceNetApplicationServiceAdapter<BatchProcessingService>.Instance;
                    // invoke the service method
                    dServiceCall( pService );
                }
            }
        }

        /// <summary>
        /// Calls a web service implementation of <see cref="IBatchProcessingService"/> using the Web Proxy class
        /// <see cref="BatchProcessingServiceWebServiceClient"/>.
        /// </summary>
        /// <param name="dServiceCall">The delegate that invokes one of the webservice's operations.</param>
        protected void ExecuteWebService( WebServiceCall dServiceCall )
        {
            // locate the BatchProcessing WebService instance
            BatchProcessingServiceWebServiceClient pService = new BatchProcessingServiceWebServiceClient( QueueConfig.WebService.WebServiceUrl );

            // authenticate with the WebService
            pService.AuthenticationTicket = TicketBasedWebService.CreateAesTicket( "Administrator",
                                                                                   DateTime.UtcNow.AddHours( 24 ),
                                                                                   "",
                                                                                   QueueConfig.WebService.AesKey );

            // invoke the service method
            dServiceCall( pService );
        }

        /// <summary>
        /// Each converter pair casts between a client enum and the engine enum by underlying value,
        /// so the two enums must keep matching numbers. A value with no counterpart passes through
        /// as an undefined enum value, because C# enum casts do no checking.
        /// </summary>
        protected ServiceJobPriority ToJobPriority( JobPriority priority )
        {
            return (ServiceJobPriority)priority;
        }

        protected JobPriority ToJobPriority( ServiceJobPriority priority )
        {
            return (JobPriority)priority;
        }

        protected ServiceJobStatus ToJobStatus( JobStatus jobStatus )
        {
            return (ServiceJobStatus)jobStatus;
        }

        protected JobStatus ToJobStatus( ServiceJobStatus jobStatus )
        {
            return (JobStatus)jobStatus;
        }

        protected ServiceJobResultStatus ToJobResultStatus( JobResultStatus jobResultStatus )
        {
            return (ServiceJobResultStatus)jobResultStatus;
        }

        protected JobResultStatus ToJobResultStatus( ServiceJobResultStatus jobResultStatus )
        {
            return (JobResultStatus)jobResultStatus;
        }

        protected ServiceJobCompletionStatus ToJobCompletionStatus( JobCompletionStatus jobCompletionStatus )
        {
            return (ServiceJobCompletionStatus)jobCompletionStatus;
        }

        protected JobCompletionStatus ToJobCompletionStatus( ServiceJobCompletionStatus jobCompletionStatus )
        {
            return (JobCompletionStatus)jobCompletionStatus;
        }

        /// <summary>
        /// The two ToJobResult overloads mirror each other: only CompletionStatus is converted, and
        /// the other six values are copied directly.
        /// </summary>
        protected ServiceJobResult ToJobResult( Service.Interface.JobResult input )
        {
            ServiceJobResult jobResult = new ServiceJobResult();
            jobResult.Id = input.Id;
            jobResult.CompletionStatus = ToJobCompletionStatus( input.CompletionStatus );
            jobResult.ApplicationReference = input.ApplicationReference;
            jobResult.CreatedBy = input.CreatedBy;
            jobResult.CreatedOn = input.CreatedOn;
            jobResult.Description = input.Description;
            jobResult.SerializedData = input.SerializedData;

            return jobResult;
        }

        /// <summary>
        /// Used on ReceiveResult's local path to bring engine results onto the interface type that
        /// the shared deserialization step reads.
        /// </summary>
        protected Service.Interface.JobResult ToJobResult( ServiceJobResult input )
        {
            Service.Interface.JobResult jobResult = new Service.Interface.JobResult();
            jobResult.Id = input.Id;
            jobResult.CompletionStatus = ToJobCompletionStatus( input.CompletionStatus );
            jobResult.ApplicationReference = input.ApplicationReference;
            jobResult.CreatedBy = input.CreatedBy;
            jobResult.CreatedOn = input.CreatedOn;
            jobResult.Description = input.Description;
            jobResult.SerializedData = input.SerializedData;

            return jobResult;
        }

        /// <summary>
        /// Priority goes through the cast helpers, and SerializedData is copied as the raw string
        /// without deserializing it.
        /// </summary>
        protected ServiceJobDefinition ToJobDefinition( Service.Interface.JobDefinition input )
        {
            ServiceJobDefinition jobDefinition = new ServiceJobDefinition();
            jobDefinition.Id = input.Id;
            jobDefinition.Priority = ToJobPriority( input.Priority );
            jobDefinition.ApplicationReference = input.ApplicationReference;
            jobDefinition.CreatedBy = input.CreatedBy;
            jobDefinition.CreatedOn = input.CreatedOn;
            jobDefinition.Description = input.Description;
            jobDefinition.SerializedData = input.SerializedData;

            return jobDefinition;
        }

        protected Service.Interface.JobDefinition ToJobDefinition( ServiceJobDefinition input )
        {
            Service.Interface.JobDefinition jobDefinition = new Service.Interface.JobDefinition();
            jobDefinition.Id = input.Id;
            jobDefinition.Priority = ToJobPriority( input.Priority );
            jobDefinition.ApplicationReference = input.ApplicationReference;
            jobDefinition.CreatedBy = input.CreatedBy;
            jobDefinition.CreatedOn = input.CreatedOn;
            jobDefinition.Description = input.Description;
            jobDefinition.SerializedData = input.SerializedData;

            return jobDefinition;
        }

        /// <summary>
        /// Status, CompletionStatus and Priority each go through the enum casts; status records
        /// carry no serialized payload.
        /// </summary>
        protected ServiceJobStatusInfo ToJobStatusInfo( Service.Interface.JobStatusInfo input )
        {
            ServiceJobStatusInfo jobStatusInfo = new ServiceJobStatusInfo();
            jobStatusInfo.Id = input.Id;
            jobStatusInfo.Status = ToJobStatus( input.Status );
            jobStatusInfo.CompletionStatus = ToJobCompletionStatus( input.CompletionStatus );
            jobStatusInfo.Priority = ToJobPriority( input.Priority );
            jobStatusInfo.ApplicationReference = input.ApplicationReference;
            jobStatusInfo.CreatedBy = input.CreatedBy;
            jobStatusInfo.CreatedOn = input.CreatedOn;
            jobStatusInfo.Description = input.Description;

            return jobStatusInfo;
        }

        protected Service.Interface.JobStatusInfo ToJobStatusInfo( ServiceJobStatusInfo input )
        {
            Service.Interface.JobStatusInfo jobStatusInfo = new Service.Interface.JobStatusInfo();
            jobStatusInfo.Id = input.Id;
            jobStatusInfo.Status = ToJobStatus( input.Status );
            jobStatusInfo.CompletionStatus = ToJobCompletionStatus( input.CompletionStatus );
            jobStatusInfo.Priority = ToJobPriority( input.Priority );
            jobStatusInfo.ApplicationReference = input.ApplicationReference;
            jobStatusInfo.CreatedBy = input.CreatedBy;
            jobStatusInfo.CreatedOn = input.CreatedOn;
            jobStatusInfo.Description = input.Description;

            return jobStatusInfo;
        }

        /// <summary>
        /// Copies Id and assigns Properties directly with no per-entry conversion; only the
        /// engine-to-interface direction exists.
        /// </summary>
        protected Service.Interface.JobProperties ToJobProperties( ServiceJobProperties input )
        {
            Service.Interface.JobProperties output = new Service.Interface.JobProperties();
            output.Id = input.Id;
            output.Properties = input.Properties;
            return output;
        }

        #endregion methods

        #region member data

        /// <summary>
        /// Assigned only in the constructor; QueueName and QueueConfig expose both fields read-only
        /// to derived queues.
        /// </summary>
        private string m_queueName;
        private BatchProcessingConfig.QueueConfig m_pQueueConfig;

        #endregion member data
    }
}
