/*
 * XML exception in the IceNetException family. The message-only and message-plus-inner
 * constructors default to code 1400 rather than 1000, and the parameterless one reuses the text
 * Unexpected runtime error.
 */
using System;
using RaltaDor.IceNet.Core.Runtime;

namespace RaltaDor.IceNet.Core.Xml;

public class IceNetXmlException : IceNetException
{
  public IceNetXmlException() : this("Unexpected runtime error.") {}
  public IceNetXmlException(string message) : this(message, null) {}
  public IceNetXmlException(string message, Exception inner) : this(message, inner, 1400, new string[0]) {}
  public IceNetXmlException(string message, int errorCode, params string[] aErrorValues) : this(message, null, errorCode, aErrorValues) {}
  public IceNetXmlException(string message, Exception inner, int errorCode, params string[] aErrorValues) : base(message, inner, errorCode, aErrorValues) {}
}
