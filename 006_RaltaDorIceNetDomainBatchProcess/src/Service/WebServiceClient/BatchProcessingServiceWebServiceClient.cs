/*
 * Adapts a generated SOAP proxy to the batch-processing service interface. Each public operation
 * logs its inputs, converts interface types to proxy types through the nested Convert class, calls
 * the proxy, converts the outputs back and wraps the proxy's result in a ServiceResult. Login must
 * succeed first, because it fills the ticket field that every other operation sends and that every
 * call overwrites with the ticket the service hands back. Service-side failures arrive as proxy
 * results and are translated by CreateServiceResult. Exceptions raised during conversion or
 * transport are caught and turned into ConnectionError results by CreateServiceResultFailed. The
 * nested CustomProxy subclass adjusts each outgoing HTTP request from the keep-alive, Expect-100
 * and proxy settings exposed on the client.
 */
using System;
using System.Collections.Generic;
using RaltaDor.IceNet.Domain.BatchProcessing.Service.Interface;
using KeyValuePair_String_String = RaltaDor.IceNet.Domain.BatchProcessing.Service.WebServiceClient.Proxy.KeyValuePair_String_String;
using BatchProcessingServiceWebService = RaltaDor.IceNet.Domain.BatchProcessing.Service.WebServiceClient.Proxy.BatchProcessingServiceWebService;
using RaltaDor.IceNet.Core.Runtime;
using RaltaDor.IceNet.Sdk.Utils;
using System.Net;

namespace RaltaDor.IceNet.Domain.BatchProcessing.Service.WebServiceClient
{
	/// <summary>
	/// Batch Processing Service Interface implementation for accessing Batch Processing Web Service
	/// </summary>
	public class BatchProcessingServiceWebServiceClient : IBatchProcessingServiceImpl, IBatchProcessingService
	{
		#region Property Proxy

		/// <summary>
		/// The proxy is created together with the client. The constructor only sets its URL, and
		/// the three HTTP option properties below read and write straight through to it, so they
		/// can be changed between calls.
		/// </summary>
		private CustomProxy m_pProxy = new CustomProxy();

		/// <summary>Gets the SOAP proxy.</summary>
		public BatchProcessingServiceWebService Proxy
		{
			// Returns the subclass instance typed as its generated base, so callers can reach the
			// base proxy members directly. Anything they change there applies to every later
			// operation of this client.
			get { return this.m_pProxy; }
		}

		#endregion
		//
		// static section
		//
		#region static data members

		/// <summary>Library Logger</summary>
		protected static readonly ILogger s_pLog = LoggingUtils.GetLogger("ic.dm.bp.sv");

		#endregion
		//
		#region Internal utility methods

		/// <summary>Logs an information or debug message.</summary>
		public void LogMessage(string msg)
		{
			// Every message goes out through Debug, including the failure details written by
			// LogServiceResult. Whether any of this output appears therefore depends on the debug
			// level of this one static logger, which all client instances share.
			s_pLog.Debug(msg);
		}

		/// <summary>
		/// Logs the header of SOAP method.
		/// </summary>
		/// <param name="method">The method name.</param>
		public void LogMethodHeader(string method)
		{
			// Each public operation calls this first, before it logs its request parameters, so
			// every call starts its log block with this line.
			LogMessage("Service call (WS): " + method);
		}

		/// <summary>
		/// Defines the kind of method parameters that can be logged.
		/// </summary>
		public enum MethodParametersType
		{
			/// <summary>
			/// Input parameters of the request.
			/// </summary>
			Request = 0,
			/// <summary>
			/// Output parameters of the response.
			/// </summary>
			Response = 1
		}

		/// <summary>
		/// Logs the input or output parameters of SOAP method.
		/// </summary>
		/// <param name="parametersType">Type of the parameters.</param>
		/// <param name="aParams">The parameters.</param>
		/// <remarks>Method accepts a variable list of parameters. Odd parameters are names, even parameters are values.</remarks>
		public void LogMethodParams(MethodParametersType parametersType, params string[] aParams)
		{
			// Null or empty lists log nothing. The operations that pass only a parameters type and
			// no pairs therefore produce no response line at all.
			if (aParams == null || aParams.Length == 0) return;
			// Pairs are counted with integer division, so an odd-length list drops its last
			// element. For example, five entries give 5 / 2 = 2 pairs: indices 0-1 and 2-3 are
			// logged and index 4 is skipped.
			for (int i = 0; i < aParams.Length / 2; ++i)
			{
				// Even indices hold names and odd indices hold values. This matches how every
				// caller passes a name followed by its bracketed value.
				string name = aParams[i * 2];
				string value = aParams[i * 2 + 1];
				// Only the label differs between the two cases. {0,-20} left-aligns the name in a
				// 20-character field so the values line up; a longer name is written in full and
				// pushes its value to the right.
				switch (parametersType)
				{
					case MethodParametersType.Request:
						LogMessage(String.Format("\tRequest:  {0,-20} = {1}", name, value));
						break;
					case MethodParametersType.Response:
						LogMessage(String.Format("\tResponse: {0,-20} = {1}", name, value));
						break;
				}
			}
		}

		/// <summary>
		/// Defines the type of result that can be logged.
		/// </summary>
		public enum FailedServiceResultType
		{
			/// <summary>
			/// Business Logic service error
			/// </summary>
			Service = 0,
			/// <summary>
			/// Remote service call technical error.
			/// </summary>
			Technical = 1
		}

		/// <summary>
		/// logs the Service Operation result.
		/// </summary>
		/// <param name="result">The reult.</param>
		/// <param name="errorType">The type of failed result.</param>
		public void LogServiceResult(ServiceResult result, FailedServiceResultType errorType)
		{
			// A successful result logs one line and returns before the error fields, so success
			// never logs a category, message or details.
			if (result.Success)
			{
				LogMessage("\tResult: Success");
				return;
			}
			// errorType only picks the label. Callers pass Service for results built from a proxy
			// response and Technical for results built from a caught exception.
			switch (errorType)
			{
				case FailedServiceResultType.Service:
					LogMessage("\tResult: Service Error");
					break;
				case FailedServiceResultType.Technical:
					LogMessage("\tResult: Technical Error");
					break;
			}
			// Fields are concatenated directly, so a null message or null details string logs as
			// nothing after its label.
			LogMessage("\tErrorCategory: " + result.ErrorCategory);
			LogMessage("\tErrorMessage: " + result.ErrorMessage);
			// Platform error code and values are logged only when result.IsPlatformException is
			// true; otherwise they are left out of the log.
			if (result.IsPlatformException)
			{
				LogMessage("\tPlatformErrorCode: " + result.PlatformErrorCode);
				LogMessage("\tPlatformErrorValues: " + result.PlatformErrorValues);
			}
			// Developer details come last. For technical failures they hold the exception's full
			// ToString text, including the stack trace, so this entry can span many lines of
			// output.
			LogMessage("\tDeveloperDetails: " + result.DeveloperDetails);
		}
		#endregion
		//
		#region Data conversion methods

		/// <summary>
		/// Conversion methods between interface and web service types
		/// </summary>
		internal static class Convert
		{
			/// <summary> Convert from WS <b>bool</b> </summary>
            public static bool ToInterface_Boolean(bool input)
			{
				// Returns the input unchanged, as do the other bool, DateTime, Int32 and String
				// converters. Operations still route each parameter through them, so a real
				// mapping added here would take effect at every call site at once.
				return input;
			}
			/// <summary> Convert from IF <b>bool</b> </summary>
			public static bool ToWS_Boolean(bool input)
			{
				return input;
			}
			
			/// <summary> Convert from WS <b>DateTime</b> </summary>
            public static DateTime ToInterface_DateTime(DateTime input)
			{
				return input;
			}
			/// <summary> Convert from IF <b>DateTime</b> </summary>
			public static DateTime ToWS_DateTime(DateTime input)
			{
				return input;
			}
			
			/// <summary> Convert from WS <b>KeyValuePair_String_String[]</b> to CLI <b>Dictionary\<String, String\></b> </summary>
            public static Dictionary<String, String> ToInterface_Dictionary_String_String(KeyValuePair_String_String[] input)
			{
				// A new dictionary is built on every call, so the caller owns the result,
				// independent of the proxy array it came from.
				Dictionary<String, String> output = new Dictionary<String, String>();
				// A null array from the service becomes an empty dictionary rather than null, so
				// callers can enumerate the result without a null check.
				if (input == null) return output;
				foreach (KeyValuePair_String_String entry in input)
				{
					// Add throws ArgumentException on a repeated key and ArgumentNullException on
					// a null key. Inside an operation's try block, either one becomes a
					// ConnectionError result. Null values are accepted and stored as null.
					output.Add(ToInterface_String(entry.Key), ToInterface_String(entry.Value));
				}
				return output;
			}
			/// <summary> Convert from CLI <b>Dictionary\<String, String\></b> to WS <b>KeyValuePair_String_String[]</b> </summary>
			public static KeyValuePair_String_String[] ToWS_Dictionary_String_String(Dictionary<String, String> input)
			{
				// Entries are copied in the dictionary's enumeration order, one proxy pair per
				// entry, and the list is turned into an array at the end.
				List<KeyValuePair_String_String> output = new List<KeyValuePair_String_String>();
				// A null dictionary is sent as an empty array, so the proxy never receives null
				// from this path.
				if (input == null) return output.ToArray();
				foreach (KeyValuePair<String, String> entry in input)
				{
					// A new proxy pair object is created for each entry, with key and value passed
					// through the string converter.
					KeyValuePair_String_String wsEntry = new KeyValuePair_String_String();
					wsEntry.Key = ToWS_String(entry.Key);
					wsEntry.Value = ToWS_String(entry.Value);
					output.Add(wsEntry);
				}
				return output.ToArray();
			}
			
			/// <summary> Convert from WS <b>int</b> </summary>
            public static Int32 ToInterface_Int32(Int32 input)
			{
				return input;
			}
			/// <summary> Convert from IF <b>int</b> </summary>
			public static Int32 ToWS_Int32(Int32 input)
			{
				return input;
			}
			
            /// <summary> Convert from WS <b>JobCompletionStatus</b> </summary>
            public static JobCompletionStatus ToInterface_JobCompletionStatus(RaltaDor.IceNet.Domain.BatchProcessing.Service.WebServiceClient.Proxy.JobCompletionStatus input)
            {
                // Each member is matched by name instead of by a numeric cast, so the mapping does
                // not depend on the two enums sharing underlying values.
                if (input == RaltaDor.IceNet.Domain.BatchProcessing.Service.WebServiceClient.Proxy.JobCompletionStatus.Success) return JobCompletionStatus.Success;
                if (input == RaltaDor.IceNet.Domain.BatchProcessing.Service.WebServiceClient.Proxy.JobCompletionStatus.Warning) return JobCompletionStatus.Warning;
                if (input == RaltaDor.IceNet.Domain.BatchProcessing.Service.WebServiceClient.Proxy.JobCompletionStatus.Error) return JobCompletionStatus.Error;
                // Reached only for a value that matches none of Success, Warning and Error, such
                // as an integer cast into the enum. Because operations call this inside their try
                // block, the exception turns into a failed ConnectionError result.
                throw new ArgumentException("Wrong enum value.", "input");
            }
            /// <summary> Convert from IF <b>JobCompletionStatus</b> </summary>
            public static RaltaDor.IceNet.Domain.BatchProcessing.Service.WebServiceClient.Proxy.JobCompletionStatus ToWS_JobCompletionStatus(JobCompletionStatus input)
            {
                if (input == JobCompletionStatus.Success) return RaltaDor.IceNet.Domain.BatchProcessing.Service.WebServiceClient.Proxy.JobCompletionStatus.Success;
                if (input == JobCompletionStatus.Warning) return RaltaDor.IceNet.Domain.BatchProcessing.Service.WebServiceClient.Proxy.JobCompletionStatus.Warning;
                if (input == JobCompletionStatus.Error) return RaltaDor.IceNet.Domain.BatchProcessing.Service.WebServiceClient.Proxy.JobCompletionStatus.Error;
                throw new ArgumentException("Wrong enum value.", "input");
            }

            /// <summary> Convert from WS <b>JobDefinition</b> </summary>
            public static JobDefinition ToInterface_JobDefinition(RaltaDor.IceNet.Domain.BatchProcessing.Service.WebServiceClient.Proxy.JobDefinition input)
			{
				// A null proxy object maps to null, not to an empty definition. The receive and
				// queue operations pass that null on to their caller.
				if (input == null) return null;
				// All seven fields are copied. Priority goes through the enum mapper and can
				// throw; the other fields pass through unchanged. A field added to either type has
				// to be added here and in ToWS_JobDefinition.
				return new JobDefinition { Id = ToInterface_String(input.Id), Priority = ToInterface_JobPriority(input.Priority), ApplicationReference = ToInterface_String(input.ApplicationReference), CreatedBy = ToInterface_String(input.CreatedBy), CreatedOn = ToInterface_DateTime(input.CreatedOn), Description = ToInterface_String(input.Description), SerializedData = ToInterface_String(input.SerializedData)};
			}
			/// <summary> Convert from IF <b>JobDefinition</b> </summary>
			public static RaltaDor.IceNet.Domain.BatchProcessing.Service.WebServiceClient.Proxy.JobDefinition ToWS_JobDefinition(JobDefinition input)
			{
				if (input == null) return null;
				return new RaltaDor.IceNet.Domain.BatchProcessing.Service.WebServiceClient.Proxy.JobDefinition { Id = ToWS_String(input.Id), Priority = ToWS_JobPriority(input.Priority), ApplicationReference = ToWS_String(input.ApplicationReference), CreatedBy = ToWS_String(input.CreatedBy), CreatedOn = ToWS_DateTime(input.CreatedOn), Description = ToWS_String(input.Description), SerializedData = ToWS_String(input.SerializedData)};
			}
			
			/// <summary> Convert from WS <b>JobDefinition[]</b> to CLI <b>JobDefinition[]</b></summary>
			public static JobDefinition[] ToInterface_Array_JobDefinition(RaltaDor.IceNet.Domain.BatchProcessing.Service.WebServiceClient.Proxy.JobDefinition[] input)
			{
				// Null arrays become empty arrays. Null elements inside a non-null array stay
				// null, because the element converter maps null to null, so a returned array can
				// contain null entries.
				if (input == null) return new JobDefinition[0];
				List<JobDefinition> output = new List<JobDefinition>();
				for (int i = 0; i < input.Length; i++)
				{
					// Order and length are kept: output element i comes from input element i.
					output.Add(ToInterface_JobDefinition(input[i]));
				}
				return output.ToArray();
			}
			/// <summary> Convert from CLI <b>JobDefinition[]</b> to WS <b>JobDefinition[]</b> </summary>
			public static RaltaDor.IceNet.Domain.BatchProcessing.Service.WebServiceClient.Proxy.JobDefinition[] ToWS_Array_JobDefinition(JobDefinition[] input)
			{
				if (input == null) return new RaltaDor.IceNet.Domain.BatchProcessing.Service.WebServiceClient.Proxy.JobDefinition[0];
				List<RaltaDor.IceNet.Domain.BatchProcessing.Service.WebServiceClient.Proxy.JobDefinition> output = new List<RaltaDor.IceNet.Domain.BatchProcessing.Service.WebServiceClient.Proxy.JobDefinition>();
				for (int i = 0; i < input.Length; i++)
				{
					output.Add(ToWS_JobDefinition(input[i]));
				}
				return output.ToArray();
			}
			
            /// <summary> Convert from WS <b>JobPriority</b> </summary>
            public static JobPriority ToInterface_JobPriority(RaltaDor.IceNet.Domain.BatchProcessing.Service.WebServiceClient.Proxy.JobPriority input)
            {
                // All five priority levels are mapped by name. Any other value throws
                // ArgumentException, as in the other enum mappers.
                if (input == RaltaDor.IceNet.Domain.BatchProcessing.Service.WebServiceClient.Proxy.JobPriority.VeryLow) return JobPriority.VeryLow;
                if (input == RaltaDor.IceNet.Domain.BatchProcessing.Service.WebServiceClient.Proxy.JobPriority.Low) return JobPriority.Low;
                if (input == RaltaDor.IceNet.Domain.BatchProcessing.Service.WebServiceClient.Proxy.JobPriority.Normal) return JobPriority.Normal;
                if (input == RaltaDor.IceNet.Domain.BatchProcessing.Service.WebServiceClient.Proxy.JobPriority.High) return JobPriority.High;
                if (input == RaltaDor.IceNet.Domain.BatchProcessing.Service.WebServiceClient.Proxy.JobPriority.VeryHigh) return JobPriority.VeryHigh;
                throw new ArgumentException("Wrong enum value.", "input");
            }
            /// <summary> Convert from IF <b>JobPriority</b> </summary>
            public static RaltaDor.IceNet.Domain.BatchProcessing.Service.WebServiceClient.Proxy.JobPriority ToWS_JobPriority(JobPriority input)
            {
                // Used when submitting a job. An out-of-range priority from the caller is rejected
                // here, before any request is sent, and is reported as a ConnectionError result.
                if (input == JobPriority.VeryLow) return RaltaDor.IceNet.Domain.BatchProcessing.Service.WebServiceClient.Proxy.JobPriority.VeryLow;
                if (input == JobPriority.Low) return RaltaDor.IceNet.Domain.BatchProcessing.Service.WebServiceClient.Proxy.JobPriority.Low;
                if (input == JobPriority.Normal) return RaltaDor.IceNet.Domain.BatchProcessing.Service.WebServiceClient.Proxy.JobPriority.Normal;
                if (input == JobPriority.High) return RaltaDor.IceNet.Domain.BatchProcessing.Service.WebServiceClient.Proxy.JobPriority.High;
                if (input == JobPriority.VeryHigh) return RaltaDor.IceNet.Domain.BatchProcessing.Service.WebServiceClient.Proxy.JobPriority.VeryHigh;
                throw new ArgumentException("Wrong enum value.", "input");
            }

            /// <summary> Convert from WS <b>JobProperties</b> </summary>
            public static JobProperties ToInterface_JobProperties(RaltaDor.IceNet.Domain.BatchProcessing.Service.WebServiceClient.Proxy.JobProperties input)
			{
				if (input == null) return null;
				// Properties is never null in the result, because
				// ToInterface_Dictionary_String_String turns a null proxy array into an empty
				// dictionary.
				return new JobProperties { Id = ToInterface_String(input.Id), Properties = ToInterface_Dictionary_String_String(input.Properties)};
			}
			/// <summary> Convert from IF <b>JobProperties</b> </summary>
			public static RaltaDor.IceNet.Domain.BatchProcessing.Service.WebServiceClient.Proxy.JobProperties ToWS_JobProperties(JobProperties input)
			{
				if (input == null) return null;
				// A null Properties dictionary is sent as an empty pair array, not as null.
				return new RaltaDor.IceNet.Domain.BatchProcessing.Service.WebServiceClient.Proxy.JobProperties { Id = ToWS_String(input.Id), Properties = ToWS_Dictionary_String_String(input.Properties)};
			}
			
			/// <summary> Convert from WS <b>JobProperties[]</b> to CLI <b>JobProperties[]</b></summary>
			public static JobProperties[] ToInterface_Array_JobProperties(RaltaDor.IceNet.Domain.BatchProcessing.Service.WebServiceClient.Proxy.JobProperties[] input)
			{
				// Follows the same null and ordering rules as the JobDefinition array converters.
				if (input == null) return new JobProperties[0];
				List<JobProperties> output = new List<JobProperties>();
				for (int i = 0; i < input.Length; i++)
				{
					output.Add(ToInterface_JobProperties(input[i]));
				}
				return output.ToArray();
			}
			/// <summary> Convert from CLI <b>JobProperties[]</b> to WS <b>JobProperties[]</b> </summary>
			public static RaltaDor.IceNet.Domain.BatchProcessing.Service.WebServiceClient.Proxy.JobProperties[] ToWS_Array_JobProperties(JobProperties[] input)
			{
				if (input == null) return new RaltaDor.IceNet.Domain.BatchProcessing.Service.WebServiceClient.Proxy.JobProperties[0];
				List<RaltaDor.IceNet.Domain.BatchProcessing.Service.WebServiceClient.Proxy.JobProperties> output = new List<RaltaDor.IceNet.Domain.BatchProcessing.Service.WebServiceClient.Proxy.JobProperties>();
				for (int i = 0; i < input.Length; i++)
				{
					output.Add(ToWS_JobProperties(input[i]));
				}
				return output.ToArray();
			}
			
			/// <summary> Convert from WS <b>JobResult</b> </summary>
            public static JobResult ToInterface_JobResult(RaltaDor.IceNet.Domain.BatchProcessing.Service.WebServiceClient.Proxy.JobResult input)
			{
				if (input == null) return null;
				// Unlike JobDefinition, a result carries CompletionStatus instead of Priority.
				// Both mappers for CompletionStatus throw on any value outside Success, Warning
				// and Error.
				return new JobResult { Id = ToInterface_String(input.Id), CompletionStatus = ToInterface_JobCompletionStatus(input.CompletionStatus), ApplicationReference = ToInterface_String(input.ApplicationReference), CreatedBy = ToInterface_String(input.CreatedBy), CreatedOn = ToInterface_DateTime(input.CreatedOn), Description = ToInterface_String(input.Description), SerializedData = ToInterface_String(input.SerializedData)};
			}
			/// <summary> Convert from IF <b>JobResult</b> </summary>
			public static RaltaDor.IceNet.Domain.BatchProcessing.Service.WebServiceClient.Proxy.JobResult ToWS_JobResult(JobResult input)
			{
				if (input == null) return null;
				return new RaltaDor.IceNet.Domain.BatchProcessing.Service.WebServiceClient.Proxy.JobResult { Id = ToWS_String(input.Id), CompletionStatus = ToWS_JobCompletionStatus(input.CompletionStatus), ApplicationReference = ToWS_String(input.ApplicationReference), CreatedBy = ToWS_String(input.CreatedBy), CreatedOn = ToWS_DateTime(input.CreatedOn), Description = ToWS_String(input.Description), SerializedData = ToWS_String(input.SerializedData)};
			}
			
            /// <summary> Convert from WS <b>JobResultStatus</b> </summary>
            public static JobResultStatus ToInterface_JobResultStatus(RaltaDor.IceNet.Domain.BatchProcessing.Service.WebServiceClient.Proxy.JobResultStatus input)
            {
                // Four states are mapped by name. NotAvailable is also the starting value that
                // BatchProcessingReceiveResult gives its local and its out parameter before the
                // call.
                if (input == RaltaDor.IceNet.Domain.BatchProcessing.Service.WebServiceClient.Proxy.JobResultStatus.NotAvailable) return JobResultStatus.NotAvailable;
                if (input == RaltaDor.IceNet.Domain.BatchProcessing.Service.WebServiceClient.Proxy.JobResultStatus.Waiting) return JobResultStatus.Waiting;
                if (input == RaltaDor.IceNet.Domain.BatchProcessing.Service.WebServiceClient.Proxy.JobResultStatus.Processing) return JobResultStatus.Processing;
                if (input == RaltaDor.IceNet.Domain.BatchProcessing.Service.WebServiceClient.Proxy.JobResultStatus.Completed) return JobResultStatus.Completed;
                throw new ArgumentException("Wrong enum value.", "input");
            }
            /// <summary> Convert from IF <b>JobResultStatus</b> </summary>
            public static RaltaDor.IceNet.Domain.BatchProcessing.Service.WebServiceClient.Proxy.JobResultStatus ToWS_JobResultStatus(JobResultStatus input)
            {
                if (input == JobResultStatus.NotAvailable) return RaltaDor.IceNet.Domain.BatchProcessing.Service.WebServiceClient.Proxy.JobResultStatus.NotAvailable;
                if (input == JobResultStatus.Waiting) return RaltaDor.IceNet.Domain.BatchProcessing.Service.WebServiceClient.Proxy.JobResultStatus.Waiting;
                if (input == JobResultStatus.Processing) return RaltaDor.IceNet.Domain.BatchProcessing.Service.WebServiceClient.Proxy.JobResultStatus.Processing;
                if (input == JobResultStatus.Completed) return RaltaDor.IceNet.Domain.BatchProcessing.Service.WebServiceClient.Proxy.JobResultStatus.Completed;
                throw new ArgumentException("Wrong enum value.", "input");
            }

            /// <summary> Convert from WS <b>JobStatus</b> </summary>
            public static JobStatus ToInterface_JobStatus(RaltaDor.IceNet.Domain.BatchProcessing.Service.WebServiceClient.Proxy.JobStatus input)
            {
                // JobStatus has three mapped values and no NotAvailable member. Any unmapped value
                // throws ArgumentException.
                if (input == RaltaDor.IceNet.Domain.BatchProcessing.Service.WebServiceClient.Proxy.JobStatus.Waiting) return JobStatus.Waiting;
                if (input == RaltaDor.IceNet.Domain.BatchProcessing.Service.WebServiceClient.Proxy.JobStatus.Processing) return JobStatus.Processing;
                if (input == RaltaDor.IceNet.Domain.BatchProcessing.Service.WebServiceClient.Proxy.JobStatus.Completed) return JobStatus.Completed;
                throw new ArgumentException("Wrong enum value.", "input");
            }
            /// <summary> Convert from IF <b>JobStatus</b> </summary>
            public static RaltaDor.IceNet.Domain.BatchProcessing.Service.WebServiceClient.Proxy.JobStatus ToWS_JobStatus(JobStatus input)
            {
                // Used by BatchProcessingDeleteJob, so an unmapped status stops the delete before
                // the proxy is called.
                if (input == JobStatus.Waiting) return RaltaDor.IceNet.Domain.BatchProcessing.Service.WebServiceClient.Proxy.JobStatus.Waiting;
                if (input == JobStatus.Processing) return RaltaDor.IceNet.Domain.BatchProcessing.Service.WebServiceClient.Proxy.JobStatus.Processing;
                if (input == JobStatus.Completed) return RaltaDor.IceNet.Domain.BatchProcessing.Service.WebServiceClient.Proxy.JobStatus.Completed;
                throw new ArgumentException("Wrong enum value.", "input");
            }

            /// <summary> Convert from WS <b>JobStatusInfo</b> </summary>
            public static JobStatusInfo ToInterface_JobStatusInfo(RaltaDor.IceNet.Domain.BatchProcessing.Service.WebServiceClient.Proxy.JobStatusInfo input)
			{
				if (input == null) return null;
				// Eight fields are copied, three of them through enum mappers. One unexpected
				// Status, CompletionStatus or Priority value in any element therefore makes the
				// whole array conversion throw.
				return new JobStatusInfo { Id = ToInterface_String(input.Id), Status = ToInterface_JobStatus(input.Status), CompletionStatus = ToInterface_JobCompletionStatus(input.CompletionStatus), Priority = ToInterface_JobPriority(input.Priority), ApplicationReference = ToInterface_String(input.ApplicationReference), CreatedBy = ToInterface_String(input.CreatedBy), CreatedOn = ToInterface_DateTime(input.CreatedOn), Description = ToInterface_String(input.Description)};
			}
			/// <summary> Convert from IF <b>JobStatusInfo</b> </summary>
			public static RaltaDor.IceNet.Domain.BatchProcessing.Service.WebServiceClient.Proxy.JobStatusInfo ToWS_JobStatusInfo(JobStatusInfo input)
			{
				if (input == null) return null;
				return new RaltaDor.IceNet.Domain.BatchProcessing.Service.WebServiceClient.Proxy.JobStatusInfo { Id = ToWS_String(input.Id), Status = ToWS_JobStatus(input.Status), CompletionStatus = ToWS_JobCompletionStatus(input.CompletionStatus), Priority = ToWS_JobPriority(input.Priority), ApplicationReference = ToWS_String(input.ApplicationReference), CreatedBy = ToWS_String(input.CreatedBy), CreatedOn = ToWS_DateTime(input.CreatedOn), Description = ToWS_String(input.Description)};
			}
			
			/// <summary> Convert from WS <b>JobStatusInfo[]</b> to CLI <b>JobStatusInfo[]</b></summary>
			public static JobStatusInfo[] ToInterface_Array_JobStatusInfo(RaltaDor.IceNet.Domain.BatchProcessing.Service.WebServiceClient.Proxy.JobStatusInfo[] input)
			{
				// Used for result-queue listings; a null array becomes an empty one.
				if (input == null) return new JobStatusInfo[0];
				List<JobStatusInfo> output = new List<JobStatusInfo>();
				for (int i = 0; i < input.Length; i++)
				{
					output.Add(ToInterface_JobStatusInfo(input[i]));
				}
				return output.ToArray();
			}
			/// <summary> Convert from CLI <b>JobStatusInfo[]</b> to WS <b>JobStatusInfo[]</b> </summary>
			public static RaltaDor.IceNet.Domain.BatchProcessing.Service.WebServiceClient.Proxy.JobStatusInfo[] ToWS_Array_JobStatusInfo(JobStatusInfo[] input)
			{
				if (input == null) return new RaltaDor.IceNet.Domain.BatchProcessing.Service.WebServiceClient.Proxy.JobStatusInfo[0];
				List<RaltaDor.IceNet.Domain.BatchProcessing.Service.WebServiceClient.Proxy.JobStatusInfo> output = new List<RaltaDor.IceNet.Domain.BatchProcessing.Service.WebServiceClient.Proxy.JobStatusInfo>();
				for (int i = 0; i < input.Length; i++)
				{
					output.Add(ToWS_JobStatusInfo(input[i]));
				}
				return output.ToArray();
			}
			
			/// <summary> Convert from WS <b>string</b> </summary>
            public static String ToInterface_String(String input)
			{
				return input;
			}
			/// <summary> Convert from IF <b>string</b> </summary>
			public static String ToWS_String(String input)
			{
				return input;
			}
			
			/// <summary> Convert from WS <b>string[]</b> to CLI <b>string[]</b></summary>
			public static String[] ToInterface_Array_String(String[] input)
			{
				// Null becomes an empty array. A non-null array is returned as the same instance,
				// not a copy, so caller and proxy share it.
				if (input == null) return new String[0];
				return input;
			}
			/// <summary> Convert from CLI <b>string[]</b> to WS <b>string[]</b> </summary>
			public static String[] ToWS_Array_String(String[] input)
			{
				// The interface-to-service direction works the same way: a non-null caller array
				// is handed to the proxy as is.
				if (input == null) return new String[0];
				return input;
			}
		}

		#endregion
		//
		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="url">The URL.</param>
		public BatchProcessingServiceWebServiceClient(String url)
		{
			// The field initializer has already created the proxy, so only its endpoint is set
			// here. No request is made until an operation is called.
			m_pProxy.Url = url;
		}

		#region Property AuthenticationTicket

		/// <summary>
		/// Null until set by Login or through the property. Every call passes it to the proxy as an
		/// out argument and stores whatever ticket comes back. Every operation except Login throws
		/// InvalidOperationException while it is null or empty.
		/// </summary>
		private string m_authenticationTicket;

		/// <summary>Gets or sets the Authentication Ticket.</summary>
		public string AuthenticationTicket
		{
			get { return this.m_authenticationTicket; }
			set { this.m_authenticationTicket = value; }
		}

		#endregion

		/// <summary>Gets or sets a value indicating whether to disable HTTP keep alive and reconnect for each SOAP method call.</summary>
		public bool DisableHttpKeepAlive
		{
			// Stored on the proxy and read in GetWebRequest each time a request is built, so
			// toggling it takes effect from the next call.
			get { return m_pProxy.DisableHttpKeepAlive; }
			set { m_pProxy.DisableHttpKeepAlive = value; }
		}

		/// <summary>Gets or sets a value indicating whether to send Expect-100-Continue HTTP header.</summary>
		public bool DisableExpect100Continue
		{
			// Applied through the request's ServicePoint, which is shared by requests to the same
			// endpoint. Setting it can therefore affect other HTTP traffic to that host in the
			// process.
			get { return m_pProxy.DisableExpect100Continue; }
			set { m_pProxy.DisableExpect100Continue = value; }
		}

		/// <summary>
		/// Gets or sets the HTTP proxy used for the SOAP method calls.
		/// </summary>
		public IWebProxy WebProxy
		{
			// Null leaves each request's default proxy in place; GetWebRequest assigns only a
			// non-null value.
			get { return m_pProxy.WebProxy; }
			set { m_pProxy.WebProxy = value; }
		}

		#region Interface Implementation

		/// <summary>
		/// Other modules use this method to acquire exclusive session access.
		/// </summary>
		/// <returns>
		///   <see cref="System.IDisposable"/> object that will automatically release exclusive session access when disposed.
		/// </returns>
		public IDisposable BeginAccess()
		{
			// Always returns null. A using block accepts a null resource and disposes nothing, so
			// callers that wrap this in using still run.
			return null;
		}

		/// <summary>
		/// Helper method that creates common ServiceResult object from web service structure.
		/// </summary>
		/// <param name="sr">The web service result structure.</param>
		/// <returns>The ServiceResult object.</returns>
		public ServiceResult CreateServiceResult(RaltaDor.IceNet.Domain.BatchProcessing.Service.WebServiceClient.Proxy.ServiceResult sr)
		{
			// Copies the proxy result field by field into a new interface object. sr must be
			// non-null; a null here throws inside the caller's try block and becomes a
			// ConnectionError result.
			ServiceResult result = new ServiceResult();

			result.Success = sr.Success;

			// None, NotAuthenticated and NotAuthorized are matched by member and keep their
			// meaning on the interface side.
			switch (sr.ErrorCategory)
			{
				case RaltaDor.IceNet.Domain.BatchProcessing.Service.WebServiceClient.Proxy.ServiceErrorCategory.None:
					result.ErrorCategory = ServiceErrorCategory.None;
					break;
				case RaltaDor.IceNet.Domain.BatchProcessing.Service.WebServiceClient.Proxy.ServiceErrorCategory.NotAuthenticated:
					result.ErrorCategory = ServiceErrorCategory.NotAuthenticated;
					break;
				case RaltaDor.IceNet.Domain.BatchProcessing.Service.WebServiceClient.Proxy.ServiceErrorCategory.NotAuthorized:
					result.ErrorCategory = ServiceErrorCategory.NotAuthorized;
					break;
				// Every other proxy category value collapses to Other, so finer distinctions made
				// by the service do not reach the caller.
				default:
					result.ErrorCategory = ServiceErrorCategory.Other;
					break;
			}

			// Message, details and platform error fields are copied unchanged, nulls included.
			result.ErrorMessage = sr.ErrorMessage;
			result.DeveloperDetails = sr.DeveloperDetails;
			result.PlatformErrorCode = sr.PlatformErrorCode;
			result.PlatformErrorValues = sr.PlatformErrorValues;

			return result;
		}

		/// <summary>
        /// Helper method that creates failed ServiceResult object from exception thrown
		/// by web service call.
		/// </summary>
		/// <param name="e">The exception thrown by service method.</param>
		/// <returns>The ServiceResult object.</returns>
		public ServiceResult CreateServiceResultFailed(Exception e)
		{
			// Every caught exception, whatever its type, is reported as ConnectionError. A
			// transport error and an ArgumentException from an enum mapper look the same to the
			// caller; only DeveloperDetails, which holds e.ToString() with its stack trace, tells
			// them apart.
			return new ServiceResult() {Success = false, ErrorCategory = ServiceErrorCategory.ConnectionError, ErrorMessage = e.Message, DeveloperDetails = e.ToString()};
		}

        /// <summary>
        /// Authenticates the User entered into IceNet Portal.
        /// Method must succeed before any other in sequence of web service calls.
        /// </summary>
        /// <param name="user">The user name.</param>
        /// <param name="password">The user password.</param>
        /// <returns>
        /// Structure carrying the result of web service call. The ServiceResult.Success flag denotes whether the call
        /// has been completed successfully. Sequence of web service calls is internally managed and is subject
        /// to authentication ticket managed by platform.
        /// </returns>
		public ServiceResult Login(String user, String password)
		{
			// Login is the only operation that does not check the ticket first, because it is the
			// call that obtains one.
			LogMethodHeader("Login");
			// Only the user name is logged; the password goes to the proxy but never into the log.
			// A null user and an empty one both log as [].
			LogMethodParams(MethodParametersType.Request, "user", "[" + user + "]");

			// The ticket field is the proxy's out argument, so the ticket the service returns
			// replaces the stored one directly. Unlike the other operations, this one returns from
			// inside both the try and the catch, and its parameters skip the Convert helpers.
			ServiceResult result = null; 

			// A service-side rejection comes back as a result and is logged as a Service failure.
			// Only a thrown exception takes the catch path and is logged as Technical.
			try
			{
				// ws method call
				RaltaDor.IceNet.Domain.BatchProcessing.Service.WebServiceClient.Proxy.ServiceResult wsResult = m_pProxy.Login(user, password, out m_authenticationTicket);

				// result translation
				result = CreateServiceResult(wsResult);

				// log result
				LogServiceResult(result, FailedServiceResultType.Service);

				// return result
				return result;
			}
			catch (Exception e)
			{
				// build exception result structure
				result = CreateServiceResultFailed(e);

				// log result
				LogServiceResult(result, FailedServiceResultType.Technical);

				// return result
				return result;
			}
		}
		/// <summary>
		/// BatchProcessingAppendJobLog
		/// </summary>
		public ServiceResult BatchProcessingAppendJobLog(String queueName, String jobID, String logMessage)
		{
			// Follows the same steps as the other ticketed operations: log the header and inputs,
			// check the ticket, convert, call, translate, log the outcome.
			LogMethodHeader("BatchProcessingAppendJobLog");
			// The full log message is written into the debug log as well as sent to the service.
			LogMethodParams(MethodParametersType.Request, "queueName", "[" + queueName + "]", "jobID", "[" + jobID + "]", "logMessage", "[" + logMessage + "]");

			// The ticket check sits outside the try block, so a missing login reaches the caller
			// as an InvalidOperationException instead of a failed ServiceResult. Every operation
			// except Login does the same.
			if (String.IsNullOrEmpty(m_authenticationTicket)) throw new InvalidOperationException("Invalid web service calls sequence - login first missed.");

			// Both the try path and the catch path assign this before the method returns.
			ServiceResult result = null; 

			// Conversion, the call, translation and logging all run inside the try. An exception
			// from any of them, including one thrown while logging, becomes a ConnectionError
			// result.
			try
			{
				// parameters translation
				String _queueName = Convert.ToWS_String(queueName);
				String _jobID = Convert.ToWS_String(jobID);
				String _logMessage = Convert.ToWS_String(logMessage);

				// ws method call
				RaltaDor.IceNet.Domain.BatchProcessing.Service.WebServiceClient.Proxy.ServiceResult wsResult = m_pProxy.BatchProcessingAppendJobLog(m_authenticationTicket, _queueName, _jobID, _logMessage, out m_authenticationTicket);

				// result translation
				result = CreateServiceResult(wsResult);

				// log result
				LogServiceResult(result, FailedServiceResultType.Service);

				// result is successful - report output parameters
				if (result.Success)
				{
					// Called with no name/value pairs, so LogMethodParams returns at once; on
					// success nothing is logged beyond the result line.
					LogMethodParams(MethodParametersType.Response);
				}
			}
			catch (Exception e)
			{
				// build exception result structure
				result = CreateServiceResultFailed(e);

				// log result
				LogServiceResult(result, FailedServiceResultType.Technical);
			}

			// return result
			return result;
		}
		/// <summary>
		/// BatchProcessingDeleteJob
		/// </summary>
		public ServiceResult BatchProcessingDeleteJob(String queueName, String jobID, JobStatus jobStatus, out Boolean deleteSuccess)
		{
			// Deletes a job from a queue. The caller sees the outcome both in the returned
			// ServiceResult and in the separate deleteSuccess flag.
			LogMethodHeader("BatchProcessingDeleteJob");
			// jobStatus is logged by its enum member name through string concatenation.
			LogMethodParams(MethodParametersType.Request, "queueName", "[" + queueName + "]", "jobID", "[" + jobID + "]", "jobStatus", "[" + jobStatus + "]");

			// The method can leave here by throwing before deleteSuccess is assigned, which C#
			// permits for out parameters.
			if (String.IsNullOrEmpty(m_authenticationTicket)) throw new InvalidOperationException("Invalid web service calls sequence - login first missed.");

			ServiceResult result = null; 
			// Set before the try so the out parameter is a defined false on every path that
			// returns, including service failures and caught exceptions.
			deleteSuccess = false;

			try
			{
				// parameters translation
				String _queueName = Convert.ToWS_String(queueName);
				String _jobID = Convert.ToWS_String(jobID);
				// Local receiver for the proxy's out value. It is copied to the caller only after
				// a successful result.
				Boolean _deleteSuccess = false;
				// Converted before the call, so an unmapped status throws here and the request is
				// never sent.
				RaltaDor.IceNet.Domain.BatchProcessing.Service.WebServiceClient.Proxy.JobStatus _jobStatus = Convert.ToWS_JobStatus(jobStatus);

				// ws method call
				RaltaDor.IceNet.Domain.BatchProcessing.Service.WebServiceClient.Proxy.ServiceResult wsResult = m_pProxy.BatchProcessingDeleteJob(m_authenticationTicket, _queueName, _jobID, _jobStatus, out _deleteSuccess, out m_authenticationTicket);

				// result translation
				if (wsResult.Success)
				{
					// When the service reports failure, deleteSuccess stays false even if the
					// proxy set the local to true.
					deleteSuccess = _deleteSuccess;
				}
				// wsResult.Success has already been read above, so a null proxy result throws
				// there and is caught as a ConnectionError before reaching this translation.
				result = CreateServiceResult(wsResult);

				// log result
				LogServiceResult(result, FailedServiceResultType.Service);

				// result is successful - report output parameters
				if (result.Success)
				{
					// deleteSuccess is logged only on success, as True or False from bool's
					// ToString.
					LogMethodParams(MethodParametersType.Response, "deleteSuccess", "[" + deleteSuccess + "]");
				}
			}
			catch (Exception e)
			{
				// build exception result structure
				result = CreateServiceResultFailed(e);

				// log result
				LogServiceResult(result, FailedServiceResultType.Technical);
			}

			// return result
			return result;
		}
		/// <summary>
		/// BatchProcessingGetJobProperties
		/// </summary>
		public ServiceResult BatchProcessingGetJobProperties(String queueName, String[] jobIDs, out JobProperties[] jobProperties)
		{
			// Fetches properties for several job IDs in one call.
			LogMethodHeader("BatchProcessingGetJobProperties");
			// Arrays are logged by length only, not by contents; a null jobIDs logs as <Array,
			// null>.
			LogMethodParams(MethodParametersType.Request, "queueName", "[" + queueName + "]", "jobIDs", "<Array, " + (jobIDs == null ? "null" : "Length=" + jobIDs.Length) + ">");

			if (String.IsNullOrEmpty(m_authenticationTicket)) throw new InvalidOperationException("Invalid web service calls sequence - login first missed.");

			ServiceResult result = null; 
			// Stays null on failure. On success it is an array, possibly empty, because the
			// converter never returns null.
			jobProperties = null;

			try
			{
				// parameters translation
				RaltaDor.IceNet.Domain.BatchProcessing.Service.WebServiceClient.Proxy.JobProperties[] _jobProperties = null;
				String _queueName = Convert.ToWS_String(queueName);
				// A null jobIDs is sent as an empty array. A non-null array is passed on as the
				// same instance.
				String[] _jobIDs = Convert.ToWS_Array_String(jobIDs);

				// ws method call
				RaltaDor.IceNet.Domain.BatchProcessing.Service.WebServiceClient.Proxy.ServiceResult wsResult = m_pProxy.BatchProcessingGetJobProperties(m_authenticationTicket, _queueName, _jobIDs, out _jobProperties, out m_authenticationTicket);

				// result translation
				if (wsResult.Success)
				{
					// Each element goes through ToInterface_JobProperties. A repeated property key
					// in any job makes Dictionary.Add throw, failing the whole call as a
					// ConnectionError after the stored ticket has already been replaced by the
					// proxy call.
					jobProperties = Convert.ToInterface_Array_JobProperties(_jobProperties);
				}
				result = CreateServiceResult(wsResult);

				// log result
				LogServiceResult(result, FailedServiceResultType.Service);

				// result is successful - report output parameters
				if (result.Success)
				{
					// For example, three returned jobs log as <Array, Length=3>.
					LogMethodParams(MethodParametersType.Response, "jobProperties", "<Array, " + (jobProperties == null ? "null" : "Length=" + jobProperties.Length) + ">");
				}
			}
			catch (Exception e)
			{
				// build exception result structure
				result = CreateServiceResultFailed(e);

				// log result
				LogServiceResult(result, FailedServiceResultType.Technical);
			}

			// return result
			return result;
		}
		/// <summary>
		/// BatchProcessingGetJobQueue
		/// </summary>
		public ServiceResult BatchProcessingGetJobQueue(String queueName, Int32 maxResults, out JobDefinition[] jobDefinitions, out Int32 jobCount)
		{
			// Passes maxResults to the service unchanged and returns both the job definitions and
			// a separate count.
			LogMethodHeader("BatchProcessingGetJobQueue");
			LogMethodParams(MethodParametersType.Request, "queueName", "[" + queueName + "]", "maxResults", "[" + maxResults + "]");

			if (String.IsNullOrEmpty(m_authenticationTicket)) throw new InvalidOperationException("Invalid web service calls sequence - login first missed.");

			ServiceResult result = null; 
			// Both outputs start at null and 0, so a failed call leaves them in a known state.
			jobDefinitions = null;
			jobCount = 0;

			try
			{
				// parameters translation
				Int32 _jobCount = 0;
				// The queue name goes through the identity string converter, so null or empty
				// names reach the service as given.
				String _queueName = Convert.ToWS_String(queueName);
				// maxResults goes through the identity Int32 converter, so zero or negative values
				// reach the service untouched; the service decides how to treat them.
				Int32 _maxResults = Convert.ToWS_Int32(maxResults);
				RaltaDor.IceNet.Domain.BatchProcessing.Service.WebServiceClient.Proxy.JobDefinition[] _jobDefinitions = null;

				// ws method call
				RaltaDor.IceNet.Domain.BatchProcessing.Service.WebServiceClient.Proxy.ServiceResult wsResult = m_pProxy.BatchProcessingGetJobQueue(m_authenticationTicket, _queueName, _maxResults, out _jobDefinitions, out _jobCount, out m_authenticationTicket);

				// result translation
				if (wsResult.Success)
				{
					// Both outputs are copied together and only after the service reports success.
					// jobCount comes from the service and is not derived from the array length.
					jobDefinitions = Convert.ToInterface_Array_JobDefinition(_jobDefinitions);
					jobCount = _jobCount;
				}
				result = CreateServiceResult(wsResult);

				// log result
				LogServiceResult(result, FailedServiceResultType.Service);

				// result is successful - report output parameters
				if (result.Success)
				{
					// For example, ten definitions with a count of 42 log as <Array, Length=10>
					// and [42].
					LogMethodParams(MethodParametersType.Response, "jobDefinitions", "<Array, " + (jobDefinitions == null ? "null" : "Length=" + jobDefinitions.Length) + ">", "jobCount", "[" + jobCount + "]");
				}
			}
			catch (Exception e)
			{
				// build exception result structure
				result = CreateServiceResultFailed(e);

				// log result
				LogServiceResult(result, FailedServiceResultType.Technical);
			}

			// return result
			return result;
		}
		/// <summary>
		/// BatchProcessingGetResultQueue
		/// </summary>
		public ServiceResult BatchProcessingGetResultQueue(String queueName, Int32 maxResults, out JobStatusInfo[] jobDefinitions, out Int32 resultCount)
		{
			// Works like BatchProcessingGetJobQueue but lists JobStatusInfo entries. Its out
			// parameter is named jobDefinitions even though its type is JobStatusInfo[].
			LogMethodHeader("BatchProcessingGetResultQueue");
			LogMethodParams(MethodParametersType.Request, "queueName", "[" + queueName + "]", "maxResults", "[" + maxResults + "]");

			if (String.IsNullOrEmpty(m_authenticationTicket)) throw new InvalidOperationException("Invalid web service calls sequence - login first missed.");

			// Assigned on both the success and exception paths before the method returns.
			ServiceResult result = null; 
			jobDefinitions = null;
			resultCount = 0;

			try
			{
				// parameters translation
				Int32 _resultCount = 0;
				String _queueName = Convert.ToWS_String(queueName);
				Int32 _maxResults = Convert.ToWS_Int32(maxResults);
				// Local receiver for the proxy's out argument. If the service sends nothing it
				// stays null, and the converter then turns it into an empty array.
				RaltaDor.IceNet.Domain.BatchProcessing.Service.WebServiceClient.Proxy.JobStatusInfo[] _jobDefinitions = null;

				// ws method call
				RaltaDor.IceNet.Domain.BatchProcessing.Service.WebServiceClient.Proxy.ServiceResult wsResult = m_pProxy.BatchProcessingGetResultQueue(m_authenticationTicket, _queueName, _maxResults, out _jobDefinitions, out _resultCount, out m_authenticationTicket);

				// result translation
				if (wsResult.Success)
				{
					// Every element passes through three enum mappers, so one unexpected value
					// anywhere fails the whole listing with a ConnectionError result.
					jobDefinitions = Convert.ToInterface_Array_JobStatusInfo(_jobDefinitions);
					// The count is copied only on success; otherwise the caller keeps the 0 set
					// earlier.
					resultCount = _resultCount;
				}
				result = CreateServiceResult(wsResult);

				// log result
				LogServiceResult(result, FailedServiceResultType.Service);

				// result is successful - report output parameters
				if (result.Success)
				{
					// Logs the listing length and the service count side by side, such as <Array,
					// Length=0> and [0] for an empty queue.
					LogMethodParams(MethodParametersType.Response, "jobDefinitions", "<Array, " + (jobDefinitions == null ? "null" : "Length=" + jobDefinitions.Length) + ">", "resultCount", "[" + resultCount + "]");
				}
			}
			catch (Exception e)
			{
				// build exception result structure
				result = CreateServiceResultFailed(e);

				// log result
				LogServiceResult(result, FailedServiceResultType.Technical);
			}

			// return result
			return result;
		}
		/// <summary>
		/// BatchProcessingReadJobLog
		/// </summary>
		public ServiceResult BatchProcessingReadJobLog(String queueName, String jobID, out String jobProperties)
		{
			// Reads the log stored for one job. The text comes back in the out parameter named
			// jobProperties.
			LogMethodHeader("BatchProcessingReadJobLog");
			LogMethodParams(MethodParametersType.Request, "queueName", "[" + queueName + "]", "jobID", "[" + jobID + "]");

			if (String.IsNullOrEmpty(m_authenticationTicket)) throw new InvalidOperationException("Invalid web service calls sequence - login first missed.");

			ServiceResult result = null; 
			// Stays null unless the call succeeds.
			jobProperties = null;

			try
			{
				// parameters translation
				String _jobProperties = null;
				// Queue name and job ID pass through unchanged, so the service alone decides
				// whether they refer to an existing job.
				String _queueName = Convert.ToWS_String(queueName);
				String _jobID = Convert.ToWS_String(jobID);

				// ws method call
				RaltaDor.IceNet.Domain.BatchProcessing.Service.WebServiceClient.Proxy.ServiceResult wsResult = m_pProxy.BatchProcessingReadJobLog(m_authenticationTicket, _queueName, _jobID, out _jobProperties, out m_authenticationTicket);

				// result translation
				if (wsResult.Success)
				{
					// The string is passed through as received, without a Convert helper, so a
					// successful call can still yield null.
					jobProperties = _jobProperties;
				}
				result = CreateServiceResult(wsResult);

				// log result
				LogServiceResult(result, FailedServiceResultType.Service);

				// result is successful - report output parameters
				if (result.Success)
				{
					// The whole log text is written into the debug log inside brackets; null and
					// empty text both show as [].
					LogMethodParams(MethodParametersType.Response, "jobProperties", "[" + jobProperties + "]");
				}
			}
			catch (Exception e)
			{
				// build exception result structure
				result = CreateServiceResultFailed(e);

				// log result
				LogServiceResult(result, FailedServiceResultType.Technical);
			}

			// return result
			return result;
		}
		/// <summary>
		/// BatchProcessingReceiveJob
		/// </summary>
		public ServiceResult BatchProcessingReceiveJob(String queueName, Int32 timeout, out JobDefinition jobDefinition)
		{
			// Asks the service for a job from the queue and passes timeout through unchanged. The
			// unit and waiting behaviour of timeout are up to the service.
			LogMethodHeader("BatchProcessingReceiveJob");
			LogMethodParams(MethodParametersType.Request, "queueName", "[" + queueName + "]", "timeout", "[" + timeout + "]");

			if (String.IsNullOrEmpty(m_authenticationTicket)) throw new InvalidOperationException("Invalid web service calls sequence - login first missed.");

			ServiceResult result = null; 
			// Stays null on failure, so null alone does not tell the caller whether the call
			// failed or simply returned no job.
			jobDefinition = null;

			try
			{
				// parameters translation
				RaltaDor.IceNet.Domain.BatchProcessing.Service.WebServiceClient.Proxy.JobDefinition _jobDefinition = null;
				// Queue name and timeout go through identity converters; only their logging and
				// forwarding happen on this side.
				String _queueName = Convert.ToWS_String(queueName);
				Int32 _timeout = Convert.ToWS_Int32(timeout);

				// ws method call
				RaltaDor.IceNet.Domain.BatchProcessing.Service.WebServiceClient.Proxy.ServiceResult wsResult = m_pProxy.BatchProcessingReceiveJob(m_authenticationTicket, _queueName, _timeout, out _jobDefinition, out m_authenticationTicket);

				// result translation
				if (wsResult.Success)
				{
					// A successful call can still carry a null definition, which
					// ToInterface_JobDefinition passes through as null. Callers need to check both
					// Success and the out value.
					jobDefinition = Convert.ToInterface_JobDefinition(_jobDefinition);
				}
				result = CreateServiceResult(wsResult);

				// log result
				LogServiceResult(result, FailedServiceResultType.Service);

				// result is successful - report output parameters
				if (result.Success)
				{
					// Logs <JobDefinition> when a job arrived and <JobDefinition, null> when none
					// did; the job's contents are not logged.
					LogMethodParams(MethodParametersType.Response, "jobDefinition", "<JobDefinition" + (jobDefinition == null ? ", null" : "") + ">");
				}
			}
			catch (Exception e)
			{
				// build exception result structure
				result = CreateServiceResultFailed(e);

				// log result
				LogServiceResult(result, FailedServiceResultType.Technical);
			}

			// return result
			return result;
		}
		/// <summary>
		/// BatchProcessingReceiveResult
		/// </summary>
		public ServiceResult BatchProcessingReceiveResult(String queueName, String jobID, Boolean checkWaiting, out JobResult jobResult, out JobResultStatus resultStatus)
		{
			// Fetches the result of one job together with its result status; checkWaiting is
			// forwarded unchanged.
			LogMethodHeader("BatchProcessingReceiveResult");
			LogMethodParams(MethodParametersType.Request, "queueName", "[" + queueName + "]", "jobID", "[" + jobID + "]", "checkWaiting", "[" + checkWaiting + "]");

			if (String.IsNullOrEmpty(m_authenticationTicket)) throw new InvalidOperationException("Invalid web service calls sequence - login first missed.");

			ServiceResult result = null; 
			jobResult = null;
			// Starts at NotAvailable, so a failed or throwing call reports NotAvailable together
			// with a null jobResult.
			resultStatus = JobResultStatus.NotAvailable;

			try
			{
				// parameters translation
				RaltaDor.IceNet.Domain.BatchProcessing.Service.WebServiceClient.Proxy.JobResult _jobResult = null;
				// The local also starts at NotAvailable, and the proxy's out argument overwrites
				// it.
				RaltaDor.IceNet.Domain.BatchProcessing.Service.WebServiceClient.Proxy.JobResultStatus _resultStatus = RaltaDor.IceNet.Domain.BatchProcessing.Service.WebServiceClient.Proxy.JobResultStatus.NotAvailable;
				String _queueName = Convert.ToWS_String(queueName);
				String _jobID = Convert.ToWS_String(jobID);
				// The three inputs go through identity converters; only the enums returned by the
				// service can make conversion throw in this operation.
				Boolean _checkWaiting = Convert.ToWS_Boolean(checkWaiting);

				// ws method call
				RaltaDor.IceNet.Domain.BatchProcessing.Service.WebServiceClient.Proxy.ServiceResult wsResult = m_pProxy.BatchProcessingReceiveResult(m_authenticationTicket, _queueName, _jobID, _checkWaiting, out _jobResult, out _resultStatus, out m_authenticationTicket);

				// result translation
				if (wsResult.Success)
				{
					// Result and status are converted in this order. If the status mapper throws
					// after the result has been converted, the catch leaves jobResult already
					// assigned while the returned result is a ConnectionError failure.
					jobResult = Convert.ToInterface_JobResult(_jobResult);
					resultStatus = Convert.ToInterface_JobResultStatus(_resultStatus);
				}
				result = CreateServiceResult(wsResult);

				// log result
				LogServiceResult(result, FailedServiceResultType.Service);

				// result is successful - report output parameters
				if (result.Success)
				{
					// Logs the status by member name, for example [Completed], and marks a missing
					// result as <JobResult, null>.
					LogMethodParams(MethodParametersType.Response, "jobResult", "<JobResult" + (jobResult == null ? ", null" : "") + ">", "resultStatus", "[" + resultStatus + "]");
				}
			}
			catch (Exception e)
			{
				// build exception result structure
				result = CreateServiceResultFailed(e);

				// log result
				LogServiceResult(result, FailedServiceResultType.Technical);
			}

			// return result
			return result;
		}
		/// <summary>
		/// BatchProcessingSetJobProperties
		/// </summary>
		public ServiceResult BatchProcessingSetJobProperties(String queueName, String jobID, Dictionary<String, String> jobProperties)
		{
			// Sends a property dictionary for one job; the dictionary is converted into a proxy
			// pair array before the call.
			LogMethodHeader("BatchProcessingSetJobProperties");
			// Only the dictionary's size is logged, for example <Dictionary, Count=3>, or
			// <Dictionary, null> when it is null.
			LogMethodParams(MethodParametersType.Request, "queueName", "[" + queueName + "]", "jobID", "[" + jobID + "]", "jobProperties", "<Dictionary, " + (jobProperties == null ? "null" : "Count=" + jobProperties.Count) + ">");

			if (String.IsNullOrEmpty(m_authenticationTicket)) throw new InvalidOperationException("Invalid web service calls sequence - login first missed.");

			ServiceResult result = null; 

			try
			{
				// parameters translation
				String _queueName = Convert.ToWS_String(queueName);
				String _jobID = Convert.ToWS_String(jobID);
				// A null dictionary is sent as an empty array, so the service receives zero pairs
				// rather than null.
				RaltaDor.IceNet.Domain.BatchProcessing.Service.WebServiceClient.Proxy.KeyValuePair_String_String[] _jobProperties = Convert.ToWS_Dictionary_String_String(jobProperties);

				// ws method call
				RaltaDor.IceNet.Domain.BatchProcessing.Service.WebServiceClient.Proxy.ServiceResult wsResult = m_pProxy.BatchProcessingSetJobProperties(m_authenticationTicket, _queueName, _jobID, _jobProperties, out m_authenticationTicket);

				// result translation
				result = CreateServiceResult(wsResult);

				// log result
				LogServiceResult(result, FailedServiceResultType.Service);

				// result is successful - report output parameters
				if (result.Success)
				{
					// No output pairs are passed, so this logs nothing.
					LogMethodParams(MethodParametersType.Response);
				}
			}
			catch (Exception e)
			{
				// build exception result structure
				result = CreateServiceResultFailed(e);

				// log result
				LogServiceResult(result, FailedServiceResultType.Technical);
			}

			// return result
			return result;
		}
		/// <summary>
		/// BatchProcessingSubmitJob
		/// </summary>
		public ServiceResult BatchProcessingSubmitJob(String queueName, JobPriority priority, String applicationReference, String createdBy, DateTime createdOn, String description, String serializedData, out String jobID)
		{
			// Submits a new job and returns the ID the service assigns to it.
			LogMethodHeader("BatchProcessingSubmitJob");
			// All seven inputs are logged, including the full serialized data. createdOn is
			// formatted through DateTime's ToString with the current culture.
			LogMethodParams(MethodParametersType.Request, "queueName", "[" + queueName + "]", "priority", "[" + priority + "]", "applicationReference", "[" + applicationReference + "]", "createdBy", "[" + createdBy + "]", "createdOn", "[" + createdOn + "]", "description", "[" + description + "]", "serializedData", "[" + serializedData + "]");

			if (String.IsNullOrEmpty(m_authenticationTicket)) throw new InvalidOperationException("Invalid web service calls sequence - login first missed.");

			ServiceResult result = null; 
			// Stays null unless the service reports success.
			jobID = null;

			try
			{
				// parameters translation
				String _jobID = null;
				String _queueName = Convert.ToWS_String(queueName);
				// Priority is the only argument here whose conversion can throw. An unmapped value
				// stops the submission before the request and is reported as ConnectionError.
				RaltaDor.IceNet.Domain.BatchProcessing.Service.WebServiceClient.Proxy.JobPriority _priority = Convert.ToWS_JobPriority(priority);
				String _applicationReference = Convert.ToWS_String(applicationReference);
				String _createdBy = Convert.ToWS_String(createdBy);
				// createdOn passes through unchanged, including its Kind.
				DateTime _createdOn = Convert.ToWS_DateTime(createdOn);
				String _description = Convert.ToWS_String(description);
				String _serializedData = Convert.ToWS_String(serializedData);

				// ws method call
				RaltaDor.IceNet.Domain.BatchProcessing.Service.WebServiceClient.Proxy.ServiceResult wsResult = m_pProxy.BatchProcessingSubmitJob(m_authenticationTicket, _queueName, _priority, _applicationReference, _createdBy, _createdOn, _description, _serializedData, out _jobID, out m_authenticationTicket);

				// result translation
				if (wsResult.Success)
				{
					// The ID is copied as received, with no check for null or empty.
					jobID = _jobID;
				}
				result = CreateServiceResult(wsResult);

				// log result
				LogServiceResult(result, FailedServiceResultType.Service);

				// result is successful - report output parameters
				if (result.Success)
				{
					// Logs the assigned ID in brackets; a null or empty ID shows as [].
					LogMethodParams(MethodParametersType.Response, "jobID", "[" + jobID + "]");
				}
			}
			catch (Exception e)
			{
				// build exception result structure
				result = CreateServiceResultFailed(e);

				// log result
				LogServiceResult(result, FailedServiceResultType.Technical);
			}

			// return result
			return result;
		}
		/// <summary>
		/// BatchProcessingSubmitResult
		/// </summary>
        public ServiceResult BatchProcessingSubmitResult(String queueName, String jobID, JobCompletionStatus completionStatus, String description, String serializedData)
		{
			// Reports a job's completion status, description and serialized data. Only the
			// ServiceResult and the renewed ticket come back.
			LogMethodHeader("BatchProcessingSubmitResult");
			LogMethodParams(MethodParametersType.Request, "queueName", "[" + queueName + "]", "jobID", "[" + jobID + "]", "completionStatus", "[" + completionStatus + "]", "description", "[" + description + "]", "serializedData", "[" + serializedData + "]");

			if (String.IsNullOrEmpty(m_authenticationTicket)) throw new InvalidOperationException("Invalid web service calls sequence - login first missed.");

			ServiceResult result = null; 

			try
			{
				// parameters translation
				String _queueName = Convert.ToWS_String(queueName);
				String _jobID = Convert.ToWS_String(jobID);
				// The only conversion here that can throw. Values other than Success, Warning and
				// Error stop the submission before the call.
				RaltaDor.IceNet.Domain.BatchProcessing.Service.WebServiceClient.Proxy.JobCompletionStatus _completionStatus = Convert.ToWS_JobCompletionStatus(completionStatus);
				String _description = Convert.ToWS_String(description);
				String _serializedData = Convert.ToWS_String(serializedData);

				// ws method call
				RaltaDor.IceNet.Domain.BatchProcessing.Service.WebServiceClient.Proxy.ServiceResult wsResult = m_pProxy.BatchProcessingSubmitResult(m_authenticationTicket, _queueName, _jobID, _completionStatus, _description, _serializedData, out m_authenticationTicket);

				// result translation
				result = CreateServiceResult(wsResult);

				// log result
				LogServiceResult(result, FailedServiceResultType.Service);

				// result is successful - report output parameters
				if (result.Success)
				{
					// No output pairs are passed, so nothing is logged beyond the result line.
					LogMethodParams(MethodParametersType.Response);
				}
			}
			catch (Exception e)
			{
				// build exception result structure
				result = CreateServiceResultFailed(e);

				// log result
				LogServiceResult(result, FailedServiceResultType.Technical);
			}

			// return result
			return result;
		}
		#endregion
		//
		internal class CustomProxy : BatchProcessingServiceWebService
		{
			//
			// Property DisableHttpKeepAlive
			//
			public bool DisableHttpKeepAlive { get; set; }

			//
			// Property DisableExpect100Continue
			//
			public bool DisableExpect100Continue { get; set; }

			//
			// Property WebProxy
			//
			public IWebProxy WebProxy { get; set; }

			/// <summary>
			/// Called by the SOAP client each time it builds a request. Because the three settings
			/// are read here, changes made through the client apply from the next operation.
			/// </summary>
			protected override WebRequest GetWebRequest(Uri uri)
			{
				// The base creates the request for the proxy's Url. The casts below treat it as an
				// HttpWebRequest and run only when their option is on; with all options off, the
				// request is returned untouched.
				WebRequest r = base.GetWebRequest(uri);
				// With keep-alive off, each call opens a new connection instead of reusing an open
				// one.
				if (DisableHttpKeepAlive)
				{
					((HttpWebRequest)r).KeepAlive = false;
				}
				// The value is set on the shared ServicePoint and only ever set to false here, so
				// turning the option off later does not switch Expect-100 back on for that
				// endpoint.
				if (DisableExpect100Continue)
				{
					((HttpWebRequest)r).ServicePoint.Expect100Continue = false;
				}
				// Only a non-null proxy replaces the request's default. Setting WebProxy back to
				// null leaves later requests on their default proxy.
				if (WebProxy != null)
				{
					((HttpWebRequest)r).Proxy = WebProxy;
				}
				return r;
			}
		}
	}
}
