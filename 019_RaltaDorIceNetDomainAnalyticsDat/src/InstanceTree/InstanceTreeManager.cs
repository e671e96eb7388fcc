/*
 * Builds a DHTML tree of model instances by answering the base tree manager's root, child and
 * refresh requests. Each request asks an InstanceTreeGenerator, chosen by the schema and view user
 * parameters, for node data from Repository and turns each record into a DhtmlTreeNode. Records
 * without an id or a type become plain warning nodes with no link. Every instance node stores Id,
 * ParentId, Type, RelId and Path in its NodeId, where Path is the underscore-joined chain of ids
 * from the root. When the roots load, the Path user parameter is followed to pre-expand that
 * branch.
 */
namespace RaltaDor.IceNet.Domain.Analytics.DataVisualization.InstanceTree
{
    #region Using ...

    using System;
    using System.Web;
    using System.Web.UI;
    using System.Web.UI.WebControls;
    using System.Collections.Generic;

    using RaltaDor.IceNet.Core;
    using RaltaDor.IceNet.Web;
    using RaltaDor.IceNet.Web.Ajax;
    using RaltaDor.IceNet.Web.Ajax.UI;
    using RaltaDor.IceNet.Web.Ajax.UI.Controls;
    using RaltaDor.IceNet.Web.UI;
    using RaltaDor.IceNet.Sdk;
    using RaltaDor.IceNet.Domain.Analytics.DataVisualization.ModelInfo;
    using RaltaDor.IceNet.Sdk.Implementation;
    using RaltaDor.IceNet.Core.Model;
    using RaltaDor.IceNet.Sdk.Utils;
    using static RaltaDor.IceNet.Sdk.Implementation.XmlConfigBase<InstanceTreeConfig>;

    #endregion

    public class InstanceTreeManager : DhtmlTreeManager
    {
        #region Fields ...

        /// <summary>
        /// Passed to ModelInfoConfig.GetObjTypeIconName when choosing a node's icon.
        /// </summary>
        protected string m_TreeLanguage = "";
        protected string m_NodeLinkTarget = "";
        /// <summary>
        /// Used as a String.Format pattern: {0} is the node id, {1} is the RelId or "none", and {2}
        /// is the node path, each passed through IceNetAjaxResponseBuilder.Url.
        /// </summary>
        protected string m_NodeLinkHref = "";
        /// <summary>
        /// Used together with the expanded variant on nodes whose record lacks an id or a type.
        /// </summary>
        protected string m_NodeWarningCollapsedIcon = "";
        protected string m_NodeWarningExpandedIcon = "";
        /// <summary>
        /// These two values are also written into the static ModelInfoConfig properties by the
        /// constructor.
        /// </summary>
        protected string m_ModelInfoConfigImagesPath = "";
        protected string m_ModelInfoConfigDefaultIcon = "";

        #endregion
        #region Constructor ...

        #region TreeUserParams
        /// <summary>
        /// Keys read from UserParams. SchemaName and ViewName select the tree specification,
        /// FolderId scopes the root and refresh queries, and Path names the branch to pre-expand.
        /// </summary>
        public enum TreeUserParams
        {
            SchemaName,

            ViewName,

            RootId,

            FolderId,

            Path
        }
        #endregion
        #region ObjectNodeIds
        /// <summary>
        /// Slots in a node's NodeId, numbered from 0 in this order. GetInstanceNode writes them and
        /// the request handlers read them back.
        /// </summary>
        public enum ObjectNodeIds
        {
            Id = 0,
            ParentId,
            Type,
            RelId,
            Path
        }
        #endregion


        public InstanceTreeManager(string pColumnCaption,
                                    string pTreeLanguage,
                                    string pNodeLinkTarget,
                                    string pNodeLinkHref,
                                    string pNodeWarningCollapsedIcon,
                                    string pNodeWarningExpandedIcon,
                                    string pModelInfoConfigImagesPath,
                                    string pModelInfoConfigDefaultIcon)
        {
            m_TreeLanguage = pTreeLanguage;
            m_NodeLinkTarget = pNodeLinkTarget;
            m_NodeLinkHref = pNodeLinkHref;
            m_NodeWarningCollapsedIcon = pNodeWarningCollapsedIcon;
            m_NodeWarningExpandedIcon = pNodeWarningExpandedIcon;
            m_ModelInfoConfigImagesPath = pModelInfoConfigImagesPath;
            m_ModelInfoConfigDefaultIcon = pModelInfoConfigDefaultIcon;
            // These properties are static, so every manager constructed overwrites the icon
            // settings that all ModelInfoConfig lookups share.
            ModelInfoConfig.ImagesPath = m_ModelInfoConfigImagesPath;
            ModelInfoConfig.DefaultIcon = m_ModelInfoConfigDefaultIcon;

            // The tree gets exactly one column, left-aligned, with the given caption.
            DhtmlTreeColumn pColumn = new DhtmlTreeColumn();
            pColumn.Caption = pColumnCaption;
            pColumn.CaptionTextAlign = HorizontalAlign.Left;
            this.Columns.Add(pColumn);
        }

        #endregion

        private InstanceTreeGenerator m_pInstanceTreeGenerator;
        public InstanceTreeGenerator InstanceTreeGen
        {
            get
            {
                // The generator is created on first access and then cached for the lifetime of
                // this manager, so later changes to SchemaName or ViewName have no effect.
                if (m_pInstanceTreeGenerator == null)
                {
                    string schemaName = this.UserParams.GetAttribute<TreeUserParams>(TreeUserParams.SchemaName);
                    string viewName = this.UserParams.GetAttribute<TreeUserParams>(TreeUserParams.ViewName);

                    // An empty or missing view name falls back to "Default". For example, schema
                    // "S" with no view looks up the spec keyed ("S", "Default").
                    Pair<String, String> key = new Pair<string, string>(schemaName, (String.IsNullOrEmpty(viewName) ? "Default" : viewName));
                    m_pInstanceTreeGenerator = new InstanceTreeGenerator();
                    // schemaName kann NULL sein
                    m_pInstanceTreeGenerator.Specification = Settings.TreeSpecs[key];
                 }
                return m_pInstanceTreeGenerator;
            }
        }


        #region Methods ...

        protected override DhtmlTreeNode[] GetRootNodes()
        {
            string strFolderId = this.UserParams.GetAttribute<TreeUserParams>(TreeUserParams.FolderId);
            string strPath = this.UserParams.GetAttribute<TreeUserParams>(TreeUserParams.Path);

            List<DhtmlTreeNode> pNodes = new List<DhtmlTreeNode>();

            DhtmlTreeNode pParentNode = null;

            if (InstanceTreeGen != null)
            {
                List<string> aObjIds = new List<string>();
                // Path holds ids joined by '_'. For "12_34_56", root 12 is expanded, then its
                // child 34, then 56. This only splits back correctly if no id itself contains '_'.
                aObjIds.AddRange(strPath.Split('_'));
                string selectedId = this.PopId(aObjIds);

                foreach (InstanceTreeNodeData pInfo in this.InstanceTreeGen.GetRootNodes(this.Repository, strFolderId))
                {
                    if(String.IsNullOrEmpty(pInfo.Id) || String.IsNullOrEmpty(pInfo.Type))
                    {
                        DhtmlTreeNode node = new DhtmlTreeNode();
                        node.Name = pInfo.Caption;
                        node.ReferenceType = DhtmlTreeReferenceType.None;
                        node.CollapsedIcon = this.m_NodeWarningCollapsedIcon;
                        node.ExpandedIcon = this.m_NodeWarningExpandedIcon;
                        pNodes.Add(node);
                    }
                    else
                    {
                        // A root node has an empty parent id, and its path is just its own id.
                        DhtmlTreeNode pNode = this.GetInstanceNode(pInfo, "", this.GetMyPath(pInfo, ""), this.m_NodeLinkTarget, true);
                        // If several roots share the selected id, the last one is the one
                        // expanded.
                        if (pNode.NodeId.GetId<ObjectNodeIds>(ObjectNodeIds.Id) == selectedId)
                        {
                            pParentNode = pNode;
                        }
                        pNodes.Add(pNode);
                    }
                }

                if (pParentNode != null)
                {
                    // Children load eagerly only under the matching root. All other roots stay
                    // collapsed until the client asks for them.
                    this.GetNodesRec(aObjIds, pParentNode);
                }
            }
                
            return pNodes.ToArray();
        }

        protected override DhtmlTreeNode[] GetChildNodes(DhtmlTreeNodeId parentNodeDescription)
        {
            string sParentId = parentNodeDescription.GetId<ObjectNodeIds>(ObjectNodeIds.Id);
            string sParentType = parentNodeDescription.GetId<ObjectNodeIds>(ObjectNodeIds.Type);

            List<DhtmlTreeNode> pNodes = new List<DhtmlTreeNode>();
            if (this.InstanceTreeGen != null)
            {
                // Any exception from the generator or from node building is recorded through
                // ExceptionUtils.Touch, and the request gets an empty list; partial results are
                // discarded.
                try
                {
                    foreach (InstanceTreeNodeData pInfo in this.InstanceTreeGen.GetChildNodes(this.Repository, sParentType, sParentId))
                    {
                        if(String.IsNullOrEmpty(pInfo.Id) || String.IsNullOrEmpty(pInfo.Type))
                        {
                            DhtmlTreeNode node = new DhtmlTreeNode();
                            node.Name = pInfo.Caption;
                            node.ReferenceType = DhtmlTreeReferenceType.None;
                            node.CollapsedIcon = this.m_NodeWarningCollapsedIcon;
                            node.ExpandedIcon = this.m_NodeWarningExpandedIcon;
                            pNodes.Add(node);
                        }
                        else
                        {
                            // The child's path extends the parent's stored path. For example,
                            // parent path "12_34" and child id "56" give "12_34_56".
                            string parentPath = parentNodeDescription.GetId<ObjectNodeIds>(ObjectNodeIds.Path);
                            pNodes.Add(this.GetInstanceNode(pInfo, sParentId, this.GetMyPath(pInfo, parentPath), this.m_NodeLinkTarget, true));
                        }
                    }
                }
                catch (Exception pEx)
                {
                    ExceptionUtils.Touch(pEx);
                    pNodes = new List<DhtmlTreeNode>();
                }
            }

            return pNodes.ToArray();
        }

        /// <summary>
        /// Rebuilds nodes that are already known from their stored ids. The generator supplies
        /// fresh data, while ParentId and Path are taken from the request because the data records
        /// do not carry them.
        /// </summary>
        protected override DhtmlTreeNode[] GetNodes(List<DhtmlTreeNodeId> nodes)
        {
            string strFolderId = this.UserParams.GetAttribute<TreeUserParams>(TreeUserParams.FolderId);

            List<InstanceTreeNodeInfo> pInfos = new List<InstanceTreeNodeInfo>();
            Dictionary<string, InstanceTreeNodeInfo> dctInfos = new Dictionary<string, InstanceTreeNodeInfo>();
            foreach (DhtmlTreeNodeId pNode in nodes)
            {
                InstanceTreeNodeInfo pInfo = default(InstanceTreeNodeInfo);
                pInfo.Id = pNode.GetId<ObjectNodeIds>(ObjectNodeIds.Id);
                pInfo.ParentId = pNode.GetId<ObjectNodeIds>(ObjectNodeIds.ParentId);
                pInfo.TypeName = pNode.GetId<ObjectNodeIds>(ObjectNodeIds.Type);
                pInfo.RelId = pNode.GetId<ObjectNodeIds>(ObjectNodeIds.RelId);
                pInfo.Path = pNode.GetId<ObjectNodeIds>(ObjectNodeIds.Path);

                pInfos.Add(pInfo);
                // Duplicate ids among the requested nodes keep the last entry.
                dctInfos[pInfo.Id] = pInfo;
            }

            List<DhtmlTreeNode> pNodes = new List<DhtmlTreeNode>();
            if (this.InstanceTreeGen != null)
            {
                foreach (InstanceTreeNodeData pNewInfo in this.InstanceTreeGen.GetNodes(this.Repository, pInfos, strFolderId))
                {
                    if(String.IsNullOrEmpty(pNewInfo.Id) || String.IsNullOrEmpty(pNewInfo.Type))
                    {
                        DhtmlTreeNode node = new DhtmlTreeNode();
                        node.Name = pNewInfo.Caption;
                        node.ReferenceType = DhtmlTreeReferenceType.None;
                        node.CollapsedIcon = this.m_NodeWarningCollapsedIcon;
                        node.ExpandedIcon = this.m_NodeWarningExpandedIcon;
                        pNodes.Add(node);
                    }
                    else
                    {
                        // The indexer expects every id the generator returns to be among the
                        // requested ones. An id that was not requested makes it throw
                        // KeyNotFoundException.
                        InstanceTreeNodeInfo pOld = dctInfos[pNewInfo.Id];
                        pNodes.Add(this.GetInstanceNode(pNewInfo, pOld.ParentId, pOld.Path, this.m_NodeLinkTarget, true));
                    }
                }
            }
            return pNodes.ToArray();
        }

        protected override void InitUserParams()
        {
        }

        /// <summary>
        /// Builds an instance node whose HasChildren value comes from hasChildren, overriding the
        /// initial true. Every caller shown passes true, so the expand marker always appears.
        /// </summary>
        public DhtmlTreeNode GetInstanceNode(InstanceTreeNodeData pInfo, string parentId, string path, string target, bool hasChildren)
        {
            string packageName = this.UserParams.GetAttribute<TreeUserParams>(TreeUserParams.SchemaName);

            DhtmlTreeNode pNode = new DhtmlTreeNode();
            pNode.HasChildren = true; // Immer welche, da objekte nur teilweise über Statements erfasst werden
            pNode.Name = pInfo.GetCaption();
            pNode.ReferenceType = DhtmlTreeReferenceType.Href;
            // The icon comes from the model info entry for the type. If the lookup returns an
            // empty string, DefaultIcon is used, and the same icon serves the expanded state.
            pNode.CollapsedIcon = ModelInfoConfig.Settings.GetObjTypeIconName(packageName, pInfo.Type, this.m_TreeLanguage);

            if (string.IsNullOrEmpty(pNode.CollapsedIcon))
            {
                pNode.CollapsedIcon = ModelInfoConfig.DefaultIcon;
            }

            pNode.ExpandedIcon = pNode.CollapsedIcon;

            pNode.HasChildren = hasChildren;

            pNode.NodeId.Type = "part";
            pNode.NodeId.SetId<ObjectNodeIds>(ObjectNodeIds.Id, pInfo.Id);
            pNode.NodeId.SetId<ObjectNodeIds>(ObjectNodeIds.ParentId, parentId);
            pNode.NodeId.SetId<ObjectNodeIds>(ObjectNodeIds.Type, pInfo.Type);
            // An empty RelId is stored as "none" here and in the link, so both carry the same
            // placeholder.
            pNode.NodeId.SetId<ObjectNodeIds>(ObjectNodeIds.RelId, String.IsNullOrEmpty(pInfo.RelId) ? "none" : pInfo.RelId);
            pNode.NodeId.SetId<ObjectNodeIds>(ObjectNodeIds.Path, path);

            pNode.HyperLink = new DhtmlTreeHyperLinkInfo();
            pNode.HyperLink.Href = String.Format(this.m_NodeLinkHref, IceNetAjaxResponseBuilder.Url(pInfo.Id), String.IsNullOrEmpty(pInfo.RelId) ? "none" : IceNetAjaxResponseBuilder.Url(pInfo.RelId), IceNetAjaxResponseBuilder.Url(path));
            // Without a target, the link keeps whatever default DhtmlTreeHyperLinkInfo has.
            if (!String.IsNullOrEmpty(target))
            {
                pNode.HyperLink.Target = target;
            }

            return pNode;
        }

        #region Private ...

        /// <summary>
        /// Removes and returns the first id. When the list is empty it returns "", which ends the
        /// descent because instance nodes always have non-empty ids.
        /// </summary>
        private string PopId(List<string> aObjIds)
        {
            string id = "";
            if (aObjIds.Count > 0)
            {
                id = aObjIds[0];
                aObjIds.RemoveAt(0);
            }
            return id;
        }
        /// <summary>
        /// Appends the id to the parent path with a '_' separator, and with no separator when the
        /// parent path is empty. For example, "" and "12" give "12".
        /// </summary>
        private string GetMyPath(InstanceTreeNodeData pInfo, string parentPath)
        {
            string path = parentPath;
            if (path.Length > 0)
            {
                path += "_";
            }

            return path + pInfo.Id;
        }

        /// <summary>
        /// Follows the remaining path ids one level per call, loading children through
        /// GetChildNodes so failures there yield no children. Take Path "12_34": under root 12 it
        /// pops "34" and recurses into child 34. There it pops "", so the last node on the path
        /// also gets its children, but nothing deeper.
        /// </summary>
        private void GetNodesRec(List<string> aObjIds, DhtmlTreeNode pParent)
        {
            string sId = this.PopId(aObjIds);
            DhtmlTreeNode[] pNodes = this.GetChildNodes(pParent.NodeId);
            DhtmlTreeNode pChild = null;

            foreach (DhtmlTreeNode pNode in pNodes)
            {
                if (pNode.NodeId.GetId<ObjectNodeIds>(ObjectNodeIds.Id) == sId)
                {
                    pChild = pNode;
                    this.GetNodesRec(aObjIds, pChild);
                }
            }

            // All fetched siblings are attached, not just the one on the path, so the expanded
            // branch shows full levels.
            pParent.Children.AddRange(pNodes);
        }

        #endregion

        #endregion

    }

}
