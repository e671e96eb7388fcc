/*
 * Writes the cached units and attribute unit assignments into an XML document with root UoM and
 * the sections Units, ObjTypeUnits and RelTypeUnits. It reads the shared caches through a
 * UnitManager built with the given folder keys. It walks the object type entries first, then the
 * relationship type entries. Before each entry is written, its application unit and that unit's
 * base unit are added to Units, once per symbol.
 */
using System;
using System.Collections.Generic;
using RaltaDor.IceNet.Domain.UnitOfMeasurement;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Database;
using System.Xml;
using System.Globalization;

namespace RaltaDor.IceNet.Domain.UnitOfMeasurement
{
    public class UnitXmlImporter
    {
        /// <summary>
        /// The folder keys go straight to UnitManager, so no check of the UoM settings source type
        /// is made.
        /// </summary>
        public UnitXmlImporter(IDatabaseRepository pRepository, string uomFolderKey, string attrFolderKey)
        {
            m_pUnitManager = new UnitManager(pRepository, uomFolderKey, attrFolderKey);
        }

        public System.Xml.XmlDocument ExportToXml()
        {
            XmlDocument xdUom = new XmlDocument();
            XmlElement xeUomRoot = xdUom.CreateElement("UoM");
            xdUom.AppendChild(xeUomRoot);

            XmlElement xeUnits = xdUom.CreateElement("Units");
            xeUomRoot.AppendChild(xeUnits);
            XmlElement xeObjTypeAttrUnits = xdUom.CreateElement("ObjTypeUnits");
            xeUomRoot.AppendChild(xeObjTypeAttrUnits);
            XmlElement xeRelTypeAttrUnits = xdUom.CreateElement("RelTypeUnits");
            xeUomRoot.AppendChild(xeRelTypeAttrUnits);

            Dictionary<string, UnitManager.UnitDefinitionCacheEntry> units = m_pUnitManager.Units;
            // Symbols already written to Units. Every ExportUnit call shares this list, so each
            // unit is written once.
            List<string> exportedUnits = new List<string>();

            // Entries appear per type in dictionary enumeration order. Each carries its type name,
            // attribute name, declaring type, application unit symbol and format.
            Dictionary<string, List<UnitManager.AttributeUnitCacheEntry>> objTypeAttrUnits = m_pUnitManager.ObjAttrUnits; 
            foreach (string objType in objTypeAttrUnits.Keys)
            {
                foreach (UnitManager.AttributeUnitCacheEntry unitForAttribute in objTypeAttrUnits[objType])
                {
                    ExportUnit(exportedUnits, xdUom, xeUnits, unitForAttribute.ApplicationUnit);
                    XmlElement objTypeAttrUnit = xdUom.CreateElement("ObjAttrUnit");
                    objTypeAttrUnit.SetAttribute("ObjTypeName", objType);
                    objTypeAttrUnit.SetAttribute("AttrDefName", unitForAttribute.AttrDefName);
                    objTypeAttrUnit.SetAttribute("DeclTypeName", unitForAttribute.DeclTypeName);
                    objTypeAttrUnit.SetAttribute("ApplicationUnit", unitForAttribute.ApplicationUnit.UnitSymbol);
                    objTypeAttrUnit.SetAttribute("Format", unitForAttribute.Format);
                    xeObjTypeAttrUnits.AppendChild(objTypeAttrUnit);
                }
            }
            Dictionary<string, List<UnitManager.AttributeUnitCacheEntry>> relTypeAttrUnits = m_pUnitManager.RelAttrUnits;
            foreach (string relType in relTypeAttrUnits.Keys)
            {

                foreach (UnitManager.AttributeUnitCacheEntry unitForAttribute in relTypeAttrUnits[relType])
                {
                    ExportUnit(exportedUnits, xdUom, xeUnits, unitForAttribute.ApplicationUnit);
                    XmlElement relTypeAttrUnit = xdUom.CreateElement("RelAttrUnit");
                    relTypeAttrUnit.SetAttribute("RelTypeName", relType);
                    relTypeAttrUnit.SetAttribute("AttrDefName", unitForAttribute.AttrDefName);
                    relTypeAttrUnit.SetAttribute("ApplicationUnit", unitForAttribute.ApplicationUnit.UnitSymbol);
                    relTypeAttrUnit.SetAttribute("Format", unitForAttribute.Format);
                    xeRelTypeAttrUnits.AppendChild(relTypeAttrUnit);
                }
            }

            return xdUom;
        }

        /// <summary>
        /// Writes a Unit element unless the symbol is already listed. The symbol is listed before
        /// the recursion, and a derived unit writes its base unit first, so a base unit comes
        /// before its derived units. Example: km with base m writes m, then km; a later attribute
        /// using m or km adds nothing.
        /// </summary>
        private void ExportUnit(List<string> aExportedUnits, XmlDocument xdUom, XmlElement xeUnits, UnitManager.UnitDefinitionCacheEntry pUnitDefinitionCacheEntry)
        {
            if (!aExportedUnits.Contains(pUnitDefinitionCacheEntry.UnitSymbol))
            {
                aExportedUnits.Add(pUnitDefinitionCacheEntry.UnitSymbol);
                if (!pUnitDefinitionCacheEntry.IsBaseUnit)
                {
                    ExportUnit(aExportedUnits, xdUom, xeUnits, pUnitDefinitionCacheEntry.BaseUnit);
                }
                XmlElement pUnit = xdUom.CreateElement("Unit");
                pUnit.SetAttribute("CatalogSymbol", pUnitDefinitionCacheEntry.UnitSymbol);
                // The coefficients are formatted with the invariant culture, so the decimal
                // separator does not depend on the machine's culture; IsBaseUnit is written as
                // True or False.
                pUnit.SetAttribute("A", pUnitDefinitionCacheEntry.A.ToString(CultureInfo.InvariantCulture.NumberFormat));
                pUnit.SetAttribute("B", pUnitDefinitionCacheEntry.B.ToString(CultureInfo.InvariantCulture.NumberFormat));
                pUnit.SetAttribute("C", pUnitDefinitionCacheEntry.C.ToString(CultureInfo.InvariantCulture.NumberFormat));
                pUnit.SetAttribute("D", pUnitDefinitionCacheEntry.D.ToString(CultureInfo.InvariantCulture.NumberFormat));
                pUnit.SetAttribute("IsBaseUnit", pUnitDefinitionCacheEntry.IsBaseUnit.ToString());
                pUnit.SetAttribute("BaseUnit", pUnitDefinitionCacheEntry.BaseUnitSymbol);
                xeUnits.AppendChild(pUnit);
            }
        }

        /// <summary>
        /// Supplies the cached catalog and attribute unit dictionaries that are exported.
        /// </summary>
        protected UnitManager m_pUnitManager;
    }
}
