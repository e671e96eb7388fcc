/*
 * Renders a tree as a div wrapping an HTML table and connects it to client script through the
 * ASP.NET AJAX ScriptManager. During Load, Page_Load builds the column and header markup from the
 * tree manager's columns. It then asks the manager for the initial node rows, which go into a
 * tbody whose id is TreeId. CreateInitialTreeStructure stores the manager identifier, and
 * GetScriptDescriptors later sends it to the client, so Load must run before Render. Popup-menu
 * commands from the PopupMenuExtender are re-raised as PopupMenuCommandExecute with a node id, and
 * node clicks arrive as postbacks through the hidden link button.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

using System.ComponentModel;

using RaltaDor.IceNet.Web.Ajax.UI.Extenders;
using RaltaDor.IceNet.Web.UI;
using RaltaDor.IceNet.CoreImpl.Base;
using RaltaDor.IceNet.Sdk.Implementation;

namespace RaltaDor.IceNet.Web.Ajax.UI.Controls
{
    public class DhtmlTreeControl : IceNetWebControl, INamingContainer, IScriptControl
    {
        /// <summary>
        /// Created in CreateChildControls. Page_Load calls EnsureChildControls first, so the panel
        /// exists when the generated markup is added to it.
        /// </summary>
        private TreeTablePanel TreeTable;

        protected DhtmlTreeDisplayStyle m_displayStyle;
        protected string m_treeId;
        protected string m_mainTreeFrame;
        /// <summary>
        /// A null or empty value is replaced by "none" when TreeNodeTarget is read.
        /// </summary>
        protected string m_treeNodeTarget = "treetarget";
        /// <summary>
        /// Stays null until AddLocalRootNode is first called; while it is null, the manager
        /// receives null instead of an empty array.
        /// </summary>
        protected List<DhtmlTreeNode> m_aLocalRootNodes;
        protected bool m_debugMode;
        protected int m_width = 500;

        // used for static tree (including all subnodes) to disable AJAX expanding of nodes
        private bool m_boolStaticTree;

        private PopupMenuExtender m_popupMenuControl;
        /// <summary>
        /// Created in the constructor, so the forwarding properties below can be used before child
        /// controls exist.
        /// </summary>
        public PopupMenuExtender PopupMenuControl { get { return m_popupMenuControl; } set { m_popupMenuControl = value; } }
        
        private System.Web.UI.Control m_popupMenuPanel;
        public System.Web.UI.Control PopupMenuPanel { get { return m_popupMenuPanel; } set { m_popupMenuPanel = value; } }

        /// <summary>
        /// Created in the constructor rather than in CreateChildControls, so NodeClick handlers can
        /// attach at any time. It also serves as the target of the client postback reference.
        /// </summary>
        internal DhtmlTreeNodeLinkButton postbackLinkButton;

        protected DhtmlTreeManager m_pTreeManager;

        /// <summary>
        /// Used as the popup panel's client id only when no PopupMenuPanel control is supplied.
        /// </summary>
        public string m_contextMenuPanelId;
        public string ContextMenuPanelId
        {
            get { return m_contextMenuPanelId; }
            set { m_contextMenuPanelId = value; }
        }

        private string m_strOnExpandComplete;

        /// <summary>
        /// The same instance is handed to the popup extender in the constructor and to the action
        /// settings. It is also sent to the client as "identifiers", so all three see the same
        /// entries.
        /// </summary>
        public IceNetAjaxAttributesCollection UserParams = new IceNetAjaxAttributesCollection();

        DhtmlTreePopupMenuCommandEventHandler _dhtmlTreePopupMenuCommandEventHandler;
        public event DhtmlTreePopupMenuCommandEventHandler PopupMenuCommandExecute
        {
            // Lock-free subscription: the combined delegate is published only if the field still
            // holds the value read. If another thread changed the field in between,
            // CompareExchange returns the newer value and the loop retries with it.
            add
            {
                var eventHandler = _dhtmlTreePopupMenuCommandEventHandler;
                DhtmlTreePopupMenuCommandEventHandler comparand;
                do
                {
                    comparand = eventHandler;
                    var value2 = (DhtmlTreePopupMenuCommandEventHandler)Delegate.Combine(comparand, value);
                    eventHandler = System.Threading.Interlocked.CompareExchange(ref _dhtmlTreePopupMenuCommandEventHandler, value2, comparand);
                }
                while (eventHandler != comparand);
            }
            // Mirrors the add accessor with Delegate.Remove. Removing a handler that was never
            // added leaves the list unchanged.
            remove
            {
                var eventHandler = _dhtmlTreePopupMenuCommandEventHandler;
                DhtmlTreePopupMenuCommandEventHandler comparand;
                do
                {
                    comparand = eventHandler;
                    var value2 = (DhtmlTreePopupMenuCommandEventHandler)Delegate.Remove(comparand, value);
                    eventHandler = System.Threading.Interlocked.CompareExchange(ref _dhtmlTreePopupMenuCommandEventHandler, value2, comparand);
                }
                while (eventHandler != comparand);
            }
        }

        public event DhtmlTreeNodeClickEventHandler NodeClick
        {
            add
            {
                // Subscriptions live on the link button, which raises the click after the client
                // posts back through it.
                postbackLinkButton.NodeClick += value;
            }
            remove
            {
                postbackLinkButton.NodeClick -= value;
            }
        }

        public string PopupMenuServiceMethod
        {
            get { return m_popupMenuControl.ServiceMethod; }
            set { m_popupMenuControl.ServiceMethod = value; }
        }

        public Unit PopupMenuWidth
        {
            get { return m_popupMenuControl.DefaultColumnWidth; }
            set { m_popupMenuControl.DefaultColumnWidth = value; }
        }

        public DhtmlTreePopupMenuBuilder PopupMenuManager
        {
            // Only the identifier string is kept. A non-null identifier is what makes
            // CreateChildControls add the popup menu at all.
            set { m_popupMenuControl.PopupMenuManagerIdentifier = value.GetResponsBuilderIdentifier(); }
        }

        /// <summary>
        /// The attribute only informs designers and serialization; the field initializer below
        /// supplies the actual default.
        /// </summary>
        [DefaultValue("DhtmlTreeManager_SendAction")]
        public string ServiceMethod
        {
            get { return m_serviceMethod; }
            set { m_serviceMethod = value; }
        }
        public string m_serviceMethod = "DhtmlTreeManager_SendAction";

        int m_ActionTimeout = 10000;
        /// <summary>
        /// Passed to the client unchanged as "actionTimeout"; the unit is whatever the client
        /// script expects.
        /// </summary>
        public int ActionTimeout
        {
            get { return m_ActionTimeout; }
            set { m_ActionTimeout = value; }
        }


        public DhtmlTreeControl(DhtmlTreeManager pTreeManager)
            : base()
        {
            CssClass = "ice_tree";

            m_popupMenuControl = new PopupMenuExtender();
            m_popupMenuControl.UserParams = UserParams;
            m_popupMenuControl.PopupMenuCommand += PopupMenuCommandHandler;

            postbackLinkButton = new DhtmlTreeNodeLinkButton();
            Width = Unit.Percentage(100);

            m_pTreeManager = pTreeManager;
            DisplayStyle = DhtmlTreeDisplayStyle.Normal;
        }

        /// <summary>
        /// The handler is attached before base.OnLoad raises Load, so Page_Load runs in this same
        /// Load phase.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            this.Load += new EventHandler(this.Page_Load);
            base.OnLoad(e);
        }

        /// <summary>
        /// The embedded tree script is always referenced. jQuery and jQuery UI are added only when
        /// the web configuration enables their registration.
        /// </summary>
        protected virtual IEnumerable<ScriptReference> GetScriptReferences()
        {
            List<ScriptReference> references = new List<ScriptReference>();
            references.Add(new ScriptReference("RaltaDor.IceNet.Web.Ajax.UI.Controls.DhtmlTreeControl_script.js", typeof(DhtmlTreeControl).Assembly.FullName));

            var config = XmlConfigBase<WebConfig>.Settings;
            if (config.UserInterface.Controls.RegisterJQuery)
            {
                references.Add(base.JQueryScriptReference);
                references.Add(base.JQueryUiScriptReference);
            }
            return references;
        }

        /// <summary>
        /// Runs from Render through RegisterScriptDescriptors. By then Page_Load has set
        /// m_dhtmlTreeManagerIdentifier; if Load never ran, the value sent is null.
        /// </summary>
        protected virtual IEnumerable<ScriptDescriptor> GetScriptDescriptors()
        {
            ScriptControlDescriptor descriptor = new ScriptControlDescriptor("RaltaDor.IceNet.Web.Ajax.UI.Controls.DhtmlTreeControl", this.ClientID);
            descriptor.AddProperty("identifiers", UserParams.Identifiers);
            descriptor.AddProperty("mainFrameId", MainTreeFrame);
            descriptor.AddProperty("treeId", TreeId);
            // The enum is cast to an index into m_aDisplayStyles, so enum values must line up with
            // "normal", "dotted", "lined". A value of 3 or more would throw
            // IndexOutOfRangeException.
            descriptor.AddProperty("treeDisplayStyle", m_aDisplayStyles[(int)DisplayStyle]);
            descriptor.AddProperty("treeNodeTarget", TreeNodeTarget);
            descriptor.AddProperty("dhtmlTreeManagerIdentifier", m_dhtmlTreeManagerIdentifier);
            descriptor.AddProperty("postBackClientHyperlink", Page.ClientScript.GetPostBackEventReference(postbackLinkButton, "#"));
            descriptor.AddProperty("serviceMethod", ServiceMethod);
            descriptor.AddProperty("images", DhtmlTreeImageCache.GetResourcesForSyle(Page, m_aDisplayStyles[(int)DisplayStyle]));

            descriptor.AddProperty("popupMenuManagerIdentifier", m_popupMenuControl.PopupMenuManagerIdentifier);
            descriptor.AddProperty("actionTimeout", ActionTimeout);
            // The "complete" client event is wired only when a handler name was given; null or
            // empty skips it.
            if (!String.IsNullOrEmpty(OnExpandComplete))
            {
                descriptor.AddEvent("complete", OnExpandComplete);
            }

            return new ScriptDescriptor[] { descriptor };
        }

        private ScriptManager sm;

        /// <summary>
        /// Registering here lets ScriptManager collect the script references. The manager found
        /// here is kept in sm for Render. Design mode skips this because no page scripting runs
        /// there.
        /// </summary>
        protected override void OnPreRender(EventArgs e)
        {
            if (!this.DesignMode)
            {
                sm = ScriptManager.GetCurrent(Page);

                if (sm == null)
                {
                    throw new HttpException("A ScriptManager control must exist on the current page.");
                }

                sm.RegisterScriptControl(this);
            }
            base.OnPreRender(e);
        }

        protected override void Render(HtmlTextWriter writer)
        {
            // Relies on sm from OnPreRender, so this control must go through PreRender before
            // rendering outside design mode.
            if (!this.DesignMode)
                sm.RegisterScriptDescriptors(this);
            base.Render(writer);
        }

        IEnumerable<ScriptReference> IScriptControl.GetScriptReferences()
        {
            return GetScriptReferences();
        }


        IEnumerable<ScriptDescriptor> IScriptControl.GetScriptDescriptors()
        {
            return GetScriptDescriptors();
        }


        /// <summary>
        /// The extender's raw argument is turned into a DhtmlTreeNodeId, so subscribers receive a
        /// tree node id rather than a string. Nothing is raised when there are no subscribers.
        /// </summary>
        void PopupMenuCommandHandler(object sender, PopupMenuCommandEventArgs e)
        {
            if (_dhtmlTreePopupMenuCommandEventHandler != null)
            {
                DhtmlTreePopupMenuCommandEventArgs args = new DhtmlTreePopupMenuCommandEventArgs(new DhtmlTreeNodeId(e.ArgValue),
                    e.Command);
                    
                _dhtmlTreePopupMenuCommandEventHandler(this, args);
            }
        }



        /// <summary>
        /// Duplicates are not checked; every added node is passed on in insertion order.
        /// </summary>
        public void AddLocalRootNode(DhtmlTreeNode pLocalRootNode)
        {
            if (m_aLocalRootNodes == null)
                m_aLocalRootNodes = new List<DhtmlTreeNode>();

            m_aLocalRootNodes.Add(pLocalRootNode);
        }

        public bool StaticTree { get { return m_boolStaticTree; } set { m_boolStaticTree = value; } }

        public string TreeId { get { return m_treeId; } set { m_treeId = value; } }
        public string MainTreeFrame
        {
            get
            {
                // Only null falls back to "maintreeframe", and the fallback is then stored. An
                // empty string is returned as is, unlike TreeNodeTarget.
                if (m_mainTreeFrame == null)
                    m_mainTreeFrame = "maintreeframe";
                return m_mainTreeFrame;
            }
            set { m_mainTreeFrame = value; }
        }

        public string OnExpandComplete { get { return m_strOnExpandComplete; } set { m_strOnExpandComplete = value; } }

        public DhtmlTreeDisplayStyle DisplayStyle { get { return m_displayStyle; } set { m_displayStyle = value; } }
        public string TreeNodeTarget
        {
            get
            {
                if (m_treeNodeTarget == null || m_treeNodeTarget.Length == 0)
                    m_treeNodeTarget = "none";
                return m_treeNodeTarget;
            }
            set { m_treeNodeTarget = value; }
        }
        public bool DebugMode { get { return m_debugMode; } set { m_debugMode = value; } }

        /// <summary>
        /// Gathers the client-facing settings into a new parameter object and assigns it to the
        /// manager's SendActionParams. It then returns the manager's HTML for the initial rows. The
        /// images for the current display style and any local root nodes go with the request.
        /// </summary>
        protected string CreateInitialTreeStructure()
        {
            DhtmlTreeNodeActionParameters pParams = new DhtmlTreeNodeActionParameters();

            pParams.Settings.UserParams = UserParams;
            pParams.Settings.MainFrameId = MainTreeFrame;
            pParams.Settings.TreeDisplayStyle = m_aDisplayStyles[(int)DisplayStyle];
            pParams.Settings.TreeNodeTarget = TreeNodeTarget;
            pParams.Settings.TreeId = TreeId;
            pParams.Settings.PopupMenuManagerIdentifier = m_popupMenuControl.PopupMenuManagerIdentifier;
            pParams.Settings.PostBackClientHyperlink = Page.ClientScript.GetPostBackEventReference(postbackLinkButton, "#");

            Type type = m_pTreeManager.GetType();
            // Built as the type's full name, a comma, then the assembly's full name. The field is
            // reused by GetScriptDescriptors so the client sends the same value back.
            m_dhtmlTreeManagerIdentifier = type.FullName + "," + type.Assembly.FullName;
            pParams.Settings.DhtmlTreeManagerIdentifier = m_dhtmlTreeManagerIdentifier;

            m_pTreeManager.SendActionParams = pParams;
            
                
            DhtmlTreeNode[] rootNodes = null;

            if (m_aLocalRootNodes != null)
                rootNodes = m_aLocalRootNodes.ToArray();

            return m_pTreeManager.GetInitialTreeStructure(DhtmlTreeImageCache.GetResourcesForSyle(Page, m_aDisplayStyles[(int)DisplayStyle]), rootNodes);
        }



        /// <summary>
        /// The outer element is a div; the inner TreeTablePanel supplies the table.
        /// </summary>
        protected override HtmlTextWriterTag TagKey
        {
            get
            {
                return HtmlTextWriterTag.Div;
            }
        }

        /// <summary>
        /// Fixed IDs "trp" and "pbl" keep the table's and link button's client ids predictable
        /// under this naming container.
        /// </summary>
        protected override void CreateChildControls()
        {
            TreeTable = new TreeTablePanel();
            TreeTable.ID = "trp";
            TreeTable.Attributes["cellpadding"] = "0";
            TreeTable.Attributes["cellspacing"] = "0";
            TreeTable.Attributes["border"] = "0";

            TreeTable.Style[HtmlTextWriterStyle.Width] = "100%";
            TreeTable.Style[HtmlTextWriterStyle.BorderCollapse] = "collapse";

            Controls.Add(TreeTable);

            postbackLinkButton.ID = "pbl";
            Controls.Add(postbackLinkButton);

            // A popup menu is built only when a PopupMenuManager has set an identifier.
            if (m_popupMenuControl.PopupMenuManagerIdentifier != null)
            {
                // A placeholder popup is generated only when the caller supplied neither a panel
                // control nor a panel id. Its ID includes TreeId, keeping panels of several trees
                // apart.
                if (m_popupMenuPanel == null && (String.IsNullOrEmpty(m_contextMenuPanelId)))
                {
                    m_popupMenuPanel = PopupMenuExtender.BuildEmptyPopup();
                    m_popupMenuPanel.ID = "panel_" + TreeId;

                    Controls.Add(m_popupMenuPanel);
                }
                m_popupMenuControl.TargetControlID = TreeTable.ID;
                // A panel control, whether supplied or generated, wins over ContextMenuPanelId.
                // Its ClientID is used because the client script looks it up in the rendered page.
                m_popupMenuControl.PopupPanelId = (m_popupMenuPanel != null) ? m_popupMenuPanel.ClientID : m_contextMenuPanelId;
                Controls.Add(m_popupMenuControl);
            }
        }

        /// <summary>
        /// Shared by all instances and indexed by the DisplayStyle enum cast to int.
        /// </summary>
        protected static string[] m_aDisplayStyles = new string[] { "normal", "dotted", "lined" };

        /// <summary>
        /// A Panel whose tag is changed to table, so the cellpadding, cellspacing and border
        /// attributes set in CreateChildControls are valid on it.
        /// </summary>
        public class TreeTablePanel : Panel
        {
            protected override HtmlTextWriterTag TagKey
            {
                get
                {
                    return HtmlTextWriterTag.Table;
                }
            }

        }

        /// <summary>
        /// Builds the table's inner markup as one string: a col per column, a thead with one th per
        /// column, and then the tbody holding the initial rows.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            this.EnsureChildControls();
            
            StringBuilder colgroup = new StringBuilder();
            // The first column is always left-aligned and never gets a column CSS class; the loop
            // below starts at index 1.
            colgroup.Append("<col align=\"left\"/>");

            // Example with three columns: this adds col elements for indices 1 and 2. Each uses
            // the column's TextAlign in lower case, or "left" when NotSet, plus the manager's
            // column class if there is one. With the col above, that makes three col elements in
            // total.
            for (int i = 1; i < m_pTreeManager.Columns.Count; ++i)
            {
                // internal repr. of the first column is 0
                colgroup.Append("<col align=\"");

                string strColumnAligment = "left";
                if (i < m_pTreeManager.Columns.Count && (m_pTreeManager.Columns[i].TextAlign != HorizontalAlign.NotSet))
                    strColumnAligment = m_pTreeManager.Columns[i].TextAlign.ToString().ToLower();

                colgroup.Append(strColumnAligment);
                colgroup.Append("\"");
                string cellCssClass = m_pTreeManager.GetColumnClass(i);
                if (cellCssClass != null)
                    colgroup.Append(" class=\"" + cellCssClass + "\"");

                colgroup.Append("/>");
            }

            colgroup.Append("<thead><tr>");

            for (int i = 0; i < m_pTreeManager.Columns.Count; ++i)
            {
                DhtmlTreeColumn pDhtmlTreeColumn = m_pTreeManager.Columns[i];
                // internal repr. of the first column is 0
                colgroup.Append("<th  style=\"white-space: nowrap");
                colgroup.Append("; width:");
                colgroup.Append(pDhtmlTreeColumn.Width.ToString());
                // The "right" set here is always overwritten: a set CaptionTextAlign is used in
                // lower case, otherwise the header is centred.
                string strColumnAligment = "right";
                if (i < m_pTreeManager.Columns.Count && (m_pTreeManager.Columns[i].CaptionTextAlign != HorizontalAlign.NotSet))
                    strColumnAligment = m_pTreeManager.Columns[i].CaptionTextAlign.ToString().ToLower();
                else
                    strColumnAligment = "center";  //forcecenter for header

                colgroup.Append("; text-align:");
                colgroup.Append(strColumnAligment.ToString());
                colgroup.Append(";\" class=\"");
                // Falls back to "ice_text_std" when the column has no caption CSS class.
                colgroup.Append(
                    (pDhtmlTreeColumn.CaptionCssClass != null) ? pDhtmlTreeColumn.CaptionCssClass : "ice_text_std"
                    );
                colgroup.Append("\">");

                // A null caption leaves the header cell empty; a non-null caption is padded with a
                // non-breaking space on both sides.
                if (pDhtmlTreeColumn.Caption != null)
                {
                    colgroup.Append("&nbsp;");
                    colgroup.Append(pDhtmlTreeColumn.Caption);
                    colgroup.Append("&nbsp;"); 
                }
                colgroup.Append("</th>");
            }
            colgroup.Append("</tr></thead>");

            colgroup.Append("<tbody  id=\"" + TreeId + "\"");
            // Marks a static tree on the tbody, which carries the same id that is sent to the
            // client as treeId.
            if (m_boolStaticTree)
                colgroup.Append("  class=\"ice_static\"");

            colgroup.Append(">");

            colgroup.Append(CreateInitialTreeStructure());
            colgroup.Append("</tbody>");

            // All generated markup enters the table as a single literal child.
            TreeTable.Controls.Add(new LiteralControl(colgroup.ToString()));
        }


        /// <summary>
        /// Null until CreateInitialTreeStructure runs during Load; it is read when script
        /// descriptors are built.
        /// </summary>
        private string m_dhtmlTreeManagerIdentifier;
    }
}
