/*
 * Orders objects first by the name of their object type and then by their own name, so objects of
 * the same type sort next to each other.
 */
using System;
using RaltaDor.IceNet.Core.Model;
using System.Collections;

namespace RaltaDor.IceNet.Studio.Web.UI.Components
{
	public class CObjectSortComparer : IComparer
	{
		public CObjectSortComparer()
		{
		}

		#region IComparer Members

		public int Compare(object o0,object o1 )
		{
			IObject object0 = o0 as IObject;
			IObject object1 = o1 as IObject;

			int nCompareType = object0.ObjType.Name.CompareTo (object1.ObjType.Name);

			// Object names decide only between objects whose type names compare as equal.
			if (nCompareType == 0)
			{
				return (object0.Name.CompareTo (object1.Name));
			}
			else
			{
				return (nCompareType);
			}
		}

		#endregion

	}

}
