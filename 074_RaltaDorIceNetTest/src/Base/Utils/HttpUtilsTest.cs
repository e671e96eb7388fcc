using NUnit.Framework;

using RaltaDor.IceNet.Sdk.Utils;

namespace RaltaDor.IceNet.Test.Base.Utils
{
    /// <summary>
    /// Testfälle für die Klasse <see cref='HttpUtilsTest'/>.<br/>
    /// Stellt Testfälle für <see cref='HttpUtils'/> zur Verfügung. 
    /// </summary>
    [TestFixture]
    public class HttpUtilsTest
    {
        /// <summary>
        /// Testet das Auflösen von MIME-Typen.
        /// </summary>
        [Test]
        public void MimeTest()
        {
            // Empty input, an unknown extension and a name with an unknown extension all fall back
            // to the generic binary type.
            Assert.AreEqual("application/octet-stream", HttpUtils.GetMimeType(@""));
            Assert.AreEqual("application/octet-stream", HttpUtils.GetMimeType(@".bla"));
            Assert.AreEqual("application/octet-stream", HttpUtils.GetMimeType(@"blubb.bla"));
            // Only the extension decides the type; the file name need not exist.
            Assert.AreEqual("application/vnd.openxmlformats-officedocument.wordprocessingml.document", HttpUtils.GetMimeType(@"text.docx"));
        }        
    }
}
