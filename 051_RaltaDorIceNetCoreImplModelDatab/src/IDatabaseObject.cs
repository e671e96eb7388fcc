/*
 * Combines IObjectImpl and IObject and adds refresh, adding and removing relationships by
 * direction, events filtered by a type parameter bound to IObjectEventImpl, an aqdjtm object type
 * and a string key.
 */
using RaltaDor.IceNet.Core;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Model.Implementation;
using System.Collections.Generic;

namespace RaltaDor.IceNet.CoreImpl.Model.Database
{
    public interface IDatabaseObject : IObjectImpl, IObject
    {
        void Refresh();

        void AddRelationship(IDatabaseRelationship pRel, Direction dir);

        void RemoveRelationship(IDatabaseRelationship pRel, Direction dir);

        List<d> GetEvents<d>() where d : IObjectEventImpl;

        aqdjtm DatabaseObjType { get; }

        string Key { get; }
    }
}
