/*
 * Adds to the number range contract a link to its database repository.
 */
using RaltaDor.IceNet.Core;
using RaltaDor.IceNet.Core.Model;

namespace RaltaDor.IceNet.CoreImpl.Model.Database
{
    public interface IDatabaseNumberRange : INumberRange
    {
        IDatabaseRepositoryImpl DatabaseRepository { get; }
    }
}
