using System;
using System.Dynamic;
using System.Linq;
using RaltaDor.IceNet.Core.Model;

namespace RaltaDor.IceNet.Domain.Development.BusinessObjects
{
	/// <summary>
	/// Maps documentable items (packages, types and attribute definitions) between ids, display
	/// names, URL parameter codes and XML element names. Every mapping throws ApplicationException
	/// for a type or code it does not list, so a new item type must be added to all six switches.
	/// </summary>
	public static class DocumentableItemUtils
	{
		// delimiter between the type name and the attribute definition name
		internal const char ItemNameDelimiter = ',';

		// Name: DocumentableItemUtils.GetItemName
		// Description: Retrieves the name of the documentable item referenced by item type and id.
		// Modification History
		// Date			Description
		// 18.12.2018	created
		public static string GetItemName(IRepository pRepository, DocumentableItemType itemType, string itemId)
		{
			// The empty default is never returned: every listed case assigns a name and every
			// other value throws.
			string result = String.Empty;
			switch (itemType)
			{
				case DocumentableItemType.Package:
					// Lookups are by id. A missing item surfaces as whatever the repository call
					// does, because there is no check here.
					result = pRepository.GetPackageById(itemId).Name;
					break;
				case DocumentableItemType.AttrType:
					result = pRepository.GetAttrTypeById(itemId).Name;
					break;
				case DocumentableItemType.ObjType:
					result = pRepository.GetObjTypeById(itemId).Name;
					break;
				case DocumentableItemType.RelType:
					result = pRepository.GetRelTypeById(itemId).Name;
					break;
				case DocumentableItemType.ObjAttrDef:
					// Attribute definition names are qualified by their declaring type, for
					// example type "Order" and attribute "Total" give "Order,Total". GetItemId
					// splits on the same delimiter, so the two methods must stay in step.
					result = pRepository.GetObjAttrDefById(itemId).ObjType.Name + ItemNameDelimiter + pRepository.GetObjAttrDefById(itemId).Name;
					break;
				case DocumentableItemType.RelAttrDef:
					// Same "TypeName,AttrDefName" form as for object attribute definitions, using
					// the relationship type's name.
					result = pRepository.GetRelAttrDefById(itemId).RelType.Name + ItemNameDelimiter + pRepository.GetRelAttrDefById(itemId).Name;
					break;
				default:
					// An unknown enum value is rejected rather than mapped to an empty name.
					throw new System.ApplicationException("DocumentableItemUtils.GetItemName(): invalid item type");
			}
			return result;
		}   // GetItemName

		// Name: DocumentableItemUtils.GetItemId
		// Description: Retrieves the id of the documentable item referenced by item type and name.
		// Modification History
		// Date			Description
		// 18.12.2018	created
		public static string GetItemId(IRepository pRepository, DocumentableItemType itemType, string itemName)
		{
			// Inverse of GetItemName: the name must be in the form GetItemName produces for the
			// same item type.
			string result = String.Empty;
			string[] splitResult = null;
			switch (itemType)
			{
				case DocumentableItemType.Package:
					result = pRepository.GetPackageByName(itemName).Id;
					break;
				case DocumentableItemType.AttrType:
					result = pRepository.GetAttrTypeByName(itemName).Id;
					break;
				case DocumentableItemType.ObjType:
					result = pRepository.GetObjTypeByName(itemName).Id;
					break;
				case DocumentableItemType.RelType:
					result = pRepository.GetRelTypeByName(itemName).Id;
					break;
				case DocumentableItemType.ObjAttrDef:
					// The name must contain the delimiter: element 0 is the type name and element
					// 1 the attribute definition name. A name without a comma leaves no element 1,
					// and indexing it throws. A type or attribute name containing a comma splits
					// at the first comma, so it does not round-trip.
					splitResult = itemName.Split(ItemNameDelimiter);
					// The attribute definition is resolved through its declaring type, so the same
					// attribute name under different types gives different ids.
					result = pRepository.GetObjTypeByName(splitResult[0]).GetAttrDefByName(splitResult[1]).Id;
					break;
				case DocumentableItemType.RelAttrDef:
					// Same "TypeName,AttrDefName" parsing as for object attribute definitions,
					// resolved through the relationship type.
					splitResult = itemName.Split(ItemNameDelimiter);
					result = pRepository.GetRelTypeByName(splitResult[0]).GetAttrDefByName(splitResult[1]).Id;
					break;
				default:
					throw new System.ApplicationException("DocumentableItemId.GetItemName(): invalid item type");
			}
			return result;
		}   // GetItemId 
		
		// Name: DocumentableItemUtils.GetItemTypeUrlParam
		// Description: Retrieves the documentable item type as a url paramater value.
		// Modification History
		// Date			Description
		// 13.01.2020	created
		public static string GetItemTypeUrlParam(DocumentableItemType itemType)
		{
			// These three-letter codes appear in URLs and must match GetItemTypeFromUrlParam
			// exactly, case included.
			string result = String.Empty;
			switch (itemType)
			{
				// Changing a code here breaks URLs already issued unless the inverse mapping still
				// accepts the old code.
				case DocumentableItemType.Package:
					result = "pck";
					break;
				case DocumentableItemType.AttrType:
					result = "atp";
					break;
				case DocumentableItemType.ObjType:
					result = "otp";
					break;
				case DocumentableItemType.RelType:
					result = "rtp";
					break;
				case DocumentableItemType.ObjAttrDef:
					result = "oad";
					break;
				case DocumentableItemType.RelAttrDef:
					result = "rad";
					break;
				default:
					throw new System.ApplicationException("DocumentableItemUtils.GetItemTypeUrlParam(): invalid item type");
			}
			return result;
		}   // GetItemTypeUrlParam 

		// Name: DocumentableItemUtils.GetItemTypeFromUrlParam
		// Description: Retrieves the documentable item type from a url paramater value.
		// Modification History
		// Date			Description
		// 13.01.2020	created
		public static DocumentableItemType GetItemTypeFromUrlParam(string urlParam)
		{
			// The Package initial value never reaches the caller: unknown codes throw instead of
			// defaulting.
			DocumentableItemType result = DocumentableItemType.Package;
			// The string switch is ordinal and case-sensitive, so "PCK" is rejected. A null code
			// falls to the default case and throws.
			switch (urlParam)
			{
				case "pck":
					result = DocumentableItemType.Package;
					break;
				case "atp":
					result = DocumentableItemType.AttrType;
					break;
				case "otp":
					result = DocumentableItemType.ObjType;
					break;
				case "rtp":
					result = DocumentableItemType.RelType;
					break;
				case "oad":
					result = DocumentableItemType.ObjAttrDef;
					break;
				case "rad":
					result = DocumentableItemType.RelAttrDef;
					break;
				default:
					throw new System.ApplicationException("DocumentableItemUtils.GetItemTypeFromUrlParam(): invalid item type");
			}
			return result;
		}   // GetItemTypeFromUrlParam 

		// Name: DocumentableItemUtils.GetItemTypeXml
		// Description: Retrieves the documentable item type as Xml element name.
		// Modification History
		// Date			Description
		// 13.01.2020	created
		public static string GetItemTypeXml(DocumentableItemType itemType)
		{
			// Element names equal the enum member names; GetItemTypeFromXml depends on this exact
			// spelling.
			string result = String.Empty;
			switch (itemType)
			{
				case DocumentableItemType.Package:
					result = "Package";
					break;
				case DocumentableItemType.AttrType:
					result = "AttrType";
					break;
				case DocumentableItemType.ObjType:
					result = "ObjType";
					break;
				case DocumentableItemType.RelType:
					result = "RelType";
					break;
				case DocumentableItemType.ObjAttrDef:
					result = "ObjAttrDef";
					break;
				case DocumentableItemType.RelAttrDef:
					result = "RelAttrDef";
					break;
				default:
					throw new System.ApplicationException("DocumentableItemUtils.GetItemTypeXml(): invalid item type");
			}
			return result;
		} // GetItemTypeXml
		
		// Name: DocumentableItemUtils.GetItemTypeFromXml
		// Description: Retrieves the documentable item type from Xml element name.
		// Modification History
		// Date			Description
		// 13.01.2020	created
		public static DocumentableItemType GetItemTypeFromXml(string urlParam)
		{
			// The parameter holds an XML element name, not a URL code. Unknown names throw instead
			// of defaulting to Package.
			DocumentableItemType result = DocumentableItemType.Package;
			switch (urlParam)
			{
				case "Package":
					result = DocumentableItemType.Package;
					break;
				case "AttrType":
					result = DocumentableItemType.AttrType;
					break;
				case "ObjType":
					result = DocumentableItemType.ObjType;
					break;
				case "RelType":
					result = DocumentableItemType.RelType;
					break;
				case "ObjAttrDef":
					result = DocumentableItemType.ObjAttrDef;
					break;
				case "RelAttrDef":
					result = DocumentableItemType.RelAttrDef;
					break;
				default:
					throw new System.ApplicationException("DocumentableItemUtils.GetItemTypeFromXml(): invalid item type");
			}
			return result;
		}   // GetItemTypeFromXml
	}   // class DocumentableItemUtils
}   // namespace RaltaDor.IceNet.Domain.Development.BusinessObjects
