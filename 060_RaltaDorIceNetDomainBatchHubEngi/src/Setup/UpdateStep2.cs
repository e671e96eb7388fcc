using RaltaDor.IceNet.Core.Database.Query;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Sdk.Model.Update;
using RaltaDor.IceNet.Sdk.Utils;

namespace RaltaDor.IceNet.Domain.BatchHub.Engine.Setup
{
    // PackageVersion: 6.2.0.0 -> 7.0.0.0
    [UpdateStep(PackageName = "IceNet.BatchHub", FromVersion = "6.2.0.0", ToVersion = "7.0.0.0")]
    internal class UpdateStep2 : UpdateStepBase
    {
        public override void Update()
        {
            var package = Repository.GetPackageByName("IceNet.BatchHub");

            Repository.CreateAttrType("IceNet.BatchHub.Lane", "Lane", "", AttrValueType.Integer, "", "", package);

            var att = Repository.GetObjTypeByName("IceNet.BatchHub.Job").CreateAttrDef("Lane", "Lane", "", Repository.GetAttrTypeByName("IceNet.BatchHub.Lane"));
            Repository.GetObjTypeByName("IceNet.BatchHub.Job").SetAttrDefIndex(att, 0);

            foreach (var job in ModelUtils.GetObjectsOfType(Repository, Repository.GetObjTypeByName("IceNet.BatchHub.Job"), true, FindRange.Global, null, -1))
            {
                // The value is written as the long 0L for the Integer attribute type, so jobs that
                // existed before this step start in lane 0.
                job.SetAttrValue("IceNet.BatchHub.Job", "Lane", 0L);
            }

            // update package version
            package.Version = ToVersion;
        }
    }
}
