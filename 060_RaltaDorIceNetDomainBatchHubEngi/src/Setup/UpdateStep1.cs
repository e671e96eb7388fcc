using System.Linq;
using RaltaDor.IceNet.Core.Database.Query;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Sdk.Model.Update;
using RaltaDor.IceNet.Sdk.Utils;

namespace RaltaDor.IceNet.Domain.BatchHub.Engine.Setup
{
    // PackageVersion: 6.0.0.0 -> 6.2.0.0
    [UpdateStep(PackageName = "IceNet.BatchHub", FromVersion = "6.0.0.0", ToVersion = "6.2.0.0")]
    internal class UpdateStep1 : UpdateStepBase
    {
        public override void Update()
        {
            var package = Repository.GetPackageByName("IceNet.BatchHub");

            Repository.CreateObjType("IceNet.BatchHub.JobAttachment", "Job Attachment", "", false, package);
            Repository.GetObjTypeByName("IceNet.BatchHub.JobAttachment").AddSupertype(Repository.GetObjTypeByName("Core.File"));
            Repository.GetRelTypeByName("IceNet.BatchHub.JobAttachments").AddObjType(Repository.GetObjTypeByName("IceNet.BatchHub.JobAttachment"), Direction.To);

            foreach (var job in ModelUtils.GetObjectsOfType(Repository, Repository.GetObjTypeByName("IceNet.BatchHub.Job"), true, FindRange.Global, null, -1))
            {
                // The attachment targets of each job are collected into an array first, and only
                // then are they retyped one by one.
                foreach (var rel in job.GetRelationships("IceNet.BatchHub.JobAttachments", RelDirection.Forward).Select(r => r.ObjectTo).ToArray())
                {
                    rel.ChangeObjType(Repository.GetObjTypeByName("IceNet.BatchHub.JobAttachment"));
                }
            }

            // Core.File is removed as a target only after every existing attachment has been moved
            // to JobAttachment, which was made an allowed target before the loop.
            Repository.GetRelTypeByName("IceNet.BatchHub.JobAttachments").RemoveObjType(Repository.GetObjTypeByName("Core.File"), Direction.To);

            // update package version
            package.Version = ToVersion;
        }
    }
}
