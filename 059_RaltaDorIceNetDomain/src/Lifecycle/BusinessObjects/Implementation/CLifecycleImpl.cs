using System;
using System.Collections.Generic;
using System.Linq;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Model.Implementation;
using RaltaDor.IceNet.Sdk.Implementation; 
using RaltaDor.IceNet.Sdk.Utils;
using RaltaDor.IceNet.Domain.Lifecycle.BusinessObjects;
using RaltaDor.IceNet.Domain.Lifecycle.BusinessObjects.Queries;

namespace RaltaDor.IceNet.Domain.Lifecycle.BusinessObjects.Implementation
{
	/// <summary>
	/// Custom named C# interface implementation, if available.
	/// </summary>
	public class CLifecycleImpl : CLifecycleImplBase, ILifecycle
	{
		/// <summary>
		/// Initializes a new instance of this class.
		/// </summary>
		public CLifecycleImpl( IRepository pRepository, IObjectImpl pObject ) : base( pRepository, pObject )
		{
		}


		#region Properties

		/// <summary>
		/// Get the initial states for this lifecycle.
		/// </summary>
		public IState[] InitialStates
		{
			// The kind of a state comes from its object type, tested with IsOf against the named
			// type.
			get { return this.GetStates( "IceNet.Lifecycle.InitialState" ); }
		}

		/// <summary>
		/// Get the standard states for this lifecycle.
		/// </summary>
		public IState[] StandardStates
		{
			get { return this.GetStates( "IceNet.Lifecycle.StandardState" ); }
		}

		/// <summary>
		/// Get the terminal states for this lifecycle.
		/// </summary>
		public IState[] TerminalStates
		{
			get { return this.GetStates( "IceNet.Lifecycle.TerminalState" ); }
		}
			
		/// <summary>
		/// Retrieve states associated with this lifecycle filtering by implemented interface.
		/// </summary>
		private IState[] GetStates( string pObjTypeName )
		{
			// The result keeps the order of LifecycleStates and is empty when no state matches.
			var lObjType = base.Repository.GetObjTypeByName( pObjTypeName );
			var lList = new global::System.Collections.Generic.List<IState>();
			foreach( var lState in this.LifecycleStates )
				if( lState.IsOf( lObjType ) )
					lList.Add( lState );

			return lList.ToArray();
		}
	
		#endregion /* Properties */


		#region Methods

		/// <summary>
		/// Delete a Lifecycle object.
		/// </summary>
		public void DeleteLifecycle()
		{
			// Each state is deleted through DeleteState before the lifecycle itself is destroyed.
			foreach( var lLifecycleState in this.LifecycleStates )
				lLifecycleState.DeleteState();

			this.Destroy();
		}

		/// <summary>
		/// Create a lifecycle state associated with this lifecycle.
		/// </summary>
		/// <param name="pObjType">Object type.</param>
		/// <param name="name">Lifecycle state name.</param>
		/// <param name="description">Lifecycle state description.</param>
		/// <returns>Created Lifecycle state object.</returns>
		public IState CreateState( IObjType pObjType, string name, string description )
		{
			// Only object types derived from IceNet.Lifecycle.State can be created as states.
			if( !pObjType.IsSubtypeOf( this.Repository.GetObjTypeByName( "IceNet.Lifecycle.State" ) ) )
				LifecycleUtils.ThrowLifecycleStateIncompatibleObjType( null, pObjType.Name );

			// State names must be unique within this lifecycle. The string comparison is ordinal
			// and case-sensitive, so "Draft" and "draft" can coexist.
			foreach( var lLifecycleState in this.LifecycleStates )
			{
				if( lLifecycleState.Name == name )
					LifecycleUtils.ThrowLifecycleStateAlreadyExists( null, this.Name, name );
			}

			// The new state is placed in this lifecycle's folder and then linked as its last
			// state.
			var lObject = pObjType.Create<IState>( this.GetFolder(), name, description );
			this.AddLifecycleStates( lObject );

			return lObject;
		}

		#endregion /* Methods */


		#region CLifecycle

		/// <summary>
		/// True if this Lifecycle has referencing lifecyclable objects, false otherwise.
		/// </summary>
		public bool IsReferenced
		{
			get {
				// Database repositories answer with a single query. Any returned item counts as a
				// reference.
				if( this.Repository is IDatabaseRepository ) {
					var lComboQuery = new LifecycleExpandReferencingLifecycleablesQuery( this.Repository as IDatabaseRepository );
					var lCollIdItems = lComboQuery.Execute( this.Id, 1 );
					return lCollIdItems.Length != 0;
				}

				// Other repositories ask each state in turn and stop at the first referenced one.
				foreach( var lLifecycleState in this.LifecycleStates )
				{
					if( lLifecycleState.IsReferenced )
						return true;
				}
				return false;
			}
		}
			
		#endregion /* CLifecycle */

	} // CLifecycleImpl

} // Lifecycle.BusinessObjects.Implementation
