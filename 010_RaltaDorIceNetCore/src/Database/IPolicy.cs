/*
 * Represents a named policy bound to one IPolicyClass, which holds a set of IObjects that callers
 * add, remove, test and count. Add and Remove each have a Try form that returns a bool. GetObjects
 * and the generic Get<T> can filter by object type, with or without subtypes, and cap the number
 * of results.
 */
using RaltaDor.IceNet.Core.Model;

namespace RaltaDor.IceNet.Core.Database;

public interface IPolicy
{
    string Id { get; }

    string Name { get; set; }
    string Description { get; set; }

    IPolicyClass PolicyClass { get; }

    void Destroy();

    void AddObject(IObject pObject);
    bool TryAddObject(IObject pObject);
    void RemoveObject(IObject pObject);
    bool TryRemoveObject(IObject pObject);
    bool ContainsObject(IObject pObject);
    int GetObjectsCount();
    IObject[] GetObjects();
    IObject[] GetObjects(int maxCount);
    IObject[] GetObjects(IObjType pObjType, bool inclSubtypes, int maxCount);
    IObject[] GetObjects(string objTypeName, bool inclSubtypes, int maxCount);

    T[] Get<T>(IObjType pObjType, bool inclSubtypes, int maxCount) where T: class, IObject;
    T[] Get<T>(string objTypeName, bool inclSubtypes, int maxCount) where T: class, IObject;
}
