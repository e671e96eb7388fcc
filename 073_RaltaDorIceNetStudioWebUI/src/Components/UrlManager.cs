/*
 * Builds relative links to the object and folder detail pages, with the id URL-encoded in the
 * query string. When context is requested, the current request's nav value is carried along. The
 * tab value is carried only when the current page is the target detail page itself, so a tab
 * choice stays on a page of the same kind.
 */
using System;
using RaltaDor.IceNet.Sdk;
using RaltaDor.IceNet.Core.Model;
using System.Web;
using RaltaDor.IceNet.Web.UI;

namespace RaltaDor.IceNet.Studio.Web.UI.Components
{
	/// <summary>
	/// Carries an item type, an id and a URL; Url has a setter so a handler can replace the link it
	/// was given.
	/// </summary>
	public class UrlProviderEventArgs : EventArgs
	{
		public UrlProviderEventArgs (UrlItem itemType, string itemId, string url)
		{
			this.m_itemType = itemType;
			this.m_itemId			= itemId;
			this.m_url				= url;
		}

		public UrlItem ItemType
		{
			get { return (m_itemType); }
		}

		public string ItemId
		{
			get { return (m_itemId); }
		}

		public string Url
		{
			get { return (m_url); }
			set { m_url = value; }
		}

		internal UrlItem m_itemType;
		internal string  m_itemId;
		internal string  m_url;
	}

	public class UrlManager
	{
		/// <summary>
		/// The private constructor prevents instances; all members are static.
		/// </summary>
		private UrlManager()
		{
		}

		/// <summary>
		/// Compares the last segment of the request path exactly and case-sensitively; for
		/// "/studio/object_details.aspx" the segment is "object_details.aspx".
		/// </summary>
		public static bool IsPage (string pageName)
		{
			string[] segments = HttpContext.Current.Request.Url.Segments;
			string page = segments[segments.Length - 1];

			return (pageName == page);
		}


		/// <summary>
		/// Example: called with "a b" and true on folder_details.aspx?nav=x&amp;tab=2, this returns
		/// "object_details.aspx?oid=a+b&amp;nav=x", and the tab is dropped because the current page
		/// differs.
		/// </summary>
		public static string GetObjectDetailUrl (string objectId, bool withContext)
		{
			string basic = "object_details.aspx";
			string url	= basic + "?oid=" + Url(objectId);

			if (withContext)
			{
				// The request indexer searches the query string, form, cookies and server
				// variables, so nav may come from any of them.
				string nav = HttpContext.Current.Request["nav"];
				if (nav != null)
				{
					url += "&nav=" + Url(nav);
				}

				if (IsPage(basic))
				{
					string tab = HttpContext.Current.Request["tab"];
					if (tab != null)
					{
						url += "&tab=" + Url(tab);
					}
				}
			}

			return (url);
		}

		/// <summary>
		/// Same rules as GetObjectDetailUrl, but with the folder page and the fid parameter.
		/// </summary>
		public static string GetFolderDetailUrl (string folderId, bool withContext)
		{
			string basic = "folder_details.aspx";
			string url	= basic + "?fid=" + Url(folderId);

			if (withContext)
			{
				string nav = HttpContext.Current.Request["nav"];
				if (nav != null)
				{
					url += "&nav=" + Url(nav);
				}

				if (IsPage(basic))
				{
					string tab = HttpContext.Current.Request["tab"];
					if (tab != null)
					{
						url += "&tab=" + Url(tab);
					}
				}
			}

			return (url);
		}

		protected static string Html (string s)
		{
			return (HttpUtility.HtmlEncode (s));
		}

		protected static string Url (string s)
		{
			// HttpUtility.UrlEncode turns spaces into '+' and escapes '&' and '=', so an id or
			// context value cannot break the query string.
			return (HttpUtility.UrlEncode (s));
		}
	}
}
