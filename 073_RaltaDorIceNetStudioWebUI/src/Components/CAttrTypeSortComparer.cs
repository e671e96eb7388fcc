/*
 * Orders attribute types by Name for non-generic sorts such as ArrayList.Sort, using
 * string.CompareTo, which compares by the current culture.
 */
using System;
using RaltaDor.IceNet.Core.Model;
using System.Collections;

namespace RaltaDor.IceNet.Studio.Web.UI.Components
{
	public class CAttrTypeSortComparer : IComparer
	{
		public CAttrTypeSortComparer()
		{
		}

		#region IComparer Members

		public int Compare(object o0, object o1)
		{
			// The "as" casts yield null for arguments that are not IAttrType, and the Name access
			// below then throws NullReferenceException.
			IAttrType attrType0 = o0 as IAttrType;
			IAttrType attrType1 = o1 as IAttrType;

			return (attrType0.Name.CompareTo (attrType1.Name));
		}

		#endregion
	}
}
