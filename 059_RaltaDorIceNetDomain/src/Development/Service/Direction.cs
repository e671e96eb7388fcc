namespace RaltaDor.IceNet.Domain.Development.Service
{
    /// <summary>
    /// Association type direction enumeration
    /// </summary>
    public enum Direction
    {
        /// <summary>Corresponds development association-type direction enum value.</summary>
        From,
        /// <summary>Corresponds development association-type direction enum value.</summary>
        To
    }
}
