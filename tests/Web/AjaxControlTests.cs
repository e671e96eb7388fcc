using System.IO;
using System.Web.UI;
using NUnit.Framework;
using RaltaDor.IceNet.Web.Ajax.UI;
using RaltaDor.IceNet.Web.Ajax.UI.Controls;

namespace RaltaDor.IceNet.Web.Tests
{
    /// <summary>Controls of RaltaDor.IceNet.Web.Ajax (076) rendered without a page.</summary>
    [TestFixture]
    public class AjaxControlTests
    {
        [Test]
        public void SortableItemEncodesItsText()
        {
            var item = new SortableItem { Text = "<b>Folder & Co</b>" };
            var text = new StringWriter();
            item.RenderControl(new HtmlTextWriter(text));
            StringAssert.Contains("<td>&lt;b&gt;Folder &amp; Co&lt;/b&gt;</td>", text.ToString());
        }

        [Test]
        public void ANodeIdIsParsedBackFromItsEncodedForm()
        {
            // A model tree package node ("P:") with two identifiers, as its context menu posts it back.
            var parsed = new DhtmlTreeNodeId(new DhtmlTreeNodeId("P:", new[] { "42", "7" }).EncodeNodeId());
            Assert.AreEqual("P:", parsed.Type);
            CollectionAssert.AreEqual(new[] { "42", "7" }, parsed.Identifiers);
        }

        [Test]
        public void APopupMenuCommandReachesTheTreesSubscribers()
        {
            // A command row of a node's popup menu posts "command|node id" back to the tree's popup extender.
            var tree = new DhtmlTreeControl(null);
            DhtmlTreePopupMenuCommandEventArgs picked = null;
            tree.PopupMenuCommandExecute += (sender, e) => picked = e;
            ((IPostBackEventHandler)tree.PopupMenuControl).RaisePostBackEvent("Delete|" + new DhtmlTreeNodeId("P:", new[] { "42" }).EncodeNodeId());
            Assert.IsNotNull(picked);
            Assert.AreEqual("Delete", picked.Command);
            CollectionAssert.AreEqual(new[] { "42" }, picked.NodeId.Identifiers);
        }
    }
}
