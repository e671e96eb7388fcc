using System;
using RaltaDor.IceNet.Core.Runtime;

namespace RaltaDor.IceNet.Sdk.Database
{

  /// <summary>
  /// This class provides methods to extend / insert iceManager by custom DatabaseLogging / ItemProvider Classes from external assemblies
  /// </summary>
  public static class DatabaseLoggingExtensibility
  {
    /// <summary>
    /// Raised if a Database query is started.
    /// </summary>
    public static event EventHandler DatabaseRequestLogged
    {
      // The handler is stored on CDatabaseLogging's event. Removing it needs the same delegate
      // instance.
      add { CDatabaseLogging.DatabaseRequestLogged += value; }
      remove { CDatabaseLogging.DatabaseRequestLogged -= value; }
    }
  }
}
