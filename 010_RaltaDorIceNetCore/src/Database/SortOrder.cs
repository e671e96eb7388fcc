namespace RaltaDor.IceNet.Core.Database;

/// <summary>
/// No explicit values, so reordering changes the numbers.
/// </summary>
public enum SortOrder
{
    Ascending,
    Descending,
    // spellings of the web base (075)
    ASC = Ascending,
    DESC = Descending,
    // spelling of the product's tests (074)
    Asc = Ascending
}
