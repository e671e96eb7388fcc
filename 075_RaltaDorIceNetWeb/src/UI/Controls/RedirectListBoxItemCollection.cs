/*
 * Keeps an ordered list of RedirectListBoxItem objects on top of CollectionBase, whose List
 * wrapper routes every add, insert, set and remove through the hooks below. The string-based Add
 * overloads fill in defaults and all lead to the three-argument Add, which builds the item and
 * stores it through the typed Add. The hooks let only objects whose exact runtime type is
 * RedirectListBoxItem into the list.
 */
namespace RaltaDor.IceNet.Web.UI.Controls
{
 using System;
 using System.Collections;
 using System.Web;
 using System.Web.UI;

 /// <summary>
 ///    Represents a strongly typed collection of <see cref='RaltaDor.IceNet.Web.UI.Controls.RedirectListBoxItem'/>.
 /// </summary>
public class RedirectListBoxItemCollection: CollectionBase {
    public RedirectListBoxItem this[int index] {
      get { return ((RedirectListBoxItem)(List[index])); }
      set { List[index] = value; }
    }

    /// <summary>
    /// Returns the zero-based position the item was stored at, which equals the Count before the
    /// call.
    /// </summary>
    public int Add(RedirectListBoxItem value) {
                return(List.Add(value));
    }
    public RedirectListBoxItem Add(string text) 
    {
        return Add(text, null);
    }

    public RedirectListBoxItem Add(string text, string navigateUrl)
    {
        return Add(text, navigateUrl, false);
    }
    /// <summary>
    /// The item is constructed with the Count before adding, as a string, so adding to a collection
    /// of two items passes "2".
    /// </summary>
    public RedirectListBoxItem Add(string text, string navigateUrl, bool selected)
    {
        RedirectListBoxItem NewItem = new RedirectListBoxItem(this.Count.ToString()); 
        NewItem.Text = text;
        NewItem.NavigateUrl = navigateUrl;
        NewItem.Selected = selected;
        this.Add(NewItem);
        return NewItem;
    }
    public int IndexOf(RedirectListBoxItem value) {
      return(List.IndexOf(value));
    }

    public void Insert(int index, RedirectListBoxItem value) {
      List.Insert(index, value);
    }

    /// <summary>
    /// CollectionBase throws ArgumentException when the item is not in the list.
    /// </summary>
    public void Remove(RedirectListBoxItem value) {
        List.Remove(value);
    }

    public bool Contains(RedirectListBoxItem value) {
      // If value is not of type RedirectListBoxItem, this will return false.
      return(List.Contains(value));
    }

    /// <summary>
    /// The check compares exact types, so instances of classes derived from RedirectListBoxItem are
    /// rejected too.
    /// </summary>
    protected override void OnInsert(int index, Object value) {
        if (value.GetType() != typeof(RedirectListBoxItem))
            throw new ArgumentException("value must be of type RedirectListBoxItem.", "value");
    }

    protected override void OnRemove(int index, Object value) {
        if (value.GetType() != typeof(RedirectListBoxItem))
            throw new ArgumentException("value must be of type RedirectListBoxItem.", "value");
    }

    protected override void OnSet(int index, Object oldValue, Object newValue) {
        if (newValue.GetType() != typeof(RedirectListBoxItem))
            throw new ArgumentException("newValue must be of type RedirectListBoxItem.", "newValue");
    }

    protected override void OnValidate(Object value) {
        if (value.GetType() != typeof(RedirectListBoxItem))
            throw new ArgumentException("value must be of type RedirectListBoxItem.");
    }
 }
}
