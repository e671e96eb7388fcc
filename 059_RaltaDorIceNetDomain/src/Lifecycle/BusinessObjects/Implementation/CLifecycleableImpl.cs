using System.Collections.Generic;
using System.Linq;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Model.Implementation;
using RaltaDor.IceNet.Sdk.Implementation; 
using RaltaDor.IceNet.Sdk.Utils;
using RaltaDor.IceNet.Domain.AuditTrail.BusinessObjects;
using RaltaDor.IceNet.Domain.Lifecycle.BusinessObjects;

namespace RaltaDor.IceNet.Domain.Lifecycle.BusinessObjects.Implementation
{
	/// <summary>
	/// Custom named C# interface implementation, if available.
	/// </summary>
	public class CLifecycleableImpl : CLifecycleableImplBase, ILifecycleable
	{
		/// <summary>
		/// Initializes a new instance of this class.
		/// </summary>
		public CLifecycleableImpl( IRepository pRepository, IObjectImpl pObject ) : base( pRepository, pObject )
		{
		}


		#region Methods

		/// <summary>
		/// Set LifecycleableState to initial state.
		/// </summary>
		/// <remarks>
		/// As this is the initial state execute promote.
		/// Do not execute requirements.
		/// Do not execute transition actions.
		/// </remarks>
		/// <param name="pToState">To state.</param>
		public void SetInitialState( IState pToState, string reasonCode, string reasonMessage )
		{
			// State enter actions receive null as the from-state here, because the item has no
			// previous state. They run before the state is assigned, so they still see the item
			// without its new state.
			foreach( var lStateEnterAction in pToState.StateEnterActions )
			{
				lStateEnterAction.ExecutePromote( this, null, pToState );
			}

			// The setter removes any existing state link first, so this also reassigns an item
			// that already holds a state. No transition is looked up or checked.
			this.LifecycleableState = pToState;

			var lContext = LifecycleUtils.GetUpdateContext( this.Repository );
			// An empty from-state name marks the first assignment in the audit trail.
			this.Cast<ITraceable>().Append( new TransitionAuditTrailEntry( "", pToState.Name, lContext.UserName, lContext.Timestamp, reasonCode, reasonMessage ) );
		}

		/// <summary>
		/// Promote this lifecycleable to a new state.
		/// </summary>
		/// <param name="pToState">To state.</param>
		public void Promote( IState pToState, string reasonCode, string reasonMessage )
		{
			// Verify that there is only one transition from current state to the new state.
			var lFromState = this.LifecycleableState;
			// A transition is an object linked to the from-state by TransitionFromState and to the
			// to-state by TransitionToState. This collects every object linked to both.
			var lTransitionObjs = ModelUtils.GetConnectionObjects( this.Repository,
				lFromState, pToState,
				this.Repository.GetRelTypeByName( "IceNet.Lifecycle.TransitionFromState" ), RaltaDor.IceNet.Core.Model.RelDirection.Reverse,
				this.Repository.GetRelTypeByName( "IceNet.Lifecycle.TransitionToState" ), RaltaDor.IceNet.Core.Model.RelDirection.Forward
			);
			// Zero matches and several matches both throw before any requirement or action runs,
			// so the item is left unchanged.
			if( lTransitionObjs.Length == 0 )
				LifecycleUtils.ThrowPromoteNoTransitionBetweenStates( null, lFromState.LifecycleStatesReverse.Name, lFromState.Name, pToState.Name );
			if( lTransitionObjs.Length > 1 )
				LifecycleUtils.ThrowPromoteMultipleTransitionsBetweenStates( null, lFromState.LifecycleStatesReverse.Name, lFromState.Name, pToState.Name );
			var lTransition = lTransitionObjs[0].Cast<ITransition>();
		
			// Verify that all transition requirements currently pass.
			foreach( var lTransitionRequirement in lTransition.TransitionRequirements )
			{
				// Every requirement is checked before any action runs, so the first failing
				// requirement throws with no side effects from actions.
				if( !lTransitionRequirement.VerifyRequirement( this, lFromState, pToState ) )
					LifecycleUtils.ThrowPromoteTransitionRequirementFailed( null, lTransitionRequirement.Id, lTransitionRequirement.Name, this.Id, this.Name );
			}
	
			// Execute transition actions.
			foreach( var lTransitionAction in lTransition.TransitionActions )
			{
				// Transition actions run first, then the target state's enter actions, and only
				// then is the state reassigned. Actions therefore see the old state on the item.
				// If an action throws, the state is not changed and no audit entry is written;
				// this method does not undo actions that already ran.
				lTransitionAction.ExecutePromote( this, lFromState, pToState );
			}
			// Execute state enter actions.
			foreach( var lStateEnterAction in pToState.StateEnterActions )
			{
				lStateEnterAction.ExecutePromote( this, lFromState, pToState );
			}

			// Set the state to be the promoted state.
			this.LifecycleableState = pToState;

			// The audit entry is written only after the state change succeeds, taking user and
			// timestamp from the repository's update context.
			var lContext = LifecycleUtils.GetUpdateContext( this.Repository );
			this.Cast<ITraceable>().Append( new TransitionAuditTrailEntry( lFromState.Name, pToState.Name, lContext.UserName, lContext.Timestamp, reasonCode, reasonMessage ) );

			base.Touch();
		}

		/// <summary>
		/// Retrieve the list of states this lifecycleable may be promoted to.
		/// </summary>
		/// <returns>List of states this lifecyclable may be promoted to.</returns>
		public IState[] GetPromoteableStates()
		{
			// This overload evaluates promotions as the user name "Administrator".
			return this.GetPromoteableStates( "Administrator" );
		}

		/// <summary>
		/// Retrieve the list of states this lifecycleable may be promoted to.
		/// </summary>
		/// <param name="userName">User attempting the promote.</param>
		/// <returns>List of states this lifecyclable may be promoted to.</returns>
		public IState[] GetPromoteableStates( string userName )
		{
			var lFromState = this.LifecycleableState;

			// An item without a state throws here instead of returning an empty array.
			if( lFromState == null )
				LifecycleUtils.ThrowLifecycleableHasNoStateAssigned( null, this.Id, this.Name, this.ObjType.Name );

			return lFromState.GetPromoteableStates( this, userName );
		}
			
		#endregion /* Methods */


		#region Properties

		/// <summary>
		/// True if this Lifecycleable has been assigned a Lifecycle, false otherwise.
		/// </summary>
		public bool HasLifecycle
		{
			// An item counts as having a lifecycle only while it holds a state.
			get { return this.LifecycleableState != null; }
		}

		/// <summary>
		/// Retrieve the mandatory LifecycleableState property value.
		/// </summary>
		/// <remarks>
		/// For non-nullable relationship definitions an IObjectNotFoundException will be thrown if no related object exists.
		/// </remarks>
		public IState MandatoryLifecycleState
		{
			get 
			{
				var lLifecycleState = this.LifecycleableState;

				// Unlike LifecycleableState, which returns null, this throws when no state is
				// assigned.
				if( lLifecycleState == null )
					LifecycleUtils.ThrowLifecycleableHasNoStateAssigned( null, this.Id, this.Name, this.ObjType.Name );

				return lLifecycleState;
			}
		}

		#endregion /* Properties */

	} // CLifecycleableImpl

} // Lifecycle.BusinessObjects.Implementation
