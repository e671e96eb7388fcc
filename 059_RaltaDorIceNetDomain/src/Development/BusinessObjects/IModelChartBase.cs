/*
 * Generated model chart base contract: PackageName and Extension attributes, each with property,
 * try-get and assigned flag, plus attribute-set access.
 */
using System;
using RaltaDor.IceNet.Core.Model;

namespace RaltaDor.IceNet.Domain.Development.BusinessObjects
{
    /// <summary>
    /// Auto generated interface
    /// </summary>
    public interface IModelChartBase : IObject
    {
        #region Accessors For Attribute "PackageName"
        string PackageName { get; set; }

        bool TryGetPackageName( out string value );
        bool IsPackageNameAssigned { get; set; }
        #endregion

        #region Accessors For Attribute "Extension"
        string Extension { get; set; }

        bool TryGetExtension( out string value );
        bool IsExtensionAssigned { get; set; }
        #endregion

        /// <summary>
        /// Takes and returns ModelChartAttributeSet; otherwise it has the same shape as the data,
        /// organization and package chart bases.
        /// </summary>
        void SetAttributes( ModelChartAttributeSet pAttributes );

        ModelChartAttributeSet GetAttributes();
    }
}
