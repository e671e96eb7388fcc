/*
 * Security error in the runtime family, separate from the Database namespace's
 * IceNetSecurityException, so a catch for one misses the other; without a code it carries 1000.
 */
using System;

namespace RaltaDor.IceNet.Core.Runtime;

public class SecurityException : IceNetRuntimeException {
  public SecurityException() {}
  public SecurityException(string message) : base(message, null) {}
  public SecurityException(string message, Exception inner) : base(message, inner, 1000, new string[0]) {}
  public SecurityException(string message, int errorCode, params string[] aErrorValues) : base(message, null, errorCode, aErrorValues) {}
  public SecurityException(string message, Exception inner, int errorCode, params string[] aErrorValues) : base(message, inner, errorCode, aErrorValues) {}
}
