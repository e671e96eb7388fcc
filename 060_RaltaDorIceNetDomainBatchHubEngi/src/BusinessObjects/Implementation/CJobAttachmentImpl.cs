using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Model.Implementation;
using RaltaDor.IceNet.Sdk;
using RaltaDor.IceNet.Sdk.Implementation;
using RaltaDor.IceNet.Sdk.Utils;

namespace RaltaDor.IceNet.Domain.BatchHub.Engine.BusinessObjects.Implementation
{
	/// <summary>
	/// CJobAttachmentImpl class.
	/// Users can modify this class to apply business logic.
	/// </summary>
	public class CJobAttachmentImpl : CJobAttachmentImplBase, IJobAttachment
	{
		/// <summary>
		/// Business object for a job attachment; it adds no logic and takes the Extension attribute
		/// and the job link from the generated base.
		/// </summary>
		public CJobAttachmentImpl(IRepository pRepository, IObjectImpl pObject) 
				: base(pRepository, pObject) {	}	
	}
}
