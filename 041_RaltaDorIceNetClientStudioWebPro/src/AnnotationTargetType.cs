/*
 * Enumerates six kinds of item an annotation can target, then adds alias names that reuse the same
 * underlying values.
 */
namespace RaltaDor.IceNet.Client.Studio.WebProxy
{
    public enum AnnotationTargetType
    {
        /// <summary>
        /// Values run from 0 for Package to 5 for RelAttrDef. Because each alias shares one of
        /// these, parsing "OT" or "ObjectType" both yield ObjType (2).
        /// </summary>
        Package,
        AttrType,
        ObjType,
        RelType,
        ObjAttrDef,
        RelAttrDef,
        // spellings of the Studio controls (037)
        PKG = Package,
        ATT = AttrType,
        AttributeType = AttrType,
        AttributeDefinition = AttrType,
        OT = ObjType,
        ObjectType = ObjType,
        PackageObjectType = ObjType,
        RT = RelType,
        RelationshipType = RelType,
        PackageRelationshipType = RelType,
        ORA = ObjAttrDef,
        ObjectAttributeDefinition = ObjAttrDef,
        PackageAttributeDefinition = ObjAttrDef,
        RRA = RelAttrDef,
        RelationshipAttributeDefinition = RelAttrDef,
        PackageRelAttributeDefinition = RelAttrDef
    }
}
