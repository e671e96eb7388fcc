using System.Web.UI.WebControls;
using NUnit.Framework;
using RaltaDor.IceNet.Core.Database.Query;
using RaltaDor.IceNet.Web.UI;
using RaltaDor.IceNet.Web.UI.Controls;

namespace RaltaDor.IceNet.Web.Tests
{
    /// <summary>
    /// 075's tree manager, find control and table builder on plain input.
    /// </summary>
    [TestFixture]
    public class TreeFindTableTests
    {
        /// <summary>Reaches the tree manager's protected node parser.</summary>
        abstract class TreeProbe : DhtmlTreeManager
        {
            /// <summary>
            /// Abstract with a private constructor, so it is never created. The class only gives
            /// access to the protected TreeNodeInternal.
            /// </summary>
            TreeProbe() : base(null) { }

            public static string[] Parse(string codedNodes)
            {
                TreeNodeInternal node = TreeNodeInternal.ParseTreeNodes(codedNodes)[0];
                return new[] { node.NodeInfo.Id, node.FullId };
            }
        }

        [Test]
        public void ANodeIdWithASpaceIsDecodedFromTheRequest()
        {
            // The client sends the node's FullId, whose id part is URL-encoded.
            string[] parsed = TreeProbe.Parse("tree1|Folder|my+folder|S");

            // The id part is URL-decoded ("+" to space), while FullId keeps the text as the client
            // sent it.
            Assert.AreEqual("my folder", parsed[0]);
            Assert.AreEqual("tree1|Folder|my+folder|S", parsed[1]);
        }

        [Test]
        public void TwoHiddenFieldsOfOneTypeCanBeAdded()
        {
            ObjectFindControl find = new ObjectFindControl();
            find.AddField(new FindField { Name = "a", FieldType = FindFieldType.Attr }, "A", true);

            // Both fields share FindFieldType.Attr, and adding the second must not throw.
            Assert.DoesNotThrow(() => find.AddField(new FindField { Name = "b", FieldType = FindFieldType.Attr }, "B", true));
        }

        [Test]
        public void OptionsWithoutStylesBuildARow()
        {
            TableBuilder builder = new TableBuilder(new Table(), new TableBuilder.Options());

            Assert.IsNotNull(builder.NewRow());
        }
    }
}
