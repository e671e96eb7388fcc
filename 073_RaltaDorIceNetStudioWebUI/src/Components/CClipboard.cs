/*
 * Keeps a per-browser clipboard of folder and object references in a cookie named
 * "spdm_clipboard_curr". Load parses the request cookie into the item list, and callers then
 * change that list through the add, remove and clear methods. Save writes the whole list back into
 * the response cookie, so changes persist only if Save runs after them. GetSelectedItems links the
 * list to check boxes on the posted form through the names built by GetHtmlFieldName.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Text;
using System.Collections.Generic;

namespace RaltaDor.IceNet.Studio.Web.UI.Components
{
	/// <summary>
	/// Because this is a struct, each item is copied when it is added to or read from the list, and
	/// RemoveItem finds a match by comparing all three fields.
	/// </summary>
	public struct ClipboardItem
	{
		public ClipboardItem (ClipboardItemType itemType, string id, string displayName)
		{
			Id = id;
			DisplayName = displayName;
			ItemType = itemType;
		}

		public string Id;
		public string DisplayName;
		public ClipboardItemType ItemType;
	};

	public class CClipboard
	{
		/// <summary>
		/// Stored as the last cookie token; this class only reads and writes it and gives it no
		/// meaning of its own.
		/// </summary>
		public string CutOrCopy;

		private Page m_pPage;
		private List<ClipboardItem> m_ltItems = new List<ClipboardItem>();

		#region public - Public interface

		public CClipboard (Page pPage)
		{
			m_pPage = pPage;
		}

		/// <summary>
		/// The cookie value is a flat '|'-separated run of type, id and display-name triples
		/// followed by one final token. For "F|12|Docs|O|7|Spec|x", Split gives seven tokens, the
		/// loop runs i = 0 to 5 and adds Folder 12 and Object 7, and "x" becomes CutOrCopy.
		/// </summary>
		public void Load ()
		{
			string cookieName = "spdm_clipboard_curr";

			if (m_pPage.Request.Cookies[cookieName] != null)
			{
				string cookieValue = m_pPage.Request.Cookies[cookieName].Value;

				if (cookieValue != null)
				{
					string[] tokens = cookieValue.Split ('|');

					ClipboardItem item = new ClipboardItem ();

					// The loop stops before the last token because that token is CutOrCopy, not
					// part of a triple.
					for (int i=0; i < tokens.Length - 1; i++)
					{
						switch (i % 3)
						{
							// Any type token other than "F" is read as an Object.
							case 0: item.ItemType = (tokens[i] == "F" ? ClipboardItemType.Folder : ClipboardItemType.Object); break;
							case 1:	item.Id = tokens[i]; break;
							// An item is added only when its display name completes a triple. Add
							// stores a copy of the struct, so reusing the same variable for the
							// next triple leaves items already added unchanged.
							case 2: item.DisplayName = tokens[i]; m_ltItems.Add (item); break;
							default: throw new ApplicationException("You discovered a math phenomenon");
						}
					}

					CutOrCopy = tokens[tokens.Length - 1];
				}
			}
		}

		/// <summary>
		/// Writes the triples in the order and layout Load reads, with a '|' after every field, so
		/// the CutOrCopy token always ends up last. The cookie applies site-wide and expires one
		/// year after saving.
		/// </summary>
		public void Save ()
		{
			StringBuilder builder1 = new StringBuilder ();

			for (int i=0; i < m_ltItems.Count; i++) {
				ClipboardItem item = (ClipboardItem)m_ltItems [i];

				builder1.Append (item.ItemType == ClipboardItemType.Folder ? "F" : "O").Append ("|");
				builder1.Append (item.Id).Append ("|");
				builder1.Append (item.DisplayName).Append ("|");
			}

			builder1.Append (CutOrCopy);

			HttpCookie cookie1 = new HttpCookie ("spdm_clipboard_curr", builder1.ToString ());
			cookie1.Path = "/";
			cookie1.Expires = DateTime.UtcNow.AddDays (365);

			m_pPage.Response.Cookies.Add (cookie1);
		}

		public ClipboardItem[] GetItems ()
		{
			ClipboardItem[] itemList = new ClipboardItem[m_ltItems.Count];

			m_ltItems.CopyTo(itemList);

			return itemList;
		}

		public void AddItem (ClipboardItem sItem)
		{
			m_ltItems.Add (sItem);
		}

		public void RemoveItem (ClipboardItem item)
		{
			m_ltItems.Remove (item);
		}

		/// <summary>
		/// Returning right after the first match removes at most one item. It also keeps the
		/// foreach from advancing over a list it has just modified, which would throw.
		/// </summary>
		public void RemoveItemById (string itemId)
		{
			foreach (ClipboardItem item in m_ltItems)
			{
				if (item.Id == itemId)
				{
					RemoveItem (item);
					return;
				}
			}
		}

		public void Clear ()
		{
			m_ltItems.Clear ();
		}

		public ClipboardItem[] GetSelectedItems ()
		{
			// Collect all items that are checked

			List<ClipboardItem> ltItems = new List<ClipboardItem>();

			foreach (ClipboardItem item in m_ltItems)
			{
				// Checks for the posted field with the "curr_" prefix; for example, folder 12
				// counts as checked when "clipbd_curr_f_12" is present in the request.
				string itemName = GetHtmlFieldName (item, true);

				if (m_pPage.Request.Params[itemName] != null)
				{
					ltItems.Add (item);
				}
			}

			// If there are checked items then return these items

			if (ltItems.Count > 0)
			{
				ClipboardItem[] itemList = new ClipboardItem[ltItems.Count];

				ltItems.CopyTo(itemList);

				return itemList;
			}

			// If no items are checked then return all items

			return GetItems ();
		}

		/// <summary>
		/// Builds "clipbd_", then "curr_" when current is true, then "f_" or "o_", then the id; an
		/// object with id 7 and current false gives "clipbd_o_7".
		/// </summary>
		public static string GetHtmlFieldName (ClipboardItem sItem, bool current)
		{
			string lay = (sItem.ItemType == ClipboardItemType.Folder ? "f_" : "o_");
			string curr = (current ? "curr_" : "");

			return "clipbd_" + curr + lay + sItem.Id;
		}
		#endregion
	}
}
