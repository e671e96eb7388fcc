namespace RaltaDor.IceNet.Domain.Lifecycle
{
    /// <summary>
    /// Error codes from the RaltaDor.IceNet.Domain.Lifecycle namespace.
    /// </summary>
    public enum LifecycleErrorCode
    {
        /// <summary>
        /// An unexpected exception was thrown.
        /// </summary>
        Unexpected = 7300,

        /// <summary>
        /// Internal error.
        /// </summary>
        InternalError = 7301,

        /// <summary>
        /// A lifecycle state with this name already exists on this object type and in this lifecycle.
        /// </summary>
        LifecycleStateAlreadyExists = 7320,

        /// <summary>
        /// The state object type is not compatible with any parent lifecycle's object type.
        /// </summary>
        LifecycleStateIncompatibleObjType = 7321,

        /// <summary>
        /// The two states do not belong to the same lifecycle.
        /// </summary>
        LifecycleStatesNotOfSameLifecycle = 7322,

        /// <summary>
        /// A transition between the specified states already exists.
        /// </summary>
        LifecycleTransitionAlreadyExists = 7323,

        /// <summary>
        /// The target state could not be found in passed lifecycle.
        /// </summary>
        LifecycleTransitionTargetStateNotFound = 7324,

        /// <summary>
        /// The lifecycledobject has no state assigned.
        /// </summary>
        LifecycleableHasNoStateAssigned = 7340,

        /// <summary>
        /// The IceNet.Lifecycle.LifecycleAction does not implement the IceNet.Lifecycle.LifecycleActionExecuteable interface.
        /// </summary>
        LifecycleActionDoesNotImplementExecutePromote = 7341,

        /// <summary>
        /// The IceNet.Lifecycle.TransitionRequirement does not implement the IceNet.Lifecycle.TransitionRequirementExecutable interface.
        /// </summary>
        TransitionRequirementDoesNotImplementExecuteVerify = 7342,

        /// <summary>
        /// There is no transition between the specified states.
        /// </summary>
        PromoteNoTransitionBetweenStates = 7360,

        /// <summary>
        /// Multiple transitions found.
        /// </summary>
        PromoteMultipleTransitionsBetweenStates = 7361,

        /// <summary>
        /// Transition requirements not fullfilled.
        /// </summary>
        PromoteTransitionRequirementFailed = 7362,
    }
}
