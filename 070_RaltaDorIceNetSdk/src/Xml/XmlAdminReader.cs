using System;
using System.Data.SqlTypes;
using System.Xml;
using RaltaDor.IceNet.Core.Xml;

namespace RaltaDor.IceNet.Sdk.Xml
{
	/// <summary>
	/// Class to read XML data containing Admin configuration.
	/// </summary>
	public class XmlAdminReader : global::XmlAdminReader
	{
		/// <summary>
		/// Initializes a new instance of the XmlAdminReader.
		/// </summary>
		[Obsolete("Use XmlFactory.CreateAdminReader instead to avoid assembly linking issues.")]
		public XmlAdminReader(XmlReader pReader) : base(pReader)
		{
		}
	}
}
