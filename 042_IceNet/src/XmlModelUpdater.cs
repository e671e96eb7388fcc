/*
 * Applies an XML model definition to a repository of packages, attribute types, object types and
 * relation types, bringing the stored model in line with the XML. UpdateModel copies the updater's
 * travel and sorting switches into a ModelUpdateAnalyzer, runs its analysis, and then walks the
 * package elements and per-type verdicts (Add, Update, Delete, Renamed, None, each gated by
 * ActionAllowed) it produced. Packages are created or updated first and their dependencies
 * resolved. UpdateMainTypes then handles attribute types, then object types (renames, supertype
 * removals, deletions, creations, property and attribute-definition updates, ordering), then
 * relation types, and finally refreshes package annotations. Each stage looks items up by name, so
 * a stage works only once the items it names exist.
 */
using System;
using System.Collections.Generic;
using RaltaDor.IceNet.Core.Xml;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.CoreImpl.Base;
using RaltaDor.IceNet.CoreImpl.Utils;
using System.Xml;
using XmlConvert = RaltaDor.IceNet.CoreImpl.Base.XmlConvert;
using System.Collections;
using System.Collections.Specialized;

/// <summary>
/// Holds one analyzer and one repository for its whole life, so successive UpdateModel calls share
/// the same analyzer object; the switch properties below are copied into it at the start of every
/// call.
/// </summary>
public class XmlModelUpdater : RaltaDor.IceNet.Core.Xml.IXmlModelUpdater
{
   // Is set to remember analysis results for speed optimization

   private ModelUpdateAnalyzer analysisResult;

   // Clients who access the Model.

   private RaltaDor.IceNet.Core.Model.IRepository repository;

   // See UseAdvancedAnalysis property.

   private bool useAdvancedAnalysis = false;

   // Backing field for the property AllowAttributeTravel.

   private bool allowAttributeTravel = false;

   // Backing field for the property AllowMainTypeTravel.

   private bool allowMainTypeTravel = false;

   // Backing field for the property AllowPackageSorting.

   private bool allowPackageSorting = false;

   #region Properties

   /// <summary>
   /// See IModelUpdater.AllowAttributeTravel.
   /// </summary>
   public bool AllowAttributeTravel
   {
      // Read only by UpdateModel, where it becomes the analyzer's DetectMovedAttributes; a change
      // takes effect on the next UpdateModel call.
      get
      {
         return allowAttributeTravel;
      }
      set
      {
         allowAttributeTravel = value;
      }
   }

   /// <summary>
   /// See IModelUpdater.AllowMainTypeTravel.
   /// </summary>
   public bool AllowMainTypeTravel
   {
      // Read only by UpdateModel, where it becomes the analyzer's DetectRenames, which is what
      // lets Renamed verdicts with a rename target reach UpdateMainTypes.
      get
      {
         return allowMainTypeTravel;
      }
      set
      {
         allowMainTypeTravel = value;
      }
   }

   /// <summary>
   /// See IModelUpdater.AllowPackageSorting.
   /// </summary>
   public bool AllowPackageSorting
   {
      // Read only by UpdateModel, where it becomes the analyzer's SortPackages, which can change
      // the order of analysisResult.PackageElements that every package loop follows.
      get
      {
         return allowPackageSorting;
      }
      set
      {
         allowPackageSorting = value;
      }
   }

   /// <summary>
   /// Defines if more detailed analysis should be performed. Advanced
   /// analysis identifies changes that depend on attribute. Target object
   /// type is always analyzed.
   /// </summary>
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

   #endregion

   // Stores attribute displayName to prevent repeatedly GetAttribute.

   private Dictionary<string, object> cachedAttrDisplayNames = new Dictionary<string, object>();

   // Stores attribute description to prevent repeatedly SelectSingleNode.

   private Dictionary<string, object> cachedAttrDescriptions = new Dictionary<string, object>();

   // Stores where used list for attribute type. Acts as a performance optimization for calculating update operation.

   private Dictionary<qwqhkr<string, string>, object> cachedAttrDepCbyPackage = new Dictionary<qwqhkr<string, string>, object>();

   /// <summary>
   /// Constructs a new model updater object.
   /// </summary>
   /// <param name="pRepository">The repository to use.</param>
   public XmlModelUpdater(IRepository pRepository)
   {
      // The analyzer is bound to the same repository, so its verdicts compare the XML against the
      // model this updater then changes.
      this.repository = pRepository;
      analysisResult = new ModelUpdateAnalyzer(pRepository);
   }

   /// <summary>
   /// See IModelUpdater.UpdateModel.
   /// </summary>
   public void UpdateModel(XmlElement xeModelRoot)
   {
      // Wraps the single root in a one-element array so both overloads share one code path.
      UpdateModel(new XmlElement[]{xeModelRoot});
   }

   /// <summary>
   /// See IModelUpdater.updateModel.
   /// </summary>
   public void UpdateModel(ICollection<XmlElement> cnModelRootElements)
   {
      // The switches are pushed into the analyzer on every call, so changes made between calls
      // take effect on the next one.
      analysisResult.DetectMovedAttributes = AllowAttributeTravel;
      analysisResult.DetectRenames = AllowMainTypeTravel;
      analysisResult.SortPackages = AllowPackageSorting;
      // Error continuation is always turned off here, whatever the analyzer held before.
      analysisResult.ContinueOnError = false;

      // Every later step reads its verdicts, XML elements and rename or move targets from this
      // analysis, so it must run before any repository change.
      analysisResult.Analyze(cnModelRootElements);

      foreach (XmlElement xeCurrentPackage in analysisResult.PackageElements)
      {
         string name = xeCurrentPackage.GetAttribute("Name");
         // Existence is decided by package name alone, so a package whose Name matches a stored
         // one is updated in place, never recreated.
         if (!ModelUtils.ContainsPackage(repository, name))
         {
            CreatePackage(xeCurrentPackage);
         }
         else
         {
            UpdatePackage(xeCurrentPackage);
         }
      }

      // This second pass runs after the first loop has created every missing package, so a
      // dependency on a package that appears later in the list can be looked up by name here.
      foreach (XmlElement xePackageDefinition in analysisResult.PackageElements)
      {
         ResolveDependencies(xePackageDefinition);
      }

      // Types are handled after all packages exist, because every type step looks up its target
      // package by name.
      UpdateMainTypes();
   }

   private void CreatePackage(XmlElement xePackageDef)
   {
      string name = xePackageDef.GetAttribute("Name");
      string displayName = xePackageDef.GetAttribute("DisplayName");
      // A Description child element, if present, wins over the Description attribute; see
      // GetDescription.
      string description = GetDescription(xePackageDef, "Description", xePackageDef.GetAttribute("Description"));
      string version = xePackageDef.GetAttribute("Version");

      // Dependencies are not set here; they are added in the second pass of UpdateModel once every
      // package exists.
      repository.CreatePackage(name, displayName, description, version);
   }

   private void UpdatePackage(XmlElement xePackageDef)
   {
      string name = xePackageDef.GetAttribute("Name");
      string displayName = xePackageDef.GetAttribute("DisplayName");
      string description = GetDescription(xePackageDef, "Description", xePackageDef.GetAttribute("Description"));
      string version = xePackageDef.GetAttribute("Version");

      // The package is known to exist because UpdateModel called this only after
      // ModelUtils.ContainsPackage returned true for the same name.
      IPackage pkg = repository.GetPackageByName(name);
      // Each property is written only when it differs, so an unchanged package receives no
      // assignments.
      if (pkg.DisplayName != displayName)
      {
         pkg.DisplayName = displayName;
      }
      if (pkg.Description != description)
      {
         pkg.Description = description;
      }
      if (pkg.Version != version)
      {
         pkg.Version = version;
      }
      // UpdateModel calls ResolveDependencies for this package again in its second pass; both
      // calls bring the dependency set in line with the same XML.
      ResolveDependencies(xePackageDef);
   }

   private void ResolveDependencies(XmlElement xePackageDef)
   {
      string name = xePackageDef.GetAttribute("Name");
      // The package must already exist, because this is reached only after CreatePackage or
      // UpdatePackage has run for the same name.
      IPackage targetPackage = repository.GetPackageByName(name);
      // Both Hashtables serve as name sets with null values; only key presence matters.
      Hashtable htUsedPackages = new Hashtable();
      Hashtable htExisting = new Hashtable();
      // Records the current dependencies by name so that only missing ones are added below.
      foreach (IPackage pkg in targetPackage.GetDependencies())
      {
         htExisting[pkg.Name] = null;
      }
      // For example, stored dependencies {A, B} and XML references [B, C]: C is added, B is kept,
      // and A is removed by the last loop.
      foreach (XmlElement xeDependencyNode in xePackageDef.SelectNodes("Dependencies/Dependency"))
      {
         string referenceName = xeDependencyNode.GetAttribute("PackageRef");
         // A reference already present is not added again, and a name repeated in the XML is added
         // only once because the first addition is not yet in htExisting but AddDependency happens
         // only on that first pass through the name check.
         if (!htExisting.Contains(referenceName))
         {
            IPackage referencedPackage = repository.GetPackageByName(referenceName);
            targetPackage.AddDependency(referencedPackage);
         }
         // Every referenced name is recorded, whether it was just added or already present, so the
         // removal loop keeps it.
         htUsedPackages[referenceName] = null;
      }
      // Dependencies are read fresh here, so ones added above are included but survive because
      // their names are in htUsedPackages.
      foreach (IPackage pkg in targetPackage.GetDependencies())
      {
         if (!htUsedPackages.Contains(pkg.Name))
         {
            targetPackage.RemoveDependency(pkg);
         }
      }
   }

   private void UpdateMainTypes()
   {
      // The same key collection drives both the delete pass and the add/update/rename pass, so
      // each key sees its verdict twice but acts in only one pass.
      ICollection<MainTypeAnalysisKey> attrTypeKeys = analysisResult.GetMainTypeKeys(ModelItemType.AttrType);
      ICollection<MainTypeAnalysisKey> objTypeKeys;

      // Remove deprecated types first

      foreach (MainTypeAnalysisKey key in attrTypeKeys)
      {
         string strMainTypeName = key.mainTypeName;
         string strPackageName = key.packageName;

         ModelUpdateAnalysisResult actionDescriptor = analysisResult.GetAnalysisResult(ModelItemType.AttrType, strPackageName, strMainTypeName);
         // Every action in this method requires ActionAllowed; a type whose action is not allowed
         // is left untouched in every pass.
         if (actionDescriptor.UpdateAction == ModelUpdateAnalysisAction.Delete && actionDescriptor.ActionAllowed)
         {
            // Lookup is by type name only; the package in the key does not take part in finding
            // the stored type.
            IAttrType targetAttrType = repository.GetAttrTypeByName(strMainTypeName);
            targetAttrType.Destroy();
         }
      }

      // Begin create new or update existing items

      foreach (MainTypeAnalysisKey key in attrTypeKeys)
      {
         string strMainTypeName = key.mainTypeName;
         string strPackageName = key.packageName;
         // The package is looked up for every key, though only the Add and Update branches pass it
         // on.
         IPackage targetPackage = repository.GetPackageByName(strPackageName);
         ModelUpdateAnalysisResult actionDescriptor = analysisResult.GetAnalysisResult(ModelItemType.AttrType, strPackageName, strMainTypeName);
         XmlElement xePart = analysisResult.GetMainTypeElement(ModelItemType.AttrType, strPackageName, strMainTypeName);

         // Attribute types are settled before any object or relation type, because attribute
         // definitions later find their type by the AttrTypeRef name.
         if (actionDescriptor.UpdateAction == ModelUpdateAnalysisAction.Add && actionDescriptor.ActionAllowed)
         {
            CreateAttrType(xePart, targetPackage);
         }
         else if (actionDescriptor.UpdateAction == ModelUpdateAnalysisAction.Update && actionDescriptor.ActionAllowed)
         {
            // The XML Type string is converted to the model's value type so it can be compared
            // with the stored one.
            AttrValueType newValueType = XmlConvert.AttrValueTypeXm2Md(xePart.GetAttribute("Type"));
            IAttrType existingAttrType = repository.GetAttrTypeByName(strMainTypeName);
            // UpdateAttrType cannot change a value type, so a changed value type takes the
            // replace-and-recreate path instead.
            if (newValueType != existingAttrType.ValueType) // AttrValueTypes are incompatible
            {
               UpdateAttrTypeWith(xePart);
            }
            else
            {
               UpdateAttrType(xePart, targetPackage);
            }
         }
         else if (actionDescriptor.UpdateAction == ModelUpdateAnalysisAction.Renamed && actionDescriptor.ActionAllowed)
         {
            // The element for a renamed type is taken from the rename target, so the update below
            // uses the new definition rather than the old one.
            xePart = analysisResult.GetRenameTargetElement(ModelItemType.AttrType, key.packageName, key.mainTypeName);
            MainTypeAnalysisKey keyCorrectLocation = analysisResult.GetRenameTarget(ModelItemType.AttrType, strPackageName, strMainTypeName);
            IAttrType existingAttrType = repository.GetAttrTypeByName(strMainTypeName);
            IPackage newTargetPackage = repository.GetPackageByName(keyCorrectLocation.packageName);
            // The type is moved to the target package first and then renamed, so the move still
            // uses the old name for nothing beyond the already held object reference.
            existingAttrType.MoveToPackage(newTargetPackage);
            existingAttrType.Name = keyCorrectLocation.mainTypeName;
            // UpdateAttrType looks the type up by the Name in the target element, so it runs only
            // when a type of the new name is found in the repository.
            if (ModelUtils.ContainsAttrType(repository, keyCorrectLocation.mainTypeName))
            {
               UpdateAttrType(xePart, newTargetPackage);
            }
         }
      }

      // Update objects

      objTypeKeys = analysisResult.GetMainTypeKeys(ModelItemType.ObjType);
      foreach (MainTypeAnalysisKey key in objTypeKeys)
      {
         string strMainTypeName = key.mainTypeName;
         string strPackageName = key.packageName;
         // Renamed object types are moved and renamed before any supertype is removed or added, so
         // the later supertype loops find each type under its final name.
         ModelUpdateAnalysisResult actionDescriptor = analysisResult.GetAnalysisResult(ModelItemType.ObjType, strPackageName, strMainTypeName);
         XmlElement xePart = analysisResult.GetMainTypeElement(ModelItemType.ObjType, strPackageName, strMainTypeName);
         IPackage targetPackage = repository.GetPackageByName(strPackageName);

         /* We need the travel actions for the super type references, but they must be carried out
            before supertype specializations were created. */
         if (actionDescriptor.UpdateAction == ModelUpdateAnalysisAction.Renamed && actionDescriptor.ActionAllowed)
         {
            // The rename target key supplies both the new package and the new type name.
            MainTypeAnalysisKey keyCorrectLocation = analysisResult.GetRenameTarget(ModelItemType.ObjType, strPackageName, strMainTypeName);
            IObjType existingObjType = repository.GetObjTypeByName(strMainTypeName);
            IPackage newTargetPackage = repository.GetPackageByName(keyCorrectLocation.packageName);
            existingObjType.MoveToPackage(newTargetPackage);
            existingObjType.Name = keyCorrectLocation.mainTypeName;
         }
      }

      // Remove supertype references that are no longer defined

      foreach (MainTypeAnalysisKey key in objTypeKeys)
      {
         string strMainTypeName = key.mainTypeName;
         string strPackageName = key.packageName;
         ModelUpdateAnalysisResult actionDescriptor = analysisResult.GetAnalysisResult(ModelItemType.ObjType, strPackageName, strMainTypeName);
         XmlElement xePart = analysisResult.GetMainTypeElement(ModelItemType.ObjType, strPackageName, strMainTypeName);
         IPackage targetPackage = repository.GetPackageByName(strPackageName);

         // Only types that already exist and stay (verdict None or Update) can hold outdated
         // supertypes; newly added types get theirs later in UpdateObjType.
         if ((actionDescriptor.UpdateAction == ModelUpdateAnalysisAction.None) || (actionDescriptor.UpdateAction == ModelUpdateAnalysisAction.Update))
         {
            if (actionDescriptor.ActionAllowed)
            {
               RemoveUnusedSupertypes(xePart, targetPackage);
            }
         }
      }

      // Remove supertypes of deprecated objects

      foreach (MainTypeAnalysisKey key in objTypeKeys)
      {
         // Supertype links are cut for every type about to be deleted, in a full pass before any
         // Destroy runs below.
         ModelUpdateAnalysisResult actionDescriptor = analysisResult.GetAnalysisResult(ModelItemType.ObjType, key.packageName, key.mainTypeName);
         if (actionDescriptor.UpdateAction == ModelUpdateAnalysisAction.Delete && actionDescriptor.ActionAllowed)
         {
            IObjType existingObjType = repository.GetObjTypeByName(key.mainTypeName);
            IObjType[] existingSupertypes = existingObjType.GetSupertypes();
            foreach (IObjType existingSupertype in existingSupertypes)
            {
               // The Core.Object link is never removed here, matching UpdateObjType and
               // RemoveUnusedSupertypes, which also leave it out.
               if (existingSupertype.Name != "Core.Object")
               {
                  existingObjType.RemoveSupertype(existingSupertype);
               }
            }
         }
      }

      // Remove deprecated items for objects

      foreach (MainTypeAnalysisKey key in objTypeKeys)
      {
         // Deletion runs after all supertype links of deleted types are gone and before new types
         // are created.
         ModelUpdateAnalysisResult actionDescriptor = analysisResult.GetAnalysisResult(ModelItemType.ObjType, key.packageName, key.mainTypeName);
         if (actionDescriptor.UpdateAction == ModelUpdateAnalysisAction.Delete && actionDescriptor.ActionAllowed)
         {
            IObjType existingObjType = repository.GetObjTypeByName(key.mainTypeName);
            existingObjType.Destroy();
         }
      }

      // Create new objects

      foreach (MainTypeAnalysisKey key in objTypeKeys)
      {
         // Only creation happens in this pass, so every new object type exists before any
         // supertype reference is added in the next pass.
         string strMainTypeName = key.mainTypeName;
         string strPackageName = key.packageName;
         ModelUpdateAnalysisResult actionDescriptor = analysisResult.GetAnalysisResult(ModelItemType.ObjType, strPackageName, strMainTypeName);
         XmlElement xePart = analysisResult.GetMainTypeElement(ModelItemType.ObjType, strPackageName, strMainTypeName);
         IPackage targetPackage = repository.GetPackageByName(strPackageName);

         // CreateObjType sets name, display name, description, abstract and bulk only; supertypes
         // and attributes follow in later passes.
         if (actionDescriptor.UpdateAction == ModelUpdateAnalysisAction.Add && actionDescriptor.ActionAllowed)
         {
            CreateObjType(xePart, targetPackage);
         }
      }

      // Update object type properties and add new supertype references

      foreach (MainTypeAnalysisKey key in objTypeKeys)
      {
         ModelUpdateAnalysisResult actionDescriptor = analysisResult.GetAnalysisResult(ModelItemType.ObjType, key.packageName, key.mainTypeName);
         // Add is included because new types still need their supertypes, which UpdateObjType
         // adds; the property writes find the values already equal.
         if (actionDescriptor.UpdateAction == ModelUpdateAnalysisAction.Add || actionDescriptor.UpdateAction == ModelUpdateAnalysisAction.Update || actionDescriptor.UpdateAction == ModelUpdateAnalysisAction.None)
         {
            if (actionDescriptor.ActionAllowed)
            {
               IPackage targetPackage = repository.GetPackageByName(key.packageName);
               XmlElement xePart = analysisResult.GetMainTypeElement(ModelItemType.ObjType, key.packageName, key.mainTypeName);
               UpdateObjType(xePart, targetPackage);
            }
         }
      }

      // Create/Update/Move attributes so all attributes are availables for relations also

      foreach (MainTypeAnalysisKey key in objTypeKeys)
      {
         // Attribute definitions are handled for every kept or added object type in one pass,
         // after all supertypes are in place.
         ModelUpdateAnalysisResult actionDescriptor = analysisResult.GetAnalysisResult(ModelItemType.ObjType, key.packageName, key.mainTypeName);
         if (actionDescriptor.UpdateAction == ModelUpdateAnalysisAction.Add || actionDescriptor.UpdateAction == ModelUpdateAnalysisAction.Update || actionDescriptor.UpdateAction == ModelUpdateAnalysisAction.None)
         {
            if (actionDescriptor.ActionAllowed)
            {
               IPackage targetPackage = repository.GetPackageByName(key.packageName);
               XmlElement xePart = analysisResult.GetMainTypeElement(ModelItemType.ObjType, key.packageName, key.mainTypeName);
               UpdateObjTypeAttrDefs(xePart, targetPackage);
            }
         }
      }

      // Sort attribute definitions of object types

      foreach (MainTypeAnalysisKey key in objTypeKeys)
      {
         // Ordering runs as a separate pass after every type's attribute definitions were created,
         // moved or destroyed, since attributes can move between types in the previous pass.
         ModelUpdateAnalysisResult actionDescriptor = analysisResult.GetAnalysisResult(ModelItemType.ObjType, key.packageName, key.mainTypeName);
         if (actionDescriptor.UpdateAction == ModelUpdateAnalysisAction.Add || actionDescriptor.UpdateAction == ModelUpdateAnalysisAction.Update || actionDescriptor.UpdateAction == ModelUpdateAnalysisAction.None)
         {
            if (actionDescriptor.ActionAllowed)
            {
               IPackage targetPackage = repository.GetPackageByName(key.packageName);
               XmlElement xePart = analysisResult.GetMainTypeElement(ModelItemType.ObjType, key.packageName, key.mainTypeName);
               UpdateObjTypeSortAttrDefs(xePart, targetPackage);
            }
         }
      }

      // Handle rel types

      ICollection<MainTypeAnalysisKey> relTypeKeys = analysisResult.GetMainTypeKeys(ModelItemType.RelType);

      // Remove deprecated types first

      foreach (MainTypeAnalysisKey key in relTypeKeys)
      {
         string strMainTypeName = key.mainTypeName;
         string strPackageName = key.packageName;
         ModelUpdateAnalysisResult actionDescriptor = analysisResult.GetAnalysisResult(ModelItemType.RelType, strPackageName, strMainTypeName);
         // Relation types are deleted before any is created or updated, and after all object type
         // work is done.
         if (actionDescriptor.UpdateAction == ModelUpdateAnalysisAction.Delete && actionDescriptor.ActionAllowed)
         {
            IRelType existingRelType = repository.GetRelTypeByName(strMainTypeName);
            existingRelType.Destroy();
         }
      }

      // Create new or update existing

      foreach (MainTypeAnalysisKey key in relTypeKeys)
      {
         string strMainTypeName = key.mainTypeName;
         string strPackageName = key.packageName;
         ModelUpdateAnalysisResult actionDescriptor = analysisResult.GetAnalysisResult(ModelItemType.RelType, strPackageName, strMainTypeName);
         XmlElement xePart = analysisResult.GetMainTypeElement(ModelItemType.RelType, strPackageName, strMainTypeName);
         // Relation types come last among the types, so every object type they name as an endpoint
         // and every attribute type they use already exists.
         if (actionDescriptor.UpdateAction == ModelUpdateAnalysisAction.Add && actionDescriptor.ActionAllowed)
         {
            IPackage targetPackage = repository.GetPackageByName(strPackageName);
            CreateRelType(xePart, targetPackage);
         }
         else if (actionDescriptor.UpdateAction == ModelUpdateAnalysisAction.Update && actionDescriptor.ActionAllowed)
         {
            IPackage targetPackage = repository.GetPackageByName(strPackageName);
            UpdateRelType(xePart, targetPackage);
         }
         else if (actionDescriptor.UpdateAction == ModelUpdateAnalysisAction.Renamed && actionDescriptor.ActionAllowed)
         {
            // Move existing to its new package first, then update it.

            IRelType existingRelType = repository.GetRelTypeByName(strMainTypeName);
            // The rename target key gives the new package and name; the move and rename happen
            // before UpdateRelType, which looks the type up by the target element's Name.
            MainTypeAnalysisKey keyCorrectLocation = analysisResult.GetRenameTarget(ModelItemType.RelType, strPackageName, strMainTypeName);
            IPackage newTargetPackage = repository.GetPackageByName(keyCorrectLocation.packageName);
            existingRelType.MoveToPackage(newTargetPackage);
            existingRelType.Name = keyCorrectLocation.mainTypeName;
            xePart = analysisResult.GetRenameTargetElement(ModelItemType.RelType, strPackageName, strMainTypeName);
            UpdateRelType(xePart, newTargetPackage);
         }
      }

      // Sort types

      XmlExport objTypSorter = new XmlExport(repository);
      // Annotations are refreshed for each package in analysis order, after all type changes are
      // done.
      foreach (XmlElement xePackage in analysisResult.PackageElements)
      {
         string strPackageName = xePackage.GetAttribute("Name");
         IPackage targetPackage = repository.GetPackageByName(strPackageName);
         // The XmlExport instance is handed the stored package together with its XML element for
         // UpdateAnnotations.
         objTypSorter.UpdateAnnotations(targetPackage, xePackage);
      }
   }

   /*
    * Begin creation methods
    */

   /// <summary>
   /// Creates attribute type / AttrType and returns it.
   /// </summary>
   private IAttrType CreateAttrType(XmlElement xeAttrType, IPackage targetPackage)
   {
      // Called for Add verdicts and by UpdateAttrTypeWith, which uses the returned type to rebuild
      // attribute definitions.
      string name = xeAttrType.GetAttribute("Name");
      string displayName = xeAttrType.GetAttribute("DisplayName");
      string description = GetDescription(xeAttrType, "Description", xeAttrType.GetAttribute("Description"));
      AttrValueType valueType = XmlConvert.AttrValueTypeXm2Md(xeAttrType.GetAttribute("Type"));
      string unit = xeAttrType.GetAttribute("Unit");
      // RangeSpec comes from a child element's text, not an attribute; without that child the
      // range is an empty string.
      string rangeSpec = xeAttrType["RangeSpec"] != null ? xeAttrType["RangeSpec"].InnerText : "";

      // The type is created in the given package with every scalar property at once; enum values
      // are added after.
      IAttrType targetAttrType = repository.CreateAttrType(name, displayName, description, valueType, unit, rangeSpec, targetPackage);

      // Enum values are added in document order; without EnumValue children none are added.
      foreach (XmlElement enumValue in xeAttrType.SelectNodes("EnumValue"))
      {
         targetAttrType.AddEnumValue(enumValue.InnerText);
      }

      return targetAttrType;
   }
   /*
    * Begin update methods
    */

   /// <summary>
   /// Updates attribute type / AttrType.
   /// </summary>
   private void UpdateAttrType(XmlElement xeAttrType, IPackage targetPackage)
   {
      // Called only when the stored value type equals the XML one, or for a renamed type whose new
      // name is found.
      string name = xeAttrType.GetAttribute("Name");
      string displayName = xeAttrType.GetAttribute("DisplayName");
      string description = GetDescription(xeAttrType, "Description", xeAttrType.GetAttribute("Description"));
      AttrValueType valueType = XmlConvert.AttrValueTypeXm2Md(xeAttrType.GetAttribute("Type"));
      string unit = xeAttrType.GetAttribute("Unit");
      string rangeSpec = xeAttrType["RangeSpec"] != null ? xeAttrType["RangeSpec"].InnerText : "";

      // The type is found by the Name in the element, so a renamed type must already carry its new
      // name.
      IAttrType existingAttrType = repository.GetAttrTypeByName(name);
      if (displayName != existingAttrType.DisplayName)
      {
         existingAttrType.DisplayName = displayName;
      }
      if (description != existingAttrType.Description)
      {
         existingAttrType.Description = description;
      }
      // A value type change is passed to qwqhkm.gpnwim with a message; UpdateMainTypes avoids this
      // case by sending value type changes to UpdateAttrTypeWith.
      if (valueType != existingAttrType.ValueType)
      {
         qwqhkm.gpnwim(null, "Attribute value types cannot be changed.");
      }
      if (unit != existingAttrType.Uom)
      {
         existingAttrType.Uom = unit;
      }
      if (rangeSpec != existingAttrType.RangeSpec)
      {
         existingAttrType.RangeSpec = rangeSpec;
      }
      // The enum reconciliation is based on the stored value type.
      if (existingAttrType.ValueType == AttrValueType.Enum)
      {
         Dictionary<string, object> keepEnumValueKeys = new Dictionary<string, object>();
         Dictionary<string, object> newEnumValueKeys = new Dictionary<string, object>();
         XmlNodeList lstEnumValues = xeAttrType.SelectNodes("EnumValue");
         // Example: stored values {A, B, C} and XML [C, A, D] remove B, add D, and then set the
         // order to C, A, D.
         foreach (XmlElement enumValue in lstEnumValues)
         {
            newEnumValueKeys[enumValue.InnerText] = null;
         }
         foreach (string enumValueName in existingAttrType.GetEnumValues())
         {
            keepEnumValueKeys[enumValueName] = null;
         }
         // Values in the store but not in the XML are removed before new ones are added.
         foreach (string keptEnumValueName in keepEnumValueKeys.Keys)
         {
            if (!newEnumValueKeys.ContainsKey(keptEnumValueName))
            {
               existingAttrType.RemoveEnumValue(keptEnumValueName);
            }
         }
         // Only values missing from the store are added, so kept values stay as they are.
         foreach (string newEnumValueKey in newEnumValueKeys.Keys)
         {
            if (!keepEnumValueKeys.ContainsKey(newEnumValueKey))
            {
               existingAttrType.AddEnumValue(newEnumValueKey);
            }
         }
         // The order array follows the EnumValue elements as they appear, not the dictionary key
         // order.
         string[] enumValues = new string[lstEnumValues.Count];
         for (int i = 0; i < lstEnumValues.Count; i++)
         {
            enumValues[i] = lstEnumValues[i].InnerText;
         }
         // Called after the add and remove steps, so every name in the array exists on the type.
         existingAttrType.SetEnumValueIndices(enumValues);
      }
   }

   /// <summary>
   /// Replaces an attribute type whose value type has changed by a new one and
   /// recreates all attribute definitions that use it.
   /// </summary>
   private void UpdateAttrTypeWith(XmlElement xeAttrType)
   {
      // Replaces the type under its existing name with a new type built from the XML, and moves
      // every use onto it.
      string name = xeAttrType.GetAttribute("Name");

      // Get all AttrDefs for this AttrType and store refs

      IAttrType existingAttrType = repository.GetAttrTypeByName(name);
      // Both where-used lists are taken before anything changes, so the loops below see every
      // definition that used the old type.
      existingAttrType.GetWhereUsedList(out IAttrDef[] aADefs, out IRelAttrDef[] aRelADefs);

      // Rename existing AttrType with value type X

      IAttrType tmpAttrType = existingAttrType;
      string sTmpName = existingAttrType.Name;
      // The old type gets its name plus a GUID with dashes turned into underscores, e.g. "Length"
      // becomes "Length" followed by 32 hex digits in five underscore-joined groups, which frees
      // the original name for the new type.
      tmpAttrType.Name = sTmpName + System.Guid.NewGuid().ToString().Replace("-", "_");

      // Create new AttrType with value type Y

      IAttrType newAttrType = CreateAttrType(xeAttrType, existingAttrType.Package);

      // Create new AttrDefs, one for one for this AttrType with value type Y

      foreach (IAttrDef attrDef in aADefs)
      {
         // Owner, name, display name and description are read before Destroy so they are still
         // available to build the replacement.
         IObjType targetObjType = attrDef.ObjType;
         string attrDefName = attrDef.Name;
         string displayName = attrDef.DisplayName;
         string description = attrDef.Description;

         // The old definition is destroyed first so a new one of the same name can be created on
         // the same object type.
         attrDef.Destroy();
         targetObjType.CreateAttrDef(attrDefName, displayName, description, newAttrType);
      }

      // Relation type attribute definitions are rebuilt the same way, one for one, on their
      // relation types.
      foreach (IRelAttrDef relAttrDef in aRelADefs)
      {
         IRelType targetRelType = relAttrDef.RelType;
         string relAttrDefName = relAttrDef.Name;
         string displayName = relAttrDef.DisplayName;
         string description = relAttrDef.Description;

         relAttrDef.Destroy();
         targetRelType.CreateAttrDef(relAttrDefName, displayName, description, newAttrType);
      }

      // Delete old AttrType

      existingAttrType.Destroy();
   }

   /// <summary>
   /// Creates object type / ObjType.
   /// </summary>
   private void CreateObjType(XmlElement xeObjType, IPackage targetPackage)
   {
      string name = xeObjType.GetAttribute("Name");
      string displayName = xeObjType.GetAttribute("DisplayName");
      string description = GetDescription(xeObjType, "Description", xeObjType.GetAttribute("Description"));
      // The Abstract attribute must parse with Convert.ToBoolean, which accepts only true or false
      // text in any case.
      bool _abstract = Convert.ToBoolean(xeObjType.GetAttribute("Abstract"));
      // Bulk is optional: an absent attribute means false.
      bool bulk = xeObjType.HasAttribute("Bulk") ? Convert.ToBoolean(xeObjType.GetAttribute("Bulk")) : false;

      // Supertypes and attribute definitions are not handled here; later passes in UpdateMainTypes
      // add them.
      IObjType newObjType = repository.CreateObjType(name, displayName, description, _abstract, targetPackage);
      if (bulk)
      {
         newObjType.IsBulk = true;
      }
   }

   /// <summary>
   /// Updates object type / ObjType. For all supertype references only the diff is processed, since changing
   /// supertype references is very expensive.
   /// </summary>
   private void UpdateObjType(XmlElement xeObjType, IPackage targetPackage)
   {
      // Called for Add, Update and None verdicts; for Add it mainly adds the supertypes left out
      // by CreateObjType.
      string name = xeObjType.GetAttribute("Name");
      string displayName = xeObjType.GetAttribute("DisplayName");
      string description = GetDescription(xeObjType, "Description", xeObjType.GetAttribute("Description"));
      bool _abstract = Convert.ToBoolean(xeObjType.GetAttribute("Abstract"));
      bool bulk = xeObjType.HasAttribute("Bulk") ? Convert.ToBoolean(xeObjType.GetAttribute("Bulk")) : false;

      // Scalar properties are written only when they differ from the stored values.
      IObjType existingObjType = repository.GetObjTypeByName(name);
      if (displayName != existingObjType.DisplayName)
      {
         existingObjType.DisplayName = displayName;
      }
      if (description != existingObjType.Description)
      {
         existingObjType.Description = description;
      }
      if (_abstract != existingObjType.IsAbstract)
      {
         existingObjType.IsAbstract = _abstract;
      }
      if (bulk != existingObjType.IsBulk)
      {
         existingObjType.IsBulk = bulk;
      }

      /* Handle supertypes
       ***********************************************************************************/
      IDictionary htExisting = new HybridDictionary();
      // Core.Object is left out of the existing set, so it is neither compared with nor removed by
      // the XML list.
      foreach (IObjType supertype in existingObjType.GetSupertypes())
      {
         if (supertype.Name != "Core.Object")
         {
            htExisting[supertype.Name] = null;
         }
      }
      // Only supertypes named in the XML but not yet linked are added; removal of stale ones
      // happened earlier in RemoveUnusedSupertypes.
      foreach (XmlElement xeSupertype in xeObjType.SelectNodes("Supertypes/ObjTypeRef"))
      {
         string strSupertypeName = xeSupertype.GetAttribute("Name");
         if (!htExisting.Contains(strSupertypeName))
         {
            IObjType newSupertype = repository.GetObjTypeByName(strSupertypeName);
            existingObjType.AddSupertype(newSupertype);
         }
         else
         {
            // Matched names are taken out of the set; what remains is not used further here.
            htExisting.Remove(strSupertypeName);
         }
      }
   }

   /// <summary>
   /// Removes unused supertype entries from the given ObjType.
   /// </summary>
   private void RemoveUnusedSupertypes(XmlElement xeObjType, IPackage targetPackage)
   {
      // Runs before any object type is deleted or created, so supertypes named in the XML may
      // still be absent at this point but are not needed here.
      string name = xeObjType.GetAttribute("Name");
      xeObjType.GetAttribute("DisplayName");
      GetDescription(xeObjType, "Description", xeObjType.GetAttribute("Description"));
      Convert.ToBoolean(xeObjType.GetAttribute("Abstract"));
      IDictionary htExisting = new HybridDictionary();
      // Collects the stored supertype names except Core.Object, then strikes every name the XML
      // lists; whatever is left is removed below.
      IObjType existingObjType = repository.GetObjTypeByName(name);

      /* Handle supertypes
       ***********************************************************************************/
      foreach (IObjType supertype in existingObjType.GetSupertypes())
      {
         if (supertype.Name != "Core.Object")
         {
            htExisting[supertype.Name] = null;
         }
      }
      foreach (XmlElement xeSupertype in xeObjType.SelectNodes("Supertypes/ObjTypeRef"))
      {
         string strSupertypeName = xeSupertype.GetAttribute("Name");
         if (htExisting.Contains(strSupertypeName))
         {
            htExisting.Remove(strSupertypeName);
         }
      }

      // Example: stored supertypes {Core.Object, A, B} and XML [B] leave {A}, so only A is removed
      // and Core.Object stays.
      foreach (string strSupertypeName in htExisting.Keys)
      {
         IObjType existingSupertype = repository.GetObjTypeByName(strSupertypeName);
         existingObjType.RemoveSupertype(existingSupertype);
      }
   }

   /// <summary>
   /// Creates attribute definitions on object type / ObjType.
   /// </summary>
   private void UpdateObjTypeAttrDefs(XmlElement xeObjType, IPackage targetPackage)
   {
      // Creates, updates, moves and deletes this object type's attribute definitions to match its
      // Attributes/Attribute elements.
      string name = xeObjType.GetAttribute("Name");
      xeObjType.GetAttribute("DisplayName");
      GetDescription(xeObjType, "Description", xeObjType.GetAttribute("Description"));
      Convert.ToBoolean(xeObjType.GetAttribute("Abstract"));
      IObjType existingObjType = repository.GetObjTypeByName(name);

      /* Attributes
       ***********************************************************************************/
      foreach (XmlElement xeAttrDef in xeObjType.SelectNodes("Attributes/Attribute"))
      {
         string strAttrDefName = xeAttrDef.GetAttribute("Name");
         string displayName = xeAttrDef.GetAttribute("DisplayName");
         string description = GetDescription(xeAttrDef, "Description", xeAttrDef.GetAttribute("Description"));
         // StorageType is optional; without it the definition uses Standard.
         AttrStorageType storage, temp_storage = AttrStorageType.Standard;
         if (xeAttrDef.HasAttribute("StorageType"))
         {
            temp_storage = XmlConvert.AttrStorageTypeXm2Md(xeAttrDef.GetAttribute("StorageType"));
         }
         storage = temp_storage;
         string strAttrTypeRef = xeAttrDef.GetAttribute("AttrTypeRef");

         // A definition not found under this name is either new or one that will be moved in from
         // another type.
         existingObjType.TryGetAttrDefByName(strAttrDefName, out IAttrDef attrDef);
         if (attrDef == null)
         {
            // An attribute moved here from another type is not created, because that type's pass
            // moves the existing definition over and applies this element's values.
            if (!analysisResult.IsAttributeMovedTo(name, strAttrDefName))
            {
               IAttrType attrType = repository.GetAttrTypeByName(strAttrTypeRef);
               attrDef = existingObjType.CreateAttrDef(strAttrDefName, displayName, description, attrType);
               if (storage != AttrStorageType.Standard)
               {
                  attrDef.StorageType = storage;
               }
            }
         }
         else
         {
            // A different AttrTypeRef name means the definition points at another attribute type.
            if (attrDef.AttrType.Name != strAttrTypeRef) // value type conflict
            {
               IAttrType attrType = repository.GetAttrTypeByName(strAttrTypeRef);
               // When value type and unit of measure match, the definition is pointed at the new
               // type in place; otherwise it is destroyed and recreated.
               if (attrType.ValueType == attrDef.AttrType.ValueType && attrType.Uom == attrDef.AttrType.Uom)
               {
                  attrDef.ChangeAttrType(attrType);
               }
               else
               {
                  // Recreation builds a new definition with the XML values; storage is set only
                  // when it is not Standard, as for a fresh definition.
                  attrDef.Destroy();
                  attrDef = existingObjType.CreateAttrDef(strAttrDefName, displayName, description, attrType);
                  if (storage != AttrStorageType.Standard)
                  {
                     attrDef.StorageType = storage;
                  }
               }
            }
            // These checks run for found definitions in every case, including a recreated one,
            // where they find the values already equal.
            if (attrDef.DisplayName != displayName)
            {
               attrDef.DisplayName = displayName;
            }
            if (attrDef.Description != description)
            {
               attrDef.Description = description;
            }
            if (attrDef.StorageType != storage)
            {
               attrDef.StorageType = storage;
            }
         }
      }

      // Name set of the attributes the XML defines for this type, used to find stored definitions
      // the XML no longer lists.
      Hashtable htExisting = new Hashtable();
      foreach (XmlElement xeAttributeDef in xeObjType.SelectNodes("Attributes/Attribute"))
      {
         htExisting[xeAttributeDef.GetAttribute("Name")] = null;
      }
      // Only stored definitions missing from the XML are moved away or destroyed; the argument to
      // GetAttrDefs is passed as false.
      foreach (IAttrDef attrDef in existingObjType.GetAttrDefs(false))
      {
         if (!htExisting.ContainsKey(attrDef.Name))
         {
            // A definition the analyzer records as moved away is moved to the target object type
            // instead of being destroyed, keeping the same definition object.
            if (analysisResult.IsAttributeMovedFrom(name, attrDef.Name))
            {
               MainTypeAnalysisKey attrDefTargetPackage = analysisResult.GetAttributeMoveTarget(name, attrDef.Name);
               IObjType targetObjType = repository.GetObjTypeByName(attrDefTargetPackage.mainTypeName);
               attrDef.MoveToObjType(targetObjType);

               // If the target type's pass already ran and skipped creation, these values from the
               // target's XML are what bring the moved definition up to date.
               XmlElement xeTargetObjTypeDefinition = analysisResult.GetMovedAttributeElement(attrDefTargetPackage.mainTypeName, attrDef.Name);
               if (xeTargetObjTypeDefinition != null)
               {
                  string displayName = xeTargetObjTypeDefinition.GetAttribute("DisplayName");
                  string description = GetDescription(xeTargetObjTypeDefinition, "Description", xeTargetObjTypeDefinition.GetAttribute("Description"));
                  AttrStorageType storage, temp_storage0 = AttrStorageType.Standard;
                  if (xeTargetObjTypeDefinition.HasAttribute("StorageType"))
                  {
                     temp_storage0 = XmlConvert.AttrStorageTypeXm2Md(xeTargetObjTypeDefinition.GetAttribute("StorageType"));
                  }
                  storage = temp_storage0;

                  if (attrDef.DisplayName != displayName)
                  {
                     attrDef.DisplayName = displayName;
                  }
                  if (attrDef.Description != description)
                  {
                     attrDef.Description = description;
                  }
                  if (attrDef.StorageType != storage)
                  {
                     attrDef.StorageType = storage;
                  }
               }
            }
            else
            {
               // A definition neither in the XML nor moved elsewhere is destroyed.
               attrDef.Destroy();
            }
         }
      }
   }

   /// <summary>
   /// Sorts existing attribute defs according to the values from XML.
   /// </summary>
   private void UpdateObjTypeSortAttrDefs(XmlElement xeObjType, IPackage targetPackage)
   {
      // Reorders stored attribute definitions to follow the order of the XML Attributes/Attribute
      // elements.
      string name = xeObjType.GetAttribute("Name");
      xeObjType.GetAttribute("DisplayName");
      GetDescription(xeObjType, "Description", xeObjType.GetAttribute("Description"));
      Convert.ToBoolean(xeObjType.GetAttribute("Abstract"));

      IObjType existingObjType = repository.GetObjTypeByName(name);

      /* Attributes
       ***********************************************************************************/
      Hashtable htExisting = new Hashtable();
      // Maps each stored definition by name so the XML order can be turned into definition
      // references.
      foreach (IAttrDef attrDef in existingObjType.GetAttrDefs(false))
      {
         htExisting[attrDef.Name] = attrDef;
      }
      // The array is sized by the number of stored definitions and filled in XML order.
      IAttrDef[] newIndex = new IAttrDef[htExisting.Count];
      int j = 0;
      // Example: stored definitions Width and Height with XML order [Height, Width] give the array
      // [Height, Width].
      foreach (XmlElement xeAttributeDef in xeObjType.SelectNodes("Attributes/Attribute"))
      {
         newIndex[j] = (IAttrDef)htExisting[xeAttributeDef.GetAttribute("Name")];
         j++;
      }
      // The array order becomes the new definition order of the type.
      existingObjType.SetAttrDefIndices(newIndex);
   }

   /// <summary>
   /// Creates relation type / RelType. 
   /// </summary>
   private void CreateRelType(XmlElement xeRelType, IPackage targetPackage)
   {
      // Creates a relation type from the element's scalar properties, then adds endpoints and
      // attributes through UpdateRelType.
      string name = xeRelType.GetAttribute("Name");
      string displayName = xeRelType.GetAttribute("DisplayName");
      string description = GetDescription(xeRelType, "Description", xeRelType.GetAttribute("Description"));
      string descriptionFrom = GetDescription(xeRelType, "DescriptionFrom", xeRelType.GetAttribute("DescriptionFrom"));
      string descriptionTo = GetDescription(xeRelType, "DescriptionTo", xeRelType.GetAttribute("DescriptionTo"));
      Cardinality cardinalityFrom = XmlConvert.CardinalityXm2Md(xeRelType.GetAttribute("CardinalityFrom"));
      Cardinality cardinalityTo = XmlConvert.CardinalityXm2Md(xeRelType.GetAttribute("CardinalityTo"));
      // Ordered flags are true only for the text true in any case; an absent attribute gives an
      // empty string and so false.
      bool orderedFrom = xeRelType.GetAttribute("OrderedFrom").ToLower() == "true";
      bool orderedTo = xeRelType.GetAttribute("OrderedTo").ToLower() == "true";

      // The type is created with every scalar property, so the comparisons in UpdateRelType find
      // them equal and only endpoints and attributes change there.
      repository.CreateRelType(name, displayName, description, descriptionFrom, descriptionTo, cardinalityFrom, cardinalityTo, orderedFrom, orderedTo, targetPackage);

      // do same operations like update operation - including class attributes and targets
      UpdateRelType(xeRelType, targetPackage);
   }

   /// <summary>
   /// Updates relation type / RelType. 
   /// </summary>
   private void UpdateRelType(XmlElement xeRelType, IPackage targetPackage)
   {
      // Brings a stored relation type in line with the XML: scalar properties, From and To object
      // types, attribute definitions and their order.
      string name = xeRelType.GetAttribute("Name");
      string displayName = xeRelType.GetAttribute("DisplayName");
      string description = GetDescription(xeRelType, "Description", xeRelType.GetAttribute("Description"));
      string descriptionFrom = GetDescription(xeRelType, "DescriptionFrom", xeRelType.GetAttribute("DescriptionFrom"));
      string descriptionTo = GetDescription(xeRelType, "DescriptionTo", xeRelType.GetAttribute("DescriptionTo"));
      Cardinality cardinalityFrom = XmlConvert.CardinalityXm2Md(xeRelType.GetAttribute("CardinalityFrom"));
      Cardinality cardinalityTo = XmlConvert.CardinalityXm2Md(xeRelType.GetAttribute("CardinalityTo"));
      bool orderedFrom = xeRelType.GetAttribute("OrderedFrom").ToLower() == "true";
      bool orderedTo = xeRelType.GetAttribute("OrderedTo").ToLower() == "true";
      IRelType existingRelType = repository.GetRelTypeByName(name);
      if (displayName != existingRelType.DisplayName)
      {
         existingRelType.DisplayName = displayName;
      }
      if (description != existingRelType.Description)
      {
         existingRelType.Description = description;
      }
      if (descriptionFrom != existingRelType.DescriptionFrom)
      {
         existingRelType.DescriptionFrom = descriptionFrom;
      }
      if (descriptionTo != existingRelType.DescriptionTo)
      {
         existingRelType.DescriptionTo = descriptionTo;
      }
      if (cardinalityFrom != existingRelType.CardinalityFrom)
      {
         existingRelType.CardinalityFrom = cardinalityFrom;
      }
      if (cardinalityTo != existingRelType.CardinalityTo)
      {
         existingRelType.CardinalityTo = cardinalityTo;
      }
      if (orderedFrom != existingRelType.IsOrderedFrom)
      {
         existingRelType.IsOrderedFrom = orderedFrom;
      }
      if (orderedTo != existingRelType.IsOrderedTo)
      {
         existingRelType.IsOrderedTo = orderedTo;
      }

      /* Relationships
       ***********************************************************************************/
      IDictionary htExisting = new HybridDictionary();
      // The From side is reconciled as a set difference: XML names not yet linked are added, names
      // in both are struck, and the leftovers are removed.
      foreach (IObjType objectType in existingRelType.GetRelatedTypes(RaltaDor.IceNet.Core.Model.Direction.From))
      {
         htExisting[objectType.Name] = null;
      }
      // For example, stored From types {A, B} and XML [B, C] add C, strike B and then remove A.
      foreach (XmlElement xeObjectType in xeRelType.SelectNodes("ObjTypesFrom/ObjTypeRef"))
      {
         string strObjectTypeName = xeObjectType.GetAttribute("Name");
         if (!htExisting.Contains(strObjectTypeName))
         {
            IObjType existingObjType = repository.GetObjTypeByName(strObjectTypeName);
            existingRelType.AddObjType(existingObjType, RaltaDor.IceNet.Core.Model.Direction.From);
         }
         else
         {
            htExisting.Remove(strObjectTypeName);
         }
      }
      // Whatever remains in the set is linked in the store but not listed in the XML.
      foreach (string strObjectTypeName in htExisting.Keys)
      {
         IObjType newObjType = repository.GetObjTypeByName(strObjectTypeName);
         existingRelType.RemoveObjType(newObjType, RaltaDor.IceNet.Core.Model.Direction.From);
      }


      // The To side uses its own set and the same add, strike and remove steps.
      IDictionary htExisting2 = new HybridDictionary();
      foreach (IObjType objectType in existingRelType.GetRelatedTypes(RaltaDor.IceNet.Core.Model.Direction.To))
      {
         htExisting2[objectType.Name] = null;
      }
      foreach (XmlElement xeObjectType in xeRelType.SelectNodes("ObjTypesTo/ObjTypeRef"))
      {
         string strObjectTypeName = xeObjectType.GetAttribute("Name");
         if (!htExisting2.Contains(strObjectTypeName))
         {
            IObjType theObjectType = repository.GetObjTypeByName(strObjectTypeName);
            existingRelType.AddObjType(theObjectType, RaltaDor.IceNet.Core.Model.Direction.To);
         }
         else
         {
            htExisting2.Remove(strObjectTypeName);
         }
      }
      foreach (string strObjectTypeName in htExisting2.Keys)
      {
         IObjType existingObjType = repository.GetObjTypeByName(strObjectTypeName);
         existingRelType.RemoveObjType(existingObjType, RaltaDor.IceNet.Core.Model.Direction.To);
      }

      /* Attributes
       ***********************************************************************************/
      foreach (XmlElement xeAttrDef in xeRelType.SelectNodes("Attributes/Attribute"))
      {
         // Attribute definitions are reconciled by name; storage defaults to Standard when
         // StorageType is absent.
         string strAttrDefName = xeAttrDef.GetAttribute("Name");
         string attrDisplayName = xeAttrDef.GetAttribute("DisplayName");
         string attrDescription = GetDescription(xeAttrDef, "Description", xeAttrDef.GetAttribute("Description"));
         AttrStorageType storage, temp_storage1 = AttrStorageType.Standard;
         if (xeAttrDef.HasAttribute("StorageType"))
         {
            temp_storage1 = XmlConvert.AttrStorageTypeXm2Md(xeAttrDef.GetAttribute("StorageType"));
         }
         storage = temp_storage1;
         string strAttrTypeRef = xeAttrDef.GetAttribute("AttrTypeRef");

         // A missing definition is created with the XML values and storage set only when it is not
         // Standard.
         existingRelType.TryGetAttrDefByName(strAttrDefName, out IRelAttrDef attrDef);
         if (attrDef == null)
         {
            IAttrType attrType = repository.GetAttrTypeByName(strAttrTypeRef);
            attrDef = existingRelType.CreateAttrDef(strAttrDefName, attrDisplayName, attrDescription, attrType);
            if (storage != AttrStorageType.Standard)
            {
               attrDef.StorageType = storage;
            }
         }
         else if (attrDef.AttrType.Name != strAttrTypeRef)
         {
            // Unlike object types, a changed AttrTypeRef always destroys and recreates the
            // relation attribute definition.
            IAttrType attrType = repository.GetAttrTypeByName(strAttrTypeRef);
            attrDef.Destroy();
            attrDef = existingRelType.CreateAttrDef(strAttrDefName, attrDisplayName, attrDescription, attrType);
            if (storage != AttrStorageType.Standard)
            {
               attrDef.StorageType = storage;
            }
         }
         else
         {
            // Only a definition whose attribute type name is unchanged gets its display name,
            // description and storage updated in place.
            if (attrDef.DisplayName != attrDisplayName)
            {
               attrDef.DisplayName = attrDisplayName;
            }
            if (attrDef.Description != attrDescription)
            {
               attrDef.Description = attrDescription;
            }
            if (attrDef.StorageType != storage)
            {
               attrDef.StorageType = storage;
            }
         }
      }

      // Name set of XML attributes; stored definitions not in it are destroyed, with no move
      // handling for relation types.
      Hashtable htExisting3 = new Hashtable();
      foreach (XmlElement xeAttributeDef in xeRelType.SelectNodes("Attributes/Attribute"))
      {
         htExisting3[xeAttributeDef.GetAttribute("Name")] = null;
      }
      // Deletion runs before reordering, so the order array below holds only definitions the XML
      // still lists.
      foreach (IRelAttrDef attrDef in existingRelType.GetAttrDefs())
      {
         if (!htExisting3.ContainsKey(attrDef.Name))
         {
            attrDef.Destroy();
         }
      }

      // Stored definitions are read again after the deletions and mapped by name for reordering.
      Hashtable htExisting4 = new Hashtable();
      foreach (IRelAttrDef attrDef in existingRelType.GetAttrDefs())
      {
         htExisting4[attrDef.Name] = attrDef;
      }
      // The array is sized by the remaining definitions and filled in XML attribute order before
      // being applied.
      IRelAttrDef[] newIndex = new IRelAttrDef[htExisting4.Count];
      int j = 0;
      foreach (XmlElement xeAttributeDef in xeRelType.SelectNodes("Attributes/Attribute"))
      {
         newIndex[j] = (IRelAttrDef)htExisting4[xeAttributeDef.GetAttribute("Name")];
         j++;
      }
      existingRelType.SetAttrDefIndices(newIndex);
   }

   /*
    * DOM related utility methods
    */
   private string GetDescription(XmlElement objectNode, string elementName, string defaultValue)
   {
      // Returns a child element's text when present, else the given default, which callers pass as
      // the attribute of the same name.
      string result = defaultValue;
      // elementName is used as an XPath relative to objectNode, so it matches a direct child of
      // that name.
      XmlNode descriptionElement = objectNode.SelectSingleNode(elementName);
      if (descriptionElement != null)
      {
         // Child text wins even when empty: <X Description="a"><Description/></X> yields an empty
         // string, while <X Description="a"/> yields "a".
         result = descriptionElement.InnerText;
      }
      return result;
   }
}
