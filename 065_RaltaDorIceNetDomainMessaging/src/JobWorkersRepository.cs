/*
 * Builds a registry once, at construction, from the given assemblies. Every class marked with
 * JobWorkerImplAttribute is recorded as a job type, an instance of its worker is stored under the
 * class's full name, and its result type is collected without duplicates. Queues read the two type
 * arrays to configure their XML formatters, and call GetWorker to pick the worker for a received
 * job.
 */
using System;
using System.Reflection;
using System.Collections.Generic;
using RaltaDor.IceNet.Sdk.Utils;


namespace RaltaDor.IceNet.Domain.Messaging
{
    public class JobWorkersRepository<JobData, ResultData> 
        where ResultData : JobResult
    {
        /// <summary>
        /// Keyed by the job data type's FullName; each worker instance is created once and shared
        /// by all jobs of that type.
        /// </summary>
        private Dictionary<string, JobWorker<JobData, ResultData>> m_mapReportWorkers;
        private Type[] m_arReportJobsSubTypes;
        private Type[] m_arReportResultSubTypes;
        private Assembly[] m_aAssemblies;

        public Type[] DefinedReportJobs
        {
            get { return m_arReportJobsSubTypes; }
        }

        public Type[] DefinedReportResults
        {
            get { return m_arReportResultSubTypes; }
        }

        internal JobWorkersRepository(Assembly[] aAssemblies) 
        {
            m_aAssemblies = aAssemblies;
            m_mapReportWorkers = new Dictionary<string, JobWorker<JobData, ResultData>>();
            Calculateregistry();
        }

        /// <summary>
        /// Looks up by the runtime type of the job data, so a derived job data class needs its own
        /// attribute. An unregistered type makes the dictionary indexer throw KeyNotFoundException.
        /// </summary>
        internal JobWorker<JobData, ResultData> GetWorker(Job<JobData> pReportJob, string jobQueue, string resultQueue)
        {
            string sReportRequestClassName = pReportJob.JobData.GetType().FullName;
            var pReportWorker = m_mapReportWorkers[sReportRequestClassName];
            return pReportWorker;
        }

        private void Calculateregistry()
        {
            List<Type> arReportJobsSubTypes = new List<Type>();
            List<String> arReportResultsSubTypeNames = new List<String>();
            List<Type> arReportResultSubTypes = new List<Type>();
            foreach (Assembly sAssembly in m_aAssemblies)
            {
                foreach (Type classType in ReflectionUtils.GetTypes(sAssembly))
                {
                    // Only an attribute declared on the class itself counts, since inherit is
                    // false.
                    if (classType.IsDefined(typeof (JobWorkerImplAttribute), false))
                    {
                        // The type is listed as a job type before its worker is checked, so it
                        // stays deserializable even when no worker gets registered for it.
                        arReportJobsSubTypes.Add(classType);
                        object[] refAttrList = classType.GetCustomAttributes(typeof (JobWorkerImplAttribute), false);
                        foreach (JobWorkerImplAttribute refAttr in refAttrList)
                        {
                            Type reqReportWorkerType = refAttr.JobWorkerType;
                            
                            // A worker type not derived from JobWorker with these exact type
                            // arguments is skipped without error, and no worker or result type is
                            // registered for that class.
                            if (!reqReportWorkerType.IsSubclassOf(typeof (JobWorker<JobData, ResultData>)))
                            {
                                break;
                            }
                            // Assembly.CreateInstance by name uses the worker's public
                            // parameterless constructor.
                            JobWorker<JobData, ResultData> reportWorker =
                                (JobWorker<JobData, ResultData>)
                                reqReportWorkerType.Assembly.CreateInstance(reqReportWorkerType.FullName);

                            // Add throws ArgumentException if the same full name is registered
                            // twice, for example when an assembly appears twice in the array.
                            m_mapReportWorkers.Add(classType.FullName, reportWorker);

                            Type reportResultType = refAttr.ResultType;

                            // Result types are compared by full name, so a type shared by several
                            // jobs is listed once.
                            if (arReportResultsSubTypeNames.Contains(reportResultType.FullName))
                            {
                                break;
                            }
                            arReportResultSubTypes.Add(reportResultType);
                            arReportResultsSubTypeNames.Add(reportResultType.FullName);

                            // Every path through this loop ends in break, so only the first
                            // attribute of a class is read.
                            break;//only one implementation attribute is supported at this time
                        }

                    }
                }
            }
            m_arReportJobsSubTypes = arReportJobsSubTypes.ToArray();

            m_arReportResultSubTypes = arReportResultSubTypes.ToArray();
        }
    }
}
