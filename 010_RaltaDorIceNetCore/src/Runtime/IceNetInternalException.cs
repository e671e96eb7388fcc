/*
 * Internal error that every constructor gives code 1001 and no error values; the parameterless one
 * uses the message Internal error.
 */
using System;

namespace RaltaDor.IceNet.Core.Runtime;

public class IceNetInternalException : IceNetException
{
  public IceNetInternalException() : this("Internal error.", null) {}
  public IceNetInternalException(string message) : this(message, null) {}
  public IceNetInternalException(string message, Exception inner) : base(message, inner, 1001, new string[0]) {}
}
