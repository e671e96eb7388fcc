/*
 * Gives a client a typed handle on one named batch-processing queue: job payloads of TJobData go
 * in as XML strings, and results come back as TResultData read from XML. Every operation builds
 * its work as an anonymous delegate and hands it to the base class. When the queue's configuration
 * selects the web service, the delegate calls the remote IBatchProcessingService and throws
 * ApplicationException on an unsuccessful ServiceResult. Otherwise it calls the engine's
 * BatchProcessingService and maps engine types through the base converters where the signatures
 * differ. Values produced inside a delegate are written to captured locals, which the method
 * returns after the executor has run the delegate.
 */
using System;
using System.Collections.Generic;
using System.Text;

using RaltaDor.IceNet.Domain.BatchProcessing.Service.Interface;
using System.Xml.Serialization;

using BatchProcessingService = RaltaDor.IceNet.Domain.BatchProcessing.Engine.Service.BatchProcessingService;
using ServiceJobPriority = RaltaDor.IceNet.Domain.BatchProcessing.Engine.Service.JobPriority;
using ServiceJobStatus = RaltaDor.IceNet.Domain.BatchProcessing.Engine.Service.JobStatus;
using ServiceJobResultStatus = RaltaDor.IceNet.Domain.BatchProcessing.Engine.Service.JobResultStatus;
using ServiceJobCompletionStatus = RaltaDor.IceNet.Domain.BatchProcessing.Engine.Service.JobCompletionStatus;
using ServiceJobResult = RaltaDor.IceNet.Domain.BatchProcessing.Engine.Service.JobResult;
using ServiceJobDefinition = RaltaDor.IceNet.Domain.BatchProcessing.Engine.Service.JobDefinition;
using ServiceJobStatusInfo = RaltaDor.IceNet.Domain.BatchProcessing.Engine.Service.JobStatusInfo;
using ServiceJobProperties = RaltaDor.IceNet.Domain.BatchProcessing.Engine.Service.JobProperties;

using System.IO;
using RaltaDor.IceNet.Sdk.Utils;
using RaltaDor.IceNet.Domain.BatchProcessing.Service.WebServiceClient;
using RaltaDor.IceNet.Domain.BatchProcessing.Engine;


namespace RaltaDor.IceNet.Domain.BatchProcessing
{
    /// <summary>
    /// Typed client for one configured queue. TJobData is the payload submitted with a job and
    /// TResultData is the type read back from a job's result, so both must be types XmlSerializer
    /// can handle.
    /// </summary>
    public class ClientQueue<TJobData, TResultData> : QueueBase
    {
        #region construction

        /// <summary>
        /// Name validation and the configuration lookup happen in the base constructor, so an
        /// unknown queue name fails here with ApplicationException before any operation can be
        /// called.
        /// </summary>
        public ClientQueue( string queueName )
            : base( queueName )
        { }

        #endregion construction

        #region methods

        /// <summary>
        /// Serializes the payload to an XML string, submits it with the header fields to the remote
        /// or local service, and returns the job id the service assigned.
        /// </summary>
        public string SubmitJob( JobPriority priority,
                                 string applicationReference,
                                 string createdBy,
                                 DateTime createdOn,
                                 string description,
                                 TJobData data )
        {
            // twist the data object into XML
            StringWriter pStringWriter = new StringWriter();
            // A new XmlSerializer is created for TJobData on each call, and the resulting string
            // is what both service paths receive as the job's serialized data.
            XmlSerializer pXmlSerializer = new XmlSerializer( typeof( TJobData ) );
            pXmlSerializer.Serialize( pStringWriter, data );
            string serializedData = pStringWriter.ToString();

            // Stays null unless the chosen service call assigns it; the delegate writes to this
            // captured local and the value is read after the executor returns.
            string jobId = null;

            if( IsRemote )
            {
                // The delegate runs inside ExecuteWebService, and an unsuccessful ServiceResult
                // becomes an ApplicationException naming the operation, so remote failures reach
                // the caller as exceptions, not return values.
                WebServiceCall serviceCall = delegate( IBatchProcessingService s )
                {
                    // The remote signature takes priority unconverted and returns the id through
                    // an out parameter, while the call's outcome comes back as the ServiceResult.
                    ServiceResult serviceResult = s.BatchProcessingSubmitJob( QueueName,
                                                                              priority,
                                                                              applicationReference,
                                                                              createdBy,
                                                                              createdOn,
                                                                              description,
                                                                              serializedData,
                                                                              out jobId );
                    // check for any error messages
                    if( !serviceResult.Success )
                        throw new ApplicationException( "Service call [SubmitJob] failed: " + serviceResult.ErrorMessage );
                };
                ExecuteWebService( serviceCall );
            }
            else
            {
                ServiceCall serviceCall = delegate( BatchProcessingService s )
                {
                    // The engine has its own priority enum, so priority is cast through
                    // ToJobPriority by numeric value, and the id comes back as the return value
                    // instead of an out parameter.
                    jobId = s.BatchProcessingSubmitJob( QueueName,
                                                        ToJobPriority(priority),
                                                        applicationReference,
                                                        createdBy,
                                                        createdOn,
                                                        description,
                                                        serializedData );
                };
                ExecuteService( serviceCall );
            }

            return jobId;
        }

        /// <summary>
        /// The remote result comes from the service; the local result comes from the engine.
        /// </summary>
        public bool DeleteJob( string jobId, JobStatus jobStatus )
        {
            bool result = false;

            if( IsRemote )
            {
                WebServiceCall serviceCall = delegate( IBatchProcessingService s )
                {
                    ServiceResult serviceResult = s.BatchProcessingDeleteJob( QueueName, jobId, jobStatus, out result );
                    // check for any error messages
                    if( !serviceResult.Success )
                        throw new ApplicationException( "Service call [DeleteJob] failed: " + serviceResult.ErrorMessage );
                };

                ExecuteWebService( serviceCall );
            }
            else
            {
                // jobStatus goes to the web service unconverted, but this path casts it to the
                // engine's status enum by numeric value before the call.
                ServiceCall serviceCall = delegate( BatchProcessingService s )
                {
                    // invoke the service method
                    result = s.BatchProcessingDeleteJob( QueueName, jobId, ToJobStatus( jobStatus ) );
                };

                ExecuteService( serviceCall );
            }

            return result;
        }

        /// <summary>
        /// Asks the queue for a job's result and returns the status the service reports. jobResult
        /// is filled only when the service also hands back a result object, whose XML is
        /// deserialized into TResultData.
        /// </summary>
        public JobResultStatus ReceiveResult( string jobId, bool checkWaiting, out JobResult<TResultData> jobResult )
        {
            jobResult = null;
            // NotAvailable is only the starting value; both service paths overwrite it with the
            // reported status.
            JobResultStatus resultStatus = JobResultStatus.NotAvailable;
            // Both paths end with a service-interface JobResult here, so the deserialization below
            // is shared.
            Service.Interface.JobResult serviceJobResult = null;

            if( IsRemote )
            {
                WebServiceCall serviceCall = delegate( IBatchProcessingService s )
                {
                    // The remote call fills both the result object and the status through out
                    // parameters in one round trip.
                    ServiceResult serviceResult = s.BatchProcessingReceiveResult( QueueName, jobId, checkWaiting, out serviceJobResult, out resultStatus );
                    // check for any error messages
                    if( !serviceResult.Success )
                        throw new ApplicationException( "Service call [ReceiveResult] failed: " + serviceResult.ErrorMessage );
                };

                ExecuteWebService( serviceCall );
            }
            else
            {
                ServiceCall serviceCall = delegate( BatchProcessingService s )
                {
                    ServiceJobResult r;
                    // The engine's result status is cast back to the client enum by numeric value.
                    resultStatus = ToJobResultStatus( s.BatchProcessingReceiveResult( QueueName,
                                                                                      jobId,
                                                                                      checkWaiting,
                                                                                      out r ) );
                    // The engine returns a result object only for a completed job (waiting and
                    // processing jobs have none), and ToJobResult reads its fields without a null check.
                    serviceJobResult = r != null ? ToJobResult( r ) : null;
                };
                ExecuteService( serviceCall );
            }

            // Null means the service reported a status without a result object, so jobResult stays
            // null and only the returned status carries information.
            if( serviceJobResult != null )
            {
                // deserialize the job data
                StringReader pStringReader = new StringReader( serviceJobResult.SerializedData );
                XmlSerializer pXmlSerializer = new XmlSerializer( typeof( TResultData ) );
                // The cast assumes the stored XML was produced from TResultData; XmlSerializer
                // throws InvalidOperationException when the XML does not match the type.
                TResultData resultData = (TResultData)pXmlSerializer.Deserialize( pStringReader );

                // Description from the service result is not carried over because
                // JobResult<TResultData> has no such field.
                jobResult = new JobResult<TResultData>
                {
                    Id = serviceJobResult.Id,
                    CompletionStatus = serviceJobResult.CompletionStatus,
                    ApplicationReference = serviceJobResult.ApplicationReference,
                    CreatedOn = serviceJobResult.CreatedOn,
                    CreatedBy = serviceJobResult.CreatedBy,
                    Data = resultData
                };
            }

            return resultStatus;
        }

        /// <summary>
        /// Lists jobs in the queue, with maxResults passed through to the service, and returns the
        /// count the service reports.
        /// </summary>
        public int GetQueuedJobs( int maxResults, out JobDefinition<TJobData>[] aJobDefinitions )
        {
            int jobCount = -1;
            Service.Interface.JobDefinition[] aServiceJobDefinitions = null;

            if( IsRemote )
            {
                WebServiceCall serviceCall = delegate( IBatchProcessingService s )
                {
                    // The job count and the definitions come back as separate out parameters.
                    ServiceResult serviceResult = s.BatchProcessingGetJobQueue( QueueName, maxResults, out aServiceJobDefinitions, out jobCount );
                    // check for any error messages
                    if( !serviceResult.Success )
                        throw new ApplicationException( "Service call [GetQueuedJobs] failed: " + serviceResult.ErrorMessage );
                };

                ExecuteWebService( serviceCall );
            }
            else
            {
                ServiceCall serviceCall = delegate( BatchProcessingService s )
                {
                    ServiceJobDefinition[] js;
                    // The engine returns the count and fills js. Each engine definition is then
                    // mapped to the interface type so both paths share the copy loop below.
                    jobCount = s.BatchProcessingGetJobQueue( QueueName, maxResults, out js );
                    // convert job definitions into a list
                    aServiceJobDefinitions = CollectionUtils.Convert( js,
                                                                      new List<Service.Interface.JobDefinition>( js.Length ),
                                                                      delegate( ServiceJobDefinition jd )
                                                                      {
                                                                          return ToJobDefinition( jd );
                                                                      } ).ToArray();
                };

                ExecuteService( serviceCall );
            }

            // Sized from the service array, so its length can differ from the returned jobCount,
            // which is passed through unchanged.
            aJobDefinitions = new JobDefinition<TJobData>[aServiceJobDefinitions.Length];

            // Copies only the header fields. Priority and SerializedData have no counterpart in
            // JobDefinition<TJobData>.
            for( int i = 0; i < aServiceJobDefinitions.Length; i++ )
            {
                aJobDefinitions[i] = new JobDefinition<TJobData>();
                aJobDefinitions[i].Id = aServiceJobDefinitions[i].Id;
                aJobDefinitions[i].ApplicationReference = aServiceJobDefinitions[i].ApplicationReference;
                aJobDefinitions[i].Description = aServiceJobDefinitions[i].Description;
                aJobDefinitions[i].CreatedBy = aServiceJobDefinitions[i].CreatedBy;
                aJobDefinitions[i].CreatedOn = aServiceJobDefinitions[i].CreatedOn;
                // Data gets default(TJobData), which is null when TJobData is a class; the
                // serialized payload is not read here.
                aJobDefinitions[i].Data = default( TJobData );
            }

            return jobCount;
        }

        /// <summary>
        /// Fetches up to maxResults status records from the service and keeps only those whose
        /// Status equals status. The filter runs on the client after the service has applied
        /// maxResults.
        /// </summary>
        public int GetResultQueue( JobStatus status, int maxResults, out JobStatusInfo[] aJobStatusInfos )
        {
            int jobCount = -1;
            Service.Interface.JobStatusInfo[] aServiceJobStatusInfos = null;

            if( IsRemote )
            {
                WebServiceCall serviceCall = delegate( IBatchProcessingService s )
                {
                    // The remote operation takes no status argument, so all filtering happens
                    // after the call.
                    ServiceResult serviceResult = s.BatchProcessingGetResultQueue( QueueName, maxResults, out aServiceJobStatusInfos, out jobCount );
                    // check for any error messages
                    if( !serviceResult.Success )
                        throw new ApplicationException( "Service call [GetResultQueue] failed: " + serviceResult.ErrorMessage );
                };

                ExecuteWebService( serviceCall );
            }
            else
            {
                ServiceCall serviceCall = delegate( BatchProcessingService s )
                {
                    ServiceJobStatusInfo[] js;
                    // Engine records are converted to interface records, with their status cast
                    // back by value, so the comparison below works on one type for both paths.
                    jobCount = s.BatchProcessingGetResultQueue( QueueName, maxResults, out js );
                    // convert job status info into a collection
                    aServiceJobStatusInfos = CollectionUtils.Convert(js,
                                                                     new List<Service.Interface.JobStatusInfo>( js.Length ),
                                                                     delegate( ServiceJobStatusInfo jsi )
                                                                     {
                                                                         return ToJobStatusInfo( jsi );
                                                                     } ).ToArray();
                };

                ExecuteService( serviceCall );
            }

            // only return elements with the filtered status
            List<Service.Interface.JobStatusInfo> pJobStatusInfos = new List<Service.Interface.JobStatusInfo>();
            // Example: with maxResults 10, the service returns 10 records of which 3 have the
            // requested status. aJobStatusInfos then holds 3 entries, while the returned jobCount
            // is still whatever the service reported.
            foreach( Service.Interface.JobStatusInfo jobStatusInfo in aServiceJobStatusInfos )
            {
                if( jobStatusInfo.Status == status )
                    pJobStatusInfos.Add( jobStatusInfo );
            }
            // convert the filtered list back to an array
            aJobStatusInfos = pJobStatusInfos.ToArray();

            return jobCount;
        }

        /// <summary>
        /// Sends name/value properties for one job; the dictionary is passed unchanged to both
        /// paths with no client-side conversion.
        /// </summary>
        public void SetJobProperties( string jobId, Dictionary<string, string> dcJobProperties )
        {
            if( IsRemote )
            {
                WebServiceCall serviceCall = delegate( IBatchProcessingService s )
                {
                    ServiceResult serviceResult = s.BatchProcessingSetJobProperties(QueueName, 
                                                                                    jobId, 
                                                                                    dcJobProperties);
                    // check for any error messages
                    if( !serviceResult.Success )
                        throw new ApplicationException( "Service call [SetJobProperties] failed: " + serviceResult.ErrorMessage );
                };

                ExecuteWebService( serviceCall );
            }
            else
            {
                ServiceCall serviceCall = delegate( BatchProcessingService s )
                {
                    // Nothing is taken from the local call, so failures here show up only as
                    // exceptions it throws.
                    s.BatchProcessingSetJobProperties( QueueName, jobId, dcJobProperties );
                };

                ExecuteService( serviceCall );
            }
        }

        /// <summary>
        /// Returns property sets for the given job ids as service-interface JobProperties records,
        /// which do not depend on the queue's type parameters.
        /// </summary>
        public Service.Interface.JobProperties[] GetJobProperties(string[] aJobIds)
        {
            Service.Interface.JobProperties[] aJobProperties = null;

            if( IsRemote )
            {
                WebServiceCall serviceCall = delegate( IBatchProcessingService s )
                {
                    ServiceResult serviceResult = s.BatchProcessingGetJobProperties(QueueName,
                                                                                    aJobIds, 
                                                                                    out aJobProperties);
                    // check for any error messages
                    if( !serviceResult.Success )
                        throw new ApplicationException( "Service call [GetJobProperties] failed: " + serviceResult.ErrorMessage );
                };

                ExecuteWebService( serviceCall );
            }
            else
            {
                ServiceCall serviceCall = delegate( BatchProcessingService s )
                {
                    ServiceJobProperties[] js = s.BatchProcessingGetJobProperties( QueueName, aJobIds);
                    // Each engine record is mapped by ToJobProperties, which copies Id and
                    // Properties, so both paths return the same type.
                    aJobProperties = CollectionUtils.Convert( js,
                                                              new List<Service.Interface.JobProperties>( js.Length ),
                                                              delegate( ServiceJobProperties jp )
                                                              {
                                                                  return ToJobProperties( jp );
                                                              } ).ToArray();
                };

                ExecuteService( serviceCall );
            }

            return aJobProperties;            
        }

        /// <summary>
        /// Appends an additional line to the job's internal log.
        /// </summary>
        /// <param name="jobId">The JobId specifying the job.</param>
        /// <param name="logMessage">The log message to be appended.</param>
        public void AppendJobLogMessage( string jobId, string logMessage )
        {
            if( IsRemote )
            {
                // Only the remote path gets a ServiceResult to check. An unsuccessful one is
                // raised as ApplicationException, while the local call reports problems only by
                // throwing.
                WebServiceCall serviceCall = delegate( IBatchProcessingService s )
                {
                    // invoke the service method
                    ServiceResult serviceResult = s.BatchProcessingAppendJobLog( QueueName, jobId, logMessage );
                    // check for any error messages
                    if( !serviceResult.Success )
                        throw new ApplicationException( "Service call [AppendJobLogMessage] failed: " + serviceResult.ErrorMessage );
                };

                ExecuteWebService( serviceCall );
            }
            else
            {
                ServiceCall serviceCall = delegate( BatchProcessingService s )
                {
                    // invoke the service method
                    s.BatchProcessingAppendJobLog( QueueName, jobId, logMessage );
                };

                ExecuteService( serviceCall );
            }
        }

        /// <summary>
        /// Returns the job's log text exactly as the service supplies it, with no parsing on the
        /// client.
        /// </summary>
        public string ReadJobLog( string jobId )
        {
            string log = "";

            if( IsRemote )
            {
                WebServiceCall serviceCall = delegate( IBatchProcessingService s )
                {
                    // The remote operation returns the log through an out parameter; the engine
                    // operation returns it as its return value.
                    ServiceResult serviceResult = s.BatchProcessingReadJobLog( QueueName, jobId, out log );
                    // check for any error messages
                    if( !serviceResult.Success )
                        throw new ApplicationException( "Service call [ReadJobLog] failed: " + serviceResult.ErrorMessage );
                };

                ExecuteWebService( serviceCall );
            }
            else
            {
                ServiceCall serviceCall = delegate( BatchProcessingService s )
                {
                    log = s.BatchProcessingReadJobLog( QueueName, jobId );
                };

                ExecuteService( serviceCall );
            }

            return log;
        }

        #endregion methods
    }

    #region JobData definition

    /// <summary>
    /// Plain record with public fields that GetQueuedJobs returns to callers, marked for runtime
    /// serialization.
    /// </summary>
    [Serializable]
    public class JobDefinition<TJobData>
    {
        public string Id;
        public string ApplicationReference;
        public string CreatedBy;
        public DateTime CreatedOn;
        public string Description;
        /// <summary>
        /// Typed payload slot, which GetQueuedJobs fills with default(TJobData).
        /// </summary>
        public TJobData Data;
    }

    #endregion JobData definition

    #region JobResult definition

    /// <summary>
    /// Typed result record that ReceiveResult builds from the service result after deserializing
    /// its XML payload.
    /// </summary>
    [Serializable]
    public class JobResult<TResultData>
    {
        public string Id;
        /// <summary>
        /// Copied from the service-interface result; on the local path it was first cast from the
        /// engine enum by numeric value.
        /// </summary>
        public JobCompletionStatus CompletionStatus;
        public string ApplicationReference;
        public string CreatedBy;
        public DateTime CreatedOn;
        // locally defined property
        public TResultData Data;
    }

    #endregion Result definition
}
