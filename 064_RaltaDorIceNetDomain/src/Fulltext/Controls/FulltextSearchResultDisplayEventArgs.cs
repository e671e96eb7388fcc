/*
 * Carries one search result to Display handlers and back. Handlers set the icon, link targets,
 * display text and enable flags, or cancel the result, and the results list renders from these
 * values.
 */
namespace RaltaDor.IceNet.Domain.Fulltext.Controls
{
	/// <summary>
	/// Summary description for FulltextSearchResultDisplayEventArgs.
	/// </summary>
	public class FulltextSearchResultDisplayEventArgs
	{
		private FulltextSearchResult m_pFulltextSearchResult;
		private bool m_imageEnabled;
		private bool m_linkEnabled;
		private bool m_descriptionEnabled;

		/// <summary>
		/// When set, the results list renders nothing for this result and does not count it as
		/// found.
		/// </summary>
		private bool m_cancelResult;

		private string m_navigateUrlFile;
		private string m_navigateUrlObj;
		private string m_displayText;
	
		/// <summary>
		/// Unless a handler changes them, the icon is this image, the object counts as existing,
		/// and links stay disabled because LinkEnabled starts false.
		/// </summary>
		private string m_imageUrl = "attachment.gif";
		private bool m_objExists = true;
		
		public FulltextSearchResultDisplayEventArgs(FulltextSearchResult pFulltextSearchResult)
		{
			m_pFulltextSearchResult = pFulltextSearchResult;
		}

		public FulltextSearchResult FulltextSearchResult
		{
			get{return m_pFulltextSearchResult;}
		}

		public bool ObjectExists
		{
			get{return m_objExists;}
			set{m_objExists=value;}
		}

		public string ImageUrl
		{
			get{return m_imageUrl;}
			set{m_imageUrl=value;}
		}

		public bool ImageEnabled
		{
			get{return m_imageEnabled;}
			set{m_imageEnabled=value;}
		}

		public bool LinkEnabled
		{
			get{return m_linkEnabled;}
			set{m_linkEnabled=value;}
		}

		public bool DescriptionEnabled
		{
			get{return m_descriptionEnabled;}
			set{m_descriptionEnabled=value;}
		}

		public string NavigateUrlFile
		{
			get{return m_navigateUrlFile;}
			set{m_navigateUrlFile=value;}
		}

		public string NavigateUrlObj
		{
			get{return m_navigateUrlObj;}
			set{m_navigateUrlObj=value;}
		}

		public string DisplayText
		{
			get{return m_displayText;}
			set{m_displayText=value;}
		}

		public bool CancelResult
		{
			get{return m_cancelResult;}
			set{m_cancelResult=value;}
		}
	}
}
