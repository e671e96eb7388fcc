/*
 * Creates a service, using the implementation class that IceNetConfig's ServiceImplClassMapping
 * names for TService's full name, or TService's own parameterless constructor when no mapping
 * exists.
 */
using System.Collections.Generic;
using RaltaDor.IceNet.Sdk.Utils;

namespace RaltaDor.IceNet.Sdk.Service
{
    public static class ServiceFactory
    {
        public static TService CreateService<TService>() where TService : IceNetService, new()
        {
            TService service = null;
            IDictionary<string, string> implMapping = IceNetConfig.Settings.ServiceImplClassMapping;
            string implClassName;
            if ((implMapping.Count > 0) && implMapping.TryGetValue(typeof(TService).FullName, out implClassName))
            {
                service = ReflectionUtils.CreateInstance<TService>(implClassName);
            }

            // The default constructor is also used when ReflectionUtils.CreateInstance returns
            // null for a mapped class.
            if (service == null)
            {
                service = new TService();
            }

            return service;
        }
    }
}
