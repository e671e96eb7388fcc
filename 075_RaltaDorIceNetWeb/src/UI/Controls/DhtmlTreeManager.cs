using System;
using System.Web;
using System.Web.Caching;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Text;
using System.Collections;

using RaltaDor.IceNet.Base;

namespace RaltaDor.IceNet.Web.UI.Controls
{
    /// <summary>
    /// Part of DHTML Tree infrastructure. Should not be used directly in applications and custom controls.
    /// </summary>
    [Obsolete("Use DHTML Tree in RaltaDor.IceNet.Web.Ajax.UI.Controls namespace instead.")]
    public abstract class DhtmlTreeManager
    {
        #region Protected members

        /// <summary>
        /// Parent node for requested action
        /// </summary>
        protected TreeNodeInternal[] m_aNodes;
        /// <summary>
        /// Types of child nodes for action
        /// </summary>
        protected string[] m_nodeTypes;
        /// <summary>
        /// Custom action name
        /// </summary>
        protected string m_actionName;
        /// <summary>
        /// URL of the <code>TreeManager</code> which provides data about tree.
        /// </summary>
        protected string m_treeManagerUrl;
        /// <summary>
        /// ID of the tree
        /// </summary>
        protected string m_treeId;
        /// <summary>
        /// Display style of the tree
        /// </summary>
        protected string m_treeDisplayStyle;
        /// <summary>
        /// Target frame for all node references
        /// </summary>
        protected string m_treeNodeTarget;
        /// <summary>
        /// ID of the main (viewer) frame
        /// </summary>
        protected string m_mainFrameId;
        /// <summary>
        /// User params, are provided with each postback and is instantiated at server side
        /// </summary>
        protected Hashtable m_pUserParams;
        /// <summary>
        /// ID of the tree (displayer) frame
        /// </summary>
        protected string m_treeFrameId;
        /// <summary>
        /// Info about nodes, that are provided to client and is not intended for reload from server
        /// </summary>
        protected Hashtable m_pTreeNodeInfoCache;
        /// <summary>
        /// Current page
        /// </summary>
        protected Page m_pPage;

        #endregion

        #region Protected abstract methods

        /// <summary>
        /// Get children info for node with ID.
        /// </summary>
        /// <param name="parentId">Parent id.</param>
        /// <returns>Array of children node info.</returns>
        protected abstract DhtmlTreeNode[] GetChildNodes(string parentId);
        
        /// <summary>
        /// Get info about nodes with specified ID and their types.
        /// </summary>
        /// <param name="aNodeIds">Nodes identifiers.</param>
        /// <param name="aTypes">Nodes types.</param>
        /// <returns>Nodes info.</returns>
        protected abstract DhtmlTreeNode[] GetNodes(string[] aNodeIds, string[] aTypes);
        
        /// <summary>
        /// Get nodes, at which the tree should be rooted.
        /// </summary>
        /// <returns>Array of tree root nodes info.</returns>
        protected abstract DhtmlTreeNode[] GetRootNodes();

        /// <summary>
        /// Get full URL of directory, which contains node images.
        /// </summary>
        /// <returns>Images path.</returns>
        protected abstract string GetImagesPath();

        /// <summary>
        /// Get image file name which is related to node of specific type in expanded state.
        /// </summary>
        /// <param name="nodeType">Node type identifier.</param>
        /// <returns>Image file name</returns>
        protected abstract string GetExpandedIcon(string nodeType);

        /// <summary>
        /// Get image file name which is related to node of specific type in collapsed state.
        /// </summary>
        /// <param name="nodeType">Node type identifier.</param>
        /// <returns>Image file name</returns>
        protected abstract string GetCollapsedIcon(string nodeType);

        #endregion

        #region Constructor and properties

        /// <summary>
        /// Constructor. Takes current Page as the single parameter.
        /// Extracts all entities from <code>Request</code> object.
        /// </summary>
        /// <param name="pPage">Page object.</param>
        public DhtmlTreeManager(Page pPage)
        {
            m_pPage = pPage;
            HttpRequest req = pPage.Request;
            TreeNodeInfoCache = new Hashtable();

            ActionName = req["action"];
            TreeId = req["treeid"];
            TreeManagerUrl = req["treemanager"];
            MainFrameId = req["mainframeid"];
            TreeFrameId = req["treeframeid"];
            TreeDisplayStyle = req["treestyle"];
            TreeNodeTarget = req["nodetarget"];

            string nodesStr = req["nodes"];
            // "none", null and the empty string all mean the request names no nodes, leaving Nodes
            // null; both handlers then return an empty response.
            if ((nodesStr != null) && (nodesStr.Length > 0) && (!nodesStr.Equals("none")))
            {
                Nodes = TreeNodeInternal.ParseTreeNodes(nodesStr);
            }
            UserParams = DecodeUserParams(req["userparams"]);
        }


        /// <summary>
        /// Get user parameters.
        /// </summary>
        public Hashtable UserParams
        {
            get { return m_pUserParams; }
            set { m_pUserParams = value; }
        }
        
        /// <summary>
        /// Parse coded user parameters and produce Hashtable of pairs: param key - param value.
        /// </summary>
        /// <param name="codedParams">Parameters, sent from the client.</param>
        /// <returns>Hashtable of parameters.</returns>
        protected Hashtable DecodeUserParams(string codedParams)
        {
            Hashtable ht = new Hashtable();
            if (codedParams != null)
            {
                char[] delimiter = { '|' };
                string[] aParams = codedParams.Split(delimiter);
                if ((aParams != null) && (aParams.Length > 1))
                {
                    for (int i = 0; i < aParams.Length; i += 2)
                    {
                        // Pairs are read as key|value|key|value; an odd count throws on
                        // aParams[i+1], and a repeated key throws from Hashtable.Add. A single
                        // item with no "|" gives an empty table.
                        ht.Add(aParams[i], aParams[i+1]);
                    }
                }
            }
            return ht;
        }

        /// <summary>
        /// Serialize user parameters, which are sent to client.
        /// </summary>
        /// <param name="pParams">Parameters hashtable.</param>
        /// <returns>String which represents all parameters.</returns>
        protected string CodeUserParams(Hashtable pParams)
        {
            string sParams = "";
            IDictionaryEnumerator iter = pParams.GetEnumerator();
            // Hashtable enumeration order is not defined, so the encoded string can list pairs in
            // any order; decoding does not depend on it.
            for (int i = 0; iter.MoveNext(); i++)
            {
                if (i > 0)
                {
                    sParams += "|";
                }
                // Neither keys nor values are escaped, so a "|" inside one shifts every following
                // pair when DecodeUserParams reads it back.
                sParams += iter.Key.ToString() + "|" + iter.Value.ToString();
            }
            return sParams;
        }

        /// <summary>
        /// Get/set information about already downloaded tree nodes.
        /// </summary>
        public Hashtable TreeNodeInfoCache
        {
            get { return m_pTreeNodeInfoCache; }
            set { m_pTreeNodeInfoCache = value; }
        }

        /// <summary>
        /// Get/set nodes of the requested action.
        /// </summary>
        protected TreeNodeInternal[] Nodes
        {
            get { return m_aNodes; }
            set { m_aNodes = value; }
        }

        /// <summary>
        /// Get target for tree nodes.
        /// </summary>
        public string TreeNodeTarget
        {
            get { return m_treeNodeTarget; }
            set { m_treeNodeTarget = value; }
        }	

        /// <summary>
        /// Get/set action name.
        /// </summary>
        public string ActionName
        {
            get { return m_actionName; }
            set { m_actionName = value; }
        }
		
        /// <summary>
        /// Get/set URL of the tree manager.
        /// </summary>
        public string TreeManagerUrl
        {
            get { return m_treeManagerUrl; }
            set { m_treeManagerUrl = value; }
        }

        /// <summary>
        /// Get/set frame id where tree displayed.
        /// </summary>
        public string TreeFrameId
        {
            get { return m_treeFrameId; }
            set { m_treeFrameId = value; }
        }

        /// <summary>
        /// Get/set frame id where node contains.
        /// </summary>
        public string MainFrameId
        {
            get { return m_mainFrameId; }
            set { m_mainFrameId = value; }
        }

        /// <summary>
        /// Get/set tree id.
        /// </summary>
        public string TreeId
        {
            get { return m_treeId; }
            set { m_treeId = value; }
        }

        /// <summary>
        /// Get and set tree display style.
        /// </summary>
        public string TreeDisplayStyle
        {
            get { return m_treeDisplayStyle; }
            set { m_treeDisplayStyle = value; }
        }

        /// <summary>
        /// Get result of the action.
        /// </summary>
        public string Response
        {
            get
            {
                string resp = "";
                // Any action other than "expand" or "collapse" yields an empty string; a missing
                // action parameter leaves ActionName null and Equals throws
                // NullReferenceException.
                if (ActionName.Equals("expand"))
                {
                    resp = HandleExpandAction();
                }
                if (ActionName.Equals("collapse"))
                {
                    resp = HandleCollapseAction();
                }
                return resp;
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Build code for processing at client (see <code>TreeManager.js</code>). 
        /// One command processes only one node.
        /// </summary>
        /// <param name="commandName">Command type to execute.</param>
        /// <param name="pNode">Node, disposed at web server side.</param>
        /// <param name="html">Result html code produced for the node.</param>
        /// <returns></returns>
        protected string BuildSingleCommand(string commandName, TreeNodeInternal pNode, string html)
        {
            // Command format read by the client: %1%name%2%fullId%3%html%4%, e.g.
            // "%1%delete%2%t|doc|7|0F%3%%4%". The markers are the only framing, so HTML or ids
            // that contain these sequences would break parsing.
            return "%1%" + commandName + "%2%" + pNode.FullId + "%3%" + html + "%4%";
        }

        /// <summary>
        /// Build "update" command.
        /// </summary>
        /// <param name="pNode">Node to update.</param>
        /// <param name="html">Node HTML code.</param>
        /// <returns>String code for execution at client.</returns>
        protected string BuildUpdateCommand(TreeNodeInternal pNode, string html)
        {
            return BuildSingleCommand("update", pNode, html);
        }

        /// <summary>
        /// Build "append" command.
        /// </summary>
        /// <param name="pNode">Node to update.</param>
        /// <param name="html">Node HTML code.</param>
        /// <returns>String code for execution at client.</returns>
        protected string BuildAppendCommand(TreeNodeInternal pNode, string html)
        {
            return BuildSingleCommand("append", pNode, html);
        }

        /// <summary>
        /// Build "delete" command.
        /// </summary>
        /// <param name="pNode">Node to update.</param>
        /// <returns>String code for execution at client.</returns>
        protected string BuildDeleteCommand(TreeNodeInternal pNode)
        {
            return BuildSingleCommand("delete", pNode, "");
        }

        /// <summary>
        /// Handle expand action, build result set of commands, which should be performed at client.
        /// </summary>
        /// <returns>JavaScript code for client.</returns>
        protected string HandleExpandAction()
        {
            StringBuilder resp = new StringBuilder();
            //  get receiver
            if (Nodes != null)
            {
                for (int i = 0; i < Nodes.Length; i++)
                {
                    // Children are fetched fresh for every requested node, and the node's state is
                    // set from the result before the update command renders it, so a node without
                    // children is redrawn as a leaf.
                    TreeNodeInternal[] aChildrenTree = GetChildNodes(Nodes[i]);
                    if ((aChildrenTree != null) && (aChildrenTree.Length > 0))
                    {
                        Nodes[i].ExpansionState = TreeNodeInternal.c_nodeExpanded;
                    }
                    else
                    {
                        Nodes[i].ExpansionState = TreeNodeInternal.c_nodeLeaf;
                    }

                    // The update comes before the append so the client redraws the parent row
                    // before the children are added below it.
                    resp.Append(BuildUpdateCommand(Nodes[i], GetHtmlOfNode(Nodes[i])));

                    string childrenHtml = GetHtmlOfNodes(aChildrenTree);
                    StringBuilder s = new StringBuilder();
                    // Each child is rendered with its cached descendants, so subtrees sent earlier
                    // are restored rather than collapsed.
                    foreach (TreeNodeInternal pChildNode in aChildrenTree)
                    {
                        s.Append(GetHtmlOfNodeRecursive(pChildNode));
                    }
                    childrenHtml = s.ToString();
                    resp.Append(BuildAppendCommand(Nodes[i], childrenHtml));
                }
            }
            return resp.ToString();
        }

        /// <summary>
        /// Handle collapse action, build result set of commands.
        /// </summary>
        /// <returns>JavaScript code for client.</returns>
        protected string HandleCollapseAction()
        {
            StringBuilder resp = new StringBuilder();
            if (Nodes != null)
            {
                for (int i = 0; i < Nodes.Length; i++)
                {
                    TreeNodeInternal[] aChildrenTree = GetChildNodes(Nodes[i]);
                    // A delete is sent for each current child; children that were nested deeper
                    // sit inside those children's divs on the client.
                    for (int j = 0; j < aChildrenTree.Length; j++)
                    {
                        resp.Append(BuildDeleteCommand(aChildrenTree[j]));
                    }
                    // The state is set after the deletes and before rendering, so the update
                    // command draws the plus image and the expand link.
                    Nodes[i].ExpansionState = TreeNodeInternal.c_nodeCollapsed;
                    resp.Append(BuildUpdateCommand(Nodes[i], GetHtmlOfNode(Nodes[i])));
                }
            }
            return resp.ToString();
        }

        /// <summary>
        /// Get node HTML code.
        /// </summary>
        /// <param name="pNode">TreeNodeInternal object.</param>
        /// <returns>Processed node HTML code.</returns>
        protected string GetHtmlOfNode(TreeNodeInternal pNode)
        {
            return GetInnerHtmlOfNode(pNode) + "</div>";
        }

        /// <summary>
        /// Get node HTML code without closing tag.
        /// </summary>
        /// <param name="pNode">TreeNodeInternal object.</param>
        /// <returns>Processed node HTML code.</returns>
        protected string GetInnerHtmlOfNode(TreeNodeInternal pNode)
        {
            //  if node has no info for display, get it
            DhtmlTreeNode[] nodes = new DhtmlTreeNode[1];
            // Forcing RequiresUpdate makes UpdateTreeNode look the node up by Id and Type, so a
            // node parsed from the request (name set to "") is replaced with cached or freshly
            // fetched display info before rendering.
            pNode.NodeInfo.RequiresUpdate = true;
            nodes[0] = pNode.NodeInfo;
            // UpdateTreeNode returns a new array; with one node in, the result holds that node's
            // info at index 0.
            nodes = UpdateTreeNode(nodes);
            pNode.NodeInfo = nodes[0];

            StringBuilder s1 = new StringBuilder();
            string imgStr = "";
            string imgPrototype = "<img border=\"0\"";
            string imgClass = pNode.NodeInfo.ImageClass;
            if (imgClass != null && imgClass.Length > 0)
            {
                imgPrototype += " class=\"" + imgClass + "\"";
            }
            // One image per ancestor level: an ancestor that is first or middle among its siblings
            // still has siblings below it, so a vertical edge continues; a last or single ancestor
            // leaves a blank column.
            for (int i = 0; i < pNode.NestingLevel; i++)
            {
                string posti = pNode.GetPositionOfAncestor(i);
                if (posti.Equals("F") || posti.Equals("M"))
                {
                    imgStr += imgPrototype + " src=\"" + GetBuildInImageSrc("tree_edge.gif") + "\">";
                }
                else
                {
                    imgStr += imgPrototype + " src=\"" + GetBuildInImageSrc("tree_blank.gif") + "\">";
                }
            }
            
            string imgName = "tree_";
            // The node's own level is NestingLevel, the last entry of IndicesPath; at level 0 a
            // first or single child uses the top-of-tree connector images, deeper it joins the
            // edge line drawn from its parent.
            switch (pNode.GetPositionOfAncestor(pNode.NestingLevel))
            {
                case TreeNodeInternal.c_singleChild:
                    imgName += (pNode.NestingLevel > 0) ? "last_" : "single_";
                    break;
                case TreeNodeInternal.c_firstChild:
                    imgName += (pNode.NestingLevel > 0) ? "middle_" : "first_";
                    break;
                case TreeNodeInternal.c_lastChild:
                    imgName += "last_";
                    break;
                case TreeNodeInternal.c_middleChild:
                    imgName += "middle_";
                    break;
                default:
                    imgName += "single_";
                    break;
            }

            string jsPrefix = "javascript:";
            // When a separate tree frame is named, the links call functions on the parent window;
            // "none" or empty means the script lives in the same window.
            if (TreeFrameId != null && TreeFrameId.Length != 0 && !TreeFrameId.Equals("none"))
            {
                jsPrefix += "parent.";
            }
            switch (pNode.ExpansionState)
            {
                case TreeNodeInternal.c_nodeExpanded:
                    imgStr += imgPrototype + " src=\"" + GetBuildInImageSrc(imgName + "minus.gif") + "\">";
					s1.Append("<a href=\"");
					s1.Append(jsPrefix);
					s1.Append("sendAction('collapse', '");
					s1.Append(EncodeScriptArgument(TreeId));					s1.Append("', '");
					s1.Append(EncodeScriptArgument(MainFrameId));            
					s1.Append("', '");
					s1.Append(EncodeScriptArgument(TreeFrameId));
					s1.Append("', '");
                    s1.Append(EncodeScriptArgument(TreeManagerUrl));
					s1.Append("', '");
					s1.Append(EncodeScriptArgument(TreeDisplayStyle));
                    s1.Append("', '");
                    s1.Append(EncodeScriptArgument(TreeNodeTarget));
                    s1.Append("', '");
                    // User params travel in every link so the next request can rebuild UserParams
                    // on the server.
                    s1.Append(EncodeScriptArgument(CodeUserParams(UserParams)));
                    s1.Append("', '");
                    s1.Append(EncodeScriptArgument(pNode.FullId));
                    s1.Append("')\">");
                    s1.Append(imgStr);
					s1.Append("</a>");
                    s1.Append(GetNodeImageHtml(pNode, GetExpandedIcon(pNode.NodeInfo.Type), jsPrefix));
                    break;
                case TreeNodeInternal.c_nodeCollapsed:
                    imgStr += imgPrototype + " src=\"" + GetBuildInImageSrc(imgName + "plus.gif") + "\">";
					s1.Append("<a href=\"");
					s1.Append(jsPrefix);
					s1.Append("sendAction('expand', '");
					s1.Append(EncodeScriptArgument(TreeId));
					s1.Append("', '");
					s1.Append(EncodeScriptArgument(MainFrameId));
					s1.Append("', '");
					s1.Append(EncodeScriptArgument(TreeFrameId));
					s1.Append("', '");
                    s1.Append(EncodeScriptArgument(TreeManagerUrl));
					s1.Append("', '");
					s1.Append(EncodeScriptArgument(TreeDisplayStyle));
                    s1.Append("', '");
                    s1.Append(EncodeScriptArgument(TreeNodeTarget));
                    s1.Append("', '");
                    s1.Append(EncodeScriptArgument(CodeUserParams(UserParams)));
                    s1.Append("', '");
                    s1.Append(EncodeScriptArgument(pNode.FullId));
                    s1.Append("')\">");
                    s1.Append(imgStr);
					s1.Append("</a>");
                    s1.Append(GetNodeImageHtml(pNode, GetCollapsedIcon(pNode.NodeInfo.Type), jsPrefix));
                    break;
                // Leaves get a connector image with no link, and the collapsed icon of their type.
                case TreeNodeInternal.c_nodeLeaf:
                    imgStr += imgPrototype + " src=\"" + GetBuildInImageSrc(imgName + "leaf.gif") + "\">";
                    s1.Append(imgStr);
                    s1.Append(GetNodeImageHtml(pNode, GetCollapsedIcon(pNode.NodeInfo.Type), jsPrefix));
                    break;

            }

            StringBuilder nodeLinkHtml = new StringBuilder();

            switch (pNode.NodeInfo.ReferenceType)
            {
                case ReferenceType.None:
                    nodeLinkHtml.Append(HttpUtility.HtmlEncode(pNode.NodeInfo.Name));
                    break;

                case ReferenceType.Href:
                    nodeLinkHtml.Append("<a href=\"");
                    // Href and class are written without encoding, so they must already be valid
                    // attribute text; the name is HTML-encoded.
                    nodeLinkHtml.Append(pNode.NodeInfo.HyperLink.Href);
                    nodeLinkHtml.Append("\"");
                    string target = pNode.NodeInfo.HyperLink.Target;
                    // The target attribute is left out only when Target is null; an empty string
                    // still writes target="".
                    if (target != null)
                    {
                        nodeLinkHtml.Append(" target=\"");
                        nodeLinkHtml.Append(target);
                        nodeLinkHtml.Append("\"");
                    }
                    imgClass = pNode.NodeInfo.HyperLink.Class;
                    if (imgClass != null)
                    {
                        nodeLinkHtml.Append(" class=\"");
                        nodeLinkHtml.Append(imgClass);
                        nodeLinkHtml.Append("\"");
                    }
                    nodeLinkHtml.Append(">");
                    nodeLinkHtml.Append(HttpUtility.HtmlEncode(pNode.NodeInfo.Name));
                    nodeLinkHtml.Append("</a>");
                    break;

                case ReferenceType.OuterHandler:
                    nodeLinkHtml.Append("<a href=\"");
                    nodeLinkHtml.Append(jsPrefix);
                    nodeLinkHtml.Append("handleNodeClicked('");
                    nodeLinkHtml.Append(EncodeScriptArgument(pNode.NodeInfo.Id));
                    nodeLinkHtml.Append("', '");
                    nodeLinkHtml.Append(EncodeScriptArgument(pNode.NodeInfo.Type));
                    nodeLinkHtml.Append("', '");
                    nodeLinkHtml.Append(EncodeScriptArgument(pNode.NodeInfo.Name));
                    nodeLinkHtml.Append("')\"");
                    string cssClass = pNode.NodeInfo.OuterHandlerClass;
                    if (cssClass != null && cssClass.Length > 0)
                    {
                        nodeLinkHtml.Append(" class=\"");
                        nodeLinkHtml.Append(cssClass);
                        nodeLinkHtml.Append("\"");
                    }
                    nodeLinkHtml.Append(">");
                    nodeLinkHtml.Append(HttpUtility.HtmlEncode(pNode.NodeInfo.Name));
                    nodeLinkHtml.Append("</a>");
                    break;
                default:
                    break;
            }
            
            StringBuilder s2 = new StringBuilder();
            s2.Append("<div id=\"");
			// The div id is the same FullId that commands address, so the client finds the node's
			// div by this id.
			s2.Append(HttpUtility.HtmlAttributeEncode(pNode.FullId));
			s2.Append("\">");
			s2.Append(s1.ToString());
            s2.Append(nodeLinkHtml);
            return s2.ToString();
        }

        /// <summary>
        /// Get HTML code of the node icon, wrapped by the node reference.
        /// </summary>
        /// <param name="pNode">TreeNodeInternal object.</param>
        /// <param name="imageName">Icon file name.</param>
        /// <param name="jsPrefix">Prefix for JavaScript calls.</param>
        /// <returns>Icon HTML code.</returns>
        protected string GetNodeImageHtml(TreeNodeInternal pNode, string imageName, string jsPrefix)
        {
            StringBuilder s = new StringBuilder();
            string cssClass = "";
            // Unlike the connector images, icons come from GetImagesPath(), so that path must end
            // with a separator, e.g. ".../img/" + "folder.gif".
            string imgHtml = "<img border=\"0\" src=\"" + GetImagesPath() + imageName + "\"";
            cssClass = pNode.NodeInfo.ImageClass;
            if (cssClass != null && cssClass.Length > 0)
            {
                imgHtml += " class=\"" + cssClass + "\"";
            }
            imgHtml += ">&nbsp;";

            switch (pNode.NodeInfo.ReferenceType)
            {
                case ReferenceType.None:
                    s.Append(imgHtml);
                    break;

                case ReferenceType.Href:
                    s.Append("<a href=\"");
                    s.Append(pNode.NodeInfo.HyperLink.Href);
                    // Here the target is always written, so a null Target gives target="".
                    s.Append("\" target=\"");
                    s.Append(pNode.NodeInfo.HyperLink.Target);
                    s.Append("\"");
                    cssClass = pNode.NodeInfo.HyperLink.Class;
                    if (cssClass != null && cssClass.Length > 0)
                    {
                        s.Append(" class=\"");
                        s.Append(cssClass);
                        s.Append("\"");
                    }
                    s.Append(">");
                    s.Append(imgHtml);
                    s.Append("</a>");
                    break;

                case ReferenceType.OuterHandler:
                    s.Append("<a href=\"");
                    s.Append(jsPrefix);
                    s.Append("handleNodeClicked('");
                    s.Append(EncodeScriptArgument(pNode.NodeInfo.Id));
                    s.Append("', '");
                    s.Append(EncodeScriptArgument(pNode.NodeInfo.Type));
                    s.Append("', '");
                    s.Append(EncodeScriptArgument(pNode.NodeInfo.Name));
                    s.Append("')\"");
                    cssClass = pNode.NodeInfo.OuterHandlerClass;
                    if (cssClass != null && cssClass.Length > 0)
                    {
                        s.Append(" class=\"");
                        s.Append(cssClass);
                        s.Append("\"");
                    }
                    s.Append(">");
                    s.Append(imgHtml);
                    s.Append("</a>");
                    break;
                default:
                    break;
            }
            return s.ToString();
        }

        /// <summary>
        /// Create initial tree, which do not require JS functions.
        /// </summary>
        /// <param name="aLocalRoots">Local root or <code>null</code> if the node of entire tree.</param>
        /// <returns>Initial HTML code.</returns>
        public string GetInitialTreeStructure(DhtmlTreeNode[] aLocalRoots)
        {
            StringBuilder s = new StringBuilder();
            TreeNodeInternal pRoot = GetMainRoot();
            // Null means the whole tree from GetRootNodes(); otherwise the given nodes are
            // rendered as roots. Both go through UpdateTreeNode, so entries marked RequiresUpdate
            // are replaced by cached or fetched info.
            if (aLocalRoots == null)
            {
                TreeNodeInternal[] aNodes = CreateNodesInternal(pRoot, UpdateTreeNode(GetRootNodes()));
                for (int i = 0; i < aNodes.Length; i++)
                {
                    s.Append(GetHtmlOfNodeRecursive(aNodes[i]));
                }
            }
            else
            {
                TreeNodeInternal[] aRoots = CreateNodesInternal(pRoot, UpdateTreeNode(aLocalRoots));
                for (int i = 0; i < aRoots.Length; i++)
                {
                    s.Append(GetHtmlOfNodeRecursive(aRoots[i]));
                }
            }
            return s.ToString();
        }

        /// <summary>
        /// Get node HTML code with all its children.
        /// </summary>
        /// <param name="pNode">Node for processing.</param>
        /// <returns>HTML code of the node and all its children.</returns>
        protected string GetHtmlOfNodeRecursive(TreeNodeInternal pNode)
        {
            string childrenHtmlForExistedInCache = "";
            string childrenHtmlForNewItems = "";
            // Cached Children on a node mean it was already expanded on the client; null leaves
            // the node as CreateNodesInternal set it, collapsed or leaf.
            DhtmlTreeNode[] aCachedChildren = pNode.NodeInfo.Children;
            //  get display info for children of this node, which were update
            aCachedChildren = UpdateTreeNode(aCachedChildren);
            //  go recursive
            if (aCachedChildren != null)
            {
                // A node that has cached children is drawn expanded, and its current children are
                // fetched so the subtree reflects present data.
                pNode.ExpansionState = TreeNodeInternal.c_nodeExpanded;
                //  get caching info for cached children
                TreeNodeInternal[] aChildrenTree = GetChildNodes(pNode);

                //  expand existed in cache
                ArrayList al = new ArrayList();
                for (int i = 0; i < aChildrenTree.Length; i++)
                {
                    //  find caching info about children, if in cache and expand with children
                    for (int j = 0; j < aCachedChildren.Length; j++)
                    {
                        //  if match
                        if (aCachedChildren[j].Id.Equals(aChildrenTree[i].NodeInfo.Id))
                        {
                            //  update children
                            aChildrenTree[i].NodeInfo.Children = aCachedChildren[j].Children;
                            //  stop search of children info
                            break;
                        }
                    }
                    childrenHtmlForExistedInCache += GetHtmlOfNodeRecursive(aChildrenTree[i]);
                    al.Add(aChildrenTree[i].NodeInfo.Id);
                }

                //  insert new cached items
                TreeNodeInternal[] aTreeNodesToInsert = CreateNodesInternal(pNode, aCachedChildren);
                for (int i = 0; i < aTreeNodesToInsert.Length; i++)
                {
                    // Cached children missing from the current child list are still rendered, as a
                    // separate group that comes first in the output.
                    if (!al.Contains(aTreeNodesToInsert[i].NodeInfo.Id))
                    {
                        childrenHtmlForNewItems += GetHtmlOfNodeRecursive(aTreeNodesToInsert[i]);
                    }
                }
            }

            // New cached children are emitted before the children returned by GetChildNodes, and
            // both sit inside this node's div, which is closed only after them; the client relies
            // on children being nested in the parent's div.
            return GetInnerHtmlOfNode(pNode) + childrenHtmlForNewItems + childrenHtmlForExistedInCache + "</div>";
        }

        /// <summary>
        /// Get HTML code for nodes list.
        /// </summary>
        /// <param name="aChildren">Array of <code>TreeNodeInternal</code> objects.</param>
        /// <returns>Processed code</returns>
        protected string GetHtmlOfNodes(TreeNodeInternal[] aChildren)
        {
            StringBuilder s = new StringBuilder();
            for (int i = 0; i < aChildren.Length; i++)
            {
                s.Append(GetHtmlOfNode(aChildren[i]));
            }
            return s.ToString();
        }

        /// <summary>
        /// Convert root nodes info provided by SC derivate to internal root nodes info.
        /// </summary>
        /// <returns>Internal nodes.</returns>
        protected TreeNodeInternal[] GetRootNodesInternal()
        {
            return CreateNodesInternal(null, GetRootNodes());
        }

        /// <summary>
        /// Convert root nodes info provided by SC derivate to internal root nodes info.
        /// </summary>
        /// <param name="pParentNode">Parent node.</param>
        /// <returns>Internal child nodes.</returns>
        protected TreeNodeInternal[] GetChildNodes(TreeNodeInternal pParentNode)
        {
            return CreateNodesInternal(pParentNode, GetChildNodes(pParentNode.NodeInfo.Id));
        }

        /// <summary>
        /// Convert node info array to array of <code>TreeNodeInternal</code> objects. This function produces tree structure.
        /// </summary>
        /// <param name="pParentNode">Parent node.</param>
        /// <param name="aNodesInfo">Nodes that are need to convert.</param>
        /// <returns>Internal nodes.</returns>
        protected TreeNodeInternal[] CreateNodesInternal(TreeNodeInternal pParentNode, DhtmlTreeNode[] aNodesInfo)
        {
            // Throws on a null array; callers must pass an empty array when there are no nodes.
            TreeNodeInternal[] aTreeNodes = new TreeNodeInternal[aNodesInfo.Length];
            for (int i = 0; i < aNodesInfo.Length; i++)
            {
                int expansionState = TreeNodeInternal.c_nodeCollapsed;
                // State comes only from HasChildren, so the expand handler later corrects it from
                // the children it actually receives.
                if (!aNodesInfo[i].HasChildren)
                {
                    expansionState = TreeNodeInternal.c_nodeLeaf;
                }
                string[] parentIndices = new string[0];
                if (pParentNode != null)
                {
                    parentIndices = pParentNode.IndicesPath;
                }
                // The sibling count is the array length, so the first, middle and last letters
                // describe position within this batch only.
                aTreeNodes[i] = new TreeNodeInternal(TreeId, expansionState, parentIndices, i, aTreeNodes.Length);
                aTreeNodes[i].NodeInfo = aNodesInfo[i];
                string id = aNodesInfo[i].Id;
                DhtmlTreeNode node = aNodesInfo[i];
                // Every node converted here overwrites the cache entry for its Id, so a later
                // entry with the same Id in another branch replaces the earlier one.
                TreeNodeInfoCache[id] = node;
            }
            return aTreeNodes;
        }

        /// <summary>
        /// Find TreeNodeInternal object, which is virtual root of the tree.
        /// </summary>
        /// <returns></returns>
        protected TreeNodeInternal GetMainRoot()
        {
            // Builds a virtual root whose index path is the single term "rootNode"; its last
            // character is "e", which matches no position letter and reaches the default branch,
            // and children created under it get a path two entries long.
            return TreeNodeInternal.ParseTreeNodes(TreeId + "|Root|rootNode|rootNode")[0];
        }

        /// <summary>
        /// Check for caching of nodes, and replace cached nodes with their caches.
        /// This function caches and returns requested nodes by its ID and type.
        /// </summary>
        /// <param name="aNodes">Initial nodes</param>
        /// <returns>Cached nodes</returns>
        protected DhtmlTreeNode[] UpdateTreeNode(DhtmlTreeNode[] aNodes)
        {
            if (aNodes != null)
            {
                ArrayList al = new ArrayList();
                ArrayList al2 = new ArrayList();

                foreach (DhtmlTreeNode pNode in aNodes)
                {
                    object o = pNode;
                    // Nodes not marked RequiresUpdate are trusted as given and cached; marked ones
                    // are looked up in the cache or fetched.
                    if (pNode.RequiresUpdate)
                    {
                        al.Add(o);
                    }
                    else
                    {
                        TreeNodeInfoCache[pNode.Id] = o;
                        al2.Add(o);
                    }
                }

                // Result order is not input order: unmarked nodes come first, then the resolved
                // marked ones.
                DhtmlTreeNode[] aNewNodes = (DhtmlTreeNode[])al.ToArray(typeof(DhtmlTreeNode));
                if (aNewNodes != null && aNewNodes.Length > 0)
                {
                    string[] aIds = new string[aNewNodes.Length];
                    string[] aTypes = new string[aNewNodes.Length];
                
                    for (int i = 0; i < aIds.Length; i++)
                    {
                        aIds[i] = aNewNodes[i].Id;
                        aTypes[i] = aNewNodes[i].Type;
                    }
                    
                    DhtmlTreeNode[] aNew = GetNodesWithCache(aIds, aTypes);
                    for (int i = 0; i < aNewNodes.Length; i++)
                    {
                        // Matching aNew[i] with aNewNodes[i] by index relies on GetNodesWithCache
                        // keeping the input order. A Children list already on the incoming node is
                        // kept when the resolved info has none.
                        if (aNew[i].Children == null)
                        {
                            aNew[i].Children = aNewNodes[i].Children;
                        }
                    }
                    al2.AddRange(aNew);
                }
                return (DhtmlTreeNode[])al2.ToArray(typeof(DhtmlTreeNode));
            }
            return null;
        }

        /// <summary>
        /// Get display information about already downloaded nodes with ID and type to produce correct display at client.
        /// </summary>
        /// <param name="aNodeIds">Node identifiers.</param>
        /// <param name="aTypes">Node types.</param>
        /// <returns>Display info about nodes</returns>
        protected DhtmlTreeNode[] GetNodesWithCache(string[] aNodeIds, string[] aTypes)
        {
            ArrayList al = new ArrayList();
            ArrayList al2 = new ArrayList();
            ArrayList al3 = new ArrayList();
            DhtmlTreeNode[] aResult = new DhtmlTreeNode[aNodeIds.Length];
            for (int i = 0; i < aNodeIds.Length; i++)
            {
                string nodeId = aNodeIds[i];
                // Lookup is by Id, and a cached entry is used only when its type matches; other
                // ids are sent to GetNodes with their types.
                DhtmlTreeNode o = TreeNodeInfoCache[nodeId] as DhtmlTreeNode;
                if (o != null && String.Equals(o.Type, aTypes[i]))
                {
                    aResult[i] = o;
                }
                else
                {
                    al.Add(nodeId);
                    al2.Add(aTypes[i]);
                    al3.Add(i);
                }
            }
            string[] aNodeIds2 = (string[])al.ToArray(typeof(string));
            string[] aTypes2 = (string[])al2.ToArray(typeof(string));

            if (aNodeIds2 != null && aNodeIds2.Length > 0)
            {
                // Fetched nodes are placed at the positions of their ids, so output order matches
                // aNodeIds; GetNodes must return exactly one node per requested id.
                DhtmlTreeNode[] aReturnValue = GetNodes(aNodeIds2, aTypes2);
                for (int j = 0; j < aReturnValue.Length; j++)
                {
                    aResult[(int)al3[j]] = aReturnValue[j];
                }
                foreach (DhtmlTreeNode pTreeNode in aReturnValue)
                {
                    TreeNodeInfoCache[pTreeNode.Id] = pTreeNode;
                }
                return aResult;
            }
            else
            {
                return aResult;
            }
        }

        /// <summary>
        /// Internal method. Get URL of the built-in image.
        /// </summary>
        /// <param name="imageName">Image name</param>
        /// <returns>Full image URL</returns>
        private string GetBuildInImageSrc(string imageName)
        {
            // Images are embedded resources named by display style, e.g. style "xp" and
            // "tree_edge.gif" give "RaltaDor.IceNet.Web.UI.Images.DhtmlTree.xp.tree_edge.gif"; a
            // null or unknown style gives a resource name that does not exist.
            string resourceName = "RaltaDor.IceNet.Web.UI.Images.DhtmlTree" + "." + TreeDisplayStyle + "." + imageName;
            return m_pPage.ClientScript.GetWebResourceUrl(typeof(IceNetWebControl),resourceName);
        }

        /// <summary>
        /// Encode a value as a quoted JavaScript string argument inside a javascript: href attribute.
        /// </summary>
        /// <param name="value">Argument value.</param>
        /// <returns>Encoded argument.</returns>
        private static string EncodeScriptArgument(string value)
        {
            string js = HttpUtility.JavaScriptStringEncode(value).Replace("%", "\\u0025");
            return HttpUtility.HtmlAttributeEncode(js);
        }

        #endregion

        #region TreeNodeInternal class

        protected class TreeNodeInternal
        {
            /// <summary>
            /// Node expanded
            /// </summary>
            public const int c_nodeExpanded = 0;
            /// <summary>
            /// Node collapsed
            /// </summary>
            public const int c_nodeCollapsed = 1;
            /// <summary>
            /// Leaf node
            /// </summary>
            public const int c_nodeLeaf = 2;
            public const string c_singleChild = "S";
            public const string c_firstChild = "F";
            public const string c_lastChild = "L";
            public const string c_middleChild = "M";

            #region Internal members

            /// <summary>
            /// Fully qualified node Id.
            /// It contains tree Id, node Id and its type separated by standard JS escape characters.
            /// All children indices in tree (from the root) are separeted by <code>|</code>
            /// </summary>
            protected string m_fullId;
            protected string m_treeId;
            protected ArrayList m_aChildren;
            protected string[] m_aIndicesPath;
            protected int m_expansionState;
            public DhtmlTreeNode NodeInfo;

            #endregion

            #region Constructor

            public TreeNodeInternal(string treeId, int expansionState, string[] aAllIndicesPath)
            {
                m_treeId = treeId;
                m_expansionState = expansionState;
                m_aIndicesPath = aAllIndicesPath;
            }

            public TreeNodeInternal(string treeId, int expansionState, string[] aParentIndicesPath, int index, int allSiblingsCount)
            {
                m_treeId = treeId;
                m_expansionState = expansionState;

                // The signature is the sibling index plus a position letter: with 3 siblings,
                // indices 0, 1, 2 give "0F", "1M", "2L"; a sole child gives "0S".
                string newNodeSignature = index.ToString();
                if (index == 0 && allSiblingsCount == 1)
                {
                    newNodeSignature += c_singleChild;
                }
                if (index == 0 && allSiblingsCount > 1)
                {
                    newNodeSignature += c_firstChild;
                }
                if (index > 0 && index < (allSiblingsCount - 1))
                {
                    newNodeSignature += c_middleChild;
                }
                // For allSiblingsCount == 1 this test is false, so a single child gets only the S
                // letter and never a second one.
                if (index == (allSiblingsCount - 1) && allSiblingsCount > 1)
                {
                    newNodeSignature += c_lastChild;
                }

                if (aParentIndicesPath != null)
                {
                    int length = aParentIndicesPath.Length;
                    m_aIndicesPath = new string[length + 1];
                    // Copies the parent's path instead of sharing it, so adding this level never
                    // alters the parent's IndicesPath.
                    Array.Copy(aParentIndicesPath, m_aIndicesPath, length);
                    m_aIndicesPath[length] = newNodeSignature;
                }
                else
                {
                    m_aIndicesPath = new string[1];
                    m_aIndicesPath[0] = newNodeSignature;
                }
            }

            /// <summary>
            /// Parse coded node path and produce array of <code>TreeNodeInternal</code> objects.
            /// Used in initial request, then client redirects to the URL with tree nodes.
            /// </summary>
            /// <param name="codedNodes">specially coded tree nodes path, e.g: <pre>treeId|Type|Id|child0|child1|...$treeId|Type1|Id1|child2|child3|child4|child0|...</pre></param>
            /// <returns>TreeNodeInternal array.</returns>
            public static TreeNodeInternal[] ParseTreeNodes(string codedNodes)
            {
                char[] delimiter = { '$' };
                char[] delimiter2 = { '|' };

                string[] paths = codedNodes.Split(delimiter);
                TreeNodeInternal[] aNodes = new TreeNodeInternal[paths.Length];

                for (int i = 0; i < aNodes.Length; i++)
                {
                    string[] terms = paths[i].Split(delimiter2);
                    string _treeId = HttpUtility.UrlDecode(terms[0]);
                    string _nodeType = HttpUtility.UrlDecode(terms[1]);
                    string _nodeId = HttpUtility.UrlDecode(terms[2]);
                    // Throws when a path has fewer than three terms; tree id, type and node id are
                    // required in that order, and everything after them is the index path.
                    string[] _codedIndexPath = new string[terms.Length - 3];
                    for (int j = 3; j < terms.Length; j++)
                    {
                        _codedIndexPath[j - 3] = terms[j];
                    }

                    // Parsed nodes always start collapsed with an empty name; the real state and
                    // display info are set later by the expand or collapse handlers.
                    aNodes[i] = new TreeNodeInternal(_treeId, c_nodeCollapsed, _codedIndexPath);
                    DhtmlTreeNode NodeInfo = new DhtmlTreeNode();
                    NodeInfo.Id = _nodeId;
                    NodeInfo.Name = "";
                    NodeInfo.Type = _nodeType;
                    aNodes[i].NodeInfo = NodeInfo;
                }
                return aNodes;
            }
            #endregion

            /// <summary>
            /// Get tree ID.
            /// </summary>
            public string TreeId
            {
                get { return m_treeId; }
            }

            /// <summary>
            /// Get and set expansion state:
            /// <list type="">
            /// <item>0 - expanded,</item>
            /// <item>1 - collapsed,</item>
            /// <item>2 - leaf node, cannot be expanded (no children).</item>
            /// </list>
            /// </summary>
            public int ExpansionState
            {
                get { return m_expansionState; }
                set { m_expansionState = value; }
            }


            /// <summary>
            /// Get node path from the root, where i-th.
            /// element is child index of (i - 1)-th element.
            /// </summary>
            public string[] IndicesPath
            {
                get { return m_aIndicesPath; }
            }

            /// <summary>
            /// Get nesting level in reference to the root.
            /// </summary>
            public int NestingLevel
            {
                get
                {
                    // A null path counts as level 0; a one-entry path is also level 0.
                    if (IndicesPath == null)
                    {
                        return 0;
                    }
                    return IndicesPath.Length - 1;
                }
            }

            /// <summary>
            /// Fully qualified node Id.
            /// It contains tree Id, node Id and its type separated by standard JS escape characters.
            /// All children indices in tree (from the root) are separeted by <code>|</code>
            /// </summary>
            public string FullId
            {
                get
                {
                    // Computed once and kept, so Type, Id or IndicesPath changing after the first
                    // read is not reflected.
                    if (m_fullId == null)
                    {
                        m_fullId = "";
                        // Id parts are URL-encoded so a "|" or "$" inside the tree id, type or
                        // node id cannot be confused with the separators ParseTreeNodes splits on;
                        // index terms are appended unencoded.
                        m_fullId += HttpUtility.UrlEncode(TreeId) + "|";
                        m_fullId += HttpUtility.UrlEncode(NodeInfo.Type) + "|";
                        m_fullId += HttpUtility.UrlEncode(NodeInfo.Id);
                        if (IndicesPath != null)
                        {
                            for (int i = 0; i < IndicesPath.Length; i++)
                            {
                                m_fullId += "|" + IndicesPath[i];
                            }
                        }
                    }
                    return m_fullId;
                }
            }


            /// <summary>
            /// Get the position of ancestor specified by level.
            /// </summary>
            /// <param name="ancestorLevel">Ancestor level. Considered root has level 0.</param>
            /// <returns></returns>
            public string GetPositionOfAncestor(int ancestorLevel)
            {
                // Throws IndexOutOfRangeException when ancestorLevel is outside IndicesPath, which
                // also covers a null or empty path.
                string ancestorIndex = IndicesPath[ancestorLevel];
                // The position letter is always the last character of an index term, e.g. "12M"
                // yields "M" and "0S" yields "S"; an empty term would make Substring throw.
                return ancestorIndex.Substring(ancestorIndex.Length - 1, 1);
            }
        }

        #endregion
    }

    /// <summary>
    /// Part of DHTML Tree infrastructure. Should not be used directly in applications and custom controls.
    /// </summary>
    [Obsolete("Use DHTML Tree in RaltaDor.IceNet.Web.Ajax.UI.Controls namespace instead.")]
    public class DhtmlTreeNode
    {
        public DhtmlTreeNode[] Children;
        public string Id;
        public string Name;
        public string Type;
        public ReferenceType ReferenceType;
        public HyperLinkInfo HyperLink;
        public bool HasChildren;
        public bool RequiresUpdate;
        /// <summary>
        /// Wrapper &lt;a&gt; class for node displayed with ReferenceType = OuterHandler
        /// </summary>
        public string OuterHandlerClass;
        /// <summary>
        /// &lt;img&gt; class
        /// </summary>
        public string ImageClass;

        public void AddChild(DhtmlTreeNode pChild)
        {
            if (Children == null)
            {
                // Each add copies the whole array, so building n children costs O(n²) copies.
                Children = new DhtmlTreeNode[1];
                Children[0] = pChild;
            }
            else
            {
                DhtmlTreeNode[] t = new DhtmlTreeNode[Children.Length + 1];
                Children.CopyTo(t, 0);
                t[Children.Length] = pChild;
                Children = t;
            }
        }
    }
}
