/*
 * Maps batch-processing data in both directions between the types in Service.Interface and the
 * same-named types in the Service namespace. BatchProcessingServiceDatabaseClient takes the
 * Service.Interface types from its callers and hands the Service types to BatchProcessingService.
 * Two helpers also write and read UTC timestamp strings. Each conversion has one overload per
 * direction, chosen by the argument's type, so the same method name serves both the call into the
 * service and the conversion of its results. Enums are matched member by member, and any other
 * value throws an Exception. Object converters copy each field into a new instance, map enum
 * fields through the enum converters and pass null through as null. Array converters turn a null
 * array into an empty one and convert each element in turn.
 */
using System;
using System.Globalization;

using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Sdk;


namespace RaltaDor.IceNet.Domain.BatchProcessing.Service.DatabaseClient
{
    // Strongly-typed version of conversion of simple datatypes between Web-service and client.
    internal static class Convert
    {
        private static IDatabaseRepository Repository { get { return IceNetApplication.Repository; } }

        /// <summary>
        /// The read formats accept an optional fraction of up to seven digits, since FFFFFFF drops
        /// trailing zeros and may be empty. The _Z form expects a literal Z suffix and the _TZ form
        /// a numeric offset such as +02:00.
        /// </summary>
        internal static readonly string s_isoFormatRead_Z = "yyyy-MM-ddTHH:mm:ss.FFFFFFFZ";
        internal static readonly string s_isoFormatRead_TZ = "yyyy-MM-ddTHH:mm:ss.FFFFFFFzzz";
        /// <summary>
        /// The write format has no fraction, so any sub-second part is dropped, and the trailing Z
        /// is written as literal text.
        /// </summary>
        internal static readonly string s_isoFormatWrite = "yyyy-MM-ddTHH:mm:ssZ";

        /// <summary>
        /// Formats the value as given, without converting it to UTC, so the Z suffix is only true
        /// when the caller passes a UTC time. The invariant culture keeps the separators fixed
        /// whatever the culture of the thread.
        /// </summary>
        public static string SerializeUtc(DateTime time)
        {
            return time.ToString(s_isoFormatWrite, CultureInfo.InvariantCulture.DateTimeFormat);
        }

        /// <summary>
        /// Picks the read format by the last character: a Z suffix uses the _Z format and anything
        /// else the offset format. AdjustToUniversal returns the time in UTC, so a string ending
        /// T12:00:00+02:00 yields 10:00 UTC. A string that matches neither format makes ParseExact
        /// throw FormatException, and a null string throws at EndsWith.
        /// </summary>
        public static DateTime ParseUtc(string utcString)
        {
            if (utcString.EndsWith("Z"))
                return DateTime.ParseExact(utcString, s_isoFormatRead_Z, CultureInfo.InvariantCulture.DateTimeFormat, DateTimeStyles.AdjustToUniversal);
            else
                return DateTime.ParseExact(utcString, s_isoFormatRead_TZ, CultureInfo.InvariantCulture.DateTimeFormat, DateTimeStyles.AdjustToUniversal);
        }

        #region Enum

		/* Auxiliary methods for converting enums between Web-service and client. */

        
	public static RaltaDor.IceNet.Domain.BatchProcessing.Service.JobCompletionStatus ToJobCompletionStatus(Service.Interface.JobCompletionStatus input) {
    		// Interface to domain. Success, Warning and Error each map to the member of the same
    		// name; any other value, such as an integer cast to the enum, falls through to the
    		// throw.
    		if (input == Service.Interface.JobCompletionStatus.Success) {
    			return RaltaDor.IceNet.Domain.BatchProcessing.Service.JobCompletionStatus.Success;
    		} else if (input == RaltaDor.IceNet.Domain.BatchProcessing.Service.Interface.JobCompletionStatus.Warning) {
    			return RaltaDor.IceNet.Domain.BatchProcessing.Service.JobCompletionStatus.Warning;
    		} else if (input == RaltaDor.IceNet.Domain.BatchProcessing.Service.Interface.JobCompletionStatus.Error) {
    			return RaltaDor.IceNet.Domain.BatchProcessing.Service.JobCompletionStatus.Error;
    		} 
    		throw new Exception("Unexpected value!");
    	}
    	/// <summary>
    	/// Domain to interface, the mirror of the overload above, with the same three cases and the
    	/// same throw.
    	/// </summary>
    	public static Service.Interface.JobCompletionStatus ToJobCompletionStatus(RaltaDor.IceNet.Domain.BatchProcessing.Service.JobCompletionStatus input) {
    		if (input == RaltaDor.IceNet.Domain.BatchProcessing.Service.JobCompletionStatus.Success) {
    			return Service.Interface.JobCompletionStatus.Success;
    		} else if (input == RaltaDor.IceNet.Domain.BatchProcessing.Service.JobCompletionStatus.Warning) {
    			return RaltaDor.IceNet.Domain.BatchProcessing.Service.Interface.JobCompletionStatus.Warning;
    		} else if (input == RaltaDor.IceNet.Domain.BatchProcessing.Service.JobCompletionStatus.Error) {
    			return RaltaDor.IceNet.Domain.BatchProcessing.Service.Interface.JobCompletionStatus.Error;
    		} 
    		throw new Exception("Unexpected value!");
    	}
    	/// <summary>
    	/// Builds a new domain JobDefinition. The string fields and CreatedOn are assigned
    	/// directly, while Priority goes through ToJobPriority, which throws for an unknown
    	/// priority and so fails the whole conversion.
    	/// </summary>
    	public static RaltaDor.IceNet.Domain.BatchProcessing.Service.JobDefinition ToJobDefinition(Service.Interface.JobDefinition input) {
    		if (input == null) {
    			return null;
    		}
    		RaltaDor.IceNet.Domain.BatchProcessing.Service.JobDefinition output = new RaltaDor.IceNet.Domain.BatchProcessing.Service.JobDefinition();
    		{
    			output.Id = input.Id;
    			output.Priority = RaltaDor.IceNet.Domain.BatchProcessing.Service.DatabaseClient.Convert.ToJobPriority(input.Priority);
    			output.ApplicationReference = input.ApplicationReference;
    			output.CreatedBy = input.CreatedBy;
    			output.CreatedOn = input.CreatedOn;
    			output.Description = input.Description;
    			output.SerializedData = input.SerializedData;
    		}
    		return output;
    	}
    	/// <summary>
    	/// Reverse direction with the same fields. Overload resolution on the domain Priority makes
    	/// the nested ToJobPriority call here the domain-to-interface version.
    	/// </summary>
    	public static Service.Interface.JobDefinition ToJobDefinition(RaltaDor.IceNet.Domain.BatchProcessing.Service.JobDefinition input) {
    		if (input == null) {
    			return null;
    		}
    		Service.Interface.JobDefinition output = new Service.Interface.JobDefinition();
    		{
    			output.Id = input.Id;
    			output.Priority = RaltaDor.IceNet.Domain.BatchProcessing.Service.DatabaseClient.Convert.ToJobPriority(input.Priority);
    			output.ApplicationReference = input.ApplicationReference;
    			output.CreatedBy = input.CreatedBy;
    			output.CreatedOn = input.CreatedOn;
    			output.Description = input.Description;
    			output.SerializedData = input.SerializedData;
    		}
    		return output;
    	}
    	/// <summary>
    	/// A null array yields an empty array rather than null, so callers can read Length without
    	/// a check. A null element stays null at the same index, so [a, null, b] becomes [a', null,
    	/// b'].
    	/// </summary>
    	public static RaltaDor.IceNet.Domain.BatchProcessing.Service.JobDefinition[] ToArrayJobDefinition(Service.Interface.JobDefinition[] input) {
    		if (input == null) {
    			return new RaltaDor.IceNet.Domain.BatchProcessing.Service.JobDefinition[0];
    		} else {
    				RaltaDor.IceNet.Domain.BatchProcessing.Service.JobDefinition[] output = new RaltaDor.IceNet.Domain.BatchProcessing.Service.JobDefinition[input.Length];
    				for (int i = 0; i < input.Length; i++) {
    					output[i] = RaltaDor.IceNet.Domain.BatchProcessing.Service.DatabaseClient.Convert.ToJobDefinition(input[i]);
    				}
    				return output;
    		}
    	}
    	/// <summary>
    	/// Mirror of the above for domain arrays, with the same null handling for the array and its
    	/// elements.
    	/// </summary>
    	public static Service.Interface.JobDefinition[] ToArrayJobDefinition(RaltaDor.IceNet.Domain.BatchProcessing.Service.JobDefinition[] input) {
    		if (input == null) {
    			return new Service.Interface.JobDefinition[0];
    		} else {
    				Service.Interface.JobDefinition[] output = new Service.Interface.JobDefinition[input.Length];
    				for (int i = 0; i < input.Length; i++) {
    					output[i] = RaltaDor.IceNet.Domain.BatchProcessing.Service.DatabaseClient.Convert.ToJobDefinition(input[i]);
    				}
    				return output;
    		}
    	}
    	/// <summary>
    	/// The five priorities from VeryLow to VeryHigh map by name; any other value throws.
    	/// </summary>
    	public static RaltaDor.IceNet.Domain.BatchProcessing.Service.JobPriority ToJobPriority(Service.Interface.JobPriority input) {
    		if (input == Service.Interface.JobPriority.VeryLow) {
    			return RaltaDor.IceNet.Domain.BatchProcessing.Service.JobPriority.VeryLow;
    		} else if (input == Service.Interface.JobPriority.Low) {
    			return RaltaDor.IceNet.Domain.BatchProcessing.Service.JobPriority.Low;
    		} else if (input == Service.Interface.JobPriority.Normal) {
    			return RaltaDor.IceNet.Domain.BatchProcessing.Service.JobPriority.Normal;
    		} else if (input == Service.Interface.JobPriority.High) {
    			return RaltaDor.IceNet.Domain.BatchProcessing.Service.JobPriority.High;
    		} else if (input == Service.Interface.JobPriority.VeryHigh) {
    			return RaltaDor.IceNet.Domain.BatchProcessing.Service.JobPriority.VeryHigh;
    		} 
    		throw new Exception("Unexpected value!");
    	}
    	public static Service.Interface.JobPriority ToJobPriority(RaltaDor.IceNet.Domain.BatchProcessing.Service.JobPriority input) {
    		if (input == RaltaDor.IceNet.Domain.BatchProcessing.Service.JobPriority.VeryLow) {
    			return Service.Interface.JobPriority.VeryLow;
    		} else if (input == RaltaDor.IceNet.Domain.BatchProcessing.Service.JobPriority.Low) {
    			return Service.Interface.JobPriority.Low;
    		} else if (input == RaltaDor.IceNet.Domain.BatchProcessing.Service.JobPriority.Normal) {
    			return Service.Interface.JobPriority.Normal;
    		} else if (input == RaltaDor.IceNet.Domain.BatchProcessing.Service.JobPriority.High) {
    			return Service.Interface.JobPriority.High;
    		} else if (input == RaltaDor.IceNet.Domain.BatchProcessing.Service.JobPriority.VeryHigh) {
    			return Service.Interface.JobPriority.VeryHigh;
    		} 
    		throw new Exception("Unexpected value!");
    	}
    	/// <summary>
    	/// Copies a job result field by field and maps CompletionStatus through
    	/// ToJobCompletionStatus, so an unexpected completion status throws instead of producing a
    	/// result.
    	/// </summary>
    	public static RaltaDor.IceNet.Domain.BatchProcessing.Service.JobResult ToJobResult(Service.Interface.JobResult input) {
    		if (input == null) {
    			return null;
    		}
    		RaltaDor.IceNet.Domain.BatchProcessing.Service.JobResult output = new RaltaDor.IceNet.Domain.BatchProcessing.Service.JobResult();
    		{
    			output.Id = input.Id;
    			output.CompletionStatus = RaltaDor.IceNet.Domain.BatchProcessing.Service.DatabaseClient.Convert.ToJobCompletionStatus(input.CompletionStatus);
    			output.ApplicationReference = input.ApplicationReference;
    			output.CreatedBy = input.CreatedBy;
    			output.CreatedOn = input.CreatedOn;
    			output.Description = input.Description;
    			output.SerializedData = input.SerializedData;
    		}
    		return output;
    	}
    	/// <summary>
    	/// Reverse direction with the same fields and the same completion-status mapping.
    	/// </summary>
    	public static Service.Interface.JobResult ToJobResult(RaltaDor.IceNet.Domain.BatchProcessing.Service.JobResult input) {
    		if (input == null) {
    			return null;
    		}
    		Service.Interface.JobResult output = new Service.Interface.JobResult();
    		{
    			output.Id = input.Id;
    			output.CompletionStatus = RaltaDor.IceNet.Domain.BatchProcessing.Service.DatabaseClient.Convert.ToJobCompletionStatus(input.CompletionStatus);
    			output.ApplicationReference = input.ApplicationReference;
    			output.CreatedBy = input.CreatedBy;
    			output.CreatedOn = input.CreatedOn;
    			output.Description = input.Description;
    			output.SerializedData = input.SerializedData;
    		}
    		return output;
    	}
    	/// <summary>
    	/// Four statuses map by name: NotAvailable, Waiting, Processing and Completed; any other
    	/// value throws.
    	/// </summary>
    	public static RaltaDor.IceNet.Domain.BatchProcessing.Service.JobResultStatus ToJobResultStatus(Service.Interface.JobResultStatus input) {
    		if (input == Service.Interface.JobResultStatus.NotAvailable) {
    			return RaltaDor.IceNet.Domain.BatchProcessing.Service.JobResultStatus.NotAvailable;
    		} else if (input == Service.Interface.JobResultStatus.Waiting) {
    			return RaltaDor.IceNet.Domain.BatchProcessing.Service.JobResultStatus.Waiting;
    		} else if (input == Service.Interface.JobResultStatus.Processing) {
    			return RaltaDor.IceNet.Domain.BatchProcessing.Service.JobResultStatus.Processing;
    		} else if (input == Service.Interface.JobResultStatus.Completed) {
    			return RaltaDor.IceNet.Domain.BatchProcessing.Service.JobResultStatus.Completed;
    		} 
    		throw new Exception("Unexpected value!");
    	}
    	public static Service.Interface.JobResultStatus ToJobResultStatus(RaltaDor.IceNet.Domain.BatchProcessing.Service.JobResultStatus input) {
    		if (input == RaltaDor.IceNet.Domain.BatchProcessing.Service.JobResultStatus.NotAvailable) {
    			return Service.Interface.JobResultStatus.NotAvailable;
    		} else if (input == RaltaDor.IceNet.Domain.BatchProcessing.Service.JobResultStatus.Waiting) {
    			return Service.Interface.JobResultStatus.Waiting;
    		} else if (input == RaltaDor.IceNet.Domain.BatchProcessing.Service.JobResultStatus.Processing) {
    			return Service.Interface.JobResultStatus.Processing;
    		} else if (input == RaltaDor.IceNet.Domain.BatchProcessing.Service.JobResultStatus.Completed) {
    			return Service.Interface.JobResultStatus.Completed;
    		} 
    		throw new Exception("Unexpected value!");
    	}
    	/// <summary>
    	/// Three statuses map by name: Waiting, Processing and Completed; any other value throws.
    	/// </summary>
    	public static RaltaDor.IceNet.Domain.BatchProcessing.Service.JobStatus ToJobStatus(Service.Interface.JobStatus input) {
    		if (input == Service.Interface.JobStatus.Waiting) {
    			return RaltaDor.IceNet.Domain.BatchProcessing.Service.JobStatus.Waiting;
    		} else if (input == Service.Interface.JobStatus.Processing) {
    			return RaltaDor.IceNet.Domain.BatchProcessing.Service.JobStatus.Processing;
    		} else if (input == Service.Interface.JobStatus.Completed) {
    			return RaltaDor.IceNet.Domain.BatchProcessing.Service.JobStatus.Completed;
    		} 
    		throw new Exception("Unexpected value!");
    	}
    	public static Service.Interface.JobStatus ToJobStatus(RaltaDor.IceNet.Domain.BatchProcessing.Service.JobStatus input) {
    		if (input == RaltaDor.IceNet.Domain.BatchProcessing.Service.JobStatus.Waiting) {
    			return Service.Interface.JobStatus.Waiting;
    		} else if (input == RaltaDor.IceNet.Domain.BatchProcessing.Service.JobStatus.Processing) {
    			return Service.Interface.JobStatus.Processing;
    		} else if (input == RaltaDor.IceNet.Domain.BatchProcessing.Service.JobStatus.Completed) {
    			return Service.Interface.JobStatus.Completed;
    		} 
    		throw new Exception("Unexpected value!");
    	}
    	/// <summary>
    	/// Maps three enum fields, Status, CompletionStatus and Priority, so a value unknown to any
    	/// of those converters throws. The remaining fields are assigned directly.
    	/// </summary>
    	public static RaltaDor.IceNet.Domain.BatchProcessing.Service.JobStatusInfo ToJobStatusInfo(Service.Interface.JobStatusInfo input) {
    		if (input == null) {
    			return null;
    		}
    		RaltaDor.IceNet.Domain.BatchProcessing.Service.JobStatusInfo output = new RaltaDor.IceNet.Domain.BatchProcessing.Service.JobStatusInfo();
    		{
    			output.Id = input.Id;
    			output.Status = RaltaDor.IceNet.Domain.BatchProcessing.Service.DatabaseClient.Convert.ToJobStatus(input.Status);
    			output.CompletionStatus = RaltaDor.IceNet.Domain.BatchProcessing.Service.DatabaseClient.Convert.ToJobCompletionStatus(input.CompletionStatus);
    			output.Priority = RaltaDor.IceNet.Domain.BatchProcessing.Service.DatabaseClient.Convert.ToJobPriority(input.Priority);
    			output.ApplicationReference = input.ApplicationReference;
    			output.CreatedBy = input.CreatedBy;
    			output.CreatedOn = input.CreatedOn;
    			output.Description = input.Description;
    		}
    		return output;
    	}
    	/// <summary>
    	/// Reverse direction; the same three enum fields are mapped and can throw in the same way.
    	/// </summary>
    	public static Service.Interface.JobStatusInfo ToJobStatusInfo(RaltaDor.IceNet.Domain.BatchProcessing.Service.JobStatusInfo input) {
    		if (input == null) {
    			return null;
    		}
    		Service.Interface.JobStatusInfo output = new Service.Interface.JobStatusInfo();
    		{
    			output.Id = input.Id;
    			output.Status = RaltaDor.IceNet.Domain.BatchProcessing.Service.DatabaseClient.Convert.ToJobStatus(input.Status);
    			output.CompletionStatus = RaltaDor.IceNet.Domain.BatchProcessing.Service.DatabaseClient.Convert.ToJobCompletionStatus(input.CompletionStatus);
    			output.Priority = RaltaDor.IceNet.Domain.BatchProcessing.Service.DatabaseClient.Convert.ToJobPriority(input.Priority);
    			output.ApplicationReference = input.ApplicationReference;
    			output.CreatedBy = input.CreatedBy;
    			output.CreatedOn = input.CreatedOn;
    			output.Description = input.Description;
    		}
    		return output;
    	}
    	/// <summary>
    	/// Same null handling as the job definition arrays: a null array becomes an empty one and
    	/// null elements stay null.
    	/// </summary>
    	public static RaltaDor.IceNet.Domain.BatchProcessing.Service.JobStatusInfo[] ToArrayJobStatusInfo(Service.Interface.JobStatusInfo[] input) {
    		if (input == null) {
    			return new RaltaDor.IceNet.Domain.BatchProcessing.Service.JobStatusInfo[0];
    		} else {
    				RaltaDor.IceNet.Domain.BatchProcessing.Service.JobStatusInfo[] output = new RaltaDor.IceNet.Domain.BatchProcessing.Service.JobStatusInfo[input.Length];
    				for (int i = 0; i < input.Length; i++) {
    					output[i] = RaltaDor.IceNet.Domain.BatchProcessing.Service.DatabaseClient.Convert.ToJobStatusInfo(input[i]);
    				}
    				return output;
    		}
    	}
    	/// <summary>
    	/// Mirror of the above for domain arrays.
    	/// </summary>
    	public static Service.Interface.JobStatusInfo[] ToArrayJobStatusInfo(RaltaDor.IceNet.Domain.BatchProcessing.Service.JobStatusInfo[] input) {
    		if (input == null) {
    			return new Service.Interface.JobStatusInfo[0];
    		} else {
    				Service.Interface.JobStatusInfo[] output = new Service.Interface.JobStatusInfo[input.Length];
    				for (int i = 0; i < input.Length; i++) {
    					output[i] = RaltaDor.IceNet.Domain.BatchProcessing.Service.DatabaseClient.Convert.ToJobStatusInfo(input[i]);
    				}
    				return output;
    		}
    	}

        #endregion Enum
    }
}
