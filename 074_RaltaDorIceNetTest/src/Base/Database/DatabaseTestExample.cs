/*
 * Shows a database test built on DatabaseTestBase: the constructor registers the Development
 * domain assembly by name, and SetUp imports the model embedded in that assembly and creates
 * package ABC in one transaction. The tests then create objects in the repository root folder
 * inside a transaction and check them afterwards.
 */
#region Using directives

using System;
using System.IO;
using NUnit.Framework;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Model.File;
using RaltaDor.IceNet.Domain.Development;
using RaltaDor.IceNet.Domain.Development.BusinessObjects;

#endregion

namespace RaltaDor.IceNet.Test.Base.Database {

	[TestFixture]
	[CategoryAttribute(@"Database")]
	public class DatabaseTestExample : DatabaseTestBase {

		public DatabaseTestExample() : base(typeof(DevelopmentConfig).Assembly.GetName().Name) {
		}

		[SetUp]
		protected void SetUp() {
			// The model import and the package creation run in one transaction.
			Repository.ExecuteTransaction(delegate {

				// The resource name is built from DevelopmentConfig's namespace; for a namespace N
				// it becomes "N.ModelXml.IceNet.Development.icemodel".
				ImportModel(typeof(DevelopmentConfig).Assembly,
					String.Format("{0}.ModelXml.{1}.icemodel",
						typeof(DevelopmentConfig).Namespace, @"IceNet.Development"
					)
				);

				Repository.CreatePackage("ABC", "A B C", "", "1.0.0.0");
			});
		}

		[Test]
		public void FileTest() {
			// Declared outside the delegate so the file created inside the transaction can be read
			// after it commits.
			IFile pFile = null;
			Repository.CommandTimeout = 40;
			OutputText.WriteLine(Repository.GetPackageByName(@"ABC").DisplayName);
			Repository.ExecuteTransaction(delegate {
				pFile = Repository.GetObjTypeByName("Core.File").Create<IFile>(Repository.RootFolder, "F1", "");
                pFile.WriteContent(false, "", "System.Database", "a.txt", System.Text.Encoding.ASCII.GetBytes("bla, blubb"));
			});
			byte[] rBytes;
            // The content is read back outside the transaction that wrote it.
            pFile.ReadContent(out rBytes);
			OutputText.WriteLine(@"Content: [" + System.Text.Encoding.ASCII.GetString(rBytes) + "]");
			Assert.AreEqual(System.Text.Encoding.ASCII.GetString(rBytes), "bla, blubb");
		}

		[Test]
		public void DocumentationTest() {
			IDocumentation pDocumentation = null;
			Repository.ExecuteTransaction(delegate {
				pDocumentation = Repository.GetObjTypeByName(@"IceNet.Development.Documentation").Create<IDocumentation>(Repository.RootFolder, "D1", "");
			});
			OutputText.WriteLine(@"ObjType: [" + pDocumentation.ObjType.DisplayName + "]");
			Assert.AreEqual(pDocumentation.ObjType.Name, @"IceNet.Development.Documentation");
		}
	}
}
