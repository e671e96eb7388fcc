/*
 * Wraps each logger that IceNetCore's logger factory creates for a given name in an
 * IceNetCoreLogger, so core runtime code can log through it.
 */
using RaltaDor.IceNet.Core.Runtime;

namespace RaltaDor.IceNet.AspNetCore;

public class IceNetCoreLoggerFactory : ILoggerFactory
{
    public RaltaDor.IceNet.Core.Runtime.ILogger CreateLogger(string name)
    {
        return new IceNetCoreLogger(IceNetCore.LoggerFactory.CreateLogger(name));
    }
}
