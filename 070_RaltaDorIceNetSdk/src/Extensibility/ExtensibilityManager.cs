/*
 * Lazily builds one shared core extensibility handler from the assemblies named in the
 * ExtensibilityAssemblies setting of IceNetConfig, and routes TriggerEvent calls through it. The
 * first access of ExtensibilityHandler loads each listed assembly, logging its name, and
 * constructs the handler. Later accesses return the cached instance.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Threading;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Runtime;
using RaltaDor.IceNet.Core.Runtime.Extensibility;
using RaltaDor.IceNet.Sdk.Implementation;
using RaltaDor.IceNet.Sdk.Utils;

namespace RaltaDor.IceNet.Sdk.Extensibility
{
  public class ExtensibilityManager
  {
    internal static CoreImpl.Base.ExtensibilityManager ExtensibilityHandler
    {
      get
      {
        // Double-checked locking: the unlocked test skips the lock once the handler exists, and
        // the second test inside the lock stops two threads that both saw null from building it
        // twice.
        if (ExtensibilityHandler_==null)
        {
          lock(ExtensibilityHandlerLock_)
          {
            if (ExtensibilityHandler_==null)
            {
              var assemblies=IceNetConfig.Settings.ExtensibilityAssemblies.Select(p => LoadExtensibilityAssembly(p)).ToArray();

              var pHandler=new CoreImpl.Base.ExtensibilityManager(assemblies);

              // Orders the handler's construction writes before the reference is published, so a
              // thread passing the unlocked check sees a fully built handler.
              Thread.MemoryBarrier();

              ExtensibilityHandler_=pHandler;
            }
          }
        }

        return ExtensibilityHandler_;
      }
    }

    public static EventArgs TriggerEvent<EventImpl, EventArgs>(Func<EventArgs> dArgsFactory) where EventImpl : IExtensibilityEvent<EventArgs>
    {
      // The first call here is what loads the configured assemblies and builds the handler.
      return ExtensibilityHandler.TriggerEvent<EventImpl, EventArgs>(dArgsFactory);
    }

    #region private methods

    static Assembly LoadExtensibilityAssembly(string name)
    {
      s_pLog.InfoFormat("Loading Extensibility Assembly [Name={0}]", name);

      return ReflectionUtils.LoadAssembly(name);
    }

    #endregion

    internal static CoreImpl.Base.ExtensibilityManager ExtensibilityHandler_=null;

    internal static object ExtensibilityHandlerLock_=new object();

    private static readonly ILogger s_pLog=LoggingUtils.GetLogger("ic.ex.em");
  }
}
