using System;
using RaltaDor.IceNet.Core.Model;


namespace RaltaDor.IceNet.Domain.Development.BusinessObjects
{
	// Name: PackageChartAttributeSet
	// Description: Attribute set for accessing implementation-independent package chart attributes.
	// Modification History
	// Date			Description
	// 06.11.2020	created
	public class PackageChartAttributeSet
	{
		// package chart attribute set members:
		public String Id;
		/// <summary>
		/// Same field layout as the other chart attribute sets.
		/// </summary>
		public String Name;
		public String Description;
		public String PackageName;
		/// <summary>
		/// Separates an unset PackageName from an empty one.
		/// </summary>
		public Boolean IsPackageNameAssigned;
		public String Extension;
		public Boolean IsExtensionAssigned;


	}	// class PackageChartAttributeSet
}	// namespace RaltaDor.IceNet.Domain.Development.BusinessObjects
