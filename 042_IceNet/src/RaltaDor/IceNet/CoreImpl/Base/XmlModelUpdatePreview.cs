/*
 * Turns incoming XML model definitions into the text of a C# update script, line by line, by
 * comparing each package with the repository. UpdateModel configures and runs a
 * ModelUpdateAnalyzer. Then, for each package element the analyzer yields, it writes one
 * UpdateStep class whose Update method holds the generated statements. Separate generators for
 * packages, attribute types, object types and relation types compare the XML with the stored
 * objects and emit statements only for what differs. They ask the analyzer for add, update,
 * delete, rename and attribute-move decisions. Every line lands in the shared mResultItems list
 * that Result exposes, so the list order is the script order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Xml;
using RaltaDor.IceNet.CoreImpl.Utils;

namespace RaltaDor.IceNet.CoreImpl.Base
{
    /// <summary>
    /// Keeps one analyzer and one result list for its whole lifetime. Each UpdateModel call appends
    /// its script lines to that same list, so the output of a second call follows the first one in
    /// Result.
    /// </summary>
    public class XmlModelUpdatePreview : IXmlModelUpdatePreview
    {
        /// <summary>
        /// Built once in the constructor over the same repository. UpdateModel reconfigures it and
        /// reruns it, and every generator afterwards reads its per-type keys, actions, and rename
        /// or move targets.
        /// </summary>
        private ModelUpdateAnalyzer mAnalyzer;
        /// <summary>
        /// Repository holding the current model; the generators read it to find what already
        /// exists, so that only differences produce statements.
        /// </summary>
        private IRepository mRepository;

        /// <summary>
        /// Copied to the analyzer's DetectMovedAttributes at the start of UpdateModel, so a change
        /// made after a call does not affect that call's output.
        /// </summary>
        public bool AllowAttributeTravel
        {
            get { return mAllowAttributeTravel; }
            set { mAllowAttributeTravel = value; }
        }

        /// <summary>
        /// Copied to the analyzer's DetectRenames at the start of UpdateModel, before Analyze runs.
        /// </summary>
        public bool AllowMainTypeTravel
        {
            get { return mAllowMainTypeTravel; }
            set { mAllowMainTypeTravel = value; }
        }

        /// <summary>
        /// Copied to the analyzer's SortPackages at the start of UpdateModel, before Analyze runs.
        /// </summary>
        public bool AllowPackageSorting
        {
            get { return mAllowPackageSorting; }
            set { mAllowPackageSorting = value; }
        }

        public bool UseAdvancedAnalysis
        {
            get { return mUseAdvancedAnalysis; }
            set { mUseAdvancedAnalysis = value; }
        }

        private bool mAllowAttributeTravel;
        private bool mAllowMainTypeTravel;
        private bool mAllowPackageSorting;
        private bool mUseAdvancedAnalysis;

        /// <summary>
        /// Script lines in emission order. Level is the indentation depth: 0 for the usings and the
        /// namespace, 1 for a class, 2 for the Update method, 3 for statements inside it.
        /// </summary>
        private List<ModelUpdatePreviewResultItem> mResultItems = new List<ModelUpdatePreviewResultItem>();

        /// <summary>
        /// The analyzer is built over the same repository that the generators later query for the
        /// current state.
        /// </summary>
        public XmlModelUpdatePreview(IRepository pRepository)
        {
            mRepository = pRepository;
            mAnalyzer = new ModelUpdateAnalyzer(pRepository);
        }

        /// <summary>
        /// Wraps the single root in a one-item array and delegates, so one root gives the same
        /// output through either overload.
        /// </summary>
        public void UpdateModel(XmlElement xeModelRoot)
        {
            UpdateModel(new[] { xeModelRoot });
        }

        /// <summary>
        /// Runs the analysis and writes any errors as comment lines. It then emits the fixed usings
        /// and the namespace opening, one class per package element, and the closing brace. Output
        /// goes on after errors are listed; the IsValid check only adds comment lines.
        /// </summary>
        public void UpdateModel(ICollection<XmlElement> cnModelRootElements)
        {
            mAnalyzer.DetectMovedAttributes = AllowAttributeTravel;
            mAnalyzer.DetectRenames = AllowMainTypeTravel;
            mAnalyzer.SortPackages = AllowPackageSorting;
            // The travel and sorting flags must be copied to the analyzer before Analyze runs,
            // because the analysis results depend on them.
            mAnalyzer.ContinueOnError = true;

            // Suffix for the generated class names: the first package yields UpdateStepsGenerated0
            // and the second UpdateStepsGenerated1, which keeps the classes distinct inside one
            // namespace.
            int vAssemblyIndex = 0;
            mAnalyzer.Analyze(cnModelRootElements);

            // Each error text gets a "// " prefix, so it sits in the script as a comment line. A
            // null ErrorMessages collection just skips the listing.
            if (!mAnalyzer.IsValid)
            {
                AddLine(true, 0, "// Analysis of incoming model has returned some errors:");
                ICollection<string> anneAnalyzeErrors = mAnalyzer.ErrorMessages;
                if (anneAnalyzeErrors != null)
                {
                    foreach (string errorText in anneAnalyzeErrors)
                    {
                        AddFormattedLine(true, 0, "// {0}", errorText);
                    }
                }
            }

            // This fixed header is emitted on every call, whether or not any package element
            // follows.
            AddLine(true, 0, "using System;");
            AddLine(true, 0, "using System.Linq;");
            AddLine(true, 0, "using RaltaDor.IceNet.Core.Model;");
            AddLine(true, 0, "using RaltaDor.IceNet.Sdk.Model.Update;");
            AddLine(true, 0, "using RaltaDor.IceNet.Sdk.Utils;");
            AddLine(true, 0, "using RaltaDor.IceNet.Sdk.Xml;");
            AddLine(true, 0, "");
            AddLine(true, 0, "namespace #####.#####.BusinessLogic.Setup");
            AddLine(true, 0, "{");

            // PackageElements is read only after Analyze has run. An empty collection yields just the usings
            // and an empty namespace.
            foreach (XmlElement xePackageDef in mAnalyzer.PackageElements)
            {
                // The Name attribute drives both the repository lookup and the UpdateStep
                // attribute text, and the Version attribute becomes ToVersion.
                string packageName = xePackageDef.GetAttribute("Name");

                if (!ModelUtils.ContainsPackage(mRepository, packageName))
                {
                    string packageVersionFrom = "0.0.0.0";
                    string packageVersionTo = xePackageDef.GetAttribute("Version");

                    AddFormattedLine(true, 1, "[UpdateStep(PackageName=\"{0}\", FromVersion=\"{1}\", ToVersion=\"{2}\")]", packageName, packageVersionFrom, packageVersionTo);
                    AddFormattedLine(true, 1, "internal class UpdateStepsGenerated{0} : UpdateStepBase", vAssemblyIndex);
                    AddLine(true, 1, "{");
                    AddLine(true, 2, "public override void Update()");
                    AddLine(true, 2, "{");
                    GenerateCreatePackage(xePackageDef);
                    AddFormattedLine(true, 3, "IPackage pPackage = Repository.GetPackageByName(\"{0}\");", packageName);
                }
                else
                {
                    string packageVersionFrom = mRepository.GetPackageByName(packageName).Version;
                    string packageVersionTo = xePackageDef.GetAttribute("Version");

                    AddFormattedLine(true, 1, "[UpdateStep(PackageName=\"{0}\", FromVersion=\"{1}\", ToVersion=\"{2}\")]", packageName, packageVersionFrom, packageVersionTo);
                    AddFormattedLine(true, 1, "internal class UpdateStepsGenerated{0} : UpdateStepBase", vAssemblyIndex);
                    AddLine(true, 1, "{");
                    AddLine(true, 2, "public override void Update()");
                    AddLine(true, 2, "{");
                    AddFormattedLine(true, 3, "IPackage pPackage = Repository.GetPackageByName(\"{0}\");", packageName);
                }

                // Content statements come before the package property assignments, so the version
                // assignment emitted by GenerateUpdatePackage is the last statement inside Update.
                GeneratePackageContentUpdate(packageName, xePackageDef);
                GenerateUpdatePackage(xePackageDef);

                AddLine(true, 2, "}");
                AddLine(true, 1, "}");

                // Incremented only after a package's class is closed, so numbering follows the
                // order of PackageElements.
                vAssemblyIndex++;
            }

            AddLine(true, 0, "}");
        }

        /// <summary>
        /// Emits the body statements for one package in a fixed order: dependency additions,
        /// attribute types, object type creation and updates, then the structure of new object
        /// types. Relation types, annotation items and dependency removals follow. Attribute types
        /// come first so that later CreateAttrDef statements can refer to them by name. New object
        /// types get their supertypes and attributes only after all of the package's creations are
        /// written.
        /// </summary>
        private void GeneratePackageContentUpdate(string packageName, XmlElement xePackageDef)
        {
            //
            // Dependencies
            //
            List<string> vPackageIncomingDependencies = new List<string>();
            // Incoming dependency names come from the PackageRef attribute of each
            // Dependencies/Dependency child; a package without that list yields none.
            foreach (XmlElement xeDependency in xePackageDef.SelectNodes("Dependencies/Dependency"))
            {
                vPackageIncomingDependencies.Add(xeDependency.GetAttribute("PackageRef"));
            }
            vPackageIncomingDependencies.Sort();
            // Current dependency names are read from the repository. Both lists are sorted, but
            // lookups use Contains, so sorting only sets the order of emitted lines. Example:
            // incoming {B, C} and existing {A, B} emit AddDependency C here and RemoveDependency A
            // at the end.
            List<string> vPackageExistingDependencies = mRepository.GetPackageByName(packageName).GetDependencies()
                .Select(pD => pD.Name).ToList();
            vPackageExistingDependencies.Sort();

            foreach (string incomingDependence in vPackageIncomingDependencies)
            {
                // Each incoming name not yet among the stored dependencies produces one
                // AddDependency line, in sorted order.
                if (!vPackageExistingDependencies.Contains(incomingDependence))
                {
                    AddFormattedLine(true, 3, "Repository.GetPackageByName(\"{0}\").AddDependency(Repository.GetPackageByName(\"{1}\"));", packageName, incomingDependence);
                }
            }

            //
            // AttrTypes
            //
            ICollection<MainTypeAnalysisKey> cnAttrTypeAnalyzeKeys = mAnalyzer.GetMainTypeKeys(ModelItemType.AttrType);
            // The analyzer's keys cover every package, not only this one. They are copied to an
            // array and sorted with UpdateActionComparer, and that ordering sets the order of the
            // emitted attribute type statements.
            MainTypeAnalysisKey[] amakv_AttrTypes = new MainTypeAnalysisKey[cnAttrTypeAnalyzeKeys.Count];
            cnAttrTypeAnalyzeKeys.CopyTo(amakv_AttrTypes, 0);
            var pAttrTypeAnalysisKeyComparer = new UpdateActionComparer(mAnalyzer, ModelItemType.AttrType);
            Array.Sort(amakv_AttrTypes, pAttrTypeAnalysisKeyComparer);
            foreach (var vAttrTypeAnalyzeKey in amakv_AttrTypes)
            {
                string pAttrTypeName = vAttrTypeAnalyzeKey.mainTypeName;
                // Keys naming another package are skipped, so each type is handled inside the
                // class of the package its key names.
                if (vAttrTypeAnalyzeKey.packageName != packageName) continue;
                // The analysis result and the XML element are both fetched by the same item type,
                // package and name.
                var vAnalysisResult = mAnalyzer.GetAnalysisResult(ModelItemType.AttrType, packageName, pAttrTypeName);
                XmlElement xeAttrTypeCfg = mAnalyzer.GetMainTypeElement(ModelItemType.AttrType, packageName, pAttrTypeName);
                // Only allowed actions emit anything. A key whose action is not allowed, or is
                // none of Add, Update, Renamed or Delete, produces no line.
                if (vAnalysisResult.UpdateAction == ModelUpdateAnalysisAction.Add && vAnalysisResult.ActionAllowed)
                {
                    GenerateCreateAttrType(xeAttrTypeCfg);
                }
                else if (vAnalysisResult.UpdateAction == ModelUpdateAnalysisAction.Update && vAnalysisResult.ActionAllowed)
                {
                    GenerateUpdateAttrType(xeAttrTypeCfg);
                }
                else if (vAnalysisResult.UpdateAction == ModelUpdateAnalysisAction.Renamed && vAnalysisResult.ActionAllowed)
                {
                    // For a move, the configuration is re-read with GetRenameTargetElement and the target key with
                    // GetRenameTarget. The key's packageName is the destination package, not the package
                    // being iterated.
                    xeAttrTypeCfg = mAnalyzer.GetRenameTargetElement(ModelItemType.AttrType, packageName, pAttrTypeName);
                    MainTypeAnalysisKey key = mAnalyzer.GetRenameTarget(ModelItemType.AttrType, packageName, pAttrTypeName);
                    // Both lines look the type up by its old name, so MoveToPackage is emitted
                    // before the Name assignment. The new name is the target package plus the part
                    // after the first dot: "Core.Color" moved to package "Geo" becomes
                    // "Geo.Color".
                    AddFormattedLine(true, 3, "Repository.GetAttrTypeByName(\"{0}\").MoveToPackage(Repository.GetPackageByName(\"{1}\"));", pAttrTypeName, key.packageName);
                    AddFormattedLine(true, 3, "Repository.GetAttrTypeByName(\"{0}\").Name = \"{1}.{2}\";", pAttrTypeName, key.packageName, pAttrTypeName.Split(Convert.ToChar("."))[1]);
                }
                else if (vAnalysisResult.UpdateAction == ModelUpdateAnalysisAction.Delete && vAnalysisResult.ActionAllowed)
                {
                    // Deletion lines are emitted in the sorted key order, mixed in with the other
                    // attribute type statements.
                    AddFormattedLine(true, 3, "Repository.GetAttrTypeByName(\"{0}\").Destroy();", pAttrTypeName);
                }
            }

            //
            // ObjTypes, first step
            //
            ICollection<MainTypeAnalysisKey> cnObjTypeAnalyzeKeys = mAnalyzer.GetMainTypeKeys(ModelItemType.ObjType);
            MainTypeAnalysisKey[] amakv_ObjTypes = new MainTypeAnalysisKey[cnObjTypeAnalyzeKeys.Count];
            cnObjTypeAnalyzeKeys.CopyTo(amakv_ObjTypes, 0);
            // Collects the XML of the object types created in this pass, so their supertypes and
            // attributes can be generated after every creation for the package has been written.
            List<XmlElement> cnIntermediateObjectTypeUpdateNoes = new List<XmlElement>();
            pAttrTypeAnalysisKeyComparer = new UpdateActionComparer(mAnalyzer, ModelItemType.ObjType);
            Array.Sort(amakv_ObjTypes, pAttrTypeAnalysisKeyComparer);
            foreach (var vObjTypeAnalyzeKey in amakv_ObjTypes)
            {
                string pObjTypeName = vObjTypeAnalyzeKey.mainTypeName;
                if (vObjTypeAnalyzeKey.packageName != packageName) continue;
                var vAnalysisResult = mAnalyzer.GetAnalysisResult(ModelItemType.ObjType, packageName, pObjTypeName);
                XmlElement xeObjTypeCfg = mAnalyzer.GetMainTypeElement(ModelItemType.ObjType, packageName, pObjTypeName);
                // A new object type gets only its CreateObjType line here; its structure waits for
                // the second step.
                if (vAnalysisResult.UpdateAction == ModelUpdateAnalysisAction.Add && vAnalysisResult.ActionAllowed)
                {
                    GenerateCreateObjType(xeObjTypeCfg);
                    cnIntermediateObjectTypeUpdateNoes.Add(xeObjTypeCfg);
                }
                else if (vAnalysisResult.UpdateAction == ModelUpdateAnalysisAction.Renamed && vAnalysisResult.ActionAllowed)
                {
                    // Same move-then-rename pattern as for attribute types, followed by a property
                    // comparison generated from the rename target's XML element.
                    MainTypeAnalysisKey key = mAnalyzer.GetRenameTarget(ModelItemType.ObjType, packageName, pObjTypeName);
                    AddFormattedLine(true, 3, "Repository.GetObjTypeByName(\"{0}\").MoveToPackage(Repository.GetPackageByName(\"{1}\"));", pObjTypeName, key.packageName);
                    // Example: "Core.Shape" moved to package "Geo" yields the assignment Name =
                    // "Geo.Shape".
                    AddFormattedLine(true, 3, "Repository.GetObjTypeByName(\"{0}\").Name = \"{1}.{2}\";", pObjTypeName, key.packageName, pObjTypeName.Split(Convert.ToChar("."))[1]);
                    xeObjTypeCfg = mAnalyzer.GetRenameTargetElement(ModelItemType.ObjType, packageName, pObjTypeName);
                    GenerateUpdateObjType(xeObjTypeCfg);
                }
                else if (vAnalysisResult.UpdateAction == ModelUpdateAnalysisAction.Update && vAnalysisResult.ActionAllowed)
                {
                    // An updated object type is compared by the name in its own XML element.
                    GenerateUpdateObjType(xeObjTypeCfg);
                }
                else if (vAnalysisResult.UpdateAction == ModelUpdateAnalysisAction.Delete && vAnalysisResult.ActionAllowed)
                {
                    AddFormattedLine(true, 3, "Repository.GetObjTypeByName(\"{0}\").Destroy();", pObjTypeName);
                }
            }

            //
            // ObjTypes, second step
            //
            foreach (XmlElement xeObjType in cnIntermediateObjectTypeUpdateNoes)
            {
                GenerateObjTypeStructure(xeObjType);
            }

            //
            // RelTypes
            //
            ICollection<MainTypeAnalysisKey> cnRelTypeAnalyzeKeys = mAnalyzer.GetMainTypeKeys(ModelItemType.RelType);
            // Same copy, sort and filter scheme as for attribute types. Relation types come after
            // object types, so their AddObjType and CreateAttrDef statements refer to object and
            // attribute types whose lines are already written.
            MainTypeAnalysisKey[] amakv_RelTypes = new MainTypeAnalysisKey[cnRelTypeAnalyzeKeys.Count];
            cnRelTypeAnalyzeKeys.CopyTo(amakv_RelTypes, 0);
            pAttrTypeAnalysisKeyComparer = new UpdateActionComparer(mAnalyzer, ModelItemType.RelType);
            Array.Sort(amakv_RelTypes, pAttrTypeAnalysisKeyComparer);
            foreach (var vRelTypeAnalyzeKey in amakv_RelTypes)
            {
                string pRelTypeName = vRelTypeAnalyzeKey.mainTypeName;
                if (vRelTypeAnalyzeKey.packageName != packageName) continue;
                var vAnalysisResult = mAnalyzer.GetAnalysisResult(ModelItemType.RelType, packageName, pRelTypeName);
                XmlElement xeRelTypeCfg = mAnalyzer.GetMainTypeElement(ModelItemType.RelType, packageName, pRelTypeName);
                if (vAnalysisResult.UpdateAction == ModelUpdateAnalysisAction.Add && vAnalysisResult.ActionAllowed)
                {
                    GenerateCreateRelType(xeRelTypeCfg);
                }
                else if (vAnalysisResult.UpdateAction == ModelUpdateAnalysisAction.Renamed && vAnalysisResult.ActionAllowed)
                {
                    // A renamed relation type only gets the move and rename lines; no property
                    // comparison is emitted for it.
                    MainTypeAnalysisKey key = mAnalyzer.GetRenameTarget(ModelItemType.RelType, packageName, pRelTypeName);
                    AddFormattedLine(true, 3, "Repository.GetRelTypeByName(\"{0}\").MoveToPackage(Repository.GetPackageByName(\"{1}\"));", pRelTypeName, key.packageName);
                    AddFormattedLine(true, 3, "Repository.GetRelTypeByName(\"{0}\").Name = \"{1}.{2}\";", pRelTypeName, key.packageName, pRelTypeName.Split(Convert.ToChar("."))[1]);
                }
                else if (vAnalysisResult.UpdateAction == ModelUpdateAnalysisAction.Update && vAnalysisResult.ActionAllowed)
                {
                    // An updated relation type gets a full comparison of properties, object type
                    // ends and attributes.
                    GenerateUpdateRelType(xeRelTypeCfg);
                }
                else if (vAnalysisResult.UpdateAction == ModelUpdateAnalysisAction.Delete && vAnalysisResult.ActionAllowed)
                {
                    AddFormattedLine(true, 3, "Repository.GetRelTypeByName(\"{0}\").Destroy();", pRelTypeName);
                }

            }

            //
            // Preview
            //
            mResultItems.AddRange(new XmlExport(mRepository).CreateScriptAnnotationUpdate(mRepository.GetPackageByName(packageName), xePackageDef));

            //
            // Dependencies
            //
            foreach (string existingDependency in vPackageExistingDependencies)
            {
                // Each stored dependency missing from the incoming list produces a
                // RemoveDependency line, in sorted order, as the last statements of the package
                // content.
                if (!vPackageIncomingDependencies.Contains(existingDependency))
                {
                    AddFormattedLine(true, 3, "Repository.GetPackageByName(\"{0}\").RemoveDependency(Repository.GetPackageByName(\"{1}\"));", packageName, existingDependency);
                }
            }
        }

        /// <summary>
        /// Emits one CreatePackage call with the name, display name, description and version taken
        /// from the XML. A missing attribute gives an empty string literal.
        /// </summary>
        private void GenerateCreatePackage(XmlElement xePackageDef)
        {
            string vPackageName = xePackageDef.GetAttribute("Name");

            string vPackageDisplayName = xePackageDef.GetAttribute("DisplayName");

            // A Description child element wins over a Description attribute; see
            // GetElementOrAttributeText.
            string vPackageDescription = GetElementOrAttributeText(xePackageDef, "Description", xePackageDef.GetAttribute("Description"));

            string vPackageVersion = xePackageDef.GetAttribute("Version");

            AddFormattedLine(true, 3, "Repository.CreatePackage(\"{0}\", \"{1}\", \"{2}\", \"{3}\");",
                vPackageName, vPackageDisplayName, vPackageDescription, vPackageVersion);
        }

        /// <summary>
        /// Compares the display name and description with the stored package and emits assignments
        /// only for those that differ, then always emits the version assignment.
        /// </summary>
        private void GenerateUpdatePackage(XmlElement xePackageDef)
        {
            string vPackageName = xePackageDef.GetAttribute("Name");
            string vPackageDisplayName = xePackageDef.GetAttribute("DisplayName");
            string vPackageDescription = GetElementOrAttributeText(xePackageDef, "Description", xePackageDef.GetAttribute("Description"));

            IPackage vPackage = mRepository.GetPackageByName(vPackageName);

            if (vPackage.DisplayName != vPackageDisplayName)
            {
                AddFormattedLine(true, 3, "Repository.GetPackageByName(\"{0}\").DisplayName = \"{1}\";", vPackage.Name, vPackageDisplayName);
            }
            if (vPackage.Description != vPackageDescription)
            {
                AddFormattedLine(true, 3, "Repository.GetPackageByName(\"{0}\").Description = \"{1}\";", vPackage.Name, vPackageDescription);
            }

            // Always emitted, even when nothing else changed. It refers to ToVersion by name
            // instead of writing the version string into the statement.
            AddLine(true, 3, "pPackage.Version = ToVersion;");
        }

        /// <summary>
        /// Emits a CreateAttrType statement followed by one AddEnumValue statement per EnumValue
        /// element.
        /// </summary>
        private void GenerateCreateAttrType(XmlElement xeAttrTypeDef)
        {
            string vAttrTypeName = xeAttrTypeDef.GetAttribute("Name");
            string vAttrTypeDisplayName = xeAttrTypeDef.GetAttribute("DisplayName");
            string vAttrTypeDescription = GetElementOrAttributeText(xeAttrTypeDef, "Description", xeAttrTypeDef.GetAttribute("Description"));
            // The Type attribute is converted to AttrValueType, and the {3} placeholder writes the
            // member name, so the statement reads AttrValueType followed by that name.
            AttrValueType vAttrTypeAttrValueType = XmlConvert.AttrValueTypeXm2Md(xeAttrTypeDef.GetAttribute("Type"));
            string vAttrTypeUom = xeAttrTypeDef.GetAttribute("Unit");
            // Text of the first RangeSpec child element, or an empty string when there is none.
            string vAttrTypeRangeSpec = xeAttrTypeDef["RangeSpec"] != null ? xeAttrTypeDef["RangeSpec"].InnerText : "";

            AddFormattedLine(true, 3, "Repository.CreateAttrType(\"{0}\", \"{1}\", \"{2}\", AttrValueType.{3}, \"{4}\", \"{5}\", pPackage);",
                        vAttrTypeName, vAttrTypeDisplayName, vAttrTypeDescription, vAttrTypeAttrValueType, vAttrTypeUom, vAttrTypeRangeSpec);
            // EnumValue
            foreach (XmlNode xnedEnumValueCfg in xeAttrTypeDef.GetElementsByTagName("EnumValue"))
            {
                AddFormattedLine(true, 3, "Repository.GetAttrTypeByName(\"{0}\").AddEnumValue(\"{1}\");",
                    vAttrTypeName, xnedEnumValueCfg.InnerText);
            }
        }

        /// <summary>
        /// Compares an existing attribute type with its XML. Each scalar property that differs gets
        /// its own assignment, and for enum types the value set and its order are reconciled
        /// afterwards.
        /// </summary>
        private void GenerateUpdateAttrType(XmlElement xeAttrTypeDef)
        {
            string vAttrTypeName = xeAttrTypeDef.GetAttribute("Name");
            string vAttrTypeDisplayName = xeAttrTypeDef.GetAttribute("DisplayName");
            string vAttrTypeDescription = GetElementOrAttributeText(xeAttrTypeDef, "Description", xeAttrTypeDef.GetAttribute("Description"));
            AttrValueType vAttrTypeAttrValueType = XmlConvert.AttrValueTypeXm2Md(xeAttrTypeDef.GetAttribute("Type"));
            string vAttrTypeUom = xeAttrTypeDef.GetAttribute("Unit");
            string vAttrTypeRangeSpec = xeAttrTypeDef["RangeSpec"] != null ? xeAttrTypeDef["RangeSpec"].InnerText : "";

            // The attribute type is looked up under the name in the XML, since the analyzer
            // reported Update for it.
            IAttrType vCurrentAttrType = mRepository.GetAttrTypeByName(vAttrTypeName);

            if (vAttrTypeDisplayName != vCurrentAttrType.DisplayName)
            {
                AddFormattedLine(true, 3, "Repository.GetAttrTypeByName(\"{0}\").DisplayName = \"{1}\";", vCurrentAttrType.Name, vAttrTypeDisplayName);
            }
            if (vAttrTypeDescription != vCurrentAttrType.Description)
            {
                AddFormattedLine(true, 3, "Repository.GetAttrTypeByName(\"{0}\").Description = \"{1}\";", vCurrentAttrType.Name, vAttrTypeDescription);
            }
            if (vAttrTypeAttrValueType != vCurrentAttrType.ValueType)
            {
                AddFormattedLine(true, 3, "Repository.GetAttrTypeByName(\"{0}\").ValueType = AttrValueType.{1};", vCurrentAttrType.Name, vAttrTypeAttrValueType);
            }
            if (vAttrTypeUom != vCurrentAttrType.Uom)
            {
                AddFormattedLine(true, 3, "Repository.GetAttrTypeByName(\"{0}\").Uom = \"{1}\";", vCurrentAttrType.Name, vAttrTypeUom);
            }
            if (vAttrTypeRangeSpec != vCurrentAttrType.RangeSpec)
            {
                AddFormattedLine(true, 3, "Repository.GetAttrTypeByName(\"{0}\").RangeSpec = \"{1}\";", vCurrentAttrType.Name, vAttrTypeRangeSpec);
            }

            // The enum branch depends on the stored value type, not on the incoming one.
            if (vCurrentAttrType.ValueType == AttrValueType.Enum)
            {
                string[] cstrEnumValues = vCurrentAttrType.GetEnumValues();
                // Dictionaries with null values serve as sets, so duplicate values on either side
                // collapse into one key.
                Dictionary<string, object> cnCurrentEnumValues = new Dictionary<string, object>();
                Dictionary<string, object> cnIncomingEnumValues = new Dictionary<string, object>();

                XmlNodeList xnlIncomingEnumValues = xeAttrTypeDef.SelectNodes("EnumValue");
                foreach (XmlElement xeEnumValue in xnlIncomingEnumValues)
                {
                    // Here only direct EnumValue children are read, through SelectNodes.
                    cnIncomingEnumValues[xeEnumValue.InnerText] = null;
                }

                foreach (string strEnumValue in cstrEnumValues)
                {
                    cnCurrentEnumValues[strEnumValue] = null;
                }
                bool changedAnyway = false;
                // RemoveEnumValue lines for stored values missing from the XML are emitted before
                // AddEnumValue lines for new ones.
                foreach (string abfcEnumValue in cnCurrentEnumValues.Keys)
                {
                    if (!cnIncomingEnumValues.ContainsKey(abfcEnumValue))
                    {
                        changedAnyway = true;
                        AddFormattedLine(true, 3, "Repository.GetAttrTypeByName(\"{0}\").RemoveEnumValue(\"{1}\");", vCurrentAttrType.Name, abfcEnumValue);
                    }
                }
                foreach (string abfsEnumValue in cnIncomingEnumValues.Keys)
                {
                    if (!cnCurrentEnumValues.ContainsKey(abfsEnumValue))
                    {
                        changedAnyway = true;
                        AddFormattedLine(true, 3, "Repository.GetAttrTypeByName(\"{0}\").AddEnumValue(\"{1}\");", vCurrentAttrType.Name, abfsEnumValue);
                    }
                }

                // Example: stored [A, B, C] with incoming [A, C, D] emits RemoveEnumValue B and
                // AddEnumValue D, then SetEnumValueIndices with { "A", "C", "D" }. Stored [A, B]
                // with incoming [B, A] emits neither, but position 0 differs, so only
                // SetEnumValueIndices with { "B", "A" } is emitted.
                if (!changedAnyway)
                {
                    for (int wbeseEnumValue = 0; wbeseEnumValue < xnlIncomingEnumValues.Count; wbeseEnumValue++)
                    {
                        // Reached only when neither side gained or lost a value, so both lists
                        // hold the same set. A difference at any position then means only the
                        // order changed, and the order still has to be regenerated. A position beyond the stored
                        // list, left by duplicate incoming values, counts as a difference.
                        if (wbeseEnumValue >= cstrEnumValues.Length || cstrEnumValues[wbeseEnumValue] != xnlIncomingEnumValues[wbeseEnumValue].InnerText)
                        {
                            changedAnyway = true;
                            break;
                        }
                    }
                }

                if (changedAnyway)
                {
                    // Builds a C# array literal of the incoming values in XML order. Each value is
                    // escaped here, because a StringBuilder argument is not a string and so goes
                    // through AddFormattedLine unescaped.
                    StringBuilder sbEnumValues = new StringBuilder();
                    sbEnumValues.Append(" new string[] { ");
                    foreach (XmlElement xeEnumValue in xnlIncomingEnumValues)
                    {
                        sbEnumValues.Append(@"""");
                        sbEnumValues.Append(XmlExport.EscapeScriptString(xeEnumValue.InnerText));
                        sbEnumValues.Append(@""", ");
                    }
                    // Drops the ", " written after the last value, so values A and B give new
                    // string[] { "A", "B" }.
                    sbEnumValues.Remove(sbEnumValues.Length - 2, 2);
                    sbEnumValues.Append(" }");

                    AddFormattedLine(true, 3, "Repository.GetAttrTypeByName(\"{0}\").SetEnumValueIndices({1});", vCurrentAttrType.Name, sbEnumValues);
                }
            }
        }

        /// <summary>
        /// Emits a single CreateObjType statement; supertypes and attribute definitions are written
        /// later by GenerateObjTypeStructure.
        /// </summary>
        private void GenerateCreateObjType(XmlElement xeObjTypeDef)
        {
            string vObjTypeName = xeObjTypeDef.GetAttribute("Name");
            string vObjTypeDisplayName = xeObjTypeDef.GetAttribute("DisplayName");
            string vObjTypeDescription = GetElementOrAttributeText(xeObjTypeDef, "Description", xeObjTypeDef.GetAttribute("Description"));
            // Convert.ToBoolean accepts "true" or "false" in any case and throws FormatException
            // on an empty or other value, so the Abstract attribute has to be present.
            bool vObjTypeIsAbstract = Convert.ToBoolean(xeObjTypeDef.GetAttribute("Abstract"));
            bool vObjTypeIsBulk = xeObjTypeDef.HasAttribute("Bulk") ? Convert.ToBoolean(xeObjTypeDef.GetAttribute("Bulk")) : false;

            // The lowered bool text is a valid C# literal in the generated statement.
            AddFormattedLine(true, 3, "Repository.CreateObjType(\"{0}\", \"{1}\", \"{2}\", {3}, pPackage);",
                vObjTypeName, vObjTypeDisplayName, vObjTypeDescription, vObjTypeIsAbstract.ToString().ToLower());
        }

        /// <summary>
        /// Emits AddSupertype lines for the listed supertypes other than Core.Object, then one
        /// CreateAttrDef statement per Attributes/Attribute element.
        /// </summary>
        private void GenerateObjTypeStructure(XmlElement xeObjTypeDef)
        {
            string vObjTypeName = xeObjTypeDef.GetAttribute("Name");

            if (xeObjTypeDef.SelectNodes("Supertypes/ObjTypeRef").Count != 0)
            {
                foreach (XmlElement xeSupertype in xeObjTypeDef.SelectNodes("Supertypes/ObjTypeRef"))
                {
                    string vSupertypeName = xeSupertype.GetAttribute("Name");
                    // Core.Object is never emitted as a supertype, and GenerateUpdateObjType also
                    // leaves it out when comparing supertypes.
                    if (vSupertypeName != "Core.Object")
                    {
                        AddFormattedLine(true, 3, "Repository.GetObjTypeByName(\"{0}\").AddSupertype(Repository.GetObjTypeByName(\"{1}\"));", vObjTypeName, vSupertypeName);
                    }
                }
            }

            foreach (XmlElement xeaAttributeDefCfg in xeObjTypeDef.SelectNodes("Attributes/Attribute"))
            {
                string vAttributeDefName = xeaAttributeDefCfg.GetAttribute("Name");
                string vAttributeDefDisplayName = xeaAttributeDefCfg.GetAttribute("DisplayName");
                string vAttributeDefDescription = GetElementOrAttributeText(xeaAttributeDefCfg, "Description", xeaAttributeDefCfg.GetAttribute("Description"));
                // StorageType defaults to Standard when the attribute is absent.
                AttrStorageType vAttributeDefStorageType = xeaAttributeDefCfg.HasAttribute("StorageType")
                    ? XmlConvert.AttrStorageTypeXm2Md(xeaAttributeDefCfg.GetAttribute("StorageType"))
                    : AttrStorageType.Standard;
                string vAttributeDefAtrTypeName = xeaAttributeDefCfg.GetAttribute("AttrTypeRef");

                // Standard storage needs only CreateAttrDef. Any other storage type is assigned on
                // the returned definition within the same statement.
                if (vAttributeDefStorageType == AttrStorageType.Standard)
                {
                    AddFormattedLine(true, 3, "Repository.GetObjTypeByName(\"{0}\").CreateAttrDef(\"{1}\", \"{2}\", \"{3}\", Repository.GetAttrTypeByName(\"{4}\"));",
                        vObjTypeName, vAttributeDefName, vAttributeDefDisplayName, vAttributeDefDescription, vAttributeDefAtrTypeName);
                }
                else
                {
                    AddFormattedLine(true, 3, "Repository.GetObjTypeByName(\"{0}\").CreateAttrDef(\"{1}\", \"{2}\", \"{3}\", Repository.GetAttrTypeByName(\"{4}\")).StorageType = AttrStorageType.{5};",
                        vObjTypeName, vAttributeDefName, vAttributeDefDisplayName, vAttributeDefDescription, vAttributeDefAtrTypeName, vAttributeDefStorageType);
                }
            }
        }

        /// <summary>
        /// Compares an existing object type with its XML, in order: scalar properties, supertypes,
        /// then added or changed attribute definitions. Last, definitions that disappeared from the
        /// XML are moved or destroyed.
        /// </summary>
        private void GenerateUpdateObjType(XmlElement xeObjTypeDef)
        {
            string vObjTypeName = xeObjTypeDef.GetAttribute("Name");
            string vObjTypeDisplayName = xeObjTypeDef.GetAttribute("DisplayName");
            string vObjTypeDescription = GetElementOrAttributeText(xeObjTypeDef, "Description", xeObjTypeDef.GetAttribute("Description"));
            bool vObjTypeIsAbstract = Convert.ToBoolean(xeObjTypeDef.GetAttribute("Abstract"));
            // Bulk defaults to false when the attribute is absent; Abstract has no such default.
            bool vObjTypeIsBulk = xeObjTypeDef.HasAttribute("Bulk") ? Convert.ToBoolean(xeObjTypeDef.GetAttribute("Bulk")) : false;

            // Returns without output when the object type is not found through ModelUtils.ContainsObjType. The
            // GetObjTypeByName call below relies on it being present.
            if (!ModelUtils.ContainsObjType(mRepository, vObjTypeName)) return;
            IObjType vCurrentObjType = mRepository.GetObjTypeByName(vObjTypeName);

            if (vObjTypeDisplayName != vCurrentObjType.DisplayName)
            {
                AddFormattedLine(true, 3, "Repository.GetObjTypeByName(\"{0}\").DisplayName = \"{1}\";", vCurrentObjType.Name, vObjTypeDisplayName);
            }
            if (vObjTypeDescription != vCurrentObjType.Description)
            {
                AddFormattedLine(true, 3, "Repository.GetObjTypeByName(\"{0}\").Description = \"{1}\";", vCurrentObjType.Name, vObjTypeDescription);
            }
            if (vObjTypeIsAbstract != vCurrentObjType.IsAbstract)
            {
                AddFormattedLine(true, 3, "Repository.GetObjTypeByName(\"{0}\").IsAbstract = {1};", vCurrentObjType.Name, vObjTypeIsAbstract.ToString().ToLower());
            }
            if (vObjTypeIsBulk != vCurrentObjType.IsBulk)
            {
                AddFormattedLine(true, 3, "Repository.GetObjTypeByName(\"{0}\").IsBulk = {1};", vCurrentObjType.Name, vObjTypeIsBulk.ToString().ToLower());
            }


            // Set of stored supertype names without Core.Object. Incoming names found in it are
            // removed as they match, so the names left at the end are the ones to remove. Example:
            // stored {A, B} with incoming {B, C} emits AddSupertype C, then RemoveSupertype A.
            System.Collections.IDictionary cnCurrentSuptertypes = new System.Collections.Specialized.HybridDictionary();
            foreach (IObjType pObjType in vCurrentObjType.GetSupertypes())
            {
                if (pObjType.Name != "Core.Object")
                {
                    cnCurrentSuptertypes[pObjType.Name] = null;
                }
            }
            foreach (XmlElement xeSupertype in xeObjTypeDef.SelectNodes("Supertypes/ObjTypeRef"))
            {
                string vSupertypeName = xeSupertype.GetAttribute("Name");
                // An incoming supertype whose analysis action is Rename and allowed is replaced by
                // its rename source name, so it can match the stored name. The first such match
                // ends the search.
                foreach (var vAnalyzedType in mAnalyzer.GetMainTypeKeys(ModelItemType.ObjType))
                {
                    if (vAnalyzedType.mainTypeName == vSupertypeName)
                    {
                        var vAnalyzeResult = mAnalyzer.GetAnalysisResult(ModelItemType.ObjType, vAnalyzedType.packageName, vAnalyzedType.mainTypeName);
                        if (vAnalyzeResult.UpdateAction == ModelUpdateAnalysisAction.Rename &&
                            vAnalyzeResult.ActionAllowed)
                        {
                            vSupertypeName = mAnalyzer.GetRenameSource(ModelItemType.ObjType, vAnalyzedType.packageName, vAnalyzedType.mainTypeName).mainTypeName;
                            break;
                        }
                    }
                }
                if (!cnCurrentSuptertypes.Contains(vSupertypeName))
                {
                    AddFormattedLine(true, 3, "Repository.GetObjTypeByName(\"{0}\").AddSupertype(Repository.GetObjTypeByName(\"{1}\"));", vCurrentObjType.Name, vSupertypeName);
                }
                else
                {
                    cnCurrentSuptertypes.Remove(vSupertypeName);
                }
            }
            foreach (string wabCurrentSuptertype in cnCurrentSuptertypes.Keys)
            {
                AddFormattedLine(true, 3, "Repository.GetObjTypeByName(\"{0}\").RemoveSupertype(Repository.GetObjTypeByName(\"{1}\"));", vCurrentObjType.Name, wabCurrentSuptertype);
            }


            foreach (XmlElement xeaAttributeDefCfg in xeObjTypeDef.SelectNodes("Attributes/Attribute"))
            {
                string vAttrdefName = xeaAttributeDefCfg.GetAttribute("Name");
                string vAttrdefDisplayName = xeaAttributeDefCfg.GetAttribute("DisplayName");
                string vAttrdefDescription = GetElementOrAttributeText(xeaAttributeDefCfg, "Description", xeaAttributeDefCfg.GetAttribute("Description"));
                AttrStorageType vAttributeDefStorageType = xeaAttributeDefCfg.HasAttribute("StorageType")
                    ? XmlConvert.AttrStorageTypeXm2Md(xeaAttributeDefCfg.GetAttribute("StorageType"))
                    : AttrStorageType.Standard;
                string vAttrdefAtrTypeName = xeaAttributeDefCfg.GetAttribute("AttrTypeRef");


                // Any stored definition is looked up by the incoming attribute name.
                IAttrDef pCurrentAttrDef = null;
                string vCurrentAttrTypeName = null;
                if (vCurrentObjType.TryGetAttrDefByName(vAttrdefName, out pCurrentAttrDef))
                {
                    vCurrentAttrTypeName = pCurrentAttrDef.AttrType.Name;
                }
                // The stored attribute type name is mapped through an allowed Renamed action to
                // its target name, so a type that is only being renamed does not count as a
                // changed reference. Example: stored "Core.Color" renamed to "Geo.Color", with
                // AttrTypeRef "Geo.Color", emits nothing for the type.
                if (vCurrentAttrTypeName != null)
                {
                    foreach (var vAnalyzedType in mAnalyzer.GetMainTypeKeys(ModelItemType.AttrType))
                    {
                        if (vCurrentAttrTypeName == vAnalyzedType.mainTypeName)
                        {
                            var vAnalyzeResult = mAnalyzer.GetAnalysisResult(ModelItemType.AttrType, vAnalyzedType.packageName, vAnalyzedType.mainTypeName);
                            if (vAnalyzeResult.UpdateAction == ModelUpdateAnalysisAction.Renamed &&
                                vAnalyzeResult.ActionAllowed)
                            {
                                vCurrentAttrTypeName = mAnalyzer.GetRenameTarget(ModelItemType.AttrType, vAnalyzedType.packageName, vAnalyzedType.mainTypeName).mainTypeName;
                                break;
                            }
                        }
                    }
                }

                if (pCurrentAttrDef == null)
                {
                    // A missing attribute definition that the analyzer reports for this type is
                    // marked through GetAttributeMoveSource, and no CreateAttrDef is emitted for it. Otherwise a
                    // new definition is created, and StorageType is set on a separate line only
                    // when it is not Normal.
                    if (mAnalyzer.IsAttributeMovedTo(vObjTypeName, vAttrdefName))
                    {
                        mAnalyzer.GetAttributeMoveSource(vObjTypeName, vAttrdefName);
                    }
                    else
                    {
                        AddFormattedLine(true, 3, "Repository.GetObjTypeByName(\"{0}\").CreateAttrDef(\"{1}\", \"{2}\", \"{3}\", Repository.GetAttrTypeByName(\"{4}\"));",
                            vObjTypeName, vAttrdefName, vAttrdefDisplayName, vAttrdefDescription, vAttrdefAtrTypeName);
                        if (vAttributeDefStorageType != AttrStorageType.Standard)
                        {
                            AddFormattedLine(true, 3, "Repository.GetObjTypeByName(\"{0}\").GetAttrDefByName(\"{1}\").StorageType = AttrStorageType.{2};",
                                vObjTypeName, vAttrdefName, vAttributeDefStorageType.ToString());
                        }
                    }
                }
                else
                {
                    // Compares the mapped stored attribute type name with the incoming
                    // AttrTypeRef.
                    if (vCurrentAttrTypeName != vAttrdefAtrTypeName)
                    {
                        AddFormattedLine(true, 3, "Repository.GetObjTypeByName(\"{0}\").GetAttrDefByName(\"{1}\").Name = \"{2}\";",
                            vObjTypeName, pCurrentAttrDef.Name, vAttrdefAtrTypeName);
                    }
                    // Display name, description and storage type are compared one by one, and each
                    // difference gets its own assignment line.
                    if (pCurrentAttrDef.DisplayName != vAttrdefDisplayName)
                    {
                        AddFormattedLine(true, 3, "Repository.GetObjTypeByName(\"{0}\").GetAttrDefByName(\"{1}\").DisplayName = \"{2}\";",
                            vObjTypeName, pCurrentAttrDef.Name, vAttrdefDisplayName);
                    }
                    if (pCurrentAttrDef.Description != vAttrdefDescription)
                    {
                        AddFormattedLine(true, 3, "Repository.GetObjTypeByName(\"{0}\").GetAttrDefByName(\"{1}\").Description = \"{2}\";",
                            vObjTypeName, pCurrentAttrDef.Name, vAttrdefDescription);
                    }
                    if (pCurrentAttrDef.StorageType != vAttributeDefStorageType)
                    {
                        AddFormattedLine(true, 3, "Repository.GetObjTypeByName(\"{0}\").GetAttrDefByName(\"{1}\").StorageType = AttrStorageType.{2};",
                            vObjTypeName, pCurrentAttrDef.Name, vAttributeDefStorageType.ToString());
                    }
                }
            }
            // Set of incoming attribute names, used to find stored definitions that no longer
            // appear in the XML.
            System.Collections.Hashtable cnIncomingAttrDefHashtable = new System.Collections.Hashtable();
            foreach (XmlElement xeaAttributeDefCfg in xeObjTypeDef.SelectNodes("Attributes/Attribute"))
            {
                cnIncomingAttrDefHashtable[xeaAttributeDefCfg.GetAttribute("Name")] = null;
            }
            // A stored definition missing from the XML is moved when the analyzer reports it as
            // moved away from this type, and destroyed otherwise.
            foreach (IAttrDef pAttrDef in vCurrentObjType.GetAttrDefs(false))
            {
                if (!cnIncomingAttrDefHashtable.ContainsKey(pAttrDef.Name))
                {
                    if (mAnalyzer.IsAttributeMovedFrom(vObjTypeName, pAttrDef.Name))
                    {
                        // The move target key's mainTypeName names the destination object type in
                        // the MoveToObjType statement.
                        var key = mAnalyzer.GetAttributeMoveTarget(vObjTypeName, pAttrDef.Name);
                        AddFormattedLine(true, 3, "Repository.GetObjTypeByName(\"{0}\").GetAttrDefByName(\"{1}\").MoveToObjType(Repository.GetObjTypeByName(\"{2}\"));",
                            vObjTypeName, pAttrDef.Name, key.mainTypeName);
                    }
                    else
                    {
                        AddFormattedLine(true, 3, "Repository.GetObjTypeByName(\"{0}\").GetAttrDefByName(\"{1}\").Destroy();", vObjTypeName, pAttrDef.Name);
                    }
                }
            }
        }

        /// <summary>
        /// Emits CreateRelType with descriptions, cardinalities and ordering flags, then AddObjType
        /// lines for each From and To object type. After that it writes one CreateAttrDef per
        /// attribute, plus a StorageType line when the storage type is not Standard.
        /// </summary>
        private void GenerateCreateRelType(XmlElement xeRelTypeDef)
        {
            string vRelTypeName = xeRelTypeDef.GetAttribute("Name");
            string vRelTypeDisplayName = xeRelTypeDef.GetAttribute("DisplayName");
            string vRelTypeDescription = GetElementOrAttributeText(xeRelTypeDef, "Description", xeRelTypeDef.GetAttribute("Description"));
            // DescriptionFrom and DescriptionTo follow the same rule as Description: a child
            // element wins over the attribute.
            string vRelTypeDescriptionFrom = GetElementOrAttributeText(xeRelTypeDef, "DescriptionFrom", xeRelTypeDef.GetAttribute("DescriptionFrom"));
            string vRelTypeDescriptionTo = GetElementOrAttributeText(xeRelTypeDef, "DescriptionTo", xeRelTypeDef.GetAttribute("DescriptionTo"));
            Cardinality vRelTypeCardinalityFrom = XmlConvert.CardinalityXm2Md(xeRelTypeDef.GetAttribute("CardinalityFrom"));
            Cardinality vRelTypeCardinalityTo = XmlConvert.CardinalityXm2Md(xeRelTypeDef.GetAttribute("CardinalityTo"));
            // An ordered flag is true only for the text "true" in any case; a missing or other
            // value gives false.
            bool vRelTypeOrderedFrom = xeRelTypeDef.GetAttribute("OrderedFrom").ToLower() == "true";
            bool vRelTypeOrderedTo = xeRelTypeDef.GetAttribute("OrderedTo").ToLower() == "true";

            // The cardinality placeholders write enum member names, so each end reads Cardinality
            // followed by that name.
            AddFormattedLine(true, 3, "Repository.CreateRelType(\"{0}\", \"{1}\", \"{2}\", \"{3}\", \"{4}\", Cardinality.{5}, Cardinality.{6}, {7}, {8}, pPackage);",
                vRelTypeName, vRelTypeDisplayName, vRelTypeDescription, vRelTypeDescriptionFrom, vRelTypeDescriptionTo, vRelTypeCardinalityFrom,
                vRelTypeCardinalityTo, vRelTypeOrderedFrom.ToString().ToLower(), vRelTypeOrderedTo.ToString().ToLower());

            // ObjTypeRefFrom
            foreach (XmlElement xeObjTypeRef in xeRelTypeDef.SelectNodes("ObjTypesFrom/ObjTypeRef"))
            {
                string vObjTypeRefName = xeObjTypeRef.GetAttribute("Name");
                AddFormattedLine(true, 3, "Repository.GetRelTypeByName(\"{0}\").AddObjType(Repository.GetObjTypeByName(\"{1}\"), Direction.From);",
                    vRelTypeName, vObjTypeRefName);
            }
            // ObjTypesTo
            foreach (XmlElement xeObjTypeRef in xeRelTypeDef.SelectNodes("ObjTypesTo/ObjTypeRef"))
            {
                string vObjTypeRefName = xeObjTypeRef.GetAttribute("Name");
                AddFormattedLine(true, 3, "Repository.GetRelTypeByName(\"{0}\").AddObjType(Repository.GetObjTypeByName(\"{1}\"), Direction.To);",
                    vRelTypeName, vObjTypeRefName);
            }

            // Attributes
            foreach (XmlElement xeRelAttrDef in xeRelTypeDef.SelectNodes("Attributes/Attribute"))
            {
                string vRelAttrTypeName = xeRelAttrDef.GetAttribute("Name");
                string vRelAttrTypeDisplayName = xeRelAttrDef.GetAttribute("DisplayName");
                string vRelAttrTypeDescription = GetElementOrAttributeText(xeRelAttrDef, "Description", xeRelAttrDef.GetAttribute("Description"));

                AttrStorageType vRelAttrTypeStorageType = xeRelAttrDef.HasAttribute("StorageType")
                    ? XmlConvert.AttrStorageTypeXm2Md(xeRelAttrDef.GetAttribute("StorageType"))
                    : AttrStorageType.Standard;

                string vRelAttrTypeAtrTypeRef = xeRelAttrDef.GetAttribute("AttrTypeRef");

                AddFormattedLine(true, 3, "Repository.GetRelTypeByName(\"{0}\").CreateAttrDef(\"{1}\", \"{2}\", \"{3}\", Repository.GetAttrTypeByName(\"{4}\"));",
                        vRelTypeName, vRelAttrTypeName, vRelAttrTypeDisplayName, vRelAttrTypeDescription, vRelAttrTypeAtrTypeRef);
                if (vRelAttrTypeStorageType != AttrStorageType.Standard)
                {
                    AddFormattedLine(true, 3, "Repository.GetRelTypeByName(\"{0}\").GetAttrDefByName(\"{1}\").StorageType = AttrStorageType.{2};",
                        vRelTypeName, vRelAttrTypeName, vRelAttrTypeStorageType.ToString());
                }
            }
        }

        /// <summary>
        /// Compares an existing relation type with its XML, in order: scalar properties, the From
        /// and To object type sets, then attribute definitions. Last, definitions missing from the
        /// XML are removed.
        /// </summary>
        private void GenerateUpdateRelType(XmlElement xeRelTypeDef)
        {
            string vRelTypeName = xeRelTypeDef.GetAttribute("Name");
            string vRelTypeDisplayName = xeRelTypeDef.GetAttribute("DisplayName");
            string vRelTypeDescription = GetElementOrAttributeText(xeRelTypeDef, "Description", xeRelTypeDef.GetAttribute("Description"));
            string vRelTypeDescriptionFrom = GetElementOrAttributeText(xeRelTypeDef, "DescriptionFrom", xeRelTypeDef.GetAttribute("DescriptionFrom"));
            string vRelTypeDescriptionTo = GetElementOrAttributeText(xeRelTypeDef, "DescriptionTo", xeRelTypeDef.GetAttribute("DescriptionTo"));
            Cardinality vRelTypeCardinalityFrom = XmlConvert.CardinalityXm2Md(xeRelTypeDef.GetAttribute("CardinalityFrom"));
            Cardinality vRelTypeCardinalityTo = XmlConvert.CardinalityXm2Md(xeRelTypeDef.GetAttribute("CardinalityTo"));
            bool vRelTypeOrderedFrom = xeRelTypeDef.GetAttribute("OrderedFrom").ToLower() == "true";
            bool vRelTypeOrderedTo = xeRelTypeDef.GetAttribute("OrderedTo").ToLower() == "true";

            // The relation type is looked up under the name in the XML, since the analyzer
            // reported Update for it.
            IRelType pCurrentRelType = mRepository.GetRelTypeByName(vRelTypeName);

            if (vRelTypeDisplayName != pCurrentRelType.DisplayName)
            {
                AddFormattedLine(true, 3, "Repository.GetRelTypeByName(\"{0}\").DisplayName = \"{1}\";", vRelTypeName, vRelTypeDisplayName);
            }
            if (vRelTypeDescription != pCurrentRelType.Description)
            {
                AddFormattedLine(true, 3, "Repository.GetRelTypeByName(\"{0}\").Description = \"{1}\";", vRelTypeName, vRelTypeDescription);
            }
            if (vRelTypeDescriptionFrom != pCurrentRelType.DescriptionFrom)
            {
                AddFormattedLine(true, 3, "Repository.GetRelTypeByName(\"{0}\").DescriptionFrom = \"{1}\";", vRelTypeName, vRelTypeDescriptionFrom);
            }
            if (vRelTypeDescriptionTo != pCurrentRelType.DescriptionTo)
            {
                AddFormattedLine(true, 3, "Repository.GetRelTypeByName(\"{0}\").DescriptionTo = \"{1}\";", vRelTypeName, vRelTypeDescriptionTo);
            }
            if (vRelTypeCardinalityFrom != pCurrentRelType.CardinalityFrom)
            {
                AddFormattedLine(true, 3, "Repository.GetRelTypeByName(\"{0}\").CardinalityFrom = Cardinality.{1};", vRelTypeName, vRelTypeCardinalityFrom);
            }
            if (vRelTypeCardinalityTo != pCurrentRelType.CardinalityTo)
            {
                AddFormattedLine(true, 3, "Repository.GetRelTypeByName(\"{0}\").CardinalityTo = Cardinality.{1};", vRelTypeName, vRelTypeCardinalityTo);
            }
            if (vRelTypeOrderedFrom != pCurrentRelType.IsOrderedFrom)
            {
                AddFormattedLine(true, 3, "Repository.GetRelTypeByName(\"{0}\").IsOrderedFrom = {1};", vRelTypeName, vRelTypeOrderedFrom.ToString().ToLower());
            }
            if (vRelTypeOrderedTo != pCurrentRelType.IsOrderedTo)
            {
                AddFormattedLine(true, 3, "Repository.GetRelTypeByName(\"{0}\").IsOrderedTo = {1};", vRelTypeName, vRelTypeOrderedTo.ToString().ToLower());
            }


            // Stored From object type names, each mapped through an allowed Renamed action to its
            // target name, so they can be compared with the incoming names.
            System.Collections.IDictionary cnCurrentObjTypesFrom = new System.Collections.Specialized.HybridDictionary();
            foreach (IObjType pObjType in pCurrentRelType.GetRelatedTypes(Direction.From))
            {
                string strCurrnentTypeName = pObjType.Name;
                foreach (var vAnalyzedType in mAnalyzer.GetMainTypeKeys(ModelItemType.ObjType))
                {
                    if (strCurrnentTypeName == vAnalyzedType.mainTypeName)
                    {
                        var vAnalyzeResult = mAnalyzer.GetAnalysisResult(ModelItemType.ObjType, vAnalyzedType.packageName, vAnalyzedType.mainTypeName);
                        if (vAnalyzeResult.UpdateAction == ModelUpdateAnalysisAction.Renamed &&
                            vAnalyzeResult.ActionAllowed)
                        {
                            strCurrnentTypeName = mAnalyzer.GetRenameTarget(ModelItemType.ObjType, vAnalyzedType.packageName, vAnalyzedType.mainTypeName).mainTypeName;
                        }
                    }
                }
                cnCurrentObjTypesFrom[strCurrnentTypeName] = null;
            }
            // From
            foreach (XmlElement xeObjTypeRef in xeRelTypeDef.SelectNodes("ObjTypesFrom/ObjTypeRef"))
            {
                // Same set-difference scheme as for supertypes. Example: stored From {A, B} with
                // incoming {B, C} emits AddObjType C and then RemoveObjType A, both with
                // Direction.From.
                string vIncomingFromObjTypeName = xeObjTypeRef.GetAttribute("Name");
                if (!cnCurrentObjTypesFrom.Contains(vIncomingFromObjTypeName))
                {
                    AddFormattedLine(true, 3, "Repository.GetRelTypeByName(\"{0}\").AddObjType(Repository.GetObjTypeByName(\"{1}\"), Direction.From);",
                        vRelTypeName, vIncomingFromObjTypeName);
                }
                else
                {
                    cnCurrentObjTypesFrom.Remove(vIncomingFromObjTypeName);
                }
            }
            foreach (string pCurrentObjTypeFrom in cnCurrentObjTypesFrom.Keys)
            {
                AddFormattedLine(true, 3, "Repository.GetRelTypeByName(\"{0}\").RemoveObjType(Repository.GetObjTypeByName(\"{1}\"), Direction.From);",
                    vRelTypeName, pCurrentObjTypeFrom);
            }



            // Mirror of the From handling, for the To end of the relation.
            System.Collections.IDictionary cnCurrentObjTypesTo = new System.Collections.Specialized.HybridDictionary();
            foreach (IObjType pObjType in pCurrentRelType.GetRelatedTypes(Direction.To))
            {
                string strCurrnentTypeName = pObjType.Name;
                foreach (var vAnalyzedType in mAnalyzer.GetMainTypeKeys(ModelItemType.ObjType))
                {
                    if (strCurrnentTypeName == vAnalyzedType.mainTypeName)
                    {
                        var vAnalyzeResult = mAnalyzer.GetAnalysisResult(ModelItemType.ObjType, vAnalyzedType.packageName, vAnalyzedType.mainTypeName);
                        if (vAnalyzeResult.UpdateAction == ModelUpdateAnalysisAction.Renamed &&
                            vAnalyzeResult.ActionAllowed)
                        {
                            strCurrnentTypeName = mAnalyzer.GetRenameTarget(ModelItemType.ObjType, vAnalyzedType.packageName, vAnalyzedType.mainTypeName).mainTypeName;
                        }
                    }
                }
                cnCurrentObjTypesTo[strCurrnentTypeName] = null;
            }
            // To
            foreach (XmlElement xeObjTypeRef in xeRelTypeDef.SelectNodes("ObjTypesTo/ObjTypeRef"))
            {
                string vIncomingToObjTypeName = xeObjTypeRef.GetAttribute("Name");
                if (!cnCurrentObjTypesTo.Contains(vIncomingToObjTypeName))
                {
                    AddFormattedLine(true, 3, "Repository.GetRelTypeByName(\"{0}\").AddObjType(Repository.GetObjTypeByName(\"{1}\"), Direction.To);",
                        vRelTypeName, vIncomingToObjTypeName);
                }
                else
                {
                    cnCurrentObjTypesTo.Remove(vIncomingToObjTypeName);
                }
            }
            foreach (string pCurrentObjTypeTo in cnCurrentObjTypesTo.Keys)
            {
                AddFormattedLine(true, 3, "Repository.GetRelTypeByName(\"{0}\").RemoveObjType(Repository.GetObjTypeByName(\"{1}\"), Direction.To);",
                    vRelTypeName, pCurrentObjTypeTo);
            }


            // Attributes
            foreach (XmlElement incomingAttrRef in xeRelTypeDef.SelectNodes("Attributes/Attribute"))
            {
                string vIncomingRelAttrTypeName = incomingAttrRef.GetAttribute("Name");
                string vIncomingRelAttrTypeDisplayName = incomingAttrRef.GetAttribute("DisplayName");
                string vIncomingRelAttrTypeDescription = GetElementOrAttributeText(incomingAttrRef, "Description", incomingAttrRef.GetAttribute("Description"));

                AttrStorageType vRelAttrTypeStorageType = incomingAttrRef.HasAttribute("StorageType")
                    ? XmlConvert.AttrStorageTypeXm2Md(incomingAttrRef.GetAttribute("StorageType"))
                    : AttrStorageType.Standard;

                string vIncomingRelAttrTypeAtrTypeRef = incomingAttrRef.GetAttribute("AttrTypeRef");

                // The out value is tested for null rather than the returned bool.
                IRelAttrDef pCurrentRelAttrDef;
                pCurrentRelType.TryGetAttrDefByName(vIncomingRelAttrTypeName, out pCurrentRelAttrDef);
                // An incoming attribute with no stored definition of that name gets a single
                // CreateAttrDef line.
                if (pCurrentRelAttrDef == null)
                {
                    AddFormattedLine(true, 3, "Repository.GetRelTypeByName(\"{0}\").CreateAttrDef(\"{1}\", \"{2}\", \"{3}\", Repository.GetAttrTypeByName(\"{4}\"));",
                        vRelTypeName, vIncomingRelAttrTypeName, vIncomingRelAttrTypeDisplayName, vIncomingRelAttrTypeDescription, vIncomingRelAttrTypeAtrTypeRef);
                }
                else if (pCurrentRelAttrDef.AttrType.Name != vIncomingRelAttrTypeAtrTypeRef)
                {
                    AddFormattedLine(true, 3, "Repository.GetRelTypeByName(\"{0}\").GetAttrDefByName(\"{1}\").Name = \"{2}\";",
                        vRelTypeName, pCurrentRelAttrDef.Name, vIncomingRelAttrTypeName);
                }
                else
                {
                    // Display name, description and storage type are each compared, and each
                    // difference gets its own assignment line.
                    if (pCurrentRelAttrDef.DisplayName != vIncomingRelAttrTypeDisplayName)
                    {
                        AddFormattedLine(true, 3, "Repository.GetRelTypeByName(\"{0}\").GetAttrDefByName(\"{1}\").DisplayName = \"{2}\";",
                            vRelTypeName, pCurrentRelAttrDef.Name, vIncomingRelAttrTypeDisplayName);
                    }
                    if (pCurrentRelAttrDef.Description != vIncomingRelAttrTypeDescription)
                    {
                        AddFormattedLine(true, 3, "Repository.GetRelTypeByName(\"{0}\").GetAttrDefByName(\"{1}\").Description = \"{2}\";",
                            vRelTypeName, pCurrentRelAttrDef.Name, vIncomingRelAttrTypeDescription);
                    }
                    if (pCurrentRelAttrDef.StorageType != vRelAttrTypeStorageType)
                    {
                        AddFormattedLine(true, 3, "Repository.GetRelTypeByName(\"{0}\").GetAttrDefByName(\"{1}\").StorageType = AttrStorageType.{2};",
                            vRelTypeName, pCurrentRelAttrDef.Name, vRelAttrTypeStorageType.ToString());
                    }
                }
            }



            // Attributes
            System.Collections.Hashtable cnIncomingAttrDefHashtable = new System.Collections.Hashtable();
            // Stored relation attribute definitions whose names are absent from the XML are
            // destroyed; no move is considered for relation attributes.
            foreach (XmlElement xeaAttributeDefCfg in xeRelTypeDef.SelectNodes("Attributes/Attribute"))
            {
                cnIncomingAttrDefHashtable[xeaAttributeDefCfg.GetAttribute("Name")] = null;
            }
            foreach (IRelAttrDef pAttrDef in pCurrentRelType.GetAttrDefs())
            {
                if (!cnIncomingAttrDefHashtable.ContainsKey(pAttrDef.Name))
                {
                    AddFormattedLine(true, 3, "Repository.GetRelTypeByName(\"{0}\").GetAttrDefByName(\"{1}\").Destroy();", vRelTypeName, pAttrDef.Name);
                }
            }
        }

        //
        // Generation helpers
        //
        private void AddLine(bool pIsChange, int pLevel, string pText)
        {
            // Wraps one script line in a result item. pIsChange is stored as given, and every
            // caller in this class passes true.
            ModelUpdatePreviewResultItem vItem = new ModelUpdatePreviewResultItem();
            vItem.Level = pLevel;
            vItem.IsChange = pIsChange;
            vItem.Text = pText;
            mResultItems.Add(vItem);
        }

        private void AddFormattedLine(bool pIsChange, int pLevel, string pFormat, params object[] anPars)
        {
            // String values are escaped as C# string literal text, so a quote, backslash or line
            // break inside XML text cannot end the literal. A literal brace in pFormat would make
            // String.Format throw.
            object[] anEscapedPars = anPars.Select(pPar => pPar is string strPar ? XmlExport.EscapeScriptString(strPar) : pPar).ToArray();
            // Non-string arguments such as enum values, numbers and the StringBuilder of enum
            // values pass through unchanged and are formatted by String.Format.
            AddLine(pIsChange, pLevel, String.Format(pFormat, anEscapedPars));
        }

        //
        // ### RaltaDor.IceNet.Core.Xml.IXmlModelUpdatePreview ###
        //

        public ICollection<ModelUpdatePreviewResultItem> Result => mResultItems;

        /// <summary>
        /// Returns the inner text of the first child matched by pChildName, or pDefaultValue when
        /// there is none. An empty child element yields an empty string, not the default. Example:
        /// Description="a" together with a Description child holding "b" gives "b".
        /// </summary>
        private string GetElementOrAttributeText(XmlElement xeParent, string pChildName, string pDefaultValue)
        {
            string vRetVal = pDefaultValue;
            XmlNode xnVersionHistory = xeParent.SelectSingleNode(pChildName);
            if (xnVersionHistory != null)
            {
                vRetVal = xnVersionHistory.InnerText;
            }
            return vRetVal;
        }

        private string IncrementVersion(string pVersion)
        {
            string vRetVal = "";

            var vParts = pVersion.Split('.');

            int vNumber;
            if (Int32.TryParse(vParts[3], out vNumber))
            {
                vNumber = vNumber + 1;

                vParts[3] = vNumber.ToString();
                foreach (string vPart in vParts)
                {
                    vRetVal += vPart + ".";
                }
                vRetVal = vRetVal.TrimEnd('.');
            }

            return vRetVal;
        }
    }
}
