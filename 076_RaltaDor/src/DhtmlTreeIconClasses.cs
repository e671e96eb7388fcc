/*
 * Builds the fixed, ordered list of CSS class names for the tree icons of one style, and maps each
 * name to its position in that list.
 */
using System.Collections.Generic;
using System.Web.UI;

// Css class names of the tree icons and their positions
internal class DhtmlTreeIconClasses
{
  private static DhtmlTreeIconClasses s_pInstance = null;
  private static object s_pLock = new object();

  public static DhtmlTreeIconClasses Instance
  {
    get { return s_pInstance; }
  }

  public DhtmlTreeIconClasses()
  {
  }

  /// <summary>
  /// Names are "ice_tree_" + style + suffix; for example, style "x" puts "ice_tree_x_single_leaf"
  /// at index 0. The last two names do not depend on the style. Sixteen names are always returned,
  /// in this order.
  /// </summary>
  public static string[] GetClassNames(Page pPage, string style)
  {
    string prefix = "ice_tree_" + style;

    List<string> pClassNames = new List<string>();
    pClassNames.Add(prefix + "_single_leaf");
    pClassNames.Add(prefix + "_first_leaf");
    pClassNames.Add(prefix + "_middle_leaf");
    pClassNames.Add(prefix + "_last_leaf");
    pClassNames.Add(prefix + "_single_minus");
    pClassNames.Add(prefix + "_single_plus");
    pClassNames.Add(prefix + "_first_minus");
    pClassNames.Add(prefix + "_first_plus");
    pClassNames.Add(prefix + "_middle_minus");
    pClassNames.Add(prefix + "_middle_plus");
    pClassNames.Add(prefix + "_last_minus");
    pClassNames.Add(prefix + "_last_plus");
    pClassNames.Add(prefix + "_blank");
    pClassNames.Add(prefix + "_edge");
    pClassNames.Add("ice_throbber");
    pClassNames.Add("ice_tree_timeout");

    return pClassNames.ToArray();
  }

  /// <summary>
  /// Each index equals the name's position in GetClassNames. The sixteen names always differ for
  /// any style, so Dictionary.Add never meets a duplicate key here.
  /// </summary>
  public static Dictionary<string, int> GetClassIndexes(string style)
  {
    Dictionary<string, int> pIndexes = new Dictionary<string, int>();

    string[] classNames = GetClassNames(null, style);
    for (int i = 0; i < classNames.Length; i++)
    {
      pIndexes.Add(classNames[i], i);
    }

    return pIndexes;
  }
}
