/*
 * Implements the exclusive variant of the namespace stack. Declarations seen on an element are
 * collected into a table keyed by Utils.GetNodeSearchKey. SortOutElement then decides which of
 * these, and which declarations utilized by enclosing levels, must be output. Each chosen
 * declaration goes to the attribute list or the namespace list, depending on
 * Utils.IsExcC14NNamespaceDeclaration.
 */
using System;
using System.Xml;
using System.Collections;

namespace RaltaDor.IceNet.Base.Internals
{
    internal class CanonicalXml_ExclusiveNamespaceStack : CanonicalXml_NamespaceStack
    {
        /// <summary>
        /// Returns without change when the prefix is already covered by a queued namespace node or
        /// by a queued attribute whose local name equals it, so one prefix is not queued twice.
        /// </summary>
        private void ProcessHighConnourningAttribute(string prefix, SortedList attrListToRender, SortedList nsListToRender, Hashtable nsLocallyDeclared)
        {
            int nDeepVisitied;
            foreach (object o in nsListToRender.GetKeyList())
            {
                if (Utils.IsNamespaceNode((XmlAttribute)o, prefix))
                {
                    return;
                }
            }

            foreach (object o in attrListToRender.GetKeyList())
            {
                if (((XmlAttribute)o).LocalName.Equals(prefix))
                {
                    return;
                }
            }

            // aVisible is the nearest utilized declaration of the prefix and nDeepVisitied is its
            // level; they are null and -1 when there is none.
            XmlAttribute aInherited = (XmlAttribute)nsLocallyDeclared[prefix];
            XmlAttribute aVisible = Search(prefix, out nDeepVisitied);

            // A local declaration takes precedence. It is removed from the table and queued only
            // when Utils.IsNodeAttrDiff finds it differs from the visible one.
            if (aInherited != null)
            {
                if (Utils.IsNodeAttrDiff(aInherited, aVisible))
                {
                    nsLocallyDeclared.Remove(prefix);

                    if (Utils.IsExcC14NNamespaceDeclaration(aInherited))
                    {
                        attrListToRender.Add(aInherited, null);
                    }
                    else
                    {
                        nsListToRender.Add(aInherited, null);
                    }
                }
            }
            else
            {
                int depth;
                XmlAttribute oAttrTmp = SearchUnused(prefix, out depth);
                if (oAttrTmp != null)
                {
                    // An unused declaration is queued only when it differs and sits deeper than
                    // the visible one. With no visible declaration (depth -1), an unused one at
                    // level 0 qualifies; one at level 2 under a visible one at level 3 does not.
                    if (depth > nDeepVisitied && Utils.IsNodeAttrDiff(oAttrTmp, aVisible))
                    {
                        if (Utils.IsExcC14NNamespaceDeclaration(oAttrTmp))
                        {
                            attrListToRender.Add(oAttrTmp, null);
                        }
                        else
                        {
                            nsListToRender.Add(oAttrTmp, null);
                        }
                    }
                }
            }
        }

        internal override void SortOutElement(XmlElement element, SortedList attrListToRender, SortedList nsListToRender, Hashtable nsLocallyDeclared)
        {

            XmlAttribute oNS = null;
            // Values are copied first because the loop removes entries from nsLocallyDeclared,
            // which would break a live enumeration of the Hashtable.
            object[] aInherited = new object[nsLocallyDeclared.Count];
            nsLocallyDeclared.Values.CopyTo(aInherited, 0);

            foreach (object o in aInherited)
            {
                oNS = (XmlAttribute)o;
                int nDeepVisited;
                XmlAttribute aVisible = Search(Utils.GetNodeSearchKey(oNS), out nDeepVisited);
                if (Utils.IsNodeAttrDiff(oNS, aVisible))
                {
                    nsLocallyDeclared.Remove(Utils.GetNodeSearchKey(oNS));
                    if (Utils.IsExcC14NNamespaceDeclaration(oNS))
                    {
                        attrListToRender.Add(oNS, null);
                    }
                    else
                    {
                        nsListToRender.Add(oNS, null);
                    }
                }
            }

            // Next, every prefix utilized at any level, innermost first, is checked through
            // ProcessHighConnourningAttribute.
            for (int i = levels.Count - 1; i >= 0; i--)
            {
                foreach (object o in Top(i).GetUtilizedAttrs().Values)
                {
                    oNS = (XmlAttribute)o;

                    if (oNS != null)
                    {
                        ProcessHighConnourningAttribute(Utils.GetNodeSearchKey(oNS), attrListToRender, nsListToRender, nsLocallyDeclared);
                    }
                }
            }
        }

        internal override void SortOutAttribute(XmlAttribute attr, SortedList attrListToRender, Hashtable nsLocallyDeclared)
        {
            // Hashtable.Add throws ArgumentException when a declaration with the same search key
            // is already recorded for this element.
            nsLocallyDeclared.Add(Utils.GetNodeSearchKey(attr), attr);
        }

        internal override void VisibleOutAttribute(XmlAttribute attr, SortedList attrListToRender, SortedList nsListToRender, Hashtable nsLocallyDeclared)
        {
            // As in SortOutAttribute, the declaration is only recorded here, and a repeated search
            // key throws.
            nsLocallyDeclared.Add(Utils.GetNodeSearchKey(attr), attr);
        }
	}
}
