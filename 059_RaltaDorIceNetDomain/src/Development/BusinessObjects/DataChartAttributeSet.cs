using System;
using RaltaDor.IceNet.Core.Model;


namespace RaltaDor.IceNet.Domain.Development.BusinessObjects
{
	// Name: DataChartAttributeSet
	// Description: Attribute set for accessing implementation-independent data chart attributes.
	// Modification History
	// Date			Description
	// 06.11.2020	created
	public class DataChartAttributeSet
	{
		// data chart attribute set members:
		public String Id;
		/// <summary>
		/// Same field layout as ChartAttributeSet; keep the two in step when either changes.
		/// </summary>
		public String Name;
		public String Description;
		public String PackageName;
		/// <summary>
		/// Tells an unset PackageName apart from an empty one.
		/// </summary>
		public Boolean IsPackageNameAssigned;
		public String Extension;
		public Boolean IsExtensionAssigned;


	}	// class DataChartAttributeSet
}	// namespace RaltaDor.IceNet.Domain.Development.BusinessObjects
