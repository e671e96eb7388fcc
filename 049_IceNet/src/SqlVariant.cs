/*
 * Declares an int-backed enum with two named values.
 */
using Microsoft.Data.SqlClient;

public enum SqlVariant : int
{
    /// <summary>
    /// Being zero, this is what default(SqlVariant) yields.
    /// </summary>
    Default = 0,
    Alternate = 1,
}
