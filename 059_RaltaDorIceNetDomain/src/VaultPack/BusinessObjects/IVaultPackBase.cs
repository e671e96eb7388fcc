using System;

using RaltaDor.IceNet.Core.Model;

using RaltaDor.IceNet.Domain.VaultPack.BusinessObjects;

namespace RaltaDor.IceNet.Domain.VaultPack.BusinessObjects
{
    /// <summary>
    ///  Defines a common interface for business classes that represent a VaultPack object.
    /// </summary>
    public partial interface IVaultPackBase : IObject
    {
        #region Property InventoryCsv

        /// <summary>
        /// Gets or sets the attribute value InventoryCsv.
        /// </summary>
        string InventoryCsv { get; set; }

        /// <summary>
        /// Tries to get the attribute value InventoryCsv.
        /// </summary>
        bool TryGetInventoryCsv(out string value);

        /// <summary>
        /// Gets or sets the attribute existence InventoryCsv.
        /// </summary>
        /// <value>Exists or not</value>
        bool IsInventoryCsvAssigned { get; set; }

        #endregion Property InventoryCsv

        #region Property Extension

        /// <summary>
        /// Gets or sets the attribute value Extension.
        /// </summary>
        string Extension { get; set; }

        /// <summary>
        /// Tries to get the attribute value Extension.
        /// </summary>
        bool TryGetExtension(out string value);

        /// <summary>
        /// Gets or sets the attribute existence Extension.
        /// </summary>
        /// <value>Exists or not</value>
        bool IsExtensionAssigned { get; set; }

        #endregion Property Extension

        #region Attribute Set Functions

        /// <summary>
        /// Sets the specified attribute set.
        /// </summary>
        void SetAttributes(VaultPackAttributeSet pAttributes);

        /// <summary>
        /// Gets the specified attribute set.
        /// </summary>
        VaultPackAttributeSet GetAttributes();

        #endregion Attribute Set Functions
    }
}
