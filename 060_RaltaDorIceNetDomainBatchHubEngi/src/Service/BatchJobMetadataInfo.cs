/*
 * Describes the metadata of a batch job: one BatchJobPropertyMetadataInfo entry for each fixed job
 * field, plus an array for the job's custom properties.
 */
using RaltaDor.IceNet.Core;
using RaltaDor.IceNet.Core.Model.Implementation;
using RaltaDor.IceNet.Sdk;

namespace RaltaDor.IceNet.Domain.BatchHub.Engine.Service
{
	public class BatchJobMetadataInfo
	{
		/// <summary>
		/// Every entry is marked ServiceRequired, so a filled instance must carry metadata for each
		/// fixed field.
		/// </summary>
		[ServiceRequired]
		public BatchJobPropertyMetadataInfo Id;

		[ServiceRequired]
		public BatchJobPropertyMetadataInfo Description;

		[ServiceRequired]
		public BatchJobPropertyMetadataInfo Lane;

		[ServiceRequired]
		public BatchJobPropertyMetadataInfo Priority;

		[ServiceRequired]
		public BatchJobPropertyMetadataInfo Status;

		[ServiceRequired]
		public BatchJobPropertyMetadataInfo CompletionStatus;

		[ServiceRequired]
		public BatchJobPropertyMetadataInfo SubmittedBy;
		
		[ServiceRequired]
		public BatchJobPropertyMetadataInfo SubmittedOn;
		
		[ServiceRequired]
		public BatchJobPropertyMetadataInfo ScheduledOn;
		
		[ServiceRequired]
		public BatchJobPropertyMetadataInfo ProcessedBy;

		[ServiceRequired]
		public BatchJobPropertyMetadataInfo CompletedOn;

		/// <summary>
		/// Metadata for the per-job properties, kept apart from the fixed fields above.
		/// </summary>
		[ServiceRequired]
		public BatchJobPropertyMetadataInfo[] JobProperties;
		
	} // class BatchJobMetadataInfo

} // namespace
