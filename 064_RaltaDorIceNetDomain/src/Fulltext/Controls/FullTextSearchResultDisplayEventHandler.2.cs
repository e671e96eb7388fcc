/*
 * Declares the delegate signature for handlers receiving fulltext search result display events.
 */
namespace RaltaDor.IceNet.Domain.FullText.Controls
{
    public delegate void FullTextSearchResultDisplayEventHandler(object sender, FullTextSearchResultDisplayEventArgs e);
}
