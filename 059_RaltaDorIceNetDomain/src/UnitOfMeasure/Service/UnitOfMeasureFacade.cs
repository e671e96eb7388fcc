/*
 * Declares the data shapes the unit-of-measure service exchanges and the cached in-memory model
 * built from the database. UnitOfMeasureConfig.Load runs the dimension, unit and synonym find
 * queries against the UnitOfMeasure config folder, then links the results in that order.
 * Dimensions are indexed by id, each unit is tied to its dimension by DimensionId, and each
 * synonym is attached to its unit by UnitId. Finally every unit is indexed by its own catalog
 * symbol and by its synonyms' symbols. Unit converts values to and from its base unit with a
 * rational formula over its A to D coefficients.
 */
using System;
using System.Linq;
using System.ComponentModel;
using System.Collections.Generic;
using RaltaDor.IceNet.Domain.UnitOfMeasure.Cached;
using RaltaDor.IceNet.Domain.UnitOfMeasure.Service;
using RaltaDor.IceNet.Sdk;
using RaltaDor.IceNet.Sdk.Implementation;
using RaltaDor.IceNet.Sdk.Utils;

namespace RaltaDor.IceNet.Domain.UnitOfMeasure.Service
{
    /// <summary>
    /// Service-side view of a dimension; unlike UnitOfMeasureConfigUnitDimensionInfo, it carries no
    /// Id.
    /// </summary>
    public class UnitOfMeasureUnitDimensionInfo
    {
        public string CatalogSymbol; // string
        public string CatalogName; // string
        public string Description; // string
    }
    
    /// <summary>
    /// Service-side view of a unit with its dimension and synonyms nested inside; it has no Id or
    /// DimensionId field.
    /// </summary>
    public class UnitOfMeasureUnitInfo
    {
        public string CatalogSymbol; // string
        public string CatalogName; // string
        public string Description; // string
        public bool IsBaseUnit;
        public string BaseUnitSymbol; // string
        public double A; // float
        public double B; // float
        public double C; // float
        public double D; // float
        public bool IsHidden;
        public bool IsDefaultUnit;
        public UnitOfMeasureUnitDimensionInfo Dimension;
        public UnitOfMeasureSynonymInfo[] Synonyms; // ICArray
    }
    
    public class UnitOfMeasureSynonymInfo
    {
        public string CatalogSymbol; // string
        public string CatalogName; // string
        public string Description; // string
    }
    
    /// <summary>
    /// Carries a source and target symbol, an IsConvertible flag and four coefficients, matching
    /// the shape of Unit's A to D.
    /// </summary>
    public class UnitOfMeasureConversionFormulaInfo
    {
        public string SourceUnitSymbol; // string
        public string TargetUnitSymbol; // string
        public bool IsConvertible;
        public double A; // float
        public double B; // float
        public double C; // float
        public double D; // float
    }
    
    /// <summary>
    /// Pairs an input value with its converted value for a source and target symbol, plus an
    /// IsConvertible flag.
    /// </summary>
    public class UnitOfMeasureConversionInfo
    {
        public string SourceUnitSymbol; // string
        public string TargetUnitSymbol; // string
        public double SourceValue; // float
        public bool IsConvertible;
        public double TargetValue; // float
    }
    
    /// <summary>
    /// Input for creating a unit. The dimension is referenced by DimensionId, and there are no
    /// IsHidden or IsDefaultUnit fields.
    /// </summary>
    public class UnitOfMeasureConfigUnitCreateInfo
    {
        public string CatalogSymbol; // string
        public string CatalogName; // string
        public string Description; // string
        public bool IsBaseUnit;
        public string BaseUnitSymbol; // string
        public double A; // float
        public double B; // float
        public double C; // float
        public double D; // float
        public string DimensionId; // string
    }
    
    public class UnitOfMeasureConfigUnitDimensionCreateInfo
    {
        public string CatalogSymbol; // string
        public string CatalogName; // string
        public string Description; // string
    }
    
    public class UnitOfMeasureConfigUnitDimensionInfo
    {
        public string Id; // string
        public string CatalogSymbol; // string
        public string CatalogName; // string
        public string Description; // string
    }
    
    /// <summary>
    /// Config listing of a unit, carrying both its own Id and its DimensionId.
    /// </summary>
    public class UnitOfMeasureConfigUnitInfo
    {
        public string Id; // string
        public string CatalogSymbol; // string
        public string CatalogName; // string
        public string Description; // string
        public bool IsBaseUnit;
        public string BaseUnitSymbol; // string
        public double A; // float
        public double B; // float
        public double C; // float
        public double D; // float
        public string DimensionId; // string
        public bool IsHidden;
        public bool IsDefaultUnit;
    }
    
    public class UnitOfMeasureConfigImportOptionsInfo
    {
        [Description("Determines whether data that is not in the import content should be deleted.")]
        public bool Replace = false;
        
        [Description("Determines whether sanity checks (e.g. minimum of basic units on 'Replace = true') should be skipped.")]
        public bool SkipSanityCheck = false;
    }
}

namespace RaltaDor.IceNet.Domain.UnitOfMeasure.Cached
{
    /// <summary>
    /// Cached synonym. It keeps no link back to its unit; the unit holds it in Synonyms.
    /// </summary>
    public class Synonym
    {
        public string CatalogSymbol;
        public string CatalogName;
        public string Description;
    }

    /// <summary>
    /// Cached unit built by Load. Dimension is the object found by DimensionId, and Synonyms starts
    /// as an empty array that the synonym pass extends.
    /// </summary>
    public class Unit
    {
        public string Id;
        public string CatalogSymbol;
        public string CatalogName;
        public string Description;
        public bool IsBaseUnit;
        public string BaseUnitSymbol;
        public bool IsHidden;
        public bool IsDefaultUnit;
        public double A, B, C, D;
        public UnitDimension Dimension;
        public Synonym[] Synonyms;

        /// <summary>
        /// For a non-base unit, returns (A + B·x) / (C + D·x); when IsBaseUnit is true the
        /// coefficients are ignored and x is returned. Example: A=0, B=1000, C=1, D=0 maps 2.5 to
        /// 2500. A zero denominator, such as C = D = 0, gives Infinity or NaN under double
        /// arithmetic rather than throwing.
        /// </summary>
        public double ConvertToBaseUnit(double x)
        {
            if (this.IsBaseUnit)
            {
                return x;
            }
            else
            {
                return (this.A + (this.B * x)) / (this.C + (this.D * x));
            }
        }

        /// <summary>
        /// Algebraic inverse of ConvertToBaseUnit: solving y = (A + Bx)/(C + Dx) for x gives (C·y −
        /// A)/(B − D·y). Example with A=0, B=1000, C=1, D=0: 2500 maps back to 2.5.
        /// </summary>
        public double ConvertFromBaseUnit(double y)
        {
            if (this.IsBaseUnit)
            {
                return y;
            }
            else
            {
                return (((this.C * y) - this.A) / (this.B - (this.D * y)));
            }
        }
    }

    public class UnitDimension
    {
        public string Id;
        public string CatalogSymbol;
        public string CatalogName;
        public string Description;
    }

    /// <summary>
    /// Holds the loaded units and dimensions in lists kept in load order, and in dictionaries keyed
    /// by id or symbol. Only the lists and the symbol dictionaries are exposed.
    /// </summary>
    public class UnitOfMeasureConfig : RepositoryConfigBase<UnitOfMeasureConfig>
    {
        protected static readonly Core.Runtime.ILogger s_pLog = LoggingUtils.GetLogger("ic.dm.um");

        private List<Unit> m_units = new List<Unit>();
        /// <summary>
        /// Keys mix unit catalog symbols and synonym symbols; on a clash, the later assignment in
        /// Load wins.
        /// </summary>
        private Dictionary<string, Unit> m_unitsBySymbolOrSynonym = new Dictionary<string, Unit>();

        private Dictionary<string, Unit> m_unitsById = new Dictionary<string, Unit>();

        private List<UnitDimension> m_dimensions = new List<UnitDimension>();
        private Dictionary<string, UnitDimension> m_dimensionBySymbol = new Dictionary<string, UnitDimension>();

        private Dictionary<string, UnitDimension> m_dimensionById = new Dictionary<string, UnitDimension>();

        /// <summary>
        /// These properties return the fields themselves, so callers see the live collections, and
        /// through IDictionary can add or remove entries.
        /// </summary>
        public IEnumerable<Unit> Units => m_units;
        public IDictionary<string, Unit> UnitsBySymbolOrSynonym => m_unitsBySymbolOrSynonym;

        public IEnumerable<UnitDimension> Dimensions => m_dimensions;
        public IDictionary<string, UnitDimension> DimensionsBySymbol => m_dimensionBySymbol;

        /// <summary>
        /// Returns with nothing added when the folder key is not found or the repository is not an
        /// IDatabaseRepository. The collections are appended to here, not cleared first.
        /// </summary>
        protected override void Load(Core.Model.IRepository pRepository)
        {
            // Try to get root folder for UoM
            if (!pRepository.TryGetFolderByKey("Config.IceNet.UnitOfMeasure", out Core.Model.IFolder pUnitsFolder))
            {
                return;
            }

            Core.Database.IDatabaseRepository pRepo = pRepository as Core.Database.IDatabaseRepository;
            if (pRepo != null)
            {
                s_pLog.Debug("Loading UoM data...");
                
                // All three queries run before any linking starts, each searching from the config
                // folder's id with maxResults 0.
                var dims = new BusinessObjects.Queries.FindAllDimensionsQuery(pRepo).Execute(pUnitsFolder.Id, 0);
                var units = new BusinessObjects.Queries.FindAllUnitsQuery(pRepo).Execute(pUnitsFolder.Id, 0);
                var synonyms = new BusinessObjects.Queries.FindAllSynonymsQuery(pRepo).Execute(pUnitsFolder.Id, 0);

                foreach (var dim in dims)
                {
                    var dimension = new UnitDimension
                    {
                        Id = dim.Id,
                        CatalogSymbol = dim.CatalogSymbol,
                        CatalogName = dim.CatalogName,
                        Description = dim.Description
                    };

                    this.m_dimensions.Add(dimension);
                    // The indexer overwrites, so if two dimensions share a symbol, both stay in
                    // the list but only the later one is found by symbol.
                    this.m_dimensionBySymbol[dim.CatalogSymbol] = dimension;
                    this.m_dimensionById[dim.Id] = dimension;

                    s_pLog.Debug("-> Dimension: " + dimension.Id + " | " + dimension.CatalogSymbol + " | " + dimension.CatalogName);
                }

                foreach (var unit in units)
                {
                    // Dimensions must be loaded first, because this lookup is what links a unit to
                    // its dimension; a DimensionId matching no loaded dimension leads to the
                    // configuration error call.
                    if (!this.m_dimensionById.TryGetValue(unit.DimensionId, out UnitDimension pDimension))
                    {
                        ExceptionUtils.ThrowConfigurationError(null, "Unit [CatalogSymbol=" + unit.CatalogSymbol + "] w/o dimension [ID=" + unit.DimensionId + "].");
                    }

                    Unit pUnit = new Unit
                    {
                        Id = unit.Id,
                        CatalogSymbol = unit.CatalogSymbol,
                        CatalogName = unit.CatalogName,
                        Description = unit.Description,
                        IsBaseUnit = unit.IsBaseUnit,
                        BaseUnitSymbol = unit.BaseUnitSymbol,
                        A = unit.A,
                        B = unit.B,
                        C = unit.C,
                        D = unit.D,
                        Dimension = pDimension,
                        IsHidden = unit.IsHidden,
                        IsDefaultUnit = unit.IsDefaultUnit,
                        Synonyms = new Synonym[0]
                    };

                    this.m_units.Add(pUnit);

                    // Units are indexed by id so that the synonym pass can find the unit each
                    // synonym belongs to.
                    this.m_unitsById[unit.Id] = pUnit;

                    s_pLog.Debug("-> Unit: " + pUnit.Id + " | " + pUnit.CatalogSymbol + " | " + pUnit.CatalogName + " | " + pUnit.BaseUnitSymbol + " | " + pDimension.CatalogSymbol);
                }

                foreach (var synonym in synonyms)
                {
                    if (!this.m_unitsById.TryGetValue(synonym.UnitId, out Unit unit))
                    {
                        ExceptionUtils.ThrowConfigurationError(null, "Synonym w/o unit.");
                    }

                    Synonym pSynonym = new Synonym
                    {
                        CatalogSymbol = synonym.CatalogSymbol,
                        CatalogName = synonym.CatalogName,
                        Description = synonym.Description
                    };

                    // Append plus ToArray builds a new array on each call, keeping synonyms in
                    // query order.
                    unit.Synonyms = unit.Synonyms.Append(pSynonym).ToArray();

                    s_pLog.Debug("-> Synonym: " + pSynonym.CatalogSymbol + " -> " + unit.CatalogSymbol);
                }

                // Built last so that synonyms are already attached. Each unit's own symbol is
                // written before its synonyms, and units are visited in load order, so a symbol
                // claimed twice maps to whichever unit wrote it last. Example: if unit X has
                // synonym "m" and a later unit's CatalogSymbol is "m", then "m" resolves to the
                // later unit.
                foreach (Unit unit in this.m_units)
                {
                    this.m_unitsBySymbolOrSynonym[unit.CatalogSymbol] = unit;

                    foreach (Synonym pSynonym in unit.Synonyms)
                    {
                        this.m_unitsBySymbolOrSynonym[pSynonym.CatalogSymbol] = unit;
                    }
                }
            }
        }
    }
}
