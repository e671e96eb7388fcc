using System.Reflection;
using RaltaDor.IceNet.Core.Model.Implementation;

namespace RaltaDor.IceNet.CoreImpl.Sdk
{
    /// <summary>
    /// The callbacks ObjectImplContext runs when it builds an assembler (RepositoryConnector passes
    /// GetImplAssemblies and GetImplFactories).
    /// </summary>
    public delegate Assembly[] RequestImplAssemblies();

    public delegate IObjectImplFactory[] RequestImplFactories();
}
