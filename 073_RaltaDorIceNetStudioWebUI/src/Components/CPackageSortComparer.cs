/*
 * Orders packages by Name using string.CompareTo, which compares by the current culture; arguments
 * that are not IPackage become null and make it throw.
 */
using System;
using RaltaDor.IceNet.Core.Model;
using System.Collections;

namespace RaltaDor.IceNet.Studio.Web.UI.Components
{
	public class CPackageSortComparer : IComparer
	{
		public CPackageSortComparer()
		{
		}

		#region IComparer Members

		public int Compare(object o0,object o1 )
		{
			IPackage package0 = o0 as IPackage;
			IPackage package1 = o1 as IPackage;

			return (package0.Name.CompareTo (package1.Name));
		}

		#endregion
	}
}
