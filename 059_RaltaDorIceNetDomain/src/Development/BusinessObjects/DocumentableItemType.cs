namespace RaltaDor.IceNet.Domain.Development.BusinessObjects
{
    /// <summary>
    /// Item kinds whose markup text a documentation stores; unlike the Service enum of the same
    /// name, it also has Documentation.
    /// </summary>
    public enum DocumentableItemType
    {
        Package,
        AttrType,
        ObjType,
        RelType,
        ObjAttrDef,
        RelAttrDef,
        /// <summary>Corresponds to plugin "documentation" development item-type enum value.</summary>
        Documentation
    }
}
