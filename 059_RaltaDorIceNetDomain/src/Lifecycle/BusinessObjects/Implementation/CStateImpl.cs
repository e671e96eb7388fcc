/*
 * Adds lifecycle behaviour to a state: creating a transition to another state, deleting the state
 * together with its transitions, and listing the states a given object can be promoted to.
 * Transitions are found through the reverse TransitionFromState and TransitionToState relations
 * inherited from CStateImplBase. Lifecycle membership is read through LifecycleStatesReverse,
 * which throws unless the state has exactly one owning lifecycle. IsReferenced tells whether any
 * lifecycleable object points at this state.
 */
using System.Collections.Generic;
using RaltaDor.IceNet.Core;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Model.Implementation;
using RaltaDor.IceNet.Domain.Lifecycle.BusinessObjects.Queries;
using RaltaDor.IceNet.Sdk.Implementation;
using RaltaDor.IceNet.Sdk.Utils;

namespace RaltaDor.IceNet.Domain.Lifecycle.BusinessObjects.Implementation;

////////////////////////////////////////////////////////////////////////
/// Class: CStateImpl
////////////////////////////////////////////////////////////////////////
/// <summary>
/// Lifecycle state.
/// </summary>
////////////////////////////////////////////////////////////////////////
public class CStateImpl : CStateImplBase, IState
/*----------------------------------------------------------------------
  Begin of manually extendable area (CStateImpl.cs)
----------------------------------------------------------------------*/
/*--------------------------------------------------------------------
  End of manually extendable area (CStateImpl.cs)
--------------------------------------------------------------------*/
{
    #region Constructor

    public CStateImpl(IRepository pRepository, IObjectImpl pObject)
      : base(pRepository, pObject)
    {
    }

    #endregion

    #region ILifecycleState

    //~ Object implementation ..................................................

    //~ Instance methods .......................................................

    public ITransition CreateTransition(IState pFollowingState)
    {
        // Both states must belong to the same lifecycle, compared by lifecycle Id. If either state
        // has no lifecycle or more than one, LifecycleStatesReverse throws first.
        if (LifecycleStatesReverse.Id != pFollowingState.LifecycleStatesReverse.Id)
        {
            LifecycleUtils.ThrowLifecycleStatesNotOfSameLifecycle(null, Id, Name, pFollowingState.Id, pFollowingState.Name);
        }

        // At most one transition may exist per pair of from and to states. A second request for
        // the same target throws.
        foreach (ITransition transition in TransitionFromStateReverse)
        {
            if (transition.TransitionToState.Id == pFollowingState.Id)
            {
                LifecycleUtils.ThrowLifecycleTransitionAlreadyExists(null, LifecycleStatesReverse.Name, Name, pFollowingState.Name);
            }
        }

        // The transition is created in this state's folder with a fixed name and an empty
        // description. Its from and to states are assigned after creation.
        ITransition newTransition = Repository.GetObjTypeByName("IceNet.Lifecycle.Transition").Create<ITransition>(GetFolder(), "Lifecycle transition", "");
        newTransition.TransitionFromState = this;
        newTransition.TransitionToState = pFollowingState;

        return newTransition;
    }

    public void DeleteState()
    {
        // Transitions in both directions are deleted before Destroy, so no transition is left
        // pointing at the removed state.
        foreach (ITransition transition in TransitionFromStateReverse)
        {
            transition.DeleteTransition();
        }

        foreach (ITransition transition in TransitionToStateReverse)
        {
            transition.DeleteTransition();
        }

        Destroy();
    }

    public IState[] GetPromoteableStates(ILifecycleable pLifecycleable, string userName)
    {
        List<IState> result = new List<IState>();

        // Only outgoing transitions whose IsPromoteable check passes for this object and user
        // contribute a target state.
        foreach (ITransition transition in TransitionFromStateReverse)
        {
            if (transition.IsPromoteable(pLifecycleable, userName))
            {
                result.Add(transition.TransitionToState);
                // The just-added target is checked at once, and a null target throws with the
                // transition's Id. The returned array therefore never holds null.
                if (result[result.Count - 1] is null)
                {
                    LifecycleUtils.ThrowLifecycleTransitionTargetStateNotFound(null, transition.Id);
                }
            }
        }

        return result.ToArray();
    }

    public bool IsReferenced
    {
        get
        {
            // A database repository answers with a query, and only whether it returns any row
            // matters. Other repositories count the reverse LifecycleableState relations instead.
            if (Repository is Core.Database.IDatabaseRepository repository)
            {
                LifecycleStateExpandReferencingLifecycleablesQuery query =
                  new LifecycleStateExpandReferencingLifecycleablesQuery(repository);
                return query.Execute(Id, 1).Length > 0;
            }
            else
            {
                return LifecycleableStateReverse.Length > 0;
            }
        }
    }










}
#endregion
