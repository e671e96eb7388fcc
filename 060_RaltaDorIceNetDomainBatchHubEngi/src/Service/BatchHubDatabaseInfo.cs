/*
 * Bundles the repository mode, the database statistics and a list of database parameters into one
 * service record, with each field marked ServiceRequired.
 */
using RaltaDor.IceNet.Core.Model.Implementation;

namespace RaltaDor.IceNet.Domain.BatchHub.Engine.Service
{
    public class BatchHubDatabaseInfo
    {
        [ServiceRequired]
        public BatchHubRepositoryModeInfo RepositoryModeInfo;

        [ServiceRequired]
        public BatchHubDatabaseStatisticsInfo DatabaseStatisticsInfo;

        [ServiceRequired]
        public BatchHubDatabaseParamInfo[] DatabaseParamsInfo;
    }
}
