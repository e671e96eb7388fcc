/*
 * Maps values between the web-service data types of this namespace and the engine and core types
 * of the same names, in both directions: ToCore_ methods turn incoming SOAP values into engine
 * values and ToWS_ methods turn engine results into SOAP values. Enum converters match member by
 * member and throw ArgumentException for any value they do not list. Class converters build a new
 * object and convert each field with the matching scalar, enum or array converter. Array
 * converters turn a null array into an empty one and otherwise convert element by element in
 * order; scalars pass through, except that outgoing DateTime values are relabelled as UTC.
 */
namespace RaltaDor.IceNet.Domain.BatchHub.Web.Service
{
    using System;
    using System.Collections.Generic;
    using RaltaDor.IceNet.Core.Database;
    
    #region Extension
    /// <summary>
    /// Inside this namespace the name Convert binds to this class before the System.Convert
    /// imported by the using directive, which is how the web service's Convert.ToCore_ and
    /// Convert.ToWS_ calls reach these methods.
    /// </summary>
    internal static class Convert
    {
        #region Helper
        /// <summary>
        /// Reads the current HTTP application's repository on each access; nothing is cached here.
        /// </summary>
        private static IDatabaseRepository Repository
        {
            get { return RaltaDor.IceNet.Web.IceNetHttpApplication.Current.Repository; }
        }
        #endregion

        #region AttrValueType
        /// <summary>
        /// Maps the six value types by name; any other value, for example an integer cast that
        /// matches no member, throws ArgumentException naming the input parameter.
        /// </summary>
        internal static RaltaDor.IceNet.Core.Model.AttrValueType ToCore_AttrValueType(AttrValueType input)
        {
            if (input == AttrValueType.String) return RaltaDor.IceNet.Core.Model.AttrValueType.String;
            if (input == AttrValueType.Enum) return RaltaDor.IceNet.Core.Model.AttrValueType.Enum;
            if (input == AttrValueType.Bool) return RaltaDor.IceNet.Core.Model.AttrValueType.Bool;
            if (input == AttrValueType.Integer) return RaltaDor.IceNet.Core.Model.AttrValueType.Integer;
            if (input == AttrValueType.Real) return RaltaDor.IceNet.Core.Model.AttrValueType.Real;
            if (input == AttrValueType.DateTime) return RaltaDor.IceNet.Core.Model.AttrValueType.DateTime;
            throw new ArgumentException("Unexpected value!", "input");
        }

        /// <summary>
        /// Reverse of ToCore_AttrValueType over the same six members, with the same exception for
        /// anything else.
        /// </summary>
        internal static AttrValueType ToWS_AttrValueType(RaltaDor.IceNet.Core.Model.AttrValueType input)
        {
            if (input == RaltaDor.IceNet.Core.Model.AttrValueType.String) return AttrValueType.String;
            if (input == RaltaDor.IceNet.Core.Model.AttrValueType.Enum) return AttrValueType.Enum;
            if (input == RaltaDor.IceNet.Core.Model.AttrValueType.Bool) return AttrValueType.Bool;
            if (input == RaltaDor.IceNet.Core.Model.AttrValueType.Integer) return AttrValueType.Integer;
            if (input == RaltaDor.IceNet.Core.Model.AttrValueType.Real) return AttrValueType.Real;
            if (input == RaltaDor.IceNet.Core.Model.AttrValueType.DateTime) return AttrValueType.DateTime;
            throw new ArgumentException("Unexpected value!", "input");
        }
        #endregion

        #region BatchHubVaultInfo
		/// <summary>
		/// Null maps to null; otherwise all seven fields are copied, and the vault type goes
		/// through ToCore_VaultType, which throws for types other than the three it lists.
		/// </summary>
		internal static RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchHubVaultInfo ToCore_BatchHubVaultInfo(BatchHubVaultInfo input)
        {
            if (input == null)
                return null;

            RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchHubVaultInfo output = new RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchHubVaultInfo();
            output.Name = ToCore_String(input.Name);
            output.DisplayName = ToCore_String(input.DisplayName);
            output.Description = ToCore_String(input.Description);
            output.VaultType = ToCore_VaultType(input.VaultType);
            output.IsAvailable = ToCore_Boolean(input.IsAvailable);
            output.IsHttpSupported = ToCore_Boolean(input.IsHttpSupported);
            output.MaxRequestSize = ToCore_Int64(input.MaxRequestSize);
            return output;
        }

		/// <summary>
		/// Outgoing counterpart; a vault type outside DatabaseVault, FileVault and CryptoVault
		/// throws, which fails the whole BatchHubGetVaults call.
		/// </summary>
		internal static BatchHubVaultInfo ToWS_BatchHubVaultInfo(RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchHubVaultInfo input)
        {
            if (input == null)
                return null;

            BatchHubVaultInfo output = new BatchHubVaultInfo();
            output.Name = ToWS_String(input.Name);
            output.DisplayName = ToWS_String(input.DisplayName);
            output.Description = ToWS_String(input.Description);
            output.VaultType = ToWS_VaultType(input.VaultType);
            output.IsAvailable = ToWS_Boolean(input.IsAvailable);
            output.IsHttpSupported = ToWS_Boolean(input.IsHttpSupported);
            output.MaxRequestSize = ToWS_Int64(input.MaxRequestSize);
            return output;
        }

		/// <summary>
		/// Null becomes an empty array; otherwise elements are converted in order, and a null
		/// element stays null because the element converter returns null for it.
		/// </summary>
		internal static RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchHubVaultInfo[] ToCore_Array_BatchHubVaultInfo(BatchHubVaultInfo[] input)
        {
            if (input == null)
                return new RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchHubVaultInfo[0];

            List<RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchHubVaultInfo> output = new List<RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchHubVaultInfo>();
            for (int p = 0; p < input.Length; p++)
                output.Add(ToCore_BatchHubVaultInfo(input[p]));
            return output.ToArray();
        }

		/// <summary>
		/// The outgoing array is never null; a null engine array becomes empty.
		/// </summary>
		internal static BatchHubVaultInfo[] ToWS_Array_BatchHubVaultInfo(RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchHubVaultInfo[] input)
        {
            if (input == null)
                return new BatchHubVaultInfo[0];

            List<BatchHubVaultInfo> output = new List<BatchHubVaultInfo>();
            for (int p = 0; p < input.Length; p++)
                output.Add(ToWS_BatchHubVaultInfo(input[p]));
            return output.ToArray();
        }
        #endregion

        #region BatchJobAttachmentCreateInfo
		/// <summary>
		/// Copies name, file name, content UUID and content; a null content array becomes an empty
		/// byte array, and a non-null one is passed as the same array. Which of UUID and content
		/// the engine uses is not decided here.
		/// </summary>
		internal static RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobAttachmentCreateInfo ToCore_BatchJobAttachmentCreateInfo(BatchJobAttachmentCreateInfo input)
        {
            RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobAttachmentCreateInfo output = new RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobAttachmentCreateInfo();
            output.Name = ToCore_String(input.Name);
            output.FileName = ToCore_String(input.FileName);
            output.ContentUuid = ToCore_String(input.ContentUuid);
            output.Content = ToCore_Array_Byte(input.Content);
            return output;
        }

		/// <summary>
		/// Outgoing counterpart with the same four fields and the same empty-array rule for
		/// content.
		/// </summary>
		internal static BatchJobAttachmentCreateInfo ToWS_BatchJobAttachmentCreateInfo(RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobAttachmentCreateInfo input)
        {
            BatchJobAttachmentCreateInfo output = new BatchJobAttachmentCreateInfo();
            output.Name = ToWS_String(input.Name);
            output.FileName = ToWS_String(input.FileName);
            output.ContentUuid = ToWS_String(input.ContentUuid);
            output.Content = ToWS_Array_Byte(input.Content);
            return output;
        }

		/// <summary>
		/// Null becomes an empty array, so BatchJobCreate always hands the engine an attachment
		/// array.
		/// </summary>
		internal static RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobAttachmentCreateInfo[] ToCore_Array_BatchJobAttachmentCreateInfo(BatchJobAttachmentCreateInfo[] input)
        {
            if (input == null)
                return new RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobAttachmentCreateInfo[0];

            List<RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobAttachmentCreateInfo> output = new List<RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobAttachmentCreateInfo>();
            for (int p = 0; p < input.Length; p++)
                output.Add(ToCore_BatchJobAttachmentCreateInfo(input[p]));
            return output.ToArray();
        }

		/// <summary>
		/// Null becomes empty; elements are converted in order with the single-item converter
		/// above.
		/// </summary>
		internal static BatchJobAttachmentCreateInfo[] ToWS_Array_BatchJobAttachmentCreateInfo(RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobAttachmentCreateInfo[] input)
        {
            if (input == null)
                return new BatchJobAttachmentCreateInfo[0];

            List<BatchJobAttachmentCreateInfo> output = new List<BatchJobAttachmentCreateInfo>();
            for (int p = 0; p < input.Length; p++)
                output.Add(ToWS_BatchJobAttachmentCreateInfo(input[p]));
            return output.ToArray();
        }
        #endregion

        #region BatchJobAttachmentInfo
		/// <summary>
		/// Copies the four descriptive fields; the content size is a long passed unchanged.
		/// </summary>
		internal static RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobAttachmentInfo ToCore_BatchJobAttachmentInfo(BatchJobAttachmentInfo input)
        {
            RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobAttachmentInfo output = new RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobAttachmentInfo();
            output.Name = ToCore_String(input.Name);
            output.FileName = ToCore_String(input.FileName);
            output.ContentSize = ToCore_Int64(input.ContentSize);
            output.VaultName = ToCore_String(input.VaultName);
            return output;
        }

		/// <summary>
		/// Outgoing counterpart used by BatchJobGetAttachments.
		/// </summary>
		internal static BatchJobAttachmentInfo ToWS_BatchJobAttachmentInfo(RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobAttachmentInfo input)
        {
            BatchJobAttachmentInfo output = new BatchJobAttachmentInfo();
            output.Name = ToWS_String(input.Name);
            output.FileName = ToWS_String(input.FileName);
            output.ContentSize = ToWS_Int64(input.ContentSize);
            output.VaultName = ToWS_String(input.VaultName);
            return output;
        }

		/// <summary>
		/// Null becomes an empty array; otherwise one converted entry per element, in order.
		/// </summary>
		internal static RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobAttachmentInfo[] ToCore_Array_BatchJobAttachmentInfo(BatchJobAttachmentInfo[] input)
        {
            if (input == null)
                return new RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobAttachmentInfo[0];

            List<RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobAttachmentInfo> output = new List<RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobAttachmentInfo>();
            for (int p = 0; p < input.Length; p++)
                output.Add(ToCore_BatchJobAttachmentInfo(input[p]));
            return output.ToArray();
        }

		/// <summary>
		/// Null becomes empty, so BatchJobGetAttachments never returns a null list after success.
		/// </summary>
		internal static BatchJobAttachmentInfo[] ToWS_Array_BatchJobAttachmentInfo(RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobAttachmentInfo[] input)
        {
            if (input == null)
                return new BatchJobAttachmentInfo[0];

            List<BatchJobAttachmentInfo> output = new List<BatchJobAttachmentInfo>();
            for (int p = 0; p < input.Length; p++)
                output.Add(ToWS_BatchJobAttachmentInfo(input[p]));
            return output.ToArray();
        }
        #endregion

        #region BatchJobCompletionStatus
        /// <summary>
        /// Four completion states map by name; any other value throws ArgumentException.
        /// </summary>
        internal static RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobCompletionStatus ToCore_BatchJobCompletionStatus(BatchJobCompletionStatus input)
        {
            if (input == BatchJobCompletionStatus.NotCompleted) return RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobCompletionStatus.NotCompleted;
            if (input == BatchJobCompletionStatus.Success) return RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobCompletionStatus.Success;
            if (input == BatchJobCompletionStatus.Warning) return RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobCompletionStatus.Warning;
            if (input == BatchJobCompletionStatus.Error) return RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobCompletionStatus.Error;
            throw new ArgumentException("Unexpected value!", "input");
        }

        /// <summary>
        /// Reverse mapping over the same four states.
        /// </summary>
        internal static BatchJobCompletionStatus ToWS_BatchJobCompletionStatus(RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobCompletionStatus input)
        {
            if (input == RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobCompletionStatus.NotCompleted) return BatchJobCompletionStatus.NotCompleted;
            if (input == RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobCompletionStatus.Success) return BatchJobCompletionStatus.Success;
            if (input == RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobCompletionStatus.Warning) return BatchJobCompletionStatus.Warning;
            if (input == RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobCompletionStatus.Error) return BatchJobCompletionStatus.Error;
            throw new ArgumentException("Unexpected value!", "input");
        }
        #endregion

        #region BatchJobFilterConstraintType
        /// <summary>
        /// Eight comparison kinds map by name; any other value throws ArgumentException.
        /// </summary>
        internal static RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobFilterConstraintType ToCore_BatchJobFilterConstraintType(BatchJobFilterConstraintType input)
        {
            if (input == BatchJobFilterConstraintType.Equal) return RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobFilterConstraintType.Equal;
            if (input == BatchJobFilterConstraintType.NotEqual) return RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobFilterConstraintType.NotEqual;
            if (input == BatchJobFilterConstraintType.Like) return RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobFilterConstraintType.Like;
            if (input == BatchJobFilterConstraintType.Between) return RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobFilterConstraintType.Between;
            if (input == BatchJobFilterConstraintType.Less) return RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobFilterConstraintType.Less;
            if (input == BatchJobFilterConstraintType.LessEqual) return RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobFilterConstraintType.LessEqual;
            if (input == BatchJobFilterConstraintType.Greater) return RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobFilterConstraintType.Greater;
            if (input == BatchJobFilterConstraintType.GreaterEqual) return RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobFilterConstraintType.GreaterEqual;
            throw new ArgumentException("Unexpected value!", "input");
        }

        /// <summary>
        /// Reverse mapping over the same eight members.
        /// </summary>
        internal static BatchJobFilterConstraintType ToWS_BatchJobFilterConstraintType(RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobFilterConstraintType input)
        {
            if (input == RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobFilterConstraintType.Equal) return BatchJobFilterConstraintType.Equal;
            if (input == RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobFilterConstraintType.NotEqual) return BatchJobFilterConstraintType.NotEqual;
            if (input == RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobFilterConstraintType.Like) return BatchJobFilterConstraintType.Like;
            if (input == RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobFilterConstraintType.Between) return BatchJobFilterConstraintType.Between;
            if (input == RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobFilterConstraintType.Less) return BatchJobFilterConstraintType.Less;
            if (input == RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobFilterConstraintType.LessEqual) return BatchJobFilterConstraintType.LessEqual;
            if (input == RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobFilterConstraintType.Greater) return BatchJobFilterConstraintType.Greater;
            if (input == RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobFilterConstraintType.GreaterEqual) return BatchJobFilterConstraintType.GreaterEqual;
            throw new ArgumentException("Unexpected value!", "input");
        }
        #endregion

        #region BatchJobFilterInfo
		/// <summary>
		/// Null maps to null. Every field is converted whatever its Filter flag says, so the enum
		/// fields (the three date constraint types, the priority constraint type, status,
		/// completion status and both priorities) must hold valid members even when their filter is
		/// off, or ArgumentException is thrown. Incoming dates keep their kind unchanged.
		/// </summary>
		internal static RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobFilterInfo ToCore_BatchJobFilterInfo(BatchJobFilterInfo input)
        {
            if (input == null)
                return null;

            RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobFilterInfo output = new RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobFilterInfo();
            output.FilterQueue = ToCore_Boolean(input.FilterQueue);
            output.QueueName = ToCore_String(input.QueueName);
            output.FilterLane = ToCore_Boolean(input.FilterLane);
            output.Lane = ToCore_Int64(input.Lane);
            output.FilterSubmittedBy = ToCore_Boolean(input.FilterSubmittedBy);
            output.SubmittedBy = ToCore_String(input.SubmittedBy);
            output.FilterSubmittedOn = ToCore_Boolean(input.FilterSubmittedOn);
            output.SubmittedOnFilterType = ToCore_BatchJobFilterConstraintType(input.SubmittedOnFilterType);
            output.SubmittedOn = ToCore_DateTime(input.SubmittedOn);
            output.SubmittedOnUpper = ToCore_DateTime(input.SubmittedOnUpper);
            output.FilterProcessedBy = ToCore_Boolean(input.FilterProcessedBy);
            output.ProcessedBy = ToCore_String(input.ProcessedBy);
            output.FilterScheduledOn = ToCore_Boolean(input.FilterScheduledOn);
            output.ScheduledOnFilterType = ToCore_BatchJobFilterConstraintType(input.ScheduledOnFilterType);
            output.ScheduledOn = ToCore_DateTime(input.ScheduledOn);
            output.ScheduledOnUpper = ToCore_DateTime(input.ScheduledOnUpper);
            output.FilterCompletedOn = ToCore_Boolean(input.FilterCompletedOn);
            output.CompletedOnFilterType = ToCore_BatchJobFilterConstraintType(input.CompletedOnFilterType);
            output.CompletedOn = ToCore_DateTime(input.CompletedOn);
            output.CompletedOnUpper = ToCore_DateTime(input.CompletedOnUpper);
            output.FilterStatus = ToCore_Boolean(input.FilterStatus);
            output.Status = ToCore_BatchJobStatus(input.Status);
            output.FilterCompletionStatus = ToCore_Boolean(input.FilterCompletionStatus);
            output.CompletionStatus = ToCore_BatchJobCompletionStatus(input.CompletionStatus);
            output.FilterProcessingExpired = ToCore_Boolean(input.FilterProcessingExpired);
            output.FilterPriority = ToCore_Boolean(input.FilterPriority);
            output.PriorityFilterType = ToCore_BatchJobFilterConstraintType(input.PriorityFilterType);
            output.Priority = ToCore_BatchJobPriority(input.Priority);
            output.PriorityUpper = ToCore_BatchJobPriority(input.PriorityUpper);
            output.FilterDependenciesOf = ToCore_Boolean(input.FilterDependenciesOf);
            output.DependenciesOf = ToCore_String(input.DependenciesOf);
            output.FilterDependingOn = ToCore_Boolean(input.FilterDependingOn);
            output.DependingOn = ToCore_String(input.DependingOn);
            // A null property constraint list becomes an empty array.
            output.Properties = ToCore_Array_BatchJobFilterPropertyInfo(input.Properties);
            return output;
        }

		/// <summary>
		/// Outgoing counterpart; every date field is relabelled as UTC by ToWS_DateTime.
		/// </summary>
		internal static BatchJobFilterInfo ToWS_BatchJobFilterInfo(RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobFilterInfo input)
        {
            if (input == null)
                return null;

            BatchJobFilterInfo output = new BatchJobFilterInfo();
            output.FilterQueue = ToWS_Boolean(input.FilterQueue);
            output.QueueName = ToWS_String(input.QueueName);
            output.FilterLane = ToWS_Boolean(input.FilterLane);
            output.Lane = ToWS_Int64(input.Lane);
            output.FilterSubmittedBy = ToWS_Boolean(input.FilterSubmittedBy);
            output.SubmittedBy = ToWS_String(input.SubmittedBy);
            output.FilterSubmittedOn = ToWS_Boolean(input.FilterSubmittedOn);
            output.SubmittedOnFilterType = ToWS_BatchJobFilterConstraintType(input.SubmittedOnFilterType);
            output.SubmittedOn = ToWS_DateTime(input.SubmittedOn);
            output.SubmittedOnUpper = ToWS_DateTime(input.SubmittedOnUpper);
            output.FilterProcessedBy = ToWS_Boolean(input.FilterProcessedBy);
            output.ProcessedBy = ToWS_String(input.ProcessedBy);
            output.FilterScheduledOn = ToWS_Boolean(input.FilterScheduledOn);
            output.ScheduledOnFilterType = ToWS_BatchJobFilterConstraintType(input.ScheduledOnFilterType);
            output.ScheduledOn = ToWS_DateTime(input.ScheduledOn);
            output.ScheduledOnUpper = ToWS_DateTime(input.ScheduledOnUpper);
            output.FilterCompletedOn = ToWS_Boolean(input.FilterCompletedOn);
            output.CompletedOnFilterType = ToWS_BatchJobFilterConstraintType(input.CompletedOnFilterType);
            output.CompletedOn = ToWS_DateTime(input.CompletedOn);
            output.CompletedOnUpper = ToWS_DateTime(input.CompletedOnUpper);
            output.FilterStatus = ToWS_Boolean(input.FilterStatus);
            output.Status = ToWS_BatchJobStatus(input.Status);
            output.FilterCompletionStatus = ToWS_Boolean(input.FilterCompletionStatus);
            output.CompletionStatus = ToWS_BatchJobCompletionStatus(input.CompletionStatus);
            output.FilterProcessingExpired = ToWS_Boolean(input.FilterProcessingExpired);
            output.FilterPriority = ToWS_Boolean(input.FilterPriority);
            output.PriorityFilterType = ToWS_BatchJobFilterConstraintType(input.PriorityFilterType);
            output.Priority = ToWS_BatchJobPriority(input.Priority);
            output.PriorityUpper = ToWS_BatchJobPriority(input.PriorityUpper);
            output.FilterDependenciesOf = ToWS_Boolean(input.FilterDependenciesOf);
            output.DependenciesOf = ToWS_String(input.DependenciesOf);
            output.FilterDependingOn = ToWS_Boolean(input.FilterDependingOn);
            output.DependingOn = ToWS_String(input.DependingOn);
            output.Properties = ToWS_Array_BatchJobFilterPropertyInfo(input.Properties);
            return output;
        }
        #endregion

        #region BatchJobFilterPropertyInfo
		/// <summary>
		/// Copies property name, constraint type and the two bound strings; values stay strings,
		/// with no parsing by value type here.
		/// </summary>
		internal static RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobFilterPropertyInfo ToCore_BatchJobFilterPropertyInfo(BatchJobFilterPropertyInfo input)
        {
            RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobFilterPropertyInfo output = new RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobFilterPropertyInfo();
            output.PropertyName = ToCore_String(input.PropertyName);
            output.ConstraintType = ToCore_BatchJobFilterConstraintType(input.ConstraintType);
            output.PropertyValue = ToCore_String(input.PropertyValue);
            output.PropertyValueUpper = ToCore_String(input.PropertyValueUpper);
            return output;
        }

		/// <summary>
		/// Reverse of the incoming property constraint mapping.
		/// </summary>
		internal static BatchJobFilterPropertyInfo ToWS_BatchJobFilterPropertyInfo(RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobFilterPropertyInfo input)
        {
            BatchJobFilterPropertyInfo output = new BatchJobFilterPropertyInfo();
            output.PropertyName = ToWS_String(input.PropertyName);
            output.ConstraintType = ToWS_BatchJobFilterConstraintType(input.ConstraintType);
            output.PropertyValue = ToWS_String(input.PropertyValue);
            output.PropertyValueUpper = ToWS_String(input.PropertyValueUpper);
            return output;
        }

		/// <summary>
		/// Null becomes an empty array; elements are converted in order.
		/// </summary>
		internal static RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobFilterPropertyInfo[] ToCore_Array_BatchJobFilterPropertyInfo(BatchJobFilterPropertyInfo[] input)
        {
            if (input == null)
                return new RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobFilterPropertyInfo[0];

            List<RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobFilterPropertyInfo> output = new List<RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobFilterPropertyInfo>();
            for (int p = 0; p < input.Length; p++)
                output.Add(ToCore_BatchJobFilterPropertyInfo(input[p]));
            return output.ToArray();
        }

		/// <summary>
		/// Null becomes empty; elements are converted in order.
		/// </summary>
		internal static BatchJobFilterPropertyInfo[] ToWS_Array_BatchJobFilterPropertyInfo(RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobFilterPropertyInfo[] input)
        {
            if (input == null)
                return new BatchJobFilterPropertyInfo[0];

            List<BatchJobFilterPropertyInfo> output = new List<BatchJobFilterPropertyInfo>();
            for (int p = 0; p < input.Length; p++)
                output.Add(ToWS_BatchJobFilterPropertyInfo(input[p]));
            return output.ToArray();
        }
        #endregion

        #region BatchJobInfo
		/// <summary>
		/// Null maps to null; otherwise the twelve job fields are copied and the three enums go
		/// through their strict converters.
		/// </summary>
		internal static RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobInfo ToCore_BatchJobInfo(BatchJobInfo input)
        {
            if (input == null)
                return null;

            RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobInfo output = new RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobInfo();
            output.Id = ToCore_String(input.Id);
            output.Description = ToCore_String(input.Description);
            output.QueueName = ToCore_String(input.QueueName);
            output.Lane = ToCore_Int64(input.Lane);
            output.Priority = ToCore_BatchJobPriority(input.Priority);
            output.Status = ToCore_BatchJobStatus(input.Status);
            output.CompletionStatus = ToCore_BatchJobCompletionStatus(input.CompletionStatus);
            output.SubmittedBy = ToCore_String(input.SubmittedBy);
            output.SubmittedOn = ToCore_DateTime(input.SubmittedOn);
            output.ScheduledOn = ToCore_DateTime(input.ScheduledOn);
            output.ProcessedBy = ToCore_String(input.ProcessedBy);
            output.CompletedOn = ToCore_DateTime(input.CompletedOn);
            return output;
        }

		/// <summary>
		/// Outgoing job record; SubmittedOn, ScheduledOn and CompletedOn are relabelled as UTC
		/// without changing their clock values.
		/// </summary>
		internal static BatchJobInfo ToWS_BatchJobInfo(RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobInfo input)
        {
            if (input == null)
                return null;

            BatchJobInfo output = new BatchJobInfo();
            output.Id = ToWS_String(input.Id);
            output.Description = ToWS_String(input.Description);
            output.QueueName = ToWS_String(input.QueueName);
            output.Lane = ToWS_Int64(input.Lane);
            output.Priority = ToWS_BatchJobPriority(input.Priority);
            output.Status = ToWS_BatchJobStatus(input.Status);
            output.CompletionStatus = ToWS_BatchJobCompletionStatus(input.CompletionStatus);
            output.SubmittedBy = ToWS_String(input.SubmittedBy);
            output.SubmittedOn = ToWS_DateTime(input.SubmittedOn);
            output.ScheduledOn = ToWS_DateTime(input.ScheduledOn);
            output.ProcessedBy = ToWS_String(input.ProcessedBy);
            output.CompletedOn = ToWS_DateTime(input.CompletedOn);
            return output;
        }

		/// <summary>
		/// Null becomes empty; a null element stays null.
		/// </summary>
		internal static RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobInfo[] ToCore_Array_BatchJobInfo(BatchJobInfo[] input)
        {
            if (input == null)
                return new RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobInfo[0];

            List<RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobInfo> output = new List<RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobInfo>();
            for (int p = 0; p < input.Length; p++)
                output.Add(ToCore_BatchJobInfo(input[p]));
            return output.ToArray();
        }

		/// <summary>
		/// Used by BatchJobGetList; a null engine result becomes an empty array.
		/// </summary>
		internal static BatchJobInfo[] ToWS_Array_BatchJobInfo(RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobInfo[] input)
        {
            if (input == null)
                return new BatchJobInfo[0];

            List<BatchJobInfo> output = new List<BatchJobInfo>();
            for (int p = 0; p < input.Length; p++)
                output.Add(ToWS_BatchJobInfo(input[p]));
            return output.ToArray();
        }
        #endregion

        #region BatchJobPriority
        /// <summary>
        /// Five priority levels map by name; any other value throws ArgumentException.
        /// </summary>
        internal static RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobPriority ToCore_BatchJobPriority(BatchJobPriority input)
        {
            if (input == BatchJobPriority.VeryLow) return RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobPriority.VeryLow;
            if (input == BatchJobPriority.Low) return RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobPriority.Low;
            if (input == BatchJobPriority.Normal) return RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobPriority.Normal;
            if (input == BatchJobPriority.High) return RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobPriority.High;
            if (input == BatchJobPriority.VeryHigh) return RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobPriority.VeryHigh;
            throw new ArgumentException("Unexpected value!", "input");
        }

        /// <summary>
        /// Reverse mapping over the same five levels.
        /// </summary>
        internal static BatchJobPriority ToWS_BatchJobPriority(RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobPriority input)
        {
            if (input == RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobPriority.VeryLow) return BatchJobPriority.VeryLow;
            if (input == RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobPriority.Low) return BatchJobPriority.Low;
            if (input == RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobPriority.Normal) return BatchJobPriority.Normal;
            if (input == RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobPriority.High) return BatchJobPriority.High;
            if (input == RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobPriority.VeryHigh) return BatchJobPriority.VeryHigh;
            throw new ArgumentException("Unexpected value!", "input");
        }
        #endregion

        #region BatchJobPropertyInfo
		/// <summary>
		/// Null maps to null. The value travels as a string for every value type, and the assigned
		/// flag is copied alongside it.
		/// </summary>
		internal static RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobPropertyInfo ToCore_BatchJobPropertyInfo(BatchJobPropertyInfo input)
        {
            if (input == null)
                return null;

            RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobPropertyInfo output = new RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobPropertyInfo();
            output.Name = ToCore_String(input.Name);
            output.DisplayName = ToCore_String(input.DisplayName);
            output.ValueType = ToCore_AttrValueType(input.ValueType);
            output.Value = ToCore_String(input.Value);
            output.IsValueAssigned = ToCore_Boolean(input.IsValueAssigned);
            return output;
        }

		/// <summary>
		/// Outgoing counterpart; an unmapped value type throws through ToWS_AttrValueType.
		/// </summary>
		internal static BatchJobPropertyInfo ToWS_BatchJobPropertyInfo(RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobPropertyInfo input)
        {
            if (input == null)
                return null;

            BatchJobPropertyInfo output = new BatchJobPropertyInfo();
            output.Name = ToWS_String(input.Name);
            output.DisplayName = ToWS_String(input.DisplayName);
            output.ValueType = ToWS_AttrValueType(input.ValueType);
            output.Value = ToWS_String(input.Value);
            output.IsValueAssigned = ToWS_Boolean(input.IsValueAssigned);
            return output;
        }

		/// <summary>
		/// Null becomes an empty array; a null element stays null in the result.
		/// </summary>
		internal static RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobPropertyInfo[] ToCore_Array_BatchJobPropertyInfo(BatchJobPropertyInfo[] input)
        {
            if (input == null)
                return new RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobPropertyInfo[0];

            List<RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobPropertyInfo> output = new List<RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobPropertyInfo>();
            for (int p = 0; p < input.Length; p++)
                output.Add(ToCore_BatchJobPropertyInfo(input[p]));
            return output.ToArray();
        }

		/// <summary>
		/// Shared by the property, details and template methods, so all of them return an empty
		/// array instead of null.
		/// </summary>
		internal static BatchJobPropertyInfo[] ToWS_Array_BatchJobPropertyInfo(RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobPropertyInfo[] input)
        {
            if (input == null)
                return new BatchJobPropertyInfo[0];

            List<BatchJobPropertyInfo> output = new List<BatchJobPropertyInfo>();
            for (int p = 0; p < input.Length; p++)
                output.Add(ToWS_BatchJobPropertyInfo(input[p]));
            return output.ToArray();
        }
        #endregion

        #region BatchJobQueryFieldInfo
		/// <summary>
		/// Null maps to null; otherwise field type, property name, sort priority and sort order are
		/// copied, with both enums checked strictly.
		/// </summary>
		internal static RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobQueryFieldInfo ToCore_BatchJobQueryFieldInfo(BatchJobQueryFieldInfo input)
        {
            if (input == null)
                return null;

            RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobQueryFieldInfo output = new RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobQueryFieldInfo();
            output.FieldType = ToCore_BatchJobQueryFieldType(input.FieldType);
            output.PropertyName = ToCore_String(input.PropertyName);
            output.SortPriority = ToCore_Int32(input.SortPriority);
            output.SortOrder = ToCore_SortOrder(input.SortOrder);
            return output;
        }

		/// <summary>
		/// Reverse of the incoming field mapping.
		/// </summary>
		internal static BatchJobQueryFieldInfo ToWS_BatchJobQueryFieldInfo(RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobQueryFieldInfo input)
        {
            if (input == null)
                return null;

            BatchJobQueryFieldInfo output = new BatchJobQueryFieldInfo();
            output.FieldType = ToWS_BatchJobQueryFieldType(input.FieldType);
            output.PropertyName = ToWS_String(input.PropertyName);
            output.SortPriority = ToWS_Int32(input.SortPriority);
            output.SortOrder = ToWS_SortOrder(input.SortOrder);
            return output;
        }

		/// <summary>
		/// Null becomes an empty array, which is what BatchJobQuery passes when no field list is
		/// sent.
		/// </summary>
		internal static RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobQueryFieldInfo[] ToCore_Array_BatchJobQueryFieldInfo(BatchJobQueryFieldInfo[] input)
        {
            if (input == null)
                return new RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobQueryFieldInfo[0];

            List<RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobQueryFieldInfo> output = new List<RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobQueryFieldInfo>();
            for (int p = 0; p < input.Length; p++)
                output.Add(ToCore_BatchJobQueryFieldInfo(input[p]));
            return output.ToArray();
        }

		/// <summary>
		/// Null becomes empty; elements converted in order.
		/// </summary>
		internal static BatchJobQueryFieldInfo[] ToWS_Array_BatchJobQueryFieldInfo(RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobQueryFieldInfo[] input)
        {
            if (input == null)
                return new BatchJobQueryFieldInfo[0];

            List<BatchJobQueryFieldInfo> output = new List<BatchJobQueryFieldInfo>();
            for (int p = 0; p < input.Length; p++)
                output.Add(ToWS_BatchJobQueryFieldInfo(input[p]));
            return output.ToArray();
        }
        #endregion

        #region BatchJobQueryFieldType
        /// <summary>
        /// Fourteen field kinds map by name, from Id through Property; any other value throws
        /// ArgumentException.
        /// </summary>
        internal static RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobQueryFieldType ToCore_BatchJobQueryFieldType(BatchJobQueryFieldType input)
        {
            if (input == BatchJobQueryFieldType.Id) return RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobQueryFieldType.Id;
            if (input == BatchJobQueryFieldType.Description) return RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobQueryFieldType.Description;
            if (input == BatchJobQueryFieldType.QueueName) return RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobQueryFieldType.QueueName;
            if (input == BatchJobQueryFieldType.Lane) return RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobQueryFieldType.Lane;
            if (input == BatchJobQueryFieldType.Priority) return RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobQueryFieldType.Priority;
            if (input == BatchJobQueryFieldType.Status) return RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobQueryFieldType.Status;
            if (input == BatchJobQueryFieldType.CompletionStatus) return RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobQueryFieldType.CompletionStatus;
            if (input == BatchJobQueryFieldType.ProcessingExpired) return RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobQueryFieldType.ProcessingExpired;
            if (input == BatchJobQueryFieldType.SubmittedBy) return RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobQueryFieldType.SubmittedBy;
            if (input == BatchJobQueryFieldType.SubmittedOn) return RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobQueryFieldType.SubmittedOn;
            if (input == BatchJobQueryFieldType.ScheduledOn) return RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobQueryFieldType.ScheduledOn;
            if (input == BatchJobQueryFieldType.ProcessedBy) return RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobQueryFieldType.ProcessedBy;
            if (input == BatchJobQueryFieldType.CompletedOn) return RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobQueryFieldType.CompletedOn;
            if (input == BatchJobQueryFieldType.Property) return RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobQueryFieldType.Property;
            throw new ArgumentException("Unexpected value!", "input");
        }

        /// <summary>
        /// Reverse mapping over the same fourteen members.
        /// </summary>
        internal static BatchJobQueryFieldType ToWS_BatchJobQueryFieldType(RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobQueryFieldType input)
        {
            if (input == RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobQueryFieldType.Id) return BatchJobQueryFieldType.Id;
            if (input == RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobQueryFieldType.Description) return BatchJobQueryFieldType.Description;
            if (input == RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobQueryFieldType.QueueName) return BatchJobQueryFieldType.QueueName;
            if (input == RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobQueryFieldType.Lane) return BatchJobQueryFieldType.Lane;
            if (input == RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobQueryFieldType.Priority) return BatchJobQueryFieldType.Priority;
            if (input == RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobQueryFieldType.Status) return BatchJobQueryFieldType.Status;
            if (input == RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobQueryFieldType.CompletionStatus) return BatchJobQueryFieldType.CompletionStatus;
            if (input == RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobQueryFieldType.ProcessingExpired) return BatchJobQueryFieldType.ProcessingExpired;
            if (input == RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobQueryFieldType.SubmittedBy) return BatchJobQueryFieldType.SubmittedBy;
            if (input == RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobQueryFieldType.SubmittedOn) return BatchJobQueryFieldType.SubmittedOn;
            if (input == RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobQueryFieldType.ScheduledOn) return BatchJobQueryFieldType.ScheduledOn;
            if (input == RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobQueryFieldType.ProcessedBy) return BatchJobQueryFieldType.ProcessedBy;
            if (input == RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobQueryFieldType.CompletedOn) return BatchJobQueryFieldType.CompletedOn;
            if (input == RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobQueryFieldType.Property) return BatchJobQueryFieldType.Property;
            throw new ArgumentException("Unexpected value!", "input");
        }
        #endregion

        #region BatchJobQueryResultRowInfo
		/// <summary>
		/// Null maps to null; the row's values are a string array, with null turned into an empty
		/// array.
		/// </summary>
		internal static RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobQueryResultRowInfo ToCore_BatchJobQueryResultRowInfo(BatchJobQueryResultRowInfo input)
        {
            if (input == null)
                return null;

            RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobQueryResultRowInfo output = new RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobQueryResultRowInfo();
            output.Values = ToCore_Array_String(input.Values);
            return output;
        }

		/// <summary>
		/// Outgoing row; a null value array becomes an empty one.
		/// </summary>
		internal static BatchJobQueryResultRowInfo ToWS_BatchJobQueryResultRowInfo(RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobQueryResultRowInfo input)
        {
            if (input == null)
                return null;

            BatchJobQueryResultRowInfo output = new BatchJobQueryResultRowInfo();
            output.Values = ToWS_Array_String(input.Values);
            return output;
        }

		/// <summary>
		/// Null becomes an empty array; elements converted in order.
		/// </summary>
		internal static RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobQueryResultRowInfo[] ToCore_Array_BatchJobQueryResultRowInfo(BatchJobQueryResultRowInfo[] input)
        {
            if (input == null)
                return new RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobQueryResultRowInfo[0];

            List<RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobQueryResultRowInfo> output = new List<RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobQueryResultRowInfo>();
            for (int p = 0; p < input.Length; p++)
                output.Add(ToCore_BatchJobQueryResultRowInfo(input[p]));
            return output.ToArray();
        }

		/// <summary>
		/// Null becomes empty, so BatchJobQuery returns an array after any successful engine call.
		/// </summary>
		internal static BatchJobQueryResultRowInfo[] ToWS_Array_BatchJobQueryResultRowInfo(RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobQueryResultRowInfo[] input)
        {
            if (input == null)
                return new BatchJobQueryResultRowInfo[0];

            List<BatchJobQueryResultRowInfo> output = new List<BatchJobQueryResultRowInfo>();
            for (int p = 0; p < input.Length; p++)
                output.Add(ToWS_BatchJobQueryResultRowInfo(input[p]));
            return output.ToArray();
        }
        #endregion

        #region BatchJobStatus
        /// <summary>
        /// Four job states map by name; any other value throws ArgumentException.
        /// </summary>
        internal static RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobStatus ToCore_BatchJobStatus(BatchJobStatus input)
        {
            if (input == BatchJobStatus.Inactive) return RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobStatus.Inactive;
            if (input == BatchJobStatus.Waiting) return RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobStatus.Waiting;
            if (input == BatchJobStatus.Processing) return RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobStatus.Processing;
            if (input == BatchJobStatus.Completed) return RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobStatus.Completed;
            throw new ArgumentException("Unexpected value!", "input");
        }

        /// <summary>
        /// Reverse mapping over the same four states.
        /// </summary>
        internal static BatchJobStatus ToWS_BatchJobStatus(RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobStatus input)
        {
            if (input == RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobStatus.Inactive) return BatchJobStatus.Inactive;
            if (input == RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobStatus.Waiting) return BatchJobStatus.Waiting;
            if (input == RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobStatus.Processing) return BatchJobStatus.Processing;
            if (input == RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobStatus.Completed) return BatchJobStatus.Completed;
            throw new ArgumentException("Unexpected value!", "input");
        }
        #endregion

        #region BatchJobTablePropertyRowInfo
		/// <summary>
		/// A table row is an array of property infos, converted with the property array converter;
		/// null values become an empty array.
		/// </summary>
		internal static RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobTablePropertyRowInfo ToCore_BatchJobTablePropertyRowInfo(BatchJobTablePropertyRowInfo input)
        {
            if (input == null)
                return null;

            RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobTablePropertyRowInfo output = new RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobTablePropertyRowInfo();
            output.Values = ToCore_Array_BatchJobPropertyInfo(input.Values);
            return output;
        }

		/// <summary>
		/// Outgoing row counterpart with the same rule for null values.
		/// </summary>
		internal static BatchJobTablePropertyRowInfo ToWS_BatchJobTablePropertyRowInfo(RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobTablePropertyRowInfo input)
        {
            if (input == null)
                return null;

            BatchJobTablePropertyRowInfo output = new BatchJobTablePropertyRowInfo();
            output.Values = ToWS_Array_BatchJobPropertyInfo(input.Values);
            return output;
        }

		/// <summary>
		/// Null becomes an empty array; each row is converted in order.
		/// </summary>
		internal static RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobTablePropertyRowInfo[] ToCore_Array_BatchJobTablePropertyRowInfo(BatchJobTablePropertyRowInfo[] input)
        {
            if (input == null)
                return new RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobTablePropertyRowInfo[0];

            List<RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobTablePropertyRowInfo> output = new List<RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobTablePropertyRowInfo>();
            for (int p = 0; p < input.Length; p++)
                output.Add(ToCore_BatchJobTablePropertyRowInfo(input[p]));
            return output.ToArray();
        }

		/// <summary>
		/// Null becomes empty; each row is converted in order.
		/// </summary>
		internal static BatchJobTablePropertyRowInfo[] ToWS_Array_BatchJobTablePropertyRowInfo(RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobTablePropertyRowInfo[] input)
        {
            if (input == null)
                return new BatchJobTablePropertyRowInfo[0];

            List<BatchJobTablePropertyRowInfo> output = new List<BatchJobTablePropertyRowInfo>();
            for (int p = 0; p < input.Length; p++)
                output.Add(ToWS_BatchJobTablePropertyRowInfo(input[p]));
            return output.ToArray();
        }
        #endregion

        #region BatchQueueInfo
		/// <summary>
		/// Null maps to null; the three text fields are copied unchanged.
		/// </summary>
		internal static RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchQueueInfo ToCore_BatchQueueInfo(BatchQueueInfo input)
        {
            if (input == null)
                return null;

            RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchQueueInfo output = new RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchQueueInfo();
            output.Name = ToCore_String(input.Name);
            output.DisplayName = ToCore_String(input.DisplayName);
            output.Description = ToCore_String(input.Description);
            return output;
        }

		/// <summary>
		/// Outgoing counterpart used by BatchQueueGetList.
		/// </summary>
		internal static BatchQueueInfo ToWS_BatchQueueInfo(RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchQueueInfo input)
        {
            if (input == null)
                return null;

            BatchQueueInfo output = new BatchQueueInfo();
            output.Name = ToWS_String(input.Name);
            output.DisplayName = ToWS_String(input.DisplayName);
            output.Description = ToWS_String(input.Description);
            return output;
        }

		/// <summary>
		/// Null becomes an empty array; elements converted in order.
		/// </summary>
		internal static RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchQueueInfo[] ToCore_Array_BatchQueueInfo(BatchQueueInfo[] input)
        {
            if (input == null)
                return new RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchQueueInfo[0];

            List<RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchQueueInfo> output = new List<RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchQueueInfo>();
            for (int p = 0; p < input.Length; p++)
                output.Add(ToCore_BatchQueueInfo(input[p]));
            return output.ToArray();
        }

		/// <summary>
		/// Null becomes empty; elements converted in order.
		/// </summary>
		internal static BatchQueueInfo[] ToWS_Array_BatchQueueInfo(RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchQueueInfo[] input)
        {
            if (input == null)
                return new BatchQueueInfo[0];

            List<BatchQueueInfo> output = new List<BatchQueueInfo>();
            for (int p = 0; p < input.Length; p++)
                output.Add(ToWS_BatchQueueInfo(input[p]));
            return output.ToArray();
        }
        #endregion

        #region BatchScheduleTimeZoneInfo
		/// <summary>
		/// Null maps to null; the id and display name are copied unchanged.
		/// </summary>
		internal static RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchScheduleTimeZoneInfo ToCore_BatchScheduleTimeZoneInfo(BatchScheduleTimeZoneInfo input)
        {
            if (input == null)
                return null;

            RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchScheduleTimeZoneInfo output = new RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchScheduleTimeZoneInfo();
            output.TimeZoneId = ToCore_String(input.TimeZoneId);
            output.DisplayName = ToCore_String(input.DisplayName);
            return output;
        }

		/// <summary>
		/// Outgoing counterpart used by BatchQueueListAvailableTimeZones.
		/// </summary>
		internal static BatchScheduleTimeZoneInfo ToWS_BatchScheduleTimeZoneInfo(RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchScheduleTimeZoneInfo input)
        {
            if (input == null)
                return null;

            BatchScheduleTimeZoneInfo output = new BatchScheduleTimeZoneInfo();
            output.TimeZoneId = ToWS_String(input.TimeZoneId);
            output.DisplayName = ToWS_String(input.DisplayName);
            return output;
        }

		/// <summary>
		/// Null becomes an empty array; elements converted in order.
		/// </summary>
		internal static RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchScheduleTimeZoneInfo[] ToCore_Array_BatchScheduleTimeZoneInfo(BatchScheduleTimeZoneInfo[] input)
        {
            if (input == null)
                return new RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchScheduleTimeZoneInfo[0];

            List<RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchScheduleTimeZoneInfo> output = new List<RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchScheduleTimeZoneInfo>();
            for (int p = 0; p < input.Length; p++)
                output.Add(ToCore_BatchScheduleTimeZoneInfo(input[p]));
            return output.ToArray();
        }

		/// <summary>
		/// Null becomes empty; elements converted in order.
		/// </summary>
		internal static BatchScheduleTimeZoneInfo[] ToWS_Array_BatchScheduleTimeZoneInfo(RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchScheduleTimeZoneInfo[] input)
        {
            if (input == null)
                return new BatchScheduleTimeZoneInfo[0];

            List<BatchScheduleTimeZoneInfo> output = new List<BatchScheduleTimeZoneInfo>();
            for (int p = 0; p < input.Length; p++)
                output.Add(ToWS_BatchScheduleTimeZoneInfo(input[p]));
            return output.ToArray();
        }
        #endregion

        #region BatchWorkerInfo
		/// <summary>
		/// Null maps to null; the notification interval is carried as text, and the last-active
		/// time keeps its kind on the way in.
		/// </summary>
		internal static RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchWorkerInfo ToCore_BatchWorkerInfo(BatchWorkerInfo input)
        {
            if (input == null)
                return null;

            RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchWorkerInfo output = new RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchWorkerInfo();
            output.Name = ToCore_String(input.Name);
            output.Description = ToCore_String(input.Description);
            output.NotificationInterval = ToCore_String(input.NotificationInterval);
            output.LastActive = ToCore_DateTime(input.LastActive);
            return output;
        }

		/// <summary>
		/// Outgoing worker record; LastActive is relabelled as UTC.
		/// </summary>
		internal static BatchWorkerInfo ToWS_BatchWorkerInfo(RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchWorkerInfo input)
        {
            if (input == null)
                return null;

            BatchWorkerInfo output = new BatchWorkerInfo();
            output.Name = ToWS_String(input.Name);
            output.Description = ToWS_String(input.Description);
            output.NotificationInterval = ToWS_String(input.NotificationInterval);
            output.LastActive = ToWS_DateTime(input.LastActive);
            return output;
        }

		/// <summary>
		/// Null becomes an empty array; elements converted in order.
		/// </summary>
		internal static RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchWorkerInfo[] ToCore_Array_BatchWorkerInfo(BatchWorkerInfo[] input)
        {
            if (input == null)
                return new RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchWorkerInfo[0];

            List<RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchWorkerInfo> output = new List<RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchWorkerInfo>();
            for (int p = 0; p < input.Length; p++)
                output.Add(ToCore_BatchWorkerInfo(input[p]));
            return output.ToArray();
        }

		/// <summary>
		/// Null becomes empty; elements converted in order.
		/// </summary>
		internal static BatchWorkerInfo[] ToWS_Array_BatchWorkerInfo(RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchWorkerInfo[] input)
        {
            if (input == null)
                return new BatchWorkerInfo[0];

            List<BatchWorkerInfo> output = new List<BatchWorkerInfo>();
            for (int p = 0; p < input.Length; p++)
                output.Add(ToWS_BatchWorkerInfo(input[p]));
            return output.ToArray();
        }
        #endregion
        
        #region Boolean
        /// <summary>
        /// Returns its argument; the pass-through converters give every field the same
        /// ToCore_/ToWS_ call form as the fields that do need mapping.
        /// </summary>
        internal static bool ToCore_Boolean(bool input)
        {
            return input;
        }

        internal static bool ToWS_Boolean(bool input)
        {
            return input;
        }
        #endregion

        #region Byte
        internal static byte ToCore_Byte(byte input)
        {
            return input;
        }

        internal static byte ToWS_Byte(byte input)
        {
            return input;
        }

        /// <summary>
        /// Null becomes an empty array; a non-null array is returned as the same reference, not
        /// copied.
        /// </summary>
        internal static byte[] ToCore_Array_Byte(byte[] input)
        {
            if (input == null)
                return new byte[0];

            return input;
        }

        /// <summary>
        /// Same rule outgoing: BatchJobReadAttachment returns an empty array for null content, and
        /// the engine's array itself otherwise.
        /// </summary>
        internal static byte[] ToWS_Array_Byte(byte[] input)
        {
            if (input == null)
                return new byte[0];

            return input;
        }
        #endregion

        #region DateTime
        /// <summary>
        /// Incoming dates pass through unchanged, keeping whatever kind the SOAP layer gave them.
        /// </summary>
        internal static DateTime ToCore_DateTime(DateTime input)
        {
            return input;
        }

        internal static DateTime ToWS_DateTime(DateTime input)
        {
            // SpecifyKind relabels without shifting the time: for example 14:30 of kind Local or
            // Unspecified becomes 14:30 of kind Utc with the same ticks.
            return DateTime.SpecifyKind(input, DateTimeKind.Utc);
        }
        #endregion

        #region FileContentUploadUrlInfo
		/// <summary>
		/// Copies vault name, interface type, content UUID, URL list and the two part-size bounds;
		/// a null URL list becomes an empty array.
		/// </summary>
		internal static RaltaDor.IceNet.Core.Database.FileContentUploadUrlInfo ToCore_FileContentUploadUrlInfo(FileContentUploadUrlInfo input)
        {
            RaltaDor.IceNet.Core.Database.FileContentUploadUrlInfo output = new RaltaDor.IceNet.Core.Database.FileContentUploadUrlInfo();
            output.VaultName = ToCore_String(input.VaultName);
            output.VaultInterfaceType = ToCore_String(input.VaultInterfaceType);
            output.ContentUuid = ToCore_String(input.ContentUuid);
            output.UploadUrls = ToCore_Array_String(input.UploadUrls);
            output.PartSizeMin = ToCore_Int64(input.PartSizeMin);
            output.PartSizeMax = ToCore_Int64(input.PartSizeMax);
            return output;
        }

		/// <summary>
		/// Outgoing upload information for BatchHubCreateFileContent; the part-size bounds are
		/// longs passed unchanged.
		/// </summary>
		internal static FileContentUploadUrlInfo ToWS_FileContentUploadUrlInfo(RaltaDor.IceNet.Core.Database.FileContentUploadUrlInfo input)
        {
            FileContentUploadUrlInfo output = new FileContentUploadUrlInfo();
            output.VaultName = ToWS_String(input.VaultName);
            output.VaultInterfaceType = ToWS_String(input.VaultInterfaceType);
            output.ContentUuid = ToWS_String(input.ContentUuid);
            output.UploadUrls = ToWS_Array_String(input.UploadUrls);
            output.PartSizeMin = ToWS_Int64(input.PartSizeMin);
            output.PartSizeMax = ToWS_Int64(input.PartSizeMax);
            return output;
        }
        #endregion
        
        #region Int32
        /// <summary>
        /// Returns its argument unchanged; used for maxResults, offset, timeout and sort priority.
        /// </summary>
        internal static int ToCore_Int32(int input)
        {
            return input;
        }

        internal static int ToWS_Int32(int input)
        {
            return input;
        }
        #endregion

        #region Int64
        /// <summary>
        /// Returns its argument unchanged; used for lanes, sizes and part-size bounds.
        /// </summary>
        internal static long ToCore_Int64(long input)
        {
            return input;
        }

        internal static long ToWS_Int64(long input)
        {
            return input;
        }
        #endregion
        
        #region SortOrder
        /// <summary>
        /// Two sort directions map by name; any other value throws ArgumentException.
        /// </summary>
        internal static RaltaDor.IceNet.Core.Database.SortOrder ToCore_SortOrder(SortOrder input)
        {
            if (input == SortOrder.Ascending) return RaltaDor.IceNet.Core.Database.SortOrder.Ascending;
            if (input == SortOrder.Descending) return RaltaDor.IceNet.Core.Database.SortOrder.Descending;
            throw new ArgumentException("Unexpected value!", "input");
        }

        /// <summary>
        /// Reverse mapping over the same two members.
        /// </summary>
        internal static SortOrder ToWS_SortOrder(RaltaDor.IceNet.Core.Database.SortOrder input)
        {
            if (input == RaltaDor.IceNet.Core.Database.SortOrder.Ascending) return SortOrder.Ascending;
            if (input == RaltaDor.IceNet.Core.Database.SortOrder.Descending) return SortOrder.Descending;
            throw new ArgumentException("Unexpected value!", "input");
        }
        #endregion

        #region String
        /// <summary>
        /// Strings pass through unchanged, so a null string stays null, unlike arrays, which become
        /// empty.
        /// </summary>
        internal static string ToCore_String(string input)
        {
            return input;
        }

        internal static string ToWS_String(string input)
        {
            return input;
        }

        /// <summary>
        /// Null becomes an empty array; a non-null array is returned as the same reference.
        /// </summary>
        internal static string[] ToCore_Array_String(string[] input)
        {
            if (input == null)
                return new string[0];

            return input;
        }

        /// <summary>
        /// Outgoing counterpart; used for query row values and upload URLs.
        /// </summary>
        internal static string[] ToWS_Array_String(string[] input)
        {
            if (input == null)
                return new string[0];

            return input;
        }
        #endregion

        #region VaultType
        /// <summary>
        /// Three vault kinds map by name; any other value throws ArgumentException.
        /// </summary>
        internal static RaltaDor.IceNet.Core.Database.VaultType ToCore_VaultType(VaultType input)
        {
            if (input == VaultType.DatabaseVault) return RaltaDor.IceNet.Core.Database.VaultType.DatabaseVault;
            if (input == VaultType.FileVault) return RaltaDor.IceNet.Core.Database.VaultType.FileVault;
            if (input == VaultType.CryptoVault) return RaltaDor.IceNet.Core.Database.VaultType.CryptoVault;
            throw new ArgumentException("Unexpected value!", "input");
        }

        /// <summary>
        /// Reverse mapping over the same three members.
        /// </summary>
        internal static VaultType ToWS_VaultType(RaltaDor.IceNet.Core.Database.VaultType input)
        {
            if (input == RaltaDor.IceNet.Core.Database.VaultType.DatabaseVault) return VaultType.DatabaseVault;
            if (input == RaltaDor.IceNet.Core.Database.VaultType.FileVault) return VaultType.FileVault;
            if (input == RaltaDor.IceNet.Core.Database.VaultType.CryptoVault) return VaultType.CryptoVault;
            throw new ArgumentException("Unexpected value!", "input");
        }
        #endregion
    }
    #endregion
}
