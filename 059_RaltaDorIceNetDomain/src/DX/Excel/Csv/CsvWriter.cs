/*
 * Writes rows of string cells to a TextWriter as CSV, in the format that CsvReader parses. A cell
 * is wrapped in the delimiter only when it contains the delimiter, the separator or '\n', and each
 * delimiter inside it is doubled. Join runs the same writer over a StringBuilder, without a
 * trailing newline, to build one row as a string.
 */
using System;
using System.Text;
using System.IO;

namespace RaltaDor.IceNet.Domain.DX.Excel.Csv
{
	public class CsvWriter : IDisposable
	{
		TextWriter m_pWriter;
		const char c_defaultSeparator = ',';
		const char c_defaultDelimiter = '\'';
		char m_separator = c_defaultSeparator;
		char m_delimiter = c_defaultDelimiter;
		/// <summary>
		/// Cached delimiter strings for Replace; the constructor and the Delimiter setter rebuild
		/// both so they match m_delimiter.
		/// </summary>
		string m_delimString;
		string m_delimStringEscaped;


		public CsvWriter(TextWriter pTextWriter)
			: this(pTextWriter, c_defaultSeparator, c_defaultDelimiter)
		{
		}

		public CsvWriter(TextWriter pTextWriter, char separator, char delimiter)
		{
			m_pWriter = pTextWriter;
			m_separator = separator;
			m_delimiter = delimiter;
			m_delimString = m_delimiter.ToString();
			m_delimStringEscaped = m_delimString + m_delimString;
		}

		public void Dispose()
		{
			m_pWriter.Dispose();
		}

		public static char DefaultSeparator { get { return c_defaultSeparator; } }
		public static char DefaultDelimiter { get { return c_defaultDelimiter; } }

		public char Separator
		{
			get
			{
				return m_separator;
			}

			set
			{
				m_separator = value;
			}
		}

		public char Delimiter
		{
			get
			{
				return m_delimiter;
			}

			set
			{
				m_delimiter = value;
				m_delimString = m_delimiter.ToString();
				m_delimStringEscaped = m_delimString + m_delimString;
			}
		}

		public void WriteLine(params string[] cells)
		{
			WriteLine(cells, true);
		}

		/// <summary>
		/// Every cell must be non-null because IndexOf is called on it. Example with the defaults:
		/// the cells it's and x,y produce 'it''s','x,y'.
		/// </summary>
		internal void WriteLine(string[] cells, bool writeTrailingNewline)
		{
			for (int i = 0; i < cells.Length; i++)
			{
				if (i > 0)
				{
					m_pWriter.Write(m_separator);
				}

				if (cells[i].IndexOf(m_delimiter) >= 0 ||
					cells[i].IndexOf(m_separator) >= 0 ||
					cells[i].IndexOf('\n') >= 0)
				{
					// Quote needed.

					string csvCell = cells[i].Replace(m_delimString, m_delimStringEscaped);
					m_pWriter.Write(m_delimiter);
					m_pWriter.Write(csvCell);
					m_pWriter.Write(m_delimiter);
				}
				else
				{
					// Quote not necessary.
					m_pWriter.Write(cells[i]);
				}
			}

			if (writeTrailingNewline)
			{
				this.m_pWriter.WriteLine();
			}
		}

		public static string Join(params string[] cells)
		{
			return Join(cells, c_defaultSeparator, c_defaultDelimiter);
		}

		public static string Join(string[] cells, char separator, char delimiter)
		{
			StringBuilder sb = new StringBuilder();
			// Disposing the StringWriter leaves sb readable, so the text is taken after the using
			// block.
			using (CsvWriter writer = new CsvWriter(new StringWriter(sb), separator, delimiter))
			{
				writer.WriteLine(cells, false);
			}
			return sb.ToString();
		}
	}
}
