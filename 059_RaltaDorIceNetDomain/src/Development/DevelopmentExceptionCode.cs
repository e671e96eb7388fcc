namespace RaltaDor.IceNet.Domain.Development.Enums
{
    /// <summary>
    /// Error codes of the Studio service hosts (the REST controller names them; the other hosts write the number).
    /// </summary>
    public enum DevelopmentExceptionCode
    {
        /// <summary>
        /// The request body of a service method could not be read into its parameters.
        /// </summary>
        WSServiceRequestParametersNotFound = 1601,
    }
}
