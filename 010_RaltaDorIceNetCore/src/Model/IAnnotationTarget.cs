namespace RaltaDor.IceNet.Core.Model;

public interface IAnnotationTarget
{
    string Id { get; }
    string Name { get; set; }
    string Description { get; set; }
    IObject[] GetAnnotations();
    /// <summary>
    /// The parameterless overload returns annotations of every object type; the others filter by
    /// type object or type name.
    /// </summary>
    IObject[] GetAnnotations(IObjType objType);
    IObject[] GetAnnotations(string objTypeName);
    T[] GetAnnotations<T>(string objTypeName) where T : class, IObject;
    T[] GetAnnotations<T>(IObjType pObjType) where T : class, IObject;
}
