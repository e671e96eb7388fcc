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
    Object,
    AttrDef = ObjAttrDef,
    RELTYPE = RelType,
}
