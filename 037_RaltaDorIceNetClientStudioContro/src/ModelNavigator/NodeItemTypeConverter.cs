/*
 * Maps navigator tree node kinds to UI item kinds and back, using two switch statements. Both
 * mappings are many-to-one, so a round trip does not always return the starting value. For
 * example, ObjTypeSubTypes becomes ItObjType, which maps back to ObjectType. Likewise,
 * ModelBrowser_RootNode becomes ItPackage, which maps back to Package. Values that are not listed
 * fall through to ItNone or NodeType.None.
 */
using RaltaDor.IceNet.Client.Studio.UI;

namespace RaltaDor.IceNet.Client.Studio.Controls.ModelNavigator
{
    public static class NodeItemTypeConverter
    {

        /// <summary>
        /// Several node kinds collapse into one item type, so a caller cannot recover the exact
        /// node kind from the result.
        /// </summary>
        public static ItemType NodeTypeGetItemType(NodeType nodeType)
        {
            switch (nodeType)
            {

                case (NodeType.Package): return ItemType.ItPackage;

                case (NodeType.ObjectType):
                case (NodeType.ObjectTypesHolder):
                case (NodeType.ObjTypeSuperTypes):
                case (NodeType.ObjTypeSubTypes): return ItemType.ItObjType;
                    
                case (NodeType.RelationshipTypeTop):
                case (NodeType.RelationshipTypeAllTo):
                case (NodeType.RelationshipTypeAllFrom):
                case (NodeType.ModelBrowser_ToRelTypes):
                case (NodeType.ModelBrowser_FromRelTypes):
                case (NodeType.RelationshipTypesHolder):  return ItemType.ItRelType;

                // The model browser root node is given the same item type as an ordinary package.
                case (NodeType.ModelBrowser_RootNode): return ItemType.ItPackage;

                case (NodeType.AttributeTypesHolder):   
                case (NodeType.AttributeType):      return ItemType.ItAttrType;

                case (NodeType.AttributeTypeEnum): return ItemType.ItEnumAttr;

                case (NodeType.AttributeDefinitionHolder):
                case (NodeType.AttributeDefinition):    return ItemType.ItAttrDef;

                case (NodeType.RelationshipAttributeDefinition): return ItemType.ItRelAttrDef;

                case (NodeType.PackageChartsHolder):
                case (NodeType.PackageChart):   return ItemType.ItPackageChart;

                    // Any node type without a case, including NodeType.None, yields ItNone.
                    default: return ItemType.ItNone;
            }
        }

        /// <summary>
        /// Picks one representative node kind for each item type. For example, ItRelType always
        /// becomes RelationshipTypeTop and never one of the AllTo or AllFrom kinds.
        /// </summary>
        public static NodeType ItemTypeGetNodeType(ItemType itemType)
        {

            switch (itemType)
            {
                case (ItemType.ItPackage):
                case (ItemType.ItLibraryPackage): return NodeType.Package;
                // The object-type chart, relationship-type chart, modeler document and XModelDoc
                // item types all map to PackageChart, the same as an ordinary package chart.
                case (ItemType.ItObjTypeChart): return NodeType.PackageChart;
                case (ItemType.ItPackageChart): return NodeType.PackageChart;
                case (ItemType.ItRelTypeChart): return NodeType.PackageChart;
                case (ItemType.ItModelerDocument) : return NodeType.PackageChart;

                case (ItemType.ItObject):
                case (ItemType.ItObjType): return NodeType.ObjectType;

                case (ItemType.ItXModelDoc): return NodeType.PackageChart;

                case (ItemType.ItRelType): return NodeType.RelationshipTypeTop;
                case (ItemType.ItAttrType): return NodeType.AttributeType;
                case (ItemType.ItEnumAttr): return NodeType.AttributeTypeEnum;
                case (ItemType.ItAttrDef): return NodeType.AttributeDefinition;
                case (ItemType.ItRelAttrDef): return NodeType.RelationshipAttributeDefinition;

                // ItNone and any item type without a case return NodeType.None.
                default: return NodeType.None;
            }

        }

    }
}
