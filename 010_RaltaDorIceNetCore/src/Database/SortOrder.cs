/*
 * Two sort directions; Ascending is zero, so an unset value reads as Ascending.
 */
namespace RaltaDor.IceNet.Core.Database;

public enum SortOrder
{
    Ascending,
    Descending
}
