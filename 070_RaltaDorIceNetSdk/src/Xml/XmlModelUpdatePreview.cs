using System;
using System.Collections.Generic;
using System.Xml;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Xml;


namespace RaltaDor.IceNet.Sdk.Xml
{
	/// <summary>
	/// Updater class that parses the Xml representation of the model and displays the results that would
	/// be saved to the given repository.
	/// The model is assumed to be syntactically valid.
	/// </summary>
	/// <remarks>
	/// For the delta update, the model definition must always include all child elements and
	/// all attributes that should exist in the same model at the same level of subordination.
	/// I.e. it may be necessary to start at the hierarchy root level even if only a small part of
	/// it is targeted for the update.
	/// </remarks>
	public class XmlModelUpdatePreview : IXmlModelUpdatePreview
	{
		/// <summary>
		/// Update the model with the Xml definition in the given element.
		/// </summary>
		/// <param name="xeModelRoot">The xml element to update the model with.</param>
		public void UpdateModel(XmlElement xeModelRoot)
		{
			UpdateModel(new XmlElement[] {xeModelRoot});
		}
		/// <summary>
		/// Update the model with the Xml definition in the given elements.
		/// </summary>
		/// <param name="cnModelRootElements">The xml element collection to update the model with.</param>
		public void UpdateModel(ICollection<XmlElement> cnModelRootElements)
		{
			// A new preview is created on every call, so Result reflects only the most recent
			// UpdateModel call.
			if (_UseAdvancedAnalysis)
			{
				_Updater =  new CoreImpl.Base.XmlModelUpdatePreview(_Repository); // no Sql* variant: UseAdvancedAnalysis is set below
			}
			else
			{
				_Updater =  new CoreImpl.Base.XmlModelUpdatePreview(_Repository);
			}

			// Flags are copied at call time; changing them afterwards has no effect on a preview
			// that has already run.
			_Updater.AllowAttributeTravel = _AllowAttributeTravel;
			_Updater.AllowMainTypeTravel = _AllowMainTypeTravel;
			_Updater.AllowPackageSorting = _AllowPackageSorting;
			_Updater.UseAdvancedAnalysis = _UseAdvancedAnalysis;
			_Updater.UpdateModel(cnModelRootElements);
		}

		/// <summary>
		/// Gets the update results to be saved to the given repository.
		/// </summary>
		public ICollection<ModelUpdatePreviewResultItem> Result
		{
			get
			{
				// Result is null until UpdateModel has been called at least once.
				if (_Updater == null)
				{
					return null;
				}
				return _Updater.Result;
			}
		}

		/// <summary>
		/// Flag indicating if enhanced analysis should be used.
		/// </summary>
		public bool UseAdvancedAnalysis
		{
			get { return _UseAdvancedAnalysis; }
			set { _UseAdvancedAnalysis = value; }
		}

		/// <summary>
		/// Flag indicating if attributes may be moved in the hierarchy during the analysis.
		/// </summary>
		public bool AllowAttributeTravel
		{
			get { return _AllowAttributeTravel; }
			set { _AllowAttributeTravel = value; }
		}

		/// <summary>
		/// Flag indicating if main types may be moved in the hierarchy during the analysis.
		/// </summary>
		public bool AllowMainTypeTravel
		{
			get { return _AllowMainTypeTravel; }
			set { _AllowMainTypeTravel = value; }
		}

		/// <summary>
		/// Flag indicating if packages may be reordered or moved in the hierarchy during the analysis.
		/// </summary>
		public bool AllowPackageSorting
		{
			get { return _AllowPackageSorting; }
			set { _AllowPackageSorting = value; }
		}


		/// <summary>
		/// Initializes a new instance of the XmlModelUpdatePreview class with the given repository as target.
		/// </summary>
		[Obsolete("Use XmlFactory.CreateModelUpdatePreview instead to avoid assembly linking issues.")]
		public XmlModelUpdatePreview(IRepository pRepository)
		{
			_Repository = pRepository;
		}

		private IXmlModelUpdatePreview _Updater;
		private IRepository _Repository;
		private bool _UseAdvancedAnalysis;
		private bool _AllowAttributeTravel;
		private bool _AllowMainTypeTravel;
		private bool _AllowPackageSorting;

	}
}
