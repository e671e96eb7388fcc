/*
 * Node kinds in the model navigator tree, covering packages, object, relationship and attribute
 * types, their holder nodes, package charts, annotations, and supertype, subtype and relationship
 * direction groupings. Values are implicit, from None at 0 to Annotation at 22, so inserting a
 * member shifts every later value.
 */
namespace RaltaDor.IceNet.Client.Studio.Controls.ModelNavigator
{
    public enum NodeType
    {
        None,
        Package,
        ObjectType,
        RelationshipTypeTop,
        RelationshipTypeAllTo,
        RelationshipTypeAllFrom,
        ModelBrowser_ToRelTypes,
        ModelBrowser_FromRelTypes,
        ModelBrowser_RootNode,
        ObjectTypesHolder,
        ObjTypeSuperTypes,
        ObjTypeSubTypes,
        AttributeTypesHolder,
        RelationshipTypesHolder,
        AttributeType,
        AttributeTypeEnum,
        AttributeDefinitionHolder,
        AttributeDefinition,
        RelationshipAttributeDefinition,
        PackageChartsHolder,
        PackageChart,
        PackageAnnotationObjectsHolder,
        Annotation
    }
}
