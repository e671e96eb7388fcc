using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Xml;

namespace RaltaDor.IceNet.CoreImpl.Base.Xml
{
    /// <summary>
    /// Applies an XML model description to the repository. Packages and their attribute, object and
    /// relation types are created, updated, moved or destroyed so the store matches the XML.
    /// </summary>
    public class XmlModelUpdater : IXmlModelUpdater
    {
        private
            IRepository repository;
        private
            bool useAdvancedAnalysis = false;
        private
            qwqhjx mainTypeAnalyzer;
        private
            bool allowAttributeTravel = false;
        private
            bool allowMainTypeTravel = false;
        private
            bool allowPackageSorting = false;
        private
            qwqhkz<string>
            nameList = new qwqhkz<string>();
        private
            qwqhkz<string>
            secondNameList = new qwqhkz<string>();
        private
            qwqhkz<qwqhkr<string, string>>
            namePairList = new qwqhkz<qwqhkr<string, string>>();

        public XmlModelUpdater(IRepository pRepository)
        {
            repository = pRepository;
            // The analyzer works against the same repository this updater modifies.
            mainTypeAnalyzer = new qwqhjz(pRepository);
        }

        //====================================================================
        // Properties
        //====================================================================

        // AllowAttributeTravel property
        public bool AllowAttributeTravel
        {
            get
            {
                return allowAttributeTravel;
            }
            set
            {
                allowAttributeTravel = value;
            }
        }

        // AllowMainTypeTravel property
        public bool AllowMainTypeTravel
        {
            get
            {
                return allowMainTypeTravel;
            }
            set
            {
                allowMainTypeTravel = value;
            }
        }

        // AllowPackageSorting Property
        public bool AllowPackageSorting
        {
            get
            {
                return allowPackageSorting;
            }
            set
            {
                allowPackageSorting = value;
            }
        }

        // UseAdvancedAnalysis Property
        public bool UseAdvancedAnalysis
        {
            get
            {
                return useAdvancedAnalysis;
            }
            set
            {
                useAdvancedAnalysis = value;
            }
        }

        //====================================================================
        // Methods
        //====================================================================

        public void UpdateModel(XmlElement xeModelRoot)
        {
            // A single root is wrapped so it takes the same path as a collection of roots.
            UpdateModel(new XmlElement[] { xeModelRoot });
        }

        /// <summary>
        /// IMPORTANT: In order to execute this method without exceptions, it is crucial to
        /// first resolve package dependencies in a proper order. E.g. ProjectLib depends on CoreLib,
        /// so CoreLib must be updated before ProjectLib. Although within one package object types
        /// can be updated in
        /// any order, because of the IceNet guarantee that an object remains the same over
        /// its whole lifetime and the order of creation and gathering of family members, the
        /// parent must exist before the child can be created - and so here we only have to process
        /// it from the topmost object to the lowest.
        /// </summary>
        public void UpdateModel(ICollection<XmlElement> cnModelRootElements)
        {
            // Root elements and their packages are processed in the order given. Each package's
            // dependencies must already have been handled.
            foreach (XmlElement relmnt in cnModelRootElements)
            {
                foreach (XmlElement packageElement in relmnt.SelectNodes("Package"))
                {
                    // Each PackageElement stands for a package that contains
                    // all possible information about associated attribute types 
                    // and object types.
                    // It also contains prerequisites package names. These
                    // packages must have been updated before this package
                    // is processed, in order to resolve the object type
                    // of possible attribute definition's attribute type.
                    string packageName = packageElement.GetAttribute("Name");
                    packageElement.GetAttribute("DisplayName");
                    GetSubelementValue(packageElement, "Description", packageElement.GetAttribute("Description"));
                    packageElement.GetAttribute("Version");

                    // Now read the full node information
                    if (!qwqhkq.ketjbw(repository, packageName))
                    {
                        CreatePackage(packageElement);
                    }
                    else
                    {
                        UpdatePackage(packageElement);
                    }
                }
            }
        }

        /// <summary>
        /// Only the basic properties are set at creation. Contents, dependencies and types are then
        /// filled in by the same path used for existing packages.
        /// </summary>
        private void CreatePackage(XmlElement xePackage)
        {
            string str_name = xePackage.GetAttribute("Name");
            string str_displayname = xePackage.GetAttribute("DisplayName");
            string str_description = GetSubelementValue(xePackage, "Description", xePackage.GetAttribute("Description"));
            string str_version = xePackage.GetAttribute("Version");

            repository.CreatePackage(str_name, str_displayname, str_description, str_version);

            // Done with setting basic properties. Now update contents!
            UpdatePackage(xePackage);
        }


        private void UpdatePackage(XmlElement xePackage)
        {
            // Gather information contained in the xml node.
            string str_name = xePackage.GetAttribute("Name");
            string str_displayname = xePackage.GetAttribute("DisplayName");
            string str_description = GetSubelementValue(xePackage, "Description", xePackage.GetAttribute("Description"));
            string str_version = xePackage.GetAttribute("Version");

            // Gather the package equal to the xml node
            IPackage package = repository.GetPackageByName(str_name);

            // Set the easy primitive package properties
            if (package.DisplayName != str_displayname) { package.DisplayName = str_displayname; }
            if (package.Description != str_description) { package.Description = str_description; }
            if (package.Version != str_version) { package.Version = str_version; }

            // Then the dependencies
            Hashtable htr_newDependencies = new Hashtable();
            Hashtable htr_oldDependencies = new Hashtable();

            // Gather names of dependencies. There can be duplicate entries,
            // which we do not have to care about here.
            foreach (IPackage cdmp in package.GetDependencies())
            {
                // Only the keys matter, so duplicate dependency names simply collapse into one
                // entry.
                htr_oldDependencies[cdmp.Name] = null;
            }

            // Add new dependencies which are not already there.
            // Ignore dependencies that are only in this xml node. They will have been created
            // when updating the xml node that originally resulted in the creation of those
            // packages. Unless those packages are defined in an xml node for which no modification
            // is required (not updated).
            foreach (XmlElement relmnt in xePackage.SelectNodes("Dependencies/Dependency"))
            {
                string str_pkgreflname = relmnt.GetAttribute("PackageRef");
                if (!htr_oldDependencies.Contains(str_pkgreflname))
                {
                    // The referenced package must already exist in the repository, which is why
                    // dependency packages have to be processed first.
                    IPackage pkt_newdephandle = repository.GetPackageByName(str_pkgreflname);
                    package.AddDependency(pkt_newdephandle);
                }

                // Even if we did not process it, remember this one as "new"
                // in order to destroy all existing deps that are not in that table.
                htr_newDependencies[str_pkgreflname] = null;
            }

            // Destroy obsolete dependencies
            foreach (IPackage cdmp in package.GetDependencies())
            {
                if (!htr_newDependencies.Contains(cdmp.Name))
                {
                    package.RemoveDependency(cdmp);
                }
            }

            // Then the attribute types
            Hashtable htr_atytypelist = new Hashtable();
            foreach (XmlElement relmnt in xePackage.SelectNodes("AttrTypes/AttrType"))
            {
                string str_atyname = relmnt.GetAttribute("Name");
                relmnt.GetAttribute("DisplayName");
                GetSubelementValue(relmnt, "Description", relmnt.GetAttribute("Description"));
                AttrValueType att_type = qwqhjw.snfoou(relmnt.GetAttribute("Type"));
                relmnt.GetAttribute("Unit");
                if (relmnt["RangeSpec"] != null)
                {
                    string str_rangespec = relmnt["RangeSpec"].InnerText;
                }

                if (!qwqhkq.ketjbx(repository, str_atyname))
                {
                    // A new attribute type
                    CreateAttributeType(relmnt, package);
                }
                else
                {
                    IAttrType attrtype = repository.GetAttrTypeByName(str_atyname);

                    // A changed value type goes through Reconstruction, because
                    // UpdateAttributeType refuses a value type that differs from the stored one.
                    if (att_type != attrtype.ValueType)
                    {
                        // Type of an existing attribute type cannot be changed
                        Reconstruction(relmnt);
                    }
                    else
                    {
                        // Update other properties of the attribute type
                        UpdateAttributeType(relmnt, package);
                    }
                }

                // Save name of attribute type in hashtable in order to destroy
                // non-existent attribute types afterwards.
                htr_atytypelist[str_atyname] = null;
            }

            // Destroy attribute types that were not found in the ProjectML.
            // This can happen, if an attribute definition was deleted from an object or relation type.
            foreach (IAttrType atytype in package.GetAttrTypes())
            {
                if (!htr_atytypelist.ContainsKey(atytype.Name))
                {
                    atytype.Destroy();
                }
            }

            // Then read the object types
            Hashtable htr_objtypelist = new Hashtable();
            foreach (XmlElement relmnt in xePackage.SelectNodes("ObjTypes/ObjType"))
            {
                string str_objname = relmnt.GetAttribute("Name");
                if (!qwqhkq.ketjby(repository, str_objname))
                {
                    CreateObjectType(relmnt, package);
                }
            }
            // This is a second pass on purpose. The first pass creates every missing object type
            // in the package, so supertype references to types listed later in the same package
            // can be resolved here.
            foreach (XmlElement relmnt in xePackage.SelectNodes("ObjTypes/ObjType"))
            {
                string str_objname = relmnt.GetAttribute("Name");
                UpdateObjectType(relmnt, package);

                // Save name of object type in hashtable in order to destroy
                // non-existent object types afterwards.
                htr_objtypelist[str_objname] = null;
            }

            // Destroy obsolete object types
            foreach (IObjType objtype in package.GetObjTypes())
            {
                if (!htr_objtypelist.ContainsKey(objtype.Name))
                {
                    objtype.Destroy();
                }
            }

            // Then read the relation types
            Hashtable htr_reltypelist = new Hashtable();
            foreach (XmlElement relmnt in xePackage.SelectNodes("RelTypes/RelType"))
            {
                string str_relname = relmnt.GetAttribute("Name");
                relmnt.GetAttribute("DisplayName");
                GetSubelementValue(relmnt, "Description", relmnt.GetAttribute("Description"));
                GetSubelementValue(relmnt, "DescriptionFrom", relmnt.GetAttribute("DescriptionFrom"));
                GetSubelementValue(relmnt, "DescriptionTo", relmnt.GetAttribute("DescriptionTo"));
                qwqhjw.snfooy(relmnt.GetAttribute("CardinalityFrom"));
                qwqhjw.snfooy(relmnt.GetAttribute("CardinalityTo"));
                // The comparison ignores case, so "True" and "TRUE" count as true. A missing or
                // any other value counts as false.
                bool bln_orderedFrom = relmnt.GetAttribute("OrderedFrom").ToLower() == "true";
                bool bln_orderedTo = relmnt.GetAttribute("OrderedTo").ToLower() == "true";

                if (!qwqhkq.ketjbz(repository, str_relname))
                {
                    CreateRelationType(relmnt, package);
                }
                else
                {
                    UpdateRelationType(relmnt, package);
                }
                htr_reltypelist[str_relname] = null;
            }
            // Destroy obsolete relation types
            foreach (IRelType reltype in package.GetRelTypes())
            {
                if (!htr_reltypelist.ContainsKey(reltype.Name))
                {
                    reltype.Destroy();
                }
            }

            // Set the sort order for the package's object and relation types
            qwqhjl sorter = new qwqhjl(repository);
            // Sorting runs last, once all object and relation types of the package exist and
            // obsolete ones have been removed.
            sorter.rjikvk(package, xePackage);
        }

        private IAttrType CreateAttributeType(XmlElement xeAttrType, IPackage package)
        {
            string str_name = xeAttrType.GetAttribute("Name");
            string str_displayname = xeAttrType.GetAttribute("DisplayName");
            string str_description = GetSubelementValue(xeAttrType, "Description", xeAttrType.GetAttribute("Description"));
            AttrValueType att_type = qwqhjw.snfoou(xeAttrType.GetAttribute("Type"));
            string str_uom = xeAttrType.GetAttribute("Unit");
            // A missing RangeSpec element is stored as an empty string.
            string str_rangespec = xeAttrType["RangeSpec"] != null ? xeAttrType["RangeSpec"].InnerText : "";

            // Create main data of the attribute type
            IAttrType attrtype = repository.CreateAttrType(str_name, str_displayname, str_description, att_type, str_uom, str_rangespec, package);

            // Read enum values
            foreach (XmlElement relmntenum in xeAttrType.SelectNodes("EnumValue"))
            {
                attrtype.AddEnumValue(relmntenum.InnerText);
            }

            return attrtype;
        }

        private void UpdateAttributeType(XmlElement xeAttrType, IPackage package)
        {
            // Get the corresponding attribute type
            string str_name = xeAttrType.GetAttribute("Name");
            string str_displayname = xeAttrType.GetAttribute("DisplayName");
            string str_description = GetSubelementValue(xeAttrType, "Description", xeAttrType.GetAttribute("Description"));
            AttrValueType att_type = qwqhjw.snfoou(xeAttrType.GetAttribute("Type"));
            string str_uom = xeAttrType.GetAttribute("Unit");
            string str_rangespec = xeAttrType["RangeSpec"] != null ? xeAttrType["RangeSpec"].InnerText : "";
            IAttrType attrtype = repository.GetAttrTypeByName(str_name);

            // Set the easy primitive properties
            if (str_displayname != attrtype.DisplayName) { attrtype.DisplayName = str_displayname; }
            if (str_description != attrtype.Description) { attrtype.Description = str_description; }

            // Check if something that cannot be changed has been changed.
            // The type cannot be changed. Create another attrtype for that.
            if (att_type != attrtype.ValueType)
            {
                // This is reached only when the value type differs, which the caller routes to
                // Reconstruction instead of here.
                qwqhkm.gpnwim(null, "Attribute value types cannot be changed.");
            }
            if (str_uom != attrtype.Uom) { attrtype.Uom = str_uom; }

            // Range specification can be changed.
            if (str_rangespec != attrtype.RangeSpec) { attrtype.RangeSpec = str_rangespec; }

            // If it is an enum attribute, we must read the enumerated values
            if (attrtype.ValueType == AttrValueType.Enum)
            {
                // 1. Copy existing enum values into an array
                qwqhkz<string> existingEnumValues = new qwqhkz<string>();

                // The second list holds the values that should exist after the update
                qwqhkz<string> expectedEnumValues = new qwqhkz<string>();

                // Read enum values from the ProjectML node ...
                XmlNodeList xmlEnumValueNodes = xeAttrType.SelectNodes("EnumValue");
                foreach (XmlElement relmntenum in xmlEnumValueNodes)
                {
                    expectedEnumValues.Add(relmntenum.InnerText);
                }

                // 1. Copy existing enum values into an array
                foreach (string val in attrtype.GetEnumValues())
                {
                    existingEnumValues.Add(val);
                }

                // 2. Remove values that do not exist in the table of desired values
                foreach (string val in existingEnumValues)
                {
                    if (!expectedEnumValues.Contains(val))
                    {
                        attrtype.RemoveEnumValue(val);
                    }
                }

                // 3. Add new enum values (values from the ProjectML node, which did not exist as single enum value before)
                foreach (string val in expectedEnumValues)
                {
                    if (!existingEnumValues.Contains(val))
                    {
                        attrtype.AddEnumValue(val);
                    }
                }

                // 4. Update the order of enum values.
                string[] list = new string[xmlEnumValueNodes.Count];
                for (int i = 0; i < xmlEnumValueNodes.Count; i++)
                {
                    list[i] = xmlEnumValueNodes[i].InnerText;
                }
                attrtype.SetEnumValueIndices(list);
            }

            // Move to the correct package if not already correct.
            if (attrtype.Package.Id != package.Id)
            {
                attrtype.MoveToPackage(package);
            }
        }

        /// <summary>
        /// Rebuilds an attribute type whose value type changed, since that cannot be altered in
        /// place. It renames the old type, creates a new one from the XML, recreates every
        /// attribute definition that used the old type so it points at the new one, and then
        /// destroys the old type.
        /// </summary>
        private void Reconstruction(XmlElement xeAttrType)
        {
            // Get the corresponding attribute type
            string str_name = xeAttrType.GetAttribute("Name");
            IAttrType attrtype = repository.GetAttrTypeByName(str_name);

            // Get existing usage data, so we can re-link it later
            attrtype.GetWhereUsedList(out IAttrDef[] attrDefs, out IRelAttrDef[] relAttrDefs);

            // Give the old attribute type a temporary name
            IAttrType fakeAttrtype = attrtype;
            // The old attribute type keeps its identity but takes a unique temporary name, which
            // frees the original name for the replacement created next. The GUID's dashes become
            // underscores, so "Length" becomes "Length" followed by 32 hex digits in five
            // underscore-separated groups.
            fakeAttrtype.Name = fakeAttrtype.Name + Guid.NewGuid().ToString().Replace("-", "_");

            // Create the new attribute type
            IAttrType newAttrType = CreateAttributeType(xeAttrType, attrtype.Package);

            // Re-link attrdefs to new attribute type
            foreach (IAttrDef attrDef in attrDefs)
            {
                IObjType objtype = attrDef.ObjType;
                string ad_name = attrDef.Name;
                string ad_displayname = attrDef.DisplayName;
                string ad_description = attrDef.Description;

                // The definition cannot be repointed, so it is destroyed and recreated on the same
                // owner with the same name, display name and description, now bound to the new
                // attribute type.
                attrDef.Destroy();
                objtype.CreateAttrDef(ad_name, ad_displayname, ad_description, newAttrType);
            }

            // Re-link relattrdefs to new attribute type
            foreach (IRelAttrDef relAttrDef in relAttrDefs)
            {
                IRelType objtype = relAttrDef.RelType;
                string ad_name = relAttrDef.Name;
                string ad_displayname = relAttrDef.DisplayName;
                string ad_description = relAttrDef.Description;

                relAttrDef.Destroy();
                objtype.CreateAttrDef(ad_name, ad_displayname, ad_description, newAttrType);
            }

            // Destroy original attribute type
            attrtype.Destroy();
        }



        private void CreateObjectType(XmlElement xeObjType, IPackage package)
        {
            string str_name = xeObjType.GetAttribute("Name");
            string str_displayname = xeObjType.GetAttribute("DisplayName");
            string str_description = GetSubelementValue(xeObjType, "Description", xeObjType.GetAttribute("Description"));
            // Abstract is required. A missing attribute yields an empty string, and
            // Convert.ToBoolean throws a FormatException for that.
            bool bln_isabstract = Convert.ToBoolean(xeObjType.GetAttribute("Abstract"));
            // Bulk is optional and defaults to false when the attribute is absent.
            bool bln_isbulk = xeObjType.HasAttribute("Bulk") ? Convert.ToBoolean(xeObjType.GetAttribute("Bulk")) : false;

            // Create object type without based-on and supertypes yet. They are set later.
            IObjType objtype = repository.CreateObjType(str_name, str_displayname, str_description, bln_isabstract, package);
            if (bln_isbulk)
            {
                objtype.IsBulk = true;
            }
        }


        private void UpdateObjectType(XmlElement xeObjType, IPackage package)
        {
            // Get the corresponding object type
            string str_name = xeObjType.GetAttribute("Name");
            string str_displayname = xeObjType.GetAttribute("DisplayName");
            string str_description = GetSubelementValue(xeObjType, "Description", xeObjType.GetAttribute("Description"));
            bool bln_isabstract = Convert.ToBoolean(xeObjType.GetAttribute("Abstract"));
            bool bln_isbulk = xeObjType.HasAttribute("Bulk") ? Convert.ToBoolean(xeObjType.GetAttribute("Bulk")) : false;
            IObjType objtype = repository.GetObjTypeByName(str_name);

            // Set the easy primitive properties
            if (str_displayname != objtype.DisplayName) { objtype.DisplayName = str_displayname; }
            if (str_description != objtype.Description) { objtype.Description = str_description; }
            if (bln_isabstract != objtype.IsAbstract) { objtype.IsAbstract = bln_isabstract; }
            if (bln_isbulk != objtype.IsBulk) { objtype.IsBulk = bln_isbulk; }

            // Then the supertypes
            IDictionary htr_supertypelist = new System.Collections.Specialized.HybridDictionary();

            foreach (IObjType supertype in objtype.GetSupertypes())
            {
                // "Core.Object" is the supertype that is added by default - but should not be
                // read from xml; if it is found in the database it will be reused though
                if (supertype.Name != "Core.Object")
                {
                    htr_supertypelist[supertype.Name] = null;
                }
            }
            foreach (XmlElement relmnt in xeObjType.SelectNodes("Supertypes/ObjTypeRef"))
            {
                string str_objtypename = relmnt.GetAttribute("Name");
                if (!htr_supertypelist.Contains(str_objtypename))
                {
                    // Don't forget order!
                    IObjType objOfSupertype = repository.GetObjTypeByName(str_objtypename);
                    objtype.AddSupertype(objOfSupertype);
                }
                else
                {
                    // It's already there, don't delete it later
                    htr_supertypelist.Remove(str_objtypename);
                }
            }
            // Destroy non existing supertypes
            #region Destroy Supertypes

            foreach (string str_objtypename in htr_supertypelist.Keys)
            {
                IObjType existingsupertype = repository.GetObjTypeByName(str_objtypename);
                objtype.RemoveSupertype(existingsupertype);
            }

            #endregion


            // The advanced path tries to move unlisted definitions to a main type instead of
            // always destroying them.
            if (UseAdvancedAnalysis)
            {
                #region AttrTypedefs

                // For each existing attrdef, try to find the name in new list.
                // If there is no match, the attribute was probably moved to another object type.
                // If no main type is set, we just have to destroy that attrdef. Else we try to find a path
                // between the objecttypes. If we can find a path to this very objecttype, we have to destroy
                // it. Else we have to move the attrdef.
                foreach (XmlElement xeAttribute in xeObjType.SelectNodes("Attributes/Attribute"))
                {
                    string str_attrdefname = xeAttribute.GetAttribute("Name");
                    string str_attrdefdisplayname = xeAttribute.GetAttribute("DisplayName");
                    string str_attrdefdescription = GetSubelementValue(xeAttribute, "Description", xeAttribute.GetAttribute("Description"));
                    // StorageType is optional and defaults to REGULAR.
                    AttrStorageType att_attrdefstoragetype = xeAttribute.HasAttribute("StorageType") ? qwqhjw.snfoow(xeAttribute.GetAttribute("StorageType")) : AttrStorageType.REGULAR;
                    string str_attrtyperef = xeAttribute.GetAttribute("AttrTypeRef");

                    // Try to find it by name
                    objtype.TryGetAttrDefByName(str_attrdefname, out IAttrDef attrdef);
                    if (attrdef == null)
                    {
                        IAttrType atytyp = repository.GetAttrTypeByName(str_attrtyperef);

                        attrdef = objtype.CreateAttrDef(str_attrdefname, str_attrdefdisplayname, str_attrdefdescription, atytyp);
                        // A new definition starts with regular storage, so the storage type is set
                        // only when the XML asks for something else.
                        if (att_attrdefstoragetype != AttrStorageType.REGULAR)
                        {
                            attrdef.StorageType = att_attrdefstoragetype;
                        }
                    }
                    else if (attrdef.AttrType.Name != str_attrtyperef)
                    {
                        // What do we do here? At first we have to decide whether the type was changed
                        // or if the attribute was replaced by another one. It's tricky: the user could
                        // have changed both at the same time. Only two cases make sense...
                        repository.TryGetAttrTypeByName(str_attrtyperef, out IAttrType newatyt);
                        // The attribute type is looked up by the referenced type name from
                        // AttrTypeRef. It is reused only if its value type and
                        // unit match the current type. Otherwise the definition is rebuilt against
                        // AttrTypeRef.
                        if (newatyt != null && newatyt.ValueType == attrdef.AttrType.ValueType && newatyt.Uom == attrdef.AttrType.Uom)
                        {
                            // Var newatyt is a new atytype. This was certainly just a type change.
                            // But we only reuse it if the new type's value type and unit of measure
                            // are identical to the old one. If not, we just create another attrdef.
                            attrdef.ChangeAttrType(newatyt);
                        }
                        else
                        {
                            IAttrType atytyp = repository.GetAttrTypeByName(str_attrtyperef);
                            attrdef.Destroy();
                            attrdef = objtype.CreateAttrDef(str_attrdefname, str_attrdefdisplayname, str_attrdefdescription, atytyp);
                            if (att_attrdefstoragetype != AttrStorageType.REGULAR)
                            {
                                attrdef.StorageType = att_attrdefstoragetype;
                            }
                        }
                    }
                    else
                    {
                        // Update other properties of the attribute type
                        if (attrdef.DisplayName != str_attrdefdisplayname) { attrdef.DisplayName = str_attrdefdisplayname; }
                        if (attrdef.Description != str_attrdefdescription) { attrdef.Description = str_attrdefdescription; }
                        if (attrdef.StorageType != att_attrdefstoragetype) { attrdef.StorageType = att_attrdefstoragetype; }
                    }
                }

                // Destroy all attrdefs that did not make it into the above created hashtable
                // which was created from the xml node, or move them to their main type.
                {
                    Hashtable htr_attrdeflist = new Hashtable();
                    foreach (XmlElement xeAttribute in xeObjType.SelectNodes("Attributes/Attribute"))
                    {
                        htr_attrdeflist[xeAttribute.GetAttribute("Name")] = null;
                    }
                    foreach (IAttrDef attrdef in objtype.GetAttrDefs(false))
                    {
                        if (!htr_attrdeflist.ContainsKey(attrdef.Name))
                        {

                            // A definition missing from the XML is moved to the main type the
                            // analyzer reports for this object type and attribute name. If the
                            // analyzer reports no main type, the definition is destroyed.
                            if (mainTypeAnalyzer.uixlqo(str_name, attrdef.Name))
                            {
                                MainTypeAnalysisKey key = mainTypeAnalyzer.uixlqp(str_name, attrdef.Name);
                                IObjType mainobjtype = repository.GetObjTypeByName(key.mainTypeName);
                                attrdef.MoveToObjType(mainobjtype);
                            }
                            else
                            {
                                attrdef.Destroy();
                            }

                        }
                    }
                }

                #endregion
            }
            else
            {
                #region AttrTypedefs

                // For each existing attrdef, try to find the name in new list and update any primitive values.
                // If there is no match, the attribute gets destroyed.
                foreach (XmlElement xeAttribute in xeObjType.SelectNodes("Attributes/Attribute"))
                {
                    string str_attrdefname = xeAttribute.GetAttribute("Name");
                    string str_attrdefdisplayname = xeAttribute.GetAttribute("DisplayName");
                    string str_attrdefdescription = GetSubelementValue(xeAttribute, "Description", xeAttribute.GetAttribute("Description"));
                    AttrStorageType att_attrdefstoragetype = xeAttribute.HasAttribute("StorageType") ? qwqhjw.snfoow(xeAttribute.GetAttribute("StorageType")) : AttrStorageType.REGULAR;
                    string str_attrtyperef = xeAttribute.GetAttribute("AttrTypeRef");

                    // Try to find it by name
                    objtype.TryGetAttrDefByName(str_attrdefname, out IAttrDef attrdef);
                    if (attrdef == null)
                    {
                        IAttrType atytyp = repository.GetAttrTypeByName(str_attrtyperef);
                        attrdef = objtype.CreateAttrDef(str_attrdefname, str_attrdefdisplayname, str_attrdefdescription, atytyp);
                        if (att_attrdefstoragetype != AttrStorageType.REGULAR)
                        {
                            attrdef.StorageType = att_attrdefstoragetype;
                        }
                    }
                    else if (attrdef.AttrType.Name != str_attrtyperef)
                    {
                        // The attrdef stays, but has got another attrtype instead.
                        // This can happen with an unchanged model in some cases,
                        // e.g. if the model is imported from one server to another
                        IAttrType atytyp = repository.GetAttrTypeByName(str_attrtyperef);
                        attrdef.Destroy();
                        attrdef = objtype.CreateAttrDef(str_attrdefname, str_attrdefdisplayname, str_attrdefdescription, atytyp);
                        if (att_attrdefstoragetype != AttrStorageType.REGULAR)
                        {
                            attrdef.StorageType = att_attrdefstoragetype;
                        }
                    }
                    else
                    {
                        // Update other properties of the attribute type
                        if (attrdef.DisplayName != str_attrdefdisplayname) { attrdef.DisplayName = str_attrdefdisplayname; }
                        if (attrdef.Description != str_attrdefdescription) { attrdef.Description = str_attrdefdescription; }
                        if (attrdef.StorageType != att_attrdefstoragetype) { attrdef.StorageType = att_attrdefstoragetype; }
                    }
                }

                //  Destroy all attrdefs that did not make it into the above created hashtable.
                {
                    Hashtable htr_attrdeflist = new Hashtable();
                    foreach (XmlElement xeAttribute in xeObjType.SelectNodes("Attributes/Attribute"))
                    {
                        htr_attrdeflist[xeAttribute.GetAttribute("Name")] = null;
                    }
                    foreach (IAttrDef attrdef in objtype.GetAttrDefs(false))
                    {
                        if (!htr_attrdeflist.ContainsKey(attrdef.Name))
                        {
                            attrdef.Destroy();
                        }
                    }
                }

                #endregion
            }


            // Build the order of attributes as requested
            Hashtable htr_attrdefs = new Hashtable();

            // After the create and destroy passes above, the stored definitions are expected to
            // match the XML list by name. The array is sized from the stored set and filled in XML
            // order. For example, if the XML lists B then A, SetAttrDefIndices receives [B, A].
            foreach (IAttrDef attrdef in objtype.GetAttrDefs(false))
            {
                htr_attrdefs[attrdef.Name] = attrdef;
            }
            IAttrDef[] attrdefarray = new IAttrDef[htr_attrdefs.Count];

            int index = 0;
            foreach (XmlElement xeAttribute in xeObjType.SelectNodes("Attributes/Attribute"))
            {
                attrdefarray[index] = (IAttrDef)htr_attrdefs[xeAttribute.GetAttribute("Name")];
                index++;
            }
            objtype.SetAttrDefIndices(attrdefarray);

            // Move a type to the correct package if defined in xml and not already in the correct one.
            if ((package != null) && objtype.Package.Id != package.Id)
            {
                objtype.MoveToPackage(package);
            }
        }


        private void CreateRelationType(XmlElement xeRelType, IPackage package)
        {
            string str_name = xeRelType.GetAttribute("Name");
            string str_displayname = xeRelType.GetAttribute("DisplayName");
            string str_description = GetSubelementValue(xeRelType, "Description", xeRelType.GetAttribute("Description"));
            string str_descriptionfrom = GetSubelementValue(xeRelType, "DescriptionFrom", xeRelType.GetAttribute("DescriptionFrom"));
            string str_descriptionto = GetSubelementValue(xeRelType, "DescriptionTo", xeRelType.GetAttribute("DescriptionTo"));
            Cardinality cardfrom = qwqhjw.snfooy(xeRelType.GetAttribute("CardinalityFrom"));
            Cardinality cardto = qwqhjw.snfooy(xeRelType.GetAttribute("CardinalityTo"));
            bool bln_orderedFrom = xeRelType.GetAttribute("OrderedFrom").ToLower() == "true";
            bool bln_orderedTo = xeRelType.GetAttribute("OrderedTo").ToLower() == "true";

            // Create relation type without desttypes yet. They are set later.
            repository.CreateRelType(str_name, str_displayname, str_description,
                str_descriptionfrom, str_descriptionto, cardfrom, cardto,
                bln_orderedFrom, bln_orderedTo, package);

            // Finally create links to desttypes. This is done in this way in order to allow a user to create a relation which
            // is referring to an object type, which refer to it itself.
            UpdateRelationType(xeRelType, package);
        }


        private void UpdateRelationType(XmlElement xeRelType, IPackage package)
        {
            // Get the corresponding relation type
            string str_name = xeRelType.GetAttribute("Name");
            string str_displayname = xeRelType.GetAttribute("DisplayName");
            string str_description = GetSubelementValue(xeRelType, "Description", xeRelType.GetAttribute("Description"));
            string str_descriptionfrom = GetSubelementValue(xeRelType, "DescriptionFrom", xeRelType.GetAttribute("DescriptionFrom"));
            string str_descriptionto = GetSubelementValue(xeRelType, "DescriptionTo", xeRelType.GetAttribute("DescriptionTo"));
            Cardinality cardfrom = qwqhjw.snfooy(xeRelType.GetAttribute("CardinalityFrom"));
            Cardinality cardto = qwqhjw.snfooy(xeRelType.GetAttribute("CardinalityTo"));
            bool bln_orderedFrom = xeRelType.GetAttribute("OrderedFrom").ToLower() == "true";
            bool bln_orderedTo = xeRelType.GetAttribute("OrderedTo").ToLower() == "true";
            IRelType reltype = repository.GetRelTypeByName(str_name);

            // Set the easy primitive properties
            if (str_displayname != reltype.DisplayName) { reltype.DisplayName = str_displayname; }
            if (str_description != reltype.Description) { reltype.Description = str_description; }
            if (str_descriptionfrom != reltype.DescriptionFrom) { reltype.DescriptionFrom = str_descriptionfrom; }
            if (str_descriptionto != reltype.DescriptionTo) { reltype.DescriptionTo = str_descriptionto; }
            if (cardfrom != reltype.CardinalityFrom) { reltype.CardinalityFrom = cardfrom; }
            if (cardto != reltype.CardinalityTo) { reltype.CardinalityTo = cardto; }
            if (bln_orderedFrom != reltype.IsOrderedFrom) { reltype.IsOrderedFrom = bln_orderedFrom; }
            if (bln_orderedTo != reltype.IsOrderedTo) { reltype.IsOrderedTo = bln_orderedTo; }

            // Then the destination object types. First collect the existing ones into a HybridDictionary.
            IDictionary htr_destobjtypes = new System.Collections.Specialized.HybridDictionary();
            foreach (IObjType destobjtype in reltype.GetRelatedTypes(Direction.RIGHT))
            {
                htr_destobjtypes[destobjtype.Name] = null;
            }
            // ObjTypesFrom entries are kept in Direction.RIGHT, and ObjTypesTo entries in
            // Direction.LEFT.
            foreach (XmlElement relmnt in xeRelType.SelectNodes("ObjTypesFrom/ObjTypeRef"))
            {
                string str_objtypename = relmnt.GetAttribute("Name");
                if (!htr_destobjtypes.Contains(str_objtypename))
                {
                    IObjType objtype = repository.GetObjTypeByName(str_objtypename);
                    reltype.AddObjType(objtype, Direction.RIGHT);
                }
                else
                {
                    // Matched names leave the set, so the remaining keys are the destination types
                    // to unlink.
                    htr_destobjtypes.Remove(str_objtypename);
                }
            }

            // Destroy non existing destination objtypes
            foreach (string str_objtypename in htr_destobjtypes.Keys)
            {
                IObjType objtype = repository.GetObjTypeByName(str_objtypename);
                reltype.RemoveObjType(objtype, Direction.RIGHT);
            }

            // Then the source object types.
            IDictionary htr_sourceobjtypes = new System.Collections.Specialized.HybridDictionary();
            foreach (IObjType sourceobjtype in reltype.GetRelatedTypes(Direction.LEFT))
            {
                htr_sourceobjtypes[sourceobjtype.Name] = null;
            }
            foreach (XmlElement relmnt in xeRelType.SelectNodes("ObjTypesTo/ObjTypeRef"))
            {
                string str_objtypename = relmnt.GetAttribute("Name");
                if (!htr_sourceobjtypes.Contains(str_objtypename))
                {
                    IObjType objtype = repository.GetObjTypeByName(str_objtypename);
                    reltype.AddObjType(objtype, Direction.LEFT);
                }
                else
                {
                    // Matched names leave the set, so the remaining keys are the source types to
                    // unlink.
                    htr_sourceobjtypes.Remove(str_objtypename);
                }
            }

            // Destroy non existing source objtypes
            foreach (string str_objtypename in htr_sourceobjtypes.Keys)
            {
                IObjType objtype = repository.GetObjTypeByName(str_objtypename);
                reltype.RemoveObjType(objtype, Direction.LEFT);
            }

            // Then attribute defs
            // Create new attribute definitions.
            foreach (XmlElement xeAttribute in xeRelType.SelectNodes("Attributes/Attribute"))
            {

                string str_attrdefname = xeAttribute.GetAttribute("Name");
                string str_attrdefdisplayname = xeAttribute.GetAttribute("DisplayName");
                string str_attrdefdescription = GetSubelementValue(xeAttribute, "Description", xeAttribute.GetAttribute("Description"));
                AttrStorageType att_attrdefstoragetype = xeAttribute.HasAttribute("StorageType") ? qwqhjw.snfoow(xeAttribute.GetAttribute("StorageType")) : AttrStorageType.REGULAR;
                string str_attrtyperef = xeAttribute.GetAttribute("AttrTypeRef");

                // Try to find it by name
                reltype.TryGetAttrDefByName(str_attrdefname, out IRelAttrDef relAttrDef);
                if (relAttrDef == null)
                {
                    IAttrType atytyp = repository.GetAttrTypeByName(str_attrtyperef);
                    relAttrDef = reltype.CreateAttrDef(str_attrdefname, str_attrdefdisplayname, str_attrdefdescription, atytyp);
                    if (att_attrdefstoragetype != AttrStorageType.REGULAR)
                    {
                        relAttrDef.StorageType = att_attrdefstoragetype;
                    }
                }
                else if (relAttrDef.AttrType.Name != str_attrtyperef)
                {
                    // The attrdef stays, but has got another attrtype instead.
                    // This can happen with an unchanged model in some cases,
                    // e.g. if the model is imported from one server to another
                    IAttrType atytyp = repository.GetAttrTypeByName(str_attrtyperef);
                    relAttrDef.Destroy();
                    relAttrDef = reltype.CreateAttrDef(str_attrdefname, str_attrdefdisplayname, str_attrdefdescription, atytyp);
                    if (att_attrdefstoragetype != AttrStorageType.REGULAR)
                    {
                        relAttrDef.StorageType = att_attrdefstoragetype;
                    }
                }
                else
                {
                    // Update other properties of the attribute def
                    if (relAttrDef.DisplayName != str_attrdefdisplayname) { relAttrDef.DisplayName = str_attrdefdisplayname; }
                    if (relAttrDef.Description != str_attrdefdescription) { relAttrDef.Description = str_attrdefdescription; }
                    if (relAttrDef.StorageType != att_attrdefstoragetype) { relAttrDef.StorageType = att_attrdefstoragetype; }
                }
            }

            // Destroy all attrdefs that did not make it into the above created hashtable
            Hashtable htr_attrdeflist = new Hashtable();
            foreach (XmlElement xeAttribute in xeRelType.SelectNodes("Attributes/Attribute"))
            {
                htr_attrdeflist[xeAttribute.GetAttribute("Name")] = null;
            }
            foreach (IRelAttrDef attrdef in reltype.GetAttrDefs())
            {
                if (!htr_attrdeflist.ContainsKey(attrdef.Name))
                {
                    attrdef.Destroy();
                }
            }

            // Build the order of attributes as requested
            Hashtable htr_attrdefs = new Hashtable();
            // Same ordering rule as for object types: the stored definitions, keyed by name, are
            // placed in the order of the XML Attribute elements.
            foreach (IRelAttrDef attrdef in reltype.GetAttrDefs())
            {
                htr_attrdefs[attrdef.Name] = attrdef;
            }
            IRelAttrDef[] relattrdefarray = new IRelAttrDef[htr_attrdefs.Count];

            int index = 0;
            foreach (XmlElement xeAttribute in xeRelType.SelectNodes("Attributes/Attribute"))
            {
                relattrdefarray[index] = (IRelAttrDef)htr_attrdefs[xeAttribute.GetAttribute("Name")];
                index++;
            }
            reltype.SetAttrDefIndices(relattrdefarray);

            // Move a type to the correct package if defined in xml and not already in the correct one.
            if ((package != null) && reltype.Package.Id != package.Id)
            {
                reltype.MoveToPackage(package);
            }
        }


        /// <summary>
        /// Returns the text of the named child element if one exists, otherwise the given default.
        /// A child element takes precedence over the attribute, and an empty child element yields
        /// an empty string.
        /// </summary>
        private string GetSubelementValue(XmlElement xeParent, string subelementName, string defaultValue)
        {
            string str_return = defaultValue;
            XmlNode xn_childmnt = xeParent.SelectSingleNode(subelementName);
            if (xn_childmnt != null)
            {
                str_return = xn_childmnt.InnerText;
            }
            return str_return;
        }
    }
}
