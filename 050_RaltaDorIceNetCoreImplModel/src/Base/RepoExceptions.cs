using System;
using RaltaDor.IceNet.Core.Runtime;

namespace RaltaDor.IceNet.CoreImpl.Model.Base
{
  /// <summary>
  /// Repository errors raised by the model checks, built by the core's ExceptionHelper.
  /// </summary>
  public static class RepoExceptions
  {
    public static void ThrowInvalidRequest(Exception innerException, string message)
    {
      ExceptionHelper.ThrowRuntimeError1001(innerException, message);
    }

    public static void ThrowMissingDependency(Exception innerException, string dependingName, string dependencyName)
    {
      ExceptionHelper.ThrowModelError2208(innerException, dependingName, dependencyName);
    }

    public static void ThrowUndeclaredDependency(Exception innerException, string dependingName, string dependencyName, string hint)
    {
      ExceptionHelper.ThrowModelError2209(innerException, dependingName, dependencyName, hint);
    }

    public static IceNetRuntimeException CreateInternalError(Exception innerException, string message)
    {
      return ExceptionHelper.CreateRuntimeError1001(innerException, message);
    }
  }
#if NETFRAMEWORK

  /// <summary>
  /// KeyValuePair.Create, which .NET Framework lacks.
  /// </summary>
  internal static class KeyValuePair
  {
    public static System.Collections.Generic.KeyValuePair<TKey, TValue> Create<TKey, TValue>(TKey key, TValue value)
    {
      return new System.Collections.Generic.KeyValuePair<TKey, TValue>(key, value);
    }
  }
#endif
}
