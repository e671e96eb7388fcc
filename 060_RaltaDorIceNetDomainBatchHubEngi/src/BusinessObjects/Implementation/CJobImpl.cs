/*
 * Extends the job business object with cleanup and relocation of its log and attachment objects,
 * and with managing attachments by name. BeforeDestroy destroys the log and the valid attachments,
 * then runs a delete query keyed on the job's Id through the database repository. AfterMove moves
 * the log and the attachments into the job's current folder. Both CreateAttachment overloads go
 * through CreateAttachmentObject, which replaces any attachment with the same name, then fill its
 * content and link it to the job.
 */
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Database.Query;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Model.Implementation;
using RaltaDor.IceNet.Domain.BatchHub.Engine.Scheduling;
using RaltaDor.IceNet.Sdk;
using RaltaDor.IceNet.Sdk.Implementation;
using RaltaDor.IceNet.Sdk.Utils;
using System;
using System.Linq;

namespace RaltaDor.IceNet.Domain.BatchHub.Engine.BusinessObjects.Implementation
{
	/// <summary>
	/// CJobImpl class.
	/// Users can modify this class to apply business logic.
	/// </summary>
	public class CJobImpl : CJobImplBase, IJob
	{
		public CJobImpl(IRepository pRepository, IObjectImpl pObject) 
				: base(pRepository, pObject) {	}

		/// <summary>
		/// Resolved on each access. A repository that is not an IDatabaseRepository makes
		/// BeforeDestroy throw only after the log and attachments have already been destroyed.
		/// </summary>
		private IDatabaseRepository DatabaseRepository =>
				Repository as IDatabaseRepository ?? throw new ApplicationException("CJobImpl requires IDatabaseRepository infrastructure.");

		// destroy job log and attachment objects
		public override void BeforeDestroy()
		{
			// destroy log
			var lJobLog = JobLog;
			// A log that is null or no longer valid is skipped rather than destroyed.
			if (lJobLog != null && lJobLog.IsValid)
				lJobLog.Destroy();

			// destroy attachments
			var lJobAttachments = JobAttachments;
			foreach (var lJobAttachment in lJobAttachments)
				if (lJobAttachment.IsValid)						
					lJobAttachment.Destroy();

			// The parameters object comes from the specification itself and must be cast to its
			// Parameters type before ObjectId can be set.
			var lDeleteJobQuerySpec = new DeleteJobQuerySpecification();
			var lDeleteJobQueryParams = (DeleteJobQuerySpecification.Parameters) lDeleteJobQuerySpec.GetParameters();
			lDeleteJobQueryParams.ObjectId = Id;
			DatabaseRepository.ExecuteQuery(lDeleteJobQuerySpec, lDeleteJobQueryParams);
		}

		// move job log and attachment objects
		public override void AfterMove(IFolder pPreviousFolder)
		{
			// move the log
			var lJobLog = JobLog;
			// Folder is the job's folder after the move; pPreviousFolder is not used.
			lJobLog?.MoveTo(Folder);

			// move the attachments
			var lJobAttachments = JobAttachments;
			foreach (var lJobAttachment in lJobAttachments)
				lJobAttachment.MoveTo(Folder);
		}

		#region Methods for handling Job Attachemnts

		public void CreateAttachment(string attachmentName, string fileName, string contentUuid)
		{
			var lAttachment = CreateAttachmentObject(attachmentName);
			// Links content that is already stored, by its identifier, instead of writing bytes.
			lAttachment.Cast<Core.Model.File.IFile>().ConnectContent(true, "", fileName, contentUuid);
			AddJobAttachments(lAttachment);
		}

		public void CreateAttachment(string attachmentName, string fileName, string vaultName, byte[] aContent)
		{
			var lAttachment = CreateAttachmentObject(attachmentName);
			lAttachment.Cast<Core.Model.File.IFile>().WriteContent(true, "", vaultName, fileName, aContent);
			AddJobAttachments(lAttachment);
		}

		private IJobAttachment CreateAttachmentObject(string attachmentName)
		{
			// Names are compared with ==, which is case-sensitive, so "Report" and "report" are
			// separate attachments.
			if (TryGetAttachmentObject(attachmentName, out var lAttachment))
				lAttachment.Destroy(); // delete if already existing

			// create new attachment object
			lAttachment = Repository
					.GetObjTypeByName(PredefinedKeys.OBJTYPE_IceNetBatchHubJobAttachment)
					.Create<IJobAttachment>(Folder, attachmentName, "");
			return lAttachment;
		}	

		public IJobAttachment GetAttachment(string attachmentName)
		{
			if (!TryGetAttachmentObject(attachmentName, out var lAttachment))
				throw new ApplicationException($"Attachment [Name={attachmentName}] not found.");	

			return lAttachment;
		}

		private bool TryGetAttachmentObject(string attachmentName, out IJobAttachment pAttachment)
		{
			pAttachment = null;
			var lJobAttachments = JobAttachments;
			// Only the first attachment with a matching name is found, and the method returns
			// false when none matches.
			int i = Array.FindIndex(lJobAttachments, a => a.Name == attachmentName);		
			if (i >= 0)
				pAttachment = lJobAttachments[i];
			return pAttachment != null;
		}

		#endregion
	}
}
