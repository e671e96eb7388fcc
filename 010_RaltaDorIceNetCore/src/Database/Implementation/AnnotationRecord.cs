/*
 * Plain struct for an annotation: its ids, target kind and target id, name, description and
 * package.
 */
namespace RaltaDor.IceNet.Core.Database.Implementation;

public struct AnnotationRecord
{
    public string ObjId;
    public string TypeId;
    public AnnotationTargetType TargetType;
    public string TargetId;
    public string Name;
    public string Description;
    public string PackageId;
}
