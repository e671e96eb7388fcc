/*
 * Exercises the CSV reader and writer against each other. ReaderTest parses a quoted, multi-line
 * sample and prints every row, then prints lines written by CsvWriter. SplitTest joins cells with
 * CsvWriter.Join and splits them back with CsvReader.Split, using ',' and '\''. It asserts that
 * this round trip returns the original cells. The remaining tests only print output, so they fail
 * only if a call throws.
 */
using System;
using System.Collections.Generic;
using System.IO;
using NUnit.Framework;
using RaltaDor.IceNet.Sdk.Utils;
using RaltaDor.IceNet.Domain.DX.Excel.Csv;
using RaltaDor.IceNet.Test;

namespace RaltaDor.IceNet.Test.Domain.DX.Excel.Csv
{
  [TestFixture]
  public class CsvReaderTest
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
    [Description("Standard Reader Test")]
    public void ReaderTest()
    {
      // The apostrophe is the quote character here: doubled apostrophes are escaped quotes, and a
      // quoted cell runs across the embedded line break into the next source line.
      string csv = @"Bla,'''Blubb''',',Blubb',',''Blubb''','''Blarb''
                Blubb', Letzte Zelle
                Next line
,,";
      OutputText.WriteLine(csv);
      OutputText.WriteLine("-----------------");

      using (CsvReader csvReader = new CsvReader(new StringReader(csv)))
      {
        foreach (List<string> row in csvReader)
        {
          foreach (string cell in row)
          {
            // Each cell is wrapped in brackets on the same line so empty cells stay visible, and
            // the "*" line that follows marks where the row ends.
            Console.Write("[" + cell + "]");
          }
          OutputText.WriteLine("*");
        }
      }

      OutputText.WriteLine("-----------------");

      StringWriter stringWriter = new StringWriter();
      CsvWriter resultWriter = new CsvWriter(stringWriter);
      resultWriter.WriteLine("Bla", "'Blubb'", @";Blubb", @";'Blubb'", @"'Blarb'
                Blubb");
      OutputText.WriteLine(stringWriter.ToString());

      using (CsvWriter resultsWriter2 = new CsvWriter(Console.Out))
      {
        resultsWriter2.WriteLine("Bla", "'Blubb'", @";Blubb", @";'Blubb'", @"'Blarb'
                    Blubb");
        resultsWriter2.WriteLine("Next line");

        resultsWriter2.WriteLine("Next line");
        OutputText.WriteLine();
        OutputText.WriteLine("*");
        OutputText.WriteLine();
        OutputText.WriteLine("*");
      }
    }

    [Test]
    [Description("SplitTest")]
    public void SplitTest()
    {
      string[] cells = new string[]
      {
        "Bla",
        "'Blubb'",
        @";Blubb",
        @";'Blubb'",
        @"'Blarb'
                    Blubb".Replace(Environment.NewLine, "\n")
      };
      foreach (string cell in cells)
      {
        OutputText.WriteLine("Cells: [" + cell + "]");
      }

      string joined = CsvWriter.Join(cells);
      OutputText.WriteLine("Joined: [" + joined + "]");

      string[] splitted = CsvReader.Split(joined, ',', '\'');
      foreach (string column in splitted)
      {
        OutputText.WriteLine("Splitted: [" + column + "]");
      }

      // Passes only if every cell, including those with separators, quotes and a line break,
      // survives the Join-then-Split round trip unchanged and in order.
      Assert.That(cells, Is.EqualTo(splitted));
    }

    [Test]
    [Description("SplitTestEmpty")]
    public void SplitTestEmpty()
    {
      // No assertion is made, so this only checks that an empty input does not throw.
      string[] splitted = CsvReader.Split("", ',', '\'');
      foreach (string column in splitted)
      {
        OutputText.WriteLine("Splitted: [" + column + "]");
      }
    }

    [Test]
    [Description("SplitTestBlank")]
    public void SplitTestBlank()
    {
      string[] splitted = CsvReader.Split(" ", ',', '\'');
      foreach (string column in splitted)
      {
        OutputText.WriteLine("Splitted: [" + column + "]");
      }
    }

    [Test]
    public void RealLifeConfigTest()
    {
      // The first cell holds double quotes and backslashes and the second holds pipes, so the
      // output shows how Join quotes such real-world config values.
      OutputText.WriteLine(CsvWriter.Join(@"file=""..\__logs\is*.log""", "rolling=size|10|10MB"));
    }
  }
}
