/*
 * Implements the fulltext service interface by forwarding calls to a web service proxy and
 * translating data between the interface types and the proxy types. Each public service call logs
 * its name and parameters, converts its arguments with the nested Convert class, calls the proxy
 * with the stored authentication ticket, turns the proxy's result into a ServiceResult and logs
 * that result. Any exception raised along the way is caught and returned as a connection-error
 * result instead of being thrown. The ticket is shared state: Login fills it, and each later call
 * sends it and stores the ticket the service hands back. HTTP options set on the client are kept
 * on a CustomProxy subclass, which applies them to every outgoing request.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Net;

using RaltaDor.IceNet.Sdk.Utils;



namespace RaltaDor.IceNet.Domain.Fulltext.Service.WebServiceClient
{
    using RaltaDor.IceNet.Domain.Fulltext.Service.Interface;
	/// <summary>
	/// Each instance holds one proxy and one authentication ticket, so all calls on the same
	/// instance share login state; until Login runs the ticket is null, and that null is what the
	/// other calls send.
	/// </summary>
	public class FulltextServiceWebServiceClient : IFulltextServiceImpl, IFulltextService
	{
		// Log
		protected static readonly RaltaDor.IceNet.Core.Runtime.ILogger s_pLog = LoggingUtils.GetLogger(
			"ic.dm.ft.sv");

		// LogMessage
		public void LogMessage(string msg)
		{
			// Single funnel for output: every other logging helper ends here, so changing the
			// level or target here changes it for the whole class.
			s_pLog.Debug(msg);
		}

		// LogMethodHeader
		public void LogMethodHeader(string method)
		{
			// The prefix tags the line as coming from this web service client and opens the log
			// block for one call.
			LogMessage("Service call (WS): " + method);
		}

		// LogMethodParams
		public void LogMethodParams(MethodParametersType parametersType, params string[] aParams)
		{
			// Expects alternating name/value entries. A null or empty array logs nothing, which is
			// how a response with no out values, as in FulltextSubmitIndexTasks, stays silent.
			if (aParams == default(string[]) || aParams.Length == 0) { return; }
			// Integer division pairs the entries: with 5 entries the loop runs for i = 0 and 1,
			// logging entries (0,1) and (2,3), and the unpaired fifth entry is dropped.
			for (int i = 0; (i < (aParams.Length / 2)); i++)
			{
				string name = aParams[(i * 2)];
				string val = aParams[((i * 2) + 1)];
				if (parametersType == MethodParametersType.Request)
				{
					// {0,-20} left-aligns the name in a 20-character column so values line up
					// across lines; a longer name is not cut, it only pushes its value to the
					// right.
					LogMessage(string.Format("\tRequest:  {0,-20} = {1}", name, val));
				}
				else
				{
					LogMessage(string.Format("\tResponse: {0,-20} = {1}", name, val));
				}
			}
		}

		// LogServiceResult
		public void LogServiceResult(ServiceResult result, FailedServiceResultType errorType)
		{
			// A success writes one line and stops; error details are logged only for failures.
			if (result.Success) { LogMessage("\tResult: Success"); return; }
			// errorType only picks the label: callers pass Service when the proxy returned a
			// failed result and Technical when an exception was caught.
			if (errorType == FailedServiceResultType.Service) 
			{ 
				LogMessage("\tResult: Service Error");
			}
			else
			{
				LogMessage("\tResult: Technical Error");
			}
			LogMessage("\tErrorCategory: " + result.ErrorCategory.ToString());
			LogMessage("\tErrorMessage: " + result.ErrorMessage);
			LogMessage("\tErrorCode: " + result.PlatformErrorCode.ToString());
			// The values are optional; for a null array the loop is skipped, and each present
			// value is logged with its index, e.g. ErrorValue[0], ErrorValue[1].
			if (result.PlatformErrorValues != default(string[]) )
			{
				if (result.PlatformErrorValues.Length > 0)
				{
					for (int i = 0; i < result.PlatformErrorValues.Length; i++)
					{
						LogMessage("\tErrorValue[" + i.ToString() + "]: " + result.PlatformErrorValues[i]);
					}
				}
			}
			LogMessage("\tDeveloperDetails: " + result.DeveloperDetails);
		}

		/// <summary>
		/// Separates failures reported by the remote service from those raised locally while
		/// calling it; used only to label log output.
		/// </summary>
		public enum FailedServiceResultType
		{
			Service,
			Technical
		}

		/// <summary>
		/// Selects the Request or Response label in LogMethodParams.
		/// </summary>
		public enum MethodParametersType
		{
			Request,
			Response
		}

		// CustomProxy
		internal class CustomProxy : Proxy.FulltextServiceWebService
		{
			// Keep-Alive in WebRequests beim Aufruf der WebServices verwenden? (z. B. wegen Bug im JAX-WS Client/Axis Server)
			public bool DisableHttpKeepAlive
			{
				// Read by GetWebRequest each time a request is built, so a change applies from the
				// next call on.
				get;
				set;
			}

			// 100-Continue in WebRequests beim Aufruf der WebServices deaktivieren? (Bug im Enterprise Server 3.9 und 3.10)
			public bool DisableExpect100Continue
			{
				get;
				set;
			}

			// Web-Proxy für Aufruf der WebServices
			public IWebProxy WebProxy
			{
				// Null means no override: the request keeps whatever proxy the base class gave it.
				get;
				set;
			}

			// Accept-Language für Aufruf der Webservices
			public string AcceptLanguage
			{
				// Null or empty leaves the header off.
				get;
				set;
			}

			/// <summary>
			/// Called for each outgoing request; it takes the request from the base class and
			/// adjusts it before returning. Every option casts to HttpWebRequest, so a URL whose
			/// scheme yields another WebRequest type throws InvalidCastException as soon as any
			/// option is set; with all options at their defaults no cast happens.
			/// </summary>
			protected override WebRequest GetWebRequest(Uri uri)
			{
				// The base call builds the request from Url and the client settings; the options
				// below only change it, so anything they don't touch keeps the base values.
				WebRequest req = base.GetWebRequest(uri);

				// Keep-Alive in WebRequests nutzen?
				if (this.DisableHttpKeepAlive)
				{
					((HttpWebRequest)req).KeepAlive = false;
				}

				// 100-Continue in WebRequests deaktivieren?
				// https://stackoverflow.com/questions/566437/http-post-returns-the-error-417-expectation-failed-c-sharp
				if (this.DisableExpect100Continue)
				{
					((HttpWebRequest)req).ServicePoint.Expect100Continue = false;
				}

				// Web-Proxy verwenden
				if (this.WebProxy != default(IWebProxy))
				{
					((HttpWebRequest)req).Proxy = this.WebProxy;
				}

				// Accept-Language verwenden
				if (!string.IsNullOrEmpty(this.AcceptLanguage))
				{
					// http://msdn.microsoft.com/en-us/library/system.net.httpwebrequest.headers.aspx
					((HttpWebRequest)req).Headers.Add("Accept-Language", this.AcceptLanguage);
				}
				
				// Expect100Continue is set on the ServicePoint rather than the request, and
				// HttpWebRequest shares a ServicePoint among requests to the same host, so once
				// turned off it stays off for later requests there; this code never sets it back
				// to true.
				return req;
			}
		}
		// Construct
		public FulltextServiceWebServiceClient(string url)
		{
			// Field initializers run before the constructor body, so m_pProxy already exists here;
			// only the URL is set, and the HTTP options stay at their defaults until the
			// properties below change them.
			m_pProxy.Url = url;
		}

		// Proxy
		private CustomProxy m_pProxy = new CustomProxy();

		/// <summary>
		/// Exposes the same field the service calls read and overwrite, so a ticket set here is
		/// sent by the next call and replaced by whatever that call returns.
		/// </summary>
		public string AuthenticationTicket
		{
			get
			{
				return m_authenticationTicket;
			}
			set
			{
				m_authenticationTicket = value;
			}
		}
		/// <summary>
		/// Starts null; Login and each service call pass it as an out argument, so the proxy writes
		/// the new ticket straight into this field.
		/// </summary>
		private string m_authenticationTicket;

		/// <summary>
		/// Returns the CustomProxy under its base type, so callers can change further proxy
		/// settings directly; those changes act on the same object these calls use.
		/// </summary>
		public Proxy.FulltextServiceWebService Proxy
		{
			get
			{
				return m_pProxy;
			}
		}

		/// <summary>
		/// This and the next three properties forward to m_pProxy and keep no copy, so reading one
		/// returns what CustomProxy holds and setting one affects the next request it builds.
		/// </summary>
		public bool DisableHttpKeepAlive
		{
			get
			{
				return m_pProxy.DisableHttpKeepAlive;
			}
			set
			{
				m_pProxy.DisableHttpKeepAlive = value;
			}
		}

		public bool DisableExpect100Continue
		{
			get
			{
				return m_pProxy.DisableExpect100Continue;
			}
			set
			{
				m_pProxy.DisableExpect100Continue = value;
			}
		}

		/// <summary>
		/// Setting null restores the base class's proxy choice for later requests.
		/// </summary>
		public IWebProxy WebProxy
		{
			get
			{
				return m_pProxy.WebProxy;
			}
			set
			{
				m_pProxy.WebProxy = value;
			}
		}

		public string AcceptLanguage
		{
			get
			{
				return m_pProxy.AcceptLanguage;
			}
			set
			{
				m_pProxy.AcceptLanguage = value;
			}
		}

		#region Convert

		/// <summary>
		/// Maps each type between the interface model and the proxy model in both directions: ToWS_
		/// goes toward the proxy, ToInterface_ comes back. Class objects are rebuilt member by
		/// member, enums are matched value by value, lists become arrays and back, and scalars pass
		/// through unchanged.
		/// </summary>
		internal static class Convert
		{
			// Convert_Array_String
			public static string[] ToInterface_Array_String(string[] input)
			{
				// Null becomes an empty array; any other array is returned as the same instance,
				// not copied, so caller and result share it.
				if (input == default(string[])) { return (new string[] { }); }
				string[] output = input;
				return output;
			}

			public static string[] ToWS_Array_String(string[] input)
			{
				// Same rule toward the proxy: a null ObjTypes or Memberships is sent as an empty
				// array.
				if (input == default(string[])) { return (new string[] { }); }
				string[] output = input;
				return output;
			}
			// Convert_Boolean
			public static bool ToInterface_Boolean(bool input)
			{
				// Identity mapping: bool, DateTime, int, long and string values pass through as
				// they are.
				bool output = input;
				return output;
			}

			public static bool ToWS_Boolean(bool input)
			{
				bool output = input;
				return output;
			}
			// Convert_DateTime
			public static DateTime ToInterface_DateTime(DateTime input)
			{
				// The DateTime value is returned unchanged, including its Kind; no time zone
				// conversion happens here.
				DateTime output = input;
				return output;
			}

			public static DateTime ToWS_DateTime(DateTime input)
			{
				DateTime output = input;
				return output;
			}
			// Convert_FulltextAuthorizationStep
			public static FulltextAuthorizationStep ToInterface_FulltextAuthorizationStep(Proxy.FulltextAuthorizationStep input)
			{
				// The step's members are read directly, so each element of an authorization path
				// must be non-null.
				FulltextAuthorizationStep output = new FulltextAuthorizationStep();
				output.RelTypeName = Convert.ToInterface_String(input.RelTypeName);
				// Direction goes through the enum mapping and throws ArgumentException for a value
				// other than Forward or Reverse.
				output.Direction = Convert.ToInterface_RelDirection(input.Direction);
				return output;
			}

			public static Proxy.FulltextAuthorizationStep ToWS_FulltextAuthorizationStep(FulltextAuthorizationStep input)
			{
				Proxy.FulltextAuthorizationStep output = new Proxy.FulltextAuthorizationStep();
				output.RelTypeName = Convert.ToWS_String(input.RelTypeName);
				output.Direction = Convert.ToWS_RelDirection(input.Direction);
				return output;
			}
			// Convert_FulltextAuthorizationTarget
			public static FulltextAuthorizationTarget ToInterface_FulltextAuthorizationTarget(Proxy.FulltextAuthorizationTarget input)
			{
				// Matched by name rather than cast, so the two enums may number their members
				// differently; a value matching none of the four, such as an out-of-range integer
				// cast to the enum, throws ArgumentException.
				if (input == RaltaDor.IceNet.Domain.Fulltext.Service.WebServiceClient.Proxy.FulltextAuthorizationTarget.None) { return FulltextAuthorizationTarget.None; }
				if (input == RaltaDor.IceNet.Domain.Fulltext.Service.WebServiceClient.Proxy.FulltextAuthorizationTarget.Object) { return FulltextAuthorizationTarget.Object; }
				if (input == RaltaDor.IceNet.Domain.Fulltext.Service.WebServiceClient.Proxy.FulltextAuthorizationTarget.Folder) { return FulltextAuthorizationTarget.Folder; }
				if (input == RaltaDor.IceNet.Domain.Fulltext.Service.WebServiceClient.Proxy.FulltextAuthorizationTarget.Both) { return FulltextAuthorizationTarget.Both; }
				throw (new ArgumentException("Wrong enum value.", "input"));
			}

			/// <summary>
			/// Mirror of the mapping above toward the proxy, with the same exception for unknown
			/// values.
			/// </summary>
			public static Proxy.FulltextAuthorizationTarget ToWS_FulltextAuthorizationTarget(FulltextAuthorizationTarget input)
			{
				if (input == FulltextAuthorizationTarget.None) { return RaltaDor.IceNet.Domain.Fulltext.Service.WebServiceClient.Proxy.FulltextAuthorizationTarget.None; }
				if (input == FulltextAuthorizationTarget.Object) { return RaltaDor.IceNet.Domain.Fulltext.Service.WebServiceClient.Proxy.FulltextAuthorizationTarget.Object; }
				if (input == FulltextAuthorizationTarget.Folder) { return RaltaDor.IceNet.Domain.Fulltext.Service.WebServiceClient.Proxy.FulltextAuthorizationTarget.Folder; }
				if (input == FulltextAuthorizationTarget.Both) { return RaltaDor.IceNet.Domain.Fulltext.Service.WebServiceClient.Proxy.FulltextAuthorizationTarget.Both; }
				throw (new ArgumentException("Wrong enum value.", "input"));
			}
			// Convert_FulltextIndexField
			public static FulltextIndexField ToInterface_FulltextIndexField(Proxy.FulltextIndexField input)
			{
				// Null maps to null; otherwise the four members are copied through their own
				// converters.
				if (input == default(Proxy.FulltextIndexField)) { return default(FulltextIndexField); }
				FulltextIndexField output = new FulltextIndexField();
				// FieldType throws ArgumentException on an unknown value, and that aborts the
				// conversion of the whole item or task containing this field.
				output.FieldType = Convert.ToInterface_FulltextIndexFieldType(input.FieldType);
				output.AttrDefDeclTypeName = Convert.ToInterface_String(input.AttrDefDeclTypeName);
				output.AttrDefName = Convert.ToInterface_String(input.AttrDefName);
				output.Value = Convert.ToInterface_String(input.Value);
				return output;
			}

			public static Proxy.FulltextIndexField ToWS_FulltextIndexField(FulltextIndexField input)
			{
				if (input == default(FulltextIndexField)) { return default(Proxy.FulltextIndexField); }
				Proxy.FulltextIndexField output = new Proxy.FulltextIndexField();
				output.FieldType = Convert.ToWS_FulltextIndexFieldType(input.FieldType);
				output.AttrDefDeclTypeName = Convert.ToWS_String(input.AttrDefDeclTypeName);
				output.AttrDefName = Convert.ToWS_String(input.AttrDefName);
				output.Value = Convert.ToWS_String(input.Value);
				return output;
			}
			// Convert_FulltextIndexFieldType
			public static FulltextIndexFieldType ToInterface_FulltextIndexFieldType(Proxy.FulltextIndexFieldType input)
			{
				// Eight values are listed, in the same order in both directions; a member added to
				// either enum needs a line here and in ToWS_FulltextIndexFieldType, or that value
				// throws.
				if (input == RaltaDor.IceNet.Domain.Fulltext.Service.WebServiceClient.Proxy.FulltextIndexFieldType.Name) { return FulltextIndexFieldType.Name; }
				if (input == RaltaDor.IceNet.Domain.Fulltext.Service.WebServiceClient.Proxy.FulltextIndexFieldType.Description) { return FulltextIndexFieldType.Description; }
				if (input == RaltaDor.IceNet.Domain.Fulltext.Service.WebServiceClient.Proxy.FulltextIndexFieldType.TypeDisplayName) { return FulltextIndexFieldType.TypeDisplayName; }
				if (input == RaltaDor.IceNet.Domain.Fulltext.Service.WebServiceClient.Proxy.FulltextIndexFieldType.CreatedBy) { return FulltextIndexFieldType.CreatedBy; }
				if (input == RaltaDor.IceNet.Domain.Fulltext.Service.WebServiceClient.Proxy.FulltextIndexFieldType.ChangedBy) { return FulltextIndexFieldType.ChangedBy; }
				if (input == RaltaDor.IceNet.Domain.Fulltext.Service.WebServiceClient.Proxy.FulltextIndexFieldType.FolderName) { return FulltextIndexFieldType.FolderName; }
				if (input == RaltaDor.IceNet.Domain.Fulltext.Service.WebServiceClient.Proxy.FulltextIndexFieldType.FileName) { return FulltextIndexFieldType.FileName; }
				if (input == RaltaDor.IceNet.Domain.Fulltext.Service.WebServiceClient.Proxy.FulltextIndexFieldType.Attribute) { return FulltextIndexFieldType.Attribute; }
				throw (new ArgumentException("Wrong enum value.", "input"));
			}

			public static Proxy.FulltextIndexFieldType ToWS_FulltextIndexFieldType(FulltextIndexFieldType input)
			{
				if (input == FulltextIndexFieldType.Name) { return RaltaDor.IceNet.Domain.Fulltext.Service.WebServiceClient.Proxy.FulltextIndexFieldType.Name; }
				if (input == FulltextIndexFieldType.Description) { return RaltaDor.IceNet.Domain.Fulltext.Service.WebServiceClient.Proxy.FulltextIndexFieldType.Description; }
				if (input == FulltextIndexFieldType.TypeDisplayName) { return RaltaDor.IceNet.Domain.Fulltext.Service.WebServiceClient.Proxy.FulltextIndexFieldType.TypeDisplayName; }
				if (input == FulltextIndexFieldType.CreatedBy) { return RaltaDor.IceNet.Domain.Fulltext.Service.WebServiceClient.Proxy.FulltextIndexFieldType.CreatedBy; }
				if (input == FulltextIndexFieldType.ChangedBy) { return RaltaDor.IceNet.Domain.Fulltext.Service.WebServiceClient.Proxy.FulltextIndexFieldType.ChangedBy; }
				if (input == FulltextIndexFieldType.FolderName) { return RaltaDor.IceNet.Domain.Fulltext.Service.WebServiceClient.Proxy.FulltextIndexFieldType.FolderName; }
				if (input == FulltextIndexFieldType.FileName) { return RaltaDor.IceNet.Domain.Fulltext.Service.WebServiceClient.Proxy.FulltextIndexFieldType.FileName; }
				if (input == FulltextIndexFieldType.Attribute) { return RaltaDor.IceNet.Domain.Fulltext.Service.WebServiceClient.Proxy.FulltextIndexFieldType.Attribute; }
				throw (new ArgumentException("Wrong enum value.", "input"));
			}
			// Convert_FulltextIndexItem
			public static FulltextIndexItem ToInterface_FulltextIndexItem(Proxy.FulltextIndexItem input)
			{
				// Null maps to null; otherwise every member is copied through its own converter.
				if (input == default(Proxy.FulltextIndexItem)) { return default(FulltextIndexItem); }
				FulltextIndexItem output = new FulltextIndexItem();
				output.ObjectId = Convert.ToInterface_String(input.ObjectId);
				output.ObjectName = Convert.ToInterface_String(input.ObjectName);
				output.ObjectDescription = Convert.ToInterface_String(input.ObjectDescription);
				output.ObjectType = Convert.ToInterface_String(input.ObjectType);
				output.ObjectTypeDisplayName = Convert.ToInterface_String(input.ObjectTypeDisplayName);
				output.ObjectChangedOn = Convert.ToInterface_DateTime(input.ObjectChangedOn);
				output.FileVersion = Convert.ToInterface_Int64(input.FileVersion);
				output.FileName = Convert.ToInterface_String(input.FileName);
				output.FileContentSize = Convert.ToInterface_Int64(input.FileContentSize);
				output.FileContentUuid = Convert.ToInterface_String(input.FileContentUuid);
				output.AuthorizationTarget = Convert.ToInterface_FulltextAuthorizationTarget(input.AuthorizationTarget);
				// Collection members come back as lists that are never null: a null array from the
				// service becomes an empty list.
				output.AuthorizationPath = Convert.ToInterface_List_FulltextAuthorizationStep(input.AuthorizationPath);
				output.AuthorizationProfiles = Convert.ToInterface_List_String(input.AuthorizationProfiles);
				output.AdditionalFields = Convert.ToInterface_List_FulltextIndexField(input.AdditionalFields);
				return output;
			}

			public static Proxy.FulltextIndexItem ToWS_FulltextIndexItem(FulltextIndexItem input)
			{
				if (input == default(FulltextIndexItem)) { return default(Proxy.FulltextIndexItem); }
				Proxy.FulltextIndexItem output = new Proxy.FulltextIndexItem();
				output.ObjectId = Convert.ToWS_String(input.ObjectId);
				output.ObjectName = Convert.ToWS_String(input.ObjectName);
				output.ObjectDescription = Convert.ToWS_String(input.ObjectDescription);
				output.ObjectType = Convert.ToWS_String(input.ObjectType);
				output.ObjectTypeDisplayName = Convert.ToWS_String(input.ObjectTypeDisplayName);
				output.ObjectChangedOn = Convert.ToWS_DateTime(input.ObjectChangedOn);
				output.FileVersion = Convert.ToWS_Int64(input.FileVersion);
				output.FileName = Convert.ToWS_String(input.FileName);
				output.FileContentSize = Convert.ToWS_Int64(input.FileContentSize);
				output.FileContentUuid = Convert.ToWS_String(input.FileContentUuid);
				// If AuthorizationTarget has an unknown value this throws before the object is
				// returned, so a single bad item fails the conversion of everything that contains
				// it.
				output.AuthorizationTarget = Convert.ToWS_FulltextAuthorizationTarget(input.AuthorizationTarget);
				output.AuthorizationPath = Convert.ToWS_List_FulltextAuthorizationStep(input.AuthorizationPath);
				output.AuthorizationProfiles = Convert.ToWS_List_String(input.AuthorizationProfiles);
				output.AdditionalFields = Convert.ToWS_List_FulltextIndexField(input.AdditionalFields);
				return output;
			}
			// Convert_FulltextIndexItemType
			public static FulltextIndexItemType ToInterface_FulltextIndexItemType(Proxy.FulltextIndexItemType input)
			{
				// Three values, Object, File and FileVersion, are mapped; anything else throws.
				if (input == RaltaDor.IceNet.Domain.Fulltext.Service.WebServiceClient.Proxy.FulltextIndexItemType.Object) { return FulltextIndexItemType.Object; }
				if (input == RaltaDor.IceNet.Domain.Fulltext.Service.WebServiceClient.Proxy.FulltextIndexItemType.File) { return FulltextIndexItemType.File; }
				if (input == RaltaDor.IceNet.Domain.Fulltext.Service.WebServiceClient.Proxy.FulltextIndexItemType.FileVersion) { return FulltextIndexItemType.FileVersion; }
				throw (new ArgumentException("Wrong enum value.", "input"));
			}

			public static Proxy.FulltextIndexItemType ToWS_FulltextIndexItemType(FulltextIndexItemType input)
			{
				if (input == FulltextIndexItemType.Object) { return RaltaDor.IceNet.Domain.Fulltext.Service.WebServiceClient.Proxy.FulltextIndexItemType.Object; }
				if (input == FulltextIndexItemType.File) { return RaltaDor.IceNet.Domain.Fulltext.Service.WebServiceClient.Proxy.FulltextIndexItemType.File; }
				if (input == FulltextIndexItemType.FileVersion) { return RaltaDor.IceNet.Domain.Fulltext.Service.WebServiceClient.Proxy.FulltextIndexItemType.FileVersion; }
				throw (new ArgumentException("Wrong enum value.", "input"));
			}
			// Convert_FulltextIndexTask
			public static FulltextIndexTask ToInterface_FulltextIndexTask(Proxy.FulltextIndexTask input)
			{
				// Null maps to null; otherwise each member is converted in turn.
				if (input == default(Proxy.FulltextIndexTask)) { return default(FulltextIndexTask); }
				FulltextIndexTask output = new FulltextIndexTask();
				// The enum members are converted first; an exception from any of them stops the
				// conversion with no partial result.
				output.TaskType = Convert.ToInterface_FulltextIndexTaskType(input.TaskType);
				output.ItemType = Convert.ToInterface_FulltextIndexItemType(input.ItemType);
				output.ObjectId = Convert.ToInterface_String(input.ObjectId);
				output.FileVersion = Convert.ToInterface_Int64(input.FileVersion);
				output.AuthorizationTarget = Convert.ToInterface_FulltextAuthorizationTarget(input.AuthorizationTarget);
				output.AuthorizationPath = Convert.ToInterface_List_FulltextAuthorizationStep(input.AuthorizationPath);
				output.AuthorizationProfiles = Convert.ToInterface_List_String(input.AuthorizationProfiles);
				// AdditionalText is a single string, separate from the structured AdditionalFields
				// list below.
				output.AdditionalText = Convert.ToInterface_String(input.AdditionalText);
				output.AdditionalFields = Convert.ToInterface_List_FulltextIndexField(input.AdditionalFields);
				return output;
			}

			public static Proxy.FulltextIndexTask ToWS_FulltextIndexTask(FulltextIndexTask input)
			{
				if (input == default(FulltextIndexTask)) { return default(Proxy.FulltextIndexTask); }
				Proxy.FulltextIndexTask output = new Proxy.FulltextIndexTask();
				output.TaskType = Convert.ToWS_FulltextIndexTaskType(input.TaskType);
				output.ItemType = Convert.ToWS_FulltextIndexItemType(input.ItemType);
				output.ObjectId = Convert.ToWS_String(input.ObjectId);
				output.FileVersion = Convert.ToWS_Int64(input.FileVersion);
				output.AuthorizationTarget = Convert.ToWS_FulltextAuthorizationTarget(input.AuthorizationTarget);
				output.AuthorizationPath = Convert.ToWS_List_FulltextAuthorizationStep(input.AuthorizationPath);
				output.AuthorizationProfiles = Convert.ToWS_List_String(input.AuthorizationProfiles);
				output.AdditionalText = Convert.ToWS_String(input.AdditionalText);
				output.AdditionalFields = Convert.ToWS_List_FulltextIndexField(input.AdditionalFields);
				return output;
			}
			// Convert_FulltextIndexTaskType
			public static FulltextIndexTaskType ToInterface_FulltextIndexTaskType(Proxy.FulltextIndexTaskType input)
			{
				// Only Update and Delete are mapped; any other value throws ArgumentException.
				if (input == RaltaDor.IceNet.Domain.Fulltext.Service.WebServiceClient.Proxy.FulltextIndexTaskType.Update) { return FulltextIndexTaskType.Update; }
				if (input == RaltaDor.IceNet.Domain.Fulltext.Service.WebServiceClient.Proxy.FulltextIndexTaskType.Delete) { return FulltextIndexTaskType.Delete; }
				throw (new ArgumentException("Wrong enum value.", "input"));
			}

			public static Proxy.FulltextIndexTaskType ToWS_FulltextIndexTaskType(FulltextIndexTaskType input)
			{
				if (input == FulltextIndexTaskType.Update) { return RaltaDor.IceNet.Domain.Fulltext.Service.WebServiceClient.Proxy.FulltextIndexTaskType.Update; }
				if (input == FulltextIndexTaskType.Delete) { return RaltaDor.IceNet.Domain.Fulltext.Service.WebServiceClient.Proxy.FulltextIndexTaskType.Delete; }
				throw (new ArgumentException("Wrong enum value.", "input"));
			}
			// Convert_FulltextSearchParameters
			public static FulltextSearchParameters ToInterface_FulltextSearchParameters(Proxy.FulltextSearchParameters input)
			{
				if (input == default(Proxy.FulltextSearchParameters)) { return default(FulltextSearchParameters); }
				FulltextSearchParameters output = new FulltextSearchParameters();
				output.QueryString = Convert.ToInterface_String(input.QueryString);
				output.EscapeQueryString = Convert.ToInterface_Boolean(input.EscapeQueryString);
				// Offset and MaxResults are copied as given; no range checks happen in this layer.
				output.Offset = Convert.ToInterface_Int32(input.Offset);
				output.MaxResults = Convert.ToInterface_Int32(input.MaxResults);
				output.RequestPreview = Convert.ToInterface_Boolean(input.RequestPreview);
				output.FragmentLength = Convert.ToInterface_Int32(input.FragmentLength);
				output.FragmentsCount = Convert.ToInterface_Int32(input.FragmentsCount);
				output.ObjTypes = Convert.ToInterface_Array_String(input.ObjTypes);
				output.Memberships = Convert.ToInterface_Array_String(input.Memberships);
				return output;
			}

			public static Proxy.FulltextSearchParameters ToWS_FulltextSearchParameters(FulltextSearchParameters input)
			{
				// A null parameter object is sent to the service as null, while null string arrays
				// inside a non-null one are sent as empty arrays.
				if (input == default(FulltextSearchParameters)) { return default(Proxy.FulltextSearchParameters); }
				Proxy.FulltextSearchParameters output = new Proxy.FulltextSearchParameters();
				output.QueryString = Convert.ToWS_String(input.QueryString);
				output.EscapeQueryString = Convert.ToWS_Boolean(input.EscapeQueryString);
				output.Offset = Convert.ToWS_Int32(input.Offset);
				output.MaxResults = Convert.ToWS_Int32(input.MaxResults);
				output.RequestPreview = Convert.ToWS_Boolean(input.RequestPreview);
				output.FragmentLength = Convert.ToWS_Int32(input.FragmentLength);
				output.FragmentsCount = Convert.ToWS_Int32(input.FragmentsCount);
				output.ObjTypes = Convert.ToWS_Array_String(input.ObjTypes);
				output.Memberships = Convert.ToWS_Array_String(input.Memberships);
				return output;
			}
			// Convert_FulltextSearchResult
			public static FulltextSearchResult ToInterface_FulltextSearchResult(Proxy.FulltextSearchResult input)
			{
				if (input == default(Proxy.FulltextSearchResult)) { return default(FulltextSearchResult); }
				FulltextSearchResult output = new FulltextSearchResult();
				// The nested item goes through its own null check, so a result without an item
				// keeps a null Item.
				output.Item = Convert.ToInterface_FulltextIndexItem(input.Item);
				output.PreviewXml = Convert.ToInterface_String(input.PreviewXml);
				return output;
			}

			public static Proxy.FulltextSearchResult ToWS_FulltextSearchResult(FulltextSearchResult input)
			{
				if (input == default(FulltextSearchResult)) { return default(Proxy.FulltextSearchResult); }
				Proxy.FulltextSearchResult output = new Proxy.FulltextSearchResult();
				output.Item = Convert.ToWS_FulltextIndexItem(input.Item);
				output.PreviewXml = Convert.ToWS_String(input.PreviewXml);
				return output;
			}
			// Convert_Int32
			public static int ToInterface_Int32(int input)
			{
				int output = input;
				return output;
			}

			public static int ToWS_Int32(int input)
			{
				int output = input;
				return output;
			}
			// Convert_Int64
			public static long ToInterface_Int64(long input)
			{
				long output = input;
				return output;
			}

			public static long ToWS_Int64(long input)
			{
				long output = input;
				return output;
			}
			// Convert_List_FulltextAuthorizationStep
			public static List<FulltextAuthorizationStep> ToInterface_List_FulltextAuthorizationStep(Proxy.FulltextAuthorizationStep[] input)
			{
				// Null yields a new empty list, so interface callers can iterate without a null
				// check; otherwise a new list of converted elements is built in the same order.
				if (input == default(Proxy.FulltextAuthorizationStep[])) { return new List<FulltextAuthorizationStep>(); }
				var output = new List<FulltextAuthorizationStep>();
				for (int i = 0; i < input.Length; i++) { output.Add(Convert.ToInterface_FulltextAuthorizationStep(input[i])); }
				return output;
			}

			public static Proxy.FulltextAuthorizationStep[] ToWS_List_FulltextAuthorizationStep(List<FulltextAuthorizationStep> input)
			{
				// Toward the proxy a null list is sent as an empty array, never as null.
				if (input == default(List<FulltextAuthorizationStep>)) { return new Proxy.FulltextAuthorizationStep[] { }; }
				var output = new List<Proxy.FulltextAuthorizationStep>();
				for (int i = 0; i < input.Count; i++) { output.Add(Convert.ToWS_FulltextAuthorizationStep(input[i])); }
				// Built in a List and then copied with ToArray, so the result has exactly
				// input.Count elements.
				return output.ToArray();
			}
			// Convert_List_FulltextIndexField
			public static List<FulltextIndexField> ToInterface_List_FulltextIndexField(Proxy.FulltextIndexField[] input)
			{
				if (input == default(Proxy.FulltextIndexField[])) { return new List<FulltextIndexField>(); }
				var output = new List<FulltextIndexField>();
				// Null entries stay null in the output, because ToInterface_FulltextIndexField
				// passes null through.
				for (int i = 0; i < input.Length; i++) { output.Add(Convert.ToInterface_FulltextIndexField(input[i])); }
				return output;
			}

			public static Proxy.FulltextIndexField[] ToWS_List_FulltextIndexField(List<FulltextIndexField> input)
			{
				if (input == default(List<FulltextIndexField>)) { return new Proxy.FulltextIndexField[] { }; }
				var output = new List<Proxy.FulltextIndexField>();
				for (int i = 0; i < input.Count; i++) { output.Add(Convert.ToWS_FulltextIndexField(input[i])); }
				return output.ToArray();
			}
			// Convert_List_FulltextIndexTask
			public static List<FulltextIndexTask> ToInterface_List_FulltextIndexTask(Proxy.FulltextIndexTask[] input)
			{
				if (input == default(Proxy.FulltextIndexTask[])) { return new List<FulltextIndexTask>(); }
				var output = new List<FulltextIndexTask>();
				for (int i = 0; i < input.Length; i++) { output.Add(Convert.ToInterface_FulltextIndexTask(input[i])); }
				return output;
			}

			public static Proxy.FulltextIndexTask[] ToWS_List_FulltextIndexTask(List<FulltextIndexTask> input)
			{
				if (input == default(List<FulltextIndexTask>)) { return new Proxy.FulltextIndexTask[] { }; }
				var output = new List<Proxy.FulltextIndexTask>();
				// Each task is converted in order; if one task carries an unknown enum value this
				// throws, and since conversion happens before the proxy call, none of the batch is
				// sent.
				for (int i = 0; i < input.Count; i++) { output.Add(Convert.ToWS_FulltextIndexTask(input[i])); }
				return output.ToArray();
			}
			// Convert_List_FulltextSearchResult
			public static List<FulltextSearchResult> ToInterface_List_FulltextSearchResult(Proxy.FulltextSearchResult[] input)
			{
				if (input == default(Proxy.FulltextSearchResult[])) { return new List<FulltextSearchResult>(); }
				var output = new List<FulltextSearchResult>();
				// Null entries stay null, as ToInterface_FulltextSearchResult passes null through.
				for (int i = 0; i < input.Length; i++) { output.Add(Convert.ToInterface_FulltextSearchResult(input[i])); }
				return output;
			}

			public static Proxy.FulltextSearchResult[] ToWS_List_FulltextSearchResult(List<FulltextSearchResult> input)
			{
				if (input == default(List<FulltextSearchResult>)) { return new Proxy.FulltextSearchResult[] { }; }
				var output = new List<Proxy.FulltextSearchResult>();
				for (int i = 0; i < input.Count; i++) { output.Add(Convert.ToWS_FulltextSearchResult(input[i])); }
				return output.ToArray();
			}
			// Convert_List_String
			public static List<string> ToInterface_List_String(string[] input)
			{
				if (input == default(string[])) { return new List<string>(); }
				var output = new List<string>();
				// Strings pass through, so null entries stay null inside the list.
				for (int i = 0; i < input.Length; i++) { output.Add(Convert.ToInterface_String(input[i])); }
				return output;
			}

			public static string[] ToWS_List_String(List<string> input)
			{
				if (input == default(List<string>)) { return new string[] { }; }
				var output = new List<string>();
				// Same element rule toward the proxy: null entries stay null in the array.
				for (int i = 0; i < input.Count; i++) { output.Add(Convert.ToWS_String(input[i])); }
				return output.ToArray();
			}
			// Convert_RelDirection
			public static RelDirection ToInterface_RelDirection(Proxy.RelDirection input)
			{
				// Only Forward and Reverse are mapped; any other value throws ArgumentException.
				if (input == RaltaDor.IceNet.Domain.Fulltext.Service.WebServiceClient.Proxy.RelDirection.Forward) { return RelDirection.Forward; }
				if (input == RaltaDor.IceNet.Domain.Fulltext.Service.WebServiceClient.Proxy.RelDirection.Reverse) { return RelDirection.Reverse; }
				throw (new ArgumentException("Wrong enum value.", "input"));
			}

			public static Proxy.RelDirection ToWS_RelDirection(RelDirection input)
			{
				if (input == RelDirection.Forward) { return RaltaDor.IceNet.Domain.Fulltext.Service.WebServiceClient.Proxy.RelDirection.Forward; }
				if (input == RelDirection.Reverse) { return RaltaDor.IceNet.Domain.Fulltext.Service.WebServiceClient.Proxy.RelDirection.Reverse; }
				throw (new ArgumentException("Wrong enum value.", "input"));
			}
			// Convert_String
			public static string ToInterface_String(string input)
			{
				// Returned as is: null stays null.
				string output = input;
				return output;
			}

			public static string ToWS_String(string input)
			{
				string output = input;
				return output;
			}
		}

		#endregion

		public IDisposable BeginAccess()
		{
			// Returns null, so this client opens no per-access scope; a caller wrapping it in a
			// using statement still works, because using skips Dispose on null.
			return (null);
		}

		#region CreateServiceResult

		public ServiceResult CreateServiceResult(RaltaDor.IceNet.Domain.Fulltext.Service.WebServiceClient.Proxy.ServiceResult sr)
		{
			// Copies the proxy result into the interface type; Success and the error fields are
			// taken over as they are.
			ServiceResult result = new ServiceResult();
			result.Success = sr.Success;
			// Three categories are mapped by name, and every other proxy category becomes Other,
			// so unlike the Convert enum mappings this mapping never throws.
			if (sr.ErrorCategory == RaltaDor.IceNet.Domain.Fulltext.Service.WebServiceClient.Proxy.ServiceErrorCategory.None) { result.ErrorCategory = ServiceErrorCategory.None; }
			else if (sr.ErrorCategory == RaltaDor.IceNet.Domain.Fulltext.Service.WebServiceClient.Proxy.ServiceErrorCategory.NotAuthenticated) { result.ErrorCategory = ServiceErrorCategory.NotAuthenticated; }
			else if (sr.ErrorCategory == RaltaDor.IceNet.Domain.Fulltext.Service.WebServiceClient.Proxy.ServiceErrorCategory.NotAuthorized) { result.ErrorCategory = ServiceErrorCategory.NotAuthorized; }
			else { result.ErrorCategory = ServiceErrorCategory.Other; }
			result.ErrorMessage = sr.ErrorMessage;
			result.DeveloperDetails = sr.DeveloperDetails;
			result.PlatformErrorCode = sr.PlatformErrorCode;
			// The array is assigned, not copied, so the result shares it with the proxy object.
			result.PlatformErrorValues = sr.PlatformErrorValues;
			return result;
		}

		#endregion

		#region CreateServiceResultFailed

		public ServiceResult CreateServiceResultFailed(Exception e)
		{
			// Builds the failure for exceptions thrown on the client side, such as network errors
			// or conversion exceptions from Convert; the category is ConnectionError whatever the
			// exception type.
			ServiceResult result = new ServiceResult();
			result.Success = false;
			result.ErrorCategory = ServiceErrorCategory.ConnectionError;
			// Message gives a short text, while ToString adds the exception type and stack trace
			// for DeveloperDetails; PlatformErrorCode and PlatformErrorValues are not set here.
			result.ErrorMessage = e.Message;
			result.DeveloperDetails = e.ToString();
			return result;
		}

		#endregion

		#region Login

		public ServiceResult Login(string user, string password)
		{
			LogMethodHeader("Login");
			// The user name is logged in brackets so empty or space-padded names are visible, e.g.
			// [ admin]; the password is not logged.
			LogMethodParams(MethodParametersType.Request, new string[] { 
				"user", "[" + user + "]"});
			ServiceResult result = default(ServiceResult);
			try
			{
				// The ticket out argument writes directly into m_authenticationTicket, so a
				// returned ticket is stored for the later calls without further code.
				RaltaDor.IceNet.Domain.Fulltext.Service.WebServiceClient.Proxy.ServiceResult serviceResult = m_pProxy.Login(user, password, out m_authenticationTicket);
				result = CreateServiceResult(serviceResult);
				LogServiceResult(result, FailedServiceResultType.Service);
				return result;
			}
			catch (Exception e)
			{
				// Any exception, including one from the proxy, becomes a ConnectionError result
				// instead of being thrown to the caller.
				result = CreateServiceResultFailed(e);
				LogServiceResult(result, FailedServiceResultType.Technical);
				return result;
			}
		}

		#endregion

		#region FulltextSearch

		public ServiceResult FulltextSearch(FulltextSearchParameters parameters, out List<FulltextSearchResult> searchResults)
		{
			LogMethodHeader("FulltextSearch");
			// Logs only whether parameters is null, not its contents, e.g.
			// <FulltextSearchParameters, null>.
			LogMethodParams(MethodParametersType.Request, new string[] { 
				"parameters", "<FulltextSearchParameters" + ((parameters == default(FulltextSearchParameters)) ? ", null" : "") + ">"});
			ServiceResult result = default(ServiceResult);
			// The out parameter has to be set on every path; it stays null on failures and after
			// exceptions.
			searchResults = default(List<FulltextSearchResult>);
			try
			{
				RaltaDor.IceNet.Domain.Fulltext.Service.WebServiceClient.Proxy.FulltextSearchResult[] searchResults_out = default(RaltaDor.IceNet.Domain.Fulltext.Service.WebServiceClient.Proxy.FulltextSearchResult[]);
				// Converted before the call, so an unknown enum value in the parameters lands in
				// the catch block and nothing is sent.
				var parameters2 = RaltaDor.IceNet.Domain.Fulltext.Service.WebServiceClient.FulltextServiceWebServiceClient.Convert.ToWS_FulltextSearchParameters(parameters);
				// Sends the stored ticket and overwrites the field with the ticket the service
				// returns.
				RaltaDor.IceNet.Domain.Fulltext.Service.WebServiceClient.Proxy.ServiceResult serviceResult = m_pProxy.FulltextSearch(m_authenticationTicket, parameters2, out searchResults_out, out m_authenticationTicket);
				// Results are converted only on success, so a failed call leaves searchResults
				// null even if the service sent an array; a null array on success becomes an empty
				// list.
				if (serviceResult.Success) { searchResults = RaltaDor.IceNet.Domain.Fulltext.Service.WebServiceClient.FulltextServiceWebServiceClient.Convert.ToInterface_List_FulltextSearchResult(searchResults_out); }
				result = CreateServiceResult(serviceResult);
				LogServiceResult(result, FailedServiceResultType.Service);
				// Logs only the number of results, e.g. <List, Count=3>, not their contents.
				if (result.Success) { LogMethodParams(MethodParametersType.Response, new string[] { 
					"searchResults", "<List, " + ((searchResults == default(List<FulltextSearchResult>)) ? "null" : ("Count=" + searchResults.Count.ToString())) + ">"}); }
			}
			catch (Exception e)
			{
				result = CreateServiceResultFailed(e);
				LogServiceResult(result, FailedServiceResultType.Technical);
			}
			// Single return after try/catch, so result is either the mapped service result or the
			// connection-error result.
			return result;
		}

		#endregion

		#region FulltextSubmitIndexTasks

		public ServiceResult FulltextSubmitIndexTasks(List<FulltextIndexTask> tasks)
		{
			LogMethodHeader("FulltextSubmitIndexTasks");
			LogMethodParams(MethodParametersType.Request, new string[] { 
				"tasks", "<List, " + ((tasks == default(List<FulltextIndexTask>)) ? "null" : ("Count=" + tasks.Count.ToString())) + ">"});
			ServiceResult result = default(ServiceResult);
			try
			{
				var tasks2 = RaltaDor.IceNet.Domain.Fulltext.Service.WebServiceClient.FulltextServiceWebServiceClient.Convert.ToWS_List_FulltextIndexTask(tasks);
				// Same ticket handling as in FulltextSearch: the stored ticket goes out and the
				// returned one replaces it.
				RaltaDor.IceNet.Domain.Fulltext.Service.WebServiceClient.Proxy.ServiceResult serviceResult = m_pProxy.FulltextSubmitIndexTasks(m_authenticationTicket, tasks2, out m_authenticationTicket);
				result = CreateServiceResult(serviceResult);
				LogServiceResult(result, FailedServiceResultType.Service);
				// Called with no values: LogMethodParams returns at once for an empty array, so a
				// success logs nothing further.
				if (result.Success) { LogMethodParams(MethodParametersType.Response); }
			}
			catch (Exception e)
			{
				result = CreateServiceResultFailed(e);
				LogServiceResult(result, FailedServiceResultType.Technical);
			}
			// As in FulltextSearch, the caller always gets a ServiceResult back and never an
			// exception from this method.
			return result;
		}

		#endregion
	}
}
