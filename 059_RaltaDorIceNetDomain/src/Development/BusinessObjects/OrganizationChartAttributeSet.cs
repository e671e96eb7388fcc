using System;
using RaltaDor.IceNet.Core.Model;


namespace RaltaDor.IceNet.Domain.Development.BusinessObjects
{
	// Name: OrganizationChartAttributeSet
	// Description: Attribute set for accessing implementation-independent organization chart attributes.
	// Modification History
	// Date			Description
	// 06.11.2020	created
	public class OrganizationChartAttributeSet
	{
		// organization chart attribute set members:
		public String Id;
		/// <summary>
		/// Same field layout as the other chart attribute sets, with PackageName and Extension each
		/// paired with its Assigned flag.
		/// </summary>
		public String Name;
		public String Description;
		public String PackageName;
		/// <summary>
		/// Tells an unset PackageName apart from an empty string.
		/// </summary>
		public Boolean IsPackageNameAssigned;
		public String Extension;
		public Boolean IsExtensionAssigned;


	}	// class OrganizationChartAttributeSet
}	// namespace RaltaDor.IceNet.Domain.Development.BusinessObjects
