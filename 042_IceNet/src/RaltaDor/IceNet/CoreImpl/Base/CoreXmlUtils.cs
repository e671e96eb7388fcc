/*
 * Writes a repository model to XML and reads it back. XmlModelExporter turns each given package
 * into a Package element under a new Model element. It writes the package's dependencies,
 * attribute types, object types, relationship types and annotations, sorting most lists by name so
 * the output order is stable. XmlModelImporter reads the same shape with several passes over the
 * Package elements: packages and attribute types first, then dependencies, object types,
 * supertypes, relationship types and annotations. Each pass resolves names only after the things
 * those names refer to have been created. Descriptions are always written as child elements, and
 * the reader prefers such an element over a Description attribute.
 */
namespace RaltaDor.IceNet.CoreImpl.Base
{
    #region Imports

    // .NET namespaces.
    using System.Collections.Generic;
    using System.Xml;
    using System.Linq;

    // IceNet namespaces.
    using RaltaDor.IceNet.Core.Model;
    using RaltaDor.IceNet.Core.Xml;

    #endregion

    /// <summary>
    /// Serializes a model to XML.
    /// </summary>
    public class XmlModelExporter : IXmlModelExporter
    {
        #region Fields

        /// <summary>
        /// Target repository.
        /// </summary>
        internal IRepository _Repository;

        #endregion

        #region Initialization

        /// <summary>
        /// Creates a new serializer instance for the specific repository.
        /// </summary>
        /// <param name="pRepository">Target repository.</param>
        public XmlModelExporter(
            IRepository pRepository)
        {
            this._Repository = pRepository;
        }

        #endregion

        #region IXmlModelExporter implementation

        /// <summary>
        /// Serializes the specified packages and their dependency tree to the XML node.
        /// </summary>
        /// <param name="aPackages">Packages to serialize.</param>
        /// <param name="xeRoot">Target node.</param>
        public void ExportModel(
            IPackage[] aPackages, XmlElement xeRoot)
        {
            // create Model node
            XmlDocument xdoc = xeRoot.OwnerDocument;
            // Elements are created through the root's owner document, because an XmlElement can
            // only be appended inside the document that created it. Each call appends one more
            // Model element as the last child of xeRoot. aPackages must not be null, since its
            // Length is read before any check.
            XmlElement xeModel = xdoc.CreateElement("Model");
            xeRoot.AppendChild(xeModel);

            // sort packages by name
            IPackage[] aPackagesSorted = new IPackage[aPackages.Length];
            System.Array.Copy(aPackages, aPackagesSorted, aPackages.Length);    // copy to preserve order in input list
            // PackageComparer uses culture-aware string.Compare on Name, so for example "Core" is
            // written before "Pipes". Array.Sort is not stable, so packages with equal names may
            // come out in either order.
            System.Array.Sort(aPackagesSorted, new PackageComparer());

            // Each array entry becomes its own Package element and nothing removes duplicates.
            // Passing the same package twice writes two Package elements with one Name, and
            // importing that output makes dPackages.Add throw.
            foreach (IPackage pkg in aPackagesSorted)
            {
                // construct Package node
                XmlElement xePackage = xdoc.CreateElement("Package");
                xeModel.AppendChild(xePackage);
                // Name is the key the importer later uses in dPackages and for repository lookups;
                // DisplayName and Version are copied as given.
                xePackage.SetAttribute("Name", pkg.Name);
                xePackage.SetAttribute("DisplayName", pkg.DisplayName);
                xePackage.SetAttribute("Version", pkg.Version);
                // The Description child comes first, so it precedes the group elements appended
                // below.
                CreateDescriptionElement(xePackage, "Description", pkg.Description);

                // create empty group nodes (optimization to avoid repeated node search)
                XmlElement xeDependencies = xdoc.CreateElement("Dependencies");
                // The five group elements are appended before any of them is filled, so inside
                // Package the order is always Description, Dependencies, AttrTypes, ObjTypes,
                // RelTypes, Annotations. They are written even when a group stays empty.
                xePackage.AppendChild(xeDependencies);
                XmlElement xeAttrTypes = xdoc.CreateElement("AttrTypes");
                xePackage.AppendChild(xeAttrTypes);
                XmlElement xeObjTypes = xdoc.CreateElement("ObjTypes");
                xePackage.AppendChild(xeObjTypes);
                XmlElement xeRelTypes = xdoc.CreateElement("RelTypes");
                xePackage.AppendChild(xeRelTypes);
                XmlElement xeAnnotations = xdoc.CreateElement("Annotations");
                xePackage.AppendChild(xeAnnotations);

                #region Dependencies

                // serialize dependencies
                IPackage[] aPkgDependencies = pkg.GetDependencies();
                // Only each dependency's name is written. The importer resolves PackageRef by name
                // after creating all packages, so this sort affects only the output order.
                System.Array.Sort(aPkgDependencies, new PackageComparer());     // sort by name
                foreach (IPackage pkgDependency in aPkgDependencies)
                {
                    // Dependency node
                    XmlElement xeDependency = xdoc.CreateElement("Dependency");
                    xeDependencies.AppendChild(xeDependency);

                    // Dependency attributes
                    xeDependency.SetAttribute("PackageRef", pkgDependency.Name);
                }

                #endregion

                #region Attribute Types

                // Array.Sort sorts the array returned by GetAttrTypes in place, by Name, using
                // AttrTypeComparer.
                IAttrType[] aAttrTypes = pkg.GetAttrTypes();
                System.Array.Sort(aAttrTypes, new AttrTypeComparer());     // sort by name

                foreach (IAttrType attrType in aAttrTypes)
                {
                    // AttrType node
                    XmlElement xeAttrTypeNode = xdoc.CreateElement("AttrType");
                    xeAttrTypes.AppendChild(xeAttrTypeNode);

                    // AttrType attributes
                    xeAttrTypeNode.SetAttribute("Name", attrType.Name);
                    xeAttrTypeNode.SetAttribute("DisplayName", attrType.DisplayName);
                    // The Type text comes from XmlConvert.AttrValueTypeMd2Xm, and the importer
                    // turns it back with AttrValueTypeXm2Md. That result also decides whether
                    // EnumValue children are read on import.
                    xeAttrTypeNode.SetAttribute("Type", XmlConvert.AttrValueTypeMd2Xm(attrType.ValueType));
                    // The Uom property is written under the attribute name Unit, which is the name
                    // the importer reads.
                    xeAttrTypeNode.SetAttribute("Unit", attrType.Uom);

                    // AttrType.Description
                    CreateDescriptionElement(xeAttrTypeNode, "Description", attrType.Description);

                    // enum values
                    if (attrType.ValueType == AttrValueType.Enum)
                    {
                        // Enum values are written unsorted, in the order GetEnumValues returns
                        // them. The importer calls AddEnumValue in document order, so this order
                        // is kept. Enum types never get a RangeSpec element here.
                        foreach (string strValue in attrType.GetEnumValues())
                        {
                            // EnumValue node
                            XmlElement xeEnumValue = xdoc.CreateElement("EnumValue");
                            xeAttrTypeNode.AppendChild(xeEnumValue);

                            xeEnumValue.AppendChild(xdoc.CreateTextNode(strValue));
                        }
                    }
                    else
                    {
                        // range spec
                        if (attrType.RangeSpec != "")
                        {
                            // RangeSpec element
                            XmlElement xeRangeSpec = xdoc.CreateElement("RangeSpec");
                            // RangeSpec is written only for non-enum types whose RangeSpec is not
                            // the empty string. On import a missing element becomes "", so an
                            // empty range reads back the same.
                            xeAttrTypeNode.AppendChild(xeRangeSpec);

                            xeRangeSpec.AppendChild(xdoc.CreateTextNode(attrType.RangeSpec));
                        }
                    }
                }

                #endregion

                #region Object Types

                IObjType[] aObjTypes = pkg.GetObjTypes();
                System.Array.Sort(aObjTypes, new ObjTypeComparer());     // sort by name

                foreach (IObjType objType in aObjTypes)
                {
                    // ObjType node
                    XmlElement xeObjType = xdoc.CreateElement("ObjType");
                    xeObjTypes.AppendChild(xeObjType);

                    // ObjType attributes
                    xeObjType.SetAttribute("Name", objType.Name);
                    xeObjType.SetAttribute("DisplayName", objType.DisplayName);
                    // Abstract is always written as "true" or "false" through
                    // ToString().ToLower(). The importer parses it with Convert.ToBoolean, which
                    // throws FormatException if the attribute is missing.
                    xeObjType.SetAttribute("Abstract", objType.IsAbstract.ToString().ToLower());

                    // Bulk is written only when true. On import a missing Bulk attribute means
                    // false, so omitting it for false changes nothing.
                    if (objType.IsBulk)
                    {
                        xeObjType.SetAttribute("Bulk", objType.IsBulk.ToString().ToLower());
                    }

                    // ObjType.Description
                    CreateDescriptionElement(xeObjType, "Description", objType.Description);

                    #region Supertypes

                    // The Supertypes element is written for every object type, even when it ends
                    // up with no ObjTypeRef children.
                    XmlElement xeSupertypes = xdoc.CreateElement("Supertypes");
                    xeObjType.AppendChild(xeSupertypes);

                    IObjType[] aObjSupertypes = objType.GetSupertypes();
                    System.Array.Sort(aObjSupertypes, new ObjTypeComparer());     // sort by name

                    foreach (IObjType objSupertype in aObjSupertypes)
                    {
                        // A supertype named "Core.Object" is left out. For supertypes
                        // [Core.Object, Equipment] only ObjTypeRef Name="Equipment" is written, so
                        // importing this output never adds Core.Object through AddSupertype.
                        if (objSupertype.Name != "Core.Object")
                        {
                            // ObjTypeRef node
                            XmlElement xeObjTypeRef = xdoc.CreateElement("ObjTypeRef");
                            xeSupertypes.AppendChild(xeObjTypeRef);

                            // ObjTypeRef attributes
                            xeObjTypeRef.SetAttribute("Name", objSupertype.Name);
                        }
                    }

                    #endregion

                    #region Attribute Definitions

                    // create Attributes node
                    XmlElement xeAttributes = xdoc.CreateElement("Attributes");
                    xeObjType.AppendChild(xeAttributes);
                    // Attribute definitions are written in the order GetAttrDefs(false) returns
                    // them, without sorting, unlike the type lists.
                    IAttrDef[] aAttrDefs = objType.GetAttrDefs(false);
                    foreach (IAttrDef attrDef in aAttrDefs)
                    {
                        // AttrDef node
                        XmlElement xeAttribute = xdoc.CreateElement("Attribute");
                        xeAttributes.AppendChild(xeAttribute);

                        // AttrDef attributes
                        xeAttribute.SetAttribute("Name", attrDef.Name);
                        xeAttribute.SetAttribute("DisplayName", attrDef.DisplayName);
                        // Only the attribute type's name is stored. The importer resolves it
                        // through the repository with GetAttrTypeByName, after the attribute types
                        // of all packages have been created.
                        xeAttribute.SetAttribute("AttrTypeRef", attrDef.AttrType.Name);

                        // AttrDef.Description
                        CreateDescriptionElement(xeAttribute, "Description", attrDef.Description);

                        // StorageType is omitted for Standard. The importer treats a missing
                        // StorageType as Standard, so Standard definitions read back correctly.
                        if (attrDef.StorageType != AttrStorageType.Standard)
                        {
                            xeAttribute.SetAttribute("StorageType", XmlConvert.AttrStorageTypeMd2Xm(attrDef.StorageType));
                        }
                    }

                    #endregion
                }

                #endregion

                #region Relationship Types

                IRelType[] aRelTypes = pkg.GetRelTypes();
                // Relationship types are sorted by Name with RelTypeComparer, the same way as the
                // other type lists.
                System.Array.Sort(aRelTypes, new RelTypeComparer());     // sort by name

                foreach (IRelType relType in aRelTypes)
                {
                    // RelType node
                    XmlElement xeRelType = xdoc.CreateElement("RelType");
                    xeRelTypes.AppendChild(xeRelType);

                    // RelType attributes
                    xeRelType.SetAttribute("Name", relType.Name);
                    xeRelType.SetAttribute("DisplayName", relType.DisplayName);
                    // Both cardinalities go through XmlConvert.CardinalityMd2Xm, and the importer
                    // reads them back with CardinalityXm2Md.
                    xeRelType.SetAttribute("CardinalityFrom", XmlConvert.CardinalityMd2Xm(relType.CardinalityFrom));
                    xeRelType.SetAttribute("CardinalityTo", XmlConvert.CardinalityMd2Xm(relType.CardinalityTo));
                    // Ordered flags are always written in lower case. The importer lower-cases the
                    // text and compares it with "true", so any other text, or a missing attribute,
                    // reads as false.
                    xeRelType.SetAttribute("OrderedFrom", relType.IsOrderedFrom.ToString().ToLower());
                    xeRelType.SetAttribute("OrderedTo", relType.IsOrderedTo.ToString().ToLower());

                    // RelType.Description
                    CreateDescriptionElement(xeRelType, "Description", relType.Description);
                    // RelType.DescriptionFrom
                    CreateDescriptionElement(xeRelType, "DescriptionFrom", relType.DescriptionFrom);
                    // RelType.DescriptionTo
                    CreateDescriptionElement(xeRelType, "DescriptionTo", relType.DescriptionTo);

                    #region Object types from

                    XmlElement xeObjTypesFrom = xdoc.CreateElement("ObjTypesFrom");
                    xeRelType.AppendChild(xeObjTypesFrom);

                    // Object types on the From side are written by name only, sorted. The importer
                    // resolves them with GetObjTypeByName and adds them with Direction.From.
                    IObjType[] aObjTypesFrom = relType.GetRelatedTypes(Direction.From);
                    System.Array.Sort(aObjTypesFrom, new ObjTypeComparer());     // sort by name

                    foreach (IObjType objType in aObjTypesFrom)
                    {
                        XmlElement xeObjTypeRef = xdoc.CreateElement("ObjTypeRef");
                        xeObjTypesFrom.AppendChild(xeObjTypeRef);
                        xeObjTypeRef.SetAttribute("Name", objType.Name);
                    }

                    #endregion

                    #region Object types to

                    XmlElement xeObjTypesTo = xdoc.CreateElement("ObjTypesTo");
                    xeRelType.AppendChild(xeObjTypesTo);

                    // The To side is written the same way; the importer adds these types with
                    // Direction.To.
                    IObjType[] aObjTypesTo = relType.GetRelatedTypes(Direction.To);
                    System.Array.Sort(aObjTypesTo, new ObjTypeComparer());     // sort by name

                    foreach (IObjType objType in aObjTypesTo)
                    {
                        XmlElement xeObjTypeRef = xdoc.CreateElement("ObjTypeRef");
                        xeObjTypesTo.AppendChild(xeObjTypeRef);
                        xeObjTypeRef.SetAttribute("Name", objType.Name);
                    }

                    #endregion

                    #region Relationsip Attribute Definitions

                    // create Attributes node
                    XmlElement xeAttributes = xdoc.CreateElement("Attributes");
                    xeRelType.AppendChild(xeAttributes);
                    // Relationship attribute definitions use the same Attribute layout as object
                    // attribute definitions and are written unsorted, in the order GetAttrDefs
                    // returns them.
                    IRelAttrDef[] aRelAttrDefs = relType.GetAttrDefs();
                    foreach (IRelAttrDef attrDef in aRelAttrDefs)
                    {
                        // AttrDef node
                        XmlElement xeAttribute = xdoc.CreateElement("Attribute");
                        xeAttributes.AppendChild(xeAttribute);

                        // AttrDef attributes
                        xeAttribute.SetAttribute("Name", attrDef.Name);
                        xeAttribute.SetAttribute("DisplayName", attrDef.DisplayName);
                        xeAttribute.SetAttribute("AttrTypeRef", attrDef.AttrType.Name);

                        // AttrDef.Description
                        CreateDescriptionElement(xeAttribute, "Description", attrDef.Description);

                        if (attrDef.StorageType != AttrStorageType.Standard)
                        {
                            xeAttribute.SetAttribute("StorageType", XmlConvert.AttrStorageTypeMd2Xm(attrDef.StorageType));
                        }
                    }

                    #endregion
                }

                #endregion

                #region Annotations

                // Annotations are sorted by object type name, then name, then Id. For the Id,
                // every leading 'a' and '.' character is removed and the rest is left-padded with
                // '0' to 10 characters. For example, ids "a.7" and "a.42" with the same type and
                // name become "0000000007" and "0000000042", so 7 comes before 42, where plain
                // string order would put "a.42" first. LINQ OrderBy is stable, so annotations that
                // tie on all keys keep their input order.
                foreach (IObject obj in pkg.GetAnnotationObjects().OrderBy(o => o.ObjType.Name)
                                                                  .ThenBy(o => o.Name)
                                                                  .ThenBy(o => o.Id.TrimStart(new char[] { 'a', '.' }).PadLeft(10, '0')))
                {
                    // node
                    XmlElement xeAnnotation = xdoc.CreateElement("Annotation");
                    xeAnnotations.AppendChild(xeAnnotation);

                    // attributes
                    IAnnotation xAnnotation = obj.Cast<IAnnotation>();
                    IAnnotationTarget target = xAnnotation.AnnotationTarget;
                    // The type tests run in this order and the first match sets TargetType and
                    // Target. If no test matches, neither attribute is written. Because IAttrDef
                    // is tested before IRelAttrDef, a target that implements both is written as
                    // ObjAttrDef.
                    if (target is IPackage xTargetPackage)
                    {
                        xeAnnotation.SetAttribute("TargetType", "Package");
                        xeAnnotation.SetAttribute("Target", xTargetPackage.Name);
                    }
                    else if (target is IAttrType xAtrTypeTarget)
                    {
                        xeAnnotation.SetAttribute("TargetType", "AttrType");
                        xeAnnotation.SetAttribute("Target", xAtrTypeTarget.Name);
                    }
                    else if (target is IObjType xObjTypeTarget)
                    {
                        xeAnnotation.SetAttribute("TargetType", "ObjType");
                        xeAnnotation.SetAttribute("Target", xObjTypeTarget.Name);
                    }
                    else if (target is IRelType xRelTypeTarget)
                    {
                        xeAnnotation.SetAttribute("TargetType", "RelType");
                        xeAnnotation.SetAttribute("Target", xRelTypeTarget.Name);
                    }
                    else if (target is IAttrDef xObjAttrDefTarget)
                    {
                        xeAnnotation.SetAttribute("TargetType", "ObjAttrDef");
                        // For attribute definitions, Target is the owning type's name, a comma,
                        // then the definition name. For example, object type "Pump" with
                        // definition "Flow" gives "Pump,Flow".
                        xeAnnotation.SetAttribute("Target", xObjAttrDefTarget.ObjType.Name + "," + xObjAttrDefTarget.Name);
                    }
                    else if (target is IRelAttrDef xRelAttrDefTarget)
                    {
                        xeAnnotation.SetAttribute("TargetType", "RelAttrDef");
                        xeAnnotation.SetAttribute("Target", xRelAttrDefTarget.RelType.Name + "," + xRelAttrDefTarget.Name);
                    }

                    // Type holds the annotation's object type name, which is also the first sort
                    // key above.
                    xeAnnotation.SetAttribute("Type", xAnnotation.ObjType.Name);
                    xeAnnotation.SetAttribute("Name", xAnnotation.Name);

                    CreateDescriptionElement(xeAnnotation, "Description", xAnnotation.Description);

                    #region Attribute Values

                    XmlElement xeAnnAttributes = xdoc.CreateElement("Attributes");
                    xeAnnotation.AppendChild(xeAnnAttributes);

                    // Only assigned values produce an Attribute element; unassigned ones are
                    // skipped with no trace in the output.
                    foreach (AttrValue attrVal in xAnnotation.GetAttrValues())
                    {
                        // assigned only
                        if (attrVal.IsValueAssigned == false)
                        {
                            continue;
                        }

                        // attribute node
                        XmlElement xeAnnAttribute = xdoc.CreateElement("Attribute");
                        xeAnnAttributes.AppendChild(xeAnnAttribute);

                        // attributes
                        xeAnnAttribute.SetAttribute("DeclaringType", attrVal.AttrDef.ObjType.Name);
                        xeAnnAttribute.SetAttribute("AttrDefName", attrVal.AttrDef.Name);

                        // value string
                        string strValue = XmlConvert.AttrValueMd2Xm(attrVal.AttrDef.AttrType.ValueType, attrVal.Value);
                        xeAnnAttribute.InnerText = strValue;
                    }

                    #endregion

                    #region Table values

                    var aRowAttrValues = obj.GetTableAttrValues();
                    // TableAttributes is written only when at least one row exists. With no rows
                    // the element is absent, unlike Attributes, which is always written.
                    if (aRowAttrValues.Any() == true)
                    {
                        // Node
                        XmlElement xeAnnTable = xdoc.CreateElement("TableAttributes");
                        xeAnnotation.AppendChild(xeAnnTable);

                        // Column nodes
                        foreach (AttrValue attrVal in obj.GetTableAttrTemplateRow())
                        {
                            // node
                            XmlElement xeAnnColumn = xdoc.CreateElement("Column");
                            xeAnnTable.AppendChild(xeAnnColumn);

                            // attributes
                            xeAnnColumn.SetAttribute("DeclaringType", attrVal.AttrDef.ObjType.Name);
                            xeAnnColumn.SetAttribute("AttrDefName", attrVal.AttrDef.Name);
                        }

                        // Row nodes
                        foreach (AttrValue[] aVals in aRowAttrValues)
                        {
                            // node
                            XmlElement xeAnnRow = xdoc.CreateElement("Row");
                            xeAnnTable.AppendChild(xeAnnRow);

                            foreach (AttrValue attrVal in aVals)
                            {
                                // node
                                XmlElement xeAnnCell = xdoc.CreateElement("Attribute");
                                xeAnnRow.AppendChild(xeAnnCell);

                                // unassigned cell
                                if (attrVal.IsValueAssigned == false)
                                {
                                    xeAnnCell.SetAttribute("IsAssigned", "false");
                                    xeAnnCell.InnerText = XmlConvert.AttrValueMd2Xm(attrVal.AttrDef.AttrType.ValueType, Utils.ModelUtils.GetDefaultValue(attrVal.AttrDef.AttrType.ValueType));
                                }
                                else
                                {
                                    // value string
                                    string strValue = XmlConvert.AttrValueMd2Xm(attrVal.AttrDef.AttrType.ValueType, attrVal.Value);
                                    xeAnnCell.InnerText = strValue;
                                }
                            }
                        }
                    }

                    #endregion
                }

                #endregion
            }
        }

        #endregion

        #region Implementation

        /// <summary>
        /// Create the Description element with specified element name and description from arguments.
        /// </summary>
        /// <param name="xeParent">Parent Element node for the Description node.</param>
        /// <param name="strElementName">Element name.</param>
        /// <param name="strDescription">Description value.</param>
        private void CreateDescriptionElement(
            XmlElement xeParent, string strElementName, string strDescription)
        {
            // create node
            XmlElement xeDescription = xeParent.OwnerDocument.CreateElement(strElementName);
            // The element is always appended, even with no text, so every described item carries
            // its description element at a fixed place among its children.
            xeParent.AppendChild(xeDescription);

            // Null and "" are handled alike: both give an empty element. When imported, its
            // InnerText is "", so a null description reads back as an empty string.
            if (!string.IsNullOrEmpty(strDescription))
            {
                xeDescription.InnerText = strDescription;
            }
            else
            {
                // IsEmpty set to true makes the element serialize in short form, such as
                // <Description />, rather than as an open and close tag pair.
                xeDescription.IsEmpty = true;
            }
        }

        /// <summary>
        /// Package comparer - compares the names of the specified packages.
        /// </summary>
        internal class PackageComparer : IComparer<IPackage>
        {
            public int Compare(IPackage p1, IPackage p2)
            {
                // string.Compare(string, string) compares culture-aware and places a null Name
                // before any non-null one; returning its result lets Array.Sort order packages by
                // Name.
                return string.Compare(p1.Name, p2.Name);
            }
        }

        /// <summary>
        /// Attribute type comparer - compares the names of the specified attribute types.
        /// </summary>
        internal class AttrTypeComparer : IComparer<IAttrType>
        {
            public int Compare(IAttrType t1, IAttrType t2)
            {
                // Same name-based, culture-aware comparison, used to sort attribute types.
                return string.Compare(t1.Name, t2.Name);
            }
        }

        /// <summary>
        /// Object type comparer - compares the names of the specified object types.
        /// </summary>
        internal class ObjTypeComparer : IComparer<IObjType>
        {
            public int Compare(IObjType t1, IObjType t2)
            {
                // Same name-based comparison. It sorts object types, supertype lists and the From
                // and To lists of relationship types.
                return string.Compare(t1.Name, t2.Name);
            }
        }

        /// <summary>
        /// Relationship type comparer - compares the names of the specified relationship types.
        /// </summary>
        internal class RelTypeComparer : IComparer<IRelType>
        {
            public int Compare(IRelType t1, IRelType t2)
            {
                // Same name-based comparison, used to sort relationship types.
                return string.Compare(t1.Name, t2.Name);
            }
        }

        #endregion
    }


    /// <summary>
    /// Deserializes a model from XML.
    /// </summary>
    public class XmlModelImporter : IXmlModelImporter
    {
        #region Fields

        /// <summary>
        /// Target repository.
        /// </summary>
        internal IRepository _Repository;

        #endregion

        #region Initialization

        /// <summary>
        /// Creates a new deserializer instance for the specified repository.
        /// </summary>
        /// <param name="pRepository">Target repository.</param>
        public XmlModelImporter(
            IRepository pRepository)
        {
            // Every create call and every name lookup in ImportModel goes through this repository.
            this._Repository = pRepository;
        }

        #endregion

        #region IXmlModelImporter implementation

        /// <summary>
        /// Imports a model from the specified collection of element nodes.
        /// </summary>
        /// <param name="cnModelRootElements">Collection of root element nodes (modules) of individual models to import.</param>
        public void ImportModel(
            ICollection<XmlElement> cnModelRootElements)
        {
            // iterate over model root elements
            foreach (XmlElement xeModelRoot in cnModelRootElements)
            {
                // import model
                ImportModel(xeModelRoot);
            }
        }

        /// <summary>
        /// Imports a model from the specified element node.
        /// </summary>
        /// <param name="xeModelRoot">Root element node (module) of a model to import.</param>
        public void ImportModel(
            XmlElement xeModelRoot)
        {
            // create object representing the correspondence between XML element (Package) and IceNet object (IPackage)
            Dictionary<string, IPackage> dPackages = new Dictionary<string, IPackage>();

            // iterate Package nodes
            XmlNodeList aPackages = xeModelRoot.SelectNodes("Package");
            // dPackages is new on each call and maps package names to the packages created in this
            // call. SelectNodes("Package") returns only direct Package children, which matches the
            // Model element written by ExportModel. A repeated package name makes dPackages.Add
            // throw ArgumentException. The later passes look packages up by the Name attribute, so
            // they rely on pkg.Name equalling that attribute.
            foreach (XmlElement xePackage in aPackages)
            {
                #region Packages

                // retrieve package attributes
                string strPackageName = xePackage.GetAttribute("Name");
                string strPackageDisplayName = xePackage.GetAttribute("DisplayName");
                // A Description child element, when present, wins over a Description attribute.
                // The attribute is only the fallback.
                string strDescription = ExtractDescription(xePackage, "Description", xePackage.GetAttribute("Description"));
                string strVersion = xePackage.GetAttribute("Version");

                // create package
                IPackage pkg = this._Repository.CreatePackage(strPackageName, strPackageDisplayName, strDescription, strVersion);

                // add package to dictionary
                dPackages.Add(pkg.Name, pkg);

                #region Attribute Types

                // recurse AttrType nodes
                foreach (XmlElement xeAttrType in xePackage.SelectNodes(
                    "AttrTypes/AttrType"))
                {
                    // retrieve attribute type attributes
                    string strAttrTypeName = xeAttrType.GetAttribute("Name");
                    string strAttrTypeDisplayName = xeAttrType.GetAttribute("DisplayName");
                    string strDescriptionAT = ExtractDescription(xeAttrType, "Description", xeAttrType.GetAttribute("Description"));
                    // Type is converted with XmlConvert.AttrValueTypeXm2Md, and the result decides
                    // below whether EnumValue children are read.
                    AttrValueType attrType = XmlConvert.AttrValueTypeXm2Md(xeAttrType.GetAttribute("Type"));
                    string strUnit = xeAttrType.GetAttribute("Unit");
                    // The indexer returns the first child element named RangeSpec. Without one,
                    // the range is "".
                    string strRangeSpec = xeAttrType["RangeSpec"] != null ? xeAttrType["RangeSpec"].InnerText : "";

                    // create attribute type
                    IAttrType attrTypeNode = _Repository.CreateAttrType(strAttrTypeName,
                        strAttrTypeDisplayName, strDescriptionAT, attrType, strUnit, strRangeSpec, pkg);

                    // EnumValue children are read only for Enum types; for any other type they are
                    // ignored.
                    if (attrType == AttrValueType.Enum)
                    {
                        // add enumeration values
                        foreach (XmlElement xeEnumValue in xeAttrType.SelectNodes("EnumValue"))
                        {
                            // InnerText is passed on exactly as it stands, including any
                            // surrounding whitespace.
                            string strValue = xeEnumValue.InnerText;
                            attrTypeNode.AddEnumValue(strValue);
                        }
                    }
                }

                #endregion
            }

            #endregion

            #region Dependencies

            // Dependencies are assigned after every package exists, so a package can depend on a
            // package that appears later in the document.
            foreach (XmlElement xePackage in aPackages)
            {
                // package
                IPackage pkg = dPackages[xePackage.GetAttribute("Name")];

                // recurse Dependencies nodes
                foreach (XmlElement xeDependency in xePackage.SelectNodes(
                    "Dependencies/Dependency"))
                {
                    // retrieve dependency attributes
                    string strDependentPackageName = xeDependency.GetAttribute("PackageRef");

                    // assign dependency
                    IPackage pkgDependency = this._Repository.GetPackageByName(strDependentPackageName);
                    // The dependency is found by name through the repository, not through
                    // dPackages.
                    pkg.AddDependency(pkgDependency);
                }
            }

            #endregion

            #region Object Types

            // This pass starts only after the first pass has created the attribute types of every
            // package, because attribute definitions look up their attribute type by name across
            // the whole repository.
            foreach (XmlElement xePackage in aPackages)
            {
                // package
                IPackage pkg = dPackages[xePackage.GetAttribute("Name")];

                // recurse ObjType nodes
                foreach (XmlElement xeObjType in xePackage.SelectNodes(
                    "ObjTypes/ObjType"))
                {
                    string strObjTypeName = xeObjType.GetAttribute("Name");
                    string strObjTypeDisplayName = xeObjType.GetAttribute("DisplayName");
                    string strDescription = ExtractDescription(xeObjType, "Description", xeObjType.GetAttribute("Description"));
                    // Abstract is required. Convert.ToBoolean accepts "true" or "false" in any
                    // case, but throws FormatException for the empty string GetAttribute returns
                    // when the attribute is missing.
                    bool bAbstract = System.Convert.ToBoolean(xeObjType.GetAttribute("Abstract"));
                    // Bulk is optional and defaults to false, matching the exporter, which writes
                    // it only when true.
                    bool bBulk = xeObjType.HasAttribute("Bulk") ? System.Convert.ToBoolean(xeObjType.GetAttribute("Bulk")) : false;

                    IObjType objType = this._Repository.CreateObjType(strObjTypeName,
                        strObjTypeDisplayName,
                        strDescription,
                        bAbstract,
                        pkg);

                    // is bulk
                    if (bBulk == true)
                    {
                        // CreateObjType takes no bulk argument, so the flag is set on the new
                        // object type afterwards.
                        objType.IsBulk = true;
                    }

                    #region Attribute Definitions

                    foreach (XmlElement xeAttribute in xeObjType.SelectNodes(
                        "Attributes/Attribute"))
                    {
                        string strAttrDefName = xeAttribute.GetAttribute("Name");
                        string strAttrDefDisplayName = xeAttribute.GetAttribute("DisplayName");
                        string strDescriptionAttr = ExtractDescription(xeAttribute, "Description", xeAttribute.GetAttribute("Description"));
                        // StorageType is optional. A missing attribute means Standard, matching
                        // the exporter, which omits Standard.
                        AttrStorageType storageType = xeAttribute.HasAttribute("StorageType") ? XmlConvert.AttrStorageTypeXm2Md(xeAttribute.GetAttribute("StorageType")) : AttrStorageType.Standard;
                        string strAttrTypeName = xeAttribute.GetAttribute("AttrTypeRef");
                        // The attribute type is looked up by the AttrTypeRef name across the
                        // repository, not only in the current package.
                        IAttrType attrType = this._Repository.GetAttrTypeByName(strAttrTypeName);

                        IAttrDef attrDef = objType.CreateAttrDef(strAttrDefName,
                            strAttrDefDisplayName, strDescriptionAttr, attrType);

                        // storage type
                        if (storageType != AttrStorageType.Standard)
                        {
                            // The StorageType property is assigned only for non-Standard values; a
                            // Standard storage type is left as it is on the new definition.
                            attrDef.StorageType = storageType;
                        }
                    }

                    #endregion
                }
            }

            #endregion

            #region Supertypes

            // recurse object types
            foreach (XmlElement xePackage in aPackages)
            {
                // Supertypes are linked only after every object type of every package exists, so a
                // supertype declared later in the document still resolves. Each object type is
                // fetched again by name from the repository.
                foreach (XmlElement xeObjType in xePackage.SelectNodes(
                    "ObjTypes/ObjType"))
                {
                    IObjType objType = this._Repository.GetObjTypeByName(xeObjType.GetAttribute("Name"));

                    foreach (XmlElement xeSupertype in xeObjType.SelectNodes(
                        "Supertypes/ObjTypeRef"))
                    {
                        // objTypeChild holds the object type named by the ObjTypeRef, and it is
                        // added as a supertype of objType.
                        IObjType objTypeChild = this._Repository.GetObjTypeByName(xeSupertype.GetAttribute("Name"));
                        objType.AddSupertype(objTypeChild);
                    }
                }
            }

            #endregion

            #region Relationship Types

            // Relationship types come after all object types exist, because their From and To
            // lists resolve object types by name.
            foreach (XmlElement xePackage in aPackages)
            {
                // package
                IPackage pkg = dPackages[xePackage.GetAttribute("Name")];

                // recurse RelType nodes
                foreach (XmlElement xeRelType in xePackage.SelectNodes(
                    "RelTypes/RelType"))
                {
                    string strRelTypeName = xeRelType.GetAttribute("Name");
                    string strRelTypeDisplayName = xeRelType.GetAttribute("DisplayName");
                    string strDescription = ExtractDescription(xeRelType, "Description", xeRelType.GetAttribute("Description"));
                    string strDescriptionFrom = ExtractDescription(xeRelType, "DescriptionFrom", xeRelType.GetAttribute("DescriptionFrom"));
                    string strDescriptionTo = ExtractDescription(xeRelType, "DescriptionTo", xeRelType.GetAttribute("DescriptionTo"));
                    Cardinality cFrom = XmlConvert.CardinalityXm2Md(xeRelType.GetAttribute("CardinalityFrom"));
                    Cardinality cTo = XmlConvert.CardinalityXm2Md(xeRelType.GetAttribute("CardinalityTo"));

                    // Ordered
                    bool bOrderedFrom = xeRelType.GetAttribute("OrderedFrom").ToLower() == "true";
                    bool bOrderedTo = xeRelType.GetAttribute("OrderedTo").ToLower() == "true";

                    // The package comes from dPackages, so the relationship type is created in the
                    // package whose element holds it.
                    IRelType relType = this._Repository.CreateRelType(strRelTypeName,
                        strRelTypeDisplayName,
                        strDescription,
                        strDescriptionFrom,
                        strDescriptionTo,
                        cFrom,
                        cTo,
                        bOrderedFrom,
                        bOrderedTo,
                        pkg);

                    // object types from
                    foreach (XmlElement xeRelObjTypeFrom in xeRelType.SelectNodes(
                        "ObjTypesFrom/ObjTypeRef"))
                    {
                        // Each From-side ObjTypeRef is resolved by name through the repository and
                        // added with Direction.From.
                        IObjType objType = this._Repository.GetObjTypeByName(xeRelObjTypeFrom.GetAttribute("Name"));
                        relType.AddObjType(objType, Direction.From);
                    }

                    // object types to
                    foreach (XmlElement xeRelObjTypeTo in xeRelType.SelectNodes(
                        "ObjTypesTo/ObjTypeRef"))
                    {
                        // Each To-side ObjTypeRef is resolved the same way and added with
                        // Direction.To.
                        IObjType objType = this._Repository.GetObjTypeByName(xeRelObjTypeTo.GetAttribute("Name"));
                        relType.AddObjType(objType, Direction.To);
                    }

                    #region Attribute Definitions

                    foreach (XmlElement xeAttribute in xeRelType.SelectNodes(
                        "Attributes/Attribute"))
                    {
                        string strAttrDefName = xeAttribute.GetAttribute("Name");
                        string strAttrDefDisplayName = xeAttribute.GetAttribute("DisplayName");
                        string strDescriptionAttr = ExtractDescription(xeAttribute, "Description", xeAttribute.GetAttribute("Description"));
                        // Same rules as for object attribute definitions: StorageType defaults to
                        // Standard, and the attribute type is resolved by its AttrTypeRef name.
                        AttrStorageType storageType = xeAttribute.HasAttribute("StorageType") ? XmlConvert.AttrStorageTypeXm2Md(xeAttribute.GetAttribute("StorageType")) : AttrStorageType.Standard;
                        string strAttrTypeName = xeAttribute.GetAttribute("AttrTypeRef");
                        IAttrType attrType = this._Repository.GetAttrTypeByName(strAttrTypeName);

                        IRelAttrDef attrDef = relType.CreateAttrDef(strAttrDefName,
                            strAttrDefDisplayName, strDescriptionAttr, attrType);

                        // storage type
                        if (storageType != AttrStorageType.Standard)
                        {
                            attrDef.StorageType = storageType;
                        }
                    }

                    #endregion
                }
            }

            #endregion

            #region Annotations

            // annotation helper
            XmlExport xAnnotationHelper = new XmlExport(this._Repository);

            // recurse root-level annotation nodes
            foreach (XmlElement xePackage in aPackages)
            {
                // package
                IPackage pkg = dPackages[xePackage.GetAttribute("Name")];

                // Annotations are parsed last, after all packages, types and attribute definitions
                // exist. These are the only kinds that the Target attributes written by
                // ExportModel can name. One xAnnotationHelper instance serves every package, and
                // each call gets the package that holds the Annotation element.
                foreach (XmlElement xeAnnotation in xePackage.SelectNodes(
                    "Annotations/Annotation"))
                {
                    // create object
                    xAnnotationHelper.ParseAnnotation(pkg, xeAnnotation);
                }
            }

            #endregion
        }

        #endregion

        #region Implementation

        /// <summary>
        /// Extract the Description value in the specified parent Element node, optionally using also the alternate
        /// value. The Description node gets preference if it exists.
        /// </summary>
        /// <param name="xeParent">Parent node to search.</param>
        /// <param name="strDescriptionNodeName">Name of the description element to search.</param>
        /// <param name="strAssignedDescription">Value assigned (already retrieved Description attribute).</param>
        /// <returns>String value extracted from the node.</returns>
        private string ExtractDescription(
            XmlElement xeParent, string strDescriptionNodeName, string strAssignedDescription)
        {
            string content = strAssignedDescription;

            // SelectSingleNode with a plain name returns the first direct child with that name.
            // When such a child exists, its InnerText replaces the attribute value even if it is
            // empty. For example, attribute "Pump" together with <Description /> yields "".
            XmlNode xnDescription = xeParent.SelectSingleNode(strDescriptionNodeName);
            if (xnDescription != null)
            {
                content = xnDescription.InnerText;
            }

            // With the callers in this file the result is never null: GetAttribute returns "" for
            // a missing attribute, and InnerText returns a string.
            return content;
        }

        #endregion
    }
}
