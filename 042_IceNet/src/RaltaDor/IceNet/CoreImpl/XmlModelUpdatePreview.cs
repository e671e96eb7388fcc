/*
 * Builds a text preview of how XML model definitions differ from the repository; the findings are
 * appended as ModelUpdatePreviewResultItem entries, each with a nesting level, a change flag and a
 * text. UpdateModel walks each Package element. It writes a single create line for a package the
 * repository lacks; otherwise it goes through UpdateModel_ComparePackage into attribute types,
 * object types and relation types, each handled by a create or compare helper. Each compare helper
 * writes a header line with IsChange false, then one IsChange true line per differing property,
 * added or removed reference, missing definition or package move. All helpers funnel through
 * UpdateModel_UpdatePreview into the shared resultItems list, which Result exposes and which keeps
 * growing across calls. Levels run 0 for packages, 1 for package members, 2 for member details and
 * 3 for single enum order entries.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Collections.Specialized;
using System.Linq;
using System.Xml;
using RaltaDor.IceNet.Core;
using RaltaDor.IceNet.Core.Helper;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Util;

namespace RaltaDor.IceNet.CoreImpl
{
    /// <summary>
    /// Holds the repository it compares against and the list of preview lines. The methods in this
    /// class only query the repository through Exist, Get and TryGet calls and record what they
    /// find; no repository setter is called here.
    /// </summary>
    public class XmlModelUpdatePreview : RaltaDor.IceNet.Core.Xml.IXmlModelUpdatePreview
    {

        /// <summary>
        /// Repository that every Exist and Get lookup compares against; it is set once in the
        /// constructor and never replaced.
        /// </summary>
        private RaltaDor.IceNet.Core.Model.IRepository repository;

        /// <summary>
        /// Flag, ob erweiterte Analysemechanismen für große Repository-Daten genutzt werden. (Caching)
        /// <para/>Die erweiterte Analyse sollte nach einer Änderungsberechnung auf "true" gesetzt werden um die anschließende Analyse zu optimieren!
        /// </summary>
        bool useAdvancedAnalysis;

        bool allowAttributeTravel;

        /// <summary>
        /// Aktiviert die Fortbewegung in den AttributeTypen-Definitionen zwischen den Paketen
        /// </summary>
        public bool AllowAttributeTravel
        {
            get { return allowAttributeTravel; }
            set { allowAttributeTravel = value; }
        }

        bool allowMainTypeTravel;

        /// <summary>
        /// Aktiviert die Fortbewegung in den ObjekttypenRelationstypen-Definitionen zwischen den Paketen
        /// </summary>
        public bool AllowMainTypeTravel
        {
            get { return allowMainTypeTravel; }
            set { allowMainTypeTravel = value; }
        }

        bool allowPackageSorting;

        /// <summary>
        /// Aktiviert die Fortbewegung in den Paketen
        /// </summary>
        public bool AllowPackageSorting
        {
            get { return allowPackageSorting; }
            set { allowPackageSorting = value; }
        }


        /// <summary>
        /// Flag, ob erweiterte Analysemechanismen für große Repository-Daten genutzt werden. (Caching)
        /// <para/>Die erweiterte Analyse sollte nach einer Änderungsberechnung auf "true" gesetzt werden um die anschließende Analyse zu optimieren!
        /// </summary>
        public bool UseAdvancedAnalysis
        {
            get { return useAdvancedAnalysis; }
            set { useAdvancedAnalysis = value; }
        }


        /// <summary>
        /// Shared output of every helper, kept in the order the lines are produced. It is never
        /// cleared, so a second UpdateModel call appends after the first run's items.
        /// </summary>
        List<RaltaDor.IceNet.Core.Xml.ModelUpdatePreviewResultItem> resultItems = new List<RaltaDor.IceNet.Core.Xml.ModelUpdatePreviewResultItem>();


        # region Construction

        /// <summary>
        /// Only stores the repository without a null check, so a null repository surfaces as a
        /// NullReferenceException at the first lookup in UpdateModel.
        /// </summary>
        public XmlModelUpdatePreview(RaltaDor.IceNet.Core.Model.IRepository pRepository)
        {
            repository = pRepository;
        }
        # endregion

        /// <summary>
        /// Hands out the live list rather than a copy, so callers see items added by later
        /// UpdateModel calls.
        /// </summary>
        public ICollection<RaltaDor.IceNet.Core.Xml.ModelUpdatePreviewResultItem> Result
        {
            get { return resultItems; }
        }

        /// <summary>
        /// Wraps the single root in an array so both overloads share one walk.
        /// </summary>
        public void UpdateModel(XmlElement xeModelRoot)
        {
            UpdateModel(new XmlElement[] { xeModelRoot });
        }

        /// <summary>
        /// Roots are processed in collection order and, inside each root, the direct Package
        /// children in document order. The relative XPath 'Package' selects children only, so
        /// packages nested deeper are not visited. A new package yields one level-0 create line and
        /// nothing for its contents, while an existing one is compared in full.
        /// </summary>
        public void UpdateModel(ICollection<XmlElement> cnModelRootElements)
        {
            foreach (var xeModelRoot in cnModelRootElements)
            {
                foreach (XmlElement xePackage in xeModelRoot.SelectNodes("Package"))
                {
                    // Update of Package
                    string sName = xePackage.GetAttribute("Name");
                    string sDisplayName = xePackage.GetAttribute("DisplayName");
                    string sDescription = UpdateModel_GetElementText(xePackage, "Description", xePackage.GetAttribute("Description"));
                    string sVersion = xePackage.GetAttribute("Version");

                    // Create or update package
                    if (!repository.ExistPackageByName(sName))
                    {
                        // Create package
                        UpdateModel_CreatePackage(xePackage);
                    }
                    else
                    {
                        // Compare package
                        UpdateModel_ComparePackage(xePackage);
                    }
                }
            }
        }

        /// <summary>
        /// Writes the single level-0 create line for a package absent from the repository. Its
        /// dependencies and types are not listed, so the preview of a brand-new package is exactly
        /// one line.
        /// </summary>
        private void UpdateModel_CreatePackage(XmlElement xePackage)
        {
            string sName = xePackage.GetAttribute("Name");
            string sDisplayName = xePackage.GetAttribute("DisplayName");
            string sDescription = UpdateModel_GetElementText(xePackage, "Description", xePackage.GetAttribute("Description"));
            string sVersion = xePackage.GetAttribute("Version");

            UpdateModel_UpdatePreview(true, 0, "Create Package [{0}]", sName);
        }

        /// <summary>
        /// Compares one ObjType element with the repository type of the same name. It returns
        /// without output when no such type exists, so the second pass in
        /// UpdateModel_ComparePackage does not repeat the create lines of its first pass. Otherwise
        /// it writes a level-1 header, then level-2 lines for changed properties, supertypes,
        /// attribute definitions and a package move.
        /// </summary>
        private void UpdateModel_CompareObjType(XmlElement xeObjType, IPackage package)
        {
            string sName = xeObjType.GetAttribute("Name");
            string sDisplayName = xeObjType.GetAttribute("DisplayName");
            string sDescription = UpdateModel_GetElementText(xeObjType, "Description", xeObjType.GetAttribute("Description"));
            // Abstract goes through Convert.ToBoolean, so its text must be a boolean literal such
            // as 'True' or 'false' or the conversion throws FormatException. Bulk is parsed only
            // when present and otherwise defaults to false.
            bool bAbstract = Convert.ToBoolean(xeObjType.GetAttribute("Abstract"));
            bool bBulk = xeObjType.HasAttribute("Bulk") ? Convert.ToBoolean(xeObjType.GetAttribute("Bulk")) : false;

            if (!repository.ExistObjTypeByName(sName))
            {
                return;
            }

            // The header has IsChange false and is written even when nothing below differs, so
            // every existing object type in the XML appears at least once.
            UpdateModel_UpdatePreview(false, 1, "Compare ObjType [{0}]", sName);

            IObjType objType = repository.GetObjTypeByName(sName);

            // Strings are compared with ordinal equality, so a difference only in letter case or
            // whitespace is reported as a change. The repository value comes first in the text and
            // the XML value second.
            if (sDisplayName != objType.DisplayName)
            {
                UpdateModel_UpdatePreview(true, 2, "Change DisplayName [{0}] -> [{1}]", objType.DisplayName, sDisplayName);
            }
            if (sDescription != objType.Description)
            {
                UpdateModel_UpdatePreview(true, 2, "Change Description [{0}] -> [{1}]", objType.Description, sDescription);
            }
            if (bAbstract != objType.IsAbstract)
            {
                UpdateModel_UpdatePreview(true, 2, "Change IsAbstract [{0}] -> [{1}]", objType.IsAbstract, bAbstract);
            }
            if (bBulk != objType.IsBulk)
            {
                UpdateModel_UpdatePreview(true, 2, "Change IsBulk [{0}] -> [{1}]", objType.IsBulk, bBulk);
            }


            // Supertype diff: the repository's supertype names fill a set, and each XML reference
            // either matches and is removed from the set or is reported as added; whatever remains
            // was not in the XML and is reported as removed. Core.Object is kept out of the set,
            // so it is never reported as removed. Example: repository {Core.Object, A, B} and XML
            // {B, C} give the set {A, B}; C yields 'Add Supertype [C]', B is removed, and A is
            // left over for 'Remove Supertype [A]'.
            IDictionary dictSupertypes = new HybridDictionary();
            foreach (IObjType supertype in objType.GetSupertypes())
            {
                if (supertype.Name != "Core.Object")
                    dictSupertypes[supertype.Name] = null;
            }
            foreach (XmlElement xeSupertype in xeObjType.SelectNodes("Supertypes/ObjTypeRef"))
            {
                string sSupertypeName = xeSupertype.GetAttribute("Name");
                // A name listed twice in the XML is reported as added on its second occurrence,
                // because the first one already removed it from the set.
                if (!dictSupertypes.Contains(sSupertypeName))
                {
                    UpdateModel_UpdatePreview(true, 2, "Add Supertype [{0}]", sSupertypeName);
                }
                else
                {
                    dictSupertypes.Remove(sSupertypeName);
                }

            }

            // Keys are enumerated only after the XML loop has finished removing entries, so just
            // the supertypes found only in the repository remain.
            foreach (string sSupertypeName in dictSupertypes.Keys)
            {
                UpdateModel_UpdatePreview(true, 2, "Remove Supertype [{0}]", sSupertypeName);
            }

            // Per-attribute comparison: a missing definition gets one create line. A changed
            // attribute type gets one line and the continue skips the display name, description
            // and storage type checks for that attribute.
            foreach (XmlElement xe in xeObjType.SelectNodes("Attributes/Attribute"))
            {
                string sAttrName = xe.GetAttribute("Name");
                string sDisplayName2 = xe.GetAttribute("DisplayName");
                string sDescription2 = UpdateModel_GetElementText(xe, "Description", xe.GetAttribute("Description"));
                // A missing StorageType attribute counts as AttrStorageType.Standard, so a
                // repository definition with another storage type is reported as changed to
                // Standard.
                AttrStorageType eStorageType2 = xe.HasAttribute("StorageType") ? ModelUpdateComOutput.ConvertAttrStorageTypeFromString(xe.GetAttribute("StorageType")) : AttrStorageType.Standard;

                string sAttrTypeName = xe.GetAttribute("AttrTypeRef");
                IAttrDef attrDef = null;
                // The null test below decides between create and compare, so it relies on attrDef
                // being null when no definition of that name exists.
                objType.TryGetAttrDefByName(sAttrName, out attrDef);

                if (attrDef == null)
                {
                    // Create missing attr
                    UpdateModel_UpdatePreview(true, 2, "Create AttrDef [{0}]", sAttrName);
                    continue;
                }

                if (attrDef.AttrType.Name != sAttrTypeName)
                {
                    UpdateModel_UpdatePreview(true, 2, "AttrDef [{0}]: Change AttrType [{1}] -> [{2}]", attrDef.Name, attrDef.AttrType.Name, sAttrTypeName);
                    continue;
                }

                if (attrDef.DisplayName != sDisplayName2)
                {
                    UpdateModel_UpdatePreview(true, 2, "AttrDef [{0}]: Change DisplayName [{1}] -> [{2}]", attrDef.Name, attrDef.DisplayName, sDisplayName2);
                }
                if (attrDef.Description != sDescription2)
                {
                    UpdateModel_UpdatePreview(true, 2, "AttrDef [{0}]: Change Description [{1}] -> [{2}]", attrDef.Name, attrDef.Description, sDescription2);
                }

                if (attrDef.StorageType != eStorageType2)
                {
                    UpdateModel_UpdatePreview(true, 2, "AttrDef [{0}]: Change StorageType [{1}] -> [{2}]", attrDef.Name, attrDef.StorageType, eStorageType2);
                }

            }

            // A second pass over the same XML attributes collects their names into a set. The set
            // is complete before any repository definition is checked, so the order of attributes
            // in the XML does not affect which deletions are reported.
            System.Collections.Hashtable htAttrDefs = new Hashtable();
            foreach (XmlElement xe in xeObjType.SelectNodes("Attributes/Attribute"))
            {
                htAttrDefs[xe.GetAttribute("Name")] = null;
            }

            // Only the definitions returned by GetAttrDefs(false) are checked for deletion; a
            // definition outside that array is never reported as deleted here.
            IAttrDef[] attrDefs = objType.GetAttrDefs(false);
            foreach (IAttrDef attrDef2 in attrDefs)
            {
                if (!htAttrDefs.ContainsKey(attrDef2.Name))
                {
                    // Remove attrDef
                    UpdateModel_UpdatePreview(true, 2, "Delete AttrDef [{0}]", attrDef2.Name);
                }
            }



            // A move is reported when the type currently sits in another package. Existence is
            // looked up repository-wide by name, so a type placed under this package in the XML
            // but stored elsewhere is compared rather than created, and this line flags the move.
            // A null package skips the check.
            if (package != null && objType.Package.Id != package.Id)
            {
                UpdateModel_UpdatePreview(true, 2, "Move to Package [{0}]", package.Name);
            }

        }

        /// <summary>
        /// Compares an existing package with its XML element. Output order: a level-0 header,
        /// package property changes, dependency removals then additions, attribute types, object
        /// types, relation types, and last the items returned by ModelUpdateScanner.ScanModel.
        /// GetPackageByName is only reached after UpdateModel has confirmed the name exists.
        /// </summary>
        private void UpdateModel_ComparePackage(XmlElement xePackage)
        {
            string sName = xePackage.GetAttribute("Name");
            string sDisplayName = xePackage.GetAttribute("DisplayName");
            string sDescription = UpdateModel_GetElementText(xePackage, "Description", xePackage.GetAttribute("Description"));
            string sVersion = xePackage.GetAttribute("Version");

            // Written with IsChange false even when nothing differs, so every existing package
            // appears at least once in the preview.
            UpdateModel_UpdatePreview(false, 0, "Compare Package [{0}]", sName);

            // Update of package
            RaltaDor.IceNet.Core.Model.IPackage pkg = repository.GetPackageByName(sName);
            if (pkg.DisplayName != sDisplayName)
            {
                UpdateModel_UpdatePreview(true, 1, "Change DisplayName [{0}] -> [{1}]", pkg.DisplayName, sDisplayName);
            }
            if (pkg.Description != sDescription)
            {
                UpdateModel_UpdatePreview(true, 1, "Change Description [{0}] -> [{1}]", pkg.Description, sDescription);
            }
            if (pkg.Version != sVersion)
            {
                UpdateModel_UpdatePreview(true, 1, "Change Version [{0}] -> [{1}]", pkg.Version, sVersion);
            }

            // packageDependencies
            List<string> lsPkgDependencies = new List<string>();
            foreach (XmlElement xe in xePackage.SelectNodes("Dependencies/Dependency"))
            {
                lsPkgDependencies.Add(xe.GetAttribute("PackageRef"));
            }
            lsPkgDependencies.Sort();

            List<string> lsPkgDependencies2 = pkg.GetDependencies().Select(x => x.Name).ToList();

            lsPkgDependencies2.Sort();

            // Remove the deleted dependencies
            foreach (string sPkgName in lsPkgDependencies2)
            {
                if (!lsPkgDependencies.Contains(sPkgName))
                {
                    // Remove unused package-dependency
                    UpdateModel_UpdatePreview(true, 1, "Delete Dependency to Package [{0}]", sPkgName);
                }
            }

            // Add the new dependencies
            foreach (string sPkgName in lsPkgDependencies)
            {
                // A dependency listed twice in the XML and absent from the repository is reported
                // as added twice, once per occurrence.
                if (!lsPkgDependencies2.Contains(sPkgName))
                {
                    // Add package-dependency
                    UpdateModel_UpdatePreview(true, 1, "Add Dependency to Package [{0}]", sPkgName);
                }
            }

            // AttrTypes
            Hashtable htAttrTypes = new Hashtable();
            foreach (XmlElement xe in xePackage.SelectNodes("AttrTypes/AttrType"))
            {
                string sName2 = xe.GetAttribute("Name");
                string sDisplayName2 = xe.GetAttribute("DisplayName");
                string sDescription2 = UpdateModel_GetElementText(xe, "Description", xePackage.GetAttribute("Description"));
                AttrValueType eValueType2 = ModelUpdateComOutput.ConvertAttrValueTypeFromString(xe.GetAttribute("Type"));
                string sUnit2 = xe.GetAttribute("Unit");
                string sRangeSpec2 = null;
                if (xe["RangeSpec"] != null)
                {
                    sRangeSpec2 = xe["RangeSpec"].InnerText;
                }

                // Create or update AttributeType
                if (!repository.ExistAttrTypeByName(sName2))
                {
                    // Create attributeType
                    UpdateModel_CreateAttrType(xe, pkg);
                }
                else
                {
                    // Update of the attributetype
                    IAttrType attrType = repository.GetAttrTypeByName(sName2);
                    // A value type change takes a separate path that writes only a marker line, so
                    // none of that attribute type's other property differences are listed.
                    if (eValueType2 != attrType.ValueType)
                    {
                        UpdateModel_ChangeAttrValueType(xe);
                    }
                    else
                    {
                        UpdateModel_CompareAttrType(xe, pkg);
                    }
                }

                // The name is recorded whichever branch ran, so a created, re-typed or compared
                // type is never also reported as deleted.
                htAttrTypes[sName2] = null;
            }


            // Attributtypen entfernen, die nicht im Modell vorhanden sind
            foreach (Core.Model.IAttrType attrType in pkg.GetAttrTypes())
            {
                if (!htAttrTypes.ContainsKey(attrType.Name))
                {
                    // Remove attrType
                    UpdateModel_UpdatePreview(true, 1, "Delete AttrType [{0}]", attrType.Name);
                }
            }

            // ObjectTypes

            Hashtable htObjTypes = new Hashtable();
            foreach (XmlElement xe in xePackage.SelectNodes("ObjTypes/ObjType"))
            {
                string sObjTypeName = xe.GetAttribute("Name");
                if (!repository.ExistObjTypeByName(sObjTypeName))
                {
                    // Primäre Neuanlage aller ObjTypes anhand der Typnamen
                    UpdateModel_CreateObjType(xe, pkg);
                }
            }
            foreach (XmlElement xe in xePackage.SelectNodes("ObjTypes/ObjType"))
            {
                string sObjTypeName = xe.GetAttribute("Name");
                UpdateModel_CompareObjType(xe, pkg);
                // Recorded for every element, new ones included, so none of them is flagged as
                // deleted below.
                htObjTypes[sObjTypeName] = null;
            }

            // ObjTypes, die nicht im Modell vorhanden sind
            foreach (IObjType objType in pkg.GetObjTypes())
            {
                if (!htObjTypes.ContainsKey(objType.Name))
                {
                    UpdateModel_UpdatePreview(true, 1, "Delete ObjType [{0}]", objType.Name);
                }
            }

            // RelationTypes
            Hashtable htRelTypes = new Hashtable();
            foreach (XmlElement xe in xePackage.SelectNodes("RelTypes/RelType"))
            {
                string sName2 = xe.GetAttribute("Name");
                string sDisplayName2 = xe.GetAttribute("DisplayName");
                string sDescription2 = xe.GetAttribute("Description");
                string sDescriptionFrom2 = UpdateModel_GetElementText(xe, "DescriptionFrom", xe.GetAttribute("DescriptionFrom"));
                string sDescriptionTo2 = UpdateModel_GetElementText(xe, "DescriptionTo", xe.GetAttribute("DescriptionTo"));
                Cardinality cardFrom2 = ModelUpdateComOutput.ConvertCardinalityFromString(xe.GetAttribute("CardinalityFrom"));
                Cardinality cardTo2 = ModelUpdateComOutput.ConvertCardinalityFromString(xe.GetAttribute("CardinalityTo"));
                bool bOrderedFrom2 = xe.GetAttribute("OrderedFrom").ToLower() == "true" ? true : false;
                bool bOrderedTo2 = xe.GetAttribute("OrderedTo").ToLower() == "true" ? true : false;

                // Create or update RelationType
                if (!repository.ExistRelTypeByName(sName2))
                {
                    UpdateModel_CreateRelType(xe, pkg);
                }
                else
                {
                    UpdateModel_CompareRelType(xe, pkg);
                }

                htRelTypes[sName2] = null;
            }

            // RelTypes, die nicht im Modell vorhanden sind
            foreach (Core.Model.IRelType relType in pkg.GetRelTypes())
            {
                if (!htRelTypes.ContainsKey(relType.Name))
                {
                    UpdateModel_UpdatePreview(true, 1, "Delete RelType [{0}]", relType.Name);
                }
            }

            // Runs last, after every line this class wrote for the package. The scanner gets the
            // same repository, package and element, and whatever items it returns are appended to
            // the shared list.
            ModelUpdateScanner comOutput = new ModelUpdateScanner(repository);
            resultItems.AddRange(comOutput.ScanModel(pkg, xePackage));
        }

        /// <summary>
        /// Writes the level-1 create line for an attribute type the repository lacks; none of the
        /// parsed properties appear in the text.
        /// </summary>
        private void UpdateModel_CreateAttrType(XmlElement xeAttrType, IPackage package)
        {

            string sName = xeAttrType.GetAttribute("Name");
            string sDisplayName = xeAttrType.GetAttribute("DisplayName");
            string sDescription = UpdateModel_GetElementText(xeAttrType, "Description", xeAttrType.GetAttribute("Description"));
            AttrValueType eValueType = ModelUpdateComOutput.ConvertAttrValueTypeFromString(xeAttrType.GetAttribute("Type"));
            string sUnit = xeAttrType.GetAttribute("Unit");
            string sRangeSpec = null;
            if (xeAttrType["RangeSpec"] != null)
            {
                sRangeSpec = xeAttrType["RangeSpec"].InnerText;
            }

            UpdateModel_UpdatePreview(true, 1, "Create AttrType [{0}]", sName);
        }

        /// <summary>
        /// Compares an attribute type whose value type matched in UpdateModel_ComparePackage. It
        /// writes a level-1 header and level-2 lines for differing properties, enum value changes
        /// and a package move.
        /// </summary>
        private void UpdateModel_CompareAttrType(XmlElement xeAttrType, IPackage package)
        {
            string sName = xeAttrType.GetAttribute("Name");
            string sDisplayName = xeAttrType.GetAttribute("DisplayName");
            string sDescription = UpdateModel_GetElementText(xeAttrType, "Description", xeAttrType.GetAttribute("Description"));
            AttrValueType eValueType = ModelUpdateComOutput.ConvertAttrValueTypeFromString(xeAttrType.GetAttribute("Type"));
            string sUnit = xeAttrType.GetAttribute("Unit");
            // A missing RangeSpec element counts as an empty string, so it matches the repository
            // RangeSpec only when that is also an empty string.
            string sRangeSpec = xeAttrType["RangeSpec"] != null ? xeAttrType["RangeSpec"].InnerText : "";

            UpdateModel_UpdatePreview(false, 1, "Compare AttrType [{0}]", sName);

            IAttrType attrType = repository.GetAttrTypeByName(sName);

            if (sDisplayName != attrType.DisplayName)
            {
                UpdateModel_UpdatePreview(true, 2, "Change DisplayName [{0}] -> [{1}]", attrType.DisplayName, sDisplayName);
            }
            if (sDescription != attrType.Description)
            {
                UpdateModel_UpdatePreview(true, 2, "Change Description [{0}] -> [{1}]", attrType.Description, sDescription);
            }
            // From UpdateModel_ComparePackage this branch is not reached, because a differing
            // value type is sent to UpdateModel_ChangeAttrValueType instead.
            if (eValueType != attrType.ValueType)
            {
                UpdateModel_UpdatePreview(true, 2, "Change ValueType [{0}] -> [{1}]", attrType.ValueType, eValueType);
            }
            if (sUnit != attrType.Uom)
            {
                UpdateModel_UpdatePreview(true, 2, "Change Uom [{0}] -> [{1}]", attrType.Uom, sUnit);
            }
            if (sRangeSpec != attrType.RangeSpec)
            {
                UpdateModel_UpdatePreview(true, 2, "Change RangeSpec [{0}] -> [{1}]", attrType.RangeSpec, sRangeSpec);
            }
            // Enum values are compared only for enum types. Repository values absent from the XML
            // are reported as removed, and XML values absent from the repository are reported as
            // added. Any such difference also triggers the full reorder listing; when both sets
            // match, the order is compared position by position instead.
            if (attrType.ValueType == AttrValueType.EnumVal)
            {
                string[] asEnumValues1 = attrType.GetEnumValues();
                LogList<string> lsEnumValues1 = new LogList<string>();
                LogList<string> lsEnumValues2 = new LogList<string>();

                XmlNodeList xnlEnumValues = xeAttrType.SelectNodes("EnumValue");
                foreach (XmlElement xeEnumValue in xnlEnumValues)
                {
                    lsEnumValues2.Add(xeEnumValue.InnerText);
                }

                foreach (string sEnum in asEnumValues1)
                {
                    lsEnumValues1.Add(sEnum);
                }

                bool bChanged = false;
                foreach (string sEnum in lsEnumValues1)
                {
                    if (!lsEnumValues2.Contains(sEnum))
                    {
                        bChanged = true;
                        UpdateModel_UpdatePreview(true, 2, "Remove EnumValue [{0}]", sEnum);
                    }
                }

                foreach (string sEnum in lsEnumValues2)
                {
                    if (!lsEnumValues1.Contains(sEnum))
                    {
                        bChanged = true;
                        UpdateModel_UpdatePreview(true, 2, "Add EnumValue [{0}]", sEnum);
                    }
                }

                // Compare Enum-order
                if (!bChanged)
                {
                    for (int i = 0; i < xnlEnumValues.Count; i++)
                    {
                        if (asEnumValues1[i] != xnlEnumValues[i].InnerText)
                        {
                            bChanged = true;
                        }
                    }
                }

                // Enum-order
                if (bChanged)
                {
                    // Passes no arguments, so the three-parameter overload is chosen and the text
                    // is stored without formatting.
                    UpdateModel_UpdatePreview(true, 2, "Reorder EnumValues");
                    for (int i = 0; i < xnlEnumValues.Count; i++)
                    {
                        string sEnumIt = xnlEnumValues[i].InnerText;
                        UpdateModel_UpdatePreview(true, 3, "Order EnumValue [{0}]", sEnumIt);
                    }
                }
            }

            // Same move check as for object types: reported only when a package is given and its
            // Id differs from the Id of the attribute type's current package.
            if (package != null && attrType.Package.Id != package.Id)
            {
                UpdateModel_UpdatePreview(true, 2, "Move to Package [{0}]", package.Name);
            }
        }

        /// <summary>
        /// Writes only a level-2 marker line for an attribute type whose value type differs from
        /// the repository; no property details are compared for it.
        /// </summary>
        private void UpdateModel_ChangeAttrValueType(XmlElement xeAttrType)
        {
            UpdateModel_UpdatePreview(true, 2, "### Change Attr ValueType");
        }

        /// <summary>
        /// Writes the level-1 create line for an object type. Abstract is still parsed, so an
        /// Abstract value that is not a boolean literal throws here just as it does in the compare
        /// path.
        /// </summary>
        private void UpdateModel_CreateObjType(XmlElement xeObjType, IPackage package)
        {
            string sName = xeObjType.GetAttribute("Name");
            string sDisplayName = xeObjType.GetAttribute("DisplayName");
            string sDescription = UpdateModel_GetElementText(xeObjType, "Description", xeObjType.GetAttribute("Description"));
            bool bAbstract = Convert.ToBoolean(xeObjType.GetAttribute("Abstract"));
            bool bBulk = xeObjType.HasAttribute("Bulk") ? Convert.ToBoolean(xeObjType.GetAttribute("Bulk")) : false;

            UpdateModel_UpdatePreview(true, 1, "Create ObjType [{0}]", sName);
        }

        /// <summary>
        /// Writes the level-1 create line for a relation type; the parsed values do not appear in
        /// the text.
        /// </summary>
        private void UpdateModel_CreateRelType(XmlElement xeRelType, IPackage package)
        {
            string sName = xeRelType.GetAttribute("Name");
            string sDisplayName = xeRelType.GetAttribute("DisplayName");
            string sDescription = UpdateModel_GetElementText(xeRelType, "Description", xeRelType.GetAttribute("Description"));
            string sDescriptionFrom = UpdateModel_GetElementText(xeRelType, "DescriptionFrom", xeRelType.GetAttribute("DescriptionFrom"));
            string sDescriptionTo = UpdateModel_GetElementText(xeRelType, "DescriptionTo", xeRelType.GetAttribute("DescriptionTo"));
            Cardinality cardFrom = ModelUpdateComOutput.ConvertCardinalityFromString(xeRelType.GetAttribute("CardinalityFrom"));
            Cardinality cardTo = ModelUpdateComOutput.ConvertCardinalityFromString(xeRelType.GetAttribute("CardinalityTo"));
            bool bOrderedFrom = xeRelType.GetAttribute("OrderedFrom").ToLower() == "true" ? true : false;
            bool bOrderedTo = xeRelType.GetAttribute("OrderedTo").ToLower() == "true" ? true : false;

            UpdateModel_UpdatePreview(true, 1, "Create RelType [{0}]", sName);
        }


        /// <summary>
        /// Compares a relation type that exists in the repository. It writes a level-1 header, then
        /// level-2 lines for changed descriptions, cardinalities and ordering flags, added or
        /// removed related object types per direction, attribute definition changes and a package
        /// move.
        /// </summary>
        private void UpdateModel_CompareRelType(XmlElement xeRelType, IPackage package)
        {
            string sName = xeRelType.GetAttribute("Name");
            string sDisplayName = xeRelType.GetAttribute("DisplayName");
            string sDescription = UpdateModel_GetElementText(xeRelType, "Description", xeRelType.GetAttribute("Description"));
            string sDescriptionFrom = UpdateModel_GetElementText(xeRelType, "DescriptionFrom", xeRelType.GetAttribute("DescriptionFrom"));
            string sDescriptionTo = UpdateModel_GetElementText(xeRelType, "DescriptionTo", xeRelType.GetAttribute("DescriptionTo"));
            Cardinality cardFrom = ModelUpdateComOutput.ConvertCardinalityFromString(xeRelType.GetAttribute("CardinalityFrom"));
            Cardinality cardTo = ModelUpdateComOutput.ConvertCardinalityFromString(xeRelType.GetAttribute("CardinalityTo"));
            // Any OrderedFrom or OrderedTo text other than 'true' in some letter case, an absent
            // attribute included, reads as false.
            bool bOrderedFrom = xeRelType.GetAttribute("OrderedFrom").ToLower() == "true" ? true : false;
            bool bOrderedTo = xeRelType.GetAttribute("OrderedTo").ToLower() == "true" ? true : false;

            UpdateModel_UpdatePreview(false, 1, "Compare RelType [{0}]", sName);

            // Compare relType
            IRelType relType2 = repository.GetRelTypeByName(sName);

            if (sDisplayName != relType2.DisplayName)
            {
                UpdateModel_UpdatePreview(true, 2, "Change DisplayName [{0}] -> [{1}]", relType2.DisplayName, sDisplayName);
            }
            if (sDescription != relType2.Description)
            {
                UpdateModel_UpdatePreview(true, 2, "Change Description [{0}] -> [{1}]", relType2.Description, sDescription);
            }
            if (sDescriptionFrom != relType2.DescriptionFrom)
            {
                UpdateModel_UpdatePreview(true, 2, "Change DescriptionFrom [{0}] -> [{1}]", relType2.DescriptionFrom, sDescriptionFrom);
            }
            if (sDescriptionTo != relType2.DescriptionTo)
            {
                UpdateModel_UpdatePreview(true, 2, "Change DescriptionTo [{0}] -> [{1}]", relType2.DescriptionTo, sDescriptionTo);
            }
            if (cardFrom != relType2.CardinalityFrom)
            {
                UpdateModel_UpdatePreview(true, 2, "Change CardinalityFrom [{0}] -> [{1}]", relType2.CardinalityFrom, cardFrom);
            }
            if (cardTo != relType2.CardinalityTo)
            {
                UpdateModel_UpdatePreview(true, 2, "Change CardinalityTo [{0}] -> [{1}]", relType2.CardinalityTo, cardTo);
            }
            if (bOrderedFrom != relType2.IsOrderedFrom)
            {
                UpdateModel_UpdatePreview(true, 2, "Change IsOrderedFrom [{0}] -> [{1}]", relType2.IsOrderedFrom, bOrderedFrom);
            }
            if (bOrderedTo != relType2.IsOrderedTo)
            {
                UpdateModel_UpdatePreview(true, 2, "Change IsOrderedTo [{0}] -> [{1}]", relType2.IsOrderedTo, bOrderedTo);
            }

            // ObjTypes [From]
            IDictionary dictTypesFrom = new HybridDictionary();
            foreach (IObjType objType in relType2.GetRelatedTypes(Direction.From))
            {
                dictTypesFrom[objType.Name] = null;
            }
            foreach (XmlElement xeObjTypeRef in xeRelType.SelectNodes("ObjTypesFrom/ObjTypeRef"))
            {
                string sObjTypeName = xeObjTypeRef.GetAttribute("Name");
                if (!dictTypesFrom.Contains(sObjTypeName))
                {
                    UpdateModel_UpdatePreview(true, 2, "Add ObjType [From] [{0}] ", sObjTypeName);
                }
                else
                {
                    dictTypesFrom.Remove(sObjTypeName);
                }
            }
            foreach (string sObjTypeName in dictTypesFrom.Keys)
            {
                UpdateModel_UpdatePreview(true, 2, "Remove ObjType [From] [{0}] ", sObjTypeName);
            }

            // ObjTypes [To]
            IDictionary dictTypesTo = new HybridDictionary();
            foreach (IObjType objType in relType2.GetRelatedTypes(Direction.To))
            {
                dictTypesTo[objType.Name] = null;
            }
            foreach (XmlElement xeObjTypeRef in xeRelType.SelectNodes("ObjTypesTo/ObjTypeRef"))
            {
                string sObjTypeName = xeObjTypeRef.GetAttribute("Name");
                if (!dictTypesTo.Contains(sObjTypeName))
                {
                    UpdateModel_UpdatePreview(true, 2, "Add ObjType [To] [{0}] ", sObjTypeName);
                }
                else
                {
                    dictTypesTo.Remove(sObjTypeName);
                }
            }
            foreach (string sObjTypeName in dictTypesTo.Keys)
            {
                UpdateModel_UpdatePreview(true, 2, "Remove ObjType [To] [{0}] ", sObjTypeName);
            }

            // Relation attribute definitions are compared like object type attributes. A missing
            // one gets a create line, and a changed attribute type gets one line that skips the
            // remaining checks. Otherwise display name, description and storage type are compared.
            foreach (XmlElement xe in xeRelType.SelectNodes("Attributes/Attribute"))
            {
                string sAttrName = xe.GetAttribute("Name");
                string sDisplayName2 = xe.GetAttribute("DisplayName");
                string sDescription2 = UpdateModel_GetElementText(xe, "Description", xe.GetAttribute("Description"));
                AttrStorageType eStorageType2 = xe.HasAttribute("StorageType") ? ModelUpdateComOutput.ConvertAttrStorageTypeFromString(xe.GetAttribute("StorageType")) : AttrStorageType.Standard;

                string sAttrTypeName = xe.GetAttribute("AttrTypeRef");
                IRelAttrDef attrDef = null;
                relType2.TryGetAttrDefByName(sAttrName, out attrDef);

                if (attrDef == null)
                {
                    // Create missing attr
                    UpdateModel_UpdatePreview(true, 2, "Create AttrDef [{0}]", sAttrName);
                    continue;
                }

                if (attrDef.AttrType.Name != sAttrTypeName)
                {
                    UpdateModel_UpdatePreview(true, 2, "AttrDef [{0}]: Change AttrType [{1}] -> [{2}]", attrDef.Name, attrDef.AttrType.Name, sAttrTypeName);
                    continue;
                }

                if (attrDef.DisplayName != sDisplayName2)
                {
                    UpdateModel_UpdatePreview(true, 2, "AttrDef [{0}]: Change DisplayName [{1}] -> [{2}]", attrDef.Name, attrDef.DisplayName, sDisplayName2);
                }
                if (attrDef.Description != sDescription2)
                {
                    UpdateModel_UpdatePreview(true, 2, "AttrDef [{0}]: Change Description [{1}] -> [{2}]", attrDef.Name, attrDef.Description, sDescription2);
                }
                if (attrDef.StorageType != eStorageType2)
                {
                    UpdateModel_UpdatePreview(true, 2, "AttrDef [{0}]: Change StorageType [{1}] -> [{2}]", attrDef.Name, attrDef.StorageType, eStorageType2);
                }
            }

            Hashtable htAttrDefs = new Hashtable();
            foreach (XmlElement xe in xeRelType.SelectNodes("Attributes/Attribute"))
            {
                htAttrDefs[xe.GetAttribute("Name")] = null;
            }

            // GetAttrDefs is called here without an argument. Every definition it returns whose
            // name is missing from the XML is reported as deleted.
            foreach (IRelAttrDef attrDef2 in relType2.GetAttrDefs())
            {
                if (!htAttrDefs.ContainsKey(attrDef2.Name))
                {
                    // Remove attrDef
                    UpdateModel_UpdatePreview(true, 2, "Delete AttrDef [{0}]", attrDef2.Name);
                }
            }

            // Same move check as for object and attribute types; a null package skips it.
            if (package != null && relType2.Package.Id != package.Id)
            {
                UpdateModel_UpdatePreview(true, 2, "Move to Package [{0}]", package.Name);
            }
        }

        /// <summary>
        /// The only place where items are created. Level and IsChange are stored as given and the
        /// text is stored unformatted, so braces in it stay literal.
        /// </summary>
        private void UpdateModel_UpdatePreview(bool bIsChange, int iLevel, string sText)
        {
            RaltaDor.IceNet.Core.Xml.ModelUpdatePreviewResultItem item = new RaltaDor.IceNet.Core.Xml.ModelUpdatePreviewResultItem();
            item.Level = iLevel;
            item.IsChange = bIsChange;
            item.Text = sText;
            resultItems.Add(item);
        }

        /// <summary>
        /// Formats with string.Format under the current culture, so boolean and enum arguments
        /// appear through their ToString, for example 'Change IsAbstract [False] -&gt; [True]'. A
        /// placeholder index beyond the supplied arguments throws FormatException.
        /// </summary>
        private void UpdateModel_UpdatePreview(bool bIsChange, int iLevel, string sFormat, params object[] args)
        {
            UpdateModel_UpdatePreview(bIsChange, iLevel, string.Format(sFormat, args));
        }

        /// <summary>
        /// Prefers the text of a child element named sElementName over the supplied default, which
        /// callers take from the attribute of the same name. Example: a Package with Description
        /// attribute 'a' and a Description child containing 'b' yields 'b'; without the child it
        /// yields 'a'. InnerText joins all nested text of the child.
        /// </summary>
        private string UpdateModel_GetElementText(XmlElement xeParent, string sElementName, string sDefault)
        {
            string sText = sDefault;
            XmlNode node = xeParent.SelectSingleNode(sElementName);
            if (node != null)
            {
                sText = node.InnerText;
            }
            return sText;
        }

    }
}
