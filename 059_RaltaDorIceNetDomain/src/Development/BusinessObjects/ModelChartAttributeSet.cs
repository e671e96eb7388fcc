using System;
using RaltaDor.IceNet.Core.Model;


namespace RaltaDor.IceNet.Domain.Development.BusinessObjects
{
	// Name: ModelChartAttributeSet
	// Description: Attribute set for accessing implementation-independent model chart attributes.
	// Modification History
	// Date			Description
	// 06.11.2020	created
	public class ModelChartAttributeSet
	{
		// model chart attribute set members:
		public String Id;
		/// <summary>
		/// Same field layout as the other chart attribute sets; only the chart kind differs.
		/// </summary>
		public String Name;
		public String Description;
		public String PackageName;
		/// <summary>
		/// When false, PackageName is treated as unset even if a value is present.
		/// </summary>
		public Boolean IsPackageNameAssigned;
		public String Extension;
		public Boolean IsExtensionAssigned;


	}	// class ModelChartAttributeSet
}	// namespace RaltaDor.IceNet.Domain.Development.BusinessObjects
