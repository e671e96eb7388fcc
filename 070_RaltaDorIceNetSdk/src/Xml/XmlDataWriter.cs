using System;
using System.Xml;
using RaltaDor.IceNet.Core;
using RaltaDor.IceNet.Core.Model;

namespace RaltaDor.IceNet.Sdk.Xml
{
	/// <summary>
	/// Class to write XML data from a repository.
	/// </summary>
	public class XmlDataWriter : CoreImpl.Base.XmlDataWriter
	{
		/// <summary>
		/// Initializes a new instance of the XmlDataWriter class.
		/// </summary>
		[Obsolete("Use XmlFactory.CreateDataWriter instead to avoid assembly linking issues.")]
		public XmlDataWriter(XmlWriter pWriter) : base(pWriter)
		{
	    }
	}
}
