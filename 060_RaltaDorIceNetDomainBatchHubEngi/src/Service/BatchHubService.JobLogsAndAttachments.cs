/*
 * Public service operations for batch jobs, job logs, attachments, workers and vaults. Each job
 * method checks its parameters with ExceptionUtils and resolves the job with GetJobByUuid before
 * any repository work. Most methods then hand the work to RetryOnDeadlock(10, ...), and writes are
 * also wrapped in Repository.ExecuteTransaction. Results are stored in a captured local inside the
 * lambda and returned after it completes. Attachments can be uploaded in two steps:
 * BatchHubCreateFileContent creates a content record and upload URLs for an HTTP/S vault, and
 * BatchJobAddAttachment later links that ContentUuid to a job.
 */
using RaltaDor.IceNet.Core;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Model.File;
using RaltaDor.IceNet.Core.Model.Implementation;
using RaltaDor.IceNet.Core.Runtime;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Database.Query;
using RaltaDor.IceNet.Domain.BatchHub.Engine.BusinessObjects;
using RaltaDor.IceNet.Domain.BatchHub.Engine.BusinessObjects.Queries;
using RaltaDor.IceNet.Domain.BatchHub.Engine.Utils;
using RaltaDor.IceNet.Domain.BatchHub.Engine.Scheduling;
using RaltaDor.IceNet.Sdk;
using RaltaDor.IceNet.Sdk.Service;
using RaltaDor.IceNet.Sdk.Utils;
using RaltaDor.IceNet.Sdk.Xml;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using System.ComponentModel;

// BatchHub Data Types
using RaltaDor.IceNet.Domain.BatchHub.Engine.Service;
using IBatchHubService = RaltaDor.IceNet.Domain.BatchHub.Engine.Service.IBatchHubService;
using BatchJobTablePropertyRowInfo = RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobTablePropertyRowInfo;
using BatchJobPropertyInfo = RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobPropertyInfo;
using BatchJobAttachmentCreateInfo = RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobAttachmentCreateInfo;
using BatchJobAttachmentInfo = RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobAttachmentInfo;
using BatchWorkerInfo = RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchWorkerInfo;
using BatchHubVaultInfo = RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchHubVaultInfo;

namespace RaltaDor.IceNet.Domain.BatchHub.Engine.Service
{
    public partial class BatchHubService : IceNetService, IBatchHubService
    {
        #region Public service methods

        /// <summary>
        /// Every row and value is validated before the job is loaded, so a null entry anywhere
        /// fails the call before anything is written. Each input row then becomes one AttrValue[]
        /// built from the job's template row. All rows are written together by a single
        /// SetTableAttrValues call in one transaction.
        /// </summary>
        [ServiceMethod, ServiceCategory("IceNet.BatchHub"), ServiceCategory("IceNet.BatchHub.UI"), Description("Sets batch job property values.")]
        public void BatchJobSetTableProperties([ServiceParameter("JobId"), ServiceRequired, Description("The batch job ID.")] string jobId,
            [ServiceParameter("TablePropertyRows"), ServiceRequired, Description("A list of table property rows to be set. Request a property row template to get all available properties for the queue.")] BatchJobTablePropertyRowInfo[] aTablePropertyRows)
        {
            // Check parameters
            ExceptionUtils.CheckParamNotNull("JobId", jobId);
            ExceptionUtils.CheckParamNotNull("TablePropertyRows", aTablePropertyRows);
            // The literal texts "[i]" and "[j]" are passed as parameter names, so the error
            // message names the collection but not the position of the null entry.
            Array.ForEach(aTablePropertyRows, r =>
            {
                ExceptionUtils.CheckParamNotNull("TablePropertyRows[i]", r);
                ExceptionUtils.CheckParamNotNull("TablePropertyRows[i].Value", r.Values);
                Array.ForEach(r.Values, p =>
                {
                    ExceptionUtils.CheckParamNotNull("TablePropertyRows[i].Value[j]", p);
                    ExceptionUtils.CheckParamNotNull("TablePropertyRows[i].Value[j].Name", p.Name);
                });
            });

            // Get batch job
            IJob pJob = GetJobByUuid(jobId);

            // For every property row, create a table row with specified values
            List<AttrValue[]> ltRows = new List<AttrValue[]>();
            // A fresh template row is fetched for each input row, so attributes the caller does
            // not name keep IsValueAssigned = false in that row.
            foreach (var row in aTablePropertyRows)
            {
                // Get an attribute values array. All values have AttrValue.IsValueAssigned = false.
                AttrValue[] aRow = pJob.GetTableAttrTemplateRow();

                // Set the attribute values. We have BatchJobTablePropertyRowInfo.Values and aRow.
                foreach (var prop in row.Values)
                {
                    // Matching uses the string == operator, so it is exact and case-sensitive.
                    // FindIndex returns -1 when no attribute has that name. If the same name
                    // appears twice in one row, the later value overwrites the earlier one.
                    int index = Array.FindIndex(aRow, a => a.AttrDef.Name == prop.Name);
                    if (index >= 0)
                    {
                        // Every value is converted before the transaction starts, so an unknown
                        // name or a badly formatted value throws before any row is written.
                        aRow[index].IsValueAssigned = prop.IsValueAssigned;
                        // An unassigned property gets Value = null whatever text was sent. An
                        // assigned property has its text converted to the value type of the
                        // matching template attribute. For example, if "Count" is an integer
                        // attribute, "42" becomes a typed value, while "abc" converts to null and
                        // ToModelAttrValueChecked throws.
                        aRow[index].Value = prop.IsValueAssigned ? ToModelAttrValueChecked(pJob, prop.Name, aRow[index].AttrDef.AttrType.ValueType, prop.Value) : null;
                    }
                    else
                    {
                        // The error names the job's object type and the unknown property, which
                        // helps the caller compare against the queue's property row template.
                        BatchHubEngineExceptionUtils.ThrowQueueNamePropertyNameNotFound(null, pJob.ObjType.Name, prop.Name);
                    }
                }

                // The rows in ltRows keep the same order as aTablePropertyRows.
                ltRows.Add(aRow);
            }

            // Set values
            RetryOnDeadlock(10, () =>
            {
                Repository.ExecuteTransaction(() =>
                {
                    pJob.SetTableAttrValues(ltRows);
                });
            });
        }

        // Convert text value to typed value
        private object ToModelAttrValueChecked(IJob pJob, string propertyName, AttrValueType attrValueType, string attrValue)
        {
            // XmlAttrValueConvert returns null for text it cannot parse. That null is turned into
            // an invalid-format exception that names the job's object type and the property, so
            // callers never receive a null typed value from this method.
            object ret = XmlAttrValueConvert.ToModelAttrValue(attrValueType, attrValue);
            if (ret == null)
            {
                BatchHubEngineExceptionUtils.ThrowQueueNamePropertyNameInvalidValueFormat(null, pJob.ObjType.Name, propertyName);
            }
            return ret;
        }

        /// <summary>
        /// Links the job to each listed prerequisite job. Each link is made both on the IJob object
        /// and by running AddJobDependencyQuerySpecification, all inside one transaction.
        /// </summary>
        [ServiceMethod, ServiceCategory("IceNet.BatchHub"), ServiceCategory("IceNet.BatchHub.UI"), Description("Adds dependencies to a job.")]
        public void BatchJobAddDependencies([ServiceParameter("JobId"), ServiceRequired, Description("The batch job ID.")] string jobId,
            [ServiceParameter("Dependencies"), ServiceRequired, Description("IDs of jobs that must be completed successfully before this job can be processed.")] string[] aDependencies)
        {
            // Check parameters
            ExceptionUtils.CheckParamNotNull("JobId", jobId);
            // The array itself must not be null, but its entries are not checked here. A null or
            // unknown ID fails in GetJobByUuid when the array is enumerated.
            ExceptionUtils.CheckParamNotNull("Dependencies", aDependencies);

            // Get batch job and dependency jobs
            IJob pJob = GetJobByUuid(jobId);

            // Select is deferred, so GetJobByUuid runs for each ID only when the loop enumerates
            // it inside the transaction. It runs again on each enumeration. An invalid ID
            // therefore fails partway through the loop, inside the transaction.
            IEnumerable<IJob> enDependencyJobs = aDependencies.Select(id => GetJobByUuid(id));

            // Set values
            RetryOnDeadlock(10, () =>
            {
                Repository.ExecuteTransaction(() =>
                {
                    foreach (var dj in enDependencyJobs)
                    {
                        // The link is recorded on the job object and then persisted by the query
                        // below. FromObjectId is the job being made dependent and ToObjectId is
                        // the prerequisite job.
                        pJob.AddJobDependency(dj);

                        AddJobDependencyQuerySpecification querySpec = new AddJobDependencyQuerySpecification();
                        var qp = (AddJobDependencyQuerySpecification.Parameters)querySpec.GetParameters();
                        qp.FromObjectId = pJob.Id;
                        qp.ToObjectId = dj.Id;
                        Repository.ExecuteQuery(querySpec, qp);
                    }
                });
            });
        }

        /// <summary>
        /// Appends one timestamped entry to the job log through a dedicated query. The existing log
        /// text is not read or rewritten.
        /// </summary>
        [ServiceMethod, ServiceCategory("IceNet.BatchHub"), ServiceCategory("IceNet.BatchHub.UI"), Description("Appends text to the batch job log.")]
        public void BatchJobAppendLog([ServiceParameter("JobId"), ServiceRequired, Description("The batch job ID.")] string jobId,
            [ServiceParameter("LogText"), ServiceRequired(AllowEmptyStrings = true), Description("The text to be written to the batch job log.")] string logText)
        {
            // Check parameters
            ExceptionUtils.CheckParamNotNull("JobId", jobId);
            // The third argument false, together with AllowEmptyStrings = true on the parameter,
            // matches the contract that an empty log text is accepted.
            ExceptionUtils.CheckParamNotNull("LogText", logText, false);

            // Prepare text to be logged
            string formattedLogText = DateTime.UtcNow.ToString("yyyy-MM-dd HH:mm:ss.fff") + " - " + logText.TrimEnd('\r', '\n').Replace("\n", "\n    ") + Environment.NewLine;

            // Get batch job
            IJob pJob = GetJobByUuid(jobId);

            // Set values
            RetryOnDeadlock(10, () =>
            {
                Repository.ExecuteTransaction(() =>
                {
                    AppendJobLogQuerySpecification querySpec = new AppendJobLogQuerySpecification();
                    var qp = (AppendJobLogQuerySpecification.Parameters)querySpec.GetParameters();
                    qp.ObjectId = pJob.Id;

                    // The entry was formatted once, before the retry. It starts with a UTC
                    // timestamp down to milliseconds and " - ". Trailing CR/LF characters are
                    // trimmed, four spaces are inserted after each internal "\n" to indent
                    // continuation lines, and the entry ends with Environment.NewLine. For
                    // example, "a\nb\n" becomes "<timestamp> - a\n    b" plus a newline. For
                    // "a\r\nb", only the "\n" is followed by the indent.
                    qp.LogEntry = formattedLogText;

                    Repository.ExecuteQuery(querySpec, qp);
                });
            });
        }

        /// <summary>
        /// Reads the whole log text with a single query and no transaction. The value returned is
        /// whatever the Result's LogText holds.
        /// </summary>
        [ServiceMethod, ServiceCategory("IceNet.BatchHub"), ServiceCategory("IceNet.BatchHub.UI"), Description("Reads text from the batch job log.")]
        [return: ServiceParameter("LogText"), ServiceRequired(AllowEmptyStrings = true), Description("The batch job log text.")]
        public string BatchJobReadLog([ServiceParameter("JobId"), ServiceRequired, Description("The batch job ID.")] string jobId)
        {
            // Check parameters
            ExceptionUtils.CheckParamNotNull("JobId", jobId);

            // Get batch job
            IJob pJob = GetJobByUuid(jobId);

            // Read log text
            string res = null;
            RetryOnDeadlock(10, () =>
            {
                ReadJobLogQuerySpecification qs = new ReadJobLogQuerySpecification();
                var qp = (ReadJobLogQuerySpecification.Parameters)qs.GetParameters();
                qp.ObjectId = pJob.Id;

                // ExecuteQuery returns a general result that is cast to this query's Result type
                // to reach LogText.
                var r = (ReadJobLogQuerySpecification.Result)Repository.ExecuteQuery(qs, qp);
                res = r.LogText;
            });
            return res;
        }

        /// <summary>
        /// Accepts either a ContentUuid that already exists in a vault, for example one uploaded
        /// through the URLs from BatchHubCreateFileContent, or the raw bytes in Content. Without a
        /// ContentUuid, Content must be non-empty, otherwise the create info is rejected.
        /// </summary>
        [ServiceMethod, ServiceCategory("IceNet.BatchHub"), ServiceCategory("IceNet.BatchHub.UI"), Description("Adds a named attachment to the job. If an attachment with the same name already exists, it will be replaced.")]
        public void BatchJobAddAttachment([ServiceParameter("JobId"), ServiceRequired, Description("The batch job ID.")] string jobId,
            [ServiceParameter("Attachment"), ServiceRequired, Description("The attachment information to be added to the batch job.")] BatchJobAttachmentCreateInfo pAttachment)
        {
            // Check parameters
            ExceptionUtils.CheckParamNotNull("JobId", jobId);
            ExceptionUtils.CheckParamNotNull("Attachment", pAttachment);
            ExceptionUtils.CheckParamNotNull("Attachment.Name", pAttachment.Name);
            // Name and FileName are required in both modes. ContentUuid and Content are checked
            // separately below.
            ExceptionUtils.CheckParamNotNull("Attachment.FileName", pAttachment.FileName);

            // Get batch job
            IJob pJob = GetJobByUuid(jobId);

            // Check content info
            if (string.IsNullOrEmpty(pAttachment.ContentUuid))
            {
                // Caller has content
                if (pAttachment.Content == null || pAttachment.Content.Length == 0)
                {
                    // No content found
                    BatchHubEngineExceptionUtils.ThrowJobInvalidAttachmentCreateInfo(null);
                }
            }

            // Create file content if necessary
            if (string.IsNullOrEmpty(pAttachment.ContentUuid))
            {
                // Get VaultName from configuration
                IVault pContentVault = Repository.GetVaultByName(Sdk.Implementation.RepositoryConfigBase<BatchHubEngineConfig>.Settings[Repository].Content.VaultName);

                // The vault comes from the repository's BatchHub configuration. For a vault that
                // is not a database vault, the bytes are stored before the transaction and the new
                // UUID is written back into the caller's pAttachment object. That makes the
                // transaction below take the UUID branch. For a database vault, ContentUuid stays
                // empty and the bytes are passed to CreateAttachment inside the transaction.
                if (pContentVault.VaultType != Core.Database.VaultType.DatabaseVault)
                {
                    // Create content BEFORE the connect transaction
                    pAttachment.ContentUuid = DatabaseUtils.CreateFileContentBeforeConnectTransaction(Repository, pContentVault.Name, pAttachment.Content);
                }
            }

            // Create attachment
            RetryOnDeadlock(10, () =>
            {
                Repository.ExecuteTransaction(() =>
                {
                    // This branch is reached when the caller supplied ContentUuid or when it was
                    // set just above for a non-database vault. The else branch handles only the
                    // database-vault case.
                    if (!string.IsNullOrEmpty(pAttachment.ContentUuid))
                    {
                        // ContentUuid is available
                        pJob.CreateAttachment(pAttachment.Name, pAttachment.FileName, pAttachment.ContentUuid);
                    }
                    else
                    {
                        // ContentUuid not available, content is available
                        pJob.CreateAttachment(pAttachment.Name, pAttachment.FileName, Sdk.Implementation.RepositoryConfigBase<BatchHubEngineConfig>.Settings[Repository].Content.VaultName, pAttachment.Content);
                    }
                });
            });
        }

        /// <summary>
        /// Lists the job's attachments with their name, file name, content size and vault name.
        /// Vault names are looked up by ID separately for each query row.
        /// </summary>
        [ServiceMethod, ServiceCategory("IceNet.BatchHub"), ServiceCategory("IceNet.BatchHub.UI"), Description("Gets information about the attachments of the job.")]
        [return: ServiceParameter("Attachments"), ServiceRequired, Description("The list of attachments associated with the batch job.")]
        public BatchJobAttachmentInfo[] BatchJobGetAttachments([ServiceParameter("JobId"), ServiceRequired, Description("The batch job ID.")] string jobId)
        {
            // Check parameters
            ExceptionUtils.CheckParamNotNull("JobId", jobId);

            // The array is sized to the query result, so a job with no attachments returns an
            // empty array, not null.
            BatchJobAttachmentInfo[] aResult = null;

            // Get batch job
            IJob pJob = GetJobByUuid(jobId);

            RetryOnDeadlock(10, () =>
            {
                JobAttachmentsQueryResult[] aQueryResults = new JobAttachmentsQuery(Repository).Execute(pJob.Id);
                aResult = new BatchJobAttachmentInfo[aQueryResults.Length];
                for (int i = 0; i < aQueryResults.Length; i++)
                {
                    aResult[i] = new BatchJobAttachmentInfo()
                    {
                        Name = aQueryResults[i].Name,
                        FileName = aQueryResults[i].FileName,
                        ContentSize = aQueryResults[i].ContentSize,
                        VaultName = Repository.GetVaultById(aQueryResults[i].VaultId).Name
                    };
                }
            });

            return aResult;
        }

        /// <summary>
        /// Returns the full content of one named attachment as a byte array.
        /// </summary>
        [ServiceMethod, ServiceCategory("IceNet.BatchHub"), ServiceCategory("IceNet.BatchHub.UI"), Description("Retrieves the content of a batch job attachment.")]
        [return: ServiceParameter("AttachmentContent"), ServiceRequired, Description("The attachment content.")]
        public byte[] BatchJobReadAttachment([ServiceParameter("JobId"), ServiceRequired, Description("The batch job ID.")] string jobId,
            [ServiceParameter("AttachmentName"), ServiceRequired, Description("The attachment name.")] string attachmentName)
        {
            // Check parameters
            ExceptionUtils.CheckParamNotNull("JobId", jobId);
            ExceptionUtils.CheckParamNotNull("AttachmentName", attachmentName);

            // Get batch job
            IJob pJob = GetJobByUuid(jobId);

            // Get attachment content
            byte[] aContent = null;
            RetryOnDeadlock(10, () =>
            {
                // The attachment found by name is cast to IFile, and ReadContent fills the
                // captured aContent through its out parameter.
                pJob.GetAttachment(attachmentName).Cast<IFile>().ReadContent(out aContent);
            });
            return aContent;
        }

        /// <summary>
        /// Builds a time-limited download URL for the attachment's content. This works only for
        /// vaults whose protocol can build URLs.
        /// </summary>
        [ServiceMethod, ServiceCategory("IceNet.BatchHub"), ServiceCategory("IceNet.BatchHub.UI"), Description("Retrieves the URL (HTTP/S GET) for a batch job attachment. This method fails if the attachment is not stored in an HTTP/S Vault.")]
        [return: ServiceParameter("AttachmentUrl"), ServiceRequired(AllowEmptyStrings = false), Description("The attachment URL.")]
        public string BatchJobGetAttachmentUrl([ServiceParameter("JobId"), ServiceRequired, Description("The batch job ID.")] string jobId,
            [ServiceParameter("AttachmentName"), ServiceRequired, Description("The attachment name.")] string attachmentName)
        {
            // Check parameters
            ExceptionUtils.CheckParamNotNull("JobId", jobId);
            ExceptionUtils.CheckParamNotNull("AttachmentName", attachmentName);

            // Get batch job
            IJob pJob = GetJobByUuid(jobId);

            // Get attachment URL
            string url = null;
            RetryOnDeadlock(10, () =>
            {
                // The attachment's content version from GetContentVersion(-1) supplies the vault
                // ID, the content UUID and the file name used below.
                var currentVersion = pJob.GetAttachment(attachmentName).Cast<IFile>().GetContentVersion(-1);

                // Get vault
                IVault v = Repository.GetVaultById(currentVersion.VaultId);

                // Only a vault protocol that implements IVaultUrlBuilder can produce a URL. Any
                // other vault type throws before a URL is built.
                IVaultUrlBuilder b = v.GetProtocol() as IVaultUrlBuilder;
                if (b == null)
                {
                    BatchHubEngineExceptionUtils.ThrowMethodSupportedForHttpVaultOnly(null, "BatchJobGetAttachmentUrl");
                }

                string mimeType = HttpUtils.GetMimeType(currentVersion.FileName);
                // The MIME type is derived from the stored file name, and the URL expires one hour
                // after the current UTC time.
                url = b.BuildDownloadUrl(true, currentVersion.ContentUuid, DateTime.UtcNow.AddHours(1), currentVersion.FileName, mimeType, "attachment");
            });
            return url;
        }

        /// <summary>
        /// Destroys one named attachment of the job inside a transaction.
        /// </summary>
        [ServiceMethod, ServiceCategory("IceNet.BatchHub"), ServiceCategory("IceNet.BatchHub.UI"), Description("Deletes a batch job attachment.")]
        public void BatchJobDeleteAttachment([ServiceParameter("JobId"), ServiceRequired, Description("The batch job ID.")] string jobId,
            [ServiceParameter("AttachmentName"), ServiceRequired, Description("The attachment name.")] string attachmentName)
        {
            // Check parameters
            ExceptionUtils.CheckParamNotNull("JobId", jobId);
            ExceptionUtils.CheckParamNotNull("AttachmentName", attachmentName);

            // Get batch job
            IJob pJob = GetJobByUuid(jobId);

            // The attachment is looked up by name before the retry and the transaction, so only
            // Destroy runs inside them.
            var attachment = pJob.GetAttachment(attachmentName);

            // Destroy attachment
            RetryOnDeadlock(10, () =>
            {
                Repository.ExecuteTransaction(() =>
                {
                    attachment.Destroy();
                });
            });
        }

        /// <summary>
        /// Copies four fields from each worker row of WorkersWithStatusQuery, in query order. No
        /// retry or transaction is used.
        /// </summary>
        [ServiceMethod, ServiceCategory("IceNet.BatchHub"), ServiceCategory("IceNet.BatchHub.UI"), Description("Retrieves the list of workers.")]
        [return: ServiceParameter("Workers"), ServiceRequired, Description("The list of workers.")]
        public BatchWorkerInfo[] BatchWorkerGetList()
        {
            List<BatchWorkerInfo> l = new List<BatchWorkerInfo>();
            foreach (var t in new WorkersWithStatusQuery(Repository).Execute())
            {
                BatchWorkerInfo w = new BatchWorkerInfo()
                {
                    Name = t.Name,
                    Description = t.Description,
                    NotificationInterval = t.NotificationInterval,
                    LastActive = t.LastActive
                };

                l.Add(w);
            }

            return l.ToArray();
        }

        /// <summary>
        /// Refreshes the worker's LastActive time. A long-running job can call this repeatedly so
        /// the worker still shows recent activity.
        /// </summary>
        [ServiceMethod, ServiceCategory("IceNet.BatchHub"), ServiceCategory("IceNet.BatchHub.UI"), Description("Updates the LastActive timestamp of the worker. Use this method while processing a long-running batch job to keep the health status of the worker green.")]
        public void BatchWorkerNotify([ServiceParameter("WorkerName"), ServiceRequired, Description("The batch worker name.")] string workerName)
        {
            // Check parameters
            ExceptionUtils.CheckParamNotNull("WorkerName", workerName);

            // The update itself is delegated to UpdateWorkerActiveTimestamp, which is shared with
            // other parts of the service.
            UpdateWorkerActiveTimestamp(workerName);
        }

        /// <summary>
        /// Lists all vaults. A vault is marked available when its protocol can be created. HTTP
        /// support and the maximum request size are reported only for protocols that implement
        /// IVaultUrlBuilder.
        /// </summary>
        [ServiceMethod, ServiceCategory("IceNet.BatchHub"), ServiceCategory("IceNet.BatchHub.UI"), Description("Retrieves all vaults and indicates which vaults are available for access.")]
        [return: ServiceParameter("Vaults"), ServiceRequired, Description("All vaults. An IsAvailable flag indicates which vaults are properly configured and available for access.")]
        public BatchHubVaultInfo[] BatchHubGetVaults()
        {
            // Get all vaults
            IVault[] aVaults = Repository.GetVaults();

            List<BatchHubVaultInfo> l = new List<BatchHubVaultInfo>();
            foreach (var v in aVaults)
            {
                BatchHubVaultInfo vi = new BatchHubVaultInfo()
                {
                    Name = v.Name,
                    DisplayName = v.DisplayName,
                    Description = v.Description,
                    VaultType = v.VaultType,
                };

                // Check accessibility
                try
                {
                    // GetProtocol is used as the availability probe. A ConfigurationException
                    // marks the vault as unavailable, while any other exception ends the whole
                    // call.
                    IVaultProtocol vp = v.GetProtocol();

                    IVaultUrlBuilder vb = vp as IVaultUrlBuilder;

                    vi.IsAvailable = true;
                    vi.IsHttpSupported = vb != null;
                    // A vault that cannot build URLs reports MaxRequestSize = -1.
                    vi.MaxRequestSize = vb != null ? vb.MaxRequestSize : -1;
                }
                catch (ConfigurationException)
                {
                    // For an unavailable vault, IsHttpSupported and MaxRequestSize are left at
                    // whatever BatchHubVaultInfo's initializer gives them.
                    vi.IsAvailable = false;
                }

                l.Add(vi);
            }

            return l.ToArray();
        }

        /// <summary>
        /// First step of an HTTP/S upload. It creates the content record with the declared size and
        /// hash, then returns upload URL information keyed by the new content UUID. The caller
        /// uploads to those URLs and later passes the UUID to BatchJobAddAttachment.
        /// </summary>
        [ServiceMethod, ServiceCategory("IceNet.BatchHub"), ServiceCategory("IceNet.BatchHub.UI"), Description("Creates a file content record. Use the resulting URLs to upload the file content to the vault. Then use the file content UUID to add an attachment with the uploaded file content. The provided URLs are for immediate use and will expire within one day.")]
        [return: ServiceParameter("UploadInfo"), ServiceRequired, Description("The information required to upload file content to an HTTP/S vault.")]
        public Core.Database.FileContentUploadUrlInfo BatchHubCreateFileContent([ServiceParameter("VaultName"), ServiceRequired, Description("The vault name.")] string vaultName,
            [ServiceParameter("ContentSize"), ServiceRequired, Description("The file content size.")] long contentSize,
            [ServiceParameter("ContentHash"), ServiceRequired, Description("The file content hash.")] string contentHash)
        {
            // Check parameters
            ExceptionUtils.CheckParamNotNull("VaultName", vaultName);
            // Only the vault name and hash are checked for null. contentSize is used as given.
            ExceptionUtils.CheckParamNotNull("ContentHash", contentHash);

            // Get vault (checks Ice.VaultAccess.*
            IVault pVault = Repository.GetVaultByName(vaultName);

            // Check URL builder
            IVaultUrlBuilder ub = pVault.GetProtocol() as IVaultUrlBuilder;
            // Checked before the record is created, so a vault without URL support throws without
            // leaving an orphan content record.
            if (ub == null)
            {
                BatchHubEngineExceptionUtils.ThrowMethodSupportedForHttpVaultOnly(null, nameof(BatchHubCreateFileContent));
            }

            // Create file content record
            string contentUuid = null;
            // The record is created in its own transaction without RetryOnDeadlock. The upload
            // URLs built after it expire 24 hours after the current UTC time.
            Repository.ExecuteTransaction(() =>
            {
                contentUuid = pVault.CreateFileContent(contentSize, contentHash).Uuid;
            });

            // Build UrlInfo
            return ub.BuildUploadUrlInfo(true, contentUuid, contentSize, DateTime.UtcNow.AddHours(24));
        }

        #endregion // Public service methods
    }
}
