using System;
using RaltaDor.IceNet.Core.Model;


namespace RaltaDor.IceNet.Domain.Development.BusinessObjects
{
	// Name: DocumentationAttributeSet
	// Description: Attribute set for accessing implementation-independent documentation attributes.
	// Modification History
	// Date			Description
	// 06.11.2020	created
	public class DocumentationAttributeSet
	{
		// documentation attribute set members:
		public String Id;
		/// <summary>
		/// Id, Name and Description have no Assigned flag; every other value is paired with one
		/// that says whether it was set.
		/// </summary>
		public String Name;
		public String Description;
		public String PublishingPath;
		public Boolean IsPublishingPathAssigned;
		public String Author;
		public Boolean IsAuthorAssigned;
		public String Company;
		public Boolean IsCompanyAssigned;
		public String Version;
		public Boolean IsVersionAssigned;
		/// <summary>
		/// The documentation body as markup text. Its flag separates "no text given" from an
		/// intentionally empty body.
		/// </summary>
		public String DocumentationMarkupText;
		public Boolean IsDocumentationMarkupTextAssigned;
		/// <summary>
		/// Header and footer texts follow the same value-plus-flag rule as the other optional
		/// fields.
		/// </summary>
		public String HeaderText;
		public Boolean IsHeaderTextAssigned;
		public String FooterText;
		public Boolean IsFooterTextAssigned;


	}	// class DocumentationAttributeSet
}	// namespace RaltaDor.IceNet.Domain.Development.BusinessObjects
