/*
 * Carries metadata for each of a batch worker's four fields, one BatchHubPropertyMetadataInfo per
 * field, all required.
 */
using RaltaDor.IceNet.Core.Model.Implementation;
using RaltaDor.IceNet.Sdk;

namespace RaltaDor.IceNet.Domain.BatchHub.Engine.Service
{
	public class BatchWorkerMetadataInfo
	{
		[ServiceRequired]
		public BatchHubPropertyMetadataInfo Name;

		[ServiceRequired]
		public BatchHubPropertyMetadataInfo Description;

		[ServiceRequired]
		public BatchHubPropertyMetadataInfo NotificationInterval;

		[ServiceRequired]
		public BatchHubPropertyMetadataInfo LastActive;
	}
}
