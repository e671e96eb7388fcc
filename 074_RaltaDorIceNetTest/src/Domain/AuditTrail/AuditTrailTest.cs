/*
 * Database tests for audit trails kept on objects whose type inherits the model's Traceable
 * supertype. Before each test, SetUp imports the embedded audit-trail model and defines package P,
 * with object type P.OT1 that has two attributes and the Traceable supertype. Each test creates or
 * imports one P.OT1 object named T1 in the root folder, appends entries inside repository
 * transactions, and then passes the object to PrintAuditTrail and PrintExport, which write the
 * trail XML and the exporter's XML to OutputText. MakeTrailTest checks object counts and
 * ResetTrailTest checks stored bytes; the other tests only write output. Entries are either
 * StandardChangeEntry values or instances of the nested AuditTrailStatusUpdate class.
 */
#region ***   Using   ***

using System;
using System.Text;
using System.IO;
using Xml = System.Xml;

using NUnit.Framework;

using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Xml;
using RaltaDor.IceNet.Test.Base;
using RaltaDor.IceNet.Test.Base.Database;
using static RaltaDor.IceNet.Test.OutputText;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Domain.AuditTrail;
using RaltaDor.IceNet.Domain.AuditTrail.BusinessObjects;
using RaltaDor.IceNet.Sdk.Utils;
using RaltaDor.IceNet.Core.Database.Query;
using RaltaDor.IceNet.Sdk.Xml;
using RaltaDor.IceNet.Sdk;

#endregion ***   Using   ***

namespace RaltaDor.IceNet.Test.Domain.AuditTrail
{
    /// <summary>
    /// Tests for the audit trail model.
    /// </summary>
    [TestFixture]
    [Category("Database")]
    public class AuditTrailTest : DatabaseTestBase
    {
        #region ***   Setup/Clean-up   ***

        /// <summary>
        /// Adds the domain assembly's name to BOAssemblyNames, the list inherited from
        /// DatabaseTestBase; this runs once, when the fixture is constructed.
        /// </summary>
        public AuditTrailTest()
        {
            BOAssemblyNames.Add("RaltaDor.IceNet.Domain");
        }

        /// <summary>
        /// NUnit runs this before every test, so each test starts from the same schema. The model
        /// import must come first, because AddDependency and AddSupertype look up the
        /// IceNet.AuditTrail package and the Traceable type by name.
        /// </summary>
        [SetUp]
        protected void SetUp()
        {
            // Builds the whole schema inside one delegate passed to ExecuteTransaction.
            Repository.ExecuteTransaction(
                delegate
                {
                    // Import the model.
                    ImportModel(typeof(ITraceable).Assembly,
                        "RaltaDor.IceNet.Domain.AuditTrail.ModelXml.IceNet.AuditTrail.icemodel");

                    // Create new package 
                    IPackage package = Repository.CreatePackage("P", "P", string.Empty, "1.0.0.0");
                    package.AddDependency(Repository.GetPackageByName("IceNet.AuditTrail"));

                    // Create new attribute types.
                    IAttrType attrType1 = Repository.CreateAttrType(
                        "P.AT1", "AT1", string.Empty, AttrValueType.String, string.Empty, string.Empty, package);
                    // AT1 is a String type and AT2 a DateTime type. They back the SerialNumber and
                    // Timestamp definitions that MakeTrailTest uses for its change items.
                    IAttrType attrType2 = Repository.CreateAttrType(
                        "P.AT2", "AT2", string.Empty, AttrValueType.DateTime, string.Empty, string.Empty, package);

                    // Create new object type.
                    IObjType objType = Repository.CreateObjType("P.OT1", "OT1", string.Empty, false, package);
                    // Attribute definitions are created by name on the type. MakeTrailTest later
                    // finds them again with GetAttrDefByName("SerialNumber") and
                    // GetAttrDefByName("Timestamp").
                    objType.CreateAttrDef("SerialNumber", "Serial Number", string.Empty, attrType1);
                    objType.CreateAttrDef("Timestamp", "Timestamp", string.Empty, attrType2);
                    // The Traceable supertype is what lets the tests call Create<ITraceable> on
                    // P.OT1 and append entries to the result.
                    objType.AddSupertype(Repository.GetObjTypeByName("IceNet.AuditTrail.Traceable"));
                });
        }

        #endregion ***   Setup/Clean-up   ***

        #region ***   Tests   ***

        /// <summary>
        /// Adding a change to a traceable.
        /// </summary>
        [Test]
        public void MakeTrailTest()
        {
            // Declared outside the delegate so the transaction can assign it and later code can
            // still use it after the transaction ends.
            ITraceable t = null;

            Repository.ExecuteTransaction(
                delegate
                {
                    t = Repository.GetObjTypeByName("P.OT1").Create<ITraceable>(Repository.RootFolder, "T1", string.Empty);
                    
                    // Appends three entries with the same user and R1 value and no items,
                    // differing only in their text.
                    t.Append(new StandardChangeEntry(
                        "Administrator", DateTime.UtcNow, "R1", "Just for test 1"));
                    t.Append(new StandardChangeEntry(
                        "Administrator", DateTime.UtcNow, "R1", "Just for test 2"));
                    t.Append(new StandardChangeEntry(
                        "Administrator", DateTime.UtcNow, "R1", "Just for test 3"));

                    // Built in a variable rather than inline, so both items can be added to it
                    // before it is appended.
                    StandardChangeEntry change = new StandardChangeEntry(
                        "Administrator", DateTime.UtcNow, "R1", "Just for test 4");

                    // Each item pairs an attribute definition with two values of the attribute's
                    // own type: strings for SerialNumber and, in the next item, DateTimes one hour
                    // apart for Timestamp.
                    change.Items.Add(new StandardChangeAttrValueItem(
                        Repository.GetObjTypeByName("P.OT1").GetAttrDefByName("SerialNumber"),
                        "42423-534543", "87643-765223"));
                    change.Items.Add(new StandardChangeAttrValueItem(
                        Repository.GetObjTypeByName("P.OT1").GetAttrDefByName("Timestamp"),
                        DateTime.UtcNow.AddHours(-1), DateTime.UtcNow));

                    // Appended only after both items are added, so the entry goes in with both
                    // items.
                    t.Append(change);
                });

            // Check audit trail is not created as of release 6.2
            Assert.AreEqual(1, Repository.GetObjectsOfType(Repository.RootObjType,
                true, FindRange.Global, null, -1).Length, "One objects expected: traceable (audit trail is not created anymore as of 6.2).");
            
            // Runs after the count check, so the printed trail comes from the object whose count
            // was just asserted.
            PrintAuditTrail(t);

            // Print export with .icepkg.content.
            PrintExport(t);

            // Destroy the traceable.
            Repository.ExecuteTransaction(
                delegate
                {
                    // Destroy runs in its own transaction. The next assertion expects no objects
                    // of the root type or its subtypes to be left.
                    t.Destroy();
                });

            // Check objects in database
            Assert.AreEqual(0, Repository.GetObjectsOfType(Repository.RootObjType,
                true, FindRange.Global, null, -1).Length, "Zero objects expected: traceable and audit trail deleted.");
        }

        /// <summary>
        /// Resetting the audit trail of a traceable in the database.
        /// </summary>
        [Test]
        public void ResetTrailDatabaseTest()
        {
            // Set inside the first transaction and read by the second, which resets the trail
            // through the object's Id.
            ITraceable t = null;

            // Create traceable and add some changes.
            Repository.ExecuteTransaction(
                delegate
                {
                    t = Repository.GetObjTypeByName("P.OT1").Create<ITraceable>(Repository.RootFolder, "T1", string.Empty);

                    t.Append(new StandardChangeEntry(
                        "Administrator", DateTime.UtcNow, "R1", "Just for test 1"));
                    t.Append(new StandardChangeEntry(
                        "Administrator", DateTime.UtcNow, "R1", "Just for test 2"));
                    t.Append(new StandardChangeEntry(
                        "Administrator", DateTime.UtcNow, "R1", "Just for test 3"));
                });

            // Reset audit trail from repository
            Repository.ExecuteTransaction(
                delegate
                {
                    // Resets the trail through the database layer, using only the object's Id
                    // rather than a method on t. It runs in a separate transaction from the
                    // appends.
                    Repository.Database.ObjectResetTrail(t.Id);
                });

            // Prints the trail as it reads after the reset.
            PrintAuditTrail(t);

            // Print export with .icepkg.content.
            PrintExport(t);
        }

        /// <summary>
        /// Adding changes in accordance with the content of the lifecycle state machine.
        /// </summary>
        [Test]
        public void CustomTrailTest()
        {
            // Uses the nested AuditTrailStatusUpdate class instead of StandardChangeEntry.
            ITraceable t = null;

            // Create traceable and add some status updates.
            Repository.ExecuteTransaction(
                delegate
                {
                    t = Repository.GetObjTypeByName("P.OT1").Create<ITraceable>(Repository.RootFolder, "T1", string.Empty);

                    // Five updates trace the path New, InProgress, AwaitingApproval, back to
                    // InProgress, AwaitingApproval, Approved. Each pair's statusTo is the next
                    // pair's statusFrom.
                    t.Append(new AuditTrailStatusUpdate("New", "InProgress"));
                    t.Append(new AuditTrailStatusUpdate("InProgress", "AwaitingApproval"));
                    t.Append(new AuditTrailStatusUpdate("AwaitingApproval", "InProgress"));
                    t.Append(new AuditTrailStatusUpdate("InProgress", "AwaitingApproval"));
                    t.Append(new AuditTrailStatusUpdate("AwaitingApproval", "Approved"));
                });

            PrintAuditTrail(t);

            // Print export with .icepkg.content.
            PrintExport(t);
        }

        /// <summary>
        /// Creates the audit trail object directly, gives it one update, assigns it to
        /// t.AuditTrail, and then appends in a second transaction through the traceable.
        /// </summary>
        [Test]
        public void AppendToExistingObjectTest()
        {
            ITraceable t = null;
            
            // Create traceable with an existing audit trail
            Repository.ExecuteTransaction(
                delegate
                {
                    t = Repository.GetObjTypeByName("P.OT1").Create<ITraceable>(Repository.RootFolder, "T1", string.Empty);

                    // The trail object is named AT and created in t's folder, as an instance of
                    // the model's IceNet.AuditTrail.AuditTrail type.
                    IAuditTrail at = Repository.GetObjTypeByName("IceNet.AuditTrail.AuditTrail").Create<IAuditTrail>(t.Folder, "AT", string.Empty);
                    at.Append(new AuditTrailStatusUpdate("New", "InProgress"));
                    // After this assignment, the second transaction appends to a traceable whose
                    // AuditTrail property is already set.
                    t.AuditTrail = at;
                });

            Repository.ExecuteTransaction(
                delegate
                {
                    t.Append(new AuditTrailStatusUpdate("InProgress", "AwaitingApproval"));
                    t.Append(new AuditTrailStatusUpdate("AwaitingApproval", "InProgress"));
                    t.Append(new AuditTrailStatusUpdate("InProgress", "AwaitingApproval"));
                    t.Append(new AuditTrailStatusUpdate("AwaitingApproval", "Approved"));
                });

            // PrintExport gets both t and t.AuditTrail, so the separate trail object is exported
            // alongside the traceable.
            PrintAuditTrail(t);

            // Print export with .icepkg.content.
            PrintExport(t, t.AuditTrail);
        }

        [Test]
        public void ImportTest()
        {
            // The import document holds one object, T1 of type P.OT1, with empty description, keys
            // and attributes. Its AuditTrail element carries the trail content as encoded text.
            string content =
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

            // Assigned by looking T1 up after the import, not by creating it.
            ITraceable t = null;

            // WriteLine comes from the static import of OutputText and marks this section in the
            // output.
            WriteLine("==== Import ====");
            Repository.ExecuteTransaction(
                delegate
                {
                    // Reads the XML from the string and imports it into the root folder within a
                    // single transaction.
                    using (Xml.XmlReader reader = Xml.XmlReader.Create(new StringReader(content)))
                    {
                        XmlFactory.CreateDataImporter(Repository).Import(reader, Repository.RootFolder);
                    }
                });

            // Takes element 0 of the lookup, which expects the import to have produced exactly one
            // object. An empty result would throw here.
            t = Repository.RootFolder.Get<ITraceable>(Repository.RootObjType, true, FindRange.Global)[0];
            PrintAuditTrail(t);

            // Print export with .icepkg.content.
            PrintExport(t);

            // Appends the same five-update path onto the imported trail, so the output shows the
            // imported entries followed by the new ones.
            WriteLine("==== Append ====");
            Repository.ExecuteTransaction(
                delegate
                {
                    t.Append(new AuditTrailStatusUpdate("New", "InProgress"));
                    t.Append(new AuditTrailStatusUpdate("InProgress", "AwaitingApproval"));
                    t.Append(new AuditTrailStatusUpdate("AwaitingApproval", "InProgress"));
                    t.Append(new AuditTrailStatusUpdate("InProgress", "AwaitingApproval"));
                    t.Append(new AuditTrailStatusUpdate("AwaitingApproval", "Approved"));
                });

            PrintAuditTrail(t);

            // Print export with .icepkg.content.
            PrintExport(t);
        }
        
        [Test]
        public void ResetTrailTest()
        {
            // Created in the first transaction and reset in the second.
            ITraceable t = null;

            // Create traceable and add a change
            Repository.ExecuteTransaction(
                delegate
                {
                    t = Repository.GetObjTypeByName("P.OT1").Create<ITraceable>(Repository.RootFolder, "T1", string.Empty);

                    t.Append(new StandardChangeEntry(
                        "Administrator", DateTime.UtcNow, "R1", "Just for test 1"));
                });

            // Resets the content of the history:
            byte[] content = Encoding.UTF8.GetBytes("<test />");
            // Resets the trail twice in one transaction, first with no content and then with the
            // bytes of "<test />". The final assertion expects the second call's bytes to be
            // stored.
            Repository.ExecuteTransaction(
                delegate
                {
                    // Reset trail
                    AuditTrailUtils.ResetAuditTrailContent(Repository, t);

                    // Try to reset trail with content
                    AuditTrailUtils.ResetAuditTrailContent(Repository, t, content);
                });

            PrintAuditTrail(t);

            // Print export with .icepkg.content.
            PrintExport(t);

            // Check if trail was set
            byte[] currentContent = AuditTrailUtils.GetAuditTrailContent(Repository, t);

            // NUnit compares the two arrays element by element, so this checks the stored bytes
            // rather than the array references.
            Assert.AreEqual(content, currentContent);
        }
        #endregion ***   Tests   ***

        #region ***   Business Classes   ***

        /// <summary>
        /// Implementation of an audit trail item.
        /// </summary>
        internal class AuditTrailStatusUpdate : IAuditTrailEntry
        {
            /// <summary>
            /// Kept only to be written back out as the statusFrom and statusTo attributes.
            /// </summary>
            private string mStatusFrom;
            private string mStatusTo;

            public AuditTrailStatusUpdate(string statusFrom, string statusTo)
            {
                mStatusFrom = statusFrom;
                mStatusTo = statusTo;
            }

            /// <summary>
            /// Writes one statusUpdate element. Its changedOn is the current UTC time when
            /// Serialize runs, not when the instance was constructed.
            /// </summary>
            public void Serialize(Xml.XmlWriter writer)
            {
                writer.WriteStartElement("statusUpdate");
                writer.WriteAttributeString("changedOn", DateTimeUtils.SerializeUtc(DateTime.UtcNow));
                writer.WriteAttributeString("statusFrom", mStatusFrom);
                writer.WriteAttributeString("statusTo", mStatusTo);
                writer.WriteEndElement();
            }
        }

        #endregion ***   Business Classes   ***

        #region ***   Private Methods   ***

        /// <summary>
        /// Print audit trail.
        /// </summary>
        /// <param name="t">Traceable.</param>
        private void PrintAuditTrail(ITraceable t)
        {
            // Parses the trail XML returned by GetAuditTrailXmlReader("trail") into a document,
            // then saves it to OutputText's writer followed by a blank line.
            Xml.XmlDocument xml = new Xml.XmlDocument();
            xml.Load(t.GetAuditTrailXmlReader("trail"));
            xml.Save(OutputText.TextWriter);
            WriteLine();
        }

        /// <summary>
        /// Print export.
        /// </summary>
        /// <param name="objects">Objects.</param>
        private void PrintExport(params IObject[] objects)
        {
            // Exports the given objects together with their files and all file versions.
            IXmlDataExporter xmlDataExporter = XmlFactory.CreateDataExporter(Repository);
            xmlDataExporter.IncludeFiles = true;
            xmlDataExporter.IncludeAllFileVersions = true;
            // Adds each object passed in to the exporter's list before Export runs.
            Array.ForEach(objects, delegate (IObject o) { xmlDataExporter.Objects.Add(o); });
            // Indenting and fixed "\n" line endings make the printed export the same whatever the
            // platform's newline is.
            using (Xml.XmlWriter xmlWriter = Xml.XmlWriter.Create(OutputText.TextWriter,
                new Xml.XmlWriterSettings() { Indent = true, NewLineChars = "\n" }))
            {
                xmlDataExporter.Export(xmlWriter);
            }
            WriteLine();
        }

        #endregion ***   Private Methods   ***
    }
}
