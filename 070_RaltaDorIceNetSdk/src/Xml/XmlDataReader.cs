using System;
using System.Xml;
using RaltaDor.IceNet.Core.Xml;

namespace RaltaDor.IceNet.Sdk.Xml
{
	/// <summary>
	/// Class to read XML data into a repository.
	/// </summary>
    public class XmlDataReader : global::XmlDataReader, IXmlDataReader
    {
		/// <summary>
		/// Initializes a new instance of the <see cref="XmlDataReader"/> class.
		/// </summary>
		[Obsolete("Use XmlFactory.CreateDataReader instead to avoid assembly linking issues.")]
        public XmlDataReader(XmlReader pReader) : base(pReader)
        {
        }
    }
}
