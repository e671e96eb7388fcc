/*
 * Node kinds for attribute type selection; None is zero, the default value.
 */
namespace RaltaDor.IceNet.Client.Studio.Controls.AttrTypeSelect
{
    public enum NodeType
    {
        None,
        Package,
        AttributeType,
    }
}
