namespace RaltaDor.IceNet.CoreImpl.Database.Sql.Parameters
{
    /// <summary>
    /// Define the sort direction of a view column
    /// </summary>
    public enum SortDirection
    {
        /// <summary>
        /// Sort ascending
        /// </summary>
        Ascending,

        /// <summary>
        /// Sort descending
        /// </summary>
        Descending
    }
}
