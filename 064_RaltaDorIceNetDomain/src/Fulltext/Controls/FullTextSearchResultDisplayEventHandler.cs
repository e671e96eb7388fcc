/*
 * Delegate signature for handlers of full-text search result display events.
 */
namespace RaltaDor.IceNet.Domain.Fulltext.Controls
{
    public delegate void FullTextSearchResultDisplayEventHandler(object sender, FullTextSearchResultDisplayEventArgs e);
}
