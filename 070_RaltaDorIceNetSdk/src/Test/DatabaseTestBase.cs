/*
 * Base class for database-backed tests that holds connection settings, user name, license path and
 * business-object assemblies and factories, and builds repositories from them. Database setup,
 * teardown, backup and restore are delegated to a database-specific IDatabaseTestBase, which is
 * created by reflection from the service name. Subclasses call SetUpBase before their tests and
 * TearDownBase after them. The repository is created on first use of Repository and dropped by
 * DiscardCurrentRepository, so the next access builds a fresh one. Settings must be final before
 * DatabaseTestBaseImpl is first read, because that implementation is cached.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Xml;
using NLog;
using RaltaDor.IceNet.Core.Model.Implementation;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Runtime;
using RaltaDor.IceNet.Sdk.Utils;
using RaltaDor.IceNet.Core.Xml;
using RaltaDor.IceNet.Sdk.Xml;
using RaltaDor.IceNet.Sdk.Implementation;
using RaltaDor.IceNet.Core.Database.Implementation;
using System.Linq;

namespace RaltaDor.IceNet.Sdk.Test
{
  public abstract class DatabaseTestBase
  {
    #region constructors/destructors

    public DatabaseTestBase()
    {
      // If reading the configuration throws, the TestDatabaseSettings defaults stay. The service
      // may already be replaced when only the connection string read fails, because it is assigned
      // first.
      try
      {
				// Read database configuration from app.config      
        DatabaseSettings.Service = IceNetConfig.Settings.DatabaseService;
        DatabaseSettings.ConnectionString = IceNetConfig.Settings.DatabaseConnectionString;
      }
      catch(Exception ex)
      {
        s_pLog.InfoFormat("Reading database configuration failed (continue with default): {0}", ex.Message);
      }
    }
    #endregion

    #region public members

    public TestDatabaseSettings DatabaseSettings
    {
      get
      {
        return DatabaseSettings_;
      }
    }

    public string LicenseFilePath
    {
      get
      {
        // Resolved once, on first read, by searching upward from the application base directory. A
        // value set earlier is kept.
        if (string.IsNullOrEmpty(LicenseFilePath_))
        {
          // Calculate default license file path

          LicenseFilePath_=GetDefaultLicenseFilePath();
        }

        return LicenseFilePath_;
      }
      set
      {
        LicenseFilePath_=value;
      }
    }

    public string UserName
    {
      get
      {
        return UserName_;
      }
      set
      {
        UserName_=value;
      }
    }

    public List<string> BOAssemblyNames
    {
      get
      {
        return BOAssemblyNames_;
      }
    }

    public List<IObjectImplFactory> BOFactories
    {
      get
      {
        return BOFactories_;
      }
    }
    #endregion

    public class TestDatabaseSettings
    {
      public string Service="SQLServer";
      /// <summary>
      /// Defaults used when configuration cannot be read or is not applied.
      /// </summary>
      public string ConnectionString = "server=(local)\\SQLEXPRESS;trusted_connection=yes;database=test_01;Trust Server Certificate=True";
    }

    protected virtual void SetUpBase()
    {
      s_pLog.Info("SetUpBase...");

      // Clears the in-memory cache before database setup, so cached entries from an earlier test
      // are not seen by this one.
      Utils.MemoryCacheUtils.Clear();

      DatabaseTestBaseImpl.SetUpDatabase();
    }

    protected virtual void TearDownBase()
    {
      // Need to discard Spool flusher since it is referencing sa session and locking.

      DiscardCurrentRepository();

      s_pLog.Info("TearDownBase...");

      // Database teardown runs only after the repository has been discarded, per the comment
      // above.
      DatabaseTestBaseImpl.TearDownDatabase();
    }

    #region internal members

    internal IDatabaseTestBase DatabaseTestBaseImpl
    {
      get
      {
        if (DatabaseTestBaseImpl_==null)
        {
          // Maps the service name to the assembly suffix, case-insensitively: "SQLServer" gives
          // "Sql", "Oracle" gives "OracleMD", and any other value is used unchanged, e.g. "Sql"
          // loads RaltaDor.IceNet.Database.Sql.Test.SqlDatabaseTestBaseFactory from
          // RaltaDor.IceNet.Database.Sql.
          string database=string.Equals(DatabaseSettings.Service, "SQLServer", StringComparison.OrdinalIgnoreCase) ? "Sql" :
            (string.Equals(DatabaseSettings.Service, "Oracle", StringComparison.OrdinalIgnoreCase) ? "OracleMD" : DatabaseSettings.Service);

          IDatabaseTestBaseFactory pDatabaseTestBaseFactory=ReflectionUtils.CreateInstance<IDatabaseTestBaseFactory>
            ("RaltaDor.IceNet.Database."+database+".Test."+database+"DatabaseTestBaseFactory,RaltaDor.IceNet.Database."+database);

          // The connection string is handed to the factory only once. Changing DatabaseSettings
          // after this first access does not affect the cached implementation.
          pDatabaseTestBaseFactory.Parameters["ConnectionString"]=DatabaseSettings.ConnectionString;

          DatabaseTestBaseImpl_=pDatabaseTestBaseFactory.CreateDatabaseTestBase();
        }

        return DatabaseTestBaseImpl_;
      }
    }

    protected IDatabaseRepository Repository
    {
      get
      {
        return RepositoryImpl;
      }
    }

    internal IDatabaseRepository RepositoryImpl
    {
      get
      {
        if (RepositoryImpl_==null)
        {
          // Created for the default UserName. After DiscardCurrentRepository, the next access
          // builds a new repository.
          RepositoryImpl_=CreateRepository();
        }

        return RepositoryImpl_;
      }
    }

    protected void DiscardCurrentRepository()
    {
      // Clears only the cached reference, so the next Repository access creates a new repository.
      // It then also discards the spool flusher and the cached vault configuration.
      RepositoryImpl_=null;

      // Need to discard as Spool is referencing sa session and locking.

      ObjectImplBase.DiscardSpoolFlusher();

      RepositoryConfigBase<VaultsConfig>.DiscardCache();
    }

    protected IDatabaseRepository CreateRepository()
    {
      return CreateRepositoryFactory().CreateRepository();
    }

    protected IDatabaseRepository CreateRepository(string userName)
    {
      return CreateRepositoryImpl(userName);
    }

    /// <summary>
    /// Internal interface for CreateRepository for the purpose of Benchmark testing.
    /// </summary>
    internal IDatabaseRepository CreateRepositoryImpl(string userName)
    {
      // Also used by TestServiceAdapter to give a service its own repository for a specific user.
      return CreateRepositoryFactory(userName).CreateRepository();
    }

    protected IDatabaseRepositoryFactory CreateRepositoryFactory()
    {
      return CreateRepositoryFactory(UserName_);
    }

    protected IDatabaseRepositoryFactory CreateRepositoryFactory(string userName)
    {
      // Each call gets a factory configured from the current settings and from LicenseFilePath.
      // Reading that path throws if license.xml cannot be found.
      IDatabaseRepositoryFactory pRepositoryFactory=IceNetSdk.GetRepositoryFactory();

      pRepositoryFactory.DatabaseService=DatabaseSettings.Service;
      pRepositoryFactory.DatabaseConnectionString=DatabaseSettings.ConnectionString;

      pRepositoryFactory.UserName=userName;
      pRepositoryFactory.LicenseFilePath=LicenseFilePath;

      pRepositoryFactory.RequestImplAssemblies+=new RequestImplAssembliesEventHandler((pSender, pArgs)=>
      {
        // Assembly names are read when the factory raises the event, not when the handler is
        // attached, so names added to BOAssemblyNames before that point are included.
        var assemblies = CollectionUtils.Convert(BOAssemblyNames_, new List<Assembly>(), p => ReflectionUtils.LoadAssembly(p));

        pArgs.Assemblies=assemblies.ToArray();
      });

      pRepositoryFactory.RequestImplFactories+=new RequestImplFactoriesEventHandler((pSender, pArgs) =>
      {
        // Copies BOFactories, so appending the file implementation factory leaves the test's own
        // list unchanged.
        var factories=new List<IObjectImplFactory>(BOFactories_);

        factories.Add(IceNetSdk.GetFileImplFactory());

        pArgs.Factories=factories.ToArray();
      });

      pRepositoryFactory.RequestVaultProtocol+=new RequestVaultProtocolEventHandler((pSender, pArgs)=>
      {
        // Vault protocols are resolved from configuration, using the requesting repository and the
        // vault name.
        pArgs.VaultProtocol=VaultUtils.RequestVaultProtocolFromConfig(pArgs.Repository, pArgs.VaultName);
      });

      return pRepositoryFactory;
    }

    string GetDefaultLicenseFilePath()
    {
      // Returns an explicitly set path unchanged.
      if (!string.IsNullOrEmpty(LicenseFilePath_))
      {
        return LicenseFilePath_;
      }

      string directory=AppDomain.CurrentDomain.BaseDirectory;

      // Walks upward from the base directory and checks each directory for license.xml. For
      // example, starting in a bin/Debug folder it checks Debug, then bin, then each parent up to
      // the root.
      while(true)
      {
        s_pLog.Info("Looking for license file in directory '"+directory+"'.");

        string licenseFile=Path.Combine(directory, "license.xml");

        if (File.Exists(licenseFile))
        {
          return licenseFile;
        }

        string parent=Path.GetDirectoryName(directory);

        // GetDirectoryName gives null at a root, and an unchanged length means no shorter parent
        // remains. Either case ends the search with an exception naming the starting directory.
        if ((parent==null)||(parent.Length==directory.Length))
        {
          throw new ApplicationException("License file 'license.xml' not found in directory '"+AppDomain.CurrentDomain.BaseDirectory+"' and its parent directories.");
        }

        directory=parent;
      }
    }

    protected void ImportModel(Assembly pAssembly, string resourceName)
    {
      IXmlModelImporter importer=XmlFactory.CreateModelImporter(Repository);

      // Imports only the Model child of the resource's document element.
      importer.ImportModel(ReflectionUtils.GetXmlResource(pAssembly, resourceName).DocumentElement["Model"]);
    }

    protected IFolder ImportData(Assembly pAssembly, string resourceName)
    {
      IXmlDataImporter importer=XmlFactory.CreateDataImporter(Repository);

      using (Stream s=pAssembly.GetManifestResourceStream(resourceName))
      {
        XmlReader reader=XmlReader.Create(s);

        // The reader must be at a start element and must then reach a Data descendant before the
        // import. Either failure throws.
        if (!reader.IsStartElement())
        {
          throw new ApplicationException("XML error: no start tag found");
        }

        if (!reader.ReadToDescendant("Data"))
        {
          throw new ApplicationException("XML error: Data tag missing");
        }

        // Imported objects go under the repository's root folder. Keys and authorization are
        // imported afterward from the same importer.
        importer.Import(reader, Repository.RootFolder);

        XmlUtils.ImportKeys(Repository, importer);

        XmlUtils.ImportAuthorization(Repository, importer);
      }

      IFolder pTargetFolder=null;

      // Returns the first imported folder id that Repository.GetFolder resolves to a non-null
      // folder, or null when FolderIds is empty.
      foreach(string folderId in importer.FolderIds)
      {
        if (pTargetFolder==null)
        {
          pTargetFolder=Repository.GetFolder(folderId);
        }
      }

      return pTargetFolder;
    }
    #endregion

    #region fields

    protected readonly static RaltaDor.IceNet.Core.Runtime.ILogger s_pLog=LoggingUtils.GetLogger("ic.ts.db");
    IDatabaseTestBase DatabaseTestBaseImpl_;
    IDatabaseRepository RepositoryImpl_;

    TestDatabaseSettings DatabaseSettings_=new TestDatabaseSettings();
    string LicenseFilePath_;

    /// <summary>
    /// Default user for Repository and for the parameterless CreateRepositoryFactory.
    /// </summary>
    string UserName_="Administrator";
    List<IObjectImplFactory> BOFactories_=new List<IObjectImplFactory>();
    List<string> BOAssemblyNames_=new List<string>();
    #endregion
  }
}
