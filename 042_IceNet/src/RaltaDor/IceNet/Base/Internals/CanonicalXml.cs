/*
 * Keeps a stack of namespace levels for XML canonicalization, with a comparer that orders nodes by
 * namespace URI and then local name. NextLevel pushes a level, PopLevel drops the innermost one,
 * and Search and SearchUnused walk the levels from innermost outward. Derived stacks supply the
 * three sorting hooks.
 */
using System;
using System.Xml;
using System.Collections;

namespace RaltaDor.IceNet.Base.Internals
{
	internal class SignedInfo_CxNodeNamespaceComparer : IComparer
	{
		/// <summary>
		/// The ordinal comparison ignores culture. Nodes with equal namespace URIs fall through to
		/// their local names. Throws ArgumentException when either argument is not an XmlNode,
		/// including null.
		/// </summary>
		public int Compare(Object x, Object y)
		{
			XmlNode oNodeX = x as XmlNode;
			XmlNode oNodeY = y as XmlNode;
			if ((oNodeX == null) || (oNodeY == null))
			{
				throw new ArgumentException();
			}
			else
			{
				int nResult = string.CompareOrdinal(oNodeX.NamespaceURI, oNodeY.NamespaceURI);
				return (nResult != 0) ? nResult : string.CompareOrdinal(oNodeX.LocalName, oNodeY.LocalName);
			}
		}
	}

    internal abstract class CanonicalXml_NamespaceStack
    {
        internal abstract void SortOutAttribute(XmlAttribute attr, SortedList attrListToRender, Hashtable nsLocallyDeclared);
        internal abstract void SortOutElement(XmlElement element, SortedList attrListToRender, SortedList nsListToRender, Hashtable nsLocallyDeclared);
        internal abstract void VisibleOutAttribute(XmlAttribute attr, SortedList attrListToRender, SortedList nsListToRender, Hashtable nsLocallyDeclared);

        /// <summary>
        /// Index 0 is the outermost level. Top() with no levels asks for index -1, which the
        /// ArrayList indexer rejects with ArgumentOutOfRangeException.
        /// </summary>
        internal CanonicalXml_NamespaceLevel Top(int index)
        {
            return (CanonicalXml_NamespaceLevel)levels[index];
        }

        internal CanonicalXml_NamespaceLevel Top()
        {
            return Top(levels.Count - 1);
        }

        /// <summary>
        /// Returns the utilized declaration for the prefix from the innermost level that has one,
        /// and sets depth to that level's index. When nothing matches, it returns null and depth
        /// stays -1, which callers compare against other depths.
        /// </summary>
        protected XmlAttribute Search(string prefix, out int depth)
        {
            XmlAttribute oAttrResult = null;
            depth = -1;
            for (int i = levels.Count - 1; i >= 0; i--)
            {
                if ((oAttrResult = Top(i).SearchUtilizedAttr(prefix)) != null)
                {
                    depth = i;
                    return oAttrResult;
                }
            }
            return null;
        }

        protected XmlAttribute SearchUnused(string prefix, out int depth)
        {
            XmlAttribute oAttrResult = null;
            depth = -1;
            for (int i = levels.Count - 1; i >= 0; i--)
            {
                if ((oAttrResult = Top(i).SearchUnutilizedAttr(prefix)) != null)
                {
                    depth = i;
                    return oAttrResult;
                }
            }
            return null;
        }

        internal void NextLevel()
        {
            levels.Add(new CanonicalXml_NamespaceLevel());
        }

        internal void PopLevel()
        {
            levels.RemoveAt(levels.Count - 1);
        }

        /// <summary>
        /// Works on a snapshot of the table's values and records each one as unused on the
        /// innermost level.
        /// </summary>
        internal void PopAttributesToUnusedStack(Hashtable attrs)
        {
            object[] aAttrsToPop = new object[attrs.Count];
            attrs.Values.CopyTo(aAttrsToPop, 0);

            foreach (object o in aAttrsToPop)
            {
                PopUnusedAttribute((XmlAttribute)o);
            }
        }

        /// <summary>
        /// Records each key of the sorted list as utilized on the innermost level.
        /// </summary>
        internal void PopAttributesToUnusedStack(SortedList attrs)
        {
            foreach (object o in attrs.GetKeyList())
            {
                PopUtilizedAttribute((XmlAttribute)o);
            }
        }

        internal void PopUnusedAttribute(XmlAttribute attr)
        {
            Top().PopUnusedAttribute(attr);
        }

        internal void PopUtilizedAttribute(XmlAttribute attr)
        {
            Top().PopUtilizedAttribute(attr);
        }


        internal ArrayList levels = new ArrayList();
    }
}
