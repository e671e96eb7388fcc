/*
 * Carries the criteria for listing messages: a flag with a context name, plus an offset and a
 * maximum result count for paging. The class only stores these values and never applies them
 * itself.
 */
using System.ComponentModel;

namespace RaltaDor.IceNet.Domain.Notification.Service
{
    /// <summary>
    /// Specifies filter criteria for messages.
    /// 
    /// </summary>
    [Description("Specifies filter criteria for messages.")]
    public class NotificationMessageFilterInfo
    {
        #region fields
        /// <summary>
        /// ContextName is stored whether or not this flag is set, because the class never links the
        /// two.
        /// </summary>
        private bool _filterContext;
        private string _contextName;
        /// <summary>
        /// Both paging values default to 0 and accept any int, including negative values.
        /// </summary>
        private int _offset;
        private int _maxResults; 
        #endregion

        public bool FilterContext
        {
            get
            {
                return this._filterContext;
            }
            set
            {
                this._filterContext = value;
            }
        }

        public string ContextName
        {
            get
            {
                return this._contextName;
            }
            set
            {
                this._contextName = value;
            }
        }

        public int Offset
        {
            get
            {
                return this._offset;
            }
            set
            {
                this._offset = value;
            }
        }

        public int MaxResults
        {
            get
            {
                return this._maxResults;
            }
            set
            {
                this._maxResults = value;
            }
        }
    }
}
