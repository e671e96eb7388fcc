/*
 * Extends the vault contract with a link to its database repository.
 */
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Database.UserManagement;

namespace RaltaDor.IceNet.CoreImpl.Model.Database
{
    public interface IDatabaseVault : IVault
    {
        IDatabaseRepositoryImpl DatabaseRepository { get; }
    }
}
