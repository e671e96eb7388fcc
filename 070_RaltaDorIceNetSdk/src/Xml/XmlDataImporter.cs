using System;
using RaltaDor.IceNet.Core;
using RaltaDor.IceNet.Core.Xml;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Sdk.Utils;


namespace RaltaDor.IceNet.Sdk.Xml
{
	/// <summary>
	/// Importer class that parses the Xml representation of the instance data and inserts/updates/deletes this
	/// information from/into an <see cref="IRepository"/>.
	/// </summary>
	public class XmlDataImporter : CoreImpl.Base.DataImporter
	{
		/// <summary>
		/// Initializes a new instance of the XmlDataImporter class with the given repository as target.
		/// </summary>
		[Obsolete("Use XmlFactory.CreateDataImporter instead to avoid assembly linking issues.")]
		public XmlDataImporter(IRepository pRepository) : base(pRepository)
		{
		}
	}
}
