using RaltaDor.IceNet.Sdk.Implementation;
using RaltaDor.IceNet.Sdk.Utils;

namespace RaltaDor.IceNet.Domain.Lifecycle.BusinessObjects.Implementation;
using RaltaDor.IceNet.Domain.Lifecycle.Extensibility;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Model.Implementation;
using System;


/// <summary>
/// Represents a base for all transition requirements.
/// This class is abstract and can be used as base for all implementations of transition requirements.
/// </summary>
public abstract class CTransitionRequirementImplBase : CObjectImplBase, ITransitionRequirementBase
{
    #region define members

    /// <summary>
    /// Creates implementation for given repository and implementation base on <see cref="CObjectImplBase"/>.
    /// </summary>
    /// <param name="pRepository">Repository context</param>
    /// <param name="pObject">Implementation base</param>
    public CTransitionRequirementImplBase(IRepository pRepository, IObjectImpl pObject) : base(pRepository, pObject) { }

    /// <summary>
    /// Sets the attributes for a <see cref="CTransitionRequirementImplBase"/> based on the specified attribute set.
    /// </summary>
    /// <param name="pAttributes">
    /// <see cref="TransitionRequirementAttributeSet"/> that contains attribute values to apply to the current instance. This set typically includes properties such as Name, Description, and other metadata attributes.
    /// </param>
    public void SetAttributes(TransitionRequirementAttributeSet pAttributes)
    {
        // An Id in the set must match this object; a null or empty Id skips the check.
        if (!String.IsNullOrEmpty(pAttributes.Id) && pAttributes.Id != base.Id)
        {
            ExceptionUtils.ThrowBoObjectIdMismatchOnAttrUpdate(Id, pAttributes.Id);
        }

        // Update value of Name property if supplied and current value of Name is different.
        if (!String.IsNullOrEmpty(pAttributes.Name) && base.Name != pAttributes.Name)
        {
            base.Name = pAttributes.Name;
        }

        // Update value of Description property if supplied and current value of Description is different.
        if (pAttributes.Description != null && base.Description != pAttributes.Description)
        {
            base.Description = pAttributes.Description;
        }

        var attrs = new AttrValue[] { };

        // Sequence is necessary for GetAttrValue(AttrDef), indexing
        var attrdef = Repository.GetObjTypeByName("IceNet.Lifecycle.TransitionRequirement").GetAttrDefs(true);

        SetAttrValues(attrs);
    }  


    /// <summary>
    /// Gets the transition requirement attributes associated with this instance.
    /// </summary>
    /// <returns>
    /// A <see cref="TransitionRequirementAttributeSet"/> object instance containing the transition requirement attributes.
    /// </returns>
    public TransitionRequirementAttributeSet GetAttributes()
    {
        // Only Id, Name and Description are filled for a plain requirement.
        TransitionRequirementAttributeSet attrs = new TransitionRequirementAttributeSet();

        //Instance must be prepared.
        AttrValue[] attrValues = GetAttrValues();

        // Retrieved id can be null for new instances, but it won't be needed because this instance is used as relationship target.
        attrs.Id = Id;
        attrs.Name = Name;
        attrs.Description = Description;

        return attrs;
    }
    #endregion

    #region Relationships visibility provider

    /// <summary>
    /// TransitionRequirementsReverse.
    /// This relationship type is unlimited and optional.
    /// </summary>
    public ITransition[] TransitionRequirementsReverse
    {
        get
        {
            // This is the same relationship type as TransitionRequirements on a transition, read
            // from the target side. One requirement can therefore belong to several transitions.
            // The result is empty, never null, when none exist.
            var relationships = GetRelationships("IceNet.Lifecycle.TransitionRequirements", RelDirection.Reverse);
            var result = new ITransition[relationships.Length];
            for (int index = 0; index < relationships.Length; index++)
            {
                result[index] = relationships[index].ObjectFrom.Cast<ITransition>();
            }
            return result;
        }
    }

    /// <summary>
    /// Add new relationship <see cref="LifecycleTransitionRequirementsRelDef"/> to the end of the relationships collection
    /// </summary>
    /// <param name="pItem">object on the source side to build relationship from</param>
    public IRelationship AddTransitionRequirementsReverse(ITransition pItem)
    {
        // The argument order is reversed: the transition is the source and this requirement is the
        // target. This creates the same link as pItem.AddTransitionRequirements(this), again
        // without a duplicate check.
        return Repository.GetRelTypeByName("IceNet.Lifecycle.TransitionRequirements").CreateRelationship(pItem, this);
    }

    /// <summary>
    /// Remove all relationships <see cref="LifecycleTransitionRequirementsRelDef"/> from the source object to the current instance
    /// </summary>
    /// <param name="pItem">object on the source side to remove all relationships</param>
    /// <returns>count of deleted instances</returns>
    public Int32 RemoveTransitionRequirementsReverse(ITransition pItem) //custom
    {
        // Matched by source Id. Every link from that transition to this requirement is destroyed,
        // and 0 is returned when none matched. pItem must not be null.
        var relationships = GetRelationships("IceNet.Lifecycle.TransitionRequirements", RelDirection.Reverse);

        var result = 0;
        foreach (var relationship in relationships)
        {
            if (relationship.ObjectFrom.Id == pItem.Id)
            {
                relationship.Destroy();
                result++;
            }
        }
        return result;
    }

    /// <summary>
    /// Remove all relationships <see cref="LifecycleTransitionRequirementsRelDef"/> from any sources to the current instance
    /// </summary>
    public void ClearTransitionRequirementsReverse()
    {
        // Detaches this requirement from every transition; the transitions themselves remain.
        var relationships = GetRelationships("IceNet.Lifecycle.TransitionRequirements", RelDirection.Reverse);

        foreach (var relationship in relationships)
        {
            relationship.Destroy();
        }
    }

    /// <summary>
    /// Looks up at the relationship collection, tests if the collection contains relationship from the specified instance.
    /// </summary>
    /// <param name="pItem">object on the source side to test relationship from</param>
    /// <returns>returns true, if relationship from the source instance already exists</returns>
    public Boolean ContainsTransitionRequirementsReverse(ITransition pItem)
    {
        // pItem must not be null; the search stops at the first link whose source Id matches.
        var relationships = GetRelationships("IceNet.Lifecycle.TransitionRequirements", RelDirection.Reverse);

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
