/*
 * Extends the object implementation registry with an Initialize call that takes an IDatabase.
 */
using RaltaDor.IceNet.Core.Database.Implementation;
using RaltaDor.IceNet.CoreImpl.Model.Base;

namespace RaltaDor.IceNet.CoreImpl.Model.Database
{
    public interface IDatabaseRepositoryOptions : IObjectImplRegistry
    {
        void Initialize(IDatabase pDatabase);
    }
}
