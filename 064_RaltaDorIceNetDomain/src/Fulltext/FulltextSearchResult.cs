/*
 * One search hit: the indexed item and its preview XML text.
 */
namespace RaltaDor.IceNet.Domain.Fulltext
{
    public class FulltextSearchResult
    {
        public FulltextIndexItem Item { get; set; }
        public string PreviewXml { get; set; }
    }
}
