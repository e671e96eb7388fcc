/*
 * Orders object types either by Id or by Name. The criterion is chosen once in the constructor and
 * applied to every comparison.
 */
using System;
using RaltaDor.IceNet.Core.Model;
using System.Collections;

namespace RaltaDor.IceNet.Studio.Web.UI.Components
{
	public class CObjTypeSortComparer : IComparer
	{
		#region construction & destruction
		public CObjTypeSortComparer(SortCriteria criteria)
		{
			m_criteria = criteria;
		}
		#endregion

		#region IComparer Members

		public int Compare(object o0,object o1 )
		{
			// These direct casts throw InvalidCastException for other types, unlike the "as" casts
			// in the sibling comparers.
			IObjType objType0 = (IObjType)o0;
			IObjType objType1 = (IObjType)o1;

			// Any criterion other than ById or ByName throws on the first comparison, not at
			// construction.
			if (m_criteria == SortCriteria.ById)
			{
				return (objType0.Id.CompareTo (objType1.Id));
			}
			else if (m_criteria == SortCriteria.ByName)
			{
				return (objType0.Name.CompareTo (objType1.Name));
			}
			else
			{
				throw new ApplicationException("CObjTypeSortComparer.Compare: wrong sort criteria");
			}
		}

		#endregion

		#region private members
		SortCriteria m_criteria; 
		#endregion
	}
}
