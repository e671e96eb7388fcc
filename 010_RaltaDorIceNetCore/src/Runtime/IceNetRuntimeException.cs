/*
 * Runtime exception base; constructors without an explicit code use 1000.
 */
using System;

namespace RaltaDor.IceNet.Core.Runtime;

public class IceNetRuntimeException : IceNetException
{
  public IceNetRuntimeException() : this("Unexpected runtime error.") {}
  public IceNetRuntimeException(string message) : this(message, null) {}
  public IceNetRuntimeException(string message, Exception inner) : this(message, inner, 1000, new string[0]) {}
  public IceNetRuntimeException(string message, int errorCode, params string[] aErrorValues) : this(message, null, errorCode, aErrorValues) {}
  // An error named by its code text, with its values (the SQL Server driver's mapped errors).
  public IceNetRuntimeException(string message, Exception inner, params string[] aErrorValues) : this(message, inner, 1000, aErrorValues) {}
  /// <summary>
  /// Overloads resolve by argument types. (msg, inner) gives 1000 and no values, (msg, inner, "x")
  /// takes the values-only form for 1000 with ["x"], and (msg, inner, 1200, "x") lands here.
  /// </summary>
  public IceNetRuntimeException(string message, Exception inner, int errorCode, params string[] aErrorValues) : base(message, inner, errorCode, aErrorValues) {}
}
