/*
 * Declares plain enums for the interface layer, with no explicit values, so each member's number
 * is its position counting from zero.
 */
using System;

namespace RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface
{
    /// <summary>
    /// Lists the same six members in the same order as DocumentableItemType, so the two enums give
    /// each shared name the same number, from Package as 0 to RelAttrDef as 5.
    /// </summary>
    public enum AnnotationTargetType
    {
        Package,
        AttrType,
        ObjType,
        RelType,
        ObjAttrDef,
        RelAttrDef,
    }
    public enum AttrQueryType
    {
        /// <summary>
        /// None is 0, the value an AttrQueryType field holds until it is set.
        /// </summary>
        None,
        Equal,
        Like,
        Between,
        Less,
        LessEqual,
        Greater,
        GreaterEqual,
    }
    public enum AttrStorageType
    {
        Standard,
        Bulk,
        Table,
    }
    public enum AttrValueType
    {
        String,
        Enum,
        Bool,
        Integer,
        Real,
        DateTime,
    }
    public enum AuthorizedItemType
    {
        Object,
        Folder,
        Package,
        Party,
        Policy,
        Profile,
    }
    /// <summary>
    /// Aggregation is 0 and C1_n is 4, so moving or inserting a member changes the number behind
    /// each later name.
    /// </summary>
    public enum Cardinality
    {
        Aggregation,
        C1,
        C0_1,
        C0_n,
        C1_n,
    }
    public enum Direction
    {
        From,
        To,
    }
    public enum DocumentableItemType
    {
        Package,
        AttrType,
        ObjType,
        RelType,
        ObjAttrDef,
        RelAttrDef,
    }
    public enum DocumentionFormat
    {
        Html,
        XslFo,
    }
}
