/*
 * Defines supporting types for a tree control: a string-taking attribute, a three-value enum, an
 * empty event class, a style-based image name table and a hidden postback control.
 * DhtmlTreeImageCache builds a tree style's sixteen image resource names as an array, and a
 * dictionary of each name's position in it. PostBackControl renders an empty hidden span and turns
 * each non-null postback argument into a DhtmlTreeNodeClick event with a DhtmlTreeNodeId built
 * from that argument.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Collections.Specialized;
using System.Collections.Generic;
using RaltaDor.IceNet;
using RaltaDor.IceNet.Web;
using RaltaDor.IceNet.Web.Ajax.UI;
using RaltaDor.IceNet.Web.Ajax.UI.Controls;

namespace A {
	/// <summary>
	/// Attribute whose constructor takes one string and stores nothing.
	/// </summary>
	class AssemblyInfoAttribute : System.Attribute
	{
		public AssemblyInfoAttribute(string str)
		{
		}
	}
}
namespace RaltaDor.IceNet.Web.Ajax.UI
{
	/// <summary>
	/// Values run 0, 1, 2 through implicit increments from AttrDefId.
	/// </summary>
	enum AttrDefParams { AttrDefId = 0, ItemIsObject, ItemId };
	class FolderTreePopupMenuCommandEvent
	{
		public FolderTreePopupMenuCommandEvent()
		{
		}
	}

}
namespace RaltaDor.IceNet.Web.Ajax.UI.Controls
{
	class DhtmlTreeImageCache
	{
		private static DhtmlTreeImageCache m_pSettings = null;
		private static Object m_pSyncObject = new Object();

		public DhtmlTreeImageCache()
		{
		}
		public static DhtmlTreeImageCache ImageCache
		{
			get { return m_pSettings; }
		}

		/// <summary>
		/// Fourteen names use "ice_tree_" plus the style, so style "x" starts with
		/// "ice_tree_x_single_leaf", and the last two names are the same for every style.
		/// </summary>
		public static String[] GetResourcesForSyle(Page pPage, String style)
		{
			return new List<String>()
			{
				"ice_tree_" + style + "_single_leaf",
				"ice_tree_" + style + "_first_leaf",
				"ice_tree_" + style + "_middle_leaf",
				"ice_tree_" + style + "_last_leaf",
				"ice_tree_" + style + "_single_minus",
				"ice_tree_" + style + "_single_plus",
				"ice_tree_" + style + "_first_minus",
				"ice_tree_" + style + "_first_plus",
				"ice_tree_" + style + "_middle_minus",
				"ice_tree_" + style + "_middle_plus",
				"ice_tree_" + style + "_last_minus",
				"ice_tree_" + style + "_last_plus",
				"ice_tree_" + style + "_blank",
				"ice_tree_" + style + "_edge",
				"ice_throbber",
				"ice_tree_timeout"
			}.ToArray();
		}

		/// <summary>
		/// Each value is the name's position in GetResourcesForSyle's array, so both lists must
		/// change together to stay aligned.
		/// </summary>
		public static Dictionary<String, Int32> GetCssClassIndexes(String style)
		{
			return new Dictionary<String, Int32>()
			{
				{ "ice_tree_" + style + "_single_leaf", 0 },
				{ "ice_tree_" + style + "_first_leaf", 1 },
				{ "ice_tree_" + style + "_middle_leaf", 2 },
				{ "ice_tree_" + style + "_last_leaf", 3 },
				{ "ice_tree_" + style + "_single_minus", 4 },
				{ "ice_tree_" + style + "_single_plus", 5 },
				{ "ice_tree_" + style + "_first_minus", 6 },
				{ "ice_tree_" + style + "_first_plus", 7 },
				{ "ice_tree_" + style + "_middle_minus", 8 },
				{ "ice_tree_" + style + "_middle_plus", 9 },
				{ "ice_tree_" + style + "_last_minus", 10 },
				{ "ice_tree_" + style + "_last_plus", 11 },
				{ "ice_tree_" + style + "_blank", 12 },
				{ "ice_tree_" + style + "_edge", 13 },
				{ "ice_throbber", 14 },
				{ "ice_tree_timeout", 15 }
			};
		}
	}
	class PostBackControl : Control, IPostBackDataHandler, IPostBackEventHandler
	{
		public event DhtmlTreeNodeClickEventHandler DhtmlTreeNodeClick = null;

		public PostBackControl()
		{
		}
		#region IPostBackDataHandler implicit members

		/// <summary>
		/// Returning true makes ASP.NET call RaisePostDataChangedEvent, which does nothing.
		/// </summary>
		public bool LoadPostData(string postDataKey, NameValueCollection values)
		{
			return true;
		}
		public void RaisePostDataChangedEvent()
		{
		}
		#endregion IPostBackDataHandler implicit members
		#region IPostBackEventHandler implicit members

		/// <summary>
		/// The argument is used as the node id, and nothing is raised without subscribers.
		/// </summary>
		public void RaisePostBackEvent(string eventArgument)
		{
			if (eventArgument == null)
				return;

			if (DhtmlTreeNodeClick != null)
			{
				DhtmlTreeNodeClickEventArgs pArgs = new DhtmlTreeNodeClickEventArgs(new DhtmlTreeNodeId(eventArgument));
				DhtmlTreeNodeClick((Object)this, pArgs);
			}
		}
		#endregion IPostBackEventHandler implicit members
	  /// <summary>
	  /// Registration makes the page call LoadPostData on postbacks even with no matching form
	  /// field.
	  /// </summary>
	  protected override void OnPreRender(EventArgs e)
	  {
		  Page.RegisterRequiresPostBack(this);
	  }
		protected override void Render(HtmlTextWriter output)
		{
			// The hidden span's id is UniqueID, the name the page uses to reach this control.
			output.Write("<span  style=\"visibility: hidden; display: none;\"  id=\"" + UniqueID + "\">");
			output.WriteLine("</span>");
		}
	}
}
