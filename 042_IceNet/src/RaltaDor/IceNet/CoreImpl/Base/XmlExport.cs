/*
 * Reads annotation definitions from exchange XML and either applies them to a package's
 * annotations or describes the differences without changing anything. Several methods group the
 * package's annotations and the XML Annotation elements under keys of annotation type name plus
 * target, then split the keys into added, removed and shared sets. UpdateAnnotations changes the
 * model directly. CreateAnnotationUpdateObject builds a levelled preview list.
 * CreateScriptAnnotationUpdate builds the lines of a C# script that would make the same changes,
 * relying on Repository and pPackage being in scope when the script runs.
 */
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Xml;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;

namespace RaltaDor.IceNet.CoreImpl.Base
{
    /// <summary>
    /// Groups the XML parsing and comparison helpers around one repository, which resolves type and
    /// attribute definition names found in the XML.
    /// </summary>
    class XmlExport
    {
        /// <summary>
        /// Every name lookup in the instance methods goes through this repository. The static
        /// script helpers only emit text that calls a Repository variable inside the generated
        /// script.
        /// </summary>
        private readonly IRepository Repository;

        internal XmlExport(IRepository pRepository)
        {
            Repository = pRepository;
        }

        /// <summary>
        /// Builds one assigned AttrValue per Attributes/Attribute child. Each value's definition is
        /// found by DeclaringType and AttrDefName, and its InnerText is converted to the model
        /// value type.
        /// </summary>
        internal List<AttrValue> ParseAttributes(XmlElement pElement)
        {
            List<AttrValue> lAttrValueList = new List<AttrValue>();

            // A missing Attributes element gives no matches, so the result is an empty list rather
            // than an error.
            foreach (XmlElement lAttributeElement in pElement.SelectNodes("Attributes/Attribute"))
            {
                String lDeclaringType = XmlHelper.GetAttribute(lAttributeElement, "DeclaringType");
                String lAttrDefName = XmlHelper.GetAttribute(lAttributeElement, "AttrDefName");
                String lValue = lAttributeElement.InnerText;
                // The definition is looked up on the declaring type, not the annotation's own
                // type, so an attribute declared on a base type is addressed through that base
                // type's name.
                IAttrDef lAttrDef = Repository.GetObjTypeByName(lDeclaringType).GetAttrDefByName(lAttrDefName);
                // The raw text is converted according to the definition's value type, so the same
                // text can become different model values for different attribute types.
                Object lModelValue = XmlConvert.AttrValueXm2Md(lAttrDef.AttrType.ValueType, lValue);
                // Every attribute that appears in the XML is marked assigned. Unassigned values
                // are expressed by leaving the element out, not by a flag.
                lAttrValueList.Add(new AttrValue(lAttrDef, lModelValue, true));
            }

            return lAttrValueList;
        }

        /// <summary>
        /// Turns a TableAttributes element into rows of AttrValue arrays. Column elements fix the
        /// definition for each position, and every Row must supply exactly one Attribute per
        /// column, in the same order.
        /// </summary>
        internal List<AttrValue[]> ParseTableAttributes(XmlElement pElement)
        {
            // Extract column types.

            var lColumnAttrDefList = pElement
                .SelectNodes("Column").Cast<XmlElement>()
                .Select(pColumnElement =>
                {
                    // Columns use the same DeclaringType/AttrDefName addressing as plain
                    // attributes.
                    String lDeclaringType = XmlHelper.GetAttribute(pColumnElement, "DeclaringType");
                    String lAttrDefName = XmlHelper.GetAttribute(pColumnElement, "AttrDefName");
                    return Repository.GetObjTypeByName(lDeclaringType).GetAttrDefByName(lAttrDefName);
                })
                .ToList();

            // Extract table data.

            Func<XmlElement, int, AttrValue> lToAttrValue = (pTableValueElement, pColumnIndex) =>
            {
                // The column index comes from the indexed Select overload, so the nth Attribute in
                // a row takes the nth Column's definition.
                IAttrDef lAttrDef = lColumnAttrDefList[pColumnIndex];
                // IsAssigned defaults to "true" when absent. Text that bool.TryParse rejects, such
                // as "yes", makes the cell unassigned rather than raising an error.
                bool lIsValueAssigned = bool.TryParse(XmlHelper.GetAttribute(pTableValueElement, "IsAssigned", "true"), out bool r) && r;
                // An unassigned cell keeps a null value and its text is never converted, so its
                // content is ignored.
                Object lValue = (lIsValueAssigned) ? XmlConvert.AttrValueXm2Md(lAttrDef.AttrType.ValueType, pTableValueElement.InnerText) : null;
                return new AttrValue(lAttrDef, lValue, lIsValueAssigned);
            };

            // Maps one Row element to an array whose length equals the column count once the
            // checks below pass.
            Func<XmlElement, AttrValue[]> lToAttrValueArray = pRowElement =>
            {
                var lTableValueElements = pRowElement
                    .SelectNodes("Attribute").Cast<XmlElement>()
                    .ToList();

                // With 2 columns, a row holding 1 or 3 Attribute elements is reported here before
                // any cell is converted.
                if (lTableValueElements.Count < lColumnAttrDefList.Count)
                {
                    ExceptionHelper.ThrowXmlError1400(null, "Too few attributes in a row.");
                }
                else if (lTableValueElements.Count > lColumnAttrDefList.Count)
                {
                    ExceptionHelper.ThrowXmlError1400(null, "Too many attributes in a row.");
                }

                // The indexed Select passes each element's position as the column index used in
                // lToAttrValue.
                return lTableValueElements
                    .Select(lToAttrValue)
                    .ToArray();
            };

            // Rows keep document order; an element without Row children yields an empty list.
            return pElement.SelectNodes("Row").Cast<XmlElement>()
                .Select(lToAttrValueArray)
                .ToList();
        }

        /// <summary>
        /// Reads the TargetType and Target attribute texts unchanged, leaving interpretation to
        /// ParseAnnotationTarget or to string key comparison.
        /// </summary>
        internal ValueTuple<String, String> ParseTarget(XmlElement pElement)
        {
            string lTargetType = XmlHelper.GetAttribute(pElement, "TargetType");
            string lTarget = XmlHelper.GetAttribute(pElement, "Target");

            return (lTargetType, lTarget);
        }

        /// <summary>
        /// Resolves the element's TargetType/Target pair to a model object through the string-based
        /// overload.
        /// </summary>
        internal IAnnotationTarget ParseAnnotationTarget(XmlElement pElement)
        {
            var lTarget = ParseTarget(pElement);

            string lTargetType = lTarget.Item1;
            string lTargetName = lTarget.Item2;

            return ParseAnnotationTarget(lTargetType, lTargetName);
        }

        /// <summary>
        /// Maps a target kind and name to a repository object. Attribute definition targets use a
        /// "TypeName,AttrDefName" name.
        /// </summary>
        internal IAnnotationTarget ParseAnnotationTarget(String pTargetType, String pTargetName)
        {
            // Matching is by exact case-sensitive string; any other kind reaches the default
            // branch.
            switch (pTargetType)
            {
                case "Package":
                    return Repository.GetPackageByName(pTargetName);

                case "ObjType":
                    return Repository.GetObjTypeByName(pTargetName);

                case "RelType":
                    return Repository.GetRelTypeByName(pTargetName);

                case "AttrType":
                    return Repository.GetAttrTypeByName(pTargetName);

                case "ObjAttrDef":
                    {
                        // Splitting on commas drops empty pieces and trims the rest, so "Person,
                        // Age" and "Person,,Age" both give ["Person", "Age"].
                        String[] lTargetNameParts = pTargetName.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries)
                            .Select(pTargetNamePart => pTargetNamePart.Trim()).ToArray();

                        // A name that does not split into exactly two parts, such as "Person", is
                        // reported through ThrowXmlError1400 before the parts are indexed.
                        if (lTargetNameParts.Length != 2)
                        {
                            ExceptionHelper.ThrowXmlError1400(null, "Invalid ObjAttrDef target name.");
                        }

                        // The first part names the object type and the second names the attribute
                        // definition on it.
                        return Repository.GetObjTypeByName(lTargetNameParts[0]).GetAttrDefByName(lTargetNameParts[1]);
                    }

                case "RelAttrDef":
                    {
                        String[] lTargetNameParts = pTargetName.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries)
                            .Select(pTargetNamePart => pTargetNamePart.Trim()).ToArray();

                        if (lTargetNameParts.Length != 2)
                        {
                            ExceptionHelper.ThrowXmlError1400(null, "Invalid RelAttrDef target name.");
                        }

                        return Repository.GetRelTypeByName(lTargetNameParts[0]).GetAttrDefByName(lTargetNameParts[1]);
                    }

                default:
                    // Unlike the other error paths, this branch throws the created exception
                    // itself, which lets the switch end without a return value.
                    throw ExceptionHelper.CreateXmlError1400(null, "Invalid annotation target type [" + pTargetType + "].");
            }
        }

        /// <summary>
        /// Treats an annotation and an XML element as equal when name, description and plain
        /// attributes all agree. Table attributes are not looked at. Checks stop at the first
        /// difference.
        /// </summary>
        internal Boolean IsMatchingAnnotation(IObject pAnnotation, XmlElement pAnnotationElement)
        {
            if (!MatchAnnotationName(pAnnotation, pAnnotationElement))
            {
                return false;
            }
            if (!MatchAnnotationDescription(pAnnotation, pAnnotationElement))
            {
                return false;
            }
            if (!MatchAnnotationAttributes(pAnnotation, pAnnotationElement))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Creates one annotation in the package from an Annotation element, resolving its Type
        /// attribute and its target from the XML first.
        /// </summary>
        internal IObject ParseAnnotation(IPackage pPackage, XmlElement pElement)
        {
            var lTypeName = XmlHelper.GetAttribute(pElement, "Type");
            var lObjType = Repository.GetObjTypeByName(lTypeName);
            // The target is resolved before creation, so an invalid TargetType fails before
            // anything is added to the package.
            var lAnnotationTarget = ParseAnnotationTarget(pElement);

            return ParseAnnotation(pPackage, pElement, lObjType, lAnnotationTarget);
        }

        /// <summary>
        /// Creates the annotation, then sets plain attributes and, when present, table attributes.
        /// Callers that already know the type and target pass them in to avoid resolving them
        /// again.
        /// </summary>
        internal IObject ParseAnnotation(IPackage pPackage, XmlElement pElement, IObjType pObjType, IAnnotationTarget pAnnotationTarget)
        {
            var lName = XmlHelper.GetAttribute(pElement, "Name");
            // A missing Description element becomes an empty string, the same default used by the
            // comparison and update paths.
            var lDescription = pElement.SelectSingleNode("Description")?.InnerText ?? "";

            // Creation happens before attributes are parsed, so a failure in attribute parsing
            // leaves the created annotation in the package.
            var lAnnotation = pObjType.CreateAnnotation(pAnnotationTarget, lName, lDescription, pPackage);

            // Only attributes present in the XML are set. On a new annotation, every other
            // attribute stays as CreateAnnotation left it.
            var lAttributeList = ParseAttributes(pElement);
            lAnnotation.SetAttrValues(lAttributeList.ToArray());

            // Table values are set only when a TableAttributes element exists; otherwise the new
            // annotation's table data is not touched.
            var lTableAttributeNode = (XmlElement)pElement.SelectSingleNode("TableAttributes");
            if (lTableAttributeNode != null)
            {
                var lTableAttrSet = ParseTableAttributes(lTableAttributeNode);
                lAnnotation.SetTableAttrValues(lTableAttrSet);
            }

            return lAnnotation;
        }

        /// <summary>
        /// Compares the XML Name attribute with the annotation's name using ordinal, case-sensitive
        /// string equality.
        /// </summary>
        private Boolean MatchAnnotationName(IObject pAnnotation, XmlElement pAnnotationElement)
        {
            // Equals is called on the XML value, so the comparison depends on GetAttribute
            // returning a string for the Name attribute.
            if (!XmlHelper.GetAttribute(pAnnotationElement, "Name").Equals(pAnnotation.Name))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Compares descriptions after treating a missing Description element as empty text.
        /// </summary>
        private Boolean MatchAnnotationDescription(IObject pAnnotation, XmlElement pAnnotationElement)
        {
            String lXmlDescription = (pAnnotationElement.SelectSingleNode("Description")?.InnerText ?? "");
            if (!lXmlDescription.Equals(pAnnotation.Description))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Walks the model's attribute values and checks each against the XML attribute keyed by
        /// its declaring type name and definition name. XML attributes with no model counterpart
        /// are not checked.
        /// </summary>
        private Boolean MatchAnnotationAttributes(IObject pAnnotation, XmlElement pAnnotationElement)
        {
            var lModelAttributes = pAnnotation.GetAttrValues();

            // ToDictionary throws on duplicate keys, so two Attribute elements with the same
            // DeclaringType and AttrDefName stop the comparison with an exception.
            var lTagToAttributeElementMap = pAnnotationElement.SelectNodes("Attributes/Attribute").Cast<XmlElement>()
                .ToDictionary(pAttributeElement => (XmlHelper.GetAttribute(pAttributeElement, "DeclaringType"), XmlHelper.GetAttribute(pAttributeElement, "AttrDefName")));

            foreach (var lModelAttribute in lModelAttributes)
            {
                // The key is built from the definition's own ObjType, matching the DeclaringType
                // used in the XML.
                var lAttributeTag = (lModelAttribute.AttrDef.ObjType.Name, lModelAttribute.AttrDef.Name);
                if (lTagToAttributeElementMap.TryGetValue(lAttributeTag, out var lAttributeElement))
                {
                    // An XML attribute is always an assigned value, so an unassigned model value
                    // cannot match it.
                    if (!lModelAttribute.IsValueAssigned)
                    {
                        return false;
                    }

                    // The XML text is converted with the model's value type, so the two sides are
                    // compared as model values rather than as text.
                    var lXmlValue = XmlConvert.AttrValueXm2Md(lModelAttribute.AttrDef.AttrType.ValueType, lAttributeElement.InnerText);

                    if (!lModelAttribute.Value.Equals(lXmlValue))
                    {
                        return false;
                    }
                }
                else if (lModelAttribute.IsValueAssigned)
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Applies the XML annotations to the package. Keys present only in the XML are created,
        /// keys only in the model are destroyed, and shared keys are paired in order, overwritten,
        /// and trimmed or extended to the XML count.
        /// </summary>
        internal void UpdateAnnotations(IPackage pPackage, XmlElement pElement)
        {
            // Keys hold the resolved target object, so grouping depends on the default equality of
            // the target objects.
            var lModelAnnotations = pPackage.GetAnnotationObjects().Select(pObject => pObject.Cast<IAnnotation>())
                .ToLookup(pAnnotation => (pAnnotation.ObjType.Name, pAnnotation.AnnotationTarget));

            // XML targets are resolved through the repository here, so an unresolvable target
            // fails before any change is made.
            var lXmlAnnotations = pElement.SelectNodes("Annotations/Annotation").Cast<XmlElement>()
                .ToLookup(ParseAnnotationKey);

            // Lookup keys are distinct, and Except and Intersect also yield distinct keys, so each
            // group is handled exactly once in one of the three loops.
            var lAdded = Keys(lXmlAnnotations).Except(Keys(lModelAnnotations));
            var lRemoved = Keys(lModelAnnotations).Except(Keys(lXmlAnnotations));
            var lPotentiallyChanged = Keys(lModelAnnotations).Intersect(Keys(lXmlAnnotations));

            foreach (var lKey in lAdded)
            {
                // Only the type name is stored in the key; the target object is already resolved
                // and is reused as is.
                IObjType lObjType = Repository.GetObjTypeByName(lKey.Item1);
                IAnnotationTarget lAnnotationTarget = lKey.Item2;

                // Each element in an added group becomes a separate annotation, so two identical
                // XML entries create two annotations.
                foreach (XmlElement lAnnotationElement in lXmlAnnotations[lKey])
                {
                    ParseAnnotation(pPackage, lAnnotationElement, lObjType, lAnnotationTarget);
                }
            }

            foreach (var lKey in lRemoved)
            {
                String lAnnotationTypeName = lKey.Item1;

                // Deletes through the package's lookup group for that type name and target, so
                // annotations of other packages on the same target stay.
                foreach (IObject lAnnotation in lModelAnnotations[lKey])
                {
                    lAnnotation.Destroy();
                }
            }

            // For a shared key with 3 model and 2 XML annotations, the first 2 are overwritten in
            // order and the third is destroyed. With 2 model and 4 XML annotations, 2 are
            // overwritten and 2 are created.
            foreach (var lKey in lPotentiallyChanged)
            {
                List<IAnnotation> lModelAnnotationList = lModelAnnotations[lKey].ToList();
                List<XmlElement> lXmlAnnotationList = lXmlAnnotations[lKey].ToList();

                // Zip stops at the shorter list, so lItems.Count is the number of overwritten
                // pairs, and both Skip calls below start after them.
                var lItems = lModelAnnotationList.Zip(lXmlAnnotationList, (a, b) => (a, b)).ToList();
                foreach (var (lModelAnnotation, lXmlAnnotation) in lItems)
                {
                    IObject lAnnotationObject = lModelAnnotation;

                    // Name and description are overwritten even when they are unchanged.
                    lAnnotationObject.Name = XmlHelper.GetAttribute(lXmlAnnotation, "Name");
                    lAnnotationObject.Description = (lXmlAnnotation.SelectSingleNode("Description")?.InnerText ?? "");

                    // Every non-table definition starts as unassigned, keyed by Id, so any
                    // attribute missing from the XML ends up cleared instead of keeping its old
                    // value.
                    var lAttrValueMap = lAnnotationObject.ObjType.GetAttrDefs(true)
                        .Where(pAttrDef => pAttrDef.StorageType != AttrStorageType.Table)
                        .ToDictionary(pAttrDef => pAttrDef.Id, pAttrDef => new AttrValue(pAttrDef, null, false));

                    // XML values replace the unassigned placeholders by definition Id. An XML
                    // attribute whose definition is not in the type's list is added to the map as
                    // an extra entry.
                    foreach (AttrValue lAttrValue in ParseAttributes(lXmlAnnotation))
                    {
                        lAttrValueMap[lAttrValue.AttrDef.Id] = lAttrValue;
                    }
                    // One call sets the complete attribute set, both the assigned values from the
                    // XML and the cleared rest.
                    lAnnotationObject.SetAttrValues(lAttrValueMap.Values.ToArray());

                    List<AttrValue[]> lTableAttrSet;
                    // Without a TableAttributes element the table data is set to an empty list,
                    // which clears existing rows rather than keeping them.
                    var lTableAttributeNode = (XmlElement)lXmlAnnotation.SelectSingleNode("TableAttributes");
                    if (lTableAttributeNode != null)
                    {
                        lTableAttrSet = ParseTableAttributes(lTableAttributeNode);
                    }
                    else
                    {
                        lTableAttrSet = new List<AttrValue[]>();
                    }
                    lAnnotationObject.SetTableAttrValues(lTableAttrSet);
                }

                // The type is resolved only for the extra XML entries created below; the
                // overwritten pairs already had their objects.
                IObjType lObjType = Repository.GetObjTypeByName(lKey.Item1);

                // XML entries beyond the paired count are created as new annotations on the same
                // target.
                foreach (var lXmlAnnotation in lXmlAnnotationList.Skip(lItems.Count))
                {
                    ParseAnnotation(pPackage, lXmlAnnotation, lObjType, lKey.Item2);
                }

                // Model annotations beyond the paired count are destroyed, bringing the group to
                // the XML count.
                foreach (var lModelAnnotation in lModelAnnotationList.Skip(lItems.Count))
                {
                    lModelAnnotation.Destroy();
                }
            }
        }

        /// <summary>
        /// Builds a preview of what the update would do, without changing the model. Level 1 is a
        /// heading, level 2 is one annotation, level 3 is one detail, and IsChange marks entries
        /// that represent a change.
        /// </summary>
        internal List<ModelUpdatePreviewResultItem> CreateAnnotationUpdateObject(IPackage pPackage, XmlElement pElement)
        {
            var lList = new List<ModelUpdatePreviewResultItem>();

            // The heading is always the first entry, so the list is never empty even when nothing
            // differs.
            lList.Add(new ModelUpdatePreviewResultItem() { Level = 1, IsChange = false, Text = "Compare annotations" });

            // Model keys are strings of type name, target kind and target name, so they compare
            // directly with keys read from the XML without resolving targets.
            var lModelAnnotations = pPackage.GetAnnotationObjects().Select(pObject => pObject.Cast<IAnnotation>())
                .ToLookup(GetTargetIdentifier);

            // Reading only text means the preview does not resolve XML targets for grouping,
            // unlike UpdateAnnotations.
            var lXmlAnnotations = pElement.SelectNodes("Annotations/Annotation").Cast<XmlElement>()
                .ToLookup(GetTargetDetailsFromElement);

            // The set logic matches UpdateAnnotations, but operates on string keys.
            var lAdded = GetKeys(lXmlAnnotations).Except(GetKeys(lModelAnnotations));
            var lRemoved = GetKeys(lModelAnnotations).Except(GetKeys(lXmlAnnotations));
            var lPotentiallyChanged = GetKeys(lModelAnnotations).Intersect(GetKeys(lXmlAnnotations));

            foreach (var lKey in lAdded)
            {
                var (lTypeName, lTargetTuple) = lKey;
                var (lTargetType, lTargetName) = lTargetTuple;

                // One create line is added for each XML element in the group, matching one
                // annotation created per element.
                foreach (var lAnnotation in lXmlAnnotations[lKey])
                {
                    lList.Add(new ModelUpdatePreviewResultItem() { Level = 2, IsChange = true,
                        Text = $"Create annotation of type {lTypeName} for {lTargetType} {lTargetName}" });
                }
            }

            foreach (var lKey in lRemoved)
            {
                var lTargetTuple = lKey.Item2;
                var lAnnotationTypeName = lKey.Item1;
                var (lTargetType, lTargetName) = lTargetTuple;
                // Lines for deletion come from the target's annotations of that type name as the
                // target reports them, resolved from the key's target kind and name.
                foreach (var lAnnotation in ParseAnnotationTarget(lTargetType, lTargetName).GetAnnotations(lAnnotationTypeName))
                {
                    lList.Add(new ModelUpdatePreviewResultItem() { Level = 2, IsChange = true,
                        Text = $"Delete annotation of type {lAnnotationTypeName} assigned to {lTargetType} {lTargetName}" });
                }
            }

            // Unlike UpdateAnnotations, exact matches are paired first and only the leftover
            // annotations are paired in order. With model [A, B] and XML [B', C], where B' equals
            // B, B pairs with B' and A pairs with C.
            foreach (var lKey in lPotentiallyChanged)
            {
                var (lTypeName, lTargetTuple) = lKey;
                var (lTargetType, lTargetName) = lTargetTuple;

                List<IAnnotation> lModelAnnotationList = lModelAnnotations[lKey].ToList();
                List<XmlElement> lXmlAnnotationList = lXmlAnnotations[lKey].ToList();

                // The loop runs over a separate copy, so removing from lModelAnnotationList inside
                // it does not disturb the iteration.
                foreach (IAnnotation lModelAnnotation in lModelAnnotations[lKey].ToList())
                {
                    XmlElement lEqualAnnotationNode = lXmlAnnotationList
                        .FirstOrDefault(lAnnotationNode => IsMatchingAnnotation(lModelAnnotation, lAnnotationNode));

                    if (lEqualAnnotationNode != null)
                    {
                        // A matched pair is removed from both lists so neither side can match
                        // again or be paired by position below.
                        lModelAnnotationList.Remove(lModelAnnotation);
                        lXmlAnnotationList.Remove(lEqualAnnotationNode);
                        lList.Add(new ModelUpdatePreviewResultItem() { Level = 2, IsChange = false, Text = $"Compare annotation of type {lTypeName} assigned to {lTargetType} {lTargetName}" });
                    }
                }

                // The leftovers are paired by position. The Skip calls below report whatever is
                // left over on the longer side.
                var lItems = lModelAnnotationList.Zip(lXmlAnnotationList, (a, b) => (a, b)).ToList();
                foreach (var (lModelAnnotation, lXmlAnnotation) in lItems)
                {
                    // Each positional pair gets a non-change heading entry; level 3 entries follow
                    // only for the actual differences.
                    lList.Add(new ModelUpdatePreviewResultItem() { Level = 2, IsChange = false, Text = $"Compare annotation of type {lTypeName} assigned to {lTargetType} {lTargetName}" });

                    var lXmlName = XmlHelper.GetAttribute(lXmlAnnotation, "Name");
                    if (lModelAnnotation.Name != lXmlName)
                    {
                        lList.Add(new ModelUpdatePreviewResultItem() { Level = 3, IsChange = true, Text = "Name changed" });
                    }

                    var lXmlDescription = (lXmlAnnotation.SelectSingleNode("Description")?.InnerText ?? "");
                    if (lModelAnnotation.Description != lXmlDescription)
                    {
                        lList.Add(new ModelUpdatePreviewResultItem() { Level = 3, IsChange = true, Text = "Description changed" });
                    }

                    var lModelAnnotationAttributes = lModelAnnotation.GetAttrValues();

                    // Duplicate DeclaringType/AttrDefName pairs in one annotation make
                    // ToDictionary throw, as in MatchAnnotationAttributes.
                    var lAttributeTagToAnnotationAttributeElementMap = lXmlAnnotation.SelectNodes("Attributes/Attribute").Cast<XmlElement>()
                        .ToDictionary(lAnnotationAtttributeElement => (XmlHelper.GetAttribute(lAnnotationAtttributeElement, "DeclaringType"),
                            XmlHelper.GetAttribute(lAnnotationAtttributeElement, "AttrDefName")), lAnnotationAtttributeElement => lAnnotationAtttributeElement);

                    // The cases mirror MatchAnnotationAttributes, but every difference is reported
                    // instead of stopping at the first one.
                    foreach (var lAnnotationAttribute in lModelAnnotationAttributes)
                    {
                        var lAttributeTag = (lAnnotationAttribute.AttrDef.ObjType.Name, lAnnotationAttribute.AttrDef.Name);

                        if (lAttributeTagToAnnotationAttributeElementMap.TryGetValue(lAttributeTag, out var lAnnotationAttributeElement))
                        {
                            // The model is unassigned and the XML supplies a value, so the update
                            // would assign it.
                            if (!lAnnotationAttribute.IsValueAssigned)
                            {
                                lList.Add(new ModelUpdatePreviewResultItem() { Level = 3, IsChange = true, Text = "Attribute value assigned" });
                            }
                            else
                            {
                                var lXmlValue = XmlConvert.AttrValueXm2Md(lAnnotationAttribute.AttrDef.AttrType.ValueType, lAnnotationAttributeElement.InnerText);
                                if (!lAnnotationAttribute.Value.Equals(lXmlValue))
                                {
                                    lList.Add(new ModelUpdatePreviewResultItem() { Level = 3, IsChange = true, Text = "Attribute value changed" });
                                }
                            }
                        }
                        else if (lAnnotationAttribute.IsValueAssigned)
                        {
                            lList.Add(new ModelUpdatePreviewResultItem() { Level = 3, IsChange = true, Text = "Attribute value unassigned" });
                        }
                    }
                }

                // Leftover XML entries would be created by the update.
                foreach (var lXmlAnnotation in lXmlAnnotationList.Skip(lItems.Count))
                {
                    lList.Add(new ModelUpdatePreviewResultItem() { Level = 2, IsChange = true, Text = $"Create annotation of type {lTypeName} for {lTargetType} {lTargetName}" });
                }

                // Leftover model annotations would be destroyed by the update.
                foreach (var lModelAnnotation in lModelAnnotationList.Skip(lItems.Count))
                {
                    lList.Add(new ModelUpdatePreviewResultItem() { Level = 2, IsChange = true, Text = $"Delete annotation of type {lTypeName} assigned to {lTargetType} {lTargetName}" });
                }
            }

            return lList;
        }

        /// <summary>
        /// Produces C# source lines, carried in the preview items' Text, that repeat the update
        /// against a Repository and a pPackage available to the script. Level is used as the
        /// indentation depth, and IsChange is false for braces, blank lines and loop headers.
        /// </summary>
        internal List<ModelUpdatePreviewResultItem> CreateScriptAnnotationUpdate(IPackage pPackage, XmlElement pElement)
        {
            var lList = new List<ModelUpdatePreviewResultItem>();

            // Uses the same string key shape as the preview, so grouping matches the preview's
            // added, removed and shared sets.
            var lModelAnnotations = pPackage.GetAnnotationObjects().Select(pObject => pObject.Cast<IAnnotation>())
                .ToLookup(GetScriptTargetIdentifier);

            // lParseTarget is a local function declared further down; local functions can be used
            // before their declaration.
            var lXmlAnnotations = pElement.SelectNodes("Annotations/Annotation").Cast<XmlElement>()
                .ToLookup(lParseTarget);

            var lAdded = GetLookupKeys(lXmlAnnotations).Except(GetLookupKeys(lModelAnnotations));
            var lRemoved = GetLookupKeys(lModelAnnotations).Except(GetLookupKeys(lXmlAnnotations));
            var lPotentiallyChanged = GetLookupKeys(lModelAnnotations).Intersect(GetLookupKeys(lXmlAnnotations));

            // Incremented before each new declaration, so generated variables get unique names
            // such as newAnnotation1, annotations2 and newAnnotation3 across the whole script.
            int lVariableCounter = 0;

            void _AddLine(Int32 pLevel, Boolean pIsChanged, String pText)
            {
                lList.Add(new ModelUpdatePreviewResultItem() { Level = pLevel, IsChange = pIsChanged, Text = pText });
            }

            // Reads the XML-side key: the annotation type name plus the raw target kind and name.
            ValueTuple<String, ValueTuple<String, String>> lParseTarget(XmlElement pElement)
            {
                return (XmlHelper.GetAttribute(pElement, "Type"), ParseTarget(pElement));
            }

            // Emits a SetTableAttrValues call with a list literal holding one AttrValue array per
            // Row, at the given indentation level. Nothing is emitted when there is no
            // TableAttributes element.
            void _AddTableAttributes(XmlElement pAnnotationElement, String pAnnotationName, Int32 lLevel)
            {
                var lTAttrElement = (XmlElement)pAnnotationElement.SelectSingleNode("TableAttributes");
                if (lTAttrElement == null)
                {
                    return;
                }
                // The doubled braces in the interpolated string produce a single literal brace in
                // the generated code.
                _AddLine(lLevel, true, $"{pAnnotationName}.SetTableAttrValues(new System.Collections.Generic.List<AttrValue[]> {{");

                // Column definitions are kept as name pairs and written into the script; they are
                // not resolved here.
                List<(String, String)> lColumns = lTAttrElement.SelectNodes("Column")
                    .Cast<XmlElement>()
                    .Select(ParseAttribute).ToList();

                foreach (XmlElement lRowElement in lTAttrElement.SelectNodes("Row").Cast<XmlElement>().ToList())
                {
                    _AddLine(lLevel + 1, true, "new AttrValue [] {");
                    List<XmlElement> lRowElements = lRowElement.SelectNodes("Attribute").Cast<XmlElement>().ToList();
                    // Rows must match the column count exactly, as in ParseTableAttributes; a
                    // mismatch is reported through ThrowXmlError1400.
                    if (lRowElements.Count != lColumns.Count)
                    {
                        ExceptionHelper.ThrowXmlError1400(null, "Amount of table columns does not match");
                    }
                    foreach (var (lColumn, lValueElement) in lColumns.Zip(lRowElements, (a, b) => (a, b)))
                    {
                        var (lDeclaringType, lAttrDefName) = lColumn;
                        String lAttrDef = $"Repository.GetObjTypeByName(\"{lDeclaringType}\").GetAttrDefByName(\"{lAttrDefName}\")";
                        // Assignment is decided by XmlConvert.BoolXm2Md, not by bool.TryParse as
                        // in ParseTableAttributes, with "true" as the default text.
                        Boolean lIsValueAssigned = XmlConvert.BoolXm2Md(XmlHelper.GetAttribute(lValueElement, "IsAssigned", "true"));
                        // Assigned cells embed a conversion call with the escaped text; unassigned
                        // cells emit a null value with the flag false.
                        if (lIsValueAssigned)
                        {
                            String lModelValue = ToModelValueScript(lDeclaringType, lAttrDefName, lValueElement.InnerText);
                            _AddLine(lLevel + 2, true, $"new AttrValue({lAttrDef}, {lModelValue}, true),");
                        }
                        else
                        {
                            _AddLine(lLevel + 2, true, "new AttrValue(" + lAttrDef + ", null, false),");
                        }
                    }
                    _AddLine(lLevel + 1, true, "},");
                }
                _AddLine(lLevel, true, "});");
            }

            // Each added XML annotation becomes a CreateAnnotation statement followed by one
            // SetAttrValue statement per XML attribute.
            foreach (var lKey in lAdded)
            {
                var (lTypeName, (lTargetType, lTargetName)) = lKey;

                foreach (var lAnnotation in lXmlAnnotations[lKey])
                {
                    var lAnnotationName = EscapeScriptString(XmlHelper.GetAttribute(lAnnotation, "Name"));
                    var lAnnotationDescription = EscapeScriptString(lAnnotation.SelectSingleNode("Description")?.InnerText ?? "");

                    String lTargetScript = ToObjectScript(lTargetType, lTargetName);

                    // The counter is pre-incremented here and then reused unchanged by the
                    // attribute lines below, which refer to the same variable.
                    _AddLine(3, true, $"IObject newAnnotation{++lVariableCounter} = Repository.GetObjTypeByName(\"{lTypeName}\").CreateAnnotation({lTargetScript}, \"{lAnnotationName}\", \"{lAnnotationDescription}\", pPackage);");

                    // Only attributes present in the XML are emitted, since a newly created
                    // annotation needs nothing cleared.
                    foreach (XmlElement lAnnotationAttribute in lAnnotation.SelectNodes("Attributes/Attribute").Cast<XmlElement>())
                    {
                        var (lDeclaringType, lAttrDefName) = ParseAttribute(lAnnotationAttribute);
                        String lValue = ToModelValueScript(lDeclaringType, lAttrDefName, lAnnotationAttribute.InnerText);
                        _AddLine(3, true, $"newAnnotation{lVariableCounter}.SetAttrValue(\"{lDeclaringType}\", \"{lAttrDefName}\", {lValue});");
                    }
                    _AddTableAttributes(lAnnotation, $"newAnnotation{lVariableCounter}", 3);
                }
            }

            // Removed groups become a loop that destroys every annotation of that type on the
            // target, restricted to pPackage by GetTargetObjectsScript.
            foreach (var lKey in lRemoved)
            {
                var (lTargetType, lTargetName) = lKey.Item2;
                var lAnnotationTypeName = lKey.Item1;
                var lTargetObjectsScript = GetTargetObjectsScript(lTargetType, lTargetName, lAnnotationTypeName);
                _AddLine(3, false, "foreach (IAnnotation annotation in " + lTargetObjectsScript + ")");
                _AddLine(3, false, "{");
                _AddLine(4, true, "annotation.Destroy();");
                _AddLine(3, false, "}");
            }

            // Shared groups fetch the package's annotations into an array at script run time, then
            // address them by index, pairing by position as UpdateAnnotations does.
            foreach (var lKey in lPotentiallyChanged)
            {
                var (lTypeName, (lTargetType, lTargetName)) = lKey;

                _AddLine(3, false, "");

                String lTargetObjectsScript = GetTargetObjectsScript(lTargetType, lTargetName, lTypeName);
                // The array is built when the script runs. Index i in the script refers to
                // position i of that array, not to lModelAnnotationList.
                _AddLine(3, false, $"IAnnotation[] annotations{++lVariableCounter} = {lTargetObjectsScript}.ToArray();");

                List<IAnnotation> lModelAnnotationList = lModelAnnotations[lKey].ToList();
                List<XmlElement> lXmlAnnotationList = lXmlAnnotations[lKey].ToList();

                // With 3 model and 2 XML annotations, lCount is 2: indices 0 and 1 are overwritten
                // and index 2 is destroyed.
                Int32 lCount = Math.Min(lModelAnnotationList.Count, lXmlAnnotationList.Count);

                for (Int32 lAnnotationIndex = 0; lAnnotationIndex < lCount; ++lAnnotationIndex)
                {
                    var lXmlAnnotation = lXmlAnnotationList[lAnnotationIndex];

                    var lXmlName = XmlHelper.GetAttribute(lXmlAnnotation, "Name");
                    _AddLine(3, true, $"annotations{lVariableCounter}[{lAnnotationIndex}].Name = \"{EscapeScriptString(lXmlName)}\";");

                    var lXmlDescription = (lXmlAnnotation.SelectSingleNode("Description")?.InnerText ?? "");
                    _AddLine(3, true, $"annotations{lVariableCounter}[{lAnnotationIndex}].Description = \"{EscapeScriptString(lXmlDescription)}\";");

                    // Keyed by (DeclaringType, AttrDefName), so duplicate attribute elements make
                    // ToDictionary throw.
                    var lAnnotationAttributeMap = (lXmlAnnotationList[lAnnotationIndex]
                        .SelectNodes("Attributes/Attribute").Cast<XmlElement>().ToDictionary(ParseAttribute));

                    // Every non-table definition of the type gets a statement, so attributes
                    // missing from the XML are explicitly cleared, as in UpdateAnnotations.
                    foreach (var lObjAttrDef in Repository.GetObjTypeByName(lTypeName).GetAttrDefs(true).Where(a => a.StorageType != AttrStorageType.Table))
                    {
                        var lTypeName2 = lObjAttrDef.ObjType.Name;
                        var lAttrDefName = lObjAttrDef.Name;
                        if (lAnnotationAttributeMap.TryGetValue((lTypeName2, lAttrDefName), out var lAnnotationAttributeElement))
                        {
                            String lModelValue = ToModelValueScript(lTypeName2, lAttrDefName, lAnnotationAttributeElement.InnerText);
                            _AddLine(3, true, $"annotations{lVariableCounter}[{lAnnotationIndex}].SetAttrValue(\"{lTypeName2}\", \"{lAttrDefName}\", {lModelValue});");
                        }
                        else
                        {
                            // A null value in the script stands for clearing the attribute.
                            _AddLine(3, true, $"annotations{lVariableCounter}[{lAnnotationIndex}].SetAttrValue(\"{lTypeName2}\", \"{lAttrDefName}\", null);");
                        }
                    }

                    // Without a TableAttributes element, an empty list is emitted to clear
                    // existing table rows, matching UpdateAnnotations.
                    if (lXmlAnnotation.SelectSingleNode("TableAttributes") == null)
                    {
                        _AddLine(3, true, $"annotations{lVariableCounter}[{lAnnotationIndex}].SetTableAttrValues(new System.Collections.Generic.List<AttrValue[]>());");
                    }
                    _AddTableAttributes(lXmlAnnotation, $"annotations{lVariableCounter}[{lAnnotationIndex}]", 3);
                }

                // Leftover model positions are destroyed by index within the same script array.
                for (Int32 lAnnotationIndex = lCount; lAnnotationIndex < lModelAnnotationList.Count; ++lAnnotationIndex)
                {
                    _AddLine(3, true, $"annotations{lVariableCounter}[{lAnnotationIndex}].Destroy();");
                }

                // Leftover XML entries are created with fresh variable names, exactly like the
                // added-key branch.
                for (Int32 lAnnotationIndex = lCount; lAnnotationIndex < lXmlAnnotationList.Count; ++lAnnotationIndex)
                {
                    var lXmlAnnotation = lXmlAnnotationList[lAnnotationIndex];
                    var lAnnotationName = EscapeScriptString(XmlHelper.GetAttribute(lXmlAnnotation, "Name"));
                    var lAnnotationDescription = EscapeScriptString(lXmlAnnotation.SelectSingleNode("Description")?.InnerText ?? "");

                    String lTargetScript = ToObjectScript(lTargetType, lTargetName);

                    _AddLine(3, true, $"IObject newAnnotation{++lVariableCounter} = Repository.GetObjTypeByName(\"{lTypeName}\").CreateAnnotation({lTargetScript}, \"{lAnnotationName}\", \"{lAnnotationDescription}\", pPackage);");

                    foreach (var lAnnotationAttribute in lXmlAnnotation.SelectNodes("Attributes/Attribute").Cast<XmlElement>())
                    {
                        var (lDeclaringType, lAttrDefName) = ParseAttribute(lAnnotationAttribute);
                        String lValue = ToModelValueScript(lDeclaringType, lAttrDefName, lAnnotationAttribute.InnerText);
                        _AddLine(3, true, $"newAnnotation{lVariableCounter}.SetAttrValue(\"{lDeclaringType}\", \"{lAttrDefName}\", {lValue});");
                    }
                    _AddTableAttributes(lXmlAnnotation, $"newAnnotation{lVariableCounter}", 3);
                }
            }

            return lList;
        }

        /// <summary>
        /// Key for UpdateAnnotations: the type name plus the resolved target object, so building it
        /// needs the repository.
        /// </summary>
        private ValueTuple<String, IAnnotationTarget> ParseAnnotationKey(XmlElement pElement)
        {
            return (XmlHelper.GetAttribute(pElement, "Type"), ParseAnnotationTarget(pElement));
        }

        /// <summary>
        /// Returns the group keys of a lookup. Lookup keys are distinct, so the results can be used
        /// directly as sets.
        /// </summary>
        internal static IEnumerable<TKey> Keys<TKey, TModel>(ILookup<TKey, TModel> pLookup) => pLookup.Select(pGroup => pGroup.Key);

        /// <summary>
        /// Same key enumeration as Keys, used by the preview builder.
        /// </summary>
        internal static IEnumerable<TKey> GetKeys<TKey, TModel>(ILookup<TKey, TModel> pLookup) => pLookup.Select(pGroup => pGroup.Key);

        /// <summary>
        /// Key for the preview: the type name plus the raw TargetType and Target strings, with no
        /// repository lookup.
        /// </summary>
        private ValueTuple<String, ValueTuple<String, String>> GetTargetDetailsFromElement(XmlElement pElement)
        {
            return (XmlHelper.GetAttribute(pElement, "Type"), ParseTarget(pElement));
        }

        /// <summary>
        /// Rebuilds the XML-style string key from a model annotation, for example ("Note",
        /// ("ObjAttrDef", "Person,Age")) for an annotation of type Note on attribute Age of Person.
        /// </summary>
        internal static ValueTuple<String, ValueTuple<String, String>> GetTargetIdentifier(IAnnotation pAnnotation)
        {
            String lTypeName = pAnnotation.ObjType.Name;
            ValueTuple<String, String> lTarget;
            // Cases are tried in order, so a target that matches several listed interfaces takes
            // the first matching case.
            switch (pAnnotation.AnnotationTarget)
            {
                case IPackage p: lTarget = ("Package", p.Name); break;
                case IAttrType a: lTarget = ("AttrType", a.Name); break;
                case IObjType o: lTarget = ("ObjType", o.Name); break;
                case IRelType r: lTarget = ("RelType", r.Name); break;
                case IAttrDef a: lTarget = ("ObjAttrDef", a.ObjType.Name + "," + a.Name); break;
                case IRelAttrDef r: lTarget = ("RelAttrDef", r.RelType.Name + "," + r.Name); break;
                // The default assignment is there for definite assignment of lTarget after the
                // helper call.
                default: ExceptionHelper.ThrowXmlError1400(null, $"Unsupported annotation target of type {pAnnotation.AnnotationTarget.GetType()}"); lTarget = default; break;
            }
            return (lTypeName, lTarget);
        }

        /// <summary>
        /// Builds the same key shape and values as GetTargetIdentifier; it is the one used by the
        /// script generator.
        /// </summary>
        internal static ValueTuple<String, ValueTuple<String, String>> GetScriptTargetIdentifier(IAnnotation pAnnotation)
        {
            String lTypeName = pAnnotation.ObjType.Name;
            ValueTuple<String, String> lTarget;
            switch (pAnnotation.AnnotationTarget)
            {
                case IPackage p: lTarget = ("Package", p.Name); break;
                case IAttrType a: lTarget = ("AttrType", a.Name); break;
                case IObjType o: lTarget = ("ObjType", o.Name); break;
                case IRelType r: lTarget = ("RelType", r.Name); break;
                case IAttrDef a: lTarget = ("ObjAttrDef", a.ObjType.Name + "," + a.Name); break;
                case IRelAttrDef r: lTarget = ("RelAttrDef", r.RelType.Name + "," + r.Name); break;
                default: ExceptionHelper.ThrowXmlError1400(null, $"Unsupported annotation target of type {pAnnotation.AnnotationTarget.GetType()}"); lTarget = default; break;
            }
            return (lTypeName, lTarget);
        }

        /// <summary>
        /// Returns C# expression text that fetches a target object from Repository when the script
        /// runs. Attribute definition targets are split and validated exactly as in
        /// ParseAnnotationTarget.
        /// </summary>
        internal static String ToObjectScript(string pType, string pName)
        {
            String lScript;
            switch (pType)
            {
                case "Package":
                    lScript = "Repository.GetPackageByName (\"" + pName + "\")";
                    break;
                case "ObjType":
                    lScript = "Repository.GetObjTypeByName (\"" + pName + "\")";
                    break;
                case "RelType":
                    lScript = "Repository.GetRelTypeByName (\"" + pName + "\")";
                    break;
                case "AttrType":
                    lScript = "Repository.GetAttrTypeByName(\"" + pName + "\")";
                    break;
                case "ObjAttrDef":
                    {
                        // "Person, Age" produces
                        // Repository.GetObjTypeByName("Person").GetAttrDefByName("Age") after
                        // splitting and trimming.
                        String[] lTargetNameParts = pName.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries)
                            .Select(pTargetNamePart => pTargetNamePart.Trim()).ToArray();

                        // Validation happens while the script is generated, so a malformed name is
                        // reported before any script runs.
                        if (lTargetNameParts.Length != 2)
                        {
                            ExceptionHelper.ThrowXmlError1400(null, "Invalid ObjAttrDef target name.");
                        }

                        lScript = $"Repository.GetObjTypeByName(\"{lTargetNameParts[0]}\").GetAttrDefByName(\"{lTargetNameParts[1]}\")";
                        break;
                    }

                case "RelAttrDef":
                    {
                        String[] lTargetNameParts = pName.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries)
                            .Select(pTargetNamePart => pTargetNamePart.Trim()).ToArray();

                        if (lTargetNameParts.Length != 2)
                        {
                            ExceptionHelper.ThrowXmlError1400(null, "Invalid RelAttrDef target name.");
                        }

                        lScript = $"Repository.GetRelTypeByName(\"{lTargetNameParts[0]}\").GetAttrDefByName(\"{lTargetNameParts[1]}\")";
                        break;
                    }

                default:
                    throw ExceptionHelper.CreateXmlError1400(null, "Invalid annotation target type [" + pType + "].");
            }
            return lScript;
        }

        /// <summary>
        /// Reads an element's DeclaringType and AttrDefName as a name pair, used both as a
        /// dictionary key and for script text.
        /// </summary>
        internal static ValueTuple<String, String> ParseAttribute(XmlElement pElement)
        {
            return (XmlHelper.GetAttribute(pElement, "DeclaringType"), XmlHelper.GetAttribute(pElement, "AttrDefName"));
        }

        /// <summary>
        /// Returns expression text that converts the escaped XML text to the attribute's value type
        /// when the script runs, looking the definition up by name.
        /// </summary>
        internal static String ToModelValueScript(String pDeclaringType, String pAttrDefName, String pInnerText)
        {
            return $"XmlAttrValueConvert.ToModelAttrValue(Repository.GetObjTypeByName(\"{pDeclaringType}\").GetAttrDefByName(\"{pAttrDefName}\").AttrType.ValueType, \"{EscapeScriptString(pInnerText)}\")";
        }

        internal static String EscapeScriptString(String pText)
        {
            var lBuilder = new System.Text.StringBuilder();
            foreach (Char lChar in pText)
            {
                switch (lChar)
                {
                    case '\\': lBuilder.Append("\\\\"); break;
                    case '"': lBuilder.Append("\\\""); break;
                    default:
                        // U+2028 and U+2029 are not control characters but still end a line in C#
                        // source, so they are escaped too.
                        if (Char.IsControl(lChar) || lChar == '\u2028' || lChar == '\u2029')
                        {
                            lBuilder.Append("\\u").Append(((Int32)lChar).ToString("x4"));
                        }
                        else
                        {
                            lBuilder.Append(lChar);
                        }
                        break;
                }
            }
            return lBuilder.ToString();
        }

        /// <summary>
        /// Returns expression text for the target's annotations of the given type name, filtered by
        /// Id to those belonging to the script's pPackage.
        /// </summary>
        internal static String GetTargetObjectsScript(String pTypeName, String pName, string pAnnotationName)
        {
            return ToObjectScript(pTypeName, pName) + ".GetAnnotations<IAnnotation>(\"" + pAnnotationName + "\").Where(a => a.Package.Id == pPackage.Id)";
        }

        /// <summary>
        /// Same key enumeration as Keys, used by the script generator.
        /// </summary>
        internal static IEnumerable<TKey> GetLookupKeys<TKey, TModel>(ILookup<TKey, TModel> pLookup) => pLookup.Select(pGroup => pGroup.Key);
    }
}
