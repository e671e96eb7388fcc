/*
 * Read-only wrapper pairing an array of dragged items with one DropFeedback delegate; the array
 * reference is stored as given, not copied.
 */
namespace RaltaDor.IceNet.Client.Studio.UI.DragDrop
{
	public sealed class CDragMultipleItemData
	{
		public CDragMultipleItemData(DragItemInfo[] aDragItems, DropFeedback dDropFeedback)
		{
			m_aDragItems = aDragItems;
			m_dDropFeedback = dDropFeedback;
		}
		public DragItemInfo[] DragItems
		{
			get
			{return m_aDragItems;}
		}
		public DropFeedback DropFeedbackDelegate
		{
			get
			{return m_dDropFeedback;}
		}
		private DragItemInfo[] m_aDragItems;
		private DropFeedback m_dDropFeedback;
	}
}
