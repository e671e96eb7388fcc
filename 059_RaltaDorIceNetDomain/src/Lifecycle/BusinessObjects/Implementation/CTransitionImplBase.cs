using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Model.Implementation;
using RaltaDor.IceNet.Sdk.Utils;

namespace RaltaDor.IceNet.Domain.Lifecycle.BusinessObjects.Implementation;
using RaltaDor.IceNet.Domain.Lifecycle.Extensibility;
using RaltaDor.IceNet.Sdk.Implementation;
using System;


/// <summary>
/// Represents transition between two states.
/// </summary>
public abstract class CTransitionImplBase : CObjectImplBase, ITransitionBase
{
    #region define members

    /// <summary>
    /// Creates implementation for given repository and implementation base on <see cref="CObjectImplBase"/>.
    /// </summary>
    /// <param name="pRepository">Repository context</param>
    /// <param name="pObject">Implementation base</param>
    public CTransitionImplBase(IRepository pRepository, IObjectImpl pObject) : base(pRepository, pObject) { }

    /// <summary>
    /// Sets the attributes for a <see cref="CTransitionImplBase"/> based on the specified attribute set.
    /// </summary>
    /// <param name="pAttributes">
    /// <see cref="TransitionAttributeSet"/> that contains attribute values to apply to the current instance. This set typically includes properties such as Name, Description, and other metadata attributes.
    /// </param>
    public void SetAttributes(TransitionAttributeSet pAttributes)
    {
        // An Id in the set must match this object; a null or empty Id skips the check.
        if (!String.IsNullOrEmpty(pAttributes.Id) && pAttributes.Id != base.Id)
        {
            ExceptionUtils.ThrowBoObjectIdMismatchOnAttrUpdate(Id, pAttributes.Id);
        }

        // Update value of Name property if supplied and current value of Name is different.
        if (!String.IsNullOrEmpty(pAttributes.Name) && base.Name != pAttributes.Name)
        {
            // A null or empty Name is ignored, so this method cannot clear Name.
            base.Name = pAttributes.Name;
        }

        // Update value of Description property if supplied and current value of Description is different.
        if (pAttributes.Description != null && base.Description != pAttributes.Description)
        {
            // Null means "leave unchanged"; an empty string does overwrite Description.
            base.Description = pAttributes.Description;
        }

        var attrs = new AttrValue[] { };

        // Sequence is necessary for GetAttrValue(AttrDef), indexing
        var attrdef = Repository.GetObjTypeByName("IceNet.Lifecycle.Transition").GetAttrDefs(true);

        SetAttrValues(attrs);
    }  


    /// <summary>
    /// Gets the transition attributes associated with this instance.
    /// </summary>
    /// <returns>
    /// A <see cref="TransitionAttributeSet"/> object instance containing the transition attributes.
    /// </returns>
    public TransitionAttributeSet GetAttributes()
    {
        // Only Id, Name and Description are filled for a transition.
        TransitionAttributeSet attrs = new TransitionAttributeSet();

        //Instance must be prepared.
        GetAttrValues();

        // Retrieved id can be null for new instances, but it won't be needed because this instance is used as relationship target.
        attrs.Id = Id;
        attrs.Name = Name;
        attrs.Description = Description;

        return attrs;
    }
    #endregion

    #region Relationships visibility provider

    /// <summary>
    /// TransitionActions
    /// </summary>
    public ILifecycleAction[] TransitionActions
    {
        get
        {
            // The result has one entry per relationship, in collection order. It is empty, never
            // null, when no actions are linked.
            var relationships = GetRelationships("IceNet.Lifecycle.TransitionActions", RelDirection.Forward);
            var result = new ILifecycleAction[relationships.Length];
            for (int index = 0; index < relationships.Length; index++)
            {
                result[index] = relationships[index].ObjectTo.Cast<ILifecycleAction>();
            }
            return result;
        }
    }

    /// <summary>
    /// Add new relationship <see cref="LifecycleTransitionActionsRelDef"/> to the end of the relationships collection
    /// </summary>
    /// <param name="pItem">object on the target side to build relationship to</param>
    public IRelationship AddTransitionActions(ILifecycleAction pItem)
    {
        // No duplicate check is made, so the same action can be linked more than once.
        // RemoveTransitionActions removes every such link.
        return Repository.GetRelTypeByName("IceNet.Lifecycle.TransitionActions").CreateRelationship(this, pItem);
    }

    /// <summary>
    /// Insert new relationship <see cref="LifecycleTransitionActionsRelDef"/> to the specified index of the relationships collection
    /// </summary>
    /// <param name="pItem">object on the target side to build relationship to</param>
    /// <param name="index">Index of the collection ordering to insert relationship to</param>
    public IRelationship InsertTransitionActions(Int32 index, ILifecycleAction pItem) //custom
    {
        // The relationship is created first and then moved, so the index refers to the
        // From-direction ordering of this relationship type.
        var relationship = Repository.GetRelTypeByName("IceNet.Lifecycle.TransitionActions").CreateRelationship(this, pItem);
        SetRelationshipIndex(RelDirection.Forward, relationship, index);
        return relationship;
    }

    /// <summary>
    /// Remove all relationships <see cref="LifecycleTransitionActionsRelDef"/> from the current instance to the target object
    /// </summary>
    /// <param name="pItem">object on the target side to remove all relationships</param>
    /// <returns>count of deleted instances</returns>
    public Int32 RemoveTransitionActions(ILifecycleAction pItem) //custom
    {
        // Links are matched by target Id, not by reference. Every link to that action is
        // destroyed, and 0 is returned when none exists. pItem must not be null.
        var relationships = GetRelationships("IceNet.Lifecycle.TransitionActions", RelDirection.Forward);

        var result = 0;
        foreach (var relationship in relationships)
        {
            if (relationship.ObjectTo.Id == pItem.Id)
            {
                relationship.Destroy();
                result++;
            }
        }
        return result;
    }

    /// <summary>
    /// Remove all relationships <see cref="LifecycleTransitionActionsRelDef"/> from the current instance to any targets
    /// </summary>
    public void ClearTransitionActions()
    {
        // Only the relationships are destroyed; the linked action objects stay.
        var relationships = GetRelationships("IceNet.Lifecycle.TransitionActions", RelDirection.Forward);

        foreach (var relationship in relationships)
        {
            relationship.Destroy();
        }
    }

    /// <summary>
    /// Looks up at the relationship collection, tests if the collection contains relationship to the specified instance.
    /// </summary>
    /// <param name="pItem">object on the target side to test relationship to</param>
    /// <returns>returns true, if relationship to the target instance already exists</returns>
    public Boolean ContainsTransitionActions(ILifecycleAction pItem)
    {
        // pItem must not be null; the search stops at the first link whose target Id matches.
        var relationships = GetRelationships("IceNet.Lifecycle.TransitionActions", RelDirection.Forward);

        foreach (var relationship in relationships)
        {
            if (relationship.ObjectTo.Id == pItem.Id)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// TransitionFromState
    /// This relationship type is mandatory. When assigning value to the property, all existing relationships of this type are destroyed
    /// and replaced by created relationship to the newly assigned value object.
    /// </summary>
    public IState TransitionFromState
    {
        get
        {
            IState result = default;
            // Exactly one link is valid. Zero links and more than one link each raise a
            // cardinality error.
            var relationships = GetRelationships("IceNet.Lifecycle.TransitionFromState", RelDirection.Forward);
            if (relationships.Length == 1)
            {
                result = relationships[0].ObjectTo.Cast<IState>();
            }
            else if (relationships.Length > 1)
            {
                ExceptionUtils.ThrowBoRelationshipCardinalityMoreThanOneReference(Id, ObjType.Name, "IceNet.Lifecycle.State", "IceNet.Lifecycle.TransitionFromState", RelDirection.Forward);
            }

            // Reached with no link, since result is still null then.
            if (result == null)
            {
                ExceptionUtils.ThrowBoRelationshipCardinalityMissingReference(Id, ObjType.Name, "IceNet.Lifecycle.State", "IceNet.Lifecycle.TransitionFromState", RelDirection.Forward);
            }

            return result;
        }
        set
        {
            // With more than one link, the error is raised before anything is destroyed or
            // created.
            var relType = Repository.GetRelTypeByName("IceNet.Lifecycle.TransitionFromState");
            var relationships = GetRelationships("IceNet.Lifecycle.TransitionFromState", RelDirection.Forward);
            if (relationships.Length == 1)
            {
                // The old link is destroyed before the new one is created, keeping at most one
                // link.
                relationships[0].Destroy();
            }
            else if (relationships.Length > 1)
            {
                ExceptionUtils.ThrowBoRelationshipCardinalityMoreThanOneReference(Id, ObjType.Name, "IceNet.Lifecycle.State", "IceNet.Lifecycle.TransitionFromState", RelDirection.Forward);
            }
            // Assigning null only removes the link. The getter then raises the missing-reference
            // error until a state is assigned again.
            if (value != null)
            {
                relType.CreateRelationship(this, value);
            }
        }
    }

    /// <summary>
    /// Test if TransitionFromState exists.
    /// </summary>
    public Boolean TryGetTransitionFromState(out IState pItem)
    {
        // Returns false when there is no link or when its target is not an IState. More than one
        // link still raises an error.
        pItem = default;
        var relationships = GetRelationships("IceNet.Lifecycle.TransitionFromState", RelDirection.Forward);
        if (relationships.Length == 1)
        {
            relationships[0].ObjectTo.TryCast(out pItem);
        }
        else if (relationships.Length > 1)
        {
            ExceptionUtils.ThrowBoRelationshipCardinalityMoreThanOneReference(Id, ObjType.Name, "IceNet.Lifecycle.State", "IceNet.Lifecycle.TransitionFromState", RelDirection.Forward);
        }

        return pItem != null;
    }

    /// <summary>
    /// TransitionRequirements
    /// </summary>
    public ITransitionRequirement[] TransitionRequirements
    {
        get
        {
            // One entry per linked requirement in collection order; an empty array when none
            // exist. IsPromoteable passes when this is empty.
            var relationships = GetRelationships("IceNet.Lifecycle.TransitionRequirements", RelDirection.Forward);
            var result = new ITransitionRequirement[relationships.Length];
            for (int index = 0; index < relationships.Length; index++)
            {
                result[index] = relationships[index].ObjectTo.Cast<ITransitionRequirement>();
            }
            return result;
        }
    }

    /// <summary>
    /// Add new relationship <see cref="LifecycleTransitionRequirementsRelDef"/> to the end of the relationships collection
    /// </summary>
    /// <param name="pItem">object on the target side to build relationship to</param>
    public IRelationship AddTransitionRequirements(ITransitionRequirement pItem)
    {
        // No duplicate check is made; the same requirement can be linked more than once and would
        // then be verified more than once.
        return Repository.GetRelTypeByName("IceNet.Lifecycle.TransitionRequirements").CreateRelationship(this, pItem);
    }

    /// <summary>
    /// Remove all relationships <see cref="LifecycleTransitionRequirementsRelDef"/> from the current instance to the target object
    /// </summary>
    /// <param name="pItem">object on the target side to remove all relationships</param>
    /// <returns>count of deleted instances</returns>
    public Int32 RemoveTransitionRequirements(ITransitionRequirement pItem) //custom
    {
        // Matched by target Id. All links to that requirement are destroyed and the count is
        // returned, 0 when none matched. pItem must not be null.
        var relationships = GetRelationships("IceNet.Lifecycle.TransitionRequirements", RelDirection.Forward);

        var result = 0;
        foreach (var relationship in relationships)
        {
            if (relationship.ObjectTo.Id == pItem.Id)
            {
                relationship.Destroy();
                result++;
            }
        }
        return result;
    }

    /// <summary>
    /// Remove all relationships <see cref="LifecycleTransitionRequirementsRelDef"/> from the current instance to any targets
    /// </summary>
    public void ClearTransitionRequirements()
    {
        // The requirement objects themselves stay; only the links are destroyed.
        var relationships = GetRelationships("IceNet.Lifecycle.TransitionRequirements", RelDirection.Forward);

        foreach (var relationship in relationships)
        {
            relationship.Destroy();
        }
    }

    /// <summary>
    /// Looks up at the relationship collection, tests if the collection contains relationship to the specified instance.
    /// </summary>
    /// <param name="pItem">object on the target side to test relationship to</param>
    /// <returns>returns true, if relationship to the target instance already exists</returns>
    public Boolean ContainsTransitionRequirements(ITransitionRequirement pItem)
    {
        var relationships = GetRelationships("IceNet.Lifecycle.TransitionRequirements", RelDirection.Forward);

        foreach (var relationship in relationships)
        {
            if (relationship.ObjectTo.Id == pItem.Id)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// TransitionToState
    /// This relationship type is mandatory. When assigning value to the property, all existing relationships of this type are destroyed
    /// and replaced by created relationship to the newly assigned value object.
    /// </summary>
    public IState TransitionToState
    {
        get
        {
            IState result = default;
            // Exactly one link is valid, as for TransitionFromState.
            var relationships = GetRelationships("IceNet.Lifecycle.TransitionToState", RelDirection.Forward);
            if (relationships.Length == 1)
            {
                result = relationships[0].ObjectTo.Cast<IState>();
            }
            else if (relationships.Length > 1)
            {
                ExceptionUtils.ThrowBoRelationshipCardinalityMoreThanOneReference(Id, ObjType.Name, "IceNet.Lifecycle.State", "IceNet.Lifecycle.TransitionToState", RelDirection.Forward);
            }

            // Reached with no link, since result is still null then.
            if (result == null)
            {
                ExceptionUtils.ThrowBoRelationshipCardinalityMissingReference(Id, ObjType.Name, "IceNet.Lifecycle.State", "IceNet.Lifecycle.TransitionToState", RelDirection.Forward);
            }

            return result;
        }
        set
        {
            var relType = Repository.GetRelTypeByName("IceNet.Lifecycle.TransitionToState");
            var relationships = GetRelationships("IceNet.Lifecycle.TransitionToState", RelDirection.Forward);
            // The old link is destroyed before the new one is created, so at most one link
            // remains. Null leaves the transition without a target state.
            if (relationships.Length == 1)
            {
                relationships[0].Destroy();
            }
            else if (relationships.Length > 1)
            {
                ExceptionUtils.ThrowBoRelationshipCardinalityMoreThanOneReference(Id, ObjType.Name, "IceNet.Lifecycle.State", "IceNet.Lifecycle.TransitionToState", RelDirection.Forward);
            }
            if (value != null)
            {
                relType.CreateRelationship(this, value);
            }
        }
    }

    /// <summary>
    /// Test if TransitionToState exists.
    /// </summary>
    public Boolean TryGetTransitionToState(out IState pItem)
    {
        pItem = default;
        // Returns false when there is no link or when its target is not an IState. More than one
        // link still raises an error.
        var relationships = GetRelationships("IceNet.Lifecycle.TransitionToState", RelDirection.Forward);
        if (relationships.Length == 1)
        {
            relationships[0].ObjectTo.TryCast(out pItem);
        }
        else if (relationships.Length > 1)
        {
            ExceptionUtils.ThrowBoRelationshipCardinalityMoreThanOneReference(Id, ObjType.Name, "IceNet.Lifecycle.State", "IceNet.Lifecycle.TransitionToState", RelDirection.Forward);
        }

        return pItem != null;
    }

    #endregion 
}
