/*
 * Exposes batch hub operations on vaults, jobs, queues and workers through a web service proxy,
 * translating every argument and result between the interface types and the proxy's generated
 * types with the nested Convert class. Each operation logs its name and request arguments,
 * converts its inputs, calls the proxy with the stored authentication ticket, copies outputs back
 * only on success, maps the result with CreateServiceResult and logs it. Any exception on that
 * path becomes a ConnectionError result instead of propagating. The ticket field is shared state:
 * every call sends it and then overwrites it with the ticket the proxy returns. HTTP options
 * forward to CustomProxy, which applies them to each request.
 */
using System;
using System.Net;
using System.Xml.Serialization;
using RaltaDor.IceNet.Domain.BatchHub.Service.Interface;
using RaltaDor.IceNet.Core.Runtime;

using RaltaDor.IceNet.Sdk.Utils;

using System.Collections.Generic;

namespace RaltaDor.IceNet.Domain.BatchHub.Service.WebServiceClient
{
  // Implementation of Web Service Client class
  public class BatchHubServiceWebServiceClient : IBatchHubServiceImpl
  {
    // Logging 
    protected static readonly ILogger s_pLog = LoggingUtils.GetLogger("ic.dm.bt.sv"); 

    // Authentication ticket used for the client-side connection emulation
    private string m_authenticationTicket = null;
    
      
    // Log message
    public void LogMessage(String msg)
    {
      // Every helper below writes through this method at Debug level on the static logger obtained
      // from LoggingUtils. Whether anything appears depends on that logger's configuration, so the
      // call, argument and result lines of every operation can be switched on or off in one place.
      s_pLog.Debug(msg);
    }
      
  
    
    // Log method header for pure WS client
    public void LogMethodHeader(String method)
    {
      // Writes the first log line of each operation, e.g. "Service call (WS): BatchJobSubmit". The
      // request, result and response lines that follow it are indented with a tab, so one call
      // reads as a block in the log.
      String msg = "Service call (WS): " + method + "";
      LogMessage(msg); 
    }
    
    
    
    // Log method parameters in serialized format
    public enum MethodParametersType { Request, Response }
    /// <summary>
    /// aParams is read as alternating name/value pairs, and each pair becomes one line labelled
    /// Request or Response according to parametersType. A null or empty array writes nothing, which
    /// is how operations with no arguments or no outputs still make the same call without producing
    /// lines.
    /// </summary>
    public void LogMethodParams(MethodParametersType parametersType, params String[] aParams)
    {
      if ((aParams == null) || (aParams.Length == 0))
        return;
      
      // Integer division drops an unpaired last element. With five entries the loop runs for i = 0
      // and 1, logs pairs (0,1) and (2,3), and ignores entry 4, so callers must always pass names
      // and values together.
      for (int i=0; i<(aParams.Length / 2); i++)
      {
        // Pair i sits at indexes 2i and 2i+1, so in the argument list each name must come directly
        // before its value. Swapping them would log the value in the name column.
        String name = aParams[i*2];
        String value = aParams[i*2+1];
        if (parametersType == MethodParametersType.Request) 
        {
          // The {0,-20} alignment left-justifies the name in a 20-character field so that values
          // line up across lines. A name longer than 20 characters is written in full and pushes
          // its value to the right; it is not cut off.
          LogMessage(String.Format("\tRequest:  {0,-20} = {1}", name, value));  
        }
        else
        {
          LogMessage(String.Format("\tResponse: {0,-20} = {1}", name, value));  
        }
      }
    }
  
    
  
    // Log service result
    public enum FailedServiceResultType { Service, Technical }
    /// <summary>
    /// On success this writes a single line. On failure it writes a label chosen by errorType and
    /// then the category, message, platform error code, each platform error value and the developer
    /// details. The caller picks errorType: Service when the proxy returned a result, Technical
    /// when an exception was caught. The label therefore records where the failure came from and is
    /// not derived from result itself.
    /// </summary>
    public void LogServiceResult(ServiceResult result, FailedServiceResultType errorType)
    {
      // result must not be null. Every caller passes the object just built by CreateServiceResult
      // or CreateServiceResultFailed, and both of those methods create a new instance on each
      // call.
      if (result.Success == true)
      {
        LogMessage("\tResult: Success"); 
      }
      else
      {
        if (errorType == FailedServiceResultType.Service)
          LogMessage("\tResult: Service Error"); 
        else                                                     
          LogMessage("\tResult: Technical Error"); 
              
        // The category is written by its enum name, e.g. "NotAuthorized". A proxy category without
        // a direct counterpart shows up here as Other, because CreateServiceResult has already
        // collapsed it.
        LogMessage("\tErrorCategory: " + result.ErrorCategory.ToString());
        // String concatenation treats null as empty. A result without a message therefore logs
        // "ErrorMessage: " with nothing after it, and the same applies to DeveloperDetails below.
        LogMessage("\tErrorMessage: " + result.ErrorMessage);
        // This line also runs for exception results. CreateServiceResultFailed does not set
        // PlatformErrorCode, so in that case the logged value is whatever ServiceResult starts
        // with.
        LogMessage("\tErrorCode: " + result.PlatformErrorCode.ToString());
      
        // The null check matters for exception results, because CreateServiceResultFailed never
        // assigns PlatformErrorValues. Each value that is present gets its own indexed line, e.g.
        // ErrorValue[0] and ErrorValue[1] for a two-element array.
        if ((result.PlatformErrorValues != null) && (result.PlatformErrorValues.Length != 0))
          for (int i=0; i<result.PlatformErrorValues.Length; i++)
            LogMessage("\tErrorValue[" + i.ToString() + "]: " + result.PlatformErrorValues[i]);
        
        // For exception results this holds e.ToString(), so the exception type, message, any inner
        // exceptions and the stack trace all reach the debug log.
        LogMessage("\tDeveloperDetails: " + result.DeveloperDetails);
      }
    }
        
    
      
  
    // Internal class wrapping the web service proxy to add custom functionality
    internal class CustomProxy : Proxy.BatchHubServiceWebService  
    {
      /// <summary>
      /// CustomProxy extends the generated proxy so that HTTP settings can be applied to every
      /// request it builds. These four properties hold those settings and are normally set through
      /// the forwarding properties of the outer client. When DisableHttpKeepAlive is true, each
      /// request asks for its connection to be closed after the response instead of being reused.
      /// </summary>
      public bool DisableHttpKeepAlive
      { get; set; }
      
      /// <summary>
      /// When this is true, Expect100Continue is cleared on the request's ServicePoint instead of
      /// on the request itself. A ServicePoint is shared by requests to the same endpoint within
      /// the process, so the change also reaches other requests to that endpoint, including ones
      /// made outside this client.
      /// </summary>
      public bool DisableExpect100Continue
      { get; set; }
      
      /// <summary>
      /// When this is null, the default proxy selection is left in place. A non-null value is
      /// assigned to every request created after it is set. The object is held by reference, so
      /// later changes to it are seen by later calls.
      /// </summary>
      public IWebProxy WebProxy
      { get; set; }
      
      /// <summary>
      /// When this is null or empty, no Accept-Language header is added. Otherwise the text is
      /// added to each request unchanged, e.g. "en-US,en;q=0.8", and is not checked for valid
      /// syntax.
      /// </summary>
      public string AcceptLanguage
      { get; set; }
      
      /// <summary>
      /// The base proxy calls this for each outgoing call, so changing a setting between operations
      /// takes effect on the next call without building a new proxy. The base request is created
      /// first and then adjusted.
      /// </summary>
      protected override WebRequest GetWebRequest(System.Uri uri)
      {
        // Each cast below expects an HttpWebRequest, which is what http and https URLs produce. If
        // any option is enabled while Url uses another scheme, the cast throws
        // InvalidCastException, and the calling operation reports that as a ConnectionError.
        WebRequest pRequest = base.GetWebRequest(uri);
        
        if (DisableHttpKeepAlive == true)
        { ((HttpWebRequest) pRequest).KeepAlive = false; }
        
        // Clearing this flag makes the request send its body at once instead of first waiting for
        // the server's 100 Continue reply. Because the flag sits on the shared ServicePoint,
        // setting the property back to false does not switch it on again; it only stops this
        // method from clearing it.
        if (DisableExpect100Continue == true)
        { ((HttpWebRequest) pRequest).ServicePoint.Expect100Continue = false; }
        
        if (WebProxy != null)
        { ((HttpWebRequest) pRequest).Proxy = WebProxy; }
        
        // IsNullOrEmpty treats both null and "" as "not set", so assigning an empty string is the
        // way to stop sending the header on later calls.
        if (String.IsNullOrEmpty(AcceptLanguage) == false)
        { ((HttpWebRequest) pRequest).Headers.Add("Accept-Language", AcceptLanguage); }
        
        // The adjusted request goes back to the base proxy, which writes the serialized call into
        // it and sends it. No other changes are made to the request here.
        return pRequest;
      }
    }
    /// <summary>
    /// Each client creates exactly one proxy instance together with itself. The URL, the HTTP
    /// settings and every service call go through this one object, so all operations on a client
    /// share one configuration.
    /// </summary>
    private CustomProxy m_pProxy = new CustomProxy();
   
    

    // Web Service Client class constructor
    public BatchHubServiceWebServiceClient(String url)
    {
      // Only the URL is set at construction. The ticket field starts as null, so the first
      // operation sends a null ticket unless AuthenticationTicket is assigned before it.
      m_pProxy.Url = url;
    }
    
    
    // Authentication ticket
    public String AuthenticationTicket
    {
      // Every operation reads this field as its outgoing ticket and passes the same field as the
      // proxy's last out argument. Each completed call therefore replaces it with the ticket the
      // service returned, and reading the property after a call yields that value rather than the
      // one set here.
      set { m_authenticationTicket = value; }
      get { return m_authenticationTicket; }
    }
    
    
    // Access proxy
    public Proxy.BatchHubServiceWebService Proxy
    { get { return m_pProxy; } }
    
    // Keep alive mode
    public bool DisableHttpKeepAlive
    {
      // These forwarding properties store nothing themselves; they read and write the matching
      // CustomProxy properties. GetWebRequest reads those on every request, so a value set between
      // operations applies from the next operation on.
      get { return m_pProxy.DisableHttpKeepAlive; }
      set { m_pProxy.DisableHttpKeepAlive = value; }
    }
    
    // Disable expect 100 mode
    public bool DisableExpect100Continue
    {
      get { return m_pProxy.DisableExpect100Continue; }
      set { m_pProxy.DisableExpect100Continue = value; }
    }
      
    // Use Proxy server
    public IWebProxy WebProxy
    {
      // The IWebProxy instance is stored by reference and handed to each new request. Replacing it
      // affects later calls only, and assigning null restores the default proxy selection from the
      // next call on.
      get { return m_pProxy.WebProxy; }
      set { m_pProxy.WebProxy = value; }
    }
    
    // Specify Accept-Language mode
    public string AcceptLanguage
    {
      // The value is kept as given. GetWebRequest decides per request whether to send it, skipping
      // the header when the value is null or empty.
      get { return m_pProxy.AcceptLanguage; }
      set { m_pProxy.AcceptLanguage = value; }
    }
      
    
    // Grant access to class members for thread safety - WS always returns null 
    public IDisposable BeginAccess()
    { return null; }
    
    
    // Create service result by converting WS types to interface types
    public ServiceResult CreateServiceResult(Proxy.ServiceResult sr)
    {
      // Builds a new interface result from the proxy's result by copying the success flag,
      // message, developer details and platform error fields and translating the category. sr must
      // not be null: a null argument throws NullReferenceException, which the calling operation
      // catches and reports as a ConnectionError.
      ServiceResult pErrorResult;
      pErrorResult = new ServiceResult();
      pErrorResult.Success = sr.Success;
      // Only None, NotAuthenticated and NotAuthorized have direct counterparts here. Every other
      // proxy category maps to Other, so for those cases the exact category the service sent does
      // not reach the caller.
      if (sr.ErrorCategory == WebServiceClient.Proxy.ServiceErrorCategory.None)
        pErrorResult.ErrorCategory = ServiceErrorCategory.None;
      else if (sr.ErrorCategory == WebServiceClient.Proxy.ServiceErrorCategory.NotAuthenticated)
        pErrorResult.ErrorCategory = ServiceErrorCategory.NotAuthenticated;
      else if (sr.ErrorCategory == WebServiceClient.Proxy.ServiceErrorCategory.NotAuthorized)
        pErrorResult.ErrorCategory = ServiceErrorCategory.NotAuthorized;
      else
        pErrorResult.ErrorCategory = ServiceErrorCategory.Other;
      pErrorResult.ErrorMessage = sr.ErrorMessage;
      pErrorResult.DeveloperDetails = sr.DeveloperDetails;
      pErrorResult.PlatformErrorCode = sr.PlatformErrorCode;
      // The array is assigned by reference, not copied, so the returned result and the proxy
      // result share one instance of the error values.
      pErrorResult.PlatformErrorValues = sr.PlatformErrorValues;
      return pErrorResult;
    }
    
    
    // Create failed service result from general exception
    public ServiceResult CreateServiceResultFailed(Exception e)
    {
      // Each operation's catch block uses this, whether the exception came from a converter, the
      // network call, result mapping or logging. ConnectionError therefore covers more than
      // transport failures; an ArgumentException from an enum converter also ends up reported this
      // way.
      ServiceResult pErrorResult = new ServiceResult();
      pErrorResult.Success = false;
      pErrorResult.ErrorCategory = ServiceErrorCategory.ConnectionError;
      // Message gives callers a short text, while DeveloperDetails receives e.ToString(), which
      // adds the exception type, any inner exceptions and the stack trace.
      pErrorResult.ErrorMessage = e.Message;
      pErrorResult.DeveloperDetails = e.ToString();
      return pErrorResult;
    }
    
    
    // Convert routines for transferring data to and from the service proxy
    internal static class Convert
    {
        /// <summary>
        /// Each enum converter compares the input with every named member in turn and returns the
        /// counterpart with the same name. A value matching none of them, such as a number cast to
        /// the enum type, throws ArgumentException for parameter "input". Inside an operation that
        /// exception is caught and returned as a ConnectionError result.
        /// </summary>
        public static AttrValueType ToInterface_AttrValueType(Proxy.AttrValueType input)
        {
            if (input == WebServiceClient.Proxy.AttrValueType.String) { return AttrValueType.String; }
            else if (input == WebServiceClient.Proxy.AttrValueType.Enum) { return AttrValueType.Enum; }
            else if (input == WebServiceClient.Proxy.AttrValueType.Bool) { return AttrValueType.Bool; }
            else if (input == WebServiceClient.Proxy.AttrValueType.Integer) { return AttrValueType.Integer; }
            else if (input == WebServiceClient.Proxy.AttrValueType.Real) { return AttrValueType.Real; }
            else if (input == WebServiceClient.Proxy.AttrValueType.DateTime) { return AttrValueType.DateTime; }
            else { throw new ArgumentException("Wrong enum value.", "input"); }
        }

        /// <summary>
        /// The reverse direction lists the same six members, so any named AttrValueType value makes
        /// a round trip through ToWS and ToInterface unchanged. A member added to only one of the
        /// enums throws here until a branch is added for it.
        /// </summary>
        public static Proxy.AttrValueType ToWS_AttrValueType(AttrValueType input)
        {
            if (input == AttrValueType.String) { return WebServiceClient.Proxy.AttrValueType.String; }
            else if (input == AttrValueType.Enum) { return WebServiceClient.Proxy.AttrValueType.Enum; }
            else if (input == AttrValueType.Bool) { return WebServiceClient.Proxy.AttrValueType.Bool; }
            else if (input == AttrValueType.Integer) { return WebServiceClient.Proxy.AttrValueType.Integer; }
            else if (input == AttrValueType.Real) { return WebServiceClient.Proxy.AttrValueType.Real; }
            else if (input == AttrValueType.DateTime) { return WebServiceClient.Proxy.AttrValueType.DateTime; }
            else { throw new ArgumentException("Wrong enum value.", "input"); }
        }

        /// <summary>
        /// Object converters build a new instance of the target type and fill each field through
        /// its own converter. A null input gives a null output here, so null elements of a vault
        /// array stay null after array conversion instead of throwing.
        /// </summary>
        public static BatchHubVaultInfo ToInterface_BatchHubVaultInfo(Proxy.BatchHubVaultInfo input)
        {
            if (input == null) { return null; }
            return new BatchHubVaultInfo()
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
        /// Only the seven fields listed are set, so any other field of the target type keeps the
        /// value its construction gives it. A new field on either side therefore needs a line here
        /// to be transferred.
        /// </summary>
        public static Proxy.BatchHubVaultInfo ToWS_BatchHubVaultInfo(BatchHubVaultInfo input)
        {
            if (input == null) { return null; }
            return new Proxy.BatchHubVaultInfo()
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
        /// Array converters never return null: a null input yields an empty array, so callers can
        /// read Length without checking. Otherwise every element goes through the element converter
        /// in order, e.g. {a, null, b} gives three entries with the middle one null. An element
        /// converter that throws stops the whole conversion.
        /// </summary>
        public static BatchHubVaultInfo[] ToInterface_Array_BatchHubVaultInfo(Proxy.BatchHubVaultInfo[] input)
        {
            if (input == null) { return new BatchHubVaultInfo[] { }; }
            else
            {
                List<BatchHubVaultInfo> output = new List<BatchHubVaultInfo>();
                for (int i=0; i<input.Length; i++) { output.Add(ToInterface_BatchHubVaultInfo(input[i])); }
                return output.ToArray();
            }
        }

        public static Proxy.BatchHubVaultInfo[] ToWS_Array_BatchHubVaultInfo(BatchHubVaultInfo[] input)
        {
            if (input == null) { return new Proxy.BatchHubVaultInfo[] { }; }
            else
            {
                List<Proxy.BatchHubVaultInfo> output = new List<Proxy.BatchHubVaultInfo>();
                for (int i=0; i<input.Length; i++) { output.Add(ToWS_BatchHubVaultInfo(input[i])); }
                return output.ToArray();
            }
        }

        /// <summary>
        /// Unlike the vault converter, this one has no null check, so a null input throws
        /// NullReferenceException. A null Content is replaced with an empty byte array by
        /// ToInterface_Array_Byte.
        /// </summary>
        public static BatchJobAttachmentCreateInfo ToInterface_BatchJobAttachmentCreateInfo(Proxy.BatchJobAttachmentCreateInfo input)
        {
            return new BatchJobAttachmentCreateInfo()
            {
                Name = ToInterface_String(input.Name), 
                FileName = ToInterface_String(input.FileName), 
                ContentUuid = ToInterface_String(input.ContentUuid), 
                Content = ToInterface_Array_Byte(input.Content), 
            };
        }

        /// <summary>
        /// Used for outgoing attachments. Because there is no null check, BatchJobAddAttachment
        /// called with a null attachment ends in its catch block and returns a ConnectionError
        /// without contacting the service. A null Content is sent as an empty byte array.
        /// </summary>
        public static Proxy.BatchJobAttachmentCreateInfo ToWS_BatchJobAttachmentCreateInfo(BatchJobAttachmentCreateInfo input)
        {
            return new Proxy.BatchJobAttachmentCreateInfo()
            {
                Name = ToWS_String(input.Name), 
                FileName = ToWS_String(input.FileName), 
                ContentUuid = ToWS_String(input.ContentUuid), 
                Content = ToWS_Array_Byte(input.Content), 
            };
        }

        /// <summary>
        /// Since ToInterface_BatchJobAttachmentCreateInfo throws on null, a null element here stops
        /// the conversion with NullReferenceException instead of being passed through as null.
        /// </summary>
        public static BatchJobAttachmentCreateInfo[] ToInterface_Array_BatchJobAttachmentCreateInfo(Proxy.BatchJobAttachmentCreateInfo[] input)
        {
            if (input == null) { return new BatchJobAttachmentCreateInfo[] { }; }
            else
            {
                List<BatchJobAttachmentCreateInfo> output = new List<BatchJobAttachmentCreateInfo>();
                for (int i=0; i<input.Length; i++) { output.Add(ToInterface_BatchJobAttachmentCreateInfo(input[i])); }
                return output.ToArray();
            }
        }

        /// <summary>
        /// BatchJobCreate calls this for its attachments argument. For example, attachments {x,
        /// null} throws at the second element, so BatchJobCreate returns a ConnectionError result
        /// and sends nothing; a null array is sent as empty.
        /// </summary>
        public static Proxy.BatchJobAttachmentCreateInfo[] ToWS_Array_BatchJobAttachmentCreateInfo(BatchJobAttachmentCreateInfo[] input)
        {
            if (input == null) { return new Proxy.BatchJobAttachmentCreateInfo[] { }; }
            else
            {
                List<Proxy.BatchJobAttachmentCreateInfo> output = new List<Proxy.BatchJobAttachmentCreateInfo>();
                for (int i=0; i<input.Length; i++) { output.Add(ToWS_BatchJobAttachmentCreateInfo(input[i])); }
                return output.ToArray();
            }
        }

        /// <summary>
        /// This converter has no null check either. BatchJobGetAttachments converts every element
        /// the service returns, so a null element in that array causes a NullReferenceException
        /// that the operation reports as a ConnectionError, even though the service call succeeded.
        /// </summary>
        public static BatchJobAttachmentInfo ToInterface_BatchJobAttachmentInfo(Proxy.BatchJobAttachmentInfo input)
        {
            return new BatchJobAttachmentInfo()
            {
                Name = ToInterface_String(input.Name), 
                FileName = ToInterface_String(input.FileName), 
                ContentSize = ToInterface_Int64(input.ContentSize), 
                VaultName = ToInterface_String(input.VaultName), 
            };
        }

        public static Proxy.BatchJobAttachmentInfo ToWS_BatchJobAttachmentInfo(BatchJobAttachmentInfo input)
        {
            return new Proxy.BatchJobAttachmentInfo()
            {
                Name = ToWS_String(input.Name), 
                FileName = ToWS_String(input.FileName), 
                ContentSize = ToWS_Int64(input.ContentSize), 
                VaultName = ToWS_String(input.VaultName), 
            };
        }

        public static BatchJobAttachmentInfo[] ToInterface_Array_BatchJobAttachmentInfo(Proxy.BatchJobAttachmentInfo[] input)
        {
            if (input == null) { return new BatchJobAttachmentInfo[] { }; }
            else
            {
                List<BatchJobAttachmentInfo> output = new List<BatchJobAttachmentInfo>();
                for (int i=0; i<input.Length; i++) { output.Add(ToInterface_BatchJobAttachmentInfo(input[i])); }
                return output.ToArray();
            }
        }

        public static Proxy.BatchJobAttachmentInfo[] ToWS_Array_BatchJobAttachmentInfo(BatchJobAttachmentInfo[] input)
        {
            if (input == null) { return new Proxy.BatchJobAttachmentInfo[] { }; }
            else
            {
                List<Proxy.BatchJobAttachmentInfo> output = new List<Proxy.BatchJobAttachmentInfo>();
                for (int i=0; i<input.Length; i++) { output.Add(ToWS_BatchJobAttachmentInfo(input[i])); }
                return output.ToArray();
            }
        }

        /// <summary>
        /// The four statuses map by name, not by numeric value, so the two enums do not need to
        /// share underlying numbers. Adding a member to either enum needs a new branch, or that
        /// value throws ArgumentException.
        /// </summary>
        public static BatchJobCompletionStatus ToInterface_BatchJobCompletionStatus(Proxy.BatchJobCompletionStatus input)
        {
            if (input == WebServiceClient.Proxy.BatchJobCompletionStatus.NotCompleted) { return BatchJobCompletionStatus.NotCompleted; }
            else if (input == WebServiceClient.Proxy.BatchJobCompletionStatus.Success) { return BatchJobCompletionStatus.Success; }
            else if (input == WebServiceClient.Proxy.BatchJobCompletionStatus.Warning) { return BatchJobCompletionStatus.Warning; }
            else if (input == WebServiceClient.Proxy.BatchJobCompletionStatus.Error) { return BatchJobCompletionStatus.Error; }
            else { throw new ArgumentException("Wrong enum value.", "input"); }
        }

        public static Proxy.BatchJobCompletionStatus ToWS_BatchJobCompletionStatus(BatchJobCompletionStatus input)
        {
            if (input == BatchJobCompletionStatus.NotCompleted) { return WebServiceClient.Proxy.BatchJobCompletionStatus.NotCompleted; }
            else if (input == BatchJobCompletionStatus.Success) { return WebServiceClient.Proxy.BatchJobCompletionStatus.Success; }
            else if (input == BatchJobCompletionStatus.Warning) { return WebServiceClient.Proxy.BatchJobCompletionStatus.Warning; }
            else if (input == BatchJobCompletionStatus.Error) { return WebServiceClient.Proxy.BatchJobCompletionStatus.Error; }
            else { throw new ArgumentException("Wrong enum value.", "input"); }
        }

        /// <summary>
        /// The eight constraint kinds map by name. This converter is applied to the four
        /// constraint-type fields of BatchJobFilterInfo and to the ConstraintType of each
        /// BatchJobFilterPropertyInfo.
        /// </summary>
        public static BatchJobFilterConstraintType ToInterface_BatchJobFilterConstraintType(Proxy.BatchJobFilterConstraintType input)
        {
            if (input == WebServiceClient.Proxy.BatchJobFilterConstraintType.Equal) { return BatchJobFilterConstraintType.Equal; }
            else if (input == WebServiceClient.Proxy.BatchJobFilterConstraintType.NotEqual) { return BatchJobFilterConstraintType.NotEqual; }
            else if (input == WebServiceClient.Proxy.BatchJobFilterConstraintType.Like) { return BatchJobFilterConstraintType.Like; }
            else if (input == WebServiceClient.Proxy.BatchJobFilterConstraintType.Between) { return BatchJobFilterConstraintType.Between; }
            else if (input == WebServiceClient.Proxy.BatchJobFilterConstraintType.Less) { return BatchJobFilterConstraintType.Less; }
            else if (input == WebServiceClient.Proxy.BatchJobFilterConstraintType.LessEqual) { return BatchJobFilterConstraintType.LessEqual; }
            else if (input == WebServiceClient.Proxy.BatchJobFilterConstraintType.Greater) { return BatchJobFilterConstraintType.Greater; }
            else if (input == WebServiceClient.Proxy.BatchJobFilterConstraintType.GreaterEqual) { return BatchJobFilterConstraintType.GreaterEqual; }
            else { throw new ArgumentException("Wrong enum value.", "input"); }
        }

        public static Proxy.BatchJobFilterConstraintType ToWS_BatchJobFilterConstraintType(BatchJobFilterConstraintType input)
        {
            if (input == BatchJobFilterConstraintType.Equal) { return WebServiceClient.Proxy.BatchJobFilterConstraintType.Equal; }
            else if (input == BatchJobFilterConstraintType.NotEqual) { return WebServiceClient.Proxy.BatchJobFilterConstraintType.NotEqual; }
            else if (input == BatchJobFilterConstraintType.Like) { return WebServiceClient.Proxy.BatchJobFilterConstraintType.Like; }
            else if (input == BatchJobFilterConstraintType.Between) { return WebServiceClient.Proxy.BatchJobFilterConstraintType.Between; }
            else if (input == BatchJobFilterConstraintType.Less) { return WebServiceClient.Proxy.BatchJobFilterConstraintType.Less; }
            else if (input == BatchJobFilterConstraintType.LessEqual) { return WebServiceClient.Proxy.BatchJobFilterConstraintType.LessEqual; }
            else if (input == BatchJobFilterConstraintType.Greater) { return WebServiceClient.Proxy.BatchJobFilterConstraintType.Greater; }
            else if (input == BatchJobFilterConstraintType.GreaterEqual) { return WebServiceClient.Proxy.BatchJobFilterConstraintType.GreaterEqual; }
            else { throw new ArgumentException("Wrong enum value.", "input"); }
        }

        /// <summary>
        /// Every field is copied whether or not its Filter flag is set. DateTime fields are copied
        /// as values, Kind included, with no time-zone conversion. A null Properties array becomes
        /// empty, and a null filter stays null.
        /// </summary>
        public static BatchJobFilterInfo ToInterface_BatchJobFilterInfo(Proxy.BatchJobFilterInfo input)
        {
            if (input == null) { return null; }
            return new BatchJobFilterInfo()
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
        /// This is the direction used by BatchJobGetList and BatchJobQuery. Every enum field is
        /// converted even when its Filter flag is false: the four constraint types, Status,
        /// CompletionStatus, Priority and PriorityUpper. Each of them must therefore hold a named
        /// value, or the whole filter fails with ArgumentException before any request is made.
        /// </summary>
        public static Proxy.BatchJobFilterInfo ToWS_BatchJobFilterInfo(BatchJobFilterInfo input)
        {
            if (input == null) { return null; }
            return new Proxy.BatchJobFilterInfo()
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
        /// This converter has no null check, so a null entry in the properties list of an incoming
        /// filter throws NullReferenceException.
        /// </summary>
        public static BatchJobFilterPropertyInfo ToInterface_BatchJobFilterPropertyInfo(Proxy.BatchJobFilterPropertyInfo input)
        {
            return new BatchJobFilterPropertyInfo()
            {
                PropertyName = ToInterface_String(input.PropertyName), 
                ConstraintType = ToInterface_BatchJobFilterConstraintType(input.ConstraintType), 
                PropertyValue = ToInterface_String(input.PropertyValue), 
                PropertyValueUpper = ToInterface_String(input.PropertyValueUpper), 
            };
        }

        /// <summary>
        /// Applied to each element of BatchJobFilterInfo.Properties when a filter is sent. A null
        /// element throws NullReferenceException, and an undefined ConstraintType throws
        /// ArgumentException; either one makes the query operation return a ConnectionError.
        /// </summary>
        public static Proxy.BatchJobFilterPropertyInfo ToWS_BatchJobFilterPropertyInfo(BatchJobFilterPropertyInfo input)
        {
            return new Proxy.BatchJobFilterPropertyInfo()
            {
                PropertyName = ToWS_String(input.PropertyName), 
                ConstraintType = ToWS_BatchJobFilterConstraintType(input.ConstraintType), 
                PropertyValue = ToWS_String(input.PropertyValue), 
                PropertyValueUpper = ToWS_String(input.PropertyValueUpper), 
            };
        }

        public static BatchJobFilterPropertyInfo[] ToInterface_Array_BatchJobFilterPropertyInfo(Proxy.BatchJobFilterPropertyInfo[] input)
        {
            if (input == null) { return new BatchJobFilterPropertyInfo[] { }; }
            else
            {
                List<BatchJobFilterPropertyInfo> output = new List<BatchJobFilterPropertyInfo>();
                for (int i=0; i<input.Length; i++) { output.Add(ToInterface_BatchJobFilterPropertyInfo(input[i])); }
                return output.ToArray();
            }
        }

        public static Proxy.BatchJobFilterPropertyInfo[] ToWS_Array_BatchJobFilterPropertyInfo(BatchJobFilterPropertyInfo[] input)
        {
            if (input == null) { return new Proxy.BatchJobFilterPropertyInfo[] { }; }
            else
            {
                List<Proxy.BatchJobFilterPropertyInfo> output = new List<Proxy.BatchJobFilterPropertyInfo>();
                for (int i=0; i<input.Length; i++) { output.Add(ToWS_BatchJobFilterPropertyInfo(input[i])); }
                return output.ToArray();
            }
        }

        /// <summary>
        /// This converter tolerates null. That matters for BatchJobCreate, BatchJobGetDetails and
        /// BatchJobReceive: a successful call that returns no job info gives the caller a null job
        /// instead of an exception. Priority, Status and CompletionStatus must still be named
        /// values when a job is present.
        /// </summary>
        public static BatchJobInfo ToInterface_BatchJobInfo(Proxy.BatchJobInfo input)
        {
            if (input == null) { return null; }
            return new BatchJobInfo()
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

        public static Proxy.BatchJobInfo ToWS_BatchJobInfo(BatchJobInfo input)
        {
            if (input == null) { return null; }
            return new Proxy.BatchJobInfo()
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

        public static BatchJobInfo[] ToInterface_Array_BatchJobInfo(Proxy.BatchJobInfo[] input)
        {
            if (input == null) { return new BatchJobInfo[] { }; }
            else
            {
                List<BatchJobInfo> output = new List<BatchJobInfo>();
                for (int i=0; i<input.Length; i++) { output.Add(ToInterface_BatchJobInfo(input[i])); }
                return output.ToArray();
            }
        }

        public static Proxy.BatchJobInfo[] ToWS_Array_BatchJobInfo(BatchJobInfo[] input)
        {
            if (input == null) { return new Proxy.BatchJobInfo[] { }; }
            else
            {
                List<Proxy.BatchJobInfo> output = new List<Proxy.BatchJobInfo>();
                for (int i=0; i<input.Length; i++) { output.Add(ToWS_BatchJobInfo(input[i])); }
                return output.ToArray();
            }
        }

        /// <summary>
        /// The five levels map by name. BatchJobCreate and BatchJobReprioritize convert their
        /// priority argument through ToWS_BatchJobPriority, so an undefined value fails before any
        /// request is sent.
        /// </summary>
        public static BatchJobPriority ToInterface_BatchJobPriority(Proxy.BatchJobPriority input)
        {
            if (input == WebServiceClient.Proxy.BatchJobPriority.VeryLow) { return BatchJobPriority.VeryLow; }
            else if (input == WebServiceClient.Proxy.BatchJobPriority.Low) { return BatchJobPriority.Low; }
            else if (input == WebServiceClient.Proxy.BatchJobPriority.Normal) { return BatchJobPriority.Normal; }
            else if (input == WebServiceClient.Proxy.BatchJobPriority.High) { return BatchJobPriority.High; }
            else if (input == WebServiceClient.Proxy.BatchJobPriority.VeryHigh) { return BatchJobPriority.VeryHigh; }
            else { throw new ArgumentException("Wrong enum value.", "input"); }
        }

        public static Proxy.BatchJobPriority ToWS_BatchJobPriority(BatchJobPriority input)
        {
            if (input == BatchJobPriority.VeryLow) { return WebServiceClient.Proxy.BatchJobPriority.VeryLow; }
            else if (input == BatchJobPriority.Low) { return WebServiceClient.Proxy.BatchJobPriority.Low; }
            else if (input == BatchJobPriority.Normal) { return WebServiceClient.Proxy.BatchJobPriority.Normal; }
            else if (input == BatchJobPriority.High) { return WebServiceClient.Proxy.BatchJobPriority.High; }
            else if (input == BatchJobPriority.VeryHigh) { return WebServiceClient.Proxy.BatchJobPriority.VeryHigh; }
            else { throw new ArgumentException("Wrong enum value.", "input"); }
        }

        /// <summary>
        /// Value is carried as a string whatever ValueType says, and neither is checked against the
        /// other. For example, ValueType Integer with Value "abc" passes through unchanged in both
        /// directions. IsValueAssigned is copied as its own flag.
        /// </summary>
        public static BatchJobPropertyInfo ToInterface_BatchJobPropertyInfo(Proxy.BatchJobPropertyInfo input)
        {
            if (input == null) { return null; }
            return new BatchJobPropertyInfo()
            {
                Name = ToInterface_String(input.Name), 
                DisplayName = ToInterface_String(input.DisplayName), 
                ValueType = ToInterface_AttrValueType(input.ValueType), 
                Value = ToInterface_String(input.Value), 
                IsValueAssigned = ToInterface_Boolean(input.IsValueAssigned), 
            };
        }

        public static Proxy.BatchJobPropertyInfo ToWS_BatchJobPropertyInfo(BatchJobPropertyInfo input)
        {
            if (input == null) { return null; }
            return new Proxy.BatchJobPropertyInfo()
            {
                Name = ToWS_String(input.Name), 
                DisplayName = ToWS_String(input.DisplayName), 
                ValueType = ToWS_AttrValueType(input.ValueType), 
                Value = ToWS_String(input.Value), 
                IsValueAssigned = ToWS_Boolean(input.IsValueAssigned), 
            };
        }

        public static BatchJobPropertyInfo[] ToInterface_Array_BatchJobPropertyInfo(Proxy.BatchJobPropertyInfo[] input)
        {
            if (input == null) { return new BatchJobPropertyInfo[] { }; }
            else
            {
                List<BatchJobPropertyInfo> output = new List<BatchJobPropertyInfo>();
                for (int i=0; i<input.Length; i++) { output.Add(ToInterface_BatchJobPropertyInfo(input[i])); }
                return output.ToArray();
            }
        }

        public static Proxy.BatchJobPropertyInfo[] ToWS_Array_BatchJobPropertyInfo(BatchJobPropertyInfo[] input)
        {
            if (input == null) { return new Proxy.BatchJobPropertyInfo[] { }; }
            else
            {
                List<Proxy.BatchJobPropertyInfo> output = new List<Proxy.BatchJobPropertyInfo>();
                for (int i=0; i<input.Length; i++) { output.Add(ToWS_BatchJobPropertyInfo(input[i])); }
                return output.ToArray();
            }
        }

        /// <summary>
        /// SortPriority is copied as a plain int without a range check, and SortOrder must be
        /// Ascending or Descending. FieldType must be one of the fourteen named query field types.
        /// </summary>
        public static BatchJobQueryFieldInfo ToInterface_BatchJobQueryFieldInfo(Proxy.BatchJobQueryFieldInfo input)
        {
            if (input == null) { return null; }
            return new BatchJobQueryFieldInfo()
            {
                FieldType = ToInterface_BatchJobQueryFieldType(input.FieldType), 
                PropertyName = ToInterface_String(input.PropertyName), 
                SortPriority = ToInterface_Int32(input.SortPriority), 
                SortOrder = ToInterface_SortOrder(input.SortOrder), 
            };
        }

        public static Proxy.BatchJobQueryFieldInfo ToWS_BatchJobQueryFieldInfo(BatchJobQueryFieldInfo input)
        {
            if (input == null) { return null; }
            return new Proxy.BatchJobQueryFieldInfo()
            {
                FieldType = ToWS_BatchJobQueryFieldType(input.FieldType), 
                PropertyName = ToWS_String(input.PropertyName), 
                SortPriority = ToWS_Int32(input.SortPriority), 
                SortOrder = ToWS_SortOrder(input.SortOrder), 
            };
        }

        public static BatchJobQueryFieldInfo[] ToInterface_Array_BatchJobQueryFieldInfo(Proxy.BatchJobQueryFieldInfo[] input)
        {
            if (input == null) { return new BatchJobQueryFieldInfo[] { }; }
            else
            {
                List<BatchJobQueryFieldInfo> output = new List<BatchJobQueryFieldInfo>();
                for (int i=0; i<input.Length; i++) { output.Add(ToInterface_BatchJobQueryFieldInfo(input[i])); }
                return output.ToArray();
            }
        }

        public static Proxy.BatchJobQueryFieldInfo[] ToWS_Array_BatchJobQueryFieldInfo(BatchJobQueryFieldInfo[] input)
        {
            if (input == null) { return new Proxy.BatchJobQueryFieldInfo[] { }; }
            else
            {
                List<Proxy.BatchJobQueryFieldInfo> output = new List<Proxy.BatchJobQueryFieldInfo>();
                for (int i=0; i<input.Length; i++) { output.Add(ToWS_BatchJobQueryFieldInfo(input[i])); }
                return output.ToArray();
            }
        }

        /// <summary>
        /// Fourteen field kinds map one to one by name. An undefined value in any requested field
        /// makes the whole fields array fail in ToWS_Array_BatchJobQueryFieldInfo.
        /// </summary>
        public static BatchJobQueryFieldType ToInterface_BatchJobQueryFieldType(Proxy.BatchJobQueryFieldType input)
        {
            if (input == WebServiceClient.Proxy.BatchJobQueryFieldType.Id) { return BatchJobQueryFieldType.Id; }
            else if (input == WebServiceClient.Proxy.BatchJobQueryFieldType.Description) { return BatchJobQueryFieldType.Description; }
            else if (input == WebServiceClient.Proxy.BatchJobQueryFieldType.QueueName) { return BatchJobQueryFieldType.QueueName; }
            else if (input == WebServiceClient.Proxy.BatchJobQueryFieldType.Lane) { return BatchJobQueryFieldType.Lane; }
            else if (input == WebServiceClient.Proxy.BatchJobQueryFieldType.Priority) { return BatchJobQueryFieldType.Priority; }
            else if (input == WebServiceClient.Proxy.BatchJobQueryFieldType.Status) { return BatchJobQueryFieldType.Status; }
            else if (input == WebServiceClient.Proxy.BatchJobQueryFieldType.CompletionStatus) { return BatchJobQueryFieldType.CompletionStatus; }
            else if (input == WebServiceClient.Proxy.BatchJobQueryFieldType.ProcessingExpired) { return BatchJobQueryFieldType.ProcessingExpired; }
            else if (input == WebServiceClient.Proxy.BatchJobQueryFieldType.SubmittedBy) { return BatchJobQueryFieldType.SubmittedBy; }
            else if (input == WebServiceClient.Proxy.BatchJobQueryFieldType.SubmittedOn) { return BatchJobQueryFieldType.SubmittedOn; }
            else if (input == WebServiceClient.Proxy.BatchJobQueryFieldType.ScheduledOn) { return BatchJobQueryFieldType.ScheduledOn; }
            else if (input == WebServiceClient.Proxy.BatchJobQueryFieldType.ProcessedBy) { return BatchJobQueryFieldType.ProcessedBy; }
            else if (input == WebServiceClient.Proxy.BatchJobQueryFieldType.CompletedOn) { return BatchJobQueryFieldType.CompletedOn; }
            else if (input == WebServiceClient.Proxy.BatchJobQueryFieldType.Property) { return BatchJobQueryFieldType.Property; }
            else { throw new ArgumentException("Wrong enum value.", "input"); }
        }

        public static Proxy.BatchJobQueryFieldType ToWS_BatchJobQueryFieldType(BatchJobQueryFieldType input)
        {
            if (input == BatchJobQueryFieldType.Id) { return WebServiceClient.Proxy.BatchJobQueryFieldType.Id; }
            else if (input == BatchJobQueryFieldType.Description) { return WebServiceClient.Proxy.BatchJobQueryFieldType.Description; }
            else if (input == BatchJobQueryFieldType.QueueName) { return WebServiceClient.Proxy.BatchJobQueryFieldType.QueueName; }
            else if (input == BatchJobQueryFieldType.Lane) { return WebServiceClient.Proxy.BatchJobQueryFieldType.Lane; }
            else if (input == BatchJobQueryFieldType.Priority) { return WebServiceClient.Proxy.BatchJobQueryFieldType.Priority; }
            else if (input == BatchJobQueryFieldType.Status) { return WebServiceClient.Proxy.BatchJobQueryFieldType.Status; }
            else if (input == BatchJobQueryFieldType.CompletionStatus) { return WebServiceClient.Proxy.BatchJobQueryFieldType.CompletionStatus; }
            else if (input == BatchJobQueryFieldType.ProcessingExpired) { return WebServiceClient.Proxy.BatchJobQueryFieldType.ProcessingExpired; }
            else if (input == BatchJobQueryFieldType.SubmittedBy) { return WebServiceClient.Proxy.BatchJobQueryFieldType.SubmittedBy; }
            else if (input == BatchJobQueryFieldType.SubmittedOn) { return WebServiceClient.Proxy.BatchJobQueryFieldType.SubmittedOn; }
            else if (input == BatchJobQueryFieldType.ScheduledOn) { return WebServiceClient.Proxy.BatchJobQueryFieldType.ScheduledOn; }
            else if (input == BatchJobQueryFieldType.ProcessedBy) { return WebServiceClient.Proxy.BatchJobQueryFieldType.ProcessedBy; }
            else if (input == BatchJobQueryFieldType.CompletedOn) { return WebServiceClient.Proxy.BatchJobQueryFieldType.CompletedOn; }
            else if (input == BatchJobQueryFieldType.Property) { return WebServiceClient.Proxy.BatchJobQueryFieldType.Property; }
            else { throw new ArgumentException("Wrong enum value.", "input"); }
        }

        /// <summary>
        /// Each row holds plain strings. A null Values array becomes empty; otherwise the same
        /// array instance is used, not a copy, so the row shares it with the proxy object.
        /// </summary>
        public static BatchJobQueryResultRowInfo ToInterface_BatchJobQueryResultRowInfo(Proxy.BatchJobQueryResultRowInfo input)
        {
            if (input == null) { return null; }
            return new BatchJobQueryResultRowInfo()
            {
                Values = ToInterface_Array_String(input.Values), 
            };
        }

        public static Proxy.BatchJobQueryResultRowInfo ToWS_BatchJobQueryResultRowInfo(BatchJobQueryResultRowInfo input)
        {
            if (input == null) { return null; }
            return new Proxy.BatchJobQueryResultRowInfo()
            {
                Values = ToWS_Array_String(input.Values), 
            };
        }

        public static BatchJobQueryResultRowInfo[] ToInterface_Array_BatchJobQueryResultRowInfo(Proxy.BatchJobQueryResultRowInfo[] input)
        {
            if (input == null) { return new BatchJobQueryResultRowInfo[] { }; }
            else
            {
                List<BatchJobQueryResultRowInfo> output = new List<BatchJobQueryResultRowInfo>();
                for (int i=0; i<input.Length; i++) { output.Add(ToInterface_BatchJobQueryResultRowInfo(input[i])); }
                return output.ToArray();
            }
        }

        public static Proxy.BatchJobQueryResultRowInfo[] ToWS_Array_BatchJobQueryResultRowInfo(BatchJobQueryResultRowInfo[] input)
        {
            if (input == null) { return new Proxy.BatchJobQueryResultRowInfo[] { }; }
            else
            {
                List<Proxy.BatchJobQueryResultRowInfo> output = new List<Proxy.BatchJobQueryResultRowInfo>();
                for (int i=0; i<input.Length; i++) { output.Add(ToWS_BatchJobQueryResultRowInfo(input[i])); }
                return output.ToArray();
            }
        }

        /// <summary>
        /// Four job states map by name. BatchJobDelete converts its status argument here, so only
        /// Inactive, Waiting, Processing and Completed get past conversion.
        /// </summary>
        public static BatchJobStatus ToInterface_BatchJobStatus(Proxy.BatchJobStatus input)
        {
            if (input == WebServiceClient.Proxy.BatchJobStatus.Inactive) { return BatchJobStatus.Inactive; }
            else if (input == WebServiceClient.Proxy.BatchJobStatus.Waiting) { return BatchJobStatus.Waiting; }
            else if (input == WebServiceClient.Proxy.BatchJobStatus.Processing) { return BatchJobStatus.Processing; }
            else if (input == WebServiceClient.Proxy.BatchJobStatus.Completed) { return BatchJobStatus.Completed; }
            else { throw new ArgumentException("Wrong enum value.", "input"); }
        }

        public static Proxy.BatchJobStatus ToWS_BatchJobStatus(BatchJobStatus input)
        {
            if (input == BatchJobStatus.Inactive) { return WebServiceClient.Proxy.BatchJobStatus.Inactive; }
            else if (input == BatchJobStatus.Waiting) { return WebServiceClient.Proxy.BatchJobStatus.Waiting; }
            else if (input == BatchJobStatus.Processing) { return WebServiceClient.Proxy.BatchJobStatus.Processing; }
            else if (input == BatchJobStatus.Completed) { return WebServiceClient.Proxy.BatchJobStatus.Completed; }
            else { throw new ArgumentException("Wrong enum value.", "input"); }
        }

        /// <summary>
        /// A table row is itself an array of property infos, so a whole table converts in two
        /// levels: the outer array converter walks the rows, and
        /// ToInterface_Array_BatchJobPropertyInfo walks the cells of each row. A null row stays
        /// null, while a null cell array becomes empty.
        /// </summary>
        public static BatchJobTablePropertyRowInfo ToInterface_BatchJobTablePropertyRowInfo(Proxy.BatchJobTablePropertyRowInfo input)
        {
            if (input == null) { return null; }
            return new BatchJobTablePropertyRowInfo()
            {
                Values = ToInterface_Array_BatchJobPropertyInfo(input.Values), 
            };
        }

        public static Proxy.BatchJobTablePropertyRowInfo ToWS_BatchJobTablePropertyRowInfo(BatchJobTablePropertyRowInfo input)
        {
            if (input == null) { return null; }
            return new Proxy.BatchJobTablePropertyRowInfo()
            {
                Values = ToWS_Array_BatchJobPropertyInfo(input.Values), 
            };
        }

        public static BatchJobTablePropertyRowInfo[] ToInterface_Array_BatchJobTablePropertyRowInfo(Proxy.BatchJobTablePropertyRowInfo[] input)
        {
            if (input == null) { return new BatchJobTablePropertyRowInfo[] { }; }
            else
            {
                List<BatchJobTablePropertyRowInfo> output = new List<BatchJobTablePropertyRowInfo>();
                for (int i=0; i<input.Length; i++) { output.Add(ToInterface_BatchJobTablePropertyRowInfo(input[i])); }
                return output.ToArray();
            }
        }

        public static Proxy.BatchJobTablePropertyRowInfo[] ToWS_Array_BatchJobTablePropertyRowInfo(BatchJobTablePropertyRowInfo[] input)
        {
            if (input == null) { return new Proxy.BatchJobTablePropertyRowInfo[] { }; }
            else
            {
                List<Proxy.BatchJobTablePropertyRowInfo> output = new List<Proxy.BatchJobTablePropertyRowInfo>();
                for (int i=0; i<input.Length; i++) { output.Add(ToWS_BatchJobTablePropertyRowInfo(input[i])); }
                return output.ToArray();
            }
        }

        public static BatchQueueInfo ToInterface_BatchQueueInfo(Proxy.BatchQueueInfo input)
        {
            if (input == null) { return null; }
            return new BatchQueueInfo()
            {
                Name = ToInterface_String(input.Name), 
                DisplayName = ToInterface_String(input.DisplayName), 
                Description = ToInterface_String(input.Description), 
            };
        }

        public static Proxy.BatchQueueInfo ToWS_BatchQueueInfo(BatchQueueInfo input)
        {
            if (input == null) { return null; }
            return new Proxy.BatchQueueInfo()
            {
                Name = ToWS_String(input.Name), 
                DisplayName = ToWS_String(input.DisplayName), 
                Description = ToWS_String(input.Description), 
            };
        }

        public static BatchQueueInfo[] ToInterface_Array_BatchQueueInfo(Proxy.BatchQueueInfo[] input)
        {
            if (input == null) { return new BatchQueueInfo[] { }; }
            else
            {
                List<BatchQueueInfo> output = new List<BatchQueueInfo>();
                for (int i=0; i<input.Length; i++) { output.Add(ToInterface_BatchQueueInfo(input[i])); }
                return output.ToArray();
            }
        }

        public static Proxy.BatchQueueInfo[] ToWS_Array_BatchQueueInfo(BatchQueueInfo[] input)
        {
            if (input == null) { return new Proxy.BatchQueueInfo[] { }; }
            else
            {
                List<Proxy.BatchQueueInfo> output = new List<Proxy.BatchQueueInfo>();
                for (int i=0; i<input.Length; i++) { output.Add(ToWS_BatchQueueInfo(input[i])); }
                return output.ToArray();
            }
        }

        public static BatchScheduleTimeZoneInfo ToInterface_BatchScheduleTimeZoneInfo(Proxy.BatchScheduleTimeZoneInfo input)
        {
            if (input == null) { return null; }
            return new BatchScheduleTimeZoneInfo()
            {
                TimeZoneId = ToInterface_String(input.TimeZoneId), 
                DisplayName = ToInterface_String(input.DisplayName), 
            };
        }

        public static Proxy.BatchScheduleTimeZoneInfo ToWS_BatchScheduleTimeZoneInfo(BatchScheduleTimeZoneInfo input)
        {
            if (input == null) { return null; }
            return new Proxy.BatchScheduleTimeZoneInfo()
            {
                TimeZoneId = ToWS_String(input.TimeZoneId), 
                DisplayName = ToWS_String(input.DisplayName), 
            };
        }

        public static BatchScheduleTimeZoneInfo[] ToInterface_Array_BatchScheduleTimeZoneInfo(Proxy.BatchScheduleTimeZoneInfo[] input)
        {
            if (input == null) { return new BatchScheduleTimeZoneInfo[] { }; }
            else
            {
                List<BatchScheduleTimeZoneInfo> output = new List<BatchScheduleTimeZoneInfo>();
                for (int i=0; i<input.Length; i++) { output.Add(ToInterface_BatchScheduleTimeZoneInfo(input[i])); }
                return output.ToArray();
            }
        }

        public static Proxy.BatchScheduleTimeZoneInfo[] ToWS_Array_BatchScheduleTimeZoneInfo(BatchScheduleTimeZoneInfo[] input)
        {
            if (input == null) { return new Proxy.BatchScheduleTimeZoneInfo[] { }; }
            else
            {
                List<Proxy.BatchScheduleTimeZoneInfo> output = new List<Proxy.BatchScheduleTimeZoneInfo>();
                for (int i=0; i<input.Length; i++) { output.Add(ToWS_BatchScheduleTimeZoneInfo(input[i])); }
                return output.ToArray();
            }
        }

        /// <summary>
        /// NotificationInterval is carried as a string and LastActive as a DateTime, and both pass
        /// through unchanged. Neither is parsed or checked here.
        /// </summary>
        public static BatchWorkerInfo ToInterface_BatchWorkerInfo(Proxy.BatchWorkerInfo input)
        {
            if (input == null) { return null; }
            return new BatchWorkerInfo()
            {
                Name = ToInterface_String(input.Name), 
                Description = ToInterface_String(input.Description), 
                NotificationInterval = ToInterface_String(input.NotificationInterval), 
                LastActive = ToInterface_DateTime(input.LastActive), 
            };
        }

        public static Proxy.BatchWorkerInfo ToWS_BatchWorkerInfo(BatchWorkerInfo input)
        {
            if (input == null) { return null; }
            return new Proxy.BatchWorkerInfo()
            {
                Name = ToWS_String(input.Name), 
                Description = ToWS_String(input.Description), 
                NotificationInterval = ToWS_String(input.NotificationInterval), 
                LastActive = ToWS_DateTime(input.LastActive), 
            };
        }

        public static BatchWorkerInfo[] ToInterface_Array_BatchWorkerInfo(Proxy.BatchWorkerInfo[] input)
        {
            if (input == null) { return new BatchWorkerInfo[] { }; }
            else
            {
                List<BatchWorkerInfo> output = new List<BatchWorkerInfo>();
                for (int i=0; i<input.Length; i++) { output.Add(ToInterface_BatchWorkerInfo(input[i])); }
                return output.ToArray();
            }
        }

        public static Proxy.BatchWorkerInfo[] ToWS_Array_BatchWorkerInfo(BatchWorkerInfo[] input)
        {
            if (input == null) { return new Proxy.BatchWorkerInfo[] { }; }
            else
            {
                List<Proxy.BatchWorkerInfo> output = new List<Proxy.BatchWorkerInfo>();
                for (int i=0; i<input.Length; i++) { output.Add(ToWS_BatchWorkerInfo(input[i])); }
                return output.ToArray();
            }
        }

        /// <summary>
        /// The value-type converters for bool, byte, int, long and DateTime are identity functions.
        /// They keep every field on the same ToWS/ToInterface pattern but change no value, so a
        /// range check added to one would apply to every field that uses it.
        /// </summary>
        public static bool ToInterface_Boolean(bool input) { return input; }

        public static bool ToWS_Boolean(bool input) { return input; }

        public static byte ToInterface_Byte(byte input) { return input; }

        public static byte ToWS_Byte(byte input) { return input; }

        /// <summary>
        /// For non-null input this returns the same array instance, with no copy, and for null it
        /// returns an empty array. A caller that modifies the returned bytes therefore also
        /// modifies the array held by the proxy object.
        /// </summary>
        public static byte[] ToInterface_Array_Byte(byte[] input)
        {
            if (input == null) { return new byte[] { }; }
            else { return input; }
        }

        public static byte[] ToWS_Array_Byte(byte[] input)
        {
            if (input == null) { return new byte[] { }; }
            else { return input; }
        }

        public static DateTime ToInterface_DateTime(DateTime input) { return input; }

        public static DateTime ToWS_DateTime(DateTime input) { return input; }

        /// <summary>
        /// There is no null check. BatchHubCreateFileContent calls this only when the service
        /// reports success, so if the upload info is null at that point, the NullReferenceException
        /// turns that call into a ConnectionError result. UploadUrls becomes an empty array when
        /// null.
        /// </summary>
        public static FileContentUploadUrlInfo ToInterface_FileContentUploadUrlInfo(Proxy.FileContentUploadUrlInfo input)
        {
            return new FileContentUploadUrlInfo()
            {
                VaultName = ToInterface_String(input.VaultName), 
                VaultInterfaceType = ToInterface_String(input.VaultInterfaceType), 
                ContentUuid = ToInterface_String(input.ContentUuid), 
                UploadUrls = ToInterface_Array_String(input.UploadUrls), 
                PartSizeMin = ToInterface_Int64(input.PartSizeMin), 
                PartSizeMax = ToInterface_Int64(input.PartSizeMax), 
            };
        }

        public static Proxy.FileContentUploadUrlInfo ToWS_FileContentUploadUrlInfo(FileContentUploadUrlInfo input)
        {
            return new Proxy.FileContentUploadUrlInfo()
            {
                VaultName = ToWS_String(input.VaultName), 
                VaultInterfaceType = ToWS_String(input.VaultInterfaceType), 
                ContentUuid = ToWS_String(input.ContentUuid), 
                UploadUrls = ToWS_Array_String(input.UploadUrls), 
                PartSizeMin = ToWS_Int64(input.PartSizeMin), 
                PartSizeMax = ToWS_Int64(input.PartSizeMax), 
            };
        }

        public static int ToInterface_Int32(int input) { return input; }

        public static int ToWS_Int32(int input) { return input; }

        public static long ToInterface_Int64(long input) { return input; }

        public static long ToWS_Int64(long input) { return input; }

        /// <summary>
        /// Only Ascending and Descending exist. Any other value throws ArgumentException, which
        /// makes the whole query field conversion fail.
        /// </summary>
        public static SortOrder ToInterface_SortOrder(Proxy.SortOrder input)
        {
            if (input == WebServiceClient.Proxy.SortOrder.Ascending) { return SortOrder.Ascending; }
            else if (input == WebServiceClient.Proxy.SortOrder.Descending) { return SortOrder.Descending; }
            else { throw new ArgumentException("Wrong enum value.", "input"); }
        }

        public static Proxy.SortOrder ToWS_SortOrder(SortOrder input)
        {
            if (input == SortOrder.Ascending) { return WebServiceClient.Proxy.SortOrder.Ascending; }
            else if (input == SortOrder.Descending) { return WebServiceClient.Proxy.SortOrder.Descending; }
            else { throw new ArgumentException("Wrong enum value.", "input"); }
        }

        /// <summary>
        /// Single strings pass through unchanged, null included. String arrays differ: their
        /// converters turn null into an empty array.
        /// </summary>
        public static string ToInterface_String(string input) { return input; }

        public static string ToWS_String(string input) { return input; }

        public static string[] ToInterface_Array_String(string[] input)
        {
            if (input == null) { return new string[] { }; }
            else { return input; }
        }

        public static string[] ToWS_Array_String(string[] input)
        {
            if (input == null) { return new string[] { }; }
            else { return input; }
        }

        /// <summary>
        /// Three vault types map by name. An undefined value in a returned vault makes
        /// ToInterface_Array_BatchHubVaultInfo throw, and BatchHubGetVaults then reports a
        /// ConnectionError.
        /// </summary>
        public static VaultType ToInterface_VaultType(Proxy.VaultType input)
        {
            if (input == WebServiceClient.Proxy.VaultType.DatabaseVault) { return VaultType.DatabaseVault; }
            else if (input == WebServiceClient.Proxy.VaultType.FileVault) { return VaultType.FileVault; }
            else if (input == WebServiceClient.Proxy.VaultType.CryptoVault) { return VaultType.CryptoVault; }
            else { throw new ArgumentException("Wrong enum value.", "input"); }
        }

        public static Proxy.VaultType ToWS_VaultType(VaultType input)
        {
            if (input == VaultType.DatabaseVault) { return WebServiceClient.Proxy.VaultType.DatabaseVault; }
            else if (input == VaultType.FileVault) { return WebServiceClient.Proxy.VaultType.FileVault; }
            else if (input == VaultType.CryptoVault) { return WebServiceClient.Proxy.VaultType.CryptoVault; }
            else { throw new ArgumentException("Wrong enum value.", "input"); }
        }
    }

    
    
    // IBatchHubVault

    public ServiceResult BatchHubCreateFileContent(string vaultName, Int64 contentSize, string contentHash, out FileContentUploadUrlInfo uploadInfo)
    {
      LogMethodHeader("BatchHubCreateFileContent");
      // Every operation starts this way. Each scalar argument is wrapped in brackets, but
      // concatenation turns null into "", so a null string and an empty string both log as [].
      LogMethodParams(MethodParametersType.Request, 
        "vaultName", "[" + vaultName + "]", 
        "contentSize", "[" + contentSize.ToString() + "]", 
        "contentHash", "[" + contentHash + "]");
      
      // result and the out parameter are assigned before the try block because C# requires every
      // out parameter to be set on every return path, the catch path included. After a service
      // error or an exception, uploadInfo is therefore null.
      ServiceResult result = null;
      uploadInfo = null;
      try
      {
        Proxy.FileContentUploadUrlInfo wsUploadInfo = null;

        // The conversions run inside the try block, so an exception from any converter is caught
        // and returned as a result instead of reaching the caller.
        string vaultName_c = Convert.ToWS_String(vaultName);
        Int64 contentSize_c = Convert.ToWS_Int64(contentSize);
        string contentHash_c = Convert.ToWS_String(contentHash);

        // The current ticket is sent, and the same field receives the ticket the proxy returns as
        // its last out argument. The next operation on this client sends that new value.
        Proxy.ServiceResult wsResult = m_pProxy.BatchHubCreateFileContent(m_authenticationTicket, vaultName_c, contentSize_c, contentHash_c, out wsUploadInfo, out m_authenticationTicket);

        // Outputs are converted only on success. After a service error, uploadInfo stays null even
        // if the proxy filled wsUploadInfo.
        if (wsResult.Success == true)
          uploadInfo = Convert.ToInterface_FileContentUploadUrlInfo(wsUploadInfo);
        
        // The result is mapped after the output conversion. If that conversion throws, the
        // service's own result is discarded and the catch block builds a ConnectionError result
        // instead.
        result = CreateServiceResult(wsResult);
        
        // Service labels a failure as coming from the proxy's result. The response line is written
        // only on success and names just the type, adding ", null" when the converted object is
        // null.
        LogServiceResult(result, FailedServiceResultType.Service);
        if (result.Success == true)
          LogMethodParams(MethodParametersType.Response, 
            "uploadInfo", "<FileContentUploadUrlInfo" + (uploadInfo == null ? ", null" : "") + ">");
        
      }
      catch(Exception e) 
      {
        // An exception from logging, conversion, the network call or result mapping lands here and
        // becomes a ConnectionError result. The exception is not rethrown.
        result = CreateServiceResultFailed(e);
      
        LogServiceResult(result, FailedServiceResultType.Technical);
      }
      
      // On both paths result is a newly built object, so callers check result.Success rather than
      // testing for null.
      return result;
    }
    

    public ServiceResult BatchHubGetVaults(out BatchHubVaultInfo[] vaults)
    {
      LogMethodHeader("BatchHubGetVaults");
      // No pairs are passed, so LogMethodParams returns at once and nothing is logged for the
      // request, only the header line.
      LogMethodParams(MethodParametersType.Request);
      
      ServiceResult result = null;
      vaults = null;
      try
      {
        Proxy.BatchHubVaultInfo[] vaults_array = null;
        // The only argument is the ticket, which is sent and then replaced by the ticket the
        // service returns.
        Proxy.ServiceResult wsResult = m_pProxy.BatchHubGetVaults(m_authenticationTicket, out vaults_array, out m_authenticationTicket);

        // The array converter turns a null list into an empty array, so on success vaults is an
        // array, although individual entries may still be null.
        if (wsResult.Success == true)
          vaults = Convert.ToInterface_Array_BatchHubVaultInfo(vaults_array);
        
        result = CreateServiceResult(wsResult);
        
        LogServiceResult(result, FailedServiceResultType.Service);
        // Arrays are logged by length only, never by content; for example, three vaults log as
        // <Array, Length=3>.
        if (result.Success == true)
          LogMethodParams(MethodParametersType.Response, 
            "vaults", "<Array, " + 
            (vaults == null ? "null" : "Length=" + vaults.Length.ToString()) + 
            ">");
        
      }
      catch(Exception e) 
      {
        result = CreateServiceResultFailed(e);
      
        LogServiceResult(result, FailedServiceResultType.Technical);
      }
      
      return result;
    }
    
    

    
    // IBatchJobService

    public ServiceResult BatchJobAddAttachment(string jobId, BatchJobAttachmentCreateInfo attachment)
    {
      LogMethodHeader("BatchJobAddAttachment");
      // The attachment's content is not logged. Only the type name appears, with ", null" added
      // when attachment is null.
      LogMethodParams(MethodParametersType.Request, 
        "jobId", "[" + jobId + "]", 
        "attachment", "<BatchJobAttachmentCreateInfo" + (attachment == null ? ", null" : "") + ">");
      
      ServiceResult result = null;
      try
      {
        string jobId_c = Convert.ToWS_String(jobId);
        // A null attachment throws NullReferenceException in this converter, so the method returns
        // a ConnectionError without contacting the service.
        Proxy.BatchJobAttachmentCreateInfo attachment_c = Convert.ToWS_BatchJobAttachmentCreateInfo(attachment);

        // Operations with no outputs receive only the new ticket back from the proxy.
        Proxy.ServiceResult wsResult = m_pProxy.BatchJobAddAttachment(m_authenticationTicket, jobId_c, attachment_c, out m_authenticationTicket);

        result = CreateServiceResult(wsResult);
        
        LogServiceResult(result, FailedServiceResultType.Service);
        // With no pairs, this response call logs nothing. It keeps the same sequence as the
        // operations that return data.
        if (result.Success == true)
          LogMethodParams(MethodParametersType.Response);
        
      }
      catch(Exception e) 
      {
        result = CreateServiceResultFailed(e);
      
        LogServiceResult(result, FailedServiceResultType.Technical);
      }
      
      return result;
    }
    

    public ServiceResult BatchJobAddDependencies(string jobId, string[] dependencies)
    {
      LogMethodHeader("BatchJobAddDependencies");
      LogMethodParams(MethodParametersType.Request, 
        "jobId", "[" + jobId + "]", 
        "dependencies", "<Array, " + 
        (dependencies == null ? "null" : "Length=" + dependencies.Length.ToString()) + 
        ">");
      
      ServiceResult result = null;
      try
      {
        string jobId_c = Convert.ToWS_String(jobId);
        // A null dependencies array is sent as an empty array, so to the service a null list and
        // an empty list look the same.
        string[] dependencies_c = Convert.ToWS_Array_String(dependencies);

        Proxy.ServiceResult wsResult = m_pProxy.BatchJobAddDependencies(m_authenticationTicket, jobId_c, dependencies_c, out m_authenticationTicket);

        result = CreateServiceResult(wsResult);
        
        LogServiceResult(result, FailedServiceResultType.Service);
        if (result.Success == true)
          LogMethodParams(MethodParametersType.Response);
        
      }
      catch(Exception e) 
      {
        result = CreateServiceResultFailed(e);
      
        LogServiceResult(result, FailedServiceResultType.Technical);
      }
      
      return result;
    }
    

    public ServiceResult BatchJobAppendLog(string jobId, string logText)
    {
      LogMethodHeader("BatchJobAppendLog");
      // The full log text goes into the debug log, so a large append produces an equally large log
      // line.
      LogMethodParams(MethodParametersType.Request, 
        "jobId", "[" + jobId + "]", 
        "logText", "[" + logText + "]");
      
      ServiceResult result = null;
      try
      {
        string jobId_c = Convert.ToWS_String(jobId);
        string logText_c = Convert.ToWS_String(logText);

        Proxy.ServiceResult wsResult = m_pProxy.BatchJobAppendLog(m_authenticationTicket, jobId_c, logText_c, out m_authenticationTicket);

        result = CreateServiceResult(wsResult);
        
        LogServiceResult(result, FailedServiceResultType.Service);
        if (result.Success == true)
          LogMethodParams(MethodParametersType.Response);
        
      }
      catch(Exception e) 
      {
        result = CreateServiceResultFailed(e);
      
        LogServiceResult(result, FailedServiceResultType.Technical);
      }
      
      return result;
    }
    

    public ServiceResult BatchJobComplete(string jobId, BatchJobCompletionStatus completionStatus)
    {
      LogMethodHeader("BatchJobComplete");
      // The status is logged by enum name before conversion. An undefined value therefore logs as
      // its number, e.g. [7], and is then rejected by ToWS_BatchJobCompletionStatus.
      LogMethodParams(MethodParametersType.Request, 
        "jobId", "[" + jobId + "]", 
        "completionStatus", "[" + completionStatus.ToString() + "]");
      
      ServiceResult result = null;
      try
      {
        string jobId_c = Convert.ToWS_String(jobId);
        Proxy.BatchJobCompletionStatus completionStatus_c = Convert.ToWS_BatchJobCompletionStatus(completionStatus);

        Proxy.ServiceResult wsResult = m_pProxy.BatchJobComplete(m_authenticationTicket, jobId_c, completionStatus_c, out m_authenticationTicket);

        result = CreateServiceResult(wsResult);
        
        LogServiceResult(result, FailedServiceResultType.Service);
        if (result.Success == true)
          LogMethodParams(MethodParametersType.Response);
        
      }
      catch(Exception e) 
      {
        result = CreateServiceResultFailed(e);
      
        LogServiceResult(result, FailedServiceResultType.Technical);
      }
      
      return result;
    }
    

    public ServiceResult BatchJobCreate(string queueName, Int64 lane, string description, BatchJobPriority priority, string submittedBy, BatchJobPropertyInfo[] properties, BatchJobTablePropertyRowInfo[] tablePropertyRows, string[] dependencies, BatchJobAttachmentCreateInfo[] attachments, bool deferSubmit, out BatchJobInfo job)
    {
      LogMethodHeader("BatchJobCreate");
      // Ten arguments are logged as pairs: scalars in brackets, arrays by length only, and
      // deferSubmit as True or False. Property values and attachment contents are not written to
      // the log.
      LogMethodParams(MethodParametersType.Request, 
        "queueName", "[" + queueName + "]", 
        "lane", "[" + lane.ToString() + "]", 
        "description", "[" + description + "]", 
        "priority", "[" + priority.ToString() + "]", 
        "submittedBy", "[" + submittedBy + "]", 
        "properties", "<Array, " + 
        (properties == null ? "null" : "Length=" + properties.Length.ToString()) + 
        ">", 
        "tablePropertyRows", "<Array, " + 
        (tablePropertyRows == null ? "null" : "Length=" + tablePropertyRows.Length.ToString()) + 
        ">", 
        "dependencies", "<Array, " + 
        (dependencies == null ? "null" : "Length=" + dependencies.Length.ToString()) + 
        ">", 
        "attachments", "<Array, " + 
        (attachments == null ? "null" : "Length=" + attachments.Length.ToString()) + 
        ">", 
        "deferSubmit", "[" + deferSubmit.ToString() + "]");
      
      ServiceResult result = null;
      job = null;
      try
      {
        Proxy.BatchJobInfo job_c = null;

        // Conversions run in parameter order. The first one that throws, such as an undefined
        // priority or a null element in attachments, stops the call before any request is made,
        // and the later conversions do not run.
        string queueName_c = Convert.ToWS_String(queueName);
        Int64 lane_c = Convert.ToWS_Int64(lane);
        string description_c = Convert.ToWS_String(description);
        Proxy.BatchJobPriority priority_c = Convert.ToWS_BatchJobPriority(priority);
        string submittedBy_c = Convert.ToWS_String(submittedBy);
        // Null arrays become empty arrays in this step, so a null list and an empty list reach the
        // service in the same form.
        Proxy.BatchJobPropertyInfo[] properties_c = Convert.ToWS_Array_BatchJobPropertyInfo(properties);
        Proxy.BatchJobTablePropertyRowInfo[] tablePropertyRows_c = Convert.ToWS_Array_BatchJobTablePropertyRowInfo(tablePropertyRows);
        string[] dependencies_c = Convert.ToWS_Array_String(dependencies);
        Proxy.BatchJobAttachmentCreateInfo[] attachments_c = Convert.ToWS_Array_BatchJobAttachmentCreateInfo(attachments);
        bool deferSubmit_c = Convert.ToWS_Boolean(deferSubmit);

        // The new ticket returned by the service replaces the stored one in the same call that
        // returns the created job.
        Proxy.ServiceResult wsResult = m_pProxy.BatchJobCreate(m_authenticationTicket, queueName_c, lane_c, description_c, priority_c, submittedBy_c, properties_c, tablePropertyRows_c, dependencies_c, attachments_c, deferSubmit_c, out job_c, out m_authenticationTicket);

        // job is set only on success. Because the converter passes null through, a successful call
        // without job info returns a null job and the response line shows ", null".
        if (wsResult.Success == true)
          job = Convert.ToInterface_BatchJobInfo(job_c);
        
        result = CreateServiceResult(wsResult);
        
        LogServiceResult(result, FailedServiceResultType.Service);
        if (result.Success == true)
          LogMethodParams(MethodParametersType.Response, 
            "job", "<BatchJobInfo" + (job == null ? ", null" : "") + ">");
        
      }
      catch(Exception e) 
      {
        result = CreateServiceResultFailed(e);
      
        LogServiceResult(result, FailedServiceResultType.Technical);
      }
      
      return result;
    }
    

    public ServiceResult BatchJobDeactivate(string jobId, string deactivatedBy)
    {
      LogMethodHeader("BatchJobDeactivate");
      LogMethodParams(MethodParametersType.Request, 
        "jobId", "[" + jobId + "]", 
        "deactivatedBy", "[" + deactivatedBy + "]");
      
      ServiceResult result = null;
      try
      {
        string jobId_c = Convert.ToWS_String(jobId);
        string deactivatedBy_c = Convert.ToWS_String(deactivatedBy);

        // Both strings are sent as given, null included. Single strings do not get the
        // null-to-empty handling that arrays get.
        Proxy.ServiceResult wsResult = m_pProxy.BatchJobDeactivate(m_authenticationTicket, jobId_c, deactivatedBy_c, out m_authenticationTicket);

        result = CreateServiceResult(wsResult);
        
        LogServiceResult(result, FailedServiceResultType.Service);
        if (result.Success == true)
          LogMethodParams(MethodParametersType.Response);
        
      }
      catch(Exception e) 
      {
        result = CreateServiceResultFailed(e);
      
        LogServiceResult(result, FailedServiceResultType.Technical);
      }
      
      return result;
    }
    

    public ServiceResult BatchJobDelete(string jobId, BatchJobStatus status)
    {
      LogMethodHeader("BatchJobDelete");
      LogMethodParams(MethodParametersType.Request, 
        "jobId", "[" + jobId + "]", 
        "status", "[" + status.ToString() + "]");
      
      ServiceResult result = null;
      try
      {
        string jobId_c = Convert.ToWS_String(jobId);
        // status must be one of Inactive, Waiting, Processing or Completed, or ToWS_BatchJobStatus
        // throws and the method returns a ConnectionError.
        Proxy.BatchJobStatus status_c = Convert.ToWS_BatchJobStatus(status);

        Proxy.ServiceResult wsResult = m_pProxy.BatchJobDelete(m_authenticationTicket, jobId_c, status_c, out m_authenticationTicket);

        result = CreateServiceResult(wsResult);
        
        LogServiceResult(result, FailedServiceResultType.Service);
        if (result.Success == true)
          LogMethodParams(MethodParametersType.Response);
        
      }
      catch(Exception e) 
      {
        result = CreateServiceResultFailed(e);
      
        LogServiceResult(result, FailedServiceResultType.Technical);
      }
      
      return result;
    }
    

    public ServiceResult BatchJobDeleteAttachment(string jobId, string attachmentName)
    {
      LogMethodHeader("BatchJobDeleteAttachment");
      LogMethodParams(MethodParametersType.Request, 
        "jobId", "[" + jobId + "]", 
        "attachmentName", "[" + attachmentName + "]");
      
      ServiceResult result = null;
      try
      {
        string jobId_c = Convert.ToWS_String(jobId);
        string attachmentName_c = Convert.ToWS_String(attachmentName);

        // The attachment name is sent unchanged. Whether the name exists is decided by the service
        // and reported through the returned result.
        Proxy.ServiceResult wsResult = m_pProxy.BatchJobDeleteAttachment(m_authenticationTicket, jobId_c, attachmentName_c, out m_authenticationTicket);

        result = CreateServiceResult(wsResult);
        
        LogServiceResult(result, FailedServiceResultType.Service);
        if (result.Success == true)
          LogMethodParams(MethodParametersType.Response);
        
      }
      catch(Exception e) 
      {
        result = CreateServiceResultFailed(e);
      
        LogServiceResult(result, FailedServiceResultType.Technical);
      }
      
      return result;
    }
    

    public ServiceResult BatchJobGetAttachments(string jobId, out BatchJobAttachmentInfo[] attachments)
    {
      LogMethodHeader("BatchJobGetAttachments");
      LogMethodParams(MethodParametersType.Request, 
        "jobId", "[" + jobId + "]");
      
      ServiceResult result = null;
      attachments = null;
      try
      {
        Proxy.BatchJobAttachmentInfo[] attachments_array = null;
        string jobId_c = Convert.ToWS_String(jobId);
        Proxy.ServiceResult wsResult = m_pProxy.BatchJobGetAttachments(m_authenticationTicket, jobId_c, out attachments_array, out m_authenticationTicket);

        // Elements are converted by ToInterface_BatchJobAttachmentInfo, which has no null check. A
        // null element in the returned array therefore ends in the catch block despite the
        // service's success.
        if (wsResult.Success == true)
          attachments = Convert.ToInterface_Array_BatchJobAttachmentInfo(attachments_array);
        
        result = CreateServiceResult(wsResult);
        
        LogServiceResult(result, FailedServiceResultType.Service);
        if (result.Success == true)
          LogMethodParams(MethodParametersType.Response, 
            "attachments", "<Array, " + 
            (attachments == null ? "null" : "Length=" + attachments.Length.ToString()) + 
            ">");
        
      }
      catch(Exception e) 
      {
        result = CreateServiceResultFailed(e);
      
        LogServiceResult(result, FailedServiceResultType.Technical);
      }
      
      return result;
    }
    

    public ServiceResult BatchJobGetAttachmentUrl(string jobId, string attachmentName, out string attachmentUrl)
    {
      LogMethodHeader("BatchJobGetAttachmentUrl");
      LogMethodParams(MethodParametersType.Request, 
        "jobId", "[" + jobId + "]", 
        "attachmentName", "[" + attachmentName + "]");
      
      ServiceResult result = null;
      attachmentUrl = null;
      try
      {
        string attachmentUrl_string = null;
        string jobId_c = Convert.ToWS_String(jobId);
        string attachmentName_c = Convert.ToWS_String(attachmentName);
        Proxy.ServiceResult wsResult = m_pProxy.BatchJobGetAttachmentUrl(m_authenticationTicket, jobId_c, attachmentName_c, out attachmentUrl_string, out m_authenticationTicket);

        // The URL string is taken as is, without a converter. On success it can still be null if
        // the service sent none, and the response line then shows [].
        if (wsResult.Success == true)
          attachmentUrl = attachmentUrl_string;
        
        result = CreateServiceResult(wsResult);
        
        LogServiceResult(result, FailedServiceResultType.Service);
        // The full attachment URL is written to the debug log.
        if (result.Success == true)
          LogMethodParams(MethodParametersType.Response, 
            "attachmentUrl", "[" + attachmentUrl + "]");
        
      }
      catch(Exception e) 
      {
        result = CreateServiceResultFailed(e);
      
        LogServiceResult(result, FailedServiceResultType.Technical);
      }
      
      return result;
    }
    

    public ServiceResult BatchJobGetDetails(string jobId, out BatchJobInfo job, out BatchJobPropertyInfo[] properties)
    {
      LogMethodHeader("BatchJobGetDetails");
      LogMethodParams(MethodParametersType.Request, 
        "jobId", "[" + jobId + "]");
      
      ServiceResult result = null;
      job = null;
      properties = null;
      try
      {
        string jobId_c = Convert.ToWS_String(jobId);
        Proxy.BatchJobInfo job_c = null;
        Proxy.BatchJobPropertyInfo[] properties_array = null;
        
        Proxy.ServiceResult wsResult = m_pProxy.BatchJobGetDetails(m_authenticationTicket, jobId_c, out job_c, out properties_array, out m_authenticationTicket);

        // Both outputs are converted together on success. If converting the job throws, for
        // example on an undefined status, properties stays null and the catch path reports a
        // ConnectionError.
        if (wsResult.Success == true)
        {
          job = Convert.ToInterface_BatchJobInfo(job_c);
          properties = Convert.ToInterface_Array_BatchJobPropertyInfo(properties_array);
        }
        
        result = CreateServiceResult(wsResult);
        
        LogServiceResult(result, FailedServiceResultType.Service);
        if (result.Success == true)
          LogMethodParams(MethodParametersType.Response, 
            "job", "<BatchJobInfo" + (job == null ? ", null" : "") + ">", 
            "properties", "<Array, " + 
            (properties == null ? "null" : "Length=" + properties.Length.ToString()) + 
            ">");
        
      }
      catch(Exception e) 
      {
        result = CreateServiceResultFailed(e);
      
        LogServiceResult(result, FailedServiceResultType.Technical);
      }
      
      return result;
    }
    

    public ServiceResult BatchJobGetList(BatchJobFilterInfo filter, int maxResults, out BatchJobInfo[] jobs)
    {
      LogMethodHeader("BatchJobGetList");
      LogMethodParams(MethodParametersType.Request, 
        "filter", "<BatchJobFilterInfo" + (filter == null ? ", null" : "") + ">", 
        "maxResults", "[" + maxResults.ToString() + "]");
      
      ServiceResult result = null;
      jobs = null;
      try
      {
        Proxy.BatchJobInfo[] jobs_array = null;
        // A null filter stays null and is sent as null. A non-null filter needs a named value in
        // every enum field, including those whose Filter flag is false.
        Proxy.BatchJobFilterInfo filter_c = Convert.ToWS_BatchJobFilterInfo(filter);
        // maxResults is passed on unchanged. Zero or negative values are not checked here, so
        // their effect is decided by the service.
        int maxResults_c = Convert.ToWS_Int32(maxResults);

        Proxy.ServiceResult wsResult = m_pProxy.BatchJobGetList(m_authenticationTicket, filter_c, maxResults_c, out jobs_array, out m_authenticationTicket);

        if (wsResult.Success == true)
          jobs = Convert.ToInterface_Array_BatchJobInfo(jobs_array);
        
        result = CreateServiceResult(wsResult);
        
        LogServiceResult(result, FailedServiceResultType.Service);
        if (result.Success == true)
          LogMethodParams(MethodParametersType.Response, 
            "jobs", "<Array, " + 
            (jobs == null ? "null" : "Length=" + jobs.Length.ToString()) + 
            ">");
        
      }
      catch(Exception e) 
      {
        result = CreateServiceResultFailed(e);
      
        LogServiceResult(result, FailedServiceResultType.Technical);
      }
      
      return result;
    }
    

    public ServiceResult BatchJobGetProperties(string jobId, out BatchJobPropertyInfo[] properties)
    {
      LogMethodHeader("BatchJobGetProperties");
      LogMethodParams(MethodParametersType.Request, 
        "jobId", "[" + jobId + "]");
      
      ServiceResult result = null;
      properties = null;
      try
      {
        Proxy.BatchJobPropertyInfo[] properties_array = null;
        string jobId_c = Convert.ToWS_String(jobId);
        Proxy.ServiceResult wsResult = m_pProxy.BatchJobGetProperties(m_authenticationTicket, jobId_c, out properties_array, out m_authenticationTicket);

        // A null property list from the service becomes an empty array, while null elements stay
        // null because ToInterface_BatchJobPropertyInfo passes them through.
        if (wsResult.Success == true)
          properties = Convert.ToInterface_Array_BatchJobPropertyInfo(properties_array);
        
        result = CreateServiceResult(wsResult);
        
        LogServiceResult(result, FailedServiceResultType.Service);
        if (result.Success == true)
          LogMethodParams(MethodParametersType.Response, 
            "properties", "<Array, " + 
            (properties == null ? "null" : "Length=" + properties.Length.ToString()) + 
            ">");
        
      }
      catch(Exception e) 
      {
        result = CreateServiceResultFailed(e);
      
        LogServiceResult(result, FailedServiceResultType.Technical);
      }
      
      return result;
    }
    

    public ServiceResult BatchJobGetTableProperties(string jobId, out BatchJobTablePropertyRowInfo[] tablePropertyRows)
    {
      LogMethodHeader("BatchJobGetTableProperties");
      LogMethodParams(MethodParametersType.Request, 
        "jobId", "[" + jobId + "]");
      
      ServiceResult result = null;
      tablePropertyRows = null;
      try
      {
        Proxy.BatchJobTablePropertyRowInfo[] tablePropertyRows_array = null;
        string jobId_c = Convert.ToWS_String(jobId);
        Proxy.ServiceResult wsResult = m_pProxy.BatchJobGetTableProperties(m_authenticationTicket, jobId_c, out tablePropertyRows_array, out m_authenticationTicket);

        // The rows are converted in two levels, rows first and then the cells in each row, so a
        // bad value type in any single cell fails the whole result.
        if (wsResult.Success == true)
          tablePropertyRows = Convert.ToInterface_Array_BatchJobTablePropertyRowInfo(tablePropertyRows_array);
        
        result = CreateServiceResult(wsResult);
        
        LogServiceResult(result, FailedServiceResultType.Service);
        if (result.Success == true)
          LogMethodParams(MethodParametersType.Response, 
            "tablePropertyRows", "<Array, " + 
            (tablePropertyRows == null ? "null" : "Length=" + tablePropertyRows.Length.ToString()) + 
            ">");
        
      }
      catch(Exception e) 
      {
        result = CreateServiceResultFailed(e);
      
        LogServiceResult(result, FailedServiceResultType.Technical);
      }
      
      return result;
    }
    

    public ServiceResult BatchJobQuery(BatchJobFilterInfo filter, BatchJobQueryFieldInfo[] fields, int offset, int maxResults, out BatchJobQueryResultRowInfo[] rows)
    {
      LogMethodHeader("BatchJobQuery");
      LogMethodParams(MethodParametersType.Request, 
        "filter", "<BatchJobFilterInfo" + (filter == null ? ", null" : "") + ">", 
        "fields", "<Array, " + 
        (fields == null ? "null" : "Length=" + fields.Length.ToString()) + 
        ">", 
        "offset", "[" + offset.ToString() + "]", 
        "maxResults", "[" + maxResults.ToString() + "]");
      
      ServiceResult result = null;
      rows = null;
      try
      {
        Proxy.BatchJobQueryResultRowInfo[] rows_array = null;
        Proxy.BatchJobFilterInfo filter_c = Convert.ToWS_BatchJobFilterInfo(filter);
        // A null fields array is sent as empty. Each field's type and sort order must be named
        // values, or the query fails before it is sent.
        Proxy.BatchJobQueryFieldInfo[] fields_c = Convert.ToWS_Array_BatchJobQueryFieldInfo(fields);
        int offset_c = Convert.ToWS_Int32(offset);
        int maxResults_c = Convert.ToWS_Int32(maxResults);

        Proxy.ServiceResult wsResult = m_pProxy.BatchJobQuery(m_authenticationTicket, filter_c, fields_c, offset_c, maxResults_c, out rows_array, out m_authenticationTicket);

        // Each row's Values array is kept as the same instance the proxy returned. A null Values
        // array becomes empty.
        if (wsResult.Success == true)
          rows = Convert.ToInterface_Array_BatchJobQueryResultRowInfo(rows_array);
        
        result = CreateServiceResult(wsResult);
        
        LogServiceResult(result, FailedServiceResultType.Service);
        if (result.Success == true)
          LogMethodParams(MethodParametersType.Response, 
            "rows", "<Array, " + 
            (rows == null ? "null" : "Length=" + rows.Length.ToString()) + 
            ">");
        
      }
      catch(Exception e) 
      {
        result = CreateServiceResultFailed(e);
      
        LogServiceResult(result, FailedServiceResultType.Technical);
      }
      
      return result;
    }
    

    public ServiceResult BatchJobReadAttachment(string jobId, string attachmentName, out byte[] attachmentContent)
    {
      LogMethodHeader("BatchJobReadAttachment");
      LogMethodParams(MethodParametersType.Request, 
        "jobId", "[" + jobId + "]", 
        "attachmentName", "[" + attachmentName + "]");
      
      ServiceResult result = null;
      attachmentContent = null;
      try
      {
        byte[] attachmentContent_array = null;
        string jobId_c = Convert.ToWS_String(jobId);
        string attachmentName_c = Convert.ToWS_String(attachmentName);
        Proxy.ServiceResult wsResult = m_pProxy.BatchJobReadAttachment(m_authenticationTicket, jobId_c, attachmentName_c, out attachmentContent_array, out m_authenticationTicket);

        // A null content from the service becomes an empty array, so the caller cannot tell a
        // missing body from a zero-length one.
        if (wsResult.Success == true)
          attachmentContent = Convert.ToInterface_Array_Byte(attachmentContent_array);
        
        result = CreateServiceResult(wsResult);
        
        LogServiceResult(result, FailedServiceResultType.Service);
        // Only the byte count is logged, e.g. <Array, Length=1024>, never the bytes themselves.
        if (result.Success == true)
          LogMethodParams(MethodParametersType.Response, 
            "attachmentContent", "<Array, " + 
            (attachmentContent == null ? "null" : "Length=" + attachmentContent.Length.ToString()) + 
            ">");
        
      }
      catch(Exception e) 
      {
        result = CreateServiceResultFailed(e);
      
        LogServiceResult(result, FailedServiceResultType.Technical);
      }
      
      return result;
    }
    

    public ServiceResult BatchJobReadLog(string jobId, out string logText)
    {
      LogMethodHeader("BatchJobReadLog");
      LogMethodParams(MethodParametersType.Request, 
        "jobId", "[" + jobId + "]");
      
      ServiceResult result = null;
      logText = null;
      try
      {
        string logText_string = null;
        string jobId_c = Convert.ToWS_String(jobId);
        Proxy.ServiceResult wsResult = m_pProxy.BatchJobReadLog(m_authenticationTicket, jobId_c, out logText_string, out m_authenticationTicket);

        if (wsResult.Success == true)
          logText = logText_string;
        
        result = CreateServiceResult(wsResult);
        
        LogServiceResult(result, FailedServiceResultType.Service);
        // The full log text returned by the service goes into one debug log line.
        if (result.Success == true)
          LogMethodParams(MethodParametersType.Response, 
            "logText", "[" + logText + "]");
        
      }
      catch(Exception e) 
      {
        result = CreateServiceResultFailed(e);
      
        LogServiceResult(result, FailedServiceResultType.Technical);
      }
      
      return result;
    }
    

    public ServiceResult BatchJobReceive(string queueName, bool filterLane, Int64 lane, string workerName, int timeout, out bool jobReceived, out BatchJobInfo job)
    {
      LogMethodHeader("BatchJobReceive");
      LogMethodParams(MethodParametersType.Request, 
        "queueName", "[" + queueName + "]", 
        "filterLane", "[" + filterLane.ToString() + "]", 
        "lane", "[" + lane.ToString() + "]", 
        "workerName", "[" + workerName + "]", 
        "timeout", "[" + timeout.ToString() + "]");
      
      ServiceResult result = null;
      // jobReceived starts as false, so both the service-error path and the exception path report
      // that no job was received.
      jobReceived = false;
      job = null;
      try
      {
        string queueName_c = Convert.ToWS_String(queueName);
        bool filterLane_c = Convert.ToWS_Boolean(filterLane);
        Int64 lane_c = Convert.ToWS_Int64(lane);
        string workerName_c = Convert.ToWS_String(workerName);
        // timeout is passed on unchanged. Its unit and any waiting are decided by the service, and
        // the proxy call blocks until the service responds.
        int timeout_c = Convert.ToWS_Int32(timeout);
        bool jobReceived_boolean = false;
        Proxy.BatchJobInfo job_c = null;
        Proxy.ServiceResult wsResult = m_pProxy.BatchJobReceive(m_authenticationTicket, queueName_c, filterLane_c, lane_c, workerName_c, timeout_c, out jobReceived_boolean, out job_c, out m_authenticationTicket);

        if (wsResult.Success == true)
        {
          // The flag and the job are copied independently. A true flag with a null job, or the
          // reverse, reaches the caller exactly as the service sent it.
          jobReceived = Convert.ToInterface_Boolean(jobReceived_boolean);
          job = Convert.ToInterface_BatchJobInfo(job_c);
        }
        
        result = CreateServiceResult(wsResult);
        
        LogServiceResult(result, FailedServiceResultType.Service);
        if (result.Success == true)
          LogMethodParams(MethodParametersType.Response, 
            "jobReceived", "[" + jobReceived.ToString() + "]", 
            "job", "<BatchJobInfo" + (job == null ? ", null" : "") + ">");
        
      }
      catch(Exception e) 
      {
        result = CreateServiceResultFailed(e);
      
        LogServiceResult(result, FailedServiceResultType.Technical);
      }
      
      return result;
    }
    

    public ServiceResult BatchJobReprioritize(string jobId, BatchJobPriority priority)
    {
      LogMethodHeader("BatchJobReprioritize");
      LogMethodParams(MethodParametersType.Request, 
        "jobId", "[" + jobId + "]", 
        "priority", "[" + priority.ToString() + "]");
      
      ServiceResult result = null;
      try
      {
        string jobId_c = Convert.ToWS_String(jobId);
        // An undefined priority throws in the converter, so nothing is sent and the caller gets a
        // ConnectionError.
        Proxy.BatchJobPriority priority_c = Convert.ToWS_BatchJobPriority(priority);

        Proxy.ServiceResult wsResult = m_pProxy.BatchJobReprioritize(m_authenticationTicket, jobId_c, priority_c, out m_authenticationTicket);

        result = CreateServiceResult(wsResult);
        
        LogServiceResult(result, FailedServiceResultType.Service);
        if (result.Success == true)
          LogMethodParams(MethodParametersType.Response);
        
      }
      catch(Exception e) 
      {
        result = CreateServiceResultFailed(e);
      
        LogServiceResult(result, FailedServiceResultType.Technical);
      }
      
      return result;
    }
    

    public ServiceResult BatchJobResubmit(string jobId, string submittedBy)
    {
      LogMethodHeader("BatchJobResubmit");
      LogMethodParams(MethodParametersType.Request, 
        "jobId", "[" + jobId + "]", 
        "submittedBy", "[" + submittedBy + "]");
      
      ServiceResult result = null;
      try
      {
        string jobId_c = Convert.ToWS_String(jobId);
        string submittedBy_c = Convert.ToWS_String(submittedBy);

        // jobId and submittedBy are sent unchanged, with null strings left as null.
        Proxy.ServiceResult wsResult = m_pProxy.BatchJobResubmit(m_authenticationTicket, jobId_c, submittedBy_c, out m_authenticationTicket);

        result = CreateServiceResult(wsResult);
        
        LogServiceResult(result, FailedServiceResultType.Service);
        if (result.Success == true)
          LogMethodParams(MethodParametersType.Response);
        
      }
      catch(Exception e) 
      {
        result = CreateServiceResultFailed(e);
      
        LogServiceResult(result, FailedServiceResultType.Technical);
      }
      
      return result;
    }
    

    public ServiceResult BatchJobSetDescription(string jobId, string description)
    {
      LogMethodHeader("BatchJobSetDescription");
      LogMethodParams(MethodParametersType.Request, 
        "jobId", "[" + jobId + "]", 
        "description", "[" + description + "]");
      
      ServiceResult result = null;
      try
      {
        string jobId_c = Convert.ToWS_String(jobId);
        string description_c = Convert.ToWS_String(description);

        // The new description is logged in full before the call and sent unchanged.
        Proxy.ServiceResult wsResult = m_pProxy.BatchJobSetDescription(m_authenticationTicket, jobId_c, description_c, out m_authenticationTicket);

        result = CreateServiceResult(wsResult);
        
        LogServiceResult(result, FailedServiceResultType.Service);
        if (result.Success == true)
          LogMethodParams(MethodParametersType.Response);
        
      }
      catch(Exception e) 
      {
        result = CreateServiceResultFailed(e);
      
        LogServiceResult(result, FailedServiceResultType.Technical);
      }
      
      return result;
    }
    

    public ServiceResult BatchJobSetProperties(string jobId, BatchJobPropertyInfo[] properties)
    {
      LogMethodHeader("BatchJobSetProperties");
      LogMethodParams(MethodParametersType.Request, 
        "jobId", "[" + jobId + "]", 
        "properties", "<Array, " + 
        (properties == null ? "null" : "Length=" + properties.Length.ToString()) + 
        ">");
      
      ServiceResult result = null;
      try
      {
        string jobId_c = Convert.ToWS_String(jobId);
        // Each property goes through ToWS_BatchJobPropertyInfo. Null elements stay null, and
        // ValueType must be one of the six AttrValueType members.
        Proxy.BatchJobPropertyInfo[] properties_c = Convert.ToWS_Array_BatchJobPropertyInfo(properties);

        Proxy.ServiceResult wsResult = m_pProxy.BatchJobSetProperties(m_authenticationTicket, jobId_c, properties_c, out m_authenticationTicket);

        result = CreateServiceResult(wsResult);
        
        LogServiceResult(result, FailedServiceResultType.Service);
        if (result.Success == true)
          LogMethodParams(MethodParametersType.Response);
        
      }
      catch(Exception e) 
      {
        result = CreateServiceResultFailed(e);
      
        LogServiceResult(result, FailedServiceResultType.Technical);
      }
      
      return result;
    }
    

    public ServiceResult BatchJobSetTableProperties(string jobId, BatchJobTablePropertyRowInfo[] tablePropertyRows)
    {
      LogMethodHeader("BatchJobSetTableProperties");
      LogMethodParams(MethodParametersType.Request, 
        "jobId", "[" + jobId + "]", 
        "tablePropertyRows", "<Array, " + 
        (tablePropertyRows == null ? "null" : "Length=" + tablePropertyRows.Length.ToString()) + 
        ">");
      
      ServiceResult result = null;
      try
      {
        string jobId_c = Convert.ToWS_String(jobId);
        // A null table is sent as an empty array, and each row's Values array is converted in
        // turn. A null row is sent as null.
        Proxy.BatchJobTablePropertyRowInfo[] tablePropertyRows_c = Convert.ToWS_Array_BatchJobTablePropertyRowInfo(tablePropertyRows);

        Proxy.ServiceResult wsResult = m_pProxy.BatchJobSetTableProperties(m_authenticationTicket, jobId_c, tablePropertyRows_c, out m_authenticationTicket);

        result = CreateServiceResult(wsResult);
        
        LogServiceResult(result, FailedServiceResultType.Service);
        if (result.Success == true)
          LogMethodParams(MethodParametersType.Response);
        
      }
      catch(Exception e) 
      {
        result = CreateServiceResultFailed(e);
      
        LogServiceResult(result, FailedServiceResultType.Technical);
      }
      
      return result;
    }
    

    public ServiceResult BatchJobSubmit(string jobId, string submittedBy)
    {
      LogMethodHeader("BatchJobSubmit");
      LogMethodParams(MethodParametersType.Request, 
        "jobId", "[" + jobId + "]", 
        "submittedBy", "[" + submittedBy + "]");
      
      ServiceResult result = null;
      try
      {
        string jobId_c = Convert.ToWS_String(jobId);
        string submittedBy_c = Convert.ToWS_String(submittedBy);

        // This call has the same shape as BatchJobResubmit; only the proxy method differs.
        Proxy.ServiceResult wsResult = m_pProxy.BatchJobSubmit(m_authenticationTicket, jobId_c, submittedBy_c, out m_authenticationTicket);

        result = CreateServiceResult(wsResult);
        
        LogServiceResult(result, FailedServiceResultType.Service);
        if (result.Success == true)
          LogMethodParams(MethodParametersType.Response);
        
      }
      catch(Exception e) 
      {
        result = CreateServiceResultFailed(e);
      
        LogServiceResult(result, FailedServiceResultType.Technical);
      }
      
      return result;
    }
    

    public ServiceResult BatchJobSwitchLane(string jobId, Int64 lane)
    {
      LogMethodHeader("BatchJobSwitchLane");
      LogMethodParams(MethodParametersType.Request, 
        "jobId", "[" + jobId + "]", 
        "lane", "[" + lane.ToString() + "]");
      
      ServiceResult result = null;
      try
      {
        string jobId_c = Convert.ToWS_String(jobId);
        // lane is a 64-bit value passed on unchanged, with no range check here.
        Int64 lane_c = Convert.ToWS_Int64(lane);

        Proxy.ServiceResult wsResult = m_pProxy.BatchJobSwitchLane(m_authenticationTicket, jobId_c, lane_c, out m_authenticationTicket);

        result = CreateServiceResult(wsResult);
        
        LogServiceResult(result, FailedServiceResultType.Service);
        if (result.Success == true)
          LogMethodParams(MethodParametersType.Response);
        
      }
      catch(Exception e) 
      {
        result = CreateServiceResultFailed(e);
      
        LogServiceResult(result, FailedServiceResultType.Technical);
      }
      
      return result;
    }
    
    

    
    // IBatchQueueService

    public ServiceResult BatchQueueGetList(out BatchQueueInfo[] queues)
    {
      LogMethodHeader("BatchQueueGetList");
      LogMethodParams(MethodParametersType.Request);
      
      ServiceResult result = null;
      queues = null;
      try
      {
        Proxy.BatchQueueInfo[] queues_array = null;
        Proxy.ServiceResult wsResult = m_pProxy.BatchQueueGetList(m_authenticationTicket, out queues_array, out m_authenticationTicket);

        // A null queue list becomes an empty array, and null entries stay null.
        if (wsResult.Success == true)
          queues = Convert.ToInterface_Array_BatchQueueInfo(queues_array);
        
        result = CreateServiceResult(wsResult);
        
        LogServiceResult(result, FailedServiceResultType.Service);
        if (result.Success == true)
          LogMethodParams(MethodParametersType.Response, 
            "queues", "<Array, " + 
            (queues == null ? "null" : "Length=" + queues.Length.ToString()) + 
            ">");
        
      }
      catch(Exception e) 
      {
        result = CreateServiceResultFailed(e);
      
        LogServiceResult(result, FailedServiceResultType.Technical);
      }
      
      return result;
    }
    

    public ServiceResult BatchQueueGetPropertyTemplate(string queueName, out BatchJobPropertyInfo[] propertyTemplate)
    {
      LogMethodHeader("BatchQueueGetPropertyTemplate");
      LogMethodParams(MethodParametersType.Request, 
        "queueName", "[" + queueName + "]");
      
      ServiceResult result = null;
      propertyTemplate = null;
      try
      {
        Proxy.BatchJobPropertyInfo[] propertyTemplate_array = null;
        string queueName_c = Convert.ToWS_String(queueName);
        Proxy.ServiceResult wsResult = m_pProxy.BatchQueueGetPropertyTemplate(m_authenticationTicket, queueName_c, out propertyTemplate_array, out m_authenticationTicket);

        // The template uses the same property info type as job properties, so one converter serves
        // both.
        if (wsResult.Success == true)
          propertyTemplate = Convert.ToInterface_Array_BatchJobPropertyInfo(propertyTemplate_array);
        
        result = CreateServiceResult(wsResult);
        
        LogServiceResult(result, FailedServiceResultType.Service);
        if (result.Success == true)
          LogMethodParams(MethodParametersType.Response, 
            "propertyTemplate", "<Array, " + 
            (propertyTemplate == null ? "null" : "Length=" + propertyTemplate.Length.ToString()) + 
            ">");
        
      }
      catch(Exception e) 
      {
        result = CreateServiceResultFailed(e);
      
        LogServiceResult(result, FailedServiceResultType.Technical);
      }
      
      return result;
    }
    

    public ServiceResult BatchQueueGetTablePropertyTemplateRow(string queueName, out BatchJobPropertyInfo[] tablePropertyTemplate)
    {
      LogMethodHeader("BatchQueueGetTablePropertyTemplateRow");
      LogMethodParams(MethodParametersType.Request, 
        "queueName", "[" + queueName + "]");
      
      ServiceResult result = null;
      tablePropertyTemplate = null;
      try
      {
        Proxy.BatchJobPropertyInfo[] tablePropertyTemplate_array = null;
        string queueName_c = Convert.ToWS_String(queueName);
        Proxy.ServiceResult wsResult = m_pProxy.BatchQueueGetTablePropertyTemplateRow(m_authenticationTicket, queueName_c, out tablePropertyTemplate_array, out m_authenticationTicket);

        // The table template is a single flat property array, not a set of rows, so it is
        // converted with the job property converter instead of the row converter.
        if (wsResult.Success == true)
          tablePropertyTemplate = Convert.ToInterface_Array_BatchJobPropertyInfo(tablePropertyTemplate_array);
        
        result = CreateServiceResult(wsResult);
        
        LogServiceResult(result, FailedServiceResultType.Service);
        if (result.Success == true)
          LogMethodParams(MethodParametersType.Response, 
            "tablePropertyTemplate", "<Array, " + 
            (tablePropertyTemplate == null ? "null" : "Length=" + tablePropertyTemplate.Length.ToString()) + 
            ">");
        
      }
      catch(Exception e) 
      {
        result = CreateServiceResultFailed(e);
      
        LogServiceResult(result, FailedServiceResultType.Technical);
      }
      
      return result;
    }
    

    public ServiceResult BatchQueueListAvailableTimeZones(out BatchScheduleTimeZoneInfo[] availableTimeZones)
    {
      LogMethodHeader("BatchQueueListAvailableTimeZones");
      LogMethodParams(MethodParametersType.Request);
      
      ServiceResult result = null;
      availableTimeZones = null;
      try
      {
        Proxy.BatchScheduleTimeZoneInfo[] availableTimeZones_array = null;
        Proxy.ServiceResult wsResult = m_pProxy.BatchQueueListAvailableTimeZones(m_authenticationTicket, out availableTimeZones_array, out m_authenticationTicket);

        // Time zones are copied by identifier and display name. No TimeZoneInfo lookup takes place
        // here.
        if (wsResult.Success == true)
          availableTimeZones = Convert.ToInterface_Array_BatchScheduleTimeZoneInfo(availableTimeZones_array);
        
        result = CreateServiceResult(wsResult);
        
        LogServiceResult(result, FailedServiceResultType.Service);
        if (result.Success == true)
          LogMethodParams(MethodParametersType.Response, 
            "availableTimeZones", "<Array, " + 
            (availableTimeZones == null ? "null" : "Length=" + availableTimeZones.Length.ToString()) + 
            ">");
        
      }
      catch(Exception e) 
      {
        result = CreateServiceResultFailed(e);
      
        LogServiceResult(result, FailedServiceResultType.Technical);
      }
      
      return result;
    }
    

    public ServiceResult BatchQueueLockScheduling(string queueName)
    {
      LogMethodHeader("BatchQueueLockScheduling");
      LogMethodParams(MethodParametersType.Request, 
        "queueName", "[" + queueName + "]");
      
      ServiceResult result = null;
      try
      {
        string queueName_c = Convert.ToWS_String(queueName);

        // Only the queue name and the ticket are sent. The method returns nothing besides the
        // result and the replaced ticket.
        Proxy.ServiceResult wsResult = m_pProxy.BatchQueueLockScheduling(m_authenticationTicket, queueName_c, out m_authenticationTicket);

        result = CreateServiceResult(wsResult);
        
        LogServiceResult(result, FailedServiceResultType.Service);
        if (result.Success == true)
          LogMethodParams(MethodParametersType.Response);
        
      }
      catch(Exception e) 
      {
        result = CreateServiceResultFailed(e);
      
        LogServiceResult(result, FailedServiceResultType.Technical);
      }
      
      return result;
    }
    

    public ServiceResult BatchQueueUnlockScheduling(string queueName)
    {
      LogMethodHeader("BatchQueueUnlockScheduling");
      LogMethodParams(MethodParametersType.Request, 
        "queueName", "[" + queueName + "]");
      
      ServiceResult result = null;
      try
      {
        string queueName_c = Convert.ToWS_String(queueName);

        // This call has the same shape as BatchQueueLockScheduling, calling the proxy's unlock
        // method with the same queue name handling.
        Proxy.ServiceResult wsResult = m_pProxy.BatchQueueUnlockScheduling(m_authenticationTicket, queueName_c, out m_authenticationTicket);

        result = CreateServiceResult(wsResult);
        
        LogServiceResult(result, FailedServiceResultType.Service);
        if (result.Success == true)
          LogMethodParams(MethodParametersType.Response);
        
      }
      catch(Exception e) 
      {
        result = CreateServiceResultFailed(e);
      
        LogServiceResult(result, FailedServiceResultType.Technical);
      }
      
      return result;
    }
    
    

    
    // IBatchWorkerService

    public ServiceResult BatchWorkerGetList(out BatchWorkerInfo[] workers)
    {
      LogMethodHeader("BatchWorkerGetList");
      LogMethodParams(MethodParametersType.Request);
      
      ServiceResult result = null;
      workers = null;
      try
      {
        Proxy.BatchWorkerInfo[] workers_array = null;
        Proxy.ServiceResult wsResult = m_pProxy.BatchWorkerGetList(m_authenticationTicket, out workers_array, out m_authenticationTicket);

        // A null worker list becomes empty. LastActive values are copied unchanged.
        if (wsResult.Success == true)
          workers = Convert.ToInterface_Array_BatchWorkerInfo(workers_array);
        
        result = CreateServiceResult(wsResult);
        
        LogServiceResult(result, FailedServiceResultType.Service);
        if (result.Success == true)
          LogMethodParams(MethodParametersType.Response, 
            "workers", "<Array, " + 
            (workers == null ? "null" : "Length=" + workers.Length.ToString()) + 
            ">");
        
      }
      catch(Exception e) 
      {
        result = CreateServiceResultFailed(e);
      
        LogServiceResult(result, FailedServiceResultType.Technical);
      }
      
      return result;
    }
    

    public ServiceResult BatchWorkerNotify(string workerName)
    {
      LogMethodHeader("BatchWorkerNotify");
      LogMethodParams(MethodParametersType.Request, 
        "workerName", "[" + workerName + "]");
      
      ServiceResult result = null;
      try
      {
        string workerName_c = Convert.ToWS_String(workerName);

        // The worker name is sent as given. Like every other operation, this call replaces the
        // stored ticket with the one the service returns.
        Proxy.ServiceResult wsResult = m_pProxy.BatchWorkerNotify(m_authenticationTicket, workerName_c, out m_authenticationTicket);

        result = CreateServiceResult(wsResult);
        
        LogServiceResult(result, FailedServiceResultType.Service);
        if (result.Success == true)
          LogMethodParams(MethodParametersType.Response);
        
      }
      catch(Exception e) 
      {
        result = CreateServiceResultFailed(e);
      
        LogServiceResult(result, FailedServiceResultType.Technical);
      }
      
      return result;
    }
    
  }
}
