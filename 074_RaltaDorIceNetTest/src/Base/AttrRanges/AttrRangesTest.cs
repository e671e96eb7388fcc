/*
 * Tests how attribute range specifications are parsed from text and how values are checked against
 * them. A date-time spec that maps a symbol to a fixed time is built, its single symbol is
 * verified, and the check is run by symbol and then by time. An integer spec is parsed into
 * intervals whose bounds are asserted.
 */
using System;
using NUnit.Framework;
using RaltaDor.IceNet.Sdk.Model.AttrRanges;
using RaltaDor.IceNet.Sdk.Utils;

namespace RaltaDor.IceNet.Test.Base.AttrRanges;

[TestFixture]
public class AttrRangesTest
{
  [SetUp]
  protected void SetUp()
  {
  }

  [TearDown]
  protected void TearDown()
  {
  }

  [Test, Description("")]
  public void ReadDateTimeAttrRanges()
  {
    // The text has the form symbol=time, and the spec built from it holds exactly one symbol
    // entry.
    var aRangeSpec = RangeSpecBuilder.BuildDateTimeRangeSpec(@"TBD=9999-12-31T23:59:59Z");

    Assert.That(aRangeSpec.m_aSymbols, Is.Not.Null);
    Assert.That(aRangeSpec.m_aSymbols.Length, Is.EqualTo(1));

    Assert.That(aRangeSpec.m_aSymbols[0].Symbol, Is.EqualTo("TBD"));
    OutputText.WriteLine(DateTimeUtils.SerializeUtc(aRangeSpec.m_aSymbols[0].Value));

    string sSymbol;
    DateTime tmTime;

    // Looking up by symbol returns the matching symbol and its time through the out parameters.
    Assert.That(RangeValidator.CheckDateTimeValue("TBD", aRangeSpec, out sSymbol, out tmTime), Is.True);
    OutputText.WriteLine(sSymbol);
    OutputText.WriteLine(tmTime);

    // The time just returned is passed back in, so this checks the reverse direction: the time
    // must also be accepted by the spec.
    Assert.That(RangeValidator.CheckDateTimeValue(tmTime, aRangeSpec, out sSymbol, out tmTime), Is.True);
    OutputText.WriteLine(sSymbol);
    OutputText.WriteLine(tmTime);
  }

  [Test, Description("")]
  public void ReadIntegerAttrRanges()
  {
    // "1-5" is expected to become an interval whose first entry starts at 1 and ends at 5.
    var aRangeSpec = RangeSpecBuilder.BuildIntRangeSpec(@"1-5");

    Assert.That(aRangeSpec.m_aIntervals, Is.Not.Null);
    Assert.That(aRangeSpec.m_aIntervals[0].StartValue, Is.EqualTo(1));
    Assert.That(aRangeSpec.m_aIntervals[0].EndValue, Is.EqualTo(5));
  }
}
