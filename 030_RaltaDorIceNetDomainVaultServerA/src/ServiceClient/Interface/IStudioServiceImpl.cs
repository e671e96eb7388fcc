/*
 * Adds BeginAccess, which returns an IDisposable, so callers can wrap access in a using block.
 */
using System;

namespace RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface
{
    public interface IStudioServiceImpl : IStudioService
    {
        IDisposable BeginAccess();
    }
}
