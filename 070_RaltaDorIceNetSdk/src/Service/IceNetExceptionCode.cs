namespace RaltaDor.IceNet.Sdk.Service
{
    /// <summary>
    /// Error codes of IceNetServiceException that the service hosts name.
    /// </summary>
    public static class IceNetExceptionCode
    {
        /// <summary>
        /// The request parameters of a service method are missing (the code the hosts also write as 1601).
        /// </summary>
        public const int CommonParameterValueIsNull = 1601;
    }
}
