/*
 * Checks that references between model elements (object types, relation types, attribute types,
 * attribute definitions, annotations) stay within the dependencies declared between the packages
 * that own them. The public Verify methods each turn one proposed edit into one or more calls to
 * VerifyDependency, which compares a dependent package with a dependency package.
 * VerifyDependencyRemoval instead works out every package pair still allowed once one declared
 * edge is dropped, then scans the whole repository for references that would fall outside that
 * set. Both paths do nothing unless dependency enforcement was switched on in the constructor.
 */
using System.Collections.Generic;

namespace RaltaDor.IceNet.CoreImpl.Model.Base
{
    /// <summary>
    /// Stateless apart from the two constructor values, so one instance can check any number of
    /// edits against the same repository; every check assumes the packages it reads already reflect
    /// the repository's current state.
    /// </summary>
    public class PackageDependencyValidator
    {
        /// <summary>
        /// Repository to be validated
        /// </summary>
        private RaltaDor.IceNet.Core.Model.IRepository _repository;

        /// <summary>
        /// Indicates whether dependency relations should be enforced between packages
        /// </summary>
        private bool _enforceDependencies;

        /// <summary>
        /// The repository is only read by VerifyDependencyRemoval; with enforceDependencies false
        /// every public check returns without looking at anything.
        /// </summary>
        public PackageDependencyValidator(RaltaDor.IceNet.Core.Model.IRepository pRepository, bool enforceDependencies)
        {
            _repository = pRepository;
            _enforceDependencies = enforceDependencies;
        }

        /// <summary>
        /// Moving an attribute type means every object type and relation type that defines an
        /// attribute of that type will point into pToPackage, so each owner's package must depend
        /// on it.
        /// </summary>
        public void VerifyAttrTypeMove(
            RaltaDor.IceNet.Core.Model.IAttrType pAttrType
            , RaltaDor.IceNet.Core.Model.IPackage pToPackage
            )
        {
            RaltaDor.IceNet.Core.Model.IAttrDef[] attrDefUsage;
            RaltaDor.IceNet.Core.Model.IRelAttrDef[] relAttrDefUsage;

            // Get attribute type usage
            pAttrType.GetWhereUsedList(out attrDefUsage, out relAttrDefUsage);

            // Iterate to obtain attributes defined for object and relation types
            foreach (RaltaDor.IceNet.Core.Model.IAttrDef usage in attrDefUsage)
            {
                // The owning object type stays where it is, so its package is the dependent side
                // and the destination package is the dependency.
                VerifyDependency(usage.ObjType.Package, pToPackage);
            }

            foreach (RaltaDor.IceNet.Core.Model.IRelAttrDef usage in relAttrDefUsage)
            {
                // Relation attribute definitions are checked the same way, using the owning
                // relation type's package.
                VerifyDependency(usage.RelType.Package, pToPackage);
            }
        }

        /// <summary>
        /// The moved type's outgoing references (supertypes, attribute types) make pToPackage the
        /// dependent side, while incoming references (subtypes, relation types using it) make
        /// pToPackage the dependency.
        /// </summary>
        public void VerifyObjTypeMove(
            RaltaDor.IceNet.Core.Model.IObjType pObjType
            , RaltaDor.IceNet.Core.Model.IPackage pToPackage
            )
        {
            // Checks supertypes
            foreach (RaltaDor.IceNet.Core.Model.IObjType st in pObjType.GetSupertypes())
            {
                // After the move, pToPackage holds a type that inherits from st, so pToPackage
                // must depend on st's package.
                VerifyDependency(pToPackage, st.Package);
            }

            // Checks attribute types
            foreach (RaltaDor.IceNet.Core.Model.IAttrDef attrDef in pObjType.GetAttrDefs(false))
            {
                VerifyDependency(pToPackage, attrDef.AttrType.Package);
            }

            // Checks subtypes
            foreach (RaltaDor.IceNet.Core.Model.IObjType st in pObjType.GetSubtypes())
            {
                // Subtypes stay put and now inherit from a type in pToPackage, so the direction is
                // reversed here.
                VerifyDependency(st.Package, pToPackage);
            }

            // Check relation types
            foreach (RaltaDor.IceNet.Core.Model.RelDirection d in new[] { RaltaDor.IceNet.Core.Model.RelDirection.Forward, RaltaDor.IceNet.Core.Model.RelDirection.Reverse })
            {
                // Both directions are walked so that relation types pointing to this type and away
                // from it are each covered.
                foreach (RaltaDor.IceNet.Core.Model.IRelType rt in pObjType.GetRelTypes(d, false))
                {
                    VerifyDependency(rt.Package, pToPackage);
                }
            }
        }

        /// <summary>
        /// A relation type only references outward, to its endpoint types and attribute types, so
        /// pToPackage is always the dependent side here.
        /// </summary>
        public void VerifyRelTypeMove(
            RaltaDor.IceNet.Core.Model.IRelType pRelType
            , RaltaDor.IceNet.Core.Model.IPackage pToPackage
            )
        {
            // Checks related types
            foreach (RaltaDor.IceNet.Core.Model.Direction d in new[] { RaltaDor.IceNet.Core.Model.Direction.From, RaltaDor.IceNet.Core.Model.Direction.To })
            {
                foreach (RaltaDor.IceNet.Core.Model.IObjType ot in pRelType.GetRelatedTypes(d))
                {
                    VerifyDependency(pToPackage, ot.Package);
                }
            }

            // Checks attribute types
            foreach (RaltaDor.IceNet.Core.Model.IRelAttrDef attrDef in pRelType.GetAttrDefs())
            {
                VerifyDependency(pToPackage, attrDef.AttrType.Package);
            }
        }

        /// <summary>
        /// The definition moves to pToObjType, whose package must then reach the package of the
        /// definition's attribute type.
        /// </summary>
        public void VerifyAttrDefMove(
            RaltaDor.IceNet.Core.Model.IAttrDef pAttrDef
            , RaltaDor.IceNet.Core.Model.IObjType pToObjType
            )
        {
            VerifyDependency(pToObjType.Package, pAttrDef.AttrType.Package);
        }

        /// <summary>
        /// The setters below each map one new reference to a single dependent/dependency pair: the
        /// package of the element holding the reference first, the package of the referenced
        /// element second.
        /// </summary>
        public void VerifyAttrDefAttrType(
            RaltaDor.IceNet.Core.Model.IAttrDef pAttrDef
            , RaltaDor.IceNet.Core.Model.IAttrType pAttrType
            )
        {
            VerifyDependency(pAttrDef.ObjType.Package, pAttrType.Package);
        }

        public void VerifyRelAttrDefAttrType(
            RaltaDor.IceNet.Core.Model.IRelAttrDef pAttrDef
            , RaltaDor.IceNet.Core.Model.IAttrType pAttrType
            )
        {
            VerifyDependency(pAttrDef.RelType.Package, pAttrType.Package);
        }

        public void VerifySupertype(
            RaltaDor.IceNet.Core.Model.IObjType pObjType
            , RaltaDor.IceNet.Core.Model.IObjType pSupertype
            )
        {
            VerifyDependency(pObjType.Package, pSupertype.Package);
        }

        public void VerifyRelatedType(
            RaltaDor.IceNet.Core.Model.IRelType pRelType
            , RaltaDor.IceNet.Core.Model.IObjType pObjType
            )
        {
            VerifyDependency(pRelType.Package, pObjType.Package);
        }

        public void VerifyObjTypeAttrType(
            RaltaDor.IceNet.Core.Model.IObjType pObjType
            , RaltaDor.IceNet.Core.Model.IAttrType pAttrType
            )
        {
            VerifyDependency(pObjType.Package, pAttrType.Package);
        }

        public void VerifyRelTypeAttrType(
            RaltaDor.IceNet.Core.Model.IRelType pRelType
            , RaltaDor.IceNet.Core.Model.IAttrType pAttrType
            )
        {
            VerifyDependency(pRelType.Package, pAttrType.Package);
        }

        /// <summary>
        /// targetPackage holds the annotation object, so it must depend both on the annotation
        /// type's package and on the package that owns the annotated element.
        /// </summary>
        public void VerifyAnnotation(
            RaltaDor.IceNet.Core.Model.IAnnotationTarget annotationTarget
            , RaltaDor.IceNet.Core.Model.IObjType annotationType
            , RaltaDor.IceNet.Core.Model.IPackage targetPackage)
        {
            // Check direct dependency to annotation object type's package
            VerifyDependency(targetPackage, annotationType.Package);

            // Check annotation target's package...
            switch (annotationTarget)
            {
                // Members such as attribute definitions map to the package of their owning type; a
                // package target is used directly.
                case RaltaDor.IceNet.Core.Model.IObjType ot: VerifyDependency(targetPackage, ot.Package); break;
                case RaltaDor.IceNet.Core.Model.IRelType rt: VerifyDependency(targetPackage, rt.Package); break;
                case RaltaDor.IceNet.Core.Model.IAttrType at: VerifyDependency(targetPackage, at.Package); break;
                case RaltaDor.IceNet.Core.Model.IAttrDef ad: VerifyDependency(targetPackage, ad.ObjType.Package); break;
                case RaltaDor.IceNet.Core.Model.IRelAttrDef rad: VerifyDependency(targetPackage, rad.RelType.Package); break;
                case RaltaDor.IceNet.Core.Model.IPackage p: VerifyDependency(targetPackage, p); break;
                // Any target type not listed here is reported as an invalid request rather than
                // skipped.
                default: RepoExceptions.ThrowInvalidRequest(null, "Invalid annotation target type."); break;
            }
        }

        /// <summary>
        /// Ensures that dependentPackage depends on dependencyPackage, if dependencies are enforced.
        /// </summary>
        /// <param name="dependentPackage">the package that should depend on dependencyPackage</param>
        /// <param name="dependencyPackage">the package that dependentPackage should depend on</param>
        private void VerifyDependency(RaltaDor.IceNet.Core.Model.IPackage dependentPackage, RaltaDor.IceNet.Core.Model.IPackage dependencyPackage)
        {
            // With enforcement off, this is the single point that turns every pairwise check into
            // a no-op.
            if (_enforceDependencies == false) return;

            //Packages are the same -> no problem
            if (dependentPackage.Id == dependencyPackage.Id) return;

            //Core is the root-package and is accessible from all other packages
            if (dependencyPackage.Name != "Core" &&
              !dependentPackage.IsDependentOn(dependencyPackage, true))
            {
                // Same-Id packages and any dependency named "Core" pass without asking
                // IsDependentOn; only other pairs that fail IsDependentOn are reported, naming
                // both packages.
                RepoExceptions.ThrowMissingDependency(null, dependentPackage.Name, dependencyPackage.Name);
            }
        }

        /// <summary>
        /// Tests whether dropping the declared dependency from pFromPackage to pToPackage would
        /// leave any existing reference undeclared. It first builds the set of every (package,
        /// reachable package) pair that would remain, then checks supertypes, attribute types and
        /// relation endpoints across the whole repository, plus the annotation objects of
        /// pFromPackage.
        /// </summary>
        public void VerifyDependencyRemoval(
            RaltaDor.IceNet.Core.Model.IPackage pFromPackage
            , RaltaDor.IceNet.Core.Model.IPackage pToPackage
            )
        {
            // Only evaluate if we enforce declared dependencies between packages
            if (_enforceDependencies == false) return;

            // Each pair means "Key may reference elements of Value"; pairs are looked up by value,
            // so the same two packages always map to the same entry.
            ISet<KeyValuePair<RaltaDor.IceNet.Core.Model.IPackage,RaltaDor.IceNet.Core.Model.IPackage>> allowedPackageDependencyPairs = new HashSet<KeyValuePair<RaltaDor.IceNet.Core.Model.IPackage, RaltaDor.IceNet.Core.Model.IPackage>>();
            // Looked up once by name and added as allowed for every package below, matching the
            // Core exemption in VerifyDependency.
            RaltaDor.IceNet.Core.Model.IPackage corePackage = _repository.GetPackageByName("Core");

            // Add immediate and transitive package dependencies to the list
            foreach (RaltaDor.IceNet.Core.Model.IPackage currentPackage in _repository.GetPackages())
            {
                // Breadth-first exploration
                Queue<RaltaDor.IceNet.Core.Model.IPackage> breadth = new Queue<RaltaDor.IceNet.Core.Model.IPackage>();
                // A breadth-first walk from each package collects everything it reaches through
                // declared dependencies, so indirect dependencies count as allowed too.
                breadth.Enqueue(currentPackage);
                while (breadth.Count > 0)
                {
                    RaltaDor.IceNet.Core.Model.IPackage source = breadth.Dequeue();
                    foreach (RaltaDor.IceNet.Core.Model.IPackage target in source.GetDependencies())
                    {
                        // Only the edge being removed is skipped, wherever the walk meets it.
                        // Example: with X→A, A→B and X→C, removing A→B leaves X with (X,A) and
                        // (X,C) but not (X,B), unless some other path such as C→B still reaches B.
                        if (!(source == pFromPackage && target == pToPackage))
                        {
                            // The pair is always keyed by the package the walk started from, not
                            // by the intermediate source, which is what makes reachability
                            // transitive.
                            allowedPackageDependencyPairs.Add(KeyValuePair.Create(currentPackage, target));
                            breadth.Enqueue(target);
                        }
                    }
                }

                // Add self-dependency to the list
                allowedPackageDependencyPairs.Add(KeyValuePair.Create(currentPackage, currentPackage));

                // Add dependency to the root package, if not already inserted
                if (!allowedPackageDependencyPairs.Contains(KeyValuePair.Create(currentPackage, corePackage)))
                {
                    // Every package may always reach Core, even without declaring it.
                    allowedPackageDependencyPairs.Add(KeyValuePair.Create(currentPackage, corePackage));
                }
            }

            // After we obtained the list of allowed package dependencies, we can iterate the repository and look for cross-package
            // dependencies not in the list of allowed package dependencies

            // Iterate over all object types
            foreach (RaltaDor.IceNet.Core.Model.IObjType objType in _repository.GetObjTypes())
            {
                // Evaluate supertypes
                // Significance: existence of inheritance relations that are not declared
                foreach (RaltaDor.IceNet.Core.Model.IObjType supertype in objType.GetSupertypes())
                {
                    // The self-pair added above lets same-package inheritance pass; any other
                    // supertype package must be reachable from the subtype's package.
                    if (!allowedPackageDependencyPairs.Contains(KeyValuePair.Create(objType.Package, supertype.Package)))
                    {
                        RepoExceptions.ThrowUndeclaredDependency(null, objType.Package.Name, supertype.Package.Name, $"{objType.Name} --> {supertype.Name}");
                    }
                }

                // Evaluate attribute types
                // Significance: undeclared dependency of the attribute type's package
                foreach (RaltaDor.IceNet.Core.Model.IAttrDef attrDef in objType.GetAttrDefs(false))
                {
                    // Attribute definitions are checked against the package of their attribute
                    // type, with the object type's package as the dependent side.
                    if (!allowedPackageDependencyPairs.Contains(KeyValuePair.Create(objType.Package, attrDef.AttrType.Package)))
                    {
                        RepoExceptions.ThrowUndeclaredDependency(null, objType.Package.Name, attrDef.AttrType.Package.Name, $"{objType.Name},{attrDef.Name} --> {attrDef.AttrType.Name}");
                    }
                }
            }

            // Iterate over all relation types
            foreach (RaltaDor.IceNet.Core.Model.IRelType relType in _repository.GetRelTypes())
            {
                // Evaluate relation endpoint types
                // Significance: undeclared dependency of the endpoint type's package
                foreach (RaltaDor.IceNet.Core.Model.Direction d in new[] { RaltaDor.IceNet.Core.Model.Direction.From, RaltaDor.IceNet.Core.Model.Direction.To })
                {
                    foreach (RaltaDor.IceNet.Core.Model.IObjType endpointType in relType.GetRelatedTypes(d))
                    {
                        // Both From and To endpoint types must lie in packages the relation type's
                        // package can still reach.
                        if (!allowedPackageDependencyPairs.Contains(KeyValuePair.Create(relType.Package, endpointType.Package)))
                        {
                            RepoExceptions.ThrowUndeclaredDependency(null, relType.Package.Name, endpointType.Package.Name, $"{relType.Name} --> {endpointType.Name}");
                        }
                    }
                }

                // Evaluate attribute types
                // Significance: undeclared dependency of the attribute type's package
                foreach (RaltaDor.IceNet.Core.Model.IRelAttrDef attrDef in relType.GetAttrDefs())
                {
                    // Relation attribute definitions follow the same rule as object type attribute
                    // definitions.
                    if (!allowedPackageDependencyPairs.Contains(KeyValuePair.Create(relType.Package, attrDef.AttrType.Package)))
                    {
                        RepoExceptions.ThrowUndeclaredDependency(null, relType.Package.Name, attrDef.AttrType.Package.Name, $"{relType.Name},{attrDef.Name} --> {attrDef.AttrType.Name}");
                    }
                }
            }

            // Evaluate annotation objects
            // Significance: existence of annotation objects (having at least one annotation attribute)
            // that lead to an undeclared package dependency

            foreach (RaltaDor.IceNet.Core.Model.IObject annotationObject in pFromPackage.GetAnnotationObjects())
            {
                // Only annotation objects held by pFromPackage are checked, since only that
                // package's outgoing reachability can shrink in a way that affects them directly.
                RaltaDor.IceNet.Core.Model.IObjType annotationType = annotationObject.ObjType;

                // Check against dependency on the annotation type's package

                if (!allowedPackageDependencyPairs.Contains(KeyValuePair.Create(pFromPackage, annotationType.Package)))
                {
                    // The annotation type's package must remain reachable from pFromPackage.
                    RepoExceptions.ThrowUndeclaredDependency(null, pFromPackage.Name, annotationType.Package.Name, $"{pFromPackage.Name} --> {annotationType.Package.Name}");
                }

                // Check against dependencies on the target package

                RaltaDor.IceNet.Core.Model.IPackage targetPackage;
                // The annotated element is reduced to its owning package, mirroring the mapping in
                // VerifyAnnotation.
                switch (annotationObject.Cast<RaltaDor.IceNet.Core.Model.IAnnotation>().AnnotationTarget)
                {
                    case RaltaDor.IceNet.Core.Model.IPackage p: targetPackage = p; break;
                    case RaltaDor.IceNet.Core.Model.IAttrType at: targetPackage = at.Package; break;
                    case RaltaDor.IceNet.Core.Model.IObjType ot: targetPackage = ot.Package; break;
                    case RaltaDor.IceNet.Core.Model.IRelType rt: targetPackage = rt.Package; break;
                    case RaltaDor.IceNet.Core.Model.IAttrDef ad: targetPackage = ad.ObjType.Package; break;
                    case RaltaDor.IceNet.Core.Model.IRelAttrDef rad: targetPackage = rad.RelType.Package; break;
                    // Unlike VerifyAnnotation, an unknown target type here is raised as an
                    // internal error, since it comes from stored data rather than from a request.
                    default: throw RepoExceptions.CreateInternalError(null, $"Unsupported annotation target of type {annotationObject.Cast<RaltaDor.IceNet.Core.Model.IAnnotation>().AnnotationTarget.GetType()}");
                }

                // The package of the annotated element must also remain reachable from
                // pFromPackage, or the removal is reported as leaving this annotation undeclared.
                if (!allowedPackageDependencyPairs.Contains(KeyValuePair.Create(pFromPackage, targetPackage)))
                {
                    RepoExceptions.ThrowUndeclaredDependency(null, pFromPackage.Name, targetPackage.Name, $"{pFromPackage.Name} --> {targetPackage.Name}");
                }
            }
        }
    }
}
