using System;

using RaltaDor.IceNet.Core.Model;

using RaltaDor.IceNet.Domain.UnitOfMeasure.BusinessObjects;

namespace RaltaDor.IceNet.Domain.UnitOfMeasure.BusinessObjects
{
    /// <summary>
    ///  Defines a common interface for business classes that represent a UnitDimension object.
    /// </summary>
    public partial interface IUnitDimensionBase : IObject
    {
        #region Property CatalogSymbol

        /// <summary>
        /// Gets or sets the attribute value CatalogSymbol.
        /// Use 'TryGetCatalogSymbol' to check, if the attribute is assigned.
        /// </summary>
        string CatalogSymbol { get; set; }

        /// <summary>
        /// Tries to get the attribute value CatalogSymbol.
        /// </summary>
        bool TryGetCatalogSymbol(out string value);

        /// <summary>
        /// Gets or sets a flag that controls whether the attribute CatalogSymbol is assigned.
        /// </summary>
        /// <value>Exists or not</value>
        bool IsCatalogSymbolAssigned { get; set; }

        #endregion Property CatalogSymbol

        #region Property CatalogName

        /// <summary>
        /// Gets or sets the attribute value CatalogName.
        /// Use 'TryGetCatalogName' to check, if the attribute is assigned.
        /// </summary>
        string CatalogName { get; set; }

        /// <summary>
        /// Tries to get the attribute value CatalogName.
        /// </summary>
        bool TryGetCatalogName(out string value);

        /// <summary>
        /// Gets or sets a flag that controls whether the attribute CatalogName is assigned.
        /// </summary>
        /// <value>Exists or not</value>
        bool IsCatalogNameAssigned { get; set; }

        #endregion Property CatalogName

        #region Attribute Set Functions

        /// <summary>
        /// Sets the specified attribute set.
        /// </summary>
        void SetAttributes(UnitDimensionAttributeSet pAttributes);

        /// <summary>
        /// Gets the specified attribute set.
        /// </summary>
        UnitDimensionAttributeSet GetAttributes();

        #endregion Attribute Set Functions

        #region Relationship UnitDimension (Reverse)

        /// <summary>
        /// Gets the related instances of class IUnit.
        /// </summary>
        IUnit[] UnitDimensionReverse { get; }

        /// <summary>
        /// Adds the specified instance to this object's reference list.
        /// </summary>
        IRelationship AddUnitDimensionReverse(IUnit pItem);

        /// <summary>
        /// Removes the specified instance from this object's reference list.
        /// </summary>
        /// <returns>Returns the number of removed objects.</returns>
        int RemoveUnitDimensionReverse(IUnit pItem);

        /// <summary>
        /// Removes all instances from this object's reference list.
        /// </summary>
        void ClearUnitDimensionReverse();

        /// <summary>
        /// Checks whether the specified instance is contained in this object's reference list.
        /// </summary>
        bool ContainsUnitDimensionReverse(IUnit pItem);

        #endregion Relationship UnitDimension
    }
}
