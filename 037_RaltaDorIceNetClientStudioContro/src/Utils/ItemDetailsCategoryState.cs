/*
 * Internal state of an item details category: collapsed by default, or expanded.
 */
namespace RaltaDor.IceNet.Client.Studio.Controls.Utils
{
    internal enum ItemDetailsCategoryState
    {
        Collapsed,
        Expanded
    }
}
