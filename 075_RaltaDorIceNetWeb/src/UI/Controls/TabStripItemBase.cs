/*
 * Base for tab items: a Control that fronts a lazily created hyperlink and exposes its text, URL,
 * target and tooltip, along with a name, a selected flag and an optional template. Each link
 * property calls EnsureChildControls so the link exists before it is read or written. The Template
 * is saved into a TemplateLibrary under the item's Name whenever either the template or the
 * library is assigned, so the two may arrive in either order; the item collections assign the
 * library when an item is added.
 */
using System.Web;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace RaltaDor.IceNet.Web.UI.Controls
{
    /// <summary>
    /// TabStrip項目基類
    /// </summary>
    [ParseChildren(true)]
    [PersistChildren(false)]
    public abstract class TabStripItemBase : Control
    {
        /// <summary>
        /// Indicates the hyper link control
        /// </summary>
        protected IceNetHyperLink m_pHyperLink;
        /// <summary>
        /// Gets or sets the Text property for hyprelink
        /// </summary>
        public string Text
        {
            get
            {
                EnsureChildControls();
                // Text is stored HTML-encoded in the link and decoded on read, so "A&B" is held as
                // "A&amp;B" but returned as "A&B".
                return HttpUtility.HtmlDecode(m_pHyperLink.Text);
            }
            set
            {
                EnsureChildControls();
                m_pHyperLink.Text = HttpUtility.HtmlEncode(value);
            }
        }
        /// <summary>
        /// Gets or sets the NavigateUrl property for hyprelink
        /// </summary>
        [Category("Navigation")]
        [Editor("System.Web.UI.Design.UrlEditor", "System.Drawing.Design.UITypeEditor")]
        public string NavigateUrl
        {
            get
            {
                EnsureChildControls();
                return m_pHyperLink.NavigateUrl;
            }
            set
            {
                EnsureChildControls();
                m_pHyperLink.NavigateUrl = value;
            }
        }

        /// <summary> Store item name </summary>
        private string m_sName;
        public string Name
        {
            get
            {
                // Without an explicit name, the URL-encoded text is used and cached; for example,
                // the text "My Tab" gives "My+Tab". Later changes to Text do not alter a name that
                // is already cached.
                if (string.IsNullOrEmpty(m_sName))
                    m_sName = HttpUtility.UrlEncode(Text);
                return m_sName;
            }
            set
            {
                m_sName = value;
            }
        }
        /// <summary>
        /// Indicates the flag if the item is selected
        /// </summary>
        private bool m_bSelected;
        public bool Selected
        {
            get
            {
                return m_bSelected;
            }
            set
            {
                m_bSelected = value;
            }
        }

        /// <summary>
        /// Gets or sets the Target attribute for hyprelink
        /// </summary>
        public string Target
        {
            get
            {
                EnsureChildControls();
                return m_pHyperLink.Target;
            }
            set
            {
                EnsureChildControls();
                m_pHyperLink.Target = value;
            }
        }

        /// <summary>
        /// Gets or sets the ToolTip property for hyprelink
        /// </summary>
        public string ToolTip
        {
            get
            {
                EnsureChildControls();
                return m_pHyperLink.ToolTip;
            }
            set
            {
                EnsureChildControls();
                m_pHyperLink.ToolTip = value;
            }
        }

        private TemplateLibrary m_pTemplateLibrary;
        internal TemplateLibrary TemplateLibraryInternal
        {
            set
            {
                m_pTemplateLibrary = value;
                SaveTemplate();
            }
        }

        /// <summary>
        /// Called from both setters; it does nothing until both the library and a template are
        /// present. Name is read at this moment, so renaming the item afterwards leaves the
        /// template under the old name. An existing entry whose name matches case-insensitively
        /// receives the new template instead.
        /// </summary>
        private void SaveTemplate()
        {
            if (m_pTemplateLibrary != null && m_pTemplateToSave != null)
            {
                TemplateItem pTemplateItem = new TemplateItem();
                pTemplateItem.Name = this.Name;
                pTemplateItem.Template = m_pTemplateToSave;
                m_pTemplateLibrary.Templates[this.Name] = pTemplateItem;
            }
        }

        private ITemplate m_pTemplateToSave;
        [Browsable(false)]
        [PersistenceMode(PersistenceMode.InnerProperty)]
        public ITemplate Template
        {
            get
            {
                return m_pTemplateToSave;
            }
            set
            {
                m_pTemplateToSave = value;
                SaveTemplate();
            }
        }

        /// <summary>
        /// Derived classes override this to create the link their own way; here a plain
        /// IceNetHyperLink becomes the only child.
        /// </summary>
        protected override void CreateChildControls()
        {
            m_pHyperLink = new IceNetHyperLink();
            Controls.Add(m_pHyperLink);
        }
    }
}
