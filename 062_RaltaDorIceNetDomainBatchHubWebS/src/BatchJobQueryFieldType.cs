/*
 * Lists the fields that BatchJobQueryFieldInfo.FieldType can name when a query selects or sorts
 * columns.
 */
namespace RaltaDor.IceNet.Domain.BatchHub.Web.Service
{
	public enum BatchJobQueryFieldType
	{
		Id,
		Description,
		QueueName,
		Lane,
		Priority,
		Status,
		CompletionStatus,
		ProcessingExpired,
		SubmittedBy,
		SubmittedOn,
		ScheduledOn,
		ProcessedBy,
		CompletedOn,
		Property
	}
}
