using System;
using RaltaDor.IceNet.Core.Model;


namespace RaltaDor.IceNet.Domain.Development.BusinessObjects
{
	// Name: ChartAttributeSet
	// Description: Attribute set for accessing implementation-independent chart attributes.
	// Modification History
	// Date			Description
	// 06.11.2020	created
	public class ChartAttributeSet
	{
		// chart attribute set members:
		public String Id;
		/// <summary>
		/// Plain data holder with no validation. Each Is...Assigned flag tells whether its value
		/// was actually set, so that an empty string can be told apart from "not given".
		/// </summary>
		public String Name;
		public String Description;
		public String PackageName;
		/// <summary>
		/// Only meaningful together with PackageName: when false, PackageName is treated as absent
		/// whatever it holds.
		/// </summary>
		public Boolean IsPackageNameAssigned;
		public String Extension;
		public Boolean IsExtensionAssigned;


	}	// class ChartAttributeSet
}	// namespace RaltaDor.IceNet.Domain.Development.BusinessObjects
