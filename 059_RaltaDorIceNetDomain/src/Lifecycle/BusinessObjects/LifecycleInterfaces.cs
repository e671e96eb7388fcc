namespace RaltaDor.IceNet.Domain.Lifecycle.BusinessObjects
{
    using System;
    using System.Linq;
    using RaltaDor.IceNet.Core.Model;
    using RaltaDor.IceNet.Core.Model.Implementation;

    /// <summary>
    /// Lifecycle package constants.
    /// </summary>
    public static class LifecycleConstants
    {
        /// <summary>
        /// Object type constants.
        /// </summary>
        public static class ObjType
        {
            /// <summary>
            /// IceNet.Lifecycle.InitialState
            /// </summary>
            public const string InitialState = "IceNet.Lifecycle.InitialState";

            /// <summary>
            /// IceNet.Lifecycle.Lifecycle
            /// </summary>
            public const string Lifecycle = "IceNet.Lifecycle.Lifecycle";

            /// <summary>
            /// IceNet.Lifecycle.Lifecycleable
            /// </summary>
            public const string Lifecycleable = "IceNet.Lifecycle.Lifecycleable";

            /// <summary>
            /// IceNet.Lifecycle.LifecycleAction
            /// </summary>
            public const string LifecycleAction = "IceNet.Lifecycle.LifecycleAction";

            /// <summary>
            /// IceNet.Lifecycle.LifecycleProgramAction
            /// </summary>
            public const string LifecycleProgramAction = "IceNet.Lifecycle.LifecycleProgramAction";

            /// <summary>
            /// IceNet.Lifecycle.LifecycleScriptAction
            /// </summary>
            public const string LifecycleScriptAction = "IceNet.Lifecycle.LifecycleScriptAction";

            /// <summary>
            /// IceNet.Lifecycle.StandardState
            /// </summary>
            public const string StandardState = "IceNet.Lifecycle.StandardState";

            /// <summary>
            /// IceNet.Lifecycle.State
            /// </summary>
            public const string State = "IceNet.Lifecycle.State";

            /// <summary>
            /// IceNet.Lifecycle.TerminalState
            /// </summary>
            public const string TerminalState = "IceNet.Lifecycle.TerminalState";

            /// <summary>
            /// IceNet.Lifecycle.Transition
            /// </summary>
            public const string Transition = "IceNet.Lifecycle.Transition";

            /// <summary>
            /// IceNet.Lifecycle.TransitionProgramRequirement
            /// </summary>
            public const string TransitionProgramRequirement = "IceNet.Lifecycle.TransitionProgramRequirement";

            /// <summary>
            /// IceNet.Lifecycle.TransitionRequirement
            /// </summary>
            public const string TransitionRequirement = "IceNet.Lifecycle.TransitionRequirement";

            /// <summary>
            /// IceNet.Lifecycle.TransitionScriptRequirement
            /// </summary>
            public const string TransitionScriptRequirement = "IceNet.Lifecycle.TransitionScriptRequirement";
        }

        /// <summary>
        /// Package constants.
        /// </summary>
        public static class Package
        {
            /// <summary>
            /// IceNet.AuditTrail
            /// </summary>
            public const string AuditTrail = "IceNet.AuditTrail";

            /// <summary>
            /// IceNet.Lifecycle
            /// </summary>
            public const string Lifecycle = "IceNet.Lifecycle";
        }

        /// <summary>
        /// RelType constants.
        /// </summary>
        public static class RelType
        {
            /// <summary>
            /// IceNet.Lifecycle.LifecycleableState
            /// </summary>
            public const string LifecycleableState = "IceNet.Lifecycle.LifecycleableState";

            /// <summary>
            /// IceNet.Lifecycle.LifecycleStates
            /// </summary>
            public const string LifecycleStates = "IceNet.Lifecycle.LifecycleStates";

            /// <summary>
            /// IceNet.Lifecycle.StateEnterActions
            /// </summary>
            public const string StateEnterActions = "IceNet.Lifecycle.StateEnterActions";

            /// <summary>
            /// IceNet.Lifecycle.TransitionActions
            /// </summary>
            public const string TransitionActions = "IceNet.Lifecycle.TransitionActions";

            /// <summary>
            /// IceNet.Lifecycle.TransitionFromState
            /// </summary>
            public const string TransitionFromState = "IceNet.Lifecycle.TransitionFromState";

            /// <summary>
            /// IceNet.Lifecycle.TransitionRequirements
            /// </summary>
            public const string TransitionRequirements = "IceNet.Lifecycle.TransitionRequirements";

            /// <summary>
            /// IceNet.Lifecycle.TransitionToState
            /// </summary>
            public const string TransitionToState = "IceNet.Lifecycle.TransitionToState";
        }

        /// <summary>
        /// Object constants.
        /// </summary>
        public static class Object
        {
            /// <summary>
            /// Config.IceNet.Lifecycle
            /// </summary>
            public const string LifecycleConfig = "Config.IceNet.Lifecycle";
        }

        /// <summary>
        /// Folder constants.
        /// </summary>
        public static class Folder
        {
            /// <summary>
            /// Folder name constant.
            /// </summary>
            public const string LifecycleConfig = Object.LifecycleConfig;
        }

        /// <summary>
        /// AttrType constants.
        /// </summary>
        public static class AttrType
        {
            /// <summary>
            /// IceNet.Lifecycle.ProgramName
            /// </summary>
            public const string ProgramName = "IceNet.Lifecycle.ProgramName";
        }

        /// <summary>
        /// ObjAttrDef constants.
        /// </summary>
        public static class ObjAttrDef
        {
            /// <summary>
            /// IceNet.Lifecycle.LifecycleProgramAction
            /// </summary>
            public static class LifecycleProgramAction
            {
                /// <summary>
                /// ProgramName
                /// </summary>
                public const string ProgramName = "ProgramName";
            }

            /// <summary>
            /// IceNet.Lifecycle.TransitionProgramRequirement
            /// </summary>
            public static class TransitionProgramRequirement
            {
                /// <summary>
                /// ProgramName
                /// </summary>
                public const string ProgramName = "ProgramName";
            }
        }
    }

    /// <summary>
    /// Defines an object of type InitialStateBase or a derived type.
    /// </summary>
    public interface IInitialStateBase : IObject
    {
        /// <summary>
        /// Sets an object's attributes.
        /// </summary>
        /// <param name="pAttributes">The object's attribute sets.</param>
        void SetAttributes(InitialStateAttributeSet pAttributes);

        /// <summary>
        /// Gets an object's attributes.
        /// </summary>
        /// <returns>The object's attributes.</returns>
        InitialStateAttributeSet GetAttributes();
    }

    /// <summary>
    /// Defines an object of type LifecycleActionBase or a derived type.
    /// </summary>
    public interface ILifecycleActionBase : IObject
    {
        /// <summary>
        /// IceNet.Lifecycle.StateEnterActionsReverse
        /// </summary>
        IState[] StateEnterActionsReverse { get; }

        /// <summary>
        /// Adds a item to the StateEnterActionsReverse collection.
        /// </summary>
        /// <param name="pItem">The item to add.</param>
        /// <returns>The new IceNet.Lifecycle.StateEnterActions relationship.</returns>
        IceNet.Core.Model.IRelationship AddStateEnterActionsReverse(IState pItem);

        /// <summary>
        /// Removes a item from the StateEnterActionsReverse collection.
        /// </summary>
        /// <param name="pItem">The item to remove.</param>
        /// <returns>The index of the removed item.</returns>
        int RemoveStateEnterActionsReverse(IState pItem);

        /// <summary>
        /// Clears the StateEnterActionsReverse collection.
        /// </summary>
        void ClearStateEnterActionsReverse();

        /// <summary>
        /// Checks whether the StateEnterActionsReverse collection contains a given item.
        /// </summary>
        /// <param name="pItem">The item to look for.</param>
        /// <returns>True if the item is in the collection.</returns>
        bool ContainsStateEnterActionsReverse(IState pItem);

        /// <summary>
        /// IceNet.Lifecycle.TransitionActionsReverse
        /// </summary>
        ITransition[] TransitionActionsReverse { get; }

        /// <summary>
        /// Adds a item to the TransitionActionsReverse collection.
        /// </summary>
        /// <param name="pItem">The item to add.</param>
        /// <returns>The new IceNet.Lifecycle.TransitionActions relationship.</returns>
        IceNet.Core.Model.IRelationship AddTransitionActionsReverse(ITransition pItem);

        /// <summary>
        /// Removes a item from the TransitionActionsReverse collection.
        /// </summary>
        /// <param name="pItem">The item to remove.</param>
        /// <returns>The index of the removed item.</returns>
        int RemoveTransitionActionsReverse(ITransition pItem);

        /// <summary>
        /// Clears the TransitionActionsReverse collection.
        /// </summary>
        void ClearTransitionActionsReverse();

        /// <summary>
        /// Checks whether the TransitionActionsReverse collection contains a given item.
        /// </summary>
        /// <param name="pItem">The item to look for.</param>
        /// <returns>True if the item is in the collection.</returns>
        bool ContainsTransitionActionsReverse(ITransition pItem);

        /// <summary>
        /// Sets an object's attributes.
        /// </summary>
        /// <param name="pAttributes">The object's attribute sets.</param>
        void SetAttributes(LifecycleActionAttributeSet pAttributes);

        /// <summary>
        /// Gets an object's attributes.
        /// </summary>
        /// <returns>The object's attributes.</returns>
        LifecycleActionAttributeSet GetAttributes();
    }

    /// <summary>
    /// Defines an object of type LifecycleAction or a derived type.
    /// </summary>
    public interface ILifecycleAction : ILifecycleActionBase, IObject
    {
        /// <summary>
        /// Executes actions required when promoting the object to a new state.
        /// </summary>
        /// <param name="pLifecycleable">The object to promote.</param>
        /// <param name="pFromState">Current state.</param>
        /// <param name="pToState">State to promote to.</param>
        void ExecutePromote(ILifecycleable pLifecycleable, IState pFromState, IState pToState);
    }

    /// <summary>
    /// Description for an interface implemented by IceNet.Lifecycle.LifecycleActionExecutePromote methods.
    /// </summary>
    public interface ILifecycleActionExecutePromote : IObject
    {
        /// <summary>
        /// Executes actions required when promoting the object to a new state.
        /// </summary>
        /// <param name="pLifecycleable">The object to promote.</param>
        /// <param name="pFromState">Current state.</param>
        /// <param name="pToState">State to promote to.</param>
        void ExecutePromote(ILifecycleable pLifecycleable, IState pFromState, IState pToState);
    }

    /// <summary>
    /// Defines an object of type LifecycleBase or a derived type.
    /// </summary>
    public interface ILifecycleBase : IObject
    {
        /// <summary>
        /// IceNet.Lifecycle.LifecycleStates
        /// </summary>
        IState[] LifecycleStates { get; }

        /// <summary>
        /// Adds a item to the LifecycleStates collection.
        /// </summary>
        /// <param name="pItem">The item to add.</param>
        /// <returns>The new IceNet.Lifecycle.LifecycleStates relationship.</returns>
        IceNet.Core.Model.IRelationship AddLifecycleStates(IState pItem);

        /// <summary>
        /// Inserts a item to the LifecycleStates collection.
        /// </summary>
        /// <param name="index">Zero-based index where the item should be inserted.</param>
        /// <param name="pItem">The item to insert.</param>
        /// <returns>The new IceNet.Lifecycle.LifecycleStates relationship.</returns>
        IceNet.Core.Model.IRelationship InsertLifecycleStates(int index, IState pItem);

        /// <summary>
        /// Removes a item from the LifecycleStates collection.
        /// </summary>
        /// <param name="pItem">The item to remove.</param>
        /// <returns>The index of the removed item.</returns>
        int RemoveLifecycleStates(IState pItem);

        /// <summary>
        /// Clears the LifecycleStates collection.
        /// </summary>
        void ClearLifecycleStates();

        /// <summary>
        /// Checks whether the LifecycleStates collection contains a given item.
        /// </summary>
        /// <param name="pItem">The item to look for.</param>
        /// <returns>True if the item is in the collection.</returns>
        bool ContainsLifecycleStates(IState pItem);

        /// <summary>
        /// Sets an object's attributes.
        /// </summary>
        /// <param name="pAttributes">The object's attribute sets.</param>
        void SetAttributes(LifecycleAttributeSet pAttributes);

        /// <summary>
        /// Gets an object's attributes.
        /// </summary>
        /// <returns>The object's attributes.</returns>
        LifecycleAttributeSet GetAttributes();
    }

    /// <summary>
    /// Defines an object of type Lifecycle or a derived type.
    /// </summary>
    public interface ILifecycle : ILifecycleBase, IObject
    {
        /// <summary>
        /// The InitialStates relationship collection.
        /// </summary>
        IState[] InitialStates { get; }

        /// <summary>
        /// The StandardStates relationship collection.
        /// </summary>
        IState[] StandardStates { get; }

        /// <summary>
        /// The TerminalStates relationship collection.
        /// </summary>
        IState[] TerminalStates { get; }

        /// <summary>
        /// Deletes a lifecycle and all related states, actions and transitions...
        /// </summary>
        void DeleteLifecycle();

        /// <summary>
        /// Creates a state.
        /// </summary>
        /// <param name="pObjType">Object type name</param>
        /// <param name="name">State Name</param>
        /// <param name="description">State description</param>
        /// <returns>The new state.</returns>
        IState CreateState(IObjType pObjType, string name, string description);

        /// <summary>
        /// True if the lifecycle is referenced by a lifecycleables state assignment.
        /// </summary>
        bool IsReferenced { get; }
    }

    /// <summary>
    /// Defines an object of type LifecycleProgramActionBase or a derived type.
    /// </summary>
    public interface ILifecycleProgramActionBase : IObject
    {
        /// <summary>
        /// Program name.
        /// </summary>
        string ProgramName { get; set; }

        /// <summary>
        /// Gets the value of the ProgramName attribute.
        /// </summary>
        /// <param name="value">When this method returns, contains the value of the ProgramName attribute.</param>
        /// <returns>True if the ProgramName attribute exist, otherwise false.</returns>
        bool TryGetProgramName(out string value);

        /// <summary>
        /// Whether the ProgramName attribute is assigned.
        /// </summary>
        bool IsProgramNameAssigned { get; set; }

        /// <summary>
        /// Sets an object's attributes.
        /// </summary>
        /// <param name="pAttributes">The object's attribute sets.</param>
        void SetAttributes(LifecycleProgramActionAttributeSet pAttributes);

        /// <summary>
        /// Gets an object's attributes.
        /// </summary>
        /// <returns>The object's attributes.</returns>
        LifecycleProgramActionAttributeSet GetAttributes();
    }

    /// <summary>
    /// Defines an object of type LifecycleScriptActionBase or a derived type.
    /// </summary>
    public interface ILifecycleScriptActionBase : IObject
    {
        /// <summary>
        /// Extension.
        /// </summary>
        string Extension { get; set; }

        /// <summary>
        /// Gets the value of the Extension attribute.
        /// </summary>
        /// <param name="value">When this method returns, contains the value of the Extension attribute.</param>
        /// <returns>True if the Extension attribute exist, otherwise false.</returns>
        bool TryGetExtension(out string value);

        /// <summary>
        /// Whether the Extension attribute is assigned.
        /// </summary>
        bool IsExtensionAssigned { get; set; }

        /// <summary>
        /// Sets an object's attributes.
        /// </summary>
        /// <param name="pAttributes">The object's attribute sets.</param>
        void SetAttributes(LifecycleScriptActionAttributeSet pAttributes);

        /// <summary>
        /// Gets an object's attributes.
        /// </summary>
        /// <returns>The object's attributes.</returns>
        LifecycleScriptActionAttributeSet GetAttributes();
    }

    /// <summary>
    /// Defines an object of type LifecycleableBase or a derived type.
    /// </summary>
    public interface ILifecycleableBase : IObject
    {
        /// <summary>
        /// IceNet.Lifecycle.LifecycleableState
        /// </summary>
        RaltaDor.IceNet.Domain.Lifecycle.BusinessObjects.IState LifecycleableState { get; set; }

        /// <summary>
        /// Sets an object's attributes.
        /// </summary>
        /// <param name="pAttributes">The object's attribute sets.</param>
        void SetAttributes(LifecycleableAttributeSet pAttributes);

        /// <summary>
        /// Gets an object's attributes.
        /// </summary>
        /// <returns>The object's attributes.</returns>
        LifecycleableAttributeSet GetAttributes();
    }

    /// <summary>
    /// Defines an object of type Lifecycleable or a derived type.
    /// </summary>
    public interface ILifecycleable : ILifecycleableBase, IObject
    {
        /// <summary>
        /// Sets initial state for a lifecycleable object.
        /// </summary>
        /// <param name="pToState">The target state.</param>
        /// <param name="reasonCode">Reason code.</param>
        /// <param name="reasonMessage">Reason message.</param>
        void SetInitialState(IState pToState, string reasonCode, string reasonMessage);

        /// <returns>
        /// Return list of all states the lifecycleable can be promoted to (considering access rights).
        /// </returns>
        IState[] GetPromoteableStates();

        /// <summary>
        /// Return list of all states the lifecycleable can be promoted to (considering access rights).
        /// </summary>
        /// <param name="userName">The name of the user who wants to promote the lifecycleable. If this parameter is empty, the logged in user is used.</param>
        /// <returns>Return list of all states the lifecycleable can be promoted to (considering access rights).</returns>
        IState[] GetPromoteableStates(string userName);

        /// <summary>
        /// Moves a lifecycleable object from its current lifecycle state to the specified state.
        /// </summary>
        /// <param name="pToState">The target state.</param>
        /// <param name="reasonCode">Reason code.</param>
        /// <param name="reasonMessage">Reason message.</param>
        void Promote(IState pToState, string reasonCode, string reasonMessage);

        /// <summary>
        /// False if the object has no lifecycle.
        /// </summary>
        bool HasLifecycle { get; }

        /// <summary>
        /// Returns the mandatory start state for the lifecycle the object is attached to (or null if the object has no mandatory start state).
        /// </summary>
        IState MandatoryLifecycleState { get; }
    }

    /// <summary>
    /// Defines an object of type StandardStateBase or a derived type.
    /// </summary>
    public interface IStandardStateBase : IObject
    {
        /// <summary>
        /// Sets an object's attributes.
        /// </summary>
        /// <param name="pAttributes">The object's attribute sets.</param>
        void SetAttributes(StandardStateAttributeSet pAttributes);

        /// <summary>
        /// Gets an object's attributes.
        /// </summary>
        /// <returns>The object's attributes.</returns>
        StandardStateAttributeSet GetAttributes();
    }

    /// <summary>
    /// Defines an object of type StateBase or a derived type.
    /// </summary>
    public interface IStateBase : IObject
    {
        /// <summary>
        /// The StateEnterActions relationships.
        /// </summary>
        ILifecycleAction[] StateEnterActions { get; }

        /// <summary>
        /// Adds a item to the StateEnterActions collection.
        /// </summary>
        /// <param name="pItem">The item to add.</param>
        /// <returns>The new IceNet.Lifecycle.StateEnterActions relationship.</returns>
        IceNet.Core.Model.IRelationship AddStateEnterActions(ILifecycleAction pItem);

        /// <summary>
        /// Inserts a item to the StateEnterActions collection.
        /// </summary>
        /// <param name="index">Zero-based index where the item should be inserted.</param>
        /// <param name="pItem">The item to insert.</param>
        /// <returns>The new IceNet.Lifecycle.StateEnterActions relationship.</returns>
        IceNet.Core.Model.IRelationship InsertStateEnterActions(int index, ILifecycleAction pItem);

        /// <summary>
        /// Removes a item from the StateEnterActions collection.
        /// </summary>
        /// <param name="pItem">The item to remove.</param>
        /// <returns>The index of the removed item.</returns>
        int RemoveStateEnterActions(ILifecycleAction pItem);

        /// <summary>
        /// Clears the StateEnterActions collection.
        /// </summary>
        void ClearStateEnterActions();

        /// <summary>
        /// Checks whether the StateEnterActions collection contains a given item.
        /// </summary>
        /// <param name="pItem">The item to look for.</param>
        /// <returns>True if the item is in the collection.</returns>
        bool ContainsStateEnterActions(ILifecycleAction pItem);

        /// <summary>
        /// IceNet.Lifecycle.LifecycleableStateReverse
        /// </summary>
        ILifecycleable[] LifecycleableStateReverse { get; }

        /// <summary>
        /// Adds a item to the LifecycleableStateReverse collection.
        /// </summary>
        /// <param name="pItem">The item to add.</param>
        /// <returns>The new IceNet.Lifecycle.LifecycleableState relationship.</returns>
        IceNet.Core.Model.IRelationship AddLifecycleableStateReverse(ILifecycleable pItem);

        /// <summary>
        /// Removes a item from the LifecycleableStateReverse collection.
        /// </summary>
        /// <param name="pItem">The item to remove.</param>
        /// <returns>The index of the removed item.</returns>
        int RemoveLifecycleableStateReverse(ILifecycleable pItem);

        /// <summary>
        /// Clears the LifecycleableStateReverse collection.
        /// </summary>
        void ClearLifecycleableStateReverse();

        /// <summary>
        /// Checks whether the LifecycleableStateReverse collection contains a given item.
        /// </summary>
        /// <param name="pItem">The item to look for.</param>
        /// <returns>True if the item is in the collection.</returns>
        bool ContainsLifecycleableStateReverse(ILifecycleable pItem);

        /// <summary>
        /// IceNet.Lifecycle.LifecycleStatesReverse
        /// </summary>
        ILifecycle LifecycleStatesReverse { get; set; }

        /// <summary>
        /// Gets the value of the LifecycleStatesReverse relationship.
        /// </summary>
        /// <param name="pItem">When this method returns, contains the value of the LifecycleStatesReverse relationship.</param>
        /// <returns>True if the LifecycleStatesReverse relationship exist, otherwise false.</returns>
        bool TryGetLifecycleStatesReverse(out ILifecycle pItem);

        /// <summary>
        /// IceNet.Lifecycle.TransitionFromStateReverse
        /// </summary>
        ITransition[] TransitionFromStateReverse { get; }

        /// <summary>
        /// Adds a item to the TransitionFromStateReverse collection.
        /// </summary>
        /// <param name="pItem">The item to add.</param>
        /// <returns>The new IceNet.Lifecycle.TransitionFromState relationship.</returns>
        IceNet.Core.Model.IRelationship AddTransitionFromStateReverse(ITransition pItem);

        /// <summary>
        /// Removes a item from the TransitionFromStateReverse collection.
        /// </summary>
        /// <param name="pItem">The item to remove.</param>
        /// <returns>The index of the removed item.</returns>
        int RemoveTransitionFromStateReverse(ITransition pItem);

        /// <summary>
        /// Clears the TransitionFromStateReverse collection.
        /// </summary>
        void ClearTransitionFromStateReverse();

        /// <summary>
        /// Checks whether the TransitionFromStateReverse collection contains a given item.
        /// </summary>
        /// <param name="pItem">The item to look for.</param>
        /// <returns>True if the item is in the collection.</returns>
        bool ContainsTransitionFromStateReverse(ITransition pItem);

        /// <summary>
        /// IceNet.Lifecycle.TransitionToStateReverse
        /// </summary>
        ITransition[] TransitionToStateReverse { get; }

        /// <summary>
        /// Adds a item to the TransitionToStateReverse collection.
        /// </summary>
        /// <param name="pItem">The item to add.</param>
        /// <returns>The new IceNet.Lifecycle.TransitionToState relationship.</returns>
        IceNet.Core.Model.IRelationship AddTransitionToStateReverse(ITransition pItem);

        /// <summary>
        /// Removes a item from the TransitionToStateReverse collection.
        /// </summary>
        /// <param name="pItem">The item to remove.</param>
        /// <returns>The index of the removed item.</returns>
        int RemoveTransitionToStateReverse(ITransition pItem);

        /// <summary>
        /// Clears the TransitionToStateReverse collection.
        /// </summary>
        void ClearTransitionToStateReverse();

        /// <summary>
        /// Checks whether the TransitionToStateReverse collection contains a given item.
        /// </summary>
        /// <param name="pItem">The item to look for.</param>
        /// <returns>True if the item is in the collection.</returns>
        bool ContainsTransitionToStateReverse(ITransition pItem);

        /// <summary>
        /// Sets an object's attributes.
        /// </summary>
        /// <param name="pAttributes">The object's attribute sets.</param>
        void SetAttributes(StateAttributeSet pAttributes);

        /// <summary>
        /// Gets an object's attributes.
        /// </summary>
        /// <returns>The object's attributes.</returns>
        StateAttributeSet GetAttributes();
    }

    /// <summary>
    /// Defines an object of type State or a derived type.
    /// </summary>
    public interface IState : IStateBase, IObject
    {
        /// <summary>
        /// Deletes the state and all associated transitions, etc.
        /// </summary>
        void DeleteState();

        /// <summary>
        /// Creates a new transition from this state to another state.
        /// </summary>
        /// <param name="pFollowingState">Following state.</param>
        /// <returns>The new transition.</returns>
        ITransition CreateTransition(IState pFollowingState);

        /// <summary>
        /// Returns the list of promotable states for a state and a given object of type ILifecycleable
        /// </summary>
        /// <param name="pLifecycleable">The ILifecycleable object.</param>
        /// <param name="userName">The name of the user who wants to promote the lifecycleable. If this parameter is empty, the logged in user is used.</param>
        IState[] GetPromoteableStates(ILifecycleable pLifecycleable, string userName);

        /// <summary>
        /// True if the state is referenced by a lifecycleables state assignment.
        /// </summary>
        bool IsReferenced { get; }
    }

    /// <summary>
    /// Defines an object of type TerminalStateBase or a derived type.
    /// </summary>
    public interface ITerminalStateBase : IObject
    {
        /// <summary>
        /// Sets an object's attributes.
        /// </summary>
        /// <param name="pAttributes">The object's attribute sets.</param>
        void SetAttributes(TerminalStateAttributeSet pAttributes);

        /// <summary>
        /// Gets an object's attributes.
        /// </summary>
        /// <returns>The object's attributes.</returns>
        TerminalStateAttributeSet GetAttributes();
    }

    /// <summary>
    /// Defines an object of type TransitionBase or a derived type.
    /// </summary>
    public interface ITransitionBase : IObject
    {
        /// <summary>
        /// The TransitionActions relationships.
        /// </summary>
        ILifecycleAction[] TransitionActions { get; }

        /// <summary>
        /// Adds a item to the TransitionActions collection.
        /// </summary>
        /// <param name="pItem">The item to add.</param>
        /// <returns>The new IceNet.Lifecycle.TransitionActions relationship.</returns>
        IceNet.Core.Model.IRelationship AddTransitionActions(ILifecycleAction pItem);

        /// <summary>
        /// Inserts a item to the TransitionActions collection.
        /// </summary>
        /// <param name="index">Zero-based index where the item should be inserted.</param>
        /// <param name="pItem">The item to insert.</param>
        /// <returns>The new IceNet.Lifecycle.TransitionActions relationship.</returns>
        IceNet.Core.Model.IRelationship InsertTransitionActions(int index, ILifecycleAction pItem);

        /// <summary>
        /// Removes a item from the TransitionActions collection.
        /// </summary>
        /// <param name="pItem">The item to remove.</param>
        /// <returns>The index of the removed item.</returns>
        int RemoveTransitionActions(ILifecycleAction pItem);

        /// <summary>
        /// Clears the TransitionActions collection.
        /// </summary>
        void ClearTransitionActions();

        /// <summary>
        /// Checks whether the TransitionActions collection contains a given item.
        /// </summary>
        /// <param name="pItem">The item to look for.</param>
        /// <returns>True if the item is in the collection.</returns>
        bool ContainsTransitionActions(ILifecycleAction pItem);

        /// <summary>
        /// IceNet.Lifecycle.TransitionFromState
        /// </summary>
        IState TransitionFromState { get; set; }

        /// <summary>
        /// Gets the value of the TransitionFromState relationship.
        /// </summary>
        /// <param name="pItem">When this method returns, contains the value of the TransitionFromState relationship.</param>
        /// <returns>True if the TransitionFromState relationship exist, otherwise false.</returns>
        bool TryGetTransitionFromState(out IState pItem);

        /// <summary>
        /// The TransitionRequirements relationships.
        /// </summary>
        ITransitionRequirement[] TransitionRequirements { get; }

        /// <summary>
        /// Adds a item to the TransitionRequirements collection.
        /// </summary>
        /// <param name="pItem">The item to add.</param>
        /// <returns>The new IceNet.Lifecycle.TransitionRequirements relationship.</returns>
        IceNet.Core.Model.IRelationship AddTransitionRequirements(ITransitionRequirement pItem);

        /// <summary>
        /// Removes a item from the TransitionRequirements collection.
        /// </summary>
        /// <param name="pItem">The item to remove.</param>
        /// <returns>The index of the removed item.</returns>
        int RemoveTransitionRequirements(ITransitionRequirement pItem);

        /// <summary>
        /// Clears the TransitionRequirements collection.
        /// </summary>
        void ClearTransitionRequirements();

        /// <summary>
        /// Checks whether the TransitionRequirements collection contains a given item.
        /// </summary>
        /// <param name="pItem">The item to look for.</param>
        /// <returns>True if the item is in the collection.</returns>
        bool ContainsTransitionRequirements(ITransitionRequirement pItem);

        /// <summary>
        /// IceNet.Lifecycle.TransitionToState
        /// </summary>
        IState TransitionToState { get; set; }

        /// <summary>
        /// Gets the value of the TransitionToState relationship.
        /// </summary>
        /// <param name="pItem">When this method returns, contains the value of the TransitionToState relationship.</param>
        /// <returns>True if the TransitionToState relationship exist, otherwise false.</returns>
        bool TryGetTransitionToState(out IState pItem);

        /// <summary>
        /// Sets an object's attributes.
        /// </summary>
        /// <param name="pAttributes">The object's attribute sets.</param>
        void SetAttributes(TransitionAttributeSet pAttributes);

        /// <summary>
        /// Gets an object's attributes.
        /// </summary>
        /// <returns>The object's attributes.</returns>
        TransitionAttributeSet GetAttributes();
    }

    /// <summary>
    /// Defines an object of type Transition or a derived type.
    /// </summary>
    public interface ITransition : ITransitionBase, IObject
    {
        /// <summary>
        /// Deletes an existing transition.
        /// </summary>
        void DeleteTransition();

        /// <summary>
        /// True if the calling user is allowed to promote a object of type ILifecycleable along this transition.
        /// </summary>
        /// <param name="pLifecycleable">Object of type ILifecycleable.</param>
        /// <param name="userName">The name of the user who wants to promote the lifecycleable. If this parameter is empty, the logged in user is used.</param>
        bool IsPromoteable(ILifecycleable pLifecycleable, string userName);
    }

    /// <summary>
    /// Defines an object of type TransitionProgramRequirementBase or a derived type.
    /// </summary>
    public interface ITransitionProgramRequirementBase : IObject
    {
        /// <summary>
        /// Program name.
        /// </summary>
        string ProgramName { get; set; }

        /// <summary>
        /// Gets the value of the ProgramName attribute.
        /// </summary>
        /// <param name="value">When this method returns, contains the value of the ProgramName attribute.</param>
        /// <returns>True if the ProgramName attribute exist, otherwise false.</returns>
        bool TryGetProgramName(out string value);

        /// <summary>
        /// Whether the ProgramName attribute is assigned.
        /// </summary>
        bool IsProgramNameAssigned { get; set; }

        /// <summary>
        /// Sets an object's attributes.
        /// </summary>
        /// <param name="pAttributes">The object's attribute sets.</param>
        void SetAttributes(TransitionProgramRequirementAttributeSet pAttributes);

        /// <summary>
        /// Gets an object's attributes.
        /// </summary>
        /// <returns>The object's attributes.</returns>
        TransitionProgramRequirementAttributeSet GetAttributes();
    }

    /// <summary>
    /// Defines an object of type TransitionRequirementBase or a derived type.
    /// </summary>
    public interface ITransitionRequirementBase : IObject
    {
        /// <summary>
        /// IceNet.Lifecycle.TransitionRequirementsReverse
        /// </summary>
        ITransition[] TransitionRequirementsReverse { get; }

        /// <summary>
        /// Adds a item to the TransitionRequirementsReverse collection.
        /// </summary>
        /// <param name="pItem">The item to add.</param>
        /// <returns>The new IceNet.Lifecycle.TransitionRequirements relationship.</returns>
        IceNet.Core.Model.IRelationship AddTransitionRequirementsReverse(ITransition pItem);

        /// <summary>
        /// Removes a item from the TransitionRequirementsReverse collection.
        /// </summary>
        /// <param name="pItem">The item to remove.</param>
        /// <returns>The index of the removed item.</returns>
        int RemoveTransitionRequirementsReverse(ITransition pItem);

        /// <summary>
        /// Clears the TransitionRequirementsReverse collection.
        /// </summary>
        void ClearTransitionRequirementsReverse();

        /// <summary>
        /// Checks whether the TransitionRequirementsReverse collection contains a given item.
        /// </summary>
        /// <param name="pItem">The item to look for.</param>
        /// <returns>True if the item is in the collection.</returns>
        bool ContainsTransitionRequirementsReverse(ITransition pItem);

        /// <summary>
        /// Sets an object's attributes.
        /// </summary>
        /// <param name="pAttributes">The object's attribute sets.</param>
        void SetAttributes(TransitionRequirementAttributeSet pAttributes);

        /// <summary>
        /// Gets an object's attributes.
        /// </summary>
        /// <returns>The object's attributes.</returns>
        TransitionRequirementAttributeSet GetAttributes();
    }

    /// <summary>
    /// Defines an object of type TransitionRequirement or a derived type.
    /// </summary>
    public interface ITransitionRequirement : ITransitionRequirementBase, IObject
    {
        /// <returns>True if the promote to the FollowingState is allowed.</returns>
        bool VerifyRequirement(ILifecycleable pLifecycleable, IState pFromState, IState pToState);
    }

    /// <summary>
    /// Description for an interface implemented by IceNet.Lifecycle.TransitionRequirementExecuteVerify methods.
    /// </summary>
    public interface ITransitionRequirementExecuteVerify : IObject
    {
        /// <returns>True if the promote to the FollowingState is allowed.</returns>
        bool VerifyRequirement(ILifecycleable pLifecycleable, IState pFromState, IState pToState);
    }
}
