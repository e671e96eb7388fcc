/*
 * Wraps one dragged item, made of its ItemType and a payload object, with an optional DropFeedback
 * delegate.
 */
namespace RaltaDor.IceNet.Client.Studio.UI.DragDrop
{
	public sealed class CDragSingleItemData
	{
		public CDragSingleItemData(ItemType type, object structure, DropFeedback onDrop)
		{
			m_itemType = type;
			m_itemStructure = structure;
			m_pDropFeedback = onDrop;
		}
		/// <summary>
		/// The feedback field stays null for items created with this constructor.
		/// </summary>
		public CDragSingleItemData(ItemType type, object structure)
		{
			m_itemType = type;
			m_itemStructure = structure;
		}

		public ItemType ItemType
		{
			get
			{return m_itemType;}
		}
		public object ItemStructure
		{
			get
			{return m_itemStructure;}
		}
		private ItemType m_itemType;
		private object m_itemStructure;
		public DropFeedback m_pDropFeedback;
	}
}
