/*
 * One search hit: the item rebuilt from stored fields, plus a highlighted XML preview when one was
 * requested.
 */
namespace RaltaDor.IceNet.Domain.Fulltext.Engine.Service.Datatypes
{
    public class FulltextSearchResult
    {
        public FulltextIndexItem Item { get; set; }
        public string PreviewXml { get; set; }
    }
}
