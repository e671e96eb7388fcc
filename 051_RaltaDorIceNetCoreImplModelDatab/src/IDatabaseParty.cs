/*
 * Adds to the party contract a link to its database repository.
 */
using RaltaDor.IceNet.Core.Database.UserManagement;

namespace RaltaDor.IceNet.CoreImpl.Model.Database
{
    public interface IDatabaseParty : IParty
    {
        IDatabaseRepositoryImpl DatabaseRepository { get; }
    }
}
