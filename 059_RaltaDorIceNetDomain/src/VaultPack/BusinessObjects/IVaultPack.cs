/*
 * Adds content operations to a vault pack object. It connects content by uuid together with an
 * updated inventory CSV, deletes, lists and reads items by name, and builds an item URL from an
 * isClient flag and an expiration time.
 */
using System;

using RaltaDor.IceNet.Core.Model;

using RaltaDor.IceNet.Domain.VaultPack.BusinessObjects;


namespace RaltaDor.IceNet.Domain.VaultPack.BusinessObjects
{
    /// <summary>
    ///  Defines a common interface for business classes that represent a VaultPack object.
    /// </summary>
    public partial interface IVaultPack : IVaultPackBase, IObject
    {
        void ConnectVPac(string contentUuid, string updateInventoryCsv, System.Collections.Generic.IList<string> ltDeleteItems = null);
        void DeleteItems(System.Collections.Generic.IList<string> ltDeleteItems);
        System.Collections.Generic.IList<VaultPackItem> GetItems();
        byte[] ReadItem(string itemName);
        VaultPackItemUrlInfo GetItemUrl(bool isClient, string itemName, DateTime expiration);
    }
}
