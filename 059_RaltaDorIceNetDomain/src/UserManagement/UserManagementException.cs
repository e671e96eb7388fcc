/*
 * Exception for user management failures. Every constructor chains into the last one, which passes
 * everything to the IceNet runtime base, filling in a default message, a null inner exception or
 * error code 7400 when these are omitted.
 */
using RaltaDor.IceNet.Core.Runtime;
using System;

namespace RaltaDor.IceNet.Domain.UserManagement
{
    public class UserManagementException : IceNetRuntimeException
    {
        public UserManagementException() : this("Unexpected user management error.") { }

        public UserManagementException(String message) : this(message, null) { }

        public UserManagementException(String message, Exception inner) : this(message, inner, 7400) { }

        /// <summary>
        /// The caller's code and error values are forwarded unchanged, with no inner exception
        /// attached.
        /// </summary>
        public UserManagementException(String message, int errorCode, params String[] aErrorValues)
          : this(message, null, errorCode, aErrorValues) { }

        public UserManagementException(String message, Exception inner, int errorCode, params String[] aErrorValues) : base(message, inner, errorCode, aErrorValues) { }
    }
}
