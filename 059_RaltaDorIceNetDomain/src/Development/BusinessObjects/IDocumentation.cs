/*
 * Documentation contract: reading and saving markup text per documentable item, and building HTML
 * or XML into a directory or as zip bytes.
 */
using RaltaDor.IceNet.Core.Model;

namespace RaltaDor.IceNet.Domain.Development.BusinessObjects
{
    /// <summary>
    /// Documentation of modeling packages and charts
    /// </summary>
    public interface IDocumentation : IDocumentationBase, IObject
    {
        /// <summary>
        /// DocumentableItemType binds to this namespace's enum, which has a Documentation value the
        /// Service enum lacks.
        /// </summary>
        string GetMarkupText( DocumentableItemType itemType, string itemName );

        void SaveMarkupText( DocumentableItemType itemType, string itemName, string markupText );

        void BuildHtml( string targetDirectory );

        byte[] BuildHtmlZip();

        void BuildXml( string targetDirectory );

        byte[] BuildXmlZip();
    }
}
