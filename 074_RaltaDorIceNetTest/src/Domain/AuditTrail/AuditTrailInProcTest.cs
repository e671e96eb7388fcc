/*
 * NUnit tests that record audit trails on repository objects and print both the trail and an XML
 * export to the console. SetUp builds an in-memory repository with a temporary file vault, loads
 * the Domain assembly, imports the audit trail model from an embedded resource, and defines
 * package P with object type P.OT1, two attribute definitions and Traceable as supertype. Each
 * test creates or imports a P.OT1 object inside ExecuteTransaction, appends change entries, either
 * the library's StandardChangeEntry or the local CustomChangeEntry, and then calls PrintAuditTrail
 * and ExportAndPrint. ExecuteTransaction is a local extension that only runs the delegate.
 */
using System;
using System.IO;
using System.Reflection;
using System.Xml;

using NUnit.Framework;

// RaltaDor
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Model.File;
using RaltaDor.IceNet.Core.Xml;
using RaltaDor.IceNet.Sdk;
using RaltaDor.IceNet.Sdk.Utils;
using RaltaDor.IceNet.Sdk.Xml;
using RaltaDor.IceNet.Domain.AuditTrail.BusinessObjects;

namespace RaltaDor.IceNet.Test.Domain.AuditTrail
{
	[TestFixture]
	[Category("Database")]
	internal class AuditTrailInProcTest
	{
		/// <summary>
		/// Set in SetUp and read through the Repository property.
		/// </summary>
		private IRepository m_pRepository;
		/// <summary>
		/// Unique vault folder per test; TearDown leaves it in place.
		/// </summary>
		private string m_vaultBasePath;

		#region Set up, tear down

		[SetUp]
		protected void SetUp()
		{
			// Vault base path, the InProcFactory must know where to store file content versions

			m_vaultBasePath = Path.Combine(Path.GetTempPath(), "icetest_vault_" + Guid.NewGuid().ToString());
			// Printed so the vault contents can be found after a run.
			Console.WriteLine("Vault Base Path: " + m_vaultBasePath);

			if (!Directory.Exists(m_vaultBasePath))
				Directory.CreateDirectory(m_vaultBasePath);

			IInProcFileImplFactory pFileFactory = IceNetSdk.GetInProcFileImplFactory();
			// Destroyed file versions also delete their vault file.
			pFileFactory.CleanDeletedFileContent = true;

			// Maps each content UUID to a .tmp file inside the vault folder.
			pFileFactory.ResolveVaultFilePath += new EventHandler<ResolveVaultFilePathEventArgs>(
				FileFactory_ResolveVaultFilePath);

			// For this simple test, the repository is completely in memory (no database)

			IInProcRepositoryFactory pRepositoryFactory =
				IceNetSdk.GetInProcRepositoryFactory();

			pRepositoryFactory.ImplFactories.Add(pFileFactory);
			// Domain assembly supplies the audit trail implementation types for the repository.
			pRepositoryFactory.ImplAssemblies.Add(Assembly.Load("RaltaDor.IceNet.Domain"));

			m_pRepository = pRepositoryFactory.CreateRepository();

			// Import objects from the class definition XML files

			XmlElement pModelNode = ReflectionUtils.GetXmlResource(
				typeof(ITraceable).Assembly,
				@"RaltaDor.IceNet.Domain.AuditTrail.ModelXml.IceNet.AuditTrail.icemodel").DocumentElement["Model"];

			// The imported model must exist before package IceNet.AuditTrail and type
			// IceNet.AuditTrail.Traceable are looked up below.
			XmlFactory.CreateModelImporter(Repository).ImportModel(pModelNode);

			// Create a package 

			IPackage pPackage = Repository.CreatePackage("P", "P", "", "1.0.0.0");
			// P depends on the imported package, whose types P.OT1 builds on.
			pPackage.AddDependency(Repository.GetPackageByName("IceNet.AuditTrail"));

			// Create attribute types

			IAttrType pAttrSerialNumber = Repository.CreateAttrType(
				"P.AT1", "AT1",
				"", AttrValueType.String, "", "",
				pPackage);

			// AT1 holds strings and AT2 date-times; the StandardChangeAttrValueItem values in
			// MakeTrailTest match these types.
			IAttrType pAttrTimestamp = Repository.CreateAttrType(
				"P.AT2", "AT2",
				"", AttrValueType.DateTime, "", "",
				pPackage);

			// Create object type

			IObjType pObjType = Repository.CreateObjType(
				"P.OT1", "OT1",
				"",
				false, pPackage);

			// Define  attribute types

			pObjType.CreateAttrDef("SerialNumber", "Serial Number", "", pAttrSerialNumber);
			// Attribute definition names are what GetAttrDefByName looks up in MakeTrailTest.
			pObjType.CreateAttrDef("Timestamp", "Timestamp", "", pAttrTimestamp);

			// Object type is specialized from class Traceable
			// Audit trail is an optional feature of the Traceable class

			pObjType.AddSupertype(Repository.GetObjTypeByName("IceNet.AuditTrail.Traceable"));
		}

		/// <summary>
		/// Empty, so the vault folder and repository are not cleaned up here.
		/// </summary>
		[TearDown]
		protected void TearDown()
		{
		}

		/// <summary>
		/// A content UUID u resolves to &lt;vault&gt;/u.tmp.
		/// </summary>
		internal void FileFactory_ResolveVaultFilePath(object sender, ResolveVaultFilePathEventArgs e)
		{
			e.VaultFilePath = Path.Combine(m_vaultBasePath, e.ContentUuid + ".tmp");
		}

		#endregion

		#region Tests

		[Test]
		public void MakeTrailTest()
		{
			// Declared outside the lambda so the object created inside is available afterwards.
			ITraceable pTraceable = null;

			// Make # 1 trail

			Repository.ExecuteTransaction(() =>
				{
					// Create object

					pTraceable = Repository.GetObjTypeByName("P.OT1").Create<ITraceable>(Repository.RootFolder, "T1", "");
					// Each entry records user, UTC time, a short code and a comment.
					pTraceable.Append(new StandardChangeEntry("Administrator", DateTime.UtcNow, "R1", "Just for test 1"));
					pTraceable.Append(new StandardChangeEntry("Administrator", DateTime.UtcNow, "R1", "Just for test 2"));
					pTraceable.Append(new StandardChangeEntry("Administrator", DateTime.UtcNow, "R1", "Just for test 3"));

					// The fourth entry also records per-attribute old and new values.
					StandardChangeEntry pEntry = new StandardChangeEntry("Administrator", DateTime.UtcNow, "R1", "Just for test 4");

					// SerialNumber changes from one string value to another.
					pEntry.Items.Add(new StandardChangeAttrValueItem(
						Repository.GetObjTypeByName("P.OT1").GetAttrDefByName("SerialNumber"),
						"42423-534543",
						"87643-765223"));

					// Timestamp changes from one hour ago to now, both in UTC.
					pEntry.Items.Add(new StandardChangeAttrValueItem(
						Repository.GetObjTypeByName("P.OT1").GetAttrDefByName("Timestamp"),
						DateTime.UtcNow.AddHours(-1.0),
						DateTime.UtcNow));

					pTraceable.Append(pEntry);
				});

			// Appending entries creates no extra repository object, so only the traceable is
			// counted.
			Assert.AreEqual(1, ModelUtils.GetObjectsOfType(Repository, Repository.RootObjType, true).Length, "One objects expected: traceable (audit trail is not created anymore as of 6.2).");

			// Printing happens after the transaction lambda has returned.
			PrintAuditTrail(pTraceable);

			// Export objects

			ExportAndPrint(pTraceable);

			// Destroy object

			Repository.ExecuteTransaction(() =>
			{
				pTraceable.Destroy();
			});

			// Destroying the traceable leaves no objects in the repository.
			Assert.AreEqual(0, ModelUtils.GetObjectsOfType(Repository, Repository.RootObjType, true).Length, "Zero objects expected: traceable and audit trail deleted.");
		}

		/// <summary>
		/// User-defined trail entry that writes one statusUpdate XML element per entry.
		/// </summary>
		internal class CustomChangeEntry : IAuditTrailEntry
		{
			#region Construction

			/// <summary>
			/// Both status values are stored as given and written as attributes.
			/// </summary>
			public CustomChangeEntry(string statusFrom, string statusTo)
			{
				m_statusFrom = statusFrom;
				m_statusTo = statusTo;
			}

			#endregion

			#region IAuditTrailEntry Members

			public void Serialize(XmlWriter pXmlWriter)
			{
				pXmlWriter.WriteStartElement("statusUpdate");
				// The timestamp is taken when Serialize runs, not when the entry is constructed.
				pXmlWriter.WriteAttributeString("changedOn", DateTimeUtils.SerializeUtc(DateTime.UtcNow));
				pXmlWriter.WriteAttributeString("statusFrom", m_statusFrom);
				pXmlWriter.WriteAttributeString("statusTo", m_statusTo);
				// Each entry is a single self-contained element.
				pXmlWriter.WriteEndElement();
			}

			#endregion

			#region Members

			/// <summary>
			/// Read only by Serialize.
			/// </summary>
			private string m_statusFrom;
			private string m_statusTo;

			#endregion
		}

		[Test]
		public void CustomTrailTest()
		{
			ITraceable pTraceable = null;

			// Make # 1 trail

			Repository.ExecuteTransaction(() =>
			{
				// Create object

				pTraceable = Repository.GetObjTypeByName("P.OT1").Create<ITraceable>(Repository.RootFolder, "T1", "");

				// Append a user defined change entry

				pTraceable.Append(new CustomChangeEntry("New", "InProgress"));
				// Five entries give the sequence New, InProgress, AwaitingApproval, InProgress,
				// AwaitingApproval, Approved.
				pTraceable.Append(new CustomChangeEntry("InProgress", "AwaitingApproval"));
				pTraceable.Append(new CustomChangeEntry("AwaitingApproval", "InProgress"));
				pTraceable.Append(new CustomChangeEntry("InProgress", "AwaitingApproval"));
				pTraceable.Append(new CustomChangeEntry("AwaitingApproval", "Approved"));
			});

			PrintAuditTrail(pTraceable);

			// Export objects

			ExportAndPrint(pTraceable);
		}

		[Test]
		public void AppendToExistingObjectTest()
		{
			ITraceable pTraceable = null;

			// Make trail

			Repository.ExecuteTransaction(() =>
				{
					// Create object

					pTraceable = Repository.GetObjTypeByName("P.OT1").Create<ITraceable>(Repository.RootFolder, "T1", "");

					// Create an empty audit trail in the same folder and assign it

					IAuditTrail pAuditTrail = Repository.GetObjTypeByName("IceNet.AuditTrail.AuditTrail").Create<IAuditTrail>(pTraceable.Folder, "AT", "");
					pAuditTrail.Append(new CustomChangeEntry("New", "InProgress"));
					// Assigning it makes later Append calls on the traceable go to this trail.
					pTraceable.AuditTrail = pAuditTrail;
				});

			// The second transaction appends to the already assigned trail.
			Repository.ExecuteTransaction(() =>
				{
					// Append a user defined change entry

					pTraceable.Append(new CustomChangeEntry("InProgress", "AwaitingApproval"));
					pTraceable.Append(new CustomChangeEntry("AwaitingApproval", "InProgress"));
					pTraceable.Append(new CustomChangeEntry("InProgress", "AwaitingApproval"));
					pTraceable.Append(new CustomChangeEntry("AwaitingApproval", "Approved"));
				});

			PrintAuditTrail(pTraceable);

			// Export objects

			ExportAndPrint(pTraceable, pTraceable.AuditTrail);
		}

		[Test]
		public void ImportTest()
		{
			// Import input with one P.OT1 object whose AuditTrail element carries the trail as a
			// base64 string.
			String xml =
				@"<?xml version='1.0'?>
                <Data>
                  <Folders />
                  <Objects>
                    <Object Id='034ff601-eb0c-464b-afc6-1ae050a78156' Name='T1' Type='P.OT1'>
                      <Description />
                      <Keys />
                      <Attributes />
                      <AuditTrail>PHN0YXR1c1VwZGF0ZSBjaGFuZ2VkT249IjIwMTctMDgtMTdUMDg6MDA6MDNaIiBzdGF0dXNGcm9tPSJOZXciIHN0YXR1c1RvPSJJblByb2dyZXNzIiAvPjxzdGF0dXNVcGRhdGUgY2hhbmdlZE9uPSIyMDE3LTA4LTE3VDA4OjAwOjAzWiIgc3RhdHVzRnJvbT0iSW5Qcm9ncmVzcyIgc3RhdHVzVG89IkF3YWl0aW5nQXBwcm92YWwiIC8+PHN0YXR1c1VwZGF0ZSBjaGFuZ2VkT249IjIwMTctMDgtMTdUMDg6MDA6MDNaIiBzdGF0dXNGcm9tPSJBd2FpdGluZ0FwcHJvdmFsIiBzdGF0dXNUbz0iSW5Qcm9ncmVzcyIgLz48c3RhdHVzVXBkYXRlIGNoYW5nZWRPbj0iMjAxNy0wOC0xN1QwODowMDowM1oiIHN0YXR1c0Zyb209IkluUHJvZ3Jlc3MiIHN0YXR1c1RvPSJBd2FpdGluZ0FwcHJvdmFsIiAvPjxzdGF0dXNVcGRhdGUgY2hhbmdlZE9uPSIyMDE3LTA4LTE3VDA4OjAwOjAzWiIgc3RhdHVzRnJvbT0iQXdhaXRpbmdBcHByb3ZhbCIgc3RhdHVzVG89IkFwcHJvdmVkIiAvPg==</AuditTrail>
                    </Object>
                  </Objects>
                  <Relationships />
                </Data>";

			ITraceable pTraceable = null;

			// Import trail

			Console.WriteLine("==== Import ====");

			Repository.ExecuteTransaction(() =>
			{
				using (XmlReader pXmlReader = XmlReader.Create(new StringReader(xml)))
				{
					// Objects from the XML are created under the root folder.
					XmlFactory.CreateDataImporter(Repository).Import(pXmlReader, Repository.RootFolder);
				}
			});

			// Takes the first object of any type below the root folder, which is the one object
			// the XML imported.
			pTraceable = Repository.RootFolder.Get<ITraceable>(Repository.RootObjType, true, 1)[0];

			PrintAuditTrail(pTraceable);

			// Export objects

			ExportAndPrint(pTraceable);

			Console.WriteLine("==== Append ====");

			Repository.ExecuteTransaction(() =>
			{
				// Append a user defined change entry

				pTraceable.Append(new CustomChangeEntry("New", "InProgress"));
				pTraceable.Append(new CustomChangeEntry("InProgress", "AwaitingApproval"));
				pTraceable.Append(new CustomChangeEntry("AwaitingApproval", "InProgress"));
				pTraceable.Append(new CustomChangeEntry("InProgress", "AwaitingApproval"));
				pTraceable.Append(new CustomChangeEntry("AwaitingApproval", "Approved"));
			});

			PrintAuditTrail(pTraceable);

			// Export objects

			ExportAndPrint(pTraceable);
		}

		#endregion

		#region Helpers

		private void PrintAuditTrail(ITraceable pTraceable)
		{
			// Create XML reader on the audit trail stream

			XmlDocument pDoc = new XmlDocument();

			// XmlDocument.Load needs a single root element, so the returned reader has to supply
			// one; "trail" is passed as is.
			pDoc.Load(pTraceable.GetAuditTrailXmlReader("trail"));

			// Write audit trail stream to the console

			pDoc.Save(Console.Out);
			// Save ends without a line break, so one is added.
			Console.WriteLine();
		}

		/// <summary>
		/// Accepts any number of objects and exports them together into one XML document.
		/// </summary>
		private void ExportAndPrint(params IObject[] aObjects)
		{
			// Create the data exporter and add the objects

			IXmlDataExporter pExporter = XmlFactory.CreateDataExporter(Repository);
			// Each given object is added to the exporter.
			Array.ForEach(aObjects, o => pExporter.Objects.Add(o));

			// Include file contents
			
			pExporter.IncludeFiles = true;
			// With both flags set, file content of every version is included, not only the latest.
			pExporter.IncludeAllFileVersions = true;

			XmlWriterSettings pSettings = new XmlWriterSettings();
			pSettings.Indent = true;
			// A fixed newline keeps the console output the same on every platform.
			pSettings.NewLineChars = "\n";

			// Export objects

			using (XmlWriter pXmlWriter = XmlWriter.Create(Console.Out, pSettings))
			{
				// Disposing the writer at the end of the using block flushes the export to the
				// console.
				pExporter.Export(pXmlWriter);
			}

			Console.WriteLine();
		}

		#endregion

		#region Properties

		internal IRepository Repository
		{
			// Gives the tests and SetUp read access to the repository created in SetUp.
			get { return m_pRepository; }
		}

		#endregion
	}

	static class InProcExtensions
	{
		/// <summary>
		/// Runs the action directly on the calling thread and does nothing with the repository
		/// argument.
		/// </summary>
		internal static void ExecuteTransaction(this IRepository dummy, Action dAction)
		{
			dAction();
		}
	}
}
