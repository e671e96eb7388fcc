using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Xml;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Xml;
using RaltaDor.IceNet.Sdk;
using RaltaDor.IceNet.Sdk.Xml;

namespace RaltaDor.IceNet.Test.Base.Xml
{
  /// <summary>
  /// Shared helpers for reading embedded model files and creating repositories for the XML tests.
  /// </summary>
  internal class XmlTestUtils
  {
    /// <summary>
    /// Namespace prefix of the embedded test resources.
    /// </summary>
    public static String ResourceNamespace = "RaltaDor.IceNet.Test.Base.Xml.Resources";

   #region Methods

    /// <summary>
    /// Returns the value of a resource.
    /// </summary>
    /// <param name="pAssembly">
    /// The assembly holding the model as embedded resource.
    /// </param>
    /// <param name="sAssemblyResourceName">
    /// The specific name of the resource within the assembly
    /// this method is implemented.
    /// </param>
    /// <returns>
    /// Returns the collection of <see cref="XmlElement"/> for the given model.
    /// </returns>
    public static ICollection<XmlElement> XmlElementCollectionResourceReader(
      Assembly pAssembly,
      String sAssemblyResourceName)
    {
      XmlDocument resourceDoc = XmlDocumentResourceReader(pAssembly, sAssemblyResourceName);
      ICollection<XmlElement> modelElements = new List<XmlElement>();
      // The collection always holds exactly one entry, the "Model" child of the root, and that
      // entry is null when the root has no such child.
      modelElements.Add(resourceDoc.DocumentElement["Model"]);
      return modelElements;
    }

    /// <summary>
    /// Imports a model from an embedded resource.
    /// </summary>
    /// <param name="pRepository">
    /// The repository the model is imported into.
    /// </param>
    /// <param name="pAssembly">
    /// The assembly holding the model as embedded resource.
    /// </param>
    /// <param name="sAssemblyResourceName">
    /// The specific name of the resource within the assembly
    /// this method is implemented.
    /// </param>
    public static void XmlModelResourceImporter(
      IRepository pRepository,
      Assembly pAssembly,
      String sAssemblyResourceName)
    {
      XmlDocument resourceDoc = XmlDocumentResourceReader(pAssembly, sAssemblyResourceName);
      // Only the "Model" child of the document root is imported.
      XmlFactory.CreateModelImporter(pRepository).ImportModel(resourceDoc.DocumentElement["Model"]);
    }

    /// <summary>
    /// Returns a value of a resource.
    /// </summary>
    /// <param name="pAssembly">
    /// The assembly holding the model as embedded resource.
    /// </param>
    /// <param name="sAssemblyResourceName">
    /// The specific name of the resource within the assembly
    /// this method is implemented.
    /// </param>
    /// <returns>
    /// Returns the loaded <see cref="XmlDocument"/>.
    /// </returns>
    public static XmlDocument XmlDocumentResourceReader(
      Assembly pAssembly,
      String sAssemblyResourceName)
    {
      XmlDocument resourceDoc = new XmlDocument();
      // Resource names are built as the namespace prefix, a dot, then the file name, for example
      // "RaltaDor.IceNet.Test.Base.Xml.Resources.crazy_data.icedata".
      using (Stream xmlStream = pAssembly.GetManifestResourceStream(ResourceNamespace + "." + sAssemblyResourceName))
      {
        // GetManifestResourceStream returns null when no resource has that name, so this throws a
        // message naming the full resource name instead of failing later inside Load.
        if (xmlStream == null)
          throw new Exception("Resource " + ResourceNamespace + "." + sAssemblyResourceName + " was not found.");
        resourceDoc.Load(xmlStream);
      }
      return resourceDoc;
    }

    /// <summary>
    /// Returns an instance of type <see cref="MainTypeAnalysisKey"/>.
    /// </summary>
    /// <param name="sPackageName">
    /// The name of the package.
    /// </param>
    /// <param name="sMainTypeName">
    /// The name of the main type.
    /// </param>
    /// <returns>
    /// Returns an instance of type <see cref="MainTypeAnalysisKey"/>.
    /// </returns>
    public static MainTypeAnalysisKey CreateMainTypeAnalysisKey(String sPackageName, String sMainTypeName)
    {
      // The key holds only the package name and the main type name, both taken as given.
      return new MainTypeAnalysisKey() { packageName = sPackageName, mainTypeName = sMainTypeName };
    }

    /// <summary>
    /// Returns a new <see cref="IRepository"/>.
    /// </summary>
    /// <param name="bIsDbRepository">
    /// If <c>true</c> a database repository is returned. If <c>false</c>
    /// an InProc repository is returned.
    /// </param>
    /// <returns>
    /// Returns a new <see cref="IRepository"/>.
    /// </returns>
    public static IRepository CreateRepository(Boolean bIsDbRepository)
    {
      // False gives the in-memory repository; true needs a local SQL Server Express instance with
      // the database named in the connection string.
      IRepository pRepository = null;
      // In memory database
      if (bIsDbRepository == false)
      {
        IceNetSdk.GetInProcRepositoryFactory();
        pRepository = IceNetSdk.GetInProcRepositoryFactory().CreateRepository();
      }
      // MS SQL database
      else
      {
        IDatabaseRepositoryFactory pFactory = IceNetSdk.GetRepositoryFactory();
        pFactory.DatabaseService = "SQLServer";
        // Windows authentication is used, so the account that runs the tests needs access to this
        // database.
        pFactory.DatabaseConnectionString = "server=(local)\\SQLEXPRESS;trusted_connection=yes;database=spdm_01";
        pRepository = pFactory.CreateRepository();
      }
      return pRepository;
    }

    /// <summary>
    /// Returns test repository.
    /// </summary>
    /// <returns>
    /// Returns test repository.
   /// </returns>
    public static IDatabaseRepository CreateTestDatabaseRepository()
    {
      // This always creates a SQL Server repository using the same connection settings as
      // CreateRepository(true).
      IDatabaseRepositoryFactory pFactory = IceNetSdk.GetRepositoryFactory();
      pFactory.DatabaseService = "SQLServer";
      pFactory.DatabaseConnectionString =
        "server=(local)\\SQLEXPRESS;trusted_connection=yes;database=spdm_01";
      return pFactory.CreateRepository();
   }
    #endregion   // #region Methods
  }
}
