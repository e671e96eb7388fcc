/*
 * Compares an XML model description with the repository's current model and records each
 * difference as a leveled text line. UpdateModel copies the travel and sorting flags into one
 * analyzer created in the constructor, runs its analysis, records any analysis errors, and then
 * visits each package the analysis returns. A missing package gets a create line and an existing
 * one a field comparison; both then get their AttrTypes, ObjTypes and RelTypes walked in sorted
 * order. Each allowed Add, Update, Move or Delete decided by the analyzer becomes a line or a
 * detailed Compare call, and those Compare methods ask the analyzer again to translate moved or
 * ignored type names. All lines collect in one list exposed by Result, so the flags must be set
 * before UpdateModel runs.
 */
namespace RaltaDor.IceNet.Mobjects;

using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml;
using RaltaDor.IceNet.Core;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Xml;

//
// summary:
//     Preview of changes when updating a model using a flavor of the Model-XML-Schema
//     for the Core-API.
public class XmlModelUpdatePreview : IXmlModelUpdatePreview
{
    //
    // summary:
    //     Determines whether the model update algorithm should try to move or ignore AttrTypes.
    //     Note: AttrTypes are normally travelling along new or deleted AttrDefs and therefore
    //     deleting such AttrTypes should be ignored.

    public bool AllowAttributeTravel
    {
        get
        {
            return allowAttributeTravel;
        }
        // The value is read only when UpdateModel copies it into the analyzer, so setting it takes
        // effect on the next UpdateModel call, not on results already produced.
        set
        {
            allowAttributeTravel = value;
        }
    }

    //
    // summary:
    //     Determines whether the model update algorithm should try to move RelTypes.
    //     Note: makes only sense of moving the target ObjTypes has been activated by the
    //     host-application.

    public bool AllowMainTypeTravel
    {
        get
        {
            return allowMainTypeTravel;
        }
        // Like AllowAttributeTravel, this is copied into the analyzer at the start of each
        // UpdateModel call and has no effect between calls.
        set
        {
            allowMainTypeTravel = value;
        }
    }

    //
    // summary:
    //     Determines whether the model update algorithm should try to sort Packages in order
    //     to correct import errors because of missing inheritance dependencies
    public bool AllowPackageSorting
    {
        get
        {
            return allowPackageSorting;
        }
        // Copied into the analyzer at the start of UpdateModel together with the two travel flags.
        set
        {
            allowPackageSorting = value;
        }
    }

    //
    // summary:
    //     Determines whether the update preview should wto full detail respectively wether
    //     the preview indicates the moving or ignoring AttrTypes, changes in supertou between
    //     RelTypes and moving target ObjTypes for RelTypes.
    //     Advanced analysis *includes* all above mentioned detail activities.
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

    //
    // summary:
    //     see UpdatePreview Interface().
    //
    //
    // Parameters:
    //   xeModelRoot:
    //     The xml data representing the into model to be preview analyzed.
    public void UpdateModel(XmlElement xeModelRoot)
    {
        // Wraps the single root in a one-element array so both overloads share the same analysis
        // and reporting path.
        UpdateModel(new[] { xeModelRoot });
    }

    //
    // summary:
    //     see UpdatePreview Interface().
    //
    //
    // Parameters:
    //   cnModelRootElements:
    //     A an XML-structure containing the information about the into Model.
    public void UpdateModel(ICollection<XmlElement> cnModelRootElements)
    {
        // The analyzer is the instance created in the constructor and is reused on every call;
        // what analyzeModel produces is what the later find and fetch calls in this class read.
        XmlModelUpdateAnalysisResult analysis = thisModelAnalysisResult;
        // The flags are copied before analyzeModel is invoked so they are in place for that
        // analysis run; changing the properties afterwards does not alter this run.
        analysis.allowAttributeTravel = AllowAttributeTravel;
        analysis.allowMainTypeTravel = AllowMainTypeTravel;
        analysis.allowPackageSorting = AllowPackageSorting;
        analysis.useAdvancedAnalysis = true;
        analysis.analyzeModel(cnModelRootElements);

        // Analysis errors do not stop the preview: a level-0 header and each error line are
        // recorded, then package processing continues with whatever modelPackages holds. A null
        // error list yields only the header.
        if (!analysis.isModelAnalysisOk)
        {
            AddResult(true, 0, "Analysis of incoming model has returned some errors:");
            if (analysis.modelAnalysisErrors != null)
            {
                foreach (string error in analysis.modelAnalysisErrors)
                {
                    AddResult(true, 0, error);
                }
            }
        }

        // Packages are visited in the order modelPackages yields them. Example: a package named in
        // the XML but absent from the repository gets one "Create Package" line, while an existing
        // one gets a "Compare Package" header plus its changed fields.
        foreach (XmlElement xePackage in analysis.modelPackages)
        {
            string text = xePackage.GetAttribute("Name");
            if (!ModelRepositoryQuery.HasPackage(repository, text))
            {
                PreviewCreatePackage(xePackage);
            }
            else
            {
                ComparePackage(xePackage);
            }

            // Runs for new and existing packages alike, so the types inside a newly created
            // package are still listed.
            ComparePackageMainTypes(text, xePackage);
        }
    }

    private void ComparePackageMainTypes(string packageName, XmlElement xePackage)
    {
        // Keys for all packages are fetched and sorted, and only those whose packageName matches
        // are used below; the same sort and filter repeat for ObjTypes and RelTypes, so lines
        // inside a package follow the comparer's order within each category.
        ICollection<MainTypeAnalysisKey> collection = thisModelAnalysisResult.findMainTypeKeys(MainTypeCategory.AttrType);
        MainTypeAnalysisKey[] array = new MainTypeAnalysisKey[collection.Count];
        collection.CopyTo(array, 0);
        MainTypeAnalysisKeyComparer comparer = new MainTypeAnalysisKeyComparer(thisModelAnalysisResult, MainTypeCategory.AttrType);
        Array.Sort(array, comparer);
        MainTypeAnalysisKey[] array2 = array;
        for (int i = 0; i < array2.Length; i++)
        {
            MainTypeAnalysisKey mainTypeAnalysisKey = array2[i];
            string mainTypeName = mainTypeAnalysisKey.mainTypeName;
            // Keys belonging to other packages are skipped here and handled when their own package
            // is visited.
            if (!(mainTypeAnalysisKey.packageName == packageName))
            {
                continue;
            }

            ModelUpdateAnalysisResult modelUpdateAnalysisResult = thisModelAnalysisResult.fetchResult(MainTypeCategory.AttrType, packageName, mainTypeName);
            XmlElement xmlElement = thisModelAnalysisResult.fetchModelElement(MainTypeCategory.AttrType, packageName, mainTypeName);
            // Only actions flagged ActionAllowed produce output; any other action value, or a
            // disallowed one, leaves nothing in the result for this AttrType.
            if (modelUpdateAnalysisResult.UpdateAction == ModelUpdateAnalysisAction.Add && modelUpdateAnalysisResult.ActionAllowed)
            {
                AddResultFormat(true, 1, "Create AttrType [{0}]", mainTypeName);
            }
            else if (modelUpdateAnalysisResult.UpdateAction == ModelUpdateAnalysisAction.Update && modelUpdateAnalysisResult.ActionAllowed)
            {
                CompareAttrType(xmlElement);
            }
            else if (modelUpdateAnalysisResult.UpdateAction == ModelUpdateAnalysisAction.Move && modelUpdateAnalysisResult.ActionAllowed)
            {
                // A moved AttrType gets only the move line, with the target package and name taken
                // from fetchMovedMainTypeKey; unlike a moved ObjType it is not compared field by
                // field.
                xmlElement = thisModelAnalysisResult.fetchMainTypeModelElement(MainTypeCategory.AttrType, packageName, mainTypeName);
                MainTypeAnalysisKey mainTypeAnalysisKey2 = thisModelAnalysisResult.fetchMovedMainTypeKey(MainTypeCategory.AttrType, packageName, mainTypeName);
                AddResultFormat(true, 1, "Move AttrType [{0}] to package [{1}]; new name of AttrType is [{2}]", mainTypeName, mainTypeAnalysisKey2.packageName, mainTypeAnalysisKey2.mainTypeName);
            }
            else if (modelUpdateAnalysisResult.UpdateAction == ModelUpdateAnalysisAction.Delete && modelUpdateAnalysisResult.ActionAllowed)
            {
                AddResultFormat(true, 1, "Delete AttrType [{0}]", mainTypeName);
            }
        }

        // ObjTypes run after all AttrTypes of this package, so within a package AttrType lines
        // come before ObjType lines, which come before RelType lines.
        collection = thisModelAnalysisResult.findMainTypeKeys(MainTypeCategory.ObjType);
        array2 = new MainTypeAnalysisKey[collection.Count];
        collection.CopyTo(array2, 0);
        comparer = new MainTypeAnalysisKeyComparer(thisModelAnalysisResult, MainTypeCategory.ObjType);
        Array.Sort(array2, comparer);
        for (int j = 0; j < array2.Length; j++)
        {
            MainTypeAnalysisKey mainTypeAnalysisKey3 = array2[j];
            string mainTypeName2 = mainTypeAnalysisKey3.mainTypeName;
            if (!(mainTypeAnalysisKey3.packageName == packageName))
            {
                continue;
            }

            ModelUpdateAnalysisResult modelUpdateAnalysisResult2 = thisModelAnalysisResult.fetchResult(MainTypeCategory.ObjType, packageName, mainTypeName2);
            XmlElement xmlElement2 = thisModelAnalysisResult.fetchModelElement(MainTypeCategory.ObjType, packageName, mainTypeName2);
            if (modelUpdateAnalysisResult2.UpdateAction == ModelUpdateAnalysisAction.Add && modelUpdateAnalysisResult2.ActionAllowed)
            {
                // A new ObjType gets only this create line; its supertypes and attributes are not
                // listed.
                AddResultFormat(true, 1, "Create ObjType [{0}]", mainTypeName2);
            }
            else if (modelUpdateAnalysisResult2.UpdateAction == ModelUpdateAnalysisAction.Move && modelUpdateAnalysisResult2.ActionAllowed)
            {
                // A moved ObjType is reported and then compared in full, using the element from
                // fetchMainTypeModelElement instead of the one fetched above; CompareObjType
                // prints nothing if the repository has no ObjType with that element's name.
                MainTypeAnalysisKey mainTypeAnalysisKey4 = thisModelAnalysisResult.fetchMovedMainTypeKey(MainTypeCategory.ObjType, packageName, mainTypeName2);
                AddResultFormat(true, 1, "Move ObjType [{0}] to package [{1}]; new name of ObjType is [{2}]", mainTypeName2, mainTypeAnalysisKey4.packageName, mainTypeAnalysisKey4.mainTypeName);
                xmlElement2 = thisModelAnalysisResult.fetchMainTypeModelElement(MainTypeCategory.ObjType, packageName, mainTypeName2);
                CompareObjType(xmlElement2);
            }
            else if (modelUpdateAnalysisResult2.UpdateAction == ModelUpdateAnalysisAction.Update && modelUpdateAnalysisResult2.ActionAllowed)
            {
                CompareObjType(xmlElement2);
            }
            else if (modelUpdateAnalysisResult2.UpdateAction == ModelUpdateAnalysisAction.Delete && modelUpdateAnalysisResult2.ActionAllowed)
            {
                AddResultFormat(true, 1, "Delete ObjType [{0}]", mainTypeName2);
            }
        }

        // RelTypes come last; a new one is described by PreviewCreateRelType and an existing one
        // by CompareRelType, while moves and deletes yield single lines.
        collection = thisModelAnalysisResult.findMainTypeKeys(MainTypeCategory.RelType);
        array2 = new MainTypeAnalysisKey[collection.Count];
        collection.CopyTo(array2, 0);
        comparer = new MainTypeAnalysisKeyComparer(thisModelAnalysisResult, MainTypeCategory.RelType);
        Array.Sort(array2, comparer);
        for (int k = 0; k < array2.Length; k++)
        {
            MainTypeAnalysisKey mainTypeAnalysisKey5 = array2[k];
            string mainTypeName3 = mainTypeAnalysisKey5.mainTypeName;
            if (!(mainTypeAnalysisKey5.packageName == packageName))
            {
                continue;
            }

            ModelUpdateAnalysisResult modelUpdateAnalysisResult3 = thisModelAnalysisResult.fetchResult(MainTypeCategory.RelType, packageName, mainTypeName3);
            XmlElement xmlElement3 = thisModelAnalysisResult.fetchModelElement(MainTypeCategory.RelType, packageName, mainTypeName3);
            if (modelUpdateAnalysisResult3.UpdateAction == ModelUpdateAnalysisAction.Add && modelUpdateAnalysisResult3.ActionAllowed)
            {
                PreviewCreateRelType(xmlElement3);
            }
            else if (modelUpdateAnalysisResult3.UpdateAction == ModelUpdateAnalysisAction.Move && modelUpdateAnalysisResult3.ActionAllowed)
            {
                MainTypeAnalysisKey mainTypeAnalysisKey6 = thisModelAnalysisResult.fetchMovedMainTypeKey(MainTypeCategory.RelType, packageName, mainTypeName3);
                AddResultFormat(true, 1, "Move RelType [{0}] to package [{1}]; new name of RelType is [{2}]", mainTypeName3, mainTypeAnalysisKey6.packageName, mainTypeAnalysisKey6.mainTypeName);
            }
            else if (modelUpdateAnalysisResult3.UpdateAction == ModelUpdateAnalysisAction.Update && modelUpdateAnalysisResult3.ActionAllowed)
            {
                CompareRelType(xmlElement3);
            }
            else if (modelUpdateAnalysisResult3.UpdateAction == ModelUpdateAnalysisAction.Delete && modelUpdateAnalysisResult3.ActionAllowed)
            {
                AddResultFormat(true, 1, "Delete RelType [{0}]", mainTypeName3);
            }
        }

        // After the three categories, package-level data is compared by ModelPackageDataComparer
        // and its items are appended unchanged, after all main-type lines of this package.
        ModelPackageDataComparer packageComparer = new ModelPackageDataComparer(repository);
        IPackage package = repository.GetPackageByName(packageName);
        ICollection<ModelUpdatePreviewResultItem> collection2 = packageComparer.compareModelPackageData(package, xePackage);
        resultItems.AddRange(collection2);
    }

    /// <summary>
    /// Records a level-0 header with IsChange false, then one level-1 change line per differing
    /// field. XmlElement.GetAttribute returns an empty string for a missing attribute, so an
    /// omitted DisplayName or Version compares as empty text against the repository value.
    /// </summary>
    private void ComparePackage(XmlElement xePackage)
    {
        string attribute = xePackage.GetAttribute("Name");
        string attribute2 = xePackage.GetAttribute("DisplayName");
        string description = GetElementTextOrDefault(xePackage, "Description", xePackage.GetAttribute("Description"));
        string attribute3 = xePackage.GetAttribute("Version");
        AddResultFormat(false, 0, "Compare Package [{0}]", attribute);
        IPackage packageByName = repository.GetPackageByName(attribute);
        if (packageByName.DisplayName != attribute2)
        {
            AddResultFormat(true, 1, "Change DisplayName [{0}] -> [{1}]", packageByName.DisplayName, attribute2);
        }

        if (packageByName.Description != description)
        {
            AddResultFormat(true, 1, "Change Description [{0}] -> [{1}]", packageByName.Description, description);
        }

        if (packageByName.Version != attribute3)
        {
            AddResultFormat(true, 1, "Change Version [{0}] -> [{1}]", packageByName.Version, attribute3);
        }
    }

    /// <summary>
    /// Compares one existing AttrType with its XML element; the repository type is looked up by the
    /// XML Name alone, without its package. The header is at level 1 and the field changes at level
    /// 2.
    /// </summary>
    private void CompareAttrType(XmlElement xeAttrType)
    {
        string attribute = xeAttrType.GetAttribute("Name");
        string attribute2 = xeAttrType.GetAttribute("DisplayName");
        string text = GetElementTextOrDefault(xeAttrType, "Description", xeAttrType.GetAttribute("Description"));
        AttrValueType attrValueType = XmlModelValueParser.ParseAttrValueType(xeAttrType.GetAttribute("Type"));
        string attribute3 = xeAttrType.GetAttribute("Unit");
        // RangeSpec comes only from a child element; without one the XML value is an empty string,
        // so a repository RangeSpec that is not empty is reported as changed to empty.
        string text2 = ((xeAttrType["RangeSpec"] != null) ? xeAttrType["RangeSpec"].InnerText : "");
        AddResultFormat(false, 1, "Compare AttrType [{0}]", attribute);
        IAttrType attrTypeByName = repository.GetAttrTypeByName(attribute);
        if (attribute2 != attrTypeByName.DisplayName)
        {
            AddResultFormat(true, 2, "Change DisplayName [{0}] -> [{1}]", attrTypeByName.DisplayName, attribute2);
        }

        if (text != attrTypeByName.Description)
        {
            AddResultFormat(true, 2, "Change Description [{0}] -> [{1}]", attrTypeByName.Description, text);
        }

        if (attrValueType != attrTypeByName.ValueType)
        {
            AddResultFormat(true, 2, "Change ValueType [{0}] -> [{1}]", attrTypeByName.ValueType, attrValueType);
        }

        if (attribute3 != attrTypeByName.Uom)
        {
            AddResultFormat(true, 2, "Change Uom [{0}] -> [{1}]", attrTypeByName.Uom, attribute3);
        }

        if (text2 != attrTypeByName.RangeSpec)
        {
            AddResultFormat(true, 2, "Change RangeSpec [{0}] -> [{1}]", attrTypeByName.RangeSpec, text2);
        }

        // The enum check is keyed on the repository's current ValueType, not the XML one: an
        // AttrType turning into an Enum gets no EnumValue lines, while one leaving Enum is still
        // compared against its XML EnumValue children.
        if (attrTypeByName.ValueType != AttrValueType.Enum)
        {
            return;
        }

        CompareEnumValues(xeAttrType, attrTypeByName);
    }

    /// <summary>
    /// Works on value sets first and positions second. Example: repository [A,B] and XML [A,B,C]
    /// give "Add EnumValue [C]"; because a difference was found, "Reorder EnumValues" follows with
    /// the full XML order A, B, C at level 3, so any add or remove also lists the complete new
    /// order.
    /// </summary>
    private void CompareEnumValues(XmlElement xeAttrType, IAttrType attrType)
    {
        var array = attrType.GetEnumValues();
        var hashtable = new Dictionary<string, object>();
        var xmlNodeList = xeAttrType.SelectNodes("EnumValue");

        // Duplicate XML texts collapse into one dictionary key, so the set comparison ignores
        // repeats, while the position check below still sees them.
        foreach (XmlElement item in xmlNodeList)
        {
            hashtable[item.InnerText] = null;
        }

        var hashtable2 = new Dictionary<string, object>();
        string[] array2 = array;
        foreach (string key in array2)
        {
            hashtable2[key] = null;
        }

        var signsDifferent = false;
        // Repository values missing from the XML are listed first as removals, then XML values
        // missing from the repository as additions.
        foreach (string key2 in hashtable2.Keys)
        {
            if (!hashtable.ContainsKey(key2))
            {
                signsDifferent = true;
                AddResultFormat(true, 2, "Remove EnumValue [{0}]", key2);
            }
        }

        foreach (string key3 in hashtable.Keys)
        {
            if (!hashtable2.ContainsKey(key3))
            {
                signsDifferent = true;
                AddResultFormat(true, 2, "Add EnumValue [{0}]", key3);
            }
        }

        if (!signsDifferent)
        {
            // This runs only when both sets are equal, so the counts are expected to match, and
            // an XML position beyond the repository array, caused by duplicate XML values, counts
            // as a difference. Example: repository [A,B] and XML [B,A] give no add or remove, but
            // position 0 differs, so a reorder is reported.
            for (var k = 0; k < xmlNodeList.Count; k++)
            {
                if (k >= array.Length || array[k] != xmlNodeList[k].InnerText)
                {
                    signsDifferent = true;
                }
            }
        }

        if (!signsDifferent)
        {
            return;
        }

        AddResult(true, 2, "Reorder EnumValues");
        // The listed order is the raw XML node order, duplicates included.
        for (var l = 0; l < xmlNodeList.Count; l++)
        {
            AddResultFormat(true, 3, "Order EnumValue [{0}]", xmlNodeList[l].InnerText);
        }
    }

    /// <summary>
    /// Compares an ObjType element with the repository ObjType of the same name: scalar fields
    /// first, then supertypes, then attribute definitions in two passes, XML to repository and then
    /// repository to XML.
    /// </summary>
    private void CompareObjType(XmlElement xeObjType)
    {
        string name = xeObjType.GetAttribute("Name");
        string attribute = xeObjType.GetAttribute("DisplayName");
        string text = GetElementTextOrDefault(xeObjType, "Description", xeObjType.GetAttribute("Description"));
        // Convert.ToBoolean accepts only "True" or "False" in any letter case, so the Abstract
        // attribute must be present and well formed; an absent one yields an empty string and
        // throws a FormatException, and this happens before the existence check below. Bulk
        // instead defaults to false when absent.
        var flag = Convert.ToBoolean(xeObjType.GetAttribute("Abstract"));
        var flag2 = ((!xeObjType.HasAttribute("Bulk")) ? false : Convert.ToBoolean(xeObjType.GetAttribute("Bulk")));
        // An ObjType unknown to the repository returns without even a header line.
        if (!ModelRepositoryQuery.HasObjType(repository, name))
        {
            return;
        }

        AddResultFormat(false, 1, "Compare ObjType [{0}]", name);
        IObjType objTypeByName = repository.GetObjTypeByName(name);
        if (attribute != objTypeByName.DisplayName)
        {
            AddResultFormat(true, 2, "Change DisplayName [{0}] -> [{1}]", objTypeByName.DisplayName, attribute);
        }

        if (text != objTypeByName.Description)
        {
            AddResultFormat(true, 2, "Change Description [{0}] -> [{1}]", objTypeByName.Description, text);
        }

        if (flag != objTypeByName.IsAbstract)
        {
            AddResultFormat(true, 2, "Change IsAbstract [{0}] -> [{1}]", objTypeByName.IsAbstract, flag);
        }

        if (flag2 != objTypeByName.IsBulk)
        {
            AddResultFormat(true, 2, "Change IsBulk [{0}] -> [{1}]", objTypeByName.IsBulk, flag2);
        }

        // Repository supertypes form a name set with Core.Object left out, so it is never reported
        // as removed. Each XML supertype found in the set is taken out, and what remains
        // afterwards is reported as removed. Example: repository {Core.Object, Base} and XML
        // [Base, Mixin] give "Add Supertype [Mixin]" and no removal.
        System.Collections.IDictionary supertypeNameMap = new System.Collections.Specialized.HybridDictionary();

        foreach (IObjType supertype in objTypeByName.GetSupertypes())
        {
            if (supertype.Name != "Core.Object")
            {
                supertypeNameMap[supertype.Name] = null;
            }
        }

        System.Collections.IEnumerator enumerator3 = xeObjType.SelectNodes("Supertypes/ObjTypeRef").GetEnumerator();
        try
        {
            while (enumerator3.MoveNext())
            {
                string supertypeName = ((XmlElement)enumerator3.Current).GetAttribute("Name");
                // An XML supertype whose ObjType the analysis marked as an allowed Ignore is
                // replaced by the name from fetchIgnoredMainTypeKey before the set lookup, and the
                // first such match ends the search. Keys from any package match on the type name
                // alone.
                foreach (MainTypeAnalysisKey mainTypeAnalysisKey in thisModelAnalysisResult.findMainTypeKeys(MainTypeCategory.ObjType))
                {
                    if (mainTypeAnalysisKey.mainTypeName == supertypeName)
                    {
                        ModelUpdateAnalysisResult modelUpdateAnalysisResult = thisModelAnalysisResult.fetchResult(MainTypeCategory.ObjType, mainTypeAnalysisKey.packageName, mainTypeAnalysisKey.mainTypeName);
                        if (modelUpdateAnalysisResult.UpdateAction == ModelUpdateAnalysisAction.Ignore && modelUpdateAnalysisResult.ActionAllowed)
                        {
                            supertypeName = thisModelAnalysisResult.fetchIgnoredMainTypeKey(MainTypeCategory.ObjType, mainTypeAnalysisKey.packageName, mainTypeAnalysisKey.mainTypeName).mainTypeName;
                            break;
                        }
                    }
                }

                if (!supertypeNameMap.Contains(supertypeName))
                {
                    AddResultFormat(true, 2, "Add Supertype [{0}]", supertypeName);
                }
                else
                {
                    supertypeNameMap.Remove(supertypeName);
                }
            }
        }
        finally
        {
            // Disposing in finally mirrors what foreach does, releasing the enumerator when it
            // implements IDisposable even if a result call throws.
            if (enumerator3 is IDisposable disposable)
            {
                disposable.Dispose();
            }
        }

        foreach (string key in supertypeNameMap.Keys)
        {
            AddResultFormat(true, 2, "Remove Supertype [{0}]", key);
        }

        var enumerator4 = xeObjType.SelectNodes("Attributes/Attribute").GetEnumerator();

        // First pass over the XML attributes: each is matched by name against the repository
        // ObjType's AttrDefs and, when found, its fields are compared.
        while (enumerator4.MoveNext())
        {
            XmlElement xmlElement = (XmlElement)enumerator4.Current;
            string attribute2 = xmlElement.GetAttribute("Name");
            string attribute3 = xmlElement.GetAttribute("DisplayName");
            string text2 = GetElementTextOrDefault(xmlElement, "Description", xmlElement.GetAttribute("Description"));
            // A missing StorageType attribute means RawInDb; only a present one is parsed.
            AttrStorageType attrStorageType = ((!xmlElement.HasAttribute("StorageType")) ? AttrStorageType.RawInDb : XmlModelValueParser.ParseAttrStorageType(xmlElement.GetAttribute("StorageType")));
            string text3 = xmlElement.GetAttribute("AttrTypeRef");
            IAttrDef attrDef = null;
            string text4 = null;
            // text4 holds the repository AttrType name of this AttrDef, or stays null when the
            // ObjType has no AttrDef by that name.
            if (objTypeByName.TryGetAttrDefByName(attribute2, out attrDef))
            {
                text4 = attrDef.AttrType.Name;
            }

            if (text4 != null)
            {
                // If that AttrType is being moved, its post-move name replaces text4, so an
                // AttrDef whose XML AttrTypeRef already names the moved type is not reported as an
                // AttrType change.
                foreach (MainTypeAnalysisKey mainTypeAnalysisKey2 in thisModelAnalysisResult.findMainTypeKeys(MainTypeCategory.AttrType))
                {
                    if (!(text4 == mainTypeAnalysisKey2.mainTypeName))
                    {
                        continue;
                    }

                    ModelUpdateAnalysisResult modelUpdateAnalysisResult2 = thisModelAnalysisResult.fetchResult(MainTypeCategory.AttrType, mainTypeAnalysisKey2.packageName, mainTypeAnalysisKey2.mainTypeName);
                    if (modelUpdateAnalysisResult2.UpdateAction == ModelUpdateAnalysisAction.Move && modelUpdateAnalysisResult2.ActionAllowed)
                    {
                        text4 = thisModelAnalysisResult.fetchMovedMainTypeKey(MainTypeCategory.AttrType, mainTypeAnalysisKey2.packageName, mainTypeAnalysisKey2.mainTypeName).mainTypeName;
                        break;
                    }
                }
            }

            // For an AttrDef absent from the repository ObjType, the analyzer decides whether it
            // arrives by AttrDef travel from another type, reported with the source type name, or
            // is new; either way no field comparison follows.
            if (attrDef == null)
            {
                if (thisModelAnalysisResult.findAttrDefTravelTarget(name, attribute2))
                {
                    MainTypeAnalysisKey mainTypeAnalysisKey3 = thisModelAnalysisResult.fetchAttrDefTravelSourceKey(name, attribute2);
                    AddResultFormat(true, 2, "AttrDef [{0}] is AttrDef Travel target for [{1}-{2}]", attribute2, mainTypeAnalysisKey3.mainTypeName, attribute2);
                }
                else
                {
                    AddResultFormat(true, 2, "Create AttrDef [{0}]", attribute2);
                }

                continue;
            }

            // The test uses the possibly moved name, but the message shows the current repository
            // AttrType name as the old value.
            if (text4 != text3)
            {
                AddResultFormat(true, 2, "AttrDef [{0}]: Change AttrType [{1}] -> [{2}]", attrDef.Name, attrDef.AttrType.Name, text3);
            }

            if (attrDef.DisplayName != attribute3)
            {
                AddResultFormat(true, 2, "AttrDef [{0}]: Change DisplayName [{1}] -> [{2}]", attrDef.Name, attrDef.DisplayName, attribute3);
            }

            if (attrDef.Description != text2)
            {
                AddResultFormat(true, 2, "AttrDef [{0}]: Change Description [{1}] -> [{2}]", attrDef.Name, attrDef.Description, text2);
            }

            if (attrDef.StorageType != attrStorageType)
            {
                AddResultFormat(true, 2, "AttrDef [{0}]: Change StorageType [{1}] -> [{2}]", attrDef.Name, attrDef.StorageType, attrStorageType);
            }
        }

        // Second pass: the XML attribute names form a set, and each repository AttrDef from
        // GetAttrDefs(all: false) missing from it is reported as moved to another ObjType when the
        // analyzer records a move, otherwise as deleted.
        var hashtable = new Hashtable();

        foreach (XmlElement item in xeObjType.SelectNodes("Attributes/Attribute"))
        {
            hashtable[item.GetAttribute("Name")] = null;
        }

        foreach (IAttrDef attrDef2 in objTypeByName.GetAttrDefs(all: false))
        {
            if (hashtable.ContainsKey(attrDef2.Name))
            {
                continue;
            }

            if (thisModelAnalysisResult.findMovedAttrDef(name, attrDef2.Name))
            {
                MainTypeAnalysisKey mainTypeAnalysisKey4 = thisModelAnalysisResult.fetchMovedAttrDefKey(name, attrDef2.Name);
                AddResultFormat(true, 2, "Move AttrDef [{0}] from ObjType [{1}] to ObjType[{2}]", attrDef2.Name, name, mainTypeAnalysisKey4.mainTypeName);
            }
            else
            {
                AddResultFormat(true, 2, "Delete AttrDef [{0}]", attrDef2.Name);
            }
        }
    }

    /// <summary>
    /// Only the Name attribute reaches the result; the other values are read and discarded.
    /// GetAttribute returns an empty string for a missing attribute, so ToLower is never called on
    /// null.
    /// </summary>
    private void PreviewCreateRelType(XmlElement xeRelType)
    {
        string attribute = xeRelType.GetAttribute("Name");
        _ = xeRelType.GetAttribute("DisplayName");
        _ = GetElementTextOrDefault(xeRelType, "Description", xeRelType.GetAttribute("Description"));
        _ = GetElementTextOrDefault(xeRelType, "DescriptionFrom", xeRelType.GetAttribute("DescriptionFrom"));
        _ = GetElementTextOrDefault(xeRelType, "DescriptionTo", xeRelType.GetAttribute("DescriptionTo"));
        _ = XmlModelValueParser.ParseCardinality(xeRelType.GetAttribute("CardinalityFrom"));
        _ = XmlModelValueParser.ParseCardinality(xeRelType.GetAttribute("CardinalityTo"));
        _ = xeRelType.GetAttribute("OrderedFrom").ToLower() == "true";
        _ = xeRelType.GetAttribute("OrderedTo").ToLower() == "true";
        AddResultFormat(true, 1, "Create RelType [{0}]", attribute);
    }

    /// <summary>
    /// Compares an existing RelType with its XML element: scalar fields, the From and To ObjType
    /// sets, then attribute definitions. OrderedFrom and OrderedTo count as true only for the text
    /// "true" in any letter case, so a missing attribute means false.
    /// </summary>
    private void CompareRelType(XmlElement xeRelType)
    {
        string attribute = xeRelType.GetAttribute("Name");
        string attribute2 = xeRelType.GetAttribute("DisplayName");
        string text = GetElementTextOrDefault(xeRelType, "Description", xeRelType.GetAttribute("Description"));
        string text2 = GetElementTextOrDefault(xeRelType, "DescriptionFrom", xeRelType.GetAttribute("DescriptionFrom"));
        string text3 = GetElementTextOrDefault(xeRelType, "DescriptionTo", xeRelType.GetAttribute("DescriptionTo"));
        Cardinality cardinality = XmlModelValueParser.ParseCardinality(xeRelType.GetAttribute("CardinalityFrom"));
        Cardinality cardinality2 = XmlModelValueParser.ParseCardinality(xeRelType.GetAttribute("CardinalityTo"));
        var flag = xeRelType.GetAttribute("OrderedFrom").ToLower() == "true";
        var flag2 = xeRelType.GetAttribute("OrderedTo").ToLower() == "true";
        AddResultFormat(false, 1, "Compare RelType [{0}]", attribute);
        IRelType relTypeByName = repository.GetRelTypeByName(attribute);
        if (attribute2 != relTypeByName.DisplayName)
        {
            AddResultFormat(true, 2, "Change DisplayName [{0}] -> [{1}]", relTypeByName.DisplayName, attribute2);
        }

        if (text != relTypeByName.Description)
        {
            AddResultFormat(true, 2, "Change Description [{0}] -> [{1}]", relTypeByName.Description, text);
        }

        if (text2 != relTypeByName.DescriptionFrom)
        {
            AddResultFormat(true, 2, "Change DescriptionFrom [{0}] -> [{1}]", relTypeByName.DescriptionFrom, text2);
        }

        if (text3 != relTypeByName.DescriptionTo)
        {
            AddResultFormat(true, 2, "Change DescriptionTo [{0}] -> [{1}]", relTypeByName.DescriptionTo, text3);
        }

        if (cardinality != relTypeByName.CardinalityFrom)
        {
            AddResultFormat(true, 2, "Change CardinalityFrom [{0}] -> [{1}]", relTypeByName.CardinalityFrom, cardinality);
        }

        if (cardinality2 != relTypeByName.CardinalityTo)
        {
            AddResultFormat(true, 2, "Change CardinalityTo [{0}] -> [{1}]", relTypeByName.CardinalityTo, cardinality2);
        }

        if (flag != relTypeByName.IsOrderedFrom)
        {
            AddResultFormat(true, 2, "Change IsOrderedFrom [{0}] -> [{1}]", relTypeByName.IsOrderedFrom, flag);
        }

        if (flag2 != relTypeByName.IsOrderedTo)
        {
            AddResultFormat(true, 2, "Change IsOrderedTo [{0}] -> [{1}]", relTypeByName.IsOrderedTo, flag2);
        }

        // Repository From types are mapped to their post-move names when the analysis records an
        // allowed Move, so a type that only moved is not shown as one removal plus one addition.
        // The inner loop has no break, so after a rename the remaining keys are matched against
        // the new name.
        System.Collections.IDictionary mainTypeNameMap = new System.Collections.Specialized.HybridDictionary();
        System.Collections.IDictionary mainTypeNameMap2;
        foreach (IObjType relatedType in relTypeByName.GetRelatedTypes(Direction.From))
        {
            var mainTypeName = relatedType.Name;
            foreach (MainTypeAnalysisKey mainTypeAnalysisKey in thisModelAnalysisResult.findMainTypeKeys(MainTypeCategory.ObjType))
            {
                if (mainTypeName == mainTypeAnalysisKey.mainTypeName)
                {
                    ModelUpdateAnalysisResult modelUpdateAnalysisResult = thisModelAnalysisResult.fetchResult(MainTypeCategory.ObjType, mainTypeAnalysisKey.packageName, mainTypeAnalysisKey.mainTypeName);
                    if (modelUpdateAnalysisResult.UpdateAction == ModelUpdateAnalysisAction.Move && modelUpdateAnalysisResult.ActionAllowed)
                    {
                        mainTypeName = thisModelAnalysisResult.fetchMovedMainTypeKey(MainTypeCategory.ObjType, mainTypeAnalysisKey.packageName, mainTypeAnalysisKey.mainTypeName).mainTypeName;
                    }
                }
            }

            mainTypeNameMap[mainTypeName] = null;
        }

        // Each XML From reference is either reported as added or removes its match from the set;
        // names left afterwards are reported as removed. Example: XML [X, X] against repository
        // {X}: the first X removes the entry, the second no longer finds it and is reported as
        // added.
        System.Collections.IEnumerator enumerator4 = xeRelType.SelectNodes("ObjTypesFrom/ObjTypeRef").GetEnumerator();
        try
        {
            while (enumerator4.MoveNext())
            {
                var attribute3 = ((XmlElement)enumerator4.Current).GetAttribute("Name");
                if (!mainTypeNameMap.Contains(attribute3))
                {
                    AddResultFormat(true, 2, "Add ObjType [From] [{0}] ", attribute3);
                    continue;
                }

                mainTypeNameMap.Remove(attribute3);
            }
        }
        finally
        {
            if (enumerator4 is IDisposable disposable)
            {
                disposable.Dispose();
            }
        }

        foreach (string key in mainTypeNameMap.Keys)
        {
            AddResultFormat(true, 2, "Remove ObjType [From] [{0}] ", key);
        }

        // The To side repeats the same move mapping and set comparison with its own map.
        mainTypeNameMap2 = new System.Collections.Specialized.HybridDictionary();
        foreach (IObjType relatedType2 in relTypeByName.GetRelatedTypes(Direction.To))
        {
            var mainTypeName2 = relatedType2.Name;
            foreach (MainTypeAnalysisKey mainTypeAnalysisKey2 in thisModelAnalysisResult.findMainTypeKeys(MainTypeCategory.ObjType))
            {
                if (!(mainTypeName2 == mainTypeAnalysisKey2.mainTypeName))
                {
                    continue;
                }

                ModelUpdateAnalysisResult modelUpdateAnalysisResult2 = thisModelAnalysisResult.fetchResult(MainTypeCategory.ObjType, mainTypeAnalysisKey2.packageName, mainTypeAnalysisKey2.mainTypeName);
                if (modelUpdateAnalysisResult2.UpdateAction == ModelUpdateAnalysisAction.Move && modelUpdateAnalysisResult2.ActionAllowed)
                {
                    mainTypeName2 = thisModelAnalysisResult.fetchMovedMainTypeKey(MainTypeCategory.ObjType, mainTypeAnalysisKey2.packageName, mainTypeAnalysisKey2.mainTypeName).mainTypeName;
                }
            }

            mainTypeNameMap2[mainTypeName2] = null;
        }

        System.Collections.IEnumerator enumerator5 = xeRelType.SelectNodes("ObjTypesTo/ObjTypeRef").GetEnumerator();
        try
        {
            while (enumerator5.MoveNext())
            {
                var attribute4 = ((XmlElement)enumerator5.Current).GetAttribute("Name");
                if (!mainTypeNameMap2.Contains(attribute4))
                {
                    AddResultFormat(true, 2, "Add ObjType [To] [{0}] ", attribute4);
                    continue;
                }

                mainTypeNameMap2.Remove(attribute4);
            }
        }
        finally
        {
            if (enumerator5 is IDisposable disposable2)
            {
                disposable2.Dispose();
            }
        }

        foreach (string key2 in mainTypeNameMap2.Keys)
        {
            AddResultFormat(true, 2, "Remove ObjType [To] [{0}] ", key2);
        }

        var enumerator6 = xeRelType.SelectNodes("Attributes/Attribute").GetEnumerator();
        while (enumerator6.MoveNext())
        {
            XmlElement xmlElement = (XmlElement)enumerator6.Current;
            string attribute5 = xmlElement.GetAttribute("Name");
            var attribute6 = xmlElement.GetAttribute("DisplayName");
            var text4 = GetElementTextOrDefault(xmlElement, "Description", xmlElement.GetAttribute("Description"));
            AttrStorageType attrStorageType = ((!xmlElement.HasAttribute("StorageType")) ? AttrStorageType.RawInDb : XmlModelValueParser.ParseAttrStorageType(xmlElement.GetAttribute("StorageType")));
            var attribute7 = xmlElement.GetAttribute("AttrTypeRef");
            // A null attrDef after the lookup is treated as a new AttrDef and reported as created.
            relTypeByName.TryGetAttrDefByName(attribute5, out IRelAttrDef attrDef);
            if (attrDef == null)
            {
                AddResultFormat(true, 2, "Create AttrDef [{0}]", attribute5);
                continue;
            }

            // An AttrType mismatch reports that line and skips the DisplayName, Description and
            // StorageType checks for this attribute; no moved-AttrType translation is applied on
            // the RelType path.
            if (attrDef.AttrType.Name != attribute7)
            {
                AddResultFormat(true, 2, "AttrDef [{0}]: Change AttrType [{1}] -> [{2}]", attrDef.Name, attrDef.AttrType.Name, attribute7);
                continue;
            }

            if (attrDef.DisplayName != attribute6)
            {
                AddResultFormat(true, 2, "AttrDef [{0}]: Change DisplayName [{1}] -> [{2}]", attrDef.Name, attrDef.DisplayName, attribute6);
            }

            if (attrDef.Description != text4)
            {
                AddResultFormat(true, 2, "AttrDef [{0}]: Change Description [{1}] -> [{2}]", attrDef.Name, attrDef.Description, text4);
            }

            if (attrDef.StorageType != attrStorageType)
            {
                AddResultFormat(true, 2, "AttrDef [{0}]: Change StorageType [{1}] -> [{2}]", attrDef.Name, attrDef.StorageType, attrStorageType);
            }
        }

        var hashtable = new Hashtable();

        foreach (XmlElement item in xeRelType.SelectNodes("Attributes/Attribute"))
        {
            hashtable[item.GetAttribute("Name")] = null;
        }

        // Repository AttrDefs whose names are absent from the XML are reported as deleted; RelType
        // AttrDefs get no move or travel detection.
        foreach (IRelAttrDef attrDef2 in relTypeByName.GetAttrDefs())
        {
            if (!hashtable.ContainsKey(attrDef2.Name))
            {
                AddResultFormat(true, 2, "Delete AttrDef [{0}]", attrDef2.Name);
            }
        }
    }

    /// <summary>
    /// Only the package name is reported, as a level-0 change line; the other values are read and
    /// discarded.
    /// </summary>
    private void PreviewCreatePackage(XmlElement xePackage)
    {
        string attribute = xePackage.GetAttribute("Name");
        _ = xePackage.GetAttribute("DisplayName");
        _ = GetElementTextOrDefault(xePackage, "Description", xePackage.GetAttribute("Description"));
        _ = xePackage.GetAttribute("Version");
        AddResultFormat(true, 0, "Create Package [{0}]", attribute);
    }

    /// <summary>
    /// Levels used by this class's own calls: 0 for packages and analysis errors, 1 for main types,
    /// 2 for their fields and members, 3 for the enum order list. IsChange is false only for the
    /// "Compare ..." header lines.
    /// </summary>
    private void AddResult(bool isChange, int level, string text)
    {
        ModelUpdatePreviewResultItem item = default;
        item.Level = level;
        item.IsChange = isChange;
        item.Text = text;
        resultItems.Add(item);
    }

    /// <summary>
    /// Arguments are formatted by string.Format with their default text, so booleans appear as True
    /// or False.
    /// </summary>
    private void AddResultFormat(bool isChange, int level, string format, params object[] args)
    {
        AddResult(isChange, level, string.Format(format, args));
    }

    /// <summary>
    /// Returns the live list, not a copy: items from every UpdateModel call on this instance
    /// accumulate in it, since nothing in this class clears it.
    /// </summary>
    public ICollection<ModelUpdatePreviewResultItem> Result
    {
        get
        {
            return resultItems;
        }
    }

    /// <summary>
    /// The child is located with SelectSingleNode, so childName acts as an XPath relative to the
    /// parent and the first match wins. A present child's InnerText is returned even when empty.
    /// Example: &lt;Package Description="x"&gt;&lt;Description/&gt;&lt;/Package&gt; gives an empty
    /// string, not x.
    /// </summary>
    private string GetElementTextOrDefault(XmlElement xeParent, string childName, string defaultValue)
    {
        var result = defaultValue;
        XmlNode xmlNode = xeParent.SelectSingleNode(childName);
        if (xmlNode != null)
        {
            result = xmlNode.InnerText;
        }

        return result;
    }

    //
    // summary:
    //     Constructor of the XmlModelUpdatePreview class.
    //
    // Parameters:
    //   pRepository:
    //     The repository of the actual model.
    public XmlModelUpdatePreview(IRepository pRepository)
    {
        // The same repository is queried by every compare method and handed to the analyzer, which
        // is created once here and reused by each UpdateModel call.
        repository = pRepository;
        thisModelAnalysisResult = new XmlModelUpdateAnalyzer(pRepository);
    }

    //
    // summary:
    //     Of type XmlModelUpdateAnalysisResult.
    private XmlModelUpdateAnalysisResult thisModelAnalysisResult;

    //
    // summary:
    //     The repository of the actual model.
    private IRepository repository;

    //
    // summary:
    //     Determines whether the model update algorithm should try to move respectively
    //     ignore AttrTypes.
    private bool allowAttributeTravel;

    //
    // summary:
    //     Determines whether the model update algorithm should try to move RelTypes.
    private bool allowMainTypeTravel;

    //
    // summary:
    //     Determines whether the model update algorithm should try to sort Packages in order
    //     to correct import errors because of missing inheritance dependencies
    private bool allowPackageSorting;

    //
    // summary:
    //     Determines whether the update preview should be with full detail respectively
    //     whether, preview indicate the moving respecively ignoring AttrTypes, the changes
    //     at supertypes of RelTypes or the movement of target ObjTypes associasted with
    //     RelTypes.
    private bool useAdvancedAnalysis;

    //
    // summary:
    //     Represents the in XmlModelUpdatePreview dynamically grown List of compare results
    //     at single model elements with Path and Name (from before and behind), Level (in
    //     node hierarchy), IsChange (preview flag if a change a occured during the update
    //     process) and Text (message of the preview compared with outcome of the update
    //     operation)).
    private List<ModelUpdatePreviewResultItem> resultItems = [];
}
