using System;

namespace RaltaDor.IceNet.Sdk.Model.AttrRanges
{
	/// <summary>
	/// a spec of a string attribute definition
	/// </summary>
	public class StringRangeSpec
	{
		/// <summary>
		/// defines fuzzy multi line text (alphanumeric chars and zero bytes)
		/// </summary>
		public Boolean m_isMultilineText = false;

		/// <summary>
		/// format spec
		/// </summary>
		public String m_formatSpec = null;

		/// <summary>
		/// regex spec
		/// </summary>
		public String m_regexSpec = null;

		/// <summary>
		/// array of allowed values
		/// </summary>
		public String[] m_aValues = null;
	}
}
