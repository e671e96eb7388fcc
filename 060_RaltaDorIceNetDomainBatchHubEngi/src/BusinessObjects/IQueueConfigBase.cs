using System.Collections.Generic;
using RaltaDor.IceNet.Core;
using RaltaDor.IceNet.Core.Model;


namespace RaltaDor.IceNet.Domain.BatchHub.Engine.BusinessObjects{
	/// <summary>
	///  Queue name configuration - Contains the configuration for a queue.
	/// </summary>
	public interface IQueueConfigBase : IObject {
		/// <summary>
		/// Sets or retrieves the attribute: <seealso cref="BatchHubConstants.ObjAttrDef.QueueConfig.RetentionPeriod"/>
		/// </summary>
		string RetentionPeriod{
			// Duration text in the form 'days hh:mm:ss'; when omitted the default is 0 0:00:00,
			// meaning no retention.
			get;
			set;
		}
		/// <summary>
		/// Tries to get the attribute: <seealso cref="BatchHubConstants.ObjAttrDef.QueueConfig.RetentionPeriod"/>
		/// </summary>
		bool TryGetRetentionPeriod(out string value);
		/// <summary>
		/// Determines if the attribute: <seealso cref="BatchHubConstants.ObjAttrDef.QueueConfig.RetentionPeriod"/> is assigned a value.
		/// </summary>
		bool IsRetentionPeriodAssigned{
			get;
			set;
		}
		/// <summary>
		/// Sets or retrieves the attribute: <seealso cref="BatchHubConstants.ObjAttrDef.QueueConfig.RetentionPeriodWarning"/>
		/// </summary>
		string RetentionPeriodWarning{
			// Applies to jobs that completed with warnings; same format, and the default 0 0:00:00
			// means no warning period.
			get;
			set;
		}
		/// <summary>
		/// Tries to get the attribute: <seealso cref="BatchHubConstants.ObjAttrDef.QueueConfig.RetentionPeriodWarning"/>
		/// </summary>
		bool TryGetRetentionPeriodWarning(out string value);
		/// <summary>
		/// Determines if the attribute: <seealso cref="BatchHubConstants.ObjAttrDef.QueueConfig.RetentionPeriodWarning"/> is assigned a value.
		/// </summary>
		bool IsRetentionPeriodWarningAssigned{
			get;
			set;
		}
		/// <summary>
		/// Sets or retrieves the attribute: <seealso cref="BatchHubConstants.ObjAttrDef.QueueConfig.RetentionPeriodError"/>
		/// </summary>
		string RetentionPeriodError{
			// Applies to jobs that completed with errors; same format, and the default 0 0:00:00
			// means no error period.
			get;
			set;
		}
		/// <summary>
		/// Tries to get the attribute: <seealso cref="BatchHubConstants.ObjAttrDef.QueueConfig.RetentionPeriodError"/>
		/// </summary>
		bool TryGetRetentionPeriodError(out string value);
		/// <summary>
		/// Determines if the attribute: <seealso cref="BatchHubConstants.ObjAttrDef.QueueConfig.RetentionPeriodError"/> is assigned a value.
		/// </summary>
		bool IsRetentionPeriodErrorAssigned{
			get;
			set;
		}
		/// <summary>
		/// Sets or retrieves the attribute: <seealso cref="BatchHubConstants.ObjAttrDef.QueueConfig.PollingInterval"/>
		/// </summary>
		string PollingInterval{
			// Idle time between queue polls, such as 0 0:00:30, which is the default when omitted.
			get;
			set;
		}
		/// <summary>
		/// Tries to get the attribute: <seealso cref="BatchHubConstants.ObjAttrDef.QueueConfig.PollingInterval"/>
		/// </summary>
		bool TryGetPollingInterval(out string value);
		/// <summary>
		/// Determines if the attribute: <seealso cref="BatchHubConstants.ObjAttrDef.QueueConfig.PollingInterval"/> is assigned a value.
		/// </summary>
		bool IsPollingIntervalAssigned{
			get;
			set;
		}
		/// <summary>
		/// Sets or retrieves the attribute: <seealso cref="BatchHubConstants.ObjAttrDef.QueueConfig.ProcessingDuration"/>
		/// </summary>
		string ProcessingDuration{
			// Longest time a job may stay in Processing, such as 0 0:10:00, which is the default
			// when omitted.
			get;
			set;
		}
		/// <summary>
		/// Tries to get the attribute: <seealso cref="BatchHubConstants.ObjAttrDef.QueueConfig.ProcessingDuration"/>
		/// </summary>
		bool TryGetProcessingDuration(out string value);
		/// <summary>
		/// Determines if the attribute: <seealso cref="BatchHubConstants.ObjAttrDef.QueueConfig.ProcessingDuration"/> is assigned a value.
		/// </summary>
		bool IsProcessingDurationAssigned{
			get;
			set;
		}
		/// <summary>
		/// Sets or retrieves the attribute: <seealso cref="BatchHubConstants.ObjAttrDef.QueueConfig.SchedulingLock"/>
		/// </summary>
		bool SchedulingLock{
			// Turns job scheduling for the queue on or off.
			get;
			set;
		}
		/// <summary>
		/// Tries to get the attribute: <seealso cref="BatchHubConstants.ObjAttrDef.QueueConfig.SchedulingLock"/>
		/// </summary>
		bool TryGetSchedulingLock(out bool value);
		/// <summary>
		/// Determines if the attribute: <seealso cref="BatchHubConstants.ObjAttrDef.QueueConfig.SchedulingLock"/> is assigned a value.
		/// </summary>
		bool IsSchedulingLockAssigned{
			get;
			set;
		}
		/// <summary>
		/// Sets or retrieves the attribute: <seealso cref="BatchHubConstants.ObjAttrDef.QueueConfig.SchedulingTimeslotTimezone"/>
		/// </summary>
		string SchedulingTimeslotTimezone{
			// The scheduling timeslot day, start and end are reached through the table attribute
			// methods, not through properties.
			get;
			set;
		}
		/// <summary>
		/// Tries to get the attribute: <seealso cref="BatchHubConstants.ObjAttrDef.QueueConfig.SchedulingTimeslotTimezone"/>
		/// </summary>
		bool TryGetSchedulingTimeslotTimezone(out string value);
		/// <summary>
		/// Determines if the attribute: <seealso cref="BatchHubConstants.ObjAttrDef.QueueConfig.SchedulingTimeslotTimezone"/> is assigned a value.
		/// </summary>
		bool IsSchedulingTimeslotTimezoneAssigned{
			get;
			set;
		}


		/// <summary>
		/// Sets the object's attribute values. Only assigned attributes are processed for updating.
		/// </summary>
		void SetAttributes(QueueConfigAttributeSet pAttributes);

		/// <summary>
		/// Gets the object's attribute values.
		/// </summary>
		QueueConfigAttributeSet GetAttributes();

		/// <summary>
		/// Sets table attribute values.
		/// </summary>
		void SetTableAttributes(ICollection<QueueConfigTableAttributeRow> aTableRows);

		/// <summary>
		/// Gets the template table attribute row.
		/// </summary>
		QueueConfigTableAttributeRow GetTableAttributesTemplateRow();

		/// <summary>
		/// Gets the object's table attribute values.
		/// </summary>
		List<QueueConfigTableAttributeRow> GetTableAttributes();
	}
}
