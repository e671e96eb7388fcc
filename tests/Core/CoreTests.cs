using System.Globalization;
using System.Threading;
using NUnit.Framework;
using RaltaDor.IceNet.Core;
using RaltaDor.IceNet.Core.Database.Query;

namespace RaltaDor.IceNet.Core.Tests
{
    public class CoreTests
    {
        [SetUp]
        public void Culture() { Thread.CurrentThread.CurrentUICulture = CultureInfo.InvariantCulture; }

        [Test]
        public void CoreTextsFormatsThroughEmbeddedResource()
        {
            Assert.That(CoreTexts.E_AttrTypeIdEnumValueNotFound("T1", "red"), Is.EqualTo("E_AttrTypeIdEnumValueNotFound_2 T1 red"));
        }

        [Test]
        public void CoreTextsCutsLongArguments()
        {
            string text = CoreTexts.E_AttrTypeIdNotFound(new string('x', 2000));
            // A 2000-character argument is cut to 1021 characters plus "...", which makes 1024
            // characters.
            Assert.That(text, Is.EqualTo("E_AttrTypeIdNotFound_1 " + new string('x', 1021) + "..."));
        }

        [Test]
        public void ConstraintValuesByNameUseLastEntry()
        {
            // Duplicate names are allowed. The name indexer reads and writes the last entry with
            // that name, appends an unknown name when set, and returns null for a missing name.
            // That gives 3 entries here, and the first x keeps 1.
            var values = new FindConstraintValueCollection { new FindConstraintValue("x", 1), new FindConstraintValue("x", 2) };
            values["x"] = 3;
            values["y"] = 4;
            Assert.That(values.Count, Is.EqualTo(3));
            Assert.That(values[0].Value, Is.EqualTo(1));
            Assert.That(values["x"], Is.EqualTo(3));
            Assert.That(values["z"], Is.Null);
        }

        [Test]
        public void ThrowErrorKeepsIceNetExceptionAndWrapsOthers()
        {
            var model = Assert.Throws<RaltaDor.IceNet.Core.Model.ModelException>(() => RaltaDor.IceNet.Core.Runtime.IceNetException.ThrowObjTypeNotFoundById(null, "T9"));
            Assert.That(model.ErrorCode, Is.EqualTo(2400));
            // ThrowError rethrows an IceNet exception as the same object. Other exceptions are
            // wrapped as code 1000, whose message carries the inner message.
            Assert.That(Assert.Catch(() => RaltaDor.IceNet.Core.Runtime.IceNetException.ThrowError(model)), Is.SameAs(model));
            var wrapped = Assert.Throws<RaltaDor.IceNet.Core.Runtime.IceNetRuntimeException>(() => RaltaDor.IceNet.Core.Runtime.IceNetException.ThrowError(new System.IO.IOException("disk")));
            Assert.That(wrapped.ErrorCode, Is.EqualTo(1000));
            Assert.That(wrapped.Message, Is.EqualTo("E_UnexpectedException_1 disk"));
        }
    }
}
