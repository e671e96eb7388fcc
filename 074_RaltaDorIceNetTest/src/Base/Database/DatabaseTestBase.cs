#region Using directives

using System;
using System.Configuration;
using System.IO;
using System.Text;
using System.Xml;
using System.Reflection;
using System.Collections.Generic;
using NUnit.Framework;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Xml;
using RaltaDor.IceNet.Sdk;
using RaltaDor.IceNet.Sdk.Xml;

#endregion

namespace RaltaDor.IceNet.Test.Base.Database {
    
    /// <summary>Basis class for database test cases.</summary>
    public abstract class DatabaseTestBase : RaltaDor.IceNet.Sdk.Test.DatabaseTestBase {

        #region Constructors

        public DatabaseTestBase() {
            // A license built into the test assembly is used, so these tests need no license file
            // on disk.
            LicenseFilePath = m_sLicenseFilePath;
        }

        public DatabaseTestBase(params string[] aBOAssemblyNames) {
            LicenseFilePath = m_sLicenseFilePath;
            // The named business-object assemblies are registered in addition to whatever the base
            // class loads.
            BOAssemblyNames.AddRange(aBOAssemblyNames);
        }

        #endregion

        #region Methods

        #region (Protected)

        /// <summary>Initializes IceNet.</summary>
        [SetUp]
        protected override void SetUpBase() {
            string sService = ConfigurationManager.AppSettings["Test.Database.Service"];
            // The connection string is overridden only when a service is configured; otherwise the
            // base class defaults stay in place.
            if (!String.IsNullOrEmpty(sService)) {
                DatabaseSettings.Service = sService;
                DatabaseSettings.ConnectionString = ConfigurationManager.AppSettings["Test.Database.ConnectionString"];
            }
            // Every test gets a new database under the same id (the connection string), so the
            // connector's caches of the last one (runtime mode timestamp, model cache) are dropped.
            RaltaDor.IceNet.CoreImpl.Sdk.RepositoryConnector.ClearCaches();
            // The test's own licence for the built-in licence key (see TestLicense).
            TestLicense.Register(LicenseFilePath);
            // Module setup.
            base.SetUpBase();
        }

        /// <summary>Finishes IceNet.</summary>
        [TearDown]
        protected override void TearDownBase() {
            // Clean up module managed state..
            base.TearDownBase();
        }

        /// <summary>Dumps repository objects to file.</summary>
        /// <param name="w">File where data should be put to.</param>
        /// <param name="aFolders">Folders to print.</param>
        protected void PrintData(TextWriter w, params IFolder[] aFolders) {
            PrintData(w, aFolders, null);
        }

        /// <summary>Dumps repository objects to file.</summary>
        /// <param name="w">File where data should be put to.</param>
        /// <param name="aObjects">Objects to print.</param>
        protected void PrintData(TextWriter w, params IObject[] aObjects) {
            PrintData(w, null, aObjects);
        }

        /// <summary>Dumps repository objects to file.</summary>
        /// <param name="w">File where data should be put to.</param>
        /// <param name="cnFolders">Folders to print.</param>
        /// <param name="cnObjects">Objects to print.</param>
        protected void PrintData(
            TextWriter w, IEnumerable<IFolder> cnFolders, IEnumerable<IObject> cnObjects
        ) {
            StringBuilder pOutput = new StringBuilder();
            
            XmlWriterSettings pWriterSettings = new XmlWriterSettings();
            // The output is a StringBuilder that is written to w afterwards, so closing the XML
            // writer must not close anything else.
            pWriterSettings.CloseOutput = false;
            pWriterSettings.OmitXmlDeclaration = false;
            pWriterSettings.Indent = true;
            pWriterSettings.IndentChars = "    ";
            pWriterSettings.NewLineChars = Environment.NewLine;
            // Replace makes line breaks inside values match Environment.NewLine, so the dump is
            // consistent across platforms.
            pWriterSettings.NewLineHandling = NewLineHandling.Replace;

            // The writer has to be disposed before pOutput is read, otherwise buffered XML is
            // missing from the output.
            using (XmlWriter pWriter = XmlWriter.Create(pOutput, pWriterSettings)) {
                IXmlDataExporter pExporter = 
                    XmlFactory.CreateDataExporter(Repository);
                pExporter.Recursive = true;
                // Either collection may be null; the params overloads pass null for the part they
                // do not use.
                if (cnFolders != null) {
                    foreach (IFolder pFolder in cnFolders) {
                        pExporter.Folders.Add(pFolder);
                    }
                }
                if (cnObjects != null) {
                    foreach (IObject pObject in cnObjects) {
                        pExporter.Objects.Add(pObject);
                    }
                }
                pExporter.Export(pWriter);
            }
            w.WriteLine(pOutput);
        }
     
        #endregion

        #endregion

        #region Properties

        protected bool IsHighSpeed {
            get {
                return HIGH_SPEED;
            }
        }

        #endregion

        #region Accessors

        #endregion

        #region Comparers

        #endregion

        #region Events

        #endregion

        #region Operators

        #endregion

        #region Class members

        private string m_sLicenseFilePath =
            "builtinlicense://RaltaDor.IceNet.Test.license.xml,RaltaDor.IceNet.Test";

        /// <summary>
        /// Read once per process; any casing of "true" turns high-speed mode on.
        /// </summary>
        private static readonly bool HIGH_SPEED = String.Equals(
            ConfigurationManager.AppSettings["Test.HighSpeed"], "true",
            StringComparison.OrdinalIgnoreCase
        );

        /// <summary>Checks that an exception is a T with the given error code.</summary>
        protected void ExpectIceNetExceptionErrorCode<T>(Exception ex, int errorCode) where T : RaltaDor.IceNet.Core.Runtime.IceNetException {
            Assert.IsInstanceOf<T>(ex);
            Assert.AreEqual(errorCode, ((T)ex).ErrorCode);
        }

        protected void DropPrecompiledSql<TQuery>() {
            // Resetting the cached compiled query forces it to be built again, so a test can run
            // against changed SQL. GetField returns null if TQuery has no such field, and SetValue
            // then throws.
            typeof(TQuery).GetField(@"s_pCompiledQuery",
                BindingFlags.NonPublic | BindingFlags.Static
            ).SetValue(null, null);
        }

        #endregion
    }
}
