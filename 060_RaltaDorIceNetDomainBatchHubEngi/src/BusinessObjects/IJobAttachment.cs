using RaltaDor.IceNet.Core.Model;

namespace RaltaDor.IceNet.Domain.BatchHub.Engine.BusinessObjects
{
    /// <summary>
    /// Business object interface of the object type; its members are declared in IJobAttachmentBase.
    /// </summary>
    public interface IJobAttachment : IJobAttachmentBase, IObject
    {
    }
}
