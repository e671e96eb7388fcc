using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Xml;
using System.Globalization;

namespace RaltaDor.IceNet.Domain.UnitOfMeasurement
{
    /// <summary>
    /// Serves the unit catalog and attribute unit assignments from one XML file; the caches are
    /// static and shared across instances, while the checked flags are per instance.
    /// </summary>
    public class UnitXmlManager : UnitManager
    {
        private XmlDocument m_xdUoM;

        private string m_uomFilePath;

        /// <summary>
        /// Constructs a new unit manager instance.
        /// RaltaDor-Regelung: ausschliesslich Xml als Speicher!
        /// </summary>
        public UnitXmlManager(string uomFilePath) : base(null, null, null)
        {
            // load the UoM configuration from xml
            m_xdUoM = new XmlDocument();
            // Load throws if the file is missing or not well-formed, so a bad path fails
            // construction rather than the first lookup.
            m_xdUoM.Load(uomFilePath);
            // Kept so later calls can compare the file's write time against the cached timestamp.
            m_uomFilePath = uomFilePath;
        }

        /// <summary>
        /// Prueft den Cache fuer Attribut-Einheiten-Informationen.
        /// Erzeugt den Cache wenn noetig.
        /// </summary>
        internal override void ProvideAttributeUnits()
        {
            // if cache has been checked in this instance, everything is fine
            if (this.m_isAttrCacheChecked) { return; }
            // check whether the XML file has been written after the last retrieval
            DateTime xmlTimestamp = File.GetLastWriteTimeUtc(m_uomFilePath);
            // Timestamps are UTC, so a clock change between local zones does not force or suppress
            // a reload.
            bool mustBeRetrieved = xmlTimestamp > s_attrDbTimestamp;
            // if cache does not exist or is outdated, retrieve from XML file
            if ((s_dcObjAttrUnits is null) | mustBeRetrieved)
            {
                // A newer file is read again first, so the rebuild uses its current content.
                if (mustBeRetrieved)
                {
                    XmlDocument xdReloaded = new XmlDocument();
                    xdReloaded.Load(m_uomFilePath);
                    m_xdUoM = xdReloaded;
                }
                RetrieveAttributeUnits();
                // Recorded only after a successful retrieval; if retrieval throws, the next check
                // tries again.
                s_attrDbTimestamp = xmlTimestamp;
            }

            // mark as checked
            m_isAttrCacheChecked = true;
        }

        /// <summary>
        /// Holt die Informationen ueber Attribut-Einheiten in den Cache.
        /// </summary>
        internal override void RetrieveAttributeUnits()
        {
            // sicherstellen dass die Einheitentabelle aufgebaut ist
            ProvideUnitCatalog();
            // ObjAttr-Einheiten holen: Schleife ueber alle entsprechenden Eintraege
            XmlNodeList xlObjAttrUnit = m_xdUoM.SelectNodes("UoM/ObjTypeUnits/ObjAttrUnit");
            // Replacing the whole dictionary drops entries for types removed from the file.
            s_dcObjAttrUnits =
                new Dictionary<string, List<AttributeUnitCacheEntry>>(xlObjAttrUnit.Count);
            foreach (XmlElement eleObjAttrUnit in xlObjAttrUnit)
            {
                // Entries missing any of the three keys are skipped silently; GetAttribute returns
                // an empty string for an absent attribute.
                if ((!string.IsNullOrEmpty(eleObjAttrUnit.GetAttribute("ObjTypeName")))
                && (!string.IsNullOrEmpty(eleObjAttrUnit.GetAttribute("DeclTypeName")))
                && (!string.IsNullOrEmpty(eleObjAttrUnit.GetAttribute("AttrDefName"))))
                {
                    List<AttributeUnitCacheEntry> attrsOfObjType;
                    if (!s_dcObjAttrUnits.TryGetValue(
                        eleObjAttrUnit.GetAttribute("ObjTypeName"),
                        out attrsOfObjType))
                    {
                        attrsOfObjType = new List<AttributeUnitCacheEntry>();
                        // Several elements with the same object type name collect into one list,
                        // in document order.
                        s_dcObjAttrUnits[eleObjAttrUnit.GetAttribute("ObjTypeName")] =
                            attrsOfObjType;
                    }
                    AttributeUnitCacheEntry newAttrUnitsEntry = new AttributeUnitCacheEntry();
                    newAttrUnitsEntry.DeclTypeName = eleObjAttrUnit.GetAttribute("DeclTypeName");
                    newAttrUnitsEntry.AttrDefName = eleObjAttrUnit.GetAttribute("AttrDefName");
                    // Absent attributes already yield an empty string, so these values are never
                    // null.
                    newAttrUnitsEntry.ApplicationUnitSymbol = eleObjAttrUnit.GetAttribute("ApplicationUnit") ?? "";
                    newAttrUnitsEntry.Format = eleObjAttrUnit.GetAttribute("Format") ?? "";
                    if (!string.IsNullOrEmpty(
                        eleObjAttrUnit.GetAttribute("ApplicationUnit")))
                    {
                        // An unknown or invalid symbol leaves ApplicationUnit null while the
                        // symbol is still kept.
                        s_dcUnits.TryGetValue(
                            newAttrUnitsEntry.ApplicationUnitSymbol,
                            out newAttrUnitsEntry.ApplicationUnit);
                    }
                    attrsOfObjType.Add(newAttrUnitsEntry);
                }
            }
            // RelAttr-Einheiten holen: Schleife ueber alle entsprechenden Eintraege
            XmlNodeList xlRelAttrUnit = m_xdUoM.SelectNodes("UoM/RelTypeUnits/RelAttrUnit");
            // Relation entries have no declaring type, so only two keys are required.
            s_dcRelAttrUnits =
                new Dictionary<string, List<AttributeUnitCacheEntry>>(xlRelAttrUnit.Count);
            foreach (XmlElement eleRelAttrUnit in xlRelAttrUnit)
            {
                if ((!string.IsNullOrEmpty(eleRelAttrUnit.GetAttribute("RelTypeName")))
                && (!string.IsNullOrEmpty(eleRelAttrUnit.GetAttribute("AttrDefName"))))
                {
                    List<AttributeUnitCacheEntry> attrsOfRelType;
                    if (!s_dcRelAttrUnits.TryGetValue(
                        eleRelAttrUnit.GetAttribute("RelTypeName"),
                        out attrsOfRelType))
                    {
                        attrsOfRelType = new List<AttributeUnitCacheEntry>();
                        s_dcRelAttrUnits[eleRelAttrUnit.GetAttribute("RelTypeName")] =
                            attrsOfRelType;
                    }
                    AttributeUnitCacheEntry newAttrUnitsEntry = new AttributeUnitCacheEntry();
                    // Null here marks the entry as belonging to a relation type.
                    newAttrUnitsEntry.DeclTypeName = null;
                    newAttrUnitsEntry.AttrDefName = eleRelAttrUnit.GetAttribute("AttrDefName");
                    newAttrUnitsEntry.ApplicationUnitSymbol = eleRelAttrUnit.GetAttribute("ApplicationUnit") ?? "";
                    newAttrUnitsEntry.Format = eleRelAttrUnit.GetAttribute("Format") ?? "";
                    if (!string.IsNullOrEmpty(
                        eleRelAttrUnit.GetAttribute("ApplicationUnit")))
                    {
                        s_dcUnits.TryGetValue(
                            newAttrUnitsEntry.ApplicationUnitSymbol,
                            out newAttrUnitsEntry.ApplicationUnit);
                    }
                    attrsOfRelType.Add(newAttrUnitsEntry);
                }
            }
        }

        /// <summary>
        /// Prueft den Cache fuer das Einheitenverzeichnis.
        /// Erzeugt den Cache wenn noetig.
        /// </summary>
        internal override void ProvideUnitCatalog()
        {
            // if cache has been checked in this instance, everything is fine
            if (this.m_isUnitCacheChecked) { return; }
            // check whether the XML file has been written after the last retrieval
            DateTime xmlTimestamp = File.GetLastWriteTimeUtc(m_uomFilePath);
            // Tracked apart from the attribute timestamp, so each cache reloads on its own
            // schedule.
            bool mustBeRetrieved = xmlTimestamp > s_unitsDbTimestamp;
            // if cache does not exist or is outdated, retrieve from XML file
            if ((s_dcUnits is null) | mustBeRetrieved)
            {
                if (mustBeRetrieved)
                {
                    XmlDocument xdReloaded = new XmlDocument();
                    xdReloaded.Load(m_uomFilePath);
                    m_xdUoM = xdReloaded;
                }
                RetrieveUnitCatalog();
                s_unitsDbTimestamp = xmlTimestamp;
            }

            // mark as checked
            m_isUnitCacheChecked = true;
        }

        /// <summary>
        /// Holt die Informationen aus dem Einheitenverzeichnis in den Cache.
        /// </summary>
        internal override void RetrieveUnitCatalog()
        {
            // Schleife ueber alle Units
            XmlNodeList xlUnits = m_xdUoM.SelectNodes("UoM/Units/Unit");
            // Units are keyed by catalog symbol; a duplicate symbol overwrites the earlier one.
            s_dcUnits = new Dictionary<string, UnitDefinitionCacheEntry>(xlUnits.Count);
            foreach (XmlElement eleUnit in xlUnits)
            {
                UnitDefinitionCacheEntry unit = new UnitDefinitionCacheEntry();
                unit.UnitSymbol = eleUnit.GetAttribute("CatalogSymbol");
                // bool.Parse throws when IsBaseUnit is absent or not "True"/"False", which aborts
                // the whole catalog load.
                unit.IsBaseUnit = bool.Parse(eleUnit.GetAttribute("IsBaseUnit"));
                unit.BaseUnitSymbol = eleUnit.GetAttribute("BaseUnit");
                // Invariant culture keeps "1.5" parsing the same on any machine locale; an absent
                // factor throws.
                unit.A = double.Parse(eleUnit.GetAttribute("A"), CultureInfo.InvariantCulture);
                unit.B = double.Parse(eleUnit.GetAttribute("B"), CultureInfo.InvariantCulture);
                unit.C = double.Parse(eleUnit.GetAttribute("C"), CultureInfo.InvariantCulture);
                unit.D = double.Parse(eleUnit.GetAttribute("D"), CultureInfo.InvariantCulture);
                s_dcUnits[unit.UnitSymbol] = unit;
            }
            // Ergaenzungseinheiten und ungueltige Basiseinheiten entfernen
            List<string> invalidUnits = new List<string>();
            // Invalid symbols are collected first because removing from the dictionary during
            // enumeration would throw.
            foreach (UnitDefinitionCacheEntry unit in s_dcUnits.Values)
            {
                if (!unit.IsBaseUnit)
                {
                    // Basiseinheit holen
                    UnitDefinitionCacheEntry baseUnit;
                    // An empty BaseUnit symbol normally finds no unit, so the unit is dropped.
                    if (s_dcUnits.TryGetValue(unit.BaseUnitSymbol, out baseUnit))
                    {
                        // Only one level is allowed: a unit whose base is itself a derived unit is
                        // dropped.
                        if (baseUnit.IsBaseUnit)
                        {
                            // Verbindung mit Basiseinheit herstellen
                            unit.BaseUnit = baseUnit;
                            // The list is created lazily, so a base unit without derived units
                            // keeps ConversionUnits null.
                            if (baseUnit.ConversionUnits == null)
                            {
                                baseUnit.ConversionUnits =
                                    new List<UnitDefinitionCacheEntry>();
                            }
                            baseUnit.ConversionUnits.Add(unit);
                        }
                        else
                        {
                            // Basis der Basiseinheit fehlt
                            invalidUnits.Add(unit.UnitSymbol);
                        }
                    }
                    else
                    {
                        // Basiseinheit fehlt
                        invalidUnits.Add(unit.UnitSymbol);
                    }
                }
            }
            // Einheiten ohne gueltige Basis entfernen
            foreach (string invalidUnit in invalidUnits)
            {
                // Removal runs after linking, so each dropped unit is only ever the derived side
                // and never sits in a base unit's ConversionUnits list.
                s_dcUnits.Remove(invalidUnit);
            }
        }
    }
}
