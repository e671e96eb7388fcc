using NUnit.Framework;
using RaltaDor.IceNet.Client.Studio.Resources.Images.Utils;
using RaltaDor.IceNet.Client.Studio.Resources.Texts;

namespace ClientResources.Tests
{
    public class ResourcesTests
    {
        [Test]
        public void L10nReadsTextOfKnownKey() =>
            Assert.That(CL10nHelper.L10n(Texts.General_Ready), Is.EqualTo("General.Ready"));

        [Test]
        public void L10nShowsMissingKeyInBrackets() =>
            Assert.That(CL10nHelper.L10n("No.Such.Key"), Is.EqualTo("[No.Such.Key]"));

        [Test]
        public void GetImageLoadsEmbeddedImageByName()
        {
            Assert.That(CImageHelper.Contains("System-ArrowUp"), Is.True);
            var image = CImageHelper.GetImage("System-ArrowUp");
            Assert.That(image.Size, Is.EqualTo(new System.Drawing.Size(16, 16)));
            Assert.That(CImageHelper.ImageList.Images[CImageHelper.GetIndex("System-ArrowUp")], Is.Not.Null);
        }

        [Test]
        public void UnknownNameYieldsNotAvailableImage()
        {
            Assert.That(CImageHelper.Contains("System-NA"), Is.False);
            // With DisplayDummy on, an unknown name still yields a placeholder image; with it off
            // it yields null. DisplayDummy is static, so it is restored in finally for the other
            // tests.
            Assert.That(CImageHelper.GetImage("No-Such-Image"), Is.Not.Null);
            CImageHelper.DisplayDummy = false;
            try { Assert.That(CImageHelper.GetImage("No-Such-Image"), Is.Null); }
            finally { CImageHelper.DisplayDummy = true; }
        }

        [Test]
        public void MissingImageIsAskedFromSubscriber()
        {
            // When GetIndex misses a name, subscribers are asked for it. This handler adds an
            // embedded image under the requested name, and the image is appended as the last
            // entry.
            CImageHelper.AddImageHandler add = name => CImageHelper.AddImage(typeof(CImageHelper),
                "RaltaDor.IceNet.Client.Studio.Resources.Images.System.System-NA.png", name);
            CImageHelper.AddAdditionalImage += add;
            try { Assert.That(CImageHelper.GetIndex("Added-OnDemand"), Is.EqualTo(CImageHelper.ImageList.Images.Count - 1)); }
            finally { CImageHelper.AddAdditionalImage -= add; }
            Assert.That(CImageHelper.Contains("Added-OnDemand"), Is.True);
        }
    }
}
