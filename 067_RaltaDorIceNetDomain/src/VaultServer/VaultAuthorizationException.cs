/*
 * Declares an internal exception type, derived from ApplicationException, whose constructors only
 * pass their arguments to the base class.
 */
namespace RaltaDor.IceNet.Domain.VaultServer
{
    using System;

    using RaltaDor.IceNet.Sdk;

    internal class VaultAuthorizationException : ApplicationException
    {
        public VaultAuthorizationException(string message) : base(message)
        {
        }

        /// <summary>
        /// The base class keeps the causing exception as InnerException for handlers to inspect.
        /// </summary>
        public VaultAuthorizationException(string message, Exception inner) : base(message, inner)
        {
        }
    }
}
