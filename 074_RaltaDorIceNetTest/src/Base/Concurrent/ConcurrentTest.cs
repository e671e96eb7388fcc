/*
 * Two checks on string hashing and concurrent dictionary use. The first hashes 1000 connection
 * strings that differ only in a four-digit suffix and fails on any repeated hash text. The second
 * precomputes four key/value pairs and then calls GetOrAdd one million times, cycling through
 * them.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using NUnit.Framework;

namespace RaltaDor.IceNet.Test.Base.Concurrent;

[TestFixture]
public class ConcurrentTest
{
  [SetUp]
  protected void SetUp()
  {
  }

  [TearDown]
  protected void TearDown()
  {
  }

  [Test]
  public void HashCodeTest()
  {
    var aHashSet = new HashSet<string>();

    for (var i = 0; i < 1000; i++)
    {
      var sConnection = "server=(local)\\SQLEXPRESS;trusted_connection=yes;database=test_s1;connect timeout=120" + i.ToString("0000");
      var sHash       = sConnection.GetHashCode().ToString();

      OutputText.WriteLine("Hash {0,5} = {1,12}", sConnection, sHash);

      // The hashes are compared as strings, so two of the 1000 strings hashing alike throws
      // ApplicationException and fails the test.
      if (aHashSet.Contains(sHash)) throw new ApplicationException("Hash failed.");
      aHashSet.Add(sHash);
    }
  }

  [Test]
  public void ConcurrentDictionaryPerformanceTest()
  {
    var aDictionary = new ConcurrentDictionary<string, string>();
    // Four rows: column 0 holds the hash used as key, column 1 the connection string used as
    // value.
    var aData       = new string[4, 2];

    for (var i = 0; i < aData.GetLength(0); i++)
    {
      var sConnection = "server=(local)\\SQLEXPRESS;trusted_connection=yes;database=test_s1;connect timeout=120" + i.ToString("0000");
      var sHash       = sConnection.GetHashCode().ToString();

      OutputText.WriteLine(i);
      aData[i, 0] = sHash;
      aData[i, 1] = sConnection;
    }

    for (var i = 0; i < 1000000; i++)
    {
      if (i % 1000 == 0) OutputText.WriteLine(i);
      // i % 4 picks the row, for example i = 5 uses row 1, so only the first four calls add
      // entries and the rest find an existing key.
      aDictionary.GetOrAdd(aData[i % aData.GetLength(0), 0], aData[i % aData.GetLength(0), 1]);
    }
  }
}
