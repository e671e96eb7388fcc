/*
 * Implements the unit-of-measure service. Its config operations create, update, delete, list,
 * import, export and reset units, dimensions and unit synonyms, which are stored as repository
 * objects and relationships under the folder keyed "Config.IceNet.UnitOfMeasure". Its client
 * operations read units and convert values. Most config writes follow one order: parameter null
 * checks, an authorization check on "System.All", then uniqueness or reference checks that throw
 * ApplicationException, and finally the change inside Repository.ExecuteTransaction, which ends
 * with ConfigUtils.UpdatedConfig. Client methods read the per-repository UnitOfMeasureConfig
 * settings from RepositoryConfigBase and pass conversion work to UnitOfMeasureUtils. Unit catalog
 * symbols and synonym symbols are checked against each other, so a symbol taken by either side is
 * refused for the other.
 */
#region Usings

using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Xml;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Database.Query;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Model.Implementation;
using RaltaDor.IceNet.Core.Runtime;
using RaltaDor.IceNet.Domain.UnitOfMeasure.BusinessObjects;
using RaltaDor.IceNet.Domain.UnitOfMeasure.Cached;
using RaltaDor.IceNet.Sdk.Implementation;
using RaltaDor.IceNet.Sdk.Service;
using RaltaDor.IceNet.Sdk.Utils;

#endregion

namespace RaltaDor.IceNet.Domain.UnitOfMeasure.Service;

/// <summary>
/// Methods marked ServiceMethod are the entry points. Methods in the category
/// "IceNet.UnitOfMeasure.Config" work directly on repository objects and queries. Methods in
/// "IceNet.UnitOfMeasure" work on the cached UnitOfMeasureConfig.
/// </summary>
public class UnitOfMeasureService : IceNetService, IUnitOfMeasureService
{
    #region Members

    /// <summary>
    /// A static logger shared by all instances of the service, obtained once per type under the
    /// category "ic.dm.um".
    /// </summary>
    protected static readonly ILogger s_pLog =
        LoggingUtils.GetLogger( "ic.dm.um" );

    #endregion

    /// <summary>
    /// Throws if any dimension in the unit-of-measure folder already carries the given catalog
    /// symbol. Create and update call it before their transactions, so a duplicate fails before
    /// anything is written.
    /// </summary>
    private void CheckDimensionSymbol( string symbol )
    {
        IFolder folder = Repository.GetFolderByKey( "Config.IceNet.UnitOfMeasure" );
        var objType = Repository.GetObjTypeByName( "IceNet.UnitOfMeasure.UnitDimension" );
        // The attribute lookup returns candidate objects, and the Any then requires exact ordinal
        // string equality on CatalogSymbol. Only a result whose symbol matches exactly causes the
        // throw.
        if ( ModelUtils.GetObjectsWithAttributeValue( Repository, objType, false,
                 FindRange.Global, folder,
                 objType.GetAttrDefByName( "CatalogSymbol" ),
                 symbol, 0 ).Select( o => o.Cast<IUnitDimension>() )
             .Any( d => d.CatalogSymbol == symbol ) )
        {
            throw new ApplicationException( "Unit Dimension catalog symbol already exists." );
        }
    }

    /// <summary>
    /// Enforces uniqueness of a unit symbol across both unit catalog symbols and all synonym
    /// symbols. Unit create and update use it, and so do synonym add and update, so a unit and a
    /// synonym can never share a symbol through these paths.
    /// </summary>
    private void CheckUnitSymbol( string symbol )
    {
        IFolder folder = Repository.GetFolderByKey( "Config.IceNet.UnitOfMeasure" );
        var objType = Repository.GetObjTypeByName( "IceNet.UnitOfMeasure.Unit" );
        if ( ModelUtils.GetObjectsWithAttributeValue( Repository, objType, false,
                 FindRange.Global, folder,
                 objType.GetAttrDefByName( "CatalogSymbol" ),
                 symbol, 0 ).Select( o => o.Cast<IUnit>() )
             .Any( u => u.CatalogSymbol == symbol ) )
        {
            throw new ApplicationException( "Unit catalog symbol already exists." );
        }

        // The synonym query runs only when no unit matched, because the unit check above throws
        // first. Both failures are ApplicationExceptions with different messages, so a caller can
        // tell which side the clash came from.
        var synonymQuery = new RaltaDor.IceNet.Domain.UnitOfMeasure.BusinessObjects.Queries.FindAllSynonymsQuery( Repository );
        var allSynonyms = synonymQuery.Execute( folder.Id, 0 );
        if ( allSynonyms.Any( syn => syn.CatalogSymbol == symbol ) )
        {
            throw new ApplicationException( "Unit catalog symbol already exists as synonym." );
        }
    }

    /// <summary>
    /// Loads every unit whose IsBaseUnit attribute is true and throws unless one of them has the
    /// given catalog symbol. A non-base unit therefore cannot point at a missing unit or at another
    /// non-base unit.
    /// </summary>
    private void CheckBaseUnit( string unitSymbol )
    {
        IFolder folder = Repository.GetFolderByKey( "Config.IceNet.UnitOfMeasure" );
        var objType = Repository.GetObjTypeByName( "IceNet.UnitOfMeasure.Unit" );
        // If the folder holds no base units at all, All over the empty sequence is true and the
        // method throws for any symbol.
        if ( ModelUtils.GetObjectsWithAttributeValue( Repository, objType, false,
                 FindRange.Global, folder,
                 objType.GetAttrDefByName( "IsBaseUnit" ),
                 true, 0 ).Select( o => o.Cast<IUnit>() )
             .All( u => u.CatalogSymbol != unitSymbol ) )
        {
            throw new ApplicationException( $"Unit '{unitSymbol}' not found or is no base unit." );
        }
    }

    /// <summary>
    /// Throws if any unit stores this symbol in its BaseUnitSymbol attribute. The delete method
    /// calls it for base units only.
    /// </summary>
    private void CheckUnitNotReferenced( string unitSymbol )
    {
        IFolder folder = Repository.GetFolderByKey( "Config.IceNet.UnitOfMeasure" );
        var objType = Repository.GetObjTypeByName( "IceNet.UnitOfMeasure.Unit" );
        IObject[] objects =
            ModelUtils.GetObjectsWithAttributeValue( Repository, objType, false,
                FindRange.Global, folder,
                objType.GetAttrDefByName( "BaseUnitSymbol" ),
                unitSymbol, 0 );
        if ( objects.Length > 0 )
        {
            // The count decides the plural. For example, one referencing unit gives "referenced by
            // 1 unit" and three give "referenced by 3 units".
            throw new ApplicationException(
                $"The base unit '{unitSymbol}' is referenced by {objects.Length} unit{( objects.Length == 1 ? "" : "s" )} and cannot be deleted." );
        }
    }

    /// <summary>
    /// Non-throwing symbol test used by the exists service method. It returns true when the symbol
    /// is used by a unit whose Id differs from unitIdToIgnore, or by a synonym whose UnitId differs
    /// from it. When unitIdToIgnore is null, nothing is excluded by the Id comparison.
    /// </summary>
    private bool CheckAnyUnitSymbol( string unitSymbol,
                                     string unitIdToIgnore = null )
    {
        // Both the unit lookup and the synonym query always run; a match in the first only sets
        // the flag and does not return early.
        bool retVal = false;
        IFolder folder = Repository.GetFolderByKey( "Config.IceNet.UnitOfMeasure" );
        var objType = Repository.GetObjTypeByName( "IceNet.UnitOfMeasure.Unit" );
        if ( ModelUtils.GetObjectsWithAttributeValue( Repository, objType, false,
                 FindRange.Global, folder,
                 objType.GetAttrDefByName( "CatalogSymbol" ),
                 unitSymbol, 0 ).Select( o => o.Cast<IUnit>() )
             .Where( u => u.Id != unitIdToIgnore )
             .Any( u => u.CatalogSymbol == unitSymbol ) )
        {
            retVal = true;
        }

        var querySynonyms = new RaltaDor.IceNet.Domain.UnitOfMeasure.BusinessObjects.Queries.FindAllSynonymsQuery( Repository );
        var synonyms = querySynonyms.Execute( folder.Id, 0 );
        // Synonyms owned by the ignored unit are skipped as well. For example, if unit X has
        // synonym "kg", calling with symbol "kg" and X's id returns false.
        if ( synonyms.Where( syn => syn.UnitId != unitIdToIgnore )
            .Any( syn => syn.CatalogSymbol == unitSymbol ) )
        {
            retVal = true;
        }

        return retVal;
    }

    /// <summary>
    /// Dimension counterpart of CheckAnyUnitSymbol without a synonym part. It returns true when a
    /// dimension other than dimensionIdToIgnore has exactly this catalog symbol.
    /// </summary>
    private bool CheckAnyDimensionSymbol( string dimensionSymbol,
                                          string dimensionIdToIgnore = null )
    {
        IFolder folder = Repository.GetFolderByKey( "Config.IceNet.UnitOfMeasure" );
        var objType = Repository.GetObjTypeByName( "IceNet.UnitOfMeasure.UnitDimension" );
        return ModelUtils.GetObjectsWithAttributeValue( Repository, objType, false,
                 FindRange.Global, folder,
                 objType.GetAttrDefByName( "CatalogSymbol" ),
                 dimensionSymbol, 0 ).Select( o => o.Cast<IUnitDimension>() )
             .Where( d => d.Id != dimensionIdToIgnore )
             .Any( d => d.CatalogSymbol == dimensionSymbol );
    }

    #region Config Methods and Classes

    #region Dimensions

    /// <summary>
    /// Creates a dimension object in the unit-of-measure folder from the create info and returns it
    /// as read back from the stored object. It fails if the symbol is already taken.
    /// </summary>
    [ServiceCategory( "IceNet.UnitOfMeasure.Config" )]
    [ServiceMethod]
    [Description( "Creates a unit dimension." )]
    [return: ServiceParameter( "UnitDimension" )]
    [return: ServiceRequired]
    [return: Description( "The unit dimension." )]
    public UnitOfMeasureConfigUnitDimensionInfo UnitOfMeasureConfigUnitDimensionCreate(
        [ServiceParameter( "UnitDimensionCreate" )] [ServiceRequired]
        [Description( "The information required to create a unit  dimension." )]
        UnitOfMeasureConfigUnitDimensionCreateInfo unitDimensionCreateInfo )
    {
        ExceptionUtils.CheckParamNotNull( "UnitDimensionCreate", unitDimensionCreateInfo );
        ExceptionUtils.CheckParamNotNull( "UnitDimensionCreate.CatalogSymbol",
            unitDimensionCreateInfo.CatalogSymbol );
        ExceptionUtils.CheckParamNotNull( "UnitDimensionCreate.CatalogName",
            unitDimensionCreateInfo.CatalogName );
        ExceptionUtils.CheckParamNotNull( "UnitDimensionCreate.Description",
            unitDimensionCreateInfo.Description, false );

        // Authorization is checked only after the parameter checks, so a call with null parameters
        // fails on those before authorization is tested.
        CheckAuthorization( "System.All", AuthorizationLevel.Write );
        this.CheckDimensionSymbol( unitDimensionCreateInfo.CatalogSymbol );

        IFolder folder = Repository.GetFolderByKey( "Config.IceNet.UnitOfMeasure" );
        IObjType objType = Repository.GetObjTypeByName( "IceNet.UnitOfMeasure.UnitDimension" );
        // Assigned inside the transaction lambda and read after it returns. The mapping below
        // relies on the transaction having completed without throwing.
        IUnitDimension newUnitDimension = null;
        Repository.ExecuteTransaction( () =>
        {
            // The object name combines symbol and name. For example, symbol "L" and name "Length"
            // give the name "L (Length)". Update rebuilds the name the same way.
            newUnitDimension = objType.Create<IUnitDimension>( folder, unitDimensionCreateInfo.CatalogSymbol + " (" + unitDimensionCreateInfo.CatalogName + ")",
                unitDimensionCreateInfo.Description );
            newUnitDimension.CatalogSymbol = unitDimensionCreateInfo.CatalogSymbol;
            newUnitDimension.CatalogName = unitDimensionCreateInfo.CatalogName;

            // Called inside the transaction after the attribute writes, so it is part of the same
            // unit of work as the change.
            ConfigUtils.UpdatedConfig( Repository );
        } );

        // Reads the values back from the stored attributes rather than echoing the create info.
        return CreateUnitOfMeasureConfigUnitDimensionFromObject( newUnitDimension );
    }

    /// <summary>
    /// Deletes a dimension by id. It refuses with ApplicationException while anything is still
    /// linked to the dimension through the reverse side of its UnitDimension relationship.
    /// </summary>
    [ServiceCategory( "IceNet.UnitOfMeasure.Config" )]
    [ServiceMethod]
    public void UnitOfMeasureConfigUnitDimensionDelete( [ServiceParameter( "Id" )] [ServiceRequired]
                                                        string id )
    {
        ExceptionUtils.CheckParamNotNull( "Id", id );

        CheckAuthorization( "System.All", AuthorizationLevel.Write );

        IUnitDimension unitDimension = Repository.Get<IUnitDimension>( id );

        // The reference check runs before the transaction opens, so a referenced dimension leaves
        // the repository untouched.
        if ( unitDimension.UnitDimensionReverse.Any() )
        {
            throw new ApplicationException( "The dimension " +
                                            unitDimension.Name +
                                            " is referenced and cannot be deleted." );
        }

        Repository.ExecuteTransaction( () =>
        {
            unitDimension.Destroy();

            ConfigUtils.UpdatedConfig( Repository );
        } );
    }

    /// <summary>
    /// Loads one dimension by id and maps its stored attributes to the info class. It needs only
    /// Read authorization.
    /// </summary>
    [ServiceCategory( "IceNet.UnitOfMeasure.Config" )]
    [ServiceMethod]
    [return: ServiceParameter( "UnitDimension" )]
    [return: ServiceRequired]
    public UnitOfMeasureConfigUnitDimensionInfo UnitOfMeasureConfigUnitDimensionGetInfo(
        [ServiceParameter( "Id" )] [ServiceRequired]
        string id )
    {
        ExceptionUtils.CheckParamNotNull( "Id", id );

        CheckAuthorization( "System.All", AuthorizationLevel.Read );

        IUnitDimension unitDimension = Repository.Get<IUnitDimension>( id );

        return this.CreateUnitOfMeasureConfigUnitDimensionFromObject( unitDimension );
    }

    /// <summary>
    /// Lists all dimensions in the unit-of-measure folder through FindAllDimensionsQuery, mapping
    /// each query row directly without loading the dimension objects.
    /// </summary>
    [ServiceCategory( "IceNet.UnitOfMeasure.Config" )]
    [ServiceMethod]
    [return: ServiceParameter( "UnitDimensions" )]
    [return: ServiceRequired]
    public UnitOfMeasureConfigUnitDimensionInfo[]
        UnitOfMeasureConfigUnitDimensionGetList()
    {
        CheckAuthorization( "System.All", AuthorizationLevel.Read );

        IFolder folder = Repository.GetFolderByKey( "Config.IceNet.UnitOfMeasure" );
        var query =
                new RaltaDor.IceNet.Domain.UnitOfMeasure.BusinessObjects.Queries.FindAllDimensionsQuery( Repository );
        var dimensions = query.Execute( folder.Id, 0 );

        return dimensions.Select( CreateUnitOfMeasureConfigUnitDimensionFromQueryResult )
           .ToArray();
    }

    /// <summary>
    /// Overwrites the symbol, name and description of an existing dimension and renames it. The
    /// object is looked up by the Id carried in the info.
    /// </summary>
    [ServiceCategory( "IceNet.UnitOfMeasure.Config" )]
    [ServiceMethod]
    [return: ServiceParameter( "UnitDimension" )]
    [return: ServiceRequired]
    public UnitOfMeasureConfigUnitDimensionInfo UnitOfMeasureConfigUnitDimensionUpdate(
        [ServiceParameter( "DimensionUpdate" )] [ServiceRequired]
        UnitOfMeasureConfigUnitDimensionInfo unitDimensionUpdateInfo )
    {
        ExceptionUtils.CheckParamNotNull( "UnitDimensionUpdateInfo", unitDimensionUpdateInfo );
        ExceptionUtils.CheckParamNotNull( "UnitDimensionUpdateInfo.Id", unitDimensionUpdateInfo.Id );
        ExceptionUtils.CheckParamNotNull( "UnitDimensionInfo.CatalogSymbol",
            unitDimensionUpdateInfo.CatalogSymbol );
        ExceptionUtils.CheckParamNotNull( "UnitDimensionInfo.CatalogName",
            unitDimensionUpdateInfo.CatalogName );
        ExceptionUtils.CheckParamNotNull( "UnitDimensionInfo.Description",
            unitDimensionUpdateInfo.Description, false );

        CheckAuthorization( "System.All", AuthorizationLevel.Write );

        IUnitDimension unitDimension =
            Repository.Get<IUnitDimension>( unitDimensionUpdateInfo.Id );

        // The uniqueness check runs only when the symbol changes. Without this guard, the
        // dimension's own current symbol would be found and the update would always throw.
        if ( unitDimensionUpdateInfo.CatalogSymbol !=
             unitDimension.CatalogSymbol )
        {
            this.CheckDimensionSymbol( unitDimensionUpdateInfo.CatalogSymbol );
        }

        Repository.ExecuteTransaction( () =>
        {
            // Recomputed from the new values so the object name stays in the "symbol (name)" form
            // set at creation.
            unitDimension.Name = unitDimensionUpdateInfo.CatalogSymbol + " (" +
                                 unitDimensionUpdateInfo.CatalogName + ")";
            unitDimension.Description = unitDimensionUpdateInfo.Description;
            unitDimension.CatalogSymbol = unitDimensionUpdateInfo.CatalogSymbol;
            unitDimension.CatalogName = unitDimensionUpdateInfo.CatalogName;

            ConfigUtils.UpdatedConfig( Repository );
        } );

        return CreateUnitOfMeasureConfigUnitDimensionFromObject( unitDimension );
    }

    /// <summary>
    /// Builds the info from the dimension's attribute set. Only Id comes from the object itself;
    /// symbol, name and description come from the attributes.
    /// </summary>
    private UnitOfMeasureConfigUnitDimensionInfo
        CreateUnitOfMeasureConfigUnitDimensionFromObject(
        IUnitDimension unitDimension )
    {
        UnitDimensionAttributeSet attributes =
                unitDimension.GetAttributes();

        var result = new UnitOfMeasureConfigUnitDimensionInfo
        {
            Id = unitDimension.Id,
            CatalogSymbol = attributes.CatalogSymbol,
            CatalogName = attributes.CatalogName,
            Description = attributes.Description
        };

        return result;
    }

    /// <summary>
    /// Copies the four columns of a FindAllDimensionsQuery row into the info. It is used by the
    /// list method.
    /// </summary>
    private UnitOfMeasureConfigUnitDimensionInfo
        CreateUnitOfMeasureConfigUnitDimensionFromQueryResult(
        Domain.UnitOfMeasure.BusinessObjects.Queries.FindAllDimensionsQueryResult
            queryResult )
    {
        var result = new UnitOfMeasureConfigUnitDimensionInfo
        {
            Id = queryResult.Id,
            CatalogSymbol = queryResult.CatalogSymbol,
            CatalogName = queryResult.CatalogName,
            Description = queryResult.Description
        };

        return result;
    }

    /// <summary>
    /// Returns true when a dimension other than the one identified by dimensionId already has
    /// catalogSymbol, and false otherwise. A null dimensionId compares against every dimension.
    /// </summary>
    [ServiceCategory( "IceNet.UnitOfMeasure.Config" )]
    [ServiceMethod]
    [Description( "Verify if the catalog symbol for a dimension already exist." )]
    [return: ServiceParameter( "SymbolExists" )]
    [return: ServiceRequired]
    [return: Description( "Returns false if the catalog already exist." )]
    public bool UnitOfMeasureConfigUnitDimensionCatalogSymbolExists(
        [ServiceParameter( "CatalogSymbol" )] [ServiceRequired]
        [Description( "The catalog symbol of the dimension to be checked." )]
        string catalogSymbol,
        [ServiceParameter( "DimensionId" )]
        [Description( "The existing dimension id. The symbol of this dimension will be ignored. Optional." )]
        string dimensionId )
    {
        ExceptionUtils.CheckParamNotNull( "CatalogSymbol", catalogSymbol );

        CheckAuthorization( "System.All", AuthorizationLevel.Read );

        return this.CheckAnyDimensionSymbol( catalogSymbol, dimensionId );
    }

    #endregion

    #region Units

    /// <summary>
    /// Creates a unit linked to a dimension and returns it read back from storage. It refuses a
    /// symbol already used by a unit or synonym and, for a non-base unit, a BaseUnitSymbol that
    /// names no base unit.
    /// </summary>
    [ServiceCategory( "IceNet.UnitOfMeasure.Config" )]
    [ServiceMethod]
    [return: ServiceParameter( "Unit" )]
    [return: ServiceRequired]
    public UnitOfMeasureConfigUnitInfo UnitOfMeasureConfigUnitCreate(
        [ServiceParameter( "UnitCreate" )] [ServiceRequired]
        UnitOfMeasureConfigUnitCreateInfo unitCreateInfo )
    {
        ExceptionUtils.CheckParamNotNull( "UnitCreateInfo", unitCreateInfo );
        ExceptionUtils.CheckParamNotNull( "UnitCreateInfo.CatalogSymbol",
            unitCreateInfo.CatalogSymbol );
        ExceptionUtils.CheckParamNotNull( "UnitCreateInfo.CatalogName",
            unitCreateInfo.CatalogName );
        ExceptionUtils.CheckParamNotNull( "UnitCreateInfo.Description",
            unitCreateInfo.Description, false );
        ExceptionUtils.CheckParamNotNull( "UnitCreateInfo.DimensionId",
            unitCreateInfo.DimensionId );

        CheckAuthorization( "System.All", AuthorizationLevel.Write );

        // Both checks and the dimension lookup happen before the transaction, so a failing
        // validation writes nothing.
        CheckUnitSymbol( unitCreateInfo.CatalogSymbol );
        // Base units skip the base-unit check, because they define the symbol other units refer
        // to.
        if ( !unitCreateInfo.IsBaseUnit )
        {
            CheckBaseUnit( unitCreateInfo.BaseUnitSymbol );
        }

        IFolder folder = Repository.GetFolderByKey( "Config.IceNet.UnitOfMeasure" );
        IObjType objType = Repository.GetObjTypeByName( "IceNet.UnitOfMeasure.Unit" );
        var unitDimension =
            Repository.Get<IUnitDimension>( unitCreateInfo.DimensionId );
        IUnit newUnit = null;
        Repository.ExecuteTransaction( () =>
        {
            // Named "symbol (name)" in the same way as dimensions, for example "km (Kilometer)".
            newUnit = objType.Create<IUnit>( folder, unitCreateInfo.CatalogSymbol + " (" + unitCreateInfo.CatalogName + ")",
                unitCreateInfo.Description );
            newUnit.CatalogSymbol = unitCreateInfo.CatalogSymbol;
            newUnit.CatalogName = unitCreateInfo.CatalogName;
            newUnit.IsBaseUnit = unitCreateInfo.IsBaseUnit;
            // Stored as given, including for base units; the update method is where a base unit's
            // BaseUnitSymbol is set to an empty string.
            newUnit.BaseUnitSymbol = unitCreateInfo.BaseUnitSymbol;
            newUnit.A = unitCreateInfo.A;
            newUnit.B = unitCreateInfo.B;
            newUnit.C = unitCreateInfo.C;
            newUnit.D = unitCreateInfo.D;
            // Sets the forward UnitDimension relationship; the dimension delete method checks the
            // reverse side of this link.
            newUnit.UnitDimension = unitDimension;

            ConfigUtils.UpdatedConfig( Repository );
        } );

        return this.CreateUnitOfMeasureConfigUnitFromObject( newUnit );
    }

    /// <summary>
    /// Overwrites all editable fields of a unit, may move it to another dimension, and adjusts the
    /// IsDefaultUnit flag on its dimension relationship. It returns the unit as read back.
    /// </summary>
    [ServiceCategory( "IceNet.UnitOfMeasure.Config" )]
    [ServiceMethod]
    [return: ServiceParameter( "Unit" )]
    [return: ServiceRequired]
    public UnitOfMeasureConfigUnitInfo UnitOfMeasureConfigUnitUpdate(
        [ServiceParameter( "UnitUpdate" )] [ServiceRequired]
        UnitOfMeasureConfigUnitInfo unitUpdateInfo )
    {
        ExceptionUtils.CheckParamNotNull( "UnitUpdateInfo", unitUpdateInfo );
        ExceptionUtils.CheckParamNotNull( "UnitUpdateInfo.Id", unitUpdateInfo.Id );
        ExceptionUtils.CheckParamNotNull( "UnitCreateInfo.CatalogSymbol",
            unitUpdateInfo.CatalogSymbol );
        ExceptionUtils.CheckParamNotNull( "UnitCreateInfo.CatalogName",
            unitUpdateInfo.CatalogName );
        ExceptionUtils.CheckParamNotNull( "UnitCreateInfo.Description",
            unitUpdateInfo.Description, false );
        ExceptionUtils.CheckParamNotNull( "UnitCreateInfo.DimensionId",
            unitUpdateInfo.DimensionId );

        CheckAuthorization( "System.All", AuthorizationLevel.Write );

        IUnit unit = Repository.Get<IUnit>( unitUpdateInfo.Id );
        // As with dimensions, the symbol check is skipped when the symbol is unchanged, because
        // the unit's own symbol would otherwise be reported as a duplicate.
        if ( unitUpdateInfo.CatalogSymbol != unit.CatalogSymbol )
        {
            CheckUnitSymbol( unitUpdateInfo.CatalogSymbol );
        }

        // Runs on every update of a non-base unit, even when BaseUnitSymbol is unchanged, so a
        // base unit that has since disappeared makes the update fail.
        if ( !unitUpdateInfo.IsBaseUnit )
        {
            CheckBaseUnit( unitUpdateInfo.BaseUnitSymbol );
        }

        IUnitDimension unitDimension =
            Repository.Get<IUnitDimension>( unitUpdateInfo.DimensionId );

        Repository.ExecuteTransaction( () =>
        {
            unit.Name = unitUpdateInfo.CatalogSymbol + " (" +
                        unitUpdateInfo.CatalogName + ")";
            unit.Description = unitUpdateInfo.Description;
            unit.CatalogSymbol = unitUpdateInfo.CatalogSymbol;
            unit.CatalogName = unitUpdateInfo.CatalogName;
            unit.IsBaseUnit = unitUpdateInfo.IsBaseUnit;
            // A base unit is stored with an empty BaseUnitSymbol whatever the caller sent. This
            // keeps base units from matching the BaseUnitSymbol filters used by the reference
            // check and by the convertible-units method.
            unit.BaseUnitSymbol = unit.IsBaseUnit ? "" : unitUpdateInfo.BaseUnitSymbol;
            unit.A = unitUpdateInfo.A;
            unit.B = unitUpdateInfo.B;
            unit.C = unitUpdateInfo.C;
            unit.D = unitUpdateInfo.D;
            unit.UnitDimension = unitDimension;
            unit.IsHidden = unitUpdateInfo.IsHidden;
            // Read after UnitDimension has been assigned above, so this is the relationship to the
            // dimension the unit has just been given.
            IRelationship unitDimensionRel =
                    unit.GetSingleRelationship( "IceNet.UnitOfMeasure.UnitDimension",
                        RelDirection.Forward );
            // The relationship attribute is only ever set to true or null; null is read as false.
            var isDefaultUnitInDimension = (bool?) unitDimensionRel.GetAttrValue( "IsDefaultUnit" ) ?? false;
            // The relationship is touched only when the requested flag differs from the stored
            // one. Sending the current value leaves every relationship as it was.
            if ( isDefaultUnitInDimension != unitUpdateInfo.IsDefaultUnit )
            {
                if ( unitUpdateInfo.IsDefaultUnit )
                {
                    // Before marking this unit as default, the flag is cleared on every unit
                    // relationship pointing at the dimension, including this unit's own. For
                    // example, if "m" is default and "km" is made default, both are cleared and
                    // then only "km" is set. This keeps at most one default per dimension along
                    // this path.
                    foreach ( IRelationship unitToDimensionRelationship in unitDimension
                                .GetRelationships( "IceNet.UnitOfMeasure.UnitDimension",
                                    RelDirection.Reverse ) )
                    {
                        unitToDimensionRelationship.SetAttrValue( "IsDefaultUnit", null );
                    }
                }

                // Writes true or null and never false, which matches the null-means-false reading
                // above. Turning the flag off leaves the dimension with no default unit.
                unitDimensionRel.SetAttrValue( "IsDefaultUnit", unitUpdateInfo.IsDefaultUnit ? true : null );
            }

            ConfigUtils.UpdatedConfig( Repository );
        } );

        return this.CreateUnitOfMeasureConfigUnitFromObject( unit );
    }

    /// <summary>
    /// Deletes a unit by id. Only base units are checked for references first; non-base units are
    /// destroyed directly.
    /// </summary>
    [ServiceCategory( "IceNet.UnitOfMeasure.Config" )]
    [ServiceMethod]
    public void UnitOfMeasureConfigUnitDelete( [ServiceParameter( "Id" )] [ServiceRequired]
                                               string id )
    {
        ExceptionUtils.CheckParamNotNull( "Id", id );

        CheckAuthorization( "System.All", AuthorizationLevel.Write );

        // Loaded before the transaction so that the base-unit check can read IsBaseUnit and
        // CatalogSymbol.
        var unit = Repository.Get<IUnit>( id );
        if ( unit.IsBaseUnit )
        {
            // Base units can only be deleted if they are not referenced by any unit.
            this.CheckUnitNotReferenced( unit.CatalogSymbol );
        }

        Repository.ExecuteTransaction( () =>
        {
            unit.Destroy();

            ConfigUtils.UpdatedConfig( Repository );
        } );
    }

    /// <summary>
    /// Loads one unit by id and maps it, including its dimension id and default flag. It needs only
    /// Read authorization.
    /// </summary>
    [ServiceCategory( "IceNet.UnitOfMeasure.Config" )]
    [ServiceMethod]
    [return: ServiceParameter( "Unit" )]
    [return: ServiceRequired]
    public UnitOfMeasureConfigUnitInfo UnitOfMeasureConfigUnitGetInfo(
        [ServiceParameter( "ID" )] [ServiceRequired]
        string id )
    {
        ExceptionUtils.CheckParamNotNull( "ID", id );

        CheckAuthorization( "System.All", AuthorizationLevel.Read );

        IUnit unit = Repository.Get<IUnit>( id );

        return this.CreateUnitOfMeasureConfigUnitFromObject( unit );
    }

    /// <summary>
    /// Lists all units in the folder through FindAllUnitsQuery rows, without loading each unit
    /// object.
    /// </summary>
    [ServiceCategory( "IceNet.UnitOfMeasure.Config" )]
    [ServiceMethod]
    [return: ServiceParameter( "Units" )]
    [return: ServiceRequired]
    public UnitOfMeasureConfigUnitInfo[] UnitOfMeasureConfigUnitGetList()
    {
        CheckAuthorization( "System.All", AuthorizationLevel.Read );

        IFolder folder = Repository.GetFolderByKey( "Config.IceNet.UnitOfMeasure" );

        var query = new RaltaDor.IceNet.Domain.UnitOfMeasure.BusinessObjects.Queries.FindAllUnitsQuery( Repository );
        var units = query.Execute( folder.Id, 0 );

        return units.Select( CreateUnitOfMeasureConfigUnitFromQueryResult )
            .ToArray();
    }

    /// <summary>
    /// Maps a stored unit to the info class. Most values come from its attribute set. DimensionId
    /// comes from the linked dimension object, and IsDefaultUnit comes from the UnitDimension
    /// relationship, where null is read as false.
    /// </summary>
    private UnitOfMeasureConfigUnitInfo CreateUnitOfMeasureConfigUnitFromObject(
        IUnit unit )
    {
        UnitAttributeSet attributes = unit.GetAttributes();

        var result = new UnitOfMeasureConfigUnitInfo
        {
            Id = unit.Id,
            CatalogSymbol = attributes.CatalogSymbol,
            CatalogName = attributes.CatalogName,
            Description = attributes.Description,
            IsBaseUnit = attributes.IsBaseUnit,
            BaseUnitSymbol = attributes.BaseUnitSymbol,
            A = attributes.A,
            B = attributes.B,
            C = attributes.C,
            D = attributes.D,
            DimensionId = unit.UnitDimension.Id,
            IsHidden = attributes.IsHidden,
            IsDefaultUnit = (bool?) unit
            .GetSingleRelationship( "IceNet.UnitOfMeasure.UnitDimension",
                RelDirection.Forward )
            .GetAttrValue( "IsDefaultUnit" ) ?? false
        };

        return result;
    }

    /// <summary>
    /// Copies each column of a FindAllUnitsQuery row, including the default flag already resolved
    /// by the query.
    /// </summary>
    private UnitOfMeasureConfigUnitInfo CreateUnitOfMeasureConfigUnitFromQueryResult(
        Domain.UnitOfMeasure.BusinessObjects.Queries.FindAllUnitsQueryResult queryResult )
    {
        var result = new UnitOfMeasureConfigUnitInfo
        {
            Id = queryResult.Id,
            CatalogSymbol = queryResult.CatalogSymbol,
            CatalogName = queryResult.CatalogName,
            Description = queryResult.Description,
            IsBaseUnit = queryResult.IsBaseUnit,
            BaseUnitSymbol = queryResult.BaseUnitSymbol,
            A = queryResult.A,
            B = queryResult.B,
            C = queryResult.C,
            D = queryResult.D,
            DimensionId = queryResult.DimensionId,
            IsHidden = queryResult.IsHidden,
            IsDefaultUnit = queryResult.IsDefaultUnit
        };

        return result;
    }

    /// <summary>
    /// Returns true when catalogSymbol is used by another unit or by a synonym of another unit.
    /// Passing the unit's own id lets an edit form keep that unit's current symbol and synonyms.
    /// </summary>
    [ServiceCategory( "IceNet.UnitOfMeasure.Config" )]
    [ServiceMethod]
    [Description( "Verify if the catalog symbol for an unit already exist." )]
    [return: ServiceParameter( "SymbolExists" )]
    [return: ServiceRequired]
    [return: Description( "Returns true if the catalog symbol already exist." )]
    public bool UnitOfMeasureConfigUnitCatalogSymbolExists(
        [ServiceParameter( "CatalogSymbol" )] [ServiceRequired]
        [Description( "The catalog symbol of the unit to be checked." )]
        string catalogSymbol,
        [ServiceParameter( "UnitId" )]
        [Description( "The existing unit id. The symbol of this unit will be ignored. Optional." )]
        string unitId )
    {
        ExceptionUtils.CheckParamNotNull( "CatalogSymbol", catalogSymbol );

        CheckAuthorization( "System.All", AuthorizationLevel.Read );

        return this.CheckAnyUnitSymbol( catalogSymbol, unitId );
    }

    /// <summary>
    /// Delegates to UnitOfMeasureConfigImportEx with a freshly constructed options object. Any
    /// import options come from that object's default values.
    /// </summary>
    [ServiceCategory( "IceNet.UnitOfMeasure.Config" )]
    [ServiceMethod]
    [Obsolete( "Use UnitOfMeasureConfigImportEx instead." )]
    [return: ServiceParameter( "Units" )]
    [return: ServiceRequired]
    [return: Description( "The units that have been imported by this operation." )]
    public UnitOfMeasureConfigUnitInfo[] UnitOfMeasureConfigImport(
        [ServiceParameter( "FileContent" )] [ServiceRequired]
        [Description( "The file content of an icedata file with custom units." )]
        byte[] fileContent )
    {
        return this.UnitOfMeasureConfigImportEx(
            new UnitOfMeasureConfigImportOptionsInfo(), fileContent );
    }

    /// <summary>
    /// Imports units from icedata file content in one transaction. The Replace and SkipSanityCheck
    /// options are passed on to UnitOfMeasureUtils.ImportUnits, and the units it returns are mapped
    /// to info objects.
    /// </summary>
    [ServiceCategory( "IceNet.UnitOfMeasure.Config" )]
    [ServiceMethod]
    [return: ServiceParameter( "Units" )]
    [return: ServiceRequired]
    [return: Description( "The units that have been imported by this operation." )]
    public UnitOfMeasureConfigUnitInfo[] UnitOfMeasureConfigImportEx(
        [ServiceParameter( "Options" )] [ServiceRequired] [Description( "The import options." )]
        UnitOfMeasureConfigImportOptionsInfo options,
        [ServiceParameter( "FileContent" )] [ServiceRequired]
        [Description( "The file content of an icedata file with custom units." )]
        byte[] fileContent )
    {
        ExceptionUtils.CheckParamNotNull( "Options", options );
        ExceptionUtils.CheckParamNotNull( "FileContent", fileContent );

        CheckAuthorization( "System.All", AuthorizationLevel.Write );

        IFolder folder = Repository.GetFolderByKey( "Config.IceNet.UnitOfMeasure" );
        IUnit[] importedUnits = null;
        // The stream wraps the caller's byte array and stays open for the whole transaction,
        // because ImportUnits reads it inside the lambda.
        using ( var streamIn = new MemoryStream( fileContent ) )
        {
            Repository.ExecuteTransaction( () =>
            {
                importedUnits = UnitOfMeasureUtils.ImportUnits( Repository, folder,
                    streamIn, options.Replace, options.SkipSanityCheck );
                ConfigUtils.UpdatedConfig( Repository );
            } );
        }

        // Mapping happens after the transaction, reading attributes and relationships from the
        // imported units it returned.
        return importedUnits.Select( CreateUnitOfMeasureConfigUnitFromObject )
            .ToArray();
    }

    /// <summary>
    /// Serializes the folder's units as indented XML and returns the bytes. It requires Write
    /// authorization even though it only reads.
    /// </summary>
    [ServiceCategory( "IceNet.UnitOfMeasure.Config" )]
    [ServiceMethod]
    [Description(
        "Exports all units in XML-serialized format (.icedata file)." )]
    [return: ServiceParameter( "UnitsXml" )]
    [return: ServiceRequired]
    [return: Description(
        "All units in XML-serialized format (.icedata file)." )]
    public byte[] UnitOfMeasureConfigExport()
    {
        CheckAuthorization( "System.All", AuthorizationLevel.Write );

        using ( var memStream = new MemoryStream() )
        {
            var settings = new XmlWriterSettings();
            settings.Indent = true;
            // The writer is disposed at the end of this using block, before ToArray. This flushes
            // buffered XML into the stream; reading the stream earlier could return a truncated
            // document.
            using ( XmlWriter writer = XmlWriter.Create( memStream, settings: settings ) )
            {
                UnitOfMeasureUtils.ExportUnits( Repository, Repository.GetFolderByKey( "Config.IceNet.UnitOfMeasure" ), writer );
            }

            return memStream.ToArray();
        }
    }

    /// <summary>
    /// Re-imports the standard data through UnitOfMeasureUtils.ImportStandardData, first creating
    /// the unit-of-measure folder if it does not exist yet. It returns the imported units.
    /// </summary>
    [ServiceCategory( "IceNet.UnitOfMeasure.Config" )]
    [ServiceMethod]
    [Description(
        "Resets the unit of measure data to the installation defaults. Units and dimensions added " +
        "by custom imports will be removed." )]
    [return: ServiceParameter( "Units" )]
    [return: ServiceRequired]
    [return: Description( "The units that have been imported by this operation." )]
    public UnitOfMeasureConfigUnitInfo[] UnitOfMeasureConfigResetData()
    {
        CheckAuthorization( "System.All", AuthorizationLevel.Write );

        UnitOfMeasureConfigUnitInfo[] units = null;
        Repository.ExecuteTransaction( () =>
        {
            IFolder folder;
            // Folder lookup and creation happen inside the transaction, so a failed import also
            // rolls back a newly created folder.
            if ( !Repository.TryGetFolderByKey( "Config.IceNet.UnitOfMeasure",
                    out folder ) )
            {
                folder = ConfigUtils.GetOrCreateConfigRootFolder( Repository )
                    .CreateChild( "Config.IceNet.UnitOfMeasure", "" );
                // The key is added so that the GetFolderByKey calls in the other methods can find
                // the newly created folder.
                folder.AddKey( "Config.IceNet.UnitOfMeasure" );
            }

            IUnit[] importedUnits =
                UnitOfMeasureUtils.ImportStandardData( Repository, folder );

            // Mapped inside the transaction, unlike the import method, and handed out through the
            // captured variable.
            units = importedUnits.Select( CreateUnitOfMeasureConfigUnitFromObject )
                .ToArray();
        } );

        return units;
    }

    #endregion

    #region Synonyms

    /// <summary>
    /// Adds a synonym to a unit as a UnitSynonyms relationship carrying the synonym's symbol, name
    /// and description. The symbol must not be used by any unit or synonym.
    /// </summary>
    [ServiceCategory( "IceNet.UnitOfMeasure.Config" )]
    [ServiceMethod]
    public void UnitOfMeasureConfigUnitAddSynonym(
        [ServiceParameter( "Id" )] [ServiceRequired]
        string id,
        [ServiceParameter( "Synonym" )] [ServiceRequired]
        UnitOfMeasureSynonymInfo synonymInfo )
    {
        ExceptionUtils.CheckParamNotNull( "Id", id );
        ExceptionUtils.CheckParamNotNull( "Synonym", synonymInfo );
        ExceptionUtils.CheckParamNotNull( "Synonym.CatalogSymbol", synonymInfo.CatalogSymbol );
        ExceptionUtils.CheckParamNotNull( "Synonym.CatalogName", synonymInfo.CatalogName );
        ExceptionUtils.CheckParamNotNull( "Synonym.Description", synonymInfo.Description, false );
        CheckAuthorization( "System.All", AuthorizationLevel.Write );

        var unit = Repository.Get<IUnit>( id );
        // The unit is loaded before the symbol check, so an unknown id fails before the uniqueness
        // queries run.
        this.CheckUnitSymbol( synonymInfo.CatalogSymbol );

        Repository.ExecuteTransaction( () =>
        {
            // The call passes the unit itself as the related object. The synonym data lives only
            // on the returned relationship, as its attributes and Description.
            IRelationship synonym = unit.AddUnitSynonyms( unit );
            synonym.SetAttrValue( "CatalogSymbol", synonymInfo.CatalogSymbol );
            synonym.SetAttrValue( "CatalogName", synonymInfo.CatalogName );
            synonym.Description = synonymInfo.Description;
            ConfigUtils.UpdatedConfig( Repository );
        } );
    }

    /// <summary>
    /// Removes every forward UnitSynonyms relationship of the unit whose CatalogSymbol equals
    /// synonymSymbol. If none match, nothing is destroyed, and UpdatedConfig is still called.
    /// </summary>
    [ServiceCategory( "IceNet.UnitOfMeasure.Config" )]
    [ServiceMethod]
    public void UnitOfMeasureConfigUnitRemoveSynonym(
        [ServiceParameter( "Id" )] [ServiceRequired]
        string id,
        [ServiceParameter( "SynonymSymbol" )] [ServiceRequired]
        string synonymSymbol )
    {
        ExceptionUtils.CheckParamNotNull( "Id", id );
        ExceptionUtils.CheckParamNotNull( "SynonymSymbol", synonymSymbol );
        CheckAuthorization( "System.All", AuthorizationLevel.Write );

        var unit = Repository.Get<IUnit>( id );

        Repository.ExecuteTransaction( () =>
        {
            // The filter uses exact ordinal string equality, so a symbol that differs only in case
            // is not removed.
            foreach ( IRelationship synonym in unit.GetRelationships(
                        "IceNet.UnitOfMeasure.UnitSynonyms", RelDirection.Forward )
                    .Where( syn => (string) syn.GetAttrValue( "CatalogSymbol" ) ==
                                   synonymSymbol ) )
            {
                synonym.Destroy();
            }

            ConfigUtils.UpdatedConfig( Repository );
        } );
    }

    /// <summary>
    /// Reads the unit's synonym relationships and maps their CatalogSymbol, CatalogName and
    /// Description to info objects. A unit without synonyms gives an empty array.
    /// </summary>
    [ServiceCategory( "IceNet.UnitOfMeasure.Config" )]
    [ServiceMethod]
    [return: ServiceParameter( "Synonyms" )]
    [return: ServiceRequired]
    public UnitOfMeasureSynonymInfo[] UnitOfMeasureConfigUnitGetSynonyms(
        [ServiceParameter( "Id" )] [ServiceRequired]
        string id )
    {
        ExceptionUtils.CheckParamNotNull( "Id", id );

        CheckAuthorization( "System.All", AuthorizationLevel.Read );

        var unit = Repository.Get<IUnit>( id );

        return unit.GetRelationships( "IceNet.UnitOfMeasure.UnitSynonyms",
                RelDirection.Forward ).Select( syn => new UnitOfMeasureSynonymInfo
            {
                CatalogSymbol = (string) syn.GetAttrValue( "CatalogSymbol" ),
                CatalogName = (string) syn.GetAttrValue( "CatalogName" ),
                Description = syn.Description
            } )
            .ToArray();
    }

    /// <summary>
    /// Finds the unit's synonym by its current symbol and overwrites its symbol, name and
    /// description. It throws ApplicationException if the unit has no such synonym.
    /// </summary>
    [ServiceCategory( "IceNet.UnitOfMeasure.Config" )]
    [ServiceMethod]
    public void UnitOfMeasureConfigUnitUpdateSynonym(
        [ServiceParameter( "UnitId" )] [ServiceRequired]
        [Description( "The Id of the unit to be updated." )]
        string unitId,
        [ServiceParameter( "SynonymSymbol" )] [ServiceRequired]
        [Description( "The synonym symbol to be updated." )]
        string synonymSymbol,
        [ServiceParameter( "Synonym" )] [ServiceRequired]
        UnitOfMeasureSynonymInfo synonymUpdateInfo )
    {
        ExceptionUtils.CheckParamNotNull( "UnitId", unitId );
        ExceptionUtils.CheckParamNotNull( "SynonymSymbol", synonymSymbol );
        ExceptionUtils.CheckParamNotNull( "Synonym", synonymUpdateInfo );
        ExceptionUtils.CheckParamNotNull( "Synonym.CatalogSymbol", synonymUpdateInfo.CatalogSymbol );
        ExceptionUtils.CheckParamNotNull( "Synonym.CatalogName", synonymUpdateInfo.CatalogName );
        ExceptionUtils.CheckParamNotNull( "Synonym.Description", synonymUpdateInfo.Description, false );
        CheckAuthorization( "System.All", AuthorizationLevel.Write );

        var unit = Repository.Get<IUnit>( unitId );
        IRelationship[] synonyms = unit.GetRelationships( "IceNet.UnitOfMeasure.UnitSynonyms",
            RelDirection.Forward );
        // SingleOrDefault returns null for no match, which is handled below. If two synonyms of
        // the unit share the symbol, it throws InvalidOperationException instead.
        IRelationship synToUpdate =
            synonyms.SingleOrDefault( syn =>
                (string) syn.GetAttrValue( "CatalogSymbol" ) == synonymSymbol );
        if ( synToUpdate == null )
        {
            throw new ApplicationException(
                $"The unit '{unit.Name}' does not have a synonym with catalog symbol '{synonymSymbol}'." );
        }

        // Only a changed symbol is checked, because the synonym's own current symbol would
        // otherwise count as a clash.
        if ( synonymSymbol != synonymUpdateInfo.CatalogSymbol )
        {
            this.CheckUnitSymbol( synonymUpdateInfo.CatalogSymbol );
        }

        Repository.ExecuteTransaction( () =>
        {
            synToUpdate.SetAttrValue( "CatalogSymbol",
                synonymUpdateInfo.CatalogSymbol );
            synToUpdate.SetAttrValue( "CatalogName", synonymUpdateInfo.CatalogName );
            synToUpdate.Description = synonymUpdateInfo.Description;
            ConfigUtils.UpdatedConfig( Repository );
        } );
    }

    /// <summary>
    /// Maps a cached synonym for the client unit mapping below.
    /// </summary>
    private UnitOfMeasureSynonymInfo CreateUnitOfMeasureConfigUnitSynonymFromCachedObject(
        Synonym synonym )
    {
        var result = new UnitOfMeasureSynonymInfo
        {
            CatalogSymbol = synonym.CatalogSymbol,
            CatalogName = synonym.CatalogName,
            Description = synonym.Description
        };

        return result;
    }

    #endregion

    #endregion

    #region Client Methods and Classes

    /// <summary>
    /// Returns every unit held in the cached UnitOfMeasureConfig for this repository, with
    /// dimension and synonyms, without querying the repository objects.
    /// </summary>
    [ServiceCategory( "IceNet.UnitOfMeasure" )]
    [ServiceMethod]
    [return: ServiceParameter( "Units" )]
    [return: ServiceRequired]
    public UnitOfMeasureUnitInfo[] UnitOfMeasureUnitGetList()
    {
        UnitOfMeasureConfig config = RepositoryConfigBase<UnitOfMeasureConfig>.Settings[Repository];

        return config.Units.Select( CreateUnitOfMeasureUnitFromCachedObject ).ToArray();
    }

    /// <summary>
    /// Resolves a unit by catalog symbol or synonym through
    /// UnitOfMeasureUtils.GetUnitBySymbolOrSynonym on the cached settings and maps it.
    /// </summary>
    [ServiceCategory( "IceNet.UnitOfMeasure" )]
    [ServiceMethod]
    [return: ServiceParameter( "Unit" )]
    [return: ServiceRequired]
    public UnitOfMeasureUnitInfo UnitOfMeasureUnitGetInfo(
        [ServiceParameter( "SymbolOrSynonym" )] [ServiceRequired]
        string symbolOrSynonym )
    {
        ExceptionUtils.CheckParamNotNull( "SymbolOrSynonym", symbolOrSynonym );

        Unit unit = UnitOfMeasureUtils.GetUnitBySymbolOrSynonym(
            RepositoryConfigBase<UnitOfMeasureConfig>.Settings[Repository], symbolOrSynonym );

        return this.CreateUnitOfMeasureUnitFromCachedObject( unit );
    }

    /// <summary>
    /// Returns the base unit of the given unit's family together with every unit that names that
    /// base as BaseUnitSymbol. The result includes the given unit and hidden units, since nothing
    /// filters on IsHidden.
    /// </summary>
    [ServiceCategory( "IceNet.UnitOfMeasure" )]
    [ServiceMethod]
    [return: ServiceParameter( "Units" )]
    [return: ServiceRequired]
    public UnitOfMeasureUnitInfo[] UnitOfMeasureUnitGetConvertibleUnits(
        [ServiceParameter( "SymbolOrSynonym" )] [ServiceRequired]
        string symbolOrSynonym )
    {
        ExceptionUtils.CheckParamNotNull( "SymbolOrSynonym", symbolOrSynonym );

        UnitOfMeasureConfig settings =
                RepositoryConfigBase<UnitOfMeasureConfig>.Settings[Repository];
        Unit unit = UnitOfMeasureUtils.GetUnitBySymbolOrSynonym( settings, symbolOrSynonym );

        // Picks the family's base symbol. For example, "km" with base "m" gives "m", and the base
        // unit "m" gives its own symbol "m".
        string symbol = unit.IsBaseUnit ? unit.CatalogSymbol : unit.BaseUnitSymbol;

        // For symbol "m", this keeps the base unit whose CatalogSymbol is "m" plus any unit whose
        // BaseUnitSymbol is "m". Base units stored with an empty BaseUnitSymbol do not match the
        // second test.
        return settings.Units.Where( u => ( u.IsBaseUnit && u.CatalogSymbol == symbol ) ||
                                          u.BaseUnitSymbol == symbol )
            .Select( CreateUnitOfMeasureUnitFromCachedObject )
            .ToArray();
    }

    /// <summary>
    /// Converts a batch of values using the cached settings. It writes IsConvertible and
    /// TargetValue into each input entry and returns the same array.
    /// </summary>
    [ServiceCategory( "IceNet.UnitOfMeasure" )]
    [ServiceMethod]
    [return: ServiceParameter( "ConversionOutput" )]
    [return: ServiceRequired]
    public UnitOfMeasureConversionInfo[] UnitOfMeasureConvertValues(
        [ServiceParameter( "ConversionInput" )] [ServiceRequired]
        UnitOfMeasureConversionInfo[] aConversionInput )
    {
        ExceptionUtils.CheckParamNotNull( "ConversionInput", aConversionInput );

        // All entries are validated before any conversion, so one entry with a null symbol fails
        // the whole call before any entry is changed.
        foreach ( UnitOfMeasureConversionInfo conversionInput in aConversionInput )
        {
            ExceptionUtils.CheckParamNotNull( "ConversionInput.SourceUnitSymbol",
                conversionInput.SourceUnitSymbol );
            ExceptionUtils.CheckParamNotNull( "ConversionInput.TargetUnitSymbol",
                conversionInput.TargetUnitSymbol );
        }

        UnitOfMeasureConfig settings = RepositoryConfigBase<UnitOfMeasureConfig>.Settings[Repository];

        // TryConvertValue returns whether the pair is convertible and writes the result straight
        // into the entry's TargetValue through out.
        for ( var i = 0; i < aConversionInput.Length; i++ )
        {
            aConversionInput[i].IsConvertible = UnitOfMeasureUtils.TryConvertValue( settings,
                aConversionInput[i].SourceUnitSymbol,
                aConversionInput[i].SourceValue,
                aConversionInput[i].TargetUnitSymbol,
                out aConversionInput[i].TargetValue );
        }

        return aConversionInput;
    }

    /// <summary>
    /// Fills a formula result with A to D and IsConvertible from
    /// UnitOfMeasureUtils.TryGetConversionFormula. Unlike the other client methods, it passes the
    /// Repository rather than the cached settings.
    /// </summary>
    [ServiceCategory( "IceNet.UnitOfMeasure" )]
    [ServiceMethod]
    [return: ServiceParameter( "ConversionOutput" )]
    [return: ServiceRequired]
    public UnitOfMeasureConversionFormulaInfo UnitOfMeasureGetConversionFormula(
        [ServiceParameter( "SourceUnitSymbol" )] [ServiceRequired]
        string sourceUnitSymbol,
        [ServiceParameter( "TargetUnitSymbol" )] [ServiceRequired]
        string targetUnitSymbol )
    {
        ExceptionUtils.CheckParamNotNull( "SourceUnitSymbol", sourceUnitSymbol );
        ExceptionUtils.CheckParamNotNull( "TargetUnitSymbol", targetUnitSymbol );
        var result = new UnitOfMeasureConversionFormulaInfo();
        // The out arguments target fields of the result object, so the returned object carries the
        // A to D values written by the call.
        result.IsConvertible =
                UnitOfMeasureUtils.TryGetConversionFormula( Repository, sourceUnitSymbol, targetUnitSymbol,
                    out result.A, out result.B, out result.C, out result.D );

        return result;
    }

    /// <summary>
    /// Maps a cached dimension to the client info class, without an id.
    /// </summary>
    private UnitOfMeasureUnitDimensionInfo CreateUnitOfMeasureUnitDimensionFromCachedObject(
        UnitDimension unitDimension )
    {
        var result = new UnitOfMeasureUnitDimensionInfo
        {
            CatalogSymbol = unitDimension.CatalogSymbol,
            CatalogName = unitDimension.CatalogName,
            Description = unitDimension.Description
        };

        return result;
    }

    /// <summary>
    /// Builds the client view of a cached unit. It nests its dimension and maps each of its
    /// synonyms with the config synonym mapper above.
    /// </summary>
    private UnitOfMeasureUnitInfo CreateUnitOfMeasureUnitFromCachedObject(
        Unit unit )
    {
        var result = new UnitOfMeasureUnitInfo
        {
            CatalogSymbol = unit.CatalogSymbol,
            CatalogName = unit.CatalogName,
            Description = unit.Description,
            IsBaseUnit = unit.IsBaseUnit,
            BaseUnitSymbol = unit.BaseUnitSymbol,
            A = unit.A,
            B = unit.B,
            C = unit.C,
            D = unit.D,
            IsHidden = unit.IsHidden,
            IsDefaultUnit = unit.IsDefaultUnit,
            Dimension = this.CreateUnitOfMeasureUnitDimensionFromCachedObject( unit.Dimension ),
            Synonyms = unit.Synonyms.Select(
                    this.CreateUnitOfMeasureConfigUnitSynonymFromCachedObject )
                .ToArray()
        };

        return result;
    }

    #endregion
}
