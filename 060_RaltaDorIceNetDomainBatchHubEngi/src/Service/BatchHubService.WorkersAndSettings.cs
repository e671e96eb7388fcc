/*
 * Provides the BatchHub UI service operations for workers, general settings, batch job metadata,
 * repository mode, database information and attachment download URLs, plus the nested Cvt helpers
 * that convert between strings stored on business objects and service enums. Every public service
 * method validates its parameters, then requires write-level authorization on "System.All", and
 * only then reads or changes objects through the shared Repository. The two update methods change
 * configuration objects inside Repository.ExecuteTransaction and call ConfigUtils.UpdatedConfig
 * inside the same transaction. Cvt throws an internal error for any value it does not know, in
 * both directions.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Database.Query;
using RaltaDor.IceNet.Core.Model.Implementation;
using System.ComponentModel;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Sdk;
using RaltaDor.IceNet.Sdk.Service;
using RaltaDor.IceNet.Sdk.Utils;
using RaltaDor.IceNet.Core.Runtime;
using RaltaDor.IceNet.Core.Model.File;
using RaltaDor.IceNet.Domain.Platform.Service;
using RaltaDor.IceNet.Domain.BatchHub.Engine.Utils;
using RaltaDor.IceNet.Domain.BatchHub.Engine.BusinessObjects;

namespace RaltaDor.IceNet.Domain.BatchHub.Engine.Service
{
   public partial class BatchHubService : IceNetService, IBatchHubService
   {
      // logger
      private static readonly ILogger s_pLog = LoggingUtils.GetLogger("ic.dm.bt.sv");

      #region Worker methods

      /// <summary>
      /// Looks up the worker configuration by name and fills the result from two objects: name,
      /// description and notification interval come from the configuration, while LastActive comes
      /// from its linked status object. The null check runs before authorization, so a null name is
      /// rejected even for callers without rights.
      /// </summary>
      [ServiceMethod]
      [ServiceCategory("IceNet.BatchHub.UI")]
      [Description("Get details of a batch worker.")]
      [return: ServiceParameter("WorkerDetails"), ServiceRequired]
      [return: Description("Details of the worker.")]
      public BatchWorkerInfo BatchWorkerGetDetails([ServiceParameter("WorkerName"), ServiceRequired, Description("Name of the worker.")] string workerName,
                                                   [ServiceParameter("WorkerMetadata"), ServiceRequired, Description("Additional information about properties of a worker.")] out BatchWorkerMetadataInfo batchWorkerMetadata)
      {
         #region Check params

         ExceptionUtils.CheckParamNotNull("WorkerName", workerName);

         #endregion Check params

         // check authorization
         CheckAuthorization("System.All", AuthorizationLevel.Write);

         // get the worker
         IWorkerConfig workerConfig = BatchHubUtils.GetWorkerConfig(Repository, workerName);
         // get the worker status
         IWorkerStatus workerStatus = workerConfig.WorkerStatus;

         BatchWorkerInfo worker = new BatchWorkerInfo();
         worker.Name = workerConfig.Name;
         worker.Description = workerConfig.Description;
         worker.NotificationInterval = workerConfig.NotificationInterval;
         worker.LastActive = workerStatus.LastActive;

         // The metadata does not depend on workerName, so every worker gets the same property
         // descriptions.
         batchWorkerMetadata = GetWorkerMetaData();

         return worker;
      }

      /// <summary>
      /// Builds display metadata for the four worker properties. Name and Description use fixed
      /// texts with empty descriptions. NotificationInterval and LastActive take their name,
      /// display name and description from the attribute definitions of the WorkerConfig and
      /// WorkerStatus object types, so those labels follow the repository model.
      /// </summary>
      private BatchWorkerMetadataInfo GetWorkerMetaData()
      {
         BatchHubPropertyMetadataInfo MakePropertyInfo(string name, string displayName, string description)
         {
            return new BatchHubPropertyMetadataInfo
            {
               PropertyName = name,
               PropertyDisplayName = displayName,
               PropertyDescription = description
            };
         }
         // Resolves the attribute on the given type, then reuses MakePropertyInfo so both paths
         // produce the same shape.
         BatchHubPropertyMetadataInfo MakePropertyInfoByAttrName(IObjType objType, string attrDefName)
         {
            IAttrDef attrDef = objType.GetAttrDefByName(attrDefName);
            return MakePropertyInfo(attrDef.Name, attrDef.GetDisplayName(), ModelUtils.GetDescription(attrDef));
         }

         // The two object types are looked up by fixed names and must match the types that declare
         // NotificationInterval and LastActive.
         IObjType workerConfigType = Repository.GetObjTypeByName("IceNet.BatchHub.WorkerConfig");
         IObjType workerStatusType = Repository.GetObjTypeByName("IceNet.BatchHub.WorkerStatus");


         BatchWorkerMetadataInfo worker = new BatchWorkerMetadataInfo();

         worker.Name = MakePropertyInfo("Name", IceNetTexts.Name, "");
         worker.Description = MakePropertyInfo("Description", IceNetTexts.Description, "");
         worker.NotificationInterval = MakePropertyInfoByAttrName(workerConfigType, "NotificationInterval");
         worker.LastActive = MakePropertyInfoByAttrName(workerStatusType, "LastActive");

         return worker;
      }

      /// <summary>
      /// Replaces the name, description and notification interval of an existing worker. The worker
      /// is located by workerName, and updateInfo.Name then becomes its new name, so later calls
      /// must use that name.
      /// </summary>
      [ServiceMethod]
      [ServiceCategory("IceNet.BatchHub.UI")]
      [Description("Updates properties of a worker.")]
      public void BatchWorkerUpdate([ServiceParameter("WorkerName"), ServiceRequired, Description("Name of the added worker.")] string workerName,
                                    [ServiceParameter("UpdateInfo"), ServiceRequired, Description("New values for updated properties.")] BatchWorkerUpdateInfo updateInfo)
      {
         #region Check params
         ExceptionUtils.CheckParamNotNull("UpdateInfo", updateInfo);
         ExceptionUtils.CheckParamNotNull("WorkerName", workerName, true);
         ExceptionUtils.CheckParamNotNull("UpdateInfo.WorkerName", updateInfo.Name, true);
         ExceptionUtils.CheckParamNotNull("UpdateInfo.Description", updateInfo.Description, false);
         ExceptionUtils.CheckParamNotNull("UpdateInfo.NotificationInterval", updateInfo.NotificationInterval, false);

         #endregion

         // check authorization
         CheckAuthorization("System.All", AuthorizationLevel.Write);

         // get the worker
         IWorkerConfig workerConfig = BatchHubUtils.GetWorkerConfig(Repository, workerName);

         // The configuration is fetched before the transaction, and all three properties are
         // assigned inside it. Every call overwrites all three values, so a caller that only
         // changes one must send the current values for the others.
         Repository.ExecuteTransaction(() =>
         {
            // update worker properties
            workerConfig.Name = updateInfo.Name;
            workerConfig.Description = updateInfo.Description;
            workerConfig.NotificationInterval = updateInfo.NotificationInterval;

            // Runs inside the same transaction as the property changes, so the configuration
            // change is recorded together with them.
            ConfigUtils.UpdatedConfig(Repository);
         });
      }

      /// <summary>
      /// Lookup and removal are delegated to BatchHubUtils.DeleteWorkerConfig; this method only
      /// validates the name and checks authorization.
      /// </summary>
      [ServiceMethod]
      [ServiceCategory("IceNet.BatchHub.UI")]
      [Description("Delete a batch worker.")]
      public void BatchWorkerDelete([ServiceParameter("WorkerName"), Description("The worker name."), ServiceRequired] string workerName)
      {
         #region Check params

         ExceptionUtils.CheckParamNotNull("WorkerName", workerName, true);

         #endregion

         // check authorization
         CheckAuthorization("System.All", AuthorizationLevel.Write);

         BatchHubUtils.DeleteWorkerConfig(Repository, workerName);
      }

      #endregion Worker methods

      #region RunSettings methods

      /// <summary>
      /// Reads the default vault name from the engine configuration without going through any
      /// cache.
      /// </summary>
      [ServiceMethod]
      [ServiceCategory("IceNet.BatchHub.UI")]
      [Description("Get uncached general BatchHub settings.")]
      [return: ServiceParameter("GeneralSettings"), ServiceRequired]
      public BatchHubGeneralSettingsInfo BatchHubGeneralSettingsGet()
      {
         // check authorization
         CheckAuthorization("System.All", AuthorizationLevel.Write);

         // Get config object (create it if needed)
         IBatchHubEngineConfig batchHubEngineConfig = BatchHubUtils.GetBatchHubEngineConfig(Repository);

         BatchHubGeneralSettingsInfo runSettings = new BatchHubGeneralSettingsInfo();
         // Both a null configuration object and a null DefaultVault produce an empty string, so
         // callers never receive null here.
         runSettings.DefaultVaultName = batchHubEngineConfig?.DefaultVault ?? string.Empty;
         return runSettings;
      }

      /// <summary>
      /// Stores a new default vault name in the engine configuration.
      /// </summary>
      [ServiceMethod]
      [ServiceCategory("IceNet.BatchHub.UI")]
      [Description("Set general BatchHub settings.")]
      public void BatchHubGeneralSettingsSet([ServiceParameter("Settings"), ServiceRequired] BatchHubGeneralSettingsInfo settings)
      {
         #region Check params
         ExceptionUtils.CheckParamNotNull("Settings", settings);
         #endregion

         // check authorization
         CheckAuthorization("System.All", AuthorizationLevel.Write);

         // Get config object (create it if needed)
         IBatchHubEngineConfig batchHubEngineConfig = BatchHubUtils.GetBatchHubEngineConfig(Repository);

         string defaultVaultName = settings.DefaultVaultName;
         // The vault is looked up before the transaction opens. If this lookup throws, the
         // configuration is left unchanged.
         Repository.GetVaultByName(defaultVaultName);;

         // The name is stored as given, and UpdatedConfig is called in the same transaction.
         Repository.ExecuteTransaction(() =>
         {
            // update the default vault
            batchHubEngineConfig.DefaultVault = defaultVaultName;

            ConfigUtils.UpdatedConfig(Repository);
         });
      }

      #endregion

      #region Batch Jobs Methods

      /// <summary>
      /// Describes the properties of jobs in one queue. Id and Description are fixed string
      /// properties. Every attribute of the queue type is then described, and each one goes either
      /// into a fixed slot, when the Job root type declares it, or into JobProperties.
      /// </summary>
      [ServiceMethod]
      [ServiceCategory("IceNet.BatchHub.UI")]
      [Description("Get metadata of a batch job.")]
      [return: ServiceParameter("BatchJobMetadata"), ServiceRequired]
      [return: Description("Metadata of a batch job.")]
      public BatchJobMetadataInfo BatchJobGetMetadata([ServiceParameter("QueueName"), ServiceRequired, Description("Name of the queue.")] string queueName)
      {
         #region Check params

         ExceptionUtils.CheckParamNotNull("QueueName", queueName);

         #endregion

         // check authorization
         CheckAuthorization("System.All", AuthorizationLevel.Write);

         // The queue is an object type; its attribute definitions drive the rest of this method.
         IObjType queueType = BatchHubUtils.GetQueueByName(Repository, queueName);

         // One empty array is shared by every property that has no enumeration values.
         var emptyEnumArr = Array.Empty<BatchHubEnumerationValueInfo>();
         BatchJobMetadataInfo batchJobMetadataInfo = new BatchJobMetadataInfo();
         batchJobMetadataInfo.Id = new BatchJobPropertyMetadataInfo()
         {
            PropertyName = "Id",
            PropertyDisplayName = IceNetTexts.Id,
            PropertyDescription = "",
            Unit = "",
            StorageType = AttrStorageType.Standard,
            ValueType = AttrValueType.String,
            EnumerationValues = emptyEnumArr
         };
         batchJobMetadataInfo.Description = new BatchJobPropertyMetadataInfo()
         {
            PropertyName = "Description",
            PropertyDisplayName = IceNetTexts.Description,
            PropertyDescription = "",
            Unit = "",
            StorageType = AttrStorageType.Standard,
            ValueType = AttrValueType.String,
            EnumerationValues = emptyEnumArr
         };

         // Used only to compare names with each attribute's declaring type, which decides the slot
         // the property goes into.
         IObjType jobRootType = Repository.GetObjTypeByName("IceNet.BatchHub.Job");

         List<BatchJobPropertyMetadataInfo> propertyMetadataList = new();

         foreach (IAttrDef attrDef in queueType.GetAttrDefs(true))
         {
            var attrType = attrDef.AttrType;

            // Name, labels, unit and storage type come straight from the model. Value type and
            // enumeration values are filled in by the branch below.
            var jobProperty = new BatchJobPropertyMetadataInfo
            {
               PropertyName = attrDef.Name,
               PropertyDisplayName = attrDef.GetDisplayName(),
               PropertyDescription = ModelUtils.GetDescription(attrDef),
               Unit = attrType.Uom,
               StorageType = attrDef.StorageType
            };

            // Matching is by attribute name only, regardless of which type declares it. A
            // queue-specific attribute named Priority therefore also gets these five fixed values
            // instead of the model's values.
            if (attrDef.Name == "Priority")
            {
               jobProperty.ValueType = AttrValueType.Enum;
               jobProperty.EnumerationValues = new[]
               {
                  Cvt.ToEnumerationValue(BatchJobPriority.VeryLow),
                  Cvt.ToEnumerationValue(BatchJobPriority.Low),
                  Cvt.ToEnumerationValue(BatchJobPriority.Normal),
                  Cvt.ToEnumerationValue(BatchJobPriority.High),
                  Cvt.ToEnumerationValue(BatchJobPriority.VeryHigh),
               };
            }
            else if (attrDef.Name == "CompletionStatus")
            {
               // CompletionStatus is likewise forced to the four service enum values, with
               // NotCompleted first.
               jobProperty.ValueType = AttrValueType.Enum;
               jobProperty.EnumerationValues = new[]
               {
                 Cvt.ToEnumerationValue(BatchJobCompletionStatus.NotCompleted),
                 Cvt.ToEnumerationValue(BatchJobCompletionStatus.Success),
                 Cvt.ToEnumerationValue(BatchJobCompletionStatus.Warning),
                 Cvt.ToEnumerationValue(BatchJobCompletionStatus.Error)
               };
            }
            else if (attrType.ValueType == AttrValueType.Enum)
            {
               // Any other enum attribute lists the model's enumeration values, each converted
               // together with its attribute type.
               jobProperty.ValueType = AttrValueType.Enum;
               jobProperty.EnumerationValues = attrType.GetEnumValues().Select(enumValue => Cvt.ToEnumerationValue(attrType, enumValue)).ToArray();
            }
            else
            {
               // Non-enum attributes keep the model's value type and get the shared empty array.
               jobProperty.ValueType = attrType.ValueType;
               jobProperty.EnumerationValues = emptyEnumArr;
            }

            // Types are compared by name. For example, a queue attribute such as "Customer"
            // declared on the queue's own type goes to JobProperties, while "Status" declared on
            // IceNet.BatchHub.Job fills the Status slot.
            if (attrDef.ObjType.Name == jobRootType.Name)
            {
               switch (attrDef.Name)
               {
                  case "Priority": batchJobMetadataInfo.Priority = jobProperty; break;
                  case "Lane": batchJobMetadataInfo.Lane = jobProperty; break;
                  case "Status": batchJobMetadataInfo.Status = jobProperty; break;
                  case "CompletedOn": batchJobMetadataInfo.CompletedOn = jobProperty; break;
                  case "ProcessedBy": batchJobMetadataInfo.ProcessedBy = jobProperty; break;
                  case "CompletionStatus": batchJobMetadataInfo.CompletionStatus = jobProperty; break;
                  case "ScheduledOn": batchJobMetadataInfo.ScheduledOn = jobProperty; break;
                  case "SubmittedBy": batchJobMetadataInfo.SubmittedBy = jobProperty; break;
                  case "SubmittedOn": batchJobMetadataInfo.SubmittedOn = jobProperty; break;
                  // Any attribute on the Job root type that is not listed above makes the whole
                  // call fail. Adding an attribute to that type therefore needs a new case here
                  // and a matching slot on BatchJobMetadataInfo.
                  default: throw BatchHubEngineExceptionUtils.CreateInternalError(null, $"Unsupported batch job property [{attrDef.Name}]"); 
               }
            }
            else
            {
               propertyMetadataList.Add(jobProperty);
            }
         }

         // JobProperties keeps the order in which GetAttrDefs returned the attributes.
         batchJobMetadataInfo.JobProperties = propertyMetadataList.ToArray();

         return batchJobMetadataInfo;
      }

      #endregion

      #region Repository Mode

      /// <summary>
      /// Only checks authorization; the mode change itself is done by RepositoryModeUtils.
      /// </summary>
      [ServiceMethod]
      [ServiceCategory("IceNet.BatchHub.UI")]
      [Description("Sets the mode of the Batch Hub repository.")]
      public void BatchHubSetRepositoryMode([ServiceParameter("RepositoryMode"), ServiceRequired, Description("Repository mode to set.")]
                                            RepositoryMode mode)
      {
         // check authorization
         CheckAuthorization("System.All", AuthorizationLevel.Write);

         RepositoryModeUtils.SetRepositoryMode(Repository, mode);
      }

      #endregion

      #region DatabaseInfo Methods

      /// <summary>
      /// Collects three groups of data into one result: the repository mode and its four
      /// timestamps, the object counts from the database statistics, and the database parameters as
      /// name/value pairs.
      /// </summary>
      [ServiceMethod]
      [ServiceCategory("IceNet.BatchHub.UI")]
      [Description("Get information about the BatchHub database.")]
      [return: ServiceParameter("BatchHubDatabaseInfo"), ServiceRequired]
      [return: Description("Information about a BatchHub database.")]
      public BatchHubDatabaseInfo BatchHubGetDatabaseInfo()
      {
         // check authorization
         CheckAuthorization("System.All", AuthorizationLevel.Write);

         RepositoryMode repositoryMode;
         DateTime databaseTimestamp;
         DateTime runtimeTimestamp;
         DateTime modelTimestamp;
         DateTime configTimestamp;
         // All five values are returned through out parameters in a single call and copied
         // unchanged into the mode info below.
         RepositoryModeUtils.GetRepositoryStatus(Repository, out repositoryMode,
                                                 out databaseTimestamp, out runtimeTimestamp, out modelTimestamp, out configTimestamp);
         DatabaseStatistics stats = Repository.GetDatabaseStatistics();
         // Each dictionary entry becomes one BatchHubDatabaseParamInfo, in the dictionary's
         // enumeration order.
         IDictionary<string, string> dbParams = Repository.GetDatabaseParameters();

         BatchHubRepositoryModeInfo repositoryModeInfo = new BatchHubRepositoryModeInfo()
         {
            // Gets information about the repository status
            RepositoryMode = repositoryMode,
            DatabaseTimestamp = databaseTimestamp,
            RuntimeTimestamp = runtimeTimestamp,
            ModelTimestamp = modelTimestamp,
            ConfigTimestamp = configTimestamp
         };
         BatchHubDatabaseStatisticsInfo statisticsInfo = new BatchHubDatabaseStatisticsInfo()
         {
            // Gets database statistics
            ObjectCount = stats.ObjectCount,
            FolderCount = stats.FolderCount,
            RelationshipCount = stats.RelationshipCount,
            AttrValueCount = stats.AttrValueCount
         };

         // Get database parameters
         BatchHubDatabaseParamInfo[] paramsArray = dbParams.Select(kv => new BatchHubDatabaseParamInfo()
                                                                         { ParamName = kv.Key, ParamValue = kv.Value }).ToArray();

         // The result simply bundles the three parts built above, with no further processing.
         BatchHubDatabaseInfo databaseInfo = new BatchHubDatabaseInfo();
         databaseInfo.RepositoryModeInfo = repositoryModeInfo;
         databaseInfo.DatabaseStatisticsInfo = statisticsInfo;
         databaseInfo.DatabaseParamsInfo = paramsArray;

         return databaseInfo;
      }

      #endregion

      #region Vault methods

      /// <summary>
      /// Builds a download URL for one job attachment. The job is resolved by ID, the attachment by
      /// name and then cast to a file, and a read token is issued for that file's content.
      /// VaultProtocolService builds the URL from the token. appServerVaultBaseUrl is not checked
      /// here and is passed on as given, even when null.
      /// </summary>
      [ServiceMethod]
      [ServiceCategory("IceNet.BatchHub.UI")]
      [Description("Retrieves the URL (HTTP/S GET) for a batch job attachment. This method attempts to provide a URL for any type of vault.")]
      [return: ServiceParameter("AttachmentUrl"), ServiceRequired]
      [return: Description("The attachment URL.")]
      public string BatchJobBuildAttachmentDownloadUrl([ServiceParameter("JobId"), ServiceRequired, Description("The batch job ID.")] string jobId,
                                                       [ServiceParameter("AttachmentName"), ServiceRequired, Description("The attachment name.")] string attachmentName,
                                                       [ServiceParameter("AppServerVaultBaseUrl"), Description("The base URL of the AppServerVault endpoint.")] string appServerVaultBaseUrl)
      {
         #region Check params

         ExceptionUtils.CheckParamNotNull("JobId", jobId, true);
         ExceptionUtils.CheckParamNotNull("AttachmentName", attachmentName, true);

         #endregion

         // check authorization
         CheckAuthorization("System.All", AuthorizationLevel.Write);

         var job = GetJobByUuid(jobId);
         var attachment = job.GetAttachment(attachmentName);
         // Cast is used here to view the attachment as a file, since only file content can be
         // downloaded.
         IFile file = attachment.Cast<IFile>();

         // The content version is chosen by passing -1. Its content UUID and file name feed both
         // the token and the URL.
         ContentVersion version = file.GetContentVersion(-1);
         // The token is scoped to "filecontent-read" for this one content UUID, so it grants
         // nothing beyond reading this content.
         string authorizationToken = CreateAuthorizationToken("filecontent-read", version.ContentUuid);

         // IsBatchHubVault is set to false, and the caller's base URL is forwarded for the
         // AppServerVault case.
         VaultProtocolServiceOptionsInfo options = new VaultProtocolServiceOptionsInfo()
         {
            IsBatchHubVault = false,
            AppServerVaultBaseUrl = appServerVaultBaseUrl
         };

         // The vault protocol service is obtained through the adapter bound to this service
         // instance, and its URL builder is called with the last two arguments null.
         VaultProtocolService vaultProtocol = ServiceAdapter<VaultProtocolService>.Instance(this);

         string authenticationUrl = vaultProtocol.VaultProtocolBuildDownloadUrl(authorizationToken, options,
                                                                                version.ContentUuid, version.FileName, null, null);

         return authenticationUrl;
      }

      #endregion

      #region Helper

      internal static partial class Cvt
      {
         /// <summary>
         /// Converts a stored status string to the service enum. Matching is exact and
         /// case-sensitive, and a null string reaches the default case, so any unknown value
         /// throws.
         /// </summary>
         internal static BatchJobStatus ToBatchJobStatus(string boStatus)
         {
            BatchJobStatus status = BatchJobStatus.Inactive;
            switch (boStatus)
            {
               case "Inactive": status = BatchJobStatus.Inactive; break;
               case "Waiting": status = BatchJobStatus.Waiting; break;
               case "Processing": status = BatchJobStatus.Processing; break;
               case "Completed": status = BatchJobStatus.Completed; break;
               default: throw BatchHubEngineExceptionUtils.CreateInternalError(null, "Wrong batch job status.");
            }

            return status;
         }

         /// <summary>
         /// Inverse of the string overload; the four names match it exactly, so a status survives a
         /// round trip unchanged.
         /// </summary>
         internal static string ToBatchJobStatus(BatchJobStatus status)
         {
            string boStatus = "";
            switch (status)
            {
               case BatchJobStatus.Inactive: boStatus = "Inactive"; break;
               case BatchJobStatus.Waiting: boStatus = "Waiting"; break;
               case BatchJobStatus.Processing: boStatus = "Processing"; break;
               case BatchJobStatus.Completed: boStatus = "Completed"; break;
               default: throw BatchHubEngineExceptionUtils.CreateInternalError(null, "Wrong batch job status.");
            }

            return boStatus;
         }

         /// <summary>
         /// Converts a stored completion status string to the service enum. An empty string means
         /// NotCompleted, while null or any other unknown text throws. For example, "Warning"
         /// becomes BatchJobCompletionStatus.Warning.
         /// </summary>
         internal static BatchJobCompletionStatus ToBatchJobCompletionStatus(string boCompletionStatus)
         {
            BatchJobCompletionStatus completionStatus = BatchJobCompletionStatus.NotCompleted;
            switch (boCompletionStatus)
            {
               case "":
                  completionStatus = BatchJobCompletionStatus.NotCompleted;
                  break;
               case "Success":
                  completionStatus = BatchJobCompletionStatus.Success;
                  break;
               case "Warning":
                  completionStatus = BatchJobCompletionStatus.Warning;
                  break;
               case "Error":
                  completionStatus = BatchJobCompletionStatus.Error;
                  break;
               default: throw BatchHubEngineExceptionUtils.CreateInternalError(null, "Wrong batch job completion status.");
            }

            return completionStatus;
         }

         /// <summary>
         /// Inverse mapping in which NotCompleted becomes an empty string, matching what the string
         /// overload accepts.
         /// </summary>
         internal static string ToBatchJobCompletionStatus(BatchJobCompletionStatus completionStatus)
         {
            string boCompletionStatus = "";
            switch (completionStatus)
            {
               case BatchJobCompletionStatus.NotCompleted:
                  boCompletionStatus = "";
                  break;
               case BatchJobCompletionStatus.Success:
                  boCompletionStatus = "Success";
                  break;
               case BatchJobCompletionStatus.Warning:
                  boCompletionStatus = "Warning";
                  break;
               case BatchJobCompletionStatus.Error:
                  boCompletionStatus = "Error";
                  break;
               default: throw BatchHubEngineExceptionUtils.CreateInternalError(null, "Wrong batch job completion status.");
            }

            return boCompletionStatus;
         }

         /// <summary>
         /// Maps query constraint types to the batch job filter enum one to one. The only name
         /// differences are LessOrEqual to LessEqual and GreaterOrEqual to GreaterEqual.
         /// </summary>
         internal static BatchJobFilterConstraintType ToConstraintType(FindConstraintType constraintType)
         {
            BatchJobFilterConstraintType batchJobConstraintType = BatchJobFilterConstraintType.Equal;
            switch (constraintType)
            {
               case FindConstraintType.Equal: batchJobConstraintType = BatchJobFilterConstraintType.Equal; break;
               case FindConstraintType.NotEqual: batchJobConstraintType = BatchJobFilterConstraintType.NotEqual; break;
               case FindConstraintType.Like: batchJobConstraintType = BatchJobFilterConstraintType.Like; break;
               case FindConstraintType.Less: batchJobConstraintType = BatchJobFilterConstraintType.Less; break;
               case FindConstraintType.LessOrEqual: batchJobConstraintType = BatchJobFilterConstraintType.LessEqual; break;
               case FindConstraintType.Greater: batchJobConstraintType = BatchJobFilterConstraintType.Greater; break;
               case FindConstraintType.GreaterOrEqual: batchJobConstraintType = BatchJobFilterConstraintType.GreaterEqual; break;
               case FindConstraintType.Between: batchJobConstraintType = BatchJobFilterConstraintType.Between; break;

               default: throw BatchHubEngineExceptionUtils.CreateInternalError(null, "Wrong constraint type.");
            }

            return batchJobConstraintType;
         }

         /// <summary>
         /// Reverse of the mapping above, with the same eight members. A value outside them throws
         /// instead of falling back to Equal.
         /// </summary>
         internal static FindConstraintType ToConstraintType(BatchJobFilterConstraintType constraintType)
         {
            FindConstraintType constraint = FindConstraintType.Equal;
            switch (constraintType)
            {
               case BatchJobFilterConstraintType.Equal: constraint = FindConstraintType.Equal; break;
               case BatchJobFilterConstraintType.NotEqual: constraint = FindConstraintType.NotEqual; break;
               case BatchJobFilterConstraintType.Like: constraint = FindConstraintType.Like; break;
               case BatchJobFilterConstraintType.Less: constraint = FindConstraintType.Less; break;
               case BatchJobFilterConstraintType.LessEqual: constraint = FindConstraintType.LessOrEqual; break;
               case BatchJobFilterConstraintType.Greater: constraint = FindConstraintType.Greater; break;
               case BatchJobFilterConstraintType.GreaterEqual: constraint = FindConstraintType.GreaterOrEqual; break;
               case BatchJobFilterConstraintType.Between: constraint = FindConstraintType.Between; break;

               default: throw BatchHubEngineExceptionUtils.CreateInternalError(null, "Wrong constraint type.");
            }

            return constraint;
         }


         /// <summary>
         /// Converts a stored scheduling day to the DayOfWeek enum used here, which has AllDays and
         /// AllWorkDays members besides the seven days. Matching is case-sensitive: the stored
         /// "AllWorkdays" maps to AllWorkDays, while "monday" throws.
         /// </summary>
         internal static DayOfWeek ToDayOfWeek(string boDayOfWeek)
         {
            DayOfWeek value;

            switch (boDayOfWeek)
            {
               case "AllDays": value = DayOfWeek.AllDays; break;
               case "AllWorkdays": value = DayOfWeek.AllWorkDays; break;
               case "Sunday": value = DayOfWeek.Sunday; break;
               case "Monday": value = DayOfWeek.Monday; break;
               case "Tuesday": value = DayOfWeek.Tuesday; break;
               case "Wednesday": value = DayOfWeek.Wednesday; break;
               case "Thursday": value = DayOfWeek.Thursday; break;
               case "Friday": value = DayOfWeek.Friday; break;
               case "Saturday": value = DayOfWeek.Saturday; break;
               default: throw BatchHubEngineExceptionUtils.CreateInternalError(null, $"[{boDayOfWeek}] is not a valid scheduling time slot day");
            }

            return value;
         }

         /// <summary>
         /// Inverse mapping that produces exactly the strings accepted above, so a day survives a
         /// round trip unchanged.
         /// </summary>
         internal static string ToDayOfWeek(DayOfWeek dayOfWeek)
         {
            switch (dayOfWeek)
            {
               case DayOfWeek.AllDays: return "AllDays";
               case DayOfWeek.AllWorkDays: return "AllWorkdays";
               case DayOfWeek.Sunday: return "Sunday";
               case DayOfWeek.Monday: return "Monday";
               case DayOfWeek.Tuesday: return "Tuesday";
               case DayOfWeek.Wednesday: return "Wednesday";
               case DayOfWeek.Thursday: return "Thursday";
               case DayOfWeek.Friday: return "Friday";
               case DayOfWeek.Saturday: return "Saturday";
               default: throw BatchHubEngineExceptionUtils.CreateInternalError(null, $"[{dayOfWeek}] is not a valid DayOfWeek value");
            }
         }

         /// <summary>
         /// Converts one stored schedule row into a time slot. Start and end are copied as they
         /// are, and an unknown day string throws through ToDayOfWeek.
         /// </summary>
         internal static BatchQueueSchedulingTimeSlotInfo ToScheduleEntry(QueueConfigTableAttributeRow boScheduleRow)
         {
            return new BatchQueueSchedulingTimeSlotInfo()
            {
               StartTime = boScheduleRow.SchedulingTimeslotStart,
               EndTime = boScheduleRow.SchedulingTimeslotEnd,
               DayOfWeek = ToDayOfWeek(boScheduleRow.SchedulingTimeslotDay),
            };
         }

         /// <summary>
         /// Builds a schedule row from a time slot. The day is stored as the string form from
         /// ToDayOfWeek, and the three assigned flags are set so every field of the row is written.
         /// </summary>
         internal static QueueConfigTableAttributeRow ToTimeSlotRow(BatchQueueSchedulingTimeSlotInfo timeSlot)
         {
            return new QueueConfigTableAttributeRow()
            {
               // Time slots are mandatory
               IsSchedulingTimeslotDayAssigned = true,
               IsSchedulingTimeslotEndAssigned = true,
               IsSchedulingTimeslotStartAssigned = true,

               SchedulingTimeslotDay = ToDayOfWeek(timeSlot.DayOfWeek),
               SchedulingTimeslotStart = timeSlot.StartTime,
               SchedulingTimeslotEnd = timeSlot.EndTime,
            };
         }
      }

      #endregion
   }
}
