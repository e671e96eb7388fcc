using System;
using RaltaDor.IceNet.Client.Studio.UI;

namespace RaltaDor.IceNet.Client.Studio.Controls.ItemDetails
{
    /// <summary>
    /// Attribute for ItemDetailsControl.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple=true)]
    public class ItemDetailsContentAttribute : System.Attribute
    {
        /// <summary>
        /// -1 is the default for both height and priority, used when the attribute does not set
        /// them.
        /// </summary>
        int m_maxHeight = -1;
        int m_priority = -1;
        /// <summary>
        /// AllowMultiple lets one class carry several of these attributes, for instance one per
        /// ItemType, each with its own height, priority and display flags.
        /// </summary>
        private ItemType m_itemType;
        private bool m_caching;
        private bool m_animate;
        private bool m_collapsed;

        /// <summary>
        /// Gets or sets the maximum height.
        /// </summary>
        public int MaximumHeight
        {
            get
            {
                return m_maxHeight;
            }

            set
            {
                m_maxHeight = value;
            }
        }

        /// <summary>
        /// Gets or sets the drawing priority.
        /// </summary>
        public int Priority
        {
            get
            {
                return m_priority;
            }

            set
            {
                m_priority = value;
            }
        }

        /// <summary>
        /// Gets or sets the item type.
        /// </summary>
        public ItemType ItemType
        {
            get
            {
                return m_itemType;
            }

            set
            {
                m_itemType = value;
            }
        }
        
        /// <summary>
        /// Gets or sets whether the graphics are cached.
        /// </summary>
        public bool Caching
        {
            get
            {
                return m_caching;
            }

            set
            {
                m_caching = value;
            }
        }

        /// <summary>
        /// Gets or sets whether the content is animated.
        /// </summary>
        public bool Animate
        {
            get
            {
                return m_animate;
            }

            set
            {
                m_animate = value;
            }
        }

        /// <summary>
        /// Gets or sets whether the content is drawn collapsed.
        /// </summary>
        public bool Collapsed
        {
            get
            {
                return m_collapsed;
            }

            set
            {
                m_collapsed = value;
            }
        }
    }
}
