/*
 * Declares the unit-of-measure service in two groups. The UnitOfMeasureConfig members create,
 * read, update and delete units, dimensions and unit synonyms by id, and also import, export and
 * reset the configuration. The other members look units up by symbol or synonym and convert values
 * between them. Export returns a byte array, the same shape the import methods take, and import
 * and reset return the resulting unit list.
 */
using System.ComponentModel.DataAnnotations;

using RaltaDor.IceNet.Domain.UnitOfMeasure.BusinessObjects;

using RaltaDor.IceNet.Core;
using RaltaDor.IceNet.Core.Model;

namespace RaltaDor.IceNet.Domain.UnitOfMeasure.Service
{
    /// <summary>
    /// Service definition of unit of measure.
    /// </summary>
    public partial interface IUnitOfMeasureService
    {
        byte[] UnitOfMeasureConfigExport();

        UnitOfMeasureConfigUnitInfo[] UnitOfMeasureConfigImport(byte[] fileContent);

        UnitOfMeasureConfigUnitInfo[] UnitOfMeasureConfigImportEx(UnitOfMeasureConfigImportOptionsInfo options, byte[] fileContent);

        UnitOfMeasureConfigUnitInfo[] UnitOfMeasureConfigResetData();

        void UnitOfMeasureConfigUnitAddSynonym(string id, UnitOfMeasureSynonymInfo synonymInfo);

        bool UnitOfMeasureConfigUnitCatalogSymbolExists(string catalogSymbol, string unitId);

        UnitOfMeasureConfigUnitInfo UnitOfMeasureConfigUnitCreate(UnitOfMeasureConfigUnitCreateInfo unitCreateInfo);

        void UnitOfMeasureConfigUnitDelete(string id);

        bool UnitOfMeasureConfigUnitDimensionCatalogSymbolExists(string catalogSymbol, string dimensionId);

        UnitOfMeasureConfigUnitDimensionInfo UnitOfMeasureConfigUnitDimensionCreate(UnitOfMeasureConfigUnitDimensionCreateInfo unitDimensionCreateInfo);

        void UnitOfMeasureConfigUnitDimensionDelete(string id);

        UnitOfMeasureConfigUnitDimensionInfo UnitOfMeasureConfigUnitDimensionGetInfo(string id);

        UnitOfMeasureConfigUnitDimensionInfo[] UnitOfMeasureConfigUnitDimensionGetList();

        UnitOfMeasureConfigUnitDimensionInfo UnitOfMeasureConfigUnitDimensionUpdate(UnitOfMeasureConfigUnitDimensionInfo unitDimensionUpdateInfo);

        UnitOfMeasureConfigUnitInfo UnitOfMeasureConfigUnitGetInfo(string id);

        UnitOfMeasureConfigUnitInfo[] UnitOfMeasureConfigUnitGetList();

        UnitOfMeasureSynonymInfo[] UnitOfMeasureConfigUnitGetSynonyms(string id);

        /// <summary>
        /// Removal and update find a synonym by its symbol within a unit id, while
        /// UnitOfMeasureConfigUnitAddSynonym takes a whole UnitOfMeasureSynonymInfo.
        /// </summary>
        void UnitOfMeasureConfigUnitRemoveSynonym(string id, string synonymSymbol);

        UnitOfMeasureConfigUnitInfo UnitOfMeasureConfigUnitUpdate(UnitOfMeasureConfigUnitInfo unitUpdateInfo);

        void UnitOfMeasureConfigUnitUpdateSynonym(string unitId, string synonymSymbol, UnitOfMeasureSynonymInfo synonymUpdateInfo);

        /// <summary>
        /// Takes and returns arrays of the same UnitOfMeasureConversionInfo type, so a batch of
        /// conversions goes in one call.
        /// </summary>
        UnitOfMeasureConversionInfo[] UnitOfMeasureConvertValues(UnitOfMeasureConversionInfo[] aConversionInput);

        UnitOfMeasureConversionFormulaInfo UnitOfMeasureGetConversionFormula(string sourceUnitSymbol, string targetUnitSymbol);

        /// <summary>
        /// Each lookup takes symbolOrSynonym, so either form of a unit name selects the unit.
        /// </summary>
        UnitOfMeasureUnitInfo[] UnitOfMeasureUnitGetConvertibleUnits(string symbolOrSynonym);

        UnitOfMeasureUnitInfo UnitOfMeasureUnitGetInfo(string symbolOrSynonym);

        UnitOfMeasureUnitInfo[] UnitOfMeasureUnitGetList();
    }
}
