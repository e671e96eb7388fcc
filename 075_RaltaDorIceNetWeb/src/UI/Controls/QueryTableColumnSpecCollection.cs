/*
 * Keeps an ordered list of QueryTableColumnSpec objects behind a typed indexer and typed Add,
 * Insert, Remove, IndexOf and Contains, which all go through CollectionBase.List so the hooks
 * below reject any item whose runtime type is not exactly QueryTableColumnSpec.
 */
using System;
using System.Collections;

namespace RaltaDor.IceNet.Web.UI.Controls
{
	public class QueryTableColumnSpecCollection: CollectionBase
	{
		public QueryTableColumnSpecCollection() {}

		/// <summary>
		/// Copies the array straight into InnerList, so these items skip the type checks; a null
		/// array throws from AddRange.
		/// </summary>
		public QueryTableColumnSpecCollection(QueryTableColumnSpec[] aColumns)
		{
			InnerList.AddRange(aColumns);
		}

		public QueryTableColumnSpec this[int index]
		{
			get
			{
				return (QueryTableColumnSpec) List[index];
			}
			set
			{
				List[index] = value;
			}
		}

		/// <summary>
		/// Returns the zero-based position of the new item, so the first Add on an empty collection
		/// returns 0.
		/// </summary>
		public int Add(QueryTableColumnSpec value)
		{
			return List.Add(value);
		}

		public int IndexOf(QueryTableColumnSpec value)
		{
			return List.IndexOf(value);
		}

		public void Insert(int index, QueryTableColumnSpec value)
		{	
			List.Insert(index, value);
		}

		public void Remove(QueryTableColumnSpec value)
		{
			List.Remove(value);
		}

		public bool Contains(QueryTableColumnSpec value)
		{
			return List.Contains(value);
		}

		protected override void OnInsert(int index, Object value)
		{
			// The exact type match means a subclass of QueryTableColumnSpec is rejected as well.
			if(value.GetType() != typeof(QueryTableColumnSpec))
			{
				throw new ArgumentException("value must be of type QueryTableColumnSpec.", "value");
			}
		}

		protected override void OnRemove(int index, Object value)
		{
			if(value.GetType() != typeof(QueryTableColumnSpec))
			{
				throw new ArgumentException("value must be of type QueryTableColumnSpec.", "value");
			}
		}

		protected override void OnSet(int index, Object oldValue, Object newValue)
		{
			if(newValue.GetType() != typeof(QueryTableColumnSpec))
			{
				throw new ArgumentException("newValue must be of type QueryTableColumnSpec.", "newValue");
			}
		}

		/// <summary>
		/// On a null value, GetType throws NullReferenceException here rather than
		/// ArgumentException.
		/// </summary>
		protected override void OnValidate(Object value)
		{
			if(value.GetType() != typeof(QueryTableColumnSpec))
			{
				throw new ArgumentException("value must be of type QueryTableColumnSpec.");
			}
		}
	}
}
