/*
 * Builds the object for the IceNet.BatchHub.JobAttachment type by passing the repository and base
 * implementation to a new CJobAttachmentImpl.
 */
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Model.Implementation;

namespace RaltaDor.IceNet.Domain.BatchHub.Engine.BusinessObjects.Implementation
{
[ObjectImpl(
   ObjTypeName = "IceNet.BatchHub.JobAttachment",
   Interface   = typeof(IJobAttachment)
   )]
public class CJobAttachmentImplFactory : IObjectImplFactory
{
   public IObject CreateObject(IRepository pRepository, IObjectImpl pBaseImpl)
   {
      return new CJobAttachmentImpl(pRepository, pBaseImpl);
   }
}
}
