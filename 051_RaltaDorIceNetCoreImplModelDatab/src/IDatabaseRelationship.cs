/*
 * Extends the relationship contract with refresh, an aqdjtn relationship type, a call that takes
 * an updated object, and a link to its database repository.
 */
using RaltaDor.IceNet.Core;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Model.Implementation;

namespace RaltaDor.IceNet.CoreImpl.Model.Database
{
    public interface IDatabaseRelationship : IRelationship
    {
        void Refresh();

        aqdjtn DatabaseRelType { get; }

        void UpdateObject(IObject pObject);

        IDatabaseRepositoryImpl DatabaseRepository { get; }
    }
}
