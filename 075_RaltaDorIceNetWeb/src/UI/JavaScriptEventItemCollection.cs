/*
 * A typed list of JavaScriptEventItem objects that allows at most one item per JavaScriptEvent and
 * raises CollectionChanged after each clear, insert, removal or replacement. CollectionBase sends
 * Add, Insert, Remove, the indexer setter and Clear through the overridden hooks below, so the
 * type and duplicate checks run before the inner list changes and the Complete hooks notify
 * listeners afterward.
 */
using System;
using System.Collections;




namespace RaltaDor.IceNet.Web.UI
{

public class JavaScriptEventItemCollection : CollectionBase
{

public event EventHandler CollectionChanged;

public JavaScriptEventItem this[int index]
{
get{return (JavaScriptEventItem)(List[index]);}
set{List[index] = value;}
}

public int Add (JavaScriptEventItem value)
{
return List.Add(value);
}

/// <summary>
/// If the event is already used, OnInsert throws and nothing is added.
/// </summary>
public JavaScriptEventItem Add (JavaScriptEvent theEvent, string javaScriptCode)
{
JavaScriptEventItem newItem = new JavaScriptEventItem (theEvent, javaScriptCode);
Add(newItem);
return newItem;
}

public int IndexOf (JavaScriptEventItem value)
{
return List.IndexOf(value);
}

public void Insert (int index, JavaScriptEventItem value)
{
List.Insert(index, value);
}

public void Remove (JavaScriptEventItem value)
{
List.Remove(value);
}

public bool Contains (JavaScriptEventItem value)
{
return List.Contains (value);
}

protected override void OnInsert (int index, object value)
{
// The exact type comparison rejects subclasses of JavaScriptEventItem as well as unrelated types.
if ( value.GetType() != typeof(JavaScriptEventItem) )
	{
	throw new ArgumentException("value must be of type JavaScriptEventItem.", "value");
	}
JavaScriptEventItem javaScriptEvents = (JavaScriptEventItem) value;
// Add and Insert both reach this scan, so a second item for the same event throws before it is
// stored.
if ( ContainsEvent( javaScriptEvents.Event) )
	{
	throw new ArgumentException ("java script event specified in newValue is already used in this collection", "newValue");
	}
}

protected override void OnRemove (int index, object value)
{
if ( value.GetType() != typeof(JavaScriptEventItem) )
	{
	throw new ArgumentException("value must be of type JavaScriptEventItem.", "value");
	}
}

protected override void OnSet (int index, object oldValue, object newValue)
{
if ( newValue.GetType() != typeof(JavaScriptEventItem) )
	{
	throw new ArgumentException("newValue must be of type JavaScriptEventItem.", "newValue");
	}
	JavaScriptEventItem javaScriptEvents = ( JavaScriptEventItem) newValue;
JavaScriptEventItem oldItem = oldValue as JavaScriptEventItem;
// Replacing an item with one for the same event is allowed, since the item being overwritten holds
// it. For example, with X at index 0 and Y at index 1, setting index 0 to a new X passes, but
// setting it to Y throws.
if ( (oldItem == null || oldItem.Event != javaScriptEvents.Event) && ContainsEvent( javaScriptEvents.Event) )
	{
	throw new ArgumentException ("java script event specified in newValue is already used in this collection", "newValue");
	}
}

protected override void OnValidate (object value)
{
if ( value.GetType() != typeof(JavaScriptEventItem) )
	{
	throw new ArgumentException("value must be of type JavaScriptEventItem.");
	}
}

/// <summary>
/// Linear scan that compares each item's Event with ==, so it returns false on an empty collection.
/// </summary>
public bool ContainsEvent (JavaScriptEvent theEvent)
{
foreach (object item in this)
	{
	if (((JavaScriptEventItem) item).Event == theEvent)
		return true;
	}

return false;   // event does not exist

}

/// <summary>
/// The empty EventArgs do not tell handlers which kind of change happened.
/// </summary>
void OnCollectionChanged()
{
if (CollectionChanged != null)
	{
	CollectionChanged(this, new EventArgs());
	}
}

protected override void OnClearComplete()
{
OnCollectionChanged();
base.OnClearComplete();
}

protected override void OnInsertComplete(int index, object value)
{
OnCollectionChanged();
base.OnInsertComplete(index, value);
}

protected override void OnRemoveComplete(int index, Object value)
{
OnCollectionChanged();
base.OnRemoveComplete(index, value);
}

protected override void OnSetComplete(int index, Object oldValue, Object newValue)
{
OnCollectionChanged();
base.OnSetComplete(index, oldValue, newValue);
}

}//end JavaScriptEventItemCollection

}
