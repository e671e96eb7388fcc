/*
 * Pairs a name with an ITemplate so that a TemplateLibrary can look the template up by name.
 * InstantiateIn builds the template's controls into the given container and needs Template to be
 * set.
 */
using System.Web.UI;

namespace RaltaDor.IceNet.Web.UI.Controls
{
    public class TemplateItem
    {
        private string m_sName;
        public string Name
        {
            get
            {
                return m_sName;
            }
            set
            {
                m_sName = value;
            }
        }

        private ITemplate m_pTemplate;
        [PersistenceMode(PersistenceMode.InnerProperty)]
        public ITemplate Template
        {
            get
            {
                return m_pTemplate;
            }
            set
            {
                m_pTemplate = value;
            }
        }

        public void InstantiateIn(Control container)
        {
            Template.InstantiateIn(container);
        }
    }
}
