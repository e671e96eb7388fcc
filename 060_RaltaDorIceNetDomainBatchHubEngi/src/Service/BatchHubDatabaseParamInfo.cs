/*
 * Holds one named database parameter; only the name is marked ServiceRequired, so the value field
 * is left unmarked.
 */
using RaltaDor.IceNet.Core.Model.Implementation;

namespace RaltaDor.IceNet.Domain.BatchHub.Engine.Service
{
    public class BatchHubDatabaseParamInfo
    {
        [ServiceRequired]
        public string ParamName;

        public string ParamValue;
    }
}
