/*
 * Orders folders by Name using string.CompareTo, which compares by the current culture; any
 * argument that is not an IFolder becomes null and makes the comparison throw.
 */
using System;
using RaltaDor.IceNet.Core.Model;
using System.Collections;

namespace RaltaDor.IceNet.Studio.Web.UI.Components
{
	public class CFolderSortComparer : IComparer
	{
		public CFolderSortComparer()
		{
		}

		#region IComparer Members

		public int Compare(object f0, object f1)
		{
			IFolder folder0 = f0 as IFolder;
			IFolder folder1 = f1 as IFolder;

			return (folder0.Name.CompareTo (folder1.Name));
		}
		#endregion
	}	
}
