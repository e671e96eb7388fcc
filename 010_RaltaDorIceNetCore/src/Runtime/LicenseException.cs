/*
 * License error in the runtime family. With no explicit code it carries 1000 and empty
 * ErrorValues, and the parameterless form takes the base message Unexpected runtime error.
 */
using System;

namespace RaltaDor.IceNet.Core.Runtime;

public class LicenseException : IceNetRuntimeException
{
  public LicenseException() {}
  public LicenseException(string message) : base(message, null) {}
  public LicenseException(string message, Exception inner) : base(message, inner, 1000, new string[0]) {}
  public LicenseException(string message, int errorCode, params string[] aErrorValues) : base(message, null, errorCode, aErrorValues) {}
  public LicenseException(string message, Exception inner, int errorCode, params string[] aErrorValues) : base(message, inner, errorCode, aErrorValues) {}
}
