/*
 * Relationship attribute node kinds; implicit values run from None at 0 to 5.
 */
namespace RaltaDor.IceNet.Client.Studio.Controls.RelationshipAttributes
{
	public enum NodeType
	{
		None,
		RelationshipType,
		AttributeType,
		EnumValue,
		AttributeDefiniton,
		ObjectAttributeDefinitionNode,
	}
}
