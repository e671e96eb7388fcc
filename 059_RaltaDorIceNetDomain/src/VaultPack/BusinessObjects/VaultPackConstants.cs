/*
 * Holds the name strings of the vault pack model. InventoryCsv appears both as a qualified
 * attribute type and as a bare attribute definition name, matching the InventoryCsv property of
 * IVaultPackBase.
 */
namespace RaltaDor.IceNet.Domain.VaultPack.BusinessObjects
{
    public static partial class VaultPackConstants
    {
        public static partial class AttrType
        {
            public const string InventoryCsv = "IceNet.VaultPack.InventoryCsv";
        }

        public static partial class ObjAttrDef
        {
            public static partial class VaultPack
            {
                public const string InventoryCsv = "InventoryCsv";
            }
        }

        public static partial class ObjType
        {
            public const string VaultPack = "IceNet.VaultPack.VaultPack";
        }

        public static partial class Package
        {
            /// <summary>
            /// This is the same string as Package.Core in the other constant classes.
            /// </summary>
            public const string Core = "Core";
            public const string VaultPack = "IceNet.VaultPack";
        }
    }
}
