/*
 * Holds an integer range description as five public arrays: single values, symbols and three kinds
 * of interval, with no behaviour of its own.
 */
namespace RaltaDor.IceNet.Sdk.Model.AttrRanges
{
  // ******************************************************************************************************************
  public class IntegerRangeSpec
  {
    public long[] m_aValues;
    public IntegerRangeSymbol[] m_aSymbols;
    public IntegerRangeOpenInterval[] m_aOpenIntervals;
    public IntegerRangeInterval[] m_aIntervals;
    public IntegerRangeStepInterval[] m_aStepIntervals;
	}
}
