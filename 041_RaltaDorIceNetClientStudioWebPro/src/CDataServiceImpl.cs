/*
 * Implements IDataService by forwarding each call to a studio service object reached through the
 * static StudioService class. Which object that is depends on the constructor: a REST client built
 * for a URL, or an in-process database client that works through the SDK's static application
 * settings. Nearly every operation opens StudioService.AccessService() in a using block and calls
 * the matching method on StudioService.Instance. It then passes the returned ServiceResult to
 * LogWebServiceResult, which logs success or raises ServiceError and throws, and finally converts
 * interface-side types to this assembly's types with CDataServiceConvert. Bulk content moves in
 * blocks sized by FileTransferChunkSize. Methods that link model elements across packages first
 * run RequirePackageDependency. WebUrl and the StudioService handler are static, so the latest
 * constructor sets them for every instance.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Xml.Serialization;
using System.Diagnostics;
using System.IO;
using System.Threading;
using RaltaDor.IceNet.Client.Studio.WebProxy.Interface;

namespace RaltaDor.IceNet.Client.Studio.WebProxy
{
  /// <summary>
  /// This class allows communication to Studio.
  /// </summary>
  public class CDataServiceImpl : IDataService
  {
    #region IDataService
    /// <summary>
    /// Folder id exposed by CurrentFolder. It starts as an empty string and changes only through
    /// that property's setter, which also raises CurrentFolderChanged and writes a log line.
    /// </summary>
    private String m_currentFolder = "";

    /// <summary>
    /// Set by either constructor and returned unchanged by ConnectionName; nothing else in the
    /// class reads it.
    /// </summary>
    private String m_sConnectionName = "";

    /// <summary>
    /// Copied from the debug argument of either constructor. While it is false, LogMethodCall
    /// returns at once without building a stack trace, so the tracing calls cost almost nothing in
    /// normal runs.
    /// </summary>
    private bool IsDebugEnabled = false;

    /// <summary>
    /// IceNet core package name constant
    /// </summary>
    private const string corePackageConstant = "Core";
    /// <summary>
    /// Like the other constants below, this is a fixed name handed out unchanged by a matching
    /// read-only property near the end of the class. Changing a value here changes what every
    /// caller of that property receives.
    /// </summary>
    private const string iceNetDevelpomentPackageConstant = "IceNet.Development";

    /// <summary>
    /// Returned by the Object and File properties.
    /// </summary>
    private const string objectConstant = "Core.Object";
    private const string fileConstant = "Core.File";

    /// <summary>
    /// Returned by the Chart, ModelChart, DataChart, Package, PackageChart, OrganizationChart and
    /// Documentation properties respectively.
    /// </summary>
    private const string chartConstant = "IceNet.Development.Chart";
    private const string modelChartConstant = "IceNet.Development.ModelChart";
    private const string dataChartConstant = "IceNet.Development.DataChart";
    private const string packageConstant = "IceNet.Development.Package";
    private const string packageChartConstant = "IceNet.Development.PackageChart";
    private const string organizationChartConstant = "IceNet.Development.OrganizationChart";
    private const string documentationConstant = "IceNet.Development.Documentation";

    /// <summary>
    /// Static, so all instances share it. The REST constructor stores its URL here and the database
    /// constructor sets it to null. The REST handler and the version-mismatch message both read
    /// whatever value the most recent constructor wrote.
    /// </summary>
    private static String WebUrl;

    /// <summary>
    /// Backing store for AuthUserId. It is only stored and returned; no call in this class sends it
    /// to the service.
    /// </summary>
    private string m_authUserId;
    /// <summary>
    /// Block size in bytes for FileReadPart and FolderImportXMLData, and the starting block size
    /// for FileContentUpload. The database constructor sets 2097152 (2 MiB) and the REST
    /// constructor sets 262144 (256 KiB); the public setter can replace either value later.
    /// </summary>
    private int m_FileTransferChunkSize;

    public string GetWebServiceNamespace()
    {
      // Always an empty string here; nothing in this class builds or uses a service namespace.
      return "";
    }
    public string AuthUserId
    {
      // Plain store; the value is not validated and is not used by any other member of this class.
      set { m_authUserId = value; }
      get { return m_authUserId; }
    }

    public bool IsDesktop()
    {
      // Always false for this implementation, whichever constructor was used.
      return false;
    }

    public int FileTransferChunkSize
    {
      // Read fresh at the start of each transfer, so a change made through the setter affects only
      // transfers started afterwards.
      get { return m_FileTransferChunkSize; }
      set { m_FileTransferChunkSize = value; }
    }

    protected void OnLog(LogMsgType msgType, string msg)
    {
        // The null check lets the class run with no Log subscriber: messages are dropped instead
        // of causing a NullReferenceException. Every message in the class, including those from
        // LogWebServiceResult, passes through here.
        if (Log != null)
        {
            Log(this, new LogEventArgs(msgType, msg));
        }
    }

    public void LogMessage(LogMsgType msgType, string msg)
    {
      // Public entry point onto the same Log event, so callers outside the class can write into
      // one log stream; it adds nothing to OnLog.
      OnLog(msgType, msg);
    }

    /// <summary>
    /// Log the call of a method with its arguments passed.
    /// If debug mode is deactivated just do nothing.
    /// </summary>
    /// <param name="stackLevels">Output scope level indicating from where the called method content must be retrieved.</param>
    /// <param name="aParamValues">Method input parameters with its passed values.</param>
    protected void LogMethodCall(int stackLevels, params object[] aParamValues)
    {
        // stackLevels counts frames upward from this method. Frame 0 is this method, so a method
        // calling it directly passes 1 to name itself. The overload without a level passes 2
        // because its own frame sits in between.
        if (IsDebugEnabled)
        {
            // Get the called method log content
            var calledMethod = (new StackTrace()).GetFrame(stackLevels).GetMethod();
            // The logged name is the declaring type plus method name of the chosen frame, so a
            // wrong stackLevels silently logs a different method rather than failing.
            this.LogMessage(LogMsgType.Info, "Calling " + calledMethod.DeclaringType + "." + calledMethod.Name);

            // Output the parameter values
            var aParameters = calledMethod.GetParameters();
            // Values are matched to parameters by position across the method's whole parameter
            // list. Out parameters print <out> but still use up their position, so the value array
            // keeps slots aligned with the signature. For example, FileRead passes three values
            // for five parameters: fileObjId, latestVersion and version print their values, while
            // pOutputStream and pProgress print the length-mismatch marker.
            int i;
            for (i = 0; i < aParameters.Length; i++)
            {
                var parameter = aParameters[i];
                if (parameter.IsOut)
                {
                    this.LogMessage(LogMsgType.Info, $"    {parameter.Name,-20} = <out>");
                }
                else
                {
                    string sParamValue = string.Empty;
                    // The length check comes first so the array is never indexed past its end.
                    // Null is tested before the type check because IsInstanceOfType returns false
                    // for null, which would otherwise mislabel a null as a type mismatch.
                    if (aParamValues.Length <= i)
                    {
                        sParamValue = "<parameter array length mismatch>";
                    }
                    else if (aParamValues[i] == null)
                    {
                        sParamValue = "<null>";
                    }
                    else if (!parameter.ParameterType.IsInstanceOfType(aParamValues[i]))
                    {
                        // A value whose runtime type cannot be assigned to the declared parameter
                        // type prints a marker instead of its text. Passing a string where the
                        // signature has a long would show up here, which exposes a misaligned
                        // value array.
                        sParamValue = "<parameter type mismatch>";
                    }
                    else
                    {
                        // Boxed value types, such as FileRead's long version, print through their
                        // own ToString; reference types print whatever their ToString returns.
                        sParamValue = aParamValues[i].ToString();
                    }
                    // The ,-20 alignment pads the parameter name on the right to 20 characters, so
                    // names of up to that length line their values up in one column.
                    this.LogMessage(LogMsgType.Info, $"    {parameter.Name,-20} = [{sParamValue}]");
                } // end if parameter.IsOut
            } // /for
        }
    }

    /// <summary>
    /// Log the call of a method with its arguments passed.
    /// If debug mode is deactivated just do nothing.
    /// </summary>
    /// <param name="aParamValues">Method input parameters with its passed values.</param>
    protected void LogMethodCall(params object[] aParamValues)
    {
        // Passing 2 rather than 1 makes the log name the public method that called this overload
        // (for example FileRead) instead of the overload itself.
        this.LogMethodCall(2, aParamValues);
    }

    /// <summary>
    /// Database service types
    /// </summary>
    public enum DatabaseService { SQLServer, Oracle, PostgreSQL };

    /// <summary>
    /// Sets up the in-process database path. It sets the block size, clears WebUrl and installs a
    /// handler that supplies a database client. It then maps the enum to the SDK's database service
    /// name and hands everything to SetDatabaseConnection.
    /// </summary>
    public CDataServiceImpl(string connectionName, string user, DatabaseService dbFamily, string dbstring, string vaultstring, bool debug, LogEventHandler logEventHandler)
    {
      // 2097152 bytes is 2 MiB per block, eight times the REST default set by the other
      // constructor.
      FileTransferChunkSize = 2097152;
      m_sConnectionName = connectionName;
      // Clears any URL left by an earlier REST instance, since WebUrl is static; the database path
      // never reads it.
      WebUrl = null;
      // Set before any logging can happen, so LogMethodCall honours the flag from the first call.
      IsDebugEnabled = debug;
      // Now we set the new Log event
      this.Log = logEventHandler;

      // Runs before the handler below is added, so whatever these two calls clear cannot remove
      // the new handler.
      clearHandlers();

      // The handler builds a new database client each time StudioService raises RequestServiceImpl
      // and hands it back through e.Service.
      StudioService.RequestServiceImpl += 
          delegate(object s, RequestServiceImplEventArgs e)
          {
              e.Service = new DatabaseClient.StudioServiceDatabaseClient();
          };

      // This initial value is always overwritten, because each listed case assigns its own name
      // and the default branch throws.
      string dbFamilyString = "SQLServer";
      switch (dbFamily)
      {
          case DatabaseService.SQLServer:
              dbFamilyString = "SQLServer";
              break;
          case DatabaseService.PostgreSQL:
              dbFamilyString = "PostgreSQL";
              break;
          case DatabaseService.Oracle:
              // Oracle maps to "OracleMD", not to the enum member's name, so
              // DatabaseService.ToString() cannot replace this switch.
              dbFamilyString = "OracleMD";
              break;
          default:
              // Reached only for a value outside the three members, for example an integer cast to
              // DatabaseService.
              throw new ApplicationException("Unknown database service.");
      }

      // Runs last. The raw vault XML is handed on unparsed; SetDatabaseConnection parses it later,
      // inside the vault handler, each time a vault is requested.
      SetDatabaseConnection(user, dbFamilyString, dbstring, vaultstring);
    }

    /// <summary>
    /// Create a service by its type.
    /// </summary>
    /// <param name="isRestService">True if the REST Service should be used. Other resolution will be used if false (currently not supported)</param>
    public CDataServiceImpl(bool isRestService, string connectionName, string url, bool debug, LogEventHandler logEventHandler)
    {
      m_sConnectionName = connectionName;
      // 262144 bytes is 256 KiB per block for REST transfers; FileContentUpload may still raise or
      // lower it per vault.
      FileTransferChunkSize = 262144;
      // Overwrites the static WebUrl that every instance shares, including instances created
      // earlier.
      WebUrl = url;
      IsDebugEnabled = debug;
      // Now we set the new Log event
      this.Log = logEventHandler;

      if (isRestService)
      {
        // Clears existing registrations before adding the REST handler, the same order the
        // database constructor uses.
        clearHandlers();
        StudioService.RequestServiceImpl +=
            delegate (object s, RequestServiceImplEventArgs e)
            {
              // The handler reads the static WebUrl when it runs, not when it is registered, so it
              // connects to the URL set by the latest constructor. Each raise builds a new REST
              // client.
              var client = new RestServiceClient.StudioServiceRestServiceClient(WebUrl);
              e.Service = client;
            };
      } else
      {
        // Thrown after the fields above are set and before any handler is installed or cleared.
        throw new InvalidOperationException("SOAP Service is not supported anymore. Use REST service instead.");
      }
    }

    /// <summary>
    /// Looks up a PNG embedded in this assembly under its Images resource folder. For imageId
    /// "Folder" the name is the prefix followed by "Folder.png". GetManifestResourceStream returns
    /// null for an unknown name, and this method then returns null instead of throwing.
    /// </summary>
    private System.Drawing.Image GetLocalImage(string imageId)
    {
      Stream pStream;
      System.Drawing.Image pImage;
      pStream = this.GetType().Assembly.GetManifestResourceStream("RaltaDor.IceNet.Client.Studio.WebProxy.Images." + imageId + ".png");
      if (pStream != null)
      {
        // The Bitmap is built straight from the resource stream; the stream is not closed here.
        pImage = new System.Drawing.Bitmap(pStream);
        return pImage;
      }
      return null;
    }

    /// <summary>
    /// This event allows using other Log implementation.
    /// </summary>
    public event LogEventHandler Log;

    /// <summary>
    /// Configures the SDK's static application settings and two of its event handlers. Because
    /// these are static, a second database instance overwrites the settings, and its handlers are
    /// added alongside the earlier ones rather than replacing them.
    /// </summary>
    private void SetDatabaseConnection(String user, string databaseService, String dbstring, string vaultsXmlSettings)
    {
      // Set license file path
      RaltaDor.IceNet.Sdk.IceNetApplication.LicenseFilePath = RaltaDor.IceNet.Sdk.IceNetConfig.Settings.LicensePath;
      // The license path, core-editability and dependency enforcement are copied from the SDK's
      // own configuration settings, not from constructor arguments.
      RaltaDor.IceNet.Sdk.IceNetApplication.IsCoreEditable = RaltaDor.IceNet.Sdk.IceNetConfig.Settings.IsCoreEditable;
      RaltaDor.IceNet.Sdk.IceNetApplication.EnforceDependencies = RaltaDor.IceNet.Sdk.IceNetConfig.Settings.EnforceDependencies;

      // This is the mapped name from the constructor's switch, for example "OracleMD" for Oracle.
      RaltaDor.IceNet.Sdk.IceNetApplication.DatabaseService = databaseService;
      RaltaDor.IceNet.Sdk.IceNetApplication.DatabaseConnectionString = dbstring;

      // The user name given to the database constructor becomes the SDK's user name for the whole
      // process, since the property is static.
      RaltaDor.IceNet.Sdk.IceNetApplication.IceNetUserName = user;

      // Activate domain business model
      RaltaDor.IceNet.Sdk.IceNetApplication.RequestImplAssemblies += delegate(object sender,
          RaltaDor.IceNet.Core.Model.Implementation.RequestImplAssembliesEventArgs e)
      {
        // Whenever the SDK asks for implementation assemblies, it receives only the assembly that
        // contains DevelopmentBOFactories, which makes that assembly's business object factories
        // available.
        e.Assemblies = new[]
        {
          typeof(DevelopmentBOFactories).Assembly
        };
      };

      // The handler captures vaultsXmlSettings and parses it again each time a vault is requested.
      // An explicit vault entry in that XML takes priority; otherwise the SDK's lookup by vault
      // name is used.
      RaltaDor.IceNet.Sdk.IceNetApplication.RequestVaultProtocol += delegate (object sender, RaltaDor.IceNet.Core.Database.RequestVaultProtocolEventArgs e)
      {
        // Null or empty settings skip parsing altogether, leaving VaultProtocol unset so the
        // name-based fallback below applies.
        if (string.IsNullOrEmpty(vaultsXmlSettings) == false)
        {
          var xDoc = new XmlDocument();
          try
          {
            // Malformed XML becomes an ApplicationException that names the requested vault and
            // wraps the XmlException as the inner exception.
            xDoc.LoadXml(vaultsXmlSettings);
          }
          catch (XmlException ex)
          {
            throw new ApplicationException(string.Format("Cannot read XML configuration for vault [Name={0}]: {1}", e.VaultName, ex.Message), ex);
          }

          // Builds the vault configurations from the document's root element together with the
          // application base path, and returns them keyed by vault name for the lookup below.
          var vaults = RaltaDor.IceNet.Sdk.Utils.VaultUtils.CreateVaultConfiguration(xDoc.DocumentElement, RaltaDor.IceNet.Sdk.Utils.PathUtils.GetApplicationBasePath());
          RaltaDor.IceNet.Sdk.VaultsConfig.VaultConfig vaultConfig;
          // A vault missing from the XML leaves VaultProtocol null, which sends the request to the
          // fallback.
          if (vaults.TryGetValue(e.VaultName, out vaultConfig))
          {
            e.VaultProtocol = RaltaDor.IceNet.Sdk.Utils.VaultUtils.RequestVaultProtocolFromConfig(e.Repository, vaultConfig);
          }
        }

        // Covers empty settings, names not listed in the XML, and a configured entry that produced
        // no protocol.
        if (e.VaultProtocol == null)
        {
          e.VaultProtocol = RaltaDor.IceNet.Sdk.Utils.VaultUtils.RequestVaultProtocolFromConfig(e.Repository, e.VaultName);
        }
      };
    }

    /// <summary>
    /// Resets the static StudioService and clears its RequestServiceImpl registrations. Both
    /// constructors call it before adding their own handler.
    /// </summary>
    private void clearHandlers()
    {
      RaltaDor.IceNet.Client.Studio.WebProxy.Interface.StudioService.Reset();
      RaltaDor.IceNet.Client.Studio.WebProxy.Interface.StudioService.ClearRequestServiceImplEvent();
    }

    /// <summary>
    /// Check if the service interface version returned by REST service
    /// is what this plugin requires.
    /// </summary>
    public void CheckServiceInterfaceVersion()
    {
      // Only a REST client is checked. Any other service object, such as the database client,
      // passes without a check and without an exception.
      var studioService = StudioService.Instance;

      // For the REST service check the version returned
      if (studioService is RestServiceClient.StudioServiceRestServiceClient)
      {
        string serviceArtifactId, serviceVersion;
        // When the service cannot report its identity, this throws a generic ApplicationException;
        // the reason is left to whatever the client logged.
        if (!((RestServiceClient.StudioServiceRestServiceClient)studioService).TryGetServiceVersion(out serviceArtifactId, out serviceVersion))
        {
          throw new ApplicationException("Cannot retrieve REST service version. See log for details.");
        }

        string requiredArtifactId = "RaltaDor.IceNet.Studio";
        string requiredVersion = "8.2.0.0";

        if (serviceArtifactId != requiredArtifactId
            || serviceVersion != requiredVersion)
        {
          // The message lists the static WebUrl together with the installed and required pairs,
          // one per line, so the mismatch can be read straight from the exception text.
          throw new Exception("REST Service/Version mismatch:"
              + "\r\n    URL: " + CDataServiceImpl.WebUrl
              + "\r\n    Installed: " + serviceArtifactId + ", " + serviceVersion
              + "\r\n    Required: " + requiredArtifactId + ", " + requiredVersion);

        }
      }
    }

    /// <summary>
    /// Empty in this implementation: the proxy arguments are ignored and nothing is stored.
    /// </summary>
    public void SetProxy(string url, string user, string password)
    {

    }

    /// <summary>
    /// Empty in this implementation; nothing is configured.
    /// </summary>
    public void SetIEProxy()
    {

    }

    /// <summary>
    /// Always an empty string, even when a REST URL is stored in WebUrl.
    /// </summary>
    public string Url { get { return ""; } }
    public string ConnectionName {get { return m_sConnectionName;}}

    /// <summary>
    /// Both connection settings below are no-ops here; their arguments are ignored.
    /// </summary>
    public void SetDisableHttpKeepAlive(bool disableHttpKeepAlive)
    {
    }

    public void SetDisableExpect100Continue(bool disableExpect100Continue)
    {
    }

    /// <summary>
    /// Success only logs the given message as Info. Failure raises ServiceError, logs each
    /// DeveloperDetails line as an error, and then throws. As a result, a caller that reaches its
    /// own "return result.Success" after this call always returns true.
    /// </summary>
    private void LogWebServiceResult(ServiceResult webResult, string SuccessMgs)
    {
      if (webResult.Success)
      {
        this.OnLog(LogMsgType.Info, SuccessMgs);
      }
      else
      {
        // The event fires before the throw, so ServiceError subscribers learn of the failure even
        // when the caller catches the exception.
        this.OnServiceError(webResult);

        if (!String.IsNullOrEmpty(webResult.DeveloperDetails))
        {
          // Splitting on '\n' alone leaves a trailing '\r' on each line when the details use
          // "\r\n" line breaks.
          string[] sLines = webResult.DeveloperDetails.Split('\n');
          foreach (string sLine in sLines)
          {
            this.OnLog(LogMsgType.Error, sLine);
          }
        }
        // The message joins ErrorMessage and DeveloperDetails with ": ". The exception carries its
        // own Hashtable, a separate object from the one handed to ServiceError subscribers.
        throw new ServiceErrorException(webResult.ErrorMessage + ": " + webResult.DeveloperDetails, CreateServiceErrorHashtable(webResult));
      }
    }

    /// <summary>
    /// Event raised after a folder or an object or a relationship are created.
    /// </summary>
    public event CreateEventHandler Create;


    /// <summary>
    /// Raise the Object.Create event.
    /// </summary>
    /// <param name="sender">The component that raises the event. Element must be a GuiObjectInfo or a GuiRelationshipInfo.</param>
    /// <param name="e">Current folder Id</param>
    protected void ElementCreated(object sender, string e)
    {
      // Raised only by ObjectCreate and RelationshipCreate, each after the service call has
      // succeeded. The string argument is the folder id for objects and the source object id for
      // relationships.
      if (this.Create != null)
      {
        this.Create(sender, e);
      }
    }


    public event CurrentFolderChangedEventHandler CurrentFolderChanged;

    protected void OnCurrentFolderChanged()
    {
      // Raised by the CurrentFolder setter on every assignment, including one that stores the same
      // folder id again.
      if (this.CurrentFolderChanged != null)
      {
        this.CurrentFolderChanged(this, new EventArgs());
      }
    }

    public event ServiceErrorEventHandler ServiceError;

    protected void OnServiceError(ServiceResult sResult)
    {
      if (this.ServiceError != null)
      {
        // The Hashtable is built only when a subscriber exists, so failures nobody listens to skip
        // this allocation.
        Hashtable hErrorInfo = CreateServiceErrorHashtable(sResult);

        this.ServiceError(this, new ServiceErrorEventArgs(hErrorInfo));
      }
    }

    private Hashtable CreateServiceErrorHashtable(ServiceResult sResult)
    {
      // The keys "Ok", "ErrorMessage" and "DeveloperDetails" are what subscribers and exception
      // handlers look up; "Ok" holds the Success flag, which is false on every path that calls
      // this.
      return new Hashtable(){
        {"Ok", sResult.Success},
        {"ErrorMessage", sResult.ErrorMessage},
        {"DeveloperDetails", sResult.DeveloperDetails},
      };
    }

    public void ServiceImportDevelopmentModel()
    {
      // The pattern most methods below follow: a using block around StudioService.AccessService(),
      // one call on StudioService.Instance, then LogWebServiceResult. The using block disposes the
      // access scope even when LogWebServiceResult throws.
      using (StudioService.AccessService())
      {
        ServiceResult result = StudioService.Instance.ServiceImportDevelopmentModel();
        LogWebServiceResult(result, "Development Data Model imported/updated.");
      }
    }

    public void ServiceGetImage(string imageId, out System.Drawing.Image pImage)
    {
      // Opens no access scope and makes no service call here; the lookup is delegated entirely to
      // ImageReader.
      WebProxy.Utils.ImageReader.GetObjectImage(imageId, out pImage);
    }


    public bool ServiceCopy(string[] aFolderIds, string[] aObjectIds, string targetFolderId)
    {
      using (StudioService.AccessService())
      {
        // Folders and objects travel in one request; either id array is passed through exactly as
        // received.
        ServiceResult result = StudioService.Instance.ServiceCopy(aFolderIds, aObjectIds, targetFolderId);
        LogWebServiceResult(result, "...copying completed.");
        return result.Success;
      }
    }

    public bool ServiceKeepAlive()
    {
      using (StudioService.AccessService())
      {
        // The "... done." message is logged as Info on every successful call.
        ServiceResult result = StudioService.Instance.ServiceKeepAlive();
        LogWebServiceResult(result, "... done.");
        return result.Success;
      }
    }

    public bool ServiceMove(string[] aFolderIds, string[] aObjectIds, string targetFolderId)
    {
      using (StudioService.AccessService())
      {
        // Same argument shape as ServiceCopy, so callers can switch between copying and moving
        // without rebuilding the id arrays.
        ServiceResult result = StudioService.Instance.ServiceMove(aFolderIds, aObjectIds, targetFolderId);
        LogWebServiceResult(result, "...moving completed.");
        return result.Success;
      }
    }

    public bool Login(string username, string password, out string errorMessage)
    {
      using (StudioService.AccessService())
      {
        // Always set to an empty string. A failed login reaches the caller as
        // ServiceErrorException from LogWebServiceResult, not through this out parameter.
        errorMessage = "";
        ServiceResult result = StudioService.Instance.Login(username, password);
        // The username appears in the Info message on success only; the password is never logged.
        LogWebServiceResult(result, "You are currently logged in as " + username + ".");
        return result.Success;
      }
    }

    public bool RepositoryGetStatus(out RepositoryMode repositoryMode, out DateTime databaseTimestamp, out DateTime runtimeTimestamp, out DateTime modelTimestamp, out DateTime configTimestamp)
    {
      using (StudioService.AccessService())
      {
        Interface.RepositoryMode mode;
        // This result is never passed to LogWebServiceResult, so a failed call neither logs nor
        // throws, and returns false unless the mode check below throws first.
        ServiceResult result = StudioService.Instance.RepositoryGetStatus(out mode, out databaseTimestamp, out runtimeTimestamp, out modelTimestamp, out configTimestamp);
        // Maps the interface enum onto this assembly's enum member by member; any other value
        // throws instead of returning.
        if (mode == Interface.RepositoryMode.Design)
        {
          // The four timestamps need no mapping; they went straight from the service into the
          // caller's out parameters.
          repositoryMode = RepositoryMode.Design;
        }
        else if (mode == Interface.RepositoryMode.Runtime)
        {
          repositoryMode = RepositoryMode.Runtime;
        }
        else
        {
          throw new Exception("Unknown Repository mode.");
        }
        return result.Success;
      }
    }

    public bool RepositorySetMode(RepositoryMode repositoryMode)
    {
      using (StudioService.AccessService())
      {
        Interface.RepositoryMode mode;
        // Maps in the opposite direction to RepositoryGetStatus. An unmapped value throws before
        // any service call is made.
        if (repositoryMode == RepositoryMode.Design)
        {
          mode = Interface.RepositoryMode.Design;
        }
        else if (repositoryMode == RepositoryMode.Runtime)
        {
          mode = Interface.RepositoryMode.Runtime;
        }
        else
        {
          throw new Exception("Unknown Repository mode.");
        }
        // Skips LogWebServiceResult, so a failure returns false without logging, without raising
        // ServiceError and without throwing, unlike most methods here.
        return StudioService.Instance.RepositorySetMode(mode).Success;
      }
    }

    public void ResetConfigTimestamp()
    {
      using (StudioService.AccessService())
      {
        // Resets the config timestamp on the service; a failure throws from LogWebServiceResult.
        ServiceResult result = StudioService.Instance.ResetConfigTimestamp();
        LogWebServiceResult(result, "...config timestamp resetted.");
      }
    }

    public void ResetCommonCache()
    {
      using (StudioService.AccessService())
      {
        // Resets the service's common cache; a failure throws from LogWebServiceResult.
        ServiceResult result = StudioService.Instance.ResetCommonCache();
        LogWebServiceResult(result, "...common cache resetted.");
      }
    }

    public bool PackageGetDependencies(String packageId, out PackageInfo[] aDependency)
    {
      using (StudioService.AccessService())
      {
        Interface.PackageInfo[] aDependencyTmp;
        ServiceResult result = StudioService.Instance.PackageGetDependencies(packageId, out aDependencyTmp);
        LogWebServiceResult(result, "Package dependencies received.");
        // The output array is sized from the service array, then filled by the converter through
        // ref; both arrays are the same length.
        aDependency = new PackageInfo[aDependencyTmp.Length];
        CDataServiceConvert.PackageInfoArrayWs2Cs(ref aDependencyTmp, ref aDependency);
        return result.Success;
      }
    }

    public bool PackageGetDependendPackages(String packageId, out PackageInfo[] aDependendPackage)
    {
      using (StudioService.AccessService())
      {
        Interface.PackageInfo[] aDependendPackageTmp;
        // Asks the service for the packages that depend on packageId, the reverse direction of
        // PackageGetDependencies.
        ServiceResult result = StudioService.Instance.PackageGetDependentPackages(packageId, out aDependendPackageTmp);
        LogWebServiceResult(result, "Dependend packages received.");
        aDependendPackage = new PackageInfo[aDependendPackageTmp.Length];
        CDataServiceConvert.PackageInfoArrayWs2Cs(ref aDependendPackageTmp, ref aDependendPackage);
        return result.Success;
      }
    }

    /// <summary>
    /// Consulted by RequirePackageDependency before it adds a dependency between packages. A
    /// subscriber can set Cancel to refuse. With no subscriber at all, no dependency is ever added
    /// automatically.
    /// </summary>
    public event EventHandler<RequestPackageDependencyEventArgs> RequestPackageDependency;

    /// <summary>
    /// Called before a model element in one package is linked to something in another. The first
    /// argument names the package that would gain the dependency, the second the package it would
    /// then depend on. Callers pass the owning element's package first.
    /// </summary>
    private void RequirePackageDependency(String dependentPackageId, String dependingPackageId)
    {
      ServiceResult result;
      Interface.PackageInfo sPackageInfo1;
      Interface.PackageInfo sPackageInfo2;
      // Both package lookups run in their own access scope while the caller's scope is still open,
      // so AccessService is entered twice on this path. A failed lookup throws out of the calling
      // method.
      using (StudioService.AccessService())
      {
        result = StudioService.Instance.PackageGetInfo(dependentPackageId, out sPackageInfo1);
        LogWebServiceResult(result, "Package received.");
        result = StudioService.Instance.PackageGetInfo(dependingPackageId, out sPackageInfo2);
        LogWebServiceResult(result, "Package received.");
      }

      bool isDependent;
      bool isDependendPackage;

      // Any exception from either direction check is swallowed here, including a
      // ServiceErrorException from LogWebServiceResult, and the method returns without adding a
      // dependency.
      try
      {
        result = StudioService.Instance.PackageIsDependentOnPackage(dependentPackageId, dependingPackageId, out isDependent);
        LogWebServiceResult(result, "Dependency checked.");
        // The reverse check feeds the cycle test below: if the second package already depends on
        // the first, a link in the other direction would close a loop.
        result = StudioService.Instance.PackageIsDependentOnPackage(dependingPackageId, dependentPackageId, out isDependendPackage);
        LogWebServiceResult(result, "Dependency checked.");
      }
      catch
      {
        return;
      }

      // A link is not needed when the target package is the core package, when both ids name the
      // same package, or when the dependency already exists. The non-short-circuit | evaluates all
      // three conditions, which has no side effects here. For example, a type that uses the core
      // package never prompts for a link.
      if (!((sPackageInfo2.Name == corePackageConstant)
              | (sPackageInfo1.Id == sPackageInfo2.Id)
              | isDependent))
      {
        if (isDependendPackage)
        {
          // Creating an A-to-B link while B already depends on A would form the loop A to B to A,
          // so this throws and stops the calling operation before its service call.
          throw new ApplicationException(String.Format("Package dependency violation: creating a dependency from Package [Name={0}] to Package [Name={1}] would introduce a dependency cycle.", sPackageInfo1.Name, sPackageInfo2.Name));
        }
        else
        {
          if (RequestPackageDependency != null)
          {
            RequestPackageDependencyEventArgs e = new RequestPackageDependencyEventArgs(sPackageInfo1.Name, sPackageInfo2.Name);
            RequestPackageDependency(this, e);
            if (!e.Cancel)
            {
              // Adds the dependency only after a subscriber has allowed it. PackageAddDependency
              // opens its own access scope and throws on failure.
              PackageAddDependency(sPackageInfo1.Id, sPackageInfo2.Id);
            }
          }
        }
      }
    }

    public bool PackageAddDependency(String packageFromId, String packageToId)
    {
      using (StudioService.AccessService())
      {
        // Adds a dependency from packageFromId to packageToId; a failure throws from
        // LogWebServiceResult.
        ServiceResult result = StudioService.Instance.PackageAddDependency(packageFromId, packageToId);
        LogWebServiceResult(result, "Package dependency added.");
        return result.Success;
      }
    }

    public bool PackageRemoveDependency(String packageFromId, String packageToId)
    {
      using (StudioService.AccessService())
      {
        // Takes the same argument order as PackageAddDependency, so an added dependency is undone
        // by passing the same two ids.
        ServiceResult result = StudioService.Instance.PackageRemoveDependency(packageFromId, packageToId);
        LogWebServiceResult(result, "Package dependency removed.");
        return result.Success;
      }
    }

    public bool PackageGetRelTypes(String packageId, out RelTypeInfo[] aRelTypes)
    {
      using (StudioService.AccessService())
      {
        Interface.RelTypeInfo[] aRelTypesTmp;
        ServiceResult result = StudioService.Instance.PackageGetRelTypes(packageId, out aRelTypesTmp);
        LogWebServiceResult(result, "Relationship types received.");
        aRelTypes = new RelTypeInfo[aRelTypesTmp.Length];
        // Arrays are converted through ref in place; the target was sized to match on the line
        // above.
        CDataServiceConvert.RelTypeArrayWs2Cs(ref aRelTypesTmp, ref aRelTypes);
        return result.Success;
      }
    }

    public bool PackageGetObjTypes(String packageId, out ObjectTypeInfo[] aObjTypes)
    {
      using (StudioService.AccessService())
      {
        Interface.ObjTypeInfo[] aObjTypesTmp;
        ServiceResult result = StudioService.Instance.PackageGetObjTypes(packageId, out aObjTypesTmp);
        LogWebServiceResult(result, "Object Types received.");
        aObjTypes = new ObjectTypeInfo[aObjTypesTmp.Length];
        // Unlike the other array converters here, this one receives the source array by value and
        // only the target by ref.
        CDataServiceConvert.ObjTypeArrayWs2Cs(aObjTypesTmp, ref aObjTypes);
        return result.Success;
      }
    }

    public bool PackageGetList(out PackageInfo[] aPackageInfo)
    {
      using (StudioService.AccessService())
      {
        ServiceResult result;
        Interface.PackageInfo[] aPackageInfoTmp;
        result = StudioService.Instance.PackageGetList(out aPackageInfoTmp);
        LogWebServiceResult(result, "Packages received.");
        // Sizing the target from the service array assumes a non-null list, as the other list
        // methods do.
        aPackageInfo = new PackageInfo[aPackageInfoTmp.Length];
        CDataServiceConvert.PackageInfoArrayWs2Cs(ref aPackageInfoTmp, ref aPackageInfo);
        return result.Success;
      }
    }

    public bool PackageDestroy(String packageId)
    {
      using (StudioService.AccessService())
      {
        ServiceResult result;
        // Deletes the package; a failure throws from LogWebServiceResult.
        result = StudioService.Instance.PackageDestroy(packageId);
        LogWebServiceResult(result, "Package deleted.");
        return result.Success;
      }
    }

    public bool PackageCreate(String name, string displayName, String description, String version, out string id)
    {
      using (StudioService.AccessService())
      {
        ServiceResult result;
        // The new package id comes back from the service and is returned to the caller unchanged.
        result = StudioService.Instance.PackageCreate(name, displayName, description, version, out id);
        LogWebServiceResult(result, "Package created.");
        return result.Success;
      }
    }

    public bool PackageUpdate(PackageInfo sPackageInfo)
    {
      using (StudioService.AccessService())
      {
        ServiceResult result;
        Interface.PackageInfo sPackageInfoTmp = new Interface.PackageInfo();
        // Converted into a fresh interface struct first, so the caller's PackageInfo is only read.
        CDataServiceConvert.PackageInfoCs2Ws(ref sPackageInfo, ref sPackageInfoTmp);
        result = StudioService.Instance.PackageUpdate(sPackageInfoTmp);
        LogWebServiceResult(result, "Package details updated.");
        return result.Success;
      }
    }

    public bool PackageGetInfo(String packageId, out PackageInfo sPackageInfo)
    {
      using (StudioService.AccessService())
      {
        ServiceResult result;
        Interface.PackageInfo sPackageInfoTmp = new Interface.PackageInfo();
        // The struct created on the line above is overwritten by this out parameter.
        result = StudioService.Instance.PackageGetInfo(packageId, out sPackageInfoTmp);
        LogWebServiceResult(result, "Package details received.");
        sPackageInfo = new PackageInfo();
        CDataServiceConvert.PackageInfoWs2Cs(ref sPackageInfoTmp, ref sPackageInfo);
        return result.Success;
      }
    }

    public bool PackageGetInfoByName(String packageName, out PackageInfo sPackageInfo)
    {
      using (StudioService.AccessService())
      {
        ServiceResult result;
        Interface.PackageInfo sPackageInfoTmp = new Interface.PackageInfo();
        // Same as PackageGetInfo, but the package is found by its name instead of its id.
        result = StudioService.Instance.PackageGetInfoByName(packageName, out sPackageInfoTmp);
        LogWebServiceResult(result, "Package details received.");
        sPackageInfo = new PackageInfo();
        CDataServiceConvert.PackageInfoWs2Cs(ref sPackageInfoTmp, ref sPackageInfo);
        return result.Success;
      }
    }

    public bool PackageGetAttrTypes(String packageId, out AttrTypeInfo[] aAttrTypes)
    {
      using (StudioService.AccessService())
      {
        ServiceResult result;
        int i;
        Interface.AttrTypeInfo[] aAttrTypesTmp;
        result = StudioService.Instance.PackageGetAttrTypes(packageId, out aAttrTypesTmp);
        LogWebServiceResult(result, "Attribut types received.");
        i = 0;
        aAttrTypes = new AttrTypeInfo[aAttrTypesTmp.Length];
        // Converts element by element with a separate index, keeping output order equal to service
        // order.
        foreach (Interface.AttrTypeInfo aAttrType in aAttrTypesTmp)
        {
          aAttrTypes[i] = CDataServiceConvert.AttrTypeInfoWs2Cs(aAttrType);
          i++;
        }
        return result.Success;
      }
    }

    public bool AttrTypeRemoveEnumValue(String attrTypeId, String enumValue)
    {
      using (StudioService.AccessService())
      {
        ServiceResult result;
        // Removes one enum value from the attribute type; the value text appears in the log
        // message.
        result = StudioService.Instance.AttrTypeRemoveEnumValue(attrTypeId, enumValue);
        LogWebServiceResult(result, "Enums " + enumValue + " removed.");
        return result.Success;
      }
    }

    public bool AttrTypeAddEnumValue(String attrTypeId, String enumValue)
    {
      using (StudioService.AccessService())
      {
        ServiceResult result;
        // Adds one enum value to the attribute type; a failure throws from LogWebServiceResult.
        result = StudioService.Instance.AttrTypeAddEnumValue(attrTypeId, enumValue);
        LogWebServiceResult(result, "Enums " + enumValue + " added.");
        return result.Success;
      }
    }

    public bool AttrTypeGetEnumValues(String attrTypeId, out String[] enumValues)
    {
      using (StudioService.AccessService())
      {
        ServiceResult result;
        // The service fills enumValues directly; no conversion is needed.
        result = StudioService.Instance.AttrTypeGetEnumValues(attrTypeId, out enumValues);
        LogWebServiceResult(result, "Enums received.");
        return result.Success;
      }
    }

    public bool AttrTypeSetEnumValueIndices(String attrTypeId, String[] enumValues)
    {
      using (StudioService.AccessService())
      {
        ServiceResult result;
        // The array is sent in the caller's order; this method does not reorder or check it.
        result = StudioService.Instance.AttrTypeSetEnumValueIndices(attrTypeId, enumValues);
        LogWebServiceResult(result, "Enums send.");
        return result.Success;
      }
    }

    public bool AttrTypeCreate(String attrTypeName, String attrTypeDisplayName, String description, String unit, String rangeSpec, String packageId, AttrValueType sValueType, out string attrTypeId)
    {
      using (StudioService.AccessService())
      {
        ServiceResult result;
        // The value type is converted before the call. The service takes it before unit and
        // rangeSpec, a different argument order from this method's signature.
        Interface.AttrValueType aValueType = CDataServiceConvert.AttrValueTypeCs2Ws(sValueType);

        result = StudioService.Instance.AttrTypeCreate(attrTypeName, attrTypeDisplayName, description, aValueType, unit, rangeSpec, packageId, out attrTypeId);
        LogWebServiceResult(result, "Attribute type " + attrTypeName + " created.");
        return result.Success;
      }
    }

    public bool AttrTypeGetList(out AttrTypeInfo[] aAttrTypes)
    {
      using (StudioService.AccessService())
      {
        ServiceResult result;
        aAttrTypes = null;
        Interface.AttrTypeInfo[] aAttributeTypesTmp = null;
        result = StudioService.Instance.AttrTypeGetList(out aAttributeTypesTmp);
        LogWebServiceResult(result, "Attribute types list received.");
        // aAttrTypes was set to null above so the out parameter has a value before the call; it is
        // replaced here by an array sized to the service list.
        aAttrTypes = new AttrTypeInfo[aAttributeTypesTmp.Length];
        for (int i = 0; i < aAttributeTypesTmp.Length; i++)
        {
          aAttrTypes[i] = CDataServiceConvert.AttrTypeInfoWs2Cs(aAttributeTypesTmp[i]);
        }

        return result.Success;
      }
    }


    public bool AttrTypeGetInfo(String attrTypeId, out AttrTypeInfo sAttrType)
    {
      using (StudioService.AccessService())
      {
        ServiceResult result;
        Interface.AttrTypeInfo sAttrTypeTmp2;
        result = StudioService.Instance.AttrTypeGetInfo(attrTypeId, out sAttrTypeTmp2);
        LogWebServiceResult(result, "Attribute type details received.");
        // Converted by a function that returns a new value, unlike the ref-based converters used
        // for packages.
        sAttrType = CDataServiceConvert.AttrTypeInfoWs2Cs(sAttrTypeTmp2);
        return result.Success;
      }
    }

    public bool AttrTypeGetInfoByName(String name, out AttrTypeInfo sAttributeType)
    {
      using (StudioService.AccessService())
      {
        ServiceResult result;
        Interface.AttrTypeInfo sAttrTypeTmp2;
        result = StudioService.Instance.AttrTypeGetInfoByName(name, out sAttrTypeTmp2);
        LogWebServiceResult(result, "Attribute type details received.");
        // Same as AttrTypeGetInfo, but the attribute type is looked up by name.
        sAttributeType = CDataServiceConvert.AttrTypeInfoWs2Cs(sAttrTypeTmp2);
        return result.Success;
      }
    }

    public void AttrTypeUpdateAndMoveTo(AttrTypeInfo sInfo, String packageId)
    {
      // The update runs in its own access scope first. If it fails it throws, so the move below
      // never runs on a half-applied change.
      AttrTypeUpdate(sInfo);

      string id = sInfo.Id;
      using (StudioService.AccessService())
      {
        ServiceResult result = StudioService.Instance.AttrTypeMoveTo(id, packageId);
        LogWebServiceResult(result, "Attribute type moved.");
      }
    }

    public bool AttrTypeDelete(String itemId)
    {
      using (StudioService.AccessService())
      {
        ServiceResult result;
        // Calls the service's AttrTypeDestroy; the public name differs but the action is the same.
        result = StudioService.Instance.AttrTypeDestroy(itemId);
        LogWebServiceResult(result, "Attribute type deleted.");
        return result.Success;
      }
    }

    public bool AttrTypeUpdate(AttrTypeInfo sInfo)
    {
      using (StudioService.AccessService())
      {
        ServiceResult result;
        // Converted into a new interface value; sInfo itself is only read.
        Interface.AttrTypeInfo sAttrTypeInfoTmp = CDataServiceConvert.AttrTypeInfoCs2Ws(sInfo);
        result = StudioService.Instance.AttrTypeUpdate(sAttrTypeInfoTmp);
        LogWebServiceResult(result, "Attribute type [" + sInfo.Id + "] updated");
        return result.Success;
      }
    }

    public bool AttrTypeGetWhereUsedList(String id, out AttrDefInfo[] aAttributeDefinition, out RelAttrDefInfo[] aRelationshipAttributeDefinition)
    {
      using (StudioService.AccessService())
      {
        ServiceResult result;
        Interface.AttrDefInfo[] aAttributeDefinitionTmp;
        Interface.RelAttrDefInfo[] aRelationshipAttributeDefinitionTmp;
        result = StudioService.Instance.AttrTypeGetWhereUsedList(id, out aAttributeDefinitionTmp, out aRelationshipAttributeDefinitionTmp);
        LogWebServiceResult(result, "Attribute type where used list received.");
        // Unlike most list methods, the outputs are not pre-sized. The converters receive null by
        // ref and set the arrays themselves.
        aAttributeDefinition = null;
        aRelationshipAttributeDefinition = null;
        CDataServiceConvert.AttrDefArrayWs2Cs(aAttributeDefinitionTmp, ref aAttributeDefinition);
        CDataServiceConvert.RelAttrDefArrayWs2Cs(aRelationshipAttributeDefinitionTmp, ref aRelationshipAttributeDefinition);

        return result.Success;
      }
    }

    public void ObjTypeUpdateAndMoveTo(ObjectTypeInfo sInfo, String packageId)
    {
      // Updates first and then moves in a separate scope, following the same order as
      // AttrTypeUpdateAndMoveTo.
      ObjTypeUpdate(sInfo);

      string id = sInfo.Id;
      using (StudioService.AccessService())
      {
        ServiceResult result = StudioService.Instance.ObjTypeMoveTo(id, packageId);
        LogWebServiceResult(result, "Object type moved.");
      }
    }

    public bool ObjTypeRemoveSupertype(String subTypeId, String superTypeId)
    {
      using (StudioService.AccessService())
      {
        ServiceResult result;
        // Only the link between subtype and supertype is removed; neither object type is deleted.
        result = StudioService.Instance.ObjTypeRemoveSupertype(subTypeId, superTypeId);
        LogWebServiceResult(result, "Object type " + subTypeId + " removed.");
        return result.Success;
      }
    }

    public bool ObjTypeDestroy(String objTypeId)
    {
      using (StudioService.AccessService())
      {
        ServiceResult result;
        // Destroys the object type; a failure throws from LogWebServiceResult.
        result = StudioService.Instance.ObjTypeDestroy(objTypeId);
        LogWebServiceResult(result, "Object type destroyed.");
        return result.Success;
      }
    }

    /// <summary>
    /// Reads both the object type and the attribute type first, so their packages can be compared
    /// before the attribute definition is created.
    /// </summary>
    public bool ObjTypeCreateAttrDef(String objTypeId, String attrDefName, String attrDefDisplayName, String attrDefDescr, AttrStorageType attrDefStorageType, String attrTypeId, out string attrDefId)
    {
      using (StudioService.AccessService())
      {

        ServiceResult result;

        Interface.ObjTypeInfo sObjType;
        result = StudioService.Instance.ObjTypeGetInfo(objTypeId, out sObjType);
        LogWebServiceResult(result, "RelType received.");
        Interface.AttrTypeInfo sAttrType;
        result = StudioService.Instance.AttrTypeGetInfo(attrTypeId, out sAttrType);
        LogWebServiceResult(result, "ObjType received.");

        // The object type's package becomes the dependent one. For example, an object type in
        // package A using an attribute type from B asks for A to depend on B. A refusal by a
        // subscriber still lets the creation below proceed; only a cycle throws.
        RequirePackageDependency(sObjType.PackageId, sAttrType.PackageId);

        // The storage type is converted just before use; the created id comes back through
        // attrDefId.
        Interface.AttrStorageType tAttrDef = CDataServiceConvert.AttrStorageTypeCs2Ws(attrDefStorageType);
        result = StudioService.Instance.ObjTypeCreateAttrDef(objTypeId, attrDefName, attrDefDisplayName, attrDefDescr, tAttrDef, attrTypeId, out attrDefId);
        LogWebServiceResult(result, "Attribute definition " + objTypeId + " created.");
        return result.Success;
      }
    }

    public bool ObjTypeRemoveAttrDef(String objTypeId, String attrDefId)
    {
      using (StudioService.AccessService())
      {
        ServiceResult result;
        // Removes one attribute definition from the object type; a failure throws from
        // LogWebServiceResult.
        result = StudioService.Instance.ObjTypeRemoveAttrDef(objTypeId, attrDefId);
        LogWebServiceResult(result, "Object type definition " + attrDefId + " removed.");
        return result.Success;
      }
    }

    public bool ObjTypeMoveAttrDef(String attrDefId, String tgtObjTypeId)
    {
      using (StudioService.AccessService())
      {
        ServiceResult result;
        // Moves the definition to tgtObjTypeId; no package dependency check is made for the target
        // type.
        result = StudioService.Instance.ObjTypeMoveAttrDef(attrDefId, tgtObjTypeId);
        LogWebServiceResult(result, "Object type definition " + attrDefId + " moved.");
        return result.Success;
      }
    }

    public bool ObjTypeCreate(String objTypeName, String objTypeDisplayName, String objTypeDesc, bool isAbstract, bool isBulk, String packageId, out ObjectTypeInfo sObjTypeInfo)
    {
      using (StudioService.AccessService())
      {
        ServiceResult result;
        // This placeholder is replaced by the out parameter of the create call.
        Interface.ObjTypeInfo sObjTypeInfoTmp = new Interface.ObjTypeInfo();
        result = StudioService.Instance.ObjTypeCreate(objTypeName, objTypeDisplayName, objTypeDesc, isAbstract, isBulk, packageId, out sObjTypeInfoTmp);
        LogWebServiceResult(result, "Object type " + objTypeName + " created.");
        sObjTypeInfo = new ObjectTypeInfo();
        // Returns the service's view of the new type, including its generated id, not just the
        // values passed in.
        CDataServiceConvert.ObjTypeWs2Cs(sObjTypeInfoTmp, ref sObjTypeInfo);
        return result.Success;
      }
    }

    public bool ObjTypeAddSupertype(String subTypeId, String superTypeId)
    {
      using (StudioService.AccessService())
      {
        ServiceResult result;
        Interface.ObjTypeInfo sObjTypeInfoSup;
        Interface.ObjTypeInfo sObjTypeInfoSub;
        result = StudioService.Instance.ObjTypeGetInfo(subTypeId, out sObjTypeInfoSub);
        LogWebServiceResult(result, "ObjType received.");
        result = StudioService.Instance.ObjTypeGetInfo(superTypeId, out sObjTypeInfoSup);
        LogWebServiceResult(result, "ObjType received.");

        // The subtype's package must depend on the supertype's package, so this check runs before
        // the supertype link is added. A cycle throws and leaves the link uncreated.
        RequirePackageDependency(sObjTypeInfoSub.PackageId, sObjTypeInfoSup.PackageId);

        result = StudioService.Instance.ObjTypeAddSupertype(subTypeId, superTypeId);
        LogWebServiceResult(result, "Supertype added.");
        return result.Success;
      }
    }

    public bool ObjectTypeGetConnectableObjectTypes(String objTypeId, RelDirection relDirection, out RelTypeInfo[] aRelTypeInfo)
    {
      using (StudioService.AccessService())
      {
        ServiceResult result;
        // Forward is only a starting value; the converter overwrites it through ref with the
        // mapping of relDirection.
        Interface.RelDirection relDirectionTmp = Interface.RelDirection.Forward;
        CDataServiceConvert.RelDirectionCs2Ws(ref relDirection, ref relDirectionTmp);
        Interface.RelTypeInfo[] aRelTypeInfoTmp;
        result = StudioService.Instance.ObjTypeGetConnectableObjTypes(objTypeId, relDirectionTmp, out aRelTypeInfoTmp);
        LogWebServiceResult(result, "Object type " + objTypeId + " received connectable object types.");
        aRelTypeInfo = new RelTypeInfo[aRelTypeInfoTmp.Length];
        CDataServiceConvert.RelTypeArrayWs2Cs(ref aRelTypeInfoTmp, ref aRelTypeInfo);
        return result.Success;
      }
    }

    public bool ObjTypeGetRoles(String objTypeId, RelDirection relDirection, bool inherited, out RelTypeInfo[] aRelTypeInfo)
    {
      using (StudioService.AccessService())
      {
        ServiceResult result;
        Interface.RelDirection relDirectionTmp = Interface.RelDirection.Forward;
        CDataServiceConvert.RelDirectionCs2Ws(ref relDirection, ref relDirectionTmp);
        Interface.RelTypeInfo[] aRelTypeInfoTmp;
        // inherited is passed straight through, so the service decides whether roles from
        // supertypes are included.
        result = StudioService.Instance.ObjTypeGetRoles(objTypeId, relDirectionTmp, inherited, out aRelTypeInfoTmp);
        LogWebServiceResult(result, "Object type " + objTypeId + " received roles.");
        aRelTypeInfo = new RelTypeInfo[aRelTypeInfoTmp.Length];
        CDataServiceConvert.RelTypeArrayWs2Cs(ref aRelTypeInfoTmp, ref aRelTypeInfo);
        return result.Success;
      }
    }

    public bool ObjTypeGetInfo(String objTypeId, out ObjectTypeInfo sObjTypeInfo)
    {
      using (StudioService.AccessService())
      {
        ServiceResult result;
        Interface.ObjTypeInfo sObjTypeInfoTmp;
        result = StudioService.Instance.ObjTypeGetInfo(objTypeId, out sObjTypeInfoTmp);
        LogWebServiceResult(result, "Object type details for " + objTypeId + " received.");
        sObjTypeInfo = new ObjectTypeInfo();
        CDataServiceConvert.ObjTypeWs2Cs(sObjTypeInfoTmp, ref sObjTypeInfo);
        return result.Success;
      }
    }

    public bool ObjTypeGetDetails(String objTypeId, bool inherited, out ObjectTypeInfo[] aSuperTypes, out ObjectTypeInfo[] aSubTypes, out AttrDefInfo[] aAttrDefs)
    {
      using (StudioService.AccessService())
      {
        ServiceResult result;
        Interface.ObjTypeInfo sObjType;
        Interface.ObjTypeInfo[] aSupTypesTmp;
        Interface.ObjTypeInfo[] aSubTypesTmp;

        Interface.AttrDefInfo[] aAttrDefsTmp;

        // The object type itself also comes back in sObjType, but this method drops it and returns
        // only the related arrays.
        result = StudioService.Instance.ObjTypeGetDetails(objTypeId, inherited, out sObjType, out aSupTypesTmp, out aSubTypesTmp, out aAttrDefsTmp);
        LogWebServiceResult(result, "Object type " + objTypeId + " details received.");

        aSuperTypes = new ObjectTypeInfo[aSupTypesTmp.Length];
        CDataServiceConvert.ObjTypeArrayWs2Cs(aSupTypesTmp, ref aSuperTypes);
        aSubTypes = new ObjectTypeInfo[aSubTypesTmp.Length];
        CDataServiceConvert.ObjTypeArrayWs2Cs(aSubTypesTmp, ref aSubTypes);
        // Attribute definitions may come back null and stay null for the caller; the supertype and
        // subtype arrays get no such check.
        if (aAttrDefsTmp != null)
        {
          aAttrDefs = new AttrDefInfo[aAttrDefsTmp.Length];
          CDataServiceConvert.AttrDefArrayWs2Cs(aAttrDefsTmp, ref aAttrDefs);
        }
        else
        {
          aAttrDefs = null;
        }
        return result.Success;
      }
    }


    public bool ObjTypeGetInfoByName(String objTypeName, out ObjectTypeInfo sObjTypeInfo)
    {
      using (StudioService.AccessService())
      {
        ServiceResult result;
        Interface.ObjTypeInfo sObjTypeInfoTmp;
        // Looks up the object type by name instead of by id; the result is converted the same way
        // as in ObjTypeGetInfo.
        result = StudioService.Instance.ObjTypeGetInfoByName(objTypeName, out sObjTypeInfoTmp);
        LogWebServiceResult(result, "Object type " + objTypeName + " details received.");
        sObjTypeInfo = new ObjectTypeInfo();
        CDataServiceConvert.ObjTypeWs2Cs(sObjTypeInfoTmp, ref sObjTypeInfo);
        return result.Success;
      }
    }

    public bool ObjTypeUpdate(ObjectTypeInfo sObjTypeInfo)
    {
      using (StudioService.AccessService())
      {
        ServiceResult result;
        Interface.ObjTypeInfo sObjTypeInfoTmp = new Interface.ObjTypeInfo();
        // Converted into a new interface value; the caller's ObjectTypeInfo is only read.
        CDataServiceConvert.ObjTypeCs2Ws(ref sObjTypeInfo, ref sObjTypeInfoTmp);
        result = StudioService.Instance.ObjTypeUpdate(sObjTypeInfoTmp);
        LogWebServiceResult(result, "Object type [" + sObjTypeInfo.Id + "] updated");
        return result.Success;
      }
    }

    public bool ObjTypeUpdateAttrDef(String objTypeId, String attrDefId, String name, String displayName, String description, AttrStorageType storageType)
    {
      using (StudioService.AccessService())
      {
        ServiceResult result;
        // Only the storage type needs converting; the names and description go to the service as
        // given.
        Interface.AttrStorageType isai = CDataServiceConvert.AttrStorageTypeCs2Ws(storageType);
        result = StudioService.Instance.ObjTypeUpdateAttrDef(objTypeId, attrDefId, name, displayName, description, isai);
        LogWebServiceResult(result, "AttrDefs to object [" + objTypeId + "] updated");
        return result.Success;
      }
    }

    public bool ObjTypeSetAttrDefIndices(String objTypeId, String[] aAttrDefIds)
    {
      using (StudioService.AccessService())
      {
        ServiceResult result;
        // The id array is sent in the caller's order; this method does not check that it covers
        // every definition.
        result = StudioService.Instance.ObjTypeSetAttrDefIndices(objTypeId, aAttrDefIds);
        LogWebServiceResult(result, "...completed.");
        return result.Success;
      }
    }

    public bool AttrDefGetInfo(String attrDefId, out AttrDefInfo sAttrDefInfo)
    {
      using (StudioService.AccessService())
      {
        ServiceResult result;
        Interface.AttrDefInfo sAttrDefInfoTmp;
        result = StudioService.Instance.AttrDefGetInfo(attrDefId, out sAttrDefInfoTmp);
        LogWebServiceResult(result, "Attribute definition details " + attrDefId + " received.");
        // Converted by a returning function, like AttrTypeInfoWs2Cs.
        sAttrDefInfo = CDataServiceConvert.AttrDefWs2Cs(sAttrDefInfoTmp);
        return result.Success;
      }
    }

    public bool AttrDefChangeAttrType(String attrDefId, String attrTypeId)
    {
      using (StudioService.AccessService())
      {
        ServiceResult result;
        // Swaps the attribute type behind an existing definition in a single call, with no package
        // dependency check.
        result = StudioService.Instance.AttrDefChangeAttrType(attrDefId, attrTypeId);
        LogWebServiceResult(result, "...completed.");
        return result.Success;
      }
    }

    public bool RelTypeRemoveObjType(String relTypeId, String objTypeId, Direction direction)
    {
      using (StudioService.AccessService())
      {
        ServiceResult result;
        // From is only a starting value; DirectionCs2Ws overwrites it through ref.
        Interface.Direction directionTmp = Interface.Direction.From;
        CDataServiceConvert.DirectionCs2Ws(ref direction, ref directionTmp);
        result = StudioService.Instance.RelTypeRemoveObjType(relTypeId, objTypeId, directionTmp);
        LogWebServiceResult(result, "Relationship between " + relTypeId + " and " + objTypeId + " destroyed.");
        return result.Success;
      }
    }

    public bool RelTypeGetAttrDefs(String relTypeId, out RelAttrDefInfo[] aAttrDefs)
    {
      using (StudioService.AccessService())
      {
        aAttrDefs = null;
        ServiceResult result;
        Interface.RelAttrDefInfo[] aAttrDefsTmp;
        result = StudioService.Instance.RelTypeGetAttrDefs(relTypeId, out aAttrDefsTmp);
        LogWebServiceResult(result, "Attribute Definitions for RelType " + relTypeId + " received.");
        // Each definition is converted one by one; the RelAttrDefInfo created first is replaced by
        // the converter's result.
        aAttrDefs = new RelAttrDefInfo[aAttrDefsTmp.Length];
        for (int i = 0; i < aAttrDefsTmp.Length; i++)
        {
          RelAttrDefInfo sAttrDef;
          sAttrDef = new RelAttrDefInfo();
          sAttrDef = CDataServiceConvert.RelAttrDefWs2Cs(aAttrDefsTmp[i]);
          aAttrDefs[i] = sAttrDef;
        }
        return result.Success;
      }
    }

    public bool RelTypeCreateAttrDef(String relTypeId, String attrDefName, String attrDefDisplayName, String attrDefDescr, AttrStorageType attrDefStorageType, String attrTypeId, out string attrDefId)
    {
      using (StudioService.AccessService())
      {
        ServiceResult result;

        Interface.RelTypeInfo sRelTypeInfo;
        result = StudioService.Instance.RelTypeGetInfo(relTypeId, out sRelTypeInfo);
        LogWebServiceResult(result, "RelType received.");
        Interface.AttrTypeInfo sAttrType;
        result = StudioService.Instance.AttrTypeGetInfo(attrTypeId, out sAttrType);
        LogWebServiceResult(result, "ObjType received.");

        // The relationship type's package is the dependent one, mirroring ObjTypeCreateAttrDef.
        RequirePackageDependency(sRelTypeInfo.PackageId, sAttrType.PackageId);

        Interface.AttrStorageType tAttrDef = CDataServiceConvert.AttrStorageTypeCs2Ws(attrDefStorageType);
        // The create call runs after the dependency check; a cycle in that check stops it.
        result = StudioService.Instance.RelTypeCreateAttrDef(relTypeId, attrDefName, attrDefDisplayName, attrDefDescr, tAttrDef, attrTypeId, out attrDefId);
        LogWebServiceResult(result, "Attribute definition " + attrDefId + " created.");
        return result.Success;
      }
    }

    public bool RelTypeRemoveAttrDef(String relTypeId, String attrDefId)
    {
      using (StudioService.AccessService())
      {
        ServiceResult result;
        // Removes one attribute definition from the relationship type; a failure throws from
        // LogWebServiceResult.
        result = StudioService.Instance.RelTypeRemoveAttrDef(relTypeId, attrDefId);
        LogWebServiceResult(result, "Attribute definition " + attrDefId + " removed.");
        return result.Success;
      }
    }

    public bool RelTypeUpdateAttrDef(String relTypeId, String attrDefId, String name, String displayName, String description, AttrStorageType attrDefStorageType)
    {
      using (StudioService.AccessService())
      {
        ServiceResult result;
        // Only the storage type is converted; the other arguments go to the service as given.
        Interface.AttrStorageType tDefStorageType = CDataServiceConvert.AttrStorageTypeCs2Ws(attrDefStorageType);
        result = StudioService.Instance.RelTypeUpdateAttrDef(relTypeId, attrDefId, name, displayName, description, tDefStorageType);
        LogWebServiceResult(result, "Attribute definition " + attrDefId + " updated.");
        return result.Success;
      }
    }

    public bool RelTypeAddObjType(String relTypeId, String objTypeId, Direction direction)
    {
      using (StudioService.AccessService())
      {
        ServiceResult result;

        Interface.RelTypeInfo sRelTypeInfo;
        result = StudioService.Instance.RelTypeGetInfo(relTypeId, out sRelTypeInfo);
        LogWebServiceResult(result, "RelType received.");
        Interface.ObjTypeInfo sObjType;
        result = StudioService.Instance.ObjTypeGetInfo(objTypeId, out sObjType);
        LogWebServiceResult(result, "ObjType received.");

        // Connecting an object type to a relationship type makes the relationship type's package
        // depend on the object type's package.
        RequirePackageDependency(sRelTypeInfo.PackageId, sObjType.PackageId);

        Interface.Direction directionTmp = Interface.Direction.From;
        // The direction is converted only after the dependency check has passed.
        CDataServiceConvert.DirectionCs2Ws(ref direction, ref directionTmp);
        result = StudioService.Instance.RelTypeAddObjType(relTypeId, objTypeId, directionTmp);
        LogWebServiceResult(result, "Relationship " + relTypeId + " created.");
        return result.Success;
      }
    }

    public bool RelTypeGetList(out RelTypeInfo[] aRelTypeInfo)
    {
      using (StudioService.AccessService())
      {
        aRelTypeInfo = null;
        ServiceResult result;
        Interface.RelTypeInfo[] aRelTypeInfoTmp = null;
        // Returns every relationship type, converted in service order.
        result = StudioService.Instance.RelTypeGetList(out aRelTypeInfoTmp);
        LogWebServiceResult(result, "Relationship list received.");
        aRelTypeInfo = new RelTypeInfo[aRelTypeInfoTmp.Length];
        CDataServiceConvert.RelTypeArrayWs2Cs(ref aRelTypeInfoTmp, ref aRelTypeInfo);
        return result.Success;
      }
    }

    public bool RelTypeCreate(String name, String displayName, String description, String descriptionFrom, String descriptionTo, Cardinality cardinalityFrom, Cardinality cardinalityTo, string packageName, out string relTypeId)
    {
      using (StudioService.AccessService())
      {
        Interface.Cardinality cardinalityTmpFrom = Interface.Cardinality.Aggregation;
        Interface.Cardinality cardinalityTmpTo = Interface.Cardinality.Aggregation;
        CDataServiceConvert.CardinalityCs2Ws(ref cardinalityFrom, ref cardinalityTmpFrom);
        CDataServiceConvert.CardinalityCs2Ws(ref cardinalityTo, ref cardinalityTmpTo);
        // Both cardinalities are converted first. The two boolean arguments are always false from
        // this method, and packageName is passed where the service expects its package argument.
        ServiceResult result = StudioService.Instance.RelTypeCreate(name, displayName, description, descriptionFrom, descriptionTo, cardinalityTmpFrom, cardinalityTmpTo, false, false, packageName, out relTypeId);
        LogWebServiceResult(result, "Relationship type " + relTypeId + " created.");
        return result.Success;
      }
    }

    public bool RelTypeDestroy(String relTypeId)
    {
      using (StudioService.AccessService())
      {
        // Destroys the relationship type; a failure throws from LogWebServiceResult.
        ServiceResult result = StudioService.Instance.RelTypeDestroy(relTypeId);
        LogWebServiceResult(result, "Relationship " + relTypeId + " destroyed.");
        return result.Success;
      }
    }

    public bool RelTypeGetInfo(String relTypeId, out RelTypeInfo sRelTypeInfo)
    {
      using (StudioService.AccessService())
      {
        ServiceResult result;

        Interface.RelTypeInfo sRelTypeInfoTmp;
        result = StudioService.Instance.RelTypeGetInfo(relTypeId, out sRelTypeInfoTmp);
        LogWebServiceResult(result, "Relationship type info for " + relTypeId + " received.");
        sRelTypeInfo = new RelTypeInfo();
        // The returned struct is filled by the converter through ref.
        CDataServiceConvert.RelTypeWs2Cs(sRelTypeInfoTmp, ref sRelTypeInfo);
        return result.Success;
      }
    }

    public bool RelTypeGetInfoByName(String relTypeName, out RelTypeInfo sRelTypeInfo)
    {
      using (StudioService.AccessService())
      {
        ServiceResult result;

        Interface.RelTypeInfo sRelTypeInfoTmp;
        // Same as RelTypeGetInfo, but the relationship type is looked up by name.
        result = StudioService.Instance.RelTypeGetInfoByName(relTypeName, out sRelTypeInfoTmp);
        LogWebServiceResult(result, "Relationship type info for " + relTypeName + " received.");
        sRelTypeInfo = new RelTypeInfo();
        CDataServiceConvert.RelTypeWs2Cs(sRelTypeInfoTmp, ref sRelTypeInfo);
        return result.Success;
      }
    }

    public void RelTypeUpdateAndMoveTo(RelTypeInfo sInfo, String packageId)
    {
      // The update runs before the move, as in the matching methods for attribute and object
      // types.
      RelTypeUpdate(sInfo);

      string id = sInfo.Id;
      using (StudioService.AccessService())
      {
        ServiceResult result = StudioService.Instance.RelTypeMoveTo(id, packageId);
        LogWebServiceResult(result, "Relationship type moved.");
      }
    }

    public bool RelTypeUpdate(RelTypeInfo sRelTypeInfo)
    {
      using (StudioService.AccessService())
      {
        ServiceResult result;
        Interface.RelTypeInfo sRelTypeInfoTmp = new Interface.RelTypeInfo();
        // Converted into a new interface value; the caller's RelTypeInfo is only read.
        CDataServiceConvert.RelTypeCs2Ws(ref sRelTypeInfo, ref sRelTypeInfoTmp);
        result = StudioService.Instance.RelTypeUpdate(sRelTypeInfoTmp);
        LogWebServiceResult(result, "Relation type [" + sRelTypeInfo.Id + "] updated");
        return result.Success;
      }
    }

    public bool RelTypeSetAttrDefIndices(String relTypeId, String[] aAttrDefIds)
    {
      using (StudioService.AccessService())
      {
        ServiceResult result;
        // The id array is sent in the caller's order, as in ObjTypeSetAttrDefIndices.
        result = StudioService.Instance.RelTypeSetAttrDefIndices(relTypeId, aAttrDefIds);
        LogWebServiceResult(result, "...completed.");
        return result.Success;
      }
    }

    public bool RelTypeGetCompatibleList(String objTypeFromId, String objTypeToId, out RelTypeInfo[] aRelTypeInfo)
    {
      using (StudioService.AccessService())
      {
        ServiceResult result;

        Interface.RelTypeInfo[] aRelTypeInfoTmp;
        // Returns relationship types that can connect the two given object types; both ids go
        // straight to the service.
        result = StudioService.Instance.RelTypeGetCompatibleList(objTypeFromId, objTypeToId, out aRelTypeInfoTmp);
        LogWebServiceResult(result, "Relation type received compatible object types list.");
        aRelTypeInfo = new RelTypeInfo[aRelTypeInfoTmp.Length];
        CDataServiceConvert.RelTypeArrayWs2Cs(ref aRelTypeInfoTmp, ref aRelTypeInfo);
        return result.Success;
      }
    }

    public bool RelAttrDefGetInfo(String relAttrDefId, out RelAttrDefInfo sRelAttrDefInfo)
    {
      using (StudioService.AccessService())
      {
        ServiceResult result;
        Interface.RelAttrDefInfo sRelAttrDefInfoTmp;
        result = StudioService.Instance.RelAttrDefGetInfo(relAttrDefId, out sRelAttrDefInfoTmp);
        LogWebServiceResult(result, "Relationship attribute definition details " + relAttrDefId + " received.");
        // Converted by the same function used for relationship attribute definitions in
        // RelTypeGetAttrDefs.
        sRelAttrDefInfo = CDataServiceConvert.RelAttrDefWs2Cs(sRelAttrDefInfoTmp);
        return result.Success;
      }
    }

    public bool RelAttrDefChangeAttrType(String relAttrDefId, String attrTypeId)
    {
      using (StudioService.AccessService())
      {
        ServiceResult result;
        // The relationship counterpart of AttrDefChangeAttrType, with no package dependency check.
        result = StudioService.Instance.RelAttrDefChangeAttrType(relAttrDefId, attrTypeId);
        LogWebServiceResult(result, "...completed.");
        return result.Success;
      }
    }

    /// <summary>
    /// This and the seven methods below read or set one flag each (extended for types, indexed for
    /// definitions) and pass it straight through to the service with no conversion.
    /// </summary>
    public bool ObjTypeGetExtended(string objTypeId, out bool isExtended)
    {
      using (StudioService.AccessService())
      {
        ServiceResult result;
        result = StudioService.Instance.ObjTypeGetExtended(objTypeId, out isExtended);
        LogWebServiceResult(result, "Object type " + objTypeId + " exteded property received");
        return result.Success;
      }
    }

    public bool ObjTypeSetExtended(string objTypeId, bool isExtended)
    {
      using (StudioService.AccessService())
      {
        ServiceResult result;
        result = StudioService.Instance.ObjTypeSetExtended(objTypeId, isExtended);
        LogWebServiceResult(result, "Object type " + objTypeId + " exteded property set");
        return result.Success;
      }
    }

    public bool RelTypeGetExtended(string relTypeId, out bool isExtended)
    {
      using (StudioService.AccessService())
      {
        ServiceResult result;
        result = StudioService.Instance.RelTypeGetExtended(relTypeId, out isExtended);
        LogWebServiceResult(result, "Relationship type " + relTypeId + " exteded property received");
        return result.Success;
      }
    }

    public bool RelTypeSetExtended(string relTypeId, bool isExtended)
    {
      using (StudioService.AccessService())
      {
        ServiceResult result;
        result = StudioService.Instance.RelTypeSetExtended(relTypeId, isExtended);
        LogWebServiceResult(result, "Relationship type " + relTypeId + " exteded property set");
        return result.Success;
      }
    }

    public bool ObjAttrDefGetIndexed(string objAttrDefId, out bool isIndexed)
    {
      using (StudioService.AccessService())
      {
        ServiceResult result;
        // The indexed flag comes back directly in the out parameter; a failure throws before the
        // caller sees it.
        result = StudioService.Instance.ObjAttrDefGetIndexed(objAttrDefId, out isIndexed);
        LogWebServiceResult(result, "Attribute definition " + objAttrDefId + " indexed property received");
        return result.Success;
      }
    }
    public bool ObjAttrDefSetIndexed(string objAttrDefId, bool isIndexed)
    {
      using (StudioService.AccessService())
      {
        ServiceResult result;
        result = StudioService.Instance.ObjAttrDefSetIndexed(objAttrDefId, isIndexed);
        LogWebServiceResult(result, "Attribute definition " + objAttrDefId + " indexed property set");
        return result.Success;
      }
    }

    public bool RelAttrDefGetIndexed(string relAttrDefId, out bool isIndexed)
    {
      using (StudioService.AccessService())
      {
        ServiceResult result;
        result = StudioService.Instance.RelAttrDefGetIndexed(relAttrDefId, out isIndexed);
        LogWebServiceResult(result, "Relationship attribute definition " + relAttrDefId + " indexed property received");
        return result.Success;
      }
    }
    public bool RelAttrDefSetIndexed(string relAttrDefId, bool isIndexed)
    {
      using (StudioService.AccessService())
      {
        ServiceResult result;
        result = StudioService.Instance.RelAttrDefSetIndexed(relAttrDefId, isIndexed);
        LogWebServiceResult(result, "Relationship attribute definition " + relAttrDefId + " indexed property set");
        return result.Success;
      }
    }

    public bool FolderGetSomeObjects(String folderId, int maxCount, out ObjectInfo[] aObjInfo)
    {
      using (StudioService.AccessService())
      {
        Interface.ObjectInfoEx[] aObjInfoTmp;
        // maxCount goes to the service unchanged, so any limit is applied on the service side.
        ServiceResult result = StudioService.Instance.FolderGetSomeObjects(folderId, maxCount, out aObjInfoTmp);
        LogWebServiceResult(result, "Folder " + folderId + " received objects.");
        aObjInfo = CDataServiceConvert.ObjectInfoArrayWs2Cs(aObjInfoTmp);
        return result.Success;
      }
    }

    public bool FolderGetObjects(String folderId, out ObjectInfo[] aObjInfo)
    {
      using (StudioService.AccessService())
      {
        Interface.ObjectInfoEx[] aObjInfoTmp;
        ServiceResult result = StudioService.Instance.FolderGetObjects(folderId, out aObjInfoTmp);
        LogWebServiceResult(result, "Folder " + folderId + " received objects.");
        // The array allocated here is replaced on the next line by the converter's own array.
        aObjInfo = new ObjectInfo[aObjInfoTmp.Length];
        aObjInfo = CDataServiceConvert.ObjectInfoArrayWs2Cs(aObjInfoTmp);
        return result.Success;
      }
    }

    public bool FolderCreate(String parentId, String name, String description, out string folderId)
    {
      using (StudioService.AccessService())
      {
        string tmpFolderId;
        ServiceResult result = StudioService.Instance.FolderCreate(parentId, name, description, out tmpFolderId);
        // Assigned before logging so the new id appears in the success message.
        folderId = tmpFolderId;
        LogWebServiceResult(result, "Folder [" + folderId + "] created.");
        return result.Success;
      }
    }

    public bool FolderUpdate(FolderInfo sFolderInfo)
    {
      using (StudioService.AccessService())
      {
        Interface.FolderInfoEx sGuiFolder = new Interface.FolderInfoEx();
        // The empty FolderInfoEx created above is replaced by the converter's result.
        sGuiFolder = CDataServiceConvert.FolderInfoCs2Ws(sFolderInfo);
        ServiceResult result = StudioService.Instance.FolderUpdate(sGuiFolder);
        LogWebServiceResult(result, "Folder [" + sFolderInfo.Id + "] updated");
        return result.Success;
      }
    }

    public bool FolderGetInfo(string folderId, out FolderInfo sFolderInfo)
    {
      using (StudioService.AccessService())
      {
        Interface.FolderInfoEx sGuiFolder;
        ServiceResult result = StudioService.Instance.FolderGetInfo(folderId, out sGuiFolder);
        LogWebServiceResult(result, "Folder details for [" + folderId + "] received.");
        sFolderInfo = CDataServiceConvert.FolderInfoWs2Cs(sGuiFolder);
        return result.Success;
      }
    }

    public bool FolderGetDetails(String folderId, out FolderInfo sFolderInfo, out FolderInfo sParentFolder, out FolderInfo[] aChildFolders)
    {
      using (StudioService.AccessService())
      {
        Interface.FolderInfoEx sGuiFolder;
        Interface.FolderInfoEx sGuiParentFolder;
        Interface.FolderInfoEx[] aGuiChildFolders;
        // One call returns the folder, its parent and its child folders together; each is
        // converted separately below.
        ServiceResult result = StudioService.Instance.FolderGetDetails(folderId, out sGuiFolder, out sGuiParentFolder, out aGuiChildFolders);
        LogWebServiceResult(result, "Folder details for [" + folderId + "] received.");
        sFolderInfo = CDataServiceConvert.FolderInfoWs2Cs(sGuiFolder);
        sParentFolder = CDataServiceConvert.FolderInfoWs2Cs(sGuiParentFolder);
        aChildFolders = CDataServiceConvert.FolderInfoArrayWs2Cs(aGuiChildFolders);
        return result.Success;
      }
    }

    public bool FolderCreateKey(String folderId, String key)
    {
      using (StudioService.AccessService())
      {
        // Adds key to the folder; a failure throws from LogWebServiceResult.
        ServiceResult result = StudioService.Instance.FolderCreateKey(folderId, key);
        LogWebServiceResult(result, "Folder [" + folderId + "]: key [" + key + "] created.");
        return result.Success;
      }
    }

    public bool FolderDeleteKey(String folderId, String key)
    {
      using (StudioService.AccessService())
      {
        ServiceResult result = StudioService.Instance.FolderDeleteKey(folderId, key);
        LogWebServiceResult(result, "Folder [" + folderId + "]: key [" + key + "] deleted.");
        return result.Success;
      }
    }

    public bool FolderGetInfoByKey(string key, out FolderInfo sFolderInfo)
    {
      using (StudioService.AccessService())
      {
        Interface.FolderInfoEx sFolderInfoTmp;
        // Finds the folder that carries key and converts it the same way as FolderGetInfo.
        ServiceResult result = StudioService.Instance.FolderGetInfoByKey(key, out sFolderInfoTmp);
        LogWebServiceResult(result, "Folder with key [" + key + "] retrieved.");
        sFolderInfo = CDataServiceConvert.FolderInfoWs2Cs(sFolderInfoTmp);
        return result.Success;
      }
    }

    public bool FolderGetKeyList(String folderId, out String[] aKeyList)
    {
      using (StudioService.AccessService())
      {
        // The key list comes straight back from the service with no conversion.
        ServiceResult result = StudioService.Instance.FolderGetKeyList(folderId, out aKeyList);
        LogWebServiceResult(result, "Folder [" + folderId + "]: key list retrieved.");
        return result.Success;
      }
    }

    public bool FolderGetListByKeyPattern(String keyPattern, out FolderInfo[] aFolders)
    {
      using (StudioService.AccessService())
      {
        Interface.FolderInfoEx[] aFoldersTmp;
        // The pattern goes to the service unchanged; matching happens on the service side.
        ServiceResult result = StudioService.Instance.FolderGetListByKeyPattern(keyPattern, out aFoldersTmp);
        LogWebServiceResult(result, "Folders by key pattern [" + keyPattern + "]: retrieved.");
        aFolders = CDataServiceConvert.FolderInfoArrayWs2Cs(aFoldersTmp);
        return result.Success;
      }
    }

    public bool FolderMoveTo(string folderId, string newParentFolderId)
    {
      using (StudioService.AccessService())
      {
        // Moves the folder under newParentFolderId; a failure throws from LogWebServiceResult.
        ServiceResult result = StudioService.Instance.FolderMoveTo(folderId, newParentFolderId);
        LogWebServiceResult(result, "Folder [" + folderId + "] moved to [" + newParentFolderId + "].");
        return result.Success;
      }
    }

    public bool FolderDestroy(String folderId)
    {
      using (StudioService.AccessService())
      {
        // Deletes the folder; a failure throws from LogWebServiceResult.
        ServiceResult result = StudioService.Instance.FolderDestroy(folderId);
        LogWebServiceResult(result, "Folder [" + folderId + "] deleted.");
        return result.Success;
      }
    }

    public bool FolderExport(string folderId, bool isZipped, bool includeFolderStructure, bool isFileContent, out byte[] pBinary, out Dictionary<string, string> dcExportUuid2Id)
    {
      // Assigned before the call so the out parameter holds a value; the service call overwrites
      // it.
      dcExportUuid2Id = null;
      using (StudioService.AccessService())
      {
        // Returns the export as one byte array plus the uuid-to-id map from the service, with no
        // chunking in this direction.
        ServiceResult result = StudioService.Instance.FolderExportDataXml(folderId, isZipped, includeFolderStructure, isFileContent, out pBinary, out dcExportUuid2Id);
        LogWebServiceResult(result, "Folder " + folderId + " exported.");
        return result.Success;
      }
    }

    public bool FolderImportXMLData(String folderId, String vaultId, bool isKeysIncluded, byte[] binary, Dictionary<string, string> dcImportUuid2Uuid, ContentTransferEventHandler pProgress)
    {
      using (StudioService.AccessService())
      {
        // Captured once, so changing FileTransferChunkSize during an import does not affect it.
        int chunkSize = FileTransferChunkSize;
        string contentId;
        ServiceResult result;
        // Opens a content id that every block and the finishing call refer to. This call's result
        // is not checked or logged.
        StudioService.Instance.FolderImportDataXmlContentPartStart(folderId, out contentId);
        MemoryStream isContent = new MemoryStream(binary);
        BinaryReader binaryReader = new BinaryReader(isContent);
        bool cancel = false;
        int blockNumber = 0;
        // Sends the bytes in blocks numbered from 0. For 5,000,000 bytes with 2,097,152-byte
        // blocks, blocks 0 to 2 carry 2097152, 2097152 and 805696 bytes, leaving blockNumber at 3.
        // An empty array sends no blocks.
        while (!cancel && isContent.Position < isContent.Length)
        {
          byte[] buffer = binaryReader.ReadBytes(chunkSize);

          result = StudioService.Instance.FolderImportDataXmlContentPartContinue(folderId, contentId, blockNumber, buffer);
          LogWebServiceResult(result, "Folder " + folderId + " content block " + blockNumber + " send.");
          if (pProgress != null)
          {
            // Position and length are cast to int for the progress event, so the reported numbers
            // are exact only below 2 GiB.
            int progress = (int)isContent.Position;
            int progressTotal = (int)isContent.Length;
            ContentTransferEventArgs e = new ContentTransferEventArgs(progress, progressTotal);
            pProgress(this, e);
            if (e.Cancel)
            {
              cancel = true;
            }
          }
          blockNumber++;
        }

        // A cancelled transfer never calls Finish. Finish receives the block count so the service
        // can tell how many parts to expect.
        if (!cancel)
        {
          result = StudioService.Instance.FolderImportDataXmlContentPartFinish(folderId, vaultId, isKeysIncluded, contentId, blockNumber, dcImportUuid2Uuid);
          LogWebServiceResult(result, "File " + folderId + " contents send.");
        }
        // Returns true whether or not the import was cancelled; a cancellation is known only to
        // the progress handler that set Cancel.
        return true;
      }
    }

    public bool ObjectCreate(String folderId, String name, String objTypeId, String description, out ObjectInfo sObjInfo)
    {
      using (StudioService.AccessService())
      {
        sObjInfo = new ObjectInfo();
        Interface.ObjectInfoEx sObjInfoTmp;
        ServiceResult result = StudioService.Instance.ObjectCreate(folderId, name, description, objTypeId, out sObjInfoTmp);
        LogWebServiceResult(result, "Object " + name + " created.");
        sObjInfo = CDataServiceConvert.ObjectInfoWs2Cs(sObjInfoTmp);
        // Create is raised only after the service call succeeded, since a failure has already
        // thrown above.
        this.ElementCreated(sObjInfo, folderId);
        return result.Success;
      }
    }

    public bool ObjectGetRelationships(string objectId, string relTypeId, RelDirection relDirection, out RelationshipInfo[] aRelInfo)
    {
      using (StudioService.AccessService())
      {
        Interface.RelationshipInfo[] aRelInfoTmp;
        Interface.RelDirection relDirectionTmp = Interface.RelDirection.Forward;
        // Forward is a starting value; the converter overwrites it through ref.
        CDataServiceConvert.RelDirectionCs2Ws(ref relDirection, ref relDirectionTmp);
        ServiceResult result = StudioService.Instance.ObjectGetRelationships(objectId, relTypeId, relDirectionTmp, out aRelInfoTmp);
        LogWebServiceResult(result, "Object " + objectId + " received relationships.");
        aRelInfo = CDataServiceConvert.RelationshipInfoArrayWs2Cs(aRelInfoTmp);
        return result.Success;
      }
    }

    public bool ObjectOrderRelationships(string objectId, string relTypeId, RelDirection relDirection, string[] aOrderedRelationshipIds)
    {
      using (StudioService.AccessService())
      {
        Interface.RelDirection relDirectionTmp = Interface.RelDirection.Forward;
        CDataServiceConvert.RelDirectionCs2Ws(ref relDirection, ref relDirectionTmp);

        // The ordered ids go to the service as given; this method does not check them.
        ServiceResult result = StudioService.Instance.ObjectOrderRelationships(objectId, relTypeId, relDirectionTmp, aOrderedRelationshipIds);
        LogWebServiceResult(result, "Object " + objectId + " ordered relationships.");
        return result.Success;
      }
    }

    public bool ObjectGetDetails(string objId, out ObjectDetail sObjDetail)
    {
      using (StudioService.AccessService())
      {
        sObjDetail = new ObjectDetail();
        Interface.ObjectDetail sObjDetailTmp;
        ServiceResult result = StudioService.Instance.ObjectGetDetails(objId, out sObjDetailTmp);
        LogWebServiceResult(result, "Object " + objId + " received details.");
        // The ObjectDetail created above is replaced by the converter's result.
        sObjDetail = CDataServiceConvert.ObjectDetailWs2Cs(sObjDetailTmp);
        return result.Success;
      }
    }

    public bool ObjectLock(string objId)
    {
      using (StudioService.AccessService())
      {
        // Locks the object on the service; a failure throws from LogWebServiceResult.
        ServiceResult result = StudioService.Instance.ObjectLock(objId);
        LogWebServiceResult(result, "File " + objId + " locked.");
        return result.Success;
      }
    }

    public bool ObjectUnLock(string objId)
    {
      using (StudioService.AccessService())
      {
        // Unlocks the object on the service; a failure throws from LogWebServiceResult.
        ServiceResult result = StudioService.Instance.ObjectUnLock(objId);
        LogWebServiceResult(result, "Object " + objId + " unlocked.");
        return result.Success;
      }
    }

    public bool ObjectGetLock(string objId, out bool isLocked, out string lockUserId, out string lockTimeStamp)
    {
      using (StudioService.AccessService())
      {
        // All three lock outputs come straight from the service with no conversion.
        ServiceResult result = StudioService.Instance.ObjectGetLock(objId, out isLocked, out lockUserId, out lockTimeStamp);
        LogWebServiceResult(result, "Object " + objId + " got lock information.");
        return result.Success;
      }
    }

    public bool ObjectSetAttrValues(string objId, AttrValueInfo[] aAttrValues)
    {
      using (StudioService.AccessService())
      {
        // The interface array has the same length as the caller's array and is filled in the same
        // order.
        Interface.AttrValueInfo[] aGuiAttrValueInfo = new Interface.AttrValueInfo[aAttrValues.Length];
        int i = 0;
        foreach (AttrValueInfo sAttrValInfo in aAttrValues)
        {
          aGuiAttrValueInfo[i] = CDataServiceConvert.AttrValueInfoCs2Ws(sAttrValInfo);
          i++;
        }
        ServiceResult result = StudioService.Instance.ObjectSetAttrValues(objId, aGuiAttrValueInfo);
        LogWebServiceResult(result, "Attributes set.");
        return result.Success;
      }
    }

    public bool ObjectGetTableAttrValues(string objId, out TableAttrValueRowInfo[] aTableRows)
    {
      using (StudioService.AccessService())
      {
        Interface.TableAttrValueRowInfo[] aGuiTableRows;
        ServiceResult result = StudioService.Instance.ObjectGetTableAttrValues(objId, out aGuiTableRows);
        LogWebServiceResult(result, "Table attributes retrieved.");
        aTableRows = new TableAttrValueRowInfo[aGuiTableRows.Length];
        // Converts row by row and, within each row, value by value, so the nested shape stays the
        // same.
        for (int row = 0; row < aGuiTableRows.Length; row++)
        {
          aTableRows[row] = new TableAttrValueRowInfo();
          aTableRows[row].AttrValues = new AttrValueInfo[aGuiTableRows[row].AttrValues.Length];
          for (int col = 0; col < aGuiTableRows[row].AttrValues.Length; col++)
          {
            aTableRows[row].AttrValues[col] = CDataServiceConvert.AttrValueInfoWs2Cs(aGuiTableRows[row].AttrValues[col]);
          }
        }
        return result.Success;
      }
    }

    public bool ObjectGetPolicies(string objId, out PolicyInfo[] aPolicies)
    {
      using (StudioService.AccessService())
      {
        // Policies are converted before the result is logged, through a LINQ Select with the
        // converter as a method group.
        ServiceResult result = StudioService.Instance.ObjectGetPolicies(objId, out Interface.PolicyInfo[] policies);
        aPolicies = policies.Select(CDataServiceConvert.PolicyInfoWs2Cs).ToArray();
        LogWebServiceResult(result, "Policies retrieved.");
        return result.Success;
      }
    }

    public bool ObjectSetTableAttrValues(string objId, TableAttrValueRowInfo[] aTableRows)
    {
      using (StudioService.AccessService())
      {
        // Converts the table into interface rows, mirroring ObjectGetTableAttrValues in the other
        // direction.
        Interface.TableAttrValueRowInfo[] aGuiTableRows = new Interface.TableAttrValueRowInfo[aTableRows.Length];
        for (int row = 0; row < aTableRows.Length; row++)
        {
          aGuiTableRows[row] = new Interface.TableAttrValueRowInfo();
          aGuiTableRows[row].AttrValues = new Interface.AttrValueInfo[aTableRows[row].AttrValues.Length];
          for (int col = 0; col < aTableRows[row].AttrValues.Length; col++)
          {
            aGuiTableRows[row].AttrValues[col] = CDataServiceConvert.AttrValueInfoCs2Ws(aTableRows[row].AttrValues[col]);
          }
        }
        ServiceResult result = StudioService.Instance.ObjectSetTableAttrValues(objId, aGuiTableRows);
        LogWebServiceResult(result, "Table attributes set.");
        return result.Success;
      }
    }

    /// <summary>
    /// Create a new object key.
    /// </summary>
    /// <param name="objectId">ID of the object that gets the new key assigned.</param>
    /// <param name="key">The new key.</param>
    /// <returns>True if the new key was created, false otherwise.</returns>
    public bool ObjectCreateKey(String objectId, String key)
    {
      using (StudioService.AccessService())
      {
        ServiceResult result = StudioService.Instance.ObjectCreateKey(objectId, key);
        LogWebServiceResult(result, "Object [" + objectId + "]: key [" + key + "] created.");
        return result.Success;
      }
    }

    /// <summary>
    /// Delete a object key.
    /// </summary>
    /// <param name="objectId">ID of the object.</param>
    /// <param name="key">The key to be removed.</param>
    /// <returns>True if the object key was deleted successfully, false otherwise.</returns>
    public bool ObjectDeleteKey(String objectId, String key)
    {
      using (StudioService.AccessService())
      {
        ServiceResult result = StudioService.Instance.ObjectDeleteKey(objectId, key);
        LogWebServiceResult(result, "Object [" + objectId + "]: key [" + key + "] deleted.");
        return result.Success;
      }
    }

    public bool ObjectGetInfoByKey(String key, out ObjectInfo sObjectInfo)
    {
      using (StudioService.AccessService())
      {
        Interface.ObjectInfoEx sObjectInfoTmp;
        // Finds the object that carries key and converts it like ObjectGetInfo.
        ServiceResult result = StudioService.Instance.ObjectGetInfoByKey(key, out sObjectInfoTmp);
        LogWebServiceResult(result, "Object with key [" + key + "] retrieved.");
        sObjectInfo = CDataServiceConvert.ObjectInfoWs2Cs(sObjectInfoTmp);
        return result.Success;
      }
    }

    public bool ObjectGetInfo(String objId, out ObjectInfo sObjectInfo)
    {
      using (StudioService.AccessService())
      {
        Interface.ObjectInfoEx sObjectInfoTmp;
        ServiceResult result = StudioService.Instance.ObjectGetInfo(objId, out sObjectInfoTmp);
        LogWebServiceResult(result, "Object with id [" + objId + "] retrieved.");
        sObjectInfo = CDataServiceConvert.ObjectInfoWs2Cs(sObjectInfoTmp);
        return result.Success;
      }
    }

    public bool ObjectGetKeyList(String objectId, out String[] aKeyList)
    {
      using (StudioService.AccessService())
      {
        // Returns the object's keys straight from the service with no conversion.
        ServiceResult result = StudioService.Instance.ObjectGetKeyList(objectId, out aKeyList);
        LogWebServiceResult(result, "Object [" + objectId + "]: key list retrieved.");
        return result.Success;
      }
    }


    public bool ObjectChangeType(string objId, string objTypeId)
    {
      using (StudioService.AccessService())
      {
        // Calls the service's ObjectChangeObjType with the new object type id.
        ServiceResult result = StudioService.Instance.ObjectChangeObjType(objId, objTypeId);
        LogWebServiceResult(result, "...completed.");
        return result.Success;
      }
    }

    public bool ObjectUpdate(ObjectInfo sInfo)
    {
      using (StudioService.AccessService())
      {
        // Uses the extended conversion, ObjectInfoCs2WsEx, because the service takes an
        // ObjectInfoEx.
        Interface.ObjectInfoEx objTmp = CDataServiceConvert.ObjectInfoCs2WsEx(sInfo);
        ServiceResult result = StudioService.Instance.ObjectUpdate(objTmp);
        LogWebServiceResult(result, "Object [" + sInfo.Id + "] updated");
        return result.Success;
      }
    }

    public bool ObjectDestroy(String objId)
    {
      using (StudioService.AccessService())
      {
        // Deletes the object; a failure throws from LogWebServiceResult.
        ServiceResult result = StudioService.Instance.ObjectDestroy(objId);
        LogWebServiceResult(result, "Object " + objId + " deleted.");
        return result.Success;
      }
    }

    public bool ObjectMoveTo(String objId, String folderId)
    {
      using (StudioService.AccessService())
      {
        // Moves the object into folderId; a failure throws from LogWebServiceResult.
        ServiceResult result = StudioService.Instance.ObjectMoveTo(objId, folderId);
        LogWebServiceResult(result, "Object " + objId + " moved to [" + folderId + "].");
        return result.Success;
      }
    }

    public bool ObjectExportDataXml(string objId, out byte[] aContent)
    {
      using (StudioService.AccessService())
      {
        // Exports one object as XML data in a single byte array.
        ServiceResult result = StudioService.Instance.ObjectExportDataXml(objId, out aContent);
        LogWebServiceResult(result, "Object " + objId + " exported.");
        return result.Success;
      }
    }

    public bool DocumentationSave(String documentationId, out byte[] aHtmlZipContent)
    {
      using (StudioService.AccessService())
      {
        aHtmlZipContent = null;
        string requestId;
        // Starts a generation request and then polls once per second with the returned request id.
        // Polling continues until the service reports the request finished, with no upper limit on
        // the number of polls.
        ServiceResult result = StudioService.Instance.DevelopmentDocumentationGenerateStart(documentationId, Interface.DocumentionFormat.Html, out requestId);
        LogWebServiceResult(result, "Documentation " + documentationId + " received.");
        bool isFinished = false;
        bool isSuccess = false;
        string error = "";
        while (!isFinished)
        {
          Thread.Sleep(1000);
          // A failed poll is passed to LogWebServiceResult, which throws; a failed generation is
          // judged by isSuccess and error after the loop.
          ServiceResult pollResult = StudioService.Instance.DevelopmentDocumentationGenerateGetResult(requestId, out isFinished, out isSuccess, out error, out aHtmlZipContent);
          if (!pollResult.Success) LogWebServiceResult(pollResult, "");
        }
        // Generation failure is reported by the service's error text in an ApplicationException,
        // separately from failures of the calls themselves.
        if (!isSuccess) throw new System.ApplicationException(error);
        return result.Success;
      }
    }

    public bool DocumentationSaveXml(String documentationId, out byte[] aXmlZipContent)
    {
      using (StudioService.AccessService())
      {
        aXmlZipContent = null;
        string requestId;
        // Same flow as DocumentationSave, but requests the XslFo format instead of Html.
        ServiceResult result = StudioService.Instance.DevelopmentDocumentationGenerateStart(documentationId, Interface.DocumentionFormat.XslFo, out requestId);
        LogWebServiceResult(result, "Documentation " + documentationId + " received.");
        bool isFinished = false;
        bool isSuccess = false;
        string error = "";
        while (!isFinished)
        {
          Thread.Sleep(1000);
          // Each poll overwrites aXmlZipContent, so only the content from the final finished poll
          // is returned. A failed poll is passed to LogWebServiceResult, which throws.
          ServiceResult pollResult = StudioService.Instance.DevelopmentDocumentationGenerateGetResult(requestId, out isFinished, out isSuccess, out error, out aXmlZipContent);
          if (!pollResult.Success) LogWebServiceResult(pollResult, "");
        }
        // A generation failure becomes an ApplicationException with the service's error text, as
        // in DocumentationSave.
        if (!isSuccess) throw new System.ApplicationException(error);

        return result.Success;
      }
    }

    public bool DevelopmentPackageGetCharts(string packageName, out ObjectInfo[] aCharts)
    {
      using (StudioService.AccessService())
      {
        Interface.ObjectInfoEx[] aGuiCharts;
        // The package is chosen by name here, not by id.
        ServiceResult result = StudioService.Instance.DevelopmentPackageGetCharts(packageName, out aGuiCharts);
        LogWebServiceResult(result, "Charts for Package " + packageName + " received.");
        aCharts = CDataServiceConvert.ObjectInfoArrayWs2Cs(aGuiCharts);
        return result.Success;
      }
    }


    public bool DocumentationGetList(out DocumentationInfo[] aDocumentations)
    {
      using (StudioService.AccessService())
      {
        Interface.DocumentationInfo[] aDocumentationsTmp;
        ServiceResult result = StudioService.Instance.DocumentationGetList(out aDocumentationsTmp);
        LogWebServiceResult(result, "Documentation list received.");
        // A null list from the service stays null for the caller instead of becoming an empty
        // array.
        if (aDocumentationsTmp != null)
        {
          aDocumentations = CDataServiceConvert.DocumentationInfoWs2Cs(aDocumentationsTmp);
        }
        else
        {
          aDocumentations = null;
        }
        return result.Success;
      }
    }

    public bool DocumentationMarkupTextGet(string documentationId, DocumentableItemType itemType, string itemId, out string markupText)
    {
      using (StudioService.AccessService())
      {
        // Only the item type needs converting; the documentation and item ids pass through
        // unchanged.
        ServiceResult result = StudioService.Instance.DevelopmentMarkupTextGet(documentationId,
            CDataServiceConvert.DocumentableItemTypeCs2Ws(itemType),
            itemId,
            out markupText);
        LogWebServiceResult(result, "Markup text for item " + itemId + " from documentation " + documentationId + " received.");
        return result.Success;
      }
    }

    public bool DocumentationMarkupTextSave(string documentationId, DocumentableItemType itemType, string itemId, string markupText)
    {
      using (StudioService.AccessService())
      {
        // Saving takes the same arguments as reading, plus the markup text to store.
        ServiceResult result = StudioService.Instance.DevelopmentMarkupTextSave(documentationId,
            CDataServiceConvert.DocumentableItemTypeCs2Ws(itemType),
            itemId,
            markupText);
        LogWebServiceResult(result, "Markup text for item " + itemId + " saved.");
        return result.Success;
      }
    }

    public bool FileGetContentVersions(string fileObjId, out ContentVersionInfo[] aVersions)
    {
      using (StudioService.AccessService())
      {
        Interface.ContentVersionInfo[] aGuiVersions;
        ServiceResult result = StudioService.Instance.FileGetContentVersions(fileObjId, out aGuiVersions);
        LogWebServiceResult(result, "File versions received.");
        // Versions are converted in the order the service returns them.
        aVersions = new ContentVersionInfo[aGuiVersions.Length];
        int i = 0;
        foreach (Interface.ContentVersionInfo aGuiVersion in aGuiVersions)
        {
          aVersions[i] = CDataServiceConvert.ContentVersionInfoWs2Cs(aGuiVersion);
          i++;
        }
        return result.Success;
      }
    }

    /// <summary>
    /// Get some file content info by its content Uuid.
    /// </summary>
    /// <param name="uuid">The content Uuid.</param>
    /// <param name="pContent">File content returned.</param>
    /// <returns>True if the file content was found, false otherwise.</returns>
    public bool FileContentGetInfoByUuid(string uuid, out FileContentInfo pContent)
    {
      using (StudioService.AccessService())
      {
        Interface.FileContentInfo aGuiContent;
        ServiceResult result = StudioService.Instance.FileContentGetInfoByUuid(uuid, out aGuiContent);
        LogWebServiceResult(result, "File content received.");
        // Converts the single content record from the service.
        pContent = CDataServiceConvert.FileContentInfoWs2Cs(aGuiContent);
        return result.Success;
      }
    }

    public bool FileContentGetUsagesByUuid(string uuid, out FileContentUsage[] aFilesContentUsage)
    {
      using (StudioService.AccessService())
      {
        Interface.FileContentUsageInfo[] aGuiFileContentUsageInfo;
        ServiceResult result = StudioService.Instance.FileContentGetUsagesByUuid(uuid, out aGuiFileContentUsageInfo);
        LogWebServiceResult(result, "File content usages received.");
        // The converter handles the whole usage array in one call.
        aFilesContentUsage = CDataServiceConvert.FileContentUsageInfoWs2Cs(aGuiFileContentUsageInfo);
        return result.Success;
      }
    }

    public bool FileContentGetListByHash(string hash, int maxResults, out FileContentInfo[] aFileContents)
    {
      using (StudioService.AccessService())
      {
        Interface.FileContentInfo[] aGuiFileContents;
        ServiceResult result = StudioService.Instance.FileContentGetListByHash(hash, maxResults, out aGuiFileContents);
        // Starts as an empty array. A failed call returns false with this empty array and is
        // neither logged nor raised as ServiceError, unlike almost every other method here.
        aFileContents = new FileContentInfo[0];
        if (result.Success)
        {
          LogWebServiceResult(result, "Files content info received.");
          aFileContents = new FileContentInfo[aGuiFileContents.Length];
          for (int i = 0; i < aGuiFileContents.Length; i++)
          {
            aFileContents[i] = CDataServiceConvert.FileContentInfoWs2Cs(aGuiFileContents[i]);
          }
        }
        return result.Success;
      }
    }

    /// <summary>
    /// Read the contents of a file into the passed stream using its GUI.
    /// See FileReadPart() for a method with logging disabled.
    /// </summary>
    /// <param name="fileObjId">The ID of the file.</param>
    /// <param name="latestVersion">Specifies if getting the content of the latest file version or the other.</param>
    /// <param name="version">If specified, this read the contents specific version.</param>
    /// <param name="pOutputStream">Stream were file content read will be downloaded to.</param>
    /// <param name="pProgress">Event handler used to get uploading progress.</param>
    /// <returns>True if the file contents was read, false otherwise.</returns>
    public bool FileRead(string fileObjId, bool latestVersion, long version, Stream pOutputStream, ContentTransferEventHandler pProgress)
    {
      using (StudioService.AccessService())
      {
        // Traces the call when debug is on and then delegates. FileReadPart opens a second access
        // scope inside this one.
        this.LogMethodCall(fileObjId, latestVersion, version);
        return this.FileReadPart(fileObjId, latestVersion, version, pOutputStream, pProgress);
      }
    }

    /// <summary>
    /// Read the contents of a file into the passed stream using its GUI.
    /// See FileRead() for a method with not logging.
    /// </summary>
    /// <param name="fileObjId">The ID of the file.</param>
    /// <param name="latestVersion">Specifies if getting the content of the latest file version or the other (0 if not defined).</param>
    /// <param name="version">If specified, this read the contents specific version.</param>
    /// <param name="pOutputStream">Stream were file content read will be downloaded to.</param>
    /// <param name="pProgress">Event handler used to get uploading progress.</param>
    /// <returns>True if the file contents was read, false otherwise.</returns>
    public bool FileReadPart(string fileObjId, bool latestVersion, long version, Stream pOutputStream, ContentTransferEventHandler pProgress)
    {
      using (StudioService.AccessService())
      {
        // Captured once per read, so a change to FileTransferChunkSize mid-read does not affect
        // it.
        int chunkSize = FileTransferChunkSize;
        long thisVersion = version;
        // Reads the version list and takes the Version of its last entry. With an empty list, the
        // version argument stays in use.
        if (latestVersion)
        {
          Interface.ContentVersionInfo[] aGuiDfEditFileInfo;
          ServiceResult result = StudioService.Instance.FileGetContentVersions(fileObjId, out aGuiDfEditFileInfo);
          LogWebServiceResult(result, "File versions received.");
          if (aGuiDfEditFileInfo.Length > 0)
          {
            thisVersion = aGuiDfEditFileInfo[aGuiDfEditFileInfo.Length - 1].Version;
          }
        }

        // -1 means the length is not yet known. It forces at least one request, and the first
        // reply fills in the real length.
        int iLength = -1; // updated from Service
        int iPosition = 0;
        bool cancel = false;
        // For 5,000,000 bytes in 2,097,152-byte blocks, requests start at 0, 2097152 and 4194304.
        // The third returns 805696 bytes, which brings iPosition to 5,000,000 and ends the loop.
        while (!cancel && (iLength == -1 || iPosition < iLength))
        {
          byte[] aData;
          ServiceResult result = StudioService.Instance.FileReadContentPart(fileObjId, thisVersion, iPosition, chunkSize, out iLength, out aData);
          LogWebServiceResult(result, "File part " + iPosition + " received.");
          // Each block is written to the caller's stream as soon as it arrives, so a cancelled
          // read leaves a partial prefix in the stream.
          pOutputStream.Write(aData, 0, aData.Length);

          // Advances by the bytes actually received, not by chunkSize, so a short block still
          // produces the correct next offset.
          iPosition += aData.Length;
          if (pProgress != null)
          {
            ContentTransferEventArgs e = new ContentTransferEventArgs(iPosition, iLength);
            pProgress(this, e);
            if (e.Cancel)
            {
              cancel = true;
            }
          }
        }

        // Returns true whether or not the read was cancelled.
        return true;
      }
    }

    /// <summary>
    /// Destroy some specific file version.
    /// </summary>
    /// <param name="fileId">File ID.</param>
    /// <param name="version">The version number. Must be greate than zero.</param>
    public void FileDestroyContentVersion(string fileId, long version)
    {
      using (StudioService.AccessService())
      {
        // version is passed through unchanged; this method does not check the greater-than-zero
        // rule stated in its summary.
        ServiceResult result = StudioService.Instance.FileDestroyContentVersion(fileId, version);
        LogWebServiceResult(result, $"Version {version} deleted");
      }
    }

    public bool FileWrite(string fileObjId, string description, string vaultName, string fileName, byte[] aFileContent, bool newFileVersion, ContentTransferEventHandler pProgress,
            out ContentVersionInfo sVersionInfo)
    {
      // Wraps the array in a MemoryStream and calculates its hash and length first, then uses the
      // stream-based overload.
      return FileWrite(fileObjId, description, vaultName, fileName, aFileContent.LongLength, WebProxy.Utils.FileUtils.CalculateHash(aFileContent), new MemoryStream(aFileContent), newFileVersion,
              pProgress, out sVersionInfo);
    }

    public bool FileWrite(string fileObjId, string description, string vaultName, string fileName, long fileContentSize, string fileContentHash, Stream pInputStream, bool newFileVersion,
            ContentTransferEventHandler pProgress, out ContentVersionInfo sVersionInfo)
    {
      // Stays at its default when the upload produces no content id, for example after a
      // cancellation.
      sVersionInfo = default(ContentVersionInfo);
      using (StudioService.AccessService())
      {
        // Only the object's FolderId is used, as the target folder for the upload. This lookup's
        // result is not checked.
        StudioService.Instance.ObjectGetInfo(fileObjId, out Interface.ObjectInfoEx objectInfo);

        string contentId = FileContentUpload(objectInfo.FolderId, vaultName, fileContentSize, fileContentHash, pInputStream, pProgress);
        // An empty or null content id means the upload was cancelled, so no version is written;
        // the method still returns true.
        if (!string.IsNullOrEmpty(contentId))
        {
          var t = new Interface.ContentVersionInfo();

          // Attaches the uploaded content to the file object. newFileVersion is passed through,
          // leaving the versioning choice to the service.
          ServiceResult result = StudioService.Instance.FileWriteVersion(fileObjId, contentId, description, fileName, newFileVersion, out t);
          LogWebServiceResult(result, "File " + fileObjId + " contents send.");
          sVersionInfo = CDataServiceConvert.ContentVersionInfoWs2Cs(t);
        }
        return true;
      }
    }

    public string FileContentUpload(string folderId, string vaultName, byte[] aFileContent, ContentTransferEventHandler pProgress)
    {
      // Turns the byte array into size, hash and stream, the same way the array overload of
      // FileWrite does.
      return FileContentUpload(folderId, vaultName, aFileContent.LongLength, WebProxy.Utils.FileUtils.CalculateHash(aFileContent), new MemoryStream(aFileContent), pProgress);
    }

    public string FileContentUpload(string folderId, string vaultName, long fileContentSize, string fileContentHash, Stream pInputStream, ContentTransferEventHandler pProgress)
    {
      using (StudioService.AccessService())
      {
        // Reads the vault's limits on block size before any content is sent.
        ServiceResult result = StudioService.Instance.VaultGetProtocolInfoByName(vaultName, out Interface.VaultProtocolInfo vaultInfo);
        LogWebServiceResult(result, "Vault protocol read.");

        int chunkSize = FileTransferChunkSize;
        // A non-zero vault minimum above the default raises the block size, and a non-zero maximum
        // below it lowers it; zero means no bound. For example, a 5,242,880-byte minimum lifts the
        // 262,144-byte REST default to 5,242,880.
        if ((vaultInfo.PartSizeMin > 0) && (vaultInfo.PartSizeMin > chunkSize))
        {
          chunkSize = (int)vaultInfo.PartSizeMin;
        }
        if ((vaultInfo.PartSizeMax > 0) && (vaultInfo.PartSizeMax < chunkSize))
        {
          chunkSize = (int)vaultInfo.PartSizeMax;
        }
        // The buffer is allocated once and reused for every full block.
        byte[] buffer = new byte[chunkSize];

        // The content uuid and transaction token from this call identify the upload in every
        // Continue call and in the final Complete.
        result = StudioService.Instance.FileWriteContentPartStart(folderId, vaultName, fileContentSize, fileContentHash, out string contentUuid, out string transactionToken);
        LogWebServiceResult(result, $"File content upload in vault [{vaultName}] started.");

        int iBlockCnt = 0;
        long iProgress = 0;
        long iProgressTotal = fileContentSize;
        int read;
        // Stream.Read returns 0 only at the end of the stream, so any short read before that is
        // still sent as its own block.
        while ((read = pInputStream.Read(buffer, 0, chunkSize)) > 0)
        {
          byte[] aData = buffer;
          // A short read is copied into an exact-length array, so the service never receives the
          // stale tail of the reused buffer.
          if (read < chunkSize)
          {
            var reducedBuffer = new MemoryStream();
            reducedBuffer.Write(buffer, 0, read);
            aData = reducedBuffer.ToArray();
          }
          // iProgress is still the offset of this block's first byte when it is sent. With
          // 262144-byte blocks, block 0 goes at offset 0 and block 1 at 262144.
          ServiceResult result1 = StudioService.Instance.FileWriteContentPartContinue(folderId, contentUuid, transactionToken, iBlockCnt, iProgress, aData);
          LogWebServiceResult(result1, $"File content upload continued with block # {iBlockCnt} appended to content {contentUuid}.");
          iProgress += read;

          if (pProgress != null)
          {
            ContentTransferEventArgs e = new ContentTransferEventArgs(iProgress, iProgressTotal);
            pProgress(this, e);
            if (e.Cancel)
            {
              // A cancellation returns null before Complete is called, so the upload is never
              // finished on the service side.
              return null;
            }
          }

          iBlockCnt++;
        }

        // Complete gets the number of blocks sent, which is also the next unused block index.
        ServiceResult result2 = StudioService.Instance.FileWriteContentPartComplete(folderId, contentUuid, transactionToken, iBlockCnt);
        LogWebServiceResult(result2, $"File content {contentUuid} upload completed, uploaded{iBlockCnt} blocks.");

        // The content uuid from Start is what FileWrite attaches to the file object as a new
        // version.
        return contentUuid;
      }
    }

    public bool RelationshipUpdate(RelationshipInfo sInfo)
    {
      using (StudioService.AccessService())
      {
        // Converted into a new interface value; sInfo itself is only read.
        Interface.RelationshipInfo sRelInfoTmp = CDataServiceConvert.RelationshipInfoCs2Ws(sInfo);
        ServiceResult result = StudioService.Instance.RelationshipUpdate(sRelInfoTmp);
        LogWebServiceResult(result, "Relationship [" + sInfo.Id + "] updated");
        return result.Success;
      }
    }

    public bool RelationshipGetInfo(String relId, out RelationshipInfo sRelInfo)
    {
      using (StudioService.AccessService())
      {
        Interface.RelationshipInfo sRelInfoTmp = new Interface.RelationshipInfo();
        ServiceResult result = StudioService.Instance.RelationshipGetInfo(relId, out sRelInfoTmp);
        LogWebServiceResult(result, "Relationship [" + relId + "] info received");
        // The struct created before the call is replaced by the out parameter.
        sRelInfo = CDataServiceConvert.RelationshipInfoWs2Cs(sRelInfoTmp);
        return result.Success;
      }
    }

    public bool RelationshipGetAttrValues(String relId, out AttrValueInfo[] aAttrValues)
    {
      using (StudioService.AccessService())
      {
        Interface.AttrValueInfo[] aGuiAttrValueInfo;
        ServiceResult result = StudioService.Instance.RelationshipGetAttrValues(relId, out aGuiAttrValueInfo);
        LogWebServiceResult(result, "Relationship [" + relId + "] info received");
        // Values are converted in service order, one per attribute.
        aAttrValues = new AttrValueInfo[aGuiAttrValueInfo.Length];
        for (int i = 0; i < aGuiAttrValueInfo.Length; i++)
        {
          aAttrValues[i] = CDataServiceConvert.AttrValueInfoWs2Cs(aGuiAttrValueInfo[i]);
        }
        return result.Success;
      }
    }

    public bool RelationshipSetAttrValues(String relId, AttrValueInfo[] aAttrValues)
    {
      using (StudioService.AccessService())
      {
        // Same conversion as ObjectSetAttrValues, applied to a relationship.
        Interface.AttrValueInfo[] aGuiAttrValueInfo = new Interface.AttrValueInfo[aAttrValues.Length];
        int i = 0;
        foreach (AttrValueInfo sAttribute in aAttrValues)
        {
          aGuiAttrValueInfo[i] = CDataServiceConvert.AttrValueInfoCs2Ws(sAttribute);
          i++;
        }
        ServiceResult result = StudioService.Instance.RelationshipSetAttrValues(relId, aGuiAttrValueInfo);
        LogWebServiceResult(result, "Attributes set.");
        return result.Success;
      }
    }

    public bool RelationshipDestroy(String relId)
    {
      using (StudioService.AccessService())
      {
        // Deletes the relationship; a failure throws from LogWebServiceResult.
        ServiceResult result = StudioService.Instance.RelationshipDestroy(relId);
        LogWebServiceResult(result, "Relationship " + relId + " deleted.");
        return result.Success;
      }
    }

    public bool RelationshipCreate(String relTypeId, string objFromId, String objToId, out RelationshipInfo sRelInfo)
    {
      using (StudioService.AccessService())
      {
        Interface.RelationshipInfo sRelInfoTmp;
        ServiceResult result = StudioService.Instance.RelationshipCreate(relTypeId, objFromId, objToId, out sRelInfoTmp);
        LogWebServiceResult(result, "Relationship " + relTypeId + " created.");
        sRelInfo = CDataServiceConvert.RelationshipInfoWs2Cs(sRelInfoTmp);
        // Create is raised with the converted relationship and the source object's id, not a
        // folder id.
        this.ElementCreated(sRelInfo, objFromId);
        return result.Success;
      }
    }

    public bool ReportCreate(String ReportName, ReportParam[] ReportParams, out byte[] aBinaryReport)
    {
      using (StudioService.AccessService())
      {
        // The parameters are converted as a whole array; the report comes back as one byte array.
        ServiceResult result = StudioService.Instance.ReportCreate(ReportName, CDataServiceConvert.ReportParamCs2Ws(ReportParams), out aBinaryReport);
        LogWebServiceResult(result, "...Report received.");
        return result.Success;
      }
    }

    public bool VaultGetList(out VaultInfo[] aVaults)
    {
      using (StudioService.AccessService())
      {
        Interface.VaultInfo[] aGuiVaults;
        ServiceResult result = StudioService.Instance.VaultGetList(out aGuiVaults);
        LogWebServiceResult(result, "...vaults received.");
        // Vaults are converted in the order the service returns them.
        aVaults = new VaultInfo[aGuiVaults.Length];
        int i = 0;
        foreach (Interface.VaultInfo aGuiVault in aGuiVaults)
        {
          aVaults[i] = CDataServiceConvert.VaultInfoWs2Cs(aGuiVault);
          i++;
        }
        return result.Success;
      }
    }

    public bool VaultDelete(String vaultId)
    {
      using (StudioService.AccessService())
      {
        // Deletes the vault; a failure throws from LogWebServiceResult.
        ServiceResult result = StudioService.Instance.VaultDelete(vaultId);
        LogWebServiceResult(result, "...vault deleted.");
        return result.Success;
      }
    }

    public bool VaultUpdate(VaultInfo sVaultInfo)
    {
      using (StudioService.AccessService())
      {
        // Converted into a new interface value; the caller's VaultInfo is only read.
        Interface.VaultInfo sGuiVault = CDataServiceConvert.VaultInfoCs2Ws(sVaultInfo);
        ServiceResult result = StudioService.Instance.VaultUpdate(sGuiVault);
        LogWebServiceResult(result, "Vault [" + sVaultInfo.Id + "]: updated.");
        return result.Success;
      }
    }

    public bool VaultCreate(String name, String displayName, String description, VaultType vaultType, out string vaultId)
    {
      using (StudioService.AccessService())
      {
        // The vault type is converted before the call, and the new id comes back through vaultId.
        Interface.VaultType tVaultType = CDataServiceConvert.VaultTypeCs2Ws(vaultType);
        ServiceResult result = StudioService.Instance.VaultCreate(name, displayName, description, tVaultType, out vaultId);
        LogWebServiceResult(result, "...vault created.");
        return result.Success;
      }
    }

    public bool VaultGetInfo(String vaultId, out VaultInfo sVaultInfo)
    {
      using (StudioService.AccessService())
      {
        Interface.VaultInfo sGuiVaultInfo = new Interface.VaultInfo();
        ServiceResult result = StudioService.Instance.VaultGetInfo(vaultId, out sGuiVaultInfo);
        LogWebServiceResult(result, "Vault details received.");
        // Converted from the service's VaultInfo by the same function used in VaultGetList.
        sVaultInfo = CDataServiceConvert.VaultInfoWs2Cs(sGuiVaultInfo);
        return result.Success;
      }
    }

    public bool VaultSetParameters(String vaultId, VaultParameter[] sVaultParams)
    {
      using (StudioService.AccessService())
      {
        // Each parameter is converted one by one into an array of the same length.
        Interface.VaultParameter[] aVaultParams = new Interface.VaultParameter[sVaultParams.Length];
        for (int i = 0; i < sVaultParams.Length; i++)
        {
          aVaultParams[i] = CDataServiceConvert.VaultParameterCs2Ws(sVaultParams[i]);
        }
        ServiceResult result = StudioService.Instance.VaultSetParameters(vaultId, aVaultParams);
        LogWebServiceResult(result, "Vault parameters updated.");
        return result.Success;
      }
    }

    public bool VaultGetParameters(String vaultId, out VaultParameter[] sVaultParams)
    {
      using (StudioService.AccessService())
      {
        Interface.VaultParameter[] aVaultParams;
        ServiceResult result = StudioService.Instance.VaultGetParameters(vaultId, out aVaultParams);
        LogWebServiceResult(result, "Vault parameters received.");
        // The reverse of VaultSetParameters, converting each service parameter back.
        sVaultParams = new VaultParameter[aVaultParams.Length];
        for (int i = 0; i < aVaultParams.Length; i++)
        {
          sVaultParams[i] = CDataServiceConvert.VaultParameterWs2Cs(aVaultParams[i]);
        }
        return result.Success;
      }
    }

    public bool NumberRangeCreate(String name, String displayName, String description, long minValue, long maxValue, out string id)
    {
      using (StudioService.AccessService())
      {
        // The range limits go to the service unchanged; this method does not compare minValue with
        // maxValue.
        ServiceResult result = StudioService.Instance.NumberRangeCreate(name, displayName, description, minValue, maxValue, out id);
        LogWebServiceResult(result, "...NumberRange created.");
        return result.Success;
      }
    }

    public bool NumberRangeUpdate(NumberRangeInfo sNumberRangeInfo)
    {
      using (StudioService.AccessService())
      {
        // Converted into a new interface value; the caller's NumberRangeInfo is only read.
        Interface.NumberRangeInfo sGuiNumberRange = CDataServiceConvert.NumberRangeInfoCs2Ws(sNumberRangeInfo);
        ServiceResult result = StudioService.Instance.NumberRangeUpdate(sGuiNumberRange);
        LogWebServiceResult(result, "NumberRange [" + sNumberRangeInfo.Id + "]: updated.");
        return result.Success;
      }
    }

    public bool NumberRangeDelete(String id)
    {
      using (StudioService.AccessService())
      {
        // Deletes the number range; a failure throws from LogWebServiceResult.
        ServiceResult result = StudioService.Instance.NumberRangeDelete(id);
        LogWebServiceResult(result, "...NumberRange deleted.");
        return result.Success;
      }
    }

    public bool NumberRangeReset(String id)
    {
      using (StudioService.AccessService())
      {
        // Resets the number range on the service; a failure throws from LogWebServiceResult.
        ServiceResult result = StudioService.Instance.NumberRangeReset(id);
        LogWebServiceResult(result, "...NumberRange resetted.");
        return result.Success;
      }
    }

    public bool NumberRangeGetList(out NumberRangeInfo[] aNumberRanges)
    {
      using (StudioService.AccessService())
      {
        Interface.NumberRangeInfo[] aGuiNumberRanges;
        ServiceResult result = StudioService.Instance.NumberRangeGetList(out aGuiNumberRanges);
        LogWebServiceResult(result, "...NumberRanges received.");
        // Converted range by range in service order.
        aNumberRanges = new NumberRangeInfo[aGuiNumberRanges.Length];
        int i = 0;
        foreach (Interface.NumberRangeInfo aGuiNumberRange in aGuiNumberRanges)
        {
          aNumberRanges[i] = CDataServiceConvert.NumberRangeInfoWs2Cs(aGuiNumberRange);
          i++;
        }
        return result.Success;
      }
    }

    public bool NumberRangeGetInfo(String id, out NumberRangeInfo sNumberRangeInfo)
    {
      using (StudioService.AccessService())
      {
        Interface.NumberRangeInfo sGuiNumberRange = new Interface.NumberRangeInfo();
        ServiceResult result = StudioService.Instance.NumberRangeGetInfo(id, out sGuiNumberRange);
        LogWebServiceResult(result, "NumberRange details received.");
        // Converted by the same function used in NumberRangeGetList.
        sNumberRangeInfo = CDataServiceConvert.NumberRangeInfoWs2Cs(sGuiNumberRange);
        return result.Success;
      }
    }

    public bool NumberRangeGetNextValuePreviews(String[] aIds, out long[] aPreviewValues)
    {
      using (StudioService.AccessService())
      {
        // Takes an array of range ids and returns one preview value per id, straight from the
        // service.
        ServiceResult result = StudioService.Instance.NumberRangeGetNextValuePreviews(aIds, out aPreviewValues);
        LogWebServiceResult(result, "...NumberRange previews retrieved.");
        return result.Success;
      }
    }

    public bool NumberRangeGetNextValueBlock(String id, int blockSize, out long value)
    {
      using (StudioService.AccessService())
      {
        // blockSize goes to the service unchanged; value is whatever the service returns for that
        // block.
        ServiceResult result = StudioService.Instance.NumberRangeGetNextValueBlock(id, blockSize, out value);
        LogWebServiceResult(result, "...NumberRange value retrieved.");
        return result.Success;
      }
    }

    public bool PartyChangePwd(string partyId, string password, bool noPassword)
    {
      using (StudioService.AccessService())
      {
        // The password goes only to the service; the log message names the party id but never the
        // password.
        ServiceResult result = StudioService.Instance.PartyChangePwd(partyId, password, noPassword);
        LogWebServiceResult(result, "Password for user " + partyId + " set.");
        return result.Success;
      }
    }

    public bool PartyGetInfo(String partyId, out PartyInfo sParty)
    {
      using (StudioService.AccessService())
      {
        sParty = new PartyInfo();
        Interface.PartyInfo pInfoTmp;
        ServiceResult result = StudioService.Instance.PartyGetInfo(partyId, out pInfoTmp);
        LogWebServiceResult(result, "Details for user/team " + partyId + " received.");
        // The PartyInfo created above is replaced by the converter's result.
        sParty = CDataServiceConvert.PartyInfoWs2Cs(pInfoTmp);
        return result.Success;
      }
    }

    public bool PartyGetInfoByName(String partyName, out PartyInfo sParty)
    {
      using (StudioService.AccessService())
      {
        sParty = new PartyInfo();
        Interface.PartyInfo pInfoTmp;
        ServiceResult result = StudioService.Instance.PartyGetInfoByName(partyName, out pInfoTmp);
        LogWebServiceResult(result, "Details for user/team " + partyName + " received.");
        // Same as PartyGetInfo, but the party is looked up by name.
        sParty = CDataServiceConvert.PartyInfoWs2Cs(pInfoTmp);
        return result.Success;
      }
    }

    public bool PartyRemove(String superId, String subId)
    {
      using (StudioService.AccessService())
      {
        // Removes subId from superId; the log message names both ids.
        ServiceResult result = StudioService.Instance.PartyRemove(superId, subId);
        LogWebServiceResult(result, "User/Team " + subId + " removed from " + superId + ".");
        return result.Success;
      }
    }

    public bool PartyInclude(String superId, String subId)
    {
      using (StudioService.AccessService())
      {
        // The opposite of PartyRemove, with the same argument order.
        ServiceResult result = StudioService.Instance.PartyInclude(superId, subId);
        LogWebServiceResult(result, "User/Team " + subId + " included to " + superId + ".");
        return result.Success;
      }
    }

    public bool PartyDelete(String partyId)
    {
      using (StudioService.AccessService())
      {
        // Deletes the party; a failure throws from LogWebServiceResult.
        ServiceResult result = StudioService.Instance.PartyDelete(partyId);
        LogWebServiceResult(result, "User/Team " + partyId + " deleted.");
        return result.Success;
      }
    }

    public String PartyCreate(string partyName, PartyType partyType, string description, string password, bool noPassword, string externalId, bool isInactive)
    {
      using (StudioService.AccessService())
      {
        string id = null;
        Interface.PartyType type = Interface.PartyType.User;
        // Role and Group map to their interface members; every other value, User included, becomes
        // User.
        if (partyType == PartyType.Role)
        {
          type = Interface.PartyType.Role;
        }
        else if (partyType == PartyType.Group)
        {
          type = Interface.PartyType.Group;
        }
        else
        {
          type = Interface.PartyType.User;
        }
        ServiceResult result = StudioService.Instance.PartyCreate(partyName, type, description, password, noPassword, externalId, isInactive, out id);
        LogWebServiceResult(result, "User/Team " + partyName + " created.");
        // A failed call has already thrown inside LogWebServiceResult by this point, so the id is
        // what callers receive in practice.
        if (result.Success)
        {
          return id;
        }
        else
        {
          return null;
        }
      }
    }

    public bool PartyUpdate(PartyInfo sParty)
    {
      using (StudioService.AccessService())
      {
        // Converted into a new interface value; the caller's PartyInfo is only read.
        Interface.PartyInfo sGuiParty = CDataServiceConvert.PartyInfoCs2Ws(sParty);
        ServiceResult result = StudioService.Instance.PartyUpdate(sGuiParty);
        LogWebServiceResult(result, "Partie updated.");
        return result.Success;
      }
    }

    public bool PartyGetList(PartyRole partyRole, String basePartyId, out PartyInfo[] aParty)
    {
      using (StudioService.AccessService())
      {
        aParty = new PartyInfo[0];
        Interface.PartyInfo[] aGuiParty;
        Interface.PartyRole tPartyRole = CDataServiceConvert.PartyRoleCs2Ws(partyRole);
        ServiceResult result = StudioService.Instance.PartyGetList(tPartyRole, basePartyId, out aGuiParty);
        LogWebServiceResult(result, "Parties list received.");
        // A null or empty list from the service leaves the empty array set above, so callers never
        // receive null.
        if ((aGuiParty != null) && (aGuiParty.Length > 0))
        {
          aParty = new PartyInfo[aGuiParty.Length];
          for (int i = 0; i < aGuiParty.Length; i++)
          {
            aParty[i] = CDataServiceConvert.PartyInfoWs2Cs(aGuiParty[i]);
          }
        }
        return result.Success;
      }
    }

    public bool AuthGetLevels(out AuthLevelInfo[] aLevels)
    {
      using (StudioService.AccessService())
      {
        Interface.AuthLevelInfo[] aGuiAuthLevelInfo;
        ServiceResult result = StudioService.Instance.AuthGetLevels(out aGuiAuthLevelInfo);
        LogWebServiceResult(result, "Authorization levels received.");
        int i = 0;
        // A null list from the service leaves this empty array in place, so callers never receive
        // null.
        aLevels = new AuthLevelInfo[0];
        if (aGuiAuthLevelInfo != null)
        {
          aLevels = new AuthLevelInfo[aGuiAuthLevelInfo.Length];
          foreach (Interface.AuthLevelInfo aGuiAuthLevel in aGuiAuthLevelInfo)
          {
            aLevels[i] = CDataServiceConvert.AuthLevelWs2Cs(aGuiAuthLevel);
            i++;
          }
        }
        return result.Success;
      }
    }

    public bool AuthGetList(AuthItemType itemType, String folderId, out AuthRecord[] pAuthRecord)
    {
      using (StudioService.AccessService())
      {
        Interface.AuthAssignmentInfo[] aGuiAuthAssignment;
        Interface.AuthorizedItemType tItemType = CDataServiceConvert.AuthItemTypeCs2Ws(itemType);
        ServiceResult result = StudioService.Instance.AuthGetList(tItemType, folderId, out aGuiAuthAssignment);

        LogWebServiceResult(result, "Authorization list for [" + folderId + "] folder received.");
        int i = 0;
        // Same rule as AuthGetLevels: a null list from the service becomes an empty array.
        pAuthRecord = new AuthRecord[0];
        if (aGuiAuthAssignment != null)
        {
          pAuthRecord = new AuthRecord[aGuiAuthAssignment.Length];
          foreach (Interface.AuthAssignmentInfo aGuiAuthAss in aGuiAuthAssignment)
          {
            pAuthRecord[i] = CDataServiceConvert.AuthRecordWs2Cs(aGuiAuthAss);
            i++;
          }
        }
        return result.Success;
      }
    }

    public bool AuthApplyToSubstructure(AuthItemType itemType, String folderId)
    {
      using (StudioService.AccessService())
      {
        Interface.AuthorizedItemType tItemType = CDataServiceConvert.AuthItemTypeCs2Ws(itemType);
        // The item type is converted first; the service then applies the folder's authorization to
        // its substructure.
        ServiceResult result = StudioService.Instance.AuthApplyToSubstructure(tItemType, folderId);
        LogWebServiceResult(result, "Substructures of [" + folderId + "] updated with folder authorization.");
        return result.Success;
      }
    }

    public bool SysAuthItemGetList(out SysAuthItemInfo[] authInfo)
    {
      using (StudioService.AccessService())
      {
        Interface.ProfileInfo[] aProfileInfo;
        // This wrapper's "SysAuth" items are the service's profiles, so each call below maps to a
        // Profile method on the service.
        ServiceResult result = StudioService.Instance.ProfileGetList(out aProfileInfo);
        LogWebServiceResult(result, "Persmissions received");
        int i = 0;
        authInfo = new SysAuthItemInfo[aProfileInfo.Length];
        foreach (Interface.ProfileInfo aProfileInf in aProfileInfo)
        {
          authInfo[i] = CDataServiceConvert.SysAuthItemInfoWs2Cs(aProfileInf);
          i++;
        }
        return result.Success;
      }
    }


    public String SysAuthCreate(String Name, String description)
    {
      using (StudioService.AccessService())
      {
        string id = null;
        // Returns the new profile id directly instead of a bool.
        ServiceResult result = StudioService.Instance.ProfileCreate(Name, description, out id);
        LogWebServiceResult(result, "Profile " + Name + " created");
        return id;
      }
    }

    public bool SysAuthDestroy(String id)
    {
      using (StudioService.AccessService())
      {
        // Destroys the profile; a failure throws from LogWebServiceResult.
        ServiceResult result = StudioService.Instance.ProfileDestroy(id);
        LogWebServiceResult(result, "Profile " + id + " destroyed");
        return result.Success;
      }
    }

    public bool SysAuthUpdate(SysAuthItemInfo sSysAuthItemInfo)
    {
      using (StudioService.AccessService())
      {
        // Converted to the service's ProfileInfo before the update.
        Interface.ProfileInfo sGuiSysAuthItem = CDataServiceConvert.SysAuthItemInfoCs2Ws(sSysAuthItemInfo);
        ServiceResult result = StudioService.Instance.ProfileUpdate(sGuiSysAuthItem);
        LogWebServiceResult(result, "Profile [" + sSysAuthItemInfo.Name + "]: updated.");
        return result.Success;
      }
    }

    public bool AuthRemove(AuthItemType itemType, String itemId, String partyId, bool inherit)
    {
      using (StudioService.AccessService())
      {
        // Folder is only a starting value and is replaced on the next line.
        Interface.AuthorizedItemType tItemType = Interface.AuthorizedItemType.Folder;
        tItemType = CDataServiceConvert.AuthItemTypeCs2Ws(itemType);
        ServiceResult result = StudioService.Instance.AuthRemove(tItemType, itemId, partyId, inherit);
        LogWebServiceResult(result, "Permissions for " + partyId + " for folder [" + itemId + "] removed.");
        return result.Success;
      }
    }

    public bool AuthAdd(AuthItemType itemType, String itemId, String partyId, int authorization, bool inherit)
    {
      using (StudioService.AccessService())
      {
        Interface.AuthorizedItemType tItemType = CDataServiceConvert.AuthItemTypeCs2Ws(itemType);
        // inherit is passed through as given; the overload below always passes false.
        ServiceResult result = StudioService.Instance.AuthAdd(tItemType, itemId, partyId, authorization, inherit);
        LogWebServiceResult(result, "Permissions for " + partyId + " for folder [" + itemId + "] added.");
        return result.Success;
      }
    }

    public bool AuthAdd(AuthItemType itemType, String itemId, String partyId, int authorization)
    {
      using (StudioService.AccessService())
      {
        Interface.AuthorizedItemType tItemType = CDataServiceConvert.AuthItemTypeCs2Ws(itemType);
        // This overload passes inherit as false.
        ServiceResult result = StudioService.Instance.AuthAdd(tItemType, itemId, partyId, authorization, false);
        LogWebServiceResult(result, "Permissions for " + partyId + " for folder [" + itemId + "] added.");
        return result.Success;
      }
    }

    public String QualificationCreate(String name, String displayName, String description)
    {
      using (StudioService.AccessService())
      {
        string id = null;
        // Like SysAuthCreate, returns the new id directly instead of a bool.
        ServiceResult result = StudioService.Instance.QualificationCreate(name, displayName, description, out id);
        LogWebServiceResult(result, "Qualification " + name + " created");
        return id;
      }
    }

    public bool QualificationDestroy(String id)
    {
      using (StudioService.AccessService())
      {
        // Destroys the qualification; a failure throws from LogWebServiceResult.
        ServiceResult result = StudioService.Instance.QualificationDestroy(id);
        LogWebServiceResult(result, "Qualification " + id + " destroyed");
        return result.Success;
      }
    }

    public bool QualificationUpdate(QualificationInfo sQualificationInfo)
    {
      using (StudioService.AccessService())
      {
        // Converted into a new interface value before the update.
        Interface.QualificationInfo sGuiQualification = CDataServiceConvert.QualificationInfoCs2Ws(sQualificationInfo);
        ServiceResult result = StudioService.Instance.QualificationUpdate(sGuiQualification);
        LogWebServiceResult(result, "Qualification [" + sQualificationInfo.Name + "]: updated.");
        return result.Success;
      }
    }

    public bool QualificationGetList(out QualificationInfo[] authInfo)
    {
      using (StudioService.AccessService())
      {
        Interface.QualificationInfo[] aGuiInfo;
        ServiceResult result = StudioService.Instance.QualificationGetList(out aGuiInfo);
        LogWebServiceResult(result, "Qualifications received");
        int i = 0;
        // Qualifications are converted in service order.
        authInfo = new QualificationInfo[aGuiInfo.Length];
        foreach (Interface.QualificationInfo aProfileInf in aGuiInfo)
        {
          authInfo[i] = CDataServiceConvert.QualificationInfoWs2Cs(aProfileInf);
          i++;
        }
        return result.Success;
      }
    }

    public bool QualificationGetList(AuthItemType itemType, String folderId, out QualificationRecord[] pQualificationRecord)
    {
      using (StudioService.AccessService())
      {
        Interface.QualificationAssignmentInfo[] aGuiQualificationAssignment;
        // This overload converts the item type with QualificationTypeCs2Ws, while the assignment
        // methods below use AuthItemTypeCs2Ws.
        Interface.AuthorizedItemType tItemType = CDataServiceConvert.QualificationTypeCs2Ws(itemType);
        ServiceResult result = StudioService.Instance.QualificationGetAssignments(tItemType, folderId, out aGuiQualificationAssignment);

        LogWebServiceResult(result, "Qualificationorization list for [" + folderId + "] folder received.");
        int i = 0;
        // A null list from the service becomes an empty array, as in AuthGetList.
        pQualificationRecord = new QualificationRecord[0];
        if (aGuiQualificationAssignment != null)
        {
          pQualificationRecord = new QualificationRecord[aGuiQualificationAssignment.Length];
          foreach (Interface.QualificationAssignmentInfo aGuiQualificationAss in aGuiQualificationAssignment)
          {
            pQualificationRecord[i] = CDataServiceConvert.QualificationRecordWs2Cs(aGuiQualificationAss);
            i++;
          }
        }
        return result.Success;
      }
    }

    public bool QualificationSetAssignment(String qualificationName, AuthItemType itemType, String id, String partyName, bool propagation)
    {
      using (StudioService.AccessService())
      {
        // Assignments are made by qualification and party names, not ids; the item type is
        // converted inline.
        ServiceResult result = StudioService.Instance.QualificationSetAssignment(qualificationName, CDataServiceConvert.AuthItemTypeCs2Ws(itemType), id, partyName, propagation);
        LogWebServiceResult(result, "Qualification assigment " + qualificationName + " created.");
        return result.Success;
      }
    }

    public bool QualificationRemoveAssignment(String qualificationName, AuthItemType itemType, String id, String partyName, bool propagation)
    {
      using (StudioService.AccessService())
      {
        // Mirrors QualificationSetAssignment with the same arguments.
        ServiceResult result = StudioService.Instance.QualificationRemoveAssignment(qualificationName, CDataServiceConvert.AuthItemTypeCs2Ws(itemType), id, partyName, propagation);
        LogWebServiceResult(result, "Qualification assigment " + qualificationName + " removed.");
        return result.Success;
      }
    }

    public bool PolicyClassGetList(out PolicyClassInfo[] policyClasses)
    {
      using (StudioService.AccessService())
      {
        ServiceResult result = StudioService.Instance.PolicyClassGetList(out Interface.PolicyClassInfo[] policyClassInfoList);
        LogWebServiceResult(result, "Policy classes received");
        // Converted after logging; the LINQ Select uses the converter as a method group.
        policyClasses = policyClassInfoList.Select(CDataServiceConvert.PolicyClassInfoWs2Cs).ToArray();
        return result.Success;
      }
    }

    public string PolicyClassCreate(string name, string displayName, string description)
    {
      using (StudioService.AccessService())
      {
        // Returns the new policy class id directly, as the Create methods above do.
        ServiceResult result = StudioService.Instance.PolicyClassCreate(name, displayName, description, out string id);
        LogWebServiceResult(result, "Policy class " + name + " created with id=" + id);
        return id;
      }
    }

    public bool PolicyClassGetById(string id, out PolicyClassInfo policyClassInfo)
    {
      using (StudioService.AccessService())
      {
        ServiceResult result = StudioService.Instance.PolicyClassGetById(id, out Interface.PolicyClassInfo policyClassInfoTmp);
        LogWebServiceResult(result, $"Policy class [{id}] retrieved.");
        // Converted by the same function used in PolicyClassGetList.
        policyClassInfo = CDataServiceConvert.PolicyClassInfoWs2Cs(policyClassInfoTmp);
        return result.Success;
      }
    }

    public bool PolicyClassGetPolicies(string policyClassId, out PolicyInfo[] policies)
    {
      using (StudioService.AccessService())
      {
        ServiceResult result = StudioService.Instance.PolicyClassGetPolicies(policyClassId, out Interface.PolicyInfo[] policyInfoList);
        LogWebServiceResult(result, "Policies received");
        // Policies of one class are converted with the same LINQ pattern used in PolicyGetList.
        policies = policyInfoList.Select(CDataServiceConvert.PolicyInfoWs2Cs).ToArray();
        return result.Success;
      }
    }

    public bool PolicyClassUpdate(PolicyClassInfo policyClassUpdateInfo)
    {
      using (StudioService.AccessService())
      {
        Interface.PolicyClassInfo input = CDataServiceConvert.PolicyClassInfoCs2Ws(policyClassUpdateInfo);
        // The id is sent separately and taken from the converted value, so it always matches the
        // id inside the body.
        ServiceResult result = StudioService.Instance.PolicyClassUpdate(input.Id, input);
        LogWebServiceResult(result, "Policy class [" + policyClassUpdateInfo.Id + "] updated");
        return result.Success;
      }
    }

    public bool PolicyClassDestroy(string id)
    {
      using (StudioService.AccessService())
      {
        // Destroys the policy class; a failure throws from LogWebServiceResult.
        ServiceResult result = StudioService.Instance.PolicyClassDestroy(id);
        LogWebServiceResult(result, "Policy class [" + id + "] destroyed");
        return result.Success;
      }
    }

    public bool PolicyGetList(out PolicyInfo[] policies)
    {
      using (StudioService.AccessService())
      {
        ServiceResult result = StudioService.Instance.PolicyGetList(out Interface.PolicyInfo[] policyInfoList);
        LogWebServiceResult(result, "Policies received");
        // Converted after logging with the same LINQ pattern used for policy classes.
        policies = policyInfoList.Select(CDataServiceConvert.PolicyInfoWs2Cs).ToArray();
        return result.Success;
      }
    }

    public bool PolicyGetById(string id, out PolicyInfo policyInfo)
    {
      using (StudioService.AccessService())
      {
        ServiceResult result = StudioService.Instance.PolicyGetById(id, out Interface.PolicyInfo policyInfoTmp);
        LogWebServiceResult(result, $"Policy [{id}] retrieved.");
        // Converted by the same function used in PolicyGetList.
        policyInfo = CDataServiceConvert.PolicyInfoWs2Cs(policyInfoTmp);
        return result.Success;
      }
    }

    public bool PolicyUpdate(PolicyInfo policyUpdateInfo)
    {
      using (StudioService.AccessService())
      {
        Interface.PolicyInfo input = CDataServiceConvert.PolicyInfoCs2Ws(policyUpdateInfo);
        // Sends the id alongside the body, as PolicyClassUpdate does.
        ServiceResult result = StudioService.Instance.PolicyUpdate(input.Id, input);
        LogWebServiceResult(result, "Policy [" + policyUpdateInfo.Id + "] updated");
        return result.Success;
      }
    }

    public string PolicyCreate(string name, string description, string policyClassId)
    {
      using (StudioService.AccessService())
      {
        // The new policy id comes back from the service and is returned directly.
        ServiceResult result = StudioService.Instance.PolicyCreate(name, description, policyClassId, out string id);
        LogWebServiceResult(result, "Policy " + name + " created with id=" + id);
        return id;
      }
    }

    public bool PolicyDestroy(string policyId)
    {
      using (StudioService.AccessService())
      {
        // Destroys the policy; a failure throws from LogWebServiceResult.
        ServiceResult result = StudioService.Instance.PolicyDestroy(policyId);
        LogWebServiceResult(result, "Policy [" + policyId + "] destroyed");
        return result.Success;
      }
    }

    public bool PolicyGetObjects(string policyId, int maxCount, out ObjectInfo[] policyObjects, out int totalCount)
    {
      using (StudioService.AccessService())
      {
        // policyObjects holds the objects returned for maxCount, while totalCount reports the
        // service's full count. The conversion runs before the result is logged.
        ServiceResult result = StudioService.Instance.PolicyGetObjects(policyId, maxCount, out Interface.ObjectInfoEx[] policyObjectsTmp, out totalCount);
        policyObjects = CDataServiceConvert.ObjectInfoArrayWs2Cs(policyObjectsTmp);
        LogWebServiceResult(result, $"Objects for policy [{policyId}] retrieved");
        return result.Success;
      }
    }

    public bool PolicyAddObject(string policyId, string objectId)
    {
      using (StudioService.AccessService())
      {
        // Adds the object to the policy; both ids appear in the log message.
        ServiceResult result = StudioService.Instance.PolicyAddObject(policyId, objectId);
        LogWebServiceResult(result, $"Object [{objectId}] added to policy [{policyId}]");
        return result.Success;
      }
    }

    public bool PolicyRemoveObject(string policyId, string objectId)
    {
      using (StudioService.AccessService())
      {
        // The reverse of PolicyAddObject, with the same argument order.
        ServiceResult result = StudioService.Instance.PolicyRemoveObject(policyId, objectId);
        LogWebServiceResult(result, $"Object [{objectId}] removed from policy [{policyId}]");
        return result.Success;
      }
    }

    public bool PackageExportXml(string packageId, out byte[] pBinary)
    {
      using (StudioService.AccessService())
      {
        // Exports the package as one XML byte array.
        ServiceResult result = StudioService.Instance.PackageExportXml(packageId, out pBinary);
        LogWebServiceResult(result, "Package " + packageId + " exported.");
        return result.Success;
      }
    }

    public bool PackageImportXml(byte[] aBinary, bool update, bool useAnalysis, bool allowMainTypeTravel, bool allowAttributeTravel)
    {
      using (StudioService.AccessService())
      {
        // The four flags go to the service unchanged; this method only passes along the outcome of
        // the import.
        ServiceResult result = StudioService.Instance.PackageImportXml(aBinary, update, useAnalysis, allowMainTypeTravel, allowAttributeTravel);
        LogWebServiceResult(result, "XML data imported.");
        return result.Success;
      }
    }

    public bool PackagePreviewXml(byte[] aBinary, bool useAnalysis, bool allowMainTypeTravel, bool allowAttributeTravel, out byte[] aBinaryHtmlReport)
    {
      using (StudioService.AccessService())
      {
        // Takes the same flags as the import, minus update, and returns an HTML report instead of
        // changing anything.
        ServiceResult result = StudioService.Instance.PackagePreviewXml(aBinary, useAnalysis, allowMainTypeTravel, allowAttributeTravel, out aBinaryHtmlReport);
        LogWebServiceResult(result, "XML data previewed.");
        return result.Success;
      }
    }

    public bool PackagePreviewUpdateStep(byte[] aBinary, bool useAnalysis, bool allowMainTypeTravel, bool allowAttributeTravel, out byte[] aBinaryHtmlReport)
    {
      using (StudioService.AccessService())
      {
        // Same inputs and output as PackagePreviewXml, but asks the service for the update steps.
        ServiceResult result = StudioService.Instance.PackagePreviewUpdateStep(aBinary, useAnalysis, allowMainTypeTravel, allowAttributeTravel, out aBinaryHtmlReport);
        LogWebServiceResult(result, "Update steps generated.");
        return result.Success;
      }
    }

    public bool SqlBridgeGenerateViews(string[] packageNames, string objTypePrefix, string relTypePrefix, bool usePackagePrefix, string tablePrefix, string databaseServer, out string sqlBridgeViews)
    {
      using (StudioService.AccessService())
      {
        // Every naming option goes through unchanged; the generated view text comes back as one
        // string.
        ServiceResult result = StudioService.Instance.SqlBridgeGenerateViews(packageNames, objTypePrefix, relTypePrefix, usePackagePrefix, tablePrefix, databaseServer, out sqlBridgeViews);
        LogWebServiceResult(result, "Generated SQL bridge views.");
        return result.Success;
      }
    }

    public bool GuiServiceSyncModel(String[] aGuiObjectTypeName, String[] aGuiRelationshipTypeName, String[] aGuiPackageName, SyncMode syncMode, out string[] aDeletedObjectTypeName, out string[] aDeletedRelationshipTypeName, out string[] aDeletedPackageName, out ObjectTypeDetails[] aObjectType, out RelTypeDetails[] aRelationshipType)
    {
      using (StudioService.AccessService())
      {
        // Every out parameter is set to null first so each holds a value before the call.
        aDeletedObjectTypeName = null;
        aDeletedRelationshipTypeName = null;
        aDeletedPackageName = null;
        aObjectType = null;
        aRelationshipType = null;
        ServiceResult result;
        Interface.ObjTypeDetails[] aDetObjType;
        Interface.RelTypeDetails[] aDetRelType;
        // The mode is converted by member name. This works only while both enums share member
        // names; a name missing from the interface enum makes Enum.Parse throw ArgumentException.
        Interface.SyncMode aSyncMode = (Interface.SyncMode)Enum.Parse(typeof(Interface.SyncMode), syncMode.ToString());
        result = StudioService.Instance.GuiServiceSyncModel(aGuiObjectTypeName, aGuiRelationshipTypeName, aGuiPackageName, aSyncMode, out aDeletedObjectTypeName, out aDeletedRelationshipTypeName, out aDeletedPackageName, out aDetObjType, out aDetRelType);
        LogWebServiceResult(result, "...model synced.");

        // The type details are converted through the array converters; the deleted-name arrays
        // come straight from the service.
        CDataServiceConvert.ObjTypeArrayWs2Cs(aDetObjType, ref aObjectType);
        CDataServiceConvert.RelTypeArrayWs2Cs(ref aDetRelType, ref aRelationshipType);
        return result.Success;
      }
    }

    public bool GuiServiceSyncData(String[] aGuiObject, String[] aGuiRelationship, out string[] aDeletedObject, out string[] aDeletedRelationship, out ObjectInfo[] aObject, out RelationshipInfo[] aRelationship)
    {
      using (StudioService.AccessService())
      {
        aDeletedObject = null;
        aDeletedRelationship = null;
        aObject = null;
        aRelationship = null;
        ServiceResult result;
        Interface.ObjectInfoEx[] aGuiObjInfo;
        Interface.RelationshipInfo[] aGuiRelInfo;
        // The deleted id arrays come straight from the service; only the object and relationship
        // infos need converting.
        result = StudioService.Instance.GuiServiceSyncData(aGuiObject, aGuiRelationship, out aDeletedObject, out aDeletedRelationship, out aGuiObjInfo, out aGuiRelInfo);
        LogWebServiceResult(result, "...data synced.");

        aObject = CDataServiceConvert.ObjectInfoArrayWs2Cs(aGuiObjInfo);
        aRelationship = CDataServiceConvert.RelationshipInfoArrayWs2Cs(aGuiRelInfo);
        return result.Success;
      }
    }

    public bool GuiServiceSyncObjectsAndRelationships(String[] aObjectIds, String[] aRelationshipIds, out string[] aDeletedObjects, out string[] aDeletedRelationships)
    {
      using (StudioService.AccessService())
      {
        aDeletedObjects = null;
        aDeletedRelationships = null;
        // Returns only the ids of deleted items; no object or relationship details are converted.
        ServiceResult result = StudioService.Instance.GuiServiceSyncObjectsAndRelationships(aObjectIds, aRelationshipIds, out aDeletedObjects, out aDeletedRelationships);
        LogWebServiceResult(result, "...objects and relationships synced.");
        return result.Success;
      }
    }

    public bool GuiServiceGetRelationships(String[] aObjectIds, String[] aRelationshipIds, out RelationshipInfo[] aRelationships)
    {
      using (StudioService.AccessService())
      {
        Interface.RelationshipInfo[] aTempRelationships;
        // Returns the relationships for the given object and relationship ids, converted in one
        // call.
        ServiceResult result = StudioService.Instance.GuiServiceGetRelationships(aObjectIds, aRelationshipIds, out aTempRelationships);
        LogWebServiceResult(result, "...relationships received.");
        aRelationships = CDataServiceConvert.RelationshipInfoArrayWs2Cs(aTempRelationships);
        return result.Success;
      }
    }

    public string RootFolderId
    {
      get
      {
        // The root folder id is the fixed string "0" for every connection.
        return "0";
      }
    }

    public string CurrentFolder
    {
      get
      {
        return m_currentFolder;
      }
      set
      {
        m_currentFolder = value;
        // The event fires before the log line, so subscribers run first. There is no equality
        // check, so assigning the current value raises the event again.
        this.OnCurrentFolderChanged();
        LogMessage(LogMsgType.Info, "The current folder changed to: [" + m_currentFolder + "]");
      }
    }

    public bool SearchObjects(string folderId, QueryInfo sQueryInfo, int maxResults, out ObjectInfo[] aSearchResult)
    {
      using (StudioService.AccessService())
      {
        // Builds the interface query field by field. The object name and description use the same
        // query structure as attribute queries, with empty definition names.
        Interface.QueryInfo tQueryInfo = new Interface.QueryInfo();
        tQueryInfo.ObjTypeName = sQueryInfo.ObjTypeName;

        Interface.QueryAttrValueInfo tQueryAttrValueNameInfo = new Interface.QueryAttrValueInfo();
        // An empty attribute name and declaring type mark this entry as the object name query
        // instead of a named attribute.
        tQueryAttrValueNameInfo.AttrDefName = "";
        tQueryAttrValueNameInfo.AttrDefDeclTypeName = "";
        tQueryAttrValueNameInfo.QueryType = SearchConvertQueryType(sQueryInfo.ObjName.QueryType);
        tQueryAttrValueNameInfo.AttrValues = sQueryInfo.ObjName.AttrValues;
        tQueryInfo.ObjName = tQueryAttrValueNameInfo;

        Interface.QueryAttrValueInfo tQueryAttrValueDescriptionInfo = new Interface.QueryAttrValueInfo();
        tQueryAttrValueDescriptionInfo.AttrDefName = "";
        tQueryAttrValueDescriptionInfo.AttrDefDeclTypeName = "";
        tQueryAttrValueDescriptionInfo.QueryType = SearchConvertQueryType(sQueryInfo.ObjDescription.QueryType);
        tQueryAttrValueDescriptionInfo.AttrValues = sQueryInfo.ObjDescription.AttrValues;
        tQueryInfo.ObjDescription = tQueryAttrValueDescriptionInfo;

        // sQueryInfo.AttrQueries must not be null; reading its Length would throw
        // NullReferenceException. An empty array sends no attribute queries.
        tQueryInfo.AttrQueries = new Interface.QueryAttrValueInfo[sQueryInfo.AttrQueries.Length];
        for (int i = 0; i < sQueryInfo.AttrQueries.Length; i++)
        {
          Interface.QueryAttrValueInfo tAttrQuery = new Interface.QueryAttrValueInfo();
          tAttrQuery.AttrDefName = sQueryInfo.AttrQueries[i].AttrDefName;
          tAttrQuery.AttrDefDeclTypeName = sQueryInfo.AttrQueries[i].AttrDefDeclTypeName;
          tAttrQuery.QueryType = SearchConvertQueryType(sQueryInfo.AttrQueries[i].QueryType);
          tAttrQuery.AttrValues = sQueryInfo.AttrQueries[i].AttrValues;
          tQueryInfo.AttrQueries[i] = tAttrQuery;
        }

        Interface.ObjectInfoEx[] aSearchResultTmp;
        ServiceResult result = StudioService.Instance.SearchObjects(folderId, tQueryInfo, maxResults, out aSearchResultTmp);
        LogWebServiceResult(result, "...searching completed.");
        // Results are converted through the shared object array converter.
        aSearchResult = CDataServiceConvert.ObjectInfoArrayWs2Cs(aSearchResultTmp);
        return result.Success;
      }
    }

    private Interface.AttrValueType SearchConvertValueType(AttrValueType valueType)
    {
      // Forwards to CDataServiceConvert.AttrValueTypeCs2Ws with no added logic.
      return CDataServiceConvert.AttrValueTypeCs2Ws(valueType);
    }

    private Interface.AttrQueryType SearchConvertQueryType(AttrQueryType queryType)
    {
      // Maps each member by name. Any value not listed in the switch leaves this starting value,
      // so it becomes None instead of throwing.
      Interface.AttrQueryType attrQueryType = Interface.AttrQueryType.None;
      switch (queryType)
      {
        case AttrQueryType.Between:
          attrQueryType = Interface.AttrQueryType.Between;
          break;
        case AttrQueryType.Equal:
          attrQueryType = Interface.AttrQueryType.Equal;
          break;
        case AttrQueryType.Greater:
          attrQueryType = Interface.AttrQueryType.Greater;
          break;
        case AttrQueryType.GreaterEqual:
          attrQueryType = Interface.AttrQueryType.GreaterEqual;
          break;
        case AttrQueryType.Less:
          attrQueryType = Interface.AttrQueryType.Less;
          break;
        case AttrQueryType.LessEqual:
          attrQueryType = Interface.AttrQueryType.LessEqual;
          break;
        case AttrQueryType.Like:
          attrQueryType = Interface.AttrQueryType.Like;
          break;
        case AttrQueryType.None:
          attrQueryType = Interface.AttrQueryType.None;
          break;
      }
      return attrQueryType;
    }

    public bool PackageGetAnnotationObjects(string packageId, out AnnotationInfo[] aAnnotationObjects)
    {
      using (StudioService.AccessService())
      {
        Interface.AnnotationInfo[] aAnnotationObjectsTmp;
        ServiceResult result = StudioService.Instance.PackageGetAnnotationObjects(packageId, out aAnnotationObjectsTmp);
        LogWebServiceResult(result, "Annotation objects received.");
        // The output array is sized from the service result and filled by the converter through
        // ref.
        aAnnotationObjects = new AnnotationInfo[aAnnotationObjectsTmp.Length];
        CDataServiceConvert.AnnotationInfoArrayWs2Cs(ref aAnnotationObjectsTmp, ref aAnnotationObjects);
        return result.Success;
      }
    }

    public bool AnnotationTargetGetAnnotations(string targetId, AnnotationTargetType targetType, out AnnotationInfo[] aAnnotationObjects)
    {
      // The target type is converted before the access scope opens, so a conversion failure never
      // enters the service.
      Interface.AnnotationTargetType target = CDataServiceConvert.AnnotationTargetTypeCs2Ws(targetType);
      using (StudioService.AccessService())
      {
        Interface.AnnotationInfo[] aAnnotationObjectsTmp;
        ServiceResult result = StudioService.Instance.AnnotationTargetGetAnnotations(targetId, target, out aAnnotationObjectsTmp);
        LogWebServiceResult(result, "Annotation objects received.");
        aAnnotationObjects = new AnnotationInfo[aAnnotationObjectsTmp.Length];
        CDataServiceConvert.AnnotationInfoArrayWs2Cs(ref aAnnotationObjectsTmp, ref aAnnotationObjects);
        return result.Success;
      }
    }

    public bool AnnotationTargetCreateAnnotation(AnnotationTargetType targetType, string targetId, string objTypeId, string name, string description, string packageId, out AnnotationInfo createdAnnotation)
    {
      Interface.AnnotationTargetType target = CDataServiceConvert.AnnotationTargetTypeCs2Ws(targetType);
      using (StudioService.AccessService())
      {
        // Created through the service's ObjTypeCreateAnnotation, with the annotation's object type
        // id first and the target after it.
        ServiceResult result = StudioService.Instance.ObjTypeCreateAnnotation(objTypeId, target, targetId, name, description, packageId, out Interface.AnnotationInfo createdAnnotationTmp);
        LogWebServiceResult(result, "Annotation object created.");
        createdAnnotation = CDataServiceConvert.AnnotationInfoWs2Cs(createdAnnotationTmp);
        return result.Success;
      }
    }

    public bool AnnotationTargetFindAnnotated(AnnotationTargetType targetType, string annotationTypeId, out AnnotationTargetInfo[] annotatedTargets)
    {
      Interface.AnnotationTargetType target = CDataServiceConvert.AnnotationTargetTypeCs2Ws(targetType);
      using (StudioService.AccessService())
      {
        ServiceResult result = StudioService.Instance.AnnotationTargetFindAnnotated(target, annotationTypeId, out Interface.AnnotationTargetInfo[] annotatedTargetsTmp);
        // Finds annotated targets and converts them with the target-info array converter; the
        // message text is the same as for creation.
        LogWebServiceResult(result, "Annotation object created.");
        annotatedTargets = new AnnotationTargetInfo[annotatedTargetsTmp.Length];
        CDataServiceConvert.AnnotationTargetInfoArrayWs2Cs(ref annotatedTargetsTmp, ref annotatedTargets);
        return result.Success;
      }
    }

    public bool AnnotationSearch(AnnotationSearchOptions options, out AnnotationInfo[] aAnnotationObjects)
    {
      Interface.AnnotationSearchOptions opts = CDataServiceConvert.AnnotationSearchOptionsCs2Ws(options);
      using (StudioService.AccessService())
      {
        Interface.AnnotationInfo[] aAnnotationObjectsTmp;
        // The options were converted before the scope opened; the results are converted like other
        // annotation lists.
        ServiceResult result = StudioService.Instance.AnnotationSearch(opts, out aAnnotationObjectsTmp);
        LogWebServiceResult(result, "Annotation objects received.");
        aAnnotationObjects = new AnnotationInfo[aAnnotationObjectsTmp.Length];
        CDataServiceConvert.AnnotationInfoArrayWs2Cs(ref aAnnotationObjectsTmp, ref aAnnotationObjects);
        return result.Success;
      }
    }

    public string CorePackage
    {
      get
      {
        // Each property from here on returns one of the constants declared at the top of the
        // class, with no logic.
        return corePackageConstant;
      }
    }

    public string IceNetDevelopmentPackage
    {
      get
      {
        return iceNetDevelpomentPackageConstant;
      }
    }

    public string Object
    {
      get
      {
        // Returns objectConstant unchanged.
        return objectConstant;
      }
    }
    public string File
    {
      get
      {
        return fileConstant;
      }
    }

    public string Chart
    {
      get
      {
        return chartConstant;
      }
    }
    public string ModelChart
    {
      get
      {
        return modelChartConstant;
      }
    }
    public string DataChart
    {
      get
      {
        return dataChartConstant;
      }
    }
    public string Package
    {
      get
      {
        return packageConstant;
      }
    }
    public string PackageChart
    {
      get
      {
        return packageChartConstant;
      }
    }
    public string OrganizationChart
    {
      get
      {
        return organizationChartConstant;
      }
    }
    public string Documentation
    {
      get
      {
        return documentationConstant;
      }
    }

    #endregion

    /// <summary>
    /// Collection of XML serialization helper functions.
    /// </summary>
    public class CXmlParamUtils
    {

      /// <summary>
      /// Serialize an object to XML node.
      /// </summary>
      /// <param name="sParam">Object to serialize.</param>
      /// <returns>XML node containing the serialized object.</returns>
      public static XmlNode Param2Xml(object sParam)
      {
        // Serialize object to memory
        MemoryStream pMemStream = new MemoryStream();
        // The serializer is built for the runtime type, so a subclass serializes with its own
        // members. A null sParam throws NullReferenceException at GetType.
        XmlSerializer pXmlSer = new XmlSerializer(sParam.GetType());
        pXmlSer.Serialize(pMemStream, sParam);
        // Serializing leaves the position at the end, so without rewinding, Load would read an
        // empty stream.
        pMemStream.Position = 0; // don't forget
        // Load memory into XML document
        XmlDocument pXmlDoc = new XmlDocument();
        // The root element of the loaded document is what gets returned; the surrounding
        // XmlDocument is used only to hold it.
        pXmlDoc.Load(pMemStream);
        // Return root XML node
        return pXmlDoc.DocumentElement;
      }

      /// <summary>
      /// Read some XML content into an object using deserialization.
      /// </summary>
      /// <param name="pNode">XML node to deserialize.</param>
      /// <param name="type">The type of the object to deserialize the XML node.</param>
      /// <returns></returns>
      public static object Xml2Param(XmlNode pNode, Type type)
      {
        // Call the XML writer
        System.IO.MemoryStream pMemStream = new System.IO.MemoryStream();
        // The node is written as UTF-8 bytes into the memory stream so the serializer can read it
        // back.
        XmlTextWriter pXmlWriter = new XmlTextWriter(pMemStream, System.Text.Encoding.UTF8);
        pNode.WriteTo(pXmlWriter);
        // Flush moves the writer's buffered output into the stream; without it the stream could
        // hold an incomplete document.
        pXmlWriter.Flush();
        // The stream is rewound so the reader starts at the first byte the writer produced.
        pMemStream.Position = 0; // don't forget

        // Deserialize
        XmlSerializer pXmlSer = new XmlSerializer(type);
        // The result is typed as object, so callers cast it to the type they passed in.
        return pXmlSer.Deserialize(new XmlTextReader(pMemStream));
      }
    }
  }
}
