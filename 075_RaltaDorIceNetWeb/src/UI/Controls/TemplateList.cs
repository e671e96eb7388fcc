/*
 * A list of TemplateItems with a case-insensitive string indexer: get returns the first match or
 * null, and set replaces the matching item's template or appends the given item when none matches.
 */
using System;
using System.Collections.Generic;

namespace RaltaDor.IceNet.Web.UI.Controls
{
    public class TemplateList : System.Collections.Generic.List<TemplateItem>
    {
        public TemplateItem this[string key]
        {
            get
            {
                foreach (TemplateItem template in this)
                {
                    if (string.Compare(key, template.Name, StringComparison.InvariantCultureIgnoreCase)==0)
                        return template;
                }
                return null;
            }
            set
            {
                TemplateItem item = null;
                foreach (TemplateItem template in this)
                {
                    if (string.Compare(key, template.Name, StringComparison.InvariantCultureIgnoreCase) == 0)
                    {
                        item = template;
                        // Only the template is copied: the existing item keeps its own name
                        // spelling, and the item passed in is not stored.
                        template.Template = value.Template;
                        break;
                    }
                }

                if(item==null)
                    Add(value);
            }
        }
    }
}
