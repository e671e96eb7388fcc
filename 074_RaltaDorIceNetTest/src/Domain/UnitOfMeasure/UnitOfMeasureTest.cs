/*
 * Exercises the unit-of-measure domain against a database-backed repository through NUnit. SetUp
 * imports the unit model and standard units into a keyed folder and gives the gauss unit a second
 * spelling as a synonym; each test then reads or changes that data. Most tests work through a
 * UnitOfMeasureService obtained from TestServiceAdapter, while CacheTest, ConversionFormulaTest,
 * CustomDataTest and ExportTest use the config cache or UnitOfMeasureUtils directly. Tests that
 * change units call ConfigUtils.DiscardConfigCache before later lookups so those lookups see the
 * changes. Results go to the log and the console through the WriteLine helpers, with asserts only
 * where a specific outcome or exception is expected.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using NUnit.Framework;
using RaltaDor.IceNet.Core;
using RaltaDor.IceNet.Core.Database.Query;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Database.Sql;
using RaltaDor.IceNet.Domain;
using RaltaDor.IceNet.Domain.UnitOfMeasure;
using RaltaDor.IceNet.Domain.UnitOfMeasure.Cached;
using RaltaDor.IceNet.Domain.UnitOfMeasure.Service;
using RaltaDor.IceNet.Sdk.Implementation;
using RaltaDor.IceNet.Sdk.Test;
using RaltaDor.IceNet.Sdk.Utils;
using RaltaDor.IceNet.Test.Base.Database;
using DatabaseTestBase = RaltaDor.IceNet.Test.Base.Database.DatabaseTestBase;

namespace RaltaDor.IceNet.Test.Domain.UnitOfMeasure
{
    /// <summary>
    /// The Database category lets NUnit runners include or exclude these tests as a group.
    /// </summary>
    [TestFixture, Category("Database")]
    public class UnitOfMeasureTest : DatabaseTestBase
    {
#region Constructors

        /// <summary>
        /// Runs once per fixture instance, before any SetUp, so the added name is already in the
        /// base class list when the first test starts.
        /// </summary>
        public UnitOfMeasureTest() : base()
        {
            BOAssemblyNames.Add("RaltaDor.IceNet.Domain");
        }

#endregion

#region Inherits from DatabaseTestBase

        /// <summary>
        /// Runs before every test, so each test starts from the same imported model, standard units
        /// and gauss synonym.
        /// </summary>
        [SetUp]
        protected void SetUp()
        {
            // All setup steps share one transaction, so the model import, folder creation,
            // standard data and synonym are committed or dropped together.
            Repository.ExecuteTransaction(
                delegate
                {
                    // The model must be imported first, because the object and relationship types
                    // looked up by name further down come from it.
                    this.ImportModel(typeof(UnitOfMeasureUtils).Assembly
                       , "RaltaDor.IceNet.Domain.UnitOfMeasure.ModelXml.IceNet.UnitOfMeasure.icemodel");

                    // Create folder and dump code units
                    IFolder uomFolder = Repository.RootFolder.CreateChild("UoM", "");
                    // Other tests find this folder only through this key (CustomDataTest,
                    // ExportTest), so the key string must stay in step with those lookups.
                    uomFolder.AddKey("Config.IceNet.UnitOfMeasure");
                    UnitOfMeasureUtils.ImportStandardData(Repository, uomFolder);

                    // Create test data
                    IObjType uomUnitType = Repository.GetObjTypeByName("IceNet.UnitOfMeasure.Unit");
                    // Searches only the UoM folder for units whose CatalogSymbol is "gauss",
                    // asking for at most one result; indexing with [0] makes SetUp fail if the
                    // standard data has no such unit.
                    IObject gaussUnit = ModelUtils.GetObjectsWithAttributeValue(Repository, uomUnitType
                        , false, FindRange.Folder, uomFolder, uomUnitType.GetAttrDefByName("CatalogSymbol")
                        , "gauss", 1)[0];
                    // The relationship points from the gauss unit to itself; the attributes set on
                    // it supply the alternate symbol and name, which ServiceTest later resolves
                    // with "Gauß".
                    IRelationship gaussSpelling = Repository.GetRelTypeByName("IceNet.UnitOfMeasure.UnitSynonyms")
                        .CreateRelationship(gaussUnit, gaussUnit, "Different spelling.");
                    gaussSpelling.SetAttrValue("CatalogSymbol", "Gauß");
                    gaussSpelling.SetAttrValue("CatalogName", "Gauß");

                    // Runs after all data changes inside the transaction, so the config cache is
                    // discarded and the next read rebuilds it with the new folder and synonym.
                    ConfigUtils.UpdatedConfig(Repository);
                    ConfigUtils.DiscardConfigCache();
                });
        }

#endregion

#region Test methods

        /// <summary>
        /// Prints every key of the cached lookup with the unit it resolves to, so a synonym key
        /// such as the one added in SetUp can be checked against its target unit.
        /// </summary>
        [Test]
        public void CacheTest()
        {
            // The settings are indexed by repository, so this reads the unit config that belongs
            // to the test database.
            UnitOfMeasureConfig lUoMCache = RepositoryConfigBase<UnitOfMeasureConfig>.Settings[Repository];
            foreach (string lUnitSymbol in lUoMCache.UnitsBySymbolOrSynonym.Keys)
            {
                // Looks the unit up again by the same key rather than enumerating key/value pairs;
                // this adds a lookup per entry but gives the same unit.
                Unit lUnit = lUoMCache.UnitsBySymbolOrSynonym[lUnitSymbol];
                WriteLine("Unit: " + lUnitSymbol + " -> " + lUnit.Id + "|" + lUnit.CatalogSymbol + "|" + lUnit.Dimension.CatalogSymbol);
            }
        }

        /// <summary>
        /// Lists units before and after resetting the configuration, then resolves the gauss unit
        /// by its catalog symbol and by the synonym added in SetUp.
        /// </summary>
        [Test]
        public void ServiceTest()
        {
            UnitOfMeasureService lService = TestServiceAdapter<UnitOfMeasureService>.Instance(this);
            foreach (UnitOfMeasureUnitInfo lUnitInfo in lService.UnitOfMeasureUnitGetList())
            {
                WriteLine("UnitInfo: " + lUnitInfo.CatalogSymbol + " -> " + lUnitInfo.Dimension.CatalogSymbol);
            }

            // Each item returned here is written out as a unit touched by the reset.
            foreach (UnitOfMeasureConfigUnitInfo lConfigUnitInfo in lService.UnitOfMeasureConfigResetData())
            {
                WriteLine("Resetted Unit: " + lConfigUnitInfo.CatalogSymbol);
            }

            // Listing again after the reset lets the output before and after be compared.
            foreach (UnitOfMeasureUnitInfo lUnitInfo in lService.UnitOfMeasureUnitGetList())
            {
                WriteLine("UnitInfo: " + lUnitInfo.CatalogSymbol + " -> " + lUnitInfo.Dimension.CatalogSymbol);
            }

            UnitOfMeasureUnitInfo lUnitInfo1 = lService.UnitOfMeasureUnitGetInfo("gauss");
            WriteLine("Found UnitInfo: " + lUnitInfo1.CatalogSymbol + " -> "
                + lUnitInfo1.Dimension.CatalogSymbol + " : " + lUnitInfo1.Description);
            // "Gauß" is the synonym created in SetUp, so this lookup only succeeds if synonyms are
            // resolved as well as catalog symbols.
            UnitOfMeasureUnitInfo lUnitInfo2 = lService.UnitOfMeasureUnitGetInfo("Gauß");
            WriteLine("Found UnitInfo: " + lUnitInfo2.CatalogSymbol + " -> "
                + lUnitInfo2.Dimension.CatalogSymbol + " : " + lUnitInfo2.Description);

            // Lists the units that the synonym's unit can be converted to, with the number of
            // synonyms each has.
            foreach (UnitOfMeasureUnitInfo lUnitInfo in lService.UnitOfMeasureUnitGetConvertibleUnits("Gauß"))
            {
                WriteLine($"Compatible UnitInfo: {lUnitInfo.CatalogSymbol} -> {lUnitInfo.Dimension.CatalogSymbol} [{lUnitInfo.Synonyms.Length}]");
            }
        }

        /// <summary>
        /// Calls the formula lookup directly and computes each target value itself, while
        /// ServiceConversionTest sends the same pairs through the service.
        /// </summary>
        [Test]
        public void ConversionFormulaTest()
        {
            // The returned service is not used; the call is kept for whatever the adapter sets up
            // for this test instance.
            TestServiceAdapter<UnitOfMeasureService>.Instance(this);
            // The pairs cover a decimal scale step, an imperial-to-metric step, a pair of
            // different quantities (m/s to km), a power conversion and temperatures in both
            // directions, whose scales have an offset as well as a factor.
            foreach (UnitOfMeasureConversionInfo lConversionInfo
                in new[]
                {
                    new UnitOfMeasureConversionInfo {SourceUnitSymbol = "mm", SourceValue = 1, TargetUnitSymbol = "dm"},
                    new UnitOfMeasureConversionInfo {SourceUnitSymbol = "mi", SourceValue = 1, TargetUnitSymbol = "km"},
                    new UnitOfMeasureConversionInfo {SourceUnitSymbol = "m/s", SourceValue = 1, TargetUnitSymbol = "km"},
                    new UnitOfMeasureConversionInfo {SourceUnitSymbol = "hp", SourceValue = 100, TargetUnitSymbol = "kW"},
                    new UnitOfMeasureConversionInfo {SourceUnitSymbol = "degC", SourceValue = 100, TargetUnitSymbol = "degF"},
                    new UnitOfMeasureConversionInfo{SourceUnitSymbol = "degF", SourceValue = 100, TargetUnitSymbol = "degC"}
                }
            )
            {
                // The four outputs describe a ratio of two linear terms in the source value, which
                // is enough for both scale factors and offset scales such as temperatures.
                double lConvInterceptDivident, lConvMultiplyDivident, lConvInterceptDivisor, lConvMultiplyDivisor;
                // Whether the pair can be converted is stored in the info object and printed next
                // to the value.
                lConversionInfo.IsConvertible = UnitOfMeasureUtils.TryGetConversionFormula(Repository,
                    lConversionInfo.SourceUnitSymbol, lConversionInfo.TargetUnitSymbol,
                    out lConvInterceptDivident, out lConvMultiplyDivident,
                    out lConvInterceptDivisor, out lConvMultiplyDivisor);
                // Target = (a + b·x) / (c + d·x); for example, coefficients a=32, b=1.8, c=1, d=0
                // with x=100 give (32 + 180) / 1 = 212. The value is computed whatever
                // IsConvertible says.
                lConversionInfo.TargetValue = (lConvInterceptDivident + lConvMultiplyDivident * lConversionInfo.SourceValue)
                    / (lConvInterceptDivisor + lConvMultiplyDivisor * lConversionInfo.SourceValue);
                WriteLine(string.Format("Conversion: {0} {1} -> {2} -> {3} {4}",
                    lConversionInfo.SourceValue, lConversionInfo.SourceUnitSymbol, lConversionInfo.IsConvertible,
                    lConversionInfo.TargetValue, lConversionInfo.TargetUnitSymbol));
            }
        }

        /// <summary>
        /// Sends the same six pairs as ConversionFormulaTest to the service in one call, so the two
        /// outputs can be compared line by line.
        /// </summary>
        [Test]
        public void ServiceConversionTest()
        {
            UnitOfMeasureService lService = TestServiceAdapter<UnitOfMeasureService>.Instance(this);
            UnitOfMeasureConversionInfo[] lConversionInfos
                = new[]
                    {
                        new UnitOfMeasureConversionInfo {SourceUnitSymbol = "mm", SourceValue = 1, TargetUnitSymbol = "dm"},
                        new UnitOfMeasureConversionInfo {SourceUnitSymbol = "mi", SourceValue = 1, TargetUnitSymbol = "km"},
                        new UnitOfMeasureConversionInfo {SourceUnitSymbol = "m/s", SourceValue = 1, TargetUnitSymbol = "km"},
                        new UnitOfMeasureConversionInfo {SourceUnitSymbol = "hp", SourceValue = 100, TargetUnitSymbol = "kW"},
                        new UnitOfMeasureConversionInfo {SourceUnitSymbol = "degC", SourceValue = 100, TargetUnitSymbol = "degF"},
                        new UnitOfMeasureConversionInfo{SourceUnitSymbol = "degF", SourceValue = 100, TargetUnitSymbol = "degC"}
                    };

                // The service returns an array that replaces the local one; the loop below prints
                // what came back, not the input objects.
                lConversionInfos = lService.UnitOfMeasureConvertValues(lConversionInfos);

            foreach (UnitOfMeasureConversionInfo lConversionInfo in lConversionInfos)
            {
                WriteLine(string.Format("Conversion: {0} {1} -> {2} -> {3} {4}",
                    lConversionInfo.SourceValue, lConversionInfo.SourceUnitSymbol, lConversionInfo.IsConvertible,
                    lConversionInfo.TargetValue, lConversionInfo.TargetUnitSymbol));
            }
        }

        /// <summary>
        /// Walks the whole unit configuration cycle through the service: create, synonyms, update,
        /// symbol checks, delete and import, with asserts on each rejected case.
        /// </summary>
        [Test]
        public void ServiceConfigTest()
        {
            UnitOfMeasureService lService = TestServiceAdapter<UnitOfMeasureService>.Instance(this);
            // First throws if no dimension has the symbol "dimensionless", so the test needs that
            // dimension in the standard data.
            UnitOfMeasureConfigUnitDimensionInfo lDimension = lService.UnitOfMeasureConfigUnitDimensionGetList()
                .First(dimension => dimension.CatalogSymbol == "dimensionless");

            // The new unit is a base unit in the dimensionless dimension; its id is kept because
            // the delete attempt further down needs it.
            string lCustomUnitId = lService.UnitOfMeasureConfigUnitCreate(
                new UnitOfMeasureConfigUnitCreateInfo
                {
                    CatalogSymbol = "alex", CatalogName = "Alex", Description = "One dimensionless Alex. Noting to see here, move along.",
                    IsBaseUnit = true, DimensionId = lDimension.Id
                }).Id;
            // Despite its name, this variable holds the standard "hp" unit, not the "alex" unit
            // just created.
            UnitOfMeasureConfigUnitInfo lCustomUnit = 
                lService.UnitOfMeasureConfigUnitGetList().Where(unit => unit.CatalogSymbol == "hp").First();
            UnitOfMeasureSynonymInfo lUnitSynonym
                = new UnitOfMeasureSynonymInfo { CatalogSymbol = "PS", CatalogName = "Pferdest\u00e4rke", Description = "" };
            // Adds the synonym "PS" to the hp unit; the same info object is then changed and sent
            // again as an update.
            lService.UnitOfMeasureConfigUnitAddSynonym(lCustomUnit.Id, lUnitSynonym);
            lUnitSynonym.Description = "Die Pferdest\u00e4rke ist eine Ma\u00dfeinheit des Technischen Einheitensystems f\u00fcr die Gr\u00f6\u00dfe Leistung.";
            // The second argument is the synonym's current symbol and picks which synonym of the
            // unit is updated; the info object carries the new values.
            lService.UnitOfMeasureConfigUnitUpdateSynonym(lCustomUnit.Id, lUnitSynonym.CatalogSymbol, lUnitSynonym);
            Assert.Throws(typeof(ApplicationException), () => lService.UnitOfMeasureConfigUnitUpdateSynonym(lCustomUnit.Id, "nix", lUnitSynonym));        // Symbol of synonym doesn't exist.
            Assert.Throws(typeof(ModelException), () => lService.UnitOfMeasureConfigUnitUpdateSynonym("NonExistingId", lUnitSynonym.CatalogSymbol, lUnitSynonym)); // This fails because Unit ID doesn't exist.
            // Changing the symbol to "m" sets up the clash checked on the next line, where "PS"
            // still names the synonym being updated.
            lUnitSynonym.CatalogSymbol = "m";
            Assert.Throws(typeof(ApplicationException), () => lService.UnitOfMeasureConfigUnitUpdateSynonym(lCustomUnit.Id, "PS", lUnitSynonym));           // Unit symbol (to be) is already in use.

            // Copies every field of the hp unit except the description and IsBaseUnit, so the
            // update changes only those two.
            UnitOfMeasureConfigUnitInfo lCustomUnitUpdated = new UnitOfMeasureConfigUnitInfo
            {
                Id = lCustomUnit.Id, CatalogName = lCustomUnit.CatalogName, CatalogSymbol = lCustomUnit.CatalogSymbol,
                Description = "this is an updated description", IsBaseUnit = false,
                BaseUnitSymbol = lCustomUnit.BaseUnitSymbol, DimensionId = lCustomUnit.DimensionId,
                A = lCustomUnit.A, B = lCustomUnit.B, C = lCustomUnit.C, D = lCustomUnit.D
            };
            lService.UnitOfMeasureConfigUnitUpdate(lCustomUnitUpdated);
            // The same object is reused: after the rejected update below it is sent again with
            // "alex" as its base unit.
            lCustomUnitUpdated.BaseUnitSymbol = "thisIsNoBaseUnit";
            Assert.Throws(typeof(ApplicationException), () => lService.UnitOfMeasureConfigUnitUpdate(lCustomUnitUpdated));       // Invalid base unit symbol.

            // Without discarding the cache, the lookups below could miss the new unit "alex" and
            // the synonym "PS".
            ConfigUtils.DiscardConfigCache();       // to update unit of measure from cache
            UnitOfMeasureUnitInfo lCustomUnitInfo = lService.UnitOfMeasureUnitGetInfo("alex");
            WriteLine("Found UnitInfo: " + lCustomUnitInfo.CatalogSymbol + " -> "
                + lCustomUnitInfo.Dimension.CatalogSymbol + " : " + lCustomUnitInfo.Description);
            UnitOfMeasureUnitInfo lSynonymInfo = lService.UnitOfMeasureUnitGetInfo("PS");
            WriteLine("Found UnitInfo: " + lSynonymInfo.CatalogSymbol + " -> "
                + lSynonymInfo.Dimension.CatalogSymbol + " : " + lSynonymInfo.Description);

            // The second argument excludes a unit id from the check, so "PS" counts as taken
            // overall but not when the unit that owns it is excluded; an unknown symbol is
            // reported as free.
            Assert.True(lService.UnitOfMeasureConfigUnitCatalogSymbolExists("PS", null));
            Assert.False(lService.UnitOfMeasureConfigUnitCatalogSymbolExists("PS", lCustomUnit.Id));
            Assert.False(lService.UnitOfMeasureConfigUnitCatalogSymbolExists("jklö", null));

            // Making hp depend on "alex" as its base unit is what makes the next delete of "alex"
            // fail.
            lCustomUnitUpdated.BaseUnitSymbol = "alex";
            lCustomUnitUpdated.IsBaseUnit = false;
            lService.UnitOfMeasureConfigUnitUpdate(lCustomUnitUpdated);
            Assert.Throws(typeof(ApplicationException), () => lService.UnitOfMeasureConfigUnitDelete(lCustomUnitId));   // Unit of measure is in use as base unit.
            // Deleting hp first removes the reference to "alex"; the test does not delete "alex"
            // afterwards.
            lService.UnitOfMeasureConfigUnitDelete(lCustomUnitUpdated.Id);

            ConfigUtils.DiscardConfigCache();       // to update unit of measure from cache
            // After the cache is discarded, looking up hp by its symbol must throw because the
            // unit is gone.
            Assert.Throws(typeof(ApplicationException), () => lService.UnitOfMeasureUnitGetInfo(lCustomUnitUpdated.CatalogSymbol));        // Unit of measure was deleted.

            // The resource is loaded by name from this test assembly's namespace, so the file must
            // be embedded next to this class.
            byte[] lCustomUnitData = ReflectionUtils.GetBinaryResource(GetType().Assembly, GetType().Namespace + ".CustomUnits.icedata");
            // Imports with default options and prints the symbols of the units the service reports
            // as created or updated.
            UnitOfMeasureConfigUnitInfo[] lAffectedUnits
                = lService.UnitOfMeasureConfigImportEx(new UnitOfMeasureConfigImportOptionsInfo(), lCustomUnitData);
            WriteLine($"Created/updated {lAffectedUnits.Length} units: {string.Join(", ", lAffectedUnits.Select(unit => unit.CatalogSymbol).ToArray())} ");
        }

        /// <summary>
        /// Imports the same embedded unit file twice, changing only the last flag between the two
        /// runs, each in its own transaction.
        /// </summary>
        [Test]
        public void CustomDataTest()
        {
            IFolder lUoMFolder = Repository.GetFolderByKey("Config.IceNet.UnitOfMeasure");

            // A new MemoryStream is built for each import, because the first import reads the
            // stream to its end.
            using (Stream lStream = new MemoryStream(ReflectionUtils.GetBinaryResource(
                GetType().Assembly, GetType().Namespace + ".CustomUnits.icedata")))
            {
                Repository.ExecuteTransaction(delegate
                {
                    UnitOfMeasureUtils.ImportUnits(Repository, lUoMFolder, lStream, false, false);
                    // Runs inside the transaction after the import, matching the order used in
                    // SetUp.
                    ConfigUtils.UpdatedConfig(Repository);
                    ConfigUtils.DiscardConfigCache();
                });
            }

            using (Stream lStream = new MemoryStream(ReflectionUtils.GetBinaryResource(
                GetType().Assembly, GetType().Namespace + ".CustomUnits.icedata")))
            {
                Repository.ExecuteTransaction(delegate
                {
                    UnitOfMeasureUtils.ImportUnits(Repository, lUoMFolder, lStream, false, true);
                    ConfigUtils.UpdatedConfig(Repository);
                    ConfigUtils.DiscardConfigCache();
                });
            }
        }

        [Test]
        public void DefaultUnitTest()
        {
            UnitOfMeasureService lService = TestServiceAdapter<UnitOfMeasureService>.Instance(this);
            UnitOfMeasureConfigUnitInfo[] lConfigUnitInfos = lService.UnitOfMeasureConfigUnitGetList();
            UnitOfMeasureConfigUnitInfo lConfigUnitInfoM = lConfigUnitInfos.Where(unit => unit.CatalogSymbol == "m").First();
            UnitOfMeasureConfigUnitInfo lConfigUnitInfoMM = lConfigUnitInfos.Where(unit => unit.CatalogSymbol == "mm").First();
            lConfigUnitInfoM.IsDefaultUnit = true;
            lConfigUnitInfoMM.IsDefaultUnit = true;
            lService.UnitOfMeasureConfigUnitUpdate(lConfigUnitInfoM);
            lService.UnitOfMeasureConfigUnitUpdate(lConfigUnitInfoMM);
            ConfigUtils.DiscardConfigCache();

            UnitOfMeasureUnitInfo lUnitInfoM = lService.UnitOfMeasureUnitGetInfo("m");
            UnitOfMeasureUnitInfo lUnitInfoMM = lService.UnitOfMeasureUnitGetInfo("mm");

            Assert.IsFalse(lUnitInfoM.IsDefaultUnit);
            Assert.IsTrue(lUnitInfoMM.IsDefaultUnit);
        }

        /// <summary>
        /// Exports the keyed unit folder as indented XML and prints it.
        /// </summary>
        [Test]
        public void ExportTest()
        {
            StringBuilder lOut = new StringBuilder();
            using (StringWriter lWriter = new StringWriter(lOut))
            {
                XmlWriterSettings lSettings = new XmlWriterSettings();
                lSettings.Indent = true;
                // The XmlWriter is disposed before lOut is read, which flushes any buffered XML
                // into the StringBuilder; reading inside the using block could give cut-off
                // output.
                using (XmlWriter lXmlWriter = XmlWriter.Create(lWriter, lSettings))
                {
                    UnitOfMeasureUtils.ExportUnits(Repository, Repository.GetFolderByKey("Config.IceNet.UnitOfMeasure"),
                        lXmlWriter);
                }
            }
            WriteLine(lOut.ToString());
        }

        /// <summary>
        /// Takes two exports (before and after adding the "blubb" dimension, unit and synonym) and
        /// re-imports them with Replace on and off; each Single call fails the test unless exactly
        /// one unit with that symbol exists.
        /// </summary>
        [Test]
        public void ImportTest()
        {
            UnitOfMeasureService uomService = TestServiceAdapter<UnitOfMeasureService>.Instance(this);
            // This export is taken before the "blubb" data exists, while iceBin2 below includes
            // it.
            byte[] iceBin1 = uomService.UnitOfMeasureConfigExport();
            string dimensionId = uomService.UnitOfMeasureConfigUnitDimensionCreate(
                new UnitOfMeasureConfigUnitDimensionCreateInfo { CatalogSymbol = "blubb", CatalogName = "blubb", Description = "" }).Id;
            string unitId = uomService.UnitOfMeasureConfigUnitCreate(
                new UnitOfMeasureConfigUnitCreateInfo
                {
                    CatalogSymbol = "blubb", CatalogName = "blubb", Description = "",
                    IsBaseUnit = true, DimensionId = dimensionId
                })
                .Id;
            uomService.UnitOfMeasureConfigUnitAddSynonym(unitId, new UnitOfMeasureSynonymInfo { CatalogSymbol = "blubb-s", CatalogName = "blubb-s", Description = "" });
            byte[] iceBin2 = uomService.UnitOfMeasureConfigExport();

            // add_install standard units
            uomService.UnitOfMeasureConfigImportEx(new UnitOfMeasureConfigImportOptionsInfo { Replace = true }, iceBin1);

            // import units, add practically duplicate unit, unit exists
            uomService.UnitOfMeasureConfigImportEx(new UnitOfMeasureConfigImportOptionsInfo { Replace = false }, iceBin1);

            // import units, replace unit
            UnitOfMeasureConfigUnitInfo gaussUnitInfo1 = uomService.UnitOfMeasureConfigUnitGetList().Where(unit => unit.CatalogSymbol == "gauss").Single();
            // Deleting gauss before the Replace import checks that the import puts the unit back,
            // and the Single call below fails if it does not come back exactly once.
            uomService.UnitOfMeasureConfigUnitDelete(gaussUnitInfo1.Id);
            uomService.UnitOfMeasureConfigImportEx(new UnitOfMeasureConfigImportOptionsInfo { Replace = true }, iceBin1);

            // import units, update unit
            UnitOfMeasureConfigUnitInfo gaussUnitInfo2 = uomService.UnitOfMeasureConfigUnitGetList().Where(unit => unit.CatalogSymbol == "gauss").Single();
            // Re-importing the same data without Replace must not add a second gauss, or the
            // Single call on the next line throws.
            uomService.UnitOfMeasureConfigImportEx(new UnitOfMeasureConfigImportOptionsInfo { Replace = false }, iceBin1);        // should do nothing
            UnitOfMeasureConfigUnitInfo gaussUnitInfo3 = uomService.UnitOfMeasureConfigUnitGetList().Where(unit => unit.CatalogSymbol == "gauss").Single();
            // The Single call on the next line fails unless exactly one "blubb" unit exists after
            // this import.
            uomService.UnitOfMeasureConfigImportEx(new UnitOfMeasureConfigImportOptionsInfo { Replace = true }, iceBin2);         // should update 'blubb'
            uomService.UnitOfMeasureConfigUnitGetList().Where(unit => unit.CatalogSymbol == "blubb").Single();

            // import units, replace default unit
            byte[] iceBinCustom = ReflectionUtils.GetBinaryResource(typeof(UnitOfMeasureTest).Assembly, typeof(UnitOfMeasureTest).Namespace + ".ImportUnits.icedata");
            uomService.UnitOfMeasureConfigImportEx(new UnitOfMeasureConfigImportOptionsInfo { Replace = false }, iceBinCustom);

            // import units, replace default unit twice
            uomService.UnitOfMeasureConfigImportEx(new UnitOfMeasureConfigImportOptionsInfo { Replace = false }, iceBinCustom);

            // import units, remove synonym
            UnitOfMeasureConfigUnitInfo mluUnitInfo = uomService.UnitOfMeasureConfigUnitGetList().Where(unit => unit.CatalogSymbol == "mlu").Single();
            // Removing the "MLU" synonym before the Replace import exercises importing a unit
            // whose synonyms differ from the stored ones.
            uomService.UnitOfMeasureConfigUnitRemoveSynonym(mluUnitInfo.Id, "MLU");
            uomService.UnitOfMeasureConfigImportEx(new UnitOfMeasureConfigImportOptionsInfo { Replace = true }, iceBinCustom);
        }

        /// <summary>
        /// The first import, without Replace, must throw ApplicationException for the duplicate
        /// catalog symbol; the second, with Replace, must complete without an exception for the
        /// test to pass.
        /// </summary>
        [Test]
        public void ImportTest_DuplicateUnit()
        {
            UnitOfMeasureService uomService = TestServiceAdapter<UnitOfMeasureService>.Instance(this);

            // import units with duplicate catalog symbol
            byte[] iceBinCustom = ReflectionUtils.GetBinaryResource(typeof(UnitOfMeasureTest).Assembly, typeof(UnitOfMeasureTest).Namespace + ".ImportUnits_DupUnit.icedata");
            Assert.Throws<ApplicationException>(delegate
            {
                // The catch only logs the message; the bare throw rethrows the same exception, so
                // Assert.Throws still sees its exact type.
                try
                {
                    uomService.UnitOfMeasureConfigImportEx(new UnitOfMeasureConfigImportOptionsInfo { Replace = false }, iceBinCustom);
                }
                catch (Exception exceptionArg)
                {
                    WriteLine(exceptionArg.Message);
                    throw;
                }
            });
            uomService.UnitOfMeasureConfigImportEx(new UnitOfMeasureConfigImportOptionsInfo { Replace = true }, iceBinCustom);
        }

        /// <summary>
        /// Same pattern as the duplicate-unit test, using a data file with a duplicated synonym:
        /// rejected without Replace, accepted with it.
        /// </summary>
        [Test]
        public void ImportTest_DuplicateSynonym()
        {
            UnitOfMeasureService uomService = TestServiceAdapter<UnitOfMeasureService>.Instance(this);

            // import units with duplicate catalog symbol
            byte[] iceBinCustom = ReflectionUtils.GetBinaryResource(typeof(UnitOfMeasureTest).Assembly, typeof(UnitOfMeasureTest).Namespace + ".ImportUnits_DupSyn.icedata");
            Assert.Throws<ApplicationException>(delegate
            {
                try
                {
                    uomService.UnitOfMeasureConfigImportEx(new UnitOfMeasureConfigImportOptionsInfo { Replace = false }, iceBinCustom);
                }
                catch (Exception exceptionArg)
                {
                    WriteLine(exceptionArg.Message);
                    throw;
                }
            });
            uomService.UnitOfMeasureConfigImportEx(new UnitOfMeasureConfigImportOptionsInfo { Replace = true }, iceBinCustom);
        }
#endregion

#region helpers

        /// <summary>
        /// Formats through the logger and through string.Format for the console; a format string
        /// with unmatched braces or missing arguments makes the console call throw.
        /// </summary>
        protected static void WriteLine(string format, params object[] arg)
        {
            s_pLog.InfoFormat(format, arg);
            Console.WriteLine(string.Format(format, arg));
        }

        /// <summary>
        /// Calls that pass a single string resolve to this overload rather than the params one, so
        /// braces in unit names or messages are printed as they are and never read as format items.
        /// </summary>
        protected static void WriteLine(string message)
        {
            s_pLog.Info(message);
            Console.WriteLine(message);
        }
#endregion
    }
}
