using System.Linq;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Model.Implementation;
using RaltaDor.IceNet.Sdk.Implementation; 
using RaltaDor.IceNet.Sdk.Utils;
using RaltaDor.IceNet.Domain.Lifecycle.BusinessObjects;

namespace RaltaDor.IceNet.Domain.Lifecycle.BusinessObjects.Implementation
{
	/// <summary>
	/// Generated base C# interface implementation.
	/// </summary>
	public abstract class CLifecycleActionImplBase : CObjectImplBase, ILifecycleActionBase
	{
		/// <summary>
		/// Initializes a new instance of this class.
		/// </summary>
		public CLifecycleActionImplBase( IRepository pRepository, IObjectImpl pObject ) : base( pRepository, pObject )
		{
		}

		/// <summary>
		/// Set Attributes.
		/// </summary>
		/// <param name="pAttributes">Specifies LifecycleAction LifecycleActionAttributeSet.</param>
		public void SetAttributes( LifecycleActionAttributeSet pAttributes )
		{
			// Id is not defined writable.  Check that Id has not changed and is not empty.
			if( !string.IsNullOrEmpty( pAttributes.Id ) && pAttributes.Id != this.Id )
				ExceptionUtils.ThrowBoObjectIdMismatchOnAttrUpdate( this.Id, pAttributes.Id );

			// A null or empty name never overwrites the current name.
			if( !string.IsNullOrEmpty( pAttributes.Name ) && this.Name != pAttributes.Name )
				this.Name = pAttributes.Name;
			// Only null leaves the description unchanged; an empty string clears it.
			if( pAttributes.Description != null && this.Description != pAttributes.Description )
				this.Description = pAttributes.Description;

			var lAttributeValues = new AttrValue[] {
			};

			// Retrieve attribute definitions and set attribute values.
			var lObjType = this.Repository.GetObjTypeByName( "IceNet.Lifecycle.LifecycleAction" );
			var lAttrDefs = lObjType.GetAttrDefs( true );

			base.SetAttrValues( lAttributeValues );
		}

		/// <summary>
		/// Get Attributes.
		/// </summary>
		/// <returns>Returns LifecycleAction LifecycleActionAttributeSet.</returns>
		public LifecycleActionAttributeSet GetAttributes()
		{
			var lAttributes = new LifecycleActionAttributeSet();
			var lAttrs = base.GetAttrValues();

			lAttributes.Id = this.Id;
			lAttributes.Name = this.Name;
			lAttributes.Description = this.Description;

			return lAttributes;
		}

		#region Properties

		#region StateEnterActionsReverse

		/// <summary>
		/// Get the state that this action will be executed when Lifecyclable is promoted to this state.
		/// </summary>
		public RaltaDor.IceNet.Domain.Lifecycle.BusinessObjects.IState[] StateEnterActionsReverse
		{
			get
			{
				// In StateEnterActions the state is the From end and this action the To end, so
				// states are read from ObjectFrom. An empty array means no state runs this action.
				var lRelationships = base.GetRelationships( "IceNet.Lifecycle.StateEnterActions", RelDirection.Reverse );

				var lReturnValue = new RaltaDor.IceNet.Domain.Lifecycle.BusinessObjects.IState[lRelationships.Length];
				for( int i = 0; i < lRelationships.Length; i++ )
					lReturnValue[i] = lRelationships[i].ObjectFrom.Cast<IState>();

				return lReturnValue;
			}
		}

		/// <summary>
		/// Add a new relationship to the StateEnterActionsReverse property.
		/// </summary>
		/// <param name="pItem">Target object.</param>
		/// <returns>New relationship.</returns>
		public IRelationship AddStateEnterActionsReverse( IState pItem )
		{
			// The state goes first and the action second, matching the direction read by
			// StateEnterActionsReverse.
			return base.Repository.GetRelTypeByName( "IceNet.Lifecycle.StateEnterActions" ).CreateRelationship( pItem, this );
		}

		/// <summary>
		/// Remove relationships to the item.
		/// </summary>
		/// <param name="pItem">BusinessObject to remove.</param>
		/// <returns>Count of BusinessObjects removed.</returns>
		public int RemoveStateEnterActionsReverse( IState pItem )
		{
			var lRelationships = this.GetRelationships( "IceNet.Lifecycle.StateEnterActions", RelDirection.Reverse );
			var lCount = 0;
			foreach( var lRelationship in lRelationships ) {
				// States are matched by Id, not by reference, so every link from that state is
				// destroyed, duplicates included. The count can exceed one and is zero when
				// nothing matches.
				if( lRelationship.ObjectFrom.Id == pItem.Id ) {
					lRelationship.Destroy();
					lCount++;
			} } // foreach
			return lCount;
		}

		/// <summary>
		/// Clear relationships to this StateEnterActionsReverse property values.
		/// </summary>
		public void ClearStateEnterActionsReverse()
		{
			var lRelationships = this.GetRelationships( "IceNet.Lifecycle.StateEnterActions", RelDirection.Reverse );
			// Only the links are destroyed; the states and this action remain.
			foreach( var lRelationship in lRelationships ) {
					lRelationship.Destroy();
			} // foreach
		}

		/// <summary>
		/// Returns True if this item contains the specified value.
		/// </summary>
		/// <param name="pItem">BusinessObject to search for.</param>
		/// <returns>True iff at least one instance of the value is found.</returns>
		public bool ContainsStateEnterActionsReverse( IState pItem )
		{
			var lRelationships = this.GetRelationships( "IceNet.Lifecycle.StateEnterActions", RelDirection.Reverse );
			foreach( var lRelationship in lRelationships ) {
				// Returns at the first link whose state has the same Id.
				if( lRelationship.ObjectFrom.Id == pItem.Id )
					return true;
			} // foreach
			return false;
		}

		#endregion /* StateEnterActionsReverse */

		#region TransitionActionsReverse

		/// <summary>
		/// Get the transition that this action will be executed when transitioning over.
		/// </summary>
		public RaltaDor.IceNet.Domain.Lifecycle.BusinessObjects.ITransition[] TransitionActionsReverse
		{
			get
			{
				// In TransitionActions the transition is the From end and this action the To end,
				// so transitions are read from ObjectFrom.
				var lRelationships = base.GetRelationships( "IceNet.Lifecycle.TransitionActions", RelDirection.Reverse );

				var lReturnValue = new RaltaDor.IceNet.Domain.Lifecycle.BusinessObjects.ITransition[lRelationships.Length];
				for( int i = 0; i < lRelationships.Length; i++ )
					lReturnValue[i] = lRelationships[i].ObjectFrom.Cast<ITransition>();

				return lReturnValue;
			}
		}

		/// <summary>
		/// Add a new relationship to the TransitionActionsReverse property.
		/// </summary>
		/// <param name="pItem">Target object.</param>
		/// <returns>New relationship.</returns>
		public IRelationship AddTransitionActionsReverse( ITransition pItem )
		{
			// The transition goes first and the action second, matching the direction read by
			// TransitionActionsReverse.
			return base.Repository.GetRelTypeByName( "IceNet.Lifecycle.TransitionActions" ).CreateRelationship( pItem, this );
		}

		/// <summary>
		/// Remove relationships to the item.
		/// </summary>
		/// <param name="pItem">BusinessObject to remove.</param>
		/// <returns>Count of BusinessObjects removed.</returns>
		public int RemoveTransitionActionsReverse( ITransition pItem )
		{
			var lRelationships = this.GetRelationships( "IceNet.Lifecycle.TransitionActions", RelDirection.Reverse );
			var lCount = 0;
			foreach( var lRelationship in lRelationships ) {
				// Transitions are matched by Id, so every duplicate link is destroyed and counted.
				if( lRelationship.ObjectFrom.Id == pItem.Id ) {
					lRelationship.Destroy();
					lCount++;
			} } // foreach
			return lCount;
		}

		/// <summary>
		/// Clear relationships to this TransitionActionsReverse property values.
		/// </summary>
		public void ClearTransitionActionsReverse()
		{
			var lRelationships = this.GetRelationships( "IceNet.Lifecycle.TransitionActions", RelDirection.Reverse );
			foreach( var lRelationship in lRelationships ) {
					// Only the links are destroyed; the transitions and this action remain.
					lRelationship.Destroy();
			} // foreach
		}

		/// <summary>
		/// Returns True if this item contains the specified value.
		/// </summary>
		/// <param name="pItem">BusinessObject to search for.</param>
		/// <returns>True iff at least one instance of the value is found.</returns>
		public bool ContainsTransitionActionsReverse( ITransition pItem )
		{
			var lRelationships = this.GetRelationships( "IceNet.Lifecycle.TransitionActions", RelDirection.Reverse );
			foreach( var lRelationship in lRelationships ) {
				// Returns at the first link whose transition has the same Id.
				if( lRelationship.ObjectFrom.Id == pItem.Id )
					return true;
			} // foreach
			return false;
		}

		#endregion /* TransitionActionsReverse */

		#endregion /* Properties */

	} // CLifecycleActionImplBase

} // Lifecycle.BusinessObjects.Implementation
