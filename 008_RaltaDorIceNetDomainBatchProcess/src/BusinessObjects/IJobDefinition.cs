using RaltaDor.IceNet.Core.Model;

namespace RaltaDor.IceNet.Domain.BatchProcessing.Engine.BusinessObjects
{
    /// <summary>
    /// Interface for JobDefinition objects in package IceNet.BatchProcessing.
    /// </summary>
    public interface IJobDefinition : IJobDefinitionBase, IObject
    {
    }
}
