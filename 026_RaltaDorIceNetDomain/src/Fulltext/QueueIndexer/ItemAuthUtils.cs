using RaltaDor.IceNet.Core;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Runtime;
using RaltaDor.IceNet.Domain.Fulltext.Engine.Service.Datatypes;
using RaltaDor.IceNet.Sdk.Utils;
using System;
using System.Collections.Generic;
using System.Linq;

namespace RaltaDor.IceNet.Domain.Fulltext.QueueIndexer
{
    /// <summary>
    /// Computes which parties may read an indexed item, for use in fulltext authorization.
    /// </summary>
    public static class ItemAuthUtils
    {
        private static readonly ILogger s_pLog = LoggingUtils.GetLogger("ic.dm.ft.qi");

        /// <summary>
        /// Result has no duplicates. Targets other than Folder (the owning folder) and Object add nothing from the item,
        /// so only profiles count then.
        /// </summary>
        public static List<string> GetAuthorizedParties(IDatabaseRepository repository, string objectId, 
            FulltextAuthorizationTarget target, List<string> profiles, List<FulltextAuthorizationStep> ltAuthorizationSteps = null)
        {
            List<string> s = new List<string>();
            IObject pObj = repository.GetObject(objectId);
            if (target == FulltextAuthorizationTarget.Folder)
            {
                if (ltAuthorizationSteps != null && ltAuthorizationSteps.Count > 0)
                {
                    s.AddRange(CheckAuthorizationOnAuthorizationStep(repository, pObj.Id, target, ltAuthorizationSteps));
                }
                else
                {
                    // The Folder target reads rights from the item's folder, not the item itself. Only
                    // entries with level 10 or higher are kept.
                    s.AddRange(from a in repository.GetAuthorizations(pObj.Folder)
                               where a.Authorization >= 10
                               select a.PartyName);
                }
            }
            else if (target == FulltextAuthorizationTarget.Object)
            {
                if (ltAuthorizationSteps != null && ltAuthorizationSteps.Count > 0)
                {
                    s.AddRange(CheckAuthorizationOnAuthorizationStep(repository, pObj.Id, target, ltAuthorizationSteps));
                }
                else
                {
                    s.AddRange(from a in repository.GetAuthorizations(pObj)
                               where a.Authorization >= 10
                               select a.PartyName);
                }
            }
            // Profile rights are added for every target, with the same level-10 threshold.
            if (profiles != null)
            {
                foreach (string profile in profiles)
                {
                    AuthorizationEntry[] pArrAuth = repository.GetAuthorizations(profile);
                    s.AddRange(from a in pArrAuth
                               where a.Authorization >= 10
                               select a.PartyName);
                }
            }
            // A party granted by both the item and a profile appears once.
            return s.Distinct().ToList();
        }

        /// <summary>
        /// Follows the steps one at a time, from the current object, and reads rights from the
        /// object reached by the last step. If the object can't be loaded, or has no relationship
        /// of the step's type, it returns an empty list.
        /// </summary>
        private static IEnumerable<string> CheckAuthorizationOnAuthorizationStep(
            IDatabaseRepository repository, string objectId, FulltextAuthorizationTarget target,
            List<FulltextAuthorizationStep> ltAuthorizationSteps)
        {
            if (repository.TryGet(objectId, out IObject pObjInvoked) && ltAuthorizationSteps.Count > 0)
            {
                FulltextAuthorizationStep step = ltAuthorizationSteps.First();
                // Any direction other than Inbound is treated as Outbound.
                RelDirection relDir = step.Direction == RelDirection.Reverse ? RelDirection.Reverse : RelDirection.Forward;
                if (!pObjInvoked.TryGetSingleRelationship(step.RelTypeName, relDir, out IRelationship relationship))
                {
                    return new List<string>();
                }
                // Removes the step just taken; a repeated step later in the list is followed again.
                ltAuthorizationSteps = ltAuthorizationSteps.Skip(1).ToList();
                IObject relObject = relDir == RelDirection.Reverse ? relationship.ObjectFrom : relationship.ObjectTo;
                if (ltAuthorizationSteps.Count == 0)
                {
                    return from a in (target == FulltextAuthorizationTarget.Folder ?
                                                repository.GetAuthorizations(relObject.Folder) : repository.GetAuthorizations(relObject))
                           where a.Authorization >= 10
                           select a.PartyName;
                }
                // With two steps, the first hop leads to an object and the second reaches the
                // object whose rights are read.
                return CheckAuthorizationOnAuthorizationStep(repository, relObject.Id, target, ltAuthorizationSteps);
            }
            return new List<string>();
        }
    }
}
