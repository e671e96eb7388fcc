namespace RaltaDor.IceNet.CoreImpl.Base;
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Text;
using RaltaDor.IceNet.Core.Database.Implementation;
using RaltaDor.IceNet.Core.Runtime;

/// <summary>
/// The event is static, so subscribers stay referenced until they unsubscribe.
/// </summary>
public static class DatabaseEvents
{
    public static event EventHandler DatabaseEvent;

    public static void RaiseDatabaseEvent(IDatabase pDatabase)
    { 
        // check
        if (DatabaseEvent != null)
            DatabaseEvent(pDatabase, EventArgs.Empty);
    }
}

/// <summary>CSV形式のテキストを行単位で読み取ります。
/// </summary>
public class CsvReader : System.IDisposable
{
    /// <summary>
    /// 既定の区切り文字です。
    /// </summary>
    private const char DefaultSeparatorChar = ',';

    /// <summary>
    /// 既定の囲み文字です。
    /// </summary>
    private const char DefaultDelimiterChar = '\'';

    TextReader textReader;

    /// <summary>
    /// このクラスのインスタンスを初期化します。
    /// </summary>
    public CsvReader(TextReader pTextReader)
        : this(pTextReader, DefaultSeparatorChar, DefaultDelimiterChar)
    {
    }

    /// <summary>
    /// このクラスのインスタンスを初期化します。
    /// </summary>
    public CsvReader(TextReader pTextReader, char separator, char delimiter)
    {
        this.textReader = pTextReader;
        this.separator = separator;
        this.delimiter = delimiter;
    }

    public void Dispose()
    {
        textReader.Dispose();
    }

    List<string> fields = new List<string>();
    StringBuilder cell = new StringBuilder();
    string line = "";
    int column;
    int lineNumber;

    ParserState state;
    /// <summary>
    /// These initializers are overwritten by the constructor. They matter only as defaults for the
    /// field declarations.
    /// </summary>
    char separator = CsvReader.DefaultSeparator;
    char delimiter = CsvReader.DefaultDelimiter;
    bool trimCells;

    public bool TrimCells { get { return trimCells; } set { trimCells = value; } }

    public static char DefaultSeparator => DefaultSeparatorChar;
    public static char DefaultDelimiter => DefaultDelimiterChar;
    public char Separator { get => separator; set => separator = value; }
    public char Delimiter { get => delimiter; set => delimiter = value; }



    public IEnumerator<List<string>> GetEnumerator() { return ReadRows(); }

    /// <summary>
    /// Logical readers use the Iterator (yield return) semantics, which means that the next row is parsed only when the next iteration of the loop is reached. This optimizes memory consumption, but note that we cannot close the underlying stream until we are finished with the iteration.
    /// </summary>
    public System.Collections.Generic.IEnumerator<List<string>> ReadRows()
    {
        // line starts as "" with column 0, so this first Advance reads the first line. Empty input
        // gives line == null at once and no rows.
        this.Advance();

        while (this.IsEof == false)
        {
            switch (state)
            {
                case ParserState.StartOfCell:

                    if (CurrentChar == separator)
                    {
                        this.EndCell();
                        state = ParserState.StartOfCell;
                    }
                    else if (CurrentChar == delimiter)
                    {
                        // The opening delimiter is consumed and is not added to the cell.
                        state = ParserState.InQuotedCell;
                    }
                    else if (CurrentChar == '\n')
                    {
                        // A blank line yields a row with one empty cell, not an empty row.
                        this.EndCell();
                        yield return this.EndRow();
                        state = ParserState.StartOfCell;
                    }
                    else
                    { 
                        cell.Append(CurrentChar); state = ParserState.InUnquotedCell; 
                    }

                    break;

                case ParserState.InUnquotedCell:

                    if (CurrentChar == separator)
                    {
                        this.EndCell();
                        state = ParserState.StartOfCell;
                    }
                    else if (CurrentChar == delimiter)
                    {
                        throw new CsvFormatException(
                            "CSV error in line " + lineNumber + ", column " + column + ": delimiter inside cell.",
                            lineNumber,
                            column);
                    }
                    else if (CurrentChar == '\n')
                    {
                        this.EndCell();
                        yield return this.EndRow();
                        state = ParserState.StartOfCell;
                    }
                    else 
                    {
                        cell.Append(CurrentChar); state = ParserState.InUnquotedCell; 
                    }

                    break;

                case ParserState.InQuotedCell:

                    if (CurrentChar == separator)
                    {
                        cell.Append(CurrentChar); state = ParserState.InQuotedCell;
                    }
                    else if (CurrentChar == delimiter)
                    {
                        state = ParserState.PendingQuote;
                    }
                    else if (CurrentChar == '\n')
                    {
                        // A line break inside quotes is stored as '\n', whatever the original line
                        // ending was.
                        cell.Append(CurrentChar); state = ParserState.InQuotedCell;
                    }
                    else { cell.Append(CurrentChar); state = ParserState.InQuotedCell; }

                    break;

                case ParserState.PendingQuote:

                    if (CurrentChar == separator)
                    {
                        this.EndCell();
                        state = ParserState.StartOfCell;
                    }
                    else if (CurrentChar == delimiter)
                    {
                        // A doubled delimiter inside a quoted cell becomes one literal delimiter.
                        // For example, 'it''s' reads as it's.
                        cell.Append(delimiter); state = ParserState.InQuotedCell;
                    }
                    else if (CurrentChar == '\n')
                    {
                        this.EndCell();
                        yield return this.EndRow();
                        state = ParserState.StartOfCell;
                    }
                    else
                    {
                        throw new CsvFormatException(
                            "CSV error in line " + lineNumber + ", column " + column + ": character following pending quote.",
                            lineNumber,
                            column);
                    }

                    break;
            }

            this.Advance();
        }

        // EOF in PendingQuote is a properly closed cell. Only InQuotedCell is an error.
        if (state == ParserState.InQuotedCell)
        {
            throw new CsvFormatException(
                "CSV error in line " + lineNumber + ", column " + column + ": Unexpected EOF.",
                lineNumber,
                column);
        }

        // This flushes a row left open when input ends before the virtual newline of its last
        // line.
        if (fields.Count > 0 || cell.Length > 0)
            this.EndCell();
        if (fields.Count > 0)
            yield return this.EndRow();
    }

    private bool IsEof { get { return line == null; } }
    /// <summary>
    /// Past the end of a line this reports '\n'. ReadLine strips line breaks, so this is the only
    /// way a line end is seen.
    /// </summary>
    private char CurrentChar => column < line.Length ? line[column] : '\n';

    void EndCell()
    {
        // Trimming also removes spaces that were inside quotes.
        fields.Add(trimCells ? cell.ToString().Trim() : cell.ToString());
        cell = new StringBuilder();
    }

    List<string> EndRow()
    {
        var resultList = fields;
        // A new list is started so that a yielded row is not changed by later parsing.
        fields = new List<string>();
        return resultList;
    }


    void Advance()
    {
        if (line == null)
        {
            throw new InvalidOperationException("Reached EOF.");
        }

        // column == line.Length is the virtual newline position. For "a,b", columns 0 to 2 are
        // characters, column 3 yields '\n', and the next Advance reads the following line.
        if (column >= line.Length)
        {
            line = textReader.ReadLine();
            column = 0;
            lineNumber++;
        }
        else
        {
            column++;
        }
    }

    /// <summary>
    /// CSVを区切ります。
    /// </summary>
    public static string[] Split(string csvRow)
    {
        return Split(csvRow, DefaultSeparatorChar, DefaultDelimiterChar);
    }

    /// <summary>
    /// CSVを区切ります。
    /// </summary>
    public static string[] Split(string csvRow, char separator, char delimiter)
    {
        if (csvRow == null)
        {
            throw new ArgumentNullException("csvRow", "CsvReader.Split: The csvRow argument must not be null.");
        }

        List<string> resultFields = null;

        using (var reader = new CsvReader(new System.IO.StringReader(csvRow), separator, delimiter))
        {
            var resultReady = false;

            using (var rows = reader.ReadRows())
            {
                while (rows.MoveNext())
                {
                    var fields = rows.Current;

                    // A second row throws. An unquoted newline in csvRow counts as a second row.
                    if (resultReady == true)
                    {
                        throw new ArgumentException(
                            "CsvReader.Split: The csvRow argument must not contain more than one CSV row.",
                            "csvRow");
                    }

                    resultFields = fields;
                    resultReady = true;
                }
            }
        }

        if (resultFields == null)
        {
            // An empty string gives zero fields, not one empty field.
            return new string[0];
        }

        return resultFields.ToArray();
    }

    #region 列挙型

    private enum ParserState
    {
        StartOfCell,
        InUnquotedCell,
        InQuotedCell,
        PendingQuote,
        Undefined,

    }

    #endregion
}

/// <summary>CSV形式のテキストを行単位で書き込みます。
/// </summary>
public class CsvWriter : System.IDisposable
{
    /// <summary>
    /// 既定の区切り文字です。
    /// </summary>
    private const char DefaultSeparatorChar = ',';

    /// <summary>
    /// 既定の囲み文字です。
    /// </summary>
    private const char DefaultDelimiterChar = '\'';

    TextWriter textWriter;

    /// <summary>
    /// このクラスのインスタンスを初期化します。
    /// </summary>
    public CsvWriter(TextWriter pTextWriter)
        : this(pTextWriter, DefaultSeparatorChar, DefaultDelimiterChar)
    {
    }

    string delimiterText;
    string escapedDelimiter;
    char separator = CsvWriter.DefaultSeparator;

    char delimiter = CsvWriter.DefaultDelimiter;

    /// <summary>
    /// このクラスのインスタンスを初期化します。
    /// </summary>
    public CsvWriter(TextWriter pTextWriter, char separator, char delimiter)
    {
        this.textWriter = pTextWriter;
        this.separator = separator;
        this.delimiter = delimiter;
        delimiterText = this.delimiter.ToString();
        // The escape is the delimiter doubled, which matches how the reader decodes a pending
        // quote.
        escapedDelimiter = delimiterText + delimiterText;
    }

    public void Dispose()
    {
        textWriter.Dispose();
    }

    public static char DefaultSeparator => DefaultSeparatorChar;
    public static char DefaultDelimiter => DefaultDelimiterChar;
    public char Separator { get => separator; set => separator = value; }

    public char Delimiter
    {
        get => delimiter;
        set
        {
            delimiter = value;
            delimiterText = delimiter.ToString();
            // delimiterText and escapedDelimiter must be kept in step with delimiter.
            escapedDelimiter = delimiterText + delimiterText;
        }
    }



    public void WriteRow(params string[] cells)
    {
        this.WriteCells(cells, true);
    }

    internal void WriteCells(string[] cells, bool newLine)
    {
        for (int i = 0; i < cells.Length; i++)
        {
            if (i > 0)
                textWriter.Write(separator);

            // Quoting is triggered only by the delimiter, the separator or '\n'. A lone '\r' or
            // leading spaces are written unquoted. A null cell throws NullReferenceException.
            if (cells[i].IndexOf(delimiter) >= 0 ||
                cells[i].IndexOf(separator) >= 0 ||
                cells[i].IndexOf('\n') >= 0)
            {
                string outputString = cells[i].Replace(delimiterText, escapedDelimiter);

                textWriter.Write(delimiter);

                textWriter.Write(outputString);

                textWriter.Write(delimiter);
            }
            else
            {
                textWriter.Write(cells[i]);
            }
        }

        if (newLine)
        {
            // The row ends with the writer's NewLine. The reader accepts any line ending that
            // ReadLine recognises.
            textWriter.WriteLine();
        }
    }

    /// <summary>
    /// Cells_to_csv_row 
    /// </summary>
    public static string ToCsvRow(params string[] cells)
    {
        return ToCsvRow(cells, DefaultSeparatorChar, DefaultDelimiterChar);
    }

    /// <summary>
    /// Cells_to_csv_row 
    /// </summary>
    public static string ToCsvRow(string[] cells, char separator, char delimiter)
    {
        var resultText = new StringBuilder();

        using (var writer = new CsvWriter(new StringWriter(resultText), separator, delimiter))
        {
            // No trailing newline is written. Disposing the StringWriter leaves resultText
            // readable.
            writer.WriteCells(cells, false);
        }

        return resultText.ToString();
    }
}

internal sealed class SpanUtil
{
    /// <summary>
    /// Reinterprets the memory of value without copying it. length counts TTo elements and must fit
    /// within the size of TFrom. The span is valid only while value is.
    /// </summary>
#if NETCOREAPP
    internal static ReadOnlySpan<TTo> AsReadOnlySpan<TFrom, TTo>(in TFrom value, int length)
        => MemoryMarshal.CreateReadOnlySpan<TTo>(
            ref Unsafe.As<TFrom, TTo>(ref Unsafe.AsRef(in value)), length);
#endif

    /// <summary>
    /// The offset counts TTo elements, not bytes. Nothing checks that it stays inside value.
    /// </summary>
    internal static ref TTo AddAs<TFrom, TTo>(ref TFrom value, int elementOffset) => ref Unsafe.Add(ref Unsafe.As<TFrom, TTo>(ref value), elementOffset);
}
