/*
 * Exception for malformed CSV input; it carries the line and zero-based column at which CsvReader
 * found the error.
 */
using System;

namespace RaltaDor.IceNet.Domain.DX.Excel.Csv
{
	public class CsvFormatException : Exception
	{
		public CsvFormatException(string message, int line, int column) : base(message)
			{ this.Line = line; this.Column = column; }

		public int Line { get; set; }
		public int Column { get; set; }
	}
}
