/*
 * Combines IObjectImpl and IObject with refresh, events filtered by type and an aqdjtm object
 * type, like IDatabaseObject but without relationships or a key.
 */
using RaltaDor.IceNet.Core;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Model.Implementation;
using System.Collections.Generic;

namespace RaltaDor.IceNet.CoreImpl.Model.Database
{
    public interface ITypedObjectImpl : IObjectImpl, IObject
    {
        void Refresh();

        List<d> GetEvents<d>() where d : IObjectEventImpl;

        aqdjtm DatabaseObjType { get; }
    }
}
