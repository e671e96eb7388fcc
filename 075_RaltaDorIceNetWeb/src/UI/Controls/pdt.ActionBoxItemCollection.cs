/*
 * Keeps an ordered, type-checked list of action-box items on top of CollectionBase. The Add
 * helpers build an item of a specific kind and pass it to Add(ActionBoxItemBase), which appends it
 * and, for ActionBoxItem only, records its position. After every insert, replace, remove or clear,
 * the completion hooks rescan the list to refresh the drop-down flag and then raise
 * CollectionChanged. The internal getters split the contents into standard items and drop-down
 * items, each keeping list order.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace RaltaDor.IceNet.Web.UI.Controls
{
	public class ActionBoxItemCollection : CollectionBase
	{
		public ActionBoxItemBase this[int index]
		{
			get
			{
				return (ActionBoxItemBase) this.List[index];
			}
			set
			{
				this.List[index] = value;
			}
		}

		public event EventHandler CollectionChanged;

		/// <summary>
		/// The Complete hooks run after the inner list has changed, so the rescan sees the new
		/// contents.
		/// </summary>
		protected override void OnInsertComplete(int index, object value)
		{
			this.setHasDropDownItem();
			base.OnInsertComplete(index, value);
		}

		protected override void OnSetComplete(int index, object oldValue, object newValue)
		{
			this.setHasDropDownItem();
			base.OnSetComplete(index, oldValue, newValue);
		}

		protected override void OnRemoveComplete(int index, object value)
		{
			this.setHasDropDownItem();
			base.OnRemoveComplete(index, value);
		}

		protected override void OnClearComplete()
		{
			this.setHasDropDownItem();
			base.OnClearComplete();
		}

		public int Add(ActionBoxItemBase value)
		{
			int num = List.Add(value);

			// The position is stored as a string and only at Add time; Insert and the indexer do
			// not set it. For example, the third item added gets "2".
			if (value is ActionBoxItem)
			{
				((ActionBoxItem) value).myActionBoxIndex = num.ToString();
			}
			return num;
		}

		/// <summary>
		/// Goes through Add(ActionBoxItemBase), so the new item receives its position string.
		/// </summary>
		public ActionBoxItem Add(string displayName, string navigateUrl)
		{
			ActionBoxItem actionBoxItem = new ActionBoxItem(displayName, navigateUrl);
			Add(actionBoxItem);
			return actionBoxItem;
		}

		public ActionBoxDropDownItem AddDropDown(string displayName, string navigateUrl)
		{
			ActionBoxDropDownItem actionBoxDropDownItem = new ActionBoxDropDownItem(displayName, navigateUrl);
			Add(actionBoxDropDownItem);
			return actionBoxDropDownItem;
		}

		public ActionBoxItem Add(string displayName, string navigateUrl, bool enabled)
		{
			// Passes a null tooltip, so no tooltip text is set.
			return this.Add(displayName, navigateUrl, enabled, null);
		}

		public ActionBoxItem Add(string displayName, string navigateUrl, bool enabled, string toolTip)
		{
			ActionBoxItem actionBoxItem = new ActionBoxItem(displayName, navigateUrl);
			actionBoxItem.Enabled = enabled;
			actionBoxItem.ToolTipText = toolTip;
			Add(actionBoxItem);
			return actionBoxItem;
		}

		/// <summary>
		/// Builds a postback item that wraps the given handler instead of a URL.
		/// </summary>
		public ActionBoxPostBackItem Add(string displayName, EventHandler eventHandler)
		{
			ActionBoxPostBackItem actionBoxPostBackItem = new ActionBoxPostBackItem(displayName, eventHandler);
			Add(actionBoxPostBackItem);
			return actionBoxPostBackItem;
		}

		public ActionBoxPostBackItem Add(string displayName, EventHandler eventHandler, bool enabled, string toolTip)
		{
			ActionBoxPostBackItem actionBoxPostBackItem = new ActionBoxPostBackItem(displayName, eventHandler);
			actionBoxPostBackItem.Enabled = enabled;
			actionBoxPostBackItem.ToolTipText = toolTip;
			Add(actionBoxPostBackItem);
			return actionBoxPostBackItem;
		}

		public ActionBoxPostBackItem Add(string displayName, EventHandler eventHandler, bool enabled)
		{
			return this.Add(displayName, eventHandler, enabled, null);
		}

		public ActionBoxSeparatorItem AddSeparator()
		{
			ActionBoxSeparatorItem actionBoxSeparatorItem = new ActionBoxSeparatorItem();
			Add(actionBoxSeparatorItem);
			return actionBoxSeparatorItem;
		}

		public int IndexOf(ActionBoxItemBase value)
		{
			return this.List.IndexOf(value);
		}

		public void Insert(int index, ActionBoxItemBase value)
		{
			this.List.Insert(index, value);
		}

		public void Remove(ActionBoxItemBase value)
		{
			this.List.Remove(value);
		}

		public bool Contains(ActionBoxItemBase value)
		{
			return this.List.Contains(value);
		}

		protected override void OnInsert(int index, object value)
		{
			// A null value also fails the type test, so null is rejected here with an
			// ArgumentException.
			if (!(value is ActionBoxItemBase))
			{
				throw new ArgumentException("value must be of type ActionBoxItemBase.", "value");
			}
		}

		protected override void OnRemove(int index, object value)
		{
			if (!(value is ActionBoxItemBase))
			{
				throw new ArgumentException("value must be of type ActionBoxItemBase.", "value");
			}
		}

		protected override void OnSet(int index, object oldValue, object newValue)
		{
			if (!(newValue is ActionBoxItemBase))
			{
				throw new ArgumentException("newValue must be of type ActionBoxItemBase.", "newValue");
			}
		}

		/// <summary>
		/// CollectionBase calls this before changes made through List, so a wrong type throws
		/// before the inner list is touched.
		/// </summary>
		protected override void OnValidate(object value)
		{
			if (!(value is ActionBoxItemBase))
			{
				throw new ArgumentException("value must be of type ActionBoxItemBase.");
			}
		}

		private bool hasDropDownItem = false;

		private void setHasDropDownItem()
		{
			//
			// Check if there are any drop down items in the collection.
			//
			
			this.hasDropDownItem = false;
			// The scan stops at the first drop-down item. For the list [item, dropdown, separator]
			// it checks two entries and sets the flag to true.
			foreach (ActionBoxItemBase tempItem in this)
			{
				if (tempItem is ActionBoxDropDownItem || tempItem is ActionBoxDropDownPostBackItem)
				{
					this.hasDropDownItem = true;
					break;
				}
			}

			//
			// Raise CollectionChanged in order to signal listeners that the collection changed.
			// 

			if (CollectionChanged != null)
			{
				// The event fires after every completed change, including a Clear on a list that
				// was already empty, and after the flag has been updated so listeners can read
				// HasDropDownItem.
				CollectionChanged(this, new System.EventArgs());
			}
		}

		internal bool HasDropDownItem
		{
			get
			{
				return hasDropDownItem;
			}
		}

		//
		// Fuction for returning all the items in the collection that are not dropdown or dropdownpostback items.
		//

		internal ActionBoxItemBase[] getStandardItems()
		{
			List<ActionBoxItemBase> result = new List<ActionBoxItemBase>();
			foreach (ActionBoxItemBase item in this)
			{
				// An item of any ActionBoxItemBase subtype not named here or in getDropDownItems
				// appears in neither array.
				if (item is ActionBoxItem || item is ActionBoxPostBackItem || item is ActionBoxSeparatorItem || item is ActionBoxColumnSeparator || item is ActionBoxImageItem || item is ActionBoxImagePostBackItem)
				{
					result.Add(item);
				}
			}

			// Returns a new array each call, so changing the array does not change the collection.
			return result.ToArray();
		}

		//
		// Fuction for returning all the items in the collection that are dropdown or dropdownpostback items.
		//

		internal ActionBoxItemBase[] getDropDownItems()
		{
			List<ActionBoxItemBase> result = new List<ActionBoxItemBase>();
			foreach (ActionBoxItemBase item in this)
			{
				if (item is ActionBoxDropDownItem || item is ActionBoxDropDownPostBackItem)
				{
					result.Add(item);
				}
			}

			return result.ToArray();
		}
	}
}
