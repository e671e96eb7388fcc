using System;
using System.Xml;
using System.Collections.Generic;
using RaltaDor.IceNet.Core;
using RaltaDor.IceNet.Core.Xml;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Sdk.Utils;


namespace RaltaDor.IceNet.Sdk.Xml
{
	/// <summary>
	/// Importer class that parses the Xml representation of the model and inserts/updates/deletes from/to its
	/// data into an <see cref="IRepository"/>.
	/// </summary>
	public class XmlModelImporter : IXmlModelImporter
	{
		/// <summary>
		/// Initializes a new instance of the XmlModelImporter class with the given repository as target.
		/// </summary>
		[Obsolete("Use XmlFactory.CreateModelImporter instead to avoid assembly linking issues.")]
		public XmlModelImporter(IRepository pRepository)
		{
			_Repository = pRepository;
		}

		/// <summary>
		/// Import a whole model from a given rootlevel Xml element.
		/// </summary>
		/// <param name="xeModelRoot">The xml element to import (should be a well-formed model).</param>
		public void ImportModel(XmlElement xeModelRoot)
		{
			// A single element is wrapped in a one-element array, so both overloads behave the
			// same.
			ImportModel(new XmlElement[] { xeModelRoot });
		}
		/// <summary>
		/// Import a whole model from a given rootlevel Xml collection.
		/// </summary>
		/// <param name="cnModelRootElements">The collection of xml elements to import (should be well-formed models).</param>
		public void ImportModel(ICollection<XmlElement> cnModelRootElements)
		{
			// The concrete importer is chosen on each call, so changing UseAdvancedAnalysis
			// between imports takes effect on the next import. Each import creates a new importer.
			if (_UseAdvancedAnalysis)
				_Importer =  new CoreImpl.Base.XmlModelImporter(_Repository); // no Sql* variant in the sources
			else
				_Importer =  new CoreImpl.Base.XmlModelImporter(_Repository);

			_Importer.ImportModel(cnModelRootElements);
		}

		/// <summary>
		/// Flag indicating if advanced analysis should be used.
		/// </summary>
		public bool UseAdvancedAnalysis
		{
			get { return _UseAdvancedAnalysis; }
			set { _UseAdvancedAnalysis = value; }
		}

		private IXmlModelImporter _Importer;
		private IRepository _Repository;
		private bool _UseAdvancedAnalysis;
	}
}
