using System;

namespace RaltaDor.IceNet.Domain.BatchHub.Web.Service
{
	/// <summary>
	///		Filter structure used for setting filters on a batch job query
	/// Web service encoding : CLIENT, REFUSE
	/// </summary>
	public class BatchJobFilterInfo
	{
		/// <summary>
		/// 	FilterQueue
		/// </summary>
		public bool FilterQueue;
		/// <summary>
		/// 	QueueName
		/// </summary>
		public string QueueName;
		/// <summary>
		/// 	FilterLane
		/// </summary>
		public bool FilterLane;
		/// <summary>
		/// 	Lane
		/// </summary>
		public long Lane;
		/// <summary>
		/// 	FilterSubmittedBy
		/// </summary>
		public bool FilterSubmittedBy;
		/// <summary>
		/// 	SubmittedBy
		/// </summary>
		public string SubmittedBy;
		/// <summary>
		/// 	FilterSubmittedOn
		/// </summary>
		public bool FilterSubmittedOn;
		/// <summary>
		/// 	SubmittedOnFilterType
		/// </summary>
		public BatchJobFilterConstraintType SubmittedOnFilterType;
		/// <summary>
		/// 	SubmittedOn
		/// </summary>
		public System.DateTime SubmittedOn;
		/// <summary>
		/// 	SubmittedOnUpper
		/// </summary>
		public System.DateTime SubmittedOnUpper;
		/// <summary>
		/// 	FilterProcessedBy
		/// </summary>
		public bool FilterProcessedBy;
		/// <summary>
		/// 	ProcessedBy
		/// </summary>
		public string ProcessedBy;
		/// <summary>
		/// 	FilterScheduledOn
		/// </summary>
		public bool FilterScheduledOn;
		/// <summary>
		/// 	ScheduledOnFilterType
		/// </summary>
		public BatchJobFilterConstraintType ScheduledOnFilterType;
		/// <summary>
		/// 	ScheduledOn
		/// </summary>
		public System.DateTime ScheduledOn;
		/// <summary>
		/// 	ScheduledOnUpper
		/// </summary>
		public System.DateTime ScheduledOnUpper;
		/// <summary>
		/// 	FilterCompletedOn
		/// </summary>
		public bool FilterCompletedOn;
		/// <summary>
		/// 	CompletedOnFilterType
		/// </summary>
		public BatchJobFilterConstraintType CompletedOnFilterType;
		/// <summary>
		/// 	CompletedOn
		/// </summary>
		public System.DateTime CompletedOn;
		/// <summary>
		/// 	CompletedOnUpper
		/// </summary>
		public System.DateTime CompletedOnUpper;
		/// <summary>
		/// 	FilterStatus
		/// </summary>
		public bool FilterStatus;
		/// <summary>
		/// 	Status
		/// </summary>
		public BatchJobStatus Status;
		/// <summary>
		/// 	FilterCompletionStatus
		/// </summary>
		public bool FilterCompletionStatus;
		/// <summary>
		/// 	CompletionStatus
		/// </summary>
		public BatchJobCompletionStatus CompletionStatus;
		/// <summary>
		/// 	FilterProcessingExpired
		/// </summary>
		public bool FilterProcessingExpired;
		/// <summary>
		/// 	FilterPriority
		/// </summary>
		public bool FilterPriority;
		/// <summary>
		/// 	PriorityFilterType
		/// </summary>
		public BatchJobFilterConstraintType PriorityFilterType;
		/// <summary>
		/// 	Priority
		/// </summary>
		public BatchJobPriority Priority;
		/// <summary>
		/// 	PriorityUpper
		/// </summary>
		public BatchJobPriority PriorityUpper;
		/// <summary>
		/// 	FilterDependenciesOf
		/// </summary>
		public bool FilterDependenciesOf;
		/// <summary>
		/// 	DependenciesOf
		/// </summary>
		public string DependenciesOf;
		/// <summary>
		/// 	FilterDependingOn
		/// </summary>
		public bool FilterDependingOn;
		/// <summary>
		/// 	DependingOn
		/// </summary>
		public string DependingOn;
		/// <summary>
		/// 	Properties
		/// </summary>
		public BatchJobFilterPropertyInfo[] Properties;
		}
	
	/// <summary>
	///		Structure representing an item in the filter property list
	/// Web service encoding : CLIENT, REFUSE
	/// </summary>
	public class BatchJobFilterPropertyInfo
	{
		/// <summary>
		/// 	PropertyName
		/// </summary>
		public string PropertyName;
		/// <summary>
		/// 	ConstraintType
		/// </summary>
		public BatchJobFilterConstraintType ConstraintType;
		/// <summary>
		/// 	PropertyValue
		/// </summary>
		public string PropertyValue;
		/// <summary>
		/// 	PropertyValueUpper
		/// </summary>
		public string PropertyValueUpper;
		}
}
