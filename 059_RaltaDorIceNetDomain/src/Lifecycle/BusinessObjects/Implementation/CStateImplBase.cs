using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Model.Implementation;
using RaltaDor.IceNet.Domain.Lifecycle.BusinessObjects;
using RaltaDor.IceNet.Sdk.Implementation;
using RaltaDor.IceNet.Sdk.Utils;

namespace RaltaDor.IceNet.Domain.Lifecycle.BusinessObjects.Implementation;

////////////////////////////////////////////////////////////////////////
/// Class: CStateImplBase
////////////////////////////////////////////////////////////////////////
/// <summary>
/// Lifecycle state.
/// </summary>
////////////////////////////////////////////////////////////////////////
public abstract class CStateImplBase : CObjectImplBase, IStateBase
{
    #region Constructor

    /// <summary>
    /// Builds the wrapper over an existing repository object; the class is abstract, so only a
    /// subclass can be created from it.
    /// </summary>
    public CStateImplBase(IRepository pRepository, IObjectImpl pObject)
      : base(pRepository, pObject)
    {
    }

    #endregion

    #region IObject

    //~ Instance methods .......................................................

    //~ Methods .......................................................

    public void SetAttributes(StateAttributeSet pAttributes)
    {
        // A null or empty Id skips the check. A different Id throws before anything changes.
        if (!string.IsNullOrEmpty(pAttributes.Id) && (pAttributes.Id != Id))
        {
            ExceptionUtils.ThrowBoObjectIdMismatchOnAttrUpdate(Id, pAttributes.Id);
        }

        if (!string.IsNullOrEmpty(pAttributes.Name) && (Name != pAttributes.Name))
        {
            Name = pAttributes.Name;
        }

        if ((pAttributes.Description != null) && (Description != pAttributes.Description))
        {
            Description = pAttributes.Description;
        }

        // No attributes of its own, so only Id, Name and Description are ever updated.
        AttrValue[] attrValues =
        [
        ];

        Repository.GetObjTypeByName("IceNet.Lifecycle.State").GetAttrDefs(true);


        SetAttrValues(attrValues);
    }

    public StateAttributeSet GetAttributes()
    {
        StateAttributeSet lAttributes = new StateAttributeSet();
        AttrValue[] attrValues = GetAttrValues();

        lAttributes.Id = Id;
        lAttributes.Name = Name;
        lAttributes.Description = Description;

        return lAttributes;
    }

    /// <summary>
    /// Targets of the relationships where this state is the source, in relationship order. A new
    /// array is built on each read, so changing it does not change the relationships.
    /// </summary>
    public ILifecycleAction[] StateEnterActions
    {
        get
        {
            var rels = this.GetRelationships("IceNet.Lifecycle.StateEnterActions", RelDirection.Forward);
            var result = new ILifecycleAction[rels.Length];
            for (int i = 0; i < rels.Length; i++)
            {
                result[i] = rels[i].ObjectTo.Cast<ILifecycleAction>();
            }
            return result;
        }
    }

    /// <summary>
    /// Creates a new relationship StateEnterActions to the given object.
    /// </summary>
    /// <param name="pItem">Target of new relationship</param>
    /// <returns>New relationship</returns>
    public IRelationship AddStateEnterActions(ILifecycleAction pItem)
    {
        // There is no duplicate check. Adding the same action twice gives two relationships.
        return Repository.GetRelTypeByName("IceNet.Lifecycle.StateEnterActions").CreateRelationship(this, pItem, "");
    }

    /// <summary>
    /// Creates a new relationship StateEnterActions with an index defined by this object.
    /// </summary>
    /// <param name="index"></param>
    /// <param name="pItem">Target of new relationship</param>
    /// <returns></returns>
    public IRelationship InsertStateEnterActions(int index, ILifecycleAction pItem)
    {
        // The index is set after creation and applies among this state's source relationships.
        IRelationship rel = Repository.GetRelTypeByName("IceNet.Lifecycle.StateEnterActions").CreateRelationship(this, pItem, "");
        SetRelationshipIndex(RelDirection.Forward, rel, index);
        return rel;
    }

    /// <summary>
    /// Removes all relationship StateEnterActions to the given object.
    /// </summary>
    /// <param name="pItem">Target of relationships</param>
    /// <returns>Number of removed relationships</returns>
    public int RemoveStateEnterActions(ILifecycleAction pItem)
    {
        // Matching is by Id, not by reference. Every matching relationship is destroyed, and the
        // count is 0 when none matches.
        IRelationship[] rels = GetRelationships("IceNet.Lifecycle.StateEnterActions", RelDirection.Forward);
        int counter = 0;
        foreach (var rel in rels)
        {
            if (rel.ObjectTo.Id == pItem.Id)
            {
                rel.Destroy();
                counter++;
            }
        }
        return counter;
    }

    /// <summary>
    /// Removes all relationships StateEnterActions.
    /// </summary>
    public void ClearStateEnterActions()
    {
        foreach (IRelationship rel in GetRelationships("IceNet.Lifecycle.StateEnterActions", RelDirection.Forward))
        {
            rel.Destroy();
        }
    }

    /// <summary>
    /// Returns true if a relationship to the given object exists.
    /// </summary>
    /// <param name="pItem">Target of relationship</param>
    /// <returns>True if relationship exists</returns>
    public bool ContainsStateEnterActions(ILifecycleAction pItem)
    {
        // A linear scan over the relationships, comparing Ids.
        foreach (IRelationship rel in GetRelationships("IceNet.Lifecycle.StateEnterActions", RelDirection.Forward))
        {
            if (rel.ObjectTo.Id == pItem.Id)
            {
                return true;
            }
        }
        return false;
    }
    /// <summary>
    /// Items whose state is this one. This state is the target and each item is the source.
    /// </summary>
    public ILifecycleable[] LifecycleableStateReverse
    {
        get
        {
            var rels = this.GetRelationships("IceNet.Lifecycle.LifecycleableState", RelDirection.Reverse);
            var result = new ILifecycleable[rels.Length];
            for (int i = 0; i < rels.Length; i++)
            {
                result[i] = rels[i].ObjectFrom.Cast<ILifecycleable>();
            }
            return result;
        }
    }

    /// <summary>
    /// Creates a new relationship LifecycleableState to the given object.
    /// </summary>
    /// <param name="pItem">Target of new relationship</param>
    /// <returns>New relationship</returns>
    public IRelationship AddLifecycleableStateReverse(ILifecycleable pItem)
    {
        // The item is created as the source and this state as the target, matching the reverse
        // direction.
        return Repository.GetRelTypeByName("IceNet.Lifecycle.LifecycleableState").CreateRelationship(pItem, this, "");
    }

    /// <summary>
    /// Removes all relationship LifecycleableState to the given object.
    /// </summary>
    /// <param name="pItem">Target of relationships</param>
    /// <returns>Number of removed relationships</returns>
    public int RemoveLifecycleableStateReverse(ILifecycleable pItem)
    {
        // Every relationship from the given item is destroyed, by Id, and the count is returned.
        IRelationship[] rels = GetRelationships("IceNet.Lifecycle.LifecycleableState", RelDirection.Reverse);
        int counter = 0;
        foreach (var rel in rels)
        {
            if (rel.ObjectFrom.Id == pItem.Id)
            {
                rel.Destroy();
                counter++;
            }
        }
        return counter;
    }

    /// <summary>
    /// Removes all relationships LifecycleableState.
    /// </summary>
    public void ClearLifecycleableStateReverse()
    {
        foreach (IRelationship rel in GetRelationships("IceNet.Lifecycle.LifecycleableState", RelDirection.Reverse))
        {
            rel.Destroy();
        }
    }

    /// <summary>
    /// Returns true if a relationship to the given object exists.
    /// </summary>
    /// <param name="pItem">Target of relationship</param>
    /// <returns>True if relationship exists</returns>
    public bool ContainsLifecycleableStateReverse(ILifecycleable pItem)
    {
        foreach (IRelationship rel in GetRelationships("IceNet.Lifecycle.LifecycleableState", RelDirection.Reverse))
        {
            if (rel.ObjectFrom.Id == pItem.Id)
            {
                return true;
            }
        }
        return false;
    }
    /// <summary>
    /// Exactly one owning lifecycle is required. Zero or more than one throws.
    /// </summary>
    public ILifecycle LifecycleStatesReverse
    {
        get
        {
            ILifecycle? result = null;
            var rels = this.GetRelationships("IceNet.Lifecycle.LifecycleStates", RelDirection.Reverse);
            if (rels.Length == 1)
            {
                result = rels[0].ObjectFrom.Cast<ILifecycle>();
            }
            else if (rels.Length > 1)
            {
                ExceptionUtils.ThrowBoRelationshipCardinalityMoreThanOneReference(Id, ObjType.Name, "IceNet.Lifecycle.Lifecycle", "IceNet.Lifecycle.LifecycleStates", RelDirection.Reverse);
            }

            if (result is null)
            {
                ExceptionUtils.ThrowBoRelationshipCardinalityMissingReference(Id, ObjType.Name, "IceNet.Lifecycle.Lifecycle", "IceNet.Lifecycle.LifecycleStates", RelDirection.Reverse);
            }

            return result!;
        }
        set
        {
            // The existing link is removed first, so at most one remains. More than one throws
            // before anything is removed. Null only removes.
            IRelType relType = Repository.GetRelTypeByName("IceNet.Lifecycle.LifecycleStates");
            var rels = this.GetRelationships("IceNet.Lifecycle.LifecycleStates", RelDirection.Reverse);
            if (rels.Length == 1)
            {
                rels[0].Destroy();
            }
            else if (rels.Length > 1)
            {
                ExceptionUtils.ThrowBoRelationshipCardinalityMoreThanOneReference(Id, ObjType.Name, "IceNet.Lifecycle.Lifecycle", "IceNet.Lifecycle.LifecycleStates", RelDirection.Reverse);
            }
            if (!(value is null))
            {
                relType.CreateRelationship(value, this, "");
            }
        }
    }

    /// <summary>
    /// Returns true if a relationship exists and returns the target of the relationship.
    /// </summary>
    /// <param name="pItem">Result out parameter</param>
    /// <returns>Returns if a new relationship exists and returns its target</returns>
    public bool TryGetLifecycleStatesReverse(out ILifecycle? pItem)
    {
        // Returns false when there is no lifecycle or the cast does not succeed. More than one
        // still throws.
        pItem = null;
        var rels = this.GetRelationships("IceNet.Lifecycle.LifecycleStates", RelDirection.Reverse);
        if (rels.Length == 1)
        {
            rels[0].ObjectFrom.TryCast(out pItem);
        }
        else if (rels.Length > 1)
        {
            ExceptionUtils.ThrowBoRelationshipCardinalityMoreThanOneReference(Id, ObjType.Name, "IceNet.Lifecycle.Lifecycle", "IceNet.Lifecycle.LifecycleStates", RelDirection.Reverse);
        }
        return pItem is not null;
    }
    /// <summary>
    /// Outgoing transitions: those whose from-state is this state.
    /// </summary>
    public ITransition[] TransitionFromStateReverse
    {
        get
        {
            var rels = this.GetRelationships("IceNet.Lifecycle.TransitionFromState", RelDirection.Reverse);
            var result = new ITransition[rels.Length];
            for (int i = 0; i < rels.Length; i++)
            {
                result[i] = rels[i].ObjectFrom.Cast<ITransition>();
            }
            return result;
        }
    }

    /// <summary>
    /// Creates a new relationship TransitionFromState to the given object.
    /// </summary>
    /// <param name="pItem">Target of new relationship</param>
    /// <returns>New relationship</returns>
    public IRelationship AddTransitionFromStateReverse(ITransition pItem)
    {
        // The transition is the source and this state the target.
        return Repository.GetRelTypeByName("IceNet.Lifecycle.TransitionFromState").CreateRelationship(pItem, this, "");
    }

    /// <summary>
    /// Removes all relationship TransitionFromState to the given object.
    /// </summary>
    /// <param name="pItem">Target of relationships</param>
    /// <returns>Number of removed relationships</returns>
    public int RemoveTransitionFromStateReverse(ITransition pItem)
    {
        // Matching is by Id. Every match is destroyed and the count is returned.
        IRelationship[] rels = GetRelationships("IceNet.Lifecycle.TransitionFromState", RelDirection.Reverse);
        int counter = 0;
        foreach (var rel in rels)
        {
            if (rel.ObjectFrom.Id == pItem.Id)
            {
                rel.Destroy();
                counter++;
            }
        }
        return counter;
    }

    /// <summary>
    /// Removes all relationships TransitionFromState.
    /// </summary>
    public void ClearTransitionFromStateReverse()
    {
        foreach (IRelationship rel in GetRelationships("IceNet.Lifecycle.TransitionFromState", RelDirection.Reverse))
        {
            rel.Destroy();
        }
    }

    /// <summary>
    /// Returns true if a relationship to the given object exists.
    /// </summary>
    /// <param name="pItem">Target of relationship</param>
    /// <returns>True if relationship exists</returns>
    public bool ContainsTransitionFromStateReverse(ITransition pItem)
    {
        foreach (IRelationship rel in GetRelationships("IceNet.Lifecycle.TransitionFromState", RelDirection.Reverse))
        {
            if (rel.ObjectFrom.Id == pItem.Id)
            {
                return true;
            }
        }
        return false;
    }
    /// <summary>
    /// Incoming transitions: those whose to-state is this state.
    /// </summary>
    public ITransition[] TransitionToStateReverse
    {
        get
        {
            var rels = this.GetRelationships("IceNet.Lifecycle.TransitionToState", RelDirection.Reverse);
            var result = new ITransition[rels.Length];
            for (int i = 0; i < rels.Length; i++)
            {
                result[i] = rels[i].ObjectFrom.Cast<ITransition>();
            }
            return result;
        }
    }

    /// <summary>
    /// Creates a new relationship TransitionToState to the given object.
    /// </summary>
    /// <param name="pItem">Target of new relationship</param>
    /// <returns>New relationship</returns>
    public IRelationship AddTransitionToStateReverse(ITransition pItem)
    {
        // The transition is the source and this state the target.
        return Repository.GetRelTypeByName("IceNet.Lifecycle.TransitionToState").CreateRelationship(pItem, this, "");
    }

    /// <summary>
    /// Removes all relationship TransitionToState to the given object.
    /// </summary>
    /// <param name="pItem">Target of relationships</param>
    /// <returns>Number of removed relationships</returns>
    public int RemoveTransitionToStateReverse(ITransition pItem)
    {
        // Matching is by Id. Every match is destroyed and the count is returned.
        IRelationship[] rels = GetRelationships("IceNet.Lifecycle.TransitionToState", RelDirection.Reverse);
        int counter = 0;
        foreach (var rel in rels)
        {
            if (rel.ObjectFrom.Id == pItem.Id)
            {
                rel.Destroy();
                counter++;
            }
        }
        return counter;
    }

    /// <summary>
    /// Removes all relationships TransitionToState.
    /// </summary>
    public void ClearTransitionToStateReverse()
    {
        foreach (IRelationship rel in GetRelationships("IceNet.Lifecycle.TransitionToState", RelDirection.Reverse))
        {
            rel.Destroy();
        }
    }

    /// <summary>
    /// Returns true if a relationship to the given object exists.
    /// </summary>
    /// <param name="pItem">Target of relationship</param>
    /// <returns>True if relationship exists</returns>
    public bool ContainsTransitionToStateReverse(ITransition pItem)
    {
        foreach (IRelationship rel in GetRelationships("IceNet.Lifecycle.TransitionToState", RelDirection.Reverse))
        {
            if (rel.ObjectFrom.Id == pItem.Id)
            {
                return true;
            }
        }
        return false;
    }
}
#endregion
