/*
 * Configuration error in the runtime family. Without an explicit code it carries 1000 and empty
 * ErrorValues, and IceNetException.ThrowConfigError raises it with code 1200 and the name and
 * message as values.
 */
using System;

namespace RaltaDor.IceNet.Core.Runtime;

public class ConfigurationException : IceNetRuntimeException {
  public ConfigurationException() {}
  public ConfigurationException(string message) : base(message, null) {}
  public ConfigurationException(string message, Exception inner) : base(message, inner, 1000, new string[0]) {}
  public ConfigurationException(string message, int errorCode, params string[] aErrorValues) : base(message, null, errorCode, aErrorValues) {}
  public ConfigurationException(string message, Exception inner, int errorCode, params string[] aErrorValues) : base(message, inner, errorCode, aErrorValues) {}
}
