using RaltaDor.IceNet.Core.Model;

namespace RaltaDor.IceNet.CoreImpl.Model.Base
{
    // Internal hilfs-interface, um auf die private type-level-impl-methoden zugreifen zu können
    public interface IInternalRepository : IRepository
    {
        /// <summary>
        /// Gives internal code access to the implementation factory registry.
        /// </summary>
        IObjectImplRegistry ImplRegistry { get; }
    }
}
