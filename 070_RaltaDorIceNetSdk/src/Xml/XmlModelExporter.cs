using System;
using System.Xml;
using RaltaDor.IceNet.Core.Xml;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Sdk.Utils;

namespace RaltaDor.IceNet.Sdk.Xml
{
	/// <summary>
	/// Exporter class that builds the Xml representation of the model stored in an <see 
	/// cref="IRepository"/>.
	/// </summary>
	public class XmlModelExporter : CoreImpl.Base.XmlModelExporter
	{
		/// <summary>
		/// Initializes a new instance of the XmlModelExporter which uses the given repository.
		/// </summary>
		[Obsolete("Use XmlFactory.CreateModelExporter instead to avoid assembly linking issues.")]
		public XmlModelExporter(IRepository pRepository) : base(pRepository)
		{
		}
	}
}
