/*
 * Meta element kinds: object type, relation type or package; ObjectType is the default.
 */
namespace RaltaDor.IceNet.Client.Studio.Controls.Documentation
{
    public enum MetaType
    {
        ObjectType,

        RelationType,

        Package
    }
}
