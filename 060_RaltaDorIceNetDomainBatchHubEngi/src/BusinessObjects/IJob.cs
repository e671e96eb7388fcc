using RaltaDor.IceNet.Core;
using RaltaDor.IceNet.Core.Model;


namespace RaltaDor.IceNet.Domain.BatchHub.Engine.BusinessObjects
{
	/// <summary>
	///  Job - Defines a job.
	/// </summary>
    public interface IJob : IJobBase, IObject
    {
		/// <summary>
		/// Creates a new attachment.
		/// </summary>
		void CreateAttachment(string attachmentName, string fileName, string contentUuid);

		/// <summary>
		/// Creates a new attachment.
		/// </summary>
		void CreateAttachment(string attachmentName, string fileName, string vaultName, byte[] aContent);

		/// <summary>
		/// Gets a job attachment.
		/// </summary>
		IJobAttachment GetAttachment(string attachmentName);
    }
}
