using RaltaDor.IceNet.Core.Model;

namespace RaltaDor.IceNet.Domain.BatchProcessing.Engine.BusinessObjects
{
    /// <summary>
    /// Interface for JobResult objects in package IceNet.BatchProcessing.
    /// </summary>
    public interface IJobResult : IJobResultBase, IObject
    {
    }
}
