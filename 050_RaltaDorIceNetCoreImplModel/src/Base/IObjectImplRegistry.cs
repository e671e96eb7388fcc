/*
 * Declares the lookups that resolve implementation factories for an object or an object type
 * against a requested interface, and exposes the registry's string-keyed type mapping tables.
 */
using System;
using System.Collections.Generic;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Model.Implementation;

namespace RaltaDor.IceNet.CoreImpl.Model.Base
{
    // Internal hilfs-interface, um auf die private type-level-impl-methoden zugreifen zu können
    public interface IObjectImplRegistry
    {
        IObjectImplFactory GetObjectImplFactory(IObject pObject, Type pRequestedInterface);
        IObjectImplFactory GetObjectImplFactory(IObjType pObjType, Type pRequestedInterface);
        /// <summary>
        /// Unlike the two single-result lookups above, returns every matching factory for the type,
        /// each paired with a string.
        /// </summary>
        List<qwqhkr<IObjectImplFactory, string>> GetObjectImplFactories(IObjType pObjType, Type pRequestedInterface);
        IDictionary<string, IDictionary<string, string>> GetImplTypeMappings();
        IDictionary<string, IDictionary<string, IList<string>>> GetImplTypeListMappings();
    }
}
