/*
 * Adds markup storage and documentation output to a documentation business object. Markup for the
 * documentation itself lives in DocumentationMarkupText. Markup for any other item lives in a
 * table attribute row keyed by the item type's XML name and the item name. Each Build method
 * creates a new DocumentationBuilder over the repository and this object, then passes it the work.
 */
using System.Collections.Generic;
using System.Net.Http;
using RaltaDor.IceNet.Core;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Model.Implementation;
using RaltaDor.IceNet.Sdk.Utils;
using RaltaDor.IceNet.Domain.Development.Documentation;

namespace RaltaDor.IceNet.Domain.Development.BusinessObjects.Implementation;

public class CDocumentationImpl: CDocumentationImplBase, IDocumentation
{
	public CDocumentationImpl(IRepository pRepository, IObjectImpl pObject) : base(pRepository, pObject)
	{
	}

	/// <summary>
	/// Returns an empty string when no row matches the item type and name, so a missing entry and
	/// empty markup look the same to the caller.
	/// </summary>
	public string GetMarkupText(DocumentableItemType itemType, string itemName)
	{
		string result = string.Empty;
		if(itemType == DocumentableItemType.Documentation)
		{
			result = DocumentationMarkupText;
		}
		else
		{
			string	itemTypeXml = DocumentableItemUtils.GetItemTypeXml(itemType);
			DocumentationTableAttributeRow? row = GetTableAttributes().Find(x => x.ItemType == itemTypeXml && x.ItemName == itemName);
			result = (row != null) ? row.MarkupText : "";
		}
		return result;
	}

	/// <summary>
	/// Finds the row for the item, or starts one from the template row with its type and name
	/// marked assigned. It then sets the markup, marks it assigned and writes the full row list
	/// back through SetTableAttributes.
	/// </summary>
	public void SaveMarkupText(DocumentableItemType itemType, string itemName, string markupText)
	{
		if(itemType == DocumentableItemType.Documentation)
		{
			DocumentationMarkupText = markupText;
		}
		else
		{
			string	itemTypeXml = DocumentableItemUtils.GetItemTypeXml(itemType);
			List<DocumentationTableAttributeRow> rows = GetTableAttributes();
			DocumentationTableAttributeRow? row = rows.Find(x => x.ItemType == itemTypeXml && x.ItemName == itemName);
			if(row == null)
			{
				row = GetTableAttributesTemplateRow();
				row.ItemType = DocumentableItemUtils.GetItemTypeXml(itemType);
				row.ItemName = itemName;
				row.IsItemTypeAssigned = true;
				row.IsItemNameAssigned = true;
				rows.Add(row);
			}
			row.MarkupText = markupText;
			row.IsMarkupTextAssigned = true;
			SetTableAttributes(rows);
		}
	}

	public void BuildHtml(string targetDirectory)
	{
		DocumentationBuilder builder = new DocumentationBuilder(Repository, this as IDocumentation);
		builder.BuildDocumentationHtml(targetDirectory);
	}

	/// <summary>
	/// Returns the zip bytes produced by the builder, instead of writing to a target directory as
	/// BuildHtml does.
	/// </summary>
	public byte[] BuildHtmlZip()
	{
		DocumentationBuilder builder = new DocumentationBuilder(Repository, this as IDocumentation);
		byte[] zip = builder.BuildDocumentationHtmlZip();
		return zip;
	}

	public void BuildXml(string targetDirectory)
	{
		DocumentationBuilder builder = new DocumentationBuilder(Repository, this as IDocumentation);
		builder.BuildDocumentationXml(targetDirectory);
	}

	public byte[] BuildXmlZip()
	{
		DocumentationBuilder builder = new DocumentationBuilder(Repository, this as IDocumentation);
		byte[] zip = builder.BuildDocumentationXmlZip();
		return zip;
	}

}
