using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Xml;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Xml;
using RaltaDor.IceNet.Sdk;
using RaltaDor.IceNet.Sdk.Xml;

namespace RaltaDor.IceNet.Test.Base.Xml
{
    class TestUtil
    {
        public static string c_ResourceBasePath = "RaltaDor.IceNet.Test.Base.Xml.Resources";

        /// <summary>
        /// Reads the XML resource from our assembly and returns its Model element
        /// in a collection.
        /// </summary>
        /// <param name="assembly">Assembly object referring to the assembly containing the resources</param>
        /// <param name="resourceName">Name of the resource to be read, please note that
        /// c_ResourceBasePath is added automatically</param>
        public static ICollection<XmlElement> GetCollectionWithXmlDocs(Assembly assembly, String resourceName)
        {
            XmlDocument xmlDoc = GetXmlDocument(assembly, resourceName);

            // Get the Model element
            ICollection<XmlElement> xmlElements = new List<XmlElement>();
            // Indexing by "Model" returns only the first child element with that name, or null if
            // there is none; a null entry would then be added to the collection.
            xmlElements.Add(xmlDoc.DocumentElement["Model"]);

            return xmlElements;
        }

        /// <summary>
        /// Imports an XML model into the specified repository.
        /// </summary>
        /// <param name="m_pRepository">Repository to import to</param>
        /// <param name="assembly">Assembly object referring to the assembly containing the resources</param>
        /// <param name="resourceName">Name of the resource to be read, please note that
        /// c_ResourceBasePath is added automatically</param>
        public static void ImportModel(IRepository m_pRepository, Assembly assembly, String resourceName)
        {
            XmlDocument xmlDoc = GetXmlDocument(assembly, resourceName);

            // Get the model element
            XmlElement modelElement = xmlDoc.DocumentElement["Model"];

            // The importer is bound to the given repository, so the model lands in whichever
            // in-memory or database repository the caller created.
            Sdk.Xml.IModelImporter importer = XmlFactory.CreateModelImporter(m_pRepository);
            importer.ImportModel(modelElement);
        }


        /// <summary>
        /// Reads the specified resource and constructs an XmlDocument.
        /// </summary>
        /// <param name="assembly">Assembly object referring to the assembly containing the resources</param>
        /// <param name="resourceName">Name of the resource to be read, please note that
        /// c_ResourceBasePath is added automatically</param>
        /// <returns>An XmlDocument containing the resource. It will rethrow any errors.</returns>
        public static XmlDocument GetXmlDocument(Assembly assembly, String resourceName)
        {
            XmlDocument xmlDoc = new XmlDocument();

            // The resource name is the base path, a dot, then the caller's name, so a file in a
            // Resources subfolder is passed as "Sub.File.xml". A missing resource yields a null
            // stream rather than an exception, hence the explicit check.
            using (Stream s = assembly.GetManifestResourceStream(c_ResourceBasePath + "." + resourceName))
            {
                if (s == null)
                {
                    throw new Exception("Resource " + c_ResourceBasePath + "." + resourceName + " was not found.");
                }
                xmlDoc.Load(s);
            }
            return xmlDoc;
        }

        /// <summary>
        /// Builds a key from a package name and main type name with no validation; null values are
        /// stored as given.
        /// </summary>
        public static MainTypeAnalysisKey GetMainTypeAnalysisKey(String package, String type)
        {
            MainTypeAnalysisKey key = new MainTypeAnalysisKey();
            key.packageName = package;
            key.mainTypeName = type;
            return key;
        }

        public static IRepository CreateRepository(bool isDatabase)
        {
            IRepository m_pRepository = null;

            // Get the repository factory
            if (!isDatabase)
            {
                // This first call discards its result; only the second call's factory is used to
                // create the repository.
                IceNetSdk.GetInProcRepositoryFactory();
                m_pRepository = IceNetSdk.GetInProcRepositoryFactory().CreateRepository();
            }
            else
            {
				// The database branch needs a local SQL Server Express instance with Windows
				// authentication and the spdm_01 database; tests using it fail without that setup.
				IDatabaseRepositoryFactory repoFactory = IceNetSdk.GetRepositoryFactory();
				repoFactory.DatabaseService = "SQLServer";
				repoFactory.DatabaseConnectString = "server=(local)\\SQLEXPRESS;trusted_connection=yes;database=spdm_01";
                m_pRepository = repoFactory.CreateRepository();
            }
            return m_pRepository;
        }

        /// <summary>
        /// Uses the same connection settings as the database branch of CreateRepository, but
        /// returns the database-specific repository interface.
        /// </summary>
        public static RaltaDor.IceNet.Core.Database.IDatabaseRepository CreateDatabaseRepository()
        {
            RaltaDor.IceNet.Sdk.IDatabaseRepositoryFactory repoFactory = RaltaDor.IceNet.Sdk.IceNetSdk.GetRepositoryFactory();
            repoFactory.DatabaseService = "SQLServer";
            repoFactory.DatabaseConnectString = "server=(local)\\SQLEXPRESS;trusted_connection=yes;database=spdm_01";
            return repoFactory.CreateRepository();
        }
    }
}
