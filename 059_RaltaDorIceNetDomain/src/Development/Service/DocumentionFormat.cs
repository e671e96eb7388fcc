namespace RaltaDor.IceNet.Domain.Development.Service
{
    /// <summary>
    /// Development documentation format (formatter)
    /// </summary>
    public enum DocumentionFormat
    {
        /// <summary>Text/Html</summary>
        Html,
        /// <summary>XSL-FO</summary>
        XslFo
    }
}
