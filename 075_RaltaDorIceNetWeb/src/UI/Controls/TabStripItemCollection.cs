using System;
using System.Collections.Generic;
using System.Web.UI;

namespace RaltaDor.IceNet.Web.UI.Controls
{
    /// <summary>
    /// TabStrip項目的集合
    /// </summary>
    /// <typeparam name="T">TabStrip項目</typeparam>
    public class TabStripItemCollection<T> : System.Collections.Generic.List<T> where T : TabStripItemBase, new()
    {
        internal event EventHandler ItemsChanged;

        private TabStrip m_pTabStrip;

        private ControlCollection m_pControlCollection;


        /// <summary>
        /// Adds a new item
        /// </summary>
        /// <param name="value"></param>
        public void Add(T value)
        {
            // The library must be passed before Selected is honoured, so the item's template is
            // already registered when SelectedTab switches content.
            value.TemplateLibraryInternal = m_pTabStrip.TemplateLibrary;
            m_pControlCollection.Add(value);
            base.Add(value);

            // Adding a selected item deselects every other item through the strip's SelectedTab
            // setter.
            if (value.Selected) m_pTabStrip.SelectedTab = value.Name;
        }
        /// <summary>
        /// Adds a new item with display name and url
        /// </summary>
        /// <param name="displayName">Display name</param>
        /// <param name="navigateUrl">NavigateUrl Url</param>
        /// <returns>TabStrip item</returns>
        public T Add(string displayName, string navigateUrl)
        {
            return Add(displayName, navigateUrl, false);
        }
        /// <summary>
        /// Adds a new item with display name, url and flag if selected
        /// </summary>
        /// <param name="text">Display name</param>
        /// <param name="navigateUrl">NavigateUrl Url</param>
        /// <param name="selected">Flag if the item is selected</param>
        /// <returns>TabStrip item</returns>
        public T Add(string text, string navigateUrl, bool selected)
        {
            T pItem = new T();
            pItem.Text = text;
            // The Name is set explicitly to the URL-encoded text, matching the fallback in
            // TabStripItemBase.Name.
            pItem.Name = System.Web.HttpUtility.UrlEncode(text);
            pItem.NavigateUrl = navigateUrl;
            pItem.Selected = selected;

            Add(pItem);
            return pItem;
        }

        /// <summary>
        /// Insert a new item
        /// </summary>
        /// <param name="index">Index</param>
        /// <param name="value">TabStrip item</param>
        public void Insert(int index, T value)
        {
            value.TemplateLibraryInternal = m_pTabStrip.TemplateLibrary;
            // The index is used in both lists. For drop-down items, the popup's Controls holds
            // only these items, so the indexes line up. For main items, the "more" item can shift
            // control positions.
            m_pControlCollection.AddAt(index, value);
            base.Insert(index, value);
            if (value.Selected) m_pTabStrip.SelectedTab = value.Name;
        }
        /// <summary>
        /// Removes a target item
        /// </summary>
        /// <param name="value">TabStrip item to remove</param>
        public void Remove(T value)
        {
            // Removing an item leaves its template registered in the library.
            m_pControlCollection.Remove(value);
            base.Remove(value);
        }
        /// <summary>
        ///  Removeses a target item by an index
        /// </summary>
        /// <param name="index">Index</param>
        public void RemoveAt(int index)
        {
            m_pControlCollection.RemoveAt(index);
            base.RemoveAt(index);
        }

        /// <summary>
        /// Initializes a new instance of the TabStripItemCollection to the owner.
        /// </summary>
        public TabStripItemCollection(TabStrip pTabStrip, ControlCollection pTargetControlCollection)
        {
            m_pControlCollection = pTargetControlCollection;
            m_pTabStrip = pTabStrip;
        }

        private void OnItemsChanged(object sender, EventArgs e)
        {
            if (ItemsChanged != null)
                ItemsChanged(this, new EventArgs());
        }
    }
}
