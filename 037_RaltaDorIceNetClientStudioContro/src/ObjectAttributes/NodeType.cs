/*
 * Object attribute node kinds; None is zero and so the default.
 */
namespace RaltaDor.IceNet.Client.Studio.Controls.ObjectAttributes
{
    public enum NodeType
    {
        None,
        ObjectAttributeDefinitionNode,
    }
}
