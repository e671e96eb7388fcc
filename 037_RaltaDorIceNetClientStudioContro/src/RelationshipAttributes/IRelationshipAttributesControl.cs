/*
 * Contract for displaying a relationship's attributes given its id.
 */
#region Using

using RaltaDor.IceNet.Client.Studio.UI;

#endregion Using

namespace RaltaDor.IceNet.Client.Studio.Controls.RelationshipAttributes
{
	public interface IRelationshipAttributesControl : IControl
	{
		void DisplayAttributes(string relationshipId);
	}
}
