using System;
using RaltaDor.IceNet.Core;
using RaltaDor.IceNet.Core.Model;


namespace RaltaDor.IceNet.Domain.BatchHub.Engine.BusinessObjects{
	/// <summary>
	///  Job - Defines a job.
	/// </summary>
	public interface IJobBase : IObject {
		/// <summary>
		/// Sets or retrieves the attribute: <seealso cref="BatchHubConstants.ObjAttrDef.Job.Lane"/>
		/// </summary>
		long Lane{
			// The lane is a 64-bit value, and the lane error code names the full long range as
			// valid, so every long is a legal lane.
			get;
			set;
		}
		/// <summary>
		/// Tries to get the attribute: <seealso cref="BatchHubConstants.ObjAttrDef.Job.Lane"/>
		/// </summary>
		bool TryGetLane(out long value);
		/// <summary>
		/// Determines if the attribute: <seealso cref="BatchHubConstants.ObjAttrDef.Job.Lane"/> is assigned a value.
		/// </summary>
		bool IsLaneAssigned{
			get;
			set;
		}
		/// <summary>
		/// Sets or retrieves the attribute: <seealso cref="BatchHubConstants.ObjAttrDef.Job.Priority"/>
		/// </summary>
		long Priority{
			// Priority is stored as a long under the job priority attribute type.
			get;
			set;
		}
		/// <summary>
		/// Tries to get the attribute: <seealso cref="BatchHubConstants.ObjAttrDef.Job.Priority"/>
		/// </summary>
		bool TryGetPriority(out long value);
		/// <summary>
		/// Determines if the attribute: <seealso cref="BatchHubConstants.ObjAttrDef.Job.Priority"/> is assigned a value.
		/// </summary>
		bool IsPriorityAssigned{
			get;
			set;
		}
		/// <summary>
		/// Sets or retrieves the attribute: <seealso cref="BatchHubConstants.ObjAttrDef.Job.Status"/>
		/// </summary>
		string Status{
			// Status holds one of the job status enum strings: Inactive, Waiting, Processing or
			// Completed.
			get;
			set;
		}
		/// <summary>
		/// Tries to get the attribute: <seealso cref="BatchHubConstants.ObjAttrDef.Job.Status"/>
		/// </summary>
		bool TryGetStatus(out string value);
		/// <summary>
		/// Determines if the attribute: <seealso cref="BatchHubConstants.ObjAttrDef.Job.Status"/> is assigned a value.
		/// </summary>
		bool IsStatusAssigned{
			get;
			set;
		}
		/// <summary>
		/// Sets or retrieves the attribute: <seealso cref="BatchHubConstants.ObjAttrDef.Job.CompletionStatus"/>
		/// </summary>
		string CompletionStatus{
			// Completion status holds one of the string values Success, Warning or Error; any
			// other value matches the invalid completion status error code.
			get;
			set;
		}
		/// <summary>
		/// Tries to get the attribute: <seealso cref="BatchHubConstants.ObjAttrDef.Job.CompletionStatus"/>
		/// </summary>
		bool TryGetCompletionStatus(out string value);
		/// <summary>
		/// Determines if the attribute: <seealso cref="BatchHubConstants.ObjAttrDef.Job.CompletionStatus"/> is assigned a value.
		/// </summary>
		bool IsCompletionStatusAssigned{
			get;
			set;
		}
		/// <summary>
		/// Sets or retrieves the attribute: <seealso cref="BatchHubConstants.ObjAttrDef.Job.SubmittedBy"/>
		/// </summary>
		string SubmittedBy{
			get;
			set;
		}
		/// <summary>
		/// Tries to get the attribute: <seealso cref="BatchHubConstants.ObjAttrDef.Job.SubmittedBy"/>
		/// </summary>
		bool TryGetSubmittedBy(out string value);
		/// <summary>
		/// Determines if the attribute: <seealso cref="BatchHubConstants.ObjAttrDef.Job.SubmittedBy"/> is assigned a value.
		/// </summary>
		bool IsSubmittedByAssigned{
			get;
			set;
		}
		/// <summary>
		/// Sets or retrieves the attribute: <seealso cref="BatchHubConstants.ObjAttrDef.Job.SubmittedOn"/>
		/// </summary>
		DateTime SubmittedOn{
			// SubmittedOn is a DateTime value type, so read the assigned flag or try-get method to
			// know whether it was ever set.
			get;
			set;
		}
		/// <summary>
		/// Tries to get the attribute: <seealso cref="BatchHubConstants.ObjAttrDef.Job.SubmittedOn"/>
		/// </summary>
		bool TryGetSubmittedOn(out DateTime value);
		/// <summary>
		/// Determines if the attribute: <seealso cref="BatchHubConstants.ObjAttrDef.Job.SubmittedOn"/> is assigned a value.
		/// </summary>
		bool IsSubmittedOnAssigned{
			get;
			set;
		}
		/// <summary>
		/// Sets or retrieves the attribute: <seealso cref="BatchHubConstants.ObjAttrDef.Job.ScheduledOn"/>
		/// </summary>
		DateTime ScheduledOn{
			// ScheduledOn is a DateTime value type, so read the assigned flag or try-get method to
			// know whether it was ever set.
			get;
			set;
		}
		/// <summary>
		/// Tries to get the attribute: <seealso cref="BatchHubConstants.ObjAttrDef.Job.ScheduledOn"/>
		/// </summary>
		bool TryGetScheduledOn(out DateTime value);
		/// <summary>
		/// Determines if the attribute: <seealso cref="BatchHubConstants.ObjAttrDef.Job.ScheduledOn"/> is assigned a value.
		/// </summary>
		bool IsScheduledOnAssigned{
			get;
			set;
		}
		/// <summary>
		/// Sets or retrieves the attribute: <seealso cref="BatchHubConstants.ObjAttrDef.Job.ProcessedBy"/>
		/// </summary>
		string ProcessedBy{
			// ProcessedBy holds the worker name that last processed the job.
			get;
			set;
		}
		/// <summary>
		/// Tries to get the attribute: <seealso cref="BatchHubConstants.ObjAttrDef.Job.ProcessedBy"/>
		/// </summary>
		bool TryGetProcessedBy(out string value);
		/// <summary>
		/// Determines if the attribute: <seealso cref="BatchHubConstants.ObjAttrDef.Job.ProcessedBy"/> is assigned a value.
		/// </summary>
		bool IsProcessedByAssigned{
			get;
			set;
		}
		/// <summary>
		/// Sets or retrieves the attribute: <seealso cref="BatchHubConstants.ObjAttrDef.Job.CompletedOn"/>
		/// </summary>
		DateTime CompletedOn{
			// CompletedOn holds the last completion timestamp, so a job that is run again
			// overwrites it.
			get;
			set;
		}
		/// <summary>
		/// Tries to get the attribute: <seealso cref="BatchHubConstants.ObjAttrDef.Job.CompletedOn"/>
		/// </summary>
		bool TryGetCompletedOn(out DateTime value);
		/// <summary>
		/// Determines if the attribute: <seealso cref="BatchHubConstants.ObjAttrDef.Job.CompletedOn"/> is assigned a value.
		/// </summary>
		bool IsCompletedOnAssigned{
			get;
			set;
		}


		/// <summary>
		/// Sets the object's attribute values. Only assigned attributes are processed for updating.
		/// </summary>
		void SetAttributes(JobAttributeSet pAttributes);

		/// <summary>
		/// Gets the object's attribute values.
		/// </summary>
		JobAttributeSet GetAttributes();

		/// <summary>
		/// Gets the JobAttachments relation.
		/// </summary>
		IJobAttachment[] JobAttachments{
			// Returns a snapshot array; add or remove attachments through the matching methods
			// instead of changing this array.
			get;
		}
		/// <summary>
		/// Adds a JobAttachments relationship.
		/// </summary>
		IRelationship AddJobAttachments(IJobAttachment pItem);
		/// <summary>
		/// Removes a JobAttachments relationship.
		/// </summary>
		int RemoveJobAttachments(IJobAttachment pItem);
		/// <summary>
		/// Removes all JobAttachments relationships.
		/// </summary>
		void ClearJobAttachments();
		/// <summary>
		/// Determines if a specific target item part of the relationship.
		/// </summary>
		bool ContainsJobAttachments(IJobAttachment pItem);

		/// <summary>
		/// Gets the JobDependency relation.
		/// </summary>
		IJob[] JobDependency{
			// Lists the jobs that must complete before this job can start.
			get;
		}
		/// <summary>
		/// Adds a JobDependency relationship.
		/// </summary>
		IRelationship AddJobDependency(IJob pItem);
		/// <summary>
		/// Removes a JobDependency relationship.
		/// </summary>
		int RemoveJobDependency(IJob pItem);
		/// <summary>
		/// Removes all JobDependency relationships.
		/// </summary>
		void ClearJobDependency();
		/// <summary>
		/// Determines if a specific target item part of the relationship.
		/// </summary>
		bool ContainsJobDependency(IJob pItem);

		/// <summary>
		/// Gets / sets the JobLog relation.
		/// </summary>
		IJobLog JobLog{
			// Unlike attachments and dependencies, the job log relation points to a single log
			// object.
			get;
			set;
		}

		/// <summary>
		/// Gets the JobDependency reverse relation.
		/// </summary>
		IJob[] JobDependencyReverse{
			// Lists the jobs that name this job as a dependency, which are the jobs waiting on it.
			get;
		}
		/// <summary>
		/// Adds a JobDependency reverse relationship.
		/// </summary>
		IRelationship AddJobDependencyReverse(IJob pItem);
		/// <summary>
		/// Removes a JobDependency reverse relationship.
		/// </summary>
		int RemoveJobDependencyReverse(IJob pItem);
		/// <summary>
		/// Removes all JobDependency reverse relationships.
		/// </summary>
		void ClearJobDependencyReverse();
		/// <summary>
		/// Determines if a specific target item part of the relationship.
		/// </summary>
		bool ContainsJobDependencyReverse(IJob pItem);
	}
}
