/*
 * Adapts an IceNetApplicationContext to IRepositoryProvider by forwarding repository access and
 * discarding to it. Because the context sits behind Lazy, it is only created when either member is
 * first used, not when this provider is constructed.
 */
using System;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.NetCoreApp.DependencyInjection;

namespace RaltaDor.IceNet.AspNetCore.DependencyInjection
{
    internal class IceNetApplicationContextRepositoryProvider : IRepositoryProvider
    {
        private readonly Lazy<IceNetApplicationContext> _IceNetApplicationContext;

        public IceNetApplicationContextRepositoryProvider(Lazy<IceNetApplicationContext> application)
        {
            _IceNetApplicationContext = application;
        }

        public IDatabaseRepository Repository => _IceNetApplicationContext.Value.Repository;

        public void DiscardCurrentRepository()
        {
            _IceNetApplicationContext.Value.DiscardCurrentRepository();
        }
    }
}
