/*
 * Shows one named template from its list at a time, instantiated inside a fresh inner Control.
 * SelectedTemplate drives the control: a changed name resets ChildControlsCreated, and
 * EnsureChildControls then rebuilds the children for the new selection.
 */
using System;
using System.Web.UI;

namespace RaltaDor.IceNet.Web.UI.Controls
{
	[ParseChildren(true, "Templates")]
    [PersistChildren(false)]
    public class TemplateLibrary : IceNetWebControl, INamingContainer
    {
        // new control
        private System.Web.UI.Control m_pControl;
        private string m_sSelectedTemplate;
        private TemplateList m_pTemplateList;

        public string SelectedTemplate
        {
            get
            {
                return m_sSelectedTemplate;
            }
            set
            {
                // Null and empty are treated alike and the comparison is case-sensitive, so
                // assigning the current name again keeps the controls already instantiated.
                if (!Nvl(m_sSelectedTemplate, "").Equals(Nvl(value, "")))
                    ChildControlsCreated = false;
                m_sSelectedTemplate = value;
                EnsureChildControls();
            }
        }

        public TemplateLibrary()
        {
            m_pTemplateList = new TemplateList();
        }

        protected override void CreateChildControls()
        {
            // The previous template's controls are dropped before the children are built again.
            if (m_pControl != null)
            {
                m_pControl.Controls.Clear();
                m_pControl = null;
            }
            Controls.Clear();

            ITemplate pTemplate = null;

            // No selection or an unknown name yields an empty container; the name lookup is
            // case-insensitive.
            if (!string.IsNullOrEmpty(SelectedTemplate) && Templates[SelectedTemplate] != null)
            {
                pTemplate = Templates[SelectedTemplate].Template;
            }

            m_pControl = new Control();
            if (pTemplate != null) pTemplate.InstantiateIn(m_pControl);
            Controls.Add(m_pControl);
        }

        /// <summary>
        /// Gets the template list
        /// </summary>
        [PersistenceMode(PersistenceMode.InnerProperty)]
        public TemplateList Templates
        {
            get
            {
                return m_pTemplateList;
            }
        }
    }
}
