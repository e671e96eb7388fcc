using System;
using RaltaDor.IceNet.Core.Model;


namespace RaltaDor.IceNet.Domain.Development.BusinessObjects
{
	// Name: ModelingPackageAttributeSet
	// Description: Attribute set for accessing implementation-independent modeling package attributes.
	// Modification History
	// Date			Description
	// 06.11.2020	created
	public class ModelingPackageAttributeSet
	{
		// modeling package attribute set members:
		public String Id;
		/// <summary>
		/// Unlike the chart sets, this has no optional fields and therefore no Assigned flags.
		/// </summary>
		public String Name;
		public String Description;


	}	// class ModelingPackageAttributeSet
}	// namespace RaltaDor.IceNet.Domain.Development.BusinessObjects
