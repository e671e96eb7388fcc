/*
 * Orders relation types by Name using string.CompareTo, which compares by the current culture;
 * arguments that are not IRelType become null and make it throw.
 */
using System;
using RaltaDor.IceNet.Core.Model;
using System.Collections;

namespace RaltaDor.IceNet.Studio.Web.UI.Components
{
	public class CRelTypeSortComparer : IComparer
	{
		public CRelTypeSortComparer()
		{
		}

		#region IComparer Members

		public int Compare(object o0,object o1 )
		{
			IRelType relType0 = o0 as IRelType;
			IRelType relType1 = o1 as IRelType;

			return (relType0.Name.CompareTo (relType1.Name));
		}

		#endregion
	}
}
