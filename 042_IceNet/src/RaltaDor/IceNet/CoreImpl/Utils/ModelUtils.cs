using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.CoreImpl.Internal;
using System;
using System.Collections;
using System.Collections.Generic;

namespace RaltaDor.IceNet.CoreImpl.Utils {
    /// <summary>
    /// This class contains model utility methods.
    /// </summary>
    public static class ModelUtils
    {
        /// <summary>
        /// Iterates all super types and returns them.
        /// </summary>
        /// <param name="pObjType">The input type.</param>
        public static ICollection<IObjType> GetAllSuperTypes(IObjType pObjType)
        {
            Set<IObjType> supertypes = new Set<IObjType>();
            // The start type itself is added only if it occurs among its own supertypes.
            GetAllSuperTypes2(pObjType, supertypes);

            return supertypes;
        }

        /// <summary>
        /// Iterates all super types and puts them into the given set.
        /// </summary>
        /// <param name="pObjType">The input type.</param>
        /// <param name="pSuperTypes">The set to fill.</param>
        internal static void GetAllSuperTypes2(IObjType pObjType, Set<IObjType> pSuperTypes)
        {
            // The visited check keeps diamond-shaped or cyclic hierarchies from being walked twice
            // or recursing forever.
            foreach (IObjType superType in pObjType.GetSupertypes())
            {
                if (!pSuperTypes.Contains(superType))
                {
                    pSuperTypes.Add(superType);
                    GetAllSuperTypes2(superType, pSuperTypes);
                }
            }
        }

        /// <summary>
        /// Iterates recursively all subtypes and returns them.
        /// Abstract types will be returned.
        /// </summary>
        /// <param name="pObjType">The input type.</param>
        public static ICollection<IObjType> GetAllSubtypes(IObjType pObjType)
        {
            return GetAllSubtypes(pObjType, true);
        }

        /// <summary>
        /// Iterates recursively all subtypes and returns them.
        /// Abstract types will be returned if <i>collectAbstractTypes</i>
        /// is true.
        /// </summary>
        /// <param name="pObjType">The input type.</param>
        /// <param name="collectAbstractTypes">Whether abstract types shall be included in the result.</param>
        public static ICollection<IObjType> GetAllSubtypes(IObjType pObjType, bool collectAbstractTypes)
        {
            Set<IObjType> subtypes = new Set<IObjType>();
            // Passing -1 means no limit, and the start type is not put into the set, so only
            // strict subtypes come back.
            GetAllSubtypes(pObjType, subtypes, collectAbstractTypes, -1);

            return subtypes;
        }

        /// <summary>
        /// Iterates recursively all subtypes and returns them sorted as
        /// specified by the given Comparison&lt;IObjType&gt;.
        /// Abstract types will be returned.
        /// </summary>
        /// <param name="pObjType">The input type.</param>
        public static ICollection<IObjType> GetAllSubtypesSorted(IObjType pObjType, bool collectAbstractTypes, Comparison<IObjType> sortBy)
        {
            var unsortedResult = GetAllSubtypes(pObjType, collectAbstractTypes);
            var sortedResult = new IObjType[unsortedResult.Count];

            unsortedResult.CopyTo(sortedResult, 0);
            // The copy into an array is needed because a Set cannot be sorted in place; Array.Sort
            // is not stable, so equal elements may come back in any order.
            Array.Sort(sortedResult, sortBy);

            return sortedResult;
        }

        /// <summary>
        /// Returns the given type together with all its subtypes.
        /// Abstract types will be returned if <i>collectAbstractTypes</i>
        /// is true.
        /// </summary>
        /// <param name="pObjType">The input type.</param>
        /// <param name="collectAbstractTypes">Whether abstract types shall be included in the result.</param>
        public static ICollection<IObjType> GetTypeAndAllSubtypes(IObjType pObjType, bool collectAbstractTypes)
        {
            // This overload adds the start type first, so it is included unless it is abstract and
            // abstract types are excluded.
            return GetAllSubtypes(pObjType, collectAbstractTypes, -1);
        }

        /// <summary>
        /// Returns the given type together with all its subtypes sorted as
        /// specified by the given Comparison&lt;IObjType&gt;.
        /// </summary>
        /// <param name="pObjType">The input type.</param>
        /// <param name="collectAbstractTypes">Whether abstract types shall be included in the result.</param>
        /// <param name="sortBy">The comparison used for sorting.</param>
        public static ICollection<IObjType> GetTypeAndAllSubtypesSorted(IObjType pObjType, bool collectAbstractTypes, Comparison<IObjType> sortBy)
        {
            var unsortedResult = GetTypeAndAllSubtypes(pObjType, collectAbstractTypes);
            var sortedResult = new IObjType[unsortedResult.Count];

            unsortedResult.CopyTo(sortedResult, 0);
            Array.Sort(sortedResult, sortBy);

            return sortedResult;
        }

        /// <summary>
        /// Iterates recursively all subtypes and returns them.
        /// Abstract types will be returned if <i>collectAbstractTypes</i>
        /// is true. The method never returns more than <i>maxResults</i>
        /// types (special case zero = unlimited).
        /// </summary>
        /// <param name="pObjType">The input type.</param>
        /// <param name="collectAbstractTypes">Whether abstract types shall be included in the result.</param>
        public static ICollection<IObjType> GetAllSubtypes(IObjType pObjType, bool collectAbstractTypes, int maxResults)
        {
            Set<IObjType> subtypes = new Set<IObjType>();
            // The start type is added before the walk, so it counts toward maxResults.
            if (collectAbstractTypes || !pObjType.IsAbstract)
            {
                subtypes.Add(pObjType);
            }

            GetAllSubtypes(pObjType, subtypes, collectAbstractTypes, maxResults);

            return subtypes;
        }

        /// <summary>
        /// Iterates all subtypes and puts them into the given set.
        /// </summary>
        /// <param name="pObjType">The input type.</param>
        /// <param name="pSubtypes">The set to fill.</param>
        /// <param name="collectAbstractTypes">Whether abstract types shall be included in the result.</param>
        internal static void GetAllSubtypes(IObjType pObjType, Set<IObjType> pSubtypes, bool collectAbstractTypes, int maxResults)
        {
            // The limit is checked only on entry, so a single call can add every direct subtype
            // before stopping; the result may therefore exceed maxResults.
            if (maxResults > 0 && pSubtypes.Count >= maxResults)
            {
                return;
            }

            foreach (IObjType subtype in pObjType.GetSubtypes())
            {
                // A subtype already in the set is skipped, including skipped abstract types
                // reached by a second path, which are walked again because they were never added.
                if (!pSubtypes.Contains(subtype))
                {
                    // An abstract subtype is left out of the result but still recursed into, so
                    // its concrete subtypes are still found.
                    if (collectAbstractTypes || !subtype.IsAbstract)
                    {
                        pSubtypes.Add(subtype);
                    }
                    GetAllSubtypes(subtype, pSubtypes, collectAbstractTypes, maxResults);
                }
            }
        }

        /// <summary>
        /// Iterates recursively all packages that are dependent on by the given package.
        /// </summary>
        /// <param name="pPackage">The input package.</param>
        public static ICollection<IPackage> GetAllPackageDependencies(IPackage pPackage)
        {
            Set<IPackage> dependentPackages = new Set<IPackage>();
            GetAllPackageDependencies(dependentPackages, pPackage);
            // The start package can land in the set through a dependency cycle; it is removed so
            // only other packages are returned.
            dependentPackages.Remove(pPackage);   // package depends on itsel trivially
            return dependentPackages;
        }

        /// <summary>
        /// Iterates all dependent packages and puts them into the given set.
        /// </summary>
        /// <param name="pDependentPackages">The set to add dependent packages to.</param>
        /// <param name="pPackage">The package to iterate the dependenc tree for.</param>
        internal static void GetAllPackageDependencies(Set<IPackage> pDependentPackages, IPackage pPackage)
        {
            // Packages already in the set are not walked again, which keeps cyclic package graphs
            // finite.
            foreach (IPackage dependentPackage in pPackage.GetDependencies())
            {
                if (!pDependentPackages.Contains(dependentPackage))
                {
                    pDependentPackages.Add(dependentPackage);
                    GetAllPackageDependencies(pDependentPackages, dependentPackage);
                }
            }
        }

        /// <summary>
        /// Iterates recursively all packages that are dependendant on the given package.
        /// </summary>
        /// <param name="pPackage">The input package.</param>
        /// <param name="isRecursive">Whether the dependency tree shall be followed recursively.</param>
        public static ICollection<IPackage> GetAllPackageConsumers(IPackage pPackage, bool isRecursive)
        {
            Set<IPackage> dependendantPackages = new Set<IPackage>();
            GetAllPackageConsumers(dependendantPackages, pPackage, isRecursive);
            // The package's own types usually point back into the package, so it is removed to
            // leave only the other packages.
            dependendantPackages.Remove(pPackage);   // package is trivially dependendant of itself
            return dependendantPackages;
        }

        /// <summary>
        /// Iterates all dependendant packages and puts them into the given set.
        /// </summary>
        /// <param name="pDependentPackages">The result.</param>
        /// <param name="pPackage">The input package.</param>
        /// <param name="isRecursive">Whether the dependency tree shall be followed recursively.</param>
        internal static void GetAllPackageConsumers(Set<IPackage> pDependentPackages, IPackage pPackage, bool isRecursive)
        {
            // Dependencies are gathered from supertypes, attribute types of object types and
            // relationship types, and related object types in both directions.
            Set<IPackage> dependencies = new Set<IPackage>();

            foreach (IObjType objType in pPackage.GetObjTypes())
            {
                foreach (IObjType superType in objType.GetSupertypes())
                {
                    dependencies.Add(superType.Package);
                }
                // The false argument is passed on to GetAttrDefs unchanged; what it selects is
                // decided there.
                foreach (IAttrDef attrDef in objType.GetAttrDefs(false))
                {
                    dependencies.Add(attrDef.AttrType.Package);
                }
            }
            foreach (IRelType relType in pPackage.GetRelTypes())
            {
                foreach (IObjType relObjType in relType.GetRelatedTypes(Direction.From))
                {
                    dependencies.Add(relObjType.Package);
                }
                foreach (IObjType relObjType in relType.GetRelatedTypes(Direction.To))
                {
                    dependencies.Add(relObjType.Package);
                }
                foreach (IRelAttrDef attrDef in relType.GetAttrDefs())
                {
                    dependencies.Add(attrDef.AttrType.Package);
                }
            }

            foreach (IPackage dependentPackage in dependencies)
            {
                // Packages already in the result are not expanded again, which keeps cyclic
                // package graphs finite.
                if (!pDependentPackages.Contains(dependentPackage))
                {
                    pDependentPackages.Add(dependentPackage);

                    if (isRecursive)
                    {
                        GetAllPackageConsumers(pDependentPackages, dependentPackage, isRecursive);
                    }
                }
            }
        }

        /// <summary>
        /// Fixed length limits for model strings; they are constants exposed as properties.
        /// </summary>
        public static int MaxNameLength
        {
            get { return 128; }
        }

        public static int MaxKeyLength
        {
            get { return 64; }
        }

        public static int MaxStringLength
        {
            get { return 256; }
        }

        public static int MaxDescriptionLength
        {
            get { return 256; }
        }

        public static int MaxPathLength
        {
            get { return 256; }
        }

        public static int MaxCommentLength
        {
            get { return 256; }
        }

        /// <summary>
        /// Gets the default value for a given attribute value type.
        /// </summary>
        /// <param name="valueType">The value type.</param>
        public static object GetDefaultValue(AttrValueType valueType)
        {
            // Integers default to a boxed Int64 and doubles to a boxed double, so callers unboxing
            // must use exactly these types.
            object defaultVal = null;
            switch (valueType)
            {
                case AttrValueType.String:
                    {
                        defaultVal = string.Empty;
                        break;
                    }
                case AttrValueType.Integer:
                    {
                        defaultVal = (System.Int64)0;
                        break;
                    }
                case AttrValueType.Bool:
                    {
                        defaultVal = false;
                        break;
                    }
                case AttrValueType.Real:
                    {
                        defaultVal = (double)0;
                        break;
                    }
                case AttrValueType.Binary:
                    {
                        defaultVal = IceCoreConstants.ByteArrayEmpty;
                        break;
                    }
                case AttrValueType.Enum:
                    {
                        // Enumeration values are stored as their strings.
                        defaultVal = string.Empty;
                        break;
                    }
                case AttrValueType.DateTime:
                    {
                        // The undefined date, as the drivers read an unassigned date.
                        defaultVal = RaltaDor.IceNet.CoreImpl.Base.DateTimeExtensions.MIN_UTC_VALUE;
                        break;
                    }
                default:
                    {
                        // Any value type without a case here, including newly added ones, throws
                        // instead of returning null.
                        throw ExceptionHelper.CreateRuntimeError1001(null, "ModelUtils.GetDefaultValue(...): AttrValueType mismatch.");
                    }
            }
            return defaultVal;
        }

        /// <summary>
        /// Tries to get an attribute definition of an object type given by names of type and attribute definition.
        /// </summary>
        /// <param name="pRepository">The repository containing the types.</param>
        /// <param name="objTypeName">The name of the object type.</param>
        /// <param name="attrDefName">The name of the attribute definition.</param>
        /// <param name="pResult">The attribute definition.</param>
        /// <returns>'true' if attribute definition could be found, otherwise 'false'.</returns>
        public static bool TryGetAttrDef(IRepository pRepository, string objTypeName, string attrDefName, out IAttrDef pResult)
        {
            pResult = null;
            // The out value is only set when both the type and its attribute definition are found,
            // so a failed lookup returns null and false.
            if (pRepository.TryGetObjTypeByName(objTypeName, out IObjType pObjType) && pObjType.TryGetAttrDefByName(attrDefName, out IAttrDef pAttrDef))
            {
                pResult = pAttrDef;
            }
            return pResult != null;
        }

        /// <summary>
        /// Tries to get an attribute definition of a relationship type given by names of type and attribute definition.
        /// </summary>
        /// <param name="pRepository">The repository containing the types.</param>
        /// <param name="relTypeName">The name of the relationship type.</param>
        /// <param name="attrDefName">The name of the attribute definition.</param>
        /// <param name="pResult">The attribute definition.</param>
        /// <returns>'true' if attribute definition could be found, otherwise 'false'.</returns>
        public static bool TryGetAttrDef(IRepository pRepository, string relTypeName, string attrDefName, out IRelAttrDef pResult)
        {
            pResult = null;
            if (pRepository.TryGetRelTypeByName(relTypeName, out IRelType pRelType) && pRelType.TryGetAttrDefByName(attrDefName, out IRelAttrDef pAttrDef))
            {
                pResult = pAttrDef;
            }
            return pResult != null;
        }

        /// <summary>
        /// Indicates whether a package is available in a repository.
        /// </summary>
        /// <param name="pRepository">The repository.</param>
        /// <param name="name">The name of the package.</param>
        /// <returns>'true' if result is found; otherwise 'false'.</returns>
        public static bool ContainsPackage(IRepository pRepository, string name)
        {
            return pRepository.TryGetPackageByName(name, out var pkg);
        }

        /// <summary>
        /// Indicates whether an attribute type is available in a repository.
        /// </summary>
        /// <param name="pRepository">The repository.</param>
        /// <param name="name">The name of the attribute type.</param>
        /// <returns>'true' if result is found; otherwise 'false'.</returns>
        public static bool ContainsAttrType(IRepository pRepository, string name)
        {
            return pRepository.TryGetAttrTypeByName(name, out var attrType);
        }

        /// <summary>
        /// Indicates whether an object type is available in a repository.
        /// </summary>
        /// <param name="pRepository">The repository.</param>
        /// <param name="name">The name of the object type.</param>
        /// <returns>'true' if result is found; otherwise 'false'.</returns>
        public static bool ContainsObjType(IRepository pRepository, string name)
        {
            return pRepository.TryGetObjTypeByName(name, out var objType);
        }

        /// <summary>
        /// Indicates whether a relationship type is available in a repository.
        /// </summary>
        /// <param name="pRepository">The repository.</param>
        /// <param name="name">The name of the relationship type.</param>
        /// <returns>'true' if result is found; otherwise 'false'.</returns>
        public static bool ContainsRelType(IRepository pRepository, string name)
        {
            return pRepository.TryGetRelTypeByName(name, out var relType);
        }

        /// <summary>
        /// Indicates whether an attribute definition is available in an object type.
        /// </summary>
        /// <param name="pObjType">The object type.</param>
        /// <param name="name">The name of the attribute definition.</param>
        /// <returns>'true' if result is found; otherwise 'false'.</returns>
        public static bool ContainsAttrDef(IObjType pObjType, string name)
        {
            return pObjType.TryGetAttrDefByName(name, out var attrDef);
        }

        /// <summary>
        /// Indicates whether an attribute definition is available in an object type.
        /// </summary>
        /// <param name="pRepository">The repository.</param>
        /// <param name="objTypeName">The name of the object type.</param>
        /// <param name="attrDefName">The name of the attribute definition.</param>
        /// <returns>'true' if result is found; otherwise 'false'.</returns>
        public static bool ContainsAttrDef(IRepository pRepository, string objTypeName, string attrDefName)
        {
            return TryGetAttrDef(pRepository, objTypeName, attrDefName, out IAttrDef attrDef);
        }

        /// <summary>
        /// Indicates whether an attribute definition is available in a relationship type.
        /// </summary>
        /// <param name="pRelType">The relationship type.</param>
        /// <param name="name">The name of the attribute definition.</param>
        /// <returns>'true' if result is found; otherwise 'false'.</returns>
        public static bool ContainsAttrDef(IRelType pRelType, string name)
        {
            return pRelType.TryGetAttrDefByName(name, out var attrDef);
        }

        /// <summary>
        /// Indicates whether an attribute definition is available in a relationship type.
        /// </summary>
        /// <param name="pRepository">The repository.</param>
        /// <param name="relTypeName">The name of the relationship type.</param>
        /// <param name="attrDefName">The name of the attribute definition.</param>
        /// <returns>'true' if result is found; otherwise 'false'.</returns>
        public static bool ContainsRelAttrDef(IRepository pRepository, string relTypeName, string attrDefName)
        {
            return TryGetAttrDef(pRepository, relTypeName, attrDefName, out IRelAttrDef attrDef);
        }

        /// <summary>
        /// Indicates whether a folder is available in a repository.
        /// </summary>
        /// <param name="pRepository">The repository.</param>
        /// <param name="key">The key of the folder.</param>
        /// <returns>'true' if result is found; otherwise 'false'.</returns>
        public static bool ContainsFolderByKey(IRepository pRepository, string key)
        {
            return pRepository.TryGetFolderByKey(key, out var folder);
        }

        /// <summary>
        /// Indicates whether a folder is available in a repository.
        /// </summary>
        /// <param name="pRepository">The repository.</param>
        /// <param name="id">The Id of the folder.</param>
        /// <returns>'true' if result is found; otherwise 'false'.</returns>
        public static bool ContainsFolder(IRepository pRepository, string id)
        {
            return pRepository.TryGetFolder(id, out var folder);
        }

        /// <summary>
        /// Indicates whether an object is available in a repository.
        /// </summary>
        /// <param name="pRepository">The repository.</param>
        /// <param name="key">The key of the object.</param>
        /// <returns>'true' if result is found; otherwise 'false'.</returns>
        public static bool ContainsObjectByKey(IRepository pRepository, string key)
        {
            return pRepository.TryGetObjectByKey(key, out var obj);
        }

        /// <summary>
        /// Indicates whether an object is available in a repository.
        /// </summary>
        /// <param name="pRepository">The repository.</param>
        /// <param name="id">The Id of the object.</param>
        /// <returns>'true' if result is found; otherwise 'false'.</returns>
        public static bool ContainsObject(IRepository pRepository, string id)
        {
            return pRepository.TryGetObject(id, out var obj);
        }

        /// <summary>
        /// Indicates whether a relationship is available in a repository.
        /// </summary>
        /// <param name="pRepository">The repository.</param>
        /// <param name="id">The Id of the relationship.</param>
        /// <returns>'true' if result is found; otherwise 'false'.</returns>
        public static bool ContainsRelationship(IRepository pRepository, string id)
        {
            return pRepository.TryGetRelationship(id, out var rel);
        }

        /// <summary>
        /// Renames a package.
        /// </summary>
        /// <param name="pRepository">The repository.</param>
        /// <param name="name">The current name of the package.</param>
        /// <param name="newName">The new name for the package.</param>
        public static void RenamePackage(IRepository pRepository, string name, string newName)
        {
            // This throws if the source package does not exist, before any check runs.
            var package = pRepository.GetPackageByName(name);

            // Every check runs before any name changes, so a failing rename leaves the whole
            // package untouched.
            if (ContainsPackage(pRepository, newName))
            {
                throw new ApplicationException($"Cannot rename Package [{name}]. Package name [{newName}] already exists.");
            }
            foreach (var attrType in package.GetAttrTypes())
            {
                // Each member name must start with the package name plus a dot; the new name is
                // the new package name followed by the rest, so with "A" renamed to "B" the type
                // "A.X" becomes "B.X".
                if (!attrType.Name.StartsWith(name + "."))
                {
                    throw new ApplicationException($"Cannot rename Package [{name}]. Attribute Type [{attrType.Name}] does not start with appropriate Package prefix.");
                }
                var newAttrTypeName = newName + attrType.Name.Substring(name.Length);
                if (ContainsAttrType(pRepository, newAttrTypeName))
                {
                    throw new ApplicationException($"Cannot rename Package [{name}]. Attribute Type name [{newAttrTypeName}] already exists.");
                }
            }
            foreach (var objType in package.GetObjTypes())
            {
                if (!objType.Name.StartsWith(name + "."))
                {
                    throw new ApplicationException($"Cannot rename Package [{name}]. Object Type [{objType.Name}] does not start with appropriate Package prefix.");
                }
                var newObjTypeName = newName + objType.Name.Substring(name.Length);
                if (ContainsObjType(pRepository, newObjTypeName))
                {
                    throw new ApplicationException($"Cannot rename Package [{name}]. Object Type name [{newObjTypeName}] already exists.");
                }
            }
            foreach (var relType in package.GetRelTypes())
            {
                if (!relType.Name.StartsWith(name + "."))
                {
                    throw new ApplicationException($"Cannot rename Package [{name}]. Relationship Type [{relType.Name}] does not start with appropriate Package prefix.");
                }
                var newRelTypeName = newName + relType.Name.Substring(name.Length);
                if (ContainsRelType(pRepository, newRelTypeName))
                {
                    throw new ApplicationException($"Cannot rename Package [{name}]. Relationship Type name [{newRelTypeName}] already exists.");
                }
            }
            // Renaming happens only after all three kinds of member have passed their checks.
            foreach (var attrType in package.GetAttrTypes())
            {
                var newAttrTypeName = newName + attrType.Name.Substring(name.Length);
                attrType.Name = newAttrTypeName;
            }
            foreach (var objType in package.GetObjTypes())
            {
                var newObjTypeName = newName + objType.Name.Substring(name.Length);
                objType.Name = newObjTypeName;
            }
            foreach (var relType in package.GetRelTypes())
            {
                var newRelTypeName = newName + relType.Name.Substring(name.Length);
                relType.Name = newRelTypeName;
            }
            package.Name = newName;
        }

        /// <summary>
        /// Indicates whether each instance of the checked type is also an instance of the potential supertype.
        /// </summary>
        /// <param name="checkedType">The type to check.</param>
        /// <param name="potentialSupertype">The potential supertype.</param>
        /// <returns>'true' if each instance of the checked type is also an instance of the potential supertype; otherwise 'false'.</returns>
        public static bool IsSubtypeOf(IObjType checkedType, IObjType potentialSupertype)
        {
            // A type counts as its own subtype here, matched by Id, which the type's own
            // IsSubtypeOf may not include.
            return checkedType.Id.Equals(potentialSupertype.Id) || checkedType.IsSubtypeOf(potentialSupertype);
        }
    }
}
