using System;

namespace RaltaDor.IceNet.Sdk.Model.AttrRanges
{
	/// <summary>
	/// a spec of a real attribute definition
	/// </summary>
	public class RealRangeSpec
	{
		/// <summary>
		/// array of values
		/// </summary>
		public Double[] m_aValues = null;
		/// <summary>
		/// array of symbols
		/// </summary>
		public RealRangeSymbol[] m_aSymbols = null;
		/// <summary>
		/// array of open intervals
		/// </summary>
		public RealRangeOpenInterval[] m_aOpenIntervals = null;
		/// <summary>
		/// array of intervals
		/// </summary>
		public RealRangeInterval[] m_aIntervals = null;
		/// <summary>
		/// array of stepped intervals
		/// </summary>
		public RealRangeStepInterval[] m_aStepIntervals = null;
	}
}
