/*
 * Translates values between the REST client's own types, referred to here without a namespace and
 * reached through the ToWS_ methods, and the types of the same names in the Interface namespace,
 * reached through the ToInterface_ methods. Each class mapper builds a new target object field by
 * field by calling the scalar, enum and collection mappers below, so one top-level call converts a
 * whole nested object. Collections are List<T> on the client side and arrays on the Interface
 * side, and a null collection always comes out as an empty one. Enums are matched member by
 * member, and every enum mapper throws ArgumentException for a value it does not list. The class
 * keeps no state, so its methods can be called in any order and from any thread.
 */
namespace RaltaDor.IceNet.Domain.BatchHub.Service.RestServiceClient
{
    using System;
    using System.Collections.Generic;
    
    
    /// <summary>
    /// The class is itself named Convert, so inside it an unqualified Convert resolves to this
    /// class; the framework's Base64 helpers therefore have to be written as System.Convert, as in
    /// ToInterface_Binary and ToWS_Binary. Being internal, it is callable only from this assembly.
    /// </summary>
    internal static class Convert
    {
        /// <summary>
        /// Maps the client's AttrValueType to the Interface enum by testing each of the six members
        /// in turn and returning the member of the same name. Because it compares members instead
        /// of casting the underlying number, the two enums may number their members differently and
        /// still map correctly. For example, Real returns Interface Real. A value that matches none
        /// of the six, such as an integer cast to the enum, falls through every test and throws
        /// ArgumentException with parameter name input. ToInterface_BatchJobPropertyInfo calls it
        /// for ValueType, so such a value aborts the whole property conversion.
        /// </summary>
        public static RaltaDor.IceNet.Domain.BatchHub.Service.Interface.AttrValueType ToInterface_AttrValueType(AttrValueType input)
        {
            if ((input == AttrValueType.String))
            {
                return RaltaDor.IceNet.Domain.BatchHub.Service.Interface.AttrValueType.String;
            }
            if ((input == AttrValueType.Enum))
            {
                return RaltaDor.IceNet.Domain.BatchHub.Service.Interface.AttrValueType.Enum;
            }
            if ((input == AttrValueType.Bool))
            {
                return RaltaDor.IceNet.Domain.BatchHub.Service.Interface.AttrValueType.Bool;
            }
            if ((input == AttrValueType.Integer))
            {
                return RaltaDor.IceNet.Domain.BatchHub.Service.Interface.AttrValueType.Integer;
            }
            if ((input == AttrValueType.Real))
            {
                return RaltaDor.IceNet.Domain.BatchHub.Service.Interface.AttrValueType.Real;
            }
            if ((input == AttrValueType.DateTime))
            {
                return RaltaDor.IceNet.Domain.BatchHub.Service.Interface.AttrValueType.DateTime;
            }
            // Reached only when none of the six tests matched; there is no default member to fall
            // back on.
            throw new ArgumentException("Wrong enum value.", "input");
        }
        
        /// <summary>
        /// Inverse of ToInterface_AttrValueType with the same six name-for-name pairs. A member
        /// added to either enum needs a branch in both methods; otherwise that member throws
        /// ArgumentException in one direction only.
        /// </summary>
        public static AttrValueType ToWS_AttrValueType(RaltaDor.IceNet.Domain.BatchHub.Service.Interface.AttrValueType input)
        {
            if ((input == RaltaDor.IceNet.Domain.BatchHub.Service.Interface.AttrValueType.String))
            {
                return AttrValueType.String;
            }
            if ((input == RaltaDor.IceNet.Domain.BatchHub.Service.Interface.AttrValueType.Enum))
            {
                return AttrValueType.Enum;
            }
            if ((input == RaltaDor.IceNet.Domain.BatchHub.Service.Interface.AttrValueType.Bool))
            {
                return AttrValueType.Bool;
            }
            if ((input == RaltaDor.IceNet.Domain.BatchHub.Service.Interface.AttrValueType.Integer))
            {
                return AttrValueType.Integer;
            }
            if ((input == RaltaDor.IceNet.Domain.BatchHub.Service.Interface.AttrValueType.Real))
            {
                return AttrValueType.Real;
            }
            if ((input == RaltaDor.IceNet.Domain.BatchHub.Service.Interface.AttrValueType.DateTime))
            {
                return AttrValueType.DateTime;
            }
            throw new ArgumentException("Wrong enum value.", "input");
        }
        
        /// <summary>
        /// A null input returns null rather than an empty object, so callers still have to check
        /// the result. Otherwise a new Interface instance is built. Name, DisplayName, Description,
        /// the two flags and MaxRequestSize are copied unchanged, because their mappers return
        /// their input. VaultType goes through ToInterface_VaultType, which throws
        /// ArgumentException for an unknown member and so stops the whole conversion before an
        /// object is returned.
        /// </summary>
        public static RaltaDor.IceNet.Domain.BatchHub.Service.Interface.BatchHubVaultInfo ToInterface_BatchHubVaultInfo(BatchHubVaultInfo input)
        {
            if ((input == null))
            {
                return null;
            }
            return new RaltaDor.IceNet.Domain.BatchHub.Service.Interface.BatchHubVaultInfo
            {
                Name = ToInterface_String(input.Name),
                DisplayName = ToInterface_String(input.DisplayName),
                Description = ToInterface_String(input.Description),
                VaultType = ToInterface_VaultType(input.VaultType),
                IsAvailable = ToInterface_Boolean(input.IsAvailable),
                IsHttpSupported = ToInterface_Boolean(input.IsHttpSupported),
                MaxRequestSize = ToInterface_Int64(input.MaxRequestSize),
            };
        }
        
        /// <summary>
        /// Mirror of ToInterface_BatchHubVaultInfo: null gives null, and every field is copied
        /// through its ToWS_ mapper. Only VaultType can fail here, with ArgumentException.
        /// </summary>
        public static BatchHubVaultInfo ToWS_BatchHubVaultInfo(RaltaDor.IceNet.Domain.BatchHub.Service.Interface.BatchHubVaultInfo input)
        {
            if ((input == null))
            {
                return null;
            }
            return new BatchHubVaultInfo
            {
                Name = ToWS_String(input.Name),
                DisplayName = ToWS_String(input.DisplayName),
                Description = ToWS_String(input.Description),
                VaultType = ToWS_VaultType(input.VaultType),
                IsAvailable = ToWS_Boolean(input.IsAvailable),
                IsHttpSupported = ToWS_Boolean(input.IsHttpSupported),
                MaxRequestSize = ToWS_Int64(input.MaxRequestSize),
            };
        }
        
        /// <summary>
        /// Turns the client's list into an Interface array of the same length and order. A null
        /// list yields a zero-length array, never null, so callers can iterate the result without a
        /// check. Null entries inside the list stay null, because ToInterface_BatchHubVaultInfo
        /// returns null for them.
        /// </summary>
        public static RaltaDor.IceNet.Domain.BatchHub.Service.Interface.BatchHubVaultInfo[] ToInterface_Array_BatchHubVaultInfo(List<BatchHubVaultInfo> input)
        {
            if ((input == null))
            {
                return new RaltaDor.IceNet.Domain.BatchHub.Service.Interface.BatchHubVaultInfo[0];
            }
            // The loop fills a temporary list that ToArray then copies. A list of three vaults
            // gives an array of three, with element i converted from input[i].
            List<RaltaDor.IceNet.Domain.BatchHub.Service.Interface.BatchHubVaultInfo> list = new List<RaltaDor.IceNet.Domain.BatchHub.Service.Interface.BatchHubVaultInfo>();
            for (int i = 0; (i < input.Count); i = (i + 1))
            {
                list.Add(ToInterface_BatchHubVaultInfo(input[i]));
            }
            return list.ToArray();
        }
        
        /// <summary>
        /// Reverse of ToInterface_Array_BatchHubVaultInfo, producing a fresh List. A null array
        /// gives an empty list. As a result, a null collection sent through both directions comes
        /// back as an empty list, not as null.
        /// </summary>
        public static List<BatchHubVaultInfo> ToWS_Array_BatchHubVaultInfo(RaltaDor.IceNet.Domain.BatchHub.Service.Interface.BatchHubVaultInfo[] input)
        {
            if ((input == null))
            {
                return new List<BatchHubVaultInfo>();
            }
            List<BatchHubVaultInfo> list = new List<BatchHubVaultInfo>();
            for (int i = 0; (i < input.Length); i = (i + 1))
            {
                list.Add(ToWS_BatchHubVaultInfo(input[i]));
            }
            return list;
        }
        
        /// <summary>
        /// Unlike the vault mapper, this one has no null guard. The input must be non-null, or
        /// reading input.Name throws NullReferenceException. The same precondition covers every
        /// element handed over by ToInterface_Array_BatchJobAttachmentCreateInfo. Content arrives
        /// as a Base64 string and is decoded by ToInterface_Binary. A null or empty string becomes
        /// a zero-length byte array, and a malformed string throws FormatException.
        /// </summary>
        public static RaltaDor.IceNet.Domain.BatchHub.Service.Interface.BatchJobAttachmentCreateInfo ToInterface_BatchJobAttachmentCreateInfo(BatchJobAttachmentCreateInfo input)
        {
            return new RaltaDor.IceNet.Domain.BatchHub.Service.Interface.BatchJobAttachmentCreateInfo
            {
                Name = ToInterface_String(input.Name),
                FileName = ToInterface_String(input.FileName),
                ContentUuid = ToInterface_String(input.ContentUuid),
                Content = ToInterface_Binary(input.Content),
            };
        }
        
        /// <summary>
        /// Also requires a non-null input. Content bytes are Base64-encoded by ToWS_Binary, so
        /// bytes 1, 2, 3 become "AQID", and a null array becomes an empty string. Name, FileName
        /// and ContentUuid are copied unchanged.
        /// </summary>
        public static BatchJobAttachmentCreateInfo ToWS_BatchJobAttachmentCreateInfo(RaltaDor.IceNet.Domain.BatchHub.Service.Interface.BatchJobAttachmentCreateInfo input)
        {
            return new BatchJobAttachmentCreateInfo
            {
                Name = ToWS_String(input.Name),
                FileName = ToWS_String(input.FileName),
                ContentUuid = ToWS_String(input.ContentUuid),
                Content = ToWS_Binary(input.Content),
            };
        }
        
        /// <summary>
        /// A null list gives a zero-length array. Each entry goes through
        /// ToInterface_BatchJobAttachmentCreateInfo, which has no null check, so a null entry
        /// throws NullReferenceException instead of producing a null element.
        /// </summary>
        public static RaltaDor.IceNet.Domain.BatchHub.Service.Interface.BatchJobAttachmentCreateInfo[] ToInterface_Array_BatchJobAttachmentCreateInfo(List<BatchJobAttachmentCreateInfo> input)
        {
            if ((input == null))
            {
                return new RaltaDor.IceNet.Domain.BatchHub.Service.Interface.BatchJobAttachmentCreateInfo[0];
            }
            List<RaltaDor.IceNet.Domain.BatchHub.Service.Interface.BatchJobAttachmentCreateInfo> list = new List<RaltaDor.IceNet.Domain.BatchHub.Service.Interface.BatchJobAttachmentCreateInfo>();
            for (int i = 0; (i < input.Count); i = (i + 1))
            {
                list.Add(ToInterface_BatchJobAttachmentCreateInfo(input[i]));
            }
            return list.ToArray();
        }
        
        /// <summary>
        /// A null array gives an empty list. A null element throws NullReferenceException inside
        /// ToWS_BatchJobAttachmentCreateInfo, as in the other direction.
        /// </summary>
        public static List<BatchJobAttachmentCreateInfo> ToWS_Array_BatchJobAttachmentCreateInfo(RaltaDor.IceNet.Domain.BatchHub.Service.Interface.BatchJobAttachmentCreateInfo[] input)
        {
            if ((input == null))
            {
                return new List<BatchJobAttachmentCreateInfo>();
            }
            List<BatchJobAttachmentCreateInfo> list = new List<BatchJobAttachmentCreateInfo>();
            for (int i = 0; (i < input.Length); i = (i + 1))
            {
                list.Add(ToWS_BatchJobAttachmentCreateInfo(input[i]));
            }
            return list;
        }
        
        /// <summary>
        /// No null guard, so the input must be non-null. This type carries no content bytes, only
        /// ContentSize as a long, which is copied unchanged together with the three name fields. No
        /// Base64 step takes place.
        /// </summary>
        public static RaltaDor.IceNet.Domain.BatchHub.Service.Interface.BatchJobAttachmentInfo ToInterface_BatchJobAttachmentInfo(BatchJobAttachmentInfo input)
        {
            return new RaltaDor.IceNet.Domain.BatchHub.Service.Interface.BatchJobAttachmentInfo
            {
                Name = ToInterface_String(input.Name),
                FileName = ToInterface_String(input.FileName),
                ContentSize = ToInterface_Int64(input.ContentSize),
                VaultName = ToInterface_String(input.VaultName),
            };
        }
        
        /// <summary>
        /// Mirror of ToInterface_BatchJobAttachmentInfo, with the same non-null requirement. All
        /// four fields pass through their identity mappers.
        /// </summary>
        public static BatchJobAttachmentInfo ToWS_BatchJobAttachmentInfo(RaltaDor.IceNet.Domain.BatchHub.Service.Interface.BatchJobAttachmentInfo input)
        {
            return new BatchJobAttachmentInfo
            {
                Name = ToWS_String(input.Name),
                FileName = ToWS_String(input.FileName),
                ContentSize = ToWS_Int64(input.ContentSize),
                VaultName = ToWS_String(input.VaultName),
            };
        }
        
        /// <summary>
        /// A null list gives an empty array. Entries are converted in order, and a null entry
        /// throws NullReferenceException because the element mapper dereferences it.
        /// </summary>
        public static RaltaDor.IceNet.Domain.BatchHub.Service.Interface.BatchJobAttachmentInfo[] ToInterface_Array_BatchJobAttachmentInfo(List<BatchJobAttachmentInfo> input)
        {
            if ((input == null))
            {
                return new RaltaDor.IceNet.Domain.BatchHub.Service.Interface.BatchJobAttachmentInfo[0];
            }
            List<RaltaDor.IceNet.Domain.BatchHub.Service.Interface.BatchJobAttachmentInfo> list = new List<RaltaDor.IceNet.Domain.BatchHub.Service.Interface.BatchJobAttachmentInfo>();
            for (int i = 0; (i < input.Count); i = (i + 1))
            {
                list.Add(ToInterface_BatchJobAttachmentInfo(input[i]));
            }
            return list.ToArray();
        }
        
        /// <summary>
        /// A null array gives an empty list. The element conversion has the same non-null
        /// requirement as in ToInterface_Array_BatchJobAttachmentInfo.
        /// </summary>
        public static List<BatchJobAttachmentInfo> ToWS_Array_BatchJobAttachmentInfo(RaltaDor.IceNet.Domain.BatchHub.Service.Interface.BatchJobAttachmentInfo[] input)
        {
            if ((input == null))
            {
                return new List<BatchJobAttachmentInfo>();
            }
            List<BatchJobAttachmentInfo> list = new List<BatchJobAttachmentInfo>();
            for (int i = 0; (i < input.Length); i = (i + 1))
            {
                list.Add(ToWS_BatchJobAttachmentInfo(input[i]));
            }
            return list;
        }
        
        /// <summary>
        /// Maps the four completion states NotCompleted, Success, Warning and Error to the
        /// Interface members of the same names. Any other value throws ArgumentException. Both
        /// BatchJobInfo and BatchJobFilterInfo conversions call it.
        /// </summary>
        public static RaltaDor.IceNet.Domain.BatchHub.Service.Interface.BatchJobCompletionStatus ToInterface_BatchJobCompletionStatus(BatchJobCompletionStatus input)
        {
            if ((input == BatchJobCompletionStatus.NotCompleted))
            {
                return RaltaDor.IceNet.Domain.BatchHub.Service.Interface.BatchJobCompletionStatus.NotCompleted;
            }
            if ((input == BatchJobCompletionStatus.Success))
            {
                return RaltaDor.IceNet.Domain.BatchHub.Service.Interface.BatchJobCompletionStatus.Success;
            }
            if ((input == BatchJobCompletionStatus.Warning))
            {
                return RaltaDor.IceNet.Domain.BatchHub.Service.Interface.BatchJobCompletionStatus.Warning;
            }
            if ((input == BatchJobCompletionStatus.Error))
            {
                return RaltaDor.IceNet.Domain.BatchHub.Service.Interface.BatchJobCompletionStatus.Error;
            }
            throw new ArgumentException("Wrong enum value.", "input");
        }
        
        /// <summary>
        /// Inverse of ToInterface_BatchJobCompletionStatus over the same four members. Both methods
        /// must change together when a state is added.
        /// </summary>
        public static BatchJobCompletionStatus ToWS_BatchJobCompletionStatus(RaltaDor.IceNet.Domain.BatchHub.Service.Interface.BatchJobCompletionStatus input)
        {
            if ((input == RaltaDor.IceNet.Domain.BatchHub.Service.Interface.BatchJobCompletionStatus.NotCompleted))
            {
                return BatchJobCompletionStatus.NotCompleted;
            }
            if ((input == RaltaDor.IceNet.Domain.BatchHub.Service.Interface.BatchJobCompletionStatus.Success))
            {
                return BatchJobCompletionStatus.Success;
            }
            if ((input == RaltaDor.IceNet.Domain.BatchHub.Service.Interface.BatchJobCompletionStatus.Warning))
            {
                return BatchJobCompletionStatus.Warning;
            }
            if ((input == RaltaDor.IceNet.Domain.BatchHub.Service.Interface.BatchJobCompletionStatus.Error))
            {
                return BatchJobCompletionStatus.Error;
            }
            throw new ArgumentException("Wrong enum value.", "input");
        }
        
        /// <summary>
        /// Maps the eight constraint kinds, from Equal through GreaterEqual, by name. Any other
        /// value throws ArgumentException. It is used for the three date constraints and the
        /// priority constraint in BatchJobFilterInfo, and for ConstraintType in
        /// BatchJobFilterPropertyInfo.
        /// </summary>
        public static RaltaDor.IceNet.Domain.BatchHub.Service.Interface.BatchJobFilterConstraintType ToInterface_BatchJobFilterConstraintType(BatchJobFilterConstraintType input)
        {
            if ((input == BatchJobFilterConstraintType.Equal))
            {
                return RaltaDor.IceNet.Domain.BatchHub.Service.Interface.BatchJobFilterConstraintType.Equal;
            }
            if ((input == BatchJobFilterConstraintType.NotEqual))
            {
                return RaltaDor.IceNet.Domain.BatchHub.Service.Interface.BatchJobFilterConstraintType.NotEqual;
            }
            if ((input == BatchJobFilterConstraintType.Like))
            {
                return RaltaDor.IceNet.Domain.BatchHub.Service.Interface.BatchJobFilterConstraintType.Like;
            }
            if ((input == BatchJobFilterConstraintType.Between))
            {
                return RaltaDor.IceNet.Domain.BatchHub.Service.Interface.BatchJobFilterConstraintType.Between;
            }
            if ((input == BatchJobFilterConstraintType.Less))
            {
                return RaltaDor.IceNet.Domain.BatchHub.Service.Interface.BatchJobFilterConstraintType.Less;
            }
            if ((input == BatchJobFilterConstraintType.LessEqual))
            {
                return RaltaDor.IceNet.Domain.BatchHub.Service.Interface.BatchJobFilterConstraintType.LessEqual;
            }
            if ((input == BatchJobFilterConstraintType.Greater))
            {
                return RaltaDor.IceNet.Domain.BatchHub.Service.Interface.BatchJobFilterConstraintType.Greater;
            }
            if ((input == BatchJobFilterConstraintType.GreaterEqual))
            {
                return RaltaDor.IceNet.Domain.BatchHub.Service.Interface.BatchJobFilterConstraintType.GreaterEqual;
            }
            throw new ArgumentException("Wrong enum value.", "input");
        }
        
        /// <summary>
        /// Inverse of ToInterface_BatchJobFilterConstraintType over the same eight members, tested
        /// in the same order.
        /// </summary>
        public static BatchJobFilterConstraintType ToWS_BatchJobFilterConstraintType(RaltaDor.IceNet.Domain.BatchHub.Service.Interface.BatchJobFilterConstraintType input)
        {
            if ((input == RaltaDor.IceNet.Domain.BatchHub.Service.Interface.BatchJobFilterConstraintType.Equal))
            {
                return BatchJobFilterConstraintType.Equal;
            }
            if ((input == RaltaDor.IceNet.Domain.BatchHub.Service.Interface.BatchJobFilterConstraintType.NotEqual))
            {
                return BatchJobFilterConstraintType.NotEqual;
            }
            if ((input == RaltaDor.IceNet.Domain.BatchHub.Service.Interface.BatchJobFilterConstraintType.Like))
            {
                return BatchJobFilterConstraintType.Like;
            }
            if ((input == RaltaDor.IceNet.Domain.BatchHub.Service.Interface.BatchJobFilterConstraintType.Between))
            {
                return BatchJobFilterConstraintType.Between;
            }
            if ((input == RaltaDor.IceNet.Domain.BatchHub.Service.Interface.BatchJobFilterConstraintType.Less))
            {
                return BatchJobFilterConstraintType.Less;
            }
            if ((input == RaltaDor.IceNet.Domain.BatchHub.Service.Interface.BatchJobFilterConstraintType.LessEqual))
            {
                return BatchJobFilterConstraintType.LessEqual;
            }
            if ((input == RaltaDor.IceNet.Domain.BatchHub.Service.Interface.BatchJobFilterConstraintType.Greater))
            {
                return BatchJobFilterConstraintType.Greater;
            }
            if ((input == RaltaDor.IceNet.Domain.BatchHub.Service.Interface.BatchJobFilterConstraintType.GreaterEqual))
            {
                return BatchJobFilterConstraintType.GreaterEqual;
            }
            throw new ArgumentException("Wrong enum value.", "input");
        }
        
        /// <summary>
        /// A null filter returns null. Otherwise every field is copied whether or not its Filter
        /// flag is set, so an inactive criterion still carries its value across. Every enum field
        /// is converted regardless of its flag. An undefined PriorityFilterType, for example,
        /// throws ArgumentException even when FilterPriority is false. All six date fields, the
        /// lower and Upper bounds alike, go through ToInterface_DateTime and so arrive as UTC.
        /// Properties is converted by ToInterface_Array_BatchJobFilterPropertyInfo, which turns a
        /// null list into an empty array and throws on a null entry.
        /// </summary>
        public static RaltaDor.IceNet.Domain.BatchHub.Service.Interface.BatchJobFilterInfo ToInterface_BatchJobFilterInfo(BatchJobFilterInfo input)
        {
            if ((input == null))
            {
                return null;
            }
            return new RaltaDor.IceNet.Domain.BatchHub.Service.Interface.BatchJobFilterInfo
            {
                FilterQueue = ToInterface_Boolean(input.FilterQueue),
                QueueName = ToInterface_String(input.QueueName),
                FilterLane = ToInterface_Boolean(input.FilterLane),
                Lane = ToInterface_Int64(input.Lane),
                FilterSubmittedBy = ToInterface_Boolean(input.FilterSubmittedBy),
                SubmittedBy = ToInterface_String(input.SubmittedBy),
                FilterSubmittedOn = ToInterface_Boolean(input.FilterSubmittedOn),
                SubmittedOnFilterType = ToInterface_BatchJobFilterConstraintType(input.SubmittedOnFilterType),
                SubmittedOn = ToInterface_DateTime(input.SubmittedOn),
                SubmittedOnUpper = ToInterface_DateTime(input.SubmittedOnUpper),
                FilterProcessedBy = ToInterface_Boolean(input.FilterProcessedBy),
                ProcessedBy = ToInterface_String(input.ProcessedBy),
                FilterScheduledOn = ToInterface_Boolean(input.FilterScheduledOn),
                ScheduledOnFilterType = ToInterface_BatchJobFilterConstraintType(input.ScheduledOnFilterType),
                ScheduledOn = ToInterface_DateTime(input.ScheduledOn),
                ScheduledOnUpper = ToInterface_DateTime(input.ScheduledOnUpper),
                FilterCompletedOn = ToInterface_Boolean(input.FilterCompletedOn),
                CompletedOnFilterType = ToInterface_BatchJobFilterConstraintType(input.CompletedOnFilterType),
                CompletedOn = ToInterface_DateTime(input.CompletedOn),
                CompletedOnUpper = ToInterface_DateTime(input.CompletedOnUpper),
                FilterStatus = ToInterface_Boolean(input.FilterStatus),
                Status = ToInterface_BatchJobStatus(input.Status),
                FilterCompletionStatus = ToInterface_Boolean(input.FilterCompletionStatus),
                CompletionStatus = ToInterface_BatchJobCompletionStatus(input.CompletionStatus),
                FilterProcessingExpired = ToInterface_Boolean(input.FilterProcessingExpired),
                FilterPriority = ToInterface_Boolean(input.FilterPriority),
                PriorityFilterType = ToInterface_BatchJobFilterConstraintType(input.PriorityFilterType),
                Priority = ToInterface_BatchJobPriority(input.Priority),
                PriorityUpper = ToInterface_BatchJobPriority(input.PriorityUpper),
                FilterDependenciesOf = ToInterface_Boolean(input.FilterDependenciesOf),
                DependenciesOf = ToInterface_String(input.DependenciesOf),
                FilterDependingOn = ToInterface_Boolean(input.FilterDependingOn),
                DependingOn = ToInterface_String(input.DependingOn),
                Properties = ToInterface_Array_BatchJobFilterPropertyInfo(input.Properties),
            };
        }
        
        /// <summary>
        /// Null gives null. Fields map back one for one, but the dates are not shifted:
        /// ToWS_DateTime returns them with their existing Kind. A filter converted to the Interface
        /// side and back therefore keeps UTC times, not the caller's original local ones. A null
        /// Properties array becomes an empty list, and an undefined enum in any field throws
        /// ArgumentException whatever its flag says.
        /// </summary>
        public static BatchJobFilterInfo ToWS_BatchJobFilterInfo(RaltaDor.IceNet.Domain.BatchHub.Service.Interface.BatchJobFilterInfo input)
        {
            if ((input == null))
            {
                return null;
            }
            return new BatchJobFilterInfo
            {
                FilterQueue = ToWS_Boolean(input.FilterQueue),
                QueueName = ToWS_String(input.QueueName),
                FilterLane = ToWS_Boolean(input.FilterLane),
                Lane = ToWS_Int64(input.Lane),
                FilterSubmittedBy = ToWS_Boolean(input.FilterSubmittedBy),
                SubmittedBy = ToWS_String(input.SubmittedBy),
                FilterSubmittedOn = ToWS_Boolean(input.FilterSubmittedOn),
                SubmittedOnFilterType = ToWS_BatchJobFilterConstraintType(input.SubmittedOnFilterType),
                SubmittedOn = ToWS_DateTime(input.SubmittedOn),
                SubmittedOnUpper = ToWS_DateTime(input.SubmittedOnUpper),
                FilterProcessedBy = ToWS_Boolean(input.FilterProcessedBy),
                ProcessedBy = ToWS_String(input.ProcessedBy),
                FilterScheduledOn = ToWS_Boolean(input.FilterScheduledOn),
                ScheduledOnFilterType = ToWS_BatchJobFilterConstraintType(input.ScheduledOnFilterType),
                ScheduledOn = ToWS_DateTime(input.ScheduledOn),
                ScheduledOnUpper = ToWS_DateTime(input.ScheduledOnUpper),
                FilterCompletedOn = ToWS_Boolean(input.FilterCompletedOn),
                CompletedOnFilterType = ToWS_BatchJobFilterConstraintType(input.CompletedOnFilterType),
                CompletedOn = ToWS_DateTime(input.CompletedOn),
                CompletedOnUpper = ToWS_DateTime(input.CompletedOnUpper),
                FilterStatus = ToWS_Boolean(input.FilterStatus),
                Status = ToWS_BatchJobStatus(input.Status),
                FilterCompletionStatus = ToWS_Boolean(input.FilterCompletionStatus),
                CompletionStatus = ToWS_BatchJobCompletionStatus(input.CompletionStatus),
                FilterProcessingExpired = ToWS_Boolean(input.FilterProcessingExpired),
                FilterPriority = ToWS_Boolean(input.FilterPriority),
                PriorityFilterType = ToWS_BatchJobFilterConstraintType(input.PriorityFilterType),
                Priority = ToWS_BatchJobPriority(input.Priority),
                PriorityUpper = ToWS_BatchJobPriority(input.PriorityUpper),
                FilterDependenciesOf = ToWS_Boolean(input.FilterDependenciesOf),
                DependenciesOf = ToWS_String(input.DependenciesOf),
                FilterDependingOn = ToWS_Boolean(input.FilterDependingOn),
                DependingOn = ToWS_String(input.DependingOn),
                Properties = ToWS_Array_BatchJobFilterPropertyInfo(input.Properties),
            };
        }
        
        /// <summary>
        /// No null guard, so a null element of a filter's Properties list throws
        /// NullReferenceException. PropertyValue and PropertyValueUpper are copied as strings
        /// without any parsing. Only ConstraintType is converted, and it throws ArgumentException
        /// for an unknown member.
        /// </summary>
        public static RaltaDor.IceNet.Domain.BatchHub.Service.Interface.BatchJobFilterPropertyInfo ToInterface_BatchJobFilterPropertyInfo(BatchJobFilterPropertyInfo input)
        {
            return new RaltaDor.IceNet.Domain.BatchHub.Service.Interface.BatchJobFilterPropertyInfo
            {
                PropertyName = ToInterface_String(input.PropertyName),
                ConstraintType = ToInterface_BatchJobFilterConstraintType(input.ConstraintType),
                PropertyValue = ToInterface_String(input.PropertyValue),
                PropertyValueUpper = ToInterface_String(input.PropertyValueUpper),
            };
        }
        
        /// <summary>
        /// Mirror of ToInterface_BatchJobFilterPropertyInfo with the same non-null requirement. The
        /// two value strings pass through untouched.
        /// </summary>
        public static BatchJobFilterPropertyInfo ToWS_BatchJobFilterPropertyInfo(RaltaDor.IceNet.Domain.BatchHub.Service.Interface.BatchJobFilterPropertyInfo input)
        {
            return new BatchJobFilterPropertyInfo
            {
                PropertyName = ToWS_String(input.PropertyName),
                ConstraintType = ToWS_BatchJobFilterConstraintType(input.ConstraintType),
                PropertyValue = ToWS_String(input.PropertyValue),
                PropertyValueUpper = ToWS_String(input.PropertyValueUpper),
            };
        }
        
        /// <summary>
        /// Called by ToInterface_BatchJobFilterInfo for Properties. A null list gives a zero-length
        /// array, so a filter with no property criteria always carries an empty array rather than
        /// null.
        /// </summary>
        public static RaltaDor.IceNet.Domain.BatchHub.Service.Interface.BatchJobFilterPropertyInfo[] ToInterface_Array_BatchJobFilterPropertyInfo(List<BatchJobFilterPropertyInfo> input)
        {
            if ((input == null))
            {
                return new RaltaDor.IceNet.Domain.BatchHub.Service.Interface.BatchJobFilterPropertyInfo[0];
            }
            List<RaltaDor.IceNet.Domain.BatchHub.Service.Interface.BatchJobFilterPropertyInfo> list = new List<RaltaDor.IceNet.Domain.BatchHub.Service.Interface.BatchJobFilterPropertyInfo>();
            for (int i = 0; (i < input.Count); i = (i + 1))
            {
                list.Add(ToInterface_BatchJobFilterPropertyInfo(input[i]));
            }
            return list.ToArray();
        }
        
        /// <summary>
        /// Called by ToWS_BatchJobFilterInfo. A null array gives an empty list, and each element
        /// must be non-null.
        /// </summary>
        public static List<BatchJobFilterPropertyInfo> ToWS_Array_BatchJobFilterPropertyInfo(RaltaDor.IceNet.Domain.BatchHub.Service.Interface.BatchJobFilterPropertyInfo[] input)
        {
            if ((input == null))
            {
                return new List<BatchJobFilterPropertyInfo>();
            }
            List<BatchJobFilterPropertyInfo> list = new List<BatchJobFilterPropertyInfo>();
            for (int i = 0; (i < input.Length); i = (i + 1))
            {
                list.Add(ToWS_BatchJobFilterPropertyInfo(input[i]));
            }
            return list;
        }
        
        /// <summary>
        /// A null job gives null. SubmittedOn, ScheduledOn and CompletedOn are converted to UTC by
        /// ToInterface_DateTime. Priority, Status and CompletionStatus go through their enum
        /// mappers, and any one of them can throw ArgumentException. Id, Description, QueueName,
        /// SubmittedBy, ProcessedBy and Lane are copied unchanged.
        /// </summary>
        public static RaltaDor.IceNet.Domain.BatchHub.Service.Interface.BatchJobInfo ToInterface_BatchJobInfo(BatchJobInfo input)
        {
            if ((input == null))
            {
                return null;
            }
            return new RaltaDor.IceNet.Domain.BatchHub.Service.Interface.BatchJobInfo
            {
                Id = ToInterface_String(input.Id),
                Description = ToInterface_String(input.Description),
                QueueName = ToInterface_String(input.QueueName),
                Lane = ToInterface_Int64(input.Lane),
                Priority = ToInterface_BatchJobPriority(input.Priority),
                Status = ToInterface_BatchJobStatus(input.Status),
                CompletionStatus = ToInterface_BatchJobCompletionStatus(input.CompletionStatus),
                SubmittedBy = ToInterface_String(input.SubmittedBy),
                SubmittedOn = ToInterface_DateTime(input.SubmittedOn),
                ScheduledOn = ToInterface_DateTime(input.ScheduledOn),
                ProcessedBy = ToInterface_String(input.ProcessedBy),
                CompletedOn = ToInterface_DateTime(input.CompletedOn),
            };
        }
        
        /// <summary>
        /// Null gives null. Dates are passed through without any time-zone change, and the three
        /// enums are mapped back and can throw ArgumentException on an unknown member.
        /// </summary>
        public static BatchJobInfo ToWS_BatchJobInfo(RaltaDor.IceNet.Domain.BatchHub.Service.Interface.BatchJobInfo input)
        {
            if ((input == null))
            {
                return null;
            }
            return new BatchJobInfo
            {
                Id = ToWS_String(input.Id),
                Description = ToWS_String(input.Description),
                QueueName = ToWS_String(input.QueueName),
                Lane = ToWS_Int64(input.Lane),
                Priority = ToWS_BatchJobPriority(input.Priority),
                Status = ToWS_BatchJobStatus(input.Status),
                CompletionStatus = ToWS_BatchJobCompletionStatus(input.CompletionStatus),
                SubmittedBy = ToWS_String(input.SubmittedBy),
                SubmittedOn = ToWS_DateTime(input.SubmittedOn),
                ScheduledOn = ToWS_DateTime(input.ScheduledOn),
                ProcessedBy = ToWS_String(input.ProcessedBy),
                CompletedOn = ToWS_DateTime(input.CompletedOn),
            };
        }
        
        /// <summary>
        /// A null list gives an empty array. Null jobs in the list become null elements, because
        /// ToInterface_BatchJobInfo returns null for them. Order and length are kept.
        /// </summary>
        public static RaltaDor.IceNet.Domain.BatchHub.Service.Interface.BatchJobInfo[] ToInterface_Array_BatchJobInfo(List<BatchJobInfo> input)
        {
            if ((input == null))
            {
                return new RaltaDor.IceNet.Domain.BatchHub.Service.Interface.BatchJobInfo[0];
            }
            List<RaltaDor.IceNet.Domain.BatchHub.Service.Interface.BatchJobInfo> list = new List<RaltaDor.IceNet.Domain.BatchHub.Service.Interface.BatchJobInfo>();
            for (int i = 0; (i < input.Count); i = (i + 1))
            {
                list.Add(ToInterface_BatchJobInfo(input[i]));
            }
            return list.ToArray();
        }
        
        /// <summary>
        /// A null array gives an empty list, and null elements stay null. Otherwise this is the
        /// element-wise inverse of ToInterface_Array_BatchJobInfo.
        /// </summary>
        public static List<BatchJobInfo> ToWS_Array_BatchJobInfo(RaltaDor.IceNet.Domain.BatchHub.Service.Interface.BatchJobInfo[] input)
        {
            if ((input == null))
            {
                return new List<BatchJobInfo>();
            }
            List<BatchJobInfo> list = new List<BatchJobInfo>();
            for (int i = 0; (i < input.Length); i = (i + 1))
            {
                list.Add(ToWS_BatchJobInfo(input[i]));
            }
            return list;
        }
        
        /// <summary>
        /// Maps the five priority levels, VeryLow through VeryHigh, by name. Any other value throws
        /// ArgumentException. It serves BatchJobInfo.Priority and both bounds of the priority
        /// filter.
        /// </summary>
        public static RaltaDor.IceNet.Domain.BatchHub.Service.Interface.BatchJobPriority ToInterface_BatchJobPriority(BatchJobPriority input)
        {
            if ((input == BatchJobPriority.VeryLow))
            {
                return RaltaDor.IceNet.Domain.BatchHub.Service.Interface.BatchJobPriority.VeryLow;
            }
            if ((input == BatchJobPriority.Low))
            {
                return RaltaDor.IceNet.Domain.BatchHub.Service.Interface.BatchJobPriority.Low;
            }
            if ((input == BatchJobPriority.Normal))
            {
                return RaltaDor.IceNet.Domain.BatchHub.Service.Interface.BatchJobPriority.Normal;
            }
            if ((input == BatchJobPriority.High))
            {
                return RaltaDor.IceNet.Domain.BatchHub.Service.Interface.BatchJobPriority.High;
            }
            if ((input == BatchJobPriority.VeryHigh))
            {
                return RaltaDor.IceNet.Domain.BatchHub.Service.Interface.BatchJobPriority.VeryHigh;
            }
            throw new ArgumentException("Wrong enum value.", "input");
        }
        
        /// <summary>
        /// Inverse of ToInterface_BatchJobPriority over the same five levels. Because matching is
        /// by name, ordering comparisons between levels depend on each enum's own numbering, not on
        /// this mapping.
        /// </summary>
        public static BatchJobPriority ToWS_BatchJobPriority(RaltaDor.IceNet.Domain.BatchHub.Service.Interface.BatchJobPriority input)
        {
            if ((input == RaltaDor.IceNet.Domain.BatchHub.Service.Interface.BatchJobPriority.VeryLow))
            {
                return BatchJobPriority.VeryLow;
            }
            if ((input == RaltaDor.IceNet.Domain.BatchHub.Service.Interface.BatchJobPriority.Low))
            {
                return BatchJobPriority.Low;
            }
            if ((input == RaltaDor.IceNet.Domain.BatchHub.Service.Interface.BatchJobPriority.Normal))
            {
                return BatchJobPriority.Normal;
            }
            if ((input == RaltaDor.IceNet.Domain.BatchHub.Service.Interface.BatchJobPriority.High))
            {
                return BatchJobPriority.High;
            }
            if ((input == RaltaDor.IceNet.Domain.BatchHub.Service.Interface.BatchJobPriority.VeryHigh))
            {
                return BatchJobPriority.VeryHigh;
            }
            throw new ArgumentException("Wrong enum value.", "input");
        }
        
        /// <summary>
        /// A null property gives null. Value stays a string whatever ValueType says; the converter
        /// neither parses nor checks it against the type. ValueType goes through
        /// ToInterface_AttrValueType, and IsValueAssigned is copied as is.
        /// </summary>
        public static RaltaDor.IceNet.Domain.BatchHub.Service.Interface.BatchJobPropertyInfo ToInterface_BatchJobPropertyInfo(BatchJobPropertyInfo input)
        {
            if ((input == null))
            {
                return null;
            }
            return new RaltaDor.IceNet.Domain.BatchHub.Service.Interface.BatchJobPropertyInfo
            {
                Name = ToInterface_String(input.Name),
                DisplayName = ToInterface_String(input.DisplayName),
                ValueType = ToInterface_AttrValueType(input.ValueType),
                Value = ToInterface_String(input.Value),
                IsValueAssigned = ToInterface_Boolean(input.IsValueAssigned),
            };
        }
        
        /// <summary>
        /// Null gives null. Fields map back one for one, and ValueType throws ArgumentException if
        /// it is outside the six known members.
        /// </summary>
        public static BatchJobPropertyInfo ToWS_BatchJobPropertyInfo(RaltaDor.IceNet.Domain.BatchHub.Service.Interface.BatchJobPropertyInfo input)
        {
            if ((input == null))
            {
                return null;
            }
            return new BatchJobPropertyInfo
            {
                Name = ToWS_String(input.Name),
                DisplayName = ToWS_String(input.DisplayName),
                ValueType = ToWS_AttrValueType(input.ValueType),
                Value = ToWS_String(input.Value),
                IsValueAssigned = ToWS_Boolean(input.IsValueAssigned),
            };
        }
        
        /// <summary>
        /// A null list gives an empty array, and null entries stay null.
        /// ToInterface_BatchJobTablePropertyRowInfo also uses it for each row's Values.
        /// </summary>
        public static RaltaDor.IceNet.Domain.BatchHub.Service.Interface.BatchJobPropertyInfo[] ToInterface_Array_BatchJobPropertyInfo(List<BatchJobPropertyInfo> input)
        {
            if ((input == null))
            {
                return new RaltaDor.IceNet.Domain.BatchHub.Service.Interface.BatchJobPropertyInfo[0];
            }
            List<RaltaDor.IceNet.Domain.BatchHub.Service.Interface.BatchJobPropertyInfo> list = new List<RaltaDor.IceNet.Domain.BatchHub.Service.Interface.BatchJobPropertyInfo>();
            for (int i = 0; (i < input.Count); i = (i + 1))
            {
                list.Add(ToInterface_BatchJobPropertyInfo(input[i]));
            }
            return list.ToArray();
        }
        
        /// <summary>
        /// A null array gives an empty list. The reverse path of ToWS_BatchJobTablePropertyRowInfo
        /// goes through here for each row.
        /// </summary>
        public static List<BatchJobPropertyInfo> ToWS_Array_BatchJobPropertyInfo(RaltaDor.IceNet.Domain.BatchHub.Service.Interface.BatchJobPropertyInfo[] input)
        {
            if ((input == null))
            {
                return new List<BatchJobPropertyInfo>();
            }
            List<BatchJobPropertyInfo> list = new List<BatchJobPropertyInfo>();
            for (int i = 0; (i < input.Length); i = (i + 1))
            {
                list.Add(ToWS_BatchJobPropertyInfo(input[i]));
            }
            return list;
        }
        
        /// <summary>
        /// A null field description gives null. FieldType and SortOrder are mapped by name and can
        /// throw ArgumentException. SortPriority is an int copied unchanged, and PropertyName is
        /// copied as a string.
        /// </summary>
        public static RaltaDor.IceNet.Domain.BatchHub.Service.Interface.BatchJobQueryFieldInfo ToInterface_BatchJobQueryFieldInfo(BatchJobQueryFieldInfo input)
        {
            if ((input == null))
            {
                return null;
            }
            return new RaltaDor.IceNet.Domain.BatchHub.Service.Interface.BatchJobQueryFieldInfo
            {
                FieldType = ToInterface_BatchJobQueryFieldType(input.FieldType),
                PropertyName = ToInterface_String(input.PropertyName),
                SortPriority = ToInterface_Int32(input.SortPriority),
                SortOrder = ToInterface_SortOrder(input.SortOrder),
            };
        }
        
        /// <summary>
        /// Mirror of ToInterface_BatchJobQueryFieldInfo. Null gives null, and both enum fields must
        /// hold known members.
        /// </summary>
        public static BatchJobQueryFieldInfo ToWS_BatchJobQueryFieldInfo(RaltaDor.IceNet.Domain.BatchHub.Service.Interface.BatchJobQueryFieldInfo input)
        {
            if ((input == null))
            {
                return null;
            }
            return new BatchJobQueryFieldInfo
            {
                FieldType = ToWS_BatchJobQueryFieldType(input.FieldType),
                PropertyName = ToWS_String(input.PropertyName),
                SortPriority = ToWS_Int32(input.SortPriority),
                SortOrder = ToWS_SortOrder(input.SortOrder),
            };
        }
        
        /// <summary>
        /// A null list gives an empty array. Entries keep their list order, and null entries stay
        /// null.
        /// </summary>
        public static RaltaDor.IceNet.Domain.BatchHub.Service.Interface.BatchJobQueryFieldInfo[] ToInterface_Array_BatchJobQueryFieldInfo(List<BatchJobQueryFieldInfo> input)
        {
            if ((input == null))
            {
                return new RaltaDor.IceNet.Domain.BatchHub.Service.Interface.BatchJobQueryFieldInfo[0];
            }
            List<RaltaDor.IceNet.Domain.BatchHub.Service.Interface.BatchJobQueryFieldInfo> list = new List<RaltaDor.IceNet.Domain.BatchHub.Service.Interface.BatchJobQueryFieldInfo>();
            for (int i = 0; (i < input.Count); i = (i + 1))
            {
                list.Add(ToInterface_BatchJobQueryFieldInfo(input[i]));
            }
            return list.ToArray();
        }
        
        /// <summary>
        /// A null array gives an empty list. Element order is preserved, which matters if callers
        /// rely on position as well as on SortPriority.
        /// </summary>
        public static List<BatchJobQueryFieldInfo> ToWS_Array_BatchJobQueryFieldInfo(RaltaDor.IceNet.Domain.BatchHub.Service.Interface.BatchJobQueryFieldInfo[] input)
        {
            if ((input == null))
            {
                return new List<BatchJobQueryFieldInfo>();
            }
            List<BatchJobQueryFieldInfo> list = new List<BatchJobQueryFieldInfo>();
            for (int i = 0; (i < input.Length); i = (i + 1))
            {
                list.Add(ToWS_BatchJobQueryFieldInfo(input[i]));
            }
            return list;
        }
        
        /// <summary>
        /// Maps the fourteen query field kinds, from Id through Property, by name with one test
        /// each. A value outside these fourteen throws ArgumentException.
        /// </summary>
        public static RaltaDor.IceNet.Domain.BatchHub.Service.Interface.BatchJobQueryFieldType ToInterface_BatchJobQueryFieldType(BatchJobQueryFieldType input)
        {
            if ((input == BatchJobQueryFieldType.Id))
            {
                return RaltaDor.IceNet.Domain.BatchHub.Service.Interface.BatchJobQueryFieldType.Id;
            }
            if ((input == BatchJobQueryFieldType.Description))
            {
                return RaltaDor.IceNet.Domain.BatchHub.Service.Interface.BatchJobQueryFieldType.Description;
            }
            if ((input == BatchJobQueryFieldType.QueueName))
            {
                return RaltaDor.IceNet.Domain.BatchHub.Service.Interface.BatchJobQueryFieldType.QueueName;
            }
            if ((input == BatchJobQueryFieldType.Lane))
            {
                return RaltaDor.IceNet.Domain.BatchHub.Service.Interface.BatchJobQueryFieldType.Lane;
            }
            if ((input == BatchJobQueryFieldType.Priority))
            {
                return RaltaDor.IceNet.Domain.BatchHub.Service.Interface.BatchJobQueryFieldType.Priority;
            }
            if ((input == BatchJobQueryFieldType.Status))
            {
                return RaltaDor.IceNet.Domain.BatchHub.Service.Interface.BatchJobQueryFieldType.Status;
            }
            if ((input == BatchJobQueryFieldType.CompletionStatus))
            {
                return RaltaDor.IceNet.Domain.BatchHub.Service.Interface.BatchJobQueryFieldType.CompletionStatus;
            }
            if ((input == BatchJobQueryFieldType.ProcessingExpired))
            {
                return RaltaDor.IceNet.Domain.BatchHub.Service.Interface.BatchJobQueryFieldType.ProcessingExpired;
            }
            if ((input == BatchJobQueryFieldType.SubmittedBy))
            {
                return RaltaDor.IceNet.Domain.BatchHub.Service.Interface.BatchJobQueryFieldType.SubmittedBy;
            }
            if ((input == BatchJobQueryFieldType.SubmittedOn))
            {
                return RaltaDor.IceNet.Domain.BatchHub.Service.Interface.BatchJobQueryFieldType.SubmittedOn;
            }
            if ((input == BatchJobQueryFieldType.ScheduledOn))
            {
                return RaltaDor.IceNet.Domain.BatchHub.Service.Interface.BatchJobQueryFieldType.ScheduledOn;
            }
            if ((input == BatchJobQueryFieldType.ProcessedBy))
            {
                return RaltaDor.IceNet.Domain.BatchHub.Service.Interface.BatchJobQueryFieldType.ProcessedBy;
            }
            if ((input == BatchJobQueryFieldType.CompletedOn))
            {
                return RaltaDor.IceNet.Domain.BatchHub.Service.Interface.BatchJobQueryFieldType.CompletedOn;
            }
            if ((input == BatchJobQueryFieldType.Property))
            {
                return RaltaDor.IceNet.Domain.BatchHub.Service.Interface.BatchJobQueryFieldType.Property;
            }
            // Reached only when none of the fourteen members matched.
            throw new ArgumentException("Wrong enum value.", "input");
        }
        
        /// <summary>
        /// Inverse of ToInterface_BatchJobQueryFieldType over the same fourteen members, tested in
        /// the same order.
        /// </summary>
        public static BatchJobQueryFieldType ToWS_BatchJobQueryFieldType(RaltaDor.IceNet.Domain.BatchHub.Service.Interface.BatchJobQueryFieldType input)
        {
            if ((input == RaltaDor.IceNet.Domain.BatchHub.Service.Interface.BatchJobQueryFieldType.Id))
            {
                return BatchJobQueryFieldType.Id;
            }
            if ((input == RaltaDor.IceNet.Domain.BatchHub.Service.Interface.BatchJobQueryFieldType.Description))
            {
                return BatchJobQueryFieldType.Description;
            }
            if ((input == RaltaDor.IceNet.Domain.BatchHub.Service.Interface.BatchJobQueryFieldType.QueueName))
            {
                return BatchJobQueryFieldType.QueueName;
            }
            if ((input == RaltaDor.IceNet.Domain.BatchHub.Service.Interface.BatchJobQueryFieldType.Lane))
            {
                return BatchJobQueryFieldType.Lane;
            }
            if ((input == RaltaDor.IceNet.Domain.BatchHub.Service.Interface.BatchJobQueryFieldType.Priority))
            {
                return BatchJobQueryFieldType.Priority;
            }
            if ((input == RaltaDor.IceNet.Domain.BatchHub.Service.Interface.BatchJobQueryFieldType.Status))
            {
                return BatchJobQueryFieldType.Status;
            }
            if ((input == RaltaDor.IceNet.Domain.BatchHub.Service.Interface.BatchJobQueryFieldType.CompletionStatus))
            {
                return BatchJobQueryFieldType.CompletionStatus;
            }
            if ((input == RaltaDor.IceNet.Domain.BatchHub.Service.Interface.BatchJobQueryFieldType.ProcessingExpired))
            {
                return BatchJobQueryFieldType.ProcessingExpired;
            }
            if ((input == RaltaDor.IceNet.Domain.BatchHub.Service.Interface.BatchJobQueryFieldType.SubmittedBy))
            {
                return BatchJobQueryFieldType.SubmittedBy;
            }
            if ((input == RaltaDor.IceNet.Domain.BatchHub.Service.Interface.BatchJobQueryFieldType.SubmittedOn))
            {
                return BatchJobQueryFieldType.SubmittedOn;
            }
            if ((input == RaltaDor.IceNet.Domain.BatchHub.Service.Interface.BatchJobQueryFieldType.ScheduledOn))
            {
                return BatchJobQueryFieldType.ScheduledOn;
            }
            if ((input == RaltaDor.IceNet.Domain.BatchHub.Service.Interface.BatchJobQueryFieldType.ProcessedBy))
            {
                return BatchJobQueryFieldType.ProcessedBy;
            }
            if ((input == RaltaDor.IceNet.Domain.BatchHub.Service.Interface.BatchJobQueryFieldType.CompletedOn))
            {
                return BatchJobQueryFieldType.CompletedOn;
            }
            if ((input == RaltaDor.IceNet.Domain.BatchHub.Service.Interface.BatchJobQueryFieldType.Property))
            {
                return BatchJobQueryFieldType.Property;
            }
            throw new ArgumentException("Wrong enum value.", "input");
        }
        
        /// <summary>
        /// A null row gives null. Values is a list of strings converted to an array; a null list
        /// becomes an empty array, and null strings inside it stay null.
        /// </summary>
        public static RaltaDor.IceNet.Domain.BatchHub.Service.Interface.BatchJobQueryResultRowInfo ToInterface_BatchJobQueryResultRowInfo(BatchJobQueryResultRowInfo input)
        {
            if ((input == null))
            {
                return null;
            }
            return new RaltaDor.IceNet.Domain.BatchHub.Service.Interface.BatchJobQueryResultRowInfo
            {
                Values = ToInterface_Array_String(input.Values),
            };
        }
        
        /// <summary>
        /// Null gives null. Values returns to a List&lt;string&gt;, and a null array becomes an
        /// empty list.
        /// </summary>
        public static BatchJobQueryResultRowInfo ToWS_BatchJobQueryResultRowInfo(RaltaDor.IceNet.Domain.BatchHub.Service.Interface.BatchJobQueryResultRowInfo input)
        {
            if ((input == null))
            {
                return null;
            }
            return new BatchJobQueryResultRowInfo
            {
                Values = ToWS_Array_String(input.Values),
            };
        }
        
        /// <summary>
        /// A null list of rows gives an empty array. Each row is converted with its own Values, so
        /// the result is a two-level copy of the string table.
        /// </summary>
        public static RaltaDor.IceNet.Domain.BatchHub.Service.Interface.BatchJobQueryResultRowInfo[] ToInterface_Array_BatchJobQueryResultRowInfo(List<BatchJobQueryResultRowInfo> input)
        {
            if ((input == null))
            {
                return new RaltaDor.IceNet.Domain.BatchHub.Service.Interface.BatchJobQueryResultRowInfo[0];
            }
            List<RaltaDor.IceNet.Domain.BatchHub.Service.Interface.BatchJobQueryResultRowInfo> list = new List<RaltaDor.IceNet.Domain.BatchHub.Service.Interface.BatchJobQueryResultRowInfo>();
            for (int i = 0; (i < input.Count); i = (i + 1))
            {
                list.Add(ToInterface_BatchJobQueryResultRowInfo(input[i]));
            }
            return list.ToArray();
        }
        
        /// <summary>
        /// A null array gives an empty list. Rows and their values keep their order.
        /// </summary>
        public static List<BatchJobQueryResultRowInfo> ToWS_Array_BatchJobQueryResultRowInfo(RaltaDor.IceNet.Domain.BatchHub.Service.Interface.BatchJobQueryResultRowInfo[] input)
        {
            if ((input == null))
            {
                return new List<BatchJobQueryResultRowInfo>();
            }
            List<BatchJobQueryResultRowInfo> list = new List<BatchJobQueryResultRowInfo>();
            for (int i = 0; (i < input.Length); i = (i + 1))
            {
                list.Add(ToWS_BatchJobQueryResultRowInfo(input[i]));
            }
            return list;
        }
        
        /// <summary>
        /// Maps the four job states Inactive, Waiting, Processing and Completed by name. Any other
        /// value throws ArgumentException. BatchJobInfo.Status and the status filter use it.
        /// </summary>
        public static RaltaDor.IceNet.Domain.BatchHub.Service.Interface.BatchJobStatus ToInterface_BatchJobStatus(BatchJobStatus input)
        {
            if ((input == BatchJobStatus.Inactive))
            {
                return RaltaDor.IceNet.Domain.BatchHub.Service.Interface.BatchJobStatus.Inactive;
            }
            if ((input == BatchJobStatus.Waiting))
            {
                return RaltaDor.IceNet.Domain.BatchHub.Service.Interface.BatchJobStatus.Waiting;
            }
            if ((input == BatchJobStatus.Processing))
            {
                return RaltaDor.IceNet.Domain.BatchHub.Service.Interface.BatchJobStatus.Processing;
            }
            if ((input == BatchJobStatus.Completed))
            {
                return RaltaDor.IceNet.Domain.BatchHub.Service.Interface.BatchJobStatus.Completed;
            }
            throw new ArgumentException("Wrong enum value.", "input");
        }
        
        /// <summary>
        /// Inverse of ToInterface_BatchJobStatus over the same four states.
        /// </summary>
        public static BatchJobStatus ToWS_BatchJobStatus(RaltaDor.IceNet.Domain.BatchHub.Service.Interface.BatchJobStatus input)
        {
            if ((input == RaltaDor.IceNet.Domain.BatchHub.Service.Interface.BatchJobStatus.Inactive))
            {
                return BatchJobStatus.Inactive;
            }
            if ((input == RaltaDor.IceNet.Domain.BatchHub.Service.Interface.BatchJobStatus.Waiting))
            {
                return BatchJobStatus.Waiting;
            }
            if ((input == RaltaDor.IceNet.Domain.BatchHub.Service.Interface.BatchJobStatus.Processing))
            {
                return BatchJobStatus.Processing;
            }
            if ((input == RaltaDor.IceNet.Domain.BatchHub.Service.Interface.BatchJobStatus.Completed))
            {
                return BatchJobStatus.Completed;
            }
            throw new ArgumentException("Wrong enum value.", "input");
        }
        
        /// <summary>
        /// A null row gives null. Values is a list of BatchJobPropertyInfo converted through
        /// ToInterface_Array_BatchJobPropertyInfo, so each property's ValueType is mapped too, and
        /// an unknown one throws ArgumentException.
        /// </summary>
        public static RaltaDor.IceNet.Domain.BatchHub.Service.Interface.BatchJobTablePropertyRowInfo ToInterface_BatchJobTablePropertyRowInfo(BatchJobTablePropertyRowInfo input)
        {
            if ((input == null))
            {
                return null;
            }
            return new RaltaDor.IceNet.Domain.BatchHub.Service.Interface.BatchJobTablePropertyRowInfo
            {
                Values = ToInterface_Array_BatchJobPropertyInfo(input.Values),
            };
        }
        
        /// <summary>
        /// Null gives null. Values maps back through ToWS_Array_BatchJobPropertyInfo, which turns a
        /// null array into an empty list.
        /// </summary>
        public static BatchJobTablePropertyRowInfo ToWS_BatchJobTablePropertyRowInfo(RaltaDor.IceNet.Domain.BatchHub.Service.Interface.BatchJobTablePropertyRowInfo input)
        {
            if ((input == null))
            {
                return null;
            }
            return new BatchJobTablePropertyRowInfo
            {
                Values = ToWS_Array_BatchJobPropertyInfo(input.Values),
            };
        }
        
        /// <summary>
        /// A null list of rows gives an empty array. Each row and each of its properties is
        /// converted, so a failing ValueType in any cell aborts the whole table.
        /// </summary>
        public static RaltaDor.IceNet.Domain.BatchHub.Service.Interface.BatchJobTablePropertyRowInfo[] ToInterface_Array_BatchJobTablePropertyRowInfo(List<BatchJobTablePropertyRowInfo> input)
        {
            if ((input == null))
            {
                return new RaltaDor.IceNet.Domain.BatchHub.Service.Interface.BatchJobTablePropertyRowInfo[0];
            }
            List<RaltaDor.IceNet.Domain.BatchHub.Service.Interface.BatchJobTablePropertyRowInfo> list = new List<RaltaDor.IceNet.Domain.BatchHub.Service.Interface.BatchJobTablePropertyRowInfo>();
            for (int i = 0; (i < input.Count); i = (i + 1))
            {
                list.Add(ToInterface_BatchJobTablePropertyRowInfo(input[i]));
            }
            return list.ToArray();
        }
        
        /// <summary>
        /// A null array gives an empty list. Otherwise rows are converted in order, with their
        /// nested properties.
        /// </summary>
        public static List<BatchJobTablePropertyRowInfo> ToWS_Array_BatchJobTablePropertyRowInfo(RaltaDor.IceNet.Domain.BatchHub.Service.Interface.BatchJobTablePropertyRowInfo[] input)
        {
            if ((input == null))
            {
                return new List<BatchJobTablePropertyRowInfo>();
            }
            List<BatchJobTablePropertyRowInfo> list = new List<BatchJobTablePropertyRowInfo>();
            for (int i = 0; (i < input.Length); i = (i + 1))
            {
                list.Add(ToWS_BatchJobTablePropertyRowInfo(input[i]));
            }
            return list;
        }
        
        /// <summary>
        /// A null queue gives null. Name, DisplayName and Description are copied unchanged; nothing
        /// else is involved.
        /// </summary>
        public static RaltaDor.IceNet.Domain.BatchHub.Service.Interface.BatchQueueInfo ToInterface_BatchQueueInfo(BatchQueueInfo input)
        {
            if ((input == null))
            {
                return null;
            }
            return new RaltaDor.IceNet.Domain.BatchHub.Service.Interface.BatchQueueInfo
            {
                Name = ToInterface_String(input.Name),
                DisplayName = ToInterface_String(input.DisplayName),
                Description = ToInterface_String(input.Description),
            };
        }
        
        /// <summary>
        /// Mirror of ToInterface_BatchQueueInfo: null gives null, and the three strings pass
        /// through.
        /// </summary>
        public static BatchQueueInfo ToWS_BatchQueueInfo(RaltaDor.IceNet.Domain.BatchHub.Service.Interface.BatchQueueInfo input)
        {
            if ((input == null))
            {
                return null;
            }
            return new BatchQueueInfo
            {
                Name = ToWS_String(input.Name),
                DisplayName = ToWS_String(input.DisplayName),
                Description = ToWS_String(input.Description),
            };
        }
        
        /// <summary>
        /// A null list gives an empty array. Null entries stay null.
        /// </summary>
        public static RaltaDor.IceNet.Domain.BatchHub.Service.Interface.BatchQueueInfo[] ToInterface_Array_BatchQueueInfo(List<BatchQueueInfo> input)
        {
            if ((input == null))
            {
                return new RaltaDor.IceNet.Domain.BatchHub.Service.Interface.BatchQueueInfo[0];
            }
            List<RaltaDor.IceNet.Domain.BatchHub.Service.Interface.BatchQueueInfo> list = new List<RaltaDor.IceNet.Domain.BatchHub.Service.Interface.BatchQueueInfo>();
            for (int i = 0; (i < input.Count); i = (i + 1))
            {
                list.Add(ToInterface_BatchQueueInfo(input[i]));
            }
            return list.ToArray();
        }
        
        /// <summary>
        /// A null array gives an empty list. Null entries stay null.
        /// </summary>
        public static List<BatchQueueInfo> ToWS_Array_BatchQueueInfo(RaltaDor.IceNet.Domain.BatchHub.Service.Interface.BatchQueueInfo[] input)
        {
            if ((input == null))
            {
                return new List<BatchQueueInfo>();
            }
            List<BatchQueueInfo> list = new List<BatchQueueInfo>();
            for (int i = 0; (i < input.Length); i = (i + 1))
            {
                list.Add(ToWS_BatchQueueInfo(input[i]));
            }
            return list;
        }
        
        /// <summary>
        /// A null entry gives null. TimeZoneId is copied as a plain string and is not looked up or
        /// checked against the system's time zones here.
        /// </summary>
        public static RaltaDor.IceNet.Domain.BatchHub.Service.Interface.BatchScheduleTimeZoneInfo ToInterface_BatchScheduleTimeZoneInfo(BatchScheduleTimeZoneInfo input)
        {
            if ((input == null))
            {
                return null;
            }
            return new RaltaDor.IceNet.Domain.BatchHub.Service.Interface.BatchScheduleTimeZoneInfo
            {
                TimeZoneId = ToInterface_String(input.TimeZoneId),
                DisplayName = ToInterface_String(input.DisplayName),
            };
        }
        
        /// <summary>
        /// Mirror of ToInterface_BatchScheduleTimeZoneInfo. Null gives null, and both strings pass
        /// through.
        /// </summary>
        public static BatchScheduleTimeZoneInfo ToWS_BatchScheduleTimeZoneInfo(RaltaDor.IceNet.Domain.BatchHub.Service.Interface.BatchScheduleTimeZoneInfo input)
        {
            if ((input == null))
            {
                return null;
            }
            return new BatchScheduleTimeZoneInfo
            {
                TimeZoneId = ToWS_String(input.TimeZoneId),
                DisplayName = ToWS_String(input.DisplayName),
            };
        }
        
        /// <summary>
        /// A null list gives an empty array. Entries keep their order.
        /// </summary>
        public static RaltaDor.IceNet.Domain.BatchHub.Service.Interface.BatchScheduleTimeZoneInfo[] ToInterface_Array_BatchScheduleTimeZoneInfo(List<BatchScheduleTimeZoneInfo> input)
        {
            if ((input == null))
            {
                return new RaltaDor.IceNet.Domain.BatchHub.Service.Interface.BatchScheduleTimeZoneInfo[0];
            }
            List<RaltaDor.IceNet.Domain.BatchHub.Service.Interface.BatchScheduleTimeZoneInfo> list = new List<RaltaDor.IceNet.Domain.BatchHub.Service.Interface.BatchScheduleTimeZoneInfo>();
            for (int i = 0; (i < input.Count); i = (i + 1))
            {
                list.Add(ToInterface_BatchScheduleTimeZoneInfo(input[i]));
            }
            return list.ToArray();
        }
        
        /// <summary>
        /// A null array gives an empty list. Entries keep their order.
        /// </summary>
        public static List<BatchScheduleTimeZoneInfo> ToWS_Array_BatchScheduleTimeZoneInfo(RaltaDor.IceNet.Domain.BatchHub.Service.Interface.BatchScheduleTimeZoneInfo[] input)
        {
            if ((input == null))
            {
                return new List<BatchScheduleTimeZoneInfo>();
            }
            List<BatchScheduleTimeZoneInfo> list = new List<BatchScheduleTimeZoneInfo>();
            for (int i = 0; (i < input.Length); i = (i + 1))
            {
                list.Add(ToWS_BatchScheduleTimeZoneInfo(input[i]));
            }
            return list;
        }
        
        /// <summary>
        /// A null worker gives null. NotificationInterval is a string copied without parsing.
        /// LastActive is turned into UTC by ToInterface_DateTime, so the Interface side always sees
        /// a Utc Kind for it.
        /// </summary>
        public static RaltaDor.IceNet.Domain.BatchHub.Service.Interface.BatchWorkerInfo ToInterface_BatchWorkerInfo(BatchWorkerInfo input)
        {
            if ((input == null))
            {
                return null;
            }
            return new RaltaDor.IceNet.Domain.BatchHub.Service.Interface.BatchWorkerInfo
            {
                Name = ToInterface_String(input.Name),
                Description = ToInterface_String(input.Description),
                NotificationInterval = ToInterface_String(input.NotificationInterval),
                LastActive = ToInterface_DateTime(input.LastActive),
            };
        }
        
        /// <summary>
        /// Null gives null. LastActive is passed back unchanged, with whatever Kind the Interface
        /// value carries.
        /// </summary>
        public static BatchWorkerInfo ToWS_BatchWorkerInfo(RaltaDor.IceNet.Domain.BatchHub.Service.Interface.BatchWorkerInfo input)
        {
            if ((input == null))
            {
                return null;
            }
            return new BatchWorkerInfo
            {
                Name = ToWS_String(input.Name),
                Description = ToWS_String(input.Description),
                NotificationInterval = ToWS_String(input.NotificationInterval),
                LastActive = ToWS_DateTime(input.LastActive),
            };
        }
        
        /// <summary>
        /// A null list gives an empty array. Null workers stay null.
        /// </summary>
        public static RaltaDor.IceNet.Domain.BatchHub.Service.Interface.BatchWorkerInfo[] ToInterface_Array_BatchWorkerInfo(List<BatchWorkerInfo> input)
        {
            if ((input == null))
            {
                return new RaltaDor.IceNet.Domain.BatchHub.Service.Interface.BatchWorkerInfo[0];
            }
            List<RaltaDor.IceNet.Domain.BatchHub.Service.Interface.BatchWorkerInfo> list = new List<RaltaDor.IceNet.Domain.BatchHub.Service.Interface.BatchWorkerInfo>();
            for (int i = 0; (i < input.Count); i = (i + 1))
            {
                list.Add(ToInterface_BatchWorkerInfo(input[i]));
            }
            return list.ToArray();
        }
        
        /// <summary>
        /// A null array gives an empty list. Null workers stay null.
        /// </summary>
        public static List<BatchWorkerInfo> ToWS_Array_BatchWorkerInfo(RaltaDor.IceNet.Domain.BatchHub.Service.Interface.BatchWorkerInfo[] input)
        {
            if ((input == null))
            {
                return new List<BatchWorkerInfo>();
            }
            List<BatchWorkerInfo> list = new List<BatchWorkerInfo>();
            for (int i = 0; (i < input.Length); i = (i + 1))
            {
                list.Add(ToWS_BatchWorkerInfo(input[i]));
            }
            return list;
        }
        
        /// <summary>
        /// Identity mapping. Every boolean field in the composite mappers goes through it, so a
        /// change here would affect all of them at once.
        /// </summary>
        public static bool ToInterface_Boolean(bool input)
        {
            return input;
        }
        
        /// <summary>
        /// Identity mapping for booleans in the client direction.
        /// </summary>
        public static bool ToWS_Boolean(bool input)
        {
            return input;
        }
        
        /// <summary>
        /// Identity mapping for a single byte.
        /// </summary>
        public static byte ToInterface_Byte(byte input)
        {
            return input;
        }
        
        /// <summary>
        /// Identity mapping for a single byte in the client direction.
        /// </summary>
        public static byte ToWS_Byte(byte input)
        {
            return input;
        }
        
        /// <summary>
        /// Decodes the client's Base64 text into bytes. Null and "" both return a new zero-length
        /// array instead of null, so Interface code always gets an array. Otherwise the text is
        /// decoded, so "AQID" yields bytes 1, 2, 3. Text that is not valid Base64 makes
        /// FromBase64String throw FormatException.
        /// </summary>
        public static byte[] ToInterface_Binary(string input)
        {
            if (String.IsNullOrEmpty(input))
            {
                return new byte[0];
            }
            // Written as System.Convert because a bare Convert would refer to this class.
            return System.Convert.FromBase64String(input);
        }
        
        /// <summary>
        /// Encodes bytes as Base64 text for the client side. A null array returns "". A zero-length
        /// array also encodes to "", so both come back through ToInterface_Binary as an empty
        /// array, and null does not survive a round trip.
        /// </summary>
        public static string ToWS_Binary(byte[] input)
        {
            if ((input == null))
            {
                return "";
            }
            return System.Convert.ToBase64String(input);
        }
        
        /// <summary>
        /// Normalises every incoming time to UTC with ToUniversalTime. A Utc value is returned as
        /// is. A Local value is shifted by the machine's offset: 10:00 Local on a UTC+2 machine
        /// becomes 08:00 Utc. An Unspecified value is treated as local and shifted the same way, so
        /// the result for non-Utc inputs depends on the time zone of the machine running this code.
        /// </summary>
        public static DateTime ToInterface_DateTime(DateTime input)
        {
            return input.ToUniversalTime();
        }
        
        /// <summary>
        /// Returns the value untouched with its existing Kind. The two directions are not
        /// symmetric: a Local time sent to the Interface side and back comes out as the UTC
        /// instant, not as the original local clock time.
        /// </summary>
        public static DateTime ToWS_DateTime(DateTime input)
        {
            return input;
        }
        
        /// <summary>
        /// No null guard, so the input must be non-null or reading VaultName throws
        /// NullReferenceException. UploadUrls becomes an array, or an empty one when the list is
        /// null. PartSizeMin and PartSizeMax are longs copied unchanged, and the strings VaultName,
        /// VaultInterfaceType and ContentUuid pass through.
        /// </summary>
        public static RaltaDor.IceNet.Domain.BatchHub.Service.Interface.FileContentUploadUrlInfo ToInterface_FileContentUploadUrlInfo(FileContentUploadUrlInfo input)
        {
            return new RaltaDor.IceNet.Domain.BatchHub.Service.Interface.FileContentUploadUrlInfo
            {
                VaultName = ToInterface_String(input.VaultName),
                VaultInterfaceType = ToInterface_String(input.VaultInterfaceType),
                ContentUuid = ToInterface_String(input.ContentUuid),
                UploadUrls = ToInterface_Array_String(input.UploadUrls),
                PartSizeMin = ToInterface_Int64(input.PartSizeMin),
                PartSizeMax = ToInterface_Int64(input.PartSizeMax),
            };
        }
        
        /// <summary>
        /// Mirror of ToInterface_FileContentUploadUrlInfo with the same non-null requirement.
        /// UploadUrls becomes a List, or an empty one when the array is null.
        /// </summary>
        public static FileContentUploadUrlInfo ToWS_FileContentUploadUrlInfo(RaltaDor.IceNet.Domain.BatchHub.Service.Interface.FileContentUploadUrlInfo input)
        {
            return new FileContentUploadUrlInfo
            {
                VaultName = ToWS_String(input.VaultName),
                VaultInterfaceType = ToWS_String(input.VaultInterfaceType),
                ContentUuid = ToWS_String(input.ContentUuid),
                UploadUrls = ToWS_Array_String(input.UploadUrls),
                PartSizeMin = ToWS_Int64(input.PartSizeMin),
                PartSizeMax = ToWS_Int64(input.PartSizeMax),
            };
        }
        
        /// <summary>
        /// Identity mapping for ints; SortPriority is its user here.
        /// </summary>
        public static int ToInterface_Int32(int input)
        {
            return input;
        }
        
        /// <summary>
        /// Identity mapping for ints in the client direction.
        /// </summary>
        public static int ToWS_Int32(int input)
        {
            return input;
        }
        
        /// <summary>
        /// Identity mapping for longs, used for Lane, sizes and part sizes.
        /// </summary>
        public static long ToInterface_Int64(long input)
        {
            return input;
        }
        
        /// <summary>
        /// Identity mapping for longs in the client direction.
        /// </summary>
        public static long ToWS_Int64(long input)
        {
            return input;
        }
        
        /// <summary>
        /// Maps Ascending and Descending by name. Any other value throws ArgumentException. It is
        /// used only for BatchJobQueryFieldInfo.SortOrder.
        /// </summary>
        public static RaltaDor.IceNet.Domain.BatchHub.Service.Interface.SortOrder ToInterface_SortOrder(SortOrder input)
        {
            if ((input == SortOrder.Ascending))
            {
                return RaltaDor.IceNet.Domain.BatchHub.Service.Interface.SortOrder.Ascending;
            }
            if ((input == SortOrder.Descending))
            {
                return RaltaDor.IceNet.Domain.BatchHub.Service.Interface.SortOrder.Descending;
            }
            throw new ArgumentException("Wrong enum value.", "input");
        }
        
        /// <summary>
        /// Inverse of ToInterface_SortOrder over the same two members.
        /// </summary>
        public static SortOrder ToWS_SortOrder(RaltaDor.IceNet.Domain.BatchHub.Service.Interface.SortOrder input)
        {
            if ((input == RaltaDor.IceNet.Domain.BatchHub.Service.Interface.SortOrder.Ascending))
            {
                return SortOrder.Ascending;
            }
            if ((input == RaltaDor.IceNet.Domain.BatchHub.Service.Interface.SortOrder.Descending))
            {
                return SortOrder.Descending;
            }
            throw new ArgumentException("Wrong enum value.", "input");
        }
        
        /// <summary>
        /// Returns the same string reference. Null stays null and empty stays empty; no trimming or
        /// normalising happens, so text reaches the other side exactly as given.
        /// </summary>
        public static string ToInterface_String(string input)
        {
            return input;
        }
        
        /// <summary>
        /// Identity mapping for strings in the client direction, with the same null and empty
        /// behaviour.
        /// </summary>
        public static string ToWS_String(string input)
        {
            return input;
        }
        
        /// <summary>
        /// Copies a list of strings into an array. A null list gives a zero-length array, and null
        /// entries stay null. It serves query result row Values and UploadUrls.
        /// </summary>
        public static string[] ToInterface_Array_String(List<string> input)
        {
            if ((input == null))
            {
                return new string[0];
            }
            List<string> list = new List<string>();
            for (int i = 0; (i < input.Count); i = (i + 1))
            {
                list.Add(ToInterface_String(input[i]));
            }
            return list.ToArray();
        }
        
        /// <summary>
        /// Copies a string array into a new List. A null array gives an empty list, so callers
        /// never receive null here.
        /// </summary>
        public static List<string> ToWS_Array_String(string[] input)
        {
            if ((input == null))
            {
                return new List<string>();
            }
            List<string> list = new List<string>();
            for (int i = 0; (i < input.Length); i = (i + 1))
            {
                list.Add(ToWS_String(input[i]));
            }
            return list;
        }
        
        /// <summary>
        /// Maps the three vault kinds DatabaseVault, FileVault and CryptoVault by name. Any other
        /// value throws ArgumentException. It is called only from the BatchHubVaultInfo conversion.
        /// </summary>
        public static RaltaDor.IceNet.Domain.BatchHub.Service.Interface.VaultType ToInterface_VaultType(VaultType input)
        {
            if ((input == VaultType.DatabaseVault))
            {
                return RaltaDor.IceNet.Domain.BatchHub.Service.Interface.VaultType.DatabaseVault;
            }
            if ((input == VaultType.FileVault))
            {
                return RaltaDor.IceNet.Domain.BatchHub.Service.Interface.VaultType.FileVault;
            }
            if ((input == VaultType.CryptoVault))
            {
                return RaltaDor.IceNet.Domain.BatchHub.Service.Interface.VaultType.CryptoVault;
            }
            throw new ArgumentException("Wrong enum value.", "input");
        }
        
        /// <summary>
        /// Inverse of ToInterface_VaultType over the same three members. A vault kind added on one
        /// side needs a branch in both methods.
        /// </summary>
        public static VaultType ToWS_VaultType(RaltaDor.IceNet.Domain.BatchHub.Service.Interface.VaultType input)
        {
            if ((input == RaltaDor.IceNet.Domain.BatchHub.Service.Interface.VaultType.DatabaseVault))
            {
                return VaultType.DatabaseVault;
            }
            if ((input == RaltaDor.IceNet.Domain.BatchHub.Service.Interface.VaultType.FileVault))
            {
                return VaultType.FileVault;
            }
            if ((input == RaltaDor.IceNet.Domain.BatchHub.Service.Interface.VaultType.CryptoVault))
            {
                return VaultType.CryptoVault;
            }
            throw new ArgumentException("Wrong enum value.", "input");
        }
    }
}
