using System;

namespace RaltaDor.IceNet.CoreImpl.Model
{
  /// <summary>
  /// Common base of the core implementation objects.
  /// </summary>
  public abstract class CoreObject : MarshalByRefObject
  {
  }
}
