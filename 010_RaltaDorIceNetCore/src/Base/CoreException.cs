using System;
using RaltaDor.IceNet.Core.Runtime;

namespace RaltaDor.IceNet.Core.Base;

/// <summary>
/// A runtime error of the core's public wrappers (the database driver facades throw it for an
/// invalid setup mode), with the default runtime code 1000.
/// </summary>
public class CoreException : IceNetRuntimeException
{
    public CoreException(string message) : base(message) {}
    public CoreException(string message, Exception inner) : base(message, inner) {}

    /// <summary>The parameter errors' codes: a null parameter (1300), an empty party name (1301).</summary>
    public enum ErrorCodes
    {
        csmParameterError = 1300,
        csmInvalidPartyName = 1301
    }
}
