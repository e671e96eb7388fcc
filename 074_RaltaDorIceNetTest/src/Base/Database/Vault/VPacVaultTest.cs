/*
 * Round-trips two named byte arrays through the VPac format. VPacWriter packs them into a memory
 * stream, the bytes are stored as a file's content, and VPacReader reads each item back by name
 * from that file. The writer is driven in this order: StartWrite with the item count, every
 * WriteItemInfo, every WriteItem, then EndWrite. EndWrite returns a string that the reader
 * receives along with the file.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using NUnit.Framework;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Model.File;
using RaltaDor.IceNet.Sdk;

namespace RaltaDor.IceNet.Test.Base.Database.Vault
{
    // Inside the namespace, so VPacReader/VPacWriter are the SDK's and not RaltaDor.IceNet's (042).
    using RaltaDor.IceNet.Sdk.Utils;

    [TestFixture]
    [Category("Database")]
    public class VPacVaultTest : DatabaseTestBase
    {
        /// <summary>
        /// Two items with distinct names and contents of different lengths.
        /// </summary>
        private static List<Tuple<string, byte[]>> TestItems = new List<Tuple<string, byte[]>>
        {
            new Tuple<string, byte[]>("item1", Encoding.UTF8.GetBytes("This is a weird text.")),
            new Tuple<string, byte[]>("item2", Encoding.UTF8.GetBytes("This is an even stranger text."))
        };

        [SetUp]
        protected void SetUp()
        {
        }

        [Test]
        public void SimpleFormatRoundtripTest()
        {
            IFile file = null;
            byte[] content;
            string infoDef;
            using (MemoryStream stream = new MemoryStream())
            {
                using (VPacWriter vpacWriter = new VPacWriter(stream))
                {
                    // The count passed here matches the number of WriteItemInfo calls that follow,
                    // and the WriteItem loop repeats the items in the same order.
                    vpacWriter.StartWrite(TestItems.Count);
                    foreach (Tuple<string, byte[]> item in TestItems)
                    {
                        vpacWriter.WriteItemInfo(item.Item1, item.Item2);
                    }
                    foreach (Tuple<string, byte[]> item in TestItems)
                    {
                        vpacWriter.WriteItem(item.Item1, item.Item2);
                    }
                    infoDef = vpacWriter.EndWrite();
                    OutputText.WriteLine(infoDef);
                }
                // The bytes are taken after the writer is disposed; MemoryStream.ToArray works
                // even on a closed stream.
                content = stream.ToArray();
                OutputText.WriteLine($"VPac size: {content.Length}");
            }

            Repository.ExecuteTransaction(delegate
            {
                file = Repository.GetObjTypeByName("Core.File").Create<IFile>(Repository.RootFolder, "VPac1", "");
                // The packed bytes are stored in the System.Database vault as data.vpac, and the
                // reader below opens them through this file.
                file.WriteContent(true, "", "System.Database", "data.vpac", content);
            });

            using (VPacReader reader = new VPacReader(file, infoDef))
            {
                foreach (Tuple<string, byte[]> item in TestItems)
                {
                    byte[] newContent = reader.ReadItem(item.Item1);
                    // SequenceEqual compares element by element, so any change in an item's length
                    // or bytes fails here.
                    Assert.IsTrue(item.Item2.SequenceEqual(newContent));
                }
            }
        }
    }
}
