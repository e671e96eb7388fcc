/*
 * Exercises audit trails on traceable objects against an in-process repository, and prints most
 * results instead of checking them; only the first test asserts, on object counts. SetUp builds a
 * fresh repository for each test, with file content kept under a unique temporary directory. It
 * then imports the audit trail model and defines type P.OT1 as a subtype of Traceable. Each test
 * creates or imports a traceable inside CommitUnitOfWork blocks and appends entries. It then hands
 * the traceable to WriteAuditTrailXml and TestXmlSerialize, which write the trail and a data
 * export to the console. DummyAuditEntry supplies minimal custom entries that serialize as a
 * single element.
 */
using System;
using System.IO;
using System.Xml;
using NUnit.Framework;
using RaltaDor.IceNet.Core.Database.Query;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Xml;
using RaltaDor.IceNet.Domain.AuditTrail.BusinessObjects;
using RaltaDor.IceNet.Sdk;
using RaltaDor.IceNet.Sdk.Utils;
using RaltaDor.IceNet.Sdk.Xml;

namespace RaltaDor.IceNet.Test.AuditTrail
{
	/// <summary>
	/// Summary description for ML_AT_S7_BusinessLogicTest.
	/// </summary>
	[TestFixture]
	[Category( "Database" )]
	internal class ML_AT_S7_BusinessLogicTest
	{
		#region Private helper classes

		/// <summary>
		/// Minimal IAuditTrailEntry recording one status change; the constructor stores both
		/// strings unchanged and Serialize writes them as attributes.
		/// </summary>
		internal class DummyAuditEntry : IAuditTrailEntry
		{
			private string m_pStatusFrom;
			private string m_pStatusTo;

			public DummyAuditEntry(string pStatusFrom, string pStatusTo)
			{
				m_pStatusFrom = pStatusFrom;
				m_pStatusTo = pStatusTo;
			}

			public void Serialize(XmlWriter pWriter)
			{
				pWriter.WriteStartElement("statusUpdate");
				// The timestamp is taken when Serialize runs, not when the entry is built, so
				// serializing the same entry twice can give different changedOn values.
				pWriter.WriteAttributeString("changedOn", DateTimeUtils.SerializeUtc(DateTime.UtcNow));
				pWriter.WriteAttributeString("statusFrom", m_pStatusFrom);
				pWriter.WriteAttributeString("statusTo", m_pStatusTo);
				pWriter.WriteEndElement();
			}
		}

		#endregion

		/// <summary>
		/// Replaced by SetUp before every test, so no objects carry over from one test to the next.
		/// </summary>
		private IRepository m_pRepository;

		private string m_pFileDirectory;

		internal IRepository Repository
		{
			get { return m_pRepository; }
		}

		[SetUp]
		protected void SetUp()
		{
			// The GUID in the directory name keeps this test's vault files apart from those of
			// other tests and runs.
			m_pFileDirectory = Path.Combine(Path.GetTempPath(), "icetest_vault_" + Guid.NewGuid().ToString());
			OutputText.WriteLine("Vault Base Path: " + m_pFileDirectory);
			Directory.CreateDirectory(m_pFileDirectory);

			// Set up and create repository.

			IInProcFileImplFactory pFactory = IceNetSdk.GetInProcFileImplFactory();
			pFactory.CleanDeletedFileContent = true;
			// Places the file for each content uuid at <temp directory>/<ContentUuid>.tmp, keeping
			// this repository's vault content inside the directory created above.
			pFactory.ResolveVaultFilePath += delegate(object sender, ResolveVaultFilePathEventArgs e)
			                                	{
			                                		e.VaultFilePath = Path.Combine(m_pFileDirectory, e.ContentUuid + ".tmp");
			                                	};

			IInProcRepositoryFactory pRepositoryFactory = IceNetSdk.GetInProcRepositoryFactory();
			pRepositoryFactory.ImplFactories.Add(pFactory);
			pRepositoryFactory.ImplAssemblies.Add(ReflectionUtils.LoadAssembly("RaltaDor.IceNet.Domain"));
			m_pRepository = pRepositoryFactory.CreateRepository();

			// Create some supertypes.

			XmlFactory.CreateModelImporter(Repository).ImportModel(ReflectionUtils.GetXmlResource(typeof (ITraceable).Assembly,
			                                                    "RaltaDor.IceNet.Domain.AuditTrail.ModelXml.IceNet.AuditTrail.icemodel").
			                     	DocumentElement["Model"]);

			// The audit trail model must already be imported at this point, because
			// GetPackageByName and GetObjTypeByName below look up its package and its Traceable
			// type.
			IPackage pPackage = Repository.CreatePackage("P", "P", "", "1.0.0.0");
			pPackage.AddDependency(Repository.GetPackageByName("IceNet.AuditTrail"));
			IAttrType pSerialNumberAttrType = Repository.CreateAttrType("P.AT1", "AT1", "", AttrValueType.String, "", "", pPackage);
			IAttrType pTimestampValueType = Repository.CreateAttrType("P.AT2", "AT2", "", AttrValueType.DateTime, "", "", pPackage);
			IObjType pT1ObjType = Repository.CreateObjType("P.OT1", "OT1", "", false, pPackage);
			pT1ObjType.CreateAttrDef("SerialNumber", "Serial Number", "", pSerialNumberAttrType);
			pT1ObjType.CreateAttrDef("Timestamp", "Timestamp", "", pTimestampValueType);
			// Making OT1 a subtype of Traceable is what lets the tests create OT1 instances as
			// ITraceable.
			pT1ObjType.AddSupertype(Repository.GetObjTypeByName("IceNet.AuditTrail.Traceable"));
		}

		[TearDown]
		protected void TearDown()
		{
		}

		[Test]
		public void Test_traceable_standard_implementation_without_audit_trail()
		{
			ITraceable pTraceable = null;

			// Creation and all four appends run in one unit of work; the first three entries carry
			// only text, the fourth also records attribute changes.
			Repository.CommitUnitOfWork(delegate
			                            	{
			                            		pTraceable =
			                            			Repository.GetObjTypeByName("P.OT1").Create<ITraceable>(Repository.RootFolder, "T1", "");
			                            		pTraceable.Append(new StandardChangeEntry("Administrator", DateTime.UtcNow, "R1",
			                            		                                          "Just for test 1"));
			                            		pTraceable.Append(new StandardChangeEntry("Administrator", DateTime.UtcNow, "R1",
			                            		                                          "Just for test 2"));
			                            		pTraceable.Append(new StandardChangeEntry("Administrator", DateTime.UtcNow, "R1",
			                            		                                          "Just for test 3"));
			                            		StandardChangeEntry pEntry = new StandardChangeEntry("Administrator", DateTime.UtcNow, "R1",
			                            		                                                     "Just for test 4");
			                            		// Each item pairs an OT1 attribute definition with
			                            		// an old and a new value: here a pair of serial
			                            		// number strings, then two DateTimes one hour apart.
			                            		pEntry.Items.Add(new StandardChangeAttrValueItem(
			                            		                 	Repository.GetObjTypeByName("P.OT1").GetAttrDefByName("SerialNumber"), "42423-534543", "87643-765223"));
			                            		pEntry.Items.Add(new StandardChangeAttrValueItem(
			                            		                 	Repository.GetObjTypeByName("P.OT1").GetAttrDefByName("Timestamp"), DateTime.UtcNow.AddHours(-1.0), DateTime.UtcNow));
			                            		pTraceable.Append(pEntry);
			                            	});

			// Counts objects of the root type and all its subtypes across the whole repository;
			// only the traceable is expected.
			Assert.AreEqual(1, Repository.GetObjectsOfType(Repository.RootObjType, true, FindRange.Global, null, -1).Length,
			                "One objects expected: traceable (audit trail is not created anymore as of 6.2).");

			WriteAuditTrailXml(pTraceable);
			TestXmlSerialize(pTraceable);

			// Cleanup.

			Repository.CommitUnitOfWork(delegate
			                            	{
			                            		// Destroying the traceable in its own unit of work
			                            		// should leave the repository empty, which the next
			                            		// assertion checks.
			                            		pTraceable.Destroy();
			                            	});

			Assert.AreEqual(0, Repository.GetObjectsOfType(Repository.RootObjType, true, FindRange.Global, null, -1).Length,
			                "Zero objects expected: traceable and audit trail deleted.");
		}

		[Test]
		public void Test_traceable_standard_implementation_with_nested_audit_trail()
		{
			ITraceable pTraceable = null;

			Repository.CommitUnitOfWork(delegate
			                            	{
			                            		pTraceable =
			                            			Repository.GetObjTypeByName("P.OT1").Create<ITraceable>(Repository.RootFolder, "T1", "");
			                            		// Five status transitions are appended straight to
			                            		// the traceable, with no AuditTrail object assigned
			                            		// to it.
			                            		pTraceable.Append(new DummyAuditEntry("New", "InProgress"));
			                            		pTraceable.Append(new DummyAuditEntry("InProgress", "AwaitingApproval"));
			                            		pTraceable.Append(new DummyAuditEntry("AwaitingApproval", "InProgress"));
			                            		pTraceable.Append(new DummyAuditEntry("InProgress", "AwaitingApproval"));
			                            		pTraceable.Append(new DummyAuditEntry("AwaitingApproval", "Approved"));
			                            	});

			WriteAuditTrailXml(pTraceable);
			TestXmlSerialize(pTraceable);
		}

		[Test]
		public void Test_traceable_standard_implementation_with_separate_audit_trail()
		{
			ITraceable pTraceable = null;

			Repository.CommitUnitOfWork(delegate
			                            	{
			                            		pTraceable =
			                            			Repository.GetObjTypeByName("P.OT1").Create<ITraceable>(Repository.RootFolder, "T1", "");
			                            		// The trail object is created in the traceable's
			                            		// folder and receives one entry directly, before it
			                            		// is assigned to the traceable.
			                            		IAuditTrail pAudit =
			                            			Repository.GetObjTypeByName("IceNet.AuditTrail.AuditTrail").Create<IAuditTrail>(pTraceable.Folder, "AT", "");
			                            		pAudit.Append(new DummyAuditEntry("New", "InProgress"));
			                            		pTraceable.AuditTrail = pAudit;
			                            	});

			// A second unit of work appends four more entries through the traceable after the
			// trail has been assigned.
			Repository.CommitUnitOfWork(delegate
			                            	{
			                            		pTraceable.Append(new DummyAuditEntry("InProgress", "AwaitingApproval"));
			                            		pTraceable.Append(new DummyAuditEntry("AwaitingApproval", "InProgress"));
			                            		pTraceable.Append(new DummyAuditEntry("InProgress", "AwaitingApproval"));
			                            		pTraceable.Append(new DummyAuditEntry("AwaitingApproval", "Approved"));
			                            	});

			WriteAuditTrailXml(pTraceable);
			// Both objects are exported, because the trail exists as an object of its own here.
			TestXmlSerialize(pTraceable, pTraceable.AuditTrail);
		}

		[Test]
		public void Test_traceable_import()
		{
			// The AuditTrail element carries the trail as encoded text, not as child elements; the
			// object uses type P.OT1, which SetUp created.
			string pXml = @"<?xml version='1.0'?>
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

			// Perform import of data.
			OutputText.WriteLine("==== Import ====");
			Repository.CommitUnitOfWork(delegate
			                            	{
			                            		using (XmlReader pReader = XmlReader.Create(new StringReader(pXml)))
			                            		{
			                            			// Imported objects are placed in the root folder.
			                            			XmlFactory.CreateDataImporter(Repository).Import(pReader, Repository.RootFolder);
			                            		} 
			                            	});
			// Takes the first traceable found in the root folder tree; the import must have
			// produced one, or the indexing fails.
			ITraceable pTraceable = Repository.RootFolder.Get<ITraceable>(Repository.RootObjType, true, FindRange.FolderTree)[0];
			WriteAuditTrailXml(pTraceable);
			TestXmlSerialize(pTraceable);

			// Perform action and export again.
			OutputText.WriteLine("==== Append ====");
			// Appends five new entries after the imported ones, then prints the trail and the
			// export again.
			Repository.CommitUnitOfWork(delegate
			                            	{
			                            		pTraceable.Append(new DummyAuditEntry("New", "InProgress"));
			                            		pTraceable.Append(new DummyAuditEntry("InProgress", "AwaitingApproval"));
			                            		pTraceable.Append(new DummyAuditEntry("AwaitingApproval", "InProgress"));
			                            		pTraceable.Append(new DummyAuditEntry("InProgress", "AwaitingApproval"));
			                            		pTraceable.Append(new DummyAuditEntry("AwaitingApproval", "Approved"));
			                            	});
			WriteAuditTrailXml(pTraceable);
			TestXmlSerialize(pTraceable);
		}

		/// <summary>
		/// Reads the trail through the traceable, passing "trail" to the reader, and echoes it to
		/// the console as one XML document.
		/// </summary>
		private void WriteAuditTrailXml(ITraceable pTraceable)
		{
			XmlDocument pResult = new XmlDocument();
		    pResult.Load(pTraceable.GetAuditTrailXmlReader("trail"));
			pResult.Save(Console.Out);
			OutputText.WriteLine();
		}

		/// <summary>
		/// Exports the given objects, including all file versions, as indented XML to the console;
		/// nothing is compared, so the output is only for inspection. Called with no arguments, the
		/// exporter receives no objects.
		/// </summary>
		private void TestXmlSerialize(params IObject[] pOjbects)
		{
			IXmlDataExporter pExporter = XmlFactory.CreateDataExporter(Repository);
			pExporter.IncludeFiles = true;
			pExporter.IncludeAllFileVersions = true;

			// Adds the objects in argument order.
			Array.ForEach(pOjbects, 
				delegate(IObject pObject)
					{
						pExporter.Objects.Add(pObject);
					}
			);

			// A fixed "\n" line break keeps the printed output the same on every platform.
			using (XmlWriter pWriter = XmlWriter.Create(Console.Out, new XmlWriterSettings() {Indent = true, NewLineChars="\n"}))
			{
				pExporter.Export(pWriter);
			}
			
			OutputText.WriteLine();
		}
	}
}
