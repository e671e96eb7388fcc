/*
 * Mutable value type pairing an ItemType with its payload; CDragMultipleItemData holds these in an
 * array.
 */
namespace RaltaDor.IceNet.Client.Studio.UI.DragDrop
{
	public struct DragItemInfo
	{
		public DragItemInfo(ItemType itemType, object itemStructure)
		{
			ItemType = itemType;
			ItemStructure = itemStructure;
		}

		public ItemType ItemType;
		public object ItemStructure;
	}
}
