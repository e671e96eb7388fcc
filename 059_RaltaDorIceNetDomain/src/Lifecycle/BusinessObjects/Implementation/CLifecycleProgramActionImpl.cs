using System;
using System.Linq;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Model.Implementation;
using RaltaDor.IceNet.Sdk.Implementation; 
using RaltaDor.IceNet.Sdk.Utils;
using RaltaDor.IceNet.Domain.AuditTrail.BusinessObjects;
using RaltaDor.IceNet.Domain.Lifecycle.BusinessObjects;
using RaltaDor.IceNet.Domain.Lifecycle.Extensibility;

namespace RaltaDor.IceNet.Domain.Lifecycle.BusinessObjects.Implementation
{
	/// <summary>
	/// Custom named C# interface implementation, if available.
	/// </summary>
	public class CLifecycleProgramActionImpl : CLifecycleProgramActionImplBase, ILifecycleProgramAction, ILifecycleActionExecutePromote
	{
		/// <summary>
		/// Initializes a new instance of this class.
		/// </summary>
		public CLifecycleProgramActionImpl( IRepository pRepository, IObjectImpl pObject ) : base( pRepository, pObject )
		{
		}


		#region Methods

		/// <summary>
		/// Execute this action after promoting to its associated state.
		/// </summary>
		/// <param name="pLifecycleable">Lifecycleable being promoted.</param>
		/// <param name="pFromState">The state the lifecycleable is transitioning from.</param>
		/// <param name="pToState">The state the action is associated with and the lifecycleable is transitioning to.</param>
		public void ExecutePromote( ILifecycleable pLifecycleable, IState pFromState, IState pToState )
		{
			// A new instance of the type named by ProgramName is created on every execution, so
			// nothing is kept between promotions. The type must implement
			// ILifecycleActionExecutable.
			var lInstance = ReflectionUtils.CreateInstance<ILifecycleActionExecutable>( this.ProgramName );
			// The action object is passed along with the repository and both states, so the
			// program has the configuring action as well as the item being moved. For a first
			// state pFromState is null.
			lInstance.ExecutePromote( base.Repository, pLifecycleable, pFromState, pToState, this.Cast<ILifecycleAction>() );
		}
			
		#endregion /* Methods */


		/// <summary>
		/// Instantiator for CLifecycleProgramActionImpl implementations of ILifecycleActionExecutePromote.
		/// </summary>
		/// <remarks> This factory is registered for the ILifecycleActionExecutePromote interface of the IceNet.Lifecycle.LifecycleProgramAction object type.</remarks>
		[RaltaDor.IceNet.Core.Model.Implementation.ObjectImplAttribute( ObjTypeName = "IceNet.Lifecycle.LifecycleProgramAction", Interface = typeof( ILifecycleActionExecutePromote ) )]
		public class CLifecycleProgramActionExecutePromoteImplFactory : RaltaDor.IceNet.Core.Model.Implementation.IObjectImplFactory
		{
			/// <summary>
			/// Instantiate CLifecycleProgramActionImpl implementation of ILifecycleActionExecutePromote.
			/// </summary>
			/// <param name="pRepository">Repository.</param>
			/// <param name="pBaseImpl">Object implementation.</param>
			/// <returns>Specific implementation for this interface and business object type.</returns>
			public RaltaDor.IceNet.Core.Model.IObject CreateObject( RaltaDor.IceNet.Core.Model.IRepository pRepository, RaltaDor.IceNet.Core.Model.Implementation.IObjectImpl pBaseImpl )
			{
				// The ObjectImpl attribute registers this factory for
				// ILifecycleActionExecutePromote on LifecycleProgramAction. Through that
				// registration, CLifecycleActionImpl.ExecutePromote reaches this class instead of
				// throwing.
				return new CLifecycleProgramActionImpl( pRepository, pBaseImpl );
			} // CreateObject
		} // CLifecycleProgramActionExecutePromoteImplFactory

	} // CLifecycleProgramActionImpl

} // Lifecycle.BusinessObjects.Implementation
