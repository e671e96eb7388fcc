/*
 * Exception type that only forwards a message, and optionally an inner exception, to
 * ApplicationException and adds no state of its own.
 */
using System;

namespace RaltaDor.IceNet.AspNetCore.VaultServer
{
  class VaultAuthorizationException : ApplicationException
  {
    public VaultAuthorizationException(string message)
      : base(message)
    {
    }

    public VaultAuthorizationException(string message, Exception inner)
      : base(message, inner)
    {
    }
  }
}
