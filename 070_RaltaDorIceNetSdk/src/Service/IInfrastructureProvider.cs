using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Sdk.Utils;

namespace RaltaDor.IceNet.Sdk.Service
{
    /// <summary>
    /// Provides common infrastructure members for ice.NET extension projects.
    /// </summary>
    public interface IInfrastructureProvider
    {
        /// <summary>
        /// A database repository instance to access the ice.NET data base
        /// through full API.
        /// </summary>
        IDatabaseRepository Repository { get; }

        /// <summary>
        /// The actual user name member.
        /// It is initialized after connecting to the ice.NET database.
        /// </summary>
        string IceNetUserName { get; }
    }
}
