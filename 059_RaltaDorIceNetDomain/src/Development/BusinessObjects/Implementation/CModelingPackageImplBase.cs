/*
 * Represents a modeling package business object whose attribute data is only Id, Name and
 * Description, and which manages two relationship lists through the repository. Forward
 * IceNet.Development.PackageCharts relationships link this package, as source, to IChart objects.
 * Reverse IceNet.Development.DocumentedPackages relationships link IDocumentation sources to this
 * package as destination. Each list has a read property and add, remove, clear and contains
 * methods, and the forward list also has an indexed insert. Lookups go through GetRelationships
 * with the association type name and a direction, and membership is decided by comparing object
 * Ids, not references.
 */
#region Using directives

using System;
using RaltaDor.IceNet.Core;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Model.Implementation;
using RaltaDor.IceNet.Sdk.Implementation;
using RaltaDor.IceNet.Sdk.Utils;

#endregion

namespace RaltaDor.IceNet.Domain.Development.BusinessObjects.Implementation
{
    /// <summary>
    /// Container CModelingPackageImplBase
    /// </summary>
    public abstract class CModelingPackageImplBase : CObjectImplBase, IModelingPackageBase
    {
        #region Constructors
        /// <summary>
        /// Declares no fields, so relationships and attributes are reached only through the base
        /// object and the repository.
        /// </summary>
        public CModelingPackageImplBase(
            IRepository pRepository, 
            IObjectImpl pObject)
            : base(pRepository, pObject)
        {
        }
        #endregion

        #region Object Method: SetAttributes
        /// <summary>
        /// Method: SetAttributes(ModelingPackageAttributeSet pAttributes)
        /// </summary>
        public void SetAttributes(ModelingPackageAttributeSet pAttributes)
        {
            // A null or empty Id skips the identity check, while any other Id that differs from
            // this object's is reported before anything changes.
            if (!string.IsNullOrEmpty(pAttributes.Id) && pAttributes.Id != Id)
                ExceptionUtils.ThrowBoObjectIdMismatchOnAttrUpdate(Id, pAttributes.Id);

            // Name updates only for a non-empty, different value; Description updates for any
            // non-null value, including an empty string.
            if (!string.IsNullOrEmpty(pAttributes.Name) && Name != pAttributes.Name)
                Name = pAttributes.Name;

            if (pAttributes.Description != null && Description != pAttributes.Description)
                Description = pAttributes.Description;
            
            // This type has no typed attributes handled here, so SetAttrValues receives an empty
            // array.
            AttrValue[] attrs = new AttrValue[0];
            Repository.GetObjTypeByName("IceNet.Development.Package").GetAttrDefs(true);

            SetAttrValues(attrs);                    
        }
        #endregion

        #region Object Method: GetAttributes
        /// <summary>
        /// Method: GetAttributes()
        /// </summary>
        public ModelingPackageAttributeSet GetAttributes()
        {
            // The result carries only Id, Name and Description.
            var result = new ModelingPackageAttributeSet();
            
            var values = GetAttrValues();

            result.Id = Id;
            result.Name = Name;
            result.Description = Description;

            return result;
        }
        #endregion

        #region Object Property PackageCharts
        /// <summary>
        /// Object Property PackageCharts
        /// Assoc type name: IceNet.Development.PackageCharts
        /// Direction: Src->Dst
        /// </summary>
        public IChart[] PackageCharts
        {
            get
            {
                // Forward direction means this package is the source, and each relationship's
                // destination is cast to IChart in the order GetRelationships returns. With three
                // relationships the array has three entries, even if two of them point at the same
                // chart.
                var relationships = GetRelationships("IceNet.Development.PackageCharts", RelDirection.Forward);
                var retVal = new IChart[relationships.Length];
                for (int i = 0; i < relationships.Length; i++)
                {
                    retVal[i] = relationships[i].ObjectTo.Cast<IChart>();
                }
                return retVal; 
            }
        }
        #endregion

        #region Object Method: AddPackageCharts
        /// <summary>
        /// Method AddPackageCharts
        /// Assoc type name: IceNet.Development.PackageCharts
        /// Direction: Src->Dst
        /// </summary>
        public IRelationship AddPackageCharts(
            IChart pItem)
        {
            // The relationship type is looked up by name on every call; this package becomes the
            // source and pItem the destination.
            var relType = Repository.GetRelTypeByName("IceNet.Development.PackageCharts");
            return relType.CreateRelationship(this, pItem, "");
        }
        #endregion

        #region Object Method: InsertPackageCharts
        /// <summary>
        /// Method InsertPackageCharts
        /// Assoc type name: IceNet.Development.PackageCharts
        /// Direction: Src->Dst
        /// </summary>
        public IRelationship InsertPackageCharts(
            int index, 
            IChart pItem)
        {
            var relType = Repository.GetRelTypeByName("IceNet.Development.PackageCharts");
            // The relationship has to exist before SetRelationshipIndex can move it to index
            // within this package's forward list; the allowed index range is whatever
            // SetRelationshipIndex enforces.
            IRelationship relationship = relType.CreateRelationship(this, pItem, "");
            SetRelationshipIndex(RelDirection.Forward, relationship, index);
            return relationship;
        }
        #endregion

        #region Object Method: RemovePackageCharts
        /// <summary>
        /// Method RemovePackageCharts
        /// Assoc type name: IceNet.Development.PackageCharts
        /// Direction: Src->Dst
        /// </summary>
        public int RemovePackageCharts(
            IChart pItem)
        {
            // Every forward relationship whose destination Id equals pItem.Id is destroyed, and
            // the return value counts them. For example, with two links to one chart and one to
            // another, removing the first chart returns 2 and leaves one link. A null pItem throws
            // NullReferenceException when its Id is read, unless the list is empty.
            var relationships = GetRelationships("IceNet.Development.PackageCharts", RelDirection.Forward);
            int counter = 0;
            foreach (var relationship in relationships)
            {
                if (relationship.ObjectTo.Id == pItem.Id)
                {
                    relationship.Destroy();
                    counter++;
                }
            }
            return counter;
        }
        #endregion

        #region Object Method: ClearPackageCharts
        /// <summary>
        /// Method ClearPackageCharts
        /// Assoc type name: IceNet.Development.PackageCharts
        /// Direction: Src->Dst
        /// </summary>
        public void ClearPackageCharts()
        {
            // Destroys every forward PackageCharts relationship of this package; this loop does
            // nothing to the linked charts themselves.
            var relationships = GetRelationships("IceNet.Development.PackageCharts", RelDirection.Forward);
            foreach (var relationship in relationships)
            {
                relationship.Destroy();
            }
        }
        #endregion

        #region Object Method: ContainsPackageCharts
        /// <summary>
        /// Method ContainsPackageCharts
        /// Assoc type name: IceNet.Development.PackageCharts
        /// Direction: Src->Dst
        /// </summary>
        public bool ContainsPackageCharts(
            IChart pItem)
        {
            // Returns true at the first destination whose Id matches pItem.Id; an empty list gives
            // false.
            var relationships = GetRelationships("IceNet.Development.PackageCharts", RelDirection.Forward);
            foreach (var relationship in relationships)
            {
                if (relationship.ObjectTo.Id == pItem.Id)
                {
                    return true;
                }
            }
            return false;
        }
        #endregion

        #region Object Property DocumentedPackagesReverse
        /// <summary>
        /// Object Property DocumentedPackagesReverse
        /// Assoc type name: IceNet.Development.DocumentedPackages
        /// Direction: Dst->Src
        /// </summary>
        public IDocumentation[] DocumentedPackagesReverse
        {
            get
            {
                // Reverse direction means this package is the destination, so each relationship's
                // source, ObjectFrom, is cast to IDocumentation.
                var relationships = GetRelationships("IceNet.Development.DocumentedPackages", RelDirection.Reverse);
                var retVal = new IDocumentation[relationships.Length];
                for (int i = 0; i < relationships.Length; i++)
                {
                    retVal[i] = relationships[i].ObjectFrom.Cast<IDocumentation>();
                }
                return retVal; 
            }
        }
        #endregion

        #region Object Method: AddDocumentedPackagesReverse
        /// <summary>
        /// Method AddDocumentedPackagesReverse
        /// Assoc type name: IceNet.Development.DocumentedPackages
        /// Direction: Dst->Src
        /// </summary>
        public IRelationship AddDocumentedPackagesReverse(
            IDocumentation pItem)
        {
            // The arguments are swapped compared with AddPackageCharts: pItem is the source and
            // this package the destination, matching the Dst->Src direction.
            var relType = Repository.GetRelTypeByName("IceNet.Development.DocumentedPackages");
            return relType.CreateRelationship(pItem, this, "");
        }
        #endregion

        #region Object Method: RemoveDocumentedPackagesReverse
        /// <summary>
        /// Method RemoveDocumentedPackagesReverse
        /// Assoc type name: IceNet.Development.DocumentedPackages
        /// Direction: Dst->Src
        /// </summary>
        public int RemoveDocumentedPackagesReverse(
            IDocumentation pItem)
        {
            // Matches on the source Id rather than the destination, and returns how many
            // relationships were destroyed, or 0 when none matched.
            var relationships = GetRelationships("IceNet.Development.DocumentedPackages", RelDirection.Reverse);
            int counter = 0;
            foreach (var relationship in relationships)
            {
                if (relationship.ObjectFrom.Id == pItem.Id)
                {
                    relationship.Destroy();
                    counter++;
                }
            }
            return counter;
        }
        #endregion

        #region Object Method: ClearDocumentedPackagesReverse
        /// <summary>
        /// Method ClearDocumentedPackagesReverse
        /// Assoc type name: IceNet.Development.DocumentedPackages
        /// Direction: Dst->Src
        /// </summary>
        public void ClearDocumentedPackagesReverse()
        {
            // Destroys every reverse DocumentedPackages relationship pointing at this package;
            // this list has no insert-by-index method.
            var relationships = GetRelationships("IceNet.Development.DocumentedPackages", RelDirection.Reverse);
            foreach (var relationship in relationships)
            {
                relationship.Destroy();
            }
        }
        #endregion

        #region Object Method: ContainsDocumentedPackagesReverse
        /// <summary>
        /// Method ContainsDocumentedPackagesReverse
        /// Assoc type name: IceNet.Development.DocumentedPackages
        /// Direction: Dst->Src
        /// </summary>
        public bool ContainsDocumentedPackagesReverse(
            IDocumentation pItem)
        {
            // Same first-match rule as ContainsPackageCharts, but compares source Ids.
            var relationships = GetRelationships("IceNet.Development.DocumentedPackages", RelDirection.Reverse);
            foreach (var relationship in relationships)
            {
                if (relationship.ObjectFrom.Id == pItem.Id)
                {
                    return true;
                }
            }
            return false;
        }
        #endregion
    }
}
