/*
 * Gathers notification texts and sends them to a subscribed object as one combined notification.
 * Callers add notifications and may set a mark, so that everything added after it can later be
 * dropped. They then call Notify, which joins the start string with every queued content and
 * clears the list. It sends a notice only if that joined text is not empty.
 */
using System.Collections.Generic;
using RaltaDor.IceNet.Core.Model;
using System;
using System.Text;
using RaltaDor.IceNet.Domain.Subscription;
using RaltaDor.IceNet.Domain.Subscription.BusinessObjects;

namespace RaltaDor.IceNet.Domain.Subscription
{
    /// <summary>
    /// 消息简单组装模式
    /// </summary>
    public class PackagedMessages
    {
        #region Members

        private List<Notification> m_news;
        private string m_start;
        /// <summary>
        /// Holds the list count at the moment Mark was called, or -1 when no mark is set.
        /// </summary>
        private int m_markedNews = -1;
        #endregion

        #region Accessors
        public List<Notification> Changes
        {
            get { return m_news; }
        }

        public String Start
        {
            get { return m_start; }
            set { m_start = value; }
        }
        #endregion

        #region Methods
        public PackagedMessages()
        {
            m_news = new List<Notification>();
        }

        public void Mark()
        {
            m_markedNews = m_news.Count;
        }

        public void UnMark()
        {
            m_markedNews = -1;
        }

        /// <summary>
        /// With a mark of 2 and five entries, this removes the three entries added after Mark. If
        /// the list has since shrunk to the mark or below, nothing is removed, and the mark is
        /// cleared in every case.
        /// </summary>
        public void DeleteToMark()
        {
            if (m_markedNews >= 0)
            {
                if (m_markedNews < m_news.Count)
                {
                    m_news.RemoveRange(m_markedNews,
                        m_news.Count - m_markedNews);
                }
                m_markedNews = -1;
            }
        }

        public void Add(Notification pNotification)
        {
            m_news.Add(pNotification);
        }

        public void Notify(IRepository pRepository, ISubscribable pSubscribedObj, String userName)
        {
            string msgHeader = GetMessageContent();
            // An empty start string with no queued contents gives empty text, so no notice is
            // built or sent.
            if (msgHeader.Length > 0)
            {
                string title = "Changes in " + pSubscribedObj.Name + " by " + userName;
                Notification notice = new Notification();
                notice.Content = msgHeader;
                notice.CreatedBy = userName;
                // Stored as UTC, like every notification time.
                notice.CreatedOn = DateTime.UtcNow;
                notice.Title = title;
                notice.SubscribedObjId = pSubscribedObj.Id;
                notice.Why = "";
                notice.RelatedItem = new Notification.NotifyItem();
                notice.RelatedItem.Id = pSubscribedObj.Id;
                notice.RelatedItem.ItemType = Notification.NotifyItemType.Object;
                notice.RelatedItem.Name = pSubscribedObj.Name;
                notice.RelatedItem.Type = pSubscribedObj.GetObjType().Name;
                pSubscribedObj.Notify(notice);
            }
        }

        /// <summary>
        /// Each content is followed by a newline, so start "A:" with contents "x" and "y" gives
        /// A:x, newline, y, newline. The list is then cleared, so a later call returns only the
        /// start string.
        /// </summary>
        string GetMessageContent()
        {
            StringBuilder content = new StringBuilder(m_start);
            if (m_news.Count > 0)
            {
                foreach (var item in m_news)
                {
                    content.Append(item.Content);
                    content.Append("\n");
                }
                m_news.Clear();
            }
            return content.ToString();
        }
        #endregion
    }
}
