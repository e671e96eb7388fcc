using System;
using RaltaDor.IceNet.Core.Model;


namespace RaltaDor.IceNet.Domain.Development.BusinessObjects
{
	// Name: DocumentationTableAttributeRow
	// Description: Attribute row for accessing implementation-independent documentation table attributes.
	// Modification History
	// Date			Description
	// 06.11.2020	created
	public class DocumentationTableAttributeRow
	{
		// documentation table attribute row members:
		public String ItemType;
		/// <summary>
		/// One row of a documentation table. ItemType and ItemName are kept as strings, so they
		/// must use the codes and "TypeName,AttrDefName" names that DocumentableItemUtils converts.
		/// </summary>
		public Boolean IsItemTypeAssigned;
		public String ItemName;
		public Boolean IsItemNameAssigned;
		public String MarkupText;
		public Boolean IsMarkupTextAssigned;
		/// <summary>
		/// Has no Assigned flag, so null and an empty array are both possible and callers must
		/// handle both.
		/// </summary>
		public AttrValue[] AdditionalAttributes;


	}	// class DocumentationTableAttributeRow
}	// namespace RaltaDor.IceNet.Domain.Development.BusinessObjects
