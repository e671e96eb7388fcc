/*
 * Builds the server side of an Ajax tree: a subclass supplies nodes through the abstract
 * GetRootNodes, GetChildNodes, GetNodes and InitUserParams, and this class turns them into table
 * rows. Each node travels to the client as a coded id made of tree id, type, identifiers and a
 * path of sibling positions. On a request, SendActionParams parses those ids back into
 * TreeNodeInternal objects, Response dispatches expand, full expand or collapse, and each handler
 * queues update, append or delete commands in m_pCommands, which ExecuteNodeActionRequest returns.
 * GetInitialTreeStructure renders the first page as HTML instead of commands. TreeNodeInfoCache,
 * keyed by encoded node id, is shared by every step so node data fetched once is reused.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.IO;

using RaltaDor.IceNet.Web.UI;
using RaltaDor.IceNet.Web.UI.Controls;
using RaltaDor.IceNet.Web.Ajax.UI.Extenders;

using RaltaDor.IceNet.Web.Utils;

namespace RaltaDor.IceNet.Web.Ajax.UI.Controls
{
	/// <summary>
	/// An instance holds request state in fields: the parsed request nodes, the queued commands,
	/// the node cache and the lazily built image index map. Rendering methods read
	/// m_pSendActionParams.Settings, so SendActionParams must be set before any rendering.
	/// </summary>
	public abstract class DhtmlTreeManager : IceNetAjaxResponseBuilder
	{
		#region Tree node internal
		/// <summary>
		/// Wraps one DhtmlTreeNode with what the client needs to place its row: the tree id, an
		/// expansion state (c_nodeExpanded, c_nodeCollapsed or c_nodeLeaf) and a path with one
		/// entry per level from the top, each entry being a sibling index followed by a position
		/// letter.
		/// </summary>
		public class TreeNodeInternal
		{
			// CONSTANTS
			public const int c_nodeExpanded = 0;
			public const int c_nodeCollapsed = 1;
			public const int c_nodeLeaf = 2;

			/// <summary>
			/// Position letters appended to a sibling index: S for an only child, F for the first
			/// of several, L for the last of several and M for any between. The renderer reads the
			/// last character of a path entry to choose connector images.
			/// </summary>
			public const string c_singleChild = "S";
			public const string c_firstChild = "F";
			public const string c_lastChild = "L";
			public const string c_middleChild = "M";
			// VARIABLES
			protected string m_fullId;
			protected string m_treeId;
			protected ArrayList m_aChildren;
			/// <summary>
			/// Path from the top level down to this node, e.g. {"1M", "2L"} for the last of three
			/// children under the middle top-level node.
			/// </summary>
			protected string[] m_aIndicesPath;
			protected int m_expansionState;
			public DhtmlTreeNode NodeInfo;
			/// <summary>
			/// Separators of the coded id: ':' joins a node's identifiers and '-' joins the fields
			/// of FullId. EncodeField escapes both inside values, so splitting on them stays
			/// unambiguous.
			/// </summary>
			public const char c_idSeparator = ':';
			public const string c_idSeparatorString = ":";
			public const char c_fieldSeparator = '-';
			public const string c_fieldSeparatorString = "-";

			/// <summary>
			/// Used when the whole path is already known, as when parsing a coded id; the array
			/// reference is stored as given.
			/// </summary>
			public TreeNodeInternal(string treeId, int expansionState, string[] aAllIndicesPath)
			{
				m_treeId = treeId;
				m_expansionState = expansionState;
				m_aIndicesPath = aAllIndicesPath;
			}
			/// <summary>
			/// Builds a child's path as the parent's path plus one entry. For index 0 of 3 the new
			/// entry is "0F", index 1 gives "1M", index 2 gives "2L", and index 0 of 1 gives "0S".
			/// The four checks exclude each other for 0 &lt;= index &lt; count, so exactly one
			/// letter is added. A null parent path yields a one-entry path.
			/// </summary>
			public TreeNodeInternal(string treeId, int expansionState, string[] aParentIndicesPath, int index, int allSiblingsCount)
			{
				m_treeId = treeId;
				m_expansionState = expansionState;

				string sCharIndex = index + "";
				if( index == 0 && allSiblingsCount == 1 )
				{
					sCharIndex += c_singleChild;
				}
				if( index == 0 && allSiblingsCount > 1 )
				{
					sCharIndex += c_firstChild;
				}
				if( index > 0 && index < allSiblingsCount - 1 )
				{
					sCharIndex += c_middleChild;
				}
				if( index == allSiblingsCount - 1 && allSiblingsCount > 1 )
				{
					sCharIndex += c_lastChild;
				}
				if( aParentIndicesPath != null )
				{
					int newLength = aParentIndicesPath.Length;
					m_aIndicesPath = new string[newLength + 1];
					Array.Copy(aParentIndicesPath, m_aIndicesPath, newLength);
					m_aIndicesPath[newLength] = sCharIndex;
				}
				else
				{
					m_aIndicesPath = new string[1];
					m_aIndicesPath[0] = sCharIndex;
				}
			}
			/// <summary>
			/// Parses the request's coded node list: entries are split on
			/// DhtmlTreeNodeActionParameters.c_nodeSeparator, and each entry is split on '-' into
			/// tree id, type, identifiers, then one field per path entry. Every parsed node starts
			/// collapsed and carries only its id, type and an empty name; GetInnerHtmlOfNode later
			/// replaces that stub through UpdateTreeNode. An entry with fewer than three fields
			/// throws IndexOutOfRangeException.
			/// </summary>
			public static TreeNodeInternal[] ParseTreeNodes(string codedNodes)
			{
				char[] nodeSeparator = { DhtmlTreeNodeActionParameters.c_nodeSeparator };
				char[] fieldSeparator = { c_fieldSeparator };
				string[] aNodes2 = codedNodes.Split(nodeSeparator);
				TreeNodeInternal[] aNodes = new TreeNodeInternal[aNodes2.Length];
				for (int i=0;i<aNodes.Length;i++)
				{
					string[] fields = aNodes2[i].Split(fieldSeparator);
					string sTreeId = fields[0];
					string sType = fields[1];
					string sIds = fields[2];
					// Fields after the third form the path. For "t-Root-rootNode" there are none,
					// which gives an empty path and a NestingLevel of -1.
					string[] sPaths = new string[fields.Length - 3];
					for (int j=3;j<fields.Length;j++)
					{
						sPaths[j-3] = fields[j];
					}
					aNodes[i] = new TreeNodeInternal(sTreeId, c_nodeCollapsed, sPaths);
					DhtmlTreeNode nodeInfo = new DhtmlTreeNode();
					nodeInfo.NodeId.Identifiers = DecodeIds(sIds);
					nodeInfo.Name = "";
					nodeInfo.NodeId.Type = DecodeField(sType);
					aNodes[i].NodeInfo = nodeInfo;
				}
				return aNodes;
			}
			public string TreeId
			{
				get { return m_treeId; }
			}
			public int ExpansionState
			{
				get { return m_expansionState; }
				set 
				{ 
					m_expansionState = value; 	
				}
			}
			public string[] IndicesPath
			{
				get { return m_aIndicesPath; } 
			}
			/// <summary>
			/// Zero-based depth, so a one-entry path is level 0. A null path also gives 0. An empty
			/// path, as on the synthetic root from GetMainRoot, gives -1, so that root's children
			/// land on level 0.
			/// </summary>
			public int NestingLevel
			{
				get 
				{ 
					if (IndicesPath == null)
					{
						return 0;
					}
					else
					{
						return IndicesPath.Length - 1; 
					}
				}
			}
			/// <summary>
			/// Coded id used as the row's id and sent back by the client: URL-encoded tree id, '-',
			/// URL-encoded escaped type, '-', URL-encoded identifiers, then '-' and each path
			/// entry. For tree "t", type "Doc", identifiers {"7"} and path {"0F","2L"} it is
			/// "t-Doc-7-0F-2L", which ParseTreeNodes splits back into the same fields once the
			/// request is URL-decoded. It is built once and cached, so later changes to NodeInfo's
			/// type or identifiers do not change it.
			/// </summary>
			public string FullId
			{
				get 
				{	
					if (m_fullId == null)
					{
						string sCharCOMMA = c_fieldSeparatorString;
						m_fullId = "";
						m_fullId += HttpUtility.UrlEncode(TreeId) + sCharCOMMA;
						m_fullId += HttpUtility.UrlEncode(EncodeField(NodeInfo.NodeId.Type)) + sCharCOMMA;
						m_fullId +=  HttpUtility.UrlEncode(GetEncodedIds());
						if (IndicesPath != null)
						{
							for (int i=0;i<IndicesPath.Length;i++)
							{
								m_fullId += sCharCOMMA + IndicesPath[i];
							}
						}
					}
					return m_fullId; 
				}
			}
			/// <summary>
			/// Inverse of EncodeIds: splits on ':' and unescapes each part, so "a:b\sc" gives {"a",
			/// "b:c"}. An empty string gives a single empty identifier.
			/// </summary>
			internal static string[] DecodeIds(string encodedIds)
			{
				string[] ids = encodedIds.Split(c_idSeparator);
				string[] retIds = new string[ids.Length];
				for (int i=0;i<ids.Length;i++)
				{
					retIds[i] = DecodeField(ids[i]);
				}
				return retIds;
			}
			/// <summary>
			/// Joins the escaped identifiers with ':' and keeps null or empty entries as empty
			/// slots, so positions survive: {"a", null, "b"} gives "a::b". A null or empty array
			/// gives an empty string.
			/// </summary>
			internal static string EncodeIds(string[] aIds)
			{
				StringBuilder encodedIds = new StringBuilder();
				if (aIds != null && aIds.Length != 0)
				{
					for (int i=0;i<aIds.Length-1;i++)
					{
						if (!String.IsNullOrEmpty(aIds[i]))
						{
							encodedIds.Append(EncodeField(aIds[i]));
						}
						encodedIds.Append(c_idSeparator);
					}
					if (!String.IsNullOrEmpty(aIds[aIds.Length-1]))
					{
						encodedIds.Append(EncodeField(aIds[aIds.Length-1]));
					}
				}
				return encodedIds.ToString();
			}
			internal string GetEncodedIds()
			{
				return EncodeIds(this.NodeInfo.NodeId.Identifiers);
			}			
			/// <summary>
			/// The backslash is escaped first, so the backslashes introduced for ':' (\s) and '-'
			/// (\S) are not doubled afterwards. For example, "a-b:c" becomes "a\Sb\sc".
			/// </summary>
			internal static string EncodeField(string fieldValue)
			{
				return fieldValue.Replace("\\", "\\\\").Replace(c_idSeparatorString, "\\s").Replace(c_fieldSeparatorString, "\\S");
			}
			/// <summary>
			/// Reverses EncodeField with a one-character escape flag. A backslash switches to
			/// escape mode, and the next character must be '\', 's' or 'S'; any other character
			/// throws ApplicationException. A value without any backslash is returned unchanged.
			/// </summary>
			internal static string DecodeField(string encodedFieldValue)
			{
				if (!encodedFieldValue.Contains("\\"))
				{
					return encodedFieldValue;
				}
				else
				{
					bool specialCharMode = false;
					StringBuilder decodedValue = new StringBuilder();
					foreach (char encodedChar in encodedFieldValue)
					{
						if (specialCharMode)
						{
							if (encodedChar == '\\')
							{
								decodedValue.Append('\\');
							}
							else if (encodedChar == 's')
							{
								decodedValue.Append(c_idSeparator);
							}
							else if (encodedChar == 'S')
							{
								decodedValue.Append(c_fieldSeparatorString);
							}
							else
							{
								throw new ApplicationException("Encoding error.");
							}
							specialCharMode = false;
						}
						else
						{
							if (encodedChar == '\\')
							{
								specialCharMode = true;
							}
							else
							{
								decodedValue.Append(encodedChar);
							}
						}
					}
					return decodedValue.ToString();
				}
			}
			/// <summary>
			/// Returns the position letter, which is the last character of the path entry at the
			/// given level. Multi-digit indices such as "12M" still yield the letter. The level
			/// must lie inside the path; passing NestingLevel reads the node's own entry.
			/// </summary>
			public string GetPositionOfAncestor(int ancestorLevel)
			{
				string sChar = IndicesPath[ancestorLevel];
				return sChar.Substring(sChar.Length-1, 1);
			}
		}
		#endregion
		#region Tree manager's instance part
		// user variables
		private string m_sHighlightNodeCssClass = "ice_tree_highlighted";
		/// <summary>
		/// CSS class added to the row class of highlighted nodes in GetInitialTreeStructure.
		/// </summary>
		public string HighlightNodeCssClass
		{
			get { return m_sHighlightNodeCssClass; } 
			set { m_sHighlightNodeCssClass = value; } 
		}
		// internal variables
		public PlaceHolder EventArgsControl;
		/// <summary>
		/// Commands queued by the action handlers in the order they are built.
		/// ExecuteNodeActionRequest copies the whole list into the response in that order.
		/// </summary>
		protected List<DhtmlTreeCommand> m_pCommands = new List<DhtmlTreeCommand>();
		/// <summary>
		/// Nodes named by the current request, parsed in the SendActionParams setter; the action
		/// handlers act on each of them.
		/// </summary>
		protected TreeNodeInternal[] m_aNodes;
		/// <summary>
		/// Node data keyed by NodeId.EncodeNodeId(). CreateNodesInternal, UpdateTreeNode and
		/// GetNodesWithCache fill it, and GetNodesWithCache reads it so a cached node is not
		/// fetched through GetNodes again. A later store under the same key replaces the earlier
		/// node.
		/// </summary>
		protected Dictionary<string, DhtmlTreeNode> m_pTreeNodeInfoCache;
		protected string[] m_nodeTypes;
		/// <summary>
		/// Column definitions. Index 0 is the tree column, and each later index pairs with the
		/// node's ExtraCells entry one position earlier.
		/// </summary>
		public List<DhtmlTreeColumn> m_aColumns = new List<DhtmlTreeColumn>();
		/// <summary>
		/// Budget of child nodes that a full expand loads, counted across all nodes of one
		/// ExpandNodes call.
		/// </summary>
		private int m_fullExpandCount = 200;
		// variables
		private DhtmlTreeNodeActionParameters m_pSendActionParams;
		private IceNetAjaxAttributesCollection m_UserParams;
		/// <summary>
		/// Lazily built map from image CSS class name to its index in the image resource list; see
		/// GetImageIndex.
		/// </summary>
		private Dictionary<string, int> m_idCache;
		private bool m_highlightNodeOnClick = false;

		/// <summary>
		/// Data source contract. GetChildNodes returns the children of one node, and GetRootNodes
		/// returns the top level. GetNodes returns full data for the given ids, and
		/// EnsureNodeProtocolValidity checks that the results match those ids one for one and in
		/// order. InitUserParams runs after UserParams is set.
		/// </summary>
		protected abstract DhtmlTreeNode[] GetChildNodes(DhtmlTreeNodeId parentNodeDescription);
		protected abstract DhtmlTreeNode[] GetNodes(List<DhtmlTreeNodeId> nodes);
		protected abstract DhtmlTreeNode[] GetRootNodes();
		protected abstract void InitUserParams();

		// properties
		public DhtmlTreeNodeActionParameters SendActionParams
		{
			// Setting the request parameters also loads state from them: first UserParams from the
			// settings, then Nodes from the node list, and finally InitUserParams, so the subclass
			// sees both. An empty list or the literal "none" leaves Nodes at its earlier value.
			set
			{
				m_pSendActionParams = value;
				m_UserParams = m_pSendActionParams.Settings.UserParams;
				
				// The whole list is URL-decoded before splitting, matching FullId, whose fields
				// are URL-encoded one by one.
				string sNodes = HttpUtility.UrlDecode(m_pSendActionParams.nodes);
				if (sNodes != null && sNodes.Length > 0 && !sNodes.Equals("none"))
				{
					Nodes = TreeNodeInternal.ParseTreeNodes(sNodes);
				}
				InitUserParams();
			}
			get { return m_pSendActionParams; }				
		}
		public IceNetAjaxAttributesCollection UserParams
		{
			get 
			{ 
				return m_UserParams;
			}
			set
			{
				m_UserParams = value;
			}
		}
		public List<DhtmlTreeColumn> Columns
		{
			get { return m_aColumns; }	
		}
		public bool HighlightNodeOnClick
		{
			get { return m_highlightNodeOnClick; } 
			set { m_highlightNodeOnClick = value; } 
		}
		public int FullExpandCount
		{
			get { return m_fullExpandCount; }
			set { m_fullExpandCount = value; }
		}


		/// <summary>
		/// Entry point for a tree request. It looks up the manager registered under the settings'
		/// DhtmlTreeManagerIdentifier through the inherited GetResponsBuilder and lets that manager
		/// handle the parameters.
		/// </summary>
		static public DhtmlTreeResponse ExecuteRequest(DhtmlTreeNodeActionParameters pParams)
		{
			return GetResponsBuilder<DhtmlTreeManager>(pParams.Settings.DhtmlTreeManagerIdentifier).ExecuteNodeActionRequest(pParams);
		}
		/// <summary>
		/// Runs one request and packs the queued commands into the response. State starts true. Any
		/// exception from parsing, the data source or rendering turns State false with the
		/// exception's message, and Commands is then not assigned. An action name that Response
		/// does not know yields State true and no new commands.
		/// </summary>
		protected virtual DhtmlTreeResponse ExecuteNodeActionRequest(DhtmlTreeNodeActionParameters pParams)
		{
			DhtmlTreeResponse dhtmlTreeResponse = new DhtmlTreeResponse();
			dhtmlTreeResponse.State = true;
			try
			{
				this.SendActionParams = pParams;
				this.Response();
				// Commands are copied only after Response finishes, so a failing request returns
				// none of the commands queued before the failure.
				dhtmlTreeResponse.Commands = this.m_pCommands.ToArray();
			}
			catch (System.Exception exception)
			{
				dhtmlTreeResponse.State = false;
				dhtmlTreeResponse.ErrorMessage = exception.Message;
			}
			return dhtmlTreeResponse;
		}
		public DhtmlTreeManager()
		{
			this.TreeNodeInfoCache = new System.Collections.Generic.Dictionary<string, DhtmlTreeNode>();
		}
		public Dictionary<string, DhtmlTreeNode> TreeNodeInfoCache
		{
			get { return m_pTreeNodeInfoCache; }
			set { m_pTreeNodeInfoCache = value; }
		}
		public TreeNodeInternal[] Nodes
		{
			set { m_aNodes = value; }
			get { return m_aNodes; }
		}
		/// <summary>
		/// Dispatches on the case-sensitive action name: "expand" loads one level, "fullexpand"
		/// loads descendants up to FullExpandCount, and "collapse" removes the children; any other
		/// name does nothing.
		/// </summary>
		protected void Response()
		{
			if (m_pSendActionParams.ActionName.Equals("expand"))
			{
				HandleExpandAction(false);
			}
			else if (m_pSendActionParams.ActionName.Equals("fullexpand"))
			{
				HandleExpandAction(true);
			}
			else if (m_pSendActionParams.ActionName.Equals("collapse"))
			{
				HandleCollapseAction();
			}
		}
		// recursive implementation
		protected void ExpandNodes(DhtmlTreeNode[] aNodes)
		{
			// One counter is threaded through all top nodes, so the FullExpandCount budget covers
			// the whole call rather than each node.
			int fullExpandCount = 0;
			foreach( DhtmlTreeNode node in aNodes )
			{
				fullExpandCount = ExpandNodesRecursive(node, fullExpandCount);
			}
		}
		/// <summary>
		/// Loads the children of pNode and then, depth first, those of its descendants while the
		/// running count stays below m_fullExpandCount, and returns the new count. With the default
		/// 200: a node with 150 children brings the count to 150, its first child with 60 children
		/// brings it to 210, and the walk stops. Later siblings keep their Children lists as they
		/// were.
		/// </summary>
		private int ExpandNodesRecursive(DhtmlTreeNode pNode, int currentNodeCount)
		{
			if (currentNodeCount < m_fullExpandCount)
			{
				// Clearing first keeps a repeated expansion from adding the same children twice.
				pNode.Children.Clear();
				pNode.Children.AddRange( GetChildNodes(pNode.NodeId) );
				currentNodeCount += pNode.Children.Count;
			}
			// Checked again after loading, since this node's own children may have used up the
			// budget.
			if (currentNodeCount < m_fullExpandCount)
			{
				foreach( DhtmlTreeNode node in pNode.Children )
				{
					currentNodeCount = ExpandNodesRecursive(node, currentNodeCount);
					if (currentNodeCount >= m_fullExpandCount)
					{
						break;
					}
				}
			}
			return currentNodeCount;
		}
		/// <summary>
		/// Queues one client command aimed at the element whose id is pNode.FullId. The three
		/// wrappers below only fix the command name, and the delete command carries no rows.
		/// </summary>
		protected void BuildSingleCommand(string commandName, TreeNodeInternal pNode, DhtmlTreeCommandRow[] html)
		{
			DhtmlTreeCommand pCommand = new DhtmlTreeCommand();
			pCommand.Name = commandName;
			pCommand.DivId = pNode.FullId;
			pCommand.Rows = html;
			m_pCommands.Add(pCommand);
		}
		protected void BuildUpdateCommand(TreeNodeInternal pNode, DhtmlTreeCommandRow[] html)
		{
			BuildSingleCommand("update", pNode, html);
		}
		protected void BuildAppendCommand(TreeNodeInternal pNode, DhtmlTreeCommandRow[] html)
		{
			BuildSingleCommand("append", pNode, html);
		}
		protected void BuildDeleteCommand(TreeNodeInternal pNode)
		{
			BuildSingleCommand("delete", pNode, null);
		}
		/// <summary>
		/// For each requested node, fetches its children, with descendants for a full expand. It
		/// then marks the node expanded, or a leaf when nothing came back, and queues an update
		/// that redraws the node's own row with the new toggle image. Last it queues an append with
		/// rows for the children and any loaded descendants in pre-order, so the update always
		/// precedes the append.
		/// </summary>
		protected void HandleExpandAction(bool fullExpand)
		{
			if (Nodes != null)
			{
				for (int it=0;it<Nodes.Length;it++)
				{
					TreeNodeInternal[] aChildren = GetChildNodes(this.Nodes[it], fullExpand);
					if (aChildren != null && aChildren.Length != 0)
					{
						// A node that reported children but now returns none becomes a leaf, so
						// its row loses the toggle link.
						this.Nodes[it].ExpansionState = TreeNodeInternal.c_nodeExpanded;
					}
					else
					{
						this.Nodes[it].ExpansionState = TreeNodeInternal.c_nodeLeaf;
					}

					// update current row
					BuildUpdateCommand(Nodes[it], new DhtmlTreeCommandRow[]{GetHtmlOfNode(Nodes[it])});

					// Rows are collected in display order: each child, followed by its loaded
					// descendants, comes before the next child.
					List<DhtmlTreeCommandRow> trStack = new List<DhtmlTreeCommandRow>();
					foreach( TreeNodeInternal pChildNode in aChildren )
					{
						GetHtmlOfNodeRecursive(pChildNode, trStack);
					}
					BuildAppendCommand(Nodes[it], trStack.ToArray());
				}
			}
		}
		/// <summary>
		/// For each requested node, queues a delete of the rows under it. It then marks the node
		/// collapsed and queues a redraw of its row, so the toggle shows plus and points to expand.
		/// </summary>
		protected void HandleCollapseAction()
		{
			if (Nodes != null)
			{
				for (int it=0;it<Nodes.Length;it++)
				{
					// delete children rows
					BuildDeleteCommand(Nodes[it]);

					Nodes[it].ExpansionState = TreeNodeInternal.c_nodeCollapsed;

					// update current row
					BuildUpdateCommand(Nodes[it], new DhtmlTreeCommandRow[]{GetHtmlOfNode(Nodes[it])});
				}
			}
		}
		protected DhtmlTreeCommandRow GetHtmlOfNode(TreeNodeInternal pNode)
		{
			return GetInnerHtmlOfNode(pNode);
		}
		/// <summary>
		/// Builds the toggle handler text, e.g. "javascript:return
		/// initParams('expand','t-Doc-7-0F');", with both arguments escaped for a JavaScript string
		/// literal.
		/// </summary>
		private string CreateImageOclickEvent(string operatrionName, string nodeId)
		{
			StringBuilder clickJs = new StringBuilder();
			clickJs.Append("javascript:return initParams('");
			clickJs.Append(HttpUtility.JavaScriptStringEncode(operatrionName));
			clickJs.Append("','");
			clickJs.Append(HttpUtility.JavaScriptStringEncode(nodeId));
			clickJs.Append("');");
			return clickJs.ToString();
		}
		/// <summary>
		/// Builds the command row for one node: the connector image indexes, the HTML that opens
		/// and closes around those images in the first cell, and one cell per further column. The
		/// images are kept as indexes, and GetInitialTreeStructure inserts them between innerHTML1
		/// and innerHTML2.
		/// </summary>
		protected DhtmlTreeCommandRow GetInnerHtmlOfNode(TreeNodeInternal pNode)
		{
			DhtmlTreeCommandRow pNodeCmd = new DhtmlTreeCommandRow();
			pNodeCmd.FirstTd = new DhtmlTreeMainTd();


			DhtmlTreeNode[] aNodeWithInfo = new DhtmlTreeNode[]{pNode.NodeInfo};
			// Flagging the node makes UpdateTreeNode fetch it through GetNodesWithCache, which
			// returns the cached entry stored by CreateNodesInternal when one exists.
			// ParseTreeNodes does not cache its stubs, so unless their ids are already cached they
			// get their full data, including the name, from GetNodes.
			pNode.NodeInfo.RequiresUpdate = true;
			aNodeWithInfo[0] = pNode.NodeInfo;
			pNode.NodeInfo = this.UpdateTreeNode(aNodeWithInfo)[0];

			// One image per level: for NestingLevel 1 there are two, the ancestor column and the
			// node's own toggle.
			pNodeCmd.FirstTd.Images = new int[(pNode.NestingLevel + 1)];
			// An ancestor column shows a vertical edge when the ancestor at that level is a first
			// or middle child, meaning more siblings follow below it. It stays blank when that
			// ancestor was the last or only child. For path {"1M", "2L"}, column 0 is an edge.
			for (int j=0;j<pNode.NestingLevel;j++)
			{	
				string sChar = pNode.GetPositionOfAncestor(j);
				if (sChar.Equals("F") || sChar.Equals("M"))
				{
					pNodeCmd.FirstTd.Images[j] = GetImageIndex("edge");
				}
				else
				{
					pNodeCmd.FirstTd.Images[j] = GetImageIndex("blank");
				}
			}
			// "S", "F", "L", "M"
			string sNodeImageType = DetectNodeImagePrefix(pNode);
			string jsPrefix = "javascript:";
			// The last image combines the position prefix with the state. An expanded node shows
			// minus with a collapse handler, a collapsed node shows plus with an expand handler,
			// and a leaf shows only the leaf image with no handler. A collapsed top-level first
			// child therefore uses "first_plus".
			switch (pNode.ExpansionState)
			{
				case TreeNodeInternal.c_nodeExpanded:
					pNodeCmd.FirstTd.LastImageOnClick = CreateImageOclickEvent("collapse", pNode.FullId);
					pNodeCmd.FirstTd.Images[pNodeCmd.FirstTd.Images.Length - 1] = GetImageIndex(sNodeImageType + "minus");
					break;
				case TreeNodeInternal.c_nodeCollapsed:
					pNodeCmd.FirstTd.LastImageOnClick = CreateImageOclickEvent("expand", pNode.FullId);
					pNodeCmd.FirstTd.Images[pNodeCmd.FirstTd.Images.Length - 1] = GetImageIndex(sNodeImageType + "plus");
					break;
				case TreeNodeInternal.c_nodeLeaf:
					pNodeCmd.FirstTd.Images[pNodeCmd.FirstTd.Images.Length - 1] = GetImageIndex(sNodeImageType + "leaf");
					break;
			}	

		
			// Cells with the node's icon and state icons, placed before the name cell.
			string sInitParams = GetNodeImageHtml(pNode, jsPrefix);
		
			StringBuilder sColumn1Style = new StringBuilder();
			using (MemoryStream tempWriteStream = new MemoryStream())
			{
				using (TextWriter twstr = new StreamWriter(tempWriteStream))
				{
					using (HtmlTextWriter tempHtw = new HtmlTextWriter(twstr))
					{	
						// The id "h" plus FullId and the default class land on whichever tag opens
						// next: the <a> opened by AppendNodeHyperLinkAttributes for link nodes, or
						// the <span> below for plain nodes. "ice_link" is added only when neither
						// the link's own class nor the node's class is set, because
						// AppendNodeHyperLinkAttributes adds those.
						tempHtw.AddAttribute(HtmlTextWriterAttribute.Id, "h" + pNode.FullId);
						switch (pNode.NodeInfo.ReferenceType)
						{
							case DhtmlTreeReferenceType.Href:
								if (String.IsNullOrEmpty(pNode.NodeInfo.HyperLink.Class) &&
									String.IsNullOrEmpty(pNode.NodeInfo.Class))
								{
									tempHtw.AddAttribute(HtmlTextWriterAttribute.Class, "ice_link");
								}
								break;
							case DhtmlTreeReferenceType.OuterHandler:
								if (String.IsNullOrEmpty(pNode.NodeInfo.OuterHandlerClass) &&
									String.IsNullOrEmpty(pNode.NodeInfo.Class))
								{
									tempHtw.AddAttribute(HtmlTextWriterAttribute.Class, "ice_link");
								}
								break;
						}
						AppendNodeHyperLinkAttributes(pNode, tempHtw, true);
						if (pNode.NodeInfo.ReferenceType == DhtmlTreeReferenceType.None)
						{
							tempHtw.RenderBeginTag(HtmlTextWriterTag.Span);
						}
						tempHtw.Write("&nbsp;");				
						tempHtw.Write(HttpContext.Current.Server.HtmlEncode(pNode.NodeInfo.Name));
						// Closes the <a> or the <span>, whichever was opened.
						tempHtw.RenderEndTag();				
						tempHtw.Flush();
						// The writer is flushed and the stream rewound, so the rendered text can
						// be read back into a string.
						tempWriteStream.Position = 0;
						using (TextReader treader = new StreamReader(tempWriteStream))
						{
							sColumn1Style.Append(treader.ReadToEnd());
						}
					}
				}
			}

			// FullId becomes the row id, and PathLength (depth plus one) becomes the row's leading
			// class in GetInitialTreeStructure.
			pNodeCmd.FullId = pNode.FullId;
			pNodeCmd.PathLength = pNode.IndicesPath.Length;

			string onContextMenu = GetOnContextMenu(pNode);
			if (!String.IsNullOrEmpty(onContextMenu))
			{
				pNodeCmd.OnContextMenu = onContextMenu;
			}

			StringBuilder sTableBegin = new StringBuilder();
			sTableBegin.Append("<table style=\"height: 17px;\">");
			sTableBegin.Append("<tbody><tr><td style=\"white-space: nowrap;\">");

			// innerHTML1 opens the outer table and the cell that will hold the connector images.
			pNodeCmd.FirstTd.innerHTML1 = sTableBegin.ToString();

			// innerHTML2 closes the image cell and adds an inner table carrying the node's class,
			// the encoded node id and the name as data attributes, followed by the icon cells and
			// the name cell.
			sTableBegin = new StringBuilder();
			sTableBegin.Append("</td><td><table");
			// A highlighted node without a class still gets the attribute, with an empty value.
			if (!String.IsNullOrEmpty(pNode.NodeInfo.Class) || pNode.NodeInfo.Highlighted)
			{
				sTableBegin.Append(" class=\"" + (pNode.NodeInfo.Class != null ? pNode.NodeInfo.Class : "") + "\" ");
				pNodeCmd.Highlighted = pNode.NodeInfo.Highlighted;
			}
			// oživení node!
			sTableBegin.Append(" data-node-id=\"" + HttpContext.Current.Server.HtmlEncode(pNode.NodeInfo.NodeId.EncodeNodeId()) +"\" ");
			sTableBegin.Append(" data-node-name=\"" + HttpContext.Current.Server.HtmlEncode(pNode.NodeInfo.Name) + "\" ");
			// konec oživení node!
			sTableBegin.Append("><tbody><tr>");				
			sTableBegin.Append(sInitParams);
			sTableBegin.Append("<td style=\"white-space: nowrap; \">");					
			sTableBegin.Append(sColumn1Style);
			sTableBegin.Append("&nbsp;");
			sTableBegin.Append("</td></tr></tbody></table></td></tr></tbody></table>\n");

			pNodeCmd.FirstTd.innerHTML2 = sTableBegin.ToString();
			pNodeCmd.FirstTd.className = GetColumnClass(0);


			// The first cell takes column 0's class, or null when no columns are defined. The
			// cells for columns 1 and up are built next.
			List<DhtmlTreeTd> pTdsColumns = new List<DhtmlTreeTd>();
			CreateHtmlColumns(pNode, pTdsColumns);
			pNodeCmd.Tds = pTdsColumns.ToArray();
			return pNodeCmd;
		}
		// pøevzetí tøídy definující formátování buòky tabulky/sloupce stromu
		internal string GetColumnClass(int columnIndex)
		{
			// Returns null when the index is past the defined columns, and the renderers then
			// write no class attribute.
			if (Columns != null && Columns.Count > columnIndex)
			{
				return Columns[columnIndex].ColumnCssClass;
			}
			else
			{
				return null;
			}
		}
		/// <summary>
		/// Opens an &lt;a&gt; only when the cell has a NavigateUrl, using TextCssClass or
		/// "ice_link" as its class. AppendNodeHyperLinkEndTag repeats the same test, so begin and
		/// end tags stay paired.
		/// </summary>
		private void AppendNodeHyperLinkBeginTag(HtmlTextWriter htw, DhtmlTreeCell dataCell)
		{
			if (dataCell.NavigateUrl != null)
			{
				htw.AddAttribute(HtmlTextWriterAttribute.Class, (dataCell.TextCssClass != null ? dataCell.TextCssClass : "ice_link"));
				htw.AddAttribute(HtmlTextWriterAttribute.Href, RaltaDor.IceNet.Web.Utils.UrlUtils.ResolveClientUrl(dataCell.NavigateUrl));
				if (dataCell.Target != null)
				{
					htw.AddAttribute(HtmlTextWriterAttribute.Target, dataCell.Target);
				}
				htw.RenderBeginTag(HtmlTextWriterTag.A);
			}
		}
		private void AppendNodeHyperLinkEndTag(HtmlTextWriter htw, DhtmlTreeCell dataCell)
		{
			if (dataCell.NavigateUrl != null)
			{
				htw.RenderEndTag();
			}
		}
		/// <summary>
		/// Fills one cell per column after the tree column. Extra cells fill the columns in order,
		/// limited to the smaller of ExtraCells.Count and Columns.Count minus one. The remaining
		/// columns get a non-breaking space with the column's class. With four columns and two
		/// extra cells, columns 1 and 2 come from the cells and column 3 is blank; with no
		/// ExtraCells, every column from 1 on is blank.
		/// </summary>
		private void CreateHtmlColumns(TreeNodeInternal pNode, List<DhtmlTreeTd> trTds)
		{
			int iiStart = 1;
			if (pNode.NodeInfo.ExtraCells != null)
			{
				for (int i=0; i < System.Math.Min(pNode.NodeInfo.ExtraCells.Count, Columns.Count - 1); i++)
				{
					DhtmlTreeCell dataCell = pNode.NodeInfo.ExtraCells[i];
					StringBuilder columnHtml = new StringBuilder();
					columnHtml.Append("<table cellpadding=\"0\" cellspacing=\"0\"  border=\"0\" style=\"height: 17px;\">");
					columnHtml.Append("<tbody><tr><td style=\"white-space: nowrap;\">");

					// Each extra cell is an inner table with an image cell, linked when
					// NavigateUrl is set, and a text cell. Without ImageUrl the image cell holds
					// only a space.
					if (dataCell.ImageUrl != null)
					{
						using (MemoryStream tempWriteStream = new MemoryStream())
						{
							using (TextWriter twstr = new StreamWriter(tempWriteStream))
							{
								using (HtmlTextWriter tempHtw = new HtmlTextWriter(twstr))
								{		
									JavaScriptEventItemAppender.Append(tempHtw, dataCell.JavaScriptEvents);

									AppendNodeHyperLinkBeginTag(tempHtw, dataCell);

									tempHtw.AddAttribute(HtmlTextWriterAttribute.Src, RaltaDor.IceNet.Web.Utils.UrlUtils.ResolveClientUrl(dataCell.ImageUrl));
									tempHtw.AddAttribute(HtmlTextWriterAttribute.Alt, (dataCell.ImageAlt != null ? dataCell.ImageAlt : "image"));
									tempHtw.AddAttribute(HtmlTextWriterAttribute.Border, "0");
									tempHtw.RenderBeginTag(HtmlTextWriterTag.Img);
									tempHtw.RenderEndTag();

									AppendNodeHyperLinkEndTag(tempHtw, dataCell);

									tempHtw.Flush();
								}
								twstr.Flush();
								tempWriteStream.Position = 0;
								using (TextReader treader = new StreamReader(tempWriteStream))
								{
									columnHtml.Append(treader.ReadToEnd());
								}
							}
						}
					}
					else
					{
						columnHtml.Append("&nbsp;");
					}
					columnHtml.Append("</td><td style=\"white-space: nowrap;\">");
					using (MemoryStream tempWriteStream = new MemoryStream())
					{
						using (TextWriter twstr = new StreamWriter(tempWriteStream))
						{
							using (HtmlTextWriter tempHtw = new HtmlTextWriter(twstr))
							{
								JavaScriptEventItemAppender.Append(tempHtw, dataCell.JavaScriptEvents);
								// Linked text takes its class from AppendNodeHyperLinkBeginTag.
								// Plain text goes into a span with TextCssClass or "ice_text_std".
								// A null Text is shown as a space.
								if (dataCell.NavigateUrl != null)
								{
									AppendNodeHyperLinkBeginTag(tempHtw, dataCell);
									tempHtw.Write("&nbsp;" + (dataCell.Text != null ? dataCell.Text : "&nbsp;"));
									AppendNodeHyperLinkEndTag(tempHtw, dataCell);
								}
								else
								{
									tempHtw.AddAttribute(HtmlTextWriterAttribute.Class, (dataCell.TextCssClass != null ? dataCell.TextCssClass : "ice_text_std"));
									tempHtw.RenderBeginTag(HtmlTextWriterTag.Span);
									tempHtw.Write("&nbsp;" + (dataCell.Text != null ? dataCell.Text : "&nbsp;"));
									tempHtw.RenderEndTag();
								}
								tempHtw.Flush();
							}
							twstr.Flush();
							tempWriteStream.Position = 0;
							using (TextReader treader = new StreamReader(tempWriteStream))
							{
								columnHtml.Append(treader.ReadToEnd());
							}
						}
					}
					columnHtml.Append("</td></tr></tbody></table>");
					// The cell's own CellCssClass overrides the column class; iiStart tracks the
					// next column to fill.
					trTds.Add(new DhtmlTreeTd(columnHtml.ToString(), (dataCell.CellCssClass != null ? dataCell.CellCssClass : GetColumnClass(iiStart))));
					iiStart++;
				}
			}
			for (int i = iiStart; i < Columns.Count; i++)
			{
				trTds.Add(new DhtmlTreeTd("&nbsp;", Columns[i].ColumnCssClass));
			}
		}		
		/// <summary>
		/// Builds a call such as "highlightNode('frame','none', 'tree', 'id'); " from the settings'
		/// MainFrameId and TreeId and the node's encoded id, each escaped for a JavaScript string.
		/// It is used as an onclick when HighlightNodeOnClick is set.
		/// </summary>
		public string GetHighlightNodeJavaScript(TreeNodeInternal pNode)
		{
			StringBuilder highlightNode = new StringBuilder();
			highlightNode.Append("highlightNode('");
			highlightNode.Append(HttpUtility.JavaScriptStringEncode(m_pSendActionParams.Settings.MainFrameId));
			highlightNode.Append("','none', '"); 
			highlightNode.Append(HttpUtility.JavaScriptStringEncode(m_pSendActionParams.Settings.TreeId));
			highlightNode.Append("', '"); 
			highlightNode.Append(HttpUtility.JavaScriptStringEncode(pNode.NodeInfo.NodeId.EncodeNodeId()));
			highlightNode.Append("'); ");
			return highlightNode.ToString();
		}
		/// <summary>
		/// Builds the onclick script for an outer-handler node, or for one that updates a postback
		/// control. First comes an optional call of OuterHandlerMethod with the encoded
		/// identifiers, the type and the HTML-encoded name. Next comes the settings'
		/// PostBackClientHyperlink with every "#" replaced by the node's encoded identifiers. It
		/// ends with "return false;" so the click does not follow the link's empty href. When
		/// neither case applies it returns an empty string.
		/// </summary>
		public string GetOuterHandlerJavaScript(TreeNodeInternal pNode)
		{
			StringBuilder oHandlerJs = new StringBuilder();
			if (pNode.NodeInfo.ReferenceType == DhtmlTreeReferenceType.OuterHandler || pNode.NodeInfo.UpdatePostBackControl)
			{
				if (pNode.NodeInfo.ReferenceType == DhtmlTreeReferenceType.OuterHandler && pNode.NodeInfo.OuterHandlerMethod != null)
				{
					oHandlerJs.Append(pNode.NodeInfo.OuterHandlerMethod);
					oHandlerJs.Append("('");
					oHandlerJs.Append(HttpUtility.JavaScriptStringEncode(pNode.NodeInfo.NodeId.EncodedIdentifiers));
					oHandlerJs.Append("', '");
					oHandlerJs.Append(HttpUtility.JavaScriptStringEncode(pNode.NodeInfo.NodeId.Type));
					oHandlerJs.Append("', '");
					oHandlerJs.Append(HttpUtility.JavaScriptStringEncode(HttpContext.Current.Server.HtmlEncode(pNode.NodeInfo.Name)));
					oHandlerJs.Append("'); ");
				}
				if (pNode.NodeInfo.UpdatePostBackControl)					
				{
					oHandlerJs.Append(this.m_pSendActionParams.Settings.PostBackClientHyperlink.Replace("#", HttpUtility.JavaScriptStringEncode(pNode.GetEncodedIds())));
					oHandlerJs.Append("; ");
				}
				oHandlerJs.Append("return false;");
			}
			return oHandlerJs.ToString();
		}		
		/// <summary>
		/// Returns the popup menu handler for the node's encoded id when the settings name a popup
		/// menu manager. Otherwise it returns an empty string, and the row gets no oncontextmenu.
		/// </summary>
		private string GetOnContextMenu(TreeNodeInternal pNode)
		{
			string contextMenuText = "";
			if (m_pSendActionParams.Settings.PopupMenuManagerIdentifier != null)
			{
				contextMenuText = PopupMenuExtender.GetOnContextMenu(pNode.NodeInfo.NodeId.EncodeNodeId());
			}
			return contextMenuText;
		}		
		/// <summary>
		/// Chooses the connector image prefix from the node's own position letter. Below the top
		/// level, an only child uses "last_" and a first child uses "middle_"; at the top level
		/// they use "single_" and "first_". Last and middle children use "last_" and "middle_" at
		/// any level, and any other letter falls back to "single_". A collapsed only child at level
		/// 2 thus shows "last_plus".
		/// </summary>
		private string DetectNodeImagePrefix(TreeNodeInternal pNode)
		{
			string sNodeImage = "";
			switch (pNode.GetPositionOfAncestor(pNode.NestingLevel))
			{
				case TreeNodeInternal.c_singleChild:
					if (pNode.NestingLevel > 0)
					{
						sNodeImage += "last_";
					}
					else
					{
						sNodeImage += "single_";
					}
					break;
				case TreeNodeInternal.c_firstChild:
					if (pNode.NestingLevel > 0)
					{
						sNodeImage += "middle_";
					}
					else
					{
						sNodeImage += "first_";
					}
					break;
				case TreeNodeInternal.c_lastChild:
					sNodeImage += "last_";
					break;
				case TreeNodeInternal.c_middleChild:
					sNodeImage += "middle_";
					break;
				default:
					sNodeImage += "single_";
					break;
			}
			return sNodeImage;
		}
		/// <summary>
		/// Renders the icon cell and up to three state icon cells as &lt;td&gt; markup. For Href
		/// and OuterHandler nodes the icon is wrapped in the node's link, and the extra end tag for
		/// those types closes that &lt;a&gt; before the &lt;td&gt; closes.
		/// </summary>
		protected string GetNodeImageHtml(TreeNodeInternal pNode, string jsPrefix)
		{
			StringBuilder sInitParams = new StringBuilder();
			using (MemoryStream tempWriteStream = new MemoryStream())
			{
				using (TextWriter twstr = new StreamWriter(tempWriteStream))
				{
					using (HtmlTextWriter imgHtw = new HtmlTextWriter(twstr))
					{
						imgHtw.RenderBeginTag(HtmlTextWriterTag.Td);

						// For plain nodes, the node's class goes on the icon only when there is no
						// ImageClass; otherwise ImageClass is added below instead. Link nodes
						// always get their class on the <a>.
						AppendNodeHyperLinkAttributes(pNode, imgHtw, (pNode.NodeInfo.ReferenceType != DhtmlTreeReferenceType.None || String.IsNullOrEmpty(pNode.NodeInfo.ImageClass)));

						imgHtw.AddAttribute(HtmlTextWriterAttribute.Border, "0");

						string sIconSrc = null;

						// An expanded node prefers ExpandedIcon and any other state prefers
						// CollapsedIcon, each falling back to the other icon when it is null.
						if (pNode.ExpansionState == TreeNodeInternal.c_nodeExpanded)
						{
							sIconSrc = (pNode.NodeInfo.ExpandedIcon != null) ? pNode.NodeInfo.ExpandedIcon : pNode.NodeInfo.CollapsedIcon;
						}
						else
						{
							sIconSrc = (pNode.NodeInfo.CollapsedIcon != null) ? pNode.NodeInfo.CollapsedIcon : pNode.NodeInfo.ExpandedIcon;
						}

						imgHtw.AddAttribute(HtmlTextWriterAttribute.Src, RaltaDor.IceNet.Web.Utils.UrlUtils.ResolveClientUrl(sIconSrc));
						if (!String.IsNullOrEmpty(pNode.NodeInfo.ImageClass))
						{
							imgHtw.AddAttribute(HtmlTextWriterAttribute.Class, pNode.NodeInfo.ImageClass);
						}

						imgHtw.RenderBeginTag(HtmlTextWriterTag.Img);
						imgHtw.RenderEndTag();

						switch (pNode.NodeInfo.ReferenceType)
						{
							case DhtmlTreeReferenceType.Href:
							case DhtmlTreeReferenceType.OuterHandler:
								imgHtw.RenderEndTag();
								break;
						}
						imgHtw.RenderEndTag();

						// Each state icon that is set gets its own cell with a fixed class, in the
						// order first, second, third.
						if (!String.IsNullOrEmpty(pNode.NodeInfo.StateIcon))
						{
							imgHtw.AddAttribute(HtmlTextWriterAttribute.Class, "stateIconCell");
							imgHtw.RenderBeginTag(HtmlTextWriterTag.Td);
							imgHtw.AddAttribute(HtmlTextWriterAttribute.Src, RaltaDor.IceNet.Web.Utils.UrlUtils.ResolveClientUrl(pNode.NodeInfo.StateIcon));
							imgHtw.RenderBeginTag(HtmlTextWriterTag.Img);
							imgHtw.RenderEndTag();
							imgHtw.RenderEndTag();
						}
						if (!String.IsNullOrEmpty(pNode.NodeInfo.StateIconSecond))
						{
							imgHtw.AddAttribute(HtmlTextWriterAttribute.Class, "secondStateIconCell");
							imgHtw.RenderBeginTag(HtmlTextWriterTag.Td);
							imgHtw.AddAttribute(HtmlTextWriterAttribute.Src, RaltaDor.IceNet.Web.Utils.UrlUtils.ResolveClientUrl(pNode.NodeInfo.StateIconSecond));
							imgHtw.RenderBeginTag(HtmlTextWriterTag.Img);
							imgHtw.RenderEndTag();
							imgHtw.RenderEndTag();
						}
						if (!String.IsNullOrEmpty(pNode.NodeInfo.StateIconThird))
						{
							imgHtw.AddAttribute(HtmlTextWriterAttribute.Class, "thirdStateIconCell");
							imgHtw.RenderBeginTag(HtmlTextWriterTag.Td);
							imgHtw.AddAttribute(HtmlTextWriterAttribute.Src, RaltaDor.IceNet.Web.Utils.UrlUtils.ResolveClientUrl(pNode.NodeInfo.StateIconThird));
							imgHtw.RenderBeginTag(HtmlTextWriterTag.Img);
							imgHtw.RenderEndTag();
							imgHtw.RenderEndTag();
						}
					}
					twstr.Flush();
					tempWriteStream.Position = 0;
					using (TextReader treader = new StreamReader(tempWriteStream))
					{
						sInitParams.Append(treader.ReadToEnd());
					}
				}
			}
			return sInitParams.ToString();
		}
		/// <summary>
		/// Writes the node's click behaviour onto htw and, for link types, opens the &lt;a&gt; tag,
		/// which the caller must close. Events are gathered in a temporary AttributeCollection: the
		/// node's own events, a highlight onclick when HighlightNodeOnClick is set and, for
		/// OuterHandler nodes, the handler script. An OuterHandler link gets an empty href plus
		/// OuterHandlerClass or the node's class. An Href link gets the resolved URL, its target,
		/// and HyperLink.Class or the node's class. A plain node opens no tag; when applyClass is
		/// true, its class is added for the caller's next tag.
		/// </summary>
		private void AppendNodeHyperLinkAttributes(TreeNodeInternal pNode, HtmlTextWriter htw, bool applyClass)
		{
			AttributeCollection simpleC = new AttributeCollection(new StateBag());
			JavaScriptEventItemAppender.Append(simpleC, pNode.NodeInfo.JavaScriptEvents);
			if (m_highlightNodeOnClick)
			{
				JavaScriptEventItemAppender.Append(simpleC, new JavaScriptEventItem(JavaScriptEvent.onClick, GetHighlightNodeJavaScript(pNode)));
			}
			if (pNode.NodeInfo.ReferenceType == DhtmlTreeReferenceType.OuterHandler)
			{
				string sOuterHandlerJs = GetOuterHandlerJavaScript(pNode);
				if (!String.IsNullOrEmpty(sOuterHandlerJs))
				{
					JavaScriptEventItemAppender.Append(simpleC, new JavaScriptEventItem(JavaScriptEvent.onClick, sOuterHandlerJs));
				}
			}
			simpleC.AddAttributes(htw);
			switch (pNode.NodeInfo.ReferenceType)
			{
				case DhtmlTreeReferenceType.OuterHandler:
					htw.AddAttribute(HtmlTextWriterAttribute.Href, "");
					if (!String.IsNullOrEmpty(pNode.NodeInfo.OuterHandlerClass))
					{
						htw.AddAttribute(HtmlTextWriterAttribute.Class, pNode.NodeInfo.OuterHandlerClass);
					}
					else if (!String.IsNullOrEmpty(pNode.NodeInfo.Class))
					{
						htw.AddAttribute(HtmlTextWriterAttribute.Class, pNode.NodeInfo.Class);
					}
					htw.RenderBeginTag(HtmlTextWriterTag.A);
					break;
				case DhtmlTreeReferenceType.Href:
					htw.AddAttribute(HtmlTextWriterAttribute.Href, RaltaDor.IceNet.Web.Utils.UrlUtils.ResolveClientUrl(pNode.NodeInfo.HyperLink.Href));
					if (!String.IsNullOrEmpty(pNode.NodeInfo.HyperLink.Target))
					{
						htw.AddAttribute(HtmlTextWriterAttribute.Target, pNode.NodeInfo.HyperLink.Target);
					}
					if (!String.IsNullOrEmpty(pNode.NodeInfo.HyperLink.Class))
					{
						htw.AddAttribute(HtmlTextWriterAttribute.Class, pNode.NodeInfo.HyperLink.Class);
					}
					else if (!String.IsNullOrEmpty(pNode.NodeInfo.Class))
					{
						htw.AddAttribute(HtmlTextWriterAttribute.Class, pNode.NodeInfo.Class);
					}
					htw.RenderBeginTag(HtmlTextWriterTag.A);
					break;
				case DhtmlTreeReferenceType.None:
					if (applyClass && !String.IsNullOrEmpty(pNode.NodeInfo.Class))
					{
						htw.AddAttribute(HtmlTextWriterAttribute.Class, pNode.NodeInfo.Class);
					}
					break;
			}
		}
		protected string GetHtmlOfNodes(TreeNodeInternal[] aChildren)
		{
			StringBuilder sbRows = new StringBuilder();
			for (int i = 0; i < aChildren.Length; i++)
			{	
				sbRows.Append(GetHtmlOfNode(aChildren[i]));
			}
			return sbRows.ToString();
		}
		/// <summary>
		/// Wraps the top-level nodes with no parent, so each gets a one-entry path.
		/// </summary>
		protected TreeNodeInternal[] GetRootNodesInternal()
		{
			return CreateNodesInternal(null, GetRootNodes());
		}
		/// <summary>
		/// Fetches the children of one node, loads their descendants for a full expand, and wraps
		/// them with paths below the parent.
		/// </summary>
		protected TreeNodeInternal[] GetChildNodes(TreeNodeInternal pParentNode, bool fullexpand)
		{
			DhtmlTreeNode[] aChildren = GetChildNodes(pParentNode.NodeInfo.NodeId);
			if (fullexpand)
			{
				ExpandNodes(aChildren);
			}
			return CreateNodesInternal(pParentNode, aChildren);
		}
		/// <summary>
		/// Builds a synthetic root from the coded id TreeId + "-Root-rootNode". Its path is empty,
		/// so nodes created under it get one-entry paths like top-level nodes.
		/// </summary>
		protected TreeNodeInternal GetMainRoot()
		{
			return TreeNodeInternal.ParseTreeNodes(this.m_pSendActionParams.Settings.TreeId + TreeNodeInternal.c_fieldSeparator + "Root" + TreeNodeInternal.c_fieldSeparator + "rootNode")[0];
		}
		/// <summary>
		/// Wraps each node at its position among its siblings and caches its data under the encoded
		/// id. The state is leaf when HasChildren is false, expanded when the Children list already
		/// holds entries (as after a full expand), and collapsed otherwise. A null parent counts as
		/// an empty path.
		/// </summary>
		protected TreeNodeInternal[] CreateNodesInternal(TreeNodeInternal pParentNode, DhtmlTreeNode[] aNodesInfo)
		{
			TreeNodeInternal[] aChildren = new TreeNodeInternal[aNodesInfo.Length];
			for (int i = 0; i < aNodesInfo.Length; i++)
			{
				int iExpansionState = TreeNodeInternal.c_nodeCollapsed;
				if (!aNodesInfo[i].HasChildren)
				{
					iExpansionState = TreeNodeInternal.c_nodeLeaf; 
				}
				else if (aNodesInfo[i].Children.Count > 0)
				{
					iExpansionState = TreeNodeInternal.c_nodeExpanded;
				}
				string[] aCurrentPath = new string[0];
				if (pParentNode != null)
				{
					aCurrentPath = pParentNode.IndicesPath;
				}
				aChildren[i] = new TreeNodeInternal(this.m_pSendActionParams.Settings.TreeId, iExpansionState, aCurrentPath, i, aChildren.Length);
				aChildren[i].NodeInfo = aNodesInfo[i];
				// cache it for GetInnerHtmlOfNode updates
				string nodeIdCache = aNodesInfo[i].NodeId.EncodeNodeId();
				DhtmlTreeNode infoCache = aNodesInfo[i];
				this.TreeNodeInfoCache[nodeIdCache] = infoCache;
			}
			return aChildren;
		}
		/// <summary>
		/// Splits the nodes into complete ones, which are stored in the cache and kept, and ones
		/// flagged RequiresUpdate, whose full data comes from GetNodesWithCache. Complete nodes
		/// come first in the result and refreshed ones after, so the order can change: {A flagged,
		/// B, C flagged} returns {B, A', C'}. A refreshed node without a Children list takes the
		/// list of the flagged node at the same index. A null input returns null.
		/// </summary>
		protected DhtmlTreeNode[] UpdateTreeNode(DhtmlTreeNode[] aNodes)
		{
			if (aNodes == null)
			{
				return null;
			}
			ArrayList updateNodes = new ArrayList();
			ArrayList cachedNodes = new ArrayList();
			foreach(DhtmlTreeNode node in aNodes)
			{
				if (node.RequiresUpdate)
				{
					updateNodes.Add(node);
				}
				else
				{
					this.TreeNodeInfoCache[node.NodeId.EncodeNodeId()] = node;
					cachedNodes.Add(node);
				}
			}
			DhtmlTreeNode[] nodesToEnrich = (DhtmlTreeNode[])updateNodes.ToArray(typeof(DhtmlTreeNode));
			if (nodesToEnrich != null && nodesToEnrich.Length != 0)
			{
				List<DhtmlTreeNodeId> nodeIds = new List<DhtmlTreeNodeId>();
				for (int i=0; i < nodesToEnrich.Length; i++)
				{
					nodeIds.Add(nodesToEnrich[i].NodeId);
				}
				DhtmlTreeNode[] enrichedNodes = GetNodesWithCache(nodeIds);
				for (int i=0; i < nodesToEnrich.Length; i++)
				{
					if (enrichedNodes[i].Children == null)
					{
						enrichedNodes[i].Children = nodesToEnrich[i].Children;
					}
				}
				cachedNodes.AddRange(enrichedNodes);
			}
			return (DhtmlTreeNode[])cachedNodes.ToArray(typeof(DhtmlTreeNode));
		}
		/// <summary>
		/// Parametr trStack slouží k zaslání všech node, které mají být rozbaleny, aby se jimi pláclo NodeExtension
		/// </summary>
		/// <param name="pNode"></param>
		/// <param name="trStack"></param>
		protected void GetHtmlOfNodeRecursive(TreeNodeInternal pNode, List<DhtmlTreeCommandRow> trStack)
		{
			// Renders a node and then, in pre-order, every descendant whose Children list is
			// already filled. The node is marked expanded before its row is built, so the row
			// shows the collapse toggle.
			DhtmlTreeNode[] children = null;
			if (pNode.NodeInfo.Children.Count > 0)
			{
				pNode.ExpansionState = TreeNodeInternal.c_nodeExpanded;
				children = pNode.NodeInfo.Children.ToArray();
			}
			// The row is added before its children's rows, giving parent-before-child order.
			trStack.Add(GetInnerHtmlOfNode(pNode));
			// UpdateTreeNode may reorder the children, so the loop below restores the order of a
			// fresh GetChildNodes call. Where encoded ids match it uses the loaded child, and
			// otherwise the fresh node.
			children = this.UpdateTreeNode(children);
			if (children != null)
			{
				List<DhtmlTreeNode> orderedCachedChildren = new List<DhtmlTreeNode>();
				List<string> orderedNodeIds = new List<string>();
				// stale sice je očekáváno stejné pořadí vrácení všech dat (dtn potomků a dtn potomků v 
				// cache) je toto pořadí je nemusi být zajištěno, proto jsou jednotlivé nodes seřazeny tak
				// aby odpovídaly indexu schválně používaném
				foreach(DhtmlTreeNode indexNode in GetChildNodes(pNode.NodeInfo.NodeId))
				{
					DhtmlTreeNode orderedCachedChildrenMember = indexNode;
					string k = orderedCachedChildrenMember.NodeId.EncodeNodeId();
					for (int j=0; j < children.Length; j++)
					{
						if (children[j].NodeId.EncodeNodeId().Equals(k))
						{
							orderedCachedChildrenMember = children[j];
							break;
						}
					}
					orderedCachedChildren.Add(orderedCachedChildrenMember);
					orderedNodeIds.Add(k);
				}
				for (int j=0; j < children.Length; j++)
				{
					if (!orderedNodeIds.Contains(children[j].NodeId.EncodeNodeId()))
					{
						orderedCachedChildren.Insert(Math.Max(0, orderedNodeIds.Count - 1), children[j]);
					}
				}
				// Wrapping assigns the path letters from this final order before the recursion.
				TreeNodeInternal[] aChildren = CreateNodesInternal(pNode, orderedCachedChildren.ToArray());
				for (int i=0; i < aChildren.Length; i++)
				{
					GetHtmlOfNodeRecursive(aChildren[i], trStack);
				}
			}
		}		
		/// <summary>
		/// Renders the first page of the tree as &lt;tr&gt; markup. The roots (aLocalRoots, or
		/// GetRootNodes when null) are refreshed through UpdateTreeNode, placed under the synthetic
		/// main root and rendered recursively along with any children already loaded.
		/// imageResources must map every index that GetImageIndex returns to a CSS class name.
		/// m_pSendActionParams must already be set, because GetMainRoot, CreateNodesInternal and
		/// GetImageIndex read its settings.
		/// </summary>
		public string GetInitialTreeStructure(string[] imageResources, DhtmlTreeNode[] aLocalRoots)
		{
			// InitUserParams runs here as well as in the SendActionParams setter, so the subclass
			// is initialised before the roots are loaded.
			InitUserParams();		

			List<DhtmlTreeCommandRow> trStack = new List<DhtmlTreeCommandRow>();
			TreeNodeInternal globalRoot = this.GetMainRoot();
			TreeNodeInternal[] aMainRoots = null;
			if (aLocalRoots == null)
			{
				aLocalRoots = this.GetRootNodes();
			}
			aMainRoots = this.CreateNodesInternal(globalRoot, this.UpdateTreeNode(aLocalRoots));

			for( int j=0; j < aMainRoots.Length; j++)
			{
				GetHtmlOfNodeRecursive(aMainRoots[j], trStack);
			}

			StringBuilder sHtmlBuilder = new StringBuilder();
			foreach (DhtmlTreeCommandRow trCmd in trStack)
			{
				sHtmlBuilder.Append("<tr id=\"");
				sHtmlBuilder.Append(HttpUtility.HtmlAttributeEncode(trCmd.FullId));
				sHtmlBuilder.Append("\" class=\"");
				// The row class starts with the path length and ends with ice_tree_row, with the
				// highlight class between them when set; a highlighted second-level node gets "2
				// ice_tree_highlighted ice_tree_row".
				sHtmlBuilder.Append(trCmd.PathLength);
				if (trCmd.Highlighted)
				{
					sHtmlBuilder.Append(" " + this.HighlightNodeCssClass);
				}
				sHtmlBuilder.Append(" ice_tree_row\"");
				if (!String.IsNullOrEmpty(trCmd.OnContextMenu))
				{
					sHtmlBuilder.Append(" oncontextmenu='" + trCmd.OnContextMenu + "'");
				}
					
				sHtmlBuilder.Append(">");				
				sHtmlBuilder.Append("<td ");
				if (trCmd.FirstTd.className != null)
				{
					sHtmlBuilder.Append(" class=\"");
					sHtmlBuilder.Append(trCmd.FirstTd.className);
					sHtmlBuilder.Append("\"");
				}				
				sHtmlBuilder.Append(" style=\"white-space: nowrap;\">");
				sHtmlBuilder.Append(trCmd.FirstTd.innerHTML1);	
				// All images but the last are plain spans. The last is wrapped in a link with the
				// toggle handler for expanded or collapsed nodes, and stays plain for a leaf.
				for (int i=0; i<trCmd.FirstTd.Images.Length - 1; i++)
				{
					sHtmlBuilder.Append("<span class=\"" + imageResources[trCmd.FirstTd.Images[i]] + "\"></span>");
				}
				if (trCmd.FirstTd.LastImageOnClick != null)
				{
					sHtmlBuilder.Append("<a href=\"#\" onclick=\"");
					sHtmlBuilder.Append(HttpUtility.HtmlAttributeEncode(trCmd.FirstTd.LastImageOnClick));
					sHtmlBuilder.Append("\">");
					sHtmlBuilder.Append("<span class=\"" + imageResources[trCmd.FirstTd.Images[trCmd.FirstTd.Images.Length - 1]] + "\"></span>");
					sHtmlBuilder.Append("</a>");
				}
				else
				{
					sHtmlBuilder.Append("<span class=\"" + imageResources[trCmd.FirstTd.Images[trCmd.FirstTd.Images.Length - 1]] + "\"></span>");
				}		
				sHtmlBuilder.Append(trCmd.FirstTd.innerHTML2);	
				sHtmlBuilder.Append("</td>");			
				// Further columns are written as cells, each with its class when one is set.
				for (int i=0;i<trCmd.Tds.Length;i++)
				{
					sHtmlBuilder.Append("<td ");
					if (trCmd.Tds[i].className != null)
					{
						sHtmlBuilder.Append(" class=\"");
						sHtmlBuilder.Append(trCmd.Tds[i].className);
						sHtmlBuilder.Append("\"");
					}
					sHtmlBuilder.Append(" style=\"white-space: nowrap;\">");
					sHtmlBuilder.Append(trCmd.Tds[i].innerHTML);
					sHtmlBuilder.Append("</td>");
				}
				sHtmlBuilder.Append("</tr>");
			}
			return sHtmlBuilder.ToString();
		}		
		/// <summary>
		/// Returns the data for the ids with cache hits first, in request order, followed by the
		/// nodes fetched for the misses. The misses are fetched in one GetNodes call, checked, and
		/// added to the cache. For ids {A, B, C} with only B cached, the result is {B, A, C}.
		/// </summary>
		protected DhtmlTreeNode[] GetNodesWithCache(List<DhtmlTreeNodeId> aNodeIds)
		{			
			List<DhtmlTreeNodeId> uncachedIds = new List<DhtmlTreeNodeId>();
			List<DhtmlTreeNode> cachedInfos = new List<DhtmlTreeNode>();
			for (int i=0; i < aNodeIds.Count; i++)
			{
				DhtmlTreeNodeId currentNodeId = aNodeIds[i];
				DhtmlTreeNode cachedItem;
				if (this.TreeNodeInfoCache.TryGetValue(currentNodeId.EncodeNodeId(), out cachedItem))
				{
					cachedInfos.Add(cachedItem);
				}
				else
				{
					uncachedIds.Add(currentNodeId);
				}
			}
			if (uncachedIds != null && uncachedIds.Count > 0)
			{
				DhtmlTreeNode[] nodeDefsToCheck = GetNodes(uncachedIds);
				// kontrola platnosti protokolu - výstupní data
				EnsureNodeProtocolValidity(uncachedIds, nodeDefsToCheck);
				cachedInfos.AddRange( nodeDefsToCheck );

				foreach(DhtmlTreeNode node in nodeDefsToCheck)
				{
					this.TreeNodeInfoCache[node.NodeId.EncodeNodeId()] = node;
				}
			}
			return cachedInfos.ToArray();
		}
		/// <summary>
		/// Checks that GetNodes answered the misses one for one: a non-null array of the same
		/// length, no null entries, each entry with a NodeId and a Type, and the same encoded id at
		/// every index as requested. The method's own failures are rethrown as they are. Any other
		/// exception raised while checking, such as one from EncodeNodeId, is wrapped as "GetNodes
		/// - invalid results".
		/// </summary>
		private void EnsureNodeProtocolValidity(List<DhtmlTreeNodeId> outputIds, DhtmlTreeNode[] checkedNodes)
		{
			bool exceptionIsCustom = false;
			try
			{
				if (checkedNodes == null)
				{
					exceptionIsCustom = true;
					throw new Exception("GetNodes - returned null");
				}
				if (checkedNodes.Length != outputIds.Count)
				{
					exceptionIsCustom = true;
					throw new Exception("GetNodes - returned DhtmlTreeNodes collection size doesn't match input collection size");
				}
				for (int i = 0; i < outputIds.Count; i++)
				{
					DhtmlTreeNode returnedNode = checkedNodes[i];
					if (returnedNode == null)
					{
						exceptionIsCustom = true;
						throw new Exception("GetNodes - returned DhtmlTreeNode is null, element index [" + i + "]");
					}
					if( returnedNode.NodeId == null || returnedNode.NodeId.Type == null)
					{
						exceptionIsCustom = true;
						throw new Exception("GetNodes - returned DhtmlTreeNode NodeId is invalid, element index [" + i + "]");
					}
					string returnedNodeId = returnedNode.NodeId.EncodeNodeId();
					string argumentNodeId = outputIds[i].EncodeNodeId();
					if (!returnedNodeId.Equals(argumentNodeId))
					{
						exceptionIsCustom = true;
						throw new Exception("GetNodes - input id [" + argumentNodeId + "] and returned DhtmlTreeNode NodeId + [" +returnedNodeId +"] are different, element index [" + i + "]");
					}					
				}
			}
			catch(Exception iex)
			{
				if (exceptionIsCustom)
				{
					throw iex;
				}
				else
				{
					throw new Exception("GetNodes - invalid results", iex);
				}
			}
		}
		/// <summary>
		/// Maps an image name to its index through the CSS class name "ice_tree_" + display style +
		/// "_" + name, e.g. "ice_tree_x_first_plus" for style x. The map is loaded once, for the
		/// style in effect on the first call. A missing name throws KeyNotFoundException.
		/// </summary>
		private int GetImageIndex(string fileName)
		{
			if (this.m_idCache == null)
			{
				// init image resource index cache
				this.m_idCache = DhtmlTreeImageCache.GetCssClassIndexes(this.m_pSendActionParams.Settings.TreeDisplayStyle);
			}
			return this.m_idCache["ice_tree_" + this.m_pSendActionParams.Settings.TreeDisplayStyle + "_" + fileName];
		}
		#endregion
	}
}
