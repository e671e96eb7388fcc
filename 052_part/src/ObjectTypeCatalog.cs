/*
 * Builds a model registry from the given implementation assemblies and factories plus two tables
 * taken from the repository's object types: type id to type name, and type id to the ids of its
 * supertypes. The static helpers that build the tables run before the base constructor, which
 * receives both tables together with the current UTC time.
 */
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Model.Implementation;
using System;
using System.Collections.Generic;
using System.Reflection;
using RaltaDor.IceNet.Core.Model.File;
using RaltaDor.IceNet.Core.Runtime;

namespace RaltaDor.IceNet.CoreImpl.Model.InProc;

public class ObjectTypeCatalog : ModelRegistryBase
{
    private static readonly RaltaDor.IceNet.Core.Runtime.ILogger logger = qwqhmi.semqkr("ic.md.ir");

    public ObjectTypeCatalog(ICollection<Assembly> cnImplAssemblies, ICollection<IObjectImplFactory> cnImplFactories, IRepository pRepository)
        : base(cnImplAssemblies, cnImplFactories, createTypeIdToName(pRepository), createTypeIdToSupertypes(pRepository), DateTime.UtcNow)
    {
    }

    private static IDictionary<string, string> createTypeIdToName(IRepository repository)
    {
        IDictionary<string, string> types = new Dictionary<string, string>();

        foreach (IObjType type in repository.GetObjTypes())
        {
            // Assigning through the indexer lets a repeated id overwrite the earlier entry, where
            // Add would throw.
            types[type.Id] = type.Name;
        }

        return types;
    }

    private static IDictionary<string, string[]> createTypeIdToSupertypes(IRepository repository)
    {
        IDictionary<string, string[]> result = new Dictionary<string, string[]>();

        foreach (IObjType type in repository.GetObjTypes())
        {
            // Array.ConvertAll keeps the order returned by GetSupertypes, and an empty supertype
            // array maps to an empty id array.
            string[] supertypeIds = Array.ConvertAll(type.GetSupertypes(), supertype => supertype.Id);
            result[type.Id] = supertypeIds;
        }

        return result;
    }
}
