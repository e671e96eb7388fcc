/*
 * Imports a unit-of-measure catalog of dimensions, units and synonyms from a gzipped XML data
 * stream into a repository's "Config.IceNet.UnitOfMeasure" folder, exports such a folder back to
 * XML, and converts values between units. An import first loads the stream into a temporary
 * in-process repository built from the embedded model, and validates it there for empty or
 * duplicate symbols. It then checks it against what the configuration folder already holds,
 * optionally deletes existing entries the import does not contain, and finally creates or updates
 * folder objects matched by CatalogSymbol. Conversion resolves both symbols through a
 * UnitOfMeasureConfig and only succeeds when the two units are the same, or are linked through a
 * shared base unit symbol.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Xml;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Runtime;
using RaltaDor.IceNet.Core.Xml;
using RaltaDor.IceNet.Domain.Development;
using RaltaDor.IceNet.Domain.UnitOfMeasure.BusinessObjects;
using RaltaDor.IceNet.Domain.UnitOfMeasure.BusinessObjects.Queries;
using RaltaDor.IceNet.Domain.UnitOfMeasure.Cached;
using RaltaDor.IceNet.Sdk;
using RaltaDor.IceNet.Sdk.Implementation;
using RaltaDor.IceNet.Sdk.Utils;
using RaltaDor.IceNet.Sdk.Xml;

namespace RaltaDor.IceNet.Domain.UnitOfMeasure
{
	public static class UnitOfMeasureUtils
	{
		private static readonly ILogger _logger = LoggingUtils.GetLogger("ic.dm.um");

		public static IUnit[] ImportStandardData(IDatabaseRepository pRepository, IFolder pTargetFolder)
		{
			// Default: Big catalog

			string sIceDataResourceName = "RaltaDor.IceNet.Domain.UnitOfMeasure.ModelXml.IceNet.UnitOfMeasure.icedata.gz";

			// Debug option: Small catalog

			string? sOption;
			// The same debug setting is read again before the completeness check, so that check is
			// skipped whenever the small catalog is configured.
			if ((DevelopmentConfig.Settings.TryGetDebugSetting("IceNet.UnitOfMeasure.InstallSmallCatalog", out sOption)
				&& String.Equals(sOption, "true")))
				sIceDataResourceName = "RaltaDor.IceNet.Domain.UnitOfMeasure.ModelXml.IceNet.UnitOfMeasure.small.icedata.gz";

			// The catalog is read from a manifest resource embedded in this assembly.
			return ImportStandardData(pRepository, pTargetFolder, typeof(UnitOfMeasureUtils).Assembly, sIceDataResourceName);
		}

		private static IUnit[] ImportStandardData(IDatabaseRepository pRepository, IFolder pTargetFolder, System.Reflection.Assembly pAssembly, string pResourceName)
		{
			IUnit[] a_importedUnits = null;

			// Both streams are disposed when the import returns or throws.
			using (Stream s = pAssembly.GetManifestResourceStream(pResourceName))
				using (GZipStream zs = new GZipStream(s, CompressionMode.Decompress))
				{
					// Standard data always replaces: existing units and dimensions whose symbols
					// are not in the catalog are destroyed.
					a_importedUnits = ImportUnits(pRepository, pTargetFolder, zs, true);
				}

			return a_importedUnits;
		}

		public static IUnit[] ImportUnits(IDatabaseRepository pRepository, IFolder pTargetFolder, Stream pIceDataStream, bool replaceData, bool skipSanityCheck = false)
		{
			// Create local temp repository and import ice unit data...

			IInProcRepositoryFactory _temporarySdkFactory = IceNetSdk.GetInProcRepositoryFactory();
			// The assembly is added to the factory before the repository is created from it, so
			// the repository it produces has this assembly in its implementation list.
			_temporarySdkFactory.ImplAssemblies.Add(typeof(UnitOfMeasureUtils).Assembly);
			IRepository temporaryRepository = _temporarySdkFactory.CreateRepository();

			// Import model...

			XmlDocument modelXml = ReflectionUtils.GetXmlResource(typeof(UnitOfMeasureUtils).Assembly, "RaltaDor.IceNet.Domain.UnitOfMeasure.ModelXml.IceNet.UnitOfMeasure.icemodel");
			// The model must be applied before the data import, because the data refers to the
			// unit, dimension and synonym types the model defines.
			XmlFactory.CreateModelUpdater(temporaryRepository).UpdateModel(modelXml.DocumentElement["Model"]);

			// Import objects...

			IXmlDataImporter importer = XmlFactory.CreateDataImporter(temporaryRepository);

			// The stream must hold a root element with a Data descendant. The reader is left
			// positioned on that Data element for the importer.
			XmlReader importReader = XmlReader.Create(pIceDataStream);
			if (!importReader.IsStartElement())
				throw new ApplicationException("XML error: no start tag found");
			if (!importReader.ReadToDescendant("Data"))
				throw new ApplicationException("XML error: Data tag missing");

			importer.DisableTruncateWarnings = true;
			importer.Import(importReader, temporaryRepository.RootFolder);

			// Check for duplicates...

			HashSet<string> tmpUnitDimensionSymbols = new HashSet<string>();
			HashSet<string> tmpUnitSymbols = new HashSet<string>();
			Dictionary<string, string> tmpSynonymSymbols = new Dictionary<string, string>();

			// Dimension symbols must be non-empty and unique within the imported data, or the
			// import is aborted before the target repository is touched.
			foreach (IUnitDimension tmpUnitDimension in temporaryRepository.RootFolder.Get<IUnitDimension>("IceNet.UnitOfMeasure.UnitDimension", true, 0))
			{
				if (String.IsNullOrEmpty(tmpUnitDimension.CatalogSymbol))
					throw new ApplicationException("UnitOfMeasure import error: Dimension must not have empty CatalogSymbol attribute.");

				if (tmpUnitDimensionSymbols.Contains(tmpUnitDimension.CatalogSymbol))
					throw new ApplicationException(string.Format("UnitOfMeasure import error: Dimension [CatalogSymbol={0}] is a duplicate.", tmpUnitDimension.CatalogSymbol));

				tmpUnitDimensionSymbols.Add(tmpUnitDimension.CatalogSymbol);
			}

			// Unit symbols and synonym symbols share one namespace. For example, if unit "m" has
			// synonym "metre", a later unit or synonym "metre" throws, and so does a later synonym
			// "m".
			foreach (IUnit tmpUnit in temporaryRepository.RootFolder.Get<IUnit>("IceNet.UnitOfMeasure.Unit", true, 0))
			{
				if (String.IsNullOrEmpty(tmpUnit.CatalogSymbol))
					throw new ApplicationException("UnitOfMeasure import error: Unit must not have empty CatalogSymbol attribute.");

				if (tmpUnitSymbols.Contains(tmpUnit.CatalogSymbol) || tmpSynonymSymbols.ContainsKey(tmpUnit.CatalogSymbol))
					throw new ApplicationException(string.Format("UnitOfMeasure import error: Unit [CatalogSymbol={0}] is a duplicate.", tmpUnit.CatalogSymbol));

				tmpUnitSymbols.Add(tmpUnit.CatalogSymbol);

				foreach (IRelationship tmpUnitSynonymLink in tmpUnit.GetRelationships("IceNet.UnitOfMeasure.UnitSynonyms", RelDirection.Forward))
				{
					string? tmpSynonymCatalogSymbol;
					// A synonym relationship without a CatalogSymbol value aborts the import.
					if (!tmpUnitSynonymLink.TryGetAttrValue("CatalogSymbol", out tmpSynonymCatalogSymbol))
						throw new ApplicationException("UnitOfMeasure import error: Synonym must not have empty CatalogSymbol attribute.");

					if (tmpUnitSymbols.Contains(tmpSynonymCatalogSymbol) || tmpSynonymSymbols.ContainsKey(tmpSynonymCatalogSymbol))
						throw new ApplicationException(string.Format("UnitOfMeasure import error: Synonym [CatalogSymbol={0}] is a duplicate.", tmpSynonymCatalogSymbol));

					// Each synonym is mapped to the symbol of the unit that owns it; the merge
					// check against existing synonyms compares that owner.
					tmpSynonymSymbols.Add(tmpSynonymCatalogSymbol, tmpUnit.CatalogSymbol);
				}

				// Every unit needs a dimension, because the copy step looks up its dimension's Id
				// in the dimension map and would fail without one.
				if (tmpUnit.UnitDimension == null)
					throw new ApplicationException(string.Format("UnitOfMeasure import error: Unit [CatalogSymbol={0}] must be related to a UnitDimension.", tmpUnit.CatalogSymbol));
			}

			// Check for duplicates between imported data and configuration folder...

			IFolder configFolder = pRepository.GetFolderByKey("Config.IceNet.UnitOfMeasure");
			FindAllDimensionsQueryResult[] tmpExistingUnitDimensions = new FindAllDimensionsQuery(pRepository).Execute(configFolder.Id, 0);
			FindAllUnitsQueryResult[] tmpExistingUnits = new FindAllUnitsQuery(pRepository).Execute(configFolder.Id, 0);
			FindAllSynonymsQueryResult[] tmpExistingUnitSynonyms = new FindAllSynonymsQuery(pRepository).Execute(configFolder.Id, 0);

			// These cross-checks only run when merging, since a replacing import may remove
			// conflicting existing entries instead.
			if (!replaceData)
			{
				foreach (FindAllUnitsQueryResult existingUnit in tmpExistingUnits)
				{
					if (tmpSynonymSymbols.ContainsKey(existingUnit.CatalogSymbol))
						throw new ApplicationException(string.Format("UnitOfMeasure import error: Synonym [CatalogSymbol={0}] is a duplicate to an existing Unit.", existingUnit.CatalogSymbol));
				}

				// Assumes every existing synonym's UnitId is among the existing units; otherwise
				// the indexer on the next lines throws KeyNotFoundException.
				Dictionary<string, FindAllUnitsQueryResult> tmpExistingUnitsById = tmpExistingUnits.ToDictionary(x => x.Id);
				foreach (FindAllSynonymsQueryResult existingUnitSynonym in tmpExistingUnitSynonyms)
				{
					if (tmpUnitSymbols.Contains(existingUnitSynonym.CatalogSymbol))
						throw new ApplicationException(string.Format("UnitOfMeasure import error: Unit [CatalogSymbol={0}] is a duplicate to an existing synonym.", existingUnitSynonym.CatalogSymbol));

					string? tmpExistingSynonymBaseUnitCatalogSymbol;
					// An imported synonym may repeat an existing one only when both belong to the
					// same unit symbol, e.g. "metre" under "m" in both places passes, but "metre"
					// under "km" throws.
					if (tmpSynonymSymbols.TryGetValue(existingUnitSynonym.CatalogSymbol, out tmpExistingSynonymBaseUnitCatalogSymbol)
						&& (tmpExistingSynonymBaseUnitCatalogSymbol != tmpExistingUnitsById[existingUnitSynonym.UnitId].CatalogSymbol))
						throw new ApplicationException(string.Format("UnitOfMeasure import error: Synonym [CatalogSymbol={0}] is a duplicate to an existing synonym.", existingUnitSynonym.CatalogSymbol));
				}
			}

			string? sOption;
			if (replaceData 
				&& !skipSanityCheck
				&& !(DevelopmentConfig.Settings.TryGetDebugSetting("IceNet.UnitOfMeasure.InstallSmallCatalog", out sOption) && String.Equals(sOption, "true")))
			{
				// sanity check for completeness...
				IUnit[] sourceUnits = temporaryRepository.RootFolder.Get<IUnit>("IceNet.UnitOfMeasure.Unit", true, 0).ToArray();
				// A replacing import of the full catalog must contain units "s" and "m". A file
				// without them is rejected before any existing unit is deleted.
				if (!sourceUnits.Any(x => x.CatalogSymbol == "s")
					|| !sourceUnits.Any(x => x.CatalogSymbol == "m"))
					throw new ApplicationException("UnitOfMeasure import error: Replacing unit data requires a minimum of basic units to be imported.");
			}

			// Import into configuration folder both dimensions and units...

			Dictionary<string, IUnitDimension> tmpUnitDimensionIdMap = new Dictionary<string, IUnitDimension>();

			IObjType tmpUnitDimensionType = pRepository.GetObjTypeByName("IceNet.UnitOfMeasure.UnitDimension");
			IObjType tmpUnitType = pRepository.GetObjTypeByName("IceNet.UnitOfMeasure.Unit");

			IRelType tmpUnitSynonymsRelType = pRepository.GetRelTypeByName("IceNet.UnitOfMeasure.UnitSynonyms");

			// Query results carry only Id and CatalogSymbol, so they are joined by Id with the
			// loaded folder objects to build symbol-keyed maps. If two existing objects share a
			// symbol, the later one wins.
			IUnitDimension[] allSourceUnitDimensions = configFolder.Get<IUnitDimension>("IceNet.UnitOfMeasure.UnitDimension", true, 0);
			IUnit[] allSourceUnits = configFolder.Get<IUnit>("IceNet.UnitOfMeasure.Unit", true, 0);

			IDictionary<string, IUnitDimension> allSourceUnitDimensionsById = allSourceUnitDimensions.ToDictionary(x => x.Id);
			IDictionary<string, IUnit> allSourceUnitsById = allSourceUnits.ToDictionary(x => x.Id);
			IDictionary<string, IUnitDimension> tmpUnitDimensionsBySymbol = new Dictionary<string, IUnitDimension>();
			IDictionary<string, IUnit> tmpUnitsBySymbol = new Dictionary<string, IUnit>();
			foreach (FindAllDimensionsQueryResult existingUnitDimension in tmpExistingUnitDimensions)
				tmpUnitDimensionsBySymbol[existingUnitDimension.CatalogSymbol] = allSourceUnitDimensionsById[existingUnitDimension.Id];
			foreach (FindAllUnitsQueryResult existingUnit in tmpExistingUnits)
				tmpUnitsBySymbol[existingUnit.CatalogSymbol] = allSourceUnitsById[existingUnit.Id];

			if (replaceData)
			{
				// Starts from a copy of all existing units and removes every imported symbol; what
				// remains are units missing from the import.
				Dictionary<string, IUnit> tmpNonImportedUnitsToDelete = new Dictionary<string, IUnit>(tmpUnitsBySymbol);

				foreach (IUnit tmpImportedUnit in temporaryRepository.RootFolder.Get<IUnit>("IceNet.UnitOfMeasure.Unit", true, 0))
					tmpNonImportedUnitsToDelete.Remove(tmpImportedUnit.CatalogSymbol);

				Dictionary<string, IUnitDimension> tmpNonImportedUnitDimensionToDelete = new Dictionary<string, IUnitDimension>(tmpUnitDimensionsBySymbol);

				foreach (IUnitDimension tmpImportedUnitDimension in temporaryRepository.RootFolder.Get<IUnitDimension>("IceNet.UnitOfMeasure.UnitDimension", true, 0))
					tmpNonImportedUnitDimensionToDelete.Remove(tmpImportedUnitDimension.CatalogSymbol);

				// Stale units are destroyed before stale dimensions.
				foreach (KeyValuePair<string, IUnit> tmpNonImportedUnit in tmpNonImportedUnitsToDelete)
				{
					_logger.DebugFormat("Deleting Unit [ID={0}] [CatalogSymbol={1}]...", tmpNonImportedUnit.Value.Id, tmpNonImportedUnit.Key);

					tmpUnitsBySymbol.Remove(tmpNonImportedUnit.Key);

					tmpNonImportedUnit.Value.Destroy();
				}

				foreach (KeyValuePair<string, IUnitDimension> tmpNonImportedUnitDimension in tmpNonImportedUnitDimensionToDelete)
				{
					_logger.DebugFormat("Deleting Dimension [ID={0}] [CatalogSymbol={1}]...", tmpNonImportedUnitDimension.Value.Id, tmpNonImportedUnitDimension.Key);

					tmpUnitDimensionsBySymbol.Remove(tmpNonImportedUnitDimension.Key);

					tmpNonImportedUnitDimension.Value.Destroy();
				}
			}

			foreach (IUnitDimension tmpImportedUnitDimension in temporaryRepository.RootFolder.Get<IUnitDimension>("IceNet.UnitOfMeasure.UnitDimension", true, 0))
			{
				IUnitDimension? dbUnitDimension = null;

				// Looks for an existing dimension with the same CatalogSymbol in the configuration
				// folder. The FirstOrDefault filter keeps only exact string matches from the query
				// result.
				IObject[] dbUnitDimensionReferenceList = ModelUtils.GetObjectsWithAttributeValue(pRepository, tmpUnitDimensionType, isInherited: false, range: Core.Database.Query.FindRange.Folder,
					pFolder: configFolder, pAttrDef: tmpUnitDimensionType.GetAttrDefByName("CatalogSymbol"), attrValue: tmpImportedUnitDimension.CatalogSymbol, maxResults: 0);
				if ((dbUnitDimension = dbUnitDimensionReferenceList.Select(x => x.Cast<IUnitDimension>()).FirstOrDefault(x => x.CatalogSymbol == tmpImportedUnitDimension.CatalogSymbol)) == null)
				{
					_logger.DebugFormat("Creating Dimension [CatalogSymbol={0}]...", tmpImportedUnitDimension.CatalogSymbol);
					// The "symbol (catalog name)" name given at creation is immediately
					// overwritten by the imported Name below.
					dbUnitDimension = tmpUnitDimensionType.Create<IUnitDimension>(configFolder, tmpImportedUnitDimension.CatalogSymbol + " (" + tmpImportedUnitDimension.CatalogName + ")", tmpImportedUnitDimension.Description);
				}

				dbUnitDimension.Name = tmpImportedUnitDimension.Name;
				dbUnitDimension.Description = tmpImportedUnitDimension.Description;
				dbUnitDimension.CatalogSymbol = tmpImportedUnitDimension.CatalogSymbol;
				dbUnitDimension.CatalogName = tmpImportedUnitDimension.CatalogName;

				// Keys are Ids in the temporary repository, which differ from Ids in the target.
				// The unit loop uses this map to translate each imported unit's dimension into the
				// target dimension.
				tmpUnitDimensionIdMap[tmpImportedUnitDimension.Id] = dbUnitDimension;
			}

			List<IUnit> a_resultUnits = new List<IUnit>();

			foreach (IUnit tmpImportedUnit in temporaryRepository.RootFolder.Get<IUnit>("IceNet.UnitOfMeasure.Unit", true, 0))
			{
				IUnit? dbUnit = null;

				IObject[] dbUnitReferenceList = ModelUtils.GetObjectsWithAttributeValue(pRepository, tmpUnitType, isInherited: false, range: Core.Database.Query.FindRange.Folder,
					pFolder: configFolder, pAttrDef: tmpUnitType.GetAttrDefByName("CatalogSymbol"), attrValue: tmpImportedUnit.CatalogSymbol, maxResults: 0);
				// Units are matched the same way as dimensions; an existing unit is updated in
				// place, so its Id is kept.
				if ((dbUnit = dbUnitReferenceList.Select(x => x.Cast<IUnit>()).FirstOrDefault(x => x.CatalogSymbol == tmpImportedUnit.CatalogSymbol)) == null)
				{
					_logger.DebugFormat("Creating Unit [CatalogSymbol={0}]...", tmpImportedUnit.CatalogSymbol);
					dbUnit = tmpUnitType.Create<IUnit>(configFolder, tmpImportedUnit.CatalogSymbol + " (" + tmpImportedUnit.CatalogName + ")", tmpImportedUnit.Description);
				}

				dbUnit.Name = tmpImportedUnit.Name;
				dbUnit.Description = tmpImportedUnit.Description;
				dbUnit.CatalogSymbol = tmpImportedUnit.CatalogSymbol;
				dbUnit.CatalogName = tmpImportedUnit.CatalogName;
				dbUnit.IsBaseUnit = tmpImportedUnit.IsBaseUnit;
				dbUnit.BaseUnitSymbol = tmpImportedUnit.BaseUnitSymbol;
				// A, B, C and D are the conversion coefficients used by TryGetConversionFormula
				// and TryConvertValue.
				dbUnit.A = tmpImportedUnit.A;
				dbUnit.B = tmpImportedUnit.B;
				dbUnit.C = tmpImportedUnit.C;
				dbUnit.D = tmpImportedUnit.D;
				dbUnit.IsHidden = tmpImportedUnit.IsHidden;

				// Must happen before the next step, which reads the dimension relationship on the
				// target unit to copy its IsDefaultUnit flag.
				dbUnit.UnitDimension = tmpUnitDimensionIdMap[tmpImportedUnit.UnitDimension.Id];

				IRelationship importedUnitDimensionLink = tmpImportedUnit.GetSingleRelationship("IceNet.UnitOfMeasure.UnitDimension", RelDirection.Forward);
				dbUnit.GetSingleRelationship("IceNet.UnitOfMeasure.UnitDimension", RelDirection.Forward).SetAttrValue("IsDefaultUnit", importedUnitDimensionLink.GetAttrValue("IsDefaultUnit"));

				IRelationship[] importedUnitSynonyms = tmpImportedUnit.GetRelationships("IceNet.UnitOfMeasure.UnitSynonyms", RelDirection.Forward);
				IRelationship[] existingUnitSynonyms = dbUnit.GetRelationships("IceNet.UnitOfMeasure.UnitSynonyms", RelDirection.Forward);
				// Synonyms are keyed by CatalogSymbol. ToDictionary throws if one unit holds two
				// synonym relationships with the same symbol.
				Dictionary<string, IRelationship> importedUnitSynonymsAsDictionary = importedUnitSynonyms.ToDictionary(x => (string)x.GetAttrValue("CatalogSymbol"));
				Dictionary<string, IRelationship> existingUnitSynonymsAsDictionary = existingUnitSynonyms.ToDictionary(x => (string)x.GetAttrValue("CatalogSymbol"));

				if (replaceData)
				{
					// Enumerates a copy so entries can be removed from the dictionary inside the
					// loop. Only replacing imports delete synonyms; merging imports keep extra
					// ones.
					foreach (IRelationship existingUnitSynonym in existingUnitSynonymsAsDictionary.Values.ToList())
					{
						string tmpSynonymSymbol = (string)existingUnitSynonym.GetAttrValue("CatalogSymbol");
						if (!importedUnitSynonymsAsDictionary.ContainsKey(tmpSynonymSymbol))
						{
							_logger.DebugFormat("Deleting Synonym [ID={0}] [CatalogSymbol={1}]...", existingUnitSynonymsAsDictionary[tmpSynonymSymbol].Id, tmpSynonymSymbol);

							existingUnitSynonymsAsDictionary[tmpSynonymSymbol].Destroy();
							existingUnitSynonymsAsDictionary.Remove(tmpSynonymSymbol);
						}
					}
				}

				foreach (KeyValuePair<string, IRelationship> importedUnitSynonym in importedUnitSynonymsAsDictionary)
				{
					IRelationship? dbUnitSynonymLink;
					if (!existingUnitSynonymsAsDictionary.TryGetValue(importedUnitSynonym.Key, out dbUnitSynonymLink))
					{
						_logger.DebugFormat("Creating Synonym [CatalogSymbol={0}]...", importedUnitSynonym.Key);

						// A synonym is a relationship from the unit to itself with an empty name,
						// carrying its symbol and name as attributes.
						dbUnitSynonymLink = tmpUnitSynonymsRelType.CreateRelationship(dbUnit, dbUnit, "");
					}

					dbUnitSynonymLink.Description = importedUnitSynonym.Value.Description;
					dbUnitSynonymLink.SetAttrValue("CatalogSymbol", importedUnitSynonym.Value.GetAttrValue("CatalogSymbol"));
					dbUnitSynonymLink.SetAttrValue("CatalogName", importedUnitSynonym.Value.GetAttrValue("CatalogName"));
				}

				// Returns the target-repository units in the order they were read from the
				// temporary repository.
				a_resultUnits.Add(dbUnit);
			}

			// The temporary repository is simply dropped here; nothing is copied back into it.
			return a_resultUnits.ToArray();
		}

		/// <summary>
		/// Wraps the exported objects in a D5 element. Every object in the folder must be a unit
		/// dimension or a unit. One of any other type throws before anything is exported, though
		/// the start element has already been written.
		/// </summary>
		public static void ExportUnits(IRepository pRepository, IFolder pFolder, XmlWriter xwData)
		{
			xwData.WriteStartElement("D5");

			IXmlDataExporter exporter = XmlFactory.CreateDataExporter(pRepository);
			foreach (IObject obj in pFolder.GetObjects())
			{
				if (!obj.IsOf("IceNet.UnitOfMeasure.UnitDimension")
					&& !obj.IsOf("IceNet.UnitOfMeasure.Unit"))
					throw new ApplicationException(string.Format("UnitOfMeasureUtils.ExportUnits error: Object of type [Name={0}] must not be contained in UoM configuration folder.", obj.ObjType.Name));

				exporter.Objects.Add(obj);
			}
			// All collected objects are exported in one call after the type check has passed for
			// every object.
			exporter.Export(xwData);

			xwData.WriteEndElement();
		}

		/// <summary>
		/// Resolves a unit by its CatalogSymbol or any synonym. An unknown string throws, so the
		/// Try methods below throw rather than return false for unknown symbols.
		/// </summary>
		public static Unit GetUnitBySymbolOrSynonym(UnitOfMeasureConfig pConfig, string symbolOrSynonym)
		{
			Unit? result;
			if (!pConfig.UnitsBySymbolOrSynonym.TryGetValue(symbolOrSynonym, out result))
				throw new ApplicationException(string.Format("Unit [CatalogSymbol/Synonym={0}] not found.", symbolOrSynonym));

			return result;
		}

		public static bool TryGetConversionFormula(IDatabaseRepository pRepository, string sourceUnitSymbol, string targetUnitSymbol, out double A, out double B, out double C, out double D)
		{
			// Uses the UnitOfMeasureConfig held for this repository.
			return TryGetConversionFormula(RepositoryConfigBase<UnitOfMeasureConfig>.Settings[pRepository],
				sourceUnitSymbol, targetUnitSymbol, out A, out B, out C, out D);
		}

		public static bool TryGetConversionFormula(UnitOfMeasureConfig pConfig, string sourceUnitSymbol, string targetUnitSymbol, out double A, out double B, out double C, out double D)
		{
			Unit sourceUnit = GetUnitBySymbolOrSynonym(pConfig, sourceUnitSymbol);
			Unit targetUnit = GetUnitBySymbolOrSynonym(pConfig, targetUnitSymbol);

			// Defaults (0, 1, 1, 0) are returned on failure and for identical units. Read as y =
			// (A + B*x) / (C + D*x), they give y = x.
			bool result = false;

			A = 0;
			B = 1;
			C = 1;
			D = 0;

			if (sourceUnit.Id == targetUnit.Id)
			{
				result = true;
			}
			else if (sourceUnit.IsBaseUnit)
			{
				// Base to derived: negating A and D and swapping B and C inverts the (A + B*x) /
				// (C + D*x) form. For km with (0, 1000, 1, 0), m to km gives (0, 1, 1000, 0), i.e.
				// y = x / 1000.
				if (targetUnit.BaseUnitSymbol == sourceUnit.CatalogSymbol)
				{
					result = true;
					A = -targetUnit.A;
					B = targetUnit.C;
					C = targetUnit.B;
					D = -targetUnit.D;
				}
			}
			else if (targetUnit.IsBaseUnit)
			{
				// Derived to base: the source unit's own coefficients already express the
				// conversion.
				if (sourceUnit.BaseUnitSymbol == targetUnit.CatalogSymbol)
				{
					result = true;
					A = sourceUnit.A;
					B = sourceUnit.B;
					C = sourceUnit.C;
					D = sourceUnit.D;
				}
			}
			else if (sourceUnit.BaseUnitSymbol == targetUnit.BaseUnitSymbol)
			{
				result = true;
				A = sourceUnit.C * targetUnit.A - sourceUnit.A * targetUnit.C;
				B = sourceUnit.D * targetUnit.A - sourceUnit.B * targetUnit.C;
				C = sourceUnit.A * targetUnit.D - sourceUnit.C * targetUnit.B;
				D = sourceUnit.B * targetUnit.D - sourceUnit.D * targetUnit.B;
			}

			// Returns false when one side is a base unit the other is not derived from, when both
			// are different base units, or when the base symbols differ.
			return result;
		}

		public static bool TryConvertValue(IRepository pRepository, string sourceUnit, double sourceValue, string targetUnit, out double targetValue)
		{
			// Resolves the per-repository config, then delegates to the overload below.
			UnitOfMeasureConfig pConfig = RepositoryConfigBase<UnitOfMeasureConfig>.Settings[pRepository];
			return TryConvertValue(pConfig, sourceUnit, sourceValue, targetUnit, out targetValue);
		}

		/// <summary>
		/// Uses the same case selection as TryGetConversionFormula, but applies each unit's
		/// conversion methods instead of returning coefficients.
		/// </summary>
		public static bool TryConvertValue(UnitOfMeasureConfig pConfig, string sourceUnitSymbol, double sourceValue, string targetUnitSymbol, out double targetValue)
		{
			Unit sourceUnit = GetUnitBySymbolOrSynonym(pConfig, sourceUnitSymbol);
			Unit targetUnit = GetUnitBySymbolOrSynonym(pConfig, targetUnitSymbol);

			bool result = false;

			// On failure, targetValue stays 0 and the method returns false.
			targetValue = 0;

			if (sourceUnit.Id == targetUnit.Id)
			{
				result = true;
				targetValue = sourceValue;
			}
			else if (sourceUnit.IsBaseUnit)
			{
				if (targetUnit.BaseUnitSymbol == sourceUnit.CatalogSymbol)
				{
					result = true;
					targetValue = targetUnit.ConvertFromBaseUnit(sourceValue);
				}
			}
			else if (targetUnit.IsBaseUnit)
			{
				if (sourceUnit.BaseUnitSymbol == targetUnit.CatalogSymbol)
				{
					result = true;
					targetValue = sourceUnit.ConvertToBaseUnit(sourceValue);
				}
			}
			else if (sourceUnit.BaseUnitSymbol == targetUnit.BaseUnitSymbol)
			{
				result = true;
				// Converts through the shared base unit: first source to base, then base to
				// target.
				targetValue = targetUnit.ConvertFromBaseUnit(sourceUnit.ConvertToBaseUnit(sourceValue));
			}

			return result;
		}
	}
}
