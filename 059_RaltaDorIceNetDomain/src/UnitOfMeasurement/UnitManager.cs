/*
 * Converts numeric values between units of measurement, and maps attribute values of objects and
 * relationships between stored base units and configured application units. Two process-wide
 * caches back it: a unit catalog keyed by symbol, which links each derived unit to its base unit,
 * and lists of attribute unit entries per object type and per relationship type. Each cache is
 * loaded from a repository folder and reloaded when that folder's ChangedOn is later than the
 * timestamp stored at the last load. The attribute load needs the catalog, so it loads the catalog
 * first. Public methods take the shared lock, make sure the caches are current, then read them.
 */
using System;
using System.Collections.Generic;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Sdk.Implementation;
using RaltaDor.IceNet.Sdk.Utils;
using RaltaDor.IceNet.Domain.UnitOfMeasurement.BusinessObjects.Queries;

namespace RaltaDor.IceNet.Domain.UnitOfMeasurement
{
    /// <summary>
    /// Instances hold only the repository, the folder keys and per-instance check flags; all cached
    /// data lives in static fields shared by every instance.
    /// </summary>
    public class UnitManager
    {
        /// <summary>
        /// Guards the static caches and timestamps; each public lookup and conversion loads and
        /// reads them under this lock.
        /// </summary>
        private static object s_pUnitsSyncObject = new object();


        /// <summary>
        /// Takes both folder keys from the UoM settings stored for this repository, and throws
        /// unless the configured source type is Objects.
        /// </summary>
        public UnitManager(IDatabaseRepository pRepository)
        {
            m_pRepository = pRepository;
            if (RepositoryConfigBase<UnitOfMeasurementConfig>.Settings[m_pRepository].SourceType == UnitOfMeasurementConfig.UomSourceType.Objects)
            {
                m_unitFolderKey = RepositoryConfigBase<UnitOfMeasurementConfig>.Settings[m_pRepository].FolderKeyUnits;
                m_attributeFolderKey = RepositoryConfigBase<UnitOfMeasurementConfig>.Settings[m_pRepository].FolderKeyAttributes;
            }
            else
            {
                throw new ApplicationException("UnitOfMeasurement error in config settings. Source type must be \"Objects\" to use this constructor.");
            }
        }
        /// <summary>
        /// Uses the given folder keys directly without reading the settings, so no source type
        /// check takes place.
        /// </summary>
        public UnitManager(IDatabaseRepository pRepository, string unitFolderKey, string attributeFolderKey)
        {
            m_pRepository = pRepository;
            m_unitFolderKey = unitFolderKey;
            m_attributeFolderKey = attributeFolderKey;
        }

        /// <summary>
        /// Returns the symbols of the derived units linked to the given symbol. Only base units
        /// carry ConversionUnits, so a derived or unknown symbol gives an empty list, never null.
        /// Example: base m with derived km and cm gives km and cm, in the order they were linked.
        /// </summary>
        public List<string> GetPossibleConversionUnits(string unitSymbol)
        {
            List<string> possibleConversionUnits = new List<string>();
            lock (s_pUnitsSyncObject)
            {
                ProvideUnitCatalog();
                UnitDefinitionCacheEntry unit;
                if (s_dcUnits.TryGetValue(unitSymbol, out unit))
                {
                    if (unit.ConversionUnits != null)
                    {
                        foreach (UnitDefinitionCacheEntry conversionUnit in unit.ConversionUnits)
                        {
                            possibleConversionUnits.Add(conversionUnit.UnitSymbol);
                        }
                    }
                }
            }

            return possibleConversionUnits;
        }
        /// <summary>
        /// Converts through the shared base unit: the source value goes into the base unit, then
        /// from the base unit into the target. Equal symbols return the value unchanged, but both
        /// symbols must still exist in the catalog or an exception is thrown.
        /// </summary>
        public double ConvertValue(string sourceUnitSymbol, double sourceValue, string targetUnitSymbol)
        {
            double value = 0.0;
            UnitDefinitionCacheEntry sourceUnit = null;
            UnitDefinitionCacheEntry targetUnit = null;

            // Only the lookups run under the lock; the entries that were found are used for
            // conversion after the lock is released.
            lock (s_pUnitsSyncObject)
            {
                ProvideUnitCatalog();

                s_dcUnits.TryGetValue(sourceUnitSymbol, out sourceUnit);
                s_dcUnits.TryGetValue(targetUnitSymbol, out targetUnit);
            }
            if (sourceUnit == null)
            {
                throw new ApplicationException("Unit symbol [" + sourceUnitSymbol + "] not found in UoM configuration.");
            }
            if (targetUnit == null)
            {
                throw new ApplicationException("Unit symbol [" + targetUnitSymbol + "] not found in UoM configuration.");
            }
            // A base unit stands for itself and a derived unit for its BaseUnitSymbol. For km
            // (base m) and cm (base m) both resolve to m and pass; km and kg (base kg) resolve
            // differently and throw.
            if (sourceUnitSymbol != targetUnitSymbol)
            {
                string sourceBaseUnitSymbol = sourceUnit.IsBaseUnit ? sourceUnitSymbol : sourceUnit.BaseUnitSymbol;
                string targetBaseUnitSymbol = targetUnit.IsBaseUnit ? targetUnitSymbol : targetUnit.BaseUnitSymbol;
                if (sourceBaseUnitSymbol != targetBaseUnitSymbol)
                {
                    throw new ApplicationException("Unit symbols [" + sourceUnitSymbol + "] and [" + targetUnitSymbol + "] are incompatible.");
                }
            }

            if (sourceUnitSymbol == targetUnitSymbol)
            {
                value = sourceValue;
            }
            else
            {
                // Example km to cm: km is derived, so km.ConvertApp2BaseUnit turns the value into
                // m, and cm.ConvertBase2AppUnit then turns that into cm. When either side is
                // itself the base unit, its step is skipped.
                double valueOfBaseUnit = sourceValue;
                if (!sourceUnit.IsBaseUnit)
                {
                    valueOfBaseUnit = sourceUnit.ConvertApp2BaseUnit(sourceValue);
                }
                value = valueOfBaseUnit;
                if (!targetUnit.IsBaseUnit)
                {
                    value = targetUnit.ConvertBase2AppUnit(valueOfBaseUnit);
                }
            }

            return value;
        }

        /// <summary>
        /// Maps the attribute definition Ids of the object type to their unit entries, including
        /// entries configured for its supertypes. The dictionary's initial capacity is the number
        /// of definitions returned by GetAttrDefs(true).
        /// </summary>
        public Dictionary<string, AttributeUnit> GetConversionUnits(IObjType pObjType)
        {
            Dictionary<string, AttributeUnit> dcUnits = new Dictionary<string, AttributeUnit>(pObjType.GetAttrDefs(true).Length);
            lock (s_pUnitsSyncObject)
            {
                ProvideAttributeUnits();

                CollectConversionUnitsRec(pObjType, dcUnits);
            }
            return dcUnits;
        }

        /// <summary>
        /// Handles supertypes depth first and the type itself last, so an entry configured on a
        /// more specific type overwrites a supertype's entry for the same Id. Sorting supertypes by
        /// name fixes the order among siblings, and the later name wins. A supertype reached along
        /// several paths is handled again, which only re-applies the same values.
        /// </summary>
        internal void CollectConversionUnitsRec(IObjType pObjType, Dictionary<string, AttributeUnit> dcUnits)
        {
            IObjType[] supertypes = pObjType.GetSupertypes();
            Array.Sort(supertypes, (x, y) => x.Name.CompareTo(y.Name));
            foreach (IObjType pSupertype in supertypes)
            {
                CollectConversionUnitsRec(pSupertype, dcUnits);
            }

            List<AttributeUnitCacheEntry> entries;
            if (s_dcObjAttrUnits.TryGetValue(pObjType.Name, out entries))
            {
                foreach (AttributeUnitCacheEntry entry in entries)
                {
                    // Looks for the attribute of this type that is declared on entry.DeclTypeName
                    // and has the same name; if several match, the last one wins. When nothing
                    // matches the Id stays empty and the entry is skipped.
                    string attrDefId = "";
                    foreach (IAttrDef attrDef in pObjType.GetAttrDefs(true))
                    {
                        if (attrDef.ObjType.Name == entry.DeclTypeName && attrDef.Name == entry.AttrDefName)
                        {
                            attrDefId = attrDef.Id;
                        }
                    }
                    if (!String.IsNullOrEmpty(attrDefId))
                    {
                        dcUnits[attrDefId] = entry;
                    }
                }
            }
        }

        /// <summary>
        /// Prints one console line per unit entry of the named object type; an unknown type name
        /// prints nothing.
        /// </summary>
        public void PrintObjType(string objTypeName)
        {
            lock (s_pUnitsSyncObject)
            {
                ProvideAttributeUnits();

                List<AttributeUnitCacheEntry> entries;
                if (s_dcObjAttrUnits.TryGetValue(objTypeName, out entries))
                {
                    foreach (AttributeUnitCacheEntry entry in entries)
                    {
                        // An entry with an empty or unknown symbol has ApplicationUnit null and
                        // prints an empty base symbol.
                        Console.WriteLine(objTypeName + ", " + entry.AttrDefName + ": " + (entry.ApplicationUnit != null ? entry.ApplicationUnit.BaseUnitSymbol : "") + " -> " + entry.ApplicationUnitSymbol);
                    }
                }
            }
        }

        /// <summary>
        /// Builds display values for every attribute of the object, in GetAttrValues order. A Real
        /// attribute that has a unit entry is converted from its stored base value into the
        /// application unit and tagged with that unit's symbol. Every other attribute keeps its
        /// stored value and is tagged with the Uom of its attribute type.
        /// </summary>
        public UnitAttrValue[] ConvertAttrsBase2AppUnits(IObject pObject)
        {
            Dictionary<string, AttributeUnit> dcConvUnits = GetConversionUnits(pObject.ObjType);

            AttrValue[] attrValues = pObject.GetAttrValues();
            UnitAttrValue[] res = new UnitAttrValue[attrValues.Length];
            for (int i = 0; i < attrValues.Length; i++)
            {
                res[i] = new UnitAttrValue();
                res[i].AttrDef = attrValues[i].AttrDef;
                res[i].IsValueAssigned = attrValues[i].IsValueAssigned;
                AttributeUnit conv;
                if (res[i].AttrDef.AttrType.ValueType == AttrValueType.Real && dcConvUnits.TryGetValue(res[i].AttrDef.Id, out conv))
                {
                    res[i].ApplicationUnit = conv.ApplicationUnitSymbol;
                    res[i].Value = conv.ConvertBase2AppUnit((double)attrValues[i].Value);
                }
                else
                {
                    res[i].ApplicationUnit = attrValues[i].AttrDef.AttrType.Uom;
                    res[i].Value = attrValues[i].Value;
                }
            }

            return res;
        }

        /// <summary>
        /// Reverses ConvertAttrsBase2AppUnits, turning application values back into base values in
        /// input order. A converted attribute must carry exactly its configured application unit
        /// symbol or an exception is thrown. Values built by ConvertAttrsBase2AppUnits for the same
        /// type therefore pass.
        /// </summary>
        public AttrValue[] ConvertAttrsApp2BaseUnits(IObjType pObjType, UnitAttrValue[] aAppValues)
        {
            Dictionary<string, AttributeUnit> dcConvUnits = GetConversionUnits(pObjType);

            AttrValue[] aBaseValues = new AttrValue[aAppValues.Length];
            for (int i = 0; i < aAppValues.Length; i++)
            {
                aBaseValues[i].AttrDef = aAppValues[i].AttrDef;
                aBaseValues[i].IsValueAssigned = aAppValues[i].IsValueAssigned;
                AttributeUnit conv;
                if (aAppValues[i].AttrDef.AttrType.ValueType == AttrValueType.Real && dcConvUnits.TryGetValue(aAppValues[i].AttrDef.Id, out conv))
                {
                    if (aAppValues[i].ApplicationUnit != conv.ApplicationUnitSymbol)
                    {
                        throw new ApplicationException("Attribute Unit misconfiguration for object type [" + pObjType.Name + "], attribute [" + aAppValues[i].AttrDef.Name + "]");
                    }
                    aBaseValues[i].Value = conv.ConvertApp2BaseUnit((double)aAppValues[i].Value);
                }
                else
                {
                    aBaseValues[i].Value = aAppValues[i].Value;
                }
            }

            return aBaseValues;
        }

        /// <summary>
        /// Works like the object type overload, but relationship types have no supertypes here, so
        /// only entries configured under this type name are collected.
        /// </summary>
        public Dictionary<string, AttributeUnit> GetConversionUnits(IRelType pRelType)
        {
            Dictionary<string, AttributeUnit> dcUnits = new Dictionary<string, AttributeUnit>(pRelType.GetAttrDefs().Length);
            lock (s_pUnitsSyncObject)
            {
                ProvideAttributeUnits();

                CollectConversionUnitsRec(pRelType, dcUnits);
            }
            return dcUnits;
        }

        /// <summary>
        /// Relationship entries carry no declaring type, so an attribute matches by name alone. The
        /// last matching definition wins, and entries without a match are skipped.
        /// </summary>
        internal void CollectConversionUnitsRec(IRelType pRelType, Dictionary<string, AttributeUnit> dcUnits)
        {
            List<AttributeUnitCacheEntry> entries;
            if (s_dcRelAttrUnits.TryGetValue(pRelType.Name, out entries))
            {
                foreach (AttributeUnitCacheEntry entry in entries)
                {
                    string attrDefId = "";
                    foreach (IRelAttrDef iRelAttrDef in pRelType.GetAttrDefs())
                    {
                        IAnnotationTarget attrDef = iRelAttrDef;
                        if (attrDef.Name == entry.AttrDefName)
                        {
                            attrDefId = attrDef.Id;
                        }
                    }
                    if (!String.IsNullOrEmpty(attrDefId))
                    {
                        dcUnits[attrDefId] = entry;
                    }
                }
            }
        }

        /// <summary>
        /// Console dump of the unit entries of the named relationship type, in the same format as
        /// PrintObjType.
        /// </summary>
        public void PrintRelType(string relTypeName)
        {
            lock (s_pUnitsSyncObject)
            {
                ProvideAttributeUnits();

                List<AttributeUnitCacheEntry> entries;
                if (s_dcRelAttrUnits.TryGetValue(relTypeName, out entries))
                {
                    foreach (AttributeUnitCacheEntry entry in entries)
                    {
                        Console.WriteLine(relTypeName + ", " + entry.AttrDefName + ": " + (entry.ApplicationUnit != null ? entry.ApplicationUnit.BaseUnitSymbol : "") + " -> " + entry.ApplicationUnitSymbol);
                    }
                }
            }
        }

        /// <summary>
        /// Relationship version of the object conversion: Real attributes with a unit entry go into
        /// their application unit, and all others keep their value and the attribute type's Uom.
        /// </summary>
        public UnitRelAttrValue[] ConvertAttrsBase2AppUnits(IRelationship pRelationship)
        {
            Dictionary<string, AttributeUnit> dcConvUnits = GetConversionUnits(pRelationship.RelType);

            RelAttrValue[] attrValues = pRelationship.GetAttrValues();
            UnitRelAttrValue[] res = new UnitRelAttrValue[attrValues.Length];
            for (int i = 0; i < attrValues.Length; i++)
            {
                res[i] = new UnitRelAttrValue();
                res[i].AttrDef = attrValues[i].AttrDef;
                res[i].IsValueAssigned = attrValues[i].IsValueAssigned;
                AttributeUnit conv;
                if (res[i].AttrDef.AttrType.ValueType == AttrValueType.Real && dcConvUnits.TryGetValue(res[i].AttrDef.Id, out conv))
                {
                    res[i].ApplicationUnit = conv.ApplicationUnitSymbol;
                    res[i].Value = conv.ConvertBase2AppUnit((double)attrValues[i].Value);
                }
                else
                {
                    res[i].ApplicationUnit = attrValues[i].AttrDef.AttrType.Uom;
                    res[i].Value = attrValues[i].Value;
                }
            }
            return res;
        }

        /// <summary>
        /// Relationship version of ConvertAttrsApp2BaseUnits, with the same check that every
        /// converted value carries its configured application unit symbol.
        /// </summary>
        public RelAttrValue[] ConvertAttrsApp2BaseUnits(IRelType pRelType, UnitRelAttrValue[] aAppValues)
        {
            Dictionary<string, AttributeUnit> dcConvUnits = GetConversionUnits(pRelType);

            RelAttrValue[] aBaseValues = new RelAttrValue[aAppValues.Length];
            for (int i = 0; i < aAppValues.Length; i++)
            {
                aBaseValues[i].AttrDef = aAppValues[i].AttrDef;
                aBaseValues[i].IsValueAssigned = aAppValues[i].IsValueAssigned;
                AttributeUnit conv;
                if (aAppValues[i].AttrDef.AttrType.ValueType == AttrValueType.Real && dcConvUnits.TryGetValue(aAppValues[i].AttrDef.Id, out conv))
                {
                    if (aAppValues[i].ApplicationUnit != conv.ApplicationUnitSymbol)
                    {
                        throw new ApplicationException("Attribute Unit misconfiguration for relationship type [" + pRelType.Name + "], attribute [" + aAppValues[i].AttrDef.Name + "]");
                    }
                    aBaseValues[i].Value = conv.ConvertApp2BaseUnit((double)aAppValues[i].Value);
                }
                else
                {
                    aBaseValues[i].Value = aAppValues[i].Value;
                }
            }

            return aBaseValues;
        }

        /// <summary>
        /// Checks the unit folder only on the first call for each instance. It reloads when the
        /// catalog was never loaded or the folder's ChangedOn is later than the shared timestamp.
        /// Later calls on the same instance return at once, so folder changes made after that are
        /// seen only by a new UnitManager.
        /// </summary>
        internal virtual void ProvideUnitCatalog()
        {
            if (m_isUnitCacheChecked)
            {
                return;
            }

            DateTime folderChangedOn = m_pRepository.GetFolderByKey(m_unitFolderKey).ChangedOn;
            bool isChanged = folderChangedOn > s_unitsDbTimestamp;

            // Example: with the catalog still null, it loads, and the timestamp becomes the
            // folder's ChangedOn. A second instance then finds a loaded catalog and a folder that
            // is not newer, so it keeps the cache.
            if (s_dcUnits == null | isChanged)
            {
                RetrieveUnitCatalog();
                // The timestamp and the check flag are set only after RetrieveUnitCatalog returns,
                // so a load that throws is tried again at the next check.
                s_unitsDbTimestamp = folderChangedOn;
            }

            m_isUnitCacheChecked = true;
        }

        /// <summary>
        /// Rebuilds the catalog from all unit rows in the unit folder, then links each derived unit
        /// to its base unit. Rows without a catalog symbol are ignored, and a later row with the
        /// same symbol replaces the earlier one.
        /// </summary>
        internal virtual void RetrieveUnitCatalog()
        {
            string unitFolderId = m_pRepository.GetFolderByKey(m_unitFolderKey).Id;
            GetAllUnitsQuery q = new GetAllUnitsQuery(m_pRepository);
            GetAllUnitsQueryResult[] res = q.Execute(unitFolderId, 0);

            s_dcUnits = new Dictionary<string, UnitDefinitionCacheEntry>(res.Length);

            foreach (GetAllUnitsQueryResult r in res)
            {
                if (!String.IsNullOrEmpty(r.CatalogSymbol))
                {
                    UnitDefinitionCacheEntry entry = new UnitDefinitionCacheEntry();
                    entry.UnitSymbol = r.CatalogSymbol;
                    entry.IsBaseUnit = r.IsBaseUnit;
                    entry.BaseUnitSymbol = r.BaseUnit;
                    entry.A = r.A;
                    entry.B = r.B;
                    entry.C = r.C;
                    entry.D = r.D;
                    s_dcUnits[entry.UnitSymbol] = entry;
                }
            }

            // Drops derived units whose base symbol is missing or names a unit that is not itself
            // a base unit. Example: m is base, km has base m and ft has base km, so km is linked
            // into m.ConversionUnits and ft is removed. Removal waits until after the loop because
            // the dictionary cannot change while it is enumerated.
            List<string> notAdded = new List<string>();
            foreach (UnitDefinitionCacheEntry entry in s_dcUnits.Values)
            {
                if (!entry.IsBaseUnit)
                {
                    UnitDefinitionCacheEntry baseUnit;
                    if (s_dcUnits.TryGetValue(entry.BaseUnitSymbol, out baseUnit))
                    {
                        if (baseUnit.IsBaseUnit)
                        {
                            entry.BaseUnit = baseUnit;

                            if (baseUnit.ConversionUnits == null)
                            {
                                baseUnit.ConversionUnits = new List<UnitDefinitionCacheEntry>();
                            }
                            baseUnit.ConversionUnits.Add(entry);
                        }
                        else
                        {
                            notAdded.Add(entry.UnitSymbol);
                        }
                    }
                    else
                    {
                        notAdded.Add(entry.UnitSymbol);
                    }
                }
            }
            foreach (string unitSymbol in notAdded)
            {
                s_dcUnits.Remove(unitSymbol);
            }

        }

        /// <summary>
        /// Runs the same once-per-instance freshness check as ProvideUnitCatalog, but against the
        /// attribute folder and its own shared timestamp. Only the object type dictionary is tested
        /// for null, since one load fills both dictionaries.
        /// </summary>
        internal virtual void ProvideAttributeUnits()
        {
            if (m_isAttrCacheChecked)
            {
                return;
            }

            DateTime folderChangedOn = m_pRepository.GetFolderByKey(m_attributeFolderKey).ChangedOn;
            bool isChanged = folderChangedOn > s_attrDbTimestamp;

            if (s_dcObjAttrUnits == null | isChanged)
            {
                RetrieveAttributeUnits();
                s_attrDbTimestamp = folderChangedOn;
            }

            m_isAttrCacheChecked = true;
        }

        /// <summary>
        /// Loads the attribute unit rows for object types and for relationship types from the
        /// attribute folder into two dictionaries keyed by type name, each value a list in row
        /// order. The catalog is provided first because every entry is linked to its application
        /// unit through s_dcUnits.
        /// </summary>
        internal virtual void RetrieveAttributeUnits()
        {
            ProvideUnitCatalog();

            string attrUnitFolderId = m_pRepository.GetFolderByKey(m_attributeFolderKey).Id;
            GetObjTypeAttrUnitsQuery q1 = new GetObjTypeAttrUnitsQuery(m_pRepository);
            GetObjTypeAttrUnitsQueryResult[] res = q1.Execute(attrUnitFolderId, 0);

            s_dcObjAttrUnits = new Dictionary<string, List<AttributeUnitCacheEntry>>(res.Length);
            foreach (GetObjTypeAttrUnitsQueryResult r in res)
            {
                // Object type rows need a type name, a declaring type name and an attribute name;
                // incomplete rows are skipped.
                if (!String.IsNullOrEmpty(r.ObjTypeName) && !String.IsNullOrEmpty(r.DeclTypeName) && !String.IsNullOrEmpty(r.AttrDefName))
                {
                    List<AttributeUnitCacheEntry> entries;
                    if (!s_dcObjAttrUnits.TryGetValue(r.ObjTypeName, out entries))
                    {
                        entries = new List<AttributeUnitCacheEntry>();
                        s_dcObjAttrUnits[r.ObjTypeName] = entries;
                    }

                    AttributeUnitCacheEntry entry = new AttributeUnitCacheEntry();
                    entry.DeclTypeName = r.DeclTypeName;
                    entry.AttrDefName = r.AttrDefName;
                    // A missing unit or format becomes an empty string. ApplicationUnit stays null
                    // when the symbol is empty or not in the catalog. The entry's converters then
                    // pass values through for an empty symbol and throw for an unknown one.
                    entry.ApplicationUnitSymbol = r.ApplicationUnit ?? "";
                    entry.Format = r.Format ?? "";
                    if (!String.IsNullOrEmpty(r.ApplicationUnit))
                    {
                        s_dcUnits.TryGetValue(entry.ApplicationUnitSymbol, out entry.ApplicationUnit);
                    }
                    entries.Add(entry);
                }
            }

            GetRelTypeAttrUnitsQuery q2 = new GetRelTypeAttrUnitsQuery(m_pRepository);
            GetRelTypeAttrUnitsQueryResult[] res2 = q2.Execute(attrUnitFolderId, 0);
            s_dcRelAttrUnits = new Dictionary<string, List<AttributeUnitCacheEntry>>(res2.Length);
            foreach (GetRelTypeAttrUnitsQueryResult r in res2)
            {
                // Relationship rows need only a type name and an attribute name. DeclTypeName
                // stays null because matching uses the attribute name alone.
                if (!String.IsNullOrEmpty(r.RelTypeName) && !String.IsNullOrEmpty(r.AttrDefName))
                {
                    List<AttributeUnitCacheEntry> entries;
                    if (!s_dcRelAttrUnits.TryGetValue(r.RelTypeName, out entries))
                    {
                        entries = new List<AttributeUnitCacheEntry>();
                        s_dcRelAttrUnits[r.RelTypeName] = entries;
                    }

                    AttributeUnitCacheEntry entry = new AttributeUnitCacheEntry();
                    entry.DeclTypeName = null;
                    entry.AttrDefName = r.AttrDefName;
                    entry.ApplicationUnitSymbol = r.ApplicationUnit ?? "";
                    entry.Format = r.Format ?? "";
                    if (!String.IsNullOrEmpty(r.ApplicationUnit))
                    {
                        s_dcUnits.TryGetValue(entry.ApplicationUnitSymbol, out entry.ApplicationUnit);
                    }
                    entries.Add(entry);
                }
            }
        }

        /// <summary>
        /// Returns the shared catalog dictionary itself, after making sure it is loaded.
        /// </summary>
        internal Dictionary<string, UnitDefinitionCacheEntry> Units
        {
            get
            {
                ProvideUnitCatalog();
                return s_dcUnits;
            }
        }

        /// <summary>
        /// Like Units, this and RelAttrUnits return the shared dictionaries themselves. When a
        /// reload is due, ProvideAttributeUnits loads the catalog too.
        /// </summary>
        internal Dictionary<string, List<AttributeUnitCacheEntry>> ObjAttrUnits
        {
            get
            {
                ProvideAttributeUnits();
                return s_dcObjAttrUnits;
            }
        }

        internal Dictionary<string, List<AttributeUnitCacheEntry>> RelAttrUnits
        {
            get
            {
                ProvideAttributeUnits();
                return s_dcRelAttrUnits;
            }
        }

        /// <summary>
        /// Catalog keyed by unit symbol. It is null until the first load, shared by all instances,
        /// and replaced as a whole on every reload.
        /// </summary>
        internal static Dictionary<string, UnitDefinitionCacheEntry>  s_dcUnits = null;
        /// <summary>
        /// Unit folder ChangedOn recorded at the last catalog load, shared by all instances.
        /// </summary>
        internal static DateTime s_unitsDbTimestamp = DateTimeUtils.MinValueUtc;

        /// <summary>
        /// BaseUnit is set only on derived units that were linked. ConversionUnits is set only on
        /// base units with at least one linked derived unit, and stays null otherwise.
        /// </summary>
        internal class UnitDefinitionCacheEntry : UnitDefinition
        {
            public UnitDefinitionCacheEntry BaseUnit;
            public List<UnitDefinitionCacheEntry> ConversionUnits;
        }

        /// <summary>
        /// Attribute unit entries per object type name and per relationship type name;
        /// RetrieveAttributeUnits replaces both together.
        /// </summary>
        internal static Dictionary<string, List<AttributeUnitCacheEntry>> s_dcObjAttrUnits = null;
        internal static Dictionary<string, List<AttributeUnitCacheEntry>> s_dcRelAttrUnits = null;
        internal static DateTime s_attrDbTimestamp = DateTimeUtils.MinValueUtc;

        internal class AttributeUnitCacheEntry : AttributeUnit
        {
            public string DeclTypeName;
            public string AttrDefName;
            public UnitDefinitionCacheEntry ApplicationUnit;

            /// <summary>
            /// Without a linked unit, the value passes through unchanged when no symbol is
            /// configured, and an exception is thrown when a configured symbol was not found in the
            /// catalog.
            /// </summary>
            public override double ConvertApp2BaseUnit(double x)
            {
                if (ApplicationUnit == null)
                {
                    if (!String.IsNullOrEmpty(ApplicationUnitSymbol))
                    {
                        throw new ApplicationException("Invalid UoM Configuration of Attribute [" + DeclTypeName + "," + AttrDefName + "] : ApplicationUnit == null");
                    }
                    return x;
                }
                return ApplicationUnit.ConvertApp2BaseUnit(x);
            }

            /// <summary>
            /// Same rule as ConvertApp2BaseUnit, in the base to application direction.
            /// </summary>
            public override double ConvertBase2AppUnit(double y)
            {
                if (ApplicationUnit == null)
                {
                    if (!String.IsNullOrEmpty(ApplicationUnitSymbol))
                    {
                        throw new ApplicationException("Invalid UoM Configuration of Attribute [" + DeclTypeName + "," + AttrDefName + "] : ApplicationUnit == null");
                    }
                    return y;
                }
                return ApplicationUnit.ConvertBase2AppUnit(y);
            }
        }
        private IDatabaseRepository m_pRepository;
        private string m_unitFolderKey;
        private string m_attributeFolderKey;
        /// <summary>
        /// Per-instance flags that limit each Provide method to one folder check for the lifetime
        /// of this instance.
        /// </summary>
        internal bool m_isUnitCacheChecked = false;
        internal bool m_isAttrCacheChecked = false;
    }
}
