namespace RaltaDor.IceNet.Domain.VaultServer
{
    using System;

    /// <summary>
    /// A URL parameter of a vault request is missing or invalid; AppServerVaultHttpHandler answers it with HTTP 400.
    /// </summary>
    internal class ParameterException : ApplicationException
    {
        public ParameterException(string message, string parameterName) : base(message)
        {
            ParameterName = parameterName;
        }

        /// <summary>
        /// The name of the URL parameter at fault.
        /// </summary>
        public string ParameterName { get; private set; }
    }
}
