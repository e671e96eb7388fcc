namespace RaltaDor.IceNet.Domain.Development.Service
{
    /// <summary>
    /// Item types that are documentable
    /// </summary>
    public enum DocumentableItemType
    {
        /// <summary>Corresponds to plugin "documentation" development item-type enum value.</summary>
        Package,
        /// <summary>Corresponds to plugin "documentation" development item-type enum value.</summary>
        AttrType,
        /// <summary>Corresponds to plugin "documentation" development item-type enum value.</summary>
        ObjType,
        /// <summary>Corresponds to plugin "documentation" development item-type enum value.</summary>
        RelType,
        /// <summary>Corresponds to plugin "documentation" development item-type enum value.</summary>
        ObjAttrDef,
        /// <summary>Corresponds to plugin "documentation" development item-type enum value.</summary>
        RelAttrDef
    }
}
