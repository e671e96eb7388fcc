using System.Linq;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Model.Implementation;
using RaltaDor.IceNet.Sdk.Implementation; 
using RaltaDor.IceNet.Sdk.Utils;
using RaltaDor.IceNet.Domain.Lifecycle.BusinessObjects;

namespace RaltaDor.IceNet.Domain.Lifecycle.BusinessObjects.Implementation
{
	/// <summary>
	/// Custom named C# interface implementation, if available.
	/// </summary>
	public class CLifecycleActionImpl : CLifecycleActionImplBase, ILifecycleAction
	{
		/// <summary>
		/// Initializes a new instance of this class.
		/// </summary>
		public CLifecycleActionImpl( IRepository pRepository, IObjectImpl pObject ) : base( pRepository, pObject )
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
			// Each action runs through its ILifecycleActionExecutePromote implementation. An
			// action type with none registered throws here instead of being skipped silently.
			var lLifecycleActionExecutePromote = this.As<ILifecycleActionExecutePromote>();
			if( lLifecycleActionExecutePromote == null )
				LifecycleUtils.ThrowLifecycleActionDoesNotImplementExecutePromote( null, this.Id, this.Name );
			lLifecycleActionExecutePromote.ExecutePromote( pLifecycleable, pFromState, pToState );
		}
		
		#endregion /* Methods */

	} // CLifecycleActionImpl

} // Lifecycle.BusinessObjects.Implementation
