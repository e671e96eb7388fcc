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
    // spellings of the SQL Server driver (049)
    Attribute = ObjAttrDef,
    RelTypeAttribute = RelAttrDef,
    AttrDef = ObjAttrDef,
    RELTYPE = RelType,
    // spellings of the Oracle driver (047)
    PACKAGE = Package,
    ATTRTYPE = AttrType,
    OBJTYPE = ObjType,
    ATTRDEF = ObjAttrDef,
    ATTRDEF_R = RelAttrDef,
    ATTR_TYPE = AttrType,
    OBJ_TYPE = ObjType,
    REL_TYPE = RelType,
    ATTR_DEF = ObjAttrDef,
    REL_ATTR_DEF = RelAttrDef,
    RelTypeAttrDef = RelAttrDef,
    // spellings of the product's tests (074) and 051's GetAnnotated: Object for an object type target
    Object = ObjType,
    // no target type (the product's tests, 074)
    None = -1
}
