using System;
using System.Xml;
using RaltaDor.IceNet.Core;
using RaltaDor.IceNet.Core.Xml;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Sdk.Utils;


namespace RaltaDor.IceNet.Sdk.Xml
{
	/// <summary>
	/// Exporter class that builds the Xml representation of the instance data stored in an <see cref="IRepository"/>.
	/// </summary>
	public class XmlDataExporter : CoreImpl.Base.Xml.DataExporter
	{
		/// <summary>
		/// Initializes a new instance of the XmlDataExporter which uses the given repository.
		/// </summary>
		[Obsolete("Use XmlFactory.CreateDataExporter instead to avoid assembly linking issues.")]
		public XmlDataExporter(IRepository pRepository) : base(pRepository)
		{
		}
	}
}
