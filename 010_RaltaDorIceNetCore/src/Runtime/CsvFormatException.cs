/*
 * CSV parse error carrying the failing line and column; its ErrorCode is 1000.
 */
namespace RaltaDor.IceNet.Core.Runtime;

public class CsvFormatException : IceNetException {

  public CsvFormatException(string message, int line, int column) : base(message)
  {
    Line = line;
    Column = column;
  }

  public int Line { get; set; }
  public int Column { get; set; }
}
