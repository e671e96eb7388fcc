/*
 * Builds a map from extensibility event interfaces to factories once, at construction. The
 * factories create the exported types that declare an ExtensibilityEventImplAttribute for each
 * interface. TriggerEvent looks up the interface, creates fresh instances through the factories,
 * builds one arguments object and passes it to each handler in registration order. The registry is
 * only written in the constructor.
 */
namespace RaltaDor.IceNet.CoreImpl.Base;
using System;
using System.Collections.Generic;
using System.Reflection;
using RaltaDor.IceNet.Core.Runtime;
using RaltaDor.IceNet.Core.Runtime.Extensibility;

public class ExtensibilityManager
{
    /// <summary>
    /// Keyed by the attribute's Interface. A type carrying several attributes is registered under
    /// each, and the same type seen twice gets two entries.
    /// </summary>
    private Dictionary<Type, List<Func<object>>> registry = new Dictionary<Type, List<Func<object>>>();
    private static readonly ILogger Log = qwqhmi.semqkr("ic.ex.em");

    public ExtensibilityManager(Assembly[] aAssemblies)
    {
        // CalculateRegistry
        Log.Info("Calculating extensibility event registry (ExtensibilityManager.CalculateRegistry())...");
        Log.Info("Scanning assemblies...");
        foreach (var refAssembly in aAssemblies)
        {
            Log.Info("Scanning assembly [" + refAssembly.FullName + "] for extensibility event implementations...");
            // Scan assemblies for declared extensibility events
            foreach (var t in ReflectionHelper.GetTypesExportedByAssembly(refAssembly))
            {
                if (t.IsDefined(typeof(ExtensibilityEventImplAttribute), false))
                {
                    foreach (ExtensibilityEventImplAttribute attribute in t.GetCustomAttributes(typeof(ExtensibilityEventImplAttribute), false))
                    {
                        Log.Debug("....Detected extensibility event: [" + t.FullName +
                            "] implements [" + attribute.Interface.FullName + "]");
                        
                        if (!registry.TryGetValue(attribute.Interface, out var value))
                        {
                            value = new List<Func<object>>(1);
                            registry[attribute.Interface] = value;
                        }
                        var targetAssembly = t.Assembly;
                        var targetTypeFullName = t.FullName;
                        // Stores the assembly and full name rather than an instance, so each
                        // trigger creates a new object. Assembly.CreateInstance returns null when
                        // the name is not found.
                        value.Add(() => targetAssembly.CreateInstance(targetTypeFullName));
                    }
                    
                }
            }
        }
    }


    /// <summary>
    /// Triggers an extensibility event.
    /// </summary>
    /// <typeparam name="T">Extensibility event interface.</typeparam>
    /// <typeparam name="TArgs">Extensibility event args type.</typeparam>
    /// <param name="dArgsFactory">Extehnsibility event arguments creation method.</param>
    /// <returns>Extensibility event arguments.</returns>
    public TArgs TriggerEvent<T, TArgs>(Func<TArgs> dArgsFactory) where T : IExtensibilityEvent<TArgs>
    {
        Log.DebugFormat("Triggering extensibility event [{0}]...", typeof(T));
        var result= default(TArgs);
        var tlist = GetImpls<T>();
        // With no registrations the factory is never called, and default(TArgs) is returned, which
        // is null for a class type.
        if (tlist != null)
        {
            result = dArgsFactory();
            for (int i = 0; i < tlist.Count; i++)
            {
                Log.DebugFormat("...executing event handler [{0}]...", tlist[i]);
                // Every handler receives the same args object, so changes made by one are seen by
                // later handlers and by the caller.
                tlist[i].Execute(result);
            }
            Log.Debug("...done.");
        }
        else
        {
            Log.DebugFormat("...no event handlers registered.", typeof(T));
        }
        return result;
    }

    private List<T> GetImpls<T>()
    {
        List<T> result = null;
        List<Func<object>> fList;
        if (registry.TryGetValue(typeof(T), out fList))
        {
            result = new List<T>();
            // Factories run in registration order, which follows the order of aAssemblies.
            foreach (var f in fList) { result.Add((T)f()); }
        }
        return result;
    }

}
