/*
 * Entry point for fulltext indexing and search. Each public call first checks that the feature is
 * enabled, then converts the domain objects to the service interface types and runs the call
 * through ExecuteService. ExecuteService picks a web service client or a local repository client
 * from the configuration. A failed ServiceResult becomes an ApplicationException carrying the
 * service message, and search results come back through the reverse converters. The enum
 * converters throw on any value they do not list, so a new enum member on either side needs a
 * matching case here.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using RaltaDor.IceNet.Core;
using RaltaDor.IceNet.Domain.Fulltext.Service.Interface;
using RaltaDor.IceNet.Domain.Fulltext.Service.DatabaseClient;
using RaltaDor.IceNet.Domain.Fulltext.Service.WebServiceClient;
using RaltaDor.IceNet.Sdk;
using RaltaDor.IceNet.Sdk.Implementation;
using RaltaDor.IceNet.Web;
using RaltaDor.IceNet.Web.Service.TicketBased;
using ServiceResult = RaltaDor.IceNet.Domain.Fulltext.Service.Interface.ServiceResult;

namespace RaltaDor.IceNet.Domain.Fulltext
{
    public static class FulltextIndex
    {
        /// <summary>
        /// Reads the loaded settings on each access, so it is false when the config section is
        /// missing.
        /// </summary>
        public static bool IsEnabled => FulltextConfig.Settings.IsEnabled;

        /// <summary>
        /// Wraps the task in a one-item list so that single tasks and batches share one service
        /// call.
        /// </summary>
        public static void SubmitIndexTask(FulltextIndexTask task)
        {
            SubmitIndexTasks(new List<FulltextIndexTask>() {task});
        }

        /// <summary>
        /// The whole list goes to the service in one call, and an empty list is still sent. The
        /// enabled check comes first, so when the feature is off nothing is converted and no
        /// service is contacted.
        /// </summary>
        public static void SubmitIndexTasks(List<FulltextIndexTask> ltTasks)
        {
            if (!FulltextConfig.Settings.IsEnabled)
            {
                throw new ApplicationException("Fulltext search is not enabled.");
            }

            ExecuteService(s =>
            {
                // ToList converts every task before the service method runs. An invalid enum value
                // in any task therefore throws first, and no task of the batch is submitted.
                ServiceResult oResult = s.FulltextSubmitIndexTasks(ltTasks.Select(task => ToFulltextIndexTask(task)).ToList());
                if (!oResult.Success)
                {
                    throw new ApplicationException("Service call [FulltextService.SubmitIndexTask] failed: " + oResult.ErrorMessage);
                }
            });
        }

        public static List<FulltextSearchResult> Search(FulltextSearchParameters pParameters)
        {
            if (!FulltextConfig.Settings.IsEnabled)
            {
                throw new ApplicationException("Fulltext search is not enabled.");
            }

            // Starts as an empty list; the service call replaces it through its out parameter.
            List<RaltaDor.IceNet.Domain.Fulltext.Service.Interface.FulltextSearchResult> ltResult = new List<Service.Interface.FulltextSearchResult>();
            ExecuteService(s =>
            {
                // The out argument writes to the captured local variable, which is how the lambda
                // hands its results back to Search.
                ServiceResult oResult = s.FulltextSearch(ToFulltextSearchParameters(pParameters), out ltResult);
                if (!oResult.Success)
                {
                    throw new ApplicationException("Service call [FulltextService.Search] failed: " + oResult.ErrorMessage);
                }
            });

            // Conversion runs after ExecuteService has returned, so any repository scope opened
            // there has already been disposed.
            return ltResult.Select(r => ToFulltextSearchResult(r)).ToList();
        }

        #region intern

        /// <summary>
        /// True only in WebService mode; Local mode uses the in-process client.
        /// </summary>
        internal static bool IsRemote => (FulltextConfig.Settings.Mode == FulltextConfig.ServiceMode.WebService);

        /// <summary>
        /// Callback that receives whichever client ExecuteService builds, so callers code only
        /// against IFulltextService.
        /// </summary>
        internal delegate void ServiceInterfaceCall(IFulltextService pService);

        /// <summary>
        /// Builds a new client on every call and never caches one. The delegate runs synchronously
        /// inside this method, so anything it captures is set by the time ExecuteService returns.
        /// </summary>
        internal static void ExecuteService(ServiceInterfaceCall dServiceCall)
        {
            if (IsRemote)
            {
                // FulltextConfig.Load fills WebService only in WebService mode, which is also the
                // only case where IsRemote is true.
                var oConfig = FulltextConfig.Settings.WebService;
                FulltextServiceWebServiceClient pClient = new FulltextServiceWebServiceClient(oConfig.Url);
                if (oConfig.AuthMode == WebConfig.ServiceAuthenticationMode.Forms)
                {
                    // The ticket uses the fixed user name and expires 24 hours after the current
                    // UTC time.
                    pClient.AuthenticationTicket = TicketBasedWebService.CreateTicket("Administrator", DateTime.UtcNow.AddHours(24), "");
                }
                else if (oConfig.AuthMode == WebConfig.ServiceAuthenticationMode.Aes)
                {
                    // Same user and expiry as the Forms case, but the ticket is built with the
                    // 32-byte key that was checked when the config was loaded.
                    pClient.AuthenticationTicket = TicketBasedWebService.CreateAesTicket("Administrator", DateTime.UtcNow.AddHours(24), "", oConfig.AuthenticationKey);
                }
                else
                {
                    // Any other AuthMode stops the call before the client is used.
                    throw new ApplicationException("FulltextIndex.ExecuteService: wrong Web Service authentication mode.");
                }
                dServiceCall(pClient);
            }
            else
            {
                // Inside a web request the repository of the running HTTP application is used
                // directly, and no scope is opened here.
                if (System.Web.HttpContext.Current != null)
                {
                    LocalFulltextServiceClient pClient = new LocalFulltextServiceClient(IceNetHttpApplication.Current.Repository, "Administrator");
                    dServiceCall(pClient);
                }
                else
                {
                    // Outside a request the repository is reached through this scope, which is
                    // disposed when the delegate returns or throws.
                    using (IceNetApplication.AccessRepository())
                    {
                        LocalFulltextServiceClient pClient = new LocalFulltextServiceClient(IceNetApplication.Repository, "Administrator");
                        dServiceCall(pClient);
                    }
                }
            }
        }

        /// <summary>
        /// Copies every search setting one to one. The two string arrays are copied into new
        /// arrays, and a null array stays null.
        /// </summary>
        internal static Service.Interface.FulltextSearchParameters ToFulltextSearchParameters(RaltaDor.IceNet.Domain.Fulltext.FulltextSearchParameters input)
        {
            return new Service.Interface.FulltextSearchParameters
            {
                QueryString = input.QueryString,
                EscapeQueryString = input.EscapeQueryString,
                RequestPreview = input.RequestPreview,
                FragmentLength = input.FragmentLength,
                FragmentsCount = input.FragmentsCount,
                Offset = input.Offset,
                MaxResults = input.MaxResults,
                Memberships = input.Memberships != null ? input.Memberships.ToArray() : null,
                ObjTypes = input.ObjTypes != null ? input.ObjTypes.ToArray() : null
            };
        }

        /// <summary>
        /// Wraps the converted item and passes PreviewXml through unchanged.
        /// </summary>
        internal static FulltextSearchResult ToFulltextSearchResult(RaltaDor.IceNet.Domain.Fulltext.Service.Interface.FulltextSearchResult input)
        {
            return new FulltextSearchResult
            {
                Item = FulltextIndex.ToFulltextIndexItem(input.Item),
                PreviewXml = input.PreviewXml
            };
        }

        /// <summary>
        /// Copies every field from the service item, so FileVersion and FileContentSize come from
        /// the service rather than from the defaults set by the domain constructor.
        /// </summary>
        internal static FulltextIndexItem ToFulltextIndexItem(RaltaDor.IceNet.Domain.Fulltext.Service.Interface.FulltextIndexItem input)
        {
            return new FulltextIndexItem
            {
                ObjectId = input.ObjectId,
                ObjectName = input.ObjectName,
                ObjectDescription = input.ObjectDescription,
                ObjectType = input.ObjectType,
                ObjectTypeDisplayName = input.ObjectTypeDisplayName,
                ObjectChangedOn = input.ObjectChangedOn,
                FileVersion = input.FileVersion,
                FileName = input.FileName,
                FileContentSize = input.FileContentSize,
                FileContentUuid = input.FileContentUuid
            };
        }

        /// <summary>
        /// Maps FieldType by name. The attribute names are copied as they are, and they are null
        /// for fields built with the one-argument constructor.
        /// </summary>
        internal static Service.Interface.FulltextIndexField ToFulltextIndexField(RaltaDor.IceNet.Domain.Fulltext.FulltextIndexField input)
        {
            return new Service.Interface.FulltextIndexField
            {
                FieldType = FulltextIndex.ToFulltextIndexFieldType(input.FieldType),
                AttrDefDeclTypeName = input.AttrDefDeclTypeName,
                AttrDefName = input.AttrDefName
            };
        }

        /// <summary>
        /// The three list properties are read without null checks. FulltextIndexTask creates these
        /// lists in field initialisers and never replaces them. Each list is copied into a new
        /// List, so later changes to the task do not reach the converted copy.
        /// </summary>
        internal static Service.Interface.FulltextIndexTask ToFulltextIndexTask(RaltaDor.IceNet.Domain.Fulltext.FulltextIndexTask input)
        {
            return new Service.Interface.FulltextIndexTask
            {
                TaskType = FulltextIndex.ToFulltextIndexTaskType(input.TaskType),
                ItemType = FulltextIndex.ToFulltextIndexItemType(input.ItemType),
                ObjectId = input.ObjectId,
                FileVersion = input.FileVersion,
                AuthorizationTarget = FulltextIndex.ToFulltextAuthorizationTarget(input.AuthorizationTarget),
                AuthorizationPath = input.AuthorizationPath.Select(s => ToFulltextAuthorizationStep(s)).ToList(),
                AuthorizationProfiles = input.AuthorizationProfiles.Select(s => s).ToList(),
                AdditionalText = input.AdditionalText,
                AdditionalFields = input.AdditionalFields.Select(f => ToFulltextIndexField(f)).ToList()
            };
        }

        /// <summary>
        /// Only Reverse maps to Reverse; every other value, including an undefined one, becomes
        /// Forward without throwing.
        /// </summary>
        private static Service.Interface.FulltextAuthorizationStep ToFulltextAuthorizationStep(RaltaDor.IceNet.Domain.Fulltext.FulltextAuthorizationStep input)
        {
            return new Service.Interface.FulltextAuthorizationStep
            {
                RelTypeName = input.RelTypeName,
                Direction = (input.Direction == Core.Model.RelDirection.Reverse) ? Service.Interface.RelDirection.Reverse : Service.Interface.RelDirection.Forward
            };
        }

        /// <summary>
        /// Maps each of the four targets by name; any other value, such as a cast integer, reaches
        /// the throw.
        /// </summary>
        private static Service.Interface.FulltextAuthorizationTarget ToFulltextAuthorizationTarget(RaltaDor.IceNet.Domain.Fulltext.FulltextAuthorizationTarget input)
        {
            switch (input)
            {
                case RaltaDor.IceNet.Domain.Fulltext.FulltextAuthorizationTarget.None:
                    return Service.Interface.FulltextAuthorizationTarget.None;

                case RaltaDor.IceNet.Domain.Fulltext.FulltextAuthorizationTarget.Folder:
                    return Service.Interface.FulltextAuthorizationTarget.Folder;

                case RaltaDor.IceNet.Domain.Fulltext.FulltextAuthorizationTarget.Object:
                    return Service.Interface.FulltextAuthorizationTarget.Object;

                case RaltaDor.IceNet.Domain.Fulltext.FulltextAuthorizationTarget.Both:
                    return Service.Interface.FulltextAuthorizationTarget.Both;
            }
            throw new ApplicationException("Invalid FulltextAuthorizationTarget.");
        }

        /// <summary>
        /// Only Update and Delete are mapped; any other value throws, which aborts the whole batch
        /// in SubmitIndexTasks.
        /// </summary>
        internal static Service.Interface.FulltextIndexTaskType ToFulltextIndexTaskType(RaltaDor.IceNet.Domain.Fulltext.FulltextIndexTaskType input)
        {
            switch (input)
            {
                case RaltaDor.IceNet.Domain.Fulltext.FulltextIndexTaskType.Update:
                    return Service.Interface.FulltextIndexTaskType.Update;

                case RaltaDor.IceNet.Domain.Fulltext.FulltextIndexTaskType.Delete:
                    return Service.Interface.FulltextIndexTaskType.Delete;
            }
            throw new ApplicationException("Invalid FulltextIndexTaskType.");
        }

        /// <summary>
        /// Object, File and FileVersion map by name; any other value throws.
        /// </summary>
        internal static Service.Interface.FulltextIndexItemType ToFulltextIndexItemType(RaltaDor.IceNet.Domain.Fulltext.FulltextIndexItemType input)
        {
            switch (input)
            {
                case RaltaDor.IceNet.Domain.Fulltext.FulltextIndexItemType.Object:
                    return Service.Interface.FulltextIndexItemType.Object;

                case RaltaDor.IceNet.Domain.Fulltext.FulltextIndexItemType.File:
                    return Service.Interface.FulltextIndexItemType.File;

                case RaltaDor.IceNet.Domain.Fulltext.FulltextIndexItemType.FileVersion:
                    return Service.Interface.FulltextIndexItemType.FileVersion;
            }
            throw new ApplicationException("Invalid FulltextIndexItemType.");
        }

        /// <summary>
        /// Maps the eight field types by name, Attribute included; any other value throws.
        /// </summary>
        internal static Service.Interface.FulltextIndexFieldType ToFulltextIndexFieldType(RaltaDor.IceNet.Domain.Fulltext.FulltextIndexFieldType input)
        {
            switch (input)
            {
                case RaltaDor.IceNet.Domain.Fulltext.FulltextIndexFieldType.Name:
                    return Service.Interface.FulltextIndexFieldType.Name;

                case RaltaDor.IceNet.Domain.Fulltext.FulltextIndexFieldType.Description:
                    return Service.Interface.FulltextIndexFieldType.Description;

                case RaltaDor.IceNet.Domain.Fulltext.FulltextIndexFieldType.TypeDisplayName:
                    return Service.Interface.FulltextIndexFieldType.TypeDisplayName;

                case RaltaDor.IceNet.Domain.Fulltext.FulltextIndexFieldType.CreatedBy:
                    return Service.Interface.FulltextIndexFieldType.CreatedBy;

                case RaltaDor.IceNet.Domain.Fulltext.FulltextIndexFieldType.ChangedBy:
                    return Service.Interface.FulltextIndexFieldType.ChangedBy;

                case RaltaDor.IceNet.Domain.Fulltext.FulltextIndexFieldType.FolderName:
                    return Service.Interface.FulltextIndexFieldType.FolderName;

                case RaltaDor.IceNet.Domain.Fulltext.FulltextIndexFieldType.FileName:
                    return Service.Interface.FulltextIndexFieldType.FileName;

                case RaltaDor.IceNet.Domain.Fulltext.FulltextIndexFieldType.Attribute:
                    return Service.Interface.FulltextIndexFieldType.Attribute;
            }
            throw new ApplicationException("Invalid FulltextIndexFieldType.");
        }

        #endregion
    }
}
