/*
 * Parses CSV text from a TextReader into rows of string cells, one list per row, using a state
 * machine that handles one character at a time. Input is read a line at a time with ReadLine. The
 * end of each line is shown to the state machine as a '\n', so a cell wrapped in the delimiter may
 * span several lines and keeps a '\n' at each break. The cell being built and the row being
 * collected are instance fields that AppendCell and FinishRow hand off and reset, so a reader can
 * be enumerated only once. Split wraps a string in a reader to parse exactly one row.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;

namespace RaltaDor.IceNet.Domain.DX.Excel.Csv
{
	public class CsvReader : IDisposable
	{
		/// <summary>
		/// Owned by this reader: Dispose disposes it.
		/// </summary>
		TextReader m_pReader;
		List<string> m_ltRow = new List<string>();
		StringBuilder m_sbCell = new StringBuilder();
		State m_state;
		/// <summary>
		/// Zero-based index into m_line; a value equal to m_line.Length means the end-of-line
		/// character is current.
		/// </summary>
		int m_pos;
		/// <summary>
		/// Starts empty so that the first Next finds m_pos at the end and reads the first line; it
		/// becomes null when ReadLine reports the end of input.
		/// </summary>
		string m_line = "";
		/// <summary>
		/// One-based number of the line held in m_line; it is used only in error messages.
		/// </summary>
		int m_lineCount;

		const char c_defaultSeparator = ',';
		/// <summary>
		/// Quoting character; inside a quoted cell, a doubled delimiter stands for one literal
		/// delimiter.
		/// </summary>
		const char c_defaultDelimiter = '\'';
		char m_separator = c_defaultSeparator;
		char m_delimiter = c_defaultDelimiter;
		/// <summary>
		/// When set, AppendCell trims whitespace from every cell, quoted cells included.
		/// </summary>
		bool m_trimCells;

		public CsvReader(TextReader pTextReader)
			: this(pTextReader, c_defaultSeparator, c_defaultDelimiter)
		{
		}

		public CsvReader(TextReader pTextReader, char separator, char delimiter)
		{
			m_pReader = pTextReader;
			m_separator = separator;
			m_delimiter = delimiter;
		}


		public void Dispose()
		{
			m_pReader.Dispose();
		}

		public static char DefaultSeparator { get { return c_defaultSeparator; } }
		public static char DefaultDelimiter { get { return c_defaultDelimiter; } }

		public char Separator { get { return m_separator; } set { m_separator = value; } }
		public char Delimiter { get { return m_delimiter; } set { m_delimiter = value; } }
		public bool TrimCells { get { return m_trimCells; } set { m_trimCells = value; } }

		/// <summary>
		/// Iterator over the rows, driven by foreach; each pass handles Current and then calls
		/// Next. Example with the defaults: for the line a,'b''c', the a moves to Inside and the
		/// separator closes that cell. The quote enters InsideQuote, and the doubled quote appends
		/// one quote by way of QuotePending. The end of line in QuotePending then yields [a, b'c].
		/// A second enumeration of the same reader throws, because Next fails once m_line is null.
		/// </summary>
		public IEnumerator<List<string>> GetEnumerator()
		{
			this.Next();	// Read first line.

			while (!this.IsEof)
			{
				// The break after the switch always leaves this loop, so each outer iteration
				// handles exactly one character.
				for (; ; )
				{
					switch (m_state)
					{
						case State.Start:
							// A separator at the start of a cell closes an empty cell, so a,,b
							// yields an empty middle string.
							if (this.Current == m_separator)
							{
								AppendCell();
								m_state = State.Start;
							}
							else if (this.Current == m_delimiter)
							{
								m_state = State.InsideQuote;
							}
							else if (this.Current == '\n')
							{
								// An empty line arrives here at once and yields a row holding one
								// empty cell.
								AppendCell();
								// Execution resumes here, and the state is reset, only when the
								// caller asks for the next row.
								yield return FinishRow();
								m_state = State.Start;
							}
							else
							{
								m_sbCell.Append(this.Current);
								m_state = State.Inside;
							}
							break;

						case State.Inside:
							if (this.Current == m_separator)
							{
								AppendCell();
								m_state = State.Start;
							}
							else if (this.Current == m_delimiter)
							{
								// A delimiter is accepted only as the first character of a cell,
								// so a'b fails here.
								throw new CsvFormatException("CSV error in line " + m_lineCount + ", " +
									"column " + m_pos + ": delimiter inside cell.", m_lineCount, m_pos);
							}
							else if (this.Current == '\n')
							{
								AppendCell();
								yield return FinishRow();
								m_state = State.Start;
							}
							else
							{
								m_sbCell.Append(this.Current);
								m_state = State.Inside;
							}
							break;

						case State.InsideQuote:

							if (this.Current == m_separator)
							{
								m_sbCell.Append(this.Current);
								m_state = State.InsideQuote;
							}
							else if (this.Current == m_delimiter)
							{
								// Whether this quote closes the cell or starts a doubled pair
								// depends on the next character.
								m_state = State.QuotePending;
							}
							else if (this.Current == '\n')
							{
								// Allow line breaks inside quotes.
								m_sbCell.Append(this.Current);
								m_state = State.InsideQuote;
							}
							else
							{
								m_sbCell.Append(this.Current);
								m_state = State.InsideQuote;
							}
							break;

						case State.QuotePending:

							// This state occurs when in InsideQuote we've seen a 
							// delimiter but the next character hasn't been read
							// yet.

							if (this.Current == m_separator)
							{
								AppendCell();
								m_state = State.Start;
							}
							else if (this.Current == m_delimiter)
							{
								// Escaped delimiter.
								m_sbCell.Append(m_delimiter);
								m_state = State.InsideQuote;
							}
							else if (this.Current == '\n')
							{
								AppendCell();
								yield return FinishRow();
								m_state = State.Start;
							}
							else
							{							
								// Only a separator, another delimiter or the end of line may
								// follow a closing quote, so 'a'b fails here.
								throw new CsvFormatException("CSV error in line " + m_lineCount + ", " +
									"column " + m_pos + ": " + "character following pending quote.",
									m_lineCount, m_pos);
							}
							break;

					}

					break;
				}

				// At the end of a line this reads the next line, which may set m_line to null and
				// end the outer loop.
				this.Next();
			}

			// An open quote at end of input means the closing delimiter never came; the reported
			// line is one past the last real line, because the null read was also counted.
			if (this.m_state == State.InsideQuote)
			{
				// This may only be reached at EOF.
				throw new CsvFormatException("CSV error in line " + m_lineCount + ", column " + m_pos + ": Unexpected EOF.",
					m_lineCount, m_pos);
			}

			if (m_ltRow.Count > 0 || m_sbCell.Length > 0)
			{
				AppendCell();
			}

			if (m_ltRow.Count > 0)
			{
				yield return FinishRow();
			}
		}

		/// <summary>
		/// Moves the collected text into the current row and starts a fresh builder for the next
		/// cell.
		/// </summary>
		void AppendCell()
		{
			m_ltRow.Add(this.m_trimCells ?
				m_sbCell.ToString().Trim() : m_sbCell.ToString());
			m_sbCell = new StringBuilder();
		}

		/// <summary>
		/// Hands the row list to the caller and replaces it, so later parsing does not alter a list
		/// that has already been yielded.
		/// </summary>
		List<string> FinishRow()
		{
			List<string> result = m_ltRow;
			m_ltRow = new List<string>();
			return result;
		}

		bool IsEof
		{
			get
			{
				return m_line == null;
			}
		}

		/// <summary>
		/// Returns '\n' when m_pos equals m_line.Length, so every line, the last one included, ends
		/// with an end of line.
		/// </summary>
		char Current
		{
			get
			{
				if (m_pos < m_line.Length)
					return m_line[m_pos];
				else
					return '\n';	// Assume EOF == EOL.
			}
		}

		/// <summary>
		/// Advances by one character; at the end of a line it loads the next line instead and
		/// resets m_pos to 0.
		/// </summary>
		void Next()
		{
			if (m_line == null)
			{
				throw new InvalidOperationException("Reached EOF.");
			}

			if (m_pos >= m_line.Length)
			{
				m_line = m_pReader.ReadLine();
				m_pos = 0;
				m_lineCount++;
				return;
			}

			m_pos++;
		}

		enum State
		{
			Start,
			Inside,
			InsideQuote,
			QuotePending,
			End
		}

		public static string[] Split(string csvRow)
		{
			return Split(csvRow, c_defaultSeparator, c_defaultDelimiter);
		}

		/// <summary>
		/// Parses csvRow as a single row; a quoted cell may contain line breaks. Example: a,'b,c'
		/// gives [a, b,c]. An empty string gives an empty array because no line is read. A second
		/// row throws ArgumentException as soon as it is produced.
		/// </summary>
		public static string[] Split(string csvRow, char separator, char delimiter)
		{
			if (csvRow == null)
			{
				throw new ArgumentNullException("CsvReader.Split: The csvRow argument " +
					"must not be null.", "csvRow");
			}

			List<string> result = null;
			using (CsvReader reader = new CsvReader(new StringReader(csvRow), separator, delimiter))
			{
				bool hadResult = false;
				foreach (List<string> row in reader)
				{
					if (hadResult)
					{
						throw new ArgumentException("CsvReader.Split: The csvRow argument " +
							"must not contain more than one CSV row.", "csvRow");
					}

					result = row;
					hadResult = true;
				}
			}

			if (result == null)
				return new string[0];
			return result.ToArray();
		}
	}
}
