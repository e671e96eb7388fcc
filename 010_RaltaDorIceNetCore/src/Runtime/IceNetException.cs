/*
 * Base exception for the library. Every constructor chains to the four-argument one, which stores
 * an error code and a string array of error values, defaulting to 1000 and an empty array. The
 * static helpers build a message from CoreTexts and throw the fitting subclass with a fixed code,
 * so callers share one mapping from failure to code.
 */
using System;
using RaltaDor.IceNet.Core.Model;

namespace RaltaDor.IceNet.Core.Runtime;

[Serializable]
public class IceNetException : Exception
{
  public IceNetException() : this("Unexpected error.") {}
  public IceNetException(string message) : this(message, null) {}
  public IceNetException(string message, Exception inner) : this(message, inner, 1000, new string[0]) {}
  public IceNetException(string message, int errorCode, params string[] aErrorValues) : this(message, null, errorCode, aErrorValues) {}

  public IceNetException(string message, Exception inner, int errorCode, params string[] aErrorValues) : base(message, inner)
  {
    m_errorCode = errorCode;
    // Stores the caller's array itself, so ErrorValues is null when null is passed for it
    // explicitly.
    m_aErrorValues = aErrorValues;
  }

  public int ErrorCode
  {
    get
    {
      return m_errorCode;
    }
  }

  public string[] ErrorValues
  {
    get
    {
      return m_aErrorValues;
    }
  }

  private int m_errorCode;
  private string[] m_aErrorValues;

  // Static throw helpers, with the codes and texts of ExceptionHelper (042). Each one throws; the
  // return type only lets a caller write "throw IceNetException.ThrowX(...)".

  /// <summary>Rethrows an IceNetException as it is; wraps any other exception as error 1000.</summary>
  public static IceNetException ThrowError(Exception exc)
  {
    // exc must not be null, since exc.Message is read to build the wrapper; the original's message
    // also becomes the single error value.
    throw exc as IceNetException ?? new IceNetRuntimeException(CoreTexts.E_UnexpectedException(exc.Message), exc, 1000, exc.Message);
  }

  public static IceNetException Throw(Exception inner, string message) => ThrowLogicError(inner, message);
  /// <summary>
  /// The name goes in brackets ahead of the text: name Loader and message bad give "[Loader] bad",
  /// which becomes both the formatted text's input and the single error value, under code 1001.
  /// </summary>
  public static IceNetException Throw(Exception inner, string name, string message) => ThrowLogicError(inner, "[" + name + "] " + message);
  public static IceNetException ThrowLogicError(Exception inner, string message) => throw new IceNetRuntimeException(CoreTexts.E_InternalError(message), inner, 1001, message);
  /// <summary>
  /// Not-implemented reuses the not-supported path, so both raise code 1020 with the method name as
  /// the value.
  /// </summary>
  public static IceNetException ThrowNotImplemented(Exception inner, string methodName) => ThrowNotSupported(inner, methodName);
  /// <summary>A method that the repository's mode does not offer (error 1020).</summary>
  public static IceNetException ThrowNotSupported(Exception inner, string methodName) => throw new IceNetRuntimeException(CoreTexts.E_RuntimeModeMethodNotAvailable(methodName), inner, 1020, methodName);
  /// <summary>
  /// Unlike the logic helpers, this keeps name and message as two separate error values, while the
  /// text still shows them bracketed together.
  /// </summary>
  public static IceNetException ThrowConfigError(Exception inner, string name, string message) => throw new ConfigurationException(CoreTexts.E_ConfigurationError("[" + name + "] " + message), inner, 1200, name, message);
  /// <summary>
  /// Carries no error values, since the params array is left empty.
  /// </summary>
  public static IceNetException ThrowImplMismatch(Exception inner) => throw new ModelException(CoreTexts.E_RepositoryMismatch, inner, 2000);

  public static IceNetException ThrowPackageNotFoundById(Exception inner, string id) => Model(CoreTexts.E_PackageIdNotFound(id), inner, 2200, id);
  public static IceNetException ThrowPackageNotFoundByName(Exception inner, string name) => Model(CoreTexts.E_PackageNameNotFound(name), inner, 2201, name);
  public static IceNetException ThrowAttrTypeNotFoundById(Exception inner, string id) => Model(CoreTexts.E_AttrTypeIdNotFound(id), inner, 2300, id);
  public static IceNetException ThrowAttrTypeNotFoundByName(Exception inner, string name) => Model(CoreTexts.E_AttrTypeNameNotFound(name), inner, 2301, name);
  public static IceNetException ThrowObjTypeNotFoundById(Exception inner, string id) => Model(CoreTexts.E_ObjTypeIdNotFound(id), inner, 2400, id);
  public static IceNetException ThrowObjTypeNotFoundByName(Exception inner, string name) => Model(CoreTexts.E_ObjTypeNameNotFound(name), inner, 2401, name);
  public static IceNetException ThrowObjAttrDefNotFoundById(Exception inner, string id) => Model(CoreTexts.E_ObjTypeAttrDefIdNotFound(id), inner, 2405, id);
  public static IceNetException ThrowRelTypeNotFoundById(Exception inner, string id) => Model(CoreTexts.E_RelTypeIdNotFound(id), inner, 2500, id);
  public static IceNetException ThrowRelTypeNotFoundByName(Exception inner, string name) => Model(CoreTexts.E_RelTypeNameNotFound(name), inner, 2501, name);
  public static IceNetException ThrowRelAttrDefNotFoundById(Exception inner, string id) => Model(CoreTexts.E_RelTypeAttrDefIdNotFound(id), inner, 2504, id);

  /// <summary>
  /// Shared by the lookup helpers above. Each raises a ModelException with one value, the id or
  /// name, under codes 2200 to 2504 grouped by item kind.
  /// </summary>
  private static IceNetException Model(string message, Exception inner, int code, string value) => throw new ModelException(message, inner, code, value);
}
