namespace RaltaDor.IceNet.Domain.Lifecycle.Extensibility
{
    using RaltaDor.IceNet.Core.Model;
    using RaltaDor.IceNet.Domain.Lifecycle.BusinessObjects;

    /// <summary>
    /// Defines a lifecycle action.
    /// </summary>
    public interface ILifecycleActionExecutable
    {
        /// <summary>
        /// Executes actions required when promoting the object to a new state.
        /// </summary>
        /// <param name="pRepository">The repository.</param>
        /// <param name="pLifecycleable">The object to promote.</param>
        /// <param name="pFromState">Current state.</param>
        /// <param name="pToState">State to promote to.</param>
        /// <param name="pAction">LifecycleAction to execute.</param>
        void ExecutePromote(IRepository pRepository, ILifecycleable pLifecycleable, IState pFromState, IState pToState, ILifecycleAction pAction);
    }

    /// <summary>
    /// Defines a lifecycle transition requirement.
    /// </summary>
    public interface ILifecycleRequirementExecutable
    {
        /// <summary>
        /// Verify that a transition requirement is fullfilled.
        /// </summary>
        /// <param name="pRepository">The repository.</param>
        /// <param name="pLifecycleable">The object to promote.</param>
        /// <param name="pFromState">Current state.</param>
        /// <param name="pToState">State to promote to.</param>
        /// <param name="pRequirement">The requirement to verify.</param>
        /// <returns>True if the promote to the FollowingState is allowed.</returns>
        bool VerifyRequirement(IRepository pRepository, ILifecycleable pLifecycleable, IState pFromState, IState pToState, ITransitionRequirement pRequirement);
    }
}
