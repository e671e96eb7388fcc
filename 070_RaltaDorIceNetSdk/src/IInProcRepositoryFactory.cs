using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Model.Implementation;
using System.Collections.Generic;
using System.Reflection;
using RaltaDor.IceNet.Core.Database.Implementation;
using RaltaDor.IceNet.Core;

namespace RaltaDor.IceNet.Sdk
{
    /// <summary>
    /// Factory interface to create IRepository instances.
    /// </summary>
    public interface IInProcRepositoryFactory : IRepositoryFactory
    {

        /// <summary>
        /// Path of the license file to use to access the repository.
        /// </summary>
        string LicenseFilePath { get; set; }

        /// <summary>
        /// The implementation assemblies to scan for modules.
        /// </summary>
        System.Collections.Generic.ICollection<System.Reflection.Assembly> ImplAssemblies { get; }

        /// <summary>
        /// The module factories to map the repository.
        /// </summary>
        System.Collections.Generic.ICollection<RaltaDor.IceNet.Core.Model.Implementation.IObjectImplFactory> ImplFactories { get; }

        /// <summary>
        /// Applies when IsCoreEditable is true. Determines whether to enforce dependency checks.
        /// </summary>
        bool EnforceDependencies { get; set; }

        /// <summary>
        /// Deactivates any further changes to the model. This is a one way process and cannot be undone. 
        /// </summary>
        /// <param name="pRepository">The repository instance for provessing.</param>
        void FreezeModel(IRepository pRepository);
    }
}
