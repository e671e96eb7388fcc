/*
 * Passes one search result to Display handlers and returns their choices for how the results list
 * renders it: icon, link targets, texts, which parts are enabled, and whether to skip it. The
 * results list creates one per result, raises Display, and then reads these properties; the result
 * itself is the only value it sets.
 */
namespace RaltaDor.IceNet.Domain.Fulltext.Controls
{
    public class FullTextSearchResultDisplayEventArgs
    {
        private FulltextSearchResult m_pFulltextSearchResult;

        public FullTextSearchResultDisplayEventArgs(FulltextSearchResult   pFulltextSearchResult)
        {
            m_pFulltextSearchResult     = pFulltextSearchResult;
        }


        public FulltextSearchResult FulltextSearchResult
        {
            get { return m_pFulltextSearchResult; }
        }

        /// <summary>
        /// Defaults to true. The results list enables its links only when both this and LinkEnabled
        /// are true.
        /// </summary>
        private bool m_objExists = true;
        public bool   ObjectExists
        {
            get { return m_objExists; }
            set { m_objExists = value; }
        }                                                                                 
        
        /// <summary>
        /// The icon is rendered with this URL unless a handler replaces it.
        /// </summary>
        private string m_imageUrl = "attachment.gif";
        public string   ImageUrl
        {
            get { return m_imageUrl; }
            set { m_imageUrl = value; }
        }                                                                                 
        
        private bool   m_imageEnabled;
        public bool         ImageEnabled
        {
            get { return m_imageEnabled; }
            set { m_imageEnabled = value; }
        }                                                                                 


        /// <summary>
        /// Defaults to false, so without a handler that sets it both the title link and the file
        /// link render disabled.
        /// </summary>
        private bool m_linkEnabled;
        public bool LinkEnabled
        {
            get { return m_linkEnabled; }
            set { m_linkEnabled = value; }
        }                                                                                 

        /// <summary>
        /// When true and the item has a non-empty description, the description is appended after a
        /// space to the title text.
        /// </summary>
        private bool m_descriptionEnabled;
        public bool  DescriptionEnabled
        {
            get { return m_descriptionEnabled; }
            set { m_descriptionEnabled = value; }
        }


        /// <summary>
        /// When true, the results list renders nothing for this result and does not count it as
        /// shown.
        /// </summary>
        private bool m_cancelResult;
        public bool   CancelResult
        {
            get { return m_cancelResult; }
            set { m_cancelResult = value; }
        }                                                                               

        /// <summary>
        /// Target of the file link, which appears only for items whose content size is above zero.
        /// </summary>
        private string m_navigateUrlFile;
        public string   NavigateUrlFile
        {
            get { return m_navigateUrlFile; }
            set { m_navigateUrlFile = value; }
        }                                                                                 

        private string m_navigateUrlObj;
        public string  NavigateUrlObj
        {
            get { return m_navigateUrlObj; }
            set { m_navigateUrlObj = value; }
        }                                                                                 


        /// <summary>
        /// When null or empty, the list uses the object name, or the object id if there is no name.
        /// </summary>
        private string m_displayText;
        public string  DisplayText
        {
            get { return m_displayText; }
            set { m_displayText = value; }
        }
    }
}
