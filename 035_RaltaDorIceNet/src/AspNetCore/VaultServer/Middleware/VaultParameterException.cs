/*
 * Represents a vault request error that carries a message, the name of the parameter at fault and,
 * through the second constructor, the exception that caused it.
 */
using System;

namespace RaltaDor.IceNet.AspNetCore.VaultServer.Middleware
{
    /// <summary>
    /// Defines an exception indicating invalid parameters of a vault request.
    /// </summary>
    internal class VaultParameterException : ApplicationException
    {
        public string ParameterName { get; set; }

        public VaultParameterException(string message, string parameterName)
            : base(message)
        {
            ParameterName = parameterName;
        }

        /// <summary>
        /// Passes inner to the base class, so the original failure stays reachable through
        /// InnerException.
        /// </summary>
        public VaultParameterException(string message, string parameterName, System.Exception inner)
            : base(message, inner)
        {
            ParameterName = parameterName;
        }
    }

}
