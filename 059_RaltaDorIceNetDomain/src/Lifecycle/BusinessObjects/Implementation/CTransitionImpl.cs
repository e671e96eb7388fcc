using System;

using RaltaDor.IceNet.Sdk.Implementation;
using RaltaDor.IceNet.Sdk.Database;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Model.Implementation;

namespace RaltaDor.IceNet.Domain.Lifecycle.BusinessObjects.Implementation;

/// <summary>
/// Represents transition between two states.
/// </summary>
public class CTransitionImpl : CTransitionImplBase, ITransition
{
    /// <summary>
    /// Creates a new instance of the <see cref="CTransitionImpl"/> object using the specified repository and object implementation provider.
    /// </summary>
    /// <param name="pRepository">
    /// Repository context for type resolution and communication with the underlying storage.
    /// </param>
    /// <param name="pObject">
    /// object implementation.
    /// </param>
    public CTransitionImpl(IRepository pRepository, IObjectImpl pObject) : base(pRepository, pObject)
    {

    }

    /// <summary>
    /// Deletes this transition.
    /// </summary>
    public void DeleteTransition()
    {
        Destroy();
    }

    /// <summary>
    /// Checks if transition could be performed to change state of lifecycle-able object. Checks both the user 
    /// and transition requirements.
    /// </summary>
    /// <param name="pLifecycleable">Object to be promoted implementing <see cref="ILifecycleable"/>.</param>
    /// <param name="userName">User name to check.</param>
    /// <returns>True if transition could be performed.</returns>
    public bool IsPromoteable(ILifecycleable pLifecycleable, string userName)
    {
        // Starts as allowed, so the transition passes when permission checks are off and it has no
        // requirements.
        bool isAllowed = true;

        // check user
        if (isAllowed && LifecycleConfig.Settings[Repository].CheckTransitionPermissions)
        {
            // Execute permission is checked only when the repository is a database repository;
            // other repository kinds pass this step unchecked.
            if (Repository is IDatabaseRepository dbRepository)
                isAllowed = dbRepository.HasAuthorization(this, userName, AuthorizationLevel.Write);
        }

        // check requirements
        if (isAllowed)
        {
            // Read once into a local, because each read of TransitionRequirements queries the
            // relationships again.
            ITransitionRequirement[] requirements = TransitionRequirements;

            if (requirements.Length > 0)
            {
                // The states are read only when at least one requirement exists. Their getters
                // throw on a missing or duplicate state link, so a transition without requirements
                // never hits that error here.
                IState fromState = TransitionFromState;
                IState toState = TransitionToState;

                foreach (ITransitionRequirement requirement in requirements)
                {
                    // No early exit: every requirement is verified even after one fails. Side
                    // effects and exceptions of later requirements still happen, and an exception
                    // from any requirement propagates to the caller.
                    if (!requirement.VerifyRequirement(pLifecycleable, fromState, toState))
                    {
                        isAllowed = false;
                    }
                }
            }
        }

        return isAllowed;
    }  
}
