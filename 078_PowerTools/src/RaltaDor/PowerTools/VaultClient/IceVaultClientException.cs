using System;

namespace RaltaDor.PowerTools.VaultClient
{
    /// <summary>
    /// The exceptions that are thrown when there is a core failure.
    /// </summary>
    public class IceVaultClientException : ApplicationException
    {

        /// <summary>
        /// Passes a null inner exception, so InnerException is null for errors built from a message
        /// and details only.
        /// </summary>
        public IceVaultClientException(string message, string details)
            : this(message, details, null)
        {
        }

        private string _details = "";

        /// <summary>
        /// Details is stored apart from Message, so it is not part of the text the base exception
        /// reports.
        /// </summary>
        public IceVaultClientException(string message, string details, Exception inner)
            : base(message, inner)
        {
            _details = details;
        }

        /// <summary>
        /// Gets the details about this exception.
        /// </summary>
        /// <value>The details.</value>
        public string Details
        {
            get
            {
                return _details;
            }
        }
    }
}
