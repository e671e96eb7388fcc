using System;

using RaltaDor.IceNet.Core.Model;

using RaltaDor.IceNet.Domain.UnitOfMeasure.BusinessObjects;

namespace RaltaDor.IceNet.Domain.UnitOfMeasure.BusinessObjects
{
    /// <summary>
    ///  Defines a common interface for business classes that represent a Unit object.
    /// </summary>
    public partial interface IUnitBase : IObject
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

        #region Property IsBaseUnit

        /// <summary>
        /// Gets or sets the attribute value IsBaseUnit.
        /// Use 'TryGetIsBaseUnit' to check, if the attribute is assigned.
        /// </summary>
        bool IsBaseUnit { get; set; }

        /// <summary>
        /// Tries to get the attribute value IsBaseUnit.
        /// </summary>
        bool TryGetIsBaseUnit(out bool value);

        /// <summary>
        /// Gets or sets a flag that controls whether the attribute IsBaseUnit is assigned.
        /// </summary>
        /// <value>Exists or not</value>
        bool IsIsBaseUnitAssigned { get; set; }

        #endregion Property IsBaseUnit

        #region Property IsHidden

        /// <summary>
        /// Gets or sets the attribute value IsHidden.
        /// Use 'TryGetIsHidden' to check, if the attribute is assigned.
        /// </summary>
        bool IsHidden { get; set; }

        /// <summary>
        /// Tries to get the attribute value IsHidden.
        /// </summary>
        bool TryGetIsHidden(out bool value);

        /// <summary>
        /// Gets or sets a flag that controls whether the attribute IsHidden is assigned.
        /// </summary>
        /// <value>Exists or not</value>
        bool IsIsHiddenAssigned { get; set; }

        #endregion Property IsHidden

        #region Property BaseUnitSymbol

        /// <summary>
        /// Gets or sets the attribute value BaseUnitSymbol.
        /// Use 'TryGetBaseUnitSymbol' to check, if the attribute is assigned.
        /// </summary>
        string BaseUnitSymbol { get; set; }

        /// <summary>
        /// Tries to get the attribute value BaseUnitSymbol.
        /// </summary>
        bool TryGetBaseUnitSymbol(out string value);

        /// <summary>
        /// Gets or sets a flag that controls whether the attribute BaseUnitSymbol is assigned.
        /// </summary>
        /// <value>Exists or not</value>
        bool IsBaseUnitSymbolAssigned { get; set; }

        #endregion Property BaseUnitSymbol

        #region Property A

        /// <summary>
        /// Gets or sets the attribute value A.
        /// Use 'TryGetA' to check, if the attribute is assigned.
        /// </summary>
        double A { get; set; }

        /// <summary>
        /// Tries to get the attribute value A.
        /// </summary>
        bool TryGetA(out double value);

        /// <summary>
        /// Gets or sets a flag that controls whether the attribute A is assigned.
        /// </summary>
        /// <value>Exists or not</value>
        bool IsAAssigned { get; set; }

        #endregion Property A

        #region Property B

        /// <summary>
        /// Gets or sets the attribute value B.
        /// Use 'TryGetB' to check, if the attribute is assigned.
        /// </summary>
        double B { get; set; }

        /// <summary>
        /// Tries to get the attribute value B.
        /// </summary>
        bool TryGetB(out double value);

        /// <summary>
        /// Gets or sets a flag that controls whether the attribute B is assigned.
        /// </summary>
        /// <value>Exists or not</value>
        bool IsBAssigned { get; set; }

        #endregion Property B

        #region Property C

        /// <summary>
        /// Gets or sets the attribute value C.
        /// Use 'TryGetC' to check, if the attribute is assigned.
        /// </summary>
        double C { get; set; }

        /// <summary>
        /// Tries to get the attribute value C.
        /// </summary>
        bool TryGetC(out double value);

        /// <summary>
        /// Gets or sets a flag that controls whether the attribute C is assigned.
        /// </summary>
        /// <value>Exists or not</value>
        bool IsCAssigned { get; set; }

        #endregion Property C

        #region Property D

        /// <summary>
        /// Gets or sets the attribute value D.
        /// Use 'TryGetD' to check, if the attribute is assigned.
        /// </summary>
        double D { get; set; }

        /// <summary>
        /// Tries to get the attribute value D.
        /// </summary>
        bool TryGetD(out double value);

        /// <summary>
        /// Gets or sets a flag that controls whether the attribute D is assigned.
        /// </summary>
        /// <value>Exists or not</value>
        bool IsDAssigned { get; set; }

        #endregion Property D

        #region Attribute Set Functions

        /// <summary>
        /// Sets the specified attribute set.
        /// </summary>
        void SetAttributes(UnitAttributeSet pAttributes);

        /// <summary>
        /// Gets the specified attribute set.
        /// </summary>
        UnitAttributeSet GetAttributes();

        #endregion Attribute Set Functions

        #region Relationship UnitDimension

        /// <summary>
        /// Gets or sets an instance of the class IUnitDimension.
        /// </summary>
        IUnitDimension UnitDimension { get; set; }

        #endregion Relationship UnitDimension

        #region Relationship UnitSynonyms

        /// <summary>
        /// Gets the related instances of class IUnit.
        /// </summary>
        IUnit[] UnitSynonyms { get; }

        /// <summary>
        /// Adds the specified instance to this object's reference list.
        /// </summary>
        IRelationship AddUnitSynonyms(IUnit pItem);

        /// <summary>
        /// Removes the specified instance from this object's reference list.
        /// </summary>
        /// <returns>Returns the number of removed objects.</returns>
        int RemoveUnitSynonyms(IUnit pItem);

        /// <summary>
        /// Removes all instances from this object's reference list.
        /// </summary>
        void ClearUnitSynonyms();

        /// <summary>
        /// Checks whether the specified instance is contained in this object's reference list.
        /// </summary>
        bool ContainsUnitSynonyms(IUnit pItem);

        #endregion Relationship UnitSynonyms

        #region Relationship UnitSynonyms (Reverse)

        /// <summary>
        /// Gets the related instances of class IUnit.
        /// </summary>
        IUnit[] UnitSynonymsReverse { get; }

        /// <summary>
        /// Adds the specified instance to this object's reference list.
        /// </summary>
        IRelationship AddUnitSynonymsReverse(IUnit pItem);

        /// <summary>
        /// Removes the specified instance from this object's reference list.
        /// </summary>
        /// <returns>Returns the number of removed objects.</returns>
        int RemoveUnitSynonymsReverse(IUnit pItem);

        /// <summary>
        /// Removes all instances from this object's reference list.
        /// </summary>
        void ClearUnitSynonymsReverse();

        /// <summary>
        /// Checks whether the specified instance is contained in this object's reference list.
        /// </summary>
        bool ContainsUnitSynonymsReverse(IUnit pItem);

        #endregion Relationship UnitSynonyms
    }
}
