/*
 * Builds an in-memory CModelCache from the model tables of an IDatabase, then adds annotations
 * read from the database and, when the file exists, from annotations.xml. BuildCache loads records
 * in dependency order: packages, attribute types with their enum values, object types,
 * inheritance, object attribute definitions, relationship types, their attribute definitions and
 * roles. Each later step resolves ids through the by-id dictionaries that earlier steps filled.
 * Entities are indexed by id and mostly by name, and each relation is linked from both ends. The
 * two annotation builders run last because an annotation can target any kind of entity. Dump
 * prints a finished cache.
 */
namespace RaltaDor.IceNet.CoreImpl.Model.Database
{
    using System;
    using System.Linq;
    using RaltaDor.IceNet.Core.Runtime;
    using RaltaDor.IceNet.Core.Model;
    using RaltaDor.IceNet.CoreImpl.Base;
    using RaltaDor.IceNet.CoreImpl.Utils;

    /// <summary>
    /// Holds no state besides the shared logger, so each BuildCache call fills its own new cache
    /// and separate calls never share entities.
    /// </summary>
    public static class ModelCacheBuilder
    {
        #region Fields
        // Logger
        private static readonly ILogger Log = qwqhmi.semqkr("ic.md.rt");
        #endregion

        #region Methods
        /// <summary>
        /// Returns a fully linked cache or fails as a whole. Any exception from the loading steps
        /// is caught and passed to IceNetException.ThrowLogicError with the original message
        /// appended, so a missing foreign key surfaces as a model-cache failure and not as a bare
        /// KeyNotFoundException. The step order below is load-bearing: moving a block ahead of the
        /// one that fills the dictionary it reads makes every lookup of that kind fail.
        /// </summary>
        public static CModelCache BuildCache(RaltaDor.IceNet.Core.Database.Implementation.IDatabase pDatabase)
        {
            Log.Info("** CModelCacheBuilder.BuildCache(...)...");
            // Created before the try so the same instance is filled step by step and returned at
            // the end.
            var cache = new CModelCache();
            try
            {
                Log.Info("Building packages...");

                // Load...
                RaltaDor.IceNet.Core.Database.Implementation.PackageRecord[] packageRecords;
                // Packages come first because attribute types, object types, relationship types
                // and database annotations all resolve their PackageId through PackagesById.
                pDatabase.PackageGetList(out packageRecords);
                foreach (var packageRecord in packageRecords)
                {
                    var package = new CModelCache.Package()
                    {
                        Id = packageRecord.Id,
                        Name = packageRecord.Name,
                        DisplayName = packageRecord.DisplayName,
                        Description = packageRecord.Description,
                        Version = packageRecord.Version,
                    };

                    // Add to model
                    cache.PackagesById[package.Id] = package;
                    // Indexer assignment means a repeated id or name silently replaces the earlier
                    // package, so the by-name map keeps the last record with a given name.
                    cache.PackagesByName[package.Name] = package;
                }
                // Counts distinct ids in the dictionary, so duplicates in the records are counted
                // once here, unlike the relation counts below, which count records.
                Log.Info("..." + cache.PackagesById.Count.ToString() + " items done.");

                RaltaDor.IceNet.Core.Database.Implementation.PackageDependencyRecord[] dependencyRecords;
                pDatabase.PackageDependenciesGetlist(out dependencyRecords);
                foreach (var dependencyRecord in dependencyRecords)
                {
                    var sourceId = dependencyRecord.DependencySourceId;
                    var targetId = dependencyRecord.DependencyTargetId;
                    // Both ends must already be loaded packages; an unknown source or target id
                    // throws KeyNotFoundException, which the catch below converts into a build
                    // failure.
                    cache.PackagesById[sourceId].Dependencies.Add(cache.PackagesById[targetId]);
                    // The reverse link is kept alongside the forward one so callers can walk
                    // dependents without scanning every package.
                    cache.PackagesById[targetId].Dependents.Add(cache.PackagesById[sourceId]);
                }
                Log.Info("..." + dependencyRecords.Length.ToString() + " dependency relations done.");

                Log.Info("Building attribute types...");

                // Load...
                RaltaDor.IceNet.Core.Database.Implementation.AttrTypeRecord[] attrTypeRecords;
                pDatabase.AttrTypeGetList(out attrTypeRecords);

                RaltaDor.IceNet.Core.Database.Implementation.EnumValueRecord[] enumValueRecords;
                // The grouping loop below relies on these records arriving with all values of one
                // attribute type next to each other, in the order the values should keep.
                pDatabase.EnumValueGetlistOrdered(out enumValueRecords);

                // Maps an attribute type id to its enum values in record order; filled once and
                // read only by the attribute-type loop.
                var enumValuesByAttrType = new System.Collections.Generic.Dictionary<string, string[]>();
                if (enumValueRecords.Length > 0)
                {
                    var currentAttrTypeId = enumValueRecords[0].AttrTypeId;
                    var currentValues = new System.Collections.Generic.List<string>();
                    // Runs one step past the last record so the final group is flushed without a
                    // separate step after the loop. Trace for (A,x),(A,y),(B,z): steps 0 and 1
                    // collect x and y; at step 2 the id changes, so A gets [x,y] and z starts B;
                    // at step 3 index equals Length, so B gets [z] and nothing more is read.
                    for (var index = 0; index < enumValueRecords.Length + 1; ++index)
                    {
                        // A change of id, or the end of the records, closes the current group. If
                        // one id appears in two separate runs, the later run overwrites the
                        // earlier one.
                        if (index == enumValueRecords.Length || enumValueRecords[index].AttrTypeId != currentAttrTypeId)
                        {
                            // ToArray takes a copy, which is why clearing the shared list on the
                            // next line does not empty the stored array.
                            enumValuesByAttrType[currentAttrTypeId] = currentValues.ToArray();
                            currentValues.Clear();

                            if (index != enumValueRecords.Length)
                                currentAttrTypeId = enumValueRecords[index].AttrTypeId;
                        }

                        // Guards the read, because the extra final step has no record at that
                        // index.
                        if (index != enumValueRecords.Length)
                            currentValues.Add(enumValueRecords[index].EnumValue);
                    }
                }

                foreach (var attrTypeRecord in attrTypeRecords)
                {
                    var attrType = new CModelCache.AttrType()
                    {
                        Id = attrTypeRecord.Id,
                        Name = attrTypeRecord.Name,
                        DisplayName = attrTypeRecord.DisplayName,
                        Description = attrTypeRecord.Description,
                        ValueType = attrTypeRecord.ValueType,
                        Uom = attrTypeRecord.Uom,
                        RangeSpec = attrTypeRecord.RangeSpec,
                        Package = cache.PackagesById[attrTypeRecord.PackageId],
                    };
                    // Only Enum-typed attributes receive a value list; an Enum type with no value
                    // records gets null, and other types keep whatever EnumValues defaults to.
                    if (attrType.ValueType == AttrValueType.Enum)
                    {
                        attrType.EnumValues = (enumValuesByAttrType.TryGetValue(attrTypeRecord.Id, out var enumValues) ? enumValues : null);
                    }

                    // Add to model
                    cache.AttrTypesById[attrType.Id] = attrType;
                    cache.AttrTypesByName[attrType.Name] = attrType;
                    // Also registered under its owning package, keyed by id, so per-package
                    // enumeration such as Dump sees it.
                    attrType.Package.AttrTypes[attrType.Id] = attrType;
                }
                Log.Info("..." + cache.AttrTypesById.Count.ToString() + " items done.");

                Log.Info("Building object types...");

                // Load...
                RaltaDor.IceNet.Core.Database.Implementation.ObjTypeRecord[] objTypeRecords;
                pDatabase.ObjTypeGetList(RaltaDor.IceNet.Core.Database.Implementation.ObjTypeRole.All, "", out objTypeRecords);
                foreach (var objTypeRecord in objTypeRecords)
                {
                    var objType = new CModelCache.ObjType()
                    {
                        Id = objTypeRecord.Id,
                        Name = objTypeRecord.Name,
                        DisplayName = objTypeRecord.DisplayName,
                        Description = objTypeRecord.Description,
                        IsAbstract = objTypeRecord.IsAbstract,
                        IsBulk = objTypeRecord.IsBulk,
                        IsExtended = objTypeRecord.IsExtended,
                        Package = cache.PackagesById[objTypeRecord.PackageId],
                    };

                    // Add to model
                    cache.ObjTypesById[objType.Id] = objType;
                    cache.ObjTypesByName[objType.Name] = objType;
                    // Registered under its package by id, which is what Dump iterates.
                    objType.Package.ObjTypes[objType.Id] = objType;
                }
                Log.Info("..." + cache.ObjTypesById.Count.ToString() + " items done.");

                RaltaDor.IceNet.Core.Database.Implementation.InheritRecord[] inheritRecords;
                pDatabase.InheritGetlist(RaltaDor.IceNet.Core.Database.Implementation.ObjTypeRole.Super, out inheritRecords);
                foreach (var inheritRecord in inheritRecords)
                {
                    var supertypeId = inheritRecord.SupertypeId;
                    var subtypeId = inheritRecord.SubtypeId;
                    // Both types must have been loaded by the loop above; the link is stored on
                    // the subtype and, on the next line, mirrored on the supertype.
                    cache.ObjTypesById[subtypeId].Supertypes.Add(cache.ObjTypesById[supertypeId]);
                    cache.ObjTypesById[supertypeId].Subtypes.Add(cache.ObjTypesById[subtypeId]);
                }
                // Reports the number of records read, not the number of distinct links.
                Log.Info("..." + inheritRecords.Length.ToString() + " inheritance relations done.");

                RaltaDor.IceNet.Core.Database.Implementation.ObjAttrDefRecord[] objAttrDefRecords;
                pDatabase.ObjTypeGetAttrDefs("", out objAttrDefRecords);
                // Requires both the attribute types and the object types to be loaded, so this
                // block cannot move above either loop.
                foreach (var objAttrDefRecord in objAttrDefRecords)
                {
                    var objAttrDef = new CModelCache.ObjAttrDef()
                    {
                        Id = objAttrDefRecord.Id,
                        Name = objAttrDefRecord.Name,
                        DisplayName = objAttrDefRecord.DisplayName,
                        Description = objAttrDefRecord.Description,
                        StorageType = objAttrDefRecord.StorageType,
                        IsIndexed = objAttrDefRecord.IsIndexed,
                        AttrType = cache.AttrTypesById[objAttrDefRecord.AttrTypeId],
                        ObjType = cache.ObjTypesById[objAttrDefRecord.ObjTypeId],
                    };
                    // Only the declaring type's own list receives the definition; supertypes and
                    // subtypes are not touched, so lookups by name on a type see only its own
                    // attributes.
                    objAttrDef.ObjType.AttrDefs.Add(objAttrDef);

                    // Add to model
                    cache.ObjAttrDefsById[objAttrDef.Id] = objAttrDef;
                }
                Log.Info("..." + objAttrDefRecords.Length.ToString() + " attribute definitions done.");

                Log.Info("Building relationship types...");

                RaltaDor.IceNet.Core.Database.Implementation.RelTypeRecord[] relTypeRecords;
                // Relationship types need packages only, but must precede their attribute
                // definitions, their roles and any annotation that targets them.
                pDatabase.RelTypeGetList(out relTypeRecords);
                foreach (var relTypeRecord in relTypeRecords)
                {
                    var relType = new CModelCache.RelType()
                    {
                        Id = relTypeRecord.Id,
                        Name = relTypeRecord.Name,
                        DisplayName = relTypeRecord.DisplayName,
                        Description = relTypeRecord.Description,
                        DescriptionFrom = relTypeRecord.DescriptionFrom,
                        DescriptionTo = relTypeRecord.DescriptionTo,
                        CardinalityFrom = relTypeRecord.CardinalityFrom,
                        CardinalityTo = relTypeRecord.CardinalityTo,
                        IsOrderedFrom = relTypeRecord.IsOrderedFrom,
                        IsOrderedTo = relTypeRecord.IsOrderedTo,
                        IsExtended = relTypeRecord.IsExtended,
                        Package = cache.PackagesById[relTypeRecord.PackageId],
                    };

                    // Add to model
                    cache.RelTypesById[relType.Id] = relType;
                    cache.RelTypesByName[relType.Name] = relType;
                    // Registered under its package by id for per-package enumeration.
                    relType.Package.RelTypes[relType.Id] = relType;
                }
                Log.Info("..." + cache.RelTypesById.Count.ToString() + " items done.");

                RaltaDor.IceNet.Core.Database.Implementation.RelAttrDefRecord[] relAttrDefRecords;
                // Requires relationship types and attribute types to be loaded already.
                pDatabase.RelTypeGetAttrDefs("", out relAttrDefRecords);
                foreach (var relAttrDefRecord in relAttrDefRecords)
                {
                    var relAttrDef = new CModelCache.RelAttrDef()
                    {
                        Id = relAttrDefRecord.Id,
                        Name = relAttrDefRecord.Name,
                        DisplayName = relAttrDefRecord.DisplayName,
                        Description = relAttrDefRecord.Description,
                        StorageType = relAttrDefRecord.StorageType,
                        IsIndexed = relAttrDefRecord.IsIndexed,
                        AttrType = cache.AttrTypesById[relAttrDefRecord.AttrTypeId],
                        RelType = cache.RelTypesById[relAttrDefRecord.RelTypeId],
                    };
                    // Appended to the relationship type's list, which is what the XML annotation
                    // step searches by name for RelAttrDef targets.
                    relAttrDef.RelType.AttrDefs.Add(relAttrDef);

                    // Add to model
                    cache.RelAttrDefsById[relAttrDef.Id] = relAttrDef;
                }
                Log.Info("..." + relAttrDefRecords.Length.ToString() + " attribute definitions done.");

                RaltaDor.IceNet.Core.Database.Implementation.ArcTypeRecord[] roleRecords;
                // Each role record joins one object type to one relationship type, so both must be
                // loaded already.
                pDatabase.RolesGetlist(out roleRecords);
                foreach (var roleRecord in roleRecords)
                {
                    var objType = cache.ObjTypesById[roleRecord.ObjTypeId];
                    var relType = cache.RelTypesById[roleRecord.RelTypeId];
                    // From puts the relationship in the object type's forward list; every other
                    // Direction value is treated as the To side and goes to the reverse list.
                    if (roleRecord.Direction == RaltaDor.IceNet.Core.Model.Direction.From)
                    {
                        objType.RelTypesForward.Add(relType);
                        relType.ObjTypesFrom.Add(objType);
                    }
                    else
                    {
                        objType.RelTypesReverse.Add(relType);
                        relType.ObjTypesTo.Add(objType);
                    }
                }
                Log.Info("..." + roleRecords.Length.ToString() + " roles done.");

                Log.Info("Building annotations from database...");
                // Runs after all entity kinds are loaded, because an annotation can target any of
                // them.
                BuildAnnotationsFromDatabase(pDatabase, cache);

                Log.Info("Building annotations from XML...");
                // The XML step is optional: without the file the cache holds only the database
                // annotations.
                var annotationsPath = PathUtils.GetAbsolutePath("annotations.xml");

                if (System.IO.File.Exists(annotationsPath))
                {
                    var xmlDoc = new System.Xml.XmlDocument();
                    xmlDoc.Load(annotationsPath);

                    // Runs after the database annotations, so XML entries can target any entity
                    // loaded from the database, and packages created here exist only in this
                    // cache.
                    BuildAnnotationsFromXml(cache, xmlDoc);
                }

                Log.Info("...annotations done.");
            }
            catch (Exception ex)
            {
                // The message keeps the inner exception text so the log shows which step failed.
                IceNetException.ThrowLogicError(ex, "Building model cache failed: " + ex.Message);
            }

            return cache;
        }

        /// <summary>
        /// Builds one Annotation per database record, attaching its attribute values, table content
        /// and bulk content by the annotation's ObjId, then links it to its target and to its
        /// owning package. Needs the cache to already hold every entity an annotation can
        /// reference.
        /// </summary>
        private static void BuildAnnotationsFromDatabase(RaltaDor.IceNet.Core.Database.Implementation.IDatabase pDatabase, CModelCache pCache)
        {
            RaltaDor.IceNet.Core.Database.Implementation.AnnotationRecord[] annotationRecords;
            pDatabase.AnnotationGetList(null, true, RaltaDor.IceNet.Core.Database.Implementation.AnnotationTargetType.Package, null, null, out annotationRecords);

            RaltaDor.IceNet.Core.Database.Implementation.AnnotationAttrValueRecord[] attrValueRecords;
            RaltaDor.IceNet.Core.Database.Implementation.AnnotationTableAttrValueRecord[] tableAttrValueRecords;
            RaltaDor.IceNet.Core.Database.Implementation.AnnotationBulkAttrValueRecord[] bulkAttrValueRecords;
            // All annotation attribute values are fetched in one call and grouped by ObjId below,
            // not queried once per annotation.
            pDatabase.AnnotationsGetAllAttrValues(out attrValueRecords, out tableAttrValueRecords, out bulkAttrValueRecords);

            // A lookup allows many values per ObjId, and indexing it with an id that has no values
            // yields an empty sequence, so such annotations get an empty AttrValues list rather
            // than an error.
            var attrValuesByObjId = attrValueRecords.ToLookup(
                v => v.ObjId,
                v =>
                {
                    // Every stored value must belong to a known object attribute definition; an
                    // unknown id is reported by id.
                    if (!pCache.ObjAttrDefsById.TryGetValue(v.AttrDefId, out CModelCache.ObjAttrDef attrDef))
                    {
                        IceNetException.ThrowObjAttrDefNotFoundById(null, v.AttrDefId);
                    }
                    object value;

                    if (attrDef.AttrType.ValueType == AttrValueType.Bool)
                    {
                        // Bool values are stored as integers: 0 becomes false and any other number
                        // true. The unboxing cast needs a boxed long, and any other boxed type
                        // throws InvalidCastException.
                        value = (long)v.AttrValue != 0;
                    }
                    else
                    {
                        value = v.AttrValue;
                    }

                    return new CModelCache.ObjInstAttrValue() { AttrDef = attrDef, Value = value };
                });

            // ToDictionary allows one table blob per ObjId; a duplicate ObjId throws
            // ArgumentException and stops the build.
            var tableContentByObjId = tableAttrValueRecords.ToDictionary(
                v => v.ObjId,
                v => v.ByteContent);

            var bulkContentByObjId = bulkAttrValueRecords.ToDictionary(
                v => v.ObjId,
                v => v.ByteContent);

            foreach (var annotationRecord in annotationRecords)
            {
                // The annotation's type must be a loaded object type, and its owning package a
                // loaded package.
                if (!pCache.ObjTypesById.TryGetValue(annotationRecord.TypeId, out CModelCache.ObjType annotationType))
                {
                    IceNetException.ThrowObjTypeNotFoundById(null, annotationRecord.TypeId);
                }
                if (!pCache.PackagesById.TryGetValue(annotationRecord.PackageId, out CModelCache.Package package))
                {
                    IceNetException.ThrowPackageNotFoundById(null, annotationRecord.PackageId);
                }

                var annotation = new CModelCache.Annotation()
                {
                    Id = annotationRecord.ObjId,
                    Name = annotationRecord.Name,
                    Description = annotationRecord.Description,
                    Type = annotationType,
                    Package = package,
                    AttrValues = attrValuesByObjId[annotationRecord.ObjId].ToList(),
                    TableAttrContent = tableContentByObjId.TryGetValue(annotationRecord.ObjId, out byte[] tableContent) ? tableContent : null,
                    BulkAttrContent = bulkContentByObjId.TryGetValue(annotationRecord.ObjId, out byte[] bulkContent) ? bulkContent : null,
                };

                // Add to model
                AttachToTarget(annotation, annotationRecord.TargetType, annotationRecord.TargetId);
                package.OwnedAnnotations.Add(annotation);
                pCache.AnnotationsById.Add(annotation.Id, annotation);
            }

            // Local function that checks the target id against the dictionary for its kind, then
            // sets the annotation's Target and adds the annotation to that entity's Annotations.
            // Each case returns straight away after linking.
            void AttachToTarget(CModelCache.Annotation pAnnotation, RaltaDor.IceNet.Core.Database.Implementation.AnnotationTargetType pTargetType, string pTargetId)
            {
                switch (pTargetType)
                {
                    case RaltaDor.IceNet.Core.Database.Implementation.AnnotationTargetType.Package:
                        if (!pCache.PackagesById.TryGetValue(pTargetId, out CModelCache.Package targetPackage))
                        {
                            IceNetException.ThrowPackageNotFoundById(null, pTargetId);
                        }
                        pAnnotation.Target = targetPackage;
                        targetPackage.Annotations.Add(pAnnotation);
                        return;
                    case RaltaDor.IceNet.Core.Database.Implementation.AnnotationTargetType.AttrType:
                        if (!pCache.AttrTypesById.TryGetValue(pTargetId, out CModelCache.AttrType targetAttrType))
                        {
                            IceNetException.ThrowAttrTypeNotFoundById(null, pTargetId);
                        }
                        pAnnotation.Target = targetAttrType;
                        targetAttrType.Annotations.Add(pAnnotation);
                        return;
                    case RaltaDor.IceNet.Core.Database.Implementation.AnnotationTargetType.ObjType:
                        if (!pCache.ObjTypesById.TryGetValue(pTargetId, out CModelCache.ObjType targetObjType))
                        {
                            IceNetException.ThrowObjTypeNotFoundById(null, pTargetId);
                        }
                        pAnnotation.Target = targetObjType;
                        targetObjType.Annotations.Add(pAnnotation);
                        return;
                    case RaltaDor.IceNet.Core.Database.Implementation.AnnotationTargetType.RelType:
                        if (!pCache.RelTypesById.TryGetValue(pTargetId, out CModelCache.RelType targetRelType))
                        {
                            IceNetException.ThrowRelTypeNotFoundById(null, pTargetId);
                        }
                        pAnnotation.Target = targetRelType;
                        targetRelType.Annotations.Add(pAnnotation);
                        return;
                    case RaltaDor.IceNet.Core.Database.Implementation.AnnotationTargetType.ObjAttrDef:
                        if (!pCache.ObjAttrDefsById.TryGetValue(pTargetId, out CModelCache.ObjAttrDef targetObjAttrDef))
                        {
                            IceNetException.ThrowObjAttrDefNotFoundById(null, pTargetId);
                        }
                        pAnnotation.Target = targetObjAttrDef;
                        targetObjAttrDef.Annotations.Add(pAnnotation);
                        return;
                    case RaltaDor.IceNet.Core.Database.Implementation.AnnotationTargetType.RelAttrDef:
                        if (!pCache.RelAttrDefsById.TryGetValue(pTargetId, out CModelCache.RelAttrDef targetRelAttrDef))
                        {
                            IceNetException.ThrowRelAttrDefNotFoundById(null, pTargetId);
                        }
                        pAnnotation.Target = targetRelAttrDef;
                        targetRelAttrDef.Annotations.Add(pAnnotation);
                        return;
                    default:
                        // Reached by any target type without a case above, such as values added to
                        // the enum later.
                        IceNetException.ThrowLogicError(null, $"Invalid annotation target type {pTargetType}.");
                        return;
                }
            }
        }

        /// <summary>
        /// Reads Package elements under D5/Model and, for each Annotation in them, resolves the
        /// type, attribute definitions and target by name rather than by id. Ids for new packages
        /// and annotations come from fresh GUIDs, so running it twice on one cache adds every
        /// annotation twice.
        /// </summary>
        private static void BuildAnnotationsFromXml(CModelCache pCache, System.Xml.XmlDocument pXmlDoc)
        {
            foreach (System.Xml.XmlElement packageElement in pXmlDoc.SelectNodes("D5/Model/Package"))
            {
                var packageName = packageElement.GetAttribute("Name");
                // An unknown package name creates a new package; a known name reuses the existing
                // package, and then the element's DisplayName, Description and Version are
                // ignored.
                if (!pCache.PackagesByName.TryGetValue(packageName, out CModelCache.Package package))
                {
                    // Create new package...
                    var newPackage = new CModelCache.Package()
                    {
                        Id = Guid.NewGuid().ToString(),
                        Name = packageName,
                        DisplayName = packageElement.GetAttribute("DisplayName"),
                        Description = (packageElement["Description"]?.InnerText ?? ""),
                        Version = packageElement.GetAttribute("Version"),
                    };
                    package = newPackage;
                    // Only added to the two package dictionaries; it starts with no types, so it
                    // can own annotations but nothing in the database links to it.
                    pCache.PackagesById[package.Id] = newPackage;
                    pCache.PackagesByName[package.Name] = newPackage;
                }
                foreach (System.Xml.XmlElement annotationElement in packageElement.SelectNodes("Annotations/Annotation"))
                {
                    var targetType = annotationElement.GetAttribute("TargetType");
                    var targetName = annotationElement.GetAttribute("Target");
                    var typeName = annotationElement.GetAttribute("Type");
                    var name = annotationElement.GetAttribute("Name");
                    // Description is optional and defaults to an empty string; the other fields
                    // are the element's XML attributes, as the model export writes them.
                    var description = (annotationElement.SelectSingleNode("Description") as System.Xml.XmlElement)?.InnerText ?? "";

                    // The type name must match an object type name exactly, because ObjTypesByName
                    // is searched with the raw attribute text.
                    Log.DebugFormat("    Annotation [Type={0}] for [TargetType={1}] [TargetName={2}]...", typeName, targetType, targetName);

                    if (!pCache.ObjTypesByName.TryGetValue(typeName, out CModelCache.ObjType annotationType))
                    {
                        IceNetException.ThrowObjTypeNotFoundByName(null, typeName);
                    }
                    var annotation = new CModelCache.Annotation()
                    {
                        Id = "a_" + Guid.NewGuid().ToString(),
                        Name = name,
                        Description = description,
                        Type = annotationType,
                        Package = package,
                    };

                    // Any element inside TableAttributes aborts the whole build; an empty
                    // TableAttributes element is accepted.
                    if (annotationElement.SelectSingleNode("TableAttributes/*") != null)
                    {
                        throw new NotSupportedException("Table attributes are not suppported in annotations XML");
                    }

                    foreach (System.Xml.XmlElement attributeElement in annotationElement.SelectNodes("Attributes/Attribute"))
                    {
                        var declaringTypeName = attributeElement.GetAttribute("DeclaringType");
                        var attrDefName = attributeElement.GetAttribute("AttrDefName");
                        // InnerText concatenates all text inside the element, including the text
                        // of nested elements.
                        var valueText = attributeElement.InnerText;

                        if (!pCache.ObjTypesByName.TryGetValue(declaringTypeName, out CModelCache.ObjType declaringType))
                        {
                            ExceptionHelper.ThrowModelError2406(null, declaringTypeName, attrDefName);
                        }
                        // Searches only the attribute definitions declared directly on the named
                        // type, so naming a subtype for an inherited attribute fails; the first
                        // definition with a matching name wins.
                        var attrDef = declaringType.AttrDefs.FirstOrDefault(x => x.Name == attrDefName);
                        if (attrDef == null)
                        {
                            ExceptionHelper.ThrowModelError2406(null, declaringTypeName, attrDefName);
                        }

                        // Converts the text according to the definition's value type, so the same
                        // text can become different values for different attribute types.
                        object value = XmlConvert.AttrValueXm2Md(attrDef.AttrType.ValueType, valueText);

                        annotation.AttrValues.Add(new CModelCache.ObjInstAttrValue() { AttrDef = attrDef, Value = value });
                    }

                    // Target types are compared as exact, case-sensitive strings; any spelling
                    // that matches none of these branches ends in the logic error at the bottom.
                    if (targetType == "Package")
                    {
                        if (!pCache.PackagesByName.TryGetValue(targetName, out CModelCache.Package targetPackage))
                        {
                            IceNetException.ThrowPackageNotFoundByName(null, targetName);
                        }

                        annotation.Target = targetPackage;
                        targetPackage.Annotations.Add(annotation);
                    }
                    else if (targetType == "AttrType")
                    {
                        if (!pCache.AttrTypesByName.TryGetValue(targetName, out CModelCache.AttrType targetAttrType))
                        {
                            IceNetException.ThrowAttrTypeNotFoundByName(null, targetName);
                        }

                        annotation.Target = targetAttrType;
                        targetAttrType.Annotations.Add(annotation);
                    }
                    else if (targetType == "ObjType")
                    {
                        if (!pCache.ObjTypesByName.TryGetValue(targetName, out CModelCache.ObjType targetObjType))
                        {
                            IceNetException.ThrowObjTypeNotFoundByName(null, targetName);
                        }

                        annotation.Target = targetObjType;
                        targetObjType.Annotations.Add(annotation);
                    }
                    else if (targetType == "RelType")
                    {
                        if (!pCache.RelTypesByName.TryGetValue(targetName, out CModelCache.RelType targetRelType))
                        {
                            IceNetException.ThrowRelTypeNotFoundByName(null, targetName);
                        }

                        annotation.Target = targetRelType;
                        targetRelType.Annotations.Add(annotation);
                    }
                    else if (targetType == "ObjAttrDef")
                    {
                        // Target names take the form Type,Attribute. For "Pump, Pressure" the
                        // parts are Pump and Pressure; "Pump,," leaves one part and "A,B,C" three,
                        // and both fail the count check. Whitespace-only parts survive the split
                        // and trim to empty names.
                        var nameParts = (from part in targetName.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries) select part.Trim()).ToArray();
                        if (nameParts.Length != 2)
                        {
                            IceNetException.ThrowLogicError(null, "Invalid ObjAttrDef target name.");
                        }

                        if (!pCache.ObjTypesByName.TryGetValue(nameParts[0], out CModelCache.ObjType targetObjType))
                        {
                            // Object-side misses use error 2406, whether the type or the attribute
                            // definition is missing.
                            ExceptionHelper.ThrowModelError2406(null, nameParts[0], nameParts[1]);
                        }

                        // As above, only the definitions declared on this type are searched.
                        var targetObjAttrDef = targetObjType.AttrDefs.FirstOrDefault(x => x.Name == nameParts[1]);
                        if (targetObjAttrDef == null)
                        {
                            ExceptionHelper.ThrowModelError2406(null, nameParts[0], nameParts[1]);
                        }

                        annotation.Target = targetObjAttrDef;
                        targetObjAttrDef.Annotations.Add(annotation);
                    }
                    else if (targetType == "RelAttrDef")
                    {
                        var nameParts = (from part in targetName.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries) select part.Trim()).ToArray();
                        if (nameParts.Length != 2)
                        {
                            IceNetException.ThrowLogicError(null, "Invalid RelAttrDef target name.");
                        }

                        if (!pCache.RelTypesByName.TryGetValue(nameParts[0], out CModelCache.RelType targetRelType))
                        {
                            // Relationship-side misses use error 2506 instead of 2406.
                            ExceptionHelper.ThrowModelError2506(null, nameParts[0], nameParts[1]);
                        }

                        var targetRelAttrDef = targetRelType.AttrDefs.FirstOrDefault(x => x.Name == nameParts[1]);
                        if (targetRelAttrDef == null)
                        {
                            ExceptionHelper.ThrowModelError2506(null, nameParts[0], nameParts[1]);
                        }

                        annotation.Target = targetRelAttrDef;
                        targetRelAttrDef.Annotations.Add(annotation);
                    }
                    else
                    {
                        IceNetException.ThrowLogicError(null, "Invalid target type.");
                    }

                    package.OwnedAnnotations.Add(annotation);
                    // Called only after the target is linked, so an annotation with a bad target
                    // is never indexed.
                    pCache.AnnotationsById.Add(annotation.Id, annotation);

                    Log.Debug("    ...done");
                }
            }
        }

        /// <summary>
        /// Writes a readable tree of the cache to the console for diagnostics, with indentation
        /// showing nesting. Attribute types and annotations are not printed.
        /// </summary>
        public static void Dump(CModelCache pCache)
        {
            foreach (var package in pCache.PackagesById.Values)
            {
                Console.WriteLine("Package [" + package.Id + "]: " + package.Name + ", " + package.Description + ", " + package.Version);
                // Lists only the types registered in the package's own dictionaries, so packages
                // created from the XML print their header only.
                foreach (var objType in package.ObjTypes.Values)
                {
                    Console.Write("    ");
                    Console.WriteLine("ObjType [" + objType.Id + "]: " + objType.Name + ", " + objType.Description);

                    Console.WriteLine("        AttrDefs:");
                    foreach (var attrDef in objType.AttrDefs)
                    {
                        Console.Write("            ");
                        Console.WriteLine("AttrDef [" + attrDef.Id + "]: " + attrDef.Name + ", " + attrDef.Description + ", " + attrDef.StorageType.ToString() + ", " + attrDef.AttrType.Id);
                    }
                    Console.WriteLine("        RelTypesForward:");
                    foreach (var relType in objType.RelTypesForward)
                    {
                        Console.Write("            ");
                        // Forward relationships print the From description, because this object
                        // type is on the From side of the role.
                        Console.WriteLine("RelType [" + relType.Id + "]: " + relType.Name + ", " + relType.Description + ", " + relType.DescriptionFrom);
                    }
                    Console.WriteLine("        RelTypesReverse:");
                    foreach (var relType in objType.RelTypesReverse)
                    {
                        Console.Write("            ");
                        // Reverse relationships print the To description, this object type being
                        // on the To side.
                        Console.WriteLine("RelType [" + relType.Id + "]: " + relType.Name + ", " + relType.Description + ", " + relType.DescriptionTo);
                    }
                }

                // Relationship types follow all object types of the package, so a relationship
                // appears both here and under each object type that takes part in it.
                foreach (var relType in package.RelTypes.Values)
                {
                    Console.Write("    ");
                    Console.WriteLine("RelType [" + relType.Id + "]: " + relType.Name + ", " + relType.Description);

                    Console.WriteLine("        AttrDefs:");
                    foreach (var attrDef in relType.AttrDefs)
                    {
                        Console.Write("            ");
                        Console.WriteLine("AttrDef [" + attrDef.Id + "]: " + attrDef.Name + ", " + attrDef.Description + ", " + attrDef.AttrType.Id);
                    }
                    Console.WriteLine("        ObjTypesFrom:");
                    foreach (var objType in relType.ObjTypesFrom)
                    {
                        Console.Write("            ");
                        Console.WriteLine("ObjType [" + objType.Id + "]: " + objType.Name + ", " + objType.Description + ", " + relType.DescriptionFrom);
                    }
                    Console.WriteLine("        ObjTypesTo:");
                    foreach (var objType in relType.ObjTypesTo)
                    {
                        Console.Write("            ");
                        Console.WriteLine("ObjType [" + objType.Id + "]: " + objType.Name + ", " + objType.Description + ", " + relType.DescriptionTo);
                    }
                }
            }
        }
        #endregion
    }
}
