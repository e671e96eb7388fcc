#region Using directives
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using RaltaDor.IceNet.Sdk.Implementation;
using RaltaDor.IceNet.Web.UI;
using System.Collections.Generic;
using RaltaDor.IceNet.Web.UI.Controls;
using RaltaDor.IceNet.Sdk.Utils;
using RaltaDor.IceNet.Web.Ajax.UI.Extenders;
using System.Web.UI.HtmlControls;
#endregion
using System.Security.Policy;
using RaltaDor.IceNet.Core.Model;

namespace RaltaDor.IceNet.Web.Ajax.UI.Controls
{
  // Data object for multilevel tree
  public class DhtmlTreeNode {
    public string Name;
    public DhtmlTreeReferenceType ReferenceType;
    public bool UpdatePostBackControl;
    public DhtmlTreeHyperLinkInfo HyperLink;
    public string ExpandedIcon;
    public string CollapsedIcon;
    public string StateIcon;
    public string StateIconSecond;
    public string StateIconThird;
    public bool HasChildren;
    public bool RequiresUpdate;
    public string ImageClass;
    public string Class;
    public bool Highlighted;

    public List<DhtmlTreeNode> Children = new List<DhtmlTreeNode>();

    public DhtmlTreeNodeId NodeId = new DhtmlTreeNodeId();

    public string OuterHandlerMethod = "handleNodeClicked";
    public string OuterHandlerClass = "ice_link";

    public JavaScriptEventItemCollection JavaScriptEvents = new JavaScriptEventItemCollection();

    public List<DhtmlTreeCell> ExtraCells = new List<DhtmlTreeCell>();

    public void AddChild(DhtmlTreeNode pDhtmlTreeNode) {
      Children.Add(pDhtmlTreeNode);
    }
  }

  /// <summary>
  /// Encapsulates one identifier and provides access to it using typed enumeration class <code>T</code>.
  /// </summary>
  public class DhtmlTreeNodeId {
    private string[] identifiers;
    private string type;

    public string[] Identifiers {
      get { return identifiers; }
      set { identifiers = value; }
    }

    public string Type {
      get { return type; }
      set { type = value; }
    }

    public DhtmlTreeNodeId()
    {
    }

    public DhtmlTreeNodeId(string type, string[] identifiers) {
      this.identifiers = identifiers;
      this.type = type;
    }
    
    /// <summary>
    /// Expects "type-identifiers" as EncodeNodeId writes it; the string is URL-decoded and only the
    /// first two parts after splitting on '-' are read, so an input without '-' throws
    /// IndexOutOfRangeException.
    /// </summary>
    public DhtmlTreeNodeId(string encodedNodeId) {
      string[] parts = HttpUtility.UrlDecode(encodedNodeId).Split('-');
      this.identifiers = DhtmlTreeManager.TreeNodeInternal.DecodeIds(parts[1]);
      this.type = DhtmlTreeManager.TreeNodeInternal.DecodeField(parts[0]);
    }

    public string EncodedIdentifiers {
      get { return DhtmlTreeManager.TreeNodeInternal.EncodeIds(identifiers); }
    }

    public string EncodeNodeId() {
      // The encoded type and identifiers are URL-encoded separately and joined by '-', the
      // separator the string constructor splits on.
      return HttpUtility.UrlEncode(DhtmlTreeManager.TreeNodeInternal.EncodeField(Type)) + "-" + HttpUtility.UrlEncode(EncodedIdentifiers);
    }

    public DhtmlTreeIdMap<T> GetIdMap<T>() { return new DhtmlTreeIdMap<T>(this); }

    public void SetIdMap<T>(DhtmlTreeIdMap<T> pIdMap)
    {
      // Both fields are replaced by the map's arrays, so the node id and the map then share one
      // identifiers array.
      DhtmlTreeNodeId tempNodeId = pIdMap.ToNodeId();
      this.identifiers = tempNodeId.Identifiers;
      this.type = tempNodeId.Type;
    }

    /// <summary>
    /// Returns the identifier set by the the user under acossizated key from the <code>T</code> enumeration class. If no
    /// identifier is initialized or is not initialized under the acossizated key, exception is thrown. The key after the
    /// cast to <code>int</code> class is used as a index to the accompanying collection.
    /// </summary>
    /// <typeparam name="T">Enumeration class specifying the keys under which the identifiers are stored.</typeparam>
    /// <param name="item">Identifier key.</param>
    /// <returns>Identifier which was stored under provided key.</returns>
    public string GetId<T>(T item) {
      if (identifiers == null) {
        throw new Exception("Identifiers must be inicialized first");
      }

      // Only the upper bound is checked; an enum value below zero fails on the array access
      // instead.
      if (Convert.ToInt32(item) >= identifiers.Length) {
        throw new Exception("Identifiers don't match with " + typeof(T).FullName);
      }

      return identifiers[Convert.ToInt32(item)];
    }

    /// <summary>
    /// Stores the identifier under the key. The key after the cast to <code>int</code> class is used as a index to the
    /// identfier storage (one large collection with all identifiers). If no storage capacity would suffice, the storage
    /// is resized first.
    /// </summary>
    /// <typeparam name="T">Element specifying the keys under which the identifiers are stored.</typeparam>
    /// <param name="item">Identifier key.</param>
    /// <param name="id">Identifier.</param>
    public void SetId<T>(T item, string id) {
      int itemId = Convert.ToInt32(item);

      if (identifiers == null) {
        // The first call sizes storage to the number of values in T, not to the key, so a key
        // whose int value is at least that count still fails below.
        identifiers = new string[Enum.GetValues(typeof(T)).Length];
      } else if (itemId >= identifiers.Length) {
        // Grows to the value count of T; if the key's int value is not below that count, CopyTo or
        // the store below throws.
        string[] extendedIdentifiers = new string[Enum.GetValues(typeof(T)).Length];
        this.identifiers.CopyTo(extendedIdentifiers, 0);
        this.identifiers = extendedIdentifiers;
      }

      identifiers[itemId] = id;
    }
  }

  /// <summary>
  /// Typed view over a node id's identifiers, indexed by the int value of each T key; assumes T's
  /// values run from 0 upward without gaps.
  /// </summary>
  public class DhtmlTreeIdMap<T> {
    private string[] identifiers;
    private string type;
    private T[] values;

    public DhtmlTreeIdMap(DhtmlTreeNodeId pNodeId) {
      this.values = (T[])Enum.GetValues(typeof(T));
      // Shares the node id's array rather than copying it, so writes through the indexer change
      // the node id too.
      this.identifiers = pNodeId.Identifiers;
      this.type = pNodeId.Type;
    }

    public DhtmlTreeIdMap(string type, params Pair<T, string>[] ids) {
      this.values = (T[])Enum.GetValues(typeof(T));
      this.identifiers = new string[values.Length];
      this.type = type;
      foreach (var item in ids) {
        T key = item.First;
        string id = item.Second;
        // A later pair with the same key overwrites an earlier one; keys without a pair stay null.
        this.identifiers[Convert.ToInt32(key)] = id;
      }
    }

    public DhtmlTreeNodeId ToNodeId() {
      return new DhtmlTreeNodeId(this.type, this.identifiers);
    }

    public string this[T item] {
      // Throws if the identifiers array is null or the key's int value is out of range.
      get { return this.identifiers[Convert.ToInt32(item)]; }
      set { this.identifiers[Convert.ToInt32(item)] = value; }
    }
  }

  public class DhtmlTreeResponse {
    public DhtmlTreeCommand[] Commands;
    public bool State;
    public string ErrorMessage;
    public string StackTrace;
  }
}
