/*
 * Builds the image resource names for a tree, each made from a fixed prefix, the tree name and a
 * fixed suffix, and assigns each name a fixed position from 0 to 15. GetImageNames and
 * GetImageIndexes list the same 16 names in the same order, so a name's place in the returned
 * array equals its value in the dictionary. The last two names leave out the tree name, so every
 * tree shares them.
 */
using System.Collections.Generic;
using System.Web.UI;

/// <summary>
/// Class represents javascript tree resources.
/// </summary>
class TreeIconSet {

    /// <summary>
    /// Gets resource names.
    /// </summary>
    /// <param name="page">The Page instance.</param>
    /// <param name="treeName">The tree name.</param>
    /// <returns>Resource names.</returns>
    public static string[] GetImageNames(Page page, string treeName) {
        // Array order is the contract with GetImageIndexes, so adding or reordering an entry here
        // needs the same change there. For example, with treeName "folder", position 7 holds
        // "ice_tree_folder_first_plus". A null treeName joins as an empty string, giving
        // "ice_tree__single_leaf".
        return new List<string>() {
            "ice_tree_" + treeName + "_single_leaf",
            "ice_tree_" + treeName + "_first_leaf",
            "ice_tree_" + treeName + "_middle_leaf",
            "ice_tree_" + treeName + "_last_leaf",
            "ice_tree_" + treeName + "_single_minus",
            "ice_tree_" + treeName + "_single_plus",
            "ice_tree_" + treeName + "_first_minus",
            "ice_tree_" + treeName + "_first_plus",
            "ice_tree_" + treeName + "_middle_minus",
            "ice_tree_" + treeName + "_middle_plus",
            "ice_tree_" + treeName + "_last_minus",
            "ice_tree_" + treeName + "_last_plus",
            "ice_tree_" + treeName + "_blank",
            "ice_tree_" + treeName + "_edge",
            "ice_throbber",
            "ice_tree_timeout"
        }.ToArray(); ;
    }

    /// <summary>
    /// Gets resource index dictionary.
    /// </summary>
    /// <param name="treeName">The tree name.</param>
    /// <returns>Resource names.</returns>
    public static Dictionary<string, int> GetImageIndexes(string treeName) {
        // The initializer adds entries one by one, which throws on a duplicate key. No collision
        // can occur: the tree entries share one prefix but each ends in a different suffix, and
        // the last two don't begin with "ice_tree_".
        return new Dictionary<string, int>() { 
            { "ice_tree_" + treeName + "_single_leaf", 0 },
            { "ice_tree_" + treeName + "_first_leaf", 1 },
            { "ice_tree_" + treeName + "_middle_leaf", 2 },
            { "ice_tree_" + treeName + "_last_leaf", 3 },
            { "ice_tree_" + treeName + "_single_minus", 4 },
            { "ice_tree_" + treeName + "_single_plus", 5 },
            { "ice_tree_" + treeName + "_first_minus", 6 },
            { "ice_tree_" + treeName + "_first_plus", 7 },
            { "ice_tree_" + treeName + "_middle_minus", 8 },
            { "ice_tree_" + treeName + "_middle_plus", 9 },
            { "ice_tree_" + treeName + "_last_minus", 10 },
            { "ice_tree_" + treeName + "_last_plus", 11 },
            { "ice_tree_" + treeName + "_blank", 12 },
            { "ice_tree_" + treeName + "_edge", 13 },
            { "ice_throbber", 14 },
            { "ice_tree_timeout", 15 }
        };
    }

    #region singleton

    /// <summary>
    /// Represents zero instance of TreeIconSet.
    /// </summary>
    private static TreeIconSet _singleton = null;

    /// <summary>
    /// Represents sync root.
    /// </summary>
    private static object _lockObj = new object();

    /// <summary>
    /// Gets zero instance of TreeIconSet.
    /// </summary>
    public static TreeIconSet Instance {
        get {
            return _singleton;
        }
    }

    #endregion
}
