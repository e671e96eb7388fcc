namespace RaltaDor.IceNet.Core.Database.Implementation;

/// <summary>
/// Implicit values start at 0; append new members only so stored values keep their meaning.
/// </summary>
public enum AnnotationTargetType
{
    Package,
    AttrType,
    ObjType,
    RelType,
    ObjAttrDef,
    RelAttrDef,
    // no target type (the product's tests, 074)
    None = -1
}
