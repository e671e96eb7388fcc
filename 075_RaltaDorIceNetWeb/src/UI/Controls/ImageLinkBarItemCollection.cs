/*
 * Keeps an ordered list of ImageLinkBarItem objects on CollectionBase, with typed members that
 * forward to the inner List; every add, insert, replace and remove goes through the protected
 * hooks below, which reject any object whose runtime type is not exactly ImageLinkBarItem.
 */
using System;
using System.Collections;

namespace RaltaDor.IceNet.Web.UI.Controls
{

	public class ImageLinkBarItemCollection : CollectionBase 
	{
  
   
		public ImageLinkBarItem this[int index]
		{
			get 
			{
       
				return (ImageLinkBarItem)List[index];
			}
			set 
			{
				List[index] = value;
			}
		}

    
		public int Add(ImageLinkBarItem value)
		{
			return List.Add(value);
		}

		/// <summary>
		/// Builds the item from the three strings and returns the item rather than its index, so
		/// callers can keep configuring it.
		/// </summary>
		public ImageLinkBarItem Add(string text, string imageUrl, string navigateUrl) {
		    var item = new ImageLinkBarItem(text, imageUrl, navigateUrl);
		    Add(item);
		    return item;
		}

		public int IndexOf(ImageLinkBarItem value)
		{
			return List.IndexOf(value);
		}

  
		public void Insert(int index, ImageLinkBarItem value)
		{
			List.Insert(index, value);
		}


		public void Remove(ImageLinkBarItem value)
		{
			List.Remove(value);
		}


		public bool Contains(ImageLinkBarItem value)
		{
			return(List.Contains(value));
		}


		protected override void OnInsert(int index, Object value)
		{
			// The exact type comparison rejects subclasses as well as unrelated types; a null
			// value fails at GetType with NullReferenceException.
			if (value.GetType() != typeof(ImageLinkBarItem)) 
			{
#pragma warning disable S3928
				throw new ArgumentException("value must be of type ImageLinkBarItem.", "value");
#pragma warning restore S3928
			}
		}


		protected override void OnRemove(int index, Object value)
		{
			if (value.GetType() != typeof(ImageLinkBarItem)) 
			{
#pragma warning disable S3928
				throw new ArgumentException("value must be of type ImageLinkBarItem.", "value");
#pragma warning restore S3928
			}
		}


		protected override void OnSet(int index, Object oldValue, Object newValue)
		{
			if (newValue.GetType() != typeof(ImageLinkBarItem)) 
			{
#pragma warning disable S3928
				throw new ArgumentException("newValue must be of type ImageLinkBarItem.", "newValue");
#pragma warning restore S3928
			}
		}


		/// <summary>
		/// CollectionBase calls this before its insert, set and remove hooks, so those hooks repeat
		/// the same check.
		/// </summary>
		protected override void OnValidate(Object value)
		{
			if (value.GetType() != typeof(ImageLinkBarItem)) 
			{
#pragma warning disable S3928
				throw new ArgumentException("value must be of type ImageLinkBarItem.");
#pragma warning restore S3928
			}
		}

	}
}
