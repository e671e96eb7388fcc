using System;
using NUnit.Framework;

using RaltaDor.IceNet.Sdk.Utils;

namespace RaltaDor.IceNet.Test.Base.Utils
{

    /// <summary>
    /// Testfälle für die Klasse <see cref='DateTimeUtilsTest'/>.<br/>
    /// Stellt Testfälle für <see cref='DateTimeUtils'/> zur Verfügung. 
    /// </summary>
    [TestFixture]
    public class DateTimeUtilsTest
    {
        private String dateStringMinValue = "0001-01-01T00:00:00Z";
        private String dateStringValid = "2013-03-13T09:02:33Z";
        /// <summary>
        /// Ninety-three seconds is out of range, so a strict parser must reject this string.
        /// </summary>
        private String dateStringInvalid = "2013-03-13T09:02:93Z";
        private String dateStringMaxValue = "9999-12-31T23:59:59Z";

        /// <summary>
        /// Testet das Parsen eines gültigen Strings.
        /// </summary>
        [Test]
        public void ParseValidTest()
        {
            DateTime d = DateTimeUtils.ParseUtc(dateStringValid);
            Assert.AreEqual(33, d.Second);

            // TryParseIso8601 must agree with FromIso8601 on the same input and set the out value.
            Assert.IsTrue(DateTimeUtils.TryParseUtc(dateStringValid, out d), "Valid input must be recognized.");
            Assert.AreEqual(33, d.Second);
        }

        /// <summary>
        /// Testet das Parsen eines ungültigen Strings.
        /// </summary>
        [Test]
        public void ParseInvalidTest()
        {
            DateTime d1;

            Assert.IsFalse(DateTimeUtils.TryParseUtc(dateStringInvalid, out d1), "Invalid input must be recognized.");
        }

        /// <summary>
        /// Testet das Unterschreiten.
        /// </summary>
        [Test]
        public void UnderflowTest()
        {
            // Only output is produced; the test passes as long as parsing and formatting the
            // boundary value does not throw.
            OutputText.WriteLine(DateTime.MinValue.SerializeUtc());
            DateTime d1 = DateTimeUtils.ParseUtc(dateStringMinValue);
            OutputText.WriteLine(d1);
            OutputText.WriteLine(d1.SerializeUtc());
        }

        /// <summary>
        /// Testet das Überschreiten.
        /// </summary>
        [Test]
        public void OverflowTest()
        {
            // DateTime.MaxValue carries fractional ticks beyond the second, so its formatted form
            // may differ from the parsed string.
            OutputText.WriteLine(DateTime.MaxValue.SerializeUtc());
            DateTime d1 = DateTimeUtils.ParseUtc(dateStringMaxValue);
            OutputText.WriteLine(d1);
            OutputText.WriteLine(d1.SerializeUtc());
        }
    }
}
